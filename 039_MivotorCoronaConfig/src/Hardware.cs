namespace Mivotor.Corona.Config
{
    #region Default

    /// <summary>
    /// One instrument found by the driver. Its values are fixed at construction, and its identity
    /// is its Address alone.
    /// </summary>
    public class Hardware
    #endregion
    {
        #region Methods

        /// <summary>
        /// Constructs the hardware object
        /// </summary>
        /// <param name="address">The hardware's address.</param>
        /// <param name="ethernet">The hardware's Ethernet address.</param>
        /// <param name="serialNumber">The hardware's serial number.</param>
        /// <param name="serverName">The hardware's server name string.</param>
        public Hardware(string address, string ethernet, string serialNumber, string serverName)
        {
            // The values are stored as given. Null is not checked here, but a null Address makes
            // Equals throw.
            this.m_Address = address;
            this.m_Ethernet = ethernet;
            this.m_SerialNumber = serialNumber;
            this.m_ServerName = serverName;
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets hardware's address
        /// </summary>
        public string Address
        {
            get
            {
                return this.m_Address;
            }
        }

        /// <summary>
        /// Gets hardware's serial number
        /// </summary>
        public string SerialNumber
        {
            get
            {
                return this.m_SerialNumber;
            }
        }

        /// <summary>
        /// Gets hardware's server name string
        /// </summary>
        public string ServerName
        {
            get
            {
                return this.m_ServerName;
            }
        }

        /// <summary>
        /// Gets hardware's Ethernet address
        /// </summary>
        public string Ethernet
        {
            get
            {
                return this.m_Ethernet;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Overridden equals function
        /// </summary>
        /// <param name="obj">The underlying object.</param>
        /// <returns>True or False depending on equality</returns>
        public override bool Equals(object obj)
        {
            bool equalResult = false;
            // Anything that is not a Hardware is never equal, including null.
            Hardware item = obj as Hardware;
            if (item == null)
            {
                return false;
            }
            // Uses a culture-sensitive string comparison. Serial number, server name and Ethernet
            // are ignored, so two devices with the same address count as one in both the worker's
            // list and the grid.
            if (this.Address.CompareTo(item.Address) == 0)
            {
                equalResult = true;
            }
            return equalResult;
        }

        /// <summary>
        /// GetHashCode override
        /// </summary>
        /// <returns>Hashable int value</returns>
        public override int GetHashCode()
        {
            return this.m_Address == null ? 0 : System.StringComparer.CurrentCulture.GetHashCode(this.m_Address);
        }

        #endregion Methods

        #region Fields

        /// <summary>
        /// Readonly address string
        /// </summary>
        private readonly string m_Address;

        /// <summary>
        /// Readonly Ethernet string
        /// </summary>
        private readonly string m_Ethernet;

        /// <summary>
        /// Readonly serial number string
        /// </summary>
        private readonly string m_SerialNumber;

        /// <summary>
        /// Readonly hardware's server name string
        /// </summary>
        private readonly string m_ServerName;

        #endregion Fields
    }
}
