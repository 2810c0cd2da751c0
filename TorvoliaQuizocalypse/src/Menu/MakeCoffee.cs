/*
 * Coffee-machine screen with two hand positions: slot 0 at the coin, which buys the game for the
 * pressing player in trial mode, and slot 1 at the brew button, which brews in the full version.
 * In Update, the first call after opening resets the visuals; while brewing, every call goes to
 * HandleMakeCoffee and input is ignored; otherwise the pad moves the selection, X presses the hand
 * and releasing X brings it back. Brewing is a timeline over _CoffeModeTime that enables sprites
 * and starts cup animations. Most sprites hang under the machine sprite and share its transform.
 */
using System;
using Torvolia.Quizocalypse.Gui;
using Torvolia.Quizocalypse.Graphics;
using Torvolia.Quizocalypse.Animation;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Torvolia.Quizocalypse.Input;
using Torvolia.Quizocalypse.Audio;

namespace Torvolia.Quizocalypse.Menu
{
    public class MakeCoffee : ScreenElement, IGuiControl
    {
        #region Fields

        /// <summary>
        /// 0 is the coin slot, 1 the brew button; only MoveUp and MoveDown change it.
        /// </summary>
        private int _SelctedPos;

        /// <summary>
        /// While set, Update only advances brewing and ignores the pad.
        /// </summary>
        private bool _InCoffeeMakeMode;

        /// <summary>
        /// Seconds since DoMakeCoffee, summed from each frame's elapsed time.
        /// </summary>
        private float _CoffeModeTime;

        private Sprite _CoffeeMashine = new Sprite("Textures/MakeCoffee/CoffeeMashine");

        private Sprite _Cup = new Sprite("Textures/MakeCoffee/Cup");

        private Sprite _CupHolder = new Sprite("Textures/MakeCoffee/CupHolder");

        private Sprite _Coin = new Sprite("Textures/MakeCoffee/Coin");

        private Sprite _Smoke = new Sprite("Textures/MakeCoffee/Smoke");

        private Sprite _Hand = new Sprite("Textures/MakeCoffee/Hand");

        private Sprite _CoffeeStream = new Sprite("Textures/MakeCoffee/CoffeeStream");

        private Sprite _CoinConver = new Sprite("Textures/MakeCoffee/CoinConver");

        private Sprite _Button = new Sprite("Textures/MakeCoffee/CoffeeButton");

        private Sprite _ButtonPressed = new Sprite("Textures/MakeCoffee/CoffeeButtonPressed");

        private Sprite _BreakHere = new Sprite("Textures/MakeCoffee/BreakHere");

        private Sprite _Back = new Sprite("Textures/Gui/ButtonBackStudio");

        /// <summary>
        /// Separate parent so the sideways push offset combines with the hand's own vertical
        /// movement between the slots.
        /// </summary>
        private ScreenElement _HandPushContainer = new ScreenElement();

        /// <summary>
        /// Push offset of the hand, 40 pixels to the left.
        /// </summary>
        private PositionAnimation _HandPush = new PositionAnimation(0.05f, new Vector2(0f, 0f), new Vector2(-40f, 0f));

        /// <summary>
        /// Hand moves down from the coin row (y 65) to the button (y 365); reversed, it moves back
        /// up.
        /// </summary>
        private PositionAnimation _HandAnim = new PositionAnimation(0.10f, new Vector2(955f, 65f), new Vector2(955f, 365f));

        /// <summary>
        /// Animation of the coin that goes into the machine
        /// </summary>
        private PositionAnimation _CoinAnim = new PositionAnimation(0.05f, new Vector2(942f, 130f), new Vector2(842f, 130f));

        /// <summary>
        /// Brings the cup down from off screen to its rest point at (450,350).
        /// </summary>
        private PositionAnimation _CupShow = new PositionAnimation(0.2f, new Vector2(450f, -500f), new Vector2(450f, 350f));
     
        /// <summary>
        /// Drops the cup from its rest point to off screen below.
        /// </summary>
        private PositionAnimation _CupDrop = new PositionAnimation(0.2f, new Vector2(450f, 350f), new Vector2(450f, 1000f));

        /// <summary>
        /// Set again when Back closes the screen, so the next opening resets the visuals.
        /// </summary>
        private Boolean _FirstTickCheck = true;

        private SoundContainer _Sound = new SoundContainer();

        #endregion Fields
        #region Constructor

