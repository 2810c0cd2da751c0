/*
 * Holds a quiz's questions and hands them out at random, without repeating within a round. _Pool
 * keeps all added questions, while _UsedPool holds those still to be drawn in the current round.
 * GetNextQuestion refills _UsedPool through FillPool when it is empty, then removes a random pick
 * from it. In trial mode a round is built only from the fixed id list, looked up in _Pool by
 * GetById. When nothing can be drawn, a hard-coded multiple-choice question is returned instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace Torvolia.Quizocalypse.Gameplay
{
    /// <summary>    
    /// Pool of questions with random selection
    /// </summary>
    [Serializable]
    public class QuestionPool : IEnumerable<Question>
    {
        /// <summary>
        /// Every question added; enumeration goes over this list.
        /// </summary>
        private List<Question> _Pool = new List<Question>();
        /// <summary>
        /// Questions not yet drawn in the current round; GetNextQuestion shrinks it and FillPool
        /// rebuilds it.
        /// </summary>
        private List<Question> _UsedPool = new List<Question>();
        /// <summary>
        /// Only advanced by GetNextQuestion and wrapped by the setter; it does not choose which
        /// question is drawn.
        /// </summary>
        private int _QuestionPos;
        Random r = new Random();
        private bool _IsTrail;

        /// <summary>
        /// position in pool, wraps around at both ends
        /// </summary>
        public int QuestionPos
        {
            // With 5 questions, setting 5 gives 0 and setting -1 gives 4. With an empty pool,
            // setting -1 leaves -1, because -1 is not greater than -1.
            get { return _QuestionPos; }
            set
            {
                _QuestionPos = value;
                if (_QuestionPos < 0)
                {
                    _QuestionPos = _Pool.Count - 1;
                }

                if (_QuestionPos > _Pool.Count - 1)
                {
                    _QuestionPos = 0;
                }
            }
        }

        /// <summary>
        /// true if only trial questions are used
        /// </summary>
        public bool IsTrail
        {
            get
            {
                return _IsTrail;
            }
            set
            {
                // Setting the same value returns early, so the current round is not refilled and
                // its progress is kept.
                if (_IsTrail == value)
                {
                    return;
                }
                _IsTrail = value;
                // Switching mode rebuilds the round at once and drops any questions not yet drawn.
                FillPool();
            }
        }

        /// <summary>
        /// Returns the next question from the pool
        /// </summary>
        /// <returns>Question from the pool</returns>
        public Question GetNextQuestion()
        {
            if (_UsedPool.Count <= 0)
            {
                FillPool();
            }

            Question tmpQuestion;
            // Still empty after a refill when the pool has no questions or, in trial mode, when no
            // listed id matched.
            if (_UsedPool.Count > 0)
            {
                // Next(Count) returns a value from 0 to Count - 1, so the index is always valid
                // here.
                int index = r.Next(_UsedPool.Count);
                tmpQuestion = _UsedPool[index];
                // Question does not override Equals, so this removes the first entry with the same
                // reference.
                _UsedPool.Remove(tmpQuestion);
                // Recomputed on every draw, so text edits made since the question was last shown
                // are reflected.
                tmpQuestion.CalcDisplayTime();
                QuestionPos += 1;
                return tmpQuestion;

            }
            else
            {
                // The fallback question is not added to either list, and CalcDisplayTime is not
                // called for it, so its DisplayTime stays at the constructor default of 4.
                tmpQuestion = new Question();
                tmpQuestion.Area = "In tha interwebbzz";
                tmpQuestion.QuestionMode = QuestionMode.MultibleChoise;
                tmpQuestion.QuestionText = "can i haz a cheezburger ?";
                tmpQuestion.ScoreGiven = 100;
                tmpQuestion.TimeInSec = 30;
                var answ = new MultibleChoiseAnswers();
                answ.AnswerOne = "nowzz";
                answ.AnswerTwo = "shure go ahead and grab one";
                answ.AnswerThree = "shure but put the cat down";
                answ.AnswerFour = "GTFO faggod";
                // One-based, so AnswerThree is the right one.
                answ.RightAnswer = 3;
                tmpQuestion.MultibleChoiseAnswers = answ;


                return tmpQuestion;
            }
        }

        /// <summary>
        /// fill pool with question by pool mode
        /// </summary>
        private void FillPool()
        {
            // Any questions not yet drawn are discarded before the new round is built.
            _UsedPool.Clear();

            if (!_IsTrail)
            {
                // Each pooled question goes in once per round.
                _UsedPool.AddRange(_Pool);
            }
            else
            {
                Question tmpQuest;
                // Ids are taken in array order, and ids with no matching question in _Pool are
                // skipped.
                foreach (var item in TrailQuestions)
                {
                    tmpQuest = GetById(item);
                    if (tmpQuest != null)
                    {
                        _UsedPool.Add(tmpQuest);
                    }
                }
            }
        }

        /// <summary>
        /// find question by its id string
        /// </summary>
        /// <param name="IdString">Idstring to find question</param>
        /// <returns>question with string or null if not found</returns>
        private Question GetById(string IdString)
        {
            // Linear search that returns the first question with an equal Id.
            foreach (var item in _Pool)
            {
                if (item.Id == IdString)
                {
                    return item;
                }

            }
            return null;
        }

        /// <summary>
        /// Add questioon to pool
        /// </summary>
        /// <param name="question">question instance to add</param>
        public void Add(Question question)
        {
            // Only _Pool changes, so a newly added question can be drawn only after the next
            // refill.
            _Pool.Add(question);
        }

        /// <summary>
        /// remove Question from pool + no longer used
        /// </summary>
        /// <param name="question">question to remove</param>
        public void Remove(Question question)
        {
            // _UsedPool is left as is, so a removed question can still be drawn until the current
            // round is refilled.
            _Pool.Remove(question);
        }

        /// <summary>
        /// Test question for the hit the word mode
        /// </summary>
        /// <returns>test question</returns>
        public Question GetAnalogieTest()
        {
            // Builds a standalone HitTheWord question that is never added to the pool.
            var quest = new Question();
            quest.Area = "Test";
            quest.QuestionMode = QuestionMode.HitTheWord;
            quest.QuestionText = "is it awesome";
            quest.TimeInSec = 5;
            quest.ScoreGiven = 100;

            var answers = new HitTheWordAnswers();
            for (int i = 0; i < 8; i++)
            {
                var el = new HitTheWordAnswers.Element();
                // Even indexes give the right words, so 0, 2, 4 and 6 are right and 1, 3, 5 and 7
                // are wrong, four of each.
                if(i % 2 == 0)
                {
                    el.IsRight = true;
                    el.Word = "war " + i.ToString();
                }
                else
                {
                    el.Word = "wohre " + i.ToString();
                }
                answers.Words.Add(el);
            }
            quest.HitTheWordAnswers = answers;
            return quest;
        }

        #region IEnumerable<Question> Members

        /// <summary>
        /// Enumerates every added question, not only those left in the current round.
        /// </summary>
        IEnumerator<Question> IEnumerable<Question>.GetEnumerator()
        {
            return _Pool.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Uses the same _Pool list as the generic enumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _Pool.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// trial questonsi saved in code
        /// </summary>
        private static readonly string[] TrailQuestions = new string[] { "01th_68"
            ,"01th_30"
            ,"01th_24"
            ,"02th_47"
            ,"02jb_12"
            ,"01th_37"
            ,"ex_12"
            ,"02jb_19"
            ,"02jb_34"
            ,"02th_31"
            ,"02jb_16"
            ,"01th_17"
            ,"02jb_42"
            ,"02th_34"
            ,"02jb_22"
            ,"03jb_019"
            ,"03jb_058"
            ,"02th_74"
            ,"ex_7"
            ,"02jb_30"
            ,"04th_002"
            ,"02th_22"
            ,"04th_005"
            ,"ex_6"
            ,"01th_74"
            ,"03jb_036"
        };

    }
}
