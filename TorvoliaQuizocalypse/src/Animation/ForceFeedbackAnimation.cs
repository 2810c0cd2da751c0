/*
 * Shapes gamepad vibration over an animation's run with a four-key Curve: zero at position 0,
 * rising to MaxForce at InTime, held until OutTime and falling back to zero at 1. On each Animate
 * the curve is evaluated at CurrentTime and the result drives both motors of Player's pad. The
 * defaults put both peak keys at 0.5 with value 1, so the force peaks at the midpoint and falls
 * straight away.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Torvolia.Quizocalypse.Animation
{
    public class ForceFeedbackAnimation : AnimationBase
    {
        #region Fields

        private Curve _Animation = new Curve();

        private CurveKey _Start;

        private CurveKey _End;

        /// <summary>
        /// Peak plateau keys. Example: InTime 0.2, OutTime 0.8 and MaxForce 0.6 give a rise to 0.6
        /// over 0–0.2, a hold until 0.8 and a fall to zero at 1.
        /// </summary>
        private CurveKey _MaxBegin;

        private CurveKey _MaxEnd;
        #endregion Fields

        #region Props

        public PlayerIndex Player
        {
            get;
            set;
        }

        public float MaxForce
        {
            get
            {
                // Only the begin key is read, because the setter keeps both peak values equal.
                return _MaxBegin.Value;
            }
            set
            {
                _MaxBegin.Value = value;
                _MaxEnd.Value = value;
            }

        }

        public float InTime
        {
            get
            {
                return _MaxBegin.Position;
            }
            set
            {
                // CurveKey.Position is read-only, so moving a key means swapping in a new key with
                // the same value and updating the field that tracks it.
                var newKey = new CurveKey(value, _MaxBegin.Value);
                _Animation.Keys.Remove(_MaxBegin);
                _Animation.Keys.Add(newKey);
                _MaxBegin = newKey;
            }
        }

        public float OutTime
        {
            get
            {
                return _MaxEnd.Position;
            }
            set
            {
                var newKey = new CurveKey(value, _MaxEnd.Value);
                _Animation.Keys.Remove(_MaxEnd);
                _Animation.Keys.Add(newKey);
                _MaxEnd = newKey;
            }
        }
        #endregion Props

        #region Constructor

        public ForceFeedbackAnimation()
        {
            _Start = new CurveKey(0.0f, 0.0f);
            _End = new CurveKey(1.0f, 0.0f);

            _MaxBegin = new CurveKey(0.5f, 1.0f);
            _MaxEnd = new CurveKey(0.5f, 1.0f);

            _Animation.Keys.Add(_Start);
            _Animation.Keys.Add(_MaxBegin);
            _Animation.Keys.Add(_MaxEnd);
            _Animation.Keys.Add(_End);
        }

        #endregion Constructor

        #region AnimatinoBaseImpl

        public override void Animate(GameTime time)
        {
            base.Animate(time);

            float force = _Animation.Evaluate(CurrentTime);
            // The same value drives both the low- and high-frequency motors.
            GamePad.SetVibration(Player, force, force);

        }
        #endregion AnimatinoBaseImpl

    }
}
