namespace Brimerel.Vanquish.VFLD.ConfigHelper
{
  using System.Xml;
  using System.Xml.Serialization;

  /// <summary>
  /// Stores the assignment of a debug channel to a software channel (package) and variable.
  /// </summary>
  public class DebugChannelSetting
  {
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

    #region Properties

    /// <summary>
    /// Gets or sets the index of the channel
    /// </summary>
    [XmlAttribute]
    public string ChannelIndex { get; set; }

    /// <summary>
    /// Gets or sets the name of the software channel (package)
    /// </summary>
    public string DataPackage { get; set; }

    /// <summary>
    /// Gets or sets the name of the variable
    /// </summary>
    public string Element { get; set; }

    #endregion
  }

  /// <summary>
  /// Stores info about the debug switches from the FLD.
  /// </summary>
  public class DebugOption
  {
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

    #region Properties

    /// <summary>
    /// Gets or sets the switch for dumping communication.
    /// </summary>
    public bool DumpCommunication { get; set; }

    /// <summary>
    /// Gets or sets the switch for dumping acquisition data.
    /// </summary>
    public bool DumpAcquisitionData { get; set; }

    /// <summary>
    /// Gets or sets the switch for dumping spectrum data.
    /// </summary>
    public bool DumpSpectrumData { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to keep dump files.
    /// </summary>
    public bool KeepDumpFiles { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to provide spectrum reference.
    /// </summary>
    public bool ProvideSpectrumReference { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to provide signal reference.
    /// </summary>
    public bool ProvideSignalReference { get; set; }

    /// <summary>
    /// Gets or sets the frquence of the spectrum filter.
    /// </summary>
    public double FFT_FiltPos { get; set; }

    /// <summary>
    /// Gets or sets the Full width at half maximum of the spectrum filter.
    /// </summary>
    public double FFT_FiltFWHM { get; set; }

    /// <summary>
    /// Gets or sets the number of iterations for the spectrum filter.
    /// </summary>
    public long FFT_NIteration { get; set; }

    /// <summary>
    /// Gets or sets the directory to store the dumped data.
    /// </summary>
    public string DumpDirectory { get; set; }

    #endregion
  }
}
