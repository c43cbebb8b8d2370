using System;
namespace Telbezo.Palplus.PalPlusApi.Remote
{
    /// <summary>
    /// Represents a receiver for events from robot.
    /// </summary>
    public interface IEventReceiver : IDisposable
    {
        /// <summary>
        /// Starts the event receiver. This is usually done by the remote service itself when it registers a consumer.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops the event receiver. This is usually done by the remote service itself when it unregisters a consumer.
        /// </summary>
        void Stop();
    }
}
