namespace Brimerel.GCMS.Hermes.Controls.Method
{
    partial class RunTimeEventDlg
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
            System.Windows.Forms.Label label1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RunTimeEventDlg));
            System.Windows.Forms.Label label3;
            System.Windows.Forms.Label label7;
            System.Windows.Forms.Label label6;
            System.Windows.Forms.Label label5;
            System.Windows.Forms.Label label2;
            System.Windows.Forms.Panel pnlCarrierOptions;
            System.Windows.Forms.Label label4;
            System.Windows.Forms.Label label8;
            System.Windows.Forms.Label label9;
            System.Windows.Forms.Label label10;
            System.Windows.Forms.Label lblNPDSourceCurrent;
            System.Windows.Forms.Label lblDetectorSetting;
            System.Windows.Forms.Label lblDetectorAction;
            System.Windows.Forms.Label label13;
            this.rbAuxCarrierFlow = new System.Windows.Forms.RadioButton();
            this.rbAuxCarrierPressure = new System.Windows.Forms.RadioButton();
            this.rbAuxCarrierOnOff = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtRunTime = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.rbRunTime = new System.Windows.Forms.RadioButton();
            this.rbPrepRun = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.pnlValveOvenEvent = new System.Windows.Forms.Panel();
            this.pnlSamplingValveSetting = new System.Windows.Forms.Panel();
            this.label11 = new System.Windows.Forms.Label();
            this.txtSamplingValveDuration = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.pnlSwitchingValveSetting = new System.Windows.Forms.Panel();
            this.cboSwitchingValveSetting = new System.Windows.Forms.ComboBox();
            this.cboValveOvenValveNumber = new System.Windows.Forms.ComboBox();
            this.pnlAuxCarrierEvent = new System.Windows.Forms.Panel();
            this.cboCarrierOnOff = new System.Windows.Forms.ComboBox();
            this.txtAuxCarrierFlow = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.lblPressureUnits = new System.Windows.Forms.Label();
            this.txtAuxCarrierPressure = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.cboAuxCarrierNumber = new System.Windows.Forms.ComboBox();
            this.pnlDetectorEvent = new System.Windows.Forms.Panel();
            this.pnlDetectorAction = new System.Windows.Forms.Panel();
            this.pnlNPDSourceCurrent = new System.Windows.Forms.Panel();
            this.txtNPDSourceCurrent = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.pnlDetectorSettingOnOff = new System.Windows.Forms.Panel();
            this.cboDetectorSettingOnOff = new System.Windows.Forms.ComboBox();
            this.cboDetectorAction = new System.Windows.Forms.ComboBox();
            this.cboDetector = new System.Windows.Forms.ComboBox();
            this.pnlExternalEvent = new System.Windows.Forms.Panel();
            this.cboExternalEventSetting = new System.Windows.Forms.ComboBox();
            this.cboExternalEventNumber = new System.Windows.Forms.ComboBox();
            this.cboEventType = new System.Windows.Forms.ComboBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblValveType = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            pnlCarrierOptions = new System.Windows.Forms.Panel();
            label4 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            label10 = new System.Windows.Forms.Label();
            lblNPDSourceCurrent = new System.Windows.Forms.Label();
            lblDetectorSetting = new System.Windows.Forms.Label();
            lblDetectorAction = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            pnlCarrierOptions.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.pnlValveOvenEvent.SuspendLayout();
            this.pnlSamplingValveSetting.SuspendLayout();
            this.pnlSwitchingValveSetting.SuspendLayout();
            this.pnlAuxCarrierEvent.SuspendLayout();
            this.pnlDetectorEvent.SuspendLayout();
            this.pnlDetectorAction.SuspendLayout();
            this.pnlNPDSourceCurrent.SuspendLayout();
            this.pnlDetectorSettingOnOff.SuspendLayout();
            this.pnlExternalEvent.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // pnlCarrierOptions
            // 
            pnlCarrierOptions.Controls.Add(this.rbAuxCarrierFlow);
            pnlCarrierOptions.Controls.Add(this.rbAuxCarrierPressure);
            pnlCarrierOptions.Controls.Add(this.rbAuxCarrierOnOff);
            resources.ApplyResources(pnlCarrierOptions, "pnlCarrierOptions");
            pnlCarrierOptions.Name = "pnlCarrierOptions";
            // 
            // rbAuxCarrierFlow
            // 
            resources.ApplyResources(this.rbAuxCarrierFlow, "rbAuxCarrierFlow");
            this.rbAuxCarrierFlow.Name = "rbAuxCarrierFlow";
            this.toolTip.SetToolTip(this.rbAuxCarrierFlow, resources.GetString("rbAuxCarrierFlow.ToolTip"));
            this.rbAuxCarrierFlow.CheckedChanged += new System.EventHandler(this.rbAuxCarrier_CheckedChanged);
            // 
            // rbAuxCarrierPressure
            // 
            this.rbAuxCarrierPressure.Checked = true;
            resources.ApplyResources(this.rbAuxCarrierPressure, "rbAuxCarrierPressure");
            this.rbAuxCarrierPressure.Name = "rbAuxCarrierPressure";
            this.rbAuxCarrierPressure.TabStop = true;
            this.toolTip.SetToolTip(this.rbAuxCarrierPressure, resources.GetString("rbAuxCarrierPressure.ToolTip"));
            this.rbAuxCarrierPressure.CheckedChanged += new System.EventHandler(this.rbAuxCarrier_CheckedChanged);
            // 
            // rbAuxCarrierOnOff
            // 
            resources.ApplyResources(this.rbAuxCarrierOnOff, "rbAuxCarrierOnOff");
            this.rbAuxCarrierOnOff.Name = "rbAuxCarrierOnOff";
            this.toolTip.SetToolTip(this.rbAuxCarrierOnOff, resources.GetString("rbAuxCarrierOnOff.ToolTip"));
            this.rbAuxCarrierOnOff.CheckedChanged += new System.EventHandler(this.rbAuxCarrier_CheckedChanged);
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources(label10, "label10");
            label10.Name = "label10";
            // 
            // lblNPDSourceCurrent
            // 
            resources.ApplyResources(lblNPDSourceCurrent, "lblNPDSourceCurrent");
            lblNPDSourceCurrent.Name = "lblNPDSourceCurrent";
            // 
            // lblDetectorSetting
            // 
            resources.ApplyResources(lblDetectorSetting, "lblDetectorSetting");
            lblDetectorSetting.Name = "lblDetectorSetting";
            // 
            // lblDetectorAction
            // 
            resources.ApplyResources(lblDetectorAction, "lblDetectorAction");
            lblDetectorAction.Name = "lblDetectorAction";
            // 
            // label13
            // 
            resources.ApplyResources(label13, "label13");
            label13.Name = "label13";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(label1);
            this.groupBox1.Controls.Add(this.txtRunTime);
            this.groupBox1.Controls.Add(this.rbRunTime);
            this.groupBox1.Controls.Add(this.rbPrepRun);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // txtRunTime
            // 
            resources.ApplyResources(this.txtRunTime, "txtRunTime");
            this.txtRunTime.Format = "F2";
            this.txtRunTime.Name = "txtRunTime";
            this.toolTip.SetToolTip(this.txtRunTime, resources.GetString("txtRunTime.ToolTip"));
            this.txtRunTime.Validating += new System.ComponentModel.CancelEventHandler(this.txtRunTime_Validating);
            // 
            // rbRunTime
            // 
            resources.ApplyResources(this.rbRunTime, "rbRunTime");
            this.rbRunTime.Name = "rbRunTime";
            this.toolTip.SetToolTip(this.rbRunTime, resources.GetString("rbRunTime.ToolTip"));
            // 
            // rbPrepRun
            // 
            this.rbPrepRun.Checked = true;
            resources.ApplyResources(this.rbPrepRun, "rbPrepRun");
            this.rbPrepRun.Name = "rbPrepRun";
            this.rbPrepRun.TabStop = true;
            this.toolTip.SetToolTip(this.rbPrepRun, resources.GetString("rbPrepRun.ToolTip"));
            this.rbPrepRun.CheckedChanged += new System.EventHandler(this.rbPrepRun_CheckedChanged);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.pnlValveOvenEvent);
            this.groupBox2.Controls.Add(this.pnlAuxCarrierEvent);
            this.groupBox2.Controls.Add(this.pnlDetectorEvent);
            this.groupBox2.Controls.Add(this.pnlExternalEvent);
            this.groupBox2.Controls.Add(this.cboEventType);
            this.groupBox2.Controls.Add(label2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // pnlValveOvenEvent
            // 
            resources.ApplyResources(this.pnlValveOvenEvent, "pnlValveOvenEvent");
            this.pnlValveOvenEvent.Controls.Add(this.pnlSamplingValveSetting);
            this.pnlValveOvenEvent.Controls.Add(this.pnlSwitchingValveSetting);
            this.pnlValveOvenEvent.Controls.Add(this.lblValveType);
            this.pnlValveOvenEvent.Controls.Add(label8);
            this.pnlValveOvenEvent.Controls.Add(label9);
            this.pnlValveOvenEvent.Controls.Add(this.cboValveOvenValveNumber);
            this.pnlValveOvenEvent.Name = "pnlValveOvenEvent";
            // 
            // pnlSamplingValveSetting
            // 
            this.pnlSamplingValveSetting.Controls.Add(this.label11);
            this.pnlSamplingValveSetting.Controls.Add(this.txtSamplingValveDuration);
            this.pnlSamplingValveSetting.Controls.Add(this.label12);
            resources.ApplyResources(this.pnlSamplingValveSetting, "pnlSamplingValveSetting");
            this.pnlSamplingValveSetting.Name = "pnlSamplingValveSetting";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // txtSamplingValveDuration
            // 
            resources.ApplyResources(this.txtSamplingValveDuration, "txtSamplingValveDuration");
            this.txtSamplingValveDuration.Format = "F2";
            this.txtSamplingValveDuration.Name = "txtSamplingValveDuration";
            this.toolTip.SetToolTip(this.txtSamplingValveDuration, resources.GetString("txtSamplingValveDuration.ToolTip"));
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // pnlSwitchingValveSetting
            // 
            this.pnlSwitchingValveSetting.Controls.Add(label10);
            this.pnlSwitchingValveSetting.Controls.Add(this.cboSwitchingValveSetting);
            resources.ApplyResources(this.pnlSwitchingValveSetting, "pnlSwitchingValveSetting");
            this.pnlSwitchingValveSetting.Name = "pnlSwitchingValveSetting";
            // 
            // cboSwitchingValveSetting
            // 
            resources.ApplyResources(this.cboSwitchingValveSetting, "cboSwitchingValveSetting");
            this.cboSwitchingValveSetting.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSwitchingValveSetting.Items.AddRange(new object[] {
            resources.GetString("cboSwitchingValveSetting.Items"),
            resources.GetString("cboSwitchingValveSetting.Items1")});
            this.cboSwitchingValveSetting.Name = "cboSwitchingValveSetting";
            this.toolTip.SetToolTip(this.cboSwitchingValveSetting, resources.GetString("cboSwitchingValveSetting.ToolTip"));
            // 
            // cboValveOvenValveNumber
            // 
            resources.ApplyResources(this.cboValveOvenValveNumber, "cboValveOvenValveNumber");
            this.cboValveOvenValveNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboValveOvenValveNumber.Items.AddRange(new object[] {
            resources.GetString("cboValveOvenValveNumber.Items"),
            resources.GetString("cboValveOvenValveNumber.Items1"),
            resources.GetString("cboValveOvenValveNumber.Items2"),
            resources.GetString("cboValveOvenValveNumber.Items3"),
            resources.GetString("cboValveOvenValveNumber.Items4"),
            resources.GetString("cboValveOvenValveNumber.Items5"),
            resources.GetString("cboValveOvenValveNumber.Items6"),
            resources.GetString("cboValveOvenValveNumber.Items7")});
            this.cboValveOvenValveNumber.Name = "cboValveOvenValveNumber";
            this.toolTip.SetToolTip(this.cboValveOvenValveNumber, resources.GetString("cboValveOvenValveNumber.ToolTip"));
            this.cboValveOvenValveNumber.SelectedIndexChanged += new System.EventHandler(this.cboValveOvenValveNumber_SelectedIndexChanged);
            // 
            // pnlAuxCarrierEvent
            // 
            resources.ApplyResources(this.pnlAuxCarrierEvent, "pnlAuxCarrierEvent");
            this.pnlAuxCarrierEvent.Controls.Add(this.cboCarrierOnOff);
            this.pnlAuxCarrierEvent.Controls.Add(pnlCarrierOptions);
            this.pnlAuxCarrierEvent.Controls.Add(label4);
            this.pnlAuxCarrierEvent.Controls.Add(this.txtAuxCarrierFlow);
            this.pnlAuxCarrierEvent.Controls.Add(this.lblPressureUnits);
            this.pnlAuxCarrierEvent.Controls.Add(this.txtAuxCarrierPressure);
            this.pnlAuxCarrierEvent.Controls.Add(label7);
            this.pnlAuxCarrierEvent.Controls.Add(this.cboAuxCarrierNumber);
            this.pnlAuxCarrierEvent.Name = "pnlAuxCarrierEvent";
            // 
            // cboCarrierOnOff
            // 
            resources.ApplyResources(this.cboCarrierOnOff, "cboCarrierOnOff");
            this.cboCarrierOnOff.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCarrierOnOff.Items.AddRange(new object[] {
            resources.GetString("cboCarrierOnOff.Items"),
            resources.GetString("cboCarrierOnOff.Items1")});
            this.cboCarrierOnOff.Name = "cboCarrierOnOff";
            this.toolTip.SetToolTip(this.cboCarrierOnOff, resources.GetString("cboCarrierOnOff.ToolTip"));
            // 
            // txtAuxCarrierFlow
            // 
            resources.ApplyResources(this.txtAuxCarrierFlow, "txtAuxCarrierFlow");
            this.txtAuxCarrierFlow.Format = "F3";
            this.txtAuxCarrierFlow.Name = "txtAuxCarrierFlow";
            this.toolTip.SetToolTip(this.txtAuxCarrierFlow, resources.GetString("txtAuxCarrierFlow.ToolTip"));
            this.txtAuxCarrierFlow.Validating += new System.ComponentModel.CancelEventHandler(this.txtAuxCarrierFlow_Validating);
            // 
            // lblPressureUnits
            // 
            resources.ApplyResources(this.lblPressureUnits, "lblPressureUnits");
            this.lblPressureUnits.Name = "lblPressureUnits";
            // 
            // txtAuxCarrierPressure
            // 
            resources.ApplyResources(this.txtAuxCarrierPressure, "txtAuxCarrierPressure");
            this.txtAuxCarrierPressure.Format = "F1";
            this.txtAuxCarrierPressure.Name = "txtAuxCarrierPressure";
            this.toolTip.SetToolTip(this.txtAuxCarrierPressure, resources.GetString("txtAuxCarrierPressure.ToolTip"));
            this.txtAuxCarrierPressure.Validating += new System.ComponentModel.CancelEventHandler(this.txtAuxCarrierPressure_Validating);
            // 
            // cboAuxCarrierNumber
            // 
            resources.ApplyResources(this.cboAuxCarrierNumber, "cboAuxCarrierNumber");
            this.cboAuxCarrierNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAuxCarrierNumber.Name = "cboAuxCarrierNumber";
            this.toolTip.SetToolTip(this.cboAuxCarrierNumber, resources.GetString("cboAuxCarrierNumber.ToolTip"));
            // 
            // pnlDetectorEvent
            // 
            resources.ApplyResources(this.pnlDetectorEvent, "pnlDetectorEvent");
            this.pnlDetectorEvent.Controls.Add(this.pnlDetectorAction);
            this.pnlDetectorEvent.Controls.Add(label3);
            this.pnlDetectorEvent.Controls.Add(this.cboDetector);
            this.pnlDetectorEvent.Name = "pnlDetectorEvent";
            // 
            // pnlDetectorAction
            // 
            this.pnlDetectorAction.Controls.Add(lblDetectorAction);
            this.pnlDetectorAction.Controls.Add(this.pnlNPDSourceCurrent);
            this.pnlDetectorAction.Controls.Add(this.pnlDetectorSettingOnOff);
            this.pnlDetectorAction.Controls.Add(this.cboDetectorAction);
            resources.ApplyResources(this.pnlDetectorAction, "pnlDetectorAction");
            this.pnlDetectorAction.Name = "pnlDetectorAction";
            // 
            // pnlNPDSourceCurrent
            // 
            this.pnlNPDSourceCurrent.Controls.Add(label13);
            this.pnlNPDSourceCurrent.Controls.Add(lblNPDSourceCurrent);
            this.pnlNPDSourceCurrent.Controls.Add(this.txtNPDSourceCurrent);
            resources.ApplyResources(this.pnlNPDSourceCurrent, "pnlNPDSourceCurrent");
            this.pnlNPDSourceCurrent.Name = "pnlNPDSourceCurrent";
            // 
            // txtNPDSourceCurrent
            // 
            resources.ApplyResources(this.txtNPDSourceCurrent, "txtNPDSourceCurrent");
            this.txtNPDSourceCurrent.Format = "F3";
            this.txtNPDSourceCurrent.Name = "txtNPDSourceCurrent";
            this.toolTip.SetToolTip(this.txtNPDSourceCurrent, resources.GetString("txtNPDSourceCurrent.ToolTip"));
            this.txtNPDSourceCurrent.Validating += new System.ComponentModel.CancelEventHandler(this.txtNPDCurrent_Validating);
            // 
            // pnlDetectorSettingOnOff
            // 
            this.pnlDetectorSettingOnOff.Controls.Add(lblDetectorSetting);
            this.pnlDetectorSettingOnOff.Controls.Add(this.cboDetectorSettingOnOff);
            resources.ApplyResources(this.pnlDetectorSettingOnOff, "pnlDetectorSettingOnOff");
            this.pnlDetectorSettingOnOff.Name = "pnlDetectorSettingOnOff";
            // 
            // cboDetectorSettingOnOff
            // 
            resources.ApplyResources(this.cboDetectorSettingOnOff, "cboDetectorSettingOnOff");
            this.cboDetectorSettingOnOff.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDetectorSettingOnOff.Items.AddRange(new object[] {
            resources.GetString("cboDetectorSettingOnOff.Items"),
            resources.GetString("cboDetectorSettingOnOff.Items1")});
            this.cboDetectorSettingOnOff.Name = "cboDetectorSettingOnOff";
            this.toolTip.SetToolTip(this.cboDetectorSettingOnOff, resources.GetString("cboDetectorSettingOnOff.ToolTip"));
            // 
            // cboDetectorAction
            // 
            resources.ApplyResources(this.cboDetectorAction, "cboDetectorAction");
            this.cboDetectorAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDetectorAction.Name = "cboDetectorAction";
            this.toolTip.SetToolTip(this.cboDetectorAction, resources.GetString("cboDetectorAction.ToolTip"));
            this.cboDetectorAction.SelectedIndexChanged += new System.EventHandler(this.cboDetectorAction_SelectedIndexChanged);
            // 
            // cboDetector
            // 
            resources.ApplyResources(this.cboDetector, "cboDetector");
            this.cboDetector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDetector.Name = "cboDetector";
            this.toolTip.SetToolTip(this.cboDetector, resources.GetString("cboDetector.ToolTip"));
            this.cboDetector.SelectedIndexChanged += new System.EventHandler(this.cboDetector_SelectedIndexChanged);
            // 
            // pnlExternalEvent
            // 
            resources.ApplyResources(this.pnlExternalEvent, "pnlExternalEvent");
            this.pnlExternalEvent.Controls.Add(label6);
            this.pnlExternalEvent.Controls.Add(this.cboExternalEventSetting);
            this.pnlExternalEvent.Controls.Add(label5);
            this.pnlExternalEvent.Controls.Add(this.cboExternalEventNumber);
            this.pnlExternalEvent.Name = "pnlExternalEvent";
            // 
            // cboExternalEventSetting
            // 
            resources.ApplyResources(this.cboExternalEventSetting, "cboExternalEventSetting");
            this.cboExternalEventSetting.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboExternalEventSetting.Items.AddRange(new object[] {
            resources.GetString("cboExternalEventSetting.Items"),
            resources.GetString("cboExternalEventSetting.Items1")});
            this.cboExternalEventSetting.Name = "cboExternalEventSetting";
            this.toolTip.SetToolTip(this.cboExternalEventSetting, resources.GetString("cboExternalEventSetting.ToolTip"));
            // 
            // cboExternalEventNumber
            // 
            resources.ApplyResources(this.cboExternalEventNumber, "cboExternalEventNumber");
            this.cboExternalEventNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboExternalEventNumber.Items.AddRange(new object[] {
            resources.GetString("cboExternalEventNumber.Items"),
            resources.GetString("cboExternalEventNumber.Items1"),
            resources.GetString("cboExternalEventNumber.Items2"),
            resources.GetString("cboExternalEventNumber.Items3"),
            resources.GetString("cboExternalEventNumber.Items4"),
            resources.GetString("cboExternalEventNumber.Items5"),
            resources.GetString("cboExternalEventNumber.Items6"),
            resources.GetString("cboExternalEventNumber.Items7")});
            this.cboExternalEventNumber.Name = "cboExternalEventNumber";
            this.toolTip.SetToolTip(this.cboExternalEventNumber, resources.GetString("cboExternalEventNumber.ToolTip"));
            // 
            // cboEventType
            // 
            resources.ApplyResources(this.cboEventType, "cboEventType");
            this.cboEventType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboEventType.Name = "cboEventType";
            this.toolTip.SetToolTip(this.cboEventType, resources.GetString("cboEventType.ToolTip"));
            this.cboEventType.SelectedIndexChanged += new System.EventHandler(this.cboEventType_SelectedIndexChanged);
            // 
            // lblValveType
            // 
            this.lblValveType.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lblValveType, "lblValveType");
            this.lblValveType.Name = "lblValveType";
            // 
            // RunTimeEventDlg
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RunTimeEventDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            pnlCarrierOptions.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.pnlValveOvenEvent.ResumeLayout(false);
            this.pnlSamplingValveSetting.ResumeLayout(false);
            this.pnlSamplingValveSetting.PerformLayout();
            this.pnlSwitchingValveSetting.ResumeLayout(false);
            this.pnlAuxCarrierEvent.ResumeLayout(false);
            this.pnlAuxCarrierEvent.PerformLayout();
            this.pnlDetectorEvent.ResumeLayout(false);
            this.pnlDetectorAction.ResumeLayout(false);
            this.pnlNPDSourceCurrent.ResumeLayout(false);
            this.pnlNPDSourceCurrent.PerformLayout();
            this.pnlDetectorSettingOnOff.ResumeLayout(false);
            this.pnlExternalEvent.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox1;
        private Brimerel.GCMS.Controls.DoubleTextBox txtRunTime;
        private System.Windows.Forms.RadioButton rbRunTime;
        private System.Windows.Forms.RadioButton rbPrepRun;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox cboEventType;
        private System.Windows.Forms.Panel pnlExternalEvent;
        private System.Windows.Forms.Panel pnlDetectorEvent;
        private System.Windows.Forms.ComboBox cboDetectorSettingOnOff;
        private System.Windows.Forms.ComboBox cboDetectorAction;
        private System.Windows.Forms.ComboBox cboDetector;
        private System.Windows.Forms.ComboBox cboExternalEventSetting;
        private System.Windows.Forms.ComboBox cboExternalEventNumber;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel pnlAuxCarrierEvent;
        private System.Windows.Forms.ComboBox cboAuxCarrierNumber;
        private Brimerel.GCMS.Controls.DoubleTextBox txtAuxCarrierPressure;
        private System.Windows.Forms.Label lblPressureUnits;
        private Brimerel.GCMS.Controls.DoubleTextBox txtNPDSourceCurrent;
        private System.Windows.Forms.RadioButton rbAuxCarrierFlow;
        private System.Windows.Forms.RadioButton rbAuxCarrierPressure;
        private System.Windows.Forms.RadioButton rbAuxCarrierOnOff;
        private Brimerel.GCMS.Controls.DoubleTextBox txtAuxCarrierFlow;
        private System.Windows.Forms.Panel pnlValveOvenEvent;
        private System.Windows.Forms.ComboBox cboValveOvenValveNumber;
        private System.Windows.Forms.Panel pnlSamplingValveSetting;
        private System.Windows.Forms.Label label11;
        private Brimerel.GCMS.Controls.DoubleTextBox txtSamplingValveDuration;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Panel pnlSwitchingValveSetting;
        private System.Windows.Forms.ComboBox cboSwitchingValveSetting;
        private System.Windows.Forms.Panel pnlDetectorSettingOnOff;
        private System.Windows.Forms.Panel pnlNPDSourceCurrent;
        private System.Windows.Forms.Panel pnlDetectorAction;
        private System.Windows.Forms.ComboBox cboCarrierOnOff;
        private System.Windows.Forms.Label lblValveType;
    }
}
