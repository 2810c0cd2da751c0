using System;

namespace Torvolia.Quizocalypse.Gameplay
{
    [Serializable]
    public class Quiz
    {
        private QuestionPool _QuestionPool = new QuestionPool();

        /// <summary>
        /// Read-only: the pool is created with the quiz and never replaced, so questions are added
        /// through it.
        /// </summary>
        public QuestionPool QuestionPool
        {
            get { return _QuestionPool; }            
        }

        public string Name {get; set;}

        /// <summary>
        /// true if created by the user and not one of the game defaults
        /// </summary>
        public bool UserCreated { get; set; }
    }
}
