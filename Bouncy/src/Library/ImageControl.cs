/*
 * Draws one texture at the control's top-left position, faded by Alpha, and sizes the tap area to
 * the texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bouncy.Library
{
    public class ImageControl : Control
    {
        protected Texture2D texture;

        public ImageControl(Texture2D texture, Vector2 position)
        {
            this.texture = texture;
            this.position = position;
            Size = new Vector2(texture.Width, texture.Height);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, position, Color.White * Alpha);
        }
    }
}
