namespace Brimerel.Automation.Motion.Devices.Common
{
    using System;

    /// <summary>
    /// A failure in talking to a motion device: no reply, a broken frame, or a refusal by the
    /// device itself (see LightweightControllerException).
    /// </summary>
    public class DeviceException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the DeviceException class with a message.
        /// </summary>
        /// <param name="message">What went wrong.</param>
        public DeviceException(string message)
            : base(message)
        {
        }
    }
}
