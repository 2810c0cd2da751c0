// Stand-in for the XNA Game Studio 3.1 framework, not the real one: effects with the
// parameters and passes that their .fx files declare; they shade nothing (see README.md).
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Microsoft.Xna.Framework.Graphics
{
    public class EffectParameter
    {
        internal string Name { get; private set; }

        internal EffectParameter(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Nothing is shaded here, so the value goes nowhere.
        /// </summary>
        public void SetValue(float value)
        {
        }
    }

    public class EffectParameterCollection
    {
        private Dictionary<string, EffectParameter> _Parameters = new Dictionary<string, EffectParameter>();

        internal void Add(EffectParameter parameter)
        {
            _Parameters[parameter.Name] = parameter;
        }

        /// <summary>
        /// A name the effect does not declare gives null.
        /// </summary>
        public EffectParameter this[string name]
        {
            get
            {
                EffectParameter parameter;
                _Parameters.TryGetValue(name, out parameter);
                return parameter;
            }
        }
    }

    public class EffectPass
    {
        public void Begin()
        {
        }

        public void End()
        {
        }
    }

    public class EffectTechnique
    {
        public List<EffectPass> Passes { get; private set; }

        internal EffectTechnique()
        {
            Passes = new List<EffectPass>();
        }
    }

    public class EffectPool
    {
    }

    public class Effect
    {
        static readonly Regex Declaration = new Regex(
                @"^\s*(?:uniform\s+|extern\s+|shared\s+)*(?:float[1-4]?(?:x[1-4])?|int|bool|matrix|texture|sampler|sampler2D)\s+(\w+)\s*[;=:]",
                RegexOptions.Multiline);
        static readonly Regex Block = new Regex(@"\{[^{}]*\}");
        static readonly Regex Technique = new Regex(@"\btechnique\s+(\w+)\s*\{((?:[^{}]|\{[^{}]*\})*)\}");
        static readonly Regex Pass = new Regex(@"\bpass\s+(\w+)");

        /// <summary>
        /// The effect between its Begin and End, through which sprites are drawn.
        /// </summary>
        internal static Effect Begun { get; private set; }

        public string Name { get; private set; }
        public EffectParameterCollection Parameters { get; private set; }
        public EffectTechnique CurrentTechnique { get; set; }

        /// <summary>
        /// Reads the parameters from the top-level declarations of the source and the passes from
        /// its techniques; the first technique is current.
        /// </summary>
        internal Effect(string name, string source)
        {
            Name = name;
            Parameters = new EffectParameterCollection();
            string topLevel = source;
            while (Block.IsMatch(topLevel))
                topLevel = Block.Replace(topLevel, ";");
            foreach (Match match in Declaration.Matches(topLevel))
                Parameters.Add(new EffectParameter(match.Groups[1].Value));
            foreach (Match match in Technique.Matches(source))
            {
                EffectTechnique technique = new EffectTechnique();
                foreach (Match pass in Pass.Matches(match.Groups[2].Value))
                    technique.Passes.Add(new EffectPass());
                if (CurrentTechnique == null)
                    CurrentTechnique = technique;
            }
        }

        public void Begin()
        {
            Begun = this;
        }

        public void End()
        {
            Begun = null;
        }
    }

    public class BasicEffect : Effect
    {
        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
        public bool VertexColorEnabled { get; set; }
        public bool LightingEnabled { get; set; }
        public Vector3 AmbientLightColor { get; set; }

        public BasicEffect(GraphicsDevice device, EffectPool effectPool)
            : base("BasicEffect", "technique BasicEffect { pass P0 { } }")
        {
        }
    }
}
