/*
 * Places a fixed collision box for the ceiling or floor and draws its texture at that spot, with
 * an opacity that the caller can fade.
 */
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bouncy.Engine
{
    /// <summary>
    /// The ceiling or the floor: a static body the size of its texture, drawn at position (top-left).
    /// </summary>
    public class Platform
    {
        readonly Texture2D texture;
        readonly Vector2 position;
        float alpha = 1f;

        public Platform(ref World world, Texture2D texture, Category category, Vector2 position, bool isFloor)
        {
            this.texture = texture;
            this.position = position;
            Vector2 size = new Vector2(texture.Width, texture.Height);
            // Farseer positions a rectangle by its centre, hence the half-size offset. Nothing
            // here keeps the body, so only the world refers to it.
            new Body(world, Shape.Rectangle(size.X, size.Y), position + size / 2f, true) { CollisionCategories = category };
        }

        public float Alpha
        {
            set { alpha = value; }
        }

        public void Draw(ref SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, position, Color.White * alpha);
        }
    }
}
