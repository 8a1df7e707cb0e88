/*
 * Horizontal text placement: left, centered or right.
 */
using System;

namespace BrariTro.TextureMenu
{
	[Serializable]
	public enum TextAlignment { Left, Center, Right }
}
