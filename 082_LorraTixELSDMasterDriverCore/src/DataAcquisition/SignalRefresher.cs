/*
 * Raises SendSignalToSymbolTable about every 500 ms while refreshing is on. It uses a one-shot
 * System.Threading.Timer that is re-armed after each handler returns, so ticks never overlap and a
 * slow handler stretches the interval.
 */
using System;
using System.Threading;

namespace LorraTix.ELSD.Master.DriverCore.DataAcquisition
{
    public class SignalRefresher:ISignalRefresher
    {
        public event EventHandler SendSignalToSymbolTable;

        readonly Timer _signalRefreshTimer;

        readonly object _timerLock = new object();

        volatile bool _isRefreshing;

        public SignalRefresher()
        {
            // Passing -1 for both times creates the timer disabled; TimerElapsed never reads the
            // state string.
            _signalRefreshTimer = new Timer(TimerElapsed, "UpdateSignal",
                TimeSpan.FromMilliseconds(-1), TimeSpan.FromMilliseconds(-1));
        }

        void TimerElapsed(object state)
        {
            // If a stop lands after the timer has fired but before this check, the event is not
            // raised.
            if (!_isRefreshing)
            {
                return;
            }
            var handler = SendSignalToSymbolTable;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
            // Re-arming under the lock, and only while still refreshing, keeps a tick that races
            // with StopRefreshingSignal from restarting the timer.
            lock (_timerLock)
            {
                if (_isRefreshing)
                {
                    _signalRefreshTimer.Change(TimeSpan.FromMilliseconds(500), TimeSpan.FromMilliseconds(-1));
                }
            }
        }

        public void StartRefreshingSignal()
        {
            lock (_timerLock)
            {
                _isRefreshing = true;
                _signalRefreshTimer.Change(TimeSpan.FromMilliseconds(500),
                         TimeSpan.FromMilliseconds(-1));
            }
        }

        public void StopRefreshingSignal()
        {
            lock (_timerLock)
            {
                _isRefreshing = false;
                _signalRefreshTimer.Change(TimeSpan.FromMilliseconds(-1), TimeSpan.FromMilliseconds(-1));
            }
        }

       

    }
}
