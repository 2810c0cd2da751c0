/*
 * Draws a single string at the element's world transform with a SpriteFont loaded by name, aligned
 * horizontally by Orientation and optionally centred vertically. Text is filtered against the
 * glyphs of the loaded font, so characters the font cannot draw are removed from Text itself.
 * Before LoadContent there is no font and the text is stored unfiltered; it is filtered once the
 * font loads. The drawn size is measured lazily on the first Draw after each text change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Torvolia.Quizocalypse.Graphics
{
    public class Lable : SpriteBatchElement
    {
        private string _Text;
        private SpriteFont _SpriteFont;
        private Vector2 _Size;
        private bool _SizeValid = false;

        /// <summary>
        /// One buffer shared by every Lable; each ValidateString call empties it before use.
        /// </summary>
        private static StringBuilder _ValidateString = new StringBuilder();

        public string Text
        {
            get
            {
                return _Text;
            }
            set
            {
                if (_Text == value)
                    return;
                _Text = value;
                _SizeValid = false;
                // If filtering removes characters, ValidateString assigns Text again and re-enters
                // this setter once; the second pass finds nothing to strip and the equality check
                // stops it.
                ValidateString();
            }
        }

        public String Font { get; set; }

        public bool CenterText { get; set; }

        public TextOrientation Orientation { get; set; }

        public Lable()
        {
            this.Font = "Fonts/Default";
            LocalColor = Color.Black;
            this.Text = "";
            CenterText = false;
        }

        public Lable(string Text)
            : this()
        {
            this.Text = Text;
        }

        public override void LoadContent(ContentManager cm, GraphicsDevice gd)
        {
            _SpriteFont = cm.Load<SpriteFont>(this.Font);
            // Text set before the font existed could not be filtered, so it is filtered now.
            ValidateString();
            base.LoadContent(cm, gd);
        }

        public override void Draw(SpriteBatch sp)
        {
            base.Draw(sp);

            if (!_SizeValid)
            {
                _SizeValid = true;
                _Size = _SpriteFont.MeasureString(_Text);
            }

            Vector2 Position = WorldPosition;

            switch (Orientation)
            {
                case TextOrientation.Center:
                    // Example: with text 200 pixels wide at world X 300, Center starts it at 200
                    // so it spans 200 to 400, and Right starts it at 100 so it ends at 300.
                    Position.X -= (_Size.X /2);
                    break;
                case TextOrientation.Right:
                    Position.X -= (_Size.X);
                    break;
            }

            if (CenterText)
                Position = new Vector2(Position.X, Position.Y - _Size.Y / 2);

            sp.DrawString(
                _SpriteFont,
                this.Text,
                Position,
                WorldColor,
                WorldRotation,
                WorldPivot,
                WorldScale,
                SpriteEffects.None, 0);
        }

        public override string ToString()
        {
            return String.Format("Lable {0}", Text);
        }

        private void ValidateString()
        {
            if (_SpriteFont == null)
                return;

            _ValidateString.Remove(0, _ValidateString.Length);
            _ValidateString.Append(Text);

            var characters = _SpriteFont.Characters;

            for (int i = 0; i < _ValidateString.Length; i++)
            {
                char c = _ValidateString[i];
                // Line breaks are kept even if the font lists no glyph for them.
                if (c == '\r' || c == '\n')
                    continue;
                if (!characters.Contains(c))
                {
                    _ValidateString.Remove(i, 1);
                    // Stepping back keeps the index on the character that slid into the removed
                    // slot.
                    i--;
                    System.Diagnostics.Trace.WriteLine("unable to draw " + c);
                }
            }
            this.Text = _ValidateString.ToString();
       }
   }
}
