/*
 * Runs the title menu. Initialize builds the menu's scene under the graphics root, places the list
 * items and wires their Clicked events, and the component's enabled state is mirrored onto the
 * list and its container. Simple items open a sub-screen by disabling the list, and Update enables
 * the list again once every sub-screen is closed. Solo, Party and the high score may first need a
 * storage container and a signed-in player, so a click records a pending action and player, and
 * Update carries the action out once the storage status from StorageManager is Sucess and the
 * Guide is closed.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Torvolia.Quizocalypse.Graphics;
using Torvolia.Quizocalypse.Gameplay;
using Torvolia.Quizocalypse.Utility;

namespace Torvolia.Quizocalypse.Menu
{
    public class MainMenu : GameComponent
    {

        Sprite _BackGround = new Sprite("Textures/Gui/BackGroundMenu");
        Sprite _GameTitle = new Sprite("Textures/Quiz/quizocalypse_logo");

        ListMenu _Menu = new ListMenu();
        ListMenuItem _SinglePlayer;
        ListMenuItem _LocalMultiPlayer;
        ListMenuItem _MakeCoffe;
        ListMenuItem _MakeHigsgore;
        ListMenuItem _Credits;
        ListMenuItem _Quit;
        Sprite _Sliver = new Sprite("Textures/Quiz/MenuSaliva");
        Sprite _SliverQuit = new Sprite("Textures/Gui/QuitMenuSaliva");
        Sprite _Info = new Sprite("Textures/Gui/MenueTrialText");
        Lable _Aweseome = new Lable("Aweseome");

        public ListMenu Menu
        {
            get { return _Menu; }
        }
        MakeCoffee _MakeCoffeScreen = new MakeCoffee();
        Credits _CreditsScreen = new Credits();

        ScreenElement _MenuContainer = new ScreenElement();
        public ScreenElement FadeElements = new ScreenElement();

        public MainMenu(Microsoft.Xna.Framework.Game game)
            :base(game)
        {
            game.Components.Add(this);

            // Enabling the menu from outside restores the list and starts the menu music;
            // disabling it switches both the list and the container off.
            EnabledChanged += new EventHandler(MainMenu_EnabledChanged);
            Quizocalypse.Instance.StorageManager.StatusChange += new EventHandler<StorageRequestEventArgs>(StorageManager_StatusChange);
        }

        void StorageManager_StatusChange(object sender, StorageRequestEventArgs e)
        {
            // Storage results arrive only through this event; RequestStorage and Update only ever
            // set Pending or Required.
            _StorageRequest = e.Status;
        }
        void MainMenu_EnabledChanged(object sender, EventArgs e)
        {
            _MenuContainer.Enabled = base.Enabled;
            _Menu.Enabled = base.Enabled;


            if (base.Enabled)
            {
                Quizocalypse.Instance.SoundManager.PlayMusic("mus_menue");
            }

        }
        public override void Initialize()
        {
            base.Initialize();
            Quizocalypse.Instance.GraphicsManager.Root.Add(_MenuContainer);
            Quizocalypse.Instance.GraphicsManager.Root.Add(_Aweseome);
            Quizocalypse.Instance.GraphicsManager.Root.Add(_MakeCoffeScreen);
            Quizocalypse.Instance.GraphicsManager.Root.Add(_CreditsScreen);


            _MenuContainer.Add(_BackGround);
            _MenuContainer.Add(_GameTitle);

            _MenuContainer.Add(FadeElements);

            FadeElements.Add(_Sliver);
            FadeElements.Add(_SliverQuit);

            // Draw orders used here: title 0.1, container and label 0.3, saliva sprites 0.5 and
            // 0.6, list 0.9, and 1 for the sub-screens and the trial text.
            FadeElements.DrawOrder = 0.5f;

            _GameTitle.LocalPosition = new Vector2(190, -30);
            _GameTitle.DrawOrder = 0.1f;

            _MenuContainer.Enabled = base.Enabled;
            _MenuContainer.DrawOrder= 0.3f;
            
            FadeElements.Add(_Menu);
            _Menu.DrawOrder = 0.9f;
            _Menu.Enabled = base.Enabled;

            _Credits = _Menu.Add("Credits");
            _SinglePlayer = _Menu.Add("Solo");
            _MakeHigsgore = _Menu.Add("Highsgore");
            _LocalMultiPlayer = _Menu.Add("Party");
            _MakeCoffe = _Menu.Add("MakeCoffee");
            _Quit = _Menu.Add("Quit");
            _Credits.LocalPosition = new Vector2(250, 410);
            _SinglePlayer.LocalPosition = new Vector2(310, 340);
            _MakeHigsgore.LocalPosition = new Vector2(460, 350);
            _Quit.LocalPosition = new Vector2(600, 585);
            _LocalMultiPlayer.LocalPosition = new Vector2(713, 295);
            _MakeCoffe.LocalPosition = new Vector2(810, 260);

            // Each handler checks Enabled first, so clicks are ignored while the menu component is
            // disabled.
            _SinglePlayer.Clicked += new GamePadPlayerDelegate(_SinglePlayer_Clicked);
            _LocalMultiPlayer.Clicked += new GamePadPlayerDelegate(_LocalMultiPlayer_Clicked);
            _MakeCoffe.Clicked += new GamePadPlayerDelegate(_MakeCoffe_Clicked);

            _MakeHigsgore.Clicked += new GamePadPlayerDelegate(_MakeHigsgore_Clicked);
            _Credits.Clicked += new GamePadPlayerDelegate(_Credits_Clicked);
            _Quit.Clicked += new GamePadPlayerDelegate(_Quit_Clicked);
            _Aweseome.Enabled = false;
            _Aweseome.LocalPosition = new Vector2(30, 650);
            _Aweseome.LocalScale *= 3;




            _Aweseome.DrawOrder = 0.3f;
            _MakeCoffeScreen.Enabled = false;
            _MakeCoffeScreen.DrawOrder = 1;
            _CreditsScreen.Enabled = false;
            _CreditsScreen.DrawOrder = 1;

            _Sliver.DrawOrder = 0.5f;
            _Sliver.LocalPosition = new Vector2(200, 110);


            _SliverQuit.DrawOrder = 0.6f;
            _SliverQuit.LocalPosition = new Vector2(580, 630);
            

            FadeElements.Add(_Info);
            _Info.LocalPosition = new Vector2(820, 140);
            _Info.LocalRotation = -0.2f;
            _Info.LocalScale = new Vector2(0.7f, 0.7f);
            _Info.DrawOrder = 1;
            _Info.Enabled = false;
            _Menu.SelectedIndex = 1;


            Quizocalypse.Instance.SoundManager.PreloadMusic("mus_menue");
            
        }

        void _Quit_Clicked(GamePadPlayer player)
        {
            
            if(!Enabled)
                return;
            Quizocalypse.Instance.ExitGame();
        }

        void _Credits_Clicked(GamePadPlayer player)
        {
            if (!Enabled)
                return;
            // Opening a sub-screen only disables the list; once this screen is disabled again,
            // Update turns the list back on and plays the back sound.
            _CreditsScreen.Enabled = true;
            _Menu.Enabled = false;
        }

        void _MakeHigsgore_Clicked(GamePadPlayer player)
        {
            if (!Enabled)
                return;

            // If storage is already valid, the scores show at once; otherwise Update shows them
            // when storage reports Sucess.
            if (RequestStorage())
                ShowHigScore();
            else
                SetPendingAction(MainMenuAction.ShowHigScore,player);
        }

        private void ShowHigScore()
        {
            _Menu.Enabled = false;
            Quizocalypse.Instance.HigScore.Root.Enabled = true;
        }
        void _MakeCoffe_Clicked(GamePadPlayer player)
        {
            if (!Enabled)
                return;
            _MakeCoffeScreen.Enabled = true;
            _Menu.Enabled = false;
        }

        void _OnlineMultiPlayer_Clicked(GamePadPlayer player)
        {
            if (!Enabled)
                return;
            if (player.Validate())
            {
                Guide.ShowParty(player.Index);
            }else
                Guide.ShowSignIn(1, false);
        }

        void _LocalMultiPlayer_Clicked(GamePadPlayer player)
        {
            if (!Enabled)
                return;

            // Opens sign-in for up to four local players without requiring online accounts; the
            // party starts from Update once storage is ready, the clicking player is valid and the
            // Guide is closed.
            Guide.ShowSignIn(4, false);

            RequestStorage();

            SetPendingAction(MainMenuAction.PlayParty, player);
        }

        void _SinglePlayer_Clicked(PlayerBase player)
        {
            if (!Enabled)
                return;


            // A player who is not signed in gets the one-pane sign-in and must click Solo again;
            // no action is queued.
            if (!player.Validate())
            {
                Guide.ShowSignIn(1, false);
                return;
            }
            RequestStorage();
            SetPendingAction(MainMenuAction.PlaySolo, player);
        }



        MainMenuAction _PendingAction = MainMenuAction.None;
        /// <summary>
        /// The player who clicked is kept for the pending action, and Validate is checked again on
        /// this player every frame until the action runs.
        /// </summary>
        PlayerBase _PendingActionPlayer;

        StorageRequestStatus _StorageRequest;

        public void SetPendingAction(MainMenuAction action ,PlayerBase player)
        {
            _PendingAction = action;
            _PendingActionPlayer = player;
        }

        public bool RequestStorage()
        {
            StorageManager storageManager = Quizocalypse.Instance.StorageManager;

            // A valid container needs no request, so the method returns true and leaves the status
            // field as it is.
            if (storageManager.IsStorageValid)
                return true;
            // While the Guide is open, the request is only marked Required, and Update starts it
            // once the Guide closes; the Party path opens the sign-in Guide just before calling
            // this.
            if (!Guide.IsVisible)
            {
                _StorageRequest = StorageRequestStatus.Pending;
                storageManager.GetStarageContainer();
            }
            else
                _StorageRequest = StorageRequestStatus.Required;


            return false;
        }

        public void StartSolo()
        {
            QuestionGame game = Quizocalypse.Instance.QuestionGame;
            game.NewGame();
            game.AddPlayer(_PendingActionPlayer);
            // If the game has no players after AddPlayer, the menu stays active; the pending
            // action is cleared either way.
            if(game.HasPlayers)
            {

                game.Enabled = true;
                Enabled = false;

            }
            _PendingAction = MainMenuAction.None;

        }
        public void StartParty()
        {
            QuestionGame game = Quizocalypse.Instance.QuestionGame;
            game.NewGame();
            // Unlike StartSolo, this adds no player and checks for none before switching to the
            // game.
            game.SetParty();
            game.Enabled = true;
            Enabled = false;
            _PendingAction = MainMenuAction.None;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // The trial text is shown only in trial mode and is checked again every frame.
            _Info.Enabled = Guide.IsTrialMode;

            // Every sub-screen, including the high-score root, is disabled here, so the list comes
            // back and the back sound plays; this happens once per return because the list is then
            // enabled.
            if(!_Menu.Enabled && !_MakeCoffeScreen.Enabled && !_CreditsScreen.Enabled && !Quizocalypse.Instance.HigScore.Root.Enabled)
            {
                _Menu.Enabled = true;
                Quizocalypse.Instance.SoundManager.Play("fx_menue_button_back");
            }


            // storage request failed
            if (_StorageRequest == StorageRequestStatus.Faild)
            {
                // A failed request drops whatever action was waiting, so the user must click
                // again.
                _PendingAction = MainMenuAction.None;
            }
            else if (_StorageRequest == StorageRequestStatus.Required && !Guide.IsVisible)
            {
                // A request that was deferred while the Guide was open starts here once the Guide
                // has closed.
                Quizocalypse.Instance.StorageManager.GetStarageContainer();
                _StorageRequest = StorageRequestStatus.Pending;
            }



            switch(_PendingAction)
            {
                case MainMenuAction.ShowHigScore:
                // The high score needs nothing but storage.
                if (_StorageRequest == StorageRequestStatus.Sucess)
                {
                    ShowHigScore();
                    _PendingAction = MainMenuAction.None;
                }
                break;

                case MainMenuAction.PlaySolo:
                // Solo and Party also need the waiting player to be signed in and the Guide to be
                // closed, so a sign-in still on screen holds them back.
                if (_StorageRequest == StorageRequestStatus.Sucess && _PendingActionPlayer.Validate() && !Guide.IsVisible)
                {
                    StartSolo();
                    _PendingAction = MainMenuAction.None;
                }
                break;

                case MainMenuAction.PlayParty:
                if (_StorageRequest == StorageRequestStatus.Sucess && _PendingActionPlayer.Validate() && !Guide.IsVisible)
                {
                    StartParty();
                    _PendingAction = MainMenuAction.None;
                }
                break;
            }

        }


    }
}
