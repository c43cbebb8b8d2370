using System;
using System.Globalization;
using System.Collections.Generic;

using Mivotor.Torrerix.Symbols;

using CmHelpers.Properties;

namespace CmHelpers.ConstraintController
{
  /// <summary>
  /// This controller ensures that there will be no property assignments after the specified broadcast.
  /// 
  /// That means that this controller checkes there are no assignments like this
  /// <code>
  /// 5.0 PumpX.PressureLowerLimit = 5
  /// 6.0 PICO_TempInTempOut_Broadcast
  /// 7.0 PumpX.FlowRate = 0
  /// </code>
  /// 
  /// In such a case an error is raised for the property FlopRate
  /// </summary>
  public class NoPropertyAssignmentsAfterBroadCastController : AbstractConstraintController
  {
    /// <summary>
    /// The properties whose assignments are forbidden once a listed broadcast occurs.
    /// </summary>
    readonly private List<IProperty> m_Properties;
    /// <summary>
    /// Any of these broadcasts starts the forbidden section.
    /// </summary>
    readonly private List<Broadcast> m_Broadcasts;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="broadcast">The BroadcastAfter</param>
    /// <param name="properties">A property or an enumeration of properties which are not allowed.</param>
    public NoPropertyAssignmentsAfterBroadCastController(Broadcast broadcast, params IProperty[] properties) :
      this(new List<Broadcast>() { broadcast }, properties)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="broadcasts">An enumeration of broadcasts (BroadcastAfter)</param>
    /// <param name="properties">A property or an enumeration of properties which are not allowed.</param>
    internal NoPropertyAssignmentsAfterBroadCastController(IEnumerable<Broadcast> broadcasts, params IProperty[] properties)
    {
      m_Properties = new List<IProperty>();
      // A null or empty list leaves the controller inactive.
      if (properties != null && properties.Length > 0)
      {
        m_Properties.AddRange(properties);
      }

      m_Broadcasts = new List<Broadcast>();
      if (broadcasts != null)
        m_Broadcasts.AddRange(broadcasts);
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
      // The first non-null property supplies the device used in the message.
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
        bool beforeBroadcast = true;
        Broadcast broadcast = Broadcast.Invalid;
        // Steps are taken in program order, so only assignments after the first matching broadcast
        // count.
        foreach (var step in controlledSteps)
        {
          if (step != null)
          {
            // Do not check until the broad cast after is not reach
            IBroadcastStep eBroadcastStep = step as IBroadcastStep;
            if (eBroadcastStep != null && m_Broadcasts.Contains(eBroadcastStep.Broadcast))
            {
              beforeBroadcast = false;
              // A later matching broadcast only changes the name shown in the message.
              broadcast = eBroadcastStep.Broadcast;
            }

            // Check steps after the controlled broadcast step
            if (!beforeBroadcast)
            {
              if (step is IPropertyAssignmentStep)
                panelCount++;

              if (step is IRampStep)
                panelCount++;

              // The first assignment or ramp after the broadcast is reported, then the check
              // stops.
              if (panelCount > 0)
              {
                ReportError(device, String.Format(
                  CultureInfo.CurrentCulture, ConstraintMessages.ErrorNoPropertyAssignmentAfterBroadCast,
                  PreflightHelper.BuildQualifiedSymbolName(PreflightHelper.GetSymbolOfProgramStep(step), device),
                  GetUserFriendlyNameForBroadCast(broadcast)));
                // Reports a warning or an error only one time
                return;
              }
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
