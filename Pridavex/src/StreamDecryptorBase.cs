/*
 * Sends one HTTP request relative to _baseUrl, either blocking or through the Begin/End
 * asynchronous pattern, and reports the result as _completed or _failed events. Execute checks its
 * arguments and builds the request. It then writes a body first (in WriteAsyncBodyReady on the
 * asynchronous path) or asks for the response directly. Results are raised as events only while
 * IsCurrentRequest holds for the request; otherwise they are just logged. Cancel atomically takes
 * _webRequest and aborts it.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using Pridavex.CoreSocial.API;

internal partial class StreamDecryptorBase : RequestHandlerBase
{
	private void Execute(string relativeUri, string body, byte[] data, int count, string httpMethod, bool async, ResultCallback callback)
	{
		// Preconditions: body is non-null, no request is already active, the method is GET, POST,
		// DELETE or PUT, and count does not exceed data.Length.
		if (body == null)
		{
			throw new ArgumentOutOfRangeException(GsNetworkingError.InvalidRelativeUrl);
		}
		else if (_webRequest != null)
		{
			throw new InvalidOperationException(GsNetworkingError.OperationAlreadyActive);
		}
		else if (httpMethod != Consts.HttpMethodGet && httpMethod != Consts.HttpMethodPost && httpMethod != Consts.HttpMethodDelete && httpMethod != Consts.HttpMethodPut)
		{
			throw new InvalidOperationException(GsNetworkingError.WrongHttpMethod);
		}
		else if (data != null && count > data.Length)
		{
			throw new ArgumentOutOfRangeException(GsNetworkingError.CountGreaterThanDataLength);
		}

		DateTime start = DateTime.Now;
		// A null or empty relativeUri uses _baseUrl unchanged. Otherwise the two are joined by
		// plain concatenation, so a separator must already be in one of them.
		string completeUri = string.IsNullOrEmpty(relativeUri) ? _baseUrl : _baseUrl + relativeUri;
		HttpWebRequest webRequest = CreateWebRequest(completeUri, httpMethod, start, ContentLength(data, count));

		HookupHeaderAndCookies(webRequest);
		_currentStart = start;

		if (async)
		{
			RequestState exchange = new RequestState(webRequest, body, data, count, callback);
			// A body is written only when data is non-empty and count is positive. A POST with
			// count 0 goes straight to reading the response.
			if (data != null && data.Length > 0 && count > 0)
			{
				webRequest.BeginGetRequestStream(WriteAsyncBodyReady, exchange);
			}
			else
			{
				Log.WriteError(string.Format(CultureInfo.InvariantCulture, GsNetworkingTrace.StartReadingAsync, start, webRequest.RequestUri.AbsoluteUri));
				try
				{
					// Exceptions thrown while starting the read are reported at once with no
					// response. A WebException with status RequestCanceled is dropped silently.
					webRequest.BeginGetResponse(ReadAsyncResponseReady, exchange);
				}
				catch (System.Security.SecurityException e)
				{
					ResponseReceived(webRequest, null, callback, e);
				}
				catch (ProtocolViolationException e)
				{
					ResponseReceived(webRequest, null, callback, e);
				}
				catch (WebException e)
				{
					// Ignore event if the user cancelled the request.
					if (e.Status != WebExceptionStatus.RequestCanceled)
					{
						ResponseReceived(webRequest, null, callback, e);
					}
				}
			}
		}
		else
		{
			if (data != null && data.Length > 0 && count > 0)
			{
				Log.WriteError(string.Format(CultureInfo.InvariantCulture, StringResources.Get(268382178), body.Length, start, webRequest.RequestUri.AbsoluteUri, RequestContentType()));
				TraceRequest(RequestContentType(), body);

				// When HandleWritingBody returns true, Execute stops here and no response is read
				// or reported.
				if (HandleWritingBody(webRequest, null, data, count))
				{
					return;
				}
			}
			else
			{
				Log.WriteError(string.Format(CultureInfo.InvariantCulture, GsNetworkingTrace.StartReadingAsync, start, webRequest.RequestUri.AbsoluteUri));
			}
			
			bool notCancelled = true;
			Exception error = null;
			HttpWebResponse webResponse;
			
			try
			{
				webResponse = GetHttpResponse(webRequest);
			}
			catch (System.Security.SecurityException e)
			{
				webResponse = null;
				error = e;
			}
			catch (ProtocolViolationException e)
			{
				webResponse = null;
				error = e;
			}
			catch (WebException e)
			{
				// Ignore event if the user cancelled the request.
				notCancelled = (e.Status != WebExceptionStatus.RequestCanceled);
				// A WebException can carry the server's reply, such as an error page, so it is
				// passed on with the error. The cast leaves null when the exception has no
				// response.
				webResponse = (HttpWebResponse) e.Response;
				error = e;
			}
			// A cancelled request is not reported.
			if (notCancelled)
			{
				ResponseReceived(webRequest, webResponse, callback, error);
			}
		}
	}

	/// <summary>
	/// The Conditional attribute removes calls, including the evaluation of their arguments, from
	/// builds without TRACE defined.
	/// </summary>
	[Conditional("TRACE")]
	private static void TraceRequest(string contentType, string body)
	{
		if (string.IsNullOrEmpty(body))
		{
			return;
		}
		// The content type is appended only when one is present.
		string s = StringResources.Get(268381729) + StringResources.Get(268381780) + (string.IsNullOrEmpty(contentType) ? string.Empty : StringResources.Get(268381819)) + contentType;
		Log.WriteTrace(s, body);
	}

	[Conditional("TRACE")]
	private static void TraceResponseBody(string contentType, string body, bool isBinary)
	{
		// Empty text bodies are skipped, and binary bodies are traced as a fixed marker instead of
		// their content.
		if (!isBinary && string.IsNullOrEmpty(body))
		{
			return;
		}

		String s = StringResources.Get(268381729) + StringResources.Get(268381811) + (string.IsNullOrEmpty(contentType) ? string.Empty : StringResources.Get(268381819)) + contentType;
		if (isBinary)
		{
			Log.WriteTrace(s, GsNetworkingTrace.BinaryContentDetected);
		}
		else
		{
			Log.WriteTrace(s, body);
		}
	}

	public void Cancel()
	{
		// Exchange makes one caller take the request. A second or concurrent Cancel sees null and
		// does nothing.
		HttpWebRequest webRequest = Interlocked.Exchange<HttpWebRequest>(ref _webRequest, null);
		if (webRequest != null)
		{
			Log.WriteError(GsNetworkingTrace.Cancelling);
			webRequest.Abort();
		}
	}

	private void WriteAsyncBodyReady(IAsyncResult asyncResult)
	{
		RequestState exchange = (RequestState) asyncResult.AsyncState;
		// This callback is started only for exchanges that have a body, so an exchange without
		// data here is an illegal state.
		if (exchange == null || exchange.Data == null || exchange.Data.Length == 0 || exchange.Count == 0)
		{
			throw new InvalidOperationException(GsNetworkingError.IllegalStateHandlingAsynchRequest);
		}

		HttpWebRequest webRequest = exchange.WebRequest;
		string body = exchange.Body;

		DateTime start = DateTime.Now;

		if (HandleWritingBody(webRequest, asyncResult, exchange.Data, exchange.Count))
		{
			return;
		}

		// A null body is logged with length 0.
		Log.WriteError(string.Format(CultureInfo.InvariantCulture, StringResources.Get(268382178), body != null ? body.Length : 0, start, webRequest.RequestUri.AbsoluteUri, RequestContentType()));
		TraceRequest(RequestContentType(), body);
		try
		{
			webRequest.BeginGetResponse(ReadAsyncResponseReady, exchange);
		}
		catch (System.Security.SecurityException e)
		{
			ResponseReceived(webRequest, null, exchange.CallBacks, e);
		}
		catch (ProtocolViolationException e)
		{
			ResponseReceived(webRequest, null, exchange.CallBacks, e);
		}
		catch (WebException e)
		{
			// Ignore event if the user cancelled the request.
			if (e.Status != WebExceptionStatus.RequestCanceled)
			{
				ResponseReceived(webRequest, null, exchange.CallBacks, e);
			}
		}
	}
	
	private void ResponseReceived(HttpWebRequest webRequest, HttpWebResponse webResponse, ResultCallback callback)
	{
		// webResponse must be non-null. An empty status description falls back to the enum name,
		// for example "NotFound" for 404.
		HttpStatusCode httpResponse = webResponse.StatusCode;
		string httpResponseString = string.IsNullOrEmpty(webResponse.StatusDescription) ? httpResponse.ToString() : webResponse.StatusDescription;
		string body;
		byte[] exchangeData;
		Stream stream;

		// On an error status the body is read best-effort. If reading fails, body, data and stream
		// are all null and _failed is still raised.
		if (IsErrorStatus(httpResponse))
		{
			Log.WriteError(string.Format(CultureInfo.InvariantCulture, GsNetworkingTrace.RequestProcessed, ReceivedBytes(webResponse), DateTime.Now, (DateTime.Now - Start(webRequest)).TotalSeconds, httpResponse, (int) httpResponse, httpResponseString, string.IsNullOrEmpty(webResponse.ContentType) ? "<no content-type>" : webResponse.ContentType));
			try
			{
				ReadResponse(webResponse, callback, out body, out exchangeData, out stream);
				TraceResponseBody(webResponse.ContentType, body, exchangeData != null || stream != null);
			}
			catch
			{
				body = null;
				exchangeData = null;
				stream = null;
			}

			if (IsCurrentRequest(webRequest))
			{
				EventDispatcher.Raise<ResponseEventArgs>(_failed, this, new ResponseEventArgs(this, httpResponse, httpResponseString, body, exchangeData, stream));
			}
			else
			{
				Log.WriteError(GsNetworkingTrace.OperationCancelled);
			}
			return;
		}

		try
		{
			ReadResponse(webResponse, callback, out body, out exchangeData, out stream);
			// The reported size is the string length for a text body, the array length for binary
			// data, and otherwise the value from ReceivedBytes, which can be -1.
			long exchangedBytes = body != null ? body.Length : exchangeData != null ? exchangeData.Length : ReceivedBytes(webResponse);
			Log.WriteError(string.Format(CultureInfo.InvariantCulture, GsNetworkingTrace.RequestProcessed, exchangedBytes, DateTime.Now, (DateTime.Now - Start(webRequest)).TotalSeconds, httpResponse, (int) httpResponse, httpResponseString, string.IsNullOrEmpty(webResponse.ContentType) ? "<no content-type>" : webResponse.ContentType));
			TraceResponseBody(webResponse.ContentType, body, exchangeData != null || stream != null);
		}
		catch (Exception e)
		{
			// A failure while reading a successful reply raises _failed with only the status.
			Log.WriteError(string.Format(GsNetworkingError.TraceRequestReceivedError, e.Message));
			// Something didn't work in flushing the exchange stream, so just report a failure.
			if (IsCurrentRequest(webRequest))
			{
				EventDispatcher.Raise<ResponseEventArgs>(_failed, this, new ResponseEventArgs(this, httpResponse, httpResponseString));
			}
			else
			{
				Log.WriteError(GsNetworkingTrace.OperationCancelled);
			}
			return;
		}
		if (IsCurrentRequest(webRequest))
		{
			EventDispatcher.Raise<ResponseEventArgs>(_completed, this, new ResponseEventArgs(this, httpResponse, httpResponseString, body, exchangeData, stream));
		}
		else
		{
			Log.WriteError(GsNetworkingTrace.OperationCancelled);
		}
	}

	private void ResponseReceived(HttpWebRequest webRequest, HttpStatusCode httpResponse, string httpResponseString)
	{
		// Reports a failure that has a status but no body.
		if (IsCurrentRequest(webRequest))
		{
			Log.WriteError(string.Format(CultureInfo.InvariantCulture, GsNetworkingTrace.RequestHandleEnd, DateTime.Now, (DateTime.Now - Start(webRequest)).TotalSeconds));
			EventDispatcher.Raise<ResponseEventArgs>(_failed, this, new ResponseEventArgs(this, httpResponse, httpResponseString));
		}
		else
		{
			Log.WriteError(GsNetworkingError.RequestIsCancelled);
		}
	}

	private static long ReceivedBytes(HttpWebResponse webResponse)
	{
		if (webResponse == null)
			throw new ArgumentNullException("webResponse");

		// HttpWebResponse.ContentLength is -1 when the length is unknown, so the raw header is
		// tried next.
		if (webResponse.ContentLength >= 0)
		{
			return webResponse.ContentLength;
		}

		if (webResponse.Headers["Content-Length"] == null)
		{
			return -1;
		}

		try
		{
			// A header of "512" gives 512. An unparsable header is logged and its exception
			// rethrown.
			return long.Parse(webResponse.Headers["Content-Length"], NumberStyles.Integer, CultureInfo.InvariantCulture);
		}
		catch (Exception exception)
		{
			Log.WriteError(exception);
			throw;
		}
	}
}
