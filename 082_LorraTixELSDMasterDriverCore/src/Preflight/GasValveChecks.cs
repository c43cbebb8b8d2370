using System;
using System.Collections.Generic;
using System.Linq;
using LorraTix.ELSD.Master.DriverCore.Resources;
using Brimerel.galnovel.CommonDDK.V1;
using Brimerel.galnovel.CommonDDK.V1.Preflighting;
using Brimerel.galnovel.CommonDDK.V1.Preflighting.Assignments;
using Mivotor.Torrerix.Symbols;

namespace LorraTix.ELSD.Master.DriverCore.Preflight
{
	/// <remarks>
	/// We make the assumption that, by some magic beyond our reach, when a manual fluidic
	/// device reviews instrument settings, that the GasValveMotor is in the state listed
	/// in the device's DriverList.
	/// </remarks>
	public class GasValveChecks : PreflightChecks
	{
		#region Constructor

		public GasValveChecks(string deviceName)
			: base(deviceName)
		{
		}

		#endregion

		#region Gas valve off preflight checks

		/// <summary>
		/// Reviews an entire list of executed command assignments to see whether the current gas valve state
		/// conflicts with prior acquisition commands.
		/// </summary>
		/// <remarks>
		/// This variant of the preflight check just looks for scenarios where the gas valve is off prior to
		/// beginning acquisition.  This is either the result of setting play settings in the callback for the
		/// GasValveMotor symbol, or as a result of commands in play settings that turn off the gas valve.  This
		/// second variant will raise slightly higher severity of error messages.
		/// </remarks>
		/// <param name="steps">The list of command assignments.</param>
		public PreflightMessage[] GasValveOpenBeforeAcquisition(Assignment[] steps, string gasValveSymbol, bool isPreExec, string signalChannel, StatusResults statusResults = null)
		{
			bool gasValveChangedInScript = false;
			var messages = new List<PreflightMessage>();
			// Keeps script order, which the state tracking below depends on: a valve change counts
			// only for AcqOn commands after it.
			var assignments = ExtractRelevantAndAcqAssignments(steps, gasValveSymbol);

			DriverEnabled? currentValveState = null;
			AcquisitionState? currentAcquisitionState = null;

			// Without status results both states start unknown, so a AcqOn before any valve
			// assignment gives the "uncertain" warning.
			if (statusResults != null)
			{
				currentValveState = statusResults.GasValveState;
				currentAcquisitionState = statusResults.AcquisitionState;
			}

			foreach (var assignment in assignments)
			{
				var intPropertyAssignment = assignment as IntPropertyAssignment;
				if (intPropertyAssignment != null)
				{
					// The integer value is cast straight to DriverEnabled, so any value other than
					// Disabled, including an unnamed one, raises no failure at the next AcqOn.
					currentValveState = (DriverEnabled?)intPropertyAssignment.ValueInt;
					// From here on a Disabled valve at AcqOn came from this script, so it is
					// reported as an Error or Failure rather than only a warning.
					gasValveChangedInScript = true;
				}
				else
				{
					var commandAssignment = assignment as CommandAssignment;
					if (commandAssignment != null)
					{
						// Only AcqOn counts as starting acquisition; every other command passed by
						// the filter (AcqOff) is treated as going idle.
						if (commandAssignment.Command == StandardCommandID.AcqOn.ToString())
						{
							currentAcquisitionState = AcquisitionState.Running;
							// AcqOn on any channel marks the device as acquiring, but only AcqOn
							// on the requested signal channel is checked against the valve.
							if (commandAssignment.ParentSymbolName == signalChannel)
							{
								messages.AddRange(CheckGasValveAgainstAcquisition(isPreExec,
									gasValveChangedInScript, currentValveState, commandAssignment.ParentSymbolName,
									currentAcquisitionState));
							}
						}
						else
						{
							currentAcquisitionState = AcquisitionState.Idle;
						}
					}
					else
					{
						// The filter passes only CommandAssignment and IntPropertyAssignment, so
						// this throws only if it begins passing other types.
						throw new Exception(PreflightMessages.UnexpectedAssignment);
					}
				}
			}
			// if there was an error discovered in an acquisition state then remove all of the warnings pertaining to the valve having an unknown state before
			//   acquisition also.
			RemoveExcessGasValveUnknownBeforeAcqOnWarnings(messages);

			return messages.ToArray();
		}

