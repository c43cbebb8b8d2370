/*
 * Runs preflight checks for a detector before a batch or program starts, and reports problems only
 * through Device.AuditMessage at Message, Warning, Error or Abort level. The batch checks compare
 * day counts against the qualification and service intervals, and compare counters against their
 * warning and limit values. On_PreflightEnd runs only when the program acquires data. It first
 * checks device readiness from the lamp properties and the module status word. For pre-execution
 * checks it then replays the program steps in order to test the lamp state at each point where it
 * changes.
 */
using Mivotor.Torrerix.PredefinedEnums;
using Mivotor.Torrerix.Symbols;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Mivotor.DAD3000
{
	/// <summary>
	/// Implements some generic behaviors of the device, like device error reporting
	/// and preflight checking.
	/// </summary>
	internal partial class DAD3000_Main
	{
		/// <summary>
		/// Qualification check in whole days. Example with last = 100, interval = 30, grace = 5 and
		/// warning = 7, so the due day is 130: now = 136 is past 135 and expired; now = 133 is in
		/// the grace period with 135 - 133 = 2 days left; now = 125 is past 123 and warns that 5
		/// days remain. All comparisons are strict, so now = 130 gives no message yet.
		/// </summary>
		internal void BatchPreflightBegin_Q(BatchPreflightEventArgs args)
		{
			if (Driver.Is670OrLess) return;

			// Without a recorded qualification date there is nothing to measure against, so
			// nothing is reported.
			if (string.IsNullOrEmpty(m_prop_LastQualificationDate.Value)) return;

			int now = NowAsDays();
			int last = IsoAsDays(m_prop_LastQualificationDate.Value);

			// Formatted before the zero-interval exit, which makes this string computed even when
			// no check follows.
			string strDue = DaysAsString(last + m_prop_QualificationInterval.Value);

			if (m_prop_QualificationInterval.Value == 0)
			{
				return;  // no interval means no test is performed
			}

			// Past the interval plus the grace period. The override check decides only the level:
			// a Warning with the privilege text, or an Error.
			if (now > last + m_prop_QualificationInterval.Value + m_prop_QualificationGracePeriod.Value)
			{
				// Expired
				if (BatchPreflight_MayOverrideQualification(args))
				{
					String msg = string.Format(CultureInfo.CurrentCulture,
						Properties.Resources.predperf_qual_interval_expired_privilege,
						strDue);
					Device.AuditMessage(AuditLevel.Warning, msg);
				}
				else
				{
					String msg = string.Format(CultureInfo.CurrentCulture,
						Properties.Resources.predperf_qual_interval_expired,
						strDue);
					Device.AuditMessage(AuditLevel.Error, msg);
				}
			}
			else if (now > last + m_prop_QualificationInterval.Value)
			{
				// In grace period -- days before failure
				String msg = string.Format(CultureInfo.CurrentCulture,
					Properties.Resources.predperf_qual_interval_grace,
					strDue,
					(last + m_prop_QualificationInterval.Value + m_prop_QualificationGracePeriod.Value) - now);
				Device.AuditMessage(AuditLevel.Warning, msg);
			}
			else if (now > last + m_prop_QualificationInterval.Value - m_prop_QualificationWarningPeriod.Value)
			{
				// In warning period -- days before failure
				String msg = string.Format(CultureInfo.CurrentCulture,
					Properties.Resources.predperf_qual_interval_warn,
					(last + m_prop_QualificationInterval.Value) - now,
					strDue);
				Device.AuditMessage(AuditLevel.Warning, msg);
			}
		}

		/// <summary>
		/// Service check on the same day arithmetic as the qualification check, but with no grace
		/// period. Even an expired interval is reported only as a Warning, never as an Error.
		/// </summary>
		internal void BatchPreflightBegin_S(BatchPreflightEventArgs args)
		{
			if (Driver.Is670OrLess) return;

			if (string.IsNullOrEmpty(m_prop_LastServiceDate.Value)) return;

			int now = NowAsDays();
			int last = IsoAsDays(m_prop_LastServiceDate.Value);

			string strDue = DaysAsString(last + m_prop_ServiceInterval.Value);

			if (m_prop_ServiceInterval.Value == 0)
			{
				return;  // no interval means no test is performed
			}

			if (now > last + m_prop_ServiceInterval.Value)
			{
				// Expired
				String msg = string.Format(CultureInfo.CurrentCulture,
					DAD3000.Properties.Resources.predperf_service_interval_expired,
					strDue);
				Device.AuditMessage(AuditLevel.Warning, msg);
			}
			else if (now > last + m_prop_ServiceInterval.Value - m_prop_ServiceWarningPeriod.Value)
			{
				// In warning period
				String msg = string.Format(CultureInfo.CurrentCulture,
					DAD3000.Properties.Resources.predperf_service_interval_warn,
					(last + m_prop_ServiceInterval.Value) - now,
					strDue);
				Device.AuditMessage(AuditLevel.Warning, msg);
			}
		}

		/// <summary>
		/// Checks a counter that rises with use against its warning and limit values. Those values
		/// may be double or int properties; an int value is widened to double. Any property that is
		/// neither leaves its value null.
		/// </summary>
		internal void BatchPreflightBegin_C_up(
			BatchPreflightEventArgs args,
			string name, IDoubleProperty propActual,
			IProperty propWarning, IProperty propLimit,
			string part)
		{
			if (Driver.Is670OrLess) return;

			double? actual = null;
			if (propActual != null)
				actual = propActual.Value;
			double? warn = null;
			if (propWarning is IDoubleProperty)
				warn = ((IDoubleProperty)propWarning).Value;
			if (propWarning is IIntProperty)
				warn = ((IIntProperty)propWarning).Value;
			double? limit = null;
			if (propLimit is IDoubleProperty)
				limit = ((IDoubleProperty)propLimit).Value;
			if (propLimit is IIntProperty)
				limit = ((IIntProperty)propLimit).Value;

			// Nullable comparisons decide the cases here. A null limit makes "limit == 0" false,
			// so the first operand passes, but "actual > limit" is false with null, so nothing is
			// reported. The same holds when actual is null. A limit of 0 turns both checks off.
			if (!(limit == 0) && (actual > limit))
			{
				String msg = string.Format(CultureInfo.CurrentCulture,
					Properties.Resources.predperf_counter_limit,
					name, actual, limit, part);
				Device.AuditMessage(AuditLevel.Warning, msg);
				// Returns after the limit message, so a counter over both thresholds gets only the
				// Warning and not the weaker Message.
				return;
			}
			// The warning threshold applies only while a nonzero limit is also set. Example: warn
			// 800, limit 1000, actual 900 produces the Message; actual 1100 had already returned
			// above.
			if (!(warn == 0) && !(limit == 0) && (actual > warn))
			{
				String msg = string.Format(CultureInfo.CurrentCulture,
					Properties.Resources.predperf_counter_warn,
					name, actual, limit, part);
				Device.AuditMessage(AuditLevel.Message, msg);
			}
		}

		/// <summary>
		/// Mirror of the rising check for a counter that falls: it reports when the actual value is
		/// below the limit or the warning value, with the same null and zero rules and the same
		/// early return.
		/// </summary>
		internal void BatchPreflightBegin_C_dn(
			BatchPreflightEventArgs args,
			string name, IDoubleProperty propActual,
			IProperty propWarning, IProperty propLimit,
			string part)
		{
			if (Driver.Is670OrLess) return;

			double? actual = null;
			if (propActual != null)
				actual = propActual.Value;
			// An actual value of exactly -1 skips the check entirely.
			if (actual == -1) return;

			double? warn = null;
			if (propWarning is IDoubleProperty)
				warn = ((IDoubleProperty)propWarning).Value;
			if (propWarning is IIntProperty)
				warn = ((IIntProperty)propWarning).Value;
			double? limit = null;
			if (propLimit is IDoubleProperty)
				limit = ((IDoubleProperty)propLimit).Value;
			if (propLimit is IIntProperty)
				limit = ((IIntProperty)propLimit).Value;
			if (!(limit == 0) && (actual < limit))
			{
				String msg = string.Format(CultureInfo.CurrentCulture,
					Properties.Resources.predperf_counter_dn_limit,
					name, actual, limit, part);
				Device.AuditMessage(AuditLevel.Warning, msg);
				return;
			}
			if (!(warn == 0) && !(limit == 0) && (actual < warn))
			{
				String msg = string.Format(CultureInfo.CurrentCulture,
					Properties.Resources.predperf_counter_dn_warn,
					name, actual, limit, part);
				Device.AuditMessage(AuditLevel.Message, msg);
			}
		}

		/// <summary>Does error checking and lamp state evaluation for any Preflight test except DriverStart.</summary>
		internal void On_PreflightEnd(PreflightEventArgs e)
		{
			// Nothing is checked for programs without data acquisition; lamp sequencing is checked
			// only for pre-execution checks.
			if (PreflightHasAnyAcqOn(e))
			{
				CheckDeviceReady(e);
				if (e.RunContext.IsPreExecCheck)
				{
					CheckLampState(e);
				}
				PreflightCheckFilterEffective(e.RunContext);
				PreflightCheckWavelengthRange(e.RunContext);
			}
		}

		/// <summary>Returns true if the program contains one of the self tests.</summary>
		static private bool IsDiagnosticPGM(PreflightEventArgs e)
		{
			// Only command steps count; a step is treated as a self test when its command name
			// ends with "_StartTest".
			foreach (IProgramStep step in e.RunContext.ProgramSteps)
			{
				ICommandStep command = step as ICommandStep;
				if (command != null && command.Command.Name.EndsWith("_StartTest"))
					return true;
			}
			return false;
		}

		/// <summary>Performs ready checks on the device which can detect lamps which fail to ignite or other conditions which may prevent data collection.</summary>
		private void CheckDeviceReady(PreflightEventArgs e)
		{
			// If edited during a selftest, skip remaining tests.
			if (IsDiagnosticPGM(e)) return;

			// Lamp property value -2 is reported as an ignition failure with Error level.
			if (e.RunContext.IsReadyCheck)
			{
				if (m_prop_UVLamp.Value == -2)
					Device.AuditMessage(AuditLevel.Error, Properties.Resources.UV_Lamp_ignition_failed);
				if (m_prop_VISLamp.Value == -2)
					Device.AuditMessage(AuditLevel.Error, Properties.Resources.VIS_Lamp_ignition_failed);

				// Check the module status

				if (m_statusBits != null)
				{
					// Each status bit that is clear raises the message named beside it. Most are
					// Abort level, while the last four are Warnings. The lamp-on bit is checked
					// only for pre-execution checks.
					if ((m_statusBits.Value & 0x01) == 0)
						Device.AuditMessage(AuditLevel.Abort, Properties.Resources.FPGA_configuration_error);
					if ((m_statusBits.Value & 0x02) == 0)
						Device.AuditMessage(AuditLevel.Abort, Properties.Resources.UV_lamp_ignition_failure);
					if ((m_statusBits.Value & 0x04) == 0)
						Device.AuditMessage(AuditLevel.Abort, Properties.Resources.VIS_lamp_ignition_failure);
					if ((m_statusBits.Value & 0x08) == 0)
						Device.AuditMessage(AuditLevel.Abort, Properties.Resources.ADC_operation_failure);

					if ((m_statusBits.Value & MODULE_INTENSITY_STATUS) == 0)
						Device.AuditMessage(AuditLevel.Abort, Properties.Resources.Intensity_suspicious);
					if ((m_statusBits.Value & MODULE_FAN_STATUS) == 0)
						Device.AuditMessage(AuditLevel.Abort, Properties.Resources.Fan_failure);
					if ((m_statusBits.Value & MODULE_LEAK_STATUS) == 0)
						Device.AuditMessage(AuditLevel.Abort, Properties.Resources.Leak_detected);
					if ((m_statusBits.Value & MODULE_TSENSOR_STATUS) == 0)
						Device.AuditMessage(AuditLevel.Abort, Properties.Resources.Brimerel_sensor);
					if ((m_statusBits.Value & MODULE_OVERTEMPERATURE_STATUS) == 0)
						Device.AuditMessage(AuditLevel.Abort, Properties.Resources.Over_Temperature);
					if ((m_statusBits.Value & MODULE_BANDWIDTH) == 0)
						Device.AuditMessage(AuditLevel.Abort, Properties.Resources.Band_Width);
					if ((m_statusBits.Value & MODULE_ONEWIRE_SHORTED_STATUS) == 0)
						Device.AuditMessage(AuditLevel.Abort, Properties.Resources.Onewire_Shorted);
					if ((m_statusBits.Value & MODULE_ONEWIRE_SHUTTER_STATUS) == 0)
						Device.AuditMessage(AuditLevel.Abort, Properties.Resources.Slit_Unchanged);
					if ((m_statusBits.Value & MODULE_ONEWIRE_STATUS) == 0)
						Device.AuditMessage(AuditLevel.Warning, Properties.Resources.Onewire_bus_operation_failure);
					if (e.RunContext.IsPreExecCheck && (m_statusBits.Value & MODULE_LAMP_ON_STATUS) == 0)
						Device.AuditMessage(AuditLevel.Warning, Properties.Resources.No_lamp_on);
					if ((m_statusBits.Value & MODULE_DARKCURRENT_STATUS) == 0)
						Device.AuditMessage(AuditLevel.Warning, Properties.Resources.Dark_Current);
					if ((m_statusBits.Value & MODULE_LEAK_WARNING_STATUS) == 0)
						Device.AuditMessage(AuditLevel.Warning, Properties.Resources.Leak_Warning);
				}
			}
		}

		/// <summary>Performs lamp checks on the device based on the AcqOn/AcqOff states of each signal and the wavelength settings used.</summary>
		private void CheckLampState(PreflightEventArgs e)
		{
			// Holds the simulated device state as the program runs. The arrays are indexed by
			// channel id and have room for channels 0 to 7. Values stay null unless a ready check
			// or a program assignment supplies them.
			int? UVBefore = null;
			int? VISBefore = null;
			double?[] signalWavelengthsBefore = new double?[8];
			double?[] signalReferencesBefore = new double?[8];
			bool[] signalAcqOn = new bool[8];
			double? _3DMin = null;
			double? _3DMax = null;
			double? _3DRef = null;
			bool _3DAcqOn = false;

			// Will need to track new properties since they haven't yet been applied.
			if (e.RunContext.IsReadyCheck)
			{
				// In a ready check, the tracker supplies the values the properties will have
				// before the program runs, rather than their current values.
				var tracker = new PreflightTracker(e.RunContext);
				UVBefore = tracker.PreconditionValue(m_prop_UVLamp);
				VISBefore = tracker.PreconditionValue(m_prop_VISLamp);
				uint ch_id = 0;
				// The array is used only to count eight slots; ch_id is the index and ele is not
				// read. Absent channels keep null entries.
				foreach (var ele in signalWavelengthsBefore)
				{
					if (Driver.Channel(ch_id) != null)
					{
						signalWavelengthsBefore[ch_id] = tracker.PreconditionValue(Driver.Channel(ch_id).PropWavelength);
						signalReferencesBefore[ch_id] = tracker.PreconditionValue(Driver.Channel(ch_id).PropReference);
					}
					ch_id++;
				}
			}

			if (IsDiagnosticPGM(e)) return; // skip ready check on self test method change

			// Steps are walked in program order. After every change to acquisition state,
			// wavelength, reference, lamp or 3D setting, CheckLamps is called with the state
			// reached so far. This tests each intermediate configuration, not just the final one.
			foreach (IProgramStep step in e.RunContext.ProgramSteps)
			{
				var command = step as ICommandStep;
				if (command != null && command.Command.Name == "AcqOn")
				{
					// An AcqOn command owned by a channel's device marks that channel as
					// acquiring. Each channel id is compared with the command owner.
					for (uint chId = 0; chId < signalAcqOn.GetLength(0); chId++)
					{
						if (Driver.Channel(chId) != null && command.Command.Owner.Equals(Driver.Channel(chId).Device))
						{
							signalAcqOn[chId] = true;
						}
					}
					if (Driver.ThreeDField() != null && command.Command.Owner.Equals(Driver.ThreeDField().Device))
					{
						_3DAcqOn = true;
					}
					CheckLamps(e.RunContext, UVBefore, VISBefore, signalWavelengthsBefore, signalReferencesBefore, signalAcqOn,
								_3DMin, _3DMax, _3DRef, _3DAcqOn);
				}
				// AcqOff clears the same flags, so a later lamp or wavelength change is judged
				// only against channels still acquiring.
				if (command != null && command.Command.Name == "AcqOff")
				{
					for (uint ch_Id = 0; ch_Id < signalAcqOn.GetLength(0); ch_Id++)
					{
						if (Driver.Channel(ch_Id) != null && command.Command.Owner.Equals(Driver.Channel(ch_Id).Device))
						{
							signalAcqOn[ch_Id] = false;
						}
					}
					if (Driver.ThreeDField() != null && command.Command.Owner.Equals(Driver.ThreeDField().Device))
					{
						_3DAcqOn = false;
					}
					CheckLamps(e.RunContext, UVBefore, VISBefore, signalWavelengthsBefore, signalReferencesBefore, signalAcqOn,
								_3DMin, _3DMax, _3DRef, _3DAcqOn);
				}
				var assignment = step as IPropertyAssignmentStep;

				// track signal wavelengths during the run
				uint channelId = 0;
				// Writing into this array during the loop is allowed because array enumerators do
				// not check for modification. channelId follows the position of each entry.
				var swla = (IEnumerable)signalWavelengthsBefore;

				foreach (double? swl in swla)
				{
					if (assignment != null &&
						(Driver.Channel(channelId) != null) &&
						((object)assignment.Property == Driver.Channel(channelId).PropWavelength))
					{
						IPropertyValue val = assignment.Value;
						IDoublePropertyValue dpv = val as IDoublePropertyValue;
						// A wavelength assigned without a value makes the later state unknown, so
						// the check warns once and stops for the whole program instead of
						// continuing on a guess.
						if (!dpv.Value.HasValue)
						{
							Device.AuditMessage(AuditLevel.Warning, Properties.Resources.Cannot_perform_ready_check);
							return;
						}
						signalWavelengthsBefore[channelId] = dpv.Value;
						CheckLamps(e.RunContext, UVBefore, VISBefore, signalWavelengthsBefore, signalReferencesBefore, signalAcqOn,
								_3DMin, _3DMax, _3DRef, _3DAcqOn);
					}
					channelId++;
				} // foreach wavelength

				// track signal references during the run
				channelId = 0;
				var swla2 = (IEnumerable)signalReferencesBefore;

				// Same tracking as for wavelengths, for each channel's reference wavelength, with
				// the same stop when no value is given.
				foreach (double? swr in swla2)
				{
					if (assignment != null &&
						(Driver.Channel(channelId) != null) &&
						((object)assignment.Property == Driver.Channel(channelId).PropReference))
					{
						IPropertyValue val = assignment.Value;
						IDoublePropertyValue dpv = val as IDoublePropertyValue;
						if (!dpv.Value.HasValue)
						{
							Device.AuditMessage(AuditLevel.Warning, Properties.Resources.Cannot_perform_ready_check);
							return;
						}
						signalReferencesBefore[channelId] = dpv.Value;
						CheckLamps(e.RunContext, UVBefore, VISBefore, signalWavelengthsBefore, signalReferencesBefore, signalAcqOn,
								_3DMin, _3DMax, _3DRef, _3DAcqOn);
					}
					channelId++;
				} // foreach reference

				// track lamp status during the run
				if (assignment != null && (object)assignment.Property == m_prop_UVLamp)
				{
					IPropertyValue uv = assignment.Value;
					IIntPropertyValue ipv = uv as IIntPropertyValue;
					UVBefore = ipv.Value;
					CheckLamps(e.RunContext, UVBefore, VISBefore, signalWavelengthsBefore, signalReferencesBefore, signalAcqOn,
								_3DMin, _3DMax, _3DRef, _3DAcqOn);
				}
				// track lamp status during the run
				if (assignment != null && (object)assignment.Property == m_prop_VISLamp)
				{
					IPropertyValue vis = assignment.Value;
					IIntPropertyValue ipv = vis as IIntPropertyValue;
					VISBefore = ipv.Value;
					CheckLamps(e.RunContext, UVBefore, VISBefore, signalWavelengthsBefore, signalReferencesBefore, signalAcqOn,
								_3DMin, _3DMax, _3DRef, _3DAcqOn);
				}
				// track 3D Min/Max during the run
				if (assignment != null && Driver.ThreeDField() != null && (object)assignment.Property == Driver.ThreeDField().Device.MinimumWavelengthProperty)
				{
					IPropertyValue _3dmin = assignment.Value;
					IDoublePropertyValue dpv_min = _3dmin as IDoublePropertyValue;
					_3DMin = dpv_min.Value;
					CheckLamps(e.RunContext, UVBefore, VISBefore, signalWavelengthsBefore, signalReferencesBefore, signalAcqOn,
								_3DMin, _3DMax, _3DRef, _3DAcqOn);
				}
				if (assignment != null && Driver.ThreeDField() != null && (object)assignment.Property == Driver.ThreeDField().Device.MaximumWavelengthProperty)
				{
					IPropertyValue _3dmax = assignment.Value;
					IDoublePropertyValue dpv_max = _3dmax as IDoublePropertyValue;
					_3DMax = dpv_max.Value;
					CheckLamps(e.RunContext, UVBefore, VISBefore, signalWavelengthsBefore, signalReferencesBefore, signalAcqOn,
								_3DMin, _3DMax, _3DRef, _3DAcqOn);
				}
				// track 3D Reference during the run
				if (assignment != null && Driver.ThreeDField() != null && (object)assignment.Property == Driver.ThreeDField().Device.ReferenceWavelengthProperty)
				{
					IPropertyValue _3dref = assignment.Value;
					IDoublePropertyValue dpv_ref = _3dref as IDoublePropertyValue;
					_3DRef = dpv_ref.Value;
					CheckLamps(e.RunContext, UVBefore, VISBefore, signalWavelengthsBefore, signalReferencesBefore, signalAcqOn,
								_3DMin, _3DMax, _3DRef, _3DAcqOn);
				}
			} // foreach program step
		}
	} // end class DAD3000_Main
} // end namespace Mivotor.DAD3000
