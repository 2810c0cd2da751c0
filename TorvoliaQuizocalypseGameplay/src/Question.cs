using System;
namespace Torvolia.Quizocalypse.Gameplay
{
    /// <summary>
    ///  Question class holds the question
    /// </summary>
    [Serializable]
    public class Question
    {
        /// <summary>
        /// QuestionConctructor sets default time, points and texts
        /// </summary>
        public Question()
        {
            ScoreGiven = 1400;
            TimeInSec = 20;
            Area = "none";
            QuestionText = "new question";
            QuestionMode = Gameplay.QuestionMode.MultibleChoise;
            MultibleChoiseAnswers = new MultibleChoiseAnswers();
            HitTheWordAnswers = new HitTheWordAnswers();
            EstemationAnswer = new EstemationAnswer();
            // This display time holds only until CalcDisplayTime runs.
            DisplayTime = 4;
        }
        #region PublicProperties
        public QuestionMode QuestionMode { get; set; }
        public String Area { get; set; }
        public float DisplayTime { get; set; }
        public int NumberOfTimsUsed { get; set; }
        public int NumberOfTimesRigthAnswerd { get; set; }
        public int ScoreGiven { get; set; }
        public Single TimeInSec { get; set; }
        public string QuestionText { get; set; }
        public string Explanation { get; set; }

        public MultibleChoiseAnswers MultibleChoiseAnswers { get; set; }
        public HitTheWordAnswers HitTheWordAnswers { get; set; }
        public EstemationAnswer EstemationAnswer { get; set; }


        /// <summary>
        /// just a string
        /// </summary>
        public string Id { get; set; }
        #endregion

        #region Overrides

        public override string ToString()
        {
            return "Question " + Id;
        }
        #endregion


        /// <summary>
        /// recalc question time after changes in text
        /// </summary>
        public void CalcDisplayTime()
        {
            // 5 seconds plus up to 5.5 more, linear in length and capped at 200 characters. For
            // example, 100 characters gives 5 + 2.75 = 7.75. Only a multiple-choice question has
            // answer times to refresh; a null QuestionText, or a null answer text there, throws.
            float length = QuestionText.Length;
            if (length > 200)
            {
                length = 200;

            }
            this.DisplayTime = 5 + (length / 200 * 5.5f);
            if (QuestionMode == Gameplay.QuestionMode.MultibleChoise)
                MultibleChoiseAnswers.RefreshAnswerTime();
        }
    }
}
