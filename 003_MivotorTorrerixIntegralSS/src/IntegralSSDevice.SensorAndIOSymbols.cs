/*
 * Builds the device's symbol tree for liquid sensors, mixer and DC voltage control, panel lights,
 * pressure and temperature readings, OPC mirror symbols, calibration sub-devices and IO board
 * channels. Each symbol method creates DDK value types through m_DDK, hangs structs and properties
 * off m_CmDevice, sets an audit level and an initial value with Update, and attaches set and
 * preflight handlers only to the writable members. Most groups depend on enable flags or
 * Driver.Cfg lookups, so a disabled group leaves its fields or array slots unassigned by this
 * code. The calibration and IO methods turn configuration keys into sub-device names with
 * Driver.Cfg.SubDeviceName and hand them to helper objects that build their own symbols.
 */
namespace Mivotor.Torrerix.IntegralSS
{
    #region Using directives

    using Mivotor.Torrerix.Symbols;
    using Mivotor.Torrerix.DDK;

    #endregion // Using directives

    internal partial class IntegralSSDevice
    {
        /// <summary>
        /// Create the symbols for liquid level sensor
        /// </summary>
        private void CreateLiquitLevelSensorSymbols()
        {
            ////--------------------LiquidLevelSensors status LiquidLevelSensor--------------
            ITypeInt liquidLevelSensorType = m_DDK.CreateInt(0, 1);
            // The type is an int limited to 0..1 with named values, so the sensor symbols accept
            // and show only NoLiquid (0) or HasLiquid (1); one type object is shared by all four
            // sensor properties.
            liquidLevelSensorType.AddNamedValue("NoLiquid", 0);
            liquidLevelSensorType.AddNamedValue("HasLiquid", 1);
            string strLiquidLevelSensorHelp;
            // Each sensor is created only when its own enable flag is set; a disabled sensor
            // leaves its m_LiquidLevelSensorNProperty field unassigned by this method, so code
            // reading these fields has to check the same flag or the field first.
            if (LiquidLevelSensor1Enabled)
            {
                // The help resource is used as a format string that receives the sensor number, so
                // sensor 1 gets the shared text with 1 filled in, sensor 2 with 2, and so on.
                strLiquidLevelSensorHelp = string.Format(Properties.Resources.HID_LiquidSensor, 1);
                m_LiquidLevelSensor1Property = m_CmDevice.CreateProperty("LiquidLevelSensor_1", strLiquidLevelSensorHelp, liquidLevelSensorType);
                // AuditLevel.Hardware is used for every hardware symbol in this file, while the
                // OPC mirror symbols further down use AuditLevel.Both.
                m_LiquidLevelSensor1Property.AuditLevel = AuditLevel.Hardware;
                // Update(0) gives the new symbol NoLiquid as its starting value.
                m_LiquidLevelSensor1Property.Update(0);
            }
            if (LiquidLevelSensor2Enabled)
            {
                strLiquidLevelSensorHelp = string.Format(Properties.Resources.HID_LiquidSensor, 2);
                m_LiquidLevelSensor2Property = m_CmDevice.CreateProperty("LiquidLevelSensor_2", strLiquidLevelSensorHelp, liquidLevelSensorType);
                m_LiquidLevelSensor2Property.AuditLevel = AuditLevel.Hardware;
                m_LiquidLevelSensor2Property.Update(0);
            }
            if (LiquidLevelSensor3Enabled)
            {
                strLiquidLevelSensorHelp = string.Format(Properties.Resources.HID_LiquidSensor, 3);
                m_LiquidLevelSensor3Property = m_CmDevice.CreateProperty("LiquidLevelSensor_3", strLiquidLevelSensorHelp, liquidLevelSensorType);
                m_LiquidLevelSensor3Property.AuditLevel = AuditLevel.Hardware;
                m_LiquidLevelSensor3Property.Update(0);
            }
            if (LiquidLevelSensor4Enabled)
            {
                strLiquidLevelSensorHelp = string.Format(Properties.Resources.HID_LiquidSensor, 4);
                m_LiquidLevelSensor4Property = m_CmDevice.CreateProperty("LiquidLevelSensor_4", strLiquidLevelSensorHelp, liquidLevelSensorType);
                m_LiquidLevelSensor4Property.AuditLevel = AuditLevel.Hardware;
                m_LiquidLevelSensor4Property.Update(0);
            }
            ////-----------------------------------------------------------------------------
        }

