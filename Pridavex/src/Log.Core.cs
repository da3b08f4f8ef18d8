/*
 * Trace logging that writes to the debug listeners. Every method is marked Conditional on TRACE,
 * so calls to them are removed, arguments included, when TRACE is not defined.
 */
using System;
using System.Diagnostics;

internal static partial class Log
{
    /// <summary>
    /// The one output of every writer: a line on the debug listeners.
    /// </summary>
    [DebuggerStepThrough, ConditionalAttribute("TRACE")]
    public static void WriteTrace(string pCategory, string pMessage, Exception pException)
    {
        // pCategory is passed as Debug.WriteLine's category, and an exception follows the message
        // on a new line.
        System.Diagnostics.Debug.WriteLine(pException == null ? pMessage : pMessage + Environment.NewLine + pException, pCategory);
    }

    [ConditionalAttribute("TRACE")]
    public static void Debug(string pMessage)
    {
        WriteDebug(pMessage);
    }

    [ConditionalAttribute("TRACE")]
    public static void Debug(Exception pException)
    {
        WriteDebug(pException);
    }

    [ConditionalAttribute("TRACE")]
    public static void Error(Exception pException)
    {
        WriteError(pException);
    }
}
