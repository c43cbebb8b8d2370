using System;
using Mivotor.Torrerix.DDK;

namespace Mivotor.Torrerix.DDK.Implementation
{
    /// <summary>
    /// Implementation of a generic port in the Chromeleon timebase
    /// </summary>
    public class GenericPort_User : IGenericPort_User
    {
        private DDK MyDDKImpl;
        private string m_driverName;
        private string m_portName;
        private string m_lastResult;
        private System.Threading.EventWaitHandle m_waitExecuteCallHasReturned = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.ManualReset); // WaitHandle signalled when the result of a call has arrived
        private string m_friendlyTypeName = "Generic Port";

        /// <summary>
        /// This function need to be called to create the DDK port object.
        /// </summary>
        /// <param name="myDDK">The DDK object.</param>
        /// <param name="driverName">Instrument name as defined by user in configuration page.</param>
        /// <param name="portName">Port name.</param>
        public GenericPort_User(DDK myDDK, string driverName, string portName)
        {
            // Fill in parameters
            MyDDKImpl = myDDK;
            m_driverName = driverName;
            m_portName = portName;
        }

        /// <summary>
        /// Performs a port specific call
        /// </summary>
        /// <param name="someXml">a valid XML string.</param>
        /// <exception cref="Exception">
        ///  <para>May throw an <see cref="Exception"/> if the call times out.</para>
        /// </exception>
        public string PortCall(string someXml)
        {
            // The reply is parsed here, and an empty or malformed reply makes LoadXml throw an
            // XmlException.
            string returnValue = ExecuteCall(someXml);

            // Parse the returned Xml
            System.Xml.XmlDocument ConfigDoc = new System.Xml.XmlDocument();
            ConfigDoc.LoadXml(returnValue);

            System.Xml.XmlNode node = ConfigDoc.SelectSingleNode("/ExecuteCall/Result");

            // InnerXml is returned so that markup inside Result reaches the caller unchanged;
            // InnerText would strip it.
            return node.InnerXml;
        }



        /// <summary>
        /// Raised by client when an asynchronous event occurs in the port.
        /// </summary>
        public event PortEventHandlerEx OnAsyncEvent;

        /// <summary>
        /// Raised by client when an asynchronous error occurs in the port.
        /// </summary>
        public event PortErrorHandler OnAsyncError;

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

        /// <summary>
        /// Instrument driver calls this method directly without using the Wrapped functions.
        /// </summary>
        /// <param name="someXml">String containing valid Xml starting with &lt;PortCall&gt;</param>
        /// <returns>Xml string.</returns>
        public string ExecuteCall(string someXml)
        {
            // Every request from this port has the same function name, so ProcessResult can match
            // a reply only by that name and the lock keeps one request pending.
            string callToCall = "PortCall";

            // enter lock
            lock (MyDDKImpl)
            {
                // Reset WaitEvent
                m_waitExecuteCallHasReturned.Reset();

                string PortIdentifier = this.DriverName + "\\" + this.PortName;

                ExecuteCallFE tMyReplyMessage = new ExecuteCallFE();
                // Message type being sent
                tMyReplyMessage.Type = FifoElement_Type.DDKImpl_EXECUTE_CALL;
                string strMessageToSend = @"<ExecuteCall>";
                strMessageToSend += @"<PortIdentifier>" + PortIdentifier + @"</PortIdentifier>";
                strMessageToSend += @"<PortType>genericPort</PortType>";
                strMessageToSend += @"<FunctionName>" + callToCall + @"</FunctionName>";
                // someXml is embedded as raw markup, not escaped, so it must be well-formed or the
                // whole request will not parse.
                strMessageToSend += @"<Parameter>" + someXml + @"</Parameter>";
                strMessageToSend += @"</ExecuteCall>";

                // Send message to fifo
                tMyReplyMessage.DataSize = (strMessageToSend.Length + 1) * 2;
                MyDDKImpl.WriteToReplyFifo(tMyReplyMessage, strMessageToSend);

                // Wait for AVC to return values
                if (!m_waitExecuteCallHasReturned.WaitOne(10000, false))
                {
                    // an exception is thrown if a timeout occurs
                    throw new Exception(string.Format(Properties.Resources.IGenericPortExecuteCallTimedOut, m_driverName, m_portName, callToCall));
                }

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
            ConfigDoc.LoadXml(result);

            string functionName = ConfigDoc.SelectSingleNode("/ExecuteCall/FunctionName").InnerText;

            switch (functionName)
            {
                case "PortCall":
                    // Store the result before signalling, because the waiting thread reads
                    // m_lastResult as soon as the handle is set.
                    m_lastResult = result;
                    m_waitExecuteCallHasReturned.Set();
                    break;
                case "OnAsyncEvent":
                    {
                        string someXml= ConfigDoc.SelectSingleNode("/ExecuteCall/Result").InnerXml;

                        // The events are only raised when a handler is subscribed.
                        if (OnAsyncEvent != null)
                            OnAsyncEvent(this, someXml);
                    }
                    break;
                case "OnAsyncError":
                    {
                        System.Xml.XmlNode codeNode = ConfigDoc.SelectSingleNode("/ExecuteCall/Exception/Code");
                        System.Xml.XmlNode messageNode = ConfigDoc.SelectSingleNode("/ExecuteCall/Exception/Message");

                        // The code is read as unsigned and cast to int, so 4294967295 becomes -1.
                        int ErrorCode = (int)UInt32.Parse(codeNode.InnerText);
                        string ErrorMessage = messageNode.InnerText;

                        if (OnAsyncError != null)
                            OnAsyncError(this, ErrorCode, ErrorMessage);
                        break;
                    }
            }
        }

        #endregion



    }
}
