using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using System.Drawing;
using Mivotor.Torrerix.DDK.DriverConfig.Properties;

#pragma warning disable 1587
/// <summary>
/// This namespace provides all necessary APIs to define a configuration dialog for
/// hardware devices in Chromeleon.
/// They control the user-editable configuration of the instrument and provide
/// information about the device.
/// The configuration options can be gathered by a report and are saved with the
/// Chromeleon instrument method.
/// It requires the <see cref="CmDDK.ConfigDrv"/> and <see cref="CmDDK.DevDrv"/> assemblies.
/// </summary>
#pragma warning restore 1587
namespace Mivotor.Torrerix.DDK.DriverConfig
{
	/// <summary>
	/// Driver configuration utility for Mivotor.DAD3000.
    /// It is used to configure driver properties for an instance controlling a DAD-3000 or DAD-3000RS detector.
	/// </summary>
	/// <remarks>
    /// This class contains code to define all configuration aspects of the Mivotor.DAD3000 driver.
    /// Four tab pages are used: 'General', 'Detector', 'Signals' and 'PCM'.
    /// The 'General' tab page holds the module address, the virtual mode settings and the firmware download.
    /// The 'PCM' tab page is only shown while the expansion board is in use.
    /// The driver configuration is kept as XML and handed back to the host via the configuration property.
	/// </remarks>
	[CustomIcon("DAD3000.bmp")]
	[DriverID("Mivotor.DAD3000")]
	public sealed class DAD3000Config : Form, IConfigurationPlugin, IConfigurationDescriptors
	{
		#region private fields
		private bool m_DebugMode;
		private bool m_DebugInfoShown;
		private bool m_SeBoardInUse;
		private int m_VirtualFileNotAvailable = -1;
		private string m_ModuleAddress = string.Empty;
		private string m_DetectorDeviceName = string.Empty;
		private string m_SebDeviceName = string.Empty;
		private string m_VirtualMode = string.Empty;
		private string m_CurrentFirmwareVersion = string.Empty;

		private BackgroundWorker m_VirtualModeWorker;
		private BackgroundWorker m_FetchFirmwareWorker;
		private BackgroundWorker m_DownloadFirmwareWorker;

		private bool m_DownloadFirmware;
		private bool m_BrowseForHardware;

		private XmlNode m_ConfigurationNode;
		private XmlDocument m_ConfigurationDocument;

		/// <summary>
		/// Device list is binding list by design
		/// </summary>
		private BindingList<PropertyRepository> m_SignalList;
		/// <summary>
		/// SEB list is binding list by design
		/// </summary>
		private BindingList<PropertyRepository> m_SebSignalList;
		/// <summary>
		/// Virtual file list is binding list by design
		/// </summary>
		private BindingList<VirtualFile> m_VirtualFileList;
		/// <summary>
		/// Firmware file list is binding list by design
		/// </summary>
		private BindingList<FirmwareFile> m_FirmwareFileList;

		/// <summary>
		/// Interface for device communication
		/// </summary>
		private IConfigSendReceive m_SendReceive;
		/// <summary>
		/// Helps with showing online help from within this dialog
		/// </summary>
		private HelpManager m_HelpManager;
		/// <summary>
		/// Version of the driver configuration
		/// </summary>
		private int m_ConfigVersion;
		/// <summary>
		/// Backing field to keep track of OK state
		/// </summary>
		private DialogState m_DialogState;
		#endregion


		#region constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="DAD3000Config"/> class.
		/// </summary>
		public DAD3000Config()
		{
			// required by Windows Forms designer
			InitializeComponent();

			// threads fetching virtual mode file list and firmware file list and downloading firmware
			InitializeWorkers();

			// carries all parameters for the expansion board sub-config
			m_SebSignalList = new PropertyRepositoryList(daGrVi_SEBSignals);

			// list of all signals of the detector
			m_SignalList = new PropertyRepositoryList(daGrVi_Signals);

			// list of all available virtual files read from a device is binding list by design
			m_VirtualFileList = new BindingList<VirtualFile>();

			// a list for all available firmware files read from a device
			m_FirmwareFileList = new BindingList<FirmwareFile>();

			// to show online help
			m_HelpManager = new HelpManager();
		}
		#endregion


		#region events
		/// <summary>
		/// Initializes necessary events for this configuration dialog.
		/// </summary>
		private void InitializeEvents()
		{
			// add event handlers for PDA-type radio buttons
			raBu_Pda3000.CheckedChanged += new EventHandler(raBu_Pda3000_CheckedChanged);
			raBu_Pda3000rs.CheckedChanged += new EventHandler(raBu_Pda3000rs_CheckedChanged);

			// add event handlers for virtual mode radio buttons
			raBu_VirtualModeRead.CheckedChanged += new EventHandler(raBu_VirtualModeRead_CheckedChanged);
			raBu_VirtualModeOff.CheckedChanged += new EventHandler(raBu_VirtualModeOff_CheckedChanged);
			raBu_VirtualModeWrite.CheckedChanged += new EventHandler(raBu_VirtualModeWrite_CheckedChanged);

			daGrVi_Signals.CellValidating += new DataGridViewCellValidatingEventHandler(DataGridView_NameValidating);
			daGrVi_Signals.CellValidating += new DataGridViewCellValidatingEventHandler(DataGridView_UvChannelValidating);
			daGrVi_Signals.CellEndEdit += new DataGridViewCellEventHandler(DataGridView_CellEndEdit);
			daGrVi_Signals.CellFormatting += new DataGridViewCellFormattingEventHandler(DataGridView_CellFormatting);
			daGrVi_Signals.DataError += new DataGridViewDataErrorEventHandler(daGrVi_Signals_DataError);

			// and the other data grid views
			daGrVi_SEBSignals.CellValidating += new DataGridViewCellValidatingEventHandler(DataGridView_NameValidating);
			daGrVi_SEBSignals.CellEndEdit += new DataGridViewCellEventHandler(DataGridView_CellEndEdit);
			daGrVi_SEBSignals.CellFormatting += new DataGridViewCellFormattingEventHandler(DataGridView_CellFormatting);
			daGrVi_SEBSignals.DataError += new DataGridViewDataErrorEventHandler(daGrVi_Signals_DataError);

		}

		/// <summary>
		/// Initialize all worker threads
		/// </summary>
		private void InitializeWorkers()
		{
			m_VirtualModeWorker = new BackgroundWorker();
			m_VirtualModeWorker.WorkerSupportsCancellation = true;
			m_VirtualModeWorker.DoWork += new DoWorkEventHandler(GetVirtualModeFiles);
			m_VirtualModeWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(GetVirtualModeFilesCompleted);

			m_FetchFirmwareWorker = new BackgroundWorker();
			m_FetchFirmwareWorker.WorkerSupportsCancellation = true;
			m_FetchFirmwareWorker.DoWork += new DoWorkEventHandler(GetFirmwareFileList);
			m_FetchFirmwareWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(GetFirmwareFileListCompleted);

			m_DownloadFirmwareWorker = new BackgroundWorker();
			m_DownloadFirmwareWorker.WorkerSupportsCancellation = true;
			m_DownloadFirmwareWorker.DoWork += new DoWorkEventHandler(DownloadFirmware);
			m_DownloadFirmwareWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DownloadFirmwareCompleted);
		}

		// event handler that fires after a download thread is finished
		private void DownloadFirmwareCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if(e.Error != null)
			{
				Trace.WriteLine("Error while trying to download a new firmware");
				return;
			}

