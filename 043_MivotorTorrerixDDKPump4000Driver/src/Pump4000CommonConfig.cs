/*
 * Runs a modal Windows Forms dialog that edits a pump driver's XML configuration for pump types
 * with one or two flow units. The Configuration setter loads the XML into a ConfigurationParser.
 * ShowConfigurationDialog then runs the Fill methods, which copy node values into controls and
 * keep each source XmlNode in a control's Tag or in a PropertyData. bu_OK_Click runs the Fetch
 * methods, which write edited values back into those same nodes, so the Configuration getter
 * returns the edited XML. Device and channel names are checked against each other through cached
 * name fields and the binding lists. Driver requests (firmware list and download, hardware
 * configuration, viscosity tables) travel as small XML messages through IConfigSendReceive, the
 * firmware ones on BackgroundWorker threads.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

using System.Text.RegularExpressions;
using System.Text;

using Mivotor.Torrerix.DDK.Pump4000DriverConfig.Properties;
using Mivotor.Pump4000Utils;
using CmHelpers;

namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
	/// <summary>
	/// Callers set Configuration first, because the Is…Pump properties, AttachedTo and every Fill
	/// method read m_ConfigurationParser. InstrumentConfiguration must be set before
	/// ShowConfigurationDialog, because FillPumpTabPage asks m_instrumentInfo for instrument names.
	/// After the dialog returns true, the Configuration getter yields the edited XML.
	/// </summary>
	public class Pump4000CommonConfig : Form
	{
		/// <summary>
		/// Copied from the driver exchange in ShowConfigurationDialog. When false, FillBindingList
		/// skips nodes marked hidden, FetchGeneralTabPage stores "false" for Debug Mode whatever
		/// the box shows, and FetchDevicesTabPages first writes False into the Enabled parameter of
		/// every SERVICE channel node.
		/// </summary>
		private bool m_DebugMode;
		/// <summary>
		/// Module address as read from the configuration. The firmware group is enabled only while
		/// the address box still holds exactly this value, because the firmware list fetch is
		/// started once, in FillGeneralTabPage, while this address is in place.
		/// </summary>
		private string m_ModuleAddress = String.Empty;
		/// <summary>
		/// Last accepted names of the main device, the oven and the oven temperature channel;
		/// CheckDuplicateDeviceNames compares candidates against them. The main name is loaded in
		/// FillPumpTabPage. The two oven names start empty and change only in their Validated
		/// handlers. ValidateDeviceName rejects an empty candidate before its duplicate check, so
		/// there an empty cache never matches.
		/// </summary>
		private string m_MainDeviceName = String.Empty;
		private string m_ovenDeviceName = String.Empty;
		private string m_ovenTempChannelName = String.Empty;
		/// <summary>
		/// Module firmware version from the FirmwareList/Module node of the fetched list; it
		/// appears next to the chosen file's version in the download question.
		/// </summary>
		private string m_CurrentFirmwareVersion = String.Empty;
		/// <summary>
		/// Configuration format version from the parser; ShowConfigurationDialog fills the tabs
		/// only when it equals 1.
		/// </summary>
		private int m_ConfigVersion = 1;
		/// <summary>
		/// Two workers keep the firmware listing and download exchanges off the UI thread; both are
		/// created by InitializeWorkers from the constructor.
		/// </summary>
		private BackgroundWorker m_FetchFirmwareWorker;
		private BackgroundWorker m_DownloadFirmwareWorker;
		/// <summary>
		/// Driver parameter DownloadFirmware; when true and not in virtual mode, FillGeneralTabPage
		/// starts the firmware list fetch.
		/// </summary>
		private bool m_DownloadFirmware;
		/// <summary>
		/// Driver parameter BrowseForHardware; it gates the connection group and, after leaving
		/// virtual mode, the address box and firmware group.
		/// </summary>
		private bool m_BrowseForHardware;
		/// <summary>
		/// Cached pump unit names by flow index. Index 1 stays null for single-unit pumps, which
		/// the duplicate checks guard against with null or empty tests.
		/// </summary>
		private string[] m_PumpDeviceName;
		/// <summary>
		/// Device subtype names and, at the same indexes, the maximum solvent counts, both split
		/// from ';'-separated attributes of the MainDevice Subtype node. m_deviceTypeSolvents stays
		/// null when its attribute is missing; FillSolventsTabPage and
		/// coBo_DeviceType_SelectedIndexChanged test for that.
		/// </summary>
		private string[] m_deviceTypeNames;
		private string[] m_deviceTypeSolvents;
		/// <summary>
		/// Internal degasser names in combo order. The combo shows localized strings, so saving
		/// maps the selected index back through this array.
		/// </summary>
		private string[] m_degasserTypes;
		/// <summary>
		/// Parser over the configuration XML. Every node handed to the controls belongs to its
		/// document, so edits to those nodes are what the Configuration getter returns.
		/// </summary>
		private ConfigurationParser m_ConfigurationParser;
		/// <summary>
		/// Grid row sources. Each PropertyData in them carries its source XmlNode, read back as
		/// UserData, so ApplyBindingListConfiguration can write values back. m_ServiceSignalList
		/// has no grid; chBo_ServiceChannels switches it as a whole.
		/// </summary>
		BindingList<PropertyRepository> m_SignalList;
		BindingList<PropertyRepository> m_DebugSignalList;
		BindingList<PropertyRepository> m_ServiceSignalList;
		BindingList<PropertyRepository> m_RelayList;
		BindingList<PropertyRepository> m_InputList;
		BindingList<PropertyRepository> m_ColumnsList;
		BindingList<FirmwareFile> m_FirmwareFileList;
		BindingList<PropertyRepository> m_viscosityList;
		/// <summary>
		/// Document loaded from the GetViscosities reply. CreateNewViscosityEntry appends new entry
		/// nodes to it, so rows added in the grid also have nodes to write into.
		/// </summary>
		private XmlDocument m_viscosityXmlDocument;
		/// <summary>
		/// Channel to the driver for all request/reply XML messages; ShowConfigurationDialog
		/// obtains it by casting the exchange object.
		/// </summary>
		private IConfigSendReceive m_SendReceive;
		/// <summary>
		/// PortNames XML listing drivers and their purge ports; ShowConfigurationDialog reads it
		/// and FillPumpTabPage parses it.
		/// </summary>
		private string m_purgePortNamesXML;
		/// <summary>
		/// Device type index recorded at the end of FillGeneralTabPage.
		/// coBo_DeviceType_SelectedIndexChanged reverts to it when the user declines a change that
		/// would drop solvents.
		/// </summary>
		private int m_CurrentDeviceTypeIndex;
		private HelpManager m_HelpManager;
		/// <summary>
		/// Whether OK may save: DialogOk; ModuleAddressEmpty when not virtual and the address is
		/// empty; or FirmwareDownload once a download has started. bu_OK_Click acts on it.
		/// </summary>
		private DialogState m_DialogState;
		/// <summary>
		/// Pump type fixed at construction. It decides the number of flow units, the tab labels and
		/// which tabs are removed.
		/// </summary>
		private CfgPumpType m_pumpType;
		/// <summary>
		/// Side of each pressure signal row for two-unit pumps other than NCS_35, indexed by the
		/// row's position in m_SignalList: row 0 is Left, row 1 Right, and so on for six rows.
		/// </summary>
		private IsAttachedTo [] c_pressureChannelTB_DGP = new IsAttachedTo[] { IsAttachedTo.Left, IsAttachedTo.Right, IsAttachedTo.Left, IsAttachedTo.Left, IsAttachedTo.Right, IsAttachedTo.Right };
		/// <summary>
		/// The same table for NCS_35, with twelve entries: the first signal row is Right and the
		/// other eleven are Left.
		/// </summary>
		private IsAttachedTo[] c_pressureChannelTB_NCS35 = new IsAttachedTo[] { IsAttachedTo.Right,
			IsAttachedTo.Left, IsAttachedTo.Left, IsAttachedTo.Left, IsAttachedTo.Left,
			IsAttachedTo.Left, IsAttachedTo.Left, IsAttachedTo.Left, IsAttachedTo.Left,
			IsAttachedTo.Left, IsAttachedTo.Left, IsAttachedTo.Left };
		/// <summary>
		/// Device names used in the configuration for flow units 0 and 1. They are set in the
		/// constructor and used for every per-unit node lookup.
		/// </summary>
		private string[] m_cfgFlowUnitInternalName;

		/// <summary>
		/// ProFlow solvent lists in their stored ';'-separated form. The read-only text boxes show
		/// a comma-joined version without empty slots, so these fields keep the original that
		/// FetchViscosityTabPage writes back.
		/// </summary>
		private string m_internalProFlowSolventListL;
		private string m_internalProFlowSolventListR;

		/// <summary>
		/// Bit mask of instruments the pump is attached to. FetchPumpTabPage sets it to the union
		/// of both unit maps, and AttachedTo can set it from outside.
		/// </summary>
		private long m_currentInstruments;
		/// <summary>
		/// Source of names for the 16 single-bit instrument IDs listed in FillPumpTabPage.
		/// </summary>
		private IInstrumentInfo m_instrumentInfo;

		/// <summary>
		/// True for DGP and NCS_35, the two types with a second flow unit. All code that touches
		/// the second set of controls checks it.
		/// </summary>
		private bool HasSecondFlowUnit
		{
			get { return ( ( m_pumpType == CfgPumpType.DGP ) || ( m_pumpType == CfgPumpType.NCS_35 ) ); }
		}

		/// <summary>
		/// True for NCP_32 and NCS_35. NCS_35 is both nano and two-unit, so inside a two-unit
		/// branch, "not nano" means DGP.
		/// </summary>
		private bool IsNanoPump
		{
			get { return ( ( m_pumpType == CfgPumpType.NCP_32 ) || ( m_pumpType == CfgPumpType.NCS_35) ); }
		}

		/// <summary>
		/// Classifies by the parser's driver type, so it needs a loaded configuration. This
		/// property and IsRSPump and IsSDPump below test disjoint sets of driver types.
		/// </summary>
		private bool IsBMPump
		{
			get
			{
				if ((m_ConfigurationParser.PumpDriverType == Pump4000_DriverTypes.RSSpecific_DriverType) ||
						(m_ConfigurationParser.PumpDriverType == Pump4000_DriverTypes.NCPSpecific_DriverType) ||
						(m_ConfigurationParser.PumpDriverType == Pump4000_DriverTypes.NCSSpecific_DriverType))
				{
					return(true);
				}
				else
				{
					return(false);
				}
			}
		}

		private bool IsRSPump
		{
			get
			{
				if ((m_ConfigurationParser.PumpDriverType == Pump4000_DriverTypes.ISMSpecific_DriverType) ||
						(m_ConfigurationParser.PumpDriverType == Pump4000_DriverTypes.HPGSpecific_DriverType) ||
						(m_ConfigurationParser.PumpDriverType == Pump4000_DriverTypes.CapLCSpecific_DriverType))
				{
					return(true);
				}
				else
				{
					return(false);
				}
			}
		}

		private bool IsSDPump
		{
			get
			{
				if ((m_ConfigurationParser.PumpDriverType == Pump4000_DriverTypes.ISaSpecific_DriverType) || 
						(m_ConfigurationParser.PumpDriverType == Pump4000_DriverTypes.IPSpecific_DriverType) ||
						(m_ConfigurationParser.PumpDriverType == Pump4000_DriverTypes.ISaMicroSpecific_DriverType) ||
						(m_ConfigurationParser.PumpDriverType == Pump4000_DriverTypes.UltimateSpecific_DriverType))
				{
					return(true);
				}
				else
				{
					return(false);
				}
			}
		}

		/// <summary>
		/// Builds the controls and the per-type layout only. No configuration is read here, so
		/// Configuration may be set afterwards.
		/// </summary>
		public Pump4000CommonConfig(CfgPumpType pumpType)
		{
			InitializeComponent();
			// Workers are created before anything can start them; FillGeneralTabPage may call
			// RunWorkerAsync.
			InitializeWorkers();

			m_SignalList			= new PropertyRepositoryList();
			m_DebugSignalList		= new PropertyRepositoryList();
			m_ServiceSignalList		= new PropertyRepositoryList();
			m_RelayList				= new PropertyRepositoryList();
			m_InputList				= new PropertyRepositoryList();
			m_ColumnsList           = new PropertyRepositoryList();
			m_FirmwareFileList		= new BindingList<FirmwareFile>();
			m_viscosityList			= new PropertyRepositoryList();

			// Two slots, one per flow unit; a single-unit pump leaves slot 1 null.
			m_PumpDeviceName = new String[2];
			m_HelpManager = new HelpManager();
			m_pumpType = pumpType;
			// The limits controls report errors through this form's provider; the second control
			// gets it only for two-unit pumps.
			flowPressLimitsCtrl1.SetErrorProvider( m_ErrorProvider );
			if ( HasSecondFlowUnit ) 
			{
				flowPressLimitsCtrl2.SetErrorProvider( m_ErrorProvider );
			}

			m_cfgFlowUnitInternalName = new string[ 2 ];
			if ( HasSecondFlowUnit ) 
			{
				// Two-unit pumps use separate device nodes, Pump1 and Pump2, and a multi-line tab
				// strip for the extra limits and solvents tabs.
				m_cfgFlowUnitInternalName[ 0 ] = "Pump1";
				m_cfgFlowUnitInternalName[ 1 ] = "Pump2";
				taCo_ConfigOptions.Multiline = true;
				// Here "not nano" means DGP, whose units are labelled left pump and right pump.
				if ( !IsNanoPump )
				{
					taPa_Limits1.Text = Resources.LimitsLeftPump;
					taPa_Limits2.Text = Resources.LimitsRightPump;
					taPa_Solvents1.Text = Resources.SolventsLeftPump;
					taPa_Solvents2.Text = Resources.SolventsRightPump;
				}
				else
				{
					// For NCS_35, unit 0 is labelled loading pump and unit 1 nano pump, and only
					// the loading pump's limits control may change its flow unit.
					if ( pumpType == CfgPumpType.NCS_35 ) 
					{
						taPa_Solvents1.Text = Resources.SolventsLoadingPump;
						taPa_Solvents2.Text = Resources.SolventsNanoPump;
						taPa_Limits1.Text = Resources.LimitsLoadingPump;
						taPa_Limits2.Text = Resources.LimitsNanoPump;

						flowPressLimitsCtrl1.MayChangeFlowUnit = true;
					}
					else
					{
						taPa_Solvents1.Text = Resources.SolventsNanoPump;
						taPa_Limits1.Text = Resources.LimitsNanoPump;
					}
				}
			}
			else
			{
				// A single unit maps both indexes to Pump. Code that looks up index 1
				// unconditionally, such as instrumentComboCtrlPump2's map in FillPumpTabPage,
				// therefore reads the same device as index 0.
				m_cfgFlowUnitInternalName[ 0 ] = "Pump";
				m_cfgFlowUnitInternalName[ 1 ] = "Pump";
				taCo_ConfigOptions.Multiline = false;
			}

			// Purge port selection is hidden and disabled for nano pumps; FetchPumpTabPage still
			// writes a port when a node and a selection exist.
			coBo_WPSPurgePort1.Visible = !IsNanoPump;
			coBo_WPSPurgePort1.Enabled = !IsNanoPump;
			coBo_WPSPurgePort2.Visible = !IsNanoPump;
			coBo_WPSPurgePort2.Enabled = !IsNanoPump;
			labelWPSPort1.Visible = !IsNanoPump;
			labelWPSPort2.Visible = !IsNanoPump;
		}

		/// <summary>
		/// Called after all Fill methods in ShowConfigurationDialog, so binding grids and setting
		/// cell values during filling do not run name validation. Relays get two CellValidating
		/// handlers, which run in subscription order: name rules first, then relay and pump link
		/// conflicts. The viscosity grid uses its own validator instead of the device name rules.
		/// </summary>
		private void InitializeEvents()
		{
			daGrVi_Signals.CellValidating   += new DataGridViewCellValidatingEventHandler(DataGridView_NameValidating);
			daGrVi_Signals.CellEndEdit      += new DataGridViewCellEventHandler(DataGridView_CellEndEdit);
			daGrVi_Signals.CellFormatting   += new DataGridViewCellFormattingEventHandler(DataGridView_CellFormatting);
            daGrVi_Signals.DataError        += new DataGridViewDataErrorEventHandler(daGrVi_Signals_DataError);

			daGrVi_DebugSignals.CellValidating += new DataGridViewCellValidatingEventHandler(DataGridView_NameValidating);
			daGrVi_DebugSignals.CellEndEdit += new DataGridViewCellEventHandler(DataGridView_CellEndEdit);
			daGrVi_DebugSignals.CellFormatting += new DataGridViewCellFormattingEventHandler(DataGridView_CellFormatting);
            daGrVi_DebugSignals.DataError   += new DataGridViewDataErrorEventHandler(daGrVi_DebugSignals_DataError);

			daGrVi_Relays.CellValidating	+= new DataGridViewCellValidatingEventHandler(DataGridView_NameValidating);
			daGrVi_Relays.CellValidating	+= new DataGridViewCellValidatingEventHandler(daGrVi_Relays_CellValidating);
			daGrVi_Relays.CellEndEdit		+= new DataGridViewCellEventHandler(DataGridView_CellEndEdit);
			daGrVi_Relays.CellFormatting	+= new DataGridViewCellFormattingEventHandler(DataGridView_CellFormatting);

			daGrVi_Inputs.CellValidating    += new DataGridViewCellValidatingEventHandler(DataGridView_NameValidating);
			daGrVi_Inputs.CellEndEdit       += new DataGridViewCellEventHandler(DataGridView_CellEndEdit);
			daGrVi_Inputs.CellFormatting    += new DataGridViewCellFormattingEventHandler(DataGridView_CellFormatting);

			daGrVi_Columns.CellValidating   += new DataGridViewCellValidatingEventHandler(DataGridView_NameValidating);
			daGrVi_Columns.CellEndEdit      += new DataGridViewCellEventHandler(DataGridView_CellEndEdit);
			daGrVi_Columns.CellFormatting   += new DataGridViewCellFormattingEventHandler(DataGridView_CellFormatting);


			daGrView_Viscosities.CellValidating	+= new DataGridViewCellValidatingEventHandler(daGrView_Viscosities_CellValidating);
			daGrView_Viscosities.CellEndEdit	+= new DataGridViewCellEventHandler(DataGridView_CellEndEdit);
            daGrView_Viscosities.DataError      += new DataGridViewDataErrorEventHandler(daGrView_Viscosities_DataError);
		}

		/// <summary>
		/// Cancellation only sets a flag. Each DoWork handler reads it after its single SendReceive
		/// returns, so a cancel never stops a message that is already being exchanged.
		/// </summary>
		private void InitializeWorkers()
		{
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
		/// Runs when the download exchange ends and only writes to trace. By then the dialog has
		/// usually closed: bu_DownloadFirmware_Click closes it right after starting the worker, and
		/// FormClosed then requests cancellation, which leads to the canceled branch.
		/// </summary>
		private void DownloadFirmwareCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if(e.Error != null)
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
		/// Runs on the worker thread with the chosen FirmwareFile as argument and sends
		/// &lt;DownloadFirmware&gt;&lt;Firmware&gt;&lt;Name&gt;…&lt;/Name&gt;&lt;Version&gt;…&lt;/Version&gt;&lt;/Firmware&gt;&lt;/DownloadFirmware&gt;.
		/// An exception thrown here reaches DownloadFirmwareCompleted as e.Error.
		/// </summary>
		private void DownloadFirmware(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker worker = sender as BackgroundWorker;
			string receivedData = null;
			FirmwareFile updateFile = e.Argument as FirmwareFile;

			if(updateFile == null)
			{
				throw new Exception(Resources.FirmwareFileNullReference);
			}

			XmlDocument doc = new XmlDocument();
			XmlNode root = doc.CreateNode(XmlNodeType.Element, "DownloadFirmware", "");
			XmlNode fileElement = doc.CreateNode(XmlNodeType.Element, "Firmware", "");
			XmlNode nameElement = doc.CreateNode(XmlNodeType.Element, "Name", "");
			XmlNode versionElement = doc.CreateNode(XmlNodeType.Element, "Version", "");
			nameElement.InnerText = updateFile.Name;
			versionElement.InnerText = updateFile.Version;
			fileElement.AppendChild(nameElement);
			fileElement.AppendChild(versionElement);
			root.AppendChild(fileElement);
			System.Diagnostics.Trace.Write("Firmware Download Started");
			m_SendReceive.SendReceive(root.OuterXml, out receivedData);

			// Checked only after the reply, so a cancellation marks the result as canceled even
			// though the command has already gone out.
			if(worker.CancellationPending)
			{
				e.Cancel = true;
			}
			e.Result = receivedData;
		}

		/// <summary>
		/// Runs on the UI thread after the list request. The reply must be a FirmwareList element
		/// with Firmware children holding Name and Version, plus a Module element. Any parse or
		/// lookup failure lands in the catch, which replaces the combo content with an error entry.
		/// </summary>
		private void GetFirmwareFileListCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if(e.Error != null)
			{
				// The combo is unbound before Items is changed, because WinForms does not allow
				// editing Items while a DataSource is set.
				coBo_FirmwareFile.DataSource = null;
				coBo_FirmwareFile.Items.Clear();
				coBo_FirmwareFile.Items.Add(Resources.FetchFirmwareFilesError);
				coBo_FirmwareFile.SelectedIndex = 0;
				Trace.WriteLine("Error while getting the firmware list");
			}
			else if (!e.Cancelled)
			{
				try
				{
					// A fresh list is built so a reply never mixes with earlier entries.
					m_FirmwareFileList = new BindingList<FirmwareFile>();
					string receivedData = e.Result as string;
					XmlDocument doc = new XmlDocument();
					doc.LoadXml(receivedData);

					XmlNodeList firmwareNodes = doc.SelectNodes("FirmwareList/Firmware");
					foreach(XmlNode firmwareNode in firmwareNodes)
					{
						XmlNode nameNode = firmwareNode.SelectSingleNode("Name");
						XmlNode versionNode = firmwareNode.SelectSingleNode("Version");
						m_FirmwareFileList.Add(new FirmwareFile(nameNode.InnerText, versionNode.InnerText));
					}

					coBo_FirmwareFile.DataSource = m_FirmwareFileList;
					coBo_FirmwareFile.DisplayMember = "DisplayName";
					// Download is offered only when files exist and the address box is non-empty
					// and still holds the address loaded at start.
					if(m_FirmwareFileList.Count > 0)
					{
						if(teBo_ModuleAddress.Text.Length != 0 && m_ModuleAddress.Equals(teBo_ModuleAddress.Text))
						{
							grBo_Firmware.Enabled = true;
						}
					}
					else
					{
						coBo_FirmwareFile.DataSource = null;
						coBo_FirmwareFile.Items.Clear();
						coBo_FirmwareFile.Items.Add(Resources.NoFirmwareFilesAvailable);
						coBo_FirmwareFile.SelectedIndex = 0;
					}
					// A missing Module node throws here after the list is already bound; the catch
					// then clears the list again and disables the firmware group.
					XmlNode moduleNode = doc.SelectSingleNode("FirmwareList/Module");
					m_CurrentFirmwareVersion = moduleNode.InnerText;
				}
				catch(Exception xmlEx)
				{
					System.Diagnostics.Trace.WriteLine("Error while handling the fetched firmware file list: "+xmlEx.Message);
					coBo_FirmwareFile.DataSource = null;
					m_FirmwareFileList = new BindingList<FirmwareFile>();
					coBo_FirmwareFile.Items.Clear();
					coBo_FirmwareFile.Items.Add(Resources.FirmwareFileListHandlingError);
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
		/// Worker-thread side of the fetch: sends an empty GetFirmwareList element and passes the
		/// raw reply to the completed handler through e.Result.
		/// </summary>
		private void GetFirmwareFileList(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker worker = sender as BackgroundWorker;
			XmlDocument doc = new XmlDocument();
			string receivedData = null;
			XmlNode root = doc.CreateNode(XmlNodeType.Element, "GetFirmwareList", "");
			doc.AppendChild(root);
			m_SendReceive.SendReceive(root.OuterXml, out receivedData);

			if(worker.CancellationPending)
			{
				e.Cancel = true;
			}
			e.Result = receivedData;
		}

		/// <summary>
		/// Writes the General tab back into the nodes that FillGeneralTabPage stored in each
		/// control's Tag, so it must run after that method. A missing Tag node for the unguarded
		/// controls would throw here.
		/// </summary>
		private void FetchGeneralTabPage()
		{
			XmlNode virtualMode = checkBoxVirtualMode.Tag as XmlNode;
			virtualMode.InnerText = checkBoxVirtualMode.Checked.ToString();
			XmlNode connectAddress = teBo_ModuleAddress.Tag as XmlNode;
			if(checkBoxVirtualMode.Checked)
			{
				// Virtual mode stores an empty connection address, discarding what the box shows.
				connectAddress.InnerText = "";
			}
			else
			{
				connectAddress.InnerText = teBo_ModuleAddress.Text;
			}
			XmlNode debugMode = checkBoxDebugMode.Tag as XmlNode;
			// The debug flag is kept only when the driver exchange itself is in debug mode;
			// otherwise it is always stored as false.
			if(m_DebugMode)
			{
				debugMode.InnerText = checkBoxDebugMode.Checked.ToString();
			}
			else
			{
				debugMode.InnerText = "false";
			}
			XmlNode debugFileName = textBoxDebugFile.Tag as XmlNode;
			debugFileName.InnerText = textBoxDebugFile.Text;
			XmlNode additionalDebugInfo = chBo_AdditionalDebugInfo.Tag as XmlNode;
			// The checkbox shows the inverse of the stored value (see FillGeneralTabPage), so it
			// is negated again on save: a checked box stores False.
			additionalDebugInfo.InnerText = (!chBo_AdditionalDebugInfo.Checked).ToString();
			XmlNode deviceType = coBo_DeviceType.Tag as XmlNode;
			// The device type is written only when the Subtype node existed and a name is
			// selected.
			if(deviceType != null && !String.IsNullOrEmpty(coBo_DeviceType.SelectedItem as String))
			{
				deviceType.InnerText = coBo_DeviceType.SelectedItem as String;
			}
			XmlNode currentDegasser = coBo_Degasser.Tag as XmlNode;
			// The index, not the displayed text, selects the stored value: with internal names
			// "A;B" and the second localized entry chosen, "B" is written. The range test keeps an
			// index outside m_degasserTypes from being used.
			if(currentDegasser != null && !String.IsNullOrEmpty(coBo_Degasser.SelectedItem as String) &&
				coBo_Degasser.SelectedIndex >= 0 && coBo_Degasser.SelectedIndex < m_degasserTypes.Length)
			{
				currentDegasser.InnerText = m_degasserTypes[coBo_Degasser.SelectedIndex];
			}
		}

		/// <summary>
		/// Each limits control saves into the limits node it was given; the second one is saved
		/// only for two-unit pumps.
		/// </summary>
		private void FetchLimitsTabPage()
		{
			flowPressLimitsCtrl1.SaveSettings();

			if ( HasSecondFlowUnit ) 
			{
				flowPressLimitsCtrl2.SaveSettings();
			}
		}

		/// <summary>
		/// Likewise, the solvents controls write into the solvents nodes set in
		/// FillSolventsTabPage.
		/// </summary>
		private void FetchSolventsTabPage()
		{
			pumpConfigSolventsCtrl1.SaveSettings();
			if ( HasSecondFlowUnit ) 
			{
				pumpConfigSolventsCtrl2.SaveSettings();
			}
		}

		/// <summary>
		/// Saves the Pump tab's names, instrument maps and purge ports. The Tag nodes of the name
		/// boxes must exist, because their InnerText is written without a null test.
		/// </summary>
		private void FetchPumpTabPage()
		{
			XmlNode mainDeviceName = teBo_MainDeviceName.Tag as XmlNode;
			mainDeviceName.InnerText = teBo_MainDeviceName.Text;

			XmlNode pumpDeviceName1 = teBo_PumpDeviceName1.Tag as XmlNode;
			pumpDeviceName1.InnerText = teBo_PumpDeviceName1.Text;
			if ( HasSecondFlowUnit ) 
			{
				XmlNode pumpDeviceName2 = teBo_PumpDeviceName2.Tag as XmlNode;
				pumpDeviceName2.InnerText = teBo_PumpDeviceName2.Text;
			}
			// The main device's map is the union of both unit maps. For example, unit 0 with map 1
			// and unit 1 with map 2 give MainDevice Instruments "3", Pump1 "1" and Pump2 "2".
			instrumentComboCtrlPump1.SaveSettings();

			long instrumentMap = instrumentComboCtrlPump1.InstrumentMap;
			if ( HasSecondFlowUnit ) 
			{
				instrumentComboCtrlPump2.SaveSettings();
				instrumentMap |= instrumentComboCtrlPump2.InstrumentMap;
			}
			// m_currentInstruments follows the saved selection, so AttachedTo and InstrumentInfo
			// see it.
			m_currentInstruments = instrumentMap;
			
			XmlNode cardInstances = m_ConfigurationParser.GetDeviceParameterNode( "MainDevice", "Instruments" );
			if (cardInstances != null)
				cardInstances.InnerText = m_currentInstruments.ToString();

			XmlNode cardInstances1 = m_ConfigurationParser.GetDeviceParameterNode( m_cfgFlowUnitInternalName[ 0 ], "Instruments" );
			if (cardInstances1 != null)
				cardInstances1.InnerText = instrumentComboCtrlPump1.InstrumentMap.ToString();

			if ( HasSecondFlowUnit ) 
			{
				XmlNode cardInstances2 = m_ConfigurationParser.GetDeviceParameterNode( m_cfgFlowUnitInternalName[ 1 ], "Instruments" );
				if (cardInstances2 != null)
					cardInstances2.InnerText = instrumentComboCtrlPump2.InstrumentMap.ToString();
			}

			// A selected empty PortInstance writes "", because PortGlobalIdentifier is empty
			// unless both the driver and port names are set.
			XmlNode wpsPortNode = coBo_WPSPurgePort1.Tag as XmlNode;
			PortInstance instance1 = coBo_WPSPurgePort1.SelectedItem as PortInstance;
			if(wpsPortNode != null && instance1 != null)
			{
				wpsPortNode.InnerText = instance1.PortGlobalIdentifier;
			}

			if ( HasSecondFlowUnit ) 
			{
				XmlNode wpsPortNode2 = coBo_WPSPurgePort2.Tag as XmlNode;
				PortInstance instance2 = coBo_WPSPurgePort2.SelectedItem as PortInstance;
				if(wpsPortNode2 != null && instance2 != null)
				{
					wpsPortNode2.InnerText = instance2.PortGlobalIdentifier;
				}
			}
		}

		/// <summary>
		/// Only DGP has the eluent tab. The Tag is null when the node was missing; then nothing is
		/// written, and the forced value of the disabled checkbox is not stored.
		/// </summary>
		private void FetchEluentConsumptionTabPage()
		{
			if (m_pumpType == CfgPumpType.DGP)
			{
				if (chBo_ShareEluentBottles.Tag != null)
				{
					XmlNode node = (XmlNode)(chBo_ShareEluentBottles.Tag);
					if (node != null)
					{
						node.InnerText = Convert.ToString(chBo_ShareEluentBottles.Checked);
					}
				}

				if (chBo_ShareWasteBottle.Tag != null)
				{
					XmlNode node = (XmlNode)(chBo_ShareWasteBottle.Tag);
					if (node != null)
					{
						node.InnerText = Convert.ToString(chBo_ShareWasteBottle.Checked);
					}
				}
			}
		}

		/// <summary>
		/// Only NCS_35 has oven controls; each node is written only if FillOvenTabPages found it.
		/// </summary>
		private void FetchOvenTabPage()
		{
			if (m_pumpType == CfgPumpType.NCS_35)
			{
				XmlNode columnOvenNameNode = (XmlNode)teBo_ColumnDeviceName.Tag;
				if (columnOvenNameNode != null)
				{
					columnOvenNameNode.InnerText = teBo_ColumnDeviceName.Text;
				}

				XmlNode columnOvenChannelNode = (XmlNode)checkBox_TemperatureChannel.Tag;
				if (columnOvenChannelNode != null)
				{
					columnOvenChannelNode.InnerText = checkBox_TemperatureChannel.Checked.ToString();
				}

				XmlNode columnOvenChannelNameNode = (XmlNode)teBo_TemperatureChannelName.Tag;
				if (columnOvenChannelNameNode != null)
				{
					columnOvenChannelNameNode.InnerText = teBo_TemperatureChannelName.Text;
				}

				// Enum.GetNames and Enum.GetValues list members in the same order, so the combo
				// index set up in FillOvenTabPages maps straight back to the numeric valve value
				// stored here. A valve combo with no selection (index -1) makes GetValue throw.
				Array values = Enum.GetValues(typeof(Pump4000_SupportedValveTypes));
				XmlNode rightValveNode = (XmlNode)coBo_ValveRight.Tag;
				if (rightValveNode != null)
				{
					int enumValue = (int)values.GetValue(coBo_ValveRight.SelectedIndex);
					rightValveNode.InnerText = Convert.ToString(enumValue);
				}

				XmlNode leftValveNode = (XmlNode)coBo_ValveLeft.Tag;
				if (leftValveNode != null)
				{
					int enumValue = (int)values.GetValue(coBo_ValveLeft.SelectedIndex);
					leftValveNode.InnerText = Convert.ToString(enumValue);
				}
			}
		}

		private void FetchDevicesTabPages()
		{
			// Store Signal Parameters in Config Cache
			ApplyBindingListConfiguration(m_SignalList);
			ApplyBindingListConfiguration(m_DebugSignalList);
			// Outside debug mode, every SERVICE channel node gets Enabled False first.
			// ApplyBindingListConfiguration(m_ServiceSignalList) further down writes the list's
			// value again for each node that list holds, so only service nodes left out of it,
			// such as hidden ones, keep this False.
			if (!m_DebugMode)
			{
				XmlNodeList serviceChannelNodes = m_ConfigurationParser.GetChannelNodeListPattern("SERVICE");
				if (serviceChannelNodes != null)
				{
					foreach (XmlNode node in serviceChannelNodes)
					{
						XmlNode enabledNode = node.SelectSingleNode("Parameter[@name=\"Enabled\"]");
						if(enabledNode != null)
						{
							enabledNode.InnerText = Boolean.FalseString;
						}
					}
				}
			}
			// Pump link checkboxes are written only when enabled and tied to a node. The
			// right-side boxes are disabled for pumps other than DGP, so their nodes are left as
			// they were.
			if(chBo_OASStrokeRight.Enabled && chBo_OASStrokeRight.Tag != null)
			{
				XmlNode oasStrokeSyncNode = (XmlNode)chBo_OASStrokeRight.Tag;
				if(oasStrokeSyncNode != null)
				{
					oasStrokeSyncNode.InnerText = (chBo_OASStrokeRight.CheckState == CheckState.Checked) ? Boolean.TrueString : Boolean.FalseString;
				}
			}
			if(chBo_OASStrokeLeft.Enabled && chBo_OASStrokeLeft.Tag != null)
			{
				XmlNode oasStrokeSyncNode = (XmlNode)chBo_OASStrokeLeft.Tag;
				if(oasStrokeSyncNode != null)
				{
					oasStrokeSyncNode.InnerText = (chBo_OASStrokeLeft.CheckState == CheckState.Checked) ? Boolean.TrueString : Boolean.FalseString;
				}
			}
			if(chBo_CoronaLeft.Enabled && chBo_CoronaLeft.Tag != null) 
			{
				XmlNode coronaNode = (XmlNode)chBo_CoronaLeft.Tag;
				if(coronaNode != null)
				{
					coronaNode.InnerText = (chBo_CoronaLeft.CheckState == CheckState.Checked) ? Boolean.TrueString : Boolean.FalseString;
				}
			}
			if(chBo_CoronaRight.Enabled && chBo_CoronaRight.Tag != null) 
			{
				XmlNode coronaNode = (XmlNode)chBo_CoronaRight.Tag;
				if(coronaNode != null)
				{
					coronaNode.InnerText = (chBo_CoronaRight.CheckState == CheckState.Checked) ? Boolean.TrueString : Boolean.FalseString;
				}
			}
			// The remaining lists are written last. m_ColumnsList is empty for pumps other than
			// NCS_35, so that call writes nothing for them.
			ApplyBindingListConfiguration(m_ServiceSignalList);
			ApplyBindingListConfiguration(m_InputList);
			ApplyBindingListConfiguration(m_RelayList);
			ApplyBindingListConfiguration(m_ColumnsList);
		}

		/// <summary>
		/// Fills the device-related tabs. The eluent, oven, debug signal and viscosity methods also
		/// remove their tab pages when the pump type or data doesn't use them.
		/// </summary>
		private void FillDevicesTabPages()
		{
			FillEluentConsumptionTabPage();
			FillOvenTabPages();
			FillPressureSignalsTabPage();
			FillDebugSignalsTabPage();
			FillRelaysTabPage();
			FillInputsTabPage();
			FillViscosityListTabPage();
		}

		/// <summary>
		/// DGP only. The stored values must parse as Booleans or this throws. A missing node leaves
		/// its box checked and disabled without a Tag, so FetchEluentConsumptionTabPage writes
		/// nothing for it.
		/// </summary>
		private void FillEluentConsumptionTabPage()
		{
			if (m_pumpType == CfgPumpType.DGP)
			{
				XmlNode shareEluentBottlesNode = m_ConfigurationParser.GetDeviceParameterNode("MainDevice", "ShareEluentBottles");
				if (shareEluentBottlesNode != null)
				{
					chBo_ShareEluentBottles.Tag = shareEluentBottlesNode;
					chBo_ShareEluentBottles.Checked = Boolean.Parse(shareEluentBottlesNode.InnerText.ToLower());
				}
				else
				{
					chBo_ShareEluentBottles.Checked = true;
					chBo_ShareEluentBottles.Enabled = false;
				}

				XmlNode shareWasteBottleNode = m_ConfigurationParser.GetDeviceParameterNode("MainDevice", "ShareWasteBottles");
				if (shareWasteBottleNode != null)
				{
					chBo_ShareWasteBottle.Tag = shareWasteBottleNode;
					chBo_ShareWasteBottle.Checked = Boolean.Parse(shareWasteBottleNode.InnerText.ToLower());
				}
				else
				{
					chBo_ShareWasteBottle.Checked = true;
					chBo_ShareWasteBottle.Enabled = false;
				}
			}
			else
			{
				taCo_ConfigOptions.Controls.Remove( taPa_EluentConsumption );
			}
		}

		/// <summary>
		/// NCS_35 only: binds the oven name, the temperature channel and the valve types, and fills
		/// m_ColumnsList from the column nodes.
		/// </summary>
		private void FillOvenTabPages()
		{
			if(m_pumpType == CfgPumpType.NCS_35)
			{
				teBo_ColumnDeviceName.Tag = m_ConfigurationParser.GetDeviceParameterNode("OvenDevice", "Device Name");
				teBo_ColumnDeviceName.Text = m_ConfigurationParser.DeviceParameter("OvenDevice", "Device Name", "ColumnOven");
				teBo_TemperatureChannelName.Tag = m_ConfigurationParser.GetChannelParameterNode("temperature_1", "Name");
				teBo_TemperatureChannelName.Text = m_ConfigurationParser.ChannelName("temperature_1");
				checkBox_TemperatureChannel.Tag = m_ConfigurationParser.GetChannelParameterNode("temperature_1", "Enabled");
				checkBox_TemperatureChannel.Checked = m_ConfigurationParser.ChannelEnabled("temperature_1");

				string[] names = Enum.GetNames(typeof(Pump4000_SupportedValveTypes));
				// Each valve enum name gets a resource key with the prefix Pump4000_ValveType_. A
				// null result leaves both valve combos empty and unselected.
				string[] localizedNameList = LocalizeComboBoxValues(this, "Pump4000_ValveType_", names);
				if (localizedNameList != null)
				{
					coBo_ValveRight.Items.AddRange(localizedNameList);
					coBo_ValveLeft.Items.AddRange(localizedNameList);

					Array values = Enum.GetValues(typeof(Pump4000_SupportedValveTypes));
					int rightValveType = m_ConfigurationParser.IntDeviceParameter("OvenDevice", "ValveR", 0);
					int leftValveType = m_ConfigurationParser.IntDeviceParameter("OvenDevice", "ValveL", 0);
					coBo_ValveRight.Tag = m_ConfigurationParser.GetDeviceParameterNode("OvenDevice", "ValveR");
					coBo_ValveLeft.Tag = m_ConfigurationParser.GetDeviceParameterNode("OvenDevice", "ValveL");

					// Selects the combo entry whose enum value equals the stored number; with no
					// match, that combo stays unselected.
					for(int idx = 0; idx < values.Length; ++idx)
					{
						int enumValue = (int)values.GetValue(idx);
						if(enumValue == rightValveType)
						{
							coBo_ValveRight.SelectedIndex = idx;
						}
						if(enumValue == leftValveType)
						{
							coBo_ValveLeft.SelectedIndex = idx;
						}
					}
				}

				// Column entries reuse the relay grid's header texts; only Name and Enabled are
				// relabelled.
				XmlNodeList columnNodes = m_ConfigurationParser.GetColumnNodeList();
				FillBindingList(columnNodes, m_ColumnsList);
				daGrVi_Columns.DataSource = null;
				daGrVi_Columns.DataSource = m_ColumnsList;
				daGrVi_Columns.Columns["Name"].HeaderText = Resources.RelayColumnName;
				daGrVi_Columns.Columns["Enabled"].HeaderText = Resources.RelayColumnEnabled;
				daGrVi_Columns.Columns["Name"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			}
			else
			{
				// Other pump types lose both the oven and columns tabs, and m_ColumnsList then
				// stays empty.
				taCo_ConfigOptions.Controls.Remove(taPa_Oven);
				taCo_ConfigOptions.Controls.Remove(taPa_Columns);
			}
		}

		/// <summary>
		/// For a saved, non-demo configuration with a USB address and a driver type covered by
		/// IsRSPump, IsSDPump or the NCP-specific type, the module's real configuration is queried
		/// first, so the limits node is clamped before it is bound. This method runs for index 0
		/// and 1, so the query runs in both calls.
		/// </summary>
		private void FillLimitsTabPage( int flowIdx )
		{
			if (!m_ConfigurationParser.IsDefaultConfiguration && !m_ConfigurationParser.IsDemoMode )
			{
				if ((IsRSPump || IsSDPump || (m_ConfigurationParser.PumpDriverType == Pump4000_DriverTypes.NCPSpecific_DriverType)) &&
					(!string.IsNullOrEmpty(m_ConfigurationParser.USBAddress)))
				{
					GetActConfiguration(m_ConfigurationParser.USBAddress, false);
				}
			}
			// Assigning LimitsNode loads the control from it; index 1 binds only for two-unit
			// pumps.
			if ( flowIdx == 0 ) 
			{
				flowPressLimitsCtrl1.LimitsNode = m_ConfigurationParser.GetDeviceLimitsNode( m_cfgFlowUnitInternalName[ flowIdx ] );
			} 
			else if ( ( flowIdx == 1 ) && HasSecondFlowUnit ) 
			{
				flowPressLimitsCtrl2.LimitsNode = m_ConfigurationParser.GetDeviceLimitsNode( m_cfgFlowUnitInternalName[ flowIdx ] );
			} 
			else 
			{
				taCo_ConfigOptions.Controls.Remove( taPa_Solvents2 );
			}
		}

		/// <summary>
		/// Binds each unit's solvents node. When the Subtype node has no coBo_Solvents list, the
		/// maximum solvent count comes from the node's RangeNumber instead.
		/// </summary>
		private void FillSolventsTabPage( int flowIdx )
		{
			if ( flowIdx == 0 ) 
			{
				pumpConfigSolventsCtrl1.SolventsNode = m_ConfigurationParser.GetDeviceSolventsNode( m_cfgFlowUnitInternalName[ flowIdx ] );
				if ( m_deviceTypeSolvents == null ) 
				{
					UpdateMaxNoSolvents( pumpConfigSolventsCtrl1 );
				}
				// NCP_32 keeps a fixed solvent count on its only unit; for NCS_35 the fixed one is
				// unit 1.
				pumpConfigSolventsCtrl1.CanChangeNumberOfSolvents = ( m_pumpType != CfgPumpType.NCP_32 );
			} 
			else if ( ( flowIdx == 1 ) && HasSecondFlowUnit ) 
			{
				pumpConfigSolventsCtrl2.SolventsNode = m_ConfigurationParser.GetDeviceSolventsNode( m_cfgFlowUnitInternalName[ flowIdx ] );
				if ( m_deviceTypeSolvents == null ) 
				{
					UpdateMaxNoSolvents( pumpConfigSolventsCtrl2 );
				}
				pumpConfigSolventsCtrl2.CanChangeNumberOfSolvents = ( m_pumpType != CfgPumpType.NCS_35 );
			}
			else 
			{
				taCo_ConfigOptions.Controls.Remove( taPa_Limits2 );
			}
		}

		/// <summary>
		/// Sets the maximum from the solvents node's RangeNumber, parsed with the invariant
		/// culture. A missing node or a bad number is ignored, and the control keeps its previous
		/// maximum (6 from the designer).
		/// </summary>
		private void UpdateMaxNoSolvents( ConfigHelpers.PumpConfigSolventsCtrl ctrl )
		{
		        try 
			{
				if ( ( ctrl != null ) && ( ctrl.SolventsNode != null ) ) 
				{	
					int ranges = int.Parse( ctrl.SolventsNode.SelectSingleNode( "RangeNumber" ).InnerText, CultureInfo.InvariantCulture );
					ctrl.MaxNumberOfSolvents = ranges;
				}
			}
			catch { }
		}

		/// <summary>
		/// Pressure channels are those listed under the pump type's name, m_pumpType.ToString().
		/// PROFLOW channels are appended to the same list without clearing it and without Monitor
		/// or Unit properties.
		/// </summary>
		private void FillPressureSignalsTabPage()
		{
			XmlNodeList pressureChannelNodes = m_ConfigurationParser.GetChannelNodeList(m_pumpType.ToString());
			XmlNodeList proFlowChannelNodes = m_ConfigurationParser.GetChannelNodeList("PROFLOW");

			FillBindingList(pressureChannelNodes, m_SignalList);
			if ((proFlowChannelNodes != null) && (proFlowChannelNodes.Count > 0))
			{
				FillBindingList(proFlowChannelNodes, m_SignalList, true, false);
			}
			daGrVi_Signals.DataSource = null;
			daGrVi_Signals.DataSource = m_SignalList;

			// These lookups need columns named Name, Enabled, Type and Factor to exist after
			// binding.
			daGrVi_Signals.Columns["Name"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			daGrVi_Signals.Columns["Name"].HeaderText = Resources.SignalColumnName;
			daGrVi_Signals.Columns["Enabled"].HeaderText = Resources.SignalColumnEnabled;
			daGrVi_Signals.Columns["Type"].HeaderText = Resources.SignalColumnType;
			daGrVi_Signals.Columns["Factor"].HeaderText = Resources.SignalColumnFactor;
		}

		/// <summary>
		/// DEBUG channels feed the debug grid; SERVICE channels feed only m_ServiceSignalList,
		/// which has no grid of its own.
		/// </summary>
		private void FillDebugSignalsTabPage()
		{
			XmlNodeList debugChannelNodes = m_ConfigurationParser.GetChannelNodeList("DEBUG");

			FillBindingList(debugChannelNodes, m_DebugSignalList);
			daGrVi_DebugSignals.DataSource = null;
			daGrVi_DebugSignals.DataSource = m_DebugSignalList;

			XmlNodeList serviceChannelNodes = m_ConfigurationParser.GetChannelNodeListPattern("SERVICE");
			FillBindingList(serviceChannelNodes, m_ServiceSignalList);

			// Without debug rows the tab is removed and its columns are not relabelled.
			if(m_DebugSignalList.Count > 0)
			{
				daGrVi_DebugSignals.Columns["Name"].HeaderText = Resources.SignalColumnName;
				daGrVi_DebugSignals.Columns["Monitor"].HeaderText = Resources.SignalColumnParameter;
				daGrVi_DebugSignals.Columns["Enabled"].HeaderText = Resources.SignalColumnEnabled;
				daGrVi_DebugSignals.Columns["Type"].HeaderText = Resources.SignalColumnType;
				daGrVi_DebugSignals.Columns["Factor"].HeaderText = Resources.SignalColumnFactor;
				daGrVi_DebugSignals.Columns["Unit"].HeaderText = Resources.SignalColumnUnit;
			}
			else
			{
				taCo_ConfigOptions.Controls.Remove(taPa_DebugSignals);
			}

			// The single service checkbox reflects the first service entry's Enabled value and is
			// disabled when there are no service entries.
			chBo_ServiceChannels.Enabled = m_ServiceSignalList.Count > 0;              
			if(m_ServiceSignalList.Count > 0)
			{
				PropertyData firstProperty = m_ServiceSignalList[0].FindProperty("Enabled");
				chBo_ServiceChannels.Checked = Convert.ToBoolean(firstProperty.Value);
			}
			else
			{
				chBo_ServiceChannels.Checked = false;
			}
		}

		/// <summary>
		/// Binds the relays and sets up the pump link checkboxes. The OAS and Corona parameters sit
		/// on Pump1 for DGP and on Pump for other types. Without an OASStrokeSync node, the whole
		/// link group is hidden and the relay grid is moved and enlarged to take its place.
		/// </summary>
		private void FillRelaysTabPage()
		{
			XmlNodeList relayNodes = m_ConfigurationParser.GetRelayNodeList();

			FillBindingList(relayNodes, m_RelayList);
			daGrVi_Relays.DataSource = null;
			daGrVi_Relays.DataSource = m_RelayList;

			daGrVi_Relays.Columns[daGrVi_Relays.Columns.Count - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			daGrVi_Relays.Columns["Name"].HeaderText = Resources.RelayColumnName;
			daGrVi_Relays.Columns["Enabled"].HeaderText = Resources.RelayColumnEnabled;

			XmlNode oasStrokeSync = m_ConfigurationParser.GetDeviceParameterNode( ( m_pumpType != CfgPumpType.DGP ) ? "Pump" : "Pump1", "OASStrokeSync" );
			XmlNode coronaSync = m_ConfigurationParser.GetDeviceParameterNode( ( m_pumpType != CfgPumpType.DGP ) ? "Pump" : "Pump1", "CoronaStopFlow" );
			if(oasStrokeSync == null)
			{
				grBo_OAS3000PumpLink.Enabled = false;
				grBo_OAS3000PumpLink.Visible = false;
				chBo_OASStrokeLeft.Enabled = false;
				chBo_OASStrokeRight.Enabled = false;
				chBo_OASStrokeLeft.Visible = false;
				chBo_OASStrokeRight.Visible = false;
				labelLeftPumpLink.Visible = false;
				labelRightPumpLink.Visible = false;
				chBo_CoronaLeft.Enabled = false;
				chBo_CoronaLeft.Visible = false;
				labelEmergencyShutdownLeft.Visible = false;
				chBo_CoronaRight.Enabled = false;
				chBo_CoronaRight.Visible = false;
				labelEmergencyShutdownRight.Visible = false;
				daGrVi_Relays.Location = new Point(13, 9);
				daGrVi_Relays.Size = new Size(400, 250);
			}
			else
			{
				grBo_OAS3000PumpLink.Enabled = true;
				grBo_OAS3000PumpLink.Visible = true;
				chBo_OASStrokeLeft.Enabled = true;
				// Right-side link boxes exist only for DGP, and for DGP the left box's label text
				// is replaced.
				chBo_OASStrokeRight.Enabled = ( m_pumpType == CfgPumpType.DGP );
				if ( m_pumpType == CfgPumpType.DGP ) 
				{
					labelLeftPumpLink.Text = Resources.LeftPumpLink;
				}
				chBo_OASStrokeLeft.Visible = true;
				chBo_OASStrokeRight.Visible = ( m_pumpType == CfgPumpType.DGP );
				chBo_OASStrokeLeft.Tag = oasStrokeSync;
				chBo_OASStrokeLeft.Checked = m_ConfigurationParser.SyncWithOASSampler( ( m_pumpType != CfgPumpType.DGP ) ? "Pump" : "Pump1" );
				// These Validating handlers are attached here rather than in InitializeEvents; the
				// method runs once per dialog, so each is attached once.
				chBo_OASStrokeLeft.Validating += new CancelEventHandler( OASStrokeSettingsValidating );
				labelLeftPumpLink.Visible = true;
				labelRightPumpLink.Visible = ( m_pumpType == CfgPumpType.DGP );
				chBo_CoronaLeft.Enabled = true;
				chBo_CoronaLeft.Visible = true;
				chBo_CoronaLeft.Tag = coronaSync;
				chBo_CoronaLeft.Checked = m_ConfigurationParser.CoronaSupportEnabled( ( m_pumpType != CfgPumpType.DGP ) ? "Pump" : "Pump1" );
				chBo_CoronaLeft.Validating += new CancelEventHandler( chBo_CoronaSupport_Validating );
				chBo_CoronaRight.Enabled = ( m_pumpType == CfgPumpType.DGP );
				chBo_CoronaRight.Visible = ( m_pumpType == CfgPumpType.DGP );
				labelEmergencyShutdownRight.Visible = ( m_pumpType == CfgPumpType.DGP );
				if ( m_pumpType == CfgPumpType.DGP ) 
				{
					XmlNode oasStrokeSyncRight = m_ConfigurationParser.GetDeviceParameterNode( "Pump2", "OASStrokeSync" );
					chBo_OASStrokeRight.Tag = oasStrokeSyncRight;
					chBo_OASStrokeRight.Checked = m_ConfigurationParser.SyncWithOASSampler( "Pump2" );
					chBo_OASStrokeRight.Validating += new CancelEventHandler( OASStrokeSettingsValidating );
					XmlNode coronaSyncRight = m_ConfigurationParser.GetDeviceParameterNode( "Pump2", "CoronaStopFlow" );
					chBo_CoronaRight.Tag = coronaSyncRight;
					chBo_CoronaRight.Checked = m_ConfigurationParser.CoronaSupportEnabled( "Pump2" );
					chBo_CoronaRight.Validating += new CancelEventHandler( chBo_CoronaSupport_Validating );
				}
			}
		}

		/// <summary>
		/// Inputs bind like relays; the last grid column fills the remaining width.
		/// </summary>
		private void FillInputsTabPage()
		{
			XmlNodeList inputNodes = m_ConfigurationParser.GetInputNodeList();

			FillBindingList(inputNodes, m_InputList);
			daGrVi_Inputs.DataSource = null;
			daGrVi_Inputs.DataSource = m_InputList;

			daGrVi_Inputs.Columns[daGrVi_Inputs.Columns.Count - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			daGrVi_Inputs.Columns["Name"].HeaderText = Resources.InputColumnName;
			daGrVi_Inputs.Columns["Enabled"].HeaderText = Resources.InputColumnEnabled;
		}

		/// <summary>
		/// Loads the General tab. BrowseForHardware, DownloadFirmware, the Address communication
		/// parameter, Demo Mode, Debug Mode, Debug File and Additional Debug Info must all exist,
		/// and the parsed ones must hold valid Boolean text, or this method throws.
		/// </summary>
		private void FillGeneralTabPage()
		{
			XmlNode enableControlByHost = m_ConfigurationParser.GetDriverParameterNode("BrowseForHardware");
			m_BrowseForHardware = Boolean.Parse(enableControlByHost.InnerText);
			grBo_Connection.Tag = enableControlByHost;
			grBo_Connection.Enabled = m_BrowseForHardware;

			XmlNode firmwareUpdate = m_ConfigurationParser.GetDriverParameterNode("DownloadFirmware");
			m_DownloadFirmware = Boolean.Parse(firmwareUpdate.InnerText);
			grBo_Firmware.Tag = firmwareUpdate;
			// The firmware group stays disabled until GetFirmwareFileListCompleted finds files for
			// the current address.
			grBo_Firmware.Enabled = false;

			XmlNode connectAddress = m_ConfigurationParser.GetCommunicationParameterNode("Address");
			m_ModuleAddress = connectAddress.InnerText;
			teBo_ModuleAddress.Tag = connectAddress;
			teBo_ModuleAddress.Text = m_ModuleAddress;

			coBo_DeviceType.Items.Clear();
			XmlNode deviceType = m_ConfigurationParser.GetDeviceParameterNode( "MainDevice", "Subtype");
			if(deviceType != null)
			{
				XmlAttribute deviceTypeItems = deviceType.Attributes.GetNamedItem("coBo_Names") as XmlAttribute;
				if(deviceTypeItems != null)
				{
					// coBo_Names is split on ';', so "A;B;C" yields three items; coBo_Solvents is
					// split the same way and indexed in parallel.
					m_deviceTypeNames = deviceTypeItems.Value.Split(new char[]{';'});
					coBo_DeviceType.Items.AddRange(m_deviceTypeNames);
				}
				XmlNode deviceTypeSolvents = deviceType.Attributes.GetNamedItem("coBo_Solvents");
				if(deviceTypeSolvents != null)
				{
					XmlAttribute deviceTypeSolventItems = deviceTypeSolvents as XmlAttribute;
					m_deviceTypeSolvents = deviceTypeSolventItems.Value.Split(new char[]{';'});
				}
				string selectedDeviceType = deviceType.InnerText;
				// Setting SelectedItem raises SelectedIndexChanged, so
				// coBo_DeviceType_SelectedIndexChanged already runs here, before
				// m_CurrentDeviceTypeIndex is recorded below. A stored name that is not in the
				// list leaves no selection.
				coBo_DeviceType.SelectedItem = selectedDeviceType;
			}
			coBo_DeviceType.Tag = deviceType;
			// The device type is editable only with a selection and at least two choices, and
			// hidden entirely without a selection.
			coBo_DeviceType.Enabled = coBo_DeviceType.SelectedItem != null && coBo_DeviceType.Items.Count > 1;
			coBo_DeviceType.Visible = (coBo_DeviceType.SelectedItem != null); 
			grBo_DeviceType.Visible = (coBo_DeviceType.SelectedItem != null); 
			m_CurrentDeviceTypeIndex = coBo_DeviceType.SelectedIndex;

			coBo_Degasser.Items.Clear();
			XmlNode degasserType = m_ConfigurationParser.GetDeviceParameterNode( "MainDevice", "Degasser");
			if(degasserType != null)
			{
				XmlAttribute degasserTypeItems = degasserType.Attributes.GetNamedItem("coBo_Names") as XmlAttribute;
				if(degasserTypeItems != null)
				{
					m_degasserTypes = degasserTypeItems.Value.Split(new char[]{';'});
					string[] localizedNameList = LocalizeComboBoxValues(this, "CoBo_Degasser_", m_degasserTypes);
					coBo_Degasser.Items.AddRange(localizedNameList);					
				}
				// Array.IndexOf gives -1 for an unknown stored name, which leaves the degasser
				// combo without a selection.
				int selectedDegasserType = Array.IndexOf(m_degasserTypes, degasserType.InnerText);
				coBo_Degasser.SelectedIndex = selectedDegasserType;
			}
			else
			{
				coBo_Degasser.Enabled = false;
			}
			coBo_Degasser.Tag = degasserType;
			// This line settles the enabled state for both branches above.
			coBo_Degasser.Enabled = coBo_Degasser.SelectedItem != null && coBo_Degasser.Items != null && coBo_Degasser.Items.Count > 1;
			grBo_Pump2.Enabled = coBo_Degasser.Enabled;

			XmlNode virtualMode = m_ConfigurationParser.GetDriverParameterNode("Demo Mode");
			// Virtual mode disables address editing and browsing.
			bool isVirtual = Boolean.Parse(virtualMode.InnerText.ToLower());
			checkBoxVirtualMode.Tag = virtualMode;
			checkBoxVirtualMode.Checked = isVirtual;
			teBo_ModuleAddress.Enabled = !isVirtual;
			bu_BrowseHardware.Enabled = !isVirtual;
			grBo_Firmware.Enabled = false;

			// An empty address outside virtual mode makes bu_OK_Click ask before saving.
			if (!isVirtual)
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
			else
			{
				m_DialogState = DialogState.DialogOk;
			}

			XmlNode debugMode = m_ConfigurationParser.GetDriverParameterNode("Debug Mode");
			checkBoxDebugMode.Tag = debugMode;
			checkBoxDebugMode.Checked = Boolean.Parse(debugMode.InnerText.ToLower());

			XmlNode debugFileName = m_ConfigurationParser.GetDriverParameterNode("Debug File");
			textBoxDebugFile.Tag = debugFileName;
			textBoxDebugFile.Text = debugFileName.InnerText;

			XmlNode additionalDebugInfo = m_ConfigurationParser.GetDriverParameterNode("Additional Debug Info");
			chBo_AdditionalDebugInfo.Tag = additionalDebugInfo;
			// The checkbox shows the inverse of the stored flag; FetchGeneralTabPage negates it
			// back.
			chBo_AdditionalDebugInfo.Checked = !Boolean.Parse(additionalDebugInfo.InnerText.ToLower());

			// The firmware list is fetched in the background only when downloads are allowed and a
			// real module is used; a placeholder entry shows until the reply arrives.
			if(m_DownloadFirmware && !checkBoxVirtualMode.Checked)
			{
				coBo_FirmwareFile.Items.Add( Resources.FetchFileListWait );
				coBo_FirmwareFile.SelectedIndex = 0;
				m_FetchFirmwareWorker.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Fills the Pump tab: purge ports, device names, the layout for one or two units, and the
		/// instrument maps.
		/// </summary>
		private void FillPumpTabPage()
		{
			// One shared empty entry heads both port combos and stays selected when no listed port
			// matches; its ToString shows <None>.
			PortInstance emptyPort = new PortInstance();
			coBo_WPSPurgePort1.Items.Add(emptyPort);
			coBo_WPSPurgePort1.SelectedItem = emptyPort;

			coBo_WPSPurgePort2.Items.Add(emptyPort);
			coBo_WPSPurgePort2.SelectedItem = emptyPort;

			// Stored ports have the form driver\port. A missing node gives an empty PortInstance,
			// which matches nothing.
			XmlNode wpsPortNode = m_ConfigurationParser.GetPurgePortNode( m_cfgFlowUnitInternalName[ 0 ] );
			PortInstance currentPort1 = new PortInstance(wpsPortNode != null ? wpsPortNode.InnerText : "");
			coBo_WPSPurgePort1.Tag = wpsPortNode;
			PortInstance currentPort2 = emptyPort;
			if ( HasSecondFlowUnit ) 
			{
				XmlNode wpsPortNode2 = m_ConfigurationParser.GetPurgePortNode( m_cfgFlowUnitInternalName[ 1 ] );
				currentPort2 = new PortInstance(wpsPortNode2 != null ? wpsPortNode2.InnerText : "");
				coBo_WPSPurgePort2.Tag = wpsPortNode2;
			}

			// Each PortNames/Driver element becomes one entry in both combos; PortInstance reads
			// the driver's name attribute and its Port child's name attribute.
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(m_purgePortNamesXML);
			foreach(XmlNode portDriverNode in doc.SelectNodes("PortNames/Driver"))
			{
				PortInstance instance = new PortInstance(portDriverNode);
				coBo_WPSPurgePort1.Items.Add(instance);
				if(instance.Matches(currentPort1))
				{
					coBo_WPSPurgePort1.SelectedItem = instance;
				}
				coBo_WPSPurgePort2.Items.Add(instance);
				if(instance.Matches(currentPort2))
				{
					coBo_WPSPurgePort2.SelectedItem = instance;
				}
			}

			// The name nodes must exist; their text seeds both the boxes and the cached names used
			// for duplicate checks.
			XmlNode mainDeviceName = m_ConfigurationParser.GetDeviceParameterNode("MainDevice", "Device Name");
			teBo_MainDeviceName.Tag = mainDeviceName;
			teBo_MainDeviceName.Text = mainDeviceName.InnerText;
			m_MainDeviceName = mainDeviceName.InnerText;
			
			XmlNode pumpDeviceName1 = m_ConfigurationParser.GetDeviceParameterNode( m_cfgFlowUnitInternalName[ 0 ], "Device Name");
			teBo_PumpDeviceName1.Tag = pumpDeviceName1;
			teBo_PumpDeviceName1.Text = pumpDeviceName1.InnerText;
			m_PumpDeviceName[0] = pumpDeviceName1.InnerText;
			if ( HasSecondFlowUnit ) 
			{
				XmlNode pumpDeviceName2 = m_ConfigurationParser.GetDeviceParameterNode( m_cfgFlowUnitInternalName[ 1 ], "Device Name");
				teBo_PumpDeviceName2.Tag = pumpDeviceName2;
				teBo_PumpDeviceName2.Text = pumpDeviceName2.InnerText;
				m_PumpDeviceName[1] = pumpDeviceName2.InnerText;

				// Nano two-unit layout: wider name boxes and loading-pump and nano-pump titles.
				if ( IsNanoPump ) 
				{
					teBo_PumpDeviceName1.Width = 200;
					teBo_PumpDeviceName1.Left = 160;
					labelPumpName1.Left = 155;
					teBo_PumpDeviceName2.Width = 200;
					teBo_PumpDeviceName2.Left = 160;
					labelPumpName2.Left = 155;

					grBo_Pump1.Text = Resources.LoadingPump;
					grBo_Pump2.Text = Resources.NanoCapPump;
					taPa_Pump.Text = Resources.PumpPage;

					labelTimebase2.Visible = false;
				} 
				else 
				{
					grBo_Pump1.Text = Resources.PumpNameLeft_Label;
					grBo_Pump2.Text = Resources.PumpNameRight_Label;
				}
			} 
			else 
			{
				// Single-unit layout: the second name box and group are hidden.
				teBo_PumpDeviceName1.Width = 200;
				teBo_PumpDeviceName1.Left = 160;
				labelPumpName1.Left = 155;
				teBo_PumpDeviceName2.Visible = false;
				labelPumpName2.Visible = false;
				grBo_Pump2.Visible = false;

				grBo_Pump1.Text = Resources.PumpName_Label;
			}

			List<ConfigHelpers.InstrumentInfo> allInstances = new List<ConfigHelpers.InstrumentInfo>();
			// Offers the 16 instrument IDs formed from single bits, 1 << 0 through 1 << 15, that
			// have a name; for i = 3 the ID is 8.
			for ( int i = 0; i < 16; i++ ) 
			{
				if ( !string.IsNullOrEmpty( m_instrumentInfo.GetInstrumentName( (InstrumentID)( 1 << i ) ) ) ) 
				{
					allInstances.Add( new ConfigHelpers.InstrumentInfo( (long)( 1 << i ), m_instrumentInfo.GetInstrumentName( (InstrumentID)( 1 << i ) ) ) );
				}
			}
		
			instrumentComboCtrlPump1.SetInstruments( allInstances );
			instrumentComboCtrlPump2.SetInstruments( allInstances );

			instrumentComboCtrlPump1.InstrumentMap = m_ConfigurationParser.GetDeviceInstrumentMap( m_cfgFlowUnitInternalName[ 0 ] );
			// For single-unit pumps, index 1 is also Pump, so both combos load the same map,
			// though neither is shown.
			instrumentComboCtrlPump2.InstrumentMap = m_ConfigurationParser.GetDeviceInstrumentMap( m_cfgFlowUnitInternalName[ 1 ] );
			// The instrument combos are shown and enabled only when there are two units and the
			// pump is not nano, that is, only for DGP.
			instrumentComboCtrlPump1.Visible = ( HasSecondFlowUnit && !IsNanoPump );
			instrumentComboCtrlPump2.Visible = ( HasSecondFlowUnit && !IsNanoPump );
			instrumentComboCtrlPump1.Enabled = ( HasSecondFlowUnit && !IsNanoPump );
			instrumentComboCtrlPump2.Enabled = ( HasSecondFlowUnit && !IsNanoPump );
			labelTimebase1.Visible = ( HasSecondFlowUnit && !IsNanoPump );
			// These handlers accept a change only if overlapping maps don't leave both units with
			// the same name.
			instrumentComboCtrlPump1.InstrumentMapChanged += new ConfigHelpers.SelectedInstrumentMapValidating( instrumentComboCtrlPump1_InstrumentMapChanged );
			instrumentComboCtrlPump2.InstrumentMapChanged += new ConfigHelpers.SelectedInstrumentMapValidating( instrumentComboCtrlPump2_InstrumentMapChanged );
		}

		/// <summary>
		/// Writes every property value back to the XmlNode kept in UserData, formatted with the
		/// invariant culture, so a Factor of 1.5 is stored as "1.5" in any locale and Booleans
		/// become "True" or "False".
		/// </summary>
		private void ApplyBindingListConfiguration(BindingList<PropertyRepository> bindingList)
		{
			foreach(PropertyRepository propRepo in bindingList)
			{
				foreach(PropertyData propData in propRepo.Properties)
				{
					(propData.UserData as XmlNode).InnerText = String.Format(CultureInfo.InvariantCulture, "{0}", propData.Value);
				}
			}
		}

		/// <summary>
		/// Default form: clears the list first and includes Monitor and Unit.
		/// </summary>
		private void FillBindingList(XmlNodeList bindingElements, BindingList<PropertyRepository> bindingList)
		{
			FillBindingList( bindingElements, bindingList, false, true );
		}

		/// <summary>
		/// Turns channel-like nodes into grid rows. Each node's Parameter children supply Enabled
		/// and Name, both required, plus optional Type, Monitor, Unit and Factor. hideDebugElements
		/// leaves out Monitor and Unit, and clearBindingList false appends to the existing rows.
		/// </summary>
		private void FillBindingList(XmlNodeList bindingElements, BindingList<PropertyRepository> bindingList, bool hideDebugElements, bool clearBindingList)
		{
			bool hiddenBindingElement = false;
			if(clearBindingList)
			{
				bindingList.Clear();
			}
			foreach(XmlNode node in bindingElements)
			{
				// A hidden attribute, if present and non-empty, must read true or false; an empty
				// one counts as not hidden.
				XmlAttribute hidden = node.Attributes["hidden"];
				if(hidden != null && hidden.Value.Length > 0)
				{
					hiddenBindingElement = Boolean.Parse(hidden.Value);
				}
				else
				{
					hiddenBindingElement = false;
				}
				// Equivalent to "debug mode or not hidden": hidden nodes appear only in debug mode
				// and are otherwise neither shown nor written back.
				if((!m_DebugMode && !hiddenBindingElement) || m_DebugMode)
				{
					PropertyRepository properties = new PropertyRepository();

					XmlNode enabled = node.SelectSingleNode("Parameter[@name=\"Enabled\"]");
					properties.Properties.Add(BuildPropertyData("Enabled", enabled, Type.GetType("System.Boolean"), Boolean.Parse(enabled.InnerText)));

					XmlNode type = node.SelectSingleNode("Parameter[@name=\"Type\"]");
					if (type != null)
					{
						properties.Properties.Add(BuildPropertyData("Type", type, Type.GetType("System.String"), type.InnerText));
					}

					XmlNode name = node.SelectSingleNode("Parameter[@name=\"Name\"]");
					properties.Properties.Add(BuildPropertyData("Name", name, Type.GetType("System.String"), name.InnerText));

					if(!hideDebugElements)
					{
						XmlNode monitor = node.SelectSingleNode("Parameter[@name=\"Monitor\"]");
						if (monitor != null)
						{
							properties.Properties.Add(BuildPropertyData("Monitor", monitor, Type.GetType("System.String"), monitor.InnerText));
						}

						XmlNode unit = node.SelectSingleNode("Parameter[@name=\"Unit\"]");
						if (unit != null)
						{
							properties.Properties.Add(BuildPropertyData("Unit", unit, Type.GetType("System.String"), unit.InnerText));
						}
					}

					XmlNode factor = node.SelectSingleNode("Parameter[@name=\"Factor\"]");
					if (factor != null)
					{
						// Factor is parsed with the invariant number format, so "0.5" is read as
						// one half in every locale.
						properties.Properties.Add(BuildPropertyData("Factor", factor, Type.GetType("System.Double"), Double.Parse(factor.InnerText, CultureInfo.InvariantCulture.NumberFormat)));
					}

					bindingList.Add(properties);
				}
			}
		}
	
		/// <summary>
		/// Reads display metadata from attributes of the parameter node: readonly (a Boolean),
		/// description, and digits, which becomes a numeric format such as "n2" for digits="2". The
		/// node itself is passed along so the value can later be written back to it.
		/// </summary>
		private PropertyData BuildPropertyData(string colName, XmlNode propertyNode, Type propertyType, Object propertyValue)
		{

			string description = string.Empty;
			bool ro = false;
			string formatStr = String.Empty;
			string columnName = colName;

			XmlAttribute readOnly = propertyNode.Attributes["readonly"];
			if (readOnly != null && readOnly.Value.Length > 0)
			{
				ro = Boolean.Parse(readOnly.Value);
			}

			XmlAttribute desc = propertyNode.Attributes["description"];
			if (desc != null && desc.Value.Length > 0)
			{
				description = desc.Value;
			}

			XmlAttribute digits = propertyNode.Attributes["digits"];
			if (digits != null && digits.Value.Length > 0)
			{
				formatStr = "n" + digits.Value;
			}

			return new PropertyData(columnName, propertyType, description, propertyValue, ro, propertyNode, formatStr);
		}

		/// <summary>
		/// Checks the name against every unit side.
		/// </summary>
		private bool CheckDuplicateDeviceNames(string deviceName, out string errorString, bool checkServiceChannels)
		{
			return ( CheckDuplicateDeviceNames( deviceName, out errorString, IsAttachedTo.All, checkServiceChannels ) );
		}

		/// <summary>
		/// Returns false with a resource message at the first clash between deviceName and another
		/// name in use. Main, oven and temperature channel names are always checked. Unit names are
		/// filtered by side when the two units have disjoint instrument maps, and pressure signals
		/// by side for any two-unit pump when a side is given. Signal, debug, relay, input and
		/// column rows count only when enabled, and service rows only when checkServiceChannels is
		/// true.
		/// </summary>
		private bool CheckDuplicateDeviceNames(string deviceName, out string errorString, IsAttachedTo attachedTo, bool checkServiceChannels)
		{
			errorString = String.Empty;

			// bright is true when the two units serve disjoint instrument sets; a name may then
			// repeat on different sides, so side filtering applies.
			bool bright = ( HasSecondFlowUnit && ( ( instrumentComboCtrlPump1.CurrentInstrumentMap & instrumentComboCtrlPump2.CurrentInstrumentMap ) == 0 ) );

			//Check Main Device
			if(m_MainDeviceName.Equals(deviceName))
			{
				errorString = Resources.MainDeviceNameExists;
				return false;
			}

			if(m_ovenDeviceName.Equals(deviceName))
			{
				errorString = Resources.OvenDeviceNameExists;
				return false;
			}

			if(m_ovenTempChannelName.Equals(deviceName))
			{
				errorString = Resources.OvenChannelDeviceNameExists;
				return false;
			}

			// Unit 0's name is checked unless bright is true and the side passed is nonzero.
			if ( !bright || ( attachedTo == 0 ) ) 
			{
				//Check Pump Devices
				if(m_PumpDeviceName[0].Equals(deviceName))
				{
					errorString = (!HasSecondFlowUnit) ? Resources.PumpDeviceNameExistsSinglePump : Resources.PumpDeviceNameExistsDGP;
					return false;
				}
			}
			// Unit 1's name is checked unless bright is true and the side is something other than
			// Right; it is null or empty for single-unit pumps and then skipped.
			if ( !bright || ( attachedTo == IsAttachedTo.Right ) ) 
			{
				if(( !String.IsNullOrEmpty( m_PumpDeviceName[ 1 ] ) ) && ( m_PumpDeviceName[ 1 ].Equals( deviceName ) ) )
				{
					errorString = Resources.PumpDeviceNameExistsSinglePump;
					return false;
				}
			}

			int channelIndex = 0;

			//Check Pressure Signal Devices
			foreach(PropertyRepository sPropRepo in m_SignalList)
			{
				// For two-unit pumps, the row's side comes from the table for the pump type, by
				// row position. For example, with DGP row 1 is Right, so checking a Left name
				// skips it.
				IsAttachedTo currentSCAttachedTo = attachedTo;
				if ( HasSecondFlowUnit ) 
				{
					if ( m_pumpType != CfgPumpType.NCS_35 ) 
					{
						currentSCAttachedTo = c_pressureChannelTB_DGP[ channelIndex ];
					} 
					else 
					{
						currentSCAttachedTo = c_pressureChannelTB_NCS35[ channelIndex ];
					}
				}
				// Single-unit pumps and an All request check every row; otherwise only rows on the
				// requested side are checked.
				if(!HasSecondFlowUnit || ( attachedTo == IsAttachedTo.All ) || ( attachedTo == currentSCAttachedTo ) )
				{
					PropertyData propDataName = sPropRepo.FindProperty("Name");
					PropertyData propDataEnabled = sPropRepo.FindProperty("Enabled");
					if(Convert.ToBoolean(propDataEnabled.Value) && (deviceName.Equals(propDataName.Value.ToString())))
					{
						errorString = Resources.SignalDeviceNameExists;
						return false;
					}
				}
				channelIndex++;
			}

			//Check Debug Signal Devices
			foreach(PropertyRepository dPropRepo in m_DebugSignalList)
			{
				PropertyData propDataName = dPropRepo.FindProperty("Name");
				PropertyData propDataEnabled = dPropRepo.FindProperty("Enabled");
				if(Convert.ToBoolean(propDataEnabled.Value) && (deviceName.Equals(propDataName.Value.ToString())))
				{
					errorString = Resources.SignalDeviceNameExists;
					return false;
				}
			}

			//Check Service Channels
			if(checkServiceChannels && (m_ServiceSignalList != null) && (m_ServiceSignalList.Count > 0))
			{
				foreach(PropertyRepository dPropRepo in m_ServiceSignalList)
				{
					PropertyData propDataName = dPropRepo.FindProperty("Name");
					PropertyData propDataEnabled = dPropRepo.FindProperty("Enabled");
					if(Convert.ToBoolean(propDataEnabled.Value) && (deviceName.Equals(propDataName.Value.ToString())))
					{
						errorString = Resources.SignalDeviceNameExists;
						return false;
					}
				}
			}

			//Check Relays
			foreach(PropertyRepository rPropRepo in m_RelayList)
			{
				PropertyData propDataName = rPropRepo.FindProperty("Name");
				PropertyData propDataEnabled = rPropRepo.FindProperty("Enabled");
				if(Convert.ToBoolean(propDataEnabled.Value) && (deviceName.Equals(propDataName.Value.ToString())))
				{
					errorString = Resources.RelayDeviceNameExists;
					return false;
				}
			}

			//Check Inputs
			foreach(PropertyRepository iPropRepo in m_InputList)
			{
				PropertyData propDataName = iPropRepo.FindProperty("Name");
				PropertyData propDataEnabled = iPropRepo.FindProperty("Enabled");
				if(Convert.ToBoolean(propDataEnabled.Value) && (deviceName.Equals(propDataName.Value.ToString())))
				{
					errorString = Resources.InputDeviceNameExists;
					return false;
				}
			}

			//Check Columns
			foreach(PropertyRepository cPropRepo in m_ColumnsList)
			{
				PropertyData propDataName = cPropRepo.FindProperty("Name");
				PropertyData propDataEnabled = cPropRepo.FindProperty("Enabled");
				if(Convert.ToBoolean(propDataEnabled.Value) && (deviceName.Equals(propDataName.Value.ToString())))
				{
					errorString = Resources.ColumnDeviceNameExists;
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Only the pair of unit names is compared; the error is shown on the sender, the
		/// instrument combo that changed.
		/// </summary>
		private bool CheckExclusiveDevicesForDuplicateNames(object sender)
		{
			if ( !String.IsNullOrEmpty( m_PumpDeviceName[ 0 ] ) && !String.IsNullOrEmpty( m_PumpDeviceName[ 1 ] ) && m_PumpDeviceName[ 0 ].Equals( m_PumpDeviceName[ 1 ] ) ) 
			{
				m_ErrorProvider.SetError( sender as Control, Resources.PumpDeviceNameExistsDGPPump );
				return false;
			}
			m_ErrorProvider.SetError( sender as Control, string.Empty );
			return true;
		}

		/// <summary>
		/// Called while unit 0's instrument selection is being changed. If the new map overlaps
		/// unit 1's current one, the two units must have different names; otherwise the change is
		/// accepted and any earlier error cleared.
		/// </summary>
		private void instrumentComboCtrlPump1_InstrumentMapChanged( object sender, ConfigHelpers.SelectedInstrumentMapValidatingArgs args )
		{
			if ( ( HasSecondFlowUnit ) && ( ( args.NewValue & instrumentComboCtrlPump2.CurrentInstrumentMap ) != 0 ) ) 
			{
				args.Validated = CheckExclusiveDevicesForDuplicateNames( sender );
			} 
			else 
			{
				m_ErrorProvider.SetError( sender as Control, "" );
				args.Validated = true;
			}
		}

		private void instrumentComboCtrlPump2_InstrumentMapChanged( object sender, ConfigHelpers.SelectedInstrumentMapValidatingArgs args )
		{
			if ( ( HasSecondFlowUnit ) && ( ( args.NewValue & instrumentComboCtrlPump1.CurrentInstrumentMap ) != 0 ) ) 
			{
				args.Validated = CheckExclusiveDevicesForDuplicateNames( sender );
			} 
			else 
			{
				m_ErrorProvider.SetError( sender as Control, "" );
				args.Validated = true;
			}
		}

		/// <summary>
		/// Validates the name against every side.
		/// </summary>
		private bool ValidateDeviceName(string deviceName, out string errorString)
		{
			return (ValidateDeviceName( deviceName, out errorString, IsAttachedTo.All ));
		}

		/// <summary>
		/// Applies name rules in order: not empty, allowed characters, at most 24 characters, then
		/// no duplicates. Service channels count as duplicates only while chBo_ServiceChannels is
		/// checked.
		/// </summary>
		private bool ValidateDeviceName(string deviceName, out string errorString, IsAttachedTo attachedTo)
		{
			errorString = String.Empty;

			//Check String Length
			if(deviceName.Length == 0)
			{
				errorString = Resources.DeviceNameEmpty;
				return false;
			}

			//Check for allowed Characters
			Regex reg = new Regex(@"^\d|[^a-zA-Z0-9_%]");
			// The pattern matches a leading digit or any character other than ASCII letters,
			// digits, '_' and '%': "Pump_1" passes, while "1Pump" and "Pump 1" fail.
			if(reg.Match(deviceName).Success)
			{
				errorString = Resources.DeviceNameInvalid;
				return false;
			}

			//Check String Length
			if(deviceName.Length > 24)
			{
				errorString = Resources.DeviceNameTooLong;
				return false;
			}

			// The duplicate check runs last, so format errors are reported first.
			if(!CheckDuplicateDeviceNames(deviceName, out errorString, attachedTo, chBo_ServiceChannels.Checked))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds display strings by looking up prefix plus internal name in this assembly's
		/// Resources, e.g. "CoBo_Degasser_" + name. An empty input gives null; a missing key gives
		/// a null entry at that index, which keeps positions aligned with the internal list.
		/// </summary>
		internal static string[] LocalizeComboBoxValues(object obj, string prefix, string[] internalList)
		{
			if(internalList == null || internalList.Length == 0)
			{
				return null;
			}

			ResourceManager localization = new ResourceManager(typeof(Resources).FullName, obj.GetType().Assembly);
			if(localization == null)
			{
				return null;
			}

			string[] localizedNames = new string[internalList.Length];
			for(int idx = 0; idx < internalList.Length; ++idx)
			{
				string fullKeyName = prefix + internalList[idx];
				localizedNames[idx] = localization.GetString(fullKeyName);
			}
			return localizedNames;
		}

		/// <summary>
		/// The getter returns the current instrument mask. The setter writes the mask to MainDevice
		/// Instruments and also adjusts each flow unit's Instruments node, in a way that depends on
		/// whether the configuration is a default one. Before Configuration is set, it only stores
		/// the mask.
		/// </summary>
		public long AttachedTo
		{
			get 
			{
				return( m_currentInstruments );
			}
			set 
			{
				m_currentInstruments = value;
				if ( m_ConfigurationParser != null ) 
				{
					XmlNode cardInstances = m_ConfigurationParser.GetDeviceParameterNode( "MainDevice", "Instruments" );
					if ( cardInstances != null ) 
					{
						cardInstances.InnerText = m_currentInstruments.ToString();
					}
					// A default configuration gives each unit the full mask.
					if ( m_ConfigurationParser.IsDefaultConfiguration ) 
					{
						for ( int i = 0; ( ( i < 2 ) && !String.IsNullOrEmpty( m_cfgFlowUnitInternalName[ i ] ) ); i++ ) 
						{
							XmlNode cardInstance = m_ConfigurationParser.GetDeviceParameterNode( m_cfgFlowUnitInternalName[ i ], "Instruments" );
							if ( cardInstance != null ) 
							{
								cardInstance.InnerText = m_currentInstruments.ToString();
							}
						}
					} 
					else 
					{
						// Otherwise finds the lowest set bit below 65536: for mask 12 (binary
						// 1100), bits 1 and 2 are clear, so msk ends at 4. A mask with none of the
						// 16 low bits set leaves msk at 65536 and changes nothing.
						long msk = 1;
						while ( msk < 65536 ) 
						{
							if ( ( m_currentInstruments & msk ) != 0 ) 
							{
								break;
							}
							msk = msk * 2;
						}
						if ( msk < 65536 ) 
						{
							// Only units whose stored map shares no bit with the new mask are
							// moved to that lowest bit: under mask 12, a unit with map 4 is kept
							// and one with map 1 becomes "4".
							for ( int i = 0; ( ( i < 2 ) && !String.IsNullOrEmpty( m_cfgFlowUnitInternalName[ i ] ) ); i++ ) 
							{
								XmlNode cardInstance = m_ConfigurationParser.GetDeviceParameterNode( m_cfgFlowUnitInternalName[ i ], "Instruments" );
								if ( cardInstance != null ) 
								{
									long instrumentMap = Convert.ToInt64( cardInstance.InnerText );
									if ( ( m_currentInstruments & instrumentMap ) == 0 ) 
									{
										cardInstance.InnerText = msk.ToString();
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Write-only. It must be set before ShowConfigurationDialog, because FillPumpTabPage and
		/// the report use it.
		/// </summary>
		public IInstrumentInfo InstrumentConfiguration
		{
			set
			{
				m_instrumentInfo = value;
			}
		}
			
		/// <summary>
		/// The getter returns the parser's XML, including every edit the Fetch methods wrote into
		/// its nodes. The setter first loads the text into a throwaway XmlDocument, so malformed
		/// XML throws before the parser is replaced.
		/// </summary>
		public string Configuration
		{
			get
			{
				Trace.WriteLine("Getting the pump configuration from the configuration dialog");
				return m_ConfigurationParser.XML;
			}
			set
			{
				Trace.WriteLine("Setting the pump configuration for the configuration dialog");
				XmlDocument configDoc = new XmlDocument();
				configDoc.LoadXml(value);
				m_ConfigurationParser = new ConfigurationParser(value);
			}
		}

		/// <summary>
		/// Built on demand from the current parser and the first unit's limits and solvents
		/// controls.
		/// </summary>
		public string ConfigurationReport
		{
			get
			{
				Pump4000ReportGenerator reportGenerator = new Pump4000ReportGenerator(m_ConfigurationParser, m_pumpType, m_cfgFlowUnitInternalName, flowPressLimitsCtrl1, pumpConfigSolventsCtrl1, m_instrumentInfo);
				return reportGenerator.BuildConfigurationReport();
			}
		}

		/// <summary>
		/// Fills all tabs, hooks the grid events and shows the form modally. Returns true only when
		/// the user leaves with OK, which bu_OK_Click sets after writing all tabs back; any other
		/// close, or an unsupported configuration version, returns false.
		/// </summary>
		public bool ShowConfigurationDialog(IConfigDriverExchange configDriverExchange)
		{
			configDriverExchange.GetPortNames( PortTypes.PurgePorts, ref m_purgePortNamesXML );                   
			Trace.WriteLine("Starting the pump configuration dialog");
			// The exchange must also implement IConfigSendReceive for firmware, hardware and
			// viscosity messages; otherwise this field is null.
			m_SendReceive = configDriverExchange as IConfigSendReceive;
			m_DebugMode = configDriverExchange.DebugMode;
			m_ConfigVersion = m_ConfigurationParser.DriverConfigurationVersion();
			// Only configuration version 1 is accepted.
			if(m_ConfigVersion >= 1 && m_ConfigVersion <= 1)
			{
				//Fill the tabs
				FillGeneralTabPage();
				FillPumpTabPage();
				FillLimitsTabPage( 0 );
				FillSolventsTabPage( 0 );
				FillLimitsTabPage( 1 );
				FillSolventsTabPage( 1 );
				FillDevicesTabPages();
				InitializeEvents();

				// The title is formatted with the MainDevice Type parameter, with "Unknown" passed
				// as the third argument.
				this.Text = String.Format(Resources.DlgTitleConfiguration_F, m_ConfigurationParser.DeviceParameter("MainDevice", "Type", "Unknown"));
				if(ShowDialog(configDriverExchange.ParentWindow) == DialogResult.OK)
				{
					Trace.WriteLine("Pump config dialog was finished with OK");
					return true;
				}
				else
				{
					Trace.WriteLine("Pump config dialog was finished with "+DialogResult.ToString());
				}
			}
			else
			{
				Trace.WriteLine("Pump configuration could not be read - wrong or missing config version");
			}
			Trace.WriteLine("Pump config dialog was aborted");
			return false;
		}

		/// <summary>
		/// USB address held by the parser, as read from the configuration.
		/// </summary>
		public string ConnectInfo
		{
			get { return (m_ConfigurationParser.USBAddress); }
		}

		/// <summary>
		/// Reports which side of a non-nano two-unit pump an instrument is attached to, from the
		/// stored Pump1 and Pump2 maps. With current mask 3 and left map 3, any ID in the mask
		/// gives LeftRightPump. With left map 1 and right map 2, ID 1 gives LeftPump and ID 2 gives
		/// RightPump. All other cases give an empty string.
		/// </summary>
		public string InstrumentInfo( InstrumentID instID )
		{
			if ( HasSecondFlowUnit && !IsNanoPump ) 
			{
				long leftInstMap = m_ConfigurationParser.GetDeviceInstrumentMap("Pump1");
				long rightInstMap = m_ConfigurationParser.GetDeviceInstrumentMap( "Pump2" );
				if ( ( m_currentInstruments & (int) instID ) != 0 ) 
				{
					if ( m_currentInstruments == leftInstMap )
					{
						return(Resources.LeftRightPump);
					} 
					else if ( leftInstMap == (int) instID ) 
					{
						return(Resources.LeftPump);
					} 
					else if ( rightInstMap == (int) instID ) 
					{
						return(Resources.RightPump);
					}
				}
			}
			return( string.Empty );
		}
		/// <summary>
		/// Replaces the grid's default data error dialog with a row error: Factor failures get a
		/// fixed message, other columns the exception text.
		/// </summary>
		private void daGrVi_Signals_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
            string errorText;
            DataGridView dataGridView = sender as DataGridView;
            if ( ( dataGridView != null ) && ( dataGridView.Columns[ e.ColumnIndex ].DataPropertyName == "Factor" ) ) 
            {
                errorText = Resources.FactorValueInvalid;
            } 
            else 
            {
                errorText = e.Exception.Message;
            }
            dataGridView.CurrentRow.ErrorText = errorText;
		}

        /// <summary>
        /// Same handling for the debug signals grid.
        /// </summary>
        private void daGrVi_DebugSignals_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            string errorText;
            DataGridView dataGridView = sender as DataGridView;
            if ( ( dataGridView != null ) && ( dataGridView.Columns[ e.ColumnIndex ].DataPropertyName == "Factor" ) ) 
            {
                errorText = Resources.FactorValueInvalid;
            } 
            else 
            {
                errorText = e.Exception.Message;
            }
            dataGridView.CurrentRow.ErrorText = errorText;
		}

		/// <summary>
		/// Applies per-property metadata when a cell is formatted: read-only cells are locked and
		/// shaded LightGray raised by 20 per channel (RGB 211 to 231), and a digits format such as
		/// "n2" is applied.
		/// </summary>
		private void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if(e.RowIndex >= 0 && e.ColumnIndex >= 0)
			{
				string columnName = (sender as DataGridView).Columns[e.ColumnIndex].Name;
				BindingList<PropertyRepository> list = (sender as DataGridView).DataSource as BindingList<PropertyRepository>;
				PropertyData propData = list[e.RowIndex].FindProperty(columnName);
				(sender as DataGridView)[e.ColumnIndex, e.RowIndex].ReadOnly = propData.ReadOnly;
				if(propData.ReadOnly)
				{
					Color disabledColor = Color.FromArgb(Color.LightGray.R + 20, Color.LightGray.G + 20, Color.LightGray.B + 20);
					e.CellStyle.BackColor = disabledColor;
				}
				if(propData.Format != null && propData.Format.Length > 0)
				{
					e.CellStyle.Format = propData.Format;
				}
			}
		}

		/// <summary>
		/// Clears the row error once editing of a cell ends.
		/// </summary>
		private void DataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			(sender as DataGridView).CurrentRow.ErrorText = "";
		}

		/// <summary>
		/// Acts only on an edited cell. Editing Name on an enabled row checks the new name; ticking
		/// Enabled checks the row's existing name. A failure cancels the edit and puts the message
		/// on the row.
		/// </summary>
		private void DataGridView_NameValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			if((sender as DataGridView) != null && (sender as DataGridView).IsCurrentCellDirty)
			{
				string errorString;
				BindingList<PropertyRepository> list = (sender as DataGridView).DataSource as BindingList<PropertyRepository>;
				PropertyData propertyToCheck = list[e.RowIndex].FindProperty((sender as DataGridView).Columns[e.ColumnIndex].DataPropertyName);
				PropertyData propDataName = list[e.RowIndex].FindProperty("Name");
				PropertyData propDataEnabled = list[e.RowIndex].FindProperty("Enabled");

				if((sender as DataGridView).Columns[e.ColumnIndex].DataPropertyName == "Name" && propDataEnabled != null && Convert.ToBoolean(propDataEnabled.Value))
				{
					// An unchanged name passes, because the duplicate check would otherwise find
					// the row's own stored name.
					if ( ( !ValidateDeviceName( e.FormattedValue.ToString(), out errorString ) ) && ( propertyToCheck.Value.ToString() != e.FormattedValue.ToString() ) ) 
					{
						(sender as DataGridView).CurrentRow.ErrorText = errorString;
						e.Cancel = true;
					}
				}
				else if ((sender as DataGridView).Columns[e.ColumnIndex].DataPropertyName == "Enabled" && propDataName != null && Convert.ToBoolean(e.FormattedValue))
				{
					// The row is still disabled in the list at this point, so its own name is not
					// counted as a duplicate.
					if(!ValidateDeviceName(propDataName.Value.ToString(), out errorString))
					{
						(sender as DataGridView).CurrentRow.ErrorText = errorString;
						e.Cancel = true;
					}
				}
			}
		}

		/// <summary>
		/// After the browse dialog picks an address, the address goes into the read-only address
		/// box. When IsRSPump, IsSDPump, IsBMPump or IsNanoPump holds, the module's real
		/// configuration is read to clamp the limits. The firmware group is enabled only if the
		/// list fetch has finished, the combo is bound and the address equals the one loaded at
		/// start.
		/// </summary>
		private void bu_BrowseHardware_Click(object sender, EventArgs e)
		{
			BrowseForHardware browseDialog = new BrowseForHardware(m_SendReceive, m_HelpManager);
			if(browseDialog.ShowDialog() == DialogResult.OK)
			{
				teBo_ModuleAddress.Text = browseDialog.SelectedAddress;
				if(!String.IsNullOrEmpty(browseDialog.SelectedAddress))
				{
					if (IsRSPump || IsSDPump || IsBMPump || IsNanoPump)
					{
						GetActConfiguration(browseDialog.SelectedAddress, false);
					}
				}
				if(m_FetchFirmwareWorker.IsBusy == false && coBo_FirmwareFile.DataSource != null && teBo_ModuleAddress.Text.Length != 0 && m_ModuleAddress.Equals(teBo_ModuleAddress.Text))
				{
					grBo_Firmware.Enabled = true;
				}
				else
				{
					grBo_Firmware.Enabled = false;
				}
				if(teBo_ModuleAddress.Text.Length != 0)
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
		/// Asks the driver whether data is being acquired and refuses to download if so; an
		/// IsAcquiring value that isn't a Boolean is ignored. After confirmation, the download runs
		/// on the worker and the dialog closes with Cancel, so configuration edits are not saved.
		/// </summary>
		private void bu_DownloadFirmware_Click(object sender, System.EventArgs e)
		{
			//Check Messages
			string receiveMessage = null;
			XmlDocument doc = new XmlDocument();
			XmlNode root = doc.CreateNode(XmlNodeType.Element, "IsAcquiring", "");
			m_SendReceive.SendReceive(root.OuterXml, out receiveMessage);
			XmlDocument returnDoc = new XmlDocument();
			// The reply must be XML, or LoadXml throws.
			returnDoc.LoadXml(receiveMessage);
			XmlNode isAquiringNode = returnDoc.SelectSingleNode("IsAcquiring");
			if(isAquiringNode != null)
			{
				try
				{
					if(Convert.ToBoolean(isAquiringNode.InnerText))
					{
						MessageBox.Show(Resources.DeviceAcquiringDataNoFirmwareDownload, Resources.CantDownloadFirmware, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
				}
				catch
				{}
			}

			//Download Firmware
			int selectedUpdateItem = coBo_FirmwareFile.SelectedIndex;
			// The combo may hold a placeholder or error entry rather than bound files, so the
			// index is checked against the list.
			if(selectedUpdateItem < 0 || selectedUpdateItem >= m_FirmwareFileList.Count)
			{
				return;
			}
			if(MessageBox.Show(String.Format(Resources.DownloadFirmwareQuestion, m_CurrentFirmwareVersion, m_FirmwareFileList[selectedUpdateItem].Version), Resources.DownloadFirmwareQuestionCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes )
			{
				// NCP_32 accepts only file versions at or above "1.09.99" by string comparison:
				// "1.10.00" passes, while "1.09.50" is refused with an error message.
				if ( ( m_pumpType != CfgPumpType.NCP_32 ) || ( m_FirmwareFileList[ selectedUpdateItem ].Version.CompareTo( "1.09.99" ) >= 0 ) ) 
				{
					// Marks the dialog state, disables the group so the download can't be started
					// twice, and closes the form. FormClosed then requests cancellation, which the
					// worker sees only after its message is sent.
					m_DialogState = DialogState.FirmwareDownload;
					grBo_Firmware.Enabled = false;
					m_DownloadFirmwareWorker.RunWorkerAsync(m_FirmwareFileList[selectedUpdateItem] );
					DialogResult = DialogResult.Cancel;
					Close();
				} 
				else 
				{
					MessageBox.Show( String.Format( Resources.NCP3200RS_Firmware_NewerThan_1_10, m_FirmwareFileList[selectedUpdateItem].Version ), Resources.DownloadFirmwareQuestionCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1 );
				}
			}
		}

		/// <summary>
		/// Validates a pump unit name only when it differs from the cached one. The box's flow
		/// index, 0 or 1, is cast to IsAttachedTo to pick the side for the duplicate checks.
		/// </summary>
		private void teBo_PumpDeviceName_Validating(object sender, CancelEventArgs e)
		{
			string errorString;
			TextBox tebo = sender as TextBox;
			int flowIdx = ( tebo == teBo_PumpDeviceName1 ) ? 0 : 1;
			if ( ( m_PumpDeviceName[ flowIdx ] != null ) && ( !m_PumpDeviceName[ flowIdx ].Equals( tebo.Text ) ) )
			{
				if (!ValidateDeviceName(tebo.Text, out errorString, (IsAttachedTo) flowIdx))
				{
					m_ErrorProvider.SetError(tebo, errorString);
					e.Cancel = true;
				}
			}
		}
		
		/// <summary>
		/// Caches the accepted name, so later duplicate checks and unchanged-name tests use it.
		/// </summary>
		private void teBo_PumpDeviceName_Validated(object sender, EventArgs e)
		{
			TextBox tebo = sender as TextBox;
			int flowIdx = ( tebo == teBo_PumpDeviceName1 ) ? 0 : 1;
			m_PumpDeviceName[ flowIdx ] = tebo.Text;
			m_ErrorProvider.SetError(tebo, "");
		}

		/// <summary>
		/// The main device name is checked against all sides, and only when it has changed.
		/// </summary>
		private void teBo_MainDeviceName_Validating(object sender, CancelEventArgs e)
		{
			string errorString;
			TextBox tebo = sender as TextBox;
			if(!m_MainDeviceName.Equals(tebo.Text))
			{
				if(!ValidateDeviceName(tebo.Text, out errorString))
				{
					m_ErrorProvider.SetError(tebo, errorString);
					e.Cancel = true;
				}
			}
		}

		private void teBo_MainDeviceName_Validated(object sender, EventArgs e)
		{
			TextBox tebo = sender as TextBox;
			m_MainDeviceName = tebo.Text;
			m_ErrorProvider.SetError(teBo_MainDeviceName, "");
		}

		/// <summary>
		/// The oven names follow the same Validating and Validated pattern as the pump names,
		/// updating the caches that CheckDuplicateDeviceNames reads.
		/// </summary>
		private void teBo_ColumnDeviceName_Validated(object sender, EventArgs e)
		{
			TextBox tebo = sender as TextBox;
			m_ovenDeviceName = tebo.Text;
			m_ErrorProvider.SetError(teBo_ColumnDeviceName, "");
		}

		private void teBo_ColumnDeviceName_Validating(object sender, CancelEventArgs e)
		{
			string errorString;
			TextBox tebo = sender as TextBox;
			if (!m_ovenDeviceName.Equals(tebo.Text))
			{
				if (!ValidateDeviceName(tebo.Text, out errorString))
				{
					m_ErrorProvider.SetError(tebo, errorString);
					e.Cancel = true;
				}
			}
		}

		private void teBo_TemperatureChannelName_Validated(object sender, EventArgs e)
		{
			TextBox tebo = sender as TextBox;
			m_ovenTempChannelName = tebo.Text;
			m_ErrorProvider.SetError(teBo_TemperatureChannelName, "");
		}

		private void teBo_TemperatureChannelName_Validating(object sender, CancelEventArgs e)
		{
			string errorString;
			TextBox tebo = sender as TextBox;
			if (!m_ovenTempChannelName.Equals(tebo.Text))
			{
				if (!ValidateDeviceName(tebo.Text, out errorString))
				{
					m_ErrorProvider.SetError(tebo, errorString);
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// OK path. With an empty module address outside virtual mode, the user can confirm, which
		/// switches to virtual mode so the address is stored empty. Any state other than DialogOk
		/// shows that state's resource message and keeps the dialog open.
		/// </summary>
		private void bu_OK_Click(object sender, System.EventArgs e)
		{
			if (m_DialogState == DialogState.ModuleAddressEmpty)
			{
				if (!checkBoxVirtualMode.Checked)
				{
					if (MessageBox.Show(Resources.ConfigurationEmptyModuleAddress, Resources.ConfigurationProblemCaption,
						 MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
					{
						return;
					}
					checkBoxVirtualMode.Checked = true;
				}
			}
			else if (m_DialogState != DialogState.DialogOk)
			{
				MessageBox.Show(ConfigResourceManager.GetString(m_DialogState.ToString()), Resources.ConfigurationProblemCaption,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// Saving order: clear the Default Config flag, then write each tab's controls back
			// into their nodes. FetchViscosityTabPage comes last and also sends the viscosity
			// table to the driver.
			DialogResult = DialogResult.OK;
			// Store General Parameters in Config Cache
			XmlNode defaultConfig = m_ConfigurationParser.GetDriverParameterNode("Default Config");
			if (defaultConfig != null)
			{
				defaultConfig.InnerText = "false";
			}
			FetchGeneralTabPage();
			FetchPumpTabPage();
			FetchOvenTabPage();
			FetchEluentConsumptionTabPage();
			FetchLimitsTabPage();
			FetchSolventsTabPage();
			FetchDevicesTabPages();
			FetchViscosityTabPage();
			Close();
		}

		/// <summary>
		/// Discards edits. The designer gives this button CausesValidation false, so it closes the
		/// form even while a field fails validation.
		/// </summary>
		private void bu_Cancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Requests cancellation of running workers when the form closes; messages already sent
		/// still go through, and the completion handlers still run.
		/// </summary>
		private void HPG4000Config_FormClosed(object sender, FormClosedEventArgs  e)
		{
			Trace.WriteLine("Pump config form closed - stopping all worker threads if they are still running");
			if(m_FetchFirmwareWorker.IsBusy == true)
			{
				m_FetchFirmwareWorker.CancelAsync();
			}
			if(m_DownloadFirmwareWorker.IsBusy == true)
			{
				m_DownloadFirmwareWorker.CancelAsync();
			}

		}

		/// <summary>
		/// F1 and the Help button both open the topic for the selected tab.
		/// </summary>
		private void bu_Help_Click( object sender, System.EventArgs e )
		{
			m_HelpManager.CallHelpSystem( this.Handle, GetCurrentHelpTopic() );
		}

		private void HPG4000Config_HelpRequested( object sender, System.Windows.Forms.HelpEventArgs hlpevent )
		{
			m_HelpManager.CallHelpSystem( this.Handle, GetCurrentHelpTopic() );
			hlpevent.Handled = true;
		}

		/// <summary>
		/// Maps tab page names to help topics; unknown names fall back to the General topic.
		/// </summary>
		private HelpTopics.TopicId GetCurrentHelpTopic()
		{
			switch ( taCo_ConfigOptions.SelectedTab.Name ) 
			{
				case "taPa_General":
					return( HelpTopics.TopicId.PumpConfigurationDialog_General );
				case "taPa_Pump":
					if ( !IsNanoPump ) 
					{
						return( HelpTopics.TopicId.PumpConfigurationDialog_Pump );
					}
					else 
					{
						return( HelpTopics.TopicId.PumpConfigurationDialog_NCP_Pump );
					}
				case "taPa_Limits1":
				case "taPa_Limits2":
					return( HelpTopics.TopicId.PumpConfigurationDialog_Limits );
				case "taPa_Solvents1":
				case "taPa_Solvents2":
					return( HelpTopics.TopicId.PumpConfigurationDialog_Solvents );
				case "taPa_EluentConsumption":
					return( HelpTopics.TopicId.PumpConfigurationDialog_EluentConsumption );
				case "taPa_Oven":
					return HelpTopics.TopicId.PumpConfigurationDialog_ColumnOven;
				case "taPa_Columns":
					return HelpTopics.TopicId.PumpConfigurationDialog_Column;
				case "taPa_Signals":
				case "taPa_DebugSignals":
					return( HelpTopics.TopicId.PumpConfigurationDialog_Signals );
				case "taPa_Relays":
					return( HelpTopics.TopicId.PumpConfigurationDialog_Relays );
				case "taPa_Inputs":
					return( HelpTopics.TopicId.PumpConfigurationDialog_Inputs );
				case "taPa_Viscosities":
					return ( HelpTopics.TopicId.PumpConfigurationDialog_NCP_Pro_Flow );
				default:
					return( HelpTopics.TopicId.PumpConfigurationDialog_General );
			}
		}

		/// <summary>
		/// A disabled button raises no mouse events, so the tab page's hover checks whether the
		/// pointer is inside the download button's rectangle and shows the tooltip for 8 seconds.
		/// </summary>
		private void taPa_General_MouseHover(object sender, EventArgs e)
		{
			if((m_FetchFirmwareWorker.IsBusy == false) && 
				(coBo_FirmwareFile.DataSource != null) && 
				bu_DownloadFirmware.Enabled == false)
			{
				// The button's location is relative to the firmware group, so the group converts
				// it to screen coordinates.
				Point firmwareUpdateLocation = grBo_Firmware.PointToScreen(bu_DownloadFirmware.Location);
				Point mousePoint = Control.MousePosition;
				if(mousePoint.X >= firmwareUpdateLocation.X &&
					mousePoint.X <= firmwareUpdateLocation.X + bu_DownloadFirmware.Width &&
					mousePoint.Y >= firmwareUpdateLocation.Y &&
					mousePoint.Y <= firmwareUpdateLocation.Y + bu_DownloadFirmware.Height)
				{
					m_ToolTip.Show(Resources.DownloadFirmwareToolTip, taPa_General, taPa_General.PointToClient(mousePoint), 8000);
				}
			}
		}

		/// <summary>
		/// Entering virtual mode disables the address, browsing and firmware controls. For NCS_35,
		/// or NCP_32 with the second flowmeter entry, it also loads the simulated ProFlow solvent
		/// lists. Leaving virtual mode recomputes the dialog state from the address box and
		/// re-enables the controls.
		/// </summary>
		private void checkBoxVirtualMode_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox chBo = sender as CheckBox;
			if(chBo != null)
			{
				if(chBo.Checked)
				{
					teBo_ModuleAddress.Enabled = false;
					bu_BrowseHardware.Enabled = false;
					grBo_Firmware.Enabled = false;
					if ( ( m_pumpType == CfgPumpType.NCS_35 ) ||
						 ( ( m_pumpType == CfgPumpType.NCP_32 ) && ( coBo_FlowmeterType.SelectedIndex == 1 ) ) ) 
					{
						SetSimulationModeProFlowSolventList();
					}
				}
				else
				{
					if (teBo_ModuleAddress.Text.Length != 0)
					{
						m_DialogState = DialogState.DialogOk;
					}
					else
					{
						m_DialogState = DialogState.ModuleAddressEmpty;
					}
					bu_BrowseHardware.Enabled = true;
					bu_DownloadFirmware.Enabled = true;
					grBo_Firmware.Enabled = m_BrowseForHardware;
					teBo_ModuleAddress.Enabled = m_BrowseForHardware;

				}
				// The flowmeter type can be chosen by hand only in virtual mode; with hardware it
				// is read through the check button.
				ActivateFlowmeterControls( chBo.Checked );
			}
		}

		/// <summary>
		/// When the new device type allows fewer solvents than a unit currently uses, the user is
		/// asked once for both units, and No reverts the selection. For example, with four solvents
		/// allowed and six configured, answering No restores the previous index. Parse errors and
		/// other exceptions are ignored.
		/// </summary>
		private void coBo_DeviceType_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				DialogResult userDialogResult = DialogResult.Ignore;
				if ( ( pumpConfigSolventsCtrl1 != null ) && ( m_deviceTypeSolvents != null ) ) 
				{
					XmlNode solvents = m_ConfigurationParser.GetDeviceSolventsNode( m_cfgFlowUnitInternalName[ 0 ] );
					int currentNoOfSolvents = int.Parse( solvents.SelectSingleNode("Number").InnerText, CultureInfo.InvariantCulture );
					int noOfSolventsPossible = Convert.ToInt32( m_deviceTypeSolvents[ coBo_DeviceType.SelectedIndex ] );
					// Uses the control's live count once it is initialized, otherwise the stored
					// Number.
					int ui_NOSolvents = pumpConfigSolventsCtrl1.Initialized ? pumpConfigSolventsCtrl1.CurrentNumberOfSolvents : currentNoOfSolvents;
					if ( ui_NOSolvents > noOfSolventsPossible ) 
					{
						userDialogResult = MessageBox.Show( Resources.AskDeviceTypeChanged, Resources.AskDeviceTypeChangedCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question );
						if ( userDialogResult != DialogResult.Yes ) 
						{
							// Reverting raises SelectedIndexChanged again for the previous type.
							coBo_DeviceType.SelectedIndex = m_CurrentDeviceTypeIndex;
							return;
						}
					}
					pumpConfigSolventsCtrl1.MaxNumberOfSolvents = noOfSolventsPossible;
				}
				if ( ( pumpConfigSolventsCtrl2 != null ) && ( m_deviceTypeSolvents != null ) )
				{
					XmlNode solvents = m_ConfigurationParser.GetDeviceSolventsNode( m_cfgFlowUnitInternalName[ 1 ] );
					int currentNoOfSolvents = int.Parse( solvents.SelectSingleNode("Number").InnerText, CultureInfo.InvariantCulture );
					int noOfSolventsPossible = Convert.ToInt32( m_deviceTypeSolvents[ coBo_DeviceType.SelectedIndex ] );
					int ui_NOSolvents = pumpConfigSolventsCtrl2.Initialized ? pumpConfigSolventsCtrl2.CurrentNumberOfSolvents : currentNoOfSolvents;
					if ( ui_NOSolvents > noOfSolventsPossible ) 
					{
						// Ignore means no question has been asked yet for unit 0, so one answer
						// covers both units.
						if ( userDialogResult == DialogResult.Ignore )
						{
							userDialogResult = MessageBox.Show( Resources.AskDeviceTypeChanged, Resources.AskDeviceTypeChangedCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question );
						}
						if ( userDialogResult != DialogResult.Yes )
						{
							coBo_DeviceType.SelectedIndex = m_CurrentDeviceTypeIndex;
							return;
						}
					}
					pumpConfigSolventsCtrl2.MaxNumberOfSolvents = noOfSolventsPossible;
				}
			}
			catch
			{}
		}

		/// <summary>
		/// Opens a separate limits dialog on unit 0's limits node.
		/// </summary>
		private void bu_Limits_Click( object sender, EventArgs e )
		{
			ConfigHelpers.PumpConfigLimits limitsDialog = new ConfigHelpers.PumpConfigLimits();
			limitsDialog.LimitsNode = m_ConfigurationParser.GetDeviceLimitsNode( m_cfgFlowUnitInternalName[ 0 ] );
			if ( limitsDialog.ShowDialog() == DialogResult.OK ) 
			{
				XmlNode limits = limitsDialog.LimitsNode;
			}
		}

		/// <summary>
		/// Blocks leaving a purge port combo while both units select the same real port.
		/// </summary>
		private void coBo_WPSPurgePort_Validating(object sender, CancelEventArgs e)
		{
			e.Cancel = EqualPurgePortsSelected();
		}

		/// <summary>
		/// Shows or clears the duplicate-port error on the combo that changed.
		/// </summary>
		private void coBo_WPSPurgePort_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(EqualPurgePortsSelected())
			{
				m_ErrorProvider.SetError( sender as Control, Resources.ErrorIdenticalPurgePortsSelected);
				return;
			}
			m_ErrorProvider.SetError( sender as Control, "");
		}

		/// <summary>
		/// True only for two-unit pumps with both combos set to the same non-empty port; the shared
		/// empty entry never counts.
		/// </summary>
		private bool EqualPurgePortsSelected()
		{
			if ( HasSecondFlowUnit ) 
			{
				PortInstance p1 = coBo_WPSPurgePort1.SelectedItem as PortInstance;
				PortInstance p2 = coBo_WPSPurgePort2.SelectedItem as PortInstance;
				return ( p1 != null && p2 != null && !p1.IsEmptyPort && !p2.IsEmptyPort && ( p1.Matches(p2) ) );
			}
			return( false );
		}

		/// <summary>
		/// A purge port identified by its providing driver and port name; it is empty when either
		/// part is missing.
		/// </summary>
		internal class PortInstance
		{
			private string  m_driverName;
			private string  m_portName;

			/// <summary>
			/// Built from a PortNames/Driver element. The Port child must exist; missing name
			/// attributes become empty strings.
			/// </summary>
			internal PortInstance(XmlNode portDriverNode)
			{
				XmlNode portNode = portDriverNode.SelectSingleNode("Port");
				XmlNode driverNameAttribute = portDriverNode.Attributes.GetNamedItem("name");
				if(driverNameAttribute != null)
				{
					m_driverName = driverNameAttribute.InnerText;
				}
				else
				{
					m_driverName = String.Empty;
				}
				XmlNode portNameAttribute = portNode.Attributes.GetNamedItem("name");
				if (portNameAttribute != null)
				{
					m_portName = portNameAttribute.InnerText;
				}
				else
				{
					m_portName = String.Empty;
				}
			}

			internal PortInstance()
			{
				m_portName		= String.Empty;
				m_driverName	= String.Empty;
			}

			/// <summary>
			/// Parses the stored driver\port form: "Drv\Port1" gives driver "Drv" and port "Port1".
			/// A string with no backslash or with more than one gives an empty port.
			/// </summary>
			internal PortInstance(string configString)
			{
				string[] portIdSplit = configString.Split(new char[]{'\\'});
				if(portIdSplit != null && portIdSplit.Length == 2)
				{
					m_driverName	= portIdSplit[0];
					m_portName		= portIdSplit[1];
				}
				else
				{
					m_portName		= String.Empty;
					m_driverName	= String.Empty;
				}
			}

			internal string PortName
			{
				get
				{
					return m_portName;
				}
			}

			internal string ProvidingDriver
			{
				get
				{
					return m_driverName;
				}
			}
	
			/// <summary>
			/// Inverse of the string constructor: gives "Drv\Port1", or "" when either part is
			/// empty, so an empty port is saved as an empty parameter.
			/// </summary>
			internal string PortGlobalIdentifier
			{
				get
				{
					if(!String.IsNullOrEmpty(m_driverName) && !String.IsNullOrEmpty(m_portName))
					{
						return String.Format("{0:s}\\{1:s}", m_driverName, m_portName);
					}
					return "";
				}
			}

			internal bool IsEmptyPort
			{
				get
				{
					return String.IsNullOrEmpty( m_portName ) || String.IsNullOrEmpty( m_driverName );
				}
			}

			/// <summary>
			/// Equal when the driver and port names compare equal with culture-sensitive CompareTo.
			/// An instance with an empty part matches nothing, not even another empty one.
			/// </summary>
			internal bool Matches(PortInstance port)
			{
				return (port != null && 
					!String.IsNullOrEmpty(m_driverName) && !String.IsNullOrEmpty(m_portName) &&
					m_portName.CompareTo(port.PortName) == 0 && 
					m_driverName.CompareTo(port.ProvidingDriver) == 0);
			}

			/// <summary>
			/// Display text such as "Port1 (Drv)", or &lt;None&gt; for an empty port.
			/// </summary>
			public override String ToString()
			{
				if(!String.IsNullOrEmpty(m_driverName) && !String.IsNullOrEmpty(m_portName))
				{
					return String.Format("{0:s} ({1:s})", m_portName, m_driverName);
				}
				return "<None>";
			}
		}

		/// <summary>
		/// True only for nano pumps whose flowmeter unit (Pump2 for NCS_35, Pump otherwise) has
		/// FlowMeter text ProFlow.
		/// </summary>
		private bool CfgHasProFlowSupport
		{
			get
			{
				if ( !IsNanoPump )
				{
					return( false );
				}
				string flowUnitId;
				if ( m_pumpType == CfgPumpType.NCS_35 )
				{
					flowUnitId = "Pump2";
				}
				else
				{
					flowUnitId = "Pump";
				}
				XmlNode flowMeter = m_ConfigurationParser.GetDeviceParameterNode( flowUnitId, "FlowMeter" );
				if ( ( flowMeter != null ) && ( flowMeter.InnerText.CompareTo( "ProFlow" ) == 0 ) )
				{
					return( true );
				}
				return(false);
			}
		}

		/// <summary>
		/// Asks the driver for its viscosity table. Any exception yields an empty string, which
		/// FillViscosityListTabPage treats as no data.
		/// </summary>
		private string GetViscosityListFromServer()
		{
			string xmlString = string.Empty;
			try
			{
				XmlDocument doc = new XmlDocument();
				XmlNode root = doc.CreateNode( XmlNodeType.Element, "GetViscosities", "" );
				doc.AppendChild( root );
				m_SendReceive.SendReceive( root.OuterXml, out xmlString );
			}
			catch
			{
			}
			return( xmlString );
		}

		/// <summary>
		/// Nano pumps only. Loads the flowmeter type choices, the stored ProFlow solvent lists and
		/// the driver's viscosity table into the Viscosities tab; other pump types lose the tab.
		/// </summary>
		private void FillViscosityListTabPage()
		{
			if ( IsNanoPump )
			{
				string flowUnitId;
				if ( m_pumpType == CfgPumpType.NCS_35 )
				{
					flowUnitId = "Pump2";
				}
				else
				{
					flowUnitId = "Pump";
				}
				XmlNode flowMeter = m_ConfigurationParser.GetDeviceParameterNode( flowUnitId, "FlowMeter" );
				coBo_FlowmeterType.Tag = flowMeter;
				if ( flowMeter != null )
				{
					// Flowmeter names come from the node's coBo_Names attribute; without that
					// attribute or the node, only Classic is offered.
					XmlAttribute flowmeterTypeList = flowMeter.Attributes.GetNamedItem( "coBo_Names" ) as XmlAttribute;
					if(flowmeterTypeList != null)
					{
						String[] flowmeterTypes = flowmeterTypeList.Value.Split(new char[]{';'});
						coBo_FlowmeterType.Items.AddRange(flowmeterTypes);
						coBo_FlowmeterType.SelectedItem = flowMeter.InnerText;
					}
					else 
					{
						coBo_FlowmeterType.Items.Add( "Classic" );
						coBo_FlowmeterType.SelectedItem = "Classic";
					}
				}
				else
				{
					coBo_FlowmeterType.Items.Add( "Classic" );
					coBo_FlowmeterType.SelectedItem = "Classic";
					coBo_FlowmeterType.Enabled = false;
				}

				XmlNode solventListLeft = m_ConfigurationParser.GetDeviceParameterNode( flowUnitId, "ProFlowSolventListL" );
				teBo_SolventListLeft.Tag = solventListLeft;
				if ( solventListLeft != null )
				{
					m_internalProFlowSolventListL = solventListLeft.InnerText;
					UpdateProFlowSolventListDisplay( teBo_SolventListLeft, solventListLeft.InnerText );
				} 
				else 
				{
					m_internalProFlowSolventListL = "";
					teBo_SolventListLeft.Text = "";
				}

				XmlNode solventListRight = m_ConfigurationParser.GetDeviceParameterNode( flowUnitId, "ProFlowSolventListR" );
				teBo_SolventListRight.Tag = solventListRight;
				if ( solventListRight != null )
				{
					m_internalProFlowSolventListR = solventListRight.InnerText;
					UpdateProFlowSolventListDisplay( teBo_SolventListRight, solventListRight.InnerText );
				} 
				else 
				{
					m_internalProFlowSolventListR = "";
					teBo_SolventListRight.Text = "";
				}

				// Index 0 of the flowmeter combo shows the viscosity grid; any other index shows
				// the sensor solvent lists instead.
				ActivateFlowmeterControls( checkBoxVirtualMode.Checked );
				ActivateViscositiesControl( coBo_FlowmeterType.SelectedIndex == 0 );

				string viscosityXml = GetViscosityListFromServer();
				if(!string.IsNullOrEmpty(viscosityXml))
				{
					try
					{
						m_viscosityXmlDocument = new XmlDocument();
						m_viscosityXmlDocument.LoadXml(viscosityXml);
						// Expects ArrayOfViscosityEntry with ViscosityEntry children holding Name
						// and an optional Viscosity; a parse failure disables the grid.
						XmlNodeList viscosityEntryNodes = m_viscosityXmlDocument.SelectSingleNode("ArrayOfViscosityEntry").SelectNodes("ViscosityEntry");

						FillViscosityBindingList(viscosityEntryNodes, m_viscosityList);
						// Columns are added only on the first fill; DataPropertyName ties them to
						// the SolventName and Viscosity properties.
						if (daGrView_Viscosities.Columns.Count == 0)
						{
							daGrView_Viscosities.Columns.Add("SolventName", Resources.ViscosityName);
							daGrView_Viscosities.Columns.Add("Viscosity", Resources.ViscosityValue);
							daGrView_Viscosities.Columns["SolventName"].DataPropertyName = "SolventName";
							daGrView_Viscosities.Columns["Viscosity"].DataPropertyName = "Viscosity";
						}
						daGrView_Viscosities.Columns["SolventName"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
						daGrView_Viscosities.Columns["SolventName"].ToolTipText = Resources.ViscositySolventNameTooltip;
						daGrView_Viscosities.Columns["Viscosity"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
						daGrView_Viscosities.Columns["Viscosity"].ToolTipText = Resources.ViscosityValueTooltip;

						// New grid rows come from CreateNewViscosityEntry, so each gets the
						// placeholder name, the value 100 and backing nodes.
						m_viscosityList.AddingNew += new AddingNewEventHandler(m_viscosityList_AddingNew);
						daGrView_Viscosities.DataSource = null;
						daGrView_Viscosities.DataSource = m_viscosityList;

						// Viscosity values are shown with one decimal.
						DataGridViewCellStyle viscosityCellStyle = new DataGridViewCellStyle();
						viscosityCellStyle.Format = "f1";
						viscosityCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;

						daGrView_Viscosities.Columns["SolventName"].HeaderText = Resources.ViscosityName;
						daGrView_Viscosities.Columns["SolventName"].ValueType = Type.GetType("System.String");
						daGrView_Viscosities.Columns["Viscosity"].HeaderText = Resources.ViscosityValue;
						daGrView_Viscosities.Columns["Viscosity"].DefaultCellStyle = viscosityCellStyle;
						daGrView_Viscosities.Columns["Viscosity"].ValueType = Type.GetType("System.Double");
					}
					catch
					{
						daGrView_Viscosities.Enabled = false;
					}
				}
				else
				{
					daGrView_Viscosities.Enabled = false;
				}
			} 
			else 
			{
				coBo_FlowmeterType.Enabled = false;
				daGrView_Viscosities.Enabled = false;
				taCo_ConfigOptions.Controls.Remove(taPa_Viscosities);
			}
		}

		// *************************************************************************
		/// <summary>
		///     Load viscosity information either form the pump or use a default
		/// </summary>
		// *************************************************************************
		private void FillViscosityBindingList(XmlNodeList bindingElements, BindingList<PropertyRepository> bindingList)
		{
			// Rebuilds the list. Name must exist in each entry, and an empty table still gets one
			// placeholder row, so the grid is never empty.
			bindingList.Clear();
			foreach(XmlNode viscosityEntry in bindingElements)
			{
				PropertyRepository viscosityLine = new PropertyRepository();

				XmlNode name = viscosityEntry.SelectSingleNode("Name");
				viscosityLine.Properties.Add(BuildPropertyData("SolventName", name, Type.GetType("System.String"), name.InnerText));

				XmlNode viscosity = viscosityEntry.SelectSingleNode("Viscosity");
				if (viscosity != null)
				{
					viscosityLine.Properties.Add(BuildPropertyData("Viscosity", viscosity,
						Type.GetType("System.Double"), Double.Parse(viscosity.InnerText, CultureInfo.InvariantCulture.NumberFormat)));
				}
				bindingList.Add(viscosityLine);
			}
			if(bindingList.Count == 0)
			{
				PropertyRepository newViscosity = CreateNewViscosityEntry();
				bindingList.Add(newViscosity);
			}
		}

		/// <summary>
		/// Saves the flowmeter type and solvent lists, writes the viscosity rows into their nodes,
		/// then sends the whole table to the driver as SetViscosities.
		/// </summary>
		private void FetchViscosityTabPage()
		{
			if ( IsNanoPump )
			{
				if(coBo_FlowmeterType.Tag != null)
				{
					XmlNode flowMeter = coBo_FlowmeterType.Tag as XmlNode;
					if (flowMeter != null && (coBo_FlowmeterType.SelectedItem != null))
					{
						flowMeter.InnerText = (coBo_FlowmeterType.SelectedItem).ToString();
					}
					// Only ProFlow (index 1) keeps solvent lists; any other choice stores them
					// empty.
					if ( coBo_FlowmeterType.SelectedIndex == 1 ) 
					{
						XmlNode solventListL = teBo_SolventListLeft.Tag as XmlNode;
						if ( solventListL != null )
						{
							solventListL.InnerText = m_internalProFlowSolventListL;
						}
						XmlNode solventListR = teBo_SolventListRight.Tag as XmlNode;
						if ( solventListR != null )
						{
							solventListR.InnerText = m_internalProFlowSolventListR;
						}
					}
					else
					{
						XmlNode solventListL = teBo_SolventListLeft.Tag as XmlNode;
						if ( solventListL != null )
						{
							solventListL.InnerText = "";
						}
						XmlNode solventListR = teBo_SolventListRight.Tag as XmlNode;
						if ( solventListR != null )
						{
							solventListR.InnerText = "";
						}
					}
				}

				// Store Viscosity Parameters in Config Cache
				ApplyBindingListConfiguration(m_viscosityList);

				//Construct new ViscosityList for server
				XmlDocument doc = new XmlDocument();
				XmlNode root = doc.CreateNode(XmlNodeType.Element, "SetViscosities", "");
				XmlNode viscosityListNode = doc.CreateNode(XmlNodeType.Element, "ArrayOfViscosityEntry", "");
				foreach(PropertyRepository viscosityData in m_viscosityList)
				{
					XmlNode viscosityNode = doc.CreateNode(XmlNodeType.Element, "ViscosityEntry", "");

					XmlNode nameNode = viscosityNode.AppendChild(doc.CreateNode(XmlNodeType.Element, "Name", ""));
					XmlNode viscosityValNode = viscosityNode.AppendChild(doc.CreateNode(XmlNodeType.Element, "Viscosity", ""));

					// Properties[0] is SolventName and Properties[1] is Viscosity, the order in
					// which FillViscosityBindingList and CreateNewViscosityEntry add them.
					nameNode.InnerText = viscosityData.Properties[0].Value.ToString();
					double viscosity = Convert.ToDouble(viscosityData.Properties[1].Value);
					// Invariant formatting keeps the decimal point: 45.5 is sent as "45.5".
					viscosityValNode.InnerText = Convert.ToString(viscosity, CultureInfo.InvariantCulture);
					// Rows still carrying the placeholder name are not sent.
					if(String.Compare(nameNode.InnerText,Resources.ViscosityNoNameAddedYet,false) != 0)
					{
						viscosityListNode.AppendChild(viscosityNode);
					}
				}
				root.AppendChild(viscosityListNode);

				string receivedData = null;
				m_SendReceive.SendReceive(root.OuterXml, out receivedData);
				// A non-empty reply is taken as an error text and shown to the user.
				if(!string.IsNullOrEmpty(receivedData))
				{
					MessageBox.Show(string.Format(Resources.ErrorViscosityUpdateFailed, receivedData), Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Shows conversion errors on the row instead of in the default dialog.
		/// </summary>
		private void daGrView_Viscosities_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
            DataGridView grdView = sender as DataGridView;
			if ( ( grdView != null ) && ( e.Exception != null ) ) 
			{
				grdView.CurrentRow.ErrorText = e.Exception.Message;
			}
		}

		/// <summary>
		/// Validates an edited viscosity cell. Names must pass IsValidViscosityName and be unique
		/// ignoring case; values must parse and, rounded to one decimal, lie between 20.0 and
		/// 300.0.
		/// </summary>
		private void daGrView_Viscosities_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			if((sender as DataGridView) != null && (sender as DataGridView).IsCurrentCellDirty)
			{
				DataGridView dataGridView = sender as DataGridView;
				BindingList<PropertyRepository> viscosityItemBinding = dataGridView.DataSource as BindingList<PropertyRepository>;
				PropertyData propertyToCheck = viscosityItemBinding[e.RowIndex].FindProperty(dataGridView.Columns[e.ColumnIndex].DataPropertyName);

				if(dataGridView.Columns[e.ColumnIndex].DataPropertyName == "SolventName")
				{
					string solventName = e.FormattedValue.ToString();
					if(!String.IsNullOrEmpty(solventName))
					{
						string errorReason;
						if(!IsValidViscosityName(solventName, out errorReason))
						{
							dataGridView.CurrentRow.ErrorText = errorReason;
							e.Cancel = true;
						}

						foreach(DataGridViewRow row in dataGridView.Rows)
						{
							if(row != dataGridView.CurrentRow)
							{
								string name = row.Cells[e.ColumnIndex].FormattedValue.ToString();
								// The comparison ignores case, so "Water" and "WATER" are
								// duplicates.
								if(String.Compare(name, solventName, true) == 0)
								{
									dataGridView.CurrentRow.ErrorText = Resources.ErrorViscosityDuplicateName;
									e.Cancel = true;
									break;
								}
							}
						}
					}
					else
					{
						dataGridView.CurrentRow.ErrorText = Resources.ErrorViscosityNameEmpty;
						e.Cancel = true;
					}
				}
				if(dataGridView.Columns[e.ColumnIndex].DataPropertyName == "Viscosity")
				{
					double typedViscosity;
					// Double.TryParse uses the current culture, matching what the user typed.
					if(!Double.TryParse(e.FormattedValue.ToString(), out typedViscosity))
					{
						dataGridView.CurrentRow.ErrorText = Resources.ErrorViscosityValueOutOfRange;
						e.Cancel = true;
						return;
					}
					// Rounds to one decimal: 19.96 gives 199.6 + 0.05 = 199.65, converted to 200,
					// so 20.0 is accepted; 25.04 gives 250.45, which Convert.ToInt32 rounds to
					// 250, i.e. 25.0.
					double viscosity = Convert.ToDouble(Convert.ToInt32(typedViscosity*10+0.05))/10;
					if(viscosity < 20.0 || viscosity > 300.0)
					{
						dataGridView.CurrentRow.ErrorText = Resources.ErrorViscosityValueOutOfRange;
						e.Cancel = true;
					}
				}
			}
		}

		/// <summary>
		/// Checks a viscosity name in order: the placeholder text is refused, then names with
		/// spaces, then names with characters outside letters, digits, '_' and '%' or a leading
		/// digit, using the same pattern as device names.
		/// </summary>
		private bool IsValidViscosityName(string newName, out string errorReason)
		{
			bool bValid = true;
			Regex specialChars = new Regex(@"^\d|[^a-zA-Z0-9_%]");
			errorReason = String.Empty;

			if(newName.CompareTo(Resources.ViscosityNoNameAddedYet) == 0)
			{
				errorReason = Resources.ErrorViscosityNoNameAddedYet;
				bValid = false;
			}
			else if(newName.Contains(" "))
			{
				errorReason = Resources.ErrorViscosityNameContainsWhitespaces;
				bValid = false;
			}
			else if(specialChars.Match(newName).Success)
			{
				errorReason = Resources.ErrorViscosityNameInvalidCharacters;
				bValid = false;
			}
			else if(newName[0] >= '0' && newName[0] <= '9')
			{
				errorReason = Resources.ErrorViscosityNameStartsWithDigit;
				bValid = false;
			}

			return bValid;
		}

		/// <summary>
		/// Supplies the object for a row added in the grid.
		/// </summary>
		private void m_viscosityList_AddingNew(object sender, AddingNewEventArgs e)
		{
			e.NewObject = CreateNewViscosityEntry();
		}

		/// <summary>
		/// Creates a row whose Name and Viscosity nodes are appended to the loaded viscosity
		/// document, with the placeholder name and the value 100. Returns null when that document
		/// has no ArrayOfViscosityEntry root.
		/// </summary>
		private PropertyRepository CreateNewViscosityEntry()
		{
			PropertyRepository newViscosityLine = new PropertyRepository();
			XmlNode viscosityListNode = m_viscosityXmlDocument.SelectSingleNode("ArrayOfViscosityEntry");
			if(viscosityListNode != null)
			{
				XmlNode viscosityNode = m_viscosityXmlDocument.CreateNode(XmlNodeType.Element, "ViscosityEntry", "");
				
				XmlNode nameNode = viscosityNode.AppendChild(m_viscosityXmlDocument.CreateNode(XmlNodeType.Element, "Name", ""));
				XmlNode viscosityValNode = viscosityNode.AppendChild(m_viscosityXmlDocument.CreateNode(XmlNodeType.Element, "Viscosity", ""));
				nameNode.InnerText = Resources.ViscosityNoNameAddedYet;
				viscosityValNode.InnerText = "100";

				viscosityListNode.AppendChild(viscosityNode);
				newViscosityLine.Properties.Add(BuildPropertyData("SolventName", nameNode, Type.GetType("System.String"), nameNode.InnerText));
				newViscosityLine.Properties.Add(BuildPropertyData("Viscosity", viscosityValNode,
					Type.GetType("System.Double"), Double.Parse(viscosityValNode.InnerText, CultureInfo.InvariantCulture.NumberFormat)));
				return newViscosityLine;
			}
			return null;
		}

		/// <summary>
		/// Manual flowmeter choice is possible only in demo mode; the hardware check only outside
		/// it.
		/// </summary>
		private void ActivateFlowmeterControls( bool isDemoMode )
		{
			coBo_FlowmeterType.Enabled = isDemoMode;
			buCheckFlowmeterType.Enabled = !isDemoMode;
		}

		/// <summary>
		/// Switching the flowmeter type toggles between the grid and the solvent lists, loads the
		/// simulated lists for ProFlow, and resets the flow range of the unit that has the
		/// flowmeter: unit 1 for NCS_35, unit 0 otherwise.
		/// </summary>
		private void coBo_FlowmeterType_SelectedValueChanged(object sender, EventArgs e)
		{
			ActivateViscositiesControl( coBo_FlowmeterType.SelectedIndex == 0 );
			if ( coBo_FlowmeterType.SelectedIndex == 1 ) 
			{
				SetSimulationModeProFlowSolventList();
			}
			AdaptFlowmeterFlowRange( ( m_pumpType == CfgPumpType.NCS_35 ) ? 1 : 0, ( coBo_FlowmeterType.SelectedIndex > 0 ) );
		}

		/// <summary>
		/// Reads the module configuration to update only the flowmeter settings; the button is
		/// disabled for the duration of the synchronous request.
		/// </summary>
		private void buCheckFlowmeterType_Click(object sender, EventArgs e)
		{
			buCheckFlowmeterType.Enabled = false;
			if ( !string.IsNullOrEmpty( teBo_ModuleAddress.Text ) ) 
			{
				P4000ActConfiguration actConfig = GetActConfiguration( teBo_ModuleAddress.Text, true );
				if ( !actConfig.CouldDetermineConfiguration ) 
				{
					MessageBox.Show(Resources.WarningCouldNotDetermineFlowmeterSettings, Resources.WarningCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			buCheckFlowmeterType.Enabled = true;
		}

		/// <summary>
		/// The grid and its group are shown for Classic; the sensor solvent lists for ProFlow.
		/// </summary>
		private void ActivateViscositiesControl( bool bActivated )
		{
			daGrView_Viscosities.Enabled = bActivated;
			daGrView_Viscosities.Visible = bActivated;
			grBo_Viscosities.Enabled = bActivated;
			grBo_Viscosities.Visible = bActivated;
			teBo_SolventListLeft.Visible = !bActivated;
			teBo_SolventListRight.Visible = !bActivated;
			lb_SensSolventListLeft.Visible = !bActivated;
			lb_SensSolventListRight.Visible = !bActivated;
		}

		/// <summary>
		/// When service channels are being switched on, each service name is checked against all
		/// other names, with service rows left out so a name doesn't collide with itself. Failing
		/// names are collected into one message, e.g. prefix + "'A','B'" + suffix, after the last
		/// comma is removed.
		/// </summary>
		private void chBo_ServiceChannels_Validating(object sender, CancelEventArgs e)
		{
			StringBuilder sError = new StringBuilder(Resources.DefaultSerivceChannelAlreadyPresent1);

			bool bAllChannelValid = true;
			foreach(PropertyRepository sPropRepo in m_ServiceSignalList)
			{
				PropertyData propDataName = sPropRepo.FindProperty("Name");

				string serviceDevice = propDataName.Value as string;
				if (chBo_ServiceChannels.Checked)
				{
					string errorString;
					bool bChannelValid = CheckDuplicateDeviceNames(serviceDevice, out errorString, false);
					bAllChannelValid &= bChannelValid;
					if (!bChannelValid)
					{
						sError.Append("'" + serviceDevice + "',");
					}
				}
			}

			if (!bAllChannelValid)
			{
				sError.Remove(sError.Length-1,1);
				sError.Append(Resources.DefaultSerivceChannelAlreadyPresent2);
				m_ErrorProvider.SetError(chBo_ServiceChannels, sError.ToString());
				e.Cancel = true;
			}
			else
			{
				m_ErrorProvider.SetError(chBo_ServiceChannels, String.Empty);
			}
		}

		/// <summary>
		/// Copies the checkbox state into every service entry's Enabled; FetchDevicesTabPages
		/// writes it to the nodes.
		/// </summary>
		private void chBo_ServiceChannels_Validated(object sender, EventArgs e)
		{
			foreach(PropertyRepository sPropRepo in m_ServiceSignalList)
			{
				PropertyData propDataEnabled = sPropRepo.FindProperty("Enabled");
				propDataEnabled.Value = chBo_ServiceChannels.Checked;
			}
		}

		/// <summary>
		/// Parses a GetConfig reply from the module. Error, ModelID and IsUpgrade are required; a
		/// missing or malformed one, or an Error of true, makes CouldDetermineConfiguration false.
		/// FlowmeterType and the two ProFlow solvent lists default to 0 and empty.
		/// </summary>
		internal class P4000ActConfiguration
		{
			internal P4000ActConfiguration( string xml )
			{
				try
				{
					XmlDocument doc = new XmlDocument();
					doc.LoadXml( xml );
					XmlNode errorEntry = doc.SelectSingleNode("GetConfig/Error");
					m_bError = Boolean.Parse( errorEntry.InnerText );
					XmlNode modelIdEntry = doc.SelectSingleNode("GetConfig/ModelID");
					m_modelID = (Pump4000_ModelIDs)Int32.Parse( modelIdEntry.InnerText );
					XmlNode updateEntry = doc.SelectSingleNode("GetConfig/IsUpgrade");
					m_bIs2ndGeneration = Boolean.Parse( updateEntry.InnerText );
					XmlNode flowMeterTypeEntry = doc.SelectSingleNode( "GetConfig/FlowmeterType" );
					if ( flowMeterTypeEntry != null ) 
					{
						m_flowmeterType = Int32.Parse( flowMeterTypeEntry.InnerText );
					} 
					else 
					{
						m_flowmeterType = 0;
					}
					XmlNode solventList1Entry = doc.SelectSingleNode( "GetConfig/ProFlowSolvents1" );
					if ( solventList1Entry != null ) 
					{
						m_flowmeterSolventList[ 0 ] = solventList1Entry.InnerText;
					} 
					else 
					{
						m_flowmeterSolventList[ 0 ] = string.Empty;
					}
					XmlNode solventList2Entry = doc.SelectSingleNode( "GetConfig/ProFlowSolvents2" );
					if ( solventList2Entry != null ) 
					{
						m_flowmeterSolventList[ 1 ] = solventList2Entry.InnerText;
					} 
					else 
					{
						m_flowmeterSolventList[ 1 ] = string.Empty;
					}
				}
				catch
				{
					m_bError = true;
				}
			}

			/// <summary>
			/// The model groups overlap: HPG is in both IsHPG and IsRSPump, and HPGp in both IsHPG
			/// and IsSDPump.
			/// </summary>
			internal bool IsHPG
			{
				get
				{
					return( ( m_modelID == Pump4000_ModelIDs.HPG ) || ( m_modelID == Pump4000_ModelIDs.HPG2 ) ||
						( m_modelID == Pump4000_ModelIDs.HPGp ) || ( m_modelID == Pump4000_ModelIDs.HPG2p ) );
				}
			}

			internal bool IsRSPump
			{
				get
				{
					return( ( m_modelID == Pump4000_ModelIDs.RSLC ) || ( m_modelID == Pump4000_ModelIDs.HPG ) ||
						( m_modelID == Pump4000_ModelIDs.HPG2 ) || ( m_modelID == Pump4000_ModelIDs.ISM ) );
				}
			}

			internal bool IsSDPump
			{
				get
				{
					return( ( m_modelID == Pump4000_ModelIDs.RSLCp ) || ( m_modelID == Pump4000_ModelIDs.HPGp ) ||
						( m_modelID == Pump4000_ModelIDs.HPG2p ) || ( m_modelID == Pump4000_ModelIDs.SD ) ||
						( m_modelID == Pump4000_ModelIDs.SDLC ) );
				}
			}

			internal bool IsBMPump
			{
				get
				{
					return( ( m_modelID == Pump4000_ModelIDs.RSLCp_BM ) || ( m_modelID == Pump4000_ModelIDs.SD_BM ) ||
						( m_modelID == Pump4000_ModelIDs.ISM_NCP ) );
				}
			}

			internal bool IsBXPump
			{
				get
				{
					return( m_modelID == Pump4000_ModelIDs.ISM_NCS );
				}
			}

			/// <summary>
			/// Flow range maximum by model group, checked in this order: RS 5.0, or 8.0 with the
			/// extended range; SD 10.0; the BX model 50.0; BM models and NCP 2.5; anything else
			/// 5.0.
			/// </summary>
			internal double FlowRangeMax
			{
				get
				{
					if ( IsRSPump ) 
					{
						if (!HasExtendedPressureRange )
						{
							return( 5.0 );
						}
						else 
						{
							return( 8.0 );
						}
					}
					else if ( IsSDPump )
					{
						return( 10.0 );
					}
					else if ( IsBXPump )
					{
						return( 50.0 );
					}
					else if ( IsBMPump || ( m_modelID == Pump4000_ModelIDs.NCP ) )
					{
						return( 2.5 );
					}
					else 
					{
						return( 5.0 );
					}
				}
			}

			/// <summary>
			/// Pressure range maximum in bar by model group: RS 800, or 1034.214 extended; SD, NCP
			/// and BM models other than ISM_NCP 500, or 620.561 extended; ISM_NCP 413, or 620.561
			/// extended; anything else 500.
			/// </summary>
			internal double PressureRangeMaxBar
			{
				get
				{
					if ( IsRSPump ) 
					{
						if (!HasExtendedPressureRange )
						{
							return( 800 );
						}
						else 
						{
							return( 1034.214 );
						}
					}
					else if ( IsSDPump )
					{
						if (!HasExtendedPressureRange )
						{
							return( 500 );
						}
						else
						{
							return( 620.561 );
						}
					} 
					else if ( ( IsBMPump && ( m_modelID != Pump4000_ModelIDs.ISM_NCP ) ) || ( m_modelID == Pump4000_ModelIDs.NCP ) )
					{
						if (!HasExtendedPressureRange )
						{
							return( 500 );
						}
						else
						{
							return( 620.561 );
						}
					} 
					else if ( IsBMPump && ( m_modelID == Pump4000_ModelIDs.ISM_NCP ) ) 
					{
						if (!HasExtendedPressureRange )
						{
							return( 413 );
						}
						else
						{
							return( 620.561 );
						}
					}
					else 
					{
						return( 500 );
					}
				}
			}

			/// <summary>
			/// Decimals used when storing pressure values: 0 normally and 3 for the extended range,
			/// so 1034.214 keeps its digits.
			/// </summary>
			internal int PressureRangeDigitsToStore
			{
				get
				{
					if (!HasExtendedPressureRange )
					{
						return(0);
					}
					else 
					{
						return(3);
					}
				}
			}

			/// <summary>
			/// The extended range is the IsUpgrade flag from the reply.
			/// </summary>
			internal bool HasExtendedPressureRange
			{
				get
				{
					return( m_bIs2ndGeneration );
				}
			}

			internal Pump4000_ModelIDs ModelID
			{
				get
				{
					return( m_modelID );
				}
			}

			internal bool CouldDetermineConfiguration
			{
				get
				{
					return( !m_bError );
				}
			}

			/// <summary>
			/// FlowmeterType 0 means Classic; any other number means ProFlow.
			/// </summary>
			internal string FlowMeterType
			{
				get
				{
					if ( m_flowmeterType == 0 ) 
					{
						return( "Classic" );
					}
					else 
					{
						return( "ProFlow" );
					}
				}
			}

			/// <summary>
			/// Index 0 or 1 returns the stored list; any other index returns an empty string.
			/// </summary>
			internal string GetProFlowSolventList( int idx )
			{
				if ( ( idx == 0 ) || ( idx == 1 ) )
				{
					return( m_flowmeterSolventList[ idx ] );
				} 
				else 
				{
					return( "" );
				}
			}

			private Pump4000_ModelIDs m_modelID;
			private bool m_bIs2ndGeneration;
			private bool m_bError;
			private int m_flowmeterType;
			private string[] m_flowmeterSolventList = new string[ 2 ];
		}

		/// <summary>
		/// Sends GetConfig with the address to the driver and parses the reply. When the
		/// configuration could be determined, it clamps the limits (unless only the flowmeter is
		/// wanted) and, for nano pumps with real hardware, adopts the module's flowmeter type and
		/// solvent lists. The reply must be XML, or LoadXml throws.
		/// </summary>
		private P4000ActConfiguration GetActConfiguration( string selectedAddress, bool bUpdateOnlyFlowmeter )
		{
			string receiveMessage = string.Empty;

			XmlDocument doc = new XmlDocument();
			XmlNode root = doc.CreateNode( XmlNodeType.Element, "GetConfig", "" );
			XmlNode addressNode = doc.CreateNode( XmlNodeType.Element, "USBAdress", "" );
			addressNode.InnerText = selectedAddress;
			root.AppendChild( addressNode );
			doc.AppendChild( root );
			m_SendReceive.SendReceive( root.OuterXml, out receiveMessage );
			XmlDocument returnDoc = new XmlDocument();
			returnDoc.LoadXml( receiveMessage );
			// extract message

			P4000ActConfiguration actConfiguration = new P4000ActConfiguration( receiveMessage );
			if ( actConfiguration.CouldDetermineConfiguration )
			{
				if ( !bUpdateOnlyFlowmeter ) 
				{
					AdaptPressureAndFlowLimits( actConfiguration, m_ConfigurationParser.IsDefaultConfiguration );
				}
				if ( !checkBoxVirtualMode.Checked && IsNanoPump ) 
				{
					// Setting SelectedItem raises SelectedValueChanged, whose handler may load the
					// simulated lists; the assignments below run afterwards and replace them with
					// the module's lists.
					coBo_FlowmeterType.SelectedItem = actConfiguration.FlowMeterType;
					bool bProFlow = ( actConfiguration.FlowMeterType.CompareTo( "ProFlow" ) == 0 );
					if ( bProFlow ) 
					{
						m_internalProFlowSolventListL = actConfiguration.GetProFlowSolventList( 0 );
						m_internalProFlowSolventListR = actConfiguration.GetProFlowSolventList( 1 );
						UpdateProFlowSolventListDisplay( teBo_SolventListLeft, actConfiguration.GetProFlowSolventList( 0 ) );
						UpdateProFlowSolventListDisplay( teBo_SolventListRight, actConfiguration.GetProFlowSolventList( 1 ) );
					} 
					else 
					{
						m_internalProFlowSolventListL = "";
						m_internalProFlowSolventListR = "";
						teBo_SolventListLeft.Text = "";
						teBo_SolventListRight.Text = "";
					}
					// The flow range is set for the flowmeter's unit: 1 for NCS_35, 0 otherwise.
					AdaptFlowmeterFlowRange( ( m_pumpType == CfgPumpType.NCS_35 ) ? 1 : 0, bProFlow );
				}
			} 
			return( actConfiguration );
		}

		/// <summary>
		/// Fixed lists used without hardware; UpdateProFlowSolventListDisplay shows them as
		/// "H2O,ACN80,Custom1,Custom2" and "H2O,ACN80,Custom3,Custom4".
		/// </summary>
		private void SetSimulationModeProFlowSolventList()
		{
			m_internalProFlowSolventListL = "H2O;ACN80;;;;Custom1;Custom2;;;;;;;;;;;;;;;;;;;;;;;";
			m_internalProFlowSolventListR = "H2O;ACN80;;;;Custom3;Custom4;;;;;;;;;;;;;;;;;;;;;;;";
			UpdateProFlowSolventListDisplay( teBo_SolventListLeft, m_internalProFlowSolventListL );
			UpdateProFlowSolventListDisplay( teBo_SolventListRight, m_internalProFlowSolventListR );
		}

		/// <summary>
		/// Shows a ';'-separated list as its non-empty entries joined by commas: "A;;B;" becomes
		/// "A,B". The trailing comma is removed whenever at least one entry was added.
		/// </summary>
		private void UpdateProFlowSolventListDisplay( TextBox tebo, string list )
		{
			if ( tebo != null ) 
			{
				if ( string.IsNullOrEmpty( list ) ) 
				{
					tebo.Text = "";
				} 
				else 
				{
					string[] sl = list.Split( new char[]{ ';' } );
					if ( ( sl == null ) || ( sl.Length == 0 ) )
					{
						tebo.Text = "";
					} 
					else 
					{
						StringBuilder displayValue = new StringBuilder();
						foreach ( string s in sl ) 
						{
							if ( !string.IsNullOrEmpty( s ) )
							{
								displayValue.Append( s );
								displayValue.Append( "," );
							}
						}
						if ( displayValue.Length > 1 ) 
						{
							displayValue.Remove( displayValue.Length - 1, 1 );
						}
						tebo.Text = displayValue.ToString();
					}
				}
			}
		}

		/// <summary>
		/// Applies module limits only for models where actCfg reports IsSDPump, IsRSPump, IsBMPump
		/// or the NCP model. The second unit is adapted too for DGP, but not for NCS_35.
		/// </summary>
		private void AdaptPressureAndFlowLimits( P4000ActConfiguration actCfg, bool isInitialConfiguration )
		{
			if ( ( actCfg != null ) && actCfg.CouldDetermineConfiguration && ( actCfg.IsSDPump || actCfg.IsRSPump || actCfg.IsBMPump || ( actCfg.ModelID == Pump4000_ModelIDs.NCP ) ) ) 
			{
				AdaptPressureAndFlowLimits( 0, actCfg, isInitialConfiguration );
				if ( HasSecondFlowUnit && ( m_pumpType != CfgPumpType.NCS_35 ) ) 
				{
					AdaptPressureAndFlowLimits( 1, actCfg, isInitialConfiguration );
				}
			}
		}

		/// <summary>
		/// Clamps one unit's stored limits to the module: the range maxima are replaced by the
		/// module's values and the current maxima are lowered to fit. Requires the limits node to
		/// have pressure and flow children with invariantly formatted numbers and known units.
		/// </summary>
		private void AdaptPressureAndFlowLimits( int flowIdx, P4000ActConfiguration actCfg, bool isInitialConfiguration )
		{
			XmlNode limits = m_ConfigurationParser.GetDeviceLimitsNode( m_cfgFlowUnitInternalName[ flowIdx ] );
			ConfigHelpers.FlowPressLimitsCtrl fpCtrl = ( flowIdx == 0 ) ? flowPressLimitsCtrl1 : flowPressLimitsCtrl2;

			XmlNode maxPressureNode = limits.SelectSingleNode( "Pressure/RangeMaximum" );
			double maxPressureVal = Double.Parse( maxPressureNode.InnerText, CultureInfo.InvariantCulture.NumberFormat );

			double minPressureVal = Double.Parse( limits.SelectSingleNode( "Pressure/RangeMinimum" ).InnerText, CultureInfo.InvariantCulture.NumberFormat );

			XmlNode curPresMaxNode = limits.SelectSingleNode( "Pressure/Maximum" );
			double curPresMaxVal = Double.Parse( curPresMaxNode.InnerText, CultureInfo.InvariantCulture.NumberFormat );
			XmlNode presUnitNode = limits.SelectSingleNode( "Pressure/Unit" );
			XmlNode presRangeUnit = limits.SelectSingleNode( "Pressure/RangeUnit" );

			UnitConversion converter = new UnitConversion();
			// The current pressure maximum is converted from its display unit to the range unit
			// before comparing, and converted back before storing.
			curPresMaxVal = converter.PhysUnitConvert( converter.PhysUnitFindLatin( presUnitNode.InnerText ), converter.PhysUnitFindLatin( presRangeUnit.InnerText ), curPresMaxVal );

			XmlNode maxFlowNode = limits.SelectSingleNode( "Flow/RangeMaximum" );
			double maxFlowVal = Double.Parse( maxFlowNode.InnerText, CultureInfo.InvariantCulture.NumberFormat );
			double minFlowVal = Double.Parse( limits.SelectSingleNode( "Flow/RangeMinimum" ).InnerText, CultureInfo.InvariantCulture.NumberFormat );

			XmlNode curFlowMaxNode = limits.SelectSingleNode( "Flow/Maximum" );
			double curFlowMaxVal = Double.Parse( curFlowMaxNode.InnerText, CultureInfo.InvariantCulture.NumberFormat );
			XmlNode flowRangeUnit = limits.SelectSingleNode( "Flow/RangeUnit" );
			XmlNode flowUnit = limits.SelectSingleNode( "Flow/Unit" );

			UnitConversion.PhysUnitEnum rangeUnit = converter.PhysUnitFindName( flowRangeUnit.InnerText );
			UnitConversion.PhysUnitEnum targetUnit = converter.PhysUnitFindName( flowUnit.InnerText );
			// Value of one range unit in display units: if it is 1000, a range maximum of 5.0 caps
			// the current maximum at 5000.
			double flowUnitRatio = converter.PhysUnitConvert( rangeUnit, targetUnit, 1 );

			maxPressureVal = actCfg.PressureRangeMaxBar;
			if ( curPresMaxVal > maxPressureVal ) 
			{
				curPresMaxVal = maxPressureVal;
			}
			maxFlowVal = actCfg.FlowRangeMax;
			if ( curFlowMaxVal > ( maxFlowVal * flowUnitRatio ) )  
			{
				curFlowMaxVal = ( maxFlowVal * flowUnitRatio );
			}

			// Builds "{0:f0}" or "{0:f3}" from the digit count, so 800 is stored as "800" and
			// 1034.214 as "1034.214".
			String formatString = String.Format( "{{0:f{0}}}", actCfg.PressureRangeDigitsToStore );
			maxPressureNode.InnerText = String.Format( CultureInfo.InvariantCulture, formatString, maxPressureVal );
			curPresMaxVal = converter.PhysUnitConvert( converter.PhysUnitFindLatin( presRangeUnit.InnerText ), converter.PhysUnitFindLatin( presUnitNode.InnerText ), curPresMaxVal );
			curPresMaxNode.InnerText = String.Format( CultureInfo.InvariantCulture, formatString, curPresMaxVal );

			maxFlowNode.InnerText = String.Format( CultureInfo.InvariantCulture, "{0:f2}", maxFlowVal );
			curFlowMaxNode.InnerText = String.Format( CultureInfo.InvariantCulture, "{0:f2}", curFlowMaxVal );

			// The purge flow limit (8.00 with the extended range, else 5.00) is set only for
			// driver types in IsRSPump, going by this form's driver type rather than the module's.
			if ( IsRSPump ) 
			{
				XmlNode purgeLimit = m_ConfigurationParser.GetDeviceParameterNode( m_cfgFlowUnitInternalName[ flowIdx ], "MaxPurgeFlow" );
				if ( purgeLimit != null ) 
				{
					purgeLimit.InnerText = String.Format( CultureInfo.InvariantCulture, "{0:f2}", actCfg.HasExtendedPressureRange ? 8.0 : 5.0 );
				}
			}

			// update control
			if ( !fpCtrl.Initialized ) 
			{
			    // An uninitialized control is rebound to the whole node; an initialized one only
			    // gets the new range bounds.
			    fpCtrl.LimitsNode = limits;
			} 
			else 
			{
				fpCtrl.UpdatePressureRange( minPressureVal, maxPressureVal );
				fpCtrl.UpdateFlowRange( minFlowVal, maxFlowVal );
			}
		}

		/// <summary>
		/// Sets the flow range maximum to 1.5 for ProFlow or 50.0 otherwise, lowers the current
		/// maximum to fit, and keeps the current minimum at or below it: a maximum of 10 and
		/// minimum of 2 under ProFlow become 1.50 and 1.50.
		/// </summary>
		private void AdaptFlowmeterFlowRange( int flowIdx, bool bIsProFlow )
		{
			XmlNode limits = m_ConfigurationParser.GetDeviceLimitsNode( m_cfgFlowUnitInternalName[ flowIdx ] );
			ConfigHelpers.FlowPressLimitsCtrl fpCtrl = ( flowIdx == 0 ) ? flowPressLimitsCtrl1 : flowPressLimitsCtrl2;

			XmlNode maxFlowNode = limits.SelectSingleNode( "Flow/RangeMaximum" );
			double maxFlowVal = Double.Parse( maxFlowNode.InnerText, CultureInfo.InvariantCulture.NumberFormat );
			double minFlowVal = Double.Parse( limits.SelectSingleNode( "Flow/RangeMinimum" ).InnerText, CultureInfo.InvariantCulture.NumberFormat );

			XmlNode curFlowMaxNode = limits.SelectSingleNode( "Flow/Maximum" );
			double curFlowMaxVal = Double.Parse( curFlowMaxNode.InnerText, CultureInfo.InvariantCulture.NumberFormat );
			XmlNode curFlowMinNode = limits.SelectSingleNode( "Flow/Minimum" );
			double curFlowMinVal = Double.Parse( curFlowMinNode.InnerText, CultureInfo.InvariantCulture.NumberFormat );

			maxFlowVal = ( bIsProFlow ) ? 1.5 : 50.0;
			if ( curFlowMaxVal > maxFlowVal ) 
			{
				curFlowMaxVal = maxFlowVal;
			}
			if ( curFlowMinVal > curFlowMaxVal )  
			{
				curFlowMinVal = curFlowMaxVal;
			}
			maxFlowNode.InnerText = String.Format( CultureInfo.InvariantCulture, "{0:f2}", maxFlowVal );
			curFlowMaxNode.InnerText = String.Format( CultureInfo.InvariantCulture, "{0:f2}", curFlowMaxVal );
			curFlowMinNode.InnerText = String.Format( CultureInfo.InvariantCulture, "{0:f2}", curFlowMinVal );

			// update control
			if ( !fpCtrl.Initialized ) 
			{
			    fpCtrl.LimitsNode = limits;
			} 
			else 
			{
				fpCtrl.UpdateFlowRange( minFlowVal, maxFlowVal );
			}
		}

		/// <summary>
		/// Only configurations with explicit pump link info are checked. OAS sync may be on for one
		/// unit only; otherwise the shared relay check runs.
		/// </summary>
		private void OASStrokeSettingsValidating(object sender, CancelEventArgs e)
		{
			if ( !m_ConfigurationParser.CfgVersionWithExplicitPumpLinkInfo ) 
			{
				return;
			}

			Control senderControl = sender as Control;
			if ( ( chBo_OASStrokeLeft.CheckState == CheckState.Checked ) && chBo_OASStrokeRight.Enabled && ( chBo_OASStrokeRight.CheckState == CheckState.Checked ) ) 
			{
				m_ErrorProvider.SetError( senderControl, Resources.ErrorOnlyOneOASSyncPossible );
				e.Cancel = true;
			} 
			else 
			{
				m_ErrorProvider.SetError( senderControl, null );
				CheckCommonRelaisResources( sender, e, null );
			}
		}

		private void chBo_CoronaSupport_Validating(object sender, CancelEventArgs e)
		{
			CheckCommonRelaisResources( sender, e, null );
		}

		/// <summary>
		/// Only column 0 edits of the relay grid trigger the pump link check; the edited value is
		/// taken as that relay's enabled state.
		/// </summary>
		private void daGrVi_Relays_CellValidating( object sender, DataGridViewCellValidatingEventArgs dge )
		{
			if ( ( dge != null ) && ( dge.ColumnIndex == 0 ) ) 
			{
				CheckCommonRelaisResources( sender, null, dge );
			}
		}

		/// <summary>
		/// Rules for the pump link checkboxes and the relays, called from checkbox Validating (e
		/// set) and from relay cell validation (dge set). Both Coronas together forbid any OAS
		/// sync. With two link requests, neither relay may be enabled; with one, the relay on the
		/// requesting side must be free. Returns true when nothing conflicts.
		/// </summary>
		private bool CheckCommonRelaisResources( object sender, CancelEventArgs e, DataGridViewCellValidatingEventArgs dge )
		{
			if ( !m_ConfigurationParser.CfgVersionWithExplicitPumpLinkInfo ) 
			{
				return( true );
			}

			bool bSomethingWrong = false;
			if ( ( chBo_CoronaLeft.CheckState == CheckState.Checked ) && chBo_CoronaRight.Enabled && ( chBo_CoronaRight.CheckState == CheckState.Checked ) )
			{
				if ( ( chBo_OASStrokeLeft.CheckState == CheckState.Checked ) || ( chBo_OASStrokeRight.Enabled && ( chBo_OASStrokeRight.CheckState == CheckState.Checked ) ) ) 
				{	
					m_ErrorProvider.SetError( sender as Control, Resources.ErrorTwoCoronaAndOASSync );
					bSomethingWrong = true;
				}
			}
			int pumpLinkRequestSum = 0;
			// Counts active link requests: Corona left plus OAS left gives 2, so enabling either
			// relay then reports an error.
			pumpLinkRequestSum += ( ( chBo_CoronaLeft.CheckState == CheckState.Checked ) ? 1 : 0 )
				+ ( ( chBo_CoronaRight.Enabled && ( chBo_CoronaRight.CheckState == CheckState.Checked ) ) ? 1 : 0 );
			pumpLinkRequestSum += ( ( chBo_OASStrokeLeft.CheckState == CheckState.Checked ) ? 1 : 0 )
				+ ( ( chBo_OASStrokeRight.Enabled && ( chBo_OASStrokeRight.CheckState == CheckState.Checked ) ) ? 1 : 0 );

			// compare with Relay configuration
			BindingList<PropertyRepository> relaysData = daGrVi_Relays.DataSource as BindingList<PropertyRepository>;
			// Relay checks apply only when the grid holds exactly two relays, with row 0 taken as
			// left and row 1 as right.
			if ( ( relaysData != null ) && ( relaysData.Count == 2 ) ) 
			{
				PropertyData leftRelayEnableData = relaysData[ 0 ].FindProperty( "Enabled" );
				PropertyData rightRelayEnableData = relaysData[ 1 ].FindProperty( "Enabled" );
				bool bLeftReserved = System.Convert.ToBoolean( leftRelayEnableData.Value );
				bool bRightReserved = System.Convert.ToBoolean( rightRelayEnableData.Value );
				if ( dge != null ) 
				{
					if ( dge.RowIndex == 0 ) 
					{
						// While a relay cell is being edited, its pending value replaces the
						// stored one.
						bLeftReserved = System.Convert.ToBoolean( dge.FormattedValue.ToString() );
					}
					else if ( dge.RowIndex == 1 )
					{
						bRightReserved = System.Convert.ToBoolean( dge.FormattedValue.ToString() );
					}
				}
				if ( ( pumpLinkRequestSum == 2 ) && ( bLeftReserved || bRightReserved ) ) 
				{
					// The message depends on the caller: pump link checkbox or relay grid.
					m_ErrorProvider.SetError( sender as Control, ( e != null ) ? Resources.ErrorPumpLinkReserved : Resources.ErrorIndividualRelaisReserved );
					bSomethingWrong = true;
				}
				if ( ( pumpLinkRequestSum == 1 ) ) 
				{
					if ( bLeftReserved && ( ( chBo_CoronaLeft.CheckState == CheckState.Checked ) || ( chBo_OASStrokeLeft.CheckState == CheckState.Checked ) ) ) 
					{
						m_ErrorProvider.SetError( sender as Control, ( e != null ) ? Resources.ErrorPumpLinkReserved : Resources.ErrorIndividualRelaisReserved );
						bSomethingWrong = true;
					}
					if ( bRightReserved && chBo_CoronaRight.Enabled && chBo_OASStrokeRight.Enabled ) 
					{
						if ( ( chBo_CoronaRight.CheckState == CheckState.Checked ) || ( chBo_OASStrokeRight.CheckState == CheckState.Checked ) ) 
						{
							m_ErrorProvider.SetError( sender as Control, ( e != null ) ? Resources.ErrorPumpLinkReserved : Resources.ErrorIndividualRelaisReserved );
							bSomethingWrong = true;
						}
					}
				}
			}
			if ( bSomethingWrong ) 
			{
				if ( e != null ) 
				{
					e.Cancel = true;
				} 
				else if ( dge != null ) 
				{
					dge.Cancel = true;
				}
			}
			else 
			{
                m_ErrorProvider.SetError( sender as Control, null );
			}
			return( !bSomethingWrong );
		}

		/// <summary>
		/// Standard designer dispose of the components container.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Designer container that owns the error provider and the tooltip, so they are disposed
		/// with the form.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabPage taPa_General;
		private System.Windows.Forms.TabPage taPa_Signals;
		private System.Windows.Forms.Button bu_OK;
		private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_Help;
		private System.Windows.Forms.TabPage taPa_Relays;
		private System.Windows.Forms.TabPage taPa_Inputs;
		private MyDataGridView daGrVi_Signals;
		private MyDataGridView daGrVi_Relays;
		private MyDataGridView daGrVi_Inputs;
		private System.Windows.Forms.GroupBox grBo_Connection;
		private System.Windows.Forms.TabPage taPa_Pump;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox teBo_ModuleAddress;
		private System.Windows.Forms.Button bu_BrowseHardware;
		private System.Windows.Forms.Button bu_DownloadFirmware;
		private System.Windows.Forms.GroupBox groupBox_MainDevice;
		private System.Windows.Forms.GroupBox grBo_Firmware;
		private System.Windows.Forms.ComboBox coBo_FirmwareFile;
		private System.Windows.Forms.ErrorProvider m_ErrorProvider;
		private System.Windows.Forms.ToolTip m_ToolTip;
		private System.Windows.Forms.CheckBox checkBoxVirtualMode;
		private System.Windows.Forms.TabPage taPa_DebugSignals;
		private System.Windows.Forms.GroupBox groupBoxDebugOptions;
		private System.Windows.Forms.Label labelDebugFile;
		private System.Windows.Forms.TextBox textBoxDebugFile;
		private System.Windows.Forms.CheckBox checkBoxDebugMode;
		private System.Windows.Forms.CheckBox chBo_AdditionalDebugInfo;
		private System.Windows.Forms.Label label_MainDeviceName;
		private System.Windows.Forms.TextBox teBo_MainDeviceName;
		private System.Windows.Forms.GroupBox grBo_DeviceType;
		private System.Windows.Forms.ComboBox coBo_DeviceType;
		private System.Windows.Forms.TabPage taPa_Limits1;
		private ConfigHelpers.FlowPressLimitsCtrl flowPressLimitsCtrl1;
		private System.Windows.Forms.TabPage taPa_Solvents1;
		private ConfigHelpers.PumpConfigSolventsCtrl pumpConfigSolventsCtrl1;
		private System.Windows.Forms.GroupBox grBo_Pump2;
		private System.Windows.Forms.TabPage taPa_Limits2;
		private System.Windows.Forms.TabPage taPa_Solvents2;
		private ConfigHelpers.FlowPressLimitsCtrl flowPressLimitsCtrl2;
		private ConfigHelpers.PumpConfigSolventsCtrl pumpConfigSolventsCtrl2;
		private System.Windows.Forms.TabControl taCo_ConfigOptions;
		private System.Windows.Forms.Label labelDegasserType;
		private System.Windows.Forms.ComboBox coBo_Degasser;
		private System.Windows.Forms.Label labelWPSPort2;
		private System.Windows.Forms.ComboBox coBo_WPSPurgePort2;
		private ConfigHelpers.InstrumentComboCtrl instrumentComboCtrlPump2;
		private System.Windows.Forms.TextBox teBo_PumpDeviceName2;
		private System.Windows.Forms.GroupBox grBo_Pump1;
		private System.Windows.Forms.Label labelWPSPort1;
		private System.Windows.Forms.ComboBox coBo_WPSPurgePort1;
		private System.Windows.Forms.Label labelTimebase1;
		private System.Windows.Forms.Label labelPumpName1;
		private ConfigHelpers.InstrumentComboCtrl instrumentComboCtrlPump1;
		private System.Windows.Forms.TextBox teBo_PumpDeviceName1;
		private System.Windows.Forms.Label labelTimebase2;
		private System.Windows.Forms.Label labelPumpName2;
		private System.Windows.Forms.TabPage taPa_Oven;
		private System.Windows.Forms.Label label_ColumnDeviceName;
		private System.Windows.Forms.TextBox teBo_ColumnDeviceName;
		private System.Windows.Forms.GroupBox groupBox_TemperatureChannel;
		private System.Windows.Forms.Label label_OvenChannelName;
		private System.Windows.Forms.TextBox teBo_TemperatureChannelName;
		private System.Windows.Forms.CheckBox checkBox_TemperatureChannel;
		private System.Windows.Forms.GroupBox groupBox_Valves;
		private System.Windows.Forms.Label label_ValveRight;
		private System.Windows.Forms.Label label_ValveLeft;
		private System.Windows.Forms.ComboBox coBo_ValveRight;
		private System.Windows.Forms.ComboBox coBo_ValveLeft;
		private System.Windows.Forms.TabPage taPa_EluentConsumption;
		private System.Windows.Forms.GroupBox grBo_EluentConsumption;
		private System.Windows.Forms.CheckBox chBo_ShareWasteBottle;
		private System.Windows.Forms.CheckBox chBo_ShareEluentBottles;
		private System.Windows.Forms.TabPage taPa_Viscosities;
		private System.Windows.Forms.DataGridView daGrView_Viscosities;
		private System.Windows.Forms.GroupBox grBo_DebugSignals;
		private System.Windows.Forms.DataGridView daGrVi_DebugSignals;
		private System.Windows.Forms.CheckBox chBo_ServiceChannels;
		private System.Windows.Forms.TabPage taPa_Columns;
		private System.Windows.Forms.DataGridView daGrVi_Columns;
		private System.Windows.Forms.GroupBox grBo_OAS3000PumpLink;
		private System.Windows.Forms.CheckBox chBo_OASStrokeRight;
		private System.Windows.Forms.CheckBox chBo_OASStrokeLeft;
		private System.Windows.Forms.CheckBox chBo_CoronaRight;
		private System.Windows.Forms.CheckBox chBo_CoronaLeft;
		private System.Windows.Forms.Label labelRightPumpLink;
		private System.Windows.Forms.Label labelLeftPumpLink;
		private System.Windows.Forms.Label labelEmergencyShutdownRight;
		private System.Windows.Forms.Label labelEmergencyShutdownLeft;
		private System.Windows.Forms.TextBox teBo_SolventListLeft;
		private System.Windows.Forms.Label lb_SensSolventListLeft;
		private System.Windows.Forms.Label labelFlowmeterType;
		private System.Windows.Forms.Button buCheckFlowmeterType;
		private System.Windows.Forms.ComboBox coBo_FlowmeterType;
		private System.Windows.Forms.GroupBox grBo_Viscosities;
		private System.Windows.Forms.TextBox teBo_SolventListRight;
		private System.Windows.Forms.Label lb_SensSolventListRight;

		/// <summary>
		/// Designer-built layout and event wiring; texts and positions come from the form's
		/// resources through ApplyResources. Handlers wired here are active from the start, unlike
		/// the grid handlers that InitializeEvents hooks later.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Pump4000CommonConfig));
			this.taCo_ConfigOptions = new System.Windows.Forms.TabControl();
			this.taPa_General = new System.Windows.Forms.TabPage();
			this.grBo_DeviceType = new System.Windows.Forms.GroupBox();
			this.coBo_DeviceType = new System.Windows.Forms.ComboBox();
			this.grBo_Firmware = new System.Windows.Forms.GroupBox();
			this.bu_DownloadFirmware = new System.Windows.Forms.Button();
			this.coBo_FirmwareFile = new System.Windows.Forms.ComboBox();
			this.grBo_Connection = new System.Windows.Forms.GroupBox();
			this.checkBoxVirtualMode = new System.Windows.Forms.CheckBox();
			this.bu_BrowseHardware = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.teBo_ModuleAddress = new System.Windows.Forms.TextBox();
			this.taPa_Pump = new System.Windows.Forms.TabPage();
			this.grBo_Pump1 = new System.Windows.Forms.GroupBox();
			this.labelWPSPort1 = new System.Windows.Forms.Label();
			this.coBo_WPSPurgePort1 = new System.Windows.Forms.ComboBox();
			this.labelTimebase1 = new System.Windows.Forms.Label();
			this.labelPumpName1 = new System.Windows.Forms.Label();
			this.instrumentComboCtrlPump1 = new ConfigHelpers.InstrumentComboCtrl();
			this.teBo_PumpDeviceName1 = new System.Windows.Forms.TextBox();
			this.grBo_Pump2 = new System.Windows.Forms.GroupBox();
			this.labelTimebase2 = new System.Windows.Forms.Label();
			this.labelPumpName2 = new System.Windows.Forms.Label();
			this.labelWPSPort2 = new System.Windows.Forms.Label();
			this.coBo_WPSPurgePort2 = new System.Windows.Forms.ComboBox();
			this.instrumentComboCtrlPump2 = new ConfigHelpers.InstrumentComboCtrl();
			this.teBo_PumpDeviceName2 = new System.Windows.Forms.TextBox();
			this.groupBox_MainDevice = new System.Windows.Forms.GroupBox();
			this.labelDegasserType = new System.Windows.Forms.Label();
			this.coBo_Degasser = new System.Windows.Forms.ComboBox();
			this.label_MainDeviceName = new System.Windows.Forms.Label();
			this.teBo_MainDeviceName = new System.Windows.Forms.TextBox();
			this.taPa_Limits1 = new System.Windows.Forms.TabPage();
			this.flowPressLimitsCtrl1 = new ConfigHelpers.FlowPressLimitsCtrl();
			this.taPa_Solvents1 = new System.Windows.Forms.TabPage();
			this.pumpConfigSolventsCtrl1 = new ConfigHelpers.PumpConfigSolventsCtrl();
			this.taPa_Limits2 = new System.Windows.Forms.TabPage();
			this.flowPressLimitsCtrl2 = new ConfigHelpers.FlowPressLimitsCtrl();
			this.taPa_Solvents2 = new System.Windows.Forms.TabPage();
			this.pumpConfigSolventsCtrl2 = new ConfigHelpers.PumpConfigSolventsCtrl();
			this.taPa_EluentConsumption = new System.Windows.Forms.TabPage();
			this.grBo_EluentConsumption = new System.Windows.Forms.GroupBox();
			this.chBo_ShareWasteBottle = new System.Windows.Forms.CheckBox();
			this.chBo_ShareEluentBottles = new System.Windows.Forms.CheckBox();
			this.taPa_Oven = new System.Windows.Forms.TabPage();
			this.groupBox_TemperatureChannel = new System.Windows.Forms.GroupBox();
			this.label_OvenChannelName = new System.Windows.Forms.Label();
			this.teBo_TemperatureChannelName = new System.Windows.Forms.TextBox();
			this.checkBox_TemperatureChannel = new System.Windows.Forms.CheckBox();
			this.groupBox_Valves = new System.Windows.Forms.GroupBox();
			this.label_ValveRight = new System.Windows.Forms.Label();
			this.label_ValveLeft = new System.Windows.Forms.Label();
			this.coBo_ValveRight = new System.Windows.Forms.ComboBox();
			this.coBo_ValveLeft = new System.Windows.Forms.ComboBox();
			this.label_ColumnDeviceName = new System.Windows.Forms.Label();
			this.teBo_ColumnDeviceName = new System.Windows.Forms.TextBox();
			this.taPa_Columns = new System.Windows.Forms.TabPage();
			this.daGrVi_Columns = new System.Windows.Forms.DataGridView();
			this.taPa_Signals = new System.Windows.Forms.TabPage();
			this.daGrVi_Signals = new MyDataGridView();
			this.taPa_Relays = new System.Windows.Forms.TabPage();
			this.grBo_OAS3000PumpLink = new System.Windows.Forms.GroupBox();
			this.labelEmergencyShutdownRight = new System.Windows.Forms.Label();
			this.labelEmergencyShutdownLeft = new System.Windows.Forms.Label();
			this.labelRightPumpLink = new System.Windows.Forms.Label();
			this.labelLeftPumpLink = new System.Windows.Forms.Label();
			this.chBo_CoronaRight = new System.Windows.Forms.CheckBox();
			this.chBo_CoronaLeft = new System.Windows.Forms.CheckBox();
			this.chBo_OASStrokeRight = new System.Windows.Forms.CheckBox();
			this.chBo_OASStrokeLeft = new System.Windows.Forms.CheckBox();
			this.daGrVi_Relays = new MyDataGridView();
			this.taPa_Inputs = new System.Windows.Forms.TabPage();
			this.daGrVi_Inputs = new MyDataGridView();
			this.taPa_Viscosities = new System.Windows.Forms.TabPage();
			this.teBo_SolventListRight = new System.Windows.Forms.TextBox();
			this.lb_SensSolventListRight = new System.Windows.Forms.Label();
			this.teBo_SolventListLeft = new System.Windows.Forms.TextBox();
			this.lb_SensSolventListLeft = new System.Windows.Forms.Label();
			this.labelFlowmeterType = new System.Windows.Forms.Label();
			this.buCheckFlowmeterType = new System.Windows.Forms.Button();
			this.coBo_FlowmeterType = new System.Windows.Forms.ComboBox();
			this.daGrView_Viscosities = new System.Windows.Forms.DataGridView();
			this.grBo_Viscosities = new System.Windows.Forms.GroupBox();
			this.taPa_DebugSignals = new System.Windows.Forms.TabPage();
			this.grBo_DebugSignals = new System.Windows.Forms.GroupBox();
			this.chBo_ServiceChannels = new System.Windows.Forms.CheckBox();
			this.daGrVi_DebugSignals = new System.Windows.Forms.DataGridView();
			this.groupBoxDebugOptions = new System.Windows.Forms.GroupBox();
			this.labelDebugFile = new System.Windows.Forms.Label();
			this.textBoxDebugFile = new System.Windows.Forms.TextBox();
			this.checkBoxDebugMode = new System.Windows.Forms.CheckBox();
			this.chBo_AdditionalDebugInfo = new System.Windows.Forms.CheckBox();
			this.bu_OK = new System.Windows.Forms.Button();
			this.bu_Cancel = new System.Windows.Forms.Button();
			this.bu_Help = new System.Windows.Forms.Button();
			this.m_ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.taCo_ConfigOptions.SuspendLayout();
			this.taPa_General.SuspendLayout();
			this.grBo_DeviceType.SuspendLayout();
			this.grBo_Firmware.SuspendLayout();
			this.grBo_Connection.SuspendLayout();
			this.taPa_Pump.SuspendLayout();
			this.grBo_Pump1.SuspendLayout();
			this.grBo_Pump2.SuspendLayout();
			this.groupBox_MainDevice.SuspendLayout();
			this.taPa_Limits1.SuspendLayout();
			this.taPa_Solvents1.SuspendLayout();
			this.taPa_Limits2.SuspendLayout();
			this.taPa_Solvents2.SuspendLayout();
			this.taPa_EluentConsumption.SuspendLayout();
			this.grBo_EluentConsumption.SuspendLayout();
			this.taPa_Oven.SuspendLayout();
			this.groupBox_TemperatureChannel.SuspendLayout();
			this.groupBox_Valves.SuspendLayout();
			this.taPa_Columns.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.daGrVi_Columns)).BeginInit();
			this.taPa_Signals.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.daGrVi_Signals)).BeginInit();
			this.taPa_Relays.SuspendLayout();
			this.grBo_OAS3000PumpLink.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.daGrVi_Relays)).BeginInit();
			this.taPa_Inputs.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.daGrVi_Inputs)).BeginInit();
			this.taPa_Viscosities.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.daGrView_Viscosities)).BeginInit();
			this.taPa_DebugSignals.SuspendLayout();
			this.grBo_DebugSignals.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.daGrVi_DebugSignals)).BeginInit();
			this.groupBoxDebugOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// taCo_ConfigOptions
			// 
			this.taCo_ConfigOptions.Controls.Add(this.taPa_General);
			this.taCo_ConfigOptions.Controls.Add(this.taPa_Pump);
			this.taCo_ConfigOptions.Controls.Add(this.taPa_Limits1);
			this.taCo_ConfigOptions.Controls.Add(this.taPa_Solvents1);
			this.taCo_ConfigOptions.Controls.Add(this.taPa_Limits2);
			this.taCo_ConfigOptions.Controls.Add(this.taPa_Solvents2);
			this.taCo_ConfigOptions.Controls.Add(this.taPa_EluentConsumption);
			this.taCo_ConfigOptions.Controls.Add(this.taPa_Oven);
			this.taCo_ConfigOptions.Controls.Add(this.taPa_Columns);
			this.taCo_ConfigOptions.Controls.Add(this.taPa_Signals);
			this.taCo_ConfigOptions.Controls.Add(this.taPa_Relays);
			this.taCo_ConfigOptions.Controls.Add(this.taPa_Inputs);
			this.taCo_ConfigOptions.Controls.Add(this.taPa_Viscosities);
			this.taCo_ConfigOptions.Controls.Add(this.taPa_DebugSignals);
			resources.ApplyResources(this.taCo_ConfigOptions, "taCo_ConfigOptions");
			this.taCo_ConfigOptions.Multiline = true;
			this.taCo_ConfigOptions.Name = "taCo_ConfigOptions";
			this.taCo_ConfigOptions.SelectedIndex = 0;
			// 
			// taPa_General
			// 
			this.taPa_General.Controls.Add(this.grBo_DeviceType);
			this.taPa_General.Controls.Add(this.grBo_Firmware);
			this.taPa_General.Controls.Add(this.grBo_Connection);
			resources.ApplyResources(this.taPa_General, "taPa_General");
			this.taPa_General.Name = "taPa_General";
			this.taPa_General.UseVisualStyleBackColor = true;
			this.taPa_General.MouseHover += new System.EventHandler(this.taPa_General_MouseHover);
			// 
			// grBo_DeviceType
			// 
			this.grBo_DeviceType.Controls.Add(this.coBo_DeviceType);
			resources.ApplyResources(this.grBo_DeviceType, "grBo_DeviceType");
			this.grBo_DeviceType.Name = "grBo_DeviceType";
			this.grBo_DeviceType.TabStop = false;
			// 
			// coBo_DeviceType
			// 
			this.coBo_DeviceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.coBo_DeviceType.FormattingEnabled = true;
			resources.ApplyResources(this.coBo_DeviceType, "coBo_DeviceType");
			this.coBo_DeviceType.Name = "coBo_DeviceType";
			this.coBo_DeviceType.SelectedIndexChanged += new System.EventHandler(this.coBo_DeviceType_SelectedIndexChanged);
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
			// grBo_Connection
			// 
			this.grBo_Connection.Controls.Add(this.checkBoxVirtualMode);
			this.grBo_Connection.Controls.Add(this.bu_BrowseHardware);
			this.grBo_Connection.Controls.Add(this.label1);
			this.grBo_Connection.Controls.Add(this.teBo_ModuleAddress);
			resources.ApplyResources(this.grBo_Connection, "grBo_Connection");
			this.grBo_Connection.Name = "grBo_Connection";
			this.grBo_Connection.TabStop = false;
			// 
			// checkBoxVirtualMode
			// 
			resources.ApplyResources(this.checkBoxVirtualMode, "checkBoxVirtualMode");
			this.checkBoxVirtualMode.Name = "checkBoxVirtualMode";
			this.checkBoxVirtualMode.UseVisualStyleBackColor = true;
			this.checkBoxVirtualMode.CheckedChanged += new System.EventHandler(this.checkBoxVirtualMode_CheckedChanged);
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
			// taPa_Pump
			// 
			this.taPa_Pump.Controls.Add(this.grBo_Pump1);
			this.taPa_Pump.Controls.Add(this.grBo_Pump2);
			this.taPa_Pump.Controls.Add(this.groupBox_MainDevice);
			resources.ApplyResources(this.taPa_Pump, "taPa_Pump");
			this.taPa_Pump.Name = "taPa_Pump";
			this.taPa_Pump.UseVisualStyleBackColor = true;
			// 
			// grBo_Pump1
			// 
			this.grBo_Pump1.Controls.Add(this.labelWPSPort1);
			this.grBo_Pump1.Controls.Add(this.coBo_WPSPurgePort1);
			this.grBo_Pump1.Controls.Add(this.labelTimebase1);
			this.grBo_Pump1.Controls.Add(this.labelPumpName1);
			this.grBo_Pump1.Controls.Add(this.instrumentComboCtrlPump1);
			this.grBo_Pump1.Controls.Add(this.teBo_PumpDeviceName1);
			resources.ApplyResources(this.grBo_Pump1, "grBo_Pump1");
			this.grBo_Pump1.Name = "grBo_Pump1";
			this.grBo_Pump1.TabStop = false;
			// 
			// labelWPSPort1
			// 
			resources.ApplyResources(this.labelWPSPort1, "labelWPSPort1");
			this.labelWPSPort1.Name = "labelWPSPort1";
			// 
			// coBo_WPSPurgePort1
			// 
			this.coBo_WPSPurgePort1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.coBo_WPSPurgePort1.FormattingEnabled = true;
			resources.ApplyResources(this.coBo_WPSPurgePort1, "coBo_WPSPurgePort1");
			this.coBo_WPSPurgePort1.Name = "coBo_WPSPurgePort1";
			this.coBo_WPSPurgePort1.SelectedIndexChanged += new System.EventHandler(this.coBo_WPSPurgePort_SelectedIndexChanged);
			this.coBo_WPSPurgePort1.Validating += new System.ComponentModel.CancelEventHandler(this.coBo_WPSPurgePort_Validating);
			// 
			// labelTimebase1
			// 
			resources.ApplyResources(this.labelTimebase1, "labelTimebase1");
			this.labelTimebase1.Name = "labelTimebase1";
			// 
			// labelPumpName1
			// 
			resources.ApplyResources(this.labelPumpName1, "labelPumpName1");
			this.labelPumpName1.Name = "labelPumpName1";
			// 
			// instrumentComboCtrlPump1
			// 
			this.instrumentComboCtrlPump1.InstrumentMap = ((long)(0));
			resources.ApplyResources(this.instrumentComboCtrlPump1, "instrumentComboCtrlPump1");
			this.instrumentComboCtrlPump1.Name = "instrumentComboCtrlPump1";
			// 
			// teBo_PumpDeviceName1
			// 
			resources.ApplyResources(this.teBo_PumpDeviceName1, "teBo_PumpDeviceName1");
			this.teBo_PumpDeviceName1.Name = "teBo_PumpDeviceName1";
			this.teBo_PumpDeviceName1.Validating += new System.ComponentModel.CancelEventHandler(this.teBo_PumpDeviceName_Validating);
			this.teBo_PumpDeviceName1.Validated += new System.EventHandler(this.teBo_PumpDeviceName_Validated);
			// 
			// grBo_Pump2
			// 
			this.grBo_Pump2.Controls.Add(this.labelTimebase2);
			this.grBo_Pump2.Controls.Add(this.labelPumpName2);
			this.grBo_Pump2.Controls.Add(this.labelWPSPort2);
			this.grBo_Pump2.Controls.Add(this.coBo_WPSPurgePort2);
			this.grBo_Pump2.Controls.Add(this.instrumentComboCtrlPump2);
			this.grBo_Pump2.Controls.Add(this.teBo_PumpDeviceName2);
			resources.ApplyResources(this.grBo_Pump2, "grBo_Pump2");
			this.grBo_Pump2.Name = "grBo_Pump2";
			this.grBo_Pump2.TabStop = false;
			// 
			// labelTimebase2
			// 
			resources.ApplyResources(this.labelTimebase2, "labelTimebase2");
			this.labelTimebase2.Name = "labelTimebase2";
			// 
			// labelPumpName2
			// 
			resources.ApplyResources(this.labelPumpName2, "labelPumpName2");
			this.labelPumpName2.Name = "labelPumpName2";
			// 
			// labelWPSPort2
			// 
			resources.ApplyResources(this.labelWPSPort2, "labelWPSPort2");
			this.labelWPSPort2.Name = "labelWPSPort2";
			// 
			// coBo_WPSPurgePort2
			// 
			this.coBo_WPSPurgePort2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.coBo_WPSPurgePort2.FormattingEnabled = true;
			resources.ApplyResources(this.coBo_WPSPurgePort2, "coBo_WPSPurgePort2");
			this.coBo_WPSPurgePort2.Name = "coBo_WPSPurgePort2";
			this.coBo_WPSPurgePort2.Validating += new System.ComponentModel.CancelEventHandler(this.coBo_WPSPurgePort_Validating);
			// 
			// instrumentComboCtrlPump2
			// 
			this.instrumentComboCtrlPump2.InstrumentMap = ((long)(0));
			resources.ApplyResources(this.instrumentComboCtrlPump2, "instrumentComboCtrlPump2");
			this.instrumentComboCtrlPump2.Name = "instrumentComboCtrlPump2";
			// 
			// teBo_PumpDeviceName2
			// 
			resources.ApplyResources(this.teBo_PumpDeviceName2, "teBo_PumpDeviceName2");
			this.teBo_PumpDeviceName2.Name = "teBo_PumpDeviceName2";
			this.teBo_PumpDeviceName2.Validating += new System.ComponentModel.CancelEventHandler(this.teBo_PumpDeviceName_Validating);
			this.teBo_PumpDeviceName2.Validated += new System.EventHandler(this.teBo_PumpDeviceName_Validated);
			// 
			// groupBox_MainDevice
			// 
			this.groupBox_MainDevice.Controls.Add(this.labelDegasserType);
			this.groupBox_MainDevice.Controls.Add(this.coBo_Degasser);
			this.groupBox_MainDevice.Controls.Add(this.label_MainDeviceName);
			this.groupBox_MainDevice.Controls.Add(this.teBo_MainDeviceName);
			resources.ApplyResources(this.groupBox_MainDevice, "groupBox_MainDevice");
			this.groupBox_MainDevice.Name = "groupBox_MainDevice";
			this.groupBox_MainDevice.TabStop = false;
			// 
			// labelDegasserType
			// 
			resources.ApplyResources(this.labelDegasserType, "labelDegasserType");
			this.labelDegasserType.Name = "labelDegasserType";
			// 
			// coBo_Degasser
			// 
			this.coBo_Degasser.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.coBo_Degasser.FormattingEnabled = true;
			resources.ApplyResources(this.coBo_Degasser, "coBo_Degasser");
			this.coBo_Degasser.Name = "coBo_Degasser";
			// 
			// label_MainDeviceName
			// 
			resources.ApplyResources(this.label_MainDeviceName, "label_MainDeviceName");
			this.label_MainDeviceName.Name = "label_MainDeviceName";
			// 
			// teBo_MainDeviceName
			// 
			resources.ApplyResources(this.teBo_MainDeviceName, "teBo_MainDeviceName");
			this.teBo_MainDeviceName.Name = "teBo_MainDeviceName";
			this.teBo_MainDeviceName.Validating += new System.ComponentModel.CancelEventHandler(this.teBo_MainDeviceName_Validating);
			this.teBo_MainDeviceName.Validated += new System.EventHandler(this.teBo_MainDeviceName_Validated);
			// 
			// taPa_Limits1
			// 
			this.taPa_Limits1.Controls.Add(this.flowPressLimitsCtrl1);
			resources.ApplyResources(this.taPa_Limits1, "taPa_Limits1");
			this.taPa_Limits1.Name = "taPa_Limits1";
			this.taPa_Limits1.UseVisualStyleBackColor = true;
			// 
			// flowPressLimitsCtrl1
			// 
			this.flowPressLimitsCtrl1.LimitsNode = null;
			resources.ApplyResources(this.flowPressLimitsCtrl1, "flowPressLimitsCtrl1");
			this.flowPressLimitsCtrl1.MayChangeFlowUnit = false;
			this.flowPressLimitsCtrl1.Name = "flowPressLimitsCtrl1";
			// 
			// taPa_Solvents1
			// 
			this.taPa_Solvents1.Controls.Add(this.pumpConfigSolventsCtrl1);
			resources.ApplyResources(this.taPa_Solvents1, "taPa_Solvents1");
			this.taPa_Solvents1.Name = "taPa_Solvents1";
			this.taPa_Solvents1.UseVisualStyleBackColor = true;
			// 
			// pumpConfigSolventsCtrl1
			// 
			resources.ApplyResources(this.pumpConfigSolventsCtrl1, "pumpConfigSolventsCtrl1");
			this.pumpConfigSolventsCtrl1.MaxNumberOfSolvents = 6;
			this.pumpConfigSolventsCtrl1.Name = "pumpConfigSolventsCtrl1";
			this.pumpConfigSolventsCtrl1.SolventsNode = null;
			// 
			// taPa_Limits2
			// 
			this.taPa_Limits2.Controls.Add(this.flowPressLimitsCtrl2);
			resources.ApplyResources(this.taPa_Limits2, "taPa_Limits2");
			this.taPa_Limits2.Name = "taPa_Limits2";
			this.taPa_Limits2.UseVisualStyleBackColor = true;
			// 
			// flowPressLimitsCtrl2
			// 
			this.flowPressLimitsCtrl2.LimitsNode = null;
			resources.ApplyResources(this.flowPressLimitsCtrl2, "flowPressLimitsCtrl2");
			this.flowPressLimitsCtrl2.MayChangeFlowUnit = false;
			this.flowPressLimitsCtrl2.Name = "flowPressLimitsCtrl2";
			// 
			// taPa_Solvents2
			// 
			this.taPa_Solvents2.Controls.Add(this.pumpConfigSolventsCtrl2);
			resources.ApplyResources(this.taPa_Solvents2, "taPa_Solvents2");
			this.taPa_Solvents2.Name = "taPa_Solvents2";
			this.taPa_Solvents2.UseVisualStyleBackColor = true;
			// 
			// pumpConfigSolventsCtrl2
			// 
			resources.ApplyResources(this.pumpConfigSolventsCtrl2, "pumpConfigSolventsCtrl2");
			this.pumpConfigSolventsCtrl2.MaxNumberOfSolvents = 6;
			this.pumpConfigSolventsCtrl2.Name = "pumpConfigSolventsCtrl2";
			this.pumpConfigSolventsCtrl2.SolventsNode = null;
			// 
			// taPa_EluentConsumption
			// 
			this.taPa_EluentConsumption.Controls.Add(this.grBo_EluentConsumption);
			resources.ApplyResources(this.taPa_EluentConsumption, "taPa_EluentConsumption");
			this.taPa_EluentConsumption.Name = "taPa_EluentConsumption";
			this.taPa_EluentConsumption.UseVisualStyleBackColor = true;
			// 
			// grBo_EluentConsumption
			// 
			this.grBo_EluentConsumption.Controls.Add(this.chBo_ShareWasteBottle);
			this.grBo_EluentConsumption.Controls.Add(this.chBo_ShareEluentBottles);
			resources.ApplyResources(this.grBo_EluentConsumption, "grBo_EluentConsumption");
			this.grBo_EluentConsumption.Name = "grBo_EluentConsumption";
			this.grBo_EluentConsumption.TabStop = false;
			this.m_ToolTip.SetToolTip(this.grBo_EluentConsumption, resources.GetString("grBo_EluentConsumption.ToolTip"));
			// 
			// chBo_ShareWasteBottle
			// 
			resources.ApplyResources(this.chBo_ShareWasteBottle, "chBo_ShareWasteBottle");
			this.chBo_ShareWasteBottle.Name = "chBo_ShareWasteBottle";
			this.chBo_ShareWasteBottle.UseVisualStyleBackColor = true;
			// 
			// chBo_ShareEluentBottles
			// 
			resources.ApplyResources(this.chBo_ShareEluentBottles, "chBo_ShareEluentBottles");
			this.chBo_ShareEluentBottles.Name = "chBo_ShareEluentBottles";
			this.chBo_ShareEluentBottles.UseVisualStyleBackColor = true;
			// 
			// taPa_Oven
			// 
			this.taPa_Oven.Controls.Add(this.groupBox_TemperatureChannel);
			this.taPa_Oven.Controls.Add(this.groupBox_Valves);
			this.taPa_Oven.Controls.Add(this.label_ColumnDeviceName);
			this.taPa_Oven.Controls.Add(this.teBo_ColumnDeviceName);
			resources.ApplyResources(this.taPa_Oven, "taPa_Oven");
			this.taPa_Oven.Name = "taPa_Oven";
			this.taPa_Oven.UseVisualStyleBackColor = true;
			// 
			// groupBox_TemperatureChannel
			// 
			this.groupBox_TemperatureChannel.Controls.Add(this.label_OvenChannelName);
			this.groupBox_TemperatureChannel.Controls.Add(this.teBo_TemperatureChannelName);
			this.groupBox_TemperatureChannel.Controls.Add(this.checkBox_TemperatureChannel);
			resources.ApplyResources(this.groupBox_TemperatureChannel, "groupBox_TemperatureChannel");
			this.groupBox_TemperatureChannel.Name = "groupBox_TemperatureChannel";
			this.groupBox_TemperatureChannel.TabStop = false;
			// 
			// label_OvenChannelName
			// 
			resources.ApplyResources(this.label_OvenChannelName, "label_OvenChannelName");
			this.label_OvenChannelName.Name = "label_OvenChannelName";
			// 
			// teBo_TemperatureChannelName
			// 
			resources.ApplyResources(this.teBo_TemperatureChannelName, "teBo_TemperatureChannelName");
			this.teBo_TemperatureChannelName.Name = "teBo_TemperatureChannelName";
			this.teBo_TemperatureChannelName.Validating += new System.ComponentModel.CancelEventHandler(this.teBo_TemperatureChannelName_Validating);
			this.teBo_TemperatureChannelName.Validated += new System.EventHandler(this.teBo_TemperatureChannelName_Validated);
			// 
			// checkBox_TemperatureChannel
			// 
			resources.ApplyResources(this.checkBox_TemperatureChannel, "checkBox_TemperatureChannel");
			this.checkBox_TemperatureChannel.Name = "checkBox_TemperatureChannel";
			this.checkBox_TemperatureChannel.UseVisualStyleBackColor = true;
			// 
			// groupBox_Valves
			// 
			this.groupBox_Valves.Controls.Add(this.label_ValveRight);
			this.groupBox_Valves.Controls.Add(this.label_ValveLeft);
			this.groupBox_Valves.Controls.Add(this.coBo_ValveRight);
			this.groupBox_Valves.Controls.Add(this.coBo_ValveLeft);
			resources.ApplyResources(this.groupBox_Valves, "groupBox_Valves");
			this.groupBox_Valves.Name = "groupBox_Valves";
			this.groupBox_Valves.TabStop = false;
			// 
			// label_ValveRight
			// 
			resources.ApplyResources(this.label_ValveRight, "label_ValveRight");
			this.label_ValveRight.Name = "label_ValveRight";
			// 
			// label_ValveLeft
			// 
			resources.ApplyResources(this.label_ValveLeft, "label_ValveLeft");
			this.label_ValveLeft.Name = "label_ValveLeft";
			// 
			// coBo_ValveRight
			// 
			this.coBo_ValveRight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.coBo_ValveRight.FormattingEnabled = true;
			resources.ApplyResources(this.coBo_ValveRight, "coBo_ValveRight");
			this.coBo_ValveRight.Name = "coBo_ValveRight";
			// 
			// coBo_ValveLeft
			// 
			this.coBo_ValveLeft.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.coBo_ValveLeft.FormattingEnabled = true;
			resources.ApplyResources(this.coBo_ValveLeft, "coBo_ValveLeft");
			this.coBo_ValveLeft.Name = "coBo_ValveLeft";
			// 
			// label_ColumnDeviceName
			// 
			resources.ApplyResources(this.label_ColumnDeviceName, "label_ColumnDeviceName");
			this.label_ColumnDeviceName.Name = "label_ColumnDeviceName";
			// 
			// teBo_ColumnDeviceName
			// 
			resources.ApplyResources(this.teBo_ColumnDeviceName, "teBo_ColumnDeviceName");
			this.teBo_ColumnDeviceName.Name = "teBo_ColumnDeviceName";
			this.teBo_ColumnDeviceName.Validating += new System.ComponentModel.CancelEventHandler(this.teBo_ColumnDeviceName_Validating);
			this.teBo_ColumnDeviceName.Validated += new System.EventHandler(this.teBo_ColumnDeviceName_Validated);
			// 
			// taPa_Columns
			// 
			this.taPa_Columns.Controls.Add(this.daGrVi_Columns);
			resources.ApplyResources(this.taPa_Columns, "taPa_Columns");
			this.taPa_Columns.Name = "taPa_Columns";
			this.taPa_Columns.UseVisualStyleBackColor = true;
			// 
			// daGrVi_Columns
			// 
			this.daGrVi_Columns.AllowUserToAddRows = false;
			this.daGrVi_Columns.AllowUserToDeleteRows = false;
			this.daGrVi_Columns.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.daGrVi_Columns.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			resources.ApplyResources(this.daGrVi_Columns, "daGrVi_Columns");
			this.daGrVi_Columns.Name = "daGrVi_Columns";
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
			this.daGrVi_Signals.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.daGrVi_Signals.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			resources.ApplyResources(this.daGrVi_Signals, "daGrVi_Signals");
			this.daGrVi_Signals.Name = "daGrVi_Signals";
			this.daGrVi_Signals.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			this.daGrVi_Signals.StandardTab = true;
			// 
			// taPa_Relays
			// 
			this.taPa_Relays.Controls.Add(this.grBo_OAS3000PumpLink);
			this.taPa_Relays.Controls.Add(this.daGrVi_Relays);
			resources.ApplyResources(this.taPa_Relays, "taPa_Relays");
			this.taPa_Relays.Name = "taPa_Relays";
			this.taPa_Relays.UseVisualStyleBackColor = true;
			// 
			// grBo_OAS3000PumpLink
			// 
			this.grBo_OAS3000PumpLink.Controls.Add(this.labelEmergencyShutdownRight);
			this.grBo_OAS3000PumpLink.Controls.Add(this.labelEmergencyShutdownLeft);
			this.grBo_OAS3000PumpLink.Controls.Add(this.labelRightPumpLink);
			this.grBo_OAS3000PumpLink.Controls.Add(this.labelLeftPumpLink);
			this.grBo_OAS3000PumpLink.Controls.Add(this.chBo_CoronaRight);
			this.grBo_OAS3000PumpLink.Controls.Add(this.chBo_CoronaLeft);
			this.grBo_OAS3000PumpLink.Controls.Add(this.chBo_OASStrokeRight);
			this.grBo_OAS3000PumpLink.Controls.Add(this.chBo_OASStrokeLeft);
			resources.ApplyResources(this.grBo_OAS3000PumpLink, "grBo_OAS3000PumpLink");
			this.grBo_OAS3000PumpLink.Name = "grBo_OAS3000PumpLink";
			this.grBo_OAS3000PumpLink.TabStop = false;
			// 
			// labelEmergencyShutdownRight
			// 
			resources.ApplyResources(this.labelEmergencyShutdownRight, "labelEmergencyShutdownRight");
			this.labelEmergencyShutdownRight.Name = "labelEmergencyShutdownRight";
			// 
			// labelEmergencyShutdownLeft
			// 
			resources.ApplyResources(this.labelEmergencyShutdownLeft, "labelEmergencyShutdownLeft");
			this.labelEmergencyShutdownLeft.Name = "labelEmergencyShutdownLeft";
			// 
			// labelRightPumpLink
			// 
			resources.ApplyResources(this.labelRightPumpLink, "labelRightPumpLink");
			this.labelRightPumpLink.Name = "labelRightPumpLink";
			// 
			// labelLeftPumpLink
			// 
			resources.ApplyResources(this.labelLeftPumpLink, "labelLeftPumpLink");
			this.labelLeftPumpLink.Name = "labelLeftPumpLink";
			// 
			// chBo_CoronaRight
			// 
			resources.ApplyResources(this.chBo_CoronaRight, "chBo_CoronaRight");
			this.chBo_CoronaRight.Name = "chBo_CoronaRight";
			this.chBo_CoronaRight.UseVisualStyleBackColor = true;
			// 
			// chBo_CoronaLeft
			// 
			resources.ApplyResources(this.chBo_CoronaLeft, "chBo_CoronaLeft");
			this.chBo_CoronaLeft.Name = "chBo_CoronaLeft";
			this.chBo_CoronaLeft.UseVisualStyleBackColor = true;
			// 
			// chBo_OASStrokeRight
			// 
			resources.ApplyResources(this.chBo_OASStrokeRight, "chBo_OASStrokeRight");
			this.chBo_OASStrokeRight.Name = "chBo_OASStrokeRight";
			this.chBo_OASStrokeRight.UseVisualStyleBackColor = true;
			// 
			// chBo_OASStrokeLeft
			// 
			resources.ApplyResources(this.chBo_OASStrokeLeft, "chBo_OASStrokeLeft");
			this.chBo_OASStrokeLeft.Name = "chBo_OASStrokeLeft";
			this.chBo_OASStrokeLeft.UseVisualStyleBackColor = true;
			// 
			// daGrVi_Relays
			// 
			this.daGrVi_Relays.AllowUserToAddRows = false;
			this.daGrVi_Relays.AllowUserToDeleteRows = false;
			this.daGrVi_Relays.AllowUserToOrderColumns = true;
			this.daGrVi_Relays.AllowUserToResizeRows = false;
			this.daGrVi_Relays.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.daGrVi_Relays.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			resources.ApplyResources(this.daGrVi_Relays, "daGrVi_Relays");
			this.daGrVi_Relays.Name = "daGrVi_Relays";
			this.daGrVi_Relays.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			this.daGrVi_Relays.StandardTab = true;
			// 
			// taPa_Inputs
			// 
			this.taPa_Inputs.Controls.Add(this.daGrVi_Inputs);
			resources.ApplyResources(this.taPa_Inputs, "taPa_Inputs");
			this.taPa_Inputs.Name = "taPa_Inputs";
			this.taPa_Inputs.UseVisualStyleBackColor = true;
			// 
			// daGrVi_Inputs
			// 
			this.daGrVi_Inputs.AllowUserToAddRows = false;
			this.daGrVi_Inputs.AllowUserToDeleteRows = false;
			this.daGrVi_Inputs.AllowUserToOrderColumns = true;
			this.daGrVi_Inputs.AllowUserToResizeRows = false;
			this.daGrVi_Inputs.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.daGrVi_Inputs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			resources.ApplyResources(this.daGrVi_Inputs, "daGrVi_Inputs");
			this.daGrVi_Inputs.Name = "daGrVi_Inputs";
			this.daGrVi_Inputs.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			this.daGrVi_Inputs.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.daGrVi_Inputs.StandardTab = true;
			// 
			// taPa_Viscosities
			// 
			this.taPa_Viscosities.Controls.Add(this.teBo_SolventListRight);
			this.taPa_Viscosities.Controls.Add(this.lb_SensSolventListRight);
			this.taPa_Viscosities.Controls.Add(this.teBo_SolventListLeft);
			this.taPa_Viscosities.Controls.Add(this.lb_SensSolventListLeft);
			this.taPa_Viscosities.Controls.Add(this.labelFlowmeterType);
			this.taPa_Viscosities.Controls.Add(this.buCheckFlowmeterType);
			this.taPa_Viscosities.Controls.Add(this.coBo_FlowmeterType);
			this.taPa_Viscosities.Controls.Add(this.daGrView_Viscosities);
			this.taPa_Viscosities.Controls.Add(this.grBo_Viscosities);
			resources.ApplyResources(this.taPa_Viscosities, "taPa_Viscosities");
			this.taPa_Viscosities.Name = "taPa_Viscosities";
			this.taPa_Viscosities.UseVisualStyleBackColor = true;
			// 
			// teBo_SolventListRight
			// 
			resources.ApplyResources(this.teBo_SolventListRight, "teBo_SolventListRight");
			this.teBo_SolventListRight.Name = "teBo_SolventListRight";
			this.teBo_SolventListRight.ReadOnly = true;
			// 
			// lb_SensSolventListRight
			// 
			resources.ApplyResources(this.lb_SensSolventListRight, "lb_SensSolventListRight");
			this.lb_SensSolventListRight.Name = "lb_SensSolventListRight";
			// 
			// teBo_SolventListLeft
			// 
			resources.ApplyResources(this.teBo_SolventListLeft, "teBo_SolventListLeft");
			this.teBo_SolventListLeft.Name = "teBo_SolventListLeft";
			this.teBo_SolventListLeft.ReadOnly = true;
			// 
			// lb_SensSolventListLeft
			// 
			resources.ApplyResources(this.lb_SensSolventListLeft, "lb_SensSolventListLeft");
			this.lb_SensSolventListLeft.Name = "lb_SensSolventListLeft";
			// 
			// labelFlowmeterType
			// 
			resources.ApplyResources(this.labelFlowmeterType, "labelFlowmeterType");
			this.labelFlowmeterType.Name = "labelFlowmeterType";
			// 
			// buCheckFlowmeterType
			// 
			resources.ApplyResources(this.buCheckFlowmeterType, "buCheckFlowmeterType");
			this.buCheckFlowmeterType.Name = "buCheckFlowmeterType";
			this.buCheckFlowmeterType.UseVisualStyleBackColor = true;
			this.buCheckFlowmeterType.Click += new System.EventHandler(this.buCheckFlowmeterType_Click);
			// 
			// coBo_FlowmeterType
			// 
			this.coBo_FlowmeterType.FormattingEnabled = true;
			resources.ApplyResources(this.coBo_FlowmeterType, "coBo_FlowmeterType");
			this.coBo_FlowmeterType.Name = "coBo_FlowmeterType";
			this.coBo_FlowmeterType.SelectedValueChanged += new System.EventHandler(this.coBo_FlowmeterType_SelectedValueChanged);
			// 
			// daGrView_Viscosities
			// 
			this.daGrView_Viscosities.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			resources.ApplyResources(this.daGrView_Viscosities, "daGrView_Viscosities");
			this.daGrView_Viscosities.Name = "daGrView_Viscosities";
			// 
			// grBo_Viscosities
			// 
			resources.ApplyResources(this.grBo_Viscosities, "grBo_Viscosities");
			this.grBo_Viscosities.Name = "grBo_Viscosities";
			this.grBo_Viscosities.TabStop = false;
			// 
			// taPa_DebugSignals
			// 
			this.taPa_DebugSignals.Controls.Add(this.grBo_DebugSignals);
			this.taPa_DebugSignals.Controls.Add(this.groupBoxDebugOptions);
			resources.ApplyResources(this.taPa_DebugSignals, "taPa_DebugSignals");
			this.taPa_DebugSignals.Name = "taPa_DebugSignals";
			this.taPa_DebugSignals.UseVisualStyleBackColor = true;
			// 
			// grBo_DebugSignals
			// 
			this.grBo_DebugSignals.Controls.Add(this.chBo_ServiceChannels);
			this.grBo_DebugSignals.Controls.Add(this.daGrVi_DebugSignals);
			resources.ApplyResources(this.grBo_DebugSignals, "grBo_DebugSignals");
			this.grBo_DebugSignals.Name = "grBo_DebugSignals";
			this.grBo_DebugSignals.TabStop = false;
			// 
			// chBo_ServiceChannels
			// 
			resources.ApplyResources(this.chBo_ServiceChannels, "chBo_ServiceChannels");
			this.chBo_ServiceChannels.Name = "chBo_ServiceChannels";
			this.chBo_ServiceChannels.UseVisualStyleBackColor = true;
			this.chBo_ServiceChannels.Validating += new System.ComponentModel.CancelEventHandler(this.chBo_ServiceChannels_Validating);
			this.chBo_ServiceChannels.Validated += new System.EventHandler(this.chBo_ServiceChannels_Validated);
			// 
			// daGrVi_DebugSignals
			// 
			this.daGrVi_DebugSignals.AllowUserToAddRows = false;
			this.daGrVi_DebugSignals.AllowUserToDeleteRows = false;
			this.daGrVi_DebugSignals.AllowUserToOrderColumns = true;
			this.daGrVi_DebugSignals.AllowUserToResizeRows = false;
			this.daGrVi_DebugSignals.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.daGrVi_DebugSignals.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			resources.ApplyResources(this.daGrVi_DebugSignals, "daGrVi_DebugSignals");
			this.daGrVi_DebugSignals.Name = "daGrVi_DebugSignals";
			this.daGrVi_DebugSignals.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			this.daGrVi_DebugSignals.StandardTab = true;
			// 
			// groupBoxDebugOptions
			// 
			this.groupBoxDebugOptions.Controls.Add(this.labelDebugFile);
			this.groupBoxDebugOptions.Controls.Add(this.textBoxDebugFile);
			this.groupBoxDebugOptions.Controls.Add(this.checkBoxDebugMode);
			this.groupBoxDebugOptions.Controls.Add(this.chBo_AdditionalDebugInfo);
			resources.ApplyResources(this.groupBoxDebugOptions, "groupBoxDebugOptions");
			this.groupBoxDebugOptions.Name = "groupBoxDebugOptions";
			this.groupBoxDebugOptions.TabStop = false;
			// 
			// labelDebugFile
			// 
			resources.ApplyResources(this.labelDebugFile, "labelDebugFile");
			this.labelDebugFile.Name = "labelDebugFile";
			// 
			// textBoxDebugFile
			// 
			resources.ApplyResources(this.textBoxDebugFile, "textBoxDebugFile");
			this.textBoxDebugFile.Name = "textBoxDebugFile";
			// 
			// checkBoxDebugMode
			// 
			resources.ApplyResources(this.checkBoxDebugMode, "checkBoxDebugMode");
			this.checkBoxDebugMode.Name = "checkBoxDebugMode";
			this.checkBoxDebugMode.UseVisualStyleBackColor = true;
			// 
			// chBo_AdditionalDebugInfo
			// 
			resources.ApplyResources(this.chBo_AdditionalDebugInfo, "chBo_AdditionalDebugInfo");
			this.chBo_AdditionalDebugInfo.Name = "chBo_AdditionalDebugInfo";
			this.chBo_AdditionalDebugInfo.UseVisualStyleBackColor = true;
			// 
			// bu_OK
			// 
			resources.ApplyResources(this.bu_OK, "bu_OK");
			this.bu_OK.Name = "bu_OK";
			this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
			// 
			// bu_Cancel
			// 
			this.bu_Cancel.CausesValidation = false;
			this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.bu_Cancel, "bu_Cancel");
			this.bu_Cancel.Name = "bu_Cancel";
			this.bu_Cancel.Click += new System.EventHandler(this.bu_Cancel_Click);
			// 
			// bu_Help
			// 
			this.bu_Help.CausesValidation = false;
			resources.ApplyResources(this.bu_Help, "bu_Help");
			this.bu_Help.Name = "bu_Help";
			this.bu_Help.Click += new System.EventHandler(this.bu_Help_Click);
			// 
			// m_ErrorProvider
			// 
			this.m_ErrorProvider.ContainerControl = this;
			// 
			// Pump4000CommonConfig
			// 
			this.AcceptButton = this.bu_OK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bu_Cancel;
			this.Controls.Add(this.bu_Help);
			this.Controls.Add(this.bu_Cancel);
			this.Controls.Add(this.bu_OK);
			this.Controls.Add(this.taCo_ConfigOptions);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Pump4000CommonConfig";
			this.ShowInTaskbar = false;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.HPG4000Config_FormClosed);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HPG4000Config_HelpRequested);
			this.taCo_ConfigOptions.ResumeLayout(false);
			this.taPa_General.ResumeLayout(false);
			this.grBo_DeviceType.ResumeLayout(false);
			this.grBo_Firmware.ResumeLayout(false);
			this.grBo_Connection.ResumeLayout(false);
			this.grBo_Connection.PerformLayout();
			this.taPa_Pump.ResumeLayout(false);
			this.grBo_Pump1.ResumeLayout(false);
			this.grBo_Pump1.PerformLayout();
			this.grBo_Pump2.ResumeLayout(false);
			this.grBo_Pump2.PerformLayout();
			this.groupBox_MainDevice.ResumeLayout(false);
			this.groupBox_MainDevice.PerformLayout();
			this.taPa_Limits1.ResumeLayout(false);
			this.taPa_Solvents1.ResumeLayout(false);
			this.taPa_Limits2.ResumeLayout(false);
			this.taPa_Solvents2.ResumeLayout(false);
			this.taPa_EluentConsumption.ResumeLayout(false);
			this.grBo_EluentConsumption.ResumeLayout(false);
			this.grBo_EluentConsumption.PerformLayout();
			this.taPa_Oven.ResumeLayout(false);
			this.taPa_Oven.PerformLayout();
			this.groupBox_TemperatureChannel.ResumeLayout(false);
			this.groupBox_TemperatureChannel.PerformLayout();
			this.groupBox_Valves.ResumeLayout(false);
			this.groupBox_Valves.PerformLayout();
			this.taPa_Columns.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.daGrVi_Columns)).EndInit();
			this.taPa_Signals.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.daGrVi_Signals)).EndInit();
			this.taPa_Relays.ResumeLayout(false);
			this.grBo_OAS3000PumpLink.ResumeLayout(false);
			this.grBo_OAS3000PumpLink.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.daGrVi_Relays)).EndInit();
			this.taPa_Inputs.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.daGrVi_Inputs)).EndInit();
			this.taPa_Viscosities.ResumeLayout(false);
			this.taPa_Viscosities.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.daGrView_Viscosities)).EndInit();
			this.taPa_DebugSignals.ResumeLayout(false);
			this.grBo_DebugSignals.ResumeLayout(false);
			this.grBo_DebugSignals.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.daGrVi_DebugSignals)).EndInit();
			this.groupBoxDebugOptions.ResumeLayout(false);
			this.groupBoxDebugOptions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
