/*
 * A Sprite subtype that passes its texture name on to Sprite and adds no behaviour of its own.
 */
using System;
using Torvolia.Quizocalypse.Animation;

namespace Torvolia.Quizocalypse.Graphics
{
    public class AnimatableSprite : Sprite
    {

        #region Constructor

        public AnimatableSprite(String Texture)
            : base(Texture)
        {

        }

        #endregion Constructor
    }
}
