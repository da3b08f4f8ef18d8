/*
 * Turns a server answer into a status, message and error code, read from the answer's payload when
 * it has one. It converts explicitly to the public PridavexError.
 */
using Pridavex.CoreSocial.API;

/// <summary>
/// Outcome of a server answer: the envelope's status (else the HTTP status) and its error.
/// </summary>
internal sealed class OperationResult
{
    public OperationResult(RequestInfo response)
    {
        Response = response;
        // A missing payload leaves both error and status null. Status then falls back to the HTTP
        // status, and Message and Code keep their defaults.
        Payload error = response.Payload == null ? null : response.Payload.GetValue(StringResources.RESPONSE_ERROR);
        Payload status = response.Payload == null ? null : response.Payload.GetValue(StringResources.RESPONSE_STATUS);
        // The envelope status wins over the transport status. For example, a payload status of 404
        // under an HTTP 200 gives Status 404.
        Status = (StatusCode) (status != null ? status.GetInt32() : response.HttpStatus);
        if (error != null)
        {
            // A missing message becomes null and a missing code becomes 0, so an error object with
            // neither still parses.
            Message = error.GetValue(StringResources.RESPONSE_ERROR_MESSAGE, (string) null).StringValue();
            Code = (ErrorCode) error.GetValue(StringResources.RESPONSE_ERROR_CODE, 0).GetInt32();
        }
    }

    public OperationResult(RequestInfo response, string message, StatusCode status, ErrorCode code)
    {
        Response = response;
        Message = message;
        Status = status;
        Code = code;
    }

    public RequestInfo Response { get; private set; }
    public StatusCode Status { get; private set; }
    public string Message { get; private set; }
    public ErrorCode Code { get; private set; }

    public bool IsFailure
    {
        // Success is the closed range Success..SuccessLast; any status below or above it counts as
        // failure.
        get { return Status < StatusCode.Success || Status > StatusCode.SuccessLast; }
    }

    public static explicit operator PridavexError(OperationResult result)
    {
        return new PridavexError(result.Message, result.Status, result.Code);
    }
}
