/*
 * Draws a menu entry as one of two textures, picked by whether it is selected. Only the texture
 * paths are serialized to XML, so LoadContent must run after deserialization and before Draw. The
 * ContentLoaded flag keeps loading to once until Dispose clears it.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BrariTro.TextureMenu
{
    [Serializable]
    [XmlInclude(typeof(MenuItemAction))]
    public class MenuItem : AMenuItem
    {
        [NonSerialized]
        [XmlIgnore]
        Texture2D Texture;

        [NonSerialized]
        [XmlIgnore]
        public Texture2D HightlightTexture;

        string texturePath;
        [XmlElement]
        public string TexturePath { get { return texturePath; } set { texturePath = value; } }
        string highlightTexturePath;
        [XmlElement]
        public string HightlightTexturePath { get { return highlightTexturePath; } set { highlightTexturePath = value; } }

        public override void  LoadContent(ContentManager loader, MenuManager mm)
        {
            if (!ContentLoaded)
            {
                Texture = loader.Load<Texture2D>(TexturePath);
                // A null, blank or repeated highlight path reuses the normal texture, so a
                // selected item still draws something and no second load happens.
                if (HightlightTexturePath == null || HightlightTexturePath.Trim() == string.Empty || HightlightTexturePath == TexturePath)
                {
                    HightlightTexture = Texture;
                }
                else
                {
                    HightlightTexture = loader.Load<Texture2D>(HightlightTexturePath);
                }

                ContentLoaded = true;
            }
        }

        public override void  Dispose()
        {
            // The textures come from the content manager, which hands them to every load, so they
            // are only let go.
            ContentLoaded = false;
            Texture = null;
            HightlightTexture = null;
        }

        /// <summary>
        /// The chosen texture is stretched to fill Bounds; after Dispose both textures are null
        /// until LoadContent runs again.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, Color tint)
        {
            if (IsSelected)
            {
                spriteBatch.Draw(HightlightTexture, Bounds, tint);
            }
            else
            {
                spriteBatch.Draw(Texture, Bounds, tint);
            }
        }
    }
}
