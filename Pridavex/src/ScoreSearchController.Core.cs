/*
 * Pages through leaderboard scores: each LoadScores form turns its arguments into a zero-based
 * Range plus a mode, a game, an optional score to splice in and an optional user. Load stores
 * these before submitting, so LoadNextRange and LoadPreviousRange can repeat the same search on a
 * neighbouring page. On success the server's search list, own score, total, actual range and
 * more-results flag replace the stored ones, and ScoresLoaded is raised.
 */
using System;
using System.Collections.Generic;
using Pridavex.CoreSocial.API;
using Pridavex.CoreSocial.API.Model;

/// <summary>
/// Loads leaderboard pages. Every LoadScores overload ends in Load, which submits a ScoresLoader.
/// </summary>
internal sealed partial class ScoreSearchController
{
    private ScoreSearchList m_searchList;
    private Score m_myScore;
    private uint m_totalCount;
    /// <summary>
    /// Starts as an empty array, not null, so Scores can be read before any load succeeds.
    /// </summary>
    private Score[] m_scores = new Score[0];
    private bool m_hasMoreResults;
    private Range m_range = Range.Zero;
    private Game m_game;
    private User m_aroundUser;
    private uint m_mode;

    internal ScoreSearchController(PridavexClient client) : base(client)
    {
    }

    public event EventHandler<RequestControllerEventArgs<IScoresController>> ScoresLoaded;

    public ScoreSearchList SearchList { get { return m_searchList; } }
    public Score[] Scores { get { return m_scores; } }
    public Score ForScore { get { return m_myScore; } }
    public uint Mode { get { return m_mode; } }
    public Game Game { get { return m_game ?? Client.Game; } }
    public User User { get { return Session.User; } }
    public Range Range { get { return m_range; } }
    public uint ExpectedLength { get { return (uint) m_range.Length; } }

    public bool HasPreviousRange { get { return m_range.Location > 0; } }
    /// <summary>
    /// Steps back one page length but never below 0: from location 5 with length 10 it yields
    /// location 0, length 10, which overlaps the current page.
    /// </summary>
    public Range PreviousRange { get { return new Range(Math.Max(0, m_range.Location - m_range.Length), m_range.Length); } }
    public bool HasNextRange { get { return m_hasMoreResults; } }
    /// <summary>
    /// Follows directly on the current page: location 20, length 10 gives location 30, length 10;
    /// whether that page exists comes from the server's more-results flag.
    /// </summary>
    public Range NextRange { get { return new Range(m_range.Location + m_range.Length, m_range.Length); } }

    public ScoreSearchList[] ScoreSearchLists { get { return new ScoreSearchList[] { GlobalSearchList, Last24hTimeSearchList }; } }
    public ScoreSearchList GlobalSearchList { get { return CreateScoreSearchList(ScoreSearchListTimeScope.Global); } }
    public ScoreSearchList Last24hTimeSearchList { get { return CreateScoreSearchList(ScoreSearchListTimeScope.Hours24); } }
    public ScoreSearchList FriendsSearchList { get { return CreateScoreSearchList(ScoreSearchListTimeScope.Global, ScoreSearchListCountryScope.None, ScoreSearchListSocialScope.Friends); } }
    public ScoreSearchList NationalitySearchList { get { return CreateScoreSearchList(ScoreSearchListTimeScope.Global, ScoreSearchListCountryScope.Nationality, ScoreSearchListSocialScope.None); } }

    public ScoreSearchList CreateScoreSearchList(ScoreSearchListTimeScope timeScope)
    {
        return CreateScoreSearchList(timeScope, ScoreSearchListCountryScope.None, ScoreSearchListSocialScope.None);
    }

    public ScoreSearchList CreateScoreSearchList(ScoreSearchListTimeScope timeScope, ScoreSearchListCountryScope countryScope, ScoreSearchListSocialScope socialScope)
    {
        return new ScoreSearchList(timeScope, countryScope, socialScope);
    }

    public void LoadNextRange()
    {
        LoadRange(HasNextRange, NextRange, StatusCode.NoNextRange);
    }

    public void LoadPreviousRange()
    {
        LoadRange(HasPreviousRange, PreviousRange, StatusCode.NoPreviousRange);
    }

    private void LoadRange(bool exists, Range range, StatusCode missing)
    {
        // Without a neighbouring page or an earlier search, nothing is sent: the given status
        // becomes Error and RequestFailed is raised at once.
        if (!exists || m_searchList == null)
        {
            SetError(new PridavexError(missing.ToString(), missing));
            RaiseRequestFailed(new RequestControllerEventArgs<IRequestController>(this));
            return;
        }
        // Repeats only the list, mode and game; the spliced score and the user from the earlier
        // load are dropped.
        Load(m_searchList, range, m_mode, m_game, null, null);
    }

