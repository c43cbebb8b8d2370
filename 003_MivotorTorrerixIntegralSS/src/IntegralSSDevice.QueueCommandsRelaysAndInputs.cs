using Mivotor.Torrerix.Symbols;
using System;
using Mivotor.Torrerix.DDK;
using System.Threading;

namespace Mivotor.Torrerix.IntegralSS
{
    internal partial class IntegralSSDevice
    {
        #region enclosure temperature sensor
        internal partial class EnclosureTemperatureCalibration
        {
            #region public properties

            internal IDevice Device
            {
                get { return m_Device; }
            }

            internal Driver Driver
            {
                get { return m_Driver; }
            }

            internal double EnclosureSlopeCurValue
            {
                get { return m_SlopeCurValue.Value.HasValue ? m_SlopeCurValue.Value.GetValueOrDefault() : 0; }
                set { m_SlopeCurValue.Update(value); }
            }

            internal string EnclosureSlopeCurDate
            {
                get { return m_SlopeCurDate.Value; }
                set { m_SlopeCurDate.Update(value); }
            }

            internal double EnclosureSlopePrevValue
            {
                get { return m_SlopePrevValue.Value.HasValue ? m_SlopePrevValue.Value.GetValueOrDefault() : 0; }
                set { m_SlopePrevValue.Update(value); }
            }

            internal string EnclosureSlopePrevDate
            {
                get { return m_SlopePrevDate.Value; }
                set { m_SlopePrevDate.Update(value); }
            }

            internal double EnclosureSlopeFacValue
            {
                get { return m_SlopeFacValue.Value.HasValue ? m_SlopeFacValue.Value.GetValueOrDefault() : 0; }
                set { m_SlopeFacValue.Update(value); }
            }

            internal string EnclosureSlopeFacDate
            {
                get { return m_SlopeFacDate.Value; }
                set { m_SlopeFacDate.Update(value); }
            }

            internal double EnclosureOffsetCurValue
            {
                get { return m_OffsetCurValue.Value.HasValue ? m_OffsetCurValue.Value.GetValueOrDefault() : 0; }
                set { m_OffsetCurValue.Update(value); }
            }

            internal string EnclosureOffsetCurDate
            {
                get { return m_OffsetCurDate.Value; }
                set { m_OffsetCurDate.Update(value); }
            }

            internal double EnclosureOffsetPrevValue
            {
                get { return m_OffsetPrevValue.Value.HasValue ? m_OffsetPrevValue.Value.GetValueOrDefault() : 0; }
                set { m_OffsetPrevValue.Update(value); }
            }

            internal string EnclosureOffsetPrevDate
            {
                get { return m_OffsetPrevDate.Value; }
                set { m_OffsetPrevDate.Update(value); }
            }

            internal double EnclosureOffsetFacValue
            {
                get { return m_OffsetFacValue.Value.HasValue ? m_OffsetFacValue.Value.GetValueOrDefault() : 0; }
                set { m_OffsetFacValue.Update(value); }
            }

            internal string EnclosureOffsetFacDate
            {
                get { return m_OffsetFacDate.Value; }
                set { m_OffsetFacDate.Update(value); }
            }
            #endregion

        }
        #endregion

        #region Command Queue

        /// <summary>
        /// Modbus response queue
        /// 1. For command with a byte array
        /// </summary>

        private class QueueCmd_Byte
        {
            private readonly UInt16 m_cmd;
            private readonly byte[] m_data;
            private readonly RetentionTime m_time;

            public QueueCmd_Byte(RetentionTime timeStamp, UInt16 cmd, byte[] data, UInt16 size)
            {
                m_time = timeStamp;
                m_cmd = cmd;
                m_data = new byte[size];
                for (int j = 0; j < size; j++)
                    m_data[j] = data[j];
            }

            public byte[] Value
            {
                get { return m_data; }
            }

            public UInt16 ID
            {
                get { return m_cmd; }
            }

            public RetentionTime TimeStamp
            {
                get { return m_time; }
            }
        }


