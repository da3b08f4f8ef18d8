/*
 * Submits a score and reads back what the server stored. BuildBody posts the held score's node
 * with the game's ID, and ApplyResults reads the stored score from the answer's data before the
 * request finishes. ContextNode turns a context tree into nested JSON nodes.
 */
using System.Collections.Generic;
using Pridavex.CoreSocial.API.Model;

/// <summary>
/// Submits a score: POST score {"score":{"result","minorResult","mode","level","context"},"game"};
/// the answer's data holds the stored "score".
/// </summary>
internal sealed class ScoreSubmitter : ServerRequest
{
    private readonly Score m_score;

    internal ScoreSubmitter(Game game, Score score, ILockProvider lockProvider) : base(game, null, lockProvider)
    {
        m_score = score;
    }

    internal Score SubmittedScore { get; private set; }
    protected override string ExpectedResourceName { get { return StringResources.PATH_SCORE; } }
    internal override string Method { get { return Consts.HttpMethodPost; } }

    internal override string BuildBody()
    {
        // ToNode sends the node the score was read from; a score without one sends only its ID.
        return new Payload().Add(StringResources.RESPONSE_DATA_KEY_SCORE, m_score.ToNode()).Add(StringResources.KEY_GAME, GetGame().ID).ToJson();
    }

    protected override void ApplyResults(RequestInfo info)
    {
        // The user is the session's (no user is given to the constructor), so its own instance
        // becomes the owner when the IDs match; the rank is Constants.InvalidRank, so the score
        // reads as unranked.
        SubmittedScore = new Score(info.GetData().GetValue(StringResources.RESPONSE_DATA_KEY_SCORE), GetUser(), Pridavex.CoreSocial.API.Constants.InvalidRank);
        // The base finishes the request and raises Completed, so SubmittedScore must already be
        // set for handlers to see it.
        base.ApplyResults(info);
    }

    /// <summary>
    /// A context as a JSON node: its items, nested contexts as objects.
    /// </summary>
    internal static Payload ContextNode(IContextItem context)
    {
        Payload node = new Payload();
        foreach (KeyValuePair<string, object> item in context)
        {
            // Nested contexts recurse into child objects; any other value becomes a leaf node.
            node.Add(item.Key, item.Value is IContextItem ? ContextNode((IContextItem) item.Value) : new Payload(item.Value));
        }
        return node;
    }
}
