/*
 * Gathers shared fixed values for the ASE 350 code into one partial class: string tokens, numeric
 * limits and defaults, calibration constants, maximum enum-style indices and a firmware threshold.
 * IsOldFirmware is the only method here, and it compares a three-part version against that
 * threshold. Apart from three const members, every value here is static readonly, so none of them
 * is reassigned after type initialization and no call order is needed. Many values work in pairs
 * or groups, such as low and high limits with a default between them, or a slope default with a
 * matching count of decimal digits.
 */
namespace Mivotor.Torrerix.ASE350Common
{
    public partial class Define
    {
        #region Constants
        /// <summary>
        /// Being const, this value and the two sizes below are compiled into every assembly that
        /// reads them, so a change takes effect only after those assemblies are rebuilt. The static
        /// readonly fields are instead read at run time.
        /// </summary>
        public const string ASE350DriverID = "Mivotor.ASE350";
        public const int MethodStructureSize = 40;
        public const int CalibrationStructureSize = 8;

        // Serial Communication MISC
        public static readonly string Abort = "Abort";
        public static readonly string Actual = "Actual";
        public static readonly string Air = "Air";
        public static readonly string AutoSeal = "AutoSeal";
        /// <summary>
        /// ASE350 and ProductName hold the same text, with a space, and both differ from ModelNo
        /// plus ModelVariantNo.
        /// </summary>
        public static readonly string ASE350 = "ASE 350";
        public static readonly string Between = "Between";
        public static readonly string Block = "Block";
        public static readonly string Boot = "Boot";
        public static readonly string Bottle = "Bottle";
        public static readonly string Busy = "Busy";
        public static readonly string Bypass = "Bypass";
        public static readonly string Calibrate = "Calibrate";
        public static readonly string Calibrating = "Calibrating";
        public static readonly string Calibration = "Calibration";
        public static readonly string Cell = "Cell";
        /// <summary>
        /// There are seven sizes in ascending order, so MaxCellSizeCount of 6 is the highest
        /// zero-based index into this list.
        /// </summary>
        public static readonly string CellSize1mL = "1mL";
        public static readonly string CellSize5mL = "5mL";
        public static readonly string CellSize10mL = "10mL";
        public static readonly string CellSize22mL = "22mL";
        public static readonly string CellSize34mL = "34mL";
        public static readonly string CellSize66mL = "66mL";
        public static readonly string CellSize100mL = "100mL";
        /// <summary>
        /// These are one-letter strings, not char values, so they join with other strings without
        /// conversion.
        /// </summary>
        public static readonly string CharC = "C";
        public static readonly string CharV = "V";
        public static readonly string Check = "Check";
        public static readonly string Clamp = "Clamp";
        public static readonly string Close = "Close";
        public static readonly string Closed = "Closed";
        public static readonly string Command = "Command";
        public static readonly string Completed = "Completed";
        public static readonly string Continue = "Continue";
        public static readonly string Controller = "Controller";
        public static readonly string Control = "Control";
        public static readonly string Current = "Current";
        public static readonly string Cycle = "Cycle";
        public static readonly string Cycles = "Cycles";
        public static readonly string Dashes = "---";
        public static readonly string Date = "Date";
        public static readonly string Demo = "Demo";
        public static readonly string Detection = "Detection";
        /// <summary>
        /// Matches the shape of VersionFormat: string.Format(VersionFormat, 0, 0, 0) yields
        /// "0.0.0". IsOldFirmware(0, 0, 0) returns true.
        /// </summary>
        public static readonly string DefaultFirmwareVersion = "0.0.0";
        public static readonly string DefaultTimeDisplay = "0:00";
        /// <summary>
        /// DelimiterChar and Delimiter hold the same '#' mark: one as a char for
        /// string.Split(char), one as a string for concatenation.
        /// </summary>
        public static readonly char DelimiterChar = '#';
        public static readonly string Delimiter = "#";
        public static readonly string Diagnostic = "Diagnostic";
        public static readonly string Dionium = "Dionium";
        public static readonly string Direct = "Direct";
        public static readonly string Disable = "Disable";
        public static readonly string Disabled = "Disabled";
        public static readonly string Display = "Display";
        /// <summary>
        /// Unlike most tokens, Done is all lowercase, so a case-sensitive comparison with "Done"
        /// will not match it.
        /// </summary>
        public static readonly string Done = "done";
        public static readonly string Dry = "Dry";
        /// <summary>
        /// The leading dot is part of the value, so it can be appended straight to a file name.
        /// </summary>
        public static readonly string DumpExtension = ".dmp";
        public static readonly string Enable = "Enable";
        public static readonly string Enabled = "Enabled";
        public static readonly string End = "End";
        public static readonly string Elapsed = "Elapsed";
        public static readonly string Exit = "Exit";
        public static readonly string Extraction = "Extraction";
        public static readonly string Extractions = "Extractions";
        public static readonly string Extract = "Extract";
        public static readonly string Extractor = "Extractor";
        public static readonly string Factory = "Factory";
        /// <summary>
        /// False and True match the text of bool.ToString() and are accepted by bool.Parse.
        /// </summary>
        public static readonly string False = "False";
        public static readonly string Fault = "Fault";
        public static readonly string Finished = "Finished";
        public static readonly string NoRinse = "NoRinse";
        public static readonly string Fill = "Fill";
        public static readonly string Firmware = "Firmware";
        public static readonly string Fixed = "Fixed";
        public static readonly string Flow = "Flow";
        public static readonly string Flush = "Flush";
        public static readonly string Found = "Found";
        public static readonly string Gradient = "Gradient";
        public static readonly string Gauged = "Gauged";
        public static readonly string Heat = "Heat";
        public static readonly string Heater = "Heater";
        public static readonly string Heatup = "Heatup";
        public static readonly string Hour = "Hour";
        public static readonly string Hydrocarbon = "Hydrocarbon";
        public static readonly string Id = "Id";
        public static readonly string Idle = "Idle";
        public static readonly string In = "In";
        public static readonly string ing = "ing";
        public static readonly string Leak = "Leak";
        public static readonly string Life = "Life";
        public static readonly string Lifetime = "Lifetime";
        public static readonly string Local = "Local";
        public static readonly string Load = "Load";
        public static readonly string Manual = "Manual";
        public static readonly string Measured = "Measured";
        public static readonly string Method = "Method";
        public static readonly string Mode = "Mode";
        /// <summary>
        /// Joining ModelNo and ModelVariantNo gives "ASE350", without the space that ASE350 and
        /// ProductName contain.
        /// </summary>
        public static readonly string ModelNo = "ASE"; // No of ASE350
        public static readonly string ModelVariant = "ModelVariant";
        public static readonly string ModelVariantNo = "350";
        public static readonly string Module = "Module";
        public static readonly string No = "No";
        public static readonly string Not = "Not";
        public static readonly string On = "On";
        public static readonly string One = "1";
        public static readonly string Off = "Off";
        public static readonly string Offset = "Offset";
        public static readonly string OK = "OK";
        public static readonly string Open = "Open";
        public static readonly string Operating = "Operating";
        public static readonly string Oven = "Oven";
        public static readonly string Point = "Point";
        public static readonly string Plate = "Plate";
        public static readonly string Position = "Position";
        public static readonly string PowerupCellInOvenError = "PowerupCellInOvenError";
        public static readonly string Preheat = "Preheat";
        public static readonly string Prerinse = "Prerinse";
        public static readonly string Pressure = "Pressure";
        public static readonly string Previous = "Previous";
        public static readonly string Prime = "Prime";
        public static readonly string ProductName = "ASE 350";
        public static readonly string Progress = "Progress";
        /// <summary>
        /// Equals the name of PressureUnitType.psi, so it matches that enum member's ToString()
        /// output.
        /// </summary>
        public static readonly string Psi = "psi";
        public static readonly string Pump = "Pump";
        public static readonly string Purge = "Purge";
        public static readonly string Purging = "Purging";
        public static readonly string Rate = "Rate";
        public static readonly string Ratio = "Ratio";
        public static readonly string Relief = "Relief";
        public static readonly string Relieving = "Relieving";
        public static readonly string Ready = "Ready";
        public static readonly string Remaining = "Remaining";
        public static readonly string Remote = "Remote";
        public static readonly string Reset = "Reset";
        public static readonly string Rinse = "Rinse";
        public static readonly string Rinsing = "Rinsing";
        public static readonly string Run = "Run";
        public static readonly string Running = "Running";
        public static readonly string Safety = "Safety";
        public static readonly string Space = " ";
        public static readonly string Schedule = "Schedule";
        public static readonly string Seal = "Seal";
        public static readonly string Set = "Set";
        public static readonly string Setup = "Setup";
        public static readonly string Size = "Size";
        public static readonly string Selection = "Selection";
        public static readonly string Slope = "Slope";
        public static readonly string Solvent = "Solvent";
        public static readonly string SolventA = "SolventA";
        public static readonly string SolventB = "SolventB";
        public static readonly string SolventC = "SolventC";
        public static readonly string SST = "SST";
        public static readonly string Standard = "Standard";
        public static readonly string Start = "Start";
        public static readonly string State = "State";
        public static readonly string Static = "Static";
        public static readonly string Status = "Status";
        public static readonly string Step = "Step";
        public static readonly string Stop = "Stop";
        public static readonly string Stroke = "Stroke";
        public static readonly string System = "System";
        /// <summary>
        /// Holds the single tab character written with the "\t" escape, not a backslash followed by
        /// t.
        /// </summary>
        public static readonly string Tab = "\t";
        public static readonly string Temperature = "Temperature";
        public static readonly string Threshold = "Threshold";
        public static readonly string Time = "Time";
        public static readonly string To = "To";
        public static readonly string Total = "Total";
        public static readonly string Transducer = "Transducer";
        public static readonly string Tray = "Tray";
        public static readonly string True = "True";
        public static readonly string Tube = "Tube";
        public static readonly string Two = "2";
        public static readonly string Type = "Type";
        public static readonly string Unique = "Unique";
        public static readonly string Unload = "Unload";
        public static readonly string Valve = "Valve";
        /// <summary>
        /// string.Format(VersionFormat, 1, 1, 24) gives "1.1.24", the first version that
        /// IsOldFirmware treats as not old.
        /// </summary>
        public static readonly string VersionFormat = "{0}.{1}.{2}";
        public static readonly string Vial = "Vial";
        public static readonly string VialFullError = "VialFullError";
        public static readonly string Version = "Version";
        public static readonly string Volume = "Volume";
        public static readonly string Wait = "Wait";
        public static readonly string Wellness = "Wellness";
        public static readonly string Wet = "Wet";
        public static readonly string Yes = "Yes";
        /// <summary>
        /// ConfigXml.PressureUnitType passes this as the default to GetNodeValue, so a missing
        /// PressureUnit/Type node parses to 0 and gives PressureUnitType.psi.
        /// </summary>
        public static readonly string NumberZero = "0";
        public static readonly int PollInterval = 500; // Polling interval to check if module is ready for sending message
        public static readonly ushort Size1K = 1024;
        /// <summary>
        /// 0x9B0 is 2480 and 0x800 below is 2048, which is twice Size1K. Both fit easily in a
        /// ushort, whose maximum is 65535.
        /// </summary>
        public static readonly ushort PacketMaxsizeOfReceiver = 0x9B0;  // packet size of ASEDevice reception (report descriptor + c# code)
        public static readonly ushort PacketMaxsizeOfSender = 0x800;    // Packet max size of ASEDevice sending

