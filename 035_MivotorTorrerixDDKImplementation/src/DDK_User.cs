using Mivotor.Torrerix.Symbols;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Xml;

namespace Mivotor.Torrerix.DDK.Implementation
{
    /// <summary>
    /// This class is the DDK implementation. It also implements the 'real'
    /// ports (= not the mock ports).
    /// </summary>
    public partial class DDK : IDDK
    {
        /// <summary>
        /// Splits the input string into chunks (= substrings) and exposes 
        /// the chunks as IEnumerable&lt;string>.
        /// </summary>
        IEnumerable<string> SplitInChunks(string input)
        {
            // A chunk size of 4 splits a 10-character string into chunks of 4, 4 and 2 characters.
            // The startIndex == 0 test makes an empty input yield exactly one empty chunk rather
            // than none.
            int length = input.Length;
            for (int startIndex = 0; startIndex == 0 || startIndex < length; startIndex += DEFAULT_CHUNK_SIZE)
            {
                // The chunk that reaches the end of the string takes the remainder, so a string
                // whose length is an exact multiple of the chunk size ends with a full chunk and
                // no trailing empty one.
                if (length - startIndex > DEFAULT_CHUNK_SIZE)
                    yield return input.Substring(startIndex, DEFAULT_CHUNK_SIZE);
                else
		    yield return input.Substring(startIndex);
            }
        }
    }

    /// <summary>
    /// This class implements the IAdcPort_User ddk user interface for
    /// managing an ADC port.
    /// </summary>
    public class AdcPort_User : IAdcPort_User
    {
        /// <summary>
        /// All port objects built on the same DDK lock on this instance in ExecuteCall, so only one
        /// blocking call runs at a time across all of those ports.
        /// </summary>
        DDK MyDDKImpl = null;

        private string m_driverName;
        private string m_portName;
        private string m_friendlyTypeName = "ADC Port";
        private string m_lastResult;
        /// <summary>
        /// This is a manual-reset event: once ProcessResult sets it, it stays signalled until the
        /// next ExecuteCall resets it.
        /// </summary>
        private EventWaitHandle m_waitExecuteCallHasReturned =
            new EventWaitHandle(false, EventResetMode.ManualReset);
        /// <summary>
        /// The timer raises Elapsed on a thread-pool thread. Each tick therefore makes a blocking
        /// GetAcqData call from a thread other than the caller's.
        /// </summary>
        private System.Timers.Timer m_dataPollTimer;

        /// <summary>
        /// Constructor of the ADC port.
        /// </summary>
        public AdcPort_User(DDK myDDK, string driverName, string portName)
        {
            MyDDKImpl = myDDK;
            m_driverName = driverName;
            m_portName = portName;

            // initialize the timer used to periodically poll for data
            m_dataPollTimer = new System.Timers.Timer(250.0d);
            // Polling starts only when AcquisitionOn enables the timer and stops when
            // AcquisitionOff disables it.
            m_dataPollTimer.Elapsed +=
                new ElapsedEventHandler(OnDataPollTimerElapsed);
            m_dataPollTimer.Enabled = false;
        }

        #region IPort_User member

        /// <summary>
        /// Returns the driver name.
        /// Note that this name is determined by the .cfg ini file name and
        /// cannot be altered.
        /// </summary>
        public string DriverName
        {
            get
            {
                return m_driverName;
            }
            // Values assigned here are discarded. The name given to the constructor is always the
            // one returned.
            set {}
        }

        /// <summary>
        /// Returns the friendly type name.
        /// This name is hardcoded in the respective port implementations.
        /// </summary>
        public string FriendlyTypeName
        {
            get { return m_friendlyTypeName; }
        }

        /// <summary>
        /// Returns the user defined port name.
        /// Note that the port name is chosen by the C# developer.
        /// </summary>
        public string PortName
        {
            get
            {
                return m_portName;
            }
        }

        #endregion

        #region ADC Port specific implementation

        /// <summary>
        /// Without a parameter, no Parameter element is written into the message.
        /// </summary>
        private string ExecuteCall(string callToCall)
        {
            return ExecuteCall(callToCall, null);
        }

        /// <summary>
        /// Execute function call, block until reply has arrived and
        /// store result.
        /// </summary>
        /// <param name="functionName">The function to call.</param>
        /// <param name="parameter">Optional parameter for the call.</param>
        private string ExecuteCall(string functionName, string parameter)
        {
            // The lock covers the whole round trip from reset to return. Two calls on ports
            // sharing this DDK therefore cannot overwrite each other's stored result or consume
            // each other's signal.
            lock (MyDDKImpl)
            {
                // The event is reset before the request is written. This way a signal left over
                // from an earlier reply cannot release this wait before its own reply arrives.
                m_waitExecuteCallHasReturned.Reset();

                // determine driver name and port name
                string driverPortName = DriverName + "\\" + PortName;

                // generate execute call message
                ExecuteCallFE feExecuteCall = new ExecuteCallFE();
                // The function name and parameter are concatenated into the XML as they are, so
                // any markup characters they contain become part of the message.
                feExecuteCall.Type = FifoElement_Type.DDKImpl_EXECUTE_CALL;
                string xmlSource = "<ExecuteCall>";
                xmlSource += "<PortIdentifier>" + driverPortName + "</PortIdentifier>";
                xmlSource += "<PortType>adcPort</PortType>";
                xmlSource += "<FunctionName>" + functionName + "</FunctionName>";
                // Both null and empty parameters leave out the Parameter element.
                if (!string.IsNullOrEmpty(parameter))
                    xmlSource += "<Parameter>" + parameter + "</Parameter>";
                xmlSource += "</ExecuteCall>";
                // The size is two bytes per UTF-16 character plus one terminating character. For
                // example, a 100-character message gives (100 + 1) * 2 = 202 bytes.
                feExecuteCall.DataSize = (xmlSource.Length + 1) * 2;

                // generate source for the message           
                MyDDKImpl.WriteToReplyFifo(feExecuteCall, xmlSource, -1);

                // wait until result has arrived
                if (!m_waitExecuteCallHasReturned.WaitOne(10000, false))
                {
                    // The wait gives up after 10000 ms, and the call then fails with an exception
                    // naming the driver, port and function. m_lastResult is not changed on this
                    // path.
                    string errorText = 
                        string.Format(Properties.Resources.IInputPortExecuteCallTimedOut,
                            m_driverName, m_portName, functionName);
                    throw new Exception(errorText);
                }

                // return stored result
                return m_lastResult;
            }
        }

