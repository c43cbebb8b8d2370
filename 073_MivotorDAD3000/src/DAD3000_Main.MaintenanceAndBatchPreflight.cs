/*
 * Handles the maintenance, qualification and batch-preflight work for this device. Property and
 * command handlers check the user's privileges, enter service mode with ServiceEnable, send task
 * strings to the instrument, then leave service mode with ServiceDisable. During a batch
 * preflight, On_BatchPreflightBegin snapshots the lamp states and wavelengths into
 * m_trackedProperties. Each stand-alone program and sample then updates that shared snapshot in
 * step order, so a sample's checks see the settings that earlier entries left behind.
 * On_BatchPreflightEnd clears the snapshot again.
 */
using System;
using Mivotor.Torrerix.Symbols;
using System.Threading;
using System.Security.Cryptography;
using Mivotor.DAD3000.Properties;
using System.Globalization;

namespace Mivotor.DAD3000
{
	internal partial class DAD3000_Main
	{
		// Settings made in BatchEntryPreflight need to be taken into account in samples
		class TrackedProperties
		{
			/// <summary>
			/// Values are null until they are known, either from the live properties or from an
			/// assignment in a program.
			/// </summary>
			public int? uvLampState;
			public int? visLampState;
			public double? threeDMinWavelength;
			public double? threeDMaxWavelength;
			public double? threeDRefWavelength;
			/// <summary>
			/// Both 2D arrays are indexed by channel number 0 to 7; an entry stays null where
			/// Driver.Channel returns null.
			/// </summary>
			public double?[] twoDWavelength;
			public double?[] twoDRefWavelength;
		}

		#region Properties

		private void On_UVLampOperationTimeLimit(SetPropertyEventArgs e)
		{
			// Without the privilege nothing is sent to the instrument; only an audit warning is
			// written.
			if (e.RunContext.UserInfo.MayChangePerformanceLimit)
			{
				this.ServiceEnable();

				// A zero value sends "*" instead of a number in the limit field.
				if (DoubleFromDoubleEventArgs(e) == 0)
				{
					this.TaskSend("UVLamp.TimerLimits", ",*");
				}
				else
				{
					// The value is multiplied by 4 and truncated toward zero, so 2.6 becomes 10
					// and 0.1 becomes 0.
					int units = (int)(DoubleFromDoubleEventArgs(e) * 4);
					// The leading comma leaves the first field empty and puts the limit in the
					// second field; the VIS warning handler writes the first field.
					this.TaskSend("UVLamp.TimerLimits", "," + units);
				}

				this.ServiceDisable();

			}
			else
			{
				Device.AuditMessage(AuditLevel.Warning, Resources.privilege_performance_limits);
			}
		}

		private void On_VISLampOperationTimeWarning(SetPropertyEventArgs e)
		{
			if (e.RunContext.UserInfo.MayChangePerformanceLimit)
			{
				this.ServiceEnable();

				if (DoubleFromDoubleEventArgs(e) == 0)
				{
					// The warning goes in the first comma-separated field, and the limit field
					// after the comma is left empty.
					this.TaskSend("VISLamp.TimerLimits", "*,");
				}
				else
				{
					// The scaling is the same as for the limits: 2.6 becomes 10.
					int units = (int)(DoubleFromDoubleEventArgs(e) * 4);
					this.TaskSend("VISLamp.TimerLimits", units + ",");
				}

				this.ServiceDisable();
			}
			else
			{
				Device.AuditMessage(AuditLevel.Warning, Resources.privilege_performance_limits);
			}
		}

		private void On_VISLampOperationTimeLimit(SetPropertyEventArgs e)
		{
			if (e.RunContext.UserInfo.MayChangePerformanceLimit)
			{
				this.ServiceEnable();

				if (DoubleFromDoubleEventArgs(e) == 0)
				{
					this.TaskSend("VISLamp.TimerLimits", ",*");
				}
				else
				{
					int units = (int)(DoubleFromDoubleEventArgs(e) * 4);
					this.TaskSend("VISLamp.TimerLimits", "," + units);
				}

				this.ServiceDisable();

			}
			else
			{
				Device.AuditMessage(AuditLevel.Warning, Resources.privilege_performance_limits);
			}
		}
		#endregion Properties

		#region BrimerelSensor

