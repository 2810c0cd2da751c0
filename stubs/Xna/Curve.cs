// Stand-in for the XNA Game Studio 3.1 framework, not the real one: curves that the game's
// animations move by, Hermite between keys (see README.md).
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
    public enum CurveTangent
    {
        Flat,
        Linear,
        Smooth
    }

    /// <summary>
    /// A point of a curve. Tangents are per segment, as in XNA: a tangent of the value change
    /// over the neighbouring segment gives a straight line.
    /// </summary>
    public class CurveKey
    {
        public float Position { get; private set; }
        public float Value { get; set; }
        public float TangentIn { get; set; }
        public float TangentOut { get; set; }

        public CurveKey(float position, float value)
        {
            Position = position;
            Value = value;
        }
    }

    /// <summary>
    /// Keeps its keys sorted by position; a key at a position already held goes after it.
    /// </summary>
    public class CurveKeyCollection : IEnumerable<CurveKey>
    {
        private List<CurveKey> _Keys = new List<CurveKey>();

        public int Count
        {
            get { return _Keys.Count; }
        }

        public CurveKey this[int index]
        {
            get { return _Keys[index]; }
        }

        public void Add(CurveKey item)
        {
            int index = 0;
            while (index < _Keys.Count && _Keys[index].Position <= item.Position)
                index++;
            _Keys.Insert(index, item);
        }

        public bool Remove(CurveKey item)
        {
            return _Keys.Remove(item);
        }

        public IEnumerator<CurveKey> GetEnumerator()
        {
            return _Keys.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _Keys.GetEnumerator();
        }
    }

    public class Curve
    {
        public CurveKeyCollection Keys { get; private set; }

        public Curve()
        {
            Keys = new CurveKeyCollection();
        }

        /// <summary>
        /// Sets both tangents of every key: Flat gives 0, Linear the change to each neighbour,
        /// Smooth the slope between both neighbours scaled to each side's segment.
        /// </summary>
        public void ComputeTangents(CurveTangent tangentType)
        {
            for (int i = 0; i < Keys.Count; i++)
            {
                CurveKey key = Keys[i];
                CurveKey prev = i > 0 ? Keys[i - 1] : key;
                CurveKey next = i < Keys.Count - 1 ? Keys[i + 1] : key;
                switch (tangentType)
                {
                    case CurveTangent.Flat:
                        key.TangentIn = 0;
                        key.TangentOut = 0;
                        break;
                    case CurveTangent.Linear:
                        key.TangentIn = key.Value - prev.Value;
                        key.TangentOut = next.Value - key.Value;
                        break;
                    case CurveTangent.Smooth:
                        float width = next.Position - prev.Position;
                        float slope = width == 0 ? 0 : (next.Value - prev.Value) / width;
                        key.TangentIn = slope * (key.Position - prev.Position);
                        key.TangentOut = slope * (next.Position - key.Position);
                        break;
                }
            }
        }

        /// <summary>
        /// Hermite between the keys around the position; before the first key and after the last
        /// the curve holds their values.
        /// </summary>
        public float Evaluate(float position)
        {
            if (Keys.Count == 0)
                return 0;
            CurveKey first = Keys[0];
            CurveKey last = Keys[Keys.Count - 1];
            if (position <= first.Position)
                return first.Value;
            if (position >= last.Position)
                return last.Value;

            int i = 0;
            while (Keys[i + 1].Position <= position)
                i++;
            CurveKey k0 = Keys[i];
            CurveKey k1 = Keys[i + 1];
            float t = (position - k0.Position) / (k1.Position - k0.Position);
            float t2 = t * t;
            float t3 = t2 * t;
            return (2 * t3 - 3 * t2 + 1) * k0.Value
                    + (t3 - 2 * t2 + t) * k0.TangentOut
                    + (-2 * t3 + 3 * t2) * k1.Value
                    + (t3 - t2) * k1.TangentIn;
        }
    }
}
