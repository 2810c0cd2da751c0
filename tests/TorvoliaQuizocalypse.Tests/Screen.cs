using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Torvolia.Quizocalypse.Gameplay;

namespace TorvoliaQuizocalypse.Tests
{
    /// <summary>
    /// Reads what the game printed, and the quiz it plays.
    /// </summary>
    public static class Screen
    {
        public const string ToMenu = "wait 3\nA\nwait 0.2";

        /// <summary>
        /// From the main menu: Solo signs pad 1 in, then starts; the blue zombie is picked and the
        /// game intro started.
        /// </summary>
        public const string StartSolo = ToMenu + "\nA\nwait 0.2\nA\nwait 0.2\nA\nwait 0.5\nA\nwait 1.5\nA";

        static readonly string[] AnswerButtons = { null, "Y", "X", "B", "A" };

        static Quiz _Quiz;

        public static Quiz Quiz
        {
            get
            {
                if (_Quiz == null)
                {
                    using (Stream s = File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Content/Question.xml")))
                        _Quiz = (Quiz)new XmlSerializer(typeof(Quiz)).Deserialize(s);
                }
                return _Quiz;
            }
        }

        /// <summary>
        /// The button that gives answer 1 to 4.
        /// </summary>
        public static string Button(int answer)
        {
            return AnswerButtons[answer];
        }

        /// <summary>
        /// The menu button tinted red as selected.
        /// </summary>
        public static string Selected(string screen)
        {
            return Regex.Match(screen, @"sprite Textures/Gui/ButtonMenu(\w+) at \([^)]*\) color \(255, 80, 80, 255\)").Groups[1].Value;
        }

        public static List<string> Texts(string screen, string at)
        {
            return Regex.Matches(screen, "text \"(.*)\" at \\(" + Regex.Escape(at)).Select(m => m.Groups[1].Value).ToList();
        }

        /// <summary>
        /// The texts drawn at one x, top to bottom.
        /// </summary>
        public static List<string> Column(string screen, int x)
        {
            return Regex.Matches(screen, "text \"(.*)\" at \\(" + x + ", ([-.0-9]+)\\)")
                    .OrderBy(m => double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture))
                    .Select(m => m.Groups[1].Value).ToList();
        }

        /// <summary>
        /// The question shown in big letters on the television, or null.
        /// </summary>
        public static Question Question(string screen)
        {
            List<string> texts = Texts(screen, "150, 240)");
            return texts.Count == 0 ? null : Quiz.QuestionPool.First(q => q.QuestionText == texts[0]);
        }

        /// <summary>
        /// The brain's weight while answering is open: what a right answer now scores, or -1.
        /// </summary>
        public static int Weight(string screen)
        {
            Match m = Regex.Match(screen, "text \"(\\d+) g\"");
            return m.Success ? int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) : -1;
        }

        /// <summary>
        /// Polls until the television shows a question other than the last one.
        /// </summary>
        public static Question NextQuestion(GameProcess game, Question last)
        {
            for (int i = 0; i < 100; i++)
            {
                game.Send("wait 0.5");
                Question question = Question(game.Screen());
                if (question != null && question != last)
                    return question;
            }
            throw new TimeoutException("no next question");
        }

        /// <summary>
        /// Polls until answering opens and returns the brain's weight then.
        /// </summary>
        public static int WaitForAnswering(GameProcess game)
        {
            for (int i = 0; i < 100; i++)
            {
                game.Send("wait 0.25");
                int weight = Weight(game.Screen());
                if (weight >= 0)
                    return weight;
            }
            throw new TimeoutException("answering did not open");
        }

        /// <summary>
        /// The score a right answer one frame after the weight was shown earns: it falls by
        /// ScoreGiven / TimeInSec a second.
        /// </summary>
        public static void AssertScored(Question question, int weight, int scored)
        {
            float perFrame = question.ScoreGiven / question.TimeInSec / 60f;
            Xunit.Assert.InRange(scored, weight - perFrame - 1, weight);
        }
    }
}
