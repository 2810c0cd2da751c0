/*
 * Lays out the party screen as a background plus four PartyPlayer slots, and passes mode changes
 * on to each slot. Creating the screen also builds the shared zombie characters, through the first
 * slot's constructor. The indexer gives 1-based access to the slots.
 */
using Torvolia.Quizocalypse.Graphics;
using Microsoft.Xna.Framework;

namespace Torvolia.Quizocalypse.Gameplay
{
    public class PartyScreen : ScreenElement
    {
        Sprite _BackGround = new Sprite("Textures/Gui/BackGroundParty");
        public Sprite BackGround
        {
            get { return _BackGround; }
        }

        PartyPlayer _player1 = new PartyPlayer();
        PartyPlayer _player2 = new PartyPlayer();
        PartyPlayer _player3 = new PartyPlayer();
        PartyPlayer _player4 = new PartyPlayer();

        PartyScreenMode _Mode;
        public PartyScreenMode Mode
        {
            get { return _Mode; }
            // The setter always passes the value to every slot. Each PartyPlayer ignores a repeat
            // of its own current mode, but the positions here are reapplied every time.
            set
            {
                _Mode = value;

                _player1.Mode = value;
                _player2.Mode = value;
                _player3.Mode = value;
                _player4.Mode = value;

                if (value == PartyScreenMode.Normal)
                {
                    // In Normal mode the outer slots sit 20 pixels higher (y -70) than the inner
                    // ones (y -50). FinalScore puts all four at -50 and leaves the background
                    // texture unchanged.
                    _player1.LocalPosition = new Vector2(96, -70);
                    _player2.LocalPosition = new Vector2(356, -50);
                    _player3.LocalPosition = new Vector2(616, -50);
                    _player4.LocalPosition = new Vector2(876, -70);
                    _BackGround.Texture = "Textures/Gui/BackGroundParty";
                }

                if (value == PartyScreenMode.FinalScore)
                {
                    _player1.LocalPosition = new Vector2(96, -50);
                    _player2.LocalPosition = new Vector2(356, -50);
                    _player3.LocalPosition = new Vector2(616, -50);
                    _player4.LocalPosition = new Vector2(876, -50);
                }
            }
        }

        public PartyScreen()
        {

            Add(_BackGround);
            Add(_player1);
            Add(_player2);
            Add(_player3);
            Add(_player4);

            _player1.LocalPosition = new Vector2(96, -70);
            _player2.LocalPosition = new Vector2(356, -50);
            _player3.LocalPosition = new Vector2(616, -50);
            _player4.LocalPosition = new Vector2(876, -70);

            // The inner slots get higher draw orders (.53 and .54) than the outer ones (.51 and
            // .52), so overlapping slots layer in that order.
            _player1.DrawOrder = .51f;
            _player2.DrawOrder = .53f;
            _player3.DrawOrder = .54f;
            _player4.DrawOrder = .52f;

            // The slots start disabled. Turning a slot on or off also switches its sound
            // container, through PartyPlayer.Enabled.
            Reset();
        }

        public override string ToString()
        {
            return "PartyScreen";
        }

        public void Reset()
        {
            _player1.Enabled = false;
            _player2.Enabled = false;
            _player3.Enabled = false;
            _player4.Enabled = false;
        }

        /// <summary>
        /// Slots are numbered 1 to 4. Any other index, including 0, returns null, so callers that
        /// loop from 0 must check for null.
        /// </summary>
        public PartyPlayer this[int index]
        {
            get
            {
                switch (index)
                {
                    case 1: return _player1;
                    case 2: return _player2;
                    case 3: return _player3;
                    case 4: return _player4;

                    default:
                        return null;
                }
            }
        }
    }
}
