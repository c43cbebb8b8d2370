using CmDDK.Acquisition;

namespace Mivotor.Torrerix.DDK.IC.Common
{
  /// <summary>
  /// The parameters of a channel: name, unit and conversion factor.
  /// </summary>
  /// 
  /// <since>New In Chromeleon 6.50</since>
  public class ChannelParameters
  {
    /// <summary>
    /// The channel name
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// The unit name
    /// </summary>
    public string Unit { get; set; }

    /// <summary>
    /// The conversion factor
    /// </summary>
    public double Factor { get; private set; }

    /// <summary>
    /// Initializes a new instance of the ChannelParameters class
    /// </summary>
    /// <param name="name">name</param>
    /// <param name="unit">unit</param>
    /// <param name="factor">factor</param>
    public ChannelParameters(string name, string unit, double factor)
    {
      // Name and Factor can only be set here; Unit stays writable so the display unit can change
      // later.
      this.Name = name;
      this.Unit = unit;
      this.Factor = factor;
    }

    /// <summary>
    /// Initializes a new instance of the ChannelParameters class
    /// </summary>
    /// <param name="name">name</param>
    /// <param name="unit">unit</param>
    public ChannelParameters(string name, string unit)
      : this(name, unit, DetectorConstants.ChannelDefaultFactor)
    {
    }
  }
}