		/// <summary>
		/// Service mode is entered here but not left; On_ReplaceBrimerelSensorDone calls
		/// ServiceDisable after the sensor has been set.
		/// </summary>
		internal void On_ReplaceBrimerelSensorPrepare(CommandEventArgs e)
		{
			m_ReplaceBrimerelSensorPrepareInProgress = true;

			this.ServiceEnable();

			TaskSend("OneWire.Rescan");
		}

		internal void On_ReplaceBrimerelSensorDone(CommandEventArgs e)
		{
			IIntParameterValue paramValue;
			paramValue = e.ParameterValue(m_cmd_ReplaceBrimerelSensorDone.FindParameter("Which")) as IIntParameterValue;

			// Both flags are raised before anything is sent, so the wait loops below block until
			// something else clears them.
			m_OneWireCompareChainInProgress = true;
			m_OneWireSetInProgress = true;

			TaskSend("OneWire.CompareChain");
			// Polls once per second, and this thread blocks until the chain comparison has
			// finished.
			while (m_OneWireCompareChainInProgress)
			{
				Thread.Sleep(1000);
			}

			// A value of 0 selects the supply temperature sensor and 1 selects the ambient sensor;
			// any other value sends nothing, but the set wait below still runs.
			switch (paramValue.Value.Value)
			{
				case 0:
					TaskSend("OneWire.SupplyTemp", "set");
					break;

				case 1:
					TaskSend("OneWire.Ambient", "set");
					break;
			}

			while (m_OneWireSetInProgress)
			{
				Thread.Sleep(1000);
			}

			this.ServiceDisable();

		}
		#endregion BrimerelSensor

		private static string TimeStampAsIsoDateTime(long? timestamp)
		{
			// A null timestamp yields an empty string, so callers can format it without a separate
			// check.
			if (!timestamp.HasValue)
				return "";

			DateTime epochZero = new DateTime(1970, 1, 1);
			DateTime startOfCentury = new DateTime(2000, 1, 1);
			TimeSpan cutoffDiff = startOfCentury.Subtract(epochZero);
			// The cutoff is the number of seconds between the two DateTime values, 946,684,800;
			// smaller timestamps are shown as raw counts rather than dates.
			long cutoff = (long)cutoffDiff.TotalSeconds;
			if (timestamp < cutoff)
				return "at power on time " + timestamp.Value.ToString(CultureInfo.InvariantCulture);

			// timestamp is in seconds, TimeSpan ticks are 100ns intervals
			TimeSpan diff = new TimeSpan(timestamp.Value * 10000000);
			DateTime dateTime = epochZero.Add(diff);

			// The "s" format is sortable ISO style with no time zone; the DateTime has an
			// unspecified kind.
			return dateTime.ToString("s", CultureInfo.InvariantCulture);
		}

		/// Returns the number of days since the JAVA epoch, which is used
		/// to count days since the Jan 1st, 1970. Time zone is not taken into account!
		private static int NowAsDays()
		{
			DateTime now = DateTime.UtcNow;
			DateTime epochZero = new DateTime(1970, 1, 1);
			// TimeSpan.Days drops the partial day, so any moment during a day gives the same
			// count.
			return now.Subtract(epochZero).Days;
		}

		/// Returns the number of days since the JAVA epoch (1970-01-01) for an
		/// ISO formatted date string "2008-03-15". Time zone is not taken into account!
		private static int IsoAsDays(string date)
		{
			// Only the first three dash-separated parts are used; extra parts are ignored.
			string[] split = date.Split('-');
			if (split.Length >= 3)
			{	// year, month, day
				// int.Parse throws on non-numeric parts, and the DateTime constructor throws on an
				// out-of-range month or day.
				int year = int.Parse(split[0], CultureInfo.InvariantCulture);
				int month = int.Parse(split[1], CultureInfo.InvariantCulture);
				int day = int.Parse(split[2], CultureInfo.InvariantCulture);
				DateTime given = new DateTime(year, month, day);
				DateTime epochZero = new DateTime(1970, 1, 1);
				return (given - epochZero).Days;
			}

			// Input with fewer than three parts gives 0, the same as the epoch itself.
			return 0;
		}

