using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Drawing.Design;
using System.ComponentModel;
using BrariTro.Episode1.Levels;
using BrariTro.Util;
using BrariTro.TextureMenu.Configuration;


namespace BrariTro.TextureMenu
{
	/// <summary>
	/// Represents a binary switch between "true" and "false".
	/// </summary>
	[Serializable]
	public class Checkbox : AMenuItem, IUpdateableItem
	{
		/// <summary>
		/// Indicates whether or not this element is checked.
		/// </summary>
		[XmlIgnore]
		private bool ischecked;

		
		
		/// <summary>
		/// Indicates whether or not this element is checked.
		/// </summary>
		[XmlAttribute]
		[Category("Content")]
		public bool IsChecked
		{
			get { return ischecked; }
			set
			{
				// Setting the same value raises no event, so handlers run only on real changes.
				if (value == ischecked)
					return;
				ischecked = value;
				if (CheckedChanged != null)
					CheckedChanged(this);
			}
		}

		/// <summary>
		/// Texture with which to fill the button when checked.
		/// </summary>
		[NonSerialized][XmlIgnore]
		private Texture2D TextureChecked;

		/// <summary>
		/// Texture with which to fill the button when not checked.
		/// </summary>
		[NonSerialized][XmlIgnore]
		private Texture2D TextureUnchecked;

		/// <summary>
		/// The font to use for the text on the button.
		/// </summary>
		[NonSerialized]
		private SpriteFont font;

		/// <summary>
		/// Backing field for Text.
		/// </summary>
		private string text;


		/// <summary>
		/// The text on the button.
		/// </summary>
		[XmlElement]
		[Category("Content")]
		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		/// <summary>
		/// Backing field for TextColor.
		/// </summary>
		private Color textColor;

		/// <summary>
		/// The color of the text.
		/// </summary>
		[Category("Colors")]
		[XmlElement]
		[Editor(typeof(ColorEditor), typeof(UITypeEditor))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public Color TextColor
		{
			get { return textColor; }
			set { textColor = value; }
		}

		/// <summary>
		/// Backing field for FontPath.
		/// </summary>
		private string fontPath;

		/// <summary>
		/// The path to the font to use for the text on the button.
		/// </summary>
		[XmlElement]
		[Editor(typeof(BrariTro.Episode1.Levels.ContentPathEditor), typeof(UITypeEditor))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Category("Path")]
		public string FontPath
		{
			get { return fontPath; }
			set { fontPath = value; }
		}

		/// <summary>
		/// Fired when the Checked property is changed. Its handlers are not copied by Clone.
		/// </summary>
		[field: NonSerialized]
		public event Action<Checkbox> CheckedChanged;

		public override void Draw(SpriteBatch spriteBatch, Color tint)
		{
			base.Draw(spriteBatch, tint);
			// The check box image is a square sized to the element height at its left edge.
			Rectangle r = new Rectangle(Bounds.X, Bounds.Y, Bounds.Height, Bounds.Height);
			if (IsChecked)
				spriteBatch.Draw(TextureChecked, r, tint);
			else
				spriteBatch.Draw(TextureUnchecked, r, tint);
			Vector2 s = font.CenterString(Text, Bounds, MenuManager.ScaleX, MenuManager.ScaleY);
			// Text keeps the vertical centering but starts a fifth of the box width to the right
			// of the box. Example: height 40 puts text at X + 48.
			s.X = Bounds.X + r.Width + r.Width / 5;
			spriteBatch.DrawString(font, Text, s, TextColor, 0, Vector2.Zero, (float)MenuManager.ScaleY, SpriteEffects.None, 0);
		}

		public override void LoadContent(ContentManager loader, MenuManager mm)
		{
			if (!ContentLoaded)
			{
				// Flag is set before loading, so if a load throws the element still counts as
				// loaded and will not retry.
				ContentLoaded = true;
				font = MenuHelper.LoadFontOrDefault(loader, FontPath, mm);
				TextureUnchecked = loader.Load<Texture2D>("menu\\checkbox_unchecked");
				TextureChecked = loader.Load<Texture2D>("menu\\checkbox_checked");
				// Without a configured action, activation falls back to toggling this checkbox.
				if (this.Action == null
					|| Action.Target == null
					|| Action.Target.Trim() == string.Empty)
				{
					this.Action = new MenuItemAction
					{
						Target = "this",
						Method = "CheckAction"
					};
				}
			}
		}

		public override void Dispose()
		{
			if (ContentLoaded)
			{
				// Shared through the content manager, so only let go.
				TextureChecked = null;
				TextureUnchecked = null;
				ContentLoaded = false;
			}
		}

		public void CheckAction()
		{
			IsChecked = !IsChecked;
		}

		/// <summary>
		/// Handles button press via key "Space" or gamepad button "BigButton".
		/// </summary>
		/// <param name="gt"></param>
		/// <param name="mm"></param>
		public void Update(GameTime gt, MenuManager mm)
		{
			// The new state is computed before ActionPerformed and assigned after it, so the
			// toggle holds whatever the owner does meanwhile.
			if (mm.HitTest(Keys.Space, 61) || mm.HitTest(Buttons.BigButton, 61))
			{
				bool b = !this.IsChecked;
				this.Owner.ActionPerformed();
				IsChecked = b;
			}
		}
	}
}
