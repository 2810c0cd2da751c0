/*
 * Represents a quiz player on one gamepad slot, tied to whichever gamer is signed in at that
 * PlayerIndex. The constructor takes the current gamer and profile and subscribes to the static
 * sign-in and sign-out events; these replace or clear the gamer, and a sign-out also removes a
 * playing player from the quiz game. Name, Image, Validate and the purchase right all read the
 * current gamer and fall back when none is signed in. Answers come from the face buttons, and
 * rumble comes from two ForceFeedbackAnimation instances that are built on first use.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Torvolia.Quizocalypse.Input;
using Microsoft.Xna.Framework.Graphics;

namespace Torvolia.Quizocalypse.Gameplay
{
    public class GamePadPlayer:PlayerBase
    {

        PlayerIndex _Index;
        SignedInGamer _Gamer;
        GamerProfile _Profile;
        public PlayerIndex Index
        {
            get { return _Index; }
        }
        Animation.ForceFeedbackAnimation _ForceFeedbackAllow;
        Animation.ForceFeedbackAnimation _ForceFeedbackAnswer;
        public override bool Connected
        {
            get
            {
                return GamePad.GetState(_Index).IsConnected;
            }
        }
        public bool IsSignedIn
        {
            get
            {
                return _Gamer != null;
            }
        }
        public bool IsAlowedToBuyGame
        {
            get
            {
                return _Gamer != null && _Gamer.Privileges.AllowPurchaseContent;
            }
        }
        public GamePadPlayer(PlayerIndex index)
        {
            _Index = index;
            _Gamer = Gamer.SignedInGamers[index];
            if (_Gamer != null)
            {
                // A failed profile fetch is ignored; the profile stays null, and Image falls back
                // to the base image.
                try
                {
                    _Profile = _Gamer.GetProfile();
                }
                catch (Exception)
                {
                }
            }
            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(SignedInGamer_SignedIn);
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(SignedInGamer_SignedOut);
        }

        void SignedInGamer_SignedIn(object sender, SignedInEventArgs e)
        {
            // The events are static and fire for every slot, so only the one matching this index
            // is taken.
            if(e.Gamer.PlayerIndex == _Index)
            {
                _Gamer = e.Gamer;
                // The old profile is dropped first, so a failed fetch cannot leave the previous
                // gamer's picture in place.
                _Profile = null;
                try
                {
                    _Profile = _Gamer.GetProfile();
                }
                catch (Exception)
                {
                    
                }
            }
        }

        void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            if(e.Gamer.PlayerIndex == _Index)
            {
                _Gamer = null;
                if (IsPlaying)
                    Quizocalypse.Instance.QuestionGame.RemovePlayer(this);

            }
        }
        public override string Name
        {
            get
            {
                // Without a gamer, the name comes from the enum value, for example "Player One".
                if (_Gamer == null)
                    return "Player " + _Index;
                return _Gamer.Gamertag;

            }
        }

        public override Texture2D Image
        {
            get
            {
                // The gamer is checked before the profile because a sign-out does not clear the
                // profile.
                if (_Gamer == null)
                    return base.Image;
                if (_Profile == null)
                    return base.Image;
                return _Profile.GamerPicture;

            }
        }


        public override bool Validate()
        {
            return (_Gamer != null);
        }

        public override int GetAnswer()
        {
            // The buttons map A=4, B=3, X=2 and Y=1, with 0 for none; they are checked in that
            // order, so A wins if several are hit in the same frame.
            if (InputManager.Instance.Pad.IsHit(Buttons.A, _Index))
                return 4;
            if (InputManager.Instance.Pad.IsHit(Buttons.B, _Index))
                return 3;
            if (InputManager.Instance.Pad.IsHit(Buttons.X, _Index))
                return 2;
            if (InputManager.Instance.Pad.IsHit(Buttons.Y, _Index))
                return 1;

            return 0;

        }

        public override void SignalAlowAnswer(bool ForceFeedback)
        {
            // Built on the first call and then reused; it is created even when feedback is off,
            // but it only plays when ForceFeedback is true.
            if(_ForceFeedbackAllow==null)
            {
                _ForceFeedbackAllow = new Animation.ForceFeedbackAnimation();
                _ForceFeedbackAllow.LenghtInSec = 0.1f;
                _ForceFeedbackAllow.InTime = 0.05f;
                _ForceFeedbackAllow.OutTime = 0.8f;
                _ForceFeedbackAllow.MaxForce = 1.0f;
                _ForceFeedbackAllow.Player = _Index;
            }
            if(ForceFeedback)
                _ForceFeedbackAllow.Play();
        }
        public override void AfterAnswerGiven(bool ForceFeedback)
        {
             if(_ForceFeedbackAnswer==null)
            {
                _ForceFeedbackAnswer = new Animation.ForceFeedbackAnimation();
                _ForceFeedbackAnswer.LenghtInSec = 0.3f;
                _ForceFeedbackAnswer.InTime = 0.05f;
                _ForceFeedbackAnswer.Player = _Index;
            }
             if (ForceFeedback)
                 _ForceFeedbackAnswer.Play();
        }

        public bool IsHit(Buttons button)
        {
            // Defaults to the buffered mode.
            return  IsHit(button, BufferMode.Bufferd);
        }
        public bool IsHit(Buttons button,BufferMode mode)
        {
            return Quizocalypse.Instance.Input.Pad.IsHit(button, _Index, mode);
        }
    }
}