        public MakeCoffee()
        {
            Add(_CoffeeMashine);
            _CoffeeMashine.Add(_Cup);
            _CoffeeMashine.Add(_CupHolder);
            _CoffeeMashine.Add(_Coin);
            _CoffeeMashine.Add(_Smoke);
            _CoffeeMashine.Add(_HandPushContainer);
            _CoffeeMashine.Add(_CoinConver);
            _HandPushContainer.Add(_Hand);
            _CoffeeMashine.Add(_CoffeeStream);
            _CoffeeMashine.Add(_Button);
            _CoffeeMashine.Add(_ButtonPressed);
            _CoffeeMashine.Add(_BreakHere);
            Add(_Back);
            _Back.LocalPosition = new Vector2(1000,530);
            _Back.LocalScale = new Vector2(0.7f, 0.7f);
            _Back.DrawOrder = 0.7f;

            _CoffeeMashine.LocalPosition = new Vector2(0, 0);
            _Coin.DrawOrder = 0.5f;
            _Coin.LocalPosition = new Vector2(942, 130);
            _CoinAnim.Element = _Coin;
            // The coin shows only in trial mode.
            _Coin.Enabled = Guide.IsTrialMode;

            _CoinConver.DrawOrder = 0.6f;
            _CoinConver.LocalPosition = new Vector2(419, 0);

            _Cup.DrawOrder = 0.5f;
            _Cup.LocalPosition = new Vector2(450, 350);

            _CupHolder.DrawOrder = 0.6f;
            _CupHolder.LocalPosition = new Vector2(425, 390);

            _CupShow.Element = _Cup;
            _CupShow.SoundName = "fx_make_coffe_cup";
            _CupDrop.Element = _Cup;
            _CupDrop.SoundName = "fx_woosh";

            _Smoke.DrawOrder = 0.8f;
            _Smoke.LocalPosition = new Vector2(425, 75);
            _Smoke.Enabled = false;

            _CoffeeStream.DrawOrder = 0.2f;
            _CoffeeStream.LocalPosition = new Vector2(509, 320);
            _CoffeeStream.Enabled = false;

            _Button.DrawOrder = 0.65f;
            _Button.LocalPosition = new Vector2(880, 360);

            _ButtonPressed.DrawOrder = 0.66f;
            _ButtonPressed.LocalPosition = new Vector2(880, 360);
            _ButtonPressed.Enabled = false;

            _BreakHere.DrawOrder = 0.9f;
            _BreakHere.LocalPosition = new Vector2(0, 180);
            _BreakHere.Enabled = false;

            _HandPushContainer.DrawOrder = 0.7f;

            _Hand.LocalPosition = new Vector2(955, 65);
            _HandAnim.Element = _Hand;
            // Once the hand has finished moving, the coin is shown again if slot 0 is selected.
            _HandAnim.OnStop += new EventHandler<AnimationEvent>(_HandAnim_OnStop);
            _HandPush.Element = _HandPushContainer;
            // The push plays no sound; the release sound is played by hand in Update.
            _HandPush.PlaySound = false;
            _HandPush.Reset();

            Quizocalypse.Instance.Gui.Add(this);

        }

        #endregion Constructor

        private void _HandAnim_OnStop(object sender, AnimationEvent e)
        {
            if (_SelctedPos == 0)
            {
                _Coin.Enabled = Guide.IsTrialMode;
            }
        }
        #region IGuiControl impl

        public void Update(InputManager im)
        {
            if (_FirstTickCheck)
            {
                _FirstTickCheck = false;
                _CupShow.Reset();
                _Smoke.Enabled = false;
                _CoffeeStream.Enabled = false;
                _BreakHere.Enabled = false;
                return;
            }



            // Tracks trial mode each tick while the coin is selected, so the coin disappears once
            // the game is bought.
            if (_SelctedPos == 0)
            {
                _Coin.Enabled = Guide.IsTrialMode;
            }


            if (_InCoffeeMakeMode)
            {
                HandleMakeCoffee();
                return;
            }

            // Back closes the screen, but the rest of this tick still reads the pad.
            if (im.Pad.IsHit(Buttons.Back))
            {
                Enabled = false;
                _FirstTickCheck = true;
            }

            if (im.Pad.IsHit(Buttons.DPadUp) || im.Pad.IsHit(Buttons.LeftThumbstickUp))
            {
                MoveUp();
            }
            if (im.Pad.IsHit(Buttons.DPadDown) || im.Pad.IsHit(Buttons.LeftThumbstickDown))
            {
                MoveDown();
            }

            // The pad that hit X identifies the player who buys.
            PlayerIndex index;
            if (im.Pad.IsHit(Buttons.X, out index))
            {
                // The push starts only if the hand is not already pushed in.
                if (_HandPushContainer.LocalPosition != _HandPush.To)
                {
                    _HandPush.IsReverse = false;
                    _HandPush.Reset();
                    _HandPush.Play();
                    _CoinAnim.Play();
                }

                if (_SelctedPos == 0)
                {
                    // A valid player buys the game; otherwise the sign-in guide opens with one
                    // pane and without requiring online profiles.
                    if (Quizocalypse.Instance.PlayerManager.Resolve(index).Validate())
                    {
                        _Sound.Play("fx_make_coffe_coin");
                        Quizocalypse.Instance.BuyGame(index);
                    }
                    else
                    {
                        Guide.ShowSignIn(1, false);
                    }
                }
                else if (_SelctedPos == 1)
                {
                    _Sound.Play("fx_make_coffe_button_press");
                    Quizocalypse.Instance.SoundManager.Play("fx_make_coffe_boil", true);
                    DoMakeCoffee();
                }
            }


            // On release, a hand that is pushed and not already returning is sent back; the
            // release click plays only if the push had finished.
            if (!im.Pad.IsPressed(Buttons.X) && _HandPushContainer.LocalPosition != _HandPush.From && !_HandPush.IsReverse)
            {
                if (!_HandPush.Active)
                {
                    _Sound.Play("fx_make_coffe_button_release");
                }
                _HandPush.Reset();
                _HandPush.IsReverse = true;
                _HandPush.Play();
                _CoinAnim.Reset();
            }

        }

