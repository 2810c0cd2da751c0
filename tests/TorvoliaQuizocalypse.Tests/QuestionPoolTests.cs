/*
 * Checks the question pool and the question model in memory, without starting the game. It covers
 * drawing without repeats round by round, trial filtering, the fallback question, display and
 * answer times taken from text length, and reading a quiz from XML. NewQuestion and NewPool build
 * pools of questions that differ only by id, each with the one-letter answers a to d.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Torvolia.Quizocalypse.Gameplay;
using Xunit;

namespace TorvoliaQuizocalypse.Tests
{
    /// <summary>
    /// The question model of part 001.
    /// </summary>
    public class QuestionPoolTests
    {
        static Question NewQuestion(string id)
        {
            Question question = new Question();
            question.Id = id;
            question.MultibleChoiseAnswers.AnswerOne = "a";
            question.MultibleChoiseAnswers.AnswerTwo = "b";
            question.MultibleChoiseAnswers.AnswerThree = "c";
            question.MultibleChoiseAnswers.AnswerFour = "d";
            return question;
        }

        static QuestionPool NewPool(params string[] ids)
        {
            QuestionPool pool = new QuestionPool();
            foreach (string id in ids)
                pool.Add(NewQuestion(id));
            return pool;
        }

        [Fact]
        public void PoolDrawsEveryQuestionOnceARoundThenRefills()
        {
            QuestionPool pool = NewPool("a", "b", "c", "d", "e");
            for (int round = 0; round < 3; round++)
            {
                // Five draws from five questions give each one once per round in any order, and
                // the pool then refills for the next round; sorting takes the order out of the
                // comparison.
                List<string> drawn = Enumerable.Range(0, 5).Select(i => pool.GetNextQuestion().Id).ToList();
                Assert.Equal(new[] { "a", "b", "c", "d", "e" }, drawn.OrderBy(id => id));
            }
        }

        [Fact]
        public void TrialDrawsOnlyQuestionsWithTrialIdsAndSwitchingModeRefills()
        {
            QuestionPool pool = NewPool("full_1", "01th_68", "full_2", "ex_12", "03jb_036");
            pool.IsTrail = true;
            // In trial only three of the five ids are ever drawn, so six draws make two full
            // rounds of those three.
            List<string> drawn = Enumerable.Range(0, 6).Select(i => pool.GetNextQuestion().Id).ToList();
            Assert.Equal(new[] { "01th_68", "03jb_036", "ex_12" }, drawn.Take(3).OrderBy(id => id));
            Assert.Equal(new[] { "01th_68", "03jb_036", "ex_12" }, drawn.Skip(3).OrderBy(id => id));

            // One draw leaves the trial round part used. Switching back must start a fresh round
            // over all five, which five distinct ids in five draws show.
            pool.GetNextQuestion();
            pool.IsTrail = false;
            Assert.Equal(5, Enumerable.Range(0, 5).Select(i => pool.GetNextQuestion().Id).Distinct().Count());
        }

        [Fact]
        public void ModeWithoutQuestionsGivesTheBuiltInQuestion()
        {
            QuestionPool pool = NewPool("full_1");
            pool.IsTrail = true;
            // With no question allowed in trial, the pool hands out a built-in question with right
            // answer 3 that is not one of its own.
            Question question = pool.GetNextQuestion();
            Assert.Equal("can i haz a cheezburger ?", question.QuestionText);
            Assert.Equal(3, question.MultibleChoiseAnswers.RightAnswer);
            Assert.DoesNotContain(question, pool);
        }

        [Fact]
        public void PoolDrawsAHitTheWordQuestionThatHasNoMultipleChoiceAnswers()
        {
            QuestionPool pool = new QuestionPool();
            // The question from GetAnalogieTest is in HitTheWord mode and carries no multiple
            // choice answers.
            pool.Add(pool.GetAnalogieTest());
            Question question = pool.GetNextQuestion();
            Assert.Equal(QuestionMode.HitTheWord, question.QuestionMode);
            // The expected time follows the rule of the next test, 5 seconds plus 5.5 per 200
            // characters, with 13 in place of the length.
            Assert.Equal(5 + 13 / 200f * 5.5f, question.DisplayTime, 3);
        }

        [Fact]
        public void DisplayAndAnswerTimesGrowWithTextLengthUpTo200Characters()
        {
            Question question = NewQuestion("t");
            question.QuestionText = new string('q', 100);
            question.MultibleChoiseAnswers.AnswerOne = new string('a', 50);
            question.MultibleChoiseAnswers.AnswerTwo = new string('a', 300);
            // Question text gives 5 + 5.5 · length / 200, so 100 characters give 7.75. Each answer
            // gets 1 + length / 200, so 50 characters give 1.25, 300 are capped at 200 for 2, and
            // the one-letter c gives 1.005.
            question.CalcDisplayTime();
            Assert.Equal(7.75f, question.DisplayTime, 3);
            Assert.Equal(1.25f, question.MultibleChoiseAnswers.AnswerOneTime, 3);
            Assert.Equal(2f, question.MultibleChoiseAnswers.AnswerTwoTime, 3);
            Assert.Equal(1.005f, question.MultibleChoiseAnswers.AnswerThreeTime, 3);

            // 400 characters are capped at 200 as well: 5 + 5.5 = 10.5.
            question.QuestionText = new string('q', 400);
            question.CalcDisplayTime();
            Assert.Equal(10.5f, question.DisplayTime, 3);
        }

        [Fact]
        public void QuizIsReadFromXmlWithItsQuestions()
        {
            const string Xml = "<Quiz><QuestionPool><Question><Area>Film</Area><ScoreGiven>800</ScoreGiven>"
                    + "<QuestionText>Which?</QuestionText><MultibleChoiseAnswers><AnswerOne>x</AnswerOne>"
                    + "<RightAnswer>2</RightAnswer></MultibleChoiseAnswers><Id>ex_6</Id></Question>"
                    + "<Question><Id>ex_7</Id></Question></QuestionPool><Name>Test</Name></Quiz>";
            // The second question holds only an Id. The first leaves out QuestionMode and
            // TimeInSec, which read back as MultibleChoise and 20.
            Quiz quiz = (Quiz)new XmlSerializer(typeof(Quiz)).Deserialize(new StringReader(Xml));

            Assert.Equal("Test", quiz.Name);
            Question first = quiz.QuestionPool.First();
            Assert.Equal(new[] { "ex_6", "ex_7" }, quiz.QuestionPool.Select(q => q.Id));
            Assert.Equal(QuestionMode.MultibleChoise, first.QuestionMode);
            Assert.Equal(800, first.ScoreGiven);
            Assert.Equal(20f, first.TimeInSec);
            Assert.Equal(2, first.MultibleChoiseAnswers.RightAnswer);
            // The answers indexer counts from 0, so [0] is AnswerOne, unlike DisplayAnswer's
            // index, which starts at 1.
            Assert.Equal("x", first.MultibleChoiseAnswers[0]);
        }
    }
}
