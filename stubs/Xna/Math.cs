// Stand-in for the XNA Framework (Microsoft.Xna.Framework): the math types, doing the real arithmetic.
using System;

namespace Microsoft.Xna.Framework
{
	[Serializable]
	public struct Color : IEquatable<Color>
	{
		public byte R { get; set; }
		public byte G { get; set; }
		public byte B { get; set; }
		public byte A { get; set; }

		public Color(int r, int g, int b, int a) : this()
		{
			// Out-of-range values wrap in this stub, so 256 becomes 0 and -1 becomes 255, unlike
			// XNA, which clamps them to 0 through 255.
			R = (byte)r; G = (byte)g; B = (byte)b; A = (byte)a;
		}

		public Color(int r, int g, int b) : this(r, g, b, 255) { }

		public static Color Transparent { get { return new Color(0, 0, 0, 0); } }
		public static Color White { get { return new Color(255, 255, 255); } }
		public static Color WhiteSmoke { get { return new Color(245, 245, 245); } }
		public static Color SlateGray { get { return new Color(112, 128, 144); } }

		/// <summary>
		/// Premultiplies the colour by its alpha, as XNA draws it.
		/// </summary>
		public static Color FromNonPremultiplied(int r, int g, int b, int a)
		{
			return new Color(r * a / 255, g * a / 255, b * a / 255, a);
		}

		public bool Equals(Color other)
		{
			return R == other.R && G == other.G && B == other.B && A == other.A;
		}
		public override bool Equals(object obj) { return obj is Color && Equals((Color)obj); }
		public override int GetHashCode() { return (A << 24) | (B << 16) | (G << 8) | R; }
		public static bool operator ==(Color a, Color b) { return a.Equals(b); }
		public static bool operator !=(Color a, Color b) { return !a.Equals(b); }
		public override string ToString() { return string.Format("{{R:{0} G:{1} B:{2} A:{3}}}", R, G, B, A); }
	}

	[Serializable]
	public struct Point : IEquatable<Point>
	{
		public int X;
		public int Y;

		public Point(int x, int y) { X = x; Y = y; }

		public static Point Zero { get { return new Point(); } }

		public bool Equals(Point other) { return X == other.X && Y == other.Y; }
		public override bool Equals(object obj) { return obj is Point && Equals((Point)obj); }
		public override int GetHashCode() { return X * 397 ^ Y; }
		public static bool operator ==(Point a, Point b) { return a.Equals(b); }
		public static bool operator !=(Point a, Point b) { return !a.Equals(b); }
		public override string ToString() { return string.Format("{{X:{0} Y:{1}}}", X, Y); }
	}

	[Serializable]
	public struct Vector2
	{
		public float X;
		public float Y;

		public Vector2(float x, float y) { X = x; Y = y; }

		public static Vector2 Zero { get { return new Vector2(); } }
		public static Vector2 One { get { return new Vector2(1, 1); } }

		public static float Distance(Vector2 a, Vector2 b)
		{
			return (float)Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
		}
		public override string ToString() { return string.Format("{{X:{0} Y:{1}}}", X, Y); }
	}

	[Serializable]
	public struct Rectangle : IEquatable<Rectangle>
	{
		public int X;
		public int Y;
		public int Width;
		public int Height;

		public Rectangle(int x, int y, int width, int height)
		{
			X = x; Y = y; Width = width; Height = height;
		}

		public int Right { get { return X + Width; } }
		public int Bottom { get { return Y + Height; } }

		public void Offset(int offsetX, int offsetY)
		{
			X += offsetX;
			Y += offsetY;
		}

		public bool Contains(int x, int y)
		{
			return X <= x && x < Right && Y <= y && y < Bottom;
		}

		public bool Equals(Rectangle other)
		{
			return X == other.X && Y == other.Y && Width == other.Width && Height == other.Height;
		}
		public override bool Equals(object obj) { return obj is Rectangle && Equals((Rectangle)obj); }
		public override int GetHashCode() { return ((X * 397 ^ Y) * 397 ^ Width) * 397 ^ Height; }
		public static bool operator ==(Rectangle a, Rectangle b) { return a.Equals(b); }
		public static bool operator !=(Rectangle a, Rectangle b) { return !a.Equals(b); }
		public override string ToString() { return string.Format("{{X:{0} Y:{1} Width:{2} Height:{3}}}", X, Y, Width, Height); }
	}
}
