/*
 * Accepts one TCP client at a time on a port, reads newline-terminated text commands from it on a
 * worker thread, and reports connects, disconnects and commands through events. connect starts the
 * listener and a waiting thread that polls for a pending client every 100 ms. Once a client is
 * accepted, it starts a reader thread and raises the connect event. The reader thread splits
 * incoming bytes at '\n' and raises the command event for each non-empty line. When the reader
 * ends, it raises the disconnect event and starts a new waiting thread unless disconnect has set
 * the stop flags that all threads share.
 */
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System;

namespace Mivotor.Pump4000Communication
{
    public delegate void PumpViewConnectStatusChange();
    /// <summary>
    /// Receives one command line with the terminating '\n' already removed.
    /// </summary>
    public delegate void GotPumpViewCommand(string cmdStr);

#pragma warning disable CA1031
    internal class PumpViewPlugin {
        private TcpListener m_listener = null;
        private TcpClient m_clientResponder = null;
        internal event PumpViewConnectStatusChange PumpViewInstanceConnected;
        internal event PumpViewConnectStatusChange PumpViewInstanceDisonnected;
        internal event GotPumpViewCommand PumpViewGotCommand;
        private Thread m_WaitTcpClientConnectThread = null;
        private Thread m_TcpClientWorkingThread         = null;
        private bool m_stopPumpViewClientConnectThread = false;
        private bool m_stopPumpViewClientThread = false;
        /// <summary>
        /// Used directly as the TCP port that the listener binds on all local addresses.
        /// </summary>
        private int m_pvpoffset = 0;
        internal PumpViewPlugin(int pvpoffset)
        {
            m_pvpoffset = pvpoffset;
        }

        /// <summary>
        /// Returns early if a listener already exists, so repeated calls never open a second one.
        /// If Start throws, for example because the port is taken, the listener is reset to null
        /// and no thread starts, so a later call can try again.
        /// </summary>
        internal void connect() {
            if (m_listener != null)
                return;

#pragma warning disable SYSLIB0017
            IPAddress localaddr = IPAddress.Any;
            m_listener = new TcpListener(localaddr, m_pvpoffset); 
#pragma warning restore SYSLIB0017
            if (m_listener != null)
            {
                {
                    // Both stop flags are cleared before the waiting thread starts, so flags left
                    // set by an earlier disconnect cannot end it at once.
                    m_stopPumpViewClientThread = false;
                    m_stopPumpViewClientConnectThread = false;
                    try
                    {
                        m_listener.Start();
                    }
                    catch
                    {
                        m_listener = null;
                        return;
                    }
                    InitiateWaitConnect();
                }
            }
        }

