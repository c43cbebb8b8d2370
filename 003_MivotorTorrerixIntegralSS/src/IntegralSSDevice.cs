using System;
using System.Collections;
using System.Threading;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;

/// <Config>
///<type>Mivotor.Chromeleon.IntegralSS.IntegralSSDevice</type> 
///<name>IntegralSSDevice</name> 
///<fullname>Mivotor.Chromeleon.IntegralSS.IntegralSSDevice</fullname> 
///<bitmap>Mivotor.Chromeleon.IntegralSS.IntegralSSDevice.bmp</bitmap>
///<usesTcp>true</usesTcp>
///<tcp><IPAddress>0.0.0.0</IPAddress>
///<PortNumber>2021</PortNumber>
///<CommonTimeout>2500</CommonTimeout>
///</tcp>
///<ChildConfigFile>IntegralSSPumpConfig.xml</ChildConfigFile>
///<ChildConfigFile>IntegralSSSPConfig.xml</ChildConfigFile>
///<ChildConfigFile>IntegralSSRelayConfig.xml</ChildConfigFile>
///<ChildConfigFile>IntegralSSSolenoidConfig.xml</ChildConfigFile>
///<ChildConfigFile>IntegralSSRotaryConfig.xml</ChildConfigFile>
///<stateList>Instrument.StateList.gif</stateList> 
///<ini>IntegralSSDevice.ini</ini>
///<UvTrace>true</UvTrace>
///<CoTrace>false</CoTrace>
///<Log>true</Log>
///<SerialLog>false</SerialLog>
///<TraceFlags>
///</TraceFlags>
///<HelpFile>IntegralSSHelpFile.chm</HelpFile>
///<HelpFileTopic></HelpFileTopic>
///</Config>

namespace Mivotor.Torrerix.IntegralSS
{
    /// <summary>
    /// IntegralSS device class.
    /// </summary>
    internal partial class IntegralSSDevice
    {
        private CalibrationData[] m_CalibrationData;

        #region Common Communication Message and Constant values

        /// <summary>
        /// 0xFFFF marks a command that could not be resolved. It is separate from the 0 that
        /// GetPropertyCommandCode returns for an unmapped property.
        /// </summary>
        public const uint INVALID_COMMAND = 0xFFFF;

        #endregion

        #region Calibration CID Defines

        //CID Values for Pump 1 and Pump 2 Calibrations
        // The CIDs 0x1000 through 0x1063 are reserved for pump calibrations
        //Load Pump Calibrations
        private const uint CID_START_LOAD_PUMP_VOLUME_CAL = 0x1000;
        //Dilute Pump Calibrations
        private const uint CID_START_DILUTE_PUMP_VOLUME_CAL = 0x1001;
        //Vessel Heater Calibration
        private const uint CID_START_VESSELHEATER_CAL = 0x1002;
        //Vial Cooler Calibration
        private const uint CID_START_VIALCOOLER_CAL = 0x1003;

        //FlowSensor Slope and Offset Calibration
        //Pressure Transducer Slope and Offset Calibration
        private const uint CID_START_PRESSURESLOPE_CAL = 0x1004;
        /// <summary>
        /// Slope and offset calibrations come in adjacent pairs: the slope CID is even and the
        /// offset CID is the next odd value. For example, 0x1004 and 0x1005 are the pressure pair.
        /// </summary>
        private const uint CID_START_PRESSUREOFFSET_CAL = 0x1005;
        //Flow Sensor 1 Slope and Offset Calibration
        private const uint CID_START_FLOWSENSOR1_SLOPE_CAL = 0x1006;
        private const uint CID_START_FLOWSENSOR1_OFFSET_CAL = 0x1007;
        //Flow Sensor 2 Slope and Offset Calibration
        private const uint CID_START_FLOWSENSOR2_SLOPE_CAL = 0x1008;
        private const uint CID_START_FLOWSENSOR2_OFFSET_CAL = 0x1009;

        //User Analog Inputs Calibrations
        //Analog Input 1 Slope and Offset CID's
        private const uint CID_START_ANALOGINPUT1_SLOPE_CAL = 0x100A;
        private const uint CID_START_ANALOGINPUT1_OFFSET_CAL = 0x100B;
        //Analog Input 2 Slope and Offset CID's
        private const uint CID_START_ANALOGINPUT2_SLOPE_CAL = 0x100C;
        private const uint CID_START_ANALOGINPUT2_OFFSET_CAL = 0x100D;
        //Analog Input 3 Slope and Offset CID's
        private const uint CID_START_ANALOGINPUT3_SLOPE_CAL = 0x100E;
        private const uint CID_START_ANALOGINPUT3_OFFSET_CAL = 0x100F;
        //Analog Input 4 Slope and Offset CID's
        private const uint CID_START_ANALOGINPUT4_SLOPE_CAL = 0x1010;
        private const uint CID_START_ANALOGINPUT4_OFFSET_CAL = 0x1011;

