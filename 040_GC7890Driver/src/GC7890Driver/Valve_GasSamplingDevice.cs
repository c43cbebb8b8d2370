/*
 * Drives a gas sampling valve on the GC as an injector. It registers a read-only state symbol, an
 * On command, and loop volume, load time and inject time symbols bound to GC configuration and
 * method paths. CreateCmSymbols must run first, because the handlers depend on the fields it
 * fills. During preflight, steps that call On become GC state events, and the ready and semantic
 * checks restrict which settings are allowed in manual or automatic runs. An inject command posts
 * sample data, an optional multiposition valve position and an inject transaction to the
 * sequencer, in that order.
 */
namespace GC7890Driver
{
    using System;
    using System.Diagnostics;

    using Agilent.Analytical.WS7890.Client;
    using CmHelpers;
    using Mivotor.Torrerix.DDK;
    using Mivotor.Torrerix.Symbols;
    using Mivotor.Torrerix.Symbols.Extensions;
    using GC7890ConfigHelper;
    using GC7890Driver.Properties;
    using GC7890Helper;
    using GC7890Sequencer;

    partial class Valve_GasSamplingDevice : ValveDevice, IInjector
    {
        #region Constants
        /// <summary>
        /// Subtracted from a value written to the inject handler's position: a set value of 2003
        /// leaves 3 in m_Position, which is later sent to the multiposition valve.
        /// </summary>
        private const int GAS_OFFSET = 2000;
        #endregion

        #region Members
        /// <summary>
        /// Set once in CreateCmSymbols; decides whether InjectCommand_OnCommand posts a valve
        /// position before injecting.
        /// </summary>
        private bool m_UseMultipositionValve;
        /// <summary>
        /// Position with GAS_OFFSET removed; stays 0 until the position property is set.
        /// </summary>
        private int m_Position;

        protected CmIntSymbol                 m_UIDisapeare;
        protected CmOnOffSymbol               m_State;
        protected ICommand                    m_OnCmd;
        protected CmDoubleSymbol              m_LoopVolume;
        protected CmDoubleSymbol              m_LoadTime;
        protected CmDoubleSymbol              m_InjectTime;
        protected IInjectHandler              m_InjectHandler;
        protected IStringProperty             m_TrayDescription;
        #endregion

        #region Properties
        private const string GAS_PREFIX = "Gas";

        /// <summary>
        /// Exposed statically so Valve_Multiposition_Device can label its positions as "Gas:n".
        /// </summary>
        public static string GasPrefix
        {
            get { return GAS_PREFIX; }
        }
        #endregion

        #region Constructor
        internal Valve_GasSamplingDevice(IDDK ddk, ValveConfig valveConfig, DeviceManager DeviceMgr)
            : base(ddk, valveConfig, DeviceMgr)
        {
        }

        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            // The base symbols must exist first; if the base fails, none of this valve's symbols
            // are created.
            if (!base.CreateCmSymbols(ParentDevice))
            {
                return false;
            }
            
            try
            {
                // Evaluated only here, so later changes to the device manager's valve list are not
                // reflected in it.
                m_UseMultipositionValve = UseMultipositionValve();
                CreatemUIDisapeare();
                CreateState();
                CreateOnCommand();
                CreateLoopVolume();
                CreateLoadTime();
                CreateInjectTime();
                CreateInjectHandler();
                CreateType();

                (m_DdkDevicePointer as IAttributeDefinition).AddSmall(ATV.GCSide, (char)Config.ExtendedConfiguration.GCSide);
            }
            catch (Exception Ex)
            {
                // Any exception from the creators is traced and turned into a false result instead
                // of propagating.
                Trace.WriteLine(Ex.Message);
                return false;
            }
            return true;
        }
        #endregion

        #region Create Cm symbols
        private void CreatemUIDisapeare()
        {
            // Integer symbol limited to 0..1 that is made invisible and starts at 0.
            m_UIDisapeare = new CmIntSymbol(
                    m_DDK,
                    m_DdkDevicePointer,
                    null,
                    "UIDisapeare",
                    "Gas sampling valve should not apear in the relay/valve UI",
                    0, 1,
                    string.Empty);
            m_UIDisapeare.CustomizeSymbol(false);
            m_UIDisapeare.CustomizeSymbol(AVAL.INVISIBLE);
            m_UIDisapeare.InitialUpdate(0);
        }

        private void CreateState()
        {
            m_State = new CmOnOffSymbol(
                m_DDK,
                m_DdkDevicePointer,
                "State",
                GC7890Driver.Properties.ValveResources.HID_STATE_READ_ONLY);

            // The definition path uses Index while the event number adds one: Index 0 reads
            // GC_Status.Valve[0] but is registered as valve event 1.
            string definition = string.Format("GC_Status.Valve[{0}]", Config.ExtendedConfiguration.Index);
            m_State.CustomizeSymbol(definition);
            // Unlike the on/off valve's state, this one is customized with false and gets only a
            // status definition, no method path.
            m_State.CustomizeSymbol(false);
            m_State.SemanticType = BaseCmSymbol.semanticType.EVENT;
            m_State.SetEventInformation(
            EventType.ValveState,
            Config.ExtendedConfiguration.Index + 1);
            m_State.InitialUpdate(0);
        }

