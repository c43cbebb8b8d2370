/*
 * Checks a planned run's detector wavelengths against the UV and VIS lamp states, converts dotted
 * version strings to comparable integers, and works out the ready flag and not-ready causes from
 * in-progress flags and module status bits. Commands are not sent directly. TaskSend tags each
 * command with a rolling hex counter and enqueues a small task object, and ProcessSendQueue later
 * drains that queue into Driver.Comm while the device is up. CheckLamps keeps its shown-once
 * warning flags in the run context's CustomData, so each lamp warning is audited at most once for
 * the life of that context.
 */
using System;
using System.Text;
using Mivotor.Torrerix.Symbols;
using Mivotor.DAD3000.Properties;
using Enabled = Mivotor.Torrerix.Symbols.Enabled;

namespace Mivotor.DAD3000
{
    partial class DAD3000_Main
    {
        /// <summary>
        /// Lamp states are compared with 1 (on), and a null lamp state counts as unknown and never
        /// triggers a lamp warning. currentWvls and currentRefWvls are indexed by position in
        /// currentWvlsEnabled, so both must be at least as long as it.
        /// </summary>
        private void CheckLamps(IRunContext rc, int? currentUvLamp, int? currentVisLamp, double?[] currentWvls, double?[] currentRefWvls, bool[] currentWvlsEnabled,
            double? currentMinWavelength, double? currentMaxWavelength, double? currentRefWavelength, bool bThreeDEnabled)
        {
            // In a ready check, a missing lamp state is audited as a message, but the wavelength
            // check still goes on.
            if ((currentUvLamp == null) && (rc.IsReadyCheck))
            {
                Device.AuditMessage(AuditLevel.Message, Resources.Cannot_perform_ready_check);
            }
            if ((currentVisLamp == null) && (rc.IsReadyCheck))
            {
                Device.AuditMessage(AuditLevel.Message, Resources.Cannot_perform_ready_check);
            }

            // Counts the enabled single-wavelength channels, plus one for the 3D range; with
            // nothing enabled there is no wavelength to judge, so the method returns before
            // touching the run context.
            uint nofChannels = 0;
            foreach (bool bEnabled in currentWvlsEnabled)
            {
                if (bEnabled)
                    nofChannels++;
            }
            if (bThreeDEnabled)
                nofChannels++;
            if(nofChannels<1)
                return;

            // create a context to memorize which error messages were already displayed
            if (rc.CustomData == null)
                rc.CustomData = new RunContextVariables();
            // This object is reused on every later call with the same run context, which is what
            // makes the warnings below appear only once per run.
            RunContextVariables runContextVars = rc.CustomData as RunContextVariables;

            // store minimum and maximum wavelength values
            double minWavelength = MAX_WAVELENGTH;
            // The bounds are seeded inverted, min from MAX_WAVELENGTH and max from MIN_WAVELENGTH,
            // so the first real value replaces each one.
            double maxWavelength = MIN_WAVELENGTH;
            uint index = 0;
            foreach (bool bEnabled in currentWvlsEnabled)
            {
                if (bEnabled)
                {
                    double? currWvl = currentWvls[index];
                    if (currWvl != null)
                        minWavelength = Math.Min(minWavelength, currWvl.Value);
                    if (currWvl != null)
                        maxWavelength = Math.Max(maxWavelength, currWvl.Value);

                    // A reference wavelength counts only when it is positive; zero or a negative
                    // value means no reference and is ignored.
                    double? currRefWvl = currentRefWvls[index];
                    if ((currRefWvl != null) && (currRefWvl.Value > 0))
                        minWavelength = Math.Min(minWavelength, currRefWvl.Value);
                    if ((currRefWvl != null) && (currRefWvl.Value > 0))
                        maxWavelength = Math.Max(maxWavelength, currRefWvl.Value);
                }
                index++;
            }
            // The 3D range adds its start, its end and its positive reference wavelength to the
            // bounds.
            if (bThreeDEnabled)
            {
                double? currWvl = currentMinWavelength;
                if (currWvl != null)
                    minWavelength = Math.Min(minWavelength, currWvl.Value);
                currWvl = currentMaxWavelength;
                if (currWvl != null)
                    maxWavelength = Math.Max(maxWavelength, currWvl.Value);

                double? currRefWvl = currentRefWavelength;
                if ((currRefWvl != null) && (currRefWvl.Value > 0))
                    minWavelength = Math.Min(minWavelength, currRefWvl.Value);
                if ((currRefWvl != null) && (currRefWvl.Value > 0))
                    maxWavelength = Math.Max(maxWavelength, currRefWvl.Value);
            }
            
            // The 345 and 670 bounds pick the case: all below 345 needs UV, all above 670 needs
            // VIS, all within 345 to 670 accepts either lamp, a span reaching past one bound needs
            // that lamp and at least one lamp on, and a span past both bounds needs both. Example:
            // channels at 254 and 360 with no reference give min 254 and max 360, which selects
            // the case that warns when UV is off.
            if (maxWavelength < 345)
            {
                if ((currentUvLamp != null) && (currentUvLamp.Value != 1)) // If UV lamp isn't on...
                {
                    if (!runContextVars.m_errUV_lamp_should_be_on_shown)
                        Device.AuditMessage(AuditLevel.Warning, Resources.UV_lamp_should_be_on);
                    // Setting the flag after the first warning suppresses the same warning for the
                    // rest of this run context.
                    runContextVars.m_errUV_lamp_should_be_on_shown = true;
                    return;
                }
            }
            else if (minWavelength > 670)
            {
                if ((currentVisLamp != null) && (currentVisLamp.Value != 1)) // If VIS lamp isn't on...
                {
                    if (!runContextVars.m_errVIS_lamp_should_be_on_shown)
                        Device.AuditMessage(AuditLevel.Warning, Resources.VIS_lamp_should_be_on);
                    runContextVars.m_errVIS_lamp_should_be_on_shown = true;
                    return;
                }
            }
            else if ((minWavelength >= 345) && (maxWavelength <= 670))
            {
                if ((currentUvLamp != null) && (currentUvLamp.Value != 1) && (currentVisLamp != null) && (currentVisLamp.Value != 1)) // If neither of the lamps is on...
                {
                    if (!runContextVars.m_errAny_lamp_should_be_on_shown)
                        Device.AuditMessage(AuditLevel.Warning, Resources.Any_lamp_should_be_on);
                    runContextVars.m_errAny_lamp_should_be_on_shown = true;
                    return;
                }
            }
            else if ((minWavelength >= 345) && (maxWavelength > 670))
            {
                // Range starts at or above 345 but ends past 670: VIS is needed, and if both lamps
                // are off the any-lamp warning is audited as well.
                if ((currentVisLamp != null) && (currentVisLamp.Value != 1)) // If VIS lamp isn't on...
                {
                    if (!runContextVars.m_errVIS_lamp_should_be_on_shown)
                        Device.AuditMessage(AuditLevel.Warning, Resources.VIS_lamp_should_be_on);
                    runContextVars.m_errVIS_lamp_should_be_on_shown = true;
                }
                if ((currentUvLamp != null) && (currentUvLamp.Value != 1) && (currentVisLamp != null) && (currentVisLamp.Value != 1)) // If neither of the lamps is on...
                {
                    if (!runContextVars.m_errAny_lamp_should_be_on_shown)
                        Device.AuditMessage(AuditLevel.Warning, Resources.Any_lamp_should_be_on);
                    runContextVars.m_errAny_lamp_should_be_on_shown = true;
                    return;
                }
            }
            else if ((minWavelength < 345) && (maxWavelength <= 670))
            {
                // Range starts below 345 and ends at or below 670: UV is needed, and if both lamps
                // are off the any-lamp warning is audited as well.
                if ((currentUvLamp != null) && (currentUvLamp.Value != 1)) // If UV lamp isn't on...
                {
                    if (!runContextVars.m_errUV_lamp_should_be_on_shown)
                        Device.AuditMessage(AuditLevel.Warning, Resources.UV_lamp_should_be_on);
                    runContextVars.m_errUV_lamp_should_be_on_shown = true;
                }
                if ((currentUvLamp != null) && (currentUvLamp.Value != 1) && (currentVisLamp != null) && (currentVisLamp.Value != 1)) // If neither of the lamps is on...
                {
                    if (!runContextVars.m_errAny_lamp_should_be_on_shown)
                        Device.AuditMessage(AuditLevel.Warning, Resources.Any_lamp_should_be_on);
                    runContextVars.m_errAny_lamp_should_be_on_shown = true;
                    return;
                }
            }
            else
            {
                // Remaining case, min below 345 and max above 670: if either lamp is off, the
                // both-lamps warning is raised.
                if ((currentUvLamp != null) && (currentUvLamp.Value != 1) || (currentVisLamp != null) && (currentVisLamp.Value != 1)) // If either lamp isn't on...
                {
                    if (!runContextVars.m_errBoth_lamps_should_be_on_shown)
                        Device.AuditMessage(AuditLevel.Warning, Resources.Both_lamps_should_be_on);
                    runContextVars.m_errBoth_lamps_should_be_on_shown = true;
                }
            }
        }

