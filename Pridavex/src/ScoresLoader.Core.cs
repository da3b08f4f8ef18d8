using System.Globalization;
using System.Text;
using Pridavex.CoreSocial.API.Model;

/// <summary>
/// Loads a page of a score list for a mode: GET scores?time=&amp;country=&amp;social=&amp;mode=&amp;offset=&amp;length=
/// (&amp;user= to ask for the page around that user's best score, which the server then picks).
/// One more score than the range holds is asked for, so that HasMoreResults can be told. The
/// answer's data holds "scores" (entries with a "score"); its metadata may give the page's
/// "offset", the list's "total" and "myScore" (a score with its "rank").
/// </summary>
internal sealed partial class ScoresLoader
{
    private readonly ScoreSearchList m_searchList;
    private readonly uint m_mode;
    private readonly User m_aroundUser;
    private Score m_myScore;
    private uint m_totalCount;

    internal ScoresLoader(Game game, User user, ScoreSearchList searchList, uint mode, Range range, Score myScore, User aroundUser, ILockProvider lockProvider) : base(game, user, lockProvider)
    {
        m_searchList = searchList;
        m_mode = mode;
        m_myScore = myScore;
        m_aroundUser = aroundUser;
        SetRange(range);
    }

    protected override string ExpectedResourceName { get { return StringResources.PATH_SCORES; } }

    internal override string Path
    {
        get
        {
            StringBuilder path = new StringBuilder(StringResources.PATH_SCORES);
            path.Append('?').Append(StringResources.REQUEST_PARAM_TIME_SCOPE).Append('=').Append(m_searchList.TimeScope);
            path.Append('&').Append(StringResources.REQUEST_PARAM_COUNTRY_SCOPE).Append('=').Append(m_searchList.CountryScope);
            path.Append('&').Append(StringResources.REQUEST_PARAM_SOCIAL_SCOPE).Append('=').Append(m_searchList.SocialScope);
            path.Append('&').Append(StringResources.REQUEST_PARAM_MODE).Append('=').Append(m_mode.ToString(CultureInfo.InvariantCulture));
            path.Append('&').Append(StringResources.REQUEST_PARAM_OFFSET).Append('=').Append(Range.Location.ToString(CultureInfo.InvariantCulture));
            path.Append('&').Append(StringResources.REQUEST_PARAM_LENGTH).Append('=').Append((Range.Length + 1).ToString(CultureInfo.InvariantCulture));
            if (m_aroundUser != null)
            {
                path.Append('&').Append(StringResources.REQUEST_PARAM_USER).Append('=').Append(UrlEncoder.EncodeComponent(m_aroundUser.ID));
            }
            return path.ToString();
        }
    }

    internal Score GetMyScore() { return m_myScore; }
    internal ScoreSearchList GetSearchList() { return m_searchList; }
    internal uint GetTotalCount() { return m_totalCount; }

    /// <summary>
    /// True when the page was asked for by its ranks, false when the server places it around a user.
    /// </summary>
    internal bool HasRangeRank() { return m_aroundUser == null; }

    /// <summary>
    /// The metadata's offset, total and my score are taken before the scores are ranked.
    /// </summary>
    protected override void ApplyResults(RequestInfo info)
    {
        Payload metadata = info.GetMetadata();
        if (metadata.ContainsKey(StringResources.RESPONSE_METADATA_KEY_OFFSET))
        {
            SetRange(new Range(metadata.GetValue(StringResources.RESPONSE_METADATA_KEY_OFFSET).GetInt32(), Range.Length));
        }
        m_totalCount = (uint) metadata.GetValue(StringResources.RESPONSE_METADATA_KEY_TOTAL, 0).GetInt32();
        Payload myScore = metadata.GetValue(StringResources.RESPONSE_METADATA_KEY_MY_SCORE);
        if (myScore != null)
        {
            m_myScore = new Score(myScore, GetUser(), myScore.GetValue(StringResources.KEY_RANK, 0).GetUInt64());
        }
        base.ApplyResults(info);
    }
}
