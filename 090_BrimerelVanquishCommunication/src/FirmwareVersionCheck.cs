using System;
using System.IO;
using System.Reflection;
using Brimerel.Vanquish.Communication.Properties;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.CmUsbTcpCommImp;

namespace Brimerel.Vanquish.Communication
{
    /// <summary>
    /// Class to read the firmware version of the connected nodes and provide audit message for
    /// obsolete firmware.
    /// </summary>
    public class FirmwareVersionCheck
    {
        /// <summary>
        /// Firmware Version that should be for the downloaded firmware.
        /// Read it from firmware file being used for update.
        /// </summary>
        private string m_firmwareCMInstallation;

        /// <summary>
        /// The firmware version that should have been read from the device
        /// </summary>
        public string Version
        {
            get { return m_firmwareCMInstallation; }
        }

        /// <summary>
        /// The product name used for this file.
        /// </summary>
        public string Product
        {
            get { return m_product; }
        }

        /// <summary>
        /// Product name read from the firmware file that is used for the device.
        /// </summary>
        private string m_product;

        /// <summary>
        /// Constructor. Open the firmware file and extract the version string from the 
        /// file header.
        /// </summary>
        /// <param name="firmwareFileName">Name of the firmware file to extract the
        /// version from.</param>
        public FirmwareVersionCheck(string firmwareFileName)
        {
            try
            {
                // The firmware file is looked up beside the executing assembly, not in the working
                // directory.
                string directoryName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                using (MScanSRecHexFile hexFile = new MScanSRecHexFile())
                {
                    // Set before the file is read so the field is already empty if the call below
                    // throws partway.
                    m_firmwareCMInstallation = string.Empty;
                    string SREC_file = Path.Combine(directoryName, firmwareFileName);
                    // Any failure while opening or scanning the file lands in the catch, which
                    // leaves both Product and Version empty, so CheckFirmware then never audits.
                    OpenHexFile(SREC_file, hexFile, out m_product, out m_firmwareCMInstallation);
                }
            }
            catch
            {
                // Could not get version from the file, set the version as empty string
                m_product = string.Empty;
                m_firmwareCMInstallation = string.Empty;
            }
        }

        /// <summary>
        /// Check if deviceFirmware supplied is not the one that should be installed 
        /// when using this Chromeleon installation. If it is not provide an audit. 
        /// </summary>
        /// <param name="deviceFirmware">firmware version read from the device.</param>
        /// <param name="auditDevice">device that firmware was read from.</param>
        public void CheckFirmware(string deviceFirmware, IDevice auditDevice)
        {
            try
            {
                Version deviceVersion = new Version(deviceFirmware);
                // Both parses run before the empty and null checks below, so an empty or malformed
                // string on either side throws here; the empty catch then swallows it and no audit
                // is written.
                Version installedDeviceVersion = new Version(m_firmwareCMInstallation);             
                // Only a strictly older device version warns; equal or newer firmware stays
                // silent. Version compares component by component, so "1.10" counts as newer than
                // "1.9".
                if (!string.IsNullOrEmpty(deviceFirmware) && !string.IsNullOrEmpty(m_firmwareCMInstallation)
                    && auditDevice != null && (deviceVersion.CompareTo(installedDeviceVersion) < 0))
                {
                    // The resource format gets the device version as {0} and the bundled version
                    // as {1}.
                    string warning = string.Format(Resources.Warn_FirmwareVersionObsolete_F, deviceFirmware, m_firmwareCMInstallation);
                    auditDevice.AuditMessage(AuditLevel.Warning, warning);
                }
            }
            catch
            {
            }
        }

        private void OpenHexFile(String filename, MScanSRecHexFile srec, out string product, out string version)
        {
            srec.rewind(filename);
            product = "";
            version = "";
            // The first tag is skipped; only tags after it are read for Product and Version.
            if (srec.ScanFirstTag())
            {
                String tagName = "";
                String tagValue = "";
                while (srec.ScanNextTag(ref tagName, ref tagValue))
                {
                    // If a tag repeats, the last value read wins. A missing tag leaves its value
                    // empty.
                    if (tagName == "Product")
                    {
                        product = tagValue;
                    }
                    if (tagName == "Version")
                    {
                        version = tagValue;
                    }
                }
            }
        }

    }
}
