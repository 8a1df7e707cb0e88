// Stand-in for the XNA Framework (Microsoft.Xna.Framework.Graphics): no renderer. The SpriteBatch records
// what each frame draws in its device's Drawn list, so a host or a test can read what a frame showed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Xna.Framework.Graphics
{
	public enum SpriteSortMode { Deferred, BackToFront }

	public enum SpriteEffects { None }

	public class BlendState
	{
		public static readonly BlendState AlphaBlend = new BlendState();
	}

	public struct Viewport
	{
		public int X;
		public int Y;
		public int Width;
		public int Height;

		public Viewport(int x, int y, int width, int height)
		{
			X = x; Y = y; Width = width; Height = height;
		}

		public Rectangle Bounds { get { return new Rectangle(X, Y, Width, Height); } }
	}

	public class DisplayMode
	{
		public DisplayMode(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public int Width { get; private set; }
		public int Height { get; private set; }
	}

	public class GraphicsAdapter
	{
		/// <summary>
		/// The modes the adapter offers; the host may replace them.
		/// </summary>
		public List<DisplayMode> SupportedDisplayModes { get; set; }
	}

	/// <summary>
	/// One Draw or DrawString of a SpriteBatch: a texture or a text, with its place and colour.
	/// </summary>
	public class DrawCall
	{
		public Texture2D Texture;
		public string Text;
		public Rectangle Rectangle;
		public Vector2 Position;
		public Color Color;
		public float Rotation;
	}

	public class GraphicsDevice
	{
		public GraphicsDevice()
		{
			Viewport = new Viewport(0, 0, 800, 480);
			Adapter = new GraphicsAdapter
			{
				SupportedDisplayModes = new List<DisplayMode>
				{
					new DisplayMode(1280, 720), new DisplayMode(800, 600), new DisplayMode(480, 800),
					new DisplayMode(1280, 720), new DisplayMode(800, 480), new DisplayMode(1024, 768)
				}
			};
			Drawn = new List<DrawCall>();
		}

		public Viewport Viewport { get; set; }
		public GraphicsAdapter Adapter { get; private set; }

		/// <summary>
		/// Stand-in's output: what the current frame drew, in draw order; SpriteBatch.Begin starts a frame.
		/// </summary>
		public List<DrawCall> Drawn { get; private set; }
	}

	public class Texture2D : IDisposable
	{
		public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
		{
			Width = width;
			Height = height;
		}

		public int Width { get; private set; }
		public int Height { get; private set; }
		public string Name { get; set; }
		public bool IsDisposed { get; private set; }
		public Color[] Data { get; private set; }

		public void SetData<T>(T[] data)
		{
			Data = data as Color[];
		}

		/// <summary>
		/// Reads the width and height from a PNG file's header.
		/// </summary>
		internal static Texture2D FromPng(string path)
		{
			byte[] header = new byte[24];
			using (Stream s = File.OpenRead(path))
			{
				if (s.Read(header, 0, 24) < 24 || header[1] != 'P' || header[2] != 'N' || header[3] != 'G')
					throw new InvalidDataException(path + " is not a PNG file");
			}
			return new Texture2D(null, BigEndian(header, 16), BigEndian(header, 20));
		}

		private static int BigEndian(byte[] b, int i)
		{
			return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
		}

		public void Dispose()
		{
			IsDisposed = true;
		}
	}

	/// <summary>
	/// A font read from its XML description: each character is Size/2 + Spacing wide, a line Size high.
	/// </summary>
	public class SpriteFont
	{
		public float Size { get; private set; }
		public float Spacing { get; private set; }

		internal static SpriteFont FromDescription(string path)
		{
			XDocument doc = XDocument.Load(path);
			return new SpriteFont
			{
				Size = (float)doc.Descendants("Size").First(),
				Spacing = (float?)doc.Descendants("Spacing").FirstOrDefault() ?? 0
			};
		}

		public Vector2 MeasureString(string text)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			return new Vector2(text.Length * (Size / 2 + Spacing), Size);
		}
	}

	public class SpriteBatch
	{
		public SpriteBatch(GraphicsDevice graphicsDevice)
		{
			GraphicsDevice = graphicsDevice;
		}

		public GraphicsDevice GraphicsDevice { get; private set; }

		public void Begin(SpriteSortMode sortMode, BlendState blendState)
		{
			GraphicsDevice.Drawn.Clear();
		}

		public void End() { }

		public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
		{
			Draw(texture, destinationRectangle, null, color, 0, Vector2.Zero, SpriteEffects.None, 0);
		}

		public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color,
			float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
		{
			if (texture == null)
				throw new ArgumentNullException("texture");
			if (texture.IsDisposed)
				throw new ObjectDisposedException("texture");
			GraphicsDevice.Drawn.Add(new DrawCall { Texture = texture, Rectangle = destinationRectangle, Color = color, Rotation = rotation });
		}

		public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color,
			float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
		{
			if (spriteFont == null)
				throw new ArgumentNullException("spriteFont");
			if (text == null)
				throw new ArgumentNullException("text");
			GraphicsDevice.Drawn.Add(new DrawCall { Text = text, Position = position, Color = color, Rotation = rotation });
		}
	}
}
