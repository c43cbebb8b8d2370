namespace Brimerel.SurveyorPlus.Pump
{
    #region Using directives

    using System;
    using System.Diagnostics;
    using Mivotor.Torrerix.Symbols;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using Brimerel.SurveyorPlus.Pump.Properties;

    #endregion

    /// <summary>
    /// Network communication with the pump.
    /// </summary>
    public class MelneNexComm : IMelneNexComm
    {
        #region Internal declaration

        /// <summary>
        /// Overlays four bytes on a float so the value can be rebuilt byte by byte. Which byte is
        /// least significant depends on the machine's endianness.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public class ByteArrayAsFloat
        {
            [FieldOffset(0)]
            public float fValue;
            [FieldOffset(0)]
            public byte bValue0;
            [FieldOffset(1)]
            public byte bValue1;
            [FieldOffset(2)]
            public byte bValue2;
            [FieldOffset(3)]
            public byte bValue3;
        }


        [StructLayout(LayoutKind.Explicit)]
        public class ByteArrayAsDWord
        {
            [FieldOffset(0)]
            public uint dwValue;
            [FieldOffset(0)]
            public byte bValue0;
            [FieldOffset(1)]
            public byte bValue1;
            [FieldOffset(2)]
            public byte bValue2;
            [FieldOffset(3)]
            public byte bValue3;
        }

        [StructLayout(LayoutKind.Explicit)]
        public class ByteArrayAsWord
        {
            [FieldOffset(0)]
            public ushort wValue;
            [FieldOffset(0)]
            public byte bValue0;
            [FieldOffset(1)]
            public byte bValue1;
        }

        /// <summary>
        /// The float at offset 0 covers only bytes 0 to 3. Bytes 4 to 7 do not affect dValue.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public class ByteArrayAsDouble
        {
            [FieldOffset(0)]
            public float dValue;
            [FieldOffset(0)]
            public byte bValue0;
            [FieldOffset(1)]
            public byte bValue1;
            [FieldOffset(2)]
            public byte bValue2;
            [FieldOffset(3)]
            public byte bValue3;
            [FieldOffset(4)]
            public byte bValue4;
            [FieldOffset(5)]
            public byte bValue5;
            [FieldOffset(6)]
            public byte bValue6;
            [FieldOffset(7)]
            public byte bValue7;
        }

        #endregion

        #region private members.

        // the root device pump.
        private MelneNexDevice m_MyDevice;
        // the network socket
        private Socket m_socClient;
        // messages
        private const string againMsg = "{A}";
        private const string beginMsg = "{B}";
        private const string connectMsg = "{C}";
        private const string disconnectMsg = "{D}";
        private const string endMsg = "{E}";
        private const string faultMsg = "{F}";
        private const string statusMsg = "{S}";
        private const string versionMsg = "{V}";
        // another flag to not update the oparation mode.
        private bool m_SuppressStatusUpdate;
        // status variables
        private bool? m_bHasError;
        private bool? m_bMotorOn;
        private bool? m_bProgramRunning;
        private bool? m_bFlowStable;
        private int? m_degasserStatus;
        private bool? m_bIsHoming;
        private bool? m_bIsInjectionHeld;

        private double? m_dRunTime;
        private double? m_dFlowRate;
        private double? m_dPressure;
        private double? m_dA;
        private double? m_dB;
        private double? m_dC;
        private double? m_dD;
        private string m_sPumpFirmwareVersion;
        private string m_sConverterFirmwareVersion;
        private double? m_dLowCutOffBar;
        private double? m_dHighCutOffBar;
        private double? m_dOperationTime;
        private double? m_dLeftSealVolume;
        private double? m_dRightSealVolume;
        private double? m_dPurgeTime;
        private int? m_iPurgeValve;
        private double? m_dCompressibility;
        private byte m_byLastErrorCode;

        #endregion

        #region internal methode

        /// <summary>
        /// Connect
        /// </summary>
        /// <param name="stackID">stack address</param>
        /// <param name="device">root device object</param>
        /// <param name="address">"host:port" of the pump where the configuration names one, else null</param>
        internal MelneNexComm(int stackID, MelneNexDevice device, string address)
        {
            this.m_MyDevice = device;

            // SelfTest has no effect on the instance. It only declares reference byte arrays.
            this.SelfTest();

            // The pump address is built from stackID on a fixed subnet. Only the third octet
            // changes, so stackID must be between 0 and 255 or Parse throws.
            IPEndPoint socEp = new IPEndPoint(IPAddress.Parse(string.Format("172.16.{0}.141", stackID, CultureInfo.InvariantCulture)),
                2001);
            if (!string.IsNullOrEmpty(address))
            {
                string[] hostPort = address.Split(':');
                socEp = new IPEndPoint(IPAddress.Parse(hostPort[0]), int.Parse(hostPort[1], CultureInfo.InvariantCulture));
            }

            m_socClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            // As the timeout condition is handled asynchronously we need to adjust the timeout
            // (default is 1 second) otherwise the communication with the pump is quite unreliable.

            m_socClient.SendTimeout = 1000 * 60;       // 1 minute           
            m_socClient.ReceiveTimeout = 1000 * 60;    // 1 minute

            // connect to the pump.
			m_socClient.Connect(socEp);

			// Wake-up connection, get pump to send us "Beginning" token even if we don't actually send a command.
			Send(connectMsg);  

            // ask for the firmware version.
            this.Send(versionMsg);
            // get the current pump status.
            this.Send(statusMsg);
            // Stop a possible program
            this.Send("KSTOP");
            // ask for the compressibility
            this.Send("GCOMP");
            // ask for pump firmware and model ID
            this.Send("GID");
            // ask for purge time
            this.Send("GPTIME");
            // ask for solenoid valve
            this.Send("GSV");
            // disable external start, stop functionalities
            this.Send("KEXTS=4");
            // disable temperature compensation
            this.Send("KEVENT=0");
            // Get wellness parameters
            this.GetWellness();
        }

        /// <summary>
        /// Send string and receive response (thread safe)
        /// </summary>
        /// <param name="message">string</param> message to send
        /// <returns>received buffer</returns>
        private void SendAndReceive(string message)
        {
            // Every request holds this lock until its reply is processed, so each reply pairs with
            // its own request. Download uses the same lock.
            lock (this)
            {
                // Messages that are already framed, such as "{S}", are sent unchanged. All other
                // messages are wrapped in "{B}" and "{E}".
                if (!message.StartsWith("{"))
                {
                    message = beginMsg + message + endMsg;
                }

                // Trace Handling
                Trace.WriteLine("S: " + message);

				//now send the previously constructed message.
				m_socClient.Send(StrToByteArray(message));

                byte[] rBuffer = new byte[256];

				//now receive whatever we get back...since this is a simple communication we don't have a specified max we expect to receive.
				m_socClient.Receive(rBuffer);

                // now process what we got so we can handle anything and anyway, happy or not, before returning the data to the caller.
                this.ProcessDataReceived(message, rBuffer);
            }
        }

        /// <summary>
        /// Processes the responses we get back from the instrument.
        /// </summary>
        /// <param name="message">string</param> message sent
        /// <param name="buffer">byte[]</param> response
        /// <returns>received buffer</returns>
        private void ProcessDataReceived(string message, byte[] buffer)
        {
            string response = new ASCIIEncoding().GetString(buffer);
            // The receive buffer is zero-filled, so the reply ends at the first NUL. If a reply
            // fills all 256 bytes, IndexOf returns -1 and Remove throws.
            response = response.Remove(response.IndexOf("\0"));
            Trace.WriteLine("R: " + response);

            // The reply is classified only by its leading token. A "{B}" reply is then routed by
            // the message that was sent, not by its own content.
            if (response.StartsWith(againMsg))
            {
                this.m_MyDevice.Device.AuditMessage(AuditLevel.MessageError,
                    Resources.ERR_RequestResend);
            }
            else if (response.StartsWith(beginMsg))
            {
                if (message.StartsWith(statusMsg))
                {
                    ProcessStatusResponse(response.Substring(3));
                    return;
                }

                if (message.StartsWith(versionMsg))
                {
                    ProcessVersionResponse(response.Substring(3));
                    return;
                }

                // These checks run after statusMsg and versionMsg, because those messages also
                // start with "{". "{B}MMON" and "{B}MTIME" must be tested before the general "{B}"
                // case, or they would reach the A-mode parser.
                if (message.StartsWith(beginMsg + "MMON"))
                {
                    // Drops "{B}" and two more characters, so the next character is the
                    // transmission error code.
                    response = response.Remove(0, beginMsg.Length);
                    response = response.Remove(0, 1);
                    response = response.Remove(0, 1);
                    // Takes the command text between "{B}" and "{E}". For "{B}MMON{E}" this gives
                    // "MMON".
                    CheckTransmissionError(message.Substring(3, message.Length - 6),
                        response.Substring(0, 1));

                    this.ProcessMMONResponse(buffer);
                    return;
                }

                if (message.StartsWith(beginMsg + "MTIME"))
                {
                    response = response.Remove(0, beginMsg.Length);
                    response = response.Remove(0, 1);
                    response = response.Remove(0, 1);
                    CheckTransmissionError(message.Substring(3, message.Length - 6),
                        response.Substring(0, 1));

                    this.ProcessMTIMEResponse(buffer);
                    return;
                }

                if (message.StartsWith(beginMsg))
                {
                    // Strips the 3-character begin and end tokens from both the message and the
                    // reply. A reply shorter than 6 characters makes Substring throw.
                    ProcessAModeResponse(message.Substring(3, message.Length - 6),
                        response.Substring(3, response.Length - 6), buffer);
                    return;
                }

                return;
            }
            else if (response.StartsWith(connectMsg))
            {
                // nothing to do...
                this.m_MyDevice.Device.AuditMessage(AuditLevel.MessageInformative, Resources.MSG_Connected);
                return;
            }
            else if (response.StartsWith(disconnectMsg))
            {
                // nothing to do...
                this.m_MyDevice.Device.AuditMessage(AuditLevel.MessageInformative, Resources.MSG_Disconnected);
                return;
            }
            else if (response.StartsWith(faultMsg))
            {
                string msg = string.Format(Resources.ERR_InvalidMessage, message);
                this.m_MyDevice.Device.AuditMessage(AuditLevel.MessageFatal, msg);
                return;
            }
            else
            {
                // error we don't know what we received!
                string msgerr = string.Format(Resources.ERR_UnknownResponse, response, message);
                this.m_MyDevice.Device.AuditMessage(AuditLevel.MessageFatal, msgerr);
            }
        }

        /// <summary>
        /// Processes the response we get back from the instrument.
        /// </summary>
        /// <param name="response">buffer</param> response
        /// <returns>received buffer</returns>
        private void ProcessStatusResponse(string response)
        {
            // The status value ends where the closing "{" token starts. If the reply has no "{",
            // Remove(-1) throws.
            response = response.Remove(response.IndexOf("{"));
            int iStatus = int.Parse(response, CultureInfo.InvariantCulture);

            // Bit 0 signals an error and bit 1 a fatal error. Both bits set m_bHasError. The
            // callback fires only on a transition, so a fatal error that follows a plain error is
            // not reported separately.
            if ((iStatus & 0x01) == 0x01)
            {
                if (!this.m_bHasError.HasValue || !this.m_bHasError.Value)
                {
                    this.m_MyDevice.OnError();
                    this.m_bHasError = true;
                }
            }
            if ((iStatus & 0x02) == 0x02)
            {
                if (!this.m_bHasError.HasValue || !this.m_bHasError.Value)
                {
                    this.m_MyDevice.OnFatalError();
                    this.m_bHasError = true;
                }
            }
            // The error flag clears only when both error bits are zero.
            if ((iStatus & 0x03) == 0x00)
            {
                this.m_bHasError = false;
            }
            if ((iStatus & 0x04) == 0x04)
            {
                // Each flag is null until the first status reply, which makes the first reply
                // always raise the matching On… callback. Afterwards a callback fires only when
                // the state changes.
                if (!this.m_bMotorOn.HasValue || !this.m_bMotorOn.Value)
                {
                    this.m_MyDevice.OnMotorOn();
                    this.m_bMotorOn = true;
                }
            }
            else
            {
                if (!this.m_bMotorOn.HasValue || this.m_bMotorOn.Value)
                {
                    this.m_MyDevice.OnMotorOff();
                    this.m_bMotorOn = false;
                }
            }
            if ((iStatus & 0x08) == 0x08)
            {
                if (!this.m_bProgramRunning.HasValue || !this.m_bProgramRunning.Value)
                {
                    this.m_MyDevice.OnProgRunning();
                    this.m_bProgramRunning = true;
                }
            }
            else
            {
                if (!this.m_bProgramRunning.HasValue || this.m_bProgramRunning.Value)
                {
                    this.m_MyDevice.OnProgStopped();
                    this.m_bProgramRunning = false;
                }
            }

            // Bits 4 and 5 together form a 2-bit degasser state. All four values are handled.
            int degasserStatus = (iStatus & 0x30);
            if (!this.m_degasserStatus.HasValue || degasserStatus != this.m_degasserStatus.Value)
            {
                switch (degasserStatus)
                {
                    case 0x00:
                        this.m_MyDevice.OnDegasserPumpingDown();
                        break;
                    case 0x10:
                        this.m_MyDevice.OnDegasserReady();
                        break;
                    case 0x20:
                        this.m_MyDevice.OnDegasserFailed();
                        break;
                    case 0x30:
                        this.m_MyDevice.OnDegasserVacuumLost();
                        break;
                }
                this.m_degasserStatus = degasserStatus;
            }

            if ((iStatus & 0x40) == 0x40)
            {
                if (!this.m_bFlowStable.HasValue || !this.m_bFlowStable.Value)
                {
                    this.m_MyDevice.OnFlowStable();
                    this.m_bFlowStable = true;
                }
            }
            else
            {
                if (!this.m_bFlowStable.HasValue || this.m_bFlowStable.Value)
                {
                    this.m_MyDevice.OnFlowNotStable();
                    this.m_bFlowStable = false;
                }
            }
            if ((iStatus & 0x80) == 0x80)
            {
                if (!this.m_bIsHoming.HasValue || !this.m_bIsHoming.Value)
                {
                    this.m_MyDevice.OnHoming();
                    this.m_bIsHoming = true;
                }
            }
            else
            {
                if (!this.m_bIsHoming.HasValue || this.m_bIsHoming.Value)
                {
                    this.m_MyDevice.OnNotHoming();
                    this.m_bIsHoming = false;
                }
            }
            // bit 8 : Injection held
            if ((iStatus & 0x100) == 0x100)
            {
                if (!this.m_bIsInjectionHeld.HasValue || !this.m_bIsInjectionHeld.Value)
                {
                    this.m_MyDevice.OnInjectionHeld();
                    this.m_bIsInjectionHeld = true;
                }
            }
            else
            {
                if (!this.m_bIsInjectionHeld.HasValue || this.m_bIsInjectionHeld.Value)
                {
                    this.m_MyDevice.OnInjectionNotHeld();
                    this.m_bIsInjectionHeld = false;
                }
            }

            // The error status of the root device will be used to forward the status
            if (this.m_bHasError.Value)
            {
                this.m_MyDevice.SetStatusError();
                return;
            }
            if (!this.m_bMotorOn.Value)
            {
                this.m_MyDevice.SetStatusOff();
                return;
            }
            if (this.m_bIsHoming.Value)
            {
                this.m_MyDevice.SetStatusHoming();
                return;
            }
            if (!this.m_bFlowStable.Value)
            {
                this.m_MyDevice.SetStatusStabilizing();
                return;
            }
            if (this.m_bProgramRunning.Value)
            {
                this.m_MyDevice.SetStatusRunning();
                return;
            }
            this.m_MyDevice.SetStatusReady();
        }

        /// <summary>
        /// Processes the response we get back from the instrument.
        /// </summary>
        /// <param name="response">buffer</param> response
        /// <returns>received buffer</returns>
        private void ProcessVersionResponse(string response)
        {
            response = response.Remove(response.IndexOf("{"));
            this.m_sConverterFirmwareVersion = response;
        }

        /// <summary>
        /// Processes the response we get back from the instrument.
        /// </summary>
        /// <param name="message">message sent</param>
        /// <param name="response">response received</param>
        /// <param name="buffer">buffer</param> response
        /// <returns>received buffer</returns>
        private void ProcessAModeResponse(string message, string response, byte[] buffer)
        {
            // Skips two characters to reach the transmission error code, then skips the code
            // itself.
            response = response.Remove(0, 1);
            response = response.Remove(0, 1);
            this.CheckTransmissionError(message, response.Substring(0, 1));
            response = response.Remove(0, 1);

            if (message.StartsWith("GCOMP"))
            {
                this.ProcessGCOMPResponse(buffer);
                return;
            }
            if (message.StartsWith("GID"))
            {
                this.ProcessGIDResponse(buffer);
                return;
            }
            if (message.StartsWith("GPMAX"))
            {
                this.ProcessGPMAXResponse(buffer);
                return;
            }
            if (message.StartsWith("GPMIN"))
            {
                this.ProcessGPMINResponse(buffer);
                return;
            }
            if (message.StartsWith("GPTIME"))
            {
                this.ProcessGPTIMEResponse(buffer);
                return;
            }
            if (message.StartsWith("GSV"))
            {
                this.ProcessGSVResponse(buffer);
                return;
            }
            // "K…" commands only acknowledge. The check for errors above is the only handling they
            // get.
            if (message.StartsWith("K"))
            {
                return;
            }
            if (message.StartsWith("MERRCD"))
            {
                this.ProcessMERRCDResponse(buffer);
                return;
            }
            if (message.StartsWith("MLSEAL"))
            {
                this.ProcessMLSEALResponse(buffer);
                return;
            }
            if (message.StartsWith("MOPTM"))
            {
                this.ProcessMOPTMResponse(buffer);
                return;
            }
            if (message.StartsWith("MRSEAL"))
            {
                this.ProcessMRSEALResponse(buffer);
                return;
            }
        }

        /// <summary>
        /// Check for possible communication errors
        /// </summary>
        /// <param name="message">message sent</param>
        /// <param name="response">received buffer</param>
        private void CheckTransmissionError(string message, string response)
        {
            // A space means no error. Any code not listed here, including a combination of bits,
            // is ignored without a message.
            switch (response)
            {
                case " ":
                    break;
                case "1":
                    // RECEPTION_ERROR
                    {
                        string errmsg = string.Format("Error while sending {0} - Reception error", message);
                        this.m_MyDevice.Device.AuditMessage(AuditLevel.MessageError,
                            errmsg);
                        break;
                    }
                case "2":
                    // INVALID_VALUE
                    {
                        string errmsg = string.Format("Error while sending {0} - Invalid value", message);
                        this.m_MyDevice.Device.AuditMessage(AuditLevel.MessageError,
                            errmsg);
                        break;
                    }
                case "4":
                    // FUNCTION_ERROR
                    {
                        string errmsg = string.Format("Error while sending {0} - Function error", message);
                        this.m_MyDevice.Device.AuditMessage(AuditLevel.MessageError,
                            errmsg);
                        break;
                    }
                case "8":
                    // INVALID_MODE
                    {
                        string errmsg = string.Format("Error while sending {0} - Invalid mode", message);
                        this.m_MyDevice.Device.AuditMessage(AuditLevel.MessageError,
                            errmsg);
                        break;
                    }
            }
        }

        /// <summary>
        /// Process the parsed response of GCOMP command
        /// </summary>
        /// <param name="buffer">received buffer</param>
        private void ProcessGCOMPResponse(byte[] buffer)
        {
            // Offset 7 skips the frame token, two more characters, the transmission error
            // character and one further character before the hex digits start.
            this.m_dCompressibility = ConvertToDouble(buffer, 7);
        }

        /// <summary>
        /// Process the parsed response of GID command
        /// </summary>
        /// <param name="buffer">received buffer</param>
        private void ProcessGIDResponse(byte[] buffer)
        {
            double ID = ConvertToDouble(buffer, 7);
            this.m_sPumpFirmwareVersion = ID.ToString("f2", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Process the parsed response of GPMIN command
        /// </summary>
        /// <param name="buffer">received buffer</param>
        private void ProcessGPMINResponse(byte[] buffer)
        {
            this.m_dLowCutOffBar = ConvertToDouble(buffer, 7);
        }

        /// <summary>
        /// Process the parsed response of GPMAX command
        /// </summary>
        /// <param name="buffer">received buffer</param>
        private void ProcessGPMAXResponse(byte[] buffer)
        {
            this.m_dHighCutOffBar = ConvertToDouble(buffer, 7);
        }

        /// <summary>
        /// Process the parsed response of GPTIME command
        /// </summary>
        /// <param name="buffer">received buffer</param>
        private void ProcessGPTIMEResponse(byte[] buffer)
        {
            this.m_dPurgeTime = ConvertToDouble(buffer, 7);
        }

        /// <summary>
        /// Process the parsed response of GSV command
        /// </summary>
        /// <param name="buffer">received buffer</param>
        private void ProcessGSVResponse(byte[] buffer)
        {
            this.m_iPurgeValve = (int)ConvertToDouble(buffer, 7);
        }


        /// <summary>
        /// Process the parsed response of MERRCD command
        /// </summary>
        /// <param name="buffer">received buffer</param>
        private void ProcessMERRCDResponse(byte[] buffer)
        {
            this.m_byLastErrorCode = (byte)ConvertToDouble(buffer, 7);
        }

        /// <summary>
        /// Process the parsed response of MLSEAL command
        /// </summary>
        /// <param name="buffer">received buffer</param>
        private void ProcessMLSEALResponse(byte[] buffer)
        {
            this.m_dLeftSealVolume = ConvertToDouble(buffer, 7);
        }

        /// <summary>
        /// Process the parsed response of MTIME command
        /// </summary>
        /// <param name="buffer">received buffer</param>
        private void ProcessMTIMEResponse(byte[] buffer)
        {
            this.m_dRunTime = ConvertToDouble(buffer, 7);
        }

        /// <summary>
        /// Process the parsed response of MMON command
        /// </summary>
        /// <param name="buffer">received buffer</param>
        private void ProcessMMONResponse(byte[] buffer)
        {
            // The values are raw 4-byte floats laid back to back from offset 6, in the order flow,
            // pressure, A, B, C, D. Each one is stored as a double.
            this.m_dFlowRate = ConvertToFloat(buffer, 6);
            this.m_dPressure = ConvertToFloat(buffer, 10);
            this.m_dA = ConvertToFloat(buffer, 14);
            this.m_dB = ConvertToFloat(buffer, 18);
            this.m_dC = ConvertToFloat(buffer, 22);
            this.m_dD = ConvertToFloat(buffer, 26);
        }

        /// <summary>
        /// Process the parsed response of MOPTM command
        /// </summary>
        /// <param name="buffer">received buffer</param>
        private void ProcessMOPTMResponse(byte[] buffer)
        {
            this.m_dOperationTime = ConvertToDouble(buffer, 7);
        }

        /// <summary>
        /// Process the parsed response of MRSEAL command
        /// </summary>
        /// <param name="buffer">received buffer</param>
        private void ProcessMRSEALResponse(byte[] buffer)
        {
            this.m_dRightSealVolume = ConvertToDouble(buffer, 7);
        }

        /// <summary>
        /// Converts a byte array to a float number
        /// </summary>
        /// <param name="buffer">the response byte array</param>
        /// <param name="startIndex">the start index in the byte array</param>
        /// <returns>the float value</returns>
        private double ConvertToFloat(byte[] buffer, int startIndex)
        {
            // Reads four raw binary bytes in wire order, with no hex decoding. MMON replies carry
            // binary floats, while the other replies carry hex text.
            ByteArrayAsFloat A = new ByteArrayAsFloat();
            A.bValue0 = buffer[startIndex++];
            A.bValue1 = buffer[startIndex++];
            A.bValue2 = buffer[startIndex++];
            A.bValue3 = buffer[startIndex++];
            return A.fValue;
        }

        /// <summary>
        /// Converts a byte array to a double number
        /// </summary>
        /// <param name="buffer">the response byte array</param>
        /// <param name="startIndex">the start index in the byte array</param>
        /// <returns>the float value</returns>
        private double ConvertToDouble(byte[] buffer, int startIndex)
        {
            // Parses eight ASCII hex digits at startIndex, the most significant byte first. They
            // fill bValue3 down to bValue0, so the float is assembled little-endian. For example,
            // the text "3F800000" gives bytes 00 00 80 3F, which read as 1.0f. The whole buffer,
            // including its trailing zero bytes, is decoded before the substring is taken.
            string str = new ASCIIEncoding().GetString(buffer);

            str = str.Substring(startIndex);

            ByteArrayAsFloat B = new ByteArrayAsFloat();
            B.bValue3 = Byte.Parse(str.Substring(0, 2), NumberStyles.HexNumber);
            B.bValue2 = Byte.Parse(str.Substring(2, 2), NumberStyles.HexNumber);
            B.bValue1 = Byte.Parse(str.Substring(4, 2), NumberStyles.HexNumber);
            B.bValue0 = Byte.Parse(str.Substring(6, 2), NumberStyles.HexNumber);

            return B.fValue;
        }

        /// <summary>
        /// Reference byte patterns for the internal float conversions.
        /// </summary>
        private void SelfTest()
        {
            byte[] Bytes = { 0x00, 0x00, 0x80, 0x3F };
            byte[] OneFloat = { 0x00, 0x00, 0x4A, 0x42 };
            byte[] NumberFiftyThree = { 0x00, 0x00, 0xC8, 0x42 };
            byte[] NumberTwenty = { 0x00, 0x00, 0xA0, 0x41 };
        }

        #endregion

        #region public members

        /// <summary>
        /// Get the cut off bar pressures of the pump
        /// </summary>
        /// <param name="LowCutOffBar">low pressure cut off</param>
        /// <param name="HighCutOffBar">high pressure cut off</param>
        public void GetPressureLimits(ref double LowCutOffBar, ref double HighCutOffBar)
        {
            this.Send("GPMIN");
            this.Send("GPMAX");
            // The reply handlers update the fields during Send. A value that has not been received
            // yet leaves the caller's ref argument unchanged.
            if (this.m_dLowCutOffBar.HasValue)
            {
                LowCutOffBar = this.m_dLowCutOffBar.Value;
            }
            if (this.m_dHighCutOffBar.HasValue)
            {
                HighCutOffBar = this.m_dHighCutOffBar.Value;
            }
        }

        /// <summary>
        /// Set the cut off bar pressures of the pump
        /// </summary>
        /// <param name="LowCutOffBar">low pressure cut off</param>
        /// <param name="HighCutOffBar">high pressure cut off</param>
        public void SetPressureLimits(double LowCutOffBar, double HighCutOffBar)
        {
            // "F0" rounds the limits to whole bar before they are sent.
            this.Send("KPMIN=" + LowCutOffBar.ToString("F0", CultureInfo.InvariantCulture));
            this.Send("KPMAX=" + HighCutOffBar.ToString("F0", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Operation Time in hours
        /// </summary>
        public double? OperationTime
        {
            get
            {
                return this.m_dOperationTime;
            }
        }

        /// <summary>
        /// Left seal accumulated flow in mL
        /// </summary>
        public double? LeftSealVolume
        {
            get
            {
                return this.m_dLeftSealVolume;
            }
        }

        /// <summary>
        /// Right seal accumulated flow in mL
        /// </summary>
        public double? RightSealVolume
        {
            get
            {
                return this.m_dRightSealVolume;
            }
        }

        /// <summary>
        /// Purge time duration
        /// </summary>
        public double? PurgeTime
        {
            get
            {
                return this.m_dPurgeTime;
            }
        }

        /// <summary>
        /// Solenoid valve index of degasser chamber A
        /// </summary>
        public int? PurgeValve
        {
            get
            {
                return this.m_iPurgeValve;
            }
        }

        /// <summary>
        /// Compressibility setting [10^(-6)]/bar
        /// </summary>
        public double? Compressibility
        {
            get
            {
                return this.m_dCompressibility;
            }
        }

        /// <summary>
        /// pump firmware version
        /// </summary>
        public string PumpFirmwareVersion
        {
            get
            {
                return this.m_sPumpFirmwareVersion;
            }
        }

        /// <summary>
        /// converter firmware version
        /// </summary>
        public string ConverterFirmwareVersion
        {
            get
            {
                return this.m_sConverterFirmwareVersion;
            }
        }

        /// <summary>
        /// Flow rate [ml/min]
        /// </summary>
        public double FlowMlPerMin
        {
            get
            {
                // Throws if no MMON reply has set the flow rate yet, including after Close.
                return this.m_dFlowRate.Value;
            }
            set
            {
                // The flow is sent with three decimals. For example, 1.25 is sent as
                // "KFLOW=1.250".
                this.Send("KFLOW=" + value.ToString("F3", CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Manage the disconnection
        /// </summary>
        public void Close()
        {
            try
            {
                if (m_socClient != null)
                {
                    // notify the disconnection.
                    this.Send(disconnectMsg);

                    // Closing of Network Connection
                    m_socClient.Close();
                }

                this.m_bHasError = null;
                this.m_bMotorOn = null;
                this.m_bProgramRunning = null;
                this.m_bFlowStable = null;
                this.m_degasserStatus = null;
                this.m_bIsHoming = null;
                this.m_bIsInjectionHeld = null;

                this.m_dRunTime = null;
                this.m_dFlowRate = null;
                this.m_dPressure = null;
                this.m_dA = null;
                this.m_dB = null;
                this.m_dC = null;
                this.m_dD = null;
                this.m_dLowCutOffBar = null;
                this.m_dHighCutOffBar = null;
                this.m_dOperationTime = null;
                this.m_dLeftSealVolume = null;
                this.m_dRightSealVolume = null;
                this.m_dPurgeTime = null;
                this.m_iPurgeValve = null;
                this.m_dCompressibility = null;
                this.m_byLastErrorCode = 0;
            }
            catch (Exception e)
            {
                this.m_MyDevice.Device.AuditMessage(AuditLevel.MessageError, e.Message);
            }

            this.m_socClient = null;
        }

        /// <summary>
        /// Set the proportions on the gradient pumps.
        /// </summary>
        /// <param name="dB">B composition</param>
        /// <param name="dC">C composition</param>
        /// <param name="dD">D composition</param>
        /// <param name="SetB">semaphore to indicate that component B was modified</param>
        /// <param name="SetC">semaphore to indicate that component C was modified</param>
        /// <param name="SetD">semaphore to indicate that component D was modified</param>
        /// <returns>true - if all goes well.</returns>
        public bool SetProportions(double dB, double dC, double dD, bool SetB, bool SetC, bool SetD)
        {
            try
            {
                // While this flag is set, GetRunTimeData skips MMON and returns null readings, so
                // the mix is not polled halfway through the change.
                this.m_SuppressStatusUpdate = true;
                // A does not come from the caller. It starts at 100 and absorbs whatever is needed
                // to make the total 100.
                int A = 100;
                int B = (int)Math.Round(dB);
                int C = (int)Math.Round(dC);
                int D = (int)Math.Round(dD);
                this.AdaptProportionsTo100(ref A, ref B, ref C, ref D, SetB, SetC, SetD);

                // we need to install it... so we need to avoid the 0 -> 100 issue, in case we start from another value instead
                // of 0, so we restrict the value to preserve 100 all the time.
                if (this.m_dB.HasValue && B <= (int)this.m_dB.Value)
                {
                    this.Send("KBCONC=" + B.ToString("F0", CultureInfo.InvariantCulture));
                }
                if (this.m_dC.HasValue && C <= (int)this.m_dC.Value)
                {
                    this.Send("KCCONC=" + C.ToString("F0", CultureInfo.InvariantCulture));
                }
                if (this.m_dD.HasValue && D <= (int)this.m_dD.Value)
                {
                    this.Send("KDCONC=" + D.ToString("F0", CultureInfo.InvariantCulture));
                }

                //OK now... we finally need to set the stupid value.
                this.Send("KBCONC=" + B.ToString("F0", CultureInfo.InvariantCulture));
                this.Send("KCCONC=" + C.ToString("F0", CultureInfo.InvariantCulture));
                this.Send("KDCONC=" + D.ToString("F0", CultureInfo.InvariantCulture));

                this.m_SuppressStatusUpdate = false;
                return true;
            }
            catch (Exception)
            {
                // The flag is reset on failure too. Otherwise run-time polling would stay
                // suppressed.
                this.m_SuppressStatusUpdate = false;
                return false;
            }
        }

        /// <summary>
        /// adapt proportions to 100
        /// </summary>
        /// <param name="A">A composition</param>
        /// <param name="B">B composition</param>
        /// <param name="C">C composition</param>
        /// <param name="D">D composition</param>
        /// <param name="SetB">semaphore to indicate that component B was modified</param>
        /// <param name="SetC">semaphore to indicate that component C was modified</param>
        /// <param name="SetD">semaphore to indicate that component D was modified</param>
        public void AdaptProportionsTo100(ref int A, ref int B, ref int C, ref int D, bool SetB, bool SetC, bool SetD)
        {
            // Remainder is what the total lacks to reach 100. For example, with A=100, B=30, C=0
            // and D=0, Remainder is -30 and A becomes 70. The adjustment goes to A first, then to
            // each component that was not set, in the order B, C, D.
            int Remainder = 100 - (D + C + B + A);
            // A is clipped to the range 0 to 100. Only the part that does not fit is carried on to
            // the next component.
            if (A + Remainder > 100)
            {
                // Non-Positive Remainder too big
                Remainder -= (100 - A);
                A = 100;
            }
            else if (A + Remainder < 0)
            {
                // Negative Remainder too big
                Remainder += A;
                A = 0;
            }
            else
            {
                A = A + Remainder;
                return;          // Remainder fits into A
            }


            if (SetB == false)
            {
                // Unset components are changed and sent to the pump straight away, with a warning.
                // A component that absorbs the rest of the Remainder ends the method.
                if (B + Remainder > 100)
                {
                    Remainder -= (100 - B);
                    B = 100;
                    this.m_MyDevice.Device.AuditMessage(AuditLevel.MessageWarning, Resources.ERR_EluentBChanged);
                    this.Send("KBCONC=" + B.ToString("F0", CultureInfo.InvariantCulture));
                }
                else if (B + Remainder < 0)
                {
                    Remainder += B;
                    B = 0;
                    this.m_MyDevice.Device.AuditMessage(AuditLevel.MessageWarning, Resources.ERR_EluentBChanged);
                    this.Send("KBCONC=" + B.ToString("F0", CultureInfo.InvariantCulture));
                }
                else
                {
                    B = B + Remainder;        // Remainder fits into B
                    this.m_MyDevice.Device.AuditMessage(AuditLevel.MessageWarning, Resources.ERR_EluentBChanged);
                    this.Send("KBCONC=" + B.ToString("F0", CultureInfo.InvariantCulture));
                    return;
                }
            }
            if (SetC == false)
            {
                if (C + Remainder > 100)
                {
                    Remainder -= (100 - C);
                    C = 100;
                    this.m_MyDevice.Device.AuditMessage(AuditLevel.MessageWarning, Resources.ERR_EluentCChanged);
                    this.Send("KCCONC=" + C.ToString("F0", CultureInfo.InvariantCulture));
                }
                else if (C + Remainder < 0)
                {
                    Remainder += C;
                    C = 0;
                    this.m_MyDevice.Device.AuditMessage(AuditLevel.MessageWarning, Resources.ERR_EluentCChanged);
                    this.Send("KCCONC=" + C.ToString("F0", CultureInfo.InvariantCulture));
                }
                else
                {
                    C = C + Remainder;        // Remainder fits into C'
                    this.m_MyDevice.Device.AuditMessage(AuditLevel.MessageWarning, Resources.ERR_EluentCChanged);
                    this.Send("KCCONC=" + C.ToString("F0", CultureInfo.InvariantCulture));
                    return;
                }
            }
            if (SetD == false)
            {
                if (D + Remainder > 100)
                {
                    Remainder -= (100 - D);
                    D = 100;
                    this.m_MyDevice.Device.AuditMessage(AuditLevel.MessageWarning, Resources.ERR_EluentDChanged);
                    this.Send("KDCONC=" + D.ToString("F0", CultureInfo.InvariantCulture));
                }
                else if (D + Remainder < 0)
                {
                    Remainder += D;
                    D = 0;
                    this.m_MyDevice.Device.AuditMessage(AuditLevel.MessageWarning, Resources.ERR_EluentDChanged);
                    this.Send("KDCONC=" + D.ToString("F0", CultureInfo.InvariantCulture));
                }
                else
                {
                    D = D + Remainder;        // Remainder fits into D
                    this.m_MyDevice.Device.AuditMessage(AuditLevel.MessageWarning, Resources.ERR_EluentDChanged);
                    this.Send("KDCONC=" + D.ToString("F0", CultureInfo.InvariantCulture));
                    return;
                }
            }
        }

        /// <summary>
        /// Get Wellness info
        /// </summary>
        public void GetWellness()
        {
            this.Send("MLSEAL");     // left pump seal volume
            this.Send("MOPTM");     // operation time
            this.Send("MRSEAL");    // right pump seal volume
        }

        /// <summary>
        /// Get data from the runtime loop
        /// </summary>
        /// <param name="bErrorCondition">Error status code</param>
        /// <param name="dFlow">current flow</param>
        /// <param name="dPressure">curremt pressure</param>
        /// <param name="dA">current A</param>
        /// <param name="dB">current B</param>
        /// <param name="dC">current C</param>
        /// <param name="dD">current D</param>
        /// <param name="dRunTime">current run time</param>
        public void GetRunTimeData(out bool bErrorCondition, out double dRunTime,
            out double? dFlow, out double? dPressure, out double? dA,
            out double? dB, out double? dC, out double? dD)
        {
            this.Send(statusMsg);
            if (this.m_bHasError.HasValue && this.m_bHasError.Value)
            {
                bErrorCondition = true;
            }
            else
            {
                bErrorCondition = false;
            }
            this.Send("MTIME");
            if (this.m_dRunTime.HasValue)
            {
                dRunTime = this.m_dRunTime.Value;
            }
            else
            {
                dRunTime = 0.0;
            }
            // Status and run time are always refreshed. Flow, pressure and composition are
            // withheld while proportions are being set.
            if (this.m_SuppressStatusUpdate)
            {
                // we do not need...
                dFlow = null;
                dPressure = null;
                dA = null;
                dB = null;
                dC = null;
                dD = null;
                return;
            }

            this.Send("MMON");
            if (this.m_dFlowRate.HasValue)
            {
                dFlow = this.m_dFlowRate.Value;
            }
            else
            {
                dFlow = 0.0;
            }
            // This checks the flow value, not the pressure. It relies on one MMON reply setting
            // both values together.
            if (this.m_dFlowRate.HasValue)
            {
                dPressure = this.m_dPressure.Value;
            }
            else
            {
                dPressure = 0.0;
            }
            if (this.m_dA.HasValue)
            {
                dA = this.m_dA.Value;
            }
            else
            {
                dA = 0.0;
            }
            if (this.m_dB.HasValue)
            {
                dB = this.m_dB.Value;
            }
            else
            {
                dB = 0.0;
            }
            if (this.m_dC.HasValue)
            {
                dC = this.m_dC.Value;
            }
            else
            {
                dC = 0.0;
            }
            if (this.m_dD.HasValue)
            {
                dD = this.m_dD.Value;
            }
            else
            {
                dD = 0.0;
            }
        }

        /// <summary>
        /// Get the error from the pump. Clear the error as well (call ClearError explicitely to only clear the error)
        /// If an error condition is reached, we will obtain an error from this.
        /// </summary>
        /// <returns>the error code</returns>
        public byte GetError()
        {
            // The error code is whatever the last MERRCD reply set. After Close it reads 0.
            this.Send("MERRCD");
            return m_byLastErrorCode;
        }

        /// <summary>
        /// Clear the error on the pump.
        /// </summary>
        public void ClearError()
        {
            this.Send("KERRCD");
        }

        /// <summary>
        /// Send the command PUMP Off.
        /// </summary>
        public void PausePump()
        {
            this.Send("KPOFF");
        }

        /// <summary>
        /// Send the command Pump On.
        /// </summary>
        public void ResumePump()
        {
            this.Send("KPON");
        }

        /// <summary>
        /// Stop the current program.
        /// In all cases this will produce all flows at 0 and set the pump off.
        /// </summary>
        public void StopProgram()
        {
            this.Send("KSTOP");
        }

        /// <summary>
        /// Initiate communication with the instrument
        /// </summary>
        /// <param name="command">command to issue</param>
        public void Send(string command)
        {
            this.SendAndReceive(command);
        }

        /// <summary>
        /// Downloads a Method.
        /// </summary>
        /// <param name="binaryMethod">the method binary representation: it will be sent "as is" to the instrument</param>
        public void Download(byte[] binaryMethod)
        {
            // frame the method between the begin and end tokens
            byte[] binaryMethod2 = new byte[binaryMethod.Length + 6];
            binaryMethod2[0] = (byte)123;
            binaryMethod2[1] = (byte)'B';
            binaryMethod2[2] = (byte)125;
            binaryMethod.CopyTo(binaryMethod2, 3);
            binaryMethod2[binaryMethod2.Length - 3] = (byte)123;
            binaryMethod2[binaryMethod2.Length - 2] = (byte)'E';
            binaryMethod2[binaryMethod2.Length - 1] = (byte)125;

            lock (this)
            {
                //now send the previously constructed message.
                m_socClient.Send(binaryMethod2);

                byte[] rBuffer = new byte[256];

                //now receive whatever we get back...since this is a simple communication we don't have a specified max we expect to receive.
                m_socClient.Receive(rBuffer);

                // now process what we got so we can handle anything and anyway, happy or not, before returning the data to the caller.
                this.ProcessDataReceived("{B}KPROG...{E}", rBuffer);
            }
        }

        /// <summary>
        /// Clear the current downloaded user method from the device.
        /// </summary>
        public void ClearMethod()
        {
            this.Send("KCLPRG");
        }

        /// <summary>
        /// converts a string to a byte array
        /// </summary>
        /// <param name="str">the string</param>
        /// <returns>a byte array with the consecutive byte values as in the string</returns>
        public static byte[] StrToByteArray(string str)
        {
            // ASCII encoding turns characters above 127 into '?'.
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            return encoding.GetBytes(str);
        }

        #endregion
    }
}
