namespace Brimerel.Vanquish.VFLD.ConfigHelper
{
  public class Features
  {
    /// <summary>
    /// utility function to check capabilities for a certain feature
    /// </summary>
    /// <param name="container"></param>
    /// <param name="flag"></param>
    /// <returns></returns>
    public static bool ContainsFeature(FeatureCapabilitiesFlags container, FeatureCapabilitiesFlags flag)
    {
      // True only when every bit of flag is set. For example, container 0x6 with
      // DETECTOR_TYPE_RELEVANT (0xF) gives false, and FEATURE_NONE always gives true.
      return (container & flag) == flag;
    }

    /// <summary>
    /// utility function to check capabilities for a certain feature
    /// </summary>
    /// <param name="container"></param>
    /// <param name="flag"></param>
    /// <returns></returns>
    public static bool ContainsFeature(int container, FeatureCapabilitiesFlags flag)
    {
      // Overload for the raw int capabilities kept by Detector and
      // ReadHardwareConfigurationResult.
      return (container & (int)flag) == (int)flag;
    }
  }
}