        /// <summary>
        /// Processes the reply message of an execute call and stores its result.
        /// </summary>
        public void ProcessResult(string result)
        {
            XmlDocument xDocReplyMessage = new XmlDocument();
            // This runs on the thread that delivers replies and messages, not on the thread
            // blocked in ExecuteCall.
            xDocReplyMessage.LoadXml(result);

            XmlNode nodeFunctionName = xDocReplyMessage.SelectSingleNode("/ExecuteCall/FunctionName");
            XmlNode nodeResult = xDocReplyMessage.SelectSingleNode("/ExecuteCall/Result");

            // For this port, only the text of the Result element is kept, not the whole reply. The
            // callers parse that plain text.
            string functionName = nodeFunctionName.InnerText;

            // A reply whose function name is not listed leaves the waiting call unreleased, so
            // that call ends with the timeout exception.
            switch (functionName)
            {
                case "mVFactor":
                case "AcqOn":
                case "AcqOff":
                case "GetAcqData":
                case "GetSupportedDataCollectionRates":
                case "SetDataCollectionRate":
                    // A reply without a Result element stores an empty string.
                    // GetSupportedDataCollectionRates turns that into null.
                    if (nodeResult == null)
                        m_lastResult = string.Empty;
                    else
                        m_lastResult = nodeResult.InnerText;
                    m_waitExecuteCallHasReturned.Set();
                    break;
            }
        }

        #endregion

        #region IAdcPort_User members

        /// <summary>
        /// The event that is fired if a CDS/FAQ error has been detected.
        /// </summary>
        public event PortErrorHandler OnDataError;

        /// <summary>
        /// The event that is fired when new acquisition data is available.
        /// </summary>
        public event PortEventHandlerAD OnDataAcquired;

