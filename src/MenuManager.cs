using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using BrariTro.Episode1;
using BrariTro.Episode1.Levels;
using BrariTro.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using ContentManager = Microsoft.Xna.Framework.Content.ContentManager;
using Cursor = System.Windows.Forms.Cursor;
using GameTime = Microsoft.Xna.Framework.GameTime;

namespace BrariTro.TextureMenu
{
	[XmlInclude(typeof(BackgroundLayer))]
	[XmlInclude(typeof(BackgroundLayerAnimated))]
	public class MenuManager
	{
		[XmlIgnore]
		private ContentManager loader;

		[XmlIgnore]
		internal int cycles;

		private Point deltaMenu;

		private int moveCycles;

		private Point oldDisplaySize;

		private Menu next;

		private Stack<Menu> history;

		private Label messageBoxLabel;

		private ImageItem messageBoxInfo;

		private ImageItem messageBoxWarning;

		private Button messageBoxButton1;

		private static double scaleX;

		private static double scaleY;

		private int deltaDir = -1;

		/// <summary>
		/// Escalonamento horizontal do menu
		/// </summary>
		public static double ScaleX
		{
			get { return scaleX; }
			private set { scaleX = value; }
		}

		/// <summary>
		/// Escalonamento vertical do menu
		/// </summary>
		public static double ScaleY
		{
			get { return scaleY; }
			private set { scaleY = value; }
		}

		/// <summary>
		/// Chamada quando o popup é fechado
		/// </summary>
		public event Action<string> PopUpHidden;

		/// <summary>
		/// Chamada quando uma navegação falha
		/// </summary>
		public event Action<string, Exception> NavigationFailed ;

		[XmlElement]
		public int BaseWidth { get; set; }
		[XmlElement]
		public int BaseHeight { get; set; }
		/// <summary>
		/// Coeficiente do movimento
		/// </summary>
		[XmlElement]
		public int MoveCoefficient { get; set; }
		[XmlArrayItem("Path")]
		[XmlArray]
		public string[] MenuPaths { get; set; }
		[XmlArray]
		[XmlArrayItem("Path")]
		public string[] PopupPaths { get; set; }
		
		[XmlArray]
		[XmlArrayItem(typeof(BackgroundLayer))]
		[XmlArrayItem(typeof(BackgroundLayerAnimated), ElementName = "AnimatedLayer")]
		public BackgroundLayer[] BackgroundLayers { get; set; }

		[XmlElement]
		public string ActivePopUp { get; set; }

		/// <summary>
		/// Camadas animadas
		/// </summary>
		[XmlIgnore]
		public BackgroundLayer[] AnimatedBackgroundLayers { get; set; }

		public string MessageBoxPath { get; set; }

		/// <summary>
		/// O conteúdo dos menus foi carregado?
		/// Utilize este campo para evitar que o conteúdo seja carregado várias vezes por engano
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public bool ContentLoaded { get; set; }

		/// <summary>
		/// Objetos que podem ser interagidos
		/// </summary>
		[XmlIgnore]
		public Dictionary<string, ADisplayable> Displayables { get; set; }
		/// <summary>
		/// Fonte do texto description
		/// </summary>
		[XmlIgnore]
		public SpriteFont NormalFont { get; private set; }
		/// <summary>
		/// Textura vazia para atuar como filtro
		/// </summary>
		[XmlIgnore]
		public Texture2D FadeTexture { get; private set; }

		/// <summary>
		/// Objetivo para leitura do teclado
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public KeyboardState ActualKeyboardState { get; private set; }
		/// <summary>
		/// Situação após o ultimo ciclo de leitura do teclado
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public KeyboardState LastKeyboardState { get; set; }

		/// <summary>
		/// Objetivo para leitura do controle
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public GamePadState ActualGamepadState { get; private set; }
		/// <summary>
		/// Situação após o ultimo ciclo de leitura do controle
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public GamePadState LastGamepadState { get; set; }

		/// <summary>
		/// Objetivo para leitura do toque
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public List<GestureSample> ActualGestureSamples { get; private set; }
		/// <summary>
		/// Situação após o ultimo ciclo de leitura do toque
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public List<GestureSample> LastGestureSamples { get; set; }

