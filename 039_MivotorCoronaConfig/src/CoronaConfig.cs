using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

using Mivotor.Torrerix.DDK;

namespace Mivotor.Corona.Config
{
	[Mivotor.Torrerix.DDK.DriverID("Mivotor.Corona"), CustomIcon("Corona.bmp")]
	public sealed partial class CoronaConfig : Form, IConfigurationPlugin, IConfigurationDescriptors
	{
		#region Private Fields

		private bool m_DebugMode;
		private BackgroundWorker m_VirtualModeWorker;
		private BackgroundWorker m_FetchFirmwareWorker;
		private BackgroundWorker m_DownloadFirmwareWorker;
		private bool m_DownloadFirmware;
		private bool m_BrowseForHardware;
		private XmlNode m_ConfigurationNode;
		private readonly BindingList<PropertyRepository> m_SignalList;
		private readonly BindingList<PropertyRepository> m_RelayList;
		private readonly BindingList<PropertyRepository> m_InputList;
		private BindingList<VirtualFile> m_VirtualFileList;
		private BindingList<FirmwareFile> m_FirmwareFileList;
		private int m_VirtualFileNotAvailable = -1;
		private string m_ModuleAddress = string.Empty;
		private string m_DetectorDeviceName = string.Empty;
		private string m_VirtualMode = string.Empty;
		private string m_CurrentFirmwareVersion = string.Empty;
		private int m_ConfigVersion = 1;
		private IConfigSendReceive m_SendReceive;
		private readonly HelpManager m_HelpManager;
		private DialogState m_DialogState;

		#endregion // Private Fields

		#region Constructor

		/// <summary>
		/// Constructor of the Corona configuration dialog.
		/// </summary>
		public CoronaConfig()
		{
			InitializeComponent();
			InitializeWorkers();

			m_SignalList = new PropertyRepositoryList();
			m_RelayList = new PropertyRepositoryList();
			m_InputList = new PropertyRepositoryList();
			m_VirtualFileList = new BindingList<VirtualFile>();
			m_FirmwareFileList = new BindingList<FirmwareFile>();

			m_HelpManager = new HelpManager();
		}

		#endregion // Constructor

		#region Private Methods

		/// <summary>
		/// Initializes the event handling.
		/// </summary>
		private void InitializeEvents()
		{
			raBu_Cor.CheckedChanged += new EventHandler(raBu_Cor_CheckedChanged);
			raBu_CorPlus.CheckedChanged += new EventHandler(raBu_CorPlus_CheckedChanged);
			raBu_CorUltra.CheckedChanged += new EventHandler(raBu_CorUltra_CheckedChanged);
			raBu_CorUltraRS.CheckedChanged += new EventHandler(raBu_CorUltraRS_CheckedChanged);
			raBu_VirtualModeRead.CheckedChanged += new EventHandler(raBu_VirtualModeRead_CheckedChanged);
			raBu_VirtualModeOff.CheckedChanged += new EventHandler(raBu_VirtualModeOff_CheckedChanged);
			raBu_VirtualModeWrite.CheckedChanged += new EventHandler(raBu_VirtualModeWrite_CheckedChanged);
			daGrVi_Signals.CellValidating += new DataGridViewCellValidatingEventHandler(DataGridView_NameValidating);
			daGrVi_Signals.CellValidating += new DataGridViewCellValidatingEventHandler(DataGridView_CadChannelValidating);
			daGrVi_Signals.CellEndEdit += new DataGridViewCellEventHandler(DataGridView_CellEndEdit);
			daGrVi_Signals.CellFormatting += new DataGridViewCellFormattingEventHandler(DataGridView_CellFormatting);
			daGrVi_Signals.DataError += new DataGridViewDataErrorEventHandler(daGrVi_Signals_DataError);
			daGrVi_Relays.CellValidating += new DataGridViewCellValidatingEventHandler(DataGridView_NameValidating);
			daGrVi_Relays.CellEndEdit += new DataGridViewCellEventHandler(DataGridView_CellEndEdit);
			daGrVi_Relays.CellFormatting += new DataGridViewCellFormattingEventHandler(DataGridView_CellFormatting);
			daGrVi_Inputs.CellValidating += new DataGridViewCellValidatingEventHandler(DataGridView_NameValidating);
			daGrVi_Inputs.CellEndEdit += new DataGridViewCellEventHandler(DataGridView_CellEndEdit);
			daGrVi_Inputs.CellFormatting += new DataGridViewCellFormattingEventHandler(DataGridView_CellFormatting);
		}

		/// <summary>
		/// Initializes the worker threads.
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

