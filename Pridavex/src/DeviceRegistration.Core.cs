using Pridavex.CoreSocial.API.Model;

/// <summary>
/// Registers this machine: POST device {"device":{"uniqueId","platform"}}; the data holds the
/// "password", the metadata "secondsSinceLastAction". A device that already has a password is
/// not registered again. On success the session takes the new device.
/// </summary>
internal partial class DeviceRegistration
{
    internal DeviceRegistration(ILockProvider lockProvider) : base(null, null, lockProvider)
    {
        AddCompletedHandler(OnRegistered);
    }

    protected override string ExpectedResourceName { get { return StringResources.PATH_DEVICE; } }
    internal override string Method { get { return Consts.HttpMethodPost; } }

    internal override string BuildBody()
    {
        Payload device = new Payload().Add(StringResources.KEY_UNIQUE_ID, GetDevice().GetUniqueId()).Add(StringResources.KEY_PLATFORM, GetDevice().GetPlatform());
        return new Payload().Add(StringResources.KEY_DEVICE, device).ToJson();
    }

    protected override StepOutcome CheckPreconditions()
    {
        return GetDevice().IsValid() ? StepOutcome.FinishWithSuccess : base.CheckPreconditions();
    }

    private void OnRegistered(object sender, RequestCompletedEventArgs e)
    {
        if (e.IsSuccess())
        {
            GetSession().Device = GetDevice();
        }
    }
}
