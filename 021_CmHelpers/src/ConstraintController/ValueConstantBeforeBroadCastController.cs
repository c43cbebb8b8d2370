using System;
using System.Collections.Generic;
using System.Globalization;
using CmHelpers.Properties;
using Mivotor.Torrerix.Symbols;

namespace CmHelpers.ConstraintController
{
    /// <summary>
    /// This helper class prevents variables (<see cref="IProperty"/>) from changing their values before a broadcast.
    /// </summary>
    public class ValueConstantBeforeBroadCastController : AbstractConstraintController
    {
        /// <summary>
        /// Null entries may be kept here; the preflight loop skips them one by one.
        /// </summary>
        private readonly List<IProperty> m_Properties;
        /// <summary>
        /// May be empty; then every broadcast step is ignored and errors name Broadcast.Any.
        /// </summary>
        private readonly List<Broadcast> m_Broadcasts;
        /// <summary>
        /// Allows one property assignment without a numeric value (e.g. a formula). This is <c>false</c> per default.
        /// </summary>
        public bool AllowSingleFormulaAssignment { get; set; }

        /// <summary>
        /// This constructor expects the to be controlled variables as an input parameter.
        /// Any property assignment before the first broadcast will cause an error during acquisition.
        /// </summary>
        /// <param name="broadcast">The broadcast before which the properties must stay constant.</param>
        /// <param name="properties">Control variables which shouldn't change before a broadcast.</param>
        public ValueConstantBeforeBroadCastController( Broadcast broadcast, params IProperty[] properties ) : this ( new List<Broadcast>(new[] {broadcast}), properties )
        {

        }

        /// <summary>
        /// This constructor expects the to be controlled variables as an input parameter.
        /// Any property assignment before the first broadcast will cause an error during acquisition.
        /// It supports several broadcasts, too, not just one.
        /// </summary>
        /// <param name="broadcasts">A set of broadcasts before which the properties must stay constant.</param>
        /// <param name="properties">Control variables which shouldn't change before the broadcasts.</param>
        internal ValueConstantBeforeBroadCastController( IEnumerable<Broadcast> broadcasts, params IProperty[] properties )
        {
            // Always created, even when no properties are given, so later code only needs the
            // count check.
            m_Properties = new List<IProperty>();

            if( properties != null && properties.Length > 0 )
            {
                m_Properties.AddRange( properties);
            }

            m_Broadcasts = new List<Broadcast>();

            // A null broadcast set leaves the list empty rather than failing construction.
            if (broadcasts != null)
            {
                m_Broadcasts.AddRange(broadcasts);
            }
        }

        /// <summary>
        /// Override from base class
        /// </summary>
        internal override void AttachToEvents()
        {
            // Only the device of the first property is subscribed, so all controlled properties
            // are expected to belong to that device.
            if ( m_Properties != null && m_Properties.Count > 0 && m_Properties[0] != null )
            {
                m_Properties[0].Device.OnPreflightEnd += Device_OnPreflightEnd;
            }
        }

        /// <summary>
        /// Override from base class
        /// </summary>
        internal override void DetachFromEvents()
        {
            // Mirrors AttachToEvents; the first property must still be the same object here, or
            // the handler stays attached.
            if (m_Properties != null && m_Properties.Count > 0 && m_Properties[0] != null)
            {
                m_Properties[0].Device.OnPreflightEnd -= Device_OnPreflightEnd;
            }
        }