		/// Returns a string representation of the number of the given days,
		private static string DaysAsString(int? days)
		{
			// A null count yields an empty string.
			if (!days.HasValue)
				return "";

			// Values beyond 24836 days since the Unix/JAVA epoch are not shown as a date.
			if (days.Value > 24836)
				return Resources.after_2038_01_01;

			DateTime epochZero = new DateTime(1970, 1, 1);
			// A count of 0 formats the epoch day itself, and negative counts give earlier days;
			// the pattern is fixed, but digits come from the current culture.
			return epochZero.AddDays(days.Value).ToString("yyyy-MM-dd", CultureInfo.CurrentCulture);
		}

		#region Qualification User Privileges

		// Perform exactly the same operations as the Service->Code and Service->Lock commands (if possible).
		// We can't just call these commands because they exist just to modify the keyboard part,
		// one would fail at the preflight when not enough privilege
		private void ServiceEnable()
		{
			// Every caller in this class sends its maintenance tasks between this call and
			// ServiceDisable.
			this.TaskSend("Service.Code", 9137);
		}

		private void ServiceDisable()
		{
			// After the lock, a random challenge is sent so that service mode has to be entered
			// again.
			this.TaskSend("Service.Lock");

			byte[] rndBytes = new byte[4];
			using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
			{
				rng.GetBytes(rndBytes);
			}
			// The mask clears the sign bit, so the value lies between 0 and int.MaxValue; raw
			// bytes reading as -5 become 2147483643.
			var rndInt = BitConverter.ToInt32(rndBytes, 0) & int.MaxValue;
			this.TaskSend("Service.Challenge", rndInt);
		}

		// Perform exactly the same operations as the Service->Done command (if possible)
		private void OnPreflight_ServiceDone(CommandEventArgs e)
		{
			// Only an informational audit is written; the counters are not reset during preflight.
			Device.AuditMessage(AuditLevel.Message, Resources.reset_counter_values);
		}


		private void OnPreflight_ChangeQualificationInterval(SetPropertyEventArgs e)
		{
			if (!e.RunContext.UserInfo.MayChangeQualificationInterval)
			{
				Device.AuditMessage(AuditLevel.Warning, Resources.privilege_qualification_intervals);
			}
		}

		private void On_PreflightSync(PreflightEventArgs e)
		{
			// The tracker gives the property values as they would be at this point of the run, not
			// the live device values.
			PreflightTracker pft = new PreflightTracker(e.RunContext);

			double? uv_warn = pft.CurrentValue(m_prop_UVLampOperationTimeWarning);
			double? uv_limit = pft.CurrentValue(m_prop_UVLampOperationTimeLimit);

			// Zero in either value turns the comparison off; a null value passes this test, but a
			// comparison with null is false, so no warning follows.
			if (uv_warn != 0 && uv_limit != 0)
			{
				// For example, a warning of 1500 with a limit of 1000 produces the audit warning.
				if (uv_warn > uv_limit)
				{
					Device.AuditMessage(AuditLevel.Warning, Resources.predperf_limits_up);
				}
			}

			double? vis_warn = pft.CurrentValue(m_prop_VISLampOperationTimeWarning);
			double? vis_limit = pft.CurrentValue(m_prop_VISLampOperationTimeLimit);

			if (vis_warn != 0 && vis_limit != 0)
			{
				if (vis_warn > vis_limit)
				{
					Device.AuditMessage(AuditLevel.Warning, Resources.predperf_limits_up);
				}
			}
		}

		private void OnPreflight_ChangePerformanceLimit(SetPropertyEventArgs e)
		{
			if (!e.RunContext.UserInfo.MayChangePerformanceLimit)
			{
				Device.AuditMessage(AuditLevel.Warning, Resources.privilege_performance_limits);
			}
		}

		// Perform exactly the same operations as the Qualification->Done command (if possible)
		private void OnPreflight_QualificationDone(CommandEventArgs e)
		{
			if (e.RunContext.UserInfo.MayApproveQualification)
			{
				// With the privilege, only the informational audit is written, matching what
				// On_QualificationDone will do.
				Device.AuditMessage(AuditLevel.Message, Resources.reset_counter_values);
			}
			else
			{
				Device.AuditMessage(AuditLevel.Warning, Resources.privilege_approve_qualification);
			}
		}


		/// <summary>
		/// Unlike qualification, no privilege is checked here.
		/// </summary>
		private void On_ServiceDone(CommandEventArgs e)
		{
			this.ServiceEnable();

			this.TaskSend("Service.Done");

			this.ServiceDisable();
		}

