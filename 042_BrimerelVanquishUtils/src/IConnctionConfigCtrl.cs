/*
 * Contract shared by the RS232 and USB connection controls: the host calls Init with the config
 * node, reports virtual mode, reads HasValidConnectInfo and ConnectInfo, listens to both events
 * and calls SaveSettings to write the choice back.
 */
using System.Xml;
using Mivotor.Torrerix.DDK;

namespace Brimerel.Vanquish.Utils
{
    interface IConnctionConfigCtrl
    {
        void Init(XmlNode ConfigNode, IConfigSendReceive sendReceiveIntf, HelpManager helpManager);

        void Init(XmlNode ConfigNode, int deviceTypeIndex, IConfigSendReceive sendReceiveIntf, HelpManager helpManager);


        event DialogStateUpdate OnDialogStateUpdated;

        event BrowseHardwareNewSelection OnBrowseHardwareUpdate;

        bool HasValidConnectInfo { get; }

        string ConnectInfo { get; }
        
        void UpdateVirtualModeStatus(bool isVirtualMode);
        
        void SaveSettings();
    }
}
