// Stand-in for the status-channel (data logging) packets of the robot vendor's base library (not
// available here). Written from their callers in part 013: a packet carries one parameter value of
// one machine object under a subscription topic. On the wire (TCP/UDP status channel) a packet is
// a 4-byte little-endian length followed by: topic (int32), object id (16 bytes), time stamp ticks
// (int64), parameter name (BinaryWriter string), data type (byte), value.
namespace Telbezo.Palplus.Base
{
    using System;
    using System.IO;

    public enum DataLoggingType : byte
    {
        Unknown = 0,
        Boolean = 1,
        Int = 2,
        Double = 3,
        String = 4,
        ToolState = 5,
    }

    /// <summary>
    /// States of an old-style tool holder.
    /// </summary>
    public enum ToolStates
    {
        Empty = 0,
        Carry = 1,
        Parked = 2,
    }

    public class DataLoggingPacket
    {
        public const string ActualTemperatureParameter = "ActualTemperature";
        public const string SignalParameter = "SignalState";
        public const string ToolPresentParameter = "ToolPresent";

        public Guid ObjectId { get; set; }

        public string ParameterName { get; set; }

        public object Data { get; set; }

        public SubscriptionTopics Topic { get; set; }

        public DateTime TimeStamp { get; set; }

        public DataLoggingType DataType
        {
            get
            {
                if (this.explicitType.HasValue)
                {
                    return this.explicitType.Value;
                }

                if (this.Data is bool)
                {
                    return DataLoggingType.Boolean;
                }

                if (this.Data is int)
                {
                    return DataLoggingType.Int;
                }

                if (this.Data is double)
                {
                    return DataLoggingType.Double;
                }

                return this.Data is string ? DataLoggingType.String : DataLoggingType.Unknown;
            }

            set
            {
                this.explicitType = value;
            }
        }

        /// <summary>
        /// A packet names an object and a parameter and carries a value.
        /// </summary>
        public bool IsValid
        {
            get { return this.ObjectId != Guid.Empty && !string.IsNullOrEmpty(this.ParameterName) && this.Data != null; }
        }

        private DataLoggingType? explicitType;

        public static DataLoggingPacket CreateActualTemperature(Guid objectId, double temperatureSi)
        {
            return Create(objectId, ActualTemperatureParameter, temperatureSi, SubscriptionTopics.ActualTemperatures);
        }

        public static DataLoggingPacket CreateSignal(Guid objectId, bool signalState)
        {
            return Create(objectId, SignalParameter, signalState, SubscriptionTopics.Signals);
        }

        public static DataLoggingPacket CreateToolPresent(Guid objectId, bool toolPresent)
        {
            return Create(objectId, ToolPresentParameter, toolPresent, SubscriptionTopics.States);
        }

        private static DataLoggingPacket Create(Guid objectId, string parameterName, object data, SubscriptionTopics topic)
        {
            return new DataLoggingPacket { ObjectId = objectId, ParameterName = parameterName, Data = data, Topic = topic, TimeStamp = DateTime.Now };
        }

        public override string ToString()
        {
            return string.Format("[{0} {1}.{2}={3}]", this.Topic, this.ObjectId, this.ParameterName, this.Data);
        }
    }

    /// <summary>
    /// Reads and writes packets of the binary status channel.
    /// </summary>
    public static class DataLoggingPacketHelper
    {
        /// <summary>
        /// Reads one length-prefixed packet from the stream into the buffer.
        /// </summary>
        public static void ReadNextDataPacket(Stream stream, ref byte[] buffer)
        {
            var header = ReadExactly(stream, 4);
            var length = BitConverter.ToInt32(header, 0);
            if (length <= 0 || length > 1 << 20)
            {
                throw new InvalidDataException("Invalid status packet length " + length);
            }

            buffer = ReadExactly(stream, length);
        }

        public static DataLoggingPacket ToDataLoggingPacket(byte[] data)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                var packet = new DataLoggingPacket
                {
                    Topic = (SubscriptionTopics)reader.ReadInt32(),
                    ObjectId = new Guid(reader.ReadBytes(16)),
                    TimeStamp = new DateTime(reader.ReadInt64()),
                    ParameterName = reader.ReadString(),
                };
                var type = (DataLoggingType)reader.ReadByte();
                switch (type)
                {
                    case DataLoggingType.Boolean:
                        packet.Data = reader.ReadBoolean();
                        break;
                    case DataLoggingType.Int:
                    case DataLoggingType.ToolState:
                        packet.Data = reader.ReadInt32();
                        break;
                    case DataLoggingType.Double:
                        packet.Data = reader.ReadDouble();
                        break;
                    case DataLoggingType.String:
                        packet.Data = reader.ReadString();
                        break;
                    default:
                        throw new InvalidDataException("Unknown status data type " + type);
                }

                packet.DataType = type;
                return packet;
            }
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            var read = 0;
            while (read < count)
            {
                var n = stream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    throw new IOException("The status channel was closed.");
                }

                read += n;
            }

            return buffer;
        }
    }
}
