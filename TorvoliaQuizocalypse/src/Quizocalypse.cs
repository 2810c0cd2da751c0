/*
 * Runs the game as the XNA Game subclass. It creates the managers, menus, high score and intro as
 * components and exposes them through a static Instance that other classes use to reach each
 * other. It also sets up a scrolling cloud backdrop. Each Update copies the trial state into the
 * question pool, records the frame time and lets the components update, then continues any pending
 * purchase attempt. BuyGame works across frames through _TryBuy and _TryBuyPlayer, so a sign-in
 * prompt it opens is followed up on later frames.
 */
#region Using

using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Torvolia.Quizocalypse.Menu;
using Torvolia.Quizocalypse.Graphics;
using Torvolia.Quizocalypse.Gameplay;
using Torvolia.Quizocalypse.Input;
using Torvolia.Quizocalypse.Audio;
using Torvolia.Quizocalypse.Gui;
using Torvolia.Quizocalypse.Animation;
using Torvolia.Quizocalypse.Utility;
using Torvolia.Quizocalypse.Plugin;


#endregion
namespace Torvolia.Quizocalypse
{
    public class Quizocalypse : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager _graphics;
        SpriteBatch _spriteBatch;

        MainMenu _MainMenu;
        public MainMenu MainMenu
        {
            get { return _MainMenu; }
        }
        PauseMenu _PauseMenu;
        public PauseMenu PauseMenu
        {
            get { return _PauseMenu; }
        }
        QuestionGame _QuestionGame;
        public QuestionGame QuestionGame
        {
            get { return _QuestionGame; }
        }
        GraphicsManager _GraphicsManager;
        public GraphicsManager GraphicsManager
        {
            get { return _GraphicsManager; }
        }
        InputManager _Input;
        public InputManager Input
        {
            get { return _Input; }
        }
        PlayerManager _PlayerManager;
        public PlayerManager PlayerManager
        {
            get { return _PlayerManager; }
        }
        SoundManager _SoundManager;
        public SoundManager SoundManager
        {
            get { return _SoundManager; }
        }
        GuiManager _Gui;
        public GuiManager Gui
        {
            get { return _Gui; }
        }
        AnimationManager _AnimManager;
        public AnimationManager AnimManager
        {
            get { return _AnimManager; }
        }
        StorageManager _StorageManager;
        public StorageManager StorageManager
        {
            get { return _StorageManager; }
        }
        GamerServicesComponent _GamerServicesComponent;

        /* small first high score for fun
         * 
         * the one who play shure has to win the game !!! 
         * 
         * In my opinion you play a this kind of game once or 
         * twice and then you use your number of points to unlock 
         * things you like to see, my all time favored: Lunnacy
         * 
         * */
        HigScore _HigScore;
        public HigScore HigScore
        {
            get { return _HigScore; }
        }
        Intro _Intro;
        PluginManager _PluginManager;

        public bool Pause { get; set; }
        public GameTime CurrentTime { get; set; }
        
        #region Backgound like animation

        Lable _LabPause = new Lable();
        Sprite _BackGround = new Sprite("Textures/Gui/studio_background");

        Sprite _BigCloud1 = new Sprite("Textures/Gui/studio_clouds_thick");
        Sprite _BigCloud2 = new Sprite("Textures/Gui/studio_clouds_thick");
        PositionAnimation _BigCloud1Anim;
        PositionAnimation _BigCloud2Anim;

        Sprite _SmallCloud1 = new Sprite("Textures/Gui/studio_clouds_thin");
        Sprite _SmallCloud2 = new Sprite("Textures/Gui/studio_clouds_thin");
        PositionAnimation _SmallCloud1Anim;
        PositionAnimation _SmallCloud2Anim;

        #endregion

