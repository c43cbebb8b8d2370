using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.IC.Common.Properties;

namespace Mivotor.Torrerix.DDK.IC.Common.Config
{
    /// <summary>
    /// UserControl displays the General tab.
    /// </summary>
    public partial class GeneralPageUserControl : UserControl, INotifyPropertyChanged
    {
        #region Variable Declarations

        private readonly ConfigManager m_ConfigManager;
        private readonly List<string> m_UsbAddressList = new List<string>();
        private bool m_LiveMode;
        private string m_SerialNumber;
        private readonly IConfigSendReceive m_SendReceive;
        private readonly List<string> m_SerialNumberList = new List<string>();
        private readonly List<string> m_FirmwareVersionList = new List<string>();
        private readonly List<string> m_HardwareOptionsList = new List<string>();
        private bool m_ModuleIdle;
        private readonly bool m_IsArca;
        private int m_CurrentSelectedModuleIndex;
        private static readonly byte s_ArcaLocationIndex = 2;
        private static readonly byte s_ArcaBoardTypeIndex = 3;

        /// <summary>
        /// String values of different locations in Arca chromatograph.
        /// </summary>
        private static readonly string[] s_ArcaLocations = { "Stand alone", "Left", "Right" };

        #endregion

        #region Properties

        /// <summary>
        /// Tab caption, indicates the device type.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Firmware downloaded or not.
        /// </summary>
        public bool FirmwareDownloaded { get; private set; }

        /// <summary>
        /// USB address format: "LocationID,Port.Port.Port.Port"
        /// For example: "0x01100000,2.10", it means the instrument with LocationID 0x01100000 connects to Port 2, then
        /// two hubs are connected to the instrument as a daisy chain, and this module connects to the second port of the second hub
        /// </summary>
        public string UsbAddress { get; set; }

        /// <summary>
        /// Hardware options.
        /// Used by Arca to identify the attached location and board type.
        /// </summary>
        public string HardwareOptions { get; private set; }

        /// <summary>
        /// Live mode or Simulation mode.
        /// </summary>
        public bool LiveMode
        {
            get => m_LiveMode;
            set
            {
                if (m_LiveMode != value)
                {
                    m_LiveMode = value;
                    NotifyPropertyChanged(nameof(LiveMode));
                }
            }
        }

        /// <summary>
        /// Serial number.
        /// </summary>
        public string SerialNumber
        {
            get
            {
                if (m_RadioButtonSimulation.Checked)
                {
                    return CommonConstants.Demo;
                }
                return m_ComboBoxSerialNumber.Text;
            }
        }

        /// <summary>
        /// Device name.
        /// </summary>
        public string DeviceName
        {
            get => m_TextBoxModuleName.Text;
            set => m_TextBoxModuleName.Text = value;
        }

        /// <summary>
        /// Whether module is idle or not.
        /// </summary>
        public bool IsModuleIdle => m_ModuleIdle;

