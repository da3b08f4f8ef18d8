/*
 * Defines the status codes for request outcomes and the bit masks that detail social provider and
 * user update errors.
 */
using System;

using Pridavex.CoreSocial.API.Model;

namespace Pridavex.CoreSocial.API
{
	public enum StatusCode:int {
		Undefined = 0,

		Success = 200,
		Created = 201,
		/// <summary>
		/// Success and SuccessLast bound the range 200 to 299, which also contains Created (201).
		/// </summary>
		SuccessLast = 299,

		MultipleChoices = 300,

		AuthenticationError = 401,
		RegistrationError = 403,
		NotFound = 404,
		Conflict = 409,
		ParameterAlreadySet = 410,
		IncompatibleParameters = 422,
		
		InvalidServerConnection = 500,
		InvalidServerRequest = 502,
		InvalidServerOperation = 504,

		/// <summary>
		/// Codes from 601 upward lie outside the HTTP range and cover request, message, payment,
		/// paging and social provider outcomes.
		/// </summary>
		RequestCancelled = 601,
		RequestServerUnavailable = 602,
		RequestAlreadyProcessing = 603,
		IntentionTermsAndConditionsCancelled = 604,

		MessageTargetMissing = 605,
		MessageTargetIdentifierInvalid = 606,
		MessageReceiverMissing = 607,
		MessageProviderNotConnected = 608,

		InvalidPaymentCredential = 609,
		IncompatiblePaymentInfo = 610,
		InvalidProductType = 611,

		NoPreviousRange = 3000,
		NoNextRange = 3001,
		OutOfRange = 3002,

		SocialProviderConnectCancelled = 7000,
		SocialProviderNotConnected = 7001
	};

	/// <summary>
	/// Powers of two let details combine with bitwise OR: Facebook | Twitter is 1 + 2 = 3.
	/// </summary>
	[Flags]
	public enum SocialProviderErrorDetailsMask:int {
		Facebook = 1,
		Twitter  = 2
	}

	/// <summary>
	/// Each detail is its own bit, so one failed update can report several at once; EmailTaken |
	/// NameTooShort is 1 + 16 = 17, and testing with &amp; 16 finds NameTooShort.
	/// </summary>
	[Flags]
	public enum UserUpdateDetailsMask:int {
		EmailTaken = 1,
		EmailInvalid = 2,
		NameTaken = 4,
		NameInvalid = 8,
		NameTooShort = 16,
		ImageTooLarge = 32,
		UnsupportedMimeType = 64,
		NameTooLong = 128,
		NameInappropriate = 256
	}
}