        /// <summary>
        /// Modbus response queue
        /// 2. For command with a U/Int16 value
        /// </summary>
        private class QueueCmd_Word
        {
            private readonly UInt16 m_cmd;
            private readonly UInt16 m_value;
            private readonly RetentionTime m_time;

            public QueueCmd_Word(RetentionTime timeStamp, UInt16 cmd, UInt16 value)
            {
                m_time = timeStamp;
                m_cmd = cmd;
                m_value = value;
            }


            public UInt16 ID
            {
                get { return m_cmd; }
            }

            public UInt16 Value
            {
                get { return m_value; }
            }

            public RetentionTime TimeStamp
            {
                get { return m_time; }
            }
        }

        /// <summary>
        /// Modbus response queue
        /// 3. For the command with an Int32 value
        /// </summary>
        private class QueueCmd_Int32
        {
            private readonly UInt16 m_cmd;
            private readonly Int32 m_value;
            private readonly RetentionTime m_time;

            public QueueCmd_Int32(RetentionTime timeStamp, UInt16 cmd, Int32 value)
            {
                m_time = timeStamp;
                m_cmd = cmd;
                m_value = value;
            }


            public UInt16 ID
            {
                get { return m_cmd; }
            }

            public Int32 Value
            {
                get { return m_value; }
            }

            public RetentionTime TimeStamp
            {
                get { return m_time; }
            }
        }

        /// <summary>
        /// Modbus response queue
        /// 4. For the command with an UInt32 value
        /// </summary>
        private class QueueCmd_UInt32
        {
            private readonly UInt16 m_cmd;
            private readonly UInt32 m_value;
            private readonly RetentionTime m_time;

            public QueueCmd_UInt32(RetentionTime timeStamp, UInt16 cmd, UInt32 value)
            {
                m_time = timeStamp;
                m_cmd = cmd;
                m_value = value;
            }


            public UInt16 ID
            {
                get { return m_cmd; }
            }

            public UInt32 Value
            {
                get { return m_value; }
            }

            public RetentionTime TimeStamp
            {
                get { return m_time; }
            }
        }

        /// <summary>
        /// Modbus response queue
        /// 5. For the command with a Single floating number value
        /// </summary>
        private class QueueCmd_Float
        {
            private readonly UInt16 m_cmd;
            private readonly Single m_value;
            private readonly RetentionTime m_time;

            public QueueCmd_Float(RetentionTime timeStamp, UInt16 cmd, Single value)
            {
                m_time = timeStamp;
                m_cmd = cmd;
                m_value = value;
            }


            public UInt16 ID
            {
                get { return m_cmd; }
            }

            public Single Value
            {
                get { return m_value; }
            }

            public RetentionTime TimeStamp
            {
                get { return m_time; }
            }
        }

        /// <summary>
        /// Modbus response queue
        /// Generic Command without any parameter
        /// </summary>
        private class QueueCmd_None
        {
            private readonly UInt16 m_cmd;
            private readonly RetentionTime m_time;

            public QueueCmd_None(RetentionTime time, UInt16 cmd)
            {
                m_time = time;
                m_cmd = cmd;
            }

            public UInt16 ID
            {
                get { return m_cmd; }
            }

            public RetentionTime TimeStamp
            {
                get { return m_time; }
            }
        }

		/// <summary>
		/// To save certain events/error sent by integralSS easier for debugging
		/// </summary>
		internal class ModuleErrorCount
        {
            UInt32    m_RepeatCount;        //  number of times going from GOOD to BAD
            UInt32    m_ClearCount;       //  number of times going from BAD to GOOD
            UInt32    m_ErrorCode;        //  last received error code form integralSS module
            UInt32    m_ServerityCode;    //  last received error severity
            string      m_StrMessage;       //  last received message in string