        //Ambient Temperature Slope and Offset CID's
        private const uint CID_START_AMBIENTSLOPE_CAL = 0x1012;
        private const uint CID_START_AMBIENTOFFSET_CAL = 0x1013;

        //Enlosure Temperature Slope and Offset CID's
        private const uint CID_START_ENCLOSURESLOPE_CAL = 0x1014;
        private const uint CID_START_ENCLOSUREOFFSET_CAL = 0x1015;

        #endregion

        #region Preflight variables used to track SP commands and command timing.

        /// <summary>
        /// Used to hold reference to the Instrument symbol while doing preflight.
        /// </summary>
        private ISequencePreflight m_CurrentSequencePreflight;
        /// <summary>
        /// Tracks Last Command's time in PGM.
        /// </summary>
        // Static Variable will be shared between all devices of this type
        private static RetentionTime m_LastCmdTimeInPGM;
        /// <summary>
        /// Tracks OSP_PGM Command's time in PGM.
        /// </summary>
        // Static Variable will be shared between all devices of this type
        private static RetentionTime m_OSPPGMTime;

        /// <summary>
        /// Tracks Last Command CID in PGM. 
        /// </summary>
        // Static Variable will be shared between all devices of this type
        private static ushort m_LastCmdInPGM;

        // Static Variable will be shared between all devices of this type
        private static float m_LastCmdParameterInPGM;

        // Static Variable will be shared between all devices of this type
        private static bool m_RunningStateInPGM;

        //Track SamplePrepCompleted
        private bool m_PfSamplePrepCompleted;

        // Used to check that there is a Stream switching OSP Block in PGM.
        private bool m_PfHasBeginSPInPGM;

        // Used to check that there is a SamplePrep_End OSP Block in PGM.
        private bool m_PfHasEndSPInPGM;

        // Used to check that the SamplePrep_End OSP Block does not precede the SamplePrep_Begin OSP Block.
        private bool m_PfEndSPBeforeBeginSPInPGM;

        // Used to check that the SamplePrep_Start & SamplePrep_End OSP Blocks occur at same time in PGM.
        private bool m_PfBeginSPAndEndSPNotSamePGMTime;
        /// <summary>
        /// Preflight flags for a delay, pump or sample-prep step that falls outside the expected
        /// OSP block, or before SamplePrep_Begin. They are set while steps are scanned and reported
        /// at the end of preflight.
        /// </summary>
        private bool m_PfDelayCommandNotInOSPBlock;
        private bool m_PfPumpCommandNotInOSPBlock;
        private bool m_PfSamplePrepBeforeBeginSPInPGM;

        //Track if any SamplePrep or Gradient commands are present in the program
        private bool m_PfSamplePrepInPGM;

        //Track if any wellness commands are in PGM
        private bool m_PfWellnessCmdInPGM;

        // Used to track the target stream number in PGM.
        private short m_PfStreamNumInPGM;

        // Used to track the SamplePrep_Begin command's Stream number in PGM. Used to check that the stream number in SamplePrep_Start OSP Block matches.
        private short m_PfBeginSPNumInPGM;

        // Used to track the SamplePrep_End command's Stream number in PGM. Used to check that the stream number in SamplePrep_Start OSP Block matches.
        private short m_PfEndSPNumInPGM;

        #endregion

        #region Member variables

        /// <summary>
        /// The Device's Chromeleon device-specific data interface.
        /// </summary>
        readonly private IDDK m_DDK;
        /// <summary>
        /// The Chromeleon device.
        /// </summary>
        readonly private IDevice m_CmDevice;
        /// <summary>
        /// The communication driver.
        /// </summary>
        readonly private Driver m_Driver;
        /// <summary>
        /// Vector of device's active error symbols.
        /// </summary>
        ArrayList m_VecActiveErrors;
        /// <summary>
        /// Counterpart of m_VecActiveErrors. It holds error symbols that are currently not active,
        /// so entries move between the two lists rather than being created anew.
        /// </summary>
        ArrayList m_VecInactiveErrors;
        /// <summary>
        /// True if module has just been initialized. False if initialization has been done
        /// </summary>
        bool m_InitializeModule = true;
        /// <summary>
        /// Flag to indicate stream switching in progress for sample overlap run.
        /// </summary>
        bool m_RunSampleOverlap = false;
        /// <summary>
        /// Debug mode. When using TCP: true if TCP port is localhost
        /// </summary>
        readonly private bool m_DebugMode;
        /// <summary>
        /// Queue of messages waiting to be sent
        /// </summary>
        Queue m_SendQueue;
        /// <summary>
        /// Queue of messages that needs to wait
        /// </summary>
        Queue m_WaitQueue;
        /// <summary>
        /// Queue of background messages that needs to wait
        /// </summary>
        Queue m_BackGroundQueue;

