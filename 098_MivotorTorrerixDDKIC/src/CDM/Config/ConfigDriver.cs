/*
 * Builds the CDM driver configuration from XML text. The constructor parses it into a
 * ConfigManager and wraps that manager in a ConfigCDM. The read-only properties pass through to
 * the manager's module name, simulation flag, USB address, serial number and firmware version.
 * XmlText serializes the current manager state back to text, while DefaultXmlText returns the
 * embedded default configuration.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Mivotor.Torrerix.DDK.IC.CDM.Config.Properties;
using Mivotor.Torrerix.DDK.IC.Common;

namespace Mivotor.Torrerix.DDK.IC.CDM.Config
{
	internal class ConfigDriver
	{
		public const string Id = "CDM";

		private readonly ConfigManager m_ConfigManager;
		private readonly ConfigCDM m_ConfigCDM;

		public ConfigDriver(string configXmlText)
		{
			try
			{
				// The manager must exist first because ConfigCDM throws on null. Any failure is
				// traced with the type name and rethrown unchanged, so no half-built driver is
				// returned.
				m_ConfigManager = new ConfigManager(configXmlText);
				m_ConfigCDM = new ConfigCDM(m_ConfigManager);
			}
			catch (Exception ex)
			{
				Trace.WriteLine(GetType().FullName + "Constructor error: " + ex.Message);
				throw;
			}
		}

		public ConfigManager ConfigManager
		{
			[DebuggerStepThrough]
			get { return m_ConfigManager; }
		}

		public string XmlText
		{
			get { return m_ConfigManager.ToString(); }
		}

		public static string DefaultXmlText
		{
			[DebuggerStepThrough]
			get { return Config.Properties.Resources.DefaultConfig; }
		}

		public ConfigCDM ConfigCDM
		{
			[DebuggerStepThrough]
			get { return m_ConfigCDM; }
		}

		public string Name
		{
			get { return m_ConfigManager.ModuleName; }
		}

		public bool IsSimulated
		{
			get { return m_ConfigManager.IsSimulationMode; }
		}

		public string UsbAddress
		{
			get { return m_ConfigManager.UsbAddress; }
		}

		public string SerialNumber
		{
			get { return m_ConfigManager.SerialNumber; }
		}

		public string FirmwareVersion
		{
			get { return m_ConfigManager.FirmwareVersion; }
		}

		/// <summary>
		/// Compiled out of non-DEBUG builds. Both traces print the same resource text, once read
		/// directly and once through DefaultXmlText.
		/// </summary>
		[Conditional("DEBUG")]
		public static void CheckResourceFiles()
		{
			string stringDefaultConfig = Config.Properties.Resources.DefaultConfig;
			string defaultXmlText = DefaultXmlText;

			Trace.WriteLine("CheckResourceFiles Default Configuration" + Environment.NewLine + Environment.NewLine +
							stringDefaultConfig + Environment.NewLine);
			Trace.WriteLine("CheckResourceFiles Default Configuration" + Environment.NewLine + Environment.NewLine +
							defaultXmlText + Environment.NewLine);
		}

		/// <summary>
		/// Builds the report text of the configuration.
		/// </summary>
		/// <param name="instrumentInfo"></param>
		/// <param name="instrumentsMap"></param>
		/// <returns></returns>
		public string GetReportText(IInstrumentInfo instrumentInfo, long instrumentsMap)
		{
			if (instrumentInfo == null)
				throw new ArgumentNullException("instrumentInfo");

			var sb = new StringBuilder();
			AddReportParam(sb, "Name", Name);
			var drivers = new InstrumentDataList(instrumentInfo, instrumentsMap);
			// The shared-instruments line appears only when the list built from instrumentInfo and
			// the map holds more than one entry. The report always ends with a blank line.
			if (drivers.Count > 1)
			{
				string drivesNames = drivers.GetNames();
				AddReportParam(sb, "Shared in instruments", drivesNames);
			}
			sb.AppendLine();
			string sample = sb.ToString();
			return sample;
		}

		private static void AddReportParam(StringBuilder sb, string name, string value)
		{
			// Each entry is one line made of two tabs, the name, a tab and the value, as in
			// "\t\tName\tX".
			sb.AppendLine("\t\t" + name + "\t" + value);
		}
	}
}
