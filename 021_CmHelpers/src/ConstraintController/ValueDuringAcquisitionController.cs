using System;
using System.Collections.Generic;
using System.ComponentModel;
using CmHelpers.Properties;
using Mivotor.Torrerix.Symbols;

namespace CmHelpers.ConstraintController
{
    /// <summary>
    /// This helper class can help you solve an typecal issue with acquisition: An analogue out channel is, for what ever reason, not allowed to change 
    /// its meta data within an acquisition's time frame. However the corresponding device still holds an indicator value or a number of events which 
    /// shall populate the analogue ouptut, but not chromatogram. 
    /// A typical use-case is the Pump and its Flow +Composition analogue outputs: The valves A and B of the PC403 module need certain settings for 
    /// the upper/left as well as for the lower/right valve. However, we must never switch their current values when we have an analogue output for them.
    /// </summary>
    /// <typeparam name="T">This generic parameter allows us to check enums/numbers/strings.</typeparam>
    public class ValueDuringAcquisitionController<T> : AbstractConstraintController
    {
        /// <summary>
        /// Both fields are set once in Init and never null after construction.
        /// </summary>
        IChannel m_Channel;
        Dictionary<IProperty, T> m_DependentPropertiesAndValues;

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueDuringAcquisitionController&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="channel">The output channel, which is to check against the settings of the <see cref="IProperty"/>s.</param>
        /// <param name="dependentPropertiesAndValues">My internal value must match the acquisition properties' ones listed in this collection.</param>
        public ValueDuringAcquisitionController(IChannel channel, Dictionary<IProperty, T> dependentPropertiesAndValues)
        {
            Init(channel, dependentPropertiesAndValues);
        }

        /// <summary>
        /// Inits the specified channel.
        /// </summary>
        /// <param name="channel">The output channel, which is to check against the settings of the <see cref="IProperty"/>s.</param>
        /// <param name="dependentPropertiesAndValues">The dependent properties and values.</param>
        void Init(IChannel channel, Dictionary<IProperty, T> dependentPropertiesAndValues)
        {
            if (channel == null)
            {
                throw new ArgumentNullException("channel");
            }

            if (dependentPropertiesAndValues == null)
            {
                throw new ArgumentNullException("dependentPropertiesAndValues");
            }

            // Only Int32, enums, Double and String are supported; other types fail in the
            // constructor rather than during preflight.
            if (typeof(T) != typeof(Int32) &&
                typeof(T).IsEnum == false &&
                typeof(T) != typeof(Double) &&
                typeof(T) != typeof(System.String))
            {
                throw new InvalidEnumArgumentException(ConstraintMessages.UnsupportedEnumerationType);
            }

            m_Channel = channel;
            m_DependentPropertiesAndValues = dependentPropertiesAndValues;
            // The check is skipped on manual execution but runs in semantic checks.
            FailOnManualExecution = false;
            FailOnSemanticCheck = true;
        }

        /// <summary>
        /// Attaches us to some special events of the specified <see cref="IChannel"/>.
        /// </summary>
        internal override void AttachToEvents()
        {
            if (m_Channel != null)
            {
                m_Channel.OnPreflightEnd += Device_OnPreflightEnd;
            }
        }

        /// <summary>
        /// Detaches us from event handlers of the specified <see cref="IChannel"/>.
        /// </summary>
        internal override void DetachFromEvents()
        {
            if (m_Channel != null)
            {
                m_Channel.OnPreflightEnd -= Device_OnPreflightEnd;
            }
        }

        /// <summary>
        /// Stores the current property value from the current settings or checks it, if it has already been stored.
        /// </summary>
        /// <param name="dependentPropActive">The dictionary which contains the current settings. Is filled as we go on preflight.</param>
        /// <param name="step">The step to get the value from.</param>
        /// <param name="property">The property to check.</param>
        /// <param name="acquiring">Is the acquisition already on?</param>
        void RememberOrCheckPropertyIsConstant(Dictionary<IProperty, object> dependentPropActive, IProgramStep step,
            IProperty property, bool acquiring)
        {
            T value;
            // Properties not listed in the dictionary are ignored entirely.
            if (m_DependentPropertiesAndValues.TryGetValue(property, out value))
            {
                // Any step touching a listed property while acquiring is an error, whatever value
                // it sets.
                if (acquiring == true)
                {
                    ReportError(m_Channel, String.Format(
                        ConstraintMessages.ErrorPropertyAccessedDuringAcq,
                        PreflightHelper.BuildQualifiedSymbolName(property, property.Device)));
                }
                else
                {
                    // Stays null when the step's value cannot be read; the comparison on line 501
                    // or 522 then handles a null.
                    Object propVal = null;

                    if (typeof(T) == typeof(Int32) || typeof(T).IsEnum)
                    {
                        propVal = PreflightHelper.GetIntValueFromPropertyStep(step);
                    }
                    else if (typeof(T) == typeof(Double))
                    {
                        propVal = PreflightHelper.GetDoubleValueFromPropertyStep(step);
                    }
                    else if (typeof(T) == typeof(System.String))
                    {
                        propVal = PreflightHelper.GetStringValueFromPropertyStep(step);
                    }

                    if (dependentPropActive.ContainsKey(property))
                    {
                        // A later step before acquisition overwrites the earlier value, so only
                        // the last setting before acquisition on is compared.
                        dependentPropActive[property] = propVal;
                    }
                    else
                    {
                        dependentPropActive.Add(property, propVal);
                    }
                }
            }
        }

