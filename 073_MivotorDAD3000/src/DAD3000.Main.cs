/*
 * Declares the instrument's fixed limits, channel indices and status-bit masks, and the fields
 * that hold its commands, properties and in-progress flags; it also builds the device's command
 * and property tree. The constructor only stores the driver, so Create must run before any handler
 * can fire. Create stores the DDK, makes the device, hooks OnBroadcast, adds one attribute, and
 * creates the spectrum writer, scan object and model property. It then calls a fixed sequence of
 * Create…Items methods, each of which registers one group of items and wires its handlers.
 * CreateAutozeroItems and CreateControlItems are two of these groups.
 */
using Mivotor.Torrerix.Accessories;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.DME;
using Mivotor.Torrerix.DME.CommManagement;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.Symbols.Extensions;
using CmHelpers;
using Mivotor.DAD3000.Properties;
using System.Collections;

namespace Mivotor.DAD3000 {
  internal partial class DAD3000_Main
    {
        /// <summary>
        /// Holds the DDK passed to Create; it is null between construction and Create.
        /// </summary>
        IDDK m_ddk;
        /// <summary>
        /// Device handle assigned in Create; OnBroadcast is attached to it right after it is made.
        /// </summary>
        IDevice m_dev;
        /// <summary>
        /// Writer obtained from the device in Create; it is created once per Create call.
        /// </summary>
        ISpectrumWriter m_specWriter;

        /// <summary>
        /// Driver given to the constructor; Create reads its configuration through Driver.Cfg to
        /// choose the model string.
        /// </summary>
        Driver m_driver;

        /// <summary>
        /// Wavelength limits in nm: the usable range runs 190 to 800, a span of 800 − 190 = 610 nm,
        /// with both cutoffs (345 and 670) inside it.
        /// </summary>
        internal const double INTERNAL_RESOLUTION = 1.0;
        internal const int MIN_WAVELENGTH = 190;            // nm
        internal const int VIS_CUTOFF = 345;                // nm, calibrated with diode rows 14...25, wavelength where cut-off filter slope happens
        internal const int UV_CUTOFF = 670;                 // nm; calibrated with diode rows 800...900
        internal const int MAX_WAVELENGTH = 800;            // nm
        /// <summary>
        /// Bunch width, bandwidth and reference bandwidth each share the range 1 to 400 nm; the 400
        /// upper bound is well under the 610 nm span between MIN_WAVELENGTH and MAX_WAVELENGTH.
        /// </summary>
        internal const int MIN_BUNCHWIDTH = 1;              // nm, CM6000 = 4.1
        internal const int MAX_BUNCHWIDTH = 400;            // nm, CM6000 = 91.0
        internal const int MIN_BANDWIDTH = 1;               // nm
        internal const int MAX_BANDWIDTH = 400;             // nm
        internal const int MIN_REFBANDWIDTH = 1;            // nm
        internal const int MAX_REFBANDWIDTH = 400;          // nm
        internal const int NOF_DIODES = 1024;               // number of photodiodes used in the diode array
        internal const int NOF_UV_CHANNELS = 8;             // number of channels for UV data
        internal const int NOF_DEBUG_CHANNELS = 10;         // number of channels for debug data
        internal const int NOF_TEMP_CHANNELS = 5;           // temperature sensors

        internal const double WvlToNm = 10;
        internal const double HolmToNm = 100;

        /// <summary>
        /// Fixed at 21 slots, so valid indices are 0 to 20; it is allocated with the instance and
        /// kept for its lifetime.
        /// </summary>
        private string[] m_firmwarePropertyBuffer = new string[21];

        /// <summary>
        /// Plain bool, so it starts false until something sets it.
        /// </summary>
        internal bool m_suppressBootloaderMessage;

        /// <summary>
        /// Index set for the lamphouse, target and fan channels, numbered 0 to 5.
        /// </summary>
        internal const int LamphouseTempChannelID = 0;
        internal const int TargetTempChannelID = 1;
        internal const int SystemFanPwmChannelID = 2;
        internal const int SystemFanRotationsChannelID = 3;
        internal const int LamphouseFanPwmChannelID = 4;
        internal const int LamphouseFanRotationsChannelID = 5;

