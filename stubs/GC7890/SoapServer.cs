// Stand-in for the GC 7890's web service: an HTTP/SOAP 1.1 server (document/literal, bare) on loopback. It routes a
// request by its SOAPAction ("urn:#GetStatus"), as the proxy GCDevice (part 103) sends it, reads the body element with
// the same data types the proxy uses (stubs/WS7890) and answers <OperationResponse> or a SOAP fault. Only the
// operations that the GC 7890 driver calls are served; any other answers a fault.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using Agilent.Analytical.WS7890.Client;

namespace Stubs.GC7890
{
    public class SoapServer
    {
        private const string Ns = Constants.C_HP7890Namespace;
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly GCInstrument m_GC;
        private readonly Dictionary<string, XmlSerializer> m_Serializers = new Dictionary<string, XmlSerializer>();
        private Thread m_Thread;

        public SoapServer(GCInstrument gc, int port)
        {
            m_GC = gc;
            Prefix = "http://127.0.0.1:" + port + "/";
            m_Listener.Prefixes.Add(Prefix);
        }

        public string Prefix { get; private set; }

        /// <summary>Writes one line per request when set (operation and requester).</summary>
        public TextWriter Log { get; set; }

        public void Start()
        {
            m_Listener.Start();
            m_Thread = new Thread(Serve) { IsBackground = true, Name = "GC7890 SOAP" };
            m_Thread.Start();
        }

        public void Stop()
        {
            m_Listener.Stop();
            m_Listener.Close();
        }

