/*
 * Builds a new Device from the registration response and accepts it only if its unique ID matches
 * the current device. A changed ID ends the request as a registration error.
 */
using Pridavex.CoreSocial.API;
using Pridavex.CoreSocial.API.Model;

internal partial class DeviceRegistration : ServerRequest
{
    protected override void HandleResponse(RequestInfo aResponseData)
    {
        // Seconds since the last action default to 0 when absent from the metadata, and the
        // platform is carried over from the existing device.
        Device pDevice = new Device(this.GetDevice(), aResponseData.GetData().GetValue(StringResources.RESPONSE_DATA_KEY_PASSWORD), aResponseData.GetMetadata().GetValue(StringResources.RESPONSE_DATA_KEY_SECONDS_SINCE_LAST_ACTION, 0).GetInt32(), this.GetDevice().GetPlatform());
        // On a mismatch the stored device is not replaced.
        if (!this.GetDevice().HasIdenticalUniqueID(pDevice.GetUniqueId()))
        {
            Log.WriteInfo(StringResources.InfoDeviceRegistrationChangedUniqueId);
            this.SetError(new PridavexError(StringResources.ErrorDeviceRegistrationReceivedChangedPassword, StatusCode.RegistrationError));
            this.SetState(ActionState.FinishedWithFailure);
        }
        else
        {
            this.SetDevice(pDevice);
            this.SetState(ActionState.FinishedWithSuccess);
        }
    }
}
