/*
 * Fills the view with a burst of 100 stamp sprites. The constructor pairs each sprite with its own
 * GoreStampAnim. Play scatters every sprite to a random position, gives it a random final scale
 * and starts its animation, which fades and grows the stamp in, holds it, then fades and shrinks
 * it out.
 */
using System;
using System.Collections.Generic;

using Torvolia.Quizocalypse.Graphics;
using Torvolia.Quizocalypse.Animation;

using Microsoft.Xna.Framework;

namespace Torvolia.Quizocalypse.Gameplay
{
    public class GoreStamp : ScreenElement
    {
        Random r = new Random();

        List<GoreStampAnim> _Anims = new List<GoreStampAnim>();

        public GoreStamp()
        {
            for (int i = 0; i < 100; i++)
            {
                Sprite stamp = new Sprite("Textures/Quiz/GoreStamp");
                stamp.LocalPivot = new Vector2(256);
                // Draw orders run 0, 0.01, up to 0.99, giving each stamp a fixed place in the
                // stack.
                stamp.DrawOrder = i * 0.01f;

                GoreStampAnim ani = new GoreStampAnim();
                ani.Element = stamp;
                ani.LenghtInSec = 1f;
                ani.FinalScale = 3f;

                Add(stamp);
                _Anims.Add(ani);
            }
        }

        public void Play()
        {
            foreach(GoreStampAnim a in _Anims)
            {
                // Next's upper bound is exclusive, so X falls in -300..1579 and Y in -300..1019.
                a.Element.LocalPosition = new Vector2(
                    r.Next(0, 1880) - 300,
                    r.Next(0, 1320) - 300);

                // Next(7, 13) yields 7 to 12, giving scales 0.7 to 1.2; this replaces the 3 set in
                // the constructor before any stamp plays.
                a.FinalScale = r.Next(7, 13) * 0.1f;

                a.Play();
            }
        }
    }

    public class GoreStampAnim : Animation.AnimationBase
    {
        public Sprite Element { get; set; }
        public float FinalScale { get; set; }

        Curve _AlphaCurve = new Curve();

        public GoreStampAnim()
        {
            // The curve is 0 at both ends and 1 from 0.1 to 0.9, so alpha ramps up over the first
            // tenth of the run and down over the last tenth.
            _AlphaCurve.Keys.Add(new CurveKey(0f, 0f));
            _AlphaCurve.Keys.Add(new CurveKey(1f, 0f));
            _AlphaCurve.Keys.Add(new CurveKey(0.1f, 1f));
            _AlphaCurve.Keys.Add(new CurveKey(0.9f, 1f));

            _AlphaCurve.ComputeTangents(CurveTangent.Linear);
        }

        public override void Animate(GameTime time)
        {
            base.Animate(time);

            float alpha = _AlphaCurve.Evaluate(CurrentTime);

            // Convert.ToByte throws above 255, so alpha is capped at 1 before it is scaled.
            if (alpha > 1)
            {
                alpha = 1;
            }

            Element.LocalAlpha = Convert.ToByte(255 * alpha);
            
            // Scale follows alpha, so halfway up the ramp, at 0.05 of the run with FinalScale 1.0,
            // the sprite is both half size and half transparent.
            Element.LocalScale = new Vector2(alpha) * FinalScale;
        }
    }
}
