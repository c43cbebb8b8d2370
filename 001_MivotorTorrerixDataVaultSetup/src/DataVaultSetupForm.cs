/*
 * Shows the data vaults of the local data-source host in a list and lets the user create, mount,
 * dismount, rename, configure and schema-upgrade them. OnLoad resolves the host name and, only for
 * a local host, fetches DataSourceHost from the item cache. The first OnActivated fills the list,
 * and every later change goes through RefreshDataVaultList, which reloads the host and rebuilds
 * the items. Each item's schema column is then filled by background queries on two task
 * schedulers, whose results come back to the UI thread and re-evaluate the buttons. An inactivity
 * monitor and a system-menu command both lock the client through LockClient.
 */
#define CODE_ANALYSIS

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Permissions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using log4net;
using Syncfusion.Windows.Forms;
using Mivotor.Torrerix.CommonControls;
using Mivotor.Torrerix.CommonControls.InactivityMonitor;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Common.UserManagement.Core;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Chromeleon6DataAccess.DataVaultManagementClient;
using Mivotor.Torrerix.Data.Common;
using Mivotor.Torrerix.Data.Configuration;
using Mivotor.Torrerix.Data.DataVaultManagementClient;
using Mivotor.Torrerix.Data.Common.Exceptions;
using Mivotor.Torrerix.DataVaultSetup.Properties;
using Mivotor.Torrerix.Help;
using Mivotor.Torrerix.UserInterface.ServiceBindingComponents;
using Mivotor.Torrerix.UserManager.UserInterface.PrivilegedAction;
using Mivotor.Common.Controls;
using Mivotor.Common.Utilities;

namespace Mivotor.Torrerix.DataVaultSetup {
	public class DataVaultSetupForm : Office2007Form {
		/// <summary>
		/// Keys under which the constructor registers the four 16x16 icons in m_DataVaultImageList.
		/// They are internal so other code in the assembly can pick an icon by key.
		/// </summary>
		internal const string Cm7DataVaultImageKey = "cm7";
		internal const string Cm6DataVaultImageKey = "cm6";
		internal const string XVaultImageKey = "XV";
		internal const string DataVaultNotAvailableImageKey = "na";
		/// <summary>
		/// InitializeComponent adds the name column first and the schema column second, so the
		/// schema sub-item sits at index 1.
		/// </summary>
		internal const int ColumnIndexDatabaseSchema = 1; // see InitializeComponent
		/// <summary>
		/// Command ID of the lock item that OnHandleCreated appends to the window's system menu.
		/// WndProc compares incoming messages against it.
		/// </summary>
		private const int MENU_ID_LOCK_CLIENT = 32000;
		private static readonly log4net.ILog sm_Log = LogManager.GetLogger(Data.Common.LogNames.ShortName(typeof(DataVaultSetupForm)));

		private readonly IDataVaultManagementClient m_ManagementClient;
		private readonly IChromeleon6DataVaultManagementClient m_Chromeleon6DataVaultManagementClient;
		/// <summary>
		/// Makes OnActivated load the list only once. It is set before InitDataVaultList, so a
		/// failing load is not retried on every later activation.
		/// </summary>
		private bool m_Initialised;

		private LicenseRetriever m_LicenseRetriever;
		private Help.HelpManager m_HelpManager;
		private ImageList m_DataVaultImageList;
		private string m_DataVaultHostName;
		/// <summary>
		/// Supplies the two schedulers used for schema queries, one for local vaults and one for
		/// multi-user vaults. RefreshDataVaultList restarts them and Dispose releases them.
		/// </summary>
		private BackgroundItemCacheTaskSchedulers m_TaskSchedulers;

		private SystemMenuHelper m_SystemMenu;
		private InactivityMonitor m_InactivityMonitor;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button m_ButtonClose;
		private System.Windows.Forms.Label m_LabelDataVaults;
		private System.Windows.Forms.ListView m_ListViewDataVaults;
		private System.Windows.Forms.ColumnHeader m_ColumnHeaderName;
		private System.Windows.Forms.Button m_ButtonCreate;
		private System.Windows.Forms.Button m_ButtonMount;
		private System.Windows.Forms.Button m_ButtonMountChromeleon6;
		private System.Windows.Forms.Button m_ButtonDismount;
		private System.Windows.Forms.Button m_ButtonHelp;
		private System.Windows.Forms.ColumnHeader m_ColumnHeaderDatabaseSchema;
		private System.Windows.Forms.Button m_ButtonUpgradeSchema;
		private System.Windows.Forms.Button m_ButtonRefresh;
		private System.Windows.Forms.Button m_ButtonConfigure;
		private System.Windows.Forms.Button m_ButtonServiceSettings;
		private System.Windows.Forms.Button m_ButtonShowAuditTrail;

		/// <summary>
		/// The schedulers are created first so they exist before any list load can queue work. The
		/// services are resolved last and are never replaced afterwards.
		/// </summary>
		public DataVaultSetupForm() {
			m_LicenseRetriever = new LicenseRetriever();

			// Threads with Low Priority creating the items must run STA (WPF requirement)
			m_TaskSchedulers = new BackgroundItemCacheTaskSchedulers();
			m_TaskSchedulers.Create();

			InitializeComponent();

			this.Icon = Resources.DataVaultSetupIcon;

			// Once a sorter is assigned, the ListView orders items through it, using a
			// culture-aware, case-insensitive comparison, instead of through its own Sorting
			// setting.
			IComparer comparer = new ListViewItemComparer(StringComparison.CurrentCultureIgnoreCase);
			m_ListViewDataVaults.ListViewItemSorter = comparer;

			m_DataVaultImageList = new ImageList();
			m_DataVaultImageList.ColorDepth = ColorDepth.Depth32Bit;

			m_DataVaultImageList.Images.Add(Cm7DataVaultImageKey, Resources.DataVault_16x16);
			m_DataVaultImageList.Images.Add(Cm6DataVaultImageKey, Resources.DataVaultCm6_16x16);
			m_DataVaultImageList.Images.Add(XVaultImageKey, Resources.XVault_16x16);
			m_DataVaultImageList.Images.Add(DataVaultNotAvailableImageKey, Resources.DataVaultNotAvailable_16x16);

			// Items only show icons if their ListView has an image list attached.
			m_ListViewDataVaults.SmallImageList = m_DataVaultImageList;

			m_Chromeleon6DataVaultManagementClient = ServiceLocator.GetService<IChromeleon6DataVaultManagementClient>();
			m_ManagementClient = ServiceLocator.GetService<IDataVaultManagementClient>();
		}

