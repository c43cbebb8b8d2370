namespace Mivotor.Torrerix.DDK.IC.Common
{
  /// <summary>
  /// Name, unit and factor of a detector channel.
  /// </summary>
  public class ChannelParameters
  {
    /// <summary>
    /// Initializes channel parameters
    /// </summary>
    /// <param name="name">channel name</param>
    /// <param name="unit">channel unit</param>
    /// <param name="factor">channel factor</param>
    public ChannelParameters(string name, string unit, double factor)
    {
      Name = name;
      Unit = unit;
      Factor = factor;
    }

    /// <summary>
    /// Initializes channel parameters with the default factor
    /// </summary>
    /// <param name="name">channel name</param>
    /// <param name="unit">channel unit</param>
    public ChannelParameters(string name, string unit)
      : this(name, unit, DetectorConstants.ChannelDefaultFactor)
    {
    }

    #region Properties
    public string Name { get; private set; }

    /// <summary>
    /// Only Unit can change after construction. DetectorConstants.ChannelsDefault holds shared
    /// instances, so setting Unit on one of those changes it for every user of that table.
    /// </summary>
    public string Unit { get; set; }

    public double Factor { get; private set; }
    #endregion
  }
}
