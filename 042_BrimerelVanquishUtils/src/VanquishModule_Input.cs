/*
 * Represents one digital input of the instrument as a DDK device with an Off/On State property.
 * Init creates the device under its owner. After that, OnStatusChange watches unsolicited packages
 * for the input's identifier, stores the parsed value in State and, when a port provider was
 * given, forwards whether the value is above zero.
 */
using System;
using System.Collections.Generic;

using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

using Brimerel.Vanquish.Utils.Properties;

namespace Brimerel.Vanquish.Utils
{
    public class VanquishModule_Input : IVanquish_Module
    {
        /// <summary>
        /// Substring searched for in unsolicited responses; it is either the raw id string or one
        /// built from an index.
        /// </summary>
        string m_internalID = null;
        string m_InputName = null;
        IDDK m_ddk = null;
        IDevice m_dev = null;
        IIntProperty m_prop_State = null;
        IInputPort_Provider m_inputPortProvider;

        public VanquishModule_Input(IInputPort_Provider portProvider, string usbIdString, string inputName)
        {
            m_InputName = inputName;
            m_internalID = usbIdString;
            m_inputPortProvider = portProvider;
        }

        public VanquishModule_Input(IInputPort_Provider portProvider, int internalIdx, string inputName)
        {
            m_InputName = inputName;
            // Builds the identifier from the index, so index 3 gives Input3.State=.
            m_internalID = string.Format("Input{0:d1}.State=", internalIdx);
            m_inputPortProvider = portProvider;
        }

        /// <summary>
        /// Lets other code in the assembly set the state directly; before Init there is no
        /// property, and the value is dropped.
        /// </summary>
        internal int? State { set { if (m_prop_State != null) { m_prop_State.Update(value); } } }

        public void Init(IDriverInfo driver, IVanquish_CommunicationLink commLink, IDevice owner)
        {
            m_ddk = driver.DDK;

            m_dev = m_ddk.CreateDevice(m_InputName, Resources.HID_Input);
            m_dev.SetOwner(owner);

            var type_ioStatus = m_ddk.CreateInt(0, 1);
            type_ioStatus.AddNamedValue("Off", 0);
            type_ioStatus.AddNamedValue("On", 1);
            m_prop_State = m_dev.CreateProperty("State", Resources.HID_InputState, type_ioStatus);
        }

        public bool Connect()
        {
            return (true);
        }

        public bool Disconnect()
        {
            return (true);
        }

        public bool ReadyForInject()
        {
            return (true);
        }

        /// <summary>
        /// Reads the device name, so Init must have run first.
        /// </summary>
        public string ModuleName()
        {
            return m_dev.Name;
        }

        public IDevice DDKDevice
        {
            get { return m_dev; }
        }

        public void OnStatusChange(VanquishCommPackage package)
        {
            // Only unsolicited messages whose text contains the identifier are handled; polled
            // responses are ignored.
            if (package.IsUnsolicited && package.Response.Contains(m_internalID))
            {
                var retVal = VanquishUtilities.GetIntParameterFromResponse(package.Response);
                // A response without a readable integer leaves both the state and the port
                // untouched.
                if (retVal != null)
                {
                    m_prop_State.Update(retVal);

                    if (m_inputPortProvider != null)
                    {
                        // The port receives a boolean: any positive value means on, and 0 or a
                        // negative value means off.
                        m_inputPortProvider.Update(retVal.Value > 0);
                    }
                }
            }
        }

        public void OnRevoked(IPort_User port)
        {
        }

        public IEnumerable<IVanquish_Module> ChildModules
        {
            get { return null; }
        }

    }
}
