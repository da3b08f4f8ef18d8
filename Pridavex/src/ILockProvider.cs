using Pridavex.CoreSocial.API.Model;

/// <summary>
/// The request processor of a client: sends requests to the server and cancels them. Requests
/// also lock on it while they start or cancel.
/// </summary>
internal interface ILockProvider
{
    Session Session { get; }
    void Send(ServerRequest request);
    void Cancel();
}
