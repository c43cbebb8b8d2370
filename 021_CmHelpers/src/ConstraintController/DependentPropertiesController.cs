/*
 * Checks, when a device finishes preflight, that whenever a controlling property is assigned a
 * given value (or any value, when that value is null), a chosen set of dependent properties are
 * also assigned. Where allowed values are listed for a dependent property, it must be assigned one
 * of them. The constructors turn their inputs into one map from each dependent property to its
 * allowed values, checking the value types. The preflight-end handler scans the program steps and
 * records the controlling value and the dependent values it sees. At sync steps, or after the
 * scan, it hands them to the missing-property and incorrect-value helpers, which feed the error
 * message builder.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Mivotor.Torrerix.Symbols;
using System.Globalization;
using System.ComponentModel;
using CmHelpers.Properties;

namespace CmHelpers.ConstraintController
{
    /// <summary>
    /// A constraint controller for properties and their dependent properties.
    /// </summary>
    public class DependentPropertiesController : AbstractConstraintController
    {

        #region Private Members

        /// <summary>
        /// Controlling property whose assignment triggers the check; its device supplies the
        /// preflight-end event and receives every reported error.
        /// </summary>
        private IProperty m_Property;
        /// <summary>
        /// Value of the controlling property that activates the check, limited by Init to null,
        /// Int32, enum, Double or String; null means any assignment of the controlling property
        /// activates it.
        /// </summary>
        private Object m_PropertyValue;
        // list of dependent properties and their respective values
        private Dictionary<IProperty, object[]> m_DependentPropertiesAndValues;

        #region Constructors

        /// <summary>
        /// Dependent properties given without allowed values, so each one only has to be assigned.
        /// </summary>
        public DependentPropertiesController(IProperty property, Object propertyValue, IEnumerable<IProperty> dependentProperties)
        {
            Init(property, propertyValue, dependentProperties);
        }

        /// <summary>
        /// The cast selects the enumerable overload of Init, so the array is handled exactly like
        /// the enumerable constructor.
        /// </summary>
        public DependentPropertiesController(IProperty property, Object propertyValue, params IProperty[] dependentProperties)
        {
            Init(property, propertyValue, (IEnumerable<IProperty>)dependentProperties);
        }

        /// <summary>
        /// Takes allowed values per dependent property, where a null array means the property only
        /// needs to be assigned; the dictionary itself is stored, not copied, so later changes the
        /// caller makes to it affect the check.
        /// </summary>
        public DependentPropertiesController(IProperty property, Object propertyValue, Dictionary<IProperty, Object[]> dependentPropertiesAndValues)
        {
            Init(property, propertyValue, dependentPropertiesAndValues);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// When true (the default set in Init), errors are checked and the accumulated values reset
        /// at each sync step that follows a triggering assignment; when false, one check runs after
        /// the whole program has been scanned.
        /// </summary>
        public bool ExecuteCheckOnEachTimeStep
        {
            get;
            set;
        }


        #endregion Properties

        #region Constructor Helpers

        /// <summary>
        /// Maps every dependent property to a null value list; a property listed twice makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        private void Init(IProperty property, Object propertyValue, IEnumerable<IProperty> dependentProperties)
        {
            if (dependentProperties == null)
                throw new ArgumentNullException("dependentProperties");

            Dictionary<IProperty, object[]> pvs = new Dictionary<IProperty, Object[]>();
            foreach (IProperty p in dependentProperties)
            {
                pvs.Add(p, null);
            }
            Init(property, propertyValue, pvs);
        }

        private void Init(IProperty property, Object propertyValue, Dictionary<IProperty, Object[]> dependentPropertiesAndValues)
        {

            if (property == null)
                throw new ArgumentNullException("property");
            if (dependentPropertiesAndValues == null)
                throw new ArgumentNullException("dependentPropertiesAndValues");

            // Only null, Int32, enum, Double and String are accepted for the controlling value; an
            // Int64 or Single, for example, throws InvalidEnumArgumentException.
            if (propertyValue != null && !(propertyValue is Int32) && !propertyValue.GetType().IsEnum && !(propertyValue is Double) &&
                !(propertyValue is String))
                throw new InvalidEnumArgumentException(ConstraintMessages.UnsupportedEnumerationType);

            m_Property = property;
            m_PropertyValue = propertyValue;
            m_DependentPropertiesAndValues = dependentPropertiesAndValues;
            // Each non-null allowed value list is held to the same type rule as the controlling
            // value.
            foreach (object[] values in m_DependentPropertiesAndValues.Values)
            {
                if (values != null)
                {
                    foreach (object v in values)
                    {
                        if (!(v is Int32) && !v.GetType().IsEnum && !(v is Double) && !(v is String))
                            throw new InvalidEnumArgumentException(ConstraintMessages.UnsupportedEnumerationType);
                    }
                }
            }

            // These defaults are set after validation, inside the constructor, so a caller can
            // override them once construction returns.
            FailOnManualExecution = false;
            FailOnSemanticCheck = true;
            ExecuteCheckOnEachTimeStep = true;
        }

        #endregion Constructor Helpers

        #endregion Private Members

        #region Internal Members

        internal override void AttachToEvents()
        {
            if (m_Property != null)
            {
                m_Property.Device.OnPreflightEnd += new PreflightEventHandler(Device_OnPreflightEnd);
            }
        }

        internal override void DetachFromEvents()
        {
            if (m_Property != null)
            {
                // A new delegate for the same instance and method compares equal to the one added,
                // so this removes the subscription made in AttachToEvents.
                m_Property.Device.OnPreflightEnd -= new PreflightEventHandler(Device_OnPreflightEnd);
            }
        }

        /// <summary>
        /// Returns the first dependent property, in dictionary enumeration order, that has no entry
        /// in activeProperties, or null when all are present; an entry whose value is null still
        /// counts as present.
        /// </summary>
        protected internal IProperty FirstMissingProperty(Dictionary<IProperty, Object> activeProperties)
        {
            foreach (KeyValuePair<IProperty, object[]> pair in m_DependentPropertiesAndValues)
            {
                object value;
                if (!activeProperties.TryGetValue(pair.Key, out value))
                {
                    return pair.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// Collects every dependent property absent from activeProperties; the list is empty when
        /// all have been assigned.
        /// </summary>
        protected internal List<IProperty> MissingProperties(Dictionary<IProperty, Object> activeProperties)
        {
            List<IProperty> missingProperties = new List<IProperty>();
            foreach (KeyValuePair<IProperty, object[]> pair in m_DependentPropertiesAndValues)
            {
                object value;
                if (!activeProperties.TryGetValue(pair.Key, out value))
                {
                    missingProperties.Add(pair.Key);
                }
            }
            return missingProperties;
        }

        protected internal bool AreAllPropertiesActive(Dictionary<IProperty, Object> activeProperties)
        {
            return FirstMissingProperty(activeProperties) == null;
        }

        /// <summary>
        /// A dependent property is incorrect only if it has an allowed value list, an entry in
        /// activeProperties and a non-null value that ParamValuesDiffer reports as differing from
        /// every listed value. For allowed [1,2] and a found 3, if both comparisons differ, the
        /// property is returned with expectedValues set to [1,2].
        /// </summary>
        protected internal IProperty FirstIncorrectValue(Dictionary<IProperty, Object> activeProperties, out Object[] expectedValues)
        {
            expectedValues = null;
            foreach (KeyValuePair<IProperty, object[]> depPair in m_DependentPropertiesAndValues)
            {
                object value;
                if (depPair.Value != null && activeProperties.TryGetValue(depPair.Key, out value) && value != null)
                {
                    bool match = false;
                    foreach (object val in depPair.Value)
                    {
                        // check to see if the values match
                        if (!ParamValuesDiffer(depPair.Key, val, value))
                        {
                            match = true;
                            break;
                        }
                    }
                    if (!match)
                    {
                        expectedValues = depPair.Value;
                        return depPair.Key;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Applies the same test as FirstIncorrectValue, but collects every failing property with
        /// its allowed values instead of stopping at the first.
        /// </summary>
        protected internal Dictionary<IProperty, Object[]> IncorrectValues(Dictionary<IProperty, Object> activeProperties)
        {
            Dictionary<IProperty, Object[]> incorectValues = new Dictionary<IProperty, Object[]>();
            foreach (KeyValuePair<IProperty, object[]> depPair in m_DependentPropertiesAndValues)
            {
                object value;
                if (depPair.Value != null && activeProperties.TryGetValue(depPair.Key, out value) && value != null)
                {
                    bool match = false;
                    foreach (object val in depPair.Value)
                    {
                        // check to see if the values match
                        if (!ParamValuesDiffer(depPair.Key, val, value))
                        {
                            match = true;
                            break;
                        }
                    }
                    if (!match && !incorectValues.ContainsKey(depPair.Key))
                    {
                        incorectValues.Add(depPair.Key, depPair.Value);
                    }
                }
            }
            return incorectValues;
        }

        protected internal bool AllPropertiesHaveExpectedValues(Dictionary<IProperty, Object> activeProperties)
        {
            Object[] values;
            return FirstIncorrectValue(activeProperties, out values) == null;
        }

        /// <summary>
        /// The missing and incorrect sets never overlap, since an incorrect value requires an
        /// entry; each failing property yields one error on the controlling property's device.
        /// </summary>
        protected internal void ReportAnyErrors(Dictionary<IProperty, Object> activeProperties)
        {
            foreach (IProperty property in MissingProperties(activeProperties))
            {
                ReportError(m_Property.Device, BuildErrorMessage(property, null));
            }
            foreach (KeyValuePair<IProperty, Object[]> pair in IncorrectValues(activeProperties))
            {
                ReportError(m_Property.Device, BuildErrorMessage(pair.Key, pair.Value));
            }
        }

        /// <summary>
        /// Returns an empty string for a null property. A null expectedValues selects the not-set
        /// message; otherwise the allowed values are joined, so 1 and 2 become "[1,2]", and the
        /// message variant depends on whether a triggering value was given.
        /// </summary>
        protected internal string BuildErrorMessage(IProperty property, Object[] expectedValues)
        {
            string error = String.Empty;

            if (property != null)
            {
                if (expectedValues != null)
                {
                    // The capacity is only an initial size; StringBuilder grows as longer values
                    // are appended.
                    StringBuilder sb = new StringBuilder("[", (expectedValues.Length * 2) + 2);
                    for (int i = 0; i < expectedValues.Length; i++)
                    {
                        sb.Append(expectedValues[i]);
                        if (i < expectedValues.Length - 1)
                        {
                            sb.Append(",");
                        }
                    }
                    sb.Append("]");
                    if (m_PropertyValue == null)
                    {
                        error = String.Format(CultureInfo.CurrentCulture,
                          ConstraintMessages.ErrorDependentPropertyValueIncorrectWhatever,
                          PreflightHelper.BuildQualifiedSymbolName(property, property.Device),
                          sb,
                          PreflightHelper.BuildQualifiedSymbolName(m_Property, m_Property.Device));
                    }
                    else
                    {
                        error = String.Format(CultureInfo.CurrentCulture,
                            ConstraintMessages.ErrorDependentPropertyValueIncorrect,
                            PreflightHelper.BuildQualifiedSymbolName(property, property.Device),
                            sb,
                            PreflightHelper.BuildQualifiedSymbolName(m_Property, m_Property.Device),
                            m_PropertyValue);
                    }
                }
                else
                {
                    error = String.Format(CultureInfo.CurrentCulture,
                          ConstraintMessages.ErrorDependentPropertyNotSet,
                          PreflightHelper.BuildQualifiedSymbolName(property, property.Device),
                          PreflightHelper.BuildQualifiedSymbolName(m_Property, m_Property.Device));
                }
            }

            return error;
        }

        #endregion Internal Members

        #region Event Handlers

        private void Device_OnPreflightEnd(PreflightEventArgs args)
        {
            CheckConstraint(args.RunContext);
        }

        #endregion Event Handlers


        #region Check Functions

        private void CheckConstraint(IRunContext runContext)
        {
            if (ExecuteChecks(runContext))
            {
                // Value read from the latest step that assigns or ramps the controlling property;
                // it stays null until one is seen and is reset after each check that runs.
                Object constraintTimeValue = null;
                // Dependent properties seen since the last check, with their values; properties
                // without allowed values are stored with null, which counts as assigned but is
                // skipped by the value check.
                Dictionary<IProperty, Object> foundAssignments = new Dictionary<IProperty, Object>();
                foreach (Object step in runContext.ProgramSteps)
                {
                    ISyncStep syncStep = step as ISyncStep;
                    IRampStep rampStep = step as IRampStep;
                    IPropertyAssignmentStep propertyAssignmentStep = step as IPropertyAssignmentStep;

                    // A sync step only triggers a check when per-sync checking is on and a
                    // controlling value is pending; otherwise the step goes to the else branch
                    // like any other step.
                    if (syncStep != null && ExecuteCheckOnEachTimeStep && constraintTimeValue != null)
                    {
                        // Trace with allowed values {Flow: [1,2]}, triggering value 1 and steps
                        // Pump=1, Flow=3, sync: at the sync the pending 1 matches, so Flow=3 is
                        // reported if ParamValuesDiffer finds it unlike 1 and 2, and the state is
                        // cleared. A non-matching pending value reports nothing and keeps the
                        // accumulated assignments for the next sync.
                        if (m_PropertyValue == null ||
                            !ParamValuesDiffer(m_Property, m_PropertyValue, constraintTimeValue))
                        {
                            ReportAnyErrors(foundAssignments);
                            foundAssignments.Clear();
                            constraintTimeValue = null;
                        }
                    }
                    else
                    {
                        IProgramStep pStep = null;
                        IProperty assignedPropInStep = null;
                        if (propertyAssignmentStep != null)
                        {
                            assignedPropInStep = propertyAssignmentStep.Property;
                            pStep = propertyAssignmentStep;
                        }
                        else if (rampStep != null)
                        {
                            // A ramp counts as an assignment of the property named by its start
                            // value.
                            assignedPropInStep = rampStep.StartValue.Property;
                            pStep = rampStep;
                        }
                        if (assignedPropInStep != null && pStep != null)
                        {
                            if (assignedPropInStep == m_Property)
                            {
                                // The controlling property may also be listed as a dependent
                                // property; the dependent lookup below still runs for the same
                                // step.
                                constraintTimeValue = GetValueFromPropertyStep(pStep, m_PropertyValue);
                            }
                            Object[] possibleValues;
                            if (m_DependentPropertiesAndValues.TryGetValue(assignedPropInStep, out possibleValues))
                            {
                                if (!foundAssignments.ContainsKey(assignedPropInStep))
                                {
                                    foundAssignments.Add(assignedPropInStep, null);
                                }
                                // Accumulate the values of any dependent properties we find
                                if (foundAssignments.ContainsKey(assignedPropInStep) &&
                                    (possibleValues != null && possibleValues.Length > 0))
                                {
                                    // Later steps overwrite earlier ones, so only the last value
                                    // before a check is compared; the first allowed value is
                                    // passed to GetValueFromPropertyStep along with the step.
                                    foundAssignments[assignedPropInStep] = GetValueFromPropertyStep(pStep, possibleValues[0]);
                                }
                            }
                        }
                    }
                }
                // End-of-program check, used only when per-sync checking is off; with it on, a
                // triggering value that no later sync step follows is not checked.
                if (!ExecuteCheckOnEachTimeStep && constraintTimeValue != null)
                {
                    if (m_PropertyValue == null || !ParamValuesDiffer(m_Property, m_PropertyValue, constraintTimeValue))
                    {
                        ReportAnyErrors(foundAssignments);
                    }
                }
            }
        }
        #endregion Check Functions
    }
}