        private void CreateOnCommand()
        {
            m_OnCmd = m_DdkDevicePointer.CreateCommand(
                "On",
                GC7890Driver.Properties.ValveResources.HID_GAS_ON_COMMAND);
        }

        private void CreateLoopVolume()
        {
            // Range and starting value both come from the configured loop volume limits; values
            // carry three decimals in mL.
            m_LoopVolume = new CmDoubleSymbol(
                m_DDK,
                m_DdkDevicePointer,
                null,
                "LoopVolume",
                GC7890Driver.Properties.ValveResources.HID_LOOP_VOLUME,
                Config.ExtendedConfiguration.MinLoopVolume,
                Config.ExtendedConfiguration.MaxLoopVolume,
                3,
                "mL",
                null, null, m_DeviceManager.GetInstrumentMap(Config.ExtendedConfiguration.InstalledOnInstrument));
            m_LoopVolume.CustomizeSymbol(true);
            // EffectiveConfiguration because overridable
            // GC_Config allways uses EffectiveConfig!!! Workarround for older Chormeleon-Versions!
            string definition = string.Format("Variable.Valve[{0}].LoopVolume", Config.ExtendedConfiguration.Index);
            m_LoopVolume.CustomizeSymbol("EffectiveConfiguration." + definition, "GC_Config." + definition);
            m_LoopVolume.InitialUpdate(Config.ExtendedConfiguration.MinLoopVolume);
        }

        private void CreateLoadTime()
        {
            // Load and inject times follow one pattern: a configured min/max range, three decimals
            // in minutes, the same method path for both definitions, and the configured minimum as
            // the first value.
            m_LoadTime = new CmDoubleSymbol(
                m_DDK,
                m_DdkDevicePointer,
                null,
                "LoadTime",
                GC7890Driver.Properties.ValveResources.HID_LOAD_TIME,
                Config.ExtendedConfiguration.MinLoadTime,
                Config.ExtendedConfiguration.MaxLoadTime,
                3,
                "min",
                null, null, m_DeviceManager.GetInstrumentMap(Config.ExtendedConfiguration.InstalledOnInstrument));
            m_LoadTime.CustomizeSymbol(true);
            string definition = string.Format("GC_Method.GC.Valve[{0}].GasSamplingValve.LoadTime", Config.ExtendedConfiguration.Index);
            m_LoadTime.CustomizeSymbol(definition, definition);
            m_LoadTime.InitialUpdate(Config.ExtendedConfiguration.MinLoadTime);
        }

        private void CreateInjectTime()
        {
            m_InjectTime = new CmDoubleSymbol(
                m_DDK,
                m_DdkDevicePointer,
                null,
                "InjectTime",
                GC7890Driver.Properties.ValveResources.HID_INJECT_TIME,
                Config.ExtendedConfiguration.MinInjectTime,
                Config.ExtendedConfiguration.MaxInjectTime,
                3,
                "min",
                null, null, m_DeviceManager.GetInstrumentMap(Config.ExtendedConfiguration.InstalledOnInstrument));
            m_InjectTime.CustomizeSymbol(true);
            string definition = string.Format("GC_Method.GC.Valve[{0}].GasSamplingValve.InjectTime", Config.ExtendedConfiguration.Index);
            m_InjectTime.CustomizeSymbol(definition, definition);
            m_InjectTime.InitialUpdate(Config.ExtendedConfiguration.MinInjectTime);
        }
        #endregion

        #region Method Handling

        /// <summary>
        /// Add the On command to the GC events
        /// </summary>
        /// <param name="Data"></param>
        internal override void PrepareMethod(PreflightData Data)
        {
            base.PrepareMethod(Data);

            // Only On is mapped; each step calling it becomes a single event with value 1 at its
            // retention time, with no matching Off event.
            foreach (IProgramStep step in Data.PreflightEventArguments.RunContext.ProgramSteps)
            {
                ICommandStep CommandStep = step as ICommandStep;
                if (null != CommandStep)
                {
                    AddCommandToGCEvent(CommandStep, m_OnCmd, true);
                }
            }
        }
        #endregion

        #region Handlers
        internal override bool OnConnectionEstablished()
        {
            bool Result = base.OnConnectionEstablished();
            // Copies the GC's configured loop volume for this valve into the inject handler after
            // the base handshake; this runs whatever the base returned.
            m_InjectHandler.VolumeProperty.Update(m_DeviceManager.StatusManager.GetGCConfig().Variable.Valve[Config.ExtendedConfiguration.Index].LoopVolume);
            return Result;
        }

        public override void PreflightEndSemanticCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndSemanticCheck(pgmContext);

