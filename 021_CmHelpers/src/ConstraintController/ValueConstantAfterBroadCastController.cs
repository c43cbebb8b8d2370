/*
 * Checks at preflight end that each controlled property keeps one constant value from a chosen
 * broadcast onward. For every property it walks the system and property steps, tracking the last
 * ramp before the broadcast. Once the broadcast step appears, it lets through only assignments of
 * one constant value and ramps whose start and end are equal, and any other step with a symbol is
 * an error. RampStepHasConstantValue decides whether a ramp changes the value, and the first error
 * found ends the whole handler, so later properties go unchecked in that run.
 */
using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;
using System.Globalization;
using CmHelpers.Properties;

namespace CmHelpers.ConstraintController
{
    public class ValueConstantAfterBroadCastController : AbstractConstraintController
    {
        /// <summary>
        /// The first entry's device is the one hooked in AttachToEvents, while errors are reported
        /// on each property's own device.
        /// </summary>
        private readonly List<IProperty> m_Properties;
        private readonly Broadcast m_Broadcast;

        public ValueConstantAfterBroadCastController(Broadcast broadcast, params IProperty[] properties)
        {
            m_Broadcast = broadcast;
            m_Properties = new List<IProperty>();
            // Null or empty arguments leave the list empty, and the handler then returns at once.
            if (properties != null && properties.Length != 0)
                m_Properties.AddRange(properties);
        }

