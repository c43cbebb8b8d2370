/*
 * Runs a five-page wizard dialog that either creates or mounts a data vault: a local standard
 * vault, a SQL Server network vault or an Oracle network vault. The constructor fixes
 * create-or-mount mode. The kind page sets VaultKind and rewires each page's NextPage and
 * PreviousPage, so the Syncfusion WizardControl follows the branch for that kind. Each page's
 * ValidatePage handler checks the input and test-connects, leaving the tested string in
 * m_ValidatedConnectionString and Schema for the last step. Finish then creates or mounts through
 * IDataVaultManagementClient; on success DialogResult becomes OK and RefreshDataVaultList is true
 * for the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Common.UserManagement.Core;
using Mivotor.Torrerix.Common.UserManagement.Data;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Common;
using Mivotor.Torrerix.Data.Configuration;
using Mivotor.Torrerix.Data.DataVaultManagementClient;
using Mivotor.Torrerix.Data.Oracle;
using Mivotor.Torrerix.Data.SqlServer;
using Mivotor.Torrerix.Help;
using Mivotor.Torrerix.DataVaultSetup.Properties;
using Syncfusion.Windows.Forms.Tools;
using Brimerel.Torrerix.Common.LicenseManagement;
using log4net;
using Mivotor.Torrerix.UserManager.UserInterface.PrivilegedAction;

namespace Mivotor.Torrerix.DataVaultSetup
{
  /// <summary>
  /// All wizard state lives in this form's fields and controls, so one instance serves a single run
  /// of the wizard.
  /// </summary>
  internal class DataVaultSetupWizard : Syncfusion.Windows.Forms.Office2007Form
  {
    /// <summary>
    /// Validation and finish handlers write caught exceptions here before showing their text to the
    /// user.
    /// </summary>
    private static readonly ILog sm_Log = LogManager.GetLogger(
        LogNames.ShortName(typeof(DataVaultSetupWizard)));

    /// <summary>
    /// Chosen once by the caller; every CreateDataVault and MountDataVault check in the class reads
    /// the value stored from it.
    /// </summary>
    public enum WizardMode
    {
      CreateDataVault,
      MountDataVault
    }

    /// <summary>
    /// Set only in the constructor, so page handlers can branch on it whenever a page loads.
    /// </summary>
    private readonly WizardMode m_WizardMode;
    /// <summary>
    /// Used on each options page load to fill m_LicenseSummary and m_LicenseRetrievalError through
    /// ref parameters.
    /// </summary>
    private readonly LicenseRetriever m_LicenseRetriever;
    /// <summary>
    /// Every database listing, creation and mount call goes through this one client.
    /// </summary>
    private readonly IDataVaultManagementClient m_Client;

    /// <summary>
    /// The mode is stored before the null checks; a null retriever or host throws
    /// ArgumentNullException before any control is built.
    /// </summary>
    public DataVaultSetupWizard(WizardMode wizardMode,
        LicenseRetriever licenseRetriever, IDataSourceHost dataSourceHost)
    {
      m_WizardMode = wizardMode;

      if (licenseRetriever == null)
        throw new ArgumentNullException("licenseRetriever");
      if (dataSourceHost == null)
        throw new ArgumentNullException("dataSourceHost");

      m_LicenseRetriever = licenseRetriever;
      DataSourceHost = dataSourceHost;
      // The client is looked up once here and reused for every list, create and mount call.
      m_Client = ServiceLocator.GetService<IDataVaultManagementClient>();

      // VaultKind starts as Network although the designer checks the Standard radio button;
      // OnDataVaultKindValidatePage overwrites it when the first page is left.
      VaultKind = DataVaultKind.Network;
      Schema = string.Empty;

      Icon = Resources.DataVaultSetupIcon;

      // Must run before the control accesses below, which would otherwise find the control fields
      // still null.
      InitializeComponent();

      // When the user management server lacks the privileged-actions feature, only the checkbox
      // text is replaced; the checkbox itself stays.
      if (!LogonData.IsFeatureSupportedByUserManagementServer("Privileged Actions"))
        m_CheckBoxEnablePrivilegedActions.Text = Resources.CommentRequired;

      // The controller wraps the SQL Server connection-string box: UpdateSqlServerConnectionString
      // writes through it and ValidateConnectionString reads through it.
      m_SqlConnectionStringTextBoxController = new ConnectionStringTextBoxController(m_TextBoxConnectionString);
    }

    /// <summary>
    /// A host that is not local disables the standard vault choice in InitialiseDataVaultKindPage.
    /// </summary>
    public IDataSourceHost DataSourceHost { get; private set; }

    // true, if the wizard is used to create a Data Vault, false if to mount a Data Vault
    bool CreateDataVault { get { return m_WizardMode == WizardMode.CreateDataVault; } }

    // true, if the wizard is used to mount a Data Vault, false if to create a Data Vault
    public bool MountDataVault { get { return m_WizardMode == WizardMode.MountDataVault; } }

    /// <summary>
    /// Changed only by OnDataVaultKindValidatePage; it decides which pages, providers and parameter
    /// types the later steps use.
    /// </summary>
    DataVaultKind VaultKind { get; set; }

    /// <summary>
    /// Stays empty for SQL Server; for Oracle it is read from the schema box, which is visible only
    /// when mounting, and it is cleared on Oracle Back and on a successful SQL connection page.
    /// </summary>
    string Schema { get; set; } // schema name for the Oracle setup

    /// <summary>
    /// These flags combine mode and kind; CreateNetworkDataVault means SQL Server only, since
    /// Oracle has its own flag.
    /// </summary>
    bool CreateStandardDataVault { get { return CreateDataVault && VaultKind == DataVaultKind.Standard; } }
    bool CreateNetworkDataVault { get { return CreateDataVault && VaultKind == DataVaultKind.Network; } }
    bool CreateOracleDataVault { get { return CreateDataVault && VaultKind == DataVaultKind.OracleNetwork; } }

    /// <summary>
    /// Set to true just before each create or mount call, even if that call then throws, so the
    /// caller can tell that its vault list may have changed.
    /// </summary>
    public bool RefreshDataVaultList { get { return m_RefreshDataVaultList; } }
    bool m_RefreshDataVaultList;

    // Help Manager
    // ==============================================================================================

    private void OnHelpClicked(object sender, CancelEventArgs eventArgs)
    {
      // Setting Cancel stops the form's default help-cursor mode from starting after the topic has
      // been shown.
      CallHelp();
      eventArgs.Cancel = true;
    }

    private void OnHelpRequested(object sender, HelpEventArgs eventArgs)
    {
      CallHelp();
    }

    /// <summary>
    /// Maps the selected page and the mode to a help topic; a page that matches none keeps
    /// HelpTopicId.None. The HelpManager is created on first use and reused afterwards.
    /// </summary>
    private void CallHelp()
    {
      HelpTopicId topicId = HelpTopicId.None;

      WizardPage page = m_WizardControl.SelectedPage;
      if (m_HelpManager == null)
        m_HelpManager = new HelpManager();

      if (page == m_WizardPageDataVaultKind)
      {
        if (MountDataVault)
          topicId = HelpTopicId.DataVaultMountWizardPageVaultKind;
        else
          topicId = HelpTopicId.DataVaultCreateWizardPageVaultKind;
      }
      else if (page == m_WizardPageDatabaseServer)
      {
        if (MountDataVault)
          topicId = HelpTopicId.DataVaultMountWizardPageDatabaseServer;
        else
          topicId = HelpTopicId.DataVaultCreateWizardPageDatabaseServer;
      }
      else if (page == m_WizardPageDatabaseConnection)
      {
        if (MountDataVault)
          topicId = HelpTopicId.DataVaultMountWizardPageDatabaseConnection;
        else
          topicId = HelpTopicId.DataVaultCreateWizardPageDatabaseConnection;
      }
      else if (page == m_WizardPageOracle)
      {
        if (MountDataVault)
          topicId = HelpTopicId.DataVaultMountWizardPageOracleConnection;
        else
          topicId = HelpTopicId.DataVaultCreateWizardPageOracleConnection;
      }
      else if (page == m_WizardPageDataVaultOptions)
      {
        // On the options page only standard creation has its own topic; SQL Server and Oracle
        // creation both use the network-options topic.
        if (CreateDataVault)
        {
          if (CreateStandardDataVault)
            topicId = HelpTopicId.DataVaultCreateWizardPageStandardOptions;
          else
            topicId = HelpTopicId.DataVaultCreateWizardPageNetworkOptions;
        }
        else
          topicId = HelpTopicId.DataVaultMountWizardPageOptions;
      }

      m_HelpManager.DisplayTopicId(this, topicId);
    }

    private HelpManager m_HelpManager;
    /// <summary>
    /// A server-level SQL string with an empty catalog, built when the server page validates.
    /// Database listing and the per-database string both start from it.
    /// </summary>
    private string m_NetWorkSqlServerConnectionString;
    /// <summary>
    /// The string that last passed a test connection. ValidateConnectionString or
    /// OnValidateOraclePage sets it, and the create and mount parameters use it.
    /// </summary>
    private string m_ValidatedConnectionString;

    // Wizard overall events
    // ==============================================================================================

    private void OnWizardLoad(object sender, EventArgs eventArgs)
    {
      // The designer gives the banner a single border, which is removed at load.
      m_PictureBanner.BorderStyle = BorderStyle.None;
      // The start page is forced here because the designer leaves the options page selected.
      m_WizardControl.SelectedWizardPage = m_WizardPageDataVaultKind;

      InitialiseDataVaultKindPage();

      if (CreateDataVault)
        Text = Resources.TitleCreateDataVault;
      else
        Text = Resources.TitleMountDataVault;

      AdjustButtonOrderStandardPage();
    }

    /// <summary>
    /// Every PreviousPage set in this class points at a page that IsFinishPage rejects, so Back
    /// always restores the standard button layout.
    /// </summary>
    private void OnWizardBack(object sender, EventArgs eventArgs)
    {
      AdjustButtonOrderStandardPage();
    }

    /// <summary>
    /// SelectedPage is read as the page just reached; on a finish page, Finish takes the grid
    /// column that Next holds elsewhere.
    /// </summary>
    private void OnWizardNext(object sender, EventArgs eventArgs)
    {
      if (IsFinishPage(m_WizardControl.SelectedPage))
        AdjustButtonOrderFinishPage();
      else
        AdjustButtonOrderStandardPage();
      InitialiseSelectedPageAfterNext();
    }

    /// <summary>
    /// Does the slower setup for the page just reached: the database list on the connection page,
    /// the missing-license message on the options page, and the first focus on each.
    /// </summary>
    private void InitialiseSelectedPageAfterNext()  // after going to the next page
    {
      WizardPage currentPage = m_WizardControl.SelectedPage;

      if (currentPage == m_WizardPageDatabaseConnection)
      {
        // Refresh repaints the form so the new page is drawn before the database query blocks the
        // UI thread.
        Refresh();
        InitialiseDatabaseConnectionPage();
        m_ComboBoxDatabase.Focus();
      }
      else if (currentPage == m_WizardPageDataVaultOptions)
      {
        // If m_LicenseSummary is null here, the license message is shown but the page stays open.
        if (m_LicenseSummary == null)
          HandleLicenseFeaturesNotAvailable();

        m_TextBoxDataVaultName.Focus();
      }
      else if (currentPage == m_WizardPageOracle)
      {
        m_TextBoxOracleDataSource.Focus();
      }
    }

    // Page for Data Vault Kind
    // ==============================================================================================

    void InitialiseDataVaultKindPage()
    {
      // Sets texts and the first NextPage for the mode: creating goes straight to options (the
      // standard path), mounting goes to the database list. The incompatible-schema option is
      // shown only when creating, since only the create parameters carry
      // UseNewestIncompatibleSchema.
      if (CreateDataVault)
      {
        m_WizardPageDataVaultKind.Text = Resources.TitleCreateDataVault;
        m_WizardPageDataVaultKind.NextPage = m_WizardPageDataVaultOptions;
        m_LabelStandardDataVault.Text = Resources.LabelCreateStandardVault;
        m_LabelNetworkDataVault.Text = Resources.LabelCreateSqlServerNetworkVault;
        m_LabelOracleDataVault.Text = Resources.LabelCreateOracleVault;
        m_CheckboxInCompatibleDataVaultType.Visible = true;
        m_LabelInCompatibleDataVaultType.Visible = true;
      }
      else
      {
        m_WizardPageDataVaultKind.Text = Resources.TitleMountDataVault;
        m_WizardPageDataVaultKind.Description = Resources.PageDescriptionMountDataVaultKind;
        m_WizardPageDataVaultKind.NextPage = m_WizardPageDatabaseConnection;
        m_RadioButtonStandardDataVault.Text = Resources.RadioButtonTextMountStandardVault;
        m_RadioButtonNetworkDataVault.Text = Resources.RadioButtonTextMountSqlServerVault;
        m_RadioButtonOracleDataVault.Text = Resources.RadioButtonTextMountOracleVault;
        m_LabelStandardDataVault.Text = Resources.LabelMountStandardVault;
        m_LabelNetworkDataVault.Text = Resources.LabelMountSqlServerNetworkVault;
        m_LabelOracleDataVault.Text = Resources.LabelMountOracleVault;
        m_CheckboxInCompatibleDataVaultType.Visible = false;
        m_LabelInCompatibleDataVaultType.Visible = false;
      }

      // The Oracle choice and its label are enabled only when the Oracle data provider is
      // installed on this machine.
      bool dataProviderInstalled = OracleMaintenance.DataProviderIsInstalled();

      m_RadioButtonOracleDataVault.Enabled = dataProviderInstalled;
      m_LabelOracleDataVault.Enabled = dataProviderInstalled;

      // buttons for standard Data Vault should be disabled if no local Database Instance present
      if (!DataSourceHost.IsLocalHost)
      {
        m_RadioButtonStandardDataVault.Enabled = false;
        m_RadioButtonNetworkDataVault.Select();
      }
    }

    /// <summary>
    /// Only the form title is reset, so coming back to this page from a kind-specific page restores
    /// the general title.
    /// </summary>
    private void OnDataVaultKindPageLoad(object sender, EventArgs eventArgs)
    {
      Text = CreateDataVault ? Resources.TitleCreateDataVault : Resources.TitleMountDataVault;
    }

    /// <summary>
    /// A standard vault skips the server page: it goes to options when creating and to the local
    /// database list when mounting.
    /// </summary>
    private void OnStandardDataVaultSelected(object sender, EventArgs eventArgs)
    {
      if (CreateDataVault)
        m_WizardPageDataVaultKind.NextPage = m_WizardPageDataVaultOptions;
      else
        m_WizardPageDataVaultKind.NextPage = m_WizardPageDatabaseConnection;
    }

    /// <summary>
    /// SQL Server create and mount both go through the server page first.
    /// </summary>
    private void OnNetworkDataVaultSelected(object sender, EventArgs eventArgs)
    {
      m_WizardPageDataVaultKind.NextPage = m_WizardPageDatabaseServer;
    }

    /// <summary>
    /// Oracle uses its own connection page in both modes.
    /// </summary>
    private void OnOracleDataVaultSelected(object sender, EventArgs eventArgs)
    {
      m_WizardPageDataVaultKind.NextPage = m_WizardPageOracle;
    }

    /// <summary>
    /// Turns the checked radio button into VaultKind; if none is checked, Cancel keeps the wizard
    /// on this page.
    /// </summary>
    private void OnDataVaultKindValidatePage(object sender, CancelEventArgs eventArgs)
    {
      if (m_RadioButtonStandardDataVault.Checked)
        VaultKind = DataVaultKind.Standard;
      else if (m_RadioButtonNetworkDataVault.Checked)
        VaultKind = DataVaultKind.Network;
      else if (m_RadioButtonOracleDataVault.Checked)
        VaultKind = DataVaultKind.OracleNetwork;
      else
        eventArgs.Cancel = true;
    }

    // Page for Database Server
    // ==============================================================================================

    private void OnDatabaseServerPageLoad(object sender, EventArgs eventArgs)
    {
      InitialiseDatabaseServerPage();
    }

    private void InitialiseDatabaseServerPage()
    {
      m_WizardPageDatabaseServer.PreviousPage = m_WizardPageDataVaultKind;

      if (CreateDataVault)
        Text = Resources.TitleCreateNetworkDataVault;
      else
        Text = Resources.TitleMountNetworkDataVault;

      // A default server is filled in only when the box is empty, so a name typed earlier survives
      // Back and Next; its error mark is cleared at the same time.
      if (string.IsNullOrEmpty(m_ComboBoxDatabaseServer.Text))
      {
        m_ComboBoxDatabaseServer.Text = GetDefaultDatabaseServer();
        m_ErrorProvider.SetError(m_ComboBoxDatabaseServer, string.Empty);
      }
    }

    /// <summary>
    /// Uses the local SQL Server instance when the enumerator finds one; otherwise it assumes the
    /// express instance on this host, e.g. host PC1 gives PC1\SQLEXPRESS.
    /// </summary>
    private string GetDefaultDatabaseServer()
    {
      SqlServerInstance localInstance = SqlServerEnumerator.LocalInstance;
      return localInstance == null
                 ? string.Format(CultureInfo.InvariantCulture, @"{0}\SQLEXPRESS", Dns.GetHostName())
                 : localInstance.ToString();
    }

    /// <summary>
    /// Servers are enumerated on the first drop-down only; after a failure the flag stays false, so
    /// the next drop-down tries again.
    /// </summary>
    private void OnDatabaseServerComboBoxDropDown(object sender, EventArgs eventArgs)
    {
      if (!m_InitialisedDatabaseServers)
        InitialiseDatabaseServers();
    }

    /// <summary>
    /// Refills the sorted server combo box from the enumerator under a wait cursor; errors are
    /// shown, not thrown.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
        Justification = "Initialising the database servers should not lead to an unhandled exception.")]
    private void InitialiseDatabaseServers()
    {
      // The previous cursor is restored in finally, so the wait cursor never outlasts the call.
      Cursor oldCursor = Cursor.Current;

      try
      {
        Cursor.Current = Cursors.WaitCursor;

        // Cleared first so that an exception during enumeration leaves it false.
        m_InitialisedDatabaseServers = false;

        m_ComboBoxDatabaseServer.Items.Clear();

        foreach (string instanceName in SqlServerEnumerator.GetQualifiedInstanceNames())
          m_ComboBoxDatabaseServer.Items.Add(instanceName);

        m_InitialisedDatabaseServers = true;
      }
      catch (Exception exception)
      {
        ErrorMessageBox.Show(this, exception);
      }
      finally
      {
        Cursor.Current = oldCursor;
      }
    }

    /// <summary>
    /// Only sets the error mark; Cancel is never set, so focus can still leave the field.
    /// </summary>
    private void OnDatabaseServerValidating(object sender, CancelEventArgs eventArgs)
    {
      ValidateDatabaseServerName();
    }

    /// <summary>
    /// Windows authentication leaves out user name and password in
    /// CreateNetworkSqlConnectionStringBuilder, so their controls are disabled.
    /// </summary>
    private void OnUseWindowsAuthenticationClicked(object sender, EventArgs eventArgs)
    {
      m_LabelUserName.Enabled = false;
      m_TextBoxUserName.Enabled = false;
      m_LabelPassword.Enabled = false;
      m_TextBoxPassword.Enabled = false;
    }

    /// <summary>
    /// SQL Server authentication is checked in the designer, so these controls start enabled.
    /// </summary>
    private void OnUseSQLServerAuthenticationClicked(object sender, EventArgs eventArgs)
    {
      m_LabelUserName.Enabled = true;
      m_TextBoxUserName.Enabled = true;
      m_LabelPassword.Enabled = true;
      m_TextBoxPassword.Enabled = true;
    }

    /// <summary>
    /// An empty name fails at once. Otherwise a string with an empty catalog is built from the
    /// server and logon controls, stored in m_NetWorkSqlServerConnectionString and test-connected.
    /// Any error, including an unexpected exception that is also logged, is shown once and cancels
    /// the move.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
        Justification = "Validating the page should not result in an unhandled exception.")]
    private void OnDatabaseServerValidatePage(object sender, CancelEventArgs eventArgs)
    {
      Cursor oldCursor = Cursor.Current;

      string errorMessage;

      try
      {
        Cursor.Current = Cursors.WaitCursor;

        errorMessage = ValidateDatabaseServerName();
        if (!string.IsNullOrEmpty(errorMessage))
        {
          m_ComboBoxDatabaseServer.Focus();
        }
        else
        {
          // The string is stored even if the test below fails; the next attempt overwrites it.
          m_NetWorkSqlServerConnectionString = CreateNetworkSqlConnectionStringBuilder(string.Empty).ConnectionString;

          Exception result;
          if (!SqlServerMaintenance.TestConnection(m_NetWorkSqlServerConnectionString, out result))
          {
            errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.ErrorDatabaseServerConnectFailedFormat,
                result.GetAllMessages());
          }
        }
      }
      catch (Exception exception)
      {
        sm_Log.Error(exception.Message, exception);
        errorMessage = exception.GetAllMessages();
      }
      finally
      {
        Cursor.Current = oldCursor;
      }

      // The message box opens after the finally block, so the normal cursor is already back.
      if (!string.IsNullOrEmpty(errorMessage))
      {
        eventArgs.Cancel = true;
        ErrorMessageBox.Show(this, errorMessage);
      }
    }

    /// <summary>
    /// Whitespace-only names count as empty. An empty return means valid and also clears any
    /// earlier mark.
    /// </summary>
    private string ValidateDatabaseServerName()
    {
      string errorMessage = string.Empty;

      if (string.IsNullOrEmpty(m_ComboBoxDatabaseServer.Text.Trim()))
        errorMessage = Resources.ErrorEmptyDatabaseServer;

      m_ErrorProvider.SetError(m_ComboBoxDatabaseServer, errorMessage);

      return errorMessage;
    }

    // Page for Database Connection (standard and named)
    // ==============================================================================================

    private void OnDatabaseConnectionPageLoad(object sender, EventArgs eventArgs)
    {
      // When mounting, this is the last page: NextPage is null and Finish replaces Next. When
      // creating, it leads to options. PreviousPage depends on kind because standard mounting
      // skips the server page.
      string description;

      if (CreateDataVault)
      {
        m_WizardPageDatabaseConnection.NextPage = m_WizardPageDataVaultOptions;
        description = Resources.PageDescriptionCreateDataVaultDatabase;
      }
      else
      {
        m_WizardPageDatabaseConnection.NextPage = null;
        description = Resources.PageDescriptionMountDataVaultDatabase;

        if (VaultKind == DataVaultKind.Standard)
        {
          Text = Resources.TitleMountStandardDataVault;
          m_WizardPageDatabaseConnection.PreviousPage = m_WizardPageDataVaultKind;
        }
        else
        {
          m_WizardPageDatabaseConnection.PreviousPage = m_WizardPageDatabaseServer;
        }
      }

      m_WizardPageDatabaseConnection.Description = description;
      m_WizardPageDatabaseConnection.CancelOverFinish = CreateDataVault;
      m_WizardPageDatabaseConnection.FinishEnabled = MountDataVault;
      m_WizardPageDatabaseConnection.FinishVisible = MountDataVault;
      m_WizardPageDatabaseConnection.NextEnabled = CreateDataVault;
      m_WizardPageDatabaseConnection.NextVisible = CreateDataVault;

      // The editable connection string appears only for SQL Server network vaults; standard vaults
      // are mounted by database name alone.
      m_LabelConnectionString.Enabled = VaultKind == DataVaultKind.Network;
      m_LabelConnectionString.Visible = VaultKind == DataVaultKind.Network;
      m_TextBoxConnectionString.Enabled = VaultKind == DataVaultKind.Network;
      m_TextBoxConnectionString.Visible = VaultKind == DataVaultKind.Network;
    }

    /// <summary>
    /// Databases are listed once per visit; Back clears the flag so that a changed server gets a
    /// fresh list. The per-database string is rebuilt unless the user has edited it.
    /// </summary>
    private void InitialiseDatabaseConnectionPage()
    {
      if (!m_InitialisedDatabases)
      {
        if (!InitialiseSqlServerDatabases())
          return;  // something went wrong and the message has alread been displayed

        // An empty list after a successful query is also reported in a message box here;
        // InitialiseSqlServerDatabases only marked the combo box.
        if (m_InitialisedDatabases && m_ComboBoxDatabase.Items.Count == 0)
        {
          string noDatabaseMessage = CreateDataVault
                                         ? Resources.ErrorNoDatabaseToCreateDataVault
                                         : Resources.ErrorNoDatabaseForMountDataVault;

          ErrorMessageBox.Show(this, noDatabaseMessage);
        }
      }

      if (VaultKind == DataVaultKind.Network && !m_ChangedSqlServerConnectionString)
        UpdateSqlServerConnectionString();
    }

    /// <summary>
    /// Asks the client for the list that fits the step: creatable or mountable multi-user databases
    /// on the chosen server, or mountable local standard databases. The combo box is refilled and
    /// the first name selected, and an empty list is marked as an error. m_InitialisedDatabases
    /// becomes true only after a full fill; exceptions are marked on the box and shown.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
        Justification = "Initialising the databases should not lead to an unhandled exception.")]
    private bool InitialiseSqlServerDatabases()
    {
      string errorMessage = string.Empty;

      try
      {
        using (new Mivotor.Common.Controls.WaitCursor())
        {
          m_InitialisedDatabases = false;

          IList<SqlServerDatabase> databases = null;

          // Standard creation never reaches this page, so the create branch always uses the
          // server-level string.
          if (CreateDataVault)
            databases = m_Client.GetCreatableMultiUserDatabases(m_NetWorkSqlServerConnectionString);
          else if (VaultKind == DataVaultKind.Network)
            databases = m_Client.GetMountableMultiUserDatabases(m_NetWorkSqlServerConnectionString);
          else
            databases = m_Client.GetMountableStandardDatabases();

          m_ComboBoxDatabase.Items.Clear();

          foreach (SqlServerDatabase database in databases)
            m_ComboBoxDatabase.Items.Add(database.Name);

          if (m_ComboBoxDatabase.Items.Count > 0)
          {
            // The combo box is sorted, so index 0 is the first name alphabetically. Selecting it
            // raises SelectedIndexChanged, which validates and may rebuild the connection string.
            m_ComboBoxDatabase.SelectedIndex = 0;
          }
          else
          {
            errorMessage = CreateDataVault
                               ? Resources.ErrorNoDatabaseToCreateDataVault
                               : Resources.ErrorNoDatabaseForMountDataVault;
          }

          m_ErrorProvider.SetError(m_ComboBoxDatabase, errorMessage);

          m_InitialisedDatabases = true;
        }
      }
      catch (Exception exception)
      {
        m_ErrorProvider.SetError(m_ComboBoxDatabase, exception.GetAllMessages());
        ErrorMessageBox.Show(this, exception);
      }

      return true;
    }

    /// <summary>
    /// Copies the server string and sets InitialCatalog to the selected database, e.g. a server
    /// string for PC1\SQLEXPRESS plus database Lab gains Initial Catalog=Lab.
    /// </summary>
    private void UpdateSqlServerConnectionString()
    {
      SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(m_NetWorkSqlServerConnectionString)
      {
        InitialCatalog = SelectedDatabase
      };

      try
      {
        m_SqlConnectionStringTextBoxController.ConnectionString = builder.ConnectionString;

        // Cleared after the write, so a TextChanged raised by the write itself does not count as a
        // user edit.
        m_ChangedSqlServerConnectionString = false;
        m_ErrorProvider.SetError(m_TextBoxConnectionString, string.Empty);
      }
      catch (ArgumentException argumentException)
      {
        // An ArgumentException from the assignment is marked and shown, and the changed flag keeps
        // its old value.
        m_ErrorProvider.SetError(m_TextBoxConnectionString, argumentException.GetAllMessages());
        ErrorMessageBox.Show(this, argumentException);
      }
    }

    /// <summary>
    /// Returns an empty string, never null, when nothing is selected, so callers can test it with
    /// IsNullOrEmpty.
    /// </summary>
    private string SelectedDatabase
    {
      get
      {
        return m_ComboBoxDatabase.SelectedItem == null ? string.Empty : m_ComboBoxDatabase.SelectedItem.ToString();
      }
    }

    /// <summary>
    /// True only after a complete server enumeration.
    /// </summary>
    private bool m_InitialisedDatabaseServers = false;
    /// <summary>
    /// True after a complete database listing; cleared at the start of each listing and on Back
    /// from the connection page.
    /// </summary>
    private bool m_InitialisedDatabases = false;
    /// <summary>
    /// Set by every TextChanged of the SQL string box; while true, coming back to the page keeps
    /// the edited string instead of rebuilding it.
    /// </summary>
    private bool m_ChangedSqlServerConnectionString = false;
    /// <summary>
    /// Set when the Oracle string box changes; when manual editing is switched off, a true value
    /// copies that string back into the component boxes.
    /// </summary>
    private bool m_ChangedOracleConnectionString = false;

    /// <summary>
    /// Filled on each options page load; null means no summary was obtained, and
    /// m_LicenseRetrievalError then decides which message is shown.
    /// </summary>
    private LicenseSummary m_LicenseSummary;
    private Exception m_LicenseRetrievalError;

    /// <summary>
    /// Also queries again when the list is empty, so opening the box again retries after an empty
    /// or failed listing.
    /// </summary>
    private void OnDatabaseComboBoxDropDown(object sender, EventArgs eventArgs)
    {
      if (!m_InitialisedDatabases || m_ComboBoxDatabase.Items.Count == 0)
        InitialiseSqlServerDatabases();
    }

    /// <summary>
    /// Validation runs first so the mark is current. The string follows the new database only when
    /// its box is shown, and that replaces any manual edit.
    /// </summary>
    private void OnComboBoxDatabaseSelectedIndexChanged(Object sender, EventArgs eventArgs)
    {
      ValidateDatabase();
      if (m_TextBoxConnectionString.Visible)
        UpdateSqlServerConnectionString();
    }

    private void OnConnectionStringTextChanged(Object sender, EventArgs eventArgs)
    {
      m_ChangedSqlServerConnectionString = true;
    }

    /// <summary>
    /// Back discards the list and the edit state, since the server page may change the server
    /// before the next visit.
    /// </summary>
    private void OnDatabaseConnectionPageBack(Object sender, EventArgs eventArgs)
    {
      ResetDatabaseConnectionPageSettings();
    }

    private void ResetDatabaseConnectionPageSettings()
    {
      // force that the next caller of InitialiseSqlServerDatabases() performs the update of the database list
      m_InitialisedDatabases = false;
      // force that the next caller of InitialiseSqlServerDatabases() updates the .NET connection string
      m_ChangedSqlServerConnectionString = false;
    }

    /// <summary>
    /// Checks that a database is selected, then, for SQL Server network vaults, test-connects the
    /// shown string, which becomes m_ValidatedConnectionString on success. Standard mounts skip the
    /// test and use SelectedDatabase. Success clears Schema, which SQL Server does not use.
    /// </summary>
    private void OnDatabaseConnectionValidatePage(object sender, CancelEventArgs eventArgs)
    {
      string errorMessage = ValidateDatabase();
      if (!string.IsNullOrEmpty(errorMessage))
      {
        m_ComboBoxDatabase.Focus();
      }
      else if (m_TextBoxConnectionString.Visible && m_TextBoxConnectionString.Enabled)
      {
        errorMessage = ValidateConnectionString();
        if (!string.IsNullOrEmpty(errorMessage))
          m_TextBoxConnectionString.Focus();
      }

      if (string.IsNullOrEmpty(errorMessage))
        Schema = string.Empty;
      else
      {
        ErrorMessageBox.Show(this, errorMessage);
        eventArgs.Cancel = true;
      }
    }

    /// <summary>
    /// Tells an empty list (no database fits the mode) apart from a list with nothing selected.
    /// Returns empty and clears the mark when an item is selected.
    /// </summary>
    private string ValidateDatabase()
    {
      string errorMessage = string.Empty;

      if (m_ComboBoxDatabase.SelectedItem == null)
      {
        if (m_ComboBoxDatabase.Items.Count == 0)
        {
          if (CreateDataVault)
            errorMessage = Resources.ErrorNoDatabaseToCreateDataVault;
          else
            errorMessage = Resources.ErrorNoDatabaseForMountDataVault;
        }
        else
        {
          errorMessage = Resources.ErrorNoDatabaseSelected;
        }
      }

      m_ErrorProvider.SetError(m_ComboBoxDatabase, errorMessage);
      return errorMessage;
    }

    /// <summary>
    /// Reads the string through the controller and test-connects it. The validated field is emptied
    /// first, so a failed test never leaves an older validated string in place. The error is marked
    /// on the text box and returned.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
        Justification = "A text field validation should not cause an unhandled exception.")]
    private string ValidateConnectionString()
    {
      string errorMessage = string.Empty;

      Cursor oldCursor = Cursor.Current;
      m_ValidatedConnectionString = string.Empty;

      try
      {
        // Read before the wait cursor is set; a failure while reading goes to the catch and is
        // reported as a connect failure.
        string connectionString = m_SqlConnectionStringTextBoxController.ConnectionString;
        Cursor.Current = Cursors.WaitCursor;

        Exception testException;
        if (!SqlServerMaintenance.TestConnection(connectionString, out testException))
          errorMessage = testException.GetAllMessages();
        else
          m_ValidatedConnectionString = connectionString;
      }
      catch (Exception exception)
      {
        errorMessage = string.Format(CultureInfo.CurrentCulture,
            Resources.ErrorDatabaseConnectFailedFormat, exception.GetAllMessages());
        sm_Log.Error(errorMessage, exception);
      }
      finally
      {
        Cursor.Current = oldCursor;
      }

      m_ErrorProvider.SetError(m_TextBoxConnectionString, errorMessage);

      return errorMessage;
    }

    /// <summary>
    /// Finish is enabled on this page only when mounting, so this handler always mounts.
    /// </summary>
    private void OnDatabaseConnectionPageFinish(object sender, EventArgs eventArgs)
    {
      MountDataVaultAndClose();
    }

    // Page for Oracle names Data Vault
    // ==============================================================================================

    private void OnOraclePageLoad(Object sender, EventArgs eventArgs)
    {
      // Works like the connection page: when mounting it is the last page and shows Finish and the
      // schema box. When creating it leads to options and hides the schema box, so Schema stays
      // empty for Oracle creation.
      m_WizardPageOracle.PreviousPage = m_WizardPageDataVaultKind;

      if (CreateDataVault)
      {
        Text = Resources.TitleCreateOracleDataVault;
        m_WizardPageOracle.NextPage = m_WizardPageDataVaultOptions;
      }
      else
      {
        Text = Resources.TitleMountOracleDataVault;
        m_WizardPageOracle.NextPage = null;
      }

      m_WizardPageOracle.CancelOverFinish = CreateDataVault;
      m_WizardPageOracle.FinishEnabled = MountDataVault;
      m_WizardPageOracle.FinishVisible = MountDataVault;
      m_WizardPageOracle.NextEnabled = CreateDataVault;
      m_WizardPageOracle.NextVisible = CreateDataVault;

      m_LabelOracleSchema.Visible = MountDataVault;
      m_TextBoxOracleSchema.Visible = MountDataVault;
      m_TextBoxOracleSchema.Enabled = MountDataVault;
    }

    /// <summary>
    /// Clears a schema read by an earlier validation so it does not carry over after the user goes
    /// back.
    /// </summary>
    private void OnOraclePageBack(Object sender, EventArgs eventArgs)
    {
      Schema = string.Empty;
    }

    /// <summary>
    /// Builds the string with the provider's own builder from the three trimmed boxes; this is the
    /// source whenever manual editing is off.
    /// </summary>
    private string GetOracleConnectionStringFromComponentControls()
    {
      DbConnectionStringBuilder builder = OracleMaintenance.ConnectionStringBuilder();
      builder["DATA SOURCE"] = m_TextBoxOracleDataSource.Text.Trim();
      builder["USER ID"] = m_TextBoxOracleUserId.Text.Trim();
      builder["PASSWORD"] = m_TextBoxOraclePassword.Text.Trim();

      return builder.ConnectionString;
    }

    /// <summary>
    /// Copies the component boxes into the full string box when manual editing starts. Builder
    /// errors are only marked on that box. The changed flag is cleared after the write so the write
    /// does not count as an edit.
    /// </summary>
    private void UpdateOracleConnectionString()
    {
      Cursor oldCursor = Cursor.Current;

      try
      {
        Cursor.Current = Cursors.WaitCursor;
        m_TextBoxOracleConnectionString.Text = GetOracleConnectionStringFromComponentControls();

        m_ChangedOracleConnectionString = false;
        m_ErrorProvider.SetError(m_TextBoxOracleConnectionString, string.Empty);
      }
      catch (ArgumentException exception)
      {
        m_ErrorProvider.SetError(m_TextBoxOracleConnectionString, exception.Message);
      }
      catch (NotSupportedException exception)
      {
        m_ErrorProvider.SetError(m_TextBoxOracleConnectionString, exception.Message);
      }
      catch (DbException exception)
      {
        m_ErrorProvider.SetError(m_TextBoxOracleConnectionString, exception.Message);
      }
      finally
      {
        Cursor.Current = oldCursor;
      }
    }

    /// <summary>
    /// Works the other way: parses the hand-edited string and copies its DATA SOURCE, USER ID and
    /// PASSWORD values back to the boxes. A parse or lookup error is shown in a message box with
    /// the invalid-string text.
    /// </summary>
    private void UpdateOracleConnectionControls()
    {
      string connectionString = m_TextBoxOracleConnectionString.Text.Trim();

      string errorMessage = null;
      try
      {
        DbConnectionStringBuilder builder = OracleMaintenance.ConnectionStringBuilder();

        builder.ConnectionString = connectionString;

        m_TextBoxOracleDataSource.Text = builder["DATA SOURCE"].ToString();
        m_TextBoxOracleUserId.Text = builder["USER ID"].ToString();
        m_TextBoxOraclePassword.Text = builder["PASSWORD"].ToString();
      }
      catch (ArgumentException exception)
      {
        errorMessage = exception.GetAllMessages();
      }
      catch (DbException exception)
      {
        errorMessage = exception.GetAllMessages();
      }

      if (!string.IsNullOrEmpty(errorMessage))
      {
        string message = string.Format(CultureInfo.CurrentCulture, Resources.ErrorInvalidConnectionStringFormat,
            errorMessage);
        ErrorMessageBox.Show(this, message);
      }
    }

    /// <summary>
    /// Validating on every keystroke clears the mark as soon as text is entered.
    /// </summary>
    private void OnOracleDataSourceTextChanged(Object sender, EventArgs eventArgs)
    {
      ValidateOracleDataSource();
    }

    private void OnOracleUserIdTextChanged(Object sender, EventArgs eventArgs)
    {
      ValidateOracleUserId();
    }

    /// <summary>
    /// Switches between the component boxes and the hand-edited string; exactly one of the two is
    /// enabled at a time. Checking fills the string from the boxes and clears their marks.
    /// Unchecking copies an edited string back into the boxes and empties the string box, so the
    /// boxes remain the single source afterwards.
    /// </summary>
    private void OnEditOracleConnectionStringClicked(Object sender, EventArgs eventArgs)
    {
      bool manuallyEdit = m_CheckBoxEditOracleConnectionString.Checked;

      if (manuallyEdit)
      {
        UpdateOracleConnectionString();
        m_ErrorProvider.SetError(m_TextBoxOracleDataSource, string.Empty);
        m_ErrorProvider.SetError(m_TextBoxOracleUserId, string.Empty);
      }
      else
      {
        if (m_ChangedOracleConnectionString)
          UpdateOracleConnectionControls();
        m_TextBoxOracleConnectionString.Text = string.Empty;
        m_ErrorProvider.SetError(m_TextBoxOracleConnectionString, string.Empty);
      }

      m_LabelOracleDataSource.Enabled = !manuallyEdit;
      m_LabelOracleUserId.Enabled = !manuallyEdit;
      m_LabelOraclePassword.Enabled = !manuallyEdit;
      m_TextBoxOracleDataSource.Enabled = !manuallyEdit;
      m_TextBoxOracleUserId.Enabled = !manuallyEdit;
      m_TextBoxOraclePassword.Enabled = !manuallyEdit;

      m_TextBoxOracleConnectionString.Enabled = manuallyEdit;
    }

    private void OnOracleConnectionStringTextChanged(Object sender, EventArgs eventArgs)
    {
      m_ChangedOracleConnectionString = true;
    }

    /// <summary>
    /// Whitespace-only counts as empty; an empty return means valid and clears the mark.
    /// </summary>
    private string ValidateOracleDataSource()
    {
      string errorMessage = string.Empty;

      if (string.IsNullOrEmpty(m_TextBoxOracleDataSource.Text.Trim()))
        errorMessage = Resources.ErrorEmptyDataSource;

      m_ErrorProvider.SetError(m_TextBoxOracleDataSource, errorMessage);

      return errorMessage;
    }

    private void OnValidatingOracleDataSource(Object sender, CancelEventArgs eventArgs)
    {
      ValidateOracleDataSource();
    }

    private string ValidateOracleUserId()
    {
      string errorMessage = string.Empty;

      if (string.IsNullOrEmpty(m_TextBoxOracleUserId.Text.Trim()))
        errorMessage = Resources.ErrorEmptyUserId;

      m_ErrorProvider.SetError(m_TextBoxOracleUserId, errorMessage);

      return errorMessage;
    }

    private void OnValidatingOracleUserId(Object sender, CancelEventArgs eventArgs)
    {
      ValidateOracleUserId();
    }

    /// <summary>
    /// Returns null when the connection works and the vault check passes, otherwise a user message.
    /// It first test-connects, then asks whether a vault can be created or mounted with the current
    /// Schema. A result value not handled for the mode throws NotSupportedException, which
    /// OnValidateOraclePage catches and shows.
    /// </summary>
    private string ValidateOracleConnectionAndVault(string connectionString)
    {
      // test connectionstring
      Exception testException = OracleMaintenance.TestConnection(connectionString);

      if (testException != null)
      {
        return string.Format(
            CultureInfo.CurrentCulture,
            Resources.ErrorDatabaseServerConnectFailedFormat,
            testException.GetAllMessages());
      }

      // test schema
      OracleDataVaultMaintenance.QueryMountInfo result;

      // Create and mount expect different result sets; in create mode only Success and
      // VaultNameAlreadyUsed are handled.
      if (CreateDataVault)
      {
        result = OracleDataVaultMaintenance.CanCreateDatabase(connectionString, Schema);
        switch (result.Result)
        {
          case OracleDataVaultMaintenance.QueryMountResult.Success:
            return null;

          case OracleDataVaultMaintenance.QueryMountResult.VaultNameAlreadyUsed:
            return string.Format(CultureInfo.CurrentCulture, Resources.ErrorOracleVaultAlreadyPresentFormat,
                result.ExistingDataVault);

          default:
            throw new NotSupportedException("Unsupported value for OracleMaintenance.QueryMountResult.");
        }
      }

      result = OracleDataVaultMaintenance.CanMountDatabase(connectionString, Schema);
      switch (result.Result)
      {
        case OracleDataVaultMaintenance.QueryMountResult.NoDatabase:
          return Resources.ErrorNoDatabaseForMountDataVault;

        case OracleDataVaultMaintenance.QueryMountResult.NoDatabaseWithSchema:
          return Resources.ErrorNoDatabaseToMountVaultWithSchema;

        case OracleDataVaultMaintenance.QueryMountResult.VaultNameAlreadyUsed:
          return string.Format(CultureInfo.CurrentCulture, Resources.ErrorMountNameAlreadyInUseFormat,
              result.ExistingDataVault);

        case OracleDataVaultMaintenance.QueryMountResult.Success:
          return null;

        default:
          throw new NotSupportedException("Unsupported value for OracleMaintenance.QueryMountResult.");
      }
    }

    /// <summary>
    /// Field checks run only while the component boxes are in use and stop at the first empty one;
    /// a hand-edited string goes straight to the connection test. Schema is read before the test
    /// because ValidateOracleConnectionAndVault uses it. The string is stored in
    /// m_ValidatedConnectionString only on full success. Any failure cancels the move and is shown
    /// after the cursor is restored.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
        Justification = "It is not known which exceptions can occur. But the error should be shown to the user while the wizard is still visible.")]
    private void OnValidateOraclePage(object sender, CancelEventArgs eventArgs)
    {
      string errorMessage = null;
      Cursor oldCursor = Cursor.Current;

      try
      {
        Cursor.Current = Cursors.WaitCursor;

        if (!m_CheckBoxEditOracleConnectionString.Checked)
        {
          errorMessage = ValidateOracleDataSource();

          if (!string.IsNullOrEmpty(errorMessage))
            m_TextBoxOracleDataSource.Focus();
          else
          {
            errorMessage = ValidateOracleUserId();

            if (!string.IsNullOrEmpty(errorMessage))
              m_TextBoxOracleUserId.Focus();
          }
        }

        if (m_TextBoxOracleSchema.Visible)
          Schema = m_TextBoxOracleSchema.Text.Trim();

        if (string.IsNullOrEmpty(errorMessage))
        {
          string connectionString = GetOracleConnectionStringFromControls();

          errorMessage = ValidateOracleConnectionAndVault(connectionString);

          if (string.IsNullOrEmpty(errorMessage))
            m_ValidatedConnectionString = connectionString;
        }
      }
      catch (Exception exception)
      {
        sm_Log.Error(exception.Message, exception);
        errorMessage = exception.GetAllMessages();
      }
      finally
      {
        Cursor.Current = oldCursor;
      }

      if (!string.IsNullOrEmpty(errorMessage))
      {
        eventArgs.Cancel = true;
        ErrorMessageBox.Show(this, errorMessage);
      }
    }

    /// <summary>
    /// Returns the hand-edited string while that mode is checked, otherwise one built from the
    /// boxes; this is the string that is tested and stored.
    /// </summary>
    private string GetOracleConnectionStringFromControls()
    {
      if (m_CheckBoxEditOracleConnectionString.Checked)
        return m_TextBoxOracleConnectionString.Text.Trim();

      return GetOracleConnectionStringFromComponentControls();
    }

    /// <summary>
    /// Finish is enabled on the Oracle page only when mounting, so this also always mounts.
    /// </summary>
    private void OnOraclePageFinish(Object sender, EventArgs eventArgs)
    {
      MountDataVaultAndClose();
    }

    // Page for Data Vault options
    // ==============================================================================================

    private void OnDataVaultOptionsPageLoad(object sender, EventArgs eventArgs)
    {
      // Keeps the old path label so that a change of label (vault folder versus raw-file folder)
      // can trigger a new path suggestion below.
      string oldText = m_LabelPath.Text;
      string description;

      if (CreateDataVault)
        description = Resources.PageDescriptionCreateDataVaultOptions;
      else
        description = Resources.PageDescriptionMountDataVaultOptions;

      m_WizardPageDataVaultOptions.Description = description;

      if (CreateStandardDataVault)
      {
        Text = Resources.TitleCreateStandardDataVault;
        m_LabelPath.Text = Resources.LabelDataVaultPath;
        m_WizardPageDataVaultOptions.PreviousPage = m_WizardPageDataVaultKind;
      }
      else
      {
        m_LabelPath.Text = Resources.LabelRawFilePath;

        if (VaultKind == DataVaultKind.OracleNetwork)
          m_WizardPageDataVaultOptions.PreviousPage = m_WizardPageOracle;
        else
          m_WizardPageDataVaultOptions.PreviousPage = m_WizardPageDatabaseConnection;
      }

      // License features are fetched again on every load of this page; the ref fields keep the
      // result for HandleLicenseFeaturesNotAvailable.
      m_LicenseRetriever.GetLicenseFeatures(ref m_LicenseSummary, ref m_LicenseRetrievalError);
      // GLP mode needs at least one ComplianceTools license. Without a summary it counts as
      // unavailable, and the checkbox, checked in the designer, is forced off.
      bool complianceLicenseAvailable = m_LicenseSummary != null && m_LicenseSummary["ComplianceTools"].LicensesTotal > 0;

      m_CheckBoxGlpMode.Enabled = CreateDataVault & complianceLicenseAvailable;
      m_CheckBoxGlpMode.Visible = CreateDataVault;
      if (!complianceLicenseAvailable)
        m_CheckBoxGlpMode.Checked = false;

      // Privileged actions and audit trail events depend on GLP mode, so they are enabled only
      // while it is checked; OnGlpModeClicked keeps them in step later.
      m_CheckBoxEnablePrivilegedActions.Enabled = CreateDataVault && m_CheckBoxGlpMode.Checked;
      m_CheckBoxEnablePrivilegedActions.Visible = CreateDataVault;

      m_CheckBoxEnableAuditTrailEvents.Enabled = CreateDataVault && m_CheckBoxGlpMode.Checked;
      m_CheckBoxEnableAuditTrailEvents.Visible = CreateDataVault;

      m_InfoProvider.Clear();
      // Without cloud integration the sync checkbox is unchecked and an info message is attached
      // through the separate info provider.
      if (!LogonData.IsLunaEnabled)
      {
        m_CheckBoxEnableCloudSynchronization.Checked = false;
        m_InfoProvider.Icon = Resources.InfoIcon;
        m_InfoProvider.SetError(m_CheckBoxEnableCloudSynchronization, string.Format(Resources.InfoMessageLunaIntegrationEnabled, "Ardia"));
      }
      
      m_CheckBoxEnableCloudSynchronization.Enabled = CreateDataVault && LogonData.IsLunaEnabled;
      m_CheckBoxEnableCloudSynchronization.Visible = CreateDataVault && LogonData.IsLunaEnabled;

      // A name is suggested only when the box is empty, so typed input survives Back and Next.
      if (string.IsNullOrEmpty(m_TextBoxDataVaultName.Text))
        InitialiseDataVaultName();

      // The path is suggested again when it is empty or the label changed, e.g. after going back
      // from a standard choice to a SQL Server one.
      if (string.IsNullOrEmpty(m_TextBoxPath.Text) || oldText != m_LabelPath.Text)
        InitialisePath();

      InitialiseOrganizationalUnits();
    }

    private void InitialiseDataVaultName()
    {
      // Only SQL Server creation pre-fills the name, using the selected database. Setting the text
      // raises OnDataVaultNameChanged, which also suggests a path.
      if (CreateNetworkDataVault && !string.IsNullOrEmpty(SelectedDatabase))
      {
        m_TextBoxDataVaultName.Text = SelectedDatabase;
        m_ErrorProvider.SetError(m_TextBoxDataVaultName, string.Empty);
      }
    }

    /// <summary>
    /// Suggests a folder from the vault name: the vault folder for standard vaults, the raw-file
    /// folder for the others. Does nothing when mounting or while the name is empty.
    /// </summary>
    private void InitialisePath()
    {
      if (CreateDataVault)
      {
        string dataVaultName = GetDataVaultName();

        if (!string.IsNullOrEmpty(dataVaultName))
        {
          if (CreateStandardDataVault)
            m_TextBoxPath.Text = DataSourceMaintenance.DataVaultFolderSuggestion(dataVaultName);
          else
            m_TextBoxPath.Text = DataSourceMaintenance.RawFileFolderSuggestion(dataVaultName);
        }
      }
    }

    private string GetDataVaultName()
    {
      return m_TextBoxDataVaultName.Text.Trim();
    }

    private void InitialiseOrganizationalUnits()
    {
      // Org units apply only to created network vaults (SQL Server or Oracle), and only when the
      // logon server has them enabled.
      bool visible = CreateDataVault &&
                     VaultKind != DataVaultKind.Standard &&
                     LogonData.AreOrgUnitsEnabled;

      m_LabelOrganizationalUnit.Enabled = visible;
      m_LabelOrganizationalUnit.Visible = visible;

      m_ComboBoxOrganizationalUnit.Enabled = visible;
      m_ComboBoxOrganizationalUnit.Visible = visible;

      if (visible && m_ComboBoxOrganizationalUnit.Items.Count == 0)
      {
        //get the default unit and display it as such
        OrgUnit defaultOrgUnit = LogonData.ComputerDefaultOrgUnit;

        string defaultOrgUnitDescription = (defaultOrgUnit != null && !string.IsNullOrEmpty(defaultOrgUnit.Name))
                                               ? string.Format(CultureInfo.CurrentCulture,
                                                               Resources.ListTextDefaultUnitFormat,
                                                               defaultOrgUnit.Name)
                                               : Resources.ListTextDefaultUnit;

        // Index 0 is a display label for the default unit, not a unit name, which is why the
        // finish handlers send a unit only for an index above 0.
        m_ComboBoxOrganizationalUnit.Items.Add(defaultOrgUnitDescription);

        //sort the rest of the orgUnits in alphabet order and add them
        foreach (OrgUnit ou in LogonData.OrgUnits
            .Where(ou => defaultOrgUnit == null || ou.Id != defaultOrgUnit.Id)
            .OrderBy(ou => ou.Name))
        {
          // Units with empty names are skipped; the Where above drops the default by Id so it is
          // not listed twice.
          if (!string.IsNullOrEmpty(ou.Name))
            m_ComboBoxOrganizationalUnit.Items.Add(ou.Name);
        }

        //select the first item ( == default unit)
        m_ComboBoxOrganizationalUnit.SelectedIndex = 0;
      }
    }

    /// <summary>
    /// With no retrieval error the license is simply absent; otherwise the error text is built into
    /// the message.
    /// </summary>
    private void HandleLicenseFeaturesNotAvailable()
    {
      if (m_LicenseRetrievalError == null)
      {
        ErrorMessageBox.Show(this, Resources.ErrorNoVersioningLicenseNotAvailable);
        return;
      }

      string message = string.Format(CultureInfo.CurrentCulture,
          Resources.ErrorNoVersioningLicenseRetrievalFailedFormat, m_LicenseRetrievalError.GetAllMessages());
      ErrorMessageBox.Show(this, message);
    }

    private void OnDataVaultNameChanged(Object sender, EventArgs eventArgs)
    {
      // Revalidates the name on each keystroke. When creating with a non-empty name it replaces
      // the path with a new suggestion, so a typed path is overwritten when the name changes. An
      // ArgumentException from the suggestion is only traced.
      string dataVaultName = GetDataVaultName();

      ValidateDataVaultName();

      if (CreateDataVault && !string.IsNullOrEmpty(dataVaultName))
      {
        try
        {
          if (CreateStandardDataVault)
            m_TextBoxPath.Text = DataSourceMaintenance.DataVaultFolderSuggestion(dataVaultName);
          else
            m_TextBoxPath.Text = DataSourceMaintenance.RawFileFolderSuggestion(dataVaultName);

          ValidatePath();
        }
        catch (ArgumentException exception)
        {
          Trace.TraceWarning(exception.Message);
        }
      }
    }

    private string ValidateDataVaultName()
    {
      // Utilities.ValidateName holds the rules; an empty return means valid.
      string errorMessage = Utilities.ValidateName(GetDataVaultName());
      m_ErrorProvider.SetError(m_TextBoxDataVaultName, errorMessage);

      return errorMessage;
    }

    private void OnDataVaultNameValidating(object sender, CancelEventArgs eventsArgs)
    {
      ValidateDataVaultName();
    }

    private void OnDataVaultNameValidated(object sender, EventArgs eventArgs)
    {
    }

    private void OnGlpModeClicked(object sender, EventArgs eventArgs)
    {
      // Only the enabled state follows GLP mode. The checked state stays, and
      // PerformDataVaultCreation ignores it while GLP mode is off.
      m_CheckBoxEnablePrivilegedActions.Enabled = m_CheckBoxGlpMode.Checked;
      m_CheckBoxEnableAuditTrailEvents.Enabled = m_CheckBoxGlpMode.Checked;
    }

    /// <summary>
    /// Requires an absolute path, and standard vaults also reject UNC paths and network drives.
    /// Exceptions from the path checks become the error text. Example: C:\Vaults\Lab passes for
    /// every kind, \\srv\share\Lab only for network vaults, and Lab fails as relative.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
        Justification = "A text field validation should not cause an unhandled exception.")]
    private string ValidatePath()
    {
      string errorMessage = string.Empty;
      string path = m_TextBoxPath.Text.Trim();

      try
      {
        if (!Path.IsPathRooted(path))
          errorMessage = Resources.ErrorRelativePath;
        else if (VaultKind == DataVaultKind.Standard && IsNetworkOrUncPath(path))
          errorMessage = Resources.ErrorNetworkPath;
      }
      catch (Exception exception)
      {
        sm_Log.Warn(exception.Message, exception);
        errorMessage = exception.GetAllMessages();
      }

      m_ErrorProvider.SetError(m_TextBoxPath, errorMessage);

      return errorMessage;
    }

    private static bool IsNetworkOrUncPath(string path)
    {
      bool result;

      // Two leading separators mark a UNC path and skip the drive lookup. Otherwise the root
      // drive's type decides, so a drive letter mapped to a share counts as network, e.g. D:\x
      // asks DriveInfo about D:\.
      if (path.Length >= 2 && path[0] == Path.DirectorySeparatorChar && path[1] == Path.DirectorySeparatorChar)
        result = true;
      else
      {
        var drive = new DriveInfo(Path.GetPathRoot(path));
        result = drive.DriveType == DriveType.Network;
      }

      return result;
    }

    private void OnPathValidating(object sender, CancelEventArgs eventArgs)
    {
      ValidatePath();
    }

    private void OnBrowsePath(Object sender, EventArgs eventArgs)
    {
      // The dialog opens at the typed folder if it exists, else at the user product data folder if
      // that exists. A chosen folder replaces the text and is validated at once.
      string path = m_TextBoxPath.Text.Trim();

      using (FolderBrowserDialog dialog = new FolderBrowserDialog())
      {
        if (!String.IsNullOrEmpty(path) && Directory.Exists(path))
          dialog.SelectedPath = path;
        else
        {
          path = ApplicationFolders.GetProductDataFolder(DataSourceUserLevel.User);
          if (Directory.Exists(path))
            dialog.SelectedPath = path;
        }

        if (dialog.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
        {
          m_TextBoxPath.Text = dialog.SelectedPath;
          ValidatePath();
        }
      }
    }

    private void OnDataVaultOptionsValidatePage(object sender, CancelEventArgs eventArgs)
    {
      // The name is checked before the path; only the first failure is focused and shown.
      string errorMessage = ValidateDataVaultName();
      if (!string.IsNullOrEmpty(errorMessage))
        m_TextBoxDataVaultName.Focus();
      else
      {
        errorMessage = ValidatePath();
        if (!string.IsNullOrEmpty(errorMessage))
          m_TextBoxPath.Focus();
      }

      if (!string.IsNullOrEmpty(errorMessage))
      {
        ErrorMessageBox.Show(this, errorMessage);
        eventArgs.Cancel = true;
      }
    }

    /// <summary>
    /// Sends an org unit name only for an index above 0; empty means the default unit. A false
    /// result (authorization refused) sets DialogResult to None so the form stays open. Exceptions
    /// from creation or mounting are shown to the user.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
        Justification = "It is not known which exceptions can occur. But the error should be shown to the user while the wizard is still visible.")]
    private void OnFinishDataVaultOptionsPage(object sender, EventArgs eventArgs)
    {
      try
      {
        string orgUnit = string.Empty;

        if (LogonData.AreOrgUnitsEnabled && m_ComboBoxOrganizationalUnit.SelectedIndex > 0)
          orgUnit = m_ComboBoxOrganizationalUnit.SelectedItem.ToString();

        bool error;
        if (CreateDataVault)
          error = !PerformDataVaultCreation(orgUnit);
        else
          error = !MountMultiUserDataVault(orgUnit);

        if (error)
          DialogResult = DialogResult.None;
        else
        {
          DialogResult = DialogResult.OK;
          Close();
        }
      }
      catch (Exception exception)
      {
        ErrorMessageBox.Show(this, exception);
      }
    }

    private bool PerformDataVaultCreation(string orgUnit)
    {
      // Authorization and a comment come first; a refusal returns false before anything changes.
      var action = Utilities.AuthorizeAndComment(PrivilegedActions.DataVault.Create);

      if (!action.IsAuthorized)
        return false;

      Cursor oldCursor = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;

      try
      {
        // Versioning and item audit trail follow GLP mode; privileged actions and audit trail
        // events count only with GLP mode on.
        Torrerix7DataVaultSettings settings = new Torrerix7DataVaultSettings
        {
          VersioningEnabled = m_CheckBoxGlpMode.Checked,
          ItemAuditTrailEnabled = m_CheckBoxGlpMode.Checked,
          PrivilegedActionsEnabled = m_CheckBoxGlpMode.Checked && m_CheckBoxEnablePrivilegedActions.Checked,
          ItemAuditTrailEventsEnabled = m_CheckBoxGlpMode.Checked && m_CheckBoxEnableAuditTrailEvents.Checked,
          CloudSyncEnabled = m_CheckBoxEnableCloudSynchronization.Checked
        };

        string dataVaultName = GetDataVaultName();

        CreateTorrerix7DataVaultParameters parameters;

        // Standard vaults get a vault folder. SQL Server and Oracle vaults get a raw-file root,
        // the validated string, provider, schema and org unit, and are checked by CheckProperties
        // before the call. Client errors pass to the caller.
        if (CreateStandardDataVault)
        {
          CreateTorrerix7StandardDataVaultParameters standardDataVaultParameters = new CreateTorrerix7StandardDataVaultParameters
          {
            DataVaultName = dataVaultName,
            Settings = settings,
            DataVaultFolderPath = m_TextBoxPath.Text.Trim(),
            UseNewestIncompatibleSchema = m_CheckboxInCompatibleDataVaultType.Checked
          };

          parameters = standardDataVaultParameters;
          // Set before the call, so a call that throws still reports that the list may have
          // changed.
          m_RefreshDataVaultList = true;
          m_Client.CreateStandardDataVault(action.Comment, standardDataVaultParameters);
        }
        else
        {
          CreateTorrerix7MultiUserDataVaultParameters multiUserDataVaultParameters = new CreateTorrerix7MultiUserDataVaultParameters
          {
            DataVaultName = dataVaultName,
            Settings = settings,
            RawFileRootPath = m_TextBoxPath.Text.Trim(),
            ConnectionString = m_ValidatedConnectionString,
            DataProvider = VaultKind == DataVaultKind.OracleNetwork ? MultiUserDataProvider.Oracle : MultiUserDataProvider.SqlServer,
            Schema = Schema,
            OrgUnit = orgUnit,
            UseNewestIncompatibleSchema = m_CheckboxInCompatibleDataVaultType.Checked
          };

          parameters = multiUserDataVaultParameters;
          parameters.CheckProperties();

          m_RefreshDataVaultList = true;
          m_Client.CreateMultiUserDataVault(action.Comment, multiUserDataVaultParameters);
        }
      }
      finally
      {
        Cursor.Current = oldCursor;
      }

      return true;
    }

    private bool MountMultiUserDataVault(string orgUnit)
    {
      // Mounts a network vault with IgnoreWrongServer false and no retry. Any kind other than
      // Network is sent as Oracle, and false is returned only when authorization is refused.
      var action = Utilities.AuthorizeAndComment(PrivilegedActions.DataVault.Mount);

      if (!action.IsAuthorized)
        return false;

      Cursor oldCursor = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;

      try
      {
        MountTorrerix7MultiUserDataVaultParameters multiUserDataVaultParameters =
            new MountTorrerix7MultiUserDataVaultParameters
            {
              ConnectionString = m_ValidatedConnectionString,
              DataProvider = VaultKind == DataVaultKind.Network ? MultiUserDataProvider.SqlServer : MultiUserDataProvider.Oracle,
              Schema = Schema,
              OrgUnit = orgUnit,
              IgnoreWrongServer = false
            };

        m_RefreshDataVaultList = true;
        m_Client.MountMultiUserDataVault(action.Comment, multiUserDataVaultParameters);
      }
      finally
      {
        Cursor.Current = oldCursor;
      }

      return true;
    }

    private bool IsFinishPage(WizardPage page)
    {
      // The options page always finishes; the connection and Oracle pages finish only when
      // mounting, which matches their FinishVisible settings.
      return page == m_WizardPageDataVaultOptions ||
             (MountDataVault &&
              (page == m_WizardPageDatabaseConnection || page == m_WizardPageOracle));
    }

    // Helper methods
    // ==============================================================================================

    private SqlConnectionStringBuilder CreateNetworkSqlConnectionStringBuilder(string initialCatalog)
    {
      // A null catalog throws; callers pass an empty one for a server-level string. Windows
      // authentication sets Integrated Security and leaves out credentials. Otherwise user name
      // and password are copied untrimmed.
      if (initialCatalog == null)
        throw new ArgumentNullException("initialCatalog");

      SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder
                                               {
                                                   DataSource = m_ComboBoxDatabaseServer.Text.Trim(),
                                                   InitialCatalog = initialCatalog
                                               };

      bool integratedSecurity = m_RadioButtonWindowsAuthentication.Checked;
      builder.IntegratedSecurity = integratedSecurity;

      if (!integratedSecurity)
      {
        builder.UserID = m_TextBoxUserName.Text;
        builder.Password = m_TextBoxPassword.Text;
      }

      return builder;
    }

    // The buttons are in a different order on the finish page than on all other pages, so we
    // need to make sure that tabbing from one control to the next and looping back to the first
    // control works as expected, as keyboard navigation alone should be possible too.

    private void CorrectButtonTabOrder()
    {
      // Step 1 to loop around: Make sure "Help" is followed by "Back"
      m_WizardControl.BackButton.TabIndex = 2;
      // Next and Finish sit between Back and Cancel, so whichever one is visible keeps the same
      // place in the tab cycle.
      m_WizardControl.NextButton.TabIndex = 3;
      m_WizardControl.FinishButton.TabIndex = 4;
      m_WizardControl.CancelButton.TabIndex = 5;
      m_WizardControl.HelpButton.TabIndex = 6;  // followed by "Back" again, as desired for the next loop
    }

    private void AdjustButtonOrderStandardPage()
    {
      // Puts Back, Next and Cancel in grid columns 0 to 2 and focuses Next; the finish layout
      // differs only in column 1.
      GridBagLayout layout = m_WizardControl.GridBagLayout;

      layout.GetConstraintsRef(m_WizardControl.BackButton).GridPosX = 0;
      layout.GetConstraintsRef(m_WizardControl.NextButton).GridPosX = 1;
      layout.GetConstraintsRef(m_WizardControl.CancelButton).GridPosX = 2;

      CorrectButtonTabOrder();

      m_WizardControl.NextButton.Focus();
    }

    private void AdjustButtonOrderFinishPage()
    {
      // Finish takes column 1, where Next sits on other pages, and receives the focus.
      GridBagLayout layout = m_WizardControl.GridBagLayout;
      layout.GetConstraintsRef(m_WizardControl.BackButton).GridPosX = 0;
      layout.GetConstraintsRef(m_WizardControl.FinishButton).GridPosX = 1;
      layout.GetConstraintsRef(m_WizardControl.CancelButton).GridPosX = 2;

      CorrectButtonTabOrder();

      m_WizardControl.FinishButton.Focus();
    }

    /// <summary>
    /// Authorizes first, then mounts in a loop. A MountInfoException means the vault is recorded as
    /// mounted on another server. The user is asked, with Cancel as the default; OK repeats the
    /// mount with IgnoreWrongServer true, and Cancel ends the loop. Example: the first try names
    /// server B, the user presses OK, and the second try passes true.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
        Justification = "It is not known which exceptions can occur. But the error should be shown to the user while the wizard is still visible.")]
    private void MountDataVaultAndClose()
    {
      Cursor oldCursor = Cursor.Current;

      try
      {
        bool mountRequired = true;
        bool ignoreWrongServer = false;

        string orgUnit = string.Empty;

        if (LogonData.AreOrgUnitsEnabled && m_ComboBoxOrganizationalUnit.SelectedIndex > 0)
          orgUnit = m_ComboBoxOrganizationalUnit.SelectedItem.ToString();

        var action = Utilities.AuthorizeAndComment(PrivilegedActions.DataVault.Mount);

        if (!action.IsAuthorized)
        {
          DialogResult = DialogResult.None;
          return;
        }

        Cursor.Current = Cursors.WaitCursor;

        // Set before the first attempt, so the caller refreshes its list even when an attempt
        // throws.
        m_RefreshDataVaultList = true;
        while (mountRequired)
        {
          mountRequired = false;

          try
          {
            if (VaultKind == DataVaultKind.Standard)
            {
              MountTorrerix7StandardDataVaultParameters parameters = new MountTorrerix7StandardDataVaultParameters
              {
                DatabaseName = SelectedDatabase,
                IgnoreWrongServer = ignoreWrongServer,
              };
              m_Client.MountStandardDataVault(action.Comment, parameters);
            }
            else
            {
              MountTorrerix7MultiUserDataVaultParameters parameters = new MountTorrerix7MultiUserDataVaultParameters
              {
                ConnectionString = m_ValidatedConnectionString,
                DataProvider = VaultKind == DataVaultKind.Network ? MultiUserDataProvider.SqlServer : MultiUserDataProvider.Oracle,
                Schema = Schema,
                OrgUnit = orgUnit,
                IgnoreWrongServer = ignoreWrongServer
              };
              m_Client.MountMultiUserDataVault(action.Comment, parameters);
            }
          }
          catch (MountInfoException exception)
          {
            // The answer becomes both the retry flag and the IgnoreWrongServer value for the next
            // pass.
            mountRequired = MessageBox.Show(
                string.Format(CultureInfo.CurrentCulture, Data.Common.ErrorMessages.DataVaultAlreadyMounted,
                              exception.ServerName),
                Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button2) == DialogResult.OK;
            ignoreWrongServer = mountRequired;
          }
        }

        DialogResult = DialogResult.OK;
        Close();
      }
      catch (Exception exception)
      {
        ErrorMessageBox.Show(this, exception);
      }
      finally
      {
        Cursor.Current = oldCursor;
      }
    }

    protected override void Dispose(bool disposing)
    {
      // Releases the component container before the base form disposes its child controls.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Mivotor.Torrerix.DataVaultSetup.DataVaultSetupWizard));
      this.m_WizardControl = new Syncfusion.Windows.Forms.Tools.WizardControl();
      this.m_PictureBanner = new System.Windows.Forms.PictureBox();
      this.m_GradientPanel = new Syncfusion.Windows.Forms.Tools.GradientPanel();
      this.m_LabelPageDescription = new System.Windows.Forms.Label();
      this.m_LabelPageTitle = new System.Windows.Forms.Label();
      this.m_WizardContainer = new Syncfusion.Windows.Forms.Tools.WizardContainer();
      this.m_WizardPageDataVaultKind = new Syncfusion.Windows.Forms.Tools.WizardControlPage(this.components);
      this.m_LabelOracleDataVault = new System.Windows.Forms.Label();
      this.m_RadioButtonOracleDataVault = new System.Windows.Forms.RadioButton();
      this.m_LabelNetworkDataVault = new System.Windows.Forms.Label();
      this.m_LabelStandardDataVault = new System.Windows.Forms.Label();
      this.m_RadioButtonNetworkDataVault = new System.Windows.Forms.RadioButton();
      this.m_RadioButtonStandardDataVault = new System.Windows.Forms.RadioButton();
      this.m_LabelInCompatibleDataVaultType = new System.Windows.Forms.Label();
      this.m_CheckboxInCompatibleDataVaultType = new System.Windows.Forms.CheckBox();
      this.m_WizardPageDatabaseServer = new Syncfusion.Windows.Forms.Tools.WizardControlPage(this.components);
      this.m_GroupBoxServerLogon = new System.Windows.Forms.GroupBox();
      this.m_TextBoxPassword = new System.Windows.Forms.TextBox();
      this.m_LabelPassword = new System.Windows.Forms.Label();
      this.m_TextBoxUserName = new System.Windows.Forms.TextBox();
      this.m_LabelUserName = new System.Windows.Forms.Label();
      this.m_RadioButtonSqlServerAuthentication = new System.Windows.Forms.RadioButton();
      this.m_RadioButtonWindowsAuthentication = new System.Windows.Forms.RadioButton();
      this.m_ComboBoxDatabaseServer = new System.Windows.Forms.ComboBox();
      this.m_LabelDatabaseServer = new System.Windows.Forms.Label();
      this.m_WizardPageDatabaseConnection = new Syncfusion.Windows.Forms.Tools.WizardControlPage(this.components);
      this.m_TextBoxConnectionString = new System.Windows.Forms.TextBox();
      this.m_LabelConnectionString = new System.Windows.Forms.Label();
      this.m_ComboBoxDatabase = new System.Windows.Forms.ComboBox();
      this.m_LabelDatabase = new System.Windows.Forms.Label();
      this.m_WizardPageDataVaultOptions = new Syncfusion.Windows.Forms.Tools.WizardControlPage(this.components);
      this.m_CheckBoxEnableCloudSynchronization = new System.Windows.Forms.CheckBox();
      this.m_CheckBoxEnableAuditTrailEvents = new System.Windows.Forms.CheckBox();
      this.m_ComboBoxOrganizationalUnit = new System.Windows.Forms.ComboBox();
      this.m_LabelOrganizationalUnit = new System.Windows.Forms.Label();
      this.m_ButtonBrowsePath = new System.Windows.Forms.Button();
      this.m_TextBoxPath = new System.Windows.Forms.TextBox();
      this.m_LabelPath = new System.Windows.Forms.Label();
      this.m_CheckBoxEnablePrivilegedActions = new System.Windows.Forms.CheckBox();
      this.m_CheckBoxGlpMode = new System.Windows.Forms.CheckBox();
      this.m_TextBoxDataVaultName = new System.Windows.Forms.TextBox();
      this.m_LabelDataVaultName = new System.Windows.Forms.Label();
      this.m_WizardPageOracle = new Syncfusion.Windows.Forms.Tools.WizardControlPage(this.components);
      this.m_CheckBoxEditOracleConnectionString = new System.Windows.Forms.CheckBox();
      this.m_TextBoxOracleConnectionString = new System.Windows.Forms.TextBox();
      this.m_TextBoxOracleSchema = new System.Windows.Forms.TextBox();
      this.m_LabelOracleSchema = new System.Windows.Forms.Label();
      this.m_TextBoxOraclePassword = new System.Windows.Forms.TextBox();
      this.m_LabelOraclePassword = new System.Windows.Forms.Label();
      this.m_TextBoxOracleUserId = new System.Windows.Forms.TextBox();
      this.m_LabelOracleUserId = new System.Windows.Forms.Label();
      this.m_TextBoxOracleDataSource = new System.Windows.Forms.TextBox();
      this.m_LabelOracleDataSource = new System.Windows.Forms.Label();
      this.m_ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this.m_InfoProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.m_WizardControl)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WizardControl.GridBagLayout)).BeginInit();
      this.m_WizardControl.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_PictureBanner)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_GradientPanel)).BeginInit();
      this.m_GradientPanel.SuspendLayout();
      this.m_WizardContainer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_WizardPageDataVaultKind)).BeginInit();
      this.m_WizardPageDataVaultKind.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_WizardPageDatabaseServer)).BeginInit();
      this.m_WizardPageDatabaseServer.SuspendLayout();
      this.m_GroupBoxServerLogon.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_WizardPageDatabaseConnection)).BeginInit();
      this.m_WizardPageDatabaseConnection.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_WizardPageDataVaultOptions)).BeginInit();
      this.m_WizardPageDataVaultOptions.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_WizardPageOracle)).BeginInit();
      this.m_WizardPageOracle.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_InfoProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // m_WizardControl
      // 
      this.m_WizardControl.AutoLayoutBanner = false;
      this.m_WizardControl.AutoLayoutDescription = false;
      this.m_WizardControl.AutoLayoutTitle = false;
      this.m_WizardControl.BackButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_WizardControl.BackButton.Anchor")));
      this.m_WizardControl.BackButton.BeforeTouchSize = new System.Drawing.Size(75, 23);
      this.m_WizardControl.BackButton.IsBackStageButton = false;
      this.m_WizardControl.BackButton.Location = ((System.Drawing.Point)(resources.GetObject("m_WizardControl.BackButton.Location")));
      this.m_WizardControl.BackButton.Name = "backButton";
      this.m_WizardControl.BackButton.Text = resources.GetString("m_WizardControl.BackButton.Text");
      this.m_WizardControl.BackButtonCausesValidation = false;
      this.m_WizardControl.Banner = this.m_PictureBanner;
      this.m_WizardControl.BannerPanel = this.m_GradientPanel;
      this.m_WizardControl.CancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_WizardControl.CancelButton.Anchor")));
      this.m_WizardControl.CancelButton.BeforeTouchSize = new System.Drawing.Size(75, 23);
      this.m_WizardControl.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_WizardControl.CancelButton.IsBackStageButton = false;
      this.m_WizardControl.CancelButton.Location = ((System.Drawing.Point)(resources.GetObject("m_WizardControl.CancelButton.Location")));
      this.m_WizardControl.CancelButton.Name = "cancelButton";
      this.m_WizardControl.CancelButton.Text = resources.GetString("m_WizardControl.CancelButton.Text");
      this.m_WizardControl.Controls.Add(this.m_WizardContainer);
      this.m_WizardControl.Controls.Add(this.m_GradientPanel);
      this.m_WizardControl.Description = this.m_LabelPageDescription;
      resources.ApplyResources(this.m_WizardControl, "m_WizardControl");
      this.m_WizardControl.FinishButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_WizardControl.FinishButton.Anchor")));
      this.m_WizardControl.FinishButton.BeforeTouchSize = new System.Drawing.Size(75, 23);
      this.m_WizardControl.FinishButton.IsBackStageButton = false;
      this.m_WizardControl.FinishButton.Location = ((System.Drawing.Point)(resources.GetObject("m_WizardControl.FinishButton.Location")));
      this.m_WizardControl.FinishButton.Name = "finishButton";
      this.m_WizardControl.FinishButton.Text = resources.GetString("m_WizardControl.FinishButton.Text");
      this.m_WizardControl.GridBagLayout.ContainerControl = ((System.Windows.Forms.Control)(this.m_WizardControl));
      this.m_WizardControl.HelpButton.BeforeTouchSize = new System.Drawing.Size(75, 23);
      this.m_WizardControl.HelpButton.IsBackStageButton = false;
      this.m_WizardControl.HelpButton.Location = ((System.Drawing.Point)(resources.GetObject("m_WizardControl.HelpButton.Location")));
      this.m_WizardControl.HelpButton.Name = "helpButton";
      this.m_WizardControl.HelpButton.Text = resources.GetString("m_WizardControl.HelpButton.Text");
      this.m_WizardControl.HelpButton.Visible = ((bool)(resources.GetObject("m_WizardControl.HelpButton.Visible")));
      this.m_WizardControl.Name = "m_WizardControl";
      this.m_WizardControl.NextButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_WizardControl.NextButton.Anchor")));
      this.m_WizardControl.NextButton.BeforeTouchSize = new System.Drawing.Size(75, 23);
      this.m_WizardControl.NextButton.Enabled = ((bool)(resources.GetObject("m_WizardControl.NextButton.Enabled")));
      this.m_WizardControl.NextButton.IsBackStageButton = false;
      this.m_WizardControl.NextButton.Location = ((System.Drawing.Point)(resources.GetObject("m_WizardControl.NextButton.Location")));
      this.m_WizardControl.NextButton.Name = "nextButton";
      this.m_WizardControl.NextButton.Text = resources.GetString("m_WizardControl.NextButton.Text");
      this.m_WizardControl.NextButton.Visible = ((bool)(resources.GetObject("m_WizardControl.NextButton.Visible")));
      this.m_WizardControl.SelectedWizardPage = this.m_WizardPageDataVaultOptions;
      this.m_WizardControl.Title = this.m_LabelPageTitle;
      this.m_WizardControl.WizardPageContainer = this.m_WizardContainer;
      this.m_WizardControl.WizardPages = new Syncfusion.Windows.Forms.Tools.WizardControlPage[] {
        this.m_WizardPageDataVaultKind,
        this.m_WizardPageDatabaseServer,
        this.m_WizardPageDatabaseConnection,
        this.m_WizardPageOracle,
        this.m_WizardPageDataVaultOptions};
      this.m_WizardControl.Next += new System.EventHandler(this.OnWizardNext);
      this.m_WizardControl.Back += new System.EventHandler(this.OnWizardBack);
      this.m_WizardControl.Load += new System.EventHandler(this.OnWizardLoad);
      this.m_WizardControl.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
      // 
      // m_PictureBanner
      // 
      resources.ApplyResources(this.m_PictureBanner, "m_PictureBanner");
      this.m_PictureBanner.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_PictureBanner.Image = global::Mivotor.Torrerix.DataVaultSetup.Properties.Resources.WizardImage;
      this.m_PictureBanner.Name = "m_PictureBanner";
      this.m_PictureBanner.TabStop = false;
      // 
      // m_GradientPanel
      // 
      resources.ApplyResources(this.m_GradientPanel, "m_GradientPanel");
      this.m_GradientPanel.BackColor = System.Drawing.Color.White;
      this.m_GradientPanel.Controls.Add(this.m_PictureBanner);
      this.m_GradientPanel.Controls.Add(this.m_LabelPageDescription);
      this.m_GradientPanel.Controls.Add(this.m_LabelPageTitle);
      this.m_GradientPanel.Name = "m_GradientPanel";
      // 
      // m_LabelPageDescription
      // 
      resources.ApplyResources(this.m_LabelPageDescription, "m_LabelPageDescription");
      this.m_LabelPageDescription.Name = "m_LabelPageDescription";
      // 
      // m_LabelPageTitle
      // 
      resources.ApplyResources(this.m_LabelPageTitle, "m_LabelPageTitle");
      this.m_LabelPageTitle.Name = "m_LabelPageTitle";
      // 
      // m_WizardContainer
      // 
      this.m_WizardContainer.Controls.Add(this.m_WizardPageDataVaultKind);
      this.m_WizardContainer.Controls.Add(this.m_WizardPageDatabaseServer);
      this.m_WizardContainer.Controls.Add(this.m_WizardPageDatabaseConnection);
      this.m_WizardContainer.Controls.Add(this.m_WizardPageOracle);
      this.m_WizardContainer.Controls.Add(this.m_WizardPageDataVaultOptions);
      resources.ApplyResources(this.m_WizardContainer, "m_WizardContainer");
      this.m_WizardContainer.Name = "m_WizardContainer";
      // 
      // m_WizardPageDataVaultKind
      // 
      this.m_WizardPageDataVaultKind.BackEnabled = false;
      this.m_WizardPageDataVaultKind.BackVisible = false;
      this.m_WizardPageDataVaultKind.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.m_WizardPageDataVaultKind.Controls.Add(this.m_LabelOracleDataVault);
      this.m_WizardPageDataVaultKind.Controls.Add(this.m_RadioButtonOracleDataVault);
      this.m_WizardPageDataVaultKind.Controls.Add(this.m_LabelNetworkDataVault);
      this.m_WizardPageDataVaultKind.Controls.Add(this.m_LabelStandardDataVault);
      this.m_WizardPageDataVaultKind.Controls.Add(this.m_RadioButtonNetworkDataVault);
      this.m_WizardPageDataVaultKind.Controls.Add(this.m_RadioButtonStandardDataVault);
      this.m_WizardPageDataVaultKind.Controls.Add(this.m_LabelInCompatibleDataVaultType);
      this.m_WizardPageDataVaultKind.Controls.Add(this.m_CheckboxInCompatibleDataVaultType);
      resources.ApplyResources(this.m_WizardPageDataVaultKind, "m_WizardPageDataVaultKind");
      this.m_WizardPageDataVaultKind.FinishEnabled = false;
      this.m_WizardPageDataVaultKind.FinishVisible = false;
      this.m_WizardPageDataVaultKind.FullPage = false;
      this.m_WizardPageDataVaultKind.HelpVisible = false;
      this.m_WizardPageDataVaultKind.LayoutName = "Card1";
      this.m_WizardPageDataVaultKind.Name = "m_WizardPageDataVaultKind";
      this.m_WizardPageDataVaultKind.NextPage = this.m_WizardPageOracle;
      this.m_WizardPageDataVaultKind.PreviousPage = null;
      this.m_WizardPageDataVaultKind.ValidatePage += new System.ComponentModel.CancelEventHandler(this.OnDataVaultKindValidatePage);
      this.m_WizardPageDataVaultKind.PageLoad += new System.EventHandler(this.OnDataVaultKindPageLoad);
      // 
      // m_LabelOracleDataVault
      // 
      resources.ApplyResources(this.m_LabelOracleDataVault, "m_LabelOracleDataVault");
      this.m_LabelOracleDataVault.Name = "m_LabelOracleDataVault";
      // 
      // m_RadioButtonOracleDataVault
      // 
      resources.ApplyResources(this.m_RadioButtonOracleDataVault, "m_RadioButtonOracleDataVault");
      this.m_RadioButtonOracleDataVault.Name = "m_RadioButtonOracleDataVault";
      this.m_RadioButtonOracleDataVault.TabStop = true;
      this.m_RadioButtonOracleDataVault.UseVisualStyleBackColor = true;
      this.m_RadioButtonOracleDataVault.Click += new System.EventHandler(this.OnOracleDataVaultSelected);
      // 
      // m_LabelNetworkDataVault
      // 
      resources.ApplyResources(this.m_LabelNetworkDataVault, "m_LabelNetworkDataVault");
      this.m_LabelNetworkDataVault.Name = "m_LabelNetworkDataVault";
      // 
      // m_LabelStandardDataVault
      // 
      resources.ApplyResources(this.m_LabelStandardDataVault, "m_LabelStandardDataVault");
      this.m_LabelStandardDataVault.Name = "m_LabelStandardDataVault";
      // 
      // m_RadioButtonNetworkDataVault
      // 
      resources.ApplyResources(this.m_RadioButtonNetworkDataVault, "m_RadioButtonNetworkDataVault");
      this.m_RadioButtonNetworkDataVault.Name = "m_RadioButtonNetworkDataVault";
      this.m_RadioButtonNetworkDataVault.UseVisualStyleBackColor = true;
      this.m_RadioButtonNetworkDataVault.Click += new System.EventHandler(this.OnNetworkDataVaultSelected);
      // 
      // m_RadioButtonStandardDataVault
      // 
      resources.ApplyResources(this.m_RadioButtonStandardDataVault, "m_RadioButtonStandardDataVault");
      this.m_RadioButtonStandardDataVault.Checked = true;
      this.m_RadioButtonStandardDataVault.Name = "m_RadioButtonStandardDataVault";
      this.m_RadioButtonStandardDataVault.TabStop = true;
      this.m_RadioButtonStandardDataVault.UseVisualStyleBackColor = true;
      this.m_RadioButtonStandardDataVault.Click += new System.EventHandler(this.OnStandardDataVaultSelected);
      // 
      // m_LabelInCompatibleDataVaultType
      // 
      resources.ApplyResources(this.m_LabelInCompatibleDataVaultType, "m_LabelInCompatibleDataVaultType");
      this.m_LabelInCompatibleDataVaultType.Name = "m_LabelInCompatibleDataVaultType";
      // 
      // m_WizardPageDatabaseServer
      // 
      this.m_WizardPageDatabaseServer.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.m_WizardPageDatabaseServer.Controls.Add(this.m_GroupBoxServerLogon);
      this.m_WizardPageDatabaseServer.Controls.Add(this.m_ComboBoxDatabaseServer);
      this.m_WizardPageDatabaseServer.Controls.Add(this.m_LabelDatabaseServer);
      resources.ApplyResources(this.m_WizardPageDatabaseServer, "m_WizardPageDatabaseServer");
      this.m_WizardPageDatabaseServer.FinishEnabled = false;
      this.m_WizardPageDatabaseServer.FinishVisible = false;
      this.m_WizardPageDatabaseServer.FullPage = false;
      this.m_WizardPageDatabaseServer.HelpVisible = false;
      this.m_WizardPageDatabaseServer.LayoutName = "Card2";
      this.m_WizardPageDatabaseServer.Name = "m_WizardPageDatabaseServer";
      this.m_WizardPageDatabaseServer.NextPage = this.m_WizardPageDatabaseConnection;
      this.m_WizardPageDatabaseServer.PreviousPage = this.m_WizardPageDataVaultKind;
      this.m_WizardPageDatabaseServer.ValidatePage += new System.ComponentModel.CancelEventHandler(this.OnDatabaseServerValidatePage);
      this.m_WizardPageDatabaseServer.PageLoad += new System.EventHandler(this.OnDatabaseServerPageLoad);
      // 
      // m_GroupBoxServerLogon
      // 
      resources.ApplyResources(this.m_GroupBoxServerLogon, "m_GroupBoxServerLogon");
      this.m_GroupBoxServerLogon.Controls.Add(this.m_TextBoxPassword);
      this.m_GroupBoxServerLogon.Controls.Add(this.m_LabelPassword);
      this.m_GroupBoxServerLogon.Controls.Add(this.m_TextBoxUserName);
      this.m_GroupBoxServerLogon.Controls.Add(this.m_LabelUserName);
      this.m_GroupBoxServerLogon.Controls.Add(this.m_RadioButtonSqlServerAuthentication);
      this.m_GroupBoxServerLogon.Controls.Add(this.m_RadioButtonWindowsAuthentication);
      this.m_GroupBoxServerLogon.Name = "m_GroupBoxServerLogon";
      this.m_GroupBoxServerLogon.TabStop = false;
      // 
      // m_TextBoxPassword
      // 
      resources.ApplyResources(this.m_TextBoxPassword, "m_TextBoxPassword");
      this.m_TextBoxPassword.Name = "m_TextBoxPassword";
      this.m_TextBoxPassword.UseSystemPasswordChar = true;
      // 
      // m_CheckboxInCompatibleDataVaultType
      // 
      resources.ApplyResources(this.m_CheckboxInCompatibleDataVaultType, "m_CheckboxInCompatibleDataVaultType");
      this.m_CheckboxInCompatibleDataVaultType.Name = "m_CheckboxInCompatibleDataVaultType";
      this.m_CheckboxInCompatibleDataVaultType.UseVisualStyleBackColor = true;
      // 
      // m_LabelPassword
      // 
      resources.ApplyResources(this.m_LabelPassword, "m_LabelPassword");
      this.m_LabelPassword.Name = "m_LabelPassword";
      // 
      // m_TextBoxUserName
      // 
      resources.ApplyResources(this.m_TextBoxUserName, "m_TextBoxUserName");
      this.m_TextBoxUserName.Name = "m_TextBoxUserName";
      // 
      // m_LabelUserName
      // 
      resources.ApplyResources(this.m_LabelUserName, "m_LabelUserName");
      this.m_LabelUserName.Name = "m_LabelUserName";
      // 
      // m_RadioButtonSqlServerAuthentication
      // 
      resources.ApplyResources(this.m_RadioButtonSqlServerAuthentication, "m_RadioButtonSqlServerAuthentication");
      this.m_RadioButtonSqlServerAuthentication.Checked = true;
      this.m_RadioButtonSqlServerAuthentication.Name = "m_RadioButtonSqlServerAuthentication";
      this.m_RadioButtonSqlServerAuthentication.TabStop = true;
      this.m_RadioButtonSqlServerAuthentication.UseVisualStyleBackColor = true;
      this.m_RadioButtonSqlServerAuthentication.Click += new System.EventHandler(this.OnUseSQLServerAuthenticationClicked);
      // 
      // m_RadioButtonWindowsAuthentication
      // 
      resources.ApplyResources(this.m_RadioButtonWindowsAuthentication, "m_RadioButtonWindowsAuthentication");
      this.m_RadioButtonWindowsAuthentication.Name = "m_RadioButtonWindowsAuthentication";
      this.m_RadioButtonWindowsAuthentication.UseVisualStyleBackColor = true;
      this.m_RadioButtonWindowsAuthentication.Click += new System.EventHandler(this.OnUseWindowsAuthenticationClicked);
      // 
      // m_ComboBoxDatabaseServer
      // 
      resources.ApplyResources(this.m_ComboBoxDatabaseServer, "m_ComboBoxDatabaseServer");
      this.m_ComboBoxDatabaseServer.FormattingEnabled = true;
      this.m_ComboBoxDatabaseServer.Name = "m_ComboBoxDatabaseServer";
      this.m_ComboBoxDatabaseServer.Sorted = true;
      this.m_ComboBoxDatabaseServer.DropDown += new System.EventHandler(this.OnDatabaseServerComboBoxDropDown);
      this.m_ComboBoxDatabaseServer.Validating += new System.ComponentModel.CancelEventHandler(this.OnDatabaseServerValidating);
      // 
      // m_LabelDatabaseServer
      // 
      resources.ApplyResources(this.m_LabelDatabaseServer, "m_LabelDatabaseServer");
      this.m_LabelDatabaseServer.Name = "m_LabelDatabaseServer";
      // 
      // m_WizardPageDatabaseConnection
      // 
      this.m_WizardPageDatabaseConnection.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.m_WizardPageDatabaseConnection.Controls.Add(this.m_TextBoxConnectionString);
      this.m_WizardPageDatabaseConnection.Controls.Add(this.m_LabelConnectionString);
      this.m_WizardPageDatabaseConnection.Controls.Add(this.m_ComboBoxDatabase);
      this.m_WizardPageDatabaseConnection.Controls.Add(this.m_LabelDatabase);
      resources.ApplyResources(this.m_WizardPageDatabaseConnection, "m_WizardPageDatabaseConnection");
      this.m_WizardPageDatabaseConnection.FinishEnabled = false;
      this.m_WizardPageDatabaseConnection.FinishVisible = false;
      this.m_WizardPageDatabaseConnection.FullPage = false;
      this.m_WizardPageDatabaseConnection.HelpVisible = false;
      this.m_WizardPageDatabaseConnection.LayoutName = "Card3";
      this.m_WizardPageDatabaseConnection.Name = "m_WizardPageDatabaseConnection";
      this.m_WizardPageDatabaseConnection.NextPage = this.m_WizardPageDataVaultOptions;
      this.m_WizardPageDatabaseConnection.PreviousPage = this.m_WizardPageDatabaseServer;
      this.m_WizardPageDatabaseConnection.BackClick += new System.EventHandler(this.OnDatabaseConnectionPageBack);
      this.m_WizardPageDatabaseConnection.FinishClick += new System.EventHandler(this.OnDatabaseConnectionPageFinish);
      this.m_WizardPageDatabaseConnection.ValidatePage += new System.ComponentModel.CancelEventHandler(this.OnDatabaseConnectionValidatePage);
      this.m_WizardPageDatabaseConnection.PageLoad += new System.EventHandler(this.OnDatabaseConnectionPageLoad);
      // 
      // m_TextBoxConnectionString
      // 
      resources.ApplyResources(this.m_TextBoxConnectionString, "m_TextBoxConnectionString");
      this.m_TextBoxConnectionString.Name = "m_TextBoxConnectionString";
      this.m_TextBoxConnectionString.TextChanged += new System.EventHandler(this.OnConnectionStringTextChanged);
      // 
      // m_LabelConnectionString
      // 
      resources.ApplyResources(this.m_LabelConnectionString, "m_LabelConnectionString");
      this.m_LabelConnectionString.Name = "m_LabelConnectionString";
      // 
      // m_ComboBoxDatabase
      // 
      resources.ApplyResources(this.m_ComboBoxDatabase, "m_ComboBoxDatabase");
      this.m_ComboBoxDatabase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_ComboBoxDatabase.FormattingEnabled = true;
      this.m_ComboBoxDatabase.Name = "m_ComboBoxDatabase";
      this.m_ComboBoxDatabase.Sorted = true;
      this.m_ComboBoxDatabase.DropDown += new System.EventHandler(this.OnDatabaseComboBoxDropDown);
      this.m_ComboBoxDatabase.SelectedIndexChanged += new System.EventHandler(this.OnComboBoxDatabaseSelectedIndexChanged);
      // 
      // m_LabelDatabase
      // 
      resources.ApplyResources(this.m_LabelDatabase, "m_LabelDatabase");
      this.m_LabelDatabase.Name = "m_LabelDatabase";
      // 
      // m_WizardPageDataVaultOptions
      // 
      this.m_WizardPageDataVaultOptions.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.m_WizardPageDataVaultOptions.CancelOverFinish = false;
      this.m_WizardPageDataVaultOptions.Controls.Add(this.m_CheckBoxEnableCloudSynchronization);
      this.m_WizardPageDataVaultOptions.Controls.Add(this.m_CheckBoxEnableAuditTrailEvents);
      this.m_WizardPageDataVaultOptions.Controls.Add(this.m_ComboBoxOrganizationalUnit);
      this.m_WizardPageDataVaultOptions.Controls.Add(this.m_LabelOrganizationalUnit);
      this.m_WizardPageDataVaultOptions.Controls.Add(this.m_ButtonBrowsePath);
      this.m_WizardPageDataVaultOptions.Controls.Add(this.m_TextBoxPath);
      this.m_WizardPageDataVaultOptions.Controls.Add(this.m_LabelPath);
      this.m_WizardPageDataVaultOptions.Controls.Add(this.m_CheckBoxEnablePrivilegedActions);
      this.m_WizardPageDataVaultOptions.Controls.Add(this.m_CheckBoxGlpMode);
      this.m_WizardPageDataVaultOptions.Controls.Add(this.m_TextBoxDataVaultName);
      this.m_WizardPageDataVaultOptions.Controls.Add(this.m_LabelDataVaultName);
      resources.ApplyResources(this.m_WizardPageDataVaultOptions, "m_WizardPageDataVaultOptions");
      this.m_WizardPageDataVaultOptions.FullPage = false;
      this.m_WizardPageDataVaultOptions.HelpVisible = false;
      this.m_WizardPageDataVaultOptions.LayoutName = "Card5";
      this.m_WizardPageDataVaultOptions.Name = "m_WizardPageDataVaultOptions";
      this.m_WizardPageDataVaultOptions.NextEnabled = false;
      this.m_WizardPageDataVaultOptions.NextPage = null;
      this.m_WizardPageDataVaultOptions.NextVisible = false;
      this.m_WizardPageDataVaultOptions.PreviousPage = this.m_WizardPageOracle;
      this.m_WizardPageDataVaultOptions.FinishClick += new System.EventHandler(this.OnFinishDataVaultOptionsPage);
      this.m_WizardPageDataVaultOptions.ValidatePage += new System.ComponentModel.CancelEventHandler(this.OnDataVaultOptionsValidatePage);
      this.m_WizardPageDataVaultOptions.PageLoad += new System.EventHandler(this.OnDataVaultOptionsPageLoad);
      // 
      // m_CheckBoxEnableCloudSynchronization
      // 
      resources.ApplyResources(this.m_CheckBoxEnableCloudSynchronization, "m_CheckBoxEnableCloudSynchronization");
      this.m_CheckBoxEnableCloudSynchronization.Name = "m_CheckBoxEnableCloudSynchronization";
      this.m_CheckBoxEnableCloudSynchronization.UseVisualStyleBackColor = true;
      // 
      // m_CheckBoxEnableAuditTrailEvents
      // 
      resources.ApplyResources(this.m_CheckBoxEnableAuditTrailEvents, "m_CheckBoxEnableAuditTrailEvents");
      this.m_CheckBoxEnableAuditTrailEvents.Name = "m_CheckBoxEnableAuditTrailEvents";
      this.m_CheckBoxEnableAuditTrailEvents.UseVisualStyleBackColor = true;
      // 
      // m_ComboBoxOrganizationalUnit
      // 
      resources.ApplyResources(this.m_ComboBoxOrganizationalUnit, "m_ComboBoxOrganizationalUnit");
      this.m_ComboBoxOrganizationalUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_ComboBoxOrganizationalUnit.FormattingEnabled = true;
      this.m_ComboBoxOrganizationalUnit.Name = "m_ComboBoxOrganizationalUnit";
      // 
      // m_LabelOrganizationalUnit
      // 
      resources.ApplyResources(this.m_LabelOrganizationalUnit, "m_LabelOrganizationalUnit");
      this.m_LabelOrganizationalUnit.Name = "m_LabelOrganizationalUnit";
      // 
      // m_ButtonBrowsePath
      // 
      resources.ApplyResources(this.m_ButtonBrowsePath, "m_ButtonBrowsePath");
      this.m_ButtonBrowsePath.Name = "m_ButtonBrowsePath";
      this.m_ButtonBrowsePath.UseVisualStyleBackColor = true;
      this.m_ButtonBrowsePath.Click += new System.EventHandler(this.OnBrowsePath);
      // 
      // m_TextBoxPath
      // 
      resources.ApplyResources(this.m_TextBoxPath, "m_TextBoxPath");
      this.m_TextBoxPath.Name = "m_TextBoxPath";
      this.m_TextBoxPath.Validating += new System.ComponentModel.CancelEventHandler(this.OnPathValidating);
      // 
      // m_LabelPath
      // 
      resources.ApplyResources(this.m_LabelPath, "m_LabelPath");
      this.m_LabelPath.Name = "m_LabelPath";
      // 
      // m_CheckBoxEnablePrivilegedActions
      // 
      resources.ApplyResources(this.m_CheckBoxEnablePrivilegedActions, "m_CheckBoxEnablePrivilegedActions");
      this.m_CheckBoxEnablePrivilegedActions.Name = "m_CheckBoxEnablePrivilegedActions";
      this.m_CheckBoxEnablePrivilegedActions.UseVisualStyleBackColor = true;
      // 
      // m_CheckBoxGlpMode
      // 
      resources.ApplyResources(this.m_CheckBoxGlpMode, "m_CheckBoxGlpMode");
      this.m_CheckBoxGlpMode.Checked = true;
      this.m_CheckBoxGlpMode.CheckState = System.Windows.Forms.CheckState.Checked;
      this.m_CheckBoxGlpMode.Name = "m_CheckBoxGlpMode";
      this.m_CheckBoxGlpMode.UseVisualStyleBackColor = true;
      this.m_CheckBoxGlpMode.Click += new System.EventHandler(this.OnGlpModeClicked);
      // 
      // m_TextBoxDataVaultName
      // 
      resources.ApplyResources(this.m_TextBoxDataVaultName, "m_TextBoxDataVaultName");
      this.m_TextBoxDataVaultName.Name = "m_TextBoxDataVaultName";
      this.m_TextBoxDataVaultName.TextChanged += new System.EventHandler(this.OnDataVaultNameChanged);
      this.m_TextBoxDataVaultName.Validating += new System.ComponentModel.CancelEventHandler(this.OnDataVaultNameValidating);
      this.m_TextBoxDataVaultName.Validated += new System.EventHandler(this.OnDataVaultNameValidated);
      // 
      // m_LabelDataVaultName
      // 
      resources.ApplyResources(this.m_LabelDataVaultName, "m_LabelDataVaultName");
      this.m_LabelDataVaultName.Name = "m_LabelDataVaultName";
      // 
      // m_WizardPageOracle
      // 
      this.m_WizardPageOracle.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.m_WizardPageOracle.Controls.Add(this.m_CheckBoxEditOracleConnectionString);
      this.m_WizardPageOracle.Controls.Add(this.m_TextBoxOracleConnectionString);
      this.m_WizardPageOracle.Controls.Add(this.m_TextBoxOracleSchema);
      this.m_WizardPageOracle.Controls.Add(this.m_LabelOracleSchema);
      this.m_WizardPageOracle.Controls.Add(this.m_TextBoxOraclePassword);
      this.m_WizardPageOracle.Controls.Add(this.m_LabelOraclePassword);
      this.m_WizardPageOracle.Controls.Add(this.m_TextBoxOracleUserId);
      this.m_WizardPageOracle.Controls.Add(this.m_LabelOracleUserId);
      this.m_WizardPageOracle.Controls.Add(this.m_TextBoxOracleDataSource);
      this.m_WizardPageOracle.Controls.Add(this.m_LabelOracleDataSource);
      resources.ApplyResources(this.m_WizardPageOracle, "m_WizardPageOracle");
      this.m_WizardPageOracle.FinishEnabled = false;
      this.m_WizardPageOracle.FinishVisible = false;
      this.m_WizardPageOracle.FullPage = false;
      this.m_WizardPageOracle.HelpVisible = false;
      this.m_WizardPageOracle.LayoutName = "Card4";
      this.m_WizardPageOracle.Name = "m_WizardPageOracle";
      this.m_WizardPageOracle.NextPage = this.m_WizardPageDataVaultOptions;
      this.m_WizardPageOracle.PreviousPage = this.m_WizardPageDataVaultKind;
      this.m_WizardPageOracle.BackClick += new System.EventHandler(this.OnOraclePageBack);
      this.m_WizardPageOracle.FinishClick += new System.EventHandler(this.OnOraclePageFinish);
      this.m_WizardPageOracle.ValidatePage += new System.ComponentModel.CancelEventHandler(this.OnValidateOraclePage);
      this.m_WizardPageOracle.PageLoad += new System.EventHandler(this.OnOraclePageLoad);
      // 
      // m_CheckBoxEditOracleConnectionString
      // 
      resources.ApplyResources(this.m_CheckBoxEditOracleConnectionString, "m_CheckBoxEditOracleConnectionString");
      this.m_CheckBoxEditOracleConnectionString.Name = "m_CheckBoxEditOracleConnectionString";
      this.m_CheckBoxEditOracleConnectionString.UseVisualStyleBackColor = true;
      this.m_CheckBoxEditOracleConnectionString.Click += new System.EventHandler(this.OnEditOracleConnectionStringClicked);
      // 
      // m_TextBoxOracleConnectionString
      // 
      resources.ApplyResources(this.m_TextBoxOracleConnectionString, "m_TextBoxOracleConnectionString");
      this.m_TextBoxOracleConnectionString.Name = "m_TextBoxOracleConnectionString";
      this.m_TextBoxOracleConnectionString.TextChanged += new System.EventHandler(this.OnOracleConnectionStringTextChanged);
      // 
      // m_TextBoxOracleSchema
      // 
      resources.ApplyResources(this.m_TextBoxOracleSchema, "m_TextBoxOracleSchema");
      this.m_TextBoxOracleSchema.Name = "m_TextBoxOracleSchema";
      // 
      // m_LabelOracleSchema
      // 
      resources.ApplyResources(this.m_LabelOracleSchema, "m_LabelOracleSchema");
      this.m_LabelOracleSchema.Name = "m_LabelOracleSchema";
      // 
      // m_TextBoxOraclePassword
      // 
      resources.ApplyResources(this.m_TextBoxOraclePassword, "m_TextBoxOraclePassword");
      this.m_TextBoxOraclePassword.Name = "m_TextBoxOraclePassword";
      this.m_TextBoxOraclePassword.UseSystemPasswordChar = true;
      // 
      // m_LabelOraclePassword
      // 
      resources.ApplyResources(this.m_LabelOraclePassword, "m_LabelOraclePassword");
      this.m_LabelOraclePassword.Name = "m_LabelOraclePassword";
      // 
      // m_TextBoxOracleUserId
      // 
      resources.ApplyResources(this.m_TextBoxOracleUserId, "m_TextBoxOracleUserId");
      this.m_TextBoxOracleUserId.Name = "m_TextBoxOracleUserId";
      this.m_TextBoxOracleUserId.TextChanged += new System.EventHandler(this.OnOracleUserIdTextChanged);
      this.m_TextBoxOracleUserId.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidatingOracleUserId);
      // 
      // m_LabelOracleUserId
      // 
      resources.ApplyResources(this.m_LabelOracleUserId, "m_LabelOracleUserId");
      this.m_LabelOracleUserId.Name = "m_LabelOracleUserId";
      // 
      // m_TextBoxOracleDataSource
      // 
      resources.ApplyResources(this.m_TextBoxOracleDataSource, "m_TextBoxOracleDataSource");
      this.m_TextBoxOracleDataSource.Name = "m_TextBoxOracleDataSource";
      this.m_TextBoxOracleDataSource.TextChanged += new System.EventHandler(this.OnOracleDataSourceTextChanged);
      this.m_TextBoxOracleDataSource.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidatingOracleDataSource);
      // 
      // m_LabelOracleDataSource
      // 
      resources.ApplyResources(this.m_LabelOracleDataSource, "m_LabelOracleDataSource");
      this.m_LabelOracleDataSource.Name = "m_LabelOracleDataSource";
      // 
      // m_ErrorProvider
      // 
      this.m_ErrorProvider.ContainerControl = this;
      // 
      // m_InfoProvider
      // 
      this.m_InfoProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
      this.m_InfoProvider.ContainerControl = this;
      // 
      // DataVaultSetupWizard
      // 
      this.AcceptButton = this.m_WizardControl.FinishButton;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.m_WizardControl.CancelButton;
      this.Controls.Add(this.m_WizardControl);
      this.HelpButton = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DataVaultSetupWizard";
      this.ShowInTaskbar = false;
      this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnHelpClicked);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
      ((System.ComponentModel.ISupportInitialize)(this.m_WizardControl.GridBagLayout)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WizardControl)).EndInit();
      this.m_WizardControl.ResumeLayout(false);
      this.m_WizardControl.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_PictureBanner)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_GradientPanel)).EndInit();
      this.m_GradientPanel.ResumeLayout(false);
      this.m_GradientPanel.PerformLayout();
      this.m_WizardContainer.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_WizardPageDataVaultKind)).EndInit();
      this.m_WizardPageDataVaultKind.ResumeLayout(false);
      this.m_WizardPageDataVaultKind.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_WizardPageDatabaseServer)).EndInit();
      this.m_WizardPageDatabaseServer.ResumeLayout(false);
      this.m_WizardPageDatabaseServer.PerformLayout();
      this.m_GroupBoxServerLogon.ResumeLayout(false);
      this.m_GroupBoxServerLogon.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_WizardPageDatabaseConnection)).EndInit();
      this.m_WizardPageDatabaseConnection.ResumeLayout(false);
      this.m_WizardPageDatabaseConnection.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_WizardPageDataVaultOptions)).EndInit();
      this.m_WizardPageDataVaultOptions.ResumeLayout(false);
      this.m_WizardPageDataVaultOptions.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_WizardPageOracle)).EndInit();
      this.m_WizardPageOracle.ResumeLayout(false);
      this.m_WizardPageOracle.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_InfoProvider)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    /// <summary>
    /// Owns the error providers, tooltip and wizard pages created with it, so Dispose releases
    /// them.
    /// </summary>
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// The handlers above rewire its page links at run time, so the designer's NextPage and
    /// PreviousPage values are only a starting point.
    /// </summary>
    private Syncfusion.Windows.Forms.Tools.WizardControl m_WizardControl;
    private Syncfusion.Windows.Forms.Tools.GradientPanel m_GradientPanel;
    private Syncfusion.Windows.Forms.Tools.WizardContainer m_WizardContainer;
    /// <summary>
    /// Each page's navigation links are replaced by the page-load and selection handlers depending
    /// on mode and kind.
    /// </summary>
    private Syncfusion.Windows.Forms.Tools.WizardControlPage m_WizardPageDataVaultKind;
    private Syncfusion.Windows.Forms.Tools.WizardControlPage m_WizardPageDatabaseServer;
    private Syncfusion.Windows.Forms.Tools.WizardControlPage m_WizardPageDatabaseConnection;
    private Syncfusion.Windows.Forms.Tools.WizardControlPage m_WizardPageDataVaultOptions;
    private System.Windows.Forms.Label m_LabelPageTitle;
    private System.Windows.Forms.PictureBox m_PictureBanner;
    private System.Windows.Forms.Label m_LabelPageDescription;
    private System.Windows.Forms.RadioButton m_RadioButtonStandardDataVault;
    private System.Windows.Forms.Label m_LabelNetworkDataVault;
    private System.Windows.Forms.Label m_LabelStandardDataVault;
    private System.Windows.Forms.Label m_LabelDataVaultName;
    private System.Windows.Forms.TextBox m_TextBoxDataVaultName;
    private System.Windows.Forms.CheckBox m_CheckBoxEnablePrivilegedActions;
    /// <summary>
    /// Checked in the designer; it gates versioning, item audit trail and the two dependent
    /// options.
    /// </summary>
    private System.Windows.Forms.CheckBox m_CheckBoxGlpMode;
    private System.Windows.Forms.Button m_ButtonBrowsePath;
    private System.Windows.Forms.TextBox m_TextBoxPath;
    private System.Windows.Forms.Label m_LabelPath;
    private System.Windows.Forms.RadioButton m_RadioButtonNetworkDataVault;
    /// <summary>
    /// Marks field errors; each Validate method sets or clears only its own control's entry.
    /// </summary>
    private System.Windows.Forms.ErrorProvider m_ErrorProvider;
    /// <summary>
    /// A second ErrorProvider used for information with its own icon; it is cleared on every
    /// options page load.
    /// </summary>
    private System.Windows.Forms.ErrorProvider m_InfoProvider;
    private System.Windows.Forms.Label m_LabelDatabaseServer;
    private System.Windows.Forms.GroupBox m_GroupBoxServerLogon;
    private System.Windows.Forms.ComboBox m_ComboBoxDatabaseServer;
    private System.Windows.Forms.RadioButton m_RadioButtonWindowsAuthentication;
    private System.Windows.Forms.RadioButton m_RadioButtonSqlServerAuthentication;
    private System.Windows.Forms.TextBox m_TextBoxPassword;
    private System.Windows.Forms.Label m_LabelPassword;
    private System.Windows.Forms.TextBox m_TextBoxUserName;
    private System.Windows.Forms.Label m_LabelUserName;
    /// <summary>
    /// Sorted drop-down list of database names, read through SelectedDatabase.
    /// </summary>
    private System.Windows.Forms.ComboBox m_ComboBoxDatabase;
    private System.Windows.Forms.Label m_LabelDatabase;
    /// <summary>
    /// The box behind m_SqlConnectionStringTextBoxController; every text change sets
    /// m_ChangedSqlServerConnectionString.
    /// </summary>
    private System.Windows.Forms.TextBox m_TextBoxConnectionString;
    private System.Windows.Forms.Label m_LabelConnectionString;
    private System.Windows.Forms.RadioButton m_RadioButtonOracleDataVault;
    private Syncfusion.Windows.Forms.Tools.WizardControlPage m_WizardPageOracle;
    /// <summary>
    /// The hand-edited Oracle string, enabled only while m_CheckBoxEditOracleConnectionString is
    /// checked.
    /// </summary>
    private System.Windows.Forms.TextBox m_TextBoxOracleConnectionString;
    private System.Windows.Forms.TextBox m_TextBoxOracleSchema;
    private System.Windows.Forms.Label m_LabelOracleSchema;
    private System.Windows.Forms.TextBox m_TextBoxOraclePassword;
    private System.Windows.Forms.Label m_LabelOraclePassword;
    private System.Windows.Forms.TextBox m_TextBoxOracleUserId;
    private System.Windows.Forms.Label m_LabelOracleUserId;
    private System.Windows.Forms.TextBox m_TextBoxOracleDataSource;
    private System.Windows.Forms.Label m_LabelOracleDataSource;
    private System.Windows.Forms.CheckBox m_CheckBoxEditOracleConnectionString;
    private System.Windows.Forms.Label m_LabelOracleDataVault;
    private System.Windows.Forms.Label m_LabelOrganizationalUnit;
    /// <summary>
    /// Index 0 is the default-unit label; the later items are unit names.
    /// </summary>
    private System.Windows.Forms.ComboBox m_ComboBoxOrganizationalUnit;
    private System.Windows.Forms.CheckBox m_CheckBoxEnableAuditTrailEvents;
    private System.Windows.Forms.CheckBox m_CheckBoxEnableCloudSynchronization;
    private System.Windows.Forms.ToolTip m_ToolTip;
    /// <summary>
    /// Sent as UseNewestIncompatibleSchema when creating; hidden when mounting.
    /// </summary>
    private System.Windows.Forms.CheckBox m_CheckboxInCompatibleDataVaultType;
    private System.Windows.Forms.Label m_LabelInCompatibleDataVaultType;
    /// <summary>
    /// Created in the constructor after InitializeComponent and not added to the component
    /// container.
    /// </summary>
    private ConnectionStringTextBoxController m_SqlConnectionStringTextBoxController;
  }
}
