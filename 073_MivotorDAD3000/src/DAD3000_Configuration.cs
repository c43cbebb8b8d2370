/*
 * Answers driver settings by running XPath lookups over a configuration XML string, and reads a
 * feature bit from the Windows registry. The XML is reparsed on every call. Only the RS, DAC
 * board, lamp and debug-info flags are cached, in nullable fields that SetXML clears. RegKey
 * depends on UsbAddress and NeedsEmulator, and Allows100Hz depends on RegKey and RegValue.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using Microsoft.Win32;

namespace Mivotor.DAD3000 
{
   // This class only contains the configuration xml
   // Driver specific xml properties should be added here
   // E.g. NeedsEmulator or IsRS

   internal class DAD3000_Configuration
   {
      #region Public Constructors

      internal DAD3000_Configuration(string xml)
      {
         SetXML(xml);
      }

      #endregion

      #region Private Fields

      /// <summary>
      /// The raw XML text; every lookup loads a fresh XmlDocument from it.
      /// </summary>
      private string m_configuration;

      /// <summary>
      /// A null here means the flag is not yet read; the first query stores the answer and later
      /// calls reuse it until the XML is replaced.
      /// </summary>
      private bool? m_isRS;
      private bool? m_isDACBoardConfigured;
      private bool? m_isVISLampConfigured;
      private bool? m_isUVLampConfigured;
      private bool? m_isAdditionalDebugInfoConfigured;

      #endregion

      /// <summary>
      /// Clearing the caches before storing the new text stops flags read from the previous XML
      /// from outliving it.
      /// </summary>
      private void SetXML(string xml)
      {
         m_isRS = null;
         m_isDACBoardConfigured = null;
         m_isVISLampConfigured = null;
         m_isUVLampConfigured = null;
         m_isAdditionalDebugInfoConfigured = null;

         m_configuration = xml;
      }

      internal string XML
      {
         get { return m_configuration; }
         set { SetXML(value); }
      }

      /// <summary>
      /// The selector is spliced between double quotes in the XPath, so it must not contain a
      /// double quote. If no Name element matches, node is null and reading InnerText throws.
      /// </summary>
      internal string DeviceName(string selector)
      {
         XmlDocument doc = new XmlDocument();
         doc.LoadXml(XML);
         XmlNode node = doc.SelectSingleNode("//*[@id=\"" + selector + "\"]/Name");

         return node.InnerText;
      }

      internal string SignalUnit(string selector, string defaultUnit)
      {
         XmlDocument doc = new XmlDocument();
         doc.LoadXml(XML);
         XmlNode node = doc.SelectSingleNode("//*[@id=\"" + selector + "\"]/Unit");

         if ( node == null )
         {
            return defaultUnit;
         }

         return node.InnerText;
      }

      /// <summary>
      /// A missing Factor element gives 1. Invariant culture makes "0.5" parse as one half whatever
      /// the machine locale.
      /// </summary>
      internal double SignalFactor(string selector)
      {
         XmlDocument doc = new XmlDocument();
         doc.LoadXml(XML);
         XmlNode node = doc.SelectSingleNode("//*[@id=\"" + selector + "\"]/Factor");

         if (node == null)
         {
            return 1;
         }

         return double.Parse(node.InnerText, CultureInfo.InvariantCulture);
      }

      internal bool IsDeviceEnabled(string selector)
      {
         XmlDocument doc = new XmlDocument();
         doc.LoadXml(XML);
         XmlNode node = doc.SelectSingleNode("//*[@id=\"" + selector + "\"]/Enabled");

         // The match is exact and case-sensitive: "True" enables the device, while "true" or a
         // missing element gives false.
         return (node != null) && (node.InnerText == "True");
      }

      internal bool IsRS()
      {
         if (m_isRS.HasValue)
         {
            return m_isRS.Value;
         }

         XmlDocument doc = new XmlDocument();
         doc.LoadXml(XML);
         XmlNode node = doc.SelectSingleNode("Configuration/Driver/Detector/Type");

         // Only the exact type "DAD-3000RS" counts as RS. The Type element must exist, or
         // InnerText throws before anything is cached.
         m_isRS = (node.InnerText == "DAD-3000RS");
         return m_isRS.Value;
      }

      #region Public Properties

      internal bool Allows100Hz()
      {
         try
         {
            // A missing value yields the default 0. A missing key makes GetValue return null, and
            // the cast then throws into the empty catch, so false is returned. Bit 0 decides: 3
            // gives 3 & 1 = 1 (true), 2 gives 0 (false).
            Int32 regform = (Int32)Registry.GetValue(this.RegKey(), this.RegValue(), 0);
            if ( (regform & 0x01) == 1 )
            {
               return true;
            }
         }
         catch
         {
         }

         return false;
      }

      internal string RegKey()
      {
         string address = this.UsbAddress;
         // In emulator mode the registry subkey is the fixed name "DAD-Demo" rather than the
         // configured address.
         if (this.NeedsEmulator)
         {
            address = "DAD-Demo";
         }
         return "HKEY_LOCAL_MACHINE\\Software\\Mivotor\\Chromeleon\\Drivers\\" + address;
      }

      internal string RegValue()
      {
         return "FeatureCapabilities";
      }      

      internal bool IsDACBoardConfigured()
      {
         if (m_isDACBoardConfigured.HasValue)
         {
            return m_isDACBoardConfigured.Value;
         }

         XmlDocument doc = new XmlDocument();
         doc.LoadXml(XML);
         XmlNode node = doc.SelectSingleNode("Configuration/Driver/Detector/DACBoard");

         // As with the other cached flags, the element must exist, and only the exact text "True"
         // yields true.
         m_isDACBoardConfigured = (node.InnerText == "True");
         return m_isDACBoardConfigured.Value;
      }

      internal bool IsVISLampConfigured()
      {
         if (m_isVISLampConfigured.HasValue)
         {
            return m_isVISLampConfigured.Value;
         }

         XmlDocument doc = new XmlDocument();
         doc.LoadXml(XML);
         XmlNode node = doc.SelectSingleNode("Configuration/Driver/Detector/VISLamp");

         m_isVISLampConfigured = (node.InnerText == "True");
         return m_isVISLampConfigured.Value;
      }

      internal bool IsUVLampConfigured()
      {
         if (m_isUVLampConfigured.HasValue)
         {
            return m_isUVLampConfigured.Value;
         }

         XmlDocument doc = new XmlDocument();
         doc.LoadXml(XML);
         XmlNode node = doc.SelectSingleNode("Configuration/Driver/Detector/UVLamp");

         m_isUVLampConfigured = (node.InnerText == "True");
         return m_isUVLampConfigured.Value;
      }

      internal bool IsAdditionalDebugInfoConfigured()
      {
         if (m_isAdditionalDebugInfoConfigured.HasValue)
         {
            return m_isAdditionalDebugInfoConfigured.Value;
         }

         XmlDocument doc = new XmlDocument();
         doc.LoadXml(XML);
         XmlNode node = doc.SelectSingleNode("Configuration/Driver/Detector/AdditionalDebugInfo");

         m_isAdditionalDebugInfoConfigured = (node.InnerText == "True");
         return m_isAdditionalDebugInfoConfigured.Value;
      }

      /// <summary>
      /// Unlike the detector flags, this is neither cached nor required: a missing Available
      /// element gives false.
      /// </summary>
      internal bool IsSensorExpansionBoardConfigured()
      {
         XmlDocument doc = new XmlDocument();
         doc.LoadXml(XML);
         XmlNode node = doc.SelectSingleNode("Configuration/Driver/SEBoard/Available");

         if (node == null)
         {
            return false;
         }

         return node.InnerText == "True";
      }

      internal string UsbAddress
      {
         get
         {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(XML);
            XmlNode node = doc.SelectSingleNode("Configuration/Driver/General/Connection/Address");
            // A missing Address element gives null; an empty element gives an empty string.
            return node == null ? null : node.InnerText;
         }
      }

      internal bool NeedsEmulator
      {
         get 
         {
            // A null or empty address forces emulation without looking at VirtualMode. Otherwise
            // the State element must exist, and only "read" selects the emulator.
            if (String.IsNullOrEmpty(UsbAddress))
            {
               return true;
            }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(XML);
            XmlNode node = doc.SelectSingleNode("Configuration/Driver/General/VirtualMode/State");

            return (node.InnerText == "read");
         }
      }

      /// <summary>
      /// Returns "" unless a non-empty FileName is configured, even when demoFileName is given. A
      /// non-empty demoFileName replaces the configured name, and the result is placed in the
      /// executing assembly's directory: passing "run.dat" gives that directory combined with
      /// "run.dat".
      /// </summary>
      internal string DemoFilePath(string demoFileName)
      {
         XmlDocument doc = new XmlDocument();
         doc.LoadXml(XML);
         XmlNode node = doc.SelectSingleNode("Configuration/Driver/General/VirtualMode/FileName");

         string path = "";
         if ((node != null) && (!String.IsNullOrEmpty(node.InnerText)))
         {
            string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (String.IsNullOrEmpty(demoFileName))
            {
               path = Path.Combine(dir, node.InnerText);
            }
            else
            {
               path = Path.Combine(dir, demoFileName);
            }
         }

         return path;
      }
      #endregion
   }
}
