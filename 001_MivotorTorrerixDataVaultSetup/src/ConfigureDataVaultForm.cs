using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using System.Globalization;
using System.Linq;

using Mivotor.Torrerix.UserInterface.ServiceBindingComponents;

using log4net;

using System.Transactions;

using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Common;
using Mivotor.Torrerix.Data.Configuration;
using Mivotor.Torrerix.Data.DataVaultManagementClient;
using Mivotor.Torrerix.Common.UserManagement.Core;
using Mivotor.Torrerix.Common.UserManagement.Data;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.Help;
using Mivotor.Torrerix.UserManager.UserInterface.PrivilegedAction;
using Mivotor.Torrerix.DataVaultSetup.Properties;

using Mivotor.Common.Controls;
using Syncfusion.Windows.Forms;

namespace Mivotor.Torrerix.DataVaultSetup
{
  /// <summary>
  /// The <c>ConfigureDataVaultForm</c> allows to configure multi-user settings of a converted data vault under Enterprise.
  /// It can be used to add load balancers or change the organizational unit assigned to the data vault.
  /// </summary>
  class ConfigureDataVaultForm : Office2007Form
  {
    private static readonly ILog sm_Log = LogManager.GetLogger(LogNames.ShortName(typeof(ConfigureDataVaultForm)));

    // Data vault for which to configure multi-user settings
    private readonly IDataSource m_DataVault;

    // Client used to persist configuration changes;
    private readonly IDataVaultManagementClient m_ManagementClient;

    // Load balancers and master server for data vault (first element is the master server, other elements are load balancing servers)
    private IList<FileServerConfiguration> m_FileServers;

    // Organizational unit for data vault
    private string m_OrgUnit;

    // List of all load balancing hosts (first element is the master host, other elements are load balancing hosts)
    private List<string> m_LoadBalancers;

    // Boolean indicator to identify if the selected org unit assigned to data vault is unavailable or unknon
    private bool m_DataVaultOrgUnitIsUnavailable;

    private HelpManager m_HelpManager;
    private bool m_IsCloudEnabled;

    /// <summary>
    /// Initializes a new <see cref="ConfigureDataVaultForm"/>.
    /// </summary>
    /// <param name="dataVault">The data vault which will be configured.</param>
    public ConfigureDataVaultForm(IDataSource dataVault)
    {
      if (dataVault == null)
      {
        throw new ArgumentNullException("dataVault");
      }

      m_DataVault = dataVault;
      m_ManagementClient = ServiceLocator.GetService<IDataVaultManagementClient>();

      // A cast with "as" yields null for other parameter types, and the next line would then throw
      // NullReferenceException.
      var cc7DVParam = m_DataVault.ConnectionParameters as Chromeleon7DataVaultConnectionParameters;
      m_FileServers = cc7DVParam.FileServers.ToList();
      m_OrgUnit = cc7DVParam.OrgUnit;

      InitializeComponent();

      Icon = Resources.DataVaultSetupIcon;

      // If the data vault is not a multi-user data vault, disable everything except the Help. Those settings
      // can only apply to multi-user data vaults.
      if (!dataVault.IsMultiUserVault)
      {
        m_ListViewLoadBalancingServers.Enabled = false;
        m_ButtonAddLoadBalancer.Enabled = false;
        m_ButtonRemove.Enabled = false;
        m_ComboBoxOrganizationalUnit.Enabled = false;
        m_LabelOrganizationalUnit.Enabled = false;
      }

      m_IsCloudEnabled = dataVault.CloudSynchronizationEnabled;

      // Disable the cloud synchronization checkbox if Luna integration is disabled
      bool isLunaEnabled = LogonData.IsLunaEnabled;
      // The checkbox is disabled when Luna is off or the schema is older than cloud-sync support.
      // An info icon explains the reason.
      if (!isLunaEnabled || dataVault.PresentSchemaVersion < SchemaVersions.VersionBaseForCloudSync)
      {
        m_CheckBoxEnableCloudSynchronization.Enabled = false;
        m_InfoProvider.Icon = Resources.InfoIcon;
        m_InfoProvider.SetError(m_CheckBoxEnableCloudSynchronization, string.Format(Resources.InfoMessageLunaIntegrationEnabled, "Ardia"));
      }
      // Setting Checked here may raise CheckedChanged, which updates m_IsCloudEnabled and, when
      // unchecked, shows the warning.
      m_CheckBoxEnableCloudSynchronization.Checked = m_IsCloudEnabled;

      // Hide the cloud synchronization checkbox if Luna integration is disabled
      m_CheckBoxEnableCloudSynchronization.Visible = LogonData.IsLunaEnabled;
    }

