/*
 * Builds the data-system side of an autosampler injector tower and turns its sample-prep commands
 * into transactions for the instrument. CreateCmSymbols sets this up in a fixed order. It first
 * creates the mode, air-gap and layer-volume symbols and the Ready property. Next come the shared
 * parameter types. Last come the seven prep commands, and their handlers read the parameters,
 * format them as strings and post them through the communication singleton. Preflight hooks check
 * three things: air-gap and layer-volume values against what the instrument can represent,
 * Init/Done bracketing of prep steps in a program, and the total volume drawn per sample in
 * layered modes. The shared Ready property is set to 0 by Init and back to 1 when a Done
 * transaction reports completion.
 */
namespace GC7890Driver
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Agilent.Analytical.WS7890.Client;
    using CmHelpers;
    using Mivotor.Torrerix;
    using Mivotor.Torrerix.DDK;
    using Mivotor.Torrerix.Symbols;

    using GC7890Client;
    using GC7890ConfigHelper;
    using GC7890Communication;
    using GC7890Helper;

    /// <summary>
    /// Injector device with layered injection modes and programmable sample prep; all symbol and
    /// command fields below are filled only by CreateCmSymbols, so every other member assumes that
    /// call has succeeded.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Clearly implemented split into method etc. but easier to read if everything is here")]
    internal class Injector_7693A_Device : InjectorDevice
    {
        // the sample-prep commands are written to the audit trail of the sample
        private const AuditLevel SamplePrepAuditLevel = AuditLevel.OnSample;

        //CmSymbols
        //COMMON
        protected CmIntSymbol m_Mode;

        /// <summary>
        /// Parameter types shared by several prep commands; they are created in CreateCommonTypes
        /// and must exist before any CreatePrepCmd* method that passes them to AddParameter runs.
        /// </summary>
        protected Mivotor.Torrerix.Symbols.ITypeInt m_typeTurretPosition;
        protected Mivotor.Torrerix.Symbols.ITypeDouble m_typeOffset;
        protected Mivotor.Torrerix.Symbols.ITypeInt m_typeAirGap;
        protected Mivotor.Torrerix.Symbols.ITypeInt m_typeDelay;
        protected Mivotor.Torrerix.Symbols.ITypeInt m_typeVolume;

        /// <summary>
        /// Air gap of the first sample layer, reflected at Sample[0].
        /// </summary>
        protected CmAirGapSymbol m_AirGap;

        /// <summary>
        /// Syringe size assumed by the range checks when the syringe property has no value, so a
        /// check still yields a number instead of failing.
        /// </summary>
        private const double DUMMY_SYRINGE_SIZE = 42.0;
        /// <summary>
        /// The air-gap limit is this fraction of the syringe size, e.g. a syringe size of 10 allows
        /// at most 1.
        /// </summary>
        private const double MAX_AIR_GAP_FACTOR = 0.1;

        protected Mivotor.Torrerix.Symbols.ICommand m_PrepCmdDispense;
        /// <summary>
        /// Parameter names are also the lookup keys: handlers find parameter values with
        /// FindParameter and CommandParameterHelper by these strings, so a name must match between
        /// the Create and OnCommand methods.
        /// </summary>
        protected const string FROM_PARAMETER = "From";
        protected const string VOLUME_PARAMETER = "Volume";
        protected const string OFFSET_PARAMETER = "Offset";
        protected const string DRAW_SPEED_PARAMETER = "DrawSpeed";
        protected const string DISPENSE_SPEED_PARAMETER = "DispenseSpeed";
        protected const string DELAY_PARAMETER = "Delay";
        protected const string AIRGAP_PARAMETER = "AirGap";

        /// <summary>
        /// Target position parameter used by Init, Dispense and Wash.
        /// </summary>
        protected const string TO_PARAMETER = "To";

        protected Mivotor.Torrerix.Symbols.ICommand m_PrepCmdLoad;
        /// <summary>
        /// Parameter names used only by the Load command.
        /// </summary>
        protected const string SYRINGE_POS_PARAMETER = "SyringePosition";
        protected const string MODE_PARAMETER = "Mode";

        protected Mivotor.Torrerix.Symbols.ICommand m_PrepCmdPump;
        /// <summary>
        /// Parameter name for the repeat count of the Pump command.
        /// </summary>
        protected const string PUMPS_PARAMETER = "Pumps";

        protected Mivotor.Torrerix.Symbols.ICommand m_PrepCmdSleep;
        /// <summary>
        /// Parameter name for the length of the Sleep command.
        /// </summary>
        protected const string DURATION_PARAMETER = "Duration";

        protected Mivotor.Torrerix.Symbols.ICommand m_PrepCmdWash;
        /// <summary>
        /// Parameter name for the repeat count of the Wash command.
        /// </summary>
        protected const string WASHES_PARAMETER = "Washes";

        /// <summary>
        /// Tower side passed to every sample-prep transaction; derived from the configured location
        /// in CreateCmSymbols.
        /// </summary>
        protected PreparationLocation m_Tower;

        /// <summary>
        /// Upper bound of the turret and wash position types; it must be set before
        /// CreateCommonTypes and CreatePrepCmdWash read it.
        /// </summary>
        protected int m_MaxTurretForSamplerPrep;

        #region Presets(lvi)
        /// <summary>
        /// All symbol creation is deferred to CreateCmSymbols; the constructor only forwards to the
        /// base device.
        /// </summary>
        public Injector_7693A_Device(
              IDDK ddk, InjectorConfig InjectorCfg, DeviceManager DeviceMgr)
            : base(ddk, InjectorCfg, DeviceMgr)
        {
        }

        /// <summary>
        /// Standard item-ready property: 1 while idle, 0 from an Init command until a Done
        /// transaction reports back.
        /// </summary>
        protected Mivotor.Torrerix.Symbols.IIntProperty m_Ready;
        #endregion

        #region Lvi2-settings
        /// <summary>
        /// Second- and third-layer volume and air-gap symbols, reflected at Sample[1] and
        /// Sample[2]; they only count in Layer_2 or Layer_3 mode.
        /// </summary>
        protected CmAirGapSymbol m_L2AirGap;
        protected CmInjectVolumeSymbol m_L2Volume;
        protected CmAirGapSymbol m_L3AirGap;
        protected CmInjectVolumeSymbol m_L3Volume;
        #endregion
        #region side-prep
        /// <summary>
        /// Init and Done are exposed internally, unlike the other prep commands, and are the two
        /// ends of the bracket that the preflight check looks for.
        /// </summary>
        internal ICommand PrepCmdDone { get; private set; }
        internal ICommand PrepCmdInit { get; private set; }
        #endregion

        /// <summary>
        /// Returns false if the base fails or if any creation step throws; the exception message is
        /// only traced, so a false result leaves later symbols uncreated.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Framework signature")]
        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            if (!base.CreateCmSymbols(ParentDevice))
            {
                return false;
            }

            try
            {
                m_DdkDevicePointer.HelpText = GC7890Driver.Properties.InjectorResources.HID_INJECTOR7693A;
                // Only the exact string "Front" selects the left tower; any other location,
                // including null, selects the right tower.
                if ("Front" == Config.ExtendedConfiguration.Location)
                {
                    m_Tower = PreparationLocation.Left;
                }
                else
                {
                    m_Tower = PreparationLocation.Right;
                }

                // The reflection index passed to each layer symbol picks the Sample[n] slot, so it
                // must stay 0 for the first layer, 1 for L2 and 2 for L3.
                CreateMode();
                CreateAirGap(out m_AirGap, AIRGAP_PARAMETER, 0);
                CreateLxVolume(out m_L2Volume, "L2Volume", 1);
                CreateAirGap(out m_L2AirGap, "L2AirGap", 1);
                CreateLxVolume(out m_L3Volume, "L3Volume", 2);
                CreateAirGap(out m_L3AirGap, "L3AirGap", 2);

                // Ready starts at 1, so the device reports ready until an Init command arrives.
                CreateReady();

                // Per count of available postions in rack
                m_MaxTurretForSamplerPrep = 19;
                // With a turret of 3 sample positions the highest prep position is 18 instead of
                // 19.
                if (Config.ExtendedConfiguration.TurretMaxSamples == 3)
                {
                    m_MaxTurretForSamplerPrep = 18;
                }

                // Common types:
                CreateCommonTypes();

                // Create Sample-Prep-Commands
                CreatePrepCmdDispense();
                // Dispense must be created before Done and Init only for consistency; all the
                // commands depend on CreateCommonTypes having run above.
                CreatePrepCmdDone();
                CreatePrepCmdInit();
                CreatePrepCmdLoad();
                CreatePrepCmdPump();
                CreatePrepCmdWait();
                CreatePrepCmdWash();

                // Every batch sample is checked for syringe overflow through
                // OnBatchPreflightSample from now on.
                m_DdkDevicePointer.OnBatchPreflightSample += new SamplePreflightEventHandler(this.OnBatchPreflightSample);
            }
            catch (Exception e)
            {
                // Any exception, for example a missing inject volume value in CreateLxVolume, ends
                // setup here and makes the whole call report failure.
                Trace.WriteLine(e.Message);
                return false;
            }

            return true;
        }
        /// <summary>
        /// The symbol range runs from the first to the last entry of values, so LVI must stay the
        /// largest enum value and Normal the smallest.
        /// </summary>
        private void CreateMode()
        {
            string[] names = { "Normal", "Layer_2", "Layer_3", "LVI" };
            int[] values = { Convert.ToInt32(ALSInjModeEnum.Normal), Convert.ToInt32(ALSInjModeEnum.Layer_2), Convert.ToInt32(ALSInjModeEnum.Layer_3), Convert.ToInt32(ALSInjModeEnum.LVI) };
            m_Mode = new CmIntSymbol(m_DDK, m_DdkDevicePointer, null, MODE_PARAMETER,
                GC7890Driver.Properties.InjectorResources.HID_MODE,
                values[0], values[values.Length - 1],
                string.Empty, names, values);

            // The reflection path combines the base's reflector location with "injmode", so each
            // tower maps to its own method field.
            m_Mode.CustomizeSymbol("GC_Method.Sampler." + m_ReflectorLocation + "injmode", "GC_Method.Sampler." + m_ReflectorLocation + "injmode");
            m_Mode.CustomizeSymbol(true);
            // A new device starts in Normal mode, in which GetInjectCount returns 1.
            m_Mode.InitialUpdate(Convert.ToInt32(ALSInjModeEnum.Normal));
        }
        /// <summary>
        /// Takes the last syringe preset as the largest size and allows air gaps up to a tenth of
        /// it, e.g. a last preset of 100 gives a maximum of 10; the preflight check later narrows
        /// this to the syringe actually selected.
        /// </summary>
        private void CreateAirGap(out CmAirGapSymbol symbol, string symbolName, int reflectionIndex)
        {
            double[] presets = GC7890LimitsAndValues.GetPresets("Syringe", Config.ExtendedConfiguration.Model);
            var maxSyringeSize = presets[presets.Length - 1];

            var maxValue = maxSyringeSize * MAX_AIR_GAP_FACTOR;
            symbol = new CmAirGapSymbol(m_DDK, m_DdkDevicePointer, symbolName, GC7890Driver.Properties.InjectorResources.HID_AIRGAP, 0, maxValue, m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
            // Linking the syringe lets the symbol convert between its own value and the
            // instrument's notation (see CheckValidAirgapValues).
            symbol.Syringe = m_Syringe;
            symbol.CustomizeSymbol(true);
            var device = Config.ExtendedConfiguration.Location + "Injector";
            // For the location "Front" and index 0 this gives
            // "GC_Method.Sampler.FrontInjector.Sample[0].Airgap".
            string reflectionString = "GC_Method.Sampler." + device + ".Sample[" + reflectionIndex + "].Airgap";
            symbol.CustomizeSymbol(reflectionString, reflectionString);
            symbol.InitialUpdate(0.0);
        }
        /// <summary>
        /// The help text shows reflectionIndex + 1, so index 1 is shown as layer 2 and index 2 as
        /// layer 3.
        /// </summary>
        private void CreateLxVolume(out CmInjectVolumeSymbol symbol, string symbolName, int reflectionIndex)
        {
            symbol = new CmInjectVolumeSymbol(m_DDK, m_DdkDevicePointer, symbolName,
                string.Format(GC7890Driver.Properties.InjectorResources.HID_LxVOLUME, reflectionIndex + 1),
                m_InjectHandler.VolumeProperty, m_Syringe.DoubleProperty, m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument), Config.FixedConfiguration.NumberOfSampleStops, true, this);
            symbol.Syringe = m_Syringe;
            symbol.CustomizeSymbol(true);
            var device = Config.ExtendedConfiguration.Location + "Injector";
            string reflectionString = "GC_Method.Sampler." + device + ".Sample[" + reflectionIndex + "].Volume";
            symbol.CustomizeSymbol(reflectionString, reflectionString);

            // The layer volume starts at the main inject volume; Value.Value throws if that
            // property has no value, which makes CreateCmSymbols return false.
            symbol.InitialUpdate(m_InjectHandler.VolumeProperty.Value.Value);
        }

        /// <summary>
        /// Ready is a 0/1 int with the named values NotReady and Ready.
        /// </summary>
        private void CreateReady()
        {
            var intType = m_DDK.CreateInt(0, 1);
            intType.AddNamedValue("NotReady", 0);
            intType.AddNamedValue("Ready", 1);
            this.m_Ready = m_DdkDevicePointer.CreateStandardProperty(StandardPropertyID.ItemReady, intType);
            m_Ready.Update(1);
        }

        /// <summary>
        /// Common types which are used unchanged for:
        /// Init, Dispense, Load, Pump and Wash
        /// </summary>
        private void CreateCommonTypes()
        {
            //Common symbols
            m_typeTurretPosition = m_DDK.CreateInt(-19, m_MaxTurretForSamplerPrep);
            // Named entries from the turret position table are added to the -19 to max range, so
            // symbolic positions can be chosen as well as numbers.
            foreach (PositionSt position in CmdTurretPositions.CmdTurretPositionEntries)
            {
                m_typeTurretPosition.AddNamedValue(position.CmNamedString, position.CmNamedValue);
            }
            // Offset is entered with one decimal in tenths of a microliter;
            // GetOffsetFromCmdAgrument multiplies it by 10 before sending, so 1.5 is sent as "15".
            m_typeOffset = m_DDK.CreateDouble(-2.0, 30.0, 1);
            UnitConversion uc = new UnitConversion();
            m_typeOffset.Unit = uc.PhysUnitName(UnitConversion.PhysUnitEnum.PHYSUNITS_TENTHS_OF_MICROLITER);

            // -2 is the NoAirGap value; the other values are microliters up to 10.
            m_typeAirGap = m_DDK.CreateInt(-2, 10);
            m_typeAirGap.AddNamedValue("NoAirGap", -2);
            m_typeAirGap.Unit = uc.PhysUnitName(UnitConversion.PhysUnitEnum.PHYSUNITS_MICROLITER);

            // Delay after a stroke, 0 to 7 seconds.
            m_typeDelay = m_DDK.CreateInt(0, 7);
            m_typeDelay.Unit = uc.PhysUnitName(UnitConversion.PhysUnitEnum.PHYSUNITS_SECONDS);

            // Stroke volume for Pump and Wash, 2 to 80 microliters.
            m_typeVolume = m_DDK.CreateInt(2, 80);
            m_typeVolume.Unit = uc.PhysUnitName(UnitConversion.PhysUnitEnum.PHYSUNITS_MICROLITER);
        }

        /// <summary>
        /// Init has only a target position and starts a prep bracket; its handler clears Ready.
        /// </summary>
        private void CreatePrepCmdInit()
        {
            PrepCmdInit = m_DdkDevicePointer.CreateCommand("Init", GC7890Driver.Properties.InjectorResources.HID_CMD_INIT);
            PrepCmdInit.AddParameter(TO_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_INIT_PARAM_TO, m_typeTurretPosition);
            PrepCmdInit.AuditLevel = SamplePrepAuditLevel;
            // All prep commands are audited at sample level via SamplePrepAuditLevel.
            PrepCmdInit.OnCommand += this.PrepCmdInit_OnCommand;
        }

        /// <summary>
        /// Done takes no parameters and closes the bracket opened by Init.
        /// </summary>
        private void CreatePrepCmdDone()
        {
            PrepCmdDone = m_DdkDevicePointer.CreateCommand("Done", GC7890Driver.Properties.InjectorResources.HID_CMD_DONE);
            PrepCmdDone.AuditLevel = SamplePrepAuditLevel;
            PrepCmdDone.OnCommand += this.PrepCmdDone_OnCommand;
        }

        /// <summary>
        /// Dispense moves liquid from one turret position to another; Volume uses its own type,
        /// bounded by the base's TURRET_OFFSET.
        /// </summary>
        private void CreatePrepCmdDispense()
        {
            m_PrepCmdDispense = m_DdkDevicePointer.CreateCommand("Dispense", GC7890Driver.Properties.InjectorResources.HID_CMD_DISPENSE);

            m_PrepCmdDispense.AddParameter(FROM_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_DISPENSE_PARAM_FROM, m_typeTurretPosition);
            m_PrepCmdDispense.AddParameter(TO_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_DISPENSE_PARAM_TO, m_typeTurretPosition);

            var volumeType = m_DDK.CreateInt(0, TURRET_OFFSET);
            UnitConversion uc = new UnitConversion();
            volumeType.Unit = uc.PhysUnitName(UnitConversion.PhysUnitEnum.PHYSUNITS_MICROLITER);
            m_PrepCmdDispense.AddParameter(VOLUME_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_DISPENSE_PARAM_VOLUME, volumeType);

            m_PrepCmdDispense.AddParameter(OFFSET_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_DISPENSE_PARAM_OFFSET, m_typeOffset);
            m_PrepCmdDispense.AddParameter(DELAY_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_DISPENSE_PARAM_DELAY, m_typeDelay);
            m_PrepCmdDispense.AddParameter(AIRGAP_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_DISPENSE_PARAM_AIRGAP, this.m_typeAirGap);
            m_PrepCmdDispense.AuditLevel = SamplePrepAuditLevel;
            m_PrepCmdDispense.OnCommand += this.PrepCmdDispense_OnCommand;
        }

        /// <summary>
        /// Load draws into the syringe from a turret position, with a syringe position from its own
        /// named-value table.
        /// </summary>
        private void CreatePrepCmdLoad()
        {
            m_PrepCmdLoad = m_DdkDevicePointer.CreateCommand("Load", GC7890Driver.Properties.InjectorResources.HID_CMD_LOAD);
            m_PrepCmdLoad.AddParameter(FROM_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_DISPENSE_PARAM_FROM, m_typeTurretPosition);
            // Syringe position range with named entries from CmdSyringePositions.
            var syringePositonType = m_DDK.CreateInt(-10, 1700);
            foreach (PositionSt posi in CmdSyringePositions.CmdTurretPositionEntries)
            {
                syringePositonType.AddNamedValue(posi.CmNamedString, posi.CmNamedValue);
            }
            m_PrepCmdLoad.AddParameter(SYRINGE_POS_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_LOAD_SYRINGE_POS, syringePositonType);
            m_PrepCmdLoad.AddParameter(OFFSET_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_DISPENSE_PARAM_OFFSET, m_typeOffset);
            // Load volume allows up to 75, plus the named values Dispense (-1) and DoNotMove (-2).
            var intType = m_DDK.CreateInt(-2, 75);
            intType.AddNamedValue("Dispense", -1);
            intType.AddNamedValue("DoNotMove", -2);
            UnitConversion uc = new UnitConversion();
            intType.Unit = uc.PhysUnitName(UnitConversion.PhysUnitEnum.PHYSUNITS_MICROLITER);
            m_PrepCmdLoad.AddParameter(VOLUME_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_LOAD_PARAM_VOLUME, intType);

            // Mode says whether the syringe position is read as Relative (0) or Absolute (1).
            var modeType = m_DDK.CreateInt(0, 1);
            modeType.AddNamedValue("Relative", 0);
            modeType.AddNamedValue("Absolute", 1);

            m_PrepCmdLoad.AddParameter(MODE_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_LOAD_PARAM_MODE, modeType);
            m_PrepCmdLoad.AddParameter(AIRGAP_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_DISPENSE_PARAM_AIRGAP, this.m_typeAirGap);
            m_PrepCmdLoad.AuditLevel = SamplePrepAuditLevel;
            m_PrepCmdLoad.OnCommand += this.PrepCmdLoad_OnCommand;
        }

        /// <summary>
        /// Pump runs 0 to 15 strokes of the common volume at a turret position.
        /// </summary>
        private void CreatePrepCmdPump()
        {
            m_PrepCmdPump = m_DdkDevicePointer.CreateCommand("Pump", GC7890Driver.Properties.InjectorResources.HID_CMD_PUMP);
            m_PrepCmdPump.AddParameter(FROM_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_DISPENSE_PARAM_FROM, m_typeTurretPosition);
            var pumpsType = this.m_DDK.CreateInt(0, 15);
            m_PrepCmdPump.AddParameter(PUMPS_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_PUMP_PARAM_PUMPS, pumpsType);
            m_PrepCmdPump.AddParameter(VOLUME_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_PUMP_PARAM_VOLUME, m_typeVolume);
            m_PrepCmdPump.AddParameter(OFFSET_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_DISPENSE_PARAM_OFFSET, m_typeOffset);
            m_PrepCmdPump.AddParameter(DELAY_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_DISPENSE_PARAM_DELAY, m_typeDelay);
            m_PrepCmdPump.AuditLevel = SamplePrepAuditLevel;
            m_PrepCmdPump.OnCommand += this.PrepCmdPump_OnCommand;
        }

        /// <summary>
        /// The command is exposed as "Sleep" but handled by PrepCmdWait_OnCommand, which posts a
        /// wait transaction; the duration is 0 to 6000 seconds.
        /// </summary>
        private void CreatePrepCmdWait()
        {
            m_PrepCmdSleep = m_DdkDevicePointer.CreateCommand("Sleep", GC7890Driver.Properties.InjectorResources.HID_CMD_SLEEP);

            var t = m_DDK.CreateInt(0, 6000);
            t.Unit = new UnitConversion().PhysUnitName(UnitConversion.PhysUnitEnum.PHYSUNITS_SECONDS);
            m_PrepCmdSleep.AddParameter(DURATION_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_SLEEP_PARAM_DURATION, t);
            m_PrepCmdSleep.AuditLevel = SamplePrepAuditLevel;
            m_PrepCmdSleep.OnCommand += this.PrepCmdWait_OnCommand;
        }

        /// <summary>
        /// Wash reads its From position from the wash position table, and its To position from the
        /// common turret type.
        /// </summary>
        private void CreatePrepCmdWash()
        {
            m_PrepCmdWash = m_DdkDevicePointer.CreateCommand("Wash", GC7890Driver.Properties.InjectorResources.HID_CMD_WASH);
            var washPositionType = m_DDK.CreateInt(-19, m_MaxTurretForSamplerPrep);
            foreach (PositionSt position in CmdWashPositions.CmdTurretPositionEntries)
            {
                washPositionType.AddNamedValue(position.CmNamedString, position.CmNamedValue);
            }
            m_PrepCmdWash.AddParameter(FROM_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_WASH_PARAM_FROM, washPositionType);

            // At least one wash is required; the range is 1 to 15.
            var washType = m_DDK.CreateInt(1, 15);
            m_PrepCmdWash.AddParameter(WASHES_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_WASH_PARAM_WASHES, washType);
            m_PrepCmdWash.AddParameter(TO_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_DISPENSE_PARAM_TO, m_typeTurretPosition);
            m_PrepCmdWash.AddParameter(VOLUME_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_WASH_PARAM_VOLUME, m_typeVolume);
            m_PrepCmdWash.AddParameter(OFFSET_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_DISPENSE_PARAM_OFFSET, m_typeOffset);
            m_PrepCmdWash.AddParameter(DELAY_PARAMETER, GC7890Driver.Properties.InjectorResources.HID_CMD_DISPENSE_PARAM_DELAY, m_typeDelay);
            m_PrepCmdWash.AuditLevel = SamplePrepAuditLevel;
            m_PrepCmdWash.OnCommand += this.PrepCmdWash_OnCommand;
        }

        /// <summary>
        /// Fails the configuration check when this tower is installed but the instrument reports a
        /// WSDL version that sorts below the fixed threshold string.
        /// </summary>
        public override bool CompareConfig(ConfigManager configManager)
        {
            bool fResult = base.CompareConfig(configManager);

            // The matching configuration is the one with the same location string as this device.
            InjectorConfig injector7693Config = configManager.GetInjectorConfig().Find(
                delegate(InjectorConfig config)
                {
                    return this.Config.ExtendedConfiguration.Location == config.ExtendedConfiguration.Location;
                });

            // The comparison ignores case and is culture-invariant; string.Compare ranks a null
            // version below any string, so a missing version also fails.
            if (injector7693Config != null &&
                 ((ExtendedConfig)injector7693Config.ExtendedConfiguration).Installed &&
                 string.Compare("2008-12-12", Communication.GetCommunication().GcWsdlVersion, true, CultureInfo.InvariantCulture) > 0)
            {
                // Old version - wsdl version 2008-04-21 does not contain the Manual Injection Control Command
                this.AuditMessage(Mivotor.Torrerix.Symbols.AuditLevel.Error, GC7890Driver.Properties.InjectorResources.MSG_FW_VERSION_TOO_OLD);
                // The base result is overridden only to false, never to true.
                fResult = false;
            }

            return fResult;
        }

        /// <summary>
        /// Outside LVI mode each injection counts once; in LVI the programmed value, or the current
        /// one, is used.
        /// </summary>
        internal override int GetInjectCount(IRunContext context)
        {
            if (Preflighting.GetPgmOrActualValue(context, m_Mode.IntProperty) != (int)ALSInjModeEnum.LVI)
            {
                return 1;
            }

            return Preflighting.GetPgmOrActualValue(context, m_InjectCount.IntProperty);
        }

        /// <summary>
        /// Same rule as GetInjectCount, using only current values; an unset inject count in LVI
        /// mode counts as 1.
        /// </summary>
        internal override int GetInjectCountUsed()
        {
            if (m_Mode.IntProperty.Value != (int)ALSInjModeEnum.LVI)
            {
                return 1;
            }

            return m_InjectCount.IntProperty.Value.GetValueOrDefault(1);
        }

        /// <summary>
        /// Sharing the device between programs is refused as soon as any program uses any of the
        /// seven prep commands, Init and Done included.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Method don't appears complex because a lot of Preflighting calls")]
        internal override bool IsSharingPossible(CompareProgramEventHandlerArgs args)
        {
            List<ICommand> sampPrepCommands = GetSamplePrepCommandsWithoutINIT_DONE();
            sampPrepCommands.Add(PrepCmdDone);
            sampPrepCommands.Add(PrepCmdInit);

            return base.IsSharingPossible(args) && Preflighting.IsUsedAtLeastInOnePGM(args, sampPrepCommands) == false;
        }

        /// <summary>
        /// Runs the base checks, then checks each air gap and layer volume, then the Init/Done
        /// bracketing, all as audit messages.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Framework signature")]
        public override void PreflightEndSemanticCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndSemanticCheck(pgmContext);
            this.CheckValidAirgapValues(pgmContext, m_AirGap);

            this.CheckValidLxVolume(pgmContext, m_L2Volume);
            this.CheckValidAirgapValues(pgmContext, m_L2AirGap);

            this.CheckValidLxVolume(pgmContext, m_L3Volume);
            this.CheckValidAirgapValues(pgmContext, m_L3AirGap);

            this.CheckInjectorSamplePrepInitDoneBracket(pgmContext);
        }

        /// <summary>
        /// Steps through the program once as a small state machine: doneExpected is true between an
        /// Init and its Done. A prep command outside an open bracket gives one warning. An Init
        /// while a bracket is still open, or a bracket open at the end, gives another.
        /// </summary>
        private void CheckInjectorSamplePrepInitDoneBracket(PreflightEventArgs pgmContext)
        {
            // Manual runs have no program steps to check.
            if (pgmContext.RunContext.IsManual)
            {
                return;
            }

            bool initFound = false;
            bool doneExpected = false;
            bool missingDone = false;

            var cmds = GetSamplePrepCommandsWithoutINIT_DONE();

            // Example: Init, Load, Done gives no warning; a lone Load warns "outside"; Init, Init,
            // Done sets missingDone; Init, Load without Done leaves doneExpected true.
            foreach (IProgramStep step in pgmContext.RunContext.ProgramSteps)
            {
                bool initUsed = Preflighting.IsUsed(step, PrepCmdInit);
                // A second Init while a Done is still pending marks a missing Done even if a later
                // Done closes the bracket.
                missingDone = missingDone || (doneExpected && initUsed);
                doneExpected |= initUsed;
                // A step with both Init and Done opens and closes the bracket at once, so a prep
                // command in that same step counts as outside.
                doneExpected = doneExpected && !Preflighting.IsUsed(step, PrepCmdDone);
                // Scanning stops at the first prep command outside a bracket; missingDone is not
                // checked for later steps.
                if (cmds.Exists(command => Preflighting.IsUsed(step, command)) && !doneExpected)
                {
                    initFound = true;
                    break;
                }
            }

            if (initFound == true)
            {
                this.AuditMessage(Mivotor.Torrerix.Symbols.AuditLevel.Warning,
                       GC7890Driver.Properties.InjectorResources.ERR_SAMPLE_PREP_CMD_USED_OUTSIDE);
            }
            // Also reached after the break, with the state at that point.
            if (missingDone || doneExpected)
            {
                this.AuditMessage(Mivotor.Torrerix.Symbols.AuditLevel.Warning,
                       GC7890Driver.Properties.InjectorResources.ERR_SAMPLE_PREP_MISSNG_DONE_CMD);
            }
        }

        /// <summary>
        /// Range-checks an air gap against the selected syringe and then checks that it falls on a
        /// whole value of the instrument's notation. Only one error is reported per symbol.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "as discussed at range check")]
        private void CheckValidAirgapValues(PreflightEventArgs pgmContext, CmAirGapSymbol airGapSymbol)
        {
            // Only a value set in the program is checked; an unset value skips both checks.
            double? airGapValue = Preflighting.GetValue(pgmContext.RunContext, airGapSymbol.DoubleProperty);

            if (airGapValue != null)
            {
                // Limit = syringe size × 0.1, e.g. a syringe of 10 allows 0 to 1; with no syringe
                // value the fallback size is used.
                var dblMaxVolume = (double)(m_Syringe.DoubleProperty.Value.GetValueOrDefault(DUMMY_SYRINGE_SIZE) * MAX_AIR_GAP_FACTOR);
                if (airGapValue < 0 || airGapValue > dblMaxVolume)
                {
                    this.AuditMessage(Mivotor.Torrerix.Symbols.AuditLevel.Error,
                        string.Format(
                        GC7890Driver.Properties.Resources.ERR_SINGLE_PROP_OUT_OF_RANGE,
                        airGapSymbol.DoubleProperty.Name,
                        airGapSymbol.DoubleProperty.DataType.Minimum,
                        dblMaxVolume,
                        airGapSymbol.DoubleProperty.DataType.Unit));
                    // An out-of-range value is not also checked for granularity.
                    return;
                }

                // Calculate value for GC7890 notation
                double airgapGC = CmAirGapSymbol.ConvertCMtoGC((double)airGapValue, m_Syringe.DoubleProperty);
                // Distance from the nearest integer, rounding halves up: 2.3 gives 0.3 and 2.7
                // gives 0.3 (against 3).
                double diff = Math.Abs(airgapGC - (int)(airgapGC + 0.5));
                // Tolerance is half of the last displayed digit, e.g. 1 digit gives 0.05.
                double eps = Math.Pow(10.0, -airGapSymbol.DoubleProperty.DataType.Digits) / 2;

                if (diff >= eps)
                {
                    // The suggested value is the nearest integer in instrument notation, converted
                    // back and rounded to the symbol's digits.
                    var valueAllowed = Math.Round(CmAirGapSymbol.ConvertGCtoCM((int)(airgapGC + 0.5), m_Syringe.DoubleProperty),
                        airGapSymbol.DoubleProperty.DataType.Digits);

                    this.AuditMessage(
                        Mivotor.Torrerix.Symbols.AuditLevel.Error,
                        string.Format(
                        GC7890Driver.Properties.Resources.ERR_USED_OTHER_VALUE,
                        airGapSymbol.DoubleProperty.Name,
                        airGapValue,
                        valueAllowed,
                        airGapSymbol.DoubleProperty.DataType.Unit));
                }
            }
        }

        /// <summary>
        /// Flags a layer volume that differs from the value InjectorDevice.NearestPossibleVolume
        /// returns for the current syringe size and the configured number of sample stops.
        /// </summary>
        private void CheckValidLxVolume(PreflightEventArgs pgmContext, CmInjectVolumeSymbol volumeSymbol)
        {
            var volumeValue = Preflighting.GetValue(pgmContext.RunContext, volumeSymbol.DoubleProperty);

            if (volumeValue != null)
            {
                var valueAllowed = InjectorDevice.NearestPossibleVolume(
                    (double)volumeValue, 1,
                    m_Syringe.DoubleProperty.Value.GetValueOrDefault(DUMMY_SYRINGE_SIZE),
                    Config.FixedConfiguration.NumberOfSampleStops);

                // Differences below half of the last displayed digit count as equal, e.g. 0.05
                // with 1 digit.
                double eps = Math.Pow(10.0, -volumeSymbol.DoubleProperty.DataType.Digits) / 2;
                if (Math.Abs((double)volumeValue - valueAllowed) >= eps)
                {
                    this.AuditMessage(
                        Mivotor.Torrerix.Symbols.AuditLevel.Error,
                        string.Format(
                        GC7890Driver.Properties.Resources.ERR_USED_OTHER_VALUE,
                        volumeSymbol.DoubleProperty.Name,
                        volumeValue,
                        valueAllowed,
                        volumeSymbol.DoubleProperty.DataType.Unit));
                }
            }
        }

        /// <summary>
        /// After the base ready check, ties each property to the modes listed: inject count and
        /// delay to LVI; L2 air gap and volume to Layer_2 and Layer_3; L3 air gap and volume to
        /// Layer_3 only.
        /// </summary>
        public override void PreflightEndReadyCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndReadyCheck(pgmContext);

            int[] tmpMode = { Convert.ToInt32(ALSInjModeEnum.LVI) };
            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_InjectCount.IntProperty, m_Mode.IntProperty, tmpMode);
            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_InjectDelay.IntProperty, m_Mode.IntProperty, tmpMode);

            int[] tmpMode12 = { Convert.ToInt32(ALSInjModeEnum.Layer_2), Convert.ToInt32(ALSInjModeEnum.Layer_3) };
            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_L2AirGap.DoubleProperty, m_Mode.IntProperty, tmpMode12);
            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_L2Volume.DoubleProperty, m_Mode.IntProperty, tmpMode12);

            int[] tmpMode2 = { Convert.ToInt32(ALSInjModeEnum.Layer_3) };
            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_L3AirGap.DoubleProperty, m_Mode.IntProperty, tmpMode2);
            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_L3Volume.DoubleProperty, m_Mode.IntProperty, tmpMode2);
        }

        /// <summary>
        /// Only samples that really inject are checked: the Inject command must be used and the run
        /// must not be a blank without an explicit volume.
        /// </summary>
        private void OnBatchPreflightSample(SamplePreflightEventArgs args)
        {
            if (Preflighting.IsUsed(args.SamplePreflight.RunContext, m_InjectHandler.InjectCommand) && !IsBlankRun(args))
            {
                CheckAccumulateSyringeVolume(args);
            }
        }

        /// <summary>
        /// A blank counts as a blank run only when the Inject command has no volume parameter
        /// assigned; a blank with an explicit volume is still checked.
        /// </summary>
        private bool IsBlankRun(SamplePreflightEventArgs args)
        {
            bool fVolumeInjectPercentAssigned = Preflighting.IsCommandParameterValueAssigned(args.SamplePreflight.RunContext,
               m_InjectHandler.InjectCommand, StandardPropertyID.ItemInjectVolume.ToString(), (int)BibusInject.InjectPar.Volume);

            return args.SamplePreflight.SampleType == SampleType.Blank && !fVolumeInjectPercentAssigned;
        }

        /// <summary>
        /// Warns when the total drawn for one sample in Layer_2 or Layer_3 mode exceeds the syringe
        /// size; other modes are not checked.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Switch in switch")]
        private void CheckAccumulateSyringeVolume(SamplePreflightEventArgs args)
        {
            IRunContext runContext = args.SamplePreflight.RunContext;

            int mode = Preflighting.GetPgmOrActualValue(runContext, m_Mode.IntProperty);
            // Starts from the sample's inject volume, but a volume set in the program or
            // instrument takes precedence.
            double value = args.SamplePreflight.InjectVolume;
            double? instrumentValue = Preflighting.GetValue(runContext, m_InjectHandler.VolumeProperty);
            if (instrumentValue != null)
            {
                value = (double)instrumentValue;
            }

            if (mode == (int)ALSInjModeEnum.Layer_2 || mode == (int)ALSInjModeEnum.Layer_3)
            {
                switch (mode)
                {
                    case (int)ALSInjModeEnum.Layer_2:
                        // Layer_2 total = volume + air gap + L2 volume + L2 air gap, e.g. 1 + 0.2
                        // + 1 + 0.2 = 2.4.
                        value += Preflighting.GetPgmOrActualValue(runContext, m_AirGap.DoubleProperty) +
                        Preflighting.GetPgmOrActualValue(runContext, m_L2Volume.DoubleProperty) +
                        Preflighting.GetPgmOrActualValue(runContext, m_L2AirGap.DoubleProperty);
                        break;
                    case (int)ALSInjModeEnum.Layer_3:
                        // Layer_3 adds the L3 volume and L3 air gap to the Layer_2 sum.
                        value += Preflighting.GetPgmOrActualValue(runContext, m_AirGap.DoubleProperty) +
                        Preflighting.GetPgmOrActualValue(runContext, m_L2Volume.DoubleProperty) +
                        Preflighting.GetPgmOrActualValue(runContext, m_L2AirGap.DoubleProperty) +
                        Preflighting.GetPgmOrActualValue(runContext, m_L3Volume.DoubleProperty) +
                        Preflighting.GetPgmOrActualValue(runContext, m_L3AirGap.DoubleProperty);
                        break;
                }

                // Both sides are rounded to the syringe's digits so floating-point noise such as
                // 10.0000001 against 10 does not trigger the warning.
                int decimals = m_Syringe.DoubleProperty.DataType.Digits;
                if (Math.Round(value, decimals) > Math.Round(m_Syringe.DoubleProperty.Value.GetValueOrDefault(DUMMY_SYRINGE_SIZE), decimals))
                {
                    this.AuditMessage(Mivotor.Torrerix.Symbols.AuditLevel.Warning,
                       string.Format(GC7890Driver.Properties.InjectorResources.ERR_SYRINGE_SIZE_EXCEEDED, args.SamplePreflight.Number));
                }
            }
        }

        #region PrepCommands
        private void PrepCmdInit_OnCommand(Mivotor.Torrerix.Symbols.CommandEventArgs args)
        {
            GetTurretPositionFromCmdAgrument(args, PrepCmdInit, TO_PARAMETER);

            // Ready is cleared before the transaction is posted, so the device reports not ready
            // while the prep sequence runs.
            m_Ready.Update(0);

            // The Init transaction carries a Done transaction wired to PrepCmdDone_OnExecuted, the
            // same callback the Done command uses to set Ready back to 1.
            Communication.GetCommunication().PostSamplePrepTransaction(
                new InitSamplePrepTransaction(ReportSamplePrepError,
                    m_Tower,
                    new DoneSamplePrepTransaction(this.PrepCmdDone_OnExecuted, m_Tower)));
        }
        /// <summary>
        /// Returns the instrument's string for the chosen turret position via
        /// CmdTurretPositions.GetGCParameter. It returns an empty string when the parameter is not
        /// an int value or has no value.
        /// </summary>
        private string GetTurretPositionFromCmdAgrument(Mivotor.Torrerix.Symbols.CommandEventArgs args,
            Mivotor.Torrerix.Symbols.ICommand command,
            string parameterName)
        {
            string position = string.Empty;
            var init_toValue = args.ParameterValue(command.FindParameter(parameterName)) as Mivotor.Torrerix.Symbols.IIntParameterValue;
            if (init_toValue != null)
            {
                var value = init_toValue.Value;
                if (value.HasValue)
                {
                    position = CmdTurretPositions.GetGCParameter(value.Value);
                }
            }
            return position;
        }
        /// <summary>
        /// Same as GetTurretPositionFromCmdAgrument but maps through the wash position table,
        /// because Wash has its own From value set.
        /// </summary>
        private string GetWashFromPositionFromCmdAgrument(Mivotor.Torrerix.Symbols.CommandEventArgs args,
            Mivotor.Torrerix.Symbols.ICommand command,
            string parameterName)
        {
            string position = string.Empty;
            var init_fromValue = args.ParameterValue(command.FindParameter(parameterName)) as Mivotor.Torrerix.Symbols.IIntParameterValue;
            if (init_fromValue != null)
            {
                var value = init_fromValue.Value;
                if (value.HasValue)
                {
                    position = CmdWashPositions.GetGCParameter(value.Value);
                }
            }
            return position;
        }

        /// <summary>
        /// Posts a Done transaction for this tower; Ready returns to 1 only in its callback, not
        /// here.
        /// </summary>
        private void PrepCmdDone_OnCommand(Mivotor.Torrerix.Symbols.CommandEventArgs args)
        {
            Communication.GetCommunication().PostSamplePrepTransaction(
                new DoneSamplePrepTransaction(this.PrepCmdDone_OnExecuted, m_Tower));
        }
        /// <summary>
        /// Completion callback for Done transactions: reports any error first, then sets Ready to 1
        /// whether or not an error occurred.
        /// </summary>
        private void PrepCmdDone_OnExecuted(int errorCode)
        {
            ReportSamplePrepError(errorCode);
            m_Ready.Update(1);
        }
        /// <summary>
        /// Builds a "DISP" transaction: from, to, volume, offset, two empty speed fields, delay and
        /// air gap. The transaction's parameters are positional, so this order must match what it
        /// expects.
        /// </summary>
        private void PrepCmdDispense_OnCommand(Mivotor.Torrerix.Symbols.CommandEventArgs args)
        {
            var fromPosition = GetTurretPositionFromCmdAgrument(args, m_PrepCmdDispense, FROM_PARAMETER);
            var toPosition = GetTurretPositionFromCmdAgrument(args, m_PrepCmdDispense, TO_PARAMETER);

            string[] parameterNames = { VOLUME_PARAMETER, DELAY_PARAMETER, AIRGAP_PARAMETER };
            // Values come back in the order of parameterNames, so index 0 is Volume, 1 is Delay
            // and 2 is AirGap.
            var parameterValues = CommandParameterHelper.GetIntParameterAsStrings(args, m_PrepCmdDispense, parameterNames);


            var offsetStr = GetOffsetFromCmdAgrument(args, m_PrepCmdDispense, OFFSET_PARAMETER);

            Communication.GetCommunication().PostSamplePrepTransaction(
                new BaseSamplePrepTransaction(this.ReportSamplePrepError,
                    m_Tower,
                    "DISP",

                    fromPosition,
                    toPosition,
                    parameterValues[0],
                    offsetStr,
                    string.Empty/*m_SpeedOfDraw*/,
                    string.Empty/*m_SpeedOfDispence*/,
                    parameterValues[1],
                    parameterValues[2]));
        }
        /// <summary>
        /// Returns the offset times 10, formatted with the invariant culture so the decimal
        /// separator does not depend on the machine's locale. It returns an empty string when the
        /// parameter has no double value.
        /// </summary>
        private string GetOffsetFromCmdAgrument(Mivotor.Torrerix.Symbols.CommandEventArgs args, Mivotor.Torrerix.Symbols.ICommand command, string parameter)
        {
            string tmpValueString = string.Empty;
            var init_offset = args.ParameterValue(command.FindParameter(parameter)) as Mivotor.Torrerix.Symbols.IDoubleParameterValue;
            if (init_offset != null)
            {
                var value = init_offset.Value;
                if (value.HasValue)
                {
                    tmpValueString = (value.Value * 10).ToString(CultureInfo.InvariantCulture);
                }
            }
            return tmpValueString;
        }

        /// <summary>
        /// Builds a "LOAD" transaction with its own positional layout: from, syringe position,
        /// offset, volume, mode, two empty speed fields and air gap.
        /// </summary>
        private void PrepCmdLoad_OnCommand(Mivotor.Torrerix.Symbols.CommandEventArgs args)
        {
            var fromPosition = GetTurretPositionFromCmdAgrument(args, m_PrepCmdLoad, FROM_PARAMETER);
            var offsetStr = GetOffsetFromCmdAgrument(args, m_PrepCmdLoad, OFFSET_PARAMETER);

            string[] parameterNames = { SYRINGE_POS_PARAMETER, VOLUME_PARAMETER, MODE_PARAMETER, AIRGAP_PARAMETER };
            // Index 0 is SyringePosition, 1 is Volume, 2 is Mode and 3 is AirGap.
            var parameterValues = CommandParameterHelper.GetIntParameterAsStrings(args, m_PrepCmdLoad, parameterNames);
            Communication.GetCommunication().PostSamplePrepTransaction(
                new BaseSamplePrepTransaction(this.ReportSamplePrepError,
                    m_Tower,
                    "LOAD",
                    fromPosition,
                    parameterValues[0]/*syrPosVal*/,
                    offsetStr,
                    parameterValues[1],
                    parameterValues[2],
                    string.Empty/*m_SpeedOfDraw*/,
                    string.Empty/*m_SpeedOfDispence*/,
                    parameterValues[3]));
        }

        /// <summary>
        /// Builds a "PUMP" transaction: from, pump count, volume, offset, two empty speed fields
        /// and delay.
        /// </summary>
        private void PrepCmdPump_OnCommand(Mivotor.Torrerix.Symbols.CommandEventArgs args)
        {
            var fromPosition = GetTurretPositionFromCmdAgrument(args, m_PrepCmdPump, FROM_PARAMETER);
            var offsetStr = GetOffsetFromCmdAgrument(args, m_PrepCmdPump, OFFSET_PARAMETER);

            string[] parameterNames = { PUMPS_PARAMETER, VOLUME_PARAMETER, DELAY_PARAMETER };
            var parameterValues = CommandParameterHelper.GetIntParameterAsStrings(args, m_PrepCmdPump, parameterNames);

            Communication.GetCommunication().PostSamplePrepTransaction(
                new BaseSamplePrepTransaction(this.ReportSamplePrepError,
                    m_Tower,
                    "PUMP",
                    fromPosition,
                    parameterValues[0],
                    parameterValues[1],
                    offsetStr,
                    string.Empty,/*m_SpeedOfDraw*/
                    string.Empty,/*m_SpeedOfDispence*/
                    parameterValues[2]));
        }

        /// <summary>
        /// Sends the Sleep duration as a string to a wait transaction for this tower.
        /// </summary>
        private void PrepCmdWait_OnCommand(Mivotor.Torrerix.Symbols.CommandEventArgs args)
        {
            string[] parameterNames = { DURATION_PARAMETER };
            var parameterValues = CommandParameterHelper.GetIntParameterAsStrings(args, this.m_PrepCmdSleep, parameterNames);

            Communication.GetCommunication().PostSamplePrepTransaction(
               new WaitSamplePrepTransaction(this.ReportSamplePrepError, m_Tower, parameterValues[0]));
        }

        /// <summary>
        /// Builds a "WASH" transaction: wash-table from position, wash count, turret to position,
        /// volume, offset, two empty speed fields and delay.
        /// </summary>
        private void PrepCmdWash_OnCommand(Mivotor.Torrerix.Symbols.CommandEventArgs args)
        {
            var fromPosition = GetWashFromPositionFromCmdAgrument(args, m_PrepCmdWash, FROM_PARAMETER);
            var toPosition = GetTurretPositionFromCmdAgrument(args, m_PrepCmdWash, TO_PARAMETER);
            var offset = GetOffsetFromCmdAgrument(args, m_PrepCmdWash, OFFSET_PARAMETER);

            string[] parameterNames = { WASHES_PARAMETER, VOLUME_PARAMETER, DELAY_PARAMETER };
            var parameterValues = CommandParameterHelper.GetIntParameterAsStrings(args, m_PrepCmdWash, parameterNames);

            Communication.GetCommunication().PostSamplePrepTransaction(
                new BaseSamplePrepTransaction(this.ReportSamplePrepError,
                    m_Tower,
                    "WASH",
                    fromPosition,
                    parameterValues[0], //washCountVal,
                    toPosition,
                    parameterValues[1], //washVolume,
                    offset,
                    string.Empty, // m_SpeedOfDraw,
                    string.Empty, // m_SpeedOfDispence,
                    parameterValues[2]));

        }
        /// <summary>
        /// Shared error callback for every prep transaction. NoError does nothing; any other code
        /// writes a readable error and, separately, the raw code at debug/audit level.
        /// </summary>
        private void ReportSamplePrepError(int errorCode)
        {
            if (errorCode != (int)Agilent.Analytical.WS7890.Client.ErrorCodeEnum.NoError)
            {
                AuditMessage(AuditLevel.Error, string.Format(GC7890Driver.Properties.Resources.ERR_SAMPLE_PREP_STOPPED, SamplerErrorCode.GetErrorString(errorCode)));
                AuditMessage(AuditLevel.Debug | AuditLevel.Audit, string.Format(GC7890Driver.Properties.Resources.ERR_SAMPLER_ERROR_CODE, errorCode));
            }
        }
        /// <summary>
        /// Returns a new list on each call so callers can add Init and Done to it without changing
        /// later results.
        /// </summary>
        private List<ICommand> GetSamplePrepCommandsWithoutINIT_DONE()
        {
            return new List<ICommand>()
            {
                m_PrepCmdDispense,
                m_PrepCmdLoad,
                m_PrepCmdPump,
                m_PrepCmdSleep,
                m_PrepCmdWash
            };
        }
        #endregion
    }
}
