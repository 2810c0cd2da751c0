/*
 * Shrinks an element from an enlarged scale down to TargetScale, like a stamp landing, with an
 * optional sound. Play sets the starting scale to 1 + 3 = 4 on each axis; Animate then uses
 * TargetScale + 3 * (1 - CurrentTime), so with the default target of 1 the scale falls from 4 to 1
 * as CurrentTime goes from 0 to 1.
 */
using Torvolia.Quizocalypse.Graphics;
using Microsoft.Xna.Framework;

namespace Torvolia.Quizocalypse.Animation
{
    public class StampAnimation : ElementAnimator
    {
        static readonly Vector2 MaxScale = new Vector2(3f, 3f);
        public Vector2 TargetScale { get; set; }

        public string SoundName = "fx_stamp";
        public bool PlaySound = true;

        public StampAnimation(float Time)
            : base(Time)
        {
            TargetScale = Vector2.One;
        }

        public override void Animate(GameTime time)
        {
            base.Animate(time);

            Element.LocalScale = TargetScale + MaxScale * (1-CurrentTime);
        }

        public override void Play()
        {
            if (!Active && Element.Enabled)
            {
                Element.LocalScale = Vector2.One + MaxScale;

                if (PlaySound)
                {
                    Quizocalypse.Instance.SoundManager.Play(SoundName);
                }
            }
            
            base.Play();
        }
    }
}
