namespace Pridavex.CoreSocial.API
{
	/// <summary>
	/// Error codes are grouped by area in tens, with some outside the ranges: 200, 777 and 999, and
	/// negative challenge codes.
	/// </summary>
	public enum ErrorCode
	{
		/// <summary>
		/// Uninitialized.
		/// </summary>
		Undefined = 0,

		/// <summary>
		/// Wizard is operating on a local account which failed completing in a defined state. Action should be to prompt the user to login norma
		/// </summary>
		WizardIncomplete = 777, 
	
		/// <summary>
		/// A bug occurred in the Client - please contact Pridavex developer support.
		/// </summary>
		ClientInternalError = 999, 

		/// <summary>
		/// Request invalid arguments.
		/// </summary>
		MandatoryInvalidArguments = 1,

		/// <summary>
		/// Request parameter missing. No param given or value of param == null
		/// </summary>
		MandatoryParamMissing = 2,

		/// <summary>
		/// Request parameter given, but of wrong type.
		/// </summary>
		MandatoryParamOfWrongType = 3,

		/// <summary>
		/// Request parameter given, but not allowed.
		/// </summary>
		MandatoryParamValueNotAllowed = 4,

		/// <summary>
		/// Request parameter type missing.
		/// </summary>
		MandatoryParamTypeMissing = 5,

		/// <summary>
		/// Optional object requested of a request, which is not provided,
		/// </summary>
		OptionalObjectMissingAlthoughParamterGiven = 6,

		// Registration Errors

		/// <summary>
		/// Registration invalid arguments.
		/// </summary>
		RegistrationInvalidArguments = 10,

		/// <summary>
		/// Registration invalid user or password (lost password case).
		/// </summary>
		RegistrationInvalidUserOrPassword = 11,
		
		/// <summary>
		/// Registration incomplete.
		/// </summary>
		RegistrationIncomplete = 12,

		/// <summary>
		/// Registration failed.
		/// </summary>
		RegistrationFailed = 13,

		/// <summary>
		/// These registration codes run on from 13 up to 19, just below the challenge block at 20.
		/// </summary>
		RegistrationParamterMissing = 14,
		RegistrationDeviceMissing = 15,
		RegistrationDeviceBelongsNotToUser = 16,
		RegistrationDeviceIsReset = 17,
		RegistrationDeviceIsBanned = 18,
		RegistrationDeviceBelongsNotToFacebookUser = 19,

		/// <summary>
		/// Disabled Facebook Connect Login, because more than one Pridavex User Profile are associated with Facebook profile id.
		/// </summary>
		RegistrationFacebookLoginDeactivated = 200,

		// Challenges
		ChallengeInvalidArguments = 20,
		ChallengeUpdateInvalidArguments = 21,
		ChallengeUpdateAlreadyAssigned = 22,
		ChallengeCannotAssignYourself = 23,
		ChallengeInsufficientFunds = 24,
		ChallengeGameLevelMismatch = 25,
		ChallengeUpdateGameLevelMismatch = 26,
		ChallengeAlreadyAssignedYourself = 27,

		/// <summary>
		/// Negative values keep these challenge codes apart from the positive 20 to 27 block.
		/// </summary>
		ChallengeCannotAccept = -20,
		ChallengeCannotReject = -21,
		ChallengeNotParticipant = -22,
		ChallengeGameModeMismatch = -23,

		// User
		UserNotFound = 30,
		UserInvalidArguments = 31,
		UserInvalidDevice = 32,
		UserInvalidLoginDueToBadLanguage = 33,

		// Buddyhood
		BuddyhoodInvalidArguments = 40,
		BuddyhoodNotFound = 41, 

		// Payment Errors
		PaymentInvalidCreditCard= 50, 
		PaymentPriceNotFound = 51,
		PaymentBookAlreadyRedeemedByUser = 52,
		PaymentBookAlreadyRedeemed = 53,
		PaymentBookGeneralError = 59,

		// Device Errors
		DeviceNotExists = 60, 
		DeviceFreed = 61, 
		DeviceBanned = 62,

		// ScoreSearchList Errors
		ScoreRankingInvalidRequest = 70,
		ScoreListNotSupported = 71,

		// SearchList
		SearchListNotFound = 80,

		// Currency
		CurrencyConvertMismatch = 90,

		// Achievements
		AchievementCreate = 100, 
		AchievementRemove = 101, 
		AchievementNotFound = 102,
		AchievementListMissing = 103,
		AchievementUserMissing = 104, 
		AchievementListItemMissing = 105,
		AchievementListChecksumMissing = 106,
		AchievementListItemChecksumIncorrect = 107,
		AchievementGameMissing = 108,
		AchievementGameIncorrect = 109,

		// Social Network Error
		SocialProviderDisconnected = 110,

		// User Context
		UserContextInvalidArguments = 110,
		UserContextUpdateInvalidArguments = 111,
		UserContextCannotInitialize = 112,
		UserContextVersionMismatch = 113,

		// GameItems
		GameItemNotPurchased = 120,
		GameItemReceiptDataVerificationFailed = 121,
		GameItemReceiptDataDoesNotMatchGameItem = 122,
		GameItemReceiptDataMissingInformation = 123,
		GameItemReceiptDataUnparseable = 124,

		/// <summary>
		/// Sits outside the 120 block of game item codes.
		/// </summary>
		GameWithoutReleasedAchievementList = 141
	}
}
