/*
 * Hooks a device's preflight events to check a run before it executes and to build per-run method
 * data. Init must be called after construction: it subscribes to preflight begin and end,
 * transfer-to-run and the batch events, then creates and activates the constraint controllers.
 * Preflight begin attaches a new NorratoTDCustomData to the run context. Preflight end runs the
 * checks, raises MethodBuild and copies its results into that custom data, which batch sample
 * preflight later reads back. The list of property pairs that cannot both be off is filled while
 * the controllers are created and is read at every preflight end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.Symbols;
using CmHelpers.ConstraintController;
using Norrato.ThermalDesorber.Properties;
using Norrato.ThermalDesorber.Symbols;

namespace Norrato.ThermalDesorber.Handlers
{
    /// <summary>
    /// Class encapsulating the logic for dealing with all bvits of preflight
    /// Allows us to encapsulate both the loging of the bvits that they found
    /// and the actual logic within the composite item.
    /// </summary>
    internal class PreflightHandler
    {
        #region Initialization
        /// <summary>
        /// Holds the controllers created by CreateConstraintControllers, which
        /// ActivateConstraintControllers activates in the order they were added.
        /// </summary>
        private readonly IList<IConstraintController> m_ConstraintControllers
            = new List<IConstraintController>();

        /// <summary>
        /// Integer method properties paired per device, filled by
        /// SetupPreflightsForCantBothBeSetToOff and read by PreflightCheckTrapInLineSplitOnPairs; a
        /// resolved value of 0 on both sides of a pair raises an error.
        /// </summary>
        private List<KeyValuePair<IIntProperty, IIntProperty>> m_CantBothBeSetToOffPairs = new List<KeyValuePair<IIntProperty, IIntProperty>>();

        /// <summary>
        /// Gets the IDevice the preflight handler is for.
        /// </summary>
        /// <value>The device the handler deals with.</value>
        internal IDevice DDKDevice { get; private set; }

        /// <summary>
        /// Gets the driver owning the handler.
        /// </summary>
        /// <value>The LanroVio.</value>
        internal LanroVio Driver { get; private set; }

        /// <summary>
        /// Gets the collection of all properties defined for the device.
        /// </summary>
        /// <value>The collection of properties.</value>
        internal PropertyCollection Properties { get; private set; }

        /// <summary>
        /// Occurs when transfer preflight to run.
        /// </summary>
        internal event PreflightEventHandler TransferPreflightToRun;

        /// <summary>
        /// Occurs when preflight transfered to run.
        /// </summary>
        internal event PreflightEventHandler PreflightTransferedToRun;

        /// <summary>
        /// Occurs when method build.
        /// </summary>
        internal event MethodBuildEventHandler MethodBuild;

        /// <summary>
        /// Initializes a new instance of the <see cref="PreflightHandler"/> class.
        /// </summary>
        /// <param name="driver">The driver setting up the bvits.</param>
        /// <param name="ddkDevice">The device for which the bvits are handled.</param>
        /// <param name='properties'>The collection of properties for the device.</param>
        public PreflightHandler(
            LanroVio driver,
            IDevice ddkDevice,
            PropertyCollection properties)
        {
            // Only stores references; no device events are handled until Init runs.
            DDKDevice = ddkDevice;
            Driver = driver;
            Properties = properties;
        }

        /// <summary>
        /// Initializes this instance of the handler.
        /// </summary>
        public void Init()
        {
            // Crucial bits we have to listen to:

            DDKDevice.OnPreflightBegin += DDKDevice_OnPreflightBegin;
            DDKDevice.OnPreflightEnd += DDKDevice_OnPreflightEnd;
            DDKDevice.OnTransferPreflightToRun += DDKDevice_OnTransferPreflightToRun;
            DDKDevice.OnBatchPreflightBegin += OnDDKDeviceBatchPreflightBegin;
            DDKDevice.OnBatchPreflightSample += OnDDKDeviceBatchPreflightSample;

            // Controllers are all created before any is activated; each call to Init subscribes
            // the handlers and adds the controllers again.
            CreateConstraintControllers();
            ActivateConstraintControllers();
        }

        /// <summary>
        /// A null handler, or one without an inject command, is ignored and no inject preflight is
        /// hooked.
        /// </summary>
        public void HandleInjectPreflight(IInjectHandler injectHandler)
        {
            if (injectHandler != null && injectHandler.InjectCommand != null)
            {
                injectHandler.InjectCommand.OnPreflightCommand
                    += new CommandEventHandler(InjectCommand_OnPreflightCommand);
            }
        }

        /// <summary>
        /// Runs first in each preflight; the custom data placed here is what preflight end and
        /// batch sample preflight later cast back from the run context.
        /// </summary>
        void DDKDevice_OnPreflightBegin(PreflightEventArgs args)
        {
            NorratoTDCustomData customData = new NorratoTDCustomData();
            args.RunContext.CustomData = customData;
        }

        void InjectCommand_OnPreflightCommand(CommandEventArgs args)
        {
            // Every manual run context that reaches the inject command gets an error audit,
            // because inject belongs only in a sample method.
            if (args.RunContext.IsManual)
            {
                DDKDevice.AuditMessage(AuditLevel.Error,
                    ErrorMessages.InjectOnlyInSampleMethod);
            }
        }

        void DDKDevice_OnPreflightEnd(PreflightEventArgs args)
        {
            // Do pre-flight only checks
            if (args.RunContext.IsManual)
            {
                // While the sequence handler has a running index, a manual run is stopped here:
                // assignment or command steps raise an error, and either way the method returns
                // before the pair, method-build and overlap checks.
                if (Driver.MainDevice.SequenceHandler.RunningIndex.HasValue)
                {
                    if (args.RunContext.ProgramSteps.OfType<IPropertyAssignmentStep>().Any() ||
                        args.RunContext.ProgramSteps.OfType<ICommandStep>().Any())
                    {
                        Driver.MainDevice.AuditMessage(AuditLevel.Error,
                            ErrorMessages.ManualNotAllowedWhenActive);
                    }

                    return;
                }
            }

            // For ready and pre-exec checks of a sample, a manual method already executing is
            // reported and the method returns before the abort check.
            if (args.RunContext.IsReadyCheck || args.RunContext.IsPreExecCheck)
            {
                if (args.RunContext.IsSample &&
                    Driver.MainDevice.SequenceHandler.ManuallyExecutingMethod)
                {
                    Driver.MainDevice.AuditMessage(AuditLevel.Error,
                        ErrorMessages.InstrumentCurrentlyRunningManualMode);
                    return;
                }
            }

            // Reached only when no manual method is executing; an abort in progress ends the
            // checks the same way.
            if (args.RunContext.IsReadyCheck || args.RunContext.IsPreExecCheck)
            {
                if (args.RunContext.IsSample &&
                    Driver.MainDevice.StateMachine.IsAborting)
                {
                    Driver.MainDevice.AuditMessage(AuditLevel.Error,
                        ErrorMessages.InstrumentCurrentlyAborting);
                    return;
                }
            }

            // Emergency contexts may hold no assignment or command step; this check does not
            // return, so the later checks still run.
            if (args.RunContext.IsEmergency)
            {
                // This is for non-preemptions, not Emergency preemptions
                if (args.RunContext.ProgramSteps.OfType<IPropertyAssignmentStep>().Any() ||
                        args.RunContext.ProgramSteps.OfType<ICommandStep>().Any())
                {
                    Driver.MainDevice.AuditMessage(AuditLevel.Error,
                        ErrorMessages.NoEmergencyMethodSupport);
                }
            }

            // The pair check runs for every context that got past the early returns, emergency
            // ones included.
            PreflightCheckTrapInLineSplitOnPairs(args);

            NorratoTDCustomData customData = args.RunContext.CustomData as NorratoTDCustomData;

            // The as cast yields null when CustomData is not a NorratoTDCustomData, and then no
            // method data is built.
            if (customData != null)
            {
                // Build sequence portion required by method
                if (MethodBuild != null)
                {
                    // New arguments per preflight, so the manual sequence starts empty for this
                    // run context.
                    MethodBuildEventArgs mbArgs = new MethodBuildEventArgs(args.RunContext);
                    // When several handlers are attached, the delegate call returns only the last
                    // handler's result.
                    Norrato.TOFDS.Instrument.BonanzaTDInstrument.BonanzaVolatileData methodData = MethodBuild(mbArgs);

                    // A null result leaves every method field of the custom data as it was.
                    if (methodData != null)
                    {
                        // Store method data for use at transfer preflight to run, use go and when injecting
                        customData.MethodData = methodData;
                        customData.ParameterCache = mbArgs.ParameterCache;
                        customData.MissingParameters = mbArgs.MissingParameters;
                        customData.SkipBlank = mbArgs.SkipBlank;
                        customData.Position = mbArgs.Position;
                        customData.Volume = mbArgs.Volume;
                        customData.PositionSpecified = mbArgs.PositionSpecified;
                        customData.VolumeSpecified = mbArgs.VolumeSpecified;

                        // An empty manual sequence is not stored; only one that received items
                        // replaces the custom data's sequence.
                        if (mbArgs.ManualSequence.SequenceItems.Count > 0)
                        {
                            customData.ManualSequence = mbArgs.ManualSequence;
                        }
                        // The mode set here is what the overlap check below passes to
                        // LookupMethodParameterValue.
                        customData.MethodMode = Driver.MainDevice.MethodHandler.GetMethodMode(methodData.sMethodMode);
                    }
                }
            }

            // If there are formulas with an overlap - make sure that the formula calculations are valid
            PreflightCheckNoFormulasWithOverlap(args);
        }

        /// <summary>
        /// Raises TransferPreflightToRun before PreflightTransferedToRun with the same arguments,
        /// so subscribers to the second see changes made by subscribers to the first.
        /// </summary>
        void DDKDevice_OnTransferPreflightToRun(PreflightEventArgs args)
        {
            if (TransferPreflightToRun != null)
            {
                TransferPreflightToRun(args);
            }

            if (PreflightTransferedToRun != null)
            {
                PreflightTransferedToRun(args);
            }
        }

        void OnDDKDeviceBatchPreflightBegin(BatchPreflightEventArgs args)
        {
            // Sets UpdatesWanted on each batch preflight as it begins.
            args.BatchPreflight.UpdatesWanted = true;
        }

        void OnDDKDeviceBatchPreflightSample(SamplePreflightEventArgs args)
        {
            // The cast to IBatchEntryPreflight reaches the run context; a sample whose preflight
            // end stored no method data is skipped.
            NorratoTDCustomData customData = ((IBatchEntryPreflight)args.SamplePreflight).RunContext.CustomData as NorratoTDCustomData;

            if ((customData != null) && (customData.MethodData != null))
            {
                //Update injection variable entries for formulas to be the formulas from the method data
                List<InjectionVariableValue> formulaValues;
                int? numStandards;
                double? ratio;
                // Passes the method data and custom data stored at preflight end together with
                // this sample's preflight.
                Driver.MainDevice.MethodHandler.GetMethodValuesFromSample(
                    customData.MethodData, customData, args.SamplePreflight,
                    out formulaValues, out numStandards, out ratio);
            }
        }

        #region Constraint Controllers
        /// <summary>
        /// Fills both the controller list and the pair list from the method properties; neither
        /// list is cleared here.
        /// </summary>
        private void CreateConstraintControllers()
        {
            // Taken once so both controllers get arrays over the same set of properties.
            List<IProperty> commandAndMethodProperties = Properties.MethodProperties.ToList();

            // This controller is tied to the Init and SwitchingToSample broadcasts and allows a
            // single formula assignment.
            m_ConstraintControllers.Add(new PropertyStepsReadyForDownloadController(new System.Collections.ObjectModel.Collection<Broadcast>() { Broadcast.Init, Broadcast.SwitchingToSample }, commandAndMethodProperties.ToArray()) { AllowSingleFormulaAssignment = true });
            m_ConstraintControllers.Add(new NoPropertyAssignmentsWithNegativeTimeController(commandAndMethodProperties.ToArray()));

            // Each call pairs the two named properties per device; a name with no integer property
            // behind it yields no pairs.
            SetupPreflightsForCantBothBeSetToOff("PrepurgeTrapInLine", "PrepurgeSplit");
            SetupPreflightsForCantBothBeSetToOff("TrapInLineDesorb1", "DesorbSplit1");
            SetupPreflightsForCantBothBeSetToOff("TrapInLineDesorb2", "DesorbSplit2");
            SetupPreflightsForCantBothBeSetToOff("FlushTrapInLine", "FlushSplit");

            // This property needs to be greater than the length of time the GC takes to run
            // otherwise rely on the Go() method to have the length set
            foreach (IDoubleProperty prop in Properties.MethodProperties.OfType<IDoubleProperty>().Where(delegate (IDoubleProperty prop) { return prop.Name == "GCCycleTime"; }))
            {
                m_ConstraintControllers.Add(
                new MethodRuntimeConstraintController(prop, delegate (double value, RetentionTime retention)
                {
                    // Passes unless the value falls more than 0.0001 below the retention minutes:
                    // 10.0 against 10.00005 gives -0.00005 and passes, against 10.001 gives -0.001
                    // and fails with GCCycleTimeMustBeGreater.
                    return !(value - retention.Minutes < -0.0001);
                }) { Message = ErrorMessages.GCCycleTimeMustBeGreater });
            }
        }

        /// <summary>
        /// Activate is called once per controller, in the order they were added.
        /// </summary>
        private void ActivateConstraintControllers()
        {
            foreach (IConstraintController controller in m_ConstraintControllers)
            {
                controller.Activate();
            }
        }

        /// <summary>
        /// Setups the preflights for CantBothBeSetToOff.
        /// </summary>
        /// <param name="property1">The first property.</param>
        /// <param name="property2">The second property.</param>
        private void SetupPreflightsForCantBothBeSetToOff(string property1, string property2)
        {
            // This query is deferred and evaluated by the outer loop; the second set is made a
            // list because the inner loop walks it once per outer item.
            IEnumerable<IIntProperty> properties1 =
                 (from prop in Properties.MethodProperties
                  where prop.Name == property1
                  select prop).OfType<IIntProperty>();

            List<IIntProperty> properties2 =
                (from prop in Properties.MethodProperties where prop.Name == property2 select prop).OfType<IIntProperty>().ToList();

            foreach (IIntProperty property1Item in properties1)
            {
                foreach (IIntProperty property2Item in properties2)
                {
                    // Pairs form only within one device: two devices that each have both
                    // properties give two pairs, not four.
                    if (property1Item.Device == property2Item.Device)
                    {
                        m_CantBothBeSetToOffPairs.Add(
                            new KeyValuePair<IIntProperty, IIntProperty>(
                                property1Item,
                                property2Item));
                    }
                }
            }
        }

        /// <summary>
        /// Preflights the check properties where they cannot both be set to off at the same time
        /// </summary>
        private void PreflightCheckTrapInLineSplitOnPairs(PreflightEventArgs args)
        {
            foreach (KeyValuePair<IIntProperty, IIntProperty> pair in m_CantBothBeSetToOffPairs)
            {
                // Only the first assignment step of each property is considered; later assignments
                // to the same property are ignored.
                IPropertyAssignmentStep pair1Step =
                    args.RunContext.ProgramSteps.OfType<IPropertyAssignmentStep>().FirstOrDefault(ps => ps.Property == pair.Key);
                IPropertyAssignmentStep pair2Step =
                    args.RunContext.ProgramSteps.OfType<IPropertyAssignmentStep>().FirstOrDefault(ps => ps.Property == pair.Value);

                // Semantic checks need both properties assigned; ready and pre-exec checks run
                // when either is assigned, taking the property's current value for the other.
                if ((args.RunContext.IsSemanticCheck && pair1Step != null && pair2Step != null) ||
                    ((args.RunContext.IsReadyCheck || args.RunContext.IsPreExecCheck) && (pair1Step != null || pair2Step != null)))
                {
                    int? pair1Value;
                    int? pair2Value;

                    if (pair1Step != null)
                    {
                        // The step value is read as an int value because the property is an
                        // IIntProperty.
                        pair1Value = ((IIntPropertyValue)pair1Step.Value).Value;
                    }
                    else
                    {
                        pair1Value = pair.Key.Value;
                    }

                    if (pair2Step != null)
                    {
                        pair2Value = ((IIntPropertyValue)pair2Step.Value).Value;
                    }
                    else
                    {
                        pair2Value = pair.Value.Value;
                    }

                    // Lifted nullable comparison: 0 and 0 raises the error, while 0 and null does
                    // not, because null never equals 0.
                    if (pair1Value == 0 && pair2Value == 0)
                    {
                        // The message goes to the device owning the first property and names both
                        // properties.
                        pair.Key.Device.AuditMessage(AuditLevel.Error,
                            string.Format(ErrorMessages.CannotBothBeOff, pair.Key.Name, pair.Value.Name));
                    }
                }
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// If any of the formulas in the sample context have an overlap, then make sure that the calculated parameters are valid
        /// </summary>
        /// <param name="args">The preflight event arguments.</param>
        private void PreflightCheckNoFormulasWithOverlap(PreflightEventArgs args)
        {
            // Overlap counts as active only when the Overlap parameter resolves to the int 1; no
            // custom data, a null or a non-int result leaves it off.
            bool overlapActive = false;
            NorratoTDCustomData customData = args.RunContext.CustomData as NorratoTDCustomData;
            if (customData != null)
            {
                // The as int? cast turns any result that is not an int into null.
                int? overlap = Driver.MainDevice.MethodHandler.LookupMethodParameterValue(
                    args.RunContext.ProgramSteps,
                    customData.MethodMode,
                    "Overlap",
                    args.RunContext.IsSemanticCheck) as int?;
                if (overlap.HasValue && overlap.Value == 1)
                {
                    overlapActive = true;
                }
            }

            if (overlapActive)
            {
                // With overlap active, each assignment step whose int, double or string value is
                // unresolved audits its own error, so several can be logged; other property types
                // are not checked.
                foreach (IPropertyAssignmentStep setupStep in args.RunContext.ProgramSteps.OfType<IPropertyAssignmentStep>())
                {
                    switch (setupStep.Property.Type)
                    {
                        case SymbolType.Int:
                            if (!((IIntPropertyValue)setupStep.Value).Value.HasValue)
                            {
                                Driver.MainDevice.AuditMessage(AuditLevel.Error,
                                    ErrorMessages.FormaulasNotcompatible);
                            }
                            break;
                        case SymbolType.Double:
                            if (!((IDoublePropertyValue)setupStep.Value).Value.HasValue)
                            {
                                Driver.MainDevice.AuditMessage(AuditLevel.Error,
                                    ErrorMessages.FormaulasNotcompatible);
                            }
                            break;
                        case SymbolType.String:
                            if (((IStringPropertyValue)setupStep.Value).Value == null)
                            {
                                Driver.MainDevice.AuditMessage(AuditLevel.Error,
                                    ErrorMessages.FormaulasNotcompatible);
                            }
                            break;
                    }
                }
            }
        }
    }
}
