using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.ComponentModel;
using BrariTro.Util;
namespace BrariTro.TextureMenu
{
	/// <summary>
	/// Base for elements that can be selected and activated; new items start enabled and play the
	/// pushed sound.
	/// </summary>
	[Serializable]
	public abstract class AMenuItem : ADisplayable
	{
		/// <summary>
		/// Indicates whether this item is usable.
		/// </summary>
		private bool isEnabled;

		/// <summary>
		/// Indicates whether this item is usable.
		/// </summary>
		[XmlAttribute]
		public bool IsEnabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		private bool playPushedSound;

		[XmlAttribute]
		public bool PlayPushedSound
		{
			get { return playPushedSound; }
			set { playPushedSound = value; }
		}

		public AMenuItem()
		{
			IsEnabled = true;
			PlayPushedSound = true;
		}
		/// <summary>
		/// The action associated with this item, which will be called when this item is pressed.
		/// </summary>
		private MenuItemAction action;

		/// <summary>
		/// The action associated with this item, which will be called when this item is pressed.
		/// </summary>
		[XmlElement]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public MenuItemAction Action
		{
			get { return action; }
			set { action = value; }
		}
		/// <summary>
		/// Indicates whether this item is currently selected.
		/// </summary>
		private bool isSelected;

		/// <summary>
		/// Indicates whether this item is currently selected.
		/// </summary>
		[XmlIgnore]
		public bool IsSelected
		{
			get { return isSelected; }
			set { isSelected = value; }
		}

		/// <summary>
		/// Fills the background if this item is selected.
		/// </summary>
		/// <param name="spriteBatch"></param>
		/// <param name="tint"></param>
		public override void Draw(SpriteBatch spriteBatch, Color tint)
		{
			// Owner must be set before drawing a selected item, or this dereferences null.
			if (IsSelected)
				MenuHelper.FillRectangle(spriteBatch, Bounds, Owner.SelectedItemBackground);
		}

		/// <summary>
		/// Called when this item loses focus.
		/// </summary>
		public virtual void ItemLeft() { }
		/// <summary>
		/// Called when this item has been selected.
		/// </summary>
		public virtual void ItemSelected() { }
	}
}
