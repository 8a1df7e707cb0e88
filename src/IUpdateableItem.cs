/*
 * Menu item updated with game time and the menu manager.
 */
using Microsoft.Xna.Framework;

namespace BrariTro.TextureMenu
{
	public interface IUpdateableItem
	{
		void Update(GameTime gt, MenuManager mm);
	}
}
