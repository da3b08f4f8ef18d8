/*
 * Carries what a PUT to the user resource needs to change where a user's image comes from: the
 * source, an optional image id and whether the image is an avatar or a portrait. All three are set
 * once in the constructor and exposed through getters.
 */
using Pridavex.CoreSocial.API.Model;

internal enum ImageKind
{
    Avatar,
    Portrait
}

internal static class ImageSourceMapper
{
    public static string ConvertToText(UserImageSource source)
    {
        // Gives the enum member's name in lower case; for example, None becomes "none".
        return source.ToString().ToLowerInvariant();
    }
}

/// <summary>
/// PUT user: sets where the user's image comes from.
/// </summary>
internal sealed partial class UserRequestBodyWriter
{
    private readonly UserImageSource m_imageSource;
    private readonly string m_imageId;
    private readonly ImageKind m_imageKind;

    internal UserRequestBodyWriter(User user, UserImageSource imageSource, string imageId, ImageKind imageKind, ILockProvider lockProvider) : base(null, user, lockProvider)
    {
        m_imageSource = imageSource;
        m_imageId = imageId;
        m_imageKind = imageKind;
    }

    protected override string ExpectedResourceName { get { return StringResources.PATH_USER; } }
    internal override string Method { get { return Consts.HttpMethodPut; } }

    internal UserImageSource GetImageSource() { return m_imageSource; }
    internal string GetImageId() { return m_imageId; }
    internal ImageKind GetImageKind() { return m_imageKind; }
}
