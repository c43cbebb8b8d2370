namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
  using System;
  using Mivotor.Torrerix.DDK.IC.Common;

  /// <summary>
  /// Links a property to a firmware command and to the bridge that turns that command's raw status
  /// bytes into the property value. Several may decorate one property.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
  public sealed class SetStatusAttribute : Attribute
  {
    /// <summary>
    /// Get The FirmwareCommandInfo
    /// </summary>
    public IFirmwareCommandInfo FirmwareCommandInfo { get; private set; }

    /// <summary>
    /// Each attribute instance builds its own bridge, so PropertyInfo and Target set on it are
    /// never shared with another attribute.
    /// </summary>
    public IStatusBridge StatusBridge { get; private set; }

    /// <summary>
    /// Initializes by setting the firmware command
    /// </summary>
    /// <remarks>Command type will be set to Set</remarks>
    /// <param name="commandId">The firmware command id.</param>
    /// <param name="commandString">The firmware command text.</param>
    /// <param name="firmwareType">The firmware type.</param>
    public SetStatusAttribute(ushort commandId, string commandString, Type firmwareType)
      : this(CommandType.Set, commandId, commandString, firmwareType)
    {
    }

    /// <summary>
    /// Initializes by setting the firmware command and what type of command it is.
    /// </summary>
    /// <param name="commandType">The type of command. (PID, PV, Status, Set, Temporary).</param>
    /// <param name="commandId">The firmware command id.</param>
    /// <param name="commandString">The firmware command text.</param>
    /// <param name="firmwareType">The firmware type.</param>
    public SetStatusAttribute(CommandType commandType, ushort commandId, string commandString, Type firmwareType)
    {
      this.FirmwareCommandInfo = new FirmwareCommandInfo(commandType, commandId, commandString);
      // Throws ArgumentException for firmware types without a builder, such as bool or string.
      // Text statuses need the stringLength overload.
      this.StatusBridge = StatusBridgeFactory.CreateStatusBridge(firmwareType);
    }
    /// <summary>
    /// Initializes by setting the firmware command
    /// </summary>
    /// <remarks>Command type will be set to Set</remarks>
    /// <param name="commandId">The firmware command id.</param>
    /// <param name="commandString">The firmware command text.</param>
    /// <param name="stringLength">Expected length of the returned string.</param>
    public SetStatusAttribute(ushort commandId, string commandString, int stringLength)
      : this(CommandType.Set, commandId, commandString, stringLength)
    {
    }

    /// <summary>
    /// Initializes by setting the firmware command and what type of command it is.
    /// </summary>
    /// <param name="commandType">The type of command. (PID, PV, Status, Set, Temporary).</param>
    /// <param name="commandId">The firmware command id.</param>
    /// <param name="commandString">The firmware command text.</param>
    /// <param name="stringLength">Expected length of the returned string.</param>
    public SetStatusAttribute(CommandType commandType, ushort commandId, string commandString, int stringLength)
    {
      this.FirmwareCommandInfo = new FirmwareCommandInfo(commandType, commandId, commandString);
      // Text statuses use a fixed char buffer of stringLength, which is also the bridge's
      // DataSize.
      this.StatusBridge = new StringStatusBridge(stringLength);
    }
  }
}
