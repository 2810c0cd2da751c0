/*
 * Makes an element flicker by randomly mirroring it on each axis and turning it a quarter turn on
 * every Animate call. It is a looping 0.1-second animator that starts playing as soon as it is
 * constructed.
 */
using System;

using Microsoft.Xna.Framework;

namespace Torvolia.Quizocalypse.Animation
{
    public class RandomFlip : ElementAnimator
    {
        Random _Rand = new Random();

        static readonly float fPI = Convert.ToSingle(Math.PI);

        public RandomFlip()
            : base(0.1f)
        {
            IsLooped = true;
            Play();
        }

        public override void Animate(GameTime time)
        {
            base.Animate(time);
            Change();
        }

        public void Change()
        {
            if (_Rand.Next(2) == 1)
            {
                Element.LocalScale = new Vector2(Element.LocalScale.X * -1, Element.LocalScale.Y);
            }

            if (_Rand.Next(2) == 1)
            {
                Element.LocalScale = new Vector2(Element.LocalScale.X, Element.LocalScale.Y * -1);
            }

            if (_Rand.Next(2) == 1)
            {
                Element.LocalRotation += fPI / 2f;
                // Keeps rotation from growing without bound: starting at pi, a further quarter
                // turn gives 1.5 pi, which drops back to 0.5 pi.
                if (Element.LocalRotation > fPI)
                {
                    Element.LocalRotation -= fPI;
                }
            }
        }
    }
}