        public Quizocalypse()
        {
            // Assigned first so that any constructor below that reads Quizocalypse.Instance gets
            // this object. ListMenu and ZombieSelect, for example, register through Instance.Gui,
            // so the Gui manager must exist before screens that do so are created.
            _Instance = this;
            _graphics = new GraphicsDeviceManager(this);
            // Registered as a service so components can fetch the graphics device manager through
            // Game.Services.
            Services.AddService(typeof(GraphicsDeviceManager), _graphics);
            Content.RootDirectory = "Content";

            _GamerServicesComponent = new GamerServicesComponent(this);
            Components.Add(_GamerServicesComponent);

            _GraphicsManager = new GraphicsManager(this);
            _Input = new InputManager(this);
            _PlayerManager = new PlayerManager(this);
            _Gui = new GuiManager(this);
            _AnimManager = new AnimationManager(this);
            _SoundManager = new SoundManager(this);
            _PluginManager = new PluginManager(this);
            _StorageManager = new StorageManager(this);
             
            //--
            _HigScore = new HigScore(this);
            _MainMenu = new MainMenu(this);
            _PauseMenu = new PauseMenu(this);
            _QuestionGame = new QuestionGame(this);
            //--
            _Intro = new Intro(this);

            // The three screens start disabled once constructed; other code enables them, as
            // ZombieSelect does for the question game and the main menu.
            _PauseMenu.Enabled = false;
            _QuestionGame.Enabled = false;
            _MainMenu.Enabled = false;
            //------------------------
            _graphics.PreferredBackBufferHeight = 720;
            // Set in the constructor, before the device is created, so the back buffer starts at
            // 1280 by 720 without calling ApplyChanges.
            _graphics.PreferredBackBufferWidth = 1280;
            //------------------------
            _LabPause.Text = "Pause";
            _LabPause.LocalColor = Color.Red;
            _LabPause.LocalPosition = new Vector2(300, 600);
            _LabPause.DrawOrder = 1.0f;
            // The pause label starts hidden, with DrawOrder 1.0, the highest value set here.
            _LabPause.Enabled = false;
            _GraphicsManager.Root.Add(_LabPause);
            //------------------------
            _GraphicsManager.Root.Add(_BackGround);
            _GraphicsManager.Root.Add(_SmallCloud1);
            _GraphicsManager.Root.Add(_SmallCloud2);
            _GraphicsManager.Root.Add(_BigCloud1);
            _GraphicsManager.Root.Add(_BigCloud2);
            //------------------------
            _BackGround.DrawOrder = 0;
            _SmallCloud1.DrawOrder = 0.2f;
            _SmallCloud2.DrawOrder = 0.2f;
            _BigCloud1.DrawOrder = 0.1f;
            _BigCloud2.DrawOrder = 0.1f;
            //------------------------
            _BigCloud1Anim = new PositionAnimation(100.0f, new Vector2(3840, 0), new Vector2(0, 0));
            _BigCloud1Anim.Element = _BigCloud1;
            _BigCloud1Anim.Reset();
            _BigCloud1Anim.PlaySound = false;
            _BigCloud1Anim.IsLooped = true;
            _BigCloud1Anim.Play();
            //------
            _BigCloud2Anim = new PositionAnimation(100.0f, new Vector2(0, 0), new Vector2(-3840, 0));
            _BigCloud2Anim.Element = _BigCloud2;
            _BigCloud2Anim.Reset();
            _BigCloud2Anim.PlaySound = false;
            _BigCloud2Anim.IsLooped = true;
            _BigCloud2Anim.Play();
            //---
            _SmallCloud1Anim = new PositionAnimation(20.0f, new Vector2(3840, 0), new Vector2(0, 0));
            _SmallCloud1Anim.Element = _SmallCloud1;
            _SmallCloud1Anim.Reset();
            _SmallCloud1Anim.PlaySound = false;
            _SmallCloud1Anim.IsLooped = true;
            _SmallCloud1Anim.Play();
            //------
            _SmallCloud2Anim = new PositionAnimation(20.0f, new Vector2(0, 0), new Vector2(-3840, 0));
            _SmallCloud2Anim.Element = _SmallCloud2;
            _SmallCloud2Anim.Reset();
            _SmallCloud2Anim.PlaySound = false;
            _SmallCloud2Anim.IsLooped = true;
            _SmallCloud2Anim.Play();
        }

        protected override void Initialize()
        {

            // Base initialization initializes the registered components, which includes
            // PluginManager loading its plugins; the Guide notification position is set
            // afterwards.
            base.Initialize();

            Microsoft.Xna.Framework.GamerServices.Guide.NotificationPosition =
                Microsoft.Xna.Framework.GamerServices.NotificationPosition.TopCenter;
        }

