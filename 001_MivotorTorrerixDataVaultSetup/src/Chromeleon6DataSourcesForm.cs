/*
 * Shows the data sources reported by the management client in a sorted list of name and type, and
 * offers two privileged actions that change them. The client is fetched from the service locator
 * in the constructor, and OnLoad fills the list under a wait cursor. Each button handler first
 * asks for authorization with a comment, marks the mounted set as changed and calls the client. It
 * then shows any error and, in finally, reloads the local host's configuration and rebuilds the
 * list. ChangedMountedDatasources reports whether either action got past authorization.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mivotor.Torrerix.Common.UserManagement.Core;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Chromeleon6DataAccess.DataVaultManagementClient;
using Mivotor.Torrerix.DataVaultSetup.Properties;
using Mivotor.Torrerix.UserManager.UserInterface.PrivilegedAction;
using Syncfusion.Windows.Forms;

namespace Mivotor.Torrerix.DataVaultSetup
{
	/// <summary>
	/// UI for listing all known CM6 datasources and for ability to mount new datasources
	/// </summary>
	public class Chromeleon6DatasourcesForm : Office2007Form
	{
		#region Constructor
		public Chromeleon6DatasourcesForm()
		{
			InitializeComponent();
			Icon = Resources.DataVaultSetupIcon;
			// Rows are ordered by a comparer built with a current-culture, case-insensitive string
			// comparison.
			var itemComparer = new ListViewItemComparer(StringComparison.CurrentCultureIgnoreCase);
			m_ListViewDatasources.ListViewItemSorter = itemComparer;
			// The client is resolved once here; every list fill and every action uses this same
			// instance.
			m_Chromeleon6DataVaultManagementClient = Common.ServiceLocator.GetService<IChromeleon6DataVaultManagementClient>();
		}
		#endregion

		#region Properties

		/// <summary>
		/// This becomes true once either action has passed authorization, even if the client call
		/// then failed.
		/// </summary>
		internal bool ChangedMountedDatasources
		{
			get
			{
				return m_ChangedMountedDatasources;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal Data.DataVaultManagementClient.IDataVaultManagementClient DataVaultManagementClient { get; set; }

		#endregion

		#region Overrides of Control

		protected override void OnLoad(EventArgs e)
		{
			// The previous cursor is restored in finally, so an exception while loading the list
			// does not leave the wait cursor showing.
			Cursor currentCursor = Cursor.Current;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				base.OnLoad(e);
				InitDatasourceList();
			}
			finally
			{
				Cursor.Current = currentCursor;
			}
		}
		#endregion

		#region Event Handlers

		private void OnHelpClicked(object sender, CancelEventArgs eventArgs)
		{
			CallHelp();
			eventArgs.Cancel = true;
		}

		private void OnHelpRequested(object sender, HelpEventArgs eventArgs)
		{
			CallHelp();
		}

		#endregion

		#region Help

		/// <summary>
		/// Call the matching help topic for this form
		/// </summary>
		private void CallHelp()
		{
			if (m_HelpManager == null)
			{
				m_HelpManager = new Torrerix.Help.HelpManager();
			}

			m_HelpManager.DisplayTopicId(this, Torrerix.Help.HelpTopicId.DataVaultManager_Chromeleon6DataSources);
		}

		#endregion

		#region Event Handlers

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Any data access error should be handled in the topmost form method.")]
		private void OnMountAccessDatasource(object sender, EventArgs eventArgs)
		{
			PrivilegedActionResult result = Utilities.AuthorizeAndComment(PrivilegedActions.DataVault.MountCM6);

			// Without authorization nothing is called, the flag is not set and the list is not
			// refreshed.
			if (!result.IsAuthorized)
			{
				return;
			}

			try
			{
				// The flag is set before the call, so it stays true when the call throws.
				m_ChangedMountedDatasources = true;
				m_Chromeleon6DataVaultManagementClient.MountAccessDatasource(result.Comment);
			}
			catch (Exception exception)
			{
				// The exception is shown to the user, and finally still refreshes the list.
				ErrorMessageBox.Show(this, exception);
			}
			finally
			{
				RefreshDataVaultList();
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Any data access error should be handled in the topmost form method.")]
		private void OnDatasourceManager(object sender, EventArgs eventArgs)
		{
			PrivilegedActionResult result = Utilities.AuthorizeAndComment(PrivilegedActions.DataVault.MountCM6);

			if (!result.IsAuthorized)
			{
				return;
			}

			try
			{
				m_ChangedMountedDatasources = true;
				m_Chromeleon6DataVaultManagementClient.CallDataSourceManager(result.Comment);
			}
			catch (System.Runtime.InteropServices.COMException comException)
			{
				ErrorMessageBox.Show(this, comException);
			}
			finally
			{
				RefreshDataVaultList();
			}
		}

		#endregion

		#region Implementation

		private void RefreshDataVaultList()
		{
			try
			{
				// Reloads the configuration-server data of the host named localhost before the
				// list is rebuilt. A failure in either step is shown to the user and may leave the
				// list cleared or only partly filled.
				ItemCache.GetHost("localhost").Reload(ItemReloadOptions.ConfigurationServer);
				InitDatasourceList();
			}
			catch (Exception exception)
			{
				ErrorMessageBox.Show(this, exception);
			}
		}

		private void InitDatasourceList()
		{
			// The list is cleared first, so each call replaces the rows instead of appending to
			// them.
			m_ListViewDatasources.Items.Clear();
			foreach (Cm6DataSourceInfo cm6DataSource in m_Chromeleon6DataVaultManagementClient.GetAllDataSourceInfos())
			{
				var item = new ListViewItem(cm6DataSource.Name);
				// A user level outside the four mapped values throws NotSupportedException at this
				// line.
				item.SubItems.Add(Chromeleon6DataSourceHelpers.UserLevelToTypeDisplayName(cm6DataSource.UserLevel));

				m_ListViewDatasources.Items.Add(item);
			}
		}

		#endregion implementation

		#region Disposing

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion //Disposing

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(Chromeleon6DatasourcesForm));
			m_ListViewDatasources = new System.Windows.Forms.ListView();
			m_ColumnHeaderName = new System.Windows.Forms.ColumnHeader();
			m_ColumnHeaderType = new System.Windows.Forms.ColumnHeader();
			m_ButtonBrowse = new System.Windows.Forms.Button();
			m_ButtonDatasourceManager = new System.Windows.Forms.Button();
			m_ButtonClose = new System.Windows.Forms.Button();
			SuspendLayout();
			// 
			// m_ListViewDatasources
			// 
			resources.ApplyResources(m_ListViewDatasources, "m_ListViewDatasources");
			m_ListViewDatasources.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            m_ColumnHeaderName,
            m_ColumnHeaderType});
			m_ListViewDatasources.MultiSelect = false;
			m_ListViewDatasources.Name = "m_ListViewDatasources";
			m_ListViewDatasources.ShowGroups = false;
			m_ListViewDatasources.Sorting = System.Windows.Forms.SortOrder.Ascending;
			m_ListViewDatasources.UseCompatibleStateImageBehavior = false;
			m_ListViewDatasources.View = System.Windows.Forms.View.Details;
			// 
			// m_ColumnHeaderName
			// 
			resources.ApplyResources(m_ColumnHeaderName, "m_ColumnHeaderName");
			// 
			// m_ColumnHeaderType
			// 
			resources.ApplyResources(m_ColumnHeaderType, "m_ColumnHeaderType");
			// 
			// m_ButtonBrowse
			// 
			resources.ApplyResources(m_ButtonBrowse, "m_ButtonBrowse");
			m_ButtonBrowse.Name = "m_ButtonBrowse";
			m_ButtonBrowse.UseVisualStyleBackColor = true;
			m_ButtonBrowse.Click += new System.EventHandler(OnMountAccessDatasource);
			// 
			// m_ButtonDatasourceManager
			// 
			resources.ApplyResources(m_ButtonDatasourceManager, "m_ButtonDatasourceManager");
			m_ButtonDatasourceManager.Name = "m_ButtonDatasourceManager";
			m_ButtonDatasourceManager.UseVisualStyleBackColor = true;
			m_ButtonDatasourceManager.Click += new System.EventHandler(OnDatasourceManager);
			// 
			// m_ButtonClose
			// 
			resources.ApplyResources(m_ButtonClose, "m_ButtonClose");
			m_ButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			m_ButtonClose.Name = "m_ButtonClose";
			m_ButtonClose.UseVisualStyleBackColor = true;
			// 
			// Chromeleon6DatasourcesForm
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = m_ButtonClose;
			Controls.Add(m_ButtonClose);
			Controls.Add(m_ButtonDatasourceManager);
			Controls.Add(m_ButtonBrowse);
			Controls.Add(m_ListViewDatasources);
			HelpButton = true;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "Chromeleon6DatasourcesForm";
			ShowInTaskbar = false;
			HelpButtonClicked += new System.ComponentModel.CancelEventHandler(OnHelpClicked);
			HelpRequested += new System.Windows.Forms.HelpEventHandler(OnHelpRequested);
			ResumeLayout(false);
		}
		#endregion Windows Form Designer generated code

		#region Non-Public Fields

		private readonly IChromeleon6DataVaultManagementClient m_Chromeleon6DataVaultManagementClient;
		private bool m_ChangedMountedDatasources;
		private Help.HelpManager m_HelpManager;
		private System.ComponentModel.IContainer components;

		private ListView m_ListViewDatasources;
		private Button m_ButtonBrowse;
		private Button m_ButtonDatasourceManager;
		private Button m_ButtonClose;
		private ColumnHeader m_ColumnHeaderName;
		private ColumnHeader m_ColumnHeaderType;

		#endregion Non-Public Fields
	}
}