        /// <summary>
        /// Gets the signal factor.
        /// </summary>
        public double GetStandardSignalFactor()
        {
            // The factor is parsed with the invariant culture, so the reply must use '.' as the
            // decimal separator.
            return double.Parse(ExecuteCall("mVFactor"),
                System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Turns acquisition on.
        /// </summary>
        public bool AcquisitionOn()
        {
            // The timer is enabled only after the call returns. If AcqOn times out, the exception
            // leaves polling off.
            ExecuteCall("AcqOn");
            m_dataPollTimer.Enabled = true;
            return true;
        }

        /// <summary>
        /// Turns acquisition off.
        /// </summary>
        public bool AcquisitionOff()
        {
            // If AcqOff times out, the exception leaves the timer running, and polling goes on.
            ExecuteCall("AcqOff");
            m_dataPollTimer.Enabled = false;
            return true;
        }

        /// <summary>
        /// Returns an array with supported data collection rates.
        /// </summary>
        public double[] GetSupportedDataCollectionRates()
        {
            string resultText = ExecuteCall("GetSupportedDataCollectionRates");
            if (string.IsNullOrEmpty(resultText))
                return null;

            // The reply is a comma-separated list. For example, "1,2.5,10" gives { 1.0, 2.5, 10.0
            // }.
            string[] resultTexts = resultText.Split(new char[] { ',' });

            double[] result = new double[resultTexts.Length];
            for (int i = 0; i < resultTexts.Length; i++)
            {
                result[i] = double.Parse(resultTexts[i],
                    System.Globalization.CultureInfo.InvariantCulture);
            }

            return result;
        }

        /// <summary>
        /// Sets the data collection rate.
        /// </summary>
        /// <param name="dataRate">The data collection rate.</param>
        public void SetDataCollectionRate(double dataRate)
        {
            // The rate is formatted with the invariant culture to match the parsing on the reply
            // side. For example, 2.5 is sent as "2.5".
            ExecuteCall("SetDataCollectionRate",
                dataRate.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Event handler for regularly polling acquisition data.
        /// </summary>
        private void OnDataPollTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // The reply holds an error code followed by samples, all comma-separated. For example,
            // "0,12,-3" gives error code 0 and data { 12, -3 }.
            string[] results = ExecuteCall("GetAcqData").Split(new char[] { ',' });
            int errorCode = int.Parse(results[0],
                    System.Globalization.CultureInfo.InvariantCulture);

            // A code of zero delivers the samples. A reply of just "0" raises OnDataAcquired with
            // an empty array.
            if (errorCode == 0)
            {
                // The first element is the error code, so the sample array is one shorter than the
                // split result.
                int[] data = new int[results.Length - 1];
                for (int index = 0; index < data.Length; index++)
                    data[index] = int.Parse(results[index + 1],
                        System.Globalization.CultureInfo.InvariantCulture);

                if (OnDataAcquired != null)
                    OnDataAcquired(this, data);
            }
            else if (errorCode < 0)
            {
                if (OnDataError != null)
                    OnDataError(this, errorCode, string.Empty);
            }
        }

        #endregion
    }

    /// <summary>
    /// This class implements the IInputPort_User ddk user interface for
    /// managing an input port.
    /// </summary>
    public class InputPort_User : IInputPort_User
    {
        DDK MyDDKImpl = null;

        private string m_driverName;
        private string m_portName;
        private string m_friendlyTypeName = "Input Port";
        private string m_lastResult;
        private EventWaitHandle m_waitExecuteCallHasReturned =
            new EventWaitHandle(false, EventResetMode.ManualReset);

        /// <summary>
        /// Constructor of the input port.
        /// </summary>
        public InputPort_User(DDK myDDK, string driverName, string portName)
        {
            MyDDKImpl = myDDK;
            m_driverName = driverName;
            m_portName = portName;
        }

        #region IPort_User member

        /// <summary>
        /// Returns the driver name.
        /// Note that this name is determined by the .cfg ini file name and
        /// cannot be altered.
        /// </summary>
        public string DriverName
        {
            get
            {
                return m_driverName;
            }
            set { }
        }

        /// <summary>
        /// Returns the friendly type name.
        /// This name is hardcoded in the respective port implementations.
        /// </summary>
        public string FriendlyTypeName
        {
            get { return m_friendlyTypeName; }
        }

        /// <summary>
        /// Returns the user defined port name.
        /// Note that the port name is chosen by the C# developer.
        /// </summary>
        public string PortName
        {
            get
            {
                return m_portName;
            }
        }

        #endregion


        #region Input Port specific implementation

        /// <summary>
        /// Synchronous call to an input port.
        /// This function will block until the reply has been received or until
        /// its timeout expires.
        /// Blocking is realized by an fifo-element of the type EXECUTE_CALL and
        /// a WaitEvent-object.
        /// </summary>
        /// <returns>Status of the input port. True is on, false is off.</returns>
        public bool GetStatus()
        {
            // Input port replies store the whole reply XML, so the Result element is extracted
            // here.
            string result = ExecuteCall("GetStatus");

            XmlDocument xDocResult = new XmlDocument();
            xDocResult.LoadXml(result);
            int i = int.Parse(xDocResult.SelectSingleNode("/ExecuteCall/Result").InnerText,
                System.Globalization.CultureInfo.InvariantCulture);

            // Zero means off. Any other integer, negative values included, means on.
            if (i == 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Execute function call, block until reply has arrived and
        /// store result.
        /// </summary>
        /// <param name="callToCall">The call to call.</param>
        public string ExecuteCall(string callToCall)
        {
            // This lock is shared with the other ports on the same DDK, so input port calls queue
            // behind them.
            lock (MyDDKImpl)
            {
                m_waitExecuteCallHasReturned.Reset();

                // determine driver name and port name
                string driverPortName = DriverName + "\\" + PortName;

                // generate execute call message
                ExecuteCallFE feExecuteCall = new ExecuteCallFE();
                feExecuteCall.Type = FifoElement_Type.DDKImpl_EXECUTE_CALL;
                string xmlSource = "<ExecuteCall>";
                xmlSource += "<PortIdentifier>" + driverPortName + "</PortIdentifier>";
                xmlSource += "<PortType>inputPort</PortType>";
                // No Parameter element is ever sent for input port calls.
                xmlSource += "<FunctionName>" + callToCall + "</FunctionName>";
                xmlSource += "</ExecuteCall>";
                feExecuteCall.DataSize = (xmlSource.Length + 1) * 2;

                // generate source for the message           
                MyDDKImpl.WriteToReplyFifo(feExecuteCall, xmlSource, -1);

                // wait until result has arrived
                if (!m_waitExecuteCallHasReturned.WaitOne(10000, false))
                {
                    string errorText = 
                        string.Format(Properties.Resources.IInputPortExecuteCallTimedOut,
                            m_driverName, m_portName, callToCall);
                    throw new Exception(errorText);
                }

                // return stored result
                return m_lastResult;
            }
        }

        /// <summary>
        /// Processes the reply message of GetStatus.
        /// </summary>
        public void ProcessResult(string result)
        {
            XmlDocument xDocReplyMessage = new XmlDocument();
            xDocReplyMessage.LoadXml(result);

            XmlNode nodeFunctionName = xDocReplyMessage.SelectSingleNode("/ExecuteCall/FunctionName");
            string functionName = nodeFunctionName.InnerText;
            // Only GetStatus replies release the waiting call. Any other function name is ignored.
            if (functionName == "GetStatus")
            {
                // The whole reply document is stored here, not just its Result text.
                m_lastResult = result;
                m_waitExecuteCallHasReturned.Set();
            }
        }

        #endregion
    }

    /// <summary>
    /// This class implements the IRelayPort_User ddk user interface for
    /// managing a relay port.
    /// </summary>
    public class RelayPort_User : IRelayPort_User
    {
        DDK MyDDKImpl = null;

        private string m_driverName;
        private string m_portName;
        private string m_friendlyTypeName = "Relay Port";
        private string m_lastResult;
        private EventWaitHandle m_waitExecuteCallHasReturned =
            new EventWaitHandle(false, EventResetMode.ManualReset);

        /// <summary>
        /// Constructor of the relay port.
        /// </summary>
        public RelayPort_User(DDK myDDK, string driverName, string portName)
        {
            MyDDKImpl = myDDK;
            m_driverName = driverName;
            m_portName = portName;
        }

        /// <summary>
        /// Synchronous call to a relay port to get its status.
        /// This function will block until the reply has been received or until
        /// its timeout expires.
        /// Blocking is realized by an fifo-element of the type EXECUTE_CALL and
        /// a WaitEvent-object.
        /// </summary>
        /// <returns>Status of the relay port. True is on, false is off.</returns>
        public bool GetStatus()
        {
            string result = ExecuteCall("GetStatus", null);

            XmlDocument xDocResult = new XmlDocument();
            xDocResult.LoadXml(result);
            int i = int.Parse(xDocResult.SelectSingleNode("/ExecuteCall/Result").InnerText,
                System.Globalization.CultureInfo.InvariantCulture);

            if (i == 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Sets the status.
        /// </summary>
        /// <param name="newStatus">The new status.</param>
        public void SetStatus(bool newStatus)
        {
            // The status is sent as "1" for on and "0" for off.
            ExecuteCall("SetStatus", (newStatus) ? "1" : "0");
        }
        #region IPort_User members

        /// <summary>
        /// Returns the driver name.
        /// Note that this name is determined by the .cfg ini file name and
        /// cannot be altered.
        /// </summary>
        public string DriverName
        {
            get
            {
                return m_driverName;
            }
            set { }
        }

        /// <summary>
        /// Returns the friendly type name.
        /// This name is hardcoded in the respective port implementations.
        /// </summary>
        public string FriendlyTypeName
        {
            get { return m_friendlyTypeName; }
        }

        /// <summary>
        /// Returns the user defined port name.
        /// Note that the port name is chosen by the C# developer.
        /// </summary>
        public string PortName
        {
            get
            {
                return m_portName;
            }
        }

        #endregion

        #region Relay Port specific implementation

        /// <summary>
        /// Execute function call, block until reply has arrived and
        /// store result.
        /// </summary>
        /// <param name="callToCall">The call to call.</param>
        /// <param name="parameter">Additional information for the call.</param>
        private string ExecuteCall(string callToCall, string parameter)
        {
            lock (MyDDKImpl)
            {
                m_waitExecuteCallHasReturned.Reset();

                // determine driver name and port name
                string driverPortName = DriverName + "\\" + PortName;

                // generate execute call message
                ExecuteCallFE feExecuteCall = new ExecuteCallFE();
                feExecuteCall.Type = FifoElement_Type.DDKImpl_EXECUTE_CALL;
                string xmlSource = "<ExecuteCall>";
                xmlSource += "<PortIdentifier>" + driverPortName + "</PortIdentifier>";
                xmlSource += "<PortType>relayPort</PortType>";
                xmlSource += "<FunctionName>" + callToCall + "</FunctionName>";
                // A parameter is sent only with SetStatus. For GetStatus it is dropped even when
                // it is not null.
                if (callToCall == "SetStatus")
                    xmlSource += "<Parameter>" + parameter + "</Parameter>";
                xmlSource += "</ExecuteCall>";
                feExecuteCall.DataSize = (xmlSource.Length + 1) * 2;

                // generate source for the message           
                MyDDKImpl.WriteToReplyFifo(feExecuteCall, xmlSource, -1);

                // wait until result has arrived
                if (!m_waitExecuteCallHasReturned.WaitOne(10000, false))
                {
                    string errorText = 
                        string.Format(Properties.Resources.IRelayPortExecuteCallTimedOut,
                            m_driverName, m_portName, callToCall);
                    throw new Exception(errorText);
                }

                // return stored result
                return m_lastResult;
            }
        }

        /// <summary>
        /// Processes the reply messages of GetStatus and SetStatus.
        /// </summary>
        public void ProcessResult(string result)
        {
            XmlDocument xDocReplyMessage = new XmlDocument();
            xDocReplyMessage.LoadXml(result);

            XmlNode nodeFunctionName = xDocReplyMessage.SelectSingleNode("/ExecuteCall/FunctionName");
            string functionName = nodeFunctionName.InnerText;
            switch (functionName)
            {
                case "GetStatus":
                    // Both cases store the full reply XML and release the waiter. The SetStatus
                    // reply is returned but not inspected by SetStatus.
                    m_lastResult = result;
                    m_waitExecuteCallHasReturned.Set();
                    break;
                case "SetStatus":
                    m_lastResult = result;
                    m_waitExecuteCallHasReturned.Set();
                    break;
            }
        }

        #endregion
    }

    /// <summary>
    /// This class implements the IPumpStrokePort_User ddk user interface for 
    /// managing a pump stroke port.
    /// </summary>
    public class PumpStrokePort_User : IPumpStrokePort_User
    {
        DDK MyDDKImpl = null;

        private string m_driverName;
        private string m_portName;
        private string m_friendlyTypeName = "Pump Stroke Port";
        private string m_lastResult;
        private EventWaitHandle m_waitExecuteCallHasReturned =
            new EventWaitHandle(false, EventResetMode.ManualReset);

        /// <summary>
        /// Constructor of the pump stroke port.
        /// </summary>
        public PumpStrokePort_User(DDK myDDK, string driverName, string portName)
        {
            MyDDKImpl = myDDK;
            m_driverName = driverName;
            m_portName = portName;
        }


        /// <summary>
        /// Gets the status of the pump and indicates wether the pump is ready
        /// in preparation for an acquisition.
        /// This function works like an execute call.
        /// </summary>
        /// <param name="errorCode">A pump or system error code.</param>
        /// <param name="errorMessage">A pump or system error message.</param>
        public bool IsReady(out int errorCode, out string errorMessage)
        {
            // The reply must contain Result, Exception/Code and Exception/Message. A missing
            // element makes the lines below fail before anything is returned.
            string result = ExecuteCall("IsReady");

            XmlDocument xDocResult = new XmlDocument();
            xDocResult.LoadXml(result);

            XmlNode nodeResult = xDocResult.SelectSingleNode("/ExecuteCall/Result");
            XmlNode nodeExceptionCode = xDocResult.SelectSingleNode("/ExecuteCall/Exception/Code");
            XmlNode nodeExceptionMessage = xDocResult.SelectSingleNode("/ExecuteCall/Exception/Message");

            // bool.Parse accepts only "True" or "False", ignoring case and surrounding whitespace.
            bool isReady = bool.Parse(nodeResult.InnerText);
            // The code is parsed as unsigned and then cast, so values above int.MaxValue wrap to
            // negative. For example, 4294967295 becomes -1.
            errorCode = (int)uint.Parse(nodeExceptionCode.InnerText);
            errorMessage = nodeExceptionMessage.InnerText;

            return isReady;
        }

        /// <summary>
        /// Starts a single sync cycle and with it a single pump stroke.
        /// </summary>
        public void StartSyncCycle()
        {
            // The reply content is not examined. Returning only shows that a StartSyncCycle reply
            // arrived within the timeout.
            ExecuteCall("StartSyncCycle");
        }

        /// <summary>
        /// Checks if the pump is currently performing a stroke.
        /// </summary>
        /// <returns>True if the pump is currently performing a stroke, false otherwise.</returns>
        public bool IsSyncing()
        {
            string result = ExecuteCall("IsSyncing");

            XmlDocument xDocResult = new XmlDocument();
            xDocResult.LoadXml(result);
            return bool.Parse(xDocResult.SelectSingleNode("/ExecuteCall/Result").InnerText);
        }

        /// <summary>
        /// Returns true if the configuration file does not compile to a real
        /// pump (e.g. the flow port connects to the simulation pump)
        /// Returns false if the config file does compile to a real pump type driver.
        /// </summary>
        public bool IsVirtualMode()
        {
            string result = ExecuteCall("IsVirtualMode");

            XmlDocument xDocResult = new XmlDocument();
            xDocResult.LoadXml(result);
            return bool.Parse(xDocResult.SelectSingleNode("/ExecuteCall/Result").InnerText);
        }

        /// <summary>
        /// Returns the pump device name.
        /// </summary>
        /// <returns>The pump device name.</returns>
        public string GetPumpDeviceName()
        {
            string result = ExecuteCall("GetPumpDeviceName");

            XmlDocument xDocResult = new XmlDocument();
            xDocResult.LoadXml(result);
            return xDocResult.SelectSingleNode("/ExecuteCall/Result").InnerText;
        }

        #region IPort_User member

        /// <summary>
        /// Returns the driver name.
        /// Note that this name is determined by the .cfg ini file name and
        /// cannot be altered.
        /// </summary>
        public string DriverName
        {
            get
            {
                return m_driverName;
            }
            set { }
        }

        /// <summary>
        /// Returns the friendly type name.
        /// This name is hardcoded in the respective port implementations.
        /// </summary>
        public string FriendlyTypeName
        {
            get { return m_friendlyTypeName; }
        }

        /// <summary>
        /// Returns the user defined port name.
        /// Note that the port name is chosen by the C# developer.
        /// </summary>
        public string PortName
        {
            get
            {
                return m_portName;
            }
        }

        #endregion

        #region Pump Stroke Port specific implementation

        /// <summary>
        /// Synchronous call to the pump.
        /// This function will block until the reply has been received or until
        /// its timeout expires.
        /// Blocking is realized by an fifo-element of the type EXECUTE_CALL and
        /// a WaitEvent-object.
        /// </summary>
        /// <param name="callToCall">The call to call.</param>
        public string ExecuteCall(string callToCall)
        {
            // Stroke port calls share the DDK-wide lock, so a slow reply here also delays calls on
            // other ports.
            lock (MyDDKImpl)
            {
                m_waitExecuteCallHasReturned.Reset();

                // determine driver name and port name
                string driverPortName = DriverName + "\\" + PortName;

                // generate execute call message
                ExecuteCallFE feExecuteCall = new ExecuteCallFE();
                feExecuteCall.Type = FifoElement_Type.DDKImpl_EXECUTE_CALL;
                string xmlSource = "<ExecuteCall>";
                xmlSource += "<PortIdentifier>" + driverPortName + "</PortIdentifier>";
                xmlSource += "<PortType>pumpStrokePort</PortType>";
                xmlSource += "<FunctionName>" + callToCall + "</FunctionName>";
                xmlSource += "</ExecuteCall>";
                feExecuteCall.DataSize = (xmlSource.Length + 1) * 2;

                // generate source for the message           
                MyDDKImpl.WriteToReplyFifo(feExecuteCall, xmlSource, -1);

                // wait until result has arrived
                if (!m_waitExecuteCallHasReturned.WaitOne(10000, false))
                {
                    string errorText = 
                        string.Format(Properties.Resources.IPumpStrokePortExecuteCallTimedOut,
                            m_driverName, m_portName, callToCall);
                    throw new Exception(errorText);
                }

                // return stored result
                return m_lastResult;
            }
        }

        /// <summary>
        /// Processes the reply messages of GetStatus, IsReady, StartSyncCycle, IsSyncing,
        /// IsVirtualMode and GetPumpDeviceName and fires the sync point and stroke error events.
        /// </summary>
        public void ProcessResult(string result)
        {
            XmlDocument xDocReplyMessage = new XmlDocument();
            xDocReplyMessage.LoadXml(result);

            XmlNode nodeFunctionName = xDocReplyMessage.SelectSingleNode("/ExecuteCall/FunctionName");
            string functionName = nodeFunctionName.InnerText;
            switch (functionName)
            {
                // GetStatus is accepted even though this class never sends it. A reply with that
                // name releases whichever call is currently waiting.
                case "GetStatus":
                case "IsReady":
                case "StartSyncCycle":
                case "IsSyncing":
                case "IsVirtualMode":
                case "GetPumpDeviceName":
                    m_lastResult = result;
                    m_waitExecuteCallHasReturned.Set();
                    break;

                // OnSyncPoint and OnStrokeError are unsolicited messages. They raise events on the
                // delivering thread and do not touch m_lastResult or the wait event.
                case "OnSyncPoint":
                    if (OnSyncPoint != null)
                        OnSyncPoint(this);
                    break;

                case "OnStrokeError":
                    XmlNode nodeExceptionCode = xDocReplyMessage.SelectSingleNode("/ExecuteCall/Exception/Code");
                    XmlNode nodeExceptionMessage = xDocReplyMessage.SelectSingleNode("/ExecuteCall/Exception/Message");

                    // The same unsigned-to-int wrap as in IsReady applies to stroke error codes.
                    int errorCode = (int)uint.Parse(nodeExceptionCode.InnerText);
                    string errorMessage = nodeExceptionMessage.InnerText;

                    if (OnStrokeError != null)
                        OnStrokeError(this, errorCode, errorMessage);
                    break;
            }
        }

        /// <summary>
        /// Event that gets triggered when the instrument or the system has to process a sync point.
        /// </summary>
        public event PortEventHandler OnSyncPoint;

        /// <summary>
        /// The event that is fired when an error occured during a stroke.
        /// </summary>
        public event PortErrorHandler OnStrokeError;

        #endregion
    }

    /// <summary>
    /// This class implements the IPumpFlowPort_User ddk user interface for
    /// managing a pump flow port.
    /// </summary>
    public class PumpFlowPort_User : IPumpFlowPort_User
    {
        DDK MyDDKImpl = null;

        private string m_driverName;
        private string m_portName;
        private string m_friendlyTypeName = "Pump Flow Port";
        private string m_lastResult;
        private EventWaitHandle m_waitExecuteCallHasReturned =
            new EventWaitHandle(false, EventResetMode.ManualReset);

        /// <summary>
        /// Constructor of the flow port
        /// </summary>
        public PumpFlowPort_User(DDK myDDK, string driverName, string portName)
        {
            MyDDKImpl = myDDK;
            m_driverName = driverName;
            m_portName = portName;
        }

        /// <summary>
        /// Returns the current flow rate.
        /// This function works like an execute call.
        /// </summary>
        /// <returns>The current flow rate.</returns>
        public float GetFlowRate()
        {
            // The rate is parsed with the invariant culture, so the reply must use '.' as the
            // decimal separator.
            string result = ExecuteCall("GetFlowRate");

            XmlDocument xDocResult = new XmlDocument();
            xDocResult.LoadXml(result);
            return float.Parse(xDocResult.SelectSingleNode("/ExecuteCall/Result").InnerText,
                System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the pump device name.
        /// </summary>
        /// <returns>The pump device name.</returns>
        public string GetPumpDeviceName()
        {
            string result = ExecuteCall("GetPumpDeviceName");

            XmlDocument xDocResult = new XmlDocument();
            xDocResult.LoadXml(result);
            return xDocResult.SelectSingleNode("/ExecuteCall/Result").InnerText;
        }

        /// <summary>
        /// Returns the pump type of the flow port.
        /// The value is the sum of all allocator types.
        /// </summary>
        /// <returns>The pump type.</returns>
        public int GetPumpFlowPortType()
        {
            // The Result text must be an integer in invariant form.
            string result = ExecuteCall("GetPumpFlowPortType");

            XmlDocument xDocResult = new XmlDocument();
            xDocResult.LoadXml(result);
            return int.Parse(xDocResult.SelectSingleNode("/ExecuteCall/Result").InnerText,
                System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the number of allocators according to the 
        /// type PumpFlowPort_AllocatorTypeEN.
        /// </summary>
        /// <param name="enType">The type of the allocator.</param>
        /// <returns>The number of allocators.</returns>
        public int GetTypeCount(PumpFlowPort_AllocatorTypeEN enType)
        {
            // The allocator type goes out as its integer value through the overload that adds a
            // Parameter element.
            string result = ExecuteCall("GetTypeCount", enType);

            XmlDocument xDocResult = new XmlDocument();
            xDocResult.LoadXml(result);
            return int.Parse(xDocResult.SelectSingleNode("/ExecuteCall/Result").InnerText,
                System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns true if the pump type is PumpType_CapillaryBinary or
        /// PumpType_CapillaryQuarternary, else the function returns false
        /// </summary>
        public bool IsCapillaryPumpType()
        {
            string result = ExecuteCall("IsCapillaryPumpType");

            XmlDocument xDocResult = new XmlDocument();
            xDocResult.LoadXml(result);
            return bool.Parse(xDocResult.SelectSingleNode("/ExecuteCall/Result").InnerText);
        }

        /// <summary>
        /// Indicates whether this flow port can be shared by several stroke ports.
        /// </summary>
        /// <returns>True if the flow port is shareable, false otherwise.</returns>
        public bool IsShareable()
        {
            // shareable is not supported
            return false;
        }

        /// <summary>
        /// Returns true if the configuration file does not compile to a real
        /// pump (e.g. the flow port connects to the simulation pump)
        /// Returns false if the config file does compile to a real pump type driver.
        /// </summary>
        public bool IsVirtualMode()
        {
            string result = ExecuteCall("IsVirtualMode");

            XmlDocument xDocResult = new XmlDocument();
            xDocResult.LoadXml(result);
            return bool.Parse(xDocResult.SelectSingleNode("/ExecuteCall/Result").InnerText);
        }

        #region IPort_User member

        /// <summary>
        /// Returns the driver name.
        /// Note that this name is determined by the .cfg ini file name and
        /// cannot be altered.
        /// </summary>
        public string DriverName
        {
            get
            {
                return m_driverName;
            }
            set { }
        }

        /// <summary>
        /// Returns the friendly type name.
        /// This name is hardcoded in the respective port implementations.
        /// </summary>
        public string FriendlyTypeName
        {
            get { return m_friendlyTypeName; }
        }

        /// <summary>
        /// Returns the user defined port name.
        /// Note that the port name is chosen by the C# developer.
        /// </summary>
        public string PortName
        {
            get
            {
                return m_portName;
            }
        }

        #endregion

        #region Pump Flow Port specific implementation
        /// <summary>
        /// Synchronous call to the pump.
        /// This function will block until the reply has been received or until
        /// its timeout expires.
        /// Blocking is realized by an fifo-element of the type EXECUTE_CALL and
        /// a WaitEvent-object.
        /// </summary>
        /// <param name="callToCall">The call to call.</param>
        public string ExecuteCall(string callToCall)
        {
            // The trace lines bracket the call. An "in" line with no matching "out" line marks a
            // call that timed out.
            Trace.WriteLine("in: ExecuteCall: " + callToCall);

            lock (MyDDKImpl)
            {
                // The event is reset inside the lock, before the request is written, for the same
                // reason as in the other ports.
                m_waitExecuteCallHasReturned.Reset();

                // determine driver name and port name
                string driverPortName = DriverName + "\\" + PortName;

                // generate execute call message
                ExecuteCallFE feExecuteCall = new ExecuteCallFE();
                feExecuteCall.Type = FifoElement_Type.DDKImpl_EXECUTE_CALL;
                string xmlSource = "<ExecuteCall>";
                xmlSource += "<PortIdentifier>" + driverPortName + "</PortIdentifier>";
                xmlSource += "<PortType>pumpFlowPort</PortType>";
                xmlSource += "<FunctionName>" + callToCall + "</FunctionName>";
                xmlSource += "</ExecuteCall>";
                feExecuteCall.DataSize = (xmlSource.Length + 1) * 2;

                // generate source for the message           
                MyDDKImpl.WriteToReplyFifo(feExecuteCall, xmlSource, -1);

                // wait until result has arrived
                if (!m_waitExecuteCallHasReturned.WaitOne(10000, false))
                {
                    string errorText = 
                        string.Format(Properties.Resources.IPumpFlowPortExecuteCallTimedOut,
                            m_driverName, m_portName, callToCall);
                    throw new Exception(errorText);
                }

                Trace.WriteLine("out: ExecuteCall: " + callToCall);

                // return stored result
                return m_lastResult;
            }
        }

        /// <summary>
        /// Synchronous call to the pump.
        /// This function will block until the reply has been received or until
        /// its timeout expires.
        /// Blocking is realized by an fifo-element of the type EXECUTE_CALL and
        /// a WaitEvent-object.
        /// </summary>
        /// <param name="callToCall">The call to call.</param>
        /// <param name="enType">Type of the allocators.</param>
        public string ExecuteCall(string callToCall, PumpFlowPort_AllocatorTypeEN enType)
        {
            lock (MyDDKImpl)
            {
                m_waitExecuteCallHasReturned.Reset();

                // determine driver name and port name
                string driverPortName = DriverName + "\\" + PortName;

                // generate execute call message
                ExecuteCallFE feExecuteCall = new ExecuteCallFE();
                feExecuteCall.Type = FifoElement_Type.DDKImpl_EXECUTE_CALL;
                string xmlSource = "<ExecuteCall>";
                xmlSource += "<PortIdentifier>" + driverPortName + "</PortIdentifier>";
                xmlSource += "<PortType>pumpFlowPort</PortType>";
                xmlSource += "<FunctionName>" + callToCall + "</FunctionName>";
                // The enum is written as its underlying integer, not its name. The value therefore
                // depends on the enum's numeric assignments.
                xmlSource += "<Parameter>" + ((int)enType).ToString() + "</Parameter>";
                xmlSource += "</ExecuteCall>";
                feExecuteCall.DataSize = (xmlSource.Length + 1) * 2;

                // generate source for the message           
                MyDDKImpl.WriteToReplyFifo(feExecuteCall, xmlSource, -1);

                // wait until result has arrived
                if (!m_waitExecuteCallHasReturned.WaitOne(10000, false))
                {
                    string errorText = 
                        string.Format(Properties.Resources.IPumpFlowPortExecuteCallTimedOut,
                            m_driverName, m_portName, callToCall);
                    throw new Exception(errorText);
                }

                // return stored result
                return m_lastResult;
            }
        }

        /// <summary>
        /// Processes the reply messages of the flow port calls and fires the
        /// pump message and flow rate events.
        /// </summary>
        public void ProcessResult(string result)
        {
            XmlDocument xDocReplyMessage = new XmlDocument();
            xDocReplyMessage.LoadXml(result);

            XmlNode nodeFunctionName = xDocReplyMessage.SelectSingleNode("/ExecuteCall/FunctionName");
            string functionName = nodeFunctionName.InnerText;

                // Only the listed names release a waiting call.
                switch (functionName)
                {
                    case "GetFlowRate":
                    case "GetPumpFlowPortType":
                    case "GetTypeCount":
                    case "IsCapillaryPumpType":
                    case "IsVirtualMode":
                    case "GetPumpDeviceName":
                        m_lastResult = result;
                        m_waitExecuteCallHasReturned.Set();
                        break;

                    // Pump messages, flow rate changes and preflight notifications are pushed by
                    // the driver host. They raise events on the delivering thread and leave the
                    // pending call state alone.
                    case "FirePumpMessage":
                        // get information from xml message
                        int pumpMessage = int.Parse(xDocReplyMessage.SelectSingleNode("/ExecuteCall/PumpMsg").InnerText,
                            System.Globalization.CultureInfo.InvariantCulture);

                        // call C# event
                        if (OnPumpMessage != null)
                            OnPumpMessage(this, pumpMessage);
                        break;

                    case "FireSetFlowRate":
                        // get information from xml message
                        float flow_2 = float.Parse(xDocReplyMessage.SelectSingleNode("/ExecuteCall/FlValue").InnerText,
                            System.Globalization.CultureInfo.InvariantCulture);

                        // call C# event
                        if (OnSetFlowRate != null)
                            OnSetFlowRate(this, flow_2);
                        break;

                    case "PreflightOnSetFlowRate":
                        // get information from xml message
                        float flow = float.Parse(xDocReplyMessage.SelectSingleNode("/ExecuteCall/FlValue").InnerText,
                            System.Globalization.CultureInfo.InvariantCulture);
                        // PfIndex identifies the run whose preflight triggered this message.
                        // FindPfContext maps it to the run context passed to subscribers.
                        int index = int.Parse(xDocReplyMessage.SelectSingleNode("/ExecuteCall/PfIndex").InnerText,
                            System.Globalization.CultureInfo.InvariantCulture);

                        // Find run context that corresponds to this 'index'
                        IRunContext runContext = MyDDKImpl.FindPfContext(index);

                        if (PreflightOnSetFlowRate != null)
                            PreflightOnSetFlowRate(this, runContext, flow);
                        break;
                }            
        }

        /// <summary>
        /// The event that is fired when the pump executes a pump command.
        /// </summary>
        public event PortEventHandlerI OnPumpMessage;

        /// <summary>
        /// The event that is attempted to be fired when the instrument receives a new set flow rate value.
        /// The event is not fired if 'PreflightOnSetFlowRate' fires.
        /// The event is only fired if the pump executes the new flow rate value (and 'PreflightOnSetFlowRate'
        /// is not fired).
        /// The connected device decides if 'OnSetFlowRate' is fired.
        /// </summary>
        public event PortEventHandlerF OnSetFlowRate;

        /// <summary>
        /// The event that is attempted to be fired when the instrument receives a new set flow rate event.
        /// Attempted to be fired may happen when the flow rate did not change and after a Preflight
        /// no further flow rate changes will occur in that run (e.g. no gradient).
        /// The second timing argument of PreflightOnSetFlowRate uses 'isAttached' to test if the
        /// otherwise scheduled PFS_SetFlowRate is attached or not.
        /// Note that C# users may not expect to receive calls from different threads. So,
        /// if they are operating an Sample Changer or Column Compartment they may want to
        /// check the value of the argument Iruncontext.isRunning. This may support a decision
        /// to ignore a PreflightOnSetFlowRate event. This may happen if there could be runs pending
        /// in the context of the other flow port connected to the same valve.
        /// </summary>
        public event PortEventHandlerRCF PreflightOnSetFlowRate;

        #endregion

    }
}
