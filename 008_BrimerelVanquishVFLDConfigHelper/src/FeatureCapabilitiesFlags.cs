namespace Brimerel.Vanquish.VFLD.ConfigHelper
{
  using System;

  /// <summary>
  /// Bitflags for the modules features.
  /// </summary>
  [Flags]
  public enum FeatureCapabilitiesFlags
  {
    /// <summary>
    /// Default, no additional feature available
    /// </summary>
    FEATURE_NONE = 0x0000,

    /// <summary>
    /// Module Feature 100Hz ( only available for low efficient modules VC_D50, VC_D51 )
    /// </summary>
    FEATURE_SD_100Hz = 0x0001,

    /// <summary>
    /// Module Feature 200Hz ( available for high efficent modules VF_D50, VF_D51 )
    /// </summary>
    FEATURE_RS_200Hz = 0x0002,

    /// <summary>
    /// Module Feature 4 Channels
    /// </summary>
    FEATURE_4_CHANNELS = 0x0004,

    /// <summary>
    /// Module Feature Second PMT
    /// </summary>
    FEATURE_SECOND_PMT = 0x0008,

    /// <summary>
    /// Module Feature Analog Digital Converter (on Eval Module not in Prototype)
    /// </summary>
    FEATURE_DAC = 0x0010,

    /// <summary>
    /// Module Feature Logfilechannels enabled
    /// </summary>
    FEATURE_DIAGNOSTICS = 0x0020,

    /// <summary>
    /// Detector has Sample Sequence Properties
    /// </summary>
    FEATURE_SAMPLESEQPROPS = 0x0080,

    /// <summary>
    /// contains all flags relevant for Detector type calculation
    /// </summary>
    DETECTOR_TYPE_RELEVANT = (FEATURE_SD_100Hz | FEATURE_RS_200Hz | FEATURE_4_CHANNELS | FEATURE_SECOND_PMT)
  }
}
