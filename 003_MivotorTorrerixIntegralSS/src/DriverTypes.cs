/*
 * Maps the driver's own names for module values onto the module's command codes and zero-based
 * indexes. Constants turns the NumberOf counts into ints. IDSets gives each value that can be read
 * or written its ControlCmd code, so a cast to ushort gives the code to send. The small index
 * enums number solenoids, LEDs and calibration entries from zero. Nothing here holds state: every
 * value is fixed when compiled and follows ControlCmd, NumberOf and CalibrationFunction
 * automatically.
 */
using System;

namespace Mivotor.Torrerix.IntegralSS
{
    // The command codes and indexes the device classes reach through Driver. Each IDSets member is
    // the module's ControlCmd code for that value (Driver.ProtocolTypes.cs), the one IEmulComm answers.
    public partial class Driver
    {
        /// <summary>
        /// The casts give int copies of the NumberOf counts, so callers can compare them with int
        /// loop counters and lengths without casting each time.
        /// </summary>
        internal static class Constants
        {
            internal const int MainAnalogInputTotalCount = (int)NumberOf.AnalogInputs;
            internal const int MainTtlTotalCount = (int)NumberOf.TTLs;
            internal const int MainRelayTotalCount = (int)NumberOf.Relays;
            internal const int MainSolenoidTotalCount = (int)NumberOf.Solenoids;
        }

