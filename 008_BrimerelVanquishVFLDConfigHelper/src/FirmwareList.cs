namespace Brimerel.Vanquish.VFLD.ConfigHelper
{
  using System;
  using System.Collections.Generic;
  using System.Xml.Serialization;

  /// <summary>
  /// The class encapsulating a list of firmware files.
  /// </summary>
  [XmlRoot]
  public class FirmwareList
  {
    /// <summary>
    /// List of all firmware files that are available.
    /// </summary>
    public List<FirmwareFile> Firmwares;

    /// <summary>
    /// Current firmware level to compare with listed ones from outside
    /// </summary>
    public string CurrentFirmwareVersion { get; set; }
  }

  /// <summary>
  /// One entry in FirmwareList.Firmwares, holding a file name and its version string.
  /// </summary>
  public class FirmwareFile
  {
    #region Fields

    /// <summary>
    /// Name of the firmware file.
    /// </summary>
    private string m_Name;

    /// <summary>
    /// Version of the firmware file.
    /// </summary>
    private string m_Version;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FirmwareFile"/> class.
    /// </summary>
    public FirmwareFile()
    {
      // XmlSerializer needs this parameterless constructor to rebuild list items. Empty strings
      // stand for an unknown name or version.
      this.m_Name = string.Empty;
      this.m_Version = string.Empty;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FirmwareFile"/> class.
    /// </summary>
    /// <param name="name">Part of the firmware file.</param>
    /// <param name="version">Version of the firmware file.</param>
    public FirmwareFile(string name, string version)
    {
      // Values are stored as given, with no check of format or null.
      m_Name = name;
      m_Version = version;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the name of the firmware file.
    /// </summary>
    public string Name { get => m_Name; set => m_Name = value; }

    /// <summary>
    /// Gets or sets the version of the firmware file.
    /// </summary>
    public string Version { get => m_Version; set => m_Version = value; }



    #endregion
  }
}
