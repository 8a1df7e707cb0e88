using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BrariTro.TextureMenu;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TextureMenu.Tests
{
	/// <summary>
	/// Plays the game's part: writes a layout, loads it through MenuManager.Load, then runs frames with
	/// input from the stand-in's devices.
	/// </summary>
	public class Host
	{
		public readonly Game Game = new Game();
		public readonly MenuManager Manager;
		private TimeSpan total;

		/// <summary>
		/// Loads the menus, first shown first, beside a "Settings" screen holding listChangeResolution.
		/// </summary>
		public Host(string managerXml, params string[] menus)
		{
			Keyboard.SetState(new KeyboardState());
			Mouse.SetState(new MouseState());
			GamePad.SetState(new GamePadState());
			SoundEffect.Played.Clear();
			var paths = new StringBuilder();
			foreach (string menu in menus.Concat(new[] { Menu("Settings", "<ListView Name='listChangeResolution'>" + Bounds(0, 0, 200, 100) + "<ItemHeight>20</ItemHeight></ListView>") }))
				paths.Append("<Path>" + Save(menu) + "</Path>");
			if (!managerXml.Contains("<BackgroundLayers>"))
				managerXml += "<BackgroundLayers />";
			if (!managerXml.StartsWith("<MoveCoefficient>"))
				managerXml = "<MoveCoefficient>8</MoveCoefficient>" + managerXml;
			string xml = "<MenuManager><BaseWidth>800</BaseWidth><BaseHeight>480</BaseHeight><MenuPaths>" + paths + "</MenuPaths>" + managerXml + "</MenuManager>";
			using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
				Manager = MenuManager.Load(stream, Game, Game.GraphicsDevice, new SpriteBatch(Game.GraphicsDevice), Game.Content);
		}

		/// <summary>
		/// Writes a layout file and returns its path.
		/// </summary>
		public static string Save(string xml)
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, xml);
			return file;
		}

		public static string Bounds(int x, int y, int width, int height)
		{
			return string.Format("<Bounds><X>{0}</X><Y>{1}</Y><Width>{2}</Width><Height>{3}</Height></Bounds>", x, y, width, height);
		}

		public static string Menu(string name, string items, string inactive = "", string extra = "")
		{
			return string.Format("<Menu Name='{0}'>{3}<SelectedItemBackground><R>0</R><G>0</G><B>255</B><A>255</A></SelectedItemBackground><MenuItems>{1}</MenuItems><InactiveItems>{2}</InactiveItems></Menu>", name, items, inactive, extra);
		}

		/// <summary>
		/// A 100x40 button at (x, y), with an action given as "Target.Method(Param)" or "Target.Method".
		/// </summary>
		public static string Button(string name, int x, int y, string action = null, string attributes = "")
		{
			string act = "";
			if (action != null)
			{
				string[] parts = action.Split('.', '(', ')');
				act = string.Format("<Action Target='{0}' Method='{1}' {2}/>", parts[0], parts[1], parts.Length > 2 ? "Param='" + parts[2] + "'" : "");
			}
			return string.Format("<Button Name='{0}' {1}>{2}{3}<Text>{0}</Text></Button>", name, attributes, Bounds(x, y, 100, 40), act);
		}

		public T Item<T>(string name) where T : ADisplayable
		{
			return (T)Manager.Displayables[name];
		}

		public Menu Current { get { return Manager[Manager.ActualMenu]; } }

		public List<DrawCall> Drawn { get { return Game.GraphicsDevice.Drawn; } }

		public List<string> Texts { get { return Drawn.Where(d => d.Text != null).Select(d => d.Text).ToList(); } }

		/// <summary>
		/// One Update and Draw.
		/// </summary>
		public void Frame()
		{
			total += TimeSpan.FromMilliseconds(16);
			var gameTime = new GameTime(total, TimeSpan.FromMilliseconds(16));
			Manager.Update(gameTime);
			Manager.Draw(gameTime);
		}

		/// <summary>
		/// Holds the keys for one frame, then releases them for one.
		/// </summary>
		public void Press(params Keys[] keys)
		{
			Keyboard.SetState(new KeyboardState(keys));
			Frame();
			Keyboard.SetState(new KeyboardState());
			Frame();
		}

		/// <summary>
		/// Presses the left mouse button at (x, y) for one frame, then releases it there.
		/// </summary>
		public void Click(int x, int y)
		{
			Mouse.SetState(new MouseState(x, y, ButtonState.Pressed));
			Frame();
			Mouse.SetState(new MouseState(x, y, ButtonState.Released));
			Frame();
		}

		public void Tap(int x, int y)
		{
			TouchPanel.AddGesture(new GestureSample(GestureType.Tap, new Vector2(x, y)));
			Frame();
		}

		public void Frames(int count)
		{
			for (int i = 0; i < count; i++)
				Frame();
		}
	}
}
