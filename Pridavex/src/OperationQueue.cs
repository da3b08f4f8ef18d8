/*
 * Starts queued operations one at a time and reports when the queue runs dry. ProcessNext looks
 * only at the head of _operations. StartOperation records the head as _currentOperation and starts
 * it with this queue as its context.
 */
using System;

internal sealed partial class OperationQueue : ExecutionContext
{
	private void ProcessNext()
	{
		if (!_isRunning)
		{
			return;
		}

		if (_operations.Count > 0)
		{
			IOperation operation = _operations[0];
			// Only a Pending head is started, so calling ProcessNext again while the head is still
			// running does not start it twice.
			if (operation.State == ActionState.Pending)
			{
				StartOperation(operation);
			}
		}
		else if (_currentOperation != null)
		{
			// _isRunning is known to be true here, so the change event is always raised with false
			// as its second argument.
			_currentOperation = null;
			Log.WriteError(StringResources.Get(268384903));
			EventDispatcher.Raise<ChangeEventArgs>(_changed, this, new ChangeEventArgs(this, !_isRunning));
		}
	}

	private void StartOperation(IOperation operation)
	{
		try
		{
			Log.WriteError(StringResources.Get(268384983) + operation.Name + StringResources.Get(268379373));
			// _currentOperation is set before Start runs, so it is recorded even when Start
			// throws.
			_currentOperation = operation;
			operation.Start(this);
		}
		catch (Exception exception)
		{
			ErrorEventArgs args = new ErrorEventArgs(this, operation, exception);
			EventDispatcher.Raise<ErrorEventArgs>(_failed, this, args);
			// An exception is logged only when no _failed handler marks it Handled.
			if (!args.Handled)
			{
				Log.WriteError(exception);
			}
		}
	}
}