		private void RemoveExcessGasValveUnknownBeforeAcqOnWarnings(List<PreflightMessage> messages)
		{
			// Despite its name, errorIndex is the first "valve state uncertain before acquisition"
			// warning; if there is none, nothing is removed.
			var errorIndex = messages.FindIndex(IsGasValveUnknownBeforeAcqOnWarning);
			if (errorIndex == -1)
			{
				return;
			}
			// Walks backwards so RemoveAt does not shift indexes still to be visited; stopping
			// above errorIndex keeps the first matching warning. Example: warnings at 1, 3 and 5
			// leave only the one at 1.
			for (int i = messages.Count - 1; i > errorIndex; i--)
			{
				if (IsGasValveUnknownBeforeAcqOnWarning(messages[i]))
				{
					messages.RemoveAt(i);
				}
			}
		}
		
		private List<PreflightMessage> CheckGasValveAgainstAcquisition(bool isPreExec, bool gasValveChangedInScript, 
			DriverEnabled? currentGasValveState, string channelName, AcquisitionState? acquisitonState)
		{
			var messages = new List<PreflightMessage>();
			// Callers always pass Acquiring here, so this and the Idle tests below never reject;
			// they keep the method correct for other callers.
			if (!acquisitonState.HasValue)
			{
				return messages;
			}
			if (acquisitonState!=AcquisitionState.Idle && !currentGasValveState.HasValue)
			{
				var message = new PreflightMessage(DeviceName, channelName, null,
					PreflightMessages.GasValveStateBeforeAcquisionUncertain, AuditLevel.Warning);
				messages.Add(message);
			}
			if (acquisitonState!=AcquisitionState.Idle && currentGasValveState == DriverEnabled.Disabled)
			{
				// Pre-exec checks fail outright; other checks report an Error.
				AuditLevel severity = isPreExec ? AuditLevel.Failure : AuditLevel.Error;
				// A Disabled state known only from status, outside pre-exec, may not hold when the
				// run starts, so it gets only the uncertain warning.
				if (isPreExec || gasValveChangedInScript)
				{
					var message = new PreflightMessage(DeviceName, channelName, null,
						PreflightMessages.GasValveCannotBeTurnedOffBeforeAcquisition, severity);
					messages.Add(message);
				}
				else
				{
					var message = new PreflightMessage(DeviceName, channelName, null,
						PreflightMessages.GasValveStateBeforeAcquisionUncertain, AuditLevel.Warning);
					messages.Add(message);
				}
			}
			return messages;
		}

		#endregion

		#region Gas valve off during acquisition checking

		/// <summary>
		/// Reviews an entire list of executed command assignments to see whether the current gas valve state
		/// conflicts with prior acquisition commands.
		/// </summary>
		/// <remarks>
		/// This variant of the preflight check looks for scenarios where the gas valve is off while acquisition is
		/// in progress, which can only result from setting play settings in the callback for the GasValveMotor 
		/// symbol.
		/// </remarks>
		/// <param name="steps">The list of command assignments.</param>
		public PreflightMessage[] GasValveCannotBeTurnedOffDuringManualAcqusition(Assignment[] steps, 
			string gasValveSymbol, bool isPreExec, StatusResults statusResults)
		{
			var messages = new List<PreflightMessage>();
			var assignments = ExtractRelevantAndAcqAssignments(steps, gasValveSymbol);

			DriverEnabled? currentValveState = null;
			AcquisitionState? currentAcquisitionState = null;
			if (statusResults != null)
			{
				currentValveState = statusResults.GasValveState;
				currentAcquisitionState = statusResults.AcquisitionState;
			}

			foreach (var assignment in assignments)
			{
				var intPropertyAssignment = assignment as IntPropertyAssignment;
				if (intPropertyAssignment != null)
				{
					currentValveState = (DriverEnabled?)intPropertyAssignment.ValueInt;

					// Only a valve assignment triggers this check, so a AcqOn after the valve is
					// already off raises nothing here; the before-acquisition check covers that
					// case.
					messages.AddRange(CheckGasValveDuringAcquisition(isPreExec, currentValveState, currentAcquisitionState, gasValveSymbol));
				}
				else
				{
					var commandAssignment = assignment as CommandAssignment;
					if (commandAssignment != null)
					{
						// Any AcqOn or AcqOff on this device sets the state, whatever channel it
						// names.
						currentAcquisitionState = commandAssignment.Command == StandardCommandID.AcqOn.ToString()
							? AcquisitionState.Running : AcquisitionState.Idle;
					}
					else
					{
						throw new Exception(PreflightMessages.UnexpectedAssignment);
					}
				}
			}

			return messages.ToArray();
		}

