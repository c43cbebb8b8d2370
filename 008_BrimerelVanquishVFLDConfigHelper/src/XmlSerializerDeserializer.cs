/*
 * Converts configuration objects to and from XML text with XmlSerializer, builds a fully populated
 * default VFLD configuration, and upgrades older configurations. DefaultVersion connects the two
 * configuration methods: GetDefaultConfiguration stamps it on new configurations, and
 * UpdateConfiguration raises an older ConfigVersion one step per loop pass until it reaches that
 * value. Serialize and the Deserialize overloads are independent of the configuration type and
 * work for any class that XmlSerializer can handle.
 */
namespace Brimerel.Vanquish.VFLD.ConfigHelper
{
  using System;
  using System.IO;
  using System.Text;
  using System.Xml;
  using System.Xml.Serialization;
  using System.Xml.XPath;
  using System.Xml.Xsl;
  using CmHelpers;

  /// <summary>
  /// Allows Serialization and Deserialization of Objects
  /// </summary>
  public static class XmlSerializerDeserializer
  {
    /// <summary>
    /// Defines the default version of the config files to be used if no information is available.
    /// </summary>
    public static int DefaultVersion
    {
      get
      {
        // Raising this value requires a matching upgrade branch in UpdateConfiguration; a
        // configuration whose version has no branch is returned unchanged.
        return 1;
      }
    }

    /// <summary>
    /// Deserialize the xml stream into a  configuration object
    /// </summary>
    /// <typeparam name="TConfig">Type of the result object.</typeparam>
    /// <param name="stream">The xml stream.</param>
    /// <returns>The result object containing the data from the stream.</returns>
    public static TConfig Deserialize<TConfig>(Stream stream) where TConfig : class
    {
      XmlSerializer serializer = new XmlSerializer(typeof(TConfig));
      // The as-cast yields null if the stream holds a different root type; malformed XML makes
      // XmlSerializer throw InvalidOperationException instead.
      return serializer.Deserialize(stream) as TConfig;
    }

    /// <summary>
    /// Deserialize the xml string into a  configuration object
    /// </summary>
    /// <typeparam name="TConfig">Type of the result object.</typeparam>
    /// <param name="input">The xml string.</param>
    /// <returns>The result object containing the data from the string.</returns>
    public static TConfig Deserialize<TConfig>(string input) where TConfig : class
    {
      XmlSerializer serializer = new XmlSerializer(typeof(TConfig));
      // Wrapping the string in a StringReader routes it through the same text-reader
      // deserialization as the stream overload, with the same null and exception behaviour.
      TextReader reader = new StringReader(input);
      return serializer.Deserialize(reader) as TConfig;
    }

    /// <summary>
    /// Serializes the specified configuration into an xml string.
    /// </summary>
    /// <typeparam name="TConfig">Type of the config.</typeparam>
    /// <param name="config">The config.</param>
    /// <returns>xmlstring representd by the object</returns>
    public static string Serialize<TConfig>(TConfig config) where TConfig : class
    {
      XmlSerializerNamespaces xmlNameSpace = new XmlSerializerNamespaces();
      XmlSerializer serializer = new XmlSerializer(typeof(TConfig));
      XmlWriterSettings settings = new XmlWriterSettings();
      StringBuilder output = new StringBuilder();

      // Mapping the empty prefix to the empty namespace stops XmlSerializer from adding the xsi
      // and xsd declarations to the root element.
      xmlNameSpace.Add(string.Empty, string.Empty);

      // Without indentation the whole document is written as a single line.
      settings.Indent = false;

      XmlWriter writer = XmlWriter.Create(output, settings);
      serializer.Serialize(writer, config, xmlNameSpace);

      // Because the writer targets a StringBuilder, the XML declaration in the result names utf-16
      // as its encoding.
      return output.ToString();
    }

