/*
 * Draws a line of text with a SpriteFont, faded by the control's Alpha; setting Text also
 * remeasures it, so Size always matches the string shown.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bouncy.Library
{
    public class TextControl : Control
    {
        readonly SpriteFont font;
        readonly Color color;
        string text;

        public TextControl(SpriteFont font, Vector2 position, Color color, string text)
        {
            // The font is stored before Text is set, since the Text setter measures with it.
            this.font = font;
            this.position = position;
            this.color = color;
            Text = text;
        }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                Size = font.MeasureString(value);
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.DrawString(font, text, position, color * Alpha);
        }
    }
}
