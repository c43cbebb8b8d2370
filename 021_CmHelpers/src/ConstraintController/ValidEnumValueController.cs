/*
 * Validates each preflight value set on one property against a caller-supplied list of allowed
 * values whose element type is int, an enum, double or string. The constructor rejects other type
 * arguments, and AttachToEvents hooks the property's set event. CheckConstraint compares the new
 * value with every allowed value by the rule for that type and reports an error when none matches.
 */
using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;
using System.Globalization;
using System.ComponentModel;
using CmHelpers.Properties;

namespace CmHelpers.ConstraintController
{
    /// <summary>
    /// Constraint controller that checks the value of the specified integer property against a list of allowed enumerated values.
    /// </summary>
    public class ValidEnumValueController<T> : AbstractConstraintController
    {
        private readonly IProperty m_Property;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="property">The property.</param>
        public ValidEnumValueController(IProperty property)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            // Checked once here, so an unsupported T fails at construction rather than during a
            // preflight run.
            if (typeof(T) != typeof(Int32) &&
                !typeof(T).IsEnum &&
                typeof(T) != typeof(Double) &&
                typeof(T) != typeof(String))
            {
                throw new InvalidEnumArgumentException(ConstraintMessages.UnsupportedEnumerationType);
            }

            m_Property = property;
            // Starts empty, so until the caller assigns values every checked assignment is
            // reported as invalid.
            AllowedEnumValues = new List<T>();
            FailOnSemanticCheck = true;
        }

        /// <summary>
        /// An enumeration of valid enum values.
        /// </summary>
        public IEnumerable<T> AllowedEnumValues
        {
            get;
            set;
        }

        /// <summary>
        /// Signs up on constraint controller.
        /// </summary>
        internal override void AttachToEvents()
        {
            if (m_Property != null)
            {
                m_Property.OnPreflightSetProperty += Property_OnPreflightSetProperty;
            }
        }

        /// <summary>
        /// Signs off constraint controller.
        /// </summary>
        internal override void DetachFromEvents()
        {
            if (m_Property != null)
            {
                m_Property.OnPreflightSetProperty -= Property_OnPreflightSetProperty;
            }
        }

        /// <summary>
        /// The property sets a property value.
        /// </summary>
        private void Property_OnPreflightSetProperty(SetPropertyEventArgs args)
        {
            CheckConstraint(args);
        }

        /// <summary>
        /// Checks the actual constraint.
        /// </summary>
        /// <param name="args"></param>
        private void CheckConstraint(SetPropertyEventArgs args)
        {
            // A null AllowedEnumValues skips the check entirely, unlike an empty one.
            if (ExecuteChecks(args.RunContext) && AllowedEnumValues != null)
            {
                // Enum values are converted to their integer value, so an enum member with value 2
                // matches a new int value of 2.
                if (typeof(T) == typeof(Int32) || typeof(T).IsEnum)
                {
                    SetIntPropertyEventArgs intPropEventArgs = args as SetIntPropertyEventArgs;
                    // Any match returns early. If the args are of another type or NewValue is
                    // null, no loop runs and the code falls through to the error below; the same
                    // holds in the double and string branches.
                    if (intPropEventArgs != null && intPropEventArgs.NewValue != null)
                    {
                        foreach (T validValue in AllowedEnumValues)
                        {
                            int intValidValue = Convert.ToInt32(validValue, CultureInfo.InvariantCulture);
                            if (intValidValue == intPropEventArgs.NewValue.Value)
                            {
                                return;
                            }
                        }
                    }
                }
                else if (typeof(T) == typeof(Double))
                {
                    SetDoublePropertyEventArgs doublePropEventArgs = args as SetDoublePropertyEventArgs;
                    if (doublePropEventArgs != null && doublePropEventArgs.NewValue != null)
                    {
                        foreach (T validValue in AllowedEnumValues)
                        {
                            // Doubles are compared through PropertyHelpers.CompareDoubles with the
                            // property from the event, not by exact equality.
                            if (PropertyHelpers.CompareDoubles(doublePropEventArgs.Property, Convert.ToDouble(validValue), doublePropEventArgs.NewValue.Value) == 0)
                            {
                                return;
                            }
                        }
                    }
                }
                else if (typeof(T) == typeof(String))
                {
                    SetStringPropertyEventArgs stringPropEventArgs = args as SetStringPropertyEventArgs;
                    if (stringPropEventArgs != null && stringPropEventArgs.NewValue != null)
                    {
                        foreach (T validValue in AllowedEnumValues)
                        {
                            // The string match is exact and case-sensitive through the string ==
                            // operator.
                            if (validValue.ToString() == stringPropEventArgs.NewValue)
                            {
                                return;
                            }
                        }
                    }
                }
                else
                {
                    throw new InvalidEnumArgumentException(ConstraintMessages.UnsupportedEnumerationType);
                }

                // Reached only when no allowed value matched. The message names the controlled
                // property, and the error goes to the device of the property in the event.
                ReportError(args.Property.Device, String.Format(CultureInfo.CurrentCulture, ConstraintMessages.ErrorInvalidEnumerateValue, m_Property.Name));
            }
        }
    }
}