		/// <summary>
		/// Can be set before the form is shown. OnLoad replaces a null or empty value with the
		/// local DNS host name.
		/// </summary>
		public string DataVaultHostName {
			get {
				return m_DataVaultHostName;
			}
			set {
				m_DataVaultHostName = value;
			}
		}

		/// <summary>
		/// Set in OnLoad and replaced on every RefreshDataVaultList. It stays null when the host is
		/// remote or loading failed, and that keeps OnActivated from loading the list.
		/// </summary>
		public IDataSourceHost DataSourceHost {
			get;
			private set;
		}

		/// <summary>
		/// Created lazily on the first Start or Stop, using the client-locking duration in effect
		/// at that moment. Its Inactive event locks the client without a cancel option.
		/// </summary>
		private InactivityMonitor InactivityMonitor {
			get {
				if (m_InactivityMonitor == null) {
					m_InactivityMonitor = new InactivityMonitor(LogonData.Policies.ClientLockingDuration);
					m_InactivityMonitor.Inactive += OnClientInactive;
				}
				return m_InactivityMonitor;
			}
		}

		/// <summary>
		/// Brings the window to the front by hiding and minimising it, then showing and restoring
		/// it. A Normal window goes Normal → hidden/Minimized → visible/Normal. A minimised window
		/// is just shown as Normal. The previously active or topmost owned form is then reactivated
		/// so it keeps focus.
		/// </summary>
		public void ShowInForeground() {
			FormWindowState oldWindowState = WindowState;
			Form activeForm = GetActiveOrTopmostForm();
			

			// Restore forground if minimized
			if (oldWindowState == FormWindowState.Minimized) {
				oldWindowState = FormWindowState.Normal;
			}
			else {
				Visible = false;
				WindowState = FormWindowState.Minimized;
			}
			Visible = true;
			WindowState = oldWindowState;
			if (activeForm != null) {
				activeForm.Activate();
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="A data access error should be handled in the topmost method.")]
		protected override void OnLoad(EventArgs e) {
			// Creating a DataVaultHost takes some time
			// Therefore we do this when the main form is loaded, when
			// the main window has been created already.
			if (String.IsNullOrEmpty(DataVaultHostName)) {
				// An unset host name falls back to this machine, so the local-host check below
				// passes by default.
				DataVaultHostName = Dns.GetHostName();
			}
			using (new WaitCursor()) {
				try {
					Cursor.Current = Cursors.WaitCursor;
					// base.OnLoad is inside the try, so exceptions from Load handlers are also
					// shown and end with the form closing.
					base.OnLoad(e);
					// The item cache must exist before ItemCache.GetHost is called.
					SetupItemCacheControl.CreateItemCache();
					if (UriHelper.IsHostLocal(DataVaultHostName)) {
						DataSourceHost = ItemCache.GetHost(DataVaultHostName);
						Text = Text + " - Local Machine";
					}
					else {
						// Remote hosts are refused. The form closes and DataSourceHost stays null.
						ErrorMessageBox.Show(this, Resources.ErrorDataVaultServiceIsRemote);
						Close();
					}
				}
				catch (Exception exception) {
					DisplayErrorMessage(exception);
					Close();
				}
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="Each data access error should be handled in the topmost method.")]
		protected override void OnActivated(EventArgs e) {
			base.OnActivated(e);

			// Skipped when OnLoad left DataSourceHost null, so a refused or failed load never
			// queries vaults.
			if (!m_Initialised && DataSourceHost != null) {
				using (new WaitCursor()) {
					try {
						Cursor.Current = Cursors.WaitCursor;
						// Control.Refresh repaints the form before the potentially slow list load.
						// It is not RefreshDataVaultList.
						Refresh();
						m_Initialised = true;
						InitDataVaultList();
					}
					catch (DataVaultServiceException exception) {
						// A service failure closes the form. Any other error is only shown, which
						// leaves an empty list that the user can reload with F5 or the refresh
						// button.
						ErrorMessageBox.Show(this, exception, Resources.ErrorNoDataVaultService);
						Close();
					}
					catch (Exception exception) {
						DisplayErrorMessage(exception);
					}
				}
			}
		}

		/// <summary>
		/// KeyPreview is true, so this handler sees keys before the focused control does. F2 is
		/// marked handled even when renaming is refused, so the ListView never starts its own edit.
		/// Only accessible local vaults of the ItemCache-checked kind get BeginEdit.
		/// </summary>
		private void OnKeyDown(object sender, KeyEventArgs eventArgs) {
			switch (eventArgs.KeyCode) {
				case Keys.F2:
					if (eventArgs.Modifiers == Keys.None) {
						ListViewItem item = GetSelectedListItem();
						if (item != null){
							if (item.IsDatabaseAccessible()) {
								var dataVault = item.GetDataVault();
								if (dataVault != null && dataVault.IsLocalChromeleon7DataVault()) {
									item.BeginEdit();
								}
							}
						}
						eventArgs.Handled = true;
					}
					break;
				case Keys.F5: //Refresh data vault list
					if (eventArgs.Modifiers == Keys.None) {
						RefreshDataVaultList();
						eventArgs.Handled = true;
					}
					break;
			}
		}

		/// <summary>
		/// The license retriever is nulled after disposal so Dispose does not release it a second
		/// time. The item cache is torn down before all cached items are terminated.
		/// </summary>
		protected override void OnClosed(EventArgs e) {
			if (m_LicenseRetriever != null) {
				m_LicenseRetriever.Dispose();
				m_LicenseRetriever = null;
			}

			SetupItemCacheControl.DisposeItemCache();

			ItemCache.TerminateAll();
			base.OnClosed(e);
		}