        /// <summary>
        /// Timer for waiting the stream selection delay.
        /// </summary>
        Timer m_DelayTimer;
        /// <summary>
        /// Flag to indicate device is in delay due to OSP_DLY block in the program.
        /// </summary>
        bool m_DelayWait;
        /// <summary>
        /// Flag to indicate device is in stream switching wait.
        /// </summary>
        bool m_StreamSelectionWait;
        /// <summary>
        /// If stream selection is requested, this variable tells us the stream we are waiting for.
        /// </summary>
        int m_TargetStream;

        IStringProperty m_ModelNoProperty;
        IStringProperty m_DeviceTypeProperty;
        IStringProperty m_FirmwareVersionProperty;
        IStringProperty m_BootBlockVersionProperty;
        IStringProperty m_SerialNoProperty;
        IStringProperty m_BootBlockIDProperty;
        IStringProperty m_BootBlockUniqueIDProperty;

        ICommand m_CmdSetSerialNo;

        IDoubleProperty m_TotalStrokes1Property;
        IDoubleProperty m_TotalStrokes2Property;
        IDoubleProperty m_DeltaTotalStrokesProperty;
        IDoubleProperty m_GramsMeasuredProperty;
        IDoubleProperty m_RatioGramstoStrokesProperty;
        /// <summary>
        /// Highest valid stream position. Stream position values above this are out of range.
        /// </summary>
        int m_MaxStreamPos;

        private IIntProperty m_SamplePrepProperty;
        private IIntProperty m_SampleOverlapProperty;
        private IIntProperty m_StreamInUseProperty;
        private IIntProperty m_StreamLockProperty;
        private IIntProperty m_StreamPosProperty;
        private IIntProperty m_StreamValveProperty;
        private IIntProperty m_SampleReadyProperty;
        private IIntProperty m_LoadingPumpWaitProperty;
        private IIntProperty m_DilutionPumpWaitProperty;


        ICommand m_BeginSP;
        ICommand m_EndSP;
        ICommand m_DelaySP;
        ICommand m_LoadingPumpCommand;
        ICommand m_DilutionPumpCommand;
        IntegralSPRelay[] m_Relay;
        IntegralSPInput[] m_Input;
        IntegralSPAnalogInput[] m_AnalogInput;
        IntegralSPSolenoid[] m_Solenoid;
        /// <summary>
        /// Counters and finish flags used while waiting for a pump volume delivery to complete.
        /// There is one set for the load pump and one for the dilute pump.
        /// </summary>
        ushort m_LoadPumpDelayCount;
        ushort m_DilutePumpDelayCount;
        bool m_CheckLoadPumpVolumeFinish;
        bool m_CheckDilutePumpVolumeFinish;
        //Loading Pump

        IStruct m_Pump1_Struct;
        IIntProperty m_Pump1ModeProperty;
        IDoubleProperty m_Pump1FlowRateProperty;
        IDoubleProperty m_Pump1TotalVolumeProperty;
        IDoubleProperty m_Pump1TotalStrokeProperty;
        IDoubleProperty m_Pump1DeliverVolumeProperty;
        IIntProperty m_Pump1PercentageStrokeProperty;
        IDoubleProperty m_Pump1RemainVolumeProperty;
        //Dilution Pump
        IStruct m_Pump2_Struct;
        IIntProperty m_Pump2ModeProperty;
        IDoubleProperty m_Pump2FlowRateProperty;
        IDoubleProperty m_Pump2TotalVolumeProperty;
        IDoubleProperty m_Pump2TotalStrokeProperty;
        IDoubleProperty m_Pump2DeliverVolumeProperty;
        IIntProperty m_Pump2PercentageStrokeProperty;
        IDoubleProperty m_Pump2RemainVolumeProperty;

        //Vesselheater
        IStruct m_VesselHeaterStruct;
        IIntProperty m_VesselHeaterModeProperty;
        IIntProperty m_VesselHeaterStatusProperty;
        IDoubleProperty m_VesselHeaterNominalProperty;
        IDoubleProperty m_VesselHeaterValueProperty;
        IIntProperty m_VesselHeaterControlProperty;

        //VialCooler
        IStruct m_VialCoolerStruct;
        IIntProperty m_VialCoolerModeProperty;
        IIntProperty m_VialCoolerStatusProperty;
        IDoubleProperty m_VialCoolerNominalProperty;
        IDoubleProperty m_VialCoolerValueProperty;
        IIntProperty m_VialCoolerControlProperty;

        //Flow Sensor1
        IStruct m_FlowSensor1_Struct;
        IDoubleProperty m_FlowSensor1FlowRateProperty;
        IDoubleProperty m_FlowSensor1LLimitProperty;
        IDoubleProperty m_FlowSensor1HLimitProperty;

