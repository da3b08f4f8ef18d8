/*
 * Sends a ServerRequest over HTTP with the game and device headers and hands the answer back to
 * it. Each send creates its own DecryptingStreamReader, which is kept in m_active until the answer
 * or a failure arrives, so Cancel and Dispose can abort it. A parsed JSON answer becomes a
 * RequestInfo that is passed to ExecuteOperation, and every failure path ends in the request's
 * HandleError.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Pridavex.CoreSocial.API;
using Pridavex.CoreSocial.API.Model;

/// <summary>
/// The client's request processor: each request goes over HTTP through a new
/// DecryptingStreamReader; its answer becomes a RequestInfo for the request.
/// </summary>
internal sealed partial class LoggingOperation
{
    private readonly PridavexClient m_client;
    private readonly Dictionary<ServerRequest, StreamDecryptorBase> m_active = new Dictionary<ServerRequest, StreamDecryptorBase>();

    internal LoggingOperation(PridavexClient client)
    {
        m_client = client;
    }

    public Session Session { get { return m_client.Session; } }
    internal RequestInfo LastResponse { get; private set; }

    private void RegisterRequest(RequestInfo info)
    {
        LastResponse = info;
    }

    public void Send(ServerRequest request)
    {
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers[StringResources.HEADER_GAME_ID] = m_client.Game.ID;
        Device device = Session.Device;
        if (device != null)
        {
            headers[StringResources.HEADER_DEVICE_ID] = device.GetUniqueId();
            // The device password is sent only for a device that IsValid; the device ID is sent
            // either way.
            if (device.IsValid())
            {
                headers[StringResources.HEADER_DEVICE_PASSWORD] = device.Password;
            }
        }
        DecryptingStreamReader reader = new DecryptingStreamReader(m_client.ServerUrl, headers, m_client.GetKeySource().Key);
        // Completed and Failed share one handler, so an error answer that still has a JSON body is
        // handled like any other answer.
        reader.Completed += (sender, e) => OnResponse(request, e);
        reader.Failed += (sender, e) => OnResponse(request, e);
        lock (m_active)
        {
            // Registered before Send, so an answer that arrives quickly still finds the entry to
            // remove.
            m_active[request] = reader;
        }
        try
        {
            reader.Send(request.Method, request.Path, request.BuildBody(), true, null);
        }
        catch (Exception e)
        {
            // A throw from BuildBody or from the send itself fails the request at once.
            OnFailure(request, e);
        }
    }

    /// <summary>
    /// An answer that is no JSON envelope (or none at all), or one whose handling throws, fails the
    /// request as a connection error.
    /// </summary>
    private void OnResponse(ServerRequest request, ResponseEventArgs e)
    {
        Payload payload = null;
        try
        {
            payload = string.IsNullOrEmpty(e.Response) ? null : Payload.Parse(e.Response);
        }
        catch (FormatException exception)
        {
            // A malformed answer is only logged; payload stays null, and the check below fails the
            // request.
            Log.WriteError(exception);
        }
        if (payload == null)
        {
            // The status code and text become the message, for example "500 Internal Server
            // Error".
            OnFailure(request, new WebException(((int) e.Status) + " " + e.StatusText));
            return;
        }
        lock (m_active)
        {
            m_active.Remove(request);
        }
        try
        {
            ExecuteOperation(request, new RequestInfo(payload, (int) e.Status));
        }
        catch (Exception exception)
        {
            // A throw while applying the answer fails the request through HandleError instead of
            // escaping the reader's callback.
            request.HandleError(new ErrorEventArgs(null, request, exception));
        }
    }

    private void OnFailure(ServerRequest request, Exception exception)
    {
        lock (m_active)
        {
            m_active.Remove(request);
        }
        request.HandleError(new ErrorEventArgs(null, request, exception));
    }

    /// <summary>
    /// Aborts the exchanges of requests that no longer wait for them (cancelling or finished).
    /// </summary>
    public void Cancel()
    {
        lock (m_active)
        {
            foreach (KeyValuePair<ServerRequest, StreamDecryptorBase> active in m_active)
            {
                // A request that is still executing keeps its exchange; only the others are
                // aborted.
                if (active.Key.State != ActionState.Executing)
                {
                    active.Value.Cancel();
                }
            }
        }
    }

    public void Dispose()
    {
        lock (m_active)
        {
            foreach (StreamDecryptorBase reader in m_active.Values)
            {
                reader.Cancel();
            }
            // Unlike Cancel, Dispose aborts every exchange and forgets them all.
            m_active.Clear();
        }
    }
}
