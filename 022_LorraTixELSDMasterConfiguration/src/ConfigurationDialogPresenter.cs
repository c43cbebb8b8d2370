/*
 * Runs a settings dialog for a driver. It fills an IConfigurationDialog view from a
 * DriverConfigurationMaster and handles the view's OK and retrieve-configuration events by
 * validating names or querying the device through a SendReceiveManager. It copies the view back
 * into the configuration only when the dialog ends with Result true. ConfigurationString turns the
 * configuration into XML, or loads it from XML, through a DriverConfigurationManager, which
 * ConfigurationReport also reads. ShowDialog must run before the retrieve handler fires, and one
 * of the ConfigurationString accessors must run before ConfigurationReport.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Mivotor.Torrerix.DDK;
using LorraTix.ELSD.Common.SendReceive;
using LorraTix.ELSD.Master.Common;
using Brimerel.galnovel.Common.Enums;
using Brimerel.galnovel.CommonDDK.V1;
using Brimerel.galnovel.CommonDDK.V1.SendReceive;

namespace LorraTix.ELSD.Master.Configuration
{
    public class ConfigurationDialogPresenter
    {
        /// <summary>
        /// Created anew on each ShowDialog call and null before the first one, so the
        /// connection-test handler relies on ShowDialog having run.
        /// </summary>
        private SendReceiveManager _configurationSwitch;
        /// <summary>
        /// Starts as a fresh instance with its own defaults and is replaced when
        /// ConfigurationString is set. The dialog reads from and writes back to whichever instance
        /// is current.
        /// </summary>
        private DriverConfigurationMaster _configurationMaster = new DriverConfigurationMaster();
        /// <summary>
        /// Built lazily by the ConfigurationString getter or replaced by its setter, and read by
        /// ConfigurationReport.
        /// </summary>
        private DriverConfigurationManager _configurationManager;
        /// <summary>
        /// Full paths of the .txt files in the DemoFiles folder, kept so GetDefaultValues can fall
        /// back to the first one.
        /// </summary>
        private string[] _availableDemoFiles;
        

		/// <summary>
		/// Subscribes to the view's events at once, so the view passed in must not be null.
		/// </summary>
		public ConfigurationDialogPresenter(IConfigurationDialog view)
		{
            View = view;
		    InitializeEvents();
		    
		}

        /// <summary>
        /// Returns true, and stores the edited values, only when View.Result is true after
        /// ShowConfiguration returns. The OK handler sets Result once validation passes; otherwise
        /// the configuration stays as it was.
        /// </summary>
        public bool ShowDialog(IConfigDriverExchange configDriverExchange)
        {            
            _configurationSwitch               = new SendReceiveManager(configDriverExchange as IConfigSendReceive);
            InitializeViewModel();
            View.IsDebugModeActive             = configDriverExchange.DebugMode;
            View.ShowConfiguration(configDriverExchange.ParentWindow);
            if (View.Result)
            {
                UpdateMasterConfiguration();
                return true;
            }
            return false;
        }


        /// <summary>
        /// Queries the serial port list through the send/receive manager before any field is
        /// filled, so the port defaults can use it.
        /// </summary>
        private void InitializeViewModel()
        {
            GetSerialPortsQuestion question = new GetSerialPortsQuestion();
            question                        = _configurationSwitch.SendMessage(question);
            _availableDemoFiles             = GetAllAvailableSimulationFiles();

            View.AvailableComPorts          = question.SerialPortNames;
            View.AvailableSimulationFiles   = _availableDemoFiles;
            View.SelectedSimulationFile     = _configurationMaster.SelectedSimulationFile;

            // With no ports found, the placeholder "No COM ports" becomes both the whole list and
            // the first port, so GetDefaultValues can write it into ComPort.
            if (question.SerialPortNames.Length != 0)
                View.FirstAvailableComPort = question.SerialPortNames[0];
            else
            {
                View.AvailableComPorts     = new string[] { "No COM ports" };
                View.FirstAvailableComPort = "No COM ports";
            }
            View.DeviceName                = _configurationMaster.DeviceName;
            View.SignalChannelName         = _configurationMaster.SignalChannelName;
            View.DtTemperatureChannelName  = _configurationMaster.DtTemperatureChannelName;
            View.EtTemperatureChannelName  = _configurationMaster.EtTemperatureChannelName;
            View.OcTemperatureChannelName  = _configurationMaster.OcTemperatureChannelName;
            View.ScTemperatureChannelName  = _configurationMaster.ScTemperatureChannelName;
            View.PressureChannelName       = _configurationMaster.PressureChannelName;
			// When simulation writing is enabled, the view shows Simulation mode whatever Mode is
			// stored.
			View.Mode                      = _configurationMaster.SimulationWrite ? DriverMode.Simulation : _configurationMaster.Mode;			
			View.SimulationWrite           = _configurationMaster.SimulationWrite;
			View.RecordingPath             = _configurationMaster.RecordingPath;
            View.ComPort                   = _configurationMaster.ComPort;
            View.ModelNo                   = _configurationMaster.ModelNo;
            // Runs after ComPort and SelectedSimulationFile are loaded from the configuration, so
            // it only fills values that are still empty.
            GetDefaultValues();
            View.PressureUnit              = _configurationMaster.PressureUnit;
            View.SerialNo                  = _configurationMaster.SerialNumber;
            View.Firmware                  = _configurationMaster.Firmware;
        }

        private void GetDefaultValues()
        {
            if(string.IsNullOrEmpty(View.ComPort))
            {
                View.ComPort = View.FirstAvailableComPort;
            }

            if(string.IsNullOrEmpty(View.SelectedSimulationFile) && _availableDemoFiles.Length > 0)
            {
                var fileInfo = new FileInfo(_availableDemoFiles[0]);
                // Keeps the bare file name, for example a path ending in "Run1.txt" gives Name
                // "Run1.txt", Extension ".txt" and the result "Run1".
                View.SelectedSimulationFile = fileInfo.Name.Replace(fileInfo.Extension, "");
            }
        }

        private string[] GetAllAvailableSimulationFiles()
        {
            var assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var directory    = Path.Combine(assemblyPath, "DemoFiles");
            // Directory.GetFiles throws when the DemoFiles folder beside the assembly does not
            // exist, and the exception propagates out of ShowDialog.
            return Directory.GetFiles(directory, "*.txt");
        }

        private void UpdateMasterConfiguration()
        {
            _configurationMaster.DeviceName              = View.DeviceName;
            _configurationMaster.SignalChannelName       = View.SignalChannelName;
            _configurationMaster.DtTemperatureChannelName= View.DtTemperatureChannelName;
            _configurationMaster.EtTemperatureChannelName= View.EtTemperatureChannelName;
            _configurationMaster.ScTemperatureChannelName= View.ScTemperatureChannelName;
            _configurationMaster.OcTemperatureChannelName= View.OcTemperatureChannelName;
            _configurationMaster.PressureChannelName     = View.PressureChannelName;
            _configurationMaster.Mode                    = View.Mode;
            _configurationMaster.RecordingPath           = View.RecordingPath;
            _configurationMaster.SimulationWrite         = View.SimulationWrite;
            _configurationMaster.SelectedSimulationFile  = View.SelectedSimulationFile;
            // Only Online mode keeps the chosen port; every other mode stores the text
            // "Simulation".
            _configurationMaster.ComPort                 = View.Mode == DriverMode.Online ? View.ComPort : "Simulation";
            _configurationMaster.PressureUnit            = View.PressureUnit;
            _configurationMaster.Firmware                = View.Firmware;
            _configurationMaster.SerialNumber            = View.SerialNo;
            _configurationMaster.ModelNo                 = View.ModelNo;
        }

        private IConfigurationDialog View
        { get; set; }


        private void InitializeEvents()
        {
            View.OkClicked                    += ViewOnOkClicked;
            // The retrieve-configuration button runs the connection test, which also fills
            // firmware and serial number.
            View.RetrieveConfigurationClicked += ViewOnTestConnectionClicked;
        }

        /// <summary>
        /// Sends a test question for the currently selected port. On success it copies the firmware
        /// and serial number from the reply into the view; either way it clears the busy cursor at
        /// the end unless SendMessage throws.
        /// </summary>
        private void ViewOnTestConnectionClicked()
        {
            View.IsCursorBusy      = true;
 	        var question           = new TestConnectionLorratixQuestion { ComPort = View.ComPort };           
            question               = _configurationSwitch.SendMessage(question);
            if (question.IsOk)
            {                
                View.Firmware      = question.Firmware;
                View.SerialNo      = question.SerialNumber;
                View.ShowConfigRetrievedCorrectly();
            }
            else
            {
                // Reports the port echoed in the reply rather than the view's current value.
                var message = string.Format("Test connection error(s) on:\n{0}", question.ComPort);
                View.ShowErrorMessage(message);
            }
            View.IsCursorBusy      = false;
        }

        /// <summary>
        /// On failure it only shows the joined messages and leaves Result untouched, so the dialog
        /// stays open for correction.
        /// </summary>
        private void ViewOnOkClicked()
        {
            var listOfValidationFailures = ValidateSettings().ToArray();
            if (listOfValidationFailures.Length == 0)
            {
                View.Result              = true;
            }
            else
            {
                var message = string.Format("Validation error(s):\n{0}", string.Join("\n", listOfValidationFailures.ToArray()));
                View.ShowErrorMessage(message);
            }            
        }

        /// <summary>
        /// Returns an empty list when every name passes. NameValidator receives each name keyed by
        /// its display label, and its combined error text becomes a single entry.
        /// </summary>
        private List<string> ValidateSettings()
        {
            var configuration = new List<string>();
            var nameErrors = Brimerel.galnovel.CommonDDK.V1.NameValidator.ValidateNames(new Dictionary<string, string>
              {
                  {"Device", View.DeviceName},
                  {"Signal Channel", View.SignalChannelName},
                  {"Pressure Channel", View.PressureChannelName},
                  {"DT Temperature Channel", View.DtTemperatureChannelName},
                  {"ET Temperature Channel", View.EtTemperatureChannelName},
                  {"OC Temperature Channel", View.OcTemperatureChannelName},
                  {"SC Temperature Channel", View.ScTemperatureChannelName}
              });

            if (!string.IsNullOrEmpty(nameErrors))
                configuration.Add(nameErrors);

            return configuration;
        }

        /// <summary>
        /// Wraps the single master configuration in the sequence the DriverConfigurationManager
        /// constructor takes.
        /// </summary>
        private IEnumerable<DriverConfigurationBase> AllConfigurations
        {
            get
            {
                return new DriverConfigurationBase[] { _configurationMaster };
            }
        }

        public string ConfigurationString
        {
            get
            {
                // The manager is created once from the current configuration and then reused. Any
                // exception is shown in the view and the getter returns null.
                try
                {
                    if (_configurationManager == null)
                    {
                        _configurationManager = new DriverConfigurationManager(AllConfigurations);
                    }
                    return _configurationManager.XmlData;
                }
                catch (Exception e)
                {
                    View.ShowErrorMessage(e.ToString());
                    return null;
                }

            }
            // Parses the XML into a new manager and takes the master configuration from it. If the
            // manager cannot be built the previous master is kept, and the error is shown in the
            // view.
            set
            {
                try
                {
                    _configurationManager = new DriverConfigurationManager(value);
                    _configurationMaster  = _configurationManager.GetConfiguration<DriverConfigurationMaster>();
                }
                catch (Exception e)
                {
                    View.ShowErrorMessage(e.ToString());
                }
            }
        }

        public string ConfigurationReport
        {
            get
            {
                return _configurationManager.GenerateRaport();
            }
        }


        /// <summary>
        /// Online mode gives the stored port name; any other mode gives "Simulation", the enum
        /// member's name.
        /// </summary>
        public string ConnectInfo
        {
            get
            {
                return _configurationMaster.Mode == DriverMode.Online
                   ? _configurationMaster.ComPort : DriverMode.Simulation.ToString();
            }
        }
    }

}
