/*
 * Builds and parses the framed packets exchanged with the device and computes their table-driven
 * CRC. A packet is a protocol byte, the marker 90 and a little-endian 16-bit length. Next comes a
 * 16-bit word packing a 4-bit system command over a 12-bit sub-command, then the data, and finally
 * a 4-byte little-endian CRC over all the bytes before it. CreateCrcLookupTable must run before
 * ComputeCRC or any packet builder, because it is the only place the static table is filled.
 * BuildHostToDevicePacket writes requests into a caller's buffer, while the Create/Default methods
 * return new reply packets built from a payload.
 */
using System;
using System.Globalization;
using System.Linq;
using Mivotor.Torrerix.DDK.IC.Common.Properties;

namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    public static class CommunicationHelper
    {
        /// <summary>
        /// One table shared by all callers; each call to CreateCrcLookupTable replaces it.
        /// </summary>
        private static uint[] m_CrcTable;

        /// <summary>
        /// Each entry is its index shifted right eight times. After every shift whose dropped bit
        /// was 1, the polynomial constant is XORed in.
        /// </summary>
        public static void CreateCrcLookupTable()
        {
            m_CrcTable = new uint[256];
            const uint crcPolynomial = 3988292384;
            for (uint i = 0; i < 256; i++)
            {
                var val = i;
                byte k;
                for (uint j = 0; j < 8; j++)
                {
                    k = (byte)(val & 1);
                    if (k != 0)
                    {
                        val = (val >> 1) ^ crcPolynomial;
                    }
                    else
                    {
                        val = val >> 1;
                    }
                }
                m_CrcTable[i] = val;
            }
        }

        /// <summary>
        /// Starts with all bits set and folds each of the first size bytes through the table,
        /// indexed by the low byte of crc XOR the data byte, then inverts the result. If the table
        /// has not been built, m_CrcTable is null and the lookup throws.
        /// </summary>
        public static uint ComputeCRC(byte[] data, uint size)
        {
            var crc = 0xFFFFFFFF;
            for (uint j = 0; j < size; j++)
            {
                var i = (crc ^ data[j]) & 0xFF;
                crc = ((crc >> 8) & 0x00FFFFFF) ^ m_CrcTable[i];
            }
            crc = ~crc;
            return crc;
        }
        public static ushort CrcSize
        {
            get { return m_CrcSize; }
        }

        /// <summary>
        /// For example, system 5 and sub 0x234 give 0x5234. Sub-command bits above the low 12 are
        /// dropped.
        /// </summary>
        public static ushort CombineCmds(byte systemCmd, ushort subCmd)
        {
            ushort combinedCmd = systemCmd;
            combinedCmd = (ushort)(combinedCmd << 12);
            combinedCmd |= (ushort)(subCmd & 0xFFF);
            return combinedCmd;
        }

        /// <summary>
        /// Takes the top four bits of a combined 16-bit command word.
        /// </summary>
        public static byte GetSystemCmd(ushort command)
        {
            return (byte)(command >> 12);
        }

        /// <summary>
        /// Takes the high nibble of the upper command byte; for example, 0x52 gives 5.
        /// </summary>
        public static byte GetSystemCmd(byte command)
        {
            return (byte)(command >> 4);
        }

        public static ushort GetSubCmd(ushort command)
        {
            return (ushort)(command & 0xFFF);
        }

        public static byte[] DevicePacketPayload(byte[] requestPacket)
        {
            // The length comes from bytes 2-3, little-endian. The copied payload starts at offset
            // 4, so it includes the command id.
            var responseLength = (requestPacket[3] << 8) | requestPacket[2];
            var payload = new byte[responseLength];
            Array.Copy(requestPacket, m_PacketPreambleSize, payload, 0, responseLength);
            return payload;
        }

        public static byte[] DevicePacketPayloadSmallEndian(byte[] requestPacket)
        {
            // Here byte 2 is the high byte with its top bit masked off, and byte 3 is the low
            // byte. For example, 0x80, 0x0A gives 10.
            var responseLength = ((requestPacket[2] & 0x7F) << 8) | requestPacket[3];
            var payload = new byte[responseLength];
            Array.Copy(requestPacket, m_PacketPreambleSize, payload, 0, responseLength);
            return payload;
        }

        /// <summary>
        /// Returns the number of bytes written. For example, 8 data bytes give a length field of
        /// 10, a CRC over bytes 0-13 and a return value of 18, so senderBuffer must hold
        /// CmdDataSize + 10 bytes.
        /// </summary>
        public static uint BuildHostToDevicePacket(Command cmd, byte[] senderBuffer)
        {
            var cmdDataSize = (ushort)cmd.CmdDataSize;
            senderBuffer[0] = 1;
            senderBuffer[1] = 90;
            var cmdSize = (ushort)(2 + cmdDataSize);
            senderBuffer[2] = (byte)(cmdSize & 0xFF);
            senderBuffer[3] = (byte)(cmdSize >> 0x8);
            var combined = CombineCmds(cmd.SystemCmdId, cmd.CmdId);
            senderBuffer[4] = (byte)(combined & 0xFF);
            senderBuffer[5] = (byte)(combined >> 0x8);
            if (cmd.CmdData != null && cmd.CmdDataSize > 0)
            {
                Array.Copy(cmd.CmdData, 0L, senderBuffer, m_PacketHeaderSize, (long)cmd.CmdDataSize);
            }
            var crc = ComputeCRC(senderBuffer, (uint)cmdDataSize + m_PacketHeaderSize);
            senderBuffer[cmdDataSize + m_PacketHeaderSize] = (byte)(crc & 0xFF);
            senderBuffer[cmdDataSize + m_PacketHeaderSize + 1] = (byte)(crc >> 8);
            senderBuffer[cmdDataSize + m_PacketHeaderSize + 2] = (byte)(crc >> 16);
            senderBuffer[cmdDataSize + m_PacketHeaderSize + 3] = (byte)(crc >> 24);
            return (uint)cmdDataSize + m_PacketHeaderSize + CrcSize;
        }

        public static byte[] CreateDeviceToHostPacket(byte[] payload)
        {
            var response = new byte[m_PacketPreambleSize + payload.Length + CrcSize];
            response[0] = 1;
            response[1] = 90;
            // BitConverter writes in the machine's byte order, which gives the little-endian
            // length at offset 2 on little-endian hosts.
            Array.Copy(BitConverter.GetBytes((short)payload.Length), 0, response, m_PacketMarkerSize, 2);
            Array.Copy(payload, 0, response, m_PacketPreambleSize, payload.Length);
            var crc = ComputeCRC(response, (uint)(payload.Length + m_PacketPreambleSize));
            Array.Copy(BitConverter.GetBytes(crc), 0, response, payload.Length + m_PacketPreambleSize, CrcSize);
            return response;
        }

        /// <summary>
        /// Echoes the first two bytes of the request, which are the command id, and appends the
        /// value's bytes as the reply payload. It throws if the value's type cannot be converted.
        /// </summary>
        public static byte[] DefaultGetResponse<T>(byte[] data, T value)
        {
            byte[] byteArray;
            if (!ByteConverterHelper.TryConvertToBytes(value, out byteArray))
                throw new InvalidOperationException("data type not supported");
            var payload = data.Take(2).Concat(byteArray).ToArray();
            return CreateDeviceToHostPacket(payload);
        }

        /// <summary>
        /// Converts the bytes after the command id into value, then replies with the command id
        /// only.
        /// </summary>
        public static byte[] DefaultSetResponse<T>(byte[] data, ref T value)
        {
            if (!ByteConverterHelper.TryConvertToValue(data.Skip(2).ToArray(), out value))
                throw new InvalidOperationException("data type not supported");
            return DefaultCommandResponse(data);
        }

        public static byte[] DefaultCommandResponse(byte[] data)
        {
            return CreateDeviceToHostPacket(data.Take(2).ToArray());
        }

        public static string GetErrorMessage(ResponseError responseError)
        {
            string message;
            switch (responseError)
            {
                case ResponseError.InvalidParameter:
                    message = string.Format(CultureInfo.CurrentCulture, Error.InvalidParameter);
                    break;
                case ResponseError.UnknownCommand:
                    message = string.Format(CultureInfo.CurrentCulture, Error.UnknownCommand);
                    break;
                case ResponseError.ModuleInDirectControl:
                    message = string.Format(CultureInfo.CurrentCulture, Error.ModuleIsInDirectControl);
                    break;
                case ResponseError.DiagnosticIsRunning:
                    message = string.Format(CultureInfo.CurrentCulture, Error.DiagnosticIsRunning);
                    break;
                case ResponseError.CalibrationIsRunning:
                    message = string.Format(CultureInfo.CurrentCulture, Error.CalibrationIsRunning);
                    break;
                case ResponseError.CRCChecksumFailed:
                    message = string.Format(CultureInfo.CurrentCulture, Error.CRCChecksumFailed);
                    break;
                case ResponseError.ResynchronizationOccurred:
                    message = string.Format(CultureInfo.CurrentCulture, Error.ResynchronizationOccurred);
                    break;
                case ResponseError.CommunicationBufferOverflowed:
                    message = string.Format(CultureInfo.CurrentCulture, Error.CommunicationBufferOverflowed);
                    break;
                case ResponseError.HardwareNotInstalled:
                    message = string.Format(CultureInfo.CurrentCulture, Error.HardwareNotInstalled);
                    break;
                default:
                    // Unlisted codes use the UnknownCommand text, with the code passed as a format
                    // argument.
                    message = string.Format(CultureInfo.CurrentCulture, Error.UnknownCommand, responseError);
                    break;
            }
            return message;
        }

        /// <summary>
        /// Byte counts used above: the CRC is 4 bytes, the length starts at offset 2, the preamble
        /// is 4 bytes, and the header including the command id is 6 bytes.
        /// </summary>
        private static readonly ushort m_CrcSize = 4;
        private static readonly ushort m_PacketMarkerSize = 2;
        private static readonly ushort m_PacketPreambleSize = 4;
        private static readonly ushort m_PacketHeaderSize = 6;
    }
}
