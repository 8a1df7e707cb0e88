/*
 * Saves a collection of model presets to an XML file, loads it back through a content manager and
 * checks lookups by name and by index, preview and mesh textures, a texture that fails to load, a
 * preset without a preview and an unknown name. It ends by disposing a preset and loading it again
 * through the same content manager.
 */
using System;
using System.IO;
using BrariTro.Episode1.Configuration;
using Microsoft.Xna.Framework;
using Xunit;

namespace TextureMenu.Tests
{
	public class ModelCollectorTests
	{
		[Fact]
		public void SavedPresetsLoadBackWithTheirContent()
		{
			var hero = new ModelPreset { ModelName = "hero", Param = "h", PreviewPath = "menu\\icon_info", PresetType = ModelPresetType.Character };
			hero.Textures.Add(new TextureItem { MeshId = "body", Path = "menu\\checkbox_checked" });
			// This path doesn't resolve to content, giving the load a texture that fails.
			hero.Textures.Add(new TextureItem { MeshId = "hat", Path = "menu\\missing" });
			var collector = new ModelCollector { hero, new ModelPreset { ModelName = "level", PresetType = ModelPresetType.Level } };
			string file = Path.GetTempFileName();
			collector.SaveXML(file);

			var content = new Game().Content;
			var loaded = ModelCollector.Load(content, null, file);
			Assert.Equal(2, loaded.Count);
			Assert.Equal(ModelPresetType.Character, loaded["hero"].PresetType);
			// The preview and mesh textures are loaded at their sizes, 32 and 16 pixels wide.
			Assert.Equal(32, loaded["hero"].Preview.Width);
			Assert.Equal(16, loaded["hero"]["body"].Texture.Width);
			// Looking up by mesh id and by index 0 returns the same texture item, the first one
			// added.
			Assert.Same(loaded["hero"]["body"], loaded["hero"][0]);
			// A texture that fails to load is skipped and stays unloaded.
			Assert.False(loaded["hero"]["hat"].ContentLoaded);
			// A preset without PreviewPath has no preview.
			Assert.Null(loaded["level"].Preview);
			Assert.Throws<InvalidOperationException>(() => loaded["nobody"]);
			// Deserialize reads the presets without loading content and keeps their Param.
			Assert.Equal("h", ModelCollector.Deserialize(file)["hero"].Param);
			// Disposed and loaded again through the same content manager, the preset keeps usable textures.
			loaded["hero"].Dispose();
			loaded["hero"].LoadContent(content, null);
			Assert.False(loaded["hero"].Preview.IsDisposed);
			Assert.False(loaded["hero"]["body"].Texture.IsDisposed);
		}
	}
}