        /// <summary>
        /// This event is called when this channels' <see cref="IRunContext"/> checks have finished.
        /// Our preflight check task is:
        /// The properties in the property assignment steps (and possibly run time ramps too) do not change until the next broadcast step.
        /// </summary>
        /// <param name="args"><see cref="IRunContext"/>.</param>
        private void Device_OnPreflightEnd( PreflightEventArgs args )
        {
            if ( m_Properties == null || m_Properties.Count == 0 )
            {
                return;
            }

            // The base class decides whether this run is checked at all; when it says no, nothing
            // is reported.
            if (!ExecuteChecks(args.RunContext))
            {
                return;
            }

            bool isWarning = false; // Set as soon as an offending value has been found.
            IProperty offendingProp = null;
            RetentionTime retOffendingProp = new RetentionTime(RetentionTime.InvalidValue);
            // Until a broadcast of interest is met, errors name the first configured broadcast, or
            // Broadcast.Any when none is set.
            Broadcast causingBroadcast = m_Broadcasts.Count > 0 ? m_Broadcasts[0] : Broadcast.Any;
            // Reused for each property and cleared before that property's steps are collected.
            List<IRampStep> rampSteps = new List<IRampStep>();

            foreach ( IProperty property in m_Properties ) {
                rampSteps.Clear();
                if ( property == null )
                {
                    continue;
                }

                // Check all property steps.
                IEnumerable<IProgramStep> steps = PreflightHelper.GetSystemAndPropertySteps( args.RunContext, property);

                if ( steps == null )
                {
                    continue;
                }

                // The first numeric assignment becomes the reference; every later assignment and
                // ramp border is compared against it.
                Double? cachedValue = null;
                int nonRampPropAssignCount = 0; // Counts the non ramp property assignments.
                bool steadyStateFormulaNotSet = false; // Set if a property assignment has no numeric value, e.g. a formula.

                foreach (IProgramStep step in steps)
                {
                    if (step == null)
                    {
                        continue;
                    }
                    if ( step is IPropertyAssignmentStep )
                    {
                        // Counts every assignment, numeric or not, so a formula after any other
                        // assignment is rejected.
                        nonRampPropAssignCount++;

                        Double? dblPropsTep = PreflightHelper.GetDoubleValueFromPropertyStep( step );

                        if ( dblPropsTep.HasValue && dblPropsTep.HasValue )
                        {
                            if ( !cachedValue.HasValue )
                            {
                                cachedValue = dblPropsTep.Value;
                            }
                            else if ( PropertyHelpers.CompareDoubles( property, cachedValue.Value, dblPropsTep.Value ) != 0 )
                            {
                                // The check does not stop at the first mismatch; a later offender
                                // overwrites the earlier one, and the time window near the
                                // broadcast is applied at the end.
                                isWarning = true;
                                offendingProp = property;
                                retOffendingProp = step.Retention;
                            }
                        }
                        else
                        {
                            // A step whose value cannot be read as a double is treated as a
                            // formula.
                            steadyStateFormulaNotSet = true;
                        }

                        /* We may allow one formula, but not two, at least not independandly. Though some formulas
                        * may internally dependend on each other e.g. in the PM-1850 we have 95.1 %conc + 3.5 %conc + 1.4 %conc 
                        * = 100 %conc. We don't cover these cases here at all.
                        */
                        if ( ( nonRampPropAssignCount > 1 && steadyStateFormulaNotSet ) || ( steadyStateFormulaNotSet && !AllowSingleFormulaAssignment ) )
                        {
                            // A formula is reported at once and ends the whole check, including
                            // properties not yet visited.
                            ReportError(property.Device, String.Format(
                                CultureInfo.CurrentCulture, ConstraintMessages.ErrorPropertyValueNotConstantBeforeBroadCast, 
                                PreflightHelper.BuildQualifiedSymbolName(property, property.Device),
                                GetUserFriendlyNameForBroadCast( causingBroadcast )));
                            // Returning here skips the final report, so only one error is raised
                            // for this run.
                            return;
                        }
                    }

                    // ..or ramps. The not-allowed-case: ramp 0.01 %b before 1 % b before Detection Start!
                    IRampStep rampStep = step as IRampStep;

                    if (rampStep != null)
                    {
                        // Collect for later processing
                        rampSteps.Add( rampStep );

                        // Null means a border value could not be read as a double; the check on
                        // line 178 only tests HasValue, so a ramp with two numeric borders passes
                        // here even if they differ.
                        Boolean? rampStepConstValue = RampStepHasConstantValue( rampStep );

                        if ( rampStepConstValue.HasValue && rampStepConstValue.HasValue )
                        {
                            continue;
                        }

                        // A ramp whose borders cannot both be read is reported immediately and
                        // ends the check.
                        ReportError(property.Device, String.Format(
                            CultureInfo.CurrentCulture, ConstraintMessages.ErrorPropertyValueNotConstantBeforeBroadCast, 
                            PreflightHelper.BuildQualifiedSymbolName(property, property.Device),
                            GetUserFriendlyNameForBroadCast( causingBroadcast )));
                        return;
                    }

                    // Only the broadcasts of interest are handled here.
                    IBroadcastStep broadCast = step as IBroadcastStep;

                    if ( broadCast != null && m_Broadcasts.Contains( broadCast.Broadcast ) )
                    {
                        // Now that we have the broadcast of interest, remember it for later error reporting
                        causingBroadcast = broadCast.Broadcast;

                        // Method setup - ensure ramps start or end exactly in between the interesting broadcast. Start and end
                        // should have the same value in this case.
                        foreach ( IRampStep collectedRampStep in rampSteps )
                        {
                            // Does the ramp end before the broadcast?
                            if ( collectedRampStep.Retention.HundredthSeconds + collectedRampStep.Duration.HundredthSeconds <= broadCast.Retention.HundredthSeconds )
                            {
                                // A ramp ending at or before the broadcast must have equal borders
                                // and match the reference value.
                                Boolean? areBorderValuesEqual = RampStepHasConstantValue(collectedRampStep);

                                if ( areBorderValuesEqual.HasValue && !areBorderValuesEqual.Value )
                                {
                                    // If it ENDS BEFORE the broadcast, then the end value at least is relevant!
                                    isWarning = true;
                                    offendingProp = property;
                                    // The broadcast step's time is recorded, so the window test on
                                    // line 256 always passes for this offender.
                                    retOffendingProp = step.Retention;
                                    break;
                                }

                                // It's only relevant, if it ENDS before the broadcast!
                                Double? checkValueEnd = PreflightHelper.GetDoubleValueFromPropertyValue( collectedRampStep.EndValue );

                                if ( checkValueEnd.HasValue && cachedValue.HasValue )
                                {
                                    if ( PropertyHelpers.CompareDoubles( property, cachedValue.Value, checkValueEnd.Value ) != 0 )
                                    {
                                        isWarning = true;
                                        offendingProp = property;
                                        retOffendingProp = step.Retention;
                                        break;
                                    }

                                    // The ramp end becomes the new reference for ramps collected
                                    // after it.
                                    cachedValue = checkValueEnd;
                                }
                            }
                            else if ( cachedValue.HasValue )
                            {
                                // Check start value if rampStep only happens during the broadcast
                                Double? checkValueStart = PreflightHelper.GetDoubleValueFromPropertyValue( collectedRampStep.StartValue );

                                // Ramps running into or past the broadcast only have their start
                                // value compared; when no reference exists yet they are not
                                // checked.
                                if ( checkValueStart.HasValue )
                                {
                                    if ( PropertyHelpers.CompareDoubles( property, cachedValue.Value, checkValueStart.Value ) != 0 )
                                    {
                                        isWarning = true;
                                        offendingProp = property;
                                        // Here the ramp's own start time is used, so a ramp
                                        // starting well before the broadcast is dropped by the
                                        // window test.
                                        retOffendingProp = collectedRampStep.Retention;
                                        break;
                                    }
                                    cachedValue = checkValueStart;
                                }
                            }
                        }

                        // The broadcast of interest has been handled, so we can stop here.
                        if ( isWarning )
                        {
                            // Only offenders up to 1/100 s after the broadcast count.
                            isWarning = ( retOffendingProp.HundredthSeconds - broadCast.Retention.HundredthSeconds ) <= 1;
                        }
                        // Only the first broadcast of interest is checked for each property; later
                        // steps are ignored.
                        break;
                    }
                }
            }

            // Reports at most one error, for the last offender found across all properties.
            if ( isWarning ) {
                ReportError(offendingProp.Device, String.Format(
                    CultureInfo.CurrentCulture, ConstraintMessages.ErrorPropertyValueNotConstantBeforeBroadCast, 
                    PreflightHelper.BuildQualifiedSymbolName(offendingProp, offendingProp.Device),
                    GetUserFriendlyNameForBroadCast( causingBroadcast )));
            }
        }

        /// <summary>
        /// A ramp can still be constant, only a transition to another value is variable initially.
        /// </summary>
        /// <param name="rampStep">Ramp to check.</param>
        /// <returns><c>true</c> if the ramp uses the same values at start and end, <c>false</c> otherwise.</returns>
        private static Boolean? RampStepHasConstantValue( IRampStep rampStep )
        {
            // Null means the question cannot be answered; callers treat it differently from false.
            if ( rampStep == null )
            {
                return null;
            }

            Double? value = PreflightHelper.GetDoubleValueFromPropertyValue( rampStep.StartValue );
            Double? endValue = PreflightHelper.GetDoubleValueFromPropertyValue( rampStep.EndValue );

            if ( value.HasValue && endValue.HasValue )
            {
                // Compared with the property's own double comparison rather than ==, so values
                // equal within its precision count as constant.
                return PropertyHelpers.CompareDoubles( rampStep.StartValue.Property, value.Value, endValue.Value ) == 0;
            }

            return null;
        }

        /// <summary>
        /// The properties whose values must stay constant before the broadcast.
        /// </summary>
        public List<IProperty> ControlledProperties
        {
            get
            {
                return m_Properties;
            }
        }
    }
}
