/*
 * Models a switchable relay as its own DDK device under an owner device, with a State property, a
 * Duration property, On and Off commands, and an IOLevel property for indexed relays that have an
 * input. Writing State or running a command sends the new state over the communication link. A
 * duration arms a one-shot System.Threading.Timer that later sends the opposite state and clears
 * Duration. Init must run before any other member, because it creates the device and every
 * property. OnStatusChange feeds State and IOLevel back from status packages that match the
 * relay's internal ID or its input property.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

using CmHelpers;

using Brimerel.Vanquish.Utils.Properties;

namespace Brimerel.Vanquish.Utils
{
    public class VanquishModule_Relay : IVanquish_Module
    {
        private IDDK m_ddk;
        private IDevice m_dev;
        private string m_ioLevelProp;
        private string m_RelayName;
        private IVanquish_CommunicationLink m_commLink;
        /// <summary>
        /// Serves both as the symbol sent by Task_RelSwitch and as the text matched in status
        /// responses.
        /// </summary>
        private string m_internalID;

        private IIntProperty m_prop_State;
        private IDoubleProperty m_prop_Duration;
        private IIntProperty m_prop_IOLevel;

        private ICommand m_cmd_On;
        private ICommand m_cmd_Off;
        /// <summary>
        /// At most one duration timer is pending; each new duration replaces the previous one.
        /// </summary>
        private Timer m_durationTimer;

        /// <summary>
        /// Constructor for relay, external USB ID is given
        /// </summary>
        /// <param name="internalUSBId"></param>
        /// <param name="relayName"></param>
        public VanquishModule_Relay(string internalUSBId, String relayName)
        {
            m_RelayName = relayName;
            m_ioLevelProp = string.Empty;
            // The ID is used exactly as given, and the input property stays empty, so this relay
            // never gets an IOLevel property.
            m_internalID = internalUSBId;
        }

        /// <summary>
        /// Constructor for relay, internal index is given
        /// </summary>
        /// <param name="internalIdx"></param>
        /// <param name="relayName"></param>
        /// <param name="ioIdx"></param>
        public VanquishModule_Relay(int internalIdx, string relayName, int? ioIdx)
        {
            m_RelayName = relayName;
            // For example, index 3 gives "Relay3.State" and an input index of 2 gives
            // "Input2.State"; d1 only sets a minimum of one digit, so index 12 gives
            // "Relay12.State".
            m_internalID = string.Format("Relay{0:d1}.State", internalIdx);

            if (ioIdx != null)
            {
                m_ioLevelProp = string.Format("Input{0:d1}.State", ioIdx.Value);
            }
            else
                m_ioLevelProp = string.Empty;
        }

        private static Int32 Int32FromIntEventArgs(SetPropertyEventArgs e)
        {
            // Callers attach this only to the int State property; an undefined new value raises
            // ArgumentException, so no switch is sent.
            SetIntPropertyEventArgs args = e as SetIntPropertyEventArgs;
            if (args.NewValue == null)
            {
                throw new ArgumentException(AuditTrailMessages.Err_internal_expressionHasUndefinedValue);
            }
            return args.NewValue.Value;
        }

        private static Double DoubleFromDoubleEventArgs(SetPropertyEventArgs e)
        {
            SetDoublePropertyEventArgs args = e as SetDoublePropertyEventArgs;
            if (args.NewValue == null)
            {
                throw new ArgumentException(AuditTrailMessages.Err_internal_expressionHasUndefinedValue);
            }
            return (Double)(args.NewValue.Value);
        }

        /// <summary>
        /// The on state, called from a property update by user
        /// </summary>
        /// <param name="e"></param>
        private void On_State(SetPropertyEventArgs e)
        {
            Task_RelSwitch(Int32FromIntEventArgs(e));
        }

        /// <summary>
        /// A duration was specified, directly actuate
        /// </summary>
        /// <param name="e"></param>
        private void On_Duration(SetPropertyEventArgs e)
        {
            double duration = DoubleFromDoubleEventArgs(e);
            // The relay is not switched now; only after the duration does it change to the
            // opposite of its current State, so a relay that is on goes to 0 and any other state
            // goes to 1.
            int parkState = m_prop_State.Value.Value == 1 ? 0 : 1;
            SwitchAfter(duration, parkState);
        }

        /// <summary>
        /// The "On" call from a macro/user
        /// </summary>
        /// <param name="e"></param>
        private void On_On(CommandEventArgs e)
        {
            // The Duration parameter is optional. When it is given, the switch back to 0 is
            // scheduled before the immediate switch to 1, so On with a Duration of 5 turns the
            // relay on now and off after 5 seconds.
            IDoubleParameterValue durationValue = e.ParameterValue(m_cmd_On.FindParameter("Duration")) as IDoubleParameterValue;
            if (durationValue != null)
            {
                if (durationValue.Value == null)
                {
                    throw new ArgumentException(AuditTrailMessages.Err_internal_expressionHasUndefinedValue);
                }
                SwitchAfter((double)durationValue.Value.Value, 0);
            }
            Task_RelSwitch(1);
        }

        /// <summary>
        /// The "Off" call from a macro/user
        /// </summary>
        /// <param name="e"></param>
        private void On_Off(CommandEventArgs e)
        {
            IDoubleParameterValue durationValue = e.ParameterValue(m_cmd_Off.FindParameter("Duration")) as IDoubleParameterValue;
            if (durationValue != null)
            {
                if (durationValue.Value == null)
                {
                    throw new ArgumentException(AuditTrailMessages.Err_internal_expressionHasUndefinedValue);
                }
                // This mirrors On: Off with a duration switches to 0 now and back to 1 once the
                // duration ends.
                SwitchAfter((double)durationValue.Value.Value, 1);
            }
            Task_RelSwitch(0);
        }

        /// <summary>
        /// A timer for the duration
        /// </summary>
        /// <param name="duration"></param>
        /// <param name="newState"></param>
        private void SwitchAfter(double duration, int newState)
        {
            // Duration shows the pending time until the timer fires; Task_RelSwitchDuration clears
            // it again.
            m_prop_Duration.Update(duration);

            //Set up callback when timeout occurs
            TimerCallback theTimerDelegate = new TimerCallback(Task_RelSwitchDuration);

            //Is duration already running?
            if (m_durationTimer != null)
            {
                // Disposing the earlier timer cancels its pending switch, so only the latest
                // duration takes effect.
                m_durationTimer.Dispose();
                m_durationTimer = null;
            }

            //Enable a duration time for watching the timeout, whereby we get into the function Task_RelSwitchDuration().
            m_durationTimer = new Timer(theTimerDelegate, newState, (int)(duration * 1000.0), Timeout.Infinite);
        }

        /// <summary>
        /// Is called when a timeout event from the timer, that is enabled from SwitchAfter(), 
        /// is incoming. Then, we perform a communication task to switch the actuator to state.
        /// </summary>
        private void Task_RelSwitchDuration(object stateInfo)
        {
            // Runs on a thread-pool thread when the timer fires; the state object is the boxed int
            // passed in by SwitchAfter.
            int newState = (int)stateInfo;

            Task_RelSwitch(newState);
            m_prop_Duration.Update(null);

            //Remove the timer
            if (m_durationTimer != null)
            {
                m_durationTimer.Dispose();
                m_durationTimer = null;
            }
        }

        /// <summary>
        /// A real relay switching
        /// </summary>
        /// <param name="newState"></param>
        private void Task_RelSwitch(int newState)
        {
            // Only sends the request; the State property changes when a matching status package
            // arrives in OnStatusChange.
            m_commLink.TaskSend(m_internalID, newState);
        }

        #region IVanquish_Module Members
        public void Init(IDriverInfo driver, IVanquish_CommunicationLink commLink, IDevice owner)
        {
            UnitConversion unitCOnversion = new UnitConversion();
            m_commLink = commLink;

            //Create the relay device itself
            m_ddk = driver.DDK;
            // The relay becomes a separate device named by m_RelayName and is placed under the
            // owner on the next line.
            m_dev = m_ddk.CreateDevice(m_RelayName, Resources.HID_Relay);

            //Attach the relay device to its owner
            m_dev.SetOwner(owner);

            #region Standard properties
            // Limits State to 0 and 1, named Off and On.
            ITypeInt typeBool = m_ddk.CreateInt(0, 1);
            typeBool.AddNamedValue("Off", 0);
            typeBool.AddNamedValue("On", 1);
            m_prop_State = m_dev.CreateProperty("State", Resources.HID_RelayState, typeBool);
            m_prop_State.OnSetProperty += On_State;

            // This seconds-based type is shared by the Duration property and the Duration
            // parameter of both commands.
            ITypeDouble typeDouble = m_ddk.CreateDouble(0, 59999.901, 2);
            typeDouble.Unit = unitCOnversion.PhysUnitName(UnitConversion.PhysUnitEnum.time_s);
            m_prop_Duration = m_dev.CreateProperty("Duration", Resources.HID_Duration, typeDouble);
            m_prop_Duration.OnSetProperty += On_Duration;
            #endregion

            if (!string.IsNullOrEmpty(m_ioLevelProp))
            {
                // IOLevel is created only when an input was configured; OnStatusChange tests the
                // same condition before using it.
                m_prop_IOLevel = m_dev.CreateBooleanProperty("IOLevel", Resources.HID_IOLevel, "Low", "High");
                m_prop_IOLevel.AuditLevel = AuditLevel.previous;
            }

            #region Standard commands
            //Testing command "On", with optional duration
            m_cmd_On = m_dev.CreateCommand("On", Resources.HID_RelayOn);
            m_cmd_On.OnCommand += On_On;
            m_cmd_On.AddParameter("Duration", Resources.HID_Duration, typeDouble);

            //Testing command "Off", with optional duration
            m_cmd_Off = m_dev.CreateCommand("Off", Resources.HID_RelayOff);
            m_cmd_Off.OnCommand += On_Off;
            m_cmd_Off.AddParameter("Duration", Resources.HID_Duration, typeDouble);
            #endregion
        }
        /// <summary>
        /// A connect request per module
        /// </summary>
        /// <returns></returns>
        public bool Connect()
        {
            return true;
        }

        /// <summary>
        /// A disconnect request per module
        /// </summary>
        /// <returns></returns>
        public bool Disconnect()
        {
            return true;
        }

        /// <summary>
        /// Request from CMDRV to get ready for inject
        /// </summary>
        /// <returns></returns>
        public bool ReadyForInject()
        {
            return true;
        }

        /// <summary>
        /// Return the module name, mainly for logging purposes
        /// </summary>
        /// <returns></returns>
        public string ModuleName()
        {
            // Depends on Init having created m_dev.
            return m_dev.Name;
        }

        /// <summary>
        /// DDK device exposure towards the driver (IVanquish_Module_Control)
        /// </summary>
        public IDevice DDKDevice
        {
            get { return m_dev; }
        }
        /// <summary>
        /// Update request for each module got from the device state thread
        /// </summary>
        /// <param name="package"></param>
        public void OnStatusChange(VanquishCommPackage package)
        {
            // Update state property
            if (package.Response.Contains(m_internalID))
            {
                // A null reading leaves State unchanged rather than clearing it.
                int? i = VanquishUtilities.GetIntParameterFromResponse(package.Response);
                if (i != null)
                    m_prop_State.Update(i);
            }

            //Retrieve I/O state
            if (!string.IsNullOrEmpty(m_ioLevelProp) && package.IsStatusFromProperty(m_ioLevelProp))
            {
                // This branch is reached only for relays built with an input index, so
                // m_prop_IOLevel exists here.
                int? ioLevel = VanquishUtilities.GetIntParameterFromResponse(package.Response);
                if (ioLevel != null)
                    m_prop_IOLevel.Update(ioLevel);
            }
        }

        /// <summary>
        /// When the port gets revoked (in v 1.19)
        /// </summary>
        /// <param name="port"></param>
        public void OnRevoked(IPort_User port) { }


        /// <summary>
        /// Child modules; a relay has none.
        /// </summary>
        public IEnumerable<IVanquish_Module> ChildModules
        {
            // Returns null rather than an empty sequence.
            get { return null; }
        }

        #endregion
    }
}
