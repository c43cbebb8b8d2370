namespace Brimerel.Chromeleon.Instruments.AutoConfiguration
{
    /// <summary>
    /// Lifecycle status of a hardware monitor
    /// </summary>
    public enum HardwareMonitorStatus
    {
        /// <summary>
        /// Monitoring is stopped
        /// </summary>
        Stopped,
        /// <summary>
        /// Monitoring is currently starting up
        /// </summary>
        Starting,
        /// <summary>
        /// Monitoring is running
        /// </summary>
        Running,
        /// <summary>
        /// Monitoring is currently stopping
        /// </summary>
        Stopping,
        /// <summary>
        /// Monitoring is in an error condition
        /// </summary>
        ErrorCondition
    }
}
