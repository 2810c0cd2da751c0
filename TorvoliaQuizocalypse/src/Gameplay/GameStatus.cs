/*
 * Lists the stages a game round can be in, as named values numbered from zero in declaration
 * order.
 */
namespace Torvolia.Quizocalypse.Gameplay
{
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
