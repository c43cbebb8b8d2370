/*
 * Answers device get and set commands in memory, with no transport behind the IUsbCommunication
 * members. Transmit maps each command code to a handler that either copies a value from
 * Driver.Main into a response buffer or writes command bytes into Driver.Main. Every handler
 * passes its value through the shared m_DataVar scratch: SetValue fills it from command bytes and
 * GetValue copies it out. Attach must supply the Driver first; Connect then resets the wellness
 * and calibration state and starts a reader and a writer thread, and Disconnect stops and joins
 * them. Calibration volume data goes through an eight-byte buffer guarded by Driver.DataLock.
 */
using System;
using System.Diagnostics;
using System.IO;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.CmUsbTcpCommImp;
using System.Threading;
using ModuleControl;
using System.Runtime.CompilerServices;

namespace Mivotor.Torrerix.IntegralSS
{
  /// <summary>
  /// Uses Driver.Main as the whole device model, so a value written by a set command is what later
  /// get commands and the background writer see.
  /// </summary>
  class IEmulComm : IUsbCommunication
  {

    /// <summary>
    /// Set only by Attach. Connect, the worker threads and every handler dereference it, so Attach
    /// must run before any of them.
    /// </summary>
    Driver m_Driver;
    internal Driver Driver { get { return m_Driver; } }

    #region IUsbCommunication Members

    /// <summary>
    /// Only stores the reference and does not touch the driver. Calling it again replaces the
    /// driver that later commands and threads use.
    /// </summary>
    public void Attach(Driver driver)
    {
      m_Driver = driver;
    }

    /// <summary>
    /// Does nothing, so the Driver reference stays set after a detach. Threads started by Connect
    /// keep running until Disconnect is called.
    /// </summary>
    public void Detach()
    {
    }

    /// <summary>
    /// Accepted and ignored, because no link here needs an address.
    /// </summary>
    public void SetAddress(string address)
    {
    }

    /// <summary>
    /// Accepted and ignored; nothing in this class reads a product name.
    /// </summary>
    public void SetProductName(string name)
    {
    }

    /// <summary>
    /// Does nothing. The reader thread ends only through Disconnect or through its own error
    /// handling.
    /// </summary>
    public void StopReaderTask()
    {
    }
    #endregion

    /// <summary>
    /// Always returns null, because no real USB/TCP communication object exists here. Callers must
    /// handle a null result.
    /// </summary>
    public CmUsbTcpCommImp.MUsbTcpComm GetUsbComm()
    {
      return null;
    }

    /// <summary>
    /// Runs on the writer thread started by Connect. It drives the periodic device processing
    /// instead of sending any bytes.
    /// </summary>
    internal class SendTask
    {
      IEmulComm m_Comm;
      /// <summary>
      /// Cleared by Stop from another thread. The loop sees the change only at the start of its
      /// next pass.
      /// </summary>
      bool m_KeepRunning = true;

      public SendTask(IEmulComm comm)
      {
        m_Comm = comm;
      }

      /// <summary>
      /// Does not wait for the loop to end; Disconnect joins the thread afterwards to wait for
      /// that.
      /// </summary>
      public void Stop()
      {
        m_KeepRunning = false;
      }

      /// <summary>
      /// Each pass calls Driver.Main.ProcessDeviceTask and then sleeps 500 ms, so device state
      /// advances about twice a second. A stop request waits at most for the current call plus the
      /// sleep.
      /// </summary>
      public void ThreadWriteProcedure()
      {
        while (m_KeepRunning)
        {
          try
          {
            // If this throws, the sleep on the next line is skipped and the loop starts its next
            // pass at once.
            m_Comm.Driver.Main.ProcessDeviceTask();
            System.Threading.Thread.Sleep(500);
          }
          catch (Exception ex)
          {
            // Only the message is traced and the loop goes on. A failing ProcessDeviceTask does
            // not stop the thread or disconnect.
            Trace.WriteLine(ex.Message);
          }
        }
      }
    }

    /// <summary>
    /// Runs on the reader thread started by Connect. Its loop only sleeps, so it reads nothing, but
    /// its catch blocks can stop it and disconnect the driver.
    /// </summary>
    internal class ReceiveTask
    {
      IEmulComm m_Comm;
      bool m_KeepRunning = true;

      public ReceiveTask(IEmulComm comm)
      {
        m_Comm = comm;
      }


      public void Stop()
      {
        m_KeepRunning = false;
      }

      /// <summary>
      /// Loops in 500 ms sleeps until Stop clears the flag. Disconnect joins this thread after the
      /// writer, so it may wait up to one sleep period.
      /// </summary>
      public void ThreadReadProcedure()
      {
        while (m_KeepRunning)
        {
          try
          {
            System.Threading.Thread.Sleep(500);
          }
          catch (EndOfStreamException ex)
          {
            m_Comm.Driver.Main.Device.AuditMessage(AuditLevel.Warning, ex.Message);
          }
          catch (Exception ex)
          {
            // An error is audited at Error level, and the task then ends itself so the loop does
            // not repeat the failure.
            m_Comm.Driver.Main.Device.AuditMessage(AuditLevel.Error, ex.Message);
            // Clearing the flag first makes this pass the last one, even though Disconnect may
            // also call Stop later.
            this.Stop();
            // Asks the driver-level DDK object to disconnect, which can lead back into Disconnect
            // on this class from another thread.
            m_Comm.Driver.DDK.Disconnect();
          }
        }
      }
    }

    /// <summary>
    /// Set in Connect and used in Disconnect. Disconnect before any Connect finds these null and
    /// throws.
    /// </summary>
    SendTask m_WriterTask;
    Thread m_WriterThread;

    /// <summary>
    /// Reader counterpart of the writer fields, with the same lifetime: created in Connect and
    /// joined in Disconnect.
    /// </summary>
    ReceiveTask m_ReaderTask;
    Thread m_ReaderThread;

    /// <summary>
    /// Shared scratch for all handlers. A getter writes one typed member (Int32s, Uint32s or
    /// Floats) and GetValue copies Byte1..Byte4 out. A setter fills Byte1..Byte4 through SetValue
    /// and then reads a typed member. Every command overwrites it, so it holds only the last value
    /// handled.
    /// </summary>
    Union4Bytes m_DataVar;

    /// <summary>
    /// Holds the last calibration volume bytes from a Set…CalVolPerStroke command. The loading pump
    /// and the dilution pump share this single buffer, so a set for one can be read back by a get
    /// for the other.
    /// </summary>
    readonly byte[] m_CalibrationBuffer = new byte[8];

    /// <summary>
    /// True only between a calibration set and the next calibration get, or until Connect resets
    /// it.
    /// </summary>
    bool m_IsValidCalibrationData = false;
    /// <summary>
    /// Callers in Connect and Transmit change this under Driver.DataLock, so the flag and the
    /// buffer contents change together.
    /// </summary>
    internal bool IsValidCalibrationData
    {
      get
      {
        return m_IsValidCalibrationData;
      }
      set
      {
        // Clearing the flag also zeroes all eight buffer bytes. Stale calibration bytes therefore
        // never survive a get or a reconnect; setting it true keeps whatever bytes were just
        // copied in.
        if (!value)
        {
          for (int i = 0; i < m_CalibrationBuffer.Length; ++i)
            m_CalibrationBuffer[i] = 0;
        }
        m_IsValidCalibrationData = value;
      }
    }

    /// <summary>
    /// Order matters: the shared state is reset under the lock before either thread starts. The
    /// reader starts before the writer.
    /// </summary>
    public void Connect()
    {

      // A fresh scratch instance, so no value from an earlier session carries over into the first
      // command.
      m_DataVar = new Union4Bytes();
      // Connect holds Driver.DataLock while resetting WellnessCmd and the calibration flag.
      // Calibration commands in Transmit use the same lock, so they never see a half-reset state.
      lock (Driver.DataLock)
      {
        // Driver.Main may still be null here. In that case the wellness reset is skipped, but the
        // calibration flag is still cleared.
        if (Driver.Main != null)
        {
          // Writes the fixed value 0xFFFF into WellnessCmd on every connect.
          Driver.Main.WellnessCmd = 0xFFFF;
        }
        // When the instrument is connected, set the Value flag of the Hw calibration to false 
        IsValidCalibrationData = false;
      }
      
      // Each Connect creates new task objects and threads. A second Connect without Disconnect
      // leaves the earlier threads running with no fields pointing to them.
      m_ReaderTask = new ReceiveTask(this);
      m_ReaderThread = new Thread(m_ReaderTask.ThreadReadProcedure);
      m_ReaderThread.Name = "Driver.IntegralSP_Comm_Emul.ReaderThread";
      m_ReaderThread.Start();

      // The writer thread calls ProcessDeviceTask, so device processing begins only after both
      // threads are created.
      m_WriterTask = new SendTask(this);
      m_WriterThread = new Thread(m_WriterTask.ThreadWriteProcedure);
      m_WriterThread.Name = "Driver.IntegralSP_Comm_Emul.WriterThread";
      m_WriterThread.Start();
    }

    /// <summary>
    /// Stops the writer first, so ProcessDeviceTask is no longer called, then the reader. Each Join
    /// blocks until that loop sees its cleared flag, which can take about one 500 ms sleep.
    /// </summary>
    public void Disconnect()
    {

      m_WriterTask.Stop();
      m_WriterThread.Join();

      m_ReaderTask.Stop();
      m_ReaderThread.Join();
    }

    /// <summary>
    /// Copies the four scratch bytes into rspData[0..3] in Byte1..Byte4 order. rspData must hold at
    /// least four bytes; the size argument of the callers is not consulted.
    /// </summary>
    void GetValue(byte[] rspData)
    {
      rspData[0] = m_DataVar.Byte1;
      rspData[1] = m_DataVar.Byte2;
      rspData[2] = m_DataVar.Byte3;
      rspData[3] = m_DataVar.Byte4;
    }

    /// <summary>
    /// Loads command bytes into the scratch, padding missing high bytes with zero. For example,
    /// bytes {0x34, 0x12} with size 2 give Byte1=0x34, Byte2=0x12, Byte3=Byte4=0. For a null array
    /// or a size above 4 it changes nothing, and the caller then stores the previous scratch value.
    /// </summary>
    void SetValue(byte[] cmdData, uint size)
    {
      if (cmdData != null && size <= 4)
      {
        // A zeroed temporary ensures that bytes beyond size are zero rather than left over from
        // the last command.
        byte[] tempDataArray = new byte[4];

        // Reads size bytes from cmdData, so cmdData must be at least size long.
        for (int i = 0; i < size; i++)
        {
          tempDataArray[i] = cmdData[i];
        }

        m_DataVar.Byte1 = tempDataArray[0];
        m_DataVar.Byte2 = tempDataArray[1];
        m_DataVar.Byte3 = tempDataArray[2];
        m_DataVar.Byte4 = tempDataArray[3];
      }
    }

