using System;
using System.Windows.Forms;
using System.Xml;
using Brimerel.Vanquish.Utils;
using Mivotor.Torrerix.DDK;
using Brimerel.Vanquish.Utils.Properties;

namespace Brimerel.Vanquish.Utils.Controls
{
    public partial class RS232ConfigControl : UserControl, IConnctionConfigCtrl
    {
        #region Members
        /// <summary>
        /// Stays null until UpdateVirtualModeStatus is called; while null, HasValidConnectInfo
        /// reports true and ConnectInfo returns an empty string.
        /// </summary>
        private XmlNode m_configNode;
        private bool ? m_isVirtual;
        #endregion

        #region Members defined in Create.cs
        IConfigSendReceive m_sendReceive = null;
        HelpManager m_HelpManager = null;
        #endregion

        public RS232ConfigControl()
        {
            InitializeComponent();
        }

        #region IConnctionConfigCtrl implementation
        [CLSCompliant(false)]
        public void Init(XmlNode configNode, IConfigSendReceive sendReceiveIntf, HelpManager helpManager)
        {
            m_sendReceive = sendReceiveIntf;
            m_HelpManager = helpManager;
            m_configNode = configNode;
            // Reset on every Init, so the virtual state from an earlier Init is forgotten until
            // the host reports it again.
            m_isVirtual = null;

            XmlDocument doc = new XmlDocument();
            string strResponse = string.Empty;

            //Build request and execute send/receive call
            XmlNode node = doc.CreateNode(XmlNodeType.Element, "GetCOMPorts", String.Empty);
            doc.AppendChild(node);
           
            m_sendReceive.SendReceive(node.OuterXml, out strResponse);

            //Evaluate firmware answer
            XmlDocument resDoc = new XmlDocument();
            if (!string.IsNullOrEmpty(strResponse))
                resDoc.LoadXml(strResponse);
            XmlNode comPortListNode = resDoc.SelectSingleNode("SendReceiveResponse/COMPortList");
            // An absent node, an empty text or a text starting with '@' is not taken as a port
            // list; Try Connect is then disabled and no dialog state is raised.
            if ((comPortListNode != null) && (comPortListNode.InnerText.Length > 0) && (comPortListNode.InnerText[0] != '@'))
            {
                // Entries are separated by ';' and a trailing ';' yields an empty entry. Sorting
                // is by culture string order, so "COM2;COM10;" becomes "", "COM10", "COM2", and
                // the empty entry is skipped below.
                string[] comPortList = comPortListNode.InnerText.Split(new char[] { ';' });
                Array.Sort(comPortList);

                string comConfig = configNode.InnerText;

                foreach (string comPort in comPortList)
                {
                    if (!string.IsNullOrEmpty(comPort))
                    {
                        coBoCOMPort.Items.Add(comPort);
                        // The saved port is preselected only on an exact case-sensitive match with
                        // a listed entry; otherwise nothing is selected and Try Connect stays
                        // disabled.
                        if ((comConfig != null) && (comConfig.Length > 0) && (comConfig.CompareTo(comPort) == 0))
                        {
                            coBoCOMPort.SelectedItem = comPort;
                        }
                    }
                }
                buTryConnect.Enabled = (coBoCOMPort.Items != null) && (coBoCOMPort.Items.Count > 0) && (coBoCOMPort.SelectedItem != null);

                // m_isVirtual was just reset to null, so HasValidConnectInfo is true here and
                // DialogOk is always reported.
                if (OnDialogStateUpdated != null)
                {
                    OnDialogStateUpdated(HasValidConnectInfo ? VanquishUtilities.DialogState.DialogOk : VanquishUtilities.DialogState.PortNotSelected);
                }
            }
            else
            {
                buTryConnect.Enabled = false;
            }

        }
        
