using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;

namespace Mivotor.Torrerix.DDK.Implementation
{
    /// <summary>
    /// class to hold port information and definition
    /// </summary>
    class PumpStrokePort_Provider : IPumpStrokePort_Provider
    {
        string m_portName;
        IDDK m_myDDK;
        private string m_driverName;
        /// <summary>
        /// These values are nullable, so the first value read always differs from null and is
        /// reported once.
        /// </summary>
        private bool? m_bIsVirtualMode;
        private bool? m_bIsReady;
        private bool? m_bIsSyncing;
        System.Timers.Timer m_statusPollTimer;

        /// <summary>
        /// This function need to be called to create the DDK port object.
        /// </summary>
        /// <param name="portName">Port name.</param>
        /// <param name="myDDK">The DDK object.</param>
        public PumpStrokePort_Provider(string portName, IDDK myDDK)
        {
            // Fill in parameters
            m_portName = portName;
            m_myDDK = myDDK;

            // A one-shot 10 ms timer that the Elapsed handler restarts, so each poll waits for the
            // previous one to finish and polls never overlap.
            m_statusPollTimer = new System.Timers.Timer(10);
            m_statusPollTimer.AutoReset = false;
            m_statusPollTimer.Elapsed += new ElapsedEventHandler(m_statusPollTimer_Elapsed);
        }

        #region IPort Members

        /// <summary>
        /// Produces the value of the AllocatedBy property
        /// </summary>
        public List<string> AllocatedBy { get { return m_allocatedBy; } set { m_allocatedBy = value; } }

        private List<string> m_allocatedBy = new List<string>();

        /// <summary>
        /// The name of the instrument driver driving this port.
        /// </summary>
        public string DriverName { get { return m_driverName; } set { m_driverName = value; } }
        /// <summary>
        /// An unlocalized, but human-readable description of the port type. It is shown in generic driver configuration pages (*.isc) to identify a port. Should generally be a constant string.
        /// </summary>
        public string FriendlyTypeName { get { return "Pump Stroke Port"; } }
        /// <summary>
        /// The name of this port as specified in the instrument driver.
        /// </summary>
        public string PortName { get { return m_portName; } }

        #endregion IPort Members

        /// <summary>
        /// Gets the pump driver name.
        /// </summary>
        /// <returns>The pump driver name.</returns>
        public string GetPumpDeviceName()
        {
            return OnGetPumpDeviceName();
        }
        /// <summary>
        /// Delegat for getting the pump device name.
        /// </summary>
        /// <returns>String value with device name.</returns>
        public event IPumpStrokePort_Provider_Handler_SV OnGetPumpDeviceName;

        /// <summary>
        /// Calls the registered <see cref="IPumpStrokePort_Provider_Handler_BIS"/> delegate.
        /// This triggers an UpdateState message to the AVC if the
        /// returned value is different from the one last returned.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="errorMessage">Error message.</param>
        /// <returns>True if ready.</returns>
        public bool IsReady(out int errorCode, out string errorMessage)
        {
            // There is no null check here, unlike in the poll handler, so calling IsReady with no
            // OnIsReady handler throws.
            bool bRet = OnIsReady(out errorCode, out errorMessage);

            if (bRet != m_bIsReady)
            {
                // The status is sent before the cache is updated, so if sending throws, the change
                // is retried on the next read.
                UpdatePumpStrokeStatus("IsReady", bRet);
                m_bIsReady = bRet;
            }

            return bRet;
        }
        /// <summary>
        /// Delegate for getting the "IsReady" status.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="errorMessage">Error message.</param>
        /// <returns>True if "ready".</returns>
        public event IPumpStrokePort_Provider_Handler_BIS OnIsReady;

        /// <summary>
        /// Calls the registered <see cref="IPumpStrokePort_Provider_Handler_BV"/> delegate.
        /// Triggers an UpdateState message to the AVC if the
        /// returned value is different from the one last returned.
        /// Turns the status poll timer on.
        /// </summary>
        /// <returns>True if the driver is syncing pump.</returns>
        public bool IsSyncing()
        {
            // The first IsSyncing or IsVirtualMode call starts polling, and nothing shown ever
            // stops it.
            m_statusPollTimer.Enabled = true;

            bool bRet = OnIsSyncing();

            if (bRet != m_bIsSyncing)
            {
                UpdatePumpStrokeStatus("Status", bRet);
                m_bIsSyncing = bRet;
            }

            return bRet;
        }
        /// <summary>
        /// Delegate for the <see cref="IsSyncing"/> method.
        /// </summary>
        public event IPumpStrokePort_Provider_Handler_BV OnIsSyncing;