		/// <summary>
		/// Objetivo para leitura do toque
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public TouchCollection ActualTouches { get; private set; }
		/// <summary>
		/// Situação após o ultimo ciclo de leitura do toque
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public TouchCollection LastTouches { get; set; }

		/// <summary>
		/// Objetivo para leitura do mouse
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public MouseState ActualMouseState { get; private set; }
		/// <summary>
		/// Situação após o ultimo ciclo de leitura do mouse
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public MouseState LastMouseState { get; set; }

		/// <summary>
		/// Dicionário com os nomes e menus
		/// </summary>
		[XmlIgnore]
		public Dictionary<string, Menu> Menus { get; private set; }

		/// <summary>
		/// Popups 
		/// </summary>
		[XmlIgnore]
		public Dictionary<string, Menu> PopUps { get; private set; } 

		/// <summary>
		/// Nome da tela atual
		/// </summary>
		[XmlIgnore]
		public string ActualMenu { get; set; }
		
		[XmlIgnore]
		[Browsable(false)]
		public SpriteBatch SpriteBatch { get; set; }
		[XmlIgnore]
		[Browsable(false)]
		public Game Game { get; private set; }
		[Browsable(false)]
		[XmlIgnore]
		public GraphicsDevice GraphicsDevice { get; set; }

		[XmlIgnore]
		public bool IsMoving
		{
			get { return next != null; }
		}
		[XmlIgnore]
		public bool DisplayPopUp { get; private set; }

		public MenuManager()
		{
			Menus = new Dictionary<string, Menu>();
			PopUps = new Dictionary<string, Menu>();
			Displayables = new Dictionary<string, ADisplayable>(64);
			history = new Stack<Menu>(8);
			// The scale is static and shared by every instance, so it is only set to 1 when it is
			// still unset, to avoid overwriting a scale that is already in use.
			if (ScaleX == 0) ScaleX = 1;
			if (ScaleY == 0) ScaleY = 1;
		}

		public void LoadContent(ContentManager loader)
		{
			this.loader = loader;
			if (!ContentLoaded)
			{
				// Carregamento dos menus
				{
					FadeTexture = new Texture2D(GraphicsDevice, 1, 1);
					FadeTexture.SetData(new[] { Color.FromNonPremultiplied(8, 8, 8, 192) });
					NormalFont = loader.Load<SpriteFont>("menu\\fonts\\normal1");
				}

				// Carregamento do restante do menu
				BackgroundLayers = BackgroundLayers.OrderBy(bl => bl.Order).ToArray();
			    AnimatedBackgroundLayers =
			        BackgroundLayers.Where(bl => bl is BackgroundLayerAnimated).OrderBy(bl => bl.Order).ToArray();
				if (PopupPaths == null)
				{
					PopupPaths = new string[0];
				}

				foreach (var item in MenuPaths)
				{
					LoadScreen(loader, item, Menus);
				}
				
				if (MessageBoxPath == null || MessageBoxPath.Trim() == string.Empty)
				{
					MessageBoxPath = @"Menu\MessageBox.xml";
				}
				// The message box screen has to be loaded before the item lookups below, which
				// expect its items to be registered under fixed names.
				LoadScreen(loader, MessageBoxPath, PopUps);

				foreach (var item in PopupPaths)
				{
					LoadScreen(loader, item, PopUps);
				}
				messageBoxInfo = Displayables["infoIconMBox"] as ImageItem;
				messageBoxWarning = Displayables["warningIconMBox"] as ImageItem;
				messageBoxLabel = Displayables["labelMBox"] as Label;
				messageBoxButton1 = Displayables["buttonMBox1"] as Button;
				foreach (var item in BackgroundLayers)
				{
					item.LoadContent(loader, this);
				}
				// Every layout is expected to contain a list named listChangeResolution. It is
				// filled with the landscape display modes, deduplicated by size and sorted by
				// width and then height.
				var options = Displayables["listChangeResolution"] as AMenuItemList<string>;
				options.Options.Clear();
				var modes = SpriteBatch.GraphicsDevice.Adapter.SupportedDisplayModes
					.Where(dm => dm.Width > dm.Height)
					.OrderBy(dm => dm.Width)
					.ThenBy(dm => dm.Height)
					.Select(dm => new Point { X = dm.Width, Y = dm.Height });
				foreach (Point dmode in modes.Distinct())
				{
					options.Options.Add(string.Format("{0}x{1}", dmode.X, dmode.Y));
				}

				ContentLoaded = true;
				// The first loaded menu becomes the start screen. ActualMenu is cleared first, also
				// after a reload, so no slide animation runs and no old screen goes on the history.
				ActualMenu = null;
				NextMenu(Menus.Values.First().Name);
				TouchPanel.EnabledGestures = GestureType.Flick | GestureType.Tap | GestureType.DoubleTap;
			}
		}