    /// <summary>
    /// Gets the data vault settings.
    /// </summary>
    public Chromeleon7DataVaultSettingsAndConfiguration DataVaultSettings
    {
      get { return m_DataVault.EffectiveSettings as Chromeleon7DataVaultSettingsAndConfiguration; }
    }

    /// <summary>
    /// Handles the click on the Help button.
    /// </summary>
    private void OnHelpClicked(object sender, CancelEventArgs eventArgs)
    {
      CallHelp();
      // Cancelling keeps the caption Help button from entering context-help mode, because help is
      // already shown.
      eventArgs.Cancel = true;
    }

    /// <summary>
    /// Handels the display of the help dialog.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="eventArgs">A <see cref="HelpEventArgs"/> that contains the event data.</param>
    private void OnHelpRequested(object sender, HelpEventArgs eventArgs)
    {
      CallHelp();
    }

    /// <summary>
    /// Displays the help topic of this dialog.
    /// </summary>
    private void CallHelp()
    {
      // The HelpManager is created on first use and reused afterwards.
      if (m_HelpManager == null)
      {
        m_HelpManager = new HelpManager();
      }
      const HelpTopicId helpTopicId = HelpTopicId.ConfigureMultiUserDataVault;
      m_HelpManager.DisplayTopicId(this, helpTopicId);
    }

