/*
 * Checks a fixed set of gamepad buttons and keys against InputState and reports the first one that
 * is held (or newly pressed, when newPressOnly is set), along with the player who pressed it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Bouncy.Game
{
    /// <summary>
    /// An action bound to gamepad buttons and keys, pressed when any of them is.
    /// </summary>
    public class InputAction
    {
        readonly Buttons[] buttons;
        readonly Keys[] keys;
        readonly bool newPressOnly;

        public InputAction(Buttons[] buttons, Keys[] keys, bool newPressOnly)
        {
            // Null arrays become empty, so Evaluate can always loop over both.
            this.buttons = buttons ?? new Buttons[0];
            this.keys = keys ?? new Keys[0];
            this.newPressOnly = newPressOnly;
        }

        public bool Evaluate(InputState state, PlayerIndex? controllingPlayer, out PlayerIndex player)
        {
            foreach (Buttons button in buttons)
            {
                if (state.IsButtonPressed(button, newPressOnly, controllingPlayer, out player))
                    return true;
            }
            foreach (Keys key in keys)
            {
                if (state.IsKeyPressed(key, newPressOnly, controllingPlayer, out player))
                    return true;
            }
            // With no match, player still gets a value: the controlling player, or One when any
            // player may control.
            player = controllingPlayer ?? PlayerIndex.One;
            return false;
        }
    }
}
