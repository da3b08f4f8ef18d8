/*
 * Event data for the job runner. ChangeEventArgs reports progress, and ErrorEventArgs reports a
 * failed operation that handlers may mark Handled. StatusEventArgs and RequestCompletedEventArgs
 * wrap the operation that completed.
 */
using System;

internal sealed class ChangeEventArgs : EventArgs
{
    public ChangeEventArgs(object source, bool finished)
    {
        Source = source;
        IsFinished = finished;
    }

    public object Source { get; private set; }
    public bool IsFinished { get; private set; }
}

internal sealed class ErrorEventArgs : EventArgs
{
    public ErrorEventArgs(ExecutionContext context, IOperation operation, Exception exception)
    {
        Context = context;
        Operation = operation;
        Exception = exception;
    }

    public ExecutionContext Context { get; private set; }
    public IOperation Operation { get; private set; }
    public Exception Exception { get; private set; }
    /// <summary>
    /// This is the only settable member, so a handler can mark the error as dealt with for the code
    /// that raised it.
    /// </summary>
    public bool Handled { get; set; }

    public bool IsHandled()
    {
        return Handled;
    }
}

internal class StatusEventArgs : EventArgs
{
    private readonly IOperation m_operation;

    public StatusEventArgs(IOperation operation)
    {
        m_operation = operation;
    }

    public bool IsSuccess()
    {
        // State is read when this method is called, not when the event args were built.
        return m_operation.State == ActionState.FinishedWithSuccess;
    }

    public IOperation GetOperation()
    {
        return m_operation;
    }
}

internal sealed class RequestCompletedEventArgs : StatusEventArgs
{
    public RequestCompletedEventArgs(IOperation operation) : base(operation)
    {
    }
}
