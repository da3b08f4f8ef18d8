/*
 * Looks up buddies by a search string, which is sent as the query parameter of the buddies path.
 */
using System.Globalization;
using Pridavex.CoreSocial.API.Model;

/// <summary>
/// GET buddies?query=: an array of entries holding a "user".
/// </summary>
internal sealed partial class BuddiesLoader
{
    private readonly string m_query;

    internal BuddiesLoader(Game game, User user, string query, ILockProvider lockProvider) : base(game, user, lockProvider)
    {
        m_query = query;
    }

    protected override string ExpectedResourceName { get { return StringResources.PATH_BUDDIES; } }
    /// <summary>
    /// The query is URL-encoded, so characters such as &amp; or spaces cannot split or end the
    /// parameter.
    /// </summary>
    internal override string Path { get { return StringResources.PATH_BUDDIES + "?" + StringResources.REQUEST_PARAM_QUERY + "=" + UrlEncoder.EncodeComponent(m_query); } }

    internal string GetQuery() { return m_query; }
}
