using System;
using System.IO;
using System.Net;

/// <summary>
/// An HTTP exchange that reports its answer through Completed or Failed.
/// </summary>
internal abstract class RequestHandlerBase
{
    protected EventHandler<ResponseEventArgs> _completed;
    protected EventHandler<ResponseEventArgs> _failed;

    public event EventHandler<ResponseEventArgs> Completed { add { _completed += value; } remove { _completed -= value; } }
    public event EventHandler<ResponseEventArgs> Failed { add { _failed += value; } remove { _failed -= value; } }
}

/// <summary>
/// Given to a request, it receives the response body as a stream and reads it itself; without
/// one the handler reads the body as text or bytes.
/// </summary>
internal delegate void ResultCallback(Stream body);

internal sealed class ResponseEventArgs : EventArgs
{
    public ResponseEventArgs(RequestHandlerBase handler, HttpStatusCode status, string statusText) : this(handler, status, statusText, null, null, null)
    {
    }

    public ResponseEventArgs(RequestHandlerBase handler, HttpStatusCode status, string statusText, string body, byte[] data, Stream stream)
    {
        Handler = handler;
        Status = status;
        StatusText = statusText;
        Response = body;
        Data = data;
        Stream = stream;
    }

    public RequestHandlerBase Handler { get; private set; }
    public HttpStatusCode Status { get; private set; }
    public string StatusText { get; private set; }
    public string Response { get; private set; }
    public byte[] Data { get; private set; }
    public Stream Stream { get; private set; }
}

internal sealed class RequestState
{
    public RequestState(HttpWebRequest webRequest, string body, byte[] data, int count, ResultCallback callBacks)
    {
        WebRequest = webRequest;
        Body = body;
        Data = data;
        Count = count;
        CallBacks = callBacks;
    }

    public HttpWebRequest WebRequest { get; private set; }
    public string Body { get; private set; }
    public byte[] Data { get; private set; }
    public int Count { get; private set; }
    public ResultCallback CallBacks { get; private set; }
}