    /// <summary>
    /// Ranks count from 1; the page starts at the given rank.
    /// </summary>
    public void LoadScores(ScoreSearchList list, ulong rank, uint limit) { LoadScores(list, rank, limit, m_mode, null); }
    /// <summary>
    /// A rank of 0 is treated like rank 1; rank 11 with limit 10 becomes location 10, length 10.
    /// </summary>
    public void LoadScores(ScoreSearchList list, ulong rank, uint limit, uint mode, Game game) { Load(list, new Range(rank > 0 ? (int) rank - 1 : 0, (int) limit), mode, game, null, null); }
    /// <summary>
    /// Overloads without a game pass null, clearing any stored game so Game falls back to the
    /// client's; overloads without a mode reuse the last one, which is 0 before any load.
    /// </summary>
    public void LoadScores(ScoreSearchList list, Range range) { Load(list, range, m_mode, null, null, null); }
    public void LoadScores(ScoreSearchList list, Range range, Score scoreToInject) { LoadScores(list, range, scoreToInject, null); }
    public void LoadScores(ScoreSearchList list, Range range, uint mode) { Load(list, range, mode, null, null, null); }
    /// <summary>
    /// The mode is taken from scoreToInject, so scoreToInject must not be null.
    /// </summary>
    public void LoadScores(ScoreSearchList list, Range range, Score scoreToInject, Game game) { Load(list, range, scoreToInject.Mode, game, scoreToInject, null); }
    public void LoadScores(ScoreSearchList list, Range range, uint mode, Game game) { Load(list, range, mode, game, null, null); }

    /// <summary>
    /// "Find me": the page of limit scores around the user's best.
    /// </summary>
    public void LoadScores(ScoreSearchList list, User user, uint limit) { LoadScores(list, user, limit, m_mode, null); }
    public void LoadScores(ScoreSearchList list, User user, uint limit, uint mode) { LoadScores(list, user, limit, mode, null); }
    /// <summary>
    /// The range always starts at 0 with the limit as its length, and the user goes to the loader
    /// as aroundUser.
    /// </summary>
    public void LoadScores(ScoreSearchList list, User user, uint limit, uint mode, Game game) { Load(list, new Range(0, (int) limit), mode, game, null, user); }

    /// <summary>
    /// The page of limit scores centred on the score's rank, with the score spliced in.
    /// </summary>
    public void LoadScores(ScoreSearchList list, Score score, uint limit) { LoadScores(list, score, limit, null); }

    public void LoadScores(ScoreSearchList list, Score score, uint limit, Game game)
    {
        // Puts half the limit, rounded down, before the score: rank 50 with limit 10 gives
        // location 44, which covers ranks 45 to 54; rank 3 is not above 5, so that page starts at
        // 0.
        ulong before = limit / 2;
        Load(list, new Range(score.Rank > before ? (int) (score.Rank - 1 - before) : 0, (int) limit), score.Mode, game, score, null);
    }

    private void Load(ScoreSearchList list, Range range, uint mode, Game game, Score myScore, User aroundUser)
    {
        m_searchList = list;
        m_range = range;
        m_mode = mode;
        m_game = game;
        m_aroundUser = aroundUser;
        // Game is read after m_game is assigned, so passing a null game sends the client's game.
        SubmitRequest(new ScoresLoader(Game, User, list, mode, range, myScore, aroundUser, Client.GetRequestContext()));
    }

    protected override void OnRequestSucceeded(ServerRequest request)
    {
        ScoresLoader loader = (ScoresLoader) request;
        SetSearchList(loader.GetSearchList());
        SetMyScore(loader.GetMyScore());
        SetTotalCount(loader.GetTotalCount());
        m_range = loader.GetRange();
        m_hasMoreResults = loader.HasMoreResults;
        // Copied into a new array so Scores does not share the loader's collection.
        m_scores = new List<Score>((IEnumerable<Score>) loader.GetItems()).ToArray();
        EventDispatcher.Raise(ScoresLoaded, this, new RequestControllerEventArgs<IScoresController>(this));
    }

    private void SetSearchList(ScoreSearchList list) { m_searchList = list; }
    private void SetMyScore(Score score) { m_myScore = score; }
    private void SetTotalCount(uint count) { m_totalCount = count; }
}
