/*
 * Describes the fitted hardware of the GC and stores it as XML through XmlSerializer. The
 * constructor and ReadAdjustXML both end in Adjust, which resizes the inlet, detector and valve
 * arrays to fixed lengths. Other code, such as HermesMethod.AdjustToConfig, can therefore index
 * those arrays without bounds or null checks. An IPAddress and a TimeSpan, which the serializer
 * does not write directly, are ignored and mirrored by a text property and a seconds property that
 * it writes instead. The Has properties combine a module flag with that module's heater settings.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;
using System.Xml.Serialization;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes
{
    /// <summary>
    /// The configuration of a Hermes GC: its network link, handshake signals, inlets, detectors and
    /// auxiliary modules. Stored as XML (the instrument's "ThirdPartyData").
    /// </summary>
    [Serializable]
    [XmlRoot("HermesConfig")]
    public class HermesConfig
    {
        public const int NumInlets = 2;
        public const int NumDetectors = 4;
        public const int NumValves = 8;
        public const int NumCarriersPerModule = 3;

        /// <summary>
        /// Limits for the TCP timeout as TimeSpans; the timeout properties below store any value
        /// without comparing it to them.
        /// </summary>
        public static readonly TimeSpan MinTCPTimeout = TimeSpan.FromSeconds(1);
        public static readonly TimeSpan MaxTCPTimeout = TimeSpan.FromSeconds(60);

        /// <summary>An inlet position of the GC.</summary>
        [Serializable]
        public class InletConfig
        {
            public InletType InletType { get; set; }
            public InletSubtype InletSubtype { get; set; }
            public CarrierGasType CarrierGasType { get; set; }
            public string Name { get; set; }
            public bool HasBackflush { get; set; }
            public bool HasCryogenics { get; set; }
        }

        /// <summary>A detector position of the GC.</summary>
        [Serializable]
        public class DetectorConfig
        {
            public DetectorType DetectorType { get; set; }
            public MakeupGasType MakeupGasType { get; set; }
            public string ChannelName { get; set; }
            public int SampleRate { get; set; }
        }

        /// <summary>
        /// XmlSerializer also runs this constructor before reading, so any element missing from the
        /// XML keeps the default set here.
        /// </summary>
        public HermesConfig()
        {
            DeviceName = "GC";
            TCPPort = 4000;
            TCPTimeout = TimeSpan.FromSeconds(10);
            PressureUnits = PressureUnits.KPA;
            Adjust();
        }

        public string DeviceName { get; set; }

        [XmlIgnore]
        public IPAddress IPAddress { get; set; }

        /// <summary>The IP address as XML keeps it.</summary>
        [XmlElement("IPAddress")]
        public string IPAddressText
        {
            // A null address becomes a null string, which the serializer leaves out of the XML.
            get { return IPAddress == null ? null : IPAddress.ToString(); }
            set
            {
                IPAddress address;
                // Empty or unparsable text sets IPAddress to null instead of throwing, so one bad
                // element does not fail the whole read.
                IPAddress = !string.IsNullOrEmpty(value) && IPAddress.TryParse(value, out address) ? address : null;
            }
        }

        public int TCPPort { get; set; }

        [XmlIgnore]
        public TimeSpan TCPTimeout { get; set; }

        [XmlElement("TCPTimeout")]
        public double TCPTimeoutSeconds
        {
            get { return TCPTimeout.TotalSeconds; }
            // The timeout is stored in XML as seconds, e.g. 10 s as 10; reading sets the TimeSpan
            // through this same property.
            set { TCPTimeout = TimeSpan.FromSeconds(value); }
        }

        public PressureUnits PressureUnits { get; set; }
        public bool LockGCInputDuringRun { get; set; }
        public bool AutoStart { get; set; }
        public bool IsLineFrequency60 { get; set; }
        public bool HasHydrogenSensor { get; set; }

        // handshake
        public EdgeSignal RemoteStartIn { get; set; }
        public EdgeSignal StartRunOut { get; set; }
        public EdgeSignal EndRunOut { get; set; }
        public LevelSignal GCReadyOut { get; set; }
        public LevelSignal PrepRunOut { get; set; }
        public LevelSignal InhibitReady { get; set; }

        public InletConfig[] Inlet { get; set; }
        public DetectorConfig[] Detector { get; set; }

        public bool HasOvenCryogenics { get; set; }
        public CryogenicsType CryogenicsType { get; set; }

        // auxiliary modules
        public bool HasAuxControlModule { get; set; }
        public AuxHeaterType AuxHeater1 { get; set; }
        public AuxHeaterType AuxHeater2 { get; set; }
        public bool HasValveOvenModule { get; set; }
        public AuxHeaterType ValveOvenHeater1 { get; set; }
        public AuxHeaterType ValveOvenHeater2 { get; set; }
        public ValveType[] ValveTypes { get; set; }
        public bool HasValveOvenEvents { get; set; }
        public bool HasExternalEvents { get; set; }
        public bool HasAuxCarrierModule1 { get; set; }
        public bool HasAuxCarrierModule2 { get; set; }
        public CarrierGasType AuxCarrierGasType1 { get; set; }
        public CarrierGasType AuxCarrierGasType2 { get; set; }
        public CarrierGasType AuxCarrierGasType3 { get; set; }
        public CarrierGasType AuxCarrierGasType4 { get; set; }
        public CarrierGasType AuxCarrierGasType5 { get; set; }
        public CarrierGasType AuxCarrierGasType6 { get; set; }

        /// <summary>
        /// A heater counts only when its module is fitted: with HasAuxControlModule false, a
        /// non-None AuxHeater1 still gives false.
        /// </summary>
        public bool HasAuxHeater1 { get { return HasAuxControlModule && AuxHeater1 != AuxHeaterType.None; } }
        public bool HasAuxHeater2 { get { return HasAuxControlModule && AuxHeater2 != AuxHeaterType.None; } }
        public bool HasAuxControlHeater { get { return HasAuxHeater1 || HasAuxHeater2; } }
        public bool HasValveOvenHeater1 { get { return HasValveOvenModule && ValveOvenHeater1 != AuxHeaterType.None; } }
        public bool HasValveOvenHeater2 { get { return HasValveOvenModule && ValveOvenHeater2 != AuxHeaterType.None; } }
        public bool HasValveOvenHeater { get { return HasValveOvenHeater1 || HasValveOvenHeater2; } }

        /// <summary>Carrier channels of the aux carrier modules: three per module.</summary>
        public int NumAuxCarriers
        {
            // The second module alone gives six channels even if HasAuxCarrierModule1 is false;
            // the first module alone gives three; no module gives zero.
            get { return HasAuxCarrierModule2 ? 2 * NumCarriersPerModule : HasAuxCarrierModule1 ? NumCarriersPerModule : 0; }
        }

        /// <summary>True when any detector position holds a detector.</summary>
        public bool HasDetector
        {
            // Relies on Detector and its items being non-null, which Adjust ensures after
            // construction and after ReadAdjustXML.
            get { return Array.Exists(Detector, d => d.DetectorType != DetectorType.None); }
        }

        /// <summary>
        /// Reads a configuration from its XML and adjusts it to the GC's layout (two inlets, four
        /// detectors, eight valves); null when there is no XML or it holds no configuration.
        /// </summary>
        public static HermesConfig ReadAdjustXML(string xml)
        {
            // Blank or whitespace text means that no configuration was stored.
            if (string.IsNullOrWhiteSpace(xml))
            {
                return null;
            }
            HermesConfig config;
            try
            {
                using (var reader = new StringReader(xml))
                {
                    // XmlSerializer reports malformed XML or a different root element as
                    // InvalidOperationException, which is caught below to return null.
                    config = (HermesConfig)new XmlSerializer(typeof(HermesConfig)).Deserialize(reader);
                }
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            // Adjust pads or trims the arrays read from XML, e.g. a file with one inlet gains a
            // default second inlet.
            config.Adjust();
            return config;
        }

        public string WriteXML()
        {
            using (var writer = new StringWriter())
            {
                // Writing to a StringWriter makes the XML declaration name UTF-16 as its encoding.
                new XmlSerializer(typeof(HermesConfig)).Serialize(writer, this);
                return writer.ToString();
            }
        }

        private void Adjust()
        {
            // Default parts are named from the position index cast to the matching enum, so inlet
            // 1 gets the text of (InletLocation)1; detectors also get a sample rate of 10.
            Inlet = Resize(Inlet, NumInlets, i => new InletConfig { Name = ((InletLocation)i).ToString() });
            Detector = Resize(Detector, NumDetectors, i => new DetectorConfig { ChannelName = ((Location)i).ToString(), SampleRate = 10 });
            // ValveType is a value type, so the null test in Resize never drops a stored entry;
            // only positions past the end of the stored array become Switching.
            ValveTypes = Resize(ValveTypes, NumValves, i => ValveType.Switching);
        }

        private static T[] Resize<T>(T[] items, int length, Func<int, T> create)
        {
            // Always returns a new array of exactly the given length. Entries beyond it are
            // dropped, e.g. five stored detectors keep the first four, and missing or null entries
            // come from create with their index.
            var result = new T[length];
            for (int i = 0; i < length; i++)
            {
                result[i] = items != null && i < items.Length && items[i] != null ? items[i] : create(i);
            }
            return result;
        }
    }
}
