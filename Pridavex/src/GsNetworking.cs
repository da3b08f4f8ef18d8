/// <summary>
/// Fixed texts for request errors and traces. The trace strings are composite formats: {0:O} writes
/// a date and time in the round-trip form, and {2:F3} writes a number with three decimals, so 2.5
/// seconds shows as 2.500. The remaining numbered slots take their values in order.
/// </summary>
internal static class GsNetworkingError
{
    public const string InvalidRelativeUrl = "The request body must not be null.";
    public const string OperationAlreadyActive = "A request is already active on this handler.";
    public const string WrongHttpMethod = "The HTTP method must be GET, POST, DELETE or PUT.";
    public const string CountGreaterThanDataLength = "The count exceeds the data length.";
    public const string IllegalStateHandlingAsynchRequest = "Asynchronous request state holds no data to write.";
    public const string TraceRequestReceivedError = "Reading the response failed: {0}";
    public const string RequestIsCancelled = "The request was cancelled.";
}

internal static class GsNetworkingTrace
{
    public const string StartReadingAsync = "{0:O} reading response of {1}";
    public const string BinaryContentDetected = "<binary content>";
    public const string Cancelling = "Cancelling the request.";
    public const string RequestProcessed = "{0} bytes at {1:O} after {2:F3} s: {3} ({4}) {5}, {6}";
    public const string OperationCancelled = "The operation was cancelled; its response is dropped.";
    public const string RequestHandleEnd = "{0:O} request failed after {1:F3} s";
}
