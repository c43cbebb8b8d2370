/*
 * Puts a driver folder under bin/Drivers that holds a copy of the test assembly and a certificate
 * list naming HostTestDriver, starts the host process with the driver ID and a unique name, and
 * waits for the host's named start-up event. It then opens the seven FIFOs and plays the
 * controller's sequence on them: Startup, SetConfiguration, InitDriver, a property set that
 * connects the driver, and Shutdown. Each step waits for its answer through Next. Dispose kills a
 * host that is still running and removes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.DDK.SharedFifoNameSpace;
using Mivotor.Torrerix.SharedFifoNameSpace;
using Mivotor.Torrerix.Symbols;
using SharedFifoAPI;
using Win32API;
using Xunit;

namespace DriverKit.Tests
{
    // A driver for the driver host: one device; connecting it writes an audit message.
    [DriverID("DriverKit.Tests.HostTestDriver")]
    public class HostTestDriver : IDriver
    {
        /// <summary>
        /// Set by Init and used by Connect, so the host must call Init before Connect.
        /// </summary>
        private IDevice m_Device;

        public string Configuration { get; set; }

        public void Init(IDDK ddk)
        {
            // The test looks up this device name, Probe, in the DefineSymbols XML.
            m_Device = ddk.CreateDevice("Probe", "test device");
        }

        public void Exit()
        {
        }

        public void Connect()
        {
            // The test waits for an audit text that starts with this, so anything the DDK appends
            // after it is still accepted.
            m_Device.AuditMessage(AuditLevel.Information, "probe connected");
        }

        public void Disconnect()
        {
        }
    }

    // The host's loader scans all of bin/Drivers, where other tests add and remove folders: run alone.
    [CollectionDefinition("Driver host", DisableParallelization = true)]
    public class DriverHostCollection
    {
    }

    // The driver host (CmDDKHost) run as the instrument controller runs it: it loads the driver by its ID and
    // serves it through the DDK's FIFOs.
    [Collection("Driver host")]
    public class DriverHostTests : IDisposable
    {
        /// <summary>
        /// The folder of the DDK assembly: the host executable and the Drivers folder are both
        /// found from it.
        /// </summary>
        private readonly string m_BinDir = Path.GetDirectoryName(typeof(IDriver).Assembly.Location);
        private readonly string m_DriverDir;
        /// <summary>
        /// Unique for each test instance, so the driver folder is always new. It also forms part of
        /// the start-up event's name.
        /// </summary>
        private readonly string m_DriverID = "DriverKitTest.Host." + Guid.NewGuid().ToString("N");
        /// <summary>
        /// The first 8 hex digits of a GUID. Every FIFO name and the start-up event end with it.
        /// </summary>
        private readonly string m_Name = "HostTest" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Stays null until the test starts the host, which is why Dispose checks for null.
        /// </summary>
        private Process m_Host;

        public DriverHostTests()
        {
            m_DriverDir = Path.Combine(m_BinDir, "Drivers", m_DriverID);
            Directory.CreateDirectory(m_DriverDir);
            string assembly = typeof(HostTestDriver).Assembly.Location;
            // File.Copy does not overwrite and throws if the file exists, so this relies on the
            // folder being new.
            File.Copy(assembly, Path.Combine(m_DriverDir, Path.GetFileName(assembly)));
            // One DriverItem entry that ties the unique driver ID to the HostTestDriver type, the
            // form the host's loader reads from DriverCert.xml.
            File.WriteAllText(Path.Combine(m_DriverDir, "DriverCert.xml"),
                "<ItemList>" + DriverCertificates.Item("DriverItem", m_DriverID, typeof(HostTestDriver), "1.0.0.0", "1.0", "") + "</ItemList>");
        }

        public void Dispose()
        {
            if (m_Host != null && !m_Host.HasExited)
                m_Host.Kill();
            // A recursive delete, so the copied assembly and the certificate file go with the
            // folder.
            Directory.Delete(m_DriverDir, true);
        }

        /// <summary>
        /// Reads the FIFO until an element of the given type arrives and drops the elements in
        /// between. text is the text of the last element read. A wait lasts at most 500 ms, and the
        /// Assert fails after 20 s, so a missing answer fails the test instead of hanging it.
        /// </summary>
        private static FifoElement Next(SharedFifo fifo, FifoElement_Type type, out string text)
        {
            FifoElement element = null;
            byte[] data = null;
            text = null;
            var stopwatch = Stopwatch.StartNew();
            while (element == null || element.Type != type)
            {
                Assert.True(stopwatch.ElapsedMilliseconds < 20000, "no " + type + " came");
                if (fifo.WaitForData(500, IntPtr.Zero) == SharedFifo_Result.Success)
                    fifo.Read(ref element, ref text, ref data);
            }
            return element;
        }

        [Fact]
        public void Host_StartsTheDriver_PostsItsSymbols_AndAPropertySetComesBackAsAudit()
        {
            // Created before the host starts, so a signal sent early is not lost. The two false
            // arguments ask for an auto-reset event that starts unsignalled.
            IntPtr startupEvent = Win32.CreateEvent(Win32.Null, false, false, "DDKHost7_" + m_DriverID + "|" + m_Name);
            // The host path is quoted, so spaces in the bin folder do not split the arguments. The
            // driver ID and the name follow it.
            m_Host = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(m_BinDir, "CmDDKHost.exe") + "\" " + m_DriverID + " " + m_Name)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // Up to 30 s for the host to load the driver and signal that its FIFOs exist. Only
            // after that do the Open calls below succeed.
            Assert.Equal(Win32.WAIT_OBJECT_0, Win32.WaitForSingleObject(startupEvent, 30000));
            Win32.CloseHandle(startupEvent);

            var fifos = new SharedFifo[7];
            string[] prefixes = { "Audit7_", "Command7_", "GetConfig7_", "Reply7_", "Preflight7_", "Port7_", "AsyncTasks7_" };
            for (int i = 0; i < fifos.Length; i++)
            {
                fifos[i] = new SharedFifo();
                // The index of each FIFO follows prefixes: 0 is audit, 1 is command and 3 is
                // reply, as picked out below.
                Assert.Equal(SharedFifo_Result.Success, fifos[i].Open(prefixes[i] + m_Name, 5000));
            }
            SharedFifo audit = fifos[0], command = fifos[1], reply = fifos[3];
            string text;

            // start-up: the controller's process id and a file for the server version; the DDK answers with its process
            string self = typeof(DriverHostTests).Assembly.Location;
            command.Write(new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.Startup, Process.GetCurrentProcess().Id), self);
            // The Startup answer carries the host's process id in DeviceIndex.
            Assert.Equal(m_Host.Id, Next(reply, FifoElement_Type.Startup, out text).DeviceIndex);

            command.Write(new FifoElement(FifoElement_Type.GetConfig, (int)FifoConfiguration_Command.SetConfiguration, 0), "<Configuration><Driver timebase=\"1\"/></Configuration>");
            // The acknowledgement comes back on the command FIFO, not on reply. The test expects
            // 1, the same number the configuration gives as timebase.
            Assert.Equal(1, Next(command, FifoElement_Type.Configuration, out text).DeviceIndex);

            command.Write(new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.InitDriver, 0));
            Next(reply, FifoElement_Type.DefineSymbols, out text);
            var symbols = new XmlDocument();
            symbols.LoadXml(text);
            // XPath counts from 1, so Property[1] is the first property, the one the set below
            // reaches at offset 0.
            XmlElement connected = (XmlElement)symbols.SelectSingleNode("/Driver/Device[@Name='Probe']/Property[1]");
            Assert.Equal("Connected", connected.GetAttribute("Name"));

            // Connected is the device's first property: offset 0; setting it connects the driver
            command.Write(new SetIntPropertyFE(1, 0, 0) { Context = -1 });
            string message = null;
            // Other audit messages may come first. Next filters only by type, so this loop keeps
            // reading until the probe's text comes.
            while (message == null || !message.StartsWith("probe connected", StringComparison.Ordinal))
                Next(audit, FifoElement_Type.AuditMessage, out message);

            command.Write(new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.Shutdown, 0));
            Assert.True(m_Host.WaitForExit(20000));
            // The host must exit by itself within 20 s with code 0. A host that hangs is left to
            // Dispose, which kills it.
            Assert.Equal(0, m_Host.ExitCode);
            foreach (SharedFifo fifo in fifos)
                fifo.Delete();
        }
    }
}