        /// <summary>
        /// Creates MixerMotor symbols
        /// </summary>
        private void CreateMixerMotorSymbols()
        {
            //use the ON-OFF type for Status
            ITypeInt onOffIntType = m_DDK.CreateInt(0, 1);
            // Shared by the Mode property of both structs built below, which limits Mode to Off
            // (0) or On (1).
            onOffIntType.AddNamedValue("Off", 0);
            onOffIntType.AddNamedValue("On", 1);

            //define a double type for voltage
            ITypeDouble doubleType = m_DDK.CreateDouble(0.0, m_MaxDCVolt, 2);
            doubleType.Unit = "V";
            //define an int for Speed
            ITypeInt Speed = m_DDK.CreateInt(0, 100);
            Speed.Unit = "%";
            // Both structs are optional and created independently; either, both or neither may
            // exist after this method.
            if(Mixermotor1Enabled)
            {
                //first mixer motor structure
                m_MixerMotor1_Struct = m_CmDevice.CreateStruct("MixerMotor", Properties.Resources.HID_MixerMotorDevice);

                //Mode
                m_MixerMotor1ModeProperty = m_MixerMotor1_Struct.CreateProperty("Mode", Properties.Resources.HID_MixerMotorMode, onOffIntType);
                m_MixerMotor1ModeProperty.AuditLevel = AuditLevel.Hardware;
                m_MixerMotor1ModeProperty.Update(0);
                // Mode and Speed of this struct, and Mode and Voltage of the second struct, all
                // route to the same two handlers, so a change to OnSetPropertyMixerMotor or
                // OnPreflightSetPropertyMixerMotor affects all four writable members.
                m_MixerMotor1ModeProperty.OnSetProperty += OnSetPropertyMixerMotor;
                m_MixerMotor1ModeProperty.OnPreflightSetProperty += OnPreflightSetPropertyMixerMotor;

                //Speed
                m_MixerMotor1NominalProperty = m_MixerMotor1_Struct.CreateProperty("Speed", Properties.Resources.HID_MixerMotorSetSpeed, Speed);
                m_MixerMotor1NominalProperty.AuditLevel = AuditLevel.Hardware;
                m_MixerMotor1NominalProperty.Update(0);
                m_MixerMotor1NominalProperty.OnSetProperty += OnSetPropertyMixerMotor;
                m_MixerMotor1NominalProperty.OnPreflightSetProperty += OnPreflightSetPropertyMixerMotor;

                //ActualSpeed
                m_MixerMotor1ValueProperty = m_MixerMotor1_Struct.CreateProperty("ActualSpeed", Properties.Resources.HID_MixerMotorGetSpeed, Speed);
                m_MixerMotor1ValueProperty.AuditLevel = AuditLevel.Hardware;
                m_MixerMotor1ValueProperty.Update(0);

                // Reading the struct as a whole returns the measured ActualSpeed, while writing it
                // sets the Speed set point, so default get and default set point at different
                // members.
                m_MixerMotor1_Struct.DefaultGetProperty = m_MixerMotor1ValueProperty;
                m_MixerMotor1_Struct.DefaultSetProperty = m_MixerMotor1NominalProperty;
            }
            // The second struct reuses the mixer motor fields and handlers but is published as
            // DCVoltageControl, with a Voltage set point of the double type in place of a speed.
            if (Mixermotor2Enabled)
            {
                //second mixer motor structure
                m_MixerMotor2_Struct = m_CmDevice.CreateStruct("DCVoltageControl", Properties.Resources.HID_DCVoltageDevice);
                //Mode
                m_MixerMotor2ModeProperty = m_MixerMotor2_Struct.CreateProperty("Mode", Properties.Resources.HID_DCVoltageMode, onOffIntType);
                m_MixerMotor2ModeProperty.AuditLevel = AuditLevel.Hardware;
                m_MixerMotor2ModeProperty.Update(0);
                m_MixerMotor2ModeProperty.OnSetProperty += OnSetPropertyMixerMotor;
                m_MixerMotor2ModeProperty.OnPreflightSetProperty += OnPreflightSetPropertyMixerMotor;

                //Voltage
                m_MixerMotor2NominalProperty = m_MixerMotor2_Struct.CreateProperty("Voltage", Properties.Resources.HID_DCVoltageSetVolt, doubleType);
                m_MixerMotor2NominalProperty.AuditLevel = AuditLevel.Hardware;
                // Update is given 0.0 rather than 0 to match the double type of this property.
                m_MixerMotor2NominalProperty.Update(0.0);
                m_MixerMotor2NominalProperty.OnSetProperty += OnSetPropertyMixerMotor;
                m_MixerMotor2NominalProperty.OnPreflightSetProperty += OnPreflightSetPropertyMixerMotor;

                // There is no separate measured-voltage member, so both default get and default
                // set point at the Voltage set point.
                m_MixerMotor2_Struct.DefaultGetProperty = m_MixerMotor2NominalProperty;
                m_MixerMotor2_Struct.DefaultSetProperty = m_MixerMotor2NominalProperty;
            }
        }

