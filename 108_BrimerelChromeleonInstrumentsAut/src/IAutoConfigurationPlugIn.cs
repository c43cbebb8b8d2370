using System;
using System.Collections.Generic;

namespace Brimerel.Chromeleon.Instruments.AutoConfiguration
{
    /// <summary>
    /// Contract for a plugin that detects hardware and provides its driver configuration
    /// </summary>
    public interface IAutoConfigurationPlugIn
    {
        /// <summary>
        /// Gets the driver ID of the plugin
        /// </summary>
        string DriverID { get; }

        /// <summary>
        /// Gets the status of the plugin
        /// </summary>
        HardwareMonitorStatus Status { get; }

        /// <summary>
        /// Starts the AutoConfiguration
        /// </summary>
        void Start();

        /// <summary>
        /// Stops the AutoConfiguration
        /// </summary>
        void Stop();

        /// <summary>
        /// Raised when discovering a new hardware module that is not yet configured
        /// </summary>
        event EventHandler<NewHardwareEventArgs> OnNewHardwareConnected;

        /// <summary>
        /// Raised when the plugin changes its status
        /// </summary>
        event EventHandler<HardwareMonitorStatusEventArgs> OnMonitorStatusUpdate;

        /// <summary>
        /// Sends a complete driver configuration inside a DriverConfiguration
        /// Implemented driver must prepare all configuration in the correct format
        /// </summary>
        /// <param name="moduleID">Unique ID of this device</param>
        /// <param name="autoconfigurationID">Unique ID of this configuration</param>
        /// <returns>DriverConfiguration or null if it cannot get the configuration</returns>
        DriverConfiguration SendFullConfiguration(string moduleID, string autoconfigurationID);

        /// <summary>
        /// Updates the list of driver instances that are already configured within Chromeleon
        /// Module IDs contain the specific information, like serial number or IP-address
        /// For instance an USB driver would provide a string offering Vendor ID, Product ID, Serial number, and USB-Port
        /// </summary>
        /// <param name="configuredDevices">List of module identifiers</param>
        void UpdateListOfConfiguredDevices(IList<DriverInstanceInfo> configuredDevices);
    }
}
