/*
 * Drives the property editors through their real dialogs. Answer starts a 50 ms Windows Forms
 * timer that waits for the first open form, fills it in and clicks a button by its text. Edit asks
 * the property's descriptor for its UITypeEditor and calls EditValue with no service provider.
 * Each Answer is started before its edit, so the dialog is answered while the edit waits on it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using BrariTro.Episode1.Levels;
using BrariTro.TextureMenu;
using BrariTro.TextureMenu.Configuration;
using Microsoft.Xna.Framework;
using Xunit;
using Forms = System.Windows.Forms;

namespace TextureMenu.Tests
{
	public class EditorTests
	{
		private static IEnumerable<Forms.Control> All(Forms.Control control)
		{
			// Walks the tree depth first, each control before its children, so controls nested
			// inside panels are found too.
			return control.Controls.Cast<Forms.Control>().SelectMany(c => new[] { c }.Concat(All(c)));
		}

		/// <summary>
		/// Answers the next dialog that opens, as a user would: answer fills it in, then the button is clicked.
		/// </summary>
		private static Forms.Timer Answer(Action<Forms.Form> answer, string button)
		{
			var timer = new Forms.Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				var form = Forms.Application.OpenForms.Cast<Forms.Form>().FirstOrDefault();
				if (form == null)
					return;
				timer.Stop();
				answer(form);
				All(form).OfType<Forms.Button>().First(b => b.Text == button).PerformClick();
			};
			timer.Start();
			return timer;
		}

		private static object Edit(object item, string property, object value)
		{
			var descriptor = TypeDescriptor.GetProperties(item)[property];
			var editor = (UITypeEditor)descriptor.GetEditor(typeof(UITypeEditor));
			return editor.EditValue(new TestContext(item, descriptor), null, value);
		}

		[Fact]
		public void ColorEditorReturnsTheChosenColourOnOkAndTheOldOneOnCancel()
		{
			var label = new Label();
			var old = new Color(10, 20, 30, 40);
			foreach (var property in new[] { "TextColor", "SelectionColor" })
			{
				// FromArgb with three values is opaque, so the old (10, 20, 30, 40) comes back as
				// (200, 20, 30, 255) and the old alpha is not kept.
				Answer(form => All(form).First(c => c.GetType() == typeof(Forms.Panel)).BackColor = System.Drawing.Color.FromArgb(200, 20, 30), "OK");
				Assert.Equal(new Color(200, 20, 30), Edit(new InlineStringList(), property, old));
			}
			Answer(form => { }, "Cancel");
			Assert.Equal(old, Edit(label, "TextColor", old));

			bool opened = false;
			// Text is not a colour property, so no dialog may open and the value comes back as
			// given; the guard would answer Cancel to any dialog that did open, and is then
			// stopped.
			var guard = Answer(form => opened = true, "Cancel");
			Assert.Equal("x", new ColorEditor().EditValue(new TestContext(label, TypeDescriptor.GetProperties(label)["Text"]), null, "x"));
			guard.Stop();
			Assert.False(opened);
		}

		[Fact]
		public void ContentPathEditorReturnsTheChosenFileRelativeToTheContentFolder()
		{
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "Content", "menu", "a.xnb");
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, "");
			Answer(form => All(form).OfType<Forms.ComboBox>().First(c => c.DropDownStyle == Forms.ComboBoxStyle.DropDown).Text = file, "Open");
			// The chosen file comes back relative to the Content folder, without its extension,
			// joined with the platform's separator.
			Assert.Equal(Path.Combine("menu", "a"), Edit(new ImageItem(), "TexturePath", "old"));
			// The doubled separator after Content is dropped too: C:\Game\Content\\menu\a.xnb
			// gives menu\a.
			Assert.Equal("menu\\a", ContentPathEditor.StripContentFolderPath("C:\\Game\\Content\\\\menu\\a.xnb"));
		}
	}
}