		/// <summary>
		/// Is executed after handling the response of the download firmware command.
		/// </summary>
		/// <param name="sender">The thread which was executing the download firmware command.</param>
		/// <param name="e">Contains the response string of the download firmware command as result.</param>
		private void DownloadFirmwareCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				Trace.WriteLine("Error while trying to download a new firmware");
			}
			else if (!e.Cancelled)
			{
				Trace.WriteLine("Download firmware thread finished");
			}
			else
			{
				Trace.WriteLine("Download firmware thread canceled, but command was dispatched");
			}
		}

		/// <summary>
		/// Sends the download firmware command for a new firmware and receives the response.
		/// </summary>
		/// <param name="sender">The thread on which the command is executed.</param>
		/// <param name="e">Contains the DT file which should be downloaded to the Corona instrument.</param>
		private void DownloadFirmware(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker bgWorker = sender as BackgroundWorker;
			string response;
			FirmwareFile firmware = e.Argument as FirmwareFile;
			if (firmware == null)
			{
				// Throwing here surfaces in the completed handler as e.Error.
				throw new Exception(Properties.Resources.FirmwareFileNullReference);
			}
			XmlDocument xmlRequest = new XmlDocument();
			XmlNode requestNode = xmlRequest.CreateNode(XmlNodeType.Element, "DownloadFirmware", "");
			XmlNode firmwareElement = xmlRequest.CreateNode(XmlNodeType.Element, "Firmware", "");
			XmlNode nameElement = xmlRequest.CreateNode(XmlNodeType.Element, "Name", "");
			XmlNode versionElement = xmlRequest.CreateNode(XmlNodeType.Element, "Version", "");
			nameElement.InnerText = firmware.Name;
			versionElement.InnerText = firmware.Version;
			firmwareElement.AppendChild(nameElement);
			firmwareElement.AppendChild(versionElement);
			requestNode.AppendChild(firmwareElement);
			Trace.Write("Firmware Download Started");
			m_SendReceive.SendReceive(requestNode.OuterXml, out response);
			// The request has already been sent when the cancel flag is checked. Cancelling only
			// discards the response handling.
			if (bgWorker.CancellationPending)
			{
				e.Cancel = true;
			}
			e.Result = response;
		}

		/// <summary>
		/// Is executed after handling the response of the get firmware file list command.
		/// </summary>
		/// <param name="sender">The thread which was executing the get firmware file list command.</param>
		/// <param name="e">Contains the response string of the get firmware file list command as result.</param>
		private void GetFirmwareFileListCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				coBo_FirmwareFile.DataSource = null;
				coBo_FirmwareFile.Items.Clear();
				coBo_FirmwareFile.Items.Add(Properties.Resources.FetchFirmwareFilesError);
				coBo_FirmwareFile.SelectedIndex = 0;
				Trace.WriteLine("Error while getting the firmware list");
			}
			else if (!e.Cancelled)
			{
				try
				{
					m_FirmwareFileList = new BindingList<FirmwareFile>();
					string response = e.Result as string;
					XmlDocument xmlResponse = new XmlDocument();
					xmlResponse.LoadXml(response);
					XmlNodeList responseNodes = xmlResponse.SelectNodes("FirmwareList/Firmware");
					foreach (XmlNode responseNode in responseNodes)
					{
						XmlNode firmwareName = responseNode.SelectSingleNode("Name");
						XmlNode firmwareVersion = responseNode.SelectSingleNode("Version");
						m_FirmwareFileList.Add(new FirmwareFile(firmwareName.InnerText, firmwareVersion.InnerText));
					}
					coBo_FirmwareFile.DataSource = m_FirmwareFileList;
					coBo_FirmwareFile.DisplayMember = "DisplayName";
					if (m_FirmwareFileList.Count > 0)
					{
						// Firmware download is enabled only while the shown address equals the one
						// loaded from the configuration, which is the module actually connected.
						if ((teBo_ModuleAddress.Text.Length != 0) && m_ModuleAddress.Equals(teBo_ModuleAddress.Text))
						{
							grBo_Firmware.Enabled = true;
						}
					}
					else
					{
						coBo_FirmwareFile.DataSource = null;
						coBo_FirmwareFile.Items.Clear();
						coBo_FirmwareFile.Items.Add(Properties.Resources.NoFirmwareFilesAvailable);
						coBo_FirmwareFile.SelectedIndex = 0;
					}
					XmlNode currentFirmware = xmlResponse.SelectSingleNode("FirmwareList/Module");
					// The current module version is read after the list is bound. A missing Module
					// node therefore falls into the catch block and resets the list.
					m_CurrentFirmwareVersion = currentFirmware.InnerText;
				}
				catch (Exception ex)
				{
					Trace.WriteLine("Error while handling the fetched firmware file list: " + ex.Message);
					coBo_FirmwareFile.DataSource = null;
					m_FirmwareFileList = new BindingList<FirmwareFile>();
					coBo_FirmwareFile.Items.Clear();
					coBo_FirmwareFile.Items.Add(Properties.Resources.FirmwareFileListHandlingError);
					coBo_FirmwareFile.SelectedIndex = 0;
					grBo_Firmware.Enabled = false;
				}
			}
			else
			{
				Trace.WriteLine("Thread for getting the firmware files was canceled, but command was dispatched");
			}
		}

		/// <summary>
		/// Sends the get firmware file list command and receives the response.
		/// </summary>
		/// <param name="sender">The thread on which the command is executed.</param>
		/// <param name="e">Is not used in this callback.</param>
		private void GetFirmwareFileList(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker bgWorker = sender as BackgroundWorker;
			XmlDocument xmlRequest = new XmlDocument();
			string response;
			XmlNode requestNode = xmlRequest.CreateNode(XmlNodeType.Element, "GetFirmwareList", "");
			xmlRequest.AppendChild(requestNode);
			m_SendReceive.SendReceive(requestNode.OuterXml, out response);
			/* If the CancellationPending flag is set, we ask it to cancel. 
			 * Note that this is the way the worker process has to be cancelled.*/
			if (bgWorker.CancellationPending)
			{
				e.Cancel = true;
			}
			e.Result = response;
		}

		/// <summary>
		/// Is executed after handling the response of the get virtual file list command.
		/// </summary>
		/// <param name="sender">The thread which was executing the get virtual file list command.</param>
		/// <param name="e">Contains the response string of the get virtual file list command as result.</param>
		private void GetVirtualModeFilesCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				Trace.WriteLine("Error while getting the virtual file list: " + e.Error.Message);
				coBo_VirtualModeFile.DataSource = null;
				coBo_VirtualModeFile.Items.Clear();
				coBo_VirtualModeFile.Items.Add(Properties.Resources.FetchVirtualFilesError);
				coBo_VirtualModeFile.SelectedIndex = 0;
				if (!raBu_VirtualModeOff.Checked)
				{
					m_DialogState = DialogState.VirtualFileListError;
				}
			}
			else if (!e.Cancelled)
			{
				try
				{
					// The worker builds the list off the UI thread and passes it as the result.
					// The combo box is rebound to it only here on the UI thread.
					m_VirtualFileList = e.Result as BindingList<VirtualFile>;
					coBo_VirtualModeFile.DataSource = m_VirtualFileList;
					coBo_VirtualModeFile.DisplayMember = "Name";
					XmlNode filenameNode = m_ConfigurationNode.SelectSingleNode("Driver/General/VirtualMode/FileName");
					if (filenameNode.InnerText.Length > 0)
					{
						VirtualFile virtualFile = new VirtualFile(filenameNode.InnerText);
						if ((m_VirtualFileList.Count > 0) && m_VirtualFileList.Contains(virtualFile))
						{
							int index = m_VirtualFileList.IndexOf(virtualFile);
							coBo_VirtualModeFile.SelectedIndex = index;
						}
						else
						{
							// A configured file that the instrument no longer reports is appended
							// to the list so it can still be shown. Its index is remembered so
							// that selecting it flags the file as no longer available, and so that
							// writing to it again is not treated as overwriting an existing file.
							m_VirtualFileList.Add(virtualFile);
							m_VirtualFileNotAvailable = m_VirtualFileList.IndexOf(virtualFile);
							coBo_VirtualModeFile.SelectedIndex = m_VirtualFileNotAvailable;
						}
					}
					if (raBu_VirtualModeRead.Checked)
					{
						coBo_VirtualModeFile.Enabled = true;
						coBo_VirtualModeFile.DropDownStyle = ComboBoxStyle.DropDownList;
						if (m_VirtualFileList.Count > 0)
						{
							CheckVirtualFileSelection();
						}
						else
						{
							m_DialogState = DialogState.VirtualFileListEmpty;
						}
					}
					else if (raBu_VirtualModeWrite.Checked)
					{
						coBo_VirtualModeFile.Enabled = true;
						if (teBo_ModuleAddress.Text.Length > 0)
						{
							m_DialogState = DialogState.DialogOk;
						}
						else
						{
							m_DialogState = DialogState.SerialNumberEmpty;
						}
					}
					else
					{
						if (teBo_ModuleAddress.Text.Length > 0)
						{
							m_DialogState = DialogState.DialogOk;
						}
						else
						{
							m_DialogState = DialogState.SerialNumberEmpty;
						}
					}
					// The handler is attached only after the list is bound and the stored file has
					// been selected. This keeps the programmatic selection above from running the
					// check before the dialog state for the current mode is set.
					coBo_VirtualModeFile.SelectedIndexChanged += new EventHandler(coBo_VirtualModeFile_SelectedIndexChanged);
				}
				catch (Exception ex)
				{
					Trace.WriteLine("Error while getting the virtual file list: " + ex.Message);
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
			else
			{
				Trace.WriteLine("Thread for getting the virtual file list was canceled, but command was dispatched");
			}
		}

		/// <summary>
		/// Sends the get virtual file list command and receives the response.
		/// </summary>
		/// <param name="sender">The thread on which the command is executed.</param>
		/// <param name="e">Is not used in this callback.</param>
		private void GetVirtualModeFiles(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker bgWorker = sender as BackgroundWorker;
			string response;
			BindingList<VirtualFile> virtualModeFiles = new BindingList<VirtualFile>();
			XmlDocument xmlRequest = new XmlDocument();
			XmlNode requestNode = xmlRequest.CreateNode(XmlNodeType.Element, "GetVirtualModeFiles", "");
			m_SendReceive.SendReceive(requestNode.OuterXml, out response);
			/* If the CancellationPending flag is set, we ask it to cancel. 
			 * Note that this is the way the worker process has to be cancelled.*/
			if (bgWorker.CancellationPending)
			{
				e.Cancel = true;
			}
			xmlRequest.LoadXml(response);
			foreach (XmlNode fileNode in xmlRequest.SelectNodes("VirtualModeFiles/File"))
			{
				XmlNode nameNode = fileNode.SelectSingleNode("Name");
				virtualModeFiles.Add(new VirtualFile(nameNode.InnerText));
			}
			e.Result = virtualModeFiles;
		}

		/// <summary>
		/// Stores the settings of the general tab page in the XML configuration.
		/// </summary>
		private void FetchGeneralTabPage()
		{
			XmlNode general = m_ConfigurationNode.SelectSingleNode("Driver/General");
			XmlNode virtualModeState = general.SelectSingleNode("VirtualMode/State");
			virtualModeState.InnerText = m_VirtualMode;
			XmlNode connectionAddress = general.SelectSingleNode("Connection/Address");
			XmlNode connectionSerialNumber = general.SelectSingleNode("Connection/SerialNumber");
			XmlNode virtualModeFileName = general.SelectSingleNode("VirtualMode/FileName");
			if (m_VirtualMode == "read")
			{
				connectionAddress.InnerText = "";
				connectionSerialNumber.InnerText = "";
				// In read mode, the combo box is a drop-down list bound to m_VirtualFileList, so
				// its index selects the file name.
				virtualModeFileName.InnerText = m_VirtualFileList[coBo_VirtualModeFile.SelectedIndex].Name;
			}
			else if (m_VirtualMode == "write")
			{
				// The address text has the form "address:serial". For example, "COM3:1234" stores
				// Address "COM3" and SerialNumber "1234". Without a colon, only the address is
				// filled.
				string[] moduleAddress = teBo_ModuleAddress.Text.Split(':');
				connectionAddress.InnerText = (moduleAddress.Length >= 1) ? moduleAddress[0] : "";
				connectionSerialNumber.InnerText = (moduleAddress.Length >= 2) ? moduleAddress[1] : "";
				// In write mode, the typed text is used, because the name may be a new file that
				// is not in the list yet.
				virtualModeFileName.InnerText = coBo_VirtualModeFile.Text;
			}
			else
			{
				string[] moduleAddress = teBo_ModuleAddress.Text.Split(':');
				connectionAddress.InnerText = (moduleAddress.Length >= 1) ? moduleAddress[0] : "";
				connectionSerialNumber.InnerText = (moduleAddress.Length >= 2) ? moduleAddress[1] : "";
				virtualModeFileName.InnerText = string.Empty;
			}
		}

		/// <summary>
		/// Stores the settings of the detector tab page in the XML configuration.
		/// </summary>
		private void FetchDetectorTabPage()
		{
			XmlNode detector = m_ConfigurationNode.SelectSingleNode("Driver/Detector");
			// The detector type element exists only from config version 2 onward. Version 1 keeps
			// the type group disabled.
			if (m_ConfigVersion > 1)
			{
				XmlNode typeNode = detector.SelectSingleNode("Type");
				if (raBu_Cor.Checked)
				{
					typeNode.InnerText = "Corona";
				}
				else if (raBu_CorPlus.Checked)
				{
					typeNode.InnerText = "Corona plus";
				}
				else if (raBu_CorUltra.Checked)
				{
					typeNode.InnerText = "Corona ultra";
				}
				else if (raBu_CorUltraRS.Checked)
				{
					typeNode.InnerText = "Corona ultra RS";
				}
			}
			XmlNode nameNode = detector.SelectSingleNode("Name");
			nameNode.InnerText = teBo_DetectorDeviceName.Text;
			// Only options shown to the user are written back, so hidden options keep the values
			// they already had in the configuration.
			if (chBo_ThermalOrganizer.Visible)
			{
				XmlNode thermalOrganizer = detector.SelectSingleNode("ThermalOrganizer");
				thermalOrganizer.InnerText = chBo_ThermalOrganizer.Checked.ToString();
			}
			if (chBo_AdditionalDebugInfo.Visible)
			{
				XmlNode additionalDebugInfo = detector.SelectSingleNode("AdditionalDebugInfo");
				additionalDebugInfo.InnerText = chBo_AdditionalDebugInfo.Checked.ToString();
			}
			if (chBo_MonitorWasteLevel.Visible)
			{
				XmlNode monitorWasteLevel = detector.SelectSingleNode("MonitorWasteLevel");
				// Older configurations may have no MonitorWasteLevel node, and then nothing is
				// written.
				if (monitorWasteLevel != null)
				{
					monitorWasteLevel.InnerText = chBo_MonitorWasteLevel.Checked.ToString();
				}
			}
		}

		/// <summary>
		/// Stores the settings of the signals, relays and inputs tab page in the XML configuration.
		/// </summary>
		private void FetchDevicesTabPages()
		{
			ApplyBindingListConfiguration(m_SignalList);
			ApplyBindingListConfiguration(m_InputList);
			ApplyBindingListConfiguration(m_RelayList);
		}

		/// <summary>
		/// Fetches all the needed nodes and attributes in order to fill the signals, relays and inputs tab page.
		/// </summary>
		private void FillDevicesTabPages()
		{
			if (m_ConfigVersion == 1)
			{
				FillSignalsTabPage();
			}
			else
			{
				if (m_ConfigurationNode.SelectSingleNode("Driver/Detector/Type").InnerText.Equals("Corona/Corona plus"))
				{
					FillSignalsTabPage();
				}
				else
				{
					FillSignalsTabPage();
				}
			}
			FillRelaysTabPage();
			FillInputsTabPage();
		}

		/// <summary>
		/// Fetches all the needed nodes and attributes in order to fill the signals tab page
		/// </summary>
		private void FillSignalsTabPage()
		{
			string deviceType = "Driver/Signals/Signal";
			XmlNodeList signalNodes = m_ConfigurationNode.SelectNodes(deviceType);
			FillBindingList(signalNodes, m_SignalList);
			// Clearing the data source first forces the grid to regenerate its columns, so the
			// header texts below apply to fresh columns.
			daGrVi_Signals.DataSource = null;
			daGrVi_Signals.DataSource = m_SignalList;
			daGrVi_Signals.Columns["Name"].HeaderText = Properties.Resources.SignalColumnName;
			daGrVi_Signals.Columns["Enabled"].HeaderText = Properties.Resources.SignalColumnEnabled;
			daGrVi_Signals.Columns["Type"].HeaderText = Properties.Resources.SignalColumnType;
			daGrVi_Signals.Columns["Factor"].HeaderText = Properties.Resources.SignalColumnFactor;
			daGrVi_Signals.Columns["Unit"].HeaderText = Properties.Resources.SignalColumnUnit;
		}

		/// <summary>
		/// Fetches all the needed nodes and attributes in order to fill the relays tab page.
		/// </summary>
		private void FillRelaysTabPage()
		{
			XmlNodeList relayNodes = m_ConfigurationNode.SelectNodes("Driver/Relays/Relay");
			FillBindingList(relayNodes, m_RelayList);
			daGrVi_Relays.DataSource = null;
			daGrVi_Relays.DataSource = m_RelayList;
			// The last column fills the remaining width of the grid.
			daGrVi_Relays.Columns[daGrVi_Relays.Columns.Count - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			daGrVi_Relays.Columns["Name"].HeaderText = Properties.Resources.RelayColumnName;
			daGrVi_Relays.Columns["Enabled"].HeaderText = Properties.Resources.RelayColumnEnabled;
		}

		/// <summary>
		/// Fetches all the needed nodes and attributes in order to fill the inputs tab page.
		/// </summary>
		private void FillInputsTabPage()
		{
			XmlNodeList inputNodes = m_ConfigurationNode.SelectNodes("Driver/Inputs/Input");
			FillBindingList(inputNodes, m_InputList);
			daGrVi_Inputs.DataSource = null;
			daGrVi_Inputs.DataSource = m_InputList;
			daGrVi_Inputs.Columns[daGrVi_Inputs.Columns.Count - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			daGrVi_Inputs.Columns["Name"].HeaderText = Properties.Resources.InputColumnName;
			daGrVi_Inputs.Columns["Enabled"].HeaderText = Properties.Resources.InputColumnEnabled;
		}

		/// <summary>
		/// Fetches all the needed nodes and attributes in order to fill the general tab page.
		/// </summary>
		private void FillGeneralTabPage()
		{
			XmlNode general = m_ConfigurationNode.SelectSingleNode("Driver/General");
			XmlNode browseForHardware = general.SelectSingleNode("BrowseForHardware");
			// bool.Parse throws on anything but "True" or "False" in any case. A malformed flag
			// therefore stops the dialog from loading.
			m_BrowseForHardware = bool.Parse(browseForHardware.InnerText);
			grBo_Connection.Enabled = m_BrowseForHardware;
			XmlNode downloadFirmware = general.SelectSingleNode("DownloadFirmware");
			m_DownloadFirmware = bool.Parse(downloadFirmware.InnerText);
			grBo_Firmware.Enabled = false;
			XmlNode connectionAddress = general.SelectSingleNode("Connection/Address");
			XmlNode connectionSerialNumber = general.SelectSingleNode("Connection/SerialNumber");
			// Joining two empty parts gives ":", which is mapped back to an empty string. This
			// keeps "no connection" as an empty text box, which the dialog state checks as a
			// length of 0.
			m_ModuleAddress = connectionAddress.InnerText + ":" + connectionSerialNumber.InnerText;
			if (m_ModuleAddress == ":")
			{
				m_ModuleAddress = "";
			}
			teBo_ModuleAddress.Text = m_ModuleAddress;
			XmlNode virtualModeState = general.SelectSingleNode("VirtualMode/State");
			m_VirtualMode = virtualModeState.InnerText.ToLower();
			switch (m_VirtualMode)
			{
				case "off":
					raBu_VirtualModeOff.Checked = true;
					if (teBo_ModuleAddress.Text.Length > 0)
					{
						m_DialogState = DialogState.DialogOk;
					}
					else
					{
						m_DialogState = DialogState.SerialNumberEmpty;
					}
					break;
				case "read":
					raBu_VirtualModeRead.Checked = true;
					grBo_Connection.Enabled = false;
					m_DialogState = DialogState.ThreadsRunning;
					break;
				case "write":
					raBu_VirtualModeWrite.Checked = true;
					m_DialogState = DialogState.ThreadsRunning;
					break;
				default:
					// Any virtual mode other than off, read or write stops loading the dialog.
					throw new Exception("Not yet implemented");
			}
			// The file list is fetched in the background. Until it completes, the combo box shows
			// only a wait text, and the dialog state stays ThreadsRunning for read or write mode.
			m_VirtualModeWorker.RunWorkerAsync();
			coBo_VirtualModeFile.Enabled = false;
			coBo_VirtualModeFile.Items.Add(Properties.Resources.FetchFileListWait);
			coBo_VirtualModeFile.SelectedIndex = 0;
			// The firmware list is not fetched in read mode, because no hardware is connected
			// then.
			if (m_DownloadFirmware && !raBu_VirtualModeRead.Checked)
			{
				coBo_FirmwareFile.Items.Add(Properties.Resources.FetchFileListWait);
				coBo_FirmwareFile.SelectedIndex = 0;
				m_FetchFirmwareWorker.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Fetches all the needed nodes and attributes in order to fill the detector tab page.
		/// </summary>
		private void FillDetectorTabPage()
		{
			XmlNode detector = m_ConfigurationNode.SelectSingleNode("Driver/Detector");
			XmlNode nameNode = detector.SelectSingleNode("Name");
			m_DetectorDeviceName = nameNode.InnerText;
			teBo_DetectorDeviceName.Text = m_DetectorDeviceName;
			XmlNode thermalOrganizer = detector.SelectSingleNode("ThermalOrganizer");
			XmlNode monitorWasteLevel = detector.SelectSingleNode("MonitorWasteLevel");
			// Without a MonitorWasteLevel node, the RS model cannot be selected, because its waste
			// level setting would have nowhere to be stored.
			if (monitorWasteLevel == null)
			{
				raBu_CorUltraRS.Enabled = false;
			}
			if (m_ConfigVersion == 1)
			{
				grBo_CadType.Enabled = false;
			}
			else
			{
				// For version 2, the waste level box is visible only when the stored type is the
				// RS model.
				chBo_MonitorWasteLevel.Visible = false;
				XmlNode typeNode = detector.SelectSingleNode("Type");
				if (typeNode.InnerText.Equals("Corona"))
				{
					raBu_Cor.Checked = true;
				}
				else if (typeNode.InnerText.Equals("Corona plus"))
				{
					raBu_CorPlus.Checked = true;
				}
				else if (typeNode.InnerText.Equals("Corona ultra"))
				{
					raBu_CorUltra.Checked = true;
				}
				else if (typeNode.InnerText.Equals("Corona ultra RS"))
				{
					raBu_CorUltraRS.Checked = true;
					chBo_MonitorWasteLevel.Visible = true;
					if (monitorWasteLevel != null)
					{
						chBo_MonitorWasteLevel.Checked = bool.Parse(monitorWasteLevel.InnerText);
					}
				}
			}

			XmlNode additionalDebugInfo = detector.SelectSingleNode("AdditionalDebugInfo");
			XmlAttribute hiddenAttribute = additionalDebugInfo.Attributes.GetNamedItem("hidden") as XmlAttribute;
			bool isHidden;
			if ((hiddenAttribute != null) && (hiddenAttribute.Value.Length != 0))
			{
				isHidden = bool.Parse(hiddenAttribute.Value);
			}
			else
			{
				isHidden = false;
			}
			// Debug mode shows everything, and otherwise only options not marked hidden are shown.
			// Hidden options stay invisible, so the fetch step leaves them untouched.
			if (m_DebugMode || (!m_DebugMode && !isHidden))
			{
				chBo_ThermalOrganizer.Visible = true;
				chBo_ThermalOrganizer.Checked = bool.Parse(thermalOrganizer.InnerText);
				chBo_AdditionalDebugInfo.Visible = true;
				chBo_AdditionalDebugInfo.Checked = bool.Parse(additionalDebugInfo.InnerText);
			}
		}

		/// <summary>
		/// Applies the values of the binding list to its corresponding XML node.
		/// </summary>
		/// <param name="bindingList">The binding list which contains all the properties.</param>
		private void ApplyBindingListConfiguration(BindingList<PropertyRepository> bindingList)
		{
			foreach (PropertyRepository propertyRepository in bindingList)
			{
				foreach (PropertyData propertyData in propertyRepository.Properties)
				{
					(propertyData.UserData as XmlNode).InnerText = string.Format(CultureInfo.InvariantCulture, "{0}", propertyData.Value);
				}
			}
		}

		/// <summary>
		/// Fetch all the property values from the XML dom.
		/// </summary>
		/// <param name="bindingElements">The XML elements that should be added to the list.</param>
		/// <param name="bindingList">The binding list which contains all the properties.</param>
		private void FillBindingList(XmlNodeList bindingElements, BindingList<PropertyRepository> bindingList)
		{
			bool isHidden;
			bindingList.Clear();
			foreach (XmlNode bindingNode in bindingElements)
			{
				XmlAttribute hiddenAttribute = bindingNode.Attributes["hidden"];
				if ((hiddenAttribute != null) && (hiddenAttribute.Value.Length != 0))
				{
					isHidden = bool.Parse(hiddenAttribute.Value);
				}
				else
				{
					isHidden = false;
				}
				// Rows marked hidden are left out of the grid unless in debug mode, so their XML
				// values are never rewritten.
				if ((!m_DebugMode && !isHidden) || m_DebugMode)
				{
					PropertyRepository propertyRepository = new PropertyRepository();
					XmlNode enabledNode = bindingNode.SelectSingleNode("Enabled");
					propertyRepository.Properties.Add(BuildPropertyData(enabledNode, typeof(bool), bool.Parse(enabledNode.InnerText)));
					XmlNode typeNode = bindingNode.SelectSingleNode("Type");
					if (typeNode != null)
					{
						propertyRepository.Properties.Add(BuildPropertyData(typeNode, typeof(string), typeNode.InnerText));
					}
					XmlNode nameNode = bindingNode.SelectSingleNode("Name");
					propertyRepository.Properties.Add(BuildPropertyData(nameNode, typeof(string), nameNode.InnerText));
					XmlNode unitNode = bindingNode.SelectSingleNode("Unit");
					if (unitNode != null)
					{
						propertyRepository.Properties.Add(BuildPropertyData(unitNode, typeof(string), unitNode.InnerText));
					}
					XmlNode factorNode = bindingNode.SelectSingleNode("Factor");
					if (factorNode != null)
					{
						// The factor is parsed with the invariant culture and written back the
						// same way, so the XML always uses '.' as the decimal separator whatever
						// the user's locale.
						propertyRepository.Properties.Add(BuildPropertyData(factorNode, typeof(double), double.Parse(factorNode.InnerText, CultureInfo.InvariantCulture)));
					}
					bindingList.Add(propertyRepository);
				}
			}
		}

		/// <summary>
		/// Builds the property data container for the properties binding list that is used by the data grid views.
		/// </summary>
		/// <param name="propertyNode">Contains the XML node to the device property inside the configuration dom.</param>
		/// <param name="propertyType">Contains the type of the property (as shown in the data grid view).</param>
		/// <returns></returns>
		/// <param name="propertyValue">Contains the value of the property.</param>
		private PropertyData BuildPropertyData(XmlNode propertyNode, Type propertyType, object propertyValue)
		{
			string description = string.Empty;
			string name = propertyNode.Name;
			bool readOnly = false;
			string format = string.Empty;
			XmlAttribute readOnlyAttribute = propertyNode.Attributes["readonly"];
			if ((readOnlyAttribute != null) && (readOnlyAttribute.Value.Length != 0))
			{
				readOnly = bool.Parse(readOnlyAttribute.Value);
			}
			XmlAttribute descriptionAttribute = propertyNode.Attributes["description"];
			if ((descriptionAttribute != null) && (descriptionAttribute.Value.Length != 0))
			{
				description = descriptionAttribute.Value;
			}
			XmlAttribute digitsAttribute = propertyNode.Attributes["digits"];
			if ((digitsAttribute != null) && (digitsAttribute.Value.Length != 0))
			{
				// The "digits" attribute becomes a numeric format string. For example, digits="3"
				// gives "n3", which shows 1.5 as 1.500.
				format = "n" + digitsAttribute.Value;
			}
			return new PropertyData(name, propertyType, description, propertyValue, readOnly, propertyNode, format);
		}

		/// <summary>
		/// Checks if a device name already exists in on of the data bindings.
		/// </summary>
		/// <param name="deviceName">The name that should be checked for existence.</param>
		/// <param name="errorString">Reports an error string if the name already exists.</param>
		/// <returns></returns>
		private bool CheckDuplicateDeviceNames(string deviceName, out string errorString)
		{
			errorString = string.Empty;
			if (m_DetectorDeviceName.Equals(deviceName))
			{
				errorString = Properties.Resources.DetectorDeviceNameExists;
				return false;
			}
			foreach (PropertyRepository repository in m_SignalList)
			{
				PropertyData data = repository.FindProperty("Name");
				if (deviceName.Equals(data.Value.ToString()))
				{
					errorString = Properties.Resources.SignalDeviceNameExists;
					return false;
				}
			}
			foreach (PropertyRepository repository in m_RelayList)
			{
				PropertyData data = repository.FindProperty("Name");
				if (deviceName.Equals(data.Value.ToString()))
				{
					errorString = Properties.Resources.RelayDeviceNameExists;
					return false;
				}
			}
			foreach (PropertyRepository repository in m_InputList)
			{
				PropertyData data = repository.FindProperty("Name");
				if (deviceName.Equals(data.Value.ToString()))
				{
					errorString = Properties.Resources.InputDeviceNameExists;
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Validates a device name according to IEEE488.2 naming convention.
		/// </summary>
		/// <param name="deviceName">The string containing the device name.</param>
		/// <param name="errorString">Reports an error string if the validation failed to check which rule is violated.</param>
		/// <returns></returns>
		private bool ValidateDeviceName(string deviceName, out string errorString)
		{
			errorString = string.Empty;
			if (deviceName.Length == 0)
			{
				errorString = Properties.Resources.DeviceNameEmpty;
				return false;
			}
			// Rejects a leading digit or any character other than letters, digits, '_' and '%'.
			// For example, "2abc" and "abc-1" fail, while "Cad_1" passes. The length limit of 24
			// is checked only after the characters are accepted.
			Regex regex = new Regex("^\\d|[^a-zA-Z0-9_%]");
			if (regex.Match(deviceName).Success)
			{
				errorString = Properties.Resources.DeviceNameInvalid;
				return false;
			}
			if (deviceName.Length > 24)
			{
				errorString = Properties.Resources.DeviceNameTooLong;
				return false;
			}
			// Names must be unique across the detector, signals, relays and inputs. The first
			// match decides which error text is reported.
			if (!CheckDuplicateDeviceNames(deviceName, out errorString))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Checks if the missing virtual file is still missing.
		/// </summary>
		private void CheckVirtualFileSelection()
		{
			// The check runs only in read mode once the list is loaded. Selecting the missing-file
			// entry blocks OK.
			if (!m_VirtualModeWorker.IsBusy && raBu_VirtualModeRead.Checked)
			{
				if ((m_VirtualFileNotAvailable >= 0) && (coBo_VirtualModeFile.SelectedIndex == m_VirtualFileNotAvailable))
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

		/// <summary>
		/// Dispends the correct topic id of the help system based on the active tab page.
		/// </summary>
		/// <returns></returns>
		private HelpTopics.TopicId GetCurrentHelpTopic()
		{
			// Unknown tab names fall back to the general help topic.
			switch (taCo_ConfigOptions.SelectedTab.Name)
			{
				case "taPa_General":
					return HelpTopics.TopicId.HID_DDK_CORONACONFIG_GENERAL;
				case "taPa_Detector":
					return HelpTopics.TopicId.HID_DDK_CORONACONFIG_DETECTOR;
				case "taPa_Signals":
					return HelpTopics.TopicId.HID_DDK_CORONACONFIG_SIGNALS;
				case "taPa_Relays":
					return HelpTopics.TopicId.HID_DDK_CORONACONFIG_RELAYS;
				case "taPa_Inputs":
					return HelpTopics.TopicId.HID_DDK_CORONACONFIG_INPUTS;
				default:
					return HelpTopics.TopicId.HID_DDK_CORONACONFIG_GENERAL;
			}
		}
		private bool CheckCadChannels(
			BindingList<PropertyRepository> signalList,
			bool currChannelValue)
		{
			try
			{
				int actrChannel = 0;
				foreach (PropertyRepository p in signalList)
				{
					if (p.FindProperty("Type").Value.ToString() == "Current" &&
						(bool)p.FindProperty("Enabled").Value)
						actrChannel += 1;
				}
				// The count still includes the edited row with its old value, so the pending value
				// is added or subtracted on top of it. For example, with two enabled current
				// channels, unchecking one gives 2 - 1 = 1, which is allowed. With one enabled,
				// unchecking it gives 1 - 1 = 0, which triggers the warning.
				if (currChannelValue == true)
					actrChannel += 1;
				else
					actrChannel -= 1;
				//at least one channel must be activ, otherwise it is not possible to save
				if (actrChannel > 0)
					return true;
				else
					return false;
			}
			catch (Exception)
			{
				Trace.WriteLine("There was an exception while checking the active CAD channels");
				return true;
			}
		}
		#endregion // Private Methods

		#region IConfigurationPlugin Members

		/// <summary>
		/// The method returns the entire configuration data of the device as a single bundled string.
		/// </summary>
		string IConfigurationPlugin.Configuration
		{
			get
			{
				Trace.WriteLine("Getting the Corona configuration from the configuration dialog");
				return m_ConfigurationNode.OuterXml;
			}
			set
			{
				Trace.WriteLine("Setting the Corona configuration for the configuration dialog");
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.LoadXml(value);
				// The configuration string must have a root element named Configuration, because
				// all later XPath lookups start from it.
				m_ConfigurationNode = xmlDocument.SelectSingleNode("/Configuration");
			}
		}

		/// <summary>
		/// The method returns the device configuration as a string containing a formatted text which describes the
		/// device configuration.
		/// </summary>
		string IConfigurationPlugin.ConfigurationReport
		{
			get
			{
				ReportGenerator generator = new ReportGenerator(m_ConfigurationNode);
                return generator.BuildConfigurationReport();
			}
		}

		/// <summary>
		/// The method enables you to show the device-specific configuration dialog.  
		/// </summary>
		/// <param name="configDriverExchange">Contains a reference to the DDK configuration interface.</param>
		/// <returns>True if the DialogResult was OK, false otherwise.</returns>
		bool IConfigurationPlugin.ShowConfigurationDialog(IConfigDriverExchange configDriverExchange)
		{
			Trace.WriteLine("Starting the Corona configuration dialog");
			m_SendReceive = configDriverExchange as IConfigSendReceive;
			m_DebugMode = configDriverExchange.DebugMode;
			// Only config versions 1 and 2 are understood. Any other version aborts without
			// showing the dialog.
			XmlAttribute configVersion = m_ConfigurationNode.SelectSingleNode("Driver").Attributes.GetNamedItem("configversion") as XmlAttribute;
			m_ConfigVersion = int.Parse(configVersion.Value, CultureInfo.InvariantCulture);
			if ((m_ConfigVersion >= 1) && (m_ConfigVersion <= 2))
			{
				FillGeneralTabPage();
				FillDetectorTabPage();
				FillDevicesTabPages();
				// Events are wired only after all pages are filled. This way, setting the radio
				// buttons while loading does not run the handlers, which would refill the signals
				// grid and change the dialog state.
				InitializeEvents();
				if (this.ShowDialog(configDriverExchange.ParentWindow) == DialogResult.OK)
				{
					Trace.WriteLine("Corona config dialog was finished with OK");
					return true;
				}
				else
				{
					Trace.WriteLine("Corona config dialog was finished with " + this.DialogResult.ToString());
				}
			}
			else
			{
				Trace.WriteLine("Corona configuration could not be read - wrong or missing config version");
			}
			Trace.WriteLine("Corona config dialog was aborted");
			return false;
		}

		#endregion // IConfigurationPlugin Members

		#region Properties

		public string ConnectInfo
		{
			get
			{
				if (m_ConfigurationNode != null)
				{
					XmlNode connectionAddress = m_ConfigurationNode.SelectSingleNode("Driver/General/Connection/Address");
					XmlNode connectionSerialNumber = m_ConfigurationNode.SelectSingleNode("Driver/General/Connection/SerialNumber");

					// Uses the same "address:serial" joining as the general tab, with ":" mapped
					// to an empty string.
					string moduleAddress = connectionAddress.InnerText + ":" + connectionSerialNumber.InnerText;
					if (moduleAddress == ":")
					{
						moduleAddress = "";
					}

					return moduleAddress;
				}
				else
				{
					return string.Empty;
				}
			}
		}

		public string InstrumentInfo(InstrumentID instID)
		{
			return string.Empty;
		}

		#endregion

		#region Event Handler Methods

		/// <summary>
		/// Shows an error text in the current row if a cell value could not be accepted.
		/// </summary>
		/// <param name="sender">The data grid view in which the error occurred.</param>
		/// <param name="e">The arguments of the data error event.</param>
		private void daGrVi_Signals_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			string errorText;
			DataGridView dataView = sender as DataGridView;
			// Invalid factor input gets a dedicated message. Any other conversion error shows the
			// exception text.
			if ((dataView != null) && dataView.Columns[e.ColumnIndex].DataPropertyName == "Factor")
			{
				errorText = Properties.Resources.FactorValueInvalid;
			}
			else
			{
				errorText = e.Exception.Message;
			}
			dataView.CurrentRow.ErrorText = errorText;
		}

		/// <summary>
		/// Assings the correct format for double columns (signals) and sets columns readonly when necessary.
		/// </summary>
		/// <param name="sender">The data grid view which is formatted.</param>
		/// <param name="e">The arguments of the formatting event.</param>
		private void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
			{
				DataGridView dataView = sender as DataGridView;
				string dataProperty = dataView.Columns[e.ColumnIndex].Name;
				PropertyRepository repository = (dataView.DataSource as BindingList<PropertyRepository>)[e.RowIndex];
				PropertyData formatData = repository.FindProperty(dataProperty);
				// Read-only status is set per cell, because rows of the same column can differ in
				// their "readonly" attribute.
				dataView[e.ColumnIndex, e.RowIndex].ReadOnly = formatData.ReadOnly;
				if (formatData.ReadOnly)
				{
					// LightGray has 211 in each channel, so adding 30 gives 241. This stays below
					// 255 and yields a lighter gray.
					Color highlightColor = Color.FromArgb(Color.LightGray.R + 30, Color.LightGray.G + 30, Color.LightGray.B + 30);
					e.CellStyle.BackColor = highlightColor;
				}
				if (formatData.Format != null && formatData.Format.Length != 0)
				{
					e.CellStyle.Format = formatData.Format;
				}
			}
		}

		/// <summary>
		/// Callback for a cell end edit event which clears any validation error text.
		/// </summary>
		/// <param name="sender">The data grid view containing the edited current cell.</param>
		/// <param name="e">The arguments of the cell end edit event.</param>
		private void DataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			DataGridView dataView = sender as DataGridView;
			dataView.CurrentRow.ErrorText = "";
		}

		/// <summary>
		/// Validates the cad channel name of a current type signal channel to check if there is still one enabled.
		/// </summary>
		/// <param name="sender">Contains the signals data grid view as the sender.</param>
		/// <param name="e">The event arguments of the validation.</param>
		private void DataGridView_CadChannelValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			DataGridView dataView = sender as DataGridView;
			if (dataView != null)
			{
				if (dataView.IsCurrentCellDirty)
				{
					BindingList<PropertyRepository> dataSource = dataView.DataSource as BindingList<PropertyRepository>;
					PropertyRepository repository = dataSource[e.RowIndex];
					PropertyData dataPropertry = repository.FindProperty(dataView.Columns[e.ColumnIndex].DataPropertyName);
					if (dataView.Columns[e.ColumnIndex].DataPropertyName == "Enabled")
					{
						if (dataView.Rows[e.RowIndex].Cells["Type"].Value.ToString() == "Current")
						{
							if (e.FormattedValue is bool)
							{
								if (!CheckCadChannels(dataSource, (bool)e.FormattedValue))
								{
									DialogResult dialogResult = MessageBox.Show(Properties.Resources.CADChannelsDisabled,
										Properties.Resources.CADChannelsDisabledCaption,
										MessageBoxButtons.YesNo,
										MessageBoxIcon.Warning);
									if (dialogResult == DialogResult.No)
										e.Cancel = true;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Validates the name of a device according to IEEE488.2 naming convention and Chromeleon restrictions.
		/// </summary>
		/// <param name="sender">The source of the validation event (see possible ones above).</param>
		/// <param name="e">The event arguments of the validation.</param>
		private void DataGridView_NameValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			string ErrorString;
			DataGridView dataView = sender as DataGridView;
			if (dataView != null)
			{
				if (dataView.IsCurrentCellDirty)
				{
					PropertyRepository repository = (dataView.DataSource as BindingList<PropertyRepository>)[e.RowIndex];
					PropertyData dataPropertry = repository.FindProperty(dataView.Columns[e.ColumnIndex].DataPropertyName);
					if (dataView.Columns[e.ColumnIndex].DataPropertyName == "Name")
					{
						// The rule check only rejects a value that differs from the stored name.
						// Re-entering the row's own name would otherwise fail as a duplicate of
						// itself.
						if (!ValidateDeviceName(e.FormattedValue.ToString(), out ErrorString) && (dataPropertry.Value.ToString() != e.FormattedValue.ToString()))
						{
							dataView.CurrentRow.ErrorText = ErrorString;
							e.Cancel = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Callback for virtual mode off radio button which modifies UI
		/// </summary>
		/// <param name="sender">Contains a reference to the radio button</param>
		/// <param name="e">The arguments of the checkchanged event.</param>
		private void raBu_VirtualModeOff_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton button = sender as RadioButton;
			if (button.Checked)
			{
				m_VirtualMode = "off";
				coBo_VirtualModeFile.Enabled = false;
				m_ErrorProvider.SetError(coBo_VirtualModeFile, "");
				if (teBo_ModuleAddress.Text.Length != 0)
				{
					m_DialogState = DialogState.DialogOk;
				}
				else
				{
					m_DialogState = DialogState.SerialNumberEmpty;
				}
				grBo_Connection.Enabled = m_BrowseForHardware;
				// Shows the first entry if nothing is selected, so the combo box is never blank.
				if ((coBo_VirtualModeFile.SelectedIndex == -1) && (coBo_VirtualModeFile.Items.Count > 0))
				{
					coBo_VirtualModeFile.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// Callback for virtual mode read radiobutton which modifies UI and checks virtual file selection
		/// </summary>
		/// <param name="sender">Contains a reference to the radio button</param>
		/// <param name="e">The arguments of the checkchanged event</param>
		private void raBu_VirtualModeRead_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton button = sender as RadioButton;
			if (button.Checked)
			{
				m_VirtualMode = "read";
				grBo_Connection.Enabled = false;
				// Read mode allows only names from the list. Write mode switches to DropDown so a
				// new file name can be typed.
				coBo_VirtualModeFile.DropDownStyle = ComboBoxStyle.DropDownList;
				if (m_VirtualModeWorker.IsBusy)
				{
					m_DialogState = DialogState.ThreadsRunning;
				}
				else
				{
					if (coBo_VirtualModeFile.DataSource == null)
					{
						coBo_VirtualModeFile.Enabled = false;
						m_DialogState = DialogState.VirtualFileListError;
					}
					else
					{
						if (m_VirtualFileList.Count == 0)
						{
							coBo_VirtualModeFile.Enabled = true;
							m_DialogState = DialogState.VirtualFileListEmpty;
						}
						else
						{
							coBo_VirtualModeFile.Enabled = true;
							CheckVirtualFileSelection();
						}
					}
				}
				if ((coBo_VirtualModeFile.SelectedIndex == -1) && (coBo_VirtualModeFile.Items.Count > 0))
				{
					coBo_VirtualModeFile.SelectedIndex = 0;
				}
			}
		}


		/// <summary>
		/// Callback for virtual mode write radiobutton which modifies UI.
		/// </summary>
		/// <param name="sender">Contains a reference to the radio button</param>
		/// <param name="e">The arguments of the checkchanged event</param>
		private void raBu_VirtualModeWrite_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton button = sender as RadioButton;
			if (button.Checked)
			{
				m_VirtualMode = "write";
				coBo_VirtualModeFile.DropDownStyle = ComboBoxStyle.DropDown;
				grBo_Connection.Enabled = m_BrowseForHardware;
				m_ErrorProvider.SetError(coBo_VirtualModeFile, "");
				if (m_VirtualModeWorker.IsBusy)
				{
					m_DialogState = DialogState.ThreadsRunning;
				}
				else
				{
					if (coBo_VirtualModeFile.DataSource == null)
					{
						coBo_VirtualModeFile.Enabled = false;
						m_DialogState = DialogState.VirtualFileListError;
					}
					else
					{
						if (teBo_ModuleAddress.Text.Length == 0)
						{
							m_DialogState = DialogState.SerialNumberEmpty;
						}
						else
						{
							m_DialogState = DialogState.DialogOk;
						}
						coBo_VirtualModeFile.Enabled = true;
					}
				}
			}
		}

		/// <summary>
		/// Callback for click events on the  browse for hardware button.
		/// </summary>
		/// <param name="sender">The button sender on which the event occurred</param>
		/// <param name="e">Event arguments in case more information is needed in the event passed</param>
		private void bu_BrowseHardware_Click(object sender, EventArgs e)
		{
			BrowseForHardware browseDialog = new BrowseForHardware(m_SendReceive, m_HelpManager);
			if (browseDialog.ShowDialog() == DialogResult.OK)
			{
				teBo_ModuleAddress.Text = browseDialog.SelectedAddress + ":" + browseDialog.SelectedSerialNumber;
				if (teBo_ModuleAddress.Text == ":")
				{
					teBo_ModuleAddress.Text = "";
				}
				// Choosing a different module disables the download until the configuration
				// holding that address has been saved.
				if (!m_FetchFirmwareWorker.IsBusy && (coBo_FirmwareFile.DataSource != null) &&
					(teBo_ModuleAddress.Text.Length != 0) && m_ModuleAddress.Equals(teBo_ModuleAddress.Text))
				{
					grBo_Firmware.Enabled = true;
				}
				else
				{
					grBo_Firmware.Enabled = false;
				}
				if (raBu_VirtualModeWrite.Checked)
				{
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
						if (teBo_ModuleAddress.Text.Length == 0)
						{
							m_DialogState = DialogState.SerialNumberEmpty;
						}
						else
						{
							m_DialogState = DialogState.DialogOk;
						}
					}
				}
				else
				{
					if (teBo_ModuleAddress.Text.Length == 0)
					{
						m_DialogState = DialogState.SerialNumberEmpty;
					}
					else
					{
						m_DialogState = DialogState.DialogOk;
					}
				}
			}
		}

		/// <summary>
		/// Callback for the download firmware button.
		/// </summary>
		/// <param name="sender">Contains a reference to the download firmware button.</param>
		/// <param name="e">The arguments of the click event.</param>
		private void bu_DownloadFirmware_Click(object sender, EventArgs e)
		{
			int index = coBo_FirmwareFile.SelectedIndex;
			DialogResult dialogResult = MessageBox.Show(
				string.Format(Properties.Resources.DownloadFirmwareQuestion, m_CurrentFirmwareVersion, m_FirmwareFileList[index].Version),
				Properties.Resources.DownloadFirmwareQuestionCaption,
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2);
			if (dialogResult == DialogResult.Yes)
			{
				m_DialogState = DialogState.FirmwareDownload;
				grBo_Firmware.Enabled = false;
				// The selected index is used directly as an index into m_FirmwareFileList. This
				// only holds while the combo box is bound to that list, which is the only case in
				// which the firmware group is enabled.
				m_DownloadFirmwareWorker.RunWorkerAsync(m_FirmwareFileList[index]);
				// The dialog closes with Cancel right after the download starts, so none of the
				// edited settings are written to the configuration. The FormClosed handler then
				// only sets the cancel flag on the worker. The request is sent regardless of that
				// flag.
				this.DialogResult = DialogResult.Cancel;
				Close();
			}
		}

		/// <summary>
		/// Validates the device name inside the device name text box
		/// </summary>
		/// <param name="sender">Contains a reference to the device name text box</param>
		/// <param name="e">The arguments of the validating event.</param>
		private void teBo_DetectorDeviceName_Validating(object sender, CancelEventArgs e)
		{
			string ErrorString;
			TextBox textBox = sender as TextBox;
			// An unchanged detector name is accepted without checks, because it would always match
			// m_DetectorDeviceName as a duplicate.
			if (!m_DetectorDeviceName.Equals(textBox.Text) && (!ValidateDeviceName(textBox.Text, out ErrorString)))
			{
				m_ErrorProvider.SetError(teBo_DetectorDeviceName, ErrorString);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Sets the detector device name to its new value.
		/// </summary>
		/// <param name="sender">Contains a reference to the device name text box</param>
		/// <param name="e">The arguments of the validating event.</param>
		private void teBo_DetectorDeviceName_Validated(object sender, EventArgs e)
		{
			TextBox textBox = sender as TextBox;
			m_DetectorDeviceName = textBox.Text;
			m_ErrorProvider.SetError(teBo_DetectorDeviceName, "");
		}

		/// <summary>
		/// Checks the virtual file selection whenever another file is selected.
		/// </summary>
		/// <param name="sender">The virtual mode file combo box.</param>
		/// <param name="e">The event arguments.</param>
		private void coBo_VirtualModeFile_SelectedIndexChanged(object sender, EventArgs e)
		{
			CheckVirtualFileSelection();
		}

		/// <summary>
		/// Applies all the changes in case everything is ok or signals an error that something is missing in order to apply the setting.
		/// </summary>
		/// <param name="sender">Contains a reference to the button which was clicked.</param>
		/// <param name="e">Arguments arguments of the click event.</param>
		private void bu_OK_Click(object sender, EventArgs e)
		{
			// With no hardware address, OK switches to read mode instead of failing outright. The
			// state is then re-evaluated from the virtual file list, so the message below reflects
			// the reason read mode cannot be used either.
			if (DialogState.SerialNumberEmpty == m_DialogState)
			{
				coBo_VirtualModeFile.DropDownStyle = ComboBoxStyle.DropDownList;
				raBu_VirtualModeRead.Checked = true;
				if (m_VirtualFileList.Count == 0)
				{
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
					coBo_VirtualModeFile.Enabled = true;
					CheckVirtualFileSelection();
				}
			}
			if (DialogState.DialogOk != m_DialogState)
			{
				// The message text is looked up by the name of the dialog state. Each DialogState
				// value except DialogOk needs a resource entry of the same name.
				MessageBox.Show(ConfigResourceManager.GetString(m_DialogState.ToString()),
					Properties.Resources.ConfigurationProblemCaption,
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
			}
			else
			{
				if (raBu_VirtualModeWrite.Checked)
				{
					if (coBo_VirtualModeFile.Text.Length == 0)
					{
						MessageBox.Show(Properties.Resources.VirtualModeFileEmpty,
							Properties.Resources.ConfigurationProblemCaption,
							MessageBoxButtons.OK,
							MessageBoxIcon.Warning);
						coBo_VirtualModeFile.Focus();
						return;
					}
					try
					{
						// Only a bare file name is accepted, so any path separator is rejected
						// before the name check.
						if (coBo_VirtualModeFile.Text.Contains(@"\") ||
							coBo_VirtualModeFile.Text.Contains(@"/"))
						{
							MessageBox.Show(Properties.Resources.VirtualModeFileContainsSeparator,
								Properties.Resources.ConfigurationProblemCaption,
								MessageBoxButtons.OK,
								MessageBoxIcon.Warning);
							coBo_VirtualModeFile.Focus();
							return;
						}
						// The FileInfo is created only to make invalid characters or an overlong
						// name throw. Other exception types are not caught here and pass on.
						new FileInfo(coBo_VirtualModeFile.Text);
					}
					catch (Exception ex)
					{
						if ((ex is ArgumentException) ||
							(ex is NotSupportedException) ||
							(ex is PathTooLongException))
						{
							MessageBox.Show(Properties.Resources.VirtualModeFileInvalid,
								Properties.Resources.ConfigurationProblemCaption,
								MessageBoxButtons.OK,
								MessageBoxIcon.Warning);
							coBo_VirtualModeFile.Focus();
							return;
						}
					}
					// An existing name asks before overwriting, except for the missing-file entry
					// added when the list was loaded. That entry is not really on the instrument.
					if (m_VirtualFileList.Contains(new VirtualFile(coBo_VirtualModeFile.Text)) &&
						(m_VirtualFileList.IndexOf(new VirtualFile(coBo_VirtualModeFile.Text)) != m_VirtualFileNotAvailable))
					{
						DialogResult dialogResult = MessageBox.Show(this,
							Properties.Resources.VirtualModeFileExists,
							Properties.Resources.ConfigurationProblemCaption,
							MessageBoxButtons.YesNo,
							MessageBoxIcon.Question,
							MessageBoxDefaultButton.Button2);
						if (dialogResult == DialogResult.No)
						{
							coBo_VirtualModeFile.Focus();
							return;
						}
					}
				}
				// The result is set before the tabs are written back into m_ConfigurationNode.
				// Close then ends ShowDialog with OK.
				this.DialogResult = DialogResult.OK;
				FetchGeneralTabPage();
				TabPage selectedTab = taCo_ConfigOptions.SelectedTab;
				taCo_ConfigOptions.SelectedTab = taCo_ConfigOptions.TabPages["taPa_Detector"];
				FetchDetectorTabPage();
				taCo_ConfigOptions.SelectedTab = selectedTab;
				FetchDevicesTabPages();
				Close();
			}
		}

		/// <summary>
		/// Callback for cancel button click.
		/// </summary>
		/// <param name="Sender">The sender of the click event.</param>
		/// <param name="e">The event arguments.</param>
		private void bu_Cancel_Click(object Sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Stops all worker threads that are still running when the form is closed.
		/// </summary>
		/// <param name="Sender">Source of the event.</param>
		/// <param name="e">Event arguments.</param>
		private void CoronaConfig_FormClosed(object Sender, FormClosedEventArgs e)
		{
			Trace.WriteLine("Corona config form closed - stopping all worker threads if they are still running");
			// CancelAsync only sets the cancel flag. A command that has already been sent still
			// runs to completion.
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
		/// Calls the help system for the active tab page if the help button is clicked.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event arguments.</param>
		private void bu_Help_Click(object sender, EventArgs e)
		{
			m_HelpManager.CallHelpSystem(this.Handle, GetCurrentHelpTopic());
		}

		/// <summary>
		/// Executes the help system call for the help page of the active tab page.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="hlpevent">The event arguments.</param>
		private void CoronaConfig_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			m_HelpManager.CallHelpSystem(this.Handle, GetCurrentHelpTopic());
			hlpevent.Handled = true;
		}

		/// <summary>
		/// Shows the monitor waste level checkbox and checks it
		/// </summary>
		/// <param name="sender">Contains the Corona Ultra RS radio button as sender object.</param>
		/// <param name="e">The event arguments of the cad type radio button.</param>
		private void raBu_CorUltraRS_CheckedChanged(object sender, EventArgs e)
		{
			if (raBu_CorUltraRS.Checked)
			{
				FillSignalsTabPage();
				chBo_MonitorWasteLevel.Visible = true;
				// Selecting the RS model turns waste level monitoring on by default. Leaving it
				// clears the box.
				chBo_MonitorWasteLevel.Checked = true;
			}
			else
			{
				chBo_MonitorWasteLevel.Visible = false;
				chBo_MonitorWasteLevel.Checked = false;
			}
		}

		private void raBu_CorUltra_CheckedChanged(object sender, EventArgs e)
		{
			if (raBu_CorUltra.Checked)
			{
				FillSignalsTabPage();
			}
		}

		private void raBu_CorPlus_CheckedChanged(object sender, EventArgs e)
		{
			if (raBu_CorPlus.Checked)
			{
				FillSignalsTabPage();
			}
		}

		private void raBu_Cor_CheckedChanged(object sender, EventArgs e)
		{
			if (raBu_Cor.Checked)
			{
				FillSignalsTabPage();
			}
		}

		/// <summary>
		/// Dispends a tooltip if the user hovers over the firmware download button.
		/// </summary>
		/// <param name="sender">Not used by this method.</param>
		/// <param name="e">Not used by this method.</param>
		private void taPa_General_MouseHover(object sender, EventArgs e)
		{
			// A disabled button raises no mouse events, so the tooltip is shown from the tab
			// page's hover event by testing whether the cursor is over the button.
			if (!m_FetchFirmwareWorker.IsBusy &&
				(coBo_FirmwareFile.DataSource != null) &&
				!bu_DownloadFirmware.Enabled)
			{
				Point pointInScreen = grBo_Firmware.PointToScreen(bu_DownloadFirmware.Location);
				Point pointMouse = Control.MousePosition;
				if ((pointMouse.X >= pointInScreen.X) && (pointMouse.X <= (pointInScreen.X + bu_DownloadFirmware.Width)) &&
					(pointMouse.Y >= pointInScreen.Y) && (pointMouse.Y <= (pointInScreen.Y + bu_DownloadFirmware.Height)))
				{
					m_ToolTip.Show(Mivotor.Corona.Config.Properties.Resources.DownloadFirmwareToolTip,
						taPa_General,
						taPa_General.PointToClient(pointMouse),
						8000);
				}
			}
		}

		private void CoronaConfig_Load(object sender, EventArgs e)
		{
			// The Inputs page is the fifth tab page added to the tab control, so removing index 4
			// hides it from the user. Its grid is still filled and written back on OK.
			taCo_ConfigOptions.TabPages.RemoveAt(4);
		}
		#endregion // Event Handler Methods
	}
}