        /// <summary>
        /// Gets index of the selected module in the list of detected modules.
        /// </summary>
        private int ListIndex
        {
            get
            {
                // Combo items that do not outnumber the scanned addresses mean no extra entry was
                // inserted, so combo index and list index line up one to one.
                if (m_ComboBoxSerialNumber.Items.Count <= m_UsbAddressList.Count)
                {
                    return m_CurrentSelectedModuleIndex;
                }
                // When an extra serial number was inserted at the top of the combo box (one the
                // scan did not find), the combo index runs one ahead of the scan lists, so it is
                // shifted back by one. The shift is clamped at zero so that selecting that extra
                // entry still yields a valid list index.
                return Math.Max(0, m_CurrentSelectedModuleIndex - 1);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralPageUserControl"/> class.
        /// </summary>
        /// <param name="configManager">The configuration manager.</param>
        /// <param name="sendReceive">Sends Receives.</param>
        /// <param name="caption">Caption of the tab.</param>
        /// <param name="isArca"><c>True</c> if caller is Arca.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="configManager"/> is <c>null</c>, or <paramref name="sendReceive"/> is <c>null</c>.</exception>
        public GeneralPageUserControl(ConfigManager configManager, IConfigSendReceive sendReceive, string caption, bool isArca)
        {
            if (configManager == null)
            {
                throw new ArgumentNullException(nameof(configManager));
            }
            if (sendReceive == null)
            {
                throw new ArgumentNullException(nameof(sendReceive));
            }

            InitializeComponent();
            m_ConfigManager = configManager;
            m_SendReceive = sendReceive;
            Caption = caption;
            m_IsArca = isArca;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Populates each control in the general page for configuration.
        /// </summary>
        public void FillGeneralPage()
        {
            //update the flag of whether current module is idle or not
            m_SendReceive.SendReceive("IsModuleIdle", out string idleReply);
            // A null reply counts as idle, so a missing answer does not lock the page.
            m_ModuleIdle = (idleReply == null || idleReply == CommonConstants.Yes);

            DeviceName = m_ConfigManager.ModuleName;
            UsbAddress = m_ConfigManager.UsbAddress;
            m_SerialNumber = m_ConfigManager.SerialNumber;
            var isSimulationMode = m_ConfigManager.IsSimulationMode;
            m_RadioButtonSimulation.Checked = isSimulationMode;
            m_RadioButtonLive.Checked = !isSimulationMode;
            UpdateModeControls(!isSimulationMode);

            //clear contents in combo box serial number
            m_ComboBoxSerialNumber.Items.Clear();
            if (isSimulationMode)
            {
                // Live mode  is not possible without usb address. Reset it and don't call SetLiveMode();
                UsbAddress = string.Empty;
                m_SerialNumber = CommonConstants.Demo;
                SetSimulationMode();
            }
            else
            {
                // The saved serial number is preselected before the scan so that it stays shown
                // even if the scan fails.
                m_ComboBoxSerialNumber.Items.Add(m_SerialNumber);
                m_ComboBoxSerialNumber.SelectedIndex = 0;
                SetLiveMode();
            }
            // LiveMode is set from the radio button after the scan, because a failed scan switches
            // the button back to simulation.
            LiveMode = m_RadioButtonLive.Checked;

            FirmwareDownloaded = false;
            EnableDisableControls(IsModuleIdle);
        }

        /// <summary>
        /// Saves the general page.
        /// </summary>
        /// <returns><c>True</c> if save successfully; otherwise <c>False</c>.</returns>
        public bool SaveGeneralPage()
        {
            // Idle status is queried fresh here, since the module may have started work after the
            // page was filled.
            UpdateModuleStatus();
            if (!IsModuleIdle)
            {
                MessageBox.Show(Resources.NoConfigurationChange, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            
            string titleErrorMessage = ConfigHelper.GetDeviceNameCheckingResult(m_TextBoxModuleName.Text);
            if (!string.IsNullOrEmpty(titleErrorMessage))
            {
                MessageBox.Show(titleErrorMessage, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Simulation always stores the demo serial number, whatever the combo box shows.
            m_SerialNumber = m_RadioButtonSimulation.Checked ? CommonConstants.Demo : m_ComboBoxSerialNumber.Text;

            m_ConfigManager.ModuleName = m_TextBoxModuleName.Text;
            m_ConfigManager.IsSimulationMode = m_RadioButtonSimulation.Checked;
            m_ConfigManager.SerialNumber = m_SerialNumber;
            m_ConfigManager.UsbAddress = UsbAddress;
            m_ConfigManager.FirmwareVersion = m_TextBoxFirmwareVersion.Text;
            if (m_IsArca)
            {
                if (HardwareOptions != null && HardwareOptions.Length > s_ArcaBoardTypeIndex)
                {
                    // The character at the board-type position is a decimal digit. For example,
                    // options "0x27" give '7' - '0' = 7.
                    var boardType = (byte)(HardwareOptions[s_ArcaBoardTypeIndex] - '0');
                    m_ConfigManager.SetNodeValue(ConfigNode.Detectors, ConfigNode.QD, ConfigNode.QdBoardType, boardType.ToString());
                    m_ConfigManager.SetNodeValue(ConfigNode.General, ConfigNode.Location, m_textBoxLocation.Text);
                }
                else
                {
                    // With no hardware options, the board type comes from the registry value: 1 is
                    // stored as it is, and any other value, including a missing key (which keeps
                    // false, i.e. 0), is stored as 2.
                    object value = false;
                    //Sets value to true for CAP and false for analytical
                    SharedHelper.TryGetRegistryKeyValue(DetectorConstants.IcsDetProductName, QDConstants.QdCapillaryBoard, ref value);
                    short boardType = Convert.ToInt16(value);
                    if (boardType == 1)
                        m_ConfigManager.SetNodeValue(ConfigNode.Detectors, ConfigNode.QD, ConfigNode.QdBoardType, boardType.ToString());
                    else
                    {
                        boardType = 2;
                        m_ConfigManager.SetNodeValue(ConfigNode.Detectors, ConfigNode.QD, ConfigNode.QdBoardType, boardType.ToString());
                    }
                }
            }

            return true;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles the Click event of the m_RadioButtonLive control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnRadioButtonLiveClicked(object sender, EventArgs e)
        {
            // The radio button is already toggled at this point. When the module is busy it
            // remains toggled until SetLiveMode or FillGeneralPage restores it from the stored
            // configuration.
            UpdateModuleStatus();

            // uncheck radio button while module not idle (FmUser: acquire,trace)
            if (IsModuleIdle)
            {
                m_RadioButtonSimulation.Checked = false;
                SetLiveMode();
                LiveMode = m_RadioButtonLive.Checked;
            }
        }

        /// <summary>
        /// Handles the Click event of the m_RadioButtonSimulation control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnRadioButtonSimulationClicked(object sender, EventArgs e)
        {
            UpdateModuleStatus();

            // uncheck radio button while module not idle (FmUser: acquire,trace)
            if (IsModuleIdle)
            {
                m_RadioButtonLive.Checked = false;
                SetSimulationMode();
                LiveMode = m_RadioButtonLive.Checked;
            }
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="name"></param>
        protected void NotifyPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Updates the module status.
        /// </summary>
        private void UpdateModuleStatus()
        {
            m_SendReceive.SendReceive("IsModuleIdle", out string idleReply);
            m_ModuleIdle = (idleReply == null || idleReply == CommonConstants.Yes);
        }

        /// <summary>
        /// Enter Demo Mode.
        /// </summary>
        private void SetSimulationMode()
        {
            m_ComboBoxSerialNumber.Items.Clear();
            m_ComboBoxSerialNumber.Items.Add(CommonConstants.Demo);
            m_ComboBoxSerialNumber.Text = CommonConstants.Demo;
            m_TextBoxFirmwareVersion.Text = string.Empty;
            UpdateModeControls(false);
        }

        /// <summary>
        /// Displays a message box when failed to connect instrument and enter Demo Mode.
        /// </summary>
        /// <param name="message">The error message.</param>
        private void FailToConnectModule(string message)
        {
            MessageBox.Show(message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            m_RadioButtonSimulation.Checked = true;
            m_RadioButtonLive.Checked = false;
            UpdateModeControls(false);
        }

        /// <summary>
        /// Update whether to enable some controls.
        /// </summary>
        /// <param name="liveMode"><c>True</c> if live mode related controls should be enabled.</param>
        private void UpdateModeControls(bool liveMode)
        {
            m_ComboBoxSerialNumber.Enabled = liveMode;
            m_TextBoxFirmwareVersion.Enabled = liveMode;
            m_ButtonDownload.Enabled = liveMode;
            if (!liveMode)
            {
                m_LabelModuleNotFound.Visible = false;
            }

            if (m_IsArca)
            {
                m_labelLocation.Visible = true;
                m_textBoxLocation.Visible = true;
                UpdateArcaLocation();
            }
        }

        /// <summary>
        /// Enables the disable controls.
        /// </summary>
        /// <param name="isModuleIdle">if set to <c>true</c> [is module idle].</param>
        private void EnableDisableControls(bool isModuleIdle)
        {
            // The combo box needs both idle status and live mode, because in simulation it holds
            // only the demo entry.
            m_ComboBoxSerialNumber.Enabled = isModuleIdle && LiveMode;
            m_RadioButtonLive.Enabled = isModuleIdle;
            m_RadioButtonSimulation.Enabled = isModuleIdle;
            m_ButtonDownload.Enabled = isModuleIdle && m_RadioButtonLive.Checked;
            m_TextBoxFirmwareVersion.Enabled = isModuleIdle && m_RadioButtonLive.Checked;
            m_labelLocation.Visible = m_IsArca;
            m_textBoxLocation.Visible = m_IsArca;
            if (m_IsArca)
            {
                UpdateArcaLocation();
            }
        }

        /// <summary>
        /// Puts the instrument into live mode.
        /// </summary>
        /// <returns> <c>True</c> if successful; otherwise <c>False</c>.</returns>
        private bool SetLiveMode()
        {
            var oldIdle = IsModuleIdle;

            // need to revert radio button if not idle (aquire, trace)
            if (!oldIdle)
            {
                m_RadioButtonSimulation.Checked = m_ConfigManager.IsSimulationMode;
                m_RadioButtonLive.Checked = !m_RadioButtonSimulation.Checked;
                EnableDisableControls(oldIdle);
            }

            try
            {
                Cursor = Cursors.WaitCursor;

                // This copy is taken because the scan overwrites UsbAddress. It is sent as the
                // preferred address and used as the fallback when the module is absent.
                string usbAddress = UsbAddress; // save existing usb address before it is changed for new scan results
                
                //Get USB address. Format: "USB Address,Capabilities"
                //Possible formats:
                //USB address = "0x01100000,2.10"
                //USB address, no module found: ","
                //No USB address or error: ""
                string command = "GetModuleUsbAddress" + CommonConstants.Delimiter + usbAddress;
                m_SendReceive.SendReceive(command, out string usbAddresses);
                // An empty reply means the lookup failed outright, as opposed to "," which means
                // the lookup succeeded but found nothing.
                if (string.IsNullOrEmpty(usbAddresses))
                {
                    // this fails in C++ code and comes back not as usb address string found
                    FailToConnectModule(Resources.ModuleNotFound);
                    Cursor = Cursors.Arrow;
                    return false;
                }

                // C++ code does successful usb address find, but returns string format does not point to any "available" device
                if (GetModuleInfo(usbAddresses))
                {
                    // Availability has to be decided before the combo box is rebuilt, because it
                    // controls whether the configured serial number is inserted as an extra first
                    // entry.
                    bool moduleAvailable = ModuleAvailable(m_SerialNumber);

                    m_ComboBoxSerialNumber.Items.Clear();

                    //current index 
                    int index = 0;
                    //current serial number is not available, add it into the combobox
                    if (!moduleAvailable && (m_SerialNumber != CommonConstants.Demo))
                    {
                        //set to customized serial number
                        m_ComboBoxSerialNumber.Items.Add(m_SerialNumber);
                    }

                    // Found usb address based request, now get serial number, fw version, hw options
                    for (int i = 0; i < m_SerialNumberList.Count; i++)
                    {
                        m_ComboBoxSerialNumber.Items.Add(m_SerialNumberList[i]);
                        if (string.Equals(m_SerialNumberList[i], m_SerialNumber, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // The index is the match's position in the scan list and does not
                            // count the extra entry that may have been inserted above. ListIndex
                            // relies on this offset when it maps the combo index back to the scan
                            // lists.
                            index = i;
                        }
                    }

                    m_CurrentSelectedModuleIndex = index;
                    m_ComboBoxSerialNumber.SelectedIndex = index;
                    // The stored serial number is read back from the combo box so that it matches
                    // exactly what is shown, including its letter case.
                    m_SerialNumber = m_ComboBoxSerialNumber.Text;

                    // Replace usb address with the one reported by instruments that has the same serial number (and hence replaced version in GetModuleInfo())
                    UsbAddress = moduleAvailable ? m_UsbAddressList[ListIndex] : usbAddress;
                    HardwareOptions = GetHardwareOptions(moduleAvailable);

                    UpdateModuleAvailableControls(moduleAvailable);
                }
                else
                {
                    FailToConnectModule(Resources.InstrumentAccessDenied);
                    Cursor = Cursors.Arrow;
                    return false;
                }
            }
            finally
            {
                Cursor = Cursors.Arrow;
            }

            UpdateModeControls(true);
            return true;
        }

        /// <summary>
        /// Gets the hardware options of the currently selected module.
        /// </summary>
        /// <param name="moduleAvailable"><c>True</c> if the currently selected module idle and available.</param>
        /// <returns>Hardware options for the selected module; <c>null</c> while current module isn't available.</returns>
        private string GetHardwareOptions(bool moduleAvailable)
        {
            // A null value marks unknown options. UpdateArcaLocation then falls back to its
            // default location, and SaveGeneralPage reads the board type from the registry.
            string hardwareOptions = null; // Send blank for no co-op mode

            if (!moduleAvailable)
            {
                return hardwareOptions;
            }

            var index = ListIndex;
            if (index < 0 || index >= m_HardwareOptionsList.Count)
            {
                return hardwareOptions;
            }

            hardwareOptions = m_HardwareOptionsList[index];
            return hardwareOptions;
        }

        /// <summary>
        /// Update the usb address list with distinct values.
        /// </summary>
        /// <param name="usbAddresses"></param>
        private void UpdateUsbAddressList(string usbAddresses)
        {
            m_UsbAddressList.Clear();
            // Empty entries are dropped, so a reply of "," (scan succeeded, nothing found) leaves
            // an empty list. Duplicates are removed so each module is queried only once.
            var usbAddressesList = usbAddresses.Split(CommonConstants.DelimiterChar)
                .Where(address => !string.IsNullOrEmpty(address))
                .Distinct()
                .ToList();

            // The configured address is moved to position 0, so the module that was used before is
            // scanned first. Its serial number and firmware then fall at index 0 of the parallel
            // lists.
            if (usbAddressesList.Contains(m_ConfigManager.UsbAddress))
            {
                int index = usbAddressesList.IndexOf(m_ConfigManager.UsbAddress);
                if (index != 0)
                {
                    string temp = usbAddressesList[0];
                    usbAddressesList[0] = m_ConfigManager.UsbAddress;
                    usbAddressesList[index] = temp;
                }
            }

            m_UsbAddressList.AddRange(usbAddressesList);
        }

        /// <summary>
        /// Gets serial number, firmware version and hardware options from all hostnames with USB attention.
        /// </summary>
        /// <param name="usbAddresses">All USB addresses of attached and detached modules in one string. The addresses are 
        /// separated by comma and the usb address corresponds to the serial number with the same index.</param>
        /// <returns><c>True</c> if successful; otherwise, <c>False</c>.</returns>
        private bool GetModuleInfo(string usbAddresses)
        {
            // IDLE (iso UnreadyForConnection) or when asked for
            m_SerialNumberList.Clear();
            m_FirmwareVersionList.Clear();
            m_HardwareOptionsList.Clear();
            var unReadyForConnection = false;

            // Update the Usb address list with unique values
            UpdateUsbAddressList(usbAddresses);

            // Go through the list of USB addresses and get module parameters
            for (int i = 0; i < m_UsbAddressList.Count; i++)
            {
                var oneUsbAddress = m_UsbAddressList[i];

                // 1. Try to interrogate all instruments if in a state to do so
                // 2. Only one (selected) instrument (regardless of state), only one USB address available
                if (IsModuleIdle || UsbAddress.Equals(oneUsbAddress))
                {
                    // fetch serialnumber, FW version and hardware options by sending usb address
                    string command = "GetSerialNumber_FirmwareVersion_HardwareOptions" + CommonConstants.Delimiter + oneUsbAddress;

                    m_SendReceive.SendReceive(command, out string reply);

                    //the response represents 3 information: Serial Number, Firmware Version, Hardware Options
                    //use "," to separate it. example: "74531293,1.32,0x27"
                    var responses = reply.Split(CommonConstants.DelimiterChar);
                    if (responses.Length == 3)
                    {                        
                        m_SerialNumberList.Add(responses[0].Trim());
                        m_FirmwareVersionList.Add(responses[1].Trim());
                        m_HardwareOptionsList.Add(responses[2].Trim());
                        // Any well-formed reply sets this flag. It reports success to the caller
                        // and decides whether the matching end request is sent.
                        unReadyForConnection = true;
                    }
                    //if missing hardware options
                    else if (responses.Length == 2)
                    {
                        m_SerialNumberList.Add(responses[0].Trim());
                        m_FirmwareVersionList.Add(responses[1].Trim());
                        unReadyForConnection = true;
                    }
                    else if (responses.Length == 1)
                    {
                        if (m_RadioButtonSimulation.Checked)
                        {
                            m_SerialNumberList.Add(CommonConstants.Demo);
                            m_FirmwareVersionList.Add(CommonConstants.DefaultFirmwareVersion);
                        }
                        else
                        {
                            // Removing the address and stepping i back keeps the address list
                            // parallel to the serial number list, so the same index addresses
                            // both.
                            m_UsbAddressList.RemoveAt(i--);
                        }
                    }
                }
            }

            // Reset for next scan
            if (unReadyForConnection)
            {
                // The end request is sent only after at least one query succeeded, closing the
                // query sequence before the next scan.
                m_SendReceive.SendReceive(@"EndGetSerialNumber_FirmwareVersion_HardwareOptions", out _);
            }
            return unReadyForConnection;
        }

        /// <summary>
        /// Update Arca Analyzer attachment location & board type.
        /// </summary>
        private void UpdateArcaLocation()
        {
            // The default index 1 ("Left") applies when no hardware options are known or the
            // string is too short.
            byte index = 1;
            if (HardwareOptions != null && HardwareOptions.Length > s_ArcaLocationIndex)
            {
                // The character at this position is a single decimal digit. For example '2' gives
                // index 2, "Right". A character below '0' wraps around to a large byte and falls
                // outside the array.
                index = (byte)(HardwareOptions[s_ArcaLocationIndex] - '0');
                
            }
            //the location is only shown if the index lies within the array
            if (index < s_ArcaLocations.Length)
            {
                m_textBoxLocation.Text = s_ArcaLocations[index];
            }
        }

        /// <summary>
        /// Handles the Click event of the m_ButtonDownload control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnDownloadButtonClicked(object sender, EventArgs e)
        {
            UpdateModuleStatus();
            if (!IsModuleIdle)
            {
                MessageBox.Show(Resources.NoFirmwareDownload, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Title = Resources.SelectFirmwareFile;
            fileDialog.Filter = Resources.FirmwareFileFilter;
            fileDialog.CheckFileExists = true;
            var dialogResult = fileDialog.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
                // A path containing "\\" (for example a UNC share path) is rejected, so firmware
                // is loaded only from a local path.
                if (!fileDialog.FileName.Contains(@"\\"))
                {
                    var downloadForm = new DownloadForm(fileDialog.FileName, UsbAddress, m_SendReceive);
                    downloadForm.ShowDialog();
                    m_TextBoxFirmwareVersion.Text = downloadForm.FirmwareVersion;
                    FirmwareDownloaded = downloadForm.FirmwareDownloaded;
                }
                else
                {
                    MessageBox.Show(Resources.InstalFwFromNetwork, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Handles the SelectionChanged event of the comboBoxSerialNumber control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnComboBoxSerialNumberSelectionChanged(object sender, EventArgs e)
        {
            // The check against the current index ignores re-selecting the same entry and the -1
            // reported while the list is cleared.
            if (m_ComboBoxSerialNumber.SelectedIndex != -1 && m_CurrentSelectedModuleIndex != m_ComboBoxSerialNumber.SelectedIndex)
            {
                m_CurrentSelectedModuleIndex = m_ComboBoxSerialNumber.SelectedIndex;
                var moduleAvailable = ModuleAvailable(m_ComboBoxSerialNumber.Items[m_ComboBoxSerialNumber.SelectedIndex].ToString());
                // An unavailable module has no scanned address, so the address is cleared.
                UsbAddress = moduleAvailable ? m_UsbAddressList[ListIndex] : null;
                HardwareOptions = GetHardwareOptions(moduleAvailable);

                UpdateModuleAvailableControls(moduleAvailable);
            }
        }

        /// <summary>
        /// Update the controls' visibility according to module available or not.
        /// </summary>
        /// <param name="moduleAvailable"><c>True</c> if the currently selected module idle and available.</param>
        private void UpdateModuleAvailableControls(bool moduleAvailable)
        {
            m_LabelModuleNotFound.Visible = !moduleAvailable;
            // ListIndex must point into the firmware list here. An available selection always has
            // a matching scan entry at that index.
            m_TextBoxFirmwareVersion.Text = moduleAvailable ? m_FirmwareVersionList[ListIndex] : string.Empty;
            if (m_IsArca)
            {
                m_labelLocation.Visible = LiveMode;
                m_textBoxLocation.Visible = LiveMode;
                UpdateArcaLocation();
            }
        }

        /// <summary>
        /// Whether to find the module with the specified serial number.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns><c>True</c> if the module with the serial number was found; otherwise, <c>False</c>.</returns>
        private bool ModuleAvailable(string serialNumber)
        {
            // The demo serial number always counts as available, so simulation never shows "module
            // not found".
            return serialNumber == CommonConstants.Demo || m_SerialNumberList != null && m_SerialNumberList.Contains(serialNumber);
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
