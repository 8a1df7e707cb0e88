/*
 * Exercises each menu item type through a Host that builds a manager from XML menu markup, feeds
 * it keyboard, mouse and guide input, runs frames and records each draw call in host.Drawn. Each
 * test builds its menus with the Menu, Button and Bounds helpers, drives input, then checks item
 * state and the rectangles, colors, positions and texture names recorded for the latest frame.
 * Input set directly on Mouse or Keyboard persists into later frames, so tests set it back to
 * released before going on.
 */
using System;
using System.IO;
using System.Linq;
using BrariTro.TextureMenu;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static TextureMenu.Tests.Host;

namespace TextureMenu.Tests
{
	public class ItemTests
	{
		/// <summary>
		/// Color fragment with full red and full alpha, spliced into Background and BorderColor
		/// elements.
		/// </summary>
		private const string Red = "<R>255</R><G>0</G><B>0</B><A>255</A>";

		/// <summary>
		/// Builds expected rectangles so assertions read as x, y, width, height.
		/// </summary>
		private static Rectangle At(int x, int y, int width, int height)
		{
			return new Rectangle(x, y, width, height);
		}

		[Fact]
		public void ButtonDrawsFillSelectionHighlightAlignedTextAndInnerBorder()
		{
			var host = new Host("", Menu("One", "<Button Name='b' Alignment='Right'>" + Bounds(100, 100, 100, 40) + "<Text>OK</Text><BorderColor>" + Red + "</BorderColor><BorderWidth>5</BorderWidth></Button>"));
			// Holding the left button inside the 100..200 by 100..140 bounds selects the button
			// and makes it draw a WhiteSmoke pressed overlay during this frame.
			Mouse.SetState(new MouseState(150, 120, ButtonState.Pressed));
			host.Frame();
			var d = host.Drawn;
			Assert.Equal(At(100, 100, 100, 40), d[0].Rectangle);
			// The blue selection frame lies outside the bounds, 5 pixels thick: the top strip at y
			// 95, the bottom at y 140 = 100 + 40, and the side strips run from 95 to 145 so they
			// cover the corners.
			Assert.Equal(new[] { At(100, 95, 100, 5), At(100, 140, 100, 5), At(95, 95, 5, 50), At(200, 95, 5, 50) }, d.Skip(1).Take(4).Select(c => c.Rectangle));
			Assert.Equal(new Color(0, 0, 255), d[1].Color);
			Assert.Equal(Color.WhiteSmoke, d[5].Color);
			// The test font measures 10 pixels per character and 20 high, as the helper test also
			// shows, so right-aligned "OK" starts at 200 - 20 = 180 and sits at 100 + (40 - 20) /
			// 2 = 110.
			Assert.Equal(new Vector2(180, 110), d[6].Position);
			// The red inner border lies inside the bounds: the side strips take the full 40 height
			// at x 100 and 195, and the top and bottom strips are shortened to x 105..195 so they
			// don't overlap them.
			Assert.Equal(new[] { At(105, 100, 90, 5), At(105, 135, 90, 5), At(100, 100, 5, 40), At(195, 100, 5, 40) }, d.Skip(7).Select(c => c.Rectangle));
			Assert.Equal(new Color(255, 0, 0), d[7].Color);
			// After release the pressed overlay is gone from the next frame.
			Mouse.SetState(new MouseState(150, 120, ButtonState.Released));
			host.Frame();
			Assert.DoesNotContain(host.Drawn, c => c.Color == Color.WhiteSmoke);
		}

		[Fact]
		public void CheckboxTogglesOnEnterClickAndSpaceAndReportsRealChanges()
		{
			// Enter, a click inside the bounds and Space each toggle the box, and CheckedChanged
			// counts only real changes.
			var host = new Host("", Menu("One", "<Checkbox Name='c'>" + Bounds(0, 0, 200, 40) + "<Text>Sound</Text></Checkbox>"));
			var box = host.Item<Checkbox>("c");
			int changes = 0;
			box.CheckedChanged += c => changes++;
			host.Press(Keys.Enter);
			Assert.True(box.IsChecked);
			host.Click(100, 20);
			Assert.False(box.IsChecked);
			host.Press(Keys.Space);
			Assert.True(box.IsChecked);
			// Assigning the value it already holds fires no event, so the count stays at the three
			// toggles.
			box.IsChecked = true;
			Assert.Equal(3, changes);
			// The check glyph is a square as tall as the bounds at the left edge; the filter on a
			// named texture skips other draws sharing that 40 by 40 square.
			Assert.Equal("menu\\checkbox_checked", host.Drawn.Single(c => c.Rectangle == At(0, 0, 40, 40) && c.Texture.Name != null).Texture.Name);
			// The caption starts 8 pixels after the 40-pixel glyph.
			Assert.Equal(48, host.Drawn.Single(c => c.Text == "Sound").Position.X);
		}