		/// <summary>
		/// Carrega conteúdo de uma tela
		/// </summary>
		/// <param name="loader"></param>
		/// <param name="item"></param>
		private void LoadScreen(ContentManager loader, string item, Dictionary<string, Menu> dict)
		{
			Menu menu = Menu.DeserializeXML(item, this);
			menu.LoadContent(loader, this);
			// Menu names and item names must be unique across every loaded screen and pop-up,
			// because Add throws on a duplicate key.
			dict.Add(menu.Name, menu);
			foreach (AMenuItem m in menu.MenuItems)
			{
				Displayables.Add(m.Name, m);
			}
			foreach (ADisplayable m in menu.InactiveItems)
			{
				Displayables.Add(m.Name, m);
			}
		}

		public void Dispose()
		{
			foreach (Menu menu in Menus.Values)
			{
				menu.Dispose();
			}
			foreach (Menu pu in PopUps.Values)
			{
				pu.Dispose();
			}
			PopUps.Clear();
			Displayables.Clear();
			Menus.Clear();
			foreach (var item in BackgroundLayers)
			{
				item.Dispose();
			}
			FadeTexture.Dispose();
			ContentLoaded = false;
		}

		/// <summary>
		/// Obliterra os últimos inputs
		/// </summary>
		public void ResetInput()
		{
			BeginUpdate();
			FinalizeUpdate();
		}

		public bool HitTest(Keys key, int repeatCycles)
		{
			if (ActualKeyboardState.IsKeyDown(key))
			{
				// Edge-triggered: this fires once per press, then repeats only after more than
				// repeatCycles update cycles while the key is held. Any hit resets the shared counter,
				// so all keys and buttons share one repeat timer.
				if (!LastKeyboardState.IsKeyDown(key) || cycles > repeatCycles)
				{
					cycles = 0;
					return true;
				}
			}
			return false;
		}

		public bool HitTest(Buttons key, int repeatCycles)
		{
			if (ActualGamepadState.IsButtonDown(key))
			{
				if (!LastGamepadState.IsButtonDown(key) || cycles > repeatCycles)
				{
					cycles = 0;
					return true;
				}
			}
			return false;
		}

		public bool TapTest(Rectangle bounds)
		{
			foreach (var i in ActualGestureSamples)
			{
				if (i.GestureType == GestureType.Tap)
				{
					if (bounds.ContainsRounded(i.Position)) return true;
				}
			}
			return false;
		}

		public bool MouseUpTest(Rectangle bounds)
		{
			// A click counts only when the press was released this cycle and the cursor was inside
			// the bounds both before and after the release. Dragging out of the bounds cancels the
			// click.
			return LastMouseState.LeftButton == ButtonState.Pressed &&
			       ActualMouseState.LeftButton != ButtonState.Pressed &&
			       bounds.ContainsRounded(new Vector2(LastMouseState.X, LastMouseState.Y)) &&
			       bounds.ContainsRounded(new Vector2(ActualMouseState.X, ActualMouseState.Y));
		}

		public bool MouseDownTest(Rectangle bounds)
		{
			return ActualMouseState.LeftButton == ButtonState.Pressed &&
			       bounds.ContainsRounded(new Vector2(ActualMouseState.X, ActualMouseState.Y));
		}

		private void ReadTouchInput()
		{
			ActualTouches = TouchPanel.GetState();
			ActualGestureSamples = new List<GestureSample>(8);

			// Gestures are queued by the touch panel, so the whole queue is drained every cycle.
			// Gestures that are not read would pile up and fire late.
			while (TouchPanel.IsGestureAvailable)
			{
				ActualGestureSamples.Add(TouchPanel.ReadGesture());
			}
		}

