using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;

namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
  /// <summary>
  /// Represents the 'Browse for Hardware' dialog.
  /// </summary>
  public partial class BrowseForHardware : Form
  {
    #region Fields

    private BackgroundWorker m_BrowseWorker;
    private BackgroundWorker m_ShutdownWorker;

    private IConfigSendReceive m_SendReceive;
    private bool m_BrowseBegin = true;
    private BindingList<Hardware> m_HardwareList;
    private bool m_HardwareMerged = true;
    private Hardware m_SelectedHardware = null;
    private HelpManager m_helpManager;
    #endregion

    #region Construction
    protected BrowseForHardware()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="T:BrowseForHardware"/> class.
    /// </summary>
    /// <param name="actSendReceive">Interface to send and receive messages from the driver.</param>
    /// <param name="hlpManager">The help manager used for the online help.</param>
    public BrowseForHardware(IConfigSendReceive actSendReceive, HelpManager hlpManager)
      : this()
    {
      this.DialogResult = DialogResult.Cancel;
      this.m_SendReceive = actSendReceive;
      this.m_HardwareList = new BindingList<Hardware>();
      this.InitializeWorkers();

      this.daGrVi_ConnectedHardware.DataSource = this.m_HardwareList;

      this.m_helpManager = hlpManager;
    }

    /// <summary>
    /// Initializes the background workers.
    /// </summary>
    private void InitializeWorkers()
    {
      this.m_BrowseWorker = new BackgroundWorker();
      this.m_ShutdownWorker = new BackgroundWorker();

      // Register the event handlers
      this.m_PollHardwareList.Tick += new EventHandler(this.BrowseHardwareTimer_Tick);

      this.m_BrowseWorker.WorkerSupportsCancellation = true;
      this.m_BrowseWorker.DoWork += new DoWorkEventHandler(this.GetConnectedHardware);
      this.m_BrowseWorker.RunWorkerCompleted += this.GetConnectedHardwareCompleted;
      this.m_ShutdownWorker.DoWork += new DoWorkEventHandler(this.StopBrowsing);
      this.m_ShutdownWorker.RunWorkerCompleted += this.StopBrowsingCompleted;
    }

    private void StopBrowsingCompleted(object sender, RunWorkerCompletedEventArgs e)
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
      XmlDocument commandDoc = new XmlDocument();
      string resultString = null;
      XmlNode rootNode = commandDoc.CreateNode(XmlNodeType.Element, "BrowseForHardware", "");
      XmlAttribute stateNode = commandDoc.CreateAttribute("state");
      stateNode.Value = "end";
      rootNode.Attributes.Append(stateNode);

      m_SendReceive.SendReceive(rootNode.OuterXml, out resultString);
    }

    /// <summary>
    /// Gets all connected hardware.
    /// </summary>
    /// <param name="sender">The <see cref="BackgroundWorker"/> instance that raised the event.</param>
    /// <param name="e">The <see cref="DoWorkEventArgs"/> instance containing the event data.</param>
    private void GetConnectedHardware(object sender, DoWorkEventArgs e)
    {
      Trace.WriteLine("Get the connected hardware called");
      // Cleared here and set again only once the grid merge has run, so the timer starts no new
      // request while a result is still waiting to be merged.
      this.m_HardwareMerged = false;

      string resultString = null;
      List<Hardware> currentCollection = new List<Hardware>();

      BackgroundWorker tempWorker = sender as BackgroundWorker;
      // The argument is always a BrowseState; its lower-case name becomes the state attribute, so
      // Begin sends "begin" and Poll sends "poll".
      BrowseState status = (BrowseState)e.Argument;

      // Prepare the command for the driver
      XmlDocument commandDoc = new XmlDocument();
      XmlNode rootNode = commandDoc.CreateNode(XmlNodeType.Element, "BrowseForHardware", "");
      XmlAttribute stateNode = commandDoc.CreateAttribute("state");
      stateNode.Value = status.ToString().ToLower();
      rootNode.Attributes.Append(stateNode);

      // Send the command
      m_SendReceive.SendReceive(rootNode.OuterXml, out resultString);

      // Handle the response
      commandDoc.LoadXml(resultString);
      // Only Hardware elements directly under a HardwareList root are read; a response with no
      // such elements gives an empty list and adds no rows.
      XmlNodeList hardwareList = commandDoc.SelectNodes("HardwareList/Hardware");

      foreach (XmlNode node in hardwareList)
      {
        XmlNode addressNode = node.SelectSingleNode("Address");
        XmlNode serialNode = node.SelectSingleNode("SerialNumber");

        // Each Hardware element must carry both Address and SerialNumber children, or the null
        // node throws and the worker finishes with an error that stops polling.
        Hardware hardware = new Hardware(addressNode.InnerText, serialNode.InnerText);

        // Contains uses Hardware.Equals, which compares the address only, so two entries with one
        // address and different serial numbers keep just the first.
        if (!currentCollection.Contains(hardware))
        {
          currentCollection.Add(hardware);
        }
      }

      // Set the return value
      e.Result = currentCollection;


      // Check for cancellation
      if (tempWorker.CancellationPending)
      {
        e.Cancel = true;
      }
    }

    /// <summary>
    /// Gets all connected hardware completed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
    private void GetConnectedHardwareCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // Runs on the UI thread, so it is the only place that may touch the bound list; a failed
      // request stops the timer for good and the grid keeps its last contents.
      if (e.Error != null)
      {
        this.m_PollHardwareList.Stop();
        Trace.WriteLine("Exception while getting the connected hardware - Thread terminated: " + e.Error.Message);
        return;
      }
      else
      {
        if (e.Cancelled)
        {
          Trace.WriteLine("Thread for getting the connected hardware was canceled");
          return;
        }
        else
        {
          // The merge also sets m_HardwareMerged again, which the timer needs before it will send
          // the next poll.
          Trace.WriteLine("Merge connected hardware to the grid");          
          List<Hardware> currentCollection = e.Result as List<Hardware>;
          this.MergeHardwareListToGrid(currentCollection);
        }
      }
    }
    #endregion

    #region Overrides

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      // Start sending the BrowseForHardware message
      Trace.WriteLine("Browse for hardware - State: BEGIN");
      // The first request is sent right away so the list fills without waiting for the first 2000
      // ms tick. After this first call the following calls only poll.
      m_BrowseBegin = false;
      this.m_BrowseWorker.RunWorkerAsync(BrowseState.Begin);

      // Start merging the hardware
      this.m_PollHardwareList.Start();
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Merges the hardware list to the grid (adds a new entry).
    /// </summary>
    /// <param name="hardwareCollection">The hardware collection.</param>
    private void MergeHardwareListToGrid(List<Hardware> hardwareCollection)
    {
      // Only adds: a unit that no longer answers stays in the grid until F5 clears the list.
      foreach (Hardware hardware in hardwareCollection)
      {
        if (!m_HardwareList.Contains(hardware))
        {
          this.m_HardwareList.Add(hardware);
        }        
      }

      this.m_HardwareMerged = true;
      Trace.WriteLine("Hardware merged");
    }

    /// <summary>
    /// Timer event for triggering the polling of the driver.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void BrowseHardwareTimer_Tick(object sender, EventArgs e)
    {
      // A poll starts only when the previous request has been merged and no end command is still
      // being sent, so requests to the driver never overlap.
      if (!this.m_BrowseWorker.IsBusy && !m_ShutdownWorker.IsBusy && this.m_HardwareMerged)
      {
        BrowseState state;

        if (this.m_BrowseBegin)
        {
          Trace.WriteLine("Browse for hardware - State: BEGIN");
          state = BrowseState.Begin;
          this.m_BrowseBegin = false;
        }
        else
        {
          Trace.WriteLine("Browse for hardware - State: POLL");
          state = BrowseState.Poll;
        }

        this.m_BrowseWorker.RunWorkerAsync(state);
      }
    }
    #endregion

    /// <summary>
    /// We need to handle the F5 for refreshing the datagrid
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BrowseForHardware_KeyDown(object sender, KeyEventArgs e)
    {
      // F5 is ignored until the first begin has been sent and while an end command is still
      // running, so end and begin stay paired.
      if (e.KeyCode == Keys.F5 &&
          (!m_BrowseBegin) &&
          (!m_ShutdownWorker.IsBusy))
      {
        // finish advertisement, and clean up Grid
        this.m_ShutdownWorker.RunWorkerAsync();
        Trace.WriteLine("F5 pressed - so refresh the list");
        m_HardwareList.Clear();
        m_BrowseBegin = true;

      }
    }

    /// <summary>
    /// grid mouse double-click
    /// close by returning DialogResult.Ok
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
      // A row or column index of -1 is a header cell and selects nothing.
      if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
      {
        Trace.WriteLine("Hardware selected");
        // The row index serves as a list index, which holds as long as the grid shows the bound
        // list in its own order.
        m_SelectedHardware = m_HardwareList[e.RowIndex];
        this.DialogResult = DialogResult.OK;
        this.Close();
      }
    }

    /// <summary>
    /// Cleanup on closing
    /// </summary>
    protected override void OnClosed(EventArgs e)
    {
      Trace.WriteLine("Closing the 'Browse For Hardware' dialog - Shutting down");
      this.m_PollHardwareList.Stop();
      // Cancelling is cooperative: a request already sent to the driver still finishes, and its
      // result is thrown away.
      if (this.m_BrowseWorker.IsBusy)
      {
        this.m_BrowseWorker.CancelAsync();
      }
      // An end command is sent, or is already running, on every close, even when no begin was
      // answered, so the driver stops browsing.
      if (!this.m_ShutdownWorker.IsBusy)
      {
        this.m_ShutdownWorker.RunWorkerAsync();
      }

      base.OnClosed(e);
    }

    /// <summary>
    /// Gets the address of the selected hardware.
    /// </summary>
    public string SelectedAddress
    {
      // Empty when the dialog was closed without double-clicking a row.
      get
      {
        if (m_SelectedHardware != null)
        {
          return m_SelectedHardware.Address;
        }
        else
        {
          return String.Empty;
        }
      }
    }

    private void BrowseForHardware_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
    {
      if (m_helpManager != null)
        m_helpManager.CallHelpSystem(this.Handle, HelpTopics.TopicId.ML_APM_MivotorUltiMate3000_Pump4000TypeBasedPump);
    }
  }

  /// <summary>
  /// Represents a hardware object with its address and serial number.
  /// </summary>
  public class Hardware
  {
    #region Fields

    private string m_Address;
    private string m_SerialNumber;
    #endregion

    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="T:Hardware"/> class.
    /// </summary>
    /// <param name="address">The address.</param>
    /// <param name="serialNumber">The serial number.</param>
    public Hardware(string address, string serialNumber)
    {
      this.m_Address = address;
      this.m_SerialNumber = serialNumber;
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets the address.
    /// </summary>
    public string Address
    {
      get { return this.m_Address; }
    }

    /// <summary>
    /// Gets the serial number.
    /// </summary>
    public string SerialNumber
    {
      get { return this.m_SerialNumber; }
    }
    #endregion

    #region Overrides

    /// <summary>
    /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
    /// </summary>
    /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
    /// <returns>true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.</returns>
    public override bool Equals(object obj)
    {
      bool retValue = false;

      Hardware tempHardware = obj as Hardware;

      if (tempHardware == null)
      {
        return false;
      }

      // Equality looks at the address alone, with culture-aware string comparison, and throws if
      // this object's address is null.
      if (this.Address.CompareTo(tempHardware.Address) == 0)
      {
        retValue = true;
      }
      return retValue;
    }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object"/>.
    /// </returns>
    public override int GetHashCode()
    {
      // Equal addresses give equal hashes, as Equals compares the addresses.
      return this.m_Address == null ? 0 : StringComparer.CurrentCulture.GetHashCode(this.m_Address);
    }
    #endregion
  }

  /// <summary>
  /// Escape while a cell is being edited only ends the edit and is not passed on to the dialog;
  /// every other dialog key keeps the usual handling.
  /// </summary>
  class MyDataGridView : DataGridView
  {
    protected override bool ProcessDialogKey(Keys keyData)
    {
      if (keyData == Keys.Escape && CurrentCell != null && CurrentCell.IsInEditMode)
      {
        ProcessEscapeKey(Keys.Escape);
        return true;
      }
      else
        return base.ProcessDialogKey(keyData);
    }
  }
}