        //Flow Sensor2
        IStruct m_FlowSensor2_Struct;
        IDoubleProperty m_FlowSensor2FlowRateProperty;
        IDoubleProperty m_FlowSensor2LLimitProperty;
        IDoubleProperty m_FlowSensor2HLimitProperty;
        IIntProperty m_LeakSensor1Property;
        IIntProperty m_LeakSensor2Property;

        // MixerMotor
        IStruct m_MixerMotor1_Struct;
        IIntProperty m_MixerMotor1ModeProperty;
        IIntProperty m_MixerMotor1NominalProperty;
        IIntProperty m_MixerMotor1ValueProperty;

        //MixerMotor2
        IStruct m_MixerMotor2_Struct;
        IIntProperty m_MixerMotor2ModeProperty;
        IDoubleProperty m_MixerMotor2NominalProperty;

        //LiquidLevelSensor
        IIntProperty m_LiquidLevelSensor1Property;
        IIntProperty m_LiquidLevelSensor2Property;
        IIntProperty m_LiquidLevelSensor3Property;
        IIntProperty m_LiquidLevelSensor4Property;

        //RotaryValve1
        IStruct m_RotaryValve1_Struct;
        IIntProperty m_RotaryValve1ModeProperty;
        IIntProperty m_RotaryValve1TypeProperty;
        IIntProperty m_RotaryValve1PositionProperty;
        /// <summary>
        /// Last actual position reported for the valve. This field is public, so code outside the
        /// class can read it and write it.
        /// </summary>
        public int m_RotaryValve1ActualPosition;
        IIntProperty m_RotaryValve1ActualPositionProperty;

        //RotaryValve2
        IStruct m_RotaryValve2_Struct;
        IIntProperty m_RotaryValve2ModeProperty;
        IIntProperty m_RotaryValve2TypeProperty;
        IIntProperty m_RotaryValve2PositionProperty;
        public int m_RotaryValve2ActualPosition;
        IIntProperty m_RotaryValve2ActualPositionProperty;

        //RotaryValve3
        IStruct m_RotaryValve3_Struct;
        IIntProperty m_RotaryValve3ModeProperty;
        IIntProperty m_RotaryValve3TypeProperty;
        IIntProperty m_RotaryValve3PositionProperty;
        public int m_RotaryValve3ActualPosition;
        IIntProperty m_RotaryValve3ActualPositionProperty;

        //Pressure Transducer
        IStruct m_Transducer_Struct;
        IDoubleProperty m_PresTransducerProperty;

        //RTD1
        IStruct m_RTD1_Struct;
        IDoubleProperty m_RTD1TemperatureProperty;

        //RTD2
        IStruct m_RTD2_Struct;
        IDoubleProperty m_RTD2TemperatureProperty;

        //Panel Light1
        IStruct m_PanelLight1_Struct;
        //Panel Light2
        IStruct m_PanelLight2_Struct;
        //Panel Light3
        IStruct m_PanelLight3_Struct;
        //Panel Light4
        IStruct m_PanelLight4_Struct;
        //Panel Light5
        IStruct m_PanelLight5_Struct;
        //Panel Light6
        IStruct m_PanelLight6_Struct;

        IIntProperty m_LED1StatusProperty;
        IIntProperty m_LED2StatusProperty;
        IIntProperty m_LED3StatusProperty;
        IIntProperty m_LED4StatusProperty;
        IIntProperty m_LED5StatusProperty;
        IIntProperty m_LED6StatusProperty;
        IIntProperty m_LED1PositionProperty;
        IIntProperty m_LED2PositionProperty;
        IIntProperty m_LED3PositionProperty;
        IIntProperty m_LED4PositionProperty;
        IIntProperty m_LED5PositionProperty;
        IIntProperty m_LED6PositionProperty;

