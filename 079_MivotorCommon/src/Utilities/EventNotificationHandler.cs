using System;
using System.Threading;

namespace Mivotor.Common.Utilities
{
    /// <summary>
    /// Waits for the events of a source: subscribe <see cref="OnEventRaised"/> to the event; each
    /// event is processed and then released to one waiter of <see cref="NotificationReceived"/>.
    /// </summary>
    /// <typeparam name="THandler">The delegate type of the event.</typeparam>
    /// <typeparam name="TArgs">The event's arguments.</typeparam>
    public abstract class EventNotificationHandler<THandler, TArgs> : IDisposable where TArgs : EventArgs
    {
        private readonly AutoResetEvent m_Received = new AutoResetEvent(false);

        protected EventNotificationHandler()
        {
            Guid = Guid.NewGuid();
            Timeout = TimeSpan.FromSeconds(5);
        }

        /// <summary>Identifies this handler in trace output.</summary>
        public Guid Guid { get; }

        /// <summary>How long <see cref="NotificationReceived"/> waits.</summary>
        public TimeSpan Timeout { get; set; }

        public bool TraceEnabled { get; set; }

        /// <summary>True when an event came (since the last call) within <see cref="Timeout"/>.</summary>
        public bool NotificationReceived => m_Received.WaitOne(Timeout);

        protected void OnEventRaised(object sender, TArgs args)
        {
            ProcessEvent(args);
            m_Received.Set();
        }

        protected abstract void ProcessEvent(TArgs args);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                m_Received.Dispose();
        }
    }
}