		private void On_QualificationDone(CommandEventArgs e)
		{
			if (e.RunContext.UserInfo.MayApproveQualification)
			{
				this.ServiceEnable();

				// The user name is wrapped in double quotes as the task argument.
				this.TaskSend("Qualification.Done", "\"" + e.RunContext.UserInfo.Name + "\"");

				this.ServiceDisable();
			}
			else
			{
				Device.AuditMessage(AuditLevel.Warning, Resources.privilege_approve_qualification);
			}
		}

		#endregion Qualification User Privileges

		internal void OnBroadcast(BroadcastEventArgs args)
		{
		}

		internal void OnPreflight_ScanX(CommandEventArgs e)
		{
			PreflightTracker pft = new PreflightTracker(e.RunContext);

			// The lamp checks run only for lamps that the configuration reports as present; any
			// value other than 1 counts as off.
			if (Driver.Cfg.IsUVLampConfigured())
			{
				if (pft.CurrentValue(m_prop_UVLamp) != 1)
				{
					Device.AuditMessage(AuditLevel.Message, Resources.UV_Lamp_off);
				}
			}

			if (Driver.Cfg.IsVISLampConfigured())
			{
				if (pft.CurrentValue(m_prop_VISLamp) != 1)
				{
					Device.AuditMessage(AuditLevel.Message, Resources.VIS_Lamp_off);
				}
			}

			// Steps whose retention time lies before this command are scanned; the method ends
			// early at the first AcqOn found among them.
			foreach (IProgramStep step in e.RunContext.ProgramSteps)
			{
				ICommandStep cmdStep = step as ICommandStep;
				if (cmdStep != null)
				{
					if (cmdStep.Retention.HundredthSeconds < e.RetentionTime.HundredthSeconds)
					{
						if (cmdStep.Command.Name == "AcqOn")
							return; // there is already an acquisition on command in the program, so the rest of the batch can run with the same device configuration
					}
				}
			}
		}

		internal bool[] PreflightHasAcqOn(PreflightEventArgs e)
		{
			// One flag per channel index 0 to 7; a flag is set when any AcqOn step is owned by
			// that channel's device.
			bool[] found = new bool[8];
			foreach (IProgramStep step in e.RunContext.ProgramSteps)
			{
				ICommandStep cmdStep = step as ICommandStep;
				if (cmdStep != null)
				{
					if (cmdStep.Command.Name == "AcqOn")
					{
						for (uint i = 0; i < found.GetLength(0); i++)
						{
							// Channels that are not present are skipped, and their flags stay
							// false.
							if (Driver.Channel(i) != null)
							{
								if (cmdStep.Command.Owner.Equals(Driver.Channel(i).Device))
									found[i] = true;
							}
						}
					}
				}
			}
			return found;
		}

		internal bool PreflightThreeDHasAcqOn(PreflightEventArgs e)
		{
			foreach (IProgramStep step in e.RunContext.ProgramSteps)
			{
				ICommandStep cmdStep = step as ICommandStep;
				if (cmdStep != null)
				{
					if (cmdStep.Command.Name == "AcqOn")
					{
						// ThreeDField is checked for null first, so a device without a 3D field
						// always gives false.
						if (Driver.ThreeDField() != null && cmdStep.Command.Owner.Equals(Driver.ThreeDField().Device))
							return true;
					}
				}
			}
			return false;
		}

		internal bool PreflightHasAnyAcqOn(PreflightEventArgs e)
		{
			bool[] anyTwoDAcqOn = PreflightHasAcqOn(e);
			bool threeDAcqOn = PreflightThreeDHasAcqOn(e);
			// True if the 3D field or any one of the eight channels has an AcqOn step.
			return threeDAcqOn || anyTwoDAcqOn[0] || anyTwoDAcqOn[1] || anyTwoDAcqOn[2] || anyTwoDAcqOn[3] || anyTwoDAcqOn[4] || anyTwoDAcqOn[5] || anyTwoDAcqOn[6] || anyTwoDAcqOn[7];
		}

		internal void On_PreflightToRun(PreflightEventArgs e)
		{
		}

