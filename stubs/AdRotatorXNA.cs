// Stand-in for the AdRotatorXNA ad component: a DrawableGameComponent that keeps its settings and shows no ad.
using Microsoft.Xna.Framework;

namespace AdRotatorXNA
{
    public enum SlideDirection
    {
        DownToUp
    }

    public class AdRotatorXNAComponent : DrawableGameComponent
    {
        public static AdRotatorXNAComponent Current { get; private set; }

        public Vector2 AdPosition { get; set; }
        public SlideDirection SlidingAdDirection { get; set; }
        public string DefaultSettingsFileUri { get; set; }

        AdRotatorXNAComponent(Game game)
            : base(game)
        {
        }

        public static void Initialize(Game game)
        {
            Current = new AdRotatorXNAComponent(game);
        }
    }
}