        [CLSCompliant(false)]
        public void Init(XmlNode ConfigNode, int deviceTypeIndex, IConfigSendReceive sendReceiveIntf, HelpManager helpManager)
        {
            this.Init(ConfigNode, sendReceiveIntf, helpManager);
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

        /// <summary>
        /// Early Eclipse driver versions.
        /// This method is used for validation of DDK dialog state, if the DDK requires it <see cref="IDialogState"/>
        /// Set it to true if the user had selected all necessary items to create the Eclipse module and configure it.
        /// </summary>
        public bool HasValidConnectInfo
        {
            get
            {
                // Null means virtual mode was never reported, and the control then counts as valid
                // without any port.
                return (!m_isVirtual.HasValue) ||       //Hack: needed to deal with non-HPLC DDK dialogs
                   (m_isVirtual.Value) ||               //If in virtual mode, selection is not required
                   ((coBoCOMPort.SelectedItem != null) && //Or if not in virtual mode, selection of connection parameters is required
                    (!String.IsNullOrEmpty(coBoCOMPort.SelectedItem.ToString())));
            }
        }

        public string ConnectInfo
        {
            get
            {
                // The selected port is returned only after virtual mode was reported as false.
                if ((m_isVirtual != null) && (!m_isVirtual.Value) && (coBoCOMPort.SelectedItem != null))
                    return coBoCOMPort.SelectedItem.ToString();
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Unlike the USB control, this raises no dialog state event, and virtual mode clears the
        /// selection, so the port must be chosen again after leaving it.
        /// </summary>
        public void UpdateVirtualModeStatus(bool isVirtualMode)
        {
            m_isVirtual = isVirtualMode;
            coBoCOMPort.Enabled = !isVirtualMode;
            if (isVirtualMode)
                coBoCOMPort.SelectedItem = null;
        }

        /// <summary>
        /// Early Eclipse driver versions.
        /// Writes the xml information to the <paramref name="ConfigNode"/> when the user click on Apply or OK.
        /// </summary>
        public void SaveSettings()
        {
            // In every other case, including virtual mode never being reported or the control
            // being disabled, the stored port is cleared.
            if ((m_isVirtual != null) && !m_isVirtual.Value && this.Enabled && (coBoCOMPort.SelectedItem != null))
            {
                //Store setting in chromeleon
                m_configNode.InnerText = coBoCOMPort.SelectedItem.ToString();
            }
            else
            {
                m_configNode.InnerText = "";
            }
        }
        #endregion


        private void coBoCOMPort_SelectedValueChanged(object sender, EventArgs e)
        {
            buTryConnect.Enabled = (coBoCOMPort.Items != null) && (coBoCOMPort.Items.Count > 0) && (coBoCOMPort.SelectedItem != null) && (!String.IsNullOrEmpty(coBoCOMPort.SelectedItem.ToString()));
            // Raised on every selection change, including a change to no selection.
            if (OnBrowseHardwareUpdate != null)
            {
                OnBrowseHardwareUpdate();
            }
        }

        private void buTryConnect_Click(object sender, EventArgs e)
        {
            if (m_sendReceive != null)
            {
                bool noErr = true;
                // This message is kept when there is no response or the Result and Error elements
                // are not both present.
                string strResult = Resources.Err_SendReceive;

                string strResponse;
                //Build request
                XmlDocument doc = new XmlDocument();
                XmlNode node = doc.CreateNode(XmlNodeType.Element, "ValidComPort", String.Empty);
                // Relies on a selection existing, which is the only state in which the button is
                // enabled.
                node.InnerText = coBoCOMPort.SelectedItem.ToString();
                doc.AppendChild(node);

                //Execute send/receive
                m_sendReceive.SendReceive(doc.OuterXml, out strResponse);

                //Evaluate firmware answer
                if (!string.IsNullOrEmpty(strResponse))
                {
                    XmlDocument resDoc = new XmlDocument();
                    resDoc.LoadXml(strResponse);
                    XmlNode resNode = resDoc.SelectSingleNode("SendReceiveResponse/Result");
                    XmlNode errNode = resDoc.SelectSingleNode("SendReceiveResponse/Error");
                    if ((errNode != null) && (resNode != null))
                    {
                        // noErr takes the parsed Error flag. If the text does not parse, TryParse
                        // sets it to false and the default message stays.
                        if (bool.TryParse(errNode.InnerText, out noErr))
                        {
                            strResult = resNode.InnerText;
                        }
                    }
                }
                //Notify user
                MessageBox.Show(strResult, Resources.TryConnectCaption, MessageBoxButtons.OK, noErr ? MessageBoxIcon.Error : MessageBoxIcon.Information);
            }
        }
        
    }
}
