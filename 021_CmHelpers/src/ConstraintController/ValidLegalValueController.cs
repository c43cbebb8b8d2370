/*
 * Checks each preflight value set on an int or double property against the legal values declared
 * by the property's own value type, and reports an error when the new value is none of them.
 * Unlike ValidEnumValueController, the list comes from the property's ValueType rather than from
 * the caller.
 */
using System;
using Mivotor.Torrerix.Symbols;
using System.Globalization;
using CmHelpers.Properties;
using System.ComponentModel;

namespace CmHelpers.ConstraintController
{
    public class ValidLegalValueController : AbstractConstraintController
    {
        private readonly IProperty m_Property;

        public ValidLegalValueController(IProperty property)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }
            m_Property = property;            
            // Only semantic checks are switched on here; the other Fail flags keep their
            // base-class values.
            FailOnSemanticCheck = true;
        }

        internal override void AttachToEvents()
        {
            if (m_Property != null)            
                m_Property.OnPreflightSetProperty += Property_OnPreflightSetProperty;            
        }

        internal override void DetachFromEvents()
        {
            if (m_Property != null)            
                m_Property.OnPreflightSetProperty -= Property_OnPreflightSetProperty;            
        }

        /// <summary>
        /// Runs only when ExecuteChecks accepts the run context; otherwise the set passes
        /// unchecked.
        /// </summary>
        private void Property_OnPreflightSetProperty(SetPropertyEventArgs args)
        {
            if (ExecuteChecks(args.RunContext))
            {
                // The branch is chosen by the controlled property's interface, not by the type of
                // the event args. A property of any other kind throws on each checked set instead
                // of at construction.
                if (m_Property is IIntProperty)
                {
                    SetIntPropertyEventArgs intSetPropArgs = args as SetIntPropertyEventArgs;
                    // No match is found, and the error below is reported, if the args type does
                    // not match, NewValue is null, the value type is not ITypeInt or it declares
                    // no legal values.
                    if (intSetPropArgs != null && intSetPropArgs.NewValue != null)
                    {
                        ITypeInt intType = m_Property.ValueType as ITypeInt;
                        if (intType != null && intType.LegalValues != null)
                        {
                            // Check assignment to all legal values 
                            foreach (int legalValue in intType.LegalValues)
                            {
                                if (legalValue == intSetPropArgs.NewValue.Value)
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
                else if (m_Property is IDoubleProperty)
                {
                    SetDoublePropertyEventArgs doubleSetPropArgs = args as SetDoublePropertyEventArgs;
                    if (doubleSetPropArgs != null && doubleSetPropArgs.NewValue != null)
                    {
                        ITypeDouble doubleType = m_Property.ValueType as ITypeDouble;
                        if (doubleType != null && doubleType.LegalValues != null)
                        {
                            // Check assignment to all legal values 
                            foreach (double legalValue in doubleType.LegalValues)
                            {
                                // Use PropertyHelper to compare double values with correct precision
                                if (PropertyHelpers.CompareDoubles(m_Property, legalValue, doubleSetPropArgs.NewValue.Value) == 0)
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
                else
                {
                    throw new InvalidEnumArgumentException(ConstraintMessages.UnsupportedEnumerationType);
                }

                // Example: with legal values 1, 2 and 4, a new value of 3 reaches this line, while
                // a new value of 2 has already returned above.
                ReportError(args.Property.Device,
                            String.Format(CultureInfo.CurrentCulture,
                            ConstraintMessages.ErrorInvalidLegalValue, m_Property.Name));
            }
        }
    }
}
