/*
 * Runs queued jobs on a worker thread. On each wakeup it peeks at the queue head, runs synchronous
 * jobs back to back and dequeues them, and starts an asynchronous job once, leaving it at the
 * head. A change callback with false fires after a run of jobs once no fetching jobs are
 * scheduled, and one with true fires when the loop ends while ready. Failures thrown from Start go
 * to the error delegate and are logged only if no handler marks them handled.
 */
using System;
using System.Threading;

internal sealed partial class ActionRunner : ExecutionContext
{
    private void RunJobThread()
    {
        try
        {
            bool jobsRan = false;
            while (true)
            {
                // Clearing jobsRan means the idle callback fires once per run of jobs, not on
                // every wakeup.
                if (jobsRan && (this.m_delegate != null) && (this.m_scheduledFetchingJobs == 0))
                {
                    jobsRan = false;
                    EventDispatcher.DoCallback<ChangeEventArgs>(this.m_delegate, this, new ChangeEventArgs(this, false));
                }
                // The loop ends when the wait fails, or when the runner is ready and has either no
                // queue or no scheduled fetching jobs.
                if (!this.m_jobWakeupHandle.WaitOne() || (this.m_ready && (this.m_queue == null)) || (this.m_ready && (this.m_scheduledFetchingJobs == 0)))
                {
                    break;
                }
                IOperation peekJob = this.PeekJob();
                if (peekJob != null)
                {
                    if (peekJob.IsAsynchronous())
                    {
                        // A started asynchronous job stays at the head, so a later wakeup would
                        // see it again; skipping it keeps it from being started twice.
                        if (peekJob == this.m_currentJob)
                        {
                            continue;
                        }
                        this.ExecuteJob(peekJob);
                        jobsRan = true;
                        continue;
                    }
                    while (peekJob != null)
                    {
                        this.ExecuteJob(peekJob);
                        jobsRan = true;
                        // The asynchronous job is not dequeued here; it stays at the head and
                        // remains m_currentJob.
                        if (peekJob.IsAsynchronous())
                        {
                            break;
                        }
                        this.DequeueJob(peekJob);
                        peekJob = this.PeekJob();
                    }
                    // The current job is cleared only when the queue has drained; otherwise it
                    // keeps pointing at the asynchronous job that stopped the inner loop.
                    if (peekJob == null)
                    {
                        this.m_currentJob = null;
                    }
                }
                else
                {
                    Log.WriteError(StringResources.ErrorEmptyJobQueueWakeup);
                }
            }
            if ((this.m_delegate != null) && this.m_ready)
            {
                EventDispatcher.DoCallback<ChangeEventArgs>(this.m_delegate, this, new ChangeEventArgs(this, true));
            }
        }
        catch (ThreadAbortException)
        {
        }
    }

    private void ExecuteJob(IOperation aJob)
    {
        try
        {
            // The job is recorded before Start, so it stays current even when Start throws.
            this.m_currentJob = aJob;
            aJob.Start(this);
        }
        catch (Exception exception)
        {
            ErrorEventArgs eventArgs = new ErrorEventArgs(this, aJob, exception);
            EventDispatcher.DoCallback<ErrorEventArgs>(this.m_errorDelegate, this, eventArgs);
            if (!eventArgs.IsHandled())
            {
                Log.WriteError(exception);
            }
        }
    }
}
