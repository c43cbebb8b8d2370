namespace Brimerel.Automation.Motion.Devices.LightweightControllerClient
{
    using System.Globalization;
    using Brimerel.Automation.Motion.Devices.Common;

    /// <summary>
    /// A lightweight controller refused a command, or is not one this client can work with.
    /// </summary>
    public class LightweightControllerException : DeviceException
    {
        /// <summary>
        /// Initializes a new instance of the LightweightControllerException class for a controller
        /// that cannot be used (ModuleErrorCode is 0).
        /// </summary>
        public LightweightControllerException()
            : base("The device is not a lightweight controller this client can work with.")
        {
        }

        /// <summary>
        /// Initializes a new instance of the LightweightControllerException class for a command
        /// that the controller refused.
        /// </summary>
        /// <param name="moduleErrorCode">The error code the controller answered with.</param>
        public LightweightControllerException(int moduleErrorCode)
            : base(string.Format(CultureInfo.InvariantCulture, "The controller refused the command: module error {0}.", moduleErrorCode))
        {
            this.ModuleErrorCode = moduleErrorCode;
        }

        /// <summary>
        /// Gets the error code the controller answered with; 0 when it did not refuse a command.
        /// </summary>
        public int ModuleErrorCode { get; private set; }
    }
}
