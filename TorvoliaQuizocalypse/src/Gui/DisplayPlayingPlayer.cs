/*
 * Lays out one player's panel: a name label on a background plate, a tilted and shrunk picture
 * with a border, a voted mark with a stamp animation, and a placement token. Assigning Player
 * copies the name and picture into it, Voted shows the mark and plays its animation, and ScorePos
 * picks or hides the token. AnswerElement and its animation are public and are not children of
 * this panel, so they draw only where some other tree adds them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Torvolia.Quizocalypse.Graphics;
using Torvolia.Quizocalypse.Animation;
using Torvolia.Quizocalypse.Gameplay;

namespace Torvolia.Quizocalypse.Gui
{
    public class DisplayPlayingPlayer : ScreenElement
    {
        private PlayerBase _Player;
        public PlayerBase Player
        {
            get
            {
                return _Player;
            }
            set
            {
                _Player = value;

                this._PlayerName.Text = this._Player.Name;

                // With no picture, the sprites keep the textures they already had, the
                // missing-image texture from construction by default.
                if (_Player.Image != null)
                {
                    this._PlayerImage.Texture2D = _Player.Image;
                    AnswerElement.Texture2D = _Player.Image;
                }
            }
        }

        /// <summary>
        /// The mark sprite's Enabled flag is the only stored state, and only turning it on plays
        /// the animation.
        /// </summary>
        public bool Voted
        {
            get
            {
                return _Voted.Enabled;
            }
            set
            {
                _Voted.Enabled = value;
                if (value)
                    _VotedAnim.Play();
            }
        }

        private Lable _PlayerName = new Lable();
        private Sprite _PlayerImage = new Sprite("Textures/PlayerImageMissing");
        private Sprite _Voted = new Sprite("Textures/Quiz/BloodBigFull");

        private Sprite _PlayerBorder = new Sprite("Textures/Quiz/PlayerPictureBorder");
        private Sprite _PlayerNameBackGround = new Sprite("Textures/Quiz/BackGroundPlayerName");

        private StampAnimation _VotedAnim = new StampAnimation(0.2f);

        private int _ScorePos = 0;

        public int ScorePos
        {
            get
            {
                return _ScorePos;
            }
            set
            {
                _ScorePos = value;
                // Zero means unplaced and hides the token; any other value selects a texture by
                // number, so 2 gives the token_score_standings_place2 texture.
                if (_ScorePos == 0)
                {
                    _ScorePosSprite.Enabled = false;
                    return;
                }

                _ScorePosSprite.Enabled = true;
                _ScorePosSprite.Texture = string.Format("Textures/Gui/token_score_standings_place{0}", value);
            }
        }

        private Sprite _ScorePosSprite = new Sprite();

        public Sprite AnswerElement = new Sprite("Textures/PlayerImageMissing");
        private Sprite _AnswerElmentBorder = new Sprite("Textures/Quiz/PlayerPictureBorder");
        public StampAnimation AnswerElementAnim = new StampAnimation(0.2f);

        public DisplayPlayingPlayer()
        {
            Add(this._PlayerName);
            Add(_PlayerImage);
            Add(_Voted);
            Add(_PlayerNameBackGround);

            Add(_ScorePosSprite);

            // The border is nested under the picture, so its offset of -16, -14 is taken relative
            // to the picture rather than the panel.
            _PlayerImage.Add(_PlayerBorder);
            _PlayerBorder.LocalPosition = new Vector2(-16, -14);

            _PlayerImage.LocalRotation = -0.2f;
            _PlayerImage.LocalPosition = new Vector2(180, 0);
            _PlayerImage.LocalScale = new Vector2(0.7f, 0.7f);


            this._PlayerName.LocalPosition = new Vector2(35, 22);
            this._PlayerName.LocalColor = Color.White;
            this._PlayerName.Font = "Fonts/QuestionNormal";

            _Voted.LocalPosition = new Vector2(145, -30);

            _PlayerNameBackGround.LocalPosition = new Vector2(-15, -10);
            // Among the panel's children this orders the plate 0.1, the name 0.2, the picture 0.3,
            // the token 0.7 and the mark 0.9, so the plate draws first and the mark last. The
            // border's 0.8 only orders it among the picture's children.
            _PlayerNameBackGround.DrawOrder = 0.1f;

            _PlayerBorder.DrawOrder = 0.8f;
            _PlayerImage.DrawOrder = 0.3f;
            _PlayerName.DrawOrder = 0.2f;
            _Voted.DrawOrder = 0.9f;

            _Voted.Enabled = false;



            _VotedAnim.Element = _Voted;
            _VotedAnim.TargetScale = new Vector2(0.6f, 0.6f);

            _ScorePosSprite.DrawOrder = 0.7f;



            this.AnswerElement.Add(_AnswerElmentBorder);
            _AnswerElmentBorder.LocalPosition = new Vector2(-16, -14);


            AnswerElement.LocalRotation = -0.2f;
            AnswerElement.DrawOrder = 1.0f;
            AnswerElementAnim.Element = AnswerElement;
            AnswerElementAnim.SoundName = "fx_pop";

            // The setter runs even though the field is already zero, so the token sprite starts
            // disabled.
            this.ScorePos = 0;

        }

        public override string ToString()
        {
            if (this._Player != null)
                return "DisplayPlayingPlayer " + this._Player.Name;
            return "DisplayPlayingPlayer";
        }
    }
}
