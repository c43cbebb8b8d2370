using System;

namespace Brimerel.Chromeleon.Instruments.AutoConfiguration
{
    /// <summary>
    /// EventArgs to provide the status update
    /// </summary>
    public class HardwareMonitorStatusEventArgs : EventArgs
    {
        private HardwareMonitorStatus _status;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="status">Status</param>
        public HardwareMonitorStatusEventArgs(HardwareMonitorStatus status)
        {
            // The status is fixed at creation, so each change needs a new event argument.
            _status = status;
        }

        /// <summary>
        /// Gets the Current status
        /// </summary>
        public HardwareMonitorStatus Status
        {
            get { return _status; }
        }
    }
}
