/*
 * Reports an error at preflight end when the program uses the device of a required symbol but
 * never uses that symbol itself. The device comes from the master symbol, and the preflight-end
 * handler runs CheckConstraint. CheckConstraint scans the run context's program steps for
 * assignment, ramp and command steps before deciding.
 */
using System;
using System.Globalization;
using CmHelpers.Properties;
using Mivotor.Torrerix.Symbols;

namespace CmHelpers.ConstraintController
{
    public class RequiredSymbolController : AbstractConstraintController
    {
        private readonly ISymbol m_Master;

        public RequiredSymbolController(ISymbol master)
        {
            if (master == null)
            {
                throw new ArgumentNullException("master");
            }
            m_Master = master;            
            // Manual runs and semantic checks are configured here; the other Fail flags keep their
            // base-class values.
            FailOnManualExecution = false;
            FailOnSemanticCheck = true;
        }

        /// <summary>
        /// Resolved from the master on each read. A master that is neither IProperty nor ICommand
        /// gives null, so no event is hooked and no error is reported.
        /// </summary>
        private IDevice Device
        {
            get
            {
                IProperty masterProperty = m_Master as IProperty;
                if (masterProperty != null)
                {
                    return masterProperty.Device;
                }
                ICommand masterCommand = m_Master as ICommand;
                if (masterCommand != null)
                {
                    return masterCommand.Device;
                }
                return null;
            }
        }

        internal override void AttachToEvents()
        {
            if (Device != null)            
                Device.OnPreflightEnd += Device_OnPreflightEnd;            
        }

        internal override void DetachFromEvents()
        {
            if (Device != null)            
                Device.OnPreflightEnd -= Device_OnPreflightEnd;            
        }

        private void Device_OnPreflightEnd(PreflightEventArgs args)
        {
            CheckConstraint(args.RunContext);
        }

        private void CheckConstraint(IRunContext runContext)
        {
            if (ExecuteChecks(runContext))
            {                
                bool foundDemandingDevice = false;
                bool foundRequiredSymbol = false;

                foreach (object programStep in runContext.ProgramSteps)
                {
                    IPropertyAssignmentStep propAssignmentStep = programStep as IPropertyAssignmentStep;
                    IRampStep rampStep = programStep as IRampStep;
                    ICommandStep commandStep = programStep as ICommandStep;

                    // A step counts as demanding when it touches another symbol of the master's
                    // device; steps of other devices count for neither flag.
                    if (propAssignmentStep != null)
                    {
                        if (propAssignmentStep.Property == m_Master)
                        {
                            foundRequiredSymbol = true;
                        } 
                        else if (propAssignmentStep.Property.Device == Device)
                        {
                            foundDemandingDevice = true;
                        }
                    }
                    else if (rampStep != null)
                    {
                        // Ramps are matched through the property of their start value.
                        if (rampStep.StartValue.Property == m_Master)
                        {
                            foundRequiredSymbol = true;
                        } 
                        else if (rampStep.StartValue.Property.Device == Device)
                        {
                            foundDemandingDevice = true;
                        }
                    }
                    else if (commandStep != null)
                    {
                        if (commandStep.Command == m_Master)
                        {
                            foundRequiredSymbol = true;
                        } 
                        else if (commandStep.Command.Device == Device)
                        {
                            foundDemandingDevice = true;
                        }
                    }
                    // The scan stops early once both flags are set, since the outcome can no
                    // longer change.
                    if (foundDemandingDevice && foundRequiredSymbol)
                    {
                        break;
                    }
                }
                // Example: master property P is on device D, and the program assigns Q on D but
                // never P. Then foundDemandingDevice is true and foundRequiredSymbol is false, so
                // the error is raised. A program using no symbol of D raises nothing.
                if (foundDemandingDevice && !foundRequiredSymbol && Device != null)
                {
                    // The message text depends on whether the master is a command or a property.
                    string errorMsgRaw = m_Master is ICommand ? ConstraintMessages.ErrorRequiredCommandNotPresent : ConstraintMessages.ErrorRequiredPropertyNotPresent;
                    ReportError(Device, 
                                String.Format(CultureInfo.CurrentCulture, 
                                errorMsgRaw, PreflightHelper.BuildQualifiedSymbolName(m_Master, Device)));
                }
            }
        }
    }
}