            public UInt32 RepeatCount
            {
                get { return m_RepeatCount; }
                set { m_RepeatCount = value; }
            }
            public UInt32 ClearCount
            {
                get { return m_ClearCount; }
                set { m_ClearCount = value; }
            }
            public UInt32 ErrorCode
            {
                get { return m_ErrorCode; }
                set { m_ErrorCode = value; }
            }
            public UInt32 ServerityCode
            {
                get { return m_ServerityCode; }
                set { m_ServerityCode = value; }
            }
            public string StrMessage
            {
                get { return m_StrMessage; }
                set { m_StrMessage = value; }
            }

            public ModuleErrorCount(UInt32 errorCode, string errMsg, uint repeatCount, uint serverity)
            {
                m_ErrorCode      = errorCode;
                m_StrMessage     = errMsg;
                m_RepeatCount    = repeatCount;
                m_ServerityCode  = serverity;
            }
        }
		#endregion

		#region IntegralSSRelay Device

		/// <summary>
		/// Relay contol for IntegralSS, there are 9 relays (1-9) supported
		/// </summary>
		internal class IntegralSPRelay
        {
            #region private members
            private IDDK m_DDK;
            private IDevice m_Device;
            private readonly Driver m_Driver;
            private uint m_RelayID;

            private IIntProperty m_PropState;
            private ICommand m_CmdOn, m_CmdOff;
            private System.Threading.Timer m_DurationTimer;
            private RetentionTime m_timeStamp;
            #endregion

            #region public memebers
            public IntegralSPRelay(Driver driver)
            {
                m_Driver = driver;
            }

            public void Create (IDDK ddk, string deviceName, uint index, IDevice owner)
            {
                m_DDK = ddk;
                String pgmName = String.Format(Properties.Resources.HID_RelayDevice, index);
                m_Device = ddk.CreateDevice(deviceName, pgmName);
                m_Device.SetOwner(owner);
                m_RelayID = index;

                ITypeInt dataT;
                // Create the related programmable property State
                dataT = ddk.CreateInt(0, 1);     // relay state
                dataT.AddNamedValue("Open", 0);
                dataT.AddNamedValue("Closed", 1);
                m_PropState = Device.CreateProperty("State", Properties.Resources.HID_DeviceState, dataT);
                m_PropState.OnSetProperty += new SetPropertyEventHandler(OnState);
                m_PropState.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetProperty);
                m_PropState.Update(0);
                // Create the related programmable commands
                ITypeDouble durationT = ddk.CreateDouble(0.01, 59999.99, 2);  //  Duration
                durationT.Unit = "s";
                m_CmdOn = Device.CreateCommand("Open", Properties.Resources.HID_RelayActiveState);
                m_CmdOn.OnCommand += new CommandEventHandler(SwitchOnCommand);
                m_CmdOn.OnPreflightCommand += new CommandEventHandler(OnPreflightExecCommand);
                m_CmdOn.AddParameter("Duration", Properties.Resources.HID_DelayDuration, durationT);

                m_CmdOff = Device.CreateCommand("Closed", Properties.Resources.HID_RelayInactiveState);
                m_CmdOff.OnCommand += new CommandEventHandler(SwitchOffCommand);
                m_CmdOff.OnPreflightCommand += new CommandEventHandler(OnPreflightExecCommand);
                m_CmdOff.AddParameter("Duration", Properties.Resources.HID_DelayDuration, durationT);
            }
            #endregion

            #region utility functions
            private int IntFromEventArgs(SetPropertyEventArgs e)
            {
                SetIntPropertyEventArgs ei = e as SetIntPropertyEventArgs;
                if (!ei.NewValue.HasValue)
                {
                    throw new ArgumentException("Internal error: The expression has an undefined value.");
                }
                return ei.NewValue.Value;
            }

            private Double DoubleFromEventArgs(SetPropertyEventArgs e)
            {
                SetDoublePropertyEventArgs ed = e as SetDoublePropertyEventArgs;
                if (!ed.NewValue.HasValue)
                {
                    throw new ArgumentException("Internal error: The expression has an undefined value.");
                }
                return ed.NewValue.GetValueOrDefault();
            }
            #endregion

            #region Property functions
            private void OnState (SetPropertyEventArgs args)
            {
                if (!Driver.Main.SkipOSPCommand())
				{
					TaskRelSwitch( IntFromEventArgs(args), args.RetentionTime );
				}
            }

