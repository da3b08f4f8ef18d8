/*
 * Exposes whether the license is accepted and its URL, with calls to accept or reject it.
 */
namespace Pridavex.CoreSocial.API
{
	public interface ILicenseGuard
	{
		bool IsLicenseAccepted
		{
			get;
		}

		string URL
		{
			get;
		}

		void Accept();
		void Reject();
	}
}
