/*
 * A request with no game or user of its own: the body carries only the device node, and
 * ApplyResults turns the answer's user node into AuthenticatedUser, or fails the request when that
 * node is missing.
 */
using Pridavex.CoreSocial.API.Model;

/// <summary>
/// Authenticates the session's device: POST session {"device":{"uniqueId","password"}}; the
/// answer's data holds the "user".
/// </summary>
internal sealed class SessionRequest : BodyRequest
{
    internal SessionRequest(ILockProvider lockProvider) : base(null, null, lockProvider)
    {
    }

    internal User AuthenticatedUser { get; private set; }
    protected override string ExpectedResourceName { get { return StringResources.PATH_SESSION; } }

    protected override void BuildRequestBody(IRequestWriter writer)
    {
        using (writer.BeginObject())
        {
            using (writer.BeginObject(StringResources.KEY_DEVICE))
            {
                writer.SetString(StringResources.KEY_UNIQUE_ID, GetDevice().GetUniqueId());
                writer.SetString(StringResources.RESPONSE_DATA_KEY_PASSWORD, GetDevice().Password);
            }
        }
    }

    protected override void ApplyResults(RequestInfo info)
    {
        // Missing data and data without a user node both end the request as an AuthenticationError
        // with ErrorUnexpectedResponseData, leaving AuthenticatedUser null.
        Payload user = info.GetData() == null ? null : info.GetData().GetValue(StringResources.KEY_USER);
        if (user == null)
        {
            SetError(new Pridavex.CoreSocial.API.PridavexError(StringResources.ErrorUnexpectedResponseData, Pridavex.CoreSocial.API.StatusCode.AuthenticationError));
            SetState(ActionState.FinishedWithFailure);
            return;
        }
        // AuthenticatedUser is assigned before the state is set, so the user is already in place
        // when the request reports success.
        AuthenticatedUser = new User(user, true);
        SetState(ActionState.FinishedWithSuccess);
    }
}
