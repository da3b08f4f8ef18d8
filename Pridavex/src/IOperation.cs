/*
 * A startable, cancellable job that reports its state and raises Completed.
 */
using System;

internal interface IOperation
{
    string Name { get; }
    ActionState State { get; }
    bool IsAsynchronous();
    void Start(ExecutionContext context);
    void Cancel(object reason);
    event EventHandler<RequestCompletedEventArgs> Completed;
}
