/*
 * Drives a character Sprite through named frame sequences by swapping its texture as time passes.
 * A CharacterAnimation keeps Sequences in a dictionary keyed by name and pushes its one Character
 * sprite into each of them. On every Animate, a Sequence maps its current time to one of its timed
 * Frames and assigns that frame's texture to the sprite. Play either switches the active sequence
 * at once or queues the next name until the running one stops; the OnStop handler then plays the
 * queued name or, for a non-looping sequence, DefaultAnim. Textures load lazily on first display
 * unless Preload runs first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Torvolia.Quizocalypse.Graphics;

namespace Torvolia.Quizocalypse.Animation
{
    public class CharacterAnimation
    {
        #region Subclasses

        /// <summary>
        /// A timed list of frames shown on one sprite; LenghtInSec grows to cover the latest frame
        /// end as frames are added.
        /// </summary>
        public class Sequence : AnimationBase
        {
            #region Props

            public Boolean PlaySound { get; set; }

            public String SoundName { get; set; }

            public Sprite Character { get; set; }

            public String Name { get; set; }

            public int FrameCount { 

                get
                {
                    return _Frames.Count;
                }
            }

            public Frame this[int Pos]
            {
                get
                {
                    return _Frames[Pos];
                }
            }

            #endregion Props

            #region Fields

            /// <summary>
            /// Frames in insertion order; Lookup scans them in this order, so where frames overlap
            /// or share a boundary the earlier one wins.
            /// </summary>
            private List<Frame> _Frames = new List<Frame>();

            /// <summary>
            /// Frame last shown, cached so Animate only searches again once the time leaves its
            /// range.
            /// </summary>
            private Frame _CurrentFrame;

            #endregion Fields

            #region Constructors

            /// <summary>
            /// Sequences loop by default and register themselves with the global animation manager,
            /// so Quizocalypse.Instance must exist before one is constructed.
            /// </summary>
            public Sequence()
            {
                IsLooped = true;
                Quizocalypse.Instance.AnimManager.AddAnimation(this);
                PlaySound = false;
            }

            #endregion Constructors

            #region AnimationBase impl

            /// <summary>
            /// Animates a sprite by showing the frame for the current time
            /// </summary>
            public override void Animate(GameTime time)
            {
                base.Animate(time);
                if (null == Character)
                    return;
                // Frame times are in seconds, so CurrentTime is scaled by LenghtInSec. Example:
                // four 0.1 s frames give LenghtInSec 0.4; CurrentTime 0.5 becomes 0.2, which ends
                // frame 1 (0.1–0.2) and starts frame 2, and Lookup returns frame 1.
                float CurrentPos = CurrentTime * LenghtInSec;

                var DoFetchFrames = false;

                // A new lookup is needed when nothing is cached or the time has moved outside the
                // cached frame.
                if (null == _CurrentFrame)
                    DoFetchFrames = true;
                else if (_CurrentFrame.Start > CurrentPos || _CurrentFrame.End < CurrentPos)
                    DoFetchFrames = true;

                if (DoFetchFrames)
                {
                    _CurrentFrame = Lookup(CurrentPos);
                    // When no frame covers the position, the sprite keeps its last texture and
                    // _CurrentFrame stays null, so the lookup is retried next tick.
                    if (null != _CurrentFrame)
                    {
                        // The texture loads on first display unless Preload has loaded it already.
                        if (_CurrentFrame.Texture2D == null)
                            _CurrentFrame.LoadTexture();
                        Character.Texture2D = _CurrentFrame.Texture2D;
                    }
                }
            }
            #endregion AnimationBase impl

            #region Methods

            /// <summary>
            /// Places a frame at an explicit Start; LenghtInSec only grows here, so gaps and
            /// overlaps are allowed and never shorten the sequence.
            /// </summary>
            public Frame AddFrame(String Name, float Start, float Lenght)
            {
                var Fr = new Frame();
                Fr.Start = Start;
                Fr.Lenght = Lenght;
                Fr.Texture = Name;
                _Frames.Add(Fr);

                var FrameEnd = Start + Lenght;
                if (LenghtInSec < FrameEnd)
                    LenghtInSec = FrameEnd;
                return Fr;
            }

            /// <summary>
            /// Appends a copy of right at the current end, copying only its length and texture
            /// name, so the copy loads its own Texture2D. Example: length 0.4 and right.Lenght 0.1
            /// give a frame 0.4–0.5 and a new length of 0.5.
            /// </summary>
            public Frame CopyAppend(Frame right)
            {
                var Fr = new Frame();
                Fr.Start = LenghtInSec;
                Fr.Lenght = right.Lenght;
                Fr.Texture = right.Texture;
                _Frames.Add(Fr);

                var FrameEnd = Fr.Start + Fr.Lenght;
                if (LenghtInSec < FrameEnd)
                    LenghtInSec = FrameEnd;
                return Fr;
            }

            /// <summary>
            /// Linear search with both bounds inclusive; returns null for times in a gap, before
            /// the first frame or after the last.
            /// </summary>
            public Frame Lookup(float Time)
            {
                foreach (var CurrentFrame in _Frames)
                {
                    if (Time >= CurrentFrame.Start && Time <= CurrentFrame.End)
                        return CurrentFrame;
                }
                return null;
            }

            /// <summary>
            /// Loads every frame texture now, including ones already loaded.
            /// </summary>
            public void Preload()
            {
                foreach (var frame in _Frames)
                {
                    frame.LoadTexture();
                }
            }

            #endregion Methods
            #region AnimationBase impl

            /// <summary>
            /// After the base play, SoundName is started through the sound manager only when
            /// PlaySound is set.
            /// </summary>
            public override void Play()
            {
                base.Play();
                if (PlaySound)
                    Quizocalypse.Instance.SoundManager.Play(SoundName, true);
            }

            public Frame GetFrame(int Pos)
            {
                return _Frames[Pos];
            }
            #endregion AnimationBase impl
        }

        /// <summary>
        /// A span in seconds, the content path of its texture and the loaded texture, which stays
        /// null until LoadTexture runs.
        /// </summary>
        public class Frame
        {
            #region Props

            public float Start
            {
                get
                {
                    return _Start;
                }
                set
                {
                    _Start = value;
                }
            }

            public float End
            {
                get
                {
                    return _End;
                }
               set
                {
                    _End = value;
                }
            }

            /// <summary>
            /// Length is derived as End minus Start, and setting it moves End relative to the
            /// current Start, so Start must be set first; setting Start afterwards shifts only
            /// Start.
            /// </summary>
            public float Lenght
            {
                get
                {
                    return _End - _Start;
                }
                set
                {
                    _End = _Start + value;
                }
            }

            #endregion Props

            #region Fields

            private float _Start;

            private float _End;

            public String Texture;

            public Texture2D Texture2D;

            #endregion Fields

            #region Methods

            public void LoadTexture()
            {
                Texture2D = Quizocalypse.Instance.Content.Load<Texture2D>(Texture);

            }

            #endregion Methods
        }
        #endregion Subclasses 

        #region Props

        public String DefaultAnim
        {
            get
            {
                return _DefaultAnim;
            }
            set
            {
                _DefaultAnim = value;
            }
        }

        /// <summary>
        /// Setting the sprite pushes it into every sequence registered so far; sequences added
        /// later receive it in AddSequence.
        /// </summary>
        public Sprite Character
        {
            get
            {
                return _Character;
            }
            set
            {
                if (_Character == value)
                    return;
                _Character = value;
                foreach (var seq in _Sequences.Values)
                {
                    seq.Character = _Character;
                }
            }
        }

        /// <summary>
        /// Sequence last selected by Play, or null before the first successful Play.
        /// </summary>
        public Sequence Active { 

            get
            {
                return _Active;
            }
        }
        #endregion Props

        #region Fields

        /// <summary>
        /// Played when a non-looping sequence stops with nothing queued.
        /// </summary>
        private String _DefaultAnim = "idle";

        private Sprite _Character;

        private Sequence _Active;

        /// <summary>
        /// Keyed by Sequence.Name; Dictionary.Add throws on a duplicate name.
        /// </summary>
        private Dictionary<String, Sequence> _Sequences = new Dictionary<string,Sequence>();

        /// <summary>
        /// An empty string means no sequence is queued.
        /// </summary>
        private String _NextAnim = "";

        #endregion Fields

        #region Methods

        public void Play(String Name)
        {
            Play(Name, true);
        }

        /// <summary>
        /// With Imidiate, or when no sequence is running, the switch happens now; otherwise the
        /// active sequence finishes its run and the queued name is played from OnStop.
        /// </summary>
        public void Play(String Name, Boolean Imidiate)
        {
            if (null != _Active)
            {
                // The handler is removed first so the later += calls never stack a second
                // subscription on the same sequence.
                _Active.OnStop -= new EventHandler<AnimationEvent>(_Active_OnStop);
                if (_Active.Active)
                {
                    if (_Active.Name == Name)
                        return;
                    if (Imidiate)
                    {
                        // Immediate switch: the running sequence is reset before the new one
                        // replaces it.
                        _Active.Reset();
                    }
                    else
                    {
                        // Deferred switch: the sequence runs to its end and stops, and its OnStop
                        // then plays the queued name.
                        _Active.StopOnEnd = true;
                        _NextAnim = Name;
                        _Active.OnStop += _Active_OnStop;
                    }
                }
            }
            if (!_Sequences.ContainsKey(Name))
                return;

            // Example: with "walk" running, Play("hit", false) only queues "hit", while
            // Play("hit", true) resets "walk" and starts "hit" now.
            if (Imidiate || null == _Active || !_Active.Active)
            {
                _NextAnim = "";
                _Active = _Sequences[Name];
                _Active.Play();
                _Active.OnStop += _Active_OnStop;
            }
        }

        void _Active_OnStop(object sender, AnimationEvent e)
        {
            // Unsubscribing first makes the handler run once per stop.
            _Active.OnStop -= _Active_OnStop;
            if (_NextAnim != "")
            {
                Play(_NextAnim);
                // Cleared here as well because Play only clears the queue when the name exists.
                _NextAnim = "";
            }
            else if (!_Active.IsLooped)
            {
                // A looped sequence that stops with nothing queued stays selected; only non-looped
                // ones fall back to DefaultAnim.
                Play(DefaultAnim);
            }
        }

        /// <summary>
        /// Builds Count back-to-back frames of TimePerFrame seconds, with paths from CharName,
        /// AnimName and the unpadded index. Example: CharName "A", AnimName "walk" and i 2 give
        /// "Textures/Zombies/A/walk/A_walk2". Count 0 yields an empty sequence of length 0.
        /// </summary>
        public Sequence AddSequence(String CharName, String AnimName, int Count, float TimePerFrame)
        {
            var seq = new Sequence();
            seq.Name = AnimName;
            seq.LenghtInSec = Count * TimePerFrame;
            seq.Character = _Character;
            Frame CurrentFrame = null;
            for (int i = 0; i < Count; i++)
            {
                // Each frame starts where the previous one ends; the first starts at 0.
                var Start  = 0.0f;
                if (null != CurrentFrame)
                    Start = CurrentFrame.End;

                CurrentFrame = seq.AddFrame(
                    String.Format("Textures/Zombies/{2}/{0}/{2}_{0}{1}",  AnimName, i, CharName),
                    Start, TimePerFrame
                ); 
            }
            _Sequences.Add(seq.Name, seq);

            return seq;
        }

        /// <summary>
        /// Registers a prebuilt sequence under its Name and gives it this animation's sprite.
        /// </summary>
        public void AddSequence(Sequence seq)
        {
            seq.Character = Character;
            _Sequences.Add(seq.Name, seq);
        }

        public void Preload()
        {
            foreach (var seq in _Sequences.Values)
            {
                seq.Preload();
            }
        }
        #endregion Methods
    }
}
