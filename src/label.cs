/*
 * Draws a text string within its bounds, optionally over a solid background fill, using font,
 * alignment and colors from serialized properties that a designer can edit. LoadContent must run
 * before Draw, because it creates the font and the fill texture that Draw uses. Dispose frees the
 * fill texture and clears ContentLoaded, so a later LoadContent builds the content again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;
using BrariTro.Episode1.Levels;
using BrariTro.TextureMenu.Configuration;
using System.ComponentModel;
using System.Drawing.Design;
using Microsoft.Xna.Framework.Content;

namespace BrariTro.TextureMenu
{
    [Serializable]
    public class Label : ADisplayable
    {
        [NonSerialized]
        SpriteFont font;
        
        [NonSerialized]
        Texture2D texture;

        [XmlAttribute]
        [Category("Path")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Editor(typeof(ContentPathEditor), typeof(UITypeEditor))]
        public string FontPath { get; set; }

        [XmlAttribute]
        [Category("Design")]
        public bool DrawBackground { get; set; }

        [XmlAttribute]
        [Category("Design")]
        public TextAlignment Alignment { get; set; }

        [XmlElement]
        [Category("Content")]
        public string Text { get; set; }
       

        [XmlElement]
        [Category("Colors")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Editor(typeof(ColorEditor), typeof(UITypeEditor))]
        public Color TextColor { get; set; }

        [XmlElement]
        [Editor(typeof(ColorEditor), typeof(UITypeEditor))]
        [Category("Colors")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public Color Background { get; set; }


        /// <summary>
        /// XML serialization needs a public parameterless constructor to recreate the label.
        /// </summary>
        public Label() { }
       
        public override void LoadContent(ContentManager loader, MenuManager mm)
        {
            if (!ContentLoaded)
            {
                font = MenuHelper.LoadFontOrDefault(loader, FontPath, mm);
                // The fill is built from Background only at load time, so a later change to
                // Background shows only after Dispose and a fresh LoadContent.
                texture = MenuHelper.CreateFillTexture(Background, mm.GraphicsDevice);

                ContentLoaded = true;
            }
        }

        public override void Dispose()
        {
            if (ContentLoaded)
            {
                // Only the generated fill texture is released here; the font is not disposed.
                texture.Dispose();
            }
            ContentLoaded = false;
        }
    

        public override void Draw(SpriteBatch spriteBatch,Color tint)
        {
            if (DrawBackground)
            {
                spriteBatch.Draw(texture, Bounds, tint);
                
            }
            // The text is drawn on every call, whether or not DrawBackground is set.
            MenuHelper.DrawText(spriteBatch, font, Text, TextColor, Bounds, Alignment,Resizable);
        }

   
    }
}
