using Bouncy.Host;

namespace Bouncy.Game
{
    public static class Program
    {
        static void Main()
        {
            using (BitGame game = new BitGame())
            {
                // The phone host's part: lifecycle events, tombstone and touch from the mouse.
                game.Components.Add(new PhoneHost(game));
                game.Run();
            }
        }
    }
}
