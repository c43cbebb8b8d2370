using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using static Brimerel.Vanquish.Utils.VanquishUtilities;
using Brimerel.Vanquish.Utils.Properties;

namespace Brimerel.Vanquish.Utils.Controls
{
  /// <summary>
  /// Lists the module's firmware files in the background and starts a confirmed download. SetPrefix
  /// and InitCallback must be called before UpdateFirmwareList or a download, because both workers
  /// use m_callback and m_sendReceivePrefix.
  /// </summary>
  public class DownloadFirmwareCtrl : UserControl
  {
    public DownloadFirmwareCtrl()
    {
      InitializeComponent();

      // init thread for getting the firmware file list
      m_FetchFirmwareWorker = new BackgroundWorker();
      // Cancellation cannot interrupt the blocking SendReceive. It only marks the result as
      // cancelled once the call returns, so the command is still sent.
      m_FetchFirmwareWorker.WorkerSupportsCancellation = true;
      m_FetchFirmwareWorker.DoWork += GetFirmwareFileList;
      m_FetchFirmwareWorker.RunWorkerCompleted += GetFirmwareFileListCompleted;

      // init thread for downloading a firmware file
      m_DownloadFirmwareWorker = new BackgroundWorker();
      m_DownloadFirmwareWorker.WorkerSupportsCancellation = true;
      m_DownloadFirmwareWorker.DoWork += DownloadFirmware;
      m_DownloadFirmwareWorker.RunWorkerCompleted += DownloadFirmwareCompleted;
    }

    public void SetPrefix(string prefix)
    {
      m_sendReceivePrefix = prefix;
    }

    public void UpdateCaptionString(string newCaption)
    {
      grBo_Firmware.Text = newCaption;
    }

    /// <summary>
    /// Initializes the callback for SendReceiveUi()
    /// </summary>
    public void InitCallback(IFirmwareCtrlCallback cb)
    {
      m_callback = cb;
    }

    /// <summary>
    /// This method is called when the configuration dialog is opened
    /// This method gathers the list of all firmware files that may be install on this module
    /// </summary>
    public void UpdateFirmwareList()
    {
      // The placeholder sits at index 0 until the completion handler replaces it. RunWorkerAsync
      // throws InvalidOperationException if the fetch is still busy.
      coBo_FirmwareFile.Items.Add(Resources.FetchFileListWait);
      coBo_FirmwareFile.SelectedIndex = 0;
      m_FetchFirmwareWorker.RunWorkerAsync();
    }

    public void TriggerUpdateEnableState()
    {
      // A non-null DataSource means a non-empty list was bound. Every error and empty path sets
      // DataSource back to null.
      if ((!m_FetchFirmwareWorker.IsBusy)
        && (null != coBo_FirmwareFile.DataSource)
        && m_callback.CanUpgradeFirmware)
      {
        grBo_Firmware.Enabled = true;
      }
      else
      {
        grBo_Firmware.Enabled = false;
      }
    }

    public void OnFormClosed()
    {
      if (m_FetchFirmwareWorker.IsBusy)
      {
        m_FetchFirmwareWorker.CancelAsync();
      }
      if (m_DownloadFirmwareWorker.IsBusy)
      {
        m_DownloadFirmwareWorker.CancelAsync();
      }
    }


    /// <summary>
    /// Configured device CurrentFirmwareVersion as hole string
    /// </summary>
    public string CurrentFirmwareVersion
    {
      get
      {
        return m_CurrentFirmwareVersion;
      }
    }

    #region thread related functions
    /// <summary>
    /// Called when the downloadfirmware thread finsihes
    /// </summary>
    private void DownloadFirmwareCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // Check if there was an error
      if (e.Error != null)
      {
        Trace.WriteLine("Error while trying to download a new firmware");
        return;
      }

      // check if the thread was aborted by the user
      if (e.Cancelled)
      {
        Trace.WriteLine("Download firmware thread canceled, but command was dispatched");
        return;
      }
      Trace.WriteLine("Download firmware thread finished");
    }

