/*
 * Runs preflight checks on a script of device steps to find where a laser is off, or in an unknown
 * state, while acquisition is starting or running. Both public checks first narrow the steps to
 * this device's acquisition-on/off commands and its laser property assignments, keeping script
 * order. They then replay those steps in that order, starting from an optional live status
 * snapshot of the laser and acquisition states. At each relevant state change a private helper
 * turns the current states into a warning, error or abort, and the level depends on whether the
 * run is pre-execution. Repeated unknown-state warnings from the before-acquisition check are then
 * trimmed to one.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;

using Mivotor.Torrerix.Symbols;

using Brimerel.galnovel.CommonDDK.V1.Preflighting;
using Brimerel.galnovel.CommonDDK.V1;
using Brimerel.galnovel.CommonDDK.V1.Preflighting.Assignments;
using Brimerel.galnovel.CommonDDK.V1.Preflighting.Extras;
#endregion Using Directives

namespace LorraTix.ELSD.Master.DriverCore.Preflight
{
    public class LaserChecks : PreflightChecks
    {
        public LaserChecks(string deviceName) : base(deviceName) { }
        
        /// <summary>
        /// This routine analyzes the tasks and generates preflight messages.
        /// 
        /// Situation | pre-exec | not pre-exec
        /// -------------------------------------
        /// ACQ NONE  | -        | -
        /// ACQ START | ED       | Error
        /// ACQ other | ?        | Warning
        /// PRE       | ED       | Warning
        /// </summary>
        public PreflightMessage[] LaserOnBeforeAcquisition(Assignment[] steps, string laserSymbol, bool isPreExec, string signalChannel, StatusResults statusResults = null)
        {
            // Set once any laser assignment has been replayed. It lets a disabled laser be
            // reported as an error rather than only an uncertainty warning, since the off state
            // then comes from the script and not just from the snapshot.
            bool laserStateChanged = false;
            List<PreflightMessage> messages = new List<PreflightMessage>();
            
            List<Assignment> assignments = ExtractRelevantAndAcqAssignments(steps, laserSymbol);

            // Seeded from the snapshot when one is given; otherwise both states start unknown
            // (null), so an AcqOn before any laser step yields the uncertain-state warning.
            DriverEnabled? newLaserState = null;
            AcquisitionState? acquisitionState = null;

            if (statusResults != null) 
            {
                newLaserState = statusResults.LaserState;
                acquisitionState = statusResults.AcquisitionState;
            }

            foreach (Assignment assignment in assignments)
            {
                IntPropertyAssignment intAssignment = assignment as IntPropertyAssignment;
                if (intAssignment != null)
                {
                    // A null ValueInt means the laser value is unknown from this step on. Any
                    // other integer is cast straight to DriverEnabled, and the helpers act only on
                    // null and Disabled, so other values raise nothing.
                    newLaserState = intAssignment.ValueInt == null ? (DriverEnabled?)null : (DriverEnabled)intAssignment.ValueInt;
                    laserStateChanged = true;
                    continue;
                }
                
                CommandAssignment commandAssignment = assignment as CommandAssignment;
                if (commandAssignment != null)
                {
                    // Only an exact AcqOn command name starts acquisition; any other kept command,
                    // such as AcqOff, falls to the else branch and makes it idle.
                    if (commandAssignment.Command == StandardCommandID.AcqOn.ToString())
                    {
                        acquisitionState = AcquisitionState.Started;
                        
                        // The acquisition state follows every channel of the device, but only an
                        // AcqOn whose parent symbol is the given signal channel is checked against
                        // the laser state in force at that point.
                        if (commandAssignment.ParentSymbolName == signalChannel)
                        {
                            messages.AddRange(CheckLaserAgainstAcquisition(isPreExec, laserStateChanged, newLaserState, commandAssignment.ParentSymbolName, acquisitionState));
                        }
                    }
                    else
                    {
                        //set the state to NOT ACQUIRING.
                        acquisitionState = AcquisitionState.Idle;
                    }

                    continue;
                }
                
                throw new Exception(Resources.PreflightMessages.UnexpectedAssignment);
            }
            
            // Each AcqOn on the signal channel with an unknown laser adds the same warning, so
            // several starts would repeat it; only the first copy is kept.
            RemoveExcessLaserUnknownBeforeAcqOnWarnings(messages);
            
            return messages.ToArray();
        }

        //TRUNK-14309 Only retain one of the warning messages that potentially get added by this method
        private static void RemoveExcessLaserUnknownBeforeAcqOnWarnings(List<PreflightMessage> messages)
        {
            //the message for laser state unknown is non-fatal and therefore gets added for every channel
            int firstMatchingMessageIndex = messages.FindIndex(IsLaserUnknownBeforeAcqOnWarning);

            if (firstMatchingMessageIndex == -1) //no warnings to be removed
            { 
              return;
            }

            // Walks backwards from the end down to just past the first match, so a removal never
            // shifts an index still to be visited. Example: [W, E, W, W] with the first W at 0
            // removes indexes 3 and then 2, leaving [W, E].
            for (int currentMessageIndex = messages.Count - 1; currentMessageIndex > firstMatchingMessageIndex; currentMessageIndex--)
            {
                if (IsLaserUnknownBeforeAcqOnWarning(messages[currentMessageIndex]))
                {
                    messages.RemoveAt(currentMessageIndex);
                }
            }
        }

        /// <summary>
        /// This routine determines if a preflight message regarding laser status 
        /// should be generated.
        /// 
        /// Situation | pre-exec | not pre-exec
        /// -------------------------------------
        /// ACQ NONE  | -        | -
        /// ACQ START | ?        | Error
        /// ACQ other | ?        | Warning
        /// PRE       | ED       | Warning
        /// </summary>
        public PreflightMessage[] LaserCannotBeTurnedOffDuringManualAcqusition (
            Assignment[] steps,
            string laserSymbol,
            bool isPreExec,
            StatusResults statusResults = null)
        {
            List<PreflightMessage> messages = new List<PreflightMessage>();
            List<Assignment>assignments = ExtractRelevantAndAcqAssignments(steps, laserSymbol);

            DriverEnabled? currentLaserState = null;
            AcquisitionState? acquisitionState = null;

            if (statusResults != null)
            {
                currentLaserState = statusResults.LaserState;
                acquisitionState = statusResults.AcquisitionState;
            }

            // Unlike the before-acquisition check, the laser is judged only at each laser
            // assignment, against the acquisition state in force then; the snapshot's laser state
            // on its own never produces a message.
            foreach (Assignment assignment in assignments)
            {
                IntPropertyAssignment intAssignment = assignment as IntPropertyAssignment;
                if (intAssignment != null)
                {
                     currentLaserState = intAssignment.ValueInt == null ? (DriverEnabled?)null : (DriverEnabled)intAssignment.ValueInt;
                    messages.AddRange(CheckLaserDuringAcquisition(isPreExec, currentLaserState, acquisitionState, laserSymbol));

                    continue;                   
                }

                CommandAssignment commandAssignment = assignment as CommandAssignment;
                if (commandAssignment != null)
                {
                    // A laser assignment that comes after AcqOff sees Idle here and raises
                    // nothing.
                    acquisitionState = commandAssignment.Command == StandardCommandID.AcqOn.ToString() ? AcquisitionState.Started : AcquisitionState.Idle;                  
                    continue;
                }

                throw new Exception(Resources.PreflightMessages.UnexpectedAssignment);
            }

            return messages.ToArray();
        }

        private IEnumerable<PreflightMessage> CheckLaserDuringAcquisition (bool isPreExec, DriverEnabled? currentLaserState, AcquisitionState? acquisitonState, string laserSymbol)
        {
            List<PreflightMessage> messages = new List<PreflightMessage>();

            // Only a started acquisition matters; an unknown or idle acquisition state yields no
            // message whatever the laser value.
            if (acquisitonState == null || acquisitonState == AcquisitionState.Idle)
            {
                return messages;
            }

            // An unknown laser value gives a warning, while Disabled gives Abort in pre-execution
            // and Error otherwise; the two cases exclude each other, so at most one message is
            // returned.
            if (currentLaserState == null)
            {
                PreflightMessage message = new PreflightMessage(DeviceName, null, laserSymbol, Resources.PreflightMessages.LaserStateDuringAcquisitionUncertain, AuditLevel.Warning);
                messages.Add(message);
            }
            
            if (currentLaserState == DriverEnabled.Disabled)
            {
                AuditLevel auditLevel = isPreExec ? AuditLevel.Abort : AuditLevel.Error;
                PreflightMessage message = new PreflightMessage(DeviceName, null, laserSymbol, Resources.PreflightMessages.LaserCannotBeTurnedOffDuringAcquisition, auditLevel);
                messages.Add(message);
            }
            
            return messages;
        }
        
        private List<Assignment> ExtractRelevantAndAcqAssignments(Assignment[] steps, string laserSymbol)
        {
            List<Assignment> assignments = new List<Assignment>();

            // Only steps whose DeviceName equals this check's device are kept, and their order is
            // preserved because both callers replay them as a timeline.
            foreach (Assignment step in steps.Where(step => step.DeviceName == DeviceName))
            {
                if (step is CommandAssignment)
                {
                    // Commands are kept only for AcqOn or AcqOff; every other command is dropped
                    // before the replay.
                    if (step.ContainsSymbolWithName(StandardCommandID.AcqOn) || step.ContainsSymbolWithName(StandardCommandID.AcqOff))
                    {
                        assignments.Add(step);
                    }
                }

                if (step is IntPropertyAssignment && step.ContainsSymbolWithName(laserSymbol))
                {
                    assignments.Add(step);
                }
            }
            return assignments;
        }
        
        /// <summary>
        /// This routine determines if a preflight message regarding laser status 
        /// should be generated.
        /// 
        /// Situation | pre-exec | not pre-exec
        /// -------------------------------------
        /// ACQ NONE  | -        | -
        /// ACQ START | ED       | Error
        /// ACQ other | ?        | Warning
        /// PRE       | ED       | Warning
        /// </summary>
        private List<PreflightMessage> CheckLaserAgainstAcquisition(bool isPreExec,
                                                                      bool laserStateChangedInScript,
                                                             DriverEnabled? currentLaserState,
                                                                     string channelName,
                                                         AcquisitionState? acquisitionState)
        {
            List<PreflightMessage> messages = new List<PreflightMessage>();
            
            //Nothing further to check...
            if (acquisitionState == null)
            {
                // With no snapshot and no AcqOn seen yet, there is nothing to judge.
                return messages;
            }

            //warn if status is unknown and we are about to acquire
            if (acquisitionState != AcquisitionState.Idle && currentLaserState == null)
            {
                PreflightMessage message = new PreflightMessage(DeviceName, channelName, null, Resources.PreflightMessages.LaserStateBeforeAcquisionUncertain, AuditLevel.Warning);
                messages.Add(message);
            }
            
            //Abort (pre-exec) or error if laser is off and we are starting acquisition, otherwise warn that the state is uncertain
            if (acquisitionState != AcquisitionState.Idle && currentLaserState == DriverEnabled.Disabled)
            {
                // A disabled laser at acquisition start gives Abort in pre-execution and Error
                // when the script itself set it. A disabled state taken only from the snapshot
                // gets just the uncertain-state warning, with the same text as for an unknown
                // laser, so it is trimmed along with those warnings.
                if (isPreExec || laserStateChangedInScript)
                {
                    AuditLevel auditLevel = isPreExec ? AuditLevel.Abort : AuditLevel.Error;
                    PreflightMessage message = new PreflightMessage(DeviceName, channelName, null, Resources.PreflightMessages.LaserCannotBeTurnedOffBeforeAcquisition, auditLevel);
                    messages.Add(message);
                }
                else
                {
                    PreflightMessage message = new PreflightMessage(DeviceName, channelName, null, Resources.PreflightMessages.LaserStateBeforeAcquisionUncertain, AuditLevel.Warning);
                    messages.Add(message);
                }
            }
            
            return messages;
        }
        
        /// <summary>
        /// Matches on Warning level plus the exact resource text, so the during-acquisition
        /// uncertainty warning, which uses a different resource, is never counted as a duplicate.
        /// </summary>
        public static bool IsLaserUnknownBeforeAcqOnWarning(PreflightMessage message)
        {
            return message.AuditLevel     == AuditLevel.Warning && 
            message.Message == Resources.PreflightMessages.LaserStateBeforeAcquisionUncertain;
        }
    }
}
