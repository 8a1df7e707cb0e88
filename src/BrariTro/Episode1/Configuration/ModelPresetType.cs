/*
 * Enumerates four preset kinds: character, level, any model and any texture.
 */
using System.Xml.Serialization;
using BrariTro.Episode1.Levels;

namespace BrariTro.Episode1.Configuration
{
	public enum ModelPresetType
	{
		Character,
		Level,
		AnyModel,
		AnyTexture
	}
}
