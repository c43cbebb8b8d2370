namespace Brimerel.GCMS.Hermes.Controls.Method.Inlet
{
	partial class CarrierControl
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CarrierControl));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			this.label1 = new System.Windows.Forms.Label();
			this.cboCarrierMode = new System.Windows.Forms.ComboBox();
			this.grpProgram = new System.Windows.Forms.GroupBox();
			this.pnlConstPressure = new System.Windows.Forms.Panel();
			this.chkConstPressureEnable = new System.Windows.Forms.CheckBox();
			this.txtCarrierPressure = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.lblCarrierPressureUnits = new System.Windows.Forms.Label();
			this.pnlProgFlow = new System.Windows.Forms.Panel();
			this.chkProgFlowEnable = new System.Windows.Forms.CheckBox();
			this.pnlFlowRamps = new System.Windows.Forms.Panel();
			this.dgvFlowRamps = new System.Windows.Forms.DataGridView();
			this.flowRampBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.tsFlow = new System.Windows.Forms.ToolStrip();
			this.btnRemoveFlowRamp = new System.Windows.Forms.ToolStripButton();
			this.btnAddFlowRamp = new System.Windows.Forms.ToolStripButton();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.pnlProgPressure = new System.Windows.Forms.Panel();
			this.pnlPressureRamps = new System.Windows.Forms.Panel();
			this.dgvPressureRamps = new System.Windows.Forms.DataGridView();
			this.pressureRampBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.tsPressure = new System.Windows.Forms.ToolStrip();
			this.btnRemovePressureRamp = new System.Windows.Forms.ToolStripButton();
			this.btnAddPressureRamp = new System.Windows.Forms.ToolStripButton();
			this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
			this.chkProgPressureEnable = new System.Windows.Forms.CheckBox();
			this.pnlConstFlow = new System.Windows.Forms.Panel();
			this.chkConstFlowEnable = new System.Windows.Forms.CheckBox();
			this.txtCarrierFlow = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.grpOptions = new System.Windows.Forms.GroupBox();
			this.txtGasSaverFlow = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.txtGasSaverTime = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.chkVacuumCompensation = new System.Windows.Forms.CheckBox();
			this.chkGasSaverEnable = new System.Windows.Forms.CheckBox();
			this.label12 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.rateDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.finalValueDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.holdTimeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.rateDataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.finalValueDataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.holdTimeDataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.grpProgram.SuspendLayout();
			this.pnlConstPressure.SuspendLayout();
			this.pnlProgFlow.SuspendLayout();
			this.pnlFlowRamps.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvFlowRamps)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.flowRampBindingSource)).BeginInit();
			this.tsFlow.SuspendLayout();
			this.pnlProgPressure.SuspendLayout();
			this.pnlPressureRamps.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvPressureRamps)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pressureRampBindingSource)).BeginInit();
			this.tsPressure.SuspendLayout();
			this.pnlConstFlow.SuspendLayout();
			this.grpOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// cboCarrierMode
			// 
			resources.ApplyResources(this.cboCarrierMode, "cboCarrierMode");
			this.cboCarrierMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCarrierMode.Items.AddRange(new object[] {
			resources.GetString("cboCarrierMode.Items"),
			resources.GetString("cboCarrierMode.Items1"),
			resources.GetString("cboCarrierMode.Items2"),
			resources.GetString("cboCarrierMode.Items3")});
			this.cboCarrierMode.Name = "cboCarrierMode";
			this.toolTip.SetToolTip(this.cboCarrierMode, resources.GetString("cboCarrierMode.ToolTip"));
			this.cboCarrierMode.SelectedIndexChanged += new System.EventHandler(this.cboCarrierMode_SelectedIndexChanged);
			// 
			// grpProgram
			// 
			resources.ApplyResources(this.grpProgram, "grpProgram");
			this.grpProgram.Controls.Add(this.pnlConstPressure);
			this.grpProgram.Controls.Add(this.pnlProgFlow);
			this.grpProgram.Controls.Add(this.pnlProgPressure);
			this.grpProgram.Controls.Add(this.pnlConstFlow);
			this.grpProgram.Name = "grpProgram";
			this.grpProgram.TabStop = false;
			// 
			// pnlConstPressure
			// 
			resources.ApplyResources(this.pnlConstPressure, "pnlConstPressure");
			this.pnlConstPressure.Controls.Add(this.chkConstPressureEnable);
			this.pnlConstPressure.Controls.Add(this.txtCarrierPressure);
			this.pnlConstPressure.Controls.Add(this.lblCarrierPressureUnits);
			this.pnlConstPressure.Name = "pnlConstPressure";
			// 
			// chkConstPressureEnable
			// 
			resources.ApplyResources(this.chkConstPressureEnable, "chkConstPressureEnable");
			this.chkConstPressureEnable.Name = "chkConstPressureEnable";
			this.toolTip.SetToolTip(this.chkConstPressureEnable, resources.GetString("chkConstPressureEnable.ToolTip"));
			this.chkConstPressureEnable.CheckedChanged += new System.EventHandler(this.chkConstPressure_CheckedChanged);
			// 
			// txtCarrierPressure
			// 
			resources.ApplyResources(this.txtCarrierPressure, "txtCarrierPressure");
			this.txtCarrierPressure.Format = "F2";
			this.txtCarrierPressure.Name = "txtCarrierPressure";
			this.toolTip.SetToolTip(this.txtCarrierPressure, resources.GetString("txtCarrierPressure.ToolTip"));
			this.txtCarrierPressure.TextChanged += new System.EventHandler(this.ctrl_IsModified);
			this.txtCarrierPressure.Validating += new System.ComponentModel.CancelEventHandler(this.txtCarrierPressure_Validating);
			// 
			// lblCarrierPressureUnits
			// 
			resources.ApplyResources(this.lblCarrierPressureUnits, "lblCarrierPressureUnits");
			this.lblCarrierPressureUnits.BackColor = System.Drawing.Color.Transparent;
			this.lblCarrierPressureUnits.Name = "lblCarrierPressureUnits";
			// 
			// pnlProgFlow
			// 
			resources.ApplyResources(this.pnlProgFlow, "pnlProgFlow");
			this.pnlProgFlow.BackColor = System.Drawing.Color.Transparent;
			this.pnlProgFlow.Controls.Add(this.chkProgFlowEnable);
			this.pnlProgFlow.Controls.Add(this.pnlFlowRamps);
			this.pnlProgFlow.Name = "pnlProgFlow";
			// 
			// chkProgFlowEnable
			// 
			resources.ApplyResources(this.chkProgFlowEnable, "chkProgFlowEnable");
			this.chkProgFlowEnable.Name = "chkProgFlowEnable";
			this.toolTip.SetToolTip(this.chkProgFlowEnable, resources.GetString("chkProgFlowEnable.ToolTip"));
			this.chkProgFlowEnable.CheckedChanged += new System.EventHandler(this.chkProgFlowEnable_CheckedChanged);
			// 
			// pnlFlowRamps
			// 
			resources.ApplyResources(this.pnlFlowRamps, "pnlFlowRamps");
			this.pnlFlowRamps.Controls.Add(this.dgvFlowRamps);
			this.pnlFlowRamps.Controls.Add(this.tsFlow);
			this.pnlFlowRamps.Name = "pnlFlowRamps";
			// 
			// dgvFlowRamps
			// 
			this.dgvFlowRamps.AllowUserToAddRows = false;
			this.dgvFlowRamps.AllowUserToDeleteRows = false;
			this.dgvFlowRamps.AllowUserToResizeRows = false;
			this.dgvFlowRamps.AutoGenerateColumns = false;
			this.dgvFlowRamps.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvFlowRamps.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.rateDataGridViewTextBoxColumn,
			this.finalValueDataGridViewTextBoxColumn,
			this.holdTimeDataGridViewTextBoxColumn});
			this.dgvFlowRamps.DataSource = this.flowRampBindingSource;
			resources.ApplyResources(this.dgvFlowRamps, "dgvFlowRamps");
			this.dgvFlowRamps.MultiSelect = false;
			this.dgvFlowRamps.Name = "dgvFlowRamps";
			this.dgvFlowRamps.RowHeadersVisible = false;
			this.dgvFlowRamps.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.dgvFlowRamps.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dgvFlowRamps.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvFlowRamps_CellFormatting);
			this.dgvFlowRamps.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvFlowRamps_CellValidated);
			this.dgvFlowRamps.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvFlowRamps_CellValidating);
			this.dgvFlowRamps.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvFlowRamps_CellValueChanged);
			this.dgvFlowRamps.CurrentCellChanged += new System.EventHandler(this.dgvFlowRamps_CurrentCellChanged);
			// 
			// flowRampBindingSource
			// 
			this.flowRampBindingSource.DataSource = typeof(Ramp);
			// 
			// tsFlow
			// 
			this.tsFlow.BackColor = System.Drawing.Color.Transparent;
			this.tsFlow.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsFlow.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnRemoveFlowRamp,
			this.btnAddFlowRamp,
			this.toolStripLabel1});
			resources.ApplyResources(this.tsFlow, "tsFlow");
			this.tsFlow.Name = "tsFlow";
			this.tsFlow.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			// 
			// btnRemoveFlowRamp
			// 
			this.btnRemoveFlowRamp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.btnRemoveFlowRamp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.btnRemoveFlowRamp, "btnRemoveFlowRamp");
			this.btnRemoveFlowRamp.Name = "btnRemoveFlowRamp";
			this.btnRemoveFlowRamp.Click += new System.EventHandler(this.btnRemoveFlowRamp_Click);
			// 
			// btnAddFlowRamp
			// 
			this.btnAddFlowRamp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.btnAddFlowRamp.BackColor = System.Drawing.Color.Transparent;
			this.btnAddFlowRamp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.btnAddFlowRamp, "btnAddFlowRamp");
			this.btnAddFlowRamp.Name = "btnAddFlowRamp";
			this.btnAddFlowRamp.Click += new System.EventHandler(this.btnAddFlowRamp_Click);
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Name = "toolStripLabel1";
			resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
			// 
			// pnlProgPressure
			// 
			resources.ApplyResources(this.pnlProgPressure, "pnlProgPressure");
			this.pnlProgPressure.BackColor = System.Drawing.Color.Transparent;
			this.pnlProgPressure.Controls.Add(this.pnlPressureRamps);
			this.pnlProgPressure.Controls.Add(this.chkProgPressureEnable);
			this.pnlProgPressure.Name = "pnlProgPressure";
			// 
			// pnlPressureRamps
			// 
			resources.ApplyResources(this.pnlPressureRamps, "pnlPressureRamps");
			this.pnlPressureRamps.Controls.Add(this.dgvPressureRamps);
			this.pnlPressureRamps.Controls.Add(this.tsPressure);
			this.pnlPressureRamps.Name = "pnlPressureRamps";
			// 
			// dgvPressureRamps
			// 
			this.dgvPressureRamps.AllowUserToAddRows = false;
			this.dgvPressureRamps.AllowUserToDeleteRows = false;
			this.dgvPressureRamps.AllowUserToResizeRows = false;
			this.dgvPressureRamps.AutoGenerateColumns = false;
			this.dgvPressureRamps.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvPressureRamps.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.rateDataGridViewTextBoxColumn1,
			this.finalValueDataGridViewTextBoxColumn1,
			this.holdTimeDataGridViewTextBoxColumn1});
			this.dgvPressureRamps.DataSource = this.pressureRampBindingSource;
			resources.ApplyResources(this.dgvPressureRamps, "dgvPressureRamps");
			this.dgvPressureRamps.MultiSelect = false;
			this.dgvPressureRamps.Name = "dgvPressureRamps";
			this.dgvPressureRamps.RowHeadersVisible = false;
			this.dgvPressureRamps.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.dgvPressureRamps.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dgvPressureRamps.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvPressureRamps_CellFormatting);
			this.dgvPressureRamps.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvPressureRamps_CellValidating);
			this.dgvPressureRamps.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvPressureRamps_CellValueChanged);
			this.dgvPressureRamps.CurrentCellChanged += new System.EventHandler(this.dgvPressureRamps_CurrentCellChanged);
			// 
			// pressureRampBindingSource
			// 
			this.pressureRampBindingSource.DataSource = typeof(Ramp);
			// 
			// tsPressure
			// 
			this.tsPressure.BackColor = System.Drawing.Color.Transparent;
			this.tsPressure.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsPressure.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnRemovePressureRamp,
			this.btnAddPressureRamp,
			this.toolStripLabel2});
			resources.ApplyResources(this.tsPressure, "tsPressure");
			this.tsPressure.Name = "tsPressure";
			this.tsPressure.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			// 
			// btnRemovePressureRamp
			// 
			this.btnRemovePressureRamp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.btnRemovePressureRamp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.btnRemovePressureRamp, "btnRemovePressureRamp");
			this.btnRemovePressureRamp.Name = "btnRemovePressureRamp";
			this.btnRemovePressureRamp.Click += new System.EventHandler(this.btnRemovePressureRamp_Click);
			// 
			// btnAddPressureRamp
			// 
			this.btnAddPressureRamp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.btnAddPressureRamp.BackColor = System.Drawing.Color.Transparent;
			this.btnAddPressureRamp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.btnAddPressureRamp, "btnAddPressureRamp");
			this.btnAddPressureRamp.Name = "btnAddPressureRamp";
			this.btnAddPressureRamp.Click += new System.EventHandler(this.btnAddPressureRamp_Click);
			// 
			// toolStripLabel2
			// 
			this.toolStripLabel2.Name = "toolStripLabel2";
			resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
			// 
			// chkProgPressureEnable
			// 
			resources.ApplyResources(this.chkProgPressureEnable, "chkProgPressureEnable");
			this.chkProgPressureEnable.Name = "chkProgPressureEnable";
			this.toolTip.SetToolTip(this.chkProgPressureEnable, resources.GetString("chkProgPressureEnable.ToolTip"));
			this.chkProgPressureEnable.CheckedChanged += new System.EventHandler(this.chkProgPressureEnable_CheckedChanged);
			// 
			// pnlConstFlow
			// 
			resources.ApplyResources(this.pnlConstFlow, "pnlConstFlow");
			this.pnlConstFlow.Controls.Add(this.chkConstFlowEnable);
			this.pnlConstFlow.Controls.Add(this.txtCarrierFlow);
			this.pnlConstFlow.Controls.Add(this.label2);
			this.pnlConstFlow.Name = "pnlConstFlow";
			// 
			// chkConstFlowEnable
			// 
			resources.ApplyResources(this.chkConstFlowEnable, "chkConstFlowEnable");
			this.chkConstFlowEnable.Name = "chkConstFlowEnable";
			this.toolTip.SetToolTip(this.chkConstFlowEnable, resources.GetString("chkConstFlowEnable.ToolTip"));
			this.chkConstFlowEnable.CheckedChanged += new System.EventHandler(this.chkConstFlowEnable_CheckedChanged);
			// 
			// txtCarrierFlow
			// 
			resources.ApplyResources(this.txtCarrierFlow, "txtCarrierFlow");
			this.txtCarrierFlow.Format = "F3";
			this.txtCarrierFlow.Name = "txtCarrierFlow";
			this.toolTip.SetToolTip(this.txtCarrierFlow, resources.GetString("txtCarrierFlow.ToolTip"));
			this.txtCarrierFlow.ValueChanged += new System.EventHandler(this.txtCarrierFlow_ValueChanged);
			this.txtCarrierFlow.TextChanged += new System.EventHandler(this.ctrl_IsModified);
			this.txtCarrierFlow.Validating += new System.ComponentModel.CancelEventHandler(this.txtCarrierFlow_Validating);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Name = "label2";
			// 
			// grpOptions
			// 
			resources.ApplyResources(this.grpOptions, "grpOptions");
			this.grpOptions.Controls.Add(this.txtGasSaverFlow);
			this.grpOptions.Controls.Add(this.txtGasSaverTime);
			this.grpOptions.Controls.Add(this.chkVacuumCompensation);
			this.grpOptions.Controls.Add(this.chkGasSaverEnable);
			this.grpOptions.Controls.Add(this.label12);
			this.grpOptions.Controls.Add(this.label13);
			this.grpOptions.Controls.Add(this.label15);
			this.grpOptions.Controls.Add(this.label14);
			this.grpOptions.Name = "grpOptions";
			this.grpOptions.TabStop = false;
			// 
			// txtGasSaverFlow
			// 
			resources.ApplyResources(this.txtGasSaverFlow, "txtGasSaverFlow");
			this.txtGasSaverFlow.Format = "F1";
			this.txtGasSaverFlow.Name = "txtGasSaverFlow";
			this.toolTip.SetToolTip(this.txtGasSaverFlow, resources.GetString("txtGasSaverFlow.ToolTip"));
			this.txtGasSaverFlow.TextChanged += new System.EventHandler(this.ctrl_IsModified);
			this.txtGasSaverFlow.Validating += new System.ComponentModel.CancelEventHandler(this.txtGasSaverFlow_Validating);
			// 
			// txtGasSaverTime
			// 
			resources.ApplyResources(this.txtGasSaverTime, "txtGasSaverTime");
			this.txtGasSaverTime.Format = "F2";
			this.txtGasSaverTime.Name = "txtGasSaverTime";
			this.toolTip.SetToolTip(this.txtGasSaverTime, resources.GetString("txtGasSaverTime.ToolTip"));
			this.txtGasSaverTime.TextChanged += new System.EventHandler(this.ctrl_IsModified);
			this.txtGasSaverTime.Validating += new System.ComponentModel.CancelEventHandler(this.txtGasSaverTime_Validating);
			// 
			// chkVacuumCompensation
			// 
			resources.ApplyResources(this.chkVacuumCompensation, "chkVacuumCompensation");
			this.chkVacuumCompensation.Name = "chkVacuumCompensation";
			this.toolTip.SetToolTip(this.chkVacuumCompensation, resources.GetString("chkVacuumCompensation.ToolTip"));
			this.chkVacuumCompensation.CheckedChanged += new System.EventHandler(this.ctrl_IsModified);
			// 
			// chkGasSaverEnable
			// 
			resources.ApplyResources(this.chkGasSaverEnable, "chkGasSaverEnable");
			this.chkGasSaverEnable.Name = "chkGasSaverEnable";
			this.toolTip.SetToolTip(this.chkGasSaverEnable, resources.GetString("chkGasSaverEnable.ToolTip"));
			this.chkGasSaverEnable.CheckedChanged += new System.EventHandler(this.chkGasSaverEnable_CheckedChanged);
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.BackColor = System.Drawing.Color.Transparent;
			this.label13.Name = "label13";
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// rateDataGridViewTextBoxColumn
			// 
			this.rateDataGridViewTextBoxColumn.DataPropertyName = "Rate";
			dataGridViewCellStyle1.Format = "F3";
			this.rateDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle1;
			resources.ApplyResources(this.rateDataGridViewTextBoxColumn, "rateDataGridViewTextBoxColumn");
			this.rateDataGridViewTextBoxColumn.Name = "rateDataGridViewTextBoxColumn";
			// 
			// finalValueDataGridViewTextBoxColumn
			// 
			this.finalValueDataGridViewTextBoxColumn.DataPropertyName = "FinalValue";
			dataGridViewCellStyle2.Format = "F3";
			this.finalValueDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle2;
			resources.ApplyResources(this.finalValueDataGridViewTextBoxColumn, "finalValueDataGridViewTextBoxColumn");
			this.finalValueDataGridViewTextBoxColumn.Name = "finalValueDataGridViewTextBoxColumn";
			// 
			// holdTimeDataGridViewTextBoxColumn
			// 
			this.holdTimeDataGridViewTextBoxColumn.DataPropertyName = "HoldTimeMinutes";
			dataGridViewCellStyle3.Format = "F2";
			this.holdTimeDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle3;
			resources.ApplyResources(this.holdTimeDataGridViewTextBoxColumn, "holdTimeDataGridViewTextBoxColumn");
			this.holdTimeDataGridViewTextBoxColumn.Name = "holdTimeDataGridViewTextBoxColumn";
			// 
			// rateDataGridViewTextBoxColumn1
			// 
			this.rateDataGridViewTextBoxColumn1.DataPropertyName = "Rate";
			dataGridViewCellStyle4.Format = "F2";
			this.rateDataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle4;
			resources.ApplyResources(this.rateDataGridViewTextBoxColumn1, "rateDataGridViewTextBoxColumn1");
			this.rateDataGridViewTextBoxColumn1.Name = "rateDataGridViewTextBoxColumn1";
			// 
			// finalValueDataGridViewTextBoxColumn1
			// 
			this.finalValueDataGridViewTextBoxColumn1.DataPropertyName = "FinalValue";
			dataGridViewCellStyle5.Format = "F2";
			this.finalValueDataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle5;
			resources.ApplyResources(this.finalValueDataGridViewTextBoxColumn1, "finalValueDataGridViewTextBoxColumn1");
			this.finalValueDataGridViewTextBoxColumn1.Name = "finalValueDataGridViewTextBoxColumn1";
			// 
			// holdTimeDataGridViewTextBoxColumn1
			// 
			this.holdTimeDataGridViewTextBoxColumn1.DataPropertyName = "HoldTimeMinutes";
			dataGridViewCellStyle6.Format = "F2";
			this.holdTimeDataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle6;
			resources.ApplyResources(this.holdTimeDataGridViewTextBoxColumn1, "holdTimeDataGridViewTextBoxColumn1");
			this.holdTimeDataGridViewTextBoxColumn1.Name = "holdTimeDataGridViewTextBoxColumn1";
			// 
			// CarrierControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.cboCarrierMode);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.grpProgram);
			this.Controls.Add(this.grpOptions);
			this.Name = "CarrierControl";
			resources.ApplyResources(this, "$this");
			this.grpProgram.ResumeLayout(false);
			this.pnlConstPressure.ResumeLayout(false);
			this.pnlConstPressure.PerformLayout();
			this.pnlProgFlow.ResumeLayout(false);
			this.pnlFlowRamps.ResumeLayout(false);
			this.pnlFlowRamps.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvFlowRamps)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.flowRampBindingSource)).EndInit();
			this.tsFlow.ResumeLayout(false);
			this.tsFlow.PerformLayout();
			this.pnlProgPressure.ResumeLayout(false);
			this.pnlPressureRamps.ResumeLayout(false);
			this.pnlPressureRamps.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvPressureRamps)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pressureRampBindingSource)).EndInit();
			this.tsPressure.ResumeLayout(false);
			this.tsPressure.PerformLayout();
			this.pnlConstFlow.ResumeLayout(false);
			this.pnlConstFlow.PerformLayout();
			this.grpOptions.ResumeLayout(false);
			this.grpOptions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cboCarrierMode;
		private System.Windows.Forms.GroupBox grpProgram;
		private System.Windows.Forms.DataGridView dgvFlowRamps;
		private System.Windows.Forms.ToolStrip tsFlow;
		private System.Windows.Forms.ToolStripButton btnRemoveFlowRamp;
		private System.Windows.Forms.ToolStripButton btnAddFlowRamp;
		private System.Windows.Forms.GroupBox grpOptions;
		private System.Windows.Forms.CheckBox chkGasSaverEnable;
		private System.Windows.Forms.CheckBox chkVacuumCompensation;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label12;
		private Brimerel.GCMS.Controls.DoubleTextBox txtGasSaverTime;
		private System.Windows.Forms.Label label13;
		private Brimerel.GCMS.Controls.DoubleTextBox txtGasSaverFlow;
		private System.Windows.Forms.BindingSource flowRampBindingSource;
		private System.Windows.Forms.BindingSource pressureRampBindingSource;
		private System.Windows.Forms.Panel pnlProgFlow;
		private System.Windows.Forms.Panel pnlProgPressure;
		private System.Windows.Forms.DataGridView dgvPressureRamps;
		private System.Windows.Forms.ToolStrip tsPressure;
		private System.Windows.Forms.ToolStripButton btnRemovePressureRamp;
		private System.Windows.Forms.ToolStripButton btnAddPressureRamp;
		private System.Windows.Forms.Panel pnlConstFlow;
		private System.Windows.Forms.CheckBox chkConstFlowEnable;
		private System.Windows.Forms.Label label2;
		private Brimerel.GCMS.Controls.DoubleTextBox txtCarrierFlow;
		private System.Windows.Forms.Panel pnlConstPressure;
		private System.Windows.Forms.CheckBox chkConstPressureEnable;
		private System.Windows.Forms.Label lblCarrierPressureUnits;
		private Brimerel.GCMS.Controls.DoubleTextBox txtCarrierPressure;
		private System.Windows.Forms.CheckBox chkProgFlowEnable;
		private System.Windows.Forms.Panel pnlFlowRamps;
		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
		private System.Windows.Forms.ToolStripLabel toolStripLabel2;
		private System.Windows.Forms.CheckBox chkProgPressureEnable;
		private System.Windows.Forms.Panel pnlPressureRamps;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.DataGridViewTextBoxColumn rateDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn finalValueDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn holdTimeDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn rateDataGridViewTextBoxColumn1;
		private System.Windows.Forms.DataGridViewTextBoxColumn finalValueDataGridViewTextBoxColumn1;
		private System.Windows.Forms.DataGridViewTextBoxColumn holdTimeDataGridViewTextBoxColumn1;
	}
}