        internal override void AttachToEvents()
        {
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

        #region Constraint check

        private void Device_OnPreflightEnd(PreflightEventArgs args)
        {
            if (m_Properties == null || m_Properties.Count == 0)
                return;

            if (!ExecuteChecks(args.RunContext))
                return;

            // Declared outside the property loop and reset at the start of each property.
            IRampStep lastUnchangedValueInStep = null;

            foreach (IProperty property in m_Properties)
            {
                if (property != null)
                {
                    // Reset so that a ramp recorded for the previous property is not tested
                    // against this property's broadcast.
                    lastUnchangedValueInStep = null;
                    IEnumerable<IProgramStep> programSteps = PreflightHelper.GetSystemAndPropertySteps(args.RunContext, property);

                    // True until the first matching broadcast step is met; after that, every step
                    // is treated as following the broadcast.
                    bool valueAlwaysConstantAfterBroadcast = true;
                    if (programSteps != null)
                    {
                        // The value the property must keep after the broadcast. It is set from the
                        // last ramp before the broadcast or else from the first constant
                        // assignment after it, and it is replaced by the end value of each
                        // constant ramp after it.
                        double? lastConstantValue = null;
                        foreach (IProgramStep ps in programSteps)
                        {
                            if (ps != null)
                            {
                                IBroadcastStep bStep = ps as IBroadcastStep;
                                // Every step carrying the same broadcast enters here. A repeated
                                // broadcast therefore tests the same recorded ramp again, because
                                // the record no longer changes once the flag is false.
                                if (bStep != null &&
                                    bStep.Broadcast == m_Broadcast)
                                {
                                    valueAlwaysConstantAfterBroadcast = false;
                                    if (lastUnchangedValueInStep != null)
                                    {
                                        bool? lastRampHasConstantValue = RampStepHasConstantValue(lastUnchangedValueInStep);
                                        // A ramp before the broadcast is an error only if it
                                        // changes the value and is still running at the broadcast.
                                        // Example: retention 100 and duration 200 end at 300
                                        // hundredths, so a broadcast at 250 fails and one at 300
                                        // passes. A ramp whose constancy cannot be computed is let
                                        // through.
                                        if (lastRampHasConstantValue != null &&
                                            lastRampHasConstantValue != null &&
                                            lastRampHasConstantValue == false &&
                                            (lastUnchangedValueInStep.Retention.HundredthSeconds + lastUnchangedValueInStep.Duration.HundredthSeconds > bStep.Retention.HundredthSeconds))
                                        {
                                            ReportError(property.Device,
                                                        String.Format(CultureInfo.CurrentCulture,
                                                                      ConstraintMessages.ErrorPropertyValueNotConstantAfterBroadCast,
                                                                      PreflightHelper.BuildQualifiedSymbolName(
                                                                          property, property.Device),
                                                                      GetUserFriendlyNameForBroadCast(m_Broadcast)));
                                            return;
                                        }
                                        // Whether or not the ramp was constant, its end value
                                        // becomes the value that later assignments must match.
                                        lastConstantValue = PreflightHelper.GetDoubleValueFromPropertyValue(lastUnchangedValueInStep.EndValue);
                                    }
                                }

                                IRampStep rampStep = ps as IRampStep;
                                if (rampStep != null &&
                                    valueAlwaysConstantAfterBroadcast)
                                {
                                    // Before the broadcast, only the latest ramp is kept, and a
                                    // later property assignment clears it.
                                    lastUnchangedValueInStep = rampStep;
                                }
                                else if (valueAlwaysConstantAfterBroadcast &&
                                         ps is IPropertyAssignmentStep)
                                {
                                    lastUnchangedValueInStep = null;
                                }

                                // Steps of no symbol (the broadcast itself, time steps) reach
                                // this branch but are not reported as an error.
                                if (!valueAlwaysConstantAfterBroadcast)
                                {
                                    if (ps is IPropertyAssignmentStep)
                                    {
                                        // Null here means the step's value cannot be read as a
                                        // double, and such a step is skipped.
                                        double? doubleValue = PreflightHelper.GetDoubleValueFromPropertyStep(ps);
                                        if (doubleValue != null)
                                        {
                                            // Property assignment is not a formula but an assignment of constant values
                                            if (lastConstantValue == null)
                                            {
                                                // Example: with no ramp before the broadcast, a
                                                // first assignment of 3 fixes the value; a later 3
                                                // passes and a later 4 is reported just below.
                                                lastConstantValue = doubleValue.Value;
                                            }
                                            // Each following property assignment must have the same constant value
                                            else if (PropertyHelpers.CompareDoubles(property, lastConstantValue.Value, doubleValue.Value) != 0)
                                            {
                                                ReportError(property.Device,
                                                            String.Format(CultureInfo.CurrentCulture,
                                                                          ConstraintMessages.ErrorPropertyValueNotConstantAfterBroadCast,
                                                                          PreflightHelper.BuildQualifiedSymbolName(property, property.Device),
                                                                          GetUserFriendlyNameForBroadCast(m_Broadcast)));
                                                return;
                                            }
                                        }
                                    }
                                    else if (rampStep == null &&
                                             PreflightHelper.GetSymbolOfProgramStep(ps) != null)
                                    {
                                        // Any other step after the broadcast that
                                        // GetSymbolOfProgramStep ties to a symbol is reported
                                        // without looking at its value.
                                        ReportError(property.Device,
                                                    String.Format(CultureInfo.CurrentCulture,
                                                                  ConstraintMessages.ErrorPropertyValueNotConstantAfterBroadCast,
                                                                  PreflightHelper.BuildQualifiedSymbolName(
                                                                      property, property.Device),
                                                                  GetUserFriendlyNameForBroadCast(m_Broadcast)));
                                        return;
                                    }
                                    // Ramps after the broadcast must keep a constant value.
                                    if (rampStep != null)
                                    {
                                        // See if start value is same as end value
                                        bool? rampHasConstantValue = RampStepHasConstantValue(rampStep);
                                        // A null result, meaning a ramp value could not be read as
                                        // a double, is reported below as well, unlike before the
                                        // broadcast, where it was let through.
                                        if (rampHasConstantValue != null &&
                                            rampHasConstantValue != null)
                                        {
                                            if (rampHasConstantValue == false)
                                            {
                                                ReportError(property.Device,
                                                            String.Format(CultureInfo.CurrentCulture,
                                                                          ConstraintMessages.ErrorPropertyValueNotConstantAfterBroadCast,
                                                                          PreflightHelper.BuildQualifiedSymbolName(
                                                                              property, property.Device),
                                                                          GetUserFriendlyNameForBroadCast(m_Broadcast)));
                                                return;
                                            }
                                            // A constant ramp after the broadcast replaces
                                            // lastConstantValue with its end value instead of
                                            // being compared against it.
                                            lastConstantValue = PreflightHelper.GetDoubleValueFromPropertyValue(rampStep.EndValue);
                                        }
                                        else
                                        {
                                            ReportError(property.Device,
                                                        String.Format(CultureInfo.CurrentCulture,
                                                                      ConstraintMessages.ErrorPropertyValueNotConstantAfterBroadCast,
                                                                      PreflightHelper.BuildQualifiedSymbolName(
                                                                          property, property.Device),
                                                                      GetUserFriendlyNameForBroadCast(m_Broadcast)));
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the ramp's start and end values compare equal through CompareDoubles
        /// on the start value's property, and false when they differ. Returns null for a null ramp
        /// or when either value cannot be read as a double. Example: start 5 and end 5 gives true,
        /// and 5 to 8 gives false.
        /// </summary>
        private static bool? RampStepHasConstantValue(IRampStep rampStep)
        {
            if (rampStep == null)
            {
                return null;
            }

            double? startValue = PreflightHelper.GetDoubleValueFromPropertyValue(rampStep.StartValue);
            double? endValue = PreflightHelper.GetDoubleValueFromPropertyValue(rampStep.EndValue);
            if (startValue != null &&
                endValue != null)
            {
                return PropertyHelpers.CompareDoubles(rampStep.StartValue.Property, startValue.Value, endValue.Value) == 0;
            }

            return null;
        }
        #endregion

    }
}
