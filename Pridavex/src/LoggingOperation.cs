/*
 * Logs the request's resource name and registers the request, then hands the operation to the base
 * class to execute.
 */
using System;
using System.Diagnostics;

internal sealed partial class LoggingOperation : RequestProcessorBase, ILockProvider, IDisposable
{
	[DebuggerStepThrough]
	protected override bool ExecuteOperation(ServiceOperation operation, RequestInfo info)
	{
		Log.WriteInfo(string.Format(StringResources.Get(268401244), info.ResourceName));
		RegisterRequest(info);
		return base.ExecuteOperation(operation, info);
	}
}
