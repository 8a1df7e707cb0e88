/*
 * Disposable content holder that loads through a content manager and records loading.
 */
using System;
using Microsoft.Xna.Framework.Content;

namespace BrariTro.TextureMenu
{
	public interface ILoadable : IDisposable
	{
		void LoadContent(ContentManager loader, MenuManager mm);

		bool ContentLoaded { get; set; }
	}
}
