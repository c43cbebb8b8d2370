// The managed driver host ("CmDDKHost"; the DDK's messages and the drivers' event-log entries name it): one process
// per driver instance, started by the instrument controller as
//     CmDDKHost.exe <driverID> <name> [<instrument name>]
// It creates the driver through the driver loader (the "DriverItem" of the driver ID in Drivers/**/DriverCert.xml),
// hands it to a DDK (DDK.Init creates the start-up event "DDKHost7_<driverID>|<name>" and the FIFOs Audit7_<name>,
// Command7_<name> ...), signals that event so the controller opens the FIFOs, and then serves the driver until
// the controller shuts it down (or the controller's process ends).
namespace Mivotor.Torrerix.DDK.Host
{
    using System;
    using System.IO;
    using System.Threading;
    using Mivotor.Torrerix.DDK;
    using Mivotor.Torrerix.DDK.Implementation;
    using Win32API;

    internal static class Program
    {
        /// <summary>The element name under which drivers stand in DriverCert.xml.</summary>
        private const string DriverItemType = "DriverItem";

        private static int Main(string[] args)
        {
            if (args.Length < 2 || args.Length > 3)
            {
                Console.Error.WriteLine("usage: CmDDKHost.exe <driverID> <name> [<instrument name>]");
                return 2;
            }
            string driverID = args[0];
            string name = args[1];
            string instrumentName = args.Length > 2 ? args[2] : name;

            // the driver's log: <temp>/CmDDKHost/<driverID>_<name>.log
            string logFile = Path.Combine(Path.GetTempPath(), "CmDDKHost", driverID + "_" + name + ".log");
            Directory.CreateDirectory(Path.GetDirectoryName(logFile));
            IDDKLogger logger = new LoggerImpl(new StreamWriter(logFile, true));
            object plugin = new CmDDKLoader(logger).CreateInstance(DriverItemType, driverID);
            IDriver driver = plugin as IDriver;
            if (driver == null)
            {
                Console.Error.WriteLine(plugin == null
                    ? "CmDDKHost: no driver with the ID " + driverID + " is installed."
                    : "CmDDKHost: " + plugin.GetType().FullName + " is not a driver (IDriver).");
                return 1;
            }

            var shutDown = new ManualResetEvent(false);
            DDK.exitHandler += e => shutDown.Set();

            var ddk = new DDK(logger);
            ddk.Init(driver, driverID, name, false, instrumentName);

            // The FIFOs exist now: tell the controller, which waits on the start-up event.
            IntPtr startupEvent = Win32.CreateEvent(Win32.Null, false, false, "DDKHost7_" + driverID + "|" + name);
            Win32.SetEvent(startupEvent);
            Win32.CloseHandle(startupEvent);
            Console.WriteLine("CmDDKHost: driver {0} ({1}) serves '{2}'; log: {3}", driverID, driver.GetType().FullName, name, logFile);

            shutDown.WaitOne();
            return 0;
        }
    }
}
