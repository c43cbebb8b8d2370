using System.Collections.Generic;

namespace Mivotor.Torrerix.DDK.Implementation
{
    /// <summary>
    /// class to hold port information and definition
    /// </summary>
    class InputPort_Provider : IInputPort_Provider
    {
        string m_portName;
        IDDK m_myDDK;
        private string m_driverName;
        private bool m_portState = false;

        /// <summary>
        /// This function need to be called to create the DDK port object.
        /// </summary>
        /// <param name="portName">Port name.</param>
        /// <param name="myDDK">The DDK object.</param>
        public InputPort_Provider(string portName, IDDK myDDK)
        {
            // Fill in parameters
            m_portName = portName;
            m_myDDK = myDDK;
        }

        #region IPort Members

        /// <summary>
        /// Produces the value of the AllocatedBy property
        /// </summary>
        public List<string> AllocatedBy { get { return m_allocatedBy; } set { m_allocatedBy = value; } }

        private List<string> m_allocatedBy = new List<string>();

        /// <summary>
        /// The name of the instrument driver driving this port.
        /// </summary>
        public string DriverName { get { return m_driverName; } set { m_driverName = value; } }
        /// <summary>
        /// An unlocalized, but human-readable description of the port type. It is shown in generic driver configuration pages (*.isc) to identify a port. Should generally be a constant string.
        /// </summary>
        public string FriendlyTypeName { get { return "Digital Input Port"; } }
        /// <summary>
        /// The name of this port as specified in the instrument driver.
        /// </summary>
        public string PortName { get{ return m_portName;} }

        #endregion IPort Members

        public void Update(bool newValue)
        {
            // Only changes are forwarded, so repeating the same value sends nothing; because the
            // state starts false, an initial false is never reported.
            if (newValue != m_portState)
            {
                m_portState = newValue;
                m_myDDK.UpdateInputPort(this, m_portState);
            }
        }

    }
}
