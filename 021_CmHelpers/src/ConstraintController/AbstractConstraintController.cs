/*
 * Base for preflight constraint controllers. Activate and Deactivate attach or detach the
 * subclass's event handlers at most once, guarded by a shared flag. Subclass handlers ask
 * ExecuteChecks whether to check the run context, then send each violation through ReportError,
 * which either raises ConstraintCheckFailed or writes an audit message. Static helpers read a
 * typed value from a property step and compare two values by the type of the first.
 */
using System;
using System.ComponentModel;
using Mivotor.Torrerix.Symbols;

namespace CmHelpers.ConstraintController {
  [CLSCompliant(true)]
  public abstract class AbstractConstraintController : IConstraintController {
    #region ctor / dtor
    private readonly RunContextFilter m_ContextFilter;

    /// <summary>
    /// All FailOn flags start true except FailOnEmergency and FailOnPowerFailure, which stay false.
    /// Subclass constructors run after this one and may relax them.
    /// </summary>
    protected AbstractConstraintController() {
      m_ContextFilter = new RunContextFilter(this);
      AuditLevel = AuditLevel.Warning;
      FailOnManualExecution = true;
      FailOnSampleExecution = true;
      FailOnStandAlone = true;
      FailOnReadyCheck = true;
      FailOnSemanticCheck = true;
      FailOnPreExecutionCheck = true;
      m_IsAttached = false;
    }
    #endregion

    #region ConstraintCheckFailed events
    public event EventHandler<ConstraintFailedEventArgs> ConstraintCheckFailed;
    #endregion

    #region IConstraintController properties
    public AuditLevel AuditLevel { get; set; }
    public bool FailOnManualExecution { get; set; }
    public bool FailOnEmergency { get; set; }
    public bool FailOnPowerFailure { get; set; }
    public bool FailOnStandAlone { get; set; }
    public bool FailOnSampleExecution { get; set; }
    public bool FailOnSemanticCheck { get; set; }
    public bool FailOnReadyCheck { get; set; }
    public bool FailOnPreExecutionCheck { get; set; }

    public IDevice ErrorReportingDevice { get; set; }

    #endregion

    #region IConstraintController methods

    public void Activate() {
      ActivateController();
    }

    public void Deactivate() {
      DeactivateController();
    }
    #endregion
    #region Activation - internal implementation
    /// <summary>
    /// Keeps repeated Activate calls from subscribing twice and keeps Deactivate from unsubscribing
    /// when nothing is attached.
    /// </summary>
    private bool m_IsAttached;
    private void ActivateController() {
      if (!m_IsAttached) {
        AttachToEvents();
        m_IsAttached = true;
      }
    }
    private void DeactivateController() {
      if (m_IsAttached) {
        DetachFromEvents();
        m_IsAttached = false;
      }
    }

    internal abstract void AttachToEvents();

    internal abstract void DetachFromEvents();

    #endregion

    #region PreflightCheck - Error Reporting
    protected virtual bool ExecuteChecks(IRunContext context) {
      return m_ContextFilter.ExecuteChecks(context);
    }

    /// <summary>
    /// With any subscriber, the message goes only to the event and both devices are ignored. With
    /// none, it is audited at AuditLevel on ErrorReportingDevice if that is set, else on the passed
    /// device, and it is dropped if both are null.
    /// </summary>
    protected virtual void ReportError(IDevice device, string errorMessage) {
      if (ConstraintCheckFailed == null) {
        if (ErrorReportingDevice != null) {
          ErrorReportingDevice.AuditMessage(AuditLevel, errorMessage);
        } else if (device != null) {
          device.AuditMessage(AuditLevel, errorMessage);
        }
      } else {
        ConstraintCheckFailed(this, new ConstraintFailedEventArgs(errorMessage));
      }
    }

    /// <summary>
    /// See if there's somebody subscribing to ConstraintCheckFailed - if somebody is, then
    /// we need fill message in event, otherwise report message directly from 3c-contraint
    /// </summary>
    protected bool HasErrorListener {
      get { return (ConstraintCheckFailed != null); }
    }

    /// <summary>
    /// AutoInject and Inject share one display text; every other broadcast falls back to its enum
    /// name.
    /// </summary>
    protected string GetUserFriendlyNameForBroadCast(Broadcast broadcast) {
      // pretty names....
      if (broadcast == Mivotor.Torrerix.Symbols.Broadcast.AutoInject ||
          broadcast == Mivotor.Torrerix.Symbols.Broadcast.Inject) {
        return Properties.ConstraintMessages.FriendlyNameInjectBroadcast;
      } else if (broadcast == Mivotor.Torrerix.Symbols.Broadcast.RetentionZeroCrossed) {
        return Properties.ConstraintMessages.FriendlyNameRetentionZeroCrossedBroadcast;
      } else {
        return broadcast.ToString();
      }
    }
    #endregion

    #region Property access utilities
    /// <summary>
    /// The type of expectedValue picks the reader: a string reads text, an int or any enum reads an
    /// int, and a double reads a double. With null, text is tried first, then int, then double,
    /// each only while the previous read gave null. Any other type, or a null read, throws
    /// InvalidEnumArgumentException.
    /// </summary>
    protected static object GetValueFromPropertyStep(IProgramStep step, object expectedValue) {
      object result = null;

      if (expectedValue == null || expectedValue is string) {
        result = PreflightHelper.GetStringValueFromPropertyStep(step);
      }
      if ((expectedValue == null && result == null) || (expectedValue is int)) {
        result = PreflightHelper.GetIntValueFromPropertyStep(step);
      }
      if ((expectedValue == null && result == null) || (expectedValue is Double)) {
        result = PreflightHelper.GetDoubleValueFromPropertyStep(step);
      }
      if (expectedValue != null && expectedValue.GetType().IsEnum) {
        result = PreflightHelper.GetIntValueFromPropertyStep(step);
      }
      if (result == null) {
        throw new InvalidEnumArgumentException(Properties.ConstraintMessages.UnsupportedEnumerationType);
      }

      return result;
    }

    /// <summary>
    /// The type of x picks the comparison: int or enum converts both to int, double uses
    /// PropertyHelpers.CompareDoubles with the property, and strings compare only if y is a string
    /// too. Any other pairing reports no difference, and x must not be null. Example: enum value 3
    /// against int 3 gives false.
    /// </summary>
    protected static bool ParamValuesDiffer(IProperty prop, object x, object y) {
      bool differ = false;
      if (x is int || x.GetType().IsEnum) {
        var valone = Convert.ToInt32(x);
        var valtwo = Convert.ToInt32(y);
        differ = !valone.Equals(valtwo);
      } else if (x is Double) {
        var valone = Convert.ToDouble(y);
        var valtwo = Convert.ToDouble(x);
        differ = PropertyHelpers.CompareDoubles(prop, valone, valtwo) != 0;
      } else if ((x is string) && (y is string)) {
        differ = (y.ToString() != x.ToString());
      }
      return differ;
    }
    #endregion
  }
}
