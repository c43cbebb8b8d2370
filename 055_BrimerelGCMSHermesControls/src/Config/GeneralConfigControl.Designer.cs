using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brimerel.GCMS.Controls;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.Controls.Properties;

namespace Brimerel.GCMS.Hermes.Controls.Config
{
    public partial class GeneralConfigControl: UserControl, IConfigEditor
    {
        //=================================================================================================
        // inner types
        //=================================================================================================

        private struct PressureUnitsItem
        {
            public readonly PressureUnits Units;

            public PressureUnitsItem(PressureUnits units)
            {
                this.Units = units;
            }

            public override string ToString()
            {
                return EnumEx.ToStringMsg(this.Units);
            }
        }

        private struct EdgeSignalItem
        {
            public readonly EdgeSignal Edge;

            public EdgeSignalItem(EdgeSignal edge)
            {
                this.Edge = edge;
            }

            public override string ToString()
            {
                switch(this.Edge)
                {
                    case EdgeSignal.LowToHigh: return Resources.Config_EdgeSignal_LowToHigh;
                    case EdgeSignal.HighToLow: return Resources.Config_EdgeSignal_HighToLow;
                    default: return Resources.Config_EdgeSignal_LowToHigh;
                }
            }
        }

        private struct LevelSignalItem
        {
            public readonly LevelSignal Level;

            public LevelSignalItem(LevelSignal level)
            {
                this.Level = level;
            }

            public override string ToString()
            {
                return EnumEx.ToStringMsg(this.Level);
            }
        }

        //=================================================================================================
        // fields
        //=================================================================================================

        private bool m_initializing;
        private System.ComponentModel.IContainer components = null;
        private ComboBox cboPrepRun;
        private ComboBox cboStartRun;
        private ComboBox cboGCReady;
        private ComboBox cboInhibitReady;
        private ComboBox cboEndRun;
        private ComboBox cboRemoteStart;
        private CheckBox chkLockKeypad;
        private ComboBox cboPressureUnits;
        private CheckBox chkAutoStart;
        private Button btnConnectionSettings;
        private IPAddressControl ctrlIPAddress;

        //=================================================================================================
        // constructors
        //=================================================================================================

        public GeneralConfigControl()
        {
            InitializeComponent();

            this.m_initializing = true;

            this.IsConnected = false;

            foreach (PressureUnits units in Enum.GetValues(typeof(PressureUnits)))
            {
                this.cboPressureUnits.Items.Add(new PressureUnitsItem(units));
            }

            var edgeLowToHigh = new EdgeSignalItem(EdgeSignal.LowToHigh);
            var edgeHighToLow = new EdgeSignalItem(EdgeSignal.HighToLow);

            var levelHigh = new LevelSignalItem(LevelSignal.High);
            var levelLow = new LevelSignalItem(LevelSignal.Low);
            var levelFloating = new LevelSignalItem(LevelSignal.Floating);

            this.cboRemoteStart.Items.AddRange(new object[] 
            { 
                edgeLowToHigh, 
                edgeHighToLow, 
            });
            this.cboEndRun.Items.AddRange(new object[] 
            { 
                edgeLowToHigh, 
                edgeHighToLow, 
            });
            this.cboInhibitReady.Items.AddRange(new object[] 
            { 
                levelHigh, 
                levelLow, 
                levelFloating, 
            });
            this.cboGCReady.Items.AddRange(new object[] 
            { 
                levelLow, 
                levelFloating, 
            });
            this.cboStartRun.Items.AddRange(new object[] 
            { 
                edgeLowToHigh, 
                edgeHighToLow, 
            });
            this.cboPrepRun.Items.AddRange(new object[] 
            { 
                levelLow, 
                levelFloating, 
            });
        }

        //=================================================================================================
        // properties
        //=================================================================================================

        // device

        public bool IsConnected
        {
            set
            {
                var enable = !value;
                this.ctrlIPAddress.Enabled = enable;
                this.btnConnectionSettings.Enabled = enable;
            }
        }

        // network

        private System.Net.IPAddress IPAddress
        {
            get { return this.ctrlIPAddress.IPAddress; }
            set { this.ctrlIPAddress.IPAddress = value; }
        }

        private int TCPPort { get; set; }

        private TimeSpan TCPTimeout { get; set; }

        // options

        private PressureUnits PressureUnits
        {
            get { return ((PressureUnitsItem) this.cboPressureUnits.SelectedItem).Units; }
            set { this.cboPressureUnits.SelectedItem = new PressureUnitsItem(value); }
        }

        private bool LockGCInput
        {
            get { return this.chkLockKeypad.Checked; }
            set { this.chkLockKeypad.Checked = value; }
        }