        protected override void LoadContent()
        {
            _spriteBatch = new SpriteBatch(GraphicsDevice);
            // load all static assets
            // but not the stuff which is needed by the plugins
            Torvolia.Quizocalypse.Graphics.Preloader.Preload(Content);
            // Static assets are preloaded first. The graphics tree under Root then loads its own
            // content, including the background and cloud sprites added in the constructor.
            GraphicsManager.Root.LoadContent(Content, GraphicsDevice);
        }

        protected override void UnloadContent()
        {
            Torvolia.Quizocalypse.Graphics.Preloader.Unload();
        }

        protected override void Update(GameTime gameTime)
        {
            // Copied every frame before the components update, so the question pool sees the
            // current trial state, which changes once the game is bought.
            QuestionGame.Quiz.QuestionPool.IsTrail = Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode;
            
            // Stored before base.Update so components can read this frame's time through
            // Instance.CurrentTime.
            CurrentTime = gameTime;
            base.Update(gameTime);

            // Keeps calling BuyGame each frame while a purchase waits on the sign-in prompt that
            // BuyGame opened.
            if (_TryBuy)
                BuyGame(_TryBuyPlayer);
        }
        bool _TryBuy;
        PlayerIndex _TryBuyPlayer;

        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        private bool _PauseHandled;
        private static Quizocalypse _Instance;
        public static Quizocalypse Instance { get { return _Instance; } }
        TimeSpan _PauseTime;


        bool _ContraMode;
        /// <summary>
        /// Every assignment plays the sound, even one that repeats the current value, and StartRTT
        /// on the graphics root follows the new value.
        /// </summary>
        public bool ContraMode 
        {
            get 
            {
                return _ContraMode;
            }
            set
            {
                _ContraMode = value;
                SoundManager.Play("fx_ching");
                if (_ContraMode)
                    GraphicsManager.Root.StartRTT = true;
                else
                    GraphicsManager.Root.StartRTT = false;
            }
        }

        public void BuyGame(PlayerIndex index)
        {
            // Only a trial copy can be bought, and nothing runs while the Guide is visible. During
            // the sign-in prompt _TryBuy therefore stays set, and Update retries on later frames.
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode == false)
                return;

            if (Microsoft.Xna.Framework.GamerServices.Guide.IsVisible == true)
                return;

            PlayerBase player = Quizocalypse.Instance.PlayerManager.Resolve(index);
            GamePadPlayer gamePadPlayer = (GamePadPlayer)player;

            // Trace: a signed-out player chooses to buy, so ShowSignIn opens one pane for online
            // profiles, _TryBuy is set and the player is remembered. While the prompt shows, calls
            // return at the visibility check. Once it closes, the next call either finds the
            // player signed in and goes on below, or finds them still signed out with _TryBuy set
            // and gives up by clearing it.
            if (gamePadPlayer.IsSignedIn == false)
            {
                if (_TryBuy == false)
                {
                    Microsoft.Xna.Framework.GamerServices.Guide.ShowSignIn(1, true);
                    _TryBuy = true;
                    _TryBuyPlayer = gamePadPlayer.Index;
                }
                else
                {
                    _TryBuy = false;
                }
            }
            else if (gamePadPlayer.IsAlowedToBuyGame == false)
            {
                // Shows an error message box with a single ok button and no callback, and the
                // attempt then ends.
                Microsoft.Xna.Framework.GamerServices.Guide.BeginShowMessageBox(
                    gamePadPlayer.Index,
                    "Not allowed",
                    "You are not allowed to buy games from the Marketplace.",
                    new string[] { "ok" },
                    0,
                    Microsoft.Xna.Framework.GamerServices.MessageBoxIcon.Error,
                    null,
                    null);

                _TryBuy = false;
            }
            else
            {
                _TryBuy = false;

                // The marketplace opens for the same player whose sign-in and purchase permission
                // were checked.
                Microsoft.Xna.Framework.GamerServices.Guide.ShowMarketplace(gamePadPlayer.Index);
            }
        }

        public void ExitGame()
        {
            Exit();
        }
    }
}
