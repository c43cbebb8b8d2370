using System;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    /// <summary>
    /// Performs status polling.
    /// </summary>
    public interface IStatusReceiver : IDisposable
    {
        /// <summary>
        /// Updates the robot serial number and per default also makes a poll.
        /// </summary>
        void Connect();
        /// <summary>
        /// Removes monitored objects to mark the status receiver as disconnected, but does not delete data structures
        /// like filters. Bottom line: stops the status receiver as far as it is possible, but keeps structures so that
        /// reconnecting it is easily possible.
        /// </summary>
        void Disconnect();
        /// <summary>
        /// Starts polling and logging. Status receiver should be connected in the first place.
        /// </summary>
        void Start();
        /// <summary>
        /// Stops all activities, polling, logging, polling monitor and abort even waiting for lock.
        /// </summary>
        void Stop();
    }
}
