namespace Torvolia.Quizocalypse.Gameplay
{
    /// <summary>
    /// Callback that takes one player.
    /// </summary>
    public delegate void PlayerBaseDelegate(PlayerBase player);
}
