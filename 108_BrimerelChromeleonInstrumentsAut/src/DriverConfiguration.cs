using System;
using System.Linq;
using System.Text;

namespace Brimerel.Chromeleon.Instruments.AutoConfiguration
{
    /// <summary>
    /// A DriverConfiguration holds a configuration bundle to configure a driver in the Chromeleon configuration tree
    /// </summary>
    public class DriverConfiguration
    {
        /// <summary>
        /// Holds UTF-8 bytes of the DDK configuration text or the native zip bytes, as chosen by
        /// m_isDDKConfig.
        /// </summary>
        private byte[] m_config;
        private bool m_isDDKConfig;

        /// <summary>
        /// Constructor to create a driver configuration bundle for a DDK driver
        /// </summary>
        /// <param name="configuration">DDK device configuration of configuration DLL</param>
        /// <param name="driverInstanceName">Name of the driver instance</param>
        public DriverConfiguration(string configuration, string driverInstanceName)
        {
            // A null configuration throws here; an empty string gives an empty array, which
            // DDKConfiguration decodes back to an empty string.
            m_config = System.Text.Encoding.UTF8.GetBytes(configuration);
            m_isDDKConfig = true;
            // DDK bundles carry no DLL name, so DLLName is empty rather than null.
            DLLName = string.Empty;
            // A null driverInstanceName throws NullReferenceException in the length check.
            this.DriverInstanceName = this.CheckAndApplyDriverInstanceNameLimitation(driverInstanceName);
        }

        /// <summary>
        /// Constructor to create a driver configuration bundle for a native driver
        /// </summary>
        /// <param name="configuration">Byte array of configuration DLL</param>
        /// <param name="dllName">Driver DLL name</param>
        /// <param name="driverInstanceName">Name of the driver instance</param>
        public DriverConfiguration(byte[] configuration, string dllName, string driverInstanceName)
        {
            // Checked before any field is set, so a rejected name leaves no partly built object.
            if (string.IsNullOrWhiteSpace(dllName))
            {
                throw new ArgumentException("Driver DLL name must be set for a native driver.");
            }

            // The array is stored by reference, so later changes by the caller show through
            // NativeConfiguration.
            m_config = configuration;
            m_isDDKConfig = false;
            // Cuts at the first ".cdd" anywhere in the name, e.g. "Pump.cdd" gives "Pump" and
            // "a.cddx.cdd" gives "a". An all-".cdd" name such as ".cdd" leaves no entries and
            // ElementAt(0) throws.
            this.DLLName = dllName.Split(new string[] { ".cdd" }, StringSplitOptions.RemoveEmptyEntries).ElementAt(0);
            this.DriverInstanceName = CheckAndApplyDriverInstanceNameLimitation(driverInstanceName);
        }

        /// <summary>
        /// Get the device configuration for a DDK driver
        /// </summary>
        public string DDKConfiguration
        {
            get
            {
                // Each getter serves only the kind set by the constructor; check IsDDKConfig first
                // to avoid the exception.
                if (m_isDDKConfig)
                {
                    return System.Text.Encoding.UTF8.GetString(m_config);
                }
                else
                {
                    throw new InvalidOperationException("This is not a configuration of a DDK driver. Use NativeConfiguration");
                }
            }
        }

        /// <summary>
        /// Get the name of the driver dll, w/o file ending
        /// </summary>
        public string DLLName
        {
            get;
            private set;
        }

        /// <summary>
        /// Get the name of the driver instance
        /// </summary>
        public string DriverInstanceName
        {
            get;
            private set;
        }

        /// <summary>
        /// Get the configuration for a native driver
        /// The byte array contains the binary zip file
        /// </summary>
        public byte[] NativeConfiguration
        {
            get
            {
                if (!m_isDDKConfig)
                {
                    return m_config;
                }
                else
                {
                    throw new InvalidOperationException("This is not a configuration of a native driver. Use DDKConfiguration");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this configuration dictionary is for a DDK-driver or a native driver
        /// </summary>
        public bool IsDDKConfig
        { 
            get { return m_isDDKConfig; }  
        }

        /// <summary>
        /// Limits the driver instance name to at most 36 characters
        /// </summary>
        /// <param name="driverInstanceName">The driver instance name to check</param>
        private string CheckAndApplyDriverInstanceNameLimitation(string driverInstanceName)
        {
            // Names longer than 36 characters are cut, e.g. a 40-character name keeps its first
            // 36; shorter names pass unchanged.
            return driverInstanceName.Length <= 36 ? driverInstanceName : driverInstanceName.Substring(0, 36);
        }
    }
}