        /// <summary>
        /// Create the symbols for LED Status
        /// </summary>
        private void CreateLEDStatusSymbols()
        {
            // Mode type for the panel lights: Off (0), On (1) or Flashing (2); this one instance
            // is shared by every Mode property below.
            ITypeInt intType = m_DDK.CreateInt(0, 2);
            intType.AddNamedValue("Off", 0);
            intType.AddNamedValue("On", 1);
            intType.AddNamedValue("Flashing", 2);

            // The Status member only has Off and On, so it cannot show Flashing; only the Mode
            // value carries the flashing choice.
            ITypeInt lltType = m_DDK.CreateInt(0, 1);
            lltType.AddNamedValue("Off", 0);
            lltType.AddNamedValue("On", 1);

            // Unlike the sensors and motors, the six panel lights are created with no enable
            // check.
            string helpString = string.Format(Properties.Resources.HID_PanelLight, 1);
            m_PanelLight1_Struct = m_CmDevice.CreateStruct("PanelLight_1", helpString);

            //----------------------------- LED 1 property part ----------------
            m_LED1StatusProperty = m_PanelLight1_Struct.CreateProperty("Mode", Properties.Resources.HID_LEDControl, intType);
            m_LED1StatusProperty.AuditLevel = AuditLevel.Hardware;
            m_LED1StatusProperty.Update(0);
            // All six Mode properties share OnSetPropertyLEDStatus and
            // OnPreflightSetPropertyLEDStatus, and the Status members get no handlers.
            m_LED1StatusProperty.OnSetProperty += OnSetPropertyLEDStatus;
            m_LED1StatusProperty.OnPreflightSetProperty += OnPreflightSetPropertyLEDStatus;
            //---------------------------------------------------------------

            //----------------------------- LED 1 Position -------------------
            m_LED1PositionProperty = m_PanelLight1_Struct.CreateProperty("Status", Properties.Resources.HID_LEDStatus, lltType);
            m_LED1PositionProperty.AuditLevel = AuditLevel.Hardware;
            m_LED1PositionProperty.Update(0);
            //----------------------------------------------------------------

            m_PanelLight1_Struct.DefaultGetProperty = m_LED1PositionProperty;
            // With DefaultGetProperty on Status and DefaultSetProperty on Mode, reading
            // PanelLight_1 returns the Status value while writing it sets Mode.
            m_PanelLight1_Struct.DefaultSetProperty = m_LED1StatusProperty;

            // Lights 2 to 6 repeat the same pattern and differ only in the number used for the
            // help text and symbol name and in the fields they fill.
            helpString = string.Format(Properties.Resources.HID_PanelLight, 2);
            m_PanelLight2_Struct = m_CmDevice.CreateStruct("PanelLight_2", helpString);

            //----------------------------- LED 2 property part ----------------
            m_LED2StatusProperty = m_PanelLight2_Struct.CreateProperty("Mode", Properties.Resources.HID_LEDControl, intType);
            m_LED2StatusProperty.AuditLevel = AuditLevel.Hardware;
            m_LED2StatusProperty.Update(0);
            m_LED2StatusProperty.OnSetProperty += OnSetPropertyLEDStatus;
            m_LED2StatusProperty.OnPreflightSetProperty += OnPreflightSetPropertyLEDStatus;
            //---------------------------------------------------------------

            //----------------------------- LED 2 Position ---------------------
            m_LED2PositionProperty = m_PanelLight2_Struct.CreateProperty("Status", Properties.Resources.HID_LEDStatus, lltType);
            m_LED2PositionProperty.AuditLevel = AuditLevel.Hardware;
            m_LED2PositionProperty.Update(0);
            //----------------------------------------------------------------

            m_PanelLight2_Struct.DefaultGetProperty = m_LED2PositionProperty;
            m_PanelLight2_Struct.DefaultSetProperty = m_LED2StatusProperty;

            // The help string variable is reused for each light, and each call overwrites it
            // before the struct is created.
            helpString = string.Format(Properties.Resources.HID_PanelLight, 3);
            m_PanelLight3_Struct = m_CmDevice.CreateStruct("PanelLight_3", helpString);
            //----------------------------- LED 3 property part ----------------
            m_LED3StatusProperty = m_PanelLight3_Struct.CreateProperty("Mode", Properties.Resources.HID_LEDControl, intType);
            m_LED3StatusProperty.AuditLevel = AuditLevel.Hardware;
            m_LED3StatusProperty.Update(0);
            m_LED3StatusProperty.OnSetProperty += OnSetPropertyLEDStatus;
            m_LED3StatusProperty.OnPreflightSetProperty += OnPreflightSetPropertyLEDStatus;
            //---------------------------------------------------------------

            //----------------------------- LED 3 Position ---------------------
            m_LED3PositionProperty = m_PanelLight3_Struct.CreateProperty("Status", Properties.Resources.HID_LEDStatus, lltType);
            m_LED3PositionProperty.AuditLevel = AuditLevel.Hardware;
            m_LED3PositionProperty.Update(0);
            //----------------------------------------------------------------

            m_PanelLight3_Struct.DefaultGetProperty = m_LED3PositionProperty;
            m_PanelLight3_Struct.DefaultSetProperty = m_LED3StatusProperty;

            helpString = string.Format(Properties.Resources.HID_PanelLight, 4);
            m_PanelLight4_Struct = m_CmDevice.CreateStruct("PanelLight_4", helpString);
            //----------------------------- LED 4 property part ----------------
            m_LED4StatusProperty = m_PanelLight4_Struct.CreateProperty("Mode", Properties.Resources.HID_LEDControl, intType);
            m_LED4StatusProperty.AuditLevel = AuditLevel.Hardware;
            m_LED4StatusProperty.Update(0);
            m_LED4StatusProperty.OnSetProperty += OnSetPropertyLEDStatus;
            m_LED4StatusProperty.OnPreflightSetProperty += OnPreflightSetPropertyLEDStatus;
            //---------------------------------------------------------------

            //----------------------------- LED 4 Position ---------------------
            m_LED4PositionProperty = m_PanelLight4_Struct.CreateProperty("Status", Properties.Resources.HID_LEDStatus, lltType);
            m_LED4PositionProperty.AuditLevel = AuditLevel.Hardware;
            m_LED4PositionProperty.Update(0);
            //----------------------------------------------------------------

            m_PanelLight4_Struct.DefaultGetProperty = m_LED4PositionProperty;
            m_PanelLight4_Struct.DefaultSetProperty = m_LED4StatusProperty;

            helpString = string.Format(Properties.Resources.HID_PanelLight, 5);
            m_PanelLight5_Struct = m_CmDevice.CreateStruct("PanelLight_5", helpString);
            //----------------------------- LED 5 property part ----------------
            m_LED5StatusProperty = m_PanelLight5_Struct.CreateProperty("Mode", Properties.Resources.HID_LEDControl, intType);
            m_LED5StatusProperty.AuditLevel = AuditLevel.Hardware;
            m_LED5StatusProperty.Update(0);
            m_LED5StatusProperty.OnSetProperty += OnSetPropertyLEDStatus;
            m_LED5StatusProperty.OnPreflightSetProperty += OnPreflightSetPropertyLEDStatus;
            //---------------------------------------------------------------

            //----------------------------- LED 5 Position ---------------------
            m_LED5PositionProperty = m_PanelLight5_Struct.CreateProperty("Status", Properties.Resources.HID_LEDStatus, lltType);
            m_LED5PositionProperty.AuditLevel = AuditLevel.Hardware;
            m_LED5PositionProperty.Update(0);
            //----------------------------------------------------------------

            m_PanelLight5_Struct.DefaultGetProperty = m_LED5PositionProperty;
            m_PanelLight5_Struct.DefaultSetProperty = m_LED5StatusProperty;

            // Light 6 is the last one; the OPC section below creates six matching
            // SS_OPC_PanelLight symbols numbered 1 to 6.
            helpString = string.Format(Properties.Resources.HID_PanelLight, 6);
            m_PanelLight6_Struct = m_CmDevice.CreateStruct("PanelLight_6", helpString);
            //----------------------------- LED 6 property part ----------------
            m_LED6StatusProperty = m_PanelLight6_Struct.CreateProperty("Mode", Properties.Resources.HID_LEDControl, intType);
            m_LED6StatusProperty.AuditLevel = AuditLevel.Hardware;
            m_LED6StatusProperty.Update(0);
            m_LED6StatusProperty.OnSetProperty += OnSetPropertyLEDStatus;
            m_LED6StatusProperty.OnPreflightSetProperty += OnPreflightSetPropertyLEDStatus;
            //---------------------------------------------------------------

            //----------------------------- LED 6 Position ---------------------
            m_LED6PositionProperty = m_PanelLight6_Struct.CreateProperty("Status", Properties.Resources.HID_LEDStatus, lltType);
            m_LED6PositionProperty.AuditLevel = AuditLevel.Hardware;
            m_LED6PositionProperty.Update(0);
            //----------------------------------------------------------------

            m_PanelLight6_Struct.DefaultGetProperty = m_LED6PositionProperty;
            m_PanelLight6_Struct.DefaultSetProperty = m_LED6StatusProperty;
        }

