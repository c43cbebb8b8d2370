/*
 * Emulates the instrument's text-command link inside the process, so the driver can run without
 * hardware. The Send overloads answer each command string at once by passing a fixed or
 * state-based reply to Driver.OnTextModeResponse; setters check ranges and then update private
 * fields that later query replies echo. Connect starts a writer thread that drains Driver.Main's
 * send queue and a reader thread that replays timestamped responses from a binary demo file and
 * calls DoPoll every PollIntervalMs. A nonzero CAD:DATA,SET opens the demo file and
 * CleanupDemoReader closes it; both, and the reader loop, lock on this instance, with m_mayRead
 * gating replay. Attach must come before Connect or any Send, because the Driver property reads
 * the field Attach sets.
 */
namespace Mivotor.CoronaVeo
{
	using System;
  using System.IO;
  using System.Threading;
  using System.Collections;
  using System.Globalization;
  using Mivotor.Torrerix.Symbols;
  using Mivotor.CoronaVeo.Properties;

  /// <summary>
  /// Emulates communication with Corona
  /// </summary>
  internal class Corona_Comm_Emul : ICorona_Comm, System.IDisposable
  {
    
    /// <summary>
    /// Thread for processing the queue of frames to be sent
    /// </summary>
    private class CoronaWriter
    {
      /// <summary>
      /// Loop flag for FrameSendThread; Stop clears it and the loop exits after finishing its
      /// current pass.
      /// </summary>
      private bool m_keepgoing;
      private readonly Corona_Comm_Emul m_comm;

      /// <summary>
      /// Keeps the owning emulator so the thread can reach Driver. The flag starts true so a thread
      /// started right after construction enters its loop.
      /// </summary>
      public CoronaWriter(Corona_Comm_Emul comm)
      {
        m_comm = comm;
        m_keepgoing = true;
      }

      public void Stop()
      {
        m_keepgoing = false;
      }

