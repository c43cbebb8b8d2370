/*
 * Exposes the settings of one extraction method as typed, audited device properties and keeps them
 * in step with the instrument. Init creates each property with its range, unit, named values and
 * default, then routes writes to fifteen of them through OnSetMethodProperty. For every numeric
 * setting that handler copies the new value into the main device's Method and queues a SetMethod
 * command carrying a whole method struct at the assignment's retention time; solvent types go to
 * the driver configuration instead. UpdateStatus polls the instrument for the actual temperature,
 * the temperature state and the stored method, and writes the replies back into the same
 * properties. CheckProperty records which properties a checked program assigns and whether each
 * assignment is at retention time zero; InvalidProperties and PropertiesNotAtTimeZero read those
 * flags back as name lists that depend on the extract mode.
 */
using System;
using System.Globalization;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.ASE350Common;
using ASE350Properties = Mivotor.Torrerix.ASE350Driver.Properties;

namespace Mivotor.Torrerix.ASE350Driver
{
    // The Method subdevice contains the method properties, data and and
    // maintains the symbols for the corresponding properties
    internal class Method : Subdevice
    {
        /// <summary>
        /// Upper end of the flow rate property's range. FlowRateToMethodStruct also uses it: any
        /// rate above 5.0 is sent as step 0, the same as off.
        /// </summary>
        private const double MaxFlowRate = 5.0;
        /// <summary>
        /// Highest flow step that FlowRateFromMethodStruct accepts. 10 steps × 0.5 gives 5.0, which
        /// matches MaxFlowRate, so both directions cover the same span.
        /// </summary>
        private const short MaxFlowRateStep = 10;
        /// <summary>
        /// Each flow step equals 0.5 in the property's unit, which is set to mL/min in Init. For
        /// example, step 3 becomes 1.5 and 1.5 becomes step 3.
        /// </summary>
        private const double FlowRateStepToRateFactor = 0.5;

        /// <summary>
        /// Provides the DDK, the main device, the communication channel, the simulation flag and
        /// the initial solvent type strings.
        /// </summary>
        private ASE350Driver m_Driver;
        /// <summary>
        /// Used for the connection check, the retention-time-zero reference in preflight, and
        /// queueing SetMethod commands.
        /// </summary>
        private ASE350Device m_MainDevice;
        /// <summary>
        /// Factory for the int, double and string value types that give each property its range,
        /// unit and named values.
        /// </summary>
        private IDDK m_DDK;
        /// <summary>
        /// Owning device on which every property here is created. It also supplies DeviceName and
        /// receives audit messages from the set handler.
        /// </summary>
        private IDevice m_Device;
        /// <summary>
        /// Boolean property with not-ready and ready labels. Only UpdateStatus writes it, through
        /// TemperatureState.
        /// </summary>
        private IIntProperty m_OvenTemperatureStateProperty;
        /// <summary>
        /// Holds the polled oven temperature as an integer. It gets no Writeable flag or set
        /// handler here, so the only writer is UpdateStatus.
        /// </summary>
        private IIntProperty m_OvenActualTemperatureProperty;
        private IDoubleProperty m_OvenTemperatureSetPointProperty;
        private IIntProperty m_StaticCycleTimeProperty;
        private IIntProperty m_StaticCyclesProperty;
        private IIntProperty m_PurgeTimeProperty;
        private IIntProperty m_StaticRinseVolumeProperty;
        private IIntProperty m_SolventARatioProperty;
        private IIntProperty m_SolventBRatioProperty;
        private IIntProperty m_SolventCRatioProperty;
        private IStringProperty m_SolventATypeProperty;
        private IStringProperty m_SolventBTypeProperty;
        private IStringProperty m_SolventCTypeProperty;
        private IIntProperty m_CellTypeProperty;
        private IIntProperty m_CellSizeProperty;
        private IIntProperty m_ModeProperty;
        private IDoubleProperty m_FlowRateProperty;
        /// <summary>
        /// Assignment and retention flags gathered by CheckProperty and read back by the two
        /// preflight name lists. Init creates it.
        /// </summary>
        private ExtractPreflightProperties m_ExtractPreflightProperties;

        /// <summary>
        /// Turns the instrument's flow step into mL/min. Steps 1 to 10 map to 0.5 to 5.0, so step 4
        /// gives 2.0. Zero, negative and above-10 steps all give 0.
        /// </summary>
        private static double FlowRateFromMethodStruct(short flowRateStep)
        {
            double flowRateNative = 0;

            if (flowRateStep > 0 && flowRateStep <= MaxFlowRateStep)
            {
                flowRateNative = flowRateStep * FlowRateStepToRateFactor;
            }
            return flowRateNative;
        }

        /// <summary>
        /// Turns mL/min into the instrument's flow step by dividing by 0.5. For example, 2.0 gives
        /// step 4. Rates of zero or below, or above 5.0, give step 0.
        /// </summary>
        private static short FlowRateToMethodStruct(double flowRate)
        {
            short flowRateStep = 0;
            if (flowRate > 0 && flowRate <= MaxFlowRate)
            {
                // The cast truncates toward zero, so a rate that is not a multiple of 0.5 rounds
                // down: 1.2 / 0.5 = 2.4 becomes step 2, which reads back as 1.0.
                flowRateStep = (short)(flowRate / FlowRateStepToRateFactor);
            }
            return flowRateStep;
        }

        // Constructor
        public Method(ASE350Driver driver, IDevice owner)
        {
            // All setup lives in Init so the same path can run again through the Subdevice
            // override.
            Init(driver, owner);
        }