        /// <summary>
        /// A second, separate index set for the five temperature sensors, 0 to 4, matching
        /// NOF_TEMP_CHANNELS = 5; the values overlap the set above (1 is TargetTemp there but
        /// Ambient here), so an index must be used with its own set.
        /// </summary>
        internal const int TempLamphouseChannelID = 0;
        internal const int TempAmbientChannelID = 1;
        internal const int TempAdcChannelID = 2;
        internal const int TempSupplyChannelID = 3;
        internal const int TempSystemChannelID = 4;

        /// <summary>
        /// Non-generic queue, so entries are stored as object and must be cast when read.
        /// </summary>
        Queue m_SendQueue;
        int m_Counter;

        ISequencePreflight m_sequencePreflight;
        TrackedProperties m_trackedProperties;

        /// <summary>
        /// Upper bound for the LeakDelay property below, which uses seconds, so the delay can be
        /// set from 0 to 3600 s, one hour.
        /// </summary>
        internal const int MAX_DIAG_LAMPWAIT = 3600;

        /// <summary>
        /// Set true in the constructor before any property exists.
        /// </summary>
        bool m_auditStandby;
        IStringProperty m_prop_modelNo;
        IStringProperty m_prop_demoFileName;
        internal IIntProperty m_prop_acqState;
        int m_last_acqState;
        IIntProperty m_prop_serviceCode;
        IIntProperty m_prop_featureCapabilities;
        ICommand m_cmd_GetServiceCode;
        int m_ServiceChallengeCode;
        bool m_isUpAndRunning;
        IDoubleProperty m_prop_responseTime;
        IDoubleProperty m_prop_timeConstantFactor;
        ICommand m_cmd_CmdString;
        IIntProperty m_prop_ready;
        ICommand m_cmd_clearFWPropertyBuffer;
        ICommand m_cmd_bufferFWProperty;
        ICommand m_cmd_submitFWProperty;
        bool m_ADCTestInProgress;
        ICommand m_cmd_Autozero;
        bool m_AutoZeroInProgress;
        bool m_FanLampInitInProgress;
        ICommand m_cmd_WavelengthCalibration;
        bool m_WavelengthCalibrationInProgress;
        bool m_WavelengthValidationInProgress;
        ICommand m_cmd_SetFactoryDefaults;
        bool m_ReplaceBrimerelSensorPrepareInProgress;
        bool m_OneWireCompareChainInProgress;
        bool m_OneWireSetInProgress;
        bool m_SlitWidthInProgress;
        bool m_SetUVLampInProgress;
        bool m_SetVISLampInProgress;
        IStringProperty m_prop_LastErrorText;
        IIntProperty m_prop_LastErrorCode;
        IStringProperty m_prop_FWVersion;
        IStringProperty m_prop_FPGAVersion;
        IStringProperty m_prop_Serial;
        IStringProperty m_prop_MfgSN;
        IStringProperty m_prop_SerialNo_Mainboard;
        IStringProperty m_prop_SerialNo_FlowCell;
        IStringProperty m_prop_ProductNumber_FlowCell;
        IStringProperty m_prop_Type_Flowcell;
        IStringProperty m_prop_WettedMaterial_Flowcell;
        IStringProperty m_prop_SerialNo_Optics;
        IIntProperty m_prop_Optics_HardwareRevision;
        IIntProperty m_prop_Optics_ArrayType;
        IStringProperty m_prop_VIS_PrepTime;
        IStringProperty m_prop_VIS_Manufacturer;
        IStringProperty m_prop_VIS_SN;
        IStringProperty m_prop_VIS_PN;
        IStringProperty m_prop_UV_PrepTime;
        IStringProperty m_prop_UV_Manufacturer;
        IStringProperty m_prop_UV_SN;
        IStringProperty m_prop_UV_PN;
        IIntProperty m_prop_HardwareRevision;
        IIntProperty m_prop_Brightness;
        IIntProperty m_prop_Contrast;
        IIntProperty m_prop_Standby;
        internal IIntProperty m_prop_ADCMode;
        IIntProperty m_prop_SOImprove;
        internal IIntProperty m_prop_UVLamp;
        internal IIntProperty m_prop_VISLamp;
        internal IDoubleProperty m_prop_CalibrationParam0;
        internal IDoubleProperty m_prop_CalibrationParam1;
        internal IDoubleProperty m_prop_CalibrationParam2;
        internal IDoubleProperty m_prop_CalibrationParam0_Alt_Factory;
        internal IDoubleProperty m_prop_CalibrationParam1_Alt_Factory;
        internal IDoubleProperty m_prop_CalibrationParam2_Alt_Factory;
        internal IDoubleProperty m_prop_CalibrationParam0_Factory;
        internal IDoubleProperty m_prop_CalibrationParam1_Factory;
        internal IDoubleProperty m_prop_CalibrationParam2_Factory;
        internal IDoubleProperty m_prop_CalibrationParam0_Narrow_Slit;
        internal IDoubleProperty m_prop_CalibrationParam1_Narrow_Slit;
        internal IDoubleProperty m_prop_CalibrationParam2_Narrow_Slit;
        internal IDoubleProperty m_prop_CalibrationParam0_Wide_Slit;
        internal IDoubleProperty m_prop_CalibrationParam1_Wide_Slit;
        internal IDoubleProperty m_prop_CalibrationParam2_Wide_Slit;
        IDoubleProperty m_prop_ReferenceA;
        IDoubleProperty m_prop_ReferenceB;
        IDoubleProperty m_prop_ReferenceC;
        IDoubleProperty m_prop_ReferenceD;
        IDoubleProperty m_prop_ReferenceE;
        IDoubleProperty m_prop_ReferenceF;
        IDoubleProperty m_prop_ReferenceG;
        IDoubleProperty m_prop_ReferenceH;
        IDoubleProperty m_prop_WavelengthA;
        IDoubleProperty m_prop_WavelengthB;
        IDoubleProperty m_prop_WavelengthC;
        IDoubleProperty m_prop_WavelengthD;
        IDoubleProperty m_prop_WavelengthE;
        IDoubleProperty m_prop_WavelengthF;
        IDoubleProperty m_prop_WavelengthG;
        IDoubleProperty m_prop_WavelengthH;
        IDoubleProperty m_prop_DataRate;
        IIntProperty m_prop_SlitWidth;
        IIntProperty m_prop_DataScale;
        IIntProperty m_prop_StrayLightCorrection;
        IIntProperty m_prop_DacOffsetA;
        IIntProperty m_prop_DacOffsetB;
        IIntProperty m_prop_DacRangeA;
        IIntProperty m_prop_DacRangeB;
        IDoubleProperty m_prop_DacResolutionA;
        IDoubleProperty m_prop_DacResolutionB;
        IDoubleProperty m_prop_LamphouseTemp;
        IDoubleProperty m_prop_LamphouseTempNominal;
        IDoubleProperty m_prop_SystemTemp;
        IDoubleProperty m_prop_SupplyTemp;
        IDoubleProperty m_prop_AmbientTemp;
        IDoubleProperty m_prop_AdcTemp;
        internal IDoubleProperty m_prop_AutoTarget_InitPWM;
        IIntProperty m_prop_Leak;
        IIntProperty m_prop_Alarm;
        ICommand m_cmd_AlarmOff;
        IIntProperty m_prop_Door;
        IIntProperty m_prop_UVAutoOn;
        IIntProperty m_prop_VISAutoOn;
        IIntProperty m_prop_SystemRTC;
        IIntProperty m_prop_CellChangeCount;
        IIntProperty m_prop_SlitChangeCount;
        IIntProperty m_prop_ChannelIntensity1;
        IIntProperty m_prop_ChannelIntensity2;
        IIntProperty m_prop_ChannelIntensity3;
        IIntProperty m_prop_ChannelIntensity4;
        IIntProperty m_prop_ChannelIntensity5;
        IIntProperty m_prop_ChannelIntensity6;
        IIntProperty m_prop_ChannelIntensity7;
        IIntProperty m_prop_ChannelIntensity8;
        IIntProperty m_prop_ListIntensity190;
        IIntProperty m_prop_ListIntensity230;
        IIntProperty m_prop_ListIntensity300;
        IIntProperty m_prop_ListIntensity400;
        IIntProperty m_prop_ListIntensity500;
        IIntProperty m_prop_ListIntensity600;
        IIntProperty m_prop_ListIntensity800;

