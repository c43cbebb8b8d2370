using System;
using Mivotor.Torrerix.DDK;

namespace Mivotor.Torrerix.DDK.Implementation
{
    /// <summary>
    /// Implementation of a sampler purge port in the Chromeleon timebase
    /// </summary>
    public class SamplerPurgePort_User : ISamplerPurgePort_User
    {
        private DDK MyDDKImpl;
        private string m_driverName;
        private string m_portName;
        private string m_lastResult;
        private volatile string m_pendingCall; // Name of the function whose reply ExecuteCall is waiting for
        /// <summary>
        /// The handle stays signalled after a reply until the next ExecuteCall resets it, so its
        /// state only means something inside the lock.
        /// </summary>
        private System.Threading.EventWaitHandle m_waitExecuteCallHasReturned = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.ManualReset); // WaitHandle signalled when the result of a call has arrived
        private string m_friendlyTypeName = "Sampler Purge Port";

        /// <summary>
        /// This function need to be called to create the DDK port object.
        /// </summary>
        /// <param name="myDDK">The DDK object.</param>
        /// <param name="driverName">Instrument name as defined by user in configuration page.</param>
        /// <param name="portName">Port name.</param>
        public SamplerPurgePort_User(DDK myDDK, string driverName, string portName)
        {
            // Fill in parameters
            MyDDKImpl = myDDK;
            m_driverName = driverName;
            m_portName = portName;
        }

        /// <summary>
        /// The name of the instrument driver driving this port.
        /// </summary>
        public string DriverName { get { return m_driverName; } set { } }

        /// <summary>
        /// An unlocalized, but human-readable description of the port type. It is shown in generic driver configuration pages (*.isc) to identify a port. Should generally be a constant string.
        /// </summary>
        public string FriendlyTypeName { get { return m_friendlyTypeName; } }
        /// <summary>
        /// The name of this port as specified in the instrument driver.
        /// </summary>
        public string PortName { get { return m_portName; } }
        public bool IsReady(out int errorCode, out string errorMessage)
        {
            // The reply must carry Result, Exception/Code and Exception/Message; if any node is
            // absent, the InnerText access below throws a NullReferenceException.
            string returnValue = ExecuteCall("IsReady");

            // Parse the returned Xml
            System.Xml.XmlDocument ConfigDoc = new System.Xml.XmlDocument();
            ConfigDoc.LoadXml(returnValue);

            System.Xml.XmlNode node = ConfigDoc.SelectSingleNode("/ExecuteCall/Result");
            System.Xml.XmlNode codeNode = ConfigDoc.SelectSingleNode("/ExecuteCall/Exception/Code");
            System.Xml.XmlNode messageNode = ConfigDoc.SelectSingleNode("/ExecuteCall/Exception/Message");

            bool result = bool.Parse(node.InnerText);
            // The code is read as an unsigned 32-bit value and cast to int, so values above
            // int.MaxValue come out negative, e.g. 4294967295 becomes -1.
            errorCode = (int)UInt32.Parse(codeNode.InnerText);
            errorMessage = messageNode.InnerText;

            return result;
        }

        /// <summary>
        /// Starts the purge varlve
        /// </summary>
        /// <exception cref="Exception">
        ///  <para>May throw an <see cref="Exception"/> if the call times out.</para>
        /// </exception>
        public void StartPurge()
        {
            // The reply is only waited for, never parsed, so a timeout is the only failure these
            // calls report.
            string returnValue = ExecuteCall("StartPurge");
        }
        /// <summary>
        /// Stops the purge varlve
        /// </summary>
        /// <exception cref="Exception">
        ///  <para>May throw an <see cref="Exception"/> if the call times out.</para>
        /// </exception>
        public void StopPurge()
        {
            string returnValue = ExecuteCall("StopPurge");
        }
        /// <summary>
        /// Returns true if the Purge valve is Purging
        /// </summary>
        /// <returns>True if the Purge valve is Purging</returns>
        /// <exception cref="Exception">
        ///  <para>May throw an <see cref="Exception"/> if the call times out.</para>
        /// </exception>
        public bool IsPurging()
        {
            // bool.Parse accepts only "True" or "False" in any letter case, with surrounding
            // whitespace allowed; a reply of "0" or "1" throws a FormatException.
            string returnValue = ExecuteCall("IsPurging");

            // Parse the returned Xml
            System.Xml.XmlDocument ConfigDoc = new System.Xml.XmlDocument();
            ConfigDoc.LoadXml(returnValue);

            System.Xml.XmlNode node = ConfigDoc.SelectSingleNode("/ExecuteCall/Result");
            bool result = bool.Parse(node.InnerText);
            return result;
        }

        /// <summary>
        /// Returns true if the the sampler is in virtual mode.
        /// </summary>
        /// <returns>True if in virtual mode, else false.</returns>
        /// <exception cref="Exception">
        ///  <para>May throw an <see cref="Exception"/> if the call times out.</para>
        /// </exception>
        public bool IsVirtualMode()
        {
            string returnValue = ExecuteCall("IsVirtualMode");

            // Parse the returned Xml
            System.Xml.XmlDocument ConfigDoc = new System.Xml.XmlDocument();
            ConfigDoc.LoadXml(returnValue);

            System.Xml.XmlNode node = ConfigDoc.SelectSingleNode("/ExecuteCall/Result");
            bool result = bool.Parse(node.InnerText);
            return result;
        }

