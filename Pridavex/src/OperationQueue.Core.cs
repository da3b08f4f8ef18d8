/*
 * Keeps pending operations in a list and guards it by locking that same list. Start, each Add and
 * each completion call ProcessNext under that lock to move the queue along. The completion handler
 * is hooked when an operation is added and unhooked when it finishes. The finished operation
 * leaves the list before ProcessNext runs, so it is never picked again.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The client's request queue: operations run one at a time in the order they were added.
/// </summary>
internal sealed partial class OperationQueue
{
    private readonly List<IOperation> _operations = new List<IOperation>();
    private bool _isRunning;
    private IOperation _currentOperation;
    private EventHandler<ChangeEventArgs> _changed;
    private EventHandler<ErrorEventArgs> _failed;

    public override event EventHandler<ChangeEventArgs> Changed { add { _changed += value; } remove { _changed -= value; } }
    public override event EventHandler<ErrorEventArgs> Failed { add { _failed += value; } remove { _failed -= value; } }

    public void Start()
    {
        lock (_operations)
        {
            _isRunning = true;
            ProcessNext();
        }
    }

    public void Add(IOperation operation)
    {
        // The handler is hooked before the operation enters the list, so a completion that comes
        // after it is queued still reaches OnOperationCompleted.
        operation.Completed += OnOperationCompleted;
        lock (_operations)
        {
            _operations.Add(operation);
            ProcessNext();
        }
    }

    private void OnOperationCompleted(object sender, RequestCompletedEventArgs e)
    {
        IOperation operation = e.GetOperation();
        // Unhooking here means one Add leads to at most one removal and one ProcessNext for that
        // operation.
        operation.Completed -= OnOperationCompleted;
        lock (_operations)
        {
            _operations.Remove(operation);
            ProcessNext();
        }
    }
}