        /// <summary>
        /// Nullable, so it starts as null rather than 0 until a value is assigned, which keeps "no
        /// bits read" apart from "all bits clear".
        /// </summary>
        uint? m_statusBits;
        /// <summary>
        /// Each mask is a single bit, 2^0 through 2^14, then 2^18 for the leak warning, leaving
        /// bits 15 to 17 unnamed; a value of 8193 tests true for both MODULE_LAMP_ON_STATUS (8192)
        /// and MODULE_FPGA_STATUS (1).
        /// </summary>
        const uint MODULE_FPGA_STATUS = 1u;
        const uint MODULE_UVLAMP_STATUS = 2u;
        const uint MODULE_VISLAMP_STATUS = 4u;
        const uint MODULE_ADC_STATUS = 8u;
        const uint MODULE_INTENSITY_STATUS = 16u;
        const uint MODULE_FAN_STATUS = 32u;
        const uint MODULE_LEAK_STATUS = 64u;
        const uint MODULE_TSENSOR_STATUS = 128u;
        const uint MODULE_OVERTEMPERATURE_STATUS = 256u;
        const uint MODULE_BANDWIDTH = 512u;
        const uint MODULE_ONEWIRE_SHORTED_STATUS = 1024u;
        const uint MODULE_ONEWIRE_SHUTTER_STATUS = 2048u;
        const uint MODULE_ONEWIRE_STATUS = 4096u;
        const uint MODULE_LAMP_ON_STATUS = 8192u;
        const uint MODULE_DARKCURRENT_STATUS = 16384u;
        const uint MODULE_LEAK_WARNING_STATUS = 262144u;

