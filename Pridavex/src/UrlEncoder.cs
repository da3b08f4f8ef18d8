using System;
using System.Net;

internal static class UrlEncoder
{
    /// <summary>
    /// Form encoding (a space becomes '+'); null gives an empty string.
    /// </summary>
    public static string Encode(string value)
    {
        return value == null ? string.Empty : WebUtility.UrlEncode(value);
    }

    /// <summary>
    /// RFC 3986 encoding of one URL component (a space becomes %20).
    /// </summary>
    public static string EncodeComponent(string value)
    {
        return value == null ? string.Empty : Uri.EscapeDataString(value);
    }
}
