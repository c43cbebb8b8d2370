/*
 * Simulates a consumables device monitor's firmware. Each command handler takes a request packet
 * and returns a reply that CommunicationHelper builds from a Value<T> holder or a fixed value, so
 * a set is seen by later gets of the same holder. DetectConsumables places consumables on the
 * first tags, once in the constructor and again at each scan, using a static count shared by every
 * instance. Scans and tag checks do not answer with new data; they queue getters in m_Changes.
 * GetSimulatedChanges later drains that queue and runs each getter, so the reported values are the
 * ones current at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.DDK.IC.Common;
using Mivotor.Torrerix.DDK.IC.CommonV2;
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
    /// <summary>
    /// The firmware of a simulated consumables device monitor: it keeps the values its commands get and set
    /// (system hardware, pumps, eluent generator cartridges, conductivity detectors, temperature compartments,
    /// the RFID module and its tags). The simulated consumables lie on the first tags; a scan detects them and
    /// reports the product data of every tag as changes, a user-data scan their user data.
    /// </summary>
    internal class CDMEmulator
    {
        #region Simulated consumables

        /// <summary>A consumable the simulated RFID module finds on a tag.</summary>
        public class SimulatedConsumable
        {
            /// <summary>
            /// Each consumable's user data is the byte form of its block data type's simulated
            /// content, whatever that type's CreateSimlated returns.
            /// </summary>
            public static readonly SimulatedConsumable SN_161110266 = new SimulatedConsumable("161110266", "075460", Consumable.ConsumableType.Separator, "161110", SeparatorBlockData.ToBytes(SeparatorBlockData.CreateSimlated()));
            public static readonly SimulatedConsumable SN_170523278 = new SimulatedConsumable("170523278", "075461", Consumable.ConsumableType.Guard, "170523", GuardBlockData.ToBytes(GuardBlockData.CreateSimlated()));
            public static readonly SimulatedConsumable SN_000000001 = new SimulatedConsumable("000000001", "075470", Consumable.ConsumableType.Concentrator, "190101", ConcentratorBlockData.ToBytes(ConcentratorBlockData.CreateSimlated()));
            public static readonly SimulatedConsumable SN_000000002 = new SimulatedConsumable("000000002", "075480", Consumable.ConsumableType.Trap, "190101", TrapBlockData.ToBytes(TrapBlockData.CreateSimlated()));

            /// <summary>
            /// Static fields initialize in textual order, so All must stay below the four fields
            /// above, or it would hold nulls. A consumable's index here is the tag it goes on, and
            /// the array's length sets ConsumablesNumberMax.
            /// </summary>
            internal static readonly SimulatedConsumable[] All = { SN_161110266, SN_170523278, SN_000000001, SN_000000002 };

            private SimulatedConsumable(string serialNumber, string productId, Consumable.ConsumableType type, string lotNumber, byte[] userData)
            {
                ProductSerialNumber = serialNumber;
                ProductId = productId;
                // The type is built from "IC", the first three letters of the type name in upper
                // case, and the type's integer value; a type Guard with value n gives ICGUA
                // followed by n. The result is six characters only while the value has one digit,
                // and Substring needs a name of at least three letters.
                ProductType = "IC" + type.ToString().Substring(0, 3).ToUpperInvariant() + (int)type;
                ProductLotNumber = lotNumber;
                ProductBestUsedByDate = "301231";
                // User data always has the tag's length: longer input is cut, and shorter input
                // leaves zeros at the end, since a new array starts zeroed. For example, 10 bytes
                // of input on a 16-byte tag leave bytes 10 to 15 at 0.
                UserData = new byte[CDM.RfidTag.UserDataLength];
                Array.Copy(userData, UserData, Math.Min(userData.Length, UserData.Length));
            }

            public string ProductSerialNumber { get; }

            public string ProductId { get; }

            /// <summary>Six characters; the last digit is the consumable type.</summary>
            public string ProductType { get; }

            public string ProductLotNumber { get; }

            public string ProductBestUsedByDate { get; }

            public byte[] UserData { get; }
        }

        /// <summary>The number of consumables the simulation can put on tags.</summary>
        public static readonly int ConsumablesNumberMax = SimulatedConsumable.All.Length;

        /// <summary>
        /// This is declared after ConsumablesNumberMax, so it starts at the maximum, and every
        /// simulated consumable is found until SetConsumablesNumber lowers it. Being static, it is
        /// shared by all emulators.
        /// </summary>
        private static int s_ConsumablesNumber = ConsumablesNumberMax;

        /// <summary>How many of the simulated consumables the next scan finds.</summary>
        public static void SetConsumablesNumber(int consumablesNumber)
        {
            // The value is clamped to 0..ConsumablesNumberMax, so with four consumables 7 becomes
            // 4 and -1 becomes 0. Nothing is rescanned here; the number takes effect at the next
            // DetectConsumables, which runs at the next scan or when a new emulator is created.
            s_ConsumablesNumber = Math.Max(0, Math.Min(consumablesNumber, ConsumablesNumberMax));
        }

        #endregion

        #region Values

        /// <summary>A value of the simulated firmware, read and written by packets.</summary>
        internal class Value<T>
        {
            /// <summary>
            /// This is a field rather than a property because Set passes it by ref to
            /// DefaultSetResponse, and a property cannot be passed by ref.
            /// </summary>
            public T Data;

            public Value(T data)
            {
                Data = data;
            }

            /// <summary>
            /// Get replies with the current Data for the command in the packet. Set passes Data by
            /// reference to the helper, which builds the set reply and can replace Data.
            /// </summary>
            public byte[] Get(byte[] packet) => CommunicationHelper.DefaultGetResponse(packet, Data);

            public byte[] Set(byte[] packet) => CommunicationHelper.DefaultSetResponse(packet, ref Data);
        }

        internal class Pump
        {
            /// <summary>
            /// These are the values a new pump reports until a set changes them, and each pump in
            /// Pumps has its own copies.
            /// </summary>
            private readonly Value<short> m_Mode = new Value<short>(0);
            private readonly Value<double> m_FlowRate = new Value<double>(1.0);
            private readonly Value<double> m_Pressure = new Value<double>(2000);
            private readonly Value<uint> m_FlowPaths = new Value<uint>(0);
            private readonly Value<uint> m_InjectionVolume = new Value<uint>(0);

            public byte[] GetMode(byte[] packet) => m_Mode.Get(packet);
            public byte[] SetMode(byte[] packet) => m_Mode.Set(packet);
            public byte[] GetFlowRate(byte[] packet) => m_FlowRate.Get(packet);
            public byte[] SetFlowRate(byte[] packet) => m_FlowRate.Set(packet);
            public byte[] GetPressure(byte[] packet) => m_Pressure.Get(packet);
            public byte[] SetPressure(byte[] packet) => m_Pressure.Set(packet);
            public byte[] GetFlowPaths(byte[] packet) => m_FlowPaths.Get(packet);
            public byte[] SetFlowPaths(byte[] packet) => m_FlowPaths.Set(packet);
            public byte[] GetInjectionVolume(byte[] packet) => m_InjectionVolume.Get(packet);
            public byte[] SetInjectionVolume(byte[] packet) => m_InjectionVolume.Set(packet);
        }

        internal class EluentGeneratorCartridge
        {
            private readonly Value<short> m_Option = new Value<short>(1);
            private readonly Value<short> m_CartridgeType = new Value<short>(0);
            private readonly Value<uint> m_FlowPaths = new Value<uint>(0);

            public byte[] GetOption(byte[] packet) => m_Option.Get(packet);
            public byte[] SetOption(byte[] packet) => m_Option.Set(packet);
            public byte[] GetCartridgeType(byte[] packet) => m_CartridgeType.Get(packet);
            public byte[] SetCartridgeType(byte[] packet) => m_CartridgeType.Set(packet);
            public byte[] GetFlowPaths(byte[] packet) => m_FlowPaths.Get(packet);
            public byte[] SetFlowPaths(byte[] packet) => m_FlowPaths.Set(packet);
        }

        internal class ConductivityDetector
        {
            private readonly Value<short> m_Option = new Value<short>(1);
            private readonly Value<double> m_TotalConductivity = new Value<double>(0.5);
            private readonly Value<uint> m_FlowPaths = new Value<uint>(0);

            public byte[] GetOption(byte[] packet) => m_Option.Get(packet);
            public byte[] SetOption(byte[] packet) => m_Option.Set(packet);
            public byte[] GetTotalConductivity(byte[] packet) => m_TotalConductivity.Get(packet);
            public byte[] SetTotalConductivity(byte[] packet) => m_TotalConductivity.Set(packet);
            public byte[] GetFlowPaths(byte[] packet) => m_FlowPaths.Get(packet);
            public byte[] SetFlowPaths(byte[] packet) => m_FlowPaths.Set(packet);
        }

        internal class TemperatureCompartment
        {
            private readonly Value<short> m_Option = new Value<short>(1);
            private readonly Value<short> m_Mode = new Value<short>(0);
            private readonly Value<double> m_Temperature = new Value<double>(30.0);

            public byte[] GetOption(byte[] packet) => m_Option.Get(packet);
            public byte[] SetOption(byte[] packet) => m_Option.Set(packet);
            public byte[] GetMode(byte[] packet) => m_Mode.Get(packet);
            public byte[] SetMode(byte[] packet) => m_Mode.Set(packet);
            public byte[] GetTemperature(byte[] packet) => m_Temperature.Get(packet);
            public byte[] SetTemperature(byte[] packet) => m_Temperature.Set(packet);
        }

        /// <summary>An RFID tag: what the module read from the consumable on it and what it counts.</summary>
        internal class RfidTag
        {
            /// <summary>
            /// This is the zero-based tag position, used only to scale the injection counters.
            /// </summary>
            private readonly int m_Index;
            private readonly Value<short> m_IsTracked = new Value<short>(0);
            private readonly Value<uint> m_TemperatureCompartment = new Value<uint>(0);
            private readonly Value<uint> m_FlowPaths = new Value<uint>(0);

            public RfidTag(int index)
            {
                m_Index = index;
            }

            /// <summary>The consumable on the tag; null while the tag is empty.</summary>
            public SimulatedConsumable Consumable { get; set; }

            public byte[] GetDetected(byte[] packet) => CommunicationHelper.DefaultGetResponse(packet,
                (byte)(Consumable == null ? Command.RFID.Tag.DetectedParam.NotDetected : Command.RFID.Tag.DetectedParam.Detected));

            /// <summary>
            /// The packet's value is read into a local and dropped, so the set is acknowledged, but
            /// the detected state still follows only the consumable a scan placed.
            /// </summary>
            public byte[] SetDetected(byte[] packet)
            {
                byte detected = 0;
                return CommunicationHelper.DefaultSetResponse(packet, ref detected);
            }

            public byte[] GetIsTracked(byte[] packet) => m_IsTracked.Get(packet);
            public byte[] SetIsTracked(byte[] packet) => m_IsTracked.Set(packet);
            public byte[] GetProductId(byte[] packet) => GetText(packet, Consumable?.ProductId, ProductDataHelper.IdSize);
            public byte[] GetProductType(byte[] packet) => GetText(packet, Consumable?.ProductType, ProductDataHelper.TypeSize);
            public byte[] GetProductSerialNumber(byte[] packet) => GetText(packet, Consumable?.ProductSerialNumber, ProductDataHelper.SerialNoSize);
            public byte[] GetProductLotNumber(byte[] packet) => GetText(packet, Consumable?.ProductLotNumber, ProductDataHelper.LotNoSize);
            public byte[] GetProductBestUsedByDate(byte[] packet) => GetText(packet, Consumable?.ProductBestUsedByDate, ProductDataHelper.BestUsedByDateSize);
            public byte[] GetMinutesSinceDataStale(byte[] packet) => CommunicationHelper.DefaultGetResponse(packet, 0u);
            public byte[] GetTemperatureCompartment(byte[] packet) => m_TemperatureCompartment.Get(packet);
            public byte[] SetTemperatureCompartment(byte[] packet) => m_TemperatureCompartment.Set(packet);
            /// <summary>
            /// The counters grow with the tag position: tag 2 with a consumable reports 10 × 3 = 30
            /// injections and 250 × 3 = 750 volume, and an empty tag reports 0.
            /// </summary>
            public byte[] GetInjectionsNumber(byte[] packet) => CommunicationHelper.DefaultGetResponse(packet, (ushort)(Consumable == null ? 0 : 10 * (m_Index + 1)));
            public byte[] GetInjectionsVolume(byte[] packet) => CommunicationHelper.DefaultGetResponse(packet, (uint)(Consumable == null ? 0 : 250 * (m_Index + 1)));
            /// <summary>
            /// An occupied tag reports fixed maxima, and an empty tag reports zero.
            /// </summary>
            public byte[] GetMaxFlowRateSeen(byte[] packet) => CommunicationHelper.DefaultGetResponse(packet, (uint)(Consumable == null ? 0 : 1000));
            public byte[] GetMaxPressureSeen(byte[] packet) => CommunicationHelper.DefaultGetResponse(packet, (ushort)(Consumable == null ? 0 : 2500));
            public byte[] GetMaxTemperatureSeen(byte[] packet) => CommunicationHelper.DefaultGetResponse(packet, (ushort)(Consumable == null ? 0 : 35));
            public byte[] GetFlowPaths(byte[] packet) => m_FlowPaths.Get(packet);
            public byte[] SetFlowPaths(byte[] packet) => m_FlowPaths.Set(packet);

            /// <summary>The user data of the consumable on the tag (zeros on an empty tag).</summary>
            public byte[] GetUserData(byte[] packet) => CommunicationHelper.DefaultGetResponse(packet,
                Consumable != null ? Consumable.UserData : new byte[CDM.RfidTag.UserDataLength]);

            /// <summary>
            /// Null text, which comes from an empty tag, becomes an empty string sent at the
            /// field's size, so every product field replies even with no consumable.
            /// </summary>
            private static byte[] GetText(byte[] packet, string text, int size)
            {
                return CommunicationHelper.DefaultGetResponse(packet, new FirmwareString(text ?? string.Empty, size));
            }
        }

        #endregion

        private readonly Value<ushort> m_BoardCpuAssemblyVersion = new Value<ushort>(3);
        /// <summary>
        /// The time is read from the clock once, when the emulator is created, and then changes
        /// only through SetFirmwareDateTimeUtc.
        /// </summary>
        private readonly Value<FirmwareString> m_FirmwareDateTimeUtc = new Value<FirmwareString>(new FirmwareString(DateTimeHelper.GetDateTimeUtcNowText()));
        private readonly Value<uint> m_FlowPathsApprove = new Value<uint>(0);
        private readonly Value<short> m_RfidDisable = new Value<short>(0);
        private readonly Value<short> m_RfidRegion = new Value<short>(0);
        private readonly Value<ushort> m_RfidAntenna = new Value<ushort>(0);
        private readonly Value<ushort> m_RfidAntennaTune = new Value<ushort>(0);
        /// <summary>
        /// A scan request sets this, and SetIsScanning puts it back to 0 before returning, so a
        /// later poll never sees a scan in progress.
        /// </summary>
        private readonly Value<short> m_IsScanning = new Value<short>(0);
        private readonly Value<ushort> m_RfidScanUserData = new Value<ushort>(0);
        private readonly Value<uint> m_FlowPathsTriggerInjectionVolume = new Value<uint>(0);
        private readonly Value<uint> m_FlowPathsTriggerStartMeasurements = new Value<uint>(0);
        private readonly Value<uint> m_FlowPathsActive = new Value<uint>(0);

        /// <summary>The get commands whose values changed since the firmware last reported its changes.</summary>
        private readonly List<KeyValuePair<IFirmwareCommandInfo, Func<byte[], byte[]>>> m_Changes = new List<KeyValuePair<IFirmwareCommandInfo, Func<byte[], byte[]>>>();

        public CDMEmulator()
        {
            // Each array has one entry per entry of its command table, so index i lines up with
            // Command.Pumps[i], Command.EGCs[i] and Command.CDs[i].
            Pumps = Enumerable.Range(0, Command.Pumps.Length).Select(i => new Pump()).ToArray();
            EGCs = Enumerable.Range(0, Command.EGCs.Length).Select(i => new EluentGeneratorCartridge()).ToArray();
            CDs = Enumerable.Range(0, Command.CDs.Length).Select(i => new ConductivityDetector()).ToArray();
            TC_ColumnHeater = new TemperatureCompartment();
            TC_Detector = new TemperatureCompartment();
            // The tag count comes from CDM.RfidTags, while SetIsScanning and SetRfidScanUserData
            // index Command.RFID.Tags by the same positions, so that table needs at least as many
            // entries.
            RfidTags = Enumerable.Range(0, CDM.RfidTags.Count).Select(i => new RfidTag(i)).ToArray();
            // Consumables are placed at once, but no change is queued, so nothing is reported
            // until the first scan.
            DetectConsumables();
        }

        public Pump[] Pumps { get; }

        public EluentGeneratorCartridge[] EGCs { get; }

        public ConductivityDetector[] CDs { get; }

        public TemperatureCompartment TC_ColumnHeater { get; }

        public TemperatureCompartment TC_Detector { get; }

        public RfidTag[] RfidTags { get; }

        #region System hardware

        public byte[] GetBoardCpuAssemblyVersion(byte[] packet) => m_BoardCpuAssemblyVersion.Get(packet);
        /// <summary>
        /// Supply voltages are constant replies, and no set exists for them.
        /// </summary>
        public byte[] GetBoardVoltage_1_2(byte[] packet) => CommunicationHelper.DefaultGetResponse(packet, 1.2);
        public byte[] GetBoardVoltage_1_5(byte[] packet) => CommunicationHelper.DefaultGetResponse(packet, 1.5);
        public byte[] GetBoardVoltage_5(byte[] packet) => CommunicationHelper.DefaultGetResponse(packet, 5.0);
        public byte[] GetBoardVoltage_3_3(byte[] packet) => CommunicationHelper.DefaultGetResponse(packet, 3.3);
        public byte[] GetFirmwareDateTimeUtc(byte[] packet) => m_FirmwareDateTimeUtc.Get(packet);
        public byte[] SetFirmwareDateTimeUtc(byte[] packet) => m_FirmwareDateTimeUtc.Set(packet);

        #endregion

        #region RFID module

        public byte[] GetFlowPathsApprove(byte[] packet) => m_FlowPathsApprove.Get(packet);
        public byte[] SetFlowPathsApprove(byte[] packet) => m_FlowPathsApprove.Set(packet);
        public byte[] GetRfidDisable(byte[] packet) => m_RfidDisable.Get(packet);
        public byte[] SetRfidDisable(byte[] packet) => m_RfidDisable.Set(packet);
        public byte[] GetRfidModuleSerialNumber(byte[] packet) => CommunicationHelper.DefaultGetResponse(packet, new FirmwareString("RFID0001"));
        public byte[] GetRfidModuleVersion(byte[] packet) => CommunicationHelper.DefaultGetResponse(packet, new FirmwareString("1.0.0"));
        public byte[] GetRfidOption(byte[] packet) => CommunicationHelper.DefaultGetResponse(packet, (short)1);
        /// <summary>
        /// The RFID option and the ready status are constant replies.
        /// </summary>
        public byte[] GetReadyStatus(byte[] packet) => CommunicationHelper.DefaultGetResponse(packet, (short)CDMDevice.RfidReadyStates.Ready);
        public byte[] GetRfidRegion(byte[] packet) => m_RfidRegion.Get(packet);
        public byte[] SetRfidRegion(byte[] packet) => m_RfidRegion.Set(packet);
        public byte[] GetRfidAntenna(byte[] packet) => m_RfidAntenna.Get(packet);
        public byte[] SetRfidAntenna(byte[] packet) => m_RfidAntenna.Set(packet);
        public byte[] GetRfidAntennaTune(byte[] packet) => m_RfidAntennaTune.Get(packet);
        public byte[] SetRfidAntennaTune(byte[] packet) => m_RfidAntennaTune.Set(packet);
        public byte[] GetIsScanning(byte[] packet) => m_IsScanning.Get(packet);
        public byte[] GetRfidScanUserData(byte[] packet) => m_RfidScanUserData.Get(packet);
        public byte[] GetTagDataStale(byte[] packet) => CommunicationHelper.DefaultGetResponse(packet, 0u);
        /// <summary>
        /// Read status and write status both reply with the same bitmap of occupied tags.
        /// </summary>
        public byte[] GetTagsReadStatus(byte[] packet) => CommunicationHelper.DefaultGetResponse(packet, DetectedTagsMap);
        public byte[] GetTagsWriteStatus(byte[] packet) => CommunicationHelper.DefaultGetResponse(packet, DetectedTagsMap);

        /// <summary>A scan detects the consumables; every tag reports its product data as changes.</summary>
        public byte[] SetIsScanning(byte[] packet)
        {
            // The set reply is built first from the request; only then are the tags refilled and
            // the flag cleared.
            byte[] response = m_IsScanning.Set(packet);
            DetectConsumables();
            // The flag is cleared at once because the simulated scan finishes inside this call.
            m_IsScanning.Data = 0;
            // Getters, not values, are queued, so each reply is built when GetSimulatedChanges
            // drains the list and shows the state at that moment. Two scans before one drain queue
            // every getter twice.
            AddChange(Command.RFID.Scan.Getter(), GetIsScanning);
            for (int index = 0; index < RfidTags.Length; index++)
            {
                Command.RFID.Tag commands = Command.RFID.Tags[index];
                RfidTag tag = RfidTags[index];
                // Every tag is queued, empty ones too, so a tag emptied by a lower consumables
                // number reports not detected and empty product fields.
                AddChange(commands.Detected.Getter(), tag.GetDetected);
                AddChange(commands.ProductId.Getter(), tag.GetProductId);
                AddChange(commands.ProductType.Getter(), tag.GetProductType);
                AddChange(commands.ProductSerialNumber.Getter(), tag.GetProductSerialNumber);
                AddChange(commands.ProductLotNumber.Getter(), tag.GetProductLotNumber);
                AddChange(commands.ProductBestUsedByDate.Getter(), tag.GetProductBestUsedByDate);
                AddChange(commands.InjectionsNumber.Getter(), tag.GetInjectionsNumber);
                AddChange(commands.InjectionsVolume.Getter(), tag.GetInjectionsVolume);
            }

            // Read status goes last in the queue, after all tag data.
            AddChange(Command.RFID.TagsReadStatus.Getter(), GetTagsReadStatus);
            return response;
        }

        /// <summary>A user-data scan reads the user data of the consumables again; they report it as changes (the
        /// driver itself marks the tracked ones as read when the scan is done).</summary>
        public byte[] SetRfidScanUserData(byte[] packet)
        {
            byte[] response = m_RfidScanUserData.Set(packet);
            // Only occupied tags queue their user data, and empty tags report nothing.
            for (int index = 0; index < RfidTags.Length; index++)
            {
                if (RfidTags[index].Consumable != null)
                {
                    AddChange(Command.RFID.Tags[index].UserData.Getter(), RfidTags[index].GetUserData);
                }
            }

            return response;
        }

        /// <summary>Writing the user data back to the tags.</summary>
        public byte[] SetSaveUserData(byte[] packet)
        {
            // The value is read and dropped, so the user data stays as the consumables hold it.
            short save = 0;
            return CommunicationHelper.DefaultSetResponse(packet, ref save);
        }

        /// <summary>Checking the tags reports their read status again.</summary>
        public byte[] SetCheckTags(byte[] packet)
        {
            // The packet's value is dropped, and only a read status is queued. That status still
            // shows the occupancy of the last scan, since no detection runs here.
            short check = 0;
            byte[] response = CommunicationHelper.DefaultSetResponse(packet, ref check);
            AddChange(Command.RFID.TagsReadStatus.Getter(), GetTagsReadStatus);
            return response;
        }

        #endregion

        #region Flow paths

        public byte[] GetFlowPathsTriggerInjectionVolume(byte[] packet) => m_FlowPathsTriggerInjectionVolume.Get(packet);
        public byte[] SetFlowPathsTriggerInjectionVolume(byte[] packet) => m_FlowPathsTriggerInjectionVolume.Set(packet);
        public byte[] GetFlowPathsTriggerStartMeasurements(byte[] packet) => m_FlowPathsTriggerStartMeasurements.Get(packet);
        public byte[] SetFlowPathsTriggerStartMeasurements(byte[] packet) => m_FlowPathsTriggerStartMeasurements.Set(packet);
        public byte[] GetFlowPathsActive(byte[] packet) => m_FlowPathsActive.Get(packet);
        public byte[] SetFlowPathsActive(byte[] packet) => m_FlowPathsActive.Set(packet);

        #endregion

        /// <summary>The replies of the get commands whose values changed, back to back; null when nothing changed.</summary>
        public byte[] GetSimulatedChanges(byte[] packet)
        {
            List<KeyValuePair<IFirmwareCommandInfo, Func<byte[], byte[]>>> changes;
            // The queue is copied and cleared under one lock, so a change added meanwhile lands in
            // the next drain instead of being lost, and the getters run outside the lock.
            lock (m_Changes)
            {
                changes = m_Changes.ToList();
                m_Changes.Clear();
            }

            if (changes.Count == 0)
            {
                // With no changes the reply is null, not an empty array, so callers must check for
                // null.
                return null;
            }

            // For each change, a request packet is built from its command info and fed to the
            // getter, and the replies are joined in queue order.
            return CommunicationHelper.PacketListToBytesArray(changes.Select(change => change.Value(FirmwareCommand.ToBytes(FirmwareCommand.CreateCommand(change.Key)))).ToList());
        }

        private uint DetectedTagsMap
        {
            get
            {
                // Bit i is set when tag i holds a consumable, so tags 0 and 2 occupied give 1 | 4
                // = 5. C# takes a uint shift count modulo 32, so bits stay distinct only for up to
                // 32 tags.
                uint map = 0;
                for (int index = 0; index < RfidTags.Length; index++)
                {
                    if (RfidTags[index].Consumable != null)
                    {
                        map |= 1u << index;
                    }
                }

                return map;
            }
        }

        /// <summary>The first tags carry the simulated consumables, as many as set.</summary>
        private void DetectConsumables()
        {
            for (int index = 0; index < RfidTags.Length; index++)
            {
                // The index is below s_ConsumablesNumber, which is at most All.Length, so
                // All[index] stays in range. With the number at 2, tags 0 and 1 carry the first
                // two consumables and every other tag is emptied.
                SimulatedConsumable consumable = index < s_ConsumablesNumber ? SimulatedConsumable.All[index] : null;
                RfidTags[index].Consumable = consumable;
            }
        }

        private void AddChange(IFirmwareCommandInfo command, Func<byte[], byte[]> getter)
        {
            // The lock is taken on the list itself, the same lock GetSimulatedChanges takes before
            // draining.
            lock (m_Changes)
            {
                m_Changes.Add(new KeyValuePair<IFirmwareCommandInfo, Func<byte[], byte[]>>(command, getter));
            }
        }
    }
}