            // Both inject handler properties go through the same NotPresentConstraints check after
            // the base semantic checks.
            Preflighting.NotPresentConstraints(m_DdkDevicePointer, pgmContext, m_InjectHandler.PositionProperty);
            Preflighting.NotPresentConstraints(m_DdkDevicePointer, pgmContext, m_InjectHandler.VolumeProperty);

        }

        public override void PreflightEndReadyCheck(PreflightEventArgs args)
        {
            base.PreflightEndReadyCheck(args);

            // On is restricted to automatic mode, while the loop volume is restricted to manual
            // mode.
            Preflighting.OnlySettableInAutomaticMode(m_DdkDevicePointer, args, m_OnCmd);
            Preflighting.OnlySettableInManualMode(m_DdkDevicePointer, args, m_LoopVolume.DoubleProperty);

        }

        void PositionProperty_OnSetProperty(SetPropertyEventArgs args)
        {
            SetIntPropertyEventArgs NewArgs = args as SetIntPropertyEventArgs;

            if (null != NewArgs)
            {
                if (NewArgs.NewValue.HasValue)
                {
                    // The offset-free value is kept for the inject, but the property itself is
                    // updated with the raw value: 2003 is stored on the property while 3 is sent.
                    m_Position = NewArgs.NewValue.Value - GAS_OFFSET;
                    m_InjectHandler.PositionProperty.Update(NewArgs.NewValue.Value);
                    return;
                }
            }
            // Reached when the arguments are not integer arguments or carry no value; neither
            // m_Position nor the property changes.
            m_DdkDevicePointer.AuditMessage(AuditLevel.Error, InjectorResources.MSG_INVALID_POSITION);

        }

        void VolumeProperty_OnSetProperty(SetPropertyEventArgs args)
        {
            SetDoublePropertyEventArgs NewArgs = args as SetDoublePropertyEventArgs;

            // Unlike the position handler, a missing or wrong-typed value is ignored without an
            // audit message.
            if (null != NewArgs)
            {
                if (true == NewArgs.NewValue.HasValue)
                {
                    // Update value
                    m_InjectHandler.VolumeProperty.Update(NewArgs.NewValue.Value);
                }
            }

        }

        void InjectCommand_OnCommand(CommandEventArgs args)
        {
            // The sample source is the valve number Index + 1, sent with the gas sample data type.
            SequenceSampleDataTransaction SampleData = new SequenceSampleDataTransaction(
                new StartRequestSampleSource
                {
                    ItemElementName = ItemChoiceType1.SampleSource,
                    Item = Config.ExtendedConfiguration.Index + 1
                },
                (int)SampleDataType.GasType);

            m_DeviceManager.Sequencer.PostTransaction(SampleData);

            // Posted only when some valve is of type Flexible; m_Position is sent as stored, so an
            // unset position sends 0.
            if (m_UseMultipositionValve)
            {
                m_DeviceManager.Sequencer.PostTransaction(new SequenceMultiPositionValveTransaction((uint)m_Position));
            }

            // The inject is posted last, after the sample data and any valve position.
            m_DeviceManager.Sequencer.PostTransaction(new SequenceInjectTransaction());
        }

        void InjectCommand_OnPreflightCommand(CommandEventArgs args)
        {
            // A manual run only produces a warning; the command is not blocked here.
            if (args.RunContext.IsManual)
            {
                m_DdkDevicePointer.AuditMessage(AuditLevel.Warning, InjectorResources.ERR_NOT_MANUAL_INJECT);
            }
        
        }
        #endregion

        #region Helper

        private void AddCommandToGCEvent(ICommandStep commandStep, ICommand command, Boolean state)
        {
            if (commandStep.Command == command)
            {
                // Add On at retention min
                double RetentionMin = Preflighting.GetPositiveRetentionTime(commandStep.Retention);
                m_State.AddGCEvent(RetentionMin, Convert.ToDouble(state));
            }

        }


        /// <summary>
        /// Checks if a Multiposition Valve is connected.
        /// </summary>
        private bool UseMultipositionValve()
        {
            // True if at least one valve in the device manager's list is configured as Flexible,
            // whatever its index; an empty list gives false.
            return m_DeviceManager.ValveDeviceList.Exists((ValveDevice valve) => { return valve.Config.ExtendedConfiguration.Type == ValveType.Flexible; });
        }

        #endregion
        #region IInjector methods and properties

        public InjectorType Type
        {
            get { return InjectorType.GAS; }
        }
        /// <summary>
        /// Checks if the InjectCommand is used in the program.
        /// </summary>
        /// <param name="args"></param>
        /// <returns>Returns true if the inject command is used.</returns>
        public bool InjectCommandFound(CompareProgramEventHandlerArgs args)
        {
            // RunContext(2) is consulted only when RunContext(1) does not use the inject command.
            return Preflighting.IsUsed(args.RunContext(1), m_InjectHandler.InjectCommand)
                || Preflighting.IsUsed(args.RunContext(2), m_InjectHandler.InjectCommand);
        }

        #endregion
    }
}
