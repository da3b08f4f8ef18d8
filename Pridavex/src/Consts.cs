/// <summary>
/// Shared strings: the four HTTP method names that requests report, and the key names for connector
/// fields and access token values.
/// </summary>
internal static class Consts
{
    public const string HttpMethodGet = "GET";
    public const string HttpMethodPost = "POST";
    public const string HttpMethodDelete = "DELETE";
    public const string HttpMethodPut = "PUT";
    public const string ConnectorFieldKey = "Key";
    public const string AuthenticationAccessTokenKey = "oauth_token";
    public const string AuthenticationAccessTokenSecret = "oauth_token_secret";
}
