/*
 * Central table of every text the SDK uses: log categories and messages as plain constants, plus
 * Get for numeric ids. Because these are const fields, C# copies the values into every calling
 * assembly at compile time, so changing one means rebuilding everything that uses it.
 */
using System.Globalization;

/// <summary>
/// Get(id) stands for a text the SDK keeps hidden: it gives the id's own decimal text. The named
/// constants are plain, and the wire section below is the whole wire format shared with the
/// server (paths, query parameters, headers, JSON keys).
/// </summary>
internal static class StringResources
{
    public static string Get(int id)
    {
        // The invariant culture keeps the text the same on every machine: Get(42) returns 42 and
        // Get(-7) returns -7, whatever the current culture's number format is.
        return id.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Category names for log output, one per severity from Trace to Failure.
    /// </summary>
    public const string CATEGORY_DEBUG = "Debug";
    public const string CATEGORY_ERROR = "Error";
    public const string CATEGORY_FAILURE = "Failure";
    public const string CATEGORY_INFO = "Info";
    public const string CATEGORY_NOTICE = "Notice";
    public const string CATEGORY_TRACE = "Trace";
    public const string CATEGORY_WARNING = "Warning";
    public const string MESSAGE_END = ".";
    public const string EXCEPTION_PARAM_ACHIEVEMENTS = "pAchievements";
    public const string ERROR_USER_IMAGE_URL_TYPE_NOT_SUPPORTED = "Image kind not supported for an image URL.";
    public const string ErrorDeviceRegistrationReceivedChangedPassword = "Device registration answered for another unique id.";
    public const string ErrorEmptyJobQueueWakeup = "Job thread woke up with an empty queue.";
    public const string ErrorReceivedUnknwonProductType = "Received an unknown product type.";
    public const string ErrorTermsAndConditionsCancelled = "Terms and conditions were declined.";
    public const string ErrorUnexpectedResponseData = "Unexpected response data.";
    public const string IMAGE_URL_TYPE_USER_AVATAR_URL_SMALL = "avatar_small";
    public const string IMAGE_URL_TYPE_USER_PORTRAIT_URL_SMALL = "portrait_small";
    public const string INFO_USER_AVATAR_URL_WARNING_DEPRECATED = "Avatar image URLs are deprecated.";
    public const string INFO_USER_IMAGE_URL_WARNING = "Using the portrait image URL.";
    public const string InfoChallengeAcceptingChallenge = "Accepting the challenge.";
    public const string InfoChallengeSelfReady = "Challenge is not ready.";
    public const string InfoDeviceRegistrationChangedUniqueId = "Device unique id changed.";
    public const string InfoFollowingRetrievingUsers = "Retrieving followed users.";
    public const string InfoLicenseManagementLicenseAlreadyAccepted = "License already accepted.";
    public const string InfoMyAchievementsListControllerReceived = "Achievements received.";
    /// <summary>
    /// Messages that end in a space are prefixes that a value follows: InfoMyAchievementsRetrieved,
    /// a count of 3 and InfoMyAchievementsRetrievedEnd read Retrieved 3 achievements.
    /// </summary>
    public const string InfoMyAchievementsListControllerSubmitting = "Submitting achievement ";
    public const string InfoMyAchievementsRetrieved = "Retrieved ";
    public const string InfoMyAchievementsRetrievedEnd = " achievements.";
    public const string InfoMyBuddiesRetrievingBuddies = "Retrieving buddies.";
    public const string InfoMyBuddiesqueryIsEmpty = "Buddy query is empty.";
    public const string InfoMyItemsListRetrievingItems = "Retrieving game items.";
    public const string InfoPaymentMethodsRetrieving = "Retrieving payment methods.";
    public const string InfoScoresIgnoringMinMaxRangeRank = "Ignoring the range ranks.";
    /// <summary>
    /// Also a prefix; a rank follows the trailing space.
    /// </summary>
    public const string InfoScoresRetrievedScoreWithMyRank = "Inserted my score at rank ";
    public const string InfoScoresRetrievingScores = "Retrieving scores.";

    #region Wire format
    // Every request goes to PridavexClient.ServerUrl + a path below and carries the headers below.
    // Request bodies are plain UTF-8 JSON; every answer is the JSON envelope (resource, status,
    // data, metadata, error) encrypted with AES as CryptoKeySource says.
    public const string PATH_DEVICE = "device";
    /// <summary>
    /// PATH_SESSION also names the resource that a session answer must report.
    /// </summary>
    public const string PATH_SESSION = "session";
    public const string PATH_SCORES = "scores";
    public const string PATH_USER_SOCIAL = "user/social";
    public const string PATH_USER = "user";
    public const string PATH_ACHIEVEMENTS = "achievements";
    public const string PATH_ACHIEVEMENT = "achievement";
    public const string PATH_BUDDIES = "buddies";
    public const string PATH_CHALLENGE = "challenge";
    public const string PATH_PURCHASE = "purchase";
    public const string PATH_PAYMENT_METHODS = "payment";
    public const string PATH_SCORE = "score";
    public const string PATH_TERMS = "terms";
    /// <summary>
    /// The game and the device are identified in headers, and the device password travels in a
    /// header of its own.
    /// </summary>
    public const string HEADER_GAME_ID = "X-Game-Id";
    public const string HEADER_DEVICE_ID = "X-Device-Id";
    public const string HEADER_DEVICE_PASSWORD = "X-Device-Password";
    /// <summary>
    /// Top-level keys of the answer envelope; message and code are read from inside the error
    /// object.
    /// </summary>
    public const string RESPONSE_RESOURCE = "resource";
    public const string RESPONSE_STATUS = "status";
    public const string RESPONSE_DATA = "data";
    public const string RESPONSE_METADATA = "metadata";
    public const string RESPONSE_ERROR = "error";
    public const string RESPONSE_ERROR_MESSAGE = "message";
    public const string RESPONSE_ERROR_CODE = "code";
    /// <summary>
    /// JSON keys for request bodies and stored files; KEY_DEVICE, KEY_UNIQUE_ID and
    /// RESPONSE_DATA_KEY_PASSWORD make up both the session request's device object and the saved
    /// session file.
    /// </summary>
    public const string KEY_ID = "id";
    public const string KEY_USER = "user";
    public const string KEY_ITEM = "item";
    public const string KEY_DEVICE = "device";
    public const string KEY_ACHIEVEMENT = "achievement";
    public const string KEY_UNIQUE_ID = "uniqueId";
    public const string KEY_PLATFORM = "platform";
    public const string KEY_LOGIN = "login";
    public const string KEY_EMAIL = "email";
    /// <summary>
    /// Score fields; ScoreController builds a score's payload from result, minorResult, mode, level
    /// and an optional context.
    /// </summary>
    public const string KEY_RESULT = "result";
    public const string KEY_MINOR_RESULT = "minorResult";
    public const string KEY_MODE = "mode";
    public const string KEY_LEVEL = "level";
    public const string KEY_RANK = "rank";
    public const string KEY_PRICES = "prices";
    public const string KEY_AMOUNT = "amount";
    /// <summary>
    /// Keys of the social object sent to user/social; KEY_SOCIAL also names the resource that
    /// answer must report.
    /// </summary>
    public const string KEY_SOCIAL = "social";
    public const string KEY_PROVIDER = "provider";
    public const string KEY_TOKEN = "token";
    public const string KEY_SECRET = "secret";
    public const string KEY_PROVIDER_USER_ID = "providerUserId";
    public const string KEY_CURRENCY = "currency";
    public const string KEY_GAME = "game";
    public const string KEY_CONTEXT = "context";
    public const string KEY_NATIONALITY = "nationality";
    /// <summary>
    /// Query parameter names; several share their text with JSON keys, such as social, user and
    /// mode, but they are used in a different place, so changing one side leaves the other alone.
    /// </summary>
    public const string REQUEST_PARAM_DEVICE_ID = "deviceId";
    public const string REQUEST_PARAM_IMAGE = "image";
    public const string REQUEST_PARAM_IMAGE_ID = "imageId";
    public const string REQUEST_PARAM_IMAGE_TYPE = "type";
    public const string REQUEST_PARAM_IMAGE_URL = "url";
    public const string REQUEST_PARAM_PAYMENT_KEY = "payment";
    /// <summary>
    /// The three scope parameters match the three scopes that a ScoreSearchList is built from.
    /// </summary>
    public const string REQUEST_PARAM_TIME_SCOPE = "time";
    public const string REQUEST_PARAM_COUNTRY_SCOPE = "country";
    public const string REQUEST_PARAM_SOCIAL_SCOPE = "social";
    public const string REQUEST_PARAM_MODE = "mode";
    public const string REQUEST_PARAM_OFFSET = "offset";
    public const string REQUEST_PARAM_LENGTH = "length";
    public const string REQUEST_PARAM_USER = "user";
    public const string REQUEST_PARAM_QUERY = "query";
    public const string REQUEST_PARAM_ITEM = "item";
    public const string REQUEST_PARAM_SCOPE = "scope";
    /// <summary>
    /// Keys inside an answer's data object; password here is also the key sent in the device
    /// object.
    /// </summary>
    public const string RESPONSE_DATA_KEY_ACHIEVEMENTS = "achievements";
    public const string RESPONSE_DATA_KEY_FOLLOWING = "following";
    public const string RESPONSE_DATA_KEY_ID = "id";
    public const string RESPONSE_DATA_KEY_ITEM = "item";
    public const string RESPONSE_DATA_KEY_ITEMS = "items";
    public const string RESPONSE_DATA_KEY_PASSWORD = "password";
    public const string RESPONSE_DATA_KEY_PROPOSED_LOGINS = "proposedLogins";
    public const string RESPONSE_DATA_KEY_PURCHASE = "purchase";
    public const string RESPONSE_DATA_KEY_SCORE = "score";
    public const string RESPONSE_DATA_KEY_SCORES = "scores";
    public const string RESPONSE_DATA_KEY_SECONDS_SINCE_LAST_ACTION = "secondsSinceLastAction";
    /// <summary>
    /// Keys inside an answer's metadata object: the paging offset, the total count and the caller's
    /// own score.
    /// </summary>
    public const string RESPONSE_METADATA_KEY_OFFSET = "offset";
    public const string RESPONSE_METADATA_KEY_TOTAL = "total";
    public const string RESPONSE_METADATA_KEY_MY_SCORE = "myScore";
    #endregion
}
