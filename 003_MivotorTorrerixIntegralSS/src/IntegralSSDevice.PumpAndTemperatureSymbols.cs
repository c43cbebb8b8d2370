/*
 * Builds the instrument symbols for the two pumps, the internal pump calibration values, the
 * vessel heater, the vial cooler and two leak sensors. Each method first makes value types through
 * m_DDK (range, decimals, named values, unit), then creates structs, properties and commands,
 * gives each a starting value with Update, and attaches set and preflight handlers defined
 * elsewhere in the class. Pump, heater and cooler symbols are built only when their enabled flag
 * is true, so these methods leave the fields of a disabled unit unassigned. Both pumps share the
 * same handlers, so a handler has to work out from its event which pump or member it is serving.
 * The pump types read the m_Max… limits, so those limits must hold their values before
 * CreatePumpSymbols runs.
 */
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.IntegralSS.Properties;

namespace Mivotor.Torrerix.IntegralSS
{
    internal partial class IntegralSSDevice
    {
        /// <summary>
        /// Builds one command, one finish flag and one struct per enabled pump; the value types are
        /// made once up front and shared by both pump blocks.
        /// </summary>
        private void CreatePumpSymbols()
        {
            // Mode values 0..2 are named Off, On and Continuous; both pump Mode members use this
            // one type.
            ITypeInt aPumpModeType = m_DDK.CreateInt(0, 2);
            aPumpModeType.AddNamedValue("Off", 0);
            aPumpModeType.AddNamedValue("On", 1);
            aPumpModeType.AddNamedValue("Continuous", 2);

            // Two-state type used for the command's Wait parameter and for the finish flags.
            ITypeInt aTrueFalseType = m_DDK.CreateInt(0, 1);
            aTrueFalseType.AddNamedValue("False", 0);
            aTrueFalseType.AddNamedValue("True", 1);

            // Total volume runs from 0 to m_MaxPumpVolume with two decimals and is shared by both
            // pumps. The cast is there because CreateDouble takes double bounds.
            ITypeDouble aTotalPumpVolumeType = m_DDK.CreateDouble(0.0, (double)m_MaxPumpVolume, 2);
            aTotalPumpVolumeType.Unit = "mL";

            // Each pump gets its own flow-rate type, because the loading and dilution pumps have
            // separate upper limits.
            ITypeDouble aLoadingPumpFlowRateType = m_DDK.CreateDouble(0.0, (double)m_MaxLoadingPumpFlowRate, 1);
            aLoadingPumpFlowRateType.Unit = "mL/min";

            ITypeDouble aDilutionPumpFlowRateType = m_DDK.CreateDouble(0.0, (double)m_MaxDilutionPumpFlowRate, 1);
            aDilutionPumpFlowRateType.Unit = "mL/min";

            // Four decimals and no unit. Both pumps' TotalStrokes members use this type.
            ITypeDouble aStrokeVolumeType = m_DDK.CreateDouble(0.0, (double)m_MaxPumpStroke, 4);

            // Stroke percentage is limited to 15..100, so the starting value of 100 given below is
            // the top of the range.
            ITypeInt aStrokePercentType = m_DDK.CreateInt(15, 100);
            aStrokePercentType.Unit = "%";

            // The deliver-volume types also serve as the types of the RemainingVolume members, so
            // a remaining volume has the same limit as the volume that can be delivered.
            ITypeDouble aLoadingPumpDeliverVolumeType = m_DDK.CreateDouble(0.0, (double)m_MaxLoadingPumpDeliverVolume, 1);
            aLoadingPumpDeliverVolumeType.Unit = "mL";

            ITypeDouble aDilutionPumpDeliverVolumeType = m_DDK.CreateDouble(0.0, (double)m_MaxDilutionPumpDeliverVolume, 1);
            aDilutionPumpDeliverVolumeType.Unit = "mL";

            // Loading pump (pump 1) symbols, created only when that pump is enabled.
            if (LoadPumpEnabled)
            {
                //Pump 1:

                m_LoadingPumpCommand = m_CmDevice.CreateCommand("StartLoadingPumpDeliverVolume", Resources.HID_LoadingPumpDelVolumeMode);
                // The loading and dilution commands share these two handlers.
                m_LoadingPumpCommand.OnCommand += OnCommandSetPumpMode;
                m_LoadingPumpCommand.OnPreflightCommand += OnPreflightSetPumpMode;
                // The Wait parameter takes the False/True type, 0 or 1.
                m_LoadingPumpCommand.AddParameter("Wait", Resources.HID_LoadingPumpVolumeFinish, aTrueFalseType);

                // Device-level finish flag. It starts at 1 (True).
                m_LoadingPumpWaitProperty = m_CmDevice.CreateProperty("LoadingPumpVolumeFinish", Resources.HID_LoadingPumpVolumeFinish, aTrueFalseType);
                m_LoadingPumpWaitProperty.AuditLevel = AuditLevel.NoAudit;
                m_LoadingPumpWaitProperty.Update(1);

                //Pump struct
                m_Pump1_Struct = m_CmDevice.CreateStruct("LoadingPump", Resources.HID_LoadingPump);

                // Every pump member except RemainingVolume gets the same set and preflight handler
                // pair. Mode starts Off.
                m_Pump1ModeProperty = m_Pump1_Struct.CreateProperty("Mode", Resources.HID_PumpMode, aPumpModeType);
                m_Pump1ModeProperty.AuditLevel = AuditLevel.NoAudit;			//Dont audit
                m_Pump1ModeProperty.Update(0);									//Off
                m_Pump1ModeProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyPump);
                m_Pump1ModeProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropertyPump);

