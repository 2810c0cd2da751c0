using Microsoft.Xna.Framework.Audio;

namespace Torvolia.Quizocalypse.Audio
{
    /// <summary>
    /// a container to hold a sound 
    /// used in multiple sound instances at once
    /// </summary>
    public class SoundContainer
    {
        /// <summary>
        /// hold instance of the sound
        /// </summary>
        Cue _Sound;
        /// <summary>
        /// activate or deactivate the container to play sounds
        /// </summary>
        public bool Enabled
        {
            set
            {
                // Setting the same value again is a no-op, so only a real switch to disabled stops
                // the current sound.
                if (_Enabled == value)
                    return;
                _Enabled = value;
                if (_Enabled == false)
                    Stop();
            }
            get
            {
                return _Enabled;
            }
        }
        bool _Enabled = true;
        /// <summary>
        /// start the sound by asking the sound manager for a instanced sound
        /// if a sound is playing this is stopped and an new one is requested
        /// </summary>
        /// <param name="Name"></param>
        public void Play(string Name)
        {
            // While disabled, a play request is dropped rather than queued, so re-enabling stays
            // silent until the next Play.
            if(Enabled==false)
                return;
            // Stopping first keeps at most one cue per container; calling Play again restarts
            // instead of layering sounds.
            Stop();
            _Sound = Quizocalypse.Instance.SoundManager.Play(
                    Name, true);
        }
        /// <summary>
        /// stops and release the sound
        /// </summary>
        public void Stop()
        {
            // Safe to call repeatedly: after the first call the cue reference is null and the rest
            // is skipped.
            if (_Sound == null)
                return;
            if (_Sound.IsPlaying)
                _Sound.Stop(AudioStopOptions.AsAuthored);
            // The reference is dropped even when the cue had already finished, so a later Stop
            // does nothing.
            _Sound = null;
        }
    }
}
