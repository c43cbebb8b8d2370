/*
 * Holds the fixed code sets the device classes share. These are the part identifiers, the
 * calibration selectors that WellnessCmd is compared with, the set codes a program step is sent
 * with, and the packet and queue codes of the comm link. Most members are ControlCmd,
 * PacketCommand or SendQueueType values cast to the enum's base type, so a cast back gives the
 * exact code sent. Each enum stands alone, so two of them can carry the same number, as CmdCode
 * and Commands do for the relays.
 */
namespace Mivotor.Torrerix.IntegralSS
{
    // Identifiers of the module's parts. The ones passed to Configuration are its one-based
    // numbers; the others index the zero-based option arrays.
    internal static class Enums
    {
        /// <summary>
        /// Values start at 1, so (int)PumpID.Load is 1. A zero-based array index of 0 needs 1 added
        /// before it matches Load.
        /// </summary>
        internal enum PumpID { Load = 1, Dilution = 2 }

        /// <summary>
        /// Only the first member is given a value and the rest follow on, so LiquidLevelSensor4 is
        /// 4.
        /// </summary>
        internal enum LiquidLevelID { LiquidLevelSensor1 = 1, LiquidLevelSensor2, LiquidLevelSensor3, LiquidLevelSensor4 }

        internal enum RTD_ID { RTD1 = 1, RTD2 = 2 }

        internal enum FlowSensorID { FlowSensor1 = 1, FlowSensor2 = 2 }

        internal enum MotorID { MotorOne = 1, MotorTwo = 2 }

        /// <summary>
        /// Counted from 0 with MaxCount last, so MaxCount is 3, the number of valves. A loop with i
        /// &lt; (int)MaxCount visits ValveOne to ValveThree.
        /// </summary>
        internal enum RotaryValveID { ValveOne, ValveTwo, ValveThree, MaxCount }

        /// <summary>
        /// Zero-based, unlike the ids above: AnalogInput4 is 3. IntegralSSDevice.AnalogInput and
        /// AnalogInputCalib take this numbering.
        /// </summary>
        internal enum AnalogInputID { AnalogInput1, AnalogInput2, AnalogInput3, AnalogInput4 }

        /// <summary>
        /// TTLInput1 is 0 and TTLInput8 is 7, while Driver.IDSets names the same inputs TTLMode_1
        /// to TTLMode_8.
        /// </summary>
        internal enum TTLInputID { TTLInput1, TTLInput2, TTLInput3, TTLInput4, TTLInput5, TTLInput6, TTLInput7, TTLInput8 }

        internal enum RelayOutputID
        {
            /// <summary>
            /// RelayOutput1 is 0 and RelayOutput9 is 8. That makes nine relays, the same count as
            /// the set codes CID_RELAY1_STATE to CID_RELAY9_STATE.
            /// </summary>
            RelayOutput1, RelayOutput2, RelayOutput3, RelayOutput4, RelayOutput5,
            RelayOutput6, RelayOutput7, RelayOutput8, RelayOutput9
        }

        internal enum SolenoidID
        {
            /// <summary>
            /// Solenoid10 is 9, which gives ten entries, the same as Driver.SolenoidCmdSet.
            /// </summary>
            Solenoid1, Solenoid2, Solenoid3, Solenoid4, Solenoid5,
            Solenoid6, Solenoid7, Solenoid8, Solenoid9, Solenoid10
        }

        // A valve's configured style (the ValveType symbol: 0 Rheodyne 10-port, 1 Rheodyne 6-port,
        // 2 Rheodyne 8-position) and the two positions of a two-position valve.
        internal enum ValveType
        {
            /// <summary>
            /// Members share values: Cycle_Valve2posType equals ArVerilaneType (0) and
            /// Load_Valve2posType equals Divert_Valve2posType (1). A switch cannot list two
            /// same-valued members as separate cases, and ToString on 0 or 1 returns only one of
            /// the two names, so compare the numbers, not the names.
            /// </summary>
            ArVerilaneType = 0,
            Divert_Valve2posType = 1,
            Cycle_Valve_12PosType = 2,
            Cycle_Valve2posType = 0,
            Load_Valve2posType = 1
        }
    }

