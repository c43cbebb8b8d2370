using System;
using System.Reflection;
using System.IO;
using Mivotor.Torrerix.Symbols;
using Mivotor.Pump4000Communication.Properties;
using Mivotor.Torrerix.CmUsbTcpCommImp;

namespace Mivotor.Pump4000Communication
{
	/// <summary>
	/// FirmwareVersionCheck Class
	/// </summary>
	public class FirmwareVersionCheck
	{
		private string m_firmwareCMInstallation;
		private string m_product;

		public string Version
		{
			get
			{
				return m_firmwareCMInstallation;
			}
		}
		public string Product
		{
			get
			{
				return m_product;
			}
		}

		/// <summary>
		/// Get the firmware version which is part of Chromeleon installation
		/// </summary>
		/// <param name="firmwareFileName">Hexadecimal firmware file Name</param>
		public FirmwareVersionCheck(string firmwareFileName)
		{
			// Any failure, such as a missing hex file or a read error, leaves Product and Version
			// empty, and CheckFirmware then never warns.
			try
			{
				// The hex file is looked up next to this assembly, not in the working directory.
				string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				using (MScanSRecHexFile test = new MScanSRecHexFile())
				{
					m_firmwareCMInstallation = string.Empty;
					string hexFile = Path.Combine(path, firmwareFileName);

					OpenHexFile(hexFile, test, out m_product, out m_firmwareCMInstallation);
				}
			}
			catch
			{
				m_product = string.Empty;
				m_firmwareCMInstallation = string.Empty;
			}
		}

		/// <summary>
		/// If the corresponding pump reports a older version as the one that is a part of the Chromelon installation
		/// </summary>
		/// <param name="deviceFirmware">Device Firware reported by the Pump</param>
		/// <param name="auditDevice">Audit Device</param>
		public void CheckFirmware(string deviceFirmware, IDevice auditDevice)
		{
			// Parse failures are swallowed on purpose, so a pump reporting an odd version string
			// never stops communication.
			try
			{
				Version preInstalledDeviceFirmware = new Version(deviceFirmware);
				Version chromeleonFirmware = new Version(m_firmwareCMInstallation);

				// Warns only when the pump's version is strictly lower. Components compare as
				// numbers, not text: "1.2" is older than "1.10", while "1.2" and "1.2.0" are not
				// equal because the shorter version counts as older. A null, empty or malformed
				// string already throws in the Version constructor, so no warning is written.
				if (!string.IsNullOrEmpty(deviceFirmware) &&
					!string.IsNullOrEmpty(m_firmwareCMInstallation) &&
					auditDevice != null &&
					preInstalledDeviceFirmware.CompareTo(chromeleonFirmware) < 0)
				{
					string auditMsg = string.Format(Resources.Warn_FirmwareVersionObsolete_F, deviceFirmware, m_firmwareCMInstallation);

					auditDevice.AuditMessage(AuditLevel.Warning, auditMsg);
				}
			}
			catch
			{
				//Do nothing if version reported from firmware cannot be parsed.
			}
		}

		private void OpenHexFile(String filename, MScanSRecHexFile srec, out string product, out string version)
		{
			srec.rewind(filename);
			product = "";
			version = "";

			// read out data
			bool bFirst = srec.ScanFirstTag();
			if (bFirst)
			{
				String tag = "";
				String value = "";

				// If a tag appears more than once, the last value wins. Tags other than Product
				// and Version are ignored.
				while (srec.ScanNextTag(ref tag, ref value))
				{
					if ("Product" == tag)
						product = value;
					if ("Version" == tag)
						version = value;
				}
			}
		}
	}
}
