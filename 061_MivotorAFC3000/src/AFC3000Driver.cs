using System;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using System.Security;
using Microsoft.Win32;
using Mivotor.Torrerix.DDK;

namespace Mivotor.AFC3000
{
    /// <summary>
    /// Main Driver Class
    /// </summary>
    [DriverID("Mivotor.AFC3000")]
    public class AFC3000Driver : IDriver, IDriverSendReceive , IDisposable
    {
        // The DDK object.
        private IDDK m_DDK;

        // The serial communication object.
        private AFC3000Comm m_Comm;

        // Driver Configuration string.
        private string m_Configuration;
    
        // Com port.
        private string m_ComPort;

        // True if the driver is operating in simulation mode.
        private bool m_SimulationMode;

        // True if the driver should enable I/O logging.
        private bool m_EnableLogging;

        // The device controlled by this driver.
        private AFC3000Device m_MainDevice;

        // The configuration parser object.
        private ConfigurationParser m_ConfigParser;

        // File used for dump logging
        private StreamWriter m_debugFile;
        private readonly object m_DumpFileLock = new object();
        
        /// <summary>
        /// Constructor
        /// </summary>
        public AFC3000Driver()
        {
            // Read the default configuration file.
            Stream stream = null;
            try
            {
                stream = GetType().Assembly.GetManifestResourceStream("Mivotor.AFC3000.DefaultConfig.xml");
                // If the resource is absent, m_Configuration stays null until the Configuration
                // property sets it.
                if (stream != null)
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        m_Configuration = reader.ReadToEnd();
                    }
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception.Message);
                // Rethrown so that a failure to read the embedded configuration aborts
                // construction.
                throw;
            }
            finally
            {
                // The using block already closes the stream through its reader. This covers a
                // failure before the reader was made, and closing a stream twice is harmless.
                if(stream != null)
                    stream.Close();
            }
        }
        /// <summary>
        /// Implementation of IDisposable to clean up our device and connection object
        /// </summary>
        public void Dispose()
        {                
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose(bool disposing) executes in two distinct scenarios.  If disposing equals true, the method has been called directly or indirectly by a user's code. 
        /// Managed and unmanaged resources can be disposed.  If disposing equals false, the method has been called by the runtime from inside the finalizer and 
        /// you should not reference other objects. Only unmanaged resources can be disposed.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The device is disposed before the serial link it uses, and the log file goes
                // last.
                if (m_MainDevice != null)
                {
                    m_MainDevice.Dispose();
                    m_MainDevice = null;
                }

                if (m_Comm != null)
                {
                    m_Comm.Dispose();
                    m_Comm = null;
                }

                if (m_debugFile != null)
                {
                    m_debugFile.Dispose();
                    m_debugFile = null;
                }
            }
        }

  
        /// <summary>
        /// Initializes the driver.
        /// </summary>
        /// <param name="cmDDK">Driver Development Kit Interface.</param>
        public void Init(IDDK cmDDK) 
        {
            // Save the DDK interface.
            m_DDK = cmDDK;

            // Get the driver configuration.
            m_ConfigParser = new ConfigurationParser(m_Configuration);
            m_ComPort = m_ConfigParser.Parameter("Communication", "Port", "COM1");
            // Only the exact lowercase text "true" enables simulation. Any other value leaves it
            // off.
            m_SimulationMode = (m_ConfigParser.Parameter("General", "SimulationMode", "false") == "true");
            m_EnableLogging = (m_ConfigParser.Parameter("General", "EnableLogging", "false") == "true");

            // Create the device.
            m_MainDevice = new AFC3000Device(this);
            m_MainDevice.Create(cmDDK, m_ConfigParser.GetDeviceName("Mivotor AFC3000 Fraction Collector"), 
                                    m_ConfigParser.GetMaximumNumberOfDetectionChannels("Mivotor AFC3000 Fraction Collector"));

            // If logging is required, start logging...
            if (m_EnableLogging)
            {
                this.CreateDumpFile();
            }              
        }

        /// <summary>
        /// Exits the driver.
        /// </summary>
        public void Exit() 
        { 
            this.CloseDumpFile();
        }

        /// <summary>
        /// Connects to the device.
        /// </summary>
        public void Connect() 
        { 
            // Don't communicate in simulation mode.
            if (SimulationMode == false)  
            {
                // Initialize the communication.
                m_Comm = new AFC3000Comm(this, m_ComPort);
                m_Comm.Connect();
            }

            // On failure the port is closed and m_Comm cleared before throwing, so a later Connect
            // starts with a new link.
            if (m_MainDevice.OnConnect() == false)
            {
                if (m_Comm != null)
                {
                    m_Comm.Disconnect();
                }
                m_Comm = null;

                string message = String.Format(CultureInfo.CurrentCulture, Properties.Resources.Connection_to_device_failed);
                throw new Exception(message); // leave it to DDK to handle it
            }


        }

        /// <summary>
        /// Disconnects from the device.
        /// </summary>
        public void Disconnect() 
        { 
            // The device is stopped before its serial link is closed. Join then blocks without a
            // timeout until the worker thread ends.
            m_MainDevice.OnDisconnect();

            if (SimulationMode == false)  
            {                
                m_Comm.Disconnect();
            }

            if (m_MainDevice.m_WorkerThread != null)
            {
               m_MainDevice.m_WorkerThread.Join();
            }
        }

        public string Configuration
        {
            get { return m_Configuration; }
            set { m_Configuration = value; }
        }

        /// <summary>
        /// Disconnect device from DDK
        /// </summary>
        public void ErrorDisconnect()
        {
            m_MainDevice.OnDisconnect();
            m_Comm.Disconnect();
            m_DDK.Disconnect();
        }
        #region Implementation of IDriverSendReceive

        public void OnSendReceive(IDDK ddk, string inputString, out string outputString)
        {
            outputString = string.Empty;

            // Requests are '#'-separated and the first token names the method, e.g.
            // "ListComPorts#x" gives "ListComPorts". Unknown names return an empty string.
            string[] strings = inputString.Split(new[] { '#' });
            string methodName = strings[0];


            if (methodName == "ListComPorts")
            {
                outputString = ListComPorts();
            }
            
        }

        /// <summary>
        /// list available com ports
        /// </summary>
        /// <returns></returns>
        private static string ListComPorts()
        {
            string[] availableComPorts = System.IO.Ports.SerialPort.GetPortNames();

            if (availableComPorts.Length == 0)
            {
                return string.Empty;
            }

            string strAvailableComPorts = string.Empty;

            foreach (var s in availableComPorts)
            {
                // The port names are joined with the same '#' separator, e.g. COM1 and COM3 give
                // "COM1#COM3".
                strAvailableComPorts += s + "#";
            }

            return strAvailableComPorts.TrimEnd('#');
        }

        #endregion

        #region Properties

        /// <summary>
        /// The DDK interface.
        /// </summary>
        public IDDK DDK
        {
            get
            {
                return m_DDK;
            }
        }

        /// <summary>
        /// The main device controlled by this driver.
        /// </summary>
        internal AFC3000Device MainDevice
        {
            get
            {
                return m_MainDevice;
            }
        }

        /// <summary>
        /// The serial communication object.
        /// </summary>
        internal AFC3000Comm Comm
        {
            get
            {
                return m_Comm;
            }
        }

        /// <summary>
        /// True if the driver is operating in simulation mode.
        /// </summary>
        internal bool SimulationMode
        {
            get
            {
                return m_SimulationMode;
            }
        }

        /// <summary>
        /// True if the driver should enable logging.
        /// </summary>
        internal bool EnableLogging
        {
            get
            {
                return m_EnableLogging;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Set up a log file for the driver. Only for debugging.
        /// </summary>
        private void CreateDumpFile()
        {
            // A second call keeps the already open log.
            if (m_debugFile != null)
            {
                return;
            }
            try
            {
                // Culture-dependent short date and time strings can contain '/' or ':', which the
                // loop below replaces with '_'. The name changes only once a minute, and
                // FileMode.Create overwrites an existing file of the same name.
                string filename = "AFC3000" + DateTime.Now.ToShortDateString() + "_" + DateTime.Now.ToShortTimeString();
                foreach (char badChar in Path.GetInvalidFileNameChars())
                {
                    filename = filename.Replace(badChar, '_');
                }
                filename += ".log";
                string pathName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                // If the folder cannot be resolved, the bare file name is opened relative to the
                // current working directory.
                if (!string.IsNullOrEmpty(pathName))
                {
                    pathName = Path.Combine(pathName, @"Mivotor\Chromeleon\Log");
                    filename = Path.Combine(pathName, filename);
                }
                // Throws if the Log folder does not exist. The catch below reports this and leaves
                // logging off without failing Init.
                var labStream = File.Open(filename, FileMode.Create);
                m_debugFile = new StreamWriter(labStream);
                if (m_debugFile != null)
                {
                    m_debugFile.WriteLine("======================================================================");
                    m_debugFile.WriteLine("Driver created at " + DateTime.Now + " " + DateTime.Now.Millisecond);
                    m_debugFile.WriteLine("");
                }
            }
            catch (Exception e)
            {
                // DDK is set at the start of Init, before this method can run.
                DDK.AuditMessage(Mivotor.Torrerix.Symbols.AuditLevel.Error, "Exception when creating dump output: " + e.Message);
                DDK.AuditMessage(Mivotor.Torrerix.Symbols.AuditLevel.Error, e.StackTrace);
                m_debugFile = null;
            }
        }

        /// <summary>
        /// Close down logging - log file will be flushed then closed.
        /// </summary>
        private void CloseDumpFile()
        {
            // Once this runs, Dispose finds m_debugFile null and skips it.
            if (m_debugFile != null)
            {
                m_debugFile.Flush();
                m_debugFile.Close();
                m_debugFile = null;
            }
        }

        /// <summary>
        /// Write info to dump file with current time
        /// </summary>
        internal void DumpWithTime(string line, params object[] args)
        {
            // Returns at once when logging is off or the log file could not be created.
            if (m_debugFile == null)
            {
                return;
            }
            try
            {
                // Serializes writes so lines logged from several threads, such as the device
                // worker thread, are not interleaved.
                lock (m_DumpFileLock)
                {
                    var builder = new System.Text.StringBuilder();
                    // Local kind makes the round-trip "o" format include the UTC offset, with
                    // fractional seconds.
                    var tod = new DateTime(DateTime.Now.Ticks, DateTimeKind.Local);

                    builder.Append(tod.ToString("o"));
                    builder.Append("\t");

                    // With no arguments the text is written verbatim, so braces in it are not read
                    // as format items.
                    if (args.Length == 0)
                    {
                        builder.Append(line);
                    }
                    else
                    {
                        // Invariant culture keeps numbers in the log in the same format whatever
                        // the machine's locale.
                        builder.AppendFormat(CultureInfo.InvariantCulture, line, args);
                    }

                    m_debugFile.WriteLine(builder.ToString());
                }
            }
            catch (Exception ex)
            {
                // Failures are only traced, so a logging error never interrupts device work.
                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exp message: {0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace));
            }
        }


        #endregion
    }
}
