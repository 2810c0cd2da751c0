/*
 * A player type that adds nothing to PlayerBase.
 */
namespace Torvolia.Quizocalypse.Gameplay
{
    public class NetworkPlayer : PlayerBase
    {
        public NetworkPlayer()
        { }
    }
}
