namespace Brimerel.Vanquish.VFLD.ConfigHelper
{
  using System;
  using System.Xml;
  using System.Xml.Serialization;

  /// <summary>
  /// Defines the overall configuration.
  /// </summary>
  [XmlRoot("Configuration")]
  public class VFLDConfiguration
  {
    #region Properties

    /// <summary>
    /// Gets or sets the driver.
    /// </summary>
    public Driver Driver { get; set; }

    /// <summary>
    /// any X- arguments to be added
    /// </summary>
    [XmlAnyAttribute]
    public XmlAttribute[] XAttributes;

    /// <summary>
    /// any X- arguments to be added
    /// </summary>
    [XmlAnyElement]
    public XmlElement[] XElements;

    #endregion
  }

  /// <summary>
  /// Defines the driver part of the configuration
  /// </summary>
  public class Driver
  {
    #region Properties

    /// <summary>
    /// definition of connection to detector
    /// </summary>
    public Connection Connection { get; set; }

    /// <summary>
    /// definition of virtual mode behaviour of the detector
    /// </summary>
    public VirtualMode VirtualMode { get; set; }

    /// <summary>
    /// definition of the detector itself of its behaviour
    /// </summary>
    public Detector Detector { get; set; }

    /// <summary>
    /// configuration part of driver for the signals
    /// </summary>
    public Signal[] Signals;

    /// <summary>
    /// configuration part of driver for the outputs
    /// </summary>
    public Output[] Outputs;

    /// <summary>
    /// configuration part of driver for the inputs
    /// </summary>
    public Input[] Inputs;

    /// <summary>
    /// defines the detailed configuration of debug channels
    /// </summary>
    public DebugOption DebugOption { get; set; }

    /// <summary>
    /// defines the dubug channels including the software channels (packages)
    /// </summary>
    public DebugChannelSetting[] DebugChannels;

    /// <summary>
    /// defamult only signal for 3d view as defined by lc-detectors
    /// </summary>
    public Signal Signal3D;


    /// <summary>
    /// any X- arguments to be added
    /// </summary>
    [XmlAnyAttribute]
    public XmlAttribute[] XAttributes;

    /// <summary>
    /// any X- arguments to be added
    /// </summary>
    [XmlAnyElement]
    public XmlElement[] XElements;

    #endregion

    /// <summary>
    /// Defines the version of the configuration file; used for compatibility checks
    /// </summary>
    [XmlAttribute("baseversion")]
    public int BaseVersion { get; set; }

    /// <summary>
    /// Defines the version of the config file
    /// </summary>
    [XmlAttribute("configversion")]
    public int ConfigVersion { get; set; }

  }

  /// <summary>
  /// Defines the connection part of the configuration file.
  /// </summary>
  public class Connection
  {
    #region Properties

    /// <summary>
    /// Gets or sets the product which this detector is related with.
    /// </summary>
    public string Product { get; set; }

    /// <summary>
    /// Gets or sets the Address.
    /// </summary>
    /// <remarks>Connection is done by IP addresses however we want to remember the fact that IP could change;
    /// so we decide to use the new DNS method to get the connection via name services (Windows)</remarks>
    public string Adress { get; set; }

    /// <summary>
    /// any X- arguments to be added
    /// </summary>
    [XmlAnyAttribute]
    public XmlAttribute[] XAttributes;

    /// <summary>
    /// any X- arguments to be added
    /// </summary>
    [XmlAnyElement]
    public XmlElement[] XElements;
    #endregion
  }

  /// <summary>
  /// Defines the virtual mode part of the configuration file.
  /// </summary>
  public class VirtualMode
  {
    #region Properties

    /// <summary>
    /// Gets or sets the virtual state.
    /// </summary>
    public VirtualState State { get; set; }

    /// <summary>
    /// Gets or sets the name of the data file used in virtual mode file.
    /// </summary>
    public string FileName { get; set; }

    /// <summary>
    /// any X- arguments to be added
    /// </summary>
    [XmlAnyAttribute]
    public XmlAttribute[] XAttributes;

    /// <summary>
    /// any X- arguments to be added
    /// </summary>
    [XmlAnyElement]
    public XmlElement[] XElements;

    #endregion
  }

  /// <summary>
  /// Defines detector part of the configuration file.
  /// </summary>
  public class Detector
  {
    #region Properties

    /// <summary>
    /// This defines/stores the details of the hardware used.
    /// </summary>
    public DetectorType Type { get; set; }

    /// <summary>
    /// Gets or sets the name of the detector; this is the name as displayed in instrument control
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the list of feature capabilities this instance has.
    /// </summary>
    public int FeatureCapabilities { get; set; }

    /// <summary>
    /// Gets or sets the firmware version
    /// </summary>
    public string FirmwareVersion { get; set; }


    /// <summary>
    /// any X- arguments to be added
    /// </summary>
    [XmlAnyAttribute]
    public XmlAttribute[] XAttributes;

    /// <summary>
    /// any X- arguments to be added
    /// </summary>
    [XmlAnyElement]
    public XmlElement[] XElements;

    #endregion
  }
}
