/*
 * Delegate types for callbacks that receive a player object.
 */
namespace Torvolia.Quizocalypse.Gameplay
{
    public delegate void PlayerBaseDelegate(PlayerBase player);

    public delegate void GamePadPlayerDelegate(GamePadPlayer player);
}
