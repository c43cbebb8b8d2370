/*
 * Sends a named method call to a remote server as one length-prefixed frame and matches each reply
 * to the waiting caller by its call id. Connect opens the socket and starts a reader thread.
 * TransmitCommand registers a wait handle in m_pending, writes the frame under m_lockWrite and
 * blocks until ReadThread stores the reply in m_replies and signals it. CloseProxy clears the
 * socket, which ends the reader loop, and wakes every waiting caller, so each of them returns
 * null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using Norrato.TOFDS.Interop;
using Norrato.TOFDS.TracerUtils;

namespace Norrato.TOFDS.UserInterface
{
    /// <summary>
    /// Client side of a remote chart server (SpectralData's RemoteChartAccess): calls a method there by name with
    /// BinaryFormatter arguments ("TOFDS_01" + length + call id + name + arguments) and waits for the reply with the
    /// same call id; frames with an empty call id are events, handed to RemoteEvent.
    /// </summary>
    public abstract class SocketProxy : SocketComms
    {
        /// <summary>
        /// The field is null before Connect and after CloseProxy. Callers copy it to a local
        /// because another thread may clear it at any moment.
        /// </summary>
        private SocketEx m_socket;
        private readonly object m_lockWrite = new object();
        /// <summary>
        /// Both dictionaries are accessed only while m_pending is locked, so a reply and its wait
        /// handle change together.
        /// </summary>
        private readonly Dictionary<Guid, byte[]> m_replies = new Dictionary<Guid, byte[]>();
        private readonly Dictionary<Guid, ManualResetEvent> m_pending = new Dictionary<Guid, ManualResetEvent>();

        protected SocketProxy() : base("SocketProxy")
        {
            Port = -1;
        }

        public string IP { get; private set; }

        /// <summary>Port of the server; -1 when not connected.</summary>
        public int Port { get; private set; }

        protected abstract void RemoteEvent(string sName, object[] bArgs);

        public void Connect(string sIP, int iPort)
        {
            m_socket = ClientConnect(sIP, iPort);
            if (m_socket == null)
                throw new IOException("Cannot connect to " + sIP + ":" + iPort);
            IP = sIP;
            Port = iPort;
            // The reader starts only after IP and Port are set, so events can arrive from this
            // point on.
            Preferences.AllocateThread(new ThreadStart(ReadThread), "Proxy " + sIP + ":" + iPort + " reader").Start();
        }

        protected void CloseProxy()
        {
            // Clearing the field first makes the reader loop's check fail and makes new
            // TransmitCommand calls return null at once.
            SocketEx socket = m_socket;
            m_socket = null;
            Port = -1;
            Close();
            if (socket != null)
                socket.Close();
            // Each woken caller finds no reply and returns null instead of waiting out its
            // timeout.
            lock (m_pending)
                foreach (ManualResetEvent mre in m_pending.Values)
                    mre.Set();
        }

        protected object[] TransmitCommand(bool bAsync, string sMethod, params object[] arrArgs)
        {
            return TransmitCommand(bAsync, 30000, sMethod, arrArgs);
        }

        /// <summary>Returns the method's result followed by its ref/out arguments; null when async, on timeout or on a remote error.</summary>
        protected object[] TransmitCommand(bool bAsync, int iTimeout, string sMethod, params object[] arrArgs)
        {
            SocketEx socket = m_socket;
            if (socket == null || !socket.Connected)
                return null;
            // The body is a 16-byte id, a 4-byte name length, the UTF-16 name, then each argument
            // as a 4-byte length and its serialized bytes, where a null argument is length 0; for
            // example, for "Go" the arguments start at byte 24.
            Guid guidCall = Guid.NewGuid();
            MemoryStream ms = new MemoryStream();
            byte[] arrName = Encoding.Unicode.GetBytes(sMethod);
            ms.Write(guidCall.ToByteArray(), 0, 16);
            ms.Write(BitConverter.GetBytes(arrName.Length), 0, 4);
            ms.Write(arrName, 0, arrName.Length);
            BinaryFormatter bf = new BinaryFormatter();
            foreach (object arg in arrArgs ?? new object[0])
            {
                byte[] arr = new byte[0];
                if (arg != null)
                {
                    MemoryStream msArg = new MemoryStream();
                    bf.Serialize(msArg, arg);
                    arr = msArg.ToArray();
                }
                ms.Write(BitConverter.GetBytes(arr.Length), 0, 4);
                ms.Write(arr, 0, arr.Length);
            }
            byte[] data = ms.ToArray();
            ManualResetEvent mre = new ManualResetEvent(false);
            // The handle is registered before sending, because the reader drops any reply whose id
            // is not pending.
            if (!bAsync)
                lock (m_pending)
                    m_pending[guidCall] = mre;
            // The lock keeps the 8-byte tag, the 4-byte length and the body of one frame together
            // when several threads send at once.
            lock (m_lockWrite)
            {
                socket.Send(Encoding.UTF8.GetBytes("TOFDS_01"));
                socket.Send(BitConverter.GetBytes((uint)data.Length));
                socket.Send(data);
            }
            if (bAsync)
                return null;
            // The wait result is ignored, so a timeout and a close both leave the reply missing,
            // and the method returns null.
            mre.WaitOne(iTimeout);
            byte[] reply;
            lock (m_pending)
            {
                // Once the id is removed, a late reply for it is dropped by the reader.
                m_pending.Remove(guidCall);
                if (m_replies.TryGetValue(guidCall, out reply))
                    m_replies.Remove(guidCall);
            }
            mre.Close();
            if (reply == null)
                return null;
            // The reply echoes the id and the name, then a 4-byte status and a 4-byte size; for a
            // 4-byte name, iIdx is 24, the status sits at 24, the size at 28, and the payload
            // starts at 32.
            int iIdx = 20 + BitConverter.ToInt32(reply, 16);
            uint uiStatus = BitConverter.ToUInt32(reply, iIdx);
            int iSize = BitConverter.ToInt32(reply, iIdx + 4);
            iIdx += 8;
            if (uiStatus != 0)
            {
                // A nonzero status means the payload is a UTF-16 message, and its length is cut to
                // the bytes that remain.
                Tracer.Info(sMethod + ": " + Encoding.Unicode.GetString(reply, iIdx, Math.Min(iSize, reply.Length - iIdx)));
                return null;
            }
            return ReadArguments(reply, iIdx);
        }

        private static object[] ReadArguments(byte[] data, int iIdx)
        {
            BinaryFormatter bf = new BinaryFormatter();
            List<object> lst = new List<object>();
            // The loop reads until fewer than 4 bytes are left, and a length of 0 gives null,
            // which mirrors how null arguments are written.
            while (iIdx + 4 <= data.Length)
            {
                int iLen = BitConverter.ToInt32(data, iIdx);
                iIdx += 4;
                lst.Add(iLen == 0 ? null : bf.Deserialize(new MemoryStream(data, iIdx, iLen)));
                iIdx += iLen;
            }
            return lst.ToArray();
        }

        private void ReadThread()
        {
            try
            {
                byte[] header = new byte[12];
                // The 12-byte header is an 8-byte tag and a 4-byte body length. The loop ends on a
                // wrong tag, on a short read, or once the socket is cleared.
                while (m_socket != null && ReadSocket(m_socket, header, 12))
                {
                    if (Encoding.UTF8.GetString(header, 0, 8) != "TOFDS_01")
                        break;
                    byte[] data = new byte[BitConverter.ToUInt32(header, 8)];
                    if (!ReadSocket(m_socket, data, data.Length))
                        break;
                    byte[] arrGuid = new byte[16];
                    Array.Copy(data, arrGuid, 16);
                    Guid guid = new Guid(arrGuid);
                    // An empty id marks an event pushed by the server. It parses like a call
                    // frame, and RemoteEvent runs on this reader thread.
                    if (guid == Guid.Empty)
                    {
                        int iNameLen = BitConverter.ToInt32(data, 16);
                        string sName = Encoding.Unicode.GetString(data, 20, iNameLen);
                        RemoteEvent(sName, ReadArguments(data, 20 + iNameLen));
                        continue;
                    }
                    lock (m_pending)
                    {
                        ManualResetEvent mre;
                        // Replies whose id is not pending, such as those for async calls or calls
                        // that timed out, are discarded.
                        if (m_pending.TryGetValue(guid, out mre))
                        {
                            m_replies[guid] = data;
                            mre.Set();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the reader thread after it is traced, and no reconnect is
                // tried.
                Tracer.Exception(ex);
            }
        }
    }
}
