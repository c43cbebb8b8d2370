using System;

namespace Brimerel.Chromeleon.Instruments.AutoConfiguration
{
    /// <summary>
    /// Event class for the OnNewHardwareConnected event. Provides the Driver ID, the Module ID as well as the
    /// auto configuration ID
    /// </summary>
    public class NewHardwareEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor to create the event argument
        /// </summary>
        /// <param name="driverID">Driver ID</param>
        /// <param name="moduleID">Module ID</param>
        /// <param name="autoconfigurationID">Auto configuration ID</param>
        /// <param name="isDDKDriver">DDK driver = true, native driver = false</param>
        /// <param name="hardwareName">Hardware name, e.g., "RS Pump" for a pump</param>
        public NewHardwareEventArgs(string driverID, string moduleID, string autoconfigurationID, bool isDDKDriver, string hardwareName)
        {
            // Values are stored as given without checks, so any of the strings may be null.
            DriverID = driverID;
            ModuleID = moduleID;
            AutoConfigurationID = autoconfigurationID;
            // Tells the receiver which DriverConfiguration kind to expect from
            // SendFullConfiguration, DDKConfiguration or NativeConfiguration.
            IsDDKDriver = isDDKDriver;
            HardwareName = hardwareName;
        }

        /// <summary>
        /// Get the driver ID
        /// </summary>
        public string DriverID
        {
            get;
        }

        /// <summary>
        /// Get the module ID
        /// </summary>
        public string ModuleID
        {
            get;
        }

        /// <summary>
        /// Get the auto configuration ID
        /// </summary>
        public string AutoConfigurationID
        {
            get;
        }

        /// <summary>
        /// Get a value if it is a DDK driver or a native driver
        /// </summary>
        public bool IsDDKDriver
        {
            get;
        }

        /// <summary>
        /// Gets the Name of the hardware to be configured
        /// </summary>
        public string HardwareName
        {
            // The private setter is only used by the constructor, so HardwareName stays fixed like
            // the other properties.
            get;
            private set;
        }
    }
}
