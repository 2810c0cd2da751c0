using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Torvolia.Quizocalypse.Animation;
using Torvolia.Quizocalypse.Graphics;
using Torvolia.Quizocalypse.Gameplay;

namespace Torvolia.Quizocalypse.Gui
{
    /// <summary>
    /// handels the representation of a single Question answer
    /// </summary>
    public class DisplayAnswer : ScreenElement
    {
        #region Static CONST
        /// <summary>
        /// The position for the next player element
        /// </summary>
        static readonly Vector2 PlayerElementsOffset = new Vector2(120f, 0);
        #endregion

        #region private Fields
        /// <summary>
        /// value of <see cref="Question"/> property
        /// </summary>
        private Question _Question;
        /// <summary>
        /// value of <see cref="AnswerIndex "/> property
        /// </summary>
        private int _AnswerIndex;
        /// <summary>
        /// The label showing the answer text
        /// </summary>
        private Lable _LableAnswerText = new Lable();

        /// <summary>
        /// Has no texture until the Question property is set, because only UpdateAnswer assigns the
        /// button icon.
        /// </summary>
        private Sprite _DisplayKey = new Sprite("");
        /// <summary>
        /// value of <see cref="BackGround"/> property
        /// </summary>
        private Sprite _BackGround = new Sprite("Textures/Gui/BackGroundAnswer");
        /// <summary>
        /// The players elements
        /// </summary>
        private ScreenElement _PlayerElements = new ScreenElement();
        /// <summary>
        /// The animation for displaying an answer
        /// </summary>
        public PositionAnimation DisplayAnimation = new PositionAnimation(0.4f, new Vector2(-1380, 0), new Vector2(0, 0));
        /// <summary>
        /// If <code>true</code> questions has already been handled
        /// </summary>
        public bool Handled;
        /// <summary>
        /// value of <see cref="AnswerEnabled "/> property
        /// </summary>
        private bool _AnswerEnabled;
        /// <summary>
        /// The next players elemento pos
        /// </summary>
        private Vector2 _NextPlayerElementPos = Vector2.Zero;
        #endregion

        #region public Properties
        /// <summary>
        /// Gets /Sets the question which of witch solution should be display
        /// </summary>
        public Question Question
        {
            // Setting a question also refreshes the text and the key icon. It must not be null,
            // because UpdateAnswer reads its answers.
            get { return _Question; }
            set 
            {
                _Question = value;
                UpdateAnswer();
            }
        }
        /// <summary>
        /// Gets/Sets the index of the answer to be displayed
        /// </summary>
        public int AnswerIndex
        {
            get { return _AnswerIndex; }
            set
            {
                // Intended answer indices are 1 to 4. Index 1 maps to AnswerOne and the Y icon, 2
                // to X, 3 to B, and 4 to A.
                if(value>4 || value<1)
                    throw new ArgumentOutOfRangeException(string.Format("can onely handle question indext from 0 to 3 you tryed {0}", value));
                _AnswerIndex = value;
                UpdateAnswer();
            }
        }

        /// <summary>
        /// Gets the <code>BackGround</code>
        /// </summary>
        public Sprite BackGround { get { return _BackGround; } }

        /// <summary>
        /// A disabled answer greys its key icon to half-transparent mid grey. The answer text keeps
        /// its colour.
        /// </summary>
        public bool AnswerEnabled
        {
            get { return _AnswerEnabled; }
            set 
            {
                _AnswerEnabled = value;
                if (_AnswerEnabled)
                    _DisplayKey.LocalColor = Color.White;
                else
                    _DisplayKey.LocalColor = new Color(128, 128, 128, 128);
            }
        }
        #endregion

