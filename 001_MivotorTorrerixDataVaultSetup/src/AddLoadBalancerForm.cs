/*
 * Lets the user pick load-balancing hosts to add to a data vault's file server list. The
 * constructor copies the given file servers into a private list, and OnShown fills a checkbox list
 * with hosts that have load balancing enabled and are not in the used list. When the dialog closes
 * with OK, every checked host is access-tested first. Then invalid entries are dropped from the
 * copy, the vault's own host is added if it is absent, and the checked hosts are appended. Callers
 * read the result through FileServers, and a failed test cancels the close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Common;
using Mivotor.Torrerix.Data.Common.RawFileService;
using Mivotor.Torrerix.Data.Configuration;
using log4net;
using Syncfusion.Windows.Forms;

namespace Mivotor.Torrerix.DataVaultSetup
{
	internal class AddLoadBalancerForm : Office2007Form
	{

		public AddLoadBalancerForm(IDataSource dataVault,
			IEnumerable<FileServerConfiguration> fileServers,
			IList<string> usedLoadBalancers)
		{
			if (dataVault == null)
			{
				throw new ArgumentNullException("dataVault");
			}

			if (fileServers == null)
			{
				throw new ArgumentNullException("fileServers");
			}

			if (usedLoadBalancers == null)
			{
				throw new ArgumentNullException("usedLoadBalancers");
			}

			m_DataVault = dataVault;
			// ToList makes a new list, so the additions and removals made on OK act on this form's
			// own list and are visible only through FileServers.
			m_FileServers = fileServers.ToList();
			// Kept by reference and only read, to hide hosts that are already in use.
			m_UsedLoadBalancers = usedLoadBalancers;
			// The form's own item cache, entered through ItemCacheScope in Initialise and
			// TestRawFilePathAccess and released in Dispose.
			m_DomainItemCache = new ItemCache();

			InitializeComponent();

			Icon = Properties.Resources.DataVaultSetupIcon;

		}

		internal IEnumerable<FileServerConfiguration> FileServers
		{
			get
			{
				return m_FileServers;
			}
		}

		#region Event Handlers

		private void OnHelpClicked(object sender, CancelEventArgs eventArgs)
		{
			CallHelp();
			// Cancelling the event stops the standard context-help mode, so only the topic opened
			// by CallHelp appears.
			eventArgs.Cancel = true;
		}

		private void OnHelpRequested(object sender, HelpEventArgs eventArgs)
		{
			CallHelp();
		}

		#endregion

		#region Help

		private void CallHelp()
		{
			// The help manager is created on the first request and reused afterwards.
			if (m_HelpManager == null)
			{
				m_HelpManager = new Torrerix.Help.HelpManager();
			}

			m_HelpManager.DisplayTopicId(this, Torrerix.Help.HelpTopicId.DataVaultManager_AddLoadBalancerDialog);
		}

		#endregion

		#region Overrides

		protected override void OnShown(EventArgs eventArgs)
		{
			base.OnShown(eventArgs);

			using (new Mivotor.Common.Controls.WaitCursor())
			{
				// The list is filled after the form is visible, under a wait cursor, so reading
				// host data does not delay the first paint.
				Initialise();
			}
		}

		private void OnLoadBalancerChecked(object sender, ItemCheckedEventArgs eventArgs)
		{
			// Checking an item always enables OK; unchecking one enables OK only while some other
			// item stays checked.
			bool okEnabled = eventArgs.Item.Checked;

			if (!okEnabled)
			{
				okEnabled = m_ListViewLoadBalancers.CheckedItems.Count > 0;
			}

			m_ButtonOk.Enabled = okEnabled;
		}

		protected override void OnFormClosing(FormClosingEventArgs eventArgs)
		{
			base.OnFormClosing(eventArgs);

			// Work is done only for OK; Cancel leaves m_FileServers with the contents that were
			// passed in.
			if (DialogResult == DialogResult.OK)
			{
				using (new Mivotor.Common.Controls.WaitCursor())
				{
					try
					{
						AddSelectedLoadBalancersToConnectionParameters();
					}
					catch (DataException e)
					{
						ErrorMessageBox.Show(this, e);
						// Cancelling keeps the dialog open for another choice; the list is
						// unchanged because all tests run before any entry is added or removed.
						eventArgs.Cancel = true;
					}
				}
			}
		}

		#endregion

		#region Implementation

		private void Initialise()
		{
			m_ListViewLoadBalancers.Items.Clear();
			using (new ItemCacheScope(m_DomainItemCache, false))
			{
				foreach (IDataSourceHost host in ItemCache.RootItem.DataSourceHosts)
				{
					// Host item states can't be evaluated because the Chromeleon Service could be unavailable.
					if ((host.Settings != null) && host.Settings.LoadBalancingEnabled)
					{
						// Names are compared case-insensitively, so a used entry "HostA" also
						// hides a host named "hosta".
						if (!m_UsedLoadBalancers.Contains(host.Name, StringComparer.OrdinalIgnoreCase))
						{
							m_ListViewLoadBalancers.Items.Add(host.Name);
						}
					}
				}

				// Focusing and selecting the first row gives the keyboard a starting point;
				// because Sorting is ascending, this is the alphabetically first host.
				if (m_ListViewLoadBalancers.Items.Count > 0)
				{
					m_ListViewLoadBalancers.Items[0].Focused = true;
					m_ListViewLoadBalancers.Items[0].Selected = true;
				}
			}
		}

		private void AddSelectedLoadBalancersToConnectionParameters()
		{
			var fileServerHosts = new List<string>(m_FileServers.Count + m_ListViewLoadBalancers.CheckedItems.Count);

			// Every checked host is tested before the list is touched, so a DataException leaves
			// m_FileServers as it was.
			foreach (ListViewItem item in m_ListViewLoadBalancers.CheckedItems)
			{
				TestRawFilePathAccess(item.Text);
			}

			// remove invalid file server configurations, remember existing ones
			for (int index = m_FileServers.Count - 1; index >= 0; index--)
			{
				// The loop runs backwards so that RemoveAt does not shift entries that are still
				// to be visited; for example, with 3 entries and a bad one at index 1, removing it
				// leaves index 0 unchanged and still to check.
				try
				{
					string host = Addressing.ExtractHost(m_FileServers[index].Address);

					fileServerHosts.Add(host);
				}
				catch (UriFormatException e)
				{
					sm_Log.Warn("Removing invalid load balancer address: " + m_FileServers[index], e);
					m_FileServers.RemoveAt(index);
				}
			}

			string dataVaultHost = m_DataVault.Host.Name;

			// Host names are compared case-insensitively against the vault's host, so the vault is
			// added at most once by this step.
			if (!fileServerHosts.Contains(dataVaultHost, StringComparer.OrdinalIgnoreCase))
			{
				// Mark this host as active, but with default settings. It is necessary because of mounting rules 
				// (only servers with LoadBalancingEnabled or File Servers are considered).
				// Default settings are providet to avoid the retrieve of the server settings directly when the file server configuration is validated.
				// The check for the validity and settings will be performed the first time the mounting process takes place.
				Uri uri = Addressing.RawFileServerServiceUri(dataVaultHost);
				m_FileServers.Add(new FileServerConfiguration(uri.ToString()));
			}

			foreach (object checkedItem in m_ListViewLoadBalancers.CheckedItems)
			{
				// The checked hosts come only from hosts that were not in the used list, and each
				// is appended as its raw file server service URI.
				Uri uri = Addressing.RawFileServerServiceUri(((ListViewItem)checkedItem).Text);
				m_FileServers.Add(new FileServerConfiguration(uri.ToString()));
			}
		}

		/// <summary>
		/// Builds a raw file client for the host and asks it to test access. A failure while
		/// building or testing becomes a DataException naming the host, and a result without access
		/// becomes one that carries the reported error.
		/// </summary>
		private void TestRawFilePathAccess(string hostName)
		{
			// This stays null when no client is created, and in that case the method returns
			// without throwing.
			RawFileService.AccessTestResult accessTestResult = null;

			try
			{
				using (new ItemCacheScope(m_DomainItemCache, false))
				{
					IDataSourceHost host = ItemCache.GetHost(hostName);

					using (new RawFileOperationScope())
					{
						IDataVaultLoadBalancer dataVaultLoadBalancer = DataVaultLoadBalancerManager.GetDataVaultLoadBalancer(m_DataVault.Url, false);
						var chromeleon7Settings = m_DataVault.EffectiveSettings as Chromeleon7DataVaultSettingsAndConfiguration;
						IRawFileClient client = new RawFileServerClientManager(m_DataVault.Name, m_DataVault.Id, dataVaultLoadBalancer,
								chromeleon7Settings.FileRootPath, SchemaVersions.RecentVersion,
								host.CurrentTypeVersion, ApplicationHint.DataSetup).Client;

						if (client != null)
						{
							accessTestResult = client.TestAccess(null);
							if (accessTestResult == null)
							{
								// explanation for exception message in old versions of the raw file service (<= 6.8)
								accessTestResult = new RawFileService.AccessTestResult(string.Format(CultureInfo.CurrentCulture,
											Properties.Resources.ErrorTooOldRemoteServiceForLoadBalancingFormat,
											host.CurrentTypeVersion, hostName));
							}
						}
					}
				}
			}
			catch (Exception exception)
			{
				// Every exception is wrapped, including a DataException raised inside, so callers
				// get one message format with the cause kept as the inner exception.
				throw new DataException(string.Format(CultureInfo.CurrentCulture,
						Properties.Resources.ErrorServerAccessFailedFormat,
						hostName), exception);
			}

			if (accessTestResult != null && !accessTestResult.HasAccess)
			{
				// A null Error is formatted as empty text.
				throw new DataException(string.Format(CultureInfo.CurrentCulture,
						Properties.Resources.ErrorNoRawFilePathAccessFormat,
						hostName,
						accessTestResult.Error ?? string.Empty));
			}
		}

		#endregion

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				// The item cache is owned by this form and is released along with the designer
				// components.
				if (m_DomainItemCache != null)
				{
					m_DomainItemCache.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#endregion //Dispose

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(AddLoadBalancerForm));
			m_LabelSelectLoadBalancer = new System.Windows.Forms.Label();
			m_ButtonOk = new System.Windows.Forms.Button();
			m_ButtonCancel = new System.Windows.Forms.Button();
			m_ListViewLoadBalancers = new System.Windows.Forms.ListView();
			m_ColumnHeaderHost = new System.Windows.Forms.ColumnHeader();
			SuspendLayout();
			// 
			// m_LabelSelectLoadBalancer
			// 
			resources.ApplyResources(m_LabelSelectLoadBalancer, "m_LabelSelectLoadBalancer");
			m_LabelSelectLoadBalancer.Name = "m_LabelSelectLoadBalancer";
			// 
			// m_ButtonOk
			// 
			resources.ApplyResources(m_ButtonOk, "m_ButtonOk");
			m_ButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			m_ButtonOk.Name = "m_ButtonOk";
			m_ButtonOk.UseVisualStyleBackColor = true;
			// 
			// m_ButtonCancel
			// 
			resources.ApplyResources(m_ButtonCancel, "m_ButtonCancel");
			m_ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			m_ButtonCancel.Name = "m_ButtonCancel";
			m_ButtonCancel.UseVisualStyleBackColor = true;
			// 
			// m_ListViewLoadBalancers
			// 
			resources.ApplyResources(m_ListViewLoadBalancers, "m_ListViewLoadBalancers");
			m_ListViewLoadBalancers.CheckBoxes = true;
			m_ListViewLoadBalancers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            m_ColumnHeaderHost});
			m_ListViewLoadBalancers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			m_ListViewLoadBalancers.Name = "m_ListViewLoadBalancers";
			m_ListViewLoadBalancers.Sorting = System.Windows.Forms.SortOrder.Ascending;
			m_ListViewLoadBalancers.UseCompatibleStateImageBehavior = false;
			m_ListViewLoadBalancers.View = System.Windows.Forms.View.Details;
			m_ListViewLoadBalancers.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(OnLoadBalancerChecked);
			// 
			// m_ColumnHeaderHost
			// 
			resources.ApplyResources(m_ColumnHeaderHost, "m_ColumnHeaderHost");
			// 
			// AddLoadBalancerForm
			// 
			AcceptButton = m_ButtonOk;
			resources.ApplyResources(this, "$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = m_ButtonCancel;
			Controls.Add(m_ListViewLoadBalancers);
			Controls.Add(m_ButtonCancel);
			Controls.Add(m_ButtonOk);
			Controls.Add(m_LabelSelectLoadBalancer);
			HelpButton = true;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "AddLoadBalancerForm";
			ShowInTaskbar = false;
			HelpButtonClicked += new System.ComponentModel.CancelEventHandler(OnHelpClicked);
			HelpRequested += new System.Windows.Forms.HelpEventHandler(OnHelpRequested);
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion Windows Form Designer generated code

		#region Fields

		#region Static Fields

		private static readonly ILog sm_Log = LogManager.GetLogger(LogNames.ShortName(typeof(AddLoadBalancerForm)));

		#endregion Static Fields

		private readonly IDataSource m_DataVault;
		private readonly IList<string> m_UsedLoadBalancers;
		/// <summary>
		/// The working copy returned by FileServers; only
		/// AddSelectedLoadBalancersToConnectionParameters changes it.
		/// </summary>
		private readonly IList<FileServerConfiguration> m_FileServers;
		private readonly ItemCache m_DomainItemCache;
		private Help.HelpManager m_HelpManager;
		private IContainer components;

		private Label m_LabelSelectLoadBalancer;
		private Button m_ButtonOk;
		private Button m_ButtonCancel;
		private ListView m_ListViewLoadBalancers;
		private ColumnHeader m_ColumnHeaderHost;

		#endregion Fields
	}
}