        #endregion IGuiControl impl

        #region Methods

        /// <summary>
        /// Timeline in seconds: 0–0.3 shows the button pressed, up to 0.7 brings the cup in, up to
        /// 1.5 pours, up to 1.8 shows smoke, and after that stops the stream and ends brewing.
        /// </summary>
        public void HandleMakeCoffee()
        {
            // Elapsed time comes from the game's current GameTime, not from a parameter. At 60
            // ticks per second each tick adds about 0.0167 s, so the pressed-button phase lasts
            // about 18 ticks.
            _CoffeModeTime += Convert.ToSingle(Quizocalypse.Instance.CurrentTime.ElapsedGameTime.TotalSeconds);
            if (_CoffeModeTime < 0.3f)
            {
                _BreakHere.Enabled = false;
                _ButtonPressed.Enabled = true;
                return;
            }
            else if (_CoffeModeTime < 0.7f)
            {
                // The cup is shown again only if it is neither moving nor at its rest point, as
                // after a drop has finished.
                if (!_CupShow.Active && _Cup.LocalPosition != _CupShow.To)
                {
                    _CupShow.Reset();
                    _CupShow.Play();
                    return;
                }
            }
            else if (_CoffeModeTime < 1.5f)
            {
                _CoffeeStream.Enabled = true;
                // The splash sound is requested on every tick of the pouring phase.
                Quizocalypse.Instance.SoundManager.Play("fx_make_coffe_splash", true);
                return;
            }
            else if (_CoffeModeTime < 1.8f)
            {
                _Smoke.Enabled = true;
                return;
            }
            else
            {

                _CoffeeStream.Enabled = false;
                _BreakHere.Enabled = true;
                _ButtonPressed.Enabled = false;
                // Ends brewing, so the next Update handles input again.
                _InCoffeeMakeMode = false;
            }
        }

        public void DoMakeCoffee()
        {
            // Brewing happens only in the full version.
            if (Guide.IsTrialMode)
                return;
            _InCoffeeMakeMode = true;
            _CoffeModeTime = 0.0f;
            _CoffeeStream.Enabled = false;
            _Smoke.Enabled = false;
            _Cup.Enabled = true;
            // A cup already at the rest point is dropped first; the timeline later brings a new
            // one in once the drop is over.
            if (_Cup.LocalPosition == _CupShow.To)
            {
                _CupDrop.Reset();
                _CupDrop.Play();
            }
            else
            {
                _CupShow.Reset();
                _CupShow.Play();
            }
        }

        public void MoveUp()
        {
            // Selecting the slot that is already selected does nothing.
            if (_SelctedPos == 0)
                return;
            _SelctedPos = 0;
            _HandAnim.Reset();
            _HandAnim.IsReverse = true;
            _HandAnim.Play();
           
        }

        public void MoveDown()
        {
            if (_SelctedPos == 1)
                return;
            _SelctedPos = 1;
            _HandAnim.Reset();
            _HandAnim.IsReverse = false;
            _HandAnim.Play();
            // The coin hides at once and comes back through the hand's OnStop after the hand
            // returns to slot 0.
            _Coin.Enabled = false;
        }
        #endregion Methods
        public override string ToString()
        {
            return "MakeCoffee";
        }
    }
}
