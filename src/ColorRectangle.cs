using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace BrariTro.TextureMenu
{
	/// <summary>
	/// Single-color rectangle.
	/// </summary>
	[Serializable]
	public class ColorRectangle : ADisplayable
	{
		/// <summary>
		/// Backing field for Texture.
		/// </summary>
		[NonSerialized]
		private Texture2D texture;

		/// <summary>
		/// Backing field for Background.
		/// </summary>
		private Color background;

		/// <summary>
		/// The background color.
		/// </summary>
		[XmlElement]
		public Color Background
		{
			get { return background; }
			set { background = value; }
		}

		public override void LoadContent(ContentManager loader, MenuManager mm)
		{
			if (!ContentLoaded)
			{
				// The texture keeps the color at load time; changing Background needs a reload.
				texture = MenuHelper.CreateFillTexture(Background, mm.GraphicsDevice);
				ContentLoaded = true;
			}
		}

		public override void Draw(SpriteBatch spriteBatch, Color tint)
		{
			spriteBatch.Draw(texture, Bounds, tint);
		}

		public override void Dispose()
		{
			if (ContentLoaded)
			{
				texture.Dispose();
				ContentLoaded = false;
			}
		}
	}
}
