/*
 * Gives menu controls a position, size, opacity and tag, and turns a tap inside their rectangle
 * into the Touch event. Subclasses override drawing, updating and the reaction to a tap.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Bouncy.Library
{
    /// <summary>
    /// Base of the menu controls: a rectangle at Position that raises Touch when tapped.
    /// </summary>
    public class Control
    {
        protected Vector2 position;
        float alpha = 1f;

        public virtual Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Vector2 Size { get; protected set; }

        public virtual float Alpha
        {
            get { return alpha; }
            set { alpha = value; }
        }

        public object UserData { get; set; }

        public event EventHandler<EventArgs> Touch;

        public virtual void Update(float seconds)
        {
        }

        public virtual void HandleTouch(GestureSample gesture)
        {
            Vector2 p = gesture.Position;
            // Only taps count, and the rectangle is half-open. At position (10, 20) and size (100,
            // 50), x from 10 up to but not including 110 hits, and so does y from 20 up to but not
            // including 70.
            if (gesture.GestureType == GestureType.Tap && p.X >= position.X && p.Y >= position.Y
                && p.X < position.X + Size.X && p.Y < position.Y + Size.Y)
                OnTouch();
        }

        protected virtual void OnTouch()
        {
            if (Touch != null)
                Touch(this, EventArgs.Empty);
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
        }
    }
}