        /// <summary>
        /// This event is called when this channels' <see cref="IRunContext"/> checks have finished.
        /// Our preflight check tasks, only performed if acquisition is on, are (from the first occurence of AcqOn until AcqOff, but inconclusive, this works for multiple occurences, too - which is only obscure to check, though):
        /// 1. Our target property is never set to something new.
        /// 2. No other step (ramp/property assignment) sets an unexpected value.
        /// </summary>
        /// <param name="args">The arguments which contain the <see cref="IRunContext"/>.</param>
        void Device_OnPreflightEnd(PreflightEventArgs args)
        {
            CheckConstraint(args.RunContext);
        }

        /// <summary>
        /// Checks the constraint.
        /// </summary>
        /// <param name="runContext">The run context.</param>
        private void CheckConstraint(IRunContext runContext)
        {
            if (ExecuteChecks(runContext))
            {
                bool acquiring = false;
                Dictionary<IProperty, object> dependentPropertyActive = new Dictionary<IProperty, object>();

                // Steps are walked in program order; this order is what decides whether a step
                // counts as before or during acquisition.
                foreach (IProgramStep step in runContext.ProgramSteps)
                {
                    ICommandStep commandStep;
                    IRampStep rampStep;
                    IPropertyAssignmentStep propertyStep;

                    if ((commandStep = step as ICommandStep) != null)
                    {
                        if (commandStep.Command == m_Channel.AcquisitionOnCommand)
                        {
                            // Don't break #QC-8986
                            acquiring = true;
                            continue;
                        }
                        else if (commandStep.Command == m_Channel.AcquisitionOffCommand)
                        {
                            // Steps after acquisition off are not checked at all, even when
                            // acquisition is switched on again.
                            break;
                        }
                    }
                    else if ((propertyStep = step as IPropertyAssignmentStep) != null)
                    {
                        RememberOrCheckPropertyIsConstant(dependentPropertyActive, propertyStep, propertyStep.Property, acquiring);
                    }
                    else if ((rampStep = step as IRampStep) != null)
                    {
                        // A ramp is keyed by its start value's property; its value is read the
                        // same way as for an assignment step.
                        RememberOrCheckPropertyIsConstant(dependentPropertyActive, rampStep, rampStep.StartValue.Property, acquiring);
                    }
                }

                // Ensure our settings are have the one and only allowed setting
                foreach (KeyValuePair<IProperty, T> controldata in m_DependentPropertiesAndValues)
                {
                    object data;
                    // A listed property never set before acquisition raises no error here.
                    if (dependentPropertyActive.TryGetValue(controldata.Key, out data))
                    {
                        string msg = string.Empty;

                        if (typeof(T) == typeof(Int32) || typeof(T).IsEnum)
                        {
                            // Convert.ToInt32 on a null value yields 0, so an unreadable value
                            // compares as 0.
                            if (Convert.ToInt32(controldata.Value) != Convert.ToInt32(data))
                            {
                                msg = String.Format(
                                    ConstraintMessages.ErrorPropertyValueIncorrectBeforeAcq,
                                    PreflightHelper.BuildQualifiedSymbolName(controldata.Key, m_Channel), controldata.Value);
                            }
                        }
                        else if (typeof(T) == typeof(Double))
                        {
                            // Uses the property's own precision for equality and shows the
                            // expected value rounded to its digits.
                            if (PropertyHelpers.CompareDoubles(
                                controldata.Key, Convert.ToDouble(controldata.Value), Convert.ToDouble(data)) != 0)
                            {
                                msg = String.Format(
                                    ConstraintMessages.ErrorPropertyValueIncorrectBeforeAcq,
                                    PreflightHelper.BuildQualifiedSymbolName(controldata.Key, m_Channel),
                                    PropertyHelpers.RoundValueAccordingToDigits(controldata.Key, Convert.ToDouble(controldata.Value))
                                );
                            }
                        }
                        else if (typeof(T) == typeof(System.String))
                        {
                            if (data == null || !controldata.Value.ToString().Equals(data.ToString()))
                            {
                                msg = String.Format(
                                    ConstraintMessages.ErrorPropertyValueIncorrectBeforeAcq,
                                    PreflightHelper.BuildQualifiedSymbolName(controldata.Key, m_Channel), controldata.Value);
                            }
                        }

                        // An empty message means the value matched.
                        if (msg.Length > 0)
                        {
                            ReportError(m_Channel, msg);
                        }
                    }
                }
            }
        }
    }
}