		/// <summary>
		/// The system menu needs a window handle, so it is built here. The lock item is enabled
		/// only when user mode is on and a user is logged on.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e) {
			base.OnHandleCreated(e);

			m_SystemMenu = new SystemMenuHelper(this);
			m_SystemMenu.AppendSeparator();
			m_SystemMenu.AppendItem(Resources.MenuLockItem, MENU_ID_LOCK_CLIENT);

			bool canLockClient = LogonData.IsUserModeEnabled && LogonData.IsLoggedOn;
			m_SystemMenu.EnableMenuItem(MENU_ID_LOCK_CLIENT, canLockClient);
		}

		/// <summary>
		/// Inactivity monitoring begins only after the window is first displayed.
		/// </summary>
		protected override void OnShown(EventArgs e) {
			base.OnShown(e);

			StartInactivityMonitor();
		}

		private void OnClientInactive(object sender, EventArgs e) {
			LockClient(canCancel: false);
		}

		[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
		protected override void WndProc(ref Message m) {
			if (SystemMenuHelper.IsMessageOfId(ref m, MENU_ID_LOCK_CLIENT)) {
				OnLockClient();
				return;
			}
			base.WndProc(ref m);
		}

		private void OnLockClient() {
			LockClient(canCancel: false);
		}

		/// <summary>
		/// The monitor is stopped while the unlock dialog is open. OK, or Cancel when cancelling is
		/// allowed, resumes monitoring and keeps the form open. Retry flags a restart and logs off
		/// before closing. Any other result closes the form. The result is returned so callers can
		/// react to it.
		/// </summary>
		public DialogResult LockClient(bool canCancel) {
			StopInactivityMonitor();

			using (var lockForm = new UnlockClientForm()) {
				lockForm.UpdateTitle(Resources.ApplicationName);
				lockForm.CanCancel = canCancel;
				var dialogResult = lockForm.ShowDialog(this);
				if (dialogResult == DialogResult.OK || (canCancel && dialogResult == DialogResult.Cancel)) {
					StartInactivityMonitor();
				}
				else {
					if (dialogResult == DialogResult.Retry) {
						Program.RequiresRestart = true;
						LogonData.DoLogoff();
					}
					Close();
				}
				return dialogResult;
			}
		}

		private void StartInactivityMonitor() {
			// A client-locking duration of 0 or less disables monitoring. Start and Stop check the
			// same condition, so the monitor is never created when locking is off.
			if (LogonData.IsUserModeEnabled && LogonData.IsLoggedOn && (LogonData.Policies.ClientLockingDuration > 0)) {
				InactivityMonitor.Start();
			}
		}

		private void StopInactivityMonitor() {
			if (LogonData.IsUserModeEnabled && LogonData.IsLoggedOn && (LogonData.Policies.ClientLockingDuration > 0)) {
				InactivityMonitor.Stop();
			}
		}

		private void OnHelpClicked(object sender, CancelEventArgs eventArgs) {
			CallHelp();
			// Cancelling the event stops WinForms from entering its "what's this" help mode after
			// showing the topic.
			eventArgs.Cancel = true;
		}

		private void OnHelpButtonClicked(object sender, EventArgs eventArgs) {
			CallHelp();
		}

		private void OnHelpRequested(object sender, HelpEventArgs eventArgs) {
			CallHelp();
		}

		/// <summary>
		/// The help manager is created on first use and reused afterwards.
		/// </summary>
		private void CallHelp() {
			if (m_HelpManager == null) {
				m_HelpManager = new HelpManager();
			}
			m_HelpManager.DisplayTopicId(this, HelpTopicId.DataVaultSetup);
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="Any data access error should be handled in the topmost method.")]
		private void OnCreate(object sender, EventArgs eventArgs) {
			try {
				LogonData.CheckPrivilege("CreateDataVault");

				using (DataVaultSetupWizard wizard = new DataVaultSetupWizard(DataVaultSetupWizard.WizardMode.CreateDataVault, m_LicenseRetriever, DataSourceHost)) {
					if ((wizard.ShowDialog(this) == DialogResult.OK) || (wizard.RefreshDataVaultList)) {
						RefreshDataVaultList();
					}
				}
			}
			catch (Exception exception) {
				DisplayErrorMessage(exception);
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="Any data access error should be handled in the topmost method.")]
		private void OnMount(object sender, EventArgs eventArgs) {
			try {
				LogonData.CheckPrivilege("MountDismountDataVault");

				using (DataVaultSetupWizard wizard = new DataVaultSetupWizard(DataVaultSetupWizard.WizardMode.MountDataVault, m_LicenseRetriever, DataSourceHost)) {
					if ((wizard.ShowDialog(this) == DialogResult.OK) || (wizard.RefreshDataVaultList)) {
						RefreshDataVaultList();
					}
				}
			}
			catch (Exception exception) {
				DisplayErrorMessage(exception);
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="Any data access error should be handled in the topmost method.")]
		private void OnMountChromeleon6(object sender, EventArgs eventArgs) {
			try {
				LogonData.CheckPrivilege("MountDismountDataVault");

				using (Chromeleon6DatasourcesForm form = new Chromeleon6DatasourcesForm()) {
					form.DataVaultManagementClient = m_ManagementClient;
					form.ShowDialog(this);
					if (form.ChangedMountedDatasources) {
						RefreshDataVaultList();
					}
				}
			}
			catch (Exception exception) {
				DisplayErrorMessage(exception);
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="Any data access error should be handled in the topmost method.")]
		private void OnDismount(object sender, EventArgs eventArgs) {
			try {
				List<IDataSource> dataVaults = new List<IDataSource>();

				var privilegesNeeded = new HashSet<string>();
				foreach (ListViewItem item in m_ListViewDataVaults.SelectedItems) {
					IDataSource dataVault = item.GetDataVault();
					if (dataVault != null) {
						dataVaults.Add(dataVault);
						string privilege = dataVault.Type == DataSourceType.Chromeleon6 ?
							PrivilegedActions.DataVault.DismountCM6 : PrivilegedActions.DataVault.Dismount;
						if(!privilegesNeeded.Contains(privilege)) {
							privilegesNeeded.Add(privilege);
						}
					}
				}

				if (dataVaults.Count == 0) {
					// This return, and the one after a declined authorisation, still runs the
					// finally block, so the list is reloaded on every path.
					return;
				}

				PrivilegedActionResult paResult = Utilities.AuthorizeAndComment(privilegesNeeded);
				if (!paResult.IsAuthorized) {
					return;
				}

				using (new WaitCursor()) {
					foreach (IDataSource dataVault in dataVaults) {
						// Each vault is dismounted by the client that matches its type, with the
						// comment entered at authorisation.
						if (dataVault.Type == DataSourceType.Chromeleon6) {
							m_Chromeleon6DataVaultManagementClient.DismountDataVault(paResult.Comment, dataVault);
						} else {
							m_ManagementClient.DismountDataVault(paResult.Comment, dataVault);
						}
					}
				}
			}
			catch (Exception exception) {
				DisplayErrorMessage(exception);
			}
			finally {
				RefreshDataVaultList();
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="Any data access error should be handled in the topmost method.")]
		private async void OnUpgradeSchema(object sender, EventArgs eventArgs) {
			try {
				using (new WaitCursor()) {
					// creates binding object
					using (InstrumentServerServiceBinding controller = Utilities.InitialisedInstrumentControllerService()) {
						bool restartInstrumentController = false;

						if (controller != null) {
							// Waiting out pending states means the running flags are read from a
							// settled service status.
							Utilities.WaitUntilStatusIsNotPending(controller);
							if (controller.IsInstrumentRunning) {
								throw new InvalidOperationException(Resources.ErrorNoUpgradeIfInstrumentIsRunning);
							}
							if (controller.IsServiceRunning) {
								controller.Stop(TimeSpan.FromSeconds(60));
								Utilities.WaitUntilStatusIsNotPending(controller);
								restartInstrumentController = true;
							}
						}

						PrivilegedActionResult paResult = Utilities.AuthorizeAndComment(PrivilegedActions.DataVault.UpgradeSchema);

						if (!paResult.IsAuthorized) {
							if (restartInstrumentController) {
								// A declined authorisation restarts the service it stopped before
								// leaving.
								Start(controller);
							}
							return;
						}

						foreach (ListViewItem item in m_ListViewDataVaults.SelectedItems) {
							// Items are upgraded one after another. The wait cursor and the
							// service binding stay alive across each await.
							await UpdateSchemaAsync(paResult.Comment, item);
						}

						if (restartInstrumentController) {
							Start(controller);
						}
					} // Closes binding handle
				}
			}
			catch (Exception exception) {
				DisplayErrorMessage(exception);
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="It is not known which exceptions might be thrown by the data access or other components.")]
		private void OnConfigureDataVault(object sender, EventArgs eventArgs) {
			if (m_ListViewDataVaults.SelectedItems.Count > 0) {
				try {
					using (ConfigureDataVaultForm configureDataVaultForm = new ConfigureDataVaultForm(m_ListViewDataVaults.SelectedItems[0].GetDataVault())) {
						configureDataVaultForm.ShowDialog(this);
					}
				}
				catch (Exception exception) {
					DisplayErrorMessage(exception);
				}
			}
		}

