/*
 * Models a two-state valve driven by On and Off commands, each with an optional Duration parameter
 * in seconds. During preflight, each step calling either command becomes a GC state event at its
 * retention time, plus a reverse event after the duration. The semantic check reports an error
 * when such a pulse would end after the program. The state symbol is bound to both the status path
 * and the method's initial state, and the commands may be used only in automatic mode.
 */
namespace GC7890Driver
{
    using System;
    using System.Diagnostics;

    using Agilent.Analytical.WS7890.Client;
    using CmHelpers;
    using Mivotor.Torrerix.DDK;
    using Mivotor.Torrerix.Symbols;
    using GC7890Client;
    using GC7890ConfigHelper;
    using GC7890Driver.Properties;
    using GC7890Helper;

    class Valve_OnOff_Device : ValveDevice
    {
        #region Constants
        /// <summary>
        /// Parameter name shared by both commands; GetDuration and CheckDurationToLong look it up
        /// by this name.
        /// </summary>
        private const string DURATION = "Duration";
        #endregion
        #region Members
        protected CmOnOffSymbol m_State;
        protected ICommand m_OnCmd;
        protected ICommand m_OffCmd;
        #endregion

        #region Constructor

        internal Valve_OnOff_Device(IDDK ddk, ValveConfig valveConfig, DeviceManager DeviceMgr)
            : base(ddk, valveConfig, DeviceMgr)
        {
        }

        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            if (!base.CreateCmSymbols(ParentDevice))
            {
                return false;
            }
            
            try
            {
                CreateState();
                CreateOnCommand();
                CreateOffCommand();
                CreateType();
            }
            catch (Exception Ex)
            {
                Trace.WriteLine(Ex.Message);
                return false;
            }
            return true;
        }
        #endregion

        #region Create Cm symbols
        private void CreateState()
        {
            m_State = new CmOnOffSymbol(
                m_DDK,
                m_DdkDevicePointer,
                "State",
                ValveResources.HID_STATE);

            string eventDefinition = string.Format("GC_Status.Valve[{0}]", Config.ExtendedConfiguration.Index);
            string methodDefinition = string.Format("GC_Method.GC.Valve[{0}].InitialState", Config.ExtendedConfiguration.Index);
            // The event definition reads live status and the method definition sets InitialState;
            // both use Index, while the event number is Index + 1.
            m_State.CustomizeSymbol(eventDefinition, methodDefinition);
            m_State.CustomizeSymbol(true);
            m_State.SemanticType = BaseCmSymbol.semanticType.EVENT;
            m_State.SetEventInformation(
                EventType.ValveState, 
                Config.ExtendedConfiguration.Index + 1);
            // Starts Off.
            m_State.InitialUpdate((int)BoolOnOff.False);
        }

        private void CreateOnCommand()
        {
            // The Duration range comes from the configuration, with two decimals and seconds as
            // the unit; GetDuration later converts it to minutes.
            ITypeDouble valveDuration = m_DDK.CreateDouble(Config.ExtendedConfiguration.MinDuration,
                                                           Config.ExtendedConfiguration.MaxDuration,
                                                                            2);
            valveDuration.Unit = new UnitConversion().PhysUnitName(UnitConversion.PhysUnitEnum.Second);

            m_OnCmd = m_DdkDevicePointer.CreateCommand("On",GC7890Driver.Properties.ValveResources.HID_ON_COMMAND);
            m_OnCmd.AddParameter(DURATION, GC7890Driver.Properties.ValveResources.HID_ON_DURATION_PARAMETER, valveDuration);

        }

        private void CreateOffCommand()
        {
            // Off gets its own type object instead of sharing On's.
            ITypeDouble valveDuration = m_DDK.CreateDouble(Config.ExtendedConfiguration.MinDuration,
                                               Config.ExtendedConfiguration.MaxDuration,
                                                                2);
            valveDuration.Unit = new UnitConversion().PhysUnitName(UnitConversion.PhysUnitEnum.Second);

            m_OffCmd = m_DdkDevicePointer.CreateCommand("Off",
                                                      GC7890Driver.Properties.ValveResources.HID_OFF_COMMAND);
            m_OffCmd.AddParameter(DURATION, GC7890Driver.Properties.ValveResources.HID_OFF_DURATION_PARAMETER, valveDuration);
          
        }
        #endregion

