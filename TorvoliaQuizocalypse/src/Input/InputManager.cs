/*
 * Game component that polls the gamepad wrapper once per update and exposes the most recently
 * constructed instance through the static Instance. The constructor adds itself to the game's
 * components, so Update runs without further registration.
 */
using Microsoft.Xna.Framework;

namespace Torvolia.Quizocalypse.Input
{
    public class InputManager : GameComponent
    {

        private GamePadInput _pad = new GamePadInput();

        private static InputManager _Intsance;
        public GamePadInput Pad
        {
            get
            {
                return _pad;
            }
        }

        public static InputManager Instance
        {
            get
            {
                return _Intsance;
            }
        }

        public InputManager(Game game) : base(game)
        {
            game.Components.Add(this);
            _Intsance = this;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            _pad.Update();
        }
    }
}
