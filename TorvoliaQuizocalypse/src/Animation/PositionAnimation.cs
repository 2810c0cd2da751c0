/*
 * Moves an element in a straight line from From to To, with progress shaped by AnimationCurve. The
 * base ElementAnimator advances CurrentTime, Animate reads the curve at that time and places the
 * element, and Reset snaps the element to To when IsReverse is set and to From otherwise. Play
 * plays SoundName before calling the base Play, but only when the animation is not active and the
 * element is enabled.
 */
using System.Collections.Generic;

using Torvolia.Quizocalypse.Graphics;

using Microsoft.Xna.Framework;

namespace Torvolia.Quizocalypse.Animation
{
    public class PositionAnimation : ElementAnimator
    {
        public Vector2 From;
        public Vector2 To;

        private bool _SecondaryMotion = false;
        public bool SecondaryMotion
        {
            get
            {
                return _SecondaryMotion;
            }
            set
            {
                // Keys are added only on a false-to-true change and removed only on true-to-false,
                // so assigning the same value twice leaves the curve as it is.
                if (!_SecondaryMotion)
                {
                    if (value)
                    {
                        AnimationCurve.Keys.Add(_SecHig);
                        AnimationCurve.Keys.Add(_SecLow);
                        AnimationCurve.Keys.Add(_SecAccel);
                    }
                }
                if (_SecondaryMotion)
                { 
                    if(!value)
                    {
                        AnimationCurve.Keys.Remove(_SecHig);
                        AnimationCurve.Keys.Remove(_SecLow);
                        AnimationCurve.Keys.Remove(_SecAccel);
                    }
                }
                
                _SecondaryMotion = value;
            }
        }
        /// <summary>
        /// With SecondaryMotion on, the curve passes 0.4 at half time, rises to 1.01 at 0.8 and
        /// dips to 0.99 at 0.95 before ending at 1, so the element overshoots To slightly and
        /// settles back.
        /// </summary>
        CurveKey _SecHig = new CurveKey(0.8f, 1.01f);
        CurveKey _SecLow = new CurveKey(0.95f, 0.99f);
        CurveKey _SecAccel = new CurveKey(0.5f, 0.4f);

        public Curve AnimationCurve { get; set; }

        public string SoundName = "fx_woosh";
        public bool PlaySound = true;

        public PositionAnimation(float Time, Vector2 From, Vector2 To)
            : base(Time)
        {
            this.From = From;
            this.To = To;

            AnimationCurve = new Curve();
            AnimationCurve.Keys.Add(new CurveKey(0f, 0f));
            AnimationCurve.Keys.Add(new CurveKey(1f, 1f));

            AnimationCurve.ComputeTangents(CurveTangent.Linear);
        }

        public override void Animate(GameTime time)
        {
            base.Animate(time);

            // Because distance is From - To, this equals From + (To - From) * curve; with From
            // (0,0), To (100,0) and a curve value of 0.5 the element sits at (50,0).
            Vector2 distance = From - To;
            Vector2 add = distance * AnimationCurve.Evaluate(CurrentTime);
            Element.LocalPosition = From - add;
        }

        public override void Reset()
        {
            base.Reset();

            if (IsReverse)
            {
                base.Element.LocalPosition = To;
            }
            else
            {
                base.Element.LocalPosition = From; 
            }
        }

        public override void Play()
        {
            if (!Active && Element.Enabled)
            {
                if (PlaySound)
                {
                    Quizocalypse.Instance.SoundManager.Play(SoundName);
                
                }
            }

            base.Play();
        }
    }
}
