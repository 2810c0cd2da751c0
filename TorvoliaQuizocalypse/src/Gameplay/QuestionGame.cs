/*
 * Runs one quiz game as an XNA game component. It builds a tree of screen elements: the television
 * with its question and answer displays, the round counter, the party slots and the buttons. It
 * loads the question set from XML and drives a state machine from Update, with one handler per
 * GameStatus. Players join through AddPlayer, either in join order or by picking a slot in the
 * party intro, and leave through RemovePlayer. Each round runs ShowArea, PrepareQuestion,
 * ShowQuestion, ShowAnswers, AlowAnswering, AnsweringFinisht and PresentRightAnswer, then returns
 * to ShowArea or, after QUESTION_COUNT rounds, goes to the final score screen. The handlers share
 * _TimeInMode and _StateHandled, which SetState resets, and choose their steps from time windows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvolia.Quizocalypse.Graphics;
using Microsoft.Xna.Framework;
using System.IO;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;
using Torvolia.Quizocalypse.Animation;
using Microsoft.Xna.Framework.GamerServices;
using Torvolia.Quizocalypse.Gui;
using Torvolia.Quizocalypse.Input;
using Microsoft.Xna.Framework.Graphics;

namespace Torvolia.Quizocalypse.Gameplay
{
    public class QuestionGame : GameComponent
    {
        #region playing player class
        /// <summary>
        /// Per-game record for one joined player. It holds the input source, the running total, the
        /// rank, the party slot, and the answer and answer time for the current round. Its strip
        /// display is created with the record and follows the Player and ScorePos setters.
        /// </summary>
        public class PlayingPlayer
        {
            private PlayerBase _Player;
            /// <summary>
            /// Running total over all rounds. GiveScoreToPlayers adds each round's award to it. The
            /// setter touches no display, so the handlers copy the value into the party score label
            /// themselves.
            /// </summary>
            private int _Score;
            /// <summary>
            /// Rank after the latest scoring, 1 for the highest total. It stays at its default of 0
            /// until GiveScoreToPlayers first assigns it.
            /// </summary>
            private int _ScorePos;
            private DisplayPlayingPlayer _Display = new DisplayPlayingPlayer();

            public PartyPlayer PartyPlayerDisplay { get; set; }
            public PlayerBase Player
            {
               get { return _Player; }
               // Keeps the strip display's player in step with this record, so replacing the
               // player also updates what the strip shows.
               set
               {
                   _Player = value;
                   _Display.Player = value;
               }
            }
            public int Score
            {
                get { return _Score; }
                set { _Score = value; }
            }
            public int ScorePos
            {
                get { return _ScorePos; }
                set { _ScorePos = value; _Display.ScorePos = value;
                    // PartyPlayerDisplay must be set before ScorePos is assigned, or this throws;
                    // AddPlayer sets it first.
                    this.PartyPlayerDisplay.ScorePos = value;}
            }

            /// <summary>
            /// Party slot from 1 to 4, used to index _Party everywhere. SetParty sets it to 0 for
            /// records that already exist.
            /// </summary>
            public int Pos { get; set; }

            public DisplayPlayingPlayer Display { get { return _Display; } }
            /// <summary>
            /// 0 means no answer yet for this round; 1 to 4 is the chosen option.
            /// HandlePrepareQuestion and HandleAlowAnswering reset it to 0.
            /// </summary>
            public int Answer { get; set; }
            /// <summary>
            /// Seconds into the answering state when the answer was accepted. CalcScore turns it
            /// into points, so a later answer earns less.
            /// </summary>
            public float AnswerTime { get; set; }

            /// <summary>
            /// True when the player earned points for the current question. HanldeShowAnswers
            /// clears it, and HandlePresentRightAnswer reads it to play the munch animation.
            /// </summary>
            public bool Scored { get; set; }

            /// <summary>
            /// The party intro sets this to false for every player; the single-player intro sets it
            /// to true for the lone player.
            /// </summary>
            public bool AcceptPlaying { get; set; }


        }
        #endregion

        /// <summary>
        /// Number of rounds per game; also selects the "of N" texture below.
        /// </summary>
        public static int QUESTION_COUNT = 13;

        #region Construct
        /// <summary>
        /// Adding itself to the game's components makes XNA call Initialize and Update on it.
        /// Setting Enabled to false stops Update, which is how the pause menu, the zombie select
        /// screen and the main menu take over from the game.
        /// </summary>
        public QuestionGame(Game game) : base(game)
        {
            game.Components.Add(this);

            this.EnabledChanged += new EventHandler(QuestionGame_EnabledChanged);
        }

        /// <summary>
        /// Mirrors this component's Enabled onto the whole game screen container, so disabling the
        /// game also switches its visuals. On disable it stops the voice sound of all four party
        /// slots, so no zombie voice keeps playing over a menu.
        /// </summary>
        void QuestionGame_EnabledChanged (object sender, EventArgs e)
        {
            _GameScreenContainer.Enabled = Enabled;
            if (!Enabled)
            {
                _Party[1].Sound.Stop();
                _Party[2].Sound.Stop();
                _Party[3].Sound.Stop();
                _Party[4].Sound.Stop();
            }
        }

        /// <summary>
        /// Full-screen black overlay made from one white pixel. Initialize scales it to 1280 by 720
        /// and tints it black, NewGame makes it transparent, and the final score screen fades it in
        /// and out.
        /// </summary>
        private Sprite _Darken = new Sprite("Textures/WhitePixel");
        #endregion
        #region initialize
        /// <summary>
        /// Builds the element tree once. Each element is attached to its parent and gets its
        /// position, scale and draw order. Every button starts disabled, and the state handlers
        /// switch on only the buttons their step needs. It must run before NewGame or Update use
        /// any of these elements.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // The game container hangs under the graphics root so it takes part in drawing. The
            // zombie select screen is added to the root on its own, not to this container, so it
            // stays outside the container that EnabledChanged switches along with this component.
            Quizocalypse.Instance.GraphicsManager.Root.Add(_GameScreenContainer);

            _GameScreenContainer.Add(_StatusDisplay);
            _GameScreenContainer.DrawOrder = .5f;
            // Debug label that Update fills with the current state and time in mode each frame. It
            // starts disabled.
            _StatusDisplay.LocalPosition = new Vector2(500, 700);
            _StatusDisplay.DrawOrder = 1f;
            _StatusDisplay.Enabled = false;
            _GameScreenContainer.Add(_Intro);
            _GameScreenContainer.Add(_Party);
            _GameScreenContainer.Add(_Television);

            _GameScreenContainer.Add(_Skip);

            _GameScreenContainer.Add(_Darken);

            _GameScreenContainer.Add(_Continue);
            _GameScreenContainer.Add(_ButtonBuy);
            _GameScreenContainer.Add(_ButtonStart);
            _GameScreenContainer.Add(_ButtonBack);

            Quizocalypse.Instance.GraphicsManager.Root.Add(_ZombieSelect);
            _ZombieSelect.Enabled = false;
            _ZombieSelect.DrawOrder = 1f;

            // The question displays, the player strip, the answer area and the question panel are
            // all attached to the television sprite, which is the element that _TeleAnim animates.
            _Television.Add(_MultibleChoiceDisplay);
            _Television.Add(_AnalogieDisplay);
            _Television.Add(_PlayerContainer);
            _Television.Add(_Answers);
            _Television.Add(_Question);

            _Television.Add(_TelevisionNoise);
            _Question.Add(_QuestionBackGround);
            _Question.Add(_QuestionText);

            _Question.DrawOrder = .7f;

            _QuestionText.LocalPosition = new Vector2(150, 240);
            _QuestionText.Font = "Fonts/QuestionBig";
            _QuestionText.DrawOrder = .6f;
            _QuestionText.LocalColor = Color.White;


            _QuestionBackGround.DrawOrder = .5f;
            _QuestionBackGround.LocalPosition = new Vector2(60, 190);

            _Skip.Enabled = false;
            _Skip.DrawOrder = .7f;
            _Skip.LocalPosition = new Vector2(1000, 530);
            _Skip.LocalScale = new Vector2(.7f, .7f);

            _Continue.Enabled = false;
            _Continue.DrawOrder = .7f;
            _Continue.LocalPosition = new Vector2(1000, 530);
            _Continue.LocalScale = new Vector2(.7f, .7f);

            _ButtonBuy.Enabled = false;
            _ButtonBuy.DrawOrder = .7f;
            _ButtonBuy.LocalPosition = new Vector2(1000, 470);
            _ButtonBuy.LocalScale = new Vector2(.7f, .7f);

            _ButtonStart.Enabled = false;
            _ButtonStart.DrawOrder = .7f;
            _ButtonStart.LocalPosition = new Vector2(1000, 530);
            _ButtonStart.LocalScale = new Vector2(.7f, .7f);

            _ButtonBack.Enabled = false;
            _ButtonBack.DrawOrder = .7f;
            _ButtonBack.LocalPosition = new Vector2(1000, 470);
            _ButtonBack.LocalScale = new Vector2(.7f, .7f);

            _PlayerContainer.DrawOrder = .7f;

            _PlayerContainerAnim.Element = _PlayerContainer;
            _PlayerContainerAnim.SecondaryMotion = true;

            // The serializer maps the XML onto Quiz. Its QuestionPool later supplies every
            // question through PrepareQuestion.
            XmlSerializer ser = new XmlSerializer(typeof(Quiz));

            // Loads the question set from the content folder when the component initialises; a
            // missing or invalid file throws here.
            Stream s = File.OpenRead("Content/Question.xml");
            _Quiz = (Quiz)ser.Deserialize(s);
            s.Close();


            _Television.DrawOrder = .8f;
            _TelevisionNoise.DrawOrder = .81f;
            // The noise sprite is drawn at double size, 130 pixels right of the television origin,
            // just above the television itself and below the frame.
            _TelevisionNoise.LocalScale = new Vector2(2, 2);
            _TelevisionNoise.LocalPosition = new Vector2(130, 0);
            _TeleAnim.Element = _Television;
            _TeleAnim.Bounce = true;
            _Television.Add(_TelevisionFram);
            _TelevisionFram.DrawOrder = .9f;
           
            _TelevisionAnim.Element = _TelevisionNoise;
            _BrainOnHockAnim.Element = _BrainOnHook;
            // Gives the brain-on-hook animation its chains sound name. The sprite itself is
            // attached to the game container, not to the television.
            _BrainOnHockAnim.SoundName = "fx_chains";
            _BrainOnHook.DrawOrder = .72f;
            _GameScreenContainer.Add(_BrainOnHook);

            _GameScreenContainer.Add(_Area);
            // The round counter is built from the "Round" sprite, the current round number and the
            // total. The "of" sprite is a child of the total and sits 200 pixels left of it.
            _Area.Add(_Round);
            _Area.Add(_RoundNumer);
            _Area.Add(_RoundMax);
            _RoundMax.Add(_RoundOf);

            _RoundAnim.Element = _Round;
            _RoundAnim.SecondaryMotion = true;
            _RoundNumberAnim.Element = _RoundNumer;
            _Area.DrawOrder = .73f;


            _RoundMaxAnim.Element = _RoundMax;
            _RoundOf.LocalPosition = new Vector2(-200, 0);


            _ZombieSelect.DrawOrder = 1f;

          

            // Scaling the one-pixel texture by the screen size turns it into a 1280 by 720
            // rectangle.
            _Darken.LocalScale = new Vector2(1280, 720);
            _Darken.Enabled = true;
            _Darken.DrawOrder = 1;
            _Darken.LocalColor = Color.Black;


            // The question-id label sits on the party screen in blue at three times its size and
            // starts disabled.
            _Party.Add(_DebugDisplayQuestionId);
            _DebugDisplayQuestionId.LocalScale = new Vector2(3, 3);
            _DebugDisplayQuestionId.LocalColor = Color.Blue;
            _DebugDisplayQuestionId.LocalPosition = new Vector2(100, 500);
            _DebugDisplayQuestionId.DrawOrder = 1;
            _DebugDisplayQuestionId.Enabled = false;
        }
        #endregion

        #region get set
        public void SaveQuestionPos(int Pos)
        {
        }

        /// <summary>
        /// Last brain step handled on the final score screen, so the pop sound plays once per new
        /// step. HandlePrsentScore resets it to 0 when the screen opens.
        /// </summary>
        private int _LastFinalCheckPos = 0;

        #region member

        /// <summary>
        /// Joined players, at most four, because AddPlayer throws on a fifth. The order is join
        /// order until GiveScoreToPlayers sorts the list by score, so a list index is not a party
        /// slot; Pos is.
        /// </summary>
        private List<PlayingPlayer> _Players = new List<PlayingPlayer>();
        /// <summary>
        /// Replaced in Initialize by the set read from Content/Question.xml.
        /// </summary>
        private Quiz _Quiz = new Quiz();
        #endregion

        public bool HasPlayers
        {
            get { return _Players.Count > 0; }
        }

        public Quiz Quiz
        {
            get
            {
                return _Quiz;
            }
        }
        #endregion

        #region add rmove Players

        /// <summary>
        /// Game time of the latest SetState; only SetState writes it.
        /// </summary>
        private TimeSpan _LastStateChange = new TimeSpan();
        /// <summary>
        /// Current step of the state machine. Update dispatches on it each frame, and only SetState
        /// and NewGame change it.
        /// </summary>
        private GameStatus _State = GameStatus.NewGame;
        private GameStatus _LastState = GameStatus.NewGame;
        /// <summary>
        /// Seconds since the latest SetState, accumulated in Update before the handler runs.
        /// Handlers compare it against fixed time windows. The single-player skip in
        /// HandleShowQuestion also writes it directly.
        /// </summary>
        private float _TimeInMode;
        /// <summary>
        /// False right after SetState. Each handler runs its one-time setup block while it is false
        /// and then sets it to true.
        /// </summary>
        private bool _StateHandled = false;

        private bool IsStateChanged
        {
            get
            {
                return _State != _LastState;
            }
        }

        /// <summary>
        /// Makes the win and idle animation step on the final score screen run only once;
        /// HandlePrsentScore clears it on entry.
        /// </summary>
        private bool _OnTopWinHandled = false;

        /// <summary>
        /// Question for the current round. HandlePrepareQuestion sets it, and it is read through
        /// PresentRightAnswer and scoring.
        /// </summary>
        private Question _ActiveQuestion;
        /// <summary>
        /// Number of players still to answer. HandlePrepareQuestion sets it to the player count,
        /// each accepted answer lowers it by one, and so does a mid-game leaver who had not
        /// answered. At 0 or below, answering ends early.
        /// </summary>
        private int _AnswersMissing;
        /// <summary>
        /// The display that matches the question mode, either _MultibleChoiceDisplay or
        /// _AnalogieDisplay. Every later handler in the round works with the question through this
        /// field.
        /// </summary>
        private QuestionDisplay _ActiveQuestionDisplay;




        /// <summary>
        /// Ensures GiveScoreToPlayers runs at most once per round. HandlePrepareQuestion clears it
        /// and the present step sets it.
        /// </summary>
        private bool _ScoreGiven = false;
        /// <summary>
        /// True by default and after NewGame; SetParty sets it to false. It picks the intro
        /// behaviour and whether A can cut the question display short.
        /// </summary>
        private bool _IsSinglePlayer = true;
    

        private Random _Rand = new Random();

        

        /// <summary>
        /// Root of all game visuals. Its Enabled follows this component through EnabledChanged, and
        /// Freez is set while the pause menu is open.
        /// </summary>
        private ScreenElement _GameScreenContainer = new ScreenElement();


        private Lable _StatusDisplay = new Lable();

        /// <summary>
        /// Skip, Continue and Start share the spot at (1000, 530), and Buy and Back share (1000,
        /// 470). Each handler enables only the buttons that apply to its own step.
        /// </summary>
        private Sprite _Skip = new Sprite("Textures/Gui/ButtonSkipStudio");

        private Sprite _Continue = new Sprite("Textures/Gui/ButtonContinueStudio");
        private Sprite _ButtonBuy = new Sprite("Textures/Gui/ButtonBuyStudio");
        private Sprite _ButtonStart = new Sprite("Textures/Gui/ButtonStartStudio");
        private Sprite _ButtonBack = new Sprite("Textures/Gui/ButtonMenueStudio");
        public PartyScreen Party
        {
            get
            {
                return _Party;
            }
        }

        Vector2 PlayerDisplayOffset = new Vector2(250, 0);

        #region Intro
        private ScreenElement _Intro = new ScreenElement();
        #endregion

        #region question
        private ScreenElement _Question = new ScreenElement();
        #endregion

        #region Answers
        private ScreenElement _Answers = new ScreenElement();


        #endregion

        #region player Display
        private ScreenElement _PlayerContainer = new ScreenElement();
        /// <summary>
        /// Animates the player strip between (150, 780), below the bottom of a 720-high screen, and
        /// (150, 585). HanldeShowAnswers plays it and HandlePresentRightAnswer resets it.
        /// </summary>
        private PositionAnimation _PlayerContainerAnim = new PositionAnimation(.4f, new Vector2(150, 780), new Vector2(150, 585));

        #endregion

        #region Party Display
        /// <summary>
        /// The four party slots, indexed 1 to 4 throughout this class by a player's Pos.
        /// </summary>
        private PartyScreen _Party = new PartyScreen();

        #endregion

        #region Question TextDisplay
        private Lable _QuestionText = new Lable("Fonts/QuestionBig");
        private Sprite _QuestionBackGround = new Sprite("Textures/Gui/BackGorundQuestionBig");
        #endregion

        #region Area Diplay
        private Lable _DebugDisplayQuestionId = new Lable();
        private ScreenElement _Area = new ScreenElement();

        private Sprite _Round = new Sprite("Textures/Quiz/Round");
        /// <summary>
        /// Moves the "Round" sprite between y -200, above the screen, and y 130. It plays from 0.4
        /// s to 0.8 s into ShowArea.
        /// </summary>
        private PositionAnimation _RoundAnim = new PositionAnimation(.4f, new Vector2(480, -200), new Vector2(480, 130));

        /// <summary>
        /// Its texture is set for each round in HandleShowArea.
        /// </summary>
        private Sprite _RoundNumer = new Sprite("");
        /// <summary>
        /// Moves the round number between x -100 and x 400. It starts between 0.8 s and 1.2 s into
        /// ShowArea.
        /// </summary>
        private PositionAnimation _RoundNumberAnim = new PositionAnimation(.2f, new Vector2(-100, 350), new Vector2(400, 350));


        /// <summary>
        /// The texture name is fixed when the field is initialised, so a later change to
        /// QUESTION_COUNT does not change this sprite.
        /// </summary>
        private Sprite _RoundMax = new Sprite("Textures/Quiz/" + QUESTION_COUNT.ToString());
        /// <summary>
        /// Moves the total between x 1500, right of a 1280-wide screen, and x 800. It starts
        /// between 1.2 s and 1.4 s into ShowArea.
        /// </summary>
        private PositionAnimation _RoundMaxAnim = new PositionAnimation(.2f, new Vector2(1500, 350), new Vector2(800, 350));

        private Sprite _RoundOf = new Sprite("Textures/Quiz/of");

        #endregion

        private Sprite _BrainOnHook = new Sprite("Textures/Quiz/BrainOnHook");
        /// <summary>
        /// Moves the brain between y -490 and y 0. It plays at the start of ShowArea and again just
        /// before scoring.
        /// </summary>
        private PositionAnimation _BrainOnHockAnim = new PositionAnimation(.4f, new Vector2(490, -490), new Vector2(490, 0));

        #region televisen frames
        private Sprite _Television = new Sprite("Textures/Quiz/TelevisionScreen");
        /// <summary>
        /// Moves the television between y 720 and y 0. HandleShowQuestion plays it while the
        /// television slides in, and HandlePresentRightAnswer plays it again.
        /// </summary>
        private PositionAnimation _TeleAnim = new PositionAnimation(.4f, new Vector2(0, 720), new Vector2(0, 0));
        private Sprite _TelevisionNoise = new Sprite("Textures/Quiz/TelevisionNoise");
        private Sprite _TelevisionFram = new Sprite("Textures/Quiz/TelevisionFrame");
        private RandomFlip _TelevisionAnim = new RandomFlip();
        #endregion

        /// <summary>
        /// Questions asked so far this game, in order. Its count is the number of rounds begun,
        /// which drives the round number texture and the end of the game. NewGame clears it.
        /// </summary>
        private List<Question> _UsedQuestion = new List<Question>();


        private MultibleChoiceDisplay _MultibleChoiceDisplay = new MultibleChoiceDisplay();
        private AnalogieDisplay _AnalogieDisplay = new AnalogieDisplay();

        /// <summary>
        /// Reveal animations for each player's answer. HandleAnsweringFinisht fills it and plays
        /// the entries one at a time; HandlePresentRightAnswer clears it.
        /// </summary>
        private Queue<ElementAnimator> _ShowPlayerAnswersAnim = new Queue<ElementAnimator>();

        /// <summary>
        /// Zombie picker shown before a single-player game. Update copies its choice into slot 1
        /// once it closes.
        /// </summary>
        private ZombieSelect _ZombieSelect = new ZombieSelect();
        #endregion

        #region private methka
        #region add player
        public bool AddPlayer(PlayerBase player)
        {
            // Takes the next slot by join order.
            return AddPlayer(player, 0);

        }
        /// <summary>
        /// pos 0 means the next free slot by join order; otherwise pos is the party slot 1 to 4
        /// that the player takes.
        /// </summary>
        public bool AddPlayer(PlayerBase player, int pos)
        {
            // A player who fails validation gets the sign-in guide instead, unless a guide is
            // already open.
            if (player.Validate() == false)
            {
                if (Guide.IsVisible == false)
                {
                    Guide.ShowSignIn(1, false);

                }
                return false;
            }
            // The cap is four players; a fifth call throws instead of returning false.
            if (_Players.Count >= 4)
            {
                throw new Exception("to many playrs");
            }


            PlayingPlayer p = new PlayingPlayer();
            p.Player = player;
            p.Score = 0;
            p.Answer = 0;

           
            _Players.Add(p);
            // The strip display joins the player strip inside the television.
            _PlayerContainer.Add(p.Display);

            if (pos == 0)
            {
                // Count already includes the new player, so with one player joined before, pos 0
                // becomes slot 2.
                pos = _Players.Count;
            }
            p.Pos = pos;
            
            // Slots are placed 250 pixels apart: slot 1 at x 0, slot 4 at x 750.
            p.Display.LocalPosition = PlayerDisplayOffset * (pos  - 1) ;

            // Binds the party slot. It is enabled, shows this player, and uses the slot number as
            // its zombie id, which the zombie select screen may later replace for slot 1.
            PartyPlayer pd = _Party[p.Pos];
            pd.Enabled = true;
            pd.Player = player;
            pd.ZombieId = p.Pos;
            pd.Score.Text = p.Score.ToString();
            p.PartyPlayerDisplay = pd;
            // The slot's rank is set directly to 0; the record's own ScorePos stays untouched
            // until the first scoring.
            pd.ScorePos = 0;
            pd.Score.LocalColor = new Color(38, 42, 37);
            // HandleIntro uses IsPlaying to tell joined pads from free ones.
            player.IsPlaying = true;

            return true;
        }


        /// <summary>
        /// Does nothing for a player who is not in this game. Mid-game it hides the slot and may
        /// end the game; in the intro it frees the slot.
        /// </summary>
        public void RemovePlayer(PlayerBase player)
        {

            PlayingPlayer p = LookupPlayer(player);
            if (p == null)
            {
                return;
            }
            if (_State != GameStatus.Intro)
            {
                // Removing the last player ends the game and returns to the main menu.
                if (_Players.Count == 1)
                {
                    // Disabling fires EnabledChanged, which switches off the game container and
                    // stops the slot sounds.
                    this.Enabled = false;


                    Quizocalypse.Instance.MainMenu.Enabled = true;
                }


                // Leaving mid-game counts a player who has not answered yet as answered, so a round
                // in progress does not wait for them; in the intro the slot is reopened instead.
                if (p.Answer == 0)
                    _AnswersMissing--;
                _Party[p.Pos].Enabled = false;
            }
            else
            {
                // Playing the top animation in reverse and showing the check icon again marks the
                // slot free; AddPlayer's slot checks in HandleIntro read that icon.
                _Party[p.Pos].TopAnimation.IsReverse = true;
                _Party[p.Pos].TopAnimation.Play();
                _Party[p.Pos].CheckIcon.Enabled = true;
            }
            // Marks the pad as free again, so the intro treats a later button press from it as a
            // join.
            player.IsPlaying = false;
            _PlayerContainer.Remove(p.Display);
            _Players.Remove(p);
        }
        #endregion
        #endregion

        #region new game
        /// <summary>
        /// Resets everything for a fresh game. It removes all players and their displays, sets the
        /// state to NewGame, hides the question, answers, round counter and television, clears used
        /// questions, rewinds the animations, makes the overlay transparent and unfreezes the
        /// screen. Players must be added after this call because it clears _Players. SetParty must
        /// also come after it, since this sets _IsSinglePlayer back to true.
        /// </summary>
        public void NewGame()
        {
            foreach (PlayingPlayer p in _Players)
            {
                _PlayerContainer.Remove(p.Display);
            }

            _IsSinglePlayer = true;

            _Players.Clear();
            _State = GameStatus.NewGame;
            _Intro.Enabled = false;
            _Question.Enabled = false;
            _Answers.Enabled = false;
            _UsedQuestion.Clear();
            _Party.Reset();

            _TeleAnim.Reset();
            _RoundAnim.Reset();
            _RoundNumberAnim.Reset();
            _RoundNumer.Enabled = false;
            _Area.Enabled = false;

            _BrainOnHockAnim.Reset();
            // Bounce is switched on only after the reset, so the reset does not clear it.
            _BrainOnHockAnim.Bounce = true;
            _Television.Enabled = false;
            _TelevisionNoise.Enabled = false;
            _TeleAnim.Reset();
            _PlayerContainerAnim.Reset();
            // Restores zombie 1 and clears any pending choice, so Update does not apply a choice
            // left over from an earlier game.
            _ZombieSelect.SelectedZombie = 1;
            _ZombieSelect.ZombieSelected = false;
            _Party.Mode = PartyScreenMode.Normal;
            _Party[1].TopAnimation.Reset();
            _Party[2].TopAnimation.Reset();
            _Party[3].TopAnimation.Reset();
            _Party[4].TopAnimation.Reset();
            _Party[1].ScorePos = 0;
            _Party[2].ScorePos = 0;
            _Party[3].ScorePos = 0;
            _Party[4].ScorePos = 0;

            _Darken.LocalAlpha = 0;

            _ButtonBuy.Enabled = false;
            _Continue.Enabled = false;
            _GameScreenContainer.Freez = false;
            
        }
        #endregion
 

        /// <summary>
        /// Every state change resets the time in mode and the one-time init flag, so each handler's
        /// init block runs once on entry.
        /// </summary>
        private void SetState(GameStatus status, TimeSpan time)
        {
            _LastState = _State;
            _State = status;
            _LastStateChange = time;
            _StateHandled = false;
            _TimeInMode = 0;
        }

        /// <summary>
        /// Player whose pad disconnected, held while the pause menu is open so the resume branch
        /// can decide whether to remove them.
        /// </summary>
        private PlayingPlayer _DropedPlayer = null;

        #region update
        /// <summary>
        /// Each frame first applies a finished zombie choice and handles resuming from pause. It
        /// then returns early while the guide or the high-score screen is showing or a pad is
        /// disconnected, so _TimeInMode does not advance during those frames. Otherwise it advances
        /// the time, runs the handler for the current state and then checks Start for pausing.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Applies the zombie chosen on the selection screen once it has closed, then clears
            // the flag so it is only applied once.
            if (this._ZombieSelect.Enabled == false && this._ZombieSelect.ZombieSelected)
            {
                // Only slot 1 receives the choice, because the select screen opens only when
                // exactly one player is in the game.
                _Party[1].ZombieId = _ZombieSelect.SelectedZombie;
                _ZombieSelect.ZombieSelected = false;

            }
            #region pausemenu
            // Reached only on the frame after the pause menu closed and this component was
            // re-enabled; the pause flag is cleared here and nothing else runs that frame.
            if (this.Enabled && Quizocalypse.Instance.PauseMenu.Enabled)
            {
                Quizocalypse.Instance.PauseMenu.Enabled = false;
                _GameScreenContainer.Freez = false;
                if(_DropedPlayer != null)
                {
                    // A player whose pad reconnected while the game was paused stays in the game.
                    if(_DropedPlayer.Player.Connected == false)
                    {
                        RemovePlayer(_DropedPlayer.Player);
                    }
                    _DropedPlayer = null;
                }
                return;
        }
            #endregion
            #region Guid
            // While the system guide is open, for example for sign-in, nothing in the game
            // advances.
            if (Guide.IsVisible)
            {
                return;
            }
            #endregion

            #region higscore
            // While the high-score screen opened from the final score is up, the game waits.
            if (Quizocalypse.Instance.HigScore.Root.Enabled == true)
            {
                return;
            }
            #endregion

            #region disconnect
            // A disconnected pad pauses the game and remembers the player; the pause branch above
            // removes them only if they are still disconnected when the pause menu closes.
            foreach (PlayingPlayer p in _Players)
            {
                if (p.Player.Connected == false)
                {
                    this.Enabled = false;
                    Quizocalypse.Instance.PauseMenu.Enabled = true;
                    _DropedPlayer = p;
                    return;
                }
            }
            #endregion

             // The frame's time is added before the handler runs, so the first handler call after
             // SetState already sees a positive _TimeInMode.
             _TimeInMode += Convert.ToSingle(gameTime.ElapsedGameTime.TotalSeconds);
             
             _StatusDisplay.Text = String.Format("State: {0}, Time: {1}", _State, this._TimeInMode);
             // Clears the changed-state flag before the handler runs, so IsStateChanged is only
             // true after a SetState in this frame.
             _LastState = _State;
            switch (_State)
            {
                case GameStatus.NewGame:
                    // A single player picks a zombie first; this component is disabled until the
                    // selection screen closes, and the choice is copied to slot 1 at the top of
                    // Update.
                    if (_Players.Count == 1)
                    {
                        _ZombieSelect.Enabled = true;
                        this.Enabled = false;
                    }
                    SetState(GameStatus.Intro, gameTime.TotalGameTime);

                    break;
                case GameStatus.Intro:
                    this.HandleIntro(gameTime);
                    break;
                case GameStatus.ShowArea:
                    HandleShowArea(gameTime);

                    break;
                // These two states move on in the first frame they run, because _TimeInMode is
                // already positive; the path ends in PrepareQuestion.
                case GameStatus.AllowChooseArea:
                    HandleAllowChooseArea(gameTime);
                    break;
                case GameStatus.ChoseAreaFinished:

                    HandleChoseAreaFinished(gameTime);

                    break;
                case GameStatus.PrepareQuestion:

                    HandlePrepareQuestion(gameTime);
                    break;
                case GameStatus.ShowQuestion:
                    HandleShowQuestion(gameTime);
                    break;
                case GameStatus.ShowAnswers:

                    HanldeShowAnswers(gameTime);
                    break;
                case GameStatus.AlowAnswering:
                    HandleAlowAnswering(gameTime);
                    break;
                case GameStatus.AnsweringFinisht:
                    HandleAnsweringFinisht(gameTime);
                    break;
                case GameStatus.PresentRightAnswer:
                    HandlePresentRightAnswer(gameTime);
                    break;
                case GameStatus.PrsentScore:
                    HandlePrsentScore(gameTime);
                    break;


            }
            // Start is checked after the handler, so the current frame's step finishes before the
            // game pauses; Freez holds the visuals while the pause menu shows.
            if (InputManager.Instance.Pad.IsHit(Buttons.Start))
            {
                this.Enabled = false;
                Quizocalypse.Instance.PauseMenu.Enabled = true;
                _GameScreenContainer.Freez = true;

            }
        }

        /// <summary>
        /// Waits for players to join and confirm. In single player, the start button appears after
        /// 1 s and A starts the game. In party mode, free pads join by pressing the face button of
        /// a free slot, B makes a joined pad leave, and A from any joined pad starts for everyone.
        /// Back returns to the main menu in both modes.
        /// </summary>
        private void HandleIntro(GameTime gameTime)
        {
            #region State init
            if (_StateHandled == false)
            {
                // In party mode every check icon starts visible, meaning every slot is free;
                // joining hides the slot's icon.
                if (_IsSinglePlayer == false)
                {
                    _Party[1].CheckIcon.Enabled = true;
                    _Party[2].CheckIcon.Enabled = true;
                    _Party[3].CheckIcon.Enabled = true;
                    _Party[4].CheckIcon.Enabled = true;

                    foreach (PlayingPlayer p in _Players)
                    {
                        p.AcceptPlaying = false;
                    }
                }
                else
                {
                    _Party[1].CheckIcon.Enabled = false;
                    _Party[2].CheckIcon.Enabled = false;
                    _Party[3].CheckIcon.Enabled = false;
                    _Party[4].CheckIcon.Enabled = false;
                    // The single-player branch needs one joined player, because it reads
                    // _Players[0].
                    _Players[0].AcceptPlaying = true;
                    PlayZombiVoc("voc_idle_zombie");
                    _Party[1].TopAnimation.Play();
                }
                Quizocalypse.Instance.SoundManager.PlayMusic("amb_zombie_horde");
                Quizocalypse.Instance.SoundManager.Play("mus_jingle_start");
                _StateHandled = true;

                _ButtonStart.Enabled = false;

                _ButtonBack.Enabled = true;
            }
            #endregion
            #region back to main manue
            // Back disables the game; EnabledChanged then switches off its screen container.
            if (Quizocalypse.Instance.Input.Pad.IsHit(Buttons.Back))
            {
                this.Enabled = false;
                Quizocalypse.Instance.MainMenu.Enabled = true;
            }
            #endregion

            if (_IsSinglePlayer)
            {
                if (_TimeInMode > 1)
                {
                    _ButtonStart.Enabled = true;

                if (Quizocalypse.Instance.Input.Pad.IsHit(Buttons.A))
                {

                    // AllReady moves to ShowArea, so the intro's setup does not run again.
                    this.AllReady(gameTime);

                    

                }
                }
            }
            else
            {
                _ButtonStart.Enabled = false;

                // ListPlayers returns every pad, and IsPlaying separates joined pads from free
                // ones.
                foreach (GamePadPlayer p in Quizocalypse.Instance.PlayerManager.ListPlayers())
                {
                    if (p.IsPlaying)
                    {
                        // The start button shows as soon as any pad has joined.
                        _ButtonStart.Enabled = true;
                        // B on a joined pad leaves the game, and RemovePlayer in the intro reopens
                        // the slot.
                        if (p.IsHit(Buttons.B))
                        {
                            PlayingPlayer pl = LookupPlayer(p);
                            if (pl != null)
                            {
                                this.RemovePlayer(p);
                            }
                        }
                        else
                            if (p.IsHit(Buttons.A))
                            {
                                
                                // A from any joined pad starts the game for everyone who has
                                // joined.
                                this.AllReady(gameTime);
                                
                            }
                    }
                    else
                    {
                        bool playerAdded = false;
                        // The button pressed picks the slot: X is slot 1, B slot 2, A slot 3, Y
                        // slot 4. Only a slot whose check icon still shows is free.
                        if (p.IsHit(Buttons.A) && _Party[3].CheckIcon.Enabled)
                        {
                            playerAdded = AddPlayer(p, 3);
                        }

                        if (p.IsHit(Buttons.B) && _Party[2].CheckIcon.Enabled)
                        {
                            playerAdded = AddPlayer(p, 2);
                        }

                        if (p.IsHit(Buttons.X) && _Party[1].CheckIcon.Enabled)
                        {
                            playerAdded = AddPlayer(p, 1);
                        }

                        if (p.IsHit(Buttons.Y) && _Party[4].CheckIcon.Enabled)
                        {
                            playerAdded = AddPlayer(p, 4);
                        }

                        if (playerAdded)
                        {
                            // After a successful add the player is always found, so pl is not null
                            // here.
                            PlayingPlayer pl = LookupPlayer(p);
                            _Party[pl.Pos].TopAnimation.IsReverse = false;
                            _Party[pl.Pos].TopAnimation.Play();
                            _Party[pl.Pos].CheckIcon.Enabled = false;

                        }

                    }

                   

                }
             

            }
            // The party screen is re-enabled on every intro frame.
            _Party.Enabled = true;
        }

        /// <summary>
        /// Linear search by reference; returns null when the player is not in this game.
        /// </summary>
        private PlayingPlayer LookupPlayer(PlayerBase player)
        {
            foreach (PlayingPlayer p in _Players)
            {
                if (p.Player == player)
                {
                    return p;
                }

            }
            return null;
        }

        /// <summary>
        /// Leaves the intro. Only the slots of joined players stay enabled, and the start and back
        /// buttons hide.
        /// </summary>
        private void AllReady(GameTime gameTime)
        {
           
            SetState(GameStatus.ShowArea, gameTime.TotalGameTime);
            

            _Party[1].Enabled = false;
            _Party[2].Enabled = false;
            _Party[3].Enabled = false;
            _Party[4].Enabled = false;
            _ButtonStart.Enabled = false;

            foreach (PlayingPlayer p in _Players)
            {
                _Party[p.Pos].Enabled = true;
            }
            // Marks single-player mode when only one player started; otherwise the mode set by
            // SetParty stays.
            if (_Players.Count == 1)
            {
                _IsSinglePlayer = true;
            }
            _ButtonBack.Enabled = false;
        }

        #endregion

        #region HandleMehtod
        /// <summary>
        /// Switches to party mode: all four slots show with default zombies and scores, and all
        /// pads are marked as not playing so they can join in the intro.
        /// </summary>
        public void SetParty()
        {
            _IsSinglePlayer = false;
            _Party[1].Enabled = true;
            _Party[2].Enabled = true;
            _Party[3].Enabled = true;
            _Party[4].Enabled = true;
            
            _Party[1].Score.Text = "0";
            _Party[2].Score.Text = "0";
            _Party[3].Score.Text = "0";
            _Party[4].Score.Text = "0";

            _Party[1].ZombieId = 1;
            _Party[2].ZombieId = 2;
            _Party[3].ZombieId = 3;
            _Party[4].ZombieId = 4;


            foreach (PlayingPlayer p in _Players)
            {
                // Existing records lose their slot; joining in the intro assigns new ones.
                p.Pos = 0;
            }

            foreach (GamePadPlayer p in Quizocalypse.Instance.PlayerManager.ListPlayers())
            {
                p.IsPlaying = false;
            }
        }

        /// <summary>
        /// Plays on all four slots whether or not they are enabled. Example: "voc_idle_zombie" on a
        /// slot whose zombie id is 3 plays "voc_idle_zombie_3".
        /// </summary>
        public void PlayZombiVoc(String Name)
        {
            // Sound names end with the zombie id, so each slot plays its own zombie's voice.
            _Party[1].Sound.Play(Name + "_"  + _Party[1].ZombieId);
            _Party[2].Sound.Play(Name + "_" + _Party[2].ZombieId);
            _Party[3].Sound.Play(Name + "_" + _Party[3].ZombieId);
            _Party[4].Sound.Play(Name + "_" + _Party[4].ZombieId);
            
        }
        /// <summary>
        /// Runs the round intro. From 0 to 0.4 s the brain drops with an excited voice, from 0.4 to
        /// 0.8 s "Round" slides in, from 0.8 to 1.2 s the number starts, and from 1.2 to 1.4 s the
        /// total starts. After 2 s it moves to PrepareQuestion. Example: with three questions used,
        /// the number texture is "Textures/Quiz/4".
        /// </summary>
        private void HandleShowArea(GameTime gameTime)
        {
            if (_StateHandled == false)
            {

                _ButtonStart.Enabled = false;
                // The round number texture is chosen by the next round number, so a texture must
                // exist for every number from 1 to QUESTION_COUNT.
                _RoundNumer.Texture = "Textures/Quiz/" + (_UsedQuestion.Count + 1).ToString();
                _StateHandled = true;
                _RoundMaxAnim.Reset();
                _RoundMax.Enabled = false;
                _RoundNumer.Enabled = false;
                _RoundNumberAnim.Reset();
                _RoundAnim.Reset();
            }
            _Intro.Enabled = false;
            _Area.Enabled = true;
            if (_TimeInMode < 0.4)
            {
                // The voice plays only while the animation reports inactive, which keeps it from
                // repeating on every frame of the window in which Play is called.
                if (_BrainOnHockAnim.Active == false)
                {
                    PlayZombiVoc("voc_excited_zombie");
                }
                _BrainOnHockAnim.Play();
            }
            else
                if (_TimeInMode > 0.4 && _TimeInMode < 0.8)
                {
                    _RoundAnim.Play();

                }
                else
                    if (_TimeInMode > 0.8 && _TimeInMode < 1.2)
                    {
                        // The Enabled flag guards Play, so each animation starts only once in its
                        // window.
                        if (_RoundNumer.Enabled == false)
                        {
                            _RoundNumer.Enabled = true;
                            _RoundNumberAnim.Play();
                        }
                    }
                    else
                        if (_TimeInMode > 1.2 && _TimeInMode < 1.4)
                        {
                            if (_RoundMax.Enabled == false)
                            {
                                _RoundMax.Enabled = true;
                                _RoundMaxAnim.Play();
                            }
                        }
            if (_TimeInMode > 2)
            {
                SetState(GameStatus.PrepareQuestion, gameTime.TotalGameTime);
            }
        }
        private void HandleAllowChooseArea(GameTime gameTime)
        {
            if (_TimeInMode > 0)
            {
                SetState(GameStatus.ChoseAreaFinished, gameTime.TotalGameTime);
            }
        }

        

        private void HandleChoseAreaFinished(GameTime gameTime)
        {
            if (this._TimeInMode > 0)
            {
                SetState(GameStatus.PrepareQuestion, gameTime.TotalGameTime);
            }
        }

        /// <summary>
        /// Runs within one frame and has no setup block. It picks the question, chooses the display
        /// by question mode, resets every player's answer and the missing count, and moves to
        /// ShowQuestion. The television is parked at y 780, below the screen, before it slides in.
        /// </summary>
        private void HandlePrepareQuestion(GameTime gameTime)
        {
            _ScoreGiven = false;
            _Television.Enabled = true;
            _Television.LocalPosition = new Vector2(0, 780);
            _ActiveQuestion = PrepareQuestion();

            _MultibleChoiceDisplay.Enabled = false;
            _AnalogieDisplay.Enabled = false;
            switch (_ActiveQuestion.QuestionMode)
            {
                case QuestionMode.MultibleChoise:
                    _MultibleChoiceDisplay.Enabled = true;
                    _MultibleChoiceDisplay.Question = _ActiveQuestion;
                    _ActiveQuestionDisplay = _MultibleChoiceDisplay;
                    break;

                case QuestionMode.HitTheWord:
                    _AnalogieDisplay.Enabled = true;
                    _AnalogieDisplay.Question = _ActiveQuestion;
                    _ActiveQuestionDisplay = _AnalogieDisplay;
                    break;

            }
            _QuestionText.Text = _ActiveQuestion.QuestionText;
            // Every player must answer again for the round to end early.
            _AnswersMissing = _Players.Count;
            foreach (PlayingPlayer p in _Players)
            {
                p.Answer = 0;
                p.AnswerTime = 0;

            }
            SetState(GameStatus.ShowQuestion, gameTime.TotalGameTime);
        }

        /// <summary>
        /// The setup plays the question voice and hides the answer display until ShowAnswers.
        /// Example: with DisplayTime 5 the question shows from 0.7 s to 5.7 s, noise runs until 6
        /// s, and ShowAnswers starts on the first frame past 6 s.
        /// </summary>
        private void HandleShowQuestion(GameTime gameTime)
        {
            if (_StateHandled == false)
            {
                _StateHandled = true;
                _Question.Enabled = true;
                _ActiveQuestionDisplay.Enabled = false;
                PlayZombiVoc("voc_question_zombie");
            }


            // Time windows: TV slides in until 0.4 s, noise until 0.7 s, then the question for
            // DisplayTime, then noise for 0.3 s before the answers.
            if (_TimeInMode < 0.4)
            {
                _Question.Enabled = false;
                _TeleAnim.Play();
            }
            else
                if (_TimeInMode < 0.7)
                {
                    Quizocalypse.Instance.SoundManager.Play("fx_noise", true);
                    _TelevisionNoise.Enabled = true;
                    _Question.Enabled = true;
                }
                else
                    if (_TimeInMode < _ActiveQuestion.DisplayTime + 0.7)
                    {
                        _TelevisionNoise.Enabled = false;
                        _Question.Enabled = true;

                        if (_IsSinglePlayer)
                        {

                            if (Quizocalypse.Instance.Input.Pad.IsHit(Buttons.A))
                            {
                                // Pressing A in single player jumps the timer to the end of the
                                // display time, moving straight to the closing noise.
                                this._TimeInMode = _ActiveQuestion.DisplayTime + 0.7f;
                            }
                        }

                    }
                    else
                        if (_TimeInMode < _ActiveQuestion.DisplayTime + 1)
                        {
                            Quizocalypse.Instance.SoundManager.Play("fx_noise", true);
                            _TelevisionNoise.Enabled = true;
                            _Question.Enabled = false;
                        }
                        else
                            if (_TimeInMode > _ActiveQuestion.DisplayTime + 1)
                            {
                                _TelevisionNoise.Enabled = false;
                                SetState(GameStatus.ShowAnswers, gameTime.TotalGameTime);
                                // The round sprite is rewound and the number hidden as the
                                // television takes over the screen.
                                _RoundAnim.Reset();
                                _RoundNumer.Enabled = false;
                            }

        }

        /// <summary>
        /// The setup hides the round counter, shows the answer area, clears Voted and Scored for
        /// each player and switches the display into answer mode. Each frame then passes the time
        /// in mode to the display's own answer animation.
        /// </summary>
        private void HanldeShowAnswers(GameTime gameTime)
        {
            if (_StateHandled == false)
            {
                _Area.Enabled = false;
                _StateHandled = true;
                _Answers.Enabled = true;
                _ActiveQuestionDisplay.Enabled = true;
                foreach (PlayingPlayer p in _Players)
                {
                    p.Display.Voted = false;
                    p.Scored = false;
                }
                _ActiveQuestionDisplay.ChangeToShowAnsers();
            }

            _ActiveQuestionDisplay.ShowAnswers(_TimeInMode);

            // The player strip slides in between 5 s and the end of its animation; answering opens
            // at 6 s.
            if (_TimeInMode > 5 && _TimeInMode < 5 + _PlayerContainerAnim.LenghtInSec)

            {
                _PlayerContainerAnim.Play();
            }
            if (_TimeInMode > 6)
            {
                SetState(GameStatus.AlowAnswering, gameTime.TotalGameTime);
            }

        }

        /// <summary>
        /// The setup clears the answers and signals each player that answering is open. Each frame
        /// it updates the score preview and the tick sound and collects new answers. The round ends
        /// at TimeInSec or once every player has answered.
        /// </summary>
        private void HandleAlowAnswering(GameTime gameTime)
        {
            if (_StateHandled == false)
            {
                _StateHandled = true;
                foreach (PlayingPlayer p in _Players)
                {
                    p.Answer = 0;
                    p.Player.SignalAlowAnswer(true);

                }
                _ActiveQuestionDisplay.ChangeAlowAnswering();
                
            }

            // The value shown while answering uses the same formula as the final award, so the
            // displayed score is what an answer given right now would earn.
            _ActiveQuestionDisplay.CurrentScore = CalcScore(_TimeInMode);
            _ActiveQuestionDisplay.AlowAnswering(_TimeInMode);
            // Switches to the danger tick once fewer than 5 seconds of answer time remain.
            if (_ActiveQuestion.TimeInSec - _TimeInMode < 5)
            {
                Quizocalypse.Instance.SoundManager.Play("fx_tic_danger", true);
            }
            else
            {
                Quizocalypse.Instance.SoundManager.Play("fx_tic", true);
            }

            // The limit is strict, so the round ends on the first frame past TimeInSec.
            if (_TimeInMode > _ActiveQuestion.TimeInSec)
            {
                SetState(GameStatus.AnsweringFinisht, gameTime.TotalGameTime);
            }
            else

            {
                int answer;
                foreach (PlayingPlayer p in _Players)
                {
                    if (p.Answer == 0)
                    {
                        answer = p.Player.GetAnswer();
                        // Only answers 1 to 4 are accepted; anything else, including 0, is treated
                        // as no answer yet and asked for again next frame.
                        if (answer > 0 && answer < 5)
                        {
                            p.Answer = answer;
                            p.AnswerTime = _TimeInMode;
                            p.Display.Voted = true;
                            // When every player has answered the round ends early instead of
                            // waiting for TimeInSec.
                            _AnswersMissing--;

                            // Each answering slot plays its own zombie's answer voice, picked by
                            // the zombie id on its party display.
                            _Party[p.Pos].Sound.Play("voc_answer_zombie_"+ p.PartyPlayerDisplay.ZombieId);

                            p.Player.AfterAnswerGiven(true);
                        }
                    }
                }
                if (_AnswersMissing <= 0)
                {
                    SetState(GameStatus.AnsweringFinisht, gameTime.TotalGameTime);

                }
            }
        }


        /// <summary>
        /// The setup hands the players to the display, queues each player's reveal animation, hides
        /// their answer elements and sets the party labels back to totals in the dark colour. It
        /// then starts the first reveal. After 2 s the state moves on whether or not the queue has
        /// finished, and PresentRightAnswer clears whatever reveals remain.
        /// </summary>
        private void HandleAnsweringFinisht(GameTime gameTime)
        {
            if (_StateHandled == false)
            {
                _ActiveQuestionDisplay.ChangeAbsweringFinisht(_Players);

                foreach (PlayingPlayer p in _Players)
                {
                    _ShowPlayerAnswersAnim.Enqueue(p.Display.AnswerElementAnim);
                    p.Display.AnswerElement.Enabled = false;
                    // This replaces a "+N" label left from the previous round's scoring with the
                    // total.
                    _Party[p.Pos].Score.Text = p.Score.ToString();
                    _Party[p.Pos].Score.LocalColor = new Color(38, 42, 37);

                }
                _StateHandled = true;

                if (_ShowPlayerAnswersAnim.Count > 0)
                {
                    ElementAnimator a = _ShowPlayerAnswersAnim.Peek();
                    a.Element.Enabled = true;
                    a.Play();

                }



            }

            // Plays each player's answer reveal in turn: the next one starts only when the one
            // before has stopped.
            if (_ShowPlayerAnswersAnim.Count > 0)
            {
                ElementAnimator a = _ShowPlayerAnswersAnim.Peek();
                if (a.Active == false)
                {
                    _ShowPlayerAnswersAnim.Dequeue();
                    if (_ShowPlayerAnswersAnim.Count > 0)
                    {
                        a = _ShowPlayerAnswersAnim.Peek();
                        a.Element.Enabled = true;
                        a.Play();
                    }
                }
            }


            if (_TimeInMode > 2)
            {
                SetState(GameStatus.PresentRightAnswer, gameTime.TotalGameTime);

            }
        }

        /// <summary>
        /// The timeline runs as follows. At 2 s the noise starts and the answers hide. The
        /// television animates from 2.2 s to 2.6 s, and the brain drops just before 3 s. On the
        /// first frame past 3 s points are awarded. After 5 s the labels return to totals, and
        /// after 10 s a new round starts. The skip button is shown after 3 s when only one player
        /// is in the game.
        /// </summary>
        private void HandlePresentRightAnswer(GameTime gameTime)
        {
            if (_StateHandled == false)
            {
                _ShowPlayerAnswersAnim.Clear();
                _StateHandled = true;
               
                _ActiveQuestionDisplay.ChangePresentRightAnswer();
                _PlayerContainerAnim.Reset();
                foreach (PlayingPlayer p in _Players)
                {
                    _Party[p.Pos].BrainAnim.Reset();
                }
            }

            // Runs the display's right-answer presentation on every frame of this state.
            _ActiveQuestionDisplay.PresentRightAnswer();
            // Skip is offered only to a lone player, after 3 s.
            if (_TimeInMode > 3 && _Players.Count == 1)
            {
                _Skip.Enabled = true;
                if (Quizocalypse.Instance.Input.Pad.IsHit(Buttons.A))
                {
                    HandleNewRound(gameTime);
                }
            }
            else
            {
                _Skip.Enabled = false;
            }
            // Before 2 s, the "below 2.2" branch further down also runs and keeps the noise off
            // while the display presents the answer.
            if (_TimeInMode > 2 && _TimeInMode < 2.1)
            {
                Quizocalypse.Instance.SoundManager.Play("fx_noise", true);
                _TelevisionNoise.Enabled = true;
                _Answers.Enabled = false;

            }
            else
                if (_TimeInMode < 2.2)
                {
                    _TelevisionNoise.Enabled = false;
                }
                else
                    if (_TimeInMode < 2.6)
                    {
                        if (_TeleAnim.Active == false)
                        {
                            PlayZombiVoc("voc_idle_zombie");
                        }
                        _TeleAnim.Play();
                        Quizocalypse.Instance.SoundManager.Play("mus_jingle_points", true);
                    }
                    else
                        if (_TimeInMode < 3 && _TimeInMode > 3 - _BrainOnHockAnim.LenghtInSec)
                        {
                            _BrainOnHockAnim.Play();

                        }
                        else
                            if (_TimeInMode > 3 && _ScoreGiven == false)
                            {
                                _ScoreGiven = true;
                                GiveScoreToPlayers();
                                foreach (PlayingPlayer p in _Players)
                                {
                                    if (p.Scored)
                                    {

                                        // Players who scored get the brain animation, the "munch"
                                        // animation and the ching sound.
                                        _Party[p.Pos].BrainAnim.Play();
                                        _Party[p.Pos].Char.Play("munch", false);
                                        Quizocalypse.Instance.SoundManager.Play("fx_ching", true);
                                       
                                    }
                                }
                            }
                            else
                                if (_TimeInMode > 5)
                                {
                                    foreach (PlayingPlayer p in _Players)
                                    {
                                        _Party[p.Pos].Score.Text = p.Score.ToString();
                                        _Party[p.Pos].Score.LocalColor = new Color(38, 42, 37);

                                    }

                                }
            if (_TimeInMode > 10)
            {
                HandleNewRound(gameTime);
            }
            #region test
            // An analogy question goes back to showing answers once its display reports it has
            // finished.
            if (_ActiveQuestion.QuestionMode == QuestionMode.HitTheWord && _ActiveQuestionDisplay.IsFinished)
            {
                SetState(GameStatus.ShowAnswers, gameTime.TotalGameTime);
            }
            #endregion
        }

        /// <summary>
        /// Hides the skip button, picks the next state and shows every total in the dark colour.
        /// Example: with QUESTION_COUNT 13, the 13th question makes the count 13, so the game goes
        /// to PrsentScore.
        /// </summary>
        private void HandleNewRound(GameTime gameTime)
        {
            _Skip.Enabled = false;
            // _UsedQuestion grows by one per round in PrepareQuestion, so its count is the number
            // of rounds played; after QUESTION_COUNT rounds the final score screen follows.
            if (_UsedQuestion.Count < QUESTION_COUNT)
            {
                SetState(GameStatus.ShowArea, gameTime.TotalGameTime);
            }
            else
            {
                SetState(GameStatus.PrsentScore, gameTime.TotalGameTime);
            }
            foreach (PlayingPlayer p in _Players)
            {
                p.PartyPlayerDisplay.Score.Text = p.Score.ToString();
                p.PartyPlayerDisplay.Score.LocalColor = new Color(38, 42, 37);
            }
        }

        /// <summary>
        /// The setup adds each player's score to the high scores and saves them, resets brains and
        /// idles the characters, hides the question and answers, and plays the score jingle. After
        /// that, each frame follows one time window. The overlay fades in over the first 0.2 s and
        /// the layout changes between 1 s and 2 s. The overlay fades out from 2 s to 3 s, and the
        /// brains climb from 4 s to 6 s. The winner animates at 6 s, and the buttons show after 7
        /// s.
        /// </summary>
        private void HandlePrsentScore(GameTime gameTime)
        {
            if (_StateHandled == false)

            {

                _StateHandled = true;
                foreach (PlayingPlayer p in _Players)
                {
                    Quizocalypse.Instance.HigScore.AddScore(p.Player.Name, p.Score);
                    _Party[p.Pos].Score.Text = p.Score.ToString();
                    _Party[p.Pos].Score.LocalColor = new Color(38, 42, 37);
                    _Party[p.Pos].BrainAnim.Reset();
                    _Party[p.Pos].Char.Play("idle", true);
                }
               
                 Quizocalypse.Instance.HigScore.Save();
                _Question.Enabled = false;
                _Answers.Enabled = false;
                _OnTopWinHandled = false;
                _LastFinalCheckPos = 0;
                Quizocalypse.Instance.SoundManager.Play("mus_jingle_score");


            }
            // Filled by the X check to tell BuyGame which pad pressed the button.
            PlayerIndex playerIndex;
            #region Buy Game
            // The branches are checked from the latest time down, so each time window only runs
            // its own step; the buttons appear after 7 s.
            if (_TimeInMode > 7)
            {
                // The buy button shows only in trial mode.
                _ButtonBuy.Enabled = Guide.IsTrialMode;
                _Continue.Enabled = true;


                if (Quizocalypse.Instance.Input.Pad.IsHit(Buttons.A))
                {
                    // In the full game the high-score screen opens and this component is disabled
                    // when its animation stops; in trial mode it goes straight back to the main
                    // menu.
                    if (Guide.IsTrialMode == false)
                    {
                        Quizocalypse.Instance.HigScore.Root.Enabled = true;
                        // Subscribes each time A is pressed; the handler unsubscribes itself, so
                        // repeated presses before the animation stops can add more than one
                        // subscription.
                        Quizocalypse.Instance.HigScore.Root.Animation.OnStop += new EventHandler<AnimationEvent>(Animation_OnStop);
                    }
                    else
                    {

                        this.Enabled = false;


                        Quizocalypse.Instance.MainMenu.Enabled = true;
                    }
                }

                // X starts the purchase for the pad that pressed it.
                if (Quizocalypse.Instance.Input.Pad.IsHit(Buttons.X, out playerIndex))
                {
                    Quizocalypse.Instance.BuyGame(playerIndex);
                }

            }
            #endregion
            else if (_TimeInMode > 6 && _OnTopWinHandled == false)
            {
                // Only the player ranked 1 plays the win animation. With equal totals, that is
                // whichever player the sort placed first.
                _OnTopWinHandled = true;
                foreach (PlayingPlayer p in _Players)
                {
                    if (p.ScorePos == 1)
                    {
                        _Party[p.Pos].Char.Play("win");
                    }
                    else
                    {
                        _Party[p.Pos].Char.Play("idle");
                    }

                }
            }

            else if (_TimeInMode > 4)
            {
                // One step every 0.125 s after 4 s into the score screen. Example: at 4.5 s
                // checkpos is 4. The pop sound plays once per new step and only for steps up to 5.
                int checkpos = Convert.ToInt32((_TimeInMode - 4) / .125f);
                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // one, so step 1 begins just after 4.0625 s.
                if(checkpos != _LastFinalCheckPos && checkpos <=5)
                {
                    Quizocalypse.Instance.SoundManager.Play("fx_pop");
                }
                foreach (PlayingPlayer p in _Players)
                {
                    // A player's brain keeps rising until checkpos reaches 5 - ScorePos, so first
                    // place (ScorePos 1) climbs to 4 and fourth place stops at 1.
                    if (5 - p.ScorePos >= checkpos)
                    {
                        _Party[p.Pos].BrainHight = checkpos;
                    }
                }

                // Remembering the step means the pop sound fires only when the step changes.
                _LastFinalCheckPos = checkpos;

            }
            else if (_TimeInMode > 2)
            {
                // Fades the darken overlay from 255 at 2 s to 0 at 3 s; the clamp keeps
                // Convert.ToByte in range, which would throw outside 0..255.
                float pos = 255f - (_TimeInMode - 2f) * 255f;
                if (pos > 255)
                {
                    pos = 255;
                }
                else if (pos < 0)
                {
                    pos = 0;
                }
                // Example: at 2.5 s pos is 127.5, which Convert.ToByte rounds to 128.
                _Darken.LocalAlpha = Convert.ToByte(pos);
            }
            else if (_TimeInMode > 1)
            {
                // Between 1 s and 2 s the party screen switches to its final score layout while
                // the screen is fully darkened.
                _Party.Mode = PartyScreenMode.FinalScore;
                // The party background texture is swapped here for the final layout.
                _Party.BackGround.Texture = "Textures/Gui/BackGroundParty";
            }
            else
            {

                // Fades the overlay in over the first 0.2 s: 0.2 * 255 * 5 = 255, clamped so later
                // frames stay at 255.
                float pos = _TimeInMode * 255f * 5;
                if (pos > 255)
                {
                    pos = 255;
                }
                _Darken.LocalAlpha = Convert.ToByte(pos);
                
            }
        }

        /// <summary>
        /// Runs when the high-score screen's animation stops. It disables this component, so
        /// EnabledChanged switches off the game container and the high-score screen stays on its
        /// own.
        /// </summary>
        void Animation_OnStop (object sender, AnimationEvent e)
        {
            // Removing with a new delegate instance works because delegate removal compares target
            // and method, not the instance.
            Quizocalypse.Instance.HigScore.Root.Animation.OnStop -= new EventHandler<AnimationEvent>(Animation_OnStop);
            this.Enabled = false;
        }
        #endregion

        #region helper

        private Question PrepareQuestion()
        {
                       
            Question q = null;
            // Draws from the pool until a question not used this game appears. This never ends if
            // the pool holds no unused question, so the pool must hold at least QUESTION_COUNT
            // distinct questions.
            do
            {
                q = _Quiz.QuestionPool.GetNextQuestion();
            }
            while (_UsedQuestion.Contains(q));
            // Recorded before returning, so the round counter and HandleNewRound count this round.
            _UsedQuestion.Add(q);
            SaveQuestionPos(_Quiz.QuestionPool.QuestionPos);
            return q;
        }
        /// <summary>
        /// Adds each player's award to their total and shows any award as a green "+N" on their
        /// party slot. It then sorts the players by total and assigns ranks. Questions that are not
        /// multiple choice award 0 here, which leaves the total and the label unchanged.
        /// </summary>
        private void GiveScoreToPlayers()
        {
            float scoreTmp;
            int score;
            foreach (PlayingPlayer p in _Players)
            {
                scoreTmp = 0;
                if (_ActiveQuestion.QuestionMode == QuestionMode.MultibleChoise)
                {

                    // AnswerTime is only set when an answer is accepted, so a positive time marks
                    // a player who actually answered; an answer of 0 means none was given. Only
                    // multiple-choice questions award points here.
                    if (p.AnswerTime > 0 && p.Answer == _ActiveQuestion.MultibleChoiseAnswers.RightAnswer)
                    {
                        scoreTmp = CalcScore(p.AnswerTime);
                        p.Scored = true;

                    }
                }
                // CalcScore already returns a rounded value, so this conversion only changes its
                // type.
                score = Convert.ToInt32(scoreTmp);
                p.Score += score;
                if (score > 0)
                {

                    _Party[p.Pos].Score.Text = "+" + score.ToString();
                    _Party[p.Pos].Score.LocalColor = Color.Green;
                }
            }
            // Sorts descending by total score; ScorePos is then 1 for the leader. Equal scores get
            // different positions depending on sort order, since List.Sort is not stable.
            _Players.Sort(delegate(PlayingPlayer left, PlayingPlayer right)
            {
                return right.Score.CompareTo(left.Score);
            });

            // Ranks follow list order after the sort, so each player gets a different rank from 1
            // to the player count.
            for (int i = 0; i < _Players.Count; i++)
            {
                _Players[i].ScorePos = i + 1;
            }
        }

        /// <summary>
        /// Returns a whole number stored as a float. It serves both the live preview during
        /// answering and the final award in GiveScoreToPlayers.
        /// </summary>
        private float CalcScore(float Time)
        {
            float score;
            score = _ActiveQuestion.ScoreGiven;
            // Score falls linearly from ScoreGiven at time 0 to 0 at TimeInSec, then is rounded.
            // Example: ScoreGiven 1000, TimeInSec 20, answer at 5 s gives 1000 - 1000/20*5 = 750.
            // Times past TimeInSec would go negative and are clamped to 0 below.
            score = (float)Math.Round((score - (score / _ActiveQuestion.TimeInSec * Time)));
            if (score < 0)
            {
                score = 0;
            }
            return score;
        }

        #endregion
    }
}
