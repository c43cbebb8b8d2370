/*
 * A modal dialog that asks a driver, through IConfigSendReceive, which hardware is connected,
 * lists the addresses in a grid, and returns the address the user double-clicks. OnShown sends a
 * Begin request on m_BrowseWorker and starts a 2000 ms timer. Each tick then sends a Poll request,
 * or a Begin request after F5, but only while no worker is busy and the last result has been
 * merged. The worker parses the XML reply into Hardware entries off the UI thread. The completed
 * handler merges them into the bound list on the UI thread. Closing the dialog, and F5, send an
 * End request on m_ShutdownWorker.
 */
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.DDK.Pump4000DriverConfig;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace Mivotor.Torrerix.IntegralSP.Config
{
    public class BrowseForHardware : Form
    {
        /// <summary>
        /// Every request uses this element name. Only its "state" attribute differs, so a Begin
        /// request goes out as &lt;BrowseForHardware state="begin" /&gt;.
        /// </summary>
        private const string CmdBrowseForHardware = "BrowseForHardware";
        private const string AttributeName = "state";
        /// <summary>
        /// Begin and Poll get their attribute text from BrowseState.ToString().ToLower(). End uses
        /// this constant instead.
        /// </summary>
        private const string AttributeValueEnd = "end";

        /// <summary>
        /// Both worker threads call it, so it is used off the UI thread.
        /// </summary>
        private readonly IConfigSendReceive m_SendReceive; // not owned

        /// <summary>
        /// The grid is bound to this list. It is changed only on the UI thread: by the merge, by F5
        /// and by the double-click lookup.
        /// </summary>
        private BindingList<Hardware> m_HardwareList;
        private Hardware m_SelectedHardware;
        /// <summary>
        /// True means the next eligible tick sends Begin instead of Poll. It starts true, OnShown
        /// clears it, and F5 sets it again.
        /// </summary>
        private bool m_BrowseBegin;
        /// <summary>
        /// While false, a browse result is still pending and ticks send nothing. This keeps at most
        /// one browse request in flight.
        /// </summary>
        private bool m_HardwareMerged;

        private IContainer components;
        private DataGridView DataSourceGrViConnectedHardware;
        private BindingSource m_HardwareBindingSource;
        private Timer m_PollHardwareList;
        private DataGridViewTextBoxColumn addressDataGridViewTextBoxColumn;
        private BackgroundWorker m_BrowseWorker;
        private BackgroundWorker m_ShutdownWorker;

        public BrowseForHardware(IConfigSendReceive actSendReceive)
        {
            InitializeComponent();
            // Cancel is the default, so closing without a selection reports Cancel. Only a
            // double-click on a row sets OK.
            DialogResult = DialogResult.Cancel;
            m_SendReceive = actSendReceive;
            InitializeWorkers();
        }

        private void InitializeWorkers()
        {
            m_BrowseBegin = true;
            m_HardwareMerged = true;
            m_HardwareList = new BindingList<Hardware>();
            // This replaces the BindingSource set in InitializeComponent, so the grid shows
            // m_HardwareList directly. The Address column still binds through its
            // DataPropertyName.
            DataSourceGrViConnectedHardware.DataSource = m_HardwareList;

            // The handler is attached here, but the timer does not run until OnShown starts it.
            m_PollHardwareList.Tick += OnBrowseHardwareTimerTick;
        }

        private void OnStopBrowsingCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Trace.WriteLine("Stop browsing command terminated with errors: "
                                       + e.Error.Message);
                return;
            }
            Trace.WriteLine("Stop browsing command sent to driver");
        }

        /// <summary>
        /// Runs on m_ShutdownWorker's thread. The driver's reply is read into a local and ignored.
        /// </summary>
        private void OnStopBrowsing(object sender, DoWorkEventArgs e)
        {
            Trace.WriteLine("Browse for hardware - State: END");
            string reply = string.Empty;
            var xmlDoc = new XmlDocument();
            XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, CmdBrowseForHardware, string.Empty);

            var attribute = xmlDoc.CreateAttribute(AttributeName);
            attribute.Value = AttributeValueEnd;
            node.Attributes.Append(attribute);

            m_SendReceive.SendReceive(node.OuterXml, out reply);
        }

        /// <summary>
        /// Runs on m_BrowseWorker's thread. e.Argument must be a BrowseState, or the cast throws
        /// and the error reaches the completed handler.
        /// </summary>
        private void OnGetConnectedHardware(object sender, DoWorkEventArgs e)
        {
            Trace.WriteLine("Get the connected hardware called");
            // Set back to true on the UI thread, by MergeHardwareListToGrid after a successful
            // result, or by the completed handler after an error.
            m_HardwareMerged = false;

            var reply = string.Empty;
            var foundHardwares = new List<Hardware>();
            var browseState = (BrowseState)e.Argument;
            XmlNode node;
            var xmlDoc = new XmlDocument();
            XmlNode requestNode = xmlDoc.CreateNode(XmlNodeType.Element, CmdBrowseForHardware, string.Empty);

            XmlAttribute attribute = xmlDoc.CreateAttribute(AttributeName);
            attribute.Value = browseState.ToString().ToLower();
            requestNode.Attributes.Append(attribute);

            m_SendReceive.SendReceive(requestNode.OuterXml, out reply);
            // A reply that is not well-formed XML throws here. The completed handler then sees
            // e.Error and resets m_HardwareMerged.
            xmlDoc.LoadXml(reply);
            // The path is relative to the document, so it matches Hardware children of a root
            // HardwareList element. If nothing matches, the result is an empty list.
            XmlNodeList hardwareList = xmlDoc.SelectNodes("HardwareList/Hardware");
            foreach (XmlNode xmlNode in hardwareList)
            {
                node = xmlNode.SelectSingleNode("Address");
                XmlNode nodeSerialNumber = xmlNode.SelectSingleNode("SerialNumber");
                XmlNode nodeServerName = xmlNode.SelectSingleNode("ServerName");
                XmlNode nodeMappedDrives = xmlNode.SelectSingleNode("Ethernet");

                // The Ethernet element goes into the second constructor argument. If any of the
                // four child elements is missing, its InnerText access throws a
                // NullReferenceException.
                var newHardware = new Hardware(node.InnerText, nodeMappedDrives.InnerText,
                                                            nodeSerialNumber.InnerText, nodeServerName.InnerText);
                // Contains uses Hardware.Equals, which compares Address only, so the first entry
                // for each address is kept.
                if (!foundHardwares.Contains(newHardware))
                    foundHardwares.Add(newHardware);
            }

            e.Result = foundHardwares;
            var worker = sender as BackgroundWorker;
            // Cancellation is requested only from OnClosed, after the timer has stopped. So
            // leaving m_HardwareMerged false on that path blocks no later tick.
            if ((worker != null) && (worker.CancellationPending))
            {
                e.Cancel = true;
            }

        }

        /// <summary>
        /// Raised on the UI thread, because the worker is started from UI event handlers. That
        /// makes it safe to touch m_HardwareList here.
        /// </summary>
        private void OnGetConnectedHardwareCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Trace.WriteLine("Exception while getting the connected hardware - Thread terminated: "
                                      + e.Error.Message);
                m_HardwareMerged = true;
                return;
            }
            if (e.Cancelled)
            {
                Trace.WriteLine("Thread for getting the connected hardware was canceled");
                return;
            }
            Trace.WriteLine("Merge connected hardware to the grid");
            var hardwareCollection = e.Result as List<Hardware>;
            MergeHardwareListToGrid(hardwareCollection);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Trace.WriteLine("Browse for hardware - State: BEGIN");
            // The first Begin goes out directly, so the flag is cleared here and the timer then
            // polls every 2000 ms.
            m_BrowseBegin = false;
            // This first Begin bypasses the tick checks. The first tick comes 2000 ms later and
            // skips if this request is still running or unmerged.
            m_BrowseWorker.RunWorkerAsync(BrowseState.Begin);
            m_PollHardwareList.Start();
        }

        /// <summary>
        /// The merge only adds entries. Entries are removed only when F5 clears the list. Example:
        /// the grid holds A and the result is A, B, so only B is appended.
        /// </summary>
        private void MergeHardwareListToGrid(List<Hardware> hardwareCollection)
        {
            foreach (Hardware hardware in hardwareCollection)
            {
                if (!m_HardwareList.Contains(hardware))
                    m_HardwareList.Add(hardware);
            }
            m_HardwareMerged = true;
            Trace.WriteLine("Hardware merged");
        }

        private void OnBrowseHardwareTimerTick(object sender, EventArgs e)
        {
            // The shutdown check means a new Begin after F5 goes out only once the End request has
            // finished.
            if (!m_BrowseWorker.IsBusy && !m_ShutdownWorker.IsBusy && m_HardwareMerged)
            {
                BrowseState browseState;
                if (m_BrowseBegin)
                {
                    Trace.WriteLine("Browse for hardware - State: BEGIN");
                    browseState = BrowseState.Begin;
                    m_BrowseBegin = false;
                }
                else
                {
                    Trace.WriteLine("Browse for hardware - State: POLL");
                    browseState = BrowseState.Poll;
                }
                m_BrowseWorker.RunWorkerAsync(browseState);
            }
        }

        private void OnBrowseForHardwareKeyDown(object sender, KeyEventArgs e)
        {
            if (Keys.F5 == e.KeyCode)
            {
                // F5 is ignored while a restart is already pending or an End request is still
                // running. Otherwise it sends End, empties the grid, and lets the next eligible
                // tick send Begin.
                if (!m_BrowseBegin && !m_ShutdownWorker.IsBusy)
                {
                    m_ShutdownWorker.RunWorkerAsync();
                    Trace.WriteLine("F5 pressed - refresh the list");
                    m_HardwareList.Clear();
                    m_BrowseBegin = true;
                }
            }
        }

        private void OnGridCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A header cell gives index -1, so header clicks are ignored. The row index is used
            // directly as an index into m_HardwareList, the grid's data source.
            if ((e.RowIndex >= 0) && (e.ColumnIndex >= 0))
            {
                Trace.WriteLine("Hardware selected");
                m_SelectedHardware = m_HardwareList[e.RowIndex];
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            Trace.WriteLine("Closing the 'Browse For Hardware' dialog - Shutting down");
            // The timer stops first, so no new request starts. CancelAsync only sets a flag, and a
            // running SendReceive still completes.
            m_PollHardwareList.Stop();
            if (m_BrowseWorker.IsBusy)
                m_BrowseWorker.CancelAsync();
            // End is sent unless the shutdown worker is already sending one, for example after a
            // recent F5.
            if (!m_ShutdownWorker.IsBusy)
                m_ShutdownWorker.RunWorkerAsync();
            base.OnClosed(e);
        }

        /// <summary>
        /// Returns an empty string when the dialog closed without a double-click selection.
        /// </summary>
        public String SelectedAddress
        {
            get
            {
                if (m_SelectedHardware != null)
                {
                    return m_SelectedHardware.Address;
                }
                return string.Empty;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(BrowseForHardware));
            this.DataSourceGrViConnectedHardware = new DataGridView();
            this.addressDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.m_HardwareBindingSource = new BindingSource(this.components);
            this.m_PollHardwareList = new Timer(this.components);
            this.m_BrowseWorker = new BackgroundWorker();
            this.m_ShutdownWorker = new BackgroundWorker();
            ((ISupportInitialize)(this.DataSourceGrViConnectedHardware)).BeginInit();
            ((ISupportInitialize)(this.m_HardwareBindingSource)).BeginInit();
            this.SuspendLayout();
            //
            // DataSourceGrViConnectedHardware
            //
            this.DataSourceGrViConnectedHardware.AllowUserToAddRows = false;
            this.DataSourceGrViConnectedHardware.AllowUserToDeleteRows = false;
            this.DataSourceGrViConnectedHardware.AllowUserToOrderColumns = true;
            resources.ApplyResources(this.DataSourceGrViConnectedHardware, "DataSourceGrViConnectedHardware");
            this.DataSourceGrViConnectedHardware.AutoGenerateColumns = false;
            this.DataSourceGrViConnectedHardware.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.DataSourceGrViConnectedHardware.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.DataSourceGrViConnectedHardware.BackgroundColor = SystemColors.ControlLightLight;
            this.DataSourceGrViConnectedHardware.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DataSourceGrViConnectedHardware.Columns.AddRange(new DataGridViewColumn[] {
                this.addressDataGridViewTextBoxColumn});
            this.DataSourceGrViConnectedHardware.DataSource = this.m_HardwareBindingSource;
            this.DataSourceGrViConnectedHardware.MultiSelect = false;
            this.DataSourceGrViConnectedHardware.Name = "DataSourceGrViConnectedHardware";
            this.DataSourceGrViConnectedHardware.RowHeadersVisible = false;
            this.DataSourceGrViConnectedHardware.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DataSourceGrViConnectedHardware.CellDoubleClick += new DataGridViewCellEventHandler(this.OnGridCellDoubleClick);
            //
            // addressDataGridViewTextBoxColumn
            //
            this.addressDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.addressDataGridViewTextBoxColumn.DataPropertyName = "Address";
            resources.ApplyResources(this.addressDataGridViewTextBoxColumn, "addressDataGridViewTextBoxColumn");
            this.addressDataGridViewTextBoxColumn.Name = "addressDataGridViewTextBoxColumn";
            this.addressDataGridViewTextBoxColumn.ReadOnly = true;
            this.addressDataGridViewTextBoxColumn.Resizable = DataGridViewTriState.False;
            //
            // m_HardwareBindingSource
            //
            this.m_HardwareBindingSource.DataSource = typeof(Hardware);
            //
            // m_PollHardwareList
            //
            this.m_PollHardwareList.Interval = 2000;
            //
            // m_BrowseWorker
            //
            this.m_BrowseWorker.WorkerSupportsCancellation = true;
            this.m_BrowseWorker.DoWork += new DoWorkEventHandler(this.OnGetConnectedHardware);
            this.m_BrowseWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.OnGetConnectedHardwareCompleted);
            //
            // m_ShutdownWorker
            //
            this.m_ShutdownWorker.DoWork += new DoWorkEventHandler(this.OnStopBrowsing);
            this.m_ShutdownWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.OnStopBrowsingCompleted);
            //
            // BrowseForHardware
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.DataSourceGrViConnectedHardware);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BrowseForHardware";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.KeyDown += new KeyEventHandler(this.OnBrowseForHardwareKeyDown);
            ((ISupportInitialize)(this.DataSourceGrViConnectedHardware)).EndInit();
            ((ISupportInitialize)(this.m_HardwareBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// A read-only record of one reported device. Its identity for lists and Contains is its
    /// Address alone.
    /// </summary>
    public class Hardware
    {
        private readonly String m_Address;
        private readonly String m_Ethernet;
        private readonly String m_SerialNumber;
        private readonly String m_ServerName;

        public Hardware(String address, String ethernet, String serialNumber, String serverName)
        {
            m_Address = address;
            m_Ethernet = ethernet;
            m_SerialNumber = serialNumber;
            m_ServerName = serverName;
        }

        public String Address
        {
            get { return m_Address; }
        }

        public String SerialNumber
        {
            get { return m_SerialNumber; }
        }

        public String ServerName
        {
            get { return m_ServerName; }
        }

        public String Ethernet
        {
            get { return m_Ethernet; }
        }

        public override bool Equals(Object obj)
        {
            var retVal = false;
            var hardware = obj as Hardware;
            if (hardware == null)
            {
                return false;
            }

            // String.CompareTo compares by current culture, so two entries are equal when their
            // addresses compare equal under that culture.
            if (Address.CompareTo(hardware.Address) == 0)
            {
                retVal = true;
            }
            return retVal;
        }

        public override int GetHashCode()
        {
            // Hashes with the same current-culture rule as Equals, so equal addresses give equal
            // hashes. A null address hashes to 0.
            return m_Address == null ? 0 : StringComparer.CurrentCulture.GetHashCode(m_Address);
        }
    }
}
