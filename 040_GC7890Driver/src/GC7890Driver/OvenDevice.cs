/*
 * Exposes the GC oven to the data system as a Temperature structure (actual value, nominal
 * setpoint with ramp handling, upper limit), a temperature control switch and an equilibration
 * time. Five cryo settings are added when the configured cryo type is not "NONE". CreateDevice
 * returns no device when the oven is not installed. CreateCmSymbols builds the symbols in a fixed
 * order and ends by collecting the setpoint properties into SharableSymbols. Before a run,
 * PrepareMethod fills the initial hold time when the program has no oven ramp, CompareConfig
 * checks the method's oven configuration, and the preflight checks apply ramp, setpoint,
 * upper-limit and column-protection rules.
 */
using System;

using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.Symbols.Extensions;


using Agilent.Analytical.WS7890.Client;

using GC7890Client;
using GC7890ConfigHelper;
using GC7890Helper;
using GC7890Toolbox;
using GC7890Driver.Properties;


namespace GC7890Driver {
    /// <summary>
    /// Oven device
    /// </summary>
    internal class OvenDevice : CmDevice {

        // Temperature structure
        private IStruct m_TempStruct;

        // Symbols
        private CmDoubleSymbol m_TempVal;
        /// <summary>
        /// Setpoint of the temperature structure; its property carries ramp syntax and is the
        /// structure's default set property.
        /// </summary>
        private CmDoubleSymbol m_TempNom;
        /// <summary>
        /// Starts at MaxTemperature and is compared with the nominal in CheckUpperLimit.
        /// </summary>
        private CmDoubleSymbol m_UpperLimit;
        private CmOnOffSymbol m_TempCtrl;
        private CmDoubleSymbol m_EquilTime;
        /// <summary>
        /// Cryo fields stay null unless CryoType differs from "NONE"; CreateCmSymbols and
        /// CollectSharableSymbols test the same condition and must stay in step.
        /// </summary>
        private CmOnOffSymbol m_Cryo;
        private CmOnOffSymbol m_QuickCool;
        private CmDoubleSymbol m_CryoTimeout;
        private CmOnOffSymbol m_CryoTimeoutOn;
        private CmOnOffSymbol m_CryoFault;

        // Configuration
		internal override TimebaseLocation InstalledOnTimebase
		{
			get
			{
				// Casts the extended configuration to ExtendedConfig; any other runtime type
				// throws InvalidCastException.
				return ((ExtendedConfig)this.Config.ExtendedConfiguration).InstalledOnInstrument;
            }
		}

        /// <summary>
        /// Returns the temperature nominal symbol.
        /// </summary>
        internal CmDoubleSymbol TempNom {
            get {
                return m_TempNom;
            }
        }

        /// <summary>
        /// Returns the temperature control symbol.
        /// </summary>
        internal CmOnOffSymbol TempCtrl {
            get {
                return m_TempCtrl;
            }
        }