    /// <summary>
    /// Bounded by MainTtlTotalCount, so an index outside the TTL range leaves rspData untouched.
    /// </summary>
    void GetTTLMode(byte[] rspData, uint sizeRspData, ushort index)
    {
      if (rspData != null && (index >= 0 && index < Driver.Constants.MainTtlTotalCount))
      {
        // The mode is written as a signed 32-bit value and sent as its four bytes.
        m_DataVar.Int32s = Driver.Main.TTL(index).Mode;
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Always answers 0 for the group mode word and does not consult the individual TTL lines.
    /// </summary>
    void GetTTLGroupMode(byte[] rspData, uint sizeRspData)
    {
      if (rspData != null)
      {
        m_DataVar.Uint32s = 0;
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Like the group mode, the group input word is always 0, whatever the TTL states are.
    /// </summary>
    void GetTTLGroupInput(byte[] rspData, uint sizeRspData)
    {
      if (rspData != null)
      {
        m_DataVar.Uint32s = 0;
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Index is signed here, so both a negative index and one at or above MainTtlTotalCount are
    /// rejected before SetValue runs.
    /// </summary>
    void SetTTLMode(byte[] cmdData, uint sizeCmdData, short index)
    {
      if (cmdData != null && (index >= 0 && index < Driver.Constants.MainTtlTotalCount))
      {
        this.SetValue(cmdData, sizeCmdData);
        Driver.Main.TTL(index).Mode = m_DataVar.Int32s;
      }
    }

    /// <summary>
    /// Reports the TTL state inverted: a stored State of 1 is sent as 0. Any other stored state,
    /// including 0 or 2, is sent as 1.
    /// </summary>
    void GetTTLValue(byte[] rspData, uint sizeRspData, ushort index)
    {
      if (rspData != null && (index >= 0 && index < Driver.Constants.MainTtlTotalCount))
      {
        m_DataVar.Int32s = Driver.Main.TTL(index).State == 1 ? 0 : 1;
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Reports the stored state as is, the same as the group relay output.
    /// </summary>
    void GetRelayValue(byte[] rspData, uint sizeRspData, ushort index)
    {
      // Indexes outside MainRelayTotalCount leave rspData as the caller supplied it.
      if (rspData != null && (index >= 0 && index < Driver.Constants.MainRelayTotalCount))
      {
        m_DataVar.Int32s = Driver.Main.Relay(index).State;
        GetValue(rspData);
      }
    }

    /// <summary>
    /// The raw value is stored with no inversion. A read through GetRelayValue straight after a
    /// write therefore returns what was written.
    /// </summary>
    void SetRelayValue(byte[] cmdData, uint sizeCmdData, short index)
    {
      // Negative or out-of-range indexes are rejected before the scratch is touched, so SetValue
      // does not run for them.
      if (cmdData != null && (index >= 0 && index < Driver.Constants.MainRelayTotalCount))
      {
        this.SetValue(cmdData, sizeCmdData);
        Driver.Main.Relay(index).State = m_DataVar.Int32s;
      }
    }

    /// <summary>
    /// Packs one bit per relay with relay i at bit i. Relays that are not installed contribute 0.
    /// For example, with relays 0 and 2 installed and at state 1, the loop builds binary 101, so
    /// the reported word is 5.
    /// </summary>
    void GetRelayGroupOutput(byte[] rspData, uint sizeRspData)
    {
      if (rspData != null)
      {
        uint output = 0;
        // Runs from the highest index down and shifts after each relay except index 0, so the last
        // relay added, index 0, lands in bit 0.
        for (int i = Driver.Constants.MainRelayTotalCount - 1; i >= 0; i--)
        {
          // A state other than 0 or 1 would set bits that belong to neighbouring relays, because
          // the state is ORed in before the shift.
          if (Driver.Main.RelayInstalled(i))
            output |= (uint)(Driver.Main.Relay(i).State);
          if (i > 0) output <<= 1;
        }
        m_DataVar.Uint32s = output;
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Packs six LED status values two bits each, with LED6 highest, then shifts the whole word
    /// left by 4. LED1 ends in bits 4-5 and LED6 in bits 14-15, leaving bits 0-3 clear.
    /// </summary>
    void GetLEDGroupOutput(byte[] rspData, uint sizeRspData)
    {
      if (rspData != null)
      {
        // Each status is ORed into the low two bits before the next shift, so a value wider than
        // two bits overlaps the field of the LED below it.
        uint output = 0;
        output |= (uint)(Driver.Main.LED6StatusProperty.Value.Value);
        output <<= 2;
        output |= (uint)(Driver.Main.LED5StatusProperty.Value.Value);
        output <<= 2;
        output |= (uint)(Driver.Main.LED4StatusProperty.Value.Value);
        output <<= 2;
        output |= (uint)(Driver.Main.LED3StatusProperty.Value.Value);
        output <<= 2;
        output |= (uint)(Driver.Main.LED2StatusProperty.Value.Value);
        output <<= 2;
        output |= (uint)(Driver.Main.LED1StatusProperty.Value.Value);
        output <<= 4;
        m_DataVar.Uint32s = output;
        GetValue(rspData);
      }
    }

    /// <summary>
    /// The analog value is narrowed to float and sent as its four IEEE bytes. Precision beyond
    /// float is lost.
    /// </summary>
    void GetAnalogInputVolt(byte[] rspData, uint sizeRspData, ushort index)
    {
      if (rspData != null && (index >= 0 && index < Driver.Constants.MainAnalogInputTotalCount))
      {
        m_DataVar.Floats = (float)Driver.Main.AnalogInput(index).Value;
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Serves both the commanded and the actual position commands for a solenoid, so both always
    /// report the same stored position.
    /// </summary>
    void GetSolenoidCmdPos(byte[] rspData, uint sizeRspData, ushort index)
    {
      if (rspData != null && (index >= 0 && index < Driver.Constants.MainSolenoidTotalCount))
      {
        m_DataVar.Int32s = Driver.Main.Solenoid(index).Position;
        GetValue(rspData);
      }
    }

    /// <summary>
    /// The stored position is the raw 32-bit value from the command, so any non-zero value counts
    /// as open in the group report.
    /// </summary>
    void SetSolenoidCmdPos(byte[] cmdData, uint sizeCmdData, ushort index)
    {
      if (cmdData != null && (index >= 0 && index < Driver.Constants.MainSolenoidTotalCount))
      {
        this.SetValue(cmdData, sizeCmdData);
        Driver.Main.Solenoid(index).Position = m_DataVar.Int32s;
      }
    }

    /// <summary>
    /// Packs three bits per solenoid with solenoid i at bits 3i to 3i+2. An uninstalled solenoid
    /// gives 0, an installed one at position 0 gives 4, and an installed one at any non-zero
    /// position gives 7.
    /// </summary>
    void GetSolenoidGroupValue(byte[] rspData, uint sizeRspData)
    {
      if (rspData != null)
      {
        bool[] solenoidOption = Driver.Main.SolenoidValveOption;
        uint output = 0;
        // Runs from the highest index down, shifting by 3 after every solenoid except index 0, so
        // the word is built most significant solenoid first.
        for (int i = Driver.Constants.MainSolenoidTotalCount - 1; i >= 0; i--)
        {
          int position = 0x00;
          if (Driver.Main.SolenoidInstalled(i))
          {
            // Any non-zero position is reported as 3, so the field stays within its two low bits
            // before the install bit is added.
            position = Driver.Main.Solenoid(i).Position == 0 ? 0x00 : 0x03;
            const int installOffset = 4;            
            // Adding 4 sets the third bit of the field, which marks the solenoid as installed; for
            // example, installed and closed becomes 0 + 4 = 4.
            position += installOffset;
          }
          output |= (uint)position;
          if (i > 0) output <<= 3;
        }
        m_DataVar.Uint32s = output;
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Index 0 selects sensor 1; every other index, not only 1, selects sensor 2.
    /// </summary>
    void GetLeakSensorValue(byte[] rspData, uint sizeRspData, ushort index)
    {
      if (rspData != null)
      {
        if (index == 0)
        {
          m_DataVar.Int32s = Driver.Main.LeakSensor_1;
        }
        else
        {
          m_DataVar.Int32s = Driver.Main.LeakSensor_2;
        }
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Indexes 0, 1 and 2 select sensors 1 to 3; any index from 3 upward selects sensor 4.
    /// </summary>
    void GetLiquidSensorStatus(byte[] rspData, uint sizeRspData, ushort index)
    {
      if (rspData != null)
      {
        if (index == 0)
        {
          m_DataVar.Int32s = Driver.Main.LiquidLevelSensor_1;
        }
        else if (1 == index)
        {
          m_DataVar.Int32s = Driver.Main.LiquidLevelSensor_2;
        }
        else if (2 == index)
        {
          m_DataVar.Int32s = Driver.Main.LiquidLevelSensor_3;
        }
        else
        {
          m_DataVar.Int32s = Driver.Main.LiquidLevelSensor_4;
        }
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Index 0 selects motor 1 and any other index motor 2. No range check applies, unlike the TTL
    /// and relay handlers.
    /// </summary>
    void GetMixerMotorMode(byte[] rspData, uint sizeRspData, ushort index)
    {
      if (rspData != null)
      {
        if (index == 0)
        {
          m_DataVar.Int32s = Driver.Main.MixerMotorMode_1;
        }
        else
        {
          m_DataVar.Int32s = Driver.Main.MixerMotorMode_2;
        }
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Index 0 writes motor 1; any other value, including a negative one, writes motor 2.
    /// </summary>
    void SetMixerMotorMode(byte[] cmdData, uint sizeCmdData, short index)
    {
      if (cmdData != null)
      {
        this.SetValue(cmdData, sizeCmdData);
        if (index == 0)
        {
          Driver.Main.MixerMotorMode_1 = m_DataVar.Int32s;
        }
        else
        {
          Driver.Main.MixerMotorMode_2 = m_DataVar.Int32s;
        }
      }
    }

    /// <summary>
    /// The two motors use different encodings: motor 1's nominal speed goes out as a 32-bit
    /// integer, and motor 2's as a float.
    /// </summary>
    void GetMixerMotorNominalSpeed(byte[] rspData, uint sizeRspData, ushort index)
    {
      if (rspData != null)
      {
        if (index == 0)
        {
          m_DataVar.Int32s = Driver.Main.MixerMotorNominal_1;
        }
        else
        {
          m_DataVar.Floats = Driver.Main.MixerMotorNominal_2;
        }
        this.GetValue(rspData);
      }
    }

    /// <summary>
    /// The command bytes are read as an integer for motor 1 and as a float for motor 2, matching
    /// the encodings of the getter.
    /// </summary>
    void SetMixerMotorNominalSpeed(byte[] cmdData, uint sizeCmdData, short index)
    {
      if (cmdData != null)
      {
        this.SetValue(cmdData, sizeCmdData);
        // Motor 1's actual value is set to the commanded speed at once, so the actual-speed
        // command returns the new speed right after a set.
        if (index == 0)
        {
          Driver.Main.MixerMotorNominal_1 = m_DataVar.Int32s;
          Driver.Main.MixerMotorValue_1 = m_DataVar.Int32s;
        }
        else
        {
          // Only the nominal value changes for motor 2; it has no matching actual value to update.
          Driver.Main.MixerMotorNominal_2 = m_DataVar.Floats;
        }
      }
    }

    /// <summary>
    /// Answers only for index 0. Any other index leaves rspData unchanged.
    /// </summary>
    void GetMixerMotorActualSpeed(byte[] rspData, uint sizeRspData, ushort index)
    {
      if (rspData != null)
      {
        if (index == 0)
        {
          m_DataVar.Int32s = Driver.Main.MixerMotorValue_1;
          GetValue(rspData);
        }
      }
    }

    /// <summary>
    /// Index 0 reads the first RTD temperature, which the ambient command uses, and any other index
    /// reads the second, which the enclosure command uses.
    /// </summary>
    void GetRTDTemperature(byte[] rspData, uint sizeRspData, ushort index)
    {
      if (rspData != null)
      {
        if (index == 0)
        {
          m_DataVar.Floats = Driver.Main.RTDTemperature_1;
        }
        else
        {
          m_DataVar.Floats = Driver.Main.RTDTemperature_2;
        }
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Index 0 reads pump 1, and any other index reads pump 2. The mode is sent as a 32-bit
    /// integer.
    /// </summary>
    void GetPumpMode(byte[] rspData, uint sizeRspData, ushort index)
    {
      if (rspData != null)
      {
        if (index == 0)
        {
          m_DataVar.Int32s = Driver.Main.PumpMode_1;
        }
        else
        {
          m_DataVar.Int32s = Driver.Main.PumpMode_2;
        }
        GetValue(rspData);
      }
    }

    /// <summary>
    /// The command bytes become a signed 32-bit mode with zero-filled high bytes, so a two-byte
    /// payload is stored as its 16-bit value.
    /// </summary>
    void SetPumpMode(byte[] cmdData, uint sizeCmdData, ushort index)
    {
      if (cmdData != null)
      {
        this.SetValue(cmdData, sizeCmdData);
        if (index == 0)
        {
          Driver.Main.PumpMode_1 = m_DataVar.Int32s;
        }
        else
        {
          Driver.Main.PumpMode_2 = m_DataVar.Int32s;
        }
      }
    }

    /// <summary>
    /// Flow rates are floats, so the four command or response bytes are an IEEE single-precision
    /// value.
    /// </summary>
    void GetPumpFlowRate(byte[] rspData, uint sizeRspData, ushort index)
    {
      if (rspData != null)
      {
        if (index == 0)
        {
          m_DataVar.Floats = Driver.Main.PumpFlowRate_1;
        }
        else
        {
          m_DataVar.Floats = Driver.Main.PumpFlowRate_2;
        }
        GetValue(rspData);
      }
    }

    /// <summary>
    /// A payload shorter than four bytes is zero-padded before being read as a float, which changes
    /// the value it represents.
    /// </summary>
    void SetPumpFlowRate(byte[] cmdData, uint sizeCmdData, ushort index)
    {
      if (cmdData != null)
      {
        this.SetValue(cmdData, sizeCmdData);
        if (index == 0)
        {
          Driver.Main.PumpFlowRate_1 = m_DataVar.Floats;
        }
        else
        {
          Driver.Main.PumpFlowRate_2 = m_DataVar.Floats;
        }
      }
    }

    /// <summary>
    /// Reports the stored total volume for pump 1 at index 0 or pump 2 otherwise, as a float.
    /// </summary>
    void GetPumpTotalVolume(byte[] rspData, uint sizeRspData, ushort index)
    {
      if (rspData != null)
      {
        if (index == 0)
        {
          m_DataVar.Floats = Driver.Main.PumpTotalVolume_1;
        }
        else
        {
          m_DataVar.Floats = Driver.Main.PumpTotalVolume_2;
        }
        GetValue(rspData);
      }
    }

    /// <summary>
    /// The total volume is stored as given. Nothing here accumulates or limits it.
    /// </summary>
    void SetPumpTotalVolume(byte[] cmdData, uint sizeCmdData, ushort index)
    {
      if (cmdData != null)
      {
        this.SetValue(cmdData, sizeCmdData);
        if (index == 0)
        {
          Driver.Main.PumpTotalVolume_1 = m_DataVar.Floats;
        }
        else
        {
          Driver.Main.PumpTotalVolume_2 = m_DataVar.Floats;
        }
      }
    }

    /// <summary>
    /// Total strokes are carried as a float, like the volumes, not as an integer count.
    /// </summary>
    void GetPumpTotalStrokes(byte[] rspData, uint sizeRspData, ushort index)
    {

      if (rspData != null)
      {
        if (index == 0)
        {
          m_DataVar.Floats = Driver.Main.PumpTotalStrokes_1;
        }
        else
        {
          m_DataVar.Floats = Driver.Main.PumpTotalStrokes_2;
        }
        GetValue(rspData);
      }
    }

    /// <summary>
    /// The stroke total is written as a float, matching how GetPumpTotalStrokes reports it.
    /// </summary>
    void SetPumpTotalStrokes(byte[] cmdData, uint sizeCmdData, ushort index)
    {
      if (cmdData != null)
      {
        this.SetValue(cmdData, sizeCmdData);
        if (index == 0)
        {
          Driver.Main.PumpTotalStrokes_1 = m_DataVar.Floats;
        }
        else
        {
          Driver.Main.PumpTotalStrokes_2 = m_DataVar.Floats;
        }
      }
    }

    /// <summary>
    /// The stroke percentage is carried as a 32-bit integer, unlike the float pump quantities
    /// nearby.
    /// </summary>
    void GetPumpPercentageStroke(byte[] rspData, uint sizeRspData, ushort index)
    {
      if (rspData != null)
      {
        if (index == 0)
        {
          m_DataVar.Int32s = Driver.Main.PumpPercentageStroke_1;
        }
        else
        {
          m_DataVar.Int32s = Driver.Main.PumpPercentageStroke_2;
        }
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Index 0 serves the loading pump command and index 1 the dilution pump command, as dispatched
    /// in Transmit.
    /// </summary>
    void SetPumpPercentageStroke(byte[] cmdData, uint sizeCmdData, ushort index)
    {
      if (cmdData != null)
      {
        this.SetValue(cmdData, sizeCmdData);
        if (index == 0)
        {
          Driver.Main.PumpPercentageStroke_1 = m_DataVar.Int32s;
        }
        else
        {
          Driver.Main.PumpPercentageStroke_2 = m_DataVar.Int32s;
        }
      }
    }

    /// <summary>
    /// Reports the last deliver volume set for the pump as a float.
    /// </summary>
    void GetPumpDeliverVolume(byte[] rspData, uint sizeRspData, ushort index)
    {

      if (rspData != null)
      {
        if (index == 0)
        {
          m_DataVar.Floats = Driver.Main.PumpDeliverVolume_1;
        }
        else
        {
          m_DataVar.Floats = Driver.Main.PumpDeliverVolume_2;
        }
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Setting a new deliver volume also resets the pump's remaining volume to 0, so a
    /// remaining-volume read straight after returns 0.
    /// </summary>
    void SetPumpDeliverVolume(byte[] cmdData, uint sizeCmdData, ushort index)
    {
      if (cmdData != null)
      {
        this.SetValue(cmdData, sizeCmdData);
        if (index == 0)
        {
          Driver.Main.PumpDeliverVolume_1 = m_DataVar.Floats;
          Driver.Main.PumpRemainVolume_1 = 0;
        }
        else
        {
          Driver.Main.PumpDeliverVolume_2 = m_DataVar.Floats;
          Driver.Main.PumpRemainVolume_2 = 0;
        }
      }
    }

    /// <summary>
    /// Returns whatever remaining volume Driver.Main holds. The deliver-volume setter resets it to
    /// 0, and other code may change it later.
    /// </summary>
    void GetPumpRemainVolume(byte[] rspData, uint sizeRspData, ushort index)
    {
      if (rspData != null)
      {
        if (index == 0)
        {
          m_DataVar.Floats = Driver.Main.PumpRemainVolume_1;
        }
        else
        {
          m_DataVar.Floats = Driver.Main.PumpRemainVolume_2;
        }
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Reads a single vessel heater, so no index is taken.
    /// </summary>
    void GetVesselHeaterMode(byte[] rspData, uint sizeRspData)
    {
      if (rspData != null)
      {
        m_DataVar.Int32s = Driver.Main.VesselHeaterMode;
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Stores the mode as a 32-bit integer from the command bytes.
    /// </summary>
    void SetVesselHeaterMode(byte[] cmdData, uint sizeCmdData)
    {
      if (cmdData != null)
      {
        this.SetValue(cmdData, sizeCmdData);
        Driver.Main.VesselHeaterMode = m_DataVar.Int32s;
      }
    }

    /// <summary>
    /// Status is read from Driver.Main. No command handled here writes it.
    /// </summary>
    void GetVesselHeaterStatus(byte[] rspData, uint sizeRspData)
    {
      if (rspData != null)
      {
        m_DataVar.Int32s = Driver.Main.VesselHeaterStatus;
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Like the status, the control value is only read here and is set elsewhere.
    /// </summary>
    void GetVesselHeaterControl(byte[] rspData, uint sizeRspData)
    {
      if (rspData != null)
      {
        m_DataVar.Int32s = Driver.Main.VesselHeaterControl;
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Serves the vessel heater temperature get command with the set point, not the measured value.
    /// </summary>
    void GetVesselHeaterSetPoint(byte[] rspData, uint sizeRspData)
    {
      if (rspData != null)
      {
        m_DataVar.Floats = Driver.Main.VesselHeaterSetPoint;
        GetValue(rspData);
      }
    }

    /// <summary>
    /// The set point and the actual value are both set to the new temperature, so the heater
    /// appears to reach its target at once.
    /// </summary>
    void SetVesselHeaterSetPoint(byte[] cmdData, uint sizeCmdData)
    {
      if (cmdData != null)
      {
        this.SetValue(cmdData, sizeCmdData);
        Driver.Main.VesselHeaterSetPoint = m_DataVar.Floats;
        Driver.Main.VesselHeaterValue = m_DataVar.Floats;
      }
    }

    /// <summary>
    /// Returns VesselHeaterValue, which the set-point setter also writes.
    /// </summary>
    void GetVesselHeaterActualValue(byte[] rspData, uint sizeRspData)
    {
      if (rspData != null)
      {
        m_DataVar.Floats = Driver.Main.VesselHeaterValue;
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Reports the vial cooler mode as a 32-bit integer; there is a single cooler.
    /// </summary>
    void GetVialCoolerMode(byte[] rspData, uint sizeRspData)
    {
      if (rspData != null)
      {
        m_DataVar.Int32s = Driver.Main.VialCoolerMode;
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Stores the cooler mode from the command bytes with high bytes zero-filled.
    /// </summary>
    void SetVialCoolerMode(byte[] cmdData, uint sizeCmdData)
    {
      if (cmdData != null)
      {
        this.SetValue(cmdData, sizeCmdData);
        Driver.Main.VialCoolerMode = m_DataVar.Int32s;
      }
    }

    void GetVialCoolerStatus(byte[] rspData, uint sizeRspData)
    {
      if (rspData != null)
      {
        m_DataVar.Int32s = Driver.Main.VialCoolerStatus;
        GetValue(rspData);
      }
    }

    void GetVialCoolerControl(byte[] rspData, uint sizeRspData)
    {
      if (rspData != null)
      {
        m_DataVar.Int32s = Driver.Main.VialCoolerControl;
        GetValue(rspData);
      }
    }

    void GetVialCoolerSetPoint(byte[] rspData, uint sizeRspData)
    {
      if (rspData != null)
      {
        m_DataVar.Floats = Driver.Main.VialCoolerSetPoint;
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Like the vessel heater, the cooler's actual value jumps straight to the new set point.
    /// </summary>
    void SetVialCoolerSetPoint(byte[] cmdData, uint sizeCmdData)
    {
      if (cmdData != null)
      {
        this.SetValue(cmdData, sizeCmdData);
        Driver.Main.VialCoolerSetPoint = m_DataVar.Floats;
        Driver.Main.VialCoolerValue = m_DataVar.Floats;
      }
    }

    void GetVialCoolerActualValue(byte[] rspData, uint sizeRspData)
    {
      if (rspData != null)
      {
        m_DataVar.Floats = Driver.Main.VialCoolerValue;
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Index 0 reads flow sensor 1 and any other index sensor 2. The rate is only read and is never
    /// set by a command here.
    /// </summary>
    void GetFlowSensorFlowRate(byte[] rspData, uint sizeRspData, ushort index)
    {
      if (rspData != null)
      {
        if (index == 0)
        {
          m_DataVar.Floats = Driver.Main.FlowSensorFlowRate_1;
        }
        else
        {
          m_DataVar.Floats = Driver.Main.FlowSensorFlowRate_2;
        }
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Reports the stored low limit as a float. No comparison against the flow rate happens here.
    /// </summary>
    void GetFlowSensorLowLimit(byte[] rspData, uint sizeRspData, ushort index)
    {
      if (rspData != null)
      {
        if (index == 0)
        {
          m_DataVar.Floats = Driver.Main.FlowSensorLowLimit_1;
        }
        else
        {
          m_DataVar.Floats = Driver.Main.FlowSensorLowLimit_2;
        }
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Stores the low limit as given, without checking it against the high limit.
    /// </summary>
    void SetFlowSensorLowLimit(byte[] cmdData, uint sizeCmdData, ushort index)
    {
      if (cmdData != null)
      {
        this.SetValue(cmdData, sizeCmdData);
        if (index == 0)
        {
          Driver.Main.FlowSensorLowLimit_1 = m_DataVar.Floats;
        }
        else
        {
          Driver.Main.FlowSensorLowLimit_2 = m_DataVar.Floats;
        }
      }
    }

    /// <summary>
    /// Reports the stored high limit for the selected flow sensor as a float.
    /// </summary>
    void GetFlowSensorHighLimit(byte[] rspData, uint sizeRspData, ushort index)
    {
      if (rspData != null)
      {
        if (index == 0)
        {
          m_DataVar.Floats = Driver.Main.FlowSensorHighLimit_1;
        }
        else
        {
          m_DataVar.Floats = Driver.Main.FlowSensorHighLimit_2;
        }
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Stores the high limit as given; it can end up below the low limit.
    /// </summary>
    void SetFlowSensorHighLimit(byte[] cmdData, uint sizeCmdData, ushort index)
    {
      if (cmdData != null)
      {
        this.SetValue(cmdData, sizeCmdData);
        if (index == 0)
        {
          Driver.Main.FlowSensorHighLimit_1 = m_DataVar.Floats;
        }
        else
        {
          Driver.Main.FlowSensorHighLimit_2 = m_DataVar.Floats;
        }
      }
    }

    /// <summary>
    /// Indexes 0 and 1 pick valves 1 and 2, and any higher index picks valve 3.
    /// </summary>
    void GetRotaryValveType(byte[] rspData, uint sizeRspData, ushort index)
    {
      if (rspData != null)
      {
        if (index == 0)
        {
          m_DataVar.Int32s = Driver.Main.RotaryValveType_1;
        }
        else if (1 == index)
        {
          m_DataVar.Int32s = Driver.Main.RotaryValveType_2;
        }
        else
        {
          m_DataVar.Int32s = Driver.Main.RotaryValveType_3;
        }
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Returns the stored mode, which the setter may have changed from the value sent.
    /// </summary>
    void GetRotaryValveMode(byte[] rspData, uint sizeRspData, ushort index)
    {
      if (rspData != null)
      {
        if (index == 0)
        {
          m_DataVar.Int32s = Driver.Main.RotaryValveMode_1;
        }
        else if (1 == index)
        {
          m_DataVar.Int32s = Driver.Main.RotaryValveMode_2;
        }
        else
        {
          m_DataVar.Int32s = Driver.Main.RotaryValveMode_3;
        }
        GetValue(rspData);
      }
    }

    /// <summary>
    /// A requested mode of 3 is stored as 2, and every other value is stored unchanged. For
    /// example, sending 3 and then reading the mode returns 2.
    /// </summary>
    void SetRotaryValveMode(byte[] cmdData, uint sizeCmdData, ushort index)
    {
      if (cmdData != null)
      {
        this.SetValue(cmdData, sizeCmdData);
        if (index == 0)
        {
          if (m_DataVar.Int32s == 3)
          {
            Driver.Main.RotaryValveMode_1 = m_DataVar.Int32s - 1;
          }
          else
          {
            Driver.Main.RotaryValveMode_1 = m_DataVar.Int32s;
          }
        }
        else if (1 == index)
        {
          if (m_DataVar.Int32s == 3)
          {
            Driver.Main.RotaryValveMode_2 = m_DataVar.Int32s - 1;
          }
          else
          {
            Driver.Main.RotaryValveMode_2 = m_DataVar.Int32s;
          }
        }
        else
        {
          if (m_DataVar.Int32s == 3)
          {
            Driver.Main.RotaryValveMode_3 = m_DataVar.Int32s - 1;
          }
          else
          {
            Driver.Main.RotaryValveMode_3 = m_DataVar.Int32s;
          }
        }
      }
    }

    /// <summary>
    /// Reads RotaryValvePosition_N, which the position setter in this class does not write. A set
    /// followed by this get can therefore differ.
    /// </summary>
    void GetRotaryValvePosition(byte[] rspData, uint sizeRspData, ushort index)
    {
      if (rspData != null)
      {
        if (index == 0)
        {
          m_DataVar.Int32s = Driver.Main.RotaryValvePosition_1;
        }
        else if (1 == index)
        {
          m_DataVar.Int32s = Driver.Main.RotaryValvePosition_2;
        }
        else
        {
          m_DataVar.Int32s = Driver.Main.RotaryValvePosition_3;
        }
        GetValue(rspData);
      }
    }

    /// <summary>
    /// A position set writes both the m_RotaryValveNActualPosition field and the
    /// RotaryValveActuaPosition_N property to the same value, so the actual-position command
    /// reports it at once.
    /// </summary>
    void SetRotaryValvePosition(byte[] cmdData, uint sizeCmdData, ushort index)
    {
      if (cmdData != null)
      {
        this.SetValue(cmdData, sizeCmdData);
        if (index == 0)
        {
          Driver.Main.m_RotaryValve1ActualPosition = m_DataVar.Int32s;
          Driver.Main.RotaryValveActuaPosition_1 = m_DataVar.Int32s;
        }
        else if (1 == index)
        {
          Driver.Main.m_RotaryValve2ActualPosition = m_DataVar.Int32s;
          Driver.Main.RotaryValveActuaPosition_2 = m_DataVar.Int32s;
        }
        else
        {
          Driver.Main.m_RotaryValve3ActualPosition = m_DataVar.Int32s;
          Driver.Main.RotaryValveActuaPosition_3 = m_DataVar.Int32s;
        }
      }
    }

    /// <summary>
    /// Reads the m_RotaryValveNActualPosition field that SetRotaryValvePosition writes. After a
    /// set, this returns the commanded position.
    /// </summary>
    void GetRotaryValveValue(byte[] rspData, uint sizeRspData, ushort index)
    {
      if (rspData != null)
      {
        if (index == 0)
        {
          m_DataVar.Int32s = Driver.Main.m_RotaryValve1ActualPosition;
        }
        else if (1 == index)
        {
          m_DataVar.Int32s = Driver.Main.m_RotaryValve2ActualPosition;
        }
        else
        {
          m_DataVar.Int32s = Driver.Main.m_RotaryValve3ActualPosition;
        }
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Always reports type 0 and does not consult Driver.Main.
    /// </summary>
    void GetPressureTransducerType(byte[] rspData, uint sizeRspData)
    {
      if (rspData != null)
      {
        m_DataVar.Int32s = 0;
        GetValue(rspData);
      }
    }

    /// <summary>
    /// Sends the measured pressure as a float read from Driver.Main.
    /// </summary>
    void GetPressureTransducer(byte[] rspData, uint sizeRspData)
    {
      if (rspData != null)
      {
        m_DataVar.Floats = Driver.Main.PresTransducerMeasuredValue;
        GetValue(rspData);
      }
    }

    #region Send request command and return command data

    /// <summary>
    /// Every SendGetCmd overload returns true whatever Transmit does, including for commands it
    /// does not recognise.
    /// </summary>
    public bool SendGetCmd(ushort subCmd, byte[] rspData, uint sizeRspData)
    {
      Transmit(subCmd, null, 0, rspData, sizeRspData, 0);
      return true;
    }

    public bool SendGetCmd(ushort subCmd, byte[] rspData, uint sizeRspData, Byte syscmd)
    {
      Transmit(subCmd, null, 0, rspData, sizeRspData, syscmd);
      return true;
    }

    /// <summary>
    /// Used when a get also carries command bytes; they are passed to Transmit along with the
    /// response buffer.
    /// </summary>
    public bool SendGetCmd(ushort subCmd, byte[] cmdData, uint sizeCmdData, byte[] rspData, uint sizeRspData)
    {
      Transmit(subCmd, cmdData, sizeCmdData, rspData, sizeRspData, 0);
      return true;
    }

    public bool SendGetCmd(ushort subCmd, byte[] cmdData, uint sizeCmdData, byte[] rspData, uint sizeRspData, Byte syscmd)
    {
      Transmit(subCmd, cmdData, sizeCmdData, rspData, sizeRspData, syscmd);
      return true;
    }

    /// <summary>
    /// Central dispatch for every entry point. Get handlers fill rspData and set handlers read
    /// cmdData. Listed commands with no handler fall through to a bare break, leaving rspData as
    /// the caller supplied it.
    /// </summary>
    void Transmit(ushort subCmd, byte[] cmdData, uint sizeCmdData, byte[] rspData, uint sizeRspData, Byte syscmd)
    {

      String msg;
      // Any ushort is cast; values with no ControlCmd case reach the default branch and are
      // audited.
      ControlCmd cmd = (ControlCmd)subCmd;
      switch (cmd)
      {
        #region Request TTL
        // TTL commands 1 to 8 map to indexes 0 to 7, which the TTL handlers check against
        // MainTtlTotalCount.
        case ControlCmd.cmdGetTTL1Mode:
          GetTTLMode(rspData, sizeRspData, 0); 
          break;
        case ControlCmd.cmdSetTTL1Mode:
          SetTTLMode(cmdData, sizeCmdData, 0); 
          break;
        case ControlCmd.cmdGetTTL2Mode:
          GetTTLMode(rspData, sizeRspData, 1); 
          break;
        case ControlCmd.cmdSetTTL2Mode:
          SetTTLMode(cmdData, sizeCmdData, 1);
          break;
        case ControlCmd.cmdGetTTL3Mode:
          GetTTLMode(rspData, sizeRspData, 2); 
          break;
        case ControlCmd.cmdSetTTL3Mode:
          SetTTLMode(cmdData, sizeCmdData, 2);
          break;
        case ControlCmd.cmdGetTTL4Mode:
          GetTTLMode(rspData, sizeRspData, 3);
          break;
        case ControlCmd.cmdSetTTL4Mode:
          SetTTLMode(cmdData, sizeCmdData, 3); 
          break;
        case ControlCmd.cmdGetTTL5Mode:
          GetTTLMode(rspData, sizeRspData, 4); 
          break;
        case ControlCmd.cmdSetTTL5Mode:
          SetTTLMode(cmdData, sizeCmdData, 4); 
          break;
        case ControlCmd.cmdGetTTL6Mode:
          GetTTLMode(rspData, sizeRspData, 5); 
          break;
        case ControlCmd.cmdSetTTL6Mode:
          SetTTLMode(cmdData, sizeCmdData, 5); 
          break;
        case ControlCmd.cmdGetTTL7Mode:
          GetTTLMode(rspData, sizeRspData, 6); 
          break;
        case ControlCmd.cmdSetTTL7Mode:
          SetTTLMode(cmdData, sizeCmdData, 6); 
          break;
        case ControlCmd.cmdGetTTL8Mode:
          GetTTLMode(rspData, sizeRspData, 7); 
          break;
        case ControlCmd.cmdSetTTL8Mode:
          SetTTLMode(cmdData, sizeCmdData, 7); 
          break;
        // Status reads go through GetTTLValue, which inverts the stored state.
        case ControlCmd.cmdGetTTL1Status:
          GetTTLValue(rspData, sizeRspData, 0);
          break;
        case ControlCmd.cmdGetTTL2Status:
          GetTTLValue(rspData, sizeRspData, 1);
          break;
        case ControlCmd.cmdGetTTL3Status:
          GetTTLValue(rspData, sizeRspData, 2);
          break;
        case ControlCmd.cmdGetTTL4Status:
          GetTTLValue(rspData, sizeRspData, 3);
          break;
        case ControlCmd.cmdGetTTL5Status:
          GetTTLValue(rspData, sizeRspData, 4);
          break;
        case ControlCmd.cmdGetTTL6Status:
          GetTTLValue(rspData, sizeRspData, 5);
          break;
        case ControlCmd.cmdGetTTL7Status:
          GetTTLValue(rspData, sizeRspData, 6);
          break;
        case ControlCmd.cmdGetTTL8Status:
          GetTTLValue(rspData, sizeRspData, 7);
          break;
        #endregion Request TTL

        #region Request Relay
        // Relay commands 1 to 9 map to indexes 0 to 8, each checked against MainRelayTotalCount.
        case ControlCmd.cmdGetRelayOutput1:
          GetRelayValue(rspData, sizeRspData, 0);
          break;
        case ControlCmd.cmdSetRelayOutput1:
          SetRelayValue(cmdData, sizeCmdData, 0); 
          break;
        case ControlCmd.cmdGetRelayOutput2:
          GetRelayValue(rspData, sizeRspData, 1);
          break;
        case ControlCmd.cmdSetRelayOutput2:
          SetRelayValue(cmdData, sizeCmdData, 1); 
          break;
        case ControlCmd.cmdGetRelayOutput3:
          GetRelayValue(rspData, sizeRspData, 2);
          break;
        case ControlCmd.cmdSetRelayOutput3:
          SetRelayValue(cmdData, sizeCmdData, 2); 
          break;
        case ControlCmd.cmdGetRelayOutput4:
          GetRelayValue(rspData, sizeRspData, 3); 
          break;
        case ControlCmd.cmdSetRelayOutput4:
          SetRelayValue(cmdData, sizeCmdData, 3); 
          break;
        case ControlCmd.cmdGetRelayOutput5:
          GetRelayValue(rspData, sizeRspData, 4); 
          break;
        case ControlCmd.cmdSetRelayOutput5:
          SetRelayValue(cmdData, sizeCmdData, 4); 
          break;
        case ControlCmd.cmdGetRelayOutput6:
          GetRelayValue(rspData, sizeRspData, 5); 
          break;
        case ControlCmd.cmdSetRelayOutput6:
          SetRelayValue(cmdData, sizeCmdData, 5); 
          break;
        case ControlCmd.cmdGetRelayOutput7:
          GetRelayValue(rspData, sizeRspData, 6); 
          break;
        case ControlCmd.cmdSetRelayOutput7:
          SetRelayValue(cmdData, sizeCmdData, 6); 
          break;
        case ControlCmd.cmdGetRelayOutput8:
          GetRelayValue(rspData, sizeRspData, 7); 
          break;
        case ControlCmd.cmdSetRelayOutput8:
          SetRelayValue(cmdData, sizeCmdData, 7); 
          break;
        case ControlCmd.cmdGetRelayOutput9:
          GetRelayValue(rspData, sizeRspData, 8); 
          break;
        case ControlCmd.cmdSetRelayOutput9:
          SetRelayValue(cmdData, sizeCmdData, 8); 
          break;
        #endregion Request Relay

        #region Request Pump Modules Related
        // Pump 1 commands use index 0 and pump 2 commands index 1 in every pump handler.
        case ControlCmd.cmdGetPump1Mode:
          GetPumpMode(rspData, sizeRspData, 0); 
          break;
        case ControlCmd.cmdSetPump1Mode:
          SetPumpMode(cmdData, sizeCmdData, 0); 
          break;
        case ControlCmd.cmdGetPump1TotalVolume:
          GetPumpTotalVolume(rspData, sizeRspData, 0); 
          break;
        case ControlCmd.cmdSetPump1TotalVolume:
          SetPumpTotalVolume(cmdData, sizeCmdData, 0); 
          break;
        case ControlCmd.cmdGetPump1FlowRate:
          GetPumpFlowRate(rspData, sizeRspData, 0); 
          break;
        case ControlCmd.cmdSetPump1FlowRate:
          SetPumpFlowRate(cmdData, sizeCmdData, 0);
          break;
        case ControlCmd.cmdGetPump1TotalStrokes:
          GetPumpTotalStrokes(rspData, sizeRspData, 0);
          break;
        case ControlCmd.cmdSetPump1TotalStrokes:
          SetPumpTotalStrokes(cmdData, sizeCmdData, 0); break;
        case ControlCmd.cmdGetLoadPumpCalVolPerStroke:
          // The check, the copy and the clear happen under Driver.DataLock, so a concurrent set
          // cannot replace the bytes midway.
          lock (this.Driver.DataLock)
          {
            // Copies all eight buffer bytes, so rspData must hold at least eight. When the flag is
            // clear, rspData is left unchanged.
            if (IsValidCalibrationData)
            {
              for (int i = 0; i < m_CalibrationBuffer.Length; ++i)
                rspData[i] = m_CalibrationBuffer[i];
    
              Driver.Main.IsCalibrationDone = true;
            }
            // Cleared even when it was already false, so each stored calibration can be read only
            // once; the clear also zeroes the buffer.
            IsValidCalibrationData = false;
          }
          break;
        case ControlCmd.cmdSetLoadPumpCalVolPerStroke:
          lock (this.Driver.DataLock)
          {
            // Copies sizeCmdData bytes from the start of the buffer. A size above 8 indexes past
            // the buffer and throws. A shorter payload keeps any bytes from earlier sets unless
            // the buffer was cleared.
            for (int i = 0; i < sizeCmdData; ++i)
            {
              m_CalibrationBuffer[i] = cmdData[i];
            }
            // Marks the buffer ready for the next calibration get, whichever pump's command reads
            // it.
            IsValidCalibrationData = true;
          }
          break;
        case ControlCmd.cmdGetLoadingPumpPercentageStroke:
          GetPumpPercentageStroke(rspData, sizeRspData, 0); 
          break;
        case ControlCmd.cmdSetLoadingPumpPercentageStroke:
          SetPumpPercentageStroke(cmdData, sizeCmdData, 0); 
          break;
        case ControlCmd.cmdGetPump2Mode:
          GetPumpMode(rspData, sizeRspData, 1); 
          break;
        case ControlCmd.cmdSetPump2Mode:
          SetPumpMode(cmdData, sizeCmdData, 1);
          break;
        case ControlCmd.cmdGetPump2TotalVolume:
          GetPumpTotalVolume(rspData, sizeRspData, 1);
          break;
        case ControlCmd.cmdSetPump2TotalVolume:
          SetPumpTotalVolume(cmdData, sizeCmdData, 1); 
          break;
        case ControlCmd.cmdGetPump2FlowRate:
          GetPumpFlowRate(rspData, sizeRspData, 1); 
          break;
        case ControlCmd.cmdSetPump2FlowRate:
          SetPumpFlowRate(cmdData, sizeCmdData, 1);
          break;
        case ControlCmd.cmdGetPump2TotalStrokes:
          GetPumpTotalStrokes(rspData, sizeRspData, 1); 
          break;
        case ControlCmd.cmdSetPump2TotalStrokes:
          SetPumpTotalStrokes(cmdData, sizeCmdData, 1); 
          break;
        // Same single-read handling as the loading pump, on the same shared buffer and flag.
        case ControlCmd.cmdGetDilutePumpCalVolPerStroke:
          lock (this.Driver.DataLock)
          {
            if (IsValidCalibrationData)
            {
              for (int i = 0; i < m_CalibrationBuffer.Length; ++i)
                rspData[i] = m_CalibrationBuffer[i];
    
              Driver.Main.IsCalibrationDone = true;
            }
            IsValidCalibrationData = false;
          }
          break;
        // Writes the shared buffer, so it replaces any loading pump calibration not yet read.
        case ControlCmd.cmdSetDilutePumpCalVolPerStroke:
          lock (this.Driver.DataLock)
          {
            for (int i = 0; i < sizeCmdData; ++i)
            {
              m_CalibrationBuffer[i] = cmdData[i];
            }
            IsValidCalibrationData = true;
          }
          break;
        case ControlCmd.cmdGetDilutionPumpPercentageStroke:
          GetPumpPercentageStroke(rspData, sizeRspData, 1);
          break;
        case ControlCmd.cmdSetDilutionPumpPercentageStroke:
          SetPumpPercentageStroke(cmdData, sizeCmdData, 1); 
          break;
        #endregion Request Pump Modules Related

        #region Request Leak Sensor
        // Leak sensor commands map to indexes 0 and 1, matching the two stored sensor values.
        case ControlCmd.cmdGetLeakSensor1Fault:
          GetLeakSensorValue(rspData, sizeRspData, 0); 
          break;
        case ControlCmd.cmdGetLeakSensor2Fault:
          GetLeakSensorValue(rspData, sizeRspData, 1); 
          break;
        #endregion Request Leak Sensor

        #region Request Vessel Heater Modules Related
        // Vessel heater and vial cooler "Temp" commands go to the set-point handlers, and "Value"
        // commands go to the actual-value handlers.
        case ControlCmd.cmdGetVesselHeaterMode:
          GetVesselHeaterMode(rspData, sizeRspData); 
          break;
        case ControlCmd.cmdSetVesselHeaterMode:
          SetVesselHeaterMode(cmdData, sizeCmdData); 
          break;
        case ControlCmd.cmdGetVesselHeaterTemp:
          GetVesselHeaterSetPoint(rspData, sizeRspData); 
          break;
        case ControlCmd.cmdSetVesselHeaterTemp:
          SetVesselHeaterSetPoint(cmdData, sizeCmdData); 
          break;
        case ControlCmd.cmdGetVesselHeaterValue:
          GetVesselHeaterActualValue(rspData, sizeRspData); 
          break;
        case ControlCmd.cmdGetVesselHeaterStatus:
          GetVesselHeaterStatus(rspData, sizeRspData); 
          break;
        case ControlCmd.cmdGetVesselHeaterControl:
          GetVesselHeaterControl(rspData, sizeRspData); 
          break;
        #endregion Request Vessel Heater Modules Related

        #region Request Vial Cooler
        case ControlCmd.cmdGetVialCoolerMode:
          GetVialCoolerMode(rspData, sizeRspData); 
          break;
        case ControlCmd.cmdSetVialCoolerMode:
          SetVialCoolerMode(cmdData, sizeCmdData); 
          break;
        case ControlCmd.cmdGetVialCoolerTemp:
          GetVialCoolerSetPoint(rspData, sizeRspData); 
          break;
        case ControlCmd.cmdSetVialCoolerTemp:
          SetVialCoolerSetPoint(cmdData, sizeCmdData); 
          break;
        case ControlCmd.cmdGetVialCoolerValue:
          GetVialCoolerActualValue(rspData, sizeRspData); 
          break;
        case ControlCmd.cmdGetVialCoolerStatus:
          GetVialCoolerStatus(rspData, sizeRspData); 
          break;
        case ControlCmd.cmdGetVialCoolerControl:
          GetVialCoolerControl(rspData, sizeRspData); 
          break;
        #endregion Request Vial Cooler

        #region Request Flow Sensor
        // Flow sensors 1 and 2 use indexes 0 and 1; only the limits can be set.
        case ControlCmd.cmdGetFlowSensor1FlowRate:
          GetFlowSensorFlowRate(rspData, sizeRspData, 0); 
          break;
        case ControlCmd.cmdGetFlowSensor1LowLimit:
          GetFlowSensorLowLimit(rspData, sizeRspData, 0); 
          break;
        case ControlCmd.cmdSetFlowSensor1LowLimit:
          SetFlowSensorLowLimit(cmdData, sizeCmdData, 0); 
          break;
        case ControlCmd.cmdGetFlowSensor1HighLimit:
          GetFlowSensorHighLimit(rspData, sizeRspData, 0); 
          break;
        case ControlCmd.cmdSetFlowSensor1HighLimit:
          SetFlowSensorHighLimit(cmdData, sizeCmdData, 0); 
          break;
        case ControlCmd.cmdGetFlowSensor2FlowRate:
          GetFlowSensorFlowRate(rspData, sizeRspData, 1); 
          break;
        case ControlCmd.cmdGetFlowSensor2LowLimit:
          GetFlowSensorLowLimit(rspData, sizeRspData, 1); 
          break;
        case ControlCmd.cmdSetFlowSensor2LowLimit:
          SetFlowSensorLowLimit(cmdData, sizeCmdData, 1); 
          break;
        case ControlCmd.cmdGetFlowSensor2HighLimit:
          GetFlowSensorHighLimit(rspData, sizeRspData, 1); 
          break;
        case ControlCmd.cmdSetFlowSensor2HighLimit:
          SetFlowSensorHighLimit(cmdData, sizeCmdData, 1);
          break;
        #endregion Request Flow Sensor

        #region Request Valve1 Valve2 Valve3
        // Valve 1, 2 and 3 commands map to indexes 0, 1 and 2. CmdPosition gets and ActualPos gets
        // read different stored values.
        case ControlCmd.cmdGetRotaryValve1Type:
          GetRotaryValveType(rspData, sizeRspData, 0); 
          break;
        case ControlCmd.cmdGetRotaryValve1CmdPosition:
          GetRotaryValvePosition(rspData, sizeRspData, 0); 
          break;
        case ControlCmd.cmdSetRotaryValve1CmdPosition:
          SetRotaryValvePosition(cmdData, sizeCmdData, 0); 
          break;
        case ControlCmd.cmdGetRotaryValve1ActualPos:
          GetRotaryValveValue(rspData, sizeRspData, 0);
          break;
        case ControlCmd.cmdGetRotaryValve2Type:
          GetRotaryValveType(rspData, sizeRspData, 1);
          break;
        case ControlCmd.cmdGetRotaryValve2CmdPosition:
          GetRotaryValvePosition(rspData, sizeRspData, 1);
          break;
        case ControlCmd.cmdSetRotaryValve2CmdPosition:
          SetRotaryValvePosition(cmdData, sizeCmdData, 1);
          break;
        case ControlCmd.cmdGetRotaryValve2ActualPos:
          GetRotaryValveValue(rspData, sizeRspData, 1);
          break;
        case ControlCmd.cmdGetRotaryValve3Type:
          GetRotaryValveType(rspData, sizeRspData, 2);
          break;
        case ControlCmd.cmdGetRotaryValve3CmdPosition:
          GetRotaryValvePosition(rspData, sizeRspData, 2);
          break;
        case ControlCmd.cmdSetRotaryValve3CmdPosition:
          SetRotaryValvePosition(cmdData, sizeCmdData, 2);
          break;
        case ControlCmd.cmdGetRotaryValve3ActualPos:
          GetRotaryValveValue(rspData, sizeRspData, 2);
          break;
        case ControlCmd.cmdGetRotaryValve1Mode:
          GetRotaryValveMode(rspData, sizeRspData, 0); 
          break;
        case ControlCmd.cmdSetRotaryValve1Mode:
          SetRotaryValveMode(cmdData, sizeCmdData, 0); 
          break;
        case ControlCmd.cmdGetRotaryValve2Mode:
          GetRotaryValveMode(rspData, sizeRspData, 1); 
          break;
        case ControlCmd.cmdSetRotaryValve2Mode:
          SetRotaryValveMode(cmdData, sizeCmdData, 1); 
          break;
        case ControlCmd.cmdGetRotaryValve3Mode:
          GetRotaryValveMode(rspData, sizeRspData, 2); 
          break;
        case ControlCmd.cmdSetRotaryValve3Mode:
          SetRotaryValveMode(cmdData, sizeCmdData, 2); 
          break;
        #endregion Request Valve1 Valve2 Valve3 

        #region Request Liquid Sensor
        // Liquid level sensors 1 to 4 map to indexes 0 to 3.
        case ControlCmd.cmdGetLiquidLevelSensor1Status:
          GetLiquidSensorStatus(rspData, sizeRspData, 0);
          break;
        case ControlCmd.cmdGetLiquidLevelSensor2Status:
          GetLiquidSensorStatus(rspData, sizeRspData, 1); 
          break;
        case ControlCmd.cmdGetLiquidLevelSensor3Status:
          GetLiquidSensorStatus(rspData, sizeRspData, 2); 
          break;
        case ControlCmd.cmdGetLiquidLevelSensor4Status:
          GetLiquidSensorStatus(rspData, sizeRspData, 3); 
          break;
        #endregion Request Liquid Sensor

        #region Request Mixer Motor
        // Motor 1 has an actual-speed command and motor 2 does not.
        case ControlCmd.cmdGetMixerMotor1Mode:
          GetMixerMotorMode(rspData, sizeRspData, 0); 
          break;
        case ControlCmd.cmdSetMixerMotor1Mode:
          SetMixerMotorMode(cmdData, sizeCmdData, 0); 
          break;
        case ControlCmd.cmdGetMixerMotor1Speed:
          GetMixerMotorNominalSpeed(rspData, sizeRspData, 0);
          break;
        case ControlCmd.cmdSetMixerMotor1Speed:
          SetMixerMotorNominalSpeed(cmdData, sizeCmdData, 0); 
          break;
        case ControlCmd.cmdGetMixerMotor1ActualSpeed:
          GetMixerMotorActualSpeed(rspData, sizeRspData, 0); 
          break;
        case ControlCmd.cmdGetMixerMotor2Mode:
          GetMixerMotorMode(rspData, sizeRspData, 1); 
          break;
        case ControlCmd.cmdSetMixerMotor2Mode:
          SetMixerMotorMode(cmdData, sizeCmdData, 1); 
          break;
        case ControlCmd.cmdGetMixerMotor2Speed:
          GetMixerMotorNominalSpeed(rspData, sizeRspData, 1); 
          break;
        case ControlCmd.cmdSetMixerMotor2Speed:
          SetMixerMotorNominalSpeed(cmdData, sizeCmdData, 1); 
          break; 
        #endregion Request Mixer Motor

        #region Request Pressure Transducer
        // Pressure type is a constant 0; the measured value comes from Driver.Main.
        case ControlCmd.cmdGetPressureTransducerType:
          GetPressureTransducerType(rspData, sizeRspData);
          break;
        case ControlCmd.cmdGetPressureTransducerValue:
          GetPressureTransducer(rspData, sizeRspData); 
          break;
        #endregion Request Pressure Transducer

        #region Request RTD Temperature
        // The ambient RTD uses index 0 and the enclosure RTD index 1.
        case ControlCmd.cmdGetAmbientRTDTemp:
          GetRTDTemperature(rspData, sizeRspData, 0); 
          break;
        case ControlCmd.cmdGetEnclosureRTDTemp:
          GetRTDTemperature(rspData, sizeRspData, 1);
          break;
        #endregion Request RTD Temperature

        #region Request Analog input 
        // Analog inputs 1 to 4 map to indexes 0 to 3, checked against MainAnalogInputTotalCount.
        case ControlCmd.cmdGetAnalogInput1Volt:
          GetAnalogInputVolt(rspData, sizeRspData, 0); 
          break;
        case ControlCmd.cmdGetAnalogInput2Volt:
          GetAnalogInputVolt(rspData, sizeRspData, 1); 
          break;
        case ControlCmd.cmdGetAnalogInput3Volt:
          GetAnalogInputVolt(rspData, sizeRspData, 2); 
          break;
        case ControlCmd.cmdGetAnalogInput4Volt:
          GetAnalogInputVolt(rspData, sizeRspData, 3);
          break;
        #endregion Request Analog input

        #region Request Solenoid
        // Each solenoid's commanded and actual get commands both call GetSolenoidCmdPos, so they
        // always agree.
        case ControlCmd.cmdGetSolenoid1CommandedPos:
          GetSolenoidCmdPos(rspData, sizeRspData, 0); 
          break;
        case ControlCmd.cmdSetSolenoid1CommandedPos:
          SetSolenoidCmdPos(cmdData, sizeCmdData, 0); 
          break;
        case ControlCmd.cmdGetSolenoid1ActualPos:
          GetSolenoidCmdPos(rspData, sizeRspData, 0); 
          break;
        case ControlCmd.cmdGetSolenoid2CommandedPos:
          GetSolenoidCmdPos(rspData, sizeRspData, 1); 
          break;
        case ControlCmd.cmdSetSolenoid2CommandedPos:
          SetSolenoidCmdPos(cmdData, sizeCmdData, 1); 
          break;
        case ControlCmd.cmdGetSolenoid2ActualPos:
          GetSolenoidCmdPos(rspData, sizeRspData, 1);
          break;
        case ControlCmd.cmdGetSolenoid3CommandedPos:
          GetSolenoidCmdPos(rspData, sizeRspData, 2);
          break;
        case ControlCmd.cmdSetSolenoid3CommandedPos:
          SetSolenoidCmdPos(cmdData, sizeCmdData, 2);
          break;
        case ControlCmd.cmdGetSolenoid3ActualPos:
          GetSolenoidCmdPos(rspData, sizeRspData, 2); 
          break;
        case ControlCmd.cmdGetSolenoid4CommandedPos:
          GetSolenoidCmdPos(rspData, sizeRspData, 3); 
          break;
        case ControlCmd.cmdSetSolenoid4CommandedPos:
          SetSolenoidCmdPos(cmdData, sizeCmdData, 3); 
          break;
        case ControlCmd.cmdGetSolenoid4ActualPos:
          GetSolenoidCmdPos(rspData, sizeRspData, 3); 
          break;
        case ControlCmd.cmdGetSolenoid5CommandedPos:
          GetSolenoidCmdPos(rspData, sizeRspData, 4); 
          break;
        case ControlCmd.cmdSetSolenoid5CommandedPos:
          SetSolenoidCmdPos(cmdData, sizeCmdData, 4);
          break;
        case ControlCmd.cmdGetSolenoid5ActualPos:
          GetSolenoidCmdPos(rspData, sizeRspData, 4); 
          break;
        case ControlCmd.cmdGetSolenoid6CommandedPos:
          GetSolenoidCmdPos(rspData, sizeRspData, 5); 
          break;
        case ControlCmd.cmdSetSolenoid6CommandedPos:
          SetSolenoidCmdPos(cmdData, sizeCmdData, 5); 
          break;
        case ControlCmd.cmdGetSolenoid6ActualPos:
          GetSolenoidCmdPos(rspData, sizeRspData, 5); 
          break;
        case ControlCmd.cmdGetSolenoid7CommandedPos:
          GetSolenoidCmdPos(rspData, sizeRspData, 6);
          break;
        case ControlCmd.cmdSetSolenoid7CommandedPos: 
          SetSolenoidCmdPos(cmdData, sizeCmdData, 6); 
          break;
        case ControlCmd.cmdGetSolenoid7ActualPos:
          GetSolenoidCmdPos(rspData, sizeRspData, 6); 
          break;
        case ControlCmd.cmdGetSolenoid8CommandedPos:
          GetSolenoidCmdPos(rspData, sizeRspData, 7);
          break;
        case ControlCmd.cmdSetSolenoid8CommandedPos: 
          SetSolenoidCmdPos(cmdData, sizeCmdData, 7); 
          break;
        case ControlCmd.cmdGetSolenoid8ActualPos: 
          GetSolenoidCmdPos(rspData, sizeRspData, 7); 
          break;
        case ControlCmd.cmdGetSolenoid9CommandedPos: 
          GetSolenoidCmdPos(rspData, sizeRspData, 8); 
          break;
        case ControlCmd.cmdSetSolenoid9CommandedPos: 
          SetSolenoidCmdPos(cmdData, sizeCmdData, 8); 
          break;
        case ControlCmd.cmdGetSolenoid9ActualPos:
          GetSolenoidCmdPos(rspData, sizeRspData, 8); 
          break;
        case ControlCmd.cmdGetSolenoid10CommandedPos:
          GetSolenoidCmdPos(rspData, sizeRspData, 9); 
          break;
        case ControlCmd.cmdSetSolenoid10CommandedPos: 
          SetSolenoidCmdPos(cmdData, sizeCmdData, 9); 
          break;
        case ControlCmd.cmdGetSolenoid10ActualPos: 
          GetSolenoidCmdPos(rspData, sizeRspData, 9); 
          break;
        // Loading pump deliver and remain commands use index 0, and dilution pump commands index
        // 1. Setting a deliver volume zeroes the remaining volume.
        case ControlCmd.cmdGetLoadingPumpDeliverVolume:
          GetPumpDeliverVolume(rspData, sizeRspData, 0);
          break;
        case ControlCmd.cmdGetLoadingPumpRemainVolume:
          GetPumpRemainVolume(rspData, sizeRspData, 0); 
          break;
        case ControlCmd.cmdGetDilutionPumpDeliverVolume:
          GetPumpDeliverVolume(rspData, sizeRspData, 1); 
          break;
        case ControlCmd.cmdGetDilutionPumpRemainVolume:
          GetPumpRemainVolume(rspData, sizeRspData, 1); 
          break;
        case ControlCmd.cmdSetLoadingPumpDeliverVolume:
          SetPumpDeliverVolume(cmdData, sizeCmdData, 0); 
          break;
        case ControlCmd.cmdSetDilutionPumpDeliverVolume:
          SetPumpDeliverVolume(cmdData, sizeCmdData, 1); 
          break;
        #endregion Request Solenoid

        #region Request Hardware Calibration
        // Each hardware calibration command only sets IsCalibrationDone. No calibration values are
        // computed or stored.
        case ControlCmd.cmdPressure1OffsetCalibration:
          Driver.Main.IsCalibrationDone = true;
          break;
        case ControlCmd.cmdPressure1SlopeCalibration:
          Driver.Main.IsCalibrationDone = true;
          break;
        case ControlCmd.cmdFlowSensor1OffsetCalibration:
          Driver.Main.IsCalibrationDone = true;
          break;
        case ControlCmd.cmdFlowSensor1SlopeCalibration:
          Driver.Main.IsCalibrationDone = true;
          break;
        case ControlCmd.cmdFlowSensor2OffsetCalibration:
          Driver.Main.IsCalibrationDone = true;
          break;
        case ControlCmd.cmdFlowSensor2SlopeCalibration: 
          Driver.Main.IsCalibrationDone = true; 
          break;
        case ControlCmd.cmdVesselHeaterTempCalibration: 
          Driver.Main.IsCalibrationDone = true; 
          break;
        case ControlCmd.cmdVialCoolerTempCalibration:
          Driver.Main.IsCalibrationDone = true; 
          break;
        case ControlCmd.cmdUserAnalogInput1OffsetCalib:
          Driver.Main.IsCalibrationDone = true;
          break;
        case ControlCmd.cmdUserAnalogInput1SlopeCalib: 
          Driver.Main.IsCalibrationDone = true; 
          break;
        case ControlCmd.cmdUserAnalogInput2OffsetCalib: 
          Driver.Main.IsCalibrationDone = true; 
          break;
        case ControlCmd.cmdUserAnalogInput2SlopeCalib: 
          Driver.Main.IsCalibrationDone = true; 
          break;
        case ControlCmd.cmdUserAnalogInput3OffsetCalib: 
          Driver.Main.IsCalibrationDone = true; 
          break;
        case ControlCmd.cmdUserAnalogInput3SlopeCalib:
          Driver.Main.IsCalibrationDone = true; 
          break;
        case ControlCmd.cmdUserAnalogInput4OffsetCalib: 
          Driver.Main.IsCalibrationDone = true; 
          break;
        case ControlCmd.cmdUserAnalogInput4SlopeCalib: 
          Driver.Main.IsCalibrationDone = true; 
          break;
        case ControlCmd.cmdAmbientTemperatureOffsetCalib:
          Driver.Main.IsCalibrationDone = true;
          break;
        case ControlCmd.cmdAmbientTemperatureSlopeCalib: 
          Driver.Main.IsCalibrationDone = true; 
          break;
        case ControlCmd.cmdEnclosureTemperatureOffsetCalib: 
          Driver.Main.IsCalibrationDone = true; 
          break;
        case ControlCmd.cmdEnclosureTemperatureSlopeCalib:
          Driver.Main.IsCalibrationDone = true; 
          break;
        #endregion Request Hardware Calibration

        #region Request Bulck command
        // Group TTL mode and input words are always 0.
        case ControlCmd.cmdGetTTLInputMode: 
          GetTTLGroupMode(rspData, sizeRspData);
          break;
        case ControlCmd.cmdGetTTLInput: 
          GetTTLGroupInput(rspData, sizeRspData);
          break;
        // Relay, solenoid and LED group commands pack per-item values into one 32-bit word, as
        // described on their handlers.
        case ControlCmd.cmdGetRelayOutput: 
          GetRelayGroupOutput(rspData, sizeRspData); 
          break;
        case ControlCmd.cmdGetSolenoid: 
          GetSolenoidGroupValue(rspData, sizeRspData); 
          break;
        case ControlCmd.cmdGetAllLEDStatus: 
          GetLEDGroupOutput(rspData, sizeRspData); 
          break;
        #endregion Request Bulck command

        #region Unknown commands
        // These known commands are accepted without any effect: no buffer is filled or read, and
        // nothing is audited.
        case ControlCmd.cmdGetSerialNumber:
        case ControlCmd.cmdGetMajorVersion:
        case ControlCmd.cmdGetMinorVersion:
        case ControlCmd.cmdGetBuildVersion:
        case ControlCmd.cmdGetBootBlockMajorVersion:
        case ControlCmd.cmdGetBootBlockMinorVersion:
        case ControlCmd.cmdGetBootBlockBuildVersion:
        case ControlCmd.cmdGetBlockIDString:
        case ControlCmd.cmdGetBootBlockUniqueID:
        case ControlCmd.cmdGetModuleOperatingMode:
        case ControlCmd.cmdGetModuleOperatingStatus:
        case ControlCmd.cmdGetDiagCalibElapsedTime:
        case ControlCmd.cmdGetTTLRelayOption:
        case ControlCmd.cmdGetTTL1ControlFunction:
        case ControlCmd.cmdGetTTL2ControlFunction:
        case ControlCmd.cmdGetTTL3ControlFunction:
        case ControlCmd.cmdGetTTL4ControlFunction:
        case ControlCmd.cmdGetTTL5ControlFunction:
        case ControlCmd.cmdGetTTL6ControlFunction:
        case ControlCmd.cmdGetTTL7ControlFunction:
        case ControlCmd.cmdGetTTL8ControlFunction:
        case ControlCmd.cmdGetLoadPumpPrevCalVolPerStroke:
        case ControlCmd.cmdGetLoadPumpFacCalVolPerStroke:
        case ControlCmd.cmdGetSolenoid9ControlDevice:
        case ControlCmd.cmdGetDilutePumpPrevCalVolPerStroke:
        case ControlCmd.cmdGetDilutePumpFacCalVolPerStroke:
        case ControlCmd.cmdGetSolenoid10ControlDevice:
        case ControlCmd.cmdGetVesselHeaterCalibOffset:
        case ControlCmd.cmdGetVesselHeaterCalibSlope:
        case ControlCmd.cmdGetVesselHeaterPrevCalibOffset:
        case ControlCmd.cmdGetVesselHeaterPrevCalibSlope:
        case ControlCmd.cmdGetVesselHeaterFactoryCalibOffset:
        case ControlCmd.cmdGetVesselHeaterFactoryCalibSlope:
        case ControlCmd.cmdGetVialCoolerCalibOffset:
        case ControlCmd.cmdGetVialCoolerCalibSlope:
        case ControlCmd.cmdGetVialCoolerPrevCalibOffset:
        case ControlCmd.cmdGetVialCoolerPrevCalibSlope:
        case ControlCmd.cmdGetVialCoolerFactoryCalibOffset:
        case ControlCmd.cmdGetVialCoolerFactoryCalibSlope:
        case ControlCmd.cmdGetFlowSensor1CalibOffset:
        case ControlCmd.cmdGetFlowSensor1CalibSlope:
        case ControlCmd.cmdGetFlowSensor1PrevCalibOffset:
        case ControlCmd.cmdGetFlowSensor1PrevCalibSlope:
        case ControlCmd.cmdGetFlowSensor1FactoryCalibOffset:
        case ControlCmd.cmdGetFlowSensor1FactoryCalibSlope:
        case ControlCmd.cmdGetFlowSensor2CalibOffset:
        case ControlCmd.cmdGetFlowSensor2CalibSlope:
        case ControlCmd.cmdGetFlowSensor2PrevCalibOffset:
        case ControlCmd.cmdGetFlowSensor2PrevCalibSlope:
        case ControlCmd.cmdGetFlowSensor2FactoryCalibOffset:
        case ControlCmd.cmdGetFlowSensor2FactoryCalibSlope:
        case ControlCmd.cmdGetMixerMotor1SenseAnalogInput4:
        case ControlCmd.cmdGetMixerMotor2SpeedValue:
        case ControlCmd.cmdGetPressureTransducerType1CalibOffset:
        case ControlCmd.cmdGetPressureTransducerType1CalibSlope:
        case ControlCmd.cmdGetPressureTransducerType1PrevCalibOffset:
        case ControlCmd.cmdGetPressureTransducerType1PrevCalibSlope:
        case ControlCmd.cmdGetPressureTransducerType1FactoryCalibOffset:
        case ControlCmd.cmdGetPressureTransducerType1FactoryCalibSlope:
        case ControlCmd.cmdGetLED1Status:
        case ControlCmd.cmdGetLED2Status:
        case ControlCmd.cmdGetLED3Status:
        case ControlCmd.cmdGetLED4Status:
        case ControlCmd.cmdGetLED5Status:
        case ControlCmd.cmdGetLED6Status:
        case ControlCmd.cmdGetAnalogInput1CalibOffset:
        case ControlCmd.cmdGetAnalogInput1CalibSlope:
        case ControlCmd.cmdGetAnalogInput1PrevCalibOffset:
        case ControlCmd.cmdGetAnalogInput1PrevCalibSlope:
        case ControlCmd.cmdGetAnalogInput1DefCalibOffset:
        case ControlCmd.cmdGetAnalogInput1DefCalibSlope:
        case ControlCmd.cmdGetAnalogInput2CalibOffset:
        case ControlCmd.cmdGetAnalogInput2CalibSlope:
        case ControlCmd.cmdGetAnalogInput2PrevCalibOffset:
        case ControlCmd.cmdGetAnalogInput2PrevCalibSlope:
        case ControlCmd.cmdGetAnalogInput2DefCalibOffset:
        case ControlCmd.cmdGetAnalogInput2DefCalibSlope:
        case ControlCmd.cmdGetAnalogInput3CalibOffset:
        case ControlCmd.cmdGetAnalogInput3CalibSlope:
        case ControlCmd.cmdGetAnalogInput3PrevCalibOffset:
        case ControlCmd.cmdGetAnalogInput3PrevCalibSlope:
        case ControlCmd.cmdGetAnalogInput3DefCalibOffset:
        case ControlCmd.cmdGetAnalogInput3DefCalibSlope:
        case ControlCmd.cmdGetAnalogInput4CalibOffset:
        case ControlCmd.cmdGetAnalogInput4CalibSlope:
        case ControlCmd.cmdGetAnalogInput4PrevCalibOffset:
        case ControlCmd.cmdGetAnalogInput4PrevCalibSlope:
        case ControlCmd.cmdGetAnalogInput4DefCalibOffset:
        case ControlCmd.cmdGetAnalogInput4DefCalibSlope:
        case ControlCmd.cmdGetA1BoardOption:
        case ControlCmd.cmdGetA2BoardOption:
        case ControlCmd.cmdGetAmbientTempOffsetCalibration:
        case ControlCmd.cmdGetAmbientTempSlopeCalibration:
        case ControlCmd.cmdGetAmbientTempPrevOffsetCalibration:
        case ControlCmd.cmdGetAmbientTempPrevSlopeCalibration:
        case ControlCmd.cmdGetAmbientTempFacOffsetCalibration:
        case ControlCmd.cmdGetAmbientTempFacSlopeCalibration:
        case ControlCmd.cmdGetEnclosureTempOffsetCalibration:
        case ControlCmd.cmdGetEnclosureTempSlopeCalibration:
        case ControlCmd.cmdGetEnclosureTempPrevOffsetCalibration:
        case ControlCmd.cmdGetEnclosureTempPrevSlopeCalibration:
        case ControlCmd.cmdGetEnclosureTempFacOffsetCalibration:
        case ControlCmd.cmdGetEnclosureTempFacSlopeCalibration:
        case ControlCmd.cmdSetSerialNumber:
        case ControlCmd.cmdSetTTL1ControlFunction:
        case ControlCmd.cmdSetTTL2ControlFunction:
        case ControlCmd.cmdSetTTL3ControlFunction:
        case ControlCmd.cmdSetTTL4ControlFunction:
        case ControlCmd.cmdSetTTL5ControlFunction:
        case ControlCmd.cmdSetTTL6ControlFunction:
        case ControlCmd.cmdSetTTL7ControlFunction:
        case ControlCmd.cmdSetTTL8ControlFunction:
        case ControlCmd.cmdSetLoadPumpPrevCalVolPerStroke:
        case ControlCmd.cmdSetLoadPumpFacCalVolPerStroke:
        case ControlCmd.cmdSetSolenoid9ControlDevice:
        case ControlCmd.cmdSetDilutePumpPrevCalVolPerStroke:
        case ControlCmd.cmdSetDilutePumpFacCalVolPerStroke:
        case ControlCmd.cmdSetSolenoid10ControlDevice:
        case ControlCmd.cmdSetVesselHeaterCalibOffset:
        case ControlCmd.cmdSetVesselHeaterCalibSlope:
        case ControlCmd.cmdSetVesselHeaterPrevCalibOffset:
        case ControlCmd.cmdSetVesselHeaterPrevCalibSlope:
        case ControlCmd.cmdSetVesselHeaterFactoryCalibOffset:
        case ControlCmd.cmdSetVesselHeaterFactoryCalibSlope:
        case ControlCmd.cmdSetVialCoolerCalibOffset:
        case ControlCmd.cmdSetVialCoolerCalibSlope:
        case ControlCmd.cmdSetVialCoolerPrevCalibOffset:
        case ControlCmd.cmdSetVialCoolerPrevCalibSlope:
        case ControlCmd.cmdSetVialCoolerFactoryCalibOffset:
        case ControlCmd.cmdSetVialCoolerFactoryCalibSlope:
        case ControlCmd.cmdSetFlowSensor1CalibOffset:
        case ControlCmd.cmdSetFlowSensor1CalibSlope:
        case ControlCmd.cmdSetFlowSensor1PrevCalibOffset:
        case ControlCmd.cmdSetFlowSensor1PrevCalibSlope:
        case ControlCmd.cmdSetFlowSensor1FactoryCalibOffset:
        case ControlCmd.cmdSetFlowSensor1FactoryCalibSlope:
        case ControlCmd.cmdSetFlowSensor2CalibOffset:
        case ControlCmd.cmdSetFlowSensor2CalibSlope:
        case ControlCmd.cmdSetFlowSensor2PrevCalibOffset:
        case ControlCmd.cmdSetFlowSensor2PrevCalibSlope:
        case ControlCmd.cmdSetFlowSensor2FactoryCalibOffset:
        case ControlCmd.cmdSetFlowSensor2FactoryCalibSlope:
        case ControlCmd.cmdSetMixerMotor1SenseAnalogInput4:
        case ControlCmd.cmdSetPressureTransducerType1CalibOffset:
        case ControlCmd.cmdSetPressureTransducerType1CalibSlope:
        case ControlCmd.cmdSetPressureTransducerType1PrevCalibOffset:
        case ControlCmd.cmdSetPressureTransducerType1PrevCalibSlope:
        case ControlCmd.cmdSetPressureTransducerType1FactoryCalibOffset:
        case ControlCmd.cmdSetPressureTransducerType1FactoryCalibSlope:
        case ControlCmd.cmdSetLED1Status:
        case ControlCmd.cmdSetLED2Status:
        case ControlCmd.cmdSetLED3Status:
        case ControlCmd.cmdSetLED4Status:
        case ControlCmd.cmdSetLED5Status:
        case ControlCmd.cmdSetLED6Status:
        case ControlCmd.cmdSetAnalogInput1CalibOffset:
        case ControlCmd.cmdSetAnalogInput1CalibSlope:
        case ControlCmd.cmdSetAnalogInput1PrevCalibOffset:
        case ControlCmd.cmdSetAnalogInput1PrevCalibSlope:
        case ControlCmd.cmdSetAnalogInput1DefCalibOffset:
        case ControlCmd.cmdSetAnalogInput1DefCalibSlope:
        case ControlCmd.cmdSetAnalogInput2CalibOffset:
        case ControlCmd.cmdSetAnalogInput2CalibSlope:
        case ControlCmd.cmdSetAnalogInput2PrevCalibOffset:
        case ControlCmd.cmdSetAnalogInput2PrevCalibSlope:
        case ControlCmd.cmdSetAnalogInput2DefCalibOffset:
        case ControlCmd.cmdSetAnalogInput2DefCalibSlope:
        case ControlCmd.cmdSetAnalogInput3CalibOffset:
        case ControlCmd.cmdSetAnalogInput3CalibSlope:
        case ControlCmd.cmdSetAnalogInput3PrevCalibOffset:
        case ControlCmd.cmdSetAnalogInput3PrevCalibSlope:
        case ControlCmd.cmdSetAnalogInput3DefCalibOffset:
        case ControlCmd.cmdSetAnalogInput3DefCalibSlope:
        case ControlCmd.cmdSetAnalogInput4CalibOffset:
        case ControlCmd.cmdSetAnalogInput4CalibSlope:
        case ControlCmd.cmdSetAnalogInput4PrevCalibOffset:
        case ControlCmd.cmdSetAnalogInput4PrevCalibSlope:
        case ControlCmd.cmdSetAnalogInput4DefCalibOffset:
        case ControlCmd.cmdSetAnalogInput4DefCalibSlope:
        case ControlCmd.cmdSetAmbientTempOffsetCalibration:
        case ControlCmd.cmdSetAmbientTempSlopeCalibration:
        case ControlCmd.cmdSetAmbientTempPrevOffsetCalibration:
        case ControlCmd.cmdSetAmbientTempPrevSlopeCalibration:
        case ControlCmd.cmdSetAmbientTempFacOffsetCalibration:
        case ControlCmd.cmdSetAmbientTempFacSlopeCalibration:
        case ControlCmd.cmdSetEnclosureTempOffsetCalibration:
        case ControlCmd.cmdSetEnclosureTempSlopeCalibration:
        case ControlCmd.cmdSetEnclosureTempPrevOffsetCalibration:
        case ControlCmd.cmdSetEnclosureTempPrevSlopeCalibration:
        case ControlCmd.cmdSetEnclosureTempFacOffsetCalibration:
        case ControlCmd.cmdSetEnclosureTempFacSlopeCalibration:
        case ControlCmd.cmdGetErrorStatus:
        case ControlCmd.cmdGetCommonHardwareOption:
        case ControlCmd.cmdGetA1A2HardwareOption:
          #endregion
          break;

        // Only values not listed in any case reach here. They are audited at Normal level, and the
        // call still returns normally.
        default:
          {
            // Formats the code in hexadecimal; for example, subCmd 0x1A3 produces "Unknown
            // Command:1A3".
            msg = String.Format("Unknown Command:{0:X}", subCmd);
            Driver.Main.Device.AuditMessage(AuditLevel.Normal, msg);
          }
          break;
      }
    }
    #endregion

    #region Send return command data
    /// <summary>
    /// Sends no data, so set handlers see null cmdData and store nothing. Only commands that need
    /// no payload, such as the calibration triggers, take effect.
    /// </summary>
    public void Send(ushort subCmd)
    {
      Transmit(subCmd, null, 0, null, 0, 0);
    }

    /// <summary>
    /// The size is the full array length; data must not be null. More than four bytes leave the
    /// scratch-based setters unchanged, while the calibration set commands accept up to eight.
    /// </summary>
    public void Send(ushort subCmd, byte[] data)
    {
      uint size = (uint)(data.Length);
      Transmit(subCmd, data, size, null, 0, 0);
    }

    /// <summary>
    /// BitConverter uses the machine's byte order, and SetValue zero-fills the two high bytes. On a
    /// little-endian machine the integer setters therefore receive the ushort value unchanged.
    /// </summary>
    public void Send(ushort subCmd, ushort data)
    {
      uint size = sizeof(ushort);
      byte[] cmdData = BitConverter.GetBytes(data);
      Transmit(subCmd, cmdData, size, null, 0, 0);
    }

    /// <summary>
    /// Four float bytes fill the whole scratch, so float setters receive exactly this value.
    /// </summary>
    public void Send(ushort subCmd, float data)
    {
      uint size = sizeof(float);
      byte[] cmdData = BitConverter.GetBytes(data);
      Transmit(subCmd, cmdData, size, null, 0, 0);
    }

    /// <summary>
    /// Eight bytes exceed the four SetValue accepts, so scratch-based setters keep the previous
    /// scratch value. The calibration set commands copy all eight bytes.
    /// </summary>
    public void Send(ushort subCmd, long data)
    {
      uint size = sizeof(long);
      byte[] cmdData = BitConverter.GetBytes(data);
      Transmit(subCmd, cmdData, size, null, 0, 0);
    }

    /// <summary>
    /// Behaves like the long overload: eight bytes, usable in full only by the calibration set
    /// commands.
    /// </summary>
    public void Send(ushort subCmd, ulong data)
    {
      uint size = sizeof(ulong);
      byte[] cmdData = BitConverter.GetBytes(data);
      Transmit(subCmd, cmdData, size, null, 0, 0);
    }
    #endregion
  }
}
