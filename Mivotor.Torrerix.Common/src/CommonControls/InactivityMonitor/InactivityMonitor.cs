using System;
using System.Windows.Forms;

namespace Mivotor.Torrerix.CommonControls.InactivityMonitor
{
    /// <summary>
    /// Watches the keyboard and mouse input of the program while it runs. After the locking time
    /// without input it raises <see cref="Inactive"/> (when <see cref="LockEnabled"/>), after the
    /// closing time <see cref="InactiveClose"/>; each once, until the next input. Times are given in
    /// minutes, zero meaning never. The events come on the thread that started the monitor.
    /// </summary>
    public sealed class InactivityMonitor : IMessageFilter, IDisposable
    {
        private readonly TimeSpan m_LockingTime;
        private readonly TimeSpan m_ClosingTime;
        private readonly Timer m_Timer;
        private DateTime m_LastInput;
        private bool m_InactiveRaised;
        private bool m_InactiveCloseRaised;
        private bool m_Running;

        public InactivityMonitor(int lockingDuration)
            : this(lockingDuration, 0)
        {
        }

        public InactivityMonitor(int lockingDuration, int closingDuration)
            : this(TimeSpan.FromMinutes(Math.Max(0, lockingDuration)), TimeSpan.FromMinutes(Math.Max(0, closingDuration)))
        {
        }

        internal InactivityMonitor(TimeSpan lockingTime, TimeSpan closingTime)
        {
            m_LockingTime = lockingTime;
            m_ClosingTime = closingTime;
            LockEnabled = true;

            // The idle time is checked often enough to fire within a quarter of the shortest time,
            // and at least every second.
            TimeSpan shortest = TimeSpan.FromSeconds(4);
            foreach (TimeSpan time in new[] { lockingTime, closingTime })
            {
                if (time > TimeSpan.Zero && time < shortest)
                {
                    shortest = time;
                }
            }
            m_Timer = new Timer { Interval = Math.Max(10, (int)(shortest.TotalMilliseconds / 4)) };
            m_Timer.Tick += OnTimerTick;
        }

        /// <summary>
        /// Raised when the locking time has passed without input and <see cref="LockEnabled"/> is set.
        /// </summary>
        public event EventHandler Inactive;

        /// <summary>
        /// Raised when the closing time has passed without input, also while locking is disabled.
        /// </summary>
        public event EventHandler InactiveClose;

        /// <summary>
        /// Whether <see cref="Inactive"/> is raised; a program clears it while it is locked.
        /// </summary>
        public bool LockEnabled { get; set; }

        /// <summary>
        /// Starts watching; the idle time counts from now.
        /// </summary>
        public void Start()
        {
            ResetIdleTime();
            if (m_Running)
            {
                return;
            }
            m_Running = true;
            Application.AddMessageFilter(this);
            m_Timer.Start();
        }

        public void Stop()
        {
            if (!m_Running)
            {
                return;
            }
            m_Running = false;
            m_Timer.Stop();
            Application.RemoveMessageFilter(this);
        }

        public void Dispose()
        {
            Stop();
            m_Timer.Dispose();
        }

        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            if (IsUserInput(m.Msg))
            {
                ResetIdleTime();
            }
            return false;
        }

        private static bool IsUserInput(int msg)
        {
            const int WM_NCMOUSEMOVE = 0x00A0, WM_NCXBUTTONDBLCLK = 0x00AD;
            const int WM_KEYFIRST = 0x0100, WM_KEYLAST = 0x0109;
            const int WM_MOUSEFIRST = 0x0200, WM_MOUSELAST = 0x020E;
            return (msg >= WM_KEYFIRST && msg <= WM_KEYLAST)
                || (msg >= WM_MOUSEFIRST && msg <= WM_MOUSELAST)
                || (msg >= WM_NCMOUSEMOVE && msg <= WM_NCXBUTTONDBLCLK);
        }

        private void ResetIdleTime()
        {
            m_LastInput = DateTime.UtcNow;
            m_InactiveRaised = false;
            m_InactiveCloseRaised = false;
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            TimeSpan idle = DateTime.UtcNow - m_LastInput;
            if (LockEnabled && m_LockingTime > TimeSpan.Zero && idle >= m_LockingTime && !m_InactiveRaised)
            {
                m_InactiveRaised = true;
                Inactive?.Invoke(this, EventArgs.Empty);
            }
            if (m_Running && m_ClosingTime > TimeSpan.Zero && idle >= m_ClosingTime && !m_InactiveCloseRaised)
            {
                m_InactiveCloseRaised = true;
                InactiveClose?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
