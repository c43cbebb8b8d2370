namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Reflection;
  using Mivotor.Torrerix.Symbols;
  using System.Globalization;

  /// <summary>
  /// One message for a device: an id, an optional payload, the reply size expected, an optional
  /// handler for the reply bytes, and a system command type. Equality is by value so duplicate
  /// commands can be found.
  /// </summary>
  public class Command : IEquatable<Command>
  {
    /// <summary>
    /// gets the command id
    /// </summary>
    public UInt16 CmdId { get; private set; }

    /// <summary>
    /// Gets the device callback.
    /// </summary>
    public Action<byte[]> DeviceCallback { get; private set; }

    /// <summary>
    /// Gets the command data.
    /// </summary>
    public byte[] CmdData { get; private set; }

    /// <summary>
    /// Gets the size of the command data.
    /// </summary>
    protected internal UInt32 CmdDataSize
    {
      get
      {
        // Null and empty payloads both report a size of 0.
        if (this.CmdData == null)
        {
          return 0;
        }

        return (UInt32)this.CmdData.Length;
      }
    }

    /// <summary>
    /// Gets the size of the expected response data.
    /// </summary>
    public int ExpectedResponseDataSize { get; set; }

    /// <summary>
    /// Gets or sets the System Command ID
    /// </summary>
    public byte SystemCmdId { get; set; }

    /// <summary>
    /// Gets or sets the type of the firmware data.
    /// </summary>
    /// <value>
    /// The type of the firmware data.
    /// </value>
    internal Type FirmwareDataType { get; private set; }

    /// <summary>
    /// Gets the event argument as an context to send a command
    /// </summary>
    internal SetPropertyEventArgs Arguments { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="Command"/> class.
    /// </summary>
    public Command()
    {
      // Default command: id 0, no payload, no reply expected, no callback, and system type Normal.
      this.Initialize(0, null, 0, null, (byte)SystemCommandType.Normal);
    }

    /// <summary>
    /// Copy constructor. CmdData is assigned by reference here rather than copied as Initialize
    /// does, so both commands share one byte array. FirmwareDataType and Arguments are not carried
    /// over and stay null on the copy.
    /// </summary>
    public Command(Command cmd)
    {
      if (cmd == null)
      {
        throw new ArgumentNullException("cmd");
      }

      this.CmdId = cmd.CmdId;
      this.CmdData = cmd.CmdData;
      this.ExpectedResponseDataSize = cmd.ExpectedResponseDataSize;
      this.SystemCmdId = cmd.SystemCmdId;
      this.DeviceCallback = cmd.DeviceCallback;
    }

    public Command(UInt16 cmdId, byte[] cmdData)
    {
      this.Initialize(cmdId, cmdData, 0, null, (byte)SystemCommandType.Normal);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Command" /> class.
    /// </summary>
    /// <param name="cmdId">The command id.</param>
    /// <param name="expectedResponseDataSize">The size of the expected response data.</param>
    public Command(UInt16 cmdId, int expectedResponseDataSize)
    {
      this.Initialize(cmdId, null, expectedResponseDataSize, null, (byte)SystemCommandType.Normal);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Command" /> class.
    /// </summary>
    /// <param name="cmdId">The command id.</param>
    /// <param name="expectedResponseDataSize">The size of the expected response data.</param>
    /// <param name="deviceCallback">The call back function to handle response data.</param>
    public Command(UInt16 cmdId, int expectedResponseDataSize, Action<byte[]> deviceCallback)
    {
      this.Initialize(cmdId, null, expectedResponseDataSize, deviceCallback, (byte)SystemCommandType.Normal);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Command" /> class.
    /// </summary>
    /// <param name="cmdId">The command id.</param>
    /// <param name="expectedResponseDataSize">The size of the expected response data.</param>
    /// <param name="deviceCallback">The call back function to handle response data.</param>
    /// <param name="systemCommand">The System Command</param>
    public Command(UInt16 cmdId, int expectedResponseDataSize, Action<byte[]> deviceCallback, byte systemCommand)
    {
      this.Initialize(cmdId, null, expectedResponseDataSize, deviceCallback, systemCommand);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Command" /> class.
    /// </summary>
    /// <param name="cmdId">The command id.</param>
    /// <param name="cmdData">The command data.</param>
    /// <param name="deviceCallback">The call back function to handle response data.</param>
    public Command(UInt16 cmdId, byte[] cmdData, Action<byte[]> deviceCallback)
    {
      this.Initialize(cmdId, cmdData, 0, deviceCallback, (byte)SystemCommandType.Normal);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Command" /> class.
    /// </summary>
    /// <param name="cmdId">The command id.</param>
    /// <param name="cmdData">The command data.</param>
    /// <param name="expectedResponseDataSize">The size of the expected response data.</param>
    public Command(UInt16 cmdId, byte[] cmdData, int expectedResponseDataSize)
    {
      this.Initialize(cmdId, cmdData, expectedResponseDataSize, null, (byte)SystemCommandType.Normal);
    }

    public Command(UInt16 cmdId, byte[] cmdData, int expectedResponseDataSize, byte systemCommand)
    {
      this.Initialize(cmdId, cmdData, expectedResponseDataSize, null, systemCommand);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Command"/> class.
    /// </summary>
    /// <param name="cmdId">The command id.</param>
    /// <param name="cmdData">The command data.</param>
    /// <param name="expectedResponseDataSize">Size of the expected response data.</param>
    /// <param name="deviceCallback">The device callback.</param>
    public Command(
        UInt16 cmdId,
        byte[] cmdData,
        int expectedResponseDataSize,
        Action<byte[]> deviceCallback)
    {
      this.Initialize(cmdId, cmdData, expectedResponseDataSize, deviceCallback, (byte)SystemCommandType.Normal);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Command"/> class.
    /// </summary>
    /// <param name="cmdId">The command identifier.</param>
    /// <param name="cmdData">The command data.</param>
    /// <param name="expectedResponseDataSize">Size of the expected response data.</param>
    /// <param name="deviceCallback">The device callback.</param>
    public Command(UInt16 cmdId, byte[] cmdData, int expectedResponseDataSize, Action<byte[]> deviceCallback, byte systemCmdType)
    {
      this.Initialize(cmdId, cmdData, expectedResponseDataSize, deviceCallback, systemCmdType);
    }

    /// <summary>
    /// Creates a one way command with SystemCommandType.Normal as default system command type.
    /// </summary>
    /// <param name="cmdId">The command identifier.</param>
    public static Command CreateOneWayCommand(ushort cmdId)
    {
      // One-way means no payload, no reply and no callback.
      return new Command(cmdId, null, 0, null, (byte)SystemCommandType.Normal);
    }

    /// <summary>
    /// Creates a one way command.
    /// </summary>
    /// <param name="cmdId">The command identifier.</param>
    /// <param name="systemCommandType">The system command type.</param>
    public static Command CreateOneWayCommand(ushort cmdId, byte systemCommandType)
    {
      return new Command(cmdId,
        null, 0,
        null, systemCommandType);
    }

    /// <summary>
    /// Creates a one way command.
    /// </summary>
    /// <param name="commandId">The command identifier.</param>
    /// <param name="value">The value.</param>
    public static Command CreateOneWayCommand<T>(ushort commandId, T value)
    {
      return Command.CreateOneWayCommand<T>(commandId, value, (byte)SystemCommandType.Normal);
    }

    /// <summary>
    /// Creates a one way command.
    /// </summary>
    /// <param name="commandId">The command identifier.</param>
    /// <param name="value">The value.</param>
    /// <param name="systemCommandType">The system command type.</param>
    public static Command CreateOneWayCommand<T>(ushort commandId, T value, byte systemCommandType)
    {
      byte[] commandData;

      // Throws instead of sending a command with no payload when type T has no byte conversion.
      if (!ByteConverterHelper.TryConvertToBytes<T>(value, out commandData))
      {
        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "No converter available for type {0}", typeof(T)));
      }

      return new Command(commandId,
                          commandData,
                          0,
                          null,
                          systemCommandType);
    }

    /// <summary>
    /// Creates the polled status commands. This method creates commands only for those properties which have
    /// GetStatusAttribute with ExcludeFromPolling flag set to false.
    /// </summary>
    /// <param name="symbolGroup">The symbol group.</param>
    /// <returns>Polled commands</returns>
    static public IEnumerable<Command> CreatePolledStatusCommands(object symbolGroup)
    {
      if (symbolGroup == null)
      {
        throw new ArgumentNullException("symbolGroup");
      }

      // Selects only attributes not excluded from polling. The initialization variant below
      // selects the complement, so together the two cover every GetStatus-annotated property.
      return Command.CreateStatusCommands(symbolGroup, getStatus => !getStatus.ExcludeFromPolling);
    }

    /// <summary>
    /// Creates the initialization status commands. This method creates commands only for those properties which have
    /// GetStatusAttribute with ExcludeFromPolling flag set to true. This usually happens in case of static properties
    /// where the value is not changing and you want to send the command once for initialization.
    /// </summary>
    /// <param name="symbolGroup">The symbol group.</param>
    /// <returns>Initialization status commands</returns>
    static public IEnumerable<Command> CreateInitializationStatusCommands(object symbolGroup)
    {
      if (symbolGroup == null)
      {
        throw new ArgumentNullException("symbolGroup");
      }

      return Command.CreateStatusCommands(symbolGroup, getStatus => getStatus.ExcludeFromPolling);
    }

    /// <summary>
    /// Same as the polled and initialization variants, but the caller supplies the attribute
    /// filter.
    /// </summary>
    static public IEnumerable<Command> CreateConditionalStatusCommands(object symbolGroup, Func<GetStatusAttribute, Boolean> predicate)
    {
      if (symbolGroup == null)
      {
        throw new ArgumentNullException("symbolGroup");
      }

      return Command.CreateStatusCommands(symbolGroup, predicate);
    }

    /// <summary>
    /// Creates the status commands.
    /// </summary>
    /// <param name="symbolGroup">The symbol group.</param>
    static private IEnumerable<Command> CreateStatusCommands(object symbolGroup, Func<GetStatusAttribute, Boolean> predicate)
    {
      var commands = new List<Command>();
      // Reads public and non-public instance properties of the runtime type. Static properties are
      // not included.
      var properties = symbolGroup
                        .GetType()
                        .GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

      foreach (var property in properties)
      {
        // Only the first attribute on a property that satisfies the predicate is used, so a
        // property yields at most one command. Properties without a matching attribute are
        // skipped.
        var getStatusAttribute = property
                                  .GetCustomAttributes(false)
                                  .OfType<GetStatusAttribute>()
                                  .FirstOrDefault(predicate);

        if (getStatusAttribute != null)
        {
          // Binds the attribute's status bridge to this property and this instance. The reply
          // handler then knows which property of which object to update. This must happen before
          // the command is created from the bridge's values.
          getStatusAttribute.StatusBridge.PropertyInfo = property;
          getStatusAttribute.StatusBridge.Target = symbolGroup;

          // Each status query carries no payload. It expects the bridge's DataSize bytes back, and
          // UpdateProperty handles the reply.
          commands.Add(new Command(
                              (ushort)getStatusAttribute.CommandId,
                              null,
                              getStatusAttribute.StatusBridge.DataSize,
                              getStatusAttribute.StatusBridge.UpdateProperty));
        }
      }

      return commands;
    }

    static public IDictionary<IProperty, SetStatusAttribute> CreateSetPropertyLookup(object symbolGroup, Func<SetStatusAttribute, Boolean> predicate)
    {
      if (symbolGroup == null)
      {
        throw new ArgumentNullException("symbolGroup");
      }

      // Keyed by the property's IProperty value, not by PropertyInfo.
      var commands = new Dictionary<IProperty, SetStatusAttribute>();
      var properties = symbolGroup
                        .GetType()
                        .GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

      foreach (var property in properties)
      {
        var setStatusAttribute = property
                                  .GetCustomAttributes(false)
                                  .OfType<SetStatusAttribute>()
                                  .FirstOrDefault(predicate);

        if (setStatusAttribute != null)
        {
          // Reads the property's current value. Properties whose value is null, or is not an
          // IProperty, are skipped.
          var torrerixProperty = property.GetValue(symbolGroup, null) as IProperty;
          if (torrerixProperty != null)
          {
            // Dictionary.Add throws ArgumentException if two annotated properties return the same
            // IProperty instance.
            commands.Add(torrerixProperty, setStatusAttribute);
          }
        }
      }

      return commands;
    }

    /// <summary>
    /// Creates one way command not expecting any response.
    /// </summary>
    /// <typeparam name="TFirmwareDataType">The firmware data type.</typeparam>
    /// <param name="cmdId">The command id.</param>
    /// <param name="args">The event that contains the argument sent by the user.</param>
    /// <returns>A command with data set.</returns>
    public static Command CreateOneWayCommand<TFirmwareDataType>(
        UInt16 cmdId,
        SetPropertyEventArgs args)
    {
      if (args == null)
      {
        throw new ArgumentNullException("args");
      }

      var cmd = new Command(
          cmdId,
          DriverHelper.GetBytesFromProperty<TFirmwareDataType>(args),
          0,
          null);

      // Keeps the originating event arguments with the command so they travel alongside it as
      // context for the send.
      cmd.Arguments = args;

      return cmd;
    }

    /// <summary>
    /// Creates one way command not expecting any response.
    /// </summary>
    /// <param name="cmdId">The command id.</param>
    /// <param name="args">The event that contains the argument sent by the user.</param>
    /// <param name="converter">The converter that produces the command data.</param>
    /// <returns>A command with argument set.</returns>
    public static Command CreateOneWayCommand(UInt16 cmdId, SetPropertyEventArgs args, IPropertyConverter converter)
    {
      if (args == null)
      {
        throw new ArgumentNullException("args");
      }

      if (converter == null)
      {
        throw new ArgumentNullException("converter");
      }

      byte[] bytes;

      // A converter that cannot produce bytes causes an InvalidOperationException, so no command
      // is returned.
      if (converter.TryGetBytesFromProperty(args, out bytes))
      {
        var command = new Command(cmdId, bytes, 0, null);
        command.Arguments = args;
        return command;
      }
      else
      {
        throw new InvalidOperationException();
      }
    }

    /// <summary>
    /// Creates a command that has a call back but has no command ID.
    /// It has a 65535 command Id = 0xFFFF. This is used to execute method that doesn't require a command
    /// e.g. calls that re3quire the device status to be updated first.
    /// </summary>
    /// <param name="deviceCallback">The device callback.</param>
    /// <returns>Command with no command id but has call back</returns>
    private static Command CreateNullCommand(Action<byte[]> deviceCallback)
    {
      // Uses CommonConstants.NotAvailable as the id, with no payload and no expected reply.
      return new Command(
          CommonConstants.NotAvailable,
          null,
          0,
          deviceCallback);
    }

    /// <summary>
    /// Creates a command that has a call back but has no command ID.
    /// It has a 65535 command Id = 0xFFFF. This is used to execute method that doesn't require a command
    /// e.g. calls that re3quire the device status to be updated first.
    /// </summary>
    /// <param name="deviceCallback">The device callback.</param>
    /// <returns>Command with no command id but has call back</returns>
    /// <exception cref="System.ArgumentNullException">deviceCallback cannot be null</exception>
    public static Command CreateNullCommand(Action deviceCallback)
    {
      if (deviceCallback == null)
      {
        throw new ArgumentNullException("deviceCallback");
      }

      // Each call builds a new closure around the action. Two null commands made from the same
      // Action therefore do not compare equal, because their callbacks have different targets.
      var callbackCopy = deviceCallback;

      // The reply bytes are ignored. The wrapper exists only so the parameterless action fits the
      // Action<byte[]> callback shape.
      return Command.CreateNullCommand((byte[] data) => callbackCopy());
    }

    /// <summary>
    /// Initializes the specified cmd id.
    /// </summary>
    /// <param name="cmdId">The command id.</param>
    /// <param name="cmdData">The command data.</param>
    /// <param name="expectedResponseDataSize">The size of the expected response data.</param>
    /// <param name="deviceCallback">The call back function invoked when reading response for the command.</param>
    private void Initialize(UInt16 cmdId, byte[] cmdData, int expectedResponseDataSize, Action<byte[]> deviceCallback, byte systemCmdType)
    {
      this.CmdId = cmdId;

      // Copies the caller's array so later changes to it cannot alter a command already built or
      // queued. A null payload stays null and is not turned into an empty array.
      if (cmdData != null)
      {
        this.CmdData = new byte[cmdData.Length];
        Array.Copy(cmdData, this.CmdData, cmdData.Length);
      }
      else
      {
        this.CmdData = null;
      }

      this.ExpectedResponseDataSize = expectedResponseDataSize;
      this.DeviceCallback = deviceCallback;
      this.SystemCmdId = systemCmdType;
    }

    private bool ArrayEquals(byte[] left, byte[] right)
    {
      // Two null payloads are equal. A null payload never equals an empty one.
      if (left == null && right == null)
      {
        return true;
      }

      return left != null && right != null && left.SequenceEqual(right);
    }

    private static int ArrayHashCode(byte[] data)
    {
      unchecked
      {
        // Polynomial hash that wraps silently on overflow. For example, the bytes { 1, 2 } give
        // 17*31+1 = 528, then 528*31+2 = 16370.
        int hash = 17;
        foreach (var value in data)
        {
          hash = (hash * 31) + value;
        }

        return hash;
      }
    }

    #region IEquatable<Command> Members

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="other">An object to compare with this object.</param>
    /// <returns>
    ///   <c>true</c> if the current object is equal to the other parameter; otherwise, <c>false</c>.
    /// </returns>
    public bool Equals(Command other)
    {
      if (other == null)
      {
        return false;
      }

      // ExpectedResponseDataSize, Arguments and FirmwareDataType take no part in equality. Two
      // commands that differ only in those fields count as duplicates. Callbacks compare with
      // delegate equality, meaning the same target object and method.
      return other.CmdId == this.CmdId &&
             other.SystemCmdId == this.SystemCmdId &&
             other.DeviceCallback == this.DeviceCallback &&
             this.ArrayEquals(other.CmdData, this.CmdData);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance
    /// </returns>
    public override int GetHashCode()
    {
      // Built from the same four fields that Equals compares, so equal commands always hash alike.
      // A null payload hashes to 0, while an empty payload goes through ArrayHashCode and gives
      // 17. This matches ArrayEquals, which treats null and empty as unequal.
      return this.CmdId.GetHashCode() ^
             this.SystemCmdId.GetHashCode() ^
             (this.DeviceCallback == null ? 0 : this.DeviceCallback.GetHashCode()) ^
             (this.CmdData == null ? 0 : Command.ArrayHashCode(this.CmdData));
    }

    #endregion IEquatable<Command> Members
  }

  /// <summary>
  /// Null-aware comparer that delegates to Command.Equals and Command.GetHashCode. Two nulls are
  /// equal, and a null hashes to 0.
  /// </summary>
  public class CommandComparer : IEqualityComparer<Command>
  {
    #region IEqualityComparer<Command> Members

    /// <summary>
    /// Determines whether the specified objects are equal.
    /// </summary>
    /// <param name="x">The first object of type <paramref name="T"/> to compare.</param>
    /// <param name="y">The second object of type <paramref name="T"/> to compare.</param>
    /// <returns>
    /// true if the specified objects are equal; otherwise, false.
    /// </returns>
    public bool Equals(Command x, Command y)
    {
      // Lets null entries sit in hashed collections without throwing.
      if (x == null && y == null)
      {
        return true;
      }

      return
        x != null && y != null &&
        x.Equals(y);
    }

    /// <summary>
    /// Returns a hash code for the specified object.
    /// </summary>
    /// <param name="obj">The <see cref="T:System.Object"/> for which a hash code is to be returned.</param>
    /// <returns>A hash code for the specified object.</returns>
    public int GetHashCode(Command obj)
    {
      if (obj == null)
      {
        return 0;
      }

      return obj.GetHashCode();
    }

    #endregion IEqualityComparer<Command> Members
  }
}
