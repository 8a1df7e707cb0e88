// Stand-in for the XNA Framework (Microsoft.Xna.Framework.Input and .Input.Touch): no devices. Each
// device returns the state that its stand-in input (SetState, AddGesture) was last given.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
	public enum Keys
	{
		None = 0, Back = 8, Enter = 13, CapsLock = 20, Escape = 27, Space = 32,
		Left = 37, Up = 38, Right = 39, Down = 40, Delete = 46,
		D0 = 48, D1, D2, D3, D4, D5, D6, D7, D8, D9,
		A = 65, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		NumPad0 = 96, NumPad1, NumPad2, NumPad3, NumPad4, NumPad5, NumPad6, NumPad7, NumPad8, NumPad9,
		Multiply = 106, Add = 107, Subtract = 109, Decimal = 110, Divide = 111,
		LeftShift = 160, RightShift = 161,
		OemSemicolon = 186, OemPlus = 187, OemComma = 188, OemMinus = 189, OemPeriod = 190,
		OemQuestion = 191, OemTilde = 192, OemOpenBrackets = 219, OemPipe = 220, OemCloseBrackets = 221,
		OemQuotes = 222
	}

	[Flags]
	public enum Buttons
	{
		DPadUp = 1, DPadDown = 2, DPadLeft = 4, DPadRight = 8, Start = 16, Back = 32,
		BigButton = 0x800, A = 0x1000,
		LeftThumbstickLeft = 0x200000, RightThumbstickUp = 0x1000000, RightThumbstickDown = 0x2000000,
		LeftThumbstickRight = 0x40000000
	}

	public enum ButtonState { Released, Pressed }

	public struct KeyboardState
	{
		private readonly Keys[] pressed;

		public KeyboardState(params Keys[] keys)
		{
			pressed = keys;
		}

		public bool IsKeyDown(Keys key)
		{
			return pressed != null && Array.IndexOf(pressed, key) >= 0;
		}

		public Keys[] GetPressedKeys()
		{
			return pressed == null ? new Keys[0] : (Keys[])pressed.Clone();
		}
	}

	public static class Keyboard
	{
		private static KeyboardState state;

		public static KeyboardState GetState() { return state; }

		/// <summary>
		/// Stand-in's input: the keys held from now on.
		/// </summary>
		public static void SetState(KeyboardState keys) { state = keys; }
	}

	public struct GamePadState
	{
		private readonly Buttons buttons;

		public GamePadState(params Buttons[] pressed)
		{
			buttons = 0;
			foreach (Buttons b in pressed)
				buttons |= b;
		}

		public bool IsButtonDown(Buttons button)
		{
			return (buttons & button) == button;
		}
	}

	public static class GamePad
	{
		private static GamePadState state;

		/// <summary>
		/// The player index is ignored in this stub, so every player reads the one state SetState
		/// gave, unlike XNA, where each index has its own controller.
		/// </summary>
		public static GamePadState GetState(PlayerIndex playerIndex) { return state; }

		/// <summary>
		/// Stand-in's input: the buttons held from now on.
		/// </summary>
		public static void SetState(GamePadState buttons) { state = buttons; }
	}

	public struct MouseState
	{
		public MouseState(int x, int y, ButtonState leftButton) : this()
		{
			X = x;
			Y = y;
			LeftButton = leftButton;
		}

		public int X { get; private set; }
		public int Y { get; private set; }
		public ButtonState LeftButton { get; private set; }
	}

	public static class Mouse
	{
		private static MouseState state;

		public static MouseState GetState() { return state; }

		/// <summary>
		/// Stand-in's input: where the mouse is and whether its left button is down.
		/// </summary>
		public static void SetState(MouseState mouse) { state = mouse; }
	}
}

namespace Microsoft.Xna.Framework.Input.Touch
{
	[Flags]
	public enum GestureType { None = 0, Tap = 1, DoubleTap = 2, Flick = 0x100 }

	public struct GestureSample
	{
		public GestureSample(GestureType gestureType, Vector2 position) : this()
		{
			GestureType = gestureType;
			Position = position;
		}

		public GestureType GestureType { get; private set; }
		public Vector2 Position { get; private set; }
	}

	public struct TouchCollection { }

	public static class TouchPanel
	{
		private static readonly Queue<GestureSample> gestures = new Queue<GestureSample>();

		public static GestureType EnabledGestures { get; set; }

		/// <summary>
		/// Queued gestures are reported whatever EnabledGestures holds, unlike XNA, which reports
		/// only the kinds enabled there.
		/// </summary>
		public static bool IsGestureAvailable { get { return gestures.Count > 0; } }

		public static GestureSample ReadGesture() { return gestures.Dequeue(); }

		/// <summary>
		/// This stub always returns an empty collection with no touch points, unlike XNA, which
		/// returns the touches now on the panel.
		/// </summary>
		public static TouchCollection GetState() { return new TouchCollection(); }

		/// <summary>
		/// Stand-in's input: queues a gesture for the next read.
		/// </summary>
		public static void AddGesture(GestureSample gesture) { gestures.Enqueue(gesture); }
	}
}
