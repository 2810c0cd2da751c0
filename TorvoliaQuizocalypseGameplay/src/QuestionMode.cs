using System;

namespace Torvolia.Quizocalypse.Gameplay
{
    /// <summary>
    /// Diffrent modes for game due on each question game mode
    /// </summary>
    [Serializable]
    public enum QuestionMode : byte
    {
        /// <summary>
        /// Byte backed and serializable, so existing numeric values should stay stable when modes
        /// are added.
        /// </summary>
        None = 0,
        MultibleChoise = 1,
        Speed = 2,
        Anagramm = 3,
        FillText = 4,
        HitTheWord = 5,
        Estemation = 6,
    }
}