        /// <summary>
        /// create an instance of OvenDevice
        /// </summary>
        /// <param name="ddk">DDK interface.</param>
        /// <param name="OvenCfg">Oven configuration.</param>
        public static OvenDevice CreateDevice(IDDK ddk, OvenConfig OvenCfg, DeviceManager DeviceMgr) {
            // A not-installed oven yields null, so callers must handle a missing oven device.
            if (!OvenCfg.ExtendedConfiguration.Installed) {
                return null;
            }
            return new OvenDevice(ddk, OvenCfg, DeviceMgr);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ddk">DDK interface.</param>
        /// <param name="OvenCfg">Oven configuration.</param>
        protected OvenDevice(IDDK ddk, OvenConfig OvenCfg, DeviceManager DeviceMgr) :
            base(ddk, OvenCfg, DeviceMgr) {
        }


        /// <summary>
        /// Create the Chromeleon device symbols.
        /// </summary>
        /// <param name="ParentDevice">The parent device in the device hierarchy.</param>
        /// <returns>true if completed successfully</returns>
        override public bool CreateCmSymbols(IDevice ParentDevice) {
            try {
                // Does not call base.CreateCmSymbols; the parent device itself owns the oven
                // symbols and the SmartRampsFunctionActive attribute.
                m_DdkDevicePointer = ParentDevice;

                ((IAttributeDefinition)m_DdkDevicePointer).AddVoid(AttributeID.SmartRampsFunctionActive);

                CreateTemp();
                CreateTempCtrl();
                // Needs both CreateTemp and CreateTempCtrl to have run; registers the control
                // switch's on/off callback as a dependent of the nominal, with OnOffState.On as
                // its argument.
                m_TempNom.Attach(new DependendPropertyCallback(m_TempCtrl.OnPropertyCallback_OnOff), OnOffState.On);
                CreateEquilTime();

                // Create the cryo symbols
                if (this.Config.ExtendedConfiguration.CryoType != "NONE") {
                    CreateCryo();
                    CreateQuickCool();
                    CreateCryoTimeout();
                    CreateCryoTimeoutOn();
                    CreateCryoFault();
                }

                //Collect sharble symbol
                CollectSharableSymbols();
            }
            catch (Exception ex) {
                // Any exception is traced and ends creation with false; symbols created up to that
                // point remain assigned.
                System.Diagnostics.Trace.WriteLine(ex.Message);
                return false;
            }

            return true;
        }

        internal override void PrepareMethod(PreflightData Data) {
            if (!Data.PreflightEventArguments.RunContext.IsManual)
            {
                // Scans the program for a ramp step that starts on the oven nominal; if one is
                // found, the hold time is left as it is.
                bool isRamp = false;

                foreach (IProgramStep programStep in Data.PreflightEventArguments.RunContext.ProgramSteps) {
                    IRampStep rampStep = programStep as IRampStep;
                    // Non-ramp steps give null through the null-conditional operator, which does
                    // not equal the nominal property, so only a ramp on this oven's nominal stops
                    // the scan.
                    if (rampStep?.StartValue.Property == m_TempNom.DoubleProperty) {
                        isRamp = true;
                        break;
                    }
                }

                if (!isRamp) {
                    double minutes = Data.PreflightEventArguments.RunContext.ProgramTime.Minutes;
                    // Without an oven ramp, the initial temperature is held for the program
                    // length: 12.5 minutes gives 12.5, while 0 or a negative value becomes 0.0001.
                    Data.GC_Method.GC.Oven.Setpoints.Temperature.InitialHoldTime = minutes > 0 ? minutes : 0.0001;
                }
            }
        }

        /// <summary>
        /// Compare the current device configurations with the method
        /// </summary>
        /// <param name="configManager">config manager of the method</param>
        /// <returns>true if successfull</returns>
        public override bool CompareConfig(ConfigManager configManager) {
            // Starts from the base result; the &= below keeps a base failure even when the cryo
            // types match.
            bool isOk = base.CompareConfig(configManager);

            OvenConfig methodConfig = configManager.GetOvenConfig();
            if (methodConfig != null && methodConfig.ExtendedConfiguration.Installed) {
                // Compares the configured cryo type with the method's, reporting under the CRYO
                // resource name.
                isOk &= ConfigCompareHelper.CheckModelName(m_DdkDevicePointer, this.Config.ExtendedConfiguration.CryoType, methodConfig.ExtendedConfiguration.CryoType, OvenResources.CRYO);
            }
            else {
                // A method without an oven configuration, or with the oven not installed, fails
                // the comparison with an error audit.
                m_DdkDevicePointer.AuditMessage(AuditLevel.Error, Resources.ERR_DEVICE_NOT_INSTALLED);
                isOk = false;
            }
            return isOk;
        }

        /// <summary>
        /// Builds the Temperature structure; its three doubles share the MinTemperature to
        /// MaxTemperature range and the instrument map of the configured instrument.
        /// </summary>
        private void CreateTemp() {

            // Create the structure
            m_TempStruct = m_DdkDevicePointer.CreateStruct("Temperature", OvenResources.HID_TEMP);

            // Temperature value
            m_TempVal = new CmDoubleSymbol(m_DDK, m_TempStruct, StandardPropertyID.ActualValue, "Value", OvenResources.HID_TEMPVAL,
                                            Config.ExtendedConfiguration.MinTemperature,
                                            Config.ExtendedConfiguration.MaxTemperature,
                                            1, SymbolUnitTemperature, null, null,
                                            m_DeviceManager.GetInstrumentMap(this.Config.ExtendedConfiguration.InstalledOnInstrument));
            // The actual value is bound to a single status path.
            m_TempVal.CustomizeSymbol("GC_Status.Oven.Actual");

            m_TempNom = new CmDoubleSymbol(m_DDK, m_TempStruct, StandardPropertyID.NominalValue, "Nominal", OvenResources.HID_TEMPNOM,
                                            Config.ExtendedConfiguration.MinTemperature,
                                            Config.ExtendedConfiguration.MaxTemperature,
                                            1, SymbolUnitTemperature, null, null,
                                            m_DeviceManager.GetInstrumentMap(this.Config.ExtendedConfiguration.InstalledOnInstrument));
            m_TempNom.CustomizeSymbol("GC_Method.GC.Oven.Setpoints.Temperature.InitialValue",
                                        "GC_Method.GC.Oven.Setpoints.Temperature.InitialValue");
            m_TempNom.CustomizeSymbol(true); //save only

            m_UpperLimit = new CmDoubleSymbol(m_DDK, m_TempStruct, StandardPropertyID.UpperLimit, "UpperLimit", OvenResources.HID_TEMPUPPERLIMIT,
                                            Config.ExtendedConfiguration.MinTemperature,
                                            Config.ExtendedConfiguration.MaxTemperature,
                                            1, SymbolUnitTemperature, null, null,
                                            m_DeviceManager.GetInstrumentMap(this.Config.ExtendedConfiguration.InstalledOnInstrument));
            m_UpperLimit.CustomizeSymbol("EffectiveConfiguration.Variable.Oven.MaximumTemperature",
                                        "GC_Config.Variable.Oven.MaximumTemperature");
            m_UpperLimit.CustomizeSymbol(true);  //save only

            (m_TempNom.DoubleProperty as IProperty).RampSyntax = true;

            (m_TempStruct as IAttributeDefinition).AddVoid(AttributeID.SmartRampsFunctionActive);
            // Ramp handling is set up after ramp syntax is switched on for the nominal's property
            // and takes MaxTemperatureRate as its rate bound; the ramp maps onto the method's
            // Temperature node.
            m_TempNom.InitializeRampHandling(m_TempNom.DoubleProperty, Config.ExtendedConfiguration.MaxTemperatureRate, 20, 1, 3);
            m_TempNom.CustomizeRamp("GC_Method.GC.Oven.Setpoints.Temperature");

            // Default props
            m_TempStruct.DefaultGetProperty = m_TempVal.DoubleProperty;
            // Reading the structure returns the actual value, and writing it sets the nominal.
            m_TempStruct.DefaultSetProperty = m_TempNom.DoubleProperty;

            // Value and nominal start at 20 in the temperature unit and the upper limit at
            // MaxTemperature, so the default nominal passes CheckUpperLimit whenever
            // MaxTemperature is at least 20.
            m_TempVal.InitialUpdate(20);
            m_TempNom.InitialUpdate(20);
            m_UpperLimit.InitialUpdate(Config.ExtendedConfiguration.MaxTemperature);
        }

        private void CreateTempCtrl() {
            m_TempCtrl = new CmOnOffSymbol(m_DDK, m_DdkDevicePointer, "TempCtrl", OvenResources.HID_TEMPCTRL);
            // The State path is passed once with the true flag and once as the second path with a
            // null first path.
            m_TempCtrl.CustomizeSymbol("GC_Method.GC.Oven.Setpoints.Temperature.State", true);
            m_TempCtrl.CustomizeSymbol(null, "GC_Method.GC.Oven.Setpoints.Temperature.State");
            m_TempCtrl.InitialUpdate(0);
        }

        private void CreateEquilTime() {
            // Sits outside the temperature structure; limited to MinEquilibrationTime through
            // MaxEquilibrationTime in minutes and starts at 0.
            m_EquilTime = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer, null, "EquilibrationTime", OvenResources.HID_EQUILTIME,
                                            Config.ExtendedConfiguration.MinEquilibrationTime,
                                            Config.ExtendedConfiguration.MaxEquilibrationTime,
                                            2, "min", null, null,
                                            m_DeviceManager.GetInstrumentMap(this.Config.ExtendedConfiguration.InstalledOnInstrument));
            m_EquilTime.CustomizeSymbol("GC_Method.GC.Oven.Setpoints.EquilibrationTime",
                                        "GC_Method.GC.Oven.Setpoints.EquilibrationTime");
            m_EquilTime.CustomizeSymbol(true); //save only
            m_EquilTime.InitialUpdate(0);
        }

