/*
 * Presents one rear contact switch or TTL pulse as a device with a State property, a Duration
 * property and On and Off commands. All of these end in Task_RelSwitch, which sends a
 * SYSTEM:CONTACT command for this relay's id through the main device. Create must run first, since
 * it builds the symbols and hooks the handlers. A timed switch uses one pending one-shot timer:
 * SwitchAfter records the duration and arms the timer, and the timer callback sends the stored
 * state and clears Duration.
 */
namespace Mivotor.Corona
{
    using table = Mivotor.Torrerix.DDK;
    using columns = Mivotor.Torrerix.Symbols;

    /// <summary>
    /// The drivers' contact closure and TTL pulse device management.
    /// The driver represents the individually selectable contact switches
    /// and TTL pulses on the rear of the device as separate Relay objects.
    /// The usability is configurable per driver instance for all contact switches
    /// and optionally also for the TTL pulses.
    /// </summary>
    internal class Corona_Relay : System.IDisposable
    {
        private columns::IDevice m_dev = null;
        private readonly Driver m_driver;
        /// <summary>
        /// Zero means Create has not run yet; Task_RelSwitch throws for 0 or any id outside 1 to 4.
        /// </summary>
        private uint m_relay_id = /*none*/ 0;
        
        private columns::IIntProperty m_prop_State = null;
        private columns::IDoubleProperty m_prop_Duration = null;
        private columns::ICommand m_cmd_On = null;
        private columns::ICommand m_cmd_Off = null;

        /// <summary>
        /// Holds at most one pending timed switch; arming a new one disposes the old one, so only
        /// the latest duration fires.
        /// </summary>
        private System.Threading.Timer m_durationTimer = null;

        /// <summary>
        /// Constructor for driver created devices
        /// </summary>
        /// <param name="driver"></param>
        public Corona_Relay(Driver driver)
        {
            m_driver = driver;
        }

        /// <summary>
        /// Creation of the driver hardware device representation 
        /// </summary>
        /// <param name="ddk"></param>
        /// <param name="deviceName"></param>
        public void Create(table::IDDK ddk, string deviceName, uint relay_id)
        {
            // the TTL pulse cannot be controlled remotely
            bool write = true;
            // On a Corona Ultra RS configuration, relay ids 3 and 4 get write set to false, so
            // their State and Duration get no setter handlers and their commands are hidden.
            if (Driver.Cfg.IsCoronaUltraRS())
                if (relay_id > 2) write = false;

            // device creation
            m_dev = ddk.CreateDevice(deviceName, Mivotor.Corona.Properties.Resources.hidRelay);
            m_dev.SetOwner(Driver.Main.Device);
            m_relay_id = relay_id;
            // integer property State of enumeration type
            columns::ITypeInt stateType = ddk.CreateInt(0, 1);
            stateType.AddNamedValue("Off", 0);
            stateType.AddNamedValue("On", 1);
            m_prop_State = m_dev.CreateProperty(
                "State", Mivotor.Corona.Properties.Resources.hidStateR, stateType);
            if (write)
                m_prop_State.OnSetProperty += On_State;
            // set an initial value
            m_prop_State.Update(0);

            // double property Duration
            columns::ITypeDouble durationType = ddk.CreateDouble(0, 59999.901, 2);
            durationType.Unit = Mivotor.Common.PhysicalUnits.GetNonLocalizedName(Mivotor.Common.PhysicalUnits.Unit.Second);
            m_prop_Duration = m_dev.CreateProperty(
                "Duration", Mivotor.Corona.Properties.Resources.hidDuration, durationType);
            if (write)
                m_prop_Duration.OnSetProperty += On_Duration;

            // On command
            m_cmd_On = m_dev.CreateCommand("On", Mivotor.Corona.Properties.Resources.hidOn);
            m_cmd_On.OnCommand += On_On;
            m_cmd_On.AddParameter("Duration", Mivotor.Corona.Properties.Resources.hidDuration, durationType);
            // The commands are still created and hooked, but are left out of the symbol table when
            // the relay cannot be written.
            m_cmd_On.ExcludeFromSymbolTable = !write;

            // Off command
            m_cmd_Off = m_dev.CreateCommand("Off", Mivotor.Corona.Properties.Resources.hidOff);
            m_cmd_Off.OnCommand += On_Off;
            m_cmd_Off.AddParameter("Duration", Mivotor.Corona.Properties.Resources.hidDuration, durationType);
            m_cmd_Off.ExcludeFromSymbolTable = !write;
        }

        /// <summary>
        /// An event whose new value is undefined is rejected with an ArgumentException rather than
        /// switched.
        /// </summary>
        private static int Int32FromIntEventArgs(columns::SetPropertyEventArgs e)
        {
            columns::SetIntPropertyEventArgs ea =
                e as columns::SetIntPropertyEventArgs;

            if (!ea.NewValue.HasValue)
                throw new System.ArgumentException(Mivotor.Corona.Properties.Resources.ae_internalError_expressionHasUndefinedValue);

            return ea.NewValue.Value;
        }

