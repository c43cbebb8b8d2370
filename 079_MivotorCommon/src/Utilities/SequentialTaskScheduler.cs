using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Mivotor.Common.Utilities
{
    /// <summary>
    /// Runs its tasks one after the other, in the order queued, on a background thread of its own (a
    /// single-threaded apartment). A set-up method runs on that thread before the first task, a
    /// clean-up method on that thread once the scheduler is disposed; tasks still queued then are not run.
    /// </summary>
    public sealed class SequentialTaskScheduler : TaskScheduler, IDisposable
    {
        private readonly BlockingCollection<Task> m_Tasks = new BlockingCollection<Task>();
        private readonly Thread m_Thread;
        private readonly Action m_ThreadSetup;
        private readonly Action m_ThreadCleanup;
        private bool m_Disposed;

        public SequentialTaskScheduler(string name, Action threadSetup, Action threadCleanup)
        {
            m_ThreadSetup = threadSetup;
            m_ThreadCleanup = threadCleanup;
            m_Thread = new Thread(Run) { Name = name, IsBackground = true };
            m_Thread.SetApartmentState(ApartmentState.STA);
            m_Thread.Start();
        }

        public override int MaximumConcurrencyLevel
        {
            get { return 1; }
        }

        public void Dispose()
        {
            if (m_Disposed)
            {
                return;
            }
            m_Disposed = true;
            m_Tasks.CompleteAdding();
        }

        protected override void QueueTask(Task task)
        {
            m_Tasks.Add(task);
        }

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            // Inline only on the scheduler's own thread, where the tasks run one at a time anyway.
            return Thread.CurrentThread == m_Thread && TryExecuteTask(task);
        }

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            return m_Tasks.ToArray();
        }

        private void Run()
        {
            bool setUp = false;
            try
            {
                foreach (Task task in m_Tasks.GetConsumingEnumerable())
                {
                    if (m_Disposed)
                    {
                        break;
                    }
                    if (!setUp)
                    {
                        setUp = true;
                        m_ThreadSetup?.Invoke();
                    }
                    TryExecuteTask(task);
                }
            }
            finally
            {
                m_ThreadCleanup?.Invoke();
            }
        }
    }
}
