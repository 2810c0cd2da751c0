/*
 * Plays the start-up sequence: a wind sound and two fading logos, then the main menu with its
 * sounds and a fade-in of its elements, after which the intro disables itself. _IntroTime grows at
 * half the real elapsed time, and Update picks a stage by comparing it with fixed thresholds.
 * Pressing A once it passes 1 jumps straight to ExitIntro. The main menu ignores input from
 * construction until ExitIntro turns input back on.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Torvolia.Quizocalypse.Graphics;
using Torvolia.Quizocalypse.Audio;
using Torvolia.Quizocalypse.Animation;
using Microsoft.Xna.Framework.Audio;

namespace Torvolia.Quizocalypse.Menu
{
    public class Intro : GameComponent
    {
        private Sprite _Logo = new Sprite("Textures/Quiz/LogoIntro");

        private Sprite _WlpLogo = new Sprite("Textures/Gui/wolp_games_logo_wide_b_w");
        /// <summary>
        /// _Anim drives both logo fades and is restarted at each stage; _AnimMainMenu drives the
        /// final menu fade-in, and ExitIntro runs when it stops.
        /// </summary>
        private AnimationBase _Anim = new AnimationBase();
        private AnimationBase _AnimMainMenu = new AnimationBase();
        
        //quizocalypse logo time event
        private float _IntroTime = 0f;


        /// <summary>
        /// Kept so the looping wind can be stopped when the menu appears or the intro is left.
        /// </summary>
        private Cue _Wind;


        /// <summary>
        /// Each flag makes its stage start _Anim only once.
        /// </summary>
        private bool _WlpShown = false;
        private bool _LogoShown = false;
        
        /// <summary>
        /// Uses GraphicsManager and MainMenu from Quizocalypse.Instance, so both must exist before
        /// the intro is created.
        /// </summary>
        public Intro(Game game) : base(game)
        {
            game.Components.Add(this);
            Quizocalypse.Instance.GraphicsManager.Root.Add(_Logo);
            _Logo.DrawOrder = 0.15f;
            _Logo.LocalPosition = new Vector2(270, 250);


            _Logo.LocalAlpha = 0;
            _Anim.LenghtInSec = 1.1f;
            _Anim.Bounce = true;

            _AnimMainMenu.LenghtInSec = 0.5f;
            _AnimMainMenu.OnStop += new EventHandler<AnimationEvent>(_AnimMainMenu_OnStop);


            Quizocalypse.Instance.GraphicsManager.Root.Add(_WlpLogo);
            _WlpLogo.DrawOrder = 0.15f;
            _WlpLogo.LocalPosition = new Microsoft.Xna.Framework.Vector2(260, 234);

            Quizocalypse.Instance.MainMenu.Menu.IgnoreInput = true;
        }

        /// <summary>
        /// The check keeps a fade ending after an A-press exit from running ExitIntro a second
        /// time.
        /// </summary>
        void _AnimMainMenu_OnStop(object sender, AnimationEvent e)
        {
            if (base.Enabled)
            {
                ExitIntro();
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            _Wind = Quizocalypse.Instance.SoundManager.Play("fx_intro_wind",true);
            _Anim.Play();
        }
        
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Thresholds are in intro-time units: 1 is two real seconds, so skipping is allowed
            // after two seconds.
            if (_IntroTime > 1f)
                if (Quizocalypse.Instance.Input.Pad.IsHit(Buttons.A))
                {
                    ExitIntro();
                    return;
                }
            // At 60 frames per second each frame adds 1/120.
            _IntroTime += Convert.ToSingle(gameTime.ElapsedGameTime.TotalSeconds * 0.5f);
            
            // Before 1.8 the studio logo fades; after that the game logo does, both driven by
            // _Anim.
            if(!Quizocalypse.Instance.MainMenu.Enabled)
            {
                if (_LogoShown)
                {
                    _Logo.LocalAlpha = Convert.ToByte(_Anim.CurrentTime * 128);
                }
                else
                {
                    _WlpLogo.LocalAlpha = Convert.ToByte(_Anim.CurrentTime * 128);
                }
            }

            // After 4.2 (8.4 real seconds) the menu elements fade in with _AnimMainMenu, which is
            // started once and ends the intro when it stops.
            if (_IntroTime > 4.2f)
            {
                if (!_AnimMainMenu.Active)
                {
                    _AnimMainMenu.Play();
                }

                Quizocalypse.Instance.MainMenu.FadeElements.LocalAlpha = 
                    Convert.ToByte(_AnimMainMenu.CurrentTime * 255);
            }
            else if (_IntroTime > 3.5f)
            {
                // Runs once, on the frame that shows the main menu; until 4.2 nothing more is
                // started.
                if (Quizocalypse.Instance.MainMenu.Enabled)
                    return;
                _Wind.Stop(AudioStopOptions.AsAuthored);
                _Logo.Enabled = false;
                Quizocalypse.Instance.MainMenu.Enabled = true;
                Quizocalypse.Instance.SoundManager.Play("fx_intro_scream",true);
                Quizocalypse.Instance.SoundManager.PlayMusic("mus_menue");
                Quizocalypse.Instance.MainMenu.FadeElements.LocalAlpha = 0;
            }
            else if (_IntroTime > 3f)
            {
                _Anim.Play();
            }
            else if (_IntroTime > 1.8f && _LogoShown == false)
            {
                _Anim.Play();
                _LogoShown = true;
            }
            else if (_IntroTime > 1f && _WlpShown == false)
            {
                _Anim.Play();
                _WlpShown = true;
            }
        }

        /// <summary>
        /// Reached from the A press or from the end of the menu fade; it sets full menu alpha so
        /// the menu shows at once, and checks IsPlaying because the wind may already have been
        /// stopped at 3.5.
        /// </summary>
        public void ExitIntro()
        {
            if (_Wind.IsPlaying)
                _Wind.Stop(AudioStopOptions.AsAuthored);
            _Logo.Enabled = false;
            _WlpLogo.Enabled = false;
            this.Enabled = false;
            Quizocalypse.Instance.MainMenu.Enabled = true;
            Quizocalypse.Instance.MainMenu.FadeElements.LocalAlpha = 255;
            Quizocalypse.Instance.MainMenu.Menu.IgnoreInput = false;
        }
    }
}