            private void SaveRelayLastPgmCommand()
            {
                switch (m_RelayID)
                {
                    case 1:
                        IntegralSSDevice.m_LastCmdInPGM = (ushort)CmdCode.cmd_relay_1;
						break;
                    case 2:
                        IntegralSSDevice.m_LastCmdInPGM = (ushort)CmdCode.cmd_relay_2;
                        break;
                    case 3:
                        IntegralSSDevice.m_LastCmdInPGM = (ushort)CmdCode.cmd_relay_3;
                        break;
                    case 4:
                        IntegralSSDevice.m_LastCmdInPGM = (ushort)CmdCode.cmd_relay_4;
                        break;
                    case 5:
                        IntegralSSDevice.m_LastCmdInPGM = (ushort)CmdCode.cmd_relay_5;
                        break;
                    case 6:
                        IntegralSSDevice.m_LastCmdInPGM = (ushort)CmdCode.cmd_relay_6;
                        break;
                    case 7:
                        IntegralSSDevice.m_LastCmdInPGM = (ushort)CmdCode.cmd_relay_7;
                        break;
                    case 8:
                        IntegralSSDevice.m_LastCmdInPGM = (ushort)CmdCode.cmd_relay_8;
                        break;
                    case 9:
                        IntegralSSDevice.m_LastCmdInPGM = (ushort)CmdCode.cmd_relay_9;
                        break;
                    default:
                        Device.AuditMessage(AuditLevel.Error, "Task_RelSwitch: Improper m_relay_id");
                        break;
                }
            }

            // Preflight property function
            private void OnPreflightSetProperty(SetPropertyEventArgs e)
            {
                var ei = e as SetIntPropertyEventArgs;

                m_Driver.Main.m_PfSamplePrepInPGM = true;
                if (!m_Driver.Main.m_PfHasBeginSPInPGM)
                {
                    m_Driver.Main.m_PfSamplePrepBeforeBeginSPInPGM = true;
                }

                try
                {
                    int value = ei.NewValue.Value;
                    if (value < 0 || value > 1)
                    {
                        String strMessage = String.Format(Properties.Resources.MSG_InvalidRelayID, m_RelayID);
                        Device.AuditMessage(AuditLevel.Error, strMessage);
                    }

                    if (!m_Driver.Main.SkipOSPCommand())
                    {
						IntegralSSDevice.m_LastCmdTimeInPGM = e.RetentionTime;
						IntegralSSDevice.m_RunningStateInPGM = e.RunContext.IsSample;
                        IntegralSSDevice.m_LastCmdParameterInPGM = value;
                        SaveRelayLastPgmCommand();
                    }
                }
                catch (Exception ex)
                {
                    var errInfo = string.Format("IntegralSS: OnPreflightSetRelayProperty: {0}", ex.Message);
                    Device.AuditMessage(AuditLevel.Error, errInfo);
                }
            }

			private void OnPreflightExecCommand(CommandEventArgs args)
			{
				try
				{
                    IntegralSSDevice.m_LastCmdTimeInPGM = args.RetentionTime;
					IntegralSSDevice.m_RunningStateInPGM = args.RunContext.IsSample;
					int state = 0;
					// "Open" (switch-on command) corresponds 1 and "Closed" corresponds 0
					// Check locale strings for "Open" and "Closed" in IntegralSS Relay.xsl, if they are changed, we should use different method to check.
					if ("Open" == args.Command.Name)
					{
						state = 1;
					}

					IntegralSSDevice.m_LastCmdParameterInPGM = state;
                    SaveRelayLastPgmCommand();
				}
				catch (Exception ex)
				{
					var errInfo = string.Format("IntegralSS: OnPreflightSetRelayCommand: {0}", ex.Message);
					Device.AuditMessage(AuditLevel.Error, errInfo);
				}
			}
			#endregion