		internal bool BatchPreflight_MayOverrideQualification(BatchPreflightEventArgs args)
		{
			// Every run context in the batch must allow the override: the emergency program, the
			// power-failure program when present, and each entry. A single refusal gives false.
			if (args.BatchPreflight.EmergencyProgramPreflight != null)
			{
				if (args.BatchPreflight.EmergencyProgramPreflight.RunContext.UserInfo.MayOverrideQualification == false)
				{
					return false;
				}
			}

			if (args.BatchPreflight.PowerFailureProgramPreflight != null)
			{
				if (args.BatchPreflight.PowerFailureProgramPreflight.RunContext.UserInfo.MayOverrideQualification == false)
				{
					return false;
				}
			}

			foreach (IBatchEntryPreflight entry in args.BatchPreflight.Entries)
			{
				if (entry.RunContext.UserInfo.MayOverrideQualification == false)
				{
					return false;
				}
			}

			// A batch with no entries and neither special program gives true.
			return true;
		}


		internal void On_BatchPreflightBegin(BatchPreflightEventArgs args)
		{
			// These two run before the lamp checks, and property tracking starts last, after all
			// of them.
			BatchPreflightBegin_Q(args);
			BatchPreflightBegin_S(args);

			// performance qualification: each lamp in its own call, but almost the same
			if (this.Driver.Cfg.IsUVLampConfigured())
			{
				this.BatchPreflightBegin_C_up(args, "UVLampOperationTime", this.m_prop_UVLampOperationTime, this.m_prop_UVLampOperationTimeWarning, this.m_prop_UVLampOperationTimeLimit, "UV lamp");
			}
			if (this.Driver.Cfg.IsVISLampConfigured())
			{
				this.BatchPreflightBegin_C_up(args, "VISLampOperationTime", this.m_prop_VISLampOperationTime, this.m_prop_VISLampOperationTimeWarning, this.m_prop_VISLampOperationTimeLimit, "VIS lamp");
			}

			// remembers the state of lamps, wavelength properties as they'll be changed during the preflight
			this.StartPropertyTracking();

			// Asks for the per-entry and per-sample callbacks that keep m_trackedProperties up to
			// date.
			args.BatchPreflight.UpdatesWanted = true;
		}

		internal void StartPropertyTracking()
		{
			// Replaces any earlier snapshot, so each batch preflight starts from the live device
			// values.
			m_trackedProperties = new TrackedProperties();

			m_trackedProperties.uvLampState = m_prop_UVLamp.Value;
			m_trackedProperties.visLampState = m_prop_VISLamp.Value;
			// Without a 3D field, the three 3D wavelengths stay null.
			if (m_driver.ThreeDField() != null)
			{
				m_trackedProperties.threeDMinWavelength = m_driver.ThreeDField().MinimumWavelength;
				m_trackedProperties.threeDMaxWavelength = m_driver.ThreeDField().MaximumWavelength;
				m_trackedProperties.threeDRefWavelength = m_driver.ThreeDField().ReferenceWavelength;
			}

			m_trackedProperties.twoDWavelength = new double?[8];
			m_trackedProperties.twoDRefWavelength = new double?[8];
			// The loop is fixed at 8 and matches the array sizes; channels that are absent leave
			// null entries.
			for (uint i = 0; i < 8; i++)
			{
				DAD3000_UvChannel ch = m_driver.Channel(i);
				if (ch != null)
				{
					m_trackedProperties.twoDWavelength[i] = ch.Wavelength;
					m_trackedProperties.twoDRefWavelength[i] = ch.ReferenceWavelength;
				}
			}
		}

		private void Device_OnBatchPreflightEmergencyProgram(BatchEntryPreflightEventArgs args)
		{
		}

		private void Device_OnBatchPreflightPowerFailureProgram(BatchEntryPreflightEventArgs args)
		{
		}