    /// <summary>
    /// Does the actual downloading of a selected firmware file in a thread
    /// </summary>
    private void DownloadFirmware(object sender, DoWorkEventArgs e)
    {
      // args check
      BackgroundWorker bgw = sender as BackgroundWorker;
      // A missing or wrong argument throws here, and the exception reaches
      // DownloadFirmwareCompleted as e.Error.
      FirmwareFile file = e.Argument as FirmwareFile;
      if (null == file)
        throw new Exception(Resources.FirmwareFileNullReference);

      // builds up request xml
      XmlDocument doc = new XmlDocument();
      // Example with prefix "P":
      // <PDownloadFirmware><Firmware><Name>n</Name><Version>v</Version></Firmware></PDownloadFirmware>.
      // A null prefix concatenates as empty.
      XmlNode perform_xml = doc.CreateNode(XmlNodeType.Element, m_sendReceivePrefix + "DownloadFirmware", "");
      XmlNode firmware_xml = doc.CreateNode(XmlNodeType.Element, "Firmware", "");
      XmlNode firmware_name_xml = doc.CreateNode(XmlNodeType.Element, "Name", "");
      XmlNode firmware_version_xml = doc.CreateNode(XmlNodeType.Element, "Version", "");
      firmware_name_xml.InnerText = file.Name;
      firmware_version_xml.InnerText = file.Version;
      firmware_xml.AppendChild(firmware_name_xml);
      firmware_xml.AppendChild(firmware_version_xml);
      perform_xml.AppendChild(firmware_xml);

      Trace.Write("Firmware Download Started");
      String response;
      // Blocks this worker thread, not the UI thread, until the module answers.
      m_callback.SendReceive(perform_xml.OuterXml, out response);

      // check if the user aborted the operation
      if (bgw.CancellationPending)
      {
        // Checked only after the call returns. With Cancel set, reading e.Result in the completed
        // handler throws InvalidOperationException.
        e.Cancel = true;
      }

      // forward result to completed event
      e.Result = response;

    }

    private void GetFirmwareFileListCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // Firmware file list query completed with an error, dispaly this to user
      if (e.Error != null)
      {
        // DataSource must be cleared before Items is touched, because a bound ComboBox refuses
        // Items changes. The same holds in the empty and catch paths.
        coBo_FirmwareFile.DataSource = null;
        coBo_FirmwareFile.Items.Clear();
        coBo_FirmwareFile.Items.Add(Resources.FetchFirmwareFilesError);
        coBo_FirmwareFile.SelectedIndex = 0;
        Trace.WriteLine("Error while getting the firmware list");
        return;
      }

      // check if the thread was aborted by the user
      if (e.Cancelled)
      {
        Trace.WriteLine("Thread for getting the firmware files was canceled, but command was dispatched");
        return;
      }

