using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bouncy.Library
{
    /// <summary>
    /// An image that raises Touch when tapped.
    /// </summary>
    public class ImageButtonControl : ImageControl
    {
        public ImageButtonControl(Texture2D texture, Vector2 position)
            : base(texture, position)
        {
        }
    }
}
