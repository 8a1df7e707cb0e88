/*
 * Loadable, named menu element that draws with a tint, rescales by X and Y ratios and moves by an
 * offset.
 */
using Microsoft.Xna.Framework.Graphics;
using BrariTro.TextureMenu;
using Microsoft.Xna.Framework;

namespace BrariTro.TextureMenu
{
	public interface IDisplayable : ILoadable
	{
		string Name { get; set; }
		void Draw(SpriteBatch spriteBatch, Color tint);
		void Resized(double ratioX, double ratioY, MenuManager mm);
		void Move(Point delta);
	}
}
