using System;
using System.Collections.Generic;

namespace Mivotor.Torrerix.DDK.Implementation
{
    /// <summary>
    /// class to hold port information and definition
    /// </summary>
    class GenericPort_Provider : IGenericPort_Provider
    {
        string m_portName;
        IDDK m_myDDK;
        private string m_driverName;

        /// <summary>
        /// This function need to be called to create the DDK port object.
        /// </summary>
        /// <param name="portName">Port name.</param>
        /// <param name="myDDK">The DDK object.</param>
        public GenericPort_Provider(string portName, IDDK myDDK)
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
        public string FriendlyTypeName { get { return "Generic Port"; } }
        /// <summary>
        /// The name of this port as specified in the instrument driver.
        /// </summary>
        public string PortName { get { return m_portName; } }

        #endregion IPort Members

        #region Provider Methods

        /// <summary>
        /// Calls Portcall.
        /// </summary>
        /// <param name="someXml">String containing valid Xml.</param>
        /// <returns>String containing valid Xml.</returns>
        public string PortCall(string someXml)
        {
            // The reply string comes entirely from the handler; with no handler attached the call
            // throws a NullReferenceException.
            return OnPortCall(someXml);
        }

        /// <summary>
        /// Reports an asynchronous error of this port to the DDK.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <param name="errorMessage">The error message.</param>
        public void FireAsyncError(int errorCode, string errorMessage)
        {
            // Errors and events are passed to the DDK and are not raised on this object.
            m_myDDK.FireAsyncError(this, errorCode, errorMessage);
        }

        /// <summary>
        /// Reports an asynchronous event of this port to the DDK.
        /// </summary>
        /// <param name="someXml">String containing the event data as Xml.</param>
        public void FireAsyncEvent(string someXml)
        {
            m_myDDK.FireAsyncEvent(this, someXml);
        }

        /// <summary>
        /// Is raised when the <see cref="PortCall"/> method gets called.
        /// Users hooking up this event should offer the same signature as the <see cref="IGenericPort_Provider.PortCall"/> method.
        /// </summary>
        public event IGenericPort_Provider_Handler_SS OnPortCall;
        #endregion
    }
}
