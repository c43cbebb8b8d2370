/*
 * Exposes one temperature reading from the sensor expansion board as an acquisition channel.
 * Create builds the channel with a Celsius value type, attaches the command and data-finished
 * handlers, and picks a preflight check by sensor kind; Connect then resets the acquisition state
 * and sets the signal factor. Acquisition-on sets a local running flag and registers the channel
 * with the driver, and incoming packets are forwarded only while that flag and the channel's
 * acquisition state both say running. Each of the four notification methods clears the flag,
 * writes two warnings, stops the channel with the driver and ends the channel's data.
 */
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Mivotor.DAD3000.SensorExpansionBoard;
using CmHelpers;

namespace Mivotor.DAD3000
{
    internal class SEBTemperatureChannel : SEBBaseChannelDevice
    {
        private SEBDevice m_sebDevice;
        /// <summary>
        /// Set in On_AcquisitionOn and cleared by the notification methods; IsAcquisitionRunning
        /// needs it true as well as a running channel state, so packets arriving after a
        /// notification are dropped even while the channel state still reads running.
        /// </summary>
        private bool m_acquisitionRunning = false;

        //------------------------------
        #region Constructor  
        public SEBTemperatureChannel(Driver driver)
            :
            base(driver)
        {
        }

        /// <summary>
        /// Initializes the channel
        /// </summary>
        public void Create(IDDK ddk, SEBDevice device, string deviceName, string helpText, bool isPHSensor)
        {
            m_sebDevice = device;
            m_ddk = ddk;

            // Values are bounded to -30.0 through 120.0 and labelled in degrees Celsius, matching
            // the Kelvin-to-Celsius conversion done in OnDataPackageReceived.
            ITypeDouble tempValueType = m_ddk.CreateDouble(-30.0, 120.0, 1);
            UnitConversion unitConversion = new UnitConversion();
            UnitConversion.PhysUnitEnum unit = UnitConversion.PhysUnitEnum.TEMP_C;
            tempValueType.Unit = unitConversion.PhysUnitName(unit);

            m_channel = m_ddk.CreateChannel(deviceName, helpText, tempValueType);
            m_channel.NeedsIntegration = false;
            m_channel.PhysicalQuantity = "Temperature";

            // The channel is owned by the driver's main device.
            m_channel.SetOwner(m_driver.Main.Device);

            // Disable Audit for both channels in general to avoid fast growing Audit trail.
            m_channel.AuditLevel = AuditLevel.Disabled;

            // Runs after the value type and channel properties are set and before any command
            // handler is attached.
            InitializeChannel();

            m_channel.AcquisitionOnCommand.OnCommand += On_AcquisitionOn;
            m_channel.AcquisitionOffCommand.OnCommand += On_AcquisitionOff;
            m_channel.OnDataFinished += On_DataFinished;

            // We use OnPreflightCommand instead of OnPreexecCommand, because on ManualPointsOnly channels
            // it is called in the CLM's context and allows us to send audit messages using the device.
            if (isPHSensor)
            {
                m_channel.AcquisitionOnCommand.OnPreflightCommand += OnPreflight_AcquisitionOnpH;
            }
            else
            {
                m_channel.AcquisitionOnCommand.OnPreflightCommand += OnPreflight_AcquisitionOnCond;
            }
        }
        #endregion

        //------------------------------
        #region Control

        public void Connect()
        {
            // SignalFactor only influences the giga values, not the rest in Chromeleon.
            // Scale of 0.01 is used to avoid overflow for high temperature values.
            m_channel.AcquisitionStateProperty.Update(0);
            m_channel.SignalFactorProperty.Update(0.01);
        }

        public void Disconnect()
        {
        }
        #endregion

        //------------------------------
        #region Channel event handlers

        private void On_AcquisitionOn(CommandEventArgs args)
        {
            StartAcquisition(args);
            m_acquisitionRunning = true;
            // The flag is set before the driver starts the channel, so packets delivered from then
            // on are not rejected by IsAcquisitionRunning because of the flag.
            m_driver.StartChannel(args.RetentionTime, this);
            // The device's audit message count is reset at the start of every acquisition.
            m_sebDevice.ResetAuditMessageCount();
        }

        private void OnPreflight_AcquisitionOnpH(CommandEventArgs args)
        {
            // The temperature check runs only for ready checks and pre-execution checks; other
            // preflight contexts pass without it.
            if (args.RunContext.IsReadyCheck || args.RunContext.IsPreExecCheck)
            {
                m_sebDevice.CheckpHTemperatureAquirable(m_channel);
            }
        }

