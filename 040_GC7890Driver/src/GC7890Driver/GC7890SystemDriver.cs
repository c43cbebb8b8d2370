using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using GC7890Communication;
using GC7890ConfigHelper;
using Mivotor.Torrerix.DDK;

namespace GC7890Driver
{
    /// <summary>
    /// The driver's entry class, which the driver host creates: it keeps the configuration, builds the device
    /// tree from it (DeviceManager), connects to the GC's web service on port 9110 and answers the
    /// configuration dialog's requests.
    /// </summary>
    [DriverID("Mivotor.Agilent.GC7890")]
    public class GC7890SystemDriver : IDriver, IDriverSendReceive
    {
        private const uint GCPort = 9110;

        /// <summary>The decoded configuration (with its device templates).</summary>
        private string m_Configuration;
        private DeviceManager m_DeviceManager;

        public GC7890SystemDriver()
        {
            m_Configuration = ConfigManager.DefaultConfiguration().OuterXml;
        }

        string IDriver.Configuration
        {
            get
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(m_Configuration);
                ConfigManager.EncodeDriverConfig(ref doc);
                return doc.OuterXml;
            }
            set
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(value);
                ConfigManager.DecodeDriverConfig(ref doc);
                m_Configuration = doc.OuterXml;
            }
        }

        void IDriver.Init(IDDK ddk)
        {
            ConfigManager configManager = new ConfigManager();
            configManager.SetXmlDriverConfig(m_Configuration);
            configManager.CreateConfigObjectsFromXmlDocument();
            configManager.SetDetectorTypes(false);
            Communication.CreateCommunication(configManager.GetMainDeviceConfig().ExtendedConfiguration.IP, GCPort);

            m_DeviceManager = new DeviceManager(configManager, ddk);
            m_DeviceManager.CreateCmDevicesFromConfig();
            m_DeviceManager.PostDeviceCreationStep();
        }

        void IDriver.Exit()
        {
            if (m_DeviceManager != null)
                m_DeviceManager.Dispose();
            Communication.DestroyCommunication();
        }

        /// <summary>Opens the session, checks the GC's configuration against the driver's, reads the first status and lets the devices take the connection.</summary>
        void IDriver.Connect()
        {
            Transaction_Connect connect = new Transaction_Connect();
            connect.SendTransaction();
            if (connect.TransactionStatus != TransactionStatus.ExecutionSuccess)
                throw new Exception("The GC cannot be reached.");

            // the configurations must match before the status handler is enabled
            Transaction_CompareConfiguration compare = new Transaction_CompareConfiguration(m_DeviceManager);
            compare.SendTransaction();
            if (compare.TransactionStatus != TransactionStatus.ExecutionSuccess)
                throw new Exception("The GC's configuration differs from the driver's configuration.");

            // the first status, with the GC's configuration and method, before the devices take the connection
            new Transaction_HandleGCStatusRequest(true).SendTransaction();
            Transaction_ConnectionEstablished established = new Transaction_ConnectionEstablished(m_DeviceManager);
            established.SendTransaction();
            if (established.TransactionStatus != TransactionStatus.ExecutionSuccess)
                throw new Exception("The devices could not take the GC's connection.");
        }

        void IDriver.Disconnect()
        {
            new Transaction_Disconnect().SendTransaction();
        }

        /// <summary>
        /// Requests of the configuration dialog: DefaultConfigVersion, RetrieveConfiguration#ip#port (the GC's
        /// configuration as a driver configuration), PossibleSignalSinkIPs (this computer's addresses) and
        /// FindServerIP#ip (the address of this computer on the way to ip).
        /// </summary>
        public void OnSendReceive(IDDK ddk, string inputString, out string outputString)
        {
            string[] parts = (inputString ?? string.Empty).Split('#');
            outputString = string.Empty;
            switch (parts[0])
            {
                case "DefaultConfigVersion":
                    outputString = ConfigManager.DefaultConfigVersion.ToString();
                    break;
                case "RetrieveConfiguration":
                    if (parts.Length == 3)
                        outputString = RetrieveConfiguration(parts[1], uint.Parse(parts[2]));
                    break;
                case "PossibleSignalSinkIPs":
                    {
                        List<string> addresses = new List<string>();
                        foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
                        {
                            if (address.AddressFamily == AddressFamily.InterNetwork)
                                addresses.Add(address.ToString());
                        }
                        if (!addresses.Contains(IPAddress.Loopback.ToString()))
                            addresses.Add(IPAddress.Loopback.ToString());
                        outputString = string.Join("#", addresses.ToArray());
                        break;
                    }
                case "FindServerIP":
                    try
                    {
                        using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
                        {
                            socket.Connect(IPAddress.Parse(parts[1]), (int)GCPort);
                            outputString = ((IPEndPoint)socket.LocalEndPoint).Address.ToString();
                        }
                    }
                    catch (Exception)
                    {
                        outputString = string.Empty;
                    }
                    break;
            }
        }

        /// <summary>The GC's effective configuration as an encoded driver configuration (with the dialog's detector types); empty when the GC does not answer.</summary>
        private static string RetrieveConfiguration(string ip, uint port)
        {
            Transaction_OpenAndGetEffectiveConfiguration retrieve = new Transaction_OpenAndGetEffectiveConfiguration(ip, port);
            retrieve.SendTransaction();
            if (retrieve.TransactionStatus != TransactionStatus.ExecutionSuccess || retrieve.EffectiveConfiguration == null)
                return string.Empty;

            ConfigManager configManager = new ConfigManager();
            configManager.CreateConfigFromHardware(retrieve.EffectiveConfiguration);
            configManager.GetMainDeviceConfig().ExtendedConfiguration.IP = ip;
            configManager.SetDetectorTypes(true);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(configManager.GetXmlDriverConfig());
            ConfigManager.EncodeDriverConfig(ref doc);
            return doc.OuterXml;
        }
    }
}
