/*
 * Serves as the view behind IConfigurationDialog: each property reads its value straight from a
 * control, and each setter writes back through the UpdateUi extension. The dialog makes no
 * decisions of its own. The OK and Retrieve buttons only raise OkClicked and
 * RetrieveConfigurationClicked, and whoever listens decides whether to close the dialog by setting
 * Result. The simulation check box and the Read/Write radio buttons share one handler, which
 * decides which port, file and path controls are enabled. ShowConfiguration opens the form modally
 * and reports whether it was left in any state other than Cancel.
 */
using System;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK;
using LorraTix.ELSD.Master.Common;
using Brimerel.galnovel.Common.Extensions;
using Brimerel.galnovel.CommonDDK.V1;
using IWin32Window = System.Windows.Forms.IWin32Window;

namespace LorraTix.ELSD.Master.Configuration
{
    public partial class BaseConfigurationDialog : Form, IConfigurationDialog
    {
        
        #region fields

        /// <summary>
        /// Only stored and returned by FirstAvailableComPort; nothing else in the dialog reads it.
        /// </summary>
        string _firstAvailableComPort; 

        /// <summary>
        /// Holds the owner window passed to ShowConfiguration.
        /// </summary>
        private IWin32Window m_ParentWindow = null;

        /// <summary>
        /// Help manager to give access to the common help system
        /// </summary>
        private readonly HelpManager m_HelpManager; 

        #endregion

        #region constructors

        public BaseConfigurationDialog()
        {
            InitializeComponent();

            m_HelpManager = new HelpManager();

            // The pressure list is filled once here, so PressureUnit can only select one of these
            // entries.
            cbxPressure.Items.AddRange(LorraTixDeviceEnums.SupportedPressureUnits);
        }

        public bool ShowConfiguration(IWin32Window parent)
        {
            m_ParentWindow = parent;
            ShowDialog(parent);
            // Any result other than Cancel counts as accepted. This includes OK set through
            // Result; closing with the window's close box yields Cancel.
            return (DialogResult != DialogResult.Cancel);
        }

        #endregion

        #region IConfigurationDialog Members

        public DriverMode Mode
        {
            get
            {
                // Simulation is reported only for simulation with Read. Simulation with Write
                // reports Normal.
                if (chkSimualtionMode.Checked && radioButtonRead.Checked)
                {
                    return DriverMode.Simulation;
                }

                return DriverMode.Normal;
            }
            set 
            {
                // Changing the check box fires chkSimulationMode_CheckedChanged, which resets the
                // port and button enables.
                this.UpdateUi(() =>chkSimualtionMode.Checked = value == DriverMode.Simulation); 
                // Runs after the check box change, so its value overrides whatever the handler set
                // on the Retrieve button.
                this.UpdateUi(() =>retrieveConfiguration_btn.Enabled = value != DriverMode.Simulation); 
            }
        }

        public bool IsCursorBusy
        {
            set
            {
                Cursor.Current = value ? Cursors.WaitCursor : Cursors.Default;
            }
        }

        public string DeviceName
        {
            get
            {
                return tbxDeviceName.Text;
            }
            set
            {
                this.UpdateUi(() => tbxDeviceName.Text = value);
            }
        }

        public string SignalChannelName
        {
            get
            {
                return tbxChannelName.Text;
            }
            set
            {
                this.UpdateUi(() => tbxChannelName.Text = value);
            }
        }

        public string DtTemperatureChannelName
        {
            get
            {
                return tbxDtTempChannelName.Text;
            }
            set
            {
                this.UpdateUi(() => tbxDtTempChannelName.Text = value);
            }
        }

        public string EtTemperatureChannelName
        {
            get
            {
                return tbxEtTempChannelName.Text;
            }
            set
            {
                this.UpdateUi(() => tbxEtTempChannelName.Text = value);
            }
        }

        public string OcTemperatureChannelName
        {
            get
            {
                return tbxOcTempChannelName.Text;
            }
            set
            {
                this.UpdateUi(() => tbxOcTempChannelName.Text = value);
            }
        }

        public string ScTemperatureChannelName
        {
            get
            {
                return tbxScTempChannelName.Text;
            }
            set
            {
                this.UpdateUi(() => tbxScTempChannelName.Text = value);
            }
        }

