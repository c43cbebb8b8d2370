using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Mivotor.Torrerix.Symbols;
using static CmHelpers.UnitConversion;

namespace Norrato.ThermalDesorber
{
    /// <summary>
    /// The driver's configuration (the NorratoTDConfig element of Configuration/Driver/Device in the configuration
    /// document): the device name, the Bonanza instrument configuration (the connection setup variables, e.g.
    /// "COM Port=Simulate;Modules=UNITY-xr,Kori-xr"), logging, the pressure unit shown and the standby settings.
    /// </summary>
    [Serializable]
    public class NorratoTDConfig
    {
        public string DeviceName { get; set; } = "ThermalDesorber";
        public string BonanzaInstrumentConfig { get; set; } = string.Empty;
        public bool EnableLogging { get; set; }
        public PhysUnitEnum SelectedPressureUnit { get; set; } = PhysUnitEnum.PhysUnit_Psi;
        public string StandbyTimeout { get; set; } = "60";
        public string StandbySplitOn { get; set; } = "False";
        public string StandbySplitFlow { get; set; } = "0";
        public string StandbyFlowPathTemp { get; set; } = "120";
        public string StandbyTrapLowTemp { get; set; } = "25";
        public string StandbyKoriTrapLowTemp { get; set; } = "25";
        public bool EnablePeltierTimeout { get; set; }
        public string PeltierTimeout { get; set; } = "60";
        public string CanisterLinesTemp { get; set; } = "80";
        public string StandbyTube { get; set; } = "False";
    }

    /// <summary>Reads the driver's configuration from the configuration document, or the default one embedded as
    /// "Norrato.ThermalDesorber.DefaultConfig.xml".</summary>
    public class ConfigHelper
    {
        private const string XPathConfigNode = "Configuration/Driver/Device/NorratoTDConfig";

        public NorratoTDConfig GetDefaultConfiguration(Type type, out string defaultConfigString)
        {
            using (Stream stream = type.Assembly.GetManifestResourceStream(type.Namespace + ".DefaultConfig.xml"))
            using (StreamReader reader = new StreamReader(stream))
                defaultConfigString = reader.ReadToEnd();
            return ExtractConfiguration(defaultConfigString);
        }

        /// <summary>The configuration in the document; an exception when it has none.</summary>
        public NorratoTDConfig ExtractConfiguration(string configurationString)
        {
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(configurationString);
            XmlNode node = doc.SelectSingleNode(XPathConfigNode);
            if (node == null)
                throw new InvalidOperationException("The configuration has no " + XPathConfigNode + " element.");
            using (StringReader reader = new StringReader(node.OuterXml))
                return (NorratoTDConfig)new XmlSerializer(typeof(NorratoTDConfig)).Deserialize(reader);
        }
    }

    /// <summary>Audit levels of the driver's messages.</summary>
    internal static class Config
    {
        internal const AuditLevel AUDITLEVEL_ERROR = AuditLevel.Error;
        internal const AuditLevel AUDITLEVEL_WARNING = AuditLevel.Warning;
        internal const AuditLevel AUDITLEVEL_INFORMATION = AuditLevel.Message;
        internal const AuditLevel AUDITLEVEL_RUNTIME = AuditLevel.Normal;
        internal const AuditLevel AUDITLEVEL_METHODTUNING = AuditLevel.Advanced;
        internal const AuditLevel AUDITLEVEL_INTERNAL = AuditLevel.Debug;
    }

    /// <summary>Requests of the configuration dialog to the running driver (IDriverSendReceive).</summary>
    public enum SendReceiveRequestType
    {
        GetUid,
        CheckMultipleInstances,
        EnumerateComPorts
    }

    [Serializable]
    public class SendReceiveRequest
    {
        public SendReceiveRequestType RequestType { get; set; }
        public bool Success { get; set; }
        public List<string> ComPorts { get; set; }
    }

    public static class SendReceiveHelper
    {
        /// <summary>An empty text is a failed request.</summary>
        public static SendReceiveRequest Deserialize(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return new SendReceiveRequest { Success = false };
            using (StringReader reader = new StringReader(xml))
                return (SendReceiveRequest)new XmlSerializer(typeof(SendReceiveRequest)).Deserialize(reader);
        }

        public static string Serialize(SendReceiveRequest request)
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(typeof(SendReceiveRequest)).Serialize(writer, request);
                return writer.ToString();
            }
        }
    }
}
