/*
 * Reports what a double property's value is for a run: the value the run context's precondition
 * gives it on its device, the last value a program step assigns, or the current value, which is
 * the assigned one if any, else the precondition one. Both walks scan ProgramSteps in order, so
 * later assignments win.
 */
using Mivotor.Torrerix.Symbols;

namespace Mivotor.CoronaVeo
{
    class PreflightTracker
    {
        private readonly IRunContext m_runContext;

        public PreflightTracker(IRunContext runContext)
        {
            m_runContext = runContext;
        }

        public double? PreconditionValue(IDoubleProperty doubleProperty)
        {
            IDevice device = doubleProperty.Device;
            IPropertyValue propertyValue = m_runContext.Precondition(device).PropertyValue(doubleProperty);
            IDoublePropertyValue doublePropertyValue = propertyValue as IDoublePropertyValue;
            return doublePropertyValue.Value;
        }

        public double? CurrentValue(IDoubleProperty doubleProperty)
        {
            // Example: precondition 5.0 and steps assigning 7.0 then 9.0 give 9.0; with no
            // matching step the result stays 5.0.
            double? d = PreconditionValue(doubleProperty);
            foreach (IProgramStep programStep in m_runContext.ProgramSteps)
            {
                IPropertyAssignmentStep propertyAssignment = programStep as IPropertyAssignmentStep;
                // On interface types == compares references, so only the same property object
                // matches.
                if (propertyAssignment != null && propertyAssignment.Property == doubleProperty)
                {
                    IPropertyValue propertyValue = propertyAssignment.Value;
                    IDoublePropertyValue doublePropertyValue = propertyValue as IDoublePropertyValue;
                    d = doublePropertyValue.Value;
                }
            }
            return d;
        }

        public double? AssignedValue(IDoubleProperty doubleProperty)
        {
            // Stays null when no step assigns this property; the precondition is not consulted.
            double? d = null;
            foreach (IProgramStep programStep in m_runContext.ProgramSteps)
            {
                IPropertyAssignmentStep propertyAssignment = programStep as IPropertyAssignmentStep;
                if (propertyAssignment != null && propertyAssignment.Property == doubleProperty)
                {
                    IPropertyValue propertyValue = propertyAssignment.Value;
                    IDoublePropertyValue doublePropertyValue = propertyValue as IDoublePropertyValue;
                    d = doublePropertyValue.Value;
                }
            }
            return d;
        }
    }
}
