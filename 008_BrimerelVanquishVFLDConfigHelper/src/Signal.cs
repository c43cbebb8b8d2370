namespace Brimerel.Vanquish.VFLD.ConfigHelper
{
  using System;
  using System.Xml;
  using System.Xml.Serialization;

  /// <summary>
  /// Object holds info about signal capabilities, name, activation state.
  /// </summary>
  public class Signal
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
    /// Gets or sets flags (SzintillationDetector, FastPMT, ...) these flags are used to decide if a signal is shown or not in certain configuration
    /// </summary>
    [XmlAttribute]
    public FeatureCapabilitiesFlags FeatureCapabilities { get; set; }

    /// <summary>
    /// Gets or sets the name (of signal as used inside pie, for virtualfld channel displayed in channel dialog)
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the activation status of the signal
    /// </summary>
    public bool Enabled { get; set; }

    /// <summary>
    /// Gets or sets the unit displayed in pie for the channel
    /// </summary>
    public string Unit { get; set; }

    /// <summary>
    /// Gets or sets the factor to convert the implicit standard acc/mV unit FLD channels to specified unit
    /// </summary>
    public double Factor { get; set; }

    #endregion
  }
}