			#region Custom commands
			private void SwitchOnCommand (CommandEventArgs args)
            {
                try
                {
                    m_timeStamp = args.RetentionTime;
                    // first determine if the parameter value has been specified in the command
                    IDoubleParameterValue duration = args.ParameterValue(m_CmdOn.FindParameter("Duration")) as IDoubleParameterValue;
                    if (duration != null)
                    {
                        if (!duration.Value.HasValue)
                        {
                            throw new ArgumentException("Internal error: The expression has an undefined value.");
                        }
                        SwitchAfter(duration.Value.GetValueOrDefault(), 0);
                    }
                    TaskRelSwitch(1, args.RetentionTime);
                }
                catch (Exception ex)
                {
                    var errInfo = string.Format("IntegralSS: OnPreflightSetRelayCommand: {0}", ex.Message);
                    Device.AuditMessage(AuditLevel.Error, errInfo);
                }
            }
            
            private void SwitchOffCommand (CommandEventArgs args)
            {
                try
                {
                    m_timeStamp = args.RetentionTime;
                    // first determine if the parameter value has been specified in the command
                    IDoubleParameterValue duration = args.ParameterValue(m_CmdOff.FindParameter("Duration")) as IDoubleParameterValue;
                    if (duration != null)
                    {
                        if (!duration.Value.HasValue)
                        {
                            throw new ArgumentException("Internal error: The expression has an undefined value.");
                        }
                        SwitchAfter(duration.Value.GetValueOrDefault(), 1);
                    }
                    TaskRelSwitch(0, args.RetentionTime);
                }
                catch (Exception ex)
                {
                    var errInfo = string.Format("IntegralSS: OnPreflightSetRelayCommand: {0}", ex.Message);
                    Device.AuditMessage(AuditLevel.Error, errInfo);
                }
            }

            private void SwitchAfter(double duration, int newState)
            {
                TimerCallback timerDelegate = new TimerCallback(TaskRelSwitchDurationCallBack);
                if (m_DurationTimer != null)
                {
                    m_DurationTimer.Dispose();
                    m_DurationTimer = null;
                }

                m_DurationTimer = new System.Threading.Timer(timerDelegate, newState, (int)(duration * 1000), System.Threading.Timeout.Infinite);
            }

            private void TaskRelSwitchDurationCallBack(System.Object stateInfo)
            {
                int newState = (int)stateInfo;
                TaskRelSwitch(newState, m_timeStamp);

                if (m_DurationTimer != null)
                {
                    m_DurationTimer.Dispose();
                    m_DurationTimer = null;
                }
            }
			#endregion

			#region Control 

