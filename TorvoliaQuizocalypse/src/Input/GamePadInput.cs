using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
namespace Torvolia.Quizocalypse.Input
{

    /// <summary>
    /// Input helper class, that transforms xna input, with some useful functions
    /// </summary>
    public class GamePadInput
    {
        #region private Fields
        private GamePadState[] _CurrentState = new GamePadState[4];
        private GamePadState[] _LastState = new GamePadState[4];

        /// <summary>
        /// One progress counter per pad: how many steps of the code sequence that player has
        /// entered so far. It always stays between 0 and the sequence length, because it is reset
        /// in the same call that reaches the full length.
        /// </summary>
        private int[] _ContraPos = new int[4];
        /// <summary>
        /// The sequence the players must enter, in order. A button that repeats, such as the two
        /// DPadUp steps, only counts a second time if it is released and pressed again, because
        /// progress only advances on a fresh press.
        /// </summary>
        private Buttons[] _ContraCode = new Buttons[]
        {
            Buttons.DPadUp,Buttons.DPadUp,//1
            Buttons.DPadDown,Buttons.DPadDown,//2
            Buttons.DPadLeft,Buttons.DPadRight,Buttons.DPadLeft,Buttons.DPadRight,//3
            Buttons.A,Buttons.B//4
        };
        #endregion

        #region Update


        /// <summary>
        /// Updates the game pad input
        /// </summary>
        public void Update()
        {
            //Copies the current state
            _CurrentState.CopyTo(_LastState, 0);
            //Checks the new state of all pads
            _CurrentState[0] = GamePad.GetState(PlayerIndex.One);
            // Slots are indexed by (int)PlayerIndex, so slot 0 is player One and slot 3 is player
            // Four. The methods below index the buffers the same way.
            _CurrentState[1] = GamePad.GetState(PlayerIndex.Two);
            _CurrentState[2] = GamePad.GetState(PlayerIndex.Three);
            _CurrentState[3] = GamePad.GetState(PlayerIndex.Four);
            //Checks if contracode is hit
            CheckContraCode(PlayerIndex.One);
            // Every pad is checked, and any player who completes the sequence toggles the single
            // shared mode. Two players finishing in the same frame toggle it twice, which leaves
            // it unchanged.
            CheckContraCode(PlayerIndex.Two);
            CheckContraCode(PlayerIndex.Three);
            CheckContraCode(PlayerIndex.Four);
        }

        #endregion

        #region StateChanged
        /// <summary>
        /// Chacks if there is a change in the gamepad state
        /// </summary>
        /// <param name="left">last <code>GamePadState</code></param>
        /// <param name="right">current <code>GamePadState</code></param>
        /// <returns></returns>
        public bool StateCanged(GamePadState left, GamePadState right)
        {

            // Sticks and triggers are compared as well as buttons. This means a stick nudge with
            // no button change still counts as a change and resets the sequence in
            // CheckContraCode.
            if (left.Buttons != right.Buttons) return true;
            if (left.DPad != right.DPad) return true;
            if (left.ThumbSticks != right.ThumbSticks) return true;
            if (left.Triggers != right.Triggers) return true;
            return false;
        }
        #endregion

        #region CheckContraCode
        /// <summary>
        /// Checks if last state and current state for gamepad at index is a contra code combination
        /// </summary>
        /// <param name="index"><code>PlayerIndex</code> checks only the gamepad on this index</param>
        public void CheckContraCode(PlayerIndex index)
        {
            //Checks if ControleState is chaned
            if (StateCanged(_LastState[(int)index], _CurrentState[(int)index]))
            {
                //Checks if last Buttons in State are button for next combined code
                if (IsHit(_ContraCode[_ContraPos[(int)index]], index))
                {
                    //Counts up
                    _ContraPos[(int)index]++;
                }
                else
                {
                    //Checks if last button state is the button that antocy last combi code
                    if (_ContraPos[(int)index] > 0 && IsReleased(_ContraCode[_ContraPos[(int)index] - 1], index))
                    {
                        //Continue because of stick is realesed
                    }
                    else
                        //Resets to beginn
                        _ContraPos[(int)index] = 0;
                }
            }
            //Checks if button combined code is reached
            if (_ContraPos[(int)index] == _ContraCode.Length)
            {
                //Toogles contra mode
                ToggleContraCode();
                //sets contra code pos to beginn
                _ContraPos[(int)index] = 0;
            }
        }
        /// <summary>
        /// Toogles the contra mode
        /// </summary>
        public void ToggleContraCode()
        {
            //Toogles contra mode
            Quizocalypse.Instance.ContraMode = !Quizocalypse.Instance.ContraMode;
        }
        #endregion

