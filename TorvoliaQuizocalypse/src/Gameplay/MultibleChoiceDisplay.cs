/*
 * Runs the four-answer question screen through its phases. ChangeToShowAnsers resets the four
 * answer panels and the answer timer, and ShowAnswers then starts each panel's display animation
 * in turn using per-answer delays from the question and stamps in the brain icon just before 6
 * seconds. ChangeAlowAnswering unlocks the panels, while AlowAnswering shows the score in grams
 * and shrinks the brain as question time runs out. ChangeAbsweringFinisht hangs each player's
 * marker on the chosen panel and sets _IsFinished. ChangePresentRightAnswer replays the panels and
 * flashes the correct one green.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Torvolia.Quizocalypse.Graphics;
using Torvolia.Quizocalypse.Animation;
using Torvolia.Quizocalypse.Gui;

namespace Torvolia.Quizocalypse.Gameplay
{
    public class MultibleChoiceDisplay : QuestionDisplay
    {
        const float ANSWER_SHOW_TIME = 0.6f;
        /// <summary>
        /// The first panel starts once mode time passes 0.2 seconds.
        /// </summary>
        const float ANSWER_CHANGE_TIME = 0.2f;

        /// <summary>
        /// Mode time after which the next panel may start; it accumulates the question's per-answer
        /// times.
        /// </summary>
        float AnswerTimer = 0f;
        DisplayAnswer _AnswerDisplayOne;
        DisplayAnswer _AnswerDisplayTwo;
        DisplayAnswer _AnswerDisplayThree;
        DisplayAnswer _AnswerDisplayFour;

        public override Question Question
        {
            get
            {
                return base.Question;
            }
            set
            {
                base.Question = value;

                _AnswerDisplayOne.Question = value;
                _AnswerDisplayTwo.Question = value;
                _AnswerDisplayThree.Question = value;
                _AnswerDisplayFour.Question = value;
            }
        }

        Sprite _AnswerBrainBg = new Sprite("Textures/Quiz/BackGroundTimer");
        Sprite _AnswerBrain = new Sprite("Textures/Quiz/BrainOnely");
        Lable _AnswerBrainWaight = new Lable();
        StampAnimation _AnswerBrainAnim = new StampAnimation(0.2f);
        ScreenElement _AnswerBrainContainer = new ScreenElement();

        FlashColorAnimation _RightAnswer = new FlashColorAnimation(2.0f);

        public MultibleChoiceDisplay()
        {
            _AnswerDisplayOne = new DisplayAnswer(1);
            Add(_AnswerDisplayOne);

            _AnswerDisplayTwo = new DisplayAnswer(2);
            Add(_AnswerDisplayTwo);

            _AnswerDisplayThree = new DisplayAnswer(3);
            Add(_AnswerDisplayThree);

            _AnswerDisplayFour = new DisplayAnswer(4);
            Add(_AnswerDisplayFour);

            // The staggered x positions give the four panels a diamond layout.
            _AnswerDisplayOne.SetFinalPos(new Vector2(330, 210));
            _AnswerDisplayTwo.SetFinalPos(new Vector2(250, 290));
            _AnswerDisplayThree.SetFinalPos(new Vector2(410, 370));
            _AnswerDisplayFour.SetFinalPos(new Vector2(330, 450));

            _AnswerDisplayOne.DrawOrder = 0.5f;
            _AnswerDisplayTwo.DrawOrder = 0.5f;
            _AnswerDisplayThree.DrawOrder = 0.5f;
            _AnswerDisplayFour.DrawOrder = 0.5f;

            Add(_AnswerBrainContainer);

            _AnswerBrainContainer.Add(_AnswerBrain);
            _AnswerBrainContainer.Add(_AnswerBrainBg);
            _AnswerBrainContainer.Add(_AnswerBrainWaight);

            _AnswerBrainContainer.LocalPosition = new Vector2(880, 70);

            _AnswerBrain.DrawOrder = 0.5f;
            _AnswerBrain.LocalPivot = new Vector2(108, 130);
            _AnswerBrain.LocalPosition = new Vector2(270, 250);

            _AnswerBrainWaight.DrawOrder = 0.6f;
            _AnswerBrainWaight.LocalPosition = new Vector2(260, 145);
            _AnswerBrainWaight.Text = "";
            _AnswerBrainWaight.LocalColor = Color.White;
            _AnswerBrainWaight.Font = "Fonts/QuestionNormal";
            _AnswerBrainWaight.Orientation = TextOrientation.Right;

            _AnswerBrainBg.LocalPosition = new Vector2(10, -10);

            _AnswerBrainAnim.Element = _AnswerBrain;

            _RightAnswer.FleshColor = Color.Green;
        }

        public override void ChangeToShowAnsers()
        {
            base.ChangeToShowAnsers();

            _AnswerDisplayOne.DisplayAnimation.Reset();
            _AnswerDisplayTwo.DisplayAnimation.Reset();
            _AnswerDisplayThree.DisplayAnimation.Reset();
            _AnswerDisplayFour.DisplayAnimation.Reset();

            // The brain stays hidden until the stamp window in ShowAnswers switches it on.
            _AnswerBrain.Enabled = false;

            _AnswerDisplayOne.ClearPlayerElements();
            _AnswerDisplayTwo.ClearPlayerElements();
            _AnswerDisplayThree.ClearPlayerElements();
            _AnswerDisplayFour.ClearPlayerElements();

            _AnswerBrainWaight.Text = "";

            _AnswerDisplayOne.AnswerEnabled = false;
            _AnswerDisplayTwo.AnswerEnabled = false;
            _AnswerDisplayThree.AnswerEnabled = false;
            _AnswerDisplayFour.AnswerEnabled = false;

            // Handled records which panels have already started their display animation, so each
            // panel's Play happens only once per question.
            _AnswerDisplayOne.Handled = false;
            _AnswerDisplayTwo.Handled = false;
            _AnswerDisplayThree.Handled = false;
            _AnswerDisplayFour.Handled = false;

            // AnswerOneTime sets the delay before panel two, not panel one; with AnswerOneTime 1.0
            // and AnswerTwoTime 1.5, panel one starts after 0.2 s, panel two after 1.0 s and panel
            // three after 2.5 s.
            AnswerTimer = 0;
            AnswerTimer += _Question.MultibleChoiseAnswers.AnswerOneTime;
        }

        public override void ShowAnswers(float TimeInMode)
        {
            base.ShowAnswers(TimeInMode);

            if (TimeInMode > ANSWER_CHANGE_TIME && !_AnswerDisplayOne.Handled)
            {
                _AnswerDisplayOne.DisplayAnimation.Play();
                _AnswerDisplayOne.Handled = true;
            }

            // Each check raises AnswerTimer before the next check runs, so one long frame that
            // passes several thresholds can start more than one panel in the same call.
            if (TimeInMode > AnswerTimer && !_AnswerDisplayTwo.Handled)
            {
                _AnswerDisplayTwo.DisplayAnimation.Play();
                _AnswerDisplayTwo.Handled = true;
                AnswerTimer += _Question.MultibleChoiseAnswers.AnswerTwoTime;
            }

            if (TimeInMode > AnswerTimer && !_AnswerDisplayThree.Handled)
            {
                _AnswerDisplayThree.DisplayAnimation.Play();
                _AnswerDisplayThree.Handled = true;
                AnswerTimer += _Question.MultibleChoiseAnswers.AnswerThreeTime;
            }

            if (TimeInMode > AnswerTimer && !_AnswerDisplayFour.Handled)
            {
                _AnswerDisplayFour.DisplayAnimation.Play();
                _AnswerDisplayFour.Handled = true;
                AnswerTimer += _Question.MultibleChoiseAnswers.AnswerFourTime;
            }

            // This runs on every update during the last LenghtInSec before 6 seconds;
            // StampAnimation re-applies its start scale and sound only when it is not already
            // active.
            if (TimeInMode > 6f - _AnswerBrainAnim.LenghtInSec && TimeInMode < 6f)
            {
                _AnswerBrain.Enabled = true;
                _AnswerBrainAnim.Play();
            }
        }

        public override void ChangeAlowAnswering()
        {
            _AnswerDisplayOne.AnswerEnabled = true;
            _AnswerDisplayTwo.AnswerEnabled = true;
            _AnswerDisplayThree.AnswerEnabled = true;
            _AnswerDisplayFour.AnswerEnabled = true;
        }


        public override void ChangeAbsweringFinisht(IEnumerable<QuestionGame.PlayingPlayer> Players)
        {
            base.ChangeAbsweringFinisht(Players);

            foreach (QuestionGame.PlayingPlayer p in Players)
            {
                // An answer outside 1 to 4 adds no marker to any panel.
                switch (p.Answer)
                {
                    case 1:
                        _AnswerDisplayOne.AddPlayerElement(p.Display.AnswerElement);
                        break;
                    case 2:
                        _AnswerDisplayTwo.AddPlayerElement(p.Display.AnswerElement);
                        break;
                    case 3:
                        _AnswerDisplayThree.AddPlayerElement(p.Display.AnswerElement);
                        break;
                    case 4:
                        _AnswerDisplayFour.AddPlayerElement(p.Display.AnswerElement);
                        break;
                }
            }

            _IsFinished = true;
        }

        public override void ChangePresentRightAnswer()
        {
            base.ChangePresentRightAnswer();

            _AnswerDisplayOne.DisplayAnimation.Play();
            _AnswerDisplayTwo.DisplayAnimation.Play();
            _AnswerDisplayThree.DisplayAnimation.Play();
            _AnswerDisplayFour.DisplayAnimation.Play();

            switch (_Question.MultibleChoiseAnswers.RightAnswer)
            {
                case 1:
                    _RightAnswer.Element = _AnswerDisplayOne.BackGround;
                    // In each case the other three panels' animations keep playing, while the
                    // correct panel's animation is switched off and its background becomes the
                    // target of the two-second green flash.
                    _AnswerDisplayOne.DisplayAnimation.Active = false;
                    break;
                case 2:
                    _RightAnswer.Element = _AnswerDisplayTwo.BackGround;
                    _AnswerDisplayTwo.DisplayAnimation.Active = false;
                    break;
                case 3:
                    _RightAnswer.Element = _AnswerDisplayThree.BackGround;
                    _AnswerDisplayThree.DisplayAnimation.Active = false;
                    break;
                case 4:
                    _RightAnswer.Element = _AnswerDisplayFour.BackGround;
                    _AnswerDisplayFour.DisplayAnimation.Active = false;
                    break;
            }

            _RightAnswer.Play();
        }

        public override void PresentRightAnswer()
        {
        }

        public override void AlowAnswering(float TimeInMode)
        {
            base.AlowAnswering(TimeInMode);

            _AnswerBrainWaight.Text = CurrentScore + " g";

            // Progress reduces to TimeInMode / TimeInSec; with TimeInSec 10 and TimeInMode 5,
            // progress is 0.5, Lerp gives 0.6, and cos(50) * 0.05 is about 0.048, so the scale is
            // about 0.63.
            float Left = _Question.TimeInSec - TimeInMode;
            float progress = 1 - Left/_Question.TimeInSec;
            float targetScale = MathHelper.Lerp(1f, 0.2f, progress);
            // The wobble adds plus or minus 5% of the current scale, repeating about every 0.63
            // seconds.
            float wobble = (Convert.ToSingle(Math.Cos(TimeInMode * 10)) * 0.05f);
            targetScale += wobble * targetScale;
            _AnswerBrain.LocalScale = Vector2.One * targetScale;
        }
    }
}
