/*
 * Creates an HttpRequest for a URL, either as a binary request or as a string request.
 */
using Pridavex.CoreSocial.API.Model;
namespace Pridavex.CoreSocial.API
{
	public interface IHttpProvider
	{
		HttpRequest CreateBinaryRequest(string url);
		HttpRequest CreateStringRequest(string url);
	}
}
