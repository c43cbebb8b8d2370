namespace Mivotor.Corona.Config
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows.Forms;
    using System.Xml;
    using Mivotor.Torrerix.DDK;
    #region Default

    public partial class BrowseForHardware : Form
    #endregion
    {
        #region Methods

        /// <summary>
        /// Protected default constructor - Just for Designer instantiation.
        /// </summary>
        protected BrowseForHardware()
        {
            // Used only by the designer. It creates no workers and no send/receive object, so the
            // dialog cannot browse.
            this.InitializeComponent();
        }

        /// <summary>
        /// Constructs the dialog
        /// </summary>
        /// <param name="actSendReceive">The SendReceive is used to communicate with the remote hardware.</param>
        /// <param name="helpManager">The HelpManager, The help is embedded into chromeleon, the help manager is used to call the help system.</param>
        public BrowseForHardware(IConfigSendReceive actSendReceive, HelpManager helpManager)
            : this()
        {
            // Closing the dialog any way other than a double-click on a row leaves this as Cancel.
            this.DialogResult = DialogResult.Cancel;
            this.m_SendReceive = actSendReceive;
            this.m_HardwareList = new BindingList<Hardware>();
            this.InitializeWorkers();
            // The grid is bound straight to the binding list. The designer's binding source only
            // supplies the column layout for Hardware. Because of this, grid row indexes match
            // list indexes.
            this.daGrVi_ConnectedHardware.DataSource = this.m_HardwareList;
            this.m_helpManager = helpManager;
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets selected address (format as accepted by the driver)
        /// </summary>
        public string SelectedAddress
        {
            // Returns an empty string, never null, when no row has been picked.
            get
            {
                if (this.m_SelectedHardware != null)
                {
                    return this.m_SelectedHardware.Address;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets selected serial number
        /// </summary>
        public string SelectedSerialNumber
        {
            // Returns an empty string, never null, when no row has been picked.
            get
            {
                if (this.m_SelectedHardware != null)
                {
                    return this.m_SelectedHardware.SerialNumber;
                }
                return string.Empty;
            }
        }

        #endregion Properties

        #region Fields

        /// <summary>
        /// Background worker object to browse for hardware
        /// </summary>
        private BackgroundWorker m_BrowseWorker;

        /// <summary>
        /// Shutdown the browse thread for hardware
        /// </summary>
        private BackgroundWorker m_ShutdownWorker;

        /// <summary>
        /// SendReceive object
        /// </summary>
        private readonly IConfigSendReceive m_SendReceive;

        /// <summary>
        /// Indicates if browse begin was called and cleared
        /// </summary>
        private bool m_BrowseBegin = true;

        /// <summary>
        /// Indicates of the list may be updated or not
        /// </summary>
        private bool m_HardwareMerged = true;

        /// <summary>
        /// Contains the connected hardware
        /// </summary>
        private readonly BindingList<Hardware> m_HardwareList;

        /// <summary>
        /// Contains the selected hardware
        /// </summary>
        private Hardware m_SelectedHardware;

        /// <summary>
        /// Readonly help manager object
        /// </summary>
        private readonly HelpManager m_helpManager;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Initialize the workers
        /// </summary>
        private void InitializeWorkers()
        {
            // The browse worker asks the driver for the hardware list. The shutdown worker sends
            // the "end" state. Both talk to the driver off the UI thread.
            this.m_BrowseWorker = new BackgroundWorker();
            this.m_ShutdownWorker = new BackgroundWorker();
            this.m_PollHardwareList.Tick += this.BrowseHardwareTimer_Tick;

            // Only the browse worker can be cancelled. Once the end message has been started, it
            // always runs to completion.
            this.m_BrowseWorker.WorkerSupportsCancellation = true;
            this.m_BrowseWorker.DoWork += this.GetConnectedHardware;
            this.m_BrowseWorker.RunWorkerCompleted += this.GetConnectedHardwareCompleted;

            this.m_ShutdownWorker.DoWork += this.StopBrowsing;
            this.m_ShutdownWorker.RunWorkerCompleted += this.StopBrowsingCompleted;
        }

        /// <summary>
        /// Handles the RunWorkerCompletedEventHandler of the worker to shut down the browsing
        /// </summary>
        /// <param name="sender">BackgroundWorker object of this event.</param>
        /// <param name="e">Result event argument.</param>
        private void StopBrowsingCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Trace.WriteLine("Stop browsing command terminated with errors: " + e.Error.Message);
                return;
            }
            Trace.WriteLine("Stop browsing command sent to driver");
        }

        /// <summary>
        /// Shutdown the 'Browse for hardware' from the driver.
        /// </summary>
        /// <param name="sender">BackgroundWorker object of this event.</param>
        /// <param name="e">Result event argument.</param>
        private void StopBrowsing(object sender, DoWorkEventArgs e)
        {
            Trace.WriteLine("Browse for hardware - State: END");

            // Builds <BrowseForHardware state="end"/>. The driver's reply is not read.
            XmlDocument messageDocument = new XmlDocument();
            string result = null;

            XmlNode browseNode = messageDocument.CreateNode(XmlNodeType.Element, "BrowseForHardware", "");
            XmlAttribute attribute = messageDocument.CreateAttribute("state");
            attribute.Value = "end";
            browseNode.Attributes.Append(attribute);
            this.m_SendReceive.SendReceive(browseNode.OuterXml, out result);
        }

        /// <summary>
        /// Handles the DoWork-event of the 'get connected hardware' background worker
        /// </summary>
        /// <param name="sender">BackgroundWorker object of this event.</param>
        /// <param name="e">DoWork event argument.</param>
        private void GetConnectedHardware(object sender, DoWorkEventArgs e)
        {
            Trace.WriteLine("Get the connected hardware called");
            string resultXml = null;
            List<Hardware> hardwareList = new List<Hardware>();
            // Closes the timer gate until the result has been merged on the UI thread. This way no
            // second request starts while the list is being updated. After an error or a cancel it
            // stays closed.
            this.m_HardwareMerged = false;

            BackgroundWorker worker = sender as BackgroundWorker;
            BrowseState actState = (BrowseState)e.Argument;

            XmlDocument messageDocument = new XmlDocument();
            XmlNode browseNode = messageDocument.CreateNode(XmlNodeType.Element, "BrowseForHardware", "");
            XmlAttribute attribute = messageDocument.CreateAttribute("state");
            // The state name is lowercased, so Begin is sent as state="begin" and Poll as
            // state="poll".
            attribute.Value = actState.ToString().ToLower();
            browseNode.Attributes.Append(attribute);

            this.m_SendReceive.SendReceive(browseNode.OuterXml, out resultXml);
            // The reply must have a HardwareList root with Hardware children, and each child needs
            // Address, SerialNumber, ServerName and Ethernet. A missing child or a null reply
            // throws. That arrives as e.Error in the completed handler and stops polling.
            messageDocument.LoadXml(resultXml);
            XmlNodeList nodeList = messageDocument.SelectNodes("HardwareList/Hardware");
            foreach (XmlNode selectedNode in nodeList)
            {
                XmlNode addressNode = selectedNode.SelectSingleNode("Address");
                XmlNode serialNode = selectedNode.SelectSingleNode("SerialNumber");
                XmlNode serverNameNode = selectedNode.SelectSingleNode("ServerName");
                XmlNode ethernetNode = selectedNode.SelectSingleNode("Ethernet");

                Hardware selectedHardware = new Hardware(addressNode.InnerText, ethernetNode.InnerText, serialNode.InnerText, serverNameNode.InnerText);

                // Hardware equality compares only Address, so two entries with the same address
                // and different serial numbers keep the first one.
                if (!hardwareList.Contains(selectedHardware))
                {
                    hardwareList.Add(selectedHardware);
                }
            }
            // The result is set before the cancel check. The completed handler ignores it when
            // Cancel is set.
            e.Result = hardwareList;

            if (worker.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Handles the RunWorkerCompletedEventHandler of the get connected hardware worker
        /// </summary>
        /// <param name="sender">BackgroundWorker object of this event.</param>
        /// <param name="e">Result of the get connected hardware worker</param>
        private void GetConnectedHardwareCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // After a driver error the timer stays stopped for the rest of the dialog's life. F5
            // does not restart it.
            if (e.Error != null)
            {
                this.m_PollHardwareList.Stop();
                Trace.WriteLine("Exception while getting the connected hardware - Thread terminated: " + e.Error.Message);
                return;
            }

            // A cancelled run merges nothing and leaves the merge gate closed, so no further
            // polling starts.
            if (e.Cancelled)
            {
                Trace.WriteLine("Thread for getting the connected hardware was canceled");
                return;
            }

            Trace.WriteLine("Merge connected hardware to the grid");
            List<Hardware> hardwareList = e.Result as List<Hardware>;
            this.MergeHardwareListToGrid(hardwareList);
        }

        /// <summary>
        /// Handles the control's OnShown event
        /// </summary>
        /// <param name="e">Event with empty argumentation.</param>
        protected override void OnShown(EventArgs e)
        {
            // The first "begin" request goes out as soon as the dialog is visible. The timer then
            // polls every 2000 ms, and its ticks are skipped while this request is still busy.
            base.OnShown(e);
            Trace.WriteLine("Browse for hardware - State: BEGIN");
            // After this first "begin" request, every later timer tick sends "poll" until F5
            // resets the flag.
            this.m_BrowseBegin = false;
            this.m_BrowseWorker.RunWorkerAsync(BrowseState.Begin);
            this.m_PollHardwareList.Start();
        }

        /// <summary>
        /// Merges the list of hardware to the grid's binding list
        /// </summary>
        /// <param name="hardwareCollection">List of the connected hardware.</param>
        private void MergeHardwareListToGrid(List<Hardware> hardwareCollection)
        {
            // The merge only adds. A device that disappears from later replies stays in the grid
            // until F5 clears the list.
            foreach (Hardware currentHardware in hardwareCollection)
            {
                if (!this.m_HardwareList.Contains(currentHardware))
                {
                    this.m_HardwareList.Add(currentHardware);
                }
            }
            this.m_HardwareMerged = true;
            Trace.WriteLine("Hardware merged");
        }

        /// <summary>
        /// Handles the timer tick event. Polls for connected hardware.
        /// </summary>
        /// <param name="sender">Event sender .</param>
        /// <param name="e">Event argument.</param>
        private void BrowseHardwareTimer_Tick(object sender, EventArgs e)
        {
            // Runs on the UI thread. At most one driver request is in flight at a time. A new one
            // starts only when neither worker is busy and the last result has been merged.
            if (!(this.m_BrowseWorker.IsBusy || this.m_ShutdownWorker.IsBusy) && this.m_HardwareMerged)
            {
                BrowseState currentState;
                // The flag is set again by F5, so the first tick after a refresh sends "begin"
                // again instead of "poll".
                if (this.m_BrowseBegin)
                {
                    Trace.WriteLine("Browse for hardware - State: BEGIN");
                    currentState = BrowseState.Begin;
                    this.m_BrowseBegin = false;
                }
                else
                {
                    Trace.WriteLine("Browse for hardware - State: POLL");
                    currentState = BrowseState.Poll;
                }
                this.m_BrowseWorker.RunWorkerAsync(currentState);
            }
        }

        /// <summary>
        /// Handles KeyDown events of the dialog
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Key event argument.</param>
        private void BrowseForHardware_KeyDown(object sender, KeyEventArgs e)
        {
            // F5 works only after a "begin" has been sent and while no "end" is pending. It sends
            // "end", empties the grid and makes the next tick start a fresh "begin".
            if (e.KeyCode == Keys.F5 && !this.m_BrowseBegin && !this.m_ShutdownWorker.IsBusy)
            {
                this.m_ShutdownWorker.RunWorkerAsync();
                Trace.WriteLine("F5 pressed - so refresh the list");
                this.m_HardwareList.Clear();
                this.m_BrowseBegin = true;
            }
        }

        /// <summary>
        /// Handles the DoubleClick events of the grid.
        /// </summary>
        /// <param name="sender">The grid as sender.</param>
        /// <param name="e">Event arguments.</param>
        private void Grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Negative indexes come from header clicks, which select nothing.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                Trace.WriteLine("Hardware selected");
                // This index is valid only because the grid is bound directly to m_HardwareList
                // and users cannot add or delete rows.
                this.m_SelectedHardware = this.m_HardwareList[e.RowIndex];
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Handles the onClosed event
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnClosed(EventArgs e)
        {
            Trace.WriteLine("Closing the 'Browse For Hardware' dialog - Shutting down");
            // The timer is stopped first so no new browse request can start after the "end"
            // message.
            this.m_PollHardwareList.Stop();
            if (this.m_BrowseWorker.IsBusy)
            {
                this.m_BrowseWorker.CancelAsync();
            }
            // "end" is sent even when the browse worker is only being cancelled. Cancelling does
            // not interrupt a request that is already waiting for a reply.
            if (!this.m_ShutdownWorker.IsBusy)
            {
                this.m_ShutdownWorker.RunWorkerAsync();
            }

            base.OnClosed(e);
        }

        /// <summary>
        /// Read online help
        /// </summary>
        /// <param name="sender">Caller's object.</param>
        /// <param name="hlpevent">Event data for the help started .</param>
        private void BrowseForHardware_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // The help manager may be null, and then F1 does nothing.
            if (this.m_helpManager != null)
            {
                this.m_helpManager.CallHelpSystem(this.Handle, HelpTopics.TopicId.HID_DDK_USB_BROWSEFORHARDWARE);
            }
        }

        #endregion Methods
    }
}
