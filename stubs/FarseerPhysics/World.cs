// Stand-in for the Farseer 2D physics library (no 2D physics package is served): the world that steps bodies.
using System.Collections.Generic;
using FarseerPhysics.Common;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics
{
    /// <summary>
    /// Holds the bodies and the gravity its callers read. Step moves the dynamic bodies, then raises
    /// OnCollision on both bodies of every pair that has started to touch.
    /// </summary>
    public class World
    {
        readonly List<Body> bodies = new List<Body>();
        readonly HashSet<(Body, Body)> contacts = new HashSet<(Body, Body)>();

        public World(Vector2 gravity)
        {
            Gravity = gravity;
        }

        public Vector2 Gravity { get; set; }

        internal void Add(Body body)
        {
            bodies.Add(body);
        }

        public void Step(float dt)
        {
            foreach (Body body in bodies)
            {
                if (body.Enabled && !body.IsStatic)
                {
                    body.LinearVelocity += body.Acceleration * dt;
                    body.Position += body.LinearVelocity * dt;
                }
            }

            for (int i = 0; i < bodies.Count; i++)
            {
                for (int j = i + 1; j < bodies.Count; j++)
                {
                    Body a = bodies[i], b = bodies[j];
                    bool touching = a.Enabled && b.Enabled && !(a.IsStatic && b.IsStatic)
                        && (a.CollisionCategories & b.CollidesWith) != 0
                        && (b.CollisionCategories & a.CollidesWith) != 0
                        && Shape.Overlap(a.Position, a.Shape, b.Position, b.Shape);

                    if (!touching)
                    {
                        contacts.Remove((a, b));
                    }
                    else if (contacts.Add((a, b)))
                    {
                        a.Collide(b);
                        b.Collide(a);
                    }
                }
            }
        }
    }
}
