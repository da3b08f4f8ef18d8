using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Bouncy.Game
{
    /// <summary>
    /// The input of one frame: keyboard, gamepads, touch and gestures. A new press of Escape
    /// counts as the phone's Back button.
    /// </summary>
    public class InputState
    {
        const int MaxPlayers = 4;

        public KeyboardState CurrentKeyboardState;
        public KeyboardState LastKeyboardState;
        public readonly GamePadState[] CurrentGamePadStates = new GamePadState[MaxPlayers];
        public readonly GamePadState[] LastGamePadStates = new GamePadState[MaxPlayers];
        public TouchCollection TouchState;
        public readonly List<GestureSample> Gestures = new List<GestureSample>();

        public void Update()
        {
            LastKeyboardState = CurrentKeyboardState;
            CurrentKeyboardState = Keyboard.GetState();
            for (int i = 0; i < MaxPlayers; i++)
            {
                LastGamePadStates[i] = CurrentGamePadStates[i];
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
            }

            TouchState = TouchPanel.GetState();
            Gestures.Clear();
            while (TouchPanel.IsGestureAvailable)
                Gestures.Add(TouchPanel.ReadGesture());
        }

        /// <summary>
        /// Whether the key is down (newly, when newPressOnly); the keyboard serves every player.
        /// </summary>
        public bool IsKeyPressed(Keys key, bool newPressOnly, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            playerIndex = controllingPlayer ?? PlayerIndex.One;
            return CurrentKeyboardState.IsKeyDown(key) && (!newPressOnly || LastKeyboardState.IsKeyUp(key));
        }

        /// <summary>
        /// Whether the button is down (newly, when newPressOnly) for the controlling player, or
        /// for any player when there is none.
        /// </summary>
        public bool IsButtonPressed(Buttons button, bool newPressOnly, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            for (int i = 0; i < (controllingPlayer.HasValue ? 1 : MaxPlayers); i++)
            {
                playerIndex = controllingPlayer ?? (PlayerIndex)i;
                int p = (int)playerIndex;
                if ((CurrentGamePadStates[p].IsButtonDown(button) && (!newPressOnly || LastGamePadStates[p].IsButtonUp(button)))
                    || (button == Buttons.Back && IsKeyPressed(Keys.Escape, true, playerIndex, out playerIndex)))
                    return true;
            }
            playerIndex = controllingPlayer ?? PlayerIndex.One;
            return false;
        }
    }
}