        /// <summary>
        /// With ushort as the base type and every member a cast ControlCmd value, (ushort)IDSets.X
        /// is exactly the matching ControlCmd code, and changing a ControlCmd value changes the
        /// member here with no edit. Most values have a read member and, where the module accepts
        /// writes, a Set member that carries the matching set code.
        /// </summary>
        internal enum IDSets : ushort
        {
            SerialNumber = (ushort)ControlCmd.cmdGetSerialNumber,
            FirmwareMajorRevNum = (ushort)ControlCmd.cmdGetMajorVersion,
            FirmwareMinorRevNum = (ushort)ControlCmd.cmdGetMinorVersion,
            FirmwareBuildRevNum = (ushort)ControlCmd.cmdGetBuildVersion,
            BootBlockMajorRevNum = (ushort)ControlCmd.cmdGetBootBlockMajorVersion,
            BootBlockMinorRevNum = (ushort)ControlCmd.cmdGetBootBlockMinorVersion,
            BootBlockBuildRevNum = (ushort)ControlCmd.cmdGetBootBlockBuildVersion,
            BootBlockID = (ushort)ControlCmd.cmdGetBlockIDString,
            BootBlockUniqueID = (ushort)ControlCmd.cmdGetBootBlockUniqueID,
            /// <summary>
            /// TTLMode_n and SetTTLMode_n pair the read and write codes of TTL input n. Here the
            /// inputs are numbered 1 to 8, while Enums.TTLInputID numbers the same inputs from 0.
            /// </summary>
            TTLMode_1 = (ushort)ControlCmd.cmdGetTTL1Mode,
            TTLMode_2 = (ushort)ControlCmd.cmdGetTTL2Mode,
            TTLMode_3 = (ushort)ControlCmd.cmdGetTTL3Mode,
            TTLMode_4 = (ushort)ControlCmd.cmdGetTTL4Mode,
            TTLMode_5 = (ushort)ControlCmd.cmdGetTTL5Mode,
            TTLMode_6 = (ushort)ControlCmd.cmdGetTTL6Mode,
            TTLMode_7 = (ushort)ControlCmd.cmdGetTTL7Mode,
            TTLMode_8 = (ushort)ControlCmd.cmdGetTTL8Mode,
            SetTTLMode_1 = (ushort)ControlCmd.cmdSetTTL1Mode,
            SetTTLMode_2 = (ushort)ControlCmd.cmdSetTTL2Mode,
            SetTTLMode_3 = (ushort)ControlCmd.cmdSetTTL3Mode,
            SetTTLMode_4 = (ushort)ControlCmd.cmdSetTTL4Mode,
            SetTTLMode_5 = (ushort)ControlCmd.cmdSetTTL5Mode,
            SetTTLMode_6 = (ushort)ControlCmd.cmdSetTTL6Mode,
            SetTTLMode_7 = (ushort)ControlCmd.cmdSetTTL7Mode,
            SetTTLMode_8 = (ushort)ControlCmd.cmdSetTTL8Mode,
            /// <summary>
            /// Pump 1 takes the loading pump's stroke and deliver-volume codes and pump 2 the
            /// dilution pump's, the same pairing as Enums.PumpID, where Load is 1 and Dilution is
            /// 2.
            /// </summary>
            PumpMode_1 = (ushort)ControlCmd.cmdGetPump1Mode,
            PumpFlowRate_1 = (ushort)ControlCmd.cmdGetPump1FlowRate,
            SetPumpFlowRate_1 = (ushort)ControlCmd.cmdSetPump1FlowRate,
            PumpPercentageStroke_1 = (ushort)ControlCmd.cmdGetLoadingPumpPercentageStroke,
            PumpDeliverVolume_1 = (ushort)ControlCmd.cmdGetLoadingPumpDeliverVolume,
            PumpMode_2 = (ushort)ControlCmd.cmdGetPump2Mode,
            PumpFlowRate_2 = (ushort)ControlCmd.cmdGetPump2FlowRate,
            SetPumpFlowRate_2 = (ushort)ControlCmd.cmdSetPump2FlowRate,
            PumpPercentageStroke_2 = (ushort)ControlCmd.cmdGetDilutionPumpPercentageStroke,
            PumpDeliverVolume_2 = (ushort)ControlCmd.cmdGetDilutionPumpDeliverVolume,
            /// <summary>
            /// Both solenoid members carry set codes, not get codes, although they sit among the
            /// read values.
            /// </summary>
            Solenoid9DeviceControl = (ushort)ControlCmd.cmdSetSolenoid9ControlDevice,
            Solenoid10DeviceControl = (ushort)ControlCmd.cmdSetSolenoid10ControlDevice,
            VesselHeaterMode = (ushort)ControlCmd.cmdGetVesselHeaterMode,
            VesselHeaterSetPoint = (ushort)ControlCmd.cmdGetVesselHeaterTemp,
            SetVesselHeaterTemp = (ushort)ControlCmd.cmdSetVesselHeaterTemp,
            VialCoolerMode = (ushort)ControlCmd.cmdGetVialCoolerMode,
            VialCoolerSetPoint = (ushort)ControlCmd.cmdGetVialCoolerTemp,
            SetVialCoolerTemp = (ushort)ControlCmd.cmdSetVialCoolerTemp,
            FlowSensorFlowRate_1 = (ushort)ControlCmd.cmdGetFlowSensor1FlowRate,
            SetFlowSensorLowLimit_1 = (ushort)ControlCmd.cmdSetFlowSensor1LowLimit,
            SetFlowSensorHighLimit_1 = (ushort)ControlCmd.cmdSetFlowSensor1HighLimit,
            FlowSensorFlowRate_2 = (ushort)ControlCmd.cmdGetFlowSensor2FlowRate,
            SetFlowSensorLowLimit_2 = (ushort)ControlCmd.cmdSetFlowSensor2LowLimit,
            SetFlowSensorHighLimit_2 = (ushort)ControlCmd.cmdSetFlowSensor2HighLimit,
            RotaryValveType_1 = (ushort)ControlCmd.cmdGetRotaryValve1Type,
            RotaryValvePosition_1 = (ushort)ControlCmd.cmdGetRotaryValve1CmdPosition,
            SetRotaryValvePosition_1 = (ushort)ControlCmd.cmdSetRotaryValve1CmdPosition,
            RotaryValveActuaPosition_1 = (ushort)ControlCmd.cmdGetRotaryValve1ActualPos,
            RotaryValveType_2 = (ushort)ControlCmd.cmdGetRotaryValve2Type,
            RotaryValvePosition_2 = (ushort)ControlCmd.cmdGetRotaryValve2CmdPosition,
            SetRotaryValvePosition_2 = (ushort)ControlCmd.cmdSetRotaryValve2CmdPosition,
            RotaryValveActuaPosition_2 = (ushort)ControlCmd.cmdGetRotaryValve2ActualPos,
            RotaryValveType_3 = (ushort)ControlCmd.cmdGetRotaryValve3Type,
            RotaryValvePosition_3 = (ushort)ControlCmd.cmdGetRotaryValve3CmdPosition,
            SetRotaryValvePosition_3 = (ushort)ControlCmd.cmdSetRotaryValve3CmdPosition,
            RotaryValveActuaPosition_3 = (ushort)ControlCmd.cmdGetRotaryValve3ActualPos,
            RotaryValveMode_1 = (ushort)ControlCmd.cmdGetRotaryValve1Mode,
            RotaryValveMode_2 = (ushort)ControlCmd.cmdGetRotaryValve2Mode,
            RotaryValveMode_3 = (ushort)ControlCmd.cmdGetRotaryValve3Mode,
            LiquidLevelSensor_1 = (ushort)ControlCmd.cmdGetLiquidLevelSensor1Status,
            LiquidLevelSensor_2 = (ushort)ControlCmd.cmdGetLiquidLevelSensor2Status,
            LiquidLevelSensor_3 = (ushort)ControlCmd.cmdGetLiquidLevelSensor3Status,
            LiquidLevelSensor_4 = (ushort)ControlCmd.cmdGetLiquidLevelSensor4Status,
            MixerMotorMode_1 = (ushort)ControlCmd.cmdGetMixerMotor1Mode,
            MixerMotorNominal_1 = (ushort)ControlCmd.cmdGetMixerMotor1Speed,
            /// <summary>
            /// SetMixerMotorSpeed carries motor 1's speed set code and SetMixerMotorVoltage carries
            /// motor 2's speed set code. MixerMotorSenseControl is also a motor 1 set code.
            /// </summary>
            SetMixerMotorSpeed = (ushort)ControlCmd.cmdSetMixerMotor1Speed,
            MixerMotorSenseControl = (ushort)ControlCmd.cmdSetMixerMotor1SenseAnalogInput4,
            MixerMotorValue_1 = (ushort)ControlCmd.cmdGetMixerMotor1ActualSpeed,
            MixerMotorMode_2 = (ushort)ControlCmd.cmdGetMixerMotor2Mode,
            MixerMotorNominal_2 = (ushort)ControlCmd.cmdGetMixerMotor2Speed,
            SetMixerMotorVoltage = (ushort)ControlCmd.cmdSetMixerMotor2Speed,
            PresTransducerMeasuredValue = (ushort)ControlCmd.cmdGetPressureTransducerValue,
            /// <summary>
            /// These last members have no channel number, so a single code serves the whole TTL,
            /// relay, solenoid or LED group instead of one code per channel.
            /// </summary>
            TTLGroupMode = (ushort)ControlCmd.cmdGetTTLInputMode,
            TTLGroupState = (ushort)ControlCmd.cmdGetTTLInput,
            RelayGroupState = (ushort)ControlCmd.cmdGetRelayOutput,
            SolenoidGroupState = (ushort)ControlCmd.cmdGetSolenoid,
            GetLEDState = (ushort)ControlCmd.cmdGetAllLEDStatus
        }

        // Zero-based indexes into the option and property arrays.
        internal enum SolenoidCmdSet
        {
            /// <summary>
            /// Solenoid_1 is 0 and Solenoid_10 is 9, the same numbering as Enums.SolenoidID. For
            /// example, IntegralSSDevice.Solenoid((int)SolenoidCmdSet.Solenoid_3) returns entry 2.
            /// </summary>
            Solenoid_1, Solenoid_2, Solenoid_3, Solenoid_4, Solenoid_5,
            Solenoid_6, Solenoid_7, Solenoid_8, Solenoid_9, Solenoid_10
        }

        internal enum LEDIndex
        {
            /// <summary>
            /// LED_1 is 0 and LED_6 is 5, one index for each of the six LED set codes
            /// CID_PLC1_LIGHT to CID_PLC6_LIGHT in Commands.
            /// </summary>
            LED_1, LED_2, LED_3, LED_4, LED_5, LED_6
        }

        internal enum CALIBRATION_ENUM
        {
            // the number of calibration entries kept (one per CalibrationFunction)
            UPDATE_OPC_COUNT = (int)CalibrationFunction.cal_MaxFunction
        }
    }
}