        private static double DoubleFromDoubleEventArgs(columns::SetPropertyEventArgs e)
        {
            columns::SetDoublePropertyEventArgs ea =
                e as columns::SetDoublePropertyEventArgs;

            if (!ea.NewValue.HasValue)
                throw new System.ArgumentException(Mivotor.Corona.Properties.Resources.ae_internalError_expressionHasUndefinedValue);

            return ea.NewValue.Value;
        }

        private void On_State(columns::SetPropertyEventArgs e)
        {
            int st = Int32FromIntEventArgs(e);
            Task_RelSwitch(st);
        }

        private void On_Duration(columns::SetPropertyEventArgs e)
        {
            double dur = DoubleFromDoubleEventArgs(e);
            // Setting Duration does not switch now; it schedules the opposite of the current
            // state, so with State 1 and a duration of 3 the relay goes to 0 after 3000 ms.
            int newState = (m_prop_State.Value.Value == 1) ? 0 : 1;
            SwitchAfter(dur, newState);
        }

        private void On_On(columns::CommandEventArgs e)
        {
            columns::IDoubleParameterValue dur =
                e.ParameterValue(m_cmd_On.FindParameter("Duration")) as columns::IDoubleParameterValue;

            if (dur != null)
            {
                if (!dur.Value.HasValue)
                    throw new System.ArgumentException(Mivotor.Corona.Properties.Resources.ae_internalError_expressionHasUndefinedValue);

                // With a Duration parameter of 5, the timer is armed to switch Off after 5000 ms,
                // and then the relay is switched On right away.
                SwitchAfter(dur.Value.Value, 0);
            }

            // Without a Duration parameter this is a plain switch On with no timer.
            Task_RelSwitch(1);
        }

        private void On_Off(columns::CommandEventArgs e)
        {
            columns::IDoubleParameterValue dur =
                e.ParameterValue(m_cmd_Off.FindParameter("Duration")) as columns::IDoubleParameterValue;

            if (dur != null)
            {
                if (!dur.Value.HasValue)
                    throw new System.ArgumentException(Mivotor.Corona.Properties.Resources.ae_internalError_expressionHasUndefinedValue);

                // The mirror of On_On: a given duration schedules the switch back On, then the
                // relay goes Off now.
                SwitchAfter(dur.Value.Value, 1);
            }

            Task_RelSwitch(0);
        }

        private void SwitchAfter(double duration, int newState)
        {
            // assume the actual time
            m_prop_Duration.Update(duration);

            // The state to send travels as the timer's state object, so the callback needs no
            // shared field for it.
            System.Threading.TimerCallback tdcb = new System.Threading.TimerCallback(Task_RelSwitchDuration);

            if (m_durationTimer != null)
            {
                m_durationTimer.Dispose();
                m_durationTimer = null;
            }
            // A period of Infinite makes the timer fire once; 2.5 s gives a due time of 2500 ms,
            // and any fraction of a millisecond is cut off by the cast.
            m_durationTimer = new System.Threading.Timer(tdcb, newState, (int)(duration * 1000), System.Threading.Timeout.Infinite);
        }

        private void Task_RelSwitchDuration(object stateInfo)
        {
            // here we are working in the common thread
            int newState = (int)stateInfo;
            // Order: the state is sent first, then Duration is cleared to null to show that no
            // timed switch is pending.
            Task_RelSwitch(newState);
            m_prop_Duration.Update(null);
            // The timer that just fired is disposed here so a finished switch leaves no timer
            // behind.
            if (m_durationTimer != null)
            {
                m_durationTimer.Dispose();
                m_durationTimer = null;
            }
        }

        private void Task_RelSwitch(int newState)
        {
            // here we are working in the common thread
            switch (m_relay_id)
            {
                case 1:
                    // Ids 1 and 2 always send the command with newState as its argument.
                    Driver.Main.TaskSend("SYSTEM:CONTACT,1" , newState);
                    break;
                case 2:
                    Driver.Main.TaskSend("SYSTEM:CONTACT,2", newState);
                    break;
                case 3:
                    // On an Ultra RS configuration ids 3 and 4 send nothing and do not throw.
                    if (!Driver.Cfg.IsCoronaUltraRS())
                        Driver.Main.TaskSend("SYSTEM:CONTACT,3", newState);
                    break;
                case 4:
                    if (!Driver.Cfg.IsCoronaUltraRS())
                        Driver.Main.TaskSend("SYSTEM:CONTACT,4", newState);
                    break;
                default:
                    throw new System.ArgumentException(Mivotor.Corona.Properties.Resources.ae_taskRelSwitch_improperRelayId);
            }
        }

        internal columns::IDevice Device
        {
            get { return m_dev; }
        }

        internal Driver Driver
        {
            get { return m_driver; }
        }

        /// <summary>
        /// Lets other driver code show a state reported by the device; before Create has made the
        /// property, the value is dropped.
        /// </summary>
        internal System.Nullable<int> State
        {
            set
            {
                if (m_prop_State != null)
                    m_prop_State.Update(value);
            }
        }

        #region interface IDesposable
        // CA1063:if a class is sealed, the method Dispose should be declared private
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The duration timer is the only resource this class releases; disposing it also
                // cancels a pending timed switch.
                if (m_durationTimer != null)
                {
                    m_durationTimer.Dispose();
                    m_durationTimer = null;
                }
            }
         }
        //----------------------------------------------------------------------
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    #endregion
    }
}