        #region Default values
        /// <summary>
        /// The default of 100 lies between the low set point of 40 and the high set point of 200.
        /// Both set points lie inside TemperatureLowLimit 0 to TemperatureHighLimit 270.
        /// </summary>
        public static readonly int SetPointDefaultTemperature = 100;
        public static readonly int SetPointLowTemperatureLow = 40;  //low temperature low set point
        public static readonly int SetPointHighTemperatureHigh = 200;  //High temperature high set point
        public static readonly int TemperatureLowLimit = 0;
        public static readonly int TemperatureHighLimit = 270;
        /// <summary>
        /// The volume limits are doubles, while the temperature limits are ints, so comparing them
        /// against each other mixes types.
        /// </summary>
        public static readonly double PumpVolumeLowLimit = 0;
        public static readonly double PumpVolumeHighLimit = 300;
        public static readonly int MaxNumberOfErrors = 100;
        /// <summary>
        /// Zero is the uint 0, while NumberZero is the string "0", so use the one that matches the
        /// type being compared.
        /// </summary>
        public static readonly uint Zero = 0;
        public static readonly int MaxSolventRatio = 5;
        public static readonly int BufferSize = 32;
        public static readonly int DelayTerminationTimeout = 600;
        #endregion

        #region Pressure
        /// <summary>
        /// The general pressure range of 0 to 3000 equals the cell limit. The system limit of 150
        /// and the solvent bottle limit of 50 are much lower.
        /// </summary>
        public static readonly float PressureLowLimit = 0;
        public static readonly float PressureHighLimit = 3000;
        public static readonly float SystemPressureHighLimit = 150;
        public static readonly float SolventBottlePressureHighLimit = 50;
        public static readonly float CellPressureHighLimit = 3000;
        /// <summary>
        /// Every slope default here falls inside 1e-10 to 1.5. For example, TemperatureSlopeDefault
        /// is 5.418605e-8, which is above 1e-10.
        /// </summary>
        public static readonly float SlopeLowLimit = 1e-10f;
        public static readonly float SlopeHighLimit = 1.5f;
        public static readonly float TemperatureSlopeDefault = 5.418605e-8f;
        /// <summary>
        /// The 14 decimals show 5.418605e-8 in full as 0.00000005418605: seven zeros, then seven
        /// significant digits.
        /// </summary>
        public static readonly int TemperatureSlopeDecimalDigits = 14;
        /// <summary>
        /// 0.00098011 has three zeros, then five digits, which is eight decimals. This matches
        /// CellPressureSlopeDefault.
        /// </summary>
        public static readonly int CellPressureSlopeDecimalDigits = 8;
        /// <summary>
        /// 7.500252e-5 is 0.00007500252: four zeros, then seven digits, which is 11 decimals. This
        /// matches PressureSlopeDefault.
        /// </summary>
        public static readonly int DefaultPressureSlopeDecimalDigits = 11;
        /// <summary>
        /// PressureOffsetDefault 13333 lies within ±50000. CellPressureOffsetDefault 573820 does
        /// not, so a cell offset must be checked against the ±1e6 cell limits instead.
        /// </summary>
        public static readonly float OffsetLowLimit = -50000;
        public static readonly float OffsetHighLimit = 50000;
        public static readonly float OffsetDefault = 0;
        public static readonly float CellPressureOffsetLowLimit = -1e6f;
        public static readonly float CellPressureOffsetHighLimit = 1e6f;
        public static readonly float CellPressureOffsetDefault = 573820; //Calibrated Cell Pressure offset
        public static readonly float PressureSlopeDefault = 7.500252e-5f; //Calibrated Pressure slope
        public static readonly float PressureOffsetDefault = 13333;  //Calibrated Pressure Offset
        public static readonly float CellPressureSlopeDefault = 0.00098011f; //Calibrated Cell Pressure slope
        #endregion