      // thread completed successfully
      try
      {
        // extract the result and fill the xml document with it
        m_FirmwareFileList = new BindingList<FirmwareFile>();
        String result = e.Result as string;
        XmlDocument doc = new XmlDocument();
        // The expected shape is SendReceiveResponse/FirmwareList with Firmware entries holding
        // Name and Version, plus a Module node. A null result, or a missing Name, Version or
        // Module, throws into the catch below.
        doc.LoadXml(result);
        
        // Iterate all firmware files and add it to the firmware files list
        XmlNodeList nodes = doc.SelectNodes("SendReceiveResponse/FirmwareList/Firmware");
        foreach (XmlNode node in nodes)
        {
          XmlNode name = node.SelectSingleNode("Name");
          XmlNode version = node.SelectSingleNode("Version");
          m_FirmwareFileList.Add(new FirmwareFile(name.InnerText, version.InnerText));
        }

        // set the data source for displaying
        coBo_FirmwareFile.DataSource = m_FirmwareFileList;
        coBo_FirmwareFile.DisplayMember = "DisplayName";

        // enable the firmware upgrade button only if firmware files have been succesfully fetched
        if (m_FirmwareFileList.Count > 0)
        {
          grBo_Firmware.Enabled = m_callback.CanUpgradeFirmware;
        }
        else
        {
          grBo_Firmware.Enabled = false;
          coBo_FirmwareFile.DataSource = null;
          coBo_FirmwareFile.Items.Clear();
          coBo_FirmwareFile.Items.Add(Resources.NoFirmwareFilesAvailable);
          coBo_FirmwareFile.SelectedIndex = 0;
        }

        // get the currently configured firmware version
        XmlNode version_res = doc.SelectSingleNode("SendReceiveResponse/FirmwareList/Module");
        // If Module is missing, the catch also discards the list already bound above.
        m_CurrentFirmwareVersion = version_res.InnerText;


      }
      catch (Exception ex)
      {
        Trace.WriteLine("Error while handling the fetched firmware file list: " + ex.Message);
        coBo_FirmwareFile.DataSource = null;
        m_FirmwareFileList = new BindingList<FirmwareFile>();
        coBo_FirmwareFile.Items.Clear();
        coBo_FirmwareFile.Items.Add(Resources.FirmwareFileListHandlingError);
        coBo_FirmwareFile.SelectedIndex = 0;
        grBo_Firmware.Enabled = false;
      }
    }

    /// <summary>
    /// Does the actual fetching of the firmware file list in a thread
    /// </summary>
    private void GetFirmwareFileList(object sender, DoWorkEventArgs e)
    {
      // cast the sender to get the thread object
      BackgroundWorker bgw = sender as BackgroundWorker;

      // builds up request xml
      XmlDocument doc = new XmlDocument();
      XmlNode perform_xml = doc.CreateNode(XmlNodeType.Element, m_sendReceivePrefix + "GetFirmwareList", "");
      doc.AppendChild(perform_xml);

      // dispatches the send receive call to the module
      String response;
      m_callback.SendReceive(perform_xml.OuterXml, out response);

      // check if the user aborted the operation
      if (bgw.CancellationPending)
      {
        e.Cancel = true;
      }

      // forward result to completed event
      e.Result = response;
    }

    #endregion thread related functions

    private void bu_DownloadFirmware_Click(object sender, EventArgs e)
    {
      // Now check if all conditions from the modules are right to start a firmware upgrade (if module implements IsFirmwareDownloadPossible)
      string response;
      XmlDocument xmlDocNextPossibleInstrumentState = new XmlDocument();
      XmlNode requestNextPossibleInstrumentState = xmlDocNextPossibleInstrumentState.CreateNode(XmlNodeType.Element, "IsFirmwareDownloadPossible", "");
      m_callback.SendReceive(requestNextPossibleInstrumentState.OuterXml, out response);

      // If an error occured during the evaluation, we don't abort the firmware upgrade until the user wants this specifically
      var xmlDocResponse = new XmlDocument();
      // A response that is not XML leaves the document empty, so the check below is skipped.
      try
      {
        xmlDocResponse.LoadXml(response);
      }
      catch
      {
      }
      var xmlNodeIsFirmwareDownloadPossibleResult = xmlDocResponse.SelectSingleNode("SendReceiveResponse/IsFirmwareDownloadPossible/Result");
      var xmlNodeIsFirmwareDownloadPossibleFailReason = xmlDocResponse.SelectSingleNode("SendReceiveResponse/IsFirmwareDownloadPossible/FailReason");
      // When Result or FailReason is absent, the download proceeds without this check.
      if ((null != xmlNodeIsFirmwareDownloadPossibleResult) && (null != xmlNodeIsFirmwareDownloadPossibleFailReason))
      {
        try
        {
          // Only Result false with reason 0 or 1 blocks the download. Any other reason code, or
          // text that does not parse, falls through and the download continues.
          if (!Convert.ToBoolean(xmlNodeIsFirmwareDownloadPossibleResult.InnerText))
          {
            // If we have a more sophisticated error
            var xmlNodeIsFirmwareDownloadPossibleFailReason_Int = Convert.ToInt32(xmlNodeIsFirmwareDownloadPossibleFailReason.InnerText);
            var sErrorReason = string.Empty;
            switch (xmlNodeIsFirmwareDownloadPossibleFailReason_Int)
            {
              // If we have a pump that is currently in Data Aquisition Mode (flow > 0)
              case 0:
                sErrorReason = Resources.Err_Reason_IsFirmwareDownloadPossible_DataAquisition;
                break;

              case 1:
                sErrorReason = Resources.Err_Reason_IsFirmwareDownloadPossible_DownloadingAlready;
                break;
            }

            if (!string.IsNullOrEmpty(sErrorReason))
            {
              MessageBox.Show(sErrorReason,
                                Resources.CantDownloadFirmware,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
              return;
            }
          }
        }
        catch
        {
        }
      }

      // check the state of the combobox
      int index = coBo_FirmwareFile.SelectedIndex;
      // Guards against no selection and against placeholder entries once the list has been
      // emptied.
      if (index < 0 || null == m_FirmwareFileList || index >= m_FirmwareFileList.Count)
      {
        MessageBox.Show(Resources.NoFirmwareFileSelected,
          Resources.CantDownloadFirmware,
          MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }

      // confirm the firmware download with the user
      if (MessageBox.Show(String.Format(Resources.DownloadFirmwareQuestion,
        m_CurrentFirmwareVersion, m_FirmwareFileList[index].Version),
        Resources.DownloadFirmwareQuestionCaption,
        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)
        == DialogResult.Yes)
      {
        // The group is disabled before the worker starts, so a second click cannot call
        // RunWorkerAsync while it is busy.
        m_callback.UpdateDialogState(DialogState.FirmwareDownload);
        grBo_Firmware.Enabled = false;

        // will download the selected file in a separate thread
        m_DownloadFirmwareWorker.RunWorkerAsync(m_FirmwareFileList[index]);
        // The dialog result is set right after starting. The download keeps running without being
        // awaited.
        m_callback.UpdateDialogResult(DialogResult.Cancel);
      }

    }

    #region component designer generated code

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadFirmwareCtrl));
      this.bu_DownloadFirmware = new System.Windows.Forms.Button();
      this.grBo_Firmware = new System.Windows.Forms.GroupBox();
      this.coBo_FirmwareFile = new System.Windows.Forms.ComboBox();
      this.grBo_Firmware.SuspendLayout();
      this.SuspendLayout();
      // 
      // bu_DownloadFirmware
      // 
      resources.ApplyResources(this.bu_DownloadFirmware, "bu_DownloadFirmware");
      this.bu_DownloadFirmware.Name = "bu_DownloadFirmware";
      this.bu_DownloadFirmware.UseVisualStyleBackColor = true;
      this.bu_DownloadFirmware.Click += new System.EventHandler(this.bu_DownloadFirmware_Click);
      // 
      // grBo_Firmware
      // 
      this.grBo_Firmware.Controls.Add(this.bu_DownloadFirmware);
      this.grBo_Firmware.Controls.Add(this.coBo_FirmwareFile);
      resources.ApplyResources(this.grBo_Firmware, "grBo_Firmware");
      this.grBo_Firmware.Name = "grBo_Firmware";
      this.grBo_Firmware.TabStop = false;
      // 
      // coBo_FirmwareFile
      // 
      this.coBo_FirmwareFile.FormattingEnabled = true;
      resources.ApplyResources(this.coBo_FirmwareFile, "coBo_FirmwareFile");
      this.coBo_FirmwareFile.Name = "coBo_FirmwareFile";
      // 
      // DownloadFirmwareCtrl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.grBo_Firmware);
      this.Name = "DownloadFirmwareCtrl";
      this.grBo_Firmware.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private string m_sendReceivePrefix;
    private string m_CurrentFirmwareVersion = String.Empty;
    private IFirmwareCtrlCallback m_callback;
    private BackgroundWorker m_FetchFirmwareWorker;
    private BackgroundWorker m_DownloadFirmwareWorker;
    private BindingList<FirmwareFile> m_FirmwareFileList;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button bu_DownloadFirmware;
    private System.Windows.Forms.GroupBox grBo_Firmware;
    private System.Windows.Forms.ComboBox coBo_FirmwareFile;

  }

}
