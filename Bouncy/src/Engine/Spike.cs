/*
 * Keeps a wall-spike body and draws it sliding out of the wall once shown. Show enables it at a
 * given height, and Update advances the slide from 0 to 1. Draw shifts the texture into the wall
 * by the part of the slide not yet done, and Hide disables the body and rewinds the slide.
 */
using System;
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Bouncy.Engine.Data;
using Bouncy.Library;

namespace Bouncy.Engine
{
    /// <summary>
    /// A spike on the left or right wall. Position is its top-left corner. A hidden spike neither touches
    /// nor draws; a shown one slides out of its wall.
    /// </summary>
    public class Spike : IVisible
    {
        const float SLIDE_TIME = 0.15f;

        readonly Texture2D texture;
        readonly Body body;
        readonly Vector2 half;
        readonly bool isLeft;
        float slide;

        public Spike(ref World world, Texture2D texture, Category category, bool isLeft)
        {
            this.texture = texture;
            this.isLeft = isLeft;
            half = new Vector2(texture.Width, texture.Height) / 2f;
            body = new Body(world, Shape.Rectangle(texture.Width, texture.Height), Vector2.Zero, true) { CollisionCategories = category };
            // A left spike sits flush at x = 0, and a right spike has its right edge at
            // Border.Width.
            Position = new Vector2(isLeft ? 0f : Border.Width - texture.Width, 0f);
        }

        public bool Hidden
        {
            get { return !body.Enabled; }
            set
            {
                body.Enabled = !value;
                // Rewinding here makes the next Show slide out again from inside the wall.
                if (value) slide = 0f;
            }
        }

        public Vector2 Position
        {
            get { return body.Position - half; }
            set { body.Position = value + half; }
        }

        public void Hide()
        {
            Hidden = true;
        }

        public void Show(float y)
        {
            Hidden = false;
            Position = new Vector2(Position.X, y);
        }

        public void Update(GameTime gameTime)
        {
            if (!Hidden)
            {
                // With 0.05 s frames the slide goes 0, 1/3, 2/3 and then reaches 1. Only the
                // drawing moves; the body stays at Position throughout.
                slide = Math.Min(1f, slide + (float)gameTime.ElapsedGameTime.TotalSeconds / SLIDE_TIME);
            }
        }

        public void Draw(ref SpriteBatch spriteBatch)
        {
            if (!Hidden)
            {
                // At slide 0 the texture is shifted a full width into its wall, left for a left
                // spike and right for a right one. At slide 1 it sits at Position.
                float inWall = (1f - slide) * texture.Width;
                spriteBatch.Draw(texture, Position + new Vector2(isLeft ? -inWall : inWall, 0f), Color.White);
            }
        }

        public SpikeData Serialize()
        {
            return new SpikeData { X = Position.X, Y = Position.Y, Hidden = Hidden };
        }

        public void Deserialize(SpikeData data)
        {
            Hidden = data.Hidden;
            // A restored spike that is shown is drawn fully out, with no slide.
            slide = data.Hidden ? 0f : 1f;
            Position = new Vector2(data.X, data.Y);
        }
    }
}