        #region For common limits
        /// <summary>
        /// The maximum is inclusive and indices start at 0, so there are five valid positions (0 to
        /// 4).
        /// </summary>
        public static readonly int MaxAutoSealPosition = 4; // 0:Close, 1:Open, 2:OpenPrerinse, 3:OpenStatic1, 4:OpenStatic2
        public static readonly int MaxExtractMode = 4; // 0:Fixed 1:HC 2:Max
        public static readonly int MaxCellSizeCount = 6; // 0 1mL 1:5 2:10 3:22 4:34 5:66 6:100
        /// <summary>
        /// 11 is the last index in the listed states 0 to 11, so there are twelve valid values.
        /// </summary>
        public static readonly int MaxRinseState = 11; // NotUsed 0:Purge 1:MoveCellToOven 2:CloseAutoSeal 3:PrePressurize 4:PreheatSystem 5:MoveSolventValveToRinse 6:PrimeAndCharge 
        // 7:Pressurize 8:RinseSystem 9:MoveSolventValveToVial 10:RelieveSystemPressure 11:MoveCellToVial
        public static readonly int MaxFlowRateCount = 10; // 1~10mL/Min
        public static readonly int MaxExtractState = 14; // NotUsed 0:Purge 1:MoveCellToOven 2:CloseAutoSeal 3:Pressurize 4:PreheatSystem 5:MoveSolventValveToExtract
        // 6:PrimeAndCharge 7:PreheatCell 8:StartCellHeating 9:StaticExtraction1 10:StopCellHeating 11:RelieveCellPressure 12:FixedOrStaticExtraction2 13:MoveSolventValveToVial
        // 14:RelieveSystemPressure 15:MoveCellToVial
        public static readonly int MaxOperatingMode = 2; // 0:local, 1:remote, 2:static
        /// <summary>
        /// The listed states run from 0 to 10, so there are eleven values, and 10 is the inclusive
        /// maximum.
        /// </summary>
        public static readonly int MaxMethodState = 10; // 0:Unknown, 1:Heating, 2:Purge, 3:DrainCell, 4:ExtractCell, 5:PurgeDummyCell, 6:Rinsing, 7:Total, 8:NoAction, 9:Fill and heat, 10:RinseExtended
        public static readonly int MaxRinseTotalVolume = 1000;
        public static readonly int MaxCellDetectionStatus = 9;
        #endregion

