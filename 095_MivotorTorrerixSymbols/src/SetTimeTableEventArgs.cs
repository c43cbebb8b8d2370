using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This class passes data for an event that sets a 
    /// time table of a device.
    /// </summary>    
    [CLSCompliant(true)]
    public class SetTimeTableEventArgs
    {
        /// <summary>
        /// Unlike the other event args here, this class does not derive from EventArgs.
        /// </summary>
        private readonly IRunContext m_RunContext;
        private readonly IDevice m_Device;
        private readonly ITimeTable m_TimeTable;

        /// <summary>
        /// Initializes the event args.
        /// </summary>
        /// <param name="device">The device targeted by the event.</param>
        /// <param name="runContext">The run context to apply the time table to.</param>
        /// <param name="timeTable">The time table to set for the device.</param>
        public SetTimeTableEventArgs(IDevice device, IRunContext runContext, ITimeTable timeTable)
        {
            // The references are stored as given, without null checks.
            m_Device = device;
            m_RunContext = runContext;
            m_TimeTable = timeTable;
        }

        /// <summary>
        /// Gets the device targeted by the event.
        /// </summary>
        public IDevice Device
        {
            get { return m_Device; }
        }

        /// <summary>
        /// Gets the run context the time table to apply the time table to.
        /// </summary>
        public IRunContext RunContext
        {
            get { return m_RunContext; }
        }

        /// <summary>
        /// Gets the time table to set for the device.
        /// </summary>
        public ITimeTable TimeTable
        {
            get { return m_TimeTable; }
        }
    }
}