    /// <summary>
    /// Handles the Shown event of the dialog. This loads the load balancing settings from the database
    /// and populates the UI.
    /// </summary>
    /// <param name="eventArgs">A <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnShown(EventArgs eventArgs)
    {
      Cursor currentCursor = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;

      // The wait cursor is set before base.OnShown and restored in finally, even when loading
      // fails.
      base.OnShown(eventArgs);

      try
      {
        Text = string.Format(CultureInfo.CurrentCulture, Resources.TitleConfigureDataVaultFormat, m_DataVault.Name);

        UpdateLoadBalancerList();
        InitOrganizationalUnit();
      }
      catch (Exception e)
      {
        // Data and user-management errors are shown to the user, and the dialog stays open. Any
        // other exception is logged and rethrown.
        if (e is DataException || e is Mivotor.Torrerix.Common.UserManagement.Core.UserManagementException)
        {
          ErrorMessageBox.Show(this, e);
        }
        else
        {
          sm_Log.Fatal("Unexpected exception in ConfigureDataVaultForm.OnShown", e);
          throw;
        }
      }
      finally
      {
        Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Checks if the selected element in the list is allowed to remove.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="eventArgs">A <see cref="EventArgs"/> that contains the event data.</param>
    private void OnSelectedIndexChanged(object sender, EventArgs eventArgs)
    {
      bool oneItemSelected = m_ListViewLoadBalancingServers.SelectedItems.Count > 0;
      bool isRootServer = false;
      if (oneItemSelected)
      {
        ListViewItem selectedItem = m_ListViewLoadBalancingServers.SelectedItems[0];
        // The master host is matched by name, ignoring case, and cannot be removed.
        isRootServer = (m_DataVault.Host.Name.Equals(selectedItem.Text, StringComparison.OrdinalIgnoreCase));
      }
      m_ButtonRemove.Enabled = (oneItemSelected && !isRootServer);
    }

    /// <summary>
    /// Tracks the user selection on the cloud synchronization checkbox.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
    private void OnCloudSynchronizationChanged(object sender, EventArgs e)
    {
      m_IsCloudEnabled = m_CheckBoxEnableCloudSynchronization.Checked;
      // Unchecking the box only shows a warning here. Upload requests are deleted on OK.
      if (!m_IsCloudEnabled)
      {
        MessageBox.Show(Resources.WarningClearUploadRequests, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
      }
    }

    /// <summary>
    /// Called when the form is being closed.
    /// </summary>
    /// <param name="eventArgs">A <see cref="FormClosingEventArgs"/> that contains the event data.</param>
    protected override void OnFormClosing(FormClosingEventArgs eventArgs)
    {
      base.OnFormClosing(eventArgs);

      // The save runs only when the dialog closes with OK. Setting eventArgs.Cancel keeps the
      // dialog open after a failure or refusal.
      if (DialogResult == DialogResult.OK)
      {
        Cursor currentCursor = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;

        try
        {
          // If one of the settings has changed, the Audit Trail comment has to be provided. But it shall 
          // not be required if none of the settings has changed but the data vault is committed again.

          // If it turns out that there will be a transition from single filer to multi filer configuration (see 
          // below), the ownership needs to be identified before this happens. Otherwise this machine would be 
          // listed as only filer because all other filers are removed first and this could cause the transition 
          // not to take place anymore.
          CheckInstrumentControllerStop();

          // The configuration of a data vault can only be changed by administrators (file server and organizational unit)
          List<string> privelegedActions = new List<string>();

          // The privilege list may end up empty. AuthorizeAndComment is still called, and the
          // audit comment it returns is passed to the update call.
          if(IsFileServerChanged())
          {
            privelegedActions.Add(PrivilegedActions.DataVault.Configure);
          }

          string orgUnit = null;
          bool orgUnitIsChanged = false;
          if (Mivotor.Torrerix.Common.UserManagement.Logon.LogonData.AreOrgUnitsEnabled)
          {
            orgUnitIsChanged = IsOrgUnitChanged(out orgUnit);
          }
          if (orgUnitIsChanged)
          {
            privelegedActions.Add(PrivilegedActions.DataVault.ConfigureOrganizationalUnit);
          }

          var result = Utilities.AuthorizeAndComment(privelegedActions);
          if (!result.IsAuthorized)
          {
            eventArgs.Cancel = true;
            return;
          }

          // m_OrgUnit is taken from the combo only after authorization succeeds. A refused
          // authorization leaves the dialog open with the old value.
          if (orgUnitIsChanged)
          {
            m_OrgUnit = orgUnit;
          }

          var dataVaultSettings = m_DataVault.EffectiveSettings as Chromeleon7DataVaultSettings;
          // Despite its name, isCloudEnabled means the cloud setting differs from the stored one.
          // It is false when the effective settings are not Chromeleon7DataVaultSettings.
          bool isCloudEnabled = dataVaultSettings != null
            && dataVaultSettings.CloudSyncEnabled != m_IsCloudEnabled;
          if (isCloudEnabled)
          {
            using (var scope = new TransactionScope(TransactionScopeOption.Required, TimeSpan.MaxValue))
            {
              ((Chromeleon7DataVaultSettings)m_DataVault.ConfiguredSettings).CloudSyncEnabled = m_IsCloudEnabled;
              scope.Complete();
            }
          }

          // Upload requests are deleted only when cloud sync has just been switched from on to
          // off.
          if (isCloudEnabled && !m_IsCloudEnabled)
          {
            m_ManagementClient.DeleteUploadRequests(m_DataVault);
          }

          // This call is made on every OK, even with nothing changed, so the configuration is
          // committed again.
          m_ManagementClient.UpdateMultiUserDataVaultConfiguration(result.Comment, m_DataVault, m_FileServers, m_OrgUnit);
        }
        catch (DataException e)
        {
          ErrorMessageBox.Show(this, e);
          eventArgs.Cancel = true;
        }
        finally
        {
          Cursor.Current = currentCursor;
        }
      }
    }

    /// <summary>
    /// Indicates whether the list of load balancers has changed.
    /// </summary>
    /// <returns>True, if yes, false otherwise.</returns>
    private bool IsFileServerChanged()
    {
      var cc7DVParam = (Chromeleon7DataVaultConnectionParameters)m_DataVault.ConnectionParameters;
      IList<FileServerConfiguration> fileServers2 = cc7DVParam.FileServers.ToList();
      return IsFileServerChanged(m_FileServers, fileServers2);
    }

    /// <summary>
    /// Indicates whether the the two comparators of load balancers are different.
    /// </summary>
    /// <param name="fileServers1">First list of load blalancers to compare.</param>
    /// <param name="fileServers2">Second list of load blalancers to compare.</param>
    /// <returns>True, if yes, false otherwise.</returns>
    private static bool IsFileServerChanged(IList<FileServerConfiguration> fileServers1, IList<FileServerConfiguration> fileServers2)
    {
      // Reference equality: the same list instance, or both null, counts as unchanged. Two null
      // lists never reach the count check below.
      if (fileServers1 == fileServers2)
      {
        return false;
      }

      if (fileServers1 == null || fileServers2 == null)
      {
        return true;
      }

      // Different length indicate a change. The lists do not include the master server
      if (fileServers1.Count != fileServers2.Count)
      {
        return true;
      }

      // Comparison is by address only and ignores order, so a reordered list with the same
      // addresses counts as unchanged. Duplicates still count, since both sorted lists must match
      // element by element.
      List<string> addresses1 = fileServers1.OfType<FileServerConfiguration>().Select(item => item.Address).ToList();
      List<string> addresses2 = fileServers2.OfType<FileServerConfiguration>().Select(item => item.Address).ToList();
      addresses1.Sort();
      addresses2.Sort();

      return !addresses1.SequenceEqual(addresses2);
    }

    /// <summary>
    /// Handles the Click event of the Add button at the Load Balancers settings tab.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="eventArgs">A <see cref="EventArgs"/> that contains the event data.</param>
    private void OnAddLoadBalancer(object sender, EventArgs eventArgs)
    {
      // Load balancing requires the file root path not to be on a local drive.
      try
      {
        using (new WaitCursor())
        {
          string path = DataVaultSettings.FileRootPath;
          // Load balancing needs a root path other servers can reach, so local drives are rejected
          // before the add dialog opens.
          if (IsLocalPath(path))
          {
            string text = string.Format(CultureInfo.CurrentCulture, Resources.ErrorNoLocalDriveForLoadBalancingFormat, path);
            ErrorMessageBox.Show(this, text);
            return;
          }

          using (AddLoadBalancerForm form = new AddLoadBalancerForm(m_DataVault, m_FileServers, m_LoadBalancers))
          {
            if (form.ShowDialog(this) == DialogResult.OK)
            {
              Cursor.Current = Cursors.WaitCursor;
              // A copy of the dialog's result replaces the list, and that copy is edited in place
              // by RemoveLoadBalancer.
              m_FileServers = form.FileServers.ToList();
              UpdateLoadBalancerList();
            }
          }
        }
      }
      catch (DataException e)
      {
        ErrorMessageBox.Show(this, e);
      }
    }

    /// <summary>
    /// Handles the Click event of the Remove button at the Load Balancers settings tab.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="eventArgs">A <see cref="EventArgs"/> that contains the event data.</param>
    private void OnRemoveLoadBalancer(object sender, EventArgs eventArgs)
    {
      if (m_ListViewLoadBalancingServers.SelectedIndices.Count <= 0)
        return;

      try
      {
        using (new WaitCursor())
        {
          int selectedIndex = m_ListViewLoadBalancingServers.SelectedIndices[0];
          string selectedHost = m_ListViewLoadBalancingServers.Items[selectedIndex].Text;
          RemoveLoadBalancer(selectedHost);
          UpdateLoadBalancerList();

          // Preserve element at index or (in case there are less elements in the list) the next lower index
          if (selectedIndex >= m_ListViewLoadBalancingServers.Items.Count)
          {
            selectedIndex = m_ListViewLoadBalancingServers.Items.Count - 1;
          }
          if (0 <= selectedIndex && selectedIndex < m_ListViewLoadBalancingServers.Items.Count)
          {
            m_ListViewLoadBalancingServers.Items[selectedIndex].Focused = true;
            m_ListViewLoadBalancingServers.Items[selectedIndex].Selected = true;
          }
        }
      }
      catch (DataException e)
      {
        ErrorMessageBox.Show(this, e);
      }
    }

    /// <summary>
    /// Updates the list of load balancing servers.
    /// </summary>
    private void UpdateLoadBalancerList()
    {
      using (new ItemCacheScope(new ItemCache(), true))
      {
        IDataSourceHostList hosts = ItemCache.RootItem.DataSourceHosts;
        IDataSourceHost currentHost = m_DataVault.Host;

        // Fill the list with all load balancing servers and master server
        m_ListViewLoadBalancingServers.Items.Clear();
        // m_LoadBalancers is rebuilt on every refresh. Its first element is always the current
        // host, and duplicates of the master in m_FileServers are skipped.
        m_LoadBalancers = new List<string>(m_FileServers.Count);
        m_LoadBalancers.Add(currentHost.Name);  // normalized name
        var item = CreateAndAddListViewItem(currentHost.Name, true, true);
        item.Focused = true;
        item.Selected = true;

        foreach (FileServerConfiguration fileServer in m_FileServers)
        {
          string address = fileServer.Address;
          try
          {
            string host = Addressing.ExtractHost(address);
            if (!host.Equals(currentHost.Name, StringComparison.OrdinalIgnoreCase))
            {
              m_LoadBalancers.Add(host);  // normalized name
            }
          }
          catch(UriFormatException uriEx)
          {
            string text = string.Format(CultureInfo.CurrentCulture, Resources.ErrorInvalidFileServerAddressFormat, address, uriEx.GetAllMessages());
            sm_Log.Error(text, uriEx);
            ErrorMessageBox.Show(this, text);
          }
        }

        // The online check runs only when there are servers besides the master host. ids holds
        // only hosts known to the cache, so the status lookup below maps each host through its
        // index in ids.
        if (m_LoadBalancers.Count > 1)
        {
          // Test which servers are already on-line (Host ids are known, but we cannot connect to them)
          List<Guid> ids = m_LoadBalancers.Where(lb => lb != currentHost.Name && hosts.ContainsKey(lb)).Select(lb => hosts[lb].Id).ToList();
          IDataDiscoveryClient discoveryClient = new DataDiscoveryClient(false);         // blocking call - don't discover instrument - controller will be used here to avoid timeout
          IList<bool> status = discoveryClient.AreServersOnline(ids);

          // Add all load balancing servers except the current host (first element in the list) in alphabetical order
          m_LoadBalancers.Sort(1, m_LoadBalancers.Count - 1, StringComparer.OrdinalIgnoreCase);
          for (int index = 1; index < m_LoadBalancers.Count; index++)
          {
            bool onLine = false;
            string serverName = m_LoadBalancers[index];

            IDataSourceHost host;
            if (hosts.TryGetValue(serverName, out host))
            {
              int indexId = ids.IndexOf(host.Id);
              // Hosts without an id, or beyond the returned status list, are shown offline.
              onLine = 0 <= indexId && indexId < status.Count && status[indexId];
            }
            CreateAndAddListViewItem(serverName, false, onLine);
          }
        }
      }
    }

    /// <summary>
    /// Creates and add a new row in the <see cref="ListView"/>.
    /// </summary>
    /// <param name="fileServer">The server name or IP address.</param>
    /// <param name="isMaster"><c>true</c> if the server is the master, otherwise <c>false</c>.</param>
    /// <param name="isOnLine"><c>true</c> if the server is on-line, otherwise <c>false</c>.</param>
    private ListViewItem CreateAndAddListViewItem(string fileServer, bool isMaster, bool isOnLine)
    {
      ListViewItem item = new ListViewItem(fileServer);
      item.SubItems.Add(isMaster ? Resources.ListTextMaster : Resources.ListTextLoadBalancer);
      item.SubItems.Add(isOnLine ? Resources.ListTextOnline : Resources.ListTextOffline);
      m_ListViewLoadBalancingServers.Items.Add(item);
      return item;
    }
    /// <summary>
    /// Checks if path points to a local path.
    /// </summary>
    /// <param name="path">The file path to test.</param>
    /// <returns>True, if yes, false otherwise.</returns>
    private static bool IsLocalPath(string path)
    {
      bool isLocal;
      // Check if path is UNC path
      if (path.Length >= 2 && path[0] == Path.DirectorySeparatorChar && path[1] == Path.DirectorySeparatorChar)
      {
        isLocal = false;
      }
      else
      {
        DriveInfo drive = new DriveInfo(Path.GetPathRoot(path));
        isLocal = (drive.DriveType == DriveType.Fixed
          || drive.DriveType == DriveType.CDRom
          || drive.DriveType == DriveType.Ram
          || drive.DriveType == DriveType.Removable);
      }
      return isLocal;
    }
    /// <summary>
    /// Removes current host from load balancers.
    /// </summary>
    /// <param name="selectedHost">The given current host.</param>
    private void RemoveLoadBalancer(string selectedHost)
    {
      // The master host must stay. The Remove button is already disabled for it in
      // OnSelectedIndexChanged.
      if (selectedHost.Equals(m_DataVault.Host.Name, StringComparison.OrdinalIgnoreCase))
      {
        ErrorMessageBox.Show(this, Resources.ErrorMasterServerCannotBeRemoved);
        return;
      }

      // The loop runs backwards so RemoveAt does not shift entries still to be visited. Every
      // entry for the host is removed, as well as any address that cannot be parsed.
      for (int index = m_FileServers.Count - 1; index >= 0; index--)
      {
        try
        {
          if (selectedHost.Equals(Addressing.ExtractHost(m_FileServers[index].Address), StringComparison.OrdinalIgnoreCase))
          {
            m_FileServers.RemoveAt(index);
          }
        }
        catch (UriFormatException e)
        {
          sm_Log.Warn("Removing invalid load balancer address: " + m_FileServers[index].Address, e);
          m_FileServers.RemoveAt(index);
        }
      }
    }

    /// <summary>
    /// Indicates whether the the  organizational unit is changed with respect to old organizational unit
    /// </summary>
    /// <param name="orgUnit">The specified organizational unit.</param>
    /// <returns>True, if yes, false otherwise.</returns>
    private bool IsOrgUnitChanged(out string orgUnit)
    {
      // Check for unavailable option
      if (m_DataVaultOrgUnitIsUnavailable && m_ComboBoxOrganizationalUnit.SelectedIndex == m_ComboBoxOrganizationalUnit.Items.Count - 1)
      {
        orgUnit = null;
        return false;
      }

      // Index 0 is the default-unit entry and maps to an empty string. An index of -1 (no
      // selection) also maps to empty.
      orgUnit = m_ComboBoxOrganizationalUnit.SelectedIndex <= 0 ? string.Empty : m_ComboBoxOrganizationalUnit.SelectedItem.ToString();
      // This is an ordinal, case-insensitive comparison, so the same name with different casing
      // does not count as a change. A null stored org unit is treated as empty.
      return !string.Equals(orgUnit, m_DataVault.OrgUnit ?? string.Empty, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Inits the organizational unit.
    /// </summary>
    private void InitOrganizationalUnit()
    {
      // Enable org unit group box if org units are enabled, and fill the combo with org units.
      bool orgUnitsAreEnabled = Mivotor.Torrerix.Common.UserManagement.Logon.LogonData.AreOrgUnitsEnabled;
      m_LabelOrganizationalUnit.Enabled = orgUnitsAreEnabled;
      m_ComboBoxOrganizationalUnit.Enabled = orgUnitsAreEnabled;

      // The combo is filled only once, so a second Shown event keeps the user's selection.
      if (orgUnitsAreEnabled && m_ComboBoxOrganizationalUnit.Items.Count == 0)
      {
        OrgUnit defaultOrgUnit = Mivotor.Torrerix.Common.UserManagement.Logon.LogonData.ComputerDefaultOrgUnit;
        string defaultText;
        if (defaultOrgUnit != null && !string.IsNullOrEmpty(defaultOrgUnit.Name))
        {
          defaultText = string.Format(CultureInfo.CurrentCulture, Resources.ListTextDefaultUnitFormat, defaultOrgUnit.Name);
        }
        else
        {
          defaultText = Resources.ListTextDefaultUnit;
        }
        m_ComboBoxOrganizationalUnit.Items.Add(defaultText);
        m_ComboBoxOrganizationalUnit.SelectedIndex = 0;

        string selectedItem = string.IsNullOrEmpty(m_DataVault.OrgUnit) ? defaultText : null;

        // Assign org units items
        m_DataVaultOrgUnitIsUnavailable = false;
        // The computer's default org unit is left out here because it is already listed first as
        // the default entry. The remaining units are sorted by name.
        var orgUnitsNames = Mivotor.Torrerix.Common.UserManagement.Logon.LogonData.OrgUnits.Where(ou => defaultOrgUnit == null || ou.Id != defaultOrgUnit.Id).OrderBy(ou => ou.Name).Select(ou => ou.Name).ToList();
        foreach (var orgUnitName in orgUnitsNames)
        {
          m_ComboBoxOrganizationalUnit.Items.Add(orgUnitName);
          // The first case-insensitive name match wins. selectedItem stays non-null once a match
          // is found, so later matches are ignored.
          if (string.IsNullOrEmpty(selectedItem) && orgUnitName.Equals(m_DataVault.OrgUnit, StringComparison.OrdinalIgnoreCase))
          {
            selectedItem = orgUnitName;
            m_ComboBoxOrganizationalUnit.SelectedIndex = m_ComboBoxOrganizationalUnit.Items.Count - 1;
          }
        }
        // The stored org unit is not among the listed units. A placeholder is appended and
        // selected so that saving keeps the stored value.
        if (string.IsNullOrEmpty(selectedItem))
        {
          // Insert missing org unit - item
          selectedItem = string.Format(CultureInfo.CurrentCulture, Resources.ListTextUnavailableOrgUnitFormat, m_DataVault.OrgUnit);
          m_ComboBoxOrganizationalUnit.Items.Add(selectedItem);
          m_ComboBoxOrganizationalUnit.SelectedIndex = m_ComboBoxOrganizationalUnit.Items.Count - 1;
          m_DataVaultOrgUnitIsUnavailable = true;
        }
      }
    }

    /// <summary>
    /// Checks that the instrument controller is stopped if load balancers are added or removed
    /// (because it is the load balancing filer then).
    /// </summary>
    private void CheckInstrumentControllerStop()
    {
      var cc7DVParam = (Chromeleon7DataVaultConnectionParameters)m_DataVault.ConnectionParameters;
      int fileServerCount = cc7DVParam.FileServers.Count;
      int newFileServerCount = m_FileServers.Count;
      // Only a crossing of the two-server threshold matters. Going from 1 to 2 or from 2 to 1 is a
      // transition, while going from 2 to 3 or from 0 to 1 is not.
      bool aLoadBalancerIsAddedOrRemoved = (fileServerCount < 2) != (newFileServerCount < 2);
      if (aLoadBalancerIsAddedOrRemoved)
      {
        using (var service = Utilities.InitialisedInstrumentControllerService())
        {
          if (service.IsInstrumentRunning)
          {
            // Enabling load balancing while the instrument controller runs aborts the save. The
            // DataException is caught in OnFormClosing, which shows it and keeps the dialog open.
            if (newFileServerCount >= 2)
            {
              throw new DataException(Resources.ErrorNoLoadBalancingEnablingIfInstrumentControllerIsActive);
            }
            // If no more load balancer available, the controller must stop!
            // Actually if the service is really running then the user has already been asked in 'check load balancing'.
          }
          else  // To make service stop in case of ChromeleonServer - crash and to avoid any pending status!
          {
            // The service must leave any pending state before IsServiceRunning is trusted and Stop
            // is called.
            Utilities.WaitUntilStatusIsNotPending(service);

            if (service.IsServiceRunning)
            {
              // Stop waits at most 60 seconds for the service to stop.
              TimeSpan timeout = TimeSpan.FromSeconds(60.0);
              service.Stop(timeout);
            }
          }
        }
      }
    }

    /// <summary>
    /// Disposes the object and frees all resources.
    /// </summary>
    /// <param name="disposing">Indicates whther the object is created by the user (TRUE) or not.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Initializes the designer's variables.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureDataVaultForm));
      this.m_LabelLoadBalancingServers = new System.Windows.Forms.Label();
      this.m_ListViewLoadBalancingServers = new System.Windows.Forms.ListView();
      this.m_ColumnHeaderServer = new System.Windows.Forms.ColumnHeader();
      this.m_ColumnHeaderType = new System.Windows.Forms.ColumnHeader();
      this.m_ColumnHeaderStatus = new System.Windows.Forms.ColumnHeader();
      this.m_ButtonAddLoadBalancer = new System.Windows.Forms.Button();
      this.m_ButtonRemove = new System.Windows.Forms.Button();
      this.m_ButtonCancel = new System.Windows.Forms.Button();
      this.m_LabelOrganizationalUnit = new System.Windows.Forms.Label();
      this.m_ComboBoxOrganizationalUnit = new System.Windows.Forms.ComboBox();
      this.m_ButtonOk = new System.Windows.Forms.Button();
      this.m_CheckBoxEnableCloudSynchronization = new System.Windows.Forms.CheckBox();
      this.m_InfoProvider = new System.Windows.Forms.ErrorProvider(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.m_InfoProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // m_LabelLoadBalancingServers
      // 
      resources.ApplyResources(this.m_LabelLoadBalancingServers, "m_LabelLoadBalancingServers");
      this.m_LabelLoadBalancingServers.Name = "m_LabelLoadBalancingServers";
      // 
      // m_ListViewLoadBalancingServers
      // 
      resources.ApplyResources(this.m_ListViewLoadBalancingServers, "m_ListViewLoadBalancingServers");
      this.m_ListViewLoadBalancingServers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_ColumnHeaderServer,
            this.m_ColumnHeaderType,
            this.m_ColumnHeaderStatus});
      this.m_ListViewLoadBalancingServers.HideSelection = false;
      this.m_ListViewLoadBalancingServers.MultiSelect = false;
      this.m_ListViewLoadBalancingServers.Name = "m_ListViewLoadBalancingServers";
      this.m_ListViewLoadBalancingServers.UseCompatibleStateImageBehavior = false;
      this.m_ListViewLoadBalancingServers.View = System.Windows.Forms.View.Details;
      this.m_ListViewLoadBalancingServers.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
      // 
      // m_ColumnHeaderServer
      // 
      resources.ApplyResources(this.m_ColumnHeaderServer, "m_ColumnHeaderServer");
      // 
      // m_ColumnHeaderType
      // 
      resources.ApplyResources(this.m_ColumnHeaderType, "m_ColumnHeaderType");
      // 
      // m_ColumnHeaderStatus
      // 
      resources.ApplyResources(this.m_ColumnHeaderStatus, "m_ColumnHeaderStatus");
      // 
      // m_ButtonAddLoadBalancer
      // 
      resources.ApplyResources(this.m_ButtonAddLoadBalancer, "m_ButtonAddLoadBalancer");
      this.m_ButtonAddLoadBalancer.Name = "m_ButtonAddLoadBalancer";
      this.m_ButtonAddLoadBalancer.UseVisualStyleBackColor = true;
      this.m_ButtonAddLoadBalancer.Click += new System.EventHandler(this.OnAddLoadBalancer);
      // 
      // m_ButtonRemove
      // 
      resources.ApplyResources(this.m_ButtonRemove, "m_ButtonRemove");
      this.m_ButtonRemove.Name = "m_ButtonRemove";
      this.m_ButtonRemove.UseVisualStyleBackColor = true;
      this.m_ButtonRemove.Click += new System.EventHandler(this.OnRemoveLoadBalancer);
      // 
      // m_ButtonCancel
      // 
      resources.ApplyResources(this.m_ButtonCancel, "m_ButtonCancel");
      this.m_ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_ButtonCancel.Name = "m_ButtonCancel";
      this.m_ButtonCancel.UseVisualStyleBackColor = true;
      // 
      // m_LabelOrganizationalUnit
      // 
      resources.ApplyResources(this.m_LabelOrganizationalUnit, "m_LabelOrganizationalUnit");
      this.m_LabelOrganizationalUnit.Name = "m_LabelOrganizationalUnit";
      // 
      // m_ComboBoxOrganizationalUnit
      // 
      resources.ApplyResources(this.m_ComboBoxOrganizationalUnit, "m_ComboBoxOrganizationalUnit");
      this.m_ComboBoxOrganizationalUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_ComboBoxOrganizationalUnit.FormattingEnabled = true;
      this.m_ComboBoxOrganizationalUnit.Name = "m_ComboBoxOrganizationalUnit";
      // 
      // m_ButtonOk
      // 
      resources.ApplyResources(this.m_ButtonOk, "m_ButtonOk");
      this.m_ButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.m_ButtonOk.Name = "m_ButtonOk";
      this.m_ButtonOk.UseVisualStyleBackColor = true;
      // 
      // m_CheckBoxEnableCloudSynchronization
      // 
      resources.ApplyResources(this.m_CheckBoxEnableCloudSynchronization, "m_CheckBoxEnableCloudSynchronization");
      this.m_CheckBoxEnableCloudSynchronization.Name = "m_CheckBoxEnableCloudSynchronization";
      this.m_CheckBoxEnableCloudSynchronization.UseVisualStyleBackColor = true;
      this.m_CheckBoxEnableCloudSynchronization.CheckedChanged += new System.EventHandler(this.OnCloudSynchronizationChanged);
      // 
      // m_InfoProvider
      // 
      this.m_InfoProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
      this.m_InfoProvider.ContainerControl = this;
      // 
      // ConfigureDataVaultForm
      // 
      this.AcceptButton = this.m_ButtonOk;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.m_ButtonCancel;
      this.Controls.Add(this.m_CheckBoxEnableCloudSynchronization);
      this.Controls.Add(this.m_ButtonOk);
      this.Controls.Add(this.m_ComboBoxOrganizationalUnit);
      this.Controls.Add(this.m_LabelOrganizationalUnit);
      this.Controls.Add(this.m_ButtonCancel);
      this.Controls.Add(this.m_ButtonRemove);
      this.Controls.Add(this.m_ButtonAddLoadBalancer);
      this.Controls.Add(this.m_ListViewLoadBalancingServers);
      this.Controls.Add(this.m_LabelLoadBalancingServers);
      this.HelpButton = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ConfigureDataVaultForm";
      this.ShowInTaskbar = false;
      this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnHelpClicked);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
      ((System.ComponentModel.ISupportInitialize)(this.m_InfoProvider)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label m_LabelLoadBalancingServers;
    private System.Windows.Forms.ListView m_ListViewLoadBalancingServers;
    private System.Windows.Forms.ColumnHeader m_ColumnHeaderServer;
    private System.Windows.Forms.ColumnHeader m_ColumnHeaderType;
    private System.Windows.Forms.ColumnHeader m_ColumnHeaderStatus;
    private System.Windows.Forms.Button m_ButtonAddLoadBalancer;
    private System.Windows.Forms.Button m_ButtonRemove;
    private System.Windows.Forms.Button m_ButtonCancel;
    private System.Windows.Forms.Label m_LabelOrganizationalUnit;
    private System.Windows.Forms.ComboBox m_ComboBoxOrganizationalUnit;
    private System.Windows.Forms.Button m_ButtonOk;
    private System.Windows.Forms.CheckBox m_CheckBoxEnableCloudSynchronization;
    private System.Windows.Forms.ErrorProvider m_InfoProvider;

    #endregion  // End of Component Designer generated code
  }
}