		public void Update(GameTime gameTime)
		{
			BeginUpdate();

			// While a pop-up is shown, only the pop-up receives input and the screen behind it is
			// frozen. The input state is still shifted, so edge detection stays correct once the
			// pop-up closes.
			if (DisplayPopUp && PopUps.ContainsKey(ActivePopUp))
			{
				PopUps[ActivePopUp].Update(gameTime, this);
				cycles++;
				FinalizeUpdate();
				return;
			}

			if (next == null)
			{
				// Caso algo aconteça na movimentação não haverá menu 
				this[ActualMenu].Update(gameTime, this);

				foreach (var item in AnimatedBackgroundLayers)
				{
					item.Update(gameTime, this);
				}
				cycles++;
			}
			else
			{
				if (moveCycles < MoveCoefficient)
				{
					this[ActualMenu].Move(deltaMenu);
					next.Move(deltaMenu);

					foreach (var item in BackgroundLayers)
					{
						item.Update(gameTime, this);
					}
					moveCycles += 1;
				}
				else
				{
					moveCycles = 0;
					var delta = GraphicsDevice.Viewport.Width * MoveCoefficient;
					foreach (var item in BackgroundLayers)
					{
						item.Bounds.Offset(-next.Position.X, 0);
						if (item.Direction == 1)
						{
							item.Bounds = new Rectangle(0, item.Bounds.Y, item.Bounds.Width, item.Bounds.Height);
						}
						else
						{
							// Layers moving away are parked at the far offset they will travel
							// back from. For example, width 800, MoveCoefficient 20 and a layer
							// coefficient of 4 give x = -4000.
							item.Bounds = new Rectangle(-delta / item.MoveCoefficient, item.Bounds.Y, item.Bounds.Width, item.Bounds.Height);
						}
						item.Direction = item.Direction * -1;
					}

					this[ActualMenu].SetPosition(Point.Zero);
					next.SetPosition(Point.Zero);
					ActualMenu = next.Name;
					next = null;
					deltaDir*=-1;
				}
			}
			FinalizeUpdate();
		}

		private void BeginUpdate()
		{
			ActualKeyboardState = Keyboard.GetState();
			ActualGamepadState = GamePad.GetState(PlayerIndex.One);
			ActualMouseState = Mouse.GetState();
			ReadTouchInput();
		}

		private void FinalizeUpdate()
		{
			LastMouseState = ActualMouseState;
			LastGamepadState = ActualGamepadState;
			LastKeyboardState = ActualKeyboardState;
			LastGestureSamples = ActualGestureSamples;
			LastTouches = ActualTouches;
		}

		public void Draw(GameTime gt)
		{
			SpriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);
			Draw(SpriteBatch, Color.White);
			SpriteBatch.End();
		}

		public void Draw(SpriteBatch spriteBatch, Color tint)
		{
			foreach (var item in BackgroundLayers)
			{
				item.Draw(spriteBatch, tint);
			}
			this[ActualMenu].Draw(spriteBatch, tint);
			if (IsMoving)
			{
				next.Draw(spriteBatch, tint);
			}
			if (DisplayPopUp && ActivePopUp != null)
			{
				if (PopUps.ContainsKey(ActivePopUp))
				{
					spriteBatch.Draw(FadeTexture, spriteBatch.GraphicsDevice.Viewport.Bounds, tint);
					PopUps[ActivePopUp].Draw(spriteBatch, tint);
				}
			}
		}

		/// <summary>
		/// Atualiza o escalonamento
		/// </summary>
		private void Resized()
		{
			double relativeWidth = (GraphicsDevice.Viewport.Width / (double)oldDisplaySize.X);
			double relativeHeight = (GraphicsDevice.Viewport.Height / (double)oldDisplaySize.Y);
			ScaleX = GraphicsDevice.Viewport.Width / (float)BaseWidth;
			ScaleY = GraphicsDevice.Viewport.Height / (float)BaseHeight;

			// A zero ratio means the previous size was never recorded, so the layers keep their
			// geometry. The menus are still rescaled when either axis changes.
			if (relativeWidth != 1 && relativeWidth != 0)
			{
				foreach (var item in this.BackgroundLayers)
				{
					item.Resized(relativeWidth, relativeHeight, this);
				}
			}
			if (relativeWidth != 1 || relativeHeight != 1)
			{
				foreach (var screen in this.Menus.Values.Concat(this.PopUps.Values))
				{
					screen.Resized(relativeWidth, relativeHeight, this);
				}
			}
			SetOldSize();
		}

