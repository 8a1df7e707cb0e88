/*
 * Supplies drop-down choices to a property grid that edits a MenuItemAction. The Target property
 * gets a fixed list of target names, and the Method property gets the public method names of the
 * type the chosen Target refers to. The MediaPlayer and MenuManager method lists are built by
 * reflection once per converter instance. The Game list is built lazily from the object passed to
 * the static InjectData, so it can only appear after that call.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace BrariTro.TextureMenu.Configuration
{
	public class DropDownOptionsConverter : StringConverter
	{
		private StandardValuesCollection standardValues;
		private StandardValuesCollection svMedia, svMusic, svManager,svDummy,svGame;
		private static Object Game;

		public DropDownOptionsConverter()
		{
			this.standardValues = new StandardValuesCollection(new string[]{"Game","Manager","MusicPlayer","MediaPlayer","this"});

			svDummy = new StandardValuesCollection(new Object[0]);
			svMedia = GetPublicMethods(typeof(Microsoft.Xna.Framework.Media.MediaPlayer));
			svManager = GetPublicMethods(typeof(MenuManager));
		}
		
		private StandardValuesCollection GetPublicMethods(Type tp)
		{
			// Distinct folds overloads, which share one name, into a single entry.
			var query = tp.GetMethods().Where(itm => itm.IsPublic).Select(itm=>itm.Name).Distinct().ToArray();
			
			return new StandardValuesCollection(query);
		}

		/// <summary>
		/// Returning true limits the grid to the listed values. For Method this happens only where
		/// a method list exists, so any other target allows free text.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			var ma = context.Instance as MenuItemAction;
			if (ma!=null && context.PropertyDescriptor.Name=="Method")
			switch(ma.Target)
			{
				case "MusicPlayer":
				case "MediaPlayer":
				case "Manager":
					return true;
				case "Game":
					// Game is static and shared by all instances, while svGame is cached per
					// instance; the first call after InjectData builds it.
					if (svGame==null && Game!=null)
					{
						svGame = GetPublicMethods(Game.GetType());
					}
					return svGame!=null;
					default: return false;
			}

			if(context.PropertyDescriptor.Name =="Target")
				return true;

			return false;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			var ma = context.Instance as MenuItemAction;

			if (ma != null && context.PropertyDescriptor.Name == "Method")
				switch (ma.Target)
				{
					case "MusicPlayer":
						return svMusic;
					case "MediaPlayer":
						return svMedia;
					case "Manager":
						return this.svManager;
					case "this":
						return this.svDummy;
					case "Game":
						if (svGame == null && Game != null)
						{
							svGame = GetPublicMethods(Game.GetType());
						}
						// Before InjectData has been called there is no game object, so an empty
						// list is shown.
						if (svGame == null)
							return this.svDummy;
						return svGame;
					default:
						break;
				}

			return this.standardValues;
		}

		public static void InjectData(object game)
		{
			DropDownOptionsConverter.Game = game;
		}
	}
}
