using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Mivotor.Torrerix.DDK.IC.Common;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
  /// <summary>
  /// FirmwareCommand is a class that represent a command, it includes the FirmwareCommandInfo and CommandData, 
  /// and the DeviceCallback() raised when the an asynchronous command receives a command handshake response from firmware board.
  /// It also implements an IEquatable&lt;T&gt; for comparisions.
  /// </summary>
  public class FirmwareCommand : IFirmwareCommand, IEquatable<IFirmwareCommand>
  {

    /// <summary>
    /// Gets the firmware command information.
    /// </summary>
    /// <value>The firmware command info.</value>
    public IFirmwareCommandInfo FirmwareCommandInfo { get; private set; }

    /// <summary>
    /// Gets the device callback delegate.
    /// </summary>
    /// <value>The device callback.</value>
    public Action<Byte[]> DeviceCallback { get; private set; }

    /// <summary>
    /// Gets the callback time.
    /// </summary>
    /// <value>The device callback time.</value>
    public CallbackTime CallbackTime { get; private set; }

    /// <summary>
    /// Gets or sets the command data.
    /// </summary>
    /// <value>The command data.</value>
    public Byte[] CommandData { get; set; }

    /// <summary>
    /// Gets the size of the command data.
    /// </summary>
    /// <value>The size of the command data.</value>
    public UInt32 CommandDataSize
    {
      get
      {
        // A null payload counts as size zero, so commands without data report no payload bytes.
        return CommandData == null ? 0U : (UInt32)CommandData.Length;
      }
    }

    /// <summary>
    /// Gets the size of the command.
    /// </summary>
    /// <value>The size of the command.</value>
    public UInt32 CommandSize
    {
      get
      {
        // Total packet length is computed by CommunicationHelper from this command, so it changes
        // whenever CommandData is replaced.
        return CommunicationHelper.GetPacketLength(this);
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FirmwareCommand"/> class.
    /// </summary>
    public FirmwareCommand()
    {
      // Leaves every field null and CallbackTime at None; callers must set
      // FirmwareCommandInfo-dependent members before using ToString, Equals or GetHashCode.
      Initialize(null, null, null);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FirmwareCommand"/> class.
    /// </summary>
    /// <param name="firmwareCommandInfo">The firmware command info.</param>
    public FirmwareCommand(IFirmwareCommandInfo firmwareCommandInfo)
    {
      if (firmwareCommandInfo == null)
      {
        throw new ArgumentNullException("firmwareCommandInfo");
      }
      Initialize(firmwareCommandInfo, null, null);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FirmwareCommand"/> class.
    /// </summary>
    /// <param name="firmwareCommandInfo">The firmware command info.</param>
    /// <param name="commandData">The command data.</param>
    public FirmwareCommand(IFirmwareCommandInfo firmwareCommandInfo, Byte[] commandData)
    {
      if (firmwareCommandInfo == null)
      {
        throw new ArgumentNullException("firmwareCommandInfo");
      }
      Initialize(firmwareCommandInfo, commandData, null);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FirmwareCommand"/> class.
    /// </summary>
    /// <param name="firmwareCommandInfo">The firmware command info.</param>
    /// <param name="deviceCallback">The device callback.</param>
    public FirmwareCommand(IFirmwareCommandInfo firmwareCommandInfo, Action<Byte[]> deviceCallback)
    {
      if (firmwareCommandInfo == null)
      {
        throw new ArgumentNullException("firmwareCommandInfo");
      }
      // Supplying a callback without an explicit time defaults it to CallbackTime.AfterReceived,
      // unlike the data-only overloads which keep None.
      Initialize(firmwareCommandInfo, null, deviceCallback, CallbackTime.AfterReceived);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FirmwareCommand"/> class.
    /// </summary>
    /// <param name="firmwareCommandInfo">The firmware command info.</param>
    /// <param name="commandData">The command data.</param>
    /// <param name="deviceCallback">The device callback.</param>
    public FirmwareCommand(IFirmwareCommandInfo firmwareCommandInfo, Byte[] commandData, Action<Byte[]> deviceCallback)
    {
      if (firmwareCommandInfo == null)
      {
        throw new ArgumentNullException("firmwareCommandInfo");
      }
      // This overload requires data, whereas the info-plus-data overload accepts null and stores
      // it as null.
      if (commandData == null)
      {
        throw new ArgumentNullException("commandData");
      }
      Initialize(firmwareCommandInfo, commandData, deviceCallback, CallbackTime.AfterReceived);
    }

     /// <summary>
    /// Initializes a new instance of the <see cref="FirmwareCommand"/> class.
    /// </summary>
    /// <param name="firmwareCommandInfo">The firmware command info.</param>
    /// <param name="deviceCallback">The device callback.</param>
    /// <param name="callbackTime">The callback time.</param>
    public FirmwareCommand(IFirmwareCommandInfo firmwareCommandInfo, Action<Byte[]> deviceCallback,
      CallbackTime callbackTime)
    {
      if (firmwareCommandInfo == null)
      {
        throw new ArgumentNullException("firmwareCommandInfo");
      }
      Initialize(firmwareCommandInfo, null, deviceCallback, callbackTime);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FirmwareCommand"/> class.
    /// </summary>
    /// <param name="firmwareCommandInfo">The firmware command info.</param>
    /// <param name="commandData">The command data.</param>
    /// <param name="deviceCallback">The device callback.</param>
    /// <param name="callbackTime">The callback time.</param>
    public FirmwareCommand(IFirmwareCommandInfo firmwareCommandInfo, Byte[] commandData, Action<Byte[]> deviceCallback,
      CallbackTime callbackTime)
    {
      if (firmwareCommandInfo == null)
      {
        throw new ArgumentNullException("firmwareCommandInfo");
      }
      if (commandData == null)
      {
        throw new ArgumentNullException("commandData");
      }
      Initialize(firmwareCommandInfo, commandData, deviceCallback, callbackTime);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FirmwareCommand"/> class.
    /// </summary>
    /// <param name="commandTypes">The command types.</param>
    /// <param name="commandId">The command id.</param>
    /// <param name="commandName">Name of the command.</param>
    public FirmwareCommand(CommandType commandTypes, UInt16 commandId, String commandName)
      : this(new FirmwareCommandInfo(commandTypes, commandId, commandName))
    {
    }

    /// <summary>
    /// Froms the bytes.
    /// </summary>
    /// <param name="packet">The packet.</param>
    /// <returns>firmware command from bytes</returns>
    public static IFirmwareCommand FromBytes(Byte[] packet)
    {
      // The parsed data goes through Initialize, which copies it, so later changes to the packet
      // array do not reach the command.
      return new FirmwareCommand(global::Mivotor.Torrerix.DDK.IC.CommonV2.Communication.FirmwareCommandInfo.FromBytes(packet), CommunicationHelper.GetCommandData(packet));
    }

    /// <summary>
    /// Toes the bytes.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <returns>the command to bytes.</returns>
    public static Byte[] ToBytes(IFirmwareCommand command)
    {
      // The buffer is sized from CommandSize, so CreateHostToDevicePacket must write exactly
      // GetPacketLength bytes.
      var bytes = new Byte[command.CommandSize];
      CommunicationHelper.CreateHostToDevicePacket(command, bytes);
      return bytes;
    }

    /// <summary>
    /// Factory method to create the firmware command based on its firmware command information. 
    /// </summary>
    /// <param name="firmwareCommand">The firmware command.</param>
    /// <returns>the firmware command information</returns>
    /// <exception cref="System.ArgumentNullException">firmwareCommand</exception>
    public static IFirmwareCommand CreateCommand(IFirmwareCommandInfo firmwareCommand)
    {
      if (firmwareCommand == null)
      {
        throw new ArgumentNullException("firmwareCommand");
      }

      return new FirmwareCommand(firmwareCommand);
    }

    /// <summary>
    /// Factory method to create the firmware command based on its firmware command information and the callback. 
    /// </summary>
    /// <param name="firmwareCommand">The firmware command.</param>
    /// <param name="callback">The callback.</param>
    /// <exception cref="System.ArgumentNullException">firmwareCommand</exception>
    public static IFirmwareCommand CreateCommand(IFirmwareCommandInfo firmwareCommand, Action<Byte[]> callback)
    {
      if (firmwareCommand == null)
      {
        throw new ArgumentNullException("firmwareCommand");
      }

      return new FirmwareCommand(firmwareCommand, callback);
    }

    /// <summary>
    /// Factory method to create the firmware command based on its firmware command information, callback and callback time. 
    /// </summary>
    /// <param name="firmwareCommand">The firmware command.</param>
    /// <param name="callback">The callback.</param>
    /// <param name="callbackTime">The callback time.</param>
    /// <exception cref="System.ArgumentNullException">firmwareCommand</exception>
    public static IFirmwareCommand CreateCommand(IFirmwareCommandInfo firmwareCommand, Action<Byte[]> callback, 
      CallbackTime callbackTime)
    {
      if (firmwareCommand == null)
      {
        throw new ArgumentNullException("firmwareCommand");
      }

      return new FirmwareCommand(firmwareCommand, callback, callbackTime);
    }

    /// <summary>
    /// Factory method to create the firmware command based on firmware command info and value to be passed. 
    /// </summary>
    /// <typeparam name="TFirmwareDataType">The type of the firmware data type.</typeparam>
    /// <param name="firmwareCommand">The firmware command.</param>
    /// <param name="value">The value.</param>
    /// <returns>firmware command</returns>
    /// <exception cref="System.ArgumentNullException">firmwareCommand</exception>
    /// <exception cref="System.InvalidOperationException">No converter available for type </exception>
    public static IFirmwareCommand CreateCommand<TFirmwareDataType>(IFirmwareCommandInfo firmwareCommand, TFirmwareDataType value)
    {
      if (firmwareCommand == null)
      {
        throw new ArgumentNullException("firmwareCommand");
      }

      Byte[] bytes;
      // Only types ByteConverterHelper can convert are accepted; any other type raises
      // InvalidOperationException instead of returning null.
      if (ByteConverterHelper.TryConvertToBytes(value, out bytes))
      {
        return new FirmwareCommand(firmwareCommand, bytes);
      }

      throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture,
        "No converter available for type {0}", typeof(TFirmwareDataType)));
    }


    /// <summary>
    /// Creates the command.
    /// </summary>
    /// <typeparam name="TFirmwareDataType">The type of the firmware data type.</typeparam>
    /// <param name="firmwareCommand">The firmware command.</param>
    /// <param name="value">The value.</param>
    /// <param name="callback">The callback.</param>
    /// <param name="callbackTime">The callback time.</param>
    /// <exception cref="System.ArgumentNullException">firmwareCommand</exception>
    /// <exception cref="System.InvalidOperationException">No converter available for type </exception>
    public static IFirmwareCommand CreateCommand<TFirmwareDataType>(IFirmwareCommandInfo firmwareCommand, TFirmwareDataType value, 
      Action<Byte[]> callback, CallbackTime callbackTime)
    {
      if (firmwareCommand == null)
      {
        throw new ArgumentNullException("firmwareCommand");
      }

      Byte[] bytes;
      if (ByteConverterHelper.TryConvertToBytes(value, out bytes))
      {
        return new FirmwareCommand(firmwareCommand, bytes, callback, callbackTime);
      }         

      throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture,
        "No converter available for type {0}", typeof(TFirmwareDataType)));
    }

    /// <summary>
    /// Creates the command.
    /// </summary>
    /// <typeparam name="TFirmwareDataType">The type of the firmware data type.</typeparam>
    /// <param name="firmwareCommand">The firmware command.</param>
    /// <param name="args">The <see cref="Mivotor.Chromeleon.Symbols.SetPropertyEventArgs"/> instance containing the event data.</param>
    /// <exception cref="System.ArgumentNullException">
    /// firmwareCommand
    /// </exception>
    public static IFirmwareCommand CreateCommand<TFirmwareDataType>(IFirmwareCommandInfo firmwareCommand, SetPropertyEventArgs args)
    {
      if (firmwareCommand == null)
      {
        throw new ArgumentNullException("firmwareCommand");
      }
      if (args == null)
      {
        throw new ArgumentNullException("args");
      }
      // The converted bytes are passed to a constructor that accepts null data, so a null
      // conversion result yields a command without payload.
      var command = new FirmwareCommand(firmwareCommand, DriverHelper.GetBytesFromPropertyV2<TFirmwareDataType>(args));
      return command;
    }

    /// <summary>
    /// Creates the command.
    /// </summary>
    /// <param name="firmwareCommand">The firmware command.</param>
    /// <param name="args">The <see cref="Mivotor.Chromeleon.Symbols.SetPropertyEventArgs"/> instance containing the event data.</param>
    /// <param name="converter">The converter.</param>
    /// <exception cref="System.ArgumentNullException">
    /// firmwareCommand
    /// or
    /// args
    /// or
    /// converter
    /// </exception>
    public static IFirmwareCommand CreateCommand(IFirmwareCommandInfo firmwareCommand, SetPropertyEventArgs args, IPropertyConverter converter)
    {
      if (firmwareCommand == null)
      {
        throw new ArgumentNullException("firmwareCommand");
      }
      if (args == null)
      {
        throw new ArgumentNullException("args");
      }
      if (converter == null)
      {
        throw new ArgumentNullException("converter");
      }
      Byte[] bytes;
      if (converter.TryGetBytesFromProperty(args, out bytes))
      {
        // The explicit null callback selects the callback overload, which sets
        // CallbackTime.AfterReceived even though nothing will be called.
        var command = new FirmwareCommand(firmwareCommand, bytes, null);
        return command;
      }

      // Conversion failure is reported with a bare InvalidOperationException carrying no message.
      throw new InvalidOperationException();
    }

    /// <summary>
    /// Constructs the polled status commands from a property symbol group instance.
    /// </summary>
    /// <param name="symbolGroup">The symbol group.</param>
    public static IEnumerable<IFirmwareCommand> CreatePolledStatusCommands(Object symbolGroup)
    {
      if (symbolGroup == null)
      {
        throw new ArgumentNullException("symbolGroup");
      }
      // Accepting every GetStatusAttribute means each decorated property yields one polled
      // command, taking its first attribute.
      return CreateStatusCommands(symbolGroup, getStatus => true);
    }

    /// <summary>
    /// Creates the conditional status commands from a property symbol group instance.
    /// </summary>
    /// <param name="symbolGroup">The symbol group.</param>
    /// <param name="predicate">The predicate.</param>
    /// <exception cref="System.ArgumentNullException">symbolGroup</exception>
    public static IEnumerable<IFirmwareCommand> CreateConditionalStatusCommands(Object symbolGroup, Func<GetStatusAttribute, Boolean> predicate)
    {
      if (symbolGroup == null)
      {
        throw new ArgumentNullException("symbolGroup");
      }
      return CreateStatusCommands(symbolGroup, predicate);
    }

    /// <summary>
    /// Walks public and non-public instance properties of the symbol group and builds one command
    /// per property that carries a matching GetStatusAttribute.
    /// </summary>
    private static IEnumerable<IFirmwareCommand> CreateStatusCommands(Object symbolGroup, 
      Func<GetStatusAttribute, Boolean> predicate)
    {
      var statusCommands = new List<IFirmwareCommand>();
      var symbolProperties = symbolGroup.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

      foreach (PropertyInfo symbolPropertyinfo in symbolProperties)
      {
        // FirstOrDefault with the predicate picks only the first matching attribute per property,
        // even though the attribute allows multiples.
        GetStatusAttribute getStatus = symbolPropertyinfo.GetCustomAttributes(
              false).OfType<GetStatusAttribute>().FirstOrDefault(predicate);

        if (getStatus != null)
        {
          // The bridge lives on the attribute instance, so it is rebound here to this property and
          // target before its UpdateProperty is used as the reply callback.
          getStatus.StatusBridge.PropertyInfo = symbolPropertyinfo;
          getStatus.StatusBridge.Target = symbolGroup;

          statusCommands.Add(new FirmwareCommand(getStatus.FirmwareCommandInfo,
            getStatus.StatusBridge.UpdateProperty));
        }
      }


      return statusCommands;
    }

    /// <summary>
    /// Creates a dictonary of the IProperty to SetStatus common command info
    /// </summary>
    /// <param name="symbolGroup">The symbol group.</param>
    /// <param name="predicate">The predicate.</param>
    /// <returns>dictionary of the IProperty and set statuses</returns>
    /// <exception cref="System.ArgumentNullException">symbolgroup</exception>
    public static IDictionary<IProperty, SetStatusAttribute> CreateSetPropertyLookup(Object symbolGroup,
      Func<SetStatusAttribute, Boolean> predicate)
    {
      if (symbolGroup == null)
      {
        throw new ArgumentNullException("symbolGroup");
      }
      
      // Maps each property instance to its first matching SetStatusAttribute; properties whose
      // value is not an IProperty or is null are skipped.
      IDictionary<IProperty, SetStatusAttribute> setStatusAttributes = new Dictionary<IProperty, SetStatusAttribute>();
      var symbolProperties = symbolGroup.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

      foreach (PropertyInfo symbolPropertyinfo in symbolProperties)
      {
        SetStatusAttribute setStatus = symbolPropertyinfo.GetCustomAttributes(
          false).OfType<SetStatusAttribute>().FirstOrDefault(predicate);

        if (setStatus != null)
        {
          IProperty property = symbolPropertyinfo.GetValue(symbolGroup, null) as IProperty;
          if (property != null)
          {
            // Add throws if two reflected properties return the same IProperty instance.
            setStatusAttributes.Add(property, setStatus);            
          }
        }
      }

      return setStatusAttributes;
    }


    /// <summary>
    /// Converts the <see cref="FirmwareCommand"/> to a string.
    /// </summary>
    /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
    public override string ToString()
    {
      if (FirmwareCommandInfo != null)
      {
        return FirmwareCommandInfo.ToString();
      }
      return base.ToString();
    }

    private void Initialize(IFirmwareCommandInfo firmwareCommandInfo, Byte[] commandData, Action<Byte[]> deviceCallback, CallbackTime callbackTime = CallbackTime.None)
    {
      FirmwareCommandInfo = firmwareCommandInfo;
      if (commandData != null)
      {
        // A defensive copy keeps the caller's array and the command's payload independent.
        CommandData = new Byte[commandData.Length];
        Array.Copy(commandData, CommandData, commandData.Length);
      }
      else
      {
        CommandData = null;
      }
      DeviceCallback = deviceCallback;
      CallbackTime = callbackTime;
    }

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="other">An object to compare with this object.</param>
    /// <returns>
    /// True if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
    /// </returns>
    public Boolean Equals(IFirmwareCommand other)
    {
      if (other == null)
      {
        return false;
      }
      // Equality uses FirmwareCommandInfo identity (type and id) plus payload contents; the
      // callback and callback time are ignored.
      return other.FirmwareCommandInfo.Equals(FirmwareCommandInfo) && DriverHelper.ArrayEquals(other.CommandData, CommandData);    
    }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="System.Object"/>.
    /// </returns>
    public override int GetHashCode()
    {
      // Hashes only the command id and payload size, which equal commands always share.
      return FirmwareCommandInfo.CommandId.GetHashCode() ^ 
        CommandDataSize.GetHashCode();
    }
  }
}
