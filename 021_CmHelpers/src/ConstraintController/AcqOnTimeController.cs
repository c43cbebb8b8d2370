/*
 * Checks each AcqOn command of one channel as it is preflighted. Once a range is set, the
 * command's retention time must lie within the inclusive start and end bounds; otherwise it must
 * equal AllowedAcqOnTime, which starts at 0. Violations go through ReportError against the
 * command's device.
 */
using System;

using Mivotor.Torrerix.Symbols;
using System.Globalization;

namespace CmHelpers.ConstraintController {
  public class AcqOnTimeController : AbstractConstraintController {
    private readonly IChannel m_Channel;
    private RetentionTime m_Start;
    private RetentionTime m_End;
    /// <summary>
    /// Selects range mode over the single allowed time. SetAllowedRange or a Range of at least two
    /// elements sets it, and a null or shorter Range clears it.
    /// </summary>
    private bool m_RangeIsDefined;
    public AcqOnTimeController(IChannel channel) {
      if (channel == null) { throw new ArgumentNullException("channel"); }
      m_Channel = channel;
      AllowedAcqOnTime = new RetentionTime(0);
      FailOnManualExecution = false;
    }
    public RetentionTime AllowedAcqOnTime { get; set; }

    public void SetAllowedRange(RetentionTime start, RetentionTime end) {
      m_Start = start;
      m_End = end;
      m_RangeIsDefined = true;
    }

    /// <summary>
    /// The getter returns a new two-element array. The setter uses only the first two elements; a
    /// null or shorter array resets both bounds to RetentionTime.InvalidValue and falls back to the
    /// exact-time check.
    /// </summary>
    public RetentionTime[] Range {
      get { return new RetentionTime[] { m_Start, m_End }; }
      set {
        if (value != null && value.Length >= 2) {
          m_Start = value[0];
          m_End = value[1];
          m_RangeIsDefined = true;
        } else if ((value == null) || (value.Length < 2)) {
          m_Start = new RetentionTime(RetentionTime.InvalidValue);
          m_End = new RetentionTime(RetentionTime.InvalidValue);
          m_RangeIsDefined = false;
        }
      }
    }

    #region internal implementation

    internal override void AttachToEvents() {
      if (m_Channel != null) {
        m_Channel.AcquisitionOnCommand.OnPreflightCommand +=
          new Mivotor.Torrerix.Symbols.CommandEventHandler(AcquisitionCommand_OnPreflightCommand);
      }
    }

    internal override void DetachFromEvents() {
      if (m_Channel != null) {
        m_Channel.AcquisitionOnCommand.OnPreflightCommand -=
          new Mivotor.Torrerix.Symbols.CommandEventHandler(AcquisitionCommand_OnPreflightCommand);
      }
    }

    private void AcquisitionCommand_OnPreflightCommand(CommandEventArgs args) {
      CheckConstraint(args);
    }

    /// <summary>
    /// Check if the run context is within bounds allowed for control ...
    /// </summary>
    /// <param name="args"></param>
    private void CheckConstraint(CommandEventArgs args) {
      if (ExecuteChecks(args.RunContext)) {
        if (m_RangeIsDefined) {
          // Bounds are compared in hundredths of seconds and are inclusive: with start 100 and end
          // 300, times 100 and 300 pass and 301 fails. The message shows the bounds in minutes.
          if ((args.RetentionTime.HundredthSeconds < m_Start.HundredthSeconds) ||
              (args.RetentionTime.HundredthSeconds > m_End.HundredthSeconds)) {
            ReportError(args.Command.Device, String.Format(CultureInfo.CurrentCulture,
                                                           Properties.ConstraintMessages.ErrorAcqOnTimeNotInRange,
                                                           m_Start.Minutes, m_End.Minutes));
          }
        } else if (!RetentionTime.Equals(args.RetentionTime, AllowedAcqOnTime)) {
          ReportError(args.Command.Device, String.Format(CultureInfo.CurrentCulture,
                                                         Properties.ConstraintMessages.ErrorInvalidAcqOnTime,
                                                         AllowedAcqOnTime.Minutes));
        }
      }
    }

    #endregion
  }
}
