/*
 * Builds Score objects from raw results and submits them: every CreateScore overload ends in the
 * five-argument one, and Submit records the score and the target game, then sends a
 * ScoreSubmitter. On success the server's SubmittedScore replaces Score and ScoreSubmitted is
 * raised.
 */
using System;
using Pridavex.CoreSocial.API;
using Pridavex.CoreSocial.API.Model;

/// <summary>
/// Makes scores (a time result is its seconds) and submits them with a ScoreSubmitter.
/// </summary>
internal sealed class ScoreController : ControllerBase, IScoreController
{
    private Game m_game;

    internal ScoreController(PridavexClient client) : base(client)
    {
    }

    public event EventHandler<RequestControllerEventArgs<IScoreController>> ScoreSubmitted;

    public Score Score { get; private set; }
    public User User { get { return Session.User; } }
    /// <summary>
    /// Falls back to the client's game whenever the last Submit was given no game.
    /// </summary>
    public Game Game { get { return m_game ?? Client.Game; } }

    /// <summary>
    /// Omitted values default to a minor result of 0, level 0 and no context; a TimeSpan of 1
    /// minute 30.5 seconds becomes 90.5.
    /// </summary>
    public Score CreateScore(double result, uint mode) { return CreateScore(result, 0, mode, 0, null); }
    public Score CreateScore(double result, uint mode, Context context) { return CreateScore(result, 0, mode, 0, context); }
    public Score CreateScore(double result, double minorResult, uint mode) { return CreateScore(result, minorResult, mode, 0, null); }
    public Score CreateScore(TimeSpan result, uint mode) { return CreateScore(result.TotalSeconds, 0, mode, 0, null); }
    public Score CreateScore(TimeSpan result, uint mode, Context context) { return CreateScore(result.TotalSeconds, 0, mode, 0, context); }
    public Score CreateScore(TimeSpan result, double minorResult, uint mode) { return CreateScore(result.TotalSeconds, minorResult, mode, 0, null); }
    public Score CreateScore(double result, TimeSpan minorResult, uint mode, uint level, Context context) { return CreateScore(result, minorResult.TotalSeconds, mode, level, context); }

    public Score CreateScore(double result, double minorResult, uint mode, uint level, Context context)
    {
        // The score starts with InvalidRank because it has no position until the server ranks it;
        // the context node is added only when a context is given.
        Payload node = new Payload().Add(StringResources.KEY_RESULT, result).Add(StringResources.KEY_MINOR_RESULT, minorResult).Add(StringResources.KEY_MODE, mode).Add(StringResources.KEY_LEVEL, level);
        if (context != null)
        {
            node.Add(StringResources.KEY_CONTEXT, ScoreSubmitter.ContextNode(context));
        }
        return new Score(node, User, Constants.InvalidRank);
    }

    public void Submit(Score score)
    {
        Submit(score, null);
    }

    public void Submit(Score score, Game game)
    {
        // A null game clears any game from an earlier Submit, so Game falls back to the client's.
        m_game = game;
        Score = score;
        SubmitRequest(new ScoreSubmitter(Game, score, Client.GetRequestContext()));
    }

    protected override void OnRequestSucceeded(ServerRequest request)
    {
        Score = ((ScoreSubmitter) request).SubmittedScore;
        EventDispatcher.Raise(ScoreSubmitted, this, new RequestControllerEventArgs<IScoreController>(this));
    }
}
