/*
 * Edits the debug section of a device configuration page: driver parameters and two lists of
 * signal channels (debug and service) are read from configuration XML nodes and written back to
 * them. FillSettings loads the XML into the checkboxes, text box and grid, and stores each driver
 * parameter node in its control's Tag. FetchSettings later writes the edited values back into
 * those same nodes and sets the Enabled parameter of service channel nodes directly in the XML.
 * AttachToParentControl must run first, because every other entry point reads the parser and flags
 * through m_parentPageLink. Access to the service signal list is serialized through
 * m_serviceSignalListSyncObj.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using static Brimerel.Vanquish.Utils.VanquishUtilities;
using Brimerel.Vanquish.Utils.Properties;

namespace Brimerel.Vanquish.Utils.Controls
{
  public class DebugControls : UserControl
  {
    /// <summary>
    /// The binding lists are created before InitializeComponent. The grid event handlers are wired
    /// here, while the service checkbox's Validated handler is wired inside InitializeComponent.
    /// </summary>
    public DebugControls()
    {
      m_DebugSignalList = new BindingList<PropertyRepository>();
      m_ServiceSignalList = new BindingList<PropertyRepository>();

      InitializeComponent();

      daGrVi_DebugSignals.CellValidating += DataGridView_NameValidating;
      daGrVi_DebugSignals.CellEndEdit += DataGridView_CellEndEdit;
      daGrVi_DebugSignals.CellFormatting += DataGridView_CellFormatting;
      daGrVi_DebugSignals.DataError += daGrVi_DebugSignals_DataError;

    }

    /// <summary>
    /// Until this is called, m_parentPageLink is null, and the DeviceType/DeviceFamily setters,
    /// FillSettings and FetchSettings would throw NullReferenceException.
    /// </summary>
    public void AttachToParentControl(ParentConfigPageArguments parentArgs)
    {
      m_parentPageLink = parentArgs;
    }

    public string DeviceType
    {
      set
      {
        m_deviceType = value;
        // Before a parser exists, the value is only stored; FillSettings rebuilds the service list
        // later using the stored type and family.
        if (m_parentPageLink.ConfigParser != null)
        {
          UpdateServiceSignalList();
        }
      }
    }

    public string DeviceFamily
    {
      set
      {
        m_deviceFamily = value;
        if (m_parentPageLink.ConfigParser != null)
        {
          UpdateServiceSignalList();
        }
      }
    }

    #region interface functions

    /// <summary>
    /// FetchSettings reads the XmlNode back from each control's Tag, so this must have run before
    /// FetchSettings, otherwise those casts yield null.
    /// </summary>
    public void FillSettings()
    {
      // Driver Parameters
      //DebugModeCtrl
      XmlNode debugModeCtrl = m_parentPageLink.ConfigParser.GetDriverParameterNode("Debug Mode");
      checkBoxDebugMode.Tag = debugModeCtrl;
      // Boolean.Parse accepts only "true" or "false" (surrounding whitespace allowed); any other
      // node text throws FormatException and stops the fill.
      checkBoxDebugMode.Checked = Boolean.Parse(debugModeCtrl.InnerText.ToLower());

      //DebugFileCtrl
      XmlNode debugFile = m_parentPageLink.ConfigParser.GetDriverParameterNode("Debug File");
      textBoxDebugFile.Tag = debugFile;
      textBoxDebugFile.Text = debugFile.InnerText;

      //AdditionalDebugInfoCtrl
      XmlNode additionalDebugInfo = m_parentPageLink.ConfigParser.GetDriverParameterNode("Additional Debug Info");
      chBo_AdditionalDebugInfo.Tag = additionalDebugInfo;
      chBo_AdditionalDebugInfo.Checked = !Boolean.Parse(additionalDebugInfo.InnerText.ToLower());

      // Device Signals
      PropertyRepositoryHelpers.FillBindingList(
        m_parentPageLink.ConfigParser.GetChannelNodeList("DEBUG"),
        m_DebugSignalList, m_parentPageLink.IsDebugMode
      );

      // Clearing DataSource first makes the grid rebind even though the same list instance is
      // assigned on every call.
      daGrVi_DebugSignals.DataSource = null;
      daGrVi_DebugSignals.DataSource = m_DebugSignalList;

      // service channels
      UpdateServiceSignalList();

      // The named columns are only touched when rows exist; with an empty list their headers are
      // left as they are.
      if (0 < m_DebugSignalList.Count)
      {

        // Table headers
        daGrVi_DebugSignals.Columns["Name"].HeaderText = Resources.SignalColumnName;
        daGrVi_DebugSignals.Columns["Monitor"].HeaderText = Resources.SignalColumnParameter;
        daGrVi_DebugSignals.Columns["Enabled"].HeaderText = Resources.SignalColumnEnabled;
        daGrVi_DebugSignals.Columns["Type"].HeaderText = Resources.SignalColumnType;
        daGrVi_DebugSignals.Columns["Factor"].HeaderText = Resources.SignalColumnFactor;
        daGrVi_DebugSignals.Columns["Unit"].HeaderText = Resources.SignalColumnUnit;

      }
      else
      {
        // With no debug signals, the whole hosting page is removed from its tab control, not just
        // hidden.
        m_parentPageLink.ParentTabControl.Controls.Remove(m_parentPageLink.ParentPage);
      }

      // The service checkbox is disabled when no service signals were loaded.
      chBo_ServiceChannels.Enabled = ServiceSignalsAvailable;

      if (ServiceSignalsAvailable)
      {
        lock (m_serviceSignalListSyncObj)
        {
          // Only the first service signal's Enabled value sets the checkbox.
          // chBo_ServiceChannels_Validated writes one value into all of them, so they normally
          // agree.
          PropertyData enabled = m_ServiceSignalList[0].FindProperty("Enabled");
          chBo_ServiceChannels.Checked = Convert.ToBoolean(enabled.Value);
        }
      }
      else
      {
        chBo_ServiceChannels.Checked = false;
      }
    }

    /// <summary>
    /// The binding lists are applied first; the direct XML writes to service channel Enabled
    /// parameters and to driver parameters follow.
    /// </summary>
    public void FetchSettings()
    {
      PropertyRepositoryHelpers.ApplyBindingListConfiguration(m_DebugSignalList);
      PropertyRepositoryHelpers.ApplyBindingListConfiguration(m_ServiceSignalList);

      if (!m_parentPageLink.IsDebugMode)
      {
        //
        // update service channels (switch off all Service channels from all devices)
        //
        XmlNodeList serviceSignalNodes = m_parentPageLink.ConfigParser.GetChannelNodeListPattern("SERVICE");
        // Outside debug mode, every channel matched by the "SERVICE" pattern is switched off,
        // whatever the checkbox shows.
        EnableServiceChannels(serviceSignalNodes, false);
      }
      else
      {
        // In debug mode, process the elements of service channel nodes
        bool bEnableServiceChannels = chBo_ServiceChannels != null && chBo_ServiceChannels.Checked;

        // In debug mode, the generic "SERVICE" list and, when a type is set, the type-prefixed
        // list both take the checkbox state.
        XmlNodeList serviceSignalNodes = m_parentPageLink.ConfigParser.GetChannelNodeList("SERVICE");
        EnableServiceChannels(serviceSignalNodes, bEnableServiceChannels);

        // device type specifix service signals name filter
        if (!string.IsNullOrEmpty(m_deviceType))
        {
          XmlNodeList serviceTypeNodes = m_parentPageLink.ConfigParser.GetChannelNodeList(m_deviceType + "SERVICE");
          EnableServiceChannels(serviceTypeNodes, bEnableServiceChannels);
        }

        // device family specific service signals node names filter H_SERVICE, FR_SERVICE, FC_SERVICE 
        if (!string.IsNullOrEmpty(m_deviceFamily))
        {
          // For family "H", the H_SERVICE lists follow the checkbox and the FR_SERVICE lists are
          // forced off. Example: type "X", checked box → "XH_SERVICE" is set True and
          // "XFR_SERVICE" False. Any family other than "H" or "FC" updates only the generic and
          // type lists.
          if (0 == string.Compare(m_deviceFamily, "H", StringComparison.Ordinal))
          {
            XmlNodeList serviceFamilyNodes = m_parentPageLink.ConfigParser.GetChannelNodeList("H_SERVICE");
            EnableServiceChannels(serviceFamilyNodes, bEnableServiceChannels);

            // device type specifix service signals name filter
            if (!string.IsNullOrEmpty(m_deviceType))
            {
              XmlNodeList serviceTypeNodes = m_parentPageLink.ConfigParser.GetChannelNodeList(m_deviceType + "H_SERVICE");
              EnableServiceChannels(serviceTypeNodes, bEnableServiceChannels);
            }

            // switch off not supported service channels of port section
            XmlNodeList fcServiceFamilyNodes = m_parentPageLink.ConfigParser.GetChannelNodeList("FR_SERVICE");
            EnableServiceChannels(fcServiceFamilyNodes, false);

            // device type specifix service signals name filter
            if (!string.IsNullOrEmpty(m_deviceType))
            {
              XmlNodeList fcServiceTypeNodes = m_parentPageLink.ConfigParser.GetChannelNodeList(m_deviceType + "FR_SERVICE");
              EnableServiceChannels(fcServiceTypeNodes, false);
            }
          }
          else if (0 == string.Compare(m_deviceFamily, "FC", StringComparison.Ordinal))
          {
            // switch off not supported service channels of bypass section
            XmlNodeList serviceFamilyNodes = m_parentPageLink.ConfigParser.GetChannelNodeList("H_SERVICE");
            // Family "FC" mirrors the "H" case: the H_SERVICE lists are forced off and the
            // FR_SERVICE lists follow the checkbox.
            EnableServiceChannels(serviceFamilyNodes, false);

            // device type specifix service signals name filter
            if (!string.IsNullOrEmpty(m_deviceType))
            {
              XmlNodeList serviceTypeNodes = m_parentPageLink.ConfigParser.GetChannelNodeList(m_deviceType + "H_SERVICE");
              EnableServiceChannels(serviceTypeNodes, false);
            }

            XmlNodeList fcServiceFamilyNodes = m_parentPageLink.ConfigParser.GetChannelNodeList("FR_SERVICE");
            EnableServiceChannels(fcServiceFamilyNodes, bEnableServiceChannels);

            // device type specifix service signals name filter
            if (!string.IsNullOrEmpty(m_deviceType))
            {
              XmlNodeList fcServiceTypeNodes = m_parentPageLink.ConfigParser.GetChannelNodeList(m_deviceType + "FR_SERVICE");
              EnableServiceChannels(fcServiceTypeNodes, bEnableServiceChannels);
            }
          }
        }
      }

      // Driver Parameters
      //DebugModeCtrl
      XmlNode debugModeCtrl = checkBoxDebugMode.Tag as XmlNode;
      // The Debug Mode parameter keeps the checkbox value only in debug mode; otherwise "false" is
      // written.
      if (m_parentPageLink.IsDebugMode)
      {
        debugModeCtrl.InnerText = checkBoxDebugMode.Checked.ToString();
      }
      else
      {
        debugModeCtrl.InnerText = "false";
      }

      //DebugFileCtrl
      XmlNode debugFile = textBoxDebugFile.Tag as XmlNode;
      debugFile.InnerText = textBoxDebugFile.Text;

      // AdditionalDebugInfoCtrl
      XmlNode additionalDebugInfo = chBo_AdditionalDebugInfo.Tag as XmlNode;
      // Stored inverted: a checked box writes "False", an unchecked box writes "True".
      additionalDebugInfo.InnerText = (!chBo_AdditionalDebugInfo.Checked).ToString();

    }

    /// <summary>
    /// A null or empty list is a no-op. Nodes without a Parameter child whose name attribute is
    /// "Enabled" are skipped. Values are written as Boolean.TrueString or Boolean.FalseString
    /// ("True"/"False").
    /// </summary>
    private void EnableServiceChannels(XmlNodeList serviceSignalNodes, bool bEnable)
    {
      if (null == serviceSignalNodes || 0 == serviceSignalNodes.Count)
      {
        return;
      }

      foreach (object objNodeServiceSignal in serviceSignalNodes)
      {
        XmlNode nodeEnable = ((XmlNode)objNodeServiceSignal).SelectSingleNode("Parameter[@name=\"Enabled\"]");
        if (null != nodeEnable)
        {
          nodeEnable.InnerText = bEnable ? Boolean.TrueString : Boolean.FalseString;
        }
      }
    }

    /// <summary>
    /// Check all channels for duplicate device names
    /// </summary>
    public Boolean CheckDebugChannelsForDuplicateNames(string deviceName, bool checkServiceChannels,out String errorString)
    {
      // Only enabled channels count, and the comparison is ordinal and case-sensitive. Both lists
      // report the same resource message on a match.
      foreach (PropertyRepository _property in m_DebugSignalList)
      {
        PropertyData property = _property.FindProperty("Name");
        if (Convert.ToBoolean(_property.FindProperty("Enabled").Value))
        {
          if (deviceName.Equals(property.Value.ToString()))
          {
            errorString = Resources.SignalDeviceNameExistsServiceChannel;
            return false;
          }
        }
      }

      // Service channels are scanned only when the caller asks and the list is non-empty. The
      // availability check takes the lock separately before this block.
      if (checkServiceChannels && ServiceSignalsAvailable)
      {
        lock (m_serviceSignalListSyncObj)
        {
          foreach (PropertyRepository serviceChannel in m_ServiceSignalList)
          {
            PropertyData serviceName = serviceChannel.FindProperty("Name");
            if (Convert.ToBoolean(serviceChannel.FindProperty("Enabled").Value))
            {
              if (deviceName.Equals(serviceName.Value.ToString()))
              {
                errorString = Resources.SignalDeviceNameExistsServiceChannel;
                return false;
              }
            }
          }
        }
      }

      // Success leaves errorString empty rather than null.
      errorString = String.Empty;
      return true;
    }

    /// <summary>
    /// Reports the checkbox state, not the Enabled values stored in the service list.
    /// </summary>
    public bool ServiceChannelsEnabled
    {
      get
      {
        return chBo_ServiceChannels.Checked;
      }
    }

    /// <summary>
    /// Only shows or hides the additional-debug-info checkbox; the value is still written on
    /// FetchSettings.
    /// </summary>
    public bool IsVisibleCheckBoxPumpView
    {
      get
      {
        return chBo_AdditionalDebugInfo.Visible;
      }

      set
      {
        chBo_AdditionalDebugInfo.Visible = value;
      }
    }
    #endregion

    #region private functions

    /// <summary>
    /// Runs from FillSettings and from both setters, so it can run several times for one page. The
    /// lock keeps the list consistent while it is refilled.
    /// </summary>
    private void UpdateServiceSignalList()
    {
      lock (m_serviceSignalListSyncObj)
      {
        // DebugServices are also required even if not in debug mode, but they should not be displayed in the debug mode.
        PropertyRepositoryHelpers.FillBindingList(m_parentPageLink.ConfigParser.GetChannelNodeListPattern("SERVICE"), m_ServiceSignalList, m_parentPageLink.IsDebugMode);

        if (!String.IsNullOrEmpty(m_deviceFamily))
        {
          // 
          // FIS25032 Do not update device type/family specific service channels ending on "_Service" 
          // for instance $(SERVICE)_Service (e.g. HPG_Service) in non-debug mode
          // 
          PropertyRepositoryHelpers.FillBindingList(m_parentPageLink.ConfigParser.GetChannelNodeListPattern(m_deviceFamily + "_SERVICE"), m_ServiceSignalList,m_parentPageLink.IsDebugMode,false);
        }
      }
    }

    /// <summary>
    /// True only when the list exists and has at least one entry.
    /// </summary>
    private Boolean ServiceSignalsAvailable
    {
      get
      {
        lock (m_serviceSignalListSyncObj)
        {
          return (null != m_ServiceSignalList) && (0 < m_ServiceSignalList.Count);
        }
      }
    }

    #endregion

    #region private eventfunctions
    
    /// <summary>
    /// Validated fires once the focus leaves the checkbox. It copies the checkbox state into every
    /// service signal's Enabled property, so the list matches the box before FetchSettings applies
    /// it.
    /// </summary>
    private void chBo_ServiceChannels_Validated(object sender, EventArgs e)
    {
      lock (m_serviceSignalListSyncObj)
      {
        foreach (PropertyRepository serviceSignal in m_ServiceSignalList)
        {
          serviceSignal.FindProperty("Enabled").Value = chBo_ServiceChannels.Checked;
        }
      }
    }

    /// <summary>
    /// Errors in the Factor column show a fixed message; any other column shows the exception text.
    /// Either is set on the current row.
    /// </summary>
    private void daGrVi_DebugSignals_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {
      DataGridView dataGrid = sender as DataGridView;
      if (null != dataGrid && dataGrid.Columns[e.ColumnIndex].DataPropertyName == "Factor")
      {
        dataGrid.CurrentRow.ErrorText = Resources.FactorValueInvalid;
      }
      else
      {
        dataGrid.CurrentRow.ErrorText = e.Exception.Message;
      }
    }

    /// <summary>
    /// Formatting is delegated to the shared grid helpers.
    /// </summary>
    private void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
      DataGridEventHelpers.DataGridView_CellFormatting(sender, e);
    }

    /// <summary>
    /// End-of-edit handling is delegated to the shared grid helpers.
    /// </summary>
    private void DataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
      DataGridEventHelpers.DataGridView_CellEndEdit(sender, e);
    }

    /// <summary>
    /// Name validation uses the parent page's callback to check the entered device name.
    /// </summary>
    private void DataGridView_NameValidating(object sender, DataGridViewCellValidatingEventArgs e)
    {
      DataGridEventHelpers.DataGridView_NameValidating(sender, e, m_parentPageLink.DeviceNameValidationCb);
    }

    #endregion

    #region component designer generated code

    /// <summary>
    /// Disposes the designer component container if one exists, then the base control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Control texts, sizes and positions come from the resource file; only behaviour flags and the
    /// Validated handler are set in code.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DebugControls));
      this.labelDebugFile = new System.Windows.Forms.Label();
      this.groupBoxDebugOptions = new System.Windows.Forms.GroupBox();
      this.textBoxDebugFile = new System.Windows.Forms.TextBox();
      this.checkBoxDebugMode = new System.Windows.Forms.CheckBox();
      this.chBo_AdditionalDebugInfo = new System.Windows.Forms.CheckBox();
      this.grBo_DebugSignals = new System.Windows.Forms.GroupBox();
      this.chBo_ServiceChannels = new System.Windows.Forms.CheckBox();
      this.daGrVi_DebugSignals = new System.Windows.Forms.DataGridView();
      this.groupBoxDebugOptions.SuspendLayout();
      this.grBo_DebugSignals.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.daGrVi_DebugSignals)).BeginInit();
      this.SuspendLayout();
      // 
      // labelDebugFile
      // 
      resources.ApplyResources(this.labelDebugFile, "labelDebugFile");
      this.labelDebugFile.Name = "labelDebugFile";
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
      // DebugControls
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.groupBoxDebugOptions);
      this.Controls.Add(this.grBo_DebugSignals);
      this.Name = "DebugControls";
      this.groupBoxDebugOptions.ResumeLayout(false);
      this.groupBoxDebugOptions.PerformLayout();
      this.grBo_DebugSignals.ResumeLayout(false);
      this.grBo_DebugSignals.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.daGrVi_DebugSignals)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion

    /// <summary>
    /// Both lists are created once in the constructor and refilled in place, so the grid and the
    /// helpers keep the same instances.
    /// </summary>
    private readonly BindingList<PropertyRepository> m_DebugSignalList;
    private readonly BindingList<PropertyRepository> m_ServiceSignalList;
    private ParentConfigPageArguments m_parentPageLink;
    /// <summary>
    /// Guards m_ServiceSignalList only; the debug list is accessed without locking.
    /// </summary>
    private readonly object m_serviceSignalListSyncObj = new object();
    /// <summary>
    /// Empty by default, so the type- and family-specific filters are skipped until the setters
    /// assign a value.
    /// </summary>
    private string m_deviceFamily = string.Empty;
    private string m_deviceType = string.Empty;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label labelDebugFile;
    private System.Windows.Forms.GroupBox groupBoxDebugOptions;
    private System.Windows.Forms.TextBox textBoxDebugFile;
    private System.Windows.Forms.CheckBox checkBoxDebugMode;
    private System.Windows.Forms.CheckBox chBo_AdditionalDebugInfo;
    private System.Windows.Forms.GroupBox grBo_DebugSignals;
    private System.Windows.Forms.CheckBox chBo_ServiceChannels;
    private System.Windows.Forms.DataGridView daGrVi_DebugSignals;
  }
}
