namespace Brimerel.Vanquish.VFLD.ConfigHelper
{
  using System;
  using System.Xml.Serialization;

  /// <summary>
  /// defines the types of request to the driver
  /// </summary>
  public enum RequestType
  {
    /// <summary>
    /// Request to get a list of available virtual mode files.
    /// </summary>
    GetVirtualModeFiles,

    /// <summary>
    /// Reqest to retrieve the previously detected module address.
    /// </summary>
    GetModuleAddress,

    /// <summary>
    /// Request to get a list of available firmware files.
    /// </summary>
    GetFirmwareFiles,

    /// <summary>
    /// Request to download the firmware
    /// </summary>
    DownloadFirmware,

    /// <summary>
    /// Request to retrieve the configuration from the detector.
    /// </summary>
    GetHardwareConfiguration
  }

  /// <summary>
  /// Sent as Request to the driver to retrieve information about the available connected devices.
  /// </summary>
  [XmlRoot]
  public class Request
  {
    #region Properties

    /// <summary>
    /// Gets or sets the type of request.
    /// </summary>
    public RequestType Type { get; set; }

    /// <summary>
    /// Gets or sets the argument of the request.
    /// </summary>
    public string Argument { get; set; }

    #endregion
  }
}