		[Fact]
		public void TextboxTypesEditsCutsUnselectedTextAndTakesTheKeyboardsAnswer()
		{
			// MaxLength 8 caps typed text; the button placed first takes the initial selection, so
			// the box starts unselected.
			var host = new Host("", Menu("One", Button("b", 0, 100) + "<Textbox Name='t' MaxLength='8'>" + Bounds(0, 0, 46, 26) + "<Action Target='this' Method='EditAction' /><Text>abcde</Text></Textbox>"));
			var box = host.Item<Textbox>("t");
			host.Frame();
			// While unselected the box draws only what fits its 46-pixel width, four 10-pixel
			// characters; once selected it draws the full text, as the five-character check
			// further down shows.
			Assert.Equal(new[] { "b", "abcd" }, host.Texts);
			// Down moves the selection from the button to the textbox.
			host.Press(Keys.Down);
			// Shift with G types an upper-case G, and the number pad and top-row digits both type
			// their digit.
			host.Press(Keys.LeftShift, Keys.G);
			host.Press(Keys.NumPad1);
			host.Press(Keys.D2);
			// "abcdeG12" already holds eight characters, so this E is dropped.
			host.Press(Keys.E);
			Assert.Equal("abcdeG12", box.Text);
			// Trace with the cursor at 8: two Lefts leave it at 6, Back removes G at index 5, Left
			// goes to 4, Delete removes e at index 4, Right goes to 5, Back removes the 1, giving
			// "abcd2".
			host.Press(Keys.Left);
			host.Press(Keys.Left);
			host.Press(Keys.Back);
			host.Press(Keys.Left);
			host.Press(Keys.Delete);
			host.Press(Keys.Right);
			host.Press(Keys.Back);
			Assert.Equal("abcd2", box.Text);
			Assert.Contains("abcd2", host.Texts);

			// Enter runs the box's EditAction, which takes the queued Guide answer: a plain answer
			// replaces the text, whitespace or null leaves it unchanged, and an answer longer than
			// MaxLength is cut to its first eight characters.
			var answers = new[] { "Maverick", "   ", "Goose the great", null };
			var texts = new[] { "Maverick", "Maverick", "Goose th", "Goose th" };
			for (int i = 0; i < answers.Length; i++)
			{
				Guide.SetKeyboardInput(answers[i]);
				host.Press(Keys.Enter);
				Assert.Equal(texts[i], box.Text);
				Assert.True(box.IsSelected);
			}
		}

		[Fact]
		public void InlineListsChangeTheirOptionAndRevertWhenLeftUnapplied()
		{
			// The string list starts on index 1 and its ShowPopup action carries the selected
			// option as its parameter; the "go" button and a texture list follow it in selection
			// order.
			var host = new Host("", Menu("One", "<InlineStringList Name='l' SelectedIndex='1'>" + Bounds(100, 100, 200, 40) + "<Action Target='Manager' Method='ShowPopup' /><ArrowPath>menu\\textbox_cursor</ArrowPath><Options><Item>low</Item><Item>mid</Item><Item>high</Item></Options></InlineStringList>"
				+ Button("go", 0, 200, "Manager.NextMenu(Two)")
				+ "<InlineTextureList Name='tl'>" + Bounds(100, 300, 200, 40) + "<ArrowPath>menu\\textbox_cursor</ArrowPath><Options><Item ModelName='hero' PreviewPath='menu\\icon_info' /></Options></InlineTextureList>"),
				Menu("Two", Button("back", 0, 0, "Manager.Back")));
			var list = host.Item<InlineStringList>("l");
			Assert.Equal("mid", list.Action.Param);
			host.Press(Keys.Right);
			Assert.Equal("high", list.SelectedValue);
			Assert.Equal("high", list.Action.Param);
			// A click near the left edge steps back one option and a click near the right edge
			// steps forward.
			host.Click(110, 110);
			Assert.Equal("mid", list.Action.Param);
			host.Click(290, 110);
			Assert.Equal("high", list.SelectedValue);
			// The texture list draws its option's preview inset 5 pixels on each side: 100 + 5,
			// 300 + 5, 200 - 10, 40 - 10.
			Assert.Contains(host.Drawn, c => c.Rectangle == At(105, 305, 190, 30) && c.Texture.Name == "menu\\icon_info");

			// Down reaches the button, and Enter leaves for menu Two with the change not applied,
			// so the list returns to mid, the last applied value, and the action parameter
			// follows.
			host.Press(Keys.Down);
			host.Press(Keys.Enter);
			Assert.Equal("mid", list.SelectedValue);
			Assert.Equal("mid", list.Action.Param);
			// The slide to Two runs for MoveCoefficient frames before Escape goes back.
			host.Frames(host.Manager.MoveCoefficient);
			host.Press(Keys.Escape);
			host.Frames(host.Manager.MoveCoefficient);
			// Once SettingsApplied commits high, leaving the menu no longer reverts it.
			host.Press(Keys.Up);
			host.Press(Keys.Right);
			list.SettingsApplied();
			host.Manager.NextMenu("Two");
			Assert.Equal("high", list.SelectedValue);

			// Assigning a value not among the options appends it, so it becomes index 3 of four
			// options.
			list.SelectedValue = "ultra";
			Assert.Equal(3, list.SelectedIndex);
			Assert.Equal(4, list.Options.Count);
		}