    // The calibration a WellnessCmd names: the CID_START_*_CAL codes of IntegralSSDevice.
    internal enum IntegralSPCommand : uint
    {
        /// <summary>
        /// WellnessCmd is a uint, and GetCalibrationData compares it with these values cast to
        /// uint, which is why the base type is uint. The codes run from 0x1000 to 0x1015 with no
        /// gaps. Slope and offset of a part are separate selectors, except for the vessel heater
        /// and vial cooler, where one selector reads back both.
        /// </summary>
        LOADING_PUMP_CALIB = 0x1000,
        DILUTION_PUMP_CALIB = 0x1001,
        VESSEL_HEATER_CALIB = 0x1002,
        VIAL_COOLER_CALIB = 0x1003,
        PRESSURE_SENSOR_GAIN_CALIB = 0x1004,
        PRESSURE_SENSOR_OFFSET_CALIB = 0x1005,
        FLOW_SENSOR1_SLOPE_CALIB = 0x1006,
        FLOW_SENSOR1_OFFSET_CALIB = 0x1007,
        FLOW_SENSOR2_SLOPE_CALIB = 0x1008,
        FLOW_SENSOR2_OFFSET_CALIB = 0x1009,
        ANALOG_INPUT1_SLOPE_CALIB = 0x100A,
        ANALOG_INPUT1_OFFSET_CALIB = 0x100B,
        ANALOG_INPUT2_SLOPE_CALIB = 0x100C,
        ANALOG_INPUT2_OFFSET_CALIB = 0x100D,
        ANALOG_INPUT3_SLOPE_CALIB = 0x100E,
        ANALOG_INPUT3_OFFSET_CALIB = 0x100F,
        ANALOG_INPUT4_SLOPE_CALIB = 0x1010,
        ANALOG_INPUT4_OFFSET_CALIB = 0x1011,
        AMBIENT_TEMPERATURE_SLOPE_CALIB = 0x1012,
        AMBIENT_TEMPERATURE_OFFSET_CALIB = 0x1013,
        ENCLOSURE_TEMPERATURE_SLOPE_CALIB = 0x1014,
        ENCLOSURE_TEMPERATURE_OFFSET_CALIB = 0x1015
    }

    // The ControlCmd set codes a program step's property is sent with.
    internal enum Commands : ushort
    {
        /// <summary>
        /// Several members repeat Driver.IDSets set codes: SP_PUMP1_FLOWRATE equals
        /// SetPumpFlowRate_1, and the heater and cooler temperature and rotary valve position codes
        /// match their IDSets Set members. The same code can therefore reach the module through
        /// either enum.
        /// </summary>
        SP_STREAMPOS = (ushort)ControlCmd.cmdStreamPosition,
        SP_PUMP1_MODE = (ushort)ControlCmd.cmdSetPump1Mode,
        SP_PUMP1_TOTALVOLUME = (ushort)ControlCmd.cmdSetPump1TotalVolume,
        SP_PUMP1_FLOWRATE = (ushort)ControlCmd.cmdSetPump1FlowRate,
        SP_PUMP1_TOTALSTROKE = (ushort)ControlCmd.cmdSetPump1TotalStrokes,
        SP_PUMP1_PERCENTAGESTROKE = (ushort)ControlCmd.cmdSetLoadingPumpPercentageStroke,
        SP_PUMP1_DELIVER_VOLUME = (ushort)ControlCmd.cmdSetLoadingPumpDeliverVolume,
        SP_PUMP2_MODE = (ushort)ControlCmd.cmdSetPump2Mode,
        SP_PUMP2_TOTALVOLUME = (ushort)ControlCmd.cmdSetPump2TotalVolume,
        SP_PUMP2_FLOWRATE = (ushort)ControlCmd.cmdSetPump2FlowRate,
        SP_PUMP2_TOTALSTROKE = (ushort)ControlCmd.cmdSetPump2TotalStrokes,
        SP_PUMP2_PERCENTAGESTROKE = (ushort)ControlCmd.cmdSetDilutionPumpPercentageStroke,
        SP_PUMP2_DELIVER_VOLUME = (ushort)ControlCmd.cmdSetDilutionPumpDeliverVolume,
        SP_MIXERMOTOR1_MODE = (ushort)ControlCmd.cmdSetMixerMotor1Mode,
        SP_MIXERMOTOR1_NOMINAL = (ushort)ControlCmd.cmdSetMixerMotor1Speed,
        SP_MIXERMOTOR2_MODE = (ushort)ControlCmd.cmdSetMixerMotor2Mode,
        SP_MIXERMOTOR2_NOMINAL = (ushort)ControlCmd.cmdSetMixerMotor2Speed,
        CID_HEATER_SV_OPERATING_MODE = (ushort)ControlCmd.cmdSetVesselHeaterMode,
        CID_HEATER_SV_NOMINAL_TEMPERATURE = (ushort)ControlCmd.cmdSetVesselHeaterTemp,
        CID_COOLER_VC_OPERATING_MODE = (ushort)ControlCmd.cmdSetVialCoolerMode,
        CID_COOLER_VC_NOMINAL_TEMPERATURE = (ushort)ControlCmd.cmdSetVialCoolerTemp,
        CID_PLC1_LIGHT = (ushort)ControlCmd.cmdSetLED1Status,
        CID_PLC2_LIGHT = (ushort)ControlCmd.cmdSetLED2Status,
        CID_PLC3_LIGHT = (ushort)ControlCmd.cmdSetLED3Status,
        CID_PLC4_LIGHT = (ushort)ControlCmd.cmdSetLED4Status,
        CID_PLC5_LIGHT = (ushort)ControlCmd.cmdSetLED5Status,
        CID_PLC6_LIGHT = (ushort)ControlCmd.cmdSetLED6Status,
        CID_RELAY1_STATE = (ushort)ControlCmd.cmdSetRelayOutput1,
        CID_RELAY2_STATE = (ushort)ControlCmd.cmdSetRelayOutput2,
        CID_RELAY3_STATE = (ushort)ControlCmd.cmdSetRelayOutput3,
        CID_RELAY4_STATE = (ushort)ControlCmd.cmdSetRelayOutput4,
        CID_RELAY5_STATE = (ushort)ControlCmd.cmdSetRelayOutput5,
        CID_RELAY6_STATE = (ushort)ControlCmd.cmdSetRelayOutput6,
        CID_RELAY7_STATE = (ushort)ControlCmd.cmdSetRelayOutput7,
        CID_RELAY8_STATE = (ushort)ControlCmd.cmdSetRelayOutput8,
        CID_RELAY9_STATE = (ushort)ControlCmd.cmdSetRelayOutput9,
        CID_ROTARY_VALVE1_OPMODE = (ushort)ControlCmd.cmdSetRotaryValve1Mode,
        CID_ROTARY_VALVE2_OPMODE = (ushort)ControlCmd.cmdSetRotaryValve2Mode,
        CID_ROTARY_VALVE3_OPMODE = (ushort)ControlCmd.cmdSetRotaryValve3Mode,
        CID_ROTARY_VALVE1_POSITION = (ushort)ControlCmd.cmdSetRotaryValve1CmdPosition,
        CID_ROTARY_VALVE2_POSITION = (ushort)ControlCmd.cmdSetRotaryValve2CmdPosition,
        CID_ROTARY_VALVE3_POSITION = (ushort)ControlCmd.cmdSetRotaryValve3CmdPosition,
        CID_SOLENOID1_POSITION = (ushort)ControlCmd.cmdSetSolenoid1CommandedPos,
        CID_SOLENOID2_POSITION = (ushort)ControlCmd.cmdSetSolenoid2CommandedPos,
        CID_SOLENOID3_POSITION = (ushort)ControlCmd.cmdSetSolenoid3CommandedPos,
        CID_SOLENOID4_POSITION = (ushort)ControlCmd.cmdSetSolenoid4CommandedPos,
        CID_SOLENOID5_POSITION = (ushort)ControlCmd.cmdSetSolenoid5CommandedPos,
        CID_SOLENOID6_POSITION = (ushort)ControlCmd.cmdSetSolenoid6CommandedPos,
        CID_SOLENOID7_POSITION = (ushort)ControlCmd.cmdSetSolenoid7CommandedPos,
        CID_SOLENOID8_POSITION = (ushort)ControlCmd.cmdSetSolenoid8CommandedPos,
        CID_SOLENOID9_POSITION = (ushort)ControlCmd.cmdSetSolenoid9CommandedPos,
        CID_SOLENOID10_POSITION = (ushort)ControlCmd.cmdSetSolenoid10CommandedPos
    }