        /// <summary>
        /// Calls the registered <see cref="IPumpStrokePort_Provider_Handler_BV"/> delegate.
        /// Triggers an UpdateState message to the AVC if the
        /// returned value is different from the one last returned.
        /// Turns the status poll timer on.
        /// </summary>
        /// <returns>True if the pump is in virtual mode.</returns>
        public bool IsVirtualMode()
        {
            m_statusPollTimer.Enabled = true;

            bool bRet = OnIsVirtualMode();

            if (bRet != m_bIsVirtualMode)
            {
                UpdatePumpStrokeStatus("IsVirtual", bRet);
                m_bIsVirtualMode = bRet;
            }

            return bRet;
        }
        /// <summary>
        /// Delegate for the <see cref="IsVirtualMode"/> method.
        /// </summary>
        /// <returns>True if the pump is in virtual mode.</returns>
        public event IPumpStrokePort_Provider_Handler_BV OnIsVirtualMode;

        /// <summary>
        /// Calls the registered <see cref="IPumpStrokePort_Provider_Handler_VV"/> delegate.
        /// </summary>
        public void StartSyncCycle()
        {
            OnStartSyncCycle();
        }
        /// <summary>
        /// Delegate for the <see cref="StartSyncCycle"/> method.
        /// </summary>
        public event IPumpStrokePort_Provider_Handler_VV OnStartSyncCycle;

        /// <summary>
        /// Implements the <see cref="IPumpStrokePort_Provider.FireStrokeError"/> method.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <param name="errorMessage">The error message.</param>
        public void FireStrokeError(int errorCode, string errorMessage)
        {
            m_myDDK.FireStrokeError(this, errorCode, errorMessage);
        }

        /// <summary>
        /// Implements the <see cref="IPumpStrokePort_Provider.FireSyncPoint"/> method.
        /// </summary>
        public void FireSyncPoint()
        {
            m_myDDK.FireSyncPoint(this);
        }

        /// <summary>
        /// Timer event where the driver polls the state values.
        /// </summary>
        /// <param name="sender">The timer.</param>
        /// <param name="e">The event arguments.</param>
        private void m_statusPollTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The poll timer calls whatever function is registered as OnIsReady
            if (OnIsReady != null)
            {
                int iErr;
                string sErr;
                // The error code and message are read and dropped; only the boolean decides
                // whether an update is sent.
                bool bReady = OnIsReady(out iErr, out sErr);
                if (bReady != m_bIsReady)
                {
                    UpdatePumpStrokeStatus("IsReady", bReady);
                }

                // Unlike IsReady, the cache is updated even when the send was skipped; this
                // matches IsReady only in that the value is sent when it changes.
                m_bIsReady = bReady;
            }

            if (OnIsSyncing != null)
            {
                bool bSyncing = OnIsSyncing();
                if (bSyncing != m_bIsSyncing)
                {
                    UpdatePumpStrokeStatus("Status", bSyncing);
                }

                m_bIsSyncing = bSyncing;
            }

            if (OnIsVirtualMode != null)
            {
                bool bIsVirtualMode = OnIsVirtualMode();
                if (bIsVirtualMode != m_bIsVirtualMode)
                {
                    UpdatePumpStrokeStatus("IsVirtual", bIsVirtualMode);
                }

                m_bIsVirtualMode = bIsVirtualMode;
            }

            // The timer is re-armed only if no handler threw; an exception in a handler ends
            // polling.
            m_statusPollTimer.Enabled = true;
        }

        /// <summary>
        /// Helper function sending an UpdateState message to the AVC.
        /// </summary>
        /// <param name="parameterType">The parameter type to distinguish between ready/syncing/virtual.</param>
        /// <param name="newValue">The new value.</param>
        private void UpdatePumpStrokeStatus(string parameterType, bool newValue)
        {
            string PortIdentifier = this.DriverName + "\\" + this.PortName;

            // Send the changed pump stroke state to the AVC
            UpdateStateFE tMyReplyMessage = new UpdateStateFE();

            // Message type being sent
            tMyReplyMessage.Type = FifoElement_Type.UpdateState;
            string strMessageToSend = @"<UpdateState>";
            strMessageToSend += @"<PortIdentifier>" + PortIdentifier + @"</PortIdentifier>";
            strMessageToSend += @"<PortType>pumpStrokePort</PortType>"; // type is used for switch inside AVC
            strMessageToSend += @"<ParameterType>" + parameterType + @"</ParameterType>";
            // Booleans are written as 0 or 1 rather than "True" or "False".
            strMessageToSend += @"<Parameter>" + Convert.ToInt32(newValue).ToString() + @"</Parameter>"; // write as numeric 0 | 1
            strMessageToSend += @"</UpdateState>";
            // Send message to fifo
            tMyReplyMessage.DataSize = (strMessageToSend.Length + 1) * 2;

            (m_myDDK as DDK).WriteToReplyFifo(tMyReplyMessage, strMessageToSend);
        }
    }
}
