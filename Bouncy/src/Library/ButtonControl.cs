using Microsoft.Xna.Framework;

namespace Bouncy.Library
{
    /// <summary>
    /// An invisible area that raises Touch when tapped.
    /// </summary>
    public class ButtonControl : Control
    {
        public ButtonControl(Vector2 position, Vector2 size)
        {
            this.position = position;
            Size = size;
        }
    }
}
