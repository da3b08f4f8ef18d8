/*
 * Base for menu screens. Derived classes fill MenuControls, and each frame the screen sets every
 * control's Alpha from its transition, forwards gestures to all controls, and draws them in one
 * SpriteBatch pass.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Bouncy.Library;

namespace Bouncy.Game
{
    /// <summary>
    /// A screen of controls: they are updated, drawn and tapped, and fade with the screen's
    /// transition unless SkipControlTransition is set. Back calls OnCancel.
    /// </summary>
    public abstract class MenuScreen : GameScreen
    {
        readonly List<Control> menuControls = new List<Control>();
        readonly InputAction menuCancel = new InputAction(new Buttons[] { Buttons.Back }, null, true);

        public MenuScreen(string title)
        {
        }

        protected List<Control> MenuControls
        {
            get { return menuControls; }
        }

        protected bool SkipControlTransition { get; set; }

        public override void HandleInput(GameTime gameTime, InputState input)
        {
            PlayerIndex player;
            if (menuCancel.Evaluate(input, ControllingPlayer, out player))
            {
                OnCancel();
                // Returning here means the frame's gestures are dropped once Back has been
                // handled.
                return;
            }

            foreach (GestureSample gesture in input.Gestures)
            {
                // Every gesture is offered to every control, in list order, with no hit test at
                // this level.
                for (int i = 0; i < menuControls.Count; i++)
                    menuControls[i].HandleTouch(gesture);
            }
        }

        protected virtual void OnCancel()
        {
            ExitScreen();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The base update runs first, so TransitionAlpha already reflects this frame when it
            // is copied to the controls.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            foreach (Control control in menuControls)
            {
                control.Alpha = SkipControlTransition ? 1f : TransitionAlpha;
                control.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Each menu opens and closes its own SpriteBatch pass, so Draw must not be called
            // while another Begin on this batch is still open.
            ScreenManager.SpriteBatch.Begin();
            foreach (Control control in menuControls)
                control.Draw(ScreenManager.SpriteBatch);
            ScreenManager.SpriteBatch.End();
        }
    }
}