        IStringProperty m_prop_NotReadyCauses;
        ICommand m_cmd_FindPeak;
        internal IDoubleProperty m_prop_Peak;
        ICommand m_cmd_Fan_Lamp_Init;
        ICommand m_cmd_WavelengthValidation;
        ICommand m_cmd_FWWavelengthValidation;
        ICommand m_cmd_FWFullWavelengthCalibration;
        ICommand m_cmd_FWWavelengthCalibration;
        ICommand m_cmd_FWFindPeak;
        internal IDoubleProperty m_prop_WavelengthPeak1Theoretical;
        internal IDoubleProperty m_prop_WavelengthPeak2Theoretical;
        internal IDoubleProperty m_prop_WavelengthPeak3Theoretical;
        internal IDoubleProperty m_prop_WavelengthPeak4Theoretical;
        internal IDoubleProperty m_prop_WavelengthPeak5Theoretical;
        internal IDoubleProperty m_prop_WavelengthPeak6Theoretical;
        internal IDoubleProperty m_prop_WavelengthPeak7Theoretical;
        internal IDoubleProperty m_prop_WavelengthPeak1Measured;
        internal IDoubleProperty m_prop_WavelengthPeak2Measured;
        internal IDoubleProperty m_prop_WavelengthPeak3Measured;
        internal IDoubleProperty m_prop_WavelengthPeak4Measured;
        internal IDoubleProperty m_prop_WavelengthPeak5Measured;
        internal IDoubleProperty m_prop_WavelengthPeak6Measured;
        internal IDoubleProperty m_prop_WavelengthPeak7Measured;
        IIntProperty m_prop_LeakSensorMode;
        IIntProperty m_prop_LeakDelay;
        ICommand m_cmd_ReplaceBrimerelSensorPrepare;
        ICommand m_cmd_ReplaceBrimerelSensorDone;
        IDoubleProperty m_prop_OperatingHours;
        IDoubleProperty m_prop_StandbyHours;
        IDoubleProperty m_prop_PowerOnTime;
        IStringProperty m_prop_LastQualificationDate;
        IStringProperty m_prop_LastQualificationOperator;
        IIntProperty m_prop_QualificationInterval;
        IIntProperty m_prop_QualificationWarningPeriod;
        IIntProperty m_prop_QualificationGracePeriod;
        ICommand m_cmd_QualificationDone;
        IStringProperty m_prop_LastServiceDate;
        IIntProperty m_prop_ServiceInterval;
        IIntProperty m_prop_ServiceWarningPeriod;
        ICommand m_cmd_ServiceDone;
        IStringProperty m_prop_LastUVLampChangeDate;
        IDoubleProperty m_prop_UVLampOperationTime;
        IDoubleProperty m_prop_UVLampOperationTimeWarning;
        IDoubleProperty m_prop_UVLampOperationTimeLimit;
        IDoubleProperty m_prop_UVLampOnTime;
        IIntProperty m_prop_UVLampIgnitions;
        IIntProperty m_prop_UVLampIgnitionCurrentTrials;
        IIntProperty m_prop_UVLampIgnitionFailures;
        IIntProperty m_prop_UVLampVoltage;
        IDoubleProperty m_prop_PreviousUVLampOperationTime;
        IStringProperty m_prop_LastVISLampChangeDate;
        IDoubleProperty m_prop_VISLampOperationTime;
        IDoubleProperty m_prop_VISLampOperationTimeWarning;
        IDoubleProperty m_prop_VISLampOperationTimeLimit;
        IDoubleProperty m_prop_VISLampOnTime;
        IIntProperty m_prop_VISLampIgnitions;
        IIntProperty m_prop_VISLampIgnitionFailures;
        IDoubleProperty m_prop_PreviousVISLampOperationTime;
        IDoubleProperty m_prop_OpticsUVExposureTime;
        IDoubleProperty m_prop_OpticsVISExposureTime;
        IDoubleProperty m_prop_CellUVExposureTime;
        IDoubleProperty m_prop_CellVISExposureTime;
        IDoubleProperty m_prop_UVLampIntensity;
        IDoubleProperty m_prop_VISLampIntensity;
        bool m_ScanInProgress;
        SpectrumScan m_Scan;
        ICommand m_cmd_ClearDisplayError;
        ICommand m_cmd_Reset;
        bool m_ResetInProgress;
        ICommand m_cmd_RunDarkCurrentDetermination;
        bool m_DarkCurrentDeterminationInProgress;