        /// <summary>
        /// Gets the sampler device name.
        /// </summary>
        /// <returns>The sampler device name.</returns>
        /// <exception cref="Exception">
        ///  <para>May throw an <see cref="Exception"/> if the call times out.</para>
        /// </exception>
        public string GetSamplerDeviceName()
        {
            string returnValue = ExecuteCall("GetSamplerDeviceName");

            // Parse the returned Xml
            System.Xml.XmlDocument ConfigDoc = new System.Xml.XmlDocument();
            ConfigDoc.LoadXml(returnValue);

            System.Xml.XmlNode node = ConfigDoc.SelectSingleNode("/ExecuteCall/Result");
            string result = node.InnerText;
            return result;
        }

        /// <summary>
        /// Raised by client when Purging isw reported to have started.
        /// </summary>
        public event PortEventHandler OnPurgeStarted;

        /// <summary>
        /// Raised by client whenes Purging is reported to have stopped.
        /// </summary>
        public event PortEventHandler OnPurgeStopped;

        /// <summary>
        /// Raised by client when error occurs in Purging.
        /// </summary>
        public event PortErrorHandler OnPurgeError;

        /// <summary>
        /// Instrument driver calls this method directly without using the Wrapped functions.
        /// </summary>
        /// <param name="callToCall">Call to call</param>
        /// <returns>Xml string.</returns>
        public string ExecuteCall(string callToCall)
        {
            // enter lock
            lock (MyDDKImpl)
            {
                // Reset WaitEvent
                m_waitExecuteCallHasReturned.Reset();
                m_pendingCall = callToCall;

                // The driver and port names are joined with a single backslash to form the
                // identifier that routes the reply back to this port.
                string PortIdentifier = this.DriverName + "\\" + this.PortName;

                ExecuteCallFE tMyReplyMessage = new ExecuteCallFE();
                // Message type being sent
                tMyReplyMessage.Type = FifoElement_Type.IsSamplerPurging;
                // The function name and identifier go into the XML unescaped, so a name containing
                // '<' or '&' makes the request malformed.
                string strMessageToSend = @"<ExecuteCall>";
                strMessageToSend += @"<PortIdentifier>" + PortIdentifier + @"</PortIdentifier>";
                strMessageToSend += @"<PortType>samplerPurgePort</PortType>";
                strMessageToSend += @"<FunctionName>" + callToCall + @"</FunctionName>";
                strMessageToSend += @"</ExecuteCall>";

                // Send message to fifo
                tMyReplyMessage.DataSize = (strMessageToSend.Length + 1) * 2;
                // The handle is reset before the request is written, so a reply that arrives
                // before WaitOne still counts and no earlier reply is read by mistake.
                MyDDKImpl.WriteToReplyFifo(tMyReplyMessage, strMessageToSend);

                // Wait for AVC to return values
                if (!m_waitExecuteCallHasReturned.WaitOne(10000, false))
                {
                    // an exception is thrown if a timeout occurs
                    throw new Exception(string.Format(Properties.Resources.ISamplerPurgePortExecuteCallTimedOut, m_driverName, m_portName, callToCall));
                }

                // This only holds the reply to this call because the lock on the shared DDK object
                // keeps one call in flight at a time.
                return m_lastResult;
            }
        }



        #region Internal methods

        /// <summary>
        /// Only for internal use. Do not call.
        /// </summary>
        /// <param name="result">The Xml result of a call or event.</param>
        public void ProcessResult(string result)
        {
            System.Xml.XmlDocument ConfigDoc = new System.Xml.XmlDocument();
            // ProcessResult runs outside the lock, so it must only set the handle after
            // m_lastResult has been stored.
            ConfigDoc.LoadXml(result);

            // A missing FunctionName node makes InnerText throw; an unknown name falls through the
            // switch and is ignored.
            string functionName = ConfigDoc.SelectSingleNode("/ExecuteCall/FunctionName").InnerText;

            switch (functionName)
            {
                case "IsPurging":
                case "IsReady":
                case "StartPurge":
                case "StopPurge":
                case "IsVirtualMode":
                case "GetSamplerDeviceName":
                case "GetStatus":
                    // Store the result before signalling, because the waiting thread reads
                    // m_lastResult as soon as the handle is set.
                    if (functionName == m_pendingCall)
                    {
                        m_lastResult = result;
                        m_waitExecuteCallHasReturned.Set();
                    }
                    break;
                case "OnPurgeStarted":
                    {
                        // The events are only raised when a handler is subscribed.
                        PortEventHandler startedHandler = OnPurgeStarted;
                        if (startedHandler != null)
                            startedHandler(this);
                        break;
                    }
                case "OnPurgeStopped":
                    {
                        PortEventHandler stoppedHandler = OnPurgeStopped;
                        if (stoppedHandler != null)
                            stoppedHandler(this);
                        break;
                    }
                case "OnPurgeError":
                    {
                        System.Xml.XmlNode codeNode = ConfigDoc.SelectSingleNode("/ExecuteCall/Exception/Code");
                        System.Xml.XmlNode messageNode = ConfigDoc.SelectSingleNode("/ExecuteCall/Exception/Message");

                        // The code is cast from unsigned to int in the same way as in IsReady.
                        int ErrorCode = (int)UInt32.Parse(codeNode.InnerText);
                        string ErrorMessage = messageNode.InnerText;

                        PortErrorHandler errorHandler = OnPurgeError;
                        if (errorHandler != null)
                            errorHandler(this, ErrorCode, ErrorMessage);
                        break;
                    }
            }
        }

        #endregion



    }
}