			if (!e.Cancelled)
			{
				Trace.WriteLine("Download firmware thread finished");
			}
			else // Good enough
			{
				Trace.WriteLine("Download firmware thread canceled, but command was dispatched");
			}
		}

		// thread for downloading firmware
		private void DownloadFirmware(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker bgw = sender as BackgroundWorker;

			FirmwareFile selectedFirmware = e.Argument as FirmwareFile;
			// An argument that is missing or not a FirmwareFile becomes e.Error in
			// DownloadFirmwareCompleted instead of a command being sent.
			if (selectedFirmware == null)
			{
				throw new System.ArgumentException(Properties.Resources.FirmwareFileNullReference);
			}

			XmlDocument xmlDoc = new XmlDocument();

			// Builds <DownloadFirmware><Firmware><Name/><Version/></Firmware></DownloadFirmware>,
			// from the name and version of the selected FirmwareFile.
			XmlNode downloadNode = xmlDoc.CreateNode(XmlNodeType.Element, "DownloadFirmware", "");
			XmlNode firmwareNode = xmlDoc.CreateNode(XmlNodeType.Element, "Firmware", "");
			XmlNode nameNode = xmlDoc.CreateNode(XmlNodeType.Element, "Name", "");
			XmlNode versionNode = xmlDoc.CreateNode(XmlNodeType.Element, "Version", "");

			nameNode.InnerText = selectedFirmware.Name;
			versionNode.InnerText = selectedFirmware.Version;
			firmwareNode.AppendChild(nameNode);
			firmwareNode.AppendChild(versionNode);
			downloadNode.AppendChild(firmwareNode);

			string responseMessage = "";

			Trace.Write("Firmware Download Started");
			m_SendReceive.SendReceive(downloadNode.OuterXml, out responseMessage);

			// The download command has already been sent by now; cancelling only marks the result
			// as cancelled and cannot stop the download.
			if (bgw.CancellationPending)
			{
				e.Cancel = true;
			}
			e.Result = responseMessage;
		}

		// thread for getting firmware file list
		private void GetFirmwareFileListCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				coBo_FirmwareFile.DataSource = null;
				coBo_FirmwareFile.Items.Clear();
				coBo_FirmwareFile.Items.Add(Properties.Resources.FetchFirmwareFilesError);
				coBo_FirmwareFile.SelectedIndex = 0;

				Trace.WriteLine("Error while getting the firmware list");
				return;
			}

			if (!e.Cancelled)
			{
				try
				{
					// A new list is built each time, so an earlier DataSource binding keeps the
					// old list until it is replaced below.
					m_FirmwareFileList = new BindingList<FirmwareFile>();

					string responseMessage = e.Result as string;

					XmlDocument responseDoc = new XmlDocument();
					responseDoc.LoadXml(responseMessage);

					XmlNodeList firmwareNodes = responseDoc.SelectNodes("FirmwareList/Firmware");

					foreach (XmlNode firmwareNode in firmwareNodes)
					{
						XmlNode nameNode = firmwareNode.SelectSingleNode("Name");
						XmlNode versionNode = firmwareNode.SelectSingleNode("Version");
						// Each Firmware element needs Name and Version children, or the catch
						// block below shows the handling error.
						m_FirmwareFileList.Add(new FirmwareFile(nameNode.InnerText, versionNode.InnerText));
					}

					coBo_FirmwareFile.DataSource = m_FirmwareFileList;
					coBo_FirmwareFile.DisplayMember = "DisplayName";

					if (m_FirmwareFileList.Count > 0)
					{
						// Firmware can only be offered for the module whose address was stored at
						// load time; an address picked by browsing but not yet saved keeps the
						// group disabled.
						if (!(teBo_ModuleAddress.Text.Length == 0))
						{
							if (m_ModuleAddress.Equals(teBo_ModuleAddress.Text))
							{
								grBo_Firmware.Enabled = true;
							}
						}
					}

					else
					{
						coBo_FirmwareFile.DataSource = null;
						coBo_FirmwareFile.Items.Clear();
						coBo_FirmwareFile.Items.Add(Properties.Resources.NoFirmwareFilesAvailable);
						coBo_FirmwareFile.SelectedIndex = 0;
					}

					// The module's current firmware version is read after the list is bound; a
					// missing Module node throws and the catch turns the whole list into the error
					// entry.
					XmlNode moduleNode = responseDoc.SelectSingleNode("FirmwareList/Module");

					m_CurrentFirmwareVersion = moduleNode.InnerText;
				}

				catch (Exception exc)
				{
					Trace.WriteLine("Error while handling the fetched firmware file list: " + exc.Message);
					coBo_FirmwareFile.DataSource = null;
					m_FirmwareFileList = new BindingList<FirmwareFile>();
					coBo_FirmwareFile.Items.Clear();
					coBo_FirmwareFile.Items.Add(Properties.Resources.FirmwareFileListHandlingError);
					coBo_FirmwareFile.SelectedIndex = 0;
					// The group is disabled again here because it may already have been enabled
					// above before the exception.
					grBo_Firmware.Enabled = false;
				}
			}

			else
			{
				Trace.WriteLine("Thread for getting the firmware files was canceled, but command was dispatched");
			}
		}

		private void GetFirmwareFileList(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker bgw = sender as BackgroundWorker;

			XmlDocument xmlDoc = new XmlDocument();

			string responseMessage = "";

			XmlNode command = xmlDoc.CreateNode(XmlNodeType.Element, "GetFirmwareList", "");
			xmlDoc.AppendChild(command);
			m_SendReceive.SendReceive(command.OuterXml, out responseMessage);

			if (bgw.CancellationPending)
			{
				e.Cancel = true;
			}

			e.Result = responseMessage;
		}

		/// <summary>
		/// Callback to set up GUI for virtual file list or display errors
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void GetVirtualModeFilesCompleted(object sender, RunWorkerCompletedEventArgs e)
		{

			if (e.Error != null)
			{
				Trace.WriteLine("Error while getting the virtual file list: " + e.Error.Message);
				coBo_VirtualModeFile.DataSource = null;
				coBo_VirtualModeFile.Items.Clear();
				coBo_VirtualModeFile.Items.Add(Properties.Resources.FetchVirtualFilesError);
				coBo_VirtualModeFile.SelectedIndex = 0;

				// There's nothing much we can do unless virtual mode is off
				if (!raBu_VirtualModeOff.Checked)
				{
					m_DialogState = DialogState.VirtualFileListError;
				}
				// Otherwise everything is fine
			}

			else if (!e.Cancelled)
			{
				try
				{
					m_VirtualFileList = e.Result as BindingList<VirtualFile>;
					coBo_VirtualModeFile.DataSource = m_VirtualFileList;
					coBo_VirtualModeFile.DisplayMember = "Name";

					// Select the filename from configuration
					XmlNode fileNode = m_ConfigurationNode.SelectSingleNode("Driver/General/VirtualMode/FileName");
					string fileName = fileNode.InnerText;

					if (fileName.Length > 0)
					{
						VirtualFile storedFile = new VirtualFile(fileName);
						// If the filename matches one of the names in the ComboBox, we're cool
						if (m_VirtualFileList.Count > 0 && m_VirtualFileList.Contains(storedFile))
						{
							int index = m_VirtualFileList.IndexOf(storedFile);
							coBo_VirtualModeFile.SelectedIndex = index;
							
						}
						// otherwise revert to the file name and show an indicator
						else
						{
							// A stored file the device no longer lists is appended so it still
							// shows; its index is remembered so CheckVirtualFileSelection can flag
							// it and bu_OK_Click can tell it apart from a real file.
							m_VirtualFileList.Add(storedFile);
							m_VirtualFileNotAvailable = m_VirtualFileList.IndexOf(storedFile);
							coBo_VirtualModeFile.SelectedIndex = m_VirtualFileNotAvailable;
						}
					}
					else
					{
						// default to the demo file
						VirtualFile demoFile = new VirtualFile("demo.dad3000");
						int index = m_VirtualFileList.IndexOf(demoFile);
						coBo_VirtualModeFile.SelectedIndex = (index < 0 && m_VirtualFileList.Count > 0) ? 0 : index;
						
					}

					//Setup the ui depending on virtual mode and reflect errors
					if (raBu_VirtualModeRead.Checked)
					{
						coBo_VirtualModeFile.Enabled = true;
						coBo_VirtualModeFile.DropDownStyle = ComboBoxStyle.DropDownList;

						// If there are no files to select from
						if (m_VirtualFileList.Count > 0)
						{
							CheckVirtualFileSelection();
						}
						else
						{
							// An empty list in read mode leaves nothing to select, so OK is
							// blocked with its own message.
							m_DialogState = DialogState.VirtualFileListEmpty;
						}
					}
					else if (raBu_VirtualModeWrite.Checked)
					{
						coBo_VirtualModeFile.Enabled = true;
						// In virtual mode write, at least a module address must be specified
						if (teBo_ModuleAddress.Text.Length > 0)
						{
							m_DialogState = DialogState.DialogOk;
						}
						else
						{
							m_DialogState = DialogState.ModuleAddressEmpty;
						}
					}
					// virtual mode is off
					else
					{
						if (teBo_ModuleAddress.Text.Length > 0)
						{
							m_DialogState = DialogState.DialogOk;
						}
						else
						{
							m_DialogState = DialogState.ModuleAddressEmpty;
						}
					}
					// The selection handler is attached only here, after the list and initial
					// selection are set, so filling the box does not trigger
					// CheckVirtualFileSelection early; a second successful run would attach it
					// twice.
					coBo_VirtualModeFile.SelectedIndexChanged += new EventHandler(coBo_VirtualModeFile_SelectedIndexChanged);
				}

				// Something went wrong while processing the answer message
				catch (Exception exc)
				{
					Trace.WriteLine("Error while getting the virtual file list: " + exc.Message);
					m_VirtualFileList = new BindingList<VirtualFile>();
					coBo_VirtualModeFile.DataSource = null;
					coBo_VirtualModeFile.Items.Clear();
					coBo_VirtualModeFile.Items.Add(Properties.Resources.VirtualFileListHandlingError);
					coBo_VirtualModeFile.SelectedIndex = 0;

					if (!raBu_VirtualModeOff.Checked)
					{
						coBo_VirtualModeFile.Enabled = false;
						m_DialogState = DialogState.VirtualFileListError;
					}
				}
			}

			// thread got canceled
			else
			{
				Trace.WriteLine("Thread for getting the virtual file list was canceled, but command was dispatched");
			}
		}

		/// <summary>
		/// Send and receive the results from the device
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void GetVirtualModeFiles(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker bgw = sender as BackgroundWorker;

			// virtualList is our binding list which we'll populate with the
			// file names we get back from the device
			BindingList<VirtualFile> virtualList = new BindingList<VirtualFile>();

			XmlDocument xmlDoc = new XmlDocument();

			string responseMessage = "";

			XmlNode command = xmlDoc.CreateNode(XmlNodeType.Element, "GetVirtualModeFiles", "");

			m_SendReceive.SendReceive(command.OuterXml, out responseMessage);

			// Cancellation is checked only after the blocking SendReceive call has returned, so
			// the command is always sent even when the form has already closed.
			if (bgw.CancellationPending)
			{
				e.Cancel = true;
			}

			// Parsing runs on the worker thread; a malformed response throws here and arrives as
			// e.Error in the completed handler.
			xmlDoc.LoadXml(responseMessage);

			XmlNodeList FileNodes = xmlDoc.SelectNodes("VirtualModeFiles/File");

			foreach (XmlNode Fn in FileNodes)
			{
				XmlNode nameNode = Fn.SelectSingleNode("Name");
				// Each File element must have a Name child, or InnerText on null throws and the
				// whole fetch fails.
				virtualList.Add(new VirtualFile(nameNode.InnerText));
			}

			// The list is built on the worker thread and handed over whole, so the bound combo box
			// is only touched from the UI thread.
			e.Result = virtualList;
		}

		/// <summary>
		/// Write out user data entered to the configuration XML data for the General tab page
		/// </summary>
		private void FetchGeneralTabPage()
		{
			XmlNode GeneralNode = m_ConfigurationNode.SelectSingleNode("Driver/General");

			XmlNode VirtualMode = GeneralNode.SelectSingleNode("VirtualMode/State");
			XmlNode Address = GeneralNode.SelectSingleNode("Connection/Address");
			XmlNode FileName = GeneralNode.SelectSingleNode("VirtualMode/FileName");

			// Write out the virtual mode
			VirtualMode.InnerText = m_VirtualMode;

			if (m_VirtualMode == "read")
			{
				// Read mode clears the address because the data comes only from the file.
				Address.InnerText = "";
				// In read mode the name is taken by index from the bound list, so a file must be
				// selected here.
				FileName.InnerText = m_VirtualFileList[coBo_VirtualModeFile.SelectedIndex].Name;
			}
			else if (m_VirtualMode == "write")
			{
				Address.InnerText = teBo_ModuleAddress.Text;
				// In write mode the typed text is used, which may be a new file name not yet in
				// the list.
				FileName.InnerText = coBo_VirtualModeFile.Text;
			}
			else
			{
				Address.InnerText = teBo_ModuleAddress.Text;
				FileName.InnerText = string.Empty;
			}
		}

		/// <summary>
		/// Write out user data entered to the configuration XML data for the Detector tab page
		/// </summary>
		private void FetchDetectorTabPage()
		{
			XmlNode DetectorNode = m_ConfigurationNode.SelectSingleNode("Driver/Detector");

			// get the type node we want to write to
			XmlNode Type = DetectorNode.SelectSingleNode("Type");

			if (raBu_Pda3000.Checked)
			{
				Type.InnerText = "DAD-3000";
			}
			else
			{
				Type.InnerText = "DAD-3000RS";
			}

			DetectorNode.SelectSingleNode("Name").InnerText = teBo_DetectorDeviceName.Text;
			DetectorNode.SelectSingleNode("UVLamp").InnerText = chBo_UVLamp.Checked.ToString();
			DetectorNode.SelectSingleNode("VISLamp").InnerText = chBo_VISLamp.Checked.ToString();
			DetectorNode.SelectSingleNode("DACBoard").InnerText = chBo_DACBoard.Checked.ToString();

			// The debug node is written only when its check box is shown, so a hidden setting
			// keeps its stored value.
			if (m_DebugInfoShown)
			{
				DetectorNode.SelectSingleNode("AdditionalDebugInfo").InnerText = chBo_AdditionalDebugInfo.Checked.ToString();
			}
		}

		/// <summary>
		/// Write out user data entered to the configuration XML data for device tab page
		/// </summary>
		private void FetchDevicesTabPages()
		{
			ApplyBindingListConfiguration(m_SignalList);
		}

		/// <summary>
		/// Write out user data entered to the configuration XML data for the Expansion board tab page
		/// </summary>
		private void FetchSebTabPage()
		{
			ApplyBindingListConfiguration(m_SebSignalList);

			// we only write the SE board device node if it exists
			XmlNode SebNode = m_ConfigurationNode.SelectSingleNode("Driver/SEBoard");
			// The board node exists once FillSebTabPage has run, since that method creates it when
			// it is missing.
			if (SebNode != null)
			{
				SebNode.SelectSingleNode("Name").InnerText = teBo_SEBDeviceName.Text;
				SebNode.SelectSingleNode("Available").InnerText = chBo_SEBoard.Checked.ToString();
			}
		}

		/// <summary>
		/// Fill GUI controls with configuration retrieved from device
		/// </summary>
		private void FillDevicesTabPages()
		{
			FillSignalsTabPage();
		}

		/// <summary>
		/// Fill GUI controls with signal node configuration retrieved from device
		/// </summary>
		private void FillSignalsTabPage()
		{
			XmlNodeList signalNodes;

			string xPath = string.Empty;

			// xpath query to all signal elements supporting the 4000 device type
			xPath = "Driver/Signals/Signal[contains(@supportedtype,\"4000\")]";

			// select all signal nodes
			signalNodes = m_ConfigurationNode.SelectNodes(xPath);

			FillBindingList(signalNodes, m_SignalList);

			// displays all devices of device list
			daGrVi_Signals.DataSource = null;
			daGrVi_Signals.DataSource = m_SignalList;

			daGrVi_Signals.Columns["Name"].HeaderText = Properties.Resources.SignalColumnName;
			daGrVi_Signals.Columns["Enabled"].HeaderText = Properties.Resources.SignalColumnEnabled;
			daGrVi_Signals.Columns["Type"].HeaderText = Properties.Resources.SignalColumnType;
			daGrVi_Signals.Columns["Factor"].HeaderText = Properties.Resources.SignalColumnFactor;
			daGrVi_Signals.Columns["Unit"].HeaderText = Properties.Resources.SignalColumnUnit;
		}

		/// <summary>
		/// Fill GUI controls with SE board node configuration retrieved from device
		/// </summary>
		private void FillSebTabPage()
		{
			XmlNode SebNode = m_ConfigurationNode.SelectSingleNode("Driver/SEBoard");

			// for configuration versions where SE board node is optional, create node if it does not exist

			// This makes it possible to upgrade existing driver configurations without SE board node
			if (SebNode == null)
			{
				XmlNode driverNode = m_ConfigurationNode.SelectSingleNode("Driver");
				if ((driverNode != null) && (m_ConfigurationDocument != null))
				{
					// define default parameters of SE board node as xml string
					string nodeText = "<SEBoard id=\"seb\"><Name>UV_PCM</Name><Available>false</Available><Signals>";

					nodeText += "<Signal id=\"pH\" supportedtype=\"4000\"><Name>pH</Name> ";
					nodeText += "<Type readonly=\"True\">pH</Type><Enabled>True</Enabled></Signal>";

					nodeText += "<Signal id=\"pHSensor_temp\" supportedtype=\"4000\"><Name>pH_Temp</Name> ";
					nodeText += "<Type readonly=\"True\">Temperature</Type><Enabled>True</Enabled></Signal>";

					nodeText += "<Signal id=\"Cond\" supportedtype=\"4000\"><Name>Cond</Name> ";
					nodeText += "<Type readonly=\"True\">Conductivity</Type><Enabled>True</Enabled></Signal>";

					nodeText += "<Signal id=\"CondSensor_temp\" supportedtype=\"4000\"><Name>Cond_Temp</Name> ";
					nodeText += "<Type readonly=\"True\">Temperature</Type><Enabled>True</Enabled></Signal>";

					nodeText += "</Signals></SEBoard>";

					// XmlDoc is required for InnerXml
					XmlDocumentFragment SebDoc = m_ConfigurationDocument.CreateDocumentFragment();
					// Setting InnerXml needs a fragment from the same document, because nodes from
					// another document cannot be appended here.
					SebDoc.InnerXml = nodeText;

					driverNode.AppendChild(SebDoc);

					// now the SE board node exists since we created it
					SebNode = m_ConfigurationNode.SelectSingleNode("Driver/SEBoard");
				}
			}

			// only if there is a Seb node
			if (SebNode != null)
			{
				// get name of device and display it in the text box
				XmlNode sebNode = SebNode.SelectSingleNode("Name");
				m_SebDeviceName = sebNode.InnerText;
				teBo_SEBDeviceName.Text = m_SebDeviceName;

				// select signal node of expansion board
				string xPath = "Signals/Signal[contains(@supportedtype,\"4000\")]";
				XmlNodeList signalNodes = SebNode.SelectNodes(xPath);

				if ((signalNodes != null) && (m_SebSignalList != null))
				{
					FillBindingList(signalNodes, m_SebSignalList);

					daGrVi_SEBSignals.DataSource = null;
					daGrVi_SEBSignals.DataSource = m_SebSignalList;

					daGrVi_SEBSignals.Columns["Name"].HeaderText = Properties.Resources.SignalColumnName;
					daGrVi_SEBSignals.Columns["Enabled"].HeaderText = Properties.Resources.SignalColumnEnabled;
					daGrVi_SEBSignals.Columns["Type"].HeaderText = Properties.Resources.SignalColumnType;
				}

				// set checkbox to true if available is true
				XmlNode availableNode = SebNode.SelectSingleNode("Available");
				// The board tab is removed on load when the board is not in use;
				// chBo_SEBoard_CheckedChanged adds it back later.
				m_SeBoardInUse = bool.Parse(availableNode.InnerText);
				chBo_SEBoard.Checked = m_SeBoardInUse;

				// remove	expansion board tab page
				if (!m_SeBoardInUse)
				{
					// without SE board in use, we don't need the tab page
					taCo_ConfigOptions.TabPages.Remove(taPa_PCM);
				}
			}
		}

		/// <summary>
		/// Fill GUI controls with 'general' node configuration retrieved from device
		/// </summary>
		private void FillGeneralTabPage()
		{
			XmlNode GeneralConfigNode = m_ConfigurationNode.SelectSingleNode("Driver/General");

			// get browse for hardware node and the boolean value
			XmlNode borowseForHardwareNode = GeneralConfigNode.SelectSingleNode("BrowseForHardware");
			m_BrowseForHardware = bool.Parse(borowseForHardwareNode.InnerText);
			// configure GUI elements based on this indicator
			grBo_Connection.Enabled = m_BrowseForHardware;

			// get download firmware node and the boolean value
			XmlNode downloadFirmwareNode = GeneralConfigNode.SelectSingleNode("DownloadFirmware");
			m_DownloadFirmware = bool.Parse(downloadFirmwareNode.InnerText);
			// configure GUI elements based on this indicator
			grBo_Firmware.Enabled = false;

			// Get general settings...
			XmlNode addressNode = GeneralConfigNode.SelectSingleNode("Connection/Address");
			m_ModuleAddress = addressNode.InnerText;
			// ...and set up GUI
			teBo_ModuleAddress.Text = m_ModuleAddress;

			XmlNode virtualModeNode = GeneralConfigNode.SelectSingleNode("VirtualMode/State");
			m_VirtualMode = virtualModeNode.InnerText.ToLower(CultureInfo.InvariantCulture);

			// GUI setup depending on virtual mode config
			switch (m_VirtualMode)
			{
				// Virtual mode is compared after lowering with the invariant culture, so "Off",
				// "READ" and "write" are all accepted; any other value throws and stops the dialog
				// from opening.
				case "off":
					raBu_VirtualModeOff.Checked = true;
					// in normal operation mode, we need a module address
					if (teBo_ModuleAddress.Text.Length > 0)
					{
						m_DialogState = DialogState.DialogOk;
					}
					else
					{
						m_DialogState = DialogState.ModuleAddressEmpty;
					}
					break;

				case "read":
					raBu_VirtualModeRead.Checked = true;
					// grey out module address selection dialog
					grBo_Connection.Enabled = false;
					// in virtual mode read, we don't need a module address
					m_DialogState = DialogState.ThreadsRunning;
					break;

				case "write":
					// in virtual mode write, we need either one or both virtual mode file (we're writing to) or module address (we're reading from)
					raBu_VirtualModeWrite.Checked = true;
					m_DialogState = DialogState.ThreadsRunning;
					break;

				default:
					throw new System.ArgumentException("Not yet implemented");
			}

			// Configure our virtual file threads...
			m_VirtualModeWorker.RunWorkerAsync();
			// ... and set up the GUI for that
			coBo_VirtualModeFile.Enabled = false;
			// This placeholder sits in the unbound Items collection; the completed handler clears
			// it or replaces it with the fetched list as DataSource.
			coBo_VirtualModeFile.Items.Add(Properties.Resources.FetchFileListWait);
			coBo_VirtualModeFile.SelectedIndex = 0;

			// We need the firmware file thread only if the device supports it
			if (m_DownloadFirmware && (!(raBu_VirtualModeRead.Checked)))
			{
				coBo_FirmwareFile.Items.Add(Properties.Resources.FetchFileListWait);
				coBo_FirmwareFile.SelectedIndex = 0;

				// Configure our firmware file threads...
				m_FetchFirmwareWorker.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Fill GUI controls with 'detector' node configuration retrieved from device
		/// </summary>
		private void FillDetectorTabPage()
		{
			XmlNode DetectorNode = m_ConfigurationNode.SelectSingleNode("Driver/Detector");

			// get name of device
			XmlNode deviceNode = DetectorNode.SelectSingleNode("Name");
			m_DetectorDeviceName = deviceNode.InnerText;

			// fill detector name text box
			teBo_DetectorDeviceName.Text = m_DetectorDeviceName;

			// all the other nodes...
			XmlNode UVLampOnNode = DetectorNode.SelectSingleNode("UVLamp");
			chBo_UVLamp.Checked = bool.Parse(UVLampOnNode.InnerText);

			XmlNode DacBoardInstalledNode = DetectorNode.SelectSingleNode("DACBoard");
			chBo_DACBoard.Checked = bool.Parse(DacBoardInstalledNode.InnerText);

			XmlNode VISLampOnNode = DetectorNode.SelectSingleNode("VISLamp");
			chBo_VISLamp.Checked = bool.Parse(VISLampOnNode.InnerText);

			XmlNode typeNode = DetectorNode.SelectSingleNode("Type");
			// Only the exact text "DAD-3000" selects the standard type; any other value selects
			// the RS type.
			if (typeNode.InnerText.Equals("DAD-3000"))
			{
				raBu_Pda3000.Checked = true;
			}
			else
			{
				raBu_Pda3000rs.Checked = true;
			}

			XmlNode debugInfoNode = DetectorNode.SelectSingleNode("AdditionalDebugInfo");
			XmlAttribute attrib = (XmlAttribute)debugInfoNode.Attributes.GetNamedItem("hidden");


			bool hidden;
			if (attrib != null && attrib.Value.Length > 0)
			{
				hidden = bool.Parse(attrib.Value);
			}
			else
			{
				hidden = false;
			}

			// The debug-info box is shown either in debug mode or when the node is not marked
			// hidden; otherwise it stays invisible and FetchDetectorTabPage skips that node.
			if (m_DebugMode || (!m_DebugMode && !hidden))
			{
				chBo_AdditionalDebugInfo.Visible = true;
				m_DebugInfoShown = true;
				chBo_AdditionalDebugInfo.Checked = bool.Parse(debugInfoNode.InnerText);
			}
		}
		#endregion


		#region helper methods
		/// <summary>
		/// Fill configuration document from controls in repository list
		/// </summary>
		/// <param name="bindingList">Reference to the repository list holding the device configuration</param>
		private void ApplyBindingListConfiguration(BindingList<PropertyRepository> bindingList)
		{
			// foreach device
			foreach (PropertyRepository repository in bindingList)
			{
				// fill xml node with all parameters
				foreach (PropertyData data in repository.Properties)
				{
					// node is saved as property user data in the repository
					(data.UserData as XmlNode).InnerText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", data.Value);
				}
			}
		}

		/// <summary>
		/// Fills repository list with configuration from given xml node list
		/// </summary>
		/// <param name="bindingElements">The xml nodes to fill in</param>
		/// <param name="bindingList">The list to fill in the elements</param>
		private void FillBindingList(XmlNodeList bindingElements, BindingList<PropertyRepository> bindingList)
		{
			bool hidden = false;

			bindingList.Clear();

			//foreach sub-configuration in binding node
			foreach (XmlNode signalNode in bindingElements)
			{
				// show/hide elements as defined in node attribute. if flag is missing, don't hide.
				XmlAttribute attrib = signalNode.Attributes["hidden"];
				if (attrib != null && attrib.Value.Length > 0)
				{
					hidden = bool.Parse(attrib.Value);
				}
				else
				{
					hidden = false;
				}

				if ((!m_DebugMode && !hidden) || (m_DebugMode))
				{
					PropertyRepository repository = new PropertyRepository();

					// create parameters to configure a signal of the device
					XmlNode enabledNode = signalNode.SelectSingleNode("Enabled");
					// Enabled and Name are required in every signal, while Type, Unit and Factor
					// are optional and add grid columns only when present.
					repository.Properties.Add(BuildPropertyData(enabledNode, System.Type.GetType("System.Boolean"), bool.Parse(enabledNode.InnerText)));

					XmlNode typeNode = signalNode.SelectSingleNode("Type");
					if (typeNode != null)
					{
						repository.Properties.Add(BuildPropertyData(typeNode, System.Type.GetType("System.String"), typeNode.InnerText));
					}

					XmlNode nameNode = signalNode.SelectSingleNode("Name");
					repository.Properties.Add(BuildPropertyData(nameNode, System.Type.GetType("System.String"), nameNode.InnerText));

					XmlNode unitNode = signalNode.SelectSingleNode("Unit");
					if (unitNode != null)
					{
						repository.Properties.Add(BuildPropertyData(unitNode, System.Type.GetType("System.String"), unitNode.InnerText));
					}

					XmlNode factorNode = signalNode.SelectSingleNode("Factor");
					if (factorNode != null)
					{
						// Factor is parsed with the invariant culture, and
						// ApplyBindingListConfiguration writes it back the same way, so the XML
						// always uses '.' as decimal separator.
						repository.Properties.Add(BuildPropertyData(factorNode, System.Type.GetType("System.Double"), double.Parse(factorNode.InnerText, System.Globalization.CultureInfo.InvariantCulture)));
					}
					// add repository list
					bindingList.Add(repository);
				}
			}
		}

		/// <summary>
		/// Builds a property data information object from given xml node
		/// </summary>
		/// <param name="propertyNode">The property's xml node</param>
		/// <param name="propertyType">The type of the property</param>
		/// <param name="propertyValue">The value of the property</param>
		/// <returns>The property data object</returns>
		private PropertyData BuildPropertyData(XmlNode propertyNode, Type propertyType, object propertyValue)
		{
			string attrDescription = string.Empty;
			bool attrReadOnly = false;
			string attrFormat = string.Empty;

			string name = propertyNode.Name;

			XmlAttribute attrib = propertyNode.Attributes["readonly"];
			if (attrib != null && attrib.Value.Length > 0)
			{
				attrReadOnly = bool.Parse(attrib.Value);
			}

			attrib = propertyNode.Attributes["description"];
			if (attrib != null && attrib.Value.Length > 0)
			{
				attrDescription = attrib.Value;
			}

			attrib = propertyNode.Attributes["digits"];
			if (attrib != null && attrib.Value.Length > 0)
			{
				// A digits value d becomes the numeric format "n" + d; e.g. digits="3" shows 1.5
				// as "1.500".
				attrFormat = "n" + attrib.Value;
			}
			// The XML node is kept as user data so ApplyBindingListConfiguration can write the
			// edited value straight back into it.
			return new PropertyData(name, propertyType, attrDescription, propertyValue, attrReadOnly, propertyNode, attrFormat);
		}

		/// <summary>
		/// Checks if a new device name introduces duplicates in required unique device name space
		/// </summary>
		/// <param name="deviceName"></param>
		/// <param name="errorString"></param>
		/// <returns>False on duplicate, otherwise true</returns>
		private bool CheckDuplicateDeviceNames(string deviceName, out string errorString)
		{
			errorString = string.Empty;

			// check for duplicates of detector name
			if (m_DetectorDeviceName.Equals(deviceName))
			{
				errorString = Properties.Resources.DetectorDeviceNameExists;
				return false;
			}

			// check for duplicates of signal names
			foreach (PropertyRepository repository in m_SignalList)
			{
				PropertyData data = repository.FindProperty("Name");
				if (deviceName.Equals(data.Value.ToString()))
				{
					errorString = Properties.Resources.SignalDeviceNameExists;
					return false;
				}
			}

			if (m_SeBoardInUse)
			{
				// check for duplicates of SEB name
				if (m_SebDeviceName.Equals(deviceName))
				{
					errorString = Properties.Resources.SebDeviceNameExists;
					return false;
				}

				// check for duplicates of SEB signals names
				foreach (PropertyRepository repository in m_SebSignalList)
				{
					PropertyData data = repository.FindProperty("Name");
					if (deviceName.Equals(data.Value.ToString()))
					{
						errorString = Properties.Resources.SebSignalDeviceNameExists;
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Validates a device name according Chromeleon device name standards.
		/// </summary>
		/// <param name="deviceName">The new device name string</param>
		/// <returns>True if the device name is valid, otherwise false</returns>
		private bool ValidateDeviceName(string deviceName, out string errorString)
		{
			errorString = string.Empty;

			// must not be empty
			if (deviceName.Length == 0)
			{
				errorString = Properties.Resources.DeviceNameEmpty;
				return false;
			}

			// alphanumeric characters and '_' and '%' only, no leading digit
			Regex rx = new Regex(@"^\d|[^a-zA-Z0-9_%]");

			if (rx.Match(deviceName).Success)
			{
				errorString = Properties.Resources.DeviceNameInvalid;
				return false;
			}
			// name must not be longer than 24 characters
			if (deviceName.Length > 24)
			{
				errorString = Properties.Resources.DeviceNameTooLong;
				return false;
			}
			// check if name duplicates with other names
			if (!CheckDuplicateDeviceNames(deviceName, out errorString))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Creates a unique device name by appending a running index if required
		/// </summary>
		/// <param name="deviceName"></param>
		/// <returns></returns>
		private string CreateUniqueDeviceName(string deviceName)
		{
			string tmpStr = deviceName;

			// The base is cut to 21 characters, leaving room for a numeric suffix; up to three
			// digits keeps the result within the 24-character limit checked by ValidateDeviceName.
			if (deviceName.Length > 21)
			{
				deviceName = deviceName.Remove(21);
			}

			int count = 0;

			// The name is counted with itself included, so more than one hit means a clash; e.g.
			// "UV_PCM" used twice becomes "UV_PCM0", or "UV_PCM1" if that is taken too.
			if (CountDeviceName(tmpStr) > 1)
			{
				do
				{
					tmpStr = deviceName + count.ToString();
					count++;
				}
				while (CountDeviceName(tmpStr) > 0);
			}

			return tmpStr;
		}

		/// <summary>
		/// Counts the number of occurrence of a device name
		/// </summary>
		/// <param name="deviceName">The device name string to count</param>
		/// <returns>The number of occurrences of that string</returns>
		private int CountDeviceName(string deviceName)
		{

			int i = 0;
			// compare device name
			if (m_DetectorDeviceName.Equals(deviceName))
			{
				i++;
			}
			// compare sensor device names
			foreach (PropertyRepository repository in m_SignalList)
			{
				PropertyData data = repository.FindProperty("Name");
				if (deviceName.Equals(data.Value.ToString()))
				{
					i++;
				}
			}

			// compare seb board technical signals device names
			if (m_SebDeviceName.Equals(deviceName))
			{
				i++;
			}
			foreach (PropertyRepository repository in m_SebSignalList)
			{
				PropertyData data = repository.FindProperty("Name");
				if (deviceName.Equals(data.Value.ToString()))
				{
					i++;
				}
			}
			return i;
		}

		/// <summary>
		/// Updates the DialogState flag according to filename validity
		/// </summary>
		private void CheckVirtualFileSelection()
		{
			// Only if all Threads are done
			if (!m_VirtualModeWorker.IsBusy)
			{
				if (raBu_VirtualModeRead.Checked)
				{
					// A missing file is flagged only while read mode is selected; write mode is
					// allowed to create it.
					if (m_VirtualFileNotAvailable >= 0 && coBo_VirtualModeFile.SelectedIndex == m_VirtualFileNotAvailable)
					{
						m_ErrorProvider.SetIconAlignment(coBo_VirtualModeFile, ErrorIconAlignment.MiddleLeft);
						m_ErrorProvider.SetError(coBo_VirtualModeFile, Properties.Resources.VirtualFileNoLongerAvailable);
						m_DialogState = DialogState.VirtualFileNoLongerAvailable;
					}
					else
					{
						m_ErrorProvider.SetError(coBo_VirtualModeFile, "");
						m_DialogState = DialogState.DialogOk;
					}
				}
			}
		}

		/// <summary>
		/// Determines help topic based on active tab page
		/// </summary>
		/// <returns>The Help topic ID</returns>
		private HelpTopics.TopicId GetCurrentHelpTopic()
		{
			// change topic id according to connected tab page
			switch (taCo_ConfigOptions.SelectedTab.Name)
			{
				case "taPa_General":
					return HelpTopics.TopicId.TaPaGeneral;

				case "taPa_Detector":
					return HelpTopics.TopicId.TaPaDetector;

				case "taPa_Signals":
					return HelpTopics.TopicId.TaPaSignals;

				case "taPa_PCM":
					return HelpTopics.TopicId.TaPaPcm;

				default:
					return HelpTopics.TopicId.TaPaGeneral;
			}
		}

		/// <summary>
		/// Checks whether at least one UV channel stays enabled after the user's change
		/// </summary>
		/// <param name="signalList">The list of available signals</param>
		/// <param name="currChannelValue">The new enabled value of the UV channel changed by the user</param>
		/// <returns>True if at least one UV channel stays enabled, otherwise false</returns>
		private bool CheckUvChannels(BindingList<PropertyRepository> signalList, bool currChannelValue)
		{
			try
			{
				int count = 0;
				foreach (PropertyRepository rep in signalList)
				{
					// Signals without a Type column, or with a non-bool Enabled, throw here and
					// end in the catch below.
					if ((rep.FindProperty("Type").Value.ToString() == "UV") && (((bool)rep.FindProperty("Enabled").Value) == true))
					{
						count++;
					}
				}

				// The count includes the cell still being edited with its old value, so it is
				// adjusted for the new value; e.g. two UV channels enabled and one switched off
				// gives 2 - 1 = 1, which is still enough.
				if (currChannelValue)
				{
					count++;
				}
				else
				{
					count--;
				}

				if (count > 0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			catch (Exception)
			{
				Trace.WriteLine("There was an exception while checking the active UV channels");
				// pretend UV channels count is good enough
				return true;
			}
		}
		#endregion


		#region IConfigurationPlugin implementation
		string IConfigurationPlugin.Configuration
		{
			get
			{
				Trace.WriteLine("Getting the DAD configuration from the configuration dialog");
				// Returns the live node, so changes written by the Fetch methods on OK show up
				// here; after Cancel the node still holds the state loaded in, plus any SEBoard
				// node FillSebTabPage appended.
				return m_ConfigurationNode.OuterXml;
			}
			set
			{
				Trace.WriteLine("Setting the DAD configuration for the configuration dialog");
				// put string into xml document and extract node
				m_ConfigurationDocument = new XmlDocument();
				// The whole document is kept because FillSebTabPage needs it to create a document
				// fragment; every Fill and Fetch method reads and writes through
				// m_ConfigurationNode, so this setter must run before ShowConfigurationDialog or
				// the report getter.
				m_ConfigurationDocument.LoadXml(value);
				m_ConfigurationNode = m_ConfigurationDocument.SelectSingleNode("/Configuration");
			}
		}


		/// <summary>
		/// Returns the configuration report
		/// </summary>
		/// <see cref="IConfigurationPlugin.ConfigurationReport"/>
		string IConfigurationPlugin.ConfigurationReport
		{
			get
			{
				ReportGenerator reportGen = new ReportGenerator(m_ConfigurationNode);
				return reportGen.BuildConfigurationReport();
			}
		}


		/// <summary>
		/// Shows the configuration dialog
		/// </summary>
		/// <see cref="IConfigurationPlugin.ShowConfigurationDialog"/>
		bool IConfigurationPlugin.ShowConfigurationDialog(IConfigDriverExchange configDriverExchange)
		{
			Trace.WriteLine("Starting the DAD configuration dialog");

			// store some of the provided information
			m_SendReceive = configDriverExchange as IConfigSendReceive;
			m_DebugMode = configDriverExchange.DebugMode;

			// read version info from configuration node
			XmlNode driverDatasetNode = m_ConfigurationNode.SelectSingleNode("Driver");
			XmlAttribute attribute = (XmlAttribute)driverDatasetNode.Attributes.GetNamedItem("configversion");
			// Int32.Parse throws when the configversion attribute is missing or not a number, so a
			// configuration without it never reaches the version check below.
			m_ConfigVersion = Int32.Parse(attribute.Value, System.Globalization.CultureInfo.InvariantCulture);

			// configuration versions
			// 0 - initial driver version configuration node
			// 1 - added Expansion-Board
			if ((0 <= m_ConfigVersion) && (m_ConfigVersion <= 1))
			{
				// fill config options tab pages from configuration data
				FillGeneralTabPage();
				FillDetectorTabPage();
				FillDevicesTabPages();
				FillSebTabPage();

				// initialize events here, after controls were set up
				InitializeEvents();

				// Returns true only when the form closed with OK; bu_OK_Click sets that result
				// only after every check passed and the Fetch methods wrote the XML.
				if (this.ShowDialog(configDriverExchange.ParentWindow) == DialogResult.OK)
				{
					Trace.WriteLine("DAD config dialog was finished with OK");
					return true;
				}
				Trace.WriteLine("DAD config dialog was finished with " + DialogResult.ToString());
			}
			else
			{
				Trace.WriteLine("DAD configuration could not be read - wrong or missing config version");
			}

			Trace.WriteLine("DAD config dialog was aborted");
			return false;
		}
		#endregion


		#region grid event handlers
		/// <summary>
		/// The event handler for wrong data types in cell editing
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void daGrVi_Signals_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			string message;
			DataGridView grid = sender as DataGridView;
			if (grid != null)
			{
				if (grid.Columns[e.ColumnIndex].DataPropertyName == "Factor")
				{
					message = Properties.Resources.FactorValueInvalid;
				}
				else
				{
					message = e.Exception.Message;
				}
			}
			else
			{
				message = e.Exception.Message;
			}
			// The error text goes on the current row, which is taken to be the row that failed.
			grid.CurrentRow.ErrorText = message;
		}

		/// <summary>
		/// Formats the DataGridView cell
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{

			if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
			{

				DataGridView grid = sender as DataGridView;
				string columnName = grid.Columns[e.ColumnIndex].Name;
				// The grid's data source must be a BindingList of PropertyRepository; a repository
				// without the column's property (a signal without a factor) leaves its cell as it is;
				// the read-only and number-format flags come from the XML attributes via BuildPropertyData.
				PropertyData data = (grid.DataSource as BindingList<PropertyRepository>)[e.RowIndex].FindProperty(columnName);
				if (data == null)
				{
					return;
				}
				grid[e.ColumnIndex, e.RowIndex].ReadOnly = data.ReadOnly;
				if (data.ReadOnly)
				{
					// Each RGB component of LightGray is raised by 30, giving a lighter grey for
					// read-only cells; LightGray's components are all below 225, so the sum stays
					// within 255.
					Color color = Color.FromArgb(Color.LightGray.R + 30, Color.LightGray.G + 30, Color.LightGray.B + 30);
					e.CellStyle.BackColor = color;
				}
				if ((data.Format != null) && (data.Format.Length > 0))
				{
					e.CellStyle.Format = data.Format;
				}
			}
		}
		
		/// <summary>
		/// Clears the error box for this data grid view
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			(sender as DataGridView).CurrentRow.ErrorText = "";
		}

		/// <summary>
		/// Validates UV channels
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DataGridView_UvChannelValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			DataGridView grid = sender as DataGridView;
			if (grid != null)
			{
				if (grid.IsCurrentCellDirty)
				{
					BindingList<PropertyRepository> signalList = grid.DataSource as BindingList<PropertyRepository>;
					// The looked-up property is not used here; the checks below read the grid
					// cells directly.
					PropertyData data = signalList[e.RowIndex].FindProperty(grid.Columns[e.ColumnIndex].DataPropertyName);

					// check if this is the right cell to work on
					if ((grid.Columns[e.ColumnIndex].DataPropertyName == "Enabled") && (grid.Rows[e.RowIndex].Cells["Type"].Value.ToString() == "UV"))
					{
						// check if at least one UV channel stays active
						if ((e.FormattedValue is bool) && (CheckUvChannels(signalList, (bool)e.FormattedValue) == false))
						{
							// ask the user whether to keep the change
							if (MessageBox.Show(Properties.Resources.UVChannelsDisabled,
										Properties.Resources.UVChannelsDisabledCaption,
										MessageBoxButtons.YesNo,
										MessageBoxIcon.Warning) == DialogResult.No)
							{
								e.Cancel = true;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Validates the device names
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DataGridView_NameValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			DataGridView grid = sender as DataGridView;
			if (grid != null)
			{
				if (grid.IsCurrentCellDirty)
				{
					BindingList<PropertyRepository> signalList = grid.DataSource as BindingList<PropertyRepository>;
					PropertyData data = signalList[e.RowIndex].FindProperty(grid.Columns[e.ColumnIndex].DataPropertyName);

					// check if this is the right cell to work on
					if (grid.Columns[e.ColumnIndex].DataPropertyName == "Name")
					{
						string errorString;
						// check if new test string is valid or errors out
						if (ValidateDeviceName(e.FormattedValue.ToString(), out errorString) == false)
						{
							// if device name is still the same
							// (comparing with string distorts this check as 'null' is regarded as equal with empty string ''...!)
							if (data.Value.ToString() != e.FormattedValue.ToString())
							{
								grid.CurrentRow.ErrorText = errorString;
								// give error message and discard edit change
								e.Cancel = true;
							}
						}
					}
				}
			}
		}
		#endregion


		#region UI event handlers
		/// <summary>
		/// User interface changed from read virtual mode to off. 
		/// </summary>
		/// <param name="sender"> the virtual mode off radio button</param>
		/// <param name="e">default
		///event arguments</param>
		private void raBu_VirtualModeOff_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton rb = sender as RadioButton;
			
			if (rb.Checked)
			{
				m_VirtualMode = "off";

				// In normal operation we don't need the File Selection ComboBox
				this.coBo_VirtualModeFile.Enabled = false;
				// As we disabled the box, we have to hide the error provider for it
				this.m_ErrorProvider.SetError(coBo_VirtualModeFile, "");
				if (teBo_ModuleAddress.Text.Length > 0)
				{
					m_DialogState = DialogState.DialogOk;
				}
				else
				{
					m_DialogState = DialogState.ModuleAddressEmpty;
				}

				// ...and we can enable the Module Address TextBox again
				grBo_Connection.Enabled = m_BrowseForHardware;
				// The first entry is shown so the box is not blank; the dialog state set above
				// already records any problem.
				if (coBo_VirtualModeFile.SelectedIndex == -1 && coBo_VirtualModeFile.Items.Count > 0)
				{
					// Show the first item. If no suitable files are found the DialogState will will tell us about it
					coBo_VirtualModeFile.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// User interface changed from normal operation to virtual mode read. 
		/// </summary>
		/// <param name="sender"> the virtual mode read radio button</param>
		/// <param name="e">default
		///event arguments</param>
		private void raBu_VirtualModeRead_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton rb = sender as RadioButton;

			if (rb.Checked)
			{
				// Make virtual mode changes effective
				m_VirtualMode = "read";

				// module addresses are not required in virtual mode read
				// make state transition - prevent entering module address and forbid connecting a real device
				grBo_Connection.Enabled = false;

				// only existing files can be selected
				coBo_VirtualModeFile.DropDownStyle = ComboBoxStyle.DropDownList;

				// it can take a while, so we disable it until we're finished
				// See GetVirtualModeFilesCompleted()
				if (m_VirtualModeWorker.IsBusy)
				{
					// Virtual mode thread is not done
					m_DialogState = DialogState.ThreadsRunning;
				}
				else if (this.coBo_VirtualModeFile.DataSource == null)
				{
					// There's really no cause for the go-ahead...
					coBo_VirtualModeFile.Enabled = false;
					m_DialogState = DialogState.VirtualFileListError;
				}
				// There are no virtual files available
				else if (m_VirtualFileList.Count == 0)
				{
					// There's really no cause for the go-ahead...
					coBo_VirtualModeFile.Enabled = true;
					m_DialogState = DialogState.VirtualFileListEmpty;
				}
				else
				{
					// Everything is ready, go for it
					coBo_VirtualModeFile.Enabled = true;
					// check the selection
					CheckVirtualFileSelection();
				}
				if (coBo_VirtualModeFile.SelectedIndex == -1 && coBo_VirtualModeFile.Items.Count > 0)
				{
					// Show the first item. If no suitable files are found the DialogState will will tell us about it
					coBo_VirtualModeFile.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// User interface changed from normal operation to virtual mode write. 
		/// </summary>
		/// <param name="sender"> the virtual mode write radio button</param>
		/// <param name="e">default
		///event arguments</param>
		private void raBu_VirtualModeWrite_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton rb = sender as RadioButton;

			if (rb.Checked)
			{
				m_VirtualMode = "write";

				// allow entering a new file name
				coBo_VirtualModeFile.DropDownStyle = ComboBoxStyle.DropDown;

				// Enable the Module Address textbox again
				grBo_Connection.Enabled = m_BrowseForHardware;

				m_ErrorProvider.SetError(coBo_VirtualModeFile, "");

				if (m_VirtualModeWorker.IsBusy)
				{
					m_DialogState = DialogState.ThreadsRunning;
				}
				else if (this.coBo_VirtualModeFile.DataSource == null)
				{
					// There's really no cause for the go-ahead...
					coBo_VirtualModeFile.Enabled = false;
					m_DialogState = DialogState.VirtualFileListError;
				}
				else
				{
					if (teBo_ModuleAddress.Text.Length == 0)
					{
						m_DialogState = DialogState.ModuleAddressEmpty;
					}
					else
					{
						m_DialogState = DialogState.DialogOk;
					}
					// Enable the work file combobox
					coBo_VirtualModeFile.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Shows dialog with hardware selection options
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void bu_BrowseHardware_Click(object sender, EventArgs e)
		{
			BrowseForHardware browseHardware = new BrowseForHardware(m_SendReceive, m_HelpManager);
			// Show the dialog showing all hardware found
			if (browseHardware.ShowDialog() == DialogResult.OK)
			{
				// Set text of Address and enable and disable certain UI elements
				teBo_ModuleAddress.Text = browseHardware.SelectedAddress;

				// If everything's fine, enable the firmware elements
				if (!m_FetchFirmwareWorker.IsBusy &&
					(coBo_FirmwareFile.DataSource != null) &&
					(teBo_ModuleAddress.Text.Length != 0) &&
					m_ModuleAddress.Equals(teBo_ModuleAddress.Text))
				{
					this.grBo_Firmware.Enabled = true;
				}
				else
				{
					this.grBo_Firmware.Enabled = false;
				}

				// In write mode the file list must be ready before the state can become DialogOk.
				if (raBu_VirtualModeWrite.Checked)
				{
					// better to check if the thread is done first
					if (m_VirtualModeWorker.IsBusy)
					{
						m_DialogState = DialogState.ThreadsRunning;
						return;
					}
					else if (this.coBo_VirtualModeFile.DataSource == null)
					{
						// There's really no cause for the go-ahead...
						m_DialogState = DialogState.VirtualFileListError;
						return;
					}
				}

				// check if module address is ok too
				if (teBo_ModuleAddress.Text.Length != 0)
				{
					m_DialogState = DialogState.DialogOk;
				}
				else
				{
					m_DialogState = DialogState.ModuleAddressEmpty;
				}
			}
		}

		/// <summary>
		/// Installs new firmware
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void bu_DownloadFirmware_Click(object sender, EventArgs e)
		{
			int selectedIndex = coBo_FirmwareFile.SelectedIndex;

			// SelectedIndex refers to m_FirmwareFileList because the combo box is bound to it; the
			// placeholder and error entries come from Items with no bound list, so firmware is
			// offered only after a real list was bound.
			if (MessageBox.Show(String.Format(Properties.Resources.DownloadFirmwareQuestion, m_CurrentFirmwareVersion, m_FirmwareFileList[selectedIndex].Version),
						Properties.Resources.DownloadFirmwareQuestionCaption,
						MessageBoxButtons.YesNo,
						MessageBoxIcon.Question,
						MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				// The worker is started and the dialog is closed with Cancel, so starting a
				// download never saves configuration changes; FormClosed then asks the worker to
				// cancel, but the command is sent anyway.
				m_DialogState = DialogState.FirmwareDownload;
				grBo_Firmware.Enabled = false;

				m_DownloadFirmwareWorker.RunWorkerAsync(m_FirmwareFileList[selectedIndex]);

				DialogResult = DialogResult.Cancel;
				this.Close();
			}
		}

		/// <summary>
		/// Validate device name on device names tab pages
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void teBo_DetectorDeviceName_Validating(object sender, CancelEventArgs e)
		{
			TextBox tb = sender as TextBox;
			string errorString;

			//if device name is still the same (comparing with string distorts this check as 'null' is 
			// regarded as equal with empty string ''...!)
			if (!(m_DetectorDeviceName.Equals(tb.Text)))
			{
				// check if new string is valid, otherwise give an error message
				if (ValidateDeviceName(tb.Text, out errorString) == false)
				{
					m_ErrorProvider.SetError(teBo_DetectorDeviceName, errorString);
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Takes over new detector device name onto detector device name
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void teBo_DetectorDeviceName_Validated(object sender, EventArgs e)
		{
			TextBox tb = sender as TextBox;
			m_DetectorDeviceName = tb.Text;
			// clear error message we just gave away for validated new string
			m_ErrorProvider.SetError(teBo_DetectorDeviceName, "");
		}

		/// <summary>
		/// Event handler for selecting a file in Virtual Mode File Selection dialog
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void coBo_VirtualModeFile_SelectedIndexChanged(object sender, EventArgs e)
		{
			CheckVirtualFileSelection();
		}

		/// <summary>
		/// Takes over all config parameters and returns OK if validation was ok
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void bu_OK_Click(object sender, EventArgs e)
		{
			// its very likely that somebody selects the write option in the
			// virtual config dialog and immediately hits OK
			// this was done before virtual mode was read for the first time
			// If objects or Threads are still busy, indicate this instead of
			// displaying a wrong message
			if (m_DialogState == DialogState.ModuleAddressEmpty)
			{
				coBo_VirtualModeFile.DropDownStyle = ComboBoxStyle.DropDownList;
				// Setting this radio button runs raBu_VirtualModeRead_CheckedChanged, which also
				// sets m_VirtualMode to "read" and updates the dialog state.
				raBu_VirtualModeRead.Checked = true;
				if (m_VirtualFileList.Count == 0)
				{
					// Default...
					if (m_VirtualModeWorker.IsBusy)
					{
						m_DialogState = DialogState.ThreadsRunning;
					}
					else if (coBo_VirtualModeFile.DataSource == null)
					{
						m_DialogState = DialogState.VirtualFileListError;
					}
					else
					{
						m_DialogState = DialogState.VirtualFileListEmpty;
					}
				}
				else
				{
					// Everything is ready, go for it
					coBo_VirtualModeFile.Enabled = true;
					// check the selection
					CheckVirtualFileSelection();
				}
			}

			// The message is looked up with the name of the state, so each DialogState value other
			// than DialogOk needs a resource string of the same name.
			if (m_DialogState != DialogState.DialogOk)
			{
				// Show the corresponding message of the problem
				MessageBox.Show(ConfigResourceManager.GetString(m_DialogState.ToString()),
					Properties.Resources.ConfigurationProblemCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			else
			{
				// In virtual mode write, the entered file name has to be checked
				if (raBu_VirtualModeWrite.Checked)
				{
					// Check if user entered something at all...
					if (coBo_VirtualModeFile.Text.Length == 0)
					{
						MessageBox.Show(Properties.Resources.VirtualModeFileEmpty,
							Properties.Resources.ConfigurationProblemCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						coBo_VirtualModeFile.Focus();
						return; // Nothing else to do here
					}

					// Check for invalid file name
					try
					{
						// Only a bare file name is allowed, so separators are rejected before the
						// FileInfo check.
						if (coBo_VirtualModeFile.Text.Contains("\\") || coBo_VirtualModeFile.Text.Contains("/"))
						{
							MessageBox.Show(Properties.Resources.VirtualModeFileContainsSeparator,
								Properties.Resources.ConfigurationProblemCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							coBo_VirtualModeFile.Focus();
							return; // Nothing else to do here
						}
						else
						{
							// The FileInfo object is built only for its constructor's checks;
							// invalid characters or an over-long name throw and are reported
							// below.
							System.IO.FileInfo tmpFile = new System.IO.FileInfo(coBo_VirtualModeFile.Text);
						}
					}
					catch (Exception ex)
					{
						// Other exception types are ignored and the name is accepted.
						if (ex is ArgumentException || ex is NotSupportedException || ex is System.IO.PathTooLongException)
						{
							MessageBox.Show(Properties.Resources.VirtualModeFileInvalid,
								Properties.Resources.ConfigurationProblemCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							coBo_VirtualModeFile.Focus();
							return; // Nothing else to do here
						}
					}

					// Check if the file already exists without notifying
					if (m_VirtualFileList.Contains(new VirtualFile(coBo_VirtualModeFile.Text)))
					{
						// still ok if name from list was selected
						if (m_VirtualFileList.IndexOf(new VirtualFile(coBo_VirtualModeFile.Text)) != m_VirtualFileNotAvailable)
						{
							// Chromeleon never gives any notification when a virtual mode file is overwritten
							if (MessageBox.Show(this, Properties.Resources.VirtualModeFileExists,
								Properties.Resources.ConfigurationProblemCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
								MessageBoxDefaultButton.Button2) == DialogResult.No)
							{
								coBo_VirtualModeFile.Focus();
								return; // Nothing else to do here if the user chooses not to overwrite
							}
						}
					}
				} //except virtual write

				// DialogResult is set before the Fetch calls so they run only on the OK path;
				// Close then ends the modal ShowDialog with OK.
				DialogResult = DialogResult.OK;

				// Fill device list from user entries, do this before set up of expansion board
				FetchGeneralTabPage();
				FetchDetectorTabPage();
				FetchDevicesTabPages();
				FetchSebTabPage();

				// Close Form from within click event handler
				Close();
			} // no virtual mode problems
		}

		/// <summary>
		/// user wants to cancel
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void bu_Cancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			// Close Form from within on click event handler
			Close();
		}

		/// <summary>
		/// Config Dialog was closed (either by cancel() or OK()
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DAD3000Config_FormClosed(object sender, FormClosedEventArgs e)
		{
			Trace.WriteLine("DAD config form closed - stopping all worker threads if they are still running");
			// Cancel all Threads
			if (m_FetchFirmwareWorker.IsBusy)
			{
				m_FetchFirmwareWorker.CancelAsync();
			}

			if (m_VirtualModeWorker.IsBusy)
			{
				m_VirtualModeWorker.CancelAsync();
			}

			if (m_DownloadFirmwareWorker.IsBusy)
			{
				m_DownloadFirmwareWorker.CancelAsync();
			}
		}

		/// <summary>
		/// Shows help for the current tab page
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void bu_Help_Click(object sender, EventArgs e)
		{
			m_HelpManager.CallHelpSystem(this.Handle, this.GetCurrentHelpTopic());
		}

		/// <summary>
		/// Gets called when pressing F1 or ?
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="hlpevent"></param>
		private void DAD3000Config_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			m_HelpManager.CallHelpSystem(this.Handle, this.GetCurrentHelpTopic());
			hlpevent.Handled = true;
		}
		#endregion


		#region Untouched UI events
		private void raBu_Pda3000rs_CheckedChanged(object sender, EventArgs e)
		{
			
		}

		private void raBu_Pda3000_CheckedChanged(object sender, EventArgs e)
		{
			
		}

		private void taPa_General_MouseHover(object sender, EventArgs e)
		{
			// show a tool tip over the disabled download button once the firmware list is available
			if (!m_FetchFirmwareWorker.IsBusy)
			{
				if (coBo_FirmwareFile.DataSource != null)
				{
					if (!bu_DownloadFirmware.Enabled)
					{
						Point buttonPoint = this.grBo_Firmware.PointToScreen(bu_DownloadFirmware.Location);
						Point mousePoint = Control.MousePosition;

						// Disabled controls do not raise mouse events, so the tab page checks
						// whether the pointer lies over the disabled download button itself.
						if ((mousePoint.X >= buttonPoint.X) && (mousePoint.X <= buttonPoint.X + bu_DownloadFirmware.Width) &&
							(mousePoint.Y >= buttonPoint.Y) && (mousePoint.Y <= buttonPoint.Y + bu_DownloadFirmware.Height))
						{
							m_ToolTip.Show(Properties.Resources.DownloadFirmwareToolTip, (IWin32Window)taPa_General,
							taPa_General.PointToClient(mousePoint), 8000);
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks for availability of at least one lamp, otherwise ask user what to do
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void chBo_Lamp_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox cb = sender as CheckBox;

			// check flags for uv and vis lamp
			if ((chBo_VISLamp.Checked == false) && (chBo_UVLamp.Checked == false))
			{
				// checkbox text without accelerator
				string ChBoLampCheckbox = cb.Text.Replace("&", String.Empty);
				if (MessageBox.Show(string.Format(Properties.Resources.LampCheck, ChBoLampCheckbox),
					Properties.Resources.LampCheckCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
				{
					cb.Checked = true;
				}
			}
		}
		#endregion


		#region IConfigurationDescriptors implementation
		/// <summary>
		/// Reports the configured module address
		/// </summary>
		public string ConnectInfo
		{
			get
			{
				// only to be displayed when we have a valid driver configuration
				if (m_ConfigurationNode != null)
				{
					// Returns the address stored in the configuration, which is empty in virtual
					// mode read.
					XmlNode addressNode = m_ConfigurationNode.SelectSingleNode("Driver/General/Connection/Address");
					return addressNode.InnerText;
				}
				else
				{
					return String.Empty;
				}
			}
		}


		/// <summary>
		/// Reports instrument specific information
		/// Required by interface
		/// </summary>
		public string InstrumentInfo(InstrumentID instID)
		{
			// no specific parameters to display for each part of device configuration
			return String.Empty;
		}
		#endregion

		#region event handler chBo_SEBoard_CheckedChanged
		/// <summary>
		/// Shows or hides the PCM tab page depending on the expansion board selection
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void chBo_SEBoard_CheckedChanged(object sender, EventArgs e)
		{
			if (chBo_SEBoard.Checked)
			{
				// tab page available?
				if (!taCo_ConfigOptions.TabPages.Contains(taPa_PCM))
				{
					// no, re-insert it
					taCo_ConfigOptions.TabPages.Add(taPa_PCM);
				}

				// re-enable expansion board usage
				m_SeBoardInUse = true;
				// reset and re-create device name for SEB to guarantee that device name is still unique
				m_SebDeviceName = CreateUniqueDeviceName(teBo_SEBDeviceName.Text);
				teBo_SEBDeviceName.Text = m_SebDeviceName;

				// also re-create device names for SEB	virtual devices
				foreach (PropertyRepository repository in m_SebSignalList)
				{
					PropertyData data = repository.FindProperty("Name");
					data.Value = CreateUniqueDeviceName(data.Value.ToString());
				}
			}
			else
			{
				// tab page available?
				if (taCo_ConfigOptions.TabPages.Contains(taPa_PCM))
				{
					// yes, remove it
					taCo_ConfigOptions.TabPages.Remove(taPa_PCM);
				}

				m_SeBoardInUse = false;
			}
		}
		#endregion

		#region event handler teBo_SEBDeviceName_Validated/Validating

		/// <summary>
		/// takes over the new SEB device name after validation
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void teBo_SEBDeviceName_Validated(object sender, EventArgs e)
		{
			TextBox tb = sender as TextBox;
			m_SebDeviceName = tb.Text;
			// clear error message we just gave away for validated new string
			m_ErrorProvider.SetError(teBo_SEBDeviceName, "");
		}


		/// <summary>
		/// validates new text entry in the SEB device name textbox
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void teBo_SEBDeviceName_Validating(object sender, CancelEventArgs e)
		{
			TextBox tb = sender as TextBox;
			string errorString;

			// if device name is still the same (comparing with string distorts this check as 'null' is 
			// regarded as equal with empty string ''...!)
			if (!(m_SebDeviceName.Equals(tb.Text)))
			{
				// check if new string is valid, otherwise give an error message
				if (ValidateDeviceName(tb.Text, out errorString) == false)
				{
					m_ErrorProvider.SetError(teBo_SEBDeviceName, errorString);
					e.Cancel = true;
				}
			}
		}
		#endregion

		#region Dispose, InitializeComponent
		/// <summary>
		/// Disposes the components
		/// </summary>
		/// <see cref="Form.Dispose"/>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}
		#endregion


		#region Windows Forms Designer generated code
		private TabControl taCo_ConfigOptions;
		private TabPage taPa_General;
		private TabPage taPa_Signals;
		private Button bu_OK;
		private Button bu_Cancel;
		private Button bu_Help;
		private MyDataGridView daGrVi_Signals;
		private GroupBox grBo_Connection;
		private TabPage taPa_Detector;
		private GroupBox grBo_VirtualMode;
		private RadioButton raBu_VirtualModeOff;
		private RadioButton raBu_VirtualModeWrite;
		private RadioButton raBu_VirtualModeRead;
		private Label label1;
		private TextBox teBo_ModuleAddress;
		private Label label2;
		private Button bu_BrowseHardware;
		private Button bu_DownloadFirmware;
		private GroupBox groupBox3;
		private Label label3;
		private TextBox teBo_DetectorDeviceName;
		private CheckBox chBo_UVLamp;
		private CheckBox chBo_VISLamp;
		private ComboBox coBo_VirtualModeFile;
		private GroupBox grBo_Firmware;
		private ComboBox coBo_FirmwareFile;
		private ErrorProvider m_ErrorProvider;
		private CheckBox chBo_AdditionalDebugInfo;
		private GroupBox grBo_PdaType;
		private RadioButton raBu_Pda3000;
		private RadioButton raBu_Pda3000rs;
		private ToolTip m_ToolTip;
		private GroupBox groupBoxExpansion;
		private RadioButton chBo_SEBoard;
		private RadioButton chBo_DACBoard;
		private RadioButton radioButtonNone;
		private TabPage taPa_PCM;
		private TextBox teBo_SEBDeviceName;
		private Label label4;
		private DataGridView daGrVi_SEBSignals;
		private IContainer components;

		/// <summary>
		/// required by Form Designer
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DAD3000Config));
			this.taCo_ConfigOptions = new TabControl();
			this.taPa_General = new TabPage();
			this.grBo_Firmware = new GroupBox();
			this.bu_DownloadFirmware = new Button();
			this.coBo_FirmwareFile = new ComboBox();
			this.grBo_VirtualMode = new GroupBox();
			this.coBo_VirtualModeFile = new ComboBox();
			this.label2 = new Label();
			this.raBu_VirtualModeOff = new RadioButton();
			this.raBu_VirtualModeWrite = new RadioButton();
			this.raBu_VirtualModeRead = new RadioButton();
			this.grBo_Connection = new GroupBox();
			this.bu_BrowseHardware = new Button();
			this.label1 = new Label();
			this.teBo_ModuleAddress = new TextBox();
			this.taPa_Detector = new TabPage();
			this.groupBoxExpansion = new GroupBox();
			this.chBo_SEBoard = new RadioButton();
			this.chBo_DACBoard = new RadioButton();
			this.radioButtonNone = new RadioButton();
			this.grBo_PdaType = new GroupBox();
			this.raBu_Pda3000 = new RadioButton();
			this.raBu_Pda3000rs = new RadioButton();
			this.groupBox3 = new GroupBox();
			this.chBo_AdditionalDebugInfo = new CheckBox();
			this.chBo_VISLamp = new CheckBox();
			this.chBo_UVLamp = new CheckBox();
			this.label3 = new Label();
			this.teBo_DetectorDeviceName = new TextBox();
			this.taPa_Signals = new TabPage();
			this.daGrVi_Signals = new MyDataGridView();
			this.taPa_PCM = new TabPage();
			this.teBo_SEBDeviceName = new TextBox();
			this.label4 = new Label();
			this.daGrVi_SEBSignals = new DataGridView();
			this.bu_OK = new Button();
			this.bu_Cancel = new Button();
			this.bu_Help = new Button();
			this.m_ErrorProvider = new ErrorProvider(this.components);
			this.m_ToolTip = new ToolTip(this.components);
			this.taCo_ConfigOptions.SuspendLayout();
			this.taPa_General.SuspendLayout();
			this.grBo_Firmware.SuspendLayout();
			this.grBo_VirtualMode.SuspendLayout();
			this.grBo_Connection.SuspendLayout();
			this.taPa_Detector.SuspendLayout();
			this.groupBoxExpansion.SuspendLayout();
			this.grBo_PdaType.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.taPa_Signals.SuspendLayout();
			((ISupportInitialize)(this.daGrVi_Signals)).BeginInit();
			this.taPa_PCM.SuspendLayout();
			((ISupportInitialize)(this.daGrVi_SEBSignals)).BeginInit();
			((ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// taCo_ConfigOptions
			// 
			this.taCo_ConfigOptions.Controls.Add(this.taPa_General);
			this.taCo_ConfigOptions.Controls.Add(this.taPa_Detector);
			this.taCo_ConfigOptions.Controls.Add(this.taPa_Signals);
			this.taCo_ConfigOptions.Controls.Add(this.taPa_PCM);
			resources.ApplyResources(this.taCo_ConfigOptions, "taCo_ConfigOptions");
			this.taCo_ConfigOptions.Name = "taCo_ConfigOptions";
			this.taCo_ConfigOptions.SelectedIndex = 0;
			// 
			// taPa_General
			// 
			this.taPa_General.Controls.Add(this.grBo_Firmware);
			this.taPa_General.Controls.Add(this.grBo_VirtualMode);
			this.taPa_General.Controls.Add(this.grBo_Connection);
			resources.ApplyResources(this.taPa_General, "taPa_General");
			this.taPa_General.Name = "taPa_General";
			this.taPa_General.UseVisualStyleBackColor = true;
			this.taPa_General.MouseHover += new System.EventHandler(this.taPa_General_MouseHover);
			// 
			// grBo_Firmware
			// 
			this.grBo_Firmware.Controls.Add(this.bu_DownloadFirmware);
			this.grBo_Firmware.Controls.Add(this.coBo_FirmwareFile);
			resources.ApplyResources(this.grBo_Firmware, "grBo_Firmware");
			this.grBo_Firmware.Name = "grBo_Firmware";
			this.grBo_Firmware.TabStop = false;
			// 
			// bu_DownloadFirmware
			// 
			resources.ApplyResources(this.bu_DownloadFirmware, "bu_DownloadFirmware");
			this.bu_DownloadFirmware.Name = "bu_DownloadFirmware";
			this.bu_DownloadFirmware.UseVisualStyleBackColor = true;
			this.bu_DownloadFirmware.Click += new System.EventHandler(this.bu_DownloadFirmware_Click);
			// 
			// coBo_FirmwareFile
			// 
			this.coBo_FirmwareFile.FormattingEnabled = true;
			resources.ApplyResources(this.coBo_FirmwareFile, "coBo_FirmwareFile");
			this.coBo_FirmwareFile.Name = "coBo_FirmwareFile";
			// 
			// grBo_VirtualMode
			// 
			this.grBo_VirtualMode.Controls.Add(this.coBo_VirtualModeFile);
			this.grBo_VirtualMode.Controls.Add(this.label2);
			this.grBo_VirtualMode.Controls.Add(this.raBu_VirtualModeOff);
			this.grBo_VirtualMode.Controls.Add(this.raBu_VirtualModeWrite);
			this.grBo_VirtualMode.Controls.Add(this.raBu_VirtualModeRead);
			resources.ApplyResources(this.grBo_VirtualMode, "grBo_VirtualMode");
			this.grBo_VirtualMode.Name = "grBo_VirtualMode";
			this.grBo_VirtualMode.TabStop = false;
			// 
			// coBo_VirtualModeFile
			// 
			this.coBo_VirtualModeFile.FormattingEnabled = true;
			resources.ApplyResources(this.coBo_VirtualModeFile, "coBo_VirtualModeFile");
			this.coBo_VirtualModeFile.Name = "coBo_VirtualModeFile";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// raBu_VirtualModeOff
			// 
			resources.ApplyResources(this.raBu_VirtualModeOff, "raBu_VirtualModeOff");
			this.raBu_VirtualModeOff.Name = "raBu_VirtualModeOff";
			this.raBu_VirtualModeOff.TabStop = true;
			this.raBu_VirtualModeOff.UseVisualStyleBackColor = true;
			// 
			// raBu_VirtualModeWrite
			// 
			resources.ApplyResources(this.raBu_VirtualModeWrite, "raBu_VirtualModeWrite");
			this.raBu_VirtualModeWrite.Name = "raBu_VirtualModeWrite";
			this.raBu_VirtualModeWrite.TabStop = true;
			this.raBu_VirtualModeWrite.UseVisualStyleBackColor = true;
			// 
			// raBu_VirtualModeRead
			// 
			resources.ApplyResources(this.raBu_VirtualModeRead, "raBu_VirtualModeRead");
			this.raBu_VirtualModeRead.Name = "raBu_VirtualModeRead";
			this.raBu_VirtualModeRead.TabStop = true;
			this.raBu_VirtualModeRead.UseVisualStyleBackColor = true;
			// 
			// grBo_Connection
			// 
			this.grBo_Connection.Controls.Add(this.bu_BrowseHardware);
			this.grBo_Connection.Controls.Add(this.label1);
			this.grBo_Connection.Controls.Add(this.teBo_ModuleAddress);
			resources.ApplyResources(this.grBo_Connection, "grBo_Connection");
			this.grBo_Connection.Name = "grBo_Connection";
			this.grBo_Connection.TabStop = false;
			// 
			// bu_BrowseHardware
			// 
			resources.ApplyResources(this.bu_BrowseHardware, "bu_BrowseHardware");
			this.bu_BrowseHardware.Name = "bu_BrowseHardware";
			this.bu_BrowseHardware.UseVisualStyleBackColor = true;
			this.bu_BrowseHardware.Click += new System.EventHandler(this.bu_BrowseHardware_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// teBo_ModuleAddress
			// 
			resources.ApplyResources(this.teBo_ModuleAddress, "teBo_ModuleAddress");
			this.teBo_ModuleAddress.Name = "teBo_ModuleAddress";
			this.teBo_ModuleAddress.ReadOnly = true;
			// 
			// taPa_Detector
			// 
			this.taPa_Detector.Controls.Add(this.groupBoxExpansion);
			this.taPa_Detector.Controls.Add(this.grBo_PdaType);
			this.taPa_Detector.Controls.Add(this.groupBox3);
			resources.ApplyResources(this.taPa_Detector, "taPa_Detector");
			this.taPa_Detector.Name = "taPa_Detector";
			this.taPa_Detector.UseVisualStyleBackColor = true;
			// 
			// groupBoxExpansion
			// 
			this.groupBoxExpansion.Controls.Add(this.chBo_SEBoard);
			this.groupBoxExpansion.Controls.Add(this.chBo_DACBoard);
			this.groupBoxExpansion.Controls.Add(this.radioButtonNone);
			resources.ApplyResources(this.groupBoxExpansion, "groupBoxExpansion");
			this.groupBoxExpansion.Name = "groupBoxExpansion";
			this.groupBoxExpansion.TabStop = false;
			// 
			// chBo_SEBoard
			// 
			resources.ApplyResources(this.chBo_SEBoard, "chBo_SEBoard");
			this.chBo_SEBoard.Name = "chBo_SEBoard";
			this.chBo_SEBoard.UseVisualStyleBackColor = true;
			this.chBo_SEBoard.CheckedChanged += new System.EventHandler(this.chBo_SEBoard_CheckedChanged);
			// 
			// chBo_DACBoard
			// 
			resources.ApplyResources(this.chBo_DACBoard, "chBo_DACBoard");
			this.chBo_DACBoard.Name = "chBo_DACBoard";
			this.chBo_DACBoard.UseVisualStyleBackColor = true;
			// 
			// radioButtonNone
			// 
			resources.ApplyResources(this.radioButtonNone, "radioButtonNone");
			this.radioButtonNone.Checked = true;
			this.radioButtonNone.Name = "radioButtonNone";
			this.radioButtonNone.TabStop = true;
			this.radioButtonNone.UseVisualStyleBackColor = true;
			// 
			// grBo_PdaType
			// 
			this.grBo_PdaType.Controls.Add(this.raBu_Pda3000);
			this.grBo_PdaType.Controls.Add(this.raBu_Pda3000rs);
			resources.ApplyResources(this.grBo_PdaType, "grBo_PdaType");
			this.grBo_PdaType.Name = "grBo_PdaType";
			this.grBo_PdaType.TabStop = false;
			// 
			// raBu_Pda3000
			// 
			resources.ApplyResources(this.raBu_Pda3000, "raBu_Pda3000");
			this.raBu_Pda3000.Name = "raBu_Pda3000";
			this.raBu_Pda3000.TabStop = true;
			this.raBu_Pda3000.UseVisualStyleBackColor = true;
			// 
			// raBu_Pda3000rs
			// 
			resources.ApplyResources(this.raBu_Pda3000rs, "raBu_Pda3000rs");
			this.raBu_Pda3000rs.Name = "raBu_Pda3000rs";
			this.raBu_Pda3000rs.TabStop = true;
			this.raBu_Pda3000rs.UseVisualStyleBackColor = true;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.chBo_AdditionalDebugInfo);
			this.groupBox3.Controls.Add(this.chBo_VISLamp);
			this.groupBox3.Controls.Add(this.chBo_UVLamp);
			this.groupBox3.Controls.Add(this.label3);
			this.groupBox3.Controls.Add(this.teBo_DetectorDeviceName);
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// chBo_AdditionalDebugInfo
			// 
			resources.ApplyResources(this.chBo_AdditionalDebugInfo, "chBo_AdditionalDebugInfo");
			this.chBo_AdditionalDebugInfo.Name = "chBo_AdditionalDebugInfo";
			this.chBo_AdditionalDebugInfo.UseVisualStyleBackColor = true;
			// 
			// chBo_VISLamp
			// 
			resources.ApplyResources(this.chBo_VISLamp, "chBo_VISLamp");
			this.chBo_VISLamp.Name = "chBo_VISLamp";
			this.chBo_VISLamp.UseVisualStyleBackColor = true;
			this.chBo_VISLamp.CheckedChanged += new System.EventHandler(this.chBo_Lamp_CheckedChanged);
			// 
			// chBo_UVLamp
			// 
			resources.ApplyResources(this.chBo_UVLamp, "chBo_UVLamp");
			this.chBo_UVLamp.Name = "chBo_UVLamp";
			this.chBo_UVLamp.UseVisualStyleBackColor = true;
			this.chBo_UVLamp.CheckedChanged += new System.EventHandler(this.chBo_Lamp_CheckedChanged);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// teBo_DetectorDeviceName
			// 
			resources.ApplyResources(this.teBo_DetectorDeviceName, "teBo_DetectorDeviceName");
			this.teBo_DetectorDeviceName.Name = "teBo_DetectorDeviceName";
			this.teBo_DetectorDeviceName.Validated += new System.EventHandler(this.teBo_DetectorDeviceName_Validated);
			this.teBo_DetectorDeviceName.Validating += new System.ComponentModel.CancelEventHandler(this.teBo_DetectorDeviceName_Validating);
			// 
			// taPa_Signals
			// 
			this.taPa_Signals.Controls.Add(this.daGrVi_Signals);
			resources.ApplyResources(this.taPa_Signals, "taPa_Signals");
			this.taPa_Signals.Name = "taPa_Signals";
			this.taPa_Signals.UseVisualStyleBackColor = true;
			// 
			// daGrVi_Signals
			// 
			this.daGrVi_Signals.AllowUserToAddRows = false;
			this.daGrVi_Signals.AllowUserToDeleteRows = false;
			this.daGrVi_Signals.AllowUserToOrderColumns = true;
			this.daGrVi_Signals.AllowUserToResizeRows = false;
			this.daGrVi_Signals.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
			this.daGrVi_Signals.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			resources.ApplyResources(this.daGrVi_Signals, "daGrVi_Signals");
			this.daGrVi_Signals.Name = "daGrVi_Signals";
			this.daGrVi_Signals.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			this.daGrVi_Signals.StandardTab = true;
			// 
			// taPa_PCM
			// 
			this.taPa_PCM.Controls.Add(this.teBo_SEBDeviceName);
			this.taPa_PCM.Controls.Add(this.label4);
			this.taPa_PCM.Controls.Add(this.daGrVi_SEBSignals);
			resources.ApplyResources(this.taPa_PCM, "taPa_PCM");
			this.taPa_PCM.Name = "taPa_PCM";
			this.taPa_PCM.UseVisualStyleBackColor = true;
			// 
			// teBo_SEBDeviceName
			// 
			resources.ApplyResources(this.teBo_SEBDeviceName, "teBo_SEBDeviceName");
			this.teBo_SEBDeviceName.Name = "teBo_SEBDeviceName";
			this.teBo_SEBDeviceName.Validated += new System.EventHandler(this.teBo_SEBDeviceName_Validated);
			this.teBo_SEBDeviceName.Validating += new System.ComponentModel.CancelEventHandler(this.teBo_SEBDeviceName_Validating);
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// daGrVi_SEBSignals
			// 
			this.daGrVi_SEBSignals.AllowUserToAddRows = false;
			this.daGrVi_SEBSignals.AllowUserToDeleteRows = false;
			this.daGrVi_SEBSignals.AllowUserToResizeRows = false;
			this.daGrVi_SEBSignals.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
			this.daGrVi_SEBSignals.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			resources.ApplyResources(this.daGrVi_SEBSignals, "daGrVi_SEBSignals");
			this.daGrVi_SEBSignals.Name = "daGrVi_SEBSignals";
			this.daGrVi_SEBSignals.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			this.daGrVi_SEBSignals.StandardTab = true;
			// 
			// bu_OK
			// 
			this.bu_OK.DialogResult = DialogResult.None;
			resources.ApplyResources(this.bu_OK, "bu_OK");
			this.bu_OK.Name = "bu_OK";
			this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
			// 
			// bu_Cancel
			// 
			this.bu_Cancel.CausesValidation = false;
			this.bu_Cancel.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(this.bu_Cancel, "bu_Cancel");
			this.bu_Cancel.Name = "bu_Cancel";
			this.bu_Cancel.Click += new System.EventHandler(this.bu_Cancel_Click);
			// 
			// bu_Help
			// 
			resources.ApplyResources(this.bu_Help, "bu_Help");
			this.bu_Help.Name = "bu_Help";
			this.bu_Help.Click += new System.EventHandler(this.bu_Help_Click);
			// 
			// m_ErrorProvider
			// 
			this.m_ErrorProvider.ContainerControl = this;
			// 
			// DAD3000Config
			// 
			this.AcceptButton = this.bu_OK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.bu_Cancel;
			this.Controls.Add(this.bu_Help);
			this.Controls.Add(this.bu_Cancel);
			this.Controls.Add(this.bu_OK);
			this.Controls.Add(this.taCo_ConfigOptions);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DAD3000Config";
			this.ShowInTaskbar = false;
			this.FormClosed += new FormClosedEventHandler(this.DAD3000Config_FormClosed);
			this.HelpRequested += new HelpEventHandler(this.DAD3000Config_HelpRequested);
			this.taCo_ConfigOptions.ResumeLayout(false);
			this.taPa_General.ResumeLayout(false);
			this.grBo_Firmware.ResumeLayout(false);
			this.grBo_VirtualMode.ResumeLayout(false);
			this.grBo_VirtualMode.PerformLayout();
			this.grBo_Connection.ResumeLayout(false);
			this.grBo_Connection.PerformLayout();
			this.taPa_Detector.ResumeLayout(false);
			this.groupBoxExpansion.ResumeLayout(false);
			this.groupBoxExpansion.PerformLayout();
			this.grBo_PdaType.ResumeLayout(false);
			this.grBo_PdaType.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.taPa_Signals.ResumeLayout(false);
			((ISupportInitialize)(this.daGrVi_Signals)).EndInit();
			this.taPa_PCM.ResumeLayout(false);
			this.taPa_PCM.PerformLayout();
			((ISupportInitialize)(this.daGrVi_SEBSignals)).EndInit();
			((ISupportInitialize)(this.m_ErrorProvider)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
