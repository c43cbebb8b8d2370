// Stand-in for the GC 7890's data export (part of the device stand-in): after a SubscribeToData request the GC opens a
// TCP connection to the request's TargetEndPoint ("http://<sink ip>:<port>", the driver's signal listener) and
// pushes DataNotification packets: the first one carries SignalName and the header attributes, every packet carries
// its samples as big-endian Int64 values (base64). Samples run at the requested rate (SignalSource.P3, Hz) from the
// request's start time; a run's stream ends with the run, one outside a run lasts until the listener closes.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using Agilent.Analytical.WS7890.Client;

namespace Stubs.GC7890
{
    public class DataStreamer
    {
        private static readonly XmlSerializer s_Serializer = new XmlSerializer(typeof(DataNotification), Constants.C_HP7890Namespace);
        private readonly GCInstrument m_GC;
        private readonly SubscribeToDataRequest m_Request;
        private readonly TextWriter m_Log;

        public DataStreamer(GCInstrument gc, SubscribeToDataRequest request, TextWriter log)
        {
            m_GC = gc;
            m_Request = request;
            m_Log = log;
            // The target must be a reachable end point; a bad one is the caller's fault.
            Target = new Uri(request.TargetEndPoint);
        }

        public Uri Target { get; private set; }

        public void Start()
        {
            new Thread(Run) { IsBackground = true, Name = "GC7890 data " + Target.Port }.Start();
        }

        private void Run()
        {
            long sent = 0;
            try
            {
                using (var client = new TcpClient())
                {
                    client.Connect(Target.Host, Target.Port);
                    NetworkStream stream = client.GetStream();
                    double rate = m_Request.SignalSource != null && m_Request.SignalSource.P3 > 0 ? m_Request.SignalSource.P3 : 10;
                    double runStart, runEnd, runLength;
                    bool finished;
                    bool inRun = m_GC.TryGetRun(out runStart, out runEnd, out runLength, out finished) && !finished;
                    double origin = GCInstrument.FromRunningTime(m_Request.StartTime);
                    if (origin <= 0)
                    {
                        origin = inRun ? runStart : m_GC.Now;
                    }
                    while (true)
                    {
                        m_GC.TryGetRun(out runStart, out runEnd, out runLength, out finished);
                        double until = inRun ? Math.Min(m_GC.Now, runEnd) : m_GC.Now;
                        if (m_Request.TotalTime > 0)
                        {
                            until = Math.Min(until, origin + m_Request.TotalTime);
                        }
                        long total = (long)Math.Floor((until - origin) * rate);
                        if (total > sent)
                        {
                            var samples = new long[total - sent];
                            for (long k = sent; k < total; k++)
                            {
                                double t = origin + k / rate - runStart;
                                // Each sample comes from GCInstrument.Signal at that sample's
                                // time, so every run streams the same synthetic baseline and
                                // peaks. A real GC sends what its detector measures.
                                samples[k - sent] = GCInstrument.Signal(t, inRun ? runLength : 0);
                            }
                            byte[] packet = Encoding.UTF8.GetBytes(Packet(samples, sent == 0, (int)rate));
                            stream.Write(packet, 0, packet.Length);
                            sent = total;
                        }
                        if ((inRun && finished) || (m_Request.TotalTime > 0 && until >= origin + m_Request.TotalTime))
                        {
                            break;
                        }
                        Thread.Sleep(200);
                    }
                }
            }
            catch (Exception e)
            {
                if (!(e is IOException || e is SocketException) && m_Log != null)
                {
                    m_Log.WriteLine("data stream to {0} failed: {1}", Target, e.Message);
                }
            }
            if (m_Log != null)
            {
                m_Log.WriteLine("{0:HH:mm:ss.fff} data stream to {1} ended after {2} samples", DateTime.Now, Target, sent);
            }
        }

        private string Packet(long[] samples, bool first, int rate)
        {
            var bytes = new byte[samples.Length * 8];
            for (int i = 0; i < samples.Length; i++)
            {
                byte[] value = BitConverter.GetBytes(samples[i]);
                if (BitConverter.IsLittleEndian)
                {
                    Array.Reverse(value);
                }
                Buffer.BlockCopy(value, 0, bytes, i * 8, 8);
            }
            var notification = new DataNotification { Data = new DataNotificationData { Count = samples.Length, Value = bytes } };
            if (first)
            {
                notification.SignalName = m_Request.SignalName ?? string.Empty;
                notification.SystemID = m_GC.GetID().SN;
                notification.Tag1 = m_Request.Tag1 ?? string.Empty;
                notification.Tag2 = m_Request.Tag2 ?? string.Empty;
                notification.Frequency = rate;
                notification.FrequencySpecified = true;
                notification.SignalSource = m_Request.SignalSource;
                notification.StartTime = m_Request.StartTime ?? new RunningTime();
                notification.RunStartTime = m_Request.RunStartTime ?? new RunningTime();
            }
            var names = new XmlSerializerNamespaces();
            names.Add(string.Empty, Constants.C_HP7890Namespace);
            var text = new StringWriter();
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                s_Serializer.Serialize(writer, notification, names);
            }
            return text.ToString();
        }
    }
}