			private void TaskRelSwitch(int newValue, RetentionTime timeStamp)
            {
                UInt16 data = (UInt16)newValue;
                switch (m_RelayID)
                {
                    case 1:
                        if (!m_Driver.Main.SkipOSPCommand())
                        {
                            // send the command 
                            m_Driver.Main.QueueCmd(timeStamp, (UInt16)RequestCode.CmdResp, (UInt16)CmdCode.cmd_relay_1, data);
                        }
                        else
                           m_Driver.Main.CheckEndOfCommand(timeStamp, (UInt16)CmdCode.cmd_relay_1, data);
                        break;
                    case 2:
                        if (!m_Driver.Main.SkipOSPCommand())
                        {
                             // send the command 
                             m_Driver.Main.QueueCmd(timeStamp, (UInt16)RequestCode.CmdResp, (UInt16)CmdCode.cmd_relay_2, data);
                        }
                        else
                           m_Driver.Main.CheckEndOfCommand(timeStamp, (UInt16)CmdCode.cmd_relay_2, data);
                        break;
                    case 3:
                        if (!m_Driver.Main.SkipOSPCommand())
                        {
                             // send the command 
                             m_Driver.Main.QueueCmd(timeStamp, (UInt16)RequestCode.CmdResp, (UInt16)CmdCode.cmd_relay_3, data);
                        }
                        else
                           m_Driver.Main.CheckEndOfCommand(timeStamp, (UInt16)CmdCode.cmd_relay_3, data);
                        break;
                    case 4:
                        if (!m_Driver.Main.SkipOSPCommand())
                        {
                             // send the command 
                             m_Driver.Main.QueueCmd(timeStamp, (UInt16)RequestCode.CmdResp, (UInt16)CmdCode.cmd_relay_4, data);
                        }
                        else
                            m_Driver.Main.CheckEndOfCommand(timeStamp, (UInt16)CmdCode.cmd_relay_4, data);
                        break;
                    case 5:
                        if (!m_Driver.Main.SkipOSPCommand())
                        {
                             // send the command 
                             m_Driver.Main.QueueCmd(timeStamp, (UInt16)RequestCode.CmdResp, (UInt16)CmdCode.cmd_relay_5, data);
                        }
                        else
                          m_Driver.Main.CheckEndOfCommand(timeStamp, (UInt16)CmdCode.cmd_relay_5, data);
                        break;
                    case 6:
                         if (!m_Driver.Main.SkipOSPCommand())
                        {
                             // send the command 
                             m_Driver.Main.QueueCmd(timeStamp, (UInt16)RequestCode.CmdResp, (UInt16)CmdCode.cmd_relay_6, data);
                        }
                        else
                            m_Driver.Main.CheckEndOfCommand(timeStamp, (UInt16)CmdCode.cmd_relay_6, data);
                        break;
                    case 7:
                        if (!m_Driver.Main.SkipOSPCommand())
                        {
                             // send the command 
                             m_Driver.Main.QueueCmd(timeStamp, (UInt16)RequestCode.CmdResp, (UInt16)CmdCode.cmd_relay_7, data);
                        }
                        else
                            m_Driver.Main.CheckEndOfCommand(timeStamp, (UInt16)CmdCode.cmd_relay_7, data);
                        break;
                    case 8:
                        if (!m_Driver.Main.SkipOSPCommand())
                        {
                             // send the command 
                             m_Driver.Main.QueueCmd(timeStamp, (UInt16)RequestCode.CmdResp, (UInt16)CmdCode.cmd_relay_8, data);
                        }
                        else
                           m_Driver.Main.CheckEndOfCommand(timeStamp, (UInt16)CmdCode.cmd_relay_8, data);
                        break;
                    case 9:
                         if (!m_Driver.Main.SkipOSPCommand())
                        {
                             // send the command 
                             m_Driver.Main.QueueCmd(timeStamp, (UInt16)RequestCode.CmdResp, (UInt16)CmdCode.cmd_relay_9, data);
                        }
                        else
                            m_Driver.Main.CheckEndOfCommand(timeStamp, (UInt16)CmdCode.cmd_relay_9, data);
                        break;
                    default:
						{
                            var strMessage = string.Format("Improper Relay id: {0}", m_RelayID);
							Device.AuditMessage(AuditLevel.Info, strMessage);
						}
                        break;
                }
            }
            #endregion

            #region public properties

            internal IDevice Device
            {
                get { return m_Device; }
            }

            internal Driver Driver
            {
                get { return m_Driver; }
            }

            internal int State
            {
                get
                {
                    return (m_PropState != null) ? m_PropState.Value.Value : 0;
                }
                set
                {
                    if (m_PropState != null)
                        m_PropState.Update(value);
                }

            }

            public IIntProperty RelayStateproperty
            {
                get { return m_PropState;  }
            }
            #endregion
        }
        #endregion

		#region IIntegralSS_DI Device

		/// <summary>
		/// DI device programmable device constructor and function supports
		/// </summary>
		internal class IntegralSPInput
        {
            #region private members
            private IDDK m_DDK;
            private IDevice m_Device;
            private readonly Driver m_Driver;

            private IIntProperty m_PropState;
            private IIntProperty m_PropMode;
            #endregion

            #region public members
            public IntegralSPInput(Driver driver)
            {
                m_Driver = driver;
            }

