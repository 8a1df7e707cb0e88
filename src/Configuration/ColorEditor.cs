/*
 * Lets a property grid edit an XNA Color through the Windows Forms color dialog, converting the
 * current value to a forms color and the chosen one back.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using Microsoft.Xna.Framework;
using BrariTro.Util;

namespace BrariTro.TextureMenu.Configuration
{
	/// <summary>
	/// Type editor for Microsoft.Xna.Framework.Color.
	/// </summary>
	public class ColorEditor : System.Drawing.Design.UITypeEditor
	{
		/// <summary>
		/// Modal makes the grid show a button that opens the dialog.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Any other property type, or a cancelled dialog, returns the value unchanged.
			if (context.PropertyDescriptor.PropertyType == typeof(Microsoft.Xna.Framework.Color))
			{
				using (ColorDialog dlg = new ColorDialog())
				{
					dlg.AllowFullOpen = true;
					dlg.AnyColor = true;
					dlg.Color = ((Color)value).ToFormsColor();
					if (dlg.ShowDialog() == DialogResult.OK)
						return dlg.Color.ToXnaColor();
				}
			}
			return value;
		}
	}
}
