/// <summary>
/// A server answer: the decrypted JSON envelope and the HTTP status it came with.
/// </summary>
internal sealed class RequestInfo
{
    internal RequestInfo(Payload payload, int httpStatus)
    {
        Payload = payload;
        HttpStatus = httpStatus;
    }

    public Payload Payload { get; private set; }
    internal int HttpStatus { get; private set; }

    public string ResourceName
    {
        get { return Payload == null ? null : Payload.GetValue(StringResources.RESPONSE_RESOURCE, (string) null).StringValue(); }
    }

    public Payload GetData()
    {
        return Payload == null ? null : Payload.GetValue(StringResources.RESPONSE_DATA);
    }

    /// <summary>
    /// Never null: an answer without metadata has an empty node.
    /// </summary>
    public Payload GetMetadata()
    {
        return (Payload == null ? null : Payload.GetValue(StringResources.RESPONSE_METADATA)) ?? new Payload();
    }
}
