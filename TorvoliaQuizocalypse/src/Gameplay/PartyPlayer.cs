/*
 * Builds one player's slot on the party screen: a console that shows the score and standings
 * token, a name and picture header that slides in, a falling brain, a shadow and an animated
 * zombie. The four zombie characters are static and are built by the first constructor, so every
 * slot shares them. ZombieId moves the chosen character's sprite into this slot. Mode then
 * switches between the normal quiz layout and the final-score layout, and BrainHight raises the
 * zombie on a brain pile during final scoring. Set ZombieId before Mode or BrainHight, because
 * both read the zombie choice and FinalWinOffset.
 */
using System;
using System.Collections.Generic;
using Torvolia.Quizocalypse.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Torvolia.Quizocalypse.Animation;
using Torvolia.Quizocalypse.Audio;

namespace Torvolia.Quizocalypse.Gameplay
{
    public class PartyPlayer : Graphics.ScreenElement, Graphics.Preloader.IPerload
    {
        public SoundContainer Sound { get; set; }
        int _ScorePos;
        /// <summary>
        /// A value of 0 shows the "off" token. Any other value is appended to the texture name: 2
        /// gives ".../token_score_standings_place2". There is no range check, so only values that
        /// have a texture can be used.
        /// </summary>
        public int ScorePos
        {
            get { return _ScorePos; }
            set
            {
                _ScorePos = value;
                if (_ScorePos == 0)
                {
                    _ScorePosSprite.Texture = "Textures/Gui/token_score_standings_off";
                }
                else
                {
                    _ScorePosSprite.Texture = "Textures/Gui/token_score_standings_place" + value;
                }
            }
        }


        /// <summary>
        /// This is a placeholder with no parent. The first ZombieId set replaces it with the shared
        /// character sprite.
        /// </summary>
        Sprite _Zombie = new Sprite("Textures/Zombies/ZombieBlue");
        Sprite _Shadow = new Sprite("Textures/Zombies/Shadow/ShadowZombieGreen");
        Sprite _Console = new Sprite("Textures/Quiz/console");
        Sprite _ConsoleDisplay = new Sprite("Textures/Quiz/ConsoleDisplay");

        Lable _Name = new Lable("no name");
        int _BrainHight = 0;

        /// <summary>
        /// Values 0 to 4 choose a brain pile and lift the zombie higher as the pile grows. Any
        /// other value is stored but changes nothing on screen. Example for red (ZombieId 2) at 3:
        /// the zombie goes to (0,180)+(60,-30) = (60,150) and the medium pile is shown at (30,450).
        /// </summary>
        public int BrainHight
        {
            get { return _BrainHight; }
            set
            {
                _BrainHight = value;

                switch (_BrainHight)
                {
                    case 0:
                        _WinBrains.Enabled = false;
                        _Zombie.LocalPosition = new Vector2(0, 330) + FinalWinOffset;
                        break;
                    case 1:
                        _WinBrains.Enabled = true;
                        _WinBrains.Texture = "Textures/Quiz/BrainMountainVerySmall";
                        _WinBrains.LocalPosition = new Vector2(30, 460);
                        _Zombie.LocalPosition = new Vector2(0, 290) + FinalWinOffset;
                        break;

                    case 2:
                        _WinBrains.Enabled = true;
                        _WinBrains.Texture = "Textures/Quiz/BrainMountainSmall";
                        _WinBrains.LocalPosition = new Vector2(30, 450);
                        _Zombie.LocalPosition = new Vector2(0, 210) + FinalWinOffset;
                        break;

                    case 3:
                        _WinBrains.Enabled = true;
                        _WinBrains.Texture = "Textures/Quiz/BrainMountainMedium";
                        _WinBrains.LocalPosition = new Vector2(30, 450);
                        _Zombie.LocalPosition = new Vector2(0, 180) + FinalWinOffset;
                        break;
                    case 4:
                        _WinBrains.Enabled = true;
                        _WinBrains.Texture = "Textures/Quiz/BrainMountainLarge";
                        _WinBrains.LocalPosition = new Vector2(30, 450);
                        _Zombie.LocalPosition = new Vector2(0, 110) + FinalWinOffset;
                        break;
                }

            }
        }

