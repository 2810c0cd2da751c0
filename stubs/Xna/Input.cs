// Stand-in for the XNA Game Studio 3.1 framework, not the real one: four gamepads, driven by
// commands on standard input (see README.md).
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Threading;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Input
{
    [Flags]
    public enum Buttons
    {
        DPadUp = 1,
        DPadDown = 2,
        DPadLeft = 4,
        DPadRight = 8,
        Start = 16,
        Back = 32,
        A = 4096,
        B = 8192,
        X = 16384,
        Y = 32768,
        LeftThumbstickLeft = 2097152,
        LeftThumbstickUp = 268435456,
        LeftThumbstickDown = 536870912,
        LeftThumbstickRight = 1073741824
    }

    /// <summary>
    /// A part of a pad's buttons, compared by value.
    /// </summary>
    public struct GamePadButtons
    {
        internal Buttons Value;

        public static bool operator ==(GamePadButtons left, GamePadButtons right) { return left.Value == right.Value; }
        public static bool operator !=(GamePadButtons left, GamePadButtons right) { return left.Value != right.Value; }
        public override bool Equals(object obj) { return obj is GamePadButtons && this == (GamePadButtons)obj; }
        public override int GetHashCode() { return (int)Value; }
    }

    public struct GamePadDPad
    {
        internal Buttons Value;

        public static bool operator ==(GamePadDPad left, GamePadDPad right) { return left.Value == right.Value; }
        public static bool operator !=(GamePadDPad left, GamePadDPad right) { return left.Value != right.Value; }
        public override bool Equals(object obj) { return obj is GamePadDPad && this == (GamePadDPad)obj; }
        public override int GetHashCode() { return (int)Value; }
    }

    /// <summary>
    /// Only the held direction bits of the left stick are kept, so two values compare equal by
    /// direction alone; XNA's GamePadThumbSticks holds left and right stick positions as vectors
    /// and compares those.
    /// </summary>
    public struct GamePadThumbSticks
    {
        internal Buttons Value;

        public static bool operator ==(GamePadThumbSticks left, GamePadThumbSticks right) { return left.Value == right.Value; }
        public static bool operator !=(GamePadThumbSticks left, GamePadThumbSticks right) { return left.Value != right.Value; }
        public override bool Equals(object obj) { return obj is GamePadThumbSticks && this == (GamePadThumbSticks)obj; }
        public override int GetHashCode() { return (int)Value; }
    }

    /// <summary>
    /// This stub keeps no trigger values, so any two are equal; XNA's GamePadTriggers holds left
    /// and right trigger values and compares them.
    /// </summary>
    public struct GamePadTriggers
    {
        public static bool operator ==(GamePadTriggers left, GamePadTriggers right) { return true; }
        public static bool operator !=(GamePadTriggers left, GamePadTriggers right) { return false; }
        public override bool Equals(object obj) { return obj is GamePadTriggers; }
        public override int GetHashCode() { return 0; }
    }

    public struct GamePadState
    {
        const Input.Buttons DPadMask = Input.Buttons.DPadUp | Input.Buttons.DPadDown | Input.Buttons.DPadLeft | Input.Buttons.DPadRight;
        const Input.Buttons StickMask = Input.Buttons.LeftThumbstickLeft | Input.Buttons.LeftThumbstickUp | Input.Buttons.LeftThumbstickDown | Input.Buttons.LeftThumbstickRight;

        private Input.Buttons _Down;

        public bool IsConnected { get; private set; }

        internal GamePadState(bool isConnected, Input.Buttons down)
            : this()
        {
            IsConnected = isConnected;
            _Down = down;
        }

        public GamePadButtons Buttons
        {
            get { return new GamePadButtons { Value = _Down & ~(DPadMask | StickMask) }; }
        }

        public GamePadDPad DPad
        {
            get { return new GamePadDPad { Value = _Down & DPadMask }; }
        }

        public GamePadThumbSticks ThumbSticks
        {
            get { return new GamePadThumbSticks { Value = _Down & StickMask }; }
        }

        public GamePadTriggers Triggers
        {
            get { return new GamePadTriggers(); }
        }

        public bool IsButtonDown(Input.Buttons button)
        {
            return (_Down & button) == button;
        }

        public bool IsButtonUp(Input.Buttons button)
        {
            return !IsButtonDown(button);
        }
    }

    public struct MouseState
    {
        public int X { get; set; }
        public int Y { get; set; }
    }

    public static class GamePad
    {
        private static bool[] _Connected = new bool[4];
        private static Buttons[] _Down = new Buttons[4];
        private static float[,] _Vibration = new float[4, 2];

        internal static GamePadDevice Device = new GamePadDevice();

        /// <summary>
        /// All four pads plugged in, nothing held, no vibration.
        /// </summary>
        internal static void Reset()
        {
            for (int i = 0; i < 4; i++)
            {
                _Connected[i] = true;
                _Down[i] = 0;
                _Vibration[i, 0] = 0;
                _Vibration[i, 1] = 0;
            }
            Device = new GamePadDevice();
        }

        internal static bool IsConnected(PlayerIndex playerIndex)
        {
            return _Connected[(int)playerIndex];
        }

        internal static void SetConnected(PlayerIndex playerIndex, bool connected)
        {
            _Connected[(int)playerIndex] = connected;
            if (!connected)
                _Down[(int)playerIndex] = 0;
        }

        internal static void SetDown(PlayerIndex playerIndex, Buttons down)
        {
            if (_Connected[(int)playerIndex])
                _Down[(int)playerIndex] = down;
        }

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            int i = (int)playerIndex;
            return new GamePadState(_Connected[i], _Down[i]);
        }

        /// <summary>
        /// The motor speeds are stored but drive nothing in this stub, while XNA sends them to the
        /// pad's motors.
        /// </summary>
        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            int i = (int)playerIndex;
            if (!_Connected[i])
                return false;
            _Vibration[i, 0] = leftMotor;
            _Vibration[i, 1] = rightMotor;
            return true;
        }
    }

    /// <summary>
    /// Reads the command lines of standard input, one frame at a time: "[N] BUTTON [BUTTON...]"
    /// holds the buttons of pad N for one frame and releases them for one, "wait SECONDS" lets
    /// that much game time pass, "screen" prints the last frame, "connect N" and "disconnect N"
    /// plug pads in and out. The end of input closes the game.
    /// </summary>
    internal class GamePadDevice
    {
        private TextReader _Input;
        private BlockingCollection<string> _Typed;
        private PlayerIndex? _Held;
        private int _WaitFrames;

        /// <summary>
        /// On a terminal the frames keep real time and lines act as typed; otherwise frames run
        /// back to back and a line is read whenever no wait is pending.
        /// </summary>
        public bool RealTime { get; private set; }

        public void Start()
        {
            _Input = Console.In;
            RealTime = !Console.IsInputRedirected;
            if (RealTime)
            {
                _Typed = new BlockingCollection<string>();
                Thread reader = new Thread(ReadTyped);
                reader.IsBackground = true;
                reader.Start();
            }
        }

        void ReadTyped()
        {
            string line;
            while ((line = _Input.ReadLine()) != null)
                _Typed.Add(line);
            _Typed.CompleteAdding();
        }

        /// <summary>
        /// Sets the pads for the next frame; false once the input has ended.
        /// </summary>
        public bool Poll()
        {
            if (_Held != null)
            {
                GamePad.SetDown(_Held.Value, 0);
                _Held = null;
                return true;
            }
            if (_WaitFrames > 0)
            {
                _WaitFrames--;
                return true;
            }
            while (true)
            {
                string line;
                if (RealTime)
                {
                    if (!_Typed.TryTake(out line))
                        return !_Typed.IsCompleted;
                }
                else
                {
                    line = _Input.ReadLine();
                    if (line == null)
                        return false;
                }
                if (Execute(line.Trim()))
                    return true;
            }
        }

        /// <summary>
        /// Carries out one command; true when it takes up this frame.
        /// </summary>
        bool Execute(string line)
        {
            string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return false;
            string command = words[0].ToLowerInvariant();
            try
            {
                switch (command)
                {
                    case "screen":
                        Console.Out.Write(GraphicsDevice.Current.PrintScreen());
                        Console.Out.WriteLine("end of screen");
                        Console.Out.Flush();
                        return false;
                    case "wait":
                        int frames = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) * 60);
                        if (frames <= 0)
                            return false;
                        _WaitFrames = frames - 1;
                        return true;
                    case "connect":
                    case "disconnect":
                        GamePad.SetConnected(ParsePad(words[1]), command == "connect");
                        return false;
                }
                PlayerIndex pad = PlayerIndex.One;
                int first = 0;
                int number;
                if (int.TryParse(words[0], out number))
                {
                    pad = ParsePad(words[0]);
                    first = 1;
                }
                Buttons down = 0;
                for (int i = first; i < words.Length; i++)
                    down |= (Buttons)Enum.Parse(typeof(Buttons), words[i], true);
                GamePad.SetDown(pad, down);
                _Held = pad;
                return true;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("unknown command \"" + line + "\": " + e.Message);
                return false;
            }
        }

        static PlayerIndex ParsePad(string word)
        {
            int number = int.Parse(word, CultureInfo.InvariantCulture);
            if (number < 1 || number > 4)
                throw new ArgumentOutOfRangeException("pad", "pads are 1 to 4");
            return (PlayerIndex)(number - 1);
        }
    }
}
