namespace Brimerel.Vanquish.VFLD.ConfigHelper
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Diagnostics.CodeAnalysis;
  using System.Xml.Serialization;

  /// <summary>
  /// Map holding the details of all FLD detector types in a list.
  /// </summary>
  public static class DetectorTypeMap
  {
    #region Interfaces

    /// <summary>
    /// Constant for FLD D type F low efficient detector
    /// </summary>
    public static readonly string FluorescenceDetectorF1 = "VF-D50-A";

    /// <summary>
    /// Constant for FLD D type F high efficient detector
    /// </summary>
    public static readonly string FluorescenceDetectorF2 = "VF-D51-A";

    /// <summary>
    /// Constant for FLD D type C low efficient detector
    /// </summary>
    public static readonly string FluorescenceDetectorC1 = "VC-D50-A";

    /// <summary>
    /// Constant for FLD D type C high efficient detector
    /// </summary>
    public static readonly string FluorescenceDetectorC2 = "VC-D51-A";

    #endregion

    #region Properties

    /// <summary>
    /// list holding the details of all detector types
    /// </summary>
    public static List<DetectorTypeProperties> Map;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes static members of the <see cref="DetectorTypeMap"/> class.
    /// </summary>
    static DetectorTypeMap()
    {
      // Linear lookups below return the first entry that matches, so with duplicate types or names
      // the one added earliest wins.
      Map = new List<DetectorTypeProperties>();

      // Both F models get 200 Hz and four channels; the 51 models also get SECOND_PMT. All of
      // these bits fall within DETECTOR_TYPE_RELEVANT.
      Map.Add(new DetectorTypeProperties(DetectorType.VF_D50_A, FluorescenceDetectorF1, FeatureCapabilitiesFlags.FEATURE_RS_200Hz | FeatureCapabilitiesFlags.FEATURE_4_CHANNELS));
      Map.Add(new DetectorTypeProperties(DetectorType.VF_D51_A, FluorescenceDetectorF2, FeatureCapabilitiesFlags.FEATURE_RS_200Hz | FeatureCapabilitiesFlags.FEATURE_4_CHANNELS | FeatureCapabilitiesFlags.FEATURE_SECOND_PMT));
      // Both C models get only the 100 Hz feature and never FEATURE_4_CHANNELS.
      Map.Add(new DetectorTypeProperties(DetectorType.VC_D50_A, FluorescenceDetectorC1, FeatureCapabilitiesFlags.FEATURE_SD_100Hz));
      Map.Add(new DetectorTypeProperties(DetectorType.VC_D51_A, FluorescenceDetectorC2, FeatureCapabilitiesFlags.FEATURE_SD_100Hz | FeatureCapabilitiesFlags.FEATURE_SECOND_PMT));
    }

    #endregion

    #region Methods

    /// <summary>
    /// Checks if all items of the enumeration are captured in the list of detector types and that parameters are filled.
    /// </summary>
    [Conditional("DEBUG")]
    private static void CheckListComplete()
    {
      var enumValues = Enum.GetValues(typeof(DetectorType));
      foreach (DetectorType detector in enumValues)
      {
        // None has no entry in Map, so GetItem(None) returns null and GetDetectorName(None)
        // returns an empty string.
        if (detector == DetectorType.None)
        {
          // this may legally be missing.
        }
        else
        {
          GetItem(detector);
        }
      }
    }

    /// <summary>
    /// Get details about the detector type.
    /// </summary>
    /// <param name="type">search criteria search by enum type.</param>
    /// <returns>detector type object or null if type is not found.</returns>
    public static DetectorTypeProperties GetItem(DetectorType type)
    {
      DetectorTypeProperties result = null;
      foreach (DetectorTypeProperties properties in Map)
      {
        // Only exact matches count. DetectorType is a flags enum, so a combined value such as
        // VC_D50_A | VC_D51_A matches no entry and gives null.
        if (type == properties.Type)
        {
          result = properties;
          break;
        }
      }

      return result;
    }

    /// <summary>
    /// Get details about the detector type.
    /// </summary>
    /// <param name="model">search criteria model name.</param>
    /// <returns>detector type object or null if type is not found.</returns>
    public static DetectorTypeProperties GetItem(string model)
    {
      DetectorTypeProperties result = null;
      foreach (DetectorTypeProperties properties in Map)
      {
        // This is an ordinal, case-sensitive match, so "vf-d50-a" is not found. A null model also
        // gives null, because every entry has a name.
        if (model == properties.Name)
        {
          result = properties;
          break;
        }
      }

      return result;
    }

    /// <summary>
    /// Gets detector type of detector model.
    /// </summary>
    /// <param name="model">detector model name.</param>
    /// <returns>detector type of model. Returns none if type is not found.</returns>
    public static DetectorType GetDetectorType(string model)
    {
      DetectorTypeProperties properties = GetItem(model);
      // Unknown or null model names map to None rather than throwing.
      if (null == properties)
      {
        return DetectorType.None;
      }

      return properties.Type;
    }

    /// <summary>
    /// Gets the name of the detectort type.
    /// </summary>
    /// <param name="type">The type of the item to search.</param>
    /// <returns>The name of the type corrspondending to the enum.</returns>
    public static string GetDetectorName(DetectorType type)
    {
      DetectorTypeProperties properties = GetItem(type);
      if (null == properties)
      {
        return string.Empty;
      }

      return properties.Name;
    }

    #endregion
  }
}
