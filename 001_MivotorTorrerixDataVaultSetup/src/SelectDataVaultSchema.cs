/*
 * Asks which schema version to use for an upgrade and returns it through SelectedVersion. When the
 * form is shown, both radio buttons are unchecked and OK is disabled. The 731 option is also
 * disabled if the vault's present schema is already at or above
 * VersionWithLatestPre732CompatibleSchema. Checking either option enables OK. Closing with OK maps
 * the 731 option to that version and anything else to SchemaVersions.RecentVersion, then logs the
 * choice.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Common;
using log4net;
using Syncfusion.Windows.Forms;

namespace Mivotor.Torrerix.DataVaultSetup
{
	internal class SelectDataVaultSchema : Office2007Form
	{
		public SelectDataVaultSchema(IDataSource dataVault)
		{
			if (dataVault == null)
			{
				throw new ArgumentNullException("dataVault");
			}

			m_DataVault = dataVault;
			Icon = Properties.Resources.DataVaultSetupIcon;
			// This stays null unless the dialog closes with OK.
			SelectedVersion = null;

			InitializeComponent();
		}

		public Version SelectedVersion { get; private set; }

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

		private void CallHelp()
		{
			if (m_HelpManager == null)
			{
				m_HelpManager = new Torrerix.Help.HelpManager();
			}

			m_HelpManager.DisplayTopicId(this, Torrerix.Help.HelpTopicId.DataVaultManager_SelectDataVaultSchema);
		}

		#endregion

		#region Overrides

		protected override void OnShown(EventArgs eventArgs)
		{
			base.OnShown(eventArgs);

			using (new Mivotor.Common.Controls.WaitCursor())
			{
				Initialise();
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs eventArgs)
		{
			base.OnFormClosing(eventArgs);

			if (DialogResult == DialogResult.OK)
			{
				using (new Mivotor.Common.Controls.WaitCursor())
				{
					try
					{
						// Only a checked 731 button gives the older version; every other state
						// gives RecentVersion.
						SelectedVersion = m_731SchemaRadioButton.Checked
							? SchemaVersions.VersionWithLatestPre732CompatibleSchema
							: SchemaVersions.RecentVersion;
						sm_Log.Info("The schema selected for upgrade -" + SelectedVersion);
					}
					catch (DataException e)
					{
						ErrorMessageBox.Show(this, e);
						eventArgs.Cancel = true;
					}
				}
			}
		}

		#endregion

		#region Event Handlers

		private void m_732SchemaRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			m_ButtonOk.Enabled = true;
		}

		private void m_731SchemaRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			m_ButtonOk.Enabled = true;
		}

		#endregion

		#region Implementation

		private void Initialise()
		{
			m_732SchemaRadioButton.Checked = false;
			m_731SchemaRadioButton.Checked = false;

			// For example, a vault whose present schema is VersionWithLatestPre732CompatibleSchema
			// or newer can pick only the 732 option.
			if (m_DataVault.PresentSchemaVersion >= SchemaVersions.VersionWithLatestPre732CompatibleSchema)
			{
				m_731SchemaRadioButton.Enabled = false;
			}

			// OK is disabled last because unchecking the 731 button above raises its
			// CheckedChanged handler, which enables OK.
			m_ButtonOk.Enabled = false;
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
			}

			base.Dispose(disposing);
		}

		#endregion Dispose

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectDataVaultSchema));
			m_SelectSchemaLabel = new System.Windows.Forms.Label();
			m_732SchemaRadioButton = new System.Windows.Forms.RadioButton();
			m_731SchemaRadioButton = new System.Windows.Forms.RadioButton();
			m_ButtonOk = new System.Windows.Forms.Button();
			m_ButtonCancel = new System.Windows.Forms.Button();
			SuspendLayout();
			// 
			// m_SelectSchemaLabel
			// 
			resources.ApplyResources(m_SelectSchemaLabel, "m_SelectSchemaLabel");
			m_SelectSchemaLabel.Name = "m_SelectSchemaLabel";
			// 
			// m_732SchemaRadioButton
			// 
			resources.ApplyResources(m_732SchemaRadioButton, "m_732SchemaRadioButton");
			m_732SchemaRadioButton.Name = "m_732SchemaRadioButton";
			m_732SchemaRadioButton.UseVisualStyleBackColor = true;
			m_732SchemaRadioButton.CheckedChanged += new System.EventHandler(m_732SchemaRadioButton_CheckedChanged);
			// 
			// m_731SchemaRadioButton
			// 
			resources.ApplyResources(m_731SchemaRadioButton, "m_731SchemaRadioButton");
			m_731SchemaRadioButton.Checked = true;
			m_731SchemaRadioButton.Name = "m_731SchemaRadioButton";
			m_731SchemaRadioButton.TabStop = true;
			m_731SchemaRadioButton.UseVisualStyleBackColor = true;
			m_731SchemaRadioButton.CheckedChanged += new System.EventHandler(m_731SchemaRadioButton_CheckedChanged);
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
			// SelectDataVaultSchema
			// 
			resources.ApplyResources(this, "$this");
			Controls.Add(m_ButtonCancel);
			Controls.Add(m_ButtonOk);
			Controls.Add(m_731SchemaRadioButton);
			Controls.Add(m_732SchemaRadioButton);
			Controls.Add(m_SelectSchemaLabel);
			HelpButton = true;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "SelectDataVaultSchema";
			HelpButtonClicked += new System.ComponentModel.CancelEventHandler(OnHelpClicked);
			HelpRequested += new System.Windows.Forms.HelpEventHandler(OnHelpRequested);
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion Windows Form Designer generated code

		#region Fields

		#region Static Fields

		private static readonly ILog sm_Log = LogManager.GetLogger(LogNames.ShortName(typeof(SelectDataVaultSchema)));

		#endregion Static Fields

		private readonly IDataSource m_DataVault;

		private Help.HelpManager m_HelpManager;
		private IContainer components;

		private Label m_SelectSchemaLabel;
		private RadioButton m_732SchemaRadioButton;
		private RadioButton m_731SchemaRadioButton;
		private Button m_ButtonOk;
		private Button m_ButtonCancel;
		#endregion Fields
	}
}
