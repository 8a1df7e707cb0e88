// Stand-in for the XNA Framework (Microsoft.Xna.Framework.Content and TitleContainer): content is read
// from plain files instead of compiled .xnb assets.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
	public static class TitleContainer
	{
		/// <summary>
		/// Opens a file relative to the program's folder; a '\' in the name separates folders.
		/// </summary>
		public static Stream OpenStream(string name)
		{
			return File.OpenRead(Resolve(name));
		}

		internal static string Resolve(string name)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name.Replace('\\', Path.DirectorySeparatorChar));
		}
	}
}

namespace Microsoft.Xna.Framework.Content
{
	public class ContentManager
	{
		public ContentManager(string rootDirectory)
		{
			RootDirectory = rootDirectory;
		}

		public string RootDirectory { get; set; }

		private readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

		/// <summary>
		/// Reads an asset under RootDirectory: a Texture2D from a .png, a SpriteFont from a .spritefont
		/// description, a SoundEffect from a .wav. A missing file throws. As in XNA, an asset is read
		/// once and the same object is handed to every later load of its name.
		/// </summary>
		public T Load<T>(string assetName)
		{
			object asset;
			if (loaded.TryGetValue(assetName, out asset))
				return (T)asset;
			string path = TitleContainer.Resolve(Path.Combine(RootDirectory, assetName));
			if (typeof(T) == typeof(Texture2D))
			{
				Texture2D texture = Texture2D.FromPng(path + ".png");
				texture.Name = assetName;
				asset = texture;
			}
			else if (typeof(T) == typeof(SpriteFont))
				asset = SpriteFont.FromDescription(path + ".spritefont");
			else if (typeof(T) == typeof(SoundEffect))
				asset = SoundEffect.FromWave(path + ".wav", assetName);
			else
				throw new NotSupportedException(typeof(T).Name);
			loaded[assetName] = asset;
			return (T)asset;
		}
	}
}