        /// <summary>
        /// Create the symbols for PressureTransducer's status
        /// </summary>
        private void CreatePresTransducerSymbols()
        {
            // The whole PressureTransducer struct depends on PresTransducerEnabled, the same flag
            // that gates its calibration sub-device in CreateCalibrationSymbols.
            if(PresTransducerEnabled)
            {
                m_Transducer_Struct = m_CmDevice.CreateStruct("PressureTransducer", Properties.Resources.HID_PressureTransducer);
                // Measured pressure runs from 0.0 to 5000.0 psi with 1 decimal place.
                ITypeDouble doubleType = m_DDK.CreateDouble(0.0, 5000.0, 1);
                doubleType.Unit = "psi";
                m_PresTransducerProperty = m_Transducer_Struct.CreateProperty("MeasuredPressure", Properties.Resources.HID_MeasuredPressureTransducer, doubleType);
                m_PresTransducerProperty.AuditLevel = AuditLevel.Hardware;
                m_PresTransducerProperty.Update(0.0);
                // Only a default get is assigned and no set handlers are attached, so the struct
                // exposes a reading and nothing to write.
                m_Transducer_Struct.DefaultGetProperty = m_PresTransducerProperty;
            }
        }

        /// <summary>
        /// Create the symbols for DDK for RTDs
        /// </summary>
        private void CreateRTDSymbols()
        {
            // Each RTD builds its own 0.0..100.0 °C type with 1 decimal place instead of sharing
            // one object, so both carry the same range.
            if (RTD1Enabled)
            {
                ITypeDouble temperatureType = m_DDK.CreateDouble(0.0, 100.0, 1);
                temperatureType.Unit = "°C";
                // The first RTD is published as AmbientRTD and the second as EnclosureRTD;
                // RTD1Enabled and RTD2Enabled also gate the calibration keys dx800_cal_12 and
                // dx800_cal_13.
                m_RTD1_Struct = m_CmDevice.CreateStruct("AmbientRTD", Properties.Resources.HID_AmbientTemperature);
                m_RTD1TemperatureProperty = m_RTD1_Struct.CreateProperty("Temperature", Properties.Resources.HID_Temperature, temperatureType);
                m_RTD1TemperatureProperty.AuditLevel = AuditLevel.Hardware;
                m_RTD1TemperatureProperty.Update(0.0);
                m_RTD1_Struct.DefaultGetProperty = m_RTD1TemperatureProperty;
            }
            if (RTD2Enabled)
            {
                m_RTD2_Struct = m_CmDevice.CreateStruct("EnclosureRTD", Properties.Resources.HID_EnclosureTemperature);
                ITypeDouble temperatureType = m_DDK.CreateDouble(0.0, 100.0, 1);
                temperatureType.Unit = "°C";
                m_RTD2TemperatureProperty = m_RTD2_Struct.CreateProperty("Temperature", Properties.Resources.HID_Temperature, temperatureType);
                m_RTD2TemperatureProperty.AuditLevel = AuditLevel.Hardware;
                m_RTD2TemperatureProperty.Update(0.0);
                m_RTD2_Struct.DefaultGetProperty = m_RTD2TemperatureProperty;
            }
        }

