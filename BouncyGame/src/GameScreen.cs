/*
 * Base class for a layer of the screen stack that tracks its own fade. Each Update moves
 * transitionPosition between 1 (off) and 0 (on) and sets ScreenState from where it ends up. The
 * ScreenManager calls Update with whether a higher screen has focus or covers this one, and the
 * screen is removed when an exiting transition reaches 1. Derived screens override Activate,
 * HandleInput and Draw, and read TransitionAlpha to fade their drawing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Bouncy.Library;

namespace Bouncy.Game
{
    /// <summary>
    /// A layer of the screen stack. It transitions on when added, off when covered or exiting,
    /// and is removed once it has transitioned off after ExitScreen.
    /// </summary>
    public abstract class GameScreen
    {
        /// <summary>
        /// Starts at 1 with state TransitionOn, so a new screen fades in from fully off.
        /// </summary>
        float transitionPosition = 1;
        ScreenState screenState = ScreenState.TransitionOn;
        bool otherScreenHasFocus;

        public bool IsPopup { get; protected set; }
        public TimeSpan TransitionOnTime { get; protected set; }
        public TimeSpan TransitionOffTime { get; protected set; }
        public GestureType EnabledGestures { get; protected set; }
        public float BackgroundPosition { get; protected set; }
        public TransitionDirection TransitionDirection { get; protected set; }

        /// <summary>
        /// 0 when fully on, 1 when fully off.
        /// </summary>
        public float TransitionPosition
        {
            get { return transitionPosition; }
        }

        public float TransitionAlpha
        {
            get { return 1f - transitionPosition; }
        }

        public ScreenState ScreenState
        {
            get { return screenState; }
        }

        public bool IsExiting { get; internal set; }

        public bool IsActive
        {
            // A screen that is still fading in already counts as active, so it can take input
            // before it is fully shown.
            get { return !otherScreenHasFocus && (screenState == ScreenState.TransitionOn || screenState == ScreenState.Active); }
        }

        public PlayerIndex? ControllingPlayer { get; internal set; }
        public ScreenManager ScreenManager { get; internal set; }

        public virtual void Activate(bool instancePreserved)
        {
        }

        public virtual void Deactivate()
        {
        }

        public virtual void Unload()
        {
        }

        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            this.otherScreenHasFocus = otherScreenHasFocus;

            if (IsExiting)
            {
                screenState = ScreenState.TransitionOff;
                // The screen is removed only once the off transition has reached 1; until then it
                // keeps drawing as it fades out.
                if (!UpdateTransition(gameTime, TransitionOffTime, 1))
                    ScreenManager.RemoveScreen(this);
            }
            else if (coveredByOtherScreen)
                screenState = UpdateTransition(gameTime, TransitionOffTime, 1) ? ScreenState.TransitionOff : ScreenState.Hidden;
            else
                screenState = UpdateTransition(gameTime, TransitionOnTime, -1) ? ScreenState.TransitionOn : ScreenState.Active;
        }

        /// <summary>
        /// Moves the transition position; false once it has reached its end.
        /// </summary>
        bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            // Delta is this frame's share of the transition time: a 16.7 ms frame against 500 ms
            // gives about 0.033, so the transition takes about 30 frames; a zero time gives 1,
            // which finishes in one frame.
            float delta = time == TimeSpan.Zero ? 1 : (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);
            transitionPosition += delta * direction;

            if ((direction < 0 && transitionPosition <= 0) || (direction > 0 && transitionPosition >= 1))
            {
                // Overshoot is clamped, so the position never leaves the range 0 to 1.
                transitionPosition = MathHelper.Clamp(transitionPosition, 0, 1);
                return false;
            }
            return true;
        }

        public virtual void HandleInput(GameTime gameTime, InputState input)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }

        /// <summary>
        /// Removes the screen at once when it has no off transition, else lets it transition off.
        /// </summary>
        public void ExitScreen()
        {
            // With no off transition, the screen is removed at once instead of going through
            // Update's exit path.
            if (TransitionOffTime == TimeSpan.Zero)
                ScreenManager.RemoveScreen(this);
            else
                IsExiting = true;
        }
    }
}
