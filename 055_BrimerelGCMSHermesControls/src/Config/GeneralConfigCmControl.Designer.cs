using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brimerel.GCMS.Controls;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.Controls.Properties;

namespace Brimerel.GCMS.Hermes.Controls.Config
{
    public partial class GeneralConfigCmControl: UserControl, IConfigEditor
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

        //=================================================================================================
        // fields
        //=================================================================================================

        private IContainer components = null;
        private CheckBox chkLockKeypad;
        private ComboBox cboPressureUnits;
        private Button btnConnectionSettings;
        private IPAddressControl ctrlIPAddress;
        private GroupBox groupBox1;
        private TextBox txtDeviceName;
        private CheckBox chkAutoStart;

        //=================================================================================================
        // constructors
        //=================================================================================================

        public GeneralConfigCmControl()
        {
            InitializeComponent();

            this.IsConnected = false;

            foreach (PressureUnits units in Enum.GetValues(typeof(PressureUnits)))
            {
                this.cboPressureUnits.Items.Add(new PressureUnitsItem(units));
            }
        }

        //=================================================================================================
        // properties
        //=================================================================================================

        public bool IsConnected
        {
            set
            {
                var enable = !value;
                this.ctrlIPAddress.Enabled = enable;
                this.btnConnectionSettings.Enabled = enable;
            }
        }

        private string DeviceName
        {
            get { return this.txtDeviceName.Text; }
            set { this.txtDeviceName.Text = value; }
        }

        //=================================================================================================
        // methods
        //=================================================================================================

        private void txtDeviceName_KeyPress(object sender, KeyPressEventArgs e)
        {
            if(!char.IsControl(e.KeyChar) && !char.IsLetter(e.KeyChar) && !char.IsNumber(e.KeyChar) && e.KeyChar != ' ' && e.KeyChar != '_')
            {
                e.Handled = true;              
            }
        }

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

        // IConfigEditor

        public void SetConfig(HermesConfig config)
        {
            this.DeviceName = config.DeviceName;
            this.IPAddress = config.IPAddress;
            this.TCPPort = config.TCPPort;
            this.TCPTimeout = config.TCPTimeout;
            this.PressureUnits = config.PressureUnits;
            this.LockGCInput = config.LockGCInputDuringRun;
            this.AutoStart = config.AutoStart;
        }

        public void CommitConfig(HermesConfig config)
        {
            config.DeviceName = this.DeviceName;
            config.IPAddress = this.IPAddress;
            config.TCPPort = this.TCPPort;
            config.TCPTimeout = this.TCPTimeout;
            config.PressureUnits = this.PressureUnits;
            config.LockGCInputDuringRun = this.LockGCInput;
            config.AutoStart = this.AutoStart;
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
            System.Windows.Forms.GroupBox grpGeneralOptions;
            System.Windows.Forms.Label label2;
            System.Windows.Forms.GroupBox grpConnection;
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label label3;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralConfigCmControl));
            this.chkLockKeypad = new System.Windows.Forms.CheckBox();
            this.cboPressureUnits = new System.Windows.Forms.ComboBox();
            this.btnConnectionSettings = new System.Windows.Forms.Button();
            this.ctrlIPAddress = new Brimerel.GCMS.Controls.IPAddressControl();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtDeviceName = new System.Windows.Forms.TextBox();
            this.chkAutoStart = new System.Windows.Forms.CheckBox();
            grpGeneralOptions = new System.Windows.Forms.GroupBox();
            label2 = new System.Windows.Forms.Label();
            grpConnection = new System.Windows.Forms.GroupBox();
            label1 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            grpGeneralOptions.SuspendLayout();
            grpConnection.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            grpGeneralOptions.Controls.Add(this.chkAutoStart);
            grpGeneralOptions.Controls.Add(this.chkLockKeypad);
            grpGeneralOptions.Controls.Add(this.cboPressureUnits);
            grpGeneralOptions.Controls.Add(label2);
            resources.ApplyResources(grpGeneralOptions, "grpGeneralOptions");
            grpGeneralOptions.Name = "grpGeneralOptions";
            grpGeneralOptions.TabStop = false;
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
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            this.groupBox1.Controls.Add(this.txtDeviceName);
            this.groupBox1.Controls.Add(label3);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            resources.ApplyResources(this.txtDeviceName, "txtDeviceName");
            this.txtDeviceName.Name = "txtDeviceName";
            this.txtDeviceName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDeviceName_KeyPress);
            resources.ApplyResources(this.chkAutoStart, "chkAutoStart");
            this.chkAutoStart.Name = "chkAutoStart";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(grpGeneralOptions);
            this.Controls.Add(grpConnection);
            this.Name = "GeneralConfigCmControl";
            grpGeneralOptions.ResumeLayout(false);
            grpConnection.ResumeLayout(false);
            grpConnection.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