        /// <summary>
        /// Also turns the slot's sound container on or off. Sound is created in the constructor, so
        /// Enabled must not be set before that.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                Sound.Enabled = value;
            }
        }

        /// <summary>
        /// Added to the zombie's position in final-score mode. ZombieId chooses which offset
        /// applies.
        /// </summary>
        private static readonly Vector2 BlueFinalWinOffset = new Vector2(40, 0);
        private static readonly Vector2 RedFinalWinOffset = new Vector2(60, -30);
        private static readonly Vector2 GreenFinalWinOffset = new Vector2(0, 0);
        private static readonly Vector2 YelowFinalWinOffset = new Vector2(50, 70);

        /// <summary>
        /// These are the zombie positions in Normal mode. They are also the starting positions of
        /// the shared characters.
        /// </summary>
        private static readonly Vector2 BluePos = new Vector2(30, 310);
        private static readonly Vector2 RedPos = new Vector2(50, 280);
        private static readonly Vector2 GreenPos = new Vector2(000, 280);
        private static readonly Vector2 YelowPos = new Vector2(60, 340);

        Sprite _Icon = new Sprite("Textures/PlayerImageMissing");
        Sprite _IconBorder = new Sprite("Textures/Quiz/PlayerPictureBorder");

    

        public Lable Score = new Lable("score");


        Sprite _NameBackGround = new Sprite("Textures/Quiz/PlayerNameTop");
        public ScreenElement Top = new ScreenElement();
        /// <summary>
        /// Its Element is set to Top in the constructor. Normal mode plays it and FinalScore mode
        /// resets it.
        /// </summary>
        public PositionAnimation TopAnimation = new PositionAnimation(.4f, new Vector2(25, -300), new Vector2(25, 30));

        PartyScreenMode _Mode;
        public PartyScreenMode Mode
        {
           
            get { return _Mode; }
            set
            {
                // Setting the same mode again does nothing, so the first Normal set is skipped
                // while _Mode still holds its default.
                if (_Mode == value)
                {
                    return;
                }

                // Normal places the zombie at its per-colour position. If _ZombieId is still 0,
                // the switch matches no case and the zombie is left where it is.
                if (value == PartyScreenMode.Normal)
                {
                    _Console.Enabled = true;
                    TopAnimation.Play();
                    _WinBrains.Enabled = false;

                    switch (_ZombieId)
                    {
                        case 1: _Zombie.LocalPosition = BluePos; break;
                        case 2: _Zombie.LocalPosition = RedPos; break;
                        case 3: _Zombie.LocalPosition = GreenPos; break;
                        case 4: _Zombie.LocalPosition = YelowPos; break;

                    }
                    _ConsoleDisplay.LocalPosition = new Vector2(138, 485);
                    _Shadow.Enabled = true;
                  }


                if (value == PartyScreenMode.FinalScore)
                {
                    _Console.Enabled = false;
                    TopAnimation.Reset();
                    // The next line sets BrainHight to 0, which hides _WinBrains again. The pile
                    // therefore shows only after BrainHight is raised, and the zombie starts at
                    // (0,330) plus the offset.
                    _WinBrains.Enabled = true;
                    BrainHight = 0;
                    _ConsoleDisplay.LocalPosition = new Vector2(140, 645);
                    _Shadow.Enabled = false;
                }
                // _Mode is assigned only after the layout is applied, so BrainHight above runs
                // while the old mode is still stored.
                _Mode = value; 
            }
        }


        PlayerBase _Player;
        public PlayerBase Player
        {
            get { return _Player; }
            // The value must not be null, because its Name is read at once. If it has no Image,
            // the icon keeps its current texture, which starts as the missing-image placeholder.
            set
            {
                _Player = value;
                _Name.Text = _Player.Name;
                if (_Player.Image != null)
                {
                    _Icon.Texture2D = _Player.Image;
                }
            }
        }
        int _ZombieId;

        /// <summary>
        /// Builds the element tree. Score sits inside the console display, and the name, icon and
        /// name background sit inside Top, so each group moves with its parent.
        /// </summary>
        public PartyPlayer()
        {
            Add(_Console);
            Top.Add(_Name);

            _ConsoleDisplay.Add(Score);
            Top.Add(_Icon);
             Top.Add(_NameBackGround);

            Add(Top);
            Add(_WinBrains);
            Add(CheckIcon);
            _WinBrains.Enabled = false;
            _WinBrains.LocalScale = new Vector2(.7f, .7f);
            Add(Brain);
            Add(_Shadow);
            Add(_ConsoleDisplay);



            // The standings token is a child of the console, so its (55,45) position is relative
            // to the console.
            _Console.Add(_ScorePosSprite);
            _ScorePosSprite.LocalPosition = new Vector2(55, 45);

            _Icon.Add(_IconBorder);
            _IconBorder.DrawOrder = .71f;
            _IconBorder.LocalPosition = new Vector2(-16, -14);

            _Console.LocalPosition = new Vector2(0, 340);

            _Console.DrawOrder = .5f;
            _Zombie.DrawOrder = .4f;

            _Name.DrawOrder = .7f;
            Score.DrawOrder = .7f;
            _Icon.DrawOrder = .7f;


            Score.LocalPosition = new Vector2(15, 15);
            Score.LocalColor = new Color(38, 42, 37);
            Score.Font = "Fonts/QuestionNormal";

            _Name.LocalPosition = new Vector2(138, 185);
            _Name.Font = "Fonts/QuestionNormal";

            _Name.LocalColor = new Color(38, 42, 37);
            _Name.Orientation = TextOrientation.Center;

            _Icon.LocalPosition = new Vector2(105, 100);

            TopAnimation.Element = Top;
            TopAnimation.SoundName = "fx_woosh";

            // The header starts in its reset state and stays there until Mode becomes Normal,
            // which plays TopAnimation.
            TopAnimation.Reset();



            _Console.LocalPosition = new Vector2(120, 530);
            _ConsoleDisplay.DrawOrder = .7f;
            _ConsoleDisplay.LocalPosition = new Vector2(138, 485);

            CheckIcon.Enabled = false;
            CheckIcon.DrawOrder = .7f;
            CheckIcon.LocalPosition = new Vector2(143, 200);


            BrainAnim.Element = Brain;
            Brain.DrawOrder = .48f;

            Brain.LocalScale = new Vector2(.5f, .5f);
            // Adds a key at curve position 0.5 with value 0.4, then smooths the tangents so the
            // brain's motion eases through that point instead of changing speed sharply.
            BrainAnim.AnimationCurve.Keys.Add(new CurveKey(.5f, .4f));
            BrainAnim.AnimationCurve.ComputeTangents(CurveTangent.Smooth);
            BrainAnim.Reset();



            // Each character is created only while its static field is null, so only the first
            // PartyPlayer builds them. Its handler methods subscribe to the win sequences once,
            // and every later slot reuses the same characters.
            if (BlueZombie == null)
            {
                BlueZombie = new CharacterAnimation();
                BlueZombie.Character = new Sprite();
                BlueZombie.Character.LocalPosition = BluePos;

  

                BlueZombie.AddSequence("blue", "idle", 30, .185f);
                var munch = BlueZombie.AddSequence("blue", "munch", 43, .185f);
                munch.IsLooped = false;
                munch.PlaySound = true;
                munch.SoundName = "voc_munch_zombie_1";

                var win = BlueZombie.AddSequence("blue", "win", 27, .185f);


                win.PlaySound = true;
                win.IsLooped = false;
                win.SoundName = "voc_win_zombie_1";

                // When the one-shot win sequence stops, the handler plays "winloop". Here winloop
                // repeats the last two frames of win. Blue and red leave IsLooped at the Sequence
                // default, while green and yellow set it to true.
                win.OnStop += winBlue_OnStop;  //queue the looping win animation
                var winLoop = new CharacterAnimation.Sequence() { LenghtInSec = 0, Name = "winloop" };
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 2));
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 1));


                BlueZombie.AddSequence(winLoop);                           

            }
            if (RedZombie == null)
            {
                RedZombie = new CharacterAnimation();
                RedZombie.Character = new Sprite();
                RedZombie.Character.LocalPosition = RedPos;


                RedZombie.AddSequence("Red", "idle", 51, .185f);
                var munch = RedZombie.AddSequence("Red", "munch", 45, .185f);
                munch.IsLooped = false;
                munch.PlaySound = true;
                munch.SoundName = "voc_munch_zombie_2";

                var win = RedZombie.AddSequence("Red", "win", 50, .185f);


                win.PlaySound = true;
                win.IsLooped = false;
                win.SoundName = "voc_win_zombie_2";

                win.OnStop += winRed_OnStop;  //queue the looping win animation
                var winLoop = new CharacterAnimation.Sequence() { LenghtInSec = 0, Name = "winloop" };
                // Red uses fixed frame indices 15 to 48 rather than counting back from FrameCount.
                // The red win sequence must therefore hold at least 49 frames.
                winLoop.CopyAppend(win.GetFrame(15));
                winLoop.CopyAppend(win.GetFrame(16));
                winLoop.CopyAppend(win.GetFrame(17));
                winLoop.CopyAppend(win.GetFrame(18));
                winLoop.CopyAppend(win.GetFrame(19));
                winLoop.CopyAppend(win.GetFrame(20));
                winLoop.CopyAppend(win.GetFrame(21));
                winLoop.CopyAppend(win.GetFrame(22));
                winLoop.CopyAppend(win.GetFrame(23));
                winLoop.CopyAppend(win.GetFrame(24));
                winLoop.CopyAppend(win.GetFrame(25));
                winLoop.CopyAppend(win.GetFrame(26));
                winLoop.CopyAppend(win.GetFrame(27));
                winLoop.CopyAppend(win.GetFrame(28));
                winLoop.CopyAppend(win.GetFrame(29));
                winLoop.CopyAppend(win.GetFrame(30));
                winLoop.CopyAppend(win.GetFrame(31));
                winLoop.CopyAppend(win.GetFrame(32));
                winLoop.CopyAppend(win.GetFrame(33));
                winLoop.CopyAppend(win.GetFrame(34));
                winLoop.CopyAppend(win.GetFrame(35));
                winLoop.CopyAppend(win.GetFrame(36));
                winLoop.CopyAppend(win.GetFrame(37));
                winLoop.CopyAppend(win.GetFrame(38));
                winLoop.CopyAppend(win.GetFrame(39));
                winLoop.CopyAppend(win.GetFrame(40));
                winLoop.CopyAppend(win.GetFrame(41));
                winLoop.CopyAppend(win.GetFrame(42));
                winLoop.CopyAppend(win.GetFrame(43));
                winLoop.CopyAppend(win.GetFrame(44));
                winLoop.CopyAppend(win.GetFrame(45));
                winLoop.CopyAppend(win.GetFrame(46));
                winLoop.CopyAppend(win.GetFrame(47));
                winLoop.CopyAppend(win.GetFrame(48));
   
                RedZombie.AddSequence(winLoop);

            }
            if (GreenZombie == null)
            {
                GreenZombie = new CharacterAnimation();
                GreenZombie.Character = new Sprite();
                GreenZombie.Character.LocalPosition = GreenPos;


                GreenZombie.AddSequence("Green", "idle", 20, .185f);
                var munch = GreenZombie.AddSequence("Green", "munch", 32, .185f);
                munch.IsLooped = false;
                munch.PlaySound = true;
                munch.SoundName = "voc_munch_zombie_3";

                var win = GreenZombie.AddSequence("Green", "win", 32, .185f);
                win.PlaySound = true;
                win.IsLooped = false;
                win.SoundName = "voc_win_zombie_3";

                win.OnStop += winGreen_OnStop;  //queue the looping win animation
                var winLoop = new CharacterAnimation.Sequence() { LenghtInSec = 0, IsLooped=true, Name = "winloop" };

                // Green's loop is the last six frames of win, from FrameCount-6 through
                // FrameCount-1, in order.
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 6));
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 5));
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 4));
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 3));
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 2));
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 1));


                GreenZombie.AddSequence(winLoop);

            }
            if (YelowZombie == null)
            {
                YelowZombie = new CharacterAnimation();
                YelowZombie.Character = new Sprite();
                YelowZombie.Character.LocalPosition = YelowPos;


                YelowZombie.AddSequence("Yelow", "idle", 19, .185f);
                var munch = YelowZombie.AddSequence("Yelow", "munch", 47, .185f);
                munch.IsLooped = false;
                munch.PlaySound = true;
                munch.SoundName = "voc_munch_zombie_4";

                var win = YelowZombie.AddSequence("Yelow", "win", 37, .185f);
                win.PlaySound = true;
                win.IsLooped = false;
                win.SoundName = "voc_win_zombie_4";

                win.OnStop += winYelow_OnStop;

                var winLoop = new CharacterAnimation.Sequence() { LenghtInSec = 0, IsLooped = true, Name = "winloop"};

                // Yellow's loop is the last sixteen frames of win, from FrameCount-16 through
                // FrameCount-1.
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 16));
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 15));
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 14));
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 13));
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 12));
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 11));
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 10));
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 9));
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 8));
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 7));
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 6));
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 5));
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 4));

                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 3));
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 2));
                winLoop.CopyAppend(win.GetFrame(win.FrameCount - 1));
                YelowZombie.AddSequence(winLoop);
            }

            // Sound is created last. Setting Enabled before this line would dereference a null
            // Sound.
            Sound = new SoundContainer();
        }

        /// <summary>
        /// These handlers act on the static characters rather than this slot, so each one works for
        /// whichever slot currently shows that zombie.
        /// </summary>
        void winBlue_OnStop(object sender, AnimationEvent e)
        {
            BlueZombie.Play("winloop");
        }

        void winRed_OnStop(object sender, AnimationEvent e)
        {
            RedZombie.Play("winloop");
        }

        void winGreen_OnStop(object sender, AnimationEvent e)
        {
            GreenZombie.Play("winloop");
        }

        void winYelow_OnStop(object sender, AnimationEvent e)
        {
            YelowZombie.Play("winloop");
        }

        /// <summary>
        /// 1 is blue, 2 red, 3 green and 4 yellow. Any other value keeps the previous _Char. On the
        /// first set that value is still null, and the Character access below then throws.
        /// </summary>
        public int ZombieId
        {
            get { return _ZombieId; }
            set 
            { 
                _ZombieId = value;

                // The parent is read before the swap so the new sprite goes where the old one was.
                // On the first set the placeholder has no parent, so this slot is used instead.
                var zombieParent = _Zombie.Parent;


                switch (_ZombieId)
                {
                    case 1:
                        _Char = BlueZombie;
                        _Shadow.LocalPosition = new Vector2(100, 660);
                        _Shadow.LocalScale = new Vector2(.5f, .5f);
                        CheckIcon.Texture = "Textures/Controler/xboxControllerButtonX";
                        FinalWinOffset = BlueFinalWinOffset;
                        break;
                    case 2:
                        _Char = RedZombie;
                        _Shadow.LocalPosition = new Vector2(130, 670);
                        _Shadow.LocalScale = new Vector2(.3f, .3f);
                        CheckIcon.Texture = "Textures/Controler/xboxControllerButtonB";
                        FinalWinOffset = RedFinalWinOffset;
                        break;
                    case 3:
                        _Char = GreenZombie;
                        _Shadow.LocalPosition = new Vector2(60, 650);
                        _Shadow.LocalScale = new Vector2(.7f, .7f);
                        CheckIcon.Texture = "Textures/Controler/xboxControllerButtonA";
                        FinalWinOffset = GreenFinalWinOffset;
                        break;
                    case 4:
                        _Char = YelowZombie;
                        _Shadow.LocalPosition = new Vector2(90, 670);
                        _Shadow.LocalScale = new Vector2(.7f, .7f);
                        CheckIcon.Texture = "Textures/Controler/xboxControllerButtonY";
                        FinalWinOffset = YelowFinalWinOffset;
                        break;
                }

                if (zombieParent == null)
                {
                    zombieParent = this;
                }
                else
                {
                    zombieParent.Remove(_Zombie);
                }

                // A shared character sprite can belong to only one parent, so it is taken from any
                // other slot first. If two slots choose the same ZombieId, only the last one shows
                // the zombie.
                if (_Char.Character.Parent != null)
                {
                    _Char.Character.Parent.Remove(_Char.Character);
                }
                _Zombie = _Char.Character;
                _Zombie.DrawOrder = .1f;
                zombieParent.Add(_Zombie);
                // Every ZombieId set restarts the character on its idle sequence.
                _Char.Play("idle");
                
            }
        }

        CharacterAnimation _Char;
        public CharacterAnimation Char
        {
            get { return _Char; }
        }

        Sprite _ScorePosSprite = new Sprite("Textures/Gui/token_score_standings_off");
         

        public override string ToString()
        {
            if (_Player != null)
            {
                return "PartyPlayer " + _Player.Name;
            }
            else
            {
                return "PartyPlayer";
            }
        }

        /// <summary>
        /// These are shared by all instances. They stay null until the first PartyPlayer
        /// constructor runs.
        /// </summary>
        static CharacterAnimation BlueZombie;
        static CharacterAnimation RedZombie;
        static CharacterAnimation YelowZombie;
        static CharacterAnimation GreenZombie;



        /// <summary>
        /// Preloader finds and calls this method by reflection because the class implements
        /// IPerload. It uses the static characters, so at least one PartyPlayer must be constructed
        /// before Preloader.Preload runs.
        /// </summary>
        public static void Preload(ContentManager cm)
        {
            BlueZombie.Preload();

            RedZombie.Preload();

            GreenZombie.Preload();

            YelowZombie.Preload();

        }

        /// <summary>
        /// Hidden by default. ZombieId sets its texture to the controller button that matches the
        /// zombie colour.
        /// </summary>
        public Sprite CheckIcon = new Sprite();
        /// <summary>
        /// Zero until ZombieId assigns the colour's offset. BrainHight adds it to every final-score
        /// zombie position.
        /// </summary>
        Vector2 FinalWinOffset = Vector2.Zero;
        Sprite _WinBrains = new Sprite();
        CharacterAnimation _CharAnim = new CharacterAnimation();
        
        public Sprite Brain = new Sprite("Textures/Quiz/BrainOnely");
        /// <summary>
        /// Its Element is set to Brain in the constructor, and its curve gets an extra key there.
        /// </summary>
        public PositionAnimation BrainAnim = new PositionAnimation(.7f, new Vector2(135, -325), new Vector2(135, 485));

    }
}