        private void CreateCryo() {
            // Cryo, QuickCool, CryoTimeoutOn and CryoFault are on/off symbols bound to matching
            // Oven.Setpoints paths, and each starts off.
            m_Cryo = new CmOnOffSymbol(m_DDK, m_DdkDevicePointer, "Cryo", OvenResources.HID_CRYO);
            m_Cryo.CustomizeSymbol("GC_Method.GC.Oven.Setpoints.UseCryo",
                                    "GC_Method.GC.Oven.Setpoints.UseCryo");
            m_Cryo.CustomizeSymbol(true);
            m_Cryo.InitialUpdate(0);
        }

        private void CreateQuickCool() {
            m_QuickCool = new CmOnOffSymbol(m_DDK, m_DdkDevicePointer, "QuickCool", OvenResources.HID_QUICKCOOL);
            m_QuickCool.CustomizeSymbol("GC_Method.GC.Oven.Setpoints.QuickCool",
                                        "GC_Method.GC.Oven.Setpoints.QuickCool");
            m_QuickCool.CustomizeSymbol(true);
            m_QuickCool.InitialUpdate(0);
        }

        private void CreateCryoTimeout() {
            // Bounded by MinCryoTimeout and MaxCryoTimeout in minutes and starts at 0.
            m_CryoTimeout = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer, null, "CryoTimeout", OvenResources.HID_CRYOTIMEOUT,
                                                Config.ExtendedConfiguration.MinCryoTimeout,
                                                Config.ExtendedConfiguration.MaxCryoTimeout,
                                                2, "min", null, null,
                                                m_DeviceManager.GetInstrumentMap(this.Config.ExtendedConfiguration.InstalledOnInstrument));