        /// <summary>
        /// Checks the IO Board is enabled or not
        /// </summary>
        bool m_IOBoardEnabled;
        /// <summary>
        /// Checks the Liquid Level Sensor1 is enabled or not
        /// </summary>
        bool m_LiquidLevelSensor1Enabled;
        /// <summary>
        /// Checks the Liquid Level Sensor2 is enabled or not
        /// </summary>
        bool m_LiquidLevelSensor2Enabled;
        /// <summary>
        /// Checks the Liquid Level Sensor3 is enabled or not
        /// </summary>
        bool m_LiquidLevelSensor3Enabled;
        /// <summary>
        /// Checks the Liquid Level Sensor4 is enabled or not
        /// </summary>
        bool m_LiquidLevelSensor4Enabled;
        /// <summary>
        /// Checks the RTD1 Board is enabled or not
        /// </summary>
        bool m_RTD1Enabled;
        /// <summary>
        /// Checks the RTD2 Board is enabled or not
        /// </summary>
        bool m_RTD2Enabled;
        /// <summary>
        /// Stores the Rotary Valve 1 style
        /// style = -1 indicates RV1 not installed
        /// style = 0 indicates Six port RV
        /// style = 1 indicates Ten port RV 
        /// </summary>
        int m_RotaryValve1Style;
        /// <summary>
        /// Stores the Rotary Valve 2 style
        /// </summary>
        int m_RotaryValve2Style;
        /// <summary>
        /// Stores the Rotary Valve 3 style
        /// </summary>
        int m_RotaryValve3Style;
        /// <summary>
        /// Checks the Rotary Valve 1 is enabled or not.
        /// </summary>
        bool m_RotaryValve1Enabled;
        /// <summary>
        /// Checks the Rotary Valve 2 is enabled or not.
        /// </summary>
        bool m_RotaryValve2Enabled;
        /// <summary>
        /// Checks the Rotary Valve 3 is enabled or not.
        /// </summary>
        bool m_RotaryValve3Enabled;
        /// <summary>
        /// Checks the Flow Sensor 1 is enabled or not. 
        /// </summary>
        bool m_FlowSensor1Enabled;
        /// <summary>
        /// Checks the Flow Sensor 2 is enabled or not. 
        /// </summary>
        bool m_FlowSensor2Enabled;
        /// <summary>
        /// Checks the Vessel Heater is Enabled or not
        /// </summary>
        bool m_VesselHeaterEnabled;
        /// <summary>
        /// Checks the Vial Cooler is Enabled or not
        /// </summary>
        bool m_VialCoolerEnabled;
        /// <summary>
        /// Checks the Mixer Motor 1 is Enabled or not
        /// </summary>
        bool m_Mixermotor1Enabled;
        /// <summary>
        /// Checks the Mixer Motor 2 is Enabled or not
        /// </summary>
        bool m_Mixermotor2Enabled;
        /// <summary>
        /// Checks the Load Pump is Enabled or not
        /// </summary>
        bool m_LoadPumpEnabled;
        /// <summary>
        /// Checks the Dilution Pump is Enabled or not
        /// </summary>
        bool m_DilutionPumpEnabled;
        /// <summary>
        /// Checks the Pressure tranducer is enabled or not.
        /// </summary>
        bool m_PresTransducerEnabled;
        /// <summary>
        /// Checks the Analog Input1 is enabled or not.
        /// </summary>
        bool m_AnalogInput1Enabled;
        /// <summary>
        /// Checks the Analog Input2 is enabled or not.
        /// </summary>
        bool m_AnalogInput2Enabled;
        /// <summary>
        /// Checks the Analog Input3 is enabled or not.
        /// </summary>
        bool m_AnalogInput3Enabled;
        /// <summary>
        /// Checks the Analog Input4 is enabled or not.
        /// </summary>
        bool m_AnalogInput4Enabled;
        /// <summary>
        /// checks the TTL1 Input is enabled or not
        /// </summary>
        bool m_TTL1Enabled;
        /// <summary>
        /// checks the TTL2 Input is enabled or not
        /// </summary>
        bool m_TTL2Enabled;
        /// <summary>
        /// checks the TTL3 Input is enabled or not
        /// </summary>
        bool m_TTL3Enabled;
        /// <summary>
        /// checks the TTL4 Input is enabled or not
        /// </summary>
        bool m_TTL4Enabled;
        /// <summary>
        /// checks the TTL5 Input is enabled or not
        /// </summary>
        bool m_TTL5Enabled;
        /// <summary>
        /// checks the TTL6 Input is enabled or not
        /// </summary>
        bool m_TTL6Enabled;
        /// <summary>
        /// checks the TTL7 Input is enabled or not
        /// </summary>
        bool m_TTL7Enabled;
        /// <summary>
        /// checks the TTL8 Input is enabled or not
        /// </summary>
        bool m_TTL8Enabled;
        /// <summary>
        /// checks the Relay1 Input is enabled or not
        /// </summary>
        bool m_Relay1Enabled;
        /// <summary>
        /// checks the Relay 2 is ensbale or not
        /// </summary>
        bool m_Relay2Enabled;
        /// <summary>
        /// checks the Relay 3 is ensbale or not
        /// </summary>
        bool m_Relay3Enabled;
        /// <summary>
        /// checks the Relay 4 is ensbale or not
        /// </summary>
        bool m_Relay4Enabled;
        /// <summary>
        /// checks the Relay 5 is ensbale or not
        /// </summary>
        bool m_Relay5Enabled;
        /// <summary>
        /// checks the Relay 6 is ensbale or not
        /// </summary>
        bool m_Relay6Enabled;
        /// <summary>
        /// checks the Relay 7 is ensbale or not
        /// </summary>
        bool m_Relay7Enabled;
        /// <summary>
        /// checks the Relay 8 is ensbale or not
        /// </summary>
        bool m_Relay8Enabled;
        /// <summary>
        /// checks the Relay 9 is ensbale or not
        /// </summary>
        bool m_Relay9Enabled;

