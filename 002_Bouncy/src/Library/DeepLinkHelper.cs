using System;

namespace Bouncy.Library
{
    public static class DeepLinkHelper
    {
        /// <summary>
        /// The link that starts this game: the running program's file URI.
        /// </summary>
        public static string BuildApplicationDeepLink()
        {
            return new Uri(Environment.ProcessPath).AbsoluteUri;
        }
    }
}