            m_CryoTimeout.CustomizeSymbol("GC_Method.GC.Oven.Setpoints.Timeout",
                                            "GC_Method.GC.Oven.Setpoints.Timeout");
            m_CryoTimeout.CustomizeSymbol(true);
            m_CryoTimeout.InitialUpdate(0);
        }

        private void CreateCryoTimeoutOn() {
            m_CryoTimeoutOn = new CmOnOffSymbol(m_DDK, m_DdkDevicePointer, "CryoTimeoutOn", OvenResources.HID_CRYOTIMEOUTON);
            // Binds to the TimeoutDetection setting, separate from the CryoTimeout value above.
            m_CryoTimeoutOn.CustomizeSymbol("GC_Method.GC.Oven.Setpoints.TimeoutDetection",
                                            "GC_Method.GC.Oven.Setpoints.TimeoutDetection");
            m_CryoTimeoutOn.CustomizeSymbol(true);
            m_CryoTimeoutOn.InitialUpdate(0);
        }

        private void CreateCryoFault() {
            m_CryoFault = new CmOnOffSymbol(m_DDK, m_DdkDevicePointer, "CryoFault", OvenResources.HID_CRYOFAULT);
            m_CryoFault.CustomizeSymbol("GC_Method.GC.Oven.Setpoints.FaultDetection",
                                        "GC_Method.GC.Oven.Setpoints.FaultDetection");
            m_CryoFault.CustomizeSymbol(true);
            m_CryoFault.InitialUpdate(0);
        }

