/*
 * xUnit tests for several parts: the configuration XML round trip, how replies are classified and
 * parsed, the valve type map, the locking manager, and the TCP transport. The transport tests
 * start a TcpListener that plays the module. A LoopbackDriver receives the transport's callbacks
 * and signals the test thread through AutoResetEvents. Each test calls Attach, then Connect, and
 * in its finally block calls Disconnect, then Detach. Ports come from the operating system by
 * binding to port 0, so tests never depend on a fixed port being free.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Resources;
using System.Text;
using System.Threading;
using Brimerel.Vanquish.Communication;
using Brimerel.Vanquish.Utils;
using Brimerel.Vanquish.VFLD.ConfigHelper;
using Mivotor.Torrerix.CmUsbTcpCommImp;
using Mivotor.Torrerix.Symbols;
using Xunit;

namespace Vanquish.Tests
{
    public class ConfigHelperTests
    {
        [Fact]
        public void DefaultConfigurationRoundTripsThroughXml()
        {
            // Serializing and then deserializing the default means any property the XML serializer
            // loses shows up in read as a type default, which the asserts below catch.
            string xml = XmlSerializerDeserializer.Serialize(XmlSerializerDeserializer.GetDefaultConfiguration());
            VFLDConfiguration read = XmlSerializerDeserializer.Deserialize<VFLDConfiguration>(xml);

            Assert.Equal("VFLD", read.Driver.Connection.Product);
            Assert.Equal(4, read.Driver.Signals.Length);
            // Signals are indexed from 0: index 1 carries the unit AU, index 0 has no features and
            // index 3 has four channels.
            Assert.Equal("AU", read.Driver.Signals[1].Unit);
            Assert.Equal(FeatureCapabilitiesFlags.FEATURE_NONE, read.Driver.Signals[0].FeatureCapabilities);
            Assert.Equal(FeatureCapabilitiesFlags.FEATURE_4_CHANNELS, read.Driver.Signals[3].FeatureCapabilities);
            Assert.Equal(XmlSerializerDeserializer.DefaultVersion, read.Driver.ConfigVersion);
        }
    }

    public class UtilsTests
    {
        /// <summary>
        /// The driver assembly is loaded by name in a static initializer, so if it cannot be
        /// resolved, every test in this class fails with a type initialization error.
        /// </summary>
        private static readonly ResourceManager ColumnCompartmentErrors = new ResourceManager(
            "Brimerel.Vanquish.ColumnCompartmentDriver.Properties.DriverErrorCodes",
            System.Reflection.Assembly.Load("Brimerel.Vanquish.ColumnCompartmentDriver"));

        [Fact]
        public void ReplyIsClassifiedAndItsValueRead()
        {
            var cmd = new VanquishCommPackage("Temperature", "?");
            // Replacing "=?" in the sent query gives a reply that echoes the command with the
            // value list 42.5,17. Setting Response is enough to set Result. Index 1 picks the
            // second comma-separated value, 17.
            cmd.Response = cmd.SendString.Replace("=?", "=42.5,17") + "\n";
            Assert.Equal(ECommunicationResults.Ok, cmd.Result);
            Assert.Equal(17, VanquishUtilities.GetIntParameterFromResponse(cmd.Response, 1));

            // A value starting with "!" marks an error reply, and no trailing newline is needed
            // for it to be classified.
            cmd.Response = cmd.SendString.Replace("=?", "=!20005");
            Assert.Equal(ECommunicationResults.Error, cmd.Result);
        }

        [Fact]
        public void ReplyEndingInALoneOIsCorrupt()
        {
            var cmd = new VanquishCommPackage("Temperature", "?");
            // A reply whose value is only "O" is not mistaken for OK and is classified as Corrupt.
            cmd.Response = cmd.SendString.Replace("=?", "=O");
            Assert.Equal(ECommunicationResults.Corrupt, cmd.Result);
        }

        [Fact]
        public void ErrorReplyTakesItsTextFromTheFirmwareErrorList()
        {
            string message, name;
            AuditLevel level;
            // The reply splits at "~" and "=": "Valve" becomes the name and 20005 the code, whose
            // text comes from the driver's error resources.
            Assert.True(ParseErrorMessage.ParseMessage("0001~Valve=!20005", ColumnCompartmentErrors, out message, out name, out level));
            Assert.Equal("Firmware error 20005.", message);
            Assert.Equal("Valve", name);
            Assert.Equal(AuditLevel.Error, level);

            // An unknown code with extra values still parses, and the message keeps the code. A
            // reply without "=!" is not an error and returns false.
            Assert.True(ParseErrorMessage.ParseMessage("0001~Valve=!99999,x", ColumnCompartmentErrors, out message, out name, out level));
            Assert.Contains("99999", message);
            Assert.False(ParseErrorMessage.ParseMessage("0001~Valve=OK", ColumnCompartmentErrors, out message, out name, out level));
        }

        [Fact]
        public void ValveTypeGivesItsFamilyPositionsAndName()
        {
            var type = Vanquish_ValveType.BrimerelDHPV_02Pos_06Port;
            // A two-position, six-port DHPV type must report two positions and survive the trip to
            // its friendly string and back.
            Assert.True(Vanquish_ValveTypeMap.IsDHPV(type));
            Assert.Equal(2, Vanquish_ValveTypeMap.NoOfPositions(type));
            Assert.Equal(type, Vanquish_ValveTypeMap.GetTypeFromFriendly(Vanquish_ValveTypeMap.GetFriendlyString(type)));
        }

        [Fact]
        public void LockStateIsTheHighestStateOfTheModules()
        {
            var manager = new LockingManager();
            int lockedFor = 0;
            manager.LockModule += (s, e) => lockedFor = e.InstrumentId;
            manager.QueryModuleLockState += (s, e) => e.State = LockState.LockedByMe;
            // Both handlers answer each query. For instrument 1 they give LockedByMe and
            // NotLocked, and LockedByMe is expected; for 2 they give LockedByMe and
            // LockedExternally, and LockedExternally is expected. So the highest state wins,
            // whatever order the handlers ran in.
            manager.QueryModuleLockState += (s, e) => e.State = e.InstrumentId == 2 ? LockState.LockedExternally : LockState.NotLocked;

            // LockForInstrument raises LockModule with the instrument id, which the handler stores
            // in lockedFor.
            manager.LockForInstrument(2);
            Assert.Equal(2, lockedFor);
            Assert.Equal(LockState.LockedExternally, manager.GetLockState(2));
            Assert.Equal(LockState.LockedByMe, manager.GetLockState(1));
        }
    }

    /// <summary>A driver of the family as the transport sees it: it answers from the reader thread.</summary>
    internal class LoopbackDriver : IVanquish_DriverCallbacksTcpIp
    {
        /// <summary>
        /// An AutoResetEvent lets one WaitOne through per Set and then resets. A callback that
        /// comes before the wait stays signaled until it is used, so each wait matches exactly one
        /// callback.
        /// </summary>
        public readonly AutoResetEvent Answered = new AutoResetEvent(false);
        public readonly AutoResetEvent GotPumpView = new AutoResetEvent(false);
        /// <summary>
        /// Written on the transport's reader thread before Answered is set, and read by the test
        /// only after WaitOne returns.
        /// </summary>
        public VanquishCommPackage LastAnswer;
        public string LastPumpViewCommand;
        public int InstrumentPort;

        /// <summary>
        /// Only the IP address and port carry values; the other callbacks are empty.
        /// </summary>
        public string USBAddress => "";
        public string DeviceID => "";
        public string IPAddress => "127.0.0.1";
        public int Port => InstrumentPort;
        public string FriendlyName => "loopback";
        /// <summary>
        /// Returns true, so the transport's PumpView side is in use in these tests.
        /// </summary>
        public bool ActivatePumpView => true;
        public void TriggerNoMoreData() { }
        public void TriggerForceDisconnect() { }
        public void TriggerProcessSendQueue() { }
        public void AuditMessage(AuditLevel level, string message) { }
        public void OnSendResponse(VanquishCommPackage cmd) { LastAnswer = cmd; Answered.Set(); }
        public void DumpWithTime(string line, params object[] args) { }
        public void OpenHexFile(string filename, MScanSRecHexFile srec, out string product, out string version) { product = version = null; }
        public void PumpViewCommand(string cmd) { LastPumpViewCommand = cmd; GotPumpView.Set(); }
    }

    public class CommunicationTests
    {
        [Fact]
        public void CommandReachesTheModuleAndPumpViewReachesTheDriver()
        {
            // the module: answers each line "<index>~<name>=<value>" with "<index>~<name>=OK"
            var module = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the operating system pick a free port, which is then read back from
            // LocalEndpoint.
            module.Start();
            // A background thread does not keep the test process alive if it is still blocked in
            // Accept or ReadLine.
            var moduleThread = new Thread(() =>
            {
                using (var client = module.AcceptTcpClient())
                using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                {
                    string line;
                    // Only one connection is accepted; ReadLine returns null once the transport
                    // closes it, and that ends the loop.
                    while ((line = reader.ReadLine()) != null)
                    {
                        // Everything before the first "=" (index and name) is echoed with "=OK",
                        // which is the reply classified as Ok.
                        byte[] reply = Encoding.ASCII.GetBytes(line.Substring(0, line.IndexOf('=')) + "=OK\n");
                        client.GetStream().Write(reply, 0, reply.Length);
                    }
                }
            }) { IsBackground = true };
            moduleThread.Start();

            var driver = new LoopbackDriver { InstrumentPort = ((IPEndPoint)module.LocalEndpoint).Port };
            // The listener is stopped right after its port is read, which frees the port for
            // Vanquish_Comm_Real to serve PumpView clients on.
            var pumpViewListener = new TcpListener(IPAddress.Loopback, 0);
            pumpViewListener.Start();
            int pumpViewPort = ((IPEndPoint)pumpViewListener.LocalEndpoint).Port;
            pumpViewListener.Stop();

            var comm = new Vanquish_Comm_Real(pumpViewPort);
            comm.Attach(driver);
            // Connect uses the address and port from the attached driver, so Attach must come
            // first.
            comm.Connect();
            try
            {
                comm.Send(new VanquishCommPackage("Temperature.Nominal", 7, "35.0", null));
                // A 10-second timeout turns a lost reply into a failed assertion rather than a
                // hung test.
                Assert.True(driver.Answered.WaitOne(10000));
                Assert.Equal(ECommunicationResults.Ok, driver.LastAnswer.Result);

                using (var pumpView = new TcpClient("localhost", pumpViewPort))
                {
                    byte[] text = Encoding.ASCII.GetBytes("PumpView=1\n");
                    pumpView.GetStream().Write(text, 0, text.Length);
                    Assert.True(driver.GotPumpView.WaitOne(10000));
                    // The line arrives without its newline.
                    Assert.Equal("PumpView=1", driver.LastPumpViewCommand);
                }
            }
            finally
            {
                // Teardown reverses setup, and stopping the module listener releases its port even
                // if an assertion failed.
                comm.Disconnect();
                comm.Detach();
                module.Stop();
            }
        }

        [Fact]
        public void APumpViewClientThatClosesIsReportedAndTheNextOneIsServed()
        {
            var module = new TcpListener(IPAddress.Loopback, 0);
            module.Start();
            // This module only reads until the transport closes the connection and never replies;
            // only the PumpView path is tested.
            new Thread(() =>
            {
                using (var client = module.AcceptTcpClient())
                    new StreamReader(client.GetStream()).ReadToEnd();
            }) { IsBackground = true }.Start();

            var driver = new LoopbackDriver { InstrumentPort = ((IPEndPoint)module.LocalEndpoint).Port };
            var pumpViewListener = new TcpListener(IPAddress.Loopback, 0);
            pumpViewListener.Start();
            int pumpViewPort = ((IPEndPoint)pumpViewListener.LocalEndpoint).Port;
            pumpViewListener.Stop();

            var comm = new Vanquish_Comm_Real(pumpViewPort);
            comm.Attach(driver);
            comm.Connect();
            try
            {
                byte[] text = Encoding.ASCII.GetBytes("PumpView=1\n");
                using (var pumpView = new TcpClient("localhost", pumpViewPort))
                {
                    pumpView.GetStream().Write(text, 0, text.Length);
                    // This wait uses up the signal from PumpView=1.
                    Assert.True(driver.GotPumpView.WaitOne(10000));
                }

                // the client closed its connection: the driver hears PumpView=0, and a new client is served
                Assert.True(driver.GotPumpView.WaitOne(10000));
                // When the client closes, the transport reports PumpView=0 to the driver, which
                // overwrites the last command.
                Assert.Equal("PumpView=0", driver.LastPumpViewCommand);
                // Serving a new client on the same port shows the PumpView server went back to
                // accepting connections.
                using (var pumpView = new TcpClient("localhost", pumpViewPort))
                {
                    pumpView.GetStream().Write(text, 0, text.Length);
                    Assert.True(driver.GotPumpView.WaitOne(10000));
                    Assert.Equal("PumpView=1", driver.LastPumpViewCommand);
                }
            }
            finally
            {
                // The same teardown order as the first test, run even if a wait timed out.
                comm.Disconnect();
                comm.Detach();
                module.Stop();
            }
        }
    }
}
