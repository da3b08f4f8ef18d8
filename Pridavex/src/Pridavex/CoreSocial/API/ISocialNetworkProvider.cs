/*
 * Lists ISocialNetwork instances and looks one up by its SocialNetwork value.
 */
using Pridavex.CoreSocial.API.Model;
namespace Pridavex.CoreSocial.API
{
	public interface ISocialNetworkProvider
	{
		ISocialNetwork[] SocialNetworks { get; }

		ISocialNetwork GetSocialNetwork(SocialNetwork type);
	}
}