        private void OnPreflight_AcquisitionOnCond(CommandEventArgs args)
        {
            if (args.RunContext.IsReadyCheck || args.RunContext.IsPreExecCheck)
            {
                m_sebDevice.CheckCondTemperatureAquirable(m_channel);
            }
        }

        /// <summary>
        /// Does nothing; the driver releases this channel in On_DataFinished or in the notification
        /// methods.
        /// </summary>
        private void On_AcquisitionOff(CommandEventArgs e)
        {
        }

        private void On_DataFinished(DataFinishedEventArgs e)
        {
            m_driver.StopChannel(this);
        }

        #endregion

        //------------------------------
        #region Notification

        internal bool IsAcquisitionRunning()
        {
            // With no state value the method returns false. With the flag set, Running,
            // ManualDataCollection and WaitingForEvent count as running; any other state returns
            // false.
            if (m_channel.AcquisitionStateProperty.Value.HasValue)
            {
                AcquisitionState acquisitionState = (AcquisitionState)m_channel.AcquisitionStateProperty.Value.Value;
                return (m_acquisitionRunning && (acquisitionState == AcquisitionState.Running 
                    || acquisitionState == AcquisitionState.ManualDataCollection 
                    || acquisitionState == AcquisitionState.WaitingForEvent));
            }
            return false;
        }

        internal void BoardConnectionLostNotification()
        {
            // All exceptions are swallowed, so a connection loss never throws to the caller. If an
            // audit message or StopChannel throws, the later steps are skipped, but the flag has
            // already been cleared.
            try
            {
                if (IsAcquisitionRunning())
                {
                    m_acquisitionRunning = false;
                    // The order is the warnings, then the driver stop, then NoMoreData, so the
                    // warnings are logged while the channel is still acquiring.
                    m_channel.AuditMessage(AuditLevel.Warning, Resources.WarningBoardConnectionLost);
                    m_channel.AuditMessage(AuditLevel.Warning, Resources.ErrorAcquisitionStopped);
                    m_driver.StopChannel(this);
                    m_channel.NoMoreData();
                }
            }
            catch { }
        }

        /// <summary>
        /// Same sequence as BoardConnectionLostNotification, with a pH-connection warning.
        /// </summary>
        internal void pHSensorConnectionLostNotification()
        {
            try
            {
                if (IsAcquisitionRunning())
                {
                    m_acquisitionRunning = false;
                    m_channel.AuditMessage(AuditLevel.Warning, Resources.WarningpHConnectionLost);
                    m_channel.AuditMessage(AuditLevel.Warning, Resources.ErrorAcquisitionStopped);
                    m_driver.StopChannel(this);
                    m_channel.NoMoreData();
                }
            }
            catch { }
        }

        /// <summary>
        /// Same sequence as BoardConnectionLostNotification, with a conductivity-connection
        /// warning.
        /// </summary>
        internal void CondConnectionLostNotification()
        {
            try
            {
                if (IsAcquisitionRunning())
                {
                    m_acquisitionRunning = false;
                    m_channel.AuditMessage(AuditLevel.Warning, Resources.WarningCondConnectionLost);
                    m_channel.AuditMessage(AuditLevel.Warning, Resources.ErrorAcquisitionStopped);
                    m_driver.StopChannel(this);
                    m_channel.NoMoreData();
                }
            }
            catch { }
        }

        internal void AbortAcquisitionNotification(string message)
        {
            try
            {
                if (IsAcquisitionRunning())
                {
                    m_acquisitionRunning = false;
                    // The caller-supplied text is the first warning, followed by the standard
                    // acquisition-stopped message.
                    m_channel.AuditMessage(AuditLevel.Warning, message);
                    m_channel.AuditMessage(AuditLevel.Warning, Resources.ErrorAcquisitionStopped);
                    m_driver.StopChannel(this);
                    m_channel.NoMoreData();
                }
            }
            catch { }
        }

        internal void OnDataPackageReceived(int timestamp, double temperature_Kelvin)
        {
            if (IsAcquisitionRunning())
            {
                // The board reports Kelvin and the channel is in Celsius; for example, 298.15 K is
                // sent as 25.0. Packets that arrive while acquisition is not running are discarded
                // without notice.
                Send10HzMeasurementData(timestamp, temperature_Kelvin - 273.15);
            }
        }
        #endregion
    }
}
