using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ThatOrangeGuy;

namespace PelvaDex
{
    /// <summary>
    /// The keyboard and the four pads, read once a frame, with the menu and pause presses. The
    /// keyboard keys are those of the controller stand-in, and the stand-in (pad One, which shows the
    /// keyboard a frame later) is left out of the presses, so one key press counts once.
    /// </summary>
    class InputState
    {
        private const int MaxInputs = 4;

        private KeyboardState currentKeyboardState;
        private KeyboardState lastKeyboardState;

        public readonly GamePadState[] CurrentGamePadStates = new GamePadState[MaxInputs];
        private readonly GamePadState[] lastGamePadStates = new GamePadState[MaxInputs];

        /// <summary>
        /// Whether each pad has been connected at some time, so that losing it can pause the game.
        /// </summary>
        public readonly bool[] GamePadWasConnected = new bool[MaxInputs];

        public void Update()
        {
            lastKeyboardState = currentKeyboardState;
            currentKeyboardState = Keyboard.GetState();

            for (int i = 0; i < MaxInputs; i++)
            {
                lastGamePadStates[i] = CurrentGamePadStates[i];
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);

                if (CurrentGamePadStates[i].IsConnected)
                    GamePadWasConnected[i] = true;
            }
        }

        /// <summary>
        /// A key, or a button of the controlling player's pad (any pad if null), went down this
        /// frame; playerIndex tells whose (the keyboard is player One's, or the controlling player's).
        /// </summary>
        private bool IsNewPress(Keys key, Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            playerIndex = controllingPlayer ?? PlayerIndex.One;
            if (currentKeyboardState.IsKeyDown(key) && lastKeyboardState.IsKeyUp(key))
                return true;

            for (int i = 0; i < MaxInputs; i++)
            {
                if (controllingPlayer.HasValue && (int)controllingPlayer.Value != i)
                    continue;

                // The stand-in mirrors the keyboard, which was read above.
                if (i == 0 && VirtualGamePad.Attached)
                    continue;

                if (CurrentGamePadStates[i].IsButtonDown(button) && lastGamePadStates[i].IsButtonUp(button))
                {
                    playerIndex = (PlayerIndex)i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Space or Enter; A or Start.
        /// </summary>
        public bool IsMenuSelect(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return IsNewPress(Keys.Space, Buttons.A, controllingPlayer, out playerIndex) ||
                   IsNewPress(Keys.Enter, Buttons.Start, controllingPlayer, out playerIndex);
        }

        /// <summary>
        /// X or Escape; B or Back.
        /// </summary>
        public bool IsMenuCancel(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewPress(Keys.X, Buttons.B, controllingPlayer, out playerIndex) ||
                   IsNewPress(Keys.Escape, Buttons.Back, controllingPlayer, out playerIndex);
        }

        /// <summary>
        /// Up arrow or D-pad up.
        /// </summary>
        public bool IsMenuUp(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewPress(Keys.Up, Buttons.DPadUp, controllingPlayer, out playerIndex);
        }

        /// <summary>
        /// Down arrow or D-pad down.
        /// </summary>
        public bool IsMenuDown(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewPress(Keys.Down, Buttons.DPadDown, controllingPlayer, out playerIndex);
        }

        /// <summary>
        /// Escape or Enter; Back or Start.
        /// </summary>
        public bool IsPauseGame(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewPress(Keys.Escape, Buttons.Back, controllingPlayer, out playerIndex) ||
                   IsNewPress(Keys.Enter, Buttons.Start, controllingPlayer, out playerIndex);
        }
    }
}
