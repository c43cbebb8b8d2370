using System;
using System.Globalization;
using System.Collections.Generic;

using Mivotor.Torrerix.Symbols;

using CmHelpers.Properties;

namespace CmHelpers.ConstraintController
{
  /// <summary>
  /// This controller ensures that there will be no property assignment before the broadcast.
  /// 
  /// That means that this controller checkes there are no assignments like this
  /// <code>
  /// 5.0 PumpX.PressureLowerLimit = 5
  /// 6.0 PumpX.FlowRate = 0
  /// 7.0 PICO_TempInTempOut_Broadcast
  /// </code>
  /// 
  /// In such a case an error is raised for the properties.
  /// </summary>
  public class NoPropertyAssignmentsBeforeBroadCastController : AbstractConstraintController
  {
    /// <summary>
    /// The properties that must not be assigned before the broadcast.
    /// </summary>
    readonly private List<IProperty> m_Properties;
    readonly private Broadcast m_Broadcast;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="broadcast">The BroadcastAfter</param>
    /// <param name="properties">A property or an enumeration of properties which are not allowed.</param>
    public NoPropertyAssignmentsBeforeBroadCastController(Broadcast broadcast, params IProperty[] properties)
    {
      m_Properties = new List<IProperty>();
      // A null or empty list leaves the controller inactive.
      if (properties != null && properties.Length > 0)
      {
        m_Properties.AddRange(properties);
      }

      m_Broadcast = broadcast;
    }

    internal override void AttachToEvents()
    {
      // Only the first property's device is subscribed; a null first entry means no subscription
      // at all.
      if (m_Properties != null && m_Properties.Count > 0 && m_Properties[0] != null)
        m_Properties[0].Device.OnPreflightEnd += Device_OnPreflightEnd;
    }

    internal override void DetachFromEvents()
    {
      if (m_Properties != null && m_Properties.Count > 0 && m_Properties[0] != null)
        m_Properties[0].Device.OnPreflightEnd -= Device_OnPreflightEnd;
    }

    private void Device_OnPreflightEnd(PreflightEventArgs args)
    {
      // If there is no controlled property, don't check this constraint
      if (m_Properties == null || m_Properties.Count == 0)
      {
        return;
      }

      // Check if checks must be done in the current situation
      if (!ExecuteChecks(args.RunContext))
        return;

      // Find device of property
      IDevice device = null;
      IProperty propertyWithDevice = m_Properties.Find(elem => (elem != null));
      if (propertyWithDevice != null)
        device = propertyWithDevice.Device;

      // get complet system + property steps
      IEnumerable<IProgramStep> steps = PreflightHelper.GetSystemAndPropertiesSteps(args.RunContext, m_Properties);

      // Check program steps
      if (steps != null)
      {
        List<IProgramStep> controlledSteps = new List<IProgramStep>(steps);

        int panelCount = 0;
        // Assignments and ramps are counted in program order until the broadcast.
        foreach (var step in controlledSteps)
        {
          if (step != null)
          {
            if (step is IPropertyAssignmentStep)
              panelCount++;

            if (step is IRampStep)
              panelCount++;

            IBroadcastStep eBroadcastStep = step as IBroadcastStep;
            // Before the broadcast
            if (eBroadcastStep != null && eBroadcastStep.Broadcast == m_Broadcast)
            {
              if (panelCount > 0)
              {
                // The message names the broadcast step's symbol, not the assignment that came
                // first.
                ReportError(device, String.Format(
                CultureInfo.CurrentCulture, ConstraintMessages.ErrorNoPropertyAssignmentBeforeBroadCast,
                PreflightHelper.BuildQualifiedSymbolName(PreflightHelper.GetSymbolOfProgramStep(step), device),
                GetUserFriendlyNameForBroadCast(m_Broadcast)));
              }
              // Reports a warning or an error only one time
              return;
            }
          }
        }
      }
    }

    /// <summary>
    /// The controlled properties.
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
