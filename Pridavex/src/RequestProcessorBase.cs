/// <summary>
/// Hands server answers to the operations that asked for them.
/// </summary>
internal abstract class RequestProcessorBase
{
    /// <summary>
    /// False when there is no operation to take the answer.
    /// </summary>
    protected virtual bool ExecuteOperation(ServiceOperation operation, RequestInfo info)
    {
        if (operation == null)
        {
            return false;
        }
        operation.ProcessResponse(info);
        return true;
    }
}