    /// <summary>
    /// Gets a default configuration.
    /// </summary>
    /// <returns>A default FLD configuration</returns>
    public static VFLDConfiguration GetDefaultConfiguration()
    {
      VFLDConfiguration config = new VFLDConfiguration();
      config.Driver = new Driver();

      //  Version
      config.Driver.ConfigVersion = DefaultVersion;
      config.Driver.BaseVersion = DefaultVersion;

      // Connection...
      config.Driver.Connection = new Connection();
      config.Driver.Connection.Adress = string.Empty;
      config.Driver.Connection.Product = "VFLD";

      // Device...
      config.Driver.Detector = new Detector();
      config.Driver.Detector.Name = "FLD";
      // Type and flags match the VF-D50-A entry in DetectorTypeMap: FEATURE_4_CHANNELS (0x4) |
      // FEATURE_RS_200Hz (0x2) is stored as the int 6.
      config.Driver.Detector.Type = DetectorType.VF_D50_A;
      config.Driver.Detector.FeatureCapabilities = (int)FeatureCapabilitiesFlags.FEATURE_4_CHANNELS | (int)FeatureCapabilitiesFlags.FEATURE_RS_200Hz;
      config.Driver.Detector.FirmwareVersion = string.Empty;


      // VirtualMode...
      config.Driver.VirtualMode = new VirtualMode();
      config.Driver.VirtualMode.FileName = string.Empty;
      config.Driver.VirtualMode.State = VirtualState.OFF;

      UnitConversion unit = new UnitConversion();

      config.Driver.Signals = new Signal[4];
      // Creates Emission_1 to Emission_4, all enabled with factor 1.0 and each tagged
      // FEATURE_4_CHANNELS; the first one is changed again after the loops.
      for (int i = 0; i < 4; i++)
      {
        config.Driver.Signals[i] = new Signal();
        config.Driver.Signals[i].Enabled = true;
        config.Driver.Signals[i].Factor = 1.0;
        config.Driver.Signals[i].Name = "Emission_" + (i + 1).ToString();
        config.Driver.Signals[i].FeatureCapabilities = FeatureCapabilitiesFlags.FEATURE_4_CHANNELS;
        config.Driver.Signals[i].Unit = unit.PhysUnitName(UnitConversion.PhysUnitEnum.ACTID_AU);
      }
      config.Driver.Outputs = new Output[2];
      // Relays and inputs use zero-based indices 0 and 1, but their display names count from 1,
      // for example FLD_Relay_1 has Index 0.
      for (int j = 0; j < 2; j++)
      {
        config.Driver.Outputs[j] = new Output();
        config.Driver.Outputs[j].Index = j;
        config.Driver.Outputs[j].Enabled = false;
        config.Driver.Outputs[j].Name = "FLD_Relay_" + (j + 1).ToString();
      }
      config.Driver.Inputs = new Input[2];
      for (int j = 0; j < 2; j++)
      {
        config.Driver.Inputs[j] = new Input();
        config.Driver.Inputs[j].Index = j;
        config.Driver.Inputs[j].Enabled = false;
        config.Driver.Inputs[j].Name = "FLD_Input_" + (j + 1).ToString();
      }
      // This runs after the loop, so only Emission_1 ends up with FEATURE_NONE. Because
      // ContainsFeature tests (container & 0) == 0, that check passes for any capability set,
      // while Emission_2 to Emission_4 still require FEATURE_4_CHANNELS.
      config.Driver.Signals[0].FeatureCapabilities = FeatureCapabilitiesFlags.FEATURE_NONE;
      config.Driver.Signal3D = new Signal();
      config.Driver.Signal3D.Enabled = true;
      config.Driver.Signal3D.Factor = 1.0;
      config.Driver.Signal3D.Name = "FLField";
      config.Driver.Signal3D.FeatureCapabilities = FeatureCapabilitiesFlags.FEATURE_NONE;
      config.Driver.Signal3D.Unit = unit.PhysUnitName(UnitConversion.PhysUnitEnum.ACTID_AU);

      // Debug Options
      config.Driver.DebugOption = new DebugOption();
      config.Driver.DebugOption.DumpAcquisitionData = false;
      config.Driver.DebugOption.DumpCommunication = false;
      config.Driver.DebugOption.DumpSpectrumData = false;
      config.Driver.DebugOption.KeepDumpFiles = false;
      config.Driver.DebugOption.FFT_FiltPos = 100.0;
      config.Driver.DebugOption.FFT_FiltFWHM = 30.0;
      config.Driver.DebugOption.FFT_NIteration = 10;
      config.Driver.DebugOption.DumpDirectory = "C:\\temp";
      config.Driver.DebugOption.ProvideSignalReference = false;
      config.Driver.DebugOption.ProvideSpectrumReference = false;

      // Three channels are set up, all at ChannelIndex "0" in package CAL, reading refData,
      // pmt1Data and pmt2Data respectively.
      config.Driver.DebugChannels = new DebugChannelSetting[3];
      config.Driver.DebugChannels[0] = new DebugChannelSetting();
      config.Driver.DebugChannels[0].ChannelIndex = "0";
      config.Driver.DebugChannels[0].DataPackage = "CAL";
      config.Driver.DebugChannels[0].Element = "refData";
      config.Driver.DebugChannels[1] = new DebugChannelSetting();
      config.Driver.DebugChannels[1].ChannelIndex = "0";
      config.Driver.DebugChannels[1].DataPackage = "CAL";
      config.Driver.DebugChannels[1].Element = "pmt1Data";
      config.Driver.DebugChannels[2] = new DebugChannelSetting();
      config.Driver.DebugChannels[2].ChannelIndex = "0";
      config.Driver.DebugChannels[2].DataPackage = "CAL";
      config.Driver.DebugChannels[2].Element = "pmt2Data";


      return config;
    }

