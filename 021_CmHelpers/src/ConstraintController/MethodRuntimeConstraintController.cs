using Mivotor.Torrerix.Symbols;
using CmHelpers.Properties;

namespace CmHelpers.ConstraintController
{
    /// <summary>
    /// Constraint controller for checking a method's run time setting.
    /// </summary>
    public class MethodRuntimeConstraintController : AbstractConstraintController
    {
        /// <summary>
        /// Comparison function delegate, the comparison is performed on the method run time and the property.
        /// </summary>
        /// <param name="propertyValue">Property value.</param>
        /// <param name="methodRetention">Last step retention time of the method.</param>
        /// <returns>True = the condition is correct, False = the condition has failed.</returns>
        public delegate bool CompareFunc(double propertyValue, RetentionTime methodRetention);

        /// <summary>
        /// Property for which to test the constraint (not monitored).
        /// </summary>
        private readonly IDoubleProperty m_Property;

        /// <summary>
        /// The compare function.
        /// </summary>
        private readonly CompareFunc m_CompareFunc;

        public string Message 
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MethodRuntimeConstraintController"/> class.
        /// </summary>
        /// <param name="property">The property on which to perform the comparison.</param>
        /// <param name="compareFunc">The comparison function to use.</param>
        public MethodRuntimeConstraintController(IDoubleProperty property, CompareFunc compareFunc)
        {
            m_Property = property;
            m_CompareFunc = compareFunc;
        }

        /// <summary>
        /// Hooks the device's preflight end rather than the property itself, so the check runs once
        /// per preflight with the whole program available.
        /// </summary>
        internal override void AttachToEvents()
        {
            if (m_Property != null)
            {
                if (m_Property.Device != null)
                {
                    m_Property.Device.OnPreflightEnd += OnDevicePreflightEnd;
                }
            }
        }

        internal override void DetachFromEvents()
        {
            if (m_Property != null)
            {
                if (m_Property.Device != null)
                {
                    m_Property.Device.OnPreflightEnd -= OnDevicePreflightEnd;
                }
            }
        }

        private void OnDevicePreflightEnd(PreflightEventArgs args)
        {
            CheckConstraint(args.RunContext);
        }

        private void CheckConstraint(IRunContext runContext)
        {
            if (ExecuteChecks(runContext))
            {
                // The run time is taken from the retention of the last program step. An empty step
                // list would make this index out of range, and a last step that is not an
                // IProgramStep skips the check.
                IProgramStep lastStep = runContext.ProgramSteps[runContext.ProgramSteps.Count-1] as IProgramStep;
                // A property with no value in this run skips the check, so no error is reported.
                double? propertyValue = PreflightHelper.GetPropertyValueAsDouble(runContext, m_Property);
                if (propertyValue != null && lastStep != null)
                {
                    // CompareFunc returns true when the condition holds, so only a false result
                    // reports Message. If Message is unset, the error text is null.
                    if (!m_CompareFunc(propertyValue.Value, lastStep.Retention))
                    {
                        ReportError(m_Property.Device, Message);
                    }
                }
            }
        }
    }
}
