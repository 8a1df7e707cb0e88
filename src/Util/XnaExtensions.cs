using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrariTro.Util
{
	/// <summary>
	/// Value-returning helpers for the XNA structs, so a moved or scaled copy can be assigned back.
	/// </summary>
	public static class XnaExtensions
	{
		/// <summary>
		/// A copy moved by x and y.
		/// </summary>
		public static Rectangle OffsetXY(this Rectangle r, int x, int y)
		{
			return new Rectangle(r.X + x, r.Y + y, r.Width, r.Height);
		}

		/// <summary>
		/// A copy moved by x only.
		/// </summary>
		public static Rectangle OffsetXY(this Rectangle r, int x)
		{
			return r.OffsetXY(x, 0);
		}

		/// <summary>
		/// A copy whose top is at y.
		/// </summary>
		public static Rectangle ResetY(this Rectangle r, int y)
		{
			return new Rectangle(r.X, y, r.Width, r.Height);
		}

		/// <summary>
		/// A copy with X and Width scaled by ratioX, Y and Height by ratioY, truncated as ADisplayable.Resized does.
		/// </summary>
		public static Rectangle ScaleXY(this Rectangle r, double ratioX, double ratioY)
		{
			return new Rectangle((int)(r.X * ratioX), (int)(r.Y * ratioY), (int)(r.Width * ratioX), (int)(r.Height * ratioY));
		}

		/// <summary>
		/// Whether the point, rounded to whole pixels, lies inside the rectangle.
		/// </summary>
		public static bool ContainsRounded(this Rectangle r, Vector2 point)
		{
			return r.Contains((int)Math.Round(point.X), (int)Math.Round(point.Y));
		}

		public static Point Scale(this Point p, double ratioX, double ratioY)
		{
			return new Point((int)(p.X * ratioX), (int)(p.Y * ratioY));
		}

		/// <summary>
		/// The sum of the two points.
		/// </summary>
		public static Point DeltaPlus(this Point p, Point delta)
		{
			return new Point(p.X + delta.X, p.Y + delta.Y);
		}

		/// <summary>
		/// How far it is from origin to p.
		/// </summary>
		public static Point Delta(this Point p, Point origin)
		{
			return new Point(p.X - origin.X, p.Y - origin.Y);
		}

		/// <summary>
		/// Where the text, scaled, stands centred in the bounds.
		/// </summary>
		public static Vector2 CenterString(this SpriteFont font, string text, Rectangle bounds, double scaleX, double scaleY)
		{
			Vector2 size = font.MeasureString(text);
			return new Vector2((float)(bounds.X + (bounds.Width - size.X * scaleX) / 2),
				(float)(bounds.Y + (bounds.Height - size.Y * scaleY) / 2));
		}

		public static System.Drawing.Color ToFormsColor(this Color c)
		{
			return System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B);
		}

		public static Color ToXnaColor(this System.Drawing.Color c)
		{
			return new Color(c.R, c.G, c.B, c.A);
		}
	}
}
