using System.Collections.Generic;
using Mivotor.Torrerix.DDK.IC.Common;

namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
  /// <summary>
  /// Pairs a set of command infos with a typed byte converter for one firmware value.
  /// </summary>
  public class FirmwareByteCommandData<T> : ICommandData
  {
    /// <summary>
    /// Gets the command infos.
    /// </summary>
    /// <value>The command infos.</value>
    public IEnumerable<IFirmwareCommandInfo> CommandInfos { get; private set; }

    /// <summary>
    /// Gets the converter.
    /// </summary>
    /// <value>The converter.</value>
    public IByteConverter<T> Converter { get; private set; }

    /// <summary>
    /// Creates the byte command.
    /// </summary>
    /// <param name="commandInfos">The system get command.</param>
    /// <param name="converter">The converter.</param>
    public static FirmwareByteCommandData<T> Create(IEnumerable<IFirmwareCommandInfo> commandInfos,
      IByteConverter<T> converter)
    { 
      // No argument checks; a null collection only fails later in the GetCommandInfo lookup.
      var byteCommand = new FirmwareByteCommandData<T>
        {
          CommandInfos = commandInfos,
          Converter = converter
        };
      return byteCommand;
    }
  }
}
