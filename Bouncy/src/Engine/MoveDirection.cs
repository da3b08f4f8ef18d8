/*
 * Lists the two horizontal directions, with RIGHT as another name for Right.
 */
namespace Bouncy.Engine
{
    public enum MoveDirection
    {
        Right,
        Left,

        RIGHT = Right
    }
}
