/*
 * Static drawing helpers for menus: solid colour comes from 1×1 textures stretched and tinted by
 * SpriteBatch. One opaque white texture is cached for the overloads that take no texture. Other
 * helpers align text within bounds, draw lines with a head, draw borders around rectangles and
 * load a font or fall back to the manager's default.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using BrariTro.Util;

namespace BrariTro.TextureMenu
{
	public class MenuHelper
	{
		/// <summary>
		/// Created once, from the device passed on the first call, then returned for every later
		/// call whatever device is passed.
		/// </summary>
		private static Texture2D fillTexture;

		public static Texture2D FillTexture(GraphicsDevice device)
		{
			if (fillTexture==null) {
				fillTexture = CreateFillTexture((byte)255, device);
			}
			return fillTexture;
		}
		public static void DrawText(SpriteBatch spriteBatch, SpriteFont font, string text, Color textColor, Rectangle bounds, TextAlignment alignment, bool rescale)
		{
			// With rescale on, the manager's global scale factors apply. width is the text's width
			// in scaled pixels.
			Vector2 scale = rescale? new Vector2((float)MenuManager.ScaleX, (float)MenuManager.ScaleY) : Vector2.One;
			int width = (int)(font.MeasureString(text).X * scale.X);
			Vector2 position = font.CenterString(text, bounds, scale.X, scale.Y);
			// Any other alignment keeps the CenterString position. With Left, text wider than the
			// bounds is right-aligned so its end stays visible: with bounds X 100, width 200 and
			// text width 260, X becomes 100 + 200 - 260 = 40. With Right, wider text starts at
			// bounds.X.
			switch(alignment) {
				case TextAlignment.Left:
					if (width > bounds.Width)
						position.X = bounds.X + bounds.Width - width;
					else
						position.X = bounds.X;
					break;
				case TextAlignment.Right:
					if (width > bounds.Width)
						position.X = bounds.X;
					else
						position.X = bounds.X + bounds.Width - width;
					break;
			}
			// scale.Y is the uniform draw scale, so scale.X only affects the width measured for
			// alignment.
			spriteBatch.DrawString(font, text, position, textColor, 0, Vector2.Zero, scale.Y, SpriteEffects.None, 0);
		}

		public static Texture2D CreateFillTexture(byte alpha, GraphicsDevice device)
		{
			return CreateFillTexture(new Color(255,255,255,alpha),device);
		}
		public static Texture2D CreateFillTexture(Color fillColor, GraphicsDevice device)
		{
			Texture2D whitePixel = new Texture2D(device, 1, 1);
			// FromNonPremultiplied multiplies RGB by alpha, matching SpriteBatch's default
			// premultiplied blending. White at alpha 128 becomes about (128,128,128,128).
			whitePixel.SetData(new Color[]{Color.FromNonPremultiplied(fillColor.R, fillColor.G, fillColor.B, fillColor.A)});
			return whitePixel;
		}
		public static Texture2D CreateFillTexture(Color fillColor, MenuManager mm)
		{
			return CreateFillTexture(fillColor, mm.GraphicsDevice);
		}
		
		public static void FillRectangle(SpriteBatch spriteBatch, Texture2D texture, Rectangle bounds, Color fillColor)
		{
			spriteBatch.Draw(texture, bounds, fillColor);
		}
		public static void FillRectangle(SpriteBatch spriteBatch, Rectangle bounds, Color fillColor)
		{
			spriteBatch.Draw(FillTexture(spriteBatch.GraphicsDevice), bounds, fillColor);
		}
		public static void DrawLine(SpriteBatch spriteBatch, Vector2 p1, Vector2 p2, int height, Color fill)
		{
			// The angle points from p2 toward p1, and the rectangle is anchored at p2, so the line
			// runs from p2 to p1. The two 20-pixel strokes at ±π/8 (22.5°) around that direction
			// form a head at p2.
			float angle = (float)Math.Atan2(p1.Y-p2.Y, p1.X-p2.X);
			int length = (int)Math.Round(Vector2.Distance(p1,p2));

			spriteBatch.Draw(FillTexture(spriteBatch.GraphicsDevice), new Rectangle((int)p2.X,(int)p2.Y,length,height), null, fill, angle, Vector2.Zero, SpriteEffects.None, 0);
			spriteBatch.Draw(FillTexture(spriteBatch.GraphicsDevice), new Rectangle((int)p2.X,(int)p2.Y,20,height-1), null, fill, angle+0.3926991f, Vector2.Zero, SpriteEffects.None, 0);
			spriteBatch.Draw(FillTexture(spriteBatch.GraphicsDevice), new Rectangle((int)p2.X,(int)p2.Y,20,height-1), null, fill, angle-0.3926991f, Vector2.Zero, SpriteEffects.None, 0);
		}
		/// <summary>
		/// The border lies outside rect. The side strips extend width past the top and bottom to
		/// fill the corners. For rect (10,10,100,50) with width 2, the top strip is (10,8,100,2)
		/// and the left strip is (8,8,2,54).
		/// </summary>
		public static void DrawBorder(SpriteBatch spriteBatch, Texture2D texture, Rectangle rect, Color color, int width)
		{
			MenuHelper.FillRectangle(spriteBatch, texture, new Rectangle(rect.X, rect.Y-width, rect.Width, width), color);
			MenuHelper.FillRectangle(spriteBatch, texture, new Rectangle(rect.X, rect.Bottom, rect.Width, width), color);
			MenuHelper.FillRectangle(spriteBatch, texture, new Rectangle(rect.X-width, rect.Y-width, width, rect.Height+2*width), color);
			MenuHelper.FillRectangle(spriteBatch, texture, new Rectangle(rect.Right, rect.Y-width, width, rect.Height+2*width), color);
		}
		public static void DrawBorder(SpriteBatch spriteBatch, Rectangle rect, Color color, int width)
		{
			MenuHelper.FillRectangle(spriteBatch, FillTexture(spriteBatch.GraphicsDevice), new Rectangle(rect.X, rect.Y-width, rect.Width, width), color);
			MenuHelper.FillRectangle(spriteBatch, FillTexture(spriteBatch.GraphicsDevice), new Rectangle(rect.X, rect.Bottom, rect.Width, width), color);
			MenuHelper.FillRectangle(spriteBatch, FillTexture(spriteBatch.GraphicsDevice), new Rectangle(rect.X-width, rect.Y-width, width, rect.Height+2*width), color);
			MenuHelper.FillRectangle(spriteBatch, FillTexture(spriteBatch.GraphicsDevice), new Rectangle(rect.Right, rect.Y-width, width, rect.Height+2*width), color);
		}
		public static SpriteFont LoadFontOrDefault(ContentManager content, string fontpath, MenuManager mm)
		{
			// A null, empty or whitespace path yields the manager's NormalFont.
			if (fontpath!=null && fontpath.Trim()!=string.Empty) {
				return content.Load<SpriteFont>(fontpath);
			} else return mm.NormalFont;
		}
	}
}