        /// <summary>
        /// Packs up to four dot-separated numeric fields into one decimal integer, two digits per
        /// field, so versions compare as plain integers; characters that are neither digits nor
        /// dots are skipped. Example "1.2.3": the two dots fold in 1 and then 102, the end folds in
        /// 10203, and padding to four fields multiplies once more, giving 1020300.
        /// </summary>
        internal static int VersionStrToInt(String value)
        {
            int multi = 0;
            int major = 0;
            int level = 0;

            do
            {
                if (String.IsNullOrEmpty(value))
                {
                    major = major * 100 + multi;

                    while (++level < 4)
                    {
                        major *= 100;
                    }

                    return major;
                }

                char ch = value[0];

                if (Char.IsDigit(ch))
                {
                    multi = multi * 10 + (ch - '0');
                }
                else if (ch == '.')
                {
                    major = major * 100 + multi;
                    multi = 0;
                    level++;
                }

                // Removes one character per pass; the loop ends only through the return at the end
                // of the string.
                value = value.Remove(0, 1);
            } while (true);
        }


        /// <summary>
        /// Queue item for a command without an argument; its ID already carries the counter prefix
        /// added by TaskSend.
        /// </summary>
        private class SendTask_S
        {
            private string m_id;

            public SendTask_S(string id)
            {
                m_id = id;
            }