    /// <summary>
    /// Updates the configuration.
    /// </summary>
    /// <param name="oldConfig">socolle detector config</param>
    /// <returns>ffl detector config</returns>
    public static VFLDConfiguration UpdateConfiguration(VFLDConfiguration oldConfig)
    {
      VFLDConfiguration configuration;
      // A null input is not an error: it yields a new default configuration.
      if (null == oldConfig)
      {
        configuration = GetDefaultConfiguration();
      }
      else
      {
        // The passed object is upgraded in place and returned, so the caller's instance is changed
        // too. Driver must be non-null or the loop throws.
        configuration = oldConfig;
        VFLDConfiguration defconfig = GetDefaultConfiguration();
        // A file without a configversion attribute deserializes to 0. With DefaultVersion 1, it
        // runs the version-0 branch once, moves to 1 and leaves the loop. Configurations at or
        // above DefaultVersion pass through unchanged.
        while (configuration.Driver.ConfigVersion < DefaultVersion)
        {
          if (0 == configuration.Driver.ConfigVersion)
          {
            //  Version
            //  ->only Input/Output Struct added
            //  -> Config Version added
            //  -> Output to decide if device has an additional PMT

            configuration.Driver.Outputs = new Output[2];
            for (int i = 0; i < 2; i++)
            {
              configuration.Driver.Outputs[i] = new Output();
              configuration.Driver.Outputs[i].Index = i;
              configuration.Driver.Outputs[i].Enabled = false;
              configuration.Driver.Outputs[i].Name = "FLD_Relay_" + (i + 1).ToString();
            }
            configuration.Driver.Inputs = new Input[2];
            for (int i = 0; i < 2; i++)
            {
              configuration.Driver.Inputs[i] = new Input();
              configuration.Driver.Inputs[i].Index = i;
              configuration.Driver.Inputs[i].Enabled = false;
              configuration.Driver.Inputs[i].Name = "FLD_Input_" + (i + 1).ToString();
            }
            // This increment is what ends the loop; each branch must advance the version by
            // exactly one step.
            configuration.Driver.ConfigVersion++;
          }
          else
          {
            // A version with no upgrade branch, for example a negative one, is logged and returned
            // as it stands.
            System.Diagnostics.Trace.WriteLine("FLD: No update Information implemented");
            return configuration;
          }
        }

      }

      return configuration;
    }
  }
}