        #region IsPressed
        /// <summary>
        /// Returns <code>true</code> if a gamepad button is pressed
        /// </summary>
        /// <param name="button">the button to check for</param>
        /// <returns>true if button is pressed</returns>
        public bool IsPressed(Buttons button)
        {
            // Reports a press by any of the four pads, read from the buffered state of the last
            // Update.
            return IsPressed(button, BufferMode.Bufferd);
        }
        /// <summary>
        /// Returns <code>true</code> if a button is pressed
        /// </summary>
        /// <param name="button">button to check for</param>
        /// <param name="mode">If <code>false</code> <see cref="GamePad.GetState(PlayerIndex)"/> is used</param>
        /// <returns></returns>
        public bool IsPressed(Buttons button, BufferMode mode)
        {
            // Pads are tested in player order, and the first pressed pad decides the result.
            if (IsPressed(button, PlayerIndex.One, mode)) return true;
            if (IsPressed(button, PlayerIndex.Two, mode)) return true;
            if (IsPressed(button, PlayerIndex.Three, mode)) return true;
            if (IsPressed(button, PlayerIndex.Four, mode)) return true;
            return false;
        }

        /// <summary>
        /// Returns <code>true</code> if a button is pressed
        /// </summary>
        /// <param name="button">iutput buffer to check</param>
        /// <param name="player">on which player has it been pressed</param>
        /// <returns></returns>
        public bool IsPressed(Buttons button, out PlayerIndex player)
        {
            // When several pads press the button, the lowest player index is reported.
            return IsPressed(button, out player, BufferMode.Bufferd);
        }


        /// <summary>
        /// Returns <code>true</code> if a button is pressed
        /// </summary>
        /// <param name="button">button to check for</param>
        /// <param name="player">on which player has it been pressed</param>
        /// <param name="mode">If <code>false</code> <see cref="GamePad.GetState(PlayerIndex)"/> is used</param>
        /// <returns></returns>
        public bool IsPressed(Buttons button, out PlayerIndex player, BufferMode mode)
        {
            // Checked from player One to Four, so player One wins ties.
            if (IsPressed(button, PlayerIndex.One, mode))
            {
                player = PlayerIndex.One;
                return true;
            }
            if (IsPressed(button, PlayerIndex.Two, mode))
            {
                player = PlayerIndex.Two;
                return true;
            }
            if (IsPressed(button, PlayerIndex.Three, mode))
            {
                player = PlayerIndex.Three;
                return true;
            }
            if (IsPressed(button, PlayerIndex.Four, mode))
            {
                player = PlayerIndex.Four;
                return true;
            }
            // The out value must be assigned even on failure. Player One is returned here, so
            // callers must check the return value before using player.
            player = PlayerIndex.One;
            return false;
        }

        /// <summary>
        /// Returns <code>true</code> button is pressed
        /// </summary>
        /// <param name="button"></param>
        /// <param name="player"></param>
        /// <returns></returns>
        public bool IsPressed(Buttons button, PlayerIndex player)
        {
            // Uses the state captured by the last Update, so repeated calls within one frame
            // agree.
            return IsPressed(button, player, BufferMode.Bufferd);
        }
        /// <summary>
        /// Returns <code>true</code> button is pressed
        /// </summary>
        /// <param name="button"></param>
        /// <param name="player"></param>
        /// <param name="mode">If <code>false</code> <see cref="GamePad.GetState(PlayerIndex)"/> is used</param>
        /// <returns></returns>
        public bool IsPressed(Buttons button, PlayerIndex player, BufferMode mode)
        {
            // Any mode other than Bufferd reads the pad live, which can differ from what Update
            // captured earlier in the same frame.
            if (mode == BufferMode.Bufferd)
                return _CurrentState[(int)player].IsButtonDown(button);
            else
                return GamePad.GetState(player).IsButtonDown(button);


        }

        #endregion

        #region IsHit
        /// <summary>
        /// Returns <code>true</code> if a gamepad button is hit
        /// </summary>
        /// <param name="button">the button to check for</param>
        /// <returns>true if button is hit</returns>
        public bool IsHit(Buttons button)
        {
            // Fires for one frame only: the frame in which some pad went from up to down.
            return IsHit(button, BufferMode.Bufferd);
        }
        /// <summary>
        /// Returns <code>true</code> if a button is hit
        /// </summary>
        /// <param name="button">button to check for</param>
        /// <param name="mode">If <code>false</code> <see cref="GamePad.GetState(PlayerIndex)"/> is used</param>
        /// <returns></returns>
        public bool IsHit(Buttons button, BufferMode mode)
        {
            // The first pad in player order that newly pressed the button makes this true.
            if (IsHit(button, PlayerIndex.One, mode)) return true;
            if (IsHit(button, PlayerIndex.Two, mode)) return true;
            if (IsHit(button, PlayerIndex.Three, mode)) return true;
            if (IsHit(button, PlayerIndex.Four, mode)) return true;
            return false;
        }

