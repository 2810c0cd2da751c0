/*
 * Event arguments that carry the AnimationBase raising an event; the OnStop handlers subscribed in
 * these files take this type.
 */
using System;

namespace Torvolia.Quizocalypse.Animation
{
    public class AnimationEvent : EventArgs
    {
        public AnimationBase Animation
        {
            get;
            set;
        }

        public AnimationEvent(AnimationBase Anim)
        {
            Animation = Anim;
        }
    }
}
