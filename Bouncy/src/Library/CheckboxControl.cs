/*
 * Draws one of two images chosen by BooleanState, which a tap inverts; the on image is the texture
 * passed to the base class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bouncy.Library
{
    /// <summary>
    /// Shows the on or off image; a tap flips BooleanState before Touch is raised.
    /// </summary>
    public class CheckboxControl : ImageControl
    {
        readonly Texture2D offTexture;

        public CheckboxControl(Texture2D on, Texture2D off, Vector2 position, bool initial)
            : base(on, position)
        {
            offTexture = off;
            BooleanState = initial;
        }

        public bool BooleanState { get; set; }

        protected override void OnTouch()
        {
            // Inverted before base.OnTouch, so code run from there already sees the new value.
            BooleanState = !BooleanState;
            base.OnTouch();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Tinting white by Alpha fades either image along with the control.
            spriteBatch.Draw(BooleanState ? texture : offTexture, position, Color.White * Alpha);
        }
    }
}