      /// <summary>
      /// Body of m_writerThread. Each pass asks Driver.Main to process its send queue, then sleeps
      /// about 10 ms, until Stop is called. Any exception is audited, with the message at Error and
      /// the stack trace at Debug. It then ends the loop and asks the DDK to disconnect.
      /// </summary>
      public void FrameSendThread()
      {
        while (m_keepgoing)
        {
          try
          {
            // The 10 ms sleep keeps the loop from spinning when the queue is empty; it also bounds
            // how long Disconnect's Join waits for this thread.
            m_comm.Driver.Main.ProcessSendQueue();
            Thread.Sleep(10);
          }
          catch (Exception e)
          {
            m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Error, e.Message);
            m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Debug, Resources.Exception_writer_thread + e.StackTrace);
            // The flag is cleared before the disconnect call, so the loop does not run again after
            // this catch, whatever the disconnect does.
            Stop();
            // The exception might happen after we disconnected, which won't work 
            m_comm.Driver.DDK.Disconnect();
          }
        }
      }
    }

    /// <summary>
    /// Thread for handling frames sent by the instrument
    /// </summary>
    private class CoronaReader
    {
      /// <summary>
      /// Loop flag for FrameReadThread; Stop clears it and the loop exits after finishing its
      /// current pass.
      /// </summary>
      private bool m_keepgoing;
      private readonly Corona_Comm_Emul m_comm;

      /// <summary>
      /// Keeps the owning emulator so the thread can reach the demo-file fields and Driver; the
      /// flag starts true so the loop runs.
      /// </summary>
      public CoronaReader(Corona_Comm_Emul comm)
      {
        m_comm = comm;
        m_keepgoing = true;
      }

      public void Stop()
      {
        m_keepgoing = false;
      }

      /// <summary>
      /// Body of m_readerThread. Under the emulator's lock, it sends every demo-file response whose
      /// time has come. Outside the lock, it calls DoPoll once PollIntervalMs has passed since the
      /// last poll. It then sleeps about 10 ms before the next pass.
      /// </summary>
      public void FrameReadThread()
      {
        // keep track of when we last 'polled' the main chromatogram
        System.DateTime lastpoll = System.DateTime.Now;

        while (m_keepgoing)
        {
          try
          {
            /**** Here we read frames from the demo file (if there is one) ****/
            lock (m_comm)
            {
              // No file means replay is skipped, but polling below still runs. StartDemoDataStream
              // sets m_mayRead only after all replay state is ready, and CleanupDemoReader clears
              // it.
              if ((m_comm.m_demoReader != null) && m_comm.m_mayRead)
              {
                // the two parts are separated in the file: (a) a response (message,status,datafield) and
                // (b) a timestamp denoting when to send the response
                // The responses are binary-serialized by the Emulator class, and the timestamp since
                // we don't use the .Net serialization, we read everything explicitly here

                bool didsomething;
                // The loop repeats while a frame was handled, so several due frames go out within
                // one lock hold. It stops at the first frame whose time is still ahead.
                do
                {
                  // A variable 'didsomething' is used to avoid calling DoPoll() more often than strictly
                  // necessary; basically we read all responses and then only call DoPoll() once
                  didsomething = false;

                  // Compares wall-clock time since start with the frame's offset from the first
                  // frame. Example: the stream started 2.5 s ago and the next frame is 2.0 s after
                  // the first, so 2.5 > 2.0 and it is sent now; a frame at 3.0 s waits for a later
                  // pass.
                  TimeSpan sincestart = DateTime.Now - m_comm.m_demoStartTime;
                  TimeSpan timesincestart = m_comm.m_demoCurrentFrameTime - m_comm.m_demoFirstFrameTime;
                  if (sincestart > timesincestart)
                  {
                    // the time to send the next response has come, read the response
                    int datafield = m_comm.m_demoReader.ReadInt32();
                    // Each record begins with an Int32. Only a negative value is followed by a
                    // string, which goes to Driver as a text-mode response. A non-negative value
                    // carries nothing more and is dropped.
                    if (datafield < 0)
                    {
                      // We currently don't know how to handle datafields;
                      // the emulator software emitted them for a number of commands but we ignore them for now
                      string msg = m_comm.m_demoReader.ReadString();
                      m_comm.Driver.OnTextModeResponse(msg);
                    }
                    // read next timestamp
                    try
                    {
                      // The timestamp after each record tells when the following record is due.
                      // The loop offset is added so that timestamps keep rising after the file
                      // wraps.
                      long nextframetime = m_comm.m_demoReader.ReadInt64();
                      // m_demoCurrentFrameTime includes the loop offset. Because of this,
                      // timesincestart at a wrap already contains the earlier offset, and the
                      // offset keeps growing from wrap to wrap.
                      m_comm.m_demoCurrentFrameTime = DateTime.FromBinary(nextframetime) + m_comm.m_demoLoopOffset;
                    }
                    catch (System.IO.EndOfStreamException)
                    {
                      // hit end of input file
                      // instead of ending input, start from the top but with a time-offset so that
                      // we don't replay the same messages again
                      m_comm.m_demoLoopOffset = timesincestart;
                      // Example: the file's timestamps run 0 s, 1 s … 60 s. At the end the offset
                      // becomes 60 s. After the rewind, the first record is sent at once. The next
                      // one is then due at 1 + 60 = 61 s after start, and the offset becomes 120 s
                      // after the second pass.
                      m_comm.m_demoReader.BaseStream.Seek(0, SeekOrigin.Begin);
                      // Skips the leading timestamp, because its record is the next one read and
                      // is treated as due immediately.
                      m_comm.m_demoReader.ReadInt64();
                      // Clears Driver.Main's hour counter and its previous minute and timestamp
                      // values before the data repeats from the top of the file.
                      m_comm.Driver.Main.m_hours = 0;
                      m_comm.Driver.Main.m_previousMinutes = null;
                      m_comm.Driver.Main.m_previousTimestampMs = null;
                    }
                    // Marks progress so the do loop checks the next timestamp at once instead of
                    // waiting for the next 10 ms pass.
                    didsomething = true;
                  }
                }
                while (didsomething);
              }
            }

            // Example: with PollIntervalMs at 500, DoPoll runs roughly every 500 ms, late by up to
            // one 10 ms sleep plus replay time. This check runs outside the lock, so a stalled
            // file does not block polling.
            bool polltime = (DateTime.Now - lastpoll).TotalMilliseconds > m_comm.Driver.PollIntervalMs;
            if (polltime)
            {
              m_comm.Driver.Main.DoPoll();  // we don't read channel data, so we must poll to correctly timestamp signal datastreams
              // retry the poll every PollIntervalMs
              lastpoll = DateTime.Now;
            }

            // Paces the loop; it also bounds how long Disconnect's Join waits for this thread.
            Thread.Sleep(10);
          }
          catch (System.IO.EndOfStreamException e)
          {
            // Reached when ReadInt32 or ReadString hits the end mid-record; the timestamp read
            // handles its own end-of-file by rewinding.
            m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Warning, e.Message);
            // The loop is not stopped here. Once the reader is cleaned up, m_demoReader is null,
            // so replay stops while polling goes on.
            m_comm.Driver.NoMoreData();
            m_comm.CleanupDemoReader();
          }
          catch (Exception e)
          {
            // Any other failure is audited, with the message at Error and the stack trace at
            // Debug; the thread then stops and requests a disconnect, as the writer does.
            m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Error, e.Message);
            m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Debug, Resources.Exception_reader_thread + e.StackTrace);
            Stop();
            // The exception might happen after we disconnected, which won't work 
            m_comm.Driver.DDK.Disconnect();
          }
        }
      }
    }

    
    /// <summary>
    /// Set only by Attach and read through the Driver property; it is null until then.
    /// </summary>
    private Driver m_driver;
    /// <summary>
    /// Created by Connect with the thread that runs it; Disconnect stops this object and joins the
    /// thread.
    /// </summary>
    private CoronaWriter m_writer;
    private Thread m_writerThread;
    /// <summary>
    /// Created by Connect with the thread that runs it; Disconnect stops this object and joins the
    /// thread.
    /// </summary>
    private CoronaReader m_reader;
    private Thread m_readerThread;

    // number of channels being acquired
    ArrayList m_runningChannels;


		/***** input bits for the CAD:FETCH,STATUS reply *****/
    const int Inputs = 255;

    /***** stuff for SYSTEM:CONTACT? reply *****/
    int m_contacts;

    // pressure regulator mode:
    // returned by SYSTEM:GAS_REG? MODE","","", 0 = sec 1= prim
    int m_gasRegMode;

    // alarm-skip flag
    int m_alarmSkip;


    /***** stuff for SYSTEM:DRAIN_PUMP? reply *****/
    int m_drainPumpSpeed;

    /***** stuff for the CAD:DOWLOAD (and later CAD:RANGE?) reply *****/
    int m_gain = 15, m_filter = 5;
    /// <summary>
    /// Offset reported by CAD:DOWNLOAD queries. Only a CAD:DOWNLOAD set with all parts in range
    /// changes it, within -50..50; it starts at 0.
    /// </summary>
    int m_off;

    // sense bit flags: 2: Cad2 gas 3 = Aux gas, 4= Pumping, 5=Su, 6 = da, 7=dv
    int m_bflag = 10;

    /***** stuff for the SYSTEM,FLOW? reply *****/
    int m_detectFlow = 1;

    /***** stuff for the SYSTEM,EVAP_HEAT,POWER? and  SYSTEM,EVAP_HEAT,TEMP? : EvapTempSensor & EvapPowerSensor *****/
    int m_trapPower = 1; // 1=on, 0=off
    /// <summary>
    /// Reported by SYSTEM:EVAP_HEAT,POWER queries; the setter accepts only 0 or 1.
    /// </summary>
    int m_evapPower = 1; // 1=on, 0 = off
    /// <summary>
    /// The default of 35 is one of the two values the setter accepts when IsCoronaVeoSD() is true,
    /// and it also lies within the 20..100 range used when IsCoronaVeoRS() is true.
    /// </summary>
    int m_evapTemp = 35;

    /***** stuff for the SYSTEM,ENG_HEAT,POWER? and SYSTEM,ENG_HEAT,TEMP? : EngTempSensor/EngPowerSensor *****/
    // power control status of the channel. 1 = on, 0 = off.
    int m_enginePower = 1;
    /// <summary>
    /// The default of 40 lies within the setter's 20..50 range; this value is also field 17 of the
    /// extended CAD:FETCH,STATUS reply.
    /// </summary>
    int m_engineTemp = 40;

    /* power coflog control functions  for SYSTEM:REMOTE,POWERFACTOR? query */
    double m_powerFunction = 1.0;

    /* Gas regulator pressure options.  Default for reservoir is 60 psi. */
    double m_gasReg = 60.0;

    /// <summary>
    /// Percentage that scales m_gasReg in CAD:FETCH,STATUS replies only while m_gasRegMode is 1.
    /// Example: 60.0 × 75 / 100 gives a reported 45.0.
    /// </summary>
    int m_gasRegMicroLcFactor = 75; // percent related to the Aux line + 75%

    /*  Signal calibration factor constants for calibrated/uncalibrated CAD query SYSTEM:SIG_CAL */
    readonly double m_SignalCalibrationFactor = 1.0;

		/***** stuff for the spray-chamber drain pump: query: SYSTEM:DRAIN_PUMP,STATUS? *****/
		int m_drainPump = 1;

    // The power coflog electrofactor
    int m_electrofactor = 500000;

    // power/linear conflog proportion (electro spray no Heat = 50%)
    readonly double m_powerfactor_ratio = 1.5; /* value = 1.5 for 75% proportion */

    /*****************************************************************************/
		/* Lower level device communication stuff***/
    public Corona_Comm_Emul()
    {
    }

    /// <summary>
    /// Calling Attach again replaces the driver and starts a new, empty channel list, dropping any
    /// running-channel count.
    /// </summary>
    public void Attach(Driver drv)
    {
      m_driver = drv;
      m_runningChannels = new ArrayList();
    }

    /// <summary>
    /// Releases nothing. The threads stop only through Disconnect, and the demo file closes only
    /// through CleanupDemoReader or Dispose.
    /// </summary>
    public void Detach()
    {
    }

    /// <summary>
    /// Both threads reach Driver at once, so Attach must already have run. The reader starts before
    /// the writer.
    /// </summary>
    public void Connect()
    {
      m_reader = new CoronaReader(this);
      m_readerThread = new Thread(m_reader.FrameReadThread);
      m_readerThread.Name = "Corona.Driver.Corona_Comm_Emul.ReaderThread";
      m_readerThread.Start();

      m_writer = new CoronaWriter(this);
      m_writerThread = new Thread(m_writer.FrameSendThread);
      m_writerThread.Name = "Corona.Driver.Corona_Comm_Emul.WriterThread";
      m_writerThread.Start();
    }

    /// <summary>
    /// Stops and joins the writer first, then the reader; each Join waits for the thread's current
    /// pass and 10 ms sleep. The demo file is left open here.
    /// </summary>
    public void Disconnect()
    {
      m_writer.Stop();
      m_writerThread.Join();
      m_reader.Stop();
      m_readerThread.Join();
    }
    
    /// <summary>
    /// Handles commands without a parameter. Two prefixes are dropped with no reply; exact ids get
    /// fixed or state-based replies; anything else falls to the default branch. Each reply goes to
    /// Driver.OnTextModeResponse on the calling thread before Send returns.
    /// </summary>
    public void Send( string id)
    {
      // ignore the alarm manual "clear error" for now
      if (id.StartsWith("SYSTEM:CLOCK,", StringComparison.Ordinal))
        return;
      // in DUSA/DUDR section
      if (id.StartsWith("RAW:MANUAL,ERASE_S,", StringComparison.Ordinal))
        return;


      // Matching is exact and case-sensitive; an id with extra spaces or a different case reaches
      // the default branch.
      switch (id)
      {
        case "SYSTEM:REMOTE,VERSION":
          string xx = "X"; // unknown
          if (Driver.Cfg.IsCoronaVeoRS())
            xx = "A";
          // The second check runs after the first, so if both configuration checks are true the
          // reply carries "B".
          if (Driver.Cfg.IsCoronaVeoSD())
            xx = "B";
          Driver.OnTextModeResponse("SYSTEM,REMOTE,VERSION,11.22.33,0," + xx + ",CadSN,CadRev,0xCAD3");
          break;

        case "SYSTEM:LOGIC,RESET":
          Driver.OnTextModeResponse("SYSTEM,LOGIC,RESET,--none--,--none--,--none--,--none--,--none--,--none--,--none--,--none--");
          break;

        case "SYSTEM:LOGIC,NUMBERS":
          Driver.OnTextModeResponse("SYSTEM,LOGIC,NUMBERS,LogBoardSN,LogBoardRev,CadSN,CadRev,NebSN,SpraySN,Serial1,Serial2");
          break;

        case "SYSTEM:ENGINE,SERIAL":
          Driver.OnTextModeResponse("SYSTEM,ENGINE,SERIAL,EngSN");
          break;

        case "SYSTEM:ENGINE,UNITY,GET":
          Driver.OnTextModeResponse("SYSTEM,ENGINE,UNITY,GET,19.672,fhardfactor,zoffset");
          break;

        // Set and reset commands are accepted silently; no reply is sent for them.
        case "SYSTEM:ENGINE,UNITY,SET":
          break;

        case "SYSTEM:ENGINE,UNITY,RESET":
          break;

        case "SYSTEM:SAVE,FACT":
          Driver.OnTextModeResponse("SYSTEM,SAVE,FACT");
          break;

        case "SYSTEM:STATUS":
          Driver.OnTextModeResponse("SYSTEM,STATUS,1000,8,0,0");
          break;

        case "SYSTEM:SELFTEST":
          Driver.OnTextModeResponse("SYSTEM,SELFTEST,0,1000");
          break;

        case "SYSTEM:REMOTE,NORM":
          Driver.OnTextModeResponse("SYSTEM,REMOTE,NORM,0");
          break;

        case "SYSTEM:REMOTE,LOCK":
          Driver.OnTextModeResponse("SYSTEM,REMOTE,LOCK,0");
          break;

        case "SYSTEM:GAS":
          Driver.OnTextModeResponse("SYSTEM,GAS,1");
          break;

        case "SYSTEM:EVAP_HEAT,TEMP":
          // Replies built from fields echo whatever the Send(string, int) setters last stored,
          // formatted with the invariant culture.
          Driver.OnTextModeResponse("SYSTEM,EVAP_HEAT,TEMP," + m_evapTemp.ToString(CultureInfo.InvariantCulture));
          break;

        case "SYSTEM:EVAP_HEAT,CONTROL,H_GAIN":
          Driver.OnTextModeResponse("SYSTEM,EVAP_HEAT,CONTROL,H_GAIN,0");
          break;

        case "SYSTEM:EVAP_HEAT,CONTROL,H_DAMP":
          Driver.OnTextModeResponse("SYSTEM,EVAP_HEAT,CONTROL,H_DAMP,0");
          break;

        case "SYSTEM:EVAP_HEAT,CONTROL,ON_TIME":
          Driver.OnTextModeResponse("SYSTEM,EVAP_HEAT,CONTROL,ON_TIME,0");
          break;

        case "SYSTEM:EVAP_HEAT,DISPLAY":
          Driver.OnTextModeResponse("SYSTEM,EVAP_HEAT,DISPLAY," + m_evapTemp.ToString(CultureInfo.InvariantCulture) + ",\"\"");
          break;

        case "SYSTEM:EVAP_HEAT,STATUS":
          Driver.OnTextModeResponse("SYSTEM,EVAP_HEAT,STATUS,1");
          break;

        case "SYSTEM:EVAP_HEAT,POWER":
          Driver.OnTextModeResponse("SYSTEM,EVAP_HEAT,POWER," + m_evapPower.ToString(CultureInfo.InvariantCulture));
          break;

        case "SYSTEM:TRAP,POWER":
          Driver.OnTextModeResponse("SYSTEM,TRAP,POWER," + m_trapPower.ToString(CultureInfo.InvariantCulture));
          break;


        case "SYSTEM:ENG_HEAT,TEMP":
          Driver.OnTextModeResponse("SYSTEM,ENG_HEAT,TEMP," + m_engineTemp.ToString(CultureInfo.InvariantCulture));
          break;

        case "SYSTEM:ENG_HEAT,CONTROL,H_GAIN":
          Driver.OnTextModeResponse("SYSTEM,ENG_HEAT,CONTROL,H_GAIN,0");
          break;

        case "SYSTEM:ENG_HEAT,CONTROL,H_DAMP":
          Driver.OnTextModeResponse("SYSTEM,ENG_HEAT,CONTROL,H_DAMP,0");
          break;

        case "SYSTEM:ENG_HEAT,CONTROL,ON_TIME":
          Driver.OnTextModeResponse("SYSTEM,ENG_HEAT,CONTROL,ON_TIME,0");
          break;

        case "SYSTEM:ENG_HEAT,DISPLAY":
          Driver.OnTextModeResponse("SYSTEM,ENG_HEAT,DISPLAY," + m_engineTemp.ToString(CultureInfo.InvariantCulture) + ",\"\"");
          break;

        case "SYSTEM:ENG_HEAT,STATUS":
          Driver.OnTextModeResponse("SYSTEM,ENG_HEAT,STATUS,1");
          break;

        case "SYSTEM:ENG_HEAT,POWER":
          Driver.OnTextModeResponse("SYSTEM,ENG_HEAT,POWER," + m_enginePower.ToString(CultureInfo.InvariantCulture));
          break;

        case "SYSTEM:CONTACT,1":
          // The reply is fixed at 0. The m_contacts bits changed by the setter appear only in
          // CAD:FETCH,STATUS replies.
          Driver.OnTextModeResponse("SYSTEM,CONTACT,1,0");
          break;

        case "SYSTEM:CONTACT,2":
          Driver.OnTextModeResponse("SYSTEM,CONTACT,2,0");
          break;

        case "SYSTEM:FLOW":
          Driver.OnTextModeResponse("SYSTEM,FLOW," + m_detectFlow.ToString(CultureInfo.InvariantCulture));
          break;

        case "SYSTEM:REMOTE,POWERFACTOR":
          Driver.OnTextModeResponse("SYSTEM,REMOTE,POWERFACTOR," + m_powerFunction.ToString(CultureInfo.InvariantCulture));
          break;

        case "CAD:AUTOZ":
          Driver.OnTextModeResponse("CAD,AUTOZ,0");
          break;

        case "CAD:DATA,SET":
          Driver.OnTextModeResponse("CAD,DATA,SET,0");
          break;

        case "CAD:DOWNLOAD":
          // With the defaults the reply is "CAD,DOWNLOAD,0,15,5,0": port 0, then gain, filter and
          // offset as last stored by the CAD:DOWNLOAD setter.
          Driver.OnTextModeResponse("CAD,DOWNLOAD,0," + m_gain.ToString(CultureInfo.InvariantCulture) + "," + m_filter.ToString(CultureInfo.InvariantCulture) + "," + m_off.ToString(CultureInfo.InvariantCulture));
          break;

        case "CAD:RANGE":
          Driver.OnTextModeResponse("CAD,RANGE," + m_gain.ToString(CultureInfo.InvariantCulture));
          break;

        case "CAD:FILTER":
          Driver.OnTextModeResponse("CAD,FILTER," + m_filter.ToString(CultureInfo.InvariantCulture));
          break;

        case "CAD:GAS":
          Driver.OnTextModeResponse("CAD,GAS,1");
          break;

        case "SYSTEM:GAS_REG,PRESSURE":
          Driver.OnTextModeResponse("SYSTEM,GAS_REG,PRESSURE," + m_gasReg.ToString(CultureInfo.InvariantCulture));
          break;

        case "SYSTEM:GAS_REG,DISPLAY":
          Driver.OnTextModeResponse("SYSTEM,GAS_REG,DISPLAY," + m_gasReg.ToString(CultureInfo.InvariantCulture));
          break;

        case "SYSTEM:GAS_REG,DUAL_FLOW,FACTOR":
          Driver.OnTextModeResponse("SYSTEM,GAS_REG,DUAL_FLOW,FACTOR," + m_gasRegMicroLcFactor.ToString(CultureInfo.InvariantCulture));
          break;

        case "SYSTEM:GAS_REG,DUAL_FLOW,MODE":
          Driver.OnTextModeResponse("SYSTEM,GAS_REG,DUAL_FLOW,MODE," + m_gasRegMode.ToString(CultureInfo.InvariantCulture));
          break;

        case "SYSTEM:SIG_CAL,FACTOR":
          Driver.OnTextModeResponse("SYSTEM,SIG_CAL,FACTOR," + m_SignalCalibrationFactor.ToString(CultureInfo.InvariantCulture));
          break;

        case "SYSTEM:ALARM,SKIP":
          Driver.OnTextModeResponse("SYSTEM,ALARM,SKIP," + m_alarmSkip.ToString(CultureInfo.InvariantCulture));
          break;

        case "SYSTEM:CLOCK":
          Driver.OnTextModeResponse("SYSTEM,CLOCK,11,21,2011,18,52,00");
          break;

        case "SYSTEM:PM,DATE":
          Driver.OnTextModeResponse("SYSTEM,PM,DATE,11,21,2012");
          break;

        case "SYSTEM:FILTER,DATE":
          Driver.OnTextModeResponse("SYSTEM,FILTER,DATE,11,21,2013");
          break;


        case "SYSTEM:DRAIN_PUMP,SPEED":
          Driver.OnTextModeResponse("SYSTEM,DRAIN_PUMP,SPEED," + m_drainPumpSpeed.ToString(CultureInfo.InvariantCulture));
          break;

        case "SYSTEM:DRAIN_PUMP,STATUS":
          Driver.OnTextModeResponse("SYSTEM,DRAIN_PUMP,STATUS," + m_drainPump.ToString(CultureInfo.InvariantCulture));
          break;

        case "SYSTEM:REMOTE,ELECTROFACTOR":
          Driver.OnTextModeResponse("SYSTEM,REMOTE,ELECTROFACTOR," + m_electrofactor.ToString(CultureInfo.InvariantCulture));
          break;

        case "SYSTEM:REMOTE,POWERFACTOR_RATIO":
          Driver.OnTextModeResponse("SYSTEM,REMOTE,POWERFACTOR_RATIO," + m_powerfactor_ratio.ToString(CultureInfo.InvariantCulture));
          break;

        case "SYSTEM:FLOOD,DISPLAY":
          Driver.OnTextModeResponse("SYSTEM,FLOOD,DISPLAY,0");
          break;

        case "SYSTEM:LEAK,DISPLAY":
          Driver.OnTextModeResponse("SYSTEM,LEAK,DISPLAY,0");
          break;

        case "SYSTEM:EEPROM,COPYBACKUP":
          break;

        case "SYSTEM:REMOTE,RAW,0":
          break;

        case "SYSTEM:REMOTE,RAW,1":
          break;

        // This label includes a trailing newline, so it matches only an id that ends with that
        // newline.
        case "RAW:MANUAL,CLEAR_ERROR\n":
          break;
        


        default:
          // The exact date queries were matched above, so these branches catch longer ids with the
          // same prefix. Every ':' becomes ',', so "SYSTEM:PM,DATE,X" is echoed as
          // "SYSTEM,PM,DATE,X".
          if (id.StartsWith("SYSTEM:PM,DATE", StringComparison.Ordinal))
            Driver.OnTextModeResponse(id.Replace(':', ','));
          else if (id.StartsWith("SYSTEM:FILTER,DATE", StringComparison.Ordinal))
            Driver.OnTextModeResponse(id.Replace(':', ','));
          else 
            Driver.OnTextModeResponse("ERROR,2,command unknown");
          break;
      }
    }

    /// <summary>
    /// Handles commands with an integer parameter. A value in range is stored, where the command
    /// has a field, and echoed in the reply. A value out of range gets "ERROR,1,parameter out of
    /// range", and an unknown id gets "ERROR,2,command unknown".
    /// </summary>
    public void Send(string id, int value)
    {
      switch (id)
      {
        case "SYSTEM:REMOTE,NORM":
          if (value >= 0 && value <= 1)
            Driver.OnTextModeResponse("SYSTEM,REMOTE,NORM," + value.ToString(CultureInfo.InvariantCulture));
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;

        case "SYSTEM:REMOTE,LOCK":
          if (value >= 0 && value <= 1)
            Driver.OnTextModeResponse("SYSTEM,REMOTE,LOCK," + value.ToString(CultureInfo.InvariantCulture));
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;

        case "SYSTEM:GAS":
          // Both bounds are 0, so only 0 passes. The branch clears bit value 2 of m_bflag and
          // echoes 0.
          if (value >= /*Gas_off*/ 0 && value <= /*Gas_on*/ 0)
          {
            m_bflag &= ~2; // adjust the internal state
            Driver.OnTextModeResponse("SYSTEM,GAS," + value.ToString(CultureInfo.InvariantCulture));
          }
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;

        case "SYSTEM:GAS_REG,DUAL_FLOW,FACTOR":
          // Accepted values 0..100 take effect in the next CAD:FETCH,STATUS reply if m_gasRegMode
          // is 1.
          if (value >= 0 && value <= 100) // percentage
          {
            m_gasRegMicroLcFactor = value;
            Driver.OnTextModeResponse("SYSTEM,GAS_REG,DUAL_FLOW,FACTOR," + value.ToString(CultureInfo.InvariantCulture));
          }
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;

        case "SYSTEM:GAS_REG,DUAL_FLOW,MODE":
          if (value >=  0 && value <= 1)
          {
            m_gasRegMode = value;
            Driver.OnTextModeResponse("SYSTEM,GAS_REG,DUAL_FLOW,MODE," + value.ToString(CultureInfo.InvariantCulture));
          }
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;

         case "SYSTEM:ALARM,SKIP":
          if (value >= 0 && value <= 1)
          {
            m_alarmSkip = value;
            Driver.OnTextModeResponse("SYSTEM,ALARM,SKIP," + value.ToString(CultureInfo.InvariantCulture));
          }
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;

        case "SYSTEM:EVAP_HEAT,TEMP":
          // The accepted set depends on configuration. Example: 40 is accepted when
          // IsCoronaVeoRS() is true but rejected when only IsCoronaVeoSD() is true, where just 35
          // and 50 pass.
          if ((Driver.Cfg.IsCoronaVeoRS() && value >= 20 && value <= 100) || (Driver.Cfg.IsCoronaVeoSD() && (value==35 || value== 50)))
          {
            m_evapTemp = value;
            Driver.OnTextModeResponse("SYSTEM,EVAP_HEAT,TEMP," + value.ToString(CultureInfo.InvariantCulture));
          }
          else
          {
           // Both branches send the same error text.
           if (Driver.Cfg.IsCoronaVeoRS())
              Driver.OnTextModeResponse("ERROR,1,parameter out of range");
            else
              Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          }
          break;

        case "SYSTEM:EVAP_HEAT,POWER":
          if (value >= 0 && value <= 1)
          {
            m_evapPower = value;
            Driver.OnTextModeResponse("SYSTEM,EVAP_HEAT,POWER," + value.ToString(CultureInfo.InvariantCulture));
          }
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;

        case "SYSTEM:TRAP,POWER":
          if (value >= 0 && value <= 1)
          {
            m_trapPower = value;
            Driver.OnTextModeResponse("SYSTEM,TRAP,POWER," + value.ToString(CultureInfo.InvariantCulture));
          }
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;

        case "SYSTEM:ENG_HEAT,TEMP":
          // The range 20..50 also covers the default of 40.
          if (value >= 20 && value <= 50)
          {
            m_engineTemp = value;
            Driver.OnTextModeResponse("SYSTEM,ENG_HEAT,TEMP," + value.ToString(CultureInfo.InvariantCulture));
          }
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;

        case "SYSTEM:ENG_HEAT,POWER":
          if (value >= 0 && value <= 1)
          {
            m_enginePower = value;
            Driver.OnTextModeResponse("SYSTEM,ENG_HEAT,POWER," + value.ToString(CultureInfo.InvariantCulture));
          }
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;

        case "SYSTEM:CONTACT,1":
          if (value >= 0 && value <= 1)
          {
            // Contact 1 owns bit value 1 and contact 2 owns bit value 2; setting both to 1 makes
            // m_contacts 3, which CAD:FETCH,STATUS reports.
            if (value == 0)
              m_contacts &= ~1;
            if (value == 1)
              m_contacts |= 1;
            Driver.OnTextModeResponse("SYSTEM,CONTACT,1," + value.ToString(CultureInfo.InvariantCulture));
          }
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;

        case "SYSTEM:CONTACT,2":
          if (value >= 0 && value <= 1)
          {
            if (value == 0)
              m_contacts &= ~2;
            if (value == 1)
              m_contacts |= 2;
            Driver.OnTextModeResponse("SYSTEM,CONTACT,2," + value.ToString(CultureInfo.InvariantCulture));
          }
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;

        case "CAD:GAS":
          // Sets or clears bit value 2 of m_bflag. The default m_bflag of 10 already has bit
          // values 2 and 8 set, so a 1 here leaves it at 10.
          if (value >= /*Gas_off*/ 0 && value <= /*Gas_on*/ 1)
          {
            if (value == 0)
              m_bflag &= ~2; // AUXGAS(28) instead of Gas2
            if (value == 1)
              m_bflag |= 2; // AUXGAS(28) instead of Gas2
            Driver.OnTextModeResponse("CAD,GAS," + value.ToString(CultureInfo.InvariantCulture));
          }
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;

        case "CAD:FETCH,STATUS":
          // Reported regulator pressure. Example: with the defaults, mode 0 gives 60.0, while mode
          // 1 gives 60.0 × 75 / 100 = 45.0.
          double data = m_gasReg;
          if (m_gasRegMode == 1)
            data *= m_gasRegMicroLcFactor / 100.0;

          // Value 1 gives the 8-field reply, value 2 the 19-field reply, and any other value an
          // error; nothing is stored.
          if (value == 1)
          {
            // Invariant culture keeps '.' as the decimal mark. With the defaults the reply is
            // "CAD,FETCH,STATUS,255,0,10,60,0.29,-0.01,2.39,1", since 60.0 and 1.0 format without
            // decimals.
            string reply = string.Format(CultureInfo.InvariantCulture,
              "CAD,FETCH,STATUS,"   // Cad\ Fetch\ Status
              + "{0}," // cadInputBits \d+
              + "{1}," // contactBits \d
              + "{2}," // senseBits \d
              + "{3}," // gasRegPsi \d+\.\d+
              + "{4}," // detectorPressure \d+\.\d+
              + "{5}," // lensFlowRatio -?\d+\.\d+
              + "{6}," // evapCalibrationConstant \d+\.\d+
              + "{7}", // evaporationEffectiveness \d+\.\d+
              new object[] { Inputs, m_contacts, m_bflag, data, 0.29, -0.01, 2.39, 1.0 });
            Driver.OnTextModeResponse(reply);
          }
          else if (value == 2)
          {
            // These extended fields are fixed numbers, not taken from any emulator state.
            double TV = 20.2; // V
            double Eltemp = 45.7; // C
            double AzOff = 0.0; // unknown;
            int Cvc = 2203;	// unknown
            int LFlags = 0; // unknown

            // The first eight fields match the short reply. After them come the fixed values
            // above, the stored evaporator temperature, filter, gain and engine temperature, and
            // the constant 1 at argument positions 13 and 18.
            string reply = string.Format(CultureInfo.InvariantCulture,
              "CAD,FETCH,STATUS,"   // Cad\ Fetch\ Status
              /* 0 */ + "{0}," // cadInputBits \d+
              /* 1 */ + "{1}," // contactBits \d
              /* 2 */ + "{2}," // senseBits \d
              /* 3 */ + "{3}," // gasRegPsi \d+\.\d+
              /* 4 */ + "{4}," // detectorPressure \d+\.\d+
              /* 5 */ + "{5}," // lensFlowRatio -?\d+\.\d+
              /* 6 */ + "{6}," // evapCalibrationConstant \d+\.\d+
              /* 7 */ + "{7}," // evaporationEffectiveness \d+\.\d+
              + "{8}," // TV
              + "{9}," // EvapCurTemp
              + "{10}," // Cvc
              + "{11}," // FiltProg 
              + "{12}," // GainProg 
              + "{13}," // Zoffset 
              + "{14}," // Eltemp 
              /*16*/ + "{15}," // AzOffVal
              /*17*/ + "{16}," // lensFlags
              /*18*/ + "{17}," // engine temp
              /*19*/ + "{18}", // engine dot pattern
              new object[] { Inputs, m_contacts, m_bflag, data, 0.29, -0.01, 2.39, 1.0, TV, m_evapTemp, Cvc, m_filter, m_gain, 1, Eltemp, AzOff, LFlags, m_engineTemp, 1 });
            Driver.OnTextModeResponse(reply);
          }
          else
          {
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          }
          break;

        case "CAD:STATUS,ENABLE":
          if (value >= 0 && value <= 2)
          {
            Driver.OnTextModeResponse("CAD,STATUS,ENABLE," + value.ToString(CultureInfo.InvariantCulture));
          }
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;

        case "CAD:RUN":
          // Values 1 and 0 set or clear bit value 2 of m_bflag, the same bit that SYSTEM:GAS and
          // CAD:GAS change.
          if (value >= /*pump_off*/ 0 && value <= /*pump_on*/ 1)
          {
            if (value == 1)
              m_bflag |= 2; // set the bit
            else
              m_bflag &= ~2; // clear the pumping bit

            Driver.OnTextModeResponse("CAD,RUN," + value.ToString(CultureInfo.InvariantCulture));
            break;
          }
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;
    
        case "CAD:DATA,SET":
          // The upper bound is 8 if either configuration check is true, otherwise 6. A 0 stops the
          // demo stream, and any other accepted value restarts it, reopening the file from its
          // start. The echo is sent after the stream's own fake messages.
          if (value >= 0 && value <= (Driver.Cfg.IsCoronaVeoRS() || Driver.Cfg.IsCoronaVeoSD() ? 8 : 6)) // 0 = stop; 1= GainFilt, 2 = ReCalTv, 3= Speedpump,4=Contact1, 5=Gas-touch, 6 = Contact2, 7 = ReCalref, 8 = Cal.
          {
            if (value == 0)
              StopDemoDataStream();
            else
              StartDemoDataStream(); //Any DAS requires a "CAD,DATA,SET,1" else "Sense =0" with Cts=0 for OLD Corona Device

            Driver.OnTextModeResponse("CAD,DATA,SET," + value.ToString(CultureInfo.InvariantCulture));
            break;
          }
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;

        // Accepted values are echoed but not stored; the CAD:RANGE query keeps reporting m_gain,
        // which only CAD:DOWNLOAD changes.
        case "CAD:RANGE": // Id used to be "CAD:DOWNLOAD"
          if (value >= 9 && value <= 17) // /* c_range9, c_range10, c_range11, c_range12, c_range13, c_range14, c_range15, c_range16, and c_range17 */
          {
            Driver.OnTextModeResponse("CAD,RANGE," + value.ToString(CultureInfo.InvariantCulture));
            break;
          }
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;

        case "CAD:FILTER":
          // Accepted values are echoed but not stored; the CAD:FILTER query keeps reporting
          // m_filter.
          if (value >= 0 && value <= 7) // /* c_filter0, c_filter1, c_filter2, c_filter3, c_filter4, c_filter5, c_filter6, and c_filter7 */
          {
            Driver.OnTextModeResponse("CAD,FILTER," + value.ToString(CultureInfo.InvariantCulture));
            break;
          }
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;

        case "CAD:OFFSET":
          // Accepted values are echoed but not stored; the CAD:DOWNLOAD query keeps reporting
          // m_off.
          if (value >= -50 && value <= 50)
          {
            Driver.OnTextModeResponse("CAD,OFFSET," + value.ToString(CultureInfo.InvariantCulture));
            break;
          }
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;

        case "SYSTEM:FLOW":
          if (value >= 0 && value <= 1)
          {
            m_detectFlow = value;
            Driver.OnTextModeResponse("SYSTEM,FLOW," + value.ToString(CultureInfo.InvariantCulture));
          }
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;

        case "SYSTEM:DRAIN_PUMP,SPEED":
          if (value >= 0 && value <= 1)
          {
            m_drainPumpSpeed = value;
            Driver.OnTextModeResponse("SYSTEM,DRAIN_PUMP,SPEED," + value.ToString(CultureInfo.InvariantCulture));
            break;
          }
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;
        
        case "SYSTEM:DRAIN_PUMP,STATUS":
        // Stores the value and mirrors it in bit value 8 of m_bflag, so CAD:FETCH,STATUS reflects
        // the drain pump.
        if (value >= /*c_drainPumpOff*/ 0 && value <= /*c_drainPumpOn*/ 1)
          {
            m_drainPump = value;
            if (value == 1)
              m_bflag |= 8; // set the bit
            else
              m_bflag &= ~8; // clear the pumping bit

            Driver.OnTextModeResponse("SYSTEM,DRAIN_PUMP,STATUS," + value.ToString(CultureInfo.InvariantCulture));
            break;
          }
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;

        case "SYSTEM:REMOTE,ELECTROFACTOR":
          // The range runs from 500000 to 5000000; the stored default of 500000 is its lower
          // bound.
          if (value >= 500000 && value <= 5000000)
          {
            m_electrofactor = value;
            Driver.OnTextModeResponse("SYSTEM,REMOTE,ELECTROFACTOR," + value.ToString(CultureInfo.InvariantCulture));
            break;
          }
          else
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
          break;

        default:
          Driver.OnTextModeResponse("ERROR,2,command unknown");
          break;
      }
    }

    /// <summary>
    /// Returns a fixed unknown-command reply and sends nothing through Driver.
    /// </summary>
    public void SendReceive(string id, out string reply)
    {
      reply = "ERROR,2,command unknown";
    }

    public void SendReceive(string id, int value, out string reply)
    {
      reply = "ERROR,2,command unknown";
    }

    /// <summary>
    /// The emulated link is always reported as connected, before Connect and after Disconnect too.
    /// </summary>
    public bool Connected()
    {
      return true;
    }

    public void SendProgNoWaitForResponse(string id)
    {
    }

    /// <summary>
    /// Always returns the fixed message "PROG,4".
    /// </summary>
    public void GetProgEventMessage(out string msg)
    {
      msg = "PROG,4";
    }

    /// <summary>
    /// The open demo file. Its reader below reads from it, and both are closed by CleanupDemoReader
    /// or Dispose.
    /// </summary>
    FileStream m_demoFile;
    /// <summary>
    /// Null when no demo file is open; the reader thread then skips replay.
    /// </summary>
    BinaryReader m_demoReader;
    /// <summary>
    /// Wall-clock time when the stream started, which is the zero point for replay.
    /// </summary>
    DateTime m_demoStartTime;
    /// <summary>
    /// Timestamp at the head of the file; each frame's due time is measured from it.
    /// </summary>
    DateTime m_demoFirstFrameTime;
    /// <summary>
    /// Due time of the next record, including m_demoLoopOffset.
    /// </summary>
    DateTime m_demoCurrentFrameTime;
    /// <summary>
    /// Total time added after each wrap of the file; it is zero until the first wrap.
    /// </summary>
    TimeSpan m_demoLoopOffset;
    /// <summary>
    /// Set last by StartDemoDataStream and cleared first by CleanupDemoReader, both under the lock
    /// the reader thread uses.
    /// </summary>
    bool m_mayRead = false;

    /// <summary>
    /// Runs under the same lock as the reader loop, so replay never sees half-set state. An empty
    /// demo path leaves the reader null. CAD,RUN,1 is still faked and m_mayRead still set, so only
    /// polling runs.
    /// </summary>
    private void StartDemoDataStream()
    {
      lock (this)
      {
        // Closes any file from an earlier start, so a repeated CAD:DATA,SET restarts replay from
        // the top.
        CleanupDemoReader(); // stop reading from (potentially) open file
        string demoFile = Driver.Cfg.DemoFilePath(Driver.Main.DemoFileName);
        if (!string.IsNullOrEmpty(demoFile))
        {
          m_demoFile = new FileStream(demoFile, FileMode.Open, FileAccess.Read, FileShare.Read);
          m_demoReader = new BinaryReader(m_demoFile);
          Driver.Main.Device.AuditMessage(AuditLevel.Normal, string.Format(CultureInfo.CurrentCulture, Resources.Reading_from_demo_file, demoFile));
        }

        // fake receiving a Run message:
        // This is needed to instruct Corona to start
        // sending a 'normal' set of frame-status messages (and for txCalibratedCell to be zeroed)
        Driver.OnTextModeResponse("CAD,RUN,1");


        // use the actual current time as the 'zero time' from which to playback
        m_demoStartTime = DateTime.Now;
        // The current and first frame times start equal, so the first record is due as soon as any
        // time has passed since m_demoStartTime.
        if (m_demoReader != null)
          m_demoCurrentFrameTime = m_demoFirstFrameTime = DateTime.FromBinary(m_demoReader.ReadInt64());
        // Resets the wrap offset, so DemoOffsetMs reads 0 again for a new stream.
        m_demoLoopOffset = new TimeSpan(0);

        // The reader thread waits on the same lock, so it sees this flag only after all fields
        // above are set.
        m_mayRead = true; // allow reader to read new frames now
      }
    }


    private void StopDemoDataStream()
    {
      // stop first so any outstanding frames still in buffer don't alter the
      // connectState data field we are about to clear.
      CleanupDemoReader();
      // Faked replies tell Driver that the run stopped and data streaming is off.
      Driver.OnTextModeResponse("CAD,RUN,0");
      Driver.OnTextModeResponse("CAD,DATA,SET,0");
    }



    /// <summary>
    /// Handles commands whose parameter is text. Numeric parts are parsed with the invariant
    /// culture. Out-of-range values get "ERROR,1,parameter out of range" and return early, and
    /// unknown ids get "ERROR,2,command unknown".
    /// </summary>
    public void Send(string id, string value)
    {
      switch (id)
      {
        case "CAD:DOWNLOAD":
          // Example: "0,15,5,0" gives port 0, gain 15, filter 5, offset 0. Fewer than four parts
          // make the indexing throw, non-numeric parts make int.Parse throw, and neither is caught
          // here.
          string[] parameters = value.Split(',');
          int adchPort = int.Parse(parameters[0], CultureInfo.InvariantCulture);

          // Only port 0 is accepted; any other port is rejected before the other fields are
          // checked.
          if (adchPort != 0)
          {
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
            return;
          }

          int gain = int.Parse(parameters[1], CultureInfo.InvariantCulture);    // range 9 - 17
          int filter = int.Parse(parameters[2], CultureInfo.InvariantCulture);  // range 0 - 7
          int offset = int.Parse(parameters[3], CultureInfo.InvariantCulture);  // range -50 - 50

          // Gain, filter and offset are checked in that order, and the first failure replies and
          // returns.
          if (gain < 9 || gain > 17)
          {
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
            return;
          }

          if (filter < 0 || filter > 7)
          {
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
            return;
          }

          if (offset < -50 || offset > 50)
          {
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
            return;
          }

          // All three are stored together only after every check has passed, so a rejected
          // download changes nothing.
          m_gain = gain;
          m_filter = filter;
          m_off = offset;

          Driver.OnTextModeResponse("CAD,DOWNLOAD," + adchPort.ToString(CultureInfo.InvariantCulture) + "," + m_gain.ToString(CultureInfo.InvariantCulture) + "," + m_filter.ToString(CultureInfo.InvariantCulture) + "," + m_off.ToString(CultureInfo.InvariantCulture));
          break;
        
        case "SYSTEM:REMOTE,POWERFACTOR":
          // Parsing uses '.' as the decimal mark; text that does not parse throws out of Send.
          double powf = double.Parse(value, CultureInfo.InvariantCulture);

          // The negated comparisons also reject NaN, because every comparison with NaN is false.
          if (!(powf >= 0.67) || !(powf <= 2.0))
          {
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
            return;
          }

          // Value 1.0 is linear (Electrospray) Id used to be SYSTEM:REMOTE,POWERFACTOR
          // Value 2.0 is Quadratic (Thermospray)
          // Value between 0.67 and 1.0 works with the formula POWERFACTOR is the solution for a ratio

          m_powerFunction = powf;
          Driver.OnTextModeResponse("SYSTEM,REMOTE,POWERFACTOR," + powf.ToString(CultureInfo.InvariantCulture));
          break;

        case "SYSTEM:GAS_REG,PRESSURE":
          double psi = double.Parse(value, CultureInfo.InvariantCulture);
          // Accepts 40.0 to 65.0 psi; as above, NaN fails both comparisons and is rejected.
          if (!(psi >= 40.0) || !(psi <= 65.0))
          {
            Driver.OnTextModeResponse("ERROR,1,parameter out of range");
            return;
          }
          // The stored pressure feeds the pressure queries and the CAD:FETCH,STATUS gas-pressure
          // field.
          m_gasReg = psi;
          // Setting for the internal gas regulator.  This setting is valid only if
          // SYSTEM:GAS_REG,DUAL_FLOW,FACTOR? is 100%.
          Driver.OnTextModeResponse("SYSTEM,GAS_REG,PRESSURE," + psi.ToString(CultureInfo.InvariantCulture));
          break;

        case "SYSTEM:LOGIC,NUMBERS":
          // The value is echoed but not stored; the parameterless query keeps its fixed reply.
          Driver.OnTextModeResponse("SYSTEM,LOGIC,NUMBERS," + value);
          break;

        case "SYSTEM:ENGINE,SERIAL":
          Driver.OnTextModeResponse("SYSTEM,ENGINE,SERIAL," + value);
          break;

        case "SYSTEM:SIG_CAL,FACTOR":
          Driver.OnTextModeResponse("SYSTEM,SIG_CAL,FACTOR," + value);
          break;

        default:
          Driver.OnTextModeResponse("ERROR,2,command unknown");
          break;
      }
    }


    /// <summary>
    /// Request data from demo file.
    /// </summary>
    public void StartChannel(object channel)
    {
      // Only the first channel starts acquisition. Adding the same channel twice counts it twice,
      // so it must also be stopped twice.
      if (m_runningChannels.Count == 0)
      {   
        // (re)start demo file first time a channel is started
        Driver.StartAcq();
      }
      m_runningChannels.Add(channel);
    }

    public void StopChannel(object channel)
    {
      // Remove drops one matching entry, if there is one. StopAcq runs whenever the list ends up
      // empty, even if the channel was not in it.
      m_runningChannels.Remove(channel);
      if (m_runningChannels.Count == 0)
      {
        Driver.StopAcq();
      }
    }

    /// <summary>
    /// Truncates the wrap offset to whole milliseconds. Example: after one wrap of a 60 s file it
    /// returns 60000; it stays 0 before any wrap.
    /// </summary>
    public int DemoOffsetMs()
    {
      return (int) m_demoLoopOffset.TotalMilliseconds;
    }

    /// <summary>
    /// Takes the same lock as the reader loop and StartDemoDataStream, so a frame is never read
    /// from a file being closed. Closing the BinaryReader also closes its stream by default, and
    /// closing the FileStream again after that has no further effect.
    /// </summary>
    void CleanupDemoReader()
    {
      lock (this)
      {
        // prevent reading any more messages
        m_mayRead = false;
        if (m_demoReader != null)
        {
          m_demoReader.Close();
          m_demoReader = null;
        }
        if (m_demoFile != null)
        {
          m_demoFile.Close();
          m_demoFile = null;
        }
      }
    }

    /// <summary>
    /// Always returns an empty string.
    /// </summary>
    public string LastID()
    {
      return string.Empty;
    }

    /// <summary>
    /// Returns null until Attach has run.
    /// </summary>
    private Driver Driver
    {
      get { return m_driver; }
    }

    /// <summary>
    /// Releases only the demo file and its reader; the threads stop only through Disconnect.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {

      if (disposing)
      {
        if (m_demoFile != null)
        {
          m_demoFile.Dispose();
          m_demoFile = null;
        }
        if (m_demoReader != null)
        {
          m_demoReader.Dispose();
          m_demoReader = null;
        }
      }
    }

    /// <summary>
    /// Standard dispose pattern; with no finalizer declared here, SuppressFinalize only affects
    /// finalizers declared in derived classes.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

  }
}
