using System;
using System.Collections.Generic;
using System.Globalization;
using Mivotor.Torrerix.DDK.IC.Common;
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;

namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
  /// <summary>
  /// The FirmwareCommandInfo class is an instance having the command's information. It also implements an IEquatable&lt;T&gt; for comparisions.
  /// </summary>
  public class FirmwareCommandInfo : IFirmwareCommandInfo, IEquatable<IFirmwareCommandInfo>
  {

    /// <summary>
    /// One ASCII character per command type; CommandType.None maps to a space.
    /// </summary>
    internal static readonly IDictionary<CommandType, Byte> CommandTypeChars = new Dictionary<CommandType, Byte>
      {
        {CommandType.Get, (Byte)'G'},
        {CommandType.Set, (Byte)'S'},
        {CommandType.Control, (Byte)'C'},
        {CommandType.Handshake, (Byte)'H'},
        {CommandType.UploadData, (Byte)'U'},
        {CommandType.DownloadFirmware, (Byte)'D'},
        {CommandType.Error, (Byte)'E'},
        {CommandType.Read, (Byte)'R'},
        {CommandType.Write, (Byte)'W'},
        {CommandType.None, (Byte)' '}
      };

    /// <summary>
    /// Multiplier that separates the command type from the 16-bit id in UniqueCommandId.
    /// </summary>
    private static readonly UInt32 s_PacketTypeFactor = 100000;

    /// <summary>
    /// Indexes the of pair.
    /// </summary>
    /// <param name="type">The type.</param>
    public Int32 IndexOfPair(CommandType type)
    {
      // Assumes the enum values start at 1 so the result is a zero-based index.
      return (Int32)type - 1;
    }

    /// <summary>
    /// Gets the type of the command.
    /// </summary>
    /// <value>The type of the command.</value>
    public CommandType CommandType { get; private  set; }

    /// <summary>
    /// Gets the command id.
    /// </summary>
    /// <value>The command id.</value>
    public UInt16 CommandId { get; private set; }

    /// <summary>
    /// Gets the name of the command.
    /// </summary>
    /// <value>The name of the command.</value>
    public String CommandName { get; private set; }

    /// <summary>
    /// Gets the unique command id.
    /// </summary>
    /// <value>The unique command id.</value>
    public UInt32 UniqueCommandId
    {
      get
      {
        // Example: a type with value 2 and id 42 gives 2 * 100000 + 42 = 200042; since ids go up
        // to 65535 the type and id never overlap.
        return (UInt32)CommandType * s_PacketTypeFactor + (UInt32)CommandId;
      }
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="FirmwareCommandInfo"/> class.
    /// </summary>
    /// <param name="commandType">Type of the command.</param>
    /// <param name="commandId">The command id.</param>
    /// <param name="commandName">Name of the command.</param>
    public FirmwareCommandInfo(CommandType commandType, UInt16 commandId, String commandName)
    {
      CommandType = commandType;
      CommandId = commandId;
      CommandName = commandName;
    }

    /// <summary>
    /// Froms the bytes.
    /// </summary>
    /// <param name="packet">The packet.</param>
    public static IFirmwareCommandInfo FromBytes(Byte[] packet)
    {
      return new FirmwareCommandInfo(CommunicationHelper.GetCommandType(packet),
        CommunicationHelper.GetCommandId(packet), CommunicationHelper.GetCommandName(packet));
    }

    /// <summary>
    /// Creates the paired get and set firmware command information. Commands are of CommandType.Get 
    /// and CommandType.Set.
    /// </summary>
    /// <param name="commandId">The command id.</param>
    /// <param name="commandName">Name of the command.</param>
    public static IEnumerable<IFirmwareCommandInfo> CreatePair(UInt16 commandId, String commandName)
    {
      // Returns Get first and Set second, both with the same id and name.
      return new List<IFirmwareCommandInfo>
        {
          new FirmwareCommandInfo(CommandType.Get, commandId, commandName),
          new FirmwareCommandInfo(CommandType.Set, commandId, commandName),
        };
    }

    /// <summary>
    /// Creates a single firmware command information.
    /// </summary>
    /// <param name="commandType">Type of the command.</param>
    /// <param name="commandId">The command id.</param>
    /// <param name="commandName">Name of the command.</param>
    public static IEnumerable<IFirmwareCommandInfo> CreateSingle(CommandType commandType, UInt16 commandId, String commandName)
    {   
      return new List<IFirmwareCommandInfo>
        {
          new FirmwareCommandInfo(commandType, commandId, commandName)
        };
    }

    /// <summary>
    /// Converts the command type and command id to a string.
    /// </summary>
    /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
    public override String ToString()
    {
      // Example: a Get command with id 7 and name "Flow" prints as "G0007 Flow".
      return CommandType.ToString()[0] + CommandId.ToString("D4", CultureInfo.InvariantCulture) + " " + CommandName;
    }

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="other">An object to compare with this object.</param>
    /// <returns>
    /// True if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
    /// </returns>
    public Boolean Equals(IFirmwareCommandInfo other)
    {
      // Compares type and id only; commands differing just in name are equal.
      return other != null && UniqueCommandId == other.UniqueCommandId;
    }
  }
}