        public string PressureChannelName
        {
            get
            {
                return  tbxPressureChannelName.Text ;
            }
            set
            {
                this.UpdateUi(() => tbxPressureChannelName.Text = value);
            }
        }

        public string SerialNo
        {
            get
            {
                return tbxSerialNo.Text;
            }
            set
            {
                this.UpdateUi(() => tbxSerialNo.Text = value);
            }
        }

        public string Firmware
        {
            get
            {
                return tbxFirmware.Text;
            }
            set
            {
                this.UpdateUi(() => tbxFirmware.Text = value);
            }
        }

        public string[] AvailableComPorts
        {
            set 
            {
                // Ports are appended without clearing, so setting this twice lists each port
                // twice.
                foreach (var port in value)
                {
                    cbxPort.Items.Add(port);
                }
            }
        }

        public string[] AvailableSimulationFiles
        {
            set
            {
                foreach (var file in value)
                {
                    // Every ".txt" is removed and then the directory is stripped, e.g.
                    // "C:\sim\run1.txt" becomes "C:\sim\run1" and then "run1". Items are appended
                    // without clearing.
                    cbSimulationFiles.Items.Add(System.IO.Path.GetFileName(file.Replace(".txt","")));
                }
            }
        }

        public string RecordingPath
        {
            get
            {
                return textBoxWritePath.Text;
            }
            set{
                this.UpdateUi((() => textBoxWritePath.Text = value));
            }
        }
        
        public string PressureUnit
        {
            get
            {
                // SelectedItem is dereferenced directly, so a pressure unit must be selected
                // before this is read.
                return cbxPressure.SelectedItem.ToString() ;
            }
            set 
            {
                this.UpdateUi((() => cbxPressure.SelectedItem = value));
            }
        }

        public bool SimulationWrite
        {
            get
            {
                // The Write radio button is disabled whenever simulation is off, so this reports
                // false then, even if Write is still checked.
                if (!radioButtonWrite.Enabled)
                {
                    return false;
                }
                return radioButtonWrite.Checked;
            }
            set
            {
                // Both buttons are set explicitly, and each change re-runs the simulation handler.
                this.UpdateUi((() => radioButtonWrite.Checked = value));
                this.UpdateUi((() => radioButtonRead.Checked = !value));
            }
        }

        public DetectorType ModelNo
        {
            get
            {
                // Any state other than 1300 checked, including neither button checked, reports
                // ELSD2300.
                if (radioButton_1300.Checked)
                    return DetectorType.ELSD1300;
                return DetectorType.ELSD2300;
            }
            set
            {
                // Checking 1300 fires radioButton_1300_CheckedChanged, which disables the ET
                // channel name box.
                this.UpdateUi((() => radioButton_1300.Checked = value == DetectorType.ELSD1300));
                this.UpdateUi((() => radioButton2300.Checked = value == DetectorType.ELSD2300));
            }
        }

        public string ComPort
        {
            get
            {
                // Returns null when no port is chosen, instead of throwing.
                if(cbxPort.SelectedItem == null)
                {
                    return null;
                }

                return cbxPort.SelectedItem.ToString();
            }
            set
            {
                this.UpdateUi((() => cbxPort.SelectedItem = value));
            }
        }

        public string SelectedSimulationFile
        {
            get
            {
                
                if (cbSimulationFiles.SelectedItem == null)
                {
                    return null;
                }

                return cbSimulationFiles.SelectedItem.ToString();
            }
            set
            {
                this.UpdateUi(() => cbSimulationFiles.SelectedItem = value);
            }
        }

        public string FirstAvailableComPort
        {
            get { return _firstAvailableComPort; }
            set
            {
                _firstAvailableComPort = value;
            }
        }

        public bool Result
        {
            get
            {
                return DialogResult == DialogResult.OK;
            }
            set
            {
                if (value==true) //cannot set cancel!
                {
                    // Only OK can be set from here; false leaves DialogResult unchanged.
                    DialogResult = DialogResult.OK;    
                }
                
            }
        }

      

