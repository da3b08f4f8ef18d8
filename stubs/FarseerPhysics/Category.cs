// Stand-in for the Farseer 2D physics library (no 2D physics package is served): collision categories.
using System;

namespace FarseerPhysics
{
    /// <summary>
    /// Two bodies touch only when each one's category is in the other's CollidesWith mask.
    /// </summary>
    [Flags]
    public enum Category
    {
        Cat1 = 1,
        Cat2 = 2,
        Cat3 = 4,
        Cat4 = 8,
        All = -1
    }
}
