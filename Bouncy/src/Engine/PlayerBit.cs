using System;

namespace Bouncy.Engine
{
    /// <summary>
    /// The hero's side: the wall it touched last, which starts as Left.
    /// </summary>
    public class PlayerBit
    {
        public event EventHandler<EventArgs> OnDirectionChanged;

        public MoveDirection Direction { get; internal set; } = MoveDirection.Left;

        internal void TouchWall(MoveDirection wall)
        {
            Direction = wall;
            OnDirectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