        /// <summary>
        /// Returns <code>true</code> if a button is hit
        /// </summary>
        /// <param name="button">iutput buffer to check</param>
        /// <param name="player">on which player has it been hit</param>
        /// <returns></returns>
        public bool IsHit(Buttons button, out PlayerIndex player)
        {
            // When several pads press in the same frame, the lowest player index is reported.
            return IsHit(button, out player, BufferMode.Bufferd);
        }


        /// <summary>
        /// Returns <code>true</code> if a button is hit
        /// </summary>
        /// <param name="button">button to check for</param>
        /// <param name="player">on which player has it been hit</param>
        /// <param name="mode">If <code>false</code> <see cref="GamePad.GetState(PlayerIndex)"/> is used</param>
        /// <returns></returns>
        public bool IsHit(Buttons button, out PlayerIndex player, BufferMode mode)
        {
            // Tested from player One to Four, so lower indices take precedence.
            if (IsHit(button, PlayerIndex.One, mode))
            {
                player = PlayerIndex.One;
                return true;
            }
            if (IsHit(button, PlayerIndex.Two, mode))
            {
                player = PlayerIndex.Two;
                return true;
            }
            if (IsHit(button, PlayerIndex.Three, mode))
            {
                player = PlayerIndex.Three;
                return true;
            }
            if (IsHit(button, PlayerIndex.Four, mode))
            {
                player = PlayerIndex.Four;
                return true;
            }
            // Player One is returned on failure only because the out value must be set. Check the
            // result first.
            player = PlayerIndex.One;
            return false;
        }
        /// <summary>
        /// Returns <code>true</code> button is hit
        /// </summary>
        /// <param name="button"></param>
        /// <param name="player"></param>
        /// <returns></returns>
        public bool IsHit(Buttons button, PlayerIndex player)
        {
            // Compares the last two buffered frames for this player.
            return IsHit(button, player, BufferMode.Bufferd);
        }
        /// <summary>
        /// Returns <code>true</code> if button is pressed but is not pressed in the buffer
        /// </summary>
        /// <param name="button">button to check for</param>
        /// <param name="player">The player to check</param>
        /// <param name="mode">If <code>false</code> <see cref="GamePad.GetState(PlayerIndex)"/> is used</param>
        /// <returns></returns>
        public bool IsHit(Buttons button, PlayerIndex player, BufferMode mode)
        {
            // The previous state always comes from the buffer, even in live mode. Live mode
            // therefore compares a fresh read with the frame captured before the last Update.
            GamePadState last = _LastState[(int)player];
            GamePadState current;
            if (mode == BufferMode.Bufferd)
                current = _CurrentState[(int)player];
            else
                current = GamePad.GetState(player);

            // Before the first Update, the previous state is the default state with nothing
            // pressed, so a button held at startup counts as a hit on the first frame.
            return (current.IsButtonDown(button) && last.IsButtonUp(button));
        }
        #endregion

        #region IsReleased
        /// <summary>
        /// Returns <code>true</code> one button for player is not longer pressed when it hase been before
        /// </summary>
        /// <param name="button"></param>
        /// <param name="player"></param>
        /// <returns></returns>
        public bool IsReleased(Buttons button,PlayerIndex player)
        {
            // Fires for one frame only: the frame in which the button went from down to up.
            return IsReleased(button,player, BufferMode.Bufferd);
        }
        /// <summary>
        /// Returns <code>true</code> one button for player is not longer pressed when it hase been before
        /// </summary>
        /// <param name="button"></param>
        /// <param name="player"></param>
        /// <param name="mode">If <code>false</code> <see cref="GamePad.GetState(PlayerIndex)"/> is used</param>
        /// <returns></returns>
        public bool IsReleased(Buttons button, PlayerIndex player,BufferMode mode)
        {
            // As with IsHit, the previous state always comes from the buffer, whatever the mode.
            GamePadState last = _LastState[(int)player];
            GamePadState current;
            if (mode == BufferMode.Bufferd)
                current = _CurrentState[(int)player];
            else
                current = GamePad.GetState(player);

            // Worked example for the code sequence: press DPadUp and progress goes 0 to 1.
            // Releasing DPadUp is a state change that is neither the next hit nor a reset, so
            // progress stays 1. Pressing DPadUp again moves it to 2.
            return (current.IsButtonUp(button) && last.IsButtonDown(button));
        }
        #endregion
    }
}
