/*
 * Exposes one of two relay contacts as a device with a State property, a Duration property and
 * On/Off commands. Every switch ends in a contact command sent through the driver's main object.
 * Setting State switches the relay at once. The commands also switch at once, and when they carry
 * a Duration they first arm a one-shot timer that later switches to the opposite state. Setting
 * Duration arms that timer to flip from the current State. Only one timer is kept: arming a new
 * one disposes the old one, and the timer callback and Dispose clear it. Create must run before
 * any handler fires.
 */
using System;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Mivotor.CoronaVeo.Properties;
using Mivotor.Common;

namespace Mivotor.CoronaVeo
{
  internal class Corona_Relay : IDisposable
  {
    public Corona_Relay(Driver driver)
    {
      m_driver = driver;
    } // Corona_Relay

    /// <summary>
    /// relay_id picks the contact. Only 1 and 2 are accepted when switching; any other value is
    /// stored here but throws later in Task_RelSwitch.
    /// </summary>
    public void Create(IDDK ddk, string deviceName, UInt32 relay_id)
    {
      m_dev = ddk.CreateDevice(deviceName, Resources.hidRelay);
      m_dev.SetOwner(Driver.Main.Device);
      m_relay_id = relay_id;

      ITypeInt type_State = ddk.CreateInt(0, 1);
      type_State.AddNamedValue("Off", 0);
      type_State.AddNamedValue("On", 1);
      m_prop_State = Device.CreateProperty("State", Resources.hidStateR, type_State);
      m_prop_State.OnSetProperty += On_State;
      // Publishes Off (0) as the starting State; no contact command is sent here.
      m_prop_State.Update(0);

      // Duration is 0 to 59999.901 seconds with 2 decimals. The same type serves the Duration
      // property and both commands' parameters.
      ITypeDouble type_Duration = ddk.CreateDouble(0, 59999.901, 2);
      type_Duration.Unit = PhysicalUnits.GetNonLocalizedName(PhysicalUnits.Unit.Seconds);
      m_prop_Duration = Device.CreateProperty("Duration", Resources.hidDuration, type_Duration);
      m_prop_Duration.OnSetProperty += On_Duration;

      m_cmd_On = Device.CreateCommand("On", Resources.hidOn);
      m_cmd_On.OnCommand += On_On;
      m_cmd_On.AddParameter("Duration", Resources.hidDuration, type_Duration);
      m_cmd_Off = Device.CreateCommand("Off", Resources.hidOff);
      m_cmd_Off.OnCommand += On_Off;
      m_cmd_Off.AddParameter("Duration", Resources.hidDuration, type_Duration);
    } // Create

    /// <summary>
    /// Unwraps the new value of an int property set, and rejects an undefined value with an
    /// ArgumentException.
    /// </summary>
    static Int32 Int32FromIntEventArgs(SetPropertyEventArgs e)
    {
      SetIntPropertyEventArgs args = e as SetIntPropertyEventArgs;
      if (!args.NewValue.HasValue)
      {
        throw new ArgumentException(Resources.ae_internalError_expressionHasUndefinedValue);
      }
      return args.NewValue.Value;
    } // Int32FromIntEventArgs

    static Double DoubleFromDoubleEventArgs(SetPropertyEventArgs e)
    {
      SetDoublePropertyEventArgs args = e as SetDoublePropertyEventArgs;
      if (!args.NewValue.HasValue)
      {
        throw new ArgumentException(Resources.ae_internalError_expressionHasUndefinedValue);
      }
      return args.NewValue.Value;
    } // DoubleFromDoubleEventArgs

    void On_State(SetPropertyEventArgs e)
    {
      Task_RelSwitch(Int32FromIntEventArgs(e));
    } // On_State

    void On_Duration(SetPropertyEventArgs e)
    {
      Double duration = DoubleFromDoubleEventArgs(e);
      // Example: if State is 1 the timer will later set 0; for any other State value it will set
      // 1.
      int newState = (m_prop_State.Value.Value == 1) ? 0 : 1;
      SwitchAfter(duration, newState);
    } // On_Duration