        private bool AutoStart
        {
            get { return this.chkAutoStart.Checked; }
            set { this.chkAutoStart.Checked = value; }
        } 

        // handshaking

        private EdgeSignal RemoteStart
        {
            get { return ((EdgeSignalItem) this.cboRemoteStart.SelectedItem).Edge; }
            set { this.cboRemoteStart.SelectedItem = new EdgeSignalItem(value); }
        }

        private EdgeSignal EndRun
        {
            get { return ((EdgeSignalItem) this.cboEndRun.SelectedItem).Edge; }
            set { this.cboEndRun.SelectedItem = new EdgeSignalItem(value); }
        }

        private LevelSignal InhibitReady
        {
            get { return ((LevelSignalItem) this.cboInhibitReady.SelectedItem).Level; }
            set { this.cboInhibitReady.SelectedItem = new LevelSignalItem(value); }
        }

        private LevelSignal GCReady
        {
            get { return ((LevelSignalItem) this.cboGCReady.SelectedItem).Level; }
            set { this.cboGCReady.SelectedItem = new LevelSignalItem(value); }
        }

        private EdgeSignal StartRun
        {
            get { return ((EdgeSignalItem) this.cboStartRun.SelectedItem).Edge; }
            set { this.cboStartRun.SelectedItem = new EdgeSignalItem(value); }
        }

        private LevelSignal PrepRun
        {
            get { return ((LevelSignalItem) this.cboPrepRun.SelectedItem).Level; }
            set { this.cboPrepRun.SelectedItem = new LevelSignalItem(value); }
        }

        //=================================================================================================
        // methods
        //=================================================================================================

        private void btnNetworkSettings_Click(object sender, EventArgs e)
        {
            using(var dlg = new NetworkSettingsDlg())
            {
                dlg.Port = this.TCPPort;
                dlg.Timeout = this.TCPTimeout;

                var result = dlg.ShowDialog(this);
                if(result != DialogResult.OK)
                {
                    return;
                }

                this.TCPPort = dlg.Port;
                this.TCPTimeout = dlg.Timeout;
            }
        }

