/*
 * Credits screen that slides in from below when it starts getting updates and slides back out when
 * Back is hit. _Open and _Close track which way the single PositionAnimation is running, and its
 * OnStop handler disables the screen only after a closing run. The children sit at fixed screen
 * coordinates, and the screen adds itself to the Gui.
 */
using System;
using Torvolia.Quizocalypse.Gui;
using Torvolia.Quizocalypse.Graphics;
using Torvolia.Quizocalypse.Animation;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Torvolia.Quizocalypse.Input;

namespace Torvolia.Quizocalypse.Menu
{
    public class Credits : ScreenElement, IGuiControl
    {
        #region Fields

        private bool _Close;

        private bool _Open;

        private Sprite _BackGround = new Sprite("Textures/Gui/BackGroundCredits");

        private Lable _Back = new Lable("Back");

        private Sprite _BackButton = new Sprite("Textures/Controler/xboxControllerButtonB");

        /// <summary>
        /// Moves this element from (0,720) to the origin; with IsReverse set it runs back down.
        /// </summary>
        private PositionAnimation _Anim = new PositionAnimation(0.4f, new Vector2(0.0f, 720.0f), Vector2.Zero);

        #endregion Fields

        #region Constructor

        public Credits()
        {
            Add(_BackGround);
            Add(_Back);
            Add(_BackButton);
            _Back.LocalPosition = new Vector2(600, 500);
            _Back.DrawOrder = 0.2f;
            _Back.Font = "Fonts/QuestionNormal";
            _Back.LocalColor = Color.White;
            // This later position replaces the one set above.
            _Back.LocalPosition = new Vector2(1070, 607);

            _BackButton.DrawOrder = 0.2f;
            _BackButton.LocalPosition = new Vector2(1020.0f, 600.0f);
            _BackButton.LocalScale = new Vector2(0.5f, 0.5f);

            Quizocalypse.Instance.Gui.Add(this);
            _Anim.Element = this;
            _Anim.Reset();
            _Anim.OnStop += new EventHandler<AnimationEvent>(_Anim_OnStop);

        }

        #endregion Constructor

        void _Anim_OnStop(object sender, AnimationEvent e)
        {
            // A stop after opening leaves the screen enabled.
            if (_Close)
            {
                Enabled = false;
                _Close = false;
            }
        }

        public void Update(InputManager im)
        {
            // Opening starts once per showing; both flags are clear again only after a close has
            // finished.
            if (!_Open && !_Close)
            {
                Enabled = true;
                _Anim.IsReverse = false;
                _Anim.Play();
                _Open = true;
            }

            if (im.Pad.IsHit(Buttons.Back))
            {
                // Back reverses the same animation, including while it is still opening.
                _Anim.IsReverse = true;
                _Anim.Play();
                _Close = true;
                _Open = false;
            }

            
        }

        public override string ToString()
        {
            return "Credits";
        }
    }
}
