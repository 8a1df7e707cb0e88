using BrariTro.TextureMenu;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MenuDemo
{
	/// <summary>
	/// The host's part: loads the layout once, then updates and draws the menus every frame.
	/// </summary>
	public class MenuDemoGame : Game
	{
		private SpriteBatch spriteBatch;
		private MenuManager menu;

		protected override void LoadContent()
		{
			spriteBatch = new SpriteBatch(GraphicsDevice);
			menu = MenuManager.Load("Menu\\MenuManager.xml", this, GraphicsDevice, spriteBatch, Content);
		}

		protected override void Update(GameTime gameTime)
		{
			menu.Update(gameTime);
		}

		protected override void Draw(GameTime gameTime)
		{
			menu.Draw(gameTime);
		}

		public static void Main()
		{
			using (var game = new MenuDemoGame())
				game.Run();
		}
	}
}