            public string ID
            {
                get { return m_id; }
            }
        }

        /// <summary>
        /// Queue item for a command with an int argument, sent through the two-argument
        /// Driver.Comm.Send overload.
        /// </summary>
        private class SendTask_SI
        {
            private string m_id;
            private int m_value;

            public SendTask_SI(string id, int value)
            {
                m_id = id;
                m_value = value;
            }

            public string ID
            {
                get { return m_id; }
            }

            public int Value
            {
                get { return m_value; }
            }
        }

        /// <summary>
        /// Queue item for a command with a string argument.
        /// </summary>
        private class SendTask_SS
        {
            private string m_id;
            private string m_value;

            public SendTask_SS(string id, String value)
            {
                m_id = id;
                m_value = value;
            }

            public string ID
            {
                get { return m_id; }
            }

            public string Value
            {
                get { return m_value; }
            }
        }

        /// <summary>
        /// Dequeues tasks in order and passes each one to the matching Driver.Comm.Send overload,
        /// while items of any other type are dequeued and dropped. It stops as soon as
        /// m_isUpAndRunning is false and leaves the remaining tasks queued for a later call.
        /// </summary>
        internal void ProcessSendQueue()
        {
            while (m_isUpAndRunning && m_SendQueue != null && m_SendQueue.Count > 0)
            {
                object item = m_SendQueue.Dequeue();

                if (item is SendTask_S)
                {
                    Driver.Comm.Send((item as SendTask_S).ID);
                }

                if (item is SendTask_SI)
                {
                    Driver.Comm.Send((item as SendTask_SI).ID, (item as SendTask_SI).Value);
                }

                if (item is SendTask_SS)
                {
                    Driver.Comm.Send((item as SendTask_SS).ID, (item as SendTask_SS).Value);
                }
            }
        }

