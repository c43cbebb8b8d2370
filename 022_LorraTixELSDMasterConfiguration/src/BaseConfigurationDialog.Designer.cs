using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LorraTix.ELSD.Master.Configuration
{
    public partial class BaseConfigurationDialog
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
            // InitializeComponent never assigns components, so it stays null and this check keeps
            // Dispose from failing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base Dispose also disposes the child controls added to Controls in
            // InitializeComponent, so they need no explicit disposal here.
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseConfigurationDialog));
        	this.ok_btn = new System.Windows.Forms.Button();
    		this.btnCancel = new System.Windows.Forms.Button();
    		this.tabPageGeneral = new System.Windows.Forms.TabPage();
    		this.groupBox3 = new System.Windows.Forms.GroupBox();
    		this.cbSimulationFiles = new System.Windows.Forms.ComboBox();
    		this.textBoxWritePath = new System.Windows.Forms.TextBox();
    		this.radioButtonRead = new System.Windows.Forms.RadioButton();
    		this.radioButtonWrite = new System.Windows.Forms.RadioButton();
    		this.chkSimualtionMode = new System.Windows.Forms.CheckBox();
    		this.groupBox2 = new System.Windows.Forms.GroupBox();
    		this.radioButton_1300 = new System.Windows.Forms.RadioButton();
    		this.radioButton2300 = new System.Windows.Forms.RadioButton();
    		this.lblDeviceName = new System.Windows.Forms.Label();
    		this.tbxDeviceName = new System.Windows.Forms.TextBox();
    		this.groupBox1 = new System.Windows.Forms.GroupBox();
    		this.tbxScTempChannelName = new System.Windows.Forms.TextBox();
    		this.tbxEtTempChannelName = new System.Windows.Forms.TextBox();
    		this.label6 = new System.Windows.Forms.Label();
    		this.tbxOcTempChannelName = new System.Windows.Forms.TextBox();
    		this.label5 = new System.Windows.Forms.Label();
    		this.label4 = new System.Windows.Forms.Label();
    		this.tbxPressureChannelName = new System.Windows.Forms.TextBox();
    		this.label3 = new System.Windows.Forms.Label();
    		this.label1 = new System.Windows.Forms.Label();
    		this.tbxDtTempChannelName = new System.Windows.Forms.TextBox();
    		this.tbxChannelName = new System.Windows.Forms.TextBox();
    		this.label2 = new System.Windows.Forms.Label();
    		this.lblPressure = new System.Windows.Forms.Label();
    		this.cbxPressure = new System.Windows.Forms.ComboBox();
    		this.lblFirmware = new System.Windows.Forms.Label();
    		this.lblSerialNo = new System.Windows.Forms.Label();
    		this.tbxFirmware = new System.Windows.Forms.TextBox();
    		this.tbxSerialNo = new System.Windows.Forms.TextBox();
    		this.groupBoxSerialCommunications = new System.Windows.Forms.GroupBox();
    		this.retrieveConfiguration_btn = new System.Windows.Forms.Button();
    		this.cbxPort = new System.Windows.Forms.ComboBox();
    		this.lblPort = new System.Windows.Forms.Label();
    		this.tabControl1 = new System.Windows.Forms.TabControl();
    		this.btnHelp = new System.Windows.Forms.Button();
    		this.tabPageGeneral.SuspendLayout();
    		this.groupBox3.SuspendLayout();
    		this.groupBox2.SuspendLayout();
    		this.groupBox1.SuspendLayout();
    		this.groupBoxSerialCommunications.SuspendLayout();
    		this.tabControl1.SuspendLayout();
    		this.SuspendLayout();
    		// 
    		// ok_btn
    		// 
    		resources.ApplyResources(this.ok_btn, "ok_btn");
    		this.ok_btn.Name = "ok_btn";
    		this.ok_btn.UseVisualStyleBackColor = false;
    		this.ok_btn.Click += new System.EventHandler(this.button1_Click);
    		// 
    		// btnCancel
    		// 
    		this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    		resources.ApplyResources(this.btnCancel, "btnCancel");
    		this.btnCancel.Name = "btnCancel";
    		this.btnCancel.UseVisualStyleBackColor = false;
    		this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click_1);
    		// 
    		// tabPageGeneral
    		// 
    		this.tabPageGeneral.Controls.Add(this.groupBox3);
    		this.tabPageGeneral.Controls.Add(this.groupBox2);
    		this.tabPageGeneral.Controls.Add(this.groupBox1);
    		this.tabPageGeneral.Controls.Add(this.lblPressure);
    		this.tabPageGeneral.Controls.Add(this.cbxPressure);
    		this.tabPageGeneral.Controls.Add(this.lblFirmware);
    		this.tabPageGeneral.Controls.Add(this.lblSerialNo);
    		this.tabPageGeneral.Controls.Add(this.tbxFirmware);
    		this.tabPageGeneral.Controls.Add(this.tbxSerialNo);
    		this.tabPageGeneral.Controls.Add(this.groupBoxSerialCommunications);
    		resources.ApplyResources(this.tabPageGeneral, "tabPageGeneral");
    		this.tabPageGeneral.Name = "tabPageGeneral";
    		this.tabPageGeneral.UseVisualStyleBackColor = true;
    		// 
    		// groupBox3
    		// 
    		this.groupBox3.Controls.Add(this.cbSimulationFiles);
    		this.groupBox3.Controls.Add(this.textBoxWritePath);
    		this.groupBox3.Controls.Add(this.radioButtonRead);
    		this.groupBox3.Controls.Add(this.radioButtonWrite);
    		this.groupBox3.Controls.Add(this.chkSimualtionMode);
    		resources.ApplyResources(this.groupBox3, "groupBox3");
    		this.groupBox3.Name = "groupBox3";
    		this.groupBox3.TabStop = false;
    		// 
    		// cbSimulationFiles
    		// 
    		this.cbSimulationFiles.FormattingEnabled = true;
    		resources.ApplyResources(this.cbSimulationFiles, "cbSimulationFiles");
    		this.cbSimulationFiles.Name = "cbSimulationFiles";
    		// 
    		// textBoxWritePath
    		// 
    		resources.ApplyResources(this.textBoxWritePath, "textBoxWritePath");
    		this.textBoxWritePath.Name = "textBoxWritePath";
    		// 
    		// radioButtonRead
    		// 
    		resources.ApplyResources(this.radioButtonRead, "radioButtonRead");
    		this.radioButtonRead.Name = "radioButtonRead";
    		this.radioButtonRead.TabStop = true;
    		this.radioButtonRead.UseVisualStyleBackColor = true;
    		this.radioButtonRead.CheckedChanged += new System.EventHandler(this.chkSimulationMode_CheckedChanged);
    		// 
    		// radioButtonWrite
    		// 
    		resources.ApplyResources(this.radioButtonWrite, "radioButtonWrite");
    		this.radioButtonWrite.Name = "radioButtonWrite";
    		this.radioButtonWrite.TabStop = true;
    		this.radioButtonWrite.UseVisualStyleBackColor = true;
    		this.radioButtonWrite.CheckedChanged += new System.EventHandler(this.chkSimulationMode_CheckedChanged);
    		// 
    		// chkSimualtionMode
    		// 
    		resources.ApplyResources(this.chkSimualtionMode, "chkSimualtionMode");
    		this.chkSimualtionMode.Name = "chkSimualtionMode";
    		this.chkSimualtionMode.UseVisualStyleBackColor = true;
    		this.chkSimualtionMode.CheckedChanged += new System.EventHandler(this.chkSimulationMode_CheckedChanged);
    		// 
    		// groupBox2
    		// 
    		this.groupBox2.Controls.Add(this.radioButton_1300);
    		this.groupBox2.Controls.Add(this.radioButton2300);
    		this.groupBox2.Controls.Add(this.lblDeviceName);
    		this.groupBox2.Controls.Add(this.tbxDeviceName);
    		resources.ApplyResources(this.groupBox2, "groupBox2");
    		this.groupBox2.Name = "groupBox2";
    		this.groupBox2.TabStop = false;
    		// 
    		// radioButton_1300
    		// 
    		resources.ApplyResources(this.radioButton_1300, "radioButton_1300");
    		this.radioButton_1300.Name = "radioButton_1300";
    		this.radioButton_1300.TabStop = true;
    		this.radioButton_1300.UseVisualStyleBackColor = true;
    		this.radioButton_1300.CheckedChanged += new System.EventHandler(this.radioButton_1300_CheckedChanged);
    		// 
    		// radioButton2300
    		// 
    		resources.ApplyResources(this.radioButton2300, "radioButton2300");
    		this.radioButton2300.Name = "radioButton2300";
    		this.radioButton2300.TabStop = true;
    		this.radioButton2300.UseVisualStyleBackColor = true;
    		// 
    		// lblDeviceName
    		// 
    		resources.ApplyResources(this.lblDeviceName, "lblDeviceName");
    		this.lblDeviceName.Name = "lblDeviceName";
    		// 
    		// tbxDeviceName
    		// 
    		resources.ApplyResources(this.tbxDeviceName, "tbxDeviceName");
    		this.tbxDeviceName.Name = "tbxDeviceName";
    		// 
    		// groupBox1
    		// 
    		this.groupBox1.Controls.Add(this.tbxScTempChannelName);
    		this.groupBox1.Controls.Add(this.tbxEtTempChannelName);
    		this.groupBox1.Controls.Add(this.label6);
    		this.groupBox1.Controls.Add(this.tbxOcTempChannelName);
    		this.groupBox1.Controls.Add(this.label5);
    		this.groupBox1.Controls.Add(this.label4);
    		this.groupBox1.Controls.Add(this.tbxPressureChannelName);
    		this.groupBox1.Controls.Add(this.label3);
    		this.groupBox1.Controls.Add(this.label1);
    		this.groupBox1.Controls.Add(this.tbxDtTempChannelName);
    		this.groupBox1.Controls.Add(this.tbxChannelName);
    		this.groupBox1.Controls.Add(this.label2);
    		resources.ApplyResources(this.groupBox1, "groupBox1");
    		this.groupBox1.Name = "groupBox1";
    		this.groupBox1.TabStop = false;
    		// 
    		// tbxScTempChannelName
    		// 
    		resources.ApplyResources(this.tbxScTempChannelName, "tbxScTempChannelName");
    		this.tbxScTempChannelName.Name = "tbxScTempChannelName";
    		// 
    		// tbxEtTempChannelName
    		// 
    		resources.ApplyResources(this.tbxEtTempChannelName, "tbxEtTempChannelName");
    		this.tbxEtTempChannelName.Name = "tbxEtTempChannelName";
    		// 
    		// label6
    		// 
    		resources.ApplyResources(this.label6, "label6");
    		this.label6.Name = "label6";
    		// 
    		// tbxOcTempChannelName
    		// 
    		resources.ApplyResources(this.tbxOcTempChannelName, "tbxOcTempChannelName");
    		this.tbxOcTempChannelName.Name = "tbxOcTempChannelName";
    		// 
    		// label5
    		// 
    		resources.ApplyResources(this.label5, "label5");
    		this.label5.Name = "label5";
    		// 
    		// label4
    		// 
    		resources.ApplyResources(this.label4, "label4");
    		this.label4.Name = "label4";
    		// 
    		// tbxPressureChannelName
    		// 
    		resources.ApplyResources(this.tbxPressureChannelName, "tbxPressureChannelName");
    		this.tbxPressureChannelName.Name = "tbxPressureChannelName";
    		// 
    		// label3
    		// 
    		resources.ApplyResources(this.label3, "label3");
    		this.label3.Name = "label3";
    		// 
    		// label1
    		// 
    		resources.ApplyResources(this.label1, "label1");
    		this.label1.Name = "label1";
    		// 
    		// tbxDtTempChannelName
    		// 
    		resources.ApplyResources(this.tbxDtTempChannelName, "tbxDtTempChannelName");
    		this.tbxDtTempChannelName.Name = "tbxDtTempChannelName";
    		// 
    		// tbxChannelName
    		// 
    		resources.ApplyResources(this.tbxChannelName, "tbxChannelName");
    		this.tbxChannelName.Name = "tbxChannelName";
    		// 
    		// label2
    		// 
    		resources.ApplyResources(this.label2, "label2");
    		this.label2.Name = "label2";
    		// 
    		// lblPressure
    		// 
    		resources.ApplyResources(this.lblPressure, "lblPressure");
    		this.lblPressure.Name = "lblPressure";
    		// 
    		// cbxPressure
    		// 
    		this.cbxPressure.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    		this.cbxPressure.FormattingEnabled = true;
    		resources.ApplyResources(this.cbxPressure, "cbxPressure");
    		this.cbxPressure.Name = "cbxPressure";
    		// 
    		// lblFirmware
    		// 
    		resources.ApplyResources(this.lblFirmware, "lblFirmware");
    		this.lblFirmware.Name = "lblFirmware";
    		// 
    		// lblSerialNo
    		// 
    		resources.ApplyResources(this.lblSerialNo, "lblSerialNo");
    		this.lblSerialNo.Name = "lblSerialNo";
    		// 
    		// tbxFirmware
    		// 
    		resources.ApplyResources(this.tbxFirmware, "tbxFirmware");
    		this.tbxFirmware.Name = "tbxFirmware";
    		this.tbxFirmware.TabStop = false;
    		// 
    		// tbxSerialNo
    		// 
    		resources.ApplyResources(this.tbxSerialNo, "tbxSerialNo");
    		this.tbxSerialNo.Name = "tbxSerialNo";
    		this.tbxSerialNo.TabStop = false;
    		// 
    		// groupBoxSerialCommunications
    		// 
    		this.groupBoxSerialCommunications.Controls.Add(this.retrieveConfiguration_btn);
    		this.groupBoxSerialCommunications.Controls.Add(this.cbxPort);
    		this.groupBoxSerialCommunications.Controls.Add(this.lblPort);
    		resources.ApplyResources(this.groupBoxSerialCommunications, "groupBoxSerialCommunications");
    		this.groupBoxSerialCommunications.Name = "groupBoxSerialCommunications";
    		this.groupBoxSerialCommunications.TabStop = false;
    		// 
    		// retrieveConfiguration_btn
    		// 
    		resources.ApplyResources(this.retrieveConfiguration_btn, "retrieveConfiguration_btn");
    		this.retrieveConfiguration_btn.Name = "retrieveConfiguration_btn";
    		this.retrieveConfiguration_btn.UseVisualStyleBackColor = true;
    		this.retrieveConfiguration_btn.Click += new System.EventHandler(this.retrieveConfiguration_btn_Click);
    		// 
    		// cbxPort
    		// 
    		this.cbxPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    		this.cbxPort.FormattingEnabled = true;
    		resources.ApplyResources(this.cbxPort, "cbxPort");
    		this.cbxPort.Name = "cbxPort";
    		// 
    		// lblPort
    		// 
    		resources.ApplyResources(this.lblPort, "lblPort");
    		this.lblPort.Name = "lblPort";
    		// 
    		// tabControl1
    		// 
    		this.tabControl1.Controls.Add(this.tabPageGeneral);
    		resources.ApplyResources(this.tabControl1, "tabControl1");
    		this.tabControl1.Name = "tabControl1";
    		this.tabControl1.SelectedIndex = 0;
    		this.tabControl1.TabStop = false;
    		// 
    		// btnHelp
    		// 
    		resources.ApplyResources(this.btnHelp, "btnHelp");
    		this.btnHelp.Name = "btnHelp";
    		this.btnHelp.UseVisualStyleBackColor = true;
    		this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
    		// 
    		// BaseConfigurationDialog
    		// 
    		this.AcceptButton = this.ok_btn;
    		resources.ApplyResources(this, "$this");
    		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    		this.CancelButton = this.btnCancel;
    		this.Controls.Add(this.btnHelp);
    		this.Controls.Add(this.btnCancel);
    		this.Controls.Add(this.ok_btn);
    		this.Controls.Add(this.tabControl1);
    		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
    		this.MaximizeBox = false;
    		this.MinimizeBox = false;
    		this.Name = "BaseConfigurationDialog";
    		this.ShowIcon = false;
    		this.tabPageGeneral.ResumeLayout(false);
    		this.tabPageGeneral.PerformLayout();
    		this.groupBox3.ResumeLayout(false);
    		this.groupBox3.PerformLayout();
    		this.groupBox2.ResumeLayout(false);
    		this.groupBox2.PerformLayout();
    		this.groupBox1.ResumeLayout(false);
    		this.groupBox1.PerformLayout();
    		this.groupBoxSerialCommunications.ResumeLayout(false);
    		this.groupBoxSerialCommunications.PerformLayout();
    		this.tabControl1.ResumeLayout(false);
    		this.ResumeLayout(false);

    		this.HelpRequested += new HelpEventHandler(BaseConfigurationDialog_HelpRequested);
        }

        #endregion

        /// <summary>
        /// Each field name equals the resource key passed to ApplyResources. Renaming a field
        /// requires renaming its keys in the form resources too.
        /// </summary>
        private System.Windows.Forms.Button ok_btn;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.Label lblFirmware;
        private System.Windows.Forms.Label lblSerialNo;
        private System.Windows.Forms.TextBox tbxFirmware;
        private System.Windows.Forms.TextBox tbxSerialNo;
        private System.Windows.Forms.TextBox tbxDeviceName;
        private System.Windows.Forms.GroupBox groupBoxSerialCommunications;
        private System.Windows.Forms.Button retrieveConfiguration_btn;
        /// <summary>
        /// DropDownList style limits the port to listed items, so ComPort is either a listed port
        /// or null.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxPort;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.Label lblDeviceName;
        /// <summary>
        /// The misspelt name is used by the resource keys and the code-behind alike.
        /// </summary>
        private System.Windows.Forms.CheckBox chkSimualtionMode;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.Label lblPressure;
        private System.Windows.Forms.ComboBox cbxPressure;
        private System.Windows.Forms.TextBox tbxChannelName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbxPressureChannelName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbxDtTempChannelName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbxScTempChannelName;
        private System.Windows.Forms.TextBox tbxEtTempChannelName;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbxOcTempChannelName;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton radioButton_1300;
        private System.Windows.Forms.RadioButton radioButton2300;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox textBoxWritePath;
        /// <summary>
        /// Read and Write share groupBox3, so checking one unchecks the other.
        /// </summary>
        private System.Windows.Forms.RadioButton radioButtonRead;
        private System.Windows.Forms.RadioButton radioButtonWrite;
        private System.Windows.Forms.ComboBox cbSimulationFiles;
        private System.Windows.Forms.Button btnHelp;
    }
}
