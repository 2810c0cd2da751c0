// Stand-in for the XNA Game Studio 3.1 framework, not the real one: Color, which 3.1 keeps in
// the Graphics namespace (see README.md).
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// ToString writes the channels as "(R, G, B, A)", e.g. "(255, 0, 0, 255)" for Red, unlike XNA,
    /// whose Color.ToString gives the "{R:255 G:0 B:0 A:255}" form.
    /// </summary>
    public struct Color : IEquatable<Color>
    {
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        public byte A { get; set; }

        public Color(byte r, byte g, byte b, byte a)
            : this()
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public Color(int r, int g, int b, int a)
            : this(Clamp(r), Clamp(g), Clamp(b), Clamp(a))
        {
        }

        public Color(int r, int g, int b)
            : this(r, g, b, 255)
        {
        }

        public static Color White { get { return new Color(255, 255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0, 255); } }
        public static Color Red { get { return new Color(255, 0, 0, 255); } }
        public static Color Green { get { return new Color(0, 128, 0, 255); } }
        public static Color Blue { get { return new Color(0, 0, 255, 255); } }

        static byte Clamp(int value)
        {
            return (byte)Math.Max(0, Math.Min(255, value));
        }

        public Vector3 ToVector3()
        {
            return new Vector3(R / 255f, G / 255f, B / 255f);
        }

        /// <summary>
        /// Blends each channel linearly: amount 0 gives value1, 1 gives value2.
        /// </summary>
        public static Color Lerp(Color value1, Color value2, float amount)
        {
            return new Color(
                    (int)Math.Round(value1.R + (value2.R - value1.R) * amount),
                    (int)Math.Round(value1.G + (value2.G - value1.G) * amount),
                    (int)Math.Round(value1.B + (value2.B - value1.B) * amount),
                    (int)Math.Round(value1.A + (value2.A - value1.A) * amount));
        }

        public static bool operator ==(Color left, Color right)
        {
            return left.R == right.R && left.G == right.G && left.B == right.B && left.A == right.A;
        }

        public static bool operator !=(Color left, Color right)
        {
            return !(left == right);
        }

        public bool Equals(Color other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is Color && this == (Color)obj;
        }

        public override int GetHashCode()
        {
            return (R << 24) | (G << 16) | (B << 8) | A;
        }

        public override string ToString()
        {
            return String.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2}, {3})", R, G, B, A);
        }
    }
}