        /// <summary>
        /// Contstructor of <see cref="DisplayAnswer"/>
        /// </summary>
        /// <param name="AnswerIndex">Index of the answer</param>
        public DisplayAnswer(int AnswerIndex)
        {

            // Children are added first and then configured. DrawOrder values layer them:
            // background 0.1, key 0.4, text 0.5, player elements 0.7.
            Add(_LableAnswerText);
            _AnswerIndex = AnswerIndex;
            _LableAnswerText.Font = "Fonts/QuestionNormal";
            _LableAnswerText.LocalColor = Color.White;
            _LableAnswerText.LocalPosition = new Vector2(55, 62);
            _LableAnswerText.DrawOrder = 0.5f;
            _LableAnswerText.CenterText = true;


            Add(_DisplayKey);
            _DisplayKey.LocalPosition = new Vector2(-45, 27);
            _DisplayKey.LocalScale = new Vector2(0.8f, 0.8f);

            _DisplayKey.DrawOrder = 0.4f;

            Add(_BackGround);
            _BackGround.DrawOrder = 0.1f;

            // The animation moves this element itself. Bounce and SecondaryMotion are set after
            // Reset, so they apply to the next play.
            DisplayAnimation.Element = this;
            DisplayAnimation.Reset();
            DisplayAnimation.Bounce = true;
            DisplayAnimation.SecondaryMotion = true;

            // Player markers sit to the right of the answer at half scale. AddPlayerElement lays
            // them out inside this container.
            Add(_PlayerElements);
            _PlayerElements.LocalPosition = new Vector2(500, 50);
            _PlayerElements.DrawOrder = .7f;
            _PlayerElements.LocalScale = new Vector2(.5f, .5f);



        }
        /// <summary>
        /// Sets the final position of fthe display answer
        /// </summary>
        /// <param name="pos">the final position</param>
        public void SetFinalPos(Vector2 pos)
        {
            // Odd answers (1, 3) slide in from the left and even answers (2, 4) from the right,
            // starting 1400 units away. For example, a target of (300,200) for answer 2 starts at
            // (1700,200).
            switch (_AnswerIndex)
            {
                case 1:
                case 3:
                    DisplayAnimation.From = pos - new Vector2(1400, 0);
                    break;
                case 2:
                case 4:
                    DisplayAnimation.From = pos + new Vector2(1400, 0);
                    break;
                // Any other index keeps the previous start position but still gets the new target.
                default:
                    break;
            }
            DisplayAnimation.To = pos;
            // The animation is restarted so the new start and end take effect immediately.
            DisplayAnimation.Reset();
        }
        /// <summary>
        /// Updates the answer and also updates the texture of the display key
        /// </summary>
        void UpdateAnswer()
        {
            // The text and the icon are chosen together so that each answer shows the button that
            // selects it. An index outside 1 to 4 changes neither.
            switch (_AnswerIndex)
            {
                case 1:
                    _LableAnswerText.Text = _Question.MultibleChoiseAnswers.AnswerOne;
                    _DisplayKey.Texture = "Textures/Controler/xboxControllerButtonY";
                    break;
                case 2:
                    _LableAnswerText.Text = _Question.MultibleChoiseAnswers.AnswerTwo;
                    _DisplayKey.Texture = "Textures/Controler/xboxControllerButtonX";
                    break;
                case 3:
                    _LableAnswerText.Text = _Question.MultibleChoiseAnswers.AnswerThree;
                    _DisplayKey.Texture = "Textures/Controler/xboxControllerButtonB";
                    break;
                case 4:
                    _LableAnswerText.Text = _Question.MultibleChoiseAnswers.AnswerFour;
                    _DisplayKey.Texture = "Textures/Controler/xboxControllerButtonA";
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Overriden for debugging
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Answer " + _LableAnswerText.Text;
        }
        /// <summary>
        /// Adds a playerelemnt to the <see cref="_PlayerElements"/>
        /// </summary>
        /// <param name="element"></param>
        public void AddPlayerElement(ScreenElement element)
        {
            // Each new element is placed one offset step to the right of the previous one. The
            // third element added sits at (240,0) in container coordinates.
            element.LocalPosition = _NextPlayerElementPos;
            _PlayerElements.Add(element);
            _NextPlayerElementPos += PlayerElementsOffset;
        }
        /// <summary>
        /// Clears all player elements
        /// </summary>
        public void ClearPlayerElements()
        {
            // The position is reset together with the children so that the next element starts
            // again at the origin.
            _PlayerElements.Clear();
            _NextPlayerElementPos = Vector2.Zero;
        }
    }
}
