namespace Norrato.TOFDS.GlobalObject
{
/// <summary>
/// Sample types
/// </summary>
  public enum SampleType
    {
    /// <summary>
    /// Implicit values start at 0; append new types at the end.
    /// </summary>
    Sample,
    Blank,
    Unknown,
    Standard,
    QualityControl,
    AutoOptimize
    }
}
