/*
 * Defines an XML-serializable object model for an FLD-3000 detector driver configuration, together
 * with small message and result types, and a static helper that turns any of them into XML and
 * back. The configuration tree runs from FLD3000Configuration to Driver and then to Connection,
 * VirtualMode, Detector, the Signals array, Signal3D and DebugOption, and each configuration node
 * keeps any XML it does not recognise. GetDefaultConfiguration builds a complete tree at the
 * current version. UpdateConfiguration takes a deserialized older tree and upgrades it one version
 * at a time, filling in only the fields each step introduced from those defaults. DetectorTypeMap
 * turns detector types into a fixed name or a resource text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using System.IO;


namespace Mivotor.FLD3000.ConfigHelper
{
    /// <summary>
    /// The root element must be named Configuration rather than the class name, so
    /// Deserialize&lt;FLD3000Configuration&gt; only accepts documents with that root.
    /// </summary>
    [XmlRoot("Configuration")]
    public class FLD3000Configuration
    {
        public Driver Driver { get; set; }
        public FLD3000Configuration() { }
        /// <summary>
        /// During deserialization, attributes and elements that no member matches are collected
        /// here and written back by Serialize. This lets content unknown to this model survive a
        /// load and save round trip. The same pair appears on every configuration node below.
        /// </summary>
        [XmlAnyAttribute]
        public XmlAttribute[] XAttributes;
        [XmlAnyElement]
        public XmlElement[] XElements;
    }

    public class Driver
    {
        /// <summary>
        /// Written as the configversion attribute of the Driver element. A document without it
        /// deserializes to 0, which UpdateConfiguration leaves unchanged.
        /// </summary>
        [XmlAttribute("configversion")]
        public int ConfigVersion { get; set; }

        [XmlAttribute("baseversion")]
        public int BaseVersion { get; set; }

        public Connection Connection { get; set; }
        public VirtualMode VirtualMode { get; set; }

        /// <summary>
        /// Although this is a public field, XmlSerializer still handles it: it writes a Signals
        /// element with one Signal child per entry and omits the element when the array is null.
        /// </summary>
        public Signal[] Signals;
        public Detector Detector { get; set; }
        /// <summary>
        /// Kept apart from the Signals array. Configurations below version 6 lack it until
        /// UpdateConfiguration creates it in the VERSION_5 step.
        /// </summary>
        public Signal Signal3D;
        public DebugOption DebugOption { get; set; }

        [XmlAnyAttribute]
        public XmlAttribute[] XAttributes;
        [XmlAnyElement]
        public XmlElement[] XElements;
    }

    public class Connection
    {
        /// <summary>
        /// The XML element name is taken from the property name as spelled here, so renaming the
        /// property changes the element name and stops existing files from filling it.
        /// </summary>
        public string Adress { get; set; }
        public string Product { get; set; }

        [XmlAnyAttribute]
        public XmlAttribute[] XAttributes;
        [XmlAnyElement]
        public XmlElement[] XElements;
    }

    public class VirtualMode
    {
        /// <summary>
        /// Serialized by member name. When the element is missing, the value stays OFF because OFF
        /// is the zero member.
        /// </summary>
        public VirtualState State { get; set; }
        public string FileName { get; set; }

        [XmlAnyAttribute]
        public XmlAttribute[] XAttributes;
        [XmlAnyElement]
        public XmlElement[] XElements;
    }

    public class Detector
    {
        public DetectorType Type { get; set; }
        public string Name { get; set; }
        public bool Provides2ndPMT { get; set; }
        public bool ProvidesDACBoard { get; set; }
        public int FeatureCapabilities { get; set; }
        public string FirmwareVersion { get; set; }

        [XmlAnyAttribute]
        public XmlAttribute[] XAttributes;
        [XmlAnyElement]
        public XmlElement[] XElements;
    }
            
    public class Signal
    {
        /// <summary>
        /// Written as an attribute. A combined flags value is written as space-separated names, for
        /// example "FLD3100 FLD3400RS".
        /// </summary>
        [XmlAttribute]
        public DetectorType SupportedType { get; set; }
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public string Unit { get; set; }
        public double Factor { get; set; }
        [XmlAnyAttribute]
        public XmlAttribute[] XAttributes;
        [XmlAnyElement]
        public XmlElement[] XElements;
    }

    public class DebugOption
    {
        public bool DumpCommunication { get; set; }
        public bool DumpAcquisitionData { get; set; }
        public bool DumpSpectrumData { get; set; }
        public bool KeepDumpFiles { get; set; }
        public bool ProvideSpectrumReference { get; set; }
        public bool ProvideSignalReference { get; set; }
        public double FFT_FiltPos { get; set; }
        public double FFT_FiltFWHM { get; set; }
        public long FFT_NIteration { get; set; }
        public string DumpDirectory { get; set; }

        [XmlAnyAttribute]
        public XmlAttribute[] XAttributes;
        [XmlAnyElement]
        public XmlElement[] XElements;
    }

    public enum RequestType
    {
        GetVirtualModeFiles,
        GetModuleAddress,
        GetFirmwareFiles,
        DownloadFirmware,
        GetHardwareConfiguration
    }

    public enum VirtualState
    {
        OFF,
        READ,
        WRITE
    }

    /// <summary>
    /// Marked as flags so that one signal can declare support for several detectors. For example,
    /// FLD3100 | FLD3400RS equals 0x03, and None (0) means no detector.
    /// </summary>
    [Flags]
    public enum DetectorType
    {
        None = 0x00,
        FLD3100 = 0x01,
        FLD3400RS = 0x02
    }

    /// <summary>
    /// Maps each single detector type to two strings: index 0 is a fixed hyphenated product name
    /// and index 1 is a text read from the project resources.
    /// </summary>
    public static class DetectorTypeMap
    {
        /// <summary>
        /// Filled once by the static constructor and only read afterwards.
        /// </summary>
        static Dictionary<DetectorType, string[]> m_map;
        static DetectorTypeMap()
        {
            m_map = new Dictionary<DetectorType, string[]>();
            m_map.Add(DetectorType.FLD3100, new string[]{"FLD-3100", Properties.Resources.FLD3100});
            m_map.Add(DetectorType.FLD3400RS, new string[] { "FLD-3400RS", Properties.Resources.FLD3400RS });
        }

        [Conditional("DEBUG")]
        static void CheckListComplete()
        {
            Array allItems = Enum.GetValues(typeof(DetectorType));

            foreach (DetectorType item in allItems)
            {
                if( item != DetectorType.None)
                    m_map.ContainsKey(item);
            }
        }

        private static string GetString(DetectorType type, int index)
        {   
            // Only single types have entries. None or a combination falls back to the enum's
            // ToString, so 0x03 gives "FLD3100, FLD3400RS" and None gives "None".
            if (m_map.ContainsKey(type))
            {
                return m_map[type][index];
            }
 
            return type.ToString();
        }

        /// <summary>
        /// Returns entry 0, the fixed hyphenated name, for a mapped type.
        /// </summary>
        public static string GetPropertyString(DetectorType type)
        {
            return GetString(type, 0);
        }

        /// <summary>
        /// Returns entry 1, the resource text, for a mapped type.
        /// </summary>
        public static string GetFriendlyString(DetectorType type)
        {
            return GetString(type, 1);
        }
    }

    /// <summary>
    /// Without a name, the root element is named after the class.
    /// </summary>
    [XmlRoot]
    public class Request
    {
        public RequestType Type { get; set; }
        public string Argument { get; set; }
    }

    [XmlRoot]
    public class VirtualModeFiles
    {
        public List<string> FileNames;
    }

    [XmlRoot]
    public class HardwareList
    {
        public List<Hardware> Devices;
    }

    public class Hardware
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor. The fields start empty instead of
        /// null, so a default instance already has an address that Equals can compare.
        /// </summary>
        public Hardware()
        {
            m_Address = string.Empty;
            m_Ethernet = string.Empty;
            m_SerialNumber = string.Empty;
            m_ServerName = string.Empty;
        }

        public Hardware(string address, string ethernet, string serialNumber, string serverName)
        {
            m_Address = address;
            m_Ethernet = ethernet;
            m_SerialNumber = serialNumber;
            m_ServerName = serverName;
        }

        string m_Address;
        public string Address
        {
            get { return m_Address; }
            set { m_Address = value; }
        }

        string m_SerialNumber;
        public string SerialNumber
        {
            get { return m_SerialNumber; }
            set { m_SerialNumber = value; }
        }

        string m_ServerName;
        public string ServerName
        {
            get { return m_ServerName; }
            set { m_ServerName = value; }
        }

        string m_Ethernet;
        public string Ethernet
        {
            get { return m_Ethernet; }
            set { m_Ethernet = value; }
        }
        /// <summary>
        /// Two instances are equal when their addresses compare equal under the current culture.
        /// Serial number, Ethernet and server name are ignored, so list lookups such as Contains or
        /// Remove match by address alone.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool ret = false;
            Hardware item = obj as Hardware;
            if (item == null)
            {
                return false;
            }

            if (Address.CompareTo(item.Address) == 0)
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Hashes with the same current-culture comparer that CompareTo uses, so equal addresses
        /// always give equal hashes, as dictionary and hash-set keys require. A null address hashes
        /// to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return m_Address == null ? 0 : StringComparer.CurrentCulture.GetHashCode(m_Address);
        }
    }
    [XmlRoot]
    public class FirmwareList
    {
        public List<FirmwareFile> Firmwares;
        public string CurrentFirmwareVersion { get; set; }
    }
    public class FirmwareFile
    {
        public FirmwareFile()
        {
            m_Name = string.Empty;
            m_Version = string.Empty;
        }

        public FirmwareFile(string name, string version)
        {
            m_Name = name;
            m_Version = version;
        }

        string m_Name;
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        string m_Version;
        public string Version
        {
            get { return m_Version; }
            set { m_Version = value; }
        }
    }
    [XmlRoot]
    public class FimwareDownloadResult
    {
        public bool DownloadStarted { get; set; }
    }

    [XmlRoot]
    public class ReadHardwareConfigurationResult
    {
        /// <summary>
        /// A result that is built without setting anything reports no detector, no second PMT, no
        /// DAC, zero capabilities and a null firmware version.
        /// </summary>
        DetectorType m_detectorType = DetectorType.None;

        public DetectorType DetectorType
        {
            get { return m_detectorType; }
            set { m_detectorType = value; }
        }
        bool m_pmt2Available = false;

        public bool Pmt2Available
        {
            get { return m_pmt2Available; }
            set { m_pmt2Available = value; }
        }
        bool m_dacAvailable = false;

        public bool DacAvailable
        {
            get { return m_dacAvailable; }
            set { m_dacAvailable = value; }
        }
        int m_featureCapabilities = 0;

        public int FeatureCapabilities
        {
            get { return m_featureCapabilities; }
            set { m_featureCapabilities = value; }
        }
        string m_firmwareVersion;

        public string FirmwareVersion
        {
            get { return m_firmwareVersion; }
            set { m_firmwareVersion = value; }
        }
    }


    /// <summary>
    /// Each member is a distinct single bit, so several can be ORed into one int such as
    /// Detector.FeatureCapabilities and tested with bitwise AND. For example, 0x05 is SD_100Hz plus
    /// SCAN_3D. The enum is not marked as flags, so ToString on a combination gives the number.
    /// </summary>
    public enum FeatureCapabilitiesFlags
    {
        FEATURE_SD_100Hz = 0x00000001,
        FEATURE_RS_200Hz = 0x00000002,
        FEATURE_SCAN_3D = 0x00000004,
        FEATURE_CHL_PARAMS = 0x00000008,
        FEATURE_AUTORANGE_RESTORE = 0x00000020,
        FEATURE_CHANNEL_NAMES = 0x00000040
    }    

    public static class XmlSerializerDeserializer
        {
            /// <summary>
            /// Reads one whole document whose root must match TConfig's root element. Malformed XML
            /// or a wrong root makes XmlSerializer throw InvalidOperationException.
            /// </summary>
            public static TConfig Deserialize<TConfig>(Stream stream) where TConfig : class
            {
                XmlSerializer ser = new XmlSerializer(typeof(TConfig));
                return ser.Deserialize(stream) as TConfig;
            }
        
            /// <summary>
            /// Same as the stream overload, but reads from the given string through a StringReader.
            /// </summary>
            public static TConfig Deserialize<TConfig>(string input) where TConfig : class
            {
                XmlSerializer ser = new XmlSerializer(typeof(TConfig));
                TextReader tr = new StringReader(input);
                return ser.Deserialize(tr) as TConfig;
            }

            public static string Serialize<TConfig>(TConfig config) where TConfig : class
            {                
                // Mapping the empty prefix to the empty namespace keeps the xsi and xsd namespace
                // declarations off the root element.
                XmlSerializerNamespaces xmlns = new XmlSerializerNamespaces();
                XmlSerializer ser = new XmlSerializer(typeof(TConfig));
                XmlWriterSettings settings = new XmlWriterSettings();
                StringBuilder sb = new StringBuilder();
                xmlns.Add(string.Empty, string.Empty);
                settings.Indent = false;
                // Because the writer targets a StringBuilder, the XML declaration states utf-16
                // encoding, whatever encoding the returned string is later saved in.
                XmlWriter writer = XmlWriter.Create(sb, settings);
                ser.Serialize(writer, config, xmlns);
             
                return sb.ToString();
            }

            /// <summary>
            /// The single source of the current configuration version. Raising it requires a
            /// matching upgrade case in UpdateConfiguration, or older files stop at the last
            /// handled version.
            /// </summary>
            public static int DefaultVersion { get { return VERSION_6; } }

            /// <summary>
            /// Builds new objects on every call, so callers may modify the result freely.
            /// </summary>
            public static FLD3000Configuration GetDefaultConfiguration()
            {
                FLD3000Configuration config = new FLD3000Configuration();
                config.Driver = new Driver();
                config.Driver.ConfigVersion = DefaultVersion;
                config.Driver.BaseVersion = DefaultVersion;

                //////////Connection
                config.Driver.Connection = new Connection();
                config.Driver.Connection.Adress = string.Empty;
                config.Driver.Connection.Product = "FLD-3000";

                //detector
                config.Driver.Detector = new Detector();
                config.Driver.Detector.Name = "FLD";
                config.Driver.Detector.Type = DetectorType.FLD3100;
                config.Driver.Detector.Provides2ndPMT = false;
                config.Driver.Detector.ProvidesDACBoard = false;
                config.Driver.Detector.FeatureCapabilities = 0;
                config.Driver.Detector.FirmwareVersion = string.Empty;

                ////////VirtualMode
                config.Driver.VirtualMode = new VirtualMode();
                config.Driver.VirtualMode.FileName = string.Empty;
                config.Driver.VirtualMode.State = VirtualState.OFF;

                //////////Signals+Signal3D
                CmHelpers.UnitConversion conv = new CmHelpers.UnitConversion();
                // Four emission signals, named Emission_1 to Emission_4 by the loop below.
                config.Driver.Signals = new Signal[4];
                for (int i = 0; i < config.Driver.Signals.Length; i++)
                    config.Driver.Signals[i] = new Signal();

                for (int i = 0; i < config.Driver.Signals.Length; i++)
                {
                    config.Driver.Signals[i].Enabled = true;
                    config.Driver.Signals[i].Factor = 1;
                    config.Driver.Signals[i].Name = "Emission_" + (i + 1).ToString();
                    config.Driver.Signals[i].SupportedType = DetectorType.FLD3400RS;
                    config.Driver.Signals[i].Unit = conv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.puMilliVolt);
                }
                // Only the first emission signal is usable on both detector types; the other three
                // apply to FLD3400RS only.
                config.Driver.Signals[0].SupportedType = DetectorType.FLD3100 | DetectorType.FLD3400RS;

                config.Driver.Signal3D = new Signal();
                config.Driver.Signal3D.Enabled = true;
                config.Driver.Signal3D.Factor = 1;
                config.Driver.Signal3D.Name = "FLField";
                config.Driver.Signal3D.SupportedType = DetectorType.FLD3100 | DetectorType.FLD3400RS;
                config.Driver.Signal3D.Unit = conv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.puMilliVolt);

                //////////DebugOption
                config.Driver.DebugOption = new DebugOption();
                config.Driver.DebugOption.DumpAcquisitionData = false;
                config.Driver.DebugOption.DumpCommunication = false;
                config.Driver.DebugOption.DumpSpectrumData = false;
                config.Driver.DebugOption.KeepDumpFiles = false;
                config.Driver.DebugOption.FFT_FiltPos = 100;
                config.Driver.DebugOption.FFT_FiltFWHM = 30;
                config.Driver.DebugOption.FFT_NIteration = 10;
                config.Driver.DebugOption.DumpDirectory = "C:\\temp";
                config.Driver.DebugOption.ProvideSignalReference = false;
                config.Driver.DebugOption.ProvideSpectrumReference = false;

                return config;
            }

            /// <summary>
            /// Upgrades in place and returns the same object it was given. For example, a version 3
            /// tree gets DumpDirectory (becomes 4), then FeatureCapabilities and FirmwareVersion
            /// (becomes 5), then Signal3D (becomes 6), and there the loop ends. Values already
            /// present in the tree are kept.
            /// </summary>
            public static FLD3000Configuration UpdateConfiguration(FLD3000Configuration oldConfig)
            {
                FLD3000Configuration ret;
                // With nothing loaded, the caller simply gets a fresh default tree.
                if (oldConfig == null)
                    ret = GetDefaultConfiguration();
                else
                {
                    ret = oldConfig;
                    // Defaults are built once and copied field by field as each step needs them.
                    FLD3000Configuration defaultConfig = GetDefaultConfiguration();
                    // A tree already at or above DefaultVersion skips the loop and is returned
                    // unchanged.
                    while (ret.Driver.ConfigVersion < DefaultVersion)
                    {
                        int oldVersion = ret.Driver.ConfigVersion;
                        // Every case must raise ConfigVersion by exactly one or return; otherwise
                        // this loop never ends.
                        switch (oldVersion)
                        {
                            case VERSION_1:
                                {
                                    // Replaces the whole DebugOption. The fields left unset here
                                    // stay at their type defaults until the VERSION_2 and
                                    // VERSION_3 steps fill them, and because the loop always
                                    // continues up to DefaultVersion, those steps do run.
                                    ret.Driver.DebugOption = new DebugOption();
                                    ret.Driver.DebugOption.DumpAcquisitionData = defaultConfig.Driver.DebugOption.DumpAcquisitionData;
                                    ret.Driver.DebugOption.DumpCommunication = defaultConfig.Driver.DebugOption.DumpCommunication;
                                    ret.Driver.DebugOption.DumpSpectrumData = defaultConfig.Driver.DebugOption.DumpSpectrumData;
                                    ret.Driver.DebugOption.KeepDumpFiles = defaultConfig.Driver.DebugOption.KeepDumpFiles;
                                    ret.Driver.ConfigVersion++;
                                    break;
                                }
                            case VERSION_2:
                                {
                                    // Relies on Detector being present in the loaded tree.
                                    // DebugOption is present either from the file or from the
                                    // VERSION_1 step.
                                    ret.Driver.Detector.Provides2ndPMT = defaultConfig.Driver.Detector.Provides2ndPMT;
                                    ret.Driver.Detector.ProvidesDACBoard = defaultConfig.Driver.Detector.ProvidesDACBoard;
                                    ret.Driver.DebugOption.FFT_FiltPos = defaultConfig.Driver.DebugOption.FFT_FiltPos;
                                    ret.Driver.DebugOption.FFT_FiltFWHM = defaultConfig.Driver.DebugOption.FFT_FiltFWHM;
                                    ret.Driver.DebugOption.FFT_NIteration = defaultConfig.Driver.DebugOption.FFT_NIteration;
                                    ret.Driver.DebugOption.ProvideSignalReference = defaultConfig.Driver.DebugOption.ProvideSignalReference;
                                    ret.Driver.DebugOption.ProvideSpectrumReference = defaultConfig.Driver.DebugOption.ProvideSpectrumReference;
                                    ret.Driver.ConfigVersion++;
                                    break;
                                }
                            case VERSION_3:
                                {
                                    ret.Driver.DebugOption.DumpDirectory = defaultConfig.Driver.DebugOption.DumpDirectory;
                                    ret.Driver.ConfigVersion++;
                                    break;
                                }
                            case VERSION_4:
                                {
                                    ret.Driver.Detector.FeatureCapabilities = defaultConfig.Driver.Detector.FeatureCapabilities;
                                    ret.Driver.Detector.FirmwareVersion = defaultConfig.Driver.Detector.FirmwareVersion;
                                    ret.Driver.ConfigVersion++;
                                    break;
                                }
                            case VERSION_5:
                                {
                                    // Builds a new Signal with the same values
                                    // GetDefaultConfiguration uses, so the upgraded tree does not
                                    // share this object with defaultConfig.
                                    ret.Driver.Signal3D = new Signal();
                                    ret.Driver.Signal3D.Enabled = true;
                                    ret.Driver.Signal3D.Factor = 1;
                                    ret.Driver.Signal3D.Name = "FLField";
                                    ret.Driver.Signal3D.SupportedType = DetectorType.FLD3100 | DetectorType.FLD3400RS;
                                    CmHelpers.UnitConversion conv = new CmHelpers.UnitConversion();
                                    ret.Driver.Signal3D.Unit = conv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.puMilliVolt);
                                    ret.Driver.ConfigVersion++;
                                    break;
                                }
                            // Reached for versions below 1, such as the 0 produced by a missing
                            // configversion attribute. The tree is returned at that version with
                            // only a trace message.
                            default:
                                {
                                    Trace.WriteLine("FLD3000: No update Information implemented");
                                    return ret;
                                }

                        }
                    }
                }
                return ret;
            }

            /// <summary>
            /// Version numbers used by the upgrade switch. VERSION_6 is the current one and has no
            /// case because nothing follows it.
            /// </summary>
            private const int VERSION_1 = 1;
            private const int VERSION_2 = 2;
            private const int VERSION_3 = 3;
            private const int VERSION_4 = 4;
            private const int VERSION_5 = 5;
            private const int VERSION_6 = 6;
        }
}
