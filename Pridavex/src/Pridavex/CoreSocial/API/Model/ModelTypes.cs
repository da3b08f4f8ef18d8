/*
 * Plain model types: data-free classes for activities, messages and user search options, the three
 * scopes that choose a leaderboard's scores, and the URL carried by web-browser events. All values
 * are set in the constructors and cannot change after that.
 */
using System;

namespace Pridavex.CoreSocial.API.Model
{
    public sealed class Activity
    {
    }

    public sealed class Message
    {
    }

    public sealed class UsersControllerSearchOptions
    {
    }

    /// <summary>
    /// Which scores a leaderboard ranks: the time span, and optionally a country or friends only.
    /// </summary>
    public sealed class ScoreSearchList
    {
        /// <summary>
        /// The constructor is internal, so only the SDK creates these; each scope is stored exactly
        /// as given.
        /// </summary>
        internal ScoreSearchList(ScoreSearchListTimeScope timeScope, ScoreSearchListCountryScope countryScope, ScoreSearchListSocialScope socialScope)
        {
            TimeScope = timeScope;
            CountryScope = countryScope;
            SocialScope = socialScope;
        }

        public ScoreSearchListTimeScope TimeScope { get; private set; }
        public ScoreSearchListCountryScope CountryScope { get; private set; }
        public ScoreSearchListSocialScope SocialScope { get; private set; }
    }

    public sealed class WebBrowserEventArgs : EventArgs
    {
        public WebBrowserEventArgs(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }
    }
}
