/*
 * Draws one texture using the world transform of its base element. The texture either comes from a
 * content path loaded in LoadContent or is assigned directly through Texture2D, as the character
 * animations do on each frame change. ContentLoaded records whether a texture is ready, and Draw
 * skips the sprite until it is.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Torvolia.Quizocalypse.Utility;

namespace Torvolia.Quizocalypse.Graphics
{
    public class Sprite : SpriteBatchElement
    {
        #region Fields

        private String _Texture;

        private Texture2D _Texture2D;

        private Microsoft.Xna.Framework.Rectangle _SourceRec;

        #endregion Fields

        #region Props

        public string Texture
        {
            get
            {
                return _Texture;
            }
            set
            {
                // Assigning the same path does nothing; a new path drops the loaded texture so the
                // next LoadContent loads it.
                if (_Texture == value)
                    return;
                _Texture = value;
                ContentLoaded = false;
                _Texture2D = null;
            }
        }

        public Texture2D Texture2D
        {
            get
            {
                return _Texture2D;
            }
            set
            {
                _Texture2D = value;
                // The source rectangle is recomputed for each new texture, and assigning a texture
                // marks the sprite as loaded.
                _SourceRec = Extension.GetSourceRectangle(_Texture2D);
                ContentLoaded = true;
            }
        }

        #endregion Props

        #region Constructor

        public Sprite()
        {
            // A white tint leaves the texture colours unchanged.
            LocalColor = Microsoft.Xna.Framework.Graphics.Color.White;
        }

        public Sprite(String Texture)
        {
            this.Texture = Texture;
            LocalColor = Microsoft.Xna.Framework.Graphics.Color.White;
        }

        #endregion Constructors

        #region Baseclass impl

        public override void LoadContent(Microsoft.Xna.Framework.Content.ContentManager cm, Microsoft.Xna.Framework.Graphics.GraphicsDevice gd)
        {
            base.LoadContent(cm, gd);
            // Loads only when nothing is assigned yet and a non-empty path exists, so a directly
            // assigned texture is kept.
            if (null == Texture2D && null != Texture && "" != Texture)
            {
                Texture2D = cm.Load<Texture2D>(Texture);
            }
            else if (null == Texture2D)
            {
                // With neither texture nor path the sprite stays hidden.
                ContentLoaded = false;
            }
        }

        override public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch sp)
        {
            if (!ContentLoaded)
                return;
            base.Draw(sp);
            // DrawOrder is passed as the layer depth.
            sp.Draw(Texture2D, WorldPosition, _SourceRec, WorldColor, WorldRotation, WorldPivot, WorldScale, SpriteEffects.None, DrawOrder);
        }
        #endregion Baseclass impl

        public override string ToString()
        {
            return String.Format("Sprite {0}", Texture);
        }
    }
}