		public void Resizing(int width, int height)
		{
			// This has to run before the viewport takes the new size, because the ratio is
			// computed against the current viewport.
			double relativeWidth = (width / (double)GraphicsDevice.Viewport.Width);
			double relativeHeight = (height / (double)GraphicsDevice.Viewport.Height);
			ScaleX = width / (float)BaseWidth;
			ScaleY = height / (float)BaseHeight;

			if (relativeWidth != 1 && relativeWidth != 0)
			{
				foreach (var item in this.BackgroundLayers)
				{
					item.Resized(relativeWidth, relativeHeight, this);
				}
			}
			if (relativeWidth != 1 || relativeHeight != 1)
			{
				foreach (var screen in this.Menus.Values.Concat(this.PopUps.Values))
				{
					screen.Resized(relativeWidth, relativeHeight, this);
				}
			}
		}

		public void Back()
		{
			try
			{
				// Peek, not Pop: NextMenu pops the entry itself when the target equals the top of
				// the history, so the stack stays consistent.
				NextMenu(history.Peek().Name);
			}
			catch (Exception ex)
			{
				if (NavigationFailed != null)
				{
					NavigationFailed(null, ex);
				}
			}
		}

		/// <summary>
		/// Vai para a próxima tela
		/// </summary>
		public void NextMenu(string menuName)
		{
			// Throws on an unknown name before any state changes, which Back relies on to report
			// the failure through NavigationFailed.
			next = this.Menus[menuName];
			if (ActualMenu != null)
			{
				try
				{
					// A menu that was never navigated away from leaves the history empty, so Peek
					// throws; the catch then pushes the current menu instead of popping.
					this[ActualMenu].Deactivated();
					if (this.history.Peek() == next)
					{
						history.Pop();
					}
					else
					{
						history.Push(this[ActualMenu]);
					}
				}
				catch
				{
					history.Push(this[ActualMenu]);

				}
				// The incoming screen starts one viewport width off to the side opposite deltaDir,
				// and deltaMenu walks it in. With width 800, MoveCoefficient 20 and deltaDir -1,
				// it starts at x = 800 and moves -40 per cycle, arriving at 0 after 20 cycles.
				Point p = new Point(-1 * deltaDir * GraphicsDevice.Viewport.Width, 0);
				next.SetPosition(p);
				deltaMenu = new Point(deltaDir * GraphicsDevice.Viewport.Width / MoveCoefficient, 0);
				moveCycles = 0;
			}
			else
			{
				ActualMenu = next.Name;
				next = null;
			}
			this[menuName].Activated();
		}

		/// <summary>
		/// Limpa o histórico de telas visitadas
		/// </summary>
		public void ClearHistory()
		{
			history.Clear();
		}

		/// <summary>
		/// Fecha a aplicação
		/// </summary>
		public void Exit()
		{
			Game.Exit();
		}

		public void ReloadManager()
		{
			Dispose();
			LoadContent(loader);
			// After a reload the content is back at its base size, so the rescale is measured from
			// BaseWidth and BaseHeight to the current viewport.
			oldDisplaySize = new Point(BaseWidth, BaseHeight);
			Resized();
		}

		public void SetOldSize()
		{
			oldDisplaySize = new Point(GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height);
		}

		/// <summary>
		/// Carrega o menu a partir de um fluxo
		/// </summary>
		/// <returns></returns>
		public static MenuManager Load(Stream input, Game game, GraphicsDevice graphicsDevice, SpriteBatch spriteBatch, ContentManager loader)
		{
			XmlSerializer sxml = new XmlSerializer(typeof(MenuManager));
			MenuManager menu = sxml.Deserialize(input) as MenuManager;
			menu.Game = game;
			menu.GraphicsDevice = graphicsDevice;
			menu.SpriteBatch = spriteBatch;
			menu.SetOldSize();
			menu.LoadContent(loader);
			return menu;
		}

