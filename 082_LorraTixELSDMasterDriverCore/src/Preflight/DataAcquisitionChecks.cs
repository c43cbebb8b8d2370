/*
 * Checks one device's assignments and reports each step that falls inside a running acquisition.
 * NoAssignmentsDuringAcquisition walks the steps in order, carrying an acquisition state that
 * starts from the optional status results and is moved by AcqOn and AcqOff commands. While that
 * state is known and not Idle, each other step goes to one of two private overloads, picked by its
 * static type, which return an error message or null. Messages come back in step order, and an
 * empty array means nothing was flagged.
 */
using System.Collections.Generic;
using System.Linq;

using Mivotor.Torrerix.Symbols;
using Brimerel.galnovel.CommonDDK.V1.Preflighting;
using Brimerel.galnovel.CommonDDK.V1.Preflighting.Assignments;

using LorraTix.ELSD.Master.DriverCore.Resources;

namespace LorraTix.ELSD.Master.DriverCore.Preflight
{
    public class DataAcquisitionChecks : PreflightChecks
    {
        public DataAcquisitionChecks(string deviceName) : base(deviceName)
        {
        }

        /// <summary>
        /// Example: starting from Idle, the steps AcqOn, Autozero, Wait, AcqOff, SetFlow give one
        /// error, for Wait. AcqOn sets Preparing, Autozero is exempt, and AcqOff returns the state
        /// to Idle, so SetFlow is not checked.
        /// </summary>
        public PreflightMessage[] NoAssignmentsDuringAcquisition(Assignment[] steps, StatusResults statusResults = null)
        {
            var messages = new List<PreflightMessage>();
            // Without status results the starting state is null. Assignments are then not reported
            // until an AcqOn step sets the state.
            AcquisitionState? acquisitonState = statusResults == null ? default(AcquisitionState?) : statusResults.AcquisitionState;
            // Steps for other devices are skipped entirely, so they cannot move the tracked state.
            var assignmentsForDevice = steps.Where(step => step.DeviceName == DeviceName);

            foreach (var assignment in assignmentsForDevice)
            {
                var commandAssignment = assignment as CommandAssignment;
                if (commandAssignment != null)
                {
                    // AcqOn and AcqOff only move the tracked state and are never
                    // reported themselves. Moving them after other steps changes which of those
                    // steps count as during acquisition.
                    if (commandAssignment.Command == StandardCommandID.AcqOn.ToString())
                    {
                        acquisitonState = AcquisitionState.Preparing;
                    }
                    else if(commandAssignment.Command == StandardCommandID.AcqOff.ToString())
                    {
                        acquisitonState = AcquisitionState.Idle;
                    }
                    else if (acquisitonState != null && acquisitonState != AcquisitionState.Idle)
                    {
                        // The static type CommandAssignment selects the command overload, which
                        // lets a small set of command names through.
                        var check = CheckForAssignmentDuringAcquisition(acquisitonState, commandAssignment);
                        if (check != null)
                        {
                            messages.Add(check);
                        }
                    }
                }
                else if(acquisitonState != null && acquisitonState != AcquisitionState.Idle)
                {
                    // Assignments that are not commands are always reported as errors while
                    // acquisition is active.
                    var check = CheckForAssignmentDuringAcquisition(acquisitonState, assignment);
                    if (check != null)
                    {
                        messages.Add(check);
                    }
                }
            }

            return messages.ToArray();
        }

        /// <summary>
        /// The loop only reaches this overload with assignments that are not a CommandAssignment,
        /// so there it returns the error message. The state argument is not read.
        /// </summary>
        private PreflightMessage CheckForAssignmentDuringAcquisition(AcquisitionState? acquisitonState, Assignment assignment)
        {
            PreflightMessage preflightMessage = null;

            var definedCommand = assignment as CommandAssignment;
            if (definedCommand != null)
            {
                CheckForAssignmentDuringAcquisition(acquisitonState, definedCommand);
            }
            else
            {
                preflightMessage = new PreflightMessage(DeviceName, null, null,
                    PreflightMessages.NoCommandsDuringAcquisition, AuditLevel.Error);
            }

            return preflightMessage;
        }

        /// <summary>
        /// Reports every command except Autozero and _Abort as an error. The state argument is not
        /// read, and names are compared with case-sensitive string equality.
        /// </summary>
        private PreflightMessage CheckForAssignmentDuringAcquisition(AcquisitionState? acquisitonState, CommandAssignment command)
        {
            PreflightMessage preflightMessage = null;

            if (command.Command != "Autozero" && command.Command != "_Abort" /* automatic Chromeleon command */)
            {
                preflightMessage = new PreflightMessage(DeviceName, null, null,
                    PreflightMessages.NoCommandsDuringAcquisition, AuditLevel.Error);
            }

            return preflightMessage;
        }
    }
}
