using System;
using System.Reflection;

namespace Bouncy.Library
{
    public static class DeepLinkHelper
    {
        /// <summary>
        /// The link that starts this game: the file URI of the running game's program.
        /// </summary>
        public static string BuildApplicationDeepLink()
        {
            return new Uri(Assembly.GetEntryAssembly().Location).AbsoluteUri;
        }
    }
}
