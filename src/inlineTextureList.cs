/*
 * Draws the selected model preset's preview texture inside the item's bounds, inset by offset on
 * every side, with each preset's content loaded before the base item's own and the inset rescaled
 * whenever the menu is resized.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using BrariTro.Episode1.Configuration;
using BrariTro.Util;

namespace BrariTro.TextureMenu
{
    [Serializable]
    public class InlineTextureList : InlineList<ModelPreset>
    {

        public override void LoadContent(ContentManager loader, MenuManager mm)
        {
            // The presets' previews are loaded before base marks the item as loaded, because base
            // sets ContentLoaded.
            if (!ContentLoaded && HasValues)
                Options.ForEach(preset => preset.LoadContent(loader, mm));
            base.LoadContent(loader, mm);
        }

        internal override void DrawItem(SpriteBatch spriteBatch, Color tint)
        {
            if (HasValues)
            {
                // The preview rectangle shrinks by offset on each side: with Bounds at (10,10)
                // sized 200x100 and offset (5,5), it is drawn at (15,15) sized 190x90.
                var pBounds = new Rectangle(Bounds.X + offset.X, Bounds.Y + offset.Y, Bounds.Width - 2 * offset.X, Bounds.Height - 2 * offset.Y);
                spriteBatch.Draw(SelectedValue.Preview, pBounds, tint);
            }
        }
        public override void Resized(double ratioX, double ratioY, MenuManager mm)
        {
            base.Resized(ratioX, ratioY, mm);
            // Scaling the inset by the same ratios as the bounds keeps the preview's margin in
            // proportion after a resize.
            offset = offset.Scale(ratioX, ratioY);
        }
    }
}
