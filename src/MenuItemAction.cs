/*
 * Describes a method call stored in XML as a target name, a method name and an optional string
 * argument. Perform finds a public method by name on the target's runtime type, and PerformStatic
 * calls a public static method on a given type. Either passes Param as the only argument, or no
 * arguments when Param is null.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using BrariTro.TextureMenu.Configuration;

namespace BrariTro.TextureMenu
{
	[Serializable]
	public class MenuItemAction
	{
		[XmlAttribute]
		[System.ComponentModel.TypeConverter(typeof(DropDownOptionsConverter))]
		public string Target { get; set; }
		[XmlAttribute]
		[System.ComponentModel.TypeConverter(typeof(DropDownOptionsConverter))]
		public string Method { get; set; }
		[XmlAttribute]
		public string Param { get; set; }

		public void Perform(object target)
		{
			Type t = target.GetType();
			object[] param = Param!=null ? new object[]{Param}: null;
			// GetMethod searches public methods only, and throws AmbiguousMatchException when the
			// name is overloaded.
			t.GetMethod(Method).Invoke( target, param);
		}
		public void PerformStatic(Type tp) {
			object[] param = Param!=null ? new object[]{Param}: null;
			tp.InvokeMember(Method,BindingFlags.InvokeMethod|BindingFlags.Public|BindingFlags.Static, null, null, param);
		}
		public override string ToString()
		{
			// Param is quoted only when non-empty, so Target "Game" with Method "Exit" and no
			// Param gives Game.Exit().
			return string.Format("{0}.{1}({2})",Target,Method,Param!=null&&Param.Length>0? '"'+Param+'"':string.Empty);
		}
	}
}
