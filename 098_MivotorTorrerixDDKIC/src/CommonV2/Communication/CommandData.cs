using System.Collections.Generic;
using Mivotor.Torrerix.DDK.IC.Common;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
  /// <summary>
  /// Represents a generic command data implementation.
  /// </summary>
  public class CommandData : ICommandData
  {
    /// <summary>
    /// Gets the command infos.
    /// </summary>
    /// <value>The command infos.</value>
    public IEnumerable<IFirmwareCommandInfo> CommandInfos { get; private set; }

    /// <summary>
    /// Gets the property converter.
    /// </summary>
    /// <value>The converter.</value>
    public IPropertyConverter PropertyConverter { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandData"/> class.
    /// </summary>
    /// <param name="commandInfos">The command infos.</param>
    /// <param name="converter">The converter.</param>
    public CommandData(IEnumerable<IFirmwareCommandInfo> commandInfos, IPropertyConverter converter)
    {
      // Stores the collection as given, without copying or null checks; lookups later fail if it
      // is null or empty.
      CommandInfos = commandInfos;
      PropertyConverter = converter;
    }
  }
}