        /// <summary>
        /// Adds a not-ready cause for each operation in progress and for each module status bit
        /// that is clear, then publishes the cause text and the ready flag. In-progress flags force
        /// not-ready directly, while status bits affect readiness only through the all-ones test
        /// below.
        /// </summary>
        internal void CalculateReady()
        {
            StringBuilder notReadyCauses = new StringBuilder();
            bool ready = true;

            if (m_prop_Standby.Value == (int) Switch.On)
            {
                notReadyCauses.Append(Resources.nrc0);
                ready = false;
            }

            if (m_ADCTestInProgress)
            {
                notReadyCauses.Append(Resources.nrc20);
                ready = false;
            }

            if (m_AutoZeroInProgress)
            {
                notReadyCauses.Append(Resources.nrc1);
                ready = false;
            }

            if (m_FanLampInitInProgress)
            {
                notReadyCauses.Append(Resources.nrc29);
                ready = false;
            }

            if (m_WavelengthCalibrationInProgress)
            {
                notReadyCauses.Append(Resources.nrc5);
                ready = false;
            }

            if (m_WavelengthValidationInProgress)
            {
                notReadyCauses.Append(Resources.nrc7);
                ready = false;
            }

            if (m_SetUVLampInProgress)
            {
                notReadyCauses.Append(Resources.nrc1c);
                ready = false;
            }
            if (m_SetVISLampInProgress)
            {
                notReadyCauses.Append(Resources.nrc1d);
                ready = false;
            }

            if (m_DarkCurrentDeterminationInProgress)
            {
                notReadyCauses.Append(Resources.nrca);
                ready = false;
            }

            if (m_ScanInProgress)
            {
                notReadyCauses.Append(Resources.nrcb);
                ready = false;
            }

            if (m_ResetInProgress)
            {
                notReadyCauses.Append(Resources.nrc1e);
                ready = false;
            }

            if (m_ReplaceBrimerelSensorPrepareInProgress)
            {
                notReadyCauses.Append(Resources.nrc2a);
                ready = false;
            }

            if (m_OneWireCompareChainInProgress)
            {
                notReadyCauses.Append(Resources.nrc2b);
                ready = false;
            }

            if (m_OneWireSetInProgress)
            {
                notReadyCauses.Append(Resources.nrc2c);
                ready = false;
            }

            if (m_SlitWidthInProgress)
            {
                notReadyCauses.Append(Resources.nrc2d);
                ready = false;
            }

            if (Driver.Diagnostics.DiagnosticsInProgress)
            {
                notReadyCauses.Append(Resources.nrc28);
                ready = false;
            }

            // Until a status word has been received, status bits add no cause and do not affect
            // readiness.
            if (m_statusBits != null)
            {
                if ((m_statusBits & 0x0001) == 0)
                {
                    notReadyCauses.Append(Resources.noFPGA);
                }

                if ((m_statusBits & 0x0002) == 0)
                {
                    notReadyCauses.Append(Resources.noUV);
                }

                if ((m_statusBits & 0x0004) == 0)
                {
                    notReadyCauses.Append(Resources.noVIS);
                }

                if ((m_statusBits & 0x0008) == 0)
                {
                    notReadyCauses.Append(Resources.noADC);
                }

                if ((m_statusBits & MODULE_INTENSITY_STATUS) == 0)
                {
                    notReadyCauses.Append(Resources.intensity);
                }

                if ((m_statusBits & MODULE_FAN_STATUS) == 0)
                {
                    notReadyCauses.Append(Resources.fan);
                }

                if ((m_statusBits & MODULE_LEAK_STATUS) == 0)
                {
                    notReadyCauses.Append(Resources.leak);
                }

                if ((m_statusBits & MODULE_TSENSOR_STATUS) == 0)
                {
                    notReadyCauses.Append(Resources.brimerel);
                }

                if ((m_statusBits & MODULE_OVERTEMPERATURE_STATUS) == 0)
                {
                    notReadyCauses.Append(Resources.overtemp);
                }

                if ((m_statusBits & MODULE_BANDWIDTH) == 0)
                {
                    notReadyCauses.Append(Resources.bandwidth);
                }

                if ((m_statusBits & MODULE_ONEWIRE_SHORTED_STATUS) == 0)
                {
                    notReadyCauses.Append(Resources.onewireshorted);
                }

                if ((m_statusBits & MODULE_ONEWIRE_SHUTTER_STATUS) == 0)
                {
                    notReadyCauses.Append(Resources.slitunchanged);
                }

                // Bits in the four ORed masks are forced to 1, so they never block readiness;
                // every other bit of the 32-bit word must be set for the device to count as ready.
                uint status = m_statusBits.Value | MODULE_ONEWIRE_STATUS | MODULE_LAMP_ON_STATUS | MODULE_DARKCURRENT_STATUS | MODULE_LEAK_WARNING_STATUS;
                ready = ready && (status == 0xFFFFFFFF);
            }

            if (notReadyCauses.Length > 0)
            {
                // Drops the last two characters, so each cause text is expected to end in a
                // two-character separator that must not trail the list.
                notReadyCauses.Remove(notReadyCauses.Length - 2, 2);
            }
            m_prop_NotReadyCauses.Update(notReadyCauses.ToString());
            m_prop_ready.Update(ready ? (int) Enabled.Yes : (int) Enabled.No);
        }

        internal void TaskSend(string id)
        {
            // Prefixes the command with the counter as four lowercase hex digits and a tilde; for
            // example, counter 26 and id "X" give "001a~X".
            id = String.Format("{0:x4}~{1}", m_Counter++, id);

            // Once 0xFFFF has been used the counter resets to 0, so the prefix always fits four
            // hex digits. The counter advances even when there is no queue and nothing is
            // enqueued.
            if (m_Counter > 0xFFFF)
            {
                m_Counter = 0;
            }

            if (m_SendQueue != null)
            {
                m_SendQueue.Enqueue(new SendTask_S(id));
            }
        }

        internal void TaskSend(string id, int value)
        {
            // Same counter tagging and wraparound as the one-argument overload; the int value is
            // queued together with the command.
            id = String.Format("{0:x4}~{1}", m_Counter++, id);

            if (m_Counter > 0xFFFF)
            {
                m_Counter = 0;
            }

            if (m_SendQueue != null)
            {
                m_SendQueue.Enqueue(new SendTask_SI(id, value));
            }
        }

        internal void TaskSend(string id, string value)
        {
            // Same counter tagging and wraparound, this time queuing a string value with the
            // command.
            id = String.Format("{0:x4}~{1}", m_Counter++, id);

            if (m_Counter > 0xFFFF)
            {
                m_Counter = 0;
            }

            if (m_SendQueue != null)
            {
                m_SendQueue.Enqueue(new SendTask_SS(id, value));
            }
        }
    }
}
