/*
 * Scrolls child elements at Speed units per second in one of four directions. Update turns elapsed
 * time into whole steps and carries the fraction forward between calls. In the vertical directions
 * it repositions children that pass End. Loading, drawing, disposing, resizing and moving are
 * forwarded to every child, and Start and End are rescaled along the scroll axis on resize.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using BrariTro.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace BrariTro.TextureMenu
{
	[Serializable]
	public class ScrollPanel : ADisplayable, IUpdateableItem
	{
		public enum ScrollDirection { DownUp, UpDown, LeftRight, RightLeft }

		private int _start;
		[Category("Design")]
		public int Start
		{
			get { return _start; }
			set { _start = value; }
		}

		private int _end;
		[Category("Design")]
		public int End
		{
			get { return _end; }
			set { _end = value; }
		}

		private List<ADisplayable> _items;
		[Category("Content")]
		[XmlArrayItem(typeof(Label))]
		public List<ADisplayable> Items
		{
			get { return _items; }
			set { _items = value; }
		}

		private float _speed;
		[XmlAttribute]
		[Category("Design")]
		public float Speed
		{
			get { return _speed; }
			set { _speed = value; }
		}

		/// <summary>
		/// Unapplied fraction of a step, kept between calls so that speeds below one unit per frame
		/// accumulate instead of truncating to zero.
		/// </summary>
		private float remainder = 0f;

		private ScrollDirection _direction;
		[XmlAttribute]
		[Category("Design")]
		public ScrollDirection Direction
		{
			get { return _direction; }
			set { _direction = value; }
		}

		public override void LoadContent(ContentManager loader, MenuManager mm)
		{
			if (!ContentLoaded)
			{
				foreach (ADisplayable item in Items)
					item.LoadContent(loader, mm);
			}
		}

		public override void Dispose()
		{
			if (ContentLoaded)
				foreach (ADisplayable item in Items)
					item.Dispose();

		}

		public override void Draw(SpriteBatch spriteBatch, Color tint)
		{
			foreach (ADisplayable item in Items)
				item.Draw(spriteBatch, tint);
		}

		public void Update(GameTime gt, MenuManager mm)
		{
			// Example: Speed 30 and a 20 ms frame add 0.6, so nothing moves; the next frame
			// reaches 1.2, moves 1 and keeps 0.2.
			remainder += Speed * (float)gt.ElapsedGameTime.TotalMilliseconds / 1000f;
			int change = (int)remainder;
			if (change == 0)
				return;
			remainder -= change;
			// DownUp and RightLeft step toward smaller coordinates, so the step is negated.
			if (Direction == ScrollDirection.DownUp || Direction == ScrollDirection.RightLeft)
				change = -change;
			foreach (ADisplayable item in Items)
			{
				if (Direction == ScrollDirection.DownUp || Direction == ScrollDirection.UpDown)
				{
					item.Bounds = item.Bounds.OffsetXY(0, change);
					// End is an offset from the panel's top edge. A rising item whose offset drops
					// below End is passed to ResetY with the panel's bottom, and a falling item
					// past End is passed to ResetY with the panel's top.
					if (Direction == ScrollDirection.DownUp && item.Bounds.Y - this.Bounds.Y < this.End)
						item.Bounds = item.Bounds.ResetY(this.Bounds.Bottom);
					if (Direction == ScrollDirection.UpDown && item.Bounds.Y - this.Bounds.Y > this.End)
						item.Bounds = item.Bounds.ResetY(this.Bounds.Y);
				}
				else
				{
					// Horizontal directions only pass the step to OffsetXY, with no repositioning
					// at End.
					item.Bounds = item.Bounds.OffsetXY(change);
				}
			}
		}

		public override void Resized(double ratioX, double ratioY, MenuManager mm)
		{
			base.Resized(ratioX, ratioY, mm);
			if (Direction == ScrollDirection.UpDown || Direction == ScrollDirection.DownUp)
			{
				// Start and End scale along the axis they measure, rounded up: End 100 with ratio
				// 0.333 becomes 34.
				Start = (int)Math.Ceiling(ratioY * Start);
				End = (int)Math.Ceiling(ratioY * End);
			}
			else
			{
				Start = (int)Math.Ceiling(ratioX * Start);
				End = (int)Math.Ceiling(ratioX * End);
			}
			foreach (ADisplayable label in Items)
			{
				label.Resized(ratioX, ratioY, mm);
			}
		}

		public override void Move(Point delta)
		{
			base.Move(delta);
			Items.ForEach(ad => ad.Move(delta));
		}
	}
}
