/*
 * Runs a TCP listener for PumpView clients on a local address, serving one client at a time and
 * turning its newline-terminated input into command events. connect starts the listener and a wait
 * thread that polls for a pending client. When a client is accepted, a reader thread is started
 * and the connected event is raised. The reader splits incoming bytes into lines and raises
 * PumpViewGotCommand for each one; when it ends it raises the disconnected event and starts
 * waiting again unless a stop was requested. disconnect sets the stop flags, waits a bounded time
 * for both threads, then closes the client and listener, while Send writes to whichever client is
 * current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Threading;

namespace Brimerel.Vanquish.Communication
{
    /// <summary>
    /// Takes care of PumpView client connection/disconnection and data transmission
    /// </summary>
    internal class PumpViewPlugin
    {
        TcpListener m_listener;
        TcpClient m_clientResponder;
        Thread m_WaitTcpClientConnectThread;
        Thread m_TcpClientWorkingThread;
        /// <summary>
        /// Set by disconnect to end the wait loop; while it is false, a finished reader thread
        /// starts a new wait.
        /// </summary>
        bool m_stopPumpViewClientConnectThread = false;
        /// <summary>
        /// Set by disconnect or by a failed Send to end the reader loop, and cleared before each
        /// new wait.
        /// </summary>
        bool m_stopPumpViewClientThread = false;
        /// <summary>
        /// Used as the listening port number.
        /// </summary>
        int m_pvpoffset;
        internal event PumpViewConnectStatusChange PumpViewInstanceConnected;
        internal event PumpViewConnectStatusChange PumpViewInstanceDisonnected;
        internal event GotPumpViewCommand PumpViewGotCommand;

        internal PumpViewPlugin(Int32 pvpoffset)
        {
            m_pvpoffset = pvpoffset;
        }

        /// <summary>
        /// connect to (Chromeleon PumpView)
        /// </summary>
        internal void connect()
        {
            // A running listener makes repeated calls do nothing; disconnect clears it so connect
            // can start again.
            if (m_listener != null)
                return; // already connected

            IPHostEntry hostEntry =  Dns.Resolve("localhost");
            IPAddress ipAddr = hostEntry.AddressList[0];
            m_listener = new TcpListener(ipAddr, m_pvpoffset);
            if (m_listener != null)
            {
                m_stopPumpViewClientThread = false;
                m_stopPumpViewClientConnectThread = false;
                try
                {
                    // If Start throws, for example because the port is in use, the listener is
                    // dropped and no wait thread starts, so a later connect can retry.
                    m_listener.Start(); // start to listen                    
                }
                catch
                {
                    m_listener = null;
                    return;
                }
                // wait Tcp Client connect
                InitiateWaitConnect();
        }

        }

        /// <summary>
        /// disconnect from (Chromeleon PumpView)
        /// </summary>
       internal void disconnect()
       {
            // Both wait limits below are measured from this one start time, so the reader gets up
            // to 5 seconds and the wait thread up to 10 seconds in total, not 15.
            DateTime oStarTimeCount = DateTime.Now;
            TimeSpan oSpan = DateTime.Now - oStarTimeCount;
            m_stopPumpViewClientConnectThread = true;
            if (m_TcpClientWorkingThread != null)
            {
                m_stopPumpViewClientThread = true;                
                while (m_TcpClientWorkingThread.IsAlive && oSpan.TotalSeconds < 5)
                {
                    Thread.Sleep(10);
                    oSpan = DateTime.Now - oStarTimeCount;
                }
                // The thread is not aborted; its reference is dropped even if it is still running.
                m_TcpClientWorkingThread = null;
            }
            if (m_WaitTcpClientConnectThread != null)
            {
                m_stopPumpViewClientConnectThread = true;
                while (m_WaitTcpClientConnectThread.IsAlive && oSpan.TotalSeconds < 10)
                {
                    Thread.Sleep(10);
                    oSpan = DateTime.Now - oStarTimeCount;
                }
                m_WaitTcpClientConnectThread = null;
            }
            // The stop flags are already set here, so a reader that fails on the closed stream
            // does not start a new wait thread.
            if (m_clientResponder != null)
            {
                m_clientResponder.Close();
                m_clientResponder = null;
          }
            if (m_listener != null)
            {
                m_listener.Stop();                
                m_listener = null;
            } 
        }

        /// <summary>
        /// uube/vanquish sends data to pumpview
        /// </summary>       
        internal void Send(byte[] data, UInt32 len)
        {
            try
            {
                // len may be at most data.Length, so a buffer filled to its full length is sent.
                // For example, 10 bytes with len 10 sends 10 bytes, while len 9 sends 9 bytes.
                if (IsConnected() && data != null && len > 0 && len <= data.Length && m_clientResponder.GetStream().CanWrite)
                {
                    m_clientResponder.GetStream().Write(data, 0, (int)len);
                }
            }
            catch
            {
                // A failed write ends the reader loop, which raises the disconnected event and
                // starts waiting for a new client.
                m_stopPumpViewClientThread = true;
            }
        }

        internal Boolean IsConnected()
        {
            // Requires the reader thread to be alive, so this turns false as soon as the reader
            // loop ends, even if the socket still reports connected.
            return (m_clientResponder != null && m_clientResponder.Connected == true && m_TcpClientWorkingThread != null && m_TcpClientWorkingThread.IsAlive);
        }


        /// <summary>
        /// //wait Tcp Client connect
        /// </summary>
        private void InitiateWaitConnect()
        {
            m_stopPumpViewClientThread = false;
            //wait Tcp Client connect

            if (m_WaitTcpClientConnectThread != null && m_WaitTcpClientConnectThread.IsAlive)
            {
                // Only one wait thread is kept; a still-running one is aborted before it is
                // replaced.
                m_WaitTcpClientConnectThread.Abort();
            }

            m_WaitTcpClientConnectThread = new Thread(WaitForPumpViewConnected);
            m_WaitTcpClientConnectThread.Start();
        }
        /// <summary>
        /// We are waiting another client to connect us
        /// Test if Client is connected periodically by asking for Pending messages to be read.
        /// </summary>
        private void WaitForPumpViewConnected()
        {
            try
            {
                if (m_listener != null)
                {
                        // Loop until Client tries to connect.
                        while (!m_stopPumpViewClientConnectThread && !m_listener.Pending())
                        {
                            // Pending is polled instead of blocking in AcceptTcpClient, so the
                            // stop flag is seen within about 100 ms.
                            Thread.Sleep(100); // Longer wait, using less processor time
                        }
                        if (m_stopPumpViewClientConnectThread || m_listener == null)
                        {
                        m_clientResponder = null;                            
                            return;
                        }
                    m_clientResponder = null;
                        m_clientResponder = m_listener.AcceptTcpClient();
                        // Without a handler on PumpViewInstanceConnected, the accepted client gets
                        // no reader thread, so IsConnected stays false and nothing is read from
                        // it.
                        if (m_clientResponder != null && PumpViewInstanceConnected != null)
                        {
                            m_stopPumpViewClientThread = false;

                            m_TcpClientWorkingThread = new Thread(WaitForPumpViewDisconnected);
                            if(m_TcpClientWorkingThread != null)
                            {
                            m_TcpClientWorkingThread.Start();
                            PumpViewInstanceConnected();
                        }
                            else
                            {
                            m_clientResponder = null;
                            }                                                       
                        }                        
                    }                
            }
            catch { }

        }

        /// <summary>
        /// We are waiting for command from another client 
        /// Parse the command and send to driver
        /// </summary>
        private void WaitForPumpViewDisconnected()
        {
            try
            {
                {
                    NetworkStream stream = m_clientResponder.GetStream();

                    // One byte of the buffer is never filled, so each read takes at most 1023
                    // bytes.
                    Byte[] bytebuffer = new byte[1024];
                    StringBuilder oS = new StringBuilder();
                    while (m_clientResponder.Connected == true && m_stopPumpViewClientThread == false && stream != null)
                    {
                        // A readable socket with no data means the peer closed the connection.
                        if (m_clientResponder.Client.Poll(0, SelectMode.SelectRead) && !stream.DataAvailable)
                            break;
                        if (stream.CanRead && stream.DataAvailable)
                        {
                            int bytes = stream.Read(bytebuffer, 0, bytebuffer.Length - 1);
                            // A read that fills all 1023 bytes is processed; any further bytes
                            // are taken by the next read.
                            if (bytes > 0)
                            {
                                int index = 0;
                                for (;index < bytes; index++)
                                {
                                    // Each byte becomes one char with the same code value, so
                                    // input is not decoded as UTF-8, and a carriage return before
                                    // the newline stays in the command; for example, bytes
                                    // "ab\r\n" yield "ab\r".
                                    if (bytebuffer[index] != 0xA)
                                    {
                                        oS.Append((char)bytebuffer[index]);
                                    }
                                    else
                                    {
                                        // Empty lines are skipped. A partial line left at the end
                                        // of a read is completed by the next read.
                                        string value = oS.ToString();
                                            if (string.IsNullOrEmpty(value) == false && PumpViewGotCommand != null)
                                            {
                                                PumpViewGotCommand(value);
                                            }
                                        oS.Remove(0, oS.Length);
                                    }
                                }

                            }
                        }
                        Thread.Sleep(100);
                    }                    
                }

                // Text after the last newline is lost at this point, because the line buffer
                // belongs to this method call.
                if (PumpViewInstanceDisonnected != null)
                {
                    PumpViewInstanceDisonnected();
                }
                // Restarting the wait from this thread lets a new client connect after this one
                // leaves, unless disconnect has set the stop flag.
                if(m_stopPumpViewClientConnectThread == false)
                InitiateWaitConnect();

            }
            catch
            {
                try
                {
                    // The exception path sends the same disconnected notification and restart, and
                    // any error they raise is ignored.
                    if (PumpViewInstanceDisonnected != null)
                    {
                        PumpViewInstanceDisonnected();
                    }
                    if(m_stopPumpViewClientConnectThread == false)
                    InitiateWaitConnect();
                }
                catch { }
            }
        }
    }
}
