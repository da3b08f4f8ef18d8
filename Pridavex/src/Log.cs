/*
 * Static logging facade in which each Write method forwards to WriteTrace under a fixed
 * StringResources category: trace, debug, error, info, warning, notice or failure. Every public
 * method carries ConditionalAttribute("TRACE"), so its calls are compiled out unless the calling
 * build defines TRACE. DebuggerStepThrough keeps the debugger from stepping into most of them.
 * TraceUnhandledException has no conditional attribute, but everything it writes passes through
 * the conditional WriteTrace.
 */
using System;
using System.Diagnostics;

internal static partial class Log
{
    private static void TraceUnhandledException(Exception pException, bool pSendExceptionInfo)
    {
        string aCategory = "Unhandled Exception";
        // The message with the current AppDomain's friendly name is written only when
        // pSendExceptionInfo is true; exception details are written whenever an exception is
        // given.
        if (pSendExceptionInfo)
        {
            WriteTrace(aCategory, "CLR caught unhandled exception of type " + AppDomain.CurrentDomain.FriendlyName + ".unhandled_exception.");
        }
        if (pException != null)
        {
            WriteTrace(aCategory, pException);
        }
    }

    [DebuggerStepThrough, ConditionalAttribute("TRACE")]
    public static void WriteTrace(string pCategory, string pMessage)
    {
        // Passing null as the exception sends a message-only entry to the three-argument overload.
        WriteTrace(pCategory, pMessage, null);
    }

    [DebuggerStepThrough, ConditionalAttribute("TRACE")]
    public static void WriteTrace(string pCategory, Exception pException)
    {
        // A null exception writes nothing.
        if (pException != null)
        {
            // The message combines the exception's type name and Message, and the exception itself
            // goes on as the third argument.
            WriteTrace(pCategory, "Exception thrown: [" + pException.GetType().Name + "] Exception: '" + pException.Message, pException);
        }
    }

    [DebuggerStepThrough, ConditionalAttribute("TRACE")]
    public static void WriteTrace(string pMessage)
    {
        WriteTrace(StringResources.CATEGORY_TRACE, pMessage, null);
    }

    [ConditionalAttribute("TRACE"), DebuggerStepThrough]
    public static void WriteTrace(Exception pException)
    {
        WriteTrace(StringResources.CATEGORY_TRACE, pException);
    }

    [ConditionalAttribute("TRACE"), DebuggerStepThrough]
    public static void WriteDebug(string pMessage)
    {
        WriteTrace(StringResources.CATEGORY_DEBUG, pMessage, null);
    }

    [DebuggerStepThrough, ConditionalAttribute("TRACE")]
    public static void WriteDebug(Exception pException)
    {
        WriteTrace(StringResources.CATEGORY_DEBUG, pException);
    }

    [ConditionalAttribute("TRACE"), DebuggerStepThrough]
    public static void WriteError(string pMessage)
    {
        WriteTrace(StringResources.CATEGORY_ERROR, pMessage, null);
    }

    [ConditionalAttribute("TRACE"), DebuggerStepThrough]
    public static void WriteError(Exception pException)
    {
        WriteTrace(StringResources.CATEGORY_ERROR, pException);
    }

    [ConditionalAttribute("TRACE")]
    public static void WriteInfo(string pMessage)
    {
        // WriteInfo and WriteWarning use the two-argument string overload, which forwards with a
        // null exception, so their output matches the other message overloads.
        WriteTrace(StringResources.CATEGORY_INFO, pMessage);
    }

    [ConditionalAttribute("TRACE")]
    public static void WriteInfo(Exception pException)
    {
        WriteTrace(StringResources.CATEGORY_INFO, pException);
    }

    [ConditionalAttribute("TRACE")]
    public static void WriteWarning(string pMessage)
    {
        WriteTrace(StringResources.CATEGORY_WARNING, pMessage);
    }

    [ConditionalAttribute("TRACE")]
    public static void WriteWarning(Exception pException)
    {
        WriteTrace(StringResources.CATEGORY_WARNING, pException);
    }

    [ConditionalAttribute("TRACE"), DebuggerStepThrough]
    public static void WriteNotice(Exception pException)
    {
        WriteTrace(StringResources.CATEGORY_NOTICE, pException);
    }

    [ConditionalAttribute("TRACE"), DebuggerStepThrough]
    public static void WriteNotice(string pMessage)
    {
        WriteTrace(StringResources.CATEGORY_NOTICE, pMessage, null);
    }

    [DebuggerStepThrough, ConditionalAttribute("TRACE")]
    public static void WriteFailure(Exception pException)
    {
        WriteTrace(StringResources.CATEGORY_FAILURE, pException);
    }

    [ConditionalAttribute("TRACE"), DebuggerStepThrough]
    public static void WriteFailure(string pMessage)
    {
        WriteTrace(StringResources.CATEGORY_FAILURE, pMessage, null);
    }
}
