/*
 * Names a sound cue and forwards Play and Stop to the game's SoundManager; OnelyOne chooses
 * whether the manager keeps a single tracked instance of the cue.
 */
using System;

namespace Torvolia.Quizocalypse.Audio
{
    public class Sound
    {
        public Sound()
        {
            OnelyOne = true;
        }

        public Sound(string Name)
        {
            // OnelyOne stays false here, unlike in the parameterless constructor.
            this.Name = Name;
        }
        public Sound(string Name, bool OnelyOne)
        {
            this.Name = Name;
            this.OnelyOne = OnelyOne;
        }
        public string Name
        {
            get;
            set;
        }
        public bool OnelyOne
        {
            get;
            set;
        }

        public void Play()
        {
            Quizocalypse.Instance.SoundManager.Play(Name,OnelyOne);
        }

        public void Stop()
        {
            // Only OnelyOne cues are kept by name in SoundManager, so other cues cannot be found
            // to stop.
            if (!OnelyOne)
                throw new Exception("cant stop sound that is not onelyone");
            Quizocalypse.Instance.SoundManager.Stop(Name);
        }

    }
}
