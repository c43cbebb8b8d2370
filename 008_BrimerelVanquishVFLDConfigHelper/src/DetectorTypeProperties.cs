namespace Brimerel.Vanquish.VFLD.ConfigHelper
{
  using System;

  /// <summary>
  /// Object to store details about Detectortype
  /// </summary>
  public class DetectorTypeProperties
  {
    #region Properties

    /// <summary>
    /// Gets the model type of the detector.
    /// </summary>
    public DetectorType Type { get; private set; }

    /// <summary>
    /// Gets the name of the detector in the plc.
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Gets the capability of the detector.
    /// </summary>
    public FeatureCapabilitiesFlags Capabilities { get; private set; }

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DetectorTypeProperties"/> class.
    /// </summary>
    /// <param name="type">The detectortype.</param>
    /// <param name="name">The name of the detector in user interface and plc.</param>
    /// <param name="capabilities">The capabilities of the detector type.</param>
    public DetectorTypeProperties(DetectorType type, string name, FeatureCapabilitiesFlags capabilities)
    {
      // Values are fixed here; the private setters keep each entry unchanged once it is in
      // DetectorTypeMap.Map.
      this.Type = type;
      this.Name = name;
      this.Capabilities = capabilities;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    ///<returns>A string that represents the current object.</returns>
    public override string ToString()
    {
      // Name doubles as the lookup key for DetectorTypeMap.GetItem(string), so a list showing
      // these objects shows the key.
      return this.Name;
    }

    #endregion
  }
}