		// track the lamp states and wavelengths as they are at the end of the program
		private void Device_OnBatchPreflightStandAloneProgram(BatchEntryPreflightEventArgs args)
		{
			// Tracking only runs between On_BatchPreflightBegin and On_BatchPreflightEnd; outside
			// that window the snapshot is null and nothing is done.
			if (m_trackedProperties != null)
			{
				// The tracked value changes only when the program assigns a non-null value;
				// otherwise the earlier state carries over to the next entry.
				int? uvLamp = GetPropertyStateAtPgmEnd(args.BatchEntryPreflight.RunContext, this.m_prop_UVLamp);
				if (uvLamp.HasValue)
					m_trackedProperties.uvLampState = uvLamp.Value;

				int? visLamp = GetPropertyStateAtPgmEnd(args.BatchEntryPreflight.RunContext, this.m_prop_VISLamp);
				if (visLamp.HasValue)
					m_trackedProperties.visLampState = visLamp.Value;

				if (m_driver.ThreeDField() != null)
				{
					double? p3dMinWl = GetPropertyStateAtPgmEnd(args.BatchEntryPreflight.RunContext, m_driver.ThreeDField().Device.MinimumWavelengthProperty);
					if (p3dMinWl.HasValue)
						m_trackedProperties.threeDMinWavelength = p3dMinWl.Value;

					double? p3dMaxWl = GetPropertyStateAtPgmEnd(args.BatchEntryPreflight.RunContext, m_driver.ThreeDField().Device.MaximumWavelengthProperty);
					if (p3dMaxWl.HasValue)
						m_trackedProperties.threeDMaxWavelength = p3dMaxWl.Value;

					double? p3dRefWl = GetPropertyStateAtPgmEnd(args.BatchEntryPreflight.RunContext, m_driver.ThreeDField().Device.ReferenceWavelengthProperty);
					if (p3dRefWl.HasValue)
						m_trackedProperties.threeDRefWavelength = p3dRefWl.Value;
				}

				// if the batch method never got started, the channels are all null!
				for (uint i = 0; i < 8; i++)
				{
					DAD3000_UvChannel ch = m_driver.Channel(i);
					if (ch != null)
					{
						double? ch_wl = GetPropertyStateAtPgmEnd(args.BatchEntryPreflight.RunContext, ch.PropWavelength);
						if (ch_wl.HasValue)
							m_trackedProperties.twoDWavelength[i] = ch_wl.Value;

						double? ch_ref = GetPropertyStateAtPgmEnd(args.BatchEntryPreflight.RunContext, ch.PropReference);
						if (ch_ref.HasValue)
							m_trackedProperties.twoDRefWavelength[i] = ch_ref.Value;
					}
				}
			}
		}

