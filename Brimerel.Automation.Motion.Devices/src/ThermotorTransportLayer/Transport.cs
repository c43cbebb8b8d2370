namespace Brimerel.Automation.Motion.Devices.ThermotorTransportLayer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO.Ports;
    using System.Threading;
    using Brimerel.Automation.Motion.Devices.Common;

    /// <summary>
    /// Carries requests to the modules on one serial line and brings back their replies.
    /// </summary>
    /// <remarks>
    /// A frame is the module's bus address, a sequence number, the payload and a CRC-16 (CCITT,
    /// low byte first) over the three, closed by FrameEnd; FrameEnd and Escape inside a frame are
    /// sent as Escape followed by EscapedEnd or EscapedEscape. A module answers with a frame of the
    /// same address and sequence number.
    /// </remarks>
    public class Transport : IDisposable
    {
        /// <summary>Closes a frame.</summary>
        public const byte FrameEnd = 0xC0;

        /// <summary>Marks the next byte as standing for FrameEnd or Escape.</summary>
        public const byte Escape = 0xDB;

        /// <summary>Stands for FrameEnd after Escape.</summary>
        public const byte EscapedEnd = 0xDC;

        /// <summary>Stands for Escape after Escape.</summary>
        public const byte EscapedEscape = 0xDD;

        /// <summary>How long a module has to answer, in milliseconds.</summary>
        public const int ReplyTimeout = 1000;

        private readonly SerialPort port;
        private readonly object sync = new object();
        private byte sequence;

        /// <summary>
        /// Initializes a new instance of the Transport class on a serial port that is not open yet.
        /// </summary>
        /// <param name="port">The port the modules are attached to.</param>
        public Transport(SerialPort port)
        {
            if (port == null)
            {
                throw new ArgumentNullException("port");
            }

            this.port = port;
        }

        /// <summary>
        /// Opens the port: 115200 baud, 8 data bits, no parity, one stop bit.
        /// </summary>
        public void Open()
        {
            this.port.BaudRate = 115200;
            this.port.DataBits = 8;
            this.port.Parity = Parity.None;
            this.port.StopBits = StopBits.One;
            this.port.Handshake = Handshake.None;
            this.port.ReadTimeout = ReplyTimeout;
            this.port.WriteTimeout = ReplyTimeout;
            this.port.Open();
        }

        /// <summary>
        /// Brings the line back to a frame boundary: frame ends make every module drop what it has
        /// half received, and whatever is still on its way in is thrown away.
        /// </summary>
        public void Resynchronize()
        {
            lock (this.sync)
            {
                this.port.Write(new byte[] { FrameEnd, FrameEnd }, 0, 2);
                Thread.Sleep(50);
                this.port.DiscardInBuffer();
            }
        }

        /// <summary>
        /// Sends a request to one module and waits for its reply.
        /// </summary>
        /// <param name="address">The module's bus address.</param>
        /// <param name="request">The request payload.</param>
        /// <returns>The reply payload.</returns>
        public byte[] Exchange(byte address, byte[] request)
        {
            lock (this.sync)
            {
                byte seq = ++this.sequence;
                List<byte> body = new List<byte>(request.Length + 4) { address, seq };
                body.AddRange(request);
                ushort crc = Crc16(body, body.Count);
                body.Add((byte)crc);
                body.Add((byte)(crc >> 8));

                List<byte> frame = new List<byte>(body.Count + 8);
                foreach (byte b in body)
                {
                    if (b == FrameEnd)
                    {
                        frame.Add(Escape);
                        frame.Add(EscapedEnd);
                    }
                    else if (b == Escape)
                    {
                        frame.Add(Escape);
                        frame.Add(EscapedEscape);
                    }
                    else
                    {
                        frame.Add(b);
                    }
                }

                frame.Add(FrameEnd);
                this.port.Write(frame.ToArray(), 0, frame.Count);

                // Frames that fail the CRC, or answer an earlier request, are dropped.
                DateTime deadline = DateTime.UtcNow.AddMilliseconds(ReplyTimeout);
                for (;;)
                {
                    List<byte> reply = this.ReadFrame(deadline, address);
                    if (reply.Count >= 4
                        && reply[0] == address
                        && reply[1] == seq
                        && Crc16(reply, reply.Count - 2) == (ushort)(reply[reply.Count - 2] | (reply[reply.Count - 1] << 8)))
                    {
                        return reply.GetRange(2, reply.Count - 4).ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Closes the port.
        /// </summary>
        public void Dispose()
        {
            this.port.Dispose();
        }

        private static ushort Crc16(List<byte> data, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; ++i)
            {
                crc ^= (ushort)(data[i] << 8);
                for (int bit = 0; bit < 8; ++bit)
                {
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
                }
            }

            return crc;
        }

        private List<byte> ReadFrame(DateTime deadline, byte address)
        {
            List<byte> frame = new List<byte>();
            bool escaped = false;
            for (;;)
            {
                int timeout = (int)(deadline - DateTime.UtcNow).TotalMilliseconds;
                int b = -1;
                if (timeout > 0)
                {
                    this.port.ReadTimeout = timeout;
                    try
                    {
                        b = this.port.ReadByte();
                    }
                    catch (TimeoutException)
                    {
                        b = -1;
                    }
                }

                if (b < 0)
                {
                    throw new DeviceException(string.Format(CultureInfo.InvariantCulture, "No reply from the module at address {0} on {1}.", address, this.port.PortName));
                }

                if (b == FrameEnd)
                {
                    if (frame.Count != 0)
                    {
                        return frame;
                    }
                }
                else if (escaped)
                {
                    frame.Add(b == EscapedEnd ? FrameEnd : b == EscapedEscape ? Escape : (byte)b);
                    escaped = false;
                }
                else if (b == Escape)
                {
                    escaped = true;
                }
                else
                {
                    frame.Add((byte)b);
                }
            }
        }
    }
}
