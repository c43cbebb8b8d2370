using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;
using CommunSym = Mivotor.Torrerix.DDK.IC.CommonV2.SymbolGroup;

using System;
using System.Globalization;
using System.Linq;
using Mivotor.Torrerix.DDK.IC.Common;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
    /// <summary>
    /// Set of commands.
    /// </summary>
    static class Command
    {
        #region System Hardware Commands

        /// <summary>
        /// The system hardware commands.
        /// </summary>
        public static class SystemHardware
        {
            /// <summary>
            /// Get CPU hardware assemble version.
            /// </summary>
            public static readonly CommandData BoardCpuAssemblyVersion = CreateCommandDataReadOnly<UInt16>(9, "CPU board assembly version");

            /// <summary>
            /// Get CPU board voltage. Sensor location is at Volt_Temp PCB ADC128S022 CH2 1.2 V.
            /// </summary>
            public static readonly CommandData BoardVoltage_1_2 = CreateCommandDataReadOnly<double>(454, "Board Voltage ADC128S022 CH2 1.2 V");

            /// <summary>
            /// Get CPU board voltage. Sensor location is at Volt_Temp PCB ADC128S022 CH3 1.5 V.
            /// </summary>
            public static readonly CommandData BoardVoltage_1_5 = CreateCommandDataReadOnly<double>(455, "Board Voltage ADC128S022 CH3 1.5 V");

            /// <summary>
            /// Get CPU board voltage. Sensor location is at Volt_Temp PCB ADC128S022 CH7 5 V.
            /// </summary>
            public static readonly CommandData BoardVoltage_5 = CreateCommandDataReadOnly<double>(459, "Board Voltage ADC128S022 CH7 5 V");

            /// <summary>
            /// Get CPU board voltage. Sensor location is at Volt_Temp PCB ADC128S022 CH8 3.3 V.
            /// </summary>
            public static readonly CommandData BoardVoltage_3_3 = CreateCommandDataReadOnly<double>(460, "Board Voltage ADC128S022 CH8 3.3 V");

            /// <summary>
            /// Get/Set firmware date time utc.
            /// </summary>
            public static readonly CommandData FirmwareDateTimeUtc = CreateCommandData<FirmwareString>(527, "CDM real time clock");
        }

        #endregion // System Hardware Commands

        #region RFID Commands

        /// <summary>
        /// The RFID commands.
        /// </summary>
        public static class RFID
        {
            #region Tags

            /// <summary>
            /// Provides commands for RFID tag at specified index.
            /// </summary>
            public class Tag
            {
                #region Public properties

                /// <summary>
                /// Gets the number of the tag.
                /// </summary>
                public readonly int Number;
                /// <summary>
                /// Gets the product ID command data.
                /// </summary>
                public readonly CommandData ProductId;
                /// <summary>
                /// Gets the manufacturer serial no command data.
                /// </summary>
                public readonly CommandData ProductSerialNumber;
                /// <summary>
                /// Gets the manufacturer lot no command data.
                /// </summary>
                public readonly CommandData ProductLotNumber;
                /// <summary>
                /// Gets defined type (vial color) command data for the tag at specified <paramref name="index"/>.
                /// </summary>
                public readonly CommandData ProductType;
                /// <summary>
                /// Gets the Product install by date command data.
                /// </summary>
                public readonly CommandData ProductBestUsedByDate;
                /// <summary>
                /// Gets detected parameter command data for the tag at specified <paramref name="index"/>.
                /// </summary>
                public readonly CommandData Detected;
                /// <summary>
                /// Gets assigned monitored device track command data for the tag at specified <paramref name="index"/>.
                /// </summary>
                public readonly CommandData Track;
                /// <summary>
                /// Gets the <see cref="CommandData"/> object for "RFID Time Since Data Update" command.
                /// </summary>
                public readonly CommandData MinutesSinceDataStale;
                /// <summary>
                /// Gets the <see cref="CommandData"/> object for "RFID RAM User Data" command.
                /// </summary>
                public readonly CommandData UserData;
                /// <summary>
                /// Gets the <see cref="CommandData"/> object for "RFID Tag Temperature Compartment" command..
                /// </summary>
                public readonly CommandData TemperatureCompartment;
                /// <summary>
                /// Gets the RFID Number of injections consumed command data.
                /// </summary>
                public readonly CommandData InjectionsNumber;
                /// <summary>
                /// Gets the RFID volume of injections consumed command data.
                /// </summary>
                public readonly CommandData InjectionsVolume;
                /// <summary>
                /// Gets the RFID max flow rate seen command data.
                /// </summary>
                public readonly CommandData MaxFlowRateSeen;
                /// <summary>
                /// Gets the RFID max temperature seen command data.
                /// </summary>
                public readonly CommandData MaxTemperatureSeen;
                /// <summary>
                /// Gets the RFID pressure rate seen command data.
                /// </summary>
                public readonly CommandData MaxPressureSeen;
                /// <summary>
                /// Gets the RFID Flow Path Tag command data.
                /// </summary>
                public readonly CommandData FlowPaths;
                #endregion // Public properties

                #region Constructor
                /// <summary>
                /// Initializes a new <see cref="Tag"/> instance that provides commands for RFID with the given index.
                /// </summary>
                public Tag(int tagIndex)
                {
                    // The index is zero-based and must stay below RfidTags.Count, because every
                    // per-tag command ID below is a base value plus this index.
                    if (tagIndex < 0 || tagIndex >= RfidTags.Count)
                        throw new IndexOutOfRangeException("index");

                    // Number is one-based and only appears in the command names, so index 2 gives
                    // Number 3 and names such as "RFID product ID 3".
                    Number = tagIndex + 1;
                    // Invariant culture keeps the command names the same whatever the culture of
                    // the host.
                    string numberString = Number.ToString(CultureInfo.InvariantCulture);

                    int commandId;

                    // Each per-tag group starts at its own base ID and takes one ID per tag. For
                    // index 2 the product ID is 22, the serial number 47 and the lot number 72.
                    commandId = 20 + tagIndex;
                    ProductId = CreateCommandDataReadOnly(commandId, "RFID product ID " + numberString, CommonV2.ProductDataHelper.IdConverter);
                    
                    // The bases from 20 to 145 and from 220 to 395 are 25 apart. If RfidTags.Count
                    // went above 25, one group's IDs would run into the next group's.
                    commandId = 45 + tagIndex;
                    ProductSerialNumber = CreateCommandDataReadOnly(commandId, "RFID product serial number " + numberString, CommonV2.ProductDataHelper.SerialNoConverter);
                    
                    commandId = 70 + tagIndex;
                    ProductLotNumber = CreateCommandDataReadOnly(commandId, "RFID product lot number " + numberString, CommonV2.ProductDataHelper.LotNoConverter);
                    
                    commandId = 95 + tagIndex;
                    ProductType = CreateCommandDataReadOnly(commandId, "RFID product type " + numberString, CommonV2.ProductDataHelper.TypeConverter);

                    commandId = 120 + tagIndex;
                    ProductBestUsedByDate = CreateCommandDataReadOnly(commandId, "RFID install by date " + numberString, CommonV2.ProductDataHelper.BestUsedByDateConverter);

                    // The detected state starts at 420, directly after the flow path group that
                    // begins at 395, so it is bound by the same limit of 25 tags.
                    commandId = 420 + tagIndex;
                    Detected = CreateCommandData<Byte>(commandId, "RFID detected " + numberString);

                    // Track is created read/write, so it has both a get and a set command. The tag
                    // data fields around it are get-only.
                    commandId = 145 + tagIndex;
                    Track = CreateCommandData<Int16>(commandId, "RFID assigned " + numberString);

                    // The stale time group starts at 531, above the RFID module commands, which
                    // end at 530 for the tags write status.
                    commandId = 531 + tagIndex;
                    MinutesSinceDataStale = CreateCommandDataReadOnly<UInt32>(commandId, "RFID data stale time " + numberString);

                    commandId = 220 + tagIndex;
                    UserData = CreateCommandDataReadOnly<Int16>(commandId, "RFID RAM user data " + numberString);

                    commandId = 245 + tagIndex;
                    InjectionsNumber = CreateCommandDataReadOnly<UInt16>(commandId, "RFID num of injs cons " + numberString);

                    commandId = 270 + tagIndex;
                    InjectionsVolume = CreateCommandDataReadOnly<UInt32>(commandId, "RFID volume of injs cons " + numberString);

                    commandId = 295 + tagIndex;
                    MaxFlowRateSeen = CreateCommandDataReadOnly<UInt32>(commandId, "RFID max flow rate seen " + numberString);

                    commandId = 320 + tagIndex;
                    MaxTemperatureSeen = CreateCommandDataReadOnly<UInt16>(commandId, "RFID max temperature seen " + numberString);

                    commandId = 345 + tagIndex;
                    MaxPressureSeen = CreateCommandDataReadOnly<UInt16>(commandId, "RFID max pressure seen " + numberString);

                    commandId = 370 + tagIndex;
                    // The compartment and flow path assignments are read/write. Values are sent as
                    // UInt32.
                    TemperatureCompartment = CreateCommandData<UInt32>(commandId, "RFID compartment tag " + numberString);

                    commandId = 395 + tagIndex;
                    this.FlowPaths = CreateCommandData<UInt32>(commandId, "RFID flow path tag " + numberString);
                }
                #endregion // Constructor

                /// <summary>
                /// Firmware values are the ordinal positions (None is 0), so members must not be
                /// reordered or inserted.
                /// </summary>
                public enum TemperatureCompartmentParam { None, ColumnHeater, Detector }
                /// <summary>
                /// Ordinal values are sent to the firmware as the Byte of the Detected command: 0
                /// is not detected, 2 is detected with user data read.
                /// </summary>
                public enum DetectedParam { NotDetected, Detected, DetectedAndUserDataRead }
            }

            #endregion // Tags

            #region Public properties

            /// <summary>
            /// The <see cref="Tag"/> list.
            /// </summary>
            public static readonly Tag[] Tags = new Tag[RfidTags.Count];

            /// <summary>
            /// Gets option command (on/off) data.
            /// </summary>
            public static readonly CommandData Option = CreateCommandDataReadOnly<Int16>(464, "RFID Option");
            
            /// <summary>
            /// Gets scan parameter command data.
            /// </summary>
            public static readonly Int16 ScanParam = 1; // Rescan
            /// <summary>
            /// Gets scan command data.
            /// </summary>
            public static readonly CommandData Scan = CreateCommandData<Int16>(465, "RFID Rescan");
            
            /// <summary>
            /// Gets the RFID Scan User Data command data.
            /// </summary>
            public static readonly CommandData ScanUserData = CreateCommandData<UInt16>(468, "RFID Scan user data");

            /// <summary>
            /// Gets the <see cref="CommandData"/> object for "RFID Data Update ID" command.
            /// </summary>
            public static readonly CommandData TagDataStale = CreateCommandDataReadOnly<UInt32>(470, "RFID tag data stale");

            /// <summary>
            /// Gets ready command data.
            /// </summary>
            public static readonly CommandData Ready = CreateCommandDataReadOnly<Int16>(473, "RFID Ready");
            /// <summary>
            /// Gets save user data command data.
            /// </summary>
            public static readonly CommandData SaveUserData = CreateCommandData<Int16>(474, "RFID Save user data");

            /// <summary>
            /// Gets flow path command data.
            /// </summary>
            public static readonly CommandData FlowPathsApprove = CreateCommandData<UInt32>(475, "RFID Approve");
            /// <summary>
            /// Gets the setting disable command data.
            /// </summary>
            public static readonly CommandData Disable = CreateCommandData<Int16>(476, "RFID Disable");

            /// <summary>
            /// Gets firmware version command data.
            /// </summary>
            public static readonly CommandData ModuleVersion = CreateCommandDataReadOnly<FirmwareString>(477, "RFID Module Version");
            /// <summary>
            /// Gets serial number command data.
            /// </summary>
            public static readonly CommandData ModuleSerialNumber = CreateCommandDataReadOnly<FirmwareString>(478, "RFID Module Serial Number");
            /// <summary>
            /// Gets the TagsReadStatus command data.
            /// </summary>
            public static readonly CommandData TagsReadStatus = CreateCommandDataReadOnly<UInt32>(529, "RFID Tags Read Status");
            /// <summary>
            /// Gets the TagsWriteStatus command data.
            /// </summary>
            public static readonly CommandData TagsWriteStatus = CreateCommandDataReadOnly<UInt32>(530, "RFID Tags Write Status");
            /// <summary>
            /// Gets the CheckTags command data.
            /// </summary>
            public static readonly CommandData CheckTags = CreateCommandData<Int16>(556, "RFID Check tags");
            
            /// <summary>
            /// Gets region command data.
            /// </summary>
            public static readonly CommandData Region = CreateCommandData<Int16>(469, "RFID Region");
            /// <summary>
            /// Gets ID command data.
            /// </summary>
            public static readonly CommandData Antenna = CreateCommandData<UInt16>(524, "RFID Set Antenna");
            /// <summary>
            /// Gets progress command data.
            /// </summary>
            public static readonly CommandData Progress = CreateCommandDataReadOnly<UInt16>(525, "RFID Progress Bar");

            /// <summary>
            /// Gets the RFID Tune Antenna command data.
            /// </summary>
            public static readonly CommandData AntennaTune = CreateCommandData<UInt16>(526, "RFID Tune Antenna");
            #endregion // Public properties

            /// <summary>
            /// The Tags array initializer has already sized the array by the time this runs, so
            /// each slot is filled once with the tag for that zero-based index.
            /// </summary>
            static RFID()
            {
                for (int tagIndex = 0; tagIndex < RfidTags.Count; tagIndex++)
                {
                    Tags[tagIndex] = new Tag(tagIndex);
                }
            }

            #region Types

            /// <summary>
            /// Zone_1 maps to firmware value 0. The ordinal is the value sent with the Region
            /// command, so the order is fixed.
            /// </summary>
            public enum RegionParam
            {
                Zone_1, Zone_2, Zone_3, Zone_4, Zone_5,
                Zone_6, Zone_7, Zone_8, Zone_9, Zone_10,
                Zone_11, Zone_12, Zone_13, Zone_14, Zone_15,
                Zone_16, Zone_17, Zone_18, Zone_19, Zone_20,
                Zone_21, Zone_22, Zone_23, Zone_24, Zone_25
            }

            /// <summary>
            /// Auto is 0 and A to D are 1 to 4 as sent with the Antenna command. Keep the order.
            /// </summary>
            public enum AntennaParam
            {
                Auto, A, B, C, D
            }

            /// <summary>
            /// Idle is 0 and DeTune is 1, and the tune entries follow in antenna order as sent with
            /// AntennaTune. Keep the order.
            /// </summary>
            public enum AntennaTuneParam
            {
                Idle, DeTune, Tune_A, Tune_B, Tune_C, Tune_D
            }
            #endregion // Types
        }

        #endregion // RFID Commands
        #region Control Modules


        /// <summary>
        /// Number is the zero-based index plus one. Passing -1 gives 0, which is used for devices
        /// that stand alone and are not in an indexed array.
        /// </summary>
        public abstract class MonitoredDeviceCommands
        {
            public readonly int Number;

            protected MonitoredDeviceCommands(int index)
            {
                Number = index + 1;
            }
        }


        public abstract class MonitoredDeviceCommandsFlowPath : MonitoredDeviceCommands
        {
            public readonly CommandData FlowPaths;

            /// <summary>
            /// The flow path assignment is always created read/write as a UInt32 with the ID passed
            /// in by the caller.
            /// </summary>
            protected MonitoredDeviceCommandsFlowPath(int index, int flowPathsCommandId, string flowPathCommandName)
                : base(index)
            {
                FlowPaths = CreateCommandData<UInt32>(flowPathsCommandId, flowPathCommandName);
            }
        }

        public class TemperatureCompartment : MonitoredDeviceCommands
        {
            public readonly CommandData Option;
            public readonly CommandData Mode;
            public readonly CommandData Temperature;

            /// <summary>
            /// Three consecutive IDs are used: option at commandId, mode at commandId+1 and the
            /// actual temperature at commandId+2. For 501 that is 501, 502 and 503.
            /// </summary>
            public TemperatureCompartment(string typeName, int commandId) : base(-1)
            {
                Option = CreateCommandData<Int16>(commandId, typeName + " temperature option");
                Mode = CreateCommandData<Int16>(++commandId, typeName + " temperature mode");
                Temperature = CreateCommandData<double>(++commandId, typeName + " actual temperature");
            }
        }

        public class Pump : MonitoredDeviceCommandsFlowPath
        {
            public readonly CommandData Mode;
            public readonly CommandData FlowRate;
            public readonly CommandData Pressure;
            public readonly CommandData InjectionVolume;

            /// <summary>
            /// The pump with the given index: mode, flow rate and pressure at commandId and the two ids after it; its
            /// flow paths and injection volume at 509 + 2 * index and the id after it.
            /// </summary>
            public Pump(int index, int commandId)
                : base(index, 509 + 2 * index, "Pump " + (index + 1) + " flow paths")
            {
                Mode = CreateCommandData<Int16>(commandId, "Pump " + Number + " mode");
                FlowRate = CreateCommandData<double>(++commandId, "Pump " + Number + " flow rate");
                Pressure = CreateCommandData<double>(++commandId, "Pump " + Number + " pressure");
                InjectionVolume = CreateCommandData<UInt32>(510 + 2 * index, "Pump " + Number + " injection volume");
            }

            /// <summary>
            /// Ordinal values are the firmware mode values: Off is 0, On 1 and Priming 2.
            /// </summary>
            public enum ModeParam { Off, On, Priming }
        }

        public class EluentGeneratorCartridge : MonitoredDeviceCommandsFlowPath
        {
            public readonly CommandData Option;
            public readonly CommandData CartridgeType;

            /// <summary>
            /// The cartridge with the given index: option and cartridge type at commandId and the id after it; its
            /// flow paths at 513 + index.
            /// </summary>
            public EluentGeneratorCartridge(int index, int commandId)
                : base(index, 513 + index, "EGC " + (index + 1) + " flow paths")
            {
                Option = CreateCommandData<Int16>(commandId, "EGC " + Number + " option");
                CartridgeType = CreateCommandData<Int16>(++commandId, "EGC " + Number + " cartridge type");
            }
        }

        public class ConductivityDetector : MonitoredDeviceCommandsFlowPath
        {
            public readonly CommandData Option;
            public readonly CommandData TotalConductivity;

            /// <summary>
            /// The detector with the given index: option, total conductivity and flow paths at commandId and the
            /// two ids after it.
            /// </summary>
            public ConductivityDetector(int index, int commandId)
                : base(index, commandId + 2, "CD " + (index + 1) + " flow paths")
            {
                Option = CreateCommandData<Int16>(commandId, "CD " + Number + " option");
                TotalConductivity = CreateCommandData<double>(++commandId, "CD " + Number + " total conductivity");
            }
        }

        #endregion // Control Modules

        /// <summary>
        /// Flow path specific commands.
        /// </summary>
        public static class FlowPaths
        {
            /// <summary>
            /// Gets the TriggerStartMeasurements command data.
            /// </summary>
            public static readonly CommandData TriggerStartMeasurements = CreateCommandData<UInt32>(462, "CM trigger start measurements");
            /// <summary>
            /// Gets the TriggerInjectionVolume command data.
            /// </summary>
            public static readonly CommandData TriggerInjectionVolume = CreateCommandData<UInt32>(520, "CM trigger vol injection");
            /// <summary>
            /// Gets the Active command data.
            /// </summary>
            public static readonly CommandData Active = CreateCommandData<UInt32>(519, "CM flow path active");
        }

        /// <summary>
        /// The array lengths set how many devices AddSimulation registers. The emulator's arrays
        /// must be at least as long.
        /// </summary>
        public static readonly Pump[] Pumps = new Pump[2];
        public static readonly EluentGeneratorCartridge[] EGCs = new EluentGeneratorCartridge[4];
        public static readonly ConductivityDetector[] CDs = new ConductivityDetector[2];
        public static readonly TemperatureCompartment TC_ColumnHeater, TC_Detector;

        static Command()
        {
            // Starting at -1 with a pre-increment makes the array slot and the constructor's index
            // argument the same value. C# evaluates the indexer before the arguments, so the first
            // call uses slot 0 and index 0.
            Int32 monitoredDeviceIndex = -1;
            Pumps[++monitoredDeviceIndex] = new Pump(monitoredDeviceIndex, 487);
            Pumps[++monitoredDeviceIndex] = new Pump(monitoredDeviceIndex, 490);

            // The index is reset for each device group so that every array starts at slot 0 and
            // Number 1.
            monitoredDeviceIndex = -1;
            EGCs[++monitoredDeviceIndex] = new EluentGeneratorCartridge(monitoredDeviceIndex, 493);
            EGCs[++monitoredDeviceIndex] = new EluentGeneratorCartridge(monitoredDeviceIndex, 495);
            EGCs[++monitoredDeviceIndex] = new EluentGeneratorCartridge(monitoredDeviceIndex, 497);
            EGCs[++monitoredDeviceIndex] = new EluentGeneratorCartridge(monitoredDeviceIndex, 499);

            monitoredDeviceIndex = -1;
            CDs[++monitoredDeviceIndex] = new ConductivityDetector(monitoredDeviceIndex, 479);
            CDs[++monitoredDeviceIndex] = new ConductivityDetector(monitoredDeviceIndex, 483);

            // The two compartments use the blocks 501 to 503 and 505 to 507, so they do not
            // overlap.
            TC_ColumnHeater = new TemperatureCompartment("Column", 501);
            TC_Detector = new TemperatureCompartment("Compartment", 505);
        }

        /// <summary>
        /// Add simulation.
        /// </summary>
        public static void AddSimulation(EmulatorHelper emulatorHelper, CDMEmulator emulator)
        {
            #region system hardware commands

            // Read-only commands have only a get info, so only the getter is registered with the
            // emulator.
            emulatorHelper.Add(SystemHardware.BoardCpuAssemblyVersion.CommandInfos.Getter(), emulator.GetBoardCpuAssemblyVersion);
            emulatorHelper.Add(SystemHardware.BoardVoltage_1_2.CommandInfos.Getter(), emulator.GetBoardVoltage_1_2);
            emulatorHelper.Add(SystemHardware.BoardVoltage_1_5.CommandInfos.Getter(), emulator.GetBoardVoltage_1_5);
            emulatorHelper.Add(SystemHardware.BoardVoltage_5.CommandInfos.Getter(), emulator.GetBoardVoltage_5);
            emulatorHelper.Add(SystemHardware.BoardVoltage_3_3.CommandInfos.Getter(), emulator.GetBoardVoltage_3_3);
            emulatorHelper.Add(SystemHardware.FirmwareDateTimeUtc.CommandInfos, emulator.GetFirmwareDateTimeUtc, emulator.SetFirmwareDateTimeUtc);

            #endregion // system hardware commands

            #region control modules

            // The command objects and emulator devices are paired by position, so Pumps[i] is
            // served by emulator.Pumps[i].
            for (int index = 0; index < Pumps.Length; index++)
            {
                Pump pumpCommands = Pumps[index];
                CDMEmulator.Pump pump = emulator.Pumps[index];

                emulatorHelper.Add(pumpCommands.Mode.CommandInfos, pump.GetMode, pump.SetMode);
                emulatorHelper.Add(pumpCommands.FlowRate.CommandInfos, pump.GetFlowRate, pump.SetFlowRate);
                emulatorHelper.Add(pumpCommands.Pressure.CommandInfos, pump.GetPressure, pump.SetPressure);
                emulatorHelper.Add(pumpCommands.FlowPaths.CommandInfos, pump.GetFlowPaths, pump.SetFlowPaths);
                emulatorHelper.Add(pumpCommands.InjectionVolume.CommandInfos, pump.GetInjectionVolume, pump.SetInjectionVolume);
            }

            for (int index = 0; index < EGCs.Length; index++)
            {
                EluentGeneratorCartridge commands = EGCs[index];
                CDMEmulator.EluentGeneratorCartridge module = emulator.EGCs[index];
                
                emulatorHelper.Add(commands.Option.CommandInfos, module.GetOption, module.SetOption);
                emulatorHelper.Add(commands.CartridgeType.CommandInfos, module.GetCartridgeType, module.SetCartridgeType);
                emulatorHelper.Add(commands.FlowPaths.CommandInfos, module.GetFlowPaths, module.SetFlowPaths);
            }

            for (int index = 0; index < CDs.Length; index++)
            {
                ConductivityDetector detectorCommands = CDs[index];
                CDMEmulator.ConductivityDetector detector = emulator.CDs[index];

                emulatorHelper.Add(detectorCommands.Option.CommandInfos, detector.GetOption, detector.SetOption);
                emulatorHelper.Add(detectorCommands.TotalConductivity.CommandInfos, detector.GetTotalConductivity, detector.SetTotalConductivity);
                emulatorHelper.Add(detectorCommands.FlowPaths.CommandInfos, detector.GetFlowPaths, detector.SetFlowPaths);
            }

            // The two temperature compartments are not in arrays, so they are registered one by
            // one.
            emulatorHelper.Add(TC_ColumnHeater.Option.CommandInfos, emulator.TC_ColumnHeater.GetOption, emulator.TC_ColumnHeater.SetOption);
            emulatorHelper.Add(TC_ColumnHeater.Mode.CommandInfos, emulator.TC_ColumnHeater.GetMode, emulator.TC_ColumnHeater.SetMode);
            emulatorHelper.Add(TC_ColumnHeater.Temperature.CommandInfos, emulator.TC_ColumnHeater.GetTemperature, emulator.TC_ColumnHeater.SetTemperature);

            emulatorHelper.Add(TC_Detector.Option.CommandInfos, emulator.TC_Detector.GetOption, emulator.TC_Detector.SetOption);
            emulatorHelper.Add(TC_Detector.Mode.CommandInfos, emulator.TC_Detector.GetMode, emulator.TC_Detector.SetMode);
            emulatorHelper.Add(TC_Detector.Temperature.CommandInfos, emulator.TC_Detector.GetTemperature, emulator.TC_Detector.SetTemperature);


            #endregion // control modules

            #region RFID commands

            emulatorHelper.Add(RFID.FlowPathsApprove.CommandInfos, emulator.GetFlowPathsApprove, emulator.SetFlowPathsApprove);
            emulatorHelper.Add(RFID.Disable.CommandInfos, emulator.GetRfidDisable, emulator.SetRfidDisable);
            emulatorHelper.Add(RFID.ModuleSerialNumber.CommandInfos.Getter(), emulator.GetRfidModuleSerialNumber);
            emulatorHelper.Add(RFID.ModuleVersion.CommandInfos.Getter(), emulator.GetRfidModuleVersion);
            emulatorHelper.Add(RFID.Option.CommandInfos.Getter(), emulator.GetRfidOption);
            emulatorHelper.Add(RFID.Ready.CommandInfos.Getter(), emulator.GetReadyStatus);
            emulatorHelper.Add(RFID.Region.CommandInfos, emulator.GetRfidRegion, emulator.SetRfidRegion);
            emulatorHelper.Add(RFID.Antenna.CommandInfos, emulator.GetRfidAntenna, emulator.SetRfidAntenna);
            emulatorHelper.Add(RFID.AntennaTune.CommandInfos, emulator.GetRfidAntennaTune, emulator.SetRfidAntennaTune);

            // SaveUserData is created read/write, but only its set side is simulated here.
            emulatorHelper.Add(RFID.SaveUserData.CommandInfos.Setter(), emulator.SetSaveUserData);
            emulatorHelper.Add(RFID.Scan.CommandInfos, emulator.GetIsScanning, emulator.SetIsScanning);
            emulatorHelper.Add(RFID.ScanUserData.CommandInfos, emulator.GetRfidScanUserData, emulator.SetRfidScanUserData);

            emulatorHelper.Add(RFID.TagDataStale.CommandInfos.Getter(), emulator.GetTagDataStale);
            // CheckTags is also created read/write, and only the setter is simulated.
            emulatorHelper.Add(RFID.CheckTags.CommandInfos.Setter(), emulator.SetCheckTags);
            emulatorHelper.Add(RFID.TagsReadStatus.CommandInfos.Getter(), emulator.GetTagsReadStatus);
            emulatorHelper.Add(RFID.TagsWriteStatus.CommandInfos.Getter(), emulator.GetTagsWriteStatus);

            #endregion // RFID commands

            #region Changes command

            // ReSharper disable PossibleNullReferenceException
            emulatorHelper.Add(CommunSym.GetSimulatedChangesCommand.FirmwareCommandInfo, emulator.GetSimulatedChanges);
            // ReSharper restore PossibleNullReferenceException

            #endregion // Changes command

            #region flow path commands

            emulatorHelper.Add(FlowPaths.TriggerInjectionVolume.CommandInfos, emulator.GetFlowPathsTriggerInjectionVolume, emulator.SetFlowPathsTriggerInjectionVolume);
            emulatorHelper.Add(FlowPaths.TriggerStartMeasurements.CommandInfos, emulator.GetFlowPathsTriggerStartMeasurements, emulator.SetFlowPathsTriggerStartMeasurements);
            emulatorHelper.Add(FlowPaths.Active.CommandInfos, emulator.GetFlowPathsActive, emulator.SetFlowPathsActive);

            #endregion // flow path commands
        }

        #region Private methods

        /// <summary>
        /// The converter is chosen from the firmware value type, so the generic argument must match
        /// the width the firmware uses.
        /// </summary>
        private static CommandData CreateCommandData<TFirmwareType>(int commandId, string commandName)
        {
            IPropertyConverter converter = PropertyConverterHelper.GetConverter<TFirmwareType>();
            return CreateCommandData(commandId, commandName, converter, false);
        }

        private static CommandData CreateCommandDataReadOnly<TFirmwareType>(int commandId, string commandName)
        {
            IPropertyConverter converter = PropertyConverterHelper.GetConverter<TFirmwareType>();
            return CreateCommandDataReadOnly(commandId, commandName, converter);
        }

        /// <summary>
        /// Read-only commands get a single Get info and no Set.
        /// </summary>
        private static CommandData CreateCommandDataReadOnly(int commandId, string commandName, IPropertyConverter converter)
        {
            return CreateCommandData(commandId, commandName, converter, true);
        }

        private static CommandData CreateCommandData(int commandId, string commandName, IPropertyConverter converter, bool isReadOnly)
        {
            // IDs must lie in 1 to 65535, so the cast to UInt16 below never truncates. Zero is
            // rejected.
            if (commandId <= 0 || commandId > ushort.MaxValue)
            {
                throw new ArgumentOutOfRangeException("commandId");
            }

            // An empty name is rejected as well as null, because it is used to build the command
            // info.
            if (string.IsNullOrEmpty(commandName))
            {
                throw new ArgumentNullException("commandName");
            }

            if (converter == null)
            {
                throw new ArgumentNullException("converter");
            }

            // Read-only commands get one Get info. Others get a get/set pair sharing the same ID
            // and name.
            var firmwareCommandInfos = isReadOnly ? FirmwareCommandInfo.CreateSingle(CommandType.Get, (UInt16)commandId, commandName)
                : FirmwareCommandInfo.CreatePair((UInt16)commandId, commandName);

            var data = new CommandData(firmwareCommandInfos, converter);
            return data;
        }

        #endregion // Private methods
    }
}
