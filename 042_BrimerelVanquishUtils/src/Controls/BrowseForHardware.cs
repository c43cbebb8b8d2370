/*
 * Dialog that lists connected hardware by asking the driver through the send/receive interface.
 * When the form is shown, a worker sends a begin request. A 2-second timer then starts poll
 * requests on the same worker, each only after the previous result has been merged. A second
 * worker sends the end request on F5 and on close. Responses are parsed on the worker thread and
 * merged into the bound list on the UI thread. Enter on a selected row, or a double-click, stores
 * the choice, returns OK and closes the dialog, and SelectedAddress then gives the chosen address.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using Mivotor.Torrerix.DDK;
using System.Globalization;

namespace Brimerel.Vanquish.Utils.Controls
{
    public partial class BrowseForHardware : Form
    {
        #region Member Variables
        BackgroundWorker m_BrowseWorker;
        BackgroundWorker m_ShutdownWorker;
        IConfigSendReceive m_SendReceive;
        /// <summary>
        /// Bound directly to the grid; its Contains relies on Hardware equality, which compares
        /// addresses only.
        /// </summary>
        BindingList<Hardware> m_HardwareList;
        Hardware m_SelectedHardware;
        /// <summary>
        /// Addresses that are never added to the grid; filled by ExcludeAddress and checked only at
        /// merge time.
        /// </summary>
        List<string> m_AddressesToExclude;
        HelpManager m_helpManager;
        #endregion
        #region "Some flags"
        /// <summary>
        /// True while the next request started by the timer has to be a begin request; OnShown
        /// clears it and F5 sets it again.
        /// </summary>
        bool m_BrowseBegin = true;
        /// <summary>
        /// False from the start of a browse run until its result is merged; the timer starts no new
        /// run while it is false, and a run that fails or is cancelled leaves it false.
        /// </summary>
        bool m_HardwareMerged = true;
        #endregion

        #region Constructor

        /// <summary>
        /// The public constructor chains here, so both lists exist before the grid is bound to one
        /// of them.
        /// </summary>
        protected BrowseForHardware()
            : base()
        {
            InitializeComponent();
            m_HardwareList = new BindingList<Hardware>();
            m_AddressesToExclude = new List<string>();
        }

        [CLSCompliant(false)]
        public BrowseForHardware(IConfigSendReceive actSendReceive, HelpManager helpManager)
            : this()
        {
            // Cancel is the default result, so a close by any path other than a selection returns
            // Cancel.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            m_SendReceive = actSendReceive;
            InitializeWorkers();
            // Replaces the designer's binding source; with AutoGenerateColumns off, the two
            // columns show Address and SerialNumber through their DataPropertyName.
            daGrVi_ConnectedHardware.DataSource = m_HardwareList;
            m_helpManager = helpManager;

           
        }

        #endregion

        #region Worker methods

        private void InitializeWorkers()
        {
            m_BrowseWorker = new BackgroundWorker();
            m_ShutdownWorker = new BackgroundWorker();

            m_PollHardwareList.Tick += new EventHandler(BrowseHardwareTimer_Tick);

            // Only the browse worker can be cancelled; OnClosed uses that to drop a result still
            // in flight.
            m_BrowseWorker.WorkerSupportsCancellation = true;
            m_BrowseWorker.DoWork += new DoWorkEventHandler(GetConnectedHardware);
            m_BrowseWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(GetConnectedHardwareCompleted);

            m_ShutdownWorker.DoWork += new DoWorkEventHandler(StopBrowsing);
            m_ShutdownWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(StopBrowsingCompleted);

        }

        /// <summary>
        /// Failures of the end request are only traced; nothing else reacts to them.
        /// </summary>
        void StopBrowsingCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Trace.WriteLine("Stop browsing command terminated with errors: " + e.Error.Message);
                return;
            }

            Trace.WriteLine("Stop browsing command sent to driver");
        }

        private void StopBrowsing(object sender, DoWorkEventArgs e)
        {
            Trace.WriteLine("Browse for hardware - State: END");
            XmlDocument doc = new XmlDocument();
            string strResponse;

            //Build request and execute send/receive call
            XmlNode node = doc.CreateNode(XmlNodeType.Element, "BrowseForHardware", String.Empty);
            // Produces <BrowseForHardware state="end" />; the response is not read.
            XmlAttribute attrState = doc.CreateAttribute("state");
            attrState.Value = "end";
            node.Attributes.Append(attrState);
            m_SendReceive.SendReceive(node.OuterXml, out strResponse);
        }

        private void GetConnectedHardware(object sender, DoWorkEventArgs e)
        {
            Trace.WriteLine("Get the connected hardware called");

            //Prevent pile up of commands
            m_HardwareMerged = false;

            string response;
            List<Hardware> foundHardware = new List<Hardware>();
            BackgroundWorker worker = sender as BackgroundWorker;
            // The argument is the state passed to RunWorkerAsync; for example BrowseState.Poll
            // becomes the attribute value "poll", giving <BrowseForHardware state="poll" />.
            BrowseState browseState = (BrowseState)e.Argument;         
            //Build request and execute send/receive call
            XmlDocument doc = new XmlDocument();
            XmlNode sendReceiveNode = doc.CreateNode(XmlNodeType.Element, "BrowseForHardware", String.Empty);
            XmlAttribute attr = doc.CreateAttribute("state");
            attr.Value = browseState.ToString().ToLower(CultureInfo.InvariantCulture);
            sendReceiveNode.Attributes.Append(attr);
            m_SendReceive.SendReceive(sendReceiveNode.OuterXml, out response);

            // The request document is reused; LoadXml replaces its contents with the response,
            // which must be well-formed or the run ends with an error.
            doc.LoadXml(response);

            // Each Hardware element needs Address and SerialNumber children; an entry repeating an
            // address already found is dropped because Contains uses Hardware equality.
            XmlNodeList hardwareList = doc.SelectNodes("SendReceiveResponse/HardwareList/Hardware");
            foreach (XmlNode node in hardwareList)
            {

                XmlNode addressNode = node.SelectSingleNode("Address");
                XmlNode serialNode = node.SelectSingleNode("SerialNumber");
                Hardware hw = new Hardware(addressNode.InnerText, serialNode.InnerText);
                if (!foundHardware.Contains(hw))
                    foundHardware.Add(hw);
            }

            e.Result = foundHardware;

            // CancelAsync only raises this flag, so a request already sent still runs to
            // completion before the run is marked cancelled.
            if (worker.CancellationPending)
                e.Cancel = true;
        }

        /// <summary>
        /// Error, Cancelled and Result are checked in that order because reading Result after an
        /// error or a cancellation throws.
        /// </summary>
        private void GetConnectedHardwareCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // After a failed request the timer is stopped, so no further polls are sent while
                // the dialog stays open.
                m_PollHardwareList.Stop();
                Trace.WriteLine("Exception while getting the connected hardware - Thread terminated: " + e.Error.Message);
                return;
            }

            if (e.Cancelled)
            {
                Trace.WriteLine("Thread for getting the connected hardware was canceled");
                return;
            }

            Trace.WriteLine("Merge connected hardware to the grid");
            List<Hardware> hardwareCollection = e.Result as List<Hardware>;
            MergeHardwareListToGrid(hardwareCollection);
        }
        #endregion

        /// <summary>
        /// Sends the begin request at once instead of after the first timer interval; a tick that
        /// arrives while it runs is skipped because the worker is busy.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Trace.WriteLine("Browse for hardware - State: BEGIN");
            // This begin request bypasses the tick. Without this, the first tick would send
            // "begin" again.
            m_BrowseBegin = false;
            m_BrowseWorker.RunWorkerAsync(BrowseState.Begin);
            m_PollHardwareList.Start();
        }

        #region Private Methods for manipulation of the grid

        /// <summary>
        /// Called on the UI thread from the completed handler; known or excluded addresses are
        /// skipped, so repeated polls only add devices and never remove ones that vanished.
        /// </summary>
        private void MergeHardwareListToGrid(List<Hardware> hardwareCollection)
        {
            foreach (Hardware hardware in hardwareCollection)
            {
                if (!m_HardwareList.Contains(hardware))
                    if (!m_AddressesToExclude.Contains(hardware.Address))
                        m_HardwareList.Add(hardware);
            }
            m_HardwareMerged = true;
            Trace.WriteLine("Hardware merged");
        }

        #endregion

        /// <summary>
        /// This timer event updates the hardware list each m_BrowseTimer.Interval elapsed,
        /// and also determines of we are in initial scan mode or poll mode
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrowseHardwareTimer_Tick(object sender, EventArgs e)
        {
            // The timer never starts a run while one is in progress, an end request is running, or
            // the last result is unmerged; a begin after F5 therefore waits for the end request.
            if (!m_BrowseWorker.IsBusy && !m_ShutdownWorker.IsBusy && m_HardwareMerged)
            {
                BrowseState state;
                if (m_BrowseBegin)
                {
                    Trace.WriteLine("Browse for hardware - State: BEGIN");
                    state = BrowseState.Begin;
                    m_BrowseBegin = false;
                }
                else
                {
                    Trace.WriteLine("Browse for hardware - State: POLL");
                    state = BrowseState.Poll;
                }
                m_BrowseWorker.RunWorkerAsync(state);
            }
        }


        /// <summary>
        /// KeyPreview is on, so these keys reach the form even when the grid has focus.
        /// </summary>
        private void BrowseForHardware_KeyDown(object sender, KeyEventArgs e)
        {
            Keys keyDown = e.KeyCode;
            if ((keyDown == Keys.Return)
                && (daGrVi_ConnectedHardware.SelectedRows.Count == 1))
            {
                int selectedRow = daGrVi_ConnectedHardware.SelectedRows[0].Index;
                if (selectedRow >= 0 && selectedRow < m_HardwareList.Count)
                {
                    Trace.WriteLine("Hardware selected by ENTER");
                    m_SelectedHardware = m_HardwareList[selectedRow];
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            else if (keyDown == Keys.Escape)
            {
                Trace.WriteLine("CANCEL - close form");
                DialogResult = DialogResult.Cancel;
                Close();

            }
            else if (keyDown == Keys.F5)
            {
                // Allowed only once a begin has been issued and no end request is running: it
                // sends end, empties the grid and makes the next eligible tick send begin,
                // restarting the scan.
                if (!m_BrowseBegin && !m_ShutdownWorker.IsBusy)
                {
                    m_ShutdownWorker.RunWorkerAsync();
                    Trace.WriteLine("F5 pressed - so refresh the list");
                    m_HardwareList.Clear();
                    m_BrowseBegin = true;
                }
            }
        }

        private void Grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the column header, so double-clicking a header selects nothing.
            if ((e.RowIndex >= 0) && (e.ColumnIndex >= 0))
            {
                Trace.WriteLine("Hardware selected by mouse click");
                m_SelectedHardware = m_HardwareList[e.RowIndex];
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            Trace.WriteLine("Closing the 'Browse For Hardware' dialog - Shutting down");
            m_PollHardwareList.Stop(); // This has to be stopped first to prevent a pile up of driver commands, which could lead to a hang situation for chromeleon!
            // A cancelled run takes the cancelled path in the completed handler, so its result is
            // not merged after the form has closed.
            if (m_BrowseWorker.IsBusy)
                m_BrowseWorker.CancelAsync();

            // The end request is sent, or is already running, on every close, including a close by Cancel.
            if (!m_ShutdownWorker.IsBusy)
                m_ShutdownWorker.RunWorkerAsync();
           
            base.OnClosed(e);
        }

      /// <summary>
      /// Empty string when the dialog closed without a selection.
      /// </summary>
      public string SelectedAddress
        {
            get
            {
                if (m_SelectedHardware != null)
                    return m_SelectedHardware.Address;

                return string.Empty;
            }
        }

        /// <summary>
        /// Affects only later merges; rows already in the grid stay. Matching is by exact address
        /// string.
        /// </summary>
        public void ExcludeAddress(string address)
        {
            m_AddressesToExclude.Add(address);
        }

        /// <summary>
        /// With no help manager supplied, a help request does nothing.
        /// </summary>
        private void BrowseForHardware_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (m_helpManager != null)
            {
                m_helpManager.CallHelpSystem(this.Handle, HelpTopics.TopicId.TheBrowseForHardwareDialogBox);
            }
        }
    }
}
