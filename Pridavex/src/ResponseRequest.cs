/// <summary>
/// A request that reads the whole answer itself instead of applying results.
/// </summary>
internal abstract class ResponseRequest : ServerRequest
{
    protected abstract override void HandleResponse(RequestInfo info);
}
