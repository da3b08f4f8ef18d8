/*
 * Holds the challenge to create and posts it to the challenge path. It is built with no game or
 * user, and passes null for both to the base constructor.
 */
using Pridavex.CoreSocial.API.Model;

/// <summary>
/// POST challenge: creates the challenge on the server.
/// </summary>
internal sealed partial class ChallengeCreator
{
    private Challenge m_challenge;

    internal ChallengeCreator(Challenge challenge, ILockProvider lockProvider) : base(null, null, lockProvider)
    {
        m_challenge = challenge;
    }

    protected override string ExpectedResourceName { get { return StringResources.PATH_CHALLENGE; } }
    internal override string Method { get { return Consts.HttpMethodPost; } }

    internal Challenge GetChallenge() { return m_challenge; }
    private void SetChallenge(Challenge challenge) { m_challenge = challenge; }
}
