using System;
using System.Xml;
using System.Globalization;

namespace Mivotor.CoronaVeo
{
    /// <summary>
    /// The driver's configuration (part 056's Corona_Configuration, adapted to the Veo models): answers are
    /// read from the configuration XML by XPath. IsCoronaVeoRS caches its answer in a nullable field, where
    /// null means not yet read.
    /// </summary>
    class Corona_Configuration
    {
        string m_configuration;
        bool? m_isCoronaVeoRS;

        internal Corona_Configuration(string xml)
        {
            SetXML(xml);
        }

        /// <summary>
        /// Clears the cached model before storing the new XML.
        /// </summary>
        void SetXML(string xml)
        {
            m_isCoronaVeoRS = null;
            m_configuration = xml;
        }

        internal string XML
        {
            get { return m_configuration; }
            set { SetXML(value); }
        }

        internal string DeviceName(string selector)
        {
            System.Xml.XmlDocument document = new XmlDocument();
            document.LoadXml(XML);

            // The selector is inserted into the XPath as-is and matched against any element's id
            // attribute, so it must not contain a double quote.
            XmlNode node = document.SelectSingleNode("//*[@id=\"" + selector + "\"]/Name");
            return node.InnerText;
        }

        internal string SignalUnit(string selector, string defaultUnit)
        {
            // Not all selectors may have a unit, e.g. FluidRecycleValve
            // Therefore we return a default unit if the selector has no unit.

            System.Xml.XmlDocument document = new XmlDocument();
            document.LoadXml(XML);

            XmlNode node = document.SelectSingleNode("//*[@id=\"" + selector + "\"]/Unit");
            if (node == null)
            {
                return defaultUnit;
            }
            return node.InnerText;
        }

        internal double SignalFactor(string selector)
        {
            // Not all selectors need a factor.
            // Therefore we return a default factor of 1.0 if the selector has no factor.

            System.Xml.XmlDocument document = new XmlDocument();
            document.LoadXml(XML);

            XmlNode node = document.SelectSingleNode("//*[@id=\"" + selector + "\"]/Factor");
            if (node == null)
            {
                return 1.0;
            }
            // Parsed with the invariant culture, so "0.5" reads as one half even on systems that
            // use a comma as the decimal separator.
            return double.Parse(node.InnerText, CultureInfo.InvariantCulture);
        }

        internal bool IsDeviceEnabled(string selector)
        {
            System.Xml.XmlDocument document = new XmlDocument();
            document.LoadXml(XML);

            XmlNode node = document.SelectSingleNode("//*[@id=\"" + selector + "\"]/Enabled");
            // Only the exact text "True" counts as enabled. "true" or "1" are read as disabled.
            return node.InnerText == "True";
        }

        /// <summary>
        /// The detector type names are those hardware browsing reports (EnumMotDevices.DevQueryRead).
        /// </summary>
        internal bool IsCoronaVeoRS()
        {
            if (m_isCoronaVeoRS != null)
                return m_isCoronaVeoRS.Value;
            XmlDocument document = new XmlDocument();
            document.LoadXml(XML);

            XmlNode node = document.SelectSingleNode("Configuration/Driver/Detector/Type");
            m_isCoronaVeoRS = (node != null && node.InnerText == "Corona Veo RS");

            return m_isCoronaVeoRS.Value;
        }

        /// <summary>
        /// Every detector that is not the RS model is the SD model, as in hardware browsing.
        /// </summary>
        internal bool IsCoronaVeoSD()
        {
            return !IsCoronaVeoRS();
        }

        internal string UsbIndex
        {
            get
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(XML);

                XmlNode node = document.SelectSingleNode("Configuration/Driver/General/Connection/Address");
                string index = node == null ? null : node.InnerText;
                return index;
            }
        }

        internal string UsbSerialNumber
        {
            get
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(XML);

                XmlNode node = document.SelectSingleNode("Configuration/Driver/General/Connection/SerialNumber");
                return node.InnerText;
            }
        }

        internal bool NeedsEmulator
        {
            get
            {
                // An empty or missing connection address always means the emulator is used,
                // whatever the virtual mode state says.
                if (string.IsNullOrEmpty(UsbIndex))
                    return true;

                XmlDocument document = new XmlDocument();
                document.LoadXml(XML);

                XmlNode node = document.SelectSingleNode("Configuration/Driver/General/VirtualMode/State");
                // The emulator is used only when the state is exactly "read", compared
                // case-sensitively. Any other text means real hardware.
                bool vmState = (node.InnerText == "read");
                return vmState;
            }
        }

        internal string DemoFilePath(string demoFileName)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(XML);

            XmlNode node = document.SelectSingleNode("Configuration/Driver/General/VirtualMode/FileName");
            string demoFilePath = "";
            // An empty string is returned whenever the configuration names no demo file. This
            // holds even when demoFileName is given, so the argument only replaces a configured
            // name and never stands in for a missing one.
            if (node != null && !string.IsNullOrEmpty(node.InnerText))
            {
                // The path is resolved against the directory of this assembly, not the working
                // directory. For example, with FileName "demo.dat" and the assembly in C:\App, the
                // result is C:\App\demo.dat.
                string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                if (string.IsNullOrEmpty(demoFileName))
                {
                    demoFilePath = System.IO.Path.Combine(path, node.InnerText);
                }
                else
                {
                    demoFilePath = System.IO.Path.Combine(path, demoFileName);
                }
            }
            return demoFilePath;
        }
    }
}