        #region For Method
        public static readonly int SolventARatioDefault = 1;
        /// <summary>
        /// The upper limit of 175 becomes 50 when the cells are small. The lower limit of 2 applies
        /// in both cases.
        /// </summary>
        public static readonly int FixedExtractionVolumeLowLimit = 2;
        public static readonly int FixedExtractionVolumeHighLimitForSmallCells = 50;
        public static readonly int FixedExtractionVolumeHighLimit = 175;
        public static readonly int SystemRinseVolumeLowLimit = 1;
        public static readonly int SystemRinseVolumeHighLimit = 99;
        /// <summary>
        /// Each default in this region lies inside its own limits: cycles 1 is within 1 to 9, cycle
        /// time 5 is within 0 to 2000, rinse volume 60 is within 0 to 150, and purge time 100 is
        /// within 20 to 900.
        /// </summary>
        public static readonly int StaticCyclesLowLimit = 1;
        public static readonly int StaticCyclesHighLimit = 9;
        public static readonly int StaticCyclesDefault = 1;
        public static readonly int StaticCycleTimeLowLimit = 0;
        public static readonly int StaticCycleTimeHighLimit = 2000;
        public static readonly int StaticCycleTimeDefault = 5;
        public static readonly int StaticRinseVolumeLowLimit = 0;
        public static readonly int StaticRinseVolumeHighLimit = 150;
        public static readonly int StaticRinseVolumeDefault = 60;
        public static readonly int PurgeTimeLowLimit = 20;
        public static readonly int PurgeTimeHighLimit = 900;
        public static readonly int PurgeTimeDefault = 100;
        public static readonly int SystemPreheatTimeLowLimit = 0;
        public static readonly int SystemPreheatTimeHighLimit = 99;
        #endregion

