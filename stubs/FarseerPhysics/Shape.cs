// Stand-in for the Farseer 2D physics library (no 2D physics package is served): body outlines.
using System;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Common
{
    /// <summary>
    /// A body's outline, centred on its position: a circle when Radius is above 0, else a rectangle of Size.
    /// </summary>
    public struct Shape
    {
        public Vector2 Size;
        public float Radius;

        public static Shape Rectangle(float width, float height)
        {
            return new Shape { Size = new Vector2(width, height) };
        }

        public static Shape Circle(float radius)
        {
            return new Shape { Radius = radius };
        }

        /// <summary>
        /// True when the outlines overlap; outlines that only share an edge do not.
        /// </summary>
        internal static bool Overlap(Vector2 posA, Shape a, Vector2 posB, Shape b)
        {
            if (a.Radius > 0f && b.Radius > 0f)
            {
                return Vector2.Distance(posA, posB) < a.Radius + b.Radius;
            }

            if (a.Radius > 0f)
            {
                return Overlap(posB, b, posA, a);
            }

            Vector2 half = a.Size / 2f;
            if (b.Radius > 0f)
            {
                Vector2 nearest = Vector2.Clamp(posB, posA - half, posA + half);
                return Vector2.DistanceSquared(nearest, posB) < b.Radius * b.Radius;
            }

            return Math.Abs(posA.X - posB.X) < half.X + b.Size.X / 2f
                && Math.Abs(posA.Y - posB.Y) < half.Y + b.Size.Y / 2f;
        }
    }
}
