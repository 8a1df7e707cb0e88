using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using BrariTro.Util;

namespace BrariTro.TextureMenu
{
	/// <summary>
	/// Base class for all displayable menu elements.
	/// </summary>
	[Serializable]
	public abstract class ADisplayable : IDisplayable, ILoadable, IDisposable
	{
		/// <summary>
		/// Indicates whether this is visible.
		/// </summary>
		private bool visible;

		/// <summary>
		/// Indicates whether this is visible.
		/// </summary>
		[XmlAttribute]
		[Category("Design")]
		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}

		/// <summary>
		/// Indicates the order in the Items collection. Lower order items are drawn first.
		/// </summary>
		private int order;

		/// <summary>
		/// Indicates the order in the Items collection. Lower order items are drawn first.
		/// </summary>
		[XmlAttribute]
		[Category("Design")]
		public int Order
		{
			get { return order; }
			set { order = value; }
		}

		/// <summary>
		/// Indicates the name of the item in the menu.
		/// </summary>
		private string name;

		/// <summary>
		/// Indicates the name of the item in the menu.
		/// </summary>
		[XmlAttribute]
		[Category("Design")]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Specifies whether this item will be resized when the menu is resized.
		/// </summary>
		private bool resizable;

		/// <summary>
		/// Specifies whether this item will be resized when the menu is resized.
		/// </summary>
		[XmlAttribute]
		[Category("Behaviour")]
		public bool Resizable
		{
			get { return resizable; }
			set { resizable = value; }
		}


		/// <summary>
		/// The physical bounds of this item.
		/// </summary>
		private Rectangle bounds;

		/// <summary>
		/// The physical bounds of this item.
		/// </summary>
		[XmlElement]
		[Category("Design")]
		public Rectangle Bounds
		{
			get { return bounds; }
			set { bounds = value; }
		}
		/// <summary>
		/// Backing field for ContentLoaded. Not copied by Clone, so a copy and the items inside it
		/// load their content again.
		/// </summary>
		[NonSerialized]
		private bool loaded;

		/// <summary>
		/// Specifies whether the managed/unmanaged content for this element has been loaded.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public bool ContentLoaded
		{
			get { return loaded; }
			set { loaded = value; }
		}

		/// <summary>
		/// Reference to the parent menu.
		/// </summary>
		[NonSerialized]
		[XmlIgnore]
		public Menu Owner;


		/// <summary>
		/// Loads a single item.
		/// </summary>
		public abstract void LoadContent(ContentManager loader, MenuManager mm);

		/// <summary>
		/// Disposes this item.
		/// </summary>
		public abstract void Dispose();
		
		/// <summary>
		/// Draws this element.
		/// </summary>
		/// <param name="spriteBatch"></param>
		public abstract void Draw(SpriteBatch spriteBatch, Color tint);


		public ADisplayable()
		{
			// Defaults applied before deserialization, so an element whose XML omits Visible or
			// Resizable stays visible and resizable.
			Visible = true;
			Resizable = true;
		}

		/// <summary>
		/// Methods that are called when the screen is resized.
		/// </summary>
		/// <param name="ratioX"></param>
		/// <param name="ratioY"></param>
		public virtual void Resized(double ratioX, double ratioY, MenuManager mm)
		{
			if (this.Resizable)
			{
				// Ratios are relative to the previous size, so each resize compounds; casting to
				// int truncates, so repeated resizes can drift by a pixel each time. Example: X
				// 101 with ratio 0.5 gives 50, not 50.5.
				this.Bounds = new Rectangle((int)(this.Bounds.X * ratioX),
					(int)(this.Bounds.Y * ratioY),
					(int)(this.Bounds.Width * ratioX),
					(int)(this.Bounds.Height * ratioY));
			}
		}

		/// <summary>
		/// Moves this item by the specified offset.
		/// </summary>
		/// <param name="delta"></param>
		public virtual void Move(Point delta)
		{
			// Bounds is a struct, so the offset result must be assigned back or the move is lost.
			this.Bounds = this.Bounds.OffsetXY(delta.X, delta.Y);
		}
		
		/// <summary>
		/// Draws the item if its Visible property is True.
		/// </summary>
		/// <param name="spriteBatch"></param>
		/// <param name="tint"></param>
		public void DrawVisible(SpriteBatch spriteBatch, Color tint)
		{
			if (Visible)
				Draw(spriteBatch, tint);
		}

		/// <summary>
		/// Representation of this element as string.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Example: a Button at 10,20 named "Play" shows as "Button [10,20] Play".
			return string.Format("{0} [{1},{2}] {3}", this.GetType().Name, Bounds.X, Bounds.Y, Name);
		}
		/// <summary>
		/// Returns a deep copy of this element.
		/// </summary>
		/// <param name="content"></param>
		/// <param name="mm"></param>
		/// <returns></returns>
		public virtual ADisplayable Clone(ContentManager content, MenuManager mm)
		{
			// The copy goes through ObjectCopier, so fields marked NonSerialized, such as textures
			// and fonts, are not carried over and must be reloaded below.
			ADisplayable item = ObjectCopier.Clone(this);
			// The loaded flag is not copied either, so LoadContent reloads the textures the copy
			// lacks.
			item.ContentLoaded = false;
			// Owner is NonSerialized, so the copy would otherwise have no parent menu and fail
			// when drawing selection.
			item.Owner = this.Owner;
			item.LoadContent(content, mm);
			return item;
		}
	}
}