        /// <summary>
        /// Create the symbols for OPC
        /// </summary>
        private void CreateOPCStuffSymbols()
        {
            // Off/On type shared by the six OPC lamp mirror symbols.
            ITypeInt LEDStatusType = m_DDK.CreateInt(0, 1);
            LEDStatusType.AddNamedValue("Off", 0);
            LEDStatusType.AddNamedValue("On", 1);

            IIntProperty prop;
            // Fills m_OPCLEDStatusProperty at indexes 0..5, so that array must have at least six
            // slots; name and help use the 1-based number, e.g. i = 0 gives SS_OPC_PanelLight_1.
            for (int i = 0; i < 6; i++)
            {
                string strTranfer = "SS_OPC_PanelLight_" + (i + 1).ToString();//symbol name
                string strProperty = string.Format(Properties.Resources.HID_LampStatus, i + 1);//help string
                //create the OPC property
                prop = m_CmDevice.CreateProperty(strTranfer, strProperty, LEDStatusType);
                // The OPC symbols use AuditLevel.Both instead of the Hardware level used by the
                // other symbols.
                prop.AuditLevel = AuditLevel.Both;
                prop.Update(0);
                // Only an OnSetProperty handler is attached, with no preflight handler, unlike the
                // panel light Mode properties.
                prop.OnSetProperty += OnSetPropertyOPCLEDStatus;
                m_OPCLEDStatusProperty[i] = prop;
            }
            // The TTL mirror symbols depend on IOBoardEnabled; when it is false
            // m_OPCTTLStateProperty is not filled by this method.
            if (IOBoardEnabled == true)
            {
                // The named values are the digit strings 0 and 1 for the two logic levels.
                ITypeInt TTLStateType = m_DDK.CreateInt(0, 1);
                TTLStateType.AddNamedValue("0", 0);
                TTLStateType.AddNamedValue("1", 1);
                IIntProperty ttlStateProperty;
                // Indexes 0..7 give SS_OPC_TTL_In_1 to SS_OPC_TTL_In_8, so m_OPCTTLStateProperty
                // must have at least eight slots; no set handler is attached to these symbols.
                for (int i = 0; i < 8; i++)
                {
                    string strTranfer = "SS_OPC_TTL_In_" + (i + 1).ToString();//symbol name
                    string strProperty = string.Format(Properties.Resources.HID_OPCTTLState, (i + 1));//help string
                    //create the OPC property
                    ttlStateProperty = m_CmDevice.CreateProperty(strTranfer, strProperty, TTLStateType);
                    ttlStateProperty.AuditLevel = AuditLevel.Both;
                    ttlStateProperty.Update(0);
                    m_OPCTTLStateProperty[i] = ttlStateProperty;
                }
            }
        }

