/*
 * Plays XACT sound cues and one music cue, and as a component of the game it updates their state
 * every frame. Play skips a name already requested in the same frame, and for OnelyOne requests it
 * returns the still-playing tracked cue instead of starting another one. PlayMusic swaps the
 * single music cue. Update restarts or stops the music when the game gains or loses control of
 * media playback, prunes finished tracked cues and updates the audio engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Torvolia.Quizocalypse.Audio
{
    public class SoundManager : GameComponent
    {

        AudioEngine _AudioEngine;
        WaveBank _WaveBank;
        SoundBank _SoundBank;
        Cue _Music;
        bool LastMediaControlStateAllowed;


        public bool MusicEnabled { get; set; }
        public bool SoundEnabled { get; set; }
        public bool AudioEnabled { get; set; }




        // list of sound that have already been played in this frame
        List<string> _FrameCheck = new List<string>();
        // list of sounds that shoushd only be played once
        Dictionary<string, Cue> _CueList = new Dictionary<string, Cue>();
        // sounds to remove
        Stack<string> _CueDel = new Stack<string>();

        public SoundManager(Game game)
            : base(game)
        {
            game.Components.Add(this);
        }


        public override void Initialize()
        {
            base.Initialize();
            // Loads the engine settings, wave bank and sound bank from the content folder; every
            // later call reads from these, so Initialize must run before any playback.
            _AudioEngine = new AudioEngine(@"Content\Sound\Quizocalypse.xgs");
            _WaveBank = new WaveBank(_AudioEngine, @"Content\Sound\Quizocalypse.xwb");
            _SoundBank = new SoundBank(_AudioEngine, @"Content\Sound\Quizocalypse.xsb");

            LastMediaControlStateAllowed = MediaPlayer.GameHasControl;


            MusicEnabled = true;
            AudioEnabled = true;
            SoundEnabled = true;
        }

        /// <summary>
        /// Play a sound
        /// </summary>
        public Cue Play(string Name)
        {
            return Play(Name, false);
        }
        public Cue Play(string Name, bool OnelyOneSound)
        {
            // A name requested twice before the next Update returns null the second time, because
            // only Update clears this list.
            if (_FrameCheck.Contains(Name))
                return null;
            if (OnelyOneSound && _CueList.ContainsKey(Name))
                return _CueList[Name];
            Cue cue = _SoundBank.GetCue(Name);

            if (cue == null)
                return cue;

            // With audio or sound disabled, the cue is still tracked and returned but is not
            // started.
            if (AudioEnabled && SoundEnabled)
                cue.Play();
            if (OnelyOneSound)
                _CueList.Add(Name, cue);

            _FrameCheck.Add(Name);

            return cue;
        }

        public void Stop(string Name)
        {
            if (!_CueList.ContainsKey(Name))
                return;
            Cue cue = _CueList[Name];
            // AsAuthored lets the cue end the way it was authored instead of cutting it off at
            // once.
            cue.Stop(AudioStopOptions.AsAuthored);
        }
        public void PreloadMusic(string Name)
        {
            _SoundBank.GetCue(Name);
        }
        public void PlayMusic(string Name)
        {
            // StopMusic leaves an empty name, so a return of media control does not restart music
            // that was stopped.
            if (Name == "")
                return;

            // already playing
            if( _Music != null)
            {
                if (_Music.Name == Name && _Music.IsPlaying)
                    return;
                if(_Music.IsPlaying)
                    _Music.Stop(AudioStopOptions.AsAuthored);
            }


            _Music = _SoundBank.GetCue(Name);
            if (_Music == null)
                return;
            if (AudioEnabled && MusicEnabled)
                _Music.Play();
            // While the player's own media has control, the cue is paused right after it starts.
            if (!MediaPlayer.GameHasControl)
                _Music.Pause();

            _MusicName = Name;
     
        }

        public void StopMusic()
        {
            _MusicName = "";
            if (_Music != null)
                _Music.Stop(AudioStopOptions.AsAuthored);
        }
        private string _MusicName = "";

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (_FrameCheck.Count > 0)
                _FrameCheck.Clear();


            if (MediaPlayer.GameHasControl != LastMediaControlStateAllowed && _Music != null)
            {
                // The stopped cue no longer reports IsPlaying, so PlayMusic fetches a fresh cue
                // with the same name.
                if (MediaPlayer.GameHasControl)
                    PlayMusic(_MusicName);
                else
                    _Music.Stop(AudioStopOptions.AsAuthored);
            }

            LastMediaControlStateAllowed = MediaPlayer.GameHasControl;

            // Finished cues are collected first and removed afterwards, because a Dictionary
            // cannot be changed while it is being enumerated.
            foreach (KeyValuePair<string, Cue> pair in _CueList)
            {
                if (!pair.Value.IsPlaying)
                    _CueDel.Push(pair.Key);
            }

            while (_CueDel.Count > 0)
                _CueList.Remove(_CueDel.Pop());


            _AudioEngine.Update();

        }

    }
}
