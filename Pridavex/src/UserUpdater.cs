/*
 * Builds the change set once in the constructor, and BuildBody only wraps that set under the user
 * key. On failure it reads any proposed logins and then ends the request as failed; on success it
 * parses the answered user into UpdatedUser before the base step runs.
 */
using System.Linq;
using Pridavex.CoreSocial.API.Model;

/// <summary>
/// Changes the user: PUT user {"user":{"id","login","email","nationality","context"}} (only the
/// given ones); the answer's data holds the "user". A refused login may bring "proposedLogins".
/// </summary>
internal sealed class UserUpdater : ServerRequest
{
    private readonly Payload m_changes;

    internal UserUpdater(User user, string login, string email, string nationality, Context context, ILockProvider lockProvider) : base(null, user, lockProvider)
    {
        // The ID goes in first and is always sent, so even a call with nothing to change sends the
        // user's ID.
        m_changes = new Payload().Add(StringResources.KEY_ID, user.ID);
        string[] keys = { StringResources.KEY_LOGIN, StringResources.KEY_EMAIL, StringResources.KEY_NATIONALITY };
        string[] values = { login, email, nationality };
        // The two arrays are parallel: each key sits at the same index as its value, so a null
        // value skips exactly its own key.
        for (int i = 0; i < keys.Length; i++)
        {
            if (values[i] != null)
            {
                m_changes.Add(keys[i], values[i]);
            }
        }
        if (context != null)
        {
            m_changes.Add(StringResources.KEY_CONTEXT, ScoreSubmitter.ContextNode(context));
        }
    }

    internal User UpdatedUser { get; private set; }
    internal string[] ProposedLogins { get; private set; }
    protected override string ExpectedResourceName { get { return StringResources.PATH_USER; } }
    internal override string Method { get { return Consts.HttpMethodPut; } }

    internal override string BuildBody()
    {
        return new Payload().Add(StringResources.KEY_USER, m_changes).ToJson();
    }

    protected override StepOutcome HandleFailure(RequestInfo info, ref OperationResult result)
    {
        // A failure with no data, or with data lacking the key, gives an empty array rather than
        // null, so UserController still copies it and clears older suggestions.
        Payload proposed = info.GetData() == null ? null : info.GetData().GetValue(StringResources.RESPONSE_DATA_KEY_PROPOSED_LOGINS);
        ProposedLogins = proposed == null ? new string[0] : proposed.GetChildren().Select(p => p.StringValue()).ToArray();
        // Every failure ends the request here; nothing is retried.
        return StepOutcome.FinishWithFailure;
    }

    protected override void ApplyResults(RequestInfo info)
    {
        // Parsed before the base call, so UpdatedUser is already set for anything the base step
        // triggers.
        UpdatedUser = new User(info.GetData().GetValue(StringResources.KEY_USER), true);
        base.ApplyResults(info);
    }
}
