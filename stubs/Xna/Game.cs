// Stand-in for the XNA Framework (Microsoft.Xna.Framework.Game): no window. Run takes its input from
// standard input, a line at a time, and prints the strings each line's last frame drew.
using System;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
	public enum PlayerIndex { One, Two, Three, Four }

	public class GameTime
	{
		public GameTime(TimeSpan totalGameTime, TimeSpan elapsedGameTime)
		{
			TotalGameTime = totalGameTime;
			ElapsedGameTime = elapsedGameTime;
		}

		public TimeSpan TotalGameTime { get; private set; }
		public TimeSpan ElapsedGameTime { get; private set; }
	}

	public class Game : IDisposable
	{
		private static readonly TimeSpan frame = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
		private TimeSpan total;
		private bool exiting;

		public Game()
		{
			GraphicsDevice = new GraphicsDevice();
			Content = new ContentManager("Content");
		}

		public ContentManager Content { get; private set; }
		public GraphicsDevice GraphicsDevice { get; private set; }

		public void Exit()
		{
			exiting = true;
		}

		protected virtual void Initialize() { }
		protected virtual void LoadContent() { }
		protected virtual void Update(GameTime gameTime) { }
		protected virtual void Draw(GameTime gameTime) { }

		/// <summary>
		/// Runs frames of 1/60 s. Each input line holds its Keys names for one frame ("click X Y" presses
		/// the left mouse button at X,Y and releases it), then 60 frames pass with nothing held. After
		/// the first frame and after each line, the strings drawn in the last frame are printed.
		/// </summary>
		public void Run()
		{
			Initialize();
			LoadContent();
			Tick();
			Print();
			string line;
			while (!exiting && (line = Console.ReadLine()) != null)
			{
				string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				Point mouse = new Point(Mouse.GetState().X, Mouse.GetState().Y);
				if (words.Length == 3 && words[0] == "click")
				{
					mouse = new Point(int.Parse(words[1]), int.Parse(words[2]));
					Mouse.SetState(new MouseState(mouse.X, mouse.Y, ButtonState.Pressed));
				}
				else
					Keyboard.SetState(new KeyboardState(words.Select(w => (Keys)Enum.Parse(typeof(Keys), w, true)).ToArray()));
				Tick();
				Keyboard.SetState(new KeyboardState());
				Mouse.SetState(new MouseState(mouse.X, mouse.Y, ButtonState.Released));
				for (int i = 0; i < 60 && !exiting; i++)
					Tick();
				if (!exiting)
					Print();
			}
		}

		private void Tick()
		{
			total += frame;
			GameTime gameTime = new GameTime(total, frame);
			Update(gameTime);
			if (!exiting)
				Draw(gameTime);
		}

		private void Print()
		{
			Console.WriteLine(string.Join(" | ", GraphicsDevice.Drawn.Where(d => d.Text != null).Select(d => d.Text)));
		}

		public void Dispose() { }
	}
}
