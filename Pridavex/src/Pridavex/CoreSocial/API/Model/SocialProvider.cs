/*
 * Identifies the supported social networks and describes one as a message receiver with a name,
 * image source, URL and version.
 */
using System;

namespace Pridavex.CoreSocial.API.Model
{
	/// <summary>
	/// Values start at 1, so default(SocialNetwork), which is 0, matches no named member.
	/// </summary>
	public enum SocialNetwork {
        Twitter = 1,
        Facebook = 2
    }

	/// <summary>
	/// Interface of a message receiver.
	/// </summary>
    public interface ISocialNetwork : IMessageReceiver
	{
		string Name { get; }
        SocialNetwork Type { get; }
        UserImageSource ImageSource { get; }
        string URL { get; }
        Version Version { get; }
    }
}
