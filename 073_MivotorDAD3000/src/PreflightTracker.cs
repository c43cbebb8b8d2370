/*
 * Works out what a device property's value will be during a run. It starts from the run context's
 * precondition value and replaces it with each matching assignment in the context's program steps,
 * so the last assignment wins. The int and double lookups return null during a semantic check
 * instead of reading preconditions. Each lookup casts the stored value with as and reads Value, so
 * every value held for a property must be of the matching value type.
 */
using Mivotor.Torrerix.Symbols;

namespace Mivotor.DAD3000
{
    class PreflightTracker
    {
        private IRunContext m_runContext;
        public PreflightTracker(IRunContext runContext)
        {
            m_runContext = runContext;
        }

        /// <summary>
        /// Reads the value the property holds before the run's program steps, taken from the
        /// precondition for the property's own device.
        /// </summary>
        public int? PreconditionValue(IIntProperty intProperty)
        {
            if (m_runContext.IsSemanticCheck)
                return null;

            IDevice device = intProperty.Device;
            IPropertyValue value = m_runContext.Precondition(device).PropertyValue(intProperty);
            IIntPropertyValue intValue = value as IIntPropertyValue;
            return intValue.Value;
        }
        public double? PreconditionValue(IDoubleProperty doubleProperty)
        {
            if (m_runContext.IsSemanticCheck)
                return null;

            IDevice device = doubleProperty.Device;
            IPropertyValue value = m_runContext.Precondition(device).PropertyValue(doubleProperty);
            IDoublePropertyValue doubleValue = value as IDoublePropertyValue;
            return doubleValue.Value;
        }
        /// <summary>
        /// Unlike the int and double overloads, this one reads the precondition even during a
        /// semantic check.
        /// </summary>
        public string PreconditionValue(IStringProperty stringProperty)
        {
            IDevice device = stringProperty.Device;
            IPropertyValue value = m_runContext.Precondition(device).PropertyValue(stringProperty);
            IStringPropertyValue stringValue = value as IStringPropertyValue;
            return stringValue.Value;
        }

        /// <summary>
        /// Example: with precondition 1 and steps assigning 2 and then 3, the result is 3; with no
        /// matching step the precondition value is returned unchanged.
        /// </summary>
        public int? CurrentValue(IIntProperty intProperty)
        {
            // set to precondition first, then queue might change it
            int? currValue = PreconditionValue(intProperty);

            // then overwrite if found in queue
            foreach (IProgramStep programStep in m_runContext.ProgramSteps)
            {
                IPropertyAssignmentStep assignable = programStep as IPropertyAssignmentStep;
                if (assignable != null && assignable.Property == intProperty)
                {
                    IPropertyValue value = assignable.Value;
                    IIntPropertyValue intValue = value as IIntPropertyValue;
                    currValue = intValue.Value;
                }
            }
            return currValue;
        }

        public double? CurrentValue(IDoubleProperty doubleProperty)
        {
            // set to precondition first, then queue might change it
            double? currValue = PreconditionValue(doubleProperty);

            // then overwrite if found in queue
            foreach (IProgramStep programStep in m_runContext.ProgramSteps)
            {
                IPropertyAssignmentStep assignable = programStep as IPropertyAssignmentStep;
                if (assignable != null && assignable.Property == doubleProperty)
                {
                    IPropertyValue value = assignable.Value;
                    IDoublePropertyValue doubleValue = value as IDoublePropertyValue;
                    currValue = doubleValue.Value;
                }
            }
            return currValue;
        }

        /// <summary>
        /// Works like CurrentValue for doubles, except that the loop stops at Count - 1, so an
        /// assignment in the final program step is not taken into account; with one step or none,
        /// only the precondition value is returned.
        /// </summary>
        public double? MruValue(IDoubleProperty doubleProperty)
        {
            double? lastAssignedProgramStep;

            //prepopulating data from precondition.
            lastAssignedProgramStep = PreconditionValue(doubleProperty);

            //identifying whether some other program steps for same property.
            for (int i = 0; i < m_runContext.ProgramSteps.Count - 1; i++)
            {
                IPropertyAssignmentStep assignable = m_runContext.ProgramSteps[i] as IPropertyAssignmentStep;

                if (assignable != null && assignable.Property == doubleProperty)
                {
                    IPropertyValue value = assignable.Value;
                    IDoublePropertyValue doubleValue = value as IDoublePropertyValue;
                    lastAssignedProgramStep = doubleValue.Value;
                }
            }
            return lastAssignedProgramStep;
        }

        /// <summary>
        /// Ignores the precondition: returns the value from the last program step that assigns the
        /// property, or null when no step assigns it.
        /// </summary>
        public double? AssignedValue(IDoubleProperty doubleProperty)
        {
            double? assignedProgramValue = null;

            //identifying whether some other program steps for same property.
            foreach (IProgramStep programStep in m_runContext.ProgramSteps)
            {
                IPropertyAssignmentStep assignable = programStep as IPropertyAssignmentStep;

                if (assignable != null && assignable.Property == doubleProperty)
                {
                    IPropertyValue value = assignable.Value;
                    IDoublePropertyValue doubleValue = value as IDoublePropertyValue;
                    assignedProgramValue = doubleValue.Value;
                }
            }
            return assignedProgramValue;
        }

        /// <summary>
        /// String version of CurrentValue, built on a precondition read that is not skipped during
        /// semantic checks.
        /// </summary>
        public string CurrentValue(IStringProperty stringProperty)
        {
            // set to precondition first, then queue might change it
            string currValue = PreconditionValue(stringProperty);

            // then overwrite if found in queue
            foreach (IProgramStep programStep in m_runContext.ProgramSteps)
            {
                IPropertyAssignmentStep assignable = programStep as IPropertyAssignmentStep;
                if (assignable != null && assignable.Property == stringProperty)
                {
                    IPropertyValue value = assignable.Value;
                    IStringPropertyValue stringValue = value as IStringPropertyValue;
                    currValue = stringValue.Value;
                }
            }
            return currValue;
        }
    }
}