        #region For Display
        // Number of Digits After the Decimal Point
        public static readonly int NumberOfDigitsOfVolume = 1;
        /// <summary>
        /// With 2 digits a calibration pressure shows as, for example, 13.33. Temperatures, with 0
        /// digits, show as whole numbers.
        /// </summary>
        public static readonly int NumberOfDigitsOfPressureCalibration = 2;
        public static readonly int NumberOfDigitsOfTemperature = 0;
        #endregion

        /// <summary>
        /// 1400 lies inside PressureLowLimit 0 to PressureHighLimit 3000.
        /// </summary>
        public static readonly int MethodPressure = 1400; // Fixed value No need to change
        /// <summary>
        /// Positions start at 1. For vials, the high limit is 19 without a tray insert and 33 with
        /// one.
        /// </summary>
        public static readonly int CellPositionLowLimit = 1;
        public static readonly int CellPositionHighLimit = 24;
        public static readonly int VialPositionLowLimit = 1;
        public static readonly int VialPositionHighLimitNoTrayInsert = 19;
        public static readonly int VialPositionHighLimitWithTrayInsert = 33;

        public static readonly int SimulationStepTimeInterval = 3000; // Simulation mode will simulate all steps all over every 3 seconds
        public static readonly int SecondsPerMinute = 60;

        // The maximum firmware version (exclusive) to be considered old firmware.
        // Firmware version below this value will be considered old firmware.
        public static readonly byte OldFirmwareMajorVersionMax = 1;
        /// <summary>
        /// Together these three values form the version 1.1.24. Any version that sorts below it
        /// counts as old.
        /// </summary>
        public static readonly byte OldFirmwareMinorVersionMax = 1;
        public static readonly byte OldFirmwareBuildVersionMax = 24;

        /// <summary>
        /// This method determines if the firmware version is considered old,
        /// as new features may be lacking and may cause program to crash.
        /// </summary>
        /// <param name="major">First part of the Firmware Version</param>
        /// <param name="minor">Second part of the Firmware Version</param>
        /// <param name="build">Third part of the Firmware Version</param>
        /// <returns>True if the firmware version is considered old, false otherwise</returns>
        public static bool IsOldFirmware(byte major, byte minor, byte build)
        {
            // The parts are compared in order, major, then minor, then build. The first part that
            // differs from the threshold decides the result. For example, (0, 9, 99) stops here
            // and returns true, and (2, 0, 0) returns false.
            if (major != OldFirmwareMajorVersionMax)
            {
                return major < OldFirmwareMajorVersionMax;
            }

            // This step is reached only when major is 1. For example, (1, 0, 50) returns true here
            // and (1, 2, 0) returns false.
            if (minor != OldFirmwareMinorVersionMax)
            {
                return minor < OldFirmwareMinorVersionMax;
            }

            // This step is reached only for versions 1.1.x. For example, build 23 returns true and
            // build 24 or higher returns false.
            return build < OldFirmwareBuildVersionMax;
        }

        #endregion
    }
}