        /// <summary>
        /// Both waits are measured from one start time, so the whole wait is capped at about 10
        /// seconds. The reader thread gets up to 5 seconds, and the waiting thread gets whatever
        /// remains of the 10. For example, if the reader takes 3 s to stop, the waiting thread gets
        /// up to 7 s more.
        /// </summary>
        internal void disconnect() {
            DateTime startTime = DateTime.Now;
            TimeSpan timeUsed = DateTime.Now - startTime;
            // Set first so that the reader thread, as it exits, does not start a new waiting
            // thread.
            m_stopPumpViewClientConnectThread = true;
            if (m_TcpClientWorkingThread != null)
            {//make sure all those threads stops.                    
                m_stopPumpViewClientThread = true;
                while (m_TcpClientWorkingThread.IsAlive && timeUsed.TotalSeconds < 5)
                {
                    Thread.Sleep(10);
                    timeUsed = DateTime.Now - startTime;
                }
                m_TcpClientWorkingThread = null;
            }
            if (m_WaitTcpClientConnectThread != null)
            {//make sure all those threads stops.
                m_stopPumpViewClientConnectThread = true;
                while (m_WaitTcpClientConnectThread.IsAlive && timeUsed.TotalSeconds < 10)
                {
                    Thread.Sleep(10);
                    timeUsed = DateTime.Now - startTime;
                }
                m_WaitTcpClientConnectThread = null;
            }

            // The socket and listener are closed after the threads were given time to stop, and
            // the references are dropped even if a thread is still alive after the timeout.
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
        /// Writes only the first len bytes. The call is silently skipped when there is no
        /// connection, data is null, len is 0, or len exceeds data.Length. A write error sets the
        /// reader's stop flag, so the reader ends and follows its normal disconnect path.
        /// </summary>
        internal void Send(byte[] data, uint len) {
            try
            {
                if(IsConnected() && (data != null) && ((len>0) && (len<=data.Length)))
                {//
                    if (m_clientResponder.GetStream().CanWrite)
                        m_clientResponder.GetStream().Write(data, 0, (int)len);
                }
            }
            catch
            {
                m_stopPumpViewClientThread = true;
            }
        }

        internal bool IsConnected()
        {
            // Is false between accepting a client and starting its reader thread, and after the
            // reader thread ends.
            return (m_clientResponder != null) && (m_clientResponder.Connected) && (m_TcpClientWorkingThread != null) && (m_TcpClientWorkingThread.IsAlive);
        }

        private void InitiateWaitConnect()
        {
            m_stopPumpViewClientThread = false;
            if (m_WaitTcpClientConnectThread != null && m_WaitTcpClientConnectThread.IsAlive)
                m_WaitTcpClientConnectThread.Abort();
            // Called from connect and from the end of the reader thread, which re-arms listening
            // after each client leaves.
            m_WaitTcpClientConnectThread = new Thread(new ThreadStart(WaitForPumpViewConnected));
            m_WaitTcpClientConnectThread.Name = "WaitForPumpViewConnected";
            m_WaitTcpClientConnectThread.Start();
        }

        private void WaitForPumpViewConnected() {
            try
            {
                if (m_listener != null)
                {
                    // Polling Pending instead of blocking in AcceptTcpClient lets the stop flag
                    // end this thread within about 100 ms.
                    while ((!m_stopPumpViewClientConnectThread) && (!m_listener.Pending()))
                    {
                        Thread.Sleep(100);
                    }
                    if (m_stopPumpViewClientConnectThread || (m_listener == null)) //Check if the receiverThread should stop
                    {
                        m_clientResponder = null;
                        return;
                    }
                    m_clientResponder = null;
                    m_clientResponder = m_listener.AcceptTcpClient();
                    // The reader thread is started only when a connect handler is subscribed.
                    if ((m_clientResponder != null) && PumpViewInstanceConnected != null)
                    {
                        {
                            m_stopPumpViewClientThread = false;
                            m_TcpClientWorkingThread = new Thread(new ThreadStart(WaitForPumpViewDisconnected));
                            m_TcpClientWorkingThread.Name = "WaitForPumpViewDisconnected";
                            if (m_TcpClientWorkingThread != null)
                            {
                                m_TcpClientWorkingThread.Start();
                                // Raised after the reader thread has started, so IsConnected can
                                // already be true inside the handler.
                                PumpViewInstanceConnected();
                            }
                            else
                                m_clientResponder = null;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private void WaitForPumpViewDisconnected() {
            try
            {
                NetworkStream clientStream = m_clientResponder.GetStream();
                Byte[] buffer = new Byte[1024];
                StringBuilder cmdsb = new StringBuilder();
                while (m_clientResponder.Connected && (!m_stopPumpViewClientThread) && clientStream != null)
                {
                    // a readable socket without data: the peer closed the connection
                    if (m_clientResponder.Client.Poll(0, SelectMode.SelectRead) && !clientStream.DataAvailable)
                        break;
                    if (clientStream.CanRead && clientStream.DataAvailable)
                    {
                        // Reads at most 1023 bytes per call, one less than the buffer length.
                        int len = clientStream.Read(buffer, 0, buffer.Length - 1);
                        if (len > 0)
                        {
                            int i = 0;
                            for (; i < len; i++)
                            {
                                // Each byte becomes one char, and a '\r' before '\n' stays in the
                                // command. For example, the bytes "AB\nC" raise "AB" and keep "C"
                                // in the builder until a later '\n' arrives. Back-to-back '\n'
                                // bytes raise nothing.
                                if (buffer[i] != 10) //read till'\n'
                                {
                                    cmdsb.Append((char)buffer[i]);
                                }
                                else
                                {
                                    string command = cmdsb.ToString();
                                    if (!string.IsNullOrEmpty(command))
                                    {
                                        {
                                            if (PumpViewGotCommand != null)
                                                PumpViewGotCommand(command);
                                        }
                                    }
                                    cmdsb.Remove(0, cmdsb.Length);
                                }
                            }
                        }
                    }
                    // The loop pauses 100 ms on every pass, whether or not data arrived.
                    Thread.Sleep(100);
                }
                // exiting client handler
                // shut down PumpView connection
                if (PumpViewInstanceDisonnected != null)
                    PumpViewInstanceDisonnected();
                // Starts listening for the next client unless disconnect is shutting everything
                // down.
                if (!m_stopPumpViewClientConnectThread)
                    InitiateWaitConnect();
            }
            catch
            {
                // Does the same as the normal exit path after a read or stream error. Any error
                // raised here, including from a handler, is swallowed.
                try
                {
                    if (PumpViewInstanceDisonnected != null)
                        PumpViewInstanceDisonnected();
                    if (!m_stopPumpViewClientConnectThread)
                        InitiateWaitConnect();
                }
                catch
                {
                }
            }
            return;
        }
    }
}
#pragma warning restore CA1031
