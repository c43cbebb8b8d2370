using System.Threading;

namespace Telbezo.Palplus.PalPlusApi.Task
{
    /// <summary>
    /// Syncrhronise un context pour le threadPool
    /// </summary>
    public class ThreadPoolSynchronizationContext : SynchronizationContext
    {
        /// <summary>
        /// Exécution immédiate sur le thread appelant
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="state"></param>
        public override void Send(SendOrPostCallback callback, object state)
        {
            // Send must block until the callback ends, so it runs inline on the caller's thread.
            callback(state);
        }
        /// <summary>
        /// Mise en attente
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="state"></param>
        public override void Post(SendOrPostCallback callback, object state)
        {
            // Post returns at once; the callback runs later on a thread-pool thread.
            ThreadPool.QueueUserWorkItem(new WaitCallback(callback), state);
        }
    }
}
