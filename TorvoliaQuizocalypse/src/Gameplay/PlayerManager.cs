using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Torvolia.Quizocalypse.Gameplay
{
    public class PlayerManager : GameComponent
    {
        /// <summary>
        /// One slot per PlayerIndex value, so the enum value can be used directly as the array
        /// position.
        /// </summary>
        GamePadPlayer[] _GamePadPlayers = new GamePadPlayer[4];

        public PlayerManager(Game game)
            : base(game)
        {
            // The component registers itself with the game, so callers must not add it to
            // Components a second time.
            game.Components.Add(this);
            // it is not fun to work with arrays who are not syncronous 
            // there for we make them syncrone !!!
            _GamePadPlayers[(int)PlayerIndex.One] = new GamePadPlayer(PlayerIndex.One);
            _GamePadPlayers[(int)PlayerIndex.Two] = new GamePadPlayer(PlayerIndex.Two);
            _GamePadPlayers[(int)PlayerIndex.Three] = new GamePadPlayer(PlayerIndex.Three);
            _GamePadPlayers[(int)PlayerIndex.Four] = new GamePadPlayer(PlayerIndex.Four);
        }
        /// <summary>
        /// player arguments are now as syncrone as a arrray shoud work
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public GamePadPlayer Resolve(PlayerIndex index)
        {
            // Casting the enum to int gives slots 0 to 3; any other value would be out of range
            // for the four-slot array.
            return _GamePadPlayers[(int)index];
        }
        /// <summary>
        /// each none null player ist returned thougth the iterator,
        /// there for we are very memory efficent !
        /// </summary>
        /// <returns></returns>
        public IEnumerable<GamePadPlayer> ListPlayers()
        {
            // Lazy iteration skips null slots; every slot is filled in the constructor, so all
            // four pads are yielded.
            foreach (GamePadPlayer player in _GamePadPlayers)
            {
                if (player != null)
                    yield return player;
            }
        }
    }
}