        /// <summary>
        /// The fields must be assigned first, because the Create helpers read m_DDK, m_Device and
        /// m_Driver. Every property must also exist before the OnSetProperty handlers are attached
        /// further down, or that attachment would dereference null. Each property gets the
        /// InstrumentAction and MethodIO audit levels and a starting value via Update, and later
        /// code relies on that.
        /// </summary>
        public override void Init(ASE350Driver driver, IDevice owner)
        {
            m_Driver = driver;
            m_DDK = driver.DDK;
            m_MainDevice = driver.MainDevice;
            m_Device = owner;
            m_ExtractPreflightProperties = new ExtractPreflightProperties();

            // Create mode property
            ITypeInt typeMode = m_DDK.CreateInt(0, Define.MaxExtractMode);
            // The range 0..MaxExtractMode bounds the integer, and each named value ties a label to
            // its ExtractMode number so methods can use the names.
            typeMode.AddNamedValue(Define.Standard, (int)ExtractMode.Standard);
            typeMode.AddNamedValue(Define.Flow, (int)ExtractMode.Flow);
            typeMode.AddNamedValue(Define.Pressure, (int)ExtractMode.Pressure);
            // The name for FixedVolume is built by joining two Define tokens, like the other
            // compound property names here.
            typeMode.AddNamedValue(Define.Fixed + Define.Volume, (int)ExtractMode.FixedVolume);
            typeMode.AddNamedValue(Define.Gradient, (int)ExtractMode.Gradient);
            m_ModeProperty = m_Device.CreateProperty(Define.Mode, ASE350Properties.HelpId.MethodMode, typeMode);
            m_ModeProperty.AuditLevel = AuditLevel.InstrumentAction | AuditLevel.MethodIO;
            m_ModeProperty.Writeable = true;
            // Standard stays the starting mode until UpdateStatus reads the instrument's method
            // and overwrites it.
            m_ModeProperty.Update((int)ExtractMode.Standard);

            // Create temperature symbols
            CreateOvenTemperatureSymbols();

            // static cycle time
            ITypeInt typeStaticCycleTime = m_DDK.CreateInt(Define.StaticCycleTimeLowLimit, Define.StaticCycleTimeHighLimit);
            // One UnitConversion instance supplies the unit names for second, minute, milliliter
            // and mL/min below.
            CmHelpers.UnitConversion unitConversion = new CmHelpers.UnitConversion();
            typeStaticCycleTime.Unit = unitConversion.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.pu_Second);
            // Property names are built by joining Define tokens, so changing a token renames every
            // property built from it.
            m_StaticCycleTimeProperty = m_Device.CreateProperty(Define.Static + Define.Cycle + Define.Time, ASE350Properties.HelpId.MethodStaticCycleTime, typeStaticCycleTime);
            m_StaticCycleTimeProperty.AuditLevel = AuditLevel.InstrumentAction | AuditLevel.MethodIO;
            m_StaticCycleTimeProperty.Writeable = true;
            // The default stays in place until a method assignment or an instrument poll replaces
            // it.
            m_StaticCycleTimeProperty.Update(Define.StaticCycleTimeDefault);

            // static cylces
            ITypeInt typeStaticCycles = m_DDK.CreateInt(Define.StaticCyclesLowLimit, Define.StaticCyclesHighLimit);
            // No unit is assigned, because this is a plain count bounded by the Define limits.
            m_StaticCyclesProperty = m_Device.CreateProperty(Define.Static + Define.Cycles, ASE350Properties.HelpId.MethodStaticCycles, typeStaticCycles);
            m_StaticCyclesProperty.AuditLevel = AuditLevel.InstrumentAction | AuditLevel.MethodIO;
            m_StaticCyclesProperty.Writeable = true;
            m_StaticCyclesProperty.Update(Define.StaticCyclesDefault);

            // purge time
            ITypeInt typePurgeTime = m_DDK.CreateInt(Define.PurgeTimeLowLimit, Define.PurgeTimeHighLimit);
            // Purge time is in minutes, while static cycle time above is in seconds.
            typePurgeTime.Unit = unitConversion.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.pu_Minute);
            m_PurgeTimeProperty = m_Device.CreateProperty(Define.Purge + Define.Time, ASE350Properties.HelpId.PurgeTime, typePurgeTime);
            m_PurgeTimeProperty.AuditLevel = AuditLevel.InstrumentAction | AuditLevel.MethodIO;
            m_PurgeTimeProperty.Writeable = true;
            m_PurgeTimeProperty.Update(Define.PurgeTimeDefault);

