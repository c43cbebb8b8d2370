namespace Brimerel.Vanquish.VFLD.ConfigHelper
{
  using System;

  /// <summary>
  /// Enum defining the available detector types.
  /// </summary>
  [Flags]
  public enum DetectorType
  {
    /// <summary>
    /// Detector type none - default equals with Type is not set; can not be programmed
    /// </summary>
    None = 0,

    /// <summary>
    /// This is the detector type with low efficient flow cell and low efficient PMT
    /// This detector has the commercial name D_C1
    /// </summary>
    VC_D50_A = 1,

    /// <summary>
    /// This is the detector type with low efficient flow cell and high efficient PMT
    /// This detector has the commercial name D_C2
    /// </summary>
    VC_D51_A = 2,

    /// <summary>
    /// This is the detector type with high efficient flow cell and low efficient PMT
    /// This detector has the commercial name D_F1
    /// </summary>
    VF_D50_A = 4,

    /// <summary>
    /// This is the detector type with high efficient flow cell and high efficient PMT
    /// This detector has the commercial name D_F2
    /// </summary>
    VF_D51_A = 8
  }
}
