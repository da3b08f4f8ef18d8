/*
 * The constructor keeps the credentials and sets the device explicitly; BuildRequestBody writes
 * the credentials unchanged, with the network sent by its enum name.
 */
using Pridavex.CoreSocial.API.Model;

/// <summary>
/// Links (or, with empty credentials, unlinks) a social network account to the user:
/// POST user/social {"social":{"provider","token","secret","providerUserId"}}.
/// </summary>
internal sealed class SocialProviderConnectRequest : BodyRequest
{
    private readonly SocialNetwork m_network;
    private readonly string m_token;
    private readonly string m_secret;
    private readonly string m_providerUserId;

    internal SocialProviderConnectRequest(Game game, Device device, User user, SocialNetwork network, string token, string secret, string providerUserId, ILockProvider lockProvider) : base(game, user, lockProvider)
    {
        // The device is set here because the base constructor takes only the game, the user and
        // the lock provider.
        SetDevice(device);
        m_network = network;
        m_token = token;
        m_secret = secret;
        m_providerUserId = providerUserId;
    }

    /// <summary>
    /// The answer is expected to report the resource social, while the request itself goes to the
    /// user/social path.
    /// </summary>
    protected override string ExpectedResourceName { get { return StringResources.KEY_SOCIAL; } }
    internal override string Path { get { return StringResources.PATH_USER_SOCIAL; } }

    protected override void BuildRequestBody(IRequestWriter writer)
    {
        using (writer.BeginObject())
        {
            using (writer.BeginObject(StringResources.KEY_SOCIAL))
            {
                // The provider is sent as the enum member's name, so renaming a SocialNetwork
                // member changes what the server receives.
                writer.SetString(StringResources.KEY_PROVIDER, m_network.ToString());
                writer.SetString(StringResources.KEY_TOKEN, m_token);
                writer.SetString(StringResources.KEY_SECRET, m_secret);
                writer.SetString(StringResources.KEY_PROVIDER_USER_ID, m_providerUserId);
            }
        }
    }
}