        //Check solenoid is controlled by device class
        /// <summary>
        /// Stores if the sol9 is controlled by device class stream selection command or controlled by serial commands sent by users
        /// </summary>
        bool m_Solenoid9DeviceControl;
        /// <summary>
        /// Stores if the sol10 is controlled by device class stream selection command or controlled by serial commands sent by users
        /// </summary>
        bool m_Solenoid10DeviceControl;

        PumpCalibration m_LoadingPumpCalib;
        PumpCalibration m_DilutionPumpCalib;
        FlowSensorCalibration m_FlowSensor1Calib;
        FlowSensorCalibration m_FlowSensor2Calib;
        PressureTransducerCalibration m_PressureTransducerCalib;
        VesselHeaterCalibration m_VesselHeaterCalib;
        VialCoolerCalibration m_VialCoolerCalib;
        /// <summary>
        /// Holds one calibration entry per user analog input, matching the four analog input slope
        /// and offset CID pairs above.
        /// </summary>
        UserAnalogInputCalibration[] m_UserAnalogInputCalib;
        AmbientTemperatureCalibration m_AmbientTemperatureCalib;
        EnclosureTemperatureCalibration m_EnclosureTemperatureCalib;

        /// <summary>
        /// This tells us what device operation is being done. Do not execute any instrument requested operation if this is not NONE
        /// </summary>
        WellnessOperation m_OpMode;
        /// <summary>
        /// CID of the wellness operation in progress. It is read together with m_OpMode and
        /// m_WellnessCmdFinished.
        /// </summary>
        public uint WellnessCmd;
        /// <summary>
        /// True if the WellnessCmd is finished.
        /// </summary>
        bool m_WellnessCmdFinished;
        /// <summary>
        /// True if the calibration failed
        /// </summary>
        bool m_IsCalibrationFail;
        /// <summary>
        /// Tracks the poll index.
        /// </summary>
        int m_PollIndex;
        // option string used to store which valve installed, and stores the valve type
        string m_OptionString;
        //Status of the device
        bool m_IsConnected;

        //Demo mode type
        DemoModeType m_DemoMode;
        #endregion