            // static rinse volume
            ITypeInt typeStaticRinseVolume = m_DDK.CreateInt(Define.StaticRinseVolumeLowLimit, Define.StaticRinseVolumeHighLimit);
            // The rinse volume range comes from its own Define limits and is shown in milliliters.
            typeStaticRinseVolume.Unit = unitConversion.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.pu_Milliliter);
            m_StaticRinseVolumeProperty = m_Device.CreateProperty(Define.Static + Define.Rinse + Define.Volume, ASE350Properties.HelpId.StaticRinseVolume, typeStaticRinseVolume);
            m_StaticRinseVolumeProperty.AuditLevel = AuditLevel.InstrumentAction | AuditLevel.MethodIO;
            m_StaticRinseVolumeProperty.Writeable = true;
            m_StaticRinseVolumeProperty.Update(Define.StaticRinseVolumeDefault);

            // Create Ratio symbols
            CreateSolventRatioSymbols();

            // Create Solvent Type symbols
            CreateSolventTypeSymbols();

            // Create Cell Type Property
            ITypeInt cellTypeProperty = m_DDK.CreateInt(0, 1);
            // The range 0..1 allows exactly these two cell types. The default below is 0, the
            // first of them.
            cellTypeProperty.AddNamedValue(Define.SST, 0);
            cellTypeProperty.AddNamedValue(Define.Dionium, 1);
            m_CellTypeProperty = m_Device.CreateProperty(Define.Cell + Define.Type, ASE350Properties.HelpId.CellType, cellTypeProperty);
            m_CellTypeProperty.AuditLevel = AuditLevel.InstrumentAction | AuditLevel.MethodIO;
            m_CellTypeProperty.Writeable = true;
            m_CellTypeProperty.Update(0);

            // Create Cell Size Property
            ITypeInt cellSizeProperty = m_DDK.CreateInt(0, Define.MaxCellSizeCount);
            // Each cell size label maps to its ASE350Device.CellSize enum value. The property's
            // upper bound is MaxCellSizeCount.
            cellSizeProperty.AddNamedValue(Define.CellSize1mL, (int)ASE350Device.CellSize.CellSize1mL);
            cellSizeProperty.AddNamedValue(Define.CellSize5mL, (int)ASE350Device.CellSize.CellSize5mL);
            cellSizeProperty.AddNamedValue(Define.CellSize10mL, (int)ASE350Device.CellSize.CellSize10mL);
            cellSizeProperty.AddNamedValue(Define.CellSize22mL, (int)ASE350Device.CellSize.CellSize22mL);
            cellSizeProperty.AddNamedValue(Define.CellSize34mL, (int)ASE350Device.CellSize.CellSize34mL);
            cellSizeProperty.AddNamedValue(Define.CellSize66mL, (int)ASE350Device.CellSize.CellSize66mL);
            cellSizeProperty.AddNamedValue(Define.CellSize100mL, (int)ASE350Device.CellSize.CellSize100mL);
            m_CellSizeProperty = m_Device.CreateProperty(Define.Cell + Define.Size, ASE350Properties.HelpId.CellSize, cellSizeProperty);
            m_CellSizeProperty.AuditLevel = AuditLevel.InstrumentAction | AuditLevel.MethodIO;
            m_CellSizeProperty.Writeable = true;
            // Defaults to the 34 mL cell until the instrument reports otherwise.
            m_CellSizeProperty.Update((int)ASE350Device.CellSize.CellSize34mL);

            // Create Flow Rate Property
            ITypeDouble flowRateProperty = m_DDK.CreateDouble(0, MaxFlowRate, 1);
            // The legal values run from 0 to 5.0 in 0.5 steps, exactly the rates
            // FlowRateFromMethodStruct can return. So a legal rate survives the trip through
            // FlowRateToMethodStruct and back unchanged.
            flowRateProperty.LegalValues = new double[] { 0.0, 0.5, 1.0, 1.5, 2.0, 2.5, 3.0, 3.5, 4.0, 4.5, 5.0 };
            flowRateProperty.Unit = unitConversion.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.pu_MilliliterPerMinute);
            m_FlowRateProperty = m_Device.CreateProperty(Define.Flow + Define.Rate, ASE350Properties.HelpId.FlowRate, flowRateProperty);
            m_FlowRateProperty.AuditLevel = AuditLevel.InstrumentAction | AuditLevel.MethodIO;
            m_FlowRateProperty.Writeable = true;
            // A starting rate of 0 maps to step 0 in any method struct built before the rate is
            // set.
            m_FlowRateProperty.Update(0);

            // Attach Set property handler for symbols defined in this object
            m_ModeProperty.OnSetProperty += new Mivotor.Torrerix.Symbols.SetPropertyEventHandler(OnSetMethodProperty);
            // All fifteen writable properties share one handler, which tells them apart by
            // comparing args.Property. The actual temperature and temperature state properties are
            // not hooked.
            m_OvenTemperatureSetPointProperty.OnSetProperty += new Mivotor.Torrerix.Symbols.SetPropertyEventHandler(OnSetMethodProperty);
            m_StaticCycleTimeProperty.OnSetProperty += new Mivotor.Torrerix.Symbols.SetPropertyEventHandler(OnSetMethodProperty);
            m_StaticCyclesProperty.OnSetProperty += new Mivotor.Torrerix.Symbols.SetPropertyEventHandler(OnSetMethodProperty);
            m_StaticRinseVolumeProperty.OnSetProperty += new Mivotor.Torrerix.Symbols.SetPropertyEventHandler(OnSetMethodProperty);
            m_PurgeTimeProperty.OnSetProperty += new Mivotor.Torrerix.Symbols.SetPropertyEventHandler(OnSetMethodProperty);
            m_CellTypeProperty.OnSetProperty += new Mivotor.Torrerix.Symbols.SetPropertyEventHandler(OnSetMethodProperty);
            m_CellSizeProperty.OnSetProperty += new Mivotor.Torrerix.Symbols.SetPropertyEventHandler(OnSetMethodProperty);
            m_FlowRateProperty.OnSetProperty += new Mivotor.Torrerix.Symbols.SetPropertyEventHandler(OnSetMethodProperty);
            m_SolventARatioProperty.OnSetProperty += new Mivotor.Torrerix.Symbols.SetPropertyEventHandler(OnSetMethodProperty);
            m_SolventBRatioProperty.OnSetProperty += new Mivotor.Torrerix.Symbols.SetPropertyEventHandler(OnSetMethodProperty);
            m_SolventCRatioProperty.OnSetProperty += new Mivotor.Torrerix.Symbols.SetPropertyEventHandler(OnSetMethodProperty);
            m_SolventATypeProperty.OnSetProperty += new Mivotor.Torrerix.Symbols.SetPropertyEventHandler(OnSetMethodProperty);
            m_SolventBTypeProperty.OnSetProperty += new Mivotor.Torrerix.Symbols.SetPropertyEventHandler(OnSetMethodProperty);
            m_SolventCTypeProperty.OnSetProperty += new Mivotor.Torrerix.Symbols.SetPropertyEventHandler(OnSetMethodProperty);

            // Set up other default properties
            m_Device.DefaultGetProperty = m_ModeProperty;
            // Mode is both the default get and the default set property of this device.
            m_Device.DefaultSetProperty = m_ModeProperty;
        }

        /// <summary>
        /// Creates the set point, actual and state properties under the shared oven-temperature
        /// name; the other two add the Actual and State suffixes. Because it runs from Init, the
        /// set point exists before its handler is attached.
        /// </summary>
        private void CreateOvenTemperatureSymbols()
        {
            string temperaturePropertryName = Define.Oven + Define.Temperature;
            ITypeDouble typeTemperature = m_DDK.CreateDouble(Define.SetPointLowTemperatureLow, Define.SetPointHighTemperatureHigh, Define.NumberOfDigitsOfTemperature);
            // Off is a named value of 0.0 on the set point type, so methods can refer to 0.0 as
            // Off.
            typeTemperature.AddNamedValue(Define.Off, 0.0);
            CmHelpers.UnitConversion unitConversion = new CmHelpers.UnitConversion();
            typeTemperature.Unit = unitConversion.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.pu_Celsius);
            m_OvenTemperatureSetPointProperty = m_Device.CreateProperty(temperaturePropertryName, ASE350Properties.HelpId.OvenTemperatureSetPoint, typeTemperature);
            m_OvenTemperatureSetPointProperty.Writeable = true;
            m_OvenTemperatureSetPointProperty.AuditLevel = AuditLevel.InstrumentAction | AuditLevel.MethodIO;
            m_OvenTemperatureSetPointProperty.Update(Define.SetPointDefaultTemperature);

            // The actual temperature uses the set point's low limit but its own
            // TemperatureHighLimit, so its range can differ from the set point's.
            ITypeInt typeActualTemperature = m_DDK.CreateInt(Define.SetPointLowTemperatureLow, Define.TemperatureHighLimit);
            typeActualTemperature.Unit = unitConversion.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.pu_Celsius);
            m_OvenActualTemperatureProperty = m_Device.CreateProperty(temperaturePropertryName + Define.Actual, ASE350Properties.HelpId.OvenActualTemperature, typeActualTemperature);
            m_OvenActualTemperatureProperty.AuditLevel = AuditLevel.InstrumentAction | AuditLevel.MethodIO;
            // Starts at the low limit until the first successful GetActualTemperature poll.
            m_OvenActualTemperatureProperty.Update(Define.SetPointLowTemperatureLow);

            m_OvenTemperatureStateProperty = m_Device.CreateBooleanProperty(temperaturePropertryName + Define.State, ASE350Properties.HelpId.OvenTemperatureState, Define.Not + Define.Ready, Define.Ready);
            m_OvenTemperatureStateProperty.AuditLevel = AuditLevel.InstrumentAction | AuditLevel.MethodIO;
            // Starts as 0, the not-ready label, until GetTemperatureState answers.
            m_OvenTemperatureStateProperty.Update(0);
        }

        /// <summary>
        /// One ITypeInt bounded by 0..MaxSolventRatio is shared by all three ratio properties. A
        /// starts at SolventARatioDefault; B and C start at 0.
        /// </summary>
        private void CreateSolventRatioSymbols()
        {
            ITypeInt typeRatio = m_DDK.CreateInt(0, Define.MaxSolventRatio);
            m_SolventARatioProperty = m_Device.CreateProperty(Define.SolventA + Define.Ratio, ASE350Properties.HelpId.SolventARatio, typeRatio);
            m_SolventARatioProperty.AuditLevel = AuditLevel.InstrumentAction | AuditLevel.MethodIO;
            m_SolventARatioProperty.Writeable = true;
            m_SolventARatioProperty.Update(Define.SolventARatioDefault);

            m_SolventBRatioProperty = m_Device.CreateProperty(Define.SolventB + Define.Ratio, ASE350Properties.HelpId.SolventBRatio, typeRatio);
            m_SolventBRatioProperty.AuditLevel = AuditLevel.InstrumentAction | AuditLevel.MethodIO;
            m_SolventBRatioProperty.Writeable = true;
            m_SolventBRatioProperty.Update(0);

            m_SolventCRatioProperty = m_Device.CreateProperty(Define.SolventC + Define.Ratio, ASE350Properties.HelpId.SolventCRatio, typeRatio);
            m_SolventCRatioProperty.AuditLevel = AuditLevel.InstrumentAction | AuditLevel.MethodIO;
            m_SolventCRatioProperty.Writeable = true;
            m_SolventCRatioProperty.Update(0);
        }

        /// <summary>
        /// Each solvent type is a string property limited to BufferSize. It starts from the
        /// matching solvent type held by the driver.
        /// </summary>
        private void CreateSolventTypeSymbols()
        {
            m_SolventATypeProperty = m_Device.CreateProperty(Define.SolventA + Define.Type, ASE350Properties.HelpId.SolventAType, m_DDK.CreateString(Define.BufferSize));
            m_SolventATypeProperty.AuditLevel = AuditLevel.InstrumentAction | AuditLevel.MethodIO;
            m_SolventATypeProperty.Writeable = true;
            m_SolventATypeProperty.Update(m_Driver.SolventTypeA);

            m_SolventBTypeProperty = m_Device.CreateProperty(Define.SolventB + Define.Type, ASE350Properties.HelpId.SolventBType, m_DDK.CreateString(Define.BufferSize));
            m_SolventBTypeProperty.AuditLevel = AuditLevel.InstrumentAction | AuditLevel.MethodIO;
            m_SolventBTypeProperty.Writeable = true;
            m_SolventBTypeProperty.Update(m_Driver.SolventTypeB);

            m_SolventCTypeProperty = m_Device.CreateProperty(Define.SolventC + Define.Type, ASE350Properties.HelpId.SolventCType, m_DDK.CreateString(Define.BufferSize));
            m_SolventCTypeProperty.AuditLevel = AuditLevel.InstrumentAction | AuditLevel.MethodIO;
            m_SolventCTypeProperty.Writeable = true;
            m_SolventCTypeProperty.Update(m_Driver.SolventTypeC);
        }

        /// <summary>
        /// Connect and Disconnect do no work here and always report success. Instrument traffic
        /// goes through m_Driver.Communication in UpdateStatus.
        /// </summary>
        public override bool Connect()
        {
            return true;
        }

        public override bool Disconnect()
        {
            return true;
        }

        /// <summary>
        /// Returns the owning device's name, not a name stored by this class.
        /// </summary>
        public override string DeviceName()
        {
            return m_Device.Name;
        }

        // Return the corresponding IDevice
        public override IDevice Device { get { return m_Device; } }

        // Update the status of the method subcomponent
        public override void UpdateStatus()
        {
            // No commands are sent while the main device is disconnected, so the properties keep
            // their last values.
            if (!m_MainDevice.IsDeviceConnected)
            {
                return;
            }

			// The same buffer serves both two-byte replies. BitConverter reads the Int16 from
			// offset 0 in the host's byte order.
			byte[] responseBytes = new byte[Define.BufferSize];
            // When a command fails, the matching property keeps its previous value. No error is
            // raised here.
            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetActualTemperature, responseBytes, sizeof(Int16)))
            {
                // Assigning through the property setter pushes the reading into the device
                // property via Update.
                ActualTemperature = BitConverter.ToInt16(responseBytes, 0);
            }

            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetTemperatureState, responseBytes, sizeof(Int16)))
            {
                TemperatureState = BitConverter.ToInt16(responseBytes, 0);
            }

            // Get method response is followed with method data
            responseBytes = new byte[Define.Size1K];
            // The reply needs a larger buffer. The expected length is the size of a method struct
            // built from the current properties; only its Size is used here.
            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetMethod, responseBytes, this.MethodStruct.Size))
            {
				// In simulation mode the reply is not parsed, so the properties keep their locally
				// set values.
				if (!m_Driver.SimulationMode)
				{
					// Convert the array into structures 
					MethodStruct methodStruct = ASE350Device.BytesToStruct<MethodStruct>(responseBytes);

					// Update the properties from the structure
					m_OvenTemperatureSetPointProperty.Update(methodStruct.Temperature);
					// Each field is written back without the set handler's logic, which mirrors
					// the instrument's stored method into the properties.
					m_StaticCycleTimeProperty.Update(methodStruct.StaticCycleTime);
					m_StaticCyclesProperty.Update(methodStruct.StaticCycles);
					m_PurgeTimeProperty.Update(methodStruct.PurgeTime);
					m_StaticRinseVolumeProperty.Update(methodStruct.StaticRinseVolume);
					m_SolventARatioProperty.Update(methodStruct.SolventARatio);
					m_SolventBRatioProperty.Update(methodStruct.SolventBRatio);
					m_SolventCRatioProperty.Update(methodStruct.SolventCRatio);
					m_CellTypeProperty.Update(methodStruct.CellType);
					m_CellSizeProperty.Update(methodStruct.CellSize);
					m_ModeProperty.Update(methodStruct.Mode);
					// The instrument reports flow as a step, so it is turned back into mL/min. An
					// out-of-range step shows as 0.
					m_FlowRateProperty.Update(FlowRateFromMethodStruct(methodStruct.FlowRate));
				}
			}
        }

        // Check the Symbol for possible preflight check errors
        // Also store the valid flags for specific Symbols which are needed in InsertProperties() preflight checking
        // Since Extract Mode can be changed by changing Method Mode property, we need to prevent the generic preflight logic to be performed 
        // Generic Preflight logic only checks the validity of properties based on current Extract Mode
        internal void CheckProperty(IPropertyAssignmentStep propertyAssignment)
        {
            // A null assignment is ignored and leaves every flag as it was.
            if (propertyAssignment != null)
            {
                // The -1 is only an initial value. GetIntegerPropertyValue's out parameter
                // replaces it before any comparison.
                int propertyValue = -1;
                // At most one branch runs per call. Assignments to the solvent types or to the
                // read-only temperature properties match none and change no flag. The assigned
                // flag is only ever set to true, while the retention flag is rewritten on every
                // call, so the last assignment to a property decides whether it counts as time
                // zero.
                if (propertyAssignment.Property == m_CellTypeProperty)
                {
                    m_ExtractPreflightProperties.CellType = true;
                    m_ExtractPreflightProperties.CellTypeRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);
                }
                else if (propertyAssignment.Property == m_ModeProperty)
                {
                    m_ExtractPreflightProperties.Mode = true;
                    m_ExtractPreflightProperties.ModeRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);
                }
                else if (propertyAssignment.Property == m_OvenTemperatureSetPointProperty)
                {
                    m_ExtractPreflightProperties.OvenTemperature = true;
                    m_ExtractPreflightProperties.OvenTemperatureRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);
                }
                else if (propertyAssignment.Property == m_StaticCycleTimeProperty)
                {
                    m_ExtractPreflightProperties.StaticTime = true;
                    m_ExtractPreflightProperties.StaticTimeRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);
                }
                else if (propertyAssignment.Property == m_StaticCyclesProperty)
                {
                    m_ExtractPreflightProperties.StaticCycles = true;
                    m_ExtractPreflightProperties.StaticCyclesRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);
                }
                else if (propertyAssignment.Property == m_PurgeTimeProperty)
                {
                    m_ExtractPreflightProperties.PurgeTime = true;
                    m_ExtractPreflightProperties.PurgeTimeRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);
                }
                else if (propertyAssignment.Property == m_StaticRinseVolumeProperty)
                {
                    m_ExtractPreflightProperties.StaticRinseVolume = true;
                    m_ExtractPreflightProperties.StaticRinseVolumeRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);
                }
                else if (propertyAssignment.Property == m_SolventARatioProperty)
                {
                    m_ExtractPreflightProperties.SolventRatioA = true;
                    m_ExtractPreflightProperties.SolventRatioARetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);
                    // NotZero is raised only when the value can be read and is nonzero. It is
                    // never cleared here, so one nonzero assignment keeps it true even if a later
                    // assignment sets 0.
                    if (ASE350Device.GetIntegerPropertyValue(propertyAssignment, out propertyValue) && propertyValue != 0)
                    {
                        m_ExtractPreflightProperties.SolventRatioANotZero = true;
                    }
                }
                else if (propertyAssignment.Property == m_SolventBRatioProperty)
                {
                    m_ExtractPreflightProperties.SolventRatioB = true;
                    m_ExtractPreflightProperties.SolventRatioBRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);
                    if (ASE350Device.GetIntegerPropertyValue(propertyAssignment, out propertyValue) && propertyValue != 0)
                    {
                        m_ExtractPreflightProperties.SolventRatioBNotZero = true;
                    }
                }
                else if (propertyAssignment.Property == m_SolventCRatioProperty)
                {
                    m_ExtractPreflightProperties.SolventRatioC = true;
                    m_ExtractPreflightProperties.SolventRatioCRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);
                    if (ASE350Device.GetIntegerPropertyValue(propertyAssignment, out propertyValue) && propertyValue != 0)
                    {
                        m_ExtractPreflightProperties.SolventRatioCNotZero = true;
                    }
                }
                else if (propertyAssignment.Property == m_CellSizeProperty)
                {
                    m_ExtractPreflightProperties.CellSize = true;
                    m_ExtractPreflightProperties.CellSizeRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);
                }
                else if (propertyAssignment.Property == m_FlowRateProperty)
                {
                    m_ExtractPreflightProperties.Flow = true;
                    m_ExtractPreflightProperties.FlowRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);
                }
            }
        }

        // Get all the invalid properties
        internal string InvalidProperties
        {
            // Builds a delimited list of required properties that CheckProperty never saw. The
            // seven method settings are always required. The three ratios are required unless the
            // mode is Gradient, cell size in Flow, Gradient and FixedVolume, and flow rate in Flow
            // and Gradient. For example, in Flow mode with only the mode assigned, every other
            // name is listed, including cell size and flow rate. An empty string means nothing is
            // missing.
            get
            {
                string properties = string.Empty;
				// The first candidate is appended directly. Every later one goes through
				// AddDelimiter, which is given the list built so far.
				if (!m_ExtractPreflightProperties.CellType)
                {
                    properties += m_CellTypeProperty.Name;
                }

                if (!m_ExtractPreflightProperties.Mode)
                {
                    properties = ASE350Device.AddDelimiter(properties) + m_ModeProperty.Name;
                }

                if (!m_ExtractPreflightProperties.OvenTemperature)
                {
                    properties = ASE350Device.AddDelimiter(properties) + m_OvenTemperatureSetPointProperty.Name;
                }

                if (!m_ExtractPreflightProperties.StaticTime)
                {
                    properties = ASE350Device.AddDelimiter(properties) + m_StaticCycleTimeProperty.Name;
                }

                if (!m_ExtractPreflightProperties.StaticCycles)
                {
                    properties = ASE350Device.AddDelimiter(properties) + m_StaticCyclesProperty.Name;
                }

                if (!m_ExtractPreflightProperties.PurgeTime)
                {
                    properties = ASE350Device.AddDelimiter(properties) + m_PurgeTimeProperty.Name;
                }

                if (!m_ExtractPreflightProperties.StaticRinseVolume)
                {
                    properties = ASE350Device.AddDelimiter(properties) + m_StaticRinseVolumeProperty.Name;
                }

                // In Gradient mode the ratio properties are not required.
                if (ExtractPreflightProperties.ExtractMode != ExtractMode.Gradient)
                {
                    if (!m_ExtractPreflightProperties.SolventRatioA)
                    {
                        properties = ASE350Device.AddDelimiter(properties) + m_SolventARatioProperty.Name;
                    }

                    if (!m_ExtractPreflightProperties.SolventRatioB)
                    {
                        properties = ASE350Device.AddDelimiter(properties) + m_SolventBRatioProperty.Name;
                    }

                    if (!m_ExtractPreflightProperties.SolventRatioC)
                    {
                        properties = ASE350Device.AddDelimiter(properties) + m_SolventCRatioProperty.Name;
                    }
                }

                // Cell size is required only in these three modes. Standard and Pressure skip it.
                if (ExtractPreflightProperties.ExtractMode == ExtractMode.Flow ||
                    ExtractPreflightProperties.ExtractMode == ExtractMode.Gradient ||
                    ExtractPreflightProperties.ExtractMode == ExtractMode.FixedVolume)
                {
                    if (!m_ExtractPreflightProperties.CellSize)
                    {
                        properties = ASE350Device.AddDelimiter(properties) + m_CellSizeProperty.Name;
                    }
                }

                // Flow rate is required only in Flow and Gradient modes.
                if (ExtractPreflightProperties.ExtractMode == ExtractMode.Flow ||
                    ExtractPreflightProperties.ExtractMode == ExtractMode.Gradient)
                {

                    if (!m_ExtractPreflightProperties.Flow)
                    {
                        properties = ASE350Device.AddDelimiter(properties) + m_FlowRateProperty.Name;
                    }
                }

                return properties;
            }
        }

        // Get all the properties which are not at the Time 0
        internal string PropertiesNotAtTimeZero
        {
            // Lists properties that were assigned but whose last assignment was not at retention
            // time zero. Properties never assigned are never listed. Unlike InvalidProperties, the
            // three ratios are checked in every mode. Cell size and flow rate keep the same mode
            // filters.
            get
            {
                string properties = string.Empty;

                // A property counts only if it was assigned and its retention did not equal
                // RetentionTimeZero, so an assignment at time zero is never listed.
                if (m_ExtractPreflightProperties.CellType && !m_ExtractPreflightProperties.CellTypeRetention)
                {
                    properties += m_CellTypeProperty.Name;
                }

                if (m_ExtractPreflightProperties.Mode && !m_ExtractPreflightProperties.ModeRetention)
                {
                    properties = ASE350Device.AddDelimiter(properties) + m_ModeProperty.Name;
                }

                if (m_ExtractPreflightProperties.OvenTemperature && !m_ExtractPreflightProperties.OvenTemperatureRetention)
                {
                    properties = ASE350Device.AddDelimiter(properties) + m_OvenTemperatureSetPointProperty.Name;
                }

                if (m_ExtractPreflightProperties.StaticTime && !m_ExtractPreflightProperties.StaticTimeRetention)
                {
                    properties = ASE350Device.AddDelimiter(properties) + m_StaticCycleTimeProperty.Name;
                }

                if (m_ExtractPreflightProperties.StaticCycles && !m_ExtractPreflightProperties.StaticCyclesRetention)
                {
                    properties = ASE350Device.AddDelimiter(properties) + m_StaticCyclesProperty.Name;
                }

                if (m_ExtractPreflightProperties.PurgeTime && !m_ExtractPreflightProperties.PurgeTimeRetention)
                {
                    properties = ASE350Device.AddDelimiter(properties) + m_PurgeTimeProperty.Name;
                }

                if (m_ExtractPreflightProperties.StaticRinseVolume && !m_ExtractPreflightProperties.StaticRinseVolumeRetention)
                {
                    properties = ASE350Device.AddDelimiter(properties) + m_StaticRinseVolumeProperty.Name;
                }

                if (m_ExtractPreflightProperties.SolventRatioA && !m_ExtractPreflightProperties.SolventRatioARetention)
                {
                    properties = ASE350Device.AddDelimiter(properties) + m_SolventARatioProperty.Name;
                }

                if (m_ExtractPreflightProperties.SolventRatioB && !m_ExtractPreflightProperties.SolventRatioBRetention)
                {
                    properties = ASE350Device.AddDelimiter(properties) + m_SolventBRatioProperty.Name;
                }

                if (m_ExtractPreflightProperties.SolventRatioC && !m_ExtractPreflightProperties.SolventRatioCRetention)
                {
                    properties = ASE350Device.AddDelimiter(properties) + m_SolventCRatioProperty.Name;
                }

                // Cell size is reported only in the modes where InvalidProperties also requires
                // it.
                if (ExtractPreflightProperties.ExtractMode == ExtractMode.Flow ||
                    ExtractPreflightProperties.ExtractMode == ExtractMode.Gradient ||
                    ExtractPreflightProperties.ExtractMode == ExtractMode.FixedVolume)
                {
                    if (m_ExtractPreflightProperties.CellSize && !m_ExtractPreflightProperties.CellSizeRetention)
                    {
                        properties = ASE350Device.AddDelimiter(properties) + m_CellSizeProperty.Name;
                    }
                }

                // The same Flow and Gradient filter as InvalidProperties applies to flow rate
                // here.
                if (ExtractPreflightProperties.ExtractMode == ExtractMode.Flow ||
                    ExtractPreflightProperties.ExtractMode == ExtractMode.Gradient)
                {
                    if (m_ExtractPreflightProperties.Flow && !m_ExtractPreflightProperties.FlowRetention)
                    {
                        properties = ASE350Device.AddDelimiter(properties) + m_FlowRateProperty.Name;
                    }
                }
                return properties;
            }
        }


        // Set proeprty callbacks
        private void OnSetMethodProperty(SetPropertyEventArgs args)
        {
            // The mode test is a separate if rather than the head of the else-if chain. The
            // property objects are distinct, though, so only one branch matches. Each numeric
            // branch narrows the value to short (float for temperature, a step for flow), writes
            // it to the main device's Method, then queues SetMethod with that Method's full struct
            // at args.RetentionTime. Every change therefore sends all method fields, not just the
            // one that changed. Any exception is turned into an InstrumentError audit message
            // rather than passed on.
            try
            {
                if (args.Property == m_ModeProperty)
                {
                    m_MainDevice.Method.Mode = (short)ASE350Device.GetIntegerValue(args);
                    // The value is stored before MethodStruct is read, so the queued command is
                    // built after the assignment.
                    m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetMethod, m_MainDevice.Method.MethodStruct);
                }
                // Temperature set point
                if (args.Property == m_OvenTemperatureSetPointProperty)
                {
                    // The set point is kept as a float, matching the float Temperature field of
                    // MethodStruct.
                    m_MainDevice.Method.TemperatureSetPoint = ASE350Device.GetFloatValue(args);
                    m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetMethod, m_MainDevice.Method.MethodStruct);
                }
                else if (args.Property == m_StaticCycleTimeProperty)
                {
                    m_MainDevice.Method.StaticCycleTime = (short)ASE350Device.GetIntegerValue(args);
                    m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetMethod, m_MainDevice.Method.MethodStruct);
                }
                else if (args.Property == m_StaticCyclesProperty)
                {
                    m_MainDevice.Method.StaticCycles = (short)ASE350Device.GetIntegerValue(args);
                    m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetMethod, m_MainDevice.Method.MethodStruct);
                }
                else if (args.Property == m_PurgeTimeProperty)
                {
                    m_MainDevice.Method.PurgeTime = (short)ASE350Device.GetIntegerValue(args);
                    m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetMethod, m_MainDevice.Method.MethodStruct);
                }
                else if (args.Property == m_StaticRinseVolumeProperty)
                {
                    m_MainDevice.Method.StaticRinseVolume = (short)ASE350Device.GetIntegerValue(args);
                    m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetMethod, m_MainDevice.Method.MethodStruct);
                }
                else if (args.Property == m_CellTypeProperty)
                {
					m_MainDevice.Method.CellType = (short)ASE350Device.GetIntegerValue(args);
					m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetMethod, m_MainDevice.Method.MethodStruct);
                }
                else if (args.Property == m_CellSizeProperty)
                {
                    m_MainDevice.Method.CellSize = (short)ASE350Device.GetIntegerValue(args);
                    m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetMethod, m_MainDevice.Method.MethodStruct);
                }
                else if (args.Property == m_FlowRateProperty)
                {
                    // The mL/min value becomes a step before it is stored. For example, 2.5
                    // becomes step 5; anything above 5.0 becomes step 0.
                    m_MainDevice.Method.FlowRate = FlowRateToMethodStruct(ASE350Device.GetFloatValue(args));
                    m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetMethod, m_MainDevice.Method.MethodStruct);
                }
                else if (args.Property == m_SolventARatioProperty)
                {
                    m_MainDevice.Method.SolventARatio = (short)ASE350Device.GetIntegerValue(args);
                    m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetMethod, m_MainDevice.Method.MethodStruct);
                }
                else if (args.Property == m_SolventBRatioProperty)
                {
                    m_MainDevice.Method.SolventBRatio = (short)ASE350Device.GetIntegerValue(args);
                    m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetMethod, m_MainDevice.Method.MethodStruct);
                }
                else if (args.Property == m_SolventCRatioProperty)
                {
                    m_MainDevice.Method.SolventCRatio = (short)ASE350Device.GetIntegerValue(args);
                    m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetMethod, m_MainDevice.Method.MethodStruct);
                }
                else if (args.Property == m_SolventATypeProperty)
                {
                    // Solvent types queue no command, because MethodStruct always sends 0 for its
                    // solvent type fields. The text is stored in the property and in the driver's
                    // ConfigInfo.
                    string solventType = ASE350Device.GetStringValue(args);
                    SolventAType = solventType;
                    m_MainDevice.Driver.ConfigInfo.SolventTypeA = solventType;
                }
                else if (args.Property == m_SolventBTypeProperty)
                {
                    string solventType = ASE350Device.GetStringValue(args);
                    SolventBType = solventType;
                    m_MainDevice.Driver.ConfigInfo.SolventTypeB = solventType;
                }
                else if (args.Property == m_SolventCTypeProperty)
                {
                    string solventType = ASE350Device.GetStringValue(args);
                    SolventCType = solventType;
                    m_MainDevice.Driver.ConfigInfo.SolventTypeC = solventType;
                }
            }
            catch (System.Exception exception)
            {
                // The message carries the handler name and the exception text, and is formatted
                // with the current culture.
                string message = String.Format(CultureInfo.CurrentCulture, "OnSetMethodProperty: {0}", exception.Message);
                Device.AuditMessage(AuditLevel.InstrumentError, message);
            }
        }

        // Querry mode
        internal int Mode
        {
            get
            {
                // Returns 0 when the property has no value. The setter and all the sibling setters
                // below write through Update.
                return m_ModeProperty.Value ?? 0;
            }
            set
            {
                m_ModeProperty.Update(value);
            }
        }
        // Querry temperature state
        internal int TemperatureState
        {
            get
            {
                // Reads back the boolean state as 0 or 1. UpdateStatus writes the instrument's
                // reply through the setter.
                return m_OvenTemperatureStateProperty.Value ?? 0;
            }
            set
            {
                m_OvenTemperatureStateProperty.Update(value);
            }
        }
        // Querry Temperature Setpoint
        internal float TemperatureSetPoint
        {
            get
            {
                // The double property is narrowed to float, and a missing value reads as 0.
                return (float)(m_OvenTemperatureSetPointProperty.Value ?? 0);
            }
            set
            {
                m_OvenTemperatureSetPointProperty.Update(value);
            }
        }

        // Querry Actual Temperature
        internal int ActualTemperature
        {
            get
            {
                // Holds the integer reading from GetActualTemperature, or 0 when there is no
                // value.
                return m_OvenActualTemperatureProperty.Value ?? 0;
            }
            set
            {
                m_OvenActualTemperatureProperty.Update(value);
            }
        }

        // Querry static cycle time
        internal int StaticCycleTime
        {
            get
            {
                return m_StaticCycleTimeProperty.Value ?? 0;
            }
            set
            {
                m_StaticCycleTimeProperty.Update(value);
            }
        }

        // Querry static cycles
        internal int StaticCycles
        {
            get
            {
                return m_StaticCyclesProperty.Value ?? 0;
            }
            set
            {
                m_StaticCyclesProperty.Update(value);
            }
        }

        // Querry purge time
        internal int PurgeTime
        {
            get
            {
                return m_PurgeTimeProperty.Value ?? 0;
            }
            set
            {
                m_PurgeTimeProperty.Update(value);
            }
        }

        // Querry static rinse volume
        internal int StaticRinseVolume
        {
            get
            {
                return m_StaticRinseVolumeProperty.Value ?? 0;
            }
            set
            {
                m_StaticRinseVolumeProperty.Update(value);
            }
        }

        // Querry cell type
        internal int CellType
        {
            get
            {
                return m_CellTypeProperty.Value ?? 0;
            }
            set
            {
                m_CellTypeProperty.Update(value);
            }
        }

        // Querry cell size
        internal int CellSize
        {
            get
            {
                return m_CellSizeProperty.Value ?? 0;
            }
            set
            {
                m_CellSizeProperty.Update(value);
            }
        }

        /// <summary>
        /// The flow rate in mL/min as stored in the property, before any conversion to a step.
        /// </summary>
        internal double FlowRateNative
        {
            get
            {
                return m_FlowRateProperty.Value ?? 0;
            }
        }

        /// <summary>
        /// The flow rate in instrument steps. The getter converts the current mL/min value; the
        /// setter converts a step back. For example, setting 6 stores 3.0, and reading then returns
        /// 6.
        /// </summary>
        internal short FlowRate
        {
            get
            {
                return FlowRateToMethodStruct(m_FlowRateProperty.Value ?? 0);
            }
            set
            {
                m_FlowRateProperty.Update(FlowRateFromMethodStruct(value));
            }
        }


        /// <summary>
        /// True only when all three ratios are 0. A missing value counts as 0 through the getters'
        /// fallback.
        /// </summary>
        internal bool IsAllSolventRatioZero
        {
            get
            {
                return ((SolventARatio == 0) && (SolventBRatio == 0) && (SolventCRatio == 0));
            }
        }

        // Querry solvent ratio
        internal int SolventARatio
        {
            // The ratio getters fall back to 0 for a missing value, matching how
            // IsAllSolventRatioZero reads them.
            get
            {
                return m_SolventARatioProperty.Value ?? 0;
            }
            set
            {
                m_SolventARatioProperty.Update(value);
            }
        }

        internal int SolventBRatio
        {
            get
            {
                return m_SolventBRatioProperty.Value ?? 0;
            }
            set
            {
                m_SolventBRatioProperty.Update(value);
            }
        }

        internal int SolventCRatio
        {
            get
            {
                return m_SolventCRatioProperty.Value ?? 0;
            }
            set
            {
                m_SolventCRatioProperty.Update(value);
            }
        }

        internal string SolventAType
        {
            get
            {
                // Returns the stored text, or String.Empty when it has length 0.
                return m_SolventATypeProperty.Value.Length > 0 ? m_SolventATypeProperty.Value : String.Empty;
            }
            set
            {
                m_SolventATypeProperty.Update(value);
            }
        }

        internal string SolventBType
        {
            get
            {
                return m_SolventBTypeProperty.Value.Length > 0 ? m_SolventBTypeProperty.Value : String.Empty;
            }
            set
            {
                m_SolventBTypeProperty.Update(value);
            }
        }

        internal string SolventCType
        {
            get
            {
                return m_SolventCTypeProperty.Value.Length > 0 ? m_SolventCTypeProperty.Value : String.Empty;
            }
            set
            {
                m_SolventCTypeProperty.Update(value);
            }
        }

        // Get the method struct
        internal MethodStruct MethodStruct
        {
            // Builds a fresh struct from the current property values on every read. Valid, the
            // three solvent type fields and Dummy are fixed at 0, Pressure comes from
            // Define.MethodPressure, and flow is turned into a step. These casts have no ??
            // fallback, so each property must hold a value; Init gives every one a default.
            get
            {
                MethodStruct methodStruct = new MethodStruct
                {
                    Valid = 0,
                    Temperature = (float)m_OvenTemperatureSetPointProperty.Value,
                    StaticCycleTime = (short)m_StaticCycleTimeProperty.Value,
                    StaticCycles = (short)m_StaticCyclesProperty.Value,
                    PurgeTime = (short)m_PurgeTimeProperty.Value,
                    StaticRinseVolume = (short)m_StaticRinseVolumeProperty.Value,
                    SolventAType = 0,
                    SolventBType = 0,
                    SolventCType = 0,
                    SolventARatio = (short)m_SolventARatioProperty.Value,
                    SolventBRatio = (short)m_SolventBRatioProperty.Value,
                    SolventCRatio = (short)m_SolventCRatioProperty.Value,
                    CellType = (short)m_CellTypeProperty.Value,
                    CellSize = (short)m_CellSizeProperty.Value,
                    Mode = (short)m_ModeProperty.Value,
                    Pressure = (short)Define.MethodPressure,
                    FlowRate = FlowRateToMethodStruct((double)m_FlowRateProperty.Value),
                    Dummy = 0
                };

                return methodStruct;
            }
        }

        /// <summary>
        /// Returns the same flag object that CheckProperty fills. Flags therefore build up across
        /// calls, and this class creates a new object only when Init runs.
        /// </summary>
        internal ExtractPreflightProperties ExtractPreflightProperties
        {
            get
            {
                return this.m_ExtractPreflightProperties;
            }
        }
    }
}
