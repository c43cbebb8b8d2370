namespace Mivotor.Corona.Config
{
	partial class CoronaConfig
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoronaConfig));
			this.taCo_ConfigOptions = new System.Windows.Forms.TabControl();
			this.taPa_General = new System.Windows.Forms.TabPage();
			this.grBo_Firmware = new System.Windows.Forms.GroupBox();
			this.bu_DownloadFirmware = new System.Windows.Forms.Button();
			this.coBo_FirmwareFile = new System.Windows.Forms.ComboBox();
			this.grBo_VirtualMode = new System.Windows.Forms.GroupBox();
			this.coBo_VirtualModeFile = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.raBu_VirtualModeOff = new System.Windows.Forms.RadioButton();
			this.raBu_VirtualModeWrite = new System.Windows.Forms.RadioButton();
			this.raBu_VirtualModeRead = new System.Windows.Forms.RadioButton();
			this.grBo_Connection = new System.Windows.Forms.GroupBox();
			this.bu_BrowseHardware = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.teBo_ModuleAddress = new System.Windows.Forms.TextBox();
			this.taPa_Detector = new System.Windows.Forms.TabPage();
			this.grBo_CadType = new System.Windows.Forms.GroupBox();
			this.raBu_CorUltraRS = new System.Windows.Forms.RadioButton();
			this.raBu_CorPlus = new System.Windows.Forms.RadioButton();
			this.raBu_Cor = new System.Windows.Forms.RadioButton();
			this.raBu_CorUltra = new System.Windows.Forms.RadioButton();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.chBo_MonitorWasteLevel = new System.Windows.Forms.CheckBox();
			this.chBo_AdditionalDebugInfo = new System.Windows.Forms.CheckBox();
			this.chBo_ThermalOrganizer = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.teBo_DetectorDeviceName = new System.Windows.Forms.TextBox();
			this.taPa_Signals = new System.Windows.Forms.TabPage();
			this.daGrVi_Signals = new System.Windows.Forms.DataGridView();
			this.taPa_Relays = new System.Windows.Forms.TabPage();
			this.daGrVi_Relays = new System.Windows.Forms.DataGridView();
			this.taPa_Inputs = new System.Windows.Forms.TabPage();
			this.daGrVi_Inputs = new System.Windows.Forms.DataGridView();
			this.bu_OK = new System.Windows.Forms.Button();
			this.bu_Cancel = new System.Windows.Forms.Button();
			this.bu_Help = new System.Windows.Forms.Button();
			this.m_ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.taCo_ConfigOptions.SuspendLayout();
			this.taPa_General.SuspendLayout();
			this.grBo_Firmware.SuspendLayout();
			this.grBo_VirtualMode.SuspendLayout();
			this.grBo_Connection.SuspendLayout();
			this.taPa_Detector.SuspendLayout();
			this.grBo_CadType.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.taPa_Signals.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.daGrVi_Signals)).BeginInit();
			this.taPa_Relays.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.daGrVi_Relays)).BeginInit();
			this.taPa_Inputs.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.daGrVi_Inputs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// taCo_ConfigOptions
			// 
			resources.ApplyResources(this.taCo_ConfigOptions, "taCo_ConfigOptions");
			this.taCo_ConfigOptions.Controls.Add(this.taPa_General);
			this.taCo_ConfigOptions.Controls.Add(this.taPa_Detector);
			this.taCo_ConfigOptions.Controls.Add(this.taPa_Signals);
			this.taCo_ConfigOptions.Controls.Add(this.taPa_Relays);
			this.taCo_ConfigOptions.Controls.Add(this.taPa_Inputs);
			this.taCo_ConfigOptions.Name = "taCo_ConfigOptions";
			this.taCo_ConfigOptions.SelectedIndex = 0;
			// 
			// taPa_General
			// 
			resources.ApplyResources(this.taPa_General, "taPa_General");
			this.taPa_General.Controls.Add(this.grBo_Firmware);
			this.taPa_General.Controls.Add(this.grBo_VirtualMode);
			this.taPa_General.Controls.Add(this.grBo_Connection);
			this.taPa_General.Name = "taPa_General";
			this.taPa_General.UseVisualStyleBackColor = true;
			this.taPa_General.MouseHover += new System.EventHandler(this.taPa_General_MouseHover);
			// 
			// grBo_Firmware
			// 
			resources.ApplyResources(this.grBo_Firmware, "grBo_Firmware");
			this.grBo_Firmware.Controls.Add(this.bu_DownloadFirmware);
			this.grBo_Firmware.Controls.Add(this.coBo_FirmwareFile);
			this.grBo_Firmware.Name = "grBo_Firmware";
			this.grBo_Firmware.TabStop = false;
			// 
			// bu_DownloadFirmware
			// 
			resources.ApplyResources(this.bu_DownloadFirmware, "bu_DownloadFirmware");
			this.bu_DownloadFirmware.Name = "bu_DownloadFirmware";
			this.bu_DownloadFirmware.UseVisualStyleBackColor = true;
			this.bu_DownloadFirmware.Click += new System.EventHandler(this.bu_DownloadFirmware_Click);
			// 
			// coBo_FirmwareFile
			// 
			this.coBo_FirmwareFile.FormattingEnabled = true;
			resources.ApplyResources(this.coBo_FirmwareFile, "coBo_FirmwareFile");
			this.coBo_FirmwareFile.Name = "coBo_FirmwareFile";
			// 
			// grBo_VirtualMode
			// 
			resources.ApplyResources(this.grBo_VirtualMode, "grBo_VirtualMode");
			this.grBo_VirtualMode.Controls.Add(this.coBo_VirtualModeFile);
			this.grBo_VirtualMode.Controls.Add(this.label2);
			this.grBo_VirtualMode.Controls.Add(this.raBu_VirtualModeOff);
			this.grBo_VirtualMode.Controls.Add(this.raBu_VirtualModeWrite);
			this.grBo_VirtualMode.Controls.Add(this.raBu_VirtualModeRead);
			this.grBo_VirtualMode.Name = "grBo_VirtualMode";
			this.grBo_VirtualMode.TabStop = false;
			// 
			// coBo_VirtualModeFile
			// 
			this.coBo_VirtualModeFile.FormattingEnabled = true;
			resources.ApplyResources(this.coBo_VirtualModeFile, "coBo_VirtualModeFile");
			this.coBo_VirtualModeFile.Name = "coBo_VirtualModeFile";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// raBu_VirtualModeOff
			// 
			resources.ApplyResources(this.raBu_VirtualModeOff, "raBu_VirtualModeOff");
			this.raBu_VirtualModeOff.Name = "raBu_VirtualModeOff";
			this.raBu_VirtualModeOff.TabStop = true;
			this.raBu_VirtualModeOff.UseVisualStyleBackColor = true;
			// 
			// raBu_VirtualModeWrite
			// 
			resources.ApplyResources(this.raBu_VirtualModeWrite, "raBu_VirtualModeWrite");
			this.raBu_VirtualModeWrite.Name = "raBu_VirtualModeWrite";
			this.raBu_VirtualModeWrite.TabStop = true;
			this.raBu_VirtualModeWrite.UseVisualStyleBackColor = true;
			// 
			// raBu_VirtualModeRead
			// 
			resources.ApplyResources(this.raBu_VirtualModeRead, "raBu_VirtualModeRead");
			this.raBu_VirtualModeRead.Name = "raBu_VirtualModeRead";
			this.raBu_VirtualModeRead.TabStop = true;
			this.raBu_VirtualModeRead.UseVisualStyleBackColor = true;
			// 
			// grBo_Connection
			// 
			resources.ApplyResources(this.grBo_Connection, "grBo_Connection");
			this.grBo_Connection.Controls.Add(this.bu_BrowseHardware);
			this.grBo_Connection.Controls.Add(this.label1);
			this.grBo_Connection.Controls.Add(this.teBo_ModuleAddress);
			this.grBo_Connection.Name = "grBo_Connection";
			this.grBo_Connection.TabStop = false;
			// 
			// bu_BrowseHardware
			// 
			resources.ApplyResources(this.bu_BrowseHardware, "bu_BrowseHardware");
			this.bu_BrowseHardware.Name = "bu_BrowseHardware";
			this.bu_BrowseHardware.UseVisualStyleBackColor = true;
			this.bu_BrowseHardware.Click += new System.EventHandler(this.bu_BrowseHardware_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// teBo_ModuleAddress
			// 
			resources.ApplyResources(this.teBo_ModuleAddress, "teBo_ModuleAddress");
			this.teBo_ModuleAddress.Name = "teBo_ModuleAddress";
			this.teBo_ModuleAddress.ReadOnly = true;
			// 
			// taPa_Detector
			// 
			resources.ApplyResources(this.taPa_Detector, "taPa_Detector");
			this.taPa_Detector.Controls.Add(this.grBo_CadType);
			this.taPa_Detector.Controls.Add(this.groupBox3);
			this.taPa_Detector.Name = "taPa_Detector";
			this.taPa_Detector.UseVisualStyleBackColor = true;
			// 
			// grBo_CadType
			// 
			resources.ApplyResources(this.grBo_CadType, "grBo_CadType");
			this.grBo_CadType.Controls.Add(this.raBu_CorUltraRS);
			this.grBo_CadType.Controls.Add(this.raBu_CorPlus);
			this.grBo_CadType.Controls.Add(this.raBu_Cor);
			this.grBo_CadType.Controls.Add(this.raBu_CorUltra);
			this.grBo_CadType.Name = "grBo_CadType";
			this.grBo_CadType.TabStop = false;
			// 
			// raBu_CorUltraRS
			// 
			resources.ApplyResources(this.raBu_CorUltraRS, "raBu_CorUltraRS");
			this.raBu_CorUltraRS.Name = "raBu_CorUltraRS";
			this.raBu_CorUltraRS.TabStop = true;
			this.raBu_CorUltraRS.UseVisualStyleBackColor = true;
			// 
			// raBu_CorPlus
			// 
			resources.ApplyResources(this.raBu_CorPlus, "raBu_CorPlus");
			this.raBu_CorPlus.Name = "raBu_CorPlus";
			this.raBu_CorPlus.TabStop = true;
			this.raBu_CorPlus.UseVisualStyleBackColor = true;
			// 
			// raBu_Cor
			// 
			resources.ApplyResources(this.raBu_Cor, "raBu_Cor");
			this.raBu_Cor.Name = "raBu_Cor";
			this.raBu_Cor.TabStop = true;
			this.raBu_Cor.UseVisualStyleBackColor = true;
			// 
			// raBu_CorUltra
			// 
			resources.ApplyResources(this.raBu_CorUltra, "raBu_CorUltra");
			this.raBu_CorUltra.Name = "raBu_CorUltra";
			this.raBu_CorUltra.TabStop = true;
			this.raBu_CorUltra.UseVisualStyleBackColor = true;
			// 
			// groupBox3
			// 
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.chBo_MonitorWasteLevel);
			this.groupBox3.Controls.Add(this.chBo_AdditionalDebugInfo);
			this.groupBox3.Controls.Add(this.chBo_ThermalOrganizer);
			this.groupBox3.Controls.Add(this.label3);
			this.groupBox3.Controls.Add(this.teBo_DetectorDeviceName);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// chBo_MonitorWasteLevel
			// 
			resources.ApplyResources(this.chBo_MonitorWasteLevel, "chBo_MonitorWasteLevel");
			this.chBo_MonitorWasteLevel.Name = "chBo_MonitorWasteLevel";
			this.chBo_MonitorWasteLevel.UseVisualStyleBackColor = true;
			// 
			// chBo_AdditionalDebugInfo
			// 
			resources.ApplyResources(this.chBo_AdditionalDebugInfo, "chBo_AdditionalDebugInfo");
			this.chBo_AdditionalDebugInfo.Name = "chBo_AdditionalDebugInfo";
			this.chBo_AdditionalDebugInfo.UseVisualStyleBackColor = true;
			// 
			// chBo_ThermalOrganizer
			// 
			resources.ApplyResources(this.chBo_ThermalOrganizer, "chBo_ThermalOrganizer");
			this.chBo_ThermalOrganizer.Name = "chBo_ThermalOrganizer";
			this.chBo_ThermalOrganizer.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// teBo_DetectorDeviceName
			// 
			resources.ApplyResources(this.teBo_DetectorDeviceName, "teBo_DetectorDeviceName");
			this.teBo_DetectorDeviceName.Name = "teBo_DetectorDeviceName";
			this.teBo_DetectorDeviceName.Validated += new System.EventHandler(this.teBo_DetectorDeviceName_Validated);
			this.teBo_DetectorDeviceName.Validating += new System.ComponentModel.CancelEventHandler(this.teBo_DetectorDeviceName_Validating);
			// 
			// taPa_Signals
			// 
			resources.ApplyResources(this.taPa_Signals, "taPa_Signals");
			this.taPa_Signals.Controls.Add(this.daGrVi_Signals);
			this.taPa_Signals.Name = "taPa_Signals";
			this.taPa_Signals.UseVisualStyleBackColor = true;
			// 
			// daGrVi_Signals
			// 
			this.daGrVi_Signals.AllowUserToAddRows = false;
			this.daGrVi_Signals.AllowUserToDeleteRows = false;
			this.daGrVi_Signals.AllowUserToOrderColumns = true;
			this.daGrVi_Signals.AllowUserToResizeRows = false;
			this.daGrVi_Signals.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.daGrVi_Signals.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			resources.ApplyResources(this.daGrVi_Signals, "daGrVi_Signals");
			this.daGrVi_Signals.Name = "daGrVi_Signals";
			this.daGrVi_Signals.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			this.daGrVi_Signals.StandardTab = true;
			// 
			// taPa_Relays
			// 
			resources.ApplyResources(this.taPa_Relays, "taPa_Relays");
			this.taPa_Relays.Controls.Add(this.daGrVi_Relays);
			this.taPa_Relays.Name = "taPa_Relays";
			this.taPa_Relays.UseVisualStyleBackColor = true;
			// 
			// daGrVi_Relays
			// 
			this.daGrVi_Relays.AllowUserToAddRows = false;
			this.daGrVi_Relays.AllowUserToDeleteRows = false;
			this.daGrVi_Relays.AllowUserToOrderColumns = true;
			this.daGrVi_Relays.AllowUserToResizeRows = false;
			this.daGrVi_Relays.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.daGrVi_Relays.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			resources.ApplyResources(this.daGrVi_Relays, "daGrVi_Relays");
			this.daGrVi_Relays.Name = "daGrVi_Relays";
			this.daGrVi_Relays.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			this.daGrVi_Relays.StandardTab = true;
			// 
			// taPa_Inputs
			// 
			resources.ApplyResources(this.taPa_Inputs, "taPa_Inputs");
			this.taPa_Inputs.Controls.Add(this.daGrVi_Inputs);
			this.taPa_Inputs.Name = "taPa_Inputs";
			this.taPa_Inputs.UseVisualStyleBackColor = true;
			// 
			// daGrVi_Inputs
			// 
			this.daGrVi_Inputs.AllowUserToAddRows = false;
			this.daGrVi_Inputs.AllowUserToDeleteRows = false;
			this.daGrVi_Inputs.AllowUserToOrderColumns = true;
			this.daGrVi_Inputs.AllowUserToResizeRows = false;
			this.daGrVi_Inputs.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.daGrVi_Inputs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			resources.ApplyResources(this.daGrVi_Inputs, "daGrVi_Inputs");
			this.daGrVi_Inputs.Name = "daGrVi_Inputs";
			this.daGrVi_Inputs.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			this.daGrVi_Inputs.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.daGrVi_Inputs.StandardTab = true;
			// 
			// bu_OK
			// 
			this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.bu_OK, "bu_OK");
			this.bu_OK.Name = "bu_OK";
			this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
			// 
			// bu_Cancel
			// 
			this.bu_Cancel.CausesValidation = false;
			this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.bu_Cancel, "bu_Cancel");
			this.bu_Cancel.Name = "bu_Cancel";
			this.bu_Cancel.Click += new System.EventHandler(this.bu_Cancel_Click);
			// 
			// bu_Help
			// 
			resources.ApplyResources(this.bu_Help, "bu_Help");
			this.bu_Help.Name = "bu_Help";
			this.bu_Help.Click += new System.EventHandler(this.bu_Help_Click);
			// 
			// m_ErrorProvider
			// 
			this.m_ErrorProvider.ContainerControl = this;
			// 
			// CoronaConfig
			// 
			this.AcceptButton = this.bu_OK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bu_Cancel;
			this.Controls.Add(this.bu_Help);
			this.Controls.Add(this.bu_Cancel);
			this.Controls.Add(this.bu_OK);
			this.Controls.Add(this.taCo_ConfigOptions);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CoronaConfig";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.CoronaConfig_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CoronaConfig_FormClosed);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.CoronaConfig_HelpRequested);
			this.taCo_ConfigOptions.ResumeLayout(false);
			this.taPa_General.ResumeLayout(false);
			this.grBo_Firmware.ResumeLayout(false);
			this.grBo_VirtualMode.ResumeLayout(false);
			this.grBo_VirtualMode.PerformLayout();
			this.grBo_Connection.ResumeLayout(false);
			this.grBo_Connection.PerformLayout();
			this.taPa_Detector.ResumeLayout(false);
			this.grBo_CadType.ResumeLayout(false);
			this.grBo_CadType.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.taPa_Signals.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.daGrVi_Signals)).EndInit();
			this.taPa_Relays.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.daGrVi_Relays)).EndInit();
			this.taPa_Inputs.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.daGrVi_Inputs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TabControl taCo_ConfigOptions;
		private System.Windows.Forms.TabPage taPa_General;
		private System.Windows.Forms.TabPage taPa_Signals;
		private System.Windows.Forms.Button bu_OK;
		private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_Help;
		private System.Windows.Forms.TabPage taPa_Relays;
		private System.Windows.Forms.TabPage taPa_Inputs;
		private System.Windows.Forms.DataGridView daGrVi_Signals;
		private System.Windows.Forms.DataGridView daGrVi_Relays;
		private System.Windows.Forms.DataGridView daGrVi_Inputs;
		private System.Windows.Forms.GroupBox grBo_Connection;
		private System.Windows.Forms.TabPage taPa_Detector;
		private System.Windows.Forms.GroupBox grBo_VirtualMode;
		private System.Windows.Forms.RadioButton raBu_VirtualModeOff;
		private System.Windows.Forms.RadioButton raBu_VirtualModeWrite;
		private System.Windows.Forms.RadioButton raBu_VirtualModeRead;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox teBo_ModuleAddress;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button bu_BrowseHardware;
		private System.Windows.Forms.Button bu_DownloadFirmware;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox teBo_DetectorDeviceName;
		private System.Windows.Forms.CheckBox chBo_ThermalOrganizer;
		private System.Windows.Forms.ComboBox coBo_VirtualModeFile;
		private System.Windows.Forms.GroupBox grBo_Firmware;
		private System.Windows.Forms.ComboBox coBo_FirmwareFile;
		private System.Windows.Forms.ErrorProvider m_ErrorProvider;
		private System.Windows.Forms.CheckBox chBo_AdditionalDebugInfo;
		private System.Windows.Forms.GroupBox grBo_CadType;
		private System.Windows.Forms.RadioButton raBu_Cor;
		private System.Windows.Forms.RadioButton raBu_CorUltra;
		private System.Windows.Forms.ToolTip m_ToolTip;
		private System.Windows.Forms.RadioButton raBu_CorPlus;
		private System.Windows.Forms.RadioButton raBu_CorUltraRS;
		private System.Windows.Forms.CheckBox chBo_MonitorWasteLevel;
	}
}
