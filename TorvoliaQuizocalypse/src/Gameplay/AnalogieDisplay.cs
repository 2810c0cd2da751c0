/*
 * Shows the words of a hit-the-word question one at a time. Setting Question scrambles the word
 * list and starts a fresh enumerator over it. Each ChangeToShowAnsers call advances that
 * enumerator, sets _IsFinished once no word remains, and slides the current word in as a red
 * label.
 */
using System.Collections.Generic;

using Torvolia.Quizocalypse.Animation;
using Torvolia.Quizocalypse.Graphics;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Torvolia.Quizocalypse.Gameplay
{
    public class AnalogieDisplay : QuestionDisplay
    {
        public HitTheWordAnswers.Element Current { get; set; }

        public override Question Question
        {
            get
            {
                return base.Question;
            }
            set
            {
                base.Question = value;
                _Question.HitTheWordAnswers.Scramble();
                _Enum = _Question.HitTheWordAnswers.Words.GetEnumerator();

            }
        }

        IEnumerator<HitTheWordAnswers.Element> _Enum;
        Lable _Word = new Lable();
        /// <summary>
        /// Slides the word along y 350 from x -1280 to x 600 in 0.4 seconds.
        /// </summary>
        PositionAnimation _WordAnim = new PositionAnimation(0.4f, new Vector2(-1280, 350), new Vector2(600, 350));

        public AnalogieDisplay()
        {
            Add(_Word);

            _Word.LocalColor = Color.Red;
            _Word.Font = "Fonts/QuestionBig";

            _WordAnim.Element = _Word;
            _WordAnim.Reset();
            _WordAnim.Bounce = true;
        }

        public override void ChangeToShowAnsers()
        {
            // Advancing before reading Current means the first call after a new Question shows the
            // first word; this needs the Question setter to have run so that _Enum exists.
            _IsFinished = !_Enum.MoveNext();

            base.ChangeToShowAnsers();

            Current = _Enum.Current;
            _Word.Text = Current.Word;
            _WordAnim.Play();
        }   
    }
}