        private void chkAutoStart_CheckedChanged(object sender, EventArgs e)
        {
            if(!this.m_initializing && this.AutoStart)
            {
                DialogResult result = MessageBox.Show(this, Resources.Warn_ConfigAutoStart, Form.ActiveForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        // UserControl

        protected override void OnLoad(EventArgs e)
        {
            this.m_initializing = false;
            base.OnLoad(e);
        }

        // IConfigEditor

        public void SetConfig(HermesConfig config)
        {
            this.m_initializing = true;

            this.IPAddress = config.IPAddress;
            this.TCPPort = config.TCPPort;
            this.TCPTimeout = config.TCPTimeout;
            this.PressureUnits = config.PressureUnits;
            this.LockGCInput = config.LockGCInputDuringRun;
            this.AutoStart = config.AutoStart;
            this.RemoteStart = config.RemoteStartIn;
            this.EndRun = config.EndRunOut;
            this.InhibitReady = config.InhibitReady;
            this.GCReady = config.GCReadyOut;
            this.StartRun = config.StartRunOut;
            this.PrepRun = config.PrepRunOut;

            this.m_initializing = false;
        }

        public void CommitConfig(HermesConfig config)
        {
            config.IPAddress = this.IPAddress;
            config.TCPPort = this.TCPPort;
            config.TCPTimeout = this.TCPTimeout;
            config.PressureUnits = this.PressureUnits;
            config.LockGCInputDuringRun = this.LockGCInput;
            config.AutoStart = this.AutoStart;
            config.RemoteStartIn = this.RemoteStart;
            config.EndRunOut = this.EndRun;
            config.InhibitReady = this.InhibitReady;
            config.GCReadyOut = this.GCReady;
            config.StartRunOut = this.StartRun;
            config.PrepRunOut = this.PrepRun;
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.GroupBox grpHandshake;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralConfigControl));
            this.cboPrepRun = new System.Windows.Forms.ComboBox();
            this.cboStartRun = new System.Windows.Forms.ComboBox();
            this.cboGCReady = new System.Windows.Forms.ComboBox();
            this.cboInhibitReady = new System.Windows.Forms.ComboBox();
            this.cboEndRun = new System.Windows.Forms.ComboBox();
            this.cboRemoteStart = new System.Windows.Forms.ComboBox();
            this.chkAutoStart = new System.Windows.Forms.CheckBox();
            this.chkLockKeypad = new System.Windows.Forms.CheckBox();
            this.cboPressureUnits = new System.Windows.Forms.ComboBox();
            this.btnConnectionSettings = new System.Windows.Forms.Button();
            this.ctrlIPAddress = new Brimerel.GCMS.Controls.IPAddressControl();
            grpHandshake = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label8 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox grpGeneralOptions = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox grpConnection = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            grpHandshake.SuspendLayout();
            grpGeneralOptions.SuspendLayout();
            grpConnection.SuspendLayout();
            this.SuspendLayout();
            grpHandshake.Controls.Add(this.cboPrepRun);
            grpHandshake.Controls.Add(this.cboStartRun);
            grpHandshake.Controls.Add(this.cboGCReady);
            grpHandshake.Controls.Add(this.cboInhibitReady);
            grpHandshake.Controls.Add(this.cboEndRun);
            grpHandshake.Controls.Add(this.cboRemoteStart);
            grpHandshake.Controls.Add(label8);
            grpHandshake.Controls.Add(label7);
            grpHandshake.Controls.Add(label6);
            grpHandshake.Controls.Add(label5);
            grpHandshake.Controls.Add(label4);
            grpHandshake.Controls.Add(label3);
            resources.ApplyResources(grpHandshake, "grpHandshake");
            grpHandshake.Name = "grpHandshake";
            grpHandshake.TabStop = false;
            this.cboPrepRun.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPrepRun.FormattingEnabled = true;
            resources.ApplyResources(this.cboPrepRun, "cboPrepRun");
            this.cboPrepRun.Name = "cboPrepRun";
            this.cboStartRun.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboStartRun.FormattingEnabled = true;
            resources.ApplyResources(this.cboStartRun, "cboStartRun");
            this.cboStartRun.Name = "cboStartRun";
            this.cboGCReady.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboGCReady.FormattingEnabled = true;
            resources.ApplyResources(this.cboGCReady, "cboGCReady");
            this.cboGCReady.Name = "cboGCReady";
            this.cboInhibitReady.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboInhibitReady.FormattingEnabled = true;
            resources.ApplyResources(this.cboInhibitReady, "cboInhibitReady");
            this.cboInhibitReady.Name = "cboInhibitReady";
            this.cboEndRun.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboEndRun.FormattingEnabled = true;
            resources.ApplyResources(this.cboEndRun, "cboEndRun");
            this.cboEndRun.Name = "cboEndRun";
            this.cboRemoteStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRemoteStart.FormattingEnabled = true;
            resources.ApplyResources(this.cboRemoteStart, "cboRemoteStart");
            this.cboRemoteStart.Name = "cboRemoteStart";
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            grpGeneralOptions.Controls.Add(this.chkAutoStart);
            grpGeneralOptions.Controls.Add(this.chkLockKeypad);
            grpGeneralOptions.Controls.Add(this.cboPressureUnits);
            grpGeneralOptions.Controls.Add(label2);
            resources.ApplyResources(grpGeneralOptions, "grpGeneralOptions");
            grpGeneralOptions.Name = "grpGeneralOptions";
            grpGeneralOptions.TabStop = false;
            resources.ApplyResources(this.chkAutoStart, "chkAutoStart");
            this.chkAutoStart.Name = "chkAutoStart";
            this.chkAutoStart.CheckedChanged += new System.EventHandler(this.chkAutoStart_CheckedChanged);
            resources.ApplyResources(this.chkLockKeypad, "chkLockKeypad");
            this.chkLockKeypad.Name = "chkLockKeypad";
            this.cboPressureUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPressureUnits.FormattingEnabled = true;
            resources.ApplyResources(this.cboPressureUnits, "cboPressureUnits");
            this.cboPressureUnits.Name = "cboPressureUnits";
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            grpConnection.Controls.Add(this.btnConnectionSettings);
            grpConnection.Controls.Add(this.ctrlIPAddress);
            grpConnection.Controls.Add(label1);
            resources.ApplyResources(grpConnection, "grpConnection");
            grpConnection.Name = "grpConnection";
            grpConnection.TabStop = false;
            resources.ApplyResources(this.btnConnectionSettings, "btnConnectionSettings");
            this.btnConnectionSettings.Name = "btnConnectionSettings";
            this.btnConnectionSettings.Click += new System.EventHandler(this.btnNetworkSettings_Click);
            this.ctrlIPAddress.IPAddress = (System.Net.IPAddress) resources.GetObject("ctrlIPAddress.IPAddress");
            resources.ApplyResources(this.ctrlIPAddress, "ctrlIPAddress");
            this.ctrlIPAddress.Name = "ctrlIPAddress";
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(grpHandshake);
            this.Controls.Add(grpGeneralOptions);
            this.Controls.Add(grpConnection);
            this.Name = "GeneralConfigControl";
            grpHandshake.ResumeLayout(false);
            grpGeneralOptions.ResumeLayout(false);
            grpConnection.ResumeLayout(false);
            grpConnection.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
