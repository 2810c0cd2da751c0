/*
 * Drives a normalized animation clock for subclasses: each instance registers itself with
 * AnimationManager.Instance when constructed and leaves it through Dispose. Animate advances a
 * private 0..1 position by the elapsed ticks divided by the length in ticks, then either wraps it
 * for looping or clamps it and stops. Play, Reset and the Active setter switch the clock on and
 * off, and Active raises OnPlay or OnStop only when its value actually changes. Subclasses read
 * CurrentTime, which is mirrored while IsReverse is set, or ScaledTime in seconds.
 */
using System;
using Microsoft.Xna.Framework;


namespace Torvolia.Quizocalypse.Animation
{
    public class AnimationBase : IAnimation
    {
        public bool IsLooped { get; set; }
        public bool IsReverse { get; set; }
        public bool Bounce { get; set; }
        public long LenghtInTick { get; set; }

        public float LenghtInSec
        {
            get
            {
                // Ticks and seconds share one stored value: TimeSpan.TicksPerSecond is 10,000,000,
                // so a length of 0.5 s is stored as 5,000,000 ticks.
                return Convert.ToSingle(LenghtInTick) / TimeSpan.TicksPerSecond;
            }
            set
            {
                LenghtInTick = Convert.ToInt64(value * TimeSpan.TicksPerSecond);
            }
        }

        public bool StopOnEnd { get; set; }


        public event EventHandler<AnimationEvent> OnPlay;
        public event EventHandler<AnimationEvent> OnStop;
        private float _CurrentTime;

        public float CurrentTime
        {
            get
            {
                // Mirrors the position so reverse playback runs from 1 down to 0 without touching
                // the stored value.
                if (IsReverse)
                    return (1.0f - (_CurrentTime));

                return _CurrentTime;
            }
        }
        protected float ScaledTime
        {
            get
            {
                return CurrentTime * LenghtInSec;
            }
        }

        private bool _Active = false;
        public virtual bool Active
        {
            get { return _Active; }
            set {
                if(_Active==value)
                    return;
                _Active=value;
                if (value)
                    TriggerOnPlay();
                else
                    TriggerOnStop();
            }
        }

        public AnimationBase()
        {
            AnimationManager.Instance.AddAnimation(this);
            LenghtInSec = 1.0f;
        }

        public AnimationBase(float Time)
            :this()
        {
            LenghtInSec = Time;
        }
        public virtual void Animate(GameTime time)
        {
            if (!Active)
                return;
            // Example: with 5,000,000 ticks and a 1/60 s frame of about 166,667 ticks, each frame
            // adds about 0.033, so one pass takes about 30 frames.
            _CurrentTime += Convert.ToSingle(time.ElapsedGameTime.Ticks) / LenghtInTick;


            if (_CurrentTime > 1.0f)
            {
                if (!IsLooped || StopOnEnd)
                {
                    // The time is clamped before the stop is raised, so a stop handler that
                    // plays the animation again restarts it from 0.
                    StopOnEnd = false;
                    _CurrentTime = 1.0f;
                    Active = false;
                }
                else
                    _CurrentTime -= 1.0f;
                // With both Bounce and IsLooped set, every wrap, or a stop forced by StopOnEnd,
                // flips the direction.
                if(Bounce && IsLooped)
                    IsReverse = !IsReverse;

            }

        }

        public virtual void Play()
        {
            if (Active)
                return;

            // A finished clock sits at exactly 1.0, so playing it again restarts from 0, and a
            // bouncing animation also flips direction.
            if (!Active && _CurrentTime == 1.0f)
            {
                _CurrentTime = 0.0f;
                if (Bounce)
                    IsReverse = !IsReverse;
            }

            Active = true;
            

        }

        public virtual void Reset()
        {
            _CurrentTime = 0.0f;
            IsReverse = false;
            // Raises OnStop if the animation was running.
            Active = false;
            StopOnEnd = false;
        }

        public void Dispose()
        {
            AnimationManager.Instance.RemoveAnimation(this);
        }

        private void TriggerOnPlay()
        {
            if (OnPlay == null)
                return;
            OnPlay(this, new AnimationEvent(this));
        }
        private void TriggerOnStop()
        {
            if (OnStop == null)
                return;
            OnStop(this, new AnimationEvent(this));
        }



    }
}
