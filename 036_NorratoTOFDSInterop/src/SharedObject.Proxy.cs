using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Threading;
using Norrato.TOFDS.TracerUtils;

namespace Norrato.TOFDS.Interop
{
    // The parts of SharedObject the files call or need and lack: the listener's event sender, the proxy's
    // connection (through the remote SharedObjectManager's "AddListener") and its Disconnect, and the outer
    // ProxyMethod through which a proxy object calls its remote instance.
    public abstract partial class SharedObject
    {
        private partial class ListenerComms
        {
            /// <summary>Sends an event to the client: an empty call id, the event name and its arguments.</summary>
            private void FireEvent(string sEvent, object[] arrObj)
            {
                List<byte[]> arrBuffers = new List<byte[]>();
                byte[] arrName = Encoding.Unicode.GetBytes(sEvent);
                int iLen = 20 + arrName.Length;
                if (arrObj != null)
                {
                    foreach (object obj in arrObj)
                    {
                        byte[] buf = obj == null ? null : obj.GetType().IsEnum ? EnumToByteArray(obj) : ObjToByteArray(obj);
                        arrBuffers.Add(buf);
                        iLen += 4 + (buf == null ? 0 : buf.Length);
                    }
                }
                byte[] data = new byte[iLen];
                BitConverter.GetBytes(arrName.Length).CopyTo(data, 16);
                arrName.CopyTo(data, 20);
                int iIdx = 20 + arrName.Length;
                foreach (byte[] buf in arrBuffers)
                {
                    BitConverter.GetBytes(buf == null ? 0 : buf.Length).CopyTo(data, iIdx);
                    if (buf != null)
                        buf.CopyTo(data, iIdx + 4);
                    iIdx += 4 + (buf == null ? 0 : buf.Length);
                }
                try
                {
                    m_csWrite.WaitOne();
                    WriteSocket(Encoding.UTF8.GetBytes("TOFDS_01"), 0);
                    WriteSocket(BitConverter.GetBytes((UInt32)data.Length), 0);
                    WriteSocket(data, 0);
                }
                finally
                {
                    m_csWrite.ReleaseMutex();
                }
            }
        }

        private partial class ProxyComms
        {
            /// <summary>Asks the manager at one of sHosts ("ip:port") for a listener of sIdentifier and connects to it.</summary>
            public ProxyComms(SharedObject objProxy, List<string> sHosts, string sIdentifier)
                : base("Proxy " + sIdentifier)
            {
                m_objProxy = objProxy;
                m_queueReceived = new Dictionary<string, byte[]>();
                m_pendingEvents = new Dictionary<string, ManualResetEvent>();
                m_mapEventThreads = new Dictionary<string, KeyValuePair<Thread, List<FireEventArgs>>>();
                m_mapEventMethods = new Dictionary<string, MethodInfo>();
                foreach (EventInfo ei in objProxy.GetType().GetEvents(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    m_mapEventMethods[ei.Name] = ei.EventHandlerType.GetMethod("Invoke");
                m_csQueueRecd = new Mutex();
                m_csPendingEvts = new Mutex();
                foreach (string sHost in sHosts)
                {
                    int iColon = sHost.LastIndexOf(':');
                    SocketEx manager = ClientConnect(sHost.Substring(0, iColon), int.Parse(sHost.Substring(iColon + 1)));
                    if (manager == null)
                        continue;
                    try
                    {
                        string sEndPoint = AddListener(manager, sIdentifier);
                        if (sEndPoint == null)
                            continue;
                        iColon = sEndPoint.LastIndexOf(':');
                        m_proxySocket = ClientConnect(sEndPoint.Substring(0, iColon), int.Parse(sEndPoint.Substring(iColon + 1)));
                    }
                    finally
                    {
                        manager.Close();
                    }
                    if (m_proxySocket != null)
                    {
                        Preferences.AllocateThread(new ThreadStart(SocketMonitor), "Proxy " + sIdentifier + " Monitor").Start();
                        return;
                    }
                }
                Tracer.Info("No shared object " + sIdentifier + " found on " + string.Join(", ", sHosts.ToArray()));
            }

            private string AddListener(SocketEx manager, string sIdentifier)
            {
                List<byte> request = new List<byte>();
                foreach (string s in new string[] { "AddListener", sIdentifier })
                {
                    byte[] arr = Encoding.Unicode.GetBytes(s);
                    request.AddRange(BitConverter.GetBytes(arr.Length));
                    request.AddRange(arr);
                }
                byte[] frame = new byte[12 + request.Count];
                Encoding.UTF8.GetBytes("TOFDS_01").CopyTo(frame, 0);
                BitConverter.GetBytes(request.Count).CopyTo(frame, 8);
                request.CopyTo(frame, 12);
                manager.Send(frame);
                byte[] header = new byte[20];
                if (!ReadSocket(manager, header, 20) || Encoding.UTF8.GetString(header, 0, 8) != "TOFDS_01")
                    return null;
                byte[] reply = new byte[BitConverter.ToInt32(header, 16)];
                if (reply.Length > 0 && !ReadSocket(manager, reply, reply.Length))
                    return null;
                string sReply = Encoding.Unicode.GetString(reply);
                if (BitConverter.ToUInt32(header, 12) != 0)
                {
                    Tracer.Info("AddListener " + sIdentifier + ": " + sReply);
                    return null;
                }
                return sReply;
            }

            public void Disconnect()
            {
                m_evtClose.Set();
                SocketEx socket = m_proxySocket;
                m_proxySocket = null;
                if (socket != null)
                {
                    if (socket.Connected)
                        socket.Disconnect(false);
                    socket.Close();
                }
            }
        }

        /// <summary>Calls the public method sMethodName on the remote instance (connecting on first use) and returns its result;
        /// ref/out arguments are updated in arrObj.</summary>
        protected object ProxyMethod(string sMethodName, bool bAsync, params object[] arrObj)
        {
            if (!m_isProxy)
                throw new InvalidOperationException(m_sSharedObjectName + " is not a proxy");
            if (m_proxy == null || !m_proxy.Connected)
            {
                m_proxy = new ProxyComms(this, m_lstHosts, m_sSharedObjectName);
                foreach (string sEvent in m_listEventQueues)
                    m_proxy.AddEventQueue(sEvent);
            }
            return m_proxy.ProxyMethod(sMethodName, bAsync, arrObj);
        }
    }
}
