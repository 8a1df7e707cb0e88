/*
 * Shows a scrollable list of strings as fixed-height rows inside an inset content area. A row is
 * picked by a mouse release or a tap on it, or by relative moves through TraverseItems.
 * firstVisible and visibleCount form the scroll window that Update, Draw and TraverseItems share,
 * and ResetBounds recomputes it with contentBounds on resize, move and content load. Each
 * selection change plays the optional sound and, unless IgnoreParam is set, copies the selected
 * string into the action's parameter.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using BrariTro.TextureMenu.Configuration;
using BrariTro.Episode1.Levels;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.ComponentModel;


namespace BrariTro.TextureMenu
{
    [Serializable]
    public class ListView : AMenuItemList<String>
    {

        [XmlElement]
        public int ItemHeight { get; set; }



        [Editor(typeof(ColorEditor), typeof(UITypeEditor))]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [XmlElement]
        [Category("Colors")]
        public Color BackgroundColor { get; set; }

      
        [Editor(typeof(ContentPathEditor), typeof(UITypeEditor))]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [XmlAttribute]
        [Category("Path")]
        public String FontPath { get; set; }

        protected Rectangle contentBounds;

        public override void Resized(double ratioX, double ratioY, MenuManager mm)
        {
            base.Resized(ratioX, ratioY, mm);
            // Rows scale with the vertical ratio only, truncated to whole pixels (25 * 0.9 = 22.5
            // becomes 22); this must happen before ResetBounds, which divides by ItemHeight.
            ItemHeight = (int)(ItemHeight * ratioY);
            ResetBounds();
        }

        private void ResetBounds()
        {
            contentBounds = new Rectangle(Bounds.X + offset.X, Bounds.Y + offset.Y, Bounds.Width - 2 * offset.X, Bounds.Height - 2 * offset.Y);
            // Integer division drops a partial row: a content height of 100 with rows of 30 gives
            // 3 visible rows.
            visibleCount = contentBounds.Height / ItemHeight;
        }
        public override void Move(Point delta)
        {
            base.Move(delta);
            ResetBounds();
        }
        public override void Update(GameTime gt, MenuManager mm)
        {
            for (int i = firstVisible; i < firstVisible + visibleCount && i < Options.Count; i++)
            {
                // Each row rectangle matches the one Draw uses, so a hit on row i maps to option
                // i.
                var b = new Rectangle(contentBounds.X, contentBounds.Y + ((i - firstVisible) * ItemHeight), contentBounds.Width, ItemHeight);
                if (mm.MouseUpTest(b) || mm.TapTest(b))
                {
                    // The hit becomes a relative move, so scrolling, sound and the action
                    // parameter are handled the same way as other moves; returning skips
                    // base.Update for this frame.
                    TraverseItems(i - SelectedIndex); return;
                }
            }
            base.Update(gt, mm);
        }
        [NonSerialized]
        Texture2D backgroundTexture;
        [NonSerialized]
        Texture2D selection;
        /// <summary>
        /// Index of the option shown in the top row.
        /// </summary>
        int firstVisible;
        /// <summary>
        /// Number of whole rows that fit in contentBounds, set by ResetBounds.
        /// </summary>
        int visibleCount;

        [NonSerialized]
        SpriteFont font;
        public override void Draw(SpriteBatch spriteBatch, Color tint)
        {

            if (IsSelected)
            {
                MenuHelper.DrawBorder(spriteBatch, Bounds, Owner.SelectedItemBackground, 5);
            }
            spriteBatch.Draw(backgroundTexture, Bounds, tint);
            var rowPosition = new Vector2(contentBounds.X, contentBounds.Y);
            for (int i = firstVisible; i < firstVisible + visibleCount && i < Options.Count; i++)
            {
                if (i == SelectedIndex)
                {
                    spriteBatch.Draw(selection, new Rectangle((int)rowPosition.X, (int)rowPosition.Y, contentBounds.Width, ItemHeight), tint);
                }
                // Text size follows MenuManager.ScaleY, while the row step is ItemHeight, which
                // Resized scales on its own.
                spriteBatch.DrawString(font, Options[i], rowPosition, TextColor, 0f, Vector2.Zero, (float)MenuManager.ScaleY, SpriteEffects.None, 0f);
                rowPosition.Y += ItemHeight;
            }

        }

        public override void LoadContent(ContentManager loader, MenuManager mm)
        {
            if (!ContentLoaded)
            {
                ResetBounds();
                ContentLoaded = true;
                // The textures are created only when absent; Dispose sets them to null, so a later
                // load builds them again.
                if (backgroundTexture == null)
                {
                    backgroundTexture = MenuHelper.CreateFillTexture(this.BackgroundColor, mm);
                    selection = MenuHelper.CreateFillTexture(SelectionColor, mm);
                }
                font = MenuHelper.LoadFontOrDefault(loader, FontPath, mm);
            }
        }

        public override void Dispose()
        {
            if (ContentLoaded)
            {

                // Both textures are created and released together, so checking selection covers
                // both.
                if (selection != null)
                {
                    selection.Dispose();
                    backgroundTexture.Dispose();
                    selection = null;
                    backgroundTexture = null;
                }
                ContentLoaded = false;
            }
        }

        public override void TraverseItems(int selectionMove)
        {
            // With no options there is nothing to select, and no sound is played.
            if (Options == null || Options.Count == 0)
                return;
            if (selectionMove > 0)
            {

                if ((selectionMove + SelectedIndex) < Options.Count)
                {
                    SelectedIndex += selectionMove;
                    // A move past the bottom row scrolls the window by the same amount: with
                    // firstVisible 0, visibleCount 5, SelectedIndex 4 and a move of 1,
                    // SelectedIndex becomes 5 and firstVisible becomes 1.
                    if (SelectedIndex > (firstVisible + visibleCount - 1))
                    {
                        firstVisible += selectionMove;

                    }
                }
                else
                {

                    // An overshoot clamps to the last option and scrolls so it sits in the bottom
                    // row, or to the top if every option fits: 12 options with 5 visible give
                    // firstVisible 7.
                    SelectedIndex = Options.Count - 1;
                    firstVisible = (Options.Count - visibleCount >= 0) ? (Options.Count - visibleCount) : 0;
                }


                // The sound and parameter update also run when a clamped move leaves the selection
                // where it was.
                SoundAndAction();
            }
            if (selectionMove < 0)
            {
                if (!((selectionMove + SelectedIndex) < 0))
                {
                    SelectedIndex += selectionMove;
                    if (SelectedIndex < firstVisible)
                    {
                        firstVisible += selectionMove;

                    }
                }
                else
                {


                    // An overshoot above the first option resets both the selection and the scroll
                    // window to the top.
                    SelectedIndex = 0;
                    firstVisible = 0;
                }
                SoundAndAction();
            }
        }
        private void SoundAndAction()
        {
            if (SelectionSound != null)
            {
                SelectionSound.Play();
            }
            // The count check keeps the index valid, and IgnoreParam leaves the action's parameter
            // unchanged.
            if (Action != null && !IgnoreParam && Options.Count > 0)
            {
                Action.Param = Options[SelectedIndex];
            }
        }
    }
}
