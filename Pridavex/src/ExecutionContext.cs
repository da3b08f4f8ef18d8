using System;

/// <summary>
/// Runs operations one after another and reports when its work is done or an operation failed to start.
/// </summary>
internal abstract class ExecutionContext
{
    public abstract event EventHandler<ChangeEventArgs> Changed;
    public abstract event EventHandler<ErrorEventArgs> Failed;
}
