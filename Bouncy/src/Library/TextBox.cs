/*
 * A tappable text field. A tap opens the system keyboard prompt prefilled with Text, stores what
 * was typed and then raises Touch. The text is drawn inset over its background.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Bouncy.Library
{
    /// <summary>
    /// Shows Text over its background image. A tap asks for new text on the keyboard input,
    /// then Touch is raised.
    /// </summary>
    public class TextBox : ImageControl
    {
        readonly SpriteFont font;
        readonly Color color;

        public TextBox(Texture2D texture, SpriteFont font, Vector2 position, Color color, string text)
            : base(texture, position)
        {
            this.font = font;
            this.color = color;
            Text = text;
        }

        public string ModalTitle { get; set; }
        public string ModalMessage { get; set; }
        public string Text { get; set; }

        protected override void OnTouch()
        {
            Guide.BeginShowKeyboardInput(PlayerIndex.One, ModalTitle, ModalMessage, Text, result =>
            {
                string text = Guide.EndShowKeyboardInput(result);
                // A null result, which comes when the prompt is dismissed, keeps the old text.
                // Touch is raised either way.
                if (text != null)
                    Text = text;
                base.OnTouch();
            }, null);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            // The same inset is used on the left and the top, so one line sits vertically centred:
            // a box 60 high with line spacing 30 gives 15.
            float margin = (Size.Y - font.LineSpacing) * 0.5f;
            spriteBatch.DrawString(font, Text, position + new Vector2(margin, margin), color * Alpha);
        }
    }
}
