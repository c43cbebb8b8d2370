using System;
using System.Globalization;

using Mivotor.Torrerix.Symbols;

namespace CmHelpers.ConstraintController {
  /// <summary>
  /// Controls the number and order of AcqOn, AcqOff commands on a specific channel.
  /// (must be pairwise, must not be nested).
  /// Use this controller if monitoring of "in flight" changes (AcqOn, AcqOff) is required only on a per channel basis 
  /// </summary>
  public class AcqOnAcqOffCountController : AbstractConstraintController {
    private readonly IChannel m_Channel;
    /// <summary>
    /// Checks on this controller run only when the channel is not null.
    /// </summary>
    public AcqOnAcqOffCountController(IChannel channel) {
      m_Channel = channel;
      FailOnManualExecution = false; // AcqOn / AcqOff commands may be validated also in Manual mode,
      // since it is absolutely legal to execute them one by one ...
    }

    public bool AcqOnAcqOffOnlyOncePerChannel { get; set; }

    #region internal implementation

    internal override void AttachToEvents() {
      if (m_Channel != null) {
        m_Channel.OnPreflightEnd += new Mivotor.Torrerix.Symbols.PreflightEventHandler(OnPreflightEnd);
      }
    }

    internal override void DetachFromEvents() {
      if (m_Channel != null) {
        m_Channel.OnPreflightEnd -= new Mivotor.Torrerix.Symbols.PreflightEventHandler(OnPreflightEnd);
      }
    }

    private void OnPreflightEnd(PreflightEventArgs args) {
      CheckConstraint(args.RunContext);
    }

    /// <summary>
    /// Check if the run context is within bounds allowed for control ...
    /// </summary>
    /// <param name="runContext"></param>
    private void CheckConstraint(IRunContext runContext) {
      if (ExecuteChecks(runContext)) {
        if (m_Channel != null) {
          // count AcqOn, Off pairs
          int nAcqOnSteps = 0;
          int nAcqOffSteps = 0;
          bool acqIsOn = false;

          // A single pass over the steps. A second AcqOn while acquisition is on, or an AcqOff
          // while it is off, is reported and not counted. For the sequence On, On, Off the nesting
          // error is reported once, and the counts are 1 and 1, so no mismatch is reported.
          foreach (var obj in runContext.ProgramSteps) {
            var step = obj as ICommandStep;
            if (step != null) {
              if (step.Command == m_Channel.AcquisitionOnCommand) {
                if (acqIsOn) {
                  ReportError(m_Channel, Properties.ConstraintMessages.ErrorNestedAcqOnCommands);
                } else {
                  acqIsOn = true;
                  nAcqOnSteps++;
                }
              }
              if (step.Command == m_Channel.AcquisitionOffCommand) {
                if (acqIsOn == false) {
                  ReportError(m_Channel, Properties.ConstraintMessages.ErrorNestedAcqOffCommands);
                } else {
                  nAcqOffSteps++;
                  acqIsOn = false;
                }
              }
            }
          }
          // This is checked only when AcqOnAcqOffOnlyOncePerChannel is set. A count of exactly one
          // is always accepted.
          if ((nAcqOnSteps > 1) && AcqOnAcqOffOnlyOncePerChannel) {
            ReportError(m_Channel, Properties.ConstraintMessages.ErrorOnlyOneAcqOnAllowed);
          }
          // An acquisition left on at the end of the program shows up here, for example 2 on and 1
          // off.
          if (nAcqOnSteps != nAcqOffSteps) {
            ReportError(m_Channel, String.Format(CultureInfo.CurrentCulture,
                                                 Properties.ConstraintMessages.ErrorNumberAcqOnAcqOffNotMatching,
                                                 nAcqOnSteps, nAcqOffSteps));
          }
        }
      }
    }
    #endregion
  }
}
