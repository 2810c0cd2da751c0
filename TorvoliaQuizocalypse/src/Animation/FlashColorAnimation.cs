using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace Torvolia.Quizocalypse.Animation
{
    /// <summary>
    /// Flashes an element's color toward FleshColor and back along a curve that rises 0 to 1 and
    /// falls back over normalized time.
    /// </summary>
    public class FlashColorAnimation : ElementAnimator
    {

        private Color _ElementColor;

        public Curve AnimationCurve { get; set; }
        
        public Color FleshColor { get; set; }

        
        public FlashColorAnimation(float Time)
            : base(Time)
        {
            AnimationCurve = new Curve();
            AnimationCurve.Keys.Add(new CurveKey(0.0f, 0.0f));
            AnimationCurve.Keys.Add(new CurveKey(0.5f, 1.0f));
            AnimationCurve.Keys.Add(new CurveKey(1.0f, 0.0f));

            AnimationCurve.ComputeTangents(CurveTangent.Smooth);
            
        }

        public override void Play()
        {
            if (Element != null && !Active)
            {
                // The starting color is captured at play time so the flash returns to it, and not
                // to a color left over from an earlier flash; a flash still running keeps it.
                _ElementColor = Element.LocalColor;
            }
            base.Play();
        }


        public override void Animate(GameTime time)
        {
            base.Animate(time);

            if (Element == null)
            {
                return;
            }

            // At the curve's ends the weight is 0, so the element ends on its captured color.
            Element.LocalColor = Color.Lerp(_ElementColor, FleshColor,
                    AnimationCurve.Evaluate(this.CurrentTime));
            
        }

    }
}
