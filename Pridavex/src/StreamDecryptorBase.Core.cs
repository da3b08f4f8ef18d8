using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// One HTTP exchange with the server (a second request on the same instance is refused). Bodies
/// are read through the virtual ReadDecrypted* methods, which here read them as they are.
/// </summary>
internal partial class StreamDecryptorBase
{
    private static readonly CookieContainer Cookies = new CookieContainer();
    private HttpWebRequest _webRequest;
    private readonly string _baseUrl;
    private readonly IDictionary<string, string> _headers;
    private DateTime _currentStart;
    protected SymmetricAlgorithm algorithm;
    protected byte[] key;

    internal StreamDecryptorBase(string baseUrl, IDictionary<string, string> headers)
    {
        _baseUrl = baseUrl;
        _headers = headers;
    }

    /// <summary>
    /// Sends a UTF-8 text body (empty for none) with the given method. Completed or Failed reports
    /// the answer; a synchronous call raises them before it returns.
    /// </summary>
    public void Send(string httpMethod, string relativeUri, string body, bool async, ResultCallback callback)
    {
        byte[] data = string.IsNullOrEmpty(body) ? null : Encoding.UTF8.GetBytes(body);
        Execute(relativeUri, body, data, data == null ? 0 : data.Length, httpMethod, async, callback);
    }

    private HttpWebRequest CreateWebRequest(string uri, string httpMethod, DateTime start, long contentLength)
    {
        Log.WriteInfo(string.Concat(start.ToString("O"), " ", httpMethod, " ", uri));
        HttpWebRequest webRequest = (HttpWebRequest) WebRequest.Create(uri);
        webRequest.Method = httpMethod;
        if (contentLength > 0)
        {
            webRequest.ContentLength = contentLength;
            webRequest.ContentType = RequestContentType();
        }
        _webRequest = webRequest;
        return webRequest;
    }

    private static long ContentLength(byte[] data, int count)
    {
        return data != null && count > 0 ? count : 0;
    }

    private void HookupHeaderAndCookies(HttpWebRequest webRequest)
    {
        webRequest.Accept = "application/json";
        webRequest.CookieContainer = Cookies;
        if (_headers != null)
        {
            foreach (KeyValuePair<string, string> header in _headers)
            {
                webRequest.Headers[header.Key] = header.Value;
            }
        }
    }

    private static string RequestContentType()
    {
        return "application/json; charset=utf-8";
    }

    /// <summary>
    /// Writes the body. True means the exchange ended here: the failure is already reported, or
    /// the request was cancelled.
    /// </summary>
    private bool HandleWritingBody(HttpWebRequest webRequest, IAsyncResult asyncResult, byte[] data, int count)
    {
        try
        {
            using (Stream stream = asyncResult != null ? webRequest.EndGetRequestStream(asyncResult) : webRequest.GetRequestStream())
            {
                stream.Write(data, 0, count);
            }
            return false;
        }
        catch (WebException e)
        {
            if (e.Status != WebExceptionStatus.RequestCanceled)
            {
                ResponseReceived(webRequest, (HttpWebResponse) e.Response, null, e);
            }
        }
        catch (Exception e)
        {
            ResponseReceived(webRequest, null, null, e);
        }
        return true;
    }

    private void ReadAsyncResponseReady(IAsyncResult asyncResult)
    {
        RequestState exchange = (RequestState) asyncResult.AsyncState;
        try
        {
            ResponseReceived(exchange.WebRequest, (HttpWebResponse) exchange.WebRequest.EndGetResponse(asyncResult), exchange.CallBacks, null);
        }
        catch (WebException e)
        {
            if (e.Status != WebExceptionStatus.RequestCanceled)
            {
                ResponseReceived(exchange.WebRequest, (HttpWebResponse) e.Response, exchange.CallBacks, e);
            }
        }
    }

    /// <summary>
    /// An answer with a response (error statuses included) is read and reported; without one the
    /// failure is reported with the exception's message.
    /// </summary>
    private void ResponseReceived(HttpWebRequest webRequest, HttpWebResponse webResponse, ResultCallback callback, Exception error)
    {
        if (webResponse == null)
        {
            ResponseReceived(webRequest, (HttpStatusCode) 0, error != null ? error.Message : GsNetworkingError.RequestIsCancelled);
            return;
        }
        using (webResponse)
        {
            ResponseReceived(webRequest, webResponse, callback);
        }
    }

    private static HttpWebResponse GetHttpResponse(HttpWebRequest webRequest)
    {
        return (HttpWebResponse) webRequest.GetResponse();
    }

    private static bool IsErrorStatus(HttpStatusCode status)
    {
        return (int) status < 200 || (int) status >= 300;
    }

    private DateTime Start(HttpWebRequest webRequest)
    {
        return _currentStart;
    }

    private bool IsCurrentRequest(HttpWebRequest webRequest)
    {
        return webRequest != null && _webRequest == webRequest;
    }

    /// <summary>
    /// A callback gets the raw body as a stream. Otherwise text (text/*, JSON or XML) goes through
    /// ReadDecryptedText as UTF-8, anything else through ReadDecryptedBytes.
    /// </summary>
    private void ReadResponse(HttpWebResponse webResponse, ResultCallback callback, out string body, out byte[] data, out Stream stream)
    {
        body = null;
        data = null;
        stream = null;
        string contentType = (webResponse.ContentType ?? string.Empty).ToLowerInvariant();
        using (Stream responseStream = webResponse.GetResponseStream())
        {
            if (callback != null)
            {
                stream = new MemoryStream();
                responseStream.CopyTo(stream);
                stream.Position = 0L;
                callback(stream);
            }
            else if (contentType.StartsWith("text/") || contentType.Contains("json") || contentType.Contains("xml"))
            {
                body = ReadDecryptedText(responseStream, ReceivedBytes(webResponse), Encoding.UTF8);
            }
            else
            {
                data = ReadDecryptedBytes(responseStream, (int) ReceivedBytes(webResponse));
            }
        }
    }

    protected virtual byte[] ReadDecryptedBytes(Stream stream, int length)
    {
        return ReadBytes(new BinaryReader(stream), length);
    }

    protected virtual string ReadDecryptedText(Stream stream, long length, Encoding encoding)
    {
        return ReadText(new StreamReader(stream, encoding), length);
    }

    /// <summary>
    /// Reads at most length bytes (all when length is negative).
    /// </summary>
    protected static byte[] ReadBytes(BinaryReader reader, int length)
    {
        if (length >= 0)
        {
            return reader.ReadBytes(length);
        }
        using (MemoryStream all = new MemoryStream())
        {
            reader.BaseStream.CopyTo(all);
            return all.ToArray();
        }
    }

    /// <summary>
    /// Reads at most length characters (all when length is negative).
    /// </summary>
    protected static string ReadText(StreamReader reader, long length)
    {
        if (length < 0)
        {
            return reader.ReadToEnd();
        }
        char[] buffer = new char[length];
        return new string(buffer, 0, reader.ReadBlock(buffer, 0, buffer.Length));
    }
}