        //-------------------------------------------------------------------------
        // constructor:
        //-------------------------------------------------------------------------
        public DAD3000_Main(Driver driver)
        {
            // Only the driver is stored here; m_dev, m_ddk and all properties stay null until
            // Create runs.
            m_driver = driver;
            m_auditStandby = true;        // intentionally audit first standby command
        }

        //-------------------------------------------------------------------------
        // Create():
        //-------------------------------------------------------------------------
        public void Create(IDDK ddk, string deviceName)
        {
            // The DDK must be stored before anything else, because every later step builds types
            // and items from it.
            m_ddk = ddk;
            // The device is created under the caller's name; every property and command below is
            // registered on it.
            m_dev = DDK.CreateDevice(deviceName, Resources.hidUV);

            // From this point on, broadcasts from the device reach OnBroadcast.
            m_dev.OnBroadcast += OnBroadcast;

            // The cast uses as, so if the device did not implement IAttributeDefinition the result
            // would be null and the next line would throw a NullReferenceException.
            var attributes = Device as IAttributeDefinition;
            attributes.AddSmall(336, '\0');

            // The writer comes from the device, so it can only be created after the device exists.
            m_specWriter = Device.CreateSpectrumWriter();

            // A fresh scan object per Create; the m_ScanInProgress flag tracks scan activity
            // separately.
            m_Scan = new SpectrumScan();

            // set create values for standard properties
            var strType = DDK.CreateString(11);
            m_prop_modelNo = Device.CreateStandardProperty(StandardPropertyID.Model, strType);
            // The RS flag in the driver configuration is the only thing that selects between the
            // two model strings.
            m_prop_modelNo.Update(Driver.Cfg.IsRS() ? "DAD-3000RS" : "DAD-3000");
            // The groups are created one after another in this fixed order; each call adds its own
            // items to the same device.
            CreateVisLampItems();
            CreateUvLampItems();
            CreateAutozeroItems();
            CreateControlItems();
            CreateDataProcessingItems();
            CreateCalibrationItems();
            CreateInfoItems();
            CreateTemperatureItems();
            CreateAnalogOutItems();
            CreateServiceLevelItems();
            CreatePredictivePerformanceItems();
        }