    void On_On(CommandEventArgs e)
    {
      // The Duration parameter is optional. When it is absent pv is null and the relay only
      // switches On. When it is given, the timer is armed to switch Off later, then the relay
      // switches On now. Example: On with Duration 1.5 switches On now and Off after 1500 ms.
      IDoubleParameterValue pv = e.ParameterValue(m_cmd_On.FindParameter("Duration")) as IDoubleParameterValue;
      if (null != pv)
      {
        if (!pv.Value.HasValue)
        {
          throw new ArgumentException(Resources.ae_internalError_expressionHasUndefinedValue);
        }
        SwitchAfter(pv.Value.Value, 0);
      }
      Task_RelSwitch(1);
    } // On_On

    void On_Off(CommandEventArgs e)
    {
      // Mirrors On_On: an optional Duration arms a later switch back On (1) before the relay is
      // switched Off now.
      IDoubleParameterValue pv = e.ParameterValue(m_cmd_Off.FindParameter("Duration")) as IDoubleParameterValue;
      if (null != pv)
      {
        if (!pv.Value.HasValue)
        {
          throw new ArgumentException(Resources.ae_internalError_expressionHasUndefinedValue);
        }
        SwitchAfter(pv.Value.Value, 1);
      }
      Task_RelSwitch(0);
    } // On_Off

    void SwitchAfter(Double duration, int newState)
    {
      // Shows the pending delay in the Duration property; Task_RelSwitchDuration resets it to null
      // when the timer fires.
      m_prop_Duration.Update(duration);
      System.Threading.TimerCallback callback = new System.Threading.TimerCallback(this.Task_RelSwitchDuration);
      // if the duration timer is running, cancel it, otherwise the timer is activated
      if (m_durationTimer != null)
      {
        m_durationTimer.Dispose();
        m_durationTimer = null;
      }
      // The due time is seconds times 1000, truncated to whole milliseconds, so 1.5 s gives 1500
      // ms. An Infinite period makes the timer fire once. newState is passed, boxed, as the
      // callback state.
      m_durationTimer = new System.Threading.Timer(callback, newState, (int)(duration * 1000), System.Threading.Timeout.Infinite);
    } // SwitchAfter

    void Task_RelSwitchDuration(object stateInfo)
    {
      // stateInfo is the boxed int given to the Timer constructor in SwitchAfter. The callback
      // runs on a thread-pool thread.
      int newState = (int)stateInfo;
      Task_RelSwitch(newState);
      m_prop_Duration.Update(null);
      if (m_durationTimer != null)
      {
        m_durationTimer.Dispose();
        m_durationTimer = null;
      }
    } // Task_RelSwitchDuration

    void Task_RelSwitch(int newState)
    {
      // Maps relay 1 or 2 to its contact command, with newState as the value; any other id throws.
      switch (m_relay_id)
      {
      case 1:
        Driver.Main.TaskSend("SYSTEM:CONTACT,1", newState);
        break;
      case 2:
        Driver.Main.TaskSend("SYSTEM:CONTACT,2", newState);
        break;
      default:
        throw new ArgumentException(Resources.ae_taskRelSwitch_improperRelayId);
      }
    } // Task_RelSwitch

    IDevice Device
    {
      get
      {
        return m_dev;
      }
    } // Device

    Driver Driver
    {
      get
      {
        return m_driver;
      }
    } // Driver

    /// <summary>
    /// Lets the driver show a relay state without sending a command. Before Create, m_prop_State is
    /// null and the value is dropped.
    /// </summary>
    internal int? State
    {
      set
      {
        if (null != m_prop_State)
        {
          m_prop_State.Update(value);
        }
      }
    } // State

    /// <summary>
    /// Only the managed timer is released here. Dispose() calls this with true.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Cancel the duration timer if it is running
        if (null != m_durationTimer)
        {
          m_durationTimer.Dispose();
          m_durationTimer = null;
        } // if m_durationTimer
      } // if disposing
    } // Dispose

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    } // Dispose

    private IDevice m_dev;
    private readonly Driver m_driver;
    private UInt32 m_relay_id;
    private IIntProperty m_prop_State;
    private IDoubleProperty m_prop_Duration;
    private ICommand m_cmd_On;
    private ICommand m_cmd_Off;

    private System.Threading.Timer m_durationTimer;
  }
}
