/*
 * Exposes the sensor board's conductivity reading as a data channel. Create builds the channel,
 * its unit range and a response-time property, and wires the acquisition command handlers; it must
 * run first because it sets m_sebDevice, m_ddk and m_channel. OnDataPackageReceived converts each
 * reading, clamps it to 0 to 1500 and pushes it as a scaled integer data point. The
 * m_validDataPackage flag limits out-of-range auditing to the first bad reading in a series. The
 * m_acquisitionRunning flag, set when acquisition starts and checked by IsAcquisitionRunning,
 * makes the connection-lost and abort notifications stop a run only once.
 */
using System;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using CmHelpers;

namespace Mivotor.DAD3000
{
    class SEBConductivityChannel : SEBBaseChannelDevice
    {
        #region Member variables
        private SEBDevice m_sebDevice;
        /// <summary>
        /// True while the last package was in range, or just after acquisition starts; an
        /// out-of-range reading is audited only when this is true, so a series of bad readings
        /// produces one message.
        /// </summary>
        private bool m_validDataPackage;

        private bool m_acquisitionRunning = false;

        private IIntProperty m_prop_responseTime;
        #endregion


        public SEBConductivityChannel(Driver driver)
            : base(driver)
        {
        }

        public void Create(IDDK ddk, SEBDevice device, string deviceName, string helpText)
        {
            m_sebDevice = device;
            m_ddk = ddk;

            // Create the channel the user can inspect in the audit trail etc.
            ITypeDouble t = m_ddk.CreateDouble(0.0, 1500.0, 3);
            UnitConversion uc = new UnitConversion();
            t.Unit = uc.PhysUnitName(UnitConversion.PhysUnitEnum.PHYSUNIT_conductivity);
            m_channel = m_ddk.CreateChannel(deviceName, helpText, t);
            m_channel.PhysicalQuantity = "conductivity";
            m_channel.NeedsIntegration = false;
            m_channel.SetOwner(m_driver.Main.Device);
            // Make channel info non-auditable
            m_channel.AuditLevel = AuditLevel.None;

            // Initialize common things
            InitializeChannel();

            // Create filter
            CreateFilter();

            // Create response time
            ITypeInt type;
            // Integer range 0 to 20 seconds. The named values give the user the choices Off, 1, 2,
            // 5, 10 and 20.
            type = m_ddk.CreateInt(0, 20);
            type.Unit = uc.PhysUnitName(UnitConversion.PhysUnitEnum.PHYSUNIT_seconds);
            type.AddNamedValue("Off", 0);
            type.AddNamedValue("1", 1);
            type.AddNamedValue("2", 2);
            type.AddNamedValue("5", 5);
            type.AddNamedValue("10", 10);
            type.AddNamedValue("20", 20);
            m_prop_responseTime = m_channel.CreateProperty("CondResponseTime", Mivotor.DAD3000.Properties.Resources.hidResponseTime, type);
            // Default response time is 1 second until the device reports its own value through
            // InitializeResponseTime.
            m_prop_responseTime.Update(1);
            m_prop_responseTime.OnSetProperty += new SetPropertyEventHandler(On_SetFilterProperty);

            m_channel.AcquisitionOnCommand.OnCommand += new CommandEventHandler(On_AcquisitionOn);
            m_channel.AcquisitionOffCommand.OnCommand += new CommandEventHandler(On_AcquisitionOff);
            m_channel.OnDataFinished += new Mivotor.Torrerix.Symbols.DataFinishedEventHandler(On_DataFinished);

            m_channel.AcquisitionOnCommand.OnPreflightCommand += new CommandEventHandler(OnPreflight_AcquisitionOn);
        }

        internal void InitializeResponseTime(string message)
        {
            // A null or empty reply and the "*" reply both leave the property at its current
            // value.
            if (!string.IsNullOrEmpty(message))
            {
                if (message != "*") // "no answer" case
                {
                    m_prop_responseTime.Update(DAD3000_Main.ParseInt32(message));
                }
            }
        }

        private void On_SetFilterProperty(SetPropertyEventArgs e)
        {
            SetIntPropertyEventArgs arg = e as SetIntPropertyEventArgs;
            // An undefined expression cannot be sent to the device, so the set is rejected before
            // anything is transmitted.
            if (!arg.NewValue.HasValue)
            {
                throw new ArgumentException(Mivotor.DAD3000.Properties.Resources.ae_internalError_expressionHasUndefinedValue);
            }
            int value = arg.NewValue.Value;

            // The new time goes to the device first and is then applied to the local filter
            // through SetFilterTime.
            m_sebDevice.MainDevice.TaskSend("SEB.Cond.ResponseTime", value);
            SetFilterTime(value);
        }

        public void Connect()
        {
            // Resets the acquisition state on connect so IsAcquisitionRunning does not see a stale
            // running state.
            m_channel.AcquisitionStateProperty.Update(0);
            // Chromeleon has channel units fixed to something siemens-specific (V). 
            // Setting the channel factor to 1 microSiemens causes a 1000x difference.
            m_channel.SignalFactorProperty.Update(0.001);
        }

        public void Disconnect()
        {
        }

        private void On_AcquisitionOn(CommandEventArgs args)
        {
            StartAcquisition(args);
            // Re-arms range auditing so the first out-of-range reading of the new run is reported.
            m_validDataPackage = true;
            m_acquisitionRunning = true;
            m_driver.StartChannel(args.RetentionTime, this);
            m_sebDevice.ResetAuditMessageCount();
        }

        private void OnPreflight_AcquisitionOn(CommandEventArgs args)
        {
            // The acquirability check runs only for ready checks and pre-execution checks.
            if (args.RunContext.IsReadyCheck || args.RunContext.IsPreExecCheck)
            {
                m_sebDevice.CheckCondAquirable(m_channel);
            }
        }

