using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.Xna.Framework;
using System.Drawing.Design;

namespace BrariTro.Episode1.Levels
{
	/// <summary>
	/// Indicates the means with which the user may select a file path relative to the "Content" folder.
	/// </summary>
	public class ContentPathEditor:UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context.PropertyDescriptor.PropertyType == typeof(string))
			{
				using (OpenFileDialog dlg = new OpenFileDialog())
				{
					dlg.Title = "Select content file";
         			// Relative to the current working directory, which need not be the project
         			// folder.
         			dlg.InitialDirectory = Path.GetFullPath("Content");
					dlg.Filter = "XNA Content (*.xnb)|*.xnb|All Files|*.*";
					if (dlg.ShowDialog() == DialogResult.OK)
      					return StripContentFolderPath(dlg.FileName);
				}
			}
			return value;
		}

		/// <summary>
		/// Removes the content folder designation from the filename, returning a relative path suitable for ContentManager.Load()
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public static string StripContentFolderPath(string filename)
		{
			int i;
			// The last occurrence is used so folders with "Content" higher in the path are
			// skipped; 8 covers "Content" plus one separator. Example:
			// "C:\\Game\\Content\\menu\\a.xnb" becomes "menu\\a.xnb" then "menu\\a".
			i = filename.LastIndexOf("Content");
			if (i >= 0)
				filename = filename.Substring(i + 8);
			filename = filename.TrimStart('\\');
			i = filename.LastIndexOf(".xnb");
			if (i >= 0)
				filename = filename.Substring(0,i);
			return filename;
		}
	}
}
