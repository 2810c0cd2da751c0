/*
 * Animates one ScreenElement; its clock advances only while an element is attached and that
 * element is not frozen (Freez).
 */
using Torvolia.Quizocalypse.Graphics;
using Microsoft.Xna.Framework;

namespace Torvolia.Quizocalypse.Animation
{
    public class ElementAnimator : AnimationBase
    {
        private ScreenElement _Element;
        public virtual ScreenElement Element
        {
            get { return _Element; }
            set {
                if (_Element == value)
                    return;
                // Keeps the link two-way: the previous element loses its Animation reference, and
                // the new element points back at this animator.
                if (_Element != null)
                    _Element.Animation = null;
                if (value != null)
                    value.Animation = this;
                _Element = value;
            }
        }




        public ElementAnimator(float Time)
            : base(Time)
        {
        }

        public override void Animate(GameTime time)
        {
            if (_Element == null)
                return;

            // A frozen element pauses the clock instead of letting it run on.
            if (_Element.Freez)
                return;

            base.Animate(time);

        }

        public override string ToString()
        {
            return "ElementAnimator " + _Element;
        }
    }
}
