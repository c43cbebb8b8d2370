/*
 * Provides a modal dialog that edits a driver's XML configuration. The Configuration setter stores
 * the Configuration element, ShowConfigurationDialog copies its values into tab pages and hooks
 * the change handlers, and on OK the Fetch methods write the controls back into the same nodes.
 * Three background workers send XML commands over the shared IConfigSendReceive channel to list
 * virtual mode files, list firmware files and start a firmware download; their completion handlers
 * run on the UI thread. m_DialogState is updated by those handlers and by the radio, browse and
 * selection handlers, and it decides whether OK is accepted.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Text.RegularExpressions;

using Mivotor.CouloChemIII.Config.Properties;

using Mivotor.Torrerix.DDK;
using static Mivotor.Torrerix.DDK.HelpTopics;
using Mivotor.Torrerix.DDK.DriverConfig;
using System.Text;
using System.Diagnostics;

namespace Mivotor.CouloChemIII.Config
{
    /// <summary>
    /// The form is also the plugin object. The host sets Configuration, calls
    /// ShowConfigurationDialog, and afterwards reads Configuration, ConfigurationReport and
    /// ConnectInfo from the same instance.
    /// </summary>
    [ DriverID( "Mivotor.CouloChemIII" )]
    [ CustomIcon( "CouloChemIII.bmp" )]
    public sealed class CouloChemIIIConfig : Form, IConfigurationPlugin, IConfigurationDescriptors
    {

        /// <summary>
        /// Copied from the exchange's DebugMode when the dialog opens. When true, elements marked
        /// hidden in the XML are still listed in the grids and the extra debug-info checkbox is
        /// shown.
        /// </summary>
        private bool                        m_DebugMode;
        /// <summary>
        /// Set only when the debug-info checkbox was made visible. FetchDetectorTabPage writes
        /// AdditionalDebugInfo back only in that case, so a hidden value stays as it was loaded.
        /// </summary>
        private bool                        m_DebugInfoShown;

        /// <summary>
        /// Each worker runs one send/receive command off the UI thread. FormClosed asks every busy
        /// one to cancel, and IsBusy on the virtual mode and firmware list workers gates several
        /// dialog-state decisions.
        /// </summary>
        private BackgroundWorker            m_VirtualModeWorker;
        private BackgroundWorker            m_FetchFirmwareWorker;
        private BackgroundWorker            m_DownloadFirmwareWorker;

        /// <summary>
        /// Index in m_VirtualFileList of a configured virtual file that the driver did not report
        /// and that was appended as its own entry; -1 while no such entry exists. In read mode,
        /// selecting that index is reported as an error. In write mode, reusing that name skips the
        /// overwrite question.
        /// </summary>
        private int                         m_VirtualFileNotAvailable = -1 ;
        /// <summary>
        /// Read from the DownloadFirmware flag in General. The firmware list is fetched only when
        /// this is true and read mode is not selected.
        /// </summary>
        private bool                        m_DownloadFirmware;
        /// <summary>
        /// Read from the BrowseForHardware flag. It is restored to grBo_Connection.Enabled whenever
        /// off or write mode is chosen, while read mode always disables the connection group.
        /// </summary>
        private bool                        m_BrowseForHardware;

        /// <summary>
        /// The Configuration element of the document parsed by the Configuration setter. Every Fill
        /// method reads from it and every Fetch method writes into it, so it must be set before
        /// ShowConfigurationDialog.
        /// </summary>
        private XmlNode                     m_ConfigurationNode;

        /// <summary>
        /// Rows for the three device grids. They are rebuilt from XML by FillBindingList, written
        /// back by ApplyBindingListConfiguration and scanned by CheckDuplicateDeviceNames.
        /// </summary>
        private readonly BindingList<PropertyRepository> m_SignalList;
        private readonly BindingList<PropertyRepository> m_RelayList;
        private readonly BindingList<PropertyRepository> m_InputList;

        /// <summary>
        /// Replaced by the list the virtual mode worker builds, or by an empty list after a
        /// handling error. Combo indices index straight into it in FetchGeneralTabPage.
        /// </summary>
        private BindingList<VirtualFile>             m_VirtualFileList;
        /// <summary>
        /// Rebuilt from each fetched firmware list. bu_DownloadFirmware_Click indexes it with the
        /// firmware combo's SelectedIndex.
        /// </summary>
        private BindingList<FirmwareFile>            m_FirmwareFileList;

        /// <summary>
        /// Taken from the exchange object in ShowConfigurationDialog and used by all three workers
        /// and by the browse dialog; it is null before that call.
        /// </summary>
        private IConfigSendReceive          m_SendReceive;
        private readonly HelpManager        m_HelpManager;

        /// <summary>
        /// The "address:serial" text built from the stored configuration when the dialog was
        /// filled. It is not changed later, so comparing it with the text box tells whether the
        /// module is still the one the firmware list was fetched for.
        /// </summary>
        private string                      m_ModuleAddress = String.Empty;
        /// <summary>
        /// The last accepted detector name. It is the baseline for the detector text box validation
        /// and the first entry checked for duplicate device names.
        /// </summary>
        private string                      m_DetectorDeviceName = String.Empty;
        /// <summary>
        /// Lower-case virtual mode, "off", "read" or "write". It is set from the XML and then by
        /// the radio handlers, and FetchGeneralTabPage branches on it.
        /// </summary>
        private string                      m_VirtualMode = String.Empty;
        /// <summary>
        /// The module firmware version taken from the Module node of the fetched firmware list. The
        /// download question shows it next to the selected version.
        /// </summary>
        private string                      m_CurrentFirmwareVersion = String.Empty;
        /// <summary>
        /// Value of the Driver configversion attribute. With 1 the ECD type choice is disabled;
        /// above 1 the Type and Mode nodes are read and written.
        /// </summary>
        private int                         m_ConfigVersion = 1;

        /// <summary>
        /// Result of the latest checks. bu_OK_Click accepts only DialogOk and otherwise shows the
        /// resource string named after the state.
        /// </summary>
        private DialogState                 m_DialogState;

        // Designer fields
        // --------------------------------------------------------------------

        private System.ComponentModel.IContainer components = null;
        private TabControl                  taCo_ConfigOptions;
        private TabPage                     taPa_General;
        private TabPage                     taPa_Signals;
        private Button                      bu_OK;
        private Button                      bu_Cancel;
        private Button                      bu_Help;
        private TabPage                     taPa_Relays;
        private TabPage                     taPa_Inputs;
        private DataGridView                daGrVi_Signals;
        private DataGridView                daGrVi_Relays;
        private DataGridView                daGrVi_Inputs;
        private GroupBox                    grBo_Connection;
        private TabPage                     taPa_Detector;
        private GroupBox                    grBo_VirtualMode;
        private RadioButton                 raBu_VirtualModeOff;
        private RadioButton                 raBu_VirtualModeWrite;
        private RadioButton                 raBu_VirtualModeRead;
        private Label                       label1;
        /// <summary>
        /// Read-only in the designer. It is filled from the configuration or from the browse dialog
        /// as "address:serial", and it is split at ':' when the dialog is accepted.
        /// </summary>
        private TextBox                     teBo_ModuleAddress;
        private Label                       label2;
        private Button                      bu_BrowseHardware;
        private Button                      bu_DownloadFirmware;
        private GroupBox                    groupBox3;
        private Label                       label3;
        private TextBox                     teBo_DetectorDeviceName;
        private CheckBox                    chBo_ThermalOrganizer;
        private CheckBox                    chBo_SecondCell;
        private CheckBox                    chBo_GuardCell;
        /// <summary>
        /// Bound to m_VirtualFileList once the list arrives. Before that, and after errors, it
        /// holds one plain text item and no DataSource, which the handlers test to tell a failed
        /// list from a loaded one.
        /// </summary>
        private ComboBox                    coBo_VirtualModeFile;
        private GroupBox                    grBo_Firmware;
        private ComboBox                    coBo_FirmwareFile;
        private ErrorProvider               m_ErrorProvider;
        private CheckBox                    chBo_AdditionalDebugInfo;
        private GroupBox                    grBo_EcdType;
        private ToolTip                     m_ToolTip;
        private RadioButton                 raBu_dcModeMicro;
        private RadioButton                 raBu_pulseModeMicro;
        private RadioButton                 raBu_dcModeMilli;
        private RadioButton                 raBu_pulseModeMilli;


        // Constructors
        // --------------------------------------------------------------------


        /// <summary>
        /// Constructor
        /// Default constructor
        /// </summary>
        public CouloChemIIIConfig()
        {
            // InitializeComponent must run first so the designer controls exist. Handlers on radio
            // buttons and grids are not attached here but in InitializeEvents, after the controls
            // are filled.
            InitializeComponent();
            // The workers get their handlers here but are not started; FillGeneralTabPage starts
            // the two list fetches.
            InitializeWorkers();

            // PropertyRepositoryList objects are held through their BindingList base type. They
            // are created once and only cleared and refilled later, which lets the fields stay
            // readonly.
            m_SignalList = new PropertyRepositoryList();
            m_RelayList = new PropertyRepositoryList();
            m_InputList = new PropertyRepositoryList();

            m_VirtualFileList = new BindingList<VirtualFile>();
            m_FirmwareFileList = new BindingList<FirmwareFile>();

            m_HelpManager = new HelpManager();
        } // CouloChemIIIConfig


        // Private methods
        // --------------------------------------------------------------------

        /// <summary>
        /// Initialize the events
        /// </summary>
        private void InitializeEvents()
        {
            // These handlers are hooked only after the Fill methods have run, so the radio Checked
            // values and grid bindings set while loading do not run them and change m_DialogState.
            raBu_VirtualModeRead.CheckedChanged += new EventHandler(raBu_VirtualModeRead_CheckedChanged);
            raBu_VirtualModeOff.CheckedChanged += new EventHandler(raBu_VirtualModeOff_CheckedChanged);
            raBu_VirtualModeWrite.CheckedChanged += new EventHandler(raBu_VirtualModeWrite_CheckedChanged);

            // Signals get two validating handlers: name rules for the Name column and the active
            // current-channel check for the Enabled column. Both receive every cell edit and
            // filter by column themselves.
            daGrVi_Signals.CellValidating += new DataGridViewCellValidatingEventHandler(DataGridView_NameValidating);
            daGrVi_Signals.CellValidating += new DataGridViewCellValidatingEventHandler(DataGridView_EcdChannelValidating);
            daGrVi_Signals.CellEndEdit += new DataGridViewCellEventHandler(DataGridView_CellEndEdit);
            daGrVi_Signals.CellFormatting += new DataGridViewCellFormattingEventHandler(DataGridView_CellFormatting);
            // Only the signals grid handles DataError, which it receives when a typed Factor
            // cannot be converted to the column's numeric type.
            daGrVi_Signals.DataError += new DataGridViewDataErrorEventHandler(daGrVi_Signals_DataError);

            daGrVi_Relays.CellValidating += new DataGridViewCellValidatingEventHandler(DataGridView_NameValidating);
            daGrVi_Relays.CellEndEdit += new DataGridViewCellEventHandler(DataGridView_CellEndEdit);
            daGrVi_Relays.CellFormatting += new DataGridViewCellFormattingEventHandler(DataGridView_CellFormatting);

            daGrVi_Inputs.CellValidating += new DataGridViewCellValidatingEventHandler(DataGridView_NameValidating);
            daGrVi_Inputs.CellEndEdit += new DataGridViewCellEventHandler(DataGridView_CellEndEdit);
            daGrVi_Inputs.CellFormatting += new DataGridViewCellFormattingEventHandler(DataGridView_CellFormatting);
        } // InitializeEvents()

        /// <summary>
        /// Initializes the background workers
        /// </summary>
        private void InitializeWorkers()
        {
            // WorkerSupportsCancellation is required because FormClosed calls CancelAsync, which
            // throws on a worker that does not support it. Cancellation is only a flag: each
            // DoWork checks it after its single SendReceive has returned, so the command is still
            // sent.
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
        /// Handles the Downloadfirmware completed event.
        /// </summary>
        void DownloadFirmwareCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only traces. The dialog closes right after starting this worker, so no controls are
            // updated here. An exception thrown in DownloadFirmware arrives here in e.Error.
            if (e.Error != null)
            {
                Trace.WriteLine("Error while trying to download a new firmware");
                return;
            }
            if (!e.Cancelled)
            {
                Trace.WriteLine("Download firmware thread finished");
            }
            else
            {
                Trace.WriteLine("Download firmware thread canceled, but command was dispatched");
            }
        } // DownloadFirmwareCompleted

        /// <summary>
        /// Performs the background task: Downloading a new firmware
        /// Gets called by the background worker thread
        /// </summary>
        void DownloadFirmware(object sender, DoWorkEventArgs e)
        {
            // get a reference to the current thread
            var worker = sender as BackgroundWorker;
            // Runs on a thread-pool thread, so it touches no controls. The selected FirmwareFile
            // arrives as the worker argument.
            string result = null;

            // e.Argument is the selected Firmware file
            FirmwareFile firmwareFile = e.Argument as FirmwareFile;

            if( firmwareFile == null)
            {
                // A null argument surfaces in DownloadFirmwareCompleted as e.Error rather than
                // stopping the dialog.
                throw new Exception( Resources.FirmwareFileNullReference );
            }

            // build the command string
            XmlDocument doc = new XmlDocument();

            // The command has the form DownloadFirmware containing Firmware with Name and Version
            // children. The nodes are never appended to the document, and OuterXml does not need
            // that.
            XmlNode downloadStringElem = doc.CreateNode( XmlNodeType.Element, "DownloadFirmware", "" );
            XmlNode firmwareElem = doc.CreateNode( XmlNodeType.Element, "Firmware", "" );
            XmlNode nameElem = doc.CreateNode( XmlNodeType.Element, "Name", "" );
            XmlNode versionElem = doc.CreateNode( XmlNodeType.Element, "Version", "" );

            nameElem.InnerText = firmwareFile.Name;
            versionElem.InnerText = firmwareFile.Version;

            firmwareElem.AppendChild( nameElem );
            firmwareElem.AppendChild( versionElem );
            downloadStringElem.AppendChild( firmwareElem );

            Trace.Write( "Firmware Download Started" );

            // Blocks this worker thread until the driver answers. The answer becomes the result,
            // but the completed handler does not read it.
            m_SendReceive.SendReceive( downloadStringElem.OuterXml, out result );

            // Checked only after the send. A dialog closed during the call therefore marks the run
            // as cancelled while the download command has already gone out.
            if (worker.CancellationPending)
            {
                e.Cancel = true;
            }
            e.Result = result;
        } // DownloadFirmware

        /// <summary>
        /// Handles the GetFirmwareFileListCompleted Event
        /// Fills the Drop down menu wiht a list of all available firmware files
        /// </summary>
        void GetFirmwareFileListCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread. On error the combo is unbound and shows one message item, and
            // grBo_Firmware stays disabled as FillGeneralTabPage left it.
            if(e.Error != null)
            {
                coBo_FirmwareFile.DataSource = null;
                coBo_FirmwareFile.Items.Clear();
                coBo_FirmwareFile.Items.Add(Resources.FetchFirmwareFilesError);
                coBo_FirmwareFile.SelectedIndex = 0;
                Trace.WriteLine("Error while getting the firmware list");
                return;
            }
            // e.Cancelled is tested before e.Result is read, because BackgroundWorker throws when
            // Result is read for a cancelled run.
            if (!e.Cancelled)
            {
                try
                {
                    // The expected answer is a FirmwareList element with Firmware children that
                    // carry Name and Version, plus a Module element with the current version. A
                    // missing Name, Version or Module node throws and is handled by the catch
                    // below.
                    m_FirmwareFileList = new BindingList<FirmwareFile>();

                    string result = e.Result as string;

                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml( result );

                    var nodes = doc.SelectNodes( "FirmwareList/Firmware" );
                    foreach( XmlNode node in nodes)
                    {
                        XmlNode nameNode = node.SelectSingleNode( "Name" );
                        XmlNode versionNode = node.SelectSingleNode( "Version" );

                        m_FirmwareFileList.Add( new FirmwareFile( nameNode.InnerText, versionNode.InnerText ));
                    }
                    coBo_FirmwareFile.DataSource = m_FirmwareFileList;
                    coBo_FirmwareFile.DisplayMember = "DisplayName";

                    // The group is enabled only for a non-empty list and only if the address text
                    // still equals m_ModuleAddress. For example, if the user browsed to another
                    // module while the fetch ran, the group stays disabled.
                    if( m_FirmwareFileList.Count > 0)
                    {
                        // Need to check if the SN is still the same, that was used to fetch the firmware list
                        if (teBo_ModuleAddress.Text.Length != 0 && m_ModuleAddress.Equals( teBo_ModuleAddress.Text ))
                        {
                            grBo_Firmware.Enabled = true;
                        }
                    }
                    else
                    {
                        // An empty list leaves the combo unbound with one explanatory item, and
                        // the group stays disabled, so the download button cannot index into the
                        // empty m_FirmwareFileList.
                        coBo_FirmwareFile.DataSource = null;
                        coBo_FirmwareFile.Items.Clear();
                        coBo_FirmwareFile.Items.Add(Resources.NoFirmwareFilesAvailable);
                        coBo_FirmwareFile.SelectedIndex = 0;
                    }

                    // Get current firmware version information
                    XmlNode moduleNode = doc.SelectSingleNode("FirmwareList/Module");
                    // Read after the list is bound. If Module is missing, the catch unbinds the
                    // combo again and disables the group.
                    m_CurrentFirmwareVersion = moduleNode.InnerText;
                }
                catch ( Exception ex)
                {
                    // Any parse or lookup failure resets the list to empty, so
                    // bu_DownloadFirmware_Click cannot pick up entries from a partly parsed reply.
                    Trace.WriteLine("Error while handling the fetched firmware file list: "+ ex.Message );
                    coBo_FirmwareFile.DataSource = null;
                    m_FirmwareFileList = new BindingList<FirmwareFile>();
                    coBo_FirmwareFile.Items.Clear();
                    coBo_FirmwareFile.Items.Add(Resources.FirmwareFileListHandlingError);
                    coBo_FirmwareFile.SelectedIndex = 0;
                    grBo_Firmware.Enabled = false;
                    return;

                }
            }
            else
            {
                Trace.WriteLine("Thread for getting the firmware files was canceled, but command was dispatched");
            }
        } // GetFirmwareFileListCompleted

        /// <summary>
        /// Background worker thread, that fetches a firmware file list from the package manager
        /// </summary>
        void GetFirmwareFileList(object sender, DoWorkEventArgs e)
        {
            // get a reference to the current thread
            var worker = sender as BackgroundWorker;

            // Sends an empty GetFirmwareList element and hands the raw reply string to the
            // completed handler, which does all the parsing on the UI thread.
            XmlDocument doc = new XmlDocument();
            string result = null;

            XmlNode getFirmwareListElem = doc.CreateNode( XmlNodeType.Element, "GetFirmwareList", "");
            doc.AppendChild( getFirmwareListElem );

            // Send the command to the driver
            m_SendReceive.SendReceive( getFirmwareListElem.OuterXml, out result );

            if (worker.CancellationPending)
            {
                e.Cancel = true;
            }

            e.Result = result;
        } // GetFirmwareFileList


        /// <summary>
        /// Handles the GetVirtualModeFilesCompleted Event
        /// </summary>
        void GetVirtualModeFilesCompleted( object sender, RunWorkerCompletedEventArgs e)
        {
            // On error the combo is unbound with one message item. The error blocks OK only when
            // read or write mode is selected, since off mode does not use a file.
            if (e.Error != null)
            {
                Trace.WriteLine("Error while getting the virtual file list: " + e.Error.Message);
                coBo_VirtualModeFile.DataSource = null;
                coBo_VirtualModeFile.Items.Clear();
                coBo_VirtualModeFile.Items.Add(Resources.FetchVirtualFilesError);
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
                    // The worker's list becomes the combo source; with DisplayMember "Name" each
                    // VirtualFile shows its name.
                    m_VirtualFileList = e.Result as BindingList<VirtualFile>;
                    coBo_VirtualModeFile.DataSource = m_VirtualFileList;
                    coBo_VirtualModeFile.DisplayMember = "Name";

                    // Now select the selected virtual file
                    XmlNode fileName = m_ConfigurationNode.SelectSingleNode( "Driver/General/VirtualMode/FileName" );
                    // Check if a name was set
                    if( fileName.InnerText.Length > 0 )
                    {
                        // check if the file is in the list, and select it
                        VirtualFile setFile = new VirtualFile( fileName.InnerText );
                        // Membership relies on VirtualFile equality, the same equality IndexOf
                        // uses. A configured name the driver did not report is appended and
                        // remembered: a reported [a, b] with configured c gives [a, b, c],
                        // m_VirtualFileNotAvailable becomes 2, and c stays selected.
                        if ( m_VirtualFileList.Count > 0 && m_VirtualFileList.Contains( setFile ) )
                        {
                            int index = m_VirtualFileList.IndexOf( setFile );
                            coBo_VirtualModeFile.SelectedIndex = index;
                        }
                        else
                        {
                            // add it to the current List, we handle this as a virtual file no longer available error
                            m_VirtualFileList.Add( setFile );
                            m_VirtualFileNotAvailable = m_VirtualFileList.IndexOf( setFile );
                            coBo_VirtualModeFile.SelectedIndex = m_VirtualFileNotAvailable;
                        }
                    }

                    // Set the dialog State
                    if (raBu_VirtualModeRead.Checked)
                    {
                        coBo_VirtualModeFile.Enabled = true;
                        coBo_VirtualModeFile.DropDownStyle = ComboBoxStyle.DropDownList;
                        // Read mode needs a file from the list. An empty list blocks OK; otherwise
                        // CheckVirtualFileSelection flags a selected placeholder entry.
                        if (m_VirtualFileList.Count > 0)
                        {
                            // Check if the selected file is still accessable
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
                        // Write and off modes need only a module address. Write mode keeps the
                        // editable combo so a new file name can be typed.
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

                    // Subscribed only now, after the list is bound and the configured file is
                    // selected, so those programmatic selections do not run
                    // CheckVirtualFileSelection early.
                    coBo_VirtualModeFile.SelectedIndexChanged += new EventHandler( coBo_VirtualModeFile_SelectedIndexChanged );
                }
                catch (Exception ex)
                {
                    // Any failure leaves an empty list and an unbound combo. In read or write mode
                    // the combo is also disabled and OK is blocked with VirtualFileListError.
                    Trace.WriteLine("Error while getting the virtual file list: "+ ex.Message );
                    m_VirtualFileList = new BindingList<VirtualFile>();
                    coBo_VirtualModeFile.DataSource = null;
                    coBo_VirtualModeFile.Items.Clear();
                    coBo_VirtualModeFile.Items.Add(Resources.VirtualFileListHandlingError);
                    coBo_VirtualModeFile.SelectedIndex = 0;
                    if (!raBu_VirtualModeOff.Checked)
                    {
                        coBo_VirtualModeFile.Enabled = false;
                        m_DialogState = DialogState.VirtualFileListError;
                    }
                    return;

                }
            
            }
            else
            {
                Trace.WriteLine("Thread for getting the virtual file list was canceled, but command was dispatched");
            }

        } // GetVirtualModeFilesCompleted


        /// <summary>
        /// Background worker job for fetching the virtual mode files
        /// </summary>
        /// <param name="sender">The worker thread</param>
        /// <param name="e">DoWorkEventArgs</param>
        void GetVirtualModeFiles(object sender, DoWorkEventArgs e)
        {
            // Runs off the UI thread. It sends an empty GetVirtualModeFiles element, parses the
            // reply's File elements and their Name children into a new list, and passes that list
            // as the result, leaving every control update to the completed handler. A reply that
            // is not XML, or a File without Name, throws and arrives as e.Error.
            var worker = sender as BackgroundWorker;

            string result = null;
            var virtualFileList = new BindingList<VirtualFile>();
            XmlDocument doc = new XmlDocument();

            XmlNode getVrtFileElem = doc.CreateNode( XmlNodeType.Element, "GetVirtualModeFiles", "" );

            m_SendReceive.SendReceive( getVrtFileElem.OuterXml, out result );

            if (worker.CancellationPending)
            {
                e.Cancel = true;
            }

            // Parsing continues even after cancellation is seen; the completed handler ignores the
            // result of a cancelled run.
            doc.LoadXml( result );

            var nodes = doc.SelectNodes( "VirtualModeFiles/File" );
            foreach (XmlNode node in nodes)
            {
                XmlNode name = node.SelectSingleNode( "Name" );
                virtualFileList.Add( new VirtualFile(name.InnerText) );
            }

            e.Result = virtualFileList;
        } // GetVirtualModeFiles


        /// <summary>
        /// Fetches the data of the General Tab Page
        /// </summary>
        private void FetchGeneralTabPage()
        {
            // Called from bu_OK_Click only after every check has passed. It writes the General
            // page back into the XML.
            XmlNode generalNode = m_ConfigurationNode.SelectSingleNode("Driver/General");

            // Fetch the virtual Mode state & file information
            XmlNode virtualMode = generalNode.SelectSingleNode("VirtualMode/State");
            virtualMode.InnerText = m_VirtualMode;

            XmlNode address = generalNode.SelectSingleNode("Connection/Address");
            XmlNode serialNumber = generalNode.SelectSingleNode("Connection/SerialNumber");
            XmlNode virtualModeFile = generalNode.SelectSingleNode("VirtualMode/FileName");

            // Read mode clears the connection nodes and stores the name of the list entry at the
            // combo's selected index.
            if( m_VirtualMode == "read")
            {
                address.InnerText = "";
                serialNumber.InnerText = "";
                virtualModeFile.InnerText = m_VirtualFileList[ coBo_VirtualModeFile.SelectedIndex].Name;
            }
            else if( m_VirtualMode == "write")
            {
                // Write mode splits the text box at ':'. For example, "3:12345" gives Address "3"
                // and SerialNumber "12345". The file name is the combo text, which may be a newly
                // typed name that is not in the list.
                string[] addressAndSN = teBo_ModuleAddress.Text.Split( ':' );
                address.InnerText = addressAndSN.Length >= 1 ? addressAndSN[0]: "";
                serialNumber.InnerText = addressAndSN.Length >= 2 ? addressAndSN[1]: "";
                virtualModeFile.InnerText = coBo_VirtualModeFile.Text;
            }
            else
            {

                // Extract address and Serial Number from the combined label ( either a real panel or a virutal one )
                string[] addressAndSN = teBo_ModuleAddress.Text.Split( ':' );
                address.InnerText = addressAndSN.Length >= 1 ? addressAndSN[0] : "";
                serialNumber.InnerText = addressAndSN.Length >= 0 ? addressAndSN[1] : "";
                // Off mode stores an empty file name.
                virtualModeFile.InnerText = String.Empty;
            }
        } // FetchGeneralTabPage()


        /// <summary>
        /// Fetches the data of the Detector Tab Page
        /// </summary>
        private void FetchDetectorTabPage()
        {
            // For config version 2, the Type node is overwritten with a fixed text and Mode gets
            // the text of the checked radio button. These are the same four texts
            // FillDetectorTabPage matches when loading, so the values round-trip. With no button
            // checked, Mode becomes empty.
            XmlNode detectorNode = m_ConfigurationNode.SelectSingleNode("Driver/Detector");

            if (m_ConfigVersion > 1)
            {
                // overwrite value for newer config versions
                XmlNode typeElement = detectorNode.SelectSingleNode("Type");
                typeElement.InnerText = "Coulochem III";

                XmlNode modeElement = detectorNode.SelectSingleNode("Mode");
                if (raBu_dcModeMicro.Checked)
                {
                    modeElement.InnerText = "DC (µA)";
                }
                else if (raBu_dcModeMilli.Checked)
                {
                    modeElement.InnerText = "DC (mA)";
                }
                else if (raBu_pulseModeMicro.Checked)
                {
                    modeElement.InnerText = "Pulse (µC)";
                }
                else if (raBu_pulseModeMilli.Checked)
                {
                    modeElement.InnerText = "Pulse (mC)";
                }
                else
                {
                    modeElement.InnerText = "";
                }
            }
            
            XmlNode deviceName = detectorNode.SelectSingleNode("Name");
            deviceName.InnerText = teBo_DetectorDeviceName.Text;

            XmlNode secondCell = detectorNode.SelectSingleNode("SecondCell");
            // bool.ToString writes "True" or "False", which bool.Parse in FillDetectorTabPage
            // reads back.
            secondCell.InnerText = chBo_SecondCell.Checked.ToString();

            XmlNode guardCell = detectorNode.SelectSingleNode("GuardCell");
            guardCell.InnerText = chBo_GuardCell.Checked.ToString();

            XmlNode thermalOrg = detectorNode.SelectSingleNode("ThermalOrganizer");
            thermalOrg.InnerText = chBo_ThermalOrganizer.Checked.ToString();


            // Written only when the checkbox was shown, so a hidden AdditionalDebugInfo value is
            // kept as loaded.
            if( m_DebugInfoShown)
            {
                XmlNode AdditionalDebugInfo = detectorNode.SelectSingleNode("AdditionalDebugInfo");
                AdditionalDebugInfo.InnerText = chBo_AdditionalDebugInfo.Checked.ToString();
            }

        } // FetchDetectorTabPage


        /// <summary>
        /// Fetches the data from the devices tab pages (Signals, Relays, Inputs)
        /// </summary>
        private void FetchDevicesTabPages()
        {
            // Writes the grid rows back into their XML nodes. Elements that were left out of a
            // list because they were hidden are not touched, so their XML keeps its old values.
            ApplyBindingListConfiguration( m_SignalList );
            ApplyBindingListConfiguration( m_InputList );
            ApplyBindingListConfiguration( m_RelayList );
        } // FetchDevicesTabPages()


        /// <summary>
        /// Fills the device tab pages according to the values set via configuration
        /// </summary>
        private void FillDevicesTabPages()
        {
            // Fill the Signals Tab Page
            if (m_ConfigVersion == 1)
            {
                // Each Fill method clears its list before reloading it, so refilling does not
                // duplicate rows.
                FillSignalsTabPage();
            }
            else
            {
                XmlNode detectorTypeNode = m_ConfigurationNode.SelectSingleNode( "Driver/Detector/Type" );
                if (detectorTypeNode.InnerText.Equals( "Coulochem III" ))
                {
                    FillSignalsTabPage();
                }
                else
                {
                    FillSignalsTabPage();
                }
            }

            // Fill the Relays Tab Page
            FillRelaysTabPage();

            // Fill the Inputs Tab Page
            FillInputsTabPage();

        } // FillDevicesTabPages()


        /// <summary>
        /// Fills the Signals tab page according to the values set via configuration
        /// </summary>
        private void FillSignalsTabPage()
        {
            // Get the signal list from the config
            string path = "Driver/Signals/Signal";
            // Each Signal element becomes one row; FillBindingList applies the hidden rule and
            // parses Enabled and Factor.
            XmlNodeList signalNodes = m_ConfigurationNode.SelectNodes(path);

            FillBindingList(signalNodes, m_SignalList);

            // Assigning the same list again would not rebind, so DataSource is reset to null first
            // to make the grid regenerate its columns. Those columns must exist before the header
            // texts are set by column name.
            daGrVi_Signals.DataSource = null;
            daGrVi_Signals.DataSource = m_SignalList;
            daGrVi_Signals.Columns["Name"].HeaderText = Resources.SignalColumnName;
            daGrVi_Signals.Columns["Enabled"].HeaderText = Resources.SignalColumnEnabled;
            daGrVi_Signals.Columns["Type"].HeaderText = Resources.SignalColumnType;
            daGrVi_Signals.Columns["Factor"].HeaderText = Resources.SignalColumnFactor;
            daGrVi_Signals.Columns["Unit"].HeaderText = Resources.SignalColumnUnit;

        } // FillSignalsTabPage()


        /// <summary>
        /// Fills the Realys tab page according to the values set via configuration
        /// </summary>
        private void FillRelaysTabPage()
        {
            // Get the relay list from the config
            XmlNodeList relayNodes = m_ConfigurationNode.SelectNodes("Driver/Relays/Relay");

            FillBindingList(relayNodes, m_RelayList);

            daGrVi_Relays.DataSource = null;
            daGrVi_Relays.DataSource = m_RelayList;
            // The last generated column fills the remaining width. Only the Name and Enabled
            // headers are renamed for relays.
            daGrVi_Relays.Columns[daGrVi_Relays.Columns.Count - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            daGrVi_Relays.Columns["Name"].HeaderText = Resources.RelayColumnName;
            daGrVi_Relays.Columns["Enabled"].HeaderText = Resources.RelayColumnEnabled;

        } // FillRelaysTabPage()


        /// <summary>
        /// Fills the Inputs tab page according to the values set via configuration
        /// </summary>
        private void FillInputsTabPage()
        {
            // Get the input list from the config
            XmlNodeList inputNodes = m_ConfigurationNode.SelectNodes("Driver/Inputs/Input");

            FillBindingList(inputNodes, m_InputList);

            daGrVi_Inputs.DataSource = null;
            daGrVi_Inputs.DataSource = m_InputList;
            daGrVi_Inputs.Columns[daGrVi_Inputs.Columns.Count - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            daGrVi_Inputs.Columns["Name"].HeaderText = Resources.InputColumnName;
            daGrVi_Inputs.Columns["Enabled"].HeaderText = Resources.InputColumnEnabled;

        } // FillInputsTabPage()


        /// <summary>
        /// Fills the general tab page according to the values set via configuration
        /// </summary>
        private void FillGeneralTabPage()
        {
            // BrowseForHardware and DownloadFirmware must contain text that bool.Parse accepts.
            // The firmware group starts disabled and is enabled only by the firmware list handler
            // or the browse handler.
            XmlNode generalNode = m_ConfigurationNode.SelectSingleNode("Driver/General");

            XmlNode browseForHardware = generalNode.SelectSingleNode("BrowseForHardware");
            m_BrowseForHardware = bool.Parse(browseForHardware.InnerText);
            grBo_Connection.Enabled = m_BrowseForHardware;

            XmlNode downloadFirmware = generalNode.SelectSingleNode("DownloadFirmware");
            m_DownloadFirmware = bool.Parse(downloadFirmware.InnerText);
            grBo_Firmware.Enabled = false;

            // Get the module address from the config
            XmlNode address = generalNode.SelectSingleNode("Connection/Address");
            XmlNode serialNumber = generalNode.SelectSingleNode("Connection/SerialNumber");
            // Address and serial are joined as "address:serial". Both empty gives ":", which is
            // turned into an empty string, while "3" with an empty serial stays "3:".
            m_ModuleAddress = String.Concat( address.InnerText, ":", serialNumber.InnerText );
            if( m_ModuleAddress == ":" )
            {
                m_ModuleAddress = "";
            }
            teBo_ModuleAddress.Text = m_ModuleAddress;

            // Get the virtual mode state from the config
            XmlNode virtualMode = generalNode.SelectSingleNode("VirtualMode/State");
            // Lower-cased so that "Read" or "READ" match. Any other value, including an empty
            // State, reaches the default case and throws.
            m_VirtualMode = virtualMode.InnerText.ToLower();

            // Set the radio buttons according the value
            switch (m_VirtualMode)
            {
                case "off":
                    raBu_VirtualModeOff.Checked = true;
                    if( teBo_ModuleAddress.Text.Length > 0)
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
                    // Read and write modes wait for the file list, so OK stays blocked with
                    // ThreadsRunning until GetVirtualModeFilesCompleted sets the real state. Off
                    // mode depends only on the address.
                    m_DialogState = DialogState.ThreadsRunning;
                    break;
                case "write":
                    raBu_VirtualModeWrite.Checked = true;
                    m_DialogState = DialogState.ThreadsRunning;
                    break;
                default:
                    throw new Exception("Not yet implemented");
            }

            // Get the virtual mode file list
            m_VirtualModeWorker.RunWorkerAsync();
            
            coBo_VirtualModeFile.Enabled = false;
            coBo_VirtualModeFile.Items.Add(Resources.FetchFileListWait);
            coBo_VirtualModeFile.SelectedIndex = 0;

            // Get the firmware file list, this may not be possible when virtual mode read is selected.
            // In this case, leave the field empty
            if (m_DownloadFirmware && !raBu_VirtualModeRead.Checked)
            {
                coBo_FirmwareFile.Items.Add(Resources.FetchFileListWait);
                coBo_FirmwareFile.SelectedIndex = 0;
                m_FetchFirmwareWorker.RunWorkerAsync();
            }

        } // FillGeneralTabPage()

        
        /// <summary>
        /// Fills the detector tab page according to the values set via configuration
        /// </summary>
        private void FillDetectorTabPage()
        {

            // The Name, SecondCell, ThermalOrganizer and GuardCell nodes are required, and the
            // last three must hold text that bool.Parse accepts.
            XmlNode detectorNode = m_ConfigurationNode.SelectSingleNode("Driver/Detector");
            
            // Get the detectors device name from the config
            XmlNode deviceName = detectorNode.SelectSingleNode("Name");
            m_DetectorDeviceName = deviceName.InnerText;
            teBo_DetectorDeviceName.Text = m_DetectorDeviceName;

            XmlNode secondCell = detectorNode.SelectSingleNode("SecondCell");
            chBo_SecondCell.Checked = bool.Parse(secondCell.InnerText);

            XmlNode thermalOrg = detectorNode.SelectSingleNode("ThermalOrganizer");
            chBo_ThermalOrganizer.Checked = bool.Parse(thermalOrg.InnerText);

            XmlNode guardCell = detectorNode.SelectSingleNode("GuardCell");
            chBo_GuardCell.Checked = bool.Parse(guardCell.InnerText);

            // Version 1 has no Mode node, so the ECD type group is disabled. For version 2, a Mode
            // text that matches none of the four options leaves all the buttons unchecked.
            if (m_ConfigVersion == 1)
            {
                grBo_EcdType.Enabled = false;
            }
            else
            {
                XmlNode modeElement = detectorNode.SelectSingleNode("Mode");
                if (modeElement.InnerText.Equals("DC (µA)"))
                {
                    raBu_dcModeMicro.Checked = true;
                }
                else if (modeElement.InnerText.Equals("DC (mA)"))
                {
                    raBu_dcModeMilli.Checked = true;
                }
                else if (modeElement.InnerText.Equals("Pulse (µC)"))
                {
                    raBu_pulseModeMicro.Checked = true;
                }
                else if (modeElement.InnerText.Equals("Pulse (mC)"))
                {
                    raBu_pulseModeMilli.Checked = true;
                }
            }

            // Should the additional debug info checkbox be shown
            // In the debug mode - yes
            // In the normal mode - If it was activated once
            // Independent of debug mode and checkbox activation - if hidden attr is false
            XmlNode AdditionalDebugInfo = detectorNode.SelectSingleNode("AdditionalDebugInfo");
            // An absent or empty hidden attribute counts as false.
            XmlAttribute hiddenAttribute = (XmlAttribute) AdditionalDebugInfo.Attributes.GetNamedItem("hidden");
            bool isHidden;
            if( hiddenAttribute != null && hiddenAttribute.Value.Length != 0 )
            {
                isHidden = bool.Parse( hiddenAttribute.Value );
            }
            else
            {
                isHidden = false;
            }

            // The condition reduces to debug mode or not hidden. In that case the
            // AdditionalDebugInfo text must be text that bool.Parse accepts.
            if (m_DebugMode || (!m_DebugMode && !isHidden))
            {
                chBo_AdditionalDebugInfo.Visible = true;
                m_DebugInfoShown = true;
                chBo_AdditionalDebugInfo.Checked = bool.Parse( AdditionalDebugInfo.InnerText );
            }

        } // FillDetectorTabPage()


        /// <summary>
        /// Applys the values tom the binding list, and stores them in the XML node
        /// </summary>
        /// <param name="bindingList">The BindingList to apply</param>
        private void ApplyBindingListConfiguration(BindingList<PropertyRepository> bindingList)
        {
            // Each PropertyData's UserData is expected to hold its config XmlNode. Its text is
            // replaced by the value formatted with the invariant culture: Factor 1.5 becomes "1.5"
            // whatever the user's decimal separator, and Enabled true becomes "True".
            foreach (PropertyRepository property in bindingList)
            {
                foreach (PropertyData propData in property.Properties)
                {
                    XmlNode node = propData.UserData as XmlNode;
                    node.InnerText = String.Format(CultureInfo.InvariantCulture, "{0}", propData.Value);
                }
            }
        } // ApplyBindingListConfiguration

        /// <summary>
        /// Configures a BindingList, of type PropertyRepository
        /// </summary>
        /// <param name="bindingElements">A XmlNodeList, containing config data</param>
        /// <param name="bindingList">The BindingList</param>
        private void FillBindingList(XmlNodeList bindingElements, BindingList<PropertyRepository> bindingList)
        {
            // Clears the target list first, then makes one PropertyRepository per element. An
            // element is skipped only outside debug mode and only when its hidden attribute parses
            // as true; an absent or empty attribute counts as not hidden.
            bool hidden = false;

            bindingList.Clear();
            foreach (XmlNode bindingElement in bindingElements)
            {
                XmlAttribute hideAttr = bindingElement.Attributes[ "hidden" ];
                if( hideAttr != null && hideAttr.Value.Length != 0 )
                {
                    hidden = bool.Parse( hideAttr.Value );
                }
                else
                {
                    hidden = false;
                }

                if (!m_DebugMode && !hidden || m_DebugMode)
                {
                    PropertyRepository PropRep = new PropertyRepository();

                    // Enabled and Name are required child nodes. Type, Unit and Factor are
                    // optional and are simply not added when absent. Properties are added in the
                    // order Enabled, Type, Name, Unit, Factor.
                    XmlNode nodeEnabled = bindingElement.SelectSingleNode("Enabled");
                    PropRep.Properties.Add(BuildPropertyData(nodeEnabled, Type.GetType("System.Boolean"), Boolean.Parse(nodeEnabled.InnerText)));

                    XmlNode nodeType = bindingElement.SelectSingleNode("Type");
                    if (nodeType != null)
                        PropRep.Properties.Add(BuildPropertyData(nodeType, Type.GetType("System.String"), nodeType.InnerText));

                    XmlNode nodeName = bindingElement.SelectSingleNode("Name");
                    PropRep.Properties.Add(BuildPropertyData(nodeName, Type.GetType("System.String"), nodeName.InnerText));

                    XmlNode nodeUnit = bindingElement.SelectSingleNode("Unit");
                    if (nodeUnit != null)
                        PropRep.Properties.Add(BuildPropertyData(nodeUnit, Type.GetType("System.String"), nodeUnit.InnerText));

                    XmlNode nodeFactor = bindingElement.SelectSingleNode("Factor");
                    if (nodeFactor != null)
                        // this may cause an exception on corrupted config files
                        PropRep.Properties.Add(BuildPropertyData(nodeFactor, Type.GetType("System.Double"), Double.Parse(nodeFactor.InnerText, CultureInfo.InvariantCulture)));

                    bindingList.Add(PropRep);
                }
            }
        } // FillBindingList


        /// <summary>
        /// Builds a PropertyData instance, containing the desired values
        /// </summary>
        /// <param name="propertyNode">A (config file) XmlNode, containing the data</param>
        /// <param name="propertyType">A Type (System.Type)</param>
        /// <param name="propertyValue">A generic property value</param>
        /// <returns>PropertyData</returns>
        private PropertyData BuildPropertyData(XmlNode propertyNode, Type propertyType, object propertyValue)
        {
            // If possible, fetch the description, format and readonly info 
            // The fetching is of optional character - check for null pointers
            // The name is a manadory information, always available
            string description = String.Empty;
            // The property name is the XML element name, for example "Factor", which the grid
            // handlers later pass to FindProperty. The readonly, description and digits attributes
            // are optional, and empty values count as absent.
            string propertyName = propertyNode.Name;
            bool isReadonly = false;
            string format = String.Empty;

            XmlAttribute readOnlyAttr = propertyNode.Attributes[ "readonly" ];
            if (readOnlyAttr != null && readOnlyAttr.Value.Length != 0 )
            {
                isReadonly = bool.Parse( readOnlyAttr.Value );
            }
            XmlAttribute descriptionAttr = propertyNode.Attributes[ "description" ];
            if (descriptionAttr != null && descriptionAttr.Value.Length != 0 )
            {
                description = descriptionAttr.Value;
            }
            XmlAttribute formattingAttr = propertyNode.Attributes[ "digits" ];
            if (formattingAttr != null && formattingAttr.Value.Length != 0 )
            {
                // A digits value of "3" gives the standard numeric format "n3", so 1234.5 is shown
                // with three decimals and the group separators of the current culture.
                format = "n" + formattingAttr.Value;
            }

            return new PropertyData( propertyName, propertyType, description, propertyValue, isReadonly, propertyNode, format );
        } // BuildPropertyData


        /// <summary>
        /// Checks if a device name is already in use
        /// </summary>
        /// <param name="deviceName">Name of the device</param>
        /// <param name="errorString">Error out parameter</param>
        /// <returns>Result: true if not duplicate</returns>
        private bool CheckDuplicateDeviceNames(string deviceName, out string errorString)
        {
            // Compares exactly and case-sensitively against the detector name, then the signal,
            // relay and input rows. It returns at the first hit with the message for that group.
            // Only rows present in the lists are compared. Callers must skip an unchanged current
            // name, since it would always match itself here.
            errorString = String.Empty;

            // First check the ECD
            if (m_DetectorDeviceName.Equals(deviceName))
            {
                errorString = Resources.DetectorDeviceNameExists;
                return false;
            }
            // Check the Signals
            foreach (PropertyRepository propRep in m_SignalList)
            {
                PropertyData propData = propRep.FindProperty("Name");
                if (deviceName.Equals(propData.Value.ToString()))
                {
                    errorString = Resources.SignalDeviceNameExists;
                    return false;
                }
            }
            // Check the relays
            foreach (PropertyRepository propRep in m_RelayList)
            {
                PropertyData propData = propRep.FindProperty("Name");
                if (deviceName.Equals(propData.Value.ToString()))
                {
                    errorString = Resources.RelayDeviceNameExists;
                    return false;
                }
            }
            // Check the inputs
            foreach (PropertyRepository propRep in m_InputList)
            {
                PropertyData propData = propRep.FindProperty("Name");
                if (deviceName.Equals(propData.Value.ToString()))
                {
                    errorString = Resources.InputDeviceNameExists;
                    return false;
                }
            }
            return true;
        } // CheckDuplicateDeviceNames()


        /// <summary>
        /// Validates a device name
        /// </summary>
        /// <param name="deviceName">Name of the device</param>
        /// <param name="errorString">Error out parameter</param>
        /// <returns>Result: true if is valid</returns>
        private bool ValidateDeviceName(string deviceName, out string errorString)
        {
            // Checks run in this order: empty, allowed characters, length of at most 24, then
            // duplicates. The first failing rule supplies the error text.
            errorString = String.Empty;

            // First check if the string is not null
            if (deviceName.Length == 0)
            {
                errorString = Resources.DeviceNameEmpty;
                return false;
            }

            // Then check for an invalid name - check after the device naming guidelines
            Regex rgx = new Regex("^\\d|[^a-zA-Z0-9_%]");
            if (rgx.Match(deviceName).Success)
            {
                errorString = Resources.DeviceNameInvalid;
                return false;
            }

            // Then check for a too long device name
            if (deviceName.Length > 24)
            {
                errorString = Resources.DeviceNameTooLong;
                return false;
            }

            // Check also dor duplicate device names
            if (!CheckDuplicateDeviceNames(deviceName, out errorString))
            {
                return false;
            }
            return true;

        } // ValidateDeviceName()

        /// <summary>
        /// Does nothing while the file list is still being fetched or when read mode is not
        /// selected. In read mode, selecting the appended placeholder entry shows an error icon and
        /// blocks OK; any other selection clears the icon and sets DialogOk.
        /// </summary>
        private void CheckVirtualFileSelection()
        { 
            // Don't continue, if no selection is possible
            if (!m_VirtualModeWorker.IsBusy)
            {
                if (raBu_VirtualModeRead.Checked)
                {
                    if (m_VirtualFileNotAvailable >= 0 && coBo_VirtualModeFile.SelectedIndex == m_VirtualFileNotAvailable)
                    {
                        m_ErrorProvider.SetIconAlignment(coBo_VirtualModeFile, ErrorIconAlignment.MiddleLeft);
                        m_ErrorProvider.SetError(coBo_VirtualModeFile, Resources.VirtualFileNoLongerAvailable);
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
        /// Gets the current help topic
        /// </summary>
        private TopicId GetCurrentHelpTopic()
        {
            // Maps the selected tab, by its control name, to a help topic. Any other name falls
            // back to the General topic.
            switch (taCo_ConfigOptions.SelectedTab.Name)
            {
                case "taPa_General":
                    {
                        return TopicId.CouloChemIIICfgGeneral;
                    }
                case "taPa_Detector":
                    {
                        return TopicId.CouloChemIIICfgDetector;
                    }
                case "taPa_Signals":
                    {
                        return TopicId.CouloChemIIICfgSignals;
                    }
                case "taPa_Relays":
                    {
                        return TopicId.CouloChemIIICfgRelays;
                    }
                case "taPa_Inputs":
                    {
                        return TopicId.CouloChemIIICfgInputs;
                    }
                default:
                    {
                        return TopicId.CouloChemIIICfgGeneral;
                    }
            }
        } // GetCurrentHelpTopic()


        /// <summary>
        /// Checks the signal list, whether all necessary ECD Channels are enabled, prior to disabling one of them
        /// </summary>
        /// <param name="signalList">The signal list</param>
        /// <param name="currChannelValue">The state, in which the edited channel will change</param>
        /// <returns>Bool</returns>
        private bool CheckEcdChannels(BindingList<PropertyRepository> signalList, bool currChannelValue)
        {
            // Counts rows whose Type is "Current" and whose Enabled is true, then adds one when
            // the edit turns a channel on and subtracts one when it turns it off. Cell validation
            // runs before the value is committed, so the edited row is still counted with its old
            // state. Two active channels with one being unchecked gives 2 - 1 = 1 and passes; one
            // active channel being unchecked gives 0 and fails.
            try
            {
                int currentChannelCount = 0;
                foreach (PropertyRepository property in signalList)
                {
                    if(property.FindProperty("Type").Value.ToString() == "Current"
                        && (bool)property.FindProperty("Enabled").Value)
                    {
                        currentChannelCount++;
                    }
                }
                if (currChannelValue)
                {
                    currentChannelCount++;
                }
                else
                {
                    currentChannelCount--;
                }

                // If no current channels are enabled..return false
                if ( currentChannelCount > 0)
                {
                    return true;
                }
                return false;
            }
            catch(Exception)
            {
                Trace.WriteLine( "There was an exception while checking the active ECD channels" );
                // error while calculation - the function must return true in order to enable changes and don't hinder the user from changes
                return true;
            }
        } // CheckEcdChannels()


        // IConfigurationPlugin Members
        // --------------------------------------------------------------------
        #region IConfigurationPlugin Members
        string IConfigurationPlugin.Configuration
        {
            get
            {
                Trace.WriteLine("Getting the Coulochem III configuration from the configuration dialog");
                // Returns the stored element's markup, including whatever the Fetch methods wrote
                // when OK was accepted.
                return m_ConfigurationNode.OuterXml;
            }
            set
            {
                Trace.WriteLine("Setting the Coulochem III configuration for the configuration dialog");
                XmlDocument doc = new XmlDocument();
                // The value must be well-formed XML with a Configuration root element; any other
                // root leaves m_ConfigurationNode null.
                doc.LoadXml( value );
                m_ConfigurationNode = doc.SelectSingleNode( "/Configuration" );
            }
        } // IConfigurationPlugin.Configuration

        string IConfigurationPlugin.ConfigurationReport
        {
            get
            {
                // The report is built from the current configuration node, so it reflects dialog
                // edits only after they were accepted with OK.
                ReportGenerator reportGenerator = new ReportGenerator(m_ConfigurationNode);
                return reportGenerator.BuildConfigurationReport();
            }
        } // IConfigurationPlugin.ConfigurationReport

        /// <summary>
        /// Shows the configuration dialog for the CouloChem III detector.
        /// </summary>
        /// <param name="configDriverExchange">The configuration driver exchange</param>
        /// <returns>The result.</returns>
        bool IConfigurationPlugin.ShowConfigurationDialog(IConfigDriverExchange configDriverExchange)
        {
            Trace.WriteLine("Starting the Coulochem III configuration dialog");
            // The exchange is cast to IConfigSendReceive for the worker commands; the cast gives
            // null if it does not implement that interface.
            m_SendReceive = configDriverExchange as IConfigSendReceive;
            m_DebugMode = configDriverExchange.DebugMode;

            XmlAttribute driverVersionAttr = (XmlAttribute)m_ConfigurationNode.SelectSingleNode( "Driver" ).Attributes.GetNamedItem( "configversion" );
            // configversion is parsed with the invariant culture. Only 1 and 2 open the dialog;
            // any other value returns false without showing it.
            m_ConfigVersion = Int32.Parse(driverVersionAttr.Value, CultureInfo.InvariantCulture);

            // Check if the config is one of the accepted versions
            if( m_ConfigVersion >= 1 && m_ConfigVersion <= 2)
            {
                // Order matters. FillGeneralTabPage starts the workers and sets the first dialog
                // state, the other pages are filled next, and InitializeEvents comes last so
                // loading does not trigger the change handlers.
                FillGeneralTabPage();
                FillDetectorTabPage();
                FillDevicesTabPages();
            
                InitializeEvents();

                // Returns true only when bu_OK_Click set DialogResult.OK. Closing through a
                // firmware download, Cancel or the window returns false.
                if (ShowDialog( configDriverExchange.ParentWindow ) == DialogResult.OK)
                {
                    Trace.WriteLine("Coulochem III config dialog was finished with OK");
                    return true;
                }
                else
                {
                    Trace.WriteLine("Coulochem III config dialog was finished with " + DialogResult.ToString());
                }
            }
            else
            {
                Trace.WriteLine("Coulochem III configuration could not be read - wrong or missing config version");
            }

            Trace.WriteLine("Coulochem III config dialog was aborted");
            return false;

        } // ShowConfigurationDialog

        #endregion


        // Event Handling
        // --------------------------------------------------------------------


        /// <summary>
        /// Handles the DataError event of the daGrVi_Signals DataGridView.
        /// Implements the IDataErrorInfo interface
        /// </summary>
        /// <param name="sender">Sender (DataGridView)</param>
        /// <param name="e">Event Args</param>
        void daGrVi_Signals_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // A conversion failure in the Factor column gets a fixed resource message; any other
            // data error shows the exception text. The error goes on the current row and is
            // cleared by DataGridView_CellEndEdit.
            DataGridView currentDataGridView = sender as DataGridView;

            string propertyName;

            // mock IDataErrorInfo interface
            if (currentDataGridView != null && currentDataGridView.Columns[e.ColumnIndex].DataPropertyName == "Factor")
            {
                propertyName = Resources.FactorValueInvalid;
            }
            else
            {
                propertyName = e.Exception.Message;
            }

            currentDataGridView.CurrentRow.ErrorText = propertyName;
        }

        /// <summary>
        /// Handles the CellFormatting event
        /// Provides the possibility to control the look of a cell
        /// </summary>
        /// <param name="sender">Sender (DataGridView)</param>
        /// <param name="e">Event Args</param>
        void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Skips header cells, whose index is -1. The column name is used as the property name
            // for FindProperty, so the grid columns and the PropertyData names must agree.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                DataGridView currentDataGridView = sender as DataGridView;

                string propertyName = currentDataGridView.Columns[e.ColumnIndex].Name;
                PropertyData propData = (currentDataGridView.DataSource as BindingList<PropertyRepository>)[e.RowIndex].FindProperty(propertyName);
                // Read-only is applied per cell on every formatting pass, driven by the readonly
                // attribute of the source XML node.
                currentDataGridView[e.ColumnIndex, e.RowIndex].ReadOnly = propData.ReadOnly;

                if (propData.ReadOnly)
                {
                    // LightGray is 211 in each channel, so the read-only background is 241, 241,
                    // 241.
                    Color clr = Color.FromArgb(Color.LightGray.R + 30, Color.LightGray.G + 30, Color.LightGray.B + 30);
                    e.CellStyle.BackColor = clr;
                }

                // Format, if a formatter string is available
                if (propData.Format != null && propData.Format.Length != 0)
                {
                    // For example, the "n3" that BuildPropertyData builds from a digits attribute
                    // of 3.
                    e.CellStyle.Format = propData.Format;
                }
            }
        }

        /// <summary>
        /// Handles the CellEndEdit event
        /// Clears the error text on valid input
        /// </summary>
        /// <param name="sender">Sender (DataGridView)</param>
        /// <param name="e">Event Args</param>
        void DataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            (sender as DataGridView).CurrentRow.ErrorText = "";
        }

        /// <summary>
        /// Handles the DataGridView ECDChannel Validating event
        /// Checks if the minimal amount of ECD Channels is still present
        /// </summary>
        /// <param name="sender"> Sender (DataGridView)</param>
        /// <param name="e">Event Args</param>
        void DataGridView_EcdChannelValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Check if the sender is a DataGridView
            DataGridView currentDataGridView = sender as DataGridView;

            // Acts only on a dirty cell in the Enabled column of a row whose Type cell reads
            // "Current" and whose new value is a bool. If no active current channel would remain,
            // the user is asked: No cancels the edit and keeps the cell in edit mode, and Yes lets
            // the change through.
            if (currentDataGridView != null && currentDataGridView.IsCurrentCellDirty)
            {
                BindingList<PropertyRepository> currDataSource = (currentDataGridView.DataSource as BindingList<PropertyRepository>);
                PropertyRepository currDataObj = currDataSource[e.RowIndex];
                string propName = currentDataGridView.Columns[e.ColumnIndex].DataPropertyName;
                PropertyData currProp = currDataObj.FindProperty(propName);

                // Check if this channel is only allowed to disable, in case of enough active channels
                if (    propName == "Enabled"
                    &&  currentDataGridView.Rows[e.RowIndex].Cells["Type"].Value.ToString() == "Current"
                    &&  e.FormattedValue is bool
                    &&  !CheckEcdChannels(currDataSource, (bool)e.FormattedValue) )
                {
                    if (MessageBox.Show(Resources.ECDChannelsDisabled, Resources.ECDChannelsDisabledCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }


        /// <summary>
        /// Handles the CellValidating event
        /// Checks for valid device names
        /// </summary>
        /// <param name="sender">Sender (DataGridView)</param>
        /// <param name="e">Event Args</param>
        void DataGridView_NameValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Check if the sender is a DataGridView
            DataGridView currentDataGridView = sender as DataGridView;

            // Only the Name column is checked, and only for a dirty cell. An invalid name is
            // rejected only when it differs from the row's current value, so committing an
            // unchanged name does not fail the duplicate check against itself. On rejection the
            // row shows the message and focus stays in the cell.
            if (currentDataGridView != null && currentDataGridView.IsCurrentCellDirty)
            {
                // get the original value
                PropertyRepository prevDataObj = (currentDataGridView.DataSource as BindingList<PropertyRepository>)[e.RowIndex];
                string propertyName = currentDataGridView.Columns[e.ColumnIndex].DataPropertyName;
                PropertyData prevProperty = prevDataObj.FindProperty(propertyName);

                // Check, if the the device name is valid
                string errorString;
                if (currentDataGridView.Columns[e.ColumnIndex].DataPropertyName == "Name" && !ValidateDeviceName(e.FormattedValue.ToString(), out errorString)
                    && prevProperty.Value.ToString() != e.FormattedValue.ToString())
                {
                    currentDataGridView.CurrentRow.ErrorText = errorString;
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Handles the VirtualModeOff.CheckedChanged event
        /// </summary>
        /// <param name="sender">Sender (RadioButton)</param>
        /// <param name="e">Event Args</param>
        void raBu_VirtualModeOff_CheckedChanged(object sender, EventArgs e)
        {
            // Off mode uses no file, so the combo is disabled, any file error is cleared and only
            // the address decides the state. A name typed in write mode can leave SelectedIndex at
            // -1, so it is reset to the first item.
            if ((sender as RadioButton).Checked)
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
                if( (coBo_VirtualModeFile.SelectedIndex == -1) && (coBo_VirtualModeFile.Items.Count > 0))
                {
                    coBo_VirtualModeFile.SelectedIndex = 0;
                }
            }
        } // raBu_VirtualModeOff_CheckedChanged


        /// <summary>
        /// Handles the VirtualModeRead.CheckedChanged event
        /// </summary>
        /// <param name="sender">Sender (RadioButton)</param>
        /// <param name="e">Event Args</param>
        void raBu_VirtualModeRead_CheckedChanged(object sender, EventArgs e)
        {
            // Read mode always disables the connection group and forbids typing in the combo. The
            // state follows the list: ThreadsRunning while fetching, VirtualFileListError when the
            // combo is unbound after a failure, VirtualFileListEmpty for an empty list, and
            // otherwise the result of CheckVirtualFileSelection.
            if ((sender as RadioButton).Checked)
            {
                m_VirtualMode = "read";
                grBo_Connection.Enabled = false;

                // Disable combo box editing
                coBo_VirtualModeFile.DropDownStyle = ComboBoxStyle.DropDownList;

                // Check if the file list is downloaded already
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
                    else if (m_VirtualFileList.Count == 0)
                    {
                        coBo_VirtualModeFile.Enabled = true;
                        m_DialogState = DialogState.VirtualFileListEmpty;
                    }
                    else
                    {
                        coBo_VirtualModeFile.Enabled = true;
                        // check if the selected file is still avalable
                        CheckVirtualFileSelection();
                    }
                }

                if ((coBo_VirtualModeFile.SelectedIndex == -1) && (coBo_VirtualModeFile.Items.Count > 0))
                {
                    coBo_VirtualModeFile.SelectedIndex = 0;
                }
            }
        } // raBu_VirtualModeRead_CheckedChanged()

        /// <summary>
        /// Handles the VirtualModeWrite.CheckedChanged event
        /// </summary>
        /// <param name="sender">Sender (RadioButton)</param>
        /// <param name="e">Event Args</param>
        void raBu_VirtualModeWrite_CheckedChanged(object sender, EventArgs e)
        {
            // Write mode allows typing a new file name and clears any read-mode file error. The
            // list must have loaded, even if it is empty, before OK is allowed, because
            // bu_OK_Click later compares the typed name with it; after that the address decides
            // the state.
            if ((sender as RadioButton).Checked)
            {
                m_VirtualMode = "write";

                // Enable combo box editing
                coBo_VirtualModeFile.DropDownStyle = ComboBoxStyle.DropDown;

                grBo_Connection.Enabled = m_BrowseForHardware;
                m_ErrorProvider.SetError(coBo_VirtualModeFile, "");

                // Check if the file list is downloaded already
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
        } // raBu_VirtualModeWrite_CheckedChanged()

        /// <summary>
        /// Handles the Browse Hardware Button click
        /// </summary>
        /// <param name="sender">Sender (Button)</param>
        /// <param name="e">Event Args</param>
        private void bu_BrowseHardware_Click(Object sender, EventArgs e)
        {
            // Opens the hardware browser modally on the same send/receive channel. Only an OK
            // result changes anything.
            BrowseForHardware browseDialog = new BrowseForHardware(m_SendReceive, m_HelpManager);

            if (browseDialog.ShowDialog() == DialogResult.OK)
            {
                // The selection is joined as "address:serial", and both parts empty give an empty
                // text, the same rule FillGeneralTabPage uses.
                teBo_ModuleAddress.Text = String.Concat(browseDialog.SelectedAddress, ":", browseDialog.SelectedSerialNumber);
                if (teBo_ModuleAddress.Text == ":")
                {
                    teBo_ModuleAddress.Text = "";
                }

                // The firmware box is only enabled, when the firmware list is available and the SN is still the one it was fetched for
                if (!m_FetchFirmwareWorker.IsBusy && coBo_FirmwareFile.DataSource != null
                    && teBo_ModuleAddress.Text.Length != 0 && m_ModuleAddress.Equals( teBo_ModuleAddress.Text ))
                {
                    grBo_Firmware.Enabled = true;
                }
                else
                {
                    // Browsing to a different module therefore disables the group, since its list
                    // was fetched for the module loaded from the configuration.
                    grBo_Firmware.Enabled = false;
                }

                // The item that's selected might not be actually present anymore
                if (raBu_VirtualModeWrite.Checked)
                {
                    // Check if the file list is downloaded already
                    if (m_VirtualModeWorker.IsBusy)
                    {
                        // In write mode, a pending or failed file list takes priority over the
                        // address, and the method returns before the address check below.
                        m_DialogState = DialogState.ThreadsRunning;
                        return;
                    }
                    else
                    {
                        if (coBo_VirtualModeFile.DataSource == null)
                        {
                            m_DialogState = DialogState.VirtualFileListError;
                            return;
                        }
                    }
                }

                // Otherwise the state depends only on whether an address was chosen.
                if (teBo_ModuleAddress.Text.Length != 0)
                {
                    m_DialogState = DialogState.DialogOk;
                }
                else
                {
                    m_DialogState = DialogState.SerialNumberEmpty;
                }
            }
        } // bu_BrowseHardware_Click()


        /// <summary>
        /// Handles the DownloadFirmware Button click
        /// </summary>
        /// <param name="sender">Sender (Button)</param>
        /// <param name="e">Event Args</param>
        private void bu_DownloadFirmware_Click(Object sender, EventArgs e)
        {
            // The combo index is used directly on m_FirmwareFileList. The button can be clicked
            // only while the group is enabled, which requires a non-empty bound list. The question
            // shows the current and the selected version and defaults to No.
            int selectedIndex = coBo_FirmwareFile.SelectedIndex;

            if (MessageBox.Show(
                String.Format( Resources.DownloadFirmwareQuestion, m_CurrentFirmwareVersion, m_FirmwareFileList[selectedIndex].Version),
                Resources.DownloadFirmwareQuestionCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)
                == DialogResult.Yes)
            {
                // Change dialog state
                m_DialogState = DialogState.FirmwareDownload;
                // The dialog is then closed with Cancel, so ShowConfigurationDialog returns false
                // and nothing is written back to the XML. FormClosed marks the download worker as
                // cancelled, but its command is sent regardless.
                grBo_Firmware.Enabled = false;

                // Start the firmware thread
                m_DownloadFirmwareWorker.RunWorkerAsync( m_FirmwareFileList[ selectedIndex ]);

                // Close the dialog - we need to do this, because due to some reason the spawning thread does still receive answers from the server
                // at least when this dialog wants to show up again, a timeout occures
                DialogResult = DialogResult.Cancel;
                Close();

            }
        } // bu_DownloadFirmware_Click()

        /// <summary>
        /// Handles the DetectorDeviceName Validating event
        /// </summary>
        /// <param name="sender">Sender (TextBox)</param>
        /// <param name="e">CancelEventArgs</param>
        private void teBo_DetectorDeviceName_Validating(Object sender, CancelEventArgs e)
        {
            // An unchanged name skips validation, because CheckDuplicateDeviceNames compares
            // against m_DetectorDeviceName first and would reject it. On failure the error icon
            // shows and focus stays in the box; Cancel can still close the dialog because its
            // CausesValidation is false.
            TextBox detectorTextBox = sender as TextBox;

            string errorString;
            if (!m_DetectorDeviceName.Equals(detectorTextBox.Text) && !ValidateDeviceName(detectorTextBox.Text, out errorString))
            {
                m_ErrorProvider.SetError(teBo_DetectorDeviceName, errorString);
                e.Cancel = true;
            }
        } // teBo_DetectorDeviceName_Validating()


        /// <summary>
        /// Handles the DetectorDeviceName Validated event
        /// </summary>
        /// <param name="sender">Sender (TextBox)</param>
        /// <param name="e">EventArgs</param>
        private void teBo_DetectorDeviceName_Validated(Object sender, EventArgs e)
        {
            TextBox detectorTextBox = sender as TextBox;

            // Stores the accepted name so that later duplicate checks for grid names compare
            // against it, and clears any earlier error.
            m_DetectorDeviceName = detectorTextBox.Text;
            m_ErrorProvider.SetError(teBo_DetectorDeviceName, "");
        } // teBo_DetectorDeviceName_Validated()


        /// <summary>
        /// Handles the VirtualModeFile SelectedIndexChanged event
        /// </summary>
        /// <param name="sender">Sender (ComboBox)</param>
        /// <param name="e">EventArgs</param>
        private void coBo_VirtualModeFile_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Check if the selected file is available
            CheckVirtualFileSelection();
        } // coBo_VirtualModeFile_SelectedIndexChanged()

        /// <summary>
        /// Handles the Okay Button click
        /// </summary>
        /// <param name="sender">Sender (Button)</param>
        /// <param name="e">Event Args</param>
        private void bu_OK_Click(Object sender, EventArgs e)
        {
            // With no address, OK switches to read mode. Setting Checked runs
            // raBu_VirtualModeRead_CheckedChanged, and the lines below recompute the state once
            // more for the current list.
            if( m_DialogState == DialogState.SerialNumberEmpty )
            {
                coBo_VirtualModeFile.DropDownStyle = ComboBoxStyle.DropDownList;
                raBu_VirtualModeRead.Checked = true;
                // Check if the file list is downloaded already
                if (m_VirtualFileList.Count == 0)
                {
                    if (m_VirtualModeWorker.IsBusy)
                    {
                        m_DialogState = DialogState.ThreadsRunning;
                    }
                    else
                    {
                        if (coBo_VirtualModeFile.DataSource == null)
                        {
                            m_DialogState = DialogState.VirtualFileListError;
                        }
                        else
                        {
                            m_DialogState = DialogState.VirtualFileListEmpty;
                        }
                    }
                }
                else
                {
                    coBo_VirtualModeFile.Enabled = true;
                    // check if the selected file is still avalable
                    CheckVirtualFileSelection();
                }
            }

            // Check for valide config (Are virutal file list available, firmware update, panels available, virutal mode write, valid file name)
            if( m_DialogState != DialogState.DialogOk )
            {
                // The message text is looked up by the state's name, so each non-OK DialogState
                // value needs a resource of the same name.
                MessageBox.Show( ConfigResourceManager.GetString( m_DialogState.ToString() ), Resources.ConfigurationProblemCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning )  ;
                return;
            }

            // if writing to a virtual file - validate for possible file name problems
            if ( raBu_VirtualModeWrite.Checked )
            {
                if (coBo_VirtualModeFile.Text.Length == 0)
                {
                    MessageBox.Show( Resources.VirtualModeFileEmpty, Resources.ConfigurationProblemCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning );
                    coBo_VirtualModeFile.Focus();
                    return;
                }
                // check if we can create this file
                try
                {
                    // Separators are rejected so that the entry is a plain file name. Constructing
                    // FileInfo then catches invalid characters, unsupported forms and over-long
                    // names through the three exception types tested below.
                    if( coBo_VirtualModeFile.Text.Contains( "\\" ) || 
                        coBo_VirtualModeFile.Text.Contains( "/" ) )
                    {
                        MessageBox.Show( Resources.VirtualModeFileContainsSeparator, Resources.ConfigurationProblemCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning );
                        coBo_VirtualModeFile.Focus();
                        return;
                    }

                    new FileInfo( coBo_VirtualModeFile.Text );
                }
                catch( Exception ex )
                {
                    if( ex is ArgumentException ||
                        ex is NotSupportedException ||
                        ex is PathTooLongException )
                    {
                        MessageBox.Show( Resources.VirtualModeFileInvalid, Resources.ConfigurationProblemCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning );
                        coBo_VirtualModeFile.Focus();
                        return;
                    }
                }

                // check if the file name already exists, and ask if it should be overwritten
                if ( 
                   m_VirtualFileList.Contains( new VirtualFile( coBo_VirtualModeFile.Text ) )  &&
                   m_VirtualFileList.IndexOf( new VirtualFile( coBo_VirtualModeFile.Text ) ) != m_VirtualFileNotAvailable )
                    {
                        // Asked only for a name already in the list that is not the appended
                        // placeholder entry, since the driver did not report that file; the
                        // default answer is No.
                        DialogResult r = MessageBox.Show( this, Resources.VirtualModeFileExists, Resources.ConfigurationProblemCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 );

                        if (r == DialogResult.No)
                        {
                            coBo_VirtualModeFile.Focus();
                            return;
                        }
                    
                    }

            } // virtual mode write validation

            // Close the dialog
            DialogResult = DialogResult.OK;
            // The three Fetch methods run only after every check has passed, so a rejected OK
            // leaves the XML unchanged.
            FetchGeneralTabPage();
            FetchDetectorTabPage();
            FetchDevicesTabPages();
            Close();
        } // bu_OK_Click()


        /// <summary>
        /// Handles the Cancel Button click
        /// </summary>
        /// <param name="sender">Sender (Button)</param>
        /// <param name="e">Event Args</param>
        private void bu_Cancel_Click(Object sender, EventArgs e)
        {
            // Closes without calling the Fetch methods, so the XML keeps the values it was opened
            // with.
            DialogResult = DialogResult.Cancel;
            Close();
        } // bu_Cancel_Click()


        /// <summary>
        /// Handles the Configuration Form FormClosed event.
        /// Will abort all still running worker threads, canceling them
        /// </summary>
        /// <param name="sender">Sender (Form)</param>
        /// <param name="e">Event Args</param>
        private void CouloChemIIIConfig_FormClosed(Object sender, FormClosedEventArgs e)
        {
            // Runs for every way of closing. It only requests cancellation, and each worker
            // notices the request after its send/receive call returns.
            Trace.WriteLine( "Coulochem III config form closed - stopping all worker threads if they are still running" );
            if (m_FetchFirmwareWorker.IsBusy)
            { 
                m_FetchFirmwareWorker.CancelAsync();
            }

            if( m_VirtualModeWorker.IsBusy )
            { 
                m_VirtualModeWorker.CancelAsync();
            }

            if( m_DownloadFirmwareWorker.IsBusy )
            { 
                m_DownloadFirmwareWorker.CancelAsync();
            }

        } // CouloChemIIIConfig_FormClosed


        /// <summary>
        /// Handles the Help button click
        /// </summary>
        /// <param name="sender">Sender (Button)</param>
        /// <param name="e">Event Args</param>
        private void bu_Help_Click(object sender, EventArgs e)
        {
            // Both the Help button and F1 open the topic of the selected tab.
            m_HelpManager.CallHelpSystem(Handle, GetCurrentHelpTopic());
        } // bu_Help_Click()


        /// <summary>
        /// Handles the Help Requested event
        /// </summary>
        /// <param name="sender">Sender (Form)</param>
        /// <param name="hlpevent">Event Args</param>
        private void CouloChemIIIConfig_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            m_HelpManager.CallHelpSystem(Handle, GetCurrentHelpTopic());
            hlpevent.Handled = true;
        } // CouloChemIIIConfig_HelpRequested()


        /// <summary>
        /// Handles the mouse hover event
        /// Popup a tool tip explaining, why the firmware download button is disabled
        /// </summary>
        /// <param name="sender">Sender (Tab Page)</param>
        /// <param name="e">Event Args</param>
        private void taPa_General_MouseHover(object sender, EventArgs e)
        {
            // Handled on the tab page because a disabled button gets no mouse events;
            // bu_DownloadFirmware.Enabled also reads false while grBo_Firmware is disabled. The
            // tooltip appears only after the list has loaded and while the pointer is inside the
            // button's screen rectangle, and it stays for 8000 ms.
            if (!m_FetchFirmwareWorker.IsBusy && coBo_FirmwareFile.DataSource != null && !bu_DownloadFirmware.Enabled)
            {
                // Location is relative to the group box, so the group's PointToScreen converts it
                // to screen coordinates that can be compared with MousePosition.
                Point downloadFirmwarePosition = grBo_Firmware.PointToScreen(bu_DownloadFirmware.Location);
                Point mousePos = MousePosition;

                if( mousePos.X >= downloadFirmwarePosition.X && mousePos.X <= downloadFirmwarePosition.X + bu_DownloadFirmware.Width 
                    && mousePos.Y >= downloadFirmwarePosition.Y && mousePos.Y <= downloadFirmwarePosition.Y + bu_DownloadFirmware.Height)
                {
                    m_ToolTip.Show(Resources.DownloadFirmwareToolTip, taPa_General, taPa_General.PointToClient(mousePos), 8000);
                }


            }
        }

        #region IConfigurationDescriptors Members
        /// <summary>
        /// Gets Connection Information
        /// </summary>
        public string ConnectInfo
        {
            get
            {
                // Builds the same "address:serial" text as the dialog, with both parts empty
                // giving an empty string, and returns an empty string before any configuration is
                // set.
                if (m_ConfigurationNode != null)
                {
                    XmlNode address = m_ConfigurationNode.SelectSingleNode("Driver/General/Connection/Address");
                    XmlNode serialNumber = m_ConfigurationNode.SelectSingleNode("Driver/General/Connection/SerialNumber");
                    string connection = String.Concat(address.InnerText, ":", serialNumber.InnerText);
                    if( connection == ":" )
                    {
                        connection = "";
                    }

                    return connection;
                }
                return String.Empty;
            }
        }

        public string InstrumentInfo(InstrumentID instID)
        {
            // No per-instrument information is provided; every ID gets an empty string.
            return String.Empty;
        }

        #endregion

        /// <summary>
        /// Handles the Load event of the CouloChemIIIConfig 
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void CouloChemIIIConfig_Load(object sender, EventArgs e)
        {
            // Index 4 is the fifth tab added by InitializeComponent, the Inputs page. The inputs
            // grid is still filled and its rows are still written back, but the page is not shown.
            taCo_ConfigOptions.TabPages.RemoveAt(4);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the error provider and the tooltip created in InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CouloChemIIIConfig));
            this.taCo_ConfigOptions = new System.Windows.Forms.TabControl();
            this.taPa_General = new System.Windows.Forms.TabPage();
            this.grBo_Firmware = new System.Windows.Forms.GroupBox();
            this.bu_DownloadFirmware = new System.Windows.Forms.Button();
            this.coBo_FirmwareFile = new System.Windows.Forms.ComboBox();
            this.grBo_VirtualMode = new System.Windows.Forms.GroupBox();
            this.coBo_VirtualModeFile = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.raBu_VirtualModeOff = new System.Windows.Forms.RadioButton();
            this.raBu_VirtualModeWrite = new System.Windows.Forms.RadioButton();
            this.raBu_VirtualModeRead = new System.Windows.Forms.RadioButton();
            this.grBo_Connection = new System.Windows.Forms.GroupBox();
            this.bu_BrowseHardware = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.teBo_ModuleAddress = new System.Windows.Forms.TextBox();
            this.taPa_Detector = new System.Windows.Forms.TabPage();
            this.grBo_EcdType = new System.Windows.Forms.GroupBox();
            this.raBu_dcModeMilli = new System.Windows.Forms.RadioButton();
            this.raBu_pulseModeMilli = new System.Windows.Forms.RadioButton();
            this.raBu_dcModeMicro = new System.Windows.Forms.RadioButton();
            this.raBu_pulseModeMicro = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.chBo_AdditionalDebugInfo = new System.Windows.Forms.CheckBox();
            this.chBo_GuardCell = new System.Windows.Forms.CheckBox();
            this.chBo_ThermalOrganizer = new System.Windows.Forms.CheckBox();
            this.chBo_SecondCell = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.teBo_DetectorDeviceName = new System.Windows.Forms.TextBox();
            this.taPa_Signals = new System.Windows.Forms.TabPage();
            this.daGrVi_Signals = new System.Windows.Forms.DataGridView();
            this.taPa_Relays = new System.Windows.Forms.TabPage();
            this.daGrVi_Relays = new System.Windows.Forms.DataGridView();
            this.taPa_Inputs = new System.Windows.Forms.TabPage();
            this.daGrVi_Inputs = new System.Windows.Forms.DataGridView();
            this.bu_OK = new System.Windows.Forms.Button();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_Help = new System.Windows.Forms.Button();
            this.m_ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.taCo_ConfigOptions.SuspendLayout();
            this.taPa_General.SuspendLayout();
            this.grBo_Firmware.SuspendLayout();
            this.grBo_VirtualMode.SuspendLayout();
            this.grBo_Connection.SuspendLayout();
            this.taPa_Detector.SuspendLayout();
            this.grBo_EcdType.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.taPa_Signals.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.daGrVi_Signals)).BeginInit();
            this.taPa_Relays.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.daGrVi_Relays)).BeginInit();
            this.taPa_Inputs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.daGrVi_Inputs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // taCo_ConfigOptions
            // 
            this.taCo_ConfigOptions.Controls.Add(this.taPa_General);
            this.taCo_ConfigOptions.Controls.Add(this.taPa_Detector);
            this.taCo_ConfigOptions.Controls.Add(this.taPa_Signals);
            this.taCo_ConfigOptions.Controls.Add(this.taPa_Relays);
            this.taCo_ConfigOptions.Controls.Add(this.taPa_Inputs);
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
            this.taPa_Detector.Controls.Add(this.grBo_EcdType);
            this.taPa_Detector.Controls.Add(this.groupBox3);
            resources.ApplyResources(this.taPa_Detector, "taPa_Detector");
            this.taPa_Detector.Name = "taPa_Detector";
            this.taPa_Detector.UseVisualStyleBackColor = true;
            // 
            // grBo_EcdType
            // 
            this.grBo_EcdType.Controls.Add(this.raBu_dcModeMilli);
            this.grBo_EcdType.Controls.Add(this.raBu_pulseModeMilli);
            this.grBo_EcdType.Controls.Add(this.raBu_dcModeMicro);
            this.grBo_EcdType.Controls.Add(this.raBu_pulseModeMicro);
            resources.ApplyResources(this.grBo_EcdType, "grBo_EcdType");
            this.grBo_EcdType.Name = "grBo_EcdType";
            this.grBo_EcdType.TabStop = false;
            // 
            // raBu_dcModeMilli
            // 
            resources.ApplyResources(this.raBu_dcModeMilli, "raBu_dcModeMilli");
            this.raBu_dcModeMilli.Name = "raBu_dcModeMilli";
            this.raBu_dcModeMilli.TabStop = true;
            this.raBu_dcModeMilli.UseVisualStyleBackColor = true;
            // 
            // raBu_pulseModeMilli
            // 
            resources.ApplyResources(this.raBu_pulseModeMilli, "raBu_pulseModeMilli");
            this.raBu_pulseModeMilli.Name = "raBu_pulseModeMilli";
            this.raBu_pulseModeMilli.TabStop = true;
            this.raBu_pulseModeMilli.UseVisualStyleBackColor = true;
            // 
            // raBu_dcModeMicro
            // 
            resources.ApplyResources(this.raBu_dcModeMicro, "raBu_dcModeMicro");
            this.raBu_dcModeMicro.Name = "raBu_dcModeMicro";
            this.raBu_dcModeMicro.TabStop = true;
            this.raBu_dcModeMicro.UseVisualStyleBackColor = true;
            // 
            // raBu_pulseModeMicro
            // 
            resources.ApplyResources(this.raBu_pulseModeMicro, "raBu_pulseModeMicro");
            this.raBu_pulseModeMicro.Name = "raBu_pulseModeMicro";
            this.raBu_pulseModeMicro.TabStop = true;
            this.raBu_pulseModeMicro.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.chBo_AdditionalDebugInfo);
            this.groupBox3.Controls.Add(this.chBo_GuardCell);
            this.groupBox3.Controls.Add(this.chBo_ThermalOrganizer);
            this.groupBox3.Controls.Add(this.chBo_SecondCell);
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
            // chBo_GuardCell
            // 
            resources.ApplyResources(this.chBo_GuardCell, "chBo_GuardCell");
            this.chBo_GuardCell.Name = "chBo_GuardCell";
            this.chBo_GuardCell.UseVisualStyleBackColor = true;
            // 
            // chBo_ThermalOrganizer
            // 
            resources.ApplyResources(this.chBo_ThermalOrganizer, "chBo_ThermalOrganizer");
            this.chBo_ThermalOrganizer.Name = "chBo_ThermalOrganizer";
            this.chBo_ThermalOrganizer.UseVisualStyleBackColor = true;
            // 
            // chBo_SecondCell
            // 
            resources.ApplyResources(this.chBo_SecondCell, "chBo_SecondCell");
            this.chBo_SecondCell.Name = "chBo_SecondCell";
            this.chBo_SecondCell.UseVisualStyleBackColor = true;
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
            this.daGrVi_Signals.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.daGrVi_Signals.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.daGrVi_Signals, "daGrVi_Signals");
            this.daGrVi_Signals.Name = "daGrVi_Signals";
            this.daGrVi_Signals.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.daGrVi_Signals.StandardTab = true;
            // 
            // taPa_Relays
            // 
            this.taPa_Relays.Controls.Add(this.daGrVi_Relays);
            resources.ApplyResources(this.taPa_Relays, "taPa_Relays");
            this.taPa_Relays.Name = "taPa_Relays";
            this.taPa_Relays.UseVisualStyleBackColor = true;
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
            // bu_OK
            // 
            this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.None;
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
            resources.ApplyResources(this.bu_Help, "bu_Help");
            this.bu_Help.Name = "bu_Help";
            this.bu_Help.Click += new System.EventHandler(this.bu_Help_Click);
            // 
            // m_ErrorProvider
            // 
            this.m_ErrorProvider.ContainerControl = this;
            // 
            // CouloChemIIIConfig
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
            this.Name = "CouloChemIIIConfig";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.CouloChemIIIConfig_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CouloChemIIIConfig_FormClosed);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.CouloChemIIIConfig_HelpRequested);
            this.taCo_ConfigOptions.ResumeLayout(false);
            this.taPa_General.ResumeLayout(false);
            this.grBo_Firmware.ResumeLayout(false);
            this.grBo_VirtualMode.ResumeLayout(false);
            this.grBo_VirtualMode.PerformLayout();
            this.grBo_Connection.ResumeLayout(false);
            this.grBo_Connection.PerformLayout();
            this.taPa_Detector.ResumeLayout(false);
            this.grBo_EcdType.ResumeLayout(false);
            this.grBo_EcdType.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.taPa_Signals.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.daGrVi_Signals)).EndInit();
            this.taPa_Relays.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.daGrVi_Relays)).EndInit();
            this.taPa_Inputs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.daGrVi_Inputs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    } // CouloChemIIIConfig

} // Mivotor.CouloChemIII.Config
