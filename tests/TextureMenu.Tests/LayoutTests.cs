/*
 * Checks that whole layouts survive saving and loading, that a stored MoveCoefficient sets slide
 * length, that a viewport change rescales items, layers, images and popups, and that each item
 * type clones. Everything builds one menu holding one of each item type, selectable and
 * display-only, so the XML round trips and the clone loop reach each of them. Round trips are
 * judged by comparing the XML text each menu serializes to.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text;
using BrariTro.TextureMenu;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using static TextureMenu.Tests.Host;

namespace TextureMenu.Tests
{
	public class LayoutTests
	{
		/// <summary>
		/// The first fragment holds selectable items and the second the display-only ones that land
		/// in InactiveItems.
		/// </summary>
		private static readonly string Everything = Menu("One",
			Button("b", 100, 100) + "<Checkbox Name='c'>" + Bounds(0, 0, 200, 40) + "<Text>c</Text></Checkbox>"
			+ "<Textbox Name='t' MaxLength='5'>" + Bounds(0, 50, 100, 30) + "<Text>t</Text></Textbox>"
			+ "<InlineStringList Name='sl'>" + Bounds(0, 100, 200, 40) + "<Action Target='Manager' Method='ShowPopup' /><ArrowPath>menu\\textbox_cursor</ArrowPath><Options><Item>a</Item></Options></InlineStringList>"
			+ "<InlineTextureList Name='tl'>" + Bounds(0, 150, 200, 40) + "<ArrowPath>menu\\textbox_cursor</ArrowPath><Options><Item ModelName='hero' PreviewPath='menu\\icon_info'><Textures><TextureItem MeshId='body' Path='menu\\checkbox_checked' /></Textures></Item></Options></InlineTextureList>"
			+ "<ListView Name='v'>" + Bounds(0, 200, 200, 100) + "<ItemHeight>20</ItemHeight><Options><Item>r</Item></Options></ListView>"
			+ "<MenuItem Name='m'>" + Bounds(0, 300, 50, 50) + "<TexturePath>menu\\checkbox_unchecked</TexturePath></MenuItem>",
			"<Label Name='lab'>" + Bounds(300, 0, 100, 30) + "<Text>l</Text></Label>"
			+ "<ImageItem Name='img'>" + Bounds(300, 50, 100, 50) + "<TexturePath>menu\\icon_info</TexturePath></ImageItem>"
			+ "<ColorRectangle Name='rect'>" + Bounds(300, 100, 10, 10) + "</ColorRectangle>"
			+ "<ScrollPanel Name='sp' Speed='10'>" + Bounds(300, 200, 100, 100) + "<Items><Label Name='line'>" + Bounds(300, 220, 100, 20) + "<Text>x</Text></Label></Items></ScrollPanel>");

		/// <summary>
		/// Serializes the menu into memory and returns the XML text so two menus can be compared as
		/// strings.
		/// </summary>
		private static string Xml(Menu menu)
		{
			var stream = new MemoryStream();
			menu.SerializeXML(stream);
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		[Fact]
		public void SavedLayoutsReadBackTheSame()
		{
			// The popup menu is written to a file by Save and reaches the manager only through its
			// path in PopupPaths.
			var host = new Host("<MoveCoefficient>3</MoveCoefficient><PopupPaths><Path>" + Save(Menu("Pop", Button("ok", 0, 0))) + "</Path></PopupPaths>", Everything);
			var mm = host.Manager;
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);
			// SaveEverithing writes MenuManager.xml plus one file per menu, named after the menu,
			// into the folder.
			mm.SaveEverithing(folder);
			var again = MenuManager.Load(Path.Combine(folder, "MenuManager.xml"), host.Game, host.Game.GraphicsDevice, mm.SpriteBatch, host.Game.Content);
			Assert.Equal(3, again.MoveCoefficient);
			Assert.Equal(mm.PopUps.Keys, again.PopUps.Keys);
			Assert.Equal(mm.Menus.Keys, again.Menus.Keys);
			// Each menu must serialize to the same XML after the reload.
			foreach (var name in mm.Menus.Keys)
				Assert.Equal(Xml(mm[name]), Xml(again[name]));

			var one = mm["One"];
			// The same round trip through a stream, a file path and isolated storage must each
			// reproduce the menu's XML.
			var stream = new MemoryStream(Encoding.UTF8.GetBytes(Xml(one)));
			Assert.Equal(Xml(one), Xml(BrariTro.TextureMenu.Menu.DeserializeXML(stream, mm)));
			Assert.Equal(Xml(one), Xml(BrariTro.TextureMenu.Menu.DeserializeXML(Path.Combine(folder, "One.xml"), mm)));
			var storage = IsolatedStorageFile.GetUserStoreForAssembly();
			// Writing to isolated storage with an empty folder puts One.xml at the store's root,
			// where the read below finds it.
			one.SerializeXML("", storage);
			Assert.Equal(Xml(one), Xml(BrariTro.TextureMenu.Menu.DeserializeXML("One.xml", storage, mm)));
		}

		[Fact]
		public void AStoredMoveCoefficientOfOneSlidesInOneFrame()
		{
			// With MoveCoefficient 1 the slide to Two finishes in a single frame.
			var host = new Host("<MoveCoefficient>1</MoveCoefficient>", Menu("One", Button("go", 0, 0)), Menu("Two", Button("two", 100, 0)));
			host.Manager.NextMenu("Two");
			host.Frame();
			Assert.Equal(100, host.Item<Button>("two").Bounds.X);
		}

		[Fact]
		public void ResizeRescalesItemsLayersAndImages()
		{
			var host = new Host("<BackgroundLayers><BackgroundLayer Name='sky'><TexturePath>menu\\textbox_frame</TexturePath><MoveCoefficient>10</MoveCoefficient>" + Bounds(0, 0, 800, 480) + "</BackgroundLayer></BackgroundLayers>"
				+ "<PopupPaths><Path>" + Save(Menu("Pop", Button("ok", 350, 300))) + "</Path></PopupPaths>",
				Menu("One", Button("b", 100, 100), "<ImageItem Name='img' FitToSize='true'>" + Bounds(100, 200, 100, 50) + "<TexturePath>menu\\icon_info</TexturePath></ImageItem>"));
			var mm = host.Manager;
			var device = host.Game.GraphicsDevice;
			// Doubling the viewport to 1600 by 960 doubles both scale factors once the manager
			// reloads.
			device.Viewport = new Viewport(0, 0, 1600, 960);
			mm.ReloadManager();
			// Reloading stretches the background layer to the new viewport.
			Assert.Equal(new Rectangle(0, 0, 1600, 960), mm.BackgroundLayers[0].Bounds);
			host.Frames(mm.MoveCoefficient + 1);
			Assert.Equal(2, MenuManager.ScaleX);
			Assert.Equal(2, MenuManager.ScaleY);
			// Bounds scale with the viewport: 100, 100, 100, 40 becomes 200, 200, 200, 80.
			Assert.Equal(new Rectangle(200, 200, 200, 80), host.Item<Button>("b").Bounds);
			// The fitted image's bounds become 200, 400, 200, 100; the square texture fits at 100
			// by 100, centered at 200 + (200 - 100) / 2 = 250.
			Assert.Equal(new Rectangle(250, 400, 100, 100), host.Drawn.Single(d => d.Texture != null && d.Texture.Name == "menu\\icon_info").Rectangle);
			// Popups rescale too, the loaded one and the built-in MessageBox with its button.
			Assert.Equal(new Rectangle(700, 600, 200, 80), host.Item<Button>("ok").Bounds);
			Assert.Equal(new Rectangle(700, 540, 200, 80), host.Item<Button>("buttonMBox1").Bounds);

			// Resizing back to 800 by 480 restores every authored size and position after one
			// frame.
			mm.Resizing(800, 480);
			device.Viewport = new Viewport(0, 0, 800, 480);
			host.Frame();
			Assert.Equal(1, MenuManager.ScaleX);
			Assert.Equal(new Rectangle(100, 100, 100, 40), host.Item<Button>("b").Bounds);
			Assert.Equal(new Rectangle(350, 300, 100, 40), host.Item<Button>("ok").Bounds);
			Assert.Equal(new Rectangle(350, 270, 100, 40), host.Item<Button>("buttonMBox1").Bounds);
			Assert.Equal(new Point(800, 480), new Point(mm.BackgroundLayers[0].Bounds.Width, mm.BackgroundLayers[0].Bounds.Height));
			// At scale 1 the fitted image is 50 by 50 centered at 100 + (100 - 50) / 2 = 125.
			Assert.Equal(new Rectangle(125, 200, 50, 50), host.Drawn.Single(d => d.Texture != null && d.Texture.Name == "menu\\icon_info").Rectangle);
		}

		[Fact]
		public void EveryItemClonesWithItsContentAndDraws()
		{
			var host = new Host("", Everything);
			var menu = host.Current;
			var batch = host.Manager.SpriteBatch;
			int changes = 0;
			host.Item<Checkbox>("c").CheckedChanged += c => changes++;
			// Selectable and display-only items are cloned alike; ToList fixes the sequence before
			// the loop draws and disposes.
			foreach (var item in menu.MenuItems.Cast<ADisplayable>().Concat(menu.InactiveItems).ToList())
			{
				// A clone must be a new object with the same ToString and must issue the same
				// number of draw calls as its source.
				var copy = item.Clone(host.Game.Content, host.Manager);
				Assert.NotSame(item, copy);
				Assert.Equal(item.ToString(), copy.ToString());
				batch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
				item.Draw(batch, Color.White);
				int drawn = host.Drawn.Count;
				copy.Draw(batch, Color.White);
				Assert.Equal(drawn * 2, host.Drawn.Count);
				// The copy shares the content manager's textures, so disposing it leaves the original drawable.
				copy.Dispose();
				item.Draw(batch, Color.White);
				// Setting the cloned checkbox must not reach the handler on the original, so the
				// count stays at zero.
				if (copy is Checkbox)
					((Checkbox)copy).IsChecked = true;
			}
			Assert.Equal(0, changes);
		}
	}
}
