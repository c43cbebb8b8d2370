using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mivotor.Pump4000Communication;
using Mivotor.Pump4000Utils;
using Mivotor.Torrerix.CmUsbTcpCommImp;
using Mivotor.Torrerix.Symbols;
using Xunit;

namespace PumpConfiguration.Tests
{
    // The pump link layer (037) over the USB stand-in to a listener on loopback that plays the pump's line
    // protocol: each command line "<index>~<id>[=<value>]" is answered by "<index>~<id>=<answer>".
    public class PumpLinkTests
    {
        private sealed class Driver : IPump4000_DriverCallbacks
        {
            public readonly List<Pump4000ComPackage> Responses = new List<Pump4000ComPackage>();
            public readonly List<string> PumpViewCommands = new List<string>();
            public string AdditionalDebugInfo = "true";

            public ConfigurationParser Configuration
            {
                get { return new ConfigurationParser("<Configuration><Driver><Parameter name=\"Additional Debug Info\">" + AdditionalDebugInfo + "</Parameter><Communication><Parameter name=\"Address\">SN0042</Parameter></Communication></Driver></Configuration>"); }
            }

            public string USBAddress { get { return Configuration.USBAddress; } }

            public void TriggerNoMoreData() { }
            public void TriggerForceDisconnect() { }
            public void TriggerProcessSendQueue() { }
            public void PumpViewCommand(string cmd) { lock (PumpViewCommands) PumpViewCommands.Add(cmd); }
            public void AuditMessage(AuditLevel level, string message) { }
            public void OpenHexFile(string filename, MScanSRecHexFile srec, out string product, out string version) { product = version = null; }
            public void DumpWithTime(string line, params object[] args) { }

            public void OnSendResponse(Pump4000ComPackage cmd)
            {
                lock (Responses)
                    Responses.Add(cmd);
            }
        }

        // The link connects to the pump by its serial number, a command gets its matching answer and
        // an unsolicited status frame tells that the firmware runs
        [Fact]
        public void Connect_SendsCommandLines_AndMatchesTheirAnswers()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var pump = new Thread(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                using (var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\n" })
                {
                    writer.WriteLine("~StatusEnd");
                    string line;
                    while ((line = reader.ReadLine()) != null)
                        writer.WriteLine(line.Contains("=") ? line.Substring(0, line.IndexOf('=')) + "=OK" : line + "=3.1,7,RS");
                }
            }) { IsBackground = true };
            pump.Start();
            Environment.SetEnvironmentVariable("USB_DEVICES", "PUMP-3000RS/SN0042=127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            var driver = new Driver();
            var link = new Pump4000_Comm_Real(0);
            try
            {
                link.Attach(driver);
                link.Connect();
                var query = new Pump4000ComPackage("Version");
                link.Send(query);
                link.Send(new Pump4000ComPackage("Flow", "1.5"));
                bool answered(string id) { lock (driver.Responses) return driver.Responses.Exists(p => p.ID == id); }
                for (int i = 0; i < 50 && (link.ConnectedWithInstance != ConnectedWith.Firmware || !answered("Version") || !answered("Flow")); i++)
                    Thread.Sleep(100);

                Assert.Equal(ConnectedWith.Firmware, link.ConnectedWithInstance);
                lock (driver.Responses)
                {
                    Pump4000ComPackage answer = driver.Responses.Find(p => p.ID == "Version");
                    Assert.Equal(ECommunicationResults.Ok, answer.Result);
                    Assert.StartsWith(query.CommandIndexStr + "~Version=3.1,7,RS", answer.Response);
                    Assert.Equal(ECommunicationResults.Ok, driver.Responses.Find(p => p.ID == "Flow").Result);
                }
            }
            finally
            {
                link.Disconnect();
                listener.Stop();
                Environment.SetEnvironmentVariable("USB_DEVICES", null);
            }
        }

        // a command for one slot of a property array: the driver's answer keeps the slot and its value
        [Fact]
        public void AnswerToASlotCommand_KeepsTheSlotsValue()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                using (var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\n" })
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                        writer.WriteLine(line.Substring(0, line.IndexOf('=')) + "=OK");
                }
            }) { IsBackground = true }.Start();
            Environment.SetEnvironmentVariable("USB_DEVICES", "PUMP-3000RS/SN0042=127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            var driver = new Driver();
            var link = new Pump4000_Comm_Real(0);
            try
            {
                link.Attach(driver);
                link.Connect();
                link.Send(new Pump4000ComPackage("Valve", 2, "7", null));

                Pump4000ComPackage answer = null;
                for (int i = 0; i < 50 && answer == null; i++, Thread.Sleep(100))
                    lock (driver.Responses)
                        answer = driver.Responses.Find(p => p.ID == "Valve");
                Assert.Equal(ECommunicationResults.Ok, answer.Result);
                Assert.EndsWith("~Valve=,,7", answer.SendString);
                Assert.Equal("7", answer.Value);
            }
            finally
            {
                link.Disconnect();
                listener.Stop();
                Environment.SetEnvironmentVariable("USB_DEVICES", null);
            }
        }

        // a PumpView client on this machine reaches the monitoring listener through loopback and its command
        // line is passed to the driver
        [Fact]
        public void PumpViewClientOnLoopback_Connects_AndItsCommandReachesTheDriver()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() => { using (TcpClient client = listener.AcceptTcpClient()) client.GetStream().Read(new byte[1], 0, 1); }) { IsBackground = true }.Start();
            Environment.SetEnvironmentVariable("USB_DEVICES", "PUMP-3000RS/SN0042=127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            var driver = new Driver { AdditionalDebugInfo = "false" };
            var link = new Pump4000_Comm_Real(port);
            try
            {
                link.Attach(driver);
                link.Connect();
                using (var pumpView = new TcpClient())
                {
                    pumpView.Connect(IPAddress.Loopback, port);
                    pumpView.GetStream().Write(Encoding.ASCII.GetBytes("Flow=1.5\n"), 0, 9);
                    for (int i = 0; i < 50 && driver.PumpViewCommands.Count == 0; i++)
                        Thread.Sleep(100);
                }
                lock (driver.PumpViewCommands)
                    Assert.Contains("Flow=1.5", driver.PumpViewCommands);
            }
            finally
            {
                link.Disconnect();
                listener.Stop();
                Environment.SetEnvironmentVariable("USB_DEVICES", null);
            }
        }

        // the answer's values by position (Pump4000Utilities), as a package with an index reads them
        [Fact]
        public void PackageValue_PicksItsSlotOfTheValueList()
        {
            Assert.Equal(new[] { "3.1", "7", "RS" }, Pump4000Utilities.GetStringParametersFromResponse("0001~Version=3.1,7,RS\n"));
            var package = new Pump4000ComPackage("Valve", 2, "7", null);
            Assert.EndsWith("~Valve=,,7", package.SendString);
            Assert.Equal("7", package.Value);
        }
    }
}
