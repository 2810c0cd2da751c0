/*
 * Shows a character-selection screen where the pad cycles through four zombie choices, each of
 * which swaps the texture of one sprite. SelectedZombie holds the choice and wraps around. Update
 * reads pad hits to step the choice and nudge an arrow. It then either confirms the choice, which
 * turns on the question game, or goes back to the main menu. The constructor builds and positions
 * the sprites and registers the screen with the game's Gui manager.
 */
using Microsoft.Xna.Framework;
using Torvolia.Quizocalypse.Animation;
using Torvolia.Quizocalypse.Graphics;

namespace Torvolia.Quizocalypse.Gui
{
    public class ZombieSelect : ScreenElement, IGuiControl
    {
        public int SelectedZombie
        {
            get { return _SelectedZombie; }
            // The value wraps rather than clamps: stepping right from 4 stores 5, which becomes 1,
            // and stepping left from 1 stores 0, which becomes 4. The texture is reassigned on
            // every set, even when the value is unchanged.
            set
            {
                _SelectedZombie = value;
                if (_SelectedZombie > 4)
                    _SelectedZombie = 1;
                if (_SelectedZombie < 1)
                    _SelectedZombie = 4;

                switch (_SelectedZombie)
                {
                    case 1:
                        _Zombie.Texture = "Textures/Zombies/ZombieBlue";
                        break;
                    case 2:
                        _Zombie.Texture = "Textures/Zombies/ZombieRed";
                        break;
                    case 3:
                        _Zombie.Texture = "Textures/Zombies/ZombieGreen";
                        break;
                    case 4:
                        _Zombie.Texture = "Textures/Zombies/ZombieYelow";
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Becomes true only when A confirms a choice; the constructor starts it false and pressing
        /// B leaves it alone.
        /// </summary>
        public bool ZombieSelected{get;set;}

        Sprite _BackGround = new Sprite("Textures/Gui/BackGroundMenu");
        Sprite _Title = new Sprite("Textures/Quiz/CharSelection");
        Sprite _Sliver = new Sprite("Textures/Quiz/CharSelectionSaliva");
        Sprite _Select = new Sprite("Textures/Gui/ButtonCharSelectA");
        Sprite _Left = new Sprite("Textures/Gui/ArrowLeft");
        Sprite _Right = new Sprite("Textures/Gui/ArrowRight");
        /// <summary>
        /// Each arrow animation ends at its arrow's resting position, x 150 for the left and 770
        /// for the right. Each starts 20 units toward the screen centre, at 170 and 750.
        /// </summary>
        PositionAnimation _LeftAnim = new PositionAnimation(0.2f, new Vector2(150+20, 350), new Vector2(130 + 20, 350));
        PositionAnimation _RightAnim = new PositionAnimation(0.2f, new Vector2(770-20, 350), new Vector2(790 - 20, 350));
        Sprite _Zombie = new Sprite("");

        int _SelectedZombie=1;

        public ZombieSelect()
        {
            Add(_Zombie);
            // This goes through the setter rather than the field, so the sprite created with an
            // empty texture gets the first zombie's texture. The field already holds 1, and the
            // setter has no equality check that would skip the assignment.
            SelectedZombie = 1;
            ZombieSelected = false;
            _Zombie.DrawOrder = 0.5f;
            _Zombie.LocalPosition = new Vector2(380, 170);

            Add(_BackGround);
            //-
            Add(_Title);
            _Title.DrawOrder = 0.5f;
            _Title.LocalPosition = new Vector2(190,-30);
            //-
            Add(_Sliver);
            _Sliver.DrawOrder = 0.8f;
            _Sliver.LocalPosition = new Vector2(355,85);
            //-
            Add(_Select);
            _Select.DrawOrder = 0.9f;
            _Select.LocalPosition = new Vector2(335,555);
            //-
            Add(_Left);
            _Left.DrawOrder = 0.5f;
            _Left.LocalPosition = new Vector2(150, 350);
            _LeftAnim.Element = _Left;
            //-
            Add(_Right);
            _Right.DrawOrder = 0.5f;
            _Right.LocalPosition = new Vector2(770, 350);
            _RightAnim.Element = _Right;


            Quizocalypse.Instance.Gui.Add(this);
        }

        public override void Draw(Torvolia.Quizocalypse.Graphics.GraphicsManager gm)
        {
            base.Draw(gm);
        }

        public void Update(Torvolia.Quizocalypse.Input.InputManager im)
        {
            // Left and right are checked independently, so hits on both in one frame cancel out in
            // the choice while both arrow animations still play.
            if (im.Pad.IsHit(Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickLeft) || 
                im.Pad.IsHit(Microsoft.Xna.Framework.Input.Buttons.DPadLeft))
            {
                SelectedZombie--;
                _LeftAnim.Play();
            }
            if (im.Pad.IsHit(Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickRight) || 
                im.Pad.IsHit(Microsoft.Xna.Framework.Input.Buttons.DPadRight))
            {
                SelectedZombie++;
                _RightAnim.Play();
            }

            // A is tested before B through else-if, so when both are hit in the same frame only
            // the confirmation runs.
            if (im.Pad.IsHit(Microsoft.Xna.Framework.Input.Buttons.A))
            {
                this.Enabled = false;
                this.ZombieSelected = true;
                Quizocalypse.Instance.QuestionGame.Enabled = true;
                Quizocalypse.Instance.SoundManager.Play("fx_menue_button_press");
            }
            else if (im.Pad.IsHit(Microsoft.Xna.Framework.Input.Buttons.B))
            {
                this.Enabled = false;
                Quizocalypse.Instance.MainMenu.Enabled = true;
                Quizocalypse.Instance.SoundManager.Play("fx_menue_button_back");
            }       
        }

        public override string ToString()
        {
            return "Zombie Select";
        }
    }
}
