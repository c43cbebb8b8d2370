namespace Agilent.G1888HS
{
    using System;
    using System.IO.Ports;

    using Mivotor.Torrerix.Symbols;

    using Helpers;

    /// <summary>
    /// The G1888HS interface class based on COM port communication.
    /// </summary>
    public class G1888HSCommCOM : IG1888HSComm
    {
        /// <summary>
        /// The serial port.
        /// </summary>
        private SerialPort m_SerialPort;

        /// <summary>
        /// The device interface.
        /// </summary>
        private IDevice m_MyDevice;


        /// <summary>
        /// Initializes a new instance of the <see cref="G1888HSCommCOM"/> class.
        /// </summary>
        /// <param name="device">The device interface.</param>
        /// <param name="portName">The serial port name.</param>
        public G1888HSCommCOM(IDevice device, string portName)
        {
            // The device is kept only for audit messages when opening or closing the port fails.
            this.m_MyDevice = device;

            // 9600 baud, 8 data bits, no parity, one stop bit, with RTS/CTS flow control. Each
            // reply is read up to a carriage return, so NewLine must match the sampler's line
            // ending.
            this.m_SerialPort = new SerialPort(portName, 9600, Parity.None, 8, StopBits.One)
            {
                Handshake = Handshake.RequestToSend,
                NewLine = "\r",
                WriteTimeout = 500,
                ReadTimeout = 1000
            };

            // A port that fails to open is reported but not thrown, so the object is still built
            // and later SendCmd calls fall into its catch and answer "-timeout-".
            try
            {
                if (!this.m_SerialPort.IsOpen)
                {
                    this.m_SerialPort.Open();
                }

                // Both buffers are cleared so that bytes left from before the open are not taken
                // as the reply to the first command.
                this.m_SerialPort.DiscardOutBuffer();
                this.m_SerialPort.DiscardInBuffer();
            }
            catch (Exception exception)
            {
                this.m_MyDevice.AuditMessage(AuditLevel.Error, exception.Message);
            }
        }

        #region IG1888HSComm Members

        /// <summary>
        /// Closes the comm port.
        /// </summary>
        public void CloseComm()
        {
            try
            {
                if (this.m_SerialPort != null && this.m_SerialPort.IsOpen)
                {
                    this.m_SerialPort.Close();
                }
            }
            catch (Exception exception)
            {
                this.m_MyDevice.AuditMessage(AuditLevel.Error, exception.Message);
            }
        }

        /// <summary>
        /// Sends the command to the device and receives the response.
        /// </summary>
        /// <param name="cmd">The command string.</param>
        /// <returns>The response string.</returns>
        public string SendCmd(string cmd)
        {
            // The lock keeps one write and its matching read together when several threads send
            // commands at once.
            lock (this)
            {
                try
                {
                    // Stale input is dropped first, so ReadLine returns only what arrives after
                    // this command is written.
                    this.m_SerialPort.DiscardInBuffer();
                    this.m_SerialPort.DiscardOutBuffer();
                    this.m_SerialPort.WriteLine(cmd);

                    // Waits up to ReadTimeout (1000 ms) for a line ending in "\r". The returned
                    // text does not include the carriage return.
                    return this.m_SerialPort.ReadLine();
                }
                catch
                {
                    // Any failure, a timeout or a closed port, comes back as the "-timeout-"
                    // marker rather than an exception. The partial input is dropped so it cannot
                    // be mixed into the next reply.
                    if (this.m_SerialPort.IsOpen)
                    {
                        this.m_SerialPort.DiscardInBuffer();
                    }

                    return "-timeout-";
                }
            }
        }
        #endregion
    }
}
