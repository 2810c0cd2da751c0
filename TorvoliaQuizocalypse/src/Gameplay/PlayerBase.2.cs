namespace Torvolia.Quizocalypse.Gameplay
{
    /// <summary>
    /// Callback that takes one gamepad player.
    /// </summary>
    public delegate void GamePadPlayerDelegate(GamePadPlayer player);

    /// <summary>
    /// Phases of a quiz round; the listed order follows the flow of play.
    /// </summary>
    public enum GameStatus
    {
        ZombieSelect,//player's punkt to diffrentiate
        NewGame,
        Intro,
        ShowArea,
        AllowChooseArea,
        ChoseAreaFinished,
        PrepareQuestion,
        ShowQuestion,
        ShowAnswers,
        AlowAnswering,
        AnsweringFinisht,
        PresentRightAnswer,
        PrsentScore
    }
}