                m_Pump1FlowRateProperty = m_Pump1_Struct.CreateProperty("FlowRate", Resources.HID_PumpFlowRate, aLoadingPumpFlowRateType);
                m_Pump1FlowRateProperty.AuditLevel = AuditLevel.NoAudit;
                m_Pump1FlowRateProperty.Update(0.0);
                m_Pump1FlowRateProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyPump);
                m_Pump1FlowRateProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropertyPump);

                m_Pump1TotalVolumeProperty = m_Pump1_Struct.CreateProperty("TotalVolume", Resources.HID_PumpTotalVolume, aTotalPumpVolumeType);
                m_Pump1TotalVolumeProperty.AuditLevel = AuditLevel.NoAudit;
                m_Pump1TotalVolumeProperty.Update(0.0);
                m_Pump1TotalVolumeProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyPump);
                m_Pump1TotalVolumeProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropertyPump);

                m_Pump1TotalStrokeProperty = m_Pump1_Struct.CreateProperty("TotalStrokes", Resources.HID_PumpTotalStroke, aStrokeVolumeType);
                m_Pump1TotalStrokeProperty.AuditLevel = AuditLevel.NoAudit;
                m_Pump1TotalStrokeProperty.Update(0.0);
                m_Pump1TotalStrokeProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyPump);
                m_Pump1TotalStrokeProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropertyPump);

                m_Pump1DeliverVolumeProperty = m_Pump1_Struct.CreateProperty("DeliverVolume", Resources.HID_PumpTotalDeliverVolume, aLoadingPumpDeliverVolumeType);
                m_Pump1DeliverVolumeProperty.AuditLevel = AuditLevel.NoAudit;
                m_Pump1DeliverVolumeProperty.Update(0.0);
                m_Pump1DeliverVolumeProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyPump);
                m_Pump1DeliverVolumeProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropertyPump);

                // RemainingVolume is given no set or preflight handler here, unlike the other pump
                // members. It only starts at 0.0.
                m_Pump1RemainVolumeProperty = m_Pump1_Struct.CreateProperty("RemainingVolume", Resources.HID_PumpRemainVolume, aLoadingPumpDeliverVolumeType);
                m_Pump1RemainVolumeProperty.AuditLevel = AuditLevel.NoAudit;
                m_Pump1RemainVolumeProperty.Update(0.0);

                // Here the handlers are attached before the audit level and value are set. The
                // starting value is 100%.
                m_Pump1PercentageStrokeProperty = m_Pump1_Struct.CreateProperty("PercentageStroke", Resources.HID_PumpPercentageStroke, aStrokePercentType);
                m_Pump1PercentageStrokeProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyPump);
                m_Pump1PercentageStrokeProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropertyPump);
                m_Pump1PercentageStrokeProperty.AuditLevel = AuditLevel.NoAudit;
                m_Pump1PercentageStrokeProperty.Update(100);

                // Creates a finish flag of the same name inside the struct and stores it in the
                // same field. From here on, m_LoadingPumpWaitProperty refers to this struct member
                // and no longer to the device-level property created above.
                m_LoadingPumpWaitProperty = m_Pump1_Struct.CreateProperty("LoadingPumpVolumeFinish", Resources.HID_LoadingPumpVolumeFinish, aTrueFalseType);
                m_LoadingPumpWaitProperty.AuditLevel = AuditLevel.NoAudit;
                m_LoadingPumpWaitProperty.Update(1);

                // FlowRate is the struct's default member, so plain reads and writes of the
                // LoadingPump struct act on the flow rate.
                m_Pump1_Struct.DefaultGetProperty = m_Pump1FlowRateProperty;
                m_Pump1_Struct.DefaultSetProperty = m_Pump1FlowRateProperty;
            }

            // Dilution pump (pump 2) symbols mirror pump 1. They use the dilution flow-rate and
            // deliver-volume types, and share the total-volume, stroke and percentage types with
            // pump 1.
            if (DilutionPumpEnabled)
            {
                //Pump 2:

                m_DilutionPumpCommand = m_CmDevice.CreateCommand("StartDilutionPumpDeliverVolume", Resources.HID_DilutionPumpDelVolumeMode);
                // These are the same handlers used by the loading pump command.
                m_DilutionPumpCommand.OnCommand += OnCommandSetPumpMode;
                m_DilutionPumpCommand.OnPreflightCommand += OnPreflightSetPumpMode;
                m_DilutionPumpCommand.AddParameter("Wait", Resources.HID_DilutionPumpVolumeFinish, aTrueFalseType);

                // Device-level dilution finish flag. It starts at 1 (True).
                m_DilutionPumpWaitProperty = m_CmDevice.CreateProperty("DilutionPumpVolumeFinish", Resources.HID_DilutionPumpVolumeFinish, aTrueFalseType);
                m_DilutionPumpWaitProperty.AuditLevel = AuditLevel.NoAudit;
                m_DilutionPumpWaitProperty.Update(1);

                m_Pump2_Struct = m_CmDevice.CreateStruct("DilutionPump", Resources.HID_DilutionPump);

                // Mode starts Off. This member is wired to the same handlers as pump 1's members.
                m_Pump2ModeProperty = m_Pump2_Struct.CreateProperty("Mode", Resources.HID_PumpMode, aPumpModeType);
                m_Pump2ModeProperty.AuditLevel = AuditLevel.NoAudit;			//Dont audit
                m_Pump2ModeProperty.Update(0);									//Off
                m_Pump2ModeProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyPump);
                m_Pump2ModeProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropertyPump);

                m_Pump2FlowRateProperty = m_Pump2_Struct.CreateProperty("FlowRate", Resources.HID_PumpFlowRate, aDilutionPumpFlowRateType);
                m_Pump2FlowRateProperty.AuditLevel = AuditLevel.NoAudit;
                m_Pump2FlowRateProperty.Update(0.0);
                m_Pump2FlowRateProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyPump);
                m_Pump2FlowRateProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropertyPump);

                m_Pump2TotalVolumeProperty = m_Pump2_Struct.CreateProperty("TotalVolume", Resources.HID_PumpTotalVolume, aTotalPumpVolumeType);
                m_Pump2TotalVolumeProperty.AuditLevel = AuditLevel.NoAudit;
                m_Pump2TotalVolumeProperty.Update(0.0);
                m_Pump2TotalVolumeProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyPump);
                m_Pump2TotalVolumeProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropertyPump);

                m_Pump2TotalStrokeProperty = m_Pump2_Struct.CreateProperty("TotalStrokes", Resources.HID_PumpTotalStroke, aStrokeVolumeType);
                m_Pump2TotalStrokeProperty.AuditLevel = AuditLevel.NoAudit;
                m_Pump2TotalStrokeProperty.Update(0.0);
                m_Pump2TotalStrokeProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyPump);
                m_Pump2TotalStrokeProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropertyPump);

                m_Pump2DeliverVolumeProperty = m_Pump2_Struct.CreateProperty("DeliverVolume", Resources.HID_PumpTotalDeliverVolume, aDilutionPumpDeliverVolumeType);
                m_Pump2DeliverVolumeProperty.AuditLevel = AuditLevel.NoAudit;
                m_Pump2DeliverVolumeProperty.Update(0.0);
                m_Pump2DeliverVolumeProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyPump);
                m_Pump2DeliverVolumeProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropertyPump);

                // As with pump 1, RemainingVolume has no set handlers attached.
                m_Pump2RemainVolumeProperty = m_Pump2_Struct.CreateProperty("RemainingVolume", Resources.HID_PumpRemainVolume, aDilutionPumpDeliverVolumeType);
                m_Pump2RemainVolumeProperty.AuditLevel = AuditLevel.NoAudit;
                m_Pump2RemainVolumeProperty.Update(0.0);

                m_Pump2PercentageStrokeProperty = m_Pump2_Struct.CreateProperty("PercentageStroke", Resources.HID_PumpPercentageStroke, aStrokePercentType);
                m_Pump2PercentageStrokeProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyPump);
                m_Pump2PercentageStrokeProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropertyPump);
                m_Pump2PercentageStrokeProperty.AuditLevel = AuditLevel.NoAudit;
                m_Pump2PercentageStrokeProperty.Update(100);

                // This reassigns m_DilutionPumpWaitProperty to the struct's own finish flag,
                // replacing the device-level one created above in that field.
                m_DilutionPumpWaitProperty = m_Pump2_Struct.CreateProperty("DilutionPumpVolumeFinish", Resources.HID_DilutionPumpVolumeFinish, aTrueFalseType);
                m_DilutionPumpWaitProperty.AuditLevel = AuditLevel.NoAudit;
                m_DilutionPumpWaitProperty.Update(1);

                // Reading or writing the DilutionPump struct as a whole acts on its flow rate.
                m_Pump2_Struct.DefaultGetProperty = m_Pump2FlowRateProperty;
                m_Pump2_Struct.DefaultSetProperty = m_Pump2FlowRateProperty;
            }
        }
        /// <summary>
        /// Creates the calibration values directly on this.Device instead of m_CmDevice, at
        /// InternalAudit level. Each value has its own set handler.
        /// </summary>
        private void CreateInternalPumpCalProperties()
        {
            // One scratch type for the calibration values other than the ratio: 0..100000 with one
            // decimal, so a stroke count or a gram reading above 100000 is out of range.
            ITypeDouble aType = m_DDK.CreateDouble(0, 100000, 1);
            // The ratio keeps four decimals. For example, 0.0123 grams per stroke fits this type
            // but would lose digits under aType's single decimal.
            ITypeDouble aRatioType = m_DDK.CreateDouble(0, 100000, 4);

            // The handler is attached before the starting value of 0.0 is written. The same order
            // is used for the four calibration properties that follow.
            m_TotalStrokes1Property = this.Device.CreateProperty("TotalStrokes1", Resources.HID_Temporary_Pump_Cal_Prop, aType);
            m_TotalStrokes1Property.AuditLevel = AuditLevel.InternalAudit;
            m_TotalStrokes1Property.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyTotalStrokes1);
            m_TotalStrokes1Property.Update(0.0);

            m_TotalStrokes2Property = this.Device.CreateProperty("TotalStrokes2", Resources.HID_Temporary_Pump_Cal_Prop, aType);
            m_TotalStrokes2Property.AuditLevel = AuditLevel.InternalAudit;
            m_TotalStrokes2Property.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyTotalStrokes2);
            m_TotalStrokes2Property.Update(0.0);

            // The stroke difference shares the 0..100000, one-decimal type with the two stroke
            // readings.
            m_DeltaTotalStrokesProperty = this.Device.CreateProperty("DeltaTotalStrokes", Resources.HID_Temporary_Pump_Cal_Prop, aType);
            m_DeltaTotalStrokesProperty.AuditLevel = AuditLevel.InternalAudit;
            m_DeltaTotalStrokesProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyDeltaTotalStrokes);
            m_DeltaTotalStrokesProperty.Update(0.0);

            m_GramsMeasuredProperty = this.Device.CreateProperty("GramsMeasured", Resources.HID_Temporary_Pump_Cal_Prop, aType);
            m_GramsMeasuredProperty.AuditLevel = AuditLevel.InternalAudit;
            m_GramsMeasuredProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyGramsMeasured);
            m_GramsMeasuredProperty.Update(0.0);

            // The ratio is the only calibration value built on aRatioType.
            m_RatioGramstoStrokesProperty = this.Device.CreateProperty("RatioGramstoStrokes", Resources.HID_Temporary_Pump_Cal_Prop, aRatioType);
            m_RatioGramstoStrokesProperty.AuditLevel = AuditLevel.InternalAudit;
            m_RatioGramstoStrokesProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyRatioGramstoStrokes);
            m_RatioGramstoStrokesProperty.Update(0.0);
        }
        /// <summary>
        /// Builds the VesselHeater struct only when the heater is enabled. Only Mode and SetPoint
        /// get handlers.
        /// </summary>
        private void CreateVesselHeaterSymbols()
        {
            if (VesselHeaterEnabled)
            {
                // Mode is a plain Off/On switch.
                ITypeInt aVesselHeaterModeType = m_DDK.CreateInt(0, 1);
                aVesselHeaterModeType.AddNamedValue("Off", 0);
                aVesselHeaterModeType.AddNamedValue("On", 1);

                // Status has three named states, 0..2.
                ITypeInt aVesselHeaterStatusType = m_DDK.CreateInt(0, 2);
                aVesselHeaterStatusType.AddNamedValue("UnderTemperature", 0);
                aVesselHeaterStatusType.AddNamedValue("OverTemperature", 1);
                aVesselHeaterStatusType.AddNamedValue("SetTemperature", 2);

                // Control is a raw integer from 0 to 65535, the 16-bit unsigned range. It carries
                // no unit and no named values.
                ITypeInt aVesselHeaterControlType = m_DDK.CreateInt(0, 65535);

                // The setpoint runs from 15 to 40 °C with one decimal. The name Off is attached to
                // 0.0, which lies below that range.
                ITypeDouble aVesselHeaterNominalType = m_DDK.CreateDouble(15, 40, 1);
                aVesselHeaterNominalType.AddNamedValue("Off", 0.0);
                aVesselHeaterNominalType.Unit = "°C";

                // The actual value has the wider range of 0..100 °C, and 0.0 is also named Off.
                ITypeDouble aVesselHeaterValueType = m_DDK.CreateDouble(0, 100, 1);
                aVesselHeaterValueType.AddNamedValue("Off", 0.0);
                aVesselHeaterValueType.Unit = "°C";

                m_VesselHeaterStruct = m_CmDevice.CreateStruct("VesselHeater", Resources.HID_VesselHeater);
                m_VesselHeaterModeProperty = m_VesselHeaterStruct.CreateProperty("Mode", Resources.HID_VesselHeaterMode, aVesselHeaterModeType);
                m_VesselHeaterStatusProperty = m_VesselHeaterStruct.CreateProperty("Status", Resources.HID_VesselHeaterStatus, aVesselHeaterStatusType);
                // Control is created with an empty help text.
                m_VesselHeaterControlProperty = m_VesselHeaterStruct.CreateProperty("Control", "", aVesselHeaterControlType);
                m_VesselHeaterNominalProperty = m_VesselHeaterStruct.CreateProperty("SetPoint", Resources.HID_VesselHeaterSetPoint, aVesselHeaterNominalType);
                m_VesselHeaterValueProperty = m_VesselHeaterStruct.CreateProperty("ActualValue", Resources.HID_VesselHeaterGetPoint, aVesselHeaterValueType);
                // Writing to the struct changes the setpoint; reading from it returns the actual
                // value.
                m_VesselHeaterStruct.DefaultSetProperty = m_VesselHeaterNominalProperty;
                m_VesselHeaterStruct.DefaultGetProperty = m_VesselHeaterValueProperty;

                // Status is written twice, so it ends at 0 (UnderTemperature). Setpoint and actual
                // value both start at 15.0, the lowest allowed setpoint. Control is not given a
                // value here.
                m_VesselHeaterModeProperty.Update(0);	//Off
                m_VesselHeaterStatusProperty.Update(2); //SetTemperature
                m_VesselHeaterStatusProperty.Update(0); //UnderTemperature
                m_VesselHeaterNominalProperty.Update(15.0);
                m_VesselHeaterValueProperty.Update(15.0);

                // Only Mode and SetPoint are wired to handlers. Status, Control and ActualValue
                // get no set handlers here.
                m_VesselHeaterModeProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyVesselHeater);
                m_VesselHeaterModeProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropertyVesselHeater);
                m_VesselHeaterNominalProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyVesselHeater);
                m_VesselHeaterNominalProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropertyVesselHeater);
            }
        }
        /// <summary>
        /// Builds the VialCooler struct only when the cooler is enabled. It follows the heater's
        /// layout but uses cooler limits.
        /// </summary>
        private void CreateVialCoolerSymbols()
        {
            if (VialCoolerEnabled)
            {
                ITypeInt aVialCoolerModeType = m_DDK.CreateInt(0, 1);
                aVialCoolerModeType.AddNamedValue("Off", 0);
                aVialCoolerModeType.AddNamedValue("On", 1);

                ITypeInt aVialCoolerStatusType = m_DDK.CreateInt(0, 2);
                aVialCoolerStatusType.AddNamedValue("UnderTemperature", 0);
                aVialCoolerStatusType.AddNamedValue("OverTemperature", 1);
                aVialCoolerStatusType.AddNamedValue("SetTemperature", 2);

                ITypeInt aVialCoolerControlType = m_DDK.CreateInt(0, 65535);

                // The cooler setpoint runs from 4 to 15 °C with one decimal. As with the heater,
                // 0.0 is named Off although it lies below 4.
                ITypeDouble aVialCoolerNominalType = m_DDK.CreateDouble(4, 15, 1);
                aVialCoolerNominalType.AddNamedValue("Off", 0.0);
                aVialCoolerNominalType.Unit = "°C";

                ITypeDouble aVialCoolerValueType = m_DDK.CreateDouble(0, 100, 1);
                aVialCoolerValueType.AddNamedValue("Off", 0.0);
                aVialCoolerValueType.Unit = "°C";

                // SetPoint is the struct's default set member and ActualValue its default get
                // member, the same pairing as the heater.
                m_VialCoolerStruct = m_CmDevice.CreateStruct("VialCooler", Resources.HID_VialCooler);
                m_VialCoolerModeProperty = m_VialCoolerStruct.CreateProperty("Mode", Resources.HID_VialCoolerMode, aVialCoolerModeType);
                m_VialCoolerStatusProperty = m_VialCoolerStruct.CreateProperty("Status", Resources.HID_VialCoolerStatus, aVialCoolerStatusType);
                m_VialCoolerControlProperty = m_VialCoolerStruct.CreateProperty("Control", "", aVialCoolerControlType);
                m_VialCoolerNominalProperty = m_VialCoolerStruct.CreateProperty("SetPoint", Resources.HID_VialCoolerSetPoint, aVialCoolerNominalType);
                m_VialCoolerValueProperty = m_VialCoolerStruct.CreateProperty("ActualValue", Resources.HID_VialCoolerGetPoint, aVialCoolerValueType);
                m_VialCoolerStruct.DefaultSetProperty = m_VialCoolerNominalProperty;
                m_VialCoolerStruct.DefaultGetProperty = m_VialCoolerValueProperty;

                m_VialCoolerModeProperty.Update(0);	//Off
                // Unlike the heater, Status stays at 2 (SetTemperature), and Control is set to 0.
                m_VialCoolerStatusProperty.Update(2); //SetTemperature
                m_VialCoolerControlProperty.Update(0);
                // Setpoint and actual value both start at 10.0, inside the 4..15 setpoint range.
                m_VialCoolerNominalProperty.Update(10.0);
                m_VialCoolerValueProperty.Update(10.0);

                // Handlers are attached only to Mode and SetPoint, after the starting values are
                // written.
                m_VialCoolerModeProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyVialCooler);
                m_VialCoolerModeProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropertyVialCooler);
                m_VialCoolerNominalProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyVialCooler);
                m_VialCoolerNominalProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropertyVialCooler);
            }
        }
        /// <summary>
        /// Creates two unconditional device-level leak flags that share one Dry/Wet type.
        /// </summary>
        private void CreateLeakSensorFaultSymbols()
        {
            // 0 is named Dry and 1 is named Wet.
            ITypeInt aTypeLeakSensorFault = m_DDK.CreateInt(0, 1);
            aTypeLeakSensorFault.AddNamedValue("Dry", 0);
            aTypeLeakSensorFault.AddNamedValue("Wet", 1);

            string leakSensor1;
            // The sensor number fills the resource format string, so each sensor gets its own help
            // text from one resource.
            leakSensor1 = string.Format(Properties.Resources.HID_LeakSensorFault, 1);
            m_LeakSensor1Property = m_CmDevice.CreateProperty("LeakSensorFault_1", leakSensor1, aTypeLeakSensorFault);
            m_LeakSensor1Property.AuditLevel = AuditLevel.NoAudit;
            // Each sensor starts as Dry and is not audited.
            m_LeakSensor1Property.Update(0);

            string leakSensor2;
            leakSensor2 = string.Format(Properties.Resources.HID_LeakSensorFault, 2);
            // The second sensor uses the same type and setup, with index 2.
            m_LeakSensor2Property = m_CmDevice.CreateProperty("LeakSensorFault_2", leakSensor2, aTypeLeakSensorFault);
            m_LeakSensor2Property.AuditLevel = AuditLevel.NoAudit;
            m_LeakSensor2Property.Update(0);
        }
    }
}
