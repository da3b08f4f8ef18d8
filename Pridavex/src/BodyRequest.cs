/*
 * Base for POST requests: BuildBody gives derived classes a fresh JSON writer to fill and returns
 * its text.
 */
using Pridavex.CoreSocial.API.Model;

/// <summary>
/// A request that posts a JSON body.
/// </summary>
internal abstract class BodyRequest : ServerRequest
{
    protected BodyRequest()
    {
    }

    protected BodyRequest(Game game, User user, ILockProvider lockProvider) : base(game, user, lockProvider)
    {
    }

    internal override string Method { get { return Consts.HttpMethodPost; } }

    protected abstract void BuildRequestBody(IRequestWriter writer);

    internal override string BuildBody()
    {
        // A new writer is made on each call, so building the body twice starts from empty each
        // time.
        JsonRequestWriter writer = new JsonRequestWriter();
        BuildRequestBody(writer);
        return writer.ToString();
    }
}
