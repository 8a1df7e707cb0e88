using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using BrariTro.Util;

namespace BrariTro.TextureMenu
{
	/// <summary>
	/// Represents a background layer whose travel path is linear.
	/// </summary>
	public class BackgroundLayerAnimated:BackgroundLayer
	{
		/// <summary>
		/// Optional list of X,Y coordinates to move through while the screen is static.
		/// </summary>
		private List<Point> motion;
		/// <summary>
		/// Optional list of X,Y coordinates to move through while the screen is static.
		/// </summary>
		[XmlArray]
		[XmlArrayItem(ElementName="Delta")]
		public List<Point> Motion
		{
			get { return motion; }
			set { motion = value; }
		}

		/// <summary>
		/// The index within the Motion list to use for the next tick.
		/// </summary>
		[XmlIgnore]
		private int frame = 0;

		public BackgroundLayerAnimated()
		{

		}

		/// <summary>
		/// Returns the next point.
		/// </summary>
		/// <returns></returns>
		private Point GetDelta()
		{
			// Wraps the index so the motion list loops; Motion must be non-null and non-empty or
			// this throws.
			if (frame == Motion.Count)
				frame = 0;
			return Motion[frame++];
		}

		/// <summary>
		/// Performs an animated or absolute update.
		/// </summary>
		/// <param name="gt"></param>
		/// <param name="mm"></param>
		public override void Update(GameTime gt, MenuManager mm)
		{
			// While the menu is moving the layer scrolls like a plain layer and the motion frame
			// is kept, so the loop resumes where it stopped.
			if (mm.IsMoving)
				base.Update(gt, mm);
			else
			{
				Point d = GetDelta();
				Bounds = this.Bounds.OffsetXY(d.X, d.Y);
			}
		}
	}
}
