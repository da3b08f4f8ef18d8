// Stand-in for the Farseer 2D physics library (no 2D physics package is served): a body in a World.
using System;
using FarseerPhysics.Common;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics
{
    /// <summary>
    /// A rectangle or circle that joins its world when made. Static bodies never move; disabled bodies
    /// neither move nor touch. Units are the caller's (pixels and seconds of world time).
    /// </summary>
    public class Body
    {
        public Body(World world, Shape shape, Vector2 position, bool isStatic)
        {
            Shape = shape;
            Position = position;
            IsStatic = isStatic;
            world.Add(this);
        }

        public Shape Shape { get; private set; }
        public bool IsStatic { get; private set; }
        public Vector2 Position { get; set; }
        public Vector2 LinearVelocity { get; set; }
        /// <summary>
        /// The body's own constant pull, added to its velocity every step.
        /// </summary>
        public Vector2 Acceleration { get; set; }
        public bool Enabled { get; set; } = true;
        public Category CollisionCategories { get; set; } = Category.Cat1;
        public Category CollidesWith { get; set; } = Category.All;
        public object UserData { get; set; }

        /// <summary>
        /// Raised with the other body when the two start to touch.
        /// </summary>
        public event Action<Body> OnCollision;

        internal void Collide(Body other)
        {
            OnCollision?.Invoke(other);
        }
    }
}
