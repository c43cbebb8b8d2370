/*
 * Exchanges carriage-return-terminated ASCII commands with a device over a TCP connection to port
 * 10001, opened in the constructor. SendCmd writes a command, then polls ReadFromDevice with
 * growing pauses until text arrives. CloseComm closes the stream and client and reports any
 * failure to the owning device as a warning.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Net.Sockets;
using Mivotor.Torrerix.Symbols;

namespace Agilent.G1888HS
{
    public class G1888HSCommLAN : IG1888HSComm
    {
        private IDevice m_MyDevice;
        private TcpClient m_Client;
        private NetworkStream m_Stream;

        /// <summary>
        /// Connecting happens here, and a failed connection is not caught, so it surfaces as an
        /// exception from the constructor.
        /// </summary>
        public G1888HSCommLAN(IDevice device, string serverName)
        {
            int port = 10001;
            m_MyDevice = device;

            m_Client = new TcpClient(serverName, port);
            m_Stream = m_Client.GetStream();
        }

        public void CloseComm()
        {
            try
            {
                m_Stream.Close();
                m_Client.Close();
            }
            catch (Exception e) { m_MyDevice.AuditMessage(AuditLevel.Warning, e.Message); }
        }

        public string SendCmd(string cmd)
        {
            // The lock keeps one write-then-read exchange from interleaving with another on the
            // shared stream.
            lock (this)
            {
                byte[] Arr = Encoding.ASCII.GetBytes(cmd + "\r");
                string response = string.Empty;

                try
                {
                    // A command shorter than six characters is not sent; the call only collects
                    // text the device has already queued.
                    if (cmd.Length >= 6)
                    {
                        Trace.WriteLine("==Cmd=> " + cmd);
                        m_Stream.Write(Arr, 0, Arr.Length);
                        WaitMillisec(100);
                    }

                    response = ReadFromDevice();
                    // After the 100 ms post-write pause, up to three more reads follow pauses of
                    // 300, 300 and 500 ms, roughly 1.2 s in all. An empty cmd skips these retries.
                    if (response.Length == 0 && cmd.Length > 0)
                    {
                        WaitMillisec(300);
                        response = ReadFromDevice();
                        if (response.Length == 0)
                        {
                            WaitMillisec(300);
                            response = ReadFromDevice();
                            if (response.Length == 0)
                            {
                                WaitMillisec(500);
                                response = ReadFromDevice();
                            }
                        }
                    }
                }
                catch { }
                finally
                {
                    if (cmd.Length >= 6 && response.Length > 0)
                    {
                        // Only the logged text drops its last character; the returned response
                        // keeps it.
                        Trace.WriteLine("<=Rsp== " + response.Substring(0, response.Length - 1));
                    }
                }
                return response;
            }
        }

        private string ReadFromDevice()
        {
            string response = string.Empty;
            Byte[] Arr = new Byte[256];
            int bytesRead = 0;

            // A 10 ms timeout makes Read throw once data stops, which ends the loop; the exception
            // is discarded and the text gathered so far is returned.
            m_Stream.ReadTimeout = 10;

            try
            {
                while ((bytesRead = m_Stream.Read(Arr, 0, Arr.Length)) > 0)
                {
                    response += Encoding.ASCII.GetString(Arr, 0, bytesRead);
                    WaitMillisec(50);
                }
            }
            catch { }

            return response;
        }

        private void WaitMillisec(double msec)
        {
            System.Threading.Thread.Sleep((int)msec);
        }
    }
}