		private void Device_OnBatchPreflightSample(SamplePreflightEventArgs args)
		{
			// These flags start false for each sample and are set as AcqOn steps are met in
			// program order, so each CheckLamps call only sees the acquisitions that come before
			// it.
			bool threeDAcqOn = false;
			bool[] twoDAcqOn = new bool[8];

			// check whether the program contains any AcqOn command
			IRunContext rc = args.SamplePreflight.RunContext;
			// Steps are walked in program order: an AcqOn checks the lamps against the state
			// tracked so far, and an assignment updates the state and then checks again.
			foreach (IProgramStep step in rc.ProgramSteps)
			{
				// check the AcqOn command itself
				ICommandStep cmdStep = step as ICommandStep;
				if (cmdStep != null)
				{
					if (m_driver.ThreeDField() != null && cmdStep.Command == m_driver.ThreeDField().Device.AcquisitionOnCommand)
					{
						threeDAcqOn = true;
						// The 3D flag is set before the check, so the check already includes this
						// acquisition.
						CheckLamps(rc, m_trackedProperties.uvLampState, m_trackedProperties.visLampState, m_trackedProperties.twoDWavelength, m_trackedProperties.twoDRefWavelength, twoDAcqOn, m_trackedProperties.threeDMinWavelength, m_trackedProperties.threeDMaxWavelength, m_trackedProperties.threeDRefWavelength, threeDAcqOn);
					}

					for (uint i = 0; i < 8; i++)
					{
						DAD3000_UvChannel ch = m_driver.Channel(i);
						if (ch == null) continue;
						// Each channel is compared separately, so several channels can be marked
						// by the same step.
						if (cmdStep != null && cmdStep.Command == ch.Device.AcquisitionOnCommand)
						{
							twoDAcqOn[i] = true;
							CheckLamps(rc, m_trackedProperties.uvLampState, m_trackedProperties.visLampState, m_trackedProperties.twoDWavelength, m_trackedProperties.twoDRefWavelength, twoDAcqOn, m_trackedProperties.threeDMinWavelength, m_trackedProperties.threeDMaxWavelength, m_trackedProperties.threeDRefWavelength, threeDAcqOn);
						}
					}
				}

				// check property assignment steps
				IPropertyAssignmentStep set = step as IPropertyAssignmentStep;

				// The tracked state is changed here and is not restored, so later samples in the
				// batch start from this sample's last assignment.
				if (set != null && set.Value.Property == m_prop_UVLamp)
				{
					IIntPropertyValue intVal = set.Value as IIntPropertyValue;
					if (intVal != null)
					{
						if (intVal.Value != null)
						{
							m_trackedProperties.uvLampState = intVal.Value.Value;
							CheckLamps(rc, m_trackedProperties.uvLampState, m_trackedProperties.visLampState, m_trackedProperties.twoDWavelength, m_trackedProperties.twoDRefWavelength, twoDAcqOn, m_trackedProperties.threeDMinWavelength, m_trackedProperties.threeDMaxWavelength, m_trackedProperties.threeDRefWavelength, threeDAcqOn);
						}
						else
						{
							// When an assignment has no concrete value, the state is left
							// unchanged and the check is reported as not possible.
							Device.AuditMessage(AuditLevel.Message, Resources.Cannot_perform_ready_check);
						}
					}
				}
				if (set != null && set.Value.Property == m_prop_VISLamp)
				{
					IIntPropertyValue intVal = set.Value as IIntPropertyValue;
					if (intVal != null)
					{
						if (intVal.Value != null)
						{
							m_trackedProperties.visLampState = intVal.Value.Value;
							CheckLamps(rc, m_trackedProperties.uvLampState, m_trackedProperties.visLampState, m_trackedProperties.twoDWavelength, m_trackedProperties.twoDRefWavelength, twoDAcqOn, m_trackedProperties.threeDMinWavelength, m_trackedProperties.threeDMaxWavelength, m_trackedProperties.threeDRefWavelength, threeDAcqOn);
						}
						else
						{
							Device.AuditMessage(AuditLevel.Message, Resources.Cannot_perform_ready_check);
						}
					}
				}
				// The three 3D wavelength blocks follow the lamp pattern and are only reachable
				// when a 3D field exists.
				if (set != null && m_driver.ThreeDField() != null && set.Value.Property == m_driver.ThreeDField().Device.MinimumWavelengthProperty)
				{
					IDoublePropertyValue dblVal = set.Value as IDoublePropertyValue;
					if (dblVal != null)
					{
						if (dblVal.Value != null)
						{
							m_trackedProperties.threeDMinWavelength = dblVal.Value.Value;
							CheckLamps(rc, m_trackedProperties.uvLampState, m_trackedProperties.visLampState, m_trackedProperties.twoDWavelength, m_trackedProperties.twoDRefWavelength, twoDAcqOn, m_trackedProperties.threeDMinWavelength, m_trackedProperties.threeDMaxWavelength, m_trackedProperties.threeDRefWavelength, threeDAcqOn);
						}
						else
						{
							Device.AuditMessage(AuditLevel.Message, Resources.Cannot_perform_ready_check);
						}
					}
				}
				if (set != null && m_driver.ThreeDField() != null && set.Value.Property == m_driver.ThreeDField().Device.MaximumWavelengthProperty)
				{
					IDoublePropertyValue dblVal = set.Value as IDoublePropertyValue;
					if (dblVal != null)
					{
						if (dblVal.Value != null)
						{
							m_trackedProperties.threeDMaxWavelength = dblVal.Value.Value;
							CheckLamps(rc, m_trackedProperties.uvLampState, m_trackedProperties.visLampState, m_trackedProperties.twoDWavelength, m_trackedProperties.twoDRefWavelength, twoDAcqOn, m_trackedProperties.threeDMinWavelength, m_trackedProperties.threeDMaxWavelength, m_trackedProperties.threeDRefWavelength, threeDAcqOn);
						}
						else
						{
							Device.AuditMessage(AuditLevel.Message, Resources.Cannot_perform_ready_check);
						}
					}
				}
				if (set != null && m_driver.ThreeDField() != null && set.Value.Property == m_driver.ThreeDField().Device.ReferenceWavelengthProperty)
				{
					IDoublePropertyValue dblVal = set.Value as IDoublePropertyValue;
					if (dblVal != null)
					{
						if (dblVal.Value != null)
						{
							m_trackedProperties.threeDRefWavelength = dblVal.Value.Value;
							CheckLamps(rc, m_trackedProperties.uvLampState, m_trackedProperties.visLampState, m_trackedProperties.twoDWavelength, m_trackedProperties.twoDRefWavelength, twoDAcqOn, m_trackedProperties.threeDMinWavelength, m_trackedProperties.threeDMaxWavelength, m_trackedProperties.threeDRefWavelength, threeDAcqOn);
						}
						else
						{
							Device.AuditMessage(AuditLevel.Message, Resources.Cannot_perform_ready_check);
						}
					}
				}
				// The channel wavelength and reference assignments update the slot for that
				// channel index only.
				for (uint i = 0; i < 8; i++)
				{
					DAD3000_UvChannel ch = m_driver.Channel(i);
					if (ch == null) continue;
					if (set != null && set.Value.Property == ch.PropWavelength)
					{
						IDoublePropertyValue dblVal = set.Value as IDoublePropertyValue;
						if (dblVal != null)
						{
							if (dblVal.Value != null)
							{
								m_trackedProperties.twoDWavelength[i] = dblVal.Value.Value;
								CheckLamps(rc, m_trackedProperties.uvLampState, m_trackedProperties.visLampState, m_trackedProperties.twoDWavelength, m_trackedProperties.twoDRefWavelength, twoDAcqOn, m_trackedProperties.threeDMinWavelength, m_trackedProperties.threeDMaxWavelength, m_trackedProperties.threeDRefWavelength, threeDAcqOn);
							}
							else
							{
								Device.AuditMessage(AuditLevel.Message, Resources.Cannot_perform_ready_check);
							}
						}
					}
					if (set != null && set.Value.Property == ch.PropReference)
					{
						IDoublePropertyValue dblVal = set.Value as IDoublePropertyValue;
						if (dblVal != null)
						{
							if (dblVal.Value != null)
							{
								m_trackedProperties.twoDRefWavelength[i] = dblVal.Value.Value;
								CheckLamps(rc, m_trackedProperties.uvLampState, m_trackedProperties.visLampState, m_trackedProperties.twoDWavelength, m_trackedProperties.twoDRefWavelength, twoDAcqOn, m_trackedProperties.threeDMinWavelength, m_trackedProperties.threeDMaxWavelength, m_trackedProperties.threeDRefWavelength, threeDAcqOn);
							}
							else
							{
								Device.AuditMessage(AuditLevel.Message, Resources.Cannot_perform_ready_check);
							}
						}
					}
				}
			}
		}