    /// <summary>
    /// Repeats the nine relay set codes under other names, so cmd_relay_n and
    /// Commands.CID_RELAYn_STATE are the same number for each n from 1 to 9.
    /// </summary>
    internal enum CmdCode : ushort
    {
        cmd_relay_1 = (ushort)ControlCmd.cmdSetRelayOutput1,
        cmd_relay_2 = (ushort)ControlCmd.cmdSetRelayOutput2,
        cmd_relay_3 = (ushort)ControlCmd.cmdSetRelayOutput3,
        cmd_relay_4 = (ushort)ControlCmd.cmdSetRelayOutput4,
        cmd_relay_5 = (ushort)ControlCmd.cmdSetRelayOutput5,
        cmd_relay_6 = (ushort)ControlCmd.cmdSetRelayOutput6,
        cmd_relay_7 = (ushort)ControlCmd.cmdSetRelayOutput7,
        cmd_relay_8 = (ushort)ControlCmd.cmdSetRelayOutput8,
        cmd_relay_9 = (ushort)ControlCmd.cmdSetRelayOutput9
    }

    // The system command byte of a packet: a control command, or the error the link reports.
    internal enum SysCommandType : byte
    {
        System = (byte)PacketCommand.SYSCMD_CONTROL,
        Error = (byte)PacketCommand.SYSTEM_ERROR
    }

    // The queue a command goes to (IntegralSSDevice.QueueCmd: 0 is the foreground queue).
    internal enum RequestCode : ushort
    {
        CmdResp = (ushort)SendQueueType.ForeGroundQueueType
    }

    /// <summary>
    /// RequestCode.CmdResp and eMainControlCmd.NORMAL_COMMAND_SET hold the same value, the
    /// foreground queue type, so either can be passed where that queue is meant.
    /// </summary>
    internal enum eMainControlCmd : ushort
    {
        NORMAL_COMMAND_SET = (ushort)SendQueueType.ForeGroundQueueType
    }
}
