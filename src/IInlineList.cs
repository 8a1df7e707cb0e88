/*
 * Inline-list contract: arrow image path and bounds, plus a settings-applied notification.
 */
using Microsoft.Xna.Framework;

namespace BrariTro.TextureMenu
{
	public interface IInlineList
	{
		Rectangle ArrowBounds { get; set; }
		string ArrowPath { get; set; }
		void SettingsApplied();
	}
}