		[Fact]
		public void ListViewScrollsItsWindowAndSelectsAClickedRow()
		{
			// A 100-pixel-tall view with 20-pixel rows of six options shows a window of four rows.
			var host = new Host("", Menu("One", "<ListView Name='v'>" + Bounds(0, 0, 200, 100) + "<Action Target='Manager' Method='ShowPopup' /><ItemHeight>20</ItemHeight><Options><Item>r0</Item><Item>r1</Item><Item>r2</Item><Item>r3</Item><Item>r4</Item><Item>r5</Item></Options></ListView>"));
			var view = host.Item<ListView>("v");
			host.Frame();
			Assert.Equal(new[] { "r0", "r1", "r2", "r3" }, host.Texts);
			// Moving the selection from r0 to r4 scrolls the window one row so r4 stays visible.
			for (int i = 0; i < 4; i++)
				host.Press(Keys.Right);
			Assert.Equal(new[] { "r1", "r2", "r3", "r4" }, host.Texts);
			Assert.Equal("r4", view.Action.Param);
			// y 30 falls in the second visible row, 20..39, and the window starts at r1, so r2 is
			// selected and its ShowPopup action runs with r2.
			host.Click(50, 30);
			Assert.Equal(2, view.SelectedIndex);
			Assert.Equal("r2", host.Manager.ActivePopUp);
			// Two Lefts take the selection back to r0, and the window scrolls up with it.
			host.Press(Keys.Left);
			host.Press(Keys.Left);
			Assert.Equal(new[] { "r0", "r1", "r2", "r3" }, host.Texts);
		}

