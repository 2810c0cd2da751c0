using System;
using System.Collections.Generic;

namespace Torvolia.Quizocalypse.Gameplay
{
    /// <summary>
    /// answers for the hit the right word game 
    /// </summary>
    [Serializable]
    public class HitTheWordAnswers
    {
        /// <summary>
        /// element words in the game hit the word
        /// </summary>
        [Serializable]
        public struct Element
        {
            /// <summary>
            /// Element is a struct, so a changed copy read from Words must be written back to the
            /// list.
            /// </summary>
            public string Word { get; set; }
            public bool Used { get; set; }
            public bool IsRight { get; set; }
        }

        public List<Element> Words = new List<Element>();
        private static Random r;

        /// <summary>
        /// Scramble words by ordering them by their hash
        /// </summary>
        public void Scramble()
        {
            if (r == null)
            {
                r = new Random();
            }
            // Orders by the hash of each word, so the result depends only on the words and not on
            // r. A null Word throws.
            Words.Sort(delegate(Element left, Element right)
            {
                return left.Word.GetHashCode().CompareTo(right.Word.GetHashCode());
            });
        }
    }
}
