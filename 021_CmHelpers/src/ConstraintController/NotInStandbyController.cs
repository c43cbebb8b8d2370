/*
 * Guards a device's standby property during preflight. A new value set on the property is audited
 * as an error unless it equals the configured off or on value. When the device is currently in
 * standby, manual pre-execution runs and batch runs are scanned to see whether standby is switched
 * off before any command or other property assignment, and a warning is audited if not. The two
 * standby values default to 0 for off and 1 for on and can be changed after construction.
 */
using System;
using Mivotor.Torrerix.Symbols;
using System.Globalization;
using CmHelpers.Properties;

namespace CmHelpers.ConstraintController
{
    public class NotInStandbyController : AbstractConstraintController
    {
        #region Private Members

        private readonly IIntProperty m_StandbyProperty;

        #endregion Private Members

        #region Public Members

        public NotInStandbyController(IIntProperty standbyProperty)
        {
            if (standbyProperty == null)
                throw new ArgumentNullException("standbyProperty");

            this.m_StandbyProperty = standbyProperty;
            this.StandbyOffValue = 0;
            this.StandbyOnValue = 1;
        }

        public int StandbyOffValue
        {
            get;
            set;
        }

        public int StandbyOnValue
        {
            get;
            set;
        }

        #endregion Public Members

        #region Event Handlers

        /// <summary>
        /// Only integer set events carrying a value are checked; a set with no value is ignored.
        /// </summary>
        private void m_StandbyProperty_OnPreflightSetProperty (SetPropertyEventArgs args)
        {
            SetIntPropertyEventArgs intPropArgs = args as SetIntPropertyEventArgs;
            if (m_StandbyProperty != null && intPropArgs != null)
            {
                if (intPropArgs.NewValue != null)
                { 
                    CheckPropertyConstraint(intPropArgs.NewValue.Value);
                }
            }
        }

        void Device_OnPreflightEnd(PreflightEventArgs args)
        {
            // Only manual pre-execution checks are inspected; other run kinds skip the wake-up
            // scan.
            if (args.RunContext.IsPreExecCheck && args.RunContext.IsManual)
            {
                CheckDeviceConstraint(args.RunContext);
            }
        }

        void Device_OnBatchPreflightEnd(BatchPreflightEventArgs args)
        {
            if (args != null && args.BatchPreflight != null)
            {
                // The whole batch entry list is passed on, but only its first entry's run context
                // is scanned.
                CheckBatchConstraint(args.BatchPreflight.Entries);
            }
        }

        #endregion Event Handlers

        #region Internal Members

        internal override void AttachToEvents()
        {
            if (this.m_StandbyProperty != null)
            {
                m_StandbyProperty.OnPreflightSetProperty += m_StandbyProperty_OnPreflightSetProperty;
                m_StandbyProperty.Device.OnPreflightEnd += Device_OnPreflightEnd;
                m_StandbyProperty.Device.OnBatchPreflightEnd += Device_OnBatchPreflightEnd;
            }
        }

        internal override void DetachFromEvents()
        {
            if (this.m_StandbyProperty != null)
            {
                m_StandbyProperty.OnPreflightSetProperty -= m_StandbyProperty_OnPreflightSetProperty;
                m_StandbyProperty.Device.OnPreflightEnd -= Device_OnPreflightEnd;
                m_StandbyProperty.Device.OnBatchPreflightEnd -= Device_OnBatchPreflightEnd;
            }
        }

        #endregion Internal Members

        #region Private Functions

        private void CheckPropertyConstraint(int newValue)
        {
            // With the defaults, 0 and 1 pass, while 2 is audited as an error naming the property
            // and both legal values.
            if (!(newValue == StandbyOffValue || newValue == StandbyOnValue))
            {
                string msg = string.Format(CultureInfo.CurrentCulture,
                    ConstraintMessages.ErrorStandbyLegalValues,
                    new object[] { m_StandbyProperty.Name, StandbyOffValue, StandbyOnValue });

                m_StandbyProperty.Device.AuditMessage(AuditLevel.Error, msg);
            }
        }

        private void CheckDeviceConstraint(IRunContext runContext)
        {
            if (runContext == null || m_StandbyProperty == null)
            {
                return;
            }

            // The check uses the device's present value, not one assigned in the program; an
            // unknown value skips the scan.
            int? standByStatus = m_StandbyProperty.Value; // Get current standby status
            if (standByStatus != null)
            {
                if (standByStatus.Value == this.StandbyOnValue)
                {
                    // If current device is asleep, then make sure the Standby property is set to off before any other commands or property set.
                    if (!CheckWakeUpFirst(runContext, false))
                    {
                        m_StandbyProperty.Device.AuditMessage(AuditLevel.Warning, ConstraintMessages.ErrorDeviceInStandby);
                    }
                }
            }
        }

        private void CheckBatchConstraint(IBatchEntryPreflightList batchPreflights)
        {
            if (batchPreflights == null || m_StandbyProperty == null)
            {
                return;
            }

            int? standByStatus = m_StandbyProperty.Value; // Get current standby status
            if (standByStatus != null)
            {
                if (standByStatus.Value == this.StandbyOnValue)
                {
                    // Get batch steps
                    if (batchPreflights.Count > 0 && batchPreflights[0] != null)
                    {
                        // Only the first batch entry is scanned; an empty list or a null first
                        // entry produces no warning.
                        IRunContext runContext = batchPreflights[0].RunContext;

                        // If current device is asleep, then make sure the Standby property is set to off before any other commands or property set.
                        if (!CheckWakeUpFirst(runContext, true))
                        {
                            m_StandbyProperty.Device.AuditMessage(AuditLevel.Warning, ConstraintMessages.ErrorDeviceInStandbyBP);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans steps only until the first command step or assignment of any other property; an
        /// assignment of the off value to the standby property before that point counts as waking
        /// first, and other step kinds are passed over. Example: [Standby=0, command] returns true,
        /// [command] returns false, and an empty program returns true for a single run but false
        /// for a batch.
        /// </summary>
        private bool CheckWakeUpFirst(IRunContext context, bool treatEmptyAsFault)
        {
            bool hasCommand = false;
            bool hasProperty = false;


            // Check for any commands and not specified Standby Property being set to Off
            foreach (IProgramStep step in context.ProgramSteps)
            {
                if (step is ICommandStep)
                {
                    hasCommand = true;
                    break;
                }
                else if (step is IPropertyAssignmentStep)
                {
                    IPropertyAssignmentStep pStep = step as IPropertyAssignmentStep;
                    if (pStep.Property == m_StandbyProperty)
                    {
                        int? standbyStatus = PreflightHelper.GetIntValueFromPropertyStep(pStep);
                        if (standbyStatus != null && standbyStatus.Value == this.StandbyOffValue)
                        {
                            hasProperty = true;
                        }
                    }
                    else
                    {
                        hasCommand = true;
                        break;
                    }
                }
            }

            // In batch mode the program must switch standby off explicitly; for a single run, a
            // program with no commands or other assignments also passes.
            if (treatEmptyAsFault)
            {
                return (hasProperty);
            }
            else
            {
                return (!hasCommand || hasProperty);
            }
        }

        #endregion Private Functions
    }
}
