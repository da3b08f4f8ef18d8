using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace Bouncy.Engine
{
    /// <summary>
    /// The side walls of the field, just outside it. Each wall's body carries its MoveDirection as UserData.
    /// </summary>
    public class Border
    {
        internal const float Width = 480f;
        const float Height = 800f;
        const float Thickness = 20f;

        public Border(ref World world, Category category, Category collidesWith)
        {
            foreach (MoveDirection side in new[] { MoveDirection.Left, MoveDirection.Right })
            {
                float x = side == MoveDirection.Left ? -Thickness / 2f : Width + Thickness / 2f;
                new Body(world, Shape.Rectangle(Thickness, Height), new Vector2(x, Height / 2f), true)
                {
                    CollisionCategories = category,
                    CollidesWith = collidesWith,
                    UserData = side
                };
            }
        }
    }
}
