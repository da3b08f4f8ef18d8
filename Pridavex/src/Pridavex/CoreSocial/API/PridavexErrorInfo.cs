/*
 * An error reported to the game, holding a message, a status and an error code, plus the exception
 * for client-side failures. An exception is reported as InvalidServerOperation with the code
 * ClientInternalError.
 */
using System;

namespace Pridavex.CoreSocial.API
{
    public sealed class PridavexError
    {
        public PridavexError(string message, StatusCode status) : this(message, status, ErrorCode.Undefined)
        {
        }

        public PridavexError(string message, StatusCode status, ErrorCode code)
        {
            Message = message;
            Status = status;
            Code = code;
        }

        public PridavexError(Exception exception) : this(exception.Message, StatusCode.InvalidServerOperation, ErrorCode.ClientInternalError)
        {
            Exception = exception;
        }

        public string Message { get; private set; }
        public StatusCode Status { get; private set; }
        public ErrorCode Code { get; private set; }
        public Exception Exception { get; private set; }

        public override string ToString()
        {
            // Example: an error built from an exception prints "InvalidServerOperation
            // (ClientInternalError): " followed by the exception's message.
            return Status + " (" + Code + "): " + Message;
        }
    }
}
