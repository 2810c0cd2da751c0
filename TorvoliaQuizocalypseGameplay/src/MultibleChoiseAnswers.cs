/*
 * Stores the four answer texts of a multiple-choice question, reachable through named properties
 * or a zero-based indexer, plus the one-based number of the right answer. RefreshAnswerTime
 * derives a time for each answer from its text length, and Question.CalcDisplayTime calls it for
 * multiple-choice questions.
 */
using System;

namespace Torvolia.Quizocalypse.Gameplay
{
    [Serializable]
    public class MultibleChoiseAnswers
    {
        /// <summary>
        /// Fixed at four slots, with AnswerOne to AnswerFour mapping to indexes 0 to 3; the slots
        /// start as null until set.
        /// </summary>
        private string[] _Answers = new string[4];
        public MultibleChoiseAnswers()
        {
            // One-based, so 1 means AnswerOne.
            RightAnswer = 1;
        }
        public string AnswerOne
        {
            get
            {
                return _Answers[0];
            }
            set
            {
                _Answers[0] = value;
            }
        }
        public string AnswerTwo
        {
            get
            {
                return _Answers[1];
            }
            set
            {
                _Answers[1] = value;
            }
        }
        public string AnswerThree
        {
            get
            {
                return _Answers[2];
            }
            set
            {
                _Answers[2] = value;
            }
        }
        public string AnswerFour
        {
            get
            {
                return _Answers[3];
            }
            set
            {
                _Answers[3] = value;
            }
        }
        public float AnswerOneTime
        {
            get;set;
        }
        public float AnswerTwoTime
        {
            get; set;
        }
        public float AnswerThreeTime
        {
            get; set;
        }
        public float AnswerFourTime
        {
            get; set;
        }
        /// <summary>
        /// Zero-based, unlike RightAnswer, so this[RightAnswer - 1] is the right text; an index
        /// outside 0 to 3 throws IndexOutOfRangeException.
        /// </summary>
        public string this[int AnswerIndex]
        {
            get
            {
                return _Answers[AnswerIndex];
            }
            set
            {
                _Answers[AnswerIndex] = value;
            }
        }

        /// <summary>
        /// one based answer which answer is corret
        /// </summary>
        public int RightAnswer { get; set; }

        public void RefreshAnswerTime()
        {
            AnswerOneTime = CalcAnswerTime(AnswerOne);
            AnswerTwoTime = CalcAnswerTime(AnswerTwo);
            AnswerThreeTime = CalcAnswerTime(AnswerThree);
            AnswerFourTime = CalcAnswerTime(AnswerFour);
        }

        private float CalcAnswerTime(string Text)
        {
            // A null answer text throws here, so all four answers must be set first.
            float length = Text.Length;
            if (length > 200)
            {
                length = 200;

            }
            // Ranges from 1 to 2 and is capped at 200 characters; for example, 100 characters
            // gives 1 + 100 / 200 = 1.5.
            return 1 + (length / 200 * 1);
        }

    }
}
