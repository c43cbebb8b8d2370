namespace Norrato.TOFDS.GlobalObject
{
  /// <summary>
  /// Reverse column type - tie in to AP8 user settings
  /// </summary>
  public enum RIColTypes
  {
    /// <summary>
    /// SemiNonPolar is zero, so it is the default column type.
    /// </summary>
    SemiNonPolar = 0,
    NonPolar = 1,
    Polar = 2,
        Standard = SemiNonPolar,
        Normal = NonPolar,
  } ;
}
