using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Drawing.Design;
using System.ComponentModel;
using BrariTro.Episode1.Levels;
using BrariTro.Util;

namespace BrariTro.TextureMenu
{

	/// <summary>
	/// Represents a single background layer.
	/// </summary>
	public class BackgroundLayer : IDisplayable, ILoadable, IDisposable, IUpdateableItem
	{
		/// <summary>
		/// Backing field for TexturePath.
		/// </summary>
		private string texturePath;

		/// <summary>
		/// The filename of the underlying texture.
		/// </summary>
		[XmlElement]
		[Editor(typeof(ContentPathEditor), typeof(UITypeEditor))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Category("Path")]
		public string TexturePath
		{
			get { return texturePath; }
			set { texturePath = value; }
		}


		/// <summary>
		/// The coefficient of movement to specify how fast or slow this layer moves.
		/// Movements = Width / MoveCoefficient
		/// </summary>
		private int movecoefficient;
		/// <summary>
		/// The coefficient of movement to specify how fast or slow this layer moves.
		/// Movements = Width / MoveCoefficient
		/// </summary>
		[XmlElement]
		public int MoveCoefficient
		{
			get { return movecoefficient; }
			set { movecoefficient = value; }
		}


		/// <summary>
		/// Backing field for Order.
		/// </summary>
		private int order;

		/// <summary>
		/// Indicates the order in which the texture layers are drawn.
		/// </summary>
		[XmlAttribute]
		public int Order
		{
			get { return order; }
			set { order = value; }
		}

		/// <summary>
		/// Backing field for Name.
		/// </summary>
		private string name;

		/// <summary>
		/// The name of this item.
		/// </summary>
		[XmlAttribute]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Which direction to move in.
		/// </summary>
		private int direction;

		/// <summary>
		/// Which direction to move in.
		/// </summary>
		[XmlElement]
		public int Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		/// <summary>
		/// Backing field for FitToHeight.
		/// </summary>
		private bool fitToHeight = false;


		/// <summary>
		/// Specifies whether this layer's height is the viewport's height (when true) or the texture's height (when false).
		/// </summary>
		[XmlAttribute]
		public bool FitToHeight
		{
			get { return fitToHeight; }
			set { fitToHeight = value; }
		}

		/// <summary>
		/// Backing field for Bounds.
		/// </summary>
		private Rectangle bounds;

		/// <summary>
		/// The bounds of this layer.
		/// </summary>
		[XmlElement]
		public Rectangle Bounds
		{
			get { return bounds; }
			set { bounds = value; }
		}

		/// <summary>
		/// Backing field for Texture.
		/// </summary>
		private Texture2D texture;

		/// <summary>
		/// The underlying texture.
		/// </summary>
		[XmlIgnore]
		public Texture2D Texture
		{
			get { return texture; }
			private set { texture = value; }
		}
		/// <summary>
		/// Backing field for ContentLoaded.
		/// </summary>
		private bool contentLoaded = false;

		/// <summary>
		/// Indicates whether the content for this layer has been loaded.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public bool ContentLoaded
		{
			get { return contentLoaded; }
			set { contentLoaded = value; }
		}

		/// <summary>
		/// Loads the underlying texture.
		/// </summary>
		/// <param name="loader"></param>
		public void LoadContent(ContentManager loader, MenuManager mm)
		{
			if (!ContentLoaded)
			{
				// TexturePath must be relative to the content root without extension, as
				// ContentPathEditor produces.
				Texture = loader.Load<Texture2D>(TexturePath);
				ContentLoaded = true;
				if (FitToHeight)
				{
					// Only runs when FitToHeight is true, so the inner conditional always picks
					// the viewport height; layers without FitToHeight keep their deserialized
					// Bounds.
					Bounds = new Rectangle(0, 0,
						(int)(Texture.Width * MenuManager.ScaleX), FitToHeight ? mm.GraphicsDevice.Viewport.Height : Texture.Height);
				}
			}
		}

		/// <summary>
		/// Unloads the underlying texture.
		/// </summary>
		public void Dispose()
		{
			if (ContentLoaded)
			{
				// The texture belongs to the content manager, which hands the same one to every
				// load, so it is only let go; a later LoadContent takes it again because
				// ContentLoaded is cleared.
				Texture = null;
				ContentLoaded = false;
			}
		}


		/// <summary>
		/// Draws this element.
		/// </summary>
		/// <param name="spriteBatch"></param>
		public void Draw(SpriteBatch spriteBatch, Color tint)
		{
		    // Texture is null until LoadContent has run.
		    spriteBatch.Draw(Texture, Bounds, tint);
		}


		/// <summary>
		/// Resizes this layer by the specified ratio.
		/// </summary>
		/// <param name="ratioXdelta"></param>
		/// <param name="ratioYdelta"></param>
		/// <param name="mm"></param>
		public virtual void Resized(double ratioXdelta, double ratioYdelta, MenuManager mm)
		{
			if (FitToHeight)
			{
				//if moving to the right, assume texture is the same size as the viewport and there are no offsets, so
				// the first screen would be: -texturewidth, 0, (int)(texturewidth * scalefactor), viewportheight
				if (Direction > 0)
				{
					// Starts the layer left of the screen by the distance Update moves it in 60
					// ticks. MoveCoefficient must not be zero. Example: width 1280, coefficient 64
					// gives d = 1200.
					int d = (int)Math.Ceiling(60.0 * mm.GraphicsDevice.Viewport.Width / this.MoveCoefficient);
					Bounds = new Rectangle(-d, 0,
						(int)(Bounds.Width * ratioXdelta), mm.GraphicsDevice.Viewport.Height);
				}
				//else bounds are: 0, 0, (int)(texturewidth * scalefactor), viewportheight
				else
				{
					Bounds = new Rectangle(0, 0,
						(int)(Bounds.Width * ratioXdelta), mm.GraphicsDevice.Viewport.Height);

				}
			}
			else
				Bounds = this.Bounds.ScaleXY(ratioXdelta, ratioYdelta);
		}

		/// <summary>
		/// Moves the bounds by the specified offset.
		/// </summary>
		/// <param name="delta"></param>
		public virtual void Move(Point delta)
		{
			Bounds = this.Bounds.OffsetXY(delta.X, delta.Y);
		}

		/// <summary>
		/// Performs a layer-specific update.
		/// </summary>
		/// <param name="gt"></param>
		/// <param name="mm"></param>
		public virtual void Update(GameTime gt, MenuManager mm)
		{
			// Integer division per tick: with width 1280, coefficient 64 and Direction 1, the
			// layer moves 20 pixels; a zero MoveCoefficient throws.
			int deltaX = Direction * mm.GraphicsDevice.Viewport.Width / this.MoveCoefficient;
			Bounds = this.Bounds.OffsetXY(deltaX);
		}
	}
}
