/*
 * Groups controls and moves, fades, updates, draws and routes taps to them as one. Setting
 * Position shifts every child by the same amount. Update runs an eased slide between the start and
 * end positions and then updates the children. The panel never raises Touch itself: its
 * HandleTouch only hands each gesture to its children.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Bouncy.Library
{
    /// <summary>
    /// Holds child controls and moves them with itself. While TransitionOn it waits out
    /// TransitionDelayTimer, then slides from its start to EndPosition (back to the start when
    /// ReverseTransition is set).
    /// </summary>
    public class Panel : Control
    {
        const float TransitionTime = 0.5f;

        Vector2 startPosition;
        float progress;

        public Panel(Vector2 position, Vector2 size)
            : this(position, position, size)
        {
        }

        public Panel(Vector2 start, Vector2 end, Vector2 size)
        {
            // The start is kept so that a reverse transition can slide back to it, and it never
            // changes afterwards.
            position = startPosition = start;
            EndPosition = end;
            Size = size;
            Children = new List<Control>();
        }

        public List<Control> Children { get; private set; }
        public Vector2 EndPosition { get; private set; }
        public TransitionDirection TransitionDirection { get; set; }
        public float TransitionDelayTimer { get; set; }
        public bool TransitionOn { get; set; }
        public bool ReverseTransition { get; set; }

        public override Vector2 Position
        {
            set
            {
                // Children move by the change rather than to the new value, so their offsets
                // inside the panel are kept.
                Vector2 delta = value - position;
                position = value;
                foreach (Control child in Children)
                    child.Position += delta;
            }
        }

        public override float Alpha
        {
            set
            {
                base.Alpha = value;
                foreach (Control child in Children)
                    child.Alpha = value;
            }
        }

        public void AddChild(Control control)
        {
            Children.Add(control);
        }

        public override void Update(float seconds)
        {
            if (TransitionOn)
            {
                // Delay left below zero is not carried into the slide, which starts on the next
                // frame.
                if (TransitionDelayTimer > 0)
                    TransitionDelayTimer -= seconds;
                else
                {
                    // Progress moves at 1/0.5 per second, clamped to 0..1. The eased fraction
                    // 1-(1-p)² is 0.75 at p = 0.5, so the panel covers most of the distance early
                    // and slows near the end.
                    progress = MathHelper.Clamp(progress + (ReverseTransition ? -seconds : seconds) / TransitionTime, 0, 1);
                    Position = Vector2.Lerp(startPosition, EndPosition, 1 - (1 - progress) * (1 - progress));
                    // The transition switches itself off when progress reaches 1, or 0 when
                    // reversed.
                    TransitionOn = progress != (ReverseTransition ? 0 : 1);
                }
            }

            foreach (Control child in Children)
                child.Update(seconds);
        }

        public void HandleInput(List<GestureSample> gestures)
        {
            foreach (GestureSample gesture in gestures)
                HandleTouch(gesture);
        }

        public override void HandleTouch(GestureSample gesture)
        {
            for (int i = 0; i < Children.Count; i++)
                Children[i].HandleTouch(gesture);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            foreach (Control child in Children)
                child.Draw(spriteBatch);
        }
    }
}
