/*
 * Drives one server request from start to a final state. Start prepares, validates and sends it.
 * HandleResponse turns the reply into failure, success or applied results, and Cancel and
 * HandleError end it early. Every outcome is recorded through SetError and SetState. Start and
 * Cancel take the same LockProvider lock, so the state check before Send and the move to
 * Cancelling cannot interleave.
 */
using System;
using Pridavex.CoreSocial.API;

internal abstract partial class ServerRequest : ServiceOperation, IOperation
{
	protected override void HandleResponse(RequestInfo info)
	{
		// A reply that arrives after the request has already finished is only logged, so a final
		// state such as a cancel is not overwritten.
		if (State == ActionState.FinishedWithCancel || State == ActionState.FinishedWithFailure || State == ActionState.FinishedWithSuccess)
		{
			Log.WriteInfo(string.Concat(StringResources.Get(268390268), Name, StringResources.Get(268390274)));
			return;
		}

		// ResponseTag is null when the reply has no payload.
		ResponseTag = info.Payload != null ? info.Payload.GetValue(StringResources.Get(268390331), (string) null).StringValue() : null;
		OperationResult result = new OperationResult(info);
		// A successful reply naming a different resource than ExpectedResourceName (compared
		// case-insensitively) is turned into a failure. There is no check when
		// ExpectedResourceName is null.
		if (!result.IsFailure && ExpectedResourceName != null && string.Compare(ExpectedResourceName, info.ResourceName, StringComparison.InvariantCultureIgnoreCase) != 0)
		{
			result = new OperationResult(result.Response, StringResources.Get(268390306), StatusCode.InvalidServerOperation, ErrorCode.MandatoryParamValueNotAllowed);
			Log.WriteDebug(string.Concat(StringResources.Get(268389907), ExpectedResourceName, StringResources.Get(268389932), info.ResourceName, StringResources.Get(268381594)));
		}

		if (result.IsFailure)
		{
			bool customHandling = UsesCustomFailureHandling;
			if (customHandling)
			{
				Log.WriteInfo(string.Concat(StringResources.Get(268389971), result.Status, StringResources.Get(268379373)));
			}

			StepOutcome outcome;
			try
			{
				// The failure handler may replace result through ref, and the replaced result is
				// what SetError receives on FinishWithFailure. An exception thrown by the handler
				// itself fails the operation.
				outcome = customHandling ? HandleCustomFailure(info, ref result) : HandleFailure(info, ref result);
			}
			catch (Exception e)
			{
				Log.WriteInfo(e);
				SetError(new PridavexError(e));
				SetState(ActionState.FinishedWithFailure);
				return;
			}

			switch (outcome)
			{
				case StepOutcome.FinishWithFailure:
					SetError((PridavexError) result);
					Log.WriteInfo(string.Concat(StringResources.Get(268390000), Error.ToString(), StringResources.Get(268390074)));
					SetState(ActionState.FinishedWithFailure);
					return;
				case StepOutcome.FinishWithSuccess:
					Log.WriteInfo(StringResources.Get(268390067));
					SetState(ActionState.FinishedWithSuccess);
					return;
				// Continue falls through to ApplyResults as though the reply had succeeded.
				case StepOutcome.Continue:
					Log.WriteInfo(StringResources.Get(268390140));
					break;
				// Any other outcome, Skip included, is treated as an internal failure.
				default:
					SetError(new PridavexError(new InvalidOperationException(string.Concat(StringResources.Get(268390112), outcome))));
					Log.WriteInfo(string.Concat(StringResources.Get(268390000), Error.ToString(), StringResources.Get(268390074)));
					SetState(ActionState.FinishedWithFailure);
					return;
			}
		}

		// Exceptions from ApplyResults are recorded as the error instead of escaping to the
		// caller.
		try
		{
			ApplyResults(info);
		}
		catch (Exception e)
		{
			Log.WriteInfo(e);
			SetError(new PridavexError(e));
			SetState(ActionState.FinishedWithFailure);
		}
	}

	public virtual void HandleError(ErrorEventArgs e)
	{
		Log.WriteInfo(string.Format(StringResources.Get(268386596), GetType().Name, e.Exception.GetType().Name, e.Exception.Message));
		// An error already recorded is kept; a generic connection error is set only when none
		// exists. The operation always ends as failed.
		e.Handled = false;
		if (Error == null)
		{
			SetError(new PridavexError(StringResources.Get(268386679), StatusCode.InvalidServerConnection, ErrorCode.ClientInternalError));
		}
		SetState(ActionState.FinishedWithFailure);
	}

	/// <summary>
	/// Does nothing while cancelling. A Skip from Validate finishes with success and nothing is
	/// sent. State is checked again under the lock, so a Cancel arriving after validation prevents
	/// Send.
	/// </summary>
	public virtual void Start(ExecutionContext context)
	{
		if (State == ActionState.Cancelling)
		{
			return;
		}

		Log.WriteInfo(string.Concat(StringResources.Get(268388907), Name, StringResources.Get(268379373)));
		PrepareRequest();
		StepOutcome outcome = Validate();
		if (outcome == StepOutcome.FinishWithFailure)
		{
			// An error set by Validate is kept; a default is supplied only when Validate set none.
			if (Error == null)
			{
				SetError(new PridavexError(StringResources.Get(268386743), StatusCode.InvalidServerRequest, ErrorCode.ClientInternalError));
			}
			Log.WriteInfo(string.Concat(StringResources.Get(268386770), Name, StringResources.Get(268386813), Error.ToString(), StringResources.Get(268390074)));
			SetState(ActionState.FinishedWithFailure);
			return;
		}
		if (outcome == StepOutcome.Skip)
		{
			Log.WriteInfo(string.Concat(StringResources.Get(268386770), Name, StringResources.Get(268386363)));
			SetState(ActionState.FinishedWithSuccess);
			return;
		}

		lock (LockProvider)
		{
			if (State != ActionState.Cancelling && State != ActionState.FinishedWithCancel)
			{
				SetState(ActionState.Executing);
				Send();
			}
		}
	}

	public void Cancel(object reason)
	{
		lock (LockProvider)
		{
			// Repeated Cancel calls and Cancel on a finished operation do nothing.
			if (State == ActionState.Cancelling || State == ActionState.FinishedWithCancel || State == ActionState.FinishedWithFailure || State == ActionState.FinishedWithSuccess)
			{
				return;
			}

			Log.WriteInfo(string.Concat(StringResources.Get(268386424), Name, string.Concat(StringResources.Get(268386460), reason != null ? reason.ToString() : StringResources.Get(268397598), StringResources.Get(268379373))));
			// Executing is captured before SetState overwrites it. Only an operation that was
			// Executing calls LockProvider.Cancel.
			bool executing = State == ActionState.Executing;
			SetState(ActionState.Cancelling);
			if (executing)
			{
				LockProvider.Cancel();
			}
			if (_children != null)
			{
				foreach (IOperation child in _children)
				{
					// Each child is unsubscribed before it is cancelled, so its completion no
					// longer reaches OnChildCompleted.
					child.Completed -= OnChildCompleted;
					child.Cancel(reason);
				}
			}
		}

		// Runs outside the lock. The final state is FinishedWithCancel only when the resulting
		// Error has status RequestCancelled. Otherwise, including when Error is null, it is
		// FinishedWithFailure.
		SetError((PridavexError) reason);
		SetState(Error != null && Error.Status == StatusCode.RequestCancelled ? ActionState.FinishedWithCancel : ActionState.FinishedWithFailure);
	}
}
