using System;
using System.Collections.Generic;

using Mivotor.Torrerix.Symbols;

namespace CmHelpers.ConstraintController {
  /// <summary>
  /// Controls that AcqOn commands for the given set of channels use same retention time
  /// </summary>
  public class AcqOnCommandsAtSameTimeController : AbstractConstraintController {
    /// <summary>
    /// The first channel's preflight-end event drives the check for the whole set. An empty list
    /// never attaches a handler.
    /// </summary>
    private IList<IChannel> m_Channels;

    public AcqOnCommandsAtSameTimeController(IEnumerable<IChannel> channels) {
      Init(channels);
    }

    public AcqOnCommandsAtSameTimeController(params IChannel[] channels) {
      Init(channels);
    }

    private void Init(IEnumerable<IChannel> channels) {
      m_Channels = new List<IChannel>(channels);
      FailOnManualExecution = false; // To make sure these commands are validated also in Manual mode, since
      FailOnSampleExecution = true;  // it is OK to execute channels  in occasinal run
    }

    #region internal implementation

    internal override void AttachToEvents() {
      if (m_Channels.Count > 0) {
        m_Channels[0].OnPreflightEnd +=
          new Mivotor.Torrerix.Symbols.PreflightEventHandler(OnPreflightEnd);
      }
    }

    internal override void DetachFromEvents() {
      if (m_Channels.Count > 0) {
        m_Channels[0].OnPreflightEnd -=
          new Mivotor.Torrerix.Symbols.PreflightEventHandler(OnPreflightEnd);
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
      if (ExecuteChecks(runContext))
      {
        if (m_Channels != null)
        {
          //colelct retention times
          Dictionary<IChannel, IList<RetentionTime>> steps = new Dictionary<IChannel, IList<RetentionTime>>();
          foreach (IChannel channel in m_Channels)
          {
            // Dictionary.Add throws if the same channel is passed twice.
            steps.Add(channel, new List<RetentionTime>());
          }
          foreach (object obj in runContext.ProgramSteps)
          {
            var step = obj as ICommandStep;
            if (step != null) {
              foreach (IChannel ch in steps.Keys) {
                // Only the first channel whose AcquisitionOnCommand matches gets the step, so
                // channels that share a command are counted once.
                if (ch.AcquisitionOnCommand == step.Command) {
                  steps[ch].Add(step.Retention);
                  break;
                }
              }
            }
          }
          // put all retention times of acq_on commands to one array
          var retTimes = new List<RetentionTime>();
          foreach (var retTimeArray in steps.Values) {
            if (retTimeArray != null) {
              retTimes.AddRange(retTimeArray);
            }
          }

          //sart and comare.
          retTimes.Sort(PreflightHelper.CompareRetentionTimes);
          if ((retTimes.Count > 1) && (retTimes[0] != retTimes[retTimes.Count - 1])) {
            ReportError(null, Properties.ConstraintMessages.ErrorAllAcqOnsAtSameTime);
          }
        }
      }
    }
    #endregion
  }
}
