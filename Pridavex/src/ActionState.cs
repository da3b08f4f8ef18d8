/// <summary>
/// Life cycle of an operation: it starts Pending and ends in one of the Finished states.
/// </summary>
internal enum ActionState
{
    Pending,
    Executing,
    Cancelling,
    FinishedWithCancel,
    FinishedWithFailure,
    FinishedWithSuccess
}
