namespace Brimerel.Vanquish.VFLD.ConfigHelper
{
  using System.Linq;
  using System.Xml.Serialization;

  /// <summary>
  /// Result of business layer to driver for operation Get Hardwareconfiguration.
  /// </summary>
  [XmlRoot]
  public class ReadHardwareConfigurationResult
  {
    /// <summary>
    /// type of this module
    /// </summary>
    private DetectorType m_detectorType;

    /// <summary>
    /// defines the feature capabilities read from the module
    /// </summary>
    private int m_featureCapabilities;

    /// <summary>
    /// the firmware version of the module
    /// </summary>
    private string m_firmwareVersion;

    /// <summary>
    /// The serial number of the module.
    /// </summary>
    private string m_serialNo;

    /// <summary>
    /// Gets or sets the detector type.
    /// </summary>
    /// <value>
    /// The type of the detector.
    /// </value>
    public DetectorType DetectorType
    {
      get
      {
        // Stays None until set. It is not derived from FeatureCapabilities here.
        return m_detectorType;
      }
      set
      {
        m_detectorType = value;
      }
    }

    /// <summary>
    /// Gets or sets the feature capabilities.
    /// </summary>
    /// <value>
    /// The feature capabilities.
    /// </value>
    public int FeatureCapabilities
    {
      get
      {
        // Raw int, so bits that have no named flag survive a round trip. Test it with
        // Features.ContainsFeature(int, ...).
        return m_featureCapabilities;
      }
      set
      {
        m_featureCapabilities = value;
      }
    }

    /// <summary>
    /// Gets or sets the firmware version.
    /// </summary>
    /// <value>
    /// The firmware version.
    /// </value>
    public string FirmwareVersion
    {
      get
      {
        // Null until set. XmlSerializer leaves out null strings, so the element is then missing
        // from the XML.
        return m_firmwareVersion;
      }
      set
      {
        m_firmwareVersion = value;
      }
    }

    /// <summary>
    /// Gets or sets the serial number.
    /// </summary>
    /// <value>
    /// The serial number.
    /// </value>
    public string SerialNo
    {
      get
      {
        // Null until set, and then left out of the serialized XML like FirmwareVersion.
        return m_serialNo;
      }
      set
      {
        m_serialNo = value;
      }
    }
  }
}
