/*
 * Defines the numeric vocabulary the driver uses to talk to the module: packet framing and
 * system-command values, the 16-bit control command codes, and small enums for send queues,
 * firmware download steps, operating modes, error codes, calibration slots, component indices and
 * per-type hardware counts. Every ControlCmd value fits in 16 bits, matching the ushort cmd
 * parameter of the IUsbCommunication Send and SendGetCmd methods. Union4Bytes overlays eight bytes
 * on numeric fields so a value can be split into, or rebuilt from, raw bytes. CalibrationData
 * holds a value and a date for each of the three calibration slots that CalibrationType names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Mivotor.Torrerix.IntegralSS;

namespace Mivotor.Torrerix.IntegralSS
{
    // Enum for packet command

    enum PacketCommand : int
    {
        /// <summary>
        /// VER_PROTOCOL and SYSCMD_CONTROL both have the value 1. C# allows this, but turning the
        /// number 1 back into a name may give either member, so compare numeric values rather than
        /// names.
        /// </summary>
        VER_PROTOCOL = 1,
        /// <summary>
        /// The char literal is stored as its character code, 90 (0x5A), so it fits in a single byte
        /// of a packet.
        /// </summary>
        PACKET_MARKER = 'Z',

        /// <summary>
        /// The SYSCMD_ values are small enough to pass as the byte syscmd argument of
        /// IUsbCommunication.SendGetCmd.
        /// </summary>
        SYSCMD_CONTROL = 1,
        SYSCMD_UPLOAD = 2,
        SYSCMD_DOWNLOAD = 3,

        SYSCMD_GROUPCMD = 4,

        /// <summary>
        /// Not part of the module protocol; usb_tcp_comm uses it internally.
        /// </summary>
        SYSTEM_ERROR = 0x0F
    }

    /// <summary>
    /// Control Command code
    /// </summary>
    enum ControlCmd : int
    {
        /// <summary>
        /// Most settable items come as a pair in which the set code is the get code plus 0x100. For
        /// example, cmdGetTTL1Mode is 0x0D and cmdSetTTL1Mode is 0x010D. Items with no 0x01xx
        /// partner, such as the status and actual-position codes, are read-only.
        /// </summary>
        cmdGetSerialNumber = 0x0,
        cmdSetSerialNumber = 0x0100,

        // general system command
        cmdGetMajorVersion = 0x1,
        cmdGetMinorVersion = 0x2,
        cmdGetBuildVersion = 0x3,
        cmdGetBootBlockMajorVersion = 0x4,
        cmdGetBootBlockMinorVersion = 0x5,
        cmdGetBootBlockBuildVersion = 0x6,

        cmdGetBlockIDString = 0x7,
        cmdGetBootBlockUniqueID = 0x8,

        /// <summary>
        /// Mode and status are read with separate codes; neither has a set code in this enum.
        /// </summary>
        cmdGetModuleOperatingMode = 0x9,
        cmdGetModuleOperatingStatus = 0x0A,
        // return total elapsed time since diag or cal is started
        cmdGetDiagCalibElapsedTime = 0x0B,

        // TTL Relay Options
        cmdGetTTLRelayOption = 0X0C,

        /// <summary>
        /// The eight TTL mode codes are consecutive, so the get code for channel n is 0x0C + n. For
        /// example, n = 8 gives 0x14.
        /// </summary>
        cmdGetTTL1Mode = 0x0D,
        cmdSetTTL1Mode = 0x010D,

        cmdGetTTL2Mode = 0x0E,
        cmdSetTTL2Mode = 0x010E,

        cmdGetTTL3Mode = 0x0F,
        cmdSetTTL3Mode = 0x010F,

        cmdGetTTL4Mode = 0x10,
        cmdSetTTL4Mode = 0x0110,

        cmdGetTTL5Mode = 0x11,
        cmdSetTTL5Mode = 0x0111,

        cmdGetTTL6Mode = 0x12,
        cmdSetTTL6Mode = 0x0112,

        cmdGetTTL7Mode = 0x13,
        cmdSetTTL7Mode = 0x0113,

        cmdGetTTL8Mode = 0x14,
        cmdSetTTL8Mode = 0x0114,

        /// <summary>
        /// Control-function codes follow the same pattern at 0x14 + n: TTL1 is 0x15 and TTL8 is
        /// 0x1C.
        /// </summary>
        cmdGetTTL1ControlFunction = 0x15,
        cmdSetTTL1ControlFunction = 0x0115,

        cmdGetTTL2ControlFunction = 0x16,
        cmdSetTTL2ControlFunction = 0x0116,

        cmdGetTTL3ControlFunction = 0x17,
        cmdSetTTL3ControlFunction = 0x0117,

        cmdGetTTL4ControlFunction = 0x18,
        cmdSetTTL4ControlFunction = 0x0118,

        cmdGetTTL5ControlFunction = 0x19,
        cmdSetTTL5ControlFunction = 0x0119,

        cmdGetTTL6ControlFunction = 0x1A,
        cmdSetTTL6ControlFunction = 0x011A,

        cmdGetTTL7ControlFunction = 0x1B,
        cmdSetTTL7ControlFunction = 0x011B,

        cmdGetTTL8ControlFunction = 0x1C,
        cmdSetTTL8ControlFunction = 0x011C,

        // TTL status
        cmdGetTTL1Status = 0x1D,
        /// <summary>
        /// Status codes for TTL n are 0x1C + n, from 0x1D up to 0x24. They are read-only.
        /// </summary>
        cmdGetTTL2Status = 0x1E,
        cmdGetTTL3Status = 0x1F,
        cmdGetTTL4Status = 0x20,
        cmdGetTTL5Status = 0x21,
        cmdGetTTL6Status = 0x22,
        cmdGetTTL7Status = 0x23,
        cmdGetTTL8Status = 0x24,


        /// <summary>
        /// The nine relay codes run 0x25 to 0x2D, one for each of the NumberOf.Relays outputs.
        /// Relay n is 0x24 + n.
        /// </summary>
        cmdGetRelayOutput1 = 0x25,
        cmdSetRelayOutput1 = 0x0125,

        cmdGetRelayOutput2 = 0x26,
        cmdSetRelayOutput2 = 0x0126,

        cmdGetRelayOutput3 = 0x27,
        cmdSetRelayOutput3 = 0x0127,

        cmdGetRelayOutput4 = 0x28,
        cmdSetRelayOutput4 = 0x0128,

        cmdGetRelayOutput5 = 0x29,
        cmdSetRelayOutput5 = 0x0129,

        cmdGetRelayOutput6 = 0x2A,
        cmdSetRelayOutput6 = 0x012A,

        cmdGetRelayOutput7 = 0x2B,
        cmdSetRelayOutput7 = 0x012B,

        cmdGetRelayOutput8 = 0x2C,
        cmdSetRelayOutput8 = 0x012C,

        cmdGetRelayOutput9 = 0x2D,
        cmdSetRelayOutput9 = 0x012D,


        /// <summary>
        /// The pump 1 block runs 0x2E to 0x36 and the pump 2 block runs 0x37 to 0x3F in the same
        /// order. Each pump 2 code is therefore the matching pump 1 code plus 9; for example,
        /// Pump1Mode 0x2E becomes Pump2Mode 0x37.
        /// </summary>
        cmdGetPump1Mode = 0x2E,
        cmdSetPump1Mode = 0x012E,

        cmdGetPump1TotalVolume = 0x2F,
        cmdSetPump1TotalVolume = 0x012F,

        cmdGetPump1FlowRate = 0x30,
        cmdSetPump1FlowRate = 0x0130,

        cmdGetPump1TotalStrokes = 0x31,
        cmdSetPump1TotalStrokes = 0x0131,

        cmdGetLoadPumpCalVolPerStroke = 0x32,
        cmdSetLoadPumpCalVolPerStroke = 0x0132,

        cmdGetLoadPumpPrevCalVolPerStroke = 0x33,
        cmdSetLoadPumpPrevCalVolPerStroke = 0x0133,

        cmdGetLoadPumpFacCalVolPerStroke = 0x34,
        cmdSetLoadPumpFacCalVolPerStroke = 0x0134,

        cmdGetLoadingPumpPercentageStroke = 0x35,
        cmdSetLoadingPumpPercentageStroke = 0x0135,

        cmdGetSolenoid9ControlDevice = 0x36,
        cmdSetSolenoid9ControlDevice = 0x0136,


        cmdGetPump2Mode = 0x37,
        cmdSetPump2Mode = 0x0137,

        cmdGetPump2TotalVolume = 0x38,
        cmdSetPump2TotalVolume = 0x0138,

        cmdGetPump2FlowRate = 0x39,
        cmdSetPump2FlowRate = 0x0139,

        cmdGetPump2TotalStrokes = 0x3A,
        cmdSetPump2TotalStrokes = 0x013A,

        cmdGetDilutePumpCalVolPerStroke = 0x3B,
        cmdSetDilutePumpCalVolPerStroke = 0x013B,

        cmdGetDilutePumpPrevCalVolPerStroke = 0x3C,
        cmdSetDilutePumpPrevCalVolPerStroke = 0x013C,

        cmdGetDilutePumpFacCalVolPerStroke = 0x3D,
        cmdSetDilutePumpFacCalVolPerStroke = 0x013D,

        cmdGetDilutionPumpPercentageStroke = 0x3E,
        cmdSetDilutionPumpPercentageStroke = 0x013E,

        cmdGetSolenoid10ControlDevice = 0x3F,
        cmdSetSolenoid10ControlDevice = 0x013F,

        /// <summary>
        /// The leak sensor fault codes are read-only.
        /// </summary>
        cmdGetLeakSensor1Fault = 0x40,
        cmdGetLeakSensor2Fault = 0x41,

        /// <summary>
        /// Vessel heater codes run 0x42 to 0x4C and vial cooler codes run 0x4D to 0x57 in the same
        /// order, a fixed distance of 0x0B apart. Calibration values come in current, previous and
        /// factory variants, like CalibrationType.
        /// </summary>
        cmdGetVesselHeaterMode = 0x42,
        cmdSetVesselHeaterMode = 0x0142,

        cmdGetVesselHeaterTemp = 0x43,
        cmdSetVesselHeaterTemp = 0x0143,

        /// <summary>
        /// Value, status and control have only get codes.
        /// </summary>
        cmdGetVesselHeaterValue = 0x44,

        cmdGetVesselHeaterStatus = 0x45,

        cmdGetVesselHeaterControl = 0x46,

        cmdGetVesselHeaterCalibOffset = 0x47,
        cmdSetVesselHeaterCalibOffset = 0x0147,

        cmdGetVesselHeaterCalibSlope = 0x48,
        cmdSetVesselHeaterCalibSlope = 0x0148,

        cmdGetVesselHeaterPrevCalibOffset = 0x49,
        cmdSetVesselHeaterPrevCalibOffset = 0x0149,

        cmdGetVesselHeaterPrevCalibSlope = 0x4A,
        cmdSetVesselHeaterPrevCalibSlope = 0x014A,

        cmdGetVesselHeaterFactoryCalibOffset = 0x4B,
        cmdSetVesselHeaterFactoryCalibOffset = 0x014B,

        cmdGetVesselHeaterFactoryCalibSlope = 0x4C,
        cmdSetVesselHeaterFactoryCalibSlope = 0x014C,

        cmdGetVialCoolerMode = 0x4D,
        cmdSetVialCoolerMode = 0x014D,

        cmdGetVialCoolerTemp = 0x4E,
        cmdSetVialCoolerTemp = 0x014E,

        cmdGetVialCoolerValue = 0x4F,

        cmdGetVialCoolerStatus = 0x50,

        cmdGetVialCoolerControl = 0x51,

        cmdGetVialCoolerCalibOffset = 0x52,
        cmdSetVialCoolerCalibOffset = 0x0152,

        cmdGetVialCoolerCalibSlope = 0x53,
        cmdSetVialCoolerCalibSlope = 0x0153,

        cmdGetVialCoolerPrevCalibOffset = 0x54,
        cmdSetVialCoolerPrevCalibOffset = 0x0154,

        cmdGetVialCoolerPrevCalibSlope = 0x55,
        cmdSetVialCoolerPrevCalibSlope = 0x0155,

        cmdGetVialCoolerFactoryCalibOffset = 0x56,
        cmdSetVialCoolerFactoryCalibOffset = 0x0156,

        cmdGetVialCoolerFactoryCalibSlope = 0x57,
        cmdSetVialCoolerFactoryCalibSlope = 0x0157,

        /// <summary>
        /// The flow sensor 1 block runs 0x58 to 0x60. The flow sensor 2 block, at 0x61 to 0x69,
        /// keeps the same order, so each code is 9 higher. Only the measured flow rate is
        /// read-only.
        /// </summary>
        cmdGetFlowSensor1FlowRate = 0x58,

        cmdGetFlowSensor1LowLimit = 0x59,
        cmdSetFlowSensor1LowLimit = 0x0159,

        cmdGetFlowSensor1HighLimit = 0x5A,
        cmdSetFlowSensor1HighLimit = 0x015A,

        cmdGetFlowSensor1CalibOffset = 0x5B,
        cmdSetFlowSensor1CalibOffset = 0x015B,

        cmdGetFlowSensor1CalibSlope = 0x5C,
        cmdSetFlowSensor1CalibSlope = 0x015C,

        cmdGetFlowSensor1PrevCalibOffset = 0x5D,
        cmdSetFlowSensor1PrevCalibOffset = 0x015D,

        cmdGetFlowSensor1PrevCalibSlope = 0x5E,
        cmdSetFlowSensor1PrevCalibSlope = 0x015E,

        cmdGetFlowSensor1FactoryCalibOffset = 0x5F,
        cmdSetFlowSensor1FactoryCalibOffset = 0x015F,

        cmdGetFlowSensor1FactoryCalibSlope = 0x60,
        cmdSetFlowSensor1FactoryCalibSlope = 0x0160,

        cmdGetFlowSensor2FlowRate = 0x61,

        cmdGetFlowSensor2LowLimit = 0x62,
        cmdSetFlowSensor2LowLimit = 0x0162,

        cmdGetFlowSensor2HighLimit = 0x63,
        cmdSetFlowSensor2HighLimit = 0x0163,

        cmdGetFlowSensor2CalibOffset = 0x64,
        cmdSetFlowSensor2CalibOffset = 0x0164,

        cmdGetFlowSensor2CalibSlope = 0x65,
        cmdSetFlowSensor2CalibSlope = 0x0165,

        cmdGetFlowSensor2PrevCalibOffset = 0x66,
        cmdSetFlowSensor2PrevCalibOffset = 0x0166,

        cmdGetFlowSensor2PrevCalibSlope = 0x67,
        cmdSetFlowSensor2PrevCalibSlope = 0x0167,

        cmdGetFlowSensor2FactoryCalibOffset = 0x68,
        cmdSetFlowSensor2FactoryCalibOffset = 0x0168,

        cmdGetFlowSensor2FactoryCalibSlope = 0x69,
        cmdSetFlowSensor2FactoryCalibSlope = 0x0169,

        /// <summary>
        /// Each rotary valve uses three consecutive codes: type, commanded position and actual
        /// position. The type code for valve n is 0x6A + 3(n−1), giving 0x6D for valve 2 and 0x70
        /// for valve 3. Of the three, only the commanded position can be set.
        /// </summary>
        cmdGetRotaryValve1Type = 0x6A,

        cmdGetRotaryValve1CmdPosition = 0x6B,
        cmdSetRotaryValve1CmdPosition = 0x016B,

        cmdGetRotaryValve1ActualPos = 0x6C,

        cmdGetRotaryValve2Type = 0x6D,

        cmdGetRotaryValve2CmdPosition = 0x6E,
        cmdSetRotaryValve2CmdPosition = 0x016E,

        cmdGetRotaryValve2ActualPos = 0x6F,

        cmdGetRotaryValve3Type = 0x70,

        cmdGetRotaryValve3CmdPosition = 0x71,
        cmdSetRotaryValve3CmdPosition = 0x0171,

        cmdGetRotaryValve3ActualPos = 0x72,

        /// <summary>
        /// Liquid level sensor n is read with code 0x72 + n.
        /// </summary>
        cmdGetLiquidLevelSensor1Status = 0x73,

        cmdGetLiquidLevelSensor2Status = 0x74,

        cmdGetLiquidLevelSensor3Status = 0x75,

        cmdGetLiquidLevelSensor4Status = 0x76,

        /// <summary>
        /// The two mixer motor blocks differ in layout, since motor 2 has extra option and
        /// speed-value codes. No fixed stride maps motor 1 codes to motor 2 codes.
        /// </summary>
        cmdGetMixerMotor1Mode = 0x77,
        cmdSetMixerMotor1Mode = 0x0177,

        cmdGetMixerMotor1Speed = 0x78,
        cmdSetMixerMotor1Speed = 0x0178,

        cmdGetMixerMotor1SenseAnalogInput4 = 0x79,
        cmdSetMixerMotor1SenseAnalogInput4 = 0x0179,

        cmdGetMixerMotor2Option = 0x7A,

        cmdGetMixerMotor2Mode = 0x7B,
        cmdSetMixerMotor2Mode = 0x017B,

        cmdGetMixerMotor2Speed = 0x7C,
        cmdSetMixerMotor2Speed = 0x017C,

        cmdGetMixerMotor2SpeedValue = 0x7D,

        cmdGetPressureTransducerType = 0x7E,
        cmdSetPressureTransducerType = 0x017E,

        cmdGetPressureTransducerValue = 0x7F,

        cmdGetPressureTransducerType1CalibOffset = 0x80,
        cmdSetPressureTransducerType1CalibOffset = 0x0180,

        cmdGetPressureTransducerType1CalibSlope = 0x81,
        cmdSetPressureTransducerType1CalibSlope = 0x0181,

        cmdGetPressureTransducerType1PrevCalibOffset = 0x82,
        cmdSetPressureTransducerType1PrevCalibOffset = 0x0182,

        cmdGetPressureTransducerType1PrevCalibSlope = 0x83,
        cmdSetPressureTransducerType1PrevCalibSlope = 0x0183,

        cmdGetPressureTransducerType1FactoryCalibOffset = 0x84,
        cmdSetPressureTransducerType1FactoryCalibOffset = 0x0184,

        cmdGetPressureTransducerType1FactoryCalibSlope = 0x85,
        cmdSetPressureTransducerType1FactoryCalibSlope = 0x0185,

        /// <summary>
        /// The six LED codes run 0x86 to 0x8B, so LED n is 0x85 + n. The count matches
        /// NumberOf.LEDStatus.
        /// </summary>
        cmdGetLED1Status = 0x86,
        cmdSetLED1Status = 0x0186,

        cmdGetLED2Status = 0x87,
        cmdSetLED2Status = 0x0187,

        cmdGetLED3Status = 0x88,
        cmdSetLED3Status = 0x0188,

        cmdGetLED4Status = 0x89,
        cmdSetLED4Status = 0x0189,

        cmdGetLED5Status = 0x8A,
        cmdSetLED5Status = 0x018A,

        cmdGetLED6Status = 0x8B,
        cmdSetLED6Status = 0x018B,

        cmdGetAmbientRTDTemp = 0x8C,

        cmdGetEnclosureRTDTemp = 0x8D,

        /// <summary>
        /// Each analog input uses seven consecutive codes: the voltage reading, then current,
        /// previous and default calibration offset and slope. The voltage code for input n is 0x8E
        /// + 7(n−1); for example, input 4 gives 0xA3.
        /// </summary>
        cmdGetAnalogInput1Volt = 0x8E,

        cmdGetAnalogInput1CalibOffset = 0x8F,
        cmdSetAnalogInput1CalibOffset = 0x018F,

        cmdGetAnalogInput1CalibSlope = 0x90,
        cmdSetAnalogInput1CalibSlope = 0x0190,

        cmdGetAnalogInput1PrevCalibOffset = 0x91,
        cmdSetAnalogInput1PrevCalibOffset = 0x0191,

        cmdGetAnalogInput1PrevCalibSlope = 0x92,
        cmdSetAnalogInput1PrevCalibSlope = 0x0192,

        cmdGetAnalogInput1DefCalibOffset = 0x93,
        cmdSetAnalogInput1DefCalibOffset = 0x0193,

        cmdGetAnalogInput1DefCalibSlope = 0x94,
        cmdSetAnalogInput1DefCalibSlope = 0x0194,

        cmdGetAnalogInput2Volt = 0x95,

        cmdGetAnalogInput2CalibOffset = 0x96,
        cmdSetAnalogInput2CalibOffset = 0x0196,

        cmdGetAnalogInput2CalibSlope = 0x97,
        cmdSetAnalogInput2CalibSlope = 0x0197,

        cmdGetAnalogInput2PrevCalibOffset = 0x98,
        cmdSetAnalogInput2PrevCalibOffset = 0x0198,

        cmdGetAnalogInput2PrevCalibSlope = 0x99,
        cmdSetAnalogInput2PrevCalibSlope = 0x0199,

        cmdGetAnalogInput2DefCalibOffset = 0x9A,
        cmdSetAnalogInput2DefCalibOffset = 0x019A,

        cmdGetAnalogInput2DefCalibSlope = 0x9B,
        cmdSetAnalogInput2DefCalibSlope = 0x019B,

        cmdGetAnalogInput3Volt = 0x9C,

        cmdGetAnalogInput3CalibOffset = 0x9D,
        cmdSetAnalogInput3CalibOffset = 0x019D,

        cmdGetAnalogInput3CalibSlope = 0x9E,
        cmdSetAnalogInput3CalibSlope = 0x019E,

        cmdGetAnalogInput3PrevCalibOffset = 0x9F,
        cmdSetAnalogInput3PrevCalibOffset = 0x019F,

        cmdGetAnalogInput3PrevCalibSlope = 0xA0,
        cmdSetAnalogInput3PrevCalibSlope = 0x01A0,

        cmdGetAnalogInput3DefCalibOffset = 0xA1,
        cmdSetAnalogInput3DefCalibOffset = 0x01A1,

        cmdGetAnalogInput3DefCalibSlope = 0xA2,
        cmdSetAnalogInput3DefCalibSlope = 0x01A2,

        cmdGetAnalogInput4Volt = 0xA3,

        cmdGetAnalogInput4CalibOffset = 0xA4,
        cmdSetAnalogInput4CalibOffset = 0x01A4,

        cmdGetAnalogInput4CalibSlope = 0xA5,
        cmdSetAnalogInput4CalibSlope = 0x01A5,

        cmdGetAnalogInput4PrevCalibOffset = 0xA6,
        cmdSetAnalogInput4PrevCalibOffset = 0x01A6,

        cmdGetAnalogInput4PrevCalibSlope = 0xA7,
        cmdSetAnalogInput4PrevCalibSlope = 0x01A7,

        cmdGetAnalogInput4DefCalibOffset = 0xA8,
        cmdSetAnalogInput4DefCalibOffset = 0x01A8,

        cmdGetAnalogInput4DefCalibSlope = 0xA9,
        cmdSetAnalogInput4DefCalibSlope = 0x01A9,

        /// <summary>
        /// Each solenoid uses two codes, commanded position then actual position. Solenoid n's
        /// commanded-position code is 0xAA + 2(n−1), so solenoid 10 gives 0xBC.
        /// </summary>
        cmdGetSolenoid1CommandedPos = 0xAA,
        cmdSetSolenoid1CommandedPos = 0x01AA,

        cmdGetSolenoid1ActualPos = 0xAB,

        cmdGetSolenoid2CommandedPos = 0xAC,
        cmdSetSolenoid2CommandedPos = 0x01AC,

        cmdGetSolenoid2ActualPos = 0xAD,

        cmdGetSolenoid3CommandedPos = 0xAE,
        cmdSetSolenoid3CommandedPos = 0x01AE,

        cmdGetSolenoid3ActualPos = 0xAF,

        cmdGetSolenoid4CommandedPos = 0xB0,
        cmdSetSolenoid4CommandedPos = 0x01B0,

        cmdGetSolenoid4ActualPos = 0xB1,

        cmdGetSolenoid5CommandedPos = 0xB2,
        cmdSetSolenoid5CommandedPos = 0x01B2,

        cmdGetSolenoid5ActualPos = 0xB3,

        cmdGetSolenoid6CommandedPos = 0xB4,
        cmdSetSolenoid6CommandedPos = 0x01B4,

        cmdGetSolenoid6ActualPos = 0xB5,

        cmdGetSolenoid7CommandedPos = 0xB6,
        cmdSetSolenoid7CommandedPos = 0x01B6,

        cmdGetSolenoid7ActualPos = 0xB7,

        cmdGetSolenoid8CommandedPos = 0xB8,
        cmdSetSolenoid8CommandedPos = 0x01B8,

        cmdGetSolenoid8ActualPos = 0xB9,

        cmdGetSolenoid9CommandedPos = 0xBA,
        cmdSetSolenoid9CommandedPos = 0x01BA,

        cmdGetSolenoid9ActualPos = 0xBB,

        cmdGetSolenoid10CommandedPos = 0xBC,
        cmdSetSolenoid10CommandedPos = 0x01BC,

        cmdGetSolenoid10ActualPos = 0xBD,

        cmdGetA1BoardOption = 0xBE,

        cmdGetA2BoardOption = 0xBF,

        cmdGetLoadingPumpDeliverVolume = 0xC0,
        cmdGetLoadingPumpRemainVolume = 0xC1,

        cmdGetDilutionPumpDeliverVolume = 0xC2,
        cmdGetDilutionPumpRemainVolume = 0xC3,

        cmdSetLoadingPumpDeliverVolume = 0x01C2,
        cmdSetDilutionPumpDeliverVolume = 0x01C3,

        /// <summary>
        /// Ambient temperature calibration codes run 0xC4 to 0xC9. Enclosure codes run 0xCA to 0xCF
        /// in the same order, six higher.
        /// </summary>
        cmdGetAmbientTempOffsetCalibration = 0xC4,
        cmdSetAmbientTempOffsetCalibration = 0x01C4,

        cmdGetAmbientTempSlopeCalibration = 0xC5,
        cmdSetAmbientTempSlopeCalibration = 0x01C5,

        cmdGetAmbientTempPrevOffsetCalibration = 0xC6,
        cmdSetAmbientTempPrevOffsetCalibration = 0x01C6,

        cmdGetAmbientTempPrevSlopeCalibration = 0xC7,
        cmdSetAmbientTempPrevSlopeCalibration = 0x01C7,

        cmdGetAmbientTempFacOffsetCalibration = 0xC8,
        cmdSetAmbientTempFacOffsetCalibration = 0x01C8,

        cmdGetAmbientTempFacSlopeCalibration = 0xC9,
        cmdSetAmbientTempFacSlopeCalibration = 0x01C9,

        cmdGetEnclosureTempOffsetCalibration = 0xCA,
        cmdSetEnclosureTempOffsetCalibration = 0x01CA,

        cmdGetEnclosureTempSlopeCalibration = 0xCB,
        cmdSetEnclosureTempSlopeCalibration = 0x01CB,

        cmdGetEnclosureTempPrevOffsetCalibration = 0xCC,
        cmdSetEnclosureTempPrevOffsetCalibration = 0x01CC,

        cmdGetEnclosureTempPrevSlopeCalibration = 0xCD,
        cmdSetEnclosureTempPrevSlopeCalibration = 0x01CD,

        cmdGetEnclosureTempFacOffsetCalibration = 0xCE,
        cmdSetEnclosureTempFacOffsetCalibration = 0x01CE,

        cmdGetEnclosureTempFacSlopeCalibration = 0xCF,
        cmdSetEnclosureTempFacSlopeCalibration = 0x01CF,

        /// <summary>
        /// Rotary valve n's mode code is 0xCF + n. The valve's type and position codes sit in a
        /// separate block starting at 0x6A.
        /// </summary>
        cmdGetRotaryValve1Mode = 0xD0,
        cmdSetRotaryValve1Mode = 0x01D0,

        cmdGetRotaryValve2Mode = 0xD1,
        cmdSetRotaryValve2Mode = 0x01D1,

        cmdGetRotaryValve3Mode = 0xD2,
        cmdSetRotaryValve3Mode = 0x01D2,

        cmdGetMixerMotor1ActualSpeed = 0xD3,

        /// <summary>
        /// The 0x2xx range holds the error status code and the wellness calibration commands, apart
        /// from the per-item 0x00xx and 0x01xx get and set codes.
        /// </summary>
        cmdGetErrorStatus = 0x200,

        // Begin Wellness Calibration/Diag commands
        cmdPressure1OffsetCalibration = 0x201,
        /// <summary>
        /// These eight commands occupy 0x201 to 0x208. A second group starts at 0x211, leaving
        /// 0x209 to 0x210 unused in this enum.
        /// </summary>
        cmdPressure1SlopeCalibration = 0x202,
        cmdFlowSensor1OffsetCalibration = 0x203,
        cmdFlowSensor1SlopeCalibration = 0x204,
        cmdFlowSensor2OffsetCalibration = 0x205,
        cmdFlowSensor2SlopeCalibration = 0x206,
        cmdVesselHeaterTempCalibration = 0x207,
        cmdVialCoolerTempCalibration = 0x208,

        // Begin Wellness Calibration/Diag commands
        cmdUserAnalogInput1OffsetCalib = 0x211,
        cmdUserAnalogInput1SlopeCalib = 0x212,
        cmdUserAnalogInput2OffsetCalib = 0x213,
        cmdUserAnalogInput2SlopeCalib = 0x214,
        cmdUserAnalogInput3OffsetCalib = 0x215,
        cmdUserAnalogInput3SlopeCalib = 0x216,
        cmdUserAnalogInput4OffsetCalib = 0x217,
        cmdUserAnalogInput4SlopeCalib = 0x218,
        cmdAmbientTemperatureOffsetCalib = 0x219,
        cmdAmbientTemperatureSlopeCalib = 0x21a,
        cmdEnclosureTemperatureOffsetCalib = 0x21b,
        cmdEnclosureTemperatureSlopeCalib = 0x21c,

        // Begin Stream Position Commands
        cmdBeginSP = 0x0F00,
        cmdSetDelayTime = 0x0F01,
        cmdEndSP = 0x0F02,
        cmdStreamPosition = 0x0F03,

        cmdStartLoadingPumpDeliverVolume = 0x0F04,
        cmdStartDilutionPumpDeliverVolume = 0x0F05,

        // Begin Sample Prep commands
        // Begin Info
        cmdGetCommonHardwareOption = 0x301,
        // Begin Status
        cmdGetA1A2HardwareOption = 0x302,
        /// <summary>
        /// The sample-prep info and status reads run consecutively from 0x301 to 0x307.
        /// </summary>
        cmdGetTTLInputMode = 0x303,
        cmdGetTTLInput = 0x304,
        cmdGetRelayOutput = 0x305,
        cmdGetSolenoid = 0x306,
        cmdGetAllLEDStatus = 0x307,


        // Download commands
        cmdStartDownloadFW = 0x01,
        cmdDownloadFW = 0x02,
        cmdEndDownloadFW = 0x03

    }


    /// <summary>
    /// Send Queue type
    /// </summary>
    enum SendQueueType
    {
        /// <summary>
        /// Two queue kinds, numbered 0 and 1.
        /// </summary>
        ForeGroundQueueType = 0,
        BackGroundQueueType = 1

    }

    /// <summary>
    /// Downlaod fw command
    /// </summary>
    enum DownloadFwCmd
    {
        /// <summary>
        /// Repeats the three download step values of ControlCmd as a separate type.
        /// </summary>
        cmdStartDownloadFw = 0x01,
        cmdDownloadFirmware = 0x02,
        cmdEndDownloadFw = 0x03
    }

    /// <summary>
    /// The implicit numbering gives 0 for direct control, 1 for diagnostics and 2 for calibration.
    /// </summary>
    enum WellnessOperation
    {
        OPMODE_DIRECTCTRL = 0,
        OPMODE_DIAG,
        OPMODE_CALIB
    }

    /// <summary>
    /// The values are implicit and consecutive, so Err_NoError is 0 and Err_HardwareNotInstalled is
    /// 9. A raw code outside 0 to 9 casts to this type without error but matches no member.
    /// </summary>
    enum CommandError : int
    {
        Err_NoError = 0,
        Err_InvalidParameter,
        Err_UnknownCommand,
        Err_ModuleInDirectControl,
        Err_DiagnosticIsRunnint,
        Err_CalibrationIsRunning,
        Err_CRCCheckSumFailed,
        Err_ResyncIsOccurred,
        Err_CommBufferOverflow,
        Err_HardwareNotInstalled
    }

    /// <summary>
    /// The first twelve members are numbered explicitly. The rest continue implicitly, so
    /// cal_AnalogInput1Offset is 12, cal_EnclosureSlope is 23, and cal_MaxFunction is 24, the
    /// number of functions before it. A table indexed by function therefore needs 24 entries.
    /// </summary>
    enum CalibrationFunction : int
    {
        cal_PressureOffset = 0,
        cal_PressureSlope = 1,
        cal_FlowSensor1Offset = 2,
        cal_FlowSensor1Slope = 3,
        cal_FlowSensor2Offset = 4,
        cal_FlowSensor2Slope = 5,
        cal_VesselHeaterOffset = 6,
        cal_VesselHeaterSlope = 7,
        cal_VialCoolerOffset = 8,
        cal_VialCoolerSlope = 9,
        cal_LoadPumpVolPerStroke = 10,
        cal_DilutePumpVolPerStroke = 11,
        cal_AnalogInput1Offset,
        cal_AnalogInput1Slope,
        cal_AnalogInput2Offset,
        cal_AnalogInput2Slope,
        cal_AnalogInput3Offset,
        cal_AnalogInput3Slope,
        cal_AnalogInput4Offset,
        cal_AnalogInput4Slope,
        cal_AmbientOffset,
        cal_AmbientSlope,
        cal_EnclosureOffset,
        cal_EnclosureSlope,
        cal_MaxFunction
    }

    /// <summary>
    /// The three slots line up with the current, previous and factory value and date pairs in
    /// CalibrationData.
    /// </summary>
    enum CalibrationType
    {
        cal_current = 0,
        cal_previous = 1,
        cal_factory = 2
    }

    /// <summary>
    /// The members form groups of 1-based indices that reuse the same numbers; for example,
    /// LoadingPump, FlowSensor_1 and RTD_1 are all 1. A value only has meaning together with the
    /// kind of component it indexes, and converting a number back to a name is ambiguous.
    /// </summary>
    enum DeviceComponentID : int
    {
        // Pump
        LoadingPump = 1,
        DilutionPump = 2,
        // FlowSensor
        FlowSensor_1 = 1,
        FlowSensor_2 = 2,
        // FlowSensor flow rate limits
        FlowSensorLowFlowRate = 1,
        FlowSensorHighFlowRate = 2,
        // MixerMotor
        MixerMotor_1 = 1,
        MixerMotor_2 = 2,
        // RTD
        RTD_1 = 1,
        RTD_2 = 2,
        // LeakSensor
        LeakSensor_1 = 1,
        LeakSensor_2 = 2,
        // LiquidLevelSensor
        LiquidLevelSensor_1 = 1,
        LiquidLevelSensor_2 = 2,
        LiquidLevelSensor_3 = 3,
        LiquidLevelSensor_4 = 4,
        // RotaryValve
        RotaryValve_1 = 1,
        RotaryValve_2 = 2,
        RotaryValve_3 = 3
    }

    /// <summary>
    /// The implicit values run from 0 to 4 in the listed order.
    /// </summary>
    enum DeviceErrorCode
    {
        ES_INFORMATIONAL = 0,
        ES_WARNING,
        ES_ERROR,
        ES_SERIOUS,
        ES_CRITICAL
    }

    /// <summary>
    /// Each count matches the number of per-channel codes in ControlCmd. For example, Relays is 9
    /// for cmdGetRelayOutput1 to 9, and Solenoids is 10 for the ten solenoid code pairs, so loops
    /// over channels can use these as upper bounds.
    /// </summary>
    enum NumberOf
    {
        AnalogInputs = 4,
        TTLs = 8,
        Relays = 9,
        FlowSensors = 2,
        LeakSensors = 2,
        LiquidLevelSensors = 4,
        MixerMotors = 2,
        Pumps = 2,
        Rotarys = 3,
        RTDs = 2,
        Solenoids = 10,
        LEDStatus = 6
    }

    enum RotaryType
    {
        /// <summary>
        /// The implicit values run from 0 to 4 in the listed order.
        /// </summary>
        Rheodyne_10port_2posValve = 0,
        Rheodyne_6port_2posValve,
        Rheodyne_8posValve,
        Valco_rs232_2position,
        Valco_rs232_multiposition
    }

    /// <summary>
    /// Define enum for demo mode
    /// </summary>
    enum DemoModeType
    {
        /// <summary>
        /// DemoModeOff is the first implicit member, so it is 0, as is default(DemoModeType).
        /// Disabled is an alias with that same value.
        /// </summary>
        DemoModeOff,
        DemoModeRead,
        DemoModeWrite,
        // The name IntegralSSDevice.Init uses for the mode that reads options from the hardware.
        Disabled = DemoModeOff
    }

    // Union definition for 8 bytes
    // the byte fields overlap the numeric fields
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    struct Union4Bytes
    {
        /// <summary>
        /// All numeric fields start at offset 0 and share storage with the bytes. Writing a ushort,
        /// for example, fills Byte1 and Byte2, and the byte order follows the machine's endianness.
        /// On a little-endian machine, Ushorts = 0x1234 gives Byte1 = 0x34 and Byte2 = 0x12.
        /// </summary>
        [FieldOffset(0)]
        public byte Byte1;
        [FieldOffset(1)]
        public byte Byte2;
        [FieldOffset(2)]
        public byte Byte3;
        [FieldOffset(3)]
        public byte Byte4;
        [FieldOffset(4)]
        public byte Byte5;
        [FieldOffset(5)]
        public byte Byte6;
        [FieldOffset(6)]
        public byte Byte7;
        [FieldOffset(7)]
        public byte Byte8;

        // overlap float
        [FieldOffset(0)]
        public float Floats;

        // overlap double
        [FieldOffset(0)]
        public double Doubles;

        // overlap ushort
        [FieldOffset(0)]
        public ushort Ushorts;

        // overlap uint32
        [FieldOffset(0)]
        public uint Uint32s;

        // overlap int32
        [FieldOffset(0)]
        public int Int32s;

        /// <summary>
        /// Only Longs, Ulongs and Doubles cover all eight bytes. Writing a 2- or 4-byte field
        /// leaves the higher bytes as they were, so start from a new Union4Bytes before reading a
        /// wider field than the one written.
        /// </summary>
        [FieldOffset(0)]
        public long Longs;

        [FieldOffset(0)]
        public ulong Ulongs;
    }

    // Structure definition for calibration data
    struct CalibrationData
    {
        /// <summary>
        /// Each slot stores a float value together with a uint date, one pair each for current,
        /// previous and factory calibration.
        /// </summary>
        public float m_CurValue;
        public uint m_CurDate;
        public float m_PrevValue;
        public uint m_PrevDate;
        public float m_FacValue;
        public uint m_FacDate;
    }
}