        /// <summary>
        /// Checks if there's any wellness command from program for PF
        /// </summary>
        public bool IsWellnessCmdInPGM
        {
            // Set during preflight when a wellness command appears in the program, and read back
            // to decide preflight handling.
            get { return m_PfWellnessCmdInPGM; }
            set { m_PfWellnessCmdInPGM = value; }
        }
        /// <summary>
        /// Does a conversion from Parameter Symbol CommandCode to Driver/IntegralSS's Property/Command CID.
        /// </summary> 
        internal ushort GetPropertyCommandCode(IPropertyAssignmentStep propertyStep)
        {
            // Zero is the "not found" result and is what falls through to the final return. It is
            // distinct from INVALID_COMMAND (0xFFFF), which this method never returns.
            ushort CID = 0;
            IProperty property = propertyStep.Property;
            // Check and compare each property;
            // If found matches, return the command CID code

            //Check StreamPos Property
            if (property == m_StreamPosProperty)
            {
                CID = (ushort)Commands.SP_STREAMPOS;
                return CID;
            }


            //Check Pump1 Properties
            if (m_LoadPumpEnabled)
            {
                if (property == m_Pump1ModeProperty)
                {
                    CID = (ushort)Commands.SP_PUMP1_MODE;
                    return CID;
                }
                if (property == m_Pump1FlowRateProperty)
                {
                    CID = (ushort)Commands.SP_PUMP1_FLOWRATE;
                    return CID;
                }
                if (property == m_Pump1TotalVolumeProperty)
                {
                    CID = (ushort)Commands.SP_PUMP1_TOTALVOLUME;
                    return CID;
                }
                if (property == m_Pump1TotalStrokeProperty)
                {
                    CID = (ushort)Commands.SP_PUMP1_TOTALSTROKE;
                    return CID;
                }
                if (property == m_Pump1DeliverVolumeProperty)
                {
                    CID = (ushort)Commands.SP_PUMP1_DELIVER_VOLUME;
                    return CID;
                }
                if (property == m_Pump1PercentageStrokeProperty)
                {
                    CID = (ushort)Commands.SP_PUMP1_PERCENTAGESTROKE;
                    return CID;
                }
            }


            //Check Pump2 Properties
            if (m_DilutionPumpEnabled)
            {
                if (property == m_Pump2ModeProperty)
                {
                    CID = (ushort)Commands.SP_PUMP2_MODE;
                    return CID;
                }
                if (property == m_Pump2FlowRateProperty)
                {
                    CID = (ushort)Commands.SP_PUMP2_FLOWRATE;
                    return CID;
                }

                if (property == m_Pump2TotalVolumeProperty)
                {
                    CID = (ushort)Commands.SP_PUMP2_TOTALVOLUME;
                    return CID;
                }
                if (property == m_Pump2TotalStrokeProperty)
                {
                    CID = (ushort)Commands.SP_PUMP2_TOTALSTROKE;
                    return CID;
                }

                if (property == m_Pump2DeliverVolumeProperty)
                {
                    CID = (ushort)Commands.SP_PUMP2_DELIVER_VOLUME;
                    return CID;
                }
                if (property == m_Pump2PercentageStrokeProperty)
                {
                    CID = (ushort)Commands.SP_PUMP2_PERCENTAGESTROKE;
                    return CID;
                }
            }


            //Check Mixer 1 Properties
            if (m_Mixermotor1Enabled)
            {
                if (property == m_MixerMotor1ModeProperty)
                {
                    CID = (ushort)Commands.SP_MIXERMOTOR1_MODE;
                    return CID;
                }
                if (property == m_MixerMotor1NominalProperty)
                {
                    CID = (ushort)Commands.SP_MIXERMOTOR1_NOMINAL;
                    return CID;
                }
            }

            //Check Mixer 2 Properties
            if (m_Mixermotor2Enabled)
            {
                if (property == m_MixerMotor2ModeProperty)
                {
                    CID = (ushort)Commands.SP_MIXERMOTOR2_MODE;
                    return CID;
                }
                if (property == m_MixerMotor2NominalProperty)
                {
                    CID = (ushort)Commands.SP_MIXERMOTOR2_NOMINAL;
                    return CID;
                }
            }

            //Check VesselHeater Properties
            if (m_VesselHeaterEnabled)
            {
                if (property == m_VesselHeaterModeProperty)
                {
                    CID = (ushort)Commands.CID_HEATER_SV_OPERATING_MODE;
                    return CID;
                }
                if (property == m_VesselHeaterNominalProperty)
                {
                    CID = (ushort)Commands.CID_HEATER_SV_NOMINAL_TEMPERATURE;
                    return CID;
                }
            }

            //Check Vial Cooler Properties
            if (m_VialCoolerEnabled)
            {
                if (property == m_VialCoolerModeProperty)
                {
                    CID = (ushort)Commands.CID_COOLER_VC_OPERATING_MODE;
                    return CID;
                }
                if (property == m_VialCoolerNominalProperty)
                {
                    CID = (ushort)Commands.CID_COOLER_VC_NOMINAL_TEMPERATURE;
                    return CID;
                }
            }
            //Check Rotary Valve1 Properties
            if (m_RotaryOption[0])
            {
                if (property == m_RotaryValve1ModeProperty)
                {
                    CID = (ushort)Commands.CID_ROTARY_VALVE1_OPMODE;
                    return CID;
                }
                if (property == m_RotaryValve1PositionProperty)
                {
                    CID = (ushort)Commands.CID_ROTARY_VALVE1_POSITION;
                    return CID;
                }
            }
            //Check Rotary Valve2 Properties
            if (m_RotaryOption[1])
            {
                if (property == m_RotaryValve2ModeProperty)
                {
                    CID = (ushort)Commands.CID_ROTARY_VALVE2_OPMODE;
                    return CID;
                }
                if (property == m_RotaryValve2PositionProperty)
                {
                    CID = (ushort)Commands.CID_ROTARY_VALVE2_POSITION;
                    return CID;
                }
            }
            //Check Rotary Valve3 Properties
            if (m_RotaryOption[2])
            {
                if (property == m_RotaryValve3ModeProperty)
                {
                    CID = (ushort)Commands.CID_ROTARY_VALVE3_OPMODE;
                    return CID;
                }
                if (property == m_RotaryValve3PositionProperty)
                {
                    CID = (ushort)Commands.CID_ROTARY_VALVE3_POSITION;
                    return CID;
                }
            }
            //Check Solenoid Valves Properties
            if (m_SolenoidOption[0])
            {
                if (property == Solenoid(0).SolenoidPositionProperty)
                {
                    CID = (ushort)Commands.CID_SOLENOID1_POSITION;
                    return CID;
                }
            }

            if (m_SolenoidOption[1])
            {
                if (property == Solenoid(1).SolenoidPositionProperty)
                {
                    CID = (ushort)Commands.CID_SOLENOID2_POSITION;
                    return CID;
                }
            }
            if (m_SolenoidOption[2])
            {
                if (property == Solenoid(2).SolenoidPositionProperty)
                {
                    CID = (ushort)Commands.CID_SOLENOID3_POSITION;
                    return CID;
                }
            }
            if (m_SolenoidOption[3])
            {
                if (property == Solenoid(3).SolenoidPositionProperty)
                {
                    CID = (ushort)Commands.CID_SOLENOID4_POSITION;
                    return CID;
                }
            }
            if (m_SolenoidOption[4])
            {
                if (property == Solenoid(4).SolenoidPositionProperty)
                {
                    CID = (ushort)Commands.CID_SOLENOID5_POSITION;
                    return CID;
                }
            }
            if (m_SolenoidOption[5])
            {
                if (property == Solenoid(5).SolenoidPositionProperty)
                {
                    CID = (ushort)Commands.CID_SOLENOID6_POSITION;
                    return CID;
                }
            }
            if (m_SolenoidOption[6])
            {
                if (property == Solenoid(6).SolenoidPositionProperty)
                {
                    CID = (ushort)Commands.CID_SOLENOID7_POSITION;
                    return CID;
                }
            }
            if (m_SolenoidOption[7])
            {
                if (property == Solenoid(7).SolenoidPositionProperty)
                {
                    CID = (ushort)Commands.CID_SOLENOID8_POSITION;
                    return CID;
                }
            }
            if (m_SolenoidOption[8])
            {
                if (property == Solenoid(8).SolenoidPositionProperty)
                {
                    CID = (ushort)Commands.CID_SOLENOID9_POSITION;
                    return CID;
                }
            }
            if (m_SolenoidOption[9])
            {
                if (property == Solenoid(9).SolenoidPositionProperty)
                {
                    CID = (ushort)Commands.CID_SOLENOID10_POSITION;
                    return CID;
                }
            }
            //Check Relay Properties
            if (m_RelayOption[0])
            {
                if (property == Relay(0).RelayStateproperty)
                {
                    CID = (ushort)Commands.CID_RELAY1_STATE;
                    return CID;
                }
            }
            if (m_RelayOption[1])
            {
                if (property == Relay(1).RelayStateproperty)
                {
                    CID = (ushort)Commands.CID_RELAY2_STATE;
                    return CID;
                }
            }
            if (m_RelayOption[2])
            {
                if (property == Relay(2).RelayStateproperty)
                {
                    CID = (ushort)Commands.CID_RELAY3_STATE;
                    return CID;
                }
            }
            if (m_RelayOption[3])
            {
                if (property == Relay(3).RelayStateproperty)
                {
                    CID = (ushort)Commands.CID_RELAY4_STATE;
                    return CID;
                }
            }
            if (m_RelayOption[4])
            {
                if (property == Relay(4).RelayStateproperty)
                {
                    CID = (ushort)Commands.CID_RELAY5_STATE;
                    return CID;
                }
            }
            if (m_RelayOption[5])
            {
                if (property == Relay(5).RelayStateproperty)
                {
                    CID = (ushort)Commands.CID_RELAY6_STATE;
                    return CID;
                }
            }
            if (m_RelayOption[6])
            {
                if (property == Relay(6).RelayStateproperty)
                {
                    CID = (ushort)Commands.CID_RELAY7_STATE;
                    return CID;
                }
            }
            if (m_RelayOption[7])
            {
                if (property == Relay(7).RelayStateproperty)
                {
                    CID = (ushort)Commands.CID_RELAY8_STATE;
                    return CID;
                }
            }
            if (m_RelayOption[8])
            {
                if (property == Relay(8).RelayStateproperty)
                {
                    CID = (ushort)Commands.CID_RELAY9_STATE;
                    return CID;
                }
            }

            // Panel light status properties have no option gate and are compared last. They always
            // map to CID_PLC1_LIGHT through CID_PLC6_LIGHT when matched.
            if (property == m_LED1StatusProperty)
            {
                CID = (ushort)Commands.CID_PLC1_LIGHT;
                return CID;
            }

            if (property == m_LED2StatusProperty)
            {
                CID = (ushort)Commands.CID_PLC2_LIGHT;
                return CID;
            }

            if (property == m_LED3StatusProperty)
            {
                CID = (ushort)Commands.CID_PLC3_LIGHT;
                return CID;
            }

            if (property == m_LED4StatusProperty)
            {
                CID = (ushort)Commands.CID_PLC4_LIGHT;
                return CID;
            }

            if (property == m_LED5StatusProperty)
            {
                CID = (ushort)Commands.CID_PLC5_LIGHT;
                return CID;
            }

            if (property == m_LED6StatusProperty)
            {
                CID = (ushort)Commands.CID_PLC6_LIGHT;
                return CID;
            }
            // Reached only when no comparison matched, so this returns 0.
            return CID;
        }


        /// <summary>
        /// Gets the Symbol level property's value name.
        /// </summary>
        static void GetPropertyValueName(IIntProperty intProp, int value, ref string valueName)
        {
            INamedIntList levels = intProp.DataType.NamedValues;
            if (levels != null)
            {
                foreach (INamedInt nIntValue in levels)
                {
                    // Value is compared by Equals against the boxed int, which means the match is
                    // exact. There is no range or nearest-value matching.
                    if (nIntValue.Value.Equals(value))
                    {
                        valueName = nIntValue.Name;
                        break;
                    }
                }
            }
        }

    }
}