        /// <summary>
        /// Create the calibration symbols of the enabled sub devices
        /// </summary>
        private void CreateCalibrationSymbols()
        {
            // deviceName starts as a configuration key; each enabled branch swaps it for the
            // sub-device name from Driver.Cfg.SubDeviceName, and it is set to the next key before
            // the next check.
            string deviceName = "dx800_cal_1";
            
            ////-----------------------------Loading Pump Calibration-----------------------
            if(LoadPumpEnabled && Driver.Cfg.IsDeviceCalEnabled(deviceName))
            {
                // Both the enable flag and IsDeviceCalEnabled must be true; IsDeviceCalEnabled is
                // asked with the key, and only then is the key replaced by the sub-device name.
                deviceName = Driver.Cfg.SubDeviceName(deviceName);
                // The pump calibration gets its settings through the constructor, while the other
                // calibration classes below are constructed with Driver only and set up by a
                // separate Create call.
                m_LoadingPumpCalib = new PumpCalibration(Driver, DDK, deviceName, Device, PumpType.Loading);
            }
            
            ////-----------------------------Dilution Pump Calibration-----------------------
            deviceName = "dx800_cal_2";
            
            if(DilutionPumpEnabled && Driver.Cfg.IsDeviceCalEnabled(deviceName))
            {
                deviceName = Driver.Cfg.SubDeviceName(deviceName);
                // Same PumpCalibration class as the loading pump, told apart only by the name and
                // PumpType.Dilution.
                m_DilutionPumpCalib = new PumpCalibration(Driver, DDK, deviceName, Device, PumpType.Dilution);
            }

            ////-----------------------------Flow Sensor 1 calibration---------------------
            deviceName = "dx800_cal_3";
            
            if(FlowSensor1Enabled && Driver.Cfg.IsDeviceCalEnabled(deviceName))
            {
                // The last argument of Create selects the sensor: 0 for flow sensor 1 here and 1
                // for flow sensor 2 below.
                m_FlowSensor1Calib = new FlowSensorCalibration(Driver);
                deviceName = Driver.Cfg.SubDeviceName(deviceName);
                m_FlowSensor1Calib.Create(DDK, deviceName, Device, 0);
            }

            ////-----------------------------Flow Sensor 2 calibration----------------------
            deviceName = "dx800_cal_4";
            
            if(FlowSensor2Enabled && Driver.Cfg.IsDeviceCalEnabled(deviceName))
            {
                m_FlowSensor2Calib = new FlowSensorCalibration(Driver);
                deviceName = Driver.Cfg.SubDeviceName(deviceName);
                m_FlowSensor2Calib.Create(DDK, deviceName, Device, 1);
            }

            ////-----------------------------Vessel Heater Calibration---------------------
            deviceName = "dx800_cal_5";
            
            if(VesselHeaterEnabled && Driver.Cfg.IsDeviceCalEnabled(deviceName))
            {
                m_VesselHeaterCalib = new VesselHeaterCalibration(Driver);
                deviceName = Driver.Cfg.SubDeviceName(deviceName);
                m_VesselHeaterCalib.Create(DDK, deviceName, Device);
            }

            ////-----------------------------Vial Cooler Calibration---------------------
            deviceName = "dx800_cal_6";
            
            if(VialCoolerEnabled && Driver.Cfg.IsDeviceCalEnabled(deviceName))
            {
                m_VialCoolerCalib = new VialCoolerCalibration(Driver);
                deviceName = Driver.Cfg.SubDeviceName(deviceName);
                m_VialCoolerCalib.Create(DDK, deviceName, Device);
            }
            
            ////-----------------------------Pressure Transducer Calibration---------------
            deviceName = "dx800_cal_7";
            // Uses the same PresTransducerEnabled flag that controls the PressureTransducer
            // struct.
            if(PresTransducerEnabled && Driver.Cfg.IsDeviceCalEnabled(deviceName))
            {
                m_PressureTransducerCalib = new PressureTransducerCalibration(Driver);
                deviceName = Driver.Cfg.SubDeviceName(deviceName);
                m_PressureTransducerCalib.Create(DDK, deviceName, Device);
            }

            ////-----------------------------User Analog Input Calibration---------------
            m_UserAnalogInputCalib = new UserAnalogInputCalibration[4];
            // The array always gets four slots, but a slot is filled only when both the analog
            // input option and its calibration key are enabled, so users of the array must allow
            // null entries; Create gets the 0-based input index.
            for(int i=0;i!=m_UserAnalogInputCalib.Length;++i)
            {
                deviceName = "dx800_cal_" + (i+8).ToString();//Analog input 1 ~ Analog input 4 corresponds to "dx800_cal_8" ~ "dx800_cal_11"
                if(m_AnalogInputOption[i] ==true && Driver.Cfg.IsDeviceCalEnabled(deviceName))
                {
                    deviceName = Driver.Cfg.SubDeviceName(deviceName);
                    m_UserAnalogInputCalib[i] = new UserAnalogInputCalibration(Driver);
                    m_UserAnalogInputCalib[i].Create(DDK, deviceName, Device, i);
                }
            }


            ////-----------------------------Ambient RTD Calibration-----------------------
            deviceName = "dx800_cal_12";
            // Gated by RTD1Enabled, the same flag that creates the AmbientRTD struct.
            if(RTD1Enabled && Driver.Cfg.IsDeviceCalEnabled(deviceName))
            {
                m_AmbientTemperatureCalib = new AmbientTemperatureCalibration(Driver);
                deviceName = Driver.Cfg.SubDeviceName(deviceName);
                m_AmbientTemperatureCalib.Create(DDK, deviceName, Device);
            }

            ////-----------------------------Enclosure RTD Calibration---------------------
            deviceName = "dx800_cal_13";
            if(RTD2Enabled && Driver.Cfg.IsDeviceCalEnabled(deviceName))
            {
                m_EnclosureTemperatureCalib = new EnclosureTemperatureCalibration(Driver);
                deviceName = Driver.Cfg.SubDeviceName(deviceName);
                m_EnclosureTemperatureCalib.Create(DDK,deviceName, Device);
            }
        }

