/*
 * Shows one quiz question as a text label over a background sprite, both children of this element,
 * and offers virtual hooks for the answering phases that do nothing here. Setting Question pushes
 * its text and id into labels. IsFinished is read-only from outside and is backed by a protected
 * field.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

using Torvolia.Quizocalypse.Graphics;

namespace Torvolia.Quizocalypse.Gameplay
{
    public class QuestionDisplay : ScreenElement
    {
        protected Question _Question;
        public virtual Question Question
        {
            get
            {
                return _Question;
            }
            set
            {
                // The same reference returns early, so setting the current question again does not
                // rewrite the labels.
                if (this._Question == value)
                    return;
                _Question = value;
                this._QuestionInAnswer.Text = value.QuestionText;
                this._QuestionId.Text = value.Id;
            }
        }

        public float CurrentScore { get; set; }

        private Lable _QuestionId = new Lable();
        private Lable _QuestionInAnswer = new Lable();
        private Sprite _QuestionInAnswerBackGround = new Sprite("Textures/Gui/BackGroundQuestionSmall");

        public QuestionDisplay()
        {
            Add(_QuestionInAnswer);
            Add(_QuestionInAnswerBackGround);

            // Add already flagged a sort, so the background's 0.5 against the text's 0.6 puts the
            // background first when this element draws its children.
            _QuestionInAnswerBackGround.DrawOrder = 0.5f;
            _QuestionInAnswerBackGround.LocalPosition = new Vector2(80, 50);

            _QuestionInAnswer.DrawOrder = 0.6f;
            _QuestionInAnswer.LocalColor = Color.White;
            _QuestionInAnswer.Font = "Fonts/QuestionNormal";
            _QuestionInAnswer.LocalPosition = new Vector2(160, 95);
            DrawOrder = 0.5f;
        }

        /// <summary>
        /// Only this class and derived ones can set it; here only ChangeToShowAnsers writes it, and
        /// it writes false.
        /// </summary>
        protected bool _IsFinished;
        public virtual bool IsFinished
        {
            get
            {
                return _IsFinished;
            }
        }

        public virtual void ChangeToShowAnsers()
        {
            this._IsFinished = false;
        }

        public virtual void ShowAnswers(float TimeInMode)
        {
        }

        public virtual void ChangeAlowAnswering()
        {
        }

        public virtual void ChangeAbsweringFinisht(IEnumerable<QuestionGame.PlayingPlayer> Players)
        {
        }

        public virtual void ChangePresentRightAnswer()
        {
        }

        public virtual void PresentRightAnswer()
        {
        }

        public virtual void AlowAnswering(float TimeInMode)
        {
        }
    }
}
