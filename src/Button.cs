using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.ComponentModel;
using BrariTro.Episode1.Levels;
using System.Drawing.Design;
using BrariTro.Util;
using BrariTro.TextureMenu.Configuration;

namespace BrariTro.TextureMenu
{
	/// <summary>
	/// Represents a display item that performs a function when activated.
	/// </summary>
	[Serializable]
	public class Button : AMenuItem, IUpdateableItem
	{
		/// <summary>
		/// The font to use for the text on the button.
		/// </summary>
	   [NonSerialized]
	   private SpriteFont font;

		/// <summary>
		/// Single-pixel texture with which to fill background.
		/// </summary>
		[NonSerialized]
		private Texture2D fill;

		/// <summary>
		/// Indicates whether or not to draw the highlight.
		/// </summary>
		protected bool drawhighlight;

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
		/// The text on the button.
		/// </summary>
		private string text;

		/// <summary>
		/// The text on the button.
		/// </summary>
		public string Text
		{
			get { return text; }
			set { text = value; }
		}


		/// <summary>
		/// The color of the text.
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
		/// The alignment of the text.
		/// </summary>
		private TextAlignment alignment;

		/// <summary>
		/// The alignment of the text.
		/// </summary>
		[Category("Design")]
		[XmlAttribute("Alignment")]
		public TextAlignment Alignment
		{
			get { return alignment; }
			set { alignment = value; }
		}

		/// <summary>
		/// Backing field for BorderColor.
		/// </summary>
		private Color borderColor;

		/// <summary>
		/// Color of the button's border.
		/// </summary>
		[XmlElement]
		[Category("Colors")]
		[Editor(typeof(ColorEditor), typeof(UITypeEditor))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public Color BorderColor
		{
			get { return borderColor; }
			set { borderColor = value; }
		}

		/// <summary>
		/// Backing field for BorderWidth.
		/// </summary>
		private int borderWidth;

		/// <summary>
		/// Border width.
		/// </summary>
		public int BorderWidth
		{
			get { return borderWidth; }
			set { borderWidth = value; }
		}

		/// <summary>
		/// Backing field for BackgroundColor.
		/// </summary>
		private Color backgroundColor;

		/// <summary>
		/// The color to fill the button with.
		/// </summary>
		[XmlElement]
		[Category("Colors")]
		[Editor(typeof(ColorEditor), typeof(UITypeEditor))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public Color BackgroundColor
		{
			get { return backgroundColor; }
			set { backgroundColor = value; }
		}


		/// <summary>
		/// Backing field for Highlight.
		/// </summary>
		private Color highlight;

		/// <summary>
		/// Color of the highlight drawn when the mouse is over the button and clicking it.
		/// </summary>
		[XmlElement]
		[Category("Colors")]
		[Editor(typeof(ColorEditor), typeof(UITypeEditor))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public Color Highlight
		{
			get { return highlight; }
			set { highlight = value; }
		}

		public override void LoadContent(ContentManager loader, MenuManager mm)
		{
			if (!ContentLoaded)
			{
				// The fill texture is built from BackgroundColor at load time, so later changes to
				// BackgroundColor show only after Dispose and LoadContent.
				fill = MenuHelper.CreateFillTexture(this.BackgroundColor, mm);
				font = MenuHelper.LoadFontOrDefault(loader, FontPath, mm);
				// A transparent highlight, including an unset default, is replaced so hovering
				// stays visible.
				if (Highlight == Color.Transparent)
					Highlight = Color.WhiteSmoke;
				ContentLoaded = true;
			}
		}


		public override void Draw(SpriteBatch spriteBatch, Color tint)
		{
			// Layering order: fill, selection border, highlight, text, then the inner border on
			// top.
			spriteBatch.Draw(fill, this.Bounds, tint);
			if (IsSelected)
			{
				MenuHelper.DrawBorder(spriteBatch, Bounds, Owner.SelectedItemBackground, 5);
			}
			if (drawhighlight)
				MenuHelper.FillRectangle(spriteBatch, this.Bounds, Highlight);
			MenuHelper.DrawText(spriteBatch, font, Text, TextColor, Bounds, Alignment, Resizable);
			if (BorderWidth > 0)
			{
				// The border rectangle is inset by BorderWidth on every side. Example: 100x40
				// bounds with width 5 gives a 90x30 rectangle starting 5 pixels in.
				MenuHelper.DrawBorder(spriteBatch, new Rectangle(
					this.Bounds.X + BorderWidth,
					this.Bounds.Y + BorderWidth,
					this.Bounds.Width - (2 * BorderWidth),
					this.Bounds.Height - (2 * BorderWidth)),
					BorderColor, BorderWidth);
			}
		}

		/// <summary>
		/// Unload managed/unmanaged content for optimization purposes.
		/// </summary>
		public override void Dispose()
		{
			if (ContentLoaded)
			{
				// Only the fill texture is disposed; the font comes from the content loader.
				fill.Dispose();
				ContentLoaded = false;
			}
		}

		/// <summary>
		/// Clears the highlight when this item loses focus.
		/// </summary>
		public override void ItemLeft()
		{
			drawhighlight = false;
		}

		/// <summary>
		/// Performs an update.
		/// </summary>
		/// <param name="gt"></param>
		/// <param name="mm"></param>
		public void Update(GameTime gt, MenuManager mm)
		{
			// Highlighted while tapped or pressed over the bounds, recomputed every update.
			drawhighlight = mm.TapTest(Bounds) || mm.MouseDownTest(Bounds);
		}
	}
}
