// Stand-in for the XNA Game Studio 3.1 framework, not the real one: a silent audio device. The
// banks open their files and play nothing; a cue plays from Play until Stop (see README.md).
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions
    {
        AsAuthored,
        Immediate
    }

    public class AudioEngine
    {
        public AudioEngine(string settingsFile)
        {
            AudioFile.Check(settingsFile);
        }

        public void Update()
        {
        }
    }

    public class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
            AudioFile.Check(nonStreamingWaveBankFilename);
        }
    }

    public class SoundBank
    {
        public SoundBank(AudioEngine audioEngine, string filename)
        {
            AudioFile.Check(filename);
        }

        public Cue GetCue(string name)
        {
            return new Cue(name);
        }
    }

    public class Cue
    {
        public string Name { get; private set; }
        public bool IsPlaying { get; private set; }

        internal Cue(string name)
        {
            Name = name;
        }

        public void Play()
        {
            IsPlaying = true;
        }

        /// <summary>
        /// A silent cue has nothing to hold; it stays playing until Stop.
        /// </summary>
        public void Pause()
        {
        }

        public void Stop(AudioStopOptions options)
        {
            IsPlaying = false;
        }
    }

    static class AudioFile
    {
        /// <summary>
        /// Opens the file as the real banks do; a backslash counts as a path separator.
        /// </summary>
        public static void Check(string path)
        {
            using (File.OpenRead(path.Replace('\\', Path.DirectorySeparatorChar)))
            {
            }
        }
    }
}

namespace Microsoft.Xna.Framework.Media
{
    public static class MediaPlayer
    {
        /// <summary>
        /// No other player takes the music over here.
        /// </summary>
        public static bool GameHasControl
        {
            get { return true; }
        }
    }
}
