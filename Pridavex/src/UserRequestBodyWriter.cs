/*
 * Writes the user update request body as nested objects: a user object holding the user ID, the
 * device ID and an image object whose type text comes from ImageSourceMapper.
 */
using System;
using Pridavex.CoreSocial.API.Model;

internal sealed partial class UserRequestBodyWriter : BodyRequest
{
    protected override void BuildRequestBody(IRequestWriter aWriter)
    {
        // Each BeginObject result is disposed by its using block, so the nesting of the code gives
        // the nesting of the written objects.
        using (aWriter.BeginObject())
        {
            using (aWriter.BeginObject(StringResources.KEY_USER))
            {
                aWriter.SetString(StringResources.KEY_ID, this.GetUser().ID);
                aWriter.SetString(StringResources.REQUEST_PARAM_DEVICE_ID, this.GetDevice().ID);
                using (aWriter.BeginObject(StringResources.REQUEST_PARAM_IMAGE))
                {
                    aWriter.SetString(StringResources.REQUEST_PARAM_IMAGE_TYPE, ImageSourceMapper.ConvertToText(this.GetImageSource()));
                    // The URL and image ID are written only for a Pridavex image source with a
                    // non-null image ID.
                    if ((this.GetImageSource() == UserImageSource.Pridavex) && (this.GetImageId() != null))
                    {
                        // Avatar and portrait each choose a small URL type constant and log a
                        // notice. Any other kind throws InvalidOperationException partway through
                        // the body, after the image type has already been written.
                        switch (this.GetImageKind())
                        {
                            case ImageKind.Avatar:
                                aWriter.SetString(StringResources.REQUEST_PARAM_IMAGE_URL, StringResources.IMAGE_URL_TYPE_USER_AVATAR_URL_SMALL);
                                Log.WriteInfo(StringResources.INFO_USER_AVATAR_URL_WARNING_DEPRECATED);
                                break;

                            case ImageKind.Portrait:
                                aWriter.SetString(StringResources.REQUEST_PARAM_IMAGE_URL, StringResources.IMAGE_URL_TYPE_USER_PORTRAIT_URL_SMALL);
                                Log.WriteInfo(StringResources.INFO_USER_IMAGE_URL_WARNING);
                                break;

                            default:
                                throw new InvalidOperationException(StringResources.ERROR_USER_IMAGE_URL_TYPE_NOT_SUPPORTED);
                        }
                        // In both supported kinds, the image ID is written after the URL.
                        aWriter.SetString(StringResources.REQUEST_PARAM_IMAGE_ID, this.GetImageId());
                    }
                }
            }
        }
    }
}
