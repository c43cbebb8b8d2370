/*
 * Builds and exposes the driver's symbol tree through the device driver kit: one master device
 * carrying temperature structs, pressure values, status and configuration properties, commands and
 * data channels. The constructor stores the kit and configuration and then runs Initialise, which
 * creates the device first because every later step creates its symbols on it. When the configured
 * model is Elsd1400, the EtTemperature struct and channel are skipped and Scale stays writable;
 * every Et member and Scale event checks the same test. The public properties hand out the created
 * symbols, and the custom event accessors attach and detach handlers directly on those symbols.
 * WriteToErrorStream walks the tree from the device and writes one tab-separated line per symbol.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using LorraTix.ELSD.Master.Common;
using LorraTix.ELSD.Master.DriverCore.OperationsInterfaces;
using Brimerel.galnovel.CommonDDK.V1;
using CmHelpers;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

namespace LorraTix.ELSD.Master.DriverCore.SymbolTable
{
    /// <summary>
    /// Holds every DDK symbol the driver uses. The event accessors store no delegates of their own;
    /// each one forwards subscriptions to the matching symbol's OnSetProperty,
    /// OnPreflightSetProperty, OnCommand or OnDataFinished, so a handler only works once that
    /// symbol exists.
    /// </summary>
    public class SymbolTable : ISymbolTable
    {
        #region Fields

        /// <summary>
        /// Not readonly because it is assigned in Initialise rather than in the constructor. It is
        /// the parent of all structs, properties and commands below, and the owner given to each
        /// channel.
        /// </summary>
        private IDevice _masterDevice;
        /// <summary>
        /// Factory for every data type, device and channel created in this class.
        /// </summary>
        private readonly IDDK _ddk;
        /// <summary>
        /// Supplies the device and channel names, the pressure unit, the driver mode and the model
        /// number checked by IsNotOneThousandThreeUndredDevice.
        /// </summary>
        private readonly DriverConfigurationMaster _configuration;

        #endregion Fields

        /// <summary>
        /// Both fields must be set before Initialise runs, because every Create method reads _ddk
        /// and several read _configuration.
        /// </summary>
        public SymbolTable(IDDK ddk, DriverConfigurationMaster configuration)
        {
            _ddk = ddk;
            _configuration = configuration;
            Initialise();
        }

        /// <summary>
        /// Public, and it reassigns every symbol property when called. Handlers already added
        /// through the event accessors stay on whichever symbols existed when they were added. The
        /// device must be created before any other step, since each step uses _masterDevice.
        /// </summary>
        public void Initialise()
        {
            _masterDevice = _ddk.CreateDevice(_configuration.DeviceName, Resources.HelpStrings.Master);

            // The four temperature structs and the pressure values come first.
            // CreateEtTemperatureStruct checks the model itself and may create nothing.
            CreateScTemperatureStruct();
            CreateDtTemperatureStruct();
            CreateOcTemperatureStruct();
            CreateEtTemperatureStruct();
            CreatePressureValue();

            CreateSerialAndFirmwareValues();
            CreateReadyProperty();
            CreateDemoProperty();
            // On Elsd1400, CreateChannels leaves EtTemperatureChannel null, which is why the Et
            // channel events test the model before touching it.
            CreateChannels();
            CreateCommands();
            CreateBasicProperties();
            // Runs last and sets CloseCOMPortCommand, AbortCommand and SetAnErrorCommand, which
            // the matching event accessors and properties depend on.
            CreateCommandsForDebugging();
        }

        /// <summary>
        /// Creates four Service-level commands. StartDebbuger and _Abort get their handlers here;
        /// CloseCOMPort and SetAnError get none here and rely on other code subscribing through
        /// OnCloseCOMPortCommand and OnSetAnErrorCommand. The StartDebbuger command is not kept in
        /// a field, so only the handler below ever acts on it.
        /// </summary>
        private void CreateCommandsForDebugging()
        {
            var startDebuggerCommand = _masterDevice.CreateCommand("StartDebbuger", "Activate this to lunch Debugger");
            startDebuggerCommand.AuditLevel = AuditLevel.Service;
            startDebuggerCommand.OnCommand += (args) =>
            {
                // Skips the launch prompt when a debugger is already attached, so running the
                // command twice does not ask again.
                if (!Debugger.IsAttached)
                {
                    Debugger.Launch();
                }
            };
            CloseCOMPortCommand = _masterDevice.CreateCommand("CloseCOMPort", "Simulates a non-driver disconnect from the COM port. Used for debugging.");
            CloseCOMPortCommand.AuditLevel = AuditLevel.Service;
            // The handler below only writes an audit message. Anything else that happens on abort
            // must be attached to AbortCommand by other code.
            AbortCommand = _masterDevice.CreateCommand("_Abort", "Creates an Abort on the ELSD device. Used for debugging.");
            AbortCommand.AuditLevel = AuditLevel.Service;
            AbortCommand.OnCommand += (args) =>
            {
                _masterDevice.AuditMessage(AuditLevel.Message, "Debugging abort triggered.");
            };
            SetAnErrorCommand = _masterDevice.CreateCommand("SetAnError", "Simulate an error in the device for debugging.");
            SetAnErrorCommand.AuditLevel = AuditLevel.Service;
        }

        /// <summary>
        /// Unlike the other commands this has a public setter. Assigning it changes only what this
        /// property returns, not the command registered on the device by
        /// CreateCommandsForDebugging.
        /// </summary>
        public ICommand AbortCommand { get; set; }

        /// <summary>
        /// Creates the remaining device-level properties, most with an explicit range and starting
        /// value. Read-only ones (LaserNumber, LaserPOT, AutozeroSignal, DetectorType) are meant to
        /// be filled by Update from driver code. Writable ones raise OnSetProperty, which the event
        /// accessors further down forward.
        /// </summary>
        private void CreateBasicProperties()
        {
            // Range 0 to 100 with no decimals. The same type object is shared by LaserNumber and
            // LaserNumberChange.
            ITypeDouble laserNumberType = _ddk.CreateDouble(0, 100, 0);
            LaserNumber = _masterDevice.CreateProperty("LaserNumber", Resources.HelpStrings.LaserNumber, laserNumberType);
            LaserNumber.Writeable = false;

            // The writable Service-level counterpart of the read-only LaserNumber. Its writes
            // reach handlers through LaserNumberChangeChanged.
            LaserNumberChange = _masterDevice.CreateProperty("LaserNumberChange",
                Resources.HelpStrings.LaserNumberChange, laserNumberType);
            LaserNumberChange.AuditLevel = AuditLevel.Service;
            LaserNumberChange.Writeable = true;

            // Integer range 0 to 255. The property is read-only and Service-level.
            ITypeInt laserPotType = _ddk.CreateInt(0, 255);
            LaserPOT = _masterDevice.CreateProperty("LaserPOT", "Change laserPot remove after development", laserPotType);
            LaserPOT.Writeable = false;
            LaserPOT.AuditLevel = AuditLevel.Service;

            // Uses the full double range with 3 decimals, so any reading the driver reports is
            // accepted. It is read-only and shown only at Expert audit level.
            AutozeroSignal = _masterDevice.CreateProperty("AutozeroSignal",
                Resources.HelpStrings.AutozeroSignal, _ddk.CreateDouble(double.MinValue, double.MaxValue, 3));
            AutozeroSignal.AuditLevel = AuditLevel.Expert;
            AutozeroSignal.Writeable = false;

            // Allowed limits run from 20 to 120, and the property starts at the top value, 120.
            ITypeInt maximumLimitType = _ddk.CreateInt(20, 120);
            TemperatureMaximumLimit = _masterDevice.CreateProperty("TemperaturesMaximumLimit", Resources.HelpStrings.TempMaxLimit, maximumLimitType);
            TemperatureMaximumLimit.Update(120);

            // Range 0 to 129. The top value, 129, is given the name RealTimeDetection, and the
            // property starts at 0.
            ITypeInt analogOutputType = _ddk.CreateInt(0, 129);
            analogOutputType.AddNamedValue("RealTimeDetection", 129);

            AnalogOutput = _masterDevice.CreateProperty("AnalogOutput", Resources.HelpStrings.AnalogOutput, analogOutputType);
            AnalogOutput.Update(0);

            // Range 0 to 10, with 0 named FilterOff. Starting at 0 means the filter starts off.
            ITypeInt filterType = _ddk.CreateInt(0, 10);
            filterType.AddNamedValue("FilterOff", 0);
            Filter = _masterDevice.CreateProperty("Filter", Resources.HelpStrings.Filter, filterType);
            Filter.Update(0);

            // Beeper (on and off)
            ITypeInt beeperType = _ddk.CreateEnumInt<DriverEnabled>();
            Beeper = _masterDevice.CreateProperty("Beeper", Resources.HelpStrings.Beeper, beeperType);

            // Scale of Signal
            ITypeInt scaleFilterType = _ddk.CreateInt(0, 1);
            scaleFilterType.AddNamedValue("10mV", 0);
            scaleFilterType.AddNamedValue("5V_Over_1V", 1);
            Scale = _masterDevice.CreateProperty("Scale", Resources.HelpStrings.Scale, scaleFilterType);
            // Scale can be written only on Elsd1400. ScaleChanged uses the opposite test, so
            // handlers are attached only where writes are possible.
            if (IsNotOneThousandThreeUndredDevice())
            {
                Scale.Writeable = false;
            }

            // FilterType
            ITypeInt filterTime = _ddk.CreateEnumInt<FilterType>();
            FilterType = _masterDevice.CreateProperty("FilterType", Resources.HelpStrings.FilterType, filterTime);

            // Calibration for signal
            ITypeInt calibrationType = _ddk.CreateInt(20, 200);
            calibrationType.Unit = "%";
            Calibration = _masterDevice.CreateProperty("Calibration", Resources.HelpStrings.Calibration, calibrationType);
            Calibration.AuditLevel = AuditLevel.Service;

            // Gain of Signal
            ITypeInt gainType = _ddk.CreateEnumInt<Gain>();
            Gain = _masterDevice.CreateProperty("Gain", Resources.HelpStrings.Gain, gainType);

            // Laser (ON and OFF)
            ITypeInt laserType = _ddk.CreateEnumInt<DriverEnabled>();
            // ImmediateNotReady is set on Laser, and it starts at the minimum of its DriverEnabled
            // enum type.
            Laser = _masterDevice.CreateProperty("Laser", Resources.HelpStrings.Laser, laserType);
            Laser.ImmediateNotReady = true;
            Laser.Update(laserType.Minimum);

            // Override the errors flag
            ITypeInt overrideType = _ddk.CreateEnumInt<DriverEnabled>();
            OverrideErrors = _masterDevice.CreateProperty("OverrideErrors",
                "This will skip errors for debugging purposes", overrideType);
            OverrideErrors.AuditLevel = AuditLevel.Service;
            OverrideErrors.Update(0);

            // Override the ready flag
            overrideType = _ddk.CreateEnumInt<DriverEnabled>();
            OverrideReady = _masterDevice.CreateProperty("OverrideReady",
                "This sets the device to ready for debugging purposes", overrideType);
            OverrideReady.AuditLevel = AuditLevel.Service;
            OverrideReady.Update(0);

            // Override the Laser flag
            overrideType = _ddk.CreateEnumInt<DriverEnabled>();
            OverrideLaser = _masterDevice.CreateProperty("OverrideLaser",
                "This change laser for debugging purposes", overrideType);
            OverrideLaser.AuditLevel = AuditLevel.Service;
            OverrideLaser.Update(0);

            // Override the gas valve flag
            overrideType = _ddk.CreateEnumInt<DriverEnabled>();
            OverrideGasValve = _masterDevice.CreateProperty("OverrideGasValve",
                "This change gas valve for debugging purposes", overrideType);
            OverrideGasValve.AuditLevel = AuditLevel.Service;
            OverrideGasValve.Update(0);

            // Operation mode flag. 
            ITypeInt operationType = _ddk.CreateEnumInt<OperationMode>();
            OperationMode = _masterDevice.CreateProperty("OperationMode",
                   Resources.HelpStrings.OperationMode, operationType);

            // Gas Valve (ON and OFF)
            ITypeInt gasValveType = _ddk.CreateEnumInt<DriverEnabled>();
            // Same pattern as Laser: ImmediateNotReady, starting at the enum type's minimum.
            GasValve = _masterDevice.CreateProperty("GasValve", Resources.HelpStrings.GasValve, gasValveType);
            GasValve.ImmediateNotReady = true;
            GasValve.Update(gasValveType.Minimum);

            // Dummy P2: used to detect GasValve changes in preflight
            GasValveChange = _masterDevice.CreateProperty("GasValveChange", Resources.HelpStrings.GasValveChange, gasValveType);
            GasValveChange.AuditLevel = AuditLevel.Service;
            GasValveChange.Writeable = true;

            // Error
            ITypeString typeStringError = _ddk.CreateString(100);
            Error = _masterDevice.CreateProperty("Error", Resources.HelpStrings.Error, typeStringError);
            Error.Update("");

            // Instrument name
            ITypeString typeString = _ddk.CreateString(10);
            // This uses the standard ModelNo ID rather than a custom name, so the data system
            // treats it as the model number.
            DetectorType = _masterDevice.CreateStandardProperty(StandardPropertyID.ModelNo, typeString);
            // HelpText is set separately because CreateStandardProperty is called here without a
            // help text argument. The model string is limited to 10 characters.
            DetectorType.HelpText = Resources.HelpStrings.ModelNo;
            DetectorType.Writeable = false;
        }

        /// <summary>
        /// Both commands set ImmediateNotReady. Their handlers come from other code through
        /// OnAutoZeroCommand and OnClearErrorsCommand.
        /// </summary>
        private void CreateCommands()
        {
            AutoZeroCommand = _masterDevice.CreateCommand("Autozero", Resources.HelpStrings.Autozero);
            AutoZeroCommand.ImmediateNotReady = true;

            ClearErrorsCommand = _masterDevice.CreateCommand("ClearErrors", Resources.HelpStrings.ClearErrors);
            ClearErrorsCommand.ImmediateNotReady = true;
        }

        /// <summary>
        /// Publishes the configured driver mode as a read-only Advanced-level property. The enum
        /// value is stored as its integer, and it is set only here.
        /// </summary>
        private void CreateDemoProperty()
        {
            var driverModeType = _ddk.CreateEnumInt<DriverMode>();
            DriverMode = _masterDevice.CreateProperty("DriverMode", Resources.HelpStrings.DriverMode,
                driverModeType);
            DriverMode.Writeable = false;
            DriverMode.AuditLevel = AuditLevel.Advanced;
            DriverMode.Update((int)_configuration.Mode);
        }

        /// <summary>
        /// Each channel is created through the kit, attached to the master device with SetOwner,
        /// and given a string property of up to 20 characters holding its configured channel name.
        /// Only the signal channel has NeedsIntegration set to true. All data types span -9999 to
        /// 9999 with 3 decimals.
        /// </summary>
        private void CreateChannels()
        {
            // Signal
            var typeSignalChannel = _ddk.CreateDouble(-9999, 9999, 3);
            typeSignalChannel.Unit = "mV";
            SignalChannel = _ddk.CreateChannel(_configuration.SignalChannelName, Resources.HelpStrings.SignalChannel,
                typeSignalChannel);
            SignalChannel.SetOwner(_masterDevice);
            SignalChannel.NeedsIntegration = true;
            // prop is reused for each channel's name property. The returned objects are not kept,
            // because each name is written once here.
            var prop = SignalChannel.CreateProperty("SignalChannel", Resources.HelpStrings.ChannelName, _ddk.CreateString(20));
            prop.Update(_configuration.SignalChannelName);

            // DtTemperature
            ITypeDouble dtTemperatureType = _ddk.CreateDouble(-9999, 9999, 3);
            dtTemperatureType.Unit = "°C";
            DtTemperatureChannel = _ddk.CreateChannel(_configuration.DtTemperatureChannelName, Resources.HelpStrings.DtTempChannel,
                dtTemperatureType);
            DtTemperatureChannel.SetOwner(_masterDevice);
            DtTemperatureChannel.NeedsIntegration = false;
            prop = DtTemperatureChannel.CreateProperty("DtTemperatureChannel", Resources.HelpStrings.DtTempChannel, _ddk.CreateString(20));
            prop.Update(_configuration.DtTemperatureChannelName);

            // EtTemperature
            ITypeDouble etTemperatureType;
            // On Elsd1400 this block is skipped and EtTemperatureChannel stays null. The Et
            // channel event accessors guard against that case.
            if (IsNotOneThousandThreeUndredDevice())
            {
                etTemperatureType = _ddk.CreateDouble(-9999, 9999, 3);
                etTemperatureType.Unit = "°C";
                EtTemperatureChannel = _ddk.CreateChannel(_configuration.EtTemperatureChannelName, Resources.HelpStrings.EtTempChannel,
                etTemperatureType);
                EtTemperatureChannel.SetOwner(_masterDevice);
                EtTemperatureChannel.NeedsIntegration = false;
                prop = EtTemperatureChannel.CreateProperty("EtTemperatureChannel", Resources.HelpStrings.EtTempChannel, _ddk.CreateString(20));
                prop.Update(_configuration.EtTemperatureChannelName);
            }

            // OcTemperature
            ITypeDouble ocTemperatureType = _ddk.CreateDouble(-9999, 9999, 3);
            ocTemperatureType.Unit = "°C";
            OcTemperatureChannel = _ddk.CreateChannel(_configuration.OcTemperatureChannelName, Resources.HelpStrings.OcTempChannel,
                ocTemperatureType);
            OcTemperatureChannel.SetOwner(_masterDevice);
            OcTemperatureChannel.NeedsIntegration = false;
            prop = OcTemperatureChannel.CreateProperty("OcTemperatureChannel", Resources.HelpStrings.OcTempChannel, _ddk.CreateString(20));
            prop.Update(_configuration.OcTemperatureChannelName);

            // ScTemperature
            ITypeDouble scTemperatureType = _ddk.CreateDouble(-9999, 9999, 3);
            scTemperatureType.Unit = "°C";
            ScTemperatureChannel = _ddk.CreateChannel(_configuration.ScTemperatureChannelName, Resources.HelpStrings.ScTempChannel,
                scTemperatureType);
            ScTemperatureChannel.SetOwner(_masterDevice);
            ScTemperatureChannel.NeedsIntegration = false;
            prop = ScTemperatureChannel.CreateProperty("ScTemperatureChannel", Resources.HelpStrings.ScTempChannel, _ddk.CreateString(20));
            prop.Update(_configuration.ScTemperatureChannelName);

            // Pressure
            ITypeDouble pressureType = _ddk.CreateDouble(-9999, 9999, 3);
            // Unlike the temperature channels, the unit comes from the configuration, the same
            // string that chooses the ranges in CreatePressureValue.
            pressureType.Unit = _configuration.PressureUnit;
            PressureChannel = _ddk.CreateChannel(_configuration.PressureChannelName, Resources.HelpStrings.PressureChannel, pressureType);
            PressureChannel.SetOwner(_masterDevice);
            PressureChannel.NeedsIntegration = false;
            prop = PressureChannel.CreateProperty("PressureChannel", Resources.HelpStrings.ChannelName, _ddk.CreateString(20));
            prop.Update(_configuration.PressureChannelName);
        }

        /// <summary>
        /// Returns true when there is no configuration or the configured model is anything other
        /// than Elsd1400. Example: ModelNo = Elsd1400 gives false, so the Et struct, Et channel and
        /// Et event wiring are skipped, while Scale stays writable and ScaleChanged attaches.
        /// </summary>
        private bool IsNotOneThousandThreeUndredDevice()
        {
            return _configuration == null || _configuration.ModelNo != Common.DetectorType.Elsd1400;
        }

        /// <summary>
        /// Uses the standard Ready ID with a ReadyState enum type. It is read-only and
        /// Advanced-level, and no starting value is given here.
        /// </summary>
        private void CreateReadyProperty()
        {
            ITypeInt readyType = _ddk.CreateEnumInt<ReadyState>();
            Ready = _masterDevice.CreateStandardProperty(StandardPropertyID.Ready, readyType);
            Ready.Writeable = false;
            Ready.AuditLevel = AuditLevel.Advanced;
        }

        /// <summary>
        /// Serial number is capped at 10 characters and firmware at 4. Both are read-only,
        /// Expert-level and left without a value until the driver updates them.
        /// </summary>
        private void CreateSerialAndFirmwareValues()
        {
            ITypeString typeStringSerial = _ddk.CreateString(10);
            SerialNumber = _masterDevice.CreateProperty("SerialNumber", Resources.HelpStrings.SerialNumber, typeStringSerial);
            SerialNumber.Writeable = false;
            SerialNumber.AuditLevel = AuditLevel.Expert;

            ITypeString typeStringFirmware = _ddk.CreateString(4);
            Firmware = _masterDevice.CreateProperty("Firmware", Resources.HelpStrings.Firmware, typeStringFirmware);
            Firmware.Writeable = false;
            Firmware.AuditLevel = AuditLevel.Expert;
        }

        /// <summary>
        /// Each temperature struct pairs an integer Nominal property (the settable value) with a
        /// read-only Value property (a double with 1 decimal) over the same range. Here the range
        /// is 0 to 80 °C. Both start at the minimum, 0. The struct's default get property is Value
        /// and its default set property is Nominal.
        /// </summary>
        private void CreateScTemperatureStruct()
        {
            IStruct scTemperatureStruct = _masterDevice.CreateStruct("ScTemperature", Resources.HelpStrings.ScTemperature);

            int minScTemperatureValue = 0;
            int maxScTemperatureValue = 80;
            ITypeInt typeScTemperatureValue = _ddk.CreateInt(minScTemperatureValue, maxScTemperatureValue);
            ITypeDouble typeScRealTemperatureValue = _ddk.CreateDouble(minScTemperatureValue,
                maxScTemperatureValue, 1);

            ScTemperatureNominal = scTemperatureStruct.CreateStandardProperty(StandardPropertyID.Nominal,
                typeScTemperatureValue);
            // The unit text comes from the shared unit conversion helper rather than a literal, so
            // it matches the Celsius name used elsewhere.
            ScTemperatureNominal.DataType.Unit = UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.Celsius);
            ScTemperatureNominal.ImmediateNotReady = true;
            ScTemperatureNominal.Update(typeScTemperatureValue.Minimum);
            ScTemperatureNominal.HelpText = Resources.HelpStrings.ScTemperature;

            ScTemperatureValue = scTemperatureStruct.CreateStandardProperty(StandardPropertyID.Value,
                typeScRealTemperatureValue);
            ScTemperatureValue.DataType.Unit = UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.Celsius);
            ScTemperatureValue.Writeable = false;
            ScTemperatureValue.ImmediateNotReady = true;
            ScTemperatureValue.Update(typeScRealTemperatureValue.Minimum);
            ScTemperatureValue.HelpText = Resources.HelpStrings.ScTemperature;

            scTemperatureStruct.DefaultGetProperty = ScTemperatureValue;
            scTemperatureStruct.DefaultSetProperty = ScTemperatureNominal;
        }

        /// <summary>
        /// Same layout as the Sc struct, but with a range of 22 to 120 °C, so both properties start
        /// at 22.
        /// </summary>
        private void CreateDtTemperatureStruct()
        {
            IStruct dtTemperatureStruct = _masterDevice.CreateStruct("DtTemperature", Resources.HelpStrings.DtTemperature);

            int minDtTemperatureValue = 22;
            int maxDtTemperatureValue = 120;
            ITypeInt typeDtTemperatureValue = _ddk.CreateInt(minDtTemperatureValue, maxDtTemperatureValue);
            ITypeDouble typeDtRealTemperatureValue = _ddk.CreateDouble(minDtTemperatureValue,
                maxDtTemperatureValue, 1);

            DtTemperatureNominal = dtTemperatureStruct.CreateStandardProperty(StandardPropertyID.Nominal,
                typeDtTemperatureValue);
            DtTemperatureNominal.DataType.Unit = UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.Celsius);
            DtTemperatureNominal.ImmediateNotReady = true;
            DtTemperatureNominal.Update(typeDtTemperatureValue.Minimum);
            DtTemperatureNominal.HelpText = Resources.HelpStrings.DtTemperature;

            DtTemperatureValue = dtTemperatureStruct.CreateStandardProperty(StandardPropertyID.Value,
                typeDtRealTemperatureValue);
            DtTemperatureValue.DataType.Unit = UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.Celsius);
            DtTemperatureValue.Writeable = false;
            DtTemperatureValue.ImmediateNotReady = true;
            DtTemperatureValue.Update(typeDtRealTemperatureValue.Minimum);
            DtTemperatureValue.HelpText = Resources.HelpStrings.DtTemperature;

            dtTemperatureStruct.DefaultGetProperty = DtTemperatureValue;
            dtTemperatureStruct.DefaultSetProperty = DtTemperatureNominal;
        }

        /// <summary>
        /// Same layout as the Dt struct: 22 to 120 °C, starting at 22.
        /// </summary>
        private void CreateOcTemperatureStruct()
        {
            IStruct ocTemperatureStruct = _masterDevice.CreateStruct("OcTemperature", Resources.HelpStrings.OcTemperature);

            int minOcTemperatureValue = 22;
            int maxOcTemperatureValue = 120;
            ITypeInt typeOcTemperatureValue = _ddk.CreateInt(minOcTemperatureValue, maxOcTemperatureValue);
            ITypeDouble typeOcRealTemperatureValue = _ddk.CreateDouble(minOcTemperatureValue,
                maxOcTemperatureValue, 1);

            OcTemperatureNominal = ocTemperatureStruct.CreateStandardProperty(StandardPropertyID.Nominal,
                typeOcTemperatureValue);
            OcTemperatureNominal.DataType.Unit = UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.Celsius);
            OcTemperatureNominal.ImmediateNotReady = true;
            OcTemperatureNominal.Update(typeOcTemperatureValue.Minimum);
            OcTemperatureNominal.HelpText = Resources.HelpStrings.OcTemperature;

            OcTemperatureValue = ocTemperatureStruct.CreateStandardProperty(StandardPropertyID.Value,
                typeOcRealTemperatureValue);
            OcTemperatureValue.DataType.Unit = UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.Celsius);
            OcTemperatureValue.Writeable = false;
            OcTemperatureValue.ImmediateNotReady = true;
            OcTemperatureValue.HelpText = Resources.HelpStrings.OcTemperature;
            OcTemperatureValue.Update(typeOcRealTemperatureValue.Minimum);

            ocTemperatureStruct.DefaultGetProperty = OcTemperatureValue;
            ocTemperatureStruct.DefaultSetProperty = OcTemperatureNominal;
        }

        /// <summary>
        /// Only built when the model is not Elsd1400. Otherwise EtTemperatureNominal and
        /// EtTemperatureValue stay null, and EtTemperatureNominalChanged ignores subscriptions.
        /// </summary>
        private void CreateEtTemperatureStruct()
        {
            if (IsNotOneThousandThreeUndredDevice())
            {
                IStruct etTemperatureStruct = _masterDevice.CreateStruct("EtTemperature", Resources.HelpStrings.EtTemperature);

                int minEtTemperatureValue = 22;
                int maxEtTemperatureValue = 120;
                ITypeInt typeEtTemperatureValue = _ddk.CreateInt(minEtTemperatureValue, maxEtTemperatureValue);
                ITypeDouble typeEtRealTemperatureValue = _ddk.CreateDouble(minEtTemperatureValue,
                    maxEtTemperatureValue, 1);

                EtTemperatureNominal = etTemperatureStruct.CreateStandardProperty(StandardPropertyID.Nominal,
                    typeEtTemperatureValue);
                EtTemperatureNominal.DataType.Unit = UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.Celsius);
                EtTemperatureNominal.ImmediateNotReady = true;
                EtTemperatureNominal.Update(typeEtTemperatureValue.Minimum);
                EtTemperatureNominal.HelpText = Resources.HelpStrings.EtTemperature;

                EtTemperatureValue = etTemperatureStruct.CreateStandardProperty(StandardPropertyID.Value,
                    typeEtRealTemperatureValue);
                EtTemperatureValue.DataType.Unit = UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.Celsius);
                EtTemperatureValue.Writeable = false;
                EtTemperatureValue.ImmediateNotReady = true;
                EtTemperatureValue.Update(typeEtRealTemperatureValue.Minimum);
                EtTemperatureValue.HelpText = Resources.HelpStrings.EtTemperature;

                etTemperatureStruct.DefaultGetProperty = EtTemperatureValue;
                etTemperatureStruct.DefaultSetProperty = EtTemperatureNominal;
            }
        }

        /// <summary>
        /// Picks ranges from the exact, case-sensitive unit string. Any other unit keeps the
        /// default of -100 to 1000 with 1 decimal. The reading starts at its type's minimum.
        /// Example: "bar" gives a reading range of -100 to 7 with 2 decimals starting at -100, and
        /// a lower-limit range of 0 to 7.
        /// </summary>
        private void CreatePressureValue()
        {
            ITypeDouble typePressure = _ddk.CreateDouble(-100, 1000, 1);
            switch (_configuration.PressureUnit)
            {
                case "psi":
                    typePressure = _ddk.CreateDouble(-100, 100, 1);
                    break;

                case "bar":
                    typePressure = _ddk.CreateDouble(-100, 7, 2);
                    break;

                case "kPa":
                    typePressure = _ddk.CreateDouble(-100, 700, 1);
                    break;
            }

            PressureValue = _masterDevice.CreateProperty("Pressure", Resources.HelpStrings.Pressure, typePressure);
            PressureValue.DataType.Unit = _configuration.PressureUnit;
            PressureValue.Writeable = false;
            PressureValue.ImmediateNotReady = true;
            PressureValue.Update(typePressure.Minimum);

            // Recognised units get a lower-limit range starting at 0. For any other unit
            // typePressure still holds the reading's -100 to 1000 type, so PressureLowerLimit
            // shares that type object.
            switch (_configuration.PressureUnit)
            {
                case "psi":
                    typePressure = _ddk.CreateDouble(0, 100, 1);
                    break;

                case "bar":
                    typePressure = _ddk.CreateDouble(0, 7, 2);
                    break;

                case "kPa":
                    typePressure = _ddk.CreateDouble(0, 700, 1);
                    break;
            }

            PressureLowerLimit = _masterDevice.CreateProperty("PressureLowerLimit", Resources.HelpStrings.PressureLowerLimit, typePressure);
            PressureLowerLimit.DataType.Unit = _configuration.PressureUnit;
            // The lower limit starts at 0, which lies inside every range chosen above.
            PressureLowerLimit.Update(0);

            // Pressure control uses the on/off enum type and starts at its minimum.
            var typeExt = _ddk.CreateEnumInt<DriverEnabled>();
            PressureControl = _masterDevice.CreateProperty("PressureControl", Resources.HelpStrings.PressureControl, typeExt);
            PressureControl.Update(typeExt.Minimum);
        }

        public IIntProperty TemperatureMaximumLimit { get; private set; }

        /// <summary>
        /// Forwards subscriptions to the property's OnSetProperty, so handlers run when the data
        /// system sets the value. Like every accessor of this kind, it needs the property to exist,
        /// which the constructor ensures.
        /// </summary>
        public event SetPropertyEventHandler TemperatureMaximumLimitChanged
        {
            add { TemperatureMaximumLimit.OnSetProperty += value; }
            remove { TemperatureMaximumLimit.OnSetProperty -= value; }
        }

        public IIntProperty ScTemperatureNominal { get; private set; }
        public event SetPropertyEventHandler ScTemperatureNominalChanged
        {
            add { ScTemperatureNominal.OnSetProperty += value; }
            remove { ScTemperatureNominal.OnSetProperty -= value; }
        }

        public IDoubleProperty ScTemperatureValue { get; private set; }

        public IIntProperty DtTemperatureNominal { get; private set; }
        public event SetPropertyEventHandler DtTemperatureNominalChanged
        {
            add { DtTemperatureNominal.OnSetProperty += value; }
            remove { DtTemperatureNominal.OnSetProperty -= value; }
        }

        public IDoubleProperty DtTemperatureValue { get; private set; }

        public IIntProperty OcTemperatureNominal { get; private set; }
        public event SetPropertyEventHandler OcTemperatureNominalChanged
        {
            add { OcTemperatureNominal.OnSetProperty += value; }
            remove { OcTemperatureNominal.OnSetProperty -= value; }
        }

        public IDoubleProperty OcTemperatureValue { get; private set; }

        public IIntProperty EtTemperatureNominal { get; private set; }
        /// <summary>
        /// On Elsd1400, EtTemperatureNominal is never created, so add and remove do nothing there
        /// instead of dereferencing null.
        /// </summary>
        public event SetPropertyEventHandler EtTemperatureNominalChanged
        {
            add
            {
                if (IsNotOneThousandThreeUndredDevice())
                {
                    EtTemperatureNominal.OnSetProperty += value;
                }
            }
            remove
            {
                if (IsNotOneThousandThreeUndredDevice())
                {
                    EtTemperatureNominal.OnSetProperty -= value;
                }
            }
        }

        public IDoubleProperty EtTemperatureValue { get; private set; }

        /// <summary>
        /// The standard ModelNo property created at the end of CreateBasicProperties.
        /// </summary>
        public IStringProperty DetectorType { get; private set; }

        // laserNumber
        public IDoubleProperty LaserNumber { get; private set; }

        // Laser POT
        public IIntProperty LaserPOT { get; private set; }
        /// <summary>
        /// Forwards to LaserPOT's OnSetProperty in the same way as the other set events.
        /// </summary>
        public event SetPropertyEventHandler LaserPOTChanged
        {
            add { LaserPOT.OnSetProperty += value; }
            remove { LaserPOT.OnSetProperty -= value; }
        }

        // laser number change
        public IDoubleProperty LaserNumberChange { get; private set; }
        /// <summary>
        /// Reports writes to the writable LaserNumberChange, not to the read-only LaserNumber.
        /// </summary>
        public event SetPropertyEventHandler LaserNumberChangeChanged
        {
            add { LaserNumberChange.OnSetProperty += value; }
            remove { LaserNumberChange.OnSetProperty -= value; }
        }

        // Autozero
        public IDoubleProperty AutozeroSignal { get; private set; }

        // Calibration
        public IIntProperty Calibration { get; private set; }
        public event SetPropertyEventHandler CalibrationChanged
        {
            add { Calibration.OnSetProperty += value; }
            remove { Calibration.OnSetProperty -= value; }
        }

        // Gain
        public IIntProperty Gain { get; private set; }
        public event SetPropertyEventHandler GainChanged
        {
            add { Gain.OnSetProperty += value; }
            remove { Gain.OnSetProperty -= value; }
        }

        // Beeper
        public IIntProperty Beeper { get; private set; }
        public event SetPropertyEventHandler BeeperChanged
        {
            add { Beeper.OnSetProperty += value; }
            remove { Beeper.OnSetProperty -= value; }
        }

        // Filter
        public IIntProperty Filter { get; private set; }
        public event SetPropertyEventHandler FilterChanged
        {
            add { Filter.OnSetProperty += value; }
            remove { Filter.OnSetProperty -= value; }
        }

        // Scale
        public IIntProperty Scale { get; private set; }
        /// <summary>
        /// Uses the inverted model test: handlers are attached only on Elsd1400, the one model
        /// where CreateBasicProperties leaves Scale writable. On other models, subscribing does
        /// nothing.
        /// </summary>
        public event SetPropertyEventHandler ScaleChanged
        {
            add
            {
                if (!IsNotOneThousandThreeUndredDevice())
                {
                    Scale.OnSetProperty += value;
                }
            }
            remove
            {
                if (!IsNotOneThousandThreeUndredDevice())
                {
                    Scale.OnSetProperty -= value;
                }
            }
        }

        // Error
        public IStringProperty Error { get; set; }

        // Override the errors flag
        public IIntProperty OverrideErrors { get; private set; }
        public event SetPropertyEventHandler OverrideErrorsChanged
        {
            add { OverrideErrors.OnSetProperty += value; }
            remove { OverrideErrors.OnSetProperty -= value; }
        }

        // Override the Ready flag
        public IIntProperty OverrideReady { get; private set; }
        public event SetPropertyEventHandler OverrideReadyChanged
        {
            add { OverrideReady.OnSetProperty += value; }
            remove { OverrideReady.OnSetProperty -= value; }
        }

        // Override the Laser flag
        public IIntProperty OverrideLaser { get; private set; }
        public event SetPropertyEventHandler OverrideLaserChanged
        {
            add { OverrideLaser.OnSetProperty += value; }
            remove { OverrideLaser.OnSetProperty -= value; }
        }

        // Override the Gas flag
        public IIntProperty OverrideGasValve { get; private set; }
        public event SetPropertyEventHandler OverrideGasValveChanged
        {
            add { OverrideGasValve.OnSetProperty += value; }
            remove { OverrideGasValve.OnSetProperty -= value; }
        }

        // OperationMode flag
        public IIntProperty OperationMode { get; private set; }
        /// <summary>
        /// Forwards to OperationMode's OnSetProperty, matching the other set events.
        /// </summary>
        public event SetPropertyEventHandler OnOperationModeChanged
        {
            add { OperationMode.OnSetProperty += value; }
            remove { OperationMode.OnSetProperty -= value; }
        }

        // AnalogOutput
        public IIntProperty AnalogOutput { get; private set; }
        /// <summary>
        /// Raised when AnalogOutput is set, including to 129, the value named RealTimeDetection.
        /// </summary>
        public event SetPropertyEventHandler AnalogOutputNominalChanged
        {
            add { AnalogOutput.OnSetProperty += value; }
            remove { AnalogOutput.OnSetProperty -= value; }
        }

        // FilterType
        public IIntProperty FilterType { get; private set; }
        public event SetPropertyEventHandler FilterTypeChanged
        {
            add { FilterType.OnSetProperty += value; }
            remove { FilterType.OnSetProperty -= value; }
        }

        // Pressure
        public IDoubleProperty PressureValue { get; private set; }

        /// <summary>
        /// Its range depends on the configured pressure unit; see CreatePressureValue.
        /// </summary>
        public IDoubleProperty PressureLowerLimit { get; private set; }
        public event SetPropertyEventHandler PressureLowerLimitChanged
        {
            add { PressureLowerLimit.OnSetProperty += value; }
            remove { PressureLowerLimit.OnSetProperty -= value; }
        }
        public IIntProperty PressureControl { get; private set; }
        public event SetPropertyEventHandler PressureControlChanged
        {
            add { PressureControl.OnSetProperty += value; }
            remove { PressureControl.OnSetProperty -= value; }
        }

        // Signal
        public IDoubleProperty SignalValue { get; private set; }

        // Laser
        public IIntProperty Laser { get; private set; }
        public event SetPropertyEventHandler LaserChanged
        {
            add { Laser.OnSetProperty += value; }
            remove { Laser.OnSetProperty -= value; }
        }
        /// <summary>
        /// Attaches to the preflight stage of setting Laser rather than to the set itself.
        /// LaserChanged covers the actual set.
        /// </summary>
        public event SetPropertyEventHandler LaserPreflightSetProperty
        {
            add { Laser.OnPreflightSetProperty += value; }
            remove { Laser.OnPreflightSetProperty -= value; }
        }
        /// <summary>
        /// Preflight counterpart for GasValve. GasValveChange is another property sharing the same
        /// type, whose writes are reported by GasValveChangeChanged.
        /// </summary>
        public event SetPropertyEventHandler GasPreflightSetProperty
        {
            add { GasValve.OnPreflightSetProperty += value; }
            remove { GasValve.OnPreflightSetProperty -= value; }
        }

        // Gas
        public IIntProperty GasValve { get; private set; }

        public event SetPropertyEventHandler GasValveChanged
        {
            add { GasValve.OnSetProperty += value; }
            remove { GasValve.OnSetProperty -= value; }
        }

        // dummy P2 to detect GasValve changes in preflight
        public IIntProperty GasValveChange { get; private set; }

        /// <summary>
        /// Raised by writes to the Service-level GasValveChange property.
        /// </summary>
        public event SetPropertyEventHandler GasValveChangeChanged
        {
            add { GasValveChange.OnSetProperty += value; }
            remove { GasValveChange.OnSetProperty -= value; }
        }

        // Firmware
        public IStringProperty Firmware { get; private set; }

        // SerialNumber
        public IStringProperty SerialNumber { get; private set; }

        /// <summary>
        /// Returns the master device created in Initialise. Its value changes if Initialise runs
        /// again.
        /// </summary>
        public IDevice Device
        {
            get { return _masterDevice; }
        }

        public IChannel SignalChannel { get; private set; }

        public IChannel PressureChannel { get; private set; }

        public IChannel OcTemperatureChannel { get; private set; }

        public IChannel ScTemperatureChannel { get; private set; }

        /// <summary>
        /// Null on Elsd1400, because CreateChannels skips the Et channel for that model.
        /// </summary>
        public IChannel EtTemperatureChannel { get; private set; }

        public IChannel DtTemperatureChannel { get; private set; }

        /// <summary>
        /// Subscribes to the channel's acquisition-on command. The ...OnPreflightCommand events
        /// attach to that same command's preflight stage instead.
        /// </summary>
        public event CommandEventHandler SignalChannelAcqOn
        {
            add { SignalChannel.AcquisitionOnCommand.OnCommand += value; }
            remove { SignalChannel.AcquisitionOnCommand.OnCommand -= value; }
        }

        public event CommandEventHandler SignalChannelOnPreflightCommand
        {
            add { SignalChannel.AcquisitionOnCommand.OnPreflightCommand += value; }
            remove { SignalChannel.AcquisitionOnCommand.OnPreflightCommand -= value; }
        }

        /// <summary>
        /// Guarded like the other Et members, because the channel does not exist on Elsd1400.
        /// </summary>
        public event CommandEventHandler EtTempChannelOnPreflightCommand
        {
            add { if (IsNotOneThousandThreeUndredDevice()) EtTemperatureChannel.AcquisitionOnCommand.OnPreflightCommand += value; }
            remove { if (IsNotOneThousandThreeUndredDevice()) EtTemperatureChannel.AcquisitionOnCommand.OnPreflightCommand -= value; }
        }

        public event CommandEventHandler DtTempChannelOnPreflightCommand
        {
            add { DtTemperatureChannel.AcquisitionOnCommand.OnPreflightCommand += value; }
            remove { DtTemperatureChannel.AcquisitionOnCommand.OnPreflightCommand -= value; }
        }

        public event CommandEventHandler OcTempChannelOnPreflightCommand
        {
            add { OcTemperatureChannel.AcquisitionOnCommand.OnPreflightCommand += value; }
            remove { OcTemperatureChannel.AcquisitionOnCommand.OnPreflightCommand -= value; }
        }

        public event CommandEventHandler ScTempChannelOnPreflightCommand
        {
            add { ScTemperatureChannel.AcquisitionOnCommand.OnPreflightCommand += value; }
            remove { ScTemperatureChannel.AcquisitionOnCommand.OnPreflightCommand -= value; }
        }

        public event CommandEventHandler PressureChannelOnPreflightCommand
        {
            add { PressureChannel.AcquisitionOnCommand.OnPreflightCommand += value; }
            remove { PressureChannel.AcquisitionOnCommand.OnPreflightCommand -= value; }
        }

        /// <summary>
        /// OnDataFinished is raised by the channel itself, not by its acquisition command. On
        /// Elsd1400 this Et variant does nothing.
        /// </summary>
        public event DataFinishedEventHandler EtTempChannelDataFinished
        {
            add { if (IsNotOneThousandThreeUndredDevice()) EtTemperatureChannel.OnDataFinished += value; }
            remove { if (IsNotOneThousandThreeUndredDevice()) EtTemperatureChannel.OnDataFinished -= value; }
        }

        public event DataFinishedEventHandler DtTempChannelDataFinished
        {
            add { DtTemperatureChannel.OnDataFinished += value; }
            remove { DtTemperatureChannel.OnDataFinished -= value; }
        }

        public event DataFinishedEventHandler ScTempChannelDataFinished
        {
            add { ScTemperatureChannel.OnDataFinished += value; }
            remove { ScTemperatureChannel.OnDataFinished -= value; }
        }

        public event DataFinishedEventHandler OcTempChannelDataFinished
        {
            add { OcTemperatureChannel.OnDataFinished += value; }
            remove { OcTemperatureChannel.OnDataFinished -= value; }
        }

        public event DataFinishedEventHandler PressureChannelDataFinished
        {
            add { PressureChannel.OnDataFinished += value; }
            remove { PressureChannel.OnDataFinished -= value; }
        }

        public event DataFinishedEventHandler SignalChannelDataFinished
        {
            add { SignalChannel.OnDataFinished += value; }
            remove { SignalChannel.OnDataFinished -= value; }
        }

        /// <summary>
        /// Same model guard as the other Et channel events. On Elsd1400 subscriptions are dropped
        /// silently.
        /// </summary>
        public event CommandEventHandler EtTempChannelAcqOn
        {
            add
            {
                if (IsNotOneThousandThreeUndredDevice())
                {
                    EtTemperatureChannel.AcquisitionOnCommand.OnCommand += value;
                }
            }
            remove
            {
                if (IsNotOneThousandThreeUndredDevice())
                {
                    EtTemperatureChannel.AcquisitionOnCommand.OnCommand -= value;
                }
            }
        }

        public event CommandEventHandler DtTempChannelAcqOn
        {
            add { DtTemperatureChannel.AcquisitionOnCommand.OnCommand += value; }
            remove { DtTemperatureChannel.AcquisitionOnCommand.OnCommand -= value; }
        }

        public event CommandEventHandler ScTempChannelAcqOn
        {
            add { ScTemperatureChannel.AcquisitionOnCommand.OnCommand += value; }
            remove { ScTemperatureChannel.AcquisitionOnCommand.OnCommand -= value; }
        }

        public event CommandEventHandler OcTempChannelAcqOn
        {
            add { OcTemperatureChannel.AcquisitionOnCommand.OnCommand += value; }
            remove { OcTemperatureChannel.AcquisitionOnCommand.OnCommand -= value; }
        }

        public event CommandEventHandler PressureChannelAcqOn
        {
            add { PressureChannel.AcquisitionOnCommand.OnCommand += value; }
            remove { PressureChannel.AcquisitionOnCommand.OnCommand -= value; }
        }

        /// <summary>
        /// Standard Ready property, set to read-only in CreateReadyProperty, so only driver code
        /// updates it.
        /// </summary>
        public IIntProperty Ready { get; private set; }

        /// <summary>
        /// Holds the configured driver mode as an integer. It is written once, in
        /// CreateDemoProperty.
        /// </summary>
        public IIntProperty DriverMode { get; private set; }

        public ICommand AutoZeroCommand { get; private set; }
        /// <summary>
        /// Forwards to the Autozero command, which has ImmediateNotReady set.
        /// </summary>
        public event CommandEventHandler OnAutoZeroCommand
        {
            add { AutoZeroCommand.OnCommand += value; }
            remove { AutoZeroCommand.OnCommand -= value; }
        }

        public ICommand ClearErrorsCommand { get; private set; }
        public event CommandEventHandler OnClearErrorsCommand
        {
            add { ClearErrorsCommand.OnCommand += value; }
            remove { ClearErrorsCommand.OnCommand -= value; }
        }

        // Close COM Port
        public event CommandEventHandler OnCloseCOMPortCommand
        {
            // CloseCOMPortCommand is created in CreateCommandsForDebugging with no handler, so
            // this subscription is the only way it acts.
            add { CloseCOMPortCommand.OnCommand += value; }
            remove { CloseCOMPortCommand.OnCommand -= value; }
        }
        // SetAnError
        public ICommand SetAnErrorCommand { get; private set; }
        /// <summary>
        /// SetAnError also has no handler of its own; subscribers decide what the simulated error
        /// does.
        /// </summary>
        public event CommandEventHandler OnSetAnErrorCommand
        {
            add { SetAnErrorCommand.OnCommand += value; }
            remove { SetAnErrorCommand.OnCommand -= value; }
        }

        public ICommand CloseCOMPortCommand { get; private set; }

        /// <summary>
        /// Starts the dump at the master device. The caller owns the writer; this method neither
        /// flushes nor closes it.
        /// </summary>
        public void WriteToErrorStream(StreamWriter output)
        {
            WriteToErrorStream(output, _masterDevice);
        }

        /// <summary>
        /// Writes the current symbol, then recurses into each child in order, giving a depth-first,
        /// parent-before-children listing of everything under the start symbol.
        /// </summary>
        private static void WriteToErrorStream(StreamWriter output, ISymbol currentSymbol)
        {
            string name = currentSymbol.FullPath();
            string type = currentSymbol.Type.ToString();
            string value = "";

            // Numeric values are formatted with the invariant culture, so decimals always use "."
            // whatever the machine's locale. An int or double property with no value writes the
            // text "null". Example: a double property holding 12.5 writes its path, its type name
            // and 12.5 separated by tabs.
            if (currentSymbol is IIntProperty)
            {
                IIntProperty intProp = (IIntProperty)currentSymbol;
                value = intProp.Value.HasValue ? intProp.Value.Value.ToString(CultureInfo.InvariantCulture) : "null";
            }
            else if (currentSymbol is IDoubleProperty)
            {
                IDoubleProperty doubleProp = (IDoubleProperty)currentSymbol;
                value = doubleProp.Value.HasValue ? doubleProp.Value.Value.ToString(CultureInfo.InvariantCulture) : "null";
            }
            else if (currentSymbol is IStringProperty)
            {
                // A null string writes "null", while an empty string writes nothing in the value
                // column.
                value = ((IStringProperty)currentSymbol).Value ?? "null";
            }

            // Symbols that are not int, double or string properties (devices, structs, commands
            // and so on) get an empty value column. The fields are tab-separated even though the
            // variable is named csvValue.
            var csvValue = string.Format("{0}\t{1}\t{2}", name, type, value);
            output.WriteLine(csvValue);

            // Recursion has no depth limit; it follows the Children collections of the tree.
            foreach (ISymbol child in currentSymbol.Children)
            {
                WriteToErrorStream(output, child);
            }
        }
    }
}
