/// <summary>
/// An operation answered by the server: the request processor hands it the answer.
/// </summary>
internal abstract class ServiceOperation
{
    protected abstract void HandleResponse(RequestInfo info);

    internal void ProcessResponse(RequestInfo info)
    {
        HandleResponse(info);
    }
}
