/*
 * Pause screen run as a game component that adds itself to the game's components. Initialize
 * builds its visuals under the graphics root, and EnabledChanged keeps them shown or hidden with
 * the component and puts the selection back to index 0. Every click handler does nothing while the
 * menu is disabled: Continue re-enables the question game, MainMenu switches to the main menu and
 * disables this menu, BuyGame starts a purchase for the clicking player while the guide is closed,
 * and Quit exits. Update makes B or Start on any pad act like Continue.
 */
using System;
using System.Linq;

using Torvolia.Quizocalypse.Graphics;
using Torvolia.Quizocalypse.Gameplay;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;

namespace Torvolia.Quizocalypse.Menu
{
    public class PauseMenu : GameComponent
    {
        ScreenElement _MenuContainer = new ScreenElement();
        Sprite _BackGround = new Sprite("Textures/Gui/BackGroundMenu");

        Sprite _MenuTitle = new Sprite("Textures/Quiz/Pause");

        ListMenu _Menu = new ListMenu();
        ListMenuItem _Continue;
        ListMenuItem _MainMenu;
        ListMenuItem _BuyGame;
        ListMenuItem _Quit;

        Sprite _Sliver = new Sprite("Textures/Quiz/MenuPauseSaliva");
        Sprite _SliverQuit = new Sprite("Textures/Gui/QuitMenuSaliva");

        public PauseMenu(Game game)
            : base(game)
        {
            // Registering here means XNA initializes and updates this component along with the
            // game's other components, so callers only need to construct it.
            game.Components.Add(this);
            EnabledChanged += new EventHandler(PauseMenu_EnabledChanged);
        }

        void PauseMenu_EnabledChanged(object sender, EventArgs e)
        {
            _MenuContainer.Enabled = Enabled;
            _Menu.Enabled = Enabled;
            // The selection is reset both when the menu is shown and when it is hidden.
            _Menu.SelectedIndex = 0;
        }

        public override void Initialize()
        {
            base.Initialize();

            Quizocalypse.Instance.GraphicsManager.Root.Add(_MenuContainer);

            _MenuContainer.Add(_BackGround);
            // This copies the current flag, so a menu disabled before Initialize starts hidden.
            _MenuContainer.Enabled = Enabled;
            _MenuContainer.DrawOrder = 1f;

            _MenuContainer.Add(_MenuTitle);
            _MenuContainer.Add(_Menu);
            _MenuContainer.Add(_Sliver);
            _MenuContainer.Add(_SliverQuit);

            _MenuTitle.LocalPosition = new Vector2(190, -30);
            _MenuTitle.DrawOrder = 0.1f;

            _Menu.Enabled = Enabled;
            _Continue = _Menu.Add("Continue");
            _MainMenu = _Menu.Add("MainMenu");
            _BuyGame = _Menu.Add("BuyGame");
            _Quit = _Menu.Add("Quit");

            // Handlers are attached after the items exist, since _Menu.Add creates and returns
            // each item.
            _Continue.Clicked += new GamePadPlayerDelegate(_Continue_Clicked);
            _MainMenu.Clicked += new GamePadPlayerDelegate(_MainMenu_Clicked);
            _BuyGame.Clicked += new GamePadPlayerDelegate(_BuyGame_Clicked);
            _Quit.Clicked += new GamePadPlayerDelegate(_Quit_Clicked);

            _Menu.DrawOrder = 0.7f;

            _Continue.LocalPosition = new Vector2(250, 412);
            _MainMenu.LocalPosition = new Vector2(453, 370);
            _BuyGame.LocalPosition = new Vector2(720, 310);
            _Quit.LocalPosition = new Vector2(600, 585);

            _Sliver.DrawOrder = 0.5f;
            _Sliver.LocalPosition = new Vector2(200, 80);

            _SliverQuit.DrawOrder = 0.6f;
            _SliverQuit.LocalPosition = new Vector2(580, 630);
        }

        void _Continue_Clicked(GamePadPlayer player)
        {
            // Each handler returns while the pause menu is disabled, so clicks delivered then have
            // no effect.
            if (!Enabled)
            {
                return;
            }

            // Continue only re-enables the question game and leaves this menu's own Enabled flag
            // unchanged.
            Quizocalypse.Instance.QuestionGame.Enabled = true;
        }

        void _MainMenu_Clicked(GamePadPlayer player)
        {
            if (!Enabled)
            {
                return;
            }

            // The question game is disabled before the main menu is enabled, and this menu turns
            // itself off last, which hides its visuals through EnabledChanged.
            Quizocalypse.Instance.QuestionGame.Enabled = false;
            Quizocalypse.Instance.MainMenu.Enabled = true;
            Enabled = false;
        }

        void _BuyGame_Clicked(GamePadPlayer player)
        {
            if (!Enabled)
            {
                return;
            }

            // need to wrap all calls to GamerServices calls with this
            if (!Guide.IsVisible)
            {
                // player.Index tells the purchase which controller made the request.
                Quizocalypse.Instance.BuyGame(player.Index);
            }

        }

        void _Quit_Clicked(GamePadPlayer player)
        {
            if (!Enabled)
            {
                return;
            }

            Quizocalypse.Instance.ExitGame();
        }

        public override void Update(GameTime gameTime)
        {
            // While disabled, the menu skips the base update and reads no input.
            if (!Enabled)
            {
                return;
            }

            base.Update(gameTime);

            // need to wrap all calls to GamerServices calls with this
            if (Guide.IsVisible)
            {
                return;
            }

            // grab any controller
            PlayerIndex player;
            // IsHit reports in player which pad pressed the button; Start is checked only when no
            // B press was seen, and Resolve turns that index into the GamePadPlayer passed to the
            // Continue handler.
            if (Quizocalypse.Instance.Input.Pad.IsHit(Buttons.B, out player) ||
                Quizocalypse.Instance.Input.Pad.IsHit(Buttons.Start, out player))
            {
                _Continue_Clicked(Quizocalypse.Instance.PlayerManager.Resolve(player));
            }
        }
    }
}
