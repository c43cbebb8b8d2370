/*
 * Tracks one of at most two instruments that share a driver: its consumables approval, its
 * running-injection state and its own half of a 32-bit approved-flow-paths mask. The constructor
 * validates its inputs, derives the bit masks from the instrument number, creates the DDK
 * properties and registers the disapprove and approve-from-file commands. The retention-time
 * setter resets the stopwatch, the flow paths and the firmware-sent flags whenever a new
 * injection's retention time first reaches 0.1. Approval changes are audited and, on disapproval,
 * passed to CDMDevice.ConfigDisapprove. The pumps are always taken from the shared pump list,
 * filtered to configured pumps whose Instrument is this object.
 */
using System;
using System.IO;
using System.Globalization;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK.IC.CommonV2;
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;
using Mivotor.Torrerix.DDK.IC.Common;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
    class Instrument : MonitoredDeviceBase
    {
        #region SystemDevice and InjectionDevice definition, InjectionTypeLastNumber and
        #region constants and fields

        public static class SystemDevice
        {
            public static readonly string Name = "System";

            public static class PropertyName
            {
                public static readonly string QueueStartTime = "QueueStartTime";
                public static readonly string Retention = "Retention";
            }
        }

        public static class InjectionDevice
        {
            public static readonly string Name = "Injection";

            public static class PropertyName
            {
                public static readonly string URL = "URL";
                public static readonly string Type = "Type";
                public static readonly string Volume = "_Volume";
            }
        }
        /// <summary>
        /// Equals the number of values declared in SampleType, not the largest numeric value among
        /// them.
        /// </summary>
        public static readonly int InjectionTypeLastNumber = Enum.GetValues(typeof(SampleType)).Length;

        /// <summary>
        /// 32: the number of bits in the uint that holds the approved flow paths of both
        /// instruments.
        /// </summary>
        private static readonly int s_FlowPathsBitsMax = sizeof(uint) * 8;
        /// <summary>
        /// 16: each instrument owns half of the 32 flow-path bits.
        /// </summary>
        private static readonly int s_FlowPathsMax = s_FlowPathsBitsMax / 2;

        #endregion constants and fields
        #endregion SystemDevice and InjectionDevice definition, InjectionTypeLastNumber and constants and fields

        #region private and public members

        /// <summary>
        /// Keeps only the other instrument's bits. For instrument 1 this is 0xFFFF0000, and for
        /// instrument 2 it is 0x0000FFFF.
        /// </summary>
        private readonly uint m_FlowPathsMaskClear;
        /// <summary>
        /// Keeps only this instrument's bits. It is the complement of m_FlowPathsMaskClear, so it
        /// is 0x0000FFFF for instrument 1 and 0xFFFF0000 for instrument 2.
        /// </summary>
        private readonly uint m_FlowPathsMaskSet;
        /// <summary>
        /// Created already running. The retention-time setter resets and restarts it each time a
        /// new injection's retention time crosses 0.1.
        /// </summary>
        private readonly Stopwatch m_RunningInjectionRetentionTimeStopwatch = Stopwatch.StartNew();
        /// <summary>
        /// Serializes reads, writes and deletes of the consumables config file, but only among
        /// calls on this same instance.
        /// </summary>
        private readonly object m_LockFile = new object();

        public readonly int Number;
        public readonly InstrumentID Id;
        private readonly IIntProperty m_Id;
        private readonly IStringProperty m_ConsumablesGroupsXML;
        private readonly IIntProperty m_ConsumablesAreApproved;
        private readonly IIntProperty m_IsMonitoringBaseline;
        private bool m_IsQueueRunningPrev;
        private readonly IIntProperty m_IsRunningInjections;
        private double? m_RunningInjectionRetentionTime;
        private readonly IStringProperty m_RunningInjectionUri;
        private readonly IStringProperty m_RunningInjectionTypeProperty;
        private SampleType? m_RunningInjectionType;
        public uint RunningInjectionFlowPaths { get; set; }
        private bool m_IsStartMeasurementsSentToFWPending;
        /// <summary>
        /// When true, the start-measurement trigger is treated as already delivered. A
        /// retention-time crossing sets it back to false.
        /// </summary>
        private bool m_IsStartMeasurementsSentToFW; // Helps to skip sending unnecessary trigger signal to FW
        #endregion private and public members

        private readonly Instruments m_Instruments;
        private readonly Pumps m_AllPumps;

        public Instrument(Instruments instruments, int instrumentNumber, ICDMDriver driver, IAudit audit, ICommunication communication,
            IDDK ddk, IDevice device, InstrumentID id, string name, Pumps allPumps)
            : base(driver, audit, communication, ddk, device, "Instrument_" + instrumentNumber.ToString(CultureInfo.InvariantCulture), false)
        {
            if (instruments == null)
                throw new ArgumentNullException("instruments");
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");
            // Rejects numbers outside 1..Instruments.MaxCount. The mask setup below further
            // narrows the accepted values to exactly 1 or 2.
            if (instrumentNumber < 1 || instrumentNumber > Instruments.MaxCount)
                throw new ArgumentOutOfRangeException("instrumentNumber");
            if (allPumps == null)
                throw new ArgumentNullException("allPumps");

            m_Instruments = instruments;
            m_AllPumps = allPumps;

            Id = id;

            Init(this, name);

            Number = instrumentNumber;
            // Start from all 32 bits set. Shifting left by 16 clears the low half (instrument 1
            // owns bits 0..15), and shifting right by 16 clears the high half (instrument 2 owns
            // bits 16..31).
            m_FlowPathsMaskClear = UInt32.MaxValue;
            if (Number == 1)
            {
                m_FlowPathsMaskClear <<= s_FlowPathsMax;
            }
            else if (Number == 2)
            {
                m_FlowPathsMaskClear >>= s_FlowPathsMax;
            }
            else
            {
                throw new ArgumentOutOfRangeException("Instrument Number = " + Number + " is invalid. Only 1 or 2 is allowed");
            }
            m_FlowPathsMaskSet = ~m_FlowPathsMaskClear;

            m_Id = Property.CreateInt(ddk, device, m_PropertyNamePrefix + "Id");
            m_Id.AuditLevel = AuditLevel.CriticalErrorAuditTrail | AuditLevel.ErrorAuditTrail | AuditLevel.WarningAuditTrail | AuditLevel.InfoAuditTrail | AuditLevel.DetailAuditTrail;
            m_Id.Update((int)Id);

            m_ConsumablesGroupsXML = Property.CreateString(ddk, device, m_PropertyNamePrefix + "ConsumablesGroups",
                Properties.HelpId.ConsumablesGroups, CDMDeviceSymbols.ConsumablesGroupsXmlMaxLength);
            m_ConsumablesGroupsXML.AuditLevel = CDMDeviceSymbols.ConsumablesGroupsXmlAuditLevel;
            m_ConsumablesAreApproved = Property.CreateBool(ddk, device, m_PropertyNamePrefix + "ConsumablesAreApproved");
            m_ConsumablesAreApproved.AuditLevel = AuditLevel.NonCriticalErrorAuditTrail | AuditLevel.WarningAuditTrail | AuditLevel.InfoAuditTrail | AuditLevel.DetailAuditTrail;
            m_IsRunningInjections = Property.CreateBool(ddk, device, m_PropertyNamePrefix + "IsRunningInjections");
            m_IsRunningInjections.AuditLevel = AuditLevel.CriticalErrorAuditTrail | AuditLevel.ErrorAuditTrail | AuditLevel.WarningAuditTrail | AuditLevel.InfoAuditTrail | AuditLevel.DetailAuditTrail;
            m_IsMonitoringBaseline = Property.CreateBool(ddk, device, m_PropertyNamePrefix + "IsMonitoringBaseline");
            m_IsMonitoringBaseline.AuditLevel = AuditLevel.CriticalErrorAuditTrail | AuditLevel.ErrorAuditTrail | AuditLevel.WarningAuditTrail | AuditLevel.InfoAuditTrail | AuditLevel.DetailAuditTrail;

            m_RunningInjectionUri = Property.CreateString(ddk, device, m_PropertyNamePrefix + "RunningInjectionUri",
                null, 300);
            m_RunningInjectionUri.AuditLevel = AuditLevel.CriticalErrorAuditTrail | AuditLevel.ErrorAuditTrail | AuditLevel.WarningAuditTrail | AuditLevel.InfoAuditTrail | AuditLevel.DetailAuditTrail;
            m_RunningInjectionTypeProperty = Property.CreateString(ddk, device, m_PropertyNamePrefix + "RunningInjectionType",
                null, 300);
            m_RunningInjectionTypeProperty.AuditLevel = AuditLevel.CriticalErrorAuditTrail | AuditLevel.ErrorAuditTrail | AuditLevel.WarningAuditTrail | AuditLevel.InfoAuditTrail | AuditLevel.DetailAuditTrail;

            // Sets the sent flags to true at start, so nothing is pushed to the firmware until a
            // retention-time crossing clears them.
            SetFlagsSentToFW();

            ICommand command = device.CreateCommand(m_PropertyNamePrefix + "ConsumablesDisapprove",
                Properties.HelpId.CommandConsumablesDisapprove);
            command.AuditLevel = AuditLevel.CriticalErrorAuditTrail | AuditLevel.ErrorAuditTrail | AuditLevel.WarningAuditTrail | AuditLevel.InfoAuditTrail | AuditLevel.DetailAuditTrail;
            // The preflight handler only runs the driver's communication check. The disapproval
            // itself happens in OnCommandConsumablesDisapprove.
            command.OnPreflightCommand += new CommandEventHandler(OnCommandConsumablesDisapprovePreflight);
            command.OnCommand += new CommandEventHandler(OnCommandConsumablesDisapprove);

            string fileName = ConfigFileName;
            // The help text embeds the full config file path, so the command description shows
            // which file will be read.
            string commandDescriptionText = string.Format(CultureInfo.CurrentCulture, Properties.HelpId.CommandConsumablesApproveFromFile, fileName);
            command = device.CreateCommand(m_PropertyNamePrefix + "ConsumablesApproveFromFile", commandDescriptionText);
            command.AuditLevel = AuditLevel.CriticalErrorAuditTrail | AuditLevel.ErrorAuditTrail | AuditLevel.WarningAuditTrail | AuditLevel.InfoAuditTrail | AuditLevel.DetailAuditTrail;
            command.OnPreflightCommand += new CommandEventHandler(OnCommandConsumablesApproveFromFilePreflight);
            command.OnCommand += new CommandEventHandler(OnCommandConsumablesApproveFromFile);
        }

        /// <summary>
        /// The path is resolved from the current Name on every call. After UpdateName, it therefore
        /// points into the folder for the new name.
        /// </summary>
        public string ConfigFileName
        {
            get
            {
                return GetConfigFullFileName("CDMConsumablesGroups.xml");
            }
        }

        public string GetConfigFullFileName(string fileName)
        {
            return InstrumentData.GetFullFileName(Name, fileName);
        }

        public string ConsumablesGroupsXML
        {
            get { return m_ConsumablesGroupsXML.Value; }
            set
            {
                // A null value is stored as Property.EmptyString, so the DDK property never
                // receives null.
                if (value == null)
                    value = Property.EmptyString;
                m_ConsumablesGroupsXML.Update(value);
            }
        }

        /// <summary>
        /// True only when at least one of this instrument's flow-path bits is approved and at least
        /// one configured pump of this instrument has one or more groups. If there are no approved
        /// bits or no pumps, the result is false.
        /// </summary>
        public bool ConsumablesAreConfigured
        {
            get
            {
                if (FlowPathsApproved == 0)
                    return false;

                var pumps = GetPumps();
                if (pumps.Count == 0)
                    return false;

                bool result = pumps.Any(pump =>
                {
                    return pump.IsConfigured && (pump.Groups.Count > 0);
                });
                return result;
            }
        }

        public bool ConsumablesAreApproved
        {
            // An unset property value is read as 0 through GetValueOrDefault before it is
            // converted to bool.
            get { return Property.GetBool(m_ConsumablesAreApproved.Value.GetValueOrDefault()); }
        }

        public bool IsMonitoringBaseline
        {
            get { return Property.GetBool(m_IsMonitoringBaseline.Value.GetValueOrDefault()); }
        }

        public bool IsQueueRunningPrev
        {
            [DebuggerStepThrough]
            get { return m_IsQueueRunningPrev; }
            set
            {
                m_IsQueueRunningPrev = value;
            }
        }

        public bool IsRunningInjections
        {
            get { return Property.GetBool(m_IsRunningInjections.Value.GetValueOrDefault()); }
        }

        public string RunningInjectionUri
        {
            get { return m_RunningInjectionUri.Value; }
        }

        public SampleType? RunningInjectionType
        {
            [DebuggerStepThrough]
            get { return m_RunningInjectionType; }
            set
            {
                // Writes to the property and logs only on a real change. Setting null stores
                // Property.EmptyString in the DDK property.
                if (m_RunningInjectionType == value)
                    return;

                m_RunningInjectionType = value;

                string valueText = value.HasValue ? value.GetValueOrDefault().ToString() : Property.EmptyString;
                m_RunningInjectionTypeProperty.Update(valueText);
                Log.PropertyChanged(LogName, Log.POI + m_RunningInjectionTypeProperty.Name, valueText, CallerMethodName);
            }
        }

        /// <summary>
        /// Requires all three: a retention time, a sample type and a non-empty URI.
        /// </summary>
        public bool IsRunningInjectionDataSet
        {
            get { return RunningInjectionRetentionTime.HasValue && IsRunningInjectionTypeUriSet; }
        }

        private bool IsRunningInjectionTypeUriSet
        {
            get { return RunningInjectionType.HasValue && !String.IsNullOrEmpty(RunningInjectionUri); }
        }

        public Stopwatch RunningInjectionRetentionTimeStopwatch
        {
            [DebuggerStepThrough]
            get { return m_RunningInjectionRetentionTimeStopwatch; }
        }

        public double? RunningInjectionRetentionTime
        {
            [DebuggerStepThrough]
            get { return m_RunningInjectionRetentionTime; }
            // Equal values return early, so repeated updates with the same retention time leave
            // all state untouched.
            set
            {
                if (m_RunningInjectionRetentionTime == value)
                    return;

                // When type and URI are known, every new value is stored. The side effects below
                // run only on a rising crossing of 0.1. For example, 0.05 -> 0.2 or null -> 0.3
                // triggers them, but 0.2 -> 0.5 or 0.3 -> 0.05 does not.
                if (IsRunningInjectionTypeUriSet)
                {
                    // The explicit HasValue test is needed because comparing a null double? with
                    // 0.1 is false. A null value also fails the >= 0.1 test, so null never
                    // triggers a crossing.
                    if ((!m_RunningInjectionRetentionTime.HasValue || m_RunningInjectionRetentionTime < 0.1)
                        && value >= 0.1)
                    {
                        // A new injection starts: the flow paths collected for the previous
                        // injection are discarded.
                        RunningInjectionFlowPaths = 0;
                        RunningInjectionRetentionTimeStopwatch.Reset();

                        string text = Log.POI +
                            "Property changed: (RetentionZeroCrossed) " + m_PropertyNamePrefix +
                            "RunningInjectionRetentionTime = " + (value.HasValue ? value.GetValueOrDefault().ToString() : "Null") +
                            ", RunningInjectionType = " + (RunningInjectionType.HasValue ? RunningInjectionType.GetValueOrDefault().ToString() : "Null");
                        if (RunningInjectionType == SampleType.Blank)
                            Log.WriteLine(LogName, text + " - only start measurement trigger will be sent to the firmware", CallerMethodName);
                        else
                            Log.WriteLine(LogName, text, CallerMethodName);

                        // Clearing the per-pump and start-measurement sent flags marks the
                        // injection volumes and the start trigger as still to be sent for this
                        // injection.
                        var pumps = GetPumps();
                        foreach (var pump in pumps)
                        {
                            pump.IsInjectionVolumeSentToFW = false;
                        }
                        IsStartMeasurementsSentToFW = false;

                        // Reset followed by Start makes the stopwatch count from zero at the
                        // crossing.
                        RunningInjectionRetentionTimeStopwatch.Start();
                    }
                    m_RunningInjectionRetentionTime = value;
                }
                else
                {
                    // Without type and URI, only null or negative values are stored, and they also
                    // reset the stopwatch. A positive value such as 5 is dropped, so the stored
                    // time keeps its old value.
                    if (!value.HasValue || value < 0)
                    {
                        m_RunningInjectionRetentionTime = value;
                        RunningInjectionRetentionTimeStopwatch.Reset();
                    }
                }

                // Only a change to null is logged here. The crossing case writes its own log line
                // above.
                if (!value.HasValue)
                    Log.PropertyChanged(LogName, m_PropertyNamePrefix + "RunningInjectionRetentionTime", value, CallerMethodName);
            }
        }

        /// <summary>
        /// Marks the start trigger and every configured pump's injection volume as already sent.
        /// This suppresses firmware sends until the next retention-time crossing.
        /// </summary>
        public void SetFlagsSentToFW()
        {
            IsStartMeasurementsSentToFW = true;
            var pumps = GetPumps();
            foreach (var pump in pumps)
            {
                pump.IsInjectionVolumeSentToFW = true;
            }
        }

        public bool IsStartMeasurementsSentToFWPending
        {
            [DebuggerStepThrough]
            get { return m_IsStartMeasurementsSentToFWPending; }
            set
            {
                if (m_IsStartMeasurementsSentToFWPending == value)
                    return;

                m_IsStartMeasurementsSentToFWPending = value;
            }
        }

        public bool IsStartMeasurementsSentToFW
        {
            [DebuggerStepThrough]
            get { return m_IsStartMeasurementsSentToFW; }
            set
            {
                if (m_IsStartMeasurementsSentToFW == value)
                    return;

                m_IsStartMeasurementsSentToFW = value;
                Log.PropertyChanged(LogName, "IsStartMeasurementsSentToFW", value, CallerMethodName);
                // A successful send also ends the pending state. Setting the flag to false leaves
                // the pending flag unchanged.
                if (value)
                    IsStartMeasurementsSentToFWPending = false;
            }
        }

        public uint FlowPathsApproved
        {
            get
            {
                // Masks the driver's shared value down to this instrument's half. For example,
                // with driver value 0x00030005, instrument 1 sees 0x5 and instrument 2 sees
                // 0x30000.
                return m_Driver.FlowPathsApproved & m_FlowPathsMaskSet;
            }
        }

        public string FlowPathsApprovedBinary
        {
            // Rendered as 32 binary digits, with the other instrument's half shown as zeros.
            get { return Property.GetBinaryDisplayText(FlowPathsApproved, s_FlowPathsBitsMax); }
        }

        /// <summary>
        /// Returns null when the file does not exist. Callers must therefore handle null as well as
        /// the file text.
        /// </summary>
        public string ConfigReadText()
        {
            string configFileName = ConfigFileName;
            string result = null;
            lock(m_LockFile)
            {
                if (File.Exists(configFileName))
                    result = File.ReadAllText(configFileName);
            }
            return result;
        }

        public void ConfigWriteText(string text)
        {
            string filePath = ConfigFileName;
            string folder = Path.GetDirectoryName(filePath);
            lock (m_LockFile)
            {
                // A null or empty text deletes the existing file instead of writing an empty one.
                if (String.IsNullOrEmpty(text))
                {
                    if (File.Exists(filePath))
                        File.Delete(filePath);
                    return;
                }

                // Creates the folder first, so the first write under a new instrument name
                // succeeds.
                if (!Directory.Exists(folder))
                    Directory.CreateDirectory(folder);
                File.WriteAllText(filePath, text);
            }
        }

        private void OnCommandConsumablesDisapprovePreflight(CommandEventArgs args)
        {
            m_Driver.IsCommunicatingPreflightSuccess();
        }

        /// <summary>
        /// Forces the flow-path command even if this instrument's bits are already clear, then
        /// disapproves with an audit warning. Any exception becomes an error audit entry instead of
        /// propagating to the command caller.
        /// </summary>
        private void OnCommandConsumablesDisapprove(CommandEventArgs args)
        {
            try
            {
                Log.SendCommand(LogName, Log.POI + args.Command.Name);

                FlowPathsClear(true);
                SetConsumablesApproved(false, true);
            }
            catch (Exception ex)
            {
                m_Audit.AuditMessage(AuditLevel.ErrorAuditTrail,
                    String.Format(CultureInfo.CurrentCulture, Properties.Message.CommandError, args.Command.Name, ex.Message));
            }
        }

        /// <summary>
        /// Clears only this instrument's bits and keeps the other instrument's bits. Without
        /// forceUpdate, nothing is sent when those bits are already zero. The command goes through
        /// the shared Instruments object, because the mask covers both instruments.
        /// </summary>
        public void FlowPathsClear(bool forceUpdate = false)
        {
            uint flowPathsApproved = m_Driver.FlowPathsApproved;
            uint newFlowPathsApproved = GetClearedFlowPaths(flowPathsApproved);
            if (!forceUpdate && flowPathsApproved == newFlowPathsApproved)
                return;

            // The logged value and binary text come from flowPathsApproved as it was read before
            // clearing.
            string detailText = "Set FlowPathsApproved = " + flowPathsApproved.ToString(CultureInfo.InvariantCulture) +
                " = " + Property.GetBinaryDisplayText(flowPathsApproved, s_FlowPathsBitsMax) +
                " - called by " + CallerMethodName;
            Log.SendCommand(LogName, Log.POI + detailText);
            m_Instruments.SendCommandSetFlowPathsApproved(newFlowPathsApproved);
        }

        /// <summary>
        /// The approve-from-file work runs here, in preflight, through the driver with the
        /// instrument's current name. Exceptions are reported as error audit entries.
        /// </summary>
        private void OnCommandConsumablesApproveFromFilePreflight(CommandEventArgs args)
        {
            try
            {
                string instrumentName = Name;
                m_Driver.ExecuteCommandConsumablesApproveFromFile(args, instrumentName);
            }
            catch (Exception ex)
            {
                m_Audit.AuditMessage(AuditLevel.ErrorAuditTrail,
                    String.Format(CultureInfo.CurrentCulture, Properties.Message.CommandError, args.Command.Name, ex.Message));
            }
        }

        private void OnCommandConsumablesApproveFromFile(CommandEventArgs args)
        {
        }

        /// <summary>
        /// For example, instrument 2 with flowPaths 0x00050003 returns 0x00000003: instrument 1's
        /// bits stay set and its own bits are zeroed.
        /// </summary>
        public uint GetClearedFlowPaths(uint flowPaths)
        {
            return flowPaths & m_FlowPathsMaskClear;
        }

        /// <summary>
        /// Sets one bit of this instrument's half. A negative index throws
        /// ArgumentOutOfRangeException, and an index of 16 or more throws
        /// ConsumablesConfigurationException. For example, instrument 1 with index 3 sets bit 3
        /// (0x8), and instrument 2 with index 3 sets bit 19 (0x80000).
        /// </summary>
        public uint AddFlowPath(uint existingFlowPaths, int flowPathIndex)
        {
            if (flowPathIndex < 0)
                throw new ArgumentOutOfRangeException("index");
            if (flowPathIndex >= s_FlowPathsMax)
                throw new ConsumablesConfigurationException(
                    String.Format(CultureInfo.CurrentCulture, Mivotor.Torrerix.DDK.IC.CDM.Properties.ConfigError.ConsumableGroupNumberExceedsMaxAllowedPerInstrument,
                        s_FlowPathsMax));

            if (Number == 2)
            {
                flowPathIndex += s_FlowPathsMax;
            }

            uint result = existingFlowPaths | (((uint)1) << flowPathIndex);
            return result;
        }

        /// <summary>
        /// Returns true only if the DDK reports a different name. In that case the base is
        /// re-initialized with the new name and each configured pump is told to refresh its
        /// instrument name.
        /// </summary>
        public bool UpdateName()
        {
            string instrumentName = m_DDK.GetInstrumentName(Id);
            if (instrumentName == Name)
                return false;

            Init(this, instrumentName);
            var pumps = GetPumps();
            foreach (var pump in pumps)
            {
                pump.UpdateInstrumentName();
            }
            return true;
        }

        public override void ClearDataIfDeviceDoesNotExists(DeviceProperty deviceProperty)
        {
        }

        /// <summary>
        /// Always reports success once the data has been cleared.
        /// </summary>
        public override bool ClearData(Instrument instrument)
        {
            ClearData();
            return true;
        }

        /// <summary>
        /// Disapproves without an audit entry, clears each configured pump and then marks
        /// everything as sent to the firmware, so no stale injection data is pushed.
        /// </summary>
        public void ClearData()
        {
            SetConsumablesApproved(false, false);
            var pumps = GetPumps();
            foreach (var pump in pumps)
            {
                pump.ClearData(null);
            }
            SetFlagsSentToFW();
        }

        /// <summary>
        /// Returns false and does nothing when the value is unchanged. Approval only audits when
        /// issueWarning is set. Disapproval audits when issueWarning is set and then asks CDMDevice
        /// to disapprove the configuration; an error from that is logged, not rethrown, and the
        /// method still returns true.
        /// </summary>
        public bool SetConsumablesApproved(bool value, bool issueWarning, string additionalAuditText = null)
        {
            if (ConsumablesAreApproved == value)
                return false;

            m_ConsumablesAreApproved.Update((int)Property.GetBoolNumber(value));
            Log.PropertyChanged(LogName, m_ConsumablesAreApproved, CallerMethodName);

            if (value)
            {
                if (issueWarning)
                    SetConsumablesApprovedAuditTrail();
                return true;
            }

            if (issueWarning)
                SetConsumablesDisapprovedAuditTrail(additionalAuditText);

            try
            {
                CDMDevice.ConfigDisapprove(this);
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogName, "Error deleting the configuration file: " + ex.Message);
            }

            return true;
        }

        public void SetConsumablesApprovedAuditTrail()
        {
            string text = String.Format(CultureInfo.CurrentCulture, Properties.Message.ConsumablesApproved, Name);
            m_Audit.AuditMessage(AuditLevel.InfoAuditTrail, text);
        }

        /// <summary>
        /// Runs the approval audit on a delegate's asynchronous invocation. The callback's
        /// EndInvoke rethrows any exception from the audit, and the callback catches it and only
        /// logs it.
        /// </summary>
        public void SetConsumablesApprovedAuditTrailAsynch()
        {
            // Read before queuing, so the log line carries the caller's name as it was at the time
            // of the call.
            string callerMethodName = CallerMethodName;
            var task = new Action(() =>
            {
                SetConsumablesApprovedAuditTrail();
            });
            var callback = new AsyncCallback(ar =>
            {
                try
                {
                    task.EndInvoke(ar);
                }
                catch (Exception ex)
                {
                    Log.WriteLine(Name, "Method " + callerMethodName + " AuditMessage error: " + ex.Message);
                }
            });
            task.BeginInvoke(callback, null);
        }

        /// <summary>
        /// All three messages are audited at critical level. The text differs for running
        /// injections (baseline monitoring or not) and for an idle instrument, and each is
        /// formatted with the name and the extra text.
        /// </summary>
        public void SetConsumablesDisapprovedAuditTrail(string additionalAuditText)
        {
            string text; 
            if (IsRunningInjections)
            {
                if (IsMonitoringBaseline)
                {
                    text = String.Format(CultureInfo.CurrentCulture, Properties.Message.ConsumablesDisapprovedWhileMonitoringBaseline, Name, additionalAuditText);
                }
                else
                {
                    text = String.Format(CultureInfo.CurrentCulture, Properties.Message.ConsumablesDisapprovedWhileRunningInjections, Name, additionalAuditText);
                }
                m_Audit.AuditMessage(AuditLevel.CriticalErrorAuditTrail, text);
            }
            else
            {
                text = String.Format(CultureInfo.CurrentCulture, Properties.Message.ConsumablesDisapproved, Name, additionalAuditText);
                m_Audit.AuditMessage(AuditLevel.CriticalErrorAuditTrail, text);
            }
        }

        public void SetConsumablesDisapprovedAuditTrailAsynch(string additionalAuditText)
        {
            string callerMethodName = CallerMethodName;
            var task = new Action(() =>
            {
                SetConsumablesDisapprovedAuditTrail(additionalAuditText);
            });
            var callback = new AsyncCallback(ar =>
            {
                try
                {
                    task.EndInvoke(ar);
                }
                catch (Exception ex)
                {
                    Log.WriteLine(Name, "Method " + callerMethodName + " AuditMessage error: " + ex.Message);
                }
            });
            task.BeginInvoke(callback, null);
        }

        /// <summary>
        /// Returns false when unchanged. A real change also recomputes IsMonitoringBaseline,
        /// because that value depends on this flag.
        /// </summary>
        public bool SetIsRunningInjections(bool value)
        {
            if (IsRunningInjections == value)
                return false;

            m_IsRunningInjections.Update((int)Property.GetBoolNumber(value));
            Log.PropertyChangedBool(LogName, m_IsRunningInjections, CallerMethodName);

            SetIsMonitoringBaseline();
            return true;
        }

        /// <summary>
        /// Null is treated as empty before comparing, so setting null over an empty URI reports no
        /// change.
        /// </summary>
        public bool SetRunningInjectionUri(string value)
        {
            value = value == null ? Property.EmptyString : value;
            if (RunningInjectionUri == value)
                return false;

            m_RunningInjectionUri.Update(value);
            Log.PropertyChanged(LogName, Log.POI + m_RunningInjectionUri.Name, value, CallerMethodName);

            SetIsMonitoringBaseline();
            return true;
        }

        /// <summary>
        /// Baseline monitoring is true only while no injections run and the URI's parent folder is
        /// named "Manual". For example, a URI of C:\Data\Manual\Seq1 gives the folder
        /// C:\Data\Manual and the name part "Manual", so the result is true. Because
        /// GetFileNameWithoutExtension is used, a folder named Manual.x also gives "Manual".
        /// </summary>
        private void SetIsMonitoringBaseline()
        {
            const string folderName = "Manual";
            bool isMonitoringBaseline = false;
            if (!IsRunningInjections)
            {
                string uri = RunningInjectionUri;
                if (!String.IsNullOrEmpty(uri))
                {
                    string folder = Path.GetDirectoryName(uri);
                    string folderPart = Path.GetFileNameWithoutExtension(folder);
                    if (folderPart == folderName)
                    {
                        // manual message, the folder name is "Manual"
                        isMonitoringBaseline = true;
                    }
                }
            }

            // The property is updated and logged only when the computed value differs from the
            // stored one.
            if (IsMonitoringBaseline == isMonitoringBaseline)
                return;

            m_IsMonitoringBaseline.Update((int)Property.GetBoolNumber(isMonitoringBaseline));
            Log.PropertyChangedBool(LogName, m_IsMonitoringBaseline, CallerMethodName);
        }

        /// <summary>
        /// Applies the same value and unit to every pump in the given list. The list is not checked
        /// against this instrument's own pumps.
        /// </summary>
        public void SetInjectionVolume(IList<Pump> instrumentPumps, double value, CmHelpers.UnitConversion.PhysUnitEnum unit)
        {
            if (instrumentPumps == null)
                throw new ArgumentNullException("instrumentPumps");

            foreach (var pump in instrumentPumps)
            {
                pump.SetInjectionVolume(value, unit);
            }
        }

        /// <summary>
        /// Builds a new list on each call, filtering the shared pumps by reference to this
        /// instrument and by IsConfigured. Changing the returned list does not affect the shared
        /// pump collection.
        /// </summary>
        public IList<Pump> GetPumps()
        {
            var result = new List<Pump>();
            foreach (var pump in m_AllPumps)
            {
                if (pump.Instrument != this)
                    continue;

                if (pump.IsConfigured)
                    result.Add(pump);
            }
            return result;
        }

        /// <summary>
        /// Always false while consumables are not approved. Otherwise it returns true at the first
        /// group of a configured pump that contains the tag.
        /// </summary>
        public bool ContainsApprovedTag(RfidTag tag)
        {
            bool result = false;
            if (!ConsumablesAreApproved)
                return result;

            var pumps = GetPumps();
            foreach (var pump in pumps)
            {
                foreach (var group in pump.Groups)
                {
                    result = group.Tags.Contains(tag);
                    if (result)
                        return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the union of all group tags of the configured pumps. With getOnlyIfApproved set
        /// to false, the tags are collected even when the consumables are not approved. Otherwise
        /// an unapproved instrument yields an empty set.
        /// </summary>
        public HashSet<RfidTag> GetApprovedTags(bool getOnlyIfApproved = true)
        {
            var result = new HashSet<RfidTag>();
            if (getOnlyIfApproved && !ConsumablesAreApproved)
                return result;

            var pumps = GetPumps();
            foreach (var pump in pumps)
            {
                foreach (var group in pump.Groups)
                {
                    foreach (RfidTag tag in group.Tags)
                    {
                        if (!result.Contains(tag))
                            result.Add(tag);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Local copies make each nullable value be read once, for both the HasValue test and the
        /// value itself.
        /// </summary>
        public override string GetPropertiesInfo()
        {
            double? runningInjectionRetentionTime = RunningInjectionRetentionTime;
            SampleType? runningInjectionType = RunningInjectionType;
            string result = "IsRunningInjections = " + IsRunningInjections +
                ", IsMonitoringBaseline = " + IsMonitoringBaseline +
                ", RunningInjectionRetentionTime = " + (runningInjectionRetentionTime.HasValue ? runningInjectionRetentionTime.GetValueOrDefault().ToString() : "Null") +
                ", RunningInjectionType = " + (runningInjectionType.HasValue ? runningInjectionType.GetValueOrDefault().ToString() : "Null") +
                ", RunningInjectionUri = " + RunningInjectionUri;
            return result;
        }
    }
}
