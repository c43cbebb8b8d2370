using Mivotor.Torrerix.Symbols;

namespace Mivotor.Corona
{
  // This class returns a property value at Preflight, which is the device led precondition value or the value
  // of the last assignment before a timestamp point in the method where it is called in the method.
  internal class PreflightTracker
  {
    /// <summary>
    /// The run context is kept, not a snapshot, so each query reads the precondition and program
    /// steps as they are at call time.
    /// </summary>
    private readonly IRunContext m_runContext;

    public PreflightTracker(IRunContext runContext)
    {
      m_runContext = runContext;
    }

    public int? PreconditionValue(IIntProperty intProperty)
    {
      IDevice device = intProperty.Device;
      IPropertyValue propertyValue = m_runContext.Precondition(device).PropertyValue(intProperty);
      // A value that is not an IIntPropertyValue makes the as-cast null and this line throw; a
      // null inner value comes back as null.
      return (propertyValue as IIntPropertyValue).Value;
    }

    public double? PreconditionValue(IDoubleProperty doubleProperty)
    {
      IDevice device = doubleProperty.Device;
      IPropertyValue propertyValue = m_runContext.Precondition(device).PropertyValue(doubleProperty);
      return (propertyValue as IDoublePropertyValue).Value;
    }

    // The current property value is either the device precondition value or the value of
    // the most recent prior assignment step before the current step.
    public double? CurrentValue(IDoubleProperty doubleProperty)
    {
      double? retval = PreconditionValue(doubleProperty);

      // Steps are walked in order and each match overwrites retval, so the last matching
      // assignment in ProgramSteps wins; with none, the precondition value stands.
      foreach (IProgramStep step in m_runContext.ProgramSteps)
      {
        IPropertyAssignmentStep psStep = step as IPropertyAssignmentStep;
        if (psStep != null && psStep.Property == doubleProperty)
        {
          IPropertyValue propertyValue = psStep.Value;
          IDoublePropertyValue doubleValue = propertyValue as IDoublePropertyValue;
          // A non-double value for a matching step makes the as-cast null and this line throw.
          retval = doubleValue.Value;
        }
      }

      return retval;
    }

    // The assigned property value is the value of the most recent
    // prior assignment step before the current step.
    public double? AssignedValue(IDoubleProperty doubleProperty)
    {
      // Unlike CurrentValue, no precondition fallback: null means no assignment step for the
      // property was found.
      double? retval = null;

      foreach (IProgramStep step in m_runContext.ProgramSteps)
      {
        IPropertyAssignmentStep psStep = step as IPropertyAssignmentStep;
        if (psStep != null && psStep.Property == doubleProperty)
        {
          IPropertyValue propertyValue = psStep.Value;
          IDoublePropertyValue doubleValue = propertyValue as IDoublePropertyValue;
          retval = doubleValue.Value;
        }
      }

      return retval;
    }  
  }
}