        /// <summary>
        /// Create the symbol of TTL
        /// </summary>
        private void CreateTTLSymbols()
        {
            // Eight input slots exist only when the IO board is enabled; otherwise m_Input is not
            // assigned by this method.
            if(m_IOBoardEnabled)
            {
                m_Input = new IntegralSPInput[8];
                for(int i = 0;i != m_Input.Length; ++i)
                {
                    string deviceName = "dx800_input_" + (i+1).ToString();
                    // Each input depends on its own dx800_input_N key checked with
                    // IsDeviceEnabled; disabled inputs leave null slots in m_Input.
                    if(Driver.Cfg.IsDeviceEnabled(deviceName))
                    {
                        deviceName = Driver.Cfg.SubDeviceName(deviceName);
                        m_Input[i] = new IntegralSPInput(Driver);
                        // Create receives the 0-based index, e.g. dx800_input_1 is created with 0.
                        m_Input[i].Create(DDK, deviceName, Device, i);
                    }
                }
            }
        }

        /// <summary>
        /// Create the symbol of Relay
        /// </summary>
        private void CreateRelaySymbols()
        {
            if (m_IOBoardEnabled)
            {
                // Nine relay slots, keyed dx800_relay_1 to dx800_relay_9, filled only for keys
                // that IsDeviceEnabled accepts.
                m_Relay = new IntegralSPRelay[9];
                for (uint i = 0; i != m_Relay.Length; ++i)
                {
                    string deviceName = "dx800_relay_" + (i+1).ToString();
                    if (Driver.Cfg.IsDeviceEnabled(deviceName))
                    {
                        deviceName = Driver.Cfg.SubDeviceName(deviceName);
                        m_Relay[i] = new IntegralSPRelay(Driver);
                        // Relays get the 1-based number i + 1 (dx800_relay_1 gets 1), unlike
                        // inputs and analog inputs, which get a 0-based index; the number also
                        // comes before Device in this Create call.
                        m_Relay[i].Create(DDK, deviceName, i+1, Device);
                    }
                }
            }
        }

        /// <summary>
        /// Create the symbols of Analog input
        /// </summary>
        private void CreateUserAnalogInputSymbols()
        {
            m_AnalogInput = new IntegralSPAnalogInput[4];//Set the length as 4
            for (ushort i = 0; i != m_AnalogInput.Length; ++i)
            {
                string deviceName = "dx800_Analog_Input_" + (i+1).ToString();
                // Only m_AnalogInputOption decides creation here, with no Driver.Cfg enable check,
                // but the key still goes through SubDeviceName.
                if (m_AnalogInputOption[i])
                {
                    deviceName = Driver.Cfg.SubDeviceName(deviceName);
                    m_AnalogInput[i] = new IntegralSPAnalogInput(Driver);
                    // The 0-based index is passed on, e.g. dx800_Analog_Input_2 is created with 1.
                    m_AnalogInput[i].Create(DDK, deviceName, Device, i);
                }
            }
        }
    }
}
