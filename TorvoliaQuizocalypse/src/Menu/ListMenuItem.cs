/*
 * A menu entry built from a normal sprite and a hover sprite that adds itself to the given parent.
 * Setting Texture clears the cached size, and the next Draw measures the loaded texture, so Size
 * reads zero until the item has drawn once after a change. State tints the normal sprite white or
 * red. OnClicked forwards a click to any Clicked listeners.
 */
using Torvolia.Quizocalypse.Graphics;
using Torvolia.Quizocalypse.Gameplay;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Torvolia.Quizocalypse.Menu
{
    public class ListMenuItem : ScreenElement
    {
        public enum ItemState
        {
            Normal,
            Hover,
            Use
        }

        Sprite _Normal;
        Sprite _Hover;

        Vector2 _Size = new Vector2();

        public string Texture
        {
            get
            {
                return _Normal.Texture;
            }
            set
            {
                _Normal.Texture = value;
                _Size = Vector2.Zero;
            }
        }

        public override void Draw(GraphicsManager gm)
        {
            base.Draw(gm);

            // Zero marks the size as not yet measured, so measuring happens here on the first Draw
            // rather than in the Texture setter.
            if (_Size == Vector2.Zero)
            {
                _Size = new Vector2(_Normal.Texture2D.Width, _Normal.Texture2D.Height);
            }
        }

        public Vector2 Size
        {
            get
            {
                return _Size;
            }
        }

        ItemState _State;
        public ItemState State
        {
            get
            {
                return _State;
            }
            set
            {
                // _State starts as Normal, its default value, so the constructor's assignment of
                // Normal returns here without touching the sprite.
                if (_State == value)
                {
                    return;
                }

                _State = value;

                // Use has no case, so switching to it only records the state.
                switch (_State)
                {
                    case ItemState.Normal:
                        {
                            _Normal.Enabled = true;
                            _Normal.LocalColor = Color.White;
                            break;
                        }
                    case ItemState.Hover:
                        {
                            // Hover tints the normal sprite red, and nothing in this class enables
                            // the separate _Hover sprite.
                            _Normal.LocalColor = new Color(255, 80, 80, 255);
                            break;
                        }
                }
            }
        }

        public event GamePadPlayerDelegate Clicked;

        public ListMenuItem(ScreenElement parent)
        {
            _Normal = new Sprite();
            _Hover = new Sprite();
            _Hover.Enabled = false;

            Add(_Normal);
            Add(_Hover);
            
            // The item attaches itself, so callers must not add it to the parent again.
            parent.Add(this);

            State = ItemState.Normal;
        }

        public void OnClicked(GamePadPlayer player)
        {
            // With no subscribers Clicked is null, and invoking it would throw.
            if (Clicked == null)
            {
                return;
            }

            Clicked(player);
        }
    }
}
