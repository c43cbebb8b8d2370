/*
 * Names the event types clients can receive as string constants, and lists the ten that reach
 * every client without registration.
 */
using System.Collections.Generic;
namespace Telbezo.Palplus.PalPlusApi
{
	public static class EventTypes
	{
		public const string OperationModeChanged = "OperationModeChanged";
		public const string StatusMessageChanged = "StatusMessageChanged";
		public const string NotificationReceived = "NotificationReceived";
		public const string SystemAlarmsChanged = "SystemAlarmsChanged";
		public const string MachineObjectChanged = "MachineObjectChanged";
		public const string StoppedAtNextActivity = "StoppedAtNextActivity";
		public const string ScheduleUpdated = "ScheduleUpdated";
		public const string ScheduleExecutionEvent = "ScheduleExecutionEvent";
		public const string SampleStateChanged = "SampleStateChanged";
		public const string SequenceAborted = "SequenceAborted";
		public const string SequenceStarted = "SequenceStarted";
		public const string SequenceFinished = "SequenceFinished";
		public const string ActivityChanged = "ActivityChanged";

		/// <summary>
		/// Omits SequenceStarted, SequenceFinished and ActivityChanged, so only these three need
		/// EnableEventTypesForClient. Each call yields a fresh sequence through the iterator.
		/// </summary>
		public static IEnumerable<string> GetDefaultEventTypes()
		{
			yield return OperationModeChanged;
			yield return NotificationReceived;
			yield return StatusMessageChanged;
			yield return SystemAlarmsChanged;
			yield return MachineObjectChanged;
			yield return StoppedAtNextActivity;
			yield return SampleStateChanged;
			yield return ScheduleUpdated;
			yield return SequenceAborted;
			yield return ScheduleExecutionEvent;
		}

	}
}
