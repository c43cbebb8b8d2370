using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;


namespace Mivotor.Torrerix.DDK.DriverConfig
{
	/// <summary>
	/// A dialog for browsing for hardware connected to the instrument driver.
	/// </summary>
    public partial class BrowseForHardware : System.Windows.Forms.Form
    {

        /// <summary>
        /// BackgroundWorker for async sending of the browse commands.
        /// </summary>
        BackgroundWorker m_BrowseWorker;

        /// <summary>
        /// BackgroundWorker for sending the shutdown commands.
        /// </summary>
        BackgroundWorker m_ShutdownWorker;

        /// <summary>
        /// Handle to the config.exe ConfigSendReceiveImplementation class thus the Send/Receive call hierarchy.
        /// </summary>
        IConfigSendReceive m_SendReceive;

        /// <summary>
        /// List of connected hardware.
        /// </summary>
        BindingList<Hardware> m_HardwareList;

        /// <summary>
        /// Return value with the hardware address selected by the user.
        /// </summary>
        Hardware m_SelectedHardware;

        /// <summary>
        /// Indicate if the next browse command has to be a Begin command.
        /// </summary>
        bool m_BrowseBegin = true;

        /// <summary>
        /// Indicate if the list of hardware devices was merged to the grid.
        /// </summary>
        bool m_HardwareMerged = true;

        /// <summary>
        /// Handle to the driver configuration’s help object
        /// </summary>
        HelpManager m_helpManager;

		/// <summary>
		/// Protected object constructor for creating an instance of the browse for hardware dialog.
		/// </summary>
        protected BrowseForHardware()
		{
            this.InitializeComponent();
        }

        /// <summary>
        /// Overloaded constructor to create an instance of the browse for hardware dialog with a return value.
        /// </summary>
        /// <param name="actSendReceive">Handle to the config.exe ConfigSendReceiveImplementation class thus the Send/Receive call hierarchy</param>
        /// <param name="helpManager">Handle to driver configuration’s help object</param>
        [System.CLSCompliantAttribute(false)]
        public BrowseForHardware(IConfigSendReceive actSendReceive, HelpManager helpManager) : this()
        {
            
            // Starts as Cancel so closing the dialog without a double-click reports no selection
            // to the caller.
            this.DialogResult = DialogResult.Cancel;

            m_SendReceive = actSendReceive;

            m_HardwareList = new BindingList<Hardware>();

            InitializeWorkers();

            // The grid is rebound from the designer's binding source to this list, so rows added
            // by MergeHardwareListToGrid appear without further refresh.
            daGrVi_ConnectedHardware.DataSource = this.m_HardwareList;

            this.m_helpManager = helpManager;
            
        }

        /// <summary>
        /// Initialize the background workers.
        /// </summary>
        void InitializeWorkers()
        {
            this.m_BrowseWorker = new BackgroundWorker();
            this.m_ShutdownWorker = new BackgroundWorker();

            // The timer only drives polls; OnShown starts it and OnClosed stops it.
            this.m_PollHardwareList.Tick += new EventHandler(BrowseHardwareTimer_Tick);

            // Only the browse worker supports cancellation; OnClosed calls CancelAsync on it while
            // it is busy.
            this.m_BrowseWorker.WorkerSupportsCancellation = true;
            this.m_BrowseWorker.DoWork += new DoWorkEventHandler(GetConnectedHardware);
            this.m_BrowseWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(GetConnectedHardwareCompleted);

            this.m_ShutdownWorker.DoWork += new DoWorkEventHandler(StopBrowsing);
            this.m_ShutdownWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(StopBrowsingCompleted);
        }

