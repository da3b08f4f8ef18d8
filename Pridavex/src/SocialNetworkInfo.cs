using System;
using Pridavex.CoreSocial.API.Model;

/// <summary>
/// A social network as this platform knows it: no provider exists, so it is never connected.
/// </summary>
internal sealed class SocialNetworkInfo : ISocialNetwork
{
    internal SocialNetworkInfo(SocialNetwork type)
    {
        Type = type;
    }

    public SocialNetwork Type { get; private set; }
    public string Name { get { return Type.ToString(); } }
    public string ID { get { return Type.ToString(); } }
    public UserImageSource ImageSource { get { return (UserImageSource) Enum.Parse(typeof(UserImageSource), Type.ToString()); } }
    public string URL { get { return null; } }
    public Version Version { get { return null; } }
    public bool IsConnected { get { return false; } }
}
