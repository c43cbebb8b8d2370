/*
 * Publishes tray mixing and barcode-reader heating method symbols, plus the sample-prep commands
 * Move, Heat, ReturnAll and Mix, on the DDK device, choosing which ones exist from the tray's
 * extended configuration flags. Each command handler reads its typed parameters, turns them into
 * strings and posts a sample-prep transaction to the shared communication object. Failures come
 * back through ReportSamplePrepError. GetAllSamplePrepCommands applies the same flag checks as
 * creation, and the preflight code uses its list in two ways: to refuse instrument sharing when a
 * program uses any prep command, and to require that prep commands appear only inside an
 * injector's init/done bracket.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

namespace GC7890Driver
{
    /// <summary>
    /// Adds 7693A-specific symbols and prep commands on top of the generic sampler. The base class
    /// supplies the DDK device pointer, configuration, device manager and audit output.
    /// </summary>
    class Sampler_7693A_Device : SamplerDevice
    {
        #region private fields

        // For mixing
        protected CmBoolSymbol m_UseMixing;
        /// <summary>
        /// Mixing rotation speed in rpm, limited to 200..4000 and initialised to 1000.
        /// </summary>
        protected CmIntSymbol m_MixingSpeed;
        /// <summary>
        /// Number of mixing cycles, limited to 1..100 and initialised to 2.
        /// </summary>
        protected CmIntSymbol m_MixingCycles;
        /// <summary>
        /// Length of one mixing cycle in seconds, limited to 1..60 and initialised to 10.
        /// </summary>
        protected CmIntGCUIntSymbol m_MixingSpinTime;

        // For the barcode reader
        protected CmBoolSymbol m_UseBCRHeating;
        /// <summary>
        /// Barcode-reader heating duration in minutes, limited to 0..60 and initialised to 1.
        /// </summary>
        protected CmIntGCUIntSymbol m_BCRHeatingDuration;
        /// <summary>
        /// Struct that groups the heater readback (Value) with its setpoint (Nominal). It is
        /// exposed as a single device property with default get and set targets.
        /// </summary>
        protected IStruct m_BCRHeatingTempStruct;
        /// <summary>
        /// Heater setpoint, 0..80 °C. It is what the preflight setpoint check and sharing use.
        /// </summary>
        protected CmDoubleSymbol m_BCRHeatingNominal;
        /// <summary>
        /// Heater readback, 0..80 °C. It is bound to a status path and is not added to the sharable
        /// symbols.
        /// </summary>
        protected CmDoubleSymbol m_BCRHeatingValue;

        // the samplePrep command MOVE
        protected ICommand m_PrepCmdMove;
        /// <summary>
        /// Parameter names must match between AddParameter in CreatePrepCmdMove and FindParameter
        /// in GetCmdMovePosition, or the lookup finds nothing.
        /// </summary>
        protected const string TO_PARAMETER = "To";
        protected const string FROM_PARAMETER = "From";

        // the samplePrep command HEAT
        protected ICommand m_PrepCmdHeat;
        protected const string TEMP_PARAMETER = "Temperature";
        /// <summary>
        /// Sentinel for the heater-off case. It is also the lower bound of the Heat temperature
        /// range, and the handler sends it as the text "OFF" rather than "-1".
        /// </summary>
        protected const int TEMPERATURE_OFF = -1;
        protected const string DURATION_PARAMETER = "Duration";

        // the samplePrep command RETURNALL
        protected ICommand m_PrepCmdReturnAll;

        // the sampplePrep commmand MIX
        protected ICommand m_PrepCmdMix;
        /// <summary>
        /// These five names, in the order PrepCmdMix_OnCommand lists them, set the order of the
        /// values sent with MIX.
        /// </summary>
        protected const string SPIN_MODE_PARAMETER = "SpinMode";
        protected const string SPIN_TIME_PARAMETER = "SpinTime";
        protected const string IDLE_TIME_PARAMETER = "IdleTime";
        protected const string REPETITION_PARAMETER = "Repetition";
        protected const string SPEED_PARAMETER = "Speed";

        #endregion

        public Sampler_7693A_Device(IDDK ddk, GC7890ConfigHelper.SamplerConfig SamplerCfg, DeviceManager DeviceMgr)
            : base(ddk, SamplerCfg, DeviceMgr)
        {
        }

        /// <summary>
        /// Runs the base setup first and stops with false if that fails. Any exception during
        /// creation is traced and also yields false, so symbols created before the throw stay in
        /// place. Mixing and heating symbols need BCRInstalled. Move and ReturnAll need the
        /// extended tray Installed flag. Heat and Mix need both flags.
        /// </summary>
        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            if (!base.CreateCmSymbols(ParentDevice))
            {
                return false;
            }

            try
            {
                m_DdkDevicePointer.HelpText = Properties.SamplerResources.HID_SAMPLER7693;

                {
                    if (Config.TrayConfiguration.ExtendedConfiguration.BCRInstalled == true)
                    {
                        CreateUseMixing();
                        CreateMixingSpeed();
                        CreateMixingCycles();
                        CreateMixingSpinTime();

                        CreateUseBCRHeating();
                        CreateBCRHeatingDuration();
                        CreateBCRHeatingTemperature();
                        // Binds the heating setpoint to the UseBCRHeating switch's On state. It
                        // must come after CreateUseBCRHeating and CreateBCRHeatingTemperature,
                        // because both fields are dereferenced here.
                        m_BCRHeatingNominal.Attach(m_UseBCRHeating.OnPropertyCallback, EnableEnum.On);
                        // Must run last in this block, because it reads every mixing and heating
                        // field created above.
                        CollectSharableSymbols();
                    }

                    if (Config.TrayConfiguration.ExtendedConfiguration.Installed == true)
                    {
                        if (Config.TrayConfiguration.ExtendedConfiguration.BCRInstalled == true)
                        {
                            CreatePrepCmdHeat();
                        }
                        CreatePrepCmdReturnAll();
                        if (Config.TrayConfiguration.ExtendedConfiguration.BCRInstalled == true)
                        {
                            CreatePrepCmdMix();
                        }
                        CreatePrepCmdMove();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Registers seven method properties as sharable, each with a null value. The heater
        /// readback is left out because it is status, not method data.
        /// </summary>
        private void CollectSharableSymbols()
        {
            SharableSymbols.Add(m_UseMixing.IntProperty, null);
            SharableSymbols.Add(m_MixingSpeed.IntProperty, null);
            SharableSymbols.Add(m_MixingCycles.IntProperty, null);
            SharableSymbols.Add(m_MixingSpinTime.IntProperty, null);

            SharableSymbols.Add(m_UseBCRHeating.IntProperty, null);
            SharableSymbols.Add(m_BCRHeatingDuration.IntProperty, null);
            SharableSymbols.Add(m_BCRHeatingNominal.DoubleProperty, null);
        }

        /// <summary>
        /// Builds the BCRHeatingTemperature struct with a status readback (Value) and a method
        /// setpoint (Nominal), both 0..80 °C and both initialised to 50.0. It then makes reads
        /// return the readback and writes go to the setpoint.
        /// </summary>
        private void CreateBCRHeatingTemperature()
        {
            m_BCRHeatingTempStruct = m_DdkDevicePointer.CreateStruct("BCRHeatingTemperature",
                Properties.SamplerResources.HID_BCRTEMP_STRUCT);

            m_BCRHeatingValue = new CmDoubleSymbol(m_DDK, m_BCRHeatingTempStruct,
                StandardPropertyID.Value,
                "Value",
                Properties.SamplerResources.HID_BCRTEMP_VALUE,
                0, 80.0, 0, "°C", null, null, m_DeviceManager.GetInstrumentMap(Config.ExtendedConfiguration.InstalledOnInstrument));

            string s = "GC_Status.ALS.BarcodeHeaterActual";
            // The readback gets only a single path argument. The method symbols below pass the
            // path twice after a separate CustomizeSymbol(true) call.
            m_BCRHeatingValue.CustomizeSymbol(s);

            m_BCRHeatingValue.InitialUpdate(50.0);

            m_BCRHeatingNominal = new CmDoubleSymbol(m_DDK, m_BCRHeatingTempStruct,
                StandardPropertyID.Setpoint,
                "Nominal", Properties.SamplerResources.HID_BCRTEMP_NOMINAL,
                0, 80.00, 0, "°C", null, null, m_DeviceManager.GetInstrumentMap(Config.ExtendedConfiguration.InstalledOnInstrument));

            m_BCRHeatingNominal.CustomizeSymbol(true);
            s = "GC_Method.Sampler.Tray.BCRHeating.Setpt";
            m_BCRHeatingNominal.CustomizeSymbol(s, s);

            m_BCRHeatingNominal.InitialUpdate(50.0);

            // Setting the default properties lets a plain get or set on the struct reach the right
            // member without naming Value or Nominal.
            m_BCRHeatingTempStruct.DefaultGetProperty = m_BCRHeatingValue.DoubleProperty;
            m_BCRHeatingTempStruct.DefaultSetProperty = m_BCRHeatingNominal.DoubleProperty;
        }

        private void CreateBCRHeatingDuration()
        {
            m_BCRHeatingDuration = new CmIntGCUIntSymbol(m_DDK, m_DdkDevicePointer, null,
                "BCRHeatingTime",
                Properties.SamplerResources.HID_BCR_HEATING_DURATION,
                0, 60, "min", "min");

            m_BCRHeatingDuration.CustomizeSymbol(true);
            string s = "GC_Method.Sampler.Tray.BCRHeating.Duration";
            m_BCRHeatingDuration.CustomizeSymbol(s, s);

            m_BCRHeatingDuration.InitialUpdate(1);
        }

        private void CreateUseBCRHeating()
        {
            m_UseBCRHeating = new CmBoolSymbol(m_DDK, m_DdkDevicePointer, null, "UseBCRHeating",
                Properties.SamplerResources.HID_USE_BCR_HEATING, typeof(EnableEnum));

            m_UseBCRHeating.CustomizeSymbol(true);
            string s = "GC_Method.Sampler.Tray.BCRHeating.Enable";
            m_UseBCRHeating.CustomizeSymbol(s, s);

            // Convert.ToInt32(false) is 0, so heating starts disabled.
            m_UseBCRHeating.InitialUpdate(Convert.ToInt32(false));
        }

        private void CreateMixingSpinTime()
        {
            m_MixingSpinTime = new CmIntGCUIntSymbol(m_DDK, m_DdkDevicePointer, null, "MixingCycleTime",
                Properties.SamplerResources.HID_MIXING_CYCLE_TIME, 1, 60, "s", "s");

            m_MixingSpinTime.CustomizeSymbol(true);
            string s = "GC_Method.Sampler.Tray.Mixing.Time";
            m_MixingSpinTime.CustomizeSymbol(s, s);

            m_MixingSpinTime.InitialUpdate(10);
        }

        private void CreateMixingCycles()
        {
            m_MixingCycles = new CmIntSymbol(m_DDK, m_DdkDevicePointer, null, "MixingCycles",
                Properties.SamplerResources.HID_MIXING_CYCLES, 1, 100, string.Empty, null, null);

            m_MixingCycles.CustomizeSymbol(true);
            string s = "GC_Method.Sampler.Tray.Mixing.Cycles";
            m_MixingCycles.CustomizeSymbol(s, s);

            m_MixingCycles.InitialUpdate(2);
        }

        private void CreateMixingSpeed()
        {
            m_MixingSpeed = new CmIntSymbol(m_DDK, m_DdkDevicePointer, null, "MixingSpeed",
               Properties.SamplerResources.HID_MIXING_SPEED, 200, 4000, "rpm");

            m_MixingSpeed.CustomizeSymbol(true);
            string s = "GC_Method.Sampler.Tray.Mixing.Speed";
            m_MixingSpeed.CustomizeSymbol(s, s);

            m_MixingSpeed.InitialUpdate(1000);
        }

        private void CreateUseMixing()
        {
            m_UseMixing = new CmBoolSymbol(m_DDK, m_DdkDevicePointer, null, "UseMixing",
                Properties.SamplerResources.HID_USE_MIXING, typeof(EnableEnum));

            m_UseMixing.CustomizeSymbol(true);
            string s = "GC_Method.Sampler.Tray.Mixing.Enable";
            m_UseMixing.CustomizeSymbol(s, s);

            // Starts as 0, that is, mixing disabled.
            m_UseMixing.InitialUpdate(Convert.ToInt32(false));
        }

        /// <summary>
        /// Heat takes a temperature from -1 to 80, where -1 is shown as the named value OFF, and a
        /// duration from 0 to 3600. Both units come from the unit-conversion helper. The command is
        /// audited at protocol and user level.
        /// </summary>
        private void CreatePrepCmdHeat()
        {
            m_PrepCmdHeat =
                m_DdkDevicePointer.CreateCommand("Heat", Properties.SamplerResources.HID_CMD_HEAT);
            ITypeInt tempSpec = m_DDK.CreateInt(TEMPERATURE_OFF, 80);
            tempSpec.AddNamedValue("OFF", TEMPERATURE_OFF);
            tempSpec.Unit = new CmHelpers.UnitConversion().PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Temperature);
            ITypeInt durationSpec = m_DDK.CreateInt(0, 3600);
            durationSpec.Unit = new CmHelpers.UnitConversion().PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Time);
            m_PrepCmdHeat.AddParameter(TEMP_PARAMETER, Properties.SamplerResources.HID_CMD_HEAT_PARAM_TEMP, tempSpec);
            m_PrepCmdHeat.AddParameter(DURATION_PARAMETER, Properties.SamplerResources.HID_CMD_HEAT_PARAM_DURATION, durationSpec);
            m_PrepCmdHeat.AuditLevel = AuditLevel.Protocol | AuditLevel.User;
            m_PrepCmdHeat.OnCommand += PrepCmdHeat_OnCommand;
        }


        /// <summary>
        /// ReturnAll has no parameters, so its handler posts the bare "RA" code.
        /// </summary>
        private void CreatePrepCmdReturnAll()
        {
            m_PrepCmdReturnAll =
               m_DdkDevicePointer.CreateCommand("ReturnAll", Properties.SamplerResources.HID_CMD_RETURN_ALL);
            m_PrepCmdReturnAll.AuditLevel = AuditLevel.Protocol | AuditLevel.User;
            m_PrepCmdReturnAll.OnCommand += PrepCmdReturnAll_OnCommand;
        }

        private void CreatePrepCmdMix()
        {
            m_PrepCmdMix =
               m_DdkDevicePointer.CreateCommand("Mix", Properties.SamplerResources.HID_CMD_MIX);
            // The spin mode allows only 1 or 2, named Bidirectional and Unidirectional, so any
            // other integer is outside the declared range.
            ITypeInt spinModeSpec = m_DDK.CreateInt(1, 2);
            spinModeSpec.AddNamedValue("Bidirectional", 1);
            spinModeSpec.AddNamedValue("Unidirectional", 2);
            m_PrepCmdMix.AddParameter(SPIN_MODE_PARAMETER, Properties.SamplerResources.HID_CMD_MIX_PARAM_SPIN, spinModeSpec);

            ITypeInt spinTimeSpec = m_DDK.CreateInt(1, 60);
            spinTimeSpec.Unit = new CmHelpers.UnitConversion().PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Time);
            m_PrepCmdMix.AddParameter(SPIN_TIME_PARAMETER, Properties.SamplerResources.HID_CMD_MIX_PARAM_SPIN_TIME, spinTimeSpec);

            // The idle time between spins ranges from 0 to 15. Unlike spin time it allows zero.
            ITypeInt dwellTimeSpec = m_DDK.CreateInt(0, 15);
            dwellTimeSpec.Unit = new CmHelpers.UnitConversion().PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Time);
            m_PrepCmdMix.AddParameter(IDLE_TIME_PARAMETER, Properties.SamplerResources.HID_CMD_MIX_PARAM_DWELL_TIME, dwellTimeSpec);

            ITypeInt numCyclesSpec = m_DDK.CreateInt(1, 100);
            m_PrepCmdMix.AddParameter(REPETITION_PARAMETER, Properties.SamplerResources.HID_CMD_MIX_PARAM_NUM_CYCLES, numCyclesSpec);

            ITypeInt speedSpec = m_DDK.CreateInt(200, 4000);
            speedSpec.Unit = new CmHelpers.UnitConversion().PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.RotationalSpeed);
            m_PrepCmdMix.AddParameter(SPEED_PARAMETER, Properties.SamplerResources.HID_CMD_MIX_PARAM_SPEED, speedSpec);

            m_PrepCmdMix.AuditLevel = AuditLevel.Protocol | AuditLevel.User;
            m_PrepCmdMix.OnCommand += PrepCmdMix_OnCommand;
        }

        private void CreatePrepCmdMove()
        {
            m_PrepCmdMove =
              m_DdkDevicePointer.CreateCommand("Move", Properties.SamplerResources.HID_CMD_MOVE);

            // One spec object serves both From and To. Its range runs from -16 up to the
            // configured tray position count, and it is labelled with every named entry from
            // CmdMovePositions.
            ITypeInt moveSpec = m_DDK.CreateInt(-16, Config.TrayConfiguration.ExtendedConfiguration.Positions);
            foreach (var entry in GC7890Client.CmdMovePositions.CmdMovePositionEntries)
            {
                moveSpec.AddNamedValue(entry.CmNamedString, entry.CmNamedValue);
            }
            m_PrepCmdMove.AddParameter(FROM_PARAMETER, Properties.SamplerResources.HID_CMD_MOVE_PARAM_FROM, moveSpec);
            m_PrepCmdMove.AddParameter(TO_PARAMETER, Properties.SamplerResources.HID_CMD_MOVE_PARAM_TO, moveSpec);
            m_PrepCmdMove.AuditLevel = AuditLevel.Protocol | AuditLevel.User;
            m_PrepCmdMove.OnCommand += PrepCmdMove_OnCommand;
        }

        /// <summary>
        /// Sharing is allowed only when the base check passes and no compared program uses any of
        /// this device's prep commands.
        /// </summary>
        internal override bool IsSharingPossible(CompareProgramEventHandlerArgs args)
        {
            List<ICommand> sampleCmds = GetAllSamplePrepCommands();

            return base.IsSharingPossible(args) && !Preflighting.IsUsedAtLeastInOnePGM(args, sampleCmds);
        }

        /// <summary>
        /// After the base checks, the heater setpoint is validated against its enable switch, but
        /// only when the BCR is installed. The injector bracket rule is checked only when the
        /// extended tray is installed.
        /// </summary>
        public override void PreflightEndSemanticCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndSemanticCheck(pgmContext);

            if (Config.TrayConfiguration.ExtendedConfiguration.BCRInstalled == true)
            {
                Preflighting.ControlSetpointConstraints(this.m_DdkDevicePointer, pgmContext,
                m_UseBCRHeating.IntProperty, m_BCRHeatingNominal.DoubleProperty);
            }

            if (Config.TrayConfiguration.ExtendedConfiguration.Installed == true)
            {
                CheckInjectorSamplePrepInitDoneBracket(pgmContext);
            }
        }

        /// <summary>
        /// Walks the program steps and tracks, for up to two 7693A injectors, whether an init
        /// command is open without its matching done command. Manual runs skip the check. Only one
        /// error is reported, even if several steps break the rule.
        /// </summary>
        private void CheckInjectorSamplePrepInitDoneBracket(PreflightEventArgs pgmContext)
        {
            if (pgmContext.RunContext.IsManual == true)
            {
                return;
            }

            // Keeps only the 7693A injectors, filling the two slots in the order they appear in
            // the device manager's list.
            List<InjectorDevice> injectorList = DeviceManager.InjectorDeviceList;
            Injector_7693A_Device[] injector = new Injector_7693A_Device[2];
            int i = 0;
            // find the injector(s); both null could only happen if NOT installed
            foreach (InjectorDevice i7693Dev in injectorList)
            {
                Injector_7693A_Device temp = i7693Dev as Injector_7693A_Device;
                if (temp != null)
                {
                    injector[i++] = temp;
                }
            }

            if (injector[0] == null)
            {
                // no injector found, hence no check needed
                return;
            }

            // Neither flag can start true, because the method has already returned when
            // injector[0] is null. A second injector that is absent never opens a bracket,
            // so only the first injector's bracket decides.
            bool inject1InitPending = injector[0] == null ? true : false;
            bool inject2InitPending = false;
            bool isError = false;

            List<ICommand> sampleCmds = GetAllSamplePrepCommands();
            foreach (IProgramStep step in pgmContext.RunContext.ProgramSteps)
            {
                if (injector[0] != null)
                {
                    // A step counts as open once init is seen, and a done in the same step closes
                    // it again. A step holding both init and a prep command therefore passes, but
                    // one holding init, done and a prep command fails.
                    inject1InitPending = inject1InitPending || Preflighting.IsUsed(step, injector[0].PrepCmdInit);
                    inject1InitPending = inject1InitPending && !Preflighting.IsUsed(step, injector[0].PrepCmdDone);
                }

                if (injector[1] != null)
                {
                    inject2InitPending = inject2InitPending || Preflighting.IsUsed(step, injector[1].PrepCmdInit);
                    inject2InitPending = inject2InitPending && !Preflighting.IsUsed(step, injector[1].PrepCmdDone);
                }

                // Example: steps Init(inj1), Move, Done(inj1), Mix. At Move the bracket is open,
                // so there is no error. After Done it is closed, so Mix sets isError and the loop
                // stops.
                if (sampleCmds.Exists(command => Preflighting.IsUsed(step, command)) && !inject1InitPending && !inject2InitPending)
                {
                    isError = true;
                    break;
                }
            }

            if (isError == true)
            {
                AuditMessage(AuditLevel.Error, Properties.InjectorResources.ERR_SAMPLE_PREP_CMD_USED_OUTSIDE);
            }
        }

        #region PrepCmdMove
        /// <summary>
        /// Sends MOVE with the From and To position strings in that order. An unset parameter is
        /// sent as an empty string.
        /// </summary>
        private void PrepCmdMove_OnCommand(CommandEventArgs args)
        {
            string fromPosition = GetCmdMovePosition(args, FROM_PARAMETER);
            string toPosition = GetCmdMovePosition(args, TO_PARAMETER);

            GC7890Communication.Communication.GetCommunication().PostSamplePrepTransaction(new GC7890Communication.BaseSamplePrepTransaction(
                ReportSamplePrepError, GC7890Communication.PreparationLocation.Injector,
                "MOVE", new string[] { fromPosition, toPosition })
            );
        }

        /// <summary>
        /// Maps the integer chosen for a Move parameter to its GC position text through
        /// CmdMovePositions. It returns an empty string when the parameter value is missing or has
        /// no value.
        /// </summary>
        private string GetCmdMovePosition(CommandEventArgs args, string parameterName)
        {
            string position = string.Empty;

            IIntParameterValue iParameterValue;

            iParameterValue =
                args.ParameterValue(m_PrepCmdMove.FindParameter(parameterName)) as IIntParameterValue;
            if (iParameterValue != null)
            {
                if (iParameterValue.Value.HasValue)
                {
                    position = GC7890Client.CmdMovePositions.GetGCParameter(iParameterValue.Value.Value);
                }
            }
            return position;
        }

        #endregion


        #region PrepCmdHeat

        /// <summary>
        /// Sends HEAT with the temperature and duration as invariant-culture text. Either one
        /// becomes an empty string when its parameter is absent.
        /// </summary>
        private void PrepCmdHeat_OnCommand(CommandEventArgs args)
        {
            IIntParameterValue iParameterValue;

            iParameterValue =
                args.ParameterValue(m_PrepCmdHeat.FindParameter(TEMP_PARAMETER)) as IIntParameterValue;
            string temperature = string.Empty;
            if (iParameterValue != null)
            {
                if (iParameterValue.Value.HasValue)
                {
                    // For example, -1 is sent as "OFF" and 45 as "45". The invariant culture keeps
                    // the digits independent of the PC's locale.
                    temperature = iParameterValue.Value.Value == TEMPERATURE_OFF ? "OFF" : iParameterValue.Value.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }

            iParameterValue =
                args.ParameterValue(m_PrepCmdHeat.FindParameter(DURATION_PARAMETER)) as IIntParameterValue;
            string duration = string.Empty;
            if (iParameterValue != null)
            {
                if (iParameterValue.Value.HasValue)
                {
                    duration = iParameterValue.Value.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }

            GC7890Communication.Communication.GetCommunication().PostSamplePrepTransaction(new GC7890Communication.BaseSamplePrepTransaction(
                ReportSamplePrepError, GC7890Communication.PreparationLocation.Injector,
                "HEAT", new string[] { temperature, duration })
            );
        }
        #endregion

        #region PrepCmdReturnAll

        private void PrepCmdReturnAll_OnCommand(CommandEventArgs args)
        {
            GC7890Communication.Communication.GetCommunication().PostSamplePrepTransaction(new GC7890Communication.BaseSamplePrepTransaction(
               ReportSamplePrepError, GC7890Communication.PreparationLocation.Injector,
               "RA")
            );
        }
        #endregion

        #region PrepCmdMix

        /// <summary>
        /// Gathers the five Mix parameters as strings through the shared helper. The values follow
        /// the order of the names array and are sent with the MIX code.
        /// </summary>
        private void PrepCmdMix_OnCommand(CommandEventArgs args)
        {
            string[] parameterName = 
                new string[] { SPIN_MODE_PARAMETER, SPIN_TIME_PARAMETER, IDLE_TIME_PARAMETER, REPETITION_PARAMETER,
                    SPEED_PARAMETER };
            string[] parameterValue =
                GC7890Helper.CommandParameterHelper.GetIntParameterAsStrings(args, m_PrepCmdMix, parameterName);

            GC7890Communication.Communication.GetCommunication().PostSamplePrepTransaction(new GC7890Communication.BaseSamplePrepTransaction(
               ReportSamplePrepError, GC7890Communication.PreparationLocation.Injector,
               "MIX",
               parameterValue)
            );
        }
        #endregion

        /// <summary>
        /// Callback for every prep transaction. Zero is treated as success and produces nothing. A
        /// nonzero code produces a status-level message with its translated text and a raw
        /// device-level message with the numeric code.
        /// </summary>
        private void ReportSamplePrepError(int errorCode)
        {
            if (errorCode != 0)
            {
                AuditMessage(AuditLevel.Status, string.Format(
                    GC7890Driver.Properties.Resources.ERR_SAMPLE_PREP_STOPPED,
                    GC7890Client.SamplerErrorCode.GetErrorString(errorCode)));
                AuditMessage(AuditLevel.DeviceRaw, string.Format(
                    GC7890Driver.Properties.Resources.ERR_SAMPLER_ERROR_CODE, errorCode));
            }
        }

        /// <summary>
        /// Returns Move and ReturnAll when the extended tray is installed, and adds Heat and Mix
        /// when the BCR is installed as well. These are the same conditions under which
        /// CreateCmSymbols created them. With no extended tray the list is empty, so the sharing
        /// and bracket checks find no prep usage.
        /// </summary>
        private List<ICommand> GetAllSamplePrepCommands()
        {
            List<ICommand> cmdList = new List<ICommand>();
            if (Config.TrayConfiguration.ExtendedConfiguration.Installed == true)
            {
                cmdList.Add(m_PrepCmdMove);
                cmdList.Add(m_PrepCmdReturnAll);
                if (Config.TrayConfiguration.ExtendedConfiguration.BCRInstalled == true)
                {
                    cmdList.Add(m_PrepCmdHeat);
                    cmdList.Add(m_PrepCmdMix);
                }
            }
            return cmdList;
        }
    }
}
