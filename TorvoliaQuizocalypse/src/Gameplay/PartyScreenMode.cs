namespace Torvolia.Quizocalypse.Gameplay
{
    /// <summary>
    /// Describes the current party screen mode
    /// </summary>
    public enum PartyScreenMode : byte
    {
        /// <summary>
        /// Represents the screen shown while playing the game
        /// </summary>
        Normal,
        /// <summary>
        /// Represents the screen displayed when the winner and highscore should be shown
        /// </summary>
        FinalScore
    }        
}