        private void On_AcquisitionOff(CommandEventArgs e)
        {
            // Nothing to do here...
        }

        private void On_DataFinished(DataFinishedEventArgs e)
        {
            // When the channel reports its data is finished, the driver stops feeding this
            // channel.
            m_driver.StopChannel(this);
        }

        #region Data acquisition

        internal void OnDataPackageReceived(int timestampMilliSeconds, double condValueSiemens)
        {
            string auditMessage;
            UnitConversion uc = new UnitConversion();
            // Dividing by 0.001 multiplies by 1000; for example, 0.25 becomes 250.
            double condValueMicroSiemens = condValueSiemens / 0.001;

            // Readings below 0 are clamped to 0 and readings above 1500 are clamped to 1500, the
            // limits of the channel type. For example, 1800 is stored as 1500 and clears
            // m_validDataPackage.
            if (condValueMicroSiemens < 0.0)
            {
                if (m_validDataPackage)
                {
                    auditMessage = string.Format(Mivotor.DAD3000.SensorExpansionBoard.Resources.ErrorConductivityOutsideRange, condValueMicroSiemens, 0.0, 1500.0);
                    m_sebDevice.OutputLimitedAuditMessage(AuditLevel.Interactive, auditMessage);
                }
                m_validDataPackage = false;
                condValueMicroSiemens = 0.0;
            }
            else if (condValueMicroSiemens > 1500.0)
            {
                if (m_validDataPackage)
                {
                    auditMessage = string.Format(Mivotor.DAD3000.SensorExpansionBoard.Resources.ErrorConductivityOutsideRange, condValueMicroSiemens, 0.0, 1500.0);
                    m_sebDevice.OutputLimitedAuditMessage(AuditLevel.Interactive, auditMessage);
                }
                m_validDataPackage = false;
                condValueMicroSiemens = 1500.0;
            }
            else
            {
                // An in-range value re-arms auditing for the next excursion.
                m_validDataPackage = true;
            }

            // The 1000L literal makes the multiplication 64-bit, so large millisecond counts do
            // not overflow int; for example, 1500 ms becomes 1,500,000,000 ns.
            Int64 timestampNanoSeconds = timestampMilliSeconds * 1000L * 1000L;
            // Dividing by the signal factor turns the value into raw counts; with the 0.001 factor
            // set in Connect, 250 becomes 250000. The cast to Int64 truncates any fraction.
            m_channel.UpdateDataEx(new DataPointInt64[] { new DataPointInt64(timestampNanoSeconds, (Int64)(condValueMicroSiemens / m_channel.SignalFactorProperty.Value)) });
        }

        internal bool IsAcquisitionRunning()
        {
            // An unset state counts as not running. Otherwise the local flag must be set and the
            // state must be Paused, Running or Stabilizing.
            if (m_channel.AcquisitionStateProperty.Value.HasValue)
            {
                AcquisitionState acqstate = (AcquisitionState)m_channel.AcquisitionStateProperty.Value.Value;
                return (m_acquisitionRunning &&
                    (acqstate == AcquisitionState.Paused || acqstate == AcquisitionState.Running || acqstate == AcquisitionState.Stabilizing));
            }
            return false;
        }

        #endregion


        #region Trace messages

        /// <summary>
        /// Board connection has been lost. A running acquisition must be stopped.
        /// </summary>
        internal void BoardConnectionLostNotification()
        {
            try
            {
                if (IsAcquisitionRunning())
                {
                    // Clearing the flag first makes a repeated notification find no running
                    // acquisition, so the audit messages and stop happen once.
                    m_acquisitionRunning = false; // This acquisition is dead!

                    m_channel.AuditMessage(AuditLevel.Interactive, Mivotor.DAD3000.SensorExpansionBoard.Resources.WarningBoardConnectionLost);
                    m_channel.AuditMessage(AuditLevel.Interactive, Mivotor.DAD3000.SensorExpansionBoard.Resources.ErrorAcquisitionStopped);
                    // The driver stops feeding the channel before NoMoreData ends the channel's
                    // data stream. Any exception in this sequence is swallowed by the empty catch.
                    m_driver.StopChannel(this);
                    m_channel.NoMoreData();
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Conductivity connection has been lost. A running acquisition must be stopped.
        /// </summary>
        internal void CondConnectionLostNotification()
        {
            try
            {
                if (IsAcquisitionRunning())
                {
                    // Same single-shot stop sequence as for a lost board, but with the
                    // conductivity-connection warning.
                    m_acquisitionRunning = false; // This acquisition is dead!

                    m_channel.AuditMessage(AuditLevel.Interactive, Mivotor.DAD3000.SensorExpansionBoard.Resources.WarningCondConnectionLost);
                    m_channel.AuditMessage(AuditLevel.Interactive, Mivotor.DAD3000.SensorExpansionBoard.Resources.ErrorAcquisitionStopped);
                    m_driver.StopChannel(this);
                    m_channel.NoMoreData();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Abort running acquisition due to operational reason, e.g. filling low.
        /// </summary>
        internal void AbortAcquisitionNotification(string message)
        {
            try
            {
                if (IsAcquisitionRunning())
                {
                    m_acquisitionRunning = false; // This acquisition is dead!

                    // The caller's message explains the reason for the abort and is logged before
                    // the standard acquisition-stopped message.
                    m_channel.AuditMessage(AuditLevel.Interactive, message);
                    m_channel.AuditMessage(AuditLevel.Interactive, Mivotor.DAD3000.SensorExpansionBoard.Resources.ErrorAcquisitionStopped);
                    m_driver.StopChannel(this);
                    m_channel.NoMoreData();
                }
            }
            catch
            {
            }
        }

        #endregion
    }
}
