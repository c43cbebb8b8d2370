namespace Brimerel.Automation.Motion.Devices.LightweightControllerClient
{
    using System;
    using System.IO;
    using System.Text;
    using Brimerel.Automation.Motion.Devices.Common;
    using Brimerel.Automation.Motion.Devices.ThermotorTransportLayer;

    /// <summary>
    /// The command set of a lightweight motion controller (a mover with up to four axes, its
    /// location database, settings, temperature unit and barcode reader), reached through a
    /// Transport at one bus address.
    /// </summary>
    /// <remarks>
    /// A request is the command byte followed by its arguments; the reply starts with a status byte,
    /// 0 for done or the module error code, followed by the results. Numbers are little-endian
    /// (ushort, uint, IEEE float), a bool is one byte, a string is its length in one byte and then
    /// its ASCII characters.
    /// </remarks>
    public class LightweightController
    {
        private readonly Transport transport;

        /// <summary>
        /// Initializes a new instance of the LightweightController class.
        /// </summary>
        /// <param name="transport">The open transport the controller is reached through.</param>
        public LightweightController(Transport transport)
        {
            if (transport == null)
            {
                throw new ArgumentNullException("transport");
            }

            this.transport = transport;
        }

        /// <summary>
        /// The commands of the protocol.
        /// </summary>
        private enum Command : byte
        {
            /// <summary>Firmware version: ushort major, ushort minor, string build.</summary>
            Version = 0x01,

            /// <summary>Protocol versions spoken: ushort maximum, ushort minimum.</summary>
            Protocol = 0x02,

            /// <summary>Mover state: ushort summary, uint status flags.</summary>
            Status = 0x03,

            /// <summary>Position (bool commanded): four floats and the location name.</summary>
            PositionGet = 0x04,

            /// <summary>Diagnostic name of an axis (ushort axis): string.</summary>
            AxisNameGet = 0x05,

            /// <summary>Value of a setting (string key): float.</summary>
            SettingGet = 0x10,

            /// <summary>Sets a setting (string key, float value).</summary>
            SettingSet = 0x11,

            /// <summary>Starts the walk over the setting keys.</summary>
            KeyRewind = 0x12,

            /// <summary>Next setting key: string, empty after the last.</summary>
            KeyGetNext = 0x13,

            /// <summary>Starts the walk over the location database.</summary>
            LocDBRewind = 0x20,

            /// <summary>Next location name: string, empty after the last.</summary>
            LocDBGetNext = 0x21,

            /// <summary>A location (string name): ushort flags, four floats.</summary>
            LocationGet = 0x22,

            /// <summary>Defines a location (string name, ushort flags, four floats).</summary>
            LocationPut = 0x23,

            /// <summary>Empties the location database.</summary>
            LocationDeleteAll = 0x24,

            /// <summary>Recomputes the locations derived from the taught ones.</summary>
            LocDBReinterpolate = 0x25,

            /// <summary>Temperature unit: ushort status, ushort errors, four floats.</summary>
            TCStatus = 0x30,

            /// <summary>Barcode reader: bool attached, bool busy, ushort codes waiting.</summary>
            BCRStatus = 0x40,

            /// <summary>Oldest barcode read: bool present, string code.</summary>
            BCRNextRead = 0x41,
        }

        /// <summary>
        /// The status bits of the mover.
        /// </summary>
        [Flags]
        public enum MoverStatusFlags : uint
        {
            /// <summary>Ready to take commands.</summary>
            Available = 0x0001,

            /// <summary>Powered and running.</summary>
            Alive = 0x0002,

            /// <summary>Every axis has been homed.</summary>
            Homed = 0x0004,

            /// <summary>At the rear safe position.</summary>
            AtSafePosition = 0x0008,

            /// <summary>The gripper is closed.</summary>
            GripperClosed = 0x0010,

            /// <summary>A plate is in the gripper.</summary>
            PlatePresent = 0x0020,

            /// <summary>In an error state.</summary>
            InError = 0x0040,

            /// <summary>The last move has completed, or none was issued.</summary>
            Done = 0x0080,
        }

        /// <summary>
        /// The two-byte operational state of the mover, as the controller reports it (high byte the
        /// state, low byte its detail).
        /// </summary>
        public enum MoverStateSummary : ushort
        {
        }

        /// <summary>
        /// The status bits of the temperature unit.
        /// </summary>
        [Flags]
        public enum TCStatusFlags : ushort
        {
            /// <summary>The door is closed.</summary>
            Closed = 0x0001,

            /// <summary>The controller talks to the unit.</summary>
            Comms = 0x0002,

            /// <summary>The unit takes a command.</summary>
            Ready = 0x0004,

            /// <summary>Temperature control is on.</summary>
            Enabled = 0x0008,

            /// <summary>At the set point.</summary>
            AtSetPoint = 0x0010,

            /// <summary>Heating.</summary>
            Heating = 0x0020,

            /// <summary>Cooling.</summary>
            Cooling = 0x0040,

            /// <summary>In an error state; the cause is in TCErrorFlags.</summary>
            Error = 0x0080,
        }

        /// <summary>
        /// The error bits of the temperature unit, as the controller reports them.
        /// </summary>
        [Flags]
        public enum TCErrorFlags : ushort
        {
        }

        /// <summary>
        /// Attributes of a location in the database.
        /// </summary>
        [Flags]
        public enum LocationFlags : ushort
        {
            /// <summary>Holds plate form factors, not a place to move to.</summary>
            FormFactors = 0x0001,

            /// <summary>Holds a carrier identifier, not a place to move to.</summary>
            CSId = 0x0002,
        }

        /// <summary>
        /// Gets or sets the controller's bus address.
        /// </summary>
        public byte Address { get; set; }

        /// <summary>
        /// Reads the firmware version.
        /// </summary>
        public void Version(ref ushort major, ref ushort minor, ref string build)
        {
            BinaryReader r = this.Call(Command.Version, null);
            major = r.ReadUInt16();
            minor = r.ReadUInt16();
            build = ReadString(r);
        }

        /// <summary>
        /// Reads the range of protocol versions the controller speaks.
        /// </summary>
        public void Protocol(ref ushort maximumVersion, ref ushort minimumVersion)
        {
            BinaryReader r = this.Call(Command.Protocol, null);
            maximumVersion = r.ReadUInt16();
            minimumVersion = r.ReadUInt16();
        }

        /// <summary>
        /// Reads the state of the mover.
        /// </summary>
        public void Status(ref MoverStateSummary summary, ref MoverStatusFlags flags)
        {
            BinaryReader r = this.Call(Command.Status, null);
            summary = (MoverStateSummary)r.ReadUInt16();
            flags = (MoverStatusFlags)r.ReadUInt32();
        }

        /// <summary>
        /// Reads the actual (commanded false) or commanded (true) position of the four axes, and the
        /// name of the location it is at, empty when none.
        /// </summary>
        public void PositionGet(bool commanded, ref float axis0, ref float axis1, ref float axis2, ref float axis3, ref string locationName)
        {
            BinaryReader r = this.Call(Command.PositionGet, w => w.Write(commanded));
            axis0 = r.ReadSingle();
            axis1 = r.ReadSingle();
            axis2 = r.ReadSingle();
            axis3 = r.ReadSingle();
            locationName = ReadString(r);
        }

        /// <summary>
        /// Reads the diagnostic name of an axis.
        /// </summary>
        public void AxisNameGet(ushort axis, ref string name)
        {
            name = ReadString(this.Call(Command.AxisNameGet, w => w.Write(axis)));
        }

        /// <summary>
        /// Reads a setting.
        /// </summary>
        public void SettingGet(string key, ref float value)
        {
            value = this.Call(Command.SettingGet, w => WriteString(w, key)).ReadSingle();
        }

        /// <summary>
        /// Writes a setting.
        /// </summary>
        public void SettingSet(string key, float value)
        {
            this.Call(
                Command.SettingSet,
                w =>
                {
                    WriteString(w, key);
                    w.Write(value);
                });
        }

        /// <summary>
        /// Starts a walk over the setting keys (see KeyGetNext).
        /// </summary>
        public void KeyRewind()
        {
            this.Call(Command.KeyRewind, null);
        }

        /// <summary>
        /// Reads the next setting key of the walk; empty after the last.
        /// </summary>
        public void KeyGetNext(ref string key)
        {
            key = ReadString(this.Call(Command.KeyGetNext, null));
        }

        /// <summary>
        /// Starts a walk over the location database (see LocDBGetNext).
        /// </summary>
        public void LocDBRewind()
        {
            this.Call(Command.LocDBRewind, null);
        }

        /// <summary>
        /// Reads the next location name of the walk; empty after the last.
        /// </summary>
        public void LocDBGetNext(ref string locationName)
        {
            locationName = ReadString(this.Call(Command.LocDBGetNext, null));
        }

        /// <summary>
        /// Has the controller recompute the locations it derives from the taught ones.
        /// </summary>
        public void LocDBReinterpolate()
        {
            this.Call(Command.LocDBReinterpolate, null);
        }

        /// <summary>
        /// Reads a location of the database.
        /// </summary>
        public void LocationGet(string locationName, ref LocationFlags flags, ref float axis0, ref float axis1, ref float axis2, ref float axis3)
        {
            BinaryReader r = this.Call(Command.LocationGet, w => WriteString(w, locationName));
            flags = (LocationFlags)r.ReadUInt16();
            axis0 = r.ReadSingle();
            axis1 = r.ReadSingle();
            axis2 = r.ReadSingle();
            axis3 = r.ReadSingle();
        }

        /// <summary>
        /// Defines a location, or replaces the one of that name.
        /// </summary>
        public void LocationPut(string locationName, LocationFlags flags, float axis0, float axis1, float axis2, float axis3)
        {
            this.Call(
                Command.LocationPut,
                w =>
                {
                    WriteString(w, locationName);
                    w.Write((ushort)flags);
                    w.Write(axis0);
                    w.Write(axis1);
                    w.Write(axis2);
                    w.Write(axis3);
                });
        }

        /// <summary>
        /// Deletes every location of the database.
        /// </summary>
        public void LocationDeleteAll()
        {
            this.Call(Command.LocationDeleteAll, null);
        }

        /// <summary>
        /// Reads the state of the temperature unit.
        /// </summary>
        public void TCStatus(ref TCStatusFlags status, ref TCErrorFlags errors, ref float temperature, ref float humidity, ref float minTemperature, ref float maxTemperature)
        {
            BinaryReader r = this.Call(Command.TCStatus, null);
            status = (TCStatusFlags)r.ReadUInt16();
            errors = (TCErrorFlags)r.ReadUInt16();
            temperature = r.ReadSingle();
            humidity = r.ReadSingle();
            minTemperature = r.ReadSingle();
            maxTemperature = r.ReadSingle();
        }

        /// <summary>
        /// Reads the state of the barcode reader.
        /// </summary>
        public void BCRStatus(ref bool attached, ref bool busy, ref ushort codesWaiting)
        {
            BinaryReader r = this.Call(Command.BCRStatus, null);
            attached = r.ReadBoolean();
            busy = r.ReadBoolean();
            codesWaiting = r.ReadUInt16();
        }

        /// <summary>
        /// Takes the oldest code the reader has read: present is false, and the code empty, when
        /// none is waiting.
        /// </summary>
        public void BCRNextRead(ref bool present, ref string code)
        {
            BinaryReader r = this.Call(Command.BCRNextRead, null);
            present = r.ReadBoolean();
            code = ReadString(r);
        }

        private static void WriteString(BinaryWriter w, string s)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(s ?? string.Empty);
            if (bytes.Length > byte.MaxValue)
            {
                throw new ArgumentException("A string of the protocol holds at most 255 characters.");
            }

            w.Write((byte)bytes.Length);
            w.Write(bytes);
        }

        private static string ReadString(BinaryReader r)
        {
            int length = r.ReadByte();
            return Encoding.ASCII.GetString(r.ReadBytes(length));
        }

        private BinaryReader Call(Command command, Action<BinaryWriter> arguments)
        {
            MemoryStream request = new MemoryStream();
            using (BinaryWriter w = new BinaryWriter(request))
            {
                w.Write((byte)command);
                if (arguments != null)
                {
                    arguments(w);
                }
            }

            byte[] reply = this.transport.Exchange(this.Address, request.ToArray());
            if (reply.Length == 0)
            {
                throw new DeviceException("The controller sent an empty reply.");
            }

            if (reply[0] != 0)
            {
                throw new LightweightControllerException(reply[0]);
            }

            return new BinaryReader(new MemoryStream(reply, 1, reply.Length - 1));
        }
    }
}