        /// <summary>
        /// Eventhandler for completing the shutdown command.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">RunWorkerCompletedEventArgs.</param>
        void StopBrowsingCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Trace.WriteLine("Stop browsing command terminated with errors: " + e.Error.Message);
            }
            else
            {
                Trace.WriteLine("Stop browsing command sent to driver");
            }
        }

        /// <summary>
        /// Eventhandler for cancelling a browse operation.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">DoWorkEventArgs.</param>
        void StopBrowsing(object sender, DoWorkEventArgs e)
        {
            Trace.WriteLine("Browse for hardware - State: END");

            string response = null;
            XmlDocument document = new XmlDocument();

            // The end command carries only state="end" and its response is ignored.
            XmlNode hardwareListNode = document.CreateNode(XmlNodeType.Element, "BrowseForHardware", "");
            XmlAttribute hardwareListNodeAttribute = document.CreateAttribute("state");

            hardwareListNodeAttribute.Value = "end";
            hardwareListNode.Attributes.Append(hardwareListNodeAttribute);

            this.m_SendReceive.SendReceive(hardwareListNode.OuterXml, out response);
        }

        /// <summary>
        /// Eventhandler for getting back an XMLDocument with all connected hardware.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">DoWorkEventArgs.</param>
        void GetConnectedHardware(object sender, DoWorkEventArgs e)
        {
            Trace.WriteLine("Get the connected hardware called");

            // Cleared at the start of every browse, so the timer will not start another browse
            // until the completed handler has merged this result on the UI thread.
            m_HardwareMerged = false;

            string response = null;
            List<Hardware> pHardwareCollection = new List<Hardware>();
            BackgroundWorker pWorker = sender as BackgroundWorker;
            // The argument is always a BrowseState, passed by OnShown or the timer tick.
            BrowseState pBrowseState = (BrowseState)e.Argument;

            //Create xml and dom
            XmlDocument document = new XmlDocument();
            XmlNode hardwareListNode = document.CreateNode(XmlNodeType.Element, "BrowseForHardware", "");

            XmlAttribute hardwareListNodeAttribute = document.CreateAttribute("state");
            // The state goes to the driver in lower case, e.g. Begin becomes "begin" and Poll
            // becomes "poll"; the invariant culture keeps this the same on every locale.
            hardwareListNodeAttribute.Value = pBrowseState.ToString().ToLower(CultureInfo.InvariantCulture);
            hardwareListNode.Attributes.Append(hardwareListNodeAttribute);

            m_SendReceive.SendReceive(hardwareListNode.OuterXml, out response);
            // A null or malformed response throws here, and the error reaches
            // GetConnectedHardwareCompleted, which stops polling.
            document.LoadXml(response);

            // A response with no HardwareList/Hardware nodes yields an empty list, which merges
            // nothing.
            XmlNodeList hardwareItems = document.SelectNodes("HardwareList/Hardware");

            foreach (XmlNode hardwareItem in hardwareItems)
            {
                XmlNode addressNode = hardwareItem.SelectSingleNode("Address");
                XmlNode serialNumberNode = hardwareItem.SelectSingleNode("SerialNumber");

                // A Hardware element with no Address or SerialNumber child throws here.
                Hardware receivedHardware = new Hardware(addressNode.InnerText, serialNumberNode.InnerText);

                // Duplicates are detected by address alone, through Hardware.Equals, so the first
                // serial number seen for an address is kept.
                if (!pHardwareCollection.Contains(receivedHardware))
                {
                    pHardwareCollection.Add(receivedHardware);
                }
            }

            // The result is set before the cancellation check, but once e.Cancel is set the
            // completed handler reports cancellation and does not merge it.
            e.Result = pHardwareCollection;

            if (pWorker.CancellationPending)
            {
                e.Cancel = true;
            }

        }

        /// <summary>
        /// EventHandler for when the BackgroundWorker for getting back the connected hardware is done.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">RunWorkerCompletedEventArgs.</param>
        void GetConnectedHardwareCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Any error ends polling for the rest of the dialog's life, and m_HardwareMerged stays
            // false; F5 does not restart the timer.
            if (e.Error != null)
            {
                m_PollHardwareList.Stop();
                Trace.WriteLine("Exception while getting the connected hardware - Thread terminated: " + e.Error.Message);
                return;
            }

            // On cancellation nothing is merged, so m_HardwareMerged stays false and no further
            // browse starts.
            if (e.Cancelled)
            {
                Trace.WriteLine("Thread for getting the connected hardware was canceled");
            }
            else
            {
                Trace.WriteLine("Merge connected hardware to the grid");
                List<Hardware> pCurrentHardwareList = e.Result as List<Hardware>;
                MergeHardwareListToGrid(pCurrentHardwareList);
            }
        }

        /// <summary>
        /// Starts the Begin command when the form is shown.
        /// </summary>
        /// <param name="e">EventArgs.</param>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            Trace.WriteLine("Browse for hardware - State: BEGIN");

            // The first Begin is sent right away instead of waiting 2 seconds for the first tick,
            // so the tick must not send it again.
            m_BrowseBegin = false;
            this.m_BrowseWorker.RunWorkerAsync(BrowseState.Begin);
            this.m_PollHardwareList.Start();
        }

        /// <summary>
        /// Merges the List with hardware to the DataGridView.
        /// </summary>
        /// <param name="hardwareCollection">List of hardware.</param>
        void MergeHardwareListToGrid(List<Hardware> hardwareCollection)
        {
            for (int i = 0; i < hardwareCollection.Count; i++)
            {
                // Devices are only ever added here; a device that disappears stays listed until F5
                // clears the list.
                if(!this.m_HardwareList.Contains(hardwareCollection[i]))
                {
                    this.m_HardwareList.Add(hardwareCollection[i]);
                }
            }

            m_HardwareMerged = true;
            Trace.WriteLine("Hardware merged");
        }

        /// <summary>
        /// Eventhandler for tick events of the 2 second refresh timer.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">EventArgs.</param>
        void BrowseHardwareTimer_Tick(object sender, EventArgs e)
        {
            // A tick is skipped while a browse or an end command is still running, or while the
            // last result is not yet merged, so commands never overlap.
            if (!m_BrowseWorker.IsBusy && !m_ShutdownWorker.IsBusy && m_HardwareMerged)
            {
                BrowseState pState;

                // True only before the first browse and after F5; every other tick sends Poll.
                if (m_BrowseBegin == true)
                {
                    Trace.WriteLine("Browse for hardware - State: BEGIN");
                    pState = BrowseState.Begin;
                    m_BrowseBegin = false;
                }
                else
                {
                    Trace.WriteLine("Browse for hardware - State: POLL");
                    pState = BrowseState.Poll;
                }

                this.m_BrowseWorker.RunWorkerAsync(pState);
            }
        }

        /// <summary>
        /// If F5 is pressed the End and Begin command is sent.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">KeyEventArgs.</param>
        void BrowseForHardware_KeyDown(object sender, KeyEventArgs e)
        {
            // F5 is ignored while a restart is already pending (m_BrowseBegin is true) or an end
            // command is still running; KeyPreview lets the form see the key before the grid does.
            if (e.KeyCode == Keys.F5 && !m_BrowseBegin && !m_ShutdownWorker.IsBusy)
            {
                // The end command runs in the background, and the tick waits for it to finish
                // before sending the new Begin.
                this.m_ShutdownWorker.RunWorkerAsync();

                Trace.WriteLine("F5 pressed - so refresh the list");
                this.m_HardwareList.Clear();
                m_BrowseBegin = true;
            }
        }

        /// <summary>
        /// Stores the double-clicked hardware as the selected one and closes the dialog.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">DataGridViewCellEventArgs.</param>
        void Grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks give index -1 and are ignored.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                Trace.WriteLine("Hardware selected");

                // The row index matches the list index because the grid is bound directly to
                // m_HardwareList.
                this.m_SelectedHardware = this.m_HardwareList[e.RowIndex];

                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Starts the End command when the form is closed.
        /// </summary>
        /// <param name="e">EventArgs.</param>
        protected override void OnClosed(EventArgs e)
        {
            Trace.WriteLine("Closing the 'Browse For Hardware' dialog - Shutting down");
            this.m_PollHardwareList.Stop();
            if (this.m_BrowseWorker.IsBusy)
            {
                // Cancellation only marks the result as cancelled; the request already sent to the
                // driver still runs to completion.
                this.m_BrowseWorker.CancelAsync();
            }
            // End is sent whenever the form closes, even if no browse ever finished, unless an
            // end command is still running.
            if (!this.m_ShutdownWorker.IsBusy)
            {
                this.m_ShutdownWorker.RunWorkerAsync();
            }

            base.OnClosed(e);
        }

        /// <summary>
        /// Gets back the address selected by the user if any.
        /// </summary>
        public string SelectedAddress
        {
            get
            {
                if (this.m_SelectedHardware != null)
                {
                    return this.m_SelectedHardware.Address;
                }
                else
                {
                    // An empty string means the user closed the dialog without picking a device.
                    return string.Empty;
                }
            }
        }

        #region Help Manager

        /// <summary>
        ///Calling the help by using help provider or F1 key 
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="hlpevent">HelpEventArgs</param>
        private void BrowseForHardware_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (m_helpManager != null)
            {
                m_helpManager.CallHelpSystem(this.Handle, HelpTopics.TopicId.BrowseHardware);
            }
        }

        #endregion
    }
}
