// Stand-in for the XNA Game Studio 3.1 framework, not the real one: the renderer. It draws no
// pixels; it records what each frame draws, and the back buffer's last frame is "the screen"
// (see README.md).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SurfaceFormat
    {
        Color
    }

    public enum SpriteBlendMode
    {
        None,
        AlphaBlend
    }

    public enum SpriteSortMode
    {
        Deferred
    }

    public enum SaveStateMode
    {
        None,
        SaveState
    }

    public enum SpriteEffects
    {
        None
    }

    public enum PrimitiveType
    {
        LineList,
        TriangleList
    }

    /// <summary>
    /// One recorded draw: a texture or a text, where, in which colour, and the effect begun
    /// while it was drawn.
    /// </summary>
    internal class DrawRecord
    {
        public string Kind;
        public string Name;
        public Vector2 Position;
        public Color Color;
        public Effect Through;
        public List<DrawRecord> Inner;

        public void Print(StringBuilder output, string indent)
        {
            output.Append(indent).Append(Kind).Append(' ').Append(Name);
            if (Through != null)
                output.Append(" through ").Append(Through.Name);
            output.Append(" at ").Append(Position.ToString());
            if (Color != Color.White)
                output.Append(" color ").Append(Color.ToString());
            output.AppendLine();
            if (Inner != null)
            {
                foreach (DrawRecord record in Inner)
                    record.Print(output, indent + "  ");
            }
        }
    }

    public struct Viewport
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        /// <summary>
        /// The inner 80 percent of the viewport, as a television shows it safely.
        /// </summary>
        public Rectangle TitleSafeArea
        {
            get { return new Rectangle(X + Width / 10, Y + Height / 10, Width * 8 / 10, Height * 8 / 10); }
        }
    }

    public class PresentationParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public SurfaceFormat BackBufferFormat { get; set; }
    }

    public class DisplayMode
    {
        public SurfaceFormat Format { get; set; }
    }

    public class RenderState
    {
        public float PointSize { get; set; }
    }

    public struct VertexElement
    {
    }

    public class VertexDeclaration
    {
        /// <summary>
        /// Both arguments are ignored in this stub and nothing is built, while XNA creates a
        /// declaration from the elements for the device.
        /// </summary>
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements)
        {
        }
    }

    /// <summary>
    /// Vertices go to a device that draws no pixels, so nothing of them is kept.
    /// </summary>
    public struct VertexPositionColor
    {
        public static readonly VertexElement[] VertexElements = new VertexElement[2];

        public VertexPositionColor(Vector3 position, Color color)
        {
        }
    }

    public class GraphicsDevice
    {
        private List<DrawRecord> _BackBuffer = new List<DrawRecord>();
        private List<DrawRecord> _Screen = new List<DrawRecord>();
        private RenderTarget2D _RenderTarget;

        public Viewport Viewport { get; set; }
        public PresentationParameters PresentationParameters { get; private set; }
        public DisplayMode DisplayMode { get; private set; }
        public RenderState RenderState { get; private set; }
        public VertexDeclaration VertexDeclaration { get; set; }

        /// <summary>
        /// The device of the running game, through which every sprite batch records.
        /// </summary>
        internal static GraphicsDevice Current { get; private set; }

        public GraphicsDevice(int width, int height)
        {
            Viewport v = new Viewport();
            v.Width = width;
            v.Height = height;
            Viewport = v;
            PresentationParameters = new PresentationParameters();
            PresentationParameters.BackBufferWidth = width;
            PresentationParameters.BackBufferHeight = height;
            DisplayMode = new DisplayMode();
            RenderState = new RenderState();
            Current = this;
        }

        /// <summary>
        /// Where draws go now: the render target set, else the back buffer.
        /// </summary>
        internal List<DrawRecord> Target
        {
            get { return _RenderTarget != null ? _RenderTarget.Records : _BackBuffer; }
        }

        internal void BeginFrame()
        {
            _RenderTarget = null;
            _BackBuffer = new List<DrawRecord>();
        }

        internal void Present()
        {
            _Screen = _BackBuffer;
        }

        /// <summary>
        /// The draws that the back buffer received in the last frame, one line each.
        /// </summary>
        internal string PrintScreen()
        {
            StringBuilder output = new StringBuilder();
            foreach (DrawRecord record in _Screen)
                record.Print(output, "");
            return output.ToString();
        }

        /// <summary>
        /// The index is ignored in this stub, so any index replaces the one target; XNA keeps a
        /// separate target for each index.
        /// </summary>
        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget)
        {
            _RenderTarget = renderTarget;
        }

        public void Clear(Color color)
        {
            // The colour is ignored in this stub: Clear only empties the list of recorded draws,
            // while XNA fills the target with that colour.
            Target.Clear();
        }

        public void ResolveBackBuffer(ResolveTexture2D resolveTarget)
        {
            resolveTarget.Records = new List<DrawRecord>(_BackBuffer);
        }

        /// <summary>
        /// The body is empty in this stub, so lines and triangles are neither drawn nor recorded
        /// and never appear in PrintScreen; XNA draws the primitives.
        /// </summary>
        public void DrawUserIndexedPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int numVertices, short[] indexData, int indexOffset, int primitiveCount)
        {
        }
    }

    public class Texture2D
    {
        public string Name { get; set; }
        public int Width { get; private set; }
        public int Height { get; private set; }

        /// <summary>
        /// What a texture taken from a render target holds: the draws it received.
        /// </summary>
        internal List<DrawRecord> Records { get; set; }

        internal Texture2D(string name, int width, int height)
        {
            Name = name;
            Width = width;
            Height = height;
        }
    }

    public class ResolveTexture2D : Texture2D
    {
        public ResolveTexture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
            : base(String.Format(CultureInfo.InvariantCulture, "resolved {0}x{1}", width, height), width, height)
        {
        }
    }

    public class RenderTarget2D
    {
        private int _Width;
        private int _Height;

        internal List<DrawRecord> Records = new List<DrawRecord>();

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
        {
            _Width = width;
            _Height = height;
        }

        /// <summary>
        /// A texture holding what the target has received so far.
        /// </summary>
        public Texture2D GetTexture()
        {
            Texture2D texture = new Texture2D(
                    String.Format(CultureInfo.InvariantCulture, "target {0}x{1}", _Width, _Height),
                    _Width, _Height);
            texture.Records = new List<DrawRecord>(Records);
            return texture;
        }
    }

    public class SpriteFont
    {
        private float _Size;
        private float _Spacing;

        public ReadOnlyCollection<char> Characters { get; private set; }

        internal SpriteFont(IList<char> characters, float size, float spacing)
        {
            Characters = new ReadOnlyCollection<char>(characters);
            _Size = size;
            _Spacing = spacing;
        }

        /// <summary>
        /// Each character is half the font size wide plus the spacing; each line is the size
        /// and a quarter high.
        /// </summary>
        public Vector2 MeasureString(string text)
        {
            string[] lines = text.Replace("\r", "").Split('\n');
            int longest = 0;
            foreach (string line in lines)
                longest = Math.Max(longest, line.Length);
            return new Vector2(longest * (_Size / 2 + _Spacing), lines.Length * (float)Math.Ceiling(_Size * 1.25f));
        }
    }

    /// <summary>
    /// Checks Begin and End pairing and records each draw into the device's current target.
    /// </summary>
    public class SpriteBatch
    {
        private GraphicsDevice _Device;
        private bool _Begun;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            _Device = graphicsDevice;
        }

        public void Begin()
        {
            Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
        }

        /// <summary>
        /// The blend, sort and save-state modes are ignored in this stub, while XNA applies them to
        /// the draws made before End.
        /// </summary>
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            if (_Begun)
                throw new InvalidOperationException("Begin cannot be called again until End has been successfully called.");
            _Begun = true;
        }

        public void End()
        {
            if (!_Begun)
                throw new InvalidOperationException("Begin must be called successfully before End can be called.");
            _Begun = false;
        }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            Record(texture, position, color);
        }

        /// <summary>
        /// Only the rectangle's top-left corner is recorded in this stub; XNA stretches the texture
        /// to fill the whole rectangle.
        /// </summary>
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            Record(texture, new Vector2(destinationRectangle.X, destinationRectangle.Y), color);
        }

        /// <summary>
        /// The source rectangle, rotation, origin, scale, effects and depth are ignored in this
        /// stub, while XNA applies each of them.
        /// </summary>
        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            Record(texture, position, color);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            DrawString(spriteFont, text, position, color, 0, Vector2.Zero, Vector2.One, SpriteEffects.None, 0);
        }

        /// <summary>
        /// The font, rotation, origin, scale, effects and depth are ignored in this stub, and only
        /// the text, position and colour are recorded; XNA draws the glyphs with all of them.
        /// </summary>
        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            CheckBegun();
            DrawRecord record = new DrawRecord();
            record.Kind = "text";
            record.Name = "\"" + text.Replace("\r", "").Replace("\n", "\\n") + "\"";
            record.Position = position;
            record.Color = color;
            _Device.Target.Add(record);
        }

        private void Record(Texture2D texture, Vector2 position, Color color)
        {
            CheckBegun();
            DrawRecord record = new DrawRecord();
            record.Kind = "sprite";
            record.Name = texture.Name;
            record.Position = position;
            record.Color = color;
            record.Through = Effect.Begun;
            record.Inner = texture.Records;
            _Device.Target.Add(record);
        }

        private void CheckBegun()
        {
            if (!_Begun)
                throw new InvalidOperationException("Begin must be called successfully before a Draw can be called.");
        }
    }
}
