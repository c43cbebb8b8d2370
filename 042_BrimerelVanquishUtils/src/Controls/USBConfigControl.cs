using System;
using System.Windows.Forms;
using System.Xml;
using Brimerel.Vanquish.Utils;
using Mivotor.Torrerix.DDK;

namespace Brimerel.Vanquish.Utils.Controls
{
    public partial class USBConfigControl : UserControl, IConnctionConfigCtrl
    {
        #region Members defined in Create.cs
        IConfigSendReceive m_sendReceive = null;
        HelpManager m_HelpManager = null;
        #endregion

        XmlNode m_configNode;
        bool? m_isVirtual;
        /// <summary>
        /// Stays null when the overload without a device type is used.
        /// </summary>
        private int? m_deviceTypeIndex = null;

        public USBConfigControl()
        {
            InitializeComponent();
        }

        [CLSCompliant(false)]
        public void Init(XmlNode configNode, IConfigSendReceive sendReceiveIntf, HelpManager helpManager)
        {
            m_sendReceive = sendReceiveIntf;
            m_HelpManager = helpManager;
            m_deviceTypeIndex = null;
            m_configNode = configNode;
            m_isVirtual = null;
            if (m_configNode != null)
            {
                // The address is shown before virtual mode is known, so ConnectInfo can return it
                // as soon as HasValidConnectInfo holds.
                teBo_ModuleAddress.Text = m_configNode.InnerText;
            }
        }
        
        [CLSCompliant(false)]
        public void Init(XmlNode configNode, int deviceTypeIndex, IConfigSendReceive sendReceiveIntf, HelpManager helpManager)
        {
            m_sendReceive = sendReceiveIntf;
            m_HelpManager = helpManager;
            m_deviceTypeIndex = deviceTypeIndex;
            m_configNode = configNode;
            m_isVirtual = null;

            if (m_configNode != null)
            {
                teBo_ModuleAddress.Text = m_configNode.InnerText;
            }
        }

        /// <summary>
        /// Early Eclipse driver versions.
        /// This method is used for validation of DDK dialog state, if the DDK requires it <see cref="IDialogState"/>
        /// Set it to true if the user had selected all necessary items to create the Eclipse module and configure it.
        /// </summary>
        public bool HasValidConnectInfo
        {
            get
            {
                // Unlike the RS232 control, a null virtual state is not valid by itself. The
                // read-only text box must be enabled and hold an address set by Init or by
                // browsing.
                return (m_isVirtual.HasValue && m_isVirtual.Value)               //If in virtual mode, selection is not required
                    || (teBo_ModuleAddress != null           //Or if not in virtual mode, selection of connection parameters is required
                        && teBo_ModuleAddress.Enabled
                        && !String.IsNullOrEmpty(teBo_ModuleAddress.Text));
            }
        }

        public string ConnectInfo
        {
            get
            {
                // In virtual mode this is valid and the shown address is returned, because the
                // text box is not cleared there.
                if (HasValidConnectInfo)
                {
                    return teBo_ModuleAddress.Text;
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        public void UpdateVirtualModeStatus(bool isVirtualMode)
        {
            // Enabled and m_isVirtual are both set before the check below, because
            // HasValidConnectInfo reads them.
            teBo_ModuleAddress.Enabled = !isVirtualMode;
            bu_BrowseHardware.Enabled = !isVirtualMode;
            m_isVirtual = isVirtualMode;
            if (OnDialogStateUpdated != null)
            {
                if (!isVirtualMode && !HasValidConnectInfo)
                {
                    //notify parent that select hardware succeeded but not yet all required parameters selected
                    OnDialogStateUpdated(VanquishUtilities.DialogState.ModuleAddressEmpty);
                }
                else
                {
                    //notify parent dialog OK
                    OnDialogStateUpdated(VanquishUtilities.DialogState.DialogOk);
                }
            }
        }

        /// <summary>
        /// Early Eclipse driver versions.
        /// Writes the xml information to the <paramref name="ConfigNode"/> when the user click on Apply or OK.
        /// </summary>
        public void SaveSettings()
        {
            // If virtual mode was never reported, the config node is left untouched rather than
            // cleared.
            if (m_configNode != null && m_isVirtual.HasValue)
            {
                if (m_isVirtual.Value)
                    m_configNode.InnerText = "";
                else
                    m_configNode.InnerText = teBo_ModuleAddress.Text;
            }
        }

        /// <summary>
        /// This is the event for notify host of the DDK dialog that the dialog is in an OK state. Use this event so you will not need
        /// to write any code in Create.cs.
        /// </summary>
        public event DialogStateUpdate OnDialogStateUpdated;

        /// <summary>
        /// This is the event for notify host of the DDK dialog that browse hardware can be activated now. Use this event so you will not need
        /// to write any code in Create.cs.
        /// </summary>
        public event BrowseHardwareNewSelection OnBrowseHardwareUpdate;


        #region GUI callbacks
  
        private void bu_BrowseHardware_Click(object sender, EventArgs e)
        {
            // No addresses are excluded here, so every attached module is offered.
            BrowseForHardware dialog = new BrowseForHardware(m_sendReceive as IConfigSendReceive, m_HelpManager);
           

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Only an OK result replaces the address; cancelling keeps the previous one.
                teBo_ModuleAddress.Text = dialog.SelectedAddress;
               
                if (OnDialogStateUpdated != null)
                {
                    OnDialogStateUpdated(HasValidConnectInfo ? VanquishUtilities.DialogState.DialogOk : VanquishUtilities.DialogState.ModuleAddressEmpty );
                }
                if (OnBrowseHardwareUpdate != null)
                {
                    OnBrowseHardwareUpdate();
                }

            }
        }

        #endregion
    }
}
