/*
 * Checks at the end of a device's preflight that no program step tied to the controlled properties
 * has a negative time, unless the step is an Initial one. The constructor fills the property list,
 * AttachToEvents hooks the preflight-end event of the first property's device, and the handler
 * filters by run context, gathers the steps through PreflightHelper and reports only the first
 * offending step.
 */
using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;
using System.Globalization;
using CmHelpers.Properties;

namespace CmHelpers.ConstraintController
{
    public class NoPropertyAssignmentsWithNegativeTimeController : AbstractConstraintController
    {
        /// <summary>
        /// ControlledProperties returns this same list, so callers can change it after
        /// construction.
        /// </summary>
        private readonly List<IProperty> m_Properties;

        #region ControllerStuff

        public NoPropertyAssignmentsWithNegativeTimeController(params IProperty[] properties)
        {
            m_Properties = new List<IProperty>();
            if (properties != null && properties.Length != 0)
                m_Properties.AddRange(properties);
        }

        internal override void AttachToEvents()
        {
            // Only the first entry selects the hooked device; a null first entry hooks nothing
            // even if later entries are set.
            if (m_Properties != null && 
                m_Properties.Count > 0 && 
                m_Properties[0] != null)
                m_Properties[0].Device.OnPreflightEnd += Device_OnPreflightEnd;
        }

        internal override void DetachFromEvents()
        {
            if (m_Properties != null && 
                m_Properties.Count > 0 && 
                m_Properties[0] != null)
                m_Properties[0].Device.OnPreflightEnd -= Device_OnPreflightEnd;
        }        
        
        public List<IProperty> ControlledProperties
        {
            get
            {
                return m_Properties;
            }
        }

        #endregion

        #region Constraint check
        
        private void Device_OnPreflightEnd(PreflightEventArgs args)
        {
            if (m_Properties == null || m_Properties.Count == 0)
                return;

            if (!ExecuteChecks(args.RunContext))
                return;
            
            IDevice errorReportingDevice = null;
            // If every entry is null, errorReportingDevice stays null.
            IProperty firstMatchingProperty = m_Properties.Find(delegate(IProperty elem) { return elem != null; });
            if (firstMatchingProperty != null)
                errorReportingDevice = firstMatchingProperty.Device;
            
            // A result that is not a sequence of program steps becomes null, and the run passes
            // without error.
            IEnumerable<IProgramStep> programSteps = PreflightHelper.GetProgramSteps(args.RunContext, m_Properties.ToArray()) as IEnumerable<IProgramStep>;
            if (programSteps != null)
            {
                foreach (IProgramStep ps in programSteps)
                {
                    // Initial steps pass whatever their time; any other step with, for example, a
                    // HundredthSeconds of -50 is reported.
                    if (ps != null &&
                        !ps.Retention.Initial &&
                        ps.Retention.HundredthSeconds < 0)
                    {
                        ReportError(errorReportingDevice,
                           String.Format(CultureInfo.CurrentCulture,
                                         ConstraintMessages.ErrorAssignmentWithNegativeTime,
                                         PreflightHelper.BuildQualifiedSymbolName(
                                             PreflightHelper.GetSymbolOfProgramStep(ps), errorReportingDevice)));
                        return;
                    }
                }
            }
        }
        #endregion
    }
}
