/*
 * Device states; Verified and Created share the values 200 and 201 with StatusCode.Success and
 * StatusCode.Created.
 */
using Pridavex.CoreSocial.API;

namespace Pridavex.CoreSocial.API.Model
{
	public enum DeviceState {
		Unknown,
		Freed,
		Failed,
		Verified = 200,
		Created  = 201
	}
}
