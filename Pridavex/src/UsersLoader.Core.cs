/*
 * Keeps the user and scope to load and builds the query path from them. Once the results are
 * applied, the user in the answer becomes LoadedUser.
 */
using Pridavex.CoreSocial.API.Model;

/// <summary>
/// Loads a user: GET user?user=&amp;scope=; the answer's data holds the "user", whose
/// "following" are the items.
/// </summary>
internal sealed partial class UsersLoader
{
    private readonly User m_target;
    private readonly UserLoadScope m_scope;

    internal UsersLoader(User target, UserLoadScope scope, ILockProvider lockProvider) : base(null, null, lockProvider)
    {
        m_target = target;
        m_scope = scope;
    }

    internal User LoadedUser { get; private set; }
    protected override string ExpectedResourceName { get { return StringResources.PATH_USER; } }

    internal override string Path
    {
        // The target's ID is URL-encoded, and the scope is sent as its enum name, such as Minimal.
        get { return StringResources.PATH_USER + "?" + StringResources.REQUEST_PARAM_USER + "=" + UrlEncoder.EncodeComponent(m_target.ID) + "&" + StringResources.REQUEST_PARAM_SCOPE + "=" + m_scope.ToString(); }
    }

    protected override void OnResultsApplied(RequestInfo info)
    {
        // Session ownership is taken from the target passed in, not from the answer.
        LoadedUser = new User(info.GetData().GetValue(StringResources.KEY_USER), m_target.OwnsCurrentSession);
    }
}
