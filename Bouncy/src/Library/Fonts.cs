/*
 * Holds the game's sprite fonts in static fields that LoadContent fills from the content pipeline.
 * They are null until it has run.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Bouncy.Library
{
    public static class Fonts
    {
        public static SpriteFont HudFont;
        public static SpriteFont CaptionFont;
        public static SpriteFont HeaderFont;
        public static SpriteFont InfoFont;
        public static SpriteFont TitleFont;
        public static SpriteFont ScoreFont;
        public static SpriteFont ExtraFont;

        public static void LoadContent(ContentManager content)
        {
            HudFont = content.Load<SpriteFont>(@"Fonts\HudFont");
            CaptionFont = content.Load<SpriteFont>(@"Fonts\CaptionFont");
            HeaderFont = content.Load<SpriteFont>(@"Fonts\HeaderFont");
            InfoFont = content.Load<SpriteFont>(@"Fonts\InfoFont");
            TitleFont = content.Load<SpriteFont>(@"Fonts\TitleFont");
            ScoreFont = content.Load<SpriteFont>(@"Fonts\ScoreFont");
            ExtraFont = content.Load<SpriteFont>(@"Fonts\ExtraFont");
        }

        /// <summary>
        /// Draws the text in the middle of the viewport.
        /// </summary>
        public static void DrawCenteredText(SpriteBatch spriteBatch, SpriteFont font, string text, Viewport viewport, Color color)
        {
            Vector2 size = font.MeasureString(text);
            // The text goes at half the leftover space on each axis, so a 200×40 text in a 480×800
            // viewport is drawn at (140, 380). Only the viewport's width and height are used, not
            // its X and Y.
            spriteBatch.DrawString(font, text, new Vector2(viewport.Width - size.X, viewport.Height - size.Y) * 0.5f, color);
        }
    }
}
