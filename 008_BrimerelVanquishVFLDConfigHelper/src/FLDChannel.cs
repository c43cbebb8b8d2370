namespace Brimerel.Vanquish.VFLD.ConfigHelper
{
  using System;
  using System.Xml;
  using System.Xml.Serialization;

  /// <summary>
  /// Object holds info about the output relais (excitation pmt and lamp) from fluorescence detector modules.
  /// </summary>
  public class Output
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
    /// Gets or sets the index of the relay
    /// </summary>
    [XmlAttribute]
    public int Index { get; set; }

    /// <summary>
    /// Gets or sets the name displayed in the user interface
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the activation status of the output
    /// </summary>
    public bool Enabled { get; set; }

    #endregion
  }

  /// <summary>
  /// Object holds info about the input pins from fluorescence detector modules.
  /// </summary>
  public class Input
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
    /// Gets or sets the index of the pin
    /// </summary>
    [XmlAttribute]
    public int Index { get; set; }

    /// <summary>
    /// Gets or sets the name displayed in the user interface
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the activation status of the input
    /// </summary>
    public bool Enabled { get; set; }

    #endregion
  }
}