		[Fact]
		public void StaticItemsDrawAndTheScrollPanelWraps()
		{
			// m1 and m2 take the selection; the label, image, rectangle and scroll panel only
			// draw.
			var host = new Host("", Menu("One",
				"<MenuItem Name='m1'>" + Bounds(0, 0, 50, 50) + "<TexturePath>menu\\checkbox_unchecked</TexturePath><HightlightTexturePath>menu\\checkbox_checked</HightlightTexturePath></MenuItem>"
				+ "<MenuItem Name='m2'>" + Bounds(0, 60, 50, 50) + "<TexturePath>menu\\checkbox_unchecked</TexturePath></MenuItem>",
				"<Label Name='lab' Alignment='Right' DrawBackground='true'>" + Bounds(0, 200, 100, 30) + "<Text>Hi</Text><Background>" + Red + "</Background></Label>"
				+ "<ImageItem Name='img' FitToSize='true'>" + Bounds(300, 0, 100, 50) + "<TexturePath>menu\\icon_info</TexturePath><Alpha>128</Alpha></ImageItem>"
				+ "<ColorRectangle Name='rect'>" + Bounds(500, 0, 10, 10) + "<Background>" + Red + "</Background></ColorRectangle>"
				+ "<ScrollPanel Name='sp' Speed='125' Direction='DownUp'>" + Bounds(600, 100, 100, 100) + "<End>10</End><Items><Label Name='line'>" + Bounds(600, 120, 100, 20) + "<Text>x</Text></Label></Items></ScrollPanel>"));
			var line = host.Item<ScrollPanel>("sp").Items[0];
			// The scroll line rises 2 pixels a frame, from 120 to 110 over five frames; 110 is the
			// panel top plus End, and the next frame wraps the line to the panel's bottom edge,
			// 100 + 100 = 200.
			host.Frames(5);
			Assert.Equal(110, line.Bounds.Y);
			host.Frame();
			Assert.Equal(200, line.Bounds.Y);

			var d = host.Drawn;
			Assert.Contains(d, c => c.Rectangle == At(0, 200, 100, 30) && c.Texture != null);
			// Right alignment in the 100 by 30 label: x 100 - 20 = 80, y 200 + (30 - 20) / 2 =
			// 205.
			Assert.Equal(new Vector2(80, 205), d.Single(c => c.Text == "Hi").Position);
			var image = d.Single(c => c.Texture != null && c.Texture.Name == "menu\\icon_info");
			// FitToSize keeps the 32 by 32 texture square, scaled to the 50-pixel height and
			// centered across the 100-pixel width: 300 + (100 - 50) / 2 = 325.
			Assert.Equal(At(325, 0, 50, 50), image.Rectangle);
			Assert.Equal(128, image.Color.A);
			Assert.Contains(d, c => c.Rectangle == At(500, 0, 10, 10));
			// The selected m1 draws its highlight texture.
			Assert.Equal("menu\\checkbox_checked", d.Single(c => c.Rectangle == At(0, 0, 50, 50)).Texture.Name);
			host.Press(Keys.Down);
			// After Down, m1 draws its normal texture and m2, having no highlight texture, draws
			// its normal one as well.
			Assert.Equal(new[] { "menu\\checkbox_unchecked", "menu\\checkbox_unchecked" }, host.Drawn.Where(c => c.Rectangle.X == 0 && c.Rectangle.Width == 50).Select(c => c.Texture.Name));
		}

		[Fact]
		public void LayersFitAnimateAndTravelDuringASlide()
		{
			// Three layers with MoveCoefficients 10, 20 and 40 drift left; the animated one steps
			// through its Motion deltas in turn.
			var host = new Host("<BackgroundLayers>"
				+ "<BackgroundLayer Name='plain'><TexturePath>menu\\textbox_frame</TexturePath><MoveCoefficient>10</MoveCoefficient><Direction>-1</Direction>" + Bounds(0, 0, 800, 480) + "</BackgroundLayer>"
				+ "<BackgroundLayer Name='tall' Order='1' FitToHeight='true'><TexturePath>menu\\icon_info</TexturePath><MoveCoefficient>20</MoveCoefficient><Direction>-1</Direction></BackgroundLayer>"
				+ "<AnimatedLayer Name='cloud' Order='2'><TexturePath>menu\\checkbox_checked</TexturePath><MoveCoefficient>40</MoveCoefficient><Direction>-1</Direction>" + Bounds(0, 0, 16, 16)
				+ "<Motion><Delta><X>1</X><Y>0</Y></Delta><Delta><X>0</X><Y>2</Y></Delta></Motion></AnimatedLayer></BackgroundLayers>",
				Menu("One", Button("go", 0, 0, "Manager.NextMenu(Two)")), Menu("Two", ""));
			var layers = host.Manager.BackgroundLayers;
			// FitToHeight stretches the 32-pixel texture to the 480 screen height and keeps its
			// width of 32.
			Assert.Equal(At(0, 0, 32, 480), layers[1].Bounds);
			host.Frames(3);
			// The deltas alternate (1, 0) and (0, 2): after three frames (0, 0) becomes (1, 0),
			// (1, 2), then (2, 2).
			Assert.Equal(At(2, 2, 16, 16), layers[2].Bounds);
			// Enter held for one frame and released on the next starts the slide to menu Two.
			Keyboard.SetState(new KeyboardState(Keys.Enter));
			host.Frame();
			Keyboard.SetState(new KeyboardState());
			host.Frame();
			// Each layer moves screen width divided by its own MoveCoefficient per slide frame:
			// 800 / 10 = 80, 800 / 20 = 40, 800 / 40 = 20.
			Assert.Equal(new[] { -80, -40, 2 - 20 - 20 }, layers.Select(l => l.Bounds.X));
			host.Frames(host.Manager.MoveCoefficient);
			int frames = host.Manager.MoveCoefficient;
			// After the slide the offsets are those per-frame steps times the manager's
			// MoveCoefficient.
			Assert.Equal(new[] { -80 * frames, -40 * frames, -20 * frames }, layers.Select(l => l.Bounds.X));
			// When the slide ends, each layer's Direction has turned from -1 to 1.
			Assert.All(layers, l => Assert.Equal(1, l.Direction));
		}

