using System;
using Mivotor.Torrerix.DDK.IC.Common;

namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
  /// <summary>
  /// GetStatusAttribute is an attribue to decorate symbol properties for polled status commands.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
  public sealed class GetStatusAttribute : Attribute
  {
    /// <summary>
    /// Gets the firmware command information.
    /// </summary>
    /// <value>The firmware command info.</value>
    public IFirmwareCommandInfo FirmwareCommandInfo { get; private set; }

    /// <summary>
    /// Gets the status bridge.
    /// </summary>
    /// <value>The status bridge.</value>
    public IStatusBridge StatusBridge { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="GetStatusAttribute"/> class.
    /// </summary>
    /// <param name="commandId">The command id.</param>
    /// <param name="commandString">The command string.</param>
    /// <param name="firmwareType">Type of the firmware.</param>
    public GetStatusAttribute(UInt16 commandId, String commandString, Type firmwareType)
      : this(CommandType.Get, commandId, commandString, firmwareType)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GetStatusAttribute"/> class.
    /// </summary>
    /// <param name="commandId">The command id.</param>
    /// <param name="commandString">The command string.</param>
    /// <param name="stringLength">Length of the string.</param>
    public GetStatusAttribute(UInt16 commandId, String commandString, Int32 stringLength)
      : this(CommandType.Get, commandId, commandString, stringLength)
    {
    }


    /// <summary>
    /// Bridges for typed values come from StatusBridgeFactory based on the firmware data type.
    /// </summary>
    private GetStatusAttribute(CommandType commandType, UInt16 commandId, String commandString, Type firmwareType)
    {
      FirmwareCommandInfo = new FirmwareCommandInfo(commandType, commandId, commandString);
      StatusBridge = StatusBridgeFactory.CreateStatusBridge(firmwareType);
    }

    private GetStatusAttribute(CommandType commandType, UInt16 commandId, String commandString, Int32 stringLength)
    {
      FirmwareCommandInfo = new FirmwareCommandInfo(commandType, commandId, commandString);
      // String status replies use a fixed-length bridge sized by stringLength.
      StatusBridge = new StringStatusBridge(stringLength);
    }
  }
}
