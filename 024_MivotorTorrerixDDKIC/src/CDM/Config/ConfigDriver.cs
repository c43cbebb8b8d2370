using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Text;

namespace Mivotor.Torrerix.DDK.IC.CDM.Config
{
    /// <summary>
    ///     Driver configuration.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    internal class ConfigDriver
    {
        #region Creation

        /// <summary>ConfigDriver constructor.</summary>
        /// <param name="configXmlText">XML string containing driver configuration data.</param>
        public ConfigDriver(string configXmlText)
        {
            // Builds the manager before ConfigCDM, because ConfigCDM rejects a null manager.
            try
            {
                m_ConfigManager = new Common.ConfigManager(configXmlText);
                m_ConfigCDM = new ConfigCDM(m_ConfigManager);
            }
            catch (Exception e)
            {
                Trace.WriteLine(GetType().FullName + "Constructor error: " + e.Message);
                // A bare throw keeps the original stack trace after the message is traced.
                throw;
            }
        }

        #endregion

        #region Public Methods/Properties

        /// <summary>Driver configuration manager.</summary>
        public Common.ConfigManager ConfigManager => m_ConfigManager;

        /// <summary>XML file configuration data.</summary>
        public string XmlText => m_ConfigManager.ToString();

        /// <summary>Default XML configuration data for this driver.</summary>
        public static string DefaultXmlText => Properties.Resources.DefaultConfig;

        /// <summary>Generation 1 system configuration data.</summary>
        public ConfigCDM ConfigCDM => m_ConfigCDM;

        /// <summary>Friendly name of the module.</summary>
        public string Name => m_ConfigManager.ModuleName;

        /// <summary>Returns true if configured for simulated hardware.</summary>
        public bool IsSimulated => m_ConfigManager.IsSimulationMode;

        /// <summary>USB address of the module.</summary>
        public string UsbAddress => m_ConfigManager.UsbAddress;

        /// <summary>Serial number of module.</summary>
        public string SerialNumber => m_ConfigManager.SerialNumber;

        /// <summary>Firmware version of module.</summary>
        public string FirmwareVersion => m_ConfigManager.FirmwareVersion;

        /// <summary>Used for testing Resource strings</summary>
        [Conditional("DEBUG")]
        public static void CheckResourceFiles()
        {
            // Calls are removed from non-DEBUG builds by the Conditional attribute. Both traces
            // print the same resource, because DefaultXmlText returns DefaultConfig.
            var DefaultConfig_Main = Properties.Resources.DefaultConfig;
            var DefaultConfig_Resource = DefaultXmlText;

            Trace.WriteLine("CheckResourceFiles Default Configuration" + Environment.NewLine
                                                                       + Environment.NewLine
                                                                       + DefaultConfig_Main + Environment.NewLine);

            Trace.WriteLine("CheckResourceFiles Default Configuration" + Environment.NewLine
                                                                       + Environment.NewLine
                                                                       + DefaultConfig_Resource + Environment.NewLine);
        }

        /// <summary>
        ///     Returns a string with driver configuration information suitable for writing in a log file.
        /// </summary>
        /// <param name="instrumentInfo">Instrument for which the configuration is being reported.</param>
        /// <param name="instrumentsMap">Instruments map.</param>
        /// <returns>Configuration report.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="instrumentInfo"/> is <see langword="null"/>.</exception>
        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        public string GetReportText(IInstrumentInfo instrumentInfo, long instrumentsMap)
        {
            // Rejected up front because InstrumentDataList is built from it.
            if (instrumentInfo == null)
            {
                throw new ArgumentNullException(nameof(instrumentInfo));
            }

            var sb = new StringBuilder();

            // Module Name
            AddReportParam(sb, "Name", Name);

            // Shared instruments found in
            var instrumentDataList = new Common.InstrumentDataList(instrumentInfo, instrumentsMap);
            // The shared-instruments line appears only when more than one instrument uses the
            // module. A single instrument gets just the name line.
            if (instrumentDataList.Count > 1)
            {
                var instrumentsOnSameBoxNames = instrumentDataList.GetNames();
                AddReportParam(sb, "Shared in instruments", instrumentsOnSameBoxNames);
            }

            // The trailing blank line separates this block from whatever the caller appends next.
            sb.AppendLine();
            return sb.ToString();
        }

        #endregion

        #region Private Methods

        private static void AddReportParam(StringBuilder sb, string name, string value)
        {
            // Each entry is two tabs, the name, a tab and the value. For example "\t\tName\tCDM".
            sb.AppendLine("\t\t" + name + "\t" + value);
        }

        #endregion

        #region Private Fields

        private readonly Common.ConfigManager m_ConfigManager;
        private readonly ConfigCDM m_ConfigCDM;

        #endregion

        #region Driver ID

        /// <summary>Driver ID</summary>
        public const string Id = "CDM";

        #endregion
    }
}
