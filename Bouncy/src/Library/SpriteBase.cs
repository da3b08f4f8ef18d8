using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bouncy.Library
{
    /// <summary>
    /// The sheet, frame and cell layout a sprite draws from. The sheet is cut into frameColumns by
    /// frameRows cells, numbered row by row.
    /// </summary>
    public abstract class SpriteBase
    {
        protected Texture2D texSprite;
        protected Vector2 origin;
        protected int frame;
        protected int frameColumns = 1;
        protected int frameRows = 1;
        protected int totalFrames = 1;
        protected float alpha = 1f;
        protected bool enabled = true;

        public abstract Rectangle BoundingRectangle { get; }

        /// <summary>
        /// The size of one cell of the sheet.
        /// </summary>
        public Vector2 Size
        {
            get { return new Vector2(texSprite.Width / frameColumns, texSprite.Height / frameRows); }
        }

        public void SetFrame(int newFrame)
        {
            frame = newFrame;
        }

        protected int FrameOffsetX(int cell)
        {
            return (cell % frameColumns) * (texSprite.Width / frameColumns);
        }

        protected int FrameOffsetY(int cell)
        {
            return (cell / frameColumns) * (texSprite.Height / frameRows);
        }
    }
}
