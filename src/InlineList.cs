/*
 * Implements menu items that cycle through a list of options with left/right input and draw arrows
 * on either side of the current option. AMenuItemList holds the options and a wrapping
 * SelectedIndex, and reacts to keys, gamepad and mouse clicks on the arrow rectangles. On each
 * move it plays a sound and copies the chosen option's text into the item's Action parameter.
 * InlineList adds the arrow texture and layout, and saves the index when the owning menu
 * activates; if the user moved it and SettingsApplied was not called, deactivating the menu
 * restores the saved index. InlineStringList draws the selected string centred with a font.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Xml.Serialization;
using BrariTro.Episode1.Levels;
using BrariTro.TextureMenu.Configuration;
using BrariTro.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BrariTro.TextureMenu
{
	[XmlInclude(typeof(SoundItem))]
	[Serializable]
	public abstract class AMenuItemList<T> : AMenuItem, IUpdateableItem
	{
		private List<T> options; // collection of all 'strings' to select
		private Int32 selectedIndex; // current index of 'string' to be selected

		private Color textColor; // color of current 'string'
		private Color selectionColor; // color of item if selected
		private SoundItem selectionSound;

        protected Rectangle prevItemBounds;
        protected Rectangle nextItemBounds;

        /// <summary>
        /// Inset of the content (list rows, preset preview) from the bounds on every side.
        /// </summary>
        protected Point offset = new Point(5, 5);
        protected int allowHDrag = 0;

		public AMenuItemList()
		{
			// The pushed sound is off by default for list items; SelectionSound plays on each move
			// in TraverseItems instead.
			PlayPushedSound = false;

		}

		[Category("Content")]
[XmlArray]
		[XmlArrayItem(ElementName = "Item")]
public List<T> Options
		{
			get { return options; }
			set { options = value; }
		}

		[Category("Content")]
[XmlAttribute]
		public Int32 SelectedIndex
		{
			get { return selectedIndex; }
			set { selectedIndex = value; }
		}

		[Category("Colors")]
[XmlElement]
		[Editor(typeof(ColorEditor), typeof(UITypeEditor))]
[EditorBrowsable(EditorBrowsableState.Always)]
public Color TextColor
		{
			get { return textColor; }
			set { textColor = value; }
		}

		[Category("Colors")]
[XmlElement]
		[Editor(typeof(ColorEditor), typeof(UITypeEditor))]
[EditorBrowsable(EditorBrowsableState.Always)]
public Color SelectionColor
		{
			get { return selectionColor; }
			set { selectionColor = value; }
		}

		[Category("Behaviour")]
[XmlElement]
		[TypeConverter(typeof(ExpandableObjectConverter))]
public SoundItem SelectionSound
		{
			get { return selectionSound; }
			set { selectionSound = value; }
		}

		private Boolean ignoreParam;
		[Category("Behaviour")]
		[XmlAttribute]
		public bool IgnoreParam
		{
			get { return ignoreParam; }
			set { ignoreParam = value; }
		}


		public virtual void NextItem()
		{
			TraverseItems(1);
		}

		public virtual void PreviousItem()
		{
			TraverseItems(-1);
		}

		public virtual void TraverseItems(Int32 selectionMove)
		{
			if (Options == null || Options.Count == 0) return;
			// C# % keeps the sign of the dividend, so a negative result is wrapped on the next
			// line. Example: with 3 options, index 0 and a move of -1 give -1 % 3 = -1, and -1 + 3
			// = 2, the last option.
			this.SelectedIndex = (this.SelectedIndex + selectionMove) % Options.Count;
			if (SelectedIndex < 0) { SelectedIndex += Options.Count; }

			if (this.SelectionSound != null)
			{
				this.SelectionSound.Play();
			}

			if (Action != null && !IgnoreParam && Options.Count > 0)
			{
				// Unless IgnoreParam is set, the action always carries the text of the current
				// option.
				this.Action.Param = Options[SelectedIndex].ToString();
			}
		}
		public virtual void Update(GameTime gt, MenuManager mm)
		{
		    if (!IsEnabled) return;
		    // Previous takes priority when both directions fire in one update, and each call moves
		    // at most one step.
		    if (mm.HitTest(Keys.Left, mm.cycles) || mm.MouseUpTest(prevItemBounds) || this.GamepadMenuItemPrevious(mm))
		    {
		        this.PreviousItem();
		    }
		    else if (mm.HitTest(Keys.Right, mm.cycles) || mm.MouseUpTest(nextItemBounds) || this.GamepadMenuItemNext(mm))
		    {
		        this.NextItem();
		    }
		}

        private bool GamepadMenuItemPrevious(MenuManager mm)
        {
            return mm.HitTest(Buttons.LeftThumbstickLeft, mm.cycles) || mm.HitTest(Buttons.DPadLeft, mm.cycles);
        }

        private bool GamepadMenuItemNext(MenuManager mm)
        {
            return mm.HitTest(Buttons.LeftThumbstickRight, mm.cycles) || mm.HitTest(Buttons.DPadRight, mm.cycles);
        }

	    public override void Move(Point delta)
		{
			base.Move(delta);
			// The arrow rectangles are kept in absolute screen coordinates, so they have to move
			// with the item.
			this.nextItemBounds = this.nextItemBounds.OffsetXY(delta.X,delta.Y);
			this.prevItemBounds = this.prevItemBounds.OffsetXY(delta.X,delta.Y);
		}
	}

	[Serializable]
	public abstract class InlineList<T> : AMenuItemList<T>,IInlineList
	{
		[Category("Design")]
		[XmlAttribute]
		public Boolean HideInactiveArrows { get; set; }

		/// <summary>
		/// Texture used to draw to change navigation buttons
		/// </summary>
		[XmlElement]
		[Category("Path")]
		[Editor(typeof(ContentPathEditor), typeof(UITypeEditor))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public string ArrowPath { get; set; }

		/// <summary>
		/// A rectangle that specifies arrow locations
		/// </summary>
		[Category("Design")]
		[XmlElement]
		public Rectangle ArrowBounds { get; set; }

		[NonSerialized]
		[XmlIgnore]
		public Texture2D ArrowTexture;
		private bool valChanged;
		private int selIndex;

		internal abstract void DrawItem(SpriteBatch spriteBatch, Color tint);

		[XmlIgnore]
		public bool HasValues
		{
			get { return Options != null && Options.Count > 0; }
		}

		/// <summary>
		/// Wrapper that returns the current 'string' within collection
		/// </summary>
		[XmlIgnore]
		public T SelectedValue
		{
			get
			{
				if (Options.Count == 0) return default(T);

				// Repairs an out-of-range index before reading it. Example: with 3 options, index
				// -1 gives 3 + (-1 % 4) = 2, and index 5 becomes 5 % 3 = 2.
				if (this.SelectedIndex < 0)
				{
					SelectedIndex = this.Options.Count + SelectedIndex % (this.Options.Count + 1);
				}
				if (!(SelectedIndex < this.Options.Count))
				{
					SelectedIndex %= Options.Count ;
				}

                return this.Options[SelectedIndex];
			}
			/// <summary>
			/// Move SelectedIndex to corresponding current selectedIndex from exsiting options or
			/// add option to end and set selectedIndex to that position
			/// </summary>
			set
			{
				// IndexOf uses T's default equality, so an equal value selects the existing option
				// instead of adding a duplicate.
				int ind = Options.IndexOf(value);
				if (ind >= 0)
				{
					this.SelectedIndex = ind;
					return;
				}

				//Add and select option if it doesnt exist
				Options.Add(value);
				SelectedIndex = Options.Count - 1;
			}
		}

        public override void Draw(SpriteBatch spriteBatch, Color tint)
        {
            base.Draw(spriteBatch, tint);

            this.DrawItem(spriteBatch, tint);

            // Arrows show only on enabled items, and on unselected items only when
            // HideInactiveArrows is off.
            if ((IsSelected || !HideInactiveArrows) && IsEnabled)
            {
                spriteBatch.Draw(ArrowTexture, prevItemBounds, tint);

                // The right arrow is the same texture rotated by pi about its top-left origin,
                // which mirrors it and makes it extend up and left from that point. Offsetting by
                // Bounds.Width and one arrow height puts the rotated image over the nextItemBounds
                // area.
                Rectangle secRec = prevItemBounds.OffsetXY(this.Bounds.Width, prevItemBounds.Height);
                spriteBatch.Draw(
                    ArrowTexture, 
                    secRec, 
                    /*sourcerectangle*/ null, 
                    tint, 
                    (float)Math.PI, 
                    new Vector2(0,0), 
                    SpriteEffects.None, 
                    0);

            }
        }

		public override void Update(GameTime gt, MenuManager mm)
		{
			base.Update(gt, mm);
		}

		private void Owner_MenuDeactivated(object sender, EventArgs e)
		{
			if (valChanged)
			{
				// Restores the index saved on activation, discarding moves made since then;
				// calling SettingsApplied clears valChanged so the moves are kept.
				this.SelectedIndex = this.selIndex;
				// The action's parameter follows the restored option, as it follows a change.
				if (HasValues && Action != null && !IgnoreParam)
					Action.Param = SelectedValue.ToString();
			}
		}

		private void Owner_MenuActivated(object sender, EventArgs e)
		{
			this.selIndex = this.SelectedIndex;
		}

		public void SettingsApplied()
		{
			// Called once the changes are accepted, so the next deactivation keeps the current
			// selection.
			this.valChanged = false;
		}

		public override void TraverseItems(Int32 selectionMove)
		{
			base.TraverseItems(selectionMove);
			// Marks the selection as changed so deactivation knows to restore it.
			this.valChanged = true;
		}
		public override void LoadContent(ContentManager loader, MenuManager mm)
		{            
			if (!ContentLoaded)
			{
				// Seeds the action parameter from the loaded selection, so it holds a value before
				// any user input.
				if (HasValues && Action != null && !IgnoreParam)
					Action.Param = SelectedValue.ToString();

				ArrowTexture = loader.Load<Texture2D>(ArrowPath);
				// A zero width means ArrowBounds is unset, so the arrows default to squares as
				// tall as the item.
				if (ArrowBounds.Width == 0)
				{
				    ArrowBounds = new Rectangle(0, 0, this.Bounds.Height, this.Bounds.Height);
				}

                // Both arrows are squares with side ArrowBounds.Height. Example: Bounds
                // (100,50,300,40) with the default ArrowBounds (0,0,40,40) give prevItemBounds
                // (100,50,40,40), and nextItemBounds is that rectangle offset by 300 - 40 = 260 in
                // X, at the right edge.
                this.prevItemBounds = new Rectangle(this.Bounds.X + ArrowBounds.X, this.Bounds.Y + ArrowBounds.Y, ArrowBounds.Height, ArrowBounds.Height);
                this.nextItemBounds = prevItemBounds.OffsetXY(Bounds.Width - prevItemBounds.Width, 0);

				if (this.SelectionSound != null)
					this.SelectionSound.LoadContent(loader);

                ContentLoaded = true;

                // Subscribed on each load; Dispose takes them off again.
                Owner.MenuActivated += Owner_MenuActivated;
                Owner.MenuDeactivated += Owner_MenuDeactivated;
			}
		}

        public override void Resized(double ratioX, double ratioY, MenuManager mm)
        {
            base.Resized(ratioX, ratioY, mm);

            // Arrow geometry is rebuilt from the scaled ArrowBounds, repeating the layout done in
            // LoadContent.
            ArrowBounds = ArrowBounds.ScaleXY(ratioX, ratioY);

            this.prevItemBounds = new Rectangle(this.Bounds.X + ArrowBounds.X, this.Bounds.Y + ArrowBounds.Y, ArrowBounds.Height, ArrowBounds.Height);
            this.nextItemBounds = prevItemBounds.OffsetXY(Bounds.Width - prevItemBounds.Width, 0);
        }

		public override void Dispose()
		{
			if (ContentLoaded)
			{
				if (SelectionSound != null)
					SelectionSound.Dispose();
				// Shared through the content manager, so only let go.
				ArrowTexture = null;
				ContentLoaded = false;
				// Removing the handlers under the same ContentLoaded guard that added them keeps
				// one subscription per load.
				Owner.MenuActivated -= Owner_MenuActivated;
				Owner.MenuDeactivated -= Owner_MenuDeactivated;
			}
		}
	}

	[Serializable]
	public class InlineStringList : InlineList<String>
	{
		[NonSerialized]
		private SpriteFont font;
		private String fontPath;
		public String FontPath
		{
			get { return fontPath; }
			set { fontPath = value; }
		}

		public override void LoadContent(ContentManager loader, MenuManager mm)
		{
			if (!ContentLoaded)
			{
				// The font is loaded before base.LoadContent, because that call sets ContentLoaded
				// to true and this check would then fail.
				font = MenuHelper.LoadFontOrDefault(loader, FontPath,mm);
			}
			base.LoadContent(loader, mm);
		}

		internal override void DrawItem(SpriteBatch spriteBatch, Color tint)
		{
		    // Drawn only when options exist, because SelectedValue reads Options[SelectedIndex].
		    if (HasValues)
		    {
				
		        MenuHelper.DrawText(spriteBatch, this.font, this.SelectedValue, this.TextColor, this.Bounds, TextAlignment.Center,this.Resizable);
		    }
		}
		public InlineStringList()
		{

		}
	}

}