		/// <summary>
		/// Checks gas valve settings in play settings scripts against whether device
		/// is currently acquiring.
		/// </summary>
		/// <param name="isPreExec">If check is executed in pre-exec, used to set 
		/// messages to warnings so that not nearly every acquisition fails due to
		/// the existing data push gas valve check.  The intention is that the gas
		/// valve state in the driver list of the device should be used instead.</param>
		/// <param name="currentGasValveState">Current gas valve state obtained from
		/// statically-acquired and/or dynamically-determined data.  It is not 
		/// possible to use DriverList</param>
		/// <param name="acquisitonState">Current acquisition state, obtained
		/// through static or dynamic means.</param>
		/// <param name="gasValveSymbol">Gas valve symbol, to help construct preflight
		/// messages.</param>
		/// <returns>Any messages detected as a result of current gas valve settings
		/// appearing to be incompatible with acquisition.</returns>
		private IEnumerable<PreflightMessage> CheckGasValveDuringAcquisition(bool isPreExec,
			DriverEnabled? currentGasValveState, AcquisitionState? acquisitonState, string gasValveSymbol)
		{
			var messages = new List<PreflightMessage>();
			// Outside acquisition any valve state is allowed, so nothing is reported.
			if (!acquisitonState.HasValue || acquisitonState==AcquisitionState.Idle)
			{
				return messages;
			}

			// if valve state unknown, add one problem
			if (!currentGasValveState.HasValue)
			{
				var message = new PreflightMessage(DeviceName, null, gasValveSymbol,
					PreflightMessages.GasValveStateDuringAcquisitionUncertain, AuditLevel.Warning);
				messages.Add(message);
			}

			// if acquiring and gas valve is disabled, build second message
			if (currentGasValveState == DriverEnabled.Disabled)
			{
				// Only a warning in pre-exec, where the driver list state is relied on instead,
				// otherwise Error.
				AuditLevel severity = isPreExec ? AuditLevel.Warning : AuditLevel.Error;
				var message = new PreflightMessage(DeviceName, null, gasValveSymbol,
					PreflightMessages.GasValveCannotBeTurnedOffDuringAcquisition, severity);
				messages.Add(message);
			}
			return messages;
		}

		#endregion

		#region Common preflight methods

		private List<Assignment> ExtractRelevantAndAcqAssignments(Assignment[] steps, string gasValveSymbol)
		{
			var assignments = new List<Assignment>();
			// Steps for other devices are dropped, so each device instance checks only its own
			// script lines.
			foreach (var step in steps.Where(step => step.DeviceName == DeviceName))
			{
				// ignore pressure changes and any other playsetting realm commands;
				// also ignore the FF2 and FF3 data realm property assignments, because they should only
				// be able to be executed using statically retrievable information, not scripts
				if (step is CommandAssignment)
				{
					// Only AcqOn and AcqOff change the tracked acquisition state; other commands
					// are left out.
					if (step.ContainsSymbolWithName(StandardCommandID.AcqOn) ||
						step.ContainsSymbolWithName(StandardCommandID.AcqOff))
					{
						assignments.Add(step);
					}
				}
				// Only integer assignments to the given gas valve symbol count as valve changes.
				if (step is IntPropertyAssignment && step.ContainsSymbolWithName(gasValveSymbol))
				{
					assignments.Add(step);
				}
			}
			return assignments;
		}

		/// <summary>
		/// This is public and static so callers can find or filter these warnings the same way the
		/// deduplication here does.
		/// </summary>
		public static bool IsGasValveUnknownBeforeAcqOnWarning(PreflightMessage message)
		{
			return message.AuditLevel == AuditLevel.Warning && 
				message.Message == PreflightMessages.GasValveStateBeforeAcquisionUncertain;
		}

		#endregion
	}
}
