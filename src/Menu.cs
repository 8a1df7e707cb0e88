/*
 * Holds a menu read from XML, with selectable items in MenuItems and display-only items in
 * InactiveItems, plus selection sounds and a selection background. LoadContent sorts both lists by
 * Order, gives each selectable item this menu as owner, loads all content and builds the selection
 * texture. Each Update frame runs the inactive items, then turns keyboard, gamepad, tap or mouse
 * input from the MenuManager into going back, moving the selection or running the selected item's
 * action. Selection changes go through TraverseItems, which wraps around, skips hidden or disabled
 * items and raises the item events. Actions are invoked by reflection on a target chosen by name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using BrariTro.Util;
using System.ComponentModel;

namespace BrariTro.TextureMenu
{
	/// <summary>
	/// XmlInclude registers the derived types the serializer may meet wherever a member's declared
	/// type is a base class.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(ScrollPanel))]
	[XmlInclude(typeof(Button))]
	[XmlInclude(typeof(ListView))]
	[XmlInclude(typeof(InlineTextureList))]
	[XmlInclude(typeof(ColorRectangle))]
	[XmlInclude(typeof(SoundItem))]
	[XmlInclude(typeof(MenuItem))]
	[XmlInclude(typeof(InlineStringList))]
	[XmlInclude(typeof(Checkbox))]
	[XmlInclude(typeof(Textbox))]
	[XmlInclude(typeof(Label))]
	public class Menu : IDisplayable, ILoadable, IDisposable
	{
		public event EventHandler MenuActivated;
		public event EventHandler MenuDeactivated;
		/// <summary>
		/// TraverseItems raises MenuItemActivated with the newly selected item, and
		/// MenuItemDeactivated with the item it left.
		/// </summary>
		public event Action<AMenuItem> MenuItemActivated;
		public event Action<AMenuItem> MenuItemDeactivated;

		[XmlAttribute]
		public string Name { get; set; }
		[XmlAttribute]
		public int SelectedItem { get; set; }
		[XmlAttribute]
		public bool IgnoreNavigation { get; set; }
		[XmlElement]
		public SoundItem SoundSelected { get; set; }
		[XmlElement]
		public SoundItem SoundPushed { get; set; }
		[XmlElement]
		public Color SelectedItemBackground { get; set; }
		/// <summary>
		/// The XmlArrayItem attributes list the concrete types XmlSerializer accepts as elements
		/// here, so an element of any other type cannot be read into this list.
		/// </summary>
		[XmlArray(ElementName="MenuItems")]
		[XmlArrayItem(typeof(InlineTextureList))]
		[XmlArrayItem(typeof(MenuItem))]
		[XmlArrayItem(typeof(InlineStringList))]
		[XmlArrayItem(typeof(ListView))]
		[XmlArrayItem(typeof(Textbox))]
		[XmlArrayItem(typeof(Checkbox))]
		[XmlArrayItem(typeof(Button))]
		public List<AMenuItem> MenuItems { get; set; }

		/// <summary>
		/// These items are drawn, resized, moved and updated, but navigation never selects them.
		/// </summary>
		[XmlArray(ElementName="InactiveItems")]
		[XmlArrayItem(typeof(ScrollPanel))]
		[XmlArrayItem(typeof(ImageItem))]
		[XmlArrayItem(typeof(Label))]
		[XmlArrayItem(typeof(ColorRectangle))]
		public List<ADisplayable> InactiveItems { get; set; }

		/// <summary>
		/// Holds the selected item only when it implements IUpdateableItem, and is refreshed by
		/// SelectUpdatable after each selection change.
		/// </summary>
		private IUpdateableItem updatable;

		/// <summary>
		/// Assigned only by DeserializeXML, and used by ActionPerformed to resolve the "Manager"
		/// and "Game" targets.
		/// </summary>
		private MenuManager mm;

		[XmlIgnore]
		[Browsable(false)]
		public bool ContentLoaded { get; set; }
		[XmlIgnore]
		[Browsable(false)]
		internal Texture2D SelectionTexture { get; private set; }
		[XmlIgnore]
		public Point Position { get; private set; }

		public static Menu DeserializeXML(Stream input, MenuManager mm)
		{
			XmlSerializer xms = new XmlSerializer(typeof(Menu));
			Menu menu = xms.Deserialize(input) as Menu;
			menu.mm = mm;
			return menu;
		}
		public static Menu DeserializeXML(string filename, MenuManager mm)
		{
			using (Stream stream = TitleContainer.OpenStream(filename))
			{
				return DeserializeXML(stream, mm);
			}
		}
		public static Menu DeserializeXML(string filename, IsolatedStorageFile storage, MenuManager mm)
		{
			using (Stream stream = storage.OpenFile(filename, FileMode.Open, FileAccess.Read))
			{
				return DeserializeXML(stream, mm);
			}
		}

		public void SerializeXML(string dir)
		{
			// The file is named after Name plus ".xml", and FileMode.Create overwrites an existing
			// file.
			using (Stream stream = new FileStream(Path.Combine(dir, Name + ".xml"), FileMode.Create, FileAccess.Write))
			{
				SerializeXML(stream);
			}
		}
		public void SerializeXML(string dir, IsolatedStorageFile storage)
		{
			using (Stream stream = storage.OpenFile(Path.Combine(dir, Name + ".xml"), FileMode.Create, FileAccess.Write))
			{
				SerializeXML(stream);
			}
		}
		public void SerializeXML(Stream output)
		{
			XmlSerializer xms = new XmlSerializer(typeof(Menu));
			xms.Serialize(output, this);
		}
		/// <summary>
		/// The event fires first, then the IsSelected flags are reset so that only the item at
		/// SelectedItem is marked.
		/// </summary>
		public void Activated()
		{
			if (MenuActivated != null)
			{
				MenuActivated(this, EventArgs.Empty);
			}
			for (int i = 0; i < MenuItems.Count; i++)
			{
				MenuItems[i].IsSelected = SelectedItem == i;
			}
			SelectUpdatable();
		}
		public void Deactivated()
		{
			if (MenuDeactivated != null)
			{
				MenuDeactivated(this, EventArgs.Empty);
			}
		}
		public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager loader, MenuManager mm)
		{
			// After the first load this call does nothing until Dispose clears ContentLoaded.
			if ( !ContentLoaded) {
				// Both lists are replaced by sorted copies, so SelectedItem indexes the sorted
				// order. OrderBy is stable, so items with equal Order keep their XML order.
				MenuItems = MenuItems.OrderBy(mi => mi.Order).ToList();
				InactiveItems = InactiveItems.OrderBy(mi => mi.Order).ToList();
				foreach(AMenuItem mi in MenuItems)
				{
					mi.Owner = this;
					mi.LoadContent(loader, mm);
				}
				foreach(ADisplayable ui in InactiveItems)
				{
					ui.LoadContent(loader, mm);
				}

				if (SoundPushed!=null) {
					SoundPushed.LoadContent(loader);
				}
				if (SoundSelected!=null) {
					SoundSelected.LoadContent(loader);
				}

				// An out-of-range index falls back to 0 without marking that item, and an empty
				// list also ends at 0. Activated later sets the flag for every item.
				if (SelectedItem < 0 || SelectedItem >= MenuItems.Count) {
					SelectedItem=0;
				} else	MenuItems[SelectedItem].IsSelected = true;

				// Only the alpha of SelectedItemBackground is used, giving a white pixel with that
				// alpha.
				SelectionTexture = MenuHelper.CreateFillTexture(SelectedItemBackground.A, mm.GraphicsDevice);

				ContentLoaded = true;

				SelectUpdatable();

			}
		}
		void SelectUpdatable()
		{
			// The count check avoids indexing an empty list.
			if (MenuItems.Count > 0)
				updatable = MenuItems[SelectedItem] as IUpdateableItem;
		}
		public void Draw(SpriteBatch spriteBatch, Color tint)
		{
			foreach(ADisplayable ui in InactiveItems)
			{
				ui.DrawVisible(spriteBatch, tint);
			}
			foreach(AMenuItem mi in MenuItems)
			{
				// A disabled item is drawn with a slate-gray tint instead of the caller's tint.
				if (mi.IsEnabled)
					mi.DrawVisible(spriteBatch, tint);
				else mi.DrawVisible(spriteBatch, Color.SlateGray);
			}
		}
		public void Update(GameTime gameTime, MenuManager mm)
		{
			foreach (ADisplayable ui in InactiveItems)
			{
				IUpdateableItem iui = ui as IUpdateableItem;
				if (iui != null) {
					iui.Update(gameTime, mm);
				}
			}
			if (!IgnoreNavigation) {
				// At most one of these branches runs per frame. Back and confirm return early,
				// which also skips the updatable item and the pointer test below.
				if ( mm.HitTest(Keys.Escape, 21) || mm.HitTest(Buttons.Back, 21) ) {
					mm.Back();
					return;
				} else if (mm.HitTest(Keys.Down, 21) ||
				           mm.HitTest(Buttons.DPadDown, 21) ||
				           mm.HitTest(Buttons.RightThumbstickDown, 21)) {
					NextItem();
				} else if (mm.HitTest(Keys.Up, 21) ||
				           mm.HitTest(Buttons.DPadUp, 21) ||
				           mm.HitTest(Buttons.RightThumbstickUp, 21)) {
					PreviousItem();
				} else if (mm.HitTest(Keys.Enter, 61)||
				    mm.HitTest(Buttons.Start, 61)||
				    mm.HitTest(Buttons.A, 61)) {
					ActionPerformed();
					return;
				}
				// The selected updatable item gets its Update only on frames with no back or
				// confirm input.
				if (updatable!=null) {
					updatable.Update(gameTime, mm);
				}
				// ix is the item's list position. For a tap on item 3 while item 1 is selected,
				// the move is 3 - 1 = 2, and SelectionMove(2, 1) gives 3 directly. A hit on the
				// current item gives a move of 0, so only the action runs. Only the first hit item
				// is handled.
				int ix = 0;
				foreach(var mi in MenuItems)
				{
					if (mi.Visible && mi.IsEnabled && (mm.TapTest(mi.Bounds) || mm.MouseUpTest(mi.Bounds))) {
						TraverseItems(ix - SelectedItem);
						if (mi.Action!=null) ActionPerformed();
						return;
					} else ix++;
				}
			}
		}
		public void ActionPerformed()
		{
			// A hidden item, such as the modal message box's button, runs nothing.
			if (MenuItems[SelectedItem].Visible)
				ActionPerformed(MenuItems[SelectedItem]);
		}
		public void ActionPerformed(AMenuItem mi)
		{
			// An item without an action plays no sound either.
			if (mi.Action==null) {
				return;
			}
			try {
				if (mi.PlayPushedSound && SoundPushed!=null) {
					SoundPushed.Play();
				}
				object target;
				// A null or unrecognised Target falls to the default case and uses the manager.
				switch(mi.Action.Target) {
					case "Manager":
						target = mm;break;
					case "Game":
						target = mm.Game;break;
					case "this":
						target = mi;break;
					case "MediaPlayer":
						// The static call returns at once, so the instance Perform below is
						// skipped.
						mi.Action.PerformStatic(typeof(Microsoft.Xna.Framework.Media.MediaPlayer));
						return;
					default:
						target = mm;break;
				}
				mi.Action.Perform(target);
			}
			catch(Exception e)
			{
				Console.Error.WriteLine(string.Format("INVOCATION FAILURE: {0}.{1}({2})\n{3}", mi.Action.Target,mi.Action.Method,mi.Action.Param, e));
			}
		}
		public void NextItem()
		{
			TraverseItems(1);
		}
		public void PreviousItem()
		{
			TraverseItems(-1);
		}

		private bool HasEnabledItems {
			get {
				return MenuItems.Count(ami => ami.IsEnabled && ami.Visible) > 0;
			}
		}

		public void TraverseItems(int selectionMove)
		{
			// A zero move, an empty list, or no item that is both enabled and visible leaves the
			// selection unchanged and raises no events.
			if (selectionMove == 0 || !HasEnabledItems || MenuItems.Count <= 0) return;

			int si = SelectionMove(selectionMove, SelectedItem);
			// The attempt cap ends steps that can never reach a selectable item. With Count 4 and
			// step 2 from index 0, only indexes 0 and 2 are visited. If only the current item is
			// selectable, the loop wraps back to it, and it is deselected and reselected, firing
			// both events.
			int attempt = 0;
			while ( !MenuItems[si].IsEnabled || !MenuItems[si].Visible ) {
				si = SelectionMove(selectionMove, si);
				attempt++;
				if (attempt == MenuItems.Count) return;
			}
			if (!(MenuItems[si].IsEnabled && MenuItems[si].Visible)) return;

			// The old item is cleared and notified while SelectedItem still holds its index.
			AMenuItem oldItem = MenuItems[SelectedItem];
			oldItem.IsSelected = false;
			oldItem.ItemLeft();
			if (MenuItemDeactivated!=null) {
				MenuItemDeactivated(oldItem);
			}

			SelectedItem = si;

			MenuItems[SelectedItem].IsSelected = true;
			// The updatable item is refreshed before ItemSelected and the activation event run.
			SelectUpdatable();
			if (SoundSelected != null) {
				SoundSelected.Play();
			}
			MenuItems[SelectedItem].ItemSelected();

			if (MenuItemActivated!=null) {
				MenuItemActivated(MenuItems[SelectedItem]);
			}
		}

		private int SelectionMove(int selectionMove, int selectedIndex)
		{
			// The remainder keeps C#'s sign, so only a step past the start goes negative; for
			// Count 5, index 1 and step -2 the remainder is -1 and the result is 5 + -1 = 4.
			int si = (selectedIndex + selectionMove) % MenuItems.Count;
			if (si < 0) {
				si = MenuItems.Count + si;
			}
			return si;
		}

		/// <summary>
		/// Runs only after a load, and clears ContentLoaded so LoadContent can run again. A null or
		/// failing sound dispose is ignored.
		/// </summary>
		public void Dispose() {
			if (ContentLoaded)
			{
				foreach(AMenuItem mi in MenuItems)
				{
					mi.Dispose();
				}
				foreach (ADisplayable item in InactiveItems)
					item.Dispose();
				SelectionTexture.Dispose();
				try {
					SoundPushed.Dispose();
				} catch {}
				try {
					SoundSelected.Dispose();
				} catch {}
				ContentLoaded = false;
			}
		}

		/// <summary>
		/// Every child gets the same ratios, and the menu's own Position is scaled by them too.
		/// </summary>
		public void Resized(double deltaRatioX, double deltaRatioY, MenuManager mm)
		{
			foreach (AMenuItem mi in MenuItems)
			{
				mi.Resized(deltaRatioX, deltaRatioY, mm);
			}
			foreach(ADisplayable ui in InactiveItems)
			{
				ui.Resized(deltaRatioX, deltaRatioY, mm);
			}
			Position = Position.Scale(deltaRatioX, deltaRatioY);
		}
		public void Move(Point delta)
		{
			if (delta == Point.Zero) {
				return;
			}
			foreach (AMenuItem mi in MenuItems)
			{
				mi.Move(delta);
			}
			foreach(ADisplayable ui in InactiveItems)
			{
				ui.Move(delta);
			}
			Position = Position.DeltaPlus(delta);
		}
		/// <summary>
		/// Converts the absolute position into a delta from the current Position, so that Move
		/// shifts all items by the same amount.
		/// </summary>
		public void SetPosition(Point newPosition)
		{
			Point delta = newPosition.Delta(Position);
			Move(delta);
		}
	}
}