        private void CollectSharableSymbols() {
            // Clears first so the collection holds only the properties added by this call.
            SharableSymbols.Clear();
            // Only setpoints and limits are shared; the actual temperature value is left out.
            SharableSymbols.Add(m_UpperLimit.DoubleProperty, null);
            SharableSymbols.Add(m_TempNom.DoubleProperty, null);
            SharableSymbols.Add(m_TempCtrl.IntProperty, null);
            SharableSymbols.Add(m_EquilTime.DoubleProperty, null);
            // Must match the condition in CreateCmSymbols, because the cryo fields are null
            // otherwise.
            if (Config.ExtendedConfiguration.CryoType != "NONE") {
                SharableSymbols.Add(m_Cryo.IntProperty, null);
                SharableSymbols.Add(m_QuickCool.IntProperty, null);
                SharableSymbols.Add(m_CryoTimeout.DoubleProperty, null);
                SharableSymbols.Add(m_CryoTimeoutOn.IntProperty, null);
                SharableSymbols.Add(m_CryoFault.IntProperty, null);
            }
        }

        /// <summary>
        /// Returnes the driver specific hardware configuration information for this device.
        /// </summary>
        public OvenConfig Config {
            // The as-cast yields null when m_Config is not an OvenConfig, and any
            // Config.ExtendedConfiguration access would then throw.
            get { return m_Config as OvenConfig; }
        }

        public override void PreflightEndSemanticCheck(PreflightEventArgs pgmContext) {
            base.PreflightEndSemanticCheck(pgmContext);


            // Ramp rules for the nominal are checked before the control switch is linked to the
            // nominal setpoint.
            Preflighting.RampConstraints(this.m_DdkDevicePointer, pgmContext, m_TempNom);
            Preflighting.ControlSetpointConstraints(this.m_DdkDevicePointer, pgmContext, m_TempCtrl.IntProperty, m_TempNom.DoubleProperty);
        }

        public override void PreflightEndReadyCheck(PreflightEventArgs pgmContext) {
            base.PreflightEndReadyCheck(pgmContext);

            // The upper limit maps to configuration paths and may only be set in a manual run.
            Preflighting.OnlySettableInManualMode(this.m_DdkDevicePointer, pgmContext, m_UpperLimit.DoubleProperty);

            CheckUpperLimit(pgmContext);

            // Column protection is checked for both the on/off switch and the nominal, against the
            // device manager's column list.
            Preflighting.ProtectColumnContrainsOven(this.m_DdkDevicePointer, pgmContext, m_TempCtrl.IntProperty, this.m_DeviceManager.ColumnDeviceList);
            Preflighting.ProtectColumnContrainsOven(this.m_DdkDevicePointer, pgmContext, m_TempNom.DoubleProperty, this.m_DeviceManager.ColumnDeviceList);
        }

        private void CheckUpperLimit(PreflightEventArgs pgmContext) {
            // Fails when the program's nominal exceeds the upper limit; the ErrorManual audit puts
            // the upper-limit property name into the resource message.
            if (!Preflighting.CheckEqualOrLower(this.m_DdkDevicePointer, pgmContext, m_TempNom.DoubleProperty, m_UpperLimit.DoubleProperty)) {
                this.m_DdkDevicePointer.AuditMessage(AuditLevel.ErrorManual, string.Format(OvenResources.MSG_SET_UPPERLIMIT_MANUAL, m_UpperLimit.DoubleProperty.Name));
            }
        }
    }
}
