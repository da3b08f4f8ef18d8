/*
 * Holds the job queue that callers and the worker thread share. Every access to m_queue happens
 * under its lock, and m_jobWakeupHandle is signalled whenever a job is added or finishes, or the
 * runner starts.
 */
using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Runs a session's jobs in order on a worker thread. Started, it ends once all its jobs have
/// finished; an asynchronous job stays at the head of the queue until it completes.
/// </summary>
internal sealed partial class ActionRunner
{
    private readonly List<IOperation> m_queue = new List<IOperation>();
    private readonly AutoResetEvent m_jobWakeupHandle = new AutoResetEvent(false);
    private EventHandler<ChangeEventArgs> m_delegate;
    private EventHandler<ErrorEventArgs> m_errorDelegate;
    private int m_scheduledFetchingJobs;
    private volatile bool m_ready;
    private IOperation m_currentJob;

    public override event EventHandler<ChangeEventArgs> Changed { add { m_delegate += value; } remove { m_delegate -= value; } }
    public override event EventHandler<ErrorEventArgs> Failed { add { m_errorDelegate += value; } remove { m_errorDelegate -= value; } }

    public void AddJob(IOperation job)
    {
        job.Completed += OnJobCompleted;
        lock (m_queue)
        {
            m_queue.Add(job);
            // m_scheduledFetchingJobs counts the queued jobs and changes only under the same lock
            // as the queue.
            m_scheduledFetchingJobs++;
        }
        m_jobWakeupHandle.Set();
    }

    public void Start()
    {
        m_ready = true;
        Thread thread = new Thread(RunJobThread);
        // A background thread does not keep the process alive on exit.
        thread.IsBackground = true;
        thread.Start();
        m_jobWakeupHandle.Set();
    }

    private void OnJobCompleted(object sender, RequestCompletedEventArgs e)
    {
        // Unsubscribing first means that if a job raises Completed a second time, it is not
        // handled again.
        e.GetOperation().Completed -= OnJobCompleted;
        DequeueJob(e.GetOperation());
        m_jobWakeupHandle.Set();
    }

    private IOperation PeekJob()
    {
        lock (m_queue)
        {
            return m_queue.Count > 0 ? m_queue[0] : null;
        }
    }

    private void DequeueJob(IOperation job)
    {
        lock (m_queue)
        {
            // The count drops only when the job was actually in the queue, so a repeated
            // completion leaves it unchanged.
            if (m_queue.Remove(job))
            {
                m_scheduledFetchingJobs--;
            }
        }
    }
}