        //-------------------------------------------------------------------------
        // CreateAutozeroItems():
        //-------------------------------------------------------------------------
        internal void CreateAutozeroItems()
        {
            // The command handler is On_Autozero; the m_AutoZeroInProgress flag exists alongside
            // it to track a running autozero.
            this.m_cmd_Autozero = Device.CreateCommand("Autozero", Resources.hidAutozero);
            this.m_cmd_Autozero.OnCommand += On_Autozero;
            // ImmediateNotReady is set here and on the Reset command, both of which also have a
            // matching in-progress flag.
            this.m_cmd_Autozero.ImmediateNotReady = true;
        }

        //-------------------------------------------------------------------------
        // CreateControlItems():
        //-------------------------------------------------------------------------
        internal void CreateControlItems()
        {
            // The converter is used here only to get the unit name for the leak delay.
            var conv = new UnitConversion();

            var standbytype = DDK.CreateInt(0, 1);
            standbytype.AddNamedValue("NoStandby", 0);
            standbytype.AddNamedValue("Standby", 1);
            standbytype.AddNamedValue("WakingUp", 2);
            standbytype.AddNamedValue("EnteringStandby", 3);
            // Standby is audited at the Standby level.
            this.m_prop_Standby = Device.CreateProperty("Standby", Resources.hidStandby, standbytype);
            this.m_prop_Standby.AuditLevel = AuditLevel.Standby;
            // Two handlers are attached: On_PreflightStandby runs on preflight of a set, and
            // On_Standby runs on the set itself.
            this.m_prop_Standby.OnSetProperty += On_Standby;
            this.m_prop_Standby.OnPreflightSetProperty += On_PreflightStandby;

            // LeakSensorMode takes 0 (Disabled) or 1 (Enabled), and changes go through
            // On_LeakSensorMode.
            var sensormode = DDK.CreateInt(0, 1);
            sensormode.AddNamedValue("Disabled", 0);
            sensormode.AddNamedValue("Enabled", 1);
            m_prop_LeakSensorMode = Device.CreateProperty("LeakSensorMode", Resources.hidLeakSensorMode, sensormode);
            m_prop_LeakSensorMode.AuditLevel = AuditLevel.Standby;
            m_prop_LeakSensorMode.OnSetProperty += On_LeakSensorMode;

            // Range is 0 to MAX_DIAG_LAMPWAIT, that is 0 to 3600, in seconds, named through
            // UnitConversion.
            var leakdelay = DDK.CreateInt(0, MAX_DIAG_LAMPWAIT);
            leakdelay.Unit = conv.PhysUnitName(UnitConversion.PhysUnitEnum.Second);
            m_prop_LeakDelay = Device.CreateProperty("LeakDelay", Resources.hidLeakDelay, leakdelay);
            // Audited at the Qualification level, and given an initial value of 30 s; no set
            // handler is attached, unlike the other settable control items here.
            m_prop_LeakDelay.AuditLevel = AuditLevel.Qualification;
            m_prop_LeakDelay.Update(30);

            // Leak reports 0 (NoLeak) or 1 (Leak) and gets no set handler here.
            var leaktype = DDK.CreateInt(0, 1);
            leaktype.AddNamedValue("NoLeak", 0);
            leaktype.AddNamedValue("Leak", 1);
            this.m_prop_Leak = Device.CreateProperty("Leak", Resources.hidLeak, leaktype);

            // The Alarm property has no set handler; the alarm is switched off through the
            // separate AlarmOff command, handled by OnAlarmOff.
            var alarmtype = DDK.CreateInt(0, 1);
            alarmtype.AddNamedValue("Off", 0);
            alarmtype.AddNamedValue("On", 1);
            this.m_prop_Alarm = Device.CreateProperty("Alarm", Resources.hidAlarm, alarmtype);
            this.m_cmd_AlarmOff = Device.CreateCommand("AlarmOff", Resources.hid_AlarmOff);
            this.m_cmd_AlarmOff.OnCommand += OnAlarmOff;

            // ClearDisplayError is audited at the Standby level and handled by
            // On_ClearDisplayError.
            this.m_cmd_ClearDisplayError = Device.CreateCommand("ClearDisplayError", Resources.hidClearDisplayError);
            m_cmd_ClearDisplayError.AuditLevel = AuditLevel.Standby;
            m_cmd_ClearDisplayError.OnCommand += On_ClearDisplayError;

            // Brightness and Contrast share the same 0 to 100 range, the Standby audit level and
            // one handler each.
            var brighttype = DDK.CreateInt(0, 100);
            m_prop_Brightness = Device.CreateProperty("Brightness", Resources.hidBrightness, brighttype);
            m_prop_Brightness.AuditLevel = AuditLevel.Standby;
            m_prop_Brightness.OnSetProperty += On_Brightness;

            var contrastType = DDK.CreateInt(0, 100);
            m_prop_Contrast = Device.CreateProperty("Contrast", Resources.hidContrast, contrastType);
            m_prop_Contrast.AuditLevel = AuditLevel.Standby;
            m_prop_Contrast.OnSetProperty += On_Contrast;

            // Reset uses the standard command ID rather than a custom name, is audited at the
            // Collection level and is handled by On_Reset.
            this.m_cmd_Reset = Device.CreateStandardCommand(StandardCommandID.Reset);
            this.m_cmd_Reset.AuditLevel = AuditLevel.Collection;
            this.m_cmd_Reset.OnCommand += On_Reset;
            this.m_cmd_Reset.ImmediateNotReady = true;

            // The command name is SetFactoryDefaults, but its handler is On_SetToDefault.
            this.m_cmd_SetFactoryDefaults = Device.CreateCommand("SetFactoryDefaults", Resources.hidSetFactoryDefaults);
            this.m_cmd_SetFactoryDefaults.AuditLevel = AuditLevel.Collection;
            this.m_cmd_SetFactoryDefaults.OnCommand += On_SetToDefault;

            // The string type is created with length 257; this property has no set handler and is
            // audited at the NoMethod level.
            var notReadyCausesType = DDK.CreateString(257);
            this.m_prop_NotReadyCauses = Device.CreateProperty("NotReadyCauses", Resources.hidNotReadyCauses, notReadyCausesType);
            this.m_prop_NotReadyCauses.AuditLevel = AuditLevel.NoMethod;

            // The demo file name is created with length 129 and audited at the Collection level;
            // On_DemoFileName handles each set.
            var demoFileNameType = DDK.CreateString(129);
            this.m_prop_demoFileName = Device.CreateProperty("DemoFileName", Resources.demo_file_name, demoFileNameType);
            m_prop_demoFileName.AuditLevel = AuditLevel.Collection;
            m_prop_demoFileName.OnSetProperty += On_DemoFileName;
        }
    }
}
