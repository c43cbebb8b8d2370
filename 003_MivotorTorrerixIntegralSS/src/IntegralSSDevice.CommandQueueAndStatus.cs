/*
 * Turns LED property writes and sample-program steps into device commands, queues them, sends them
 * one at a time, and polls the device for status. Callers wrap a command ID and payload through
 * the QueueCmd overloads onto a foreground or background queue, under Driver.DataLock.
 * LoadNextSamplePrep moves steps from WaitQueue onto the foreground queue. ProcessCommandQueue
 * dequeues at most one command per queue per call, and ExecuteQueue dispatches on the wrapper
 * type, updating the mirrored device properties before sending. The Update*Status methods read
 * values back through SendGetCmd, and the pump poll completes the volume-finish checks that
 * ExecuteQueue arms.
 */
namespace Mivotor.Torrerix.IntegralSS
{
  #region Namespaces

  using System;
  using System.Collections;
  using System.IO;
  using Mivotor.Torrerix;
  using Mivotor.Torrerix.IntegralSS.Properties;
  using Mivotor.Torrerix.Symbols;

  #endregion

  internal partial class IntegralSSDevice
  {
    //
    // Sets device property OPCLEDStatus.
    //
    private void OnSetPropertyOPCLEDStatus(SetPropertyEventArgs args)
    {
      // Any exception, including the ArgumentException raised when the new value is undefined, is
      // caught below and logged, and then no command is queued.
      try
      {
        // Narrowing to UInt16 makes overload resolution pick the QueueCmd(…, ushort id) form. The
        // command is therefore wrapped as QueueCmd_Word, and ExecuteQueue will run
        // UpdateDeviceSymbol for it, which refreshes the matching m_LEDnStatusProperty.
        UInt16 value = (UInt16)Int32FromIntEventArgs(args);

        // The property is compared by reference against the six entries of m_OPCLEDStatusProperty.
        // Index 0 maps to LED 1 and index 5 to LED 6. A property that matches none of them queues
        // nothing.
        if(args.Property == m_OPCLEDStatusProperty[0])
        {
          // Opc LED 1
          QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetLED1Status, value);
        }
        else if(args.Property == m_OPCLEDStatusProperty[1])
        {
          // Opc LED 2
          QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetLED2Status, value);
        }
        else if(args.Property == m_OPCLEDStatusProperty[2])
        {
          // Opc LED 3
          QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetLED3Status, value);
        }
        else if(args.Property == m_OPCLEDStatusProperty[3])
        {
          // Opc LED 4
          QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetLED4Status, value);
        }
        else if(args.Property == m_OPCLEDStatusProperty[4])
        {
          // Opc LED 5
          QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetLED5Status, value);
        }
        else if(args.Property == m_OPCLEDStatusProperty[5])
        {
          // Opc LED 6
          QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetLED6Status, value);
        }
      }
      catch(Exception exp)
      {
        // The error is reported through Device.AuditMessage at Error level, prefixed with the
        // handler name.
        string s = string.Format("OnSetPropertyOPCLedStatus: {0}", exp.Message);
        Device.AuditMessage(AuditLevel.Error, s);
      }
    }

    #region Property remapping utility functions

    /// <summary>
    /// Returns the double carried by a double-property event. It throws ArgumentException with the
    /// resource message when the value is undefined, so callers must catch it.
    /// </summary>
    private static double GetValueDouble(SetPropertyEventArgs e)
    {
      SetDoublePropertyEventArgs ie = e as SetDoublePropertyEventArgs;
      // After this check, GetValueOrDefault can only return the real value, never the default.
      if (!ie.NewValue.HasValue)
          throw new ArgumentException(Resources.MSG_InternalErrorExpressionUndefined);
      return ie.NewValue.GetValueOrDefault();
     
    }

    /// <summary>
    /// Narrows the double to float, so precision is rounded. For example, 0.1 becomes the nearest
    /// float, about 0.100000001.
    /// </summary>
    private static float FloatFromDoubleEventArgs(SetPropertyEventArgs e)
    {
      return (float)(GetValueDouble(e));
    }

    /// <summary>
    /// Integer counterpart of GetValueDouble: it applies the same undefined-value check and throws
    /// the same exception.
    /// </summary>
    private int Int32FromIntEventArgs(SetPropertyEventArgs e)
    {
      SetIntPropertyEventArgs ie = e as SetIntPropertyEventArgs;
      if (!ie.NewValue.HasValue)
          throw new ArgumentException(Resources.MSG_InternalErrorExpressionUndefined);
      return ie.NewValue.GetValueOrDefault();
    }

    #endregion

    #region Audit messages
    /// <summary>
    /// Forwards the message to m_CmDevice. When m_CmDevice is null, the message is dropped without
    /// error.
    /// </summary>
    public void AuditMessage(AuditLevel Level, string Message)
    {
      if(m_CmDevice != null)
      {
        m_CmDevice.AuditMessage(Level, Message);
      }
    }
    #endregion

    #region Command Queue operation

    /// <summary>
    /// Takes the same Driver.DataLock used by every enqueue and by ProcessCommandQueue, so a clear
    /// cannot interleave with a dequeue in progress.
    /// </summary>
    internal void ClearForeGroundQueue()
    {
      lock(Driver.DataLock)
      {
        SendQueue.Clear();
      }
    }
    /// <summary>
    /// Empties the background queue under Driver.DataLock, for the same reason as the foreground
    /// clear.
    /// </summary>
    internal void ClearBackGroundQueue()
    {
      lock(Driver.DataLock)
      {
        BackGroundQueue.Clear();
      }
    }
    /// <summary>
    /// Every QueueCmd overload follows the same rule: qtype 0 selects SendQueue (foreground), and
    /// any other value selects BackGroundQueue. The payload's static type picks the wrapper class,
    /// and ExecuteQueue later dispatches on that class. This overload carries a byte array with an
    /// explicit size.
    /// </summary>
    internal void QueueCmd(RetentionTime timeStamp, ushort qtype, ushort cmd, byte[] id, ushort size)
    {
      if(qtype == 0)
      {
        // foreground command queue
        lock(Driver.DataLock)
        {
          SendQueue.Enqueue(new QueueCmd_Byte(timeStamp, cmd, id, size));
        }
      }
      else
      {
        // background command queue
        lock(Driver.DataLock)
        {
          BackGroundQueue.Enqueue(new QueueCmd_Byte(timeStamp, cmd, id, size));
        }
      }
    }
    /// <summary>
    /// Queues a command with a 16-bit payload as QueueCmd_Word. Word commands are the ones that get
    /// rotary-valve logging in ExecuteQueue.
    /// </summary>
    internal void QueueCmd(RetentionTime timeStamp, ushort qtype, ushort cmd, ushort id)
    {
      if(qtype == 0)
      {
        // foreground command queue
        lock(Driver.DataLock)
        {
          SendQueue.Enqueue(new QueueCmd_Word(timeStamp, cmd, id));
        }
      }
      else
      {
        // background command queue
        lock(Driver.DataLock)
        {
          BackGroundQueue.Enqueue(new QueueCmd_Word(timeStamp, cmd, id));
        }
      }
    }
    /// <summary>
    /// Queues a signed 32-bit payload. Some Int32 IDs are handled locally by ExecuteQueue rather
    /// than sent.
    /// </summary>
    internal void QueueCmd(RetentionTime timeStamp, ushort qtype, ushort cmd, Int32 value)
    {
      if(qtype == 0)
      {
        // foreground command queue
        lock(Driver.DataLock)
        {
          SendQueue.Enqueue(new QueueCmd_Int32(timeStamp, cmd, value));
        }
      }
      else
      {
        // background command queue
        lock(Driver.DataLock)
        {
          BackGroundQueue.Enqueue(new QueueCmd_Int32(timeStamp, cmd, value));
        }
      }
    }
    /// <summary>
    /// Queues an unsigned 32-bit payload. ExecuteQueue sends it narrowed to UInt16.
    /// </summary>
    internal void QueueCmd(RetentionTime timeStamp, ushort qtype, ushort cmd, UInt32 value)
    {
      if(qtype == 0)
      {
        // foreground command queue
        lock(Driver.DataLock)
        {
          SendQueue.Enqueue(new QueueCmd_UInt32(timeStamp, cmd, value));
        }
      }
      else
      {
        // background command queue
        lock(Driver.DataLock)
        {
          BackGroundQueue.Enqueue(new QueueCmd_UInt32(timeStamp, cmd, value));
        }
      }
    }
    /// <summary>
    /// Queues a float payload. Some float IDs arm the pump volume checks or set the delay time in
    /// ExecuteQueue.
    /// </summary>
    internal void QueueCmd(RetentionTime timeStamp, ushort qtype, ushort cmd, float value)
    {
      if(qtype == 0)
      {
        // foreground command queue
        lock(Driver.DataLock)
        {
          SendQueue.Enqueue(new QueueCmd_Float(timeStamp, cmd, value));
        }
      }
      else
      {
        // background command queue
        lock(Driver.DataLock)
        {
          BackGroundQueue.Enqueue(new QueueCmd_Float(timeStamp, cmd, value));
        }
      }
    }
    /// <summary>
    /// Queues a command with no payload. ExecuteQueue sends only its ID.
    /// </summary>
    internal void QueueCmd(RetentionTime timeStamp, ushort qtype, ushort cmd)
    {
      if(qtype == 0)
      {
        // foreground command queue
        lock(Driver.DataLock)
        {
          SendQueue.Enqueue(new QueueCmd_None(timeStamp, cmd));
        }
      }
      else
      {
        // background command queue
        lock(Driver.DataLock)
        {
          BackGroundQueue.Enqueue(new QueueCmd_None(timeStamp, cmd));
        }
      }
    }

    /// <summary>
    /// Drains WaitQueue completely into the foreground queue, keeping each step's timestamp, ID and
    /// value. On the way it records the last moved step in the m_LastCmd*InPGM fields. Only word,
    /// Int32 and float entries are re-queued; any other entry is dequeued and dropped.
    /// </summary>
    private void LoadNextSamplePrep()
    {
      AuditMessage(AuditLevel.Normal, "Load next sample prep commands from Wait Queue into Command Queue");
      // The null check lets this method run even before WaitQueue exists; the loop then simply
      // does nothing.
      while(WaitQueue != null && WaitQueue.Count > 0)
      {
        // move it from wait queue to Command Queue
        object command = WaitQueue.Dequeue();

        QueueCmd_Word cmdword = command as QueueCmd_Word;

        if(cmdword != null)
        {
          m_LastCmdTimeInPGM = cmdword.TimeStamp;
          m_LastCmdInPGM = cmdword.ID;
          m_LastCmdParameterInPGM = cmdword.Value;
          // A word step with ID 3843 goes straight to ProcessStreamSelection instead of onto the
          // device queue, so it is handled at load time rather than send time.
          if(3843 == cmdword.ID)
          {
            // set stream position
            string s = string.Format("Set Stream Position: {0}", cmdword.Value);
            AuditMessage(AuditLevel.Normal, s);
            ProcessStreamSelection(cmdword.TimeStamp, cmdword.Value);
          }
          else
          {
            // Qtype 0 puts the step on the foreground queue, which ProcessCommandQueue holds back
            // while DelayWait is set.
            QueueCmd(cmdword.TimeStamp, 0, cmdword.ID, cmdword.Value);
          }
        }

        // Each type test is a separate if, so an entry is checked against all three wrappers.
        QueueCmd_Int32 cmddword = command as QueueCmd_Int32;
        if(cmddword != null)
        {
          m_LastCmdTimeInPGM = cmddword.TimeStamp;
          m_LastCmdInPGM = cmddword.ID;
          m_LastCmdParameterInPGM = cmddword.Value;
          QueueCmd(cmddword.TimeStamp, 0, cmddword.ID, cmddword.Value);
        }
        QueueCmd_Float cmdfloat = command as QueueCmd_Float;
        if(cmdfloat != null)
        {
          m_LastCmdTimeInPGM = cmdfloat.TimeStamp;
          m_LastCmdInPGM = cmdfloat.ID;
          m_LastCmdParameterInPGM = cmdfloat.Value;
          QueueCmd(cmdfloat.TimeStamp, 0, cmdfloat.ID, cmdfloat.Value);
        }
      }
    }

    /// <summary>
    /// Moves prepared steps only when some are waiting.
    /// </summary>
    private void GetReadyForNextSample()
    {
      // see if anything to load
      if(WaitQueue.Count > 0)
        LoadNextSamplePrep();
      
    }

    private void CheckEndOfCommand(RetentionTime timeStamp, ushort cmdID, float value)
    {
    }

    /// <summary>
    /// Loads the next sample's commands only when a run is active and sample overlap is enabled. It
    /// is reached from ExecuteQueue when command 3842 executes.
    /// </summary>
    private void DoSampleOverlap()
    {
      // if running and sample overlap, load the next commands
      if(m_RunningStateInPGM && m_RunSampleOverlap)
        GetNextSamplePgmCommands();
    }

    #endregion
 
    /// <summary>
    /// Mirrors a command's value into the matching device property before the command is sent, so
    /// the driver reflects what was commanded. Codes not listed are ignored. Float-to-integer casts
    /// truncate toward zero, e.g. 2.7 becomes 2.
    /// </summary>
    private void UpdateDeviceSymbol(UInt16 code, float newValue)
    {
      switch(code)
      {
        case (ushort)ControlCmd.cmdSetPump1Mode:
          PumpMode_1 = (UInt16)newValue;
          break;
        case (ushort)ControlCmd.cmdSetPump1FlowRate:
          PumpFlowRate_1 = newValue;
          break;
        case (ushort)ControlCmd.cmdSetPump1TotalVolume:
          PumpTotalVolume_1 = newValue;
          break;
        case (ushort)ControlCmd.cmdSetPump1TotalStrokes:
          PumpTotalStrokes_1 = newValue;
          break;
        case (ushort)ControlCmd.cmdSetLoadingPumpPercentageStroke:
          PumpPercentageStroke_1 = (UInt16)newValue;
          break;
        case (ushort)ControlCmd.cmdSetPump2Mode:
          PumpMode_2 = (UInt16)newValue;
          break;
        case (ushort)ControlCmd.cmdSetPump2FlowRate:
          PumpFlowRate_2 = newValue;
          break;
        case (ushort)ControlCmd.cmdSetPump2TotalVolume:
          PumpTotalVolume_2 = newValue;
          break;
        case (ushort)ControlCmd.cmdSetPump2TotalStrokes:
          PumpTotalStrokes_2 = newValue;
          break;
        case (ushort)ControlCmd.cmdSetDilutionPumpPercentageStroke:
          PumpPercentageStroke_2 = (UInt16)newValue;
          break;
        case (ushort)ControlCmd.cmdSetMixerMotor1Mode:
          MixerMotorMode_1 = (UInt16)newValue;
          break;
        case (ushort)ControlCmd.cmdSetMixerMotor1Speed:
          // Speed 1 is truncated to Int32, while speed 2 below is stored as the float unchanged.
          MixerMotorNominal_1 = (Int32)newValue;
          break;

        case (ushort)ControlCmd.cmdSetMixerMotor2Mode:
          MixerMotorMode_2 = (UInt16)newValue;
          break;
        case (ushort)ControlCmd.cmdSetMixerMotor2Speed:
          MixerMotorNominal_2 = newValue;
          break;

        case (ushort)ControlCmd.cmdSetVesselHeaterMode:
          VesselHeaterMode = (UInt16)newValue;
          break;
        case (ushort)ControlCmd.cmdSetVesselHeaterTemp:
          VesselHeaterSetPoint = newValue;
          break;

        case (ushort)ControlCmd.cmdSetVialCoolerMode:
          VialCoolerMode = (UInt16)newValue;
          break;
        case (ushort)ControlCmd.cmdSetVialCoolerTemp:
          VialCoolerSetPoint = newValue;
          break;

        case (ushort)ControlCmd.cmdSetRotaryValve1CmdPosition:
          // For valve styles 2 and 4 the stored position is one higher than the commanded value.
          // For example, commanded 0 is stored as 1; other styles store it as is.
          if(2 == m_RotaryValve1Style || 4 == m_RotaryValve1Style)
            RotaryValvePosition_1 = (Int32)newValue + 1;
          else
            RotaryValvePosition_1 = (Int32)newValue;
          break;
        case (ushort)ControlCmd.cmdSetRotaryValve2CmdPosition:
          if(2 == m_RotaryValve2Style || 4 == m_RotaryValve2Style)
            RotaryValvePosition_2 = (Int32)newValue + 1;
          else
            RotaryValvePosition_2 = (Int32)newValue;
          break;
        case (ushort)ControlCmd.cmdSetRotaryValve3CmdPosition:
          if(2 == m_RotaryValve3Style || 4 == m_RotaryValve3Style)
            RotaryValvePosition_3 = (Int32)newValue + 1;
          else
            RotaryValvePosition_3 = (Int32)newValue;
          break;
        case (ushort)ControlCmd.cmdSetLoadingPumpDeliverVolume:
          PumpDeliverVolume_1 = newValue;
          break;

        case (ushort)ControlCmd.cmdSetDilutionPumpDeliverVolume:
          PumpDeliverVolume_2 = newValue;
          break;

        case (ushort)ControlCmd.cmdSetRotaryValve1Mode:
          // A commanded mode of 3 is stored as 2, and any other mode is stored unchanged. Valves 2
          // and 3 below follow the same rule.
          if(newValue == 3)
            RotaryValveMode_1 = (UInt16)(newValue - 1.0);
          else
            RotaryValveMode_1 = (UInt16)newValue;
          break;

        case (ushort)ControlCmd.cmdSetRotaryValve2Mode:
          if(newValue == 3)
            RotaryValveMode_2 = (UInt16)(newValue - 1.0);
          else
            RotaryValveMode_2 = (UInt16)newValue;
          break;

        case (ushort)ControlCmd.cmdSetRotaryValve3Mode:
          if(newValue == 3)
            RotaryValveMode_3 = (UInt16)(newValue - 1.0);
          else
            RotaryValveMode_3 = (UInt16)newValue;
          break;

        case (ushort)ControlCmd.cmdSetSolenoid1CommandedPos:
          // Solenoid and relay accessors take zero-based indexes, so command 1 maps to index 0.
          Solenoid(0).Position = (Int32)newValue;
          break;
        case (ushort)ControlCmd.cmdSetSolenoid2CommandedPos:
          Solenoid(1).Position = (Int32)newValue;
          break;
        case (ushort)ControlCmd.cmdSetSolenoid3CommandedPos:
          Solenoid(2).Position = (Int32)newValue;
          break;
        case (ushort)ControlCmd.cmdSetSolenoid4CommandedPos:
          Solenoid(3).Position = (Int32)newValue;
          break;
        case (ushort)ControlCmd.cmdSetSolenoid5CommandedPos:
          Solenoid(4).Position = (Int32)newValue;
          break;
        case (ushort)ControlCmd.cmdSetSolenoid6CommandedPos:
          Solenoid(5).Position = (Int32)newValue;
          break;
        case (ushort)ControlCmd.cmdSetSolenoid7CommandedPos:
          Solenoid(6).Position = (Int32)newValue;
          break;
        case (ushort)ControlCmd.cmdSetSolenoid8CommandedPos:
          Solenoid(7).Position = (Int32)newValue;
          break;
        case (ushort)ControlCmd.cmdSetSolenoid9CommandedPos:
          Solenoid(8).Position = (Int32)newValue;
          break;
        case (ushort)ControlCmd.cmdSetSolenoid10CommandedPos:
          Solenoid(9).Position = (Int32)newValue;
          break;
        case (ushort)ControlCmd.cmdSetRelayOutput1:
          Relay(0).State = (Int32)newValue;
          break;
        case (ushort)ControlCmd.cmdSetRelayOutput2:
          Relay(1).State = (Int32)newValue;
          break;
        case (ushort)ControlCmd.cmdSetRelayOutput3:
          Relay(2).State = (Int32)newValue;
          break;
        case (ushort)ControlCmd.cmdSetRelayOutput4:
          Relay(3).State = (Int32)newValue;
          break;
        case (ushort)ControlCmd.cmdSetRelayOutput5:
          Relay(4).State = (Int32)newValue;
          break;
        case (ushort)ControlCmd.cmdSetRelayOutput6:
          Relay(5).State = (Int32)newValue;
          break;
        case (ushort)ControlCmd.cmdSetRelayOutput7:
          Relay(6).State = (Int32)newValue;
          break;
        case (ushort)ControlCmd.cmdSetRelayOutput8:
          Relay(7).State = (Int32)newValue;
          break;
        case (ushort)ControlCmd.cmdSetRelayOutput9:
          Relay(8).State = (Int32)newValue;
          break;
        case (ushort)ControlCmd.cmdSetLED1Status:
          // LED statuses are pushed through Update on the status properties rather than assigned.
          m_LED1StatusProperty.Update((Int32)newValue);
          break;
        case (ushort)ControlCmd.cmdSetLED2Status:
          m_LED2StatusProperty.Update((Int32)newValue);
          break;
        case (ushort)ControlCmd.cmdSetLED3Status:
          m_LED3StatusProperty.Update((Int32)newValue);
          break;
        case (ushort)ControlCmd.cmdSetLED4Status:
          m_LED4StatusProperty.Update((Int32)newValue);
          break;
        case (ushort)ControlCmd.cmdSetLED5Status:
          m_LED5StatusProperty.Update((Int32)newValue);
          break;
        case (ushort)ControlCmd.cmdSetLED6Status:
          m_LED6StatusProperty.Update((Int32)newValue);
          break;
      }
    }

    /// <summary>
    /// Executes one dequeued command by testing it against each wrapper type in turn. An object of
    /// none of these types does nothing. Runs inside ProcessCommandQueue's lock; C# locks are
    /// reentrant, so the nested QueueCmd calls reached through DoSampleOverlap do not block.
    /// </summary>
    private void ExecuteQueue(object command)
    {
      #region Command Queue operation
      QueueCmd_None cnone = command as QueueCmd_None;
      if(cnone != null)
      {
        // A payload-less command is sent by ID only, with no symbol update.
        this.Driver.Comm.Send(cnone.ID);
      }

      QueueCmd_Byte cbyte = command as QueueCmd_Byte;
      if(cbyte != null)
      {
        this.Driver.Comm.Send(cbyte.ID, cbyte.Value);
      }

      QueueCmd_Word cword = command as QueueCmd_Word;
      if(cword != null)
      {
        // IDs 363, 366 and 369 log a rotary-valve position for valves 1, 2 and 3, using Value + 1.
        // For example, a Value of 0 logs position 1.
        if(363 == cword.ID)
        {
          string s = string.Format(Resources.MSG_Set_Rotary_Valve_Pos, 1, cword.Value + 1);
          AuditMessage(AuditLevel.Normal, s);
        }
        else if(366 == cword.ID)
        {
          string s = string.Format(Resources.MSG_Set_Rotary_Valve_Pos, 2, cword.Value + 1);
          AuditMessage(AuditLevel.Normal, s);
        }
        else if(369 == cword.ID)
        {
          string s = string.Format(Resources.MSG_Set_Rotary_Valve_Pos, 3, cword.Value + 1);
          AuditMessage(AuditLevel.Normal, s);
        }
        // The mirrored property is set before sending, so it holds the new value even while the
        // send is still under way.
        UpdateDeviceSymbol(cword.ID, cword.Value);
        this.Driver.Comm.Send(cword.ID, cword.Value);
        CheckEndOfCommand(cword.TimeStamp, cword.ID, cword.Value);
      }

      QueueCmd_Int32 cdword = command as QueueCmd_Int32;
      if(cdword != null)
      {
        // Per its comment this is an abort: it only clears SamplePrepCompleted and sends nothing
        // to the device.
        if(3840 == cdword.ID)
        {
          // abort
          SamplePrepCompleted = 0;
        }
        else if(3842 == cdword.ID)
        {
          // ID 3842 sends nothing either. It sets stream ready and sample-prep complete, releases
          // the stream, and may load the next sample's commands.
          StreamReady = 1;
          AuditMessage(AuditLevel.Normal, "Set SSStreamReady = True");

          SamplePrepCompleted = 1;
          AuditMessage(AuditLevel.Normal, "Set SSSampleprepComplete = True");

          StreamInUse = 0;
          AuditMessage(AuditLevel.Normal, "Set SSStreamInUse = false");
          // check sample overlap
          DoSampleOverlap();
          CheckEndOfCommand(cdword.TimeStamp, cdword.ID, cdword.Value);
        }
        else
        {
          UpdateDeviceSymbol(cdword.ID, cdword.Value);
          // The Int32 value is sent narrowed to UInt16, though the mirrored property received the
          // full value.
          this.Driver.Comm.Send(cdword.ID, (UInt16)cdword.Value);
          CheckEndOfCommand(cdword.TimeStamp, cdword.ID, cdword.Value);
        }
      }

      QueueCmd_UInt32 cqword = command as QueueCmd_UInt32;
      if(cqword != null)
      {
        // The symbol gets the value as float, but the device receives only 16 bits of it.
        UpdateDeviceSymbol(cqword.ID, (float)cqword.Value);
        this.Driver.Comm.Send(cqword.ID, (UInt16)cqword.Value);
        CheckEndOfCommand(cqword.TimeStamp, cqword.ID, (float)cqword.Value);
      }

      QueueCmd_Float cfword = command as QueueCmd_Float;
      if(cfword != null)
      {
        // Per its comment this sets the post-run delay via SetDelayTime; nothing is sent to the
        // device.
        if(3841 == cfword.ID)
        {
          // post run delay
          SetDelayTime(cfword.Value);
        }
        else if (450 == cfword.ID)
        {
          // Arms the loading-pump volume check. UpdatePumpStatus decrements the count on each
          // successful remaining-volume read, so reads 1 to 3 only count down (4→3→2→1) and read 4
          // (1→0) evaluates the volume. LoadingPumpWaitReady stays 0 until a read shows no volume
          // remaining.
          m_LoadPumpDelayCount = 4;
          m_CheckLoadPumpVolumeFinish = true;

          LoadingPumpWaitReady = 0;

          UpdateDeviceSymbol(cfword.ID, cfword.Value);
          this.Driver.Comm.Send(cfword.ID, cfword.Value);
        }
        else if (451 == cfword.ID)
        {
          // Same arming as for ID 450, applied to the dilution pump's counter, flag and ready
          // state.
          m_DilutePumpDelayCount = 4;
          m_CheckDilutePumpVolumeFinish = true;

          DilutionPumpWaitReady = 0;

          UpdateDeviceSymbol(cfword.ID, cfword.Value);
          this.Driver.Comm.Send(cfword.ID, cfword.Value);
        }
        else
        {
          UpdateDeviceSymbol(cfword.ID, cfword.Value);
          this.Driver.Comm.Send(cfword.ID, cfword.Value);
        }
        // Runs for every float command, including ID 3841, which sent nothing.
        CheckEndOfCommand(cfword.TimeStamp, cfword.ID, cfword.Value);
      }
      #endregion
    }

    /// <summary>
    /// Sends at most one command from each queue per call, background first. The background queue
    /// runs only while StreamLock is 0, and the foreground queue only while DelayWait is false. The
    /// lock is held through ExecuteQueue, so enqueues from other threads wait until the send
    /// finishes.
    /// </summary>
    internal void ProcessCommandQueue()
    {
      lock(Driver.DataLock)
      {
        if (BackGroundQueue != null && BackGroundQueue.Count > 0 && StreamLock == 0)
        {
          object item = BackGroundQueue.Dequeue();
          ExecuteQueue(item);
        }
        if (SendQueue != null && SendQueue.Count > 0 && !DelayWait)
        {
          object item = SendQueue.Dequeue();
          ExecuteQueue(item);
        }
      }
    }

    /// <summary>
    /// Polls each enabled pump through SendGetCmd into a shared 32-byte buffer. Two-byte replies
    /// are decoded as UInt16 and four-byte replies as float from offset 0, in machine byte order. A
    /// failed read leaves the property unchanged. Properties are assigned only when the value
    /// differs, so setters are not called with the same value again.
    /// </summary>
    internal void UpdatePumpStatus()
    {
      byte[] buf = new byte[32];

      if (LoadPumpEnabled)
      {
        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetPump1Mode, buf, 2))
        {
          UInt32 mode = BitConverter.ToUInt16(buf, 0);
          if (mode != PumpMode_1)
            PumpMode_1 = (Int32)mode;
        }

        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetPump1TotalVolume, buf, 4))
        {
          float val = BitConverter.ToSingle(buf, 0);
          if (val != PumpTotalVolume_1)
            PumpTotalVolume_1 = val;
        }

        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetPump1TotalStrokes, buf, 4))
        {
          float val = BitConverter.ToSingle(buf, 0);
          if (val != PumpTotalStrokes_1)
            PumpTotalStrokes_1 = val;
        }

        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetLoadingPumpRemainVolume, buf, 4))
        {
          float val = BitConverter.ToSingle(buf, 0);
          if (val != PumpRemainVolume_1)
            PumpRemainVolume_1 = val;
          // The countdown advances only when the remaining-volume read succeeds, so failed polls
          // delay the check.
          if (m_LoadPumpDelayCount > 0)
            m_LoadPumpDelayCount--;
          if ((m_LoadPumpDelayCount == 0) && m_CheckLoadPumpVolumeFinish)
          {
            // Once the count reaches 0, any positive remaining volume keeps the check armed with
            // ready at 0. A value of 0 or below sets ready to 1 and disarms the check. For
            // example, 0.5 keeps waiting and 0.0 finishes.
            m_CheckLoadPumpVolumeFinish = val > 0;
            int ready = val > 0 ? 0 : 1;
            LoadingPumpWaitReady = ready;
          }
        }
      }

      if (DilutionPumpEnabled)
      {
        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetPump2Mode, buf, 2))
        {
          UInt32 mode = BitConverter.ToUInt16(buf, 0);
          if (mode != PumpMode_2)
            PumpMode_2 = (Int32)mode;
        }

        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetPump2TotalVolume, buf, 4))
        {
          float val = BitConverter.ToSingle(buf, 0);
          if (val != PumpTotalVolume_2)
            PumpTotalVolume_2 = val;
        }

        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetPump2TotalStrokes, buf, 4))
        {
          float val = BitConverter.ToSingle(buf, 0);
          if (val != PumpTotalStrokes_2)
            PumpTotalStrokes_2 = val;
        }

        // Dilution-pump counterpart of the loading-pump countdown and check, driven by the counter
        // that ID 451 arms.
        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetDilutionPumpRemainVolume, buf, 4))
        {
          float val = BitConverter.ToSingle(buf, 0);
          if (val != PumpRemainVolume_2)
            PumpRemainVolume_2 = val;
          if (m_DilutePumpDelayCount > 0)
            m_DilutePumpDelayCount--;
          if ((m_DilutePumpDelayCount == 0) && m_CheckDilutePumpVolumeFinish)
          {
            m_CheckDilutePumpVolumeFinish = val > 0;
            int ready = val > 0 ? 0 : 1;
            DilutionPumpWaitReady = ready;
          }
        }
      }
    }
    /// <summary>
    /// Both leak sensors are polled on every call, with no enable flag, and their 16-bit fault
    /// values are stored as int.
    /// </summary>
    internal void UpdateLeakSensorStatus()
    {
      byte[] buf = new byte[32];

      if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetLeakSensor1Fault, buf, 2))
      {
        int val = BitConverter.ToUInt16(buf, 0);
        if (val != LeakSensor_1)
          LeakSensor_1 = val;
      }

      if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetLeakSensor2Fault, buf, 2))
      {
        int val = BitConverter.ToUInt16(buf, 0);
        if (val != LeakSensor_2)
          LeakSensor_2 = val;
      }
    }


    /// <summary>
    /// Reads value, status and control for the vessel heater and the vial cooler, plus the two RTD
    /// temperatures. Each group is read only when it is enabled, and each value is written only
    /// when it changed.
    /// </summary>
    internal void UpdateTempStatus()
    {
      byte[] buf = new byte[32];

      if (VesselHeaterEnabled)
      {
        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetVesselHeaterValue, buf, 4))
        {
          float val = BitConverter.ToSingle(buf, 0);
          if (val != VesselHeaterValue)
            VesselHeaterValue = val;
        }


        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetVesselHeaterStatus, buf, 2))
        {
          int val = BitConverter.ToUInt16(buf, 0);
          if (val != VesselHeaterStatus)
            VesselHeaterStatus = val;
        }

        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetVesselHeaterControl, buf, 2))
        {
          int val = BitConverter.ToUInt16(buf, 0);
          if (val != VesselHeaterControl)
            VesselHeaterControl = val;
        }
      }

      if (VialCoolerEnabled)
      {
        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetVialCoolerValue, buf, 4))
        {
          float val = BitConverter.ToSingle(buf, 0);
          if (val != VialCoolerValue)
            VialCoolerValue = val;
        }


        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetVialCoolerStatus, buf, 2))
        {
          int val = BitConverter.ToUInt16(buf, 0);
          if (val != VialCoolerStatus)
            VialCoolerStatus = val;
        }

        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetVialCoolerControl, buf, 2))
        {
          int val = BitConverter.ToUInt16(buf, 0);
          if (val != VialCoolerControl)
            VialCoolerControl = val;
        }
      }

      if (RTD1Enabled)
      {
        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetAmbientRTDTemp, buf, 4))
        {
          float val = BitConverter.ToSingle(buf, 0);
          if (val != RTDTemperature_1)
            RTDTemperature_1 = val;
        }
      }
      if (RTD2Enabled)
      {
        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetEnclosureRTDTemp, buf, 4))
        {
          float val = BitConverter.ToSingle(buf, 0);
          if (val != RTDTemperature_2)
            RTDTemperature_2 = val;
        }
      }
    }

    /// <summary>
    /// Reads each enabled flow sensor's rate as a 4-byte float. A failed read keeps the previous
    /// rate.
    /// </summary>
    internal void UpdateFlowSensorStatus()
    {
      byte[] buf = new byte[32];

      // flow sensor 1
      if (FlowSensor1Enabled)
      {
        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetFlowSensor1FlowRate, buf, 4))
        {
          float val = BitConverter.ToSingle(buf, 0);
          if (val != FlowSensorFlowRate_1)
            FlowSensorFlowRate_1 = val;
        }
      }
      if (FlowSensor2Enabled)
      {
        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetFlowSensor2FlowRate, buf, 4))
        {
          float val = BitConverter.ToSingle(buf, 0);
          if (val != FlowSensorFlowRate_2)
            FlowSensorFlowRate_2 = val;
        }
      }
    }

    /// <summary>
    /// Inputs 1 to 4 map to zero-based AnalogInput(0) to AnalogInput(3). Each is read as a 4-byte
    /// float voltage when enabled and stored only if it changed.
    /// </summary>
    internal void UpdateAnalogInputStatus()
    {
      byte[] buf = new byte[32];
      if (AnalogInput1Enabled)
      {
        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetAnalogInput1Volt, buf, 4))
        {
          float val = BitConverter.ToSingle(buf, 0);
          if (val != AnalogInput(0).Value)
            AnalogInput(0).Value = val;
        }
      }

      if (AnalogInput2Enabled)
      {
        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetAnalogInput2Volt, buf, 4))
        {
          float val = BitConverter.ToSingle(buf, 0);
          if (val != AnalogInput(1).Value)
            AnalogInput(1).Value = val;
        }
      }

      if (AnalogInput3Enabled)
      {
        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetAnalogInput3Volt, buf, 4))
        {
          float val = BitConverter.ToSingle(buf, 0);
          if (val != AnalogInput(2).Value)
            AnalogInput(2).Value = val;
        }
      }

      if (AnalogInput4Enabled)
      {
        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetAnalogInput4Volt, buf, 4))
        {
          float val = BitConverter.ToSingle(buf, 0);
          if (val != AnalogInput(3).Value)
            AnalogInput(3).Value = val;
        }
      }
    }
  }
}