        public void ShowErrorMessage(string text)
        {
            // Modal, so the caller waits until the user acknowledges it.
            MessageBox.Show(text, "Error(s)", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void ShowConfigRetrievedCorrectly()
        {
            MessageBox.Show("Configuration retrieved successfully", "Configuration retrieved", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void ChangeOkButtonStatus(bool enabled)
        {
            ok_btn.Enabled = enabled;
        }

        public void ChangeTestConnectionBtnStatus(bool enabled)
        {
            this.retrieveConfiguration_btn.Enabled = enabled;
        }

        public bool IsDebugModeActive
        {
            set
            {
                if (value)
                {
                    this.radioButton_1300.Visible = this.radioButton_1300.Enabled = true;
                }
                else
                {
                    // With 1300 hidden, ModelNo is forced to 2300, so it cannot report a model the
                    // user cannot see.
                    this.radioButton_1300.Visible = this.radioButton_1300.Enabled = false;
                    this.ModelNo = DetectorType.ELSD2300;
                    
                }
            }
        }

        #endregion

        #region events
        public event Action OkClicked;


        public event Action RetrieveConfigurationClicked;

        protected virtual void OnOkClicked()
        {
            // The delegate is copied to a local first, so an unsubscribe between the null check
            // and the call cannot cause a null invocation.
            Action handler = OkClicked;
            if (handler != null)
            {
                handler();
            }
        }

        protected virtual void OnRetrieveConfigurationClicked()
        {
            Action handler = RetrieveConfigurationClicked;
            if (handler != null)
            {
                handler();
            }
        }

        #endregion


        #region Methods
        private void button1_Click(object sender, EventArgs e)
        {
            // ok_btn has no DialogResult, so a click does not close the form; it stays open until
            // a listener sets Result to true.
            OnOkClicked();
        }
        
        /// <summary>
        /// Shared by the simulation check box and both Read/Write radio buttons, so every one of
        /// those changes re-evaluates all enables below.
        /// </summary>
        private void chkSimulationMode_CheckedChanged(object sender, EventArgs e)
        {
            
            // The two conditions are complementary. The port and Retrieve are disabled for
            // simulation with Write unchecked (Read, or neither button), and re-enabled otherwise.
            if (this.chkSimualtionMode.Checked && !this.radioButtonWrite.Checked)
            {
                this.cbxPort.Enabled = false;
                this.retrieveConfiguration_btn.Enabled = false;
            }

            //check Simulation mode
            if (this.chkSimualtionMode.Checked==false || (this.chkSimualtionMode.Checked && this.radioButtonWrite.Checked))
            {
                this.cbxPort.Enabled = true;
                this.retrieveConfiguration_btn.Enabled = true;
            }

            // Any mode toggle clears the retrieved serial number and firmware, so a new retrieve
            // is needed to show them again.
            tbxFirmware.Text = "";
            tbxSerialNo.Text = "";

            this.radioButtonRead.Enabled = this.chkSimualtionMode.Checked;
            this.radioButtonWrite.Enabled = this.chkSimualtionMode.Checked;
            this.cbSimulationFiles.Enabled = this.chkSimualtionMode.Checked;
            // The write path is editable only for simulation with Write.
            this.textBoxWritePath.Enabled = this.radioButtonWrite.Checked && chkSimualtionMode.Checked;
            // This final assignment sets the effective rule: the file list is enabled only for
            // simulation with Read.
            this.cbSimulationFiles.Enabled = this.radioButtonRead.Checked && chkSimualtionMode.Checked;
        }

        private void retrieveConfiguration_btn_Click(object sender, EventArgs e)
        {
            OnRetrieveConfigurationClicked();
        }

       
        private void btnCancel_Click_1(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // The button and F1 (HelpRequested) open the same help topic.
            this.m_HelpManager.CallHelpSystem(this.Handle, HelpTopics.TopicId.ELSDConfiguration);
        }
      
        #endregion

        private void radioButton_1300_CheckedChanged(object sender, EventArgs e)
        {
            // The ET temperature channel name can be edited only while 1300 is not selected.
            tbxEtTempChannelName.Enabled = !radioButton_1300.Checked;
            
        }

        private void BaseConfigurationDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            this.m_HelpManager.CallHelpSystem(this.Handle, HelpTopics.TopicId.ELSDConfiguration);
        }
    }
}