		[Fact]
		public void MenusAndListsPlayTheirSounds()
		{
			// The menu names a push sound for actions and a click sound for selection moves; the
			// list has its own select sound for option changes.
			var host = new Host("", Menu("One", Button("b", 0, 0, "Manager.ShowPopup") + "<InlineStringList Name='l'>" + Bounds(0, 100, 200, 40) + "<Action Target='Manager' Method='ShowPopup' /><ArrowPath>menu\\textbox_cursor</ArrowPath><SelectionSound Path='select' /><Options><Item>a</Item><Item>b</Item></Options></InlineStringList>", "", "<SoundSelected Path='click' /><SoundPushed Path='push' />"));
			host.Press(Keys.Enter);
			host.Press(Keys.Down);
			host.Press(Keys.Enter);
			host.Press(Keys.Right);
			// SoundEffect.Played records each played sound name in order.
			Assert.Equal(new[] { "push", "click", "select" }, SoundEffect.Played);
			// The content manager hands the reloaded menus the sounds it already holds.
			host.Manager.ReloadManager();
			host.Press(Keys.Down);
			host.Press(Keys.Right);
			Assert.Equal(new[] { "push", "click", "select", "click", "select" }, SoundEffect.Played);
		}

		[Fact]
		public void HelpersAlignTextAndDrawLinesBordersAndFills()
		{
			var host = new Host("", Menu("One", ""));
			var mm = host.Manager;
			var batch = mm.SpriteBatch;
			// Each Begin starts a fresh record in host.Drawn, which the exact-sequence assertions
			// after it rely on.
			batch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
			var box = At(0, 0, 100, 40);
			foreach (var text in new[] { "abc", "abcdefghijkl" })
				foreach (TextAlignment alignment in Enum.GetValues(typeof(TextAlignment)))
					MenuHelper.DrawText(batch, mm.NormalFont, text, Color.White, box, alignment, false);
			// For each alignment in the order Enum.GetValues returns them, "abc" (30 pixels) lands
			// at 0, 35 and 70 in the 100-pixel box; the 120-pixel string centers at (100 - 120) /
			// 2 = -10.
			Assert.Equal(new float[] { 0, 35, 70, -20, -10, 0 }, host.Drawn.Select(c => c.Position.X));
			// Every text is vertically centered: (40 - 20) / 2 = 10.
			Assert.All(host.Drawn, c => Assert.Equal(10, c.Position.Y));

			batch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
			MenuHelper.DrawLine(batch, new Vector2(0, 0), new Vector2(30, 40), 3, Color.White);
			// The line from (0, 0) to (30, 40) is drawn from its end point with length 50 (a 3-4-5
			// triangle) and thickness 3, followed by two arrowhead strokes 20 long and 2 thick.
			Assert.Equal(new[] { At(30, 40, 50, 3), At(30, 40, 20, 2), At(30, 40, 20, 2) }, host.Drawn.Select(c => c.Rectangle));
			float angle = (float)Math.Atan2(-40, -30);
			// The shaft points back toward the start, and the arrowhead strokes turn π/8 either
			// side of it.
			Assert.Equal(new[] { angle, angle + 0.3926991f, angle - 0.3926991f }, host.Drawn.Select(c => c.Rotation));

			batch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
			MenuHelper.DrawBorder(batch, At(10, 10, 20, 20), Color.White, 2);
			// The border lies outside the rectangle: top at y 8, bottom at 10 + 20 = 30, and sides
			// 24 tall so the corners are filled.
			Assert.Equal(new[] { At(10, 8, 20, 2), At(10, 30, 20, 2), At(8, 8, 2, 24), At(30, 8, 2, 24) }, host.Drawn.Select(c => c.Rectangle));

			// The fill is premultiplied by alpha: 255 × 128 / 255 = 128 for red.
			Assert.Equal(new Color(128, 0, 0, 128), MenuHelper.CreateFillTexture(new Color(255, 0, 0, 128), mm).Data[0]);
			// A whitespace name falls back to the manager's NormalFont, while a missing font path
			// throws rather than falling back.
			Assert.Same(mm.NormalFont, MenuHelper.LoadFontOrDefault(host.Game.Content, " ", mm));
			Assert.ThrowsAny<IOException>(() => MenuHelper.LoadFontOrDefault(host.Game.Content, "menu\\fonts\\none", mm));
		}
	}
}
