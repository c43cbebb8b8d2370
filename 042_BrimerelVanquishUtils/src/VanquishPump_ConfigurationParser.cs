/*
 * Reads pump-specific settings from the XML configuration held in the base class's m_xmlDoc,
 * mostly through XPath paths under Configuration/Driver/Device[@name=...] and through base helpers
 * such as DeviceParameter, LimitParameter and ChannelAttribute. Several values build on one
 * another: PumpLine parses the pressure limit from GetPressMaxBar, and GetPressMaxBar chooses its
 * device node from PumpDriverType. Many lookups fall back to a default or to an Unknown enum value
 * when a node is missing or cannot be parsed. NumberOfSolvents, ChannelType and ColumnEnabled
 * convert without a fallback, so missing or malformed values surface as exceptions. Among these
 * members, only GetPurgePortNode changes the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Brimerel.Vanquish.Utils
{
	public class VanquishPump_ConfigurationParser : ConfigurationParser
	{
		public VanquishPump_ConfigurationParser(string configuration)
			: base(configuration)
		{
		}

		public XmlNode SolventNumberNode(string desiredDevice)
		{
			string desiredNode = string.Format("Configuration/Driver/Device[@name=\"{0}\"]/Solvents/Number", desiredDevice);
			return m_xmlDoc.SelectSingleNode(desiredNode);
		}

		public bool IsNanoFlowDevice(string deviceName)
		{
			// The attribute counts only when Convert.ToBoolean accepts it, which means "true" or
			// "false" in any letter case; any other text, or a missing attribute, gives false.
			string isNano = DeviceAttribute(deviceName, "nano");
			bool isNanoFlowDevice;
			if (!String.IsNullOrEmpty(isNano))
			{
				try
				{
					isNanoFlowDevice = Convert.ToBoolean(isNano);
				}
				catch
				{
					isNanoFlowDevice = false;
				}
			}
			else
			{
				return false;
			}

			return isNanoFlowDevice;
		}

		public int NumberOfSolvents(string desiredDevice)
		{
			// SolventNumberNode returns null when the device has no Solvents/Number node, and
			// reading InnerText then throws; non-numeric text throws FormatException.
			return Convert.ToInt32(SolventNumberNode(desiredDevice).InnerText);
		}

		public override int NumberOfChannels(string deviceType)
		{
			// Channels of the base type are summed with those of its H, FC, SERVICE, H_SERVICE and
			// FR_SERVICE variants. For example, 2 "Pressure" nodes plus 1 "PressureH" node give 3.
			// Null lists add nothing.
			XmlNodeList channelList = GetChannelNodeList(deviceType);
			XmlNodeList channelListH = GetChannelNodeList(deviceType + "H");
			XmlNodeList channelListFC = GetChannelNodeList(deviceType + "FC");
			XmlNodeList channelListSERVICE = GetChannelNodeList(deviceType + "SERVICE");
			XmlNodeList channelListH_SERVICE = GetChannelNodeList(deviceType + "H_SERVICE");
			XmlNodeList channelListFR_SERVICE = GetChannelNodeList(deviceType + "FR_SERVICE");

			int nChannels = 0;
			if (channelList != null) nChannels += channelList.Count;
			if (channelListH != null) nChannels += channelListH.Count;
			if (channelListFC != null) nChannels += channelListFC.Count;
			if (channelListSERVICE != null) nChannels += channelListSERVICE.Count;
			if (channelListH_SERVICE != null) nChannels += channelListH_SERVICE.Count;
			if(channelListFR_SERVICE != null) nChannels += channelListFR_SERVICE.Count;

			return nChannels;
		}

		public override int NumberOfDebugChannels
		{
			get
			{
				// The debug count is the sum of the DEBUG, OVEN, SERVICE, H_SERVICE and FR_SERVICE
				// channel lists, each skipped when null.
				XmlNodeList channelList = GetChannelNodeList("DEBUG");
				XmlNodeList channelStatusList = GetChannelNodeList("OVEN");
				XmlNodeList channelListSERVICE = GetChannelNodeList("SERVICE");
				XmlNodeList channelListH_SERVICE = GetChannelNodeList("H_SERVICE");
				XmlNodeList channelListFR_SERVICE = GetChannelNodeList("FR_SERVICE");

				int nChannels = 0;
				if (channelList != null) nChannels += channelList.Count;
				if (channelStatusList != null) nChannels += channelStatusList.Count;
				if (channelListSERVICE != null) nChannels += channelListSERVICE.Count;
				if (channelListH_SERVICE != null) nChannels += channelListH_SERVICE.Count;
				if (channelListFR_SERVICE != null) nChannels += channelListFR_SERVICE.Count;

				return nChannels;
			}
		}

		public VPUMP_DriverTypes PumpDriverType
		{
			get
			{
				// Only the first dash is removed, so "Vanquish-DGP" becomes "VanquishDGP" before
				// the case-sensitive Enum.Parse. Any name the enum rejects falls back to Unknown.
				string type = DeviceParameter("MainDevice", "Type", "Unknown");
				int indexOfDash = type.IndexOf('-');
				if (indexOfDash >= 0)
				{
					type = type.Remove(indexOfDash, 1);
				}
				try
				{
					return (VPUMP_DriverTypes) Enum.Parse(typeof(VPUMP_DriverTypes), type);
				}
				catch
				{
				}
				return VPUMP_DriverTypes.Unknown;
			}
		}

		public VPUMP_ModelIDs PumpModelID
		{
			get
			{
				// Unlike PumpDriverType, every dash is removed here, so "A-B-C" becomes "ABC"
				// before matching.
				string subtype = DeviceParameter("MainDevice", "Subtype", "Unknown");
				int indexOfDash = subtype.IndexOf('-');
				while (indexOfDash >= 0)
				{
					subtype = subtype.Remove(indexOfDash, 1);
					indexOfDash = subtype.IndexOf('-');
				}
				try
				{
					return (VPUMP_ModelIDs) Enum.Parse(typeof(VPUMP_ModelIDs), subtype);
				}
				catch
				{
				}
				return VPUMP_ModelIDs.Unknown;
			}
		}

		public VPUMP_Line PumpLine
		{
			get
			{
				// The limit is parsed with the invariant culture and read in bar. Below 1000 gives
				// Core, 1000 up to below 1250 gives Flex, and 1250 or more gives Horizon. For
				// example, 1034.214, the default passed to LimitParameter, maps to Flex. Text that
				// does not parse gives Unknown.
				double max;
				if (Double.TryParse(GetPressMaxBar(), System.Globalization.NumberStyles.Float,
					System.Globalization.CultureInfo.InvariantCulture,
					out max))
				{
					if (max < 1000)
					{
						return VPUMP_Line.Core;
					}
					if (max < 1250)
					{
						return VPUMP_Line.Flex;
					}

					return VPUMP_Line.Horizon;
				}

				return VPUMP_Line.Unknown;
			}
		}

		public string GetPressMaxBar()
		{
			// The VanquishDGP driver type keeps its pressure limit under device "Pump1"; every
			// other type uses "Pump".
			return LimitParameter(PumpDriverType == VPUMP_DriverTypes.VanquishDGP ? "Pump1": "Pump", "Pressure", "RangeMaximum", "1034.214");
		}

		public bool HasCurve(string desiredDevice)
		{
			return IntDeviceParameter(desiredDevice, "HasCurve", 0) == 1;
		}

		public double MaxPurge(string desiredDevice)
		{
			return DoubleDeviceParameter(desiredDevice, "MaxPurgeFlow", 5);
		}
		public bool IsInDoubleFlowMode
		{
			get
			{
				return false;
			}
		}
		public string SolventName(string desiredDevice, int solventIdx)
		{
			// The solvent index picks a letter node: 0 gives A, 1 gives B, 2 gives C. A missing
			// node yields an empty string.
			char suffixc = (char)((int)'A' + solventIdx);
			string param = string.Format("Configuration/Driver/Device[@name=\"" + desiredDevice + "\"]/Solvents/{0}", suffixc);
			XmlNode block = m_xmlDoc.SelectSingleNode(param);
			if (block == null)
				return string.Empty;
			return block.InnerText;
		}

		public string RegKey()
		{
            string key = USBAddress;
            // In demo mode a fixed simulation key replaces the USB address in the registry path.
            if (IsDemoMode)
                key = "VPUMP-Simulation";

			return "HKEY_LOCAL_MACHINE\\Software\\Mivotor\\Chromeleon\\Drivers\\" + key;
		}
		
		public string RegValueDegasserType()
		{
			return "DegasserType";
		}

		public string ChannelAttachedFlowInternalName(string channelName)
		{
			return ChannelAttribute(channelName, "internallink");
		}
		public int ChannelAttachedFlowUnit(string channelName)
		{
			string unit = ChannelAttribute(channelName, "attachedTo");
			if (!String.IsNullOrEmpty(unit))
			{
				// Only the exact text "1" (ordinal comparison) yields 1; any other text or a
				// missing attribute yields 0.
				if (string.Compare(unit, "1", StringComparison.Ordinal) != 0)
					return 0;
				return 1;
			}
			return 0;
		}

		public VPUMP_ChannelTypes ChannelType(string channelName)
		{
			string strType = ChannelParameter(channelName, "Type", "Pressure");
			// A missing Type defaults to "Pressure"; a name that VPUMP_ChannelTypes does not
			// define makes Enum.Parse throw.
			return (VPUMP_ChannelTypes)Enum.Parse(typeof(VPUMP_ChannelTypes), strType);
		}

		public string ColumnParameter(string columnName, string desiredParameter, string defaultValue)
		{
			// Column settings live under a Columns/Column path passed to the base
			// ConfigurationParameter, not under the Driver/Device path used elsewhere.
			string desiredNode = string.Format("Columns/Column[@name=\"{0}\"]", columnName);
			return ConfigurationParameter(desiredNode, desiredParameter, defaultValue);
		}

		public bool ColumnEnabled(string columnName)
		{
			string enabled = ColumnParameter(columnName, "Enabled", "false");
			// bool.Parse throws FormatException for anything other than true or false in any
			// letter case.
			return bool.Parse(enabled);
		}

		public string ColumnName(string columnName)
		{
			// The column's key also serves as its display name when no Name parameter exists.
			return ColumnParameter(columnName, "Name", columnName);
		}

		public XmlNode GetDeviceSolventsNode(string device)
		{
			string node = string.Format("Configuration/Driver/Device[@name=\"{0}\"]/Solvents", device);
			return m_xmlDoc == null ? null : m_xmlDoc.SelectSingleNode(node);
		}

		/// <summary>
		/// Returns the configuration node of the device's purge port or null if none is available.
		/// If the purge port node does not exist in the configuration but a MaxPurgeFlow node does,
		/// then a new purge port node is added after the MaxPurgeFlow node and returned.
		/// </summary>
		/// <param name="device">The device for which the purge port configuration node is queried or created respectively</param>
		/// <returns>Returns the configuration node of the device's purge port or null if none is available</returns>
		public XmlNode GetPurgePortNode(string device)
		{
			if (m_xmlDoc != null)
			{
				string node = string.Format(
					"Configuration/Driver/Device[@name=\"{0}\"]/Parameter[@name=\"PurgePort\"]", device);
				XmlNode purgePortNode = m_xmlDoc.SelectSingleNode(node);
				// A PurgePort parameter is created only when the device has a MaxPurgeFlow
				// parameter to insert it after. The new element carries only its name attribute.
				// Because it goes into the live document, later calls find it and do not create a
				// second one.
				if (purgePortNode == null)
				{
					string deviceName = string.Format("Configuration/Driver/Device[@name=\"{0}\"]", device);
					XmlNode deviceNode = m_xmlDoc.SelectSingleNode(deviceName);
					if (deviceNode != null)
					{
						XmlNode purgeFlowNode = deviceNode.SelectSingleNode("Parameter[@name=\"MaxPurgeFlow\"]");
						if (purgeFlowNode != null)
						{
							XmlElement element = m_xmlDoc.CreateElement("Parameter", String.Empty);
							XmlAttribute nameAttrib = m_xmlDoc.CreateAttribute("name", String.Empty);
							nameAttrib.InnerText = "PurgePort";
							element.Attributes.Append(nameAttrib);
							deviceNode.InsertAfter(element, purgeFlowNode);
							purgePortNode = element;
						}
					}
				}

				return purgePortNode;
			}

			return null;
		}
	}
}
