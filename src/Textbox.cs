/*
 * Single-line text entry menu item with two input routes. Keystrokes are read on each update while
 * the item is selected, and the Guide on-screen keyboard is opened by EditAction. Update edits
 * Text at cursorPosition with the arrow, backspace and delete keys and with typed characters from
 * ConvertKeyToChar, capped by MaxLength. Draw shows the frame, then either the full text with a
 * cursor when selected, or the longest prefix that fits when not. LoadContent must run before
 * Draw, since it loads the cursor, frame and font.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using BrariTro.Episode1.Levels;
using BrariTro.TextureMenu.Configuration;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BrariTro.TextureMenu
{
	[Serializable]
	public class Textbox : AMenuItem, IUpdateableItem
	{
		[NonSerialized]
		private Texture2D Cursor;
		[NonSerialized]
		private Texture2D Frame;

		private string _fontPath;
		[Category("Path")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Editor(typeof(ContentPathEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[XmlAttribute]
		public string FontPath
		{
			get { return _fontPath; }
			set { _fontPath = value; }
		}

		private string _text;
		[XmlElement]
		[Category("Content")]
		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}

		private Color _textColor;
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Category("Colors")]
		[XmlElement]
		[Editor(typeof(ColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Color TextColor
		{
			get { return _textColor; }
			set { _textColor = value; }
		}

		private int maxLength;
		[XmlAttribute]
		public int MaxLength
		{
			get { return maxLength; }
			set { maxLength = value; }
		}

		/// <summary>
		/// Index in Text where typing inserts, kept between 0 and Text.Length.
		/// </summary>
		private int cursorPosition;
		/// <summary>
		/// Last typed character, compared with mm.cycles to hold back repeats.
		/// </summary>
		private string lastChar;
		private bool editMode;
		[NonSerialized]
		private IAsyncResult keyboardResult;
		[NonSerialized]
		SpriteFont font;

		public override void LoadContent(ContentManager loader, MenuManager mm)
		{
			if (!ContentLoaded)
			{
				// Text must be non-null here, since its Length is read.
				cursorPosition = Text.Length;
				Cursor = loader.Load<Texture2D>(@"menu\textbox_cursor");
				Frame = loader.Load<Texture2D>(@"menu\textbox_frame");
				font = MenuHelper.LoadFontOrDefault(loader, FontPath, mm);
				ContentLoaded = true;
			}
		}

		public override void ItemSelected()
		{
			editMode = true;
			// Selecting the box puts the cursor after the last character.
			cursorPosition = Text.Length;
		}

		protected void GetInputText(IAsyncResult r)
		{
			// Guide keyboard callback; a null or whitespace-only result leaves Text and the cursor
			// unchanged.
			string s = Guide.EndShowKeyboardInput(r);
			if (s != null && s.Trim() != string.Empty)
			{
				// Longer input is cut: with MaxLength 8, "hello world" becomes "hello wo".
				if (s.Length > this.MaxLength)
					s = s.Substring(0, this.MaxLength);
				this.Text = s;
				cursorPosition = s.Length;
			}
		}

		public override void ItemLeft()
		{
			editMode = false;
		}

		public override void Dispose()
		{
			if (ContentLoaded)
			{
				// Shared through the content manager, so only let go.
				Cursor = null;
				ContentLoaded = false;
			}
		}

		public override void Draw(SpriteBatch spriteBatch, Color tint)
		{
			if (this.IsSelected)
				MenuHelper.DrawBorder(spriteBatch, this.Bounds, this.Owner.SelectedItemBackground, 4);
			// Text area is inset 3 pixels on each side of the frame.
			Rectangle textBounds = new Rectangle(this.Bounds.X + 3, this.Bounds.Y + 3, this.Bounds.Width - 6, this.Bounds.Height - 6);
			spriteBatch.Draw(Frame, Bounds, tint);
			if (this.IsSelected)
			{
				// Clamp covers Text being set shorter through its public setter while the cursor
				// sat further right.
				if (cursorPosition > Text.Length)
					cursorPosition = Text.Length;
				MenuHelper.DrawText(spriteBatch, font, Text, TextColor, textBounds, TextAlignment.Left, Resizable);
				// Cursor x is the measured width of the text before the cursor, scaled by
				// MenuManager.ScaleY and rounded up.
				int xPos = (int)Math.Ceiling(font.MeasureString(Text.Substring(0, cursorPosition)).X * MenuManager.ScaleY);
				spriteBatch.Draw(Cursor, new Rectangle(textBounds.X + xPos, textBounds.Y, (int)(Cursor.Width * MenuManager.ScaleX), textBounds.Height), tint);
			}
			else
			{
				string toDraw;
				int k = Text.Length;
				Vector2 meas;
				// Drops characters from the end until the width fits: for "abcdef" with room for
				// four, it measures "abcdef", then "abcde", and draws "abcd". An empty prefix
				// measures 0, so the loop ends for any non-negative width.
				do
				{
					toDraw = Text.Substring(0, k--);
					meas = font.MeasureString(toDraw);
				} while (meas.X > textBounds.Width);
				MenuHelper.DrawText(spriteBatch, font, toDraw, TextColor, textBounds, TextAlignment.Left, Resizable);
			}
		}

		public void EditAction()
		{
			// Toggles editMode and opens the Guide keyboard prefilled with Text; the result is
			// applied later through GetInputText.
			editMode = !editMode;
			keyboardResult = Guide.BeginShowKeyboardInput(PlayerIndex.One, string.Empty, string.Empty, Text, GetInputText, null);
		}

		public void Update(GameTime gt, MenuManager mm)
		{
			if (!IsSelected)
				return;
			// The branches are exclusive, so at most one edit happens per update; each editing key
			// is tested through HitTest with 11.
			if (mm.HitTest(Keys.Left, 11))
			{
				if (cursorPosition > 0)
					cursorPosition--;
			}
			else if (mm.HitTest(Keys.Right, 11))
			{
				if (cursorPosition < Text.Length)
					cursorPosition++;
			}
			else if (mm.HitTest(Keys.Back, 11))
			{
				if (cursorPosition > 0)
				{
					cursorPosition--;
					// Backspace steps left first, then removes the character before the old cursor
					// position.
					Text = Text.Remove(cursorPosition, 1);
				}
			}
			else if (mm.HitTest(Keys.Delete, 11))
			{
				// Delete removes the character at the cursor without moving the cursor.
				if (cursorPosition < Text.Length)
					Text = Text.Remove(cursorPosition, 1);
			}
			else if (Text.Length < MaxLength)
			{
				Keys[] pressedKeys = mm.ActualKeyboardState.GetPressedKeys();
				Keys pressedKey = Keys.None;
				bool shift = false;
				// The last pressed key other than Shift or Caps Lock wins; Caps Lock is ignored,
				// so only Shift changes the character.
				foreach (Keys key in pressedKeys)
				{
					if (key != Keys.CapsLock && key != Keys.LeftShift && key != Keys.RightShift)
						pressedKey = key;
					if (key == Keys.LeftShift || key == Keys.RightShift)
						shift = true;
				}
				string s = ConvertKeyToChar(pressedKey, shift);
				if (s.Length > 0)
				{
					// A different character is inserted at once, but the same one again only after
					// mm.cycles exceeds 11, which limits repeats from a held key. lastChar is kept
					// after release, so retyping the same character also waits.
					if (s != lastChar || mm.cycles > 11)
					{
						Text = Text.Insert(cursorPosition, s);
						cursorPosition++;
						// Resetting the counter restarts the repeat delay.
						mm.cycles = 0;
						lastChar = s;
					}
				}
			}
		}

		/// <summary>
		/// Maps a key to its text, with Shift applied to letters, the number row and punctuation.
		/// Keypad keys ignore Shift, and unmapped keys, including Keys.None, give an empty string.
		/// </summary>
		public static string ConvertKeyToChar(Keys key, bool shift)
		{
			switch (key)
			{
				case Keys.Space: return " ";
				case Keys.A: return shift ? "A" : "a";
				case Keys.B: return shift ? "B" : "b";
				case Keys.C: return shift ? "C" : "c";
				case Keys.D: return shift ? "D" : "d";
				case Keys.E: return shift ? "E" : "e";
				case Keys.F: return shift ? "F" : "f";
				case Keys.G: return shift ? "G" : "g";
				case Keys.H: return shift ? "H" : "h";
				case Keys.I: return shift ? "I" : "i";
				case Keys.J: return shift ? "J" : "j";
				case Keys.K: return shift ? "K" : "k";
				case Keys.L: return shift ? "L" : "l";
				case Keys.M: return shift ? "M" : "m";
				case Keys.N: return shift ? "N" : "n";
				case Keys.O: return shift ? "O" : "o";
				case Keys.P: return shift ? "P" : "p";
				case Keys.Q: return shift ? "Q" : "q";
				case Keys.R: return shift ? "R" : "r";
				case Keys.S: return shift ? "S" : "s";
				case Keys.T: return shift ? "T" : "t";
				case Keys.U: return shift ? "U" : "u";
				case Keys.V: return shift ? "V" : "v";
				case Keys.W: return shift ? "W" : "w";
				case Keys.X: return shift ? "X" : "x";
				case Keys.Y: return shift ? "Y" : "y";
				case Keys.Z: return shift ? "Z" : "z";
				case Keys.D0: return shift ? ")" : "0";
				case Keys.D1: return shift ? "!" : "1";
				case Keys.D2: return shift ? "@" : "2";
				case Keys.D3: return shift ? "#" : "3";
				case Keys.D4: return shift ? "$" : "4";
				case Keys.D5: return shift ? "%" : "5";
				case Keys.D6: return shift ? "^" : "6";
				case Keys.D7: return shift ? "&" : "7";
				case Keys.D8: return shift ? "*" : "8";
				case Keys.D9: return shift ? "(" : "9";
				case Keys.OemOpenBrackets: return shift ? "{" : "[";
				case Keys.OemCloseBrackets: return shift ? "}" : "]";
				case Keys.OemComma: return shift ? "<" : ",";
				case Keys.OemPeriod: return shift ? ">" : ".";
				case Keys.OemMinus: return shift ? "_" : "-";
				case Keys.OemPlus: return shift ? "+" : "=";
				case Keys.OemQuestion: return shift ? "?" : "/";
				case Keys.OemSemicolon: return shift ? ":" : ";";
				case Keys.OemQuotes: return shift ? "\"" : "'";
				case Keys.OemPipe: return shift ? "|" : "\\";
				case Keys.OemTilde: return shift ? "~" : "`";
				case Keys.NumPad0: return "0";
				case Keys.NumPad1: return "1";
				case Keys.NumPad2: return "2";
				case Keys.NumPad3: return "3";
				case Keys.NumPad4: return "4";
				case Keys.NumPad5: return "5";
				case Keys.NumPad6: return "6";
				case Keys.NumPad7: return "7";
				case Keys.NumPad8: return "8";
				case Keys.NumPad9: return "9";
				case Keys.Add: return "+";
				case Keys.Subtract: return "-";
				case Keys.Multiply: return "*";
				case Keys.Divide: return "/";
				case Keys.Decimal: return ".";
			}
			//If key is nothing of above, it returns Empty
			return string.Empty;
		}
	}
}
