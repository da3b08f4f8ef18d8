/*
 * Payment states; the enum has no access modifier, so it is internal to its assembly.
 */
namespace Pridavex.CoreSocial.API.Model
{
	#region Enums

	enum PaymentState { Unknown, Booked, Cancelled, Created, Failed, Pending }

	#endregion
}
