/*
 * Drives the player's physics body and mirrors it on a sprite. CreateBody must run before Update,
 * HandleInput, Serialize or Deserialize, because those read the body and world that it stores.
 * Each frame, HandleInput may replace the vertical speed with a bounce, and Update then sets the
 * sideways speed from the world's gravity and moves the sprite to the body. A collision either
 * passes a wall to the PlayerBit or ends the game, once only. Serialize and Deserialize carry the
 * body, the world's sideways gravity, the bit's direction and the death flag.
 */
using System;
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Bouncy.Engine.Data;
using Bouncy.Library;

namespace Bouncy.Engine
{
    /// <summary>
    /// The player. Its sideways speed follows the world's sideways gravity; its own pull is downward and
    /// a new touch bounces it up. A border wall turns it (Bit.OnDirectionChanged); anything else it
    /// touches kills it. Speeds are pixels per second of world time.
    /// </summary>
    public class Hero
    {
        /// <summary>
        /// Update multiplies this by world.Gravity.X, so a sideways gravity of 0.2 gives 100 and
        /// one of -1 gives -500.
        /// </summary>
        const float SIDE_SPEED = 500f;
        const float BOUNCE_SPEED = 66f;
        /// <summary>
        /// CreateBody sets this once as the body's own constant downward acceleration, apart from
        /// any world gravity.
        /// </summary>
        const float FALL = 37f;

        readonly Sprite sprite;
        readonly Vector2 size;
        readonly PlayerBit bit = new PlayerBit();
        World world;
        Body body;
        bool isDead;

        public event EventHandler<EventArgs> OnPlayerDied;
        public event EventHandler<EventArgs> OnPlayerMove;

        /// <summary>
        /// The sprite sheet holds two frames (idle, playing); the body is the size of bodyTexture.
        /// </summary>
        public Hero(Texture2D spriteSheet, Texture2D bodyTexture, Vector2 position)
        {
            size = new Vector2(bodyTexture.Width, bodyTexture.Height);
            // The sprite is placed by its centre, which matches the body's centre-based position,
            // so half the body size is added to the given top-left corner.
            this.sprite = new Sprite(spriteSheet, position + size / 2f, 2, 2, 1, 1f);
        }

        public PlayerBit Bit
        {
            get { return bit; }
        }

        public Sprite Sprite
        {
            get { return sprite; }
        }

        /// <summary>
        /// The top-left corner.
        /// </summary>
        public Vector2 Position
        {
            get { return sprite.Position - size / 2f; }
        }

        public bool IsDead
        {
            get { return isDead; }
        }

        public void CreateBody(ref World world, Category category, Category collidesWith)
        {
            this.world = world;
            body = new Body(world, Shape.Rectangle(size.X, size.Y), sprite.Position, false)
            {
                CollisionCategories = category,
                CollidesWith = collidesWith,
                Acceleration = new Vector2(0f, FALL)
            };
            body.OnCollision += Body_OnCollision;
        }

        void Body_OnCollision(Body other)
        {
            // Once the hero is dead, later contacts are ignored. OnPlayerDied is therefore raised
            // at most once, until Deserialize restores a living state.
            if (isDead) return;

            // Border walls carry their MoveDirection as body UserData. Any other body, having no
            // such tag, counts as a fatal hit.
            if (other.UserData is MoveDirection wall)
            {
                bit.TouchWall(wall);
            }
            else
            {
                isDead = true;
                OnPlayerDied?.Invoke(this, EventArgs.Empty);
            }
        }

        public void HandleInput(TouchCollection touches)
        {
            foreach (TouchLocation touch in touches)
            {
                // Only a newly pressed touch bounces, and held or released touches are skipped.
                // The return makes several presses in one frame give one bounce and one
                // OnPlayerMove.
                if (touch.State == TouchLocationState.Pressed)
                {
                    // The upward speed replaces the old vertical speed instead of adding to it, so
                    // every bounce starts from -66 whatever the fall speed was. Sideways speed is
                    // left to Update.
                    body.LinearVelocity = new Vector2(body.LinearVelocity.X, -BOUNCE_SPEED);
                    OnPlayerMove?.Invoke(this, EventArgs.Empty);
                    return;
                }
            }
        }

        public void Update(GameTime gameTime)
        {
            // Sideways speed is overwritten every frame, so only gravity decides it. Vertical
            // speed is kept from the physics step and from bounces.
            body.LinearVelocity = new Vector2(world.Gravity.X * SIDE_SPEED, body.LinearVelocity.Y);
            sprite.Position = body.Position;
        }

        public void Draw(ref SpriteBatch spriteBatch)
        {
            sprite.Draw(ref spriteBatch);
        }

        public PlayerBitData Serialize()
        {
            return new PlayerBitData
            {
                X = body.Position.X,
                Y = body.Position.Y,
                VelocityX = body.LinearVelocity.X,
                VelocityY = body.LinearVelocity.Y,
                Gravity = world.Gravity.X,
                Direction = bit.Direction,
                IsDead = isDead
            };
        }

        public void Deserialize(PlayerBitData data)
        {
            body.Position = new Vector2(data.X, data.Y);
            body.LinearVelocity = new Vector2(data.VelocityX, data.VelocityY);
            // Only the sideways gravity is saved, so the world's vertical gravity becomes zero on
            // load.
            world.Gravity = new Vector2(data.Gravity, 0f);
            bit.Direction = data.Direction;
            isDead = data.IsDead;
            // The sprite is synced at once, so a Draw before the next Update shows the restored
            // place.
            sprite.Position = body.Position;
        }
    }
}