		/// <summary>
		/// Carrega o menu a partir de um arquivo
		/// </summary>
		/// <param name="filename">Nome do arquivo</param>
		/// <returns></returns>
		public static MenuManager Load(string filename, Game game, GraphicsDevice graphicsDevice, SpriteBatch spriteBatch, ContentManager loader)
		{
			using (var input = TitleContainer.OpenStream(filename))
			{
				return Load(input, game, graphicsDevice, spriteBatch, loader);
			}
		}

		/// <summary>
		/// Define o menu
		/// Não executa os eventos de entrada e saída do menu
		/// </summary>
		/// <param name="name">Nome do menu</param>
		/// <param name="clearHist">Limpa o histórico?</param>
		public void SetMenu(string name, bool clearHist)
		{
			this[ActualMenu].Deactivated();
			ActualMenu = name;
			this[ActualMenu].Activated();
			this[ActualMenu].SetPosition(Point.Zero);
			if (clearHist) history.Clear();
		}
		/// <summary>
		/// Define o menu
		/// Não executa os eventos de entrada e saída do menu
		/// </summary>
		/// <param name="name">Nome do menu</param>
		public void SetMenu(string name)
		{
			SetMenu(name, true);
		}
		/// <summary>
		/// Pega o menu por seu nome
		/// </summary>
		/// <param name="menuName"></param>
		/// <returns></returns>
		[XmlIgnore]
		public Menu this[string menuName]
		{
			get
			{
				return Menus[menuName];
			}
		}

		/// <summary>
		/// Salva tudo
		/// </summary>
		/// <param name="folder"></param>
		public void SaveEverithing(string folder)
		{
			var relativeFolder = ContentPathEditor.StripContentFolderPath(folder);
			// Paths are stored relative to the content folder, because that is how LoadScreen
			// resolves them on the next load.
			MenuPaths = Menus.Values.Select(itm => Path.Combine(relativeFolder, itm.Name + ".xml")).ToArray();
			// The message box is left out: LoadContent always reads it from MessageBoxPath.
			var popups = PopUps.Values.Where(itm => itm.Name != "MessageBox").ToList();
			PopupPaths = popups.Select(itm => Path.Combine(relativeFolder, itm.Name + ".xml"))
				.ToArray();
			foreach (var item in Menus.Values.Concat(popups))
			{
				item.SerializeXML(folder);
			}
			using (FileStream fs = new FileStream(Path.Combine(folder, "MenuManager.xml"), FileMode.Create, FileAccess.Write))
			{
				XmlSerializer sxml = new XmlSerializer(GetType());
				sxml.Serialize(fs, this);
			}
		}

		/// <summary>
		/// Esconde o popup ativo
		/// </summary>
		public void HidePopup()
		{
			bool lastDisplayPopUp = DisplayPopUp;
			// The flag is cleared before the event is raised, so a handler can open another pop-up
			// without having it hidden again. The event only fires if a pop-up was actually
			// visible.
			DisplayPopUp = false;
			// Nota: O evento deve estar no fim do método
			if (lastDisplayPopUp && PopUpHidden != null)
			{
				PopUpHidden(ActivePopUp);
			}
		}

		public void ShowPopup(string popupName)
		{
			ActivePopUp = popupName;
			DisplayPopUp = true;
		}

		/// <summary>
		/// Mostra uma janela de menssagem simples
		/// </summary>
		/// <param name="text"></param>
		/// <param name="warning"></param>
		public void ShowMessageBox(string text, bool warning)
		{
			messageBoxButton1.Visible = true;
			messageBoxLabel.Text = text;
			messageBoxInfo.Visible = !warning;
			messageBoxWarning.Visible = warning;
			ShowPopup("MessageBox");
		}
		/// <summary>
		/// Exibe uma janela de mensagem modal
		/// </summary>
		/// <param name="text"></param>
		/// <param name="warning"></param>
		public void ShowModalMessageBox(string text, bool warning)
		{
			ShowMessageBox(text, warning);
			// The button is hidden after ShowMessageBox makes it visible, so the user cannot close
			// this box; only code calling HidePopup can dismiss it.
			messageBoxButton1.Visible = false;
		}
	}
}