            public void Create (IDDK ddk, string deviceName, IDevice owner, int index)
            {
                m_DDK = ddk;
                String pgmName = String.Format(Properties.Resources.HID_TTLDevice, index + 1);
                m_Device = ddk.CreateDevice(deviceName, pgmName);
                m_Device.SetOwner(owner);

                ITypeInt type = ddk.CreateInt(0, 3);    // mode of input
                type.AddNamedValue("Normal_edge", 0);
                type.AddNamedValue("Inverted_edge", 1);
                type.AddNamedValue("Normal_pulse", 2);
                type.AddNamedValue("Inverted_pulse", 3);
                m_PropMode = Device.CreateProperty("Mode", Properties.Resources.HID_TTLMode, type);
                m_PropMode.Update(0);

                type = ddk.CreateInt(0, 1);    // state of input
                type.AddNamedValue("0", 0);
                type.AddNamedValue("1", 1);
                m_PropState = Device.CreateProperty("State", Properties.Resources.HID_DeviceState, type);

                m_PropState.Update(0);
            }
            #endregion

            #region public properties
            internal IDevice Device
            {
                get { return m_Device; }
            }

            internal Driver Driver
            {
                get { return m_Driver;}
            }

            internal int State
            {
                get
                {
                    return (m_PropState != null) ? m_PropState.Value.Value : 0;
            }
                set
                {
                    if (m_PropState != null)
                        m_PropState.Update(value);
                }
            }

            internal int Mode
            {
                get
                {
                    return (m_PropMode != null) ? m_PropMode.Value.Value : 0;
        }
                set
                {
                    if (m_PropMode != null)
                        m_PropMode.Update(value);
                }
            }
        }
        #endregion
        #endregion

        #region IIntegralSolenoid Device
        /// <summary>
        /// Solenoid device constructor and programmable functions
        /// </summary>
        internal partial class IntegralSPSolenoid
        {
            #region private members
            private IDDK m_DDK;
            private IDevice m_Device;
            private UInt32 m_Solenoid_id;
            private readonly Driver m_Driver;
            private IIntProperty m_prop_State;
            private IIntProperty m_prop_Pos;
            private IIntProperty m_prop_Location;
            #endregion

            #region public members
            private int m_Position;

            public IntegralSPSolenoid(Driver driver)
            {
                m_Driver = driver;
            }

            public void Create (IDDK ddk, string deviceName, IDevice owner, UInt32 id)
            {
                m_DDK = ddk;
                String pgmName = String.Format(Properties.Resources.HID_SolenoidDevice, id);
                m_Device = ddk.CreateDevice(deviceName, pgmName);
                m_Device.SetOwner(owner);
                m_Solenoid_id = id;
                bool bDeviceControl = false;
                if (9 == m_Solenoid_id)
                    bDeviceControl = Driver.Main.m_Solenoid9DeviceControl;
                else if (10 == m_Solenoid_id)
                    bDeviceControl = Driver.Main.m_Solenoid10DeviceControl;
                ITypeInt type = ddk.CreateInt(0, 1);  //  defined by Data.Type
                if (!bDeviceControl)
                {
                   type.AddNamedValue("0", 0);    // physically not valid
                   type.AddNamedValue("1", 1);
                }
                else
                {
                  type.AddNamedValue("Off", 0);    // New requirement, so user can specify the name
                  type.AddNamedValue("On", 1);
                }
                // Programmatic properties
                m_prop_Pos = Device.CreateProperty("SetPosition", Properties.Resources.HID_SolenoidSetPos, type);
                m_prop_Pos.Update(0);
  
                m_prop_Pos.OnSetProperty += new SetPropertyEventHandler(OnSetProperty);
                m_prop_Pos.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetProperty);

                m_prop_State = Device.CreateProperty("ActualPosition", Properties.Resources.HID_SolenoidGetPos, type);
                m_prop_State.Update(0);

				// Create a hidden control property to respond location information request from IntegralFrontEnd
				// so that we can display the device location in device name without opening the device. 
				type = ddk.CreateInt(1, 10);
				m_prop_Location = Device.CreateProperty("Location", string.Empty, type);
#if !DEBUG
				m_prop_Location.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.None;
#endif
				m_prop_Location.Update((int)id);
			}
            #endregion
        }
        #endregion
    }
}
