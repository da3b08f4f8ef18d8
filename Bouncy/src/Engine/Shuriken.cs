/*
 * Moves a circular hazard body inside a fixed rectangle and draws it spinning. Activate places and
 * launches it, and Update turns it and reflects its velocity at the rectangle's edges. Deactivate
 * switches the body off, which also stops Update and Draw. Serialize and Deserialize keep the
 * position, velocity, spin angle and whether it is active.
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
    /// A spinning blade that, while active, bounces around the middle of the field, clear of the wall
    /// spikes. An inactive one neither touches nor draws. It starts inactive.
    /// </summary>
    public class Shuriken : IDeactivatable
    {
        const float SPEED = 20f;
        const float SPIN = 6f;
        /// <summary>
        /// The zone runs from left 100 to right 380 and from top 150 to bottom 630, so Activate
        /// starts the body at (240, 630).
        /// </summary>
        static readonly Rectangle Zone = new Rectangle(100, 150, 280, 480);

        readonly Texture2D texture;
        readonly Body body;
        float rotation;

        public Shuriken(ref World world, Texture2D texture, Category category)
        {
            this.texture = texture;
            // The circle's radius is half the texture width. The body starts disabled at the
            // origin until Activate places it.
            body = new Body(world, Shape.Circle(texture.Width / 2f), Vector2.Zero, false)
            {
                CollisionCategories = category,
                Enabled = false
            };
        }

        /// <summary>
        /// Starts an inactive shuriken from the bottom middle of its zone in a random direction; an
        /// active one goes on as it is.
        /// </summary>
        public void Activate()
        {
            if (body.Enabled) return;

            // This gives a whole-degree direction with speed always SPEED: 90 degrees gives about
            // (0, 20).
            float angle = MathHelper.ToRadians(Utility.RandomNext(0, 360));
            body.Position = new Vector2(Zone.Center.X, Zone.Bottom);
            body.LinearVelocity = SPEED * new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
            body.Enabled = true;
        }

        public void Deactivate()
        {
            body.Enabled = false;
        }

        public void Update(GameTime gameTime)
        {
            if (!body.Enabled) return;

            rotation += SPIN * (float)gameTime.ElapsedGameTime.TotalSeconds;
            Vector2 p = body.Position, v = body.LinearVelocity;
            // Velocity flips only when the body is outside the zone and still heading away. A body
            // that has passed an edge therefore turns back once, instead of flipping every frame
            // while it returns.
            if ((p.X < Zone.Left && v.X < 0f) || (p.X > Zone.Right && v.X > 0f)) v.X = -v.X;
            if ((p.Y < Zone.Top && v.Y < 0f) || (p.Y > Zone.Bottom && v.Y > 0f)) v.Y = -v.Y;
            body.LinearVelocity = v;
        }

        public void Draw(ref SpriteBatch spriteBatch)
        {
            if (body.Enabled)
            {
                // The origin is the texture centre, so the blade is drawn around the body position
                // and spins about its middle.
                spriteBatch.Draw(texture, body.Position, null, Color.White, rotation,
                    new Vector2(texture.Width, texture.Height) / 2f, 1f, SpriteEffects.None, 0f);
            }
        }

        public ShurikenData Serialize()
        {
            return new ShurikenData
            {
                X = body.Position.X,
                Y = body.Position.Y,
                VelocityX = body.LinearVelocity.X,
                VelocityY = body.LinearVelocity.Y,
                Rotation = rotation,
                Active = body.Enabled
            };
        }

        public void Deserialize(ShurikenData data)
        {
            body.Position = new Vector2(data.X, data.Y);
            body.LinearVelocity = new Vector2(data.VelocityX, data.VelocityY);
            rotation = data.Rotation;
            body.Enabled = data.Active;
        }
    }
}