		private void OnRefresh(object sender, EventArgs eventArgs) {
			RefreshDataVaultList();
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="Any data access error should be handled in the topmost method.")]
		private void OnServiceSettings(object sender, EventArgs eventArgs) {
			try {
				using (ServiceSettingsForm serviceSettingsForm = new ServiceSettingsForm()) {
					serviceSettingsForm.ShowDialog(this);
				}
			}
			catch (Exception exception) {
				DisplayErrorMessage(exception);
			}
		}

		private void OnClose(object sender, EventArgs eventArgs) {
			Close();
		}

		private void OnShowAuditTrail(object sender, EventArgs e) {
			var auditTrailViewer = ServiceLocator.GetService<DataVaultManagementAuditTrailViewer>();
			// The audit trail is shown for Environment.MachineName, which is not
			// DataVaultHostName.
			auditTrailViewer.ShowAuditTrailForm(this, Environment.MachineName);
		}

		protected override void OnKeyDown(KeyEventArgs e) {
			// Ctrl+R is marked handled before the KeyDown event is raised, so it is swallowed
			// rather than passed on to the focused control.
			if (e.KeyCode == Keys.R && e.Modifiers == Keys.Control) {
				e.Handled = true;
			}

			base.OnKeyDown(e);
		}

		[Conditional("DEBUG")]
		private void RunSecurityUpdate() {
			var setupClient = ServiceLocator.GetService<ISetupDataVaultManagementClient>();
			setupClient.RunLocalSqlServerSecurityUpdate(sm_Log);
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="It is unknown which exceptions might be thrown by the data access if e.g. the connection string is decrypted.")]
		private void OnSelectedDataVaultChanged(object sender, EventArgs eventArgs) {
			bool itemIsSelected = m_ListViewDataVaults.SelectedIndices.Count > 0;

			// Default values
			m_ButtonDismount.Enabled = false;
			m_ButtonUpgradeSchema.Enabled = false;
			m_ButtonConfigure.Enabled = false;

			if (itemIsSelected) {
				try {
					ListViewItem selectedItem = m_ListViewDataVaults.SelectedItems[0];
					UpdateButtons(selectedItem);
				}
				catch (Exception exception) {
					DisplayErrorMessage(exception);
				}
			}
		}

		/// <summary>
		/// Called on selection changes and again when a background schema query finishes for the
		/// selected item, because the query result can change what the item allows. Any exception
		/// disables all three buttons.
		/// </summary>
		private void UpdateButtons(ListViewItem selectedItem) {
			try {
				m_ButtonUpgradeSchema.Enabled = selectedItem.CanUpgrade();
				m_ButtonDismount.Enabled = selectedItem.CanDismount();
				m_ButtonConfigure.Enabled = selectedItem.CanConfigure();
			}
			catch (Exception exception) {
				m_ButtonUpgradeSchema.Enabled = false;
				m_ButtonDismount.Enabled = false;
				m_ButtonConfigure.Enabled = false;
				DisplayErrorMessage(exception);
			}
		}

		/// <summary>
		/// Clicking the current sort column toggles its direction. Another column becomes the sort
		/// column. A fresh comparer is installed if the sorter was replaced by another type.
		/// </summary>
		private void OnColumnHeaderClicked(object sender, ColumnClickEventArgs eventArgs) {
			ListViewItemComparer comparer = m_ListViewDataVaults.ListViewItemSorter as ListViewItemComparer;
			if (comparer == null) {
				comparer = new ListViewItemComparer(StringComparison.CurrentCultureIgnoreCase);
				m_ListViewDataVaults.ListViewItemSorter = comparer;
			}
			if (comparer.ColumnIndex == eventArgs.Column) {
				comparer.ToggleSortDirection();
			}
			else {
				comparer.ColumnIndex = eventArgs.Column;
			}
			m_ListViewDataVaults.Sort();
		}

		/// <summary>
		/// The index is range-checked before use. Editing is cancelled for items that cannot be
		/// renamed, have no vault, or are controller vaults, and when the rename privilege fails
		/// with a UserManagementException. Other exceptions are only logged, and the edit proceeds.
		/// </summary>
		private void OnBeforeLabelEditing(object sender, LabelEditEventArgs eventArgs) {
			IDataSource dataVault = null;

			if (0 <= eventArgs.Item && eventArgs.Item < m_ListViewDataVaults.Items.Count) {
				ListViewItem item = m_ListViewDataVaults.Items[eventArgs.Item];
				if (item.CanEditLabel()) {
					dataVault = item.GetDataVault();
					if (dataVault == null) {
						sm_Log.Warn("No valid data vault during label edit");
						eventArgs.CancelEdit = true;
						return;
					}
					if (dataVault.IsControllerVault) {
						eventArgs.CancelEdit = true;
						return;
					}
					try {
						AccessCheck.CheckPrivilege(dataVault, "RenameDataVault");
					}
					catch (UserManagementException exception) {
						DisplayErrorMessage(exception);
						eventArgs.CancelEdit = true;
					}
					catch (Exception e) {
						sm_Log.Warn("An error occurred during label edit", e);
					}
				}
				else {
					eventArgs.CancelEdit = true;
				}
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="It is not known which exceptions can legally occur.")]
		private void OnFinishedLabelEditing(object sender, LabelEditEventArgs eventArgs) {
			bool reinitialize = false;
			var newName = eventArgs.Label?.Trim();
			Cursor oldCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			try {
				IDataSource dataVault = m_ListViewDataVaults.Items[eventArgs.Item].GetDataVault();
				if(eventArgs.Label != null && (newName != dataVault.Name)) {
					// A non-empty message from ValidateName means the name is rejected. The edit
					// is cancelled so the old label comes back.
					string message = Utilities.ValidateName(newName);
					if (!String.IsNullOrEmpty(message)) {
						ErrorMessageBox.Show(this, message);
						eventArgs.CancelEdit = true;
					} else {
						PrivilegedActionResult paResult = Utilities.AuthorizeAndComment(PrivilegedActions.DataVault.Rename);
						if (!paResult.IsAuthorized) {
							eventArgs.CancelEdit = true;
						} else {
							m_ManagementClient.RenameDataVault(paResult.Comment, dataVault, newName);
							reinitialize = true;
						}
					}
				}
			}
			catch (Exception exception) {
				// After a failure the list is also reloaded, so the label shows the name actually
				// stored.
				reinitialize = true;
				DisplayErrorMessage(exception);
			}
			finally {
				if (reinitialize) {
					// BeginInvoke queues the reload to run after this handler returns, so the
					// ListView is not cleared while it is still inside AfterLabelEdit.
					BeginInvoke(new MethodInvoker(RefreshDataVaultList));
				}
				Cursor.Current = oldCursor;
			}
		}

		/// <summary>
		/// Form.ActiveForm is the application's active form. When it is null, the chain of first
		/// owned forms is followed: if this form owns A and A owns B, B is returned. With no owned
		/// forms, the form itself is returned.
		/// </summary>
		private Form GetActiveOrTopmostForm() {
			Form activeForm = ActiveForm;

			// Nothing is active - set form to topmost one
			if (activeForm == null) {
				Form[] ownedForms = OwnedForms;
				activeForm = this;

				while ((ownedForms != null) && (ownedForms.Length != 0)) {
					activeForm = ownedForms[0];
					ownedForms = activeForm.OwnedForms;
				}
			}
			return activeForm;
		}

		private void DisplayErrorMessage(Exception exception) {
			ErrorMessageBox.Show(this, exception);
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="The data vaults of all available hosts should be shown - even if the first host is not available. The last exception is thrown to the caller.")]
		private void InitDataVaultList() {
			int lastSelectedIndex = -1;
			Exception hostException = null;
			IDataSource previouslySelectedDataVault = null;

			using (new WaitCursor()) {
				// Store the selected item
				if (m_ListViewDataVaults.SelectedItems.Count > 0) {
					previouslySelectedDataVault = m_ListViewDataVaults.SelectedItems[0].GetDataVault();
					lastSelectedIndex = m_ListViewDataVaults.SelectedIndices[0];
				}

				m_ListViewDataVaults.Items.Clear();

				AddDataVaultsToListView(previouslySelectedDataVault);

				if (m_ListViewDataVaults.SelectedIndices.Count == 0 && lastSelectedIndex >= 0 && m_ListViewDataVaults.Items.Count > 0) {
					// Ensure valid index
					if (lastSelectedIndex >= m_ListViewDataVaults.Items.Count) {
						lastSelectedIndex = m_ListViewDataVaults.Items.Count - 1;
					}
					m_ListViewDataVaults.Items[lastSelectedIndex].Focused = true;
					m_ListViewDataVaults.Items[lastSelectedIndex].Selected = true;
				}
			}

			if (hostException != null) {
				throw hostException;
			}
		}

		/// <summary>
		/// Reload errors are swallowed so the host object just fetched stays in use. A failure to
		/// get the host or to rebuild the list is shown in an error box.
		/// </summary>
		private void RefreshDataVaultList() {
			// Restarting all worker threads here is a simple way to ensure we never have two tasks concurrently accessing the same datasource
			m_TaskSchedulers.Reinitalize();

			try {
				DataSourceHost = ItemCache.GetHost(DataVaultHostName);
				try {
					DataSourceHost.Reload();
				}
				catch {
					// Keep using existing object if refresh fails.
				}
				InitDataVaultList();
			}
			catch (Exception exception) {
				DisplayErrorMessage(exception);
			}
		}

		/// <summary>
		/// Null data sources are skipped. Each item starts with its name and an empty schema cell.
		/// SetDataVault errors are logged, but the finally block still adds the item, so it stays
		/// visible. The sorter places items in sorted order as they are added.
		/// </summary>
		private void AddDataVaultsToListView(IDataItem selectedDataVault) {
			foreach (IDataSource dataVault in DataSourceHost.DataSources) {
				if (dataVault == null) {
					continue;
				}
				ListViewItem item = new ListViewItem(new string[]{ dataVault.Name, string.Empty });
				try {
					item.SetDataVault(dataVault);
				}
				catch (Exception e) {
					sm_Log.Error(e.Message, e);
				}
				finally {
					m_ListViewDataVaults.Items.Add(item);
				}
				// if there is still a selected data vault, set it to focused and selected in the data vault list
				if (selectedDataVault != null && dataVault.Id == selectedDataVault.Id) {
					item.Focused = true;
					item.Selected = true;
				}
			}

			// Both passes visit every item. The filter decides which pass queries an item, so
			// non-multi-user and multi-user vaults are queried on separate schedulers.
			UpdateSchemaDisplayAsync(m_ListViewDataVaults, ds => !ds.IsMultiUserDataVault(), m_TaskSchedulers.LocalDVTaskScheduler);
			UpdateSchemaDisplayAsync(m_ListViewDataVaults, ds => ds.IsMultiUserDataVault(), m_TaskSchedulers.MultiUserDVTaskScheduler);
		}

		private void UpdateSchemaDisplayAsync(ListView listView, Func<IDataSource, bool> filter, TaskScheduler taskScheduler) {
			// One factory per pass, so every query in the pass runs on that pass's scheduler.
			var factory = new TaskFactory<DataVaultQueryResult>(taskScheduler);
			foreach (ListViewItem item in listView.Items) {
				UpdateSchemaDisplayAsync(factory, item, filter);
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="The data source might be offline or refer to an old namespace/computer name.")]
		private async void UpdateSchemaDisplayAsync(TaskFactory<DataVaultQueryResult> factory, ListViewItem item, Func<IDataSource, bool> filter) {
			if (item.GetProgress() == DataVaultQueryResult.QueryProgress.UnsupportedType) {
				return;
			}
			var uri = item.GetItemData().Uri;
			try {
				var result = await factory.StartNew(() => {
					var dataSource = ItemCache.GetItem<IDataSource>(uri);
					if (filter(dataSource)) {
						return DataVaultQueryResult.Online(dataSource.PresentSchemaVersion.ToString());
					}
					return null;
				}).ConfigureAwait(continueOnCapturedContext: true);
				if (result != null) {
					item.SetQueryResult(result);
				}
			}
			catch (Exception) {
				item.SetQueryResult(DataVaultQueryResult.Offline());
			}
			if (GetSelectedListItem() == item) {
				UpdateButtons(item);
			}
		}
		/// <summary>
		/// Returns null when nothing is selected.
		/// </summary>
		private ListViewItem GetSelectedListItem() {
			return this.m_ListViewDataVaults.SelectedItems.OfType<ListViewItem>().FirstOrDefault();
		}

		/// <summary>
		/// A present version below VersionWithIncompatibleSchemaRetired, or strictly between
		/// VersionWithProtobufSerializationRetired and VersionWithIncompatibleSchema, lets the user
		/// pick the target in a dialog. Any other version goes to RecentVersion. A null pick skips
		/// the upgrade. The finally block redisplays the present schema even on failure, and the
		/// exception then reaches OnUpgradeSchema.
		/// </summary>
		private async Task UpdateSchemaAsync(string userComment, ListViewItem item) {
			var dataVault = item.GetDataVault();
			try {
				Version version;
				if (dataVault.PresentSchemaVersion < SchemaVersions.VersionWithIncompatibleSchemaRetired ||
				   (dataVault.PresentSchemaVersion < SchemaVersions.VersionWithIncompatibleSchema &&
					dataVault.PresentSchemaVersion > SchemaVersions.VersionWithProtobufSerializationRetired)) {
					using (var wizard = new SelectDataVaultSchema(dataVault)) {
						wizard.ShowDialog(this);
						version = wizard.SelectedVersion;
					}
				}
				else {
					version = SchemaVersions.RecentVersion;
				}
				if (version != null) {
					await UpdateSchemaAsync(userComment, dataVault, version).ConfigureAwait(continueOnCapturedContext: true);
					this.m_ButtonUpgradeSchema.Enabled = item.CanUpgrade();
				}
			}
			finally {
				item.SetQueryResult(DataVaultQueryResult.Online(dataVault.PresentSchemaVersion.ToString()));
			}
		}

		private async Task UpdateSchemaAsync(string userComment, IDataSource dataVault, Version targetVersion) {
			// The dialog's cancel event triggers the token. Progress<double> is created on the UI
			// thread, so its callbacks are posted back there. The current cache is captured,
			// assigned again inside the worker so the upgrade uses the same cache, and restored in
			// finally.
			var progressDialog = new ShellProgressDialog(ShellProgressDialogFlags.Modeless, showTimeout: 250);
			var cancellationTokenSource = new CancellationTokenSource();
			var cancellationToken = cancellationTokenSource.Token;
			progressDialog.UserHasCancelled += (sender, e) => OnUserHasCancelledSchemaUpgrade(cancellationTokenSource);
			var progress = new Progress<double>(value => OnSchemaUpgradeProgress(progressDialog, value));
			var oldCache = ItemCache.Current;
			try {
				// The form is disabled during the upgrade so no other action can start.
				// Cancellation is swallowed and treated like normal completion.
				Enabled = false;
				progressDialog.StartProgress(this, Resources.UpgradeSchemaProgressDialogTitle);
				progressDialog.UpdateDescriptionLineOne(string.Format(CultureInfo.CurrentCulture, Resources.UpgradeSchemaProgressDialogLine1Format, dataVault.Name));
				progressDialog.UpdateDescriptionLineTwo(string.Format(CultureInfo.CurrentCulture, Resources.UpgradeSchemaProgressDialogLine2Format, dataVault.PresentSchemaVersion, targetVersion));
				await Task.Run(async () => {
					ItemCache.Current = oldCache;
					await m_ManagementClient.UpgradeSchemaAsync(userComment, dataVault, targetVersion, cancellationToken, progress).ConfigureAwait(continueOnCapturedContext: false);
				}, cancellationToken).ConfigureAwait(continueOnCapturedContext: true);
			}
			catch (OperationCanceledException) { }
			finally {
				ItemCache.Current = oldCache;
				progressDialog.StopProgress();
				Enabled = true;
			}
		}

		private void OnUserHasCancelledSchemaUpgrade(CancellationTokenSource cancellationTokenSource) {
			cancellationTokenSource.Cancel();
		}

		/// <summary>
		/// Scales a 0–1 fraction onto a bar of 1000 steps. For 0.4567 the bar gets 456 of 1000, and
		/// line three shows 45 after integer division.
		/// </summary>
		private void OnSchemaUpgradeProgress(ShellProgressDialog progressDialog, double progressValue) {
			int percent = (int)(progressValue * 1000.0);
			progressDialog.UpdateProgress(percent, 1000);
			progressDialog.UpdateDescriptionLineThree(string.Format(CultureInfo.CurrentCulture, Resources.UpgradeSchemaProgressDialogLine3Format, percent / 10));
		}

		/// <summary>
		/// The service is started only when it is stopped and startable, with a 60-second timeout
		/// and no arguments.
		/// </summary>
		private static void Start(InstrumentServerServiceBinding controller) {
			Utilities.WaitUntilStatusIsNotPending(controller);

			// Restart only if we really want to start
			if (!controller.IsServiceRunning && controller.CanStart) {
				controller.Start(TimeSpan.FromSeconds(60), new string[0]);
			}
		}

		/// <summary>
		/// The inactivity monitor is unsubscribed before disposal so a late Inactive event cannot
		/// lock the client. The license retriever is disposed only if OnClosed has not already
		/// released it.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				m_TaskSchedulers.Dispose();
				if (m_InactivityMonitor != null) {
					m_InactivityMonitor.Inactive -= OnClientInactive;
					m_InactivityMonitor.Dispose();
				}
			}
			if (disposing && (m_LicenseRetriever != null)) {
				m_LicenseRetriever.Dispose();
				m_LicenseRetriever = null;
			}
			if( disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Designer setup. LabelEdit is on and MultiSelect is off. KeyPreview routes keys to the
		/// form's KeyDown handler first. The Close button carries DialogResult.OK. The name column
		/// comes before the schema column, which matches ColumnIndexDatabaseSchema.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataVaultSetupForm));
			this.m_ButtonClose = new System.Windows.Forms.Button();
			this.m_LabelDataVaults = new System.Windows.Forms.Label();
			this.m_ListViewDataVaults = new System.Windows.Forms.ListView();
			this.m_ColumnHeaderName = new System.Windows.Forms.ColumnHeader();
			this.m_ColumnHeaderDatabaseSchema = new System.Windows.Forms.ColumnHeader();
			this.m_ButtonCreate = new System.Windows.Forms.Button();
			this.m_ButtonMount = new System.Windows.Forms.Button();
			this.m_ButtonMountChromeleon6 = new System.Windows.Forms.Button();
			this.m_ButtonDismount = new System.Windows.Forms.Button();
			this.m_ButtonHelp = new System.Windows.Forms.Button();
			this.m_ButtonUpgradeSchema = new System.Windows.Forms.Button();
			this.m_ButtonRefresh = new System.Windows.Forms.Button();
			this.m_ButtonConfigure = new System.Windows.Forms.Button();
			this.m_ButtonServiceSettings = new System.Windows.Forms.Button();
			this.m_ButtonShowAuditTrail = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_ButtonClose
			// 
			resources.ApplyResources(this.m_ButtonClose, "m_ButtonClose");
			this.m_ButtonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_ButtonClose.Name = "m_ButtonClose";
			this.m_ButtonClose.UseVisualStyleBackColor = true;
			this.m_ButtonClose.Click += new System.EventHandler(this.OnClose);
			// 
			// m_LabelDataVaults
			// 
			resources.ApplyResources(this.m_LabelDataVaults, "m_LabelDataVaults");
			this.m_LabelDataVaults.Name = "m_LabelDataVaults";
			// 
			// m_ListViewDataVaults
			// 
			resources.ApplyResources(this.m_ListViewDataVaults, "m_ListViewDataVaults");
			this.m_ListViewDataVaults.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_ColumnHeaderName,
            this.m_ColumnHeaderDatabaseSchema});
			this.m_ListViewDataVaults.HideSelection = false;
			this.m_ListViewDataVaults.LabelEdit = true;
			this.m_ListViewDataVaults.MultiSelect = false;
			this.m_ListViewDataVaults.Name = "m_ListViewDataVaults";
			this.m_ListViewDataVaults.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.m_ListViewDataVaults.UseCompatibleStateImageBehavior = false;
			this.m_ListViewDataVaults.View = System.Windows.Forms.View.Details;
			this.m_ListViewDataVaults.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.OnFinishedLabelEditing);
			this.m_ListViewDataVaults.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.OnBeforeLabelEditing);
			this.m_ListViewDataVaults.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.OnColumnHeaderClicked);
			this.m_ListViewDataVaults.SelectedIndexChanged += new System.EventHandler(this.OnSelectedDataVaultChanged);
			// 
			// m_ColumnHeaderName
			// 
			resources.ApplyResources(this.m_ColumnHeaderName, "m_ColumnHeaderName");
			// 
			// m_ColumnHeaderDatabaseSchema
			// 
			resources.ApplyResources(this.m_ColumnHeaderDatabaseSchema, "m_ColumnHeaderDatabaseSchema");
			// 
			// m_ButtonCreate
			// 
			resources.ApplyResources(this.m_ButtonCreate, "m_ButtonCreate");
			this.m_ButtonCreate.Name = "m_ButtonCreate";
			this.m_ButtonCreate.UseVisualStyleBackColor = true;
			this.m_ButtonCreate.Click += new System.EventHandler(this.OnCreate);
			// 
			// m_ButtonMount
			// 
			resources.ApplyResources(this.m_ButtonMount, "m_ButtonMount");
			this.m_ButtonMount.Name = "m_ButtonMount";
			this.m_ButtonMount.UseVisualStyleBackColor = true;
			this.m_ButtonMount.Click += new System.EventHandler(this.OnMount);
			// 
			// m_ButtonMountChromeleon6
			// 
			resources.ApplyResources(this.m_ButtonMountChromeleon6, "m_ButtonMountChromeleon6");
			this.m_ButtonMountChromeleon6.Name = "m_ButtonMountChromeleon6";
			this.m_ButtonMountChromeleon6.UseVisualStyleBackColor = true;
			this.m_ButtonMountChromeleon6.Click += new System.EventHandler(this.OnMountChromeleon6);
			// 
			// m_ButtonDismount
			// 
			resources.ApplyResources(this.m_ButtonDismount, "m_ButtonDismount");
			this.m_ButtonDismount.Name = "m_ButtonDismount";
			this.m_ButtonDismount.UseVisualStyleBackColor = true;
			this.m_ButtonDismount.Click += new System.EventHandler(this.OnDismount);
			// 
			// m_ButtonHelp
			// 
			resources.ApplyResources(this.m_ButtonHelp, "m_ButtonHelp");
			this.m_ButtonHelp.Name = "m_ButtonHelp";
			this.m_ButtonHelp.UseVisualStyleBackColor = true;
			this.m_ButtonHelp.Click += new System.EventHandler(this.OnHelpButtonClicked);
			// 
			// m_ButtonUpgradeSchema
			// 
			resources.ApplyResources(this.m_ButtonUpgradeSchema, "m_ButtonUpgradeSchema");
			this.m_ButtonUpgradeSchema.Name = "m_ButtonUpgradeSchema";
			this.m_ButtonUpgradeSchema.UseVisualStyleBackColor = true;
			this.m_ButtonUpgradeSchema.Click += new System.EventHandler(this.OnUpgradeSchema);
			// 
			// m_ButtonRefresh
			// 
			resources.ApplyResources(this.m_ButtonRefresh, "m_ButtonRefresh");
			this.m_ButtonRefresh.Name = "m_ButtonRefresh";
			this.m_ButtonRefresh.UseVisualStyleBackColor = true;
			this.m_ButtonRefresh.Click += new System.EventHandler(this.OnRefresh);
			// 
			// m_ButtonConfigure
			// 
			resources.ApplyResources(this.m_ButtonConfigure, "m_ButtonConfigure");
			this.m_ButtonConfigure.Name = "m_ButtonConfigure";
			this.m_ButtonConfigure.UseVisualStyleBackColor = true;
			this.m_ButtonConfigure.Click += new System.EventHandler(this.OnConfigureDataVault);
			// 
			// m_ButtonServiceSettings
			// 
			resources.ApplyResources(this.m_ButtonServiceSettings, "m_ButtonServiceSettings");
			this.m_ButtonServiceSettings.Name = "m_ButtonServiceSettings";
			this.m_ButtonServiceSettings.UseVisualStyleBackColor = true;
			this.m_ButtonServiceSettings.Click += new System.EventHandler(this.OnServiceSettings);
			// 
			// m_ButtonShowAuditTrail
			// 
			resources.ApplyResources(this.m_ButtonShowAuditTrail, "m_ButtonShowAuditTrail");
			this.m_ButtonShowAuditTrail.Name = "m_ButtonShowAuditTrail";
			this.m_ButtonShowAuditTrail.UseVisualStyleBackColor = true;
			this.m_ButtonShowAuditTrail.Click += new System.EventHandler(this.OnShowAuditTrail);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_ButtonServiceSettings);
			this.Controls.Add(this.m_ButtonConfigure);
			this.Controls.Add(this.m_ButtonShowAuditTrail);
			this.Controls.Add(this.m_ButtonRefresh);
			this.Controls.Add(this.m_ButtonUpgradeSchema);
			this.Controls.Add(this.m_ButtonHelp);
			this.Controls.Add(this.m_ButtonDismount);
			this.Controls.Add(this.m_ButtonMountChromeleon6);
			this.Controls.Add(this.m_ButtonMount);
			this.Controls.Add(this.m_ButtonCreate);
			this.Controls.Add(this.m_ListViewDataVaults);
			this.Controls.Add(this.m_LabelDataVaults);
			this.Controls.Add(this.m_ButtonClose);
			this.HelpButton = true;
			this.KeyPreview = true;
			this.Name = "DataVaultSetupForm";
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnHelpClicked);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
