/*
 * Drives the menu manager through loading, focus movement, action invocation, sliding between
 * menus with a back history, popups and message boxes, per-frame draw order, the demo game's
 * console loop and disposal. Most tests use TwoScreens: menu One has an enabled and a disabled
 * button under a title label, menu Two has a Back button, and one background layer sits under both
 * so draw order can be read from host.Drawn. Popups take input away from the menu beneath them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrariTro.TextureMenu;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;
using static TextureMenu.Tests.Host;

namespace TextureMenu.Tests
{
	public class ManagerTests
	{
		/// <summary>
		/// One full-screen background layer whose texture is drawn first each frame.
		/// </summary>
		private static readonly string Layer = "<BackgroundLayers><BackgroundLayer Name='sky'><TexturePath>menu\\textbox_frame</TexturePath><MoveCoefficient>10</MoveCoefficient>" + Bounds(0, 0, 800, 480) + "</BackgroundLayer></BackgroundLayers>";

		private static Host TwoScreens()
		{
			return new Host(Layer,
				Menu("One", Button("go", 100, 100, "Manager.NextMenu(Two)") + Button("off", 100, 200, null, "IsEnabled='false'"), "<Label Name='title'>" + Bounds(0, 0, 800, 50) + "<Text>First</Text></Label>"),
				Menu("Two", Button("back", 100, 100, "Manager.Back")));
		}

		[Fact]
		public void LoadShowsTheFirstMenuAndListsLandscapeModes()
		{
			var host = new Host(Layer + "<PopupPaths><Path>" + Save(Menu("Pop", "")) + "</Path></PopupPaths>", Menu("One", Button("go", 0, 0)));
			// The first menu declared becomes the shown menu, and the built-in MessageBox is
			// listed ahead of the loaded popup.
			Assert.Equal("One", host.Manager.ActualMenu);
			Assert.Equal(new[] { "MessageBox", "Pop" }, host.Manager.PopUps.Keys);
			host.Frame();
			Assert.Equal("menu\\textbox_frame", host.Drawn[0].Texture.Name);
			Assert.Equal(new[] { "go" }, host.Texts);
			// host.Item finds a ListView named listChangeResolution that the XML here never
			// declares; its options are these landscape modes in this order.
			Assert.Equal(new[] { "800x480", "800x600", "1024x768", "1280x720" }, host.Item<ListView>("listChangeResolution").Options);
		}

		[Fact]
		public void UpAndDownSkipDisabledAndHiddenItemsAndWrap()
		{
			// b1 is disabled and b2 hidden, so traversal must skip both.
			var host = new Host("", Menu("One", Button("b0", 0, 0) + Button("b1", 0, 50, null, "IsEnabled='false'") + Button("b2", 0, 100, null, "Visible='false'") + Button("b3", 0, 150) + Button("b4", 0, 200), "", "<SoundSelected Path='click' />"));
			var menu = host.Current;
			var activated = new List<string>();
			var left = new List<string>();
			menu.MenuItemActivated += i => activated.Add(i.Name);
			menu.MenuItemDeactivated += i => left.Add(i.Name);
			host.Press(Keys.Down);
			// Down from b0 skips b1 and b2 and lands on index 3.
			Assert.Equal(3, menu.SelectedItem);
			// The gamepad's DPad Down moves like the Down key, to b4.
			GamePad.SetState(new GamePadState(Buttons.DPadDown));
			host.Frame();
			GamePad.SetState(new GamePadState());
			host.Frame();
			host.Press(Keys.Down);
			host.Press(Keys.Up);
			// Down past b4 wraps to b0 and Up from b0 wraps to b4; each move fires deactivation of
			// the old item and activation of the new, and plays one click.
			Assert.Equal(new[] { "b3", "b4", "b0", "b4" }, activated);
			Assert.Equal(new[] { "b0", "b3", "b4", "b0" }, left);
			Assert.Equal(4, SoundEffect.Played.Count(s => s == "click"));
			Assert.True(host.Item<Button>("b4").IsSelected);
			Assert.False(host.Item<Button>("b0").IsSelected);

			// From index 1, a step of -2 gives -1, which wraps to the last index, 4.
			menu.SelectedItem = 1;
			menu.TraverseItems(-2);
			Assert.Equal(4, menu.SelectedItem);
		}

		[Fact]
		public void EnterClickAndTapRunTheItemsAction()
		{
			var host = new Host("", Menu("One", Button("a", 0, 0, "Manager.ShowPopup(A)") + Button("b", 0, 100, "Manager.ShowPopup(B)")));
			// Enter, a mouse click and a touch tap each run the targeted button's action, here
			// recording the popup name passed.
			host.Press(Keys.Enter);
			Assert.Equal("A", host.Manager.ActivePopUp);
			// The click at y 120 hits the second button and also moves the selection to it.
			host.Click(50, 120);
			Assert.Equal("B", host.Manager.ActivePopUp);
			Assert.Equal(1, host.Current.SelectedItem);
			host.Tap(50, 20);
			Assert.Equal("A", host.Manager.ActivePopUp);
		}

		[Fact]
		public void ActionsReachTheirTargetAndFailuresGoToStandardError()
		{
			// Action targets can be static classes such as MediaPlayer as well as the manager.
			var host = new Host("", Menu("One", Button("a", 0, 0, "MediaPlayer.Resume") + Button("b", 0, 100, "Manager.NoSuchMethod(x)")));
			host.Press(Keys.Enter);
			Assert.Equal(MediaState.Playing, MediaPlayer.State);
			// Standard error is swapped for a writer and restored in finally, so a failed
			// assertion can't leave it redirected.
			var error = new StringWriter();
			var stderr = Console.Error;
			Console.SetError(error);
			try
			{
				host.Press(Keys.Down);
				host.Press(Keys.Enter);
			}
			finally
			{
				Console.SetError(stderr);
			}
			// An unknown method doesn't throw; the failure is written to standard error with the
			// action text.
			Assert.StartsWith("INVOCATION FAILURE: Manager.NoSuchMethod(x)", error.ToString());
		}

		[Fact]
		public void NextMenuSlidesInAndBackReturnsThroughTheHistory()
		{
			var host = TwoScreens();
			var mm = host.Manager;
			int failures = 0;
			mm.NavigationFailed += (name, e) => failures++;
			// Enter is held across this frame, starting the slide, and released before the slide
			// frames run.
			Keyboard.SetState(new KeyboardState(Keys.Enter));
			host.Frame();
			var back = host.Item<Button>("back");
			Assert.True(mm.IsMoving);
			// The incoming menu starts one screen width to the right: 100 + 800 = 900.
			Assert.Equal(900, back.Bounds.X);
			Keyboard.SetState(new KeyboardState());
			host.Frames(mm.MoveCoefficient);
			Assert.Equal(100, back.Bounds.X);
			// At the end of the slide the outgoing menu's button stands one screen width to the
			// left: 100 - 800.
			Assert.Equal(100 - 800, host.Item<Button>("go").Bounds.X);
			// One more frame ends the move, switches the shown menu and puts menu One's items back
			// at their own positions.
			host.Frame();
			Assert.False(mm.IsMoving);
			Assert.Equal("Two", mm.ActualMenu);
			Assert.Equal(100, host.Item<Button>("go").Bounds.X);

			host.Press(Keys.Escape);
			host.Frames(mm.MoveCoefficient);
			Assert.Equal("One", mm.ActualMenu);
			// With the history empty, Back raises NavigationFailed instead of moving.
			host.Press(Keys.Escape);
			Assert.Equal(1, failures);

			host.Press(Keys.Enter);
			host.Frames(mm.MoveCoefficient);
			// ClearHistory drops the way back, so the next Escape fails again.
			mm.ClearHistory();
			host.Press(Keys.Escape);
			Assert.Equal(2, failures);
			// SetMenu switches at once without sliding.
			mm.SetMenu("One");
			Assert.Equal("One", mm.ActualMenu);
			Assert.False(mm.IsMoving);
		}

		[Fact]
		public void OnlyThePopupTakesInputAndTheMessageBoxShowsItsIcon()
		{
			var host = TwoScreens();
			var mm = host.Manager;
			string hidden = null;
			mm.PopUpHidden += name => hidden = name;
			// While the message box is shown, Down goes to the popup and leaves the menu's
			// selection at 0.
			mm.ShowMessageBox("Saved", false);
			host.Press(Keys.Down);
			Assert.Equal(0, host.Current.SelectedItem);
			// The menu's texts are drawn before the popup's message and OK button.
			Assert.Equal(new[] { "First", "go", "off", "Saved", "OK" }, host.Texts);
			// A non-warning box shows the info icon; true selects the warning icon.
			Assert.Contains(host.Drawn, d => d.Texture != null && d.Texture.Name == "menu\\icon_info");
			Assert.DoesNotContain(host.Drawn, d => d.Texture != null && d.Texture.Name == "menu\\icon_warning");
			// Enter on OK hides the box, raises PopUpHidden with its name, and leaves the shown
			// menu unchanged.
			host.Press(Keys.Enter);
			Assert.False(mm.DisplayPopUp);
			Assert.Equal("MessageBox", hidden);
			Assert.Equal("One", mm.ActualMenu);

			// The modal box has no OK button and Enter doesn't close it; only HidePopup does.
			mm.ShowModalMessageBox("Wait", true);
			host.Frame();
			Assert.Contains("Wait", host.Texts);
			Assert.DoesNotContain("OK", host.Texts);
			Assert.Contains(host.Drawn, d => d.Texture != null && d.Texture.Name == "menu\\icon_warning");
			host.Press(Keys.Enter);
			Assert.True(mm.DisplayPopUp);
			mm.HidePopup();
			Assert.False(mm.DisplayPopUp);
		}

		[Fact]
		public void AFrameDrawsLayersMenusTheIncomingMenuAndThePopupOverTheFade()
		{
			var host = TwoScreens();
			host.Frame();
			Assert.Equal("menu\\textbox_frame", host.Drawn[0].Texture.Name);
			Assert.Equal(new[] { "First", "go", "off" }, host.Texts);
			// Enabled items draw in white and the disabled one in SlateGray.
			Assert.Equal(Color.White, host.Drawn.First(d => d.Rectangle == new Rectangle(100, 100, 100, 40)).Color);
			Assert.Equal(Color.SlateGray, host.Drawn.First(d => d.Rectangle == new Rectangle(100, 200, 100, 40)).Color);
			host.Press(Keys.Enter);
			// During the slide both the outgoing and the incoming menu are drawn.
			Assert.Equal(new[] { "First", "go", "off", "back" }, host.Texts);
			host.Manager.ShowPopup("MessageBox");
			host.Frame();
			// The fade texture covers the screen and is drawn after the menus but before the
			// popup, so only the popup stays undimmed.
			int fade = host.Drawn.FindIndex(d => d.Texture == host.Manager.FadeTexture);
			Assert.Equal(new Rectangle(0, 0, 800, 480), host.Drawn[fade].Rectangle);
			Assert.True(host.Drawn.FindIndex(d => d.Text == "back") < fade && fade < host.Drawn.FindIndex(d => d.Text == "OK"));
		}

		[Fact]
		public void ExitActionEndsTheGame()
		{
			var output = new StringWriter();
			var stdout = Console.Out;
			// The demo reads one command per line from standard input and writes the shown menu's
			// item texts joined by " | ".
			Console.SetIn(new StringReader("Down\nEnter\nEscape\nDown\nEnter\nDown\n"));
			Console.SetOut(output);
			try
			{
				new MenuDemo.MenuDemoGame().Run();
			}
			finally
			{
				Console.SetOut(stdout);
			}
			string main = "Menu Demo | Play | Options | Exit";
			// The Exit action ends the run after five commands, so the sixth, Down, is still
			// unread.
			Assert.Equal(new[] { main, main, "800x480 | Fullscreen | player | Back", main, main }, output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
			Assert.Equal("Down", Console.In.ReadLine());
		}

		[Fact]
		public void DisposeReleasesMenusPopupsAndLayers()
		{
			var host = TwoScreens();
			var mm = host.Manager;
			var go = host.Item<Button>("go");
			// Dispose empties the menu, popup and displayable collections and marks items and
			// layers as unloaded, while the layer list itself stays reachable.
			mm.Dispose();
			Assert.Empty(mm.Menus);
			Assert.Empty(mm.PopUps);
			Assert.Empty(mm.Displayables);
			Assert.False(go.ContentLoaded);
			Assert.False(mm.BackgroundLayers[0].ContentLoaded);
			// Loading again through the same content manager draws everything.
			mm.LoadContent(host.Game.Content);
			host.Frame();
			Assert.Equal("menu\\textbox_frame", host.Drawn[0].Texture.Name);
			Assert.Equal(new[] { "First", "go", "off" }, host.Texts);
		}
	}
}
