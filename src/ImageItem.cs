/*
 * Draws a single texture inside a menu item's bounds. It either stretches the texture to fill them
 * or, with FitToSize, scales it to fit while keeping its aspect ratio and centres it. The target
 * rectangle is recomputed whenever the texture is set or the item is resized or moved, so Draw
 * only uses the cached textureBounds. An optional Alpha replaces the tint's alpha channel.
 */
using BrariTro.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BrariTro.Episode1.Levels;
using System.Xml;


namespace BrariTro.TextureMenu
{
	[Serializable]
	public class ImageItem : ADisplayable
	{
		[NonSerialized]
		private Texture2D texture;
		private Rectangle textureBounds;
		private String texturePath;
		private Byte? alpha;
		private bool fitToSize;

		[Category("Path")]
[EditorBrowsable(EditorBrowsableState.Always)]
[XmlElement]
		[Editor(typeof(ContentPathEditor), typeof(UITypeEditor))]
public String TexturePath
		{
			get { return texturePath; }
			set { texturePath = value; }
		}

		[XmlElement]
		public Byte? Alpha
		{
			get { return alpha; }
			set { alpha = value; }
		}

		[XmlAttribute]
		public bool FitToSize
		{
			get { return fitToSize; }
			set { fitToSize = value; }
		}

		[XmlIgnore]
		public Texture2D Texture
		{
			get { return texture; }
			set 
			{ 
                texture = value;
				ComputeTextureBounds();
			}
		}

		public override void LoadContent(ContentManager loader, MenuManager mm)
		{
			// Set on every call, including calls that skip loading because content is already
			// loaded.
			this.Resizable = true;			
			if (!ContentLoaded)
			{
				try
				{
                    if (this.TexturePath != null && TexturePath.Trim() != String.Empty)
                    {
                        Texture = loader.Load<Texture2D>(this.TexturePath);

                    }
                    // Also reached when TexturePath is null or blank, so an item without a path
                    // counts as loaded with no texture; a throwing Load skips this line and leaves
                    // the next call to retry.
                    ContentLoaded = true;
				}
                catch (Exception) { }
			}
		}

		public override void Dispose()
		{
			if (ContentLoaded)
			{
				// The content manager owns the texture, so it is only let go.
				texture = null;
				
				ContentLoaded = false;
			}
		}

		/// <summary>
		/// Computes the texture bounds. It is position of texture within menuitems bounds.
		/// </summary>
		protected void ComputeTextureBounds()
		{
            // With no texture, textureBounds keeps whatever value it had before.
            if (texture != null)
            {
                if (this.FitToSize)
                {
                    double xRatio = (double)this.Bounds.Width / (double)texture.Width;
                    double yRatio = (double)this.Bounds.Height / (double)texture.Height;
                    // The smaller ratio keeps the whole image inside the bounds. Example: bounds
                    // 200x100 and a 100x100 texture give xRatio 2 and yRatio 1, so ratio is 1, the
                    // image stays 100x100, and diffW = (200-100)/2 = 50 shifts it 50 pixels right.
                    var ratio = Math.Min(yRatio, xRatio);
                    // new width according to height resizing ratio
                    int newW = (int)(texture.Width * ratio);
                    int newH = (int)(texture.Height * ratio);



                    // center image vertically or horizontally
                    int diffW = (this.Bounds.Width - newW) / 2;
                    int diffH = (this.Bounds.Height - newH) / 2;
                    textureBounds = new Rectangle(Bounds.X + diffW, Bounds.Y + diffH, newW, newH);
                }
                else
                {
                    textureBounds = this.Bounds;
                }
            }
		}

		public override void Resized(double ratioX, double ratioY, MenuManager mm)
		{
			base.Resized(ratioX, ratioY, mm);
			ComputeTextureBounds();
			

		}

		public override void Move(Point delta)
		{
			base.Move(delta);
			ComputeTextureBounds();
		}

		public override void Draw(SpriteBatch spriteBatch, Color tint)
		{
			if (Alpha != null)
			{
				// Color is a struct passed by value, so only this draw call sees the replaced
				// alpha.
				tint.A = Alpha.Value;
			}


			if (this.texture != null)
			{
				spriteBatch.Draw(texture, this.textureBounds, tint);
			}
		}
	}
}