		// return the value which would be set if a program for this sample would run entirely... Over conditions not considered
		private int? GetPropertyStateAtPgmEnd(IRunContext rc, IIntProperty prop)
		{
			// The last matching assignment wins. For example, setting the property to 1 and later
			// to 0 returns 0. An assignment whose value is null resets the result to null, and a
			// program with no assignment returns null.
			int? state = null;
			foreach (IProgramStep step in rc.ProgramSteps)
			{
				IPropertyAssignmentStep pas = step as IPropertyAssignmentStep;
				if (pas != null)
				{
					if (pas.Value.Property == prop)
					{
						IIntPropertyValue iprop = pas.Value as IIntPropertyValue;
						if (iprop != null)
						{
							state = iprop.Value;
						}
					}
				}
			}

			return state;
		}

		// return the value which would be set if a program for this sample would run entirely... Over conditions not considered
		private double? GetPropertyStateAtPgmEnd(IRunContext rc, IDoubleProperty prop)
		{
			// Same last-assignment-wins scan as the int overload, but for double properties.
			double? state = null;
			foreach (IProgramStep step in rc.ProgramSteps)
			{
				IPropertyAssignmentStep pas = step as IPropertyAssignmentStep;
				if (pas != null)
				{
					if (pas.Value.Property == prop)
					{
						IDoublePropertyValue dprop = pas.Value as IDoublePropertyValue;
						if (dprop != null)
						{
							state = dprop.Value;
						}
					}
				}
			}

			return state;
		}

		private void On_BatchPreflightEnd(BatchPreflightEventArgs args)
		{
			// Clearing the snapshot makes the stand-alone program handler skip its updates until
			// the next batch preflight begins.
			m_trackedProperties = null;
		}

	}
}