        private void Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            string operation = (context.Request.Headers["SOAPAction"] ?? string.Empty).Trim('"');
            operation = operation.Substring(operation.IndexOf('#') + 1);
            string response;
            int code = 200;
            try
            {
                var envelope = new XmlDocument();
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    envelope.LoadXml(reader.ReadToEnd());
                }
                var names = new XmlNamespaceManager(envelope.NameTable);
                names.AddNamespace("soap", SoapNs);
                names.AddNamespace("gc", Ns);
                var header = envelope.SelectSingleNode("/soap:Envelope/soap:Header/gc:RequestHeader", names) as XmlElement;
                string key = header == null ? null : header.GetAttribute("LicenseKey");
                var body = envelope.SelectSingleNode("/soap:Envelope/soap:Body", names);
                XmlElement request = null;
                foreach (XmlNode node in body.ChildNodes)
                {
                    if (node is XmlElement)
                    {
                        request = (XmlElement)node;
                        break;
                    }
                }
                if (Log != null)
                {
                    Log.WriteLine("{0:HH:mm:ss.fff} {1} ({2})", DateTime.Now, operation, key ?? "no key");
                }
                response = Envelope(operation + "Response", Dispatch(operation, key, request));
            }
            catch (Exception e)
            {
                Exception inner = e is InvalidOperationException && e.InnerException != null ? e.InnerException : e;
                if (Log != null)
                {
                    Log.WriteLine("{0:HH:mm:ss.fff} {1} fault: {2}", DateTime.Now, operation, inner.Message);
                }
                code = 500;
                response = Fault(inner.Message);
            }
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(response);
                context.Response.StatusCode = code;
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.OutputStream.Close();
            }
            catch (Exception)
            {
                // the client went away
            }
        }

        /// <summary>Runs one operation; returns its result, or null for an operation that answers only "done".</summary>
        private object Dispatch(string operation, string key, XmlElement request)
        {
            switch (operation)
            {
                case "GetWSDLVersion": return GCInstrument.WsdlVersion;
                case "GetConnectionContext": return m_GC.NewConnectionContext();
                case "RequestLicense": return m_GC.RequestLicense(key, Read<LicenseRequest>(request));
                case "ReleaseLicense": m_GC.ReleaseLicense(key); return null;
                case "GetID": return m_GC.GetID();
                case "GetEffectiveConfiguration": return m_GC.Configuration;
                case "SetUserConfiguration": m_GC.SetUserConfiguration(Read<VariableConfiguration>(request)); return null;
                case "GetMethod": return m_GC.Method;
                case "SetMethod": m_GC.SetMethod(Read<Method>(request)); return null;
                case "GetStatus": return m_GC.GetStatus();
                // The stub deserializes the lock mode only so that a missing or malformed body
                // still answers a fault, then discards it; a real GC 7890 locks or unlocks its
                // front-panel keyboard on this call, so nothing reflects the lock here, and no
                // later operation is refused because of it.
                case "SetKeyboardLock": Read<KeyboardLockModeEnum>(request); return null;
                case "Start": m_GC.Start(Read<StartRequest>(request)); return null;
                case "ContinueInjection": m_GC.ContinueInjection(); return null;
                case "Prepare": m_GC.Prepare(); return null;
                case "PrepareSamples": return null;
                case "Stop": m_GC.Stop(); return null;
                case "AlsAbort": m_GC.AlsAbort(); return null;
                case "AlsPrepFront": m_GC.AlsPrep("Front", Read<string>(request)); return null;
                case "AlsPrepBack": m_GC.AlsPrep("Back", Read<string>(request)); return null;
                case "AlsPrepTray": m_GC.AlsPrep("Tray", Read<string>(request)); return null;
                case "SetValveStatus": m_GC.SetValves(ReadValves(request)); return null;
                case "SubscribeToData":
                    var subscription = Read<SubscribeToDataRequest>(request);
                    m_GC.CheckSignalSource(subscription.SignalSource);
                    new DataStreamer(m_GC, subscription, Log).Start();
                    return null;
                default:
                    throw new NotSupportedException("Operation '" + operation + "' is not served by this GC.");
            }
        }

        private XmlSerializer Serializer(Type type, string element, string ns)
        {
            string id = type.FullName + "|" + element + "|" + ns;
            lock (m_Serializers)
            {
                XmlSerializer serializer;
                if (!m_Serializers.TryGetValue(id, out serializer))
                {
                    serializer = new XmlSerializer(type, null, new Type[0], new XmlRootAttribute(element) { Namespace = ns }, Ns);
                    m_Serializers[id] = serializer;
                }
                return serializer;
            }
        }

        private T Read<T>(XmlElement request)
        {
            if (request == null)
            {
                throw new ArgumentException("The request has no body.");
            }
            using (var reader = new XmlNodeReader(request))
            {
                return (T)Serializer(typeof(T), request.LocalName, request.NamespaceURI).Deserialize(reader);
            }
        }

        private SetValveStatusRequestValve[] ReadValves(XmlElement request)
        {
            var valves = new List<SetValveStatusRequestValve>();
            foreach (XmlNode node in request.ChildNodes)
            {
                if (node is XmlElement && node.LocalName == "Valve")
                {
                    using (var reader = new XmlNodeReader(node))
                    {
                        valves.Add((SetValveStatusRequestValve)Serializer(typeof(SetValveStatusRequestValve), "Valve", node.NamespaceURI).Deserialize(reader));
                    }
                }
            }
            return valves.ToArray();
        }

        private string Envelope(string element, object result)
        {
            var text = new StringWriter();
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("soap", "Envelope", SoapNs);
                writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                writer.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
                writer.WriteStartElement("soap", "Body", SoapNs);
                if (result == null)
                {
                    // The proxy declares these results as object and takes a null one for a failure: answer a string.
                    Serializer(typeof(object), element, Ns).Serialize(writer, "done");
                }
                else
                {
                    Serializer(result.GetType(), element, Ns).Serialize(writer, result);
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            return text.ToString();
        }

        private static string Fault(string message)
        {
            var text = new StringWriter();
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("soap", "Envelope", SoapNs);
                writer.WriteStartElement("soap", "Body", SoapNs);
                writer.WriteStartElement("soap", "Fault", SoapNs);
                writer.WriteStartElement("faultcode");
                writer.WriteQualifiedName("Server", SoapNs);
                writer.WriteEndElement();
                writer.WriteElementString("faultstring", message);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            return text.ToString();
        }
    }
}