        #region Method Handling

        /// <summary>
        /// Add Command to GC Event for Off and On Commands
        /// </summary>
        /// <param name="Data"></param>
        internal override void PrepareMethod(PreflightData Data)
        {
            base.PrepareMethod(Data);

            // A step can match only one of the two command objects, so it adds events for On or
            // for Off, not both.
            foreach (IProgramStep Step in Data.PreflightEventArguments.RunContext.ProgramSteps)
            {
                ICommandStep CommandStep = Step as ICommandStep;

                if (null != CommandStep)
                {
                    AddCommandToGCEvent(CommandStep, m_OnCmd, true);
                    AddCommandToGCEvent(CommandStep, m_OffCmd, false);
                }
            }
        }
        #endregion

        #region etc
        /// <summary>
        /// Checks that no On or Off command lasts beyond the end of the program.
        /// </summary>
        /// <param name="args"></param>
        public override void PreflightEndSemanticCheck(PreflightEventArgs args)
        {
            base.PreflightEndSemanticCheck(args);

            // Each command is checked separately, so each can raise its own error.
            this.CheckDurationToLong(args, m_OnCmd);
            this.CheckDurationToLong(args, m_OffCmd);
        }

        public override void PreflightEndReadyCheck(PreflightEventArgs args)
        {
            base.PreflightEndReadyCheck(args);

            Preflighting.OnlySettableInAutomaticMode(m_DdkDevicePointer, args, m_OnCmd);
            Preflighting.OnlySettableInAutomaticMode(m_DdkDevicePointer, args, m_OffCmd);

        }

        private void AddCommandToGCEvent(ICommandStep commandStep, ICommand command, Boolean state)
        {
            // Example: On at retention 2.0 min with Duration 90 s gives event 1 at 2.0 and event 0
            // at 3.5.
            if (commandStep.Command == command)
            {
                // Add On at retention min
                double RetentionMin = Preflighting.GetPositiveRetentionTime(commandStep.Retention);
                m_State.AddGCEvent(RetentionMin, Convert.ToDouble(state));

                double Duration = GetDuration(commandStep);
                // A zero or missing duration switches the state with no reverse event.
                if ((Duration > 0))
                {
                    // Add Off after duration min
                    m_State.AddGCEvent((RetentionMin + Duration), Convert.ToDouble(!state));
                }
            }

        }
        #endregion

        #region MyRegion


        private void CheckDurationToLong(PreflightEventArgs args, ICommand cmd)
        {
            // The flag accumulates over all steps, so several overlong steps of one command still
            // yield a single audit message.
            bool GcEventToLong = false;
            foreach (IProgramStep Step in args.RunContext.ProgramSteps)
            {
                ICommandStep CommandStep = Step as ICommandStep;

                if (null != CommandStep && CommandStep.Command == cmd)
                {
                    // Steps whose Duration has no double value are skipped here; GetDuration would
                    // treat them as zero.
                    if ((CommandStep.ParameterValue(cmd.FindParameter(DURATION))) is IDoubleParameterValue)
                    {
                        double RetentionMin = Preflighting.GetPositiveRetentionTime(CommandStep.Retention);
                        double Duration = GetDuration(CommandStep);

                        // Example: retention 9.0 min plus 90 s (1.5 min) gives 10.5, which exceeds
                        // a program Minutes value of 10.
                        GcEventToLong |= (((RetentionMin + Duration) > args.RunContext.ProgramTime.Minutes));
                    }
                }
            }

            if (GcEventToLong)
            {
                m_DdkDevicePointer.AuditMessage(AuditLevel.Error, string.Format(ValveResources.ERR_DURATION_TO_LONG, cmd.Name));
            }
        }
        #endregion

        #region helper

        private double GetDuration(ICommandStep commandStep)
        {
            double Duration = 0;

            // Looks up the parameter on the step's own command, so it serves both On and Off.
            IDoubleParameterValue dValue = commandStep.ParameterValue(
                commandStep.Command.FindParameter(DURATION)) as IDoubleParameterValue;
            if (null != dValue)
            {
                // The parameter is in seconds, so dividing by 60 gives minutes: 45 s becomes 0.75,
                // and a null value counts as 0.
                Duration = (dValue.Value ?? 0) / 60.0;
            }
            return Duration;
        }
        #endregion
    }
}
