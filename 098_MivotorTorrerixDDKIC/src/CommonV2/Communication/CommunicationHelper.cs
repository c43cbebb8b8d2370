/*
 * Builds and parses the firmware's ASCII packets. Each packet is a two-byte little-endian length,
 * one operation character, a four-digit command ID, a comma, the command name, a comma, the
 * command data and a closing \r. A separate two-byte 0x2B,0x0D marker ends a multiple-response
 * stream. Type and ID are read at fixed offsets, while name, data and error text are found by
 * counting commas from the one after the ID in GetBytesBetweenDelimiters, which relies on the
 * length header read by GetPacketLength. CreateHostToDevicePacket writes the same layout into a
 * caller's buffer, and CreateDeviceToHostPacket and the Default*Response methods turn incoming
 * packets into emulated replies.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using Mivotor.Torrerix.DDK.IC.Common;

// ReSharper disable once CheckNamespace
namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
  public static class CommunicationHelper
  {
    /// <summary>
    /// Cache for NoErrorResponse; stays null until the property is first read.
    /// </summary>
    private static byte[] s_NoErrorResponse;

    internal static byte[] NoErrorResponse
    {
      get
      {
        // Built on first read and reused afterwards: a get-error reply whose name field is "info"
        // and whose data is the ASCII text "No Error".
        if(s_NoErrorResponse == null)
        {
          s_NoErrorResponse = FirmwareCommand.ToBytes(
            new FirmwareCommand(
              new FirmwareCommandInfo(Communication.GetErrorCommand.FirmwareCommandInfo.CommandType, 
                                      Communication.GetErrorCommand.FirmwareCommandInfo.CommandId,
                                      s_Info),
              Encoding.ASCII.GetBytes(s_NoError)));
        }
        return s_NoErrorResponse;
      }
    }

    public static int GetPacketLength(byte[] packet)
    {
      if(packet == null)
      {
        throw new ArgumentNullException("packet");
      }
      if(packet.Length < LengthBytes)
      {
        throw new InvalidOperationException("invalid packet length");
      }
      // The end marker 0x2B,0x0D has no length header and counts as 2 bytes. Otherwise byte 0 is
      // the low byte and byte 1 the high byte, so 0x14,0x00 gives 20 and 0x00,0x01 gives 256.
      return IsEndOfGetMultipleResponse(packet) ? 2 : (packet[1] << 8) + packet[0];
    }

    public static ushort GetPacketLength(IFirmwareCommand command)
    {
      // Matches the layout written by CreateHostToDevicePacket. Example: name "OVNO" with 4 data
      // bytes gives 2+1+4+1+4+1+4+1 = 18.
      return (ushort)(LengthBytes                    //数据包长度
                      + s_OperationSize              //Get/Set操作标记
                      + s_CommandIdSize              //CommandId字段大小
                      + 1                            //CommandId后面的,字段
                      + command.FirmwareCommandInfo.CommandName.Length //命令字符串长度
                      + 1                            //命令字符串后面的,
                      + command.CommandDataSize      //命令的值数据缓存大小
                      + 1);                          //命令的值数据后面的\r
    }

    public static CommandType GetCommandType(byte[] packet)
    {
      if(packet == null)
      {
        throw new ArgumentNullException("packet");
      }
      if(packet.Length <= s_OperationByteIndex)
      {
        throw new InvalidOperationException("invalid packet length");
      }

      // Looks up the byte at index 2 among the known type characters; an unknown byte gives
      // CommandType.None rather than an error.
      foreach(var pair in FirmwareCommandInfo.CommandTypeChars)
      {
        if(pair.Value == packet[s_OperationByteIndex])
        {
          return pair.Key;
        }
      }

      return CommandType.None;
    }

    public static ushort GetCommandId(byte[] packet)
    {
      if(packet == null)
      {
        throw new ArgumentNullException("packet");
      }
      // The ID occupies bytes 3 to 6, so at least 8 bytes are required.
      if(packet.Length <= s_CommandIdByteIndex + s_CommandIdSize)
      {
        throw new InvalidOperationException("invalid packet length");
      }

      byte[] commandIdBytes = new byte[s_CommandIdSize];
      Array.Copy(packet, s_CommandIdByteIndex, commandIdBytes, 0, s_CommandIdSize);

      ushort commandId;
      // The four ASCII digits are parsed by ByteConverterHelper; if parsing fails the result is
      // CommonConstants.NotAvailable instead of an exception.
      return ByteConverterHelper.TryConvertToValue(commandIdBytes, out commandId) ? commandId : CommonConstants.NotAvailable;
    }

    public static string GetCommandName(byte[] packet)
    {
      //当前包例如:0筱5114,OVNO,1234\r
      byte[] bytes = GetBytesBetweenDelimiters(packet, 0, FieldDelimiter, new[] { FieldDelimiter, PacketDelimiter });
      // Reads the field after the comma that follows the ID, up to the next comma or the final \r;
      // for ...,OVNO,1234\r this is "OVNO".
      return Encoding.ASCII.GetString(bytes);
    }

    /// <summary>
    /// Returns everything after the comma that ends the name, up to but not including the final \r,
    /// with any commas in the data kept: ...,OVNO,1234\r gives "1234". The result is null when the
    /// data is empty or no \r sits at the last byte of the declared length.
    /// </summary>
    public static byte[] GetCommandData(byte[] packet)
    {
      //当前包例如:0,0015,OVNO,1234\r
      return GetBytesBetweenDelimiters(packet, 1, FieldDelimiter, new[] { PacketDelimiter });
    }

    /// <summary>
    /// Takes the bytes after the third comma, counted from the one after the ID, up to the final
    /// \r. With n/a,60007,AQ,152\r after the ID the result is "AQ,152". A missing field gives an
    /// empty string.
    /// </summary>
    public static string GetErrorCommand(byte[] packet)
    {
      //当前包例如:0,6055,n/a,60007,AQ,152\r
      byte[] bytes = GetBytesBetweenDelimiters(packet, s_ErrorCommandFieldDelimiterIndex, FieldDelimiter, new[] { PacketDelimiter });
      return bytes == null ? string.Empty : Encoding.ASCII.GetString(bytes);
    }

    //获取例如:0,5114,OVNO,1234,\r中两个,,包含在内的值
    private static byte[] GetBytesBetweenDelimiters(byte[] packet, int position, byte startDelimiter, byte[] endDelimiters)
    {
      if (packet == null)
      {
        throw new ArgumentNullException("packet");
      }
      // The scan is bounded by the length header, so the array must hold at least that many bytes.
      int availablePacketLength = GetPacketLength(packet);
      int fieldIndex = 0;                                     //当前包中，目标字符串在该包中的\\第几个字符串"字段"（无论是command name还是command data的字符串，都当成"字段"）
      int startByteIndex = 0;                 //\\逗号开始的位置。对于command name \\是指从commandId（3筱5114,OVNO,1234\r）逗号开始的位置。对于command data \\是指包中command name结束的逗号（0筱557,OVNO,1234\r）逗号开始的位置
      int endByteIndex = 0;                                 //src中空格开始的位置
      int startDelimiterCount = 0;                           //\\从该包开始数的逗号个数
      // The scan starts at index 7, the comma right after the ID, so that comma is number 0;
      // position selects which comma's following byte becomes the start.
      for (int i = s_StringIdByteIndex - 1; i < availablePacketLength; i++)//跳过对0筱5114,0557,OVNO,1234,\r逗号之前字段（互相通信的序号）的检查 ，usbnum ,cmdid ,cmd name ,cmd data
      {
        if (packet[i] == startDelimiter)//如果是逗号
        {
          if (startDelimiterCount == position)//position为2代表命令值，确保是命令值的时候并且是逗号
          {
            startByteIndex = i + 1;
          }
          startDelimiterCount++;//\\从该包开始数的逗号个数逐渐增加 
        }
        // A comma ends the field anywhere after the start, but \r ends it only as the last byte of
        // the declared length. The end index is the byte before the delimiter, or the delimiter
        // itself when it sits right at the start.
        if (endDelimiters.Where(t => packet[i] == t && startByteIndex != 0 && i >= startByteIndex).Any(t => packet[i] != PacketDelimiter || i == availablePacketLength - 1))
        {
          endByteIndex = i > startByteIndex ? i - 1 : i;
        }

        // The first end found stops the scan; if none is found, endByteIndex stays 0 and the
        // method returns null.
        if (endByteIndex != 0)
        {
          break;
        }
      }

      // Both indexes must be set and in range, and a field that would start on the final \r yields
      // null.
      if (startByteIndex != 0 && endByteIndex != 0 &&
          startByteIndex < availablePacketLength && endByteIndex < availablePacketLength &&
          startByteIndex <= endByteIndex && (packet[startByteIndex] != PacketDelimiter || startByteIndex != availablePacketLength - 1))
      {
         int len = endByteIndex - startByteIndex + 1;
        byte[] data = new byte[len];
        Array.Copy(packet, startByteIndex, data, 0, len);
        return data;
      }

      return null;
    }

    public static byte[] GetLastDataBytes(byte[] bytes)
    {
      if(bytes == null)
      {
        throw new ArgumentNullException("bytes");
      }

      // Walks back to the last comma that still has bytes after it and returns those bytes.
      // "A,B,12" gives "12"; for "A,B," the trailing comma is passed over and "B," is returned.
      // Null when no such comma exists.
      for(int i = bytes.Length - 1; i >= 0; i--)
      {
        if(bytes[i] == FieldDelimiter)//0x2c
        {
          int length = bytes.Length - i - 1;
          if(length > 0)
          {
            byte[] result = new byte[length];
            Array.Copy(bytes, i + 1, result, 0, length);
            return result;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Fills senderBuffer from index 0 and returns command.CommandSize, not the number of bytes
    /// written. The buffer must hold the header, ID and name; only the data is clipped to fit, and
    /// one byte is always kept for the closing \r.
    /// </summary>
    public static uint CreateHostToDevicePacket(IFirmwareCommand command, byte[] senderBuffer)
    {
      uint commandSize = command.CommandSize;

      int indexOfSenderBuffer = 0;

      //填充命令长度
      senderBuffer[indexOfSenderBuffer++] = (byte)(commandSize & 0xff);
      // Little-endian header; only the low 16 bits of CommandSize are written.
      senderBuffer[indexOfSenderBuffer++] = (byte)(commandSize >> 8);

      //填充命令标记
      if(FirmwareCommandInfo.CommandTypeChars.ContainsKey(command.FirmwareCommandInfo.CommandType))
      {
        // A type with no known character writes nothing here, so the ID and all later fields start
        // one byte earlier.
        senderBuffer[indexOfSenderBuffer++] = FirmwareCommandInfo.CommandTypeChars[command.FirmwareCommandInfo.CommandType];
      }

      //填充CommandID
      string commandId = command.FirmwareCommandInfo.CommandId.ToString(
        string.Format(CultureInfo.CurrentCulture, "D{0}", s_CommandIdSize));//method command id-->0028
      // Format D4 pads the ID to four digits, e.g. 28 becomes "0028", and exactly four bytes are
      // copied.
      byte[] commandIdBytes = Encoding.ASCII.GetBytes(commandId);
      Array.Copy(commandIdBytes, 0, senderBuffer, indexOfSenderBuffer, s_CommandIdSize);
      indexOfSenderBuffer += s_CommandIdSize;

      //填充",",ascii,0x2c
      senderBuffer[indexOfSenderBuffer++] = FieldDelimiter;

      //填充CommandString
      byte[] commandString = Encoding.ASCII.GetBytes(command.FirmwareCommandInfo.CommandName);
      if(commandString.Length > 0)
      {
        Array.Copy(commandString, 0, senderBuffer, indexOfSenderBuffer, commandString.Length);
        indexOfSenderBuffer += commandString.Length;
      }

      //填充",",ascii,0x2c 
      senderBuffer[indexOfSenderBuffer++] = FieldDelimiter;

      //填充CommandData
      if(command.CommandData != null)
      {
        // One byte is held back for the \r written after the data.
        int leftSpace = senderBuffer.Length - indexOfSenderBuffer - 1;
        long maxCopySize = Math.Min(command.CommandDataSize, leftSpace);//防止超出buffer的长度
        Array.Copy(command.CommandData, 0, senderBuffer, indexOfSenderBuffer, maxCopySize);
        indexOfSenderBuffer += (int)maxCopySize;
      }

      //填充包结尾,ascii,\r,0x0D
      senderBuffer[indexOfSenderBuffer] = PacketDelimiter;

      return commandSize;
    }

    //将包分为命令头和命令数据，并将命令类型的字符由set转为返回用的get
    public static byte[] CreateDeviceToHostPacket(byte[] packet)
    {
      int packetLength = GetPacketLength(packet);//通过包头部信息获取包的长度
      byte[] deviceToHostPacket = new byte[packetLength];//创建长度对应的字节数组
      Array.Copy(packet, deviceToHostPacket, packetLength);//拷贝包到新字节数组
      deviceToHostPacket[s_OperationByteIndex] = GetResponseOperationTypeChar(packet[s_OperationByteIndex]);//将包头的命令类型的字符由set转为返回用的get
      return deviceToHostPacket;
    }

    /// <summary>
    /// Parses data as a whole command, replaces its data with value converted to bytes and
    /// serialises it again. Throws InvalidOperationException when value's type cannot be converted.
    /// </summary>
    public static byte[] DefaultGetResponse<T>(byte[] data, T value)
    {
      byte[] dataBytes;
      if(ByteConverterHelper.TryConvertToBytes(value, out dataBytes))
      {
        IFirmwareCommand command = FirmwareCommand.FromBytes(data);
        command.CommandData = dataBytes;
        return FirmwareCommand.ToBytes(command);
      }
      throw new InvalidOperationException("data type not supported");
    }

    /// <summary>
    /// Converts the data field of the incoming packet into value, which is written back through
    /// ref, and answers with the same packet marked Get. An unconvertible type throws
    /// InvalidOperationException.
    /// </summary>
    public static byte[] DefaultSetResponse<T>(byte[] data, ref T value)
    {
      if(ByteConverterHelper.TryConvertToValue(GetCommandData(data), out value))
      {
        return CreateDeviceToHostPacket(data);
      }
      throw new InvalidOperationException("data type not supported");
    }

    public static byte[] DefaultCommandResponse(byte[] data)
    {
      return CreateDeviceToHostPacket(data);
    }

    /// <summary>
    /// For an error packet, the ID field gives the command ID and the name field is matched against
    /// FirmwareErrorLevel names.
    /// </summary>
    internal static FirmwareError FromBytes(byte[] bytes)
    {
      ushort commandId = GetCommandId(bytes);
      ushort errorLevel = GetErrorLevel(GetCommandName(bytes));

      return new FirmwareError(commandId, errorLevel);
    }

    internal static bool IsEndOfGetMultipleResponse(byte[] bytes)
    {
      // Checks only bytes 0 and 1 for 0x2B,0x0D; the array must not be null.
      return bytes.Length >= LengthBytes && bytes[0] == EndOfGetAll && bytes[LengthBytes - 1] == PacketDelimiter;
    }

    internal static byte[] CreateAckPacket(IFirmwareCommandInfo command)
    {
      // The ack reuses the command's info with Communication.AckBytes as data, in a buffer sized
      // exactly to CommandSize.
      IFirmwareCommand ackCommand = FirmwareCommand.CreateCommand(command, Communication.AckBytes);
      uint length = ackCommand.CommandSize;
      byte[] ackPacket = new byte[length];
      CreateHostToDevicePacket(ackCommand, ackPacket);

      return ackPacket;
    }

    /// <summary>
    /// Maps each ConfigNode to its upload-data command info, with command IDs 0, 1 and 3.
    /// </summary>
    public static readonly IDictionary<ConfigNode, IFirmwareCommandInfo> UploadDataCommands = new Dictionary<ConfigNode, IFirmwareCommandInfo>
    {
      { ConfigNode.CD, new FirmwareCommandInfo(CommandType.UploadData, 0, "CD data") },
      { ConfigNode.ED, new FirmwareCommandInfo(CommandType.UploadData, 1, "ED data") },
      { ConfigNode.QD, new FirmwareCommandInfo(CommandType.UploadData, 3, "QD data") }
    };


    internal static bool IsUploadCommand(IFirmwareCommandInfo command)
    {
      // Null gives false; otherwise the command must equal one of the UploadDataCommands values.
      return command != null && UploadDataCommands.Values.Contains(command);
    }

    public static bool IsGetOperationType(byte[] response)
    {
      // True when byte 2 holds the Get character; a null or too-short array gives false.
      return response != null && response.Length > s_OperationByteIndex &&
             response[s_OperationByteIndex] == FirmwareCommandInfo.CommandTypeChars[CommandType.Get];
    }

    internal static bool IsCommandRelatedError(byte[] response)
    {
      // Byte 3 is the first digit of the command ID, so this is true when that digit is '9'.
      return response != null && response.Length > s_CommandIdByteIndex && response[s_CommandIdByteIndex] == s_CommandRelatedErrorByte;
    }

    public static byte[] PacketListToBytesArray(List<byte[]> list)
    {
      int length = 0;
      //ReSharper disable once AssignNullToNotNullAttribute
      IEnumerable<byte[]> packets = list.Where(bytes => bytes != null);
      foreach(byte[] bytes in packets)
      {
        length += bytes.Length;
      }

      byte[] packet = new byte[length];
      int index = 0;
      foreach(byte[] bytes in packets)
      {
        Array.Copy(bytes, 0, packet, index, bytes.Length);
        index += bytes.Length;
      }
      return packet;
    }

    /// <summary>
    /// bytes must hold whole packets back to back. Each packet's first two bytes give its length,
    /// and a 0x2B,0x0D marker counts as a 2-byte packet.
    /// A zero length ends the split; the bytes from there on are left out.
    /// </summary>
    public static List<byte[]> BytesArrayToPacketList(byte[] bytes)
    {
      List<byte[]> list = new List<byte[]>();

      for(int index = 0; index < bytes.Length;)
      {
        // Each header is read from the two bytes at index, so every packet start needs two bytes
        // left. Example: an 8-byte packet followed by 0x2B,0x0D gives a list of one 8-byte and one
        // 2-byte array.
        int packetLength = GetPacketLength(new[] { bytes[index], bytes[index + 1] });
        if(packetLength == 0)
        {
          break;
        }
        byte[] packet = new byte[packetLength];
        Array.Copy(bytes, index, packet, 0, packetLength);
        list.Add(packet);
        index += packetLength;
      }

      return list;
    }

    public static byte[] CreateSimulateResponse<T>(Func<T> function, IFirmwareCommandInfo commandInfo, ref T changedField)
    {
      if(function != null)
      {
        // When a function is given, its result is stored in changedField first, so the caller's
        // field and the response agree; without one, the field's current value is sent.
        changedField = function.Invoke();
      }
      IFirmwareCommand command = FirmwareCommand.CreateCommand(commandInfo, changedField);
      return FirmwareCommand.ToBytes(command);
    }

    public static byte[] GetBytes(byte[] bytes, int startIndex, int length)
    {
      if (bytes == null)
      {
        throw new ArgumentNullException("bytes");
      }
      // Checks only that startIndex plus length fits within bytes.
      if (bytes.Length < startIndex + length)
      {
        throw new InvalidOperationException("invalid bytes length");
      }

      byte[] result = new byte[length];
      Array.Copy(bytes, startIndex, result, 0, length);
      return result;
    }

    //将包头的命令类型的字符由set转为返回用的get
    private static byte GetResponseOperationTypeChar(byte operationTypeChar)
    {
      byte responseOperationTypeChar = operationTypeChar;
      // Only Set is turned into Get; every other type character is returned unchanged.
      if(operationTypeChar == FirmwareCommandInfo.CommandTypeChars[CommandType.Set])//set转为get
      {
        responseOperationTypeChar = FirmwareCommandInfo.CommandTypeChars[CommandType.Get];
      }
      return responseOperationTypeChar;
    }

    private static ushort GetErrorLevel(string levelString)
    {
      // Case-insensitive match against FirmwareErrorLevel names; no match, including a null
      // string, gives 0.
      return (from FirmwareErrorLevel level in Enum.GetValues(typeof(FirmwareErrorLevel))
              where level.ToString().Equals(levelString, StringComparison.InvariantCultureIgnoreCase)
              select (ushort)level).FirstOrDefault();
    }

    // ReSharper disable once InconsistentNaming
    private static readonly string s_Info = "info";
    private static readonly string s_NoError = "No Error";
    internal static readonly byte PacketDelimiter = 0x0D;
    internal static readonly byte EndOfGetAll = 0x2B;
    internal static readonly byte FieldDelimiter = 0x2C;
    internal static readonly ushort LengthBytes = 0x2;
    private static readonly ushort s_OperationSize = 1;  //Get/Set操作标记
    private static readonly ushort s_DelimiterSize = 1;  //分隔符表示的字符数（逗号，分号等）
    private static readonly ushort s_CommandIdSize = 4;  //CommandId字段数据长度
    private static readonly int s_OperationByteIndex = 2; //Get/Set操作对应的字节偏移
    private static readonly int s_CommandIdByteIndex = 3; //CommandId对应的字节偏移
    private static readonly byte s_CommandRelatedErrorByte = 0x39;//'9'
    /// <summary>
    /// Equals 8, the first byte of the command name; the comma scan starts one byte before it, at
    /// the comma after the ID.
    /// </summary>
    private static readonly int s_StringIdByteIndex = s_CommandIdByteIndex + s_CommandIdSize + s_DelimiterSize;//command name(string title)对应的字节偏移
    /// <summary>
    /// Passed as the position to GetBytesBetweenDelimiters, i.e. the third comma counted from the
    /// one after the ID.
    /// </summary>
    private static readonly int s_ErrorCommandFieldDelimiterIndex = 2;//command 之后的逗号增加，始终是这个分隔符index
    /// <summary>
    /// (new byte[]{EndOfGetAll, PacketDelimiter}) ==> 0x2b 0x0d
    /// </summary>
    public static readonly byte[] GetAllResponse = new[] { EndOfGetAll, PacketDelimiter };
  }
}
