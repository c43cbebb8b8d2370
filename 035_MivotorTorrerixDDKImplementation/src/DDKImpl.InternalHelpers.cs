/*
 * Gives the DDK class its internal plumbing. It looks up devices by their position in the Devices
 * list, or by name together with an instrument bitmask. It writes reply, audit, broadcast and
 * exception elements into shared FIFOs, taking a lock on each FIFO and counting overflows so that
 * each overflow run is audited once when it starts and once when it ends. It reads descriptive
 * metadata from the driver's assembly, and it runs a timer handler that watches the CmDriver
 * process and publishes queue levels and GC counts as properties. Guard methods reject symbol
 * changes after submit, bad instrument maps and bad symbol names. Audit messages and broadcasts
 * raised on the preflight thread go to the preflight FIFO instead of the audit or reply FIFO.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Threading;
using System.Reflection;
using System.IO;
using System.Text;
using System.Timers;
using System.Diagnostics;
using Mivotor.PhysicalUnits;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;

namespace Mivotor.Torrerix.DDK.Implementation
{
  // Driver implementation of the IDDK interface
  public partial class DDK : IDDK
  {
    internal ICommand CommandConnect
    {
      get { return m_CommandConnect; }
      set { m_CommandConnect = value; }
    }

    internal ICommand CommandDisconnect
    {
      get { return m_CommandDisconnect; }
      set { m_CommandDisconnect = value; }
    }

    internal IIntProperty MaxLatencyToDriver
    {
      get { return m_maxLatencyToDriver; }
      set { m_maxLatencyToDriver = value; }
    }

    internal IIntProperty TraceLevelProperty
    {
      get { return m_traceLevelProperty; }
      set { m_traceLevelProperty = value; }
    }

    internal IIntProperty CommandQueueLevel
    {
      get { return m_CommandQueueLevel; }
      set { m_CommandQueueLevel = value; }
    }

    internal IIntProperty GetConfigQueueLevel
    {
      get { return m_GetConfigQueueLevel; }
      set { m_GetConfigQueueLevel = value; }
    }

    internal IIntProperty PortQueueLevel
    {
      get { return m_PortQueueLevel; }
      set { m_PortQueueLevel = value; }
    }

    /// <summary>
    /// Element i holds the collection count of GC generation i, as
    /// UpdateGcCollectionCountProperties reads it.
    /// </summary>
    internal IIntProperty[] GcCollectionCountProperties
    {
      get { return m_GcCollectionCountProperties; }
      set { m_GcCollectionCountProperties = value; }
    }

    /// <summary>
    /// The device index is the position in Devices; the as-casts in these three finders return null
    /// when the entry has a different type.
    /// </summary>
    internal Device FindDevice(int devIndex)
    {
      return Devices[devIndex] as Device;
    }

    internal IChannel FindChannel(int devIndex)
    {
      return Devices[devIndex] as Channel;
    }

    internal ISpectralChannel Find3DChannel(int devIndex)
    {
      return Devices[devIndex] as SpectralChannel;
    }

    // find a device by its name on the given instruments
    internal IDevice FindDeviceOnInstrument(string name, long instrumentMap)
    {
      // Every entry is cast to Device, and the first one whose name matches exactly and whose
      // instrument map shares at least one bit with the request wins; for example a device map of
      // 0b0110 matches a request of 0b0010.
      foreach (Device device in Devices)
      {
        if ((device.Name == name) && ((device.InstrumentMap & instrumentMap) != 0))
          return device;
      }
      return null;
    }

    internal IChannel FindChannelOnInstrument(string name, long instrumentMap)
    {
      return FindDeviceOnInstrument(name, instrumentMap) as IChannel;
    }

    internal ISpectralChannel Find3DChannelOnInstrument(string name, long instrumentMap)
    {
      return FindDeviceOnInstrument(name, instrumentMap) as ISpectralChannel;
    }

    internal IFractionCollection FindFractionCollectionOnInstrument(string name, long instrumentMap)
    {
      return FindDeviceOnInstrument(name, instrumentMap) as IFractionCollection;
    }

    internal IProperty FindProperty(int devIndex, int propOffset)
    {
      // Asks the Device at that index to resolve the property offset, and returns whatever it
      // finds or null.
      IProperty foundProp = (Devices[devIndex] as Device).FindProperty(propOffset);
      if (foundProp != null)
        return foundProp;
      return null;
    }

    // find a particular command by its loader number
    internal ICommand FindCommand(int devIndex, int index)
    {
      ICommand foundCommand = (Devices[devIndex] as Device).FindCommand(index);
      if (foundCommand != null)
        return foundCommand;
      return null;
    }
    internal bool WriteToReplyFifo(FifoElement fifoElement, string text, int devIdx = -1)
    {
      bool result;
      // Writing and updating the overflow counter happen under the same lock on the reply FIFO, so
      // concurrent writers cannot interleave the counter logic.
      lock (ReplyFiFo)
      {
        // Only MessageBufferFull counts as failure; any other result from the write is treated as
        // success.
        result = (ReplyFifoWrite(fifoElement, text) != SharedFifo_Result.MessageBufferFull);
        HandleReplyFifoError(result, devIdx);
      }
      return result;
    }

    // used internally
    internal bool WriteToReplyFifo(FifoElement fifoElement, int devIdx)
    {
      bool result;
      lock (ReplyFiFo)
      {
        result = (ReplyFifoWrite(fifoElement) != SharedFifo_Result.MessageBufferFull);
        HandleReplyFifoError(result, devIdx);
      }
      return result;
    }
    // used internally
    internal bool WriteToReplyFifo(FifoElement fifoElement, int[] data, int devIdx)
    {
      bool result;
      lock (ReplyFiFo)
      {
        result = (ReplyFifoWrite(fifoElement, data) != SharedFifo_Result.MessageBufferFull);
        HandleReplyFifoError(result, devIdx);
      }
      return result;
    }
    internal bool WriteToReplyFifo(FifoElement fifoElement, double[] data, int devIdx)
    {
      bool result;
      lock (ReplyFiFo)
      {
        result = (ReplyFifoWrite(fifoElement, data) != SharedFifo_Result.MessageBufferFull);
        HandleReplyFifoError(result, devIdx);
      }
      return result;
    }
    internal bool WriteToReplyFifo(FifoElement fifoElement, long[] data, int devIdx)
    {
      bool result;
      lock (ReplyFiFo)
      {
        result = (ReplyFifoWrite(fifoElement, data) != SharedFifo_Result.MessageBufferFull);
        HandleReplyFifoError(result, devIdx);
      }
      return result;
    }
    internal void HandleReplyFifoError(bool success, int devIdx)
    {
      if (success)
      {
        // After a run of failures the first success audits the end of the overflow with the
        // failure count; for example three failed writes then one success give one start message,
        // a counter of 3, an end message citing 3, and a reset to 0.
        if ((m_NoReplyFifoOverflows != null) && m_NoReplyFifoOverflows > 0)
          AuditMessage(devIdx, AuditLevel.CmError, // -64
            String.Format(Properties.Resources.ReplyFifoOverflowEnd, m_NoReplyFifoOverflows));
        m_NoReplyFifoOverflows = 0;
      }
      else
      {
        // Only the first failure of a run is audited, so a full FIFO does not flood the audit
        // trail.
        if ((m_NoReplyFifoOverflows != null) && (m_NoReplyFifoOverflows == 0))
          AuditMessage(devIdx, AuditLevel.CmError, // -64
            Properties.Resources.ReplyFifoOverflow);
        // The counter is nullable: while it is null, the comparisons are false and adding 1 leaves
        // it null, so nothing is audited until a success sets it to 0.
        m_NoReplyFifoOverflows += 1;
      }
    }

    // discards message if the preflight fifo is full
    internal bool WriteToPreflightFifo(FifoElement fifoElement)
    {
      bool result;
      lock (m_PreflightFifo)
      {
        // A full preflight FIFO simply drops the element; the caller only sees false.
        result = ((m_PreflightFifo.Write(fifoElement)) != SharedFifo_Result.MessageBufferFull);
      }
      return result;
    }

    // Wrapper around ReplyFifo.Write() to allow hooking into ReplyFifo updates for debugging purposes
    internal SharedFifo_Result ReplyFifoWrite(FifoElement fifoElement)
    {
      // The update handler runs after every write whatever the write result was, and only when one
      // is attached.
      SharedFifo_Result ret = m_ReplyFifo.Write(fifoElement);
      if (fUpdateHandler != null)
      {
        FifoElementArgs fifoElementArgs = new FifoElementArgs(fifoElement);

        fUpdateHandler(fifoElementArgs);
      }
      return ret;
    }
    internal SharedFifo_Result ReplyFifoWrite(FifoElement fifoElement, string text)
    {
      SharedFifo_Result ret = m_ReplyFifo.Write(fifoElement, text);
      if (fUpdateHandler != null)
      {
        FifoElementArgs fifoElementArgs = new FifoElementArgs(fifoElement);
        FifoElementArgs textArgs = new FifoElementArgs(text);
                
        // The text overload raises the handler twice, first for the element and then for its text.
        fUpdateHandler(fifoElementArgs);
        fUpdateHandler(textArgs);
      }
      return ret;
    }
    internal SharedFifo_Result ReplyFifoWrite(FifoElement fifoElement, int[] data)
    {
      SharedFifo_Result ret = m_ReplyFifo.Write(fifoElement, data);
      if (fUpdateHandler != null)
      {
        FifoElementArgs fifoElementArgs = new FifoElementArgs(fifoElement);

        fUpdateHandler(fifoElementArgs);
      }
      return ret;
    }
    internal SharedFifo_Result ReplyFifoWrite(FifoElement fifoElement, long[] data)
    {
      SharedFifo_Result ret = m_ReplyFifo.Write(fifoElement, data);
      if (fUpdateHandler != null)
      {
        FifoElementArgs fifoElementArgs = new FifoElementArgs(fifoElement);

        fUpdateHandler(fifoElementArgs);
      }
      return ret;
    }
    internal SharedFifo_Result ReplyFifoWrite(FifoElement fifoElement, double[] data)
    {
      SharedFifo_Result ret = m_ReplyFifo.Write(fifoElement, data);
      if (fUpdateHandler != null)
      {
        FifoElementArgs fifoElementArgs = new FifoElementArgs(fifoElement);

        fUpdateHandler(fifoElementArgs);
      }
      return ret;
    }
    internal SharedFifo_Result ReplyFifoWrite(FifoElement fifoElement, byte[] data)
    {
      SharedFifo_Result ret = m_ReplyFifo.Write(fifoElement, data);
      if (fUpdateHandler != null)
      {
        FifoElementArgs fifoElementArgs = new FifoElementArgs(fifoElement);
        fUpdateHandler(fifoElementArgs);
      }
      return ret;
    }
    #region Driver info

    internal IDriver MyDriver
    {
      get { return m_driver; }
    }

    internal String DriverManufacturer
    {
      get
      {
        // GetCustomAttributes is called without inheritance; when no driver is set or the
        // attribute is absent, the manufacturer falls back to the Unknown resource while the other
        // metadata getters return an empty string.
        AssemblyCompanyAttribute[] attributes = null;
        if (MyDriver != null)
          attributes = MyDriver.GetType().Assembly.GetCustomAttributes(
            typeof(AssemblyCompanyAttribute), false) as AssemblyCompanyAttribute[];

        if ((attributes != null) && (attributes.Length != 0))
          return attributes[0].Company;
        else
          return Properties.Resources.Unknown;
      }
    }

    internal String DriverDescription
    {
      get
      {
        AssemblyDescriptionAttribute[] attributes = null;
        if (MyDriver != null)
          attributes = MyDriver.GetType().Assembly.GetCustomAttributes(
            typeof(AssemblyDescriptionAttribute), false) as AssemblyDescriptionAttribute[];

        // The description is padded with a space on each side, presumably for embedding in a
        // larger sentence.
        if ((attributes != null) && (attributes.Length != 0))
          return " " + attributes[0].Description + " ";
        else
          return String.Empty;
      }
    }

    internal String DriverTitle
    {
      get
      {
        AssemblyTitleAttribute[] attributes = null;
        if (MyDriver != null)
          attributes = MyDriver.GetType().Assembly.GetCustomAttributes(
            typeof(AssemblyTitleAttribute), false) as AssemblyTitleAttribute[];

        if ((attributes != null) && (attributes.Length != 0))
          return attributes[0].Title;
        else
          return String.Empty;
      }
    }

    internal String DriverCopyright
    {
      get
      {
        AssemblyCopyrightAttribute[] attributes = null;
        if (MyDriver != null)
          attributes = MyDriver.GetType().Assembly.GetCustomAttributes(
            typeof(AssemblyCopyrightAttribute), false) as AssemblyCopyrightAttribute[];

        if ((attributes != null) && (attributes.Length != 0))
          return attributes[0].Copyright;
        else
          return String.Empty;
      }
    }

    internal String DriverVersion
    {
      get
      {
        if (MyDriver != null)
        {
          // Assembly.GetFiles lists the assembly's files; a single file yields the Win32 file
          // version of that path, anything else yields the manifest version from the assembly
          // name.
          FileStream[] fileStreams = MyDriver.GetType().Assembly.GetFiles();
          if (fileStreams.Length == 1)
            // Driver DLL is a single file without resources -> the assembly file version is returned
            return System.Diagnostics.FileVersionInfo.GetVersionInfo(fileStreams[0].Name).FileVersion;
          else
            // Multi file assembly (Driver with resources) -> the assembly manifest version is returned
            // For single file assemblies the assembly file version and the manifest version match 
            return MyDriver.GetType().Assembly.GetName().Version.ToString();
        }
        else
          return String.Empty;
      }
    }

    internal String DriverAssemblyName
    {
      get
      {
        if (MyDriver != null)
          return MyDriver.GetType().Assembly.GetName().Name;
        else
          return String.Empty;
      }
    }
    #endregion

    internal void ReportError(String error, Exception e)
    {
      ReportHandlerError(error, null, e);
    }

    internal void ReportHandlerError(String handlerName, Exception e)
    {
      ReportHandlerError("EventHandler_Error", handlerName, e);
    }

    internal void ReportPfHandlerError(String handlerName, Exception e)
    {
      ReportHandlerError("PfEventHandler_Error", handlerName, e);
    }
    
    private void ReportHandlerError(String formatString, String handlerName, Exception e)
    {
      // The message is built as name, colon, localized text, optional handler name, optional
      // exception message and stack trace, then the contact line with the manufacturer, each part
      // on its own line.
      StringBuilder errMessage = new StringBuilder(m_name, 255);
      errMessage.Append(": ");
      // The format string is a resource key, not literal text; ReportError passes its error string
      // as that key, and a key with no resource contributes nothing because GetString yields null.
      errMessage.Append(Properties.Resources.ResourceManager.GetString(formatString));
      errMessage.Append("\n");

      if (handlerName != null)
      {
        errMessage.Append(handlerName);
        errMessage.Append("\n");
      }
      if (e != null)
      {
        errMessage.Append(e.Message);
        errMessage.Append("\n");
        errMessage.Append(e.StackTrace);
        errMessage.Append("\n");
      }

      string pleaseContact = Properties.Resources.Please_Contact;
      errMessage.Append(string.Format(pleaseContact, DriverManufacturer));

      // Always audited at device index 0; the exception is additionally written to the logger only
      // when one is given.
      AuditMessage(0, AuditLevel.Error, errMessage.ToString());   // audit usually is not available at this point

      if (e != null)
        ((ILogger)LoggerImpl).LogException("DDK:" + formatString, e);
   }

    internal void ThrowError(SharedFifo fifo, String error, Exception e, AuditLevel level = AuditLevel.Error)
    {
      // Unlike ReportHandlerError, the text goes into an exception element written to the given
      // FIFO; no .NET exception is thrown here.
      StringBuilder errMessage = new StringBuilder(m_name, 255);
      errMessage.Append(": ");
      errMessage.Append(Properties.Resources.ResourceManager.GetString(error));
      errMessage.Append(" ");
      if (e != null)
      {
        errMessage.Append(e.Message);
        LoggerImpl.LogDDKException("DDK:" + error, e);
      }
      // The level defaults to Error and is carried into the element so that the receiver can
      // classify the message.
      ThrowMessage(fifo, errMessage.ToString(), level);
    }

    // see, whether the CmDriver process still exists
    internal bool IsCmDriverRunning()
    {
      // With a zero timeout WaitForSingleObject returns 0 only when the process handle is
      // signalled, which means the process has ended; any other return value counts as running.
      return Win32API.Win32.WaitForSingleObject(m_cmDriverHandle, 0) != 0;
    }

    // return a reference to the ReplyFifo object
    internal SharedFifo ReplyFiFo
    {
      get
      {
        // This is the same object that every reply writer locks on, so code that writes to it must
        // lock this property, not a copy.
        return m_ReplyFifo;
      }
    }

    // return true if submit has been requested and driver is in the middle of further symbol verification
    // this means that no symbols may be created any more
    internal bool SubmitStarted
    {
      get { return m_submitStarted; }
    }

    // return true if submit has been successfully performed
    internal bool Submitted
    {
      get { return m_submitted; }
    }


    private void OnCmDriverTimedEvent(Object source, ElapsedEventArgs e)
    {
    try
    {
      // Both timestamps come from the same stopwatch; the gap is measured from the end of the
      // previous handler run, not its start.
      long timerEventStart = m_cmDriverTimerStopWatch.ElapsedMilliseconds;
      long timeBetweenEvents = timerEventStart - m_RecentCmDriverTimerEventEnd;
      // The two early returns leave the timer disabled, because the re-enable after the catch runs
      // only when the try block completes or throws.
      if (!m_running)     // normal shutdown
      {
        m_cmDriverTimer.Enabled = false;
        return; // normal exit
      }

      // An ended CmDriver process triggers HandleShutdown once; with the timer disabled this
      // handler does not fire again.
      if (!(IsCmDriverRunning()))  // failed shutdown
      {
        m_cmDriverTimer.Enabled = false;
        HandleShutdown();
        return; // failed exit
      }

      // external timer events arrive late because their belong to a low scheduling priority process 
      if ((timeBetweenEvents > 1500) && !Debugger.IsAttached)
        AuditMessage(AuditLevel.CmError, String.Format(Properties.Resources.CmDriverTimerIsLate,
          timeBetweenEvents, m_name ?? m_driverID ?? String.Empty));

      // Queue and GC statistics are published only while connected; the late-event warning above
      // fires when the gap exceeds 1500 ms, for example a previous end at 10000 and a start at
      // 11800 give 1800.
      if (m_connected)
      {
        // a command can take very long, e.g. a valve just has to travel over too many positions
        // during this time, the driver keeps filling the commandQueue, eventually the OS cannot allocate memory any more
        // so it is important to have a warning in the audit trail for this condition

        UpdateCommandQueueLevelProperty();
        UpdateGetConfigQueueLevelProperty();
        UpdatePortQueueLevelProperty();
        UpdateGcCollectionCountProperties();
      }

      // GUI timer events were blocked for too long 
      long timerExecutionTime = m_cmDriverTimerStopWatch.ElapsedMilliseconds - timerEventStart;
      // This measures this handler's own run time; exceeding one timer interval means the work
      // blocked the timer.
      if ((timerExecutionTime > CM_DRIVER_TIMER_INTERVAL) && !Debugger.IsAttached)
      {
        AuditMessage(AuditLevel.CmError, String.Format(Properties.Resources.CmDriverTimerIsBlocked,
          timerExecutionTime, m_name ?? m_driverID ?? String.Empty));
      }
    } 
    catch { }  // this really is unimportant; timer events are very special
      // Recording the end time here gives the next event its reference point for the late check.
      m_RecentCmDriverTimerEventEnd = m_cmDriverTimerStopWatch.ElapsedMilliseconds;
      m_cmDriverTimer.Enabled = true;     // re-enable timer
    }

    private void UpdateCommandQueueLevelProperty()
    {
      if (CommandQueueLevel != null)
      {
        int fifoLevel = m_commandFifo.GetTotalInUse(); // FIFO's number of elements in use
        // A rise is published at once, while an equal or lower level is published at most once per
        // second; for example a value of 5 and a level of 8 update immediately, but a level of 3
        // waits until more than 1000 ms have passed since the last update.
        if ((fifoLevel > CommandQueueLevel.Value)
          || ((Environment.TickCount - commandFifoLevelReadTime) > 1000))
        {
          CommandQueueLevel.Update(fifoLevel);
          commandFifoLevelReadTime = Environment.TickCount;
        }
      }
    }

    private void UpdateGetConfigQueueLevelProperty()
    {
      if (GetConfigQueueLevel != null)
      {
        int fifoLevel = m_getConfigFifo.GetTotalInUse(); // FIFO's number of elements in use
        // Same rule as the command queue: rises are published at once, other changes at most once
        // per second.
        if ((fifoLevel > GetConfigQueueLevel.Value)
          || ((Environment.TickCount - getConfigFifoLevelReadTime) > 1000))
        {
          GetConfigQueueLevel.Update(fifoLevel);
          getConfigFifoLevelReadTime = Environment.TickCount;
        }
      }
    }

    private void UpdatePortQueueLevelProperty()
    {
      if (PortQueueLevel != null)
      {
        int fifoLevel = m_portFifo.GetTotalInUse(); // FIFO's number of elements in use
        // Same rule again, applied to the port FIFO with its own timestamp.
        if ((fifoLevel > PortQueueLevel.Value)
          || ((Environment.TickCount - portFifoLevelReadTime) > 1000))
        {
          PortQueueLevel.Update(fifoLevel);
          portFifoLevelReadTime = Environment.TickCount;
        }
      }
    }

    private void UpdateGcCollectionCountProperties()
    {
      if (GcCollectionCountProperties != null)
      {
        for (int generation=0; generation < GcCollectionCountProperties.Length; generation++)
        {
          // Update is called only when the count differs from the published value, so an unchanged
          // generation produces no property update.
          int gcCollectionCount = GC.CollectionCount(generation);
          if (gcCollectionCount != GcCollectionCountProperties[generation].Value) 
            GcCollectionCountProperties[generation].Update(gcCollectionCount);
        }
      }     
    }

    // no symbols may be created or changed once submit has started
    internal void ThrowErrorIfSubmitted()
    {
      // Once submit has started, any symbol change is logged and then rejected with
      // AccessViolationException.
      if (SubmitStarted)
      {
        ((ILogger)LoggerImpl).LogMessage(LogLevel.Error, "DDK:Submit", Properties.Resources.Submitted_Symbol_Change_Error);
        throw new AccessViolationException(Properties.Resources.Submitted_Symbol_Change_Error);
      }
    }

    internal void ThrowErrorIfInstrumentMapUnknown()
    {
      // The instrument map is nullable and stays null until initialized; creation paths call this
      // before using it.
      if (m_instrumentMap == null)
      {
        ((ILogger)LoggerImpl).LogMessage(LogLevel.Error, "DDK:InstrumentMap", Properties.Resources.NotYetInitialized);
        throw new ArgumentException(Properties.Resources.NotYetInitialized, "InstrumentMap");
      }
    }

    // more than one bit set means more than one instrument
    internal void ThrowErrorIfNotSingleInstrument(long instrumentMap, String channelType)
    {
      // x & (x - 1) clears the lowest set bit, so a nonzero result means two or more bits: 0b0110
      // & 0b0101 = 0b0100 is rejected, while 0b0100 & 0b0011 = 0 passes; zero also passes here.
      if ((instrumentMap & (instrumentMap - 1)) != 0)
      {
        ((ILogger)LoggerImpl).LogMessage(LogLevel.Error, "DDK:" + channelType, Properties.Resources.OnlySingleInstrument);
        throw new ArgumentException(Properties.Resources.OnlySingleInstrument, channelType);
      }
    }

    /// <summary>
    /// Zero is rejected first; then OR-ing with the driver map must leave it unchanged, which holds
    /// only for subsets: a driver map of 0b0011 with a request of 0b0100 gives 0b0111 and is
    /// rejected.
    /// </summary>
    internal void ThrowErrorIfInvalidInstrument(long instrumentMap)
    {
      if (instrumentMap == 0)
      {
        ((ILogger)LoggerImpl).LogMessage(LogLevel.Error, "DDK:InstrumentMap", Properties.Resources.NoInstrumentSpecified);
        throw new ArgumentException(Properties.Resources.NoInstrumentSpecified, "InstrumentMap");
      }

      // the requested instruments must be part of the driver's instruments
      if ((m_instrumentMap | instrumentMap) != m_instrumentMap)
      {
        ((ILogger)LoggerImpl).LogMessage(LogLevel.Error, "DDK:InstrumentMap", Properties.Resources.InvalidInstrumentMap);
        throw new ArgumentException(Properties.Resources.InvalidInstrumentMap, "InstrumentMap");
      }
    }

    internal static void CheckName(String name)
    {
      // Letters and digits in the Char.IsLetterOrDigit sense, '_' and '%' are accepted; an empty
      // name passes because the loop never runs.
      foreach (char character in name)
      {
        if (!Char.IsLetterOrDigit(character) && (character != '_') && (character != '%'))
          throw new ArgumentException(Properties.Resources.Symbol_Name_Error, "name");
      }
    }

    internal static void CheckNamedValue(String name)
    {
      foreach (char character in name)
      {
        // Named values also accept '.', ',' and ':' on top of the symbol-name characters, with the
        // same error message.
        if (!Char.IsLetterOrDigit(character) && (character != '_') && (character != '%')
          && (character != '.') && (character != ',') && (character != ':'))
          throw new ArgumentException(Properties.Resources.Symbol_Name_Error, "name");
      }
    }

    internal ArrayList Devices
    {
      get { return m_devices; }
      set { m_devices = value; }
    }

    internal void AuditMessage(int deviceIndex, AuditLevel auditLevel, String messageText, String resourceId = null)
    {
      AuditMessage(deviceIndex, 0, auditLevel, messageText, resourceId);
    }

    internal virtual void AuditMessage(int deviceIndex, uint messageId, AuditLevel auditLevel, String messageText, String resourceId = null)
    {
      // Texts over 4000 characters are cut before the element is built; null or empty text becomes
      // an empty string.
      String truncatedText = TruncateMessageIfRequired(messageText);
      String fifoText;
      // CreateAuditMessage also returns the text to be written with the element through its out
      // parameter.
      FifoElement auditElement = FifoElement.CreateAuditMessage(deviceIndex, (int)messageId, (int)auditLevel,
        truncatedText, resourceId, out fifoText);

      // messages of the preflight thread go to the preflight fifo
      if (Thread.CurrentThread == m_preflightThread)
      {
        // Preflight-thread messages skip overflow accounting; their write result is ignored.
        lock (m_PreflightFifo)
        {
          m_PreflightFifo.Write(auditElement, fifoText);
        }
      }
      else
      {
        // Audit FIFO writes and the overflow counter share this lock, as does
        // SetAuditContextSample.
        lock (m_auditFifo)
        {
          SharedFifo_Result result = m_auditFifo.Write(auditElement, fifoText);
          HandleAuditFiFoOverflow(result, deviceIndex);
        }
      }
      // The trace line is written whichever FIFO received the message, and uses the truncated
      // text.
      Trace.WriteLine(auditLevel.ToString() + " [" + deviceIndex.ToString() + "] " + truncatedText);
    }

    internal void SetAuditContextSample(int sampleIndex, int deviceIndex)
    {
      lock (m_auditFifo)
      {
        // The context element tells the receiver which sample and device index later audit entries
        // refer to.
        FifoElement contextElement = new FifoElement(FifoElement_Type.AuditContextSample, sampleIndex, deviceIndex);
        SharedFifo_Result result = m_auditFifo.Write(contextElement);
        HandleAuditFiFoOverflow(result, deviceIndex);
      }
    }

    private void HandleAuditFiFoOverflow(SharedFifo_Result result, int deviceIndex)
    {
      // A full FIFO only increments the counter; nothing can be written to report it until space
      // frees up.
      if (result == SharedFifo_Result.MessageBufferFull)
      {
        m_NoAuditFifoOverflows += 1;
        return;
      }

      // On the first successful write after a run of overflows, an extra CmError entry reports how
      // many messages were lost.
      if ((m_NoAuditFifoOverflows != null) && m_NoAuditFifoOverflows > 0)
      {
        String overflowText = String.Format(Properties.Resources.AuditFifoOverflowEnd, m_NoAuditFifoOverflows.Value);
        String fifoText;
        FifoElement overflowElement = FifoElement.CreateAuditMessage(deviceIndex, 0, (int)AuditLevel.CmError,
          overflowText, null, out fifoText);
        // If this report itself hits a full FIFO, the result stays MessageBufferFull and the
        // counter is kept, so the report is retried on the next successful write.
        result = m_auditFifo.Write(overflowElement, fifoText);
      }
      // As with the reply counter, a null counter stays null when incremented and becomes 0 only
      // here.
      if (result != SharedFifo_Result.MessageBufferFull)
        m_NoAuditFifoOverflows = 0;
    }

    internal void ThrowMessage(SharedFifo fifo, String messageText, AuditLevel level = AuditLevel.Error)
    {
      // The write result is ignored, and the text is traced either way.
      FifoElement exceptionElement = FifoElement.CreateExceptionMessage(messageText, (int)level);
      fifo.Write(exceptionElement, messageText);
      Trace.WriteLine("Message thrown: " + messageText);
    }

    internal void SendBroadcast(Broadcast broadcast)
    {
      FifoElement broadcastElement = new FifoElement(FifoElement_Type.Broadcast, (int)broadcast, 0);
      // Broadcasts follow the same thread routing as audit messages; from other threads they go
      // through ReplyFifoWrite, so update handlers see them too.
      if (Thread.CurrentThread == m_preflightThread)
      {
        lock (m_PreflightFifo)
        {
          m_PreflightFifo.Write(broadcastElement);
        }
      }
      else
      {
        lock (ReplyFiFo)
        {
          ReplyFifoWrite(broadcastElement);
        }
      }
    }

    internal String Name
    {
      get { return m_name; }
    }

    internal void MyTrace(System.Diagnostics.TraceLevel traceLevel, String message)
    {
      // The message is written only when the configured level, as an integer, is at least the
      // requested one; with System.Diagnostics.TraceLevel a setting of Info (3) passes Error (1)
      // through but not Verbose (4).
      if ((int)TraceLevel >= (int)traceLevel)
        Trace.WriteLine(message);
    }

#region Preflight support

    // find a particular preflight runContext by its ID
    // calling method is for tracing purpose
    internal IRunContext FindPfContext(int pfContext)
    {
      // A missing context returns null silently, for callers that expect the context may already
      // be gone.
      if (!m_Preflights.ContainsKey(pfContext))
        return null;

      return m_Preflights[pfContext];
    }

    internal IRunContext FindPfContext(int pfContext, String callingMethod)
    {
      if (!m_Preflights.ContainsKey(pfContext))
      {
        // this ALWAYS indicates a bug; do not put this check into FindPfContext() method,
        // because calls to FindPfContext are allowed if the pfcontext is expected to be gone.
        StringBuilder errMessage = new StringBuilder(callingMethod);
        // The warning text is the calling method, the unknown-context resource and the numeric
        // context ID run together.
        errMessage.Append(Properties.Resources.UnknownRunContext + " ");
        errMessage.Append(pfContext.ToString());
        AuditMessage(AuditLevel.Warning, errMessage.ToString());
        return null;
      }

      return m_Preflights[pfContext];
    }
  #endregion Preflight support

    // handle instrument name change event
    // DDKDevice.dll calls this
    internal void OnInstrumentNameChangedInternal(InstrumentNameChangedArgs args)
    {
      if (OnInstrumentNameChanged != null)
      {
        // An exception from a subscriber is reported rather than passed back to DDKDevice.dll;
        // Method on a multicast delegate names the last subscriber.
        try
        {
          // Execute event handler
          OnInstrumentNameChanged(args);
        }
        catch (Exception e)
        {
          ReportHandlerError(OnInstrumentNameChanged.Method.ToString(), e);
        }
      }
    }

    public event InstrumentNameChangedHandler OnInstrumentNameChanged;


    // used internally in the DDKDevice.dll
    // derives dependent types must override this method
    // and send a block with allocated textSize
    protected internal virtual bool SendSaveTuneReportMessage(SaveTuneReportFE saveTuneReportFE, String textData)
    {
      // Device index 0 is passed for the overflow reporting, and success means only that the reply
      // FIFO was not full.
      return WriteToReplyFifo(saveTuneReportFE, textData, 0); // devidx = 0 shows audit trail message
    }

    // create a new FractionCollection device
    public IFractionCollection CreateFractionCollection(
      string name,
      string helpText,
      bool useInternalTubePosition,
      int maximumNumberOfDetectionChannels)
    {
      // Only maps the parameters onto a settings object; every check happens in the settings
      // overload.
      FractionCollectionSetting settings = new FractionCollectionSetting()
        {
          Name = name,
          HelpText = helpText,
          UserInternalTubePosition = useInternalTubePosition,
          MaximumNumberOfDetectionChannels = maximumNumberOfDetectionChannels
        };

      return CreateFractionCollection(settings);
    }

    // create a new FractionCollection device
    public IFractionCollection CreateFractionCollection(FractionCollectionSetting setting)
    {
      // The order matters: the submit check comes first, and the instrument map must be known
      // before it is cast to long.
      ThrowErrorIfSubmitted();
      ThrowErrorIfInstrumentMapUnknown();

      if (setting == null)
        throw new ArgumentException(Properties.Resources.MayNotBeNull, typeof(FractionCollectionSetting).Name);
      // The new device is always placed on the driver's whole instrument map, so a driver serving
      // two or more instruments fails the single-instrument check.
      return CreateFractionCollectionOnInstrument(setting, (long)m_instrumentMap);
    }

    private IFractionCollection CreateFractionCollectionOnInstrument(FractionCollectionSetting setting, long instrumentMap)
    {
      ThrowErrorIfSubmitted();
      ThrowErrorIfInvalidInstrument(instrumentMap);
      ThrowErrorIfNotSingleInstrument(instrumentMap, "FractionCollection");

      // check for redefinition
      if (FindFractionCollectionOnInstrument(setting.Name, instrumentMap) != null)
        throw new ArgumentException(String.Format(Properties.Resources.DeviceChannelNameExists_F, setting.Name), "name");
      // The new device's index is Devices.Count taken before Add, so it equals its position in the
      // list and FindDevice(index) returns it.
      FractionCollection newFc = new FractionCollection(setting, this.Devices.Count, null, this, instrumentMap);
      this.Devices.Add(newFc);
      return newFc;
    }

    private static String TruncateMessageIfRequired(String messageText)
    {
      // Null and empty input both give an empty string, so callers always get a non-null result.
      if (String.IsNullOrEmpty(messageText))
        return string.Empty;

      const int maxMessageLength = 4000;

      // Ensure that no high surrogate will be separated from its corresponding low surrogate
      int splitPos = maxMessageLength;
      // The limit is 4000 characters; when the character at index 4000 is a high surrogate, the
      // cut moves one position later, to 4001.
      if (messageText.Length > splitPos && Char.IsHighSurrogate(messageText[splitPos]))
        ++splitPos;

      // The full text goes to the trace output before the truncated copy is returned.
      if (messageText.Length > splitPos)
      {
        Trace.WriteLine(String.Format(
          "DDK: Audit trail message was truncated after {0} characters." +
          "Original text: {1}", splitPos, messageText));

        // Truncate
        return messageText.Substring(0, splitPos);
      }
      return messageText;
    }
  } // end of class DDK
} // end of namespace Mivotor.Chromeleon.DDK.Implementation
