/*
 * Implements an acquisition channel that carries a detector signal from the driver to the data
 * system through the reply FIFO. A run follows the acquisition state property: OnAcqOn moves Idle
 * to Preparing, the first accepted data packet moves it to AcquisitionStarted, OnAcqOff moves it
 * to Finishing, and InternalOnDataFinished returns it to Idle. The UpdateData overloads decide per
 * state whether to drop, trim, count and forward points. Raw Int32 counts are written at once,
 * DataPoint pairs are batched in an interleaved Int32 buffer, and DataPointEx or DataPointInt64
 * points wait in a shared queue; batches go out on flush, after 250 ms or past 25 points. After
 * sending, the Signal and Retention properties are refreshed from the last point of the packet.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.DDK.Implementation.Properties;
using Mivotor.PhysicalUnits;

namespace Mivotor.Torrerix.DDK.Implementation
{
  /// <summary>
  /// Device implementing IChannel: it owns the standard signal, signal factor, time step,
  /// retention, step, average and acquisition-state properties plus the acquisition-on and
  /// acquisition-off commands, and turns driver data calls into reply-FIFO elements for its symbol
  /// index.
  /// </summary>
  public class Channel : Device, IChannel
  {
    /// <summary>
    /// Accepted only while the state is Preparing, that is after acquisition-on and before the
    /// first data packet moves the state on; in any other state it throws. Null or empty info
    /// becomes an empty string, and text longer than 16 characters is cut to its first 16.
    /// </summary>
    public void SetSignalInfo (String info)
    {
        String newInfo = info;
        if (String.IsNullOrEmpty(newInfo))
        {
            newInfo = "";
        }

        if (newInfo.Length > 16)
        {
            newInfo = newInfo.Remove(16);
        }

        if (m_acquisitionStateProperty.Value == (Int32)AcquisitionState.Preparing)
        {
            // The trimmed text goes to the reply FIFO both in the element and as its payload,
            // tagged with this channel's index.
            FifoElement fifoElement = new SetSignalInfoFE (Index, newInfo);
            MyDDKImpl.WriteToReplyFifo(fifoElement, newInfo, Index);
        }
        else throw new Exception("Signal Info must be set after AcqOn command but before first data point is being sent");
    }

    /// <summary>
    /// Takes raw counts without timestamps; the first argument is not read. Points are forwarded
    /// unbuffered through SendData(Int32[]), and retention is derived later from the running point
    /// count rather than from the data itself.
    /// </summary>
    public void UpdateData (Int32 ignored, Int32[] data)
    {
      // Null or empty packets return before any state change or property update, which also keeps
      // UpdateSignalAndRetention from indexing an empty array.
      if ((data == null) || (data.Length == 0)) return;
      switch ((AcquisitionState?) m_acquisitionStateProperty.Value)
			{
			case AcquisitionState.Idle:
        // Data outside a run. Simply ignore it
				break;

			// First packet after acquisition-on: the signal factor must map the signal range into
			// Int32 counts. If it does not, the error is audited and the packet dropped, leaving
			// the state at Preparing so the next packet runs the check again.
			case AcquisitionState.Preparing:
        try
        {
          CheckSignalFactor(SignalFactorCheckType.CheckInt32);
        }
        catch (Exception exc)
        {
          MyDDKImpl.AuditMessage(Index, AuditLevel.Error, exc.Message, null);
          break;
        }
        // Counting restarts with this packet, so retention for the run is measured from it; a
        // first packet of 10 points sets the count to 10, and the next packet of 5 raises it to
        // 15.
        m_totalReceivedDataPoints = data.Length;
				MyDDKImpl.AuditMessage(Index, AuditLevel.SystemFlagAll, Resources.AcquisitionStartedRunning, null);
        // Moving to AcquisitionStarted after the audit line means every later packet takes the
        // regular branch and skips the factor check.
        m_acquisitionStateProperty.Update ((Int32) AcquisitionState.AcquisitionStarted);
        SendData(data);
        break;

      case AcquisitionState.AcquisitionStarted:
        // Regular data flow
        m_totalReceivedDataPoints += data.Length;
        SendData(data);
 				break;

      // Finishing still counts and forwards points until the data-finished notification resets the
      // state to Idle.
      case AcquisitionState.Finishing:
        // acq-off was pressed but data is still coming
        m_totalReceivedDataPoints += data.Length;
        SendData(data);
        break;
      }
      // Channel may need DataPoint[] data to simulate signal and retention
      UpdateSignalAndRetention (data);
    }

    /// <summary>
    /// Timestamped Int32 points. Unlike the raw overload, the first packet is trimmed to points at
    /// or after the acquisition-on retention, and Signal and Retention are refreshed only when
    /// SendData reports that a batch reached the reply FIFO.
    /// </summary>
    public void UpdateData (DataPoint[] data)
    {
      if ((data == null) || (data.Length == 0)) return;
        bool dataSent = false;
        switch ((AcquisitionState?) m_acquisitionStateProperty.Value)
			{
			case AcquisitionState.Idle:
          // Data outside a run. Simply ignore it
          break;

			case AcquisitionState.Preparing:
          // see if we have data which is time of acq-on or later.
          Int32 offset = 0;
          // Counts the leading points that lie before acquisition-on and stops at the first that
          // does not; with acquisition-on at 500 hundredths and timestamps 480, 490, 500, 510,
          // offset ends at 2 and two points remain.
          for (int i=0; i<data.Length; i++)
          {
            if (RetentionFromTimestamp  (data[i].Retention) < m_acqOnRetention.HundredthSeconds)
            {
              offset++;
              continue;
            }
            else
            {
              break;
            }
          }
        // If every point predates acquisition-on nothing is sent and the state stays Preparing, so
        // a later packet gets the same trimming.
        if (data.Length <= offset)
        {
          break;
        }
        // Copies the tail starting at offset, keeping the driver's order of points.
        DataPoint[] newData = new DataPoint[data.Length - offset];
        Array.Copy (data, offset, newData, 0, data.Length - offset);

        try
        {
          CheckSignalFactor(SignalFactorCheckType.CheckInt32);
        }
        catch (Exception exc)
        {
          MyDDKImpl.AuditMessage(Index, AuditLevel.Error, exc.Message, null);
          break;
        }

        m_totalReceivedDataPoints = newData.Length;
        MyDDKImpl.AuditMessage (Index, AuditLevel.SystemFlagAll, Resources.AcquisitionStartedRunning, null);
        m_acquisitionStateProperty.Update ((Int32) AcquisitionState.AcquisitionStarted);
        // flush is true so the first batch of the run leaves the buffer at once instead of waiting
        // for the 250 ms or 25-point rule.
        dataSent = SendData (newData, true);
        break;

			case AcquisitionState.AcquisitionStarted:
        // Regular data flow
        m_totalReceivedDataPoints += data.Length;
        // Regular packets are buffered without forcing a flush; SendData decides by age and count
        // whether to write.
        dataSent = SendData(data, false);
        break;

			case AcquisitionState.Finishing:
        // acq-off was pressed but data is still coming
        m_totalReceivedDataPoints += data.Length;
        // While finishing, each packet is flushed immediately so no points linger in the buffer
        // after acquisition-off.
        dataSent = SendData(data, true);
				break;
			}
      // UpdateSignalAndRetention gets the untrimmed packet; it reads only the last point, which is
      // the same in the trimmed copy.
      if (dataSent)
      {
        // Channel may need DataPoint[] data to simulate signal and retention
        UpdateSignalAndRetention (data);
      }
    }

    /// <summary>
    /// Double-valued points whose retention the divisions here treat as milliseconds: divided by 10
    /// to compare with hundredths of a second, and by 60000 for minutes in
    /// UpdateSignalAndRetentionEx. Accepted points travel through the shared queue via SendDataEx.
    /// </summary>
    public void UpdateDataEx (DataPointEx[] data)
    {
      if ((data == null) || (data.Length == 0)) return;
      bool dataSent = false;
      switch ((AcquisitionState?) m_acquisitionStateProperty.Value)
      {
        case AcquisitionState.Idle:
          // Data outside a run. Simply ignore it
          break;

        case AcquisitionState.Preparing:
          // see if we have data which is time of acq-on or later.
          Int32 offset = 0;
          // With acquisition-on at 500 hundredths, a retention of 4990 becomes 499 and is skipped,
          // while 5000 becomes 500 and ends the scan.
          for (int i=0; i<data.Length; i++)
          {
            if (RetentionFromTimestamp(
              Convert.ToInt32(data[i].Retention/10)) < m_acqOnRetention.HundredthSeconds)
            {
              offset++;
              continue;
            }
            else
            {
              break;
            }
          }
          // If all points are earlier than acquisition-on, nothing is sent and the state stays
          // Preparing for the next packet.
          if (data.Length <= offset)
          {
            break;
          }
          DataPointEx[] newData = new DataPointEx[data.Length - offset];
          Array.Copy (data, offset, newData, 0, data.Length - offset);
          // Counting restarts with the points that survived trimming.
          m_totalReceivedDataPoints = newData.Length;
          MyDDKImpl.AuditMessage (Index, AuditLevel.SystemFlagAll, Resources.AcquisitionStartedRunning, null);
          m_acquisitionStateProperty.Update ((Int32) AcquisitionState.AcquisitionStarted);
          // The first batch of the run is flushed immediately.
          dataSent = SendDataEx (newData, true);
          break;

        case AcquisitionState.AcquisitionStarted:
          // Regular data flow
          m_totalReceivedDataPoints += data.Length;
          dataSent = SendDataEx(data, false);
          break;

        case AcquisitionState.Finishing:
          // acq-off was pressed but data is still coming
          m_totalReceivedDataPoints += data.Length;
          dataSent = SendDataEx(data, true);
          break;
      }
      // Only the last point is read, so the untrimmed packet gives the same result as the trimmed
      // copy.
      if (dataSent)
      {
        // Channel may need DataPointEx[] data to simulate signal and retention
        UpdateSignalAndRetentionEx (data);
      }
    }

    /// <summary>
    /// Int64 points whose retention the code treats as nanoseconds: divided by 10,000,000 for
    /// hundredths of a second here, and by 60,000,000,000 for minutes in the loss warning of
    /// SendDataInt64.
    /// </summary>
    public void UpdateDataEx (DataPointInt64[] data)
    {
      if ((data == null) || (data.Length == 0)) return;
      bool dataSent = false;
      switch ((AcquisitionState?) m_acquisitionStateProperty.Value)
      {
        case AcquisitionState.Idle:
          // Data outside a run. Simply ignore it
          break;

        case AcquisitionState.Preparing:
          // see if we have data which is time of acq-on or later.
          Int32 offset = 0;
          // Same leading-point scan as the other overloads; a retention of 5,000,000,000 becomes
          // 500 hundredths and is kept when acquisition-on is at 500.
          for (int i=0; i<data.Length; i++)
          {
            if (RetentionFromTimestamp(
              Convert.ToInt32(data[i].Retention / 10000000)) < m_acqOnRetention.HundredthSeconds)
            {
              offset++;
              continue;
            }
            else
            {
              break;
            }
          }
          if (data.Length <= offset)
          {
            break;
          }
          DataPointInt64[] newData = new DataPointInt64[data.Length - offset];
          Array.Copy (data, offset, newData, 0, data.Length - offset);

          // The Int64 range test lets the signal range divided by the factor reach ±2^63 raw
          // counts.
          try
          {
            CheckSignalFactor(SignalFactorCheckType.CheckInt64);
          }
          catch (Exception exc)
          {
            MyDDKImpl.AuditMessage(Index, AuditLevel.Error, exc.Message, null);
            break;
          }

          // Counting restarts with the surviving points, and the state moves on so later packets
          // skip trimming and checks.
          m_totalReceivedDataPoints = newData.Length;
          MyDDKImpl.AuditMessage (Index, AuditLevel.SystemFlagAll, Resources.AcquisitionStartedRunning, null);
          m_acquisitionStateProperty.Update ((Int32) AcquisitionState.AcquisitionStarted);
          dataSent = SendDataInt64(newData, true);
          break;

        case AcquisitionState.AcquisitionStarted:
          // Regular data flow
          m_totalReceivedDataPoints += data.Length;
          dataSent = SendDataInt64(data, false);
          break;

        case AcquisitionState.Finishing:
          // acq-off was pressed but data is still coming
          m_totalReceivedDataPoints += data.Length;
          dataSent = SendDataInt64(data, true);
          break;
      }
      // Signal and Retention are refreshed from a one-point DataPointEx built from the last point:
      // retention divided by 1,000,000 turns nanoseconds into the milliseconds
      // UpdateSignalAndRetentionEx expects, and the value is scaled by the signal factor. A
      // retention of 90,000,000,000 gives 90000 ms, later 1.5 minutes. Without a factor value the
      // refresh is skipped.
      if (dataSent && SignalFactorProperty != null)
      {
        if (SignalFactorProperty.Value != null)
        {
          DataPointEx[] dataEx = new DataPointEx[1]{
            new DataPointEx(data[data.Length - 1].Retention/1000000.0,
              data[data.Length - 1].Data * SignalFactorProperty.Value.Value)};
          UpdateSignalAndRetentionEx(dataEx);
        }
      }
    }

    /// <summary>
    /// Raised by InternalOnDataFinished with the retention taken from the finishing FIFO element.
    /// </summary>
    public event DataFinishedEventHandler OnDataFinished;
    /// <summary>
    /// Flushes whatever this channel still holds and then posts a NoMoreData element, so the final
    /// points precede the end marker in the reply FIFO. Channels excluded from the symbol table do
    /// nothing.
    /// </summary>
    public void NoMoreData()
    {
      // Channel does not know, when driver has no more data, we have to call this methode.
      if (ExcludeFromSymbolTable) return;

      if ((m_dataQueue != null) && (m_dataQueue.Count > 0))
      {
        // The head element's type picks the sender, because SendDataEx and SendDataInt64 each skip
        // queued elements of the other type.
        if (m_dataQueue.Peek() is DataPointInt64)
        {
          SendDataInt64(null, true);
        }
        else
        {
          SendDataEx(null, true);
        }
      }
      // Passing null with flush true writes the pending Int32 pairs without adding any.
      if ((m_NoOfDataPointsInBuffer > 0) && (m_InternalDataBuffer != null))
      {
        SendData ((DataPoint[])null, true);
      }

      // Written after both flushes above so it follows every data element of this channel.
      FifoElement fifoElement = new FifoElement(FifoElement_Type.NoMoreData, 1, Index);
      MyDDKImpl.WriteToReplyFifo(fifoElement, Index);
    }

    /// <summary>
    /// Marks one of this channel's own properties for inclusion in the channel info. A property
    /// that is not in MyProperties, or one hidden from the symbol table, is rejected with
    /// ArgumentException; the cast expects the framework's Property class.
    /// </summary>
    public void AddPropertyToChannelInfo (IProperty property)
    {
      if (!MyProperties.Contains (property))
        throw new ArgumentException (Resources.PropertyToChannelError);
      if (property.ExcludeFromSymbolTable)
        throw new ArgumentException (Resources.PropertyToChannelExcludedError);
      (property as Property).AddToChannelInfo = true;
    }

    /// <summary>
    /// Optional; Submit writes it as an attribute only when it is neither null nor empty. The
    /// setter runs ThrowErrorIfSubmitted before storing the value.
    /// </summary>
    public string PhysicalQuantity {
        get { return m_PhysicalQuantity; }
        set {
            ThrowErrorIfSubmitted();
            m_PhysicalQuantity = value;
        }
    }
    private string m_PhysicalQuantity = null;


    /// <summary>
    /// Defaults to true. Submit emits it twice, as a short channel switch of 1 or 0 and as a
    /// "true"/"false" attribute; the setter runs ThrowErrorIfSubmitted first.
    /// </summary>
    public bool NeedsIntegration {
        get { return m_NeedsIntegration; }
        set {
            ThrowErrorIfSubmitted();
            m_NeedsIntegration = value;
        }
    }
    private bool m_NeedsIntegration = true;

    public ICommand AcquisitionOffCommand
    {
      get { return m_acquisitionOffCommand; }
    }

    public ICommand AcquisitionOnCommand
    {
      get { return m_acquisitionOnCommand; }
    }

    public IProperty SignalProperty
    {
      get { return m_signalProperty; }
    }

    /// <summary>
    /// Scale from raw counts to signal units: the signal updates multiply by it and
    /// CheckSignalFactor divides the signal range by it.
    /// </summary>
    public IDoubleProperty SignalFactorProperty
    {
      get { return m_signalFactorProperty; }
    }

    /// <summary>
    /// RetentionFromTimestamp and the retention updates multiply timestamps by this factor and
    /// divide by the divisor below.
    /// </summary>
    public IIntProperty TimeStepFactorProperty
    {
      get { return m_timeStepFactorProperty; }
    }

    public IIntProperty TimeStepDivisorProperty
    {
      get { return m_timeStepDivisorProperty; }
    }

    public IDoubleProperty RetentionProperty
    {
      get  { return m_retentionProperty; }
    }

    /// <summary>
    /// Holds an AcquisitionState value from 0 to 3; clients cannot write it, and this class moves
    /// it with Update.
    /// </summary>
    public IIntProperty AcquisitionStateProperty
    {
      get  { return m_acquisitionStateProperty; }
    }

    public IDoubleProperty StepProperty   // "Signal interval"
    {
      get {return m_stepProperty;}
    }

    public IDoubleProperty MaxAutoStepProperty
    {
      get { return m_maxAutoStepProperty; }
    }

    /// <summary>
    /// Returns the same field as AverageProperty.
    /// </summary>
    [Obsolete("This property is obsolete. Please use AverageProperty instead.")]
    public IIntProperty Average
    {
      get { return m_averageProperty; }
    }

    public IIntProperty AverageProperty
    {
      get { return m_averageProperty; }
    }

    /// <summary>
    /// Only one of the noise/drift and pump ripple calculators may exist; asking for one while the
    /// other is present throws NotSupportedException. A second call to this method replaces the
    /// earlier noise/drift calculator.
    /// </summary>
    public void CreateNoiseDriftCalculator(
      double defaultNoiseLimit,
      double defaultDriftLimit,
      double noiseMinimum,
      double noiseMaximum,
      long noiseDigits,
      double driftMinimum,
      double driftMaximum,
      long driftDigits)
    {
      if (m_PumpRippleCalculator != null) // Can't work with pump
        throw new NotSupportedException (Resources.PumpRippleCalculatorExists);
      m_NoiseDriftCalculator = new NoiseDriftCalculator (
        defaultNoiseLimit, defaultDriftLimit,
        noiseMinimum, noiseMaximum, noiseDigits,
        driftMinimum, driftMaximum, driftDigits);
    }

    /// <summary>
    /// Mirror of CreateNoiseDriftCalculator: refused with NotSupportedException while a noise/drift
    /// calculator exists.
    /// </summary>
    public void CreatePumpRippleCalculator(
      double thresholdSignal,
      double defaultRippleLimit,
      double rippleMinimum,
      double rippleMaximum,
      long rippleDigits)
    {
      if (m_NoiseDriftCalculator != null) // Can't work with noise drift
        throw new NotSupportedException (Resources.NoiseDriftCalculatorExists);
      m_PumpRippleCalculator = new PumpRippleCalculator (
        thresholdSignal, defaultRippleLimit,
        rippleMinimum, rippleMaximum, rippleDigits);
    }

    /// <summary>
    /// Pressure variant: passes 0 for both default limits and forwards the other arguments
    /// unchanged.
    /// </summary>
    public void CreatePressureChannelLinearityCalculator (
      double linearityMin,
      double linearityMax,
      int    linearityDigits,
      double slopeMin,
      double slopeMax,
      int    slopeDigits,
      Double? segmentDuration,
      int? numberOfSegments)
    {
      CreateLinearityCalculator (LinearityChannelType.Pressure, 0, 0,
        linearityMin, linearityMax, linearityDigits, 
        slopeMin, slopeMax, slopeDigits,
        segmentDuration, numberOfSegments);
    }

    /// <summary>
    /// Generic variant with caller-supplied default limits for linearity and slope.
    /// </summary>
    public void CreateLinearityCalculator (
      double defaultLinearityLimit,
      double defaultSlopeLimit,
      double linearityMin,
      double linearityMax,
      int    linearityDigits,
      double slopeMin,
      double slopeMax,
      int    slopeDigits,
      Double? segmentDuration,
      int? numberOfSegments)
    {
      CreateLinearityCalculator (LinearityChannelType.Generic, 
        defaultLinearityLimit, defaultSlopeLimit,
        linearityMin, linearityMax, linearityDigits, 
        slopeMin, slopeMax, slopeDigits,
        segmentDuration, numberOfSegments);
    }

    /// <summary>
    /// At most one linearity calculator per channel, independent of the noise/drift or pump ripple
    /// choice; Submit writes it next to either of them.
    /// </summary>
    internal void CreateLinearityCalculator (
      LinearityChannelType type,
      double defaultLinearityLimit,
      double defaultSlopeLimit,
      double linearityMin,
      double linearityMax,
      int    linearityDigits,
      double slopeMin,
      double slopeMax,
      int    slopeDigits,
      Double? segmentDuration,
      int? numberOfSegments)
    {
      if (m_LinearityCalculator != null) // only one is allowed
        throw new NotSupportedException (Resources.LinearityCalculatorExists);

      m_LinearityCalculator = new LinearityCalculator (
        type, defaultLinearityLimit, defaultSlopeLimit,
        linearityMin, linearityMax, linearityDigits,
        slopeMin, slopeMax, slopeDigits,
        segmentDuration, numberOfSegments);
    }

    public override SymbolType Type
    {
      get {return SymbolType.Channel;}
    }

    /// <summary>
    /// Channels provide no inject handler; every call throws NotSupportedException.
    /// </summary>
    public IInjectHandler CreateInjectHandler (ITypeDouble tInjectionVolume,
                                               ITypeInt    tInjectionPosition)
    {
      throw new NotSupportedException (Resources.CreateInjectHandlerError);
    }

    //--------------------Private members ------------------------------------

    private IProperty m_signalProperty;
    private IDoubleProperty m_signalFactorProperty;
    private IDoubleProperty m_retentionProperty;
    private IIntProperty m_timeStepFactorProperty;
    private IIntProperty m_timeStepDivisorProperty;
    private IIntProperty m_acquisitionStateProperty;
    private IIntProperty m_averageProperty;
    private IDoubleProperty m_stepProperty;
    private IDoubleProperty m_maxAutoStepProperty;
    private ICommand m_acquisitionOffCommand;
    private ICommand m_acquisitionOnCommand;
    /// <summary>
    /// Wall-clock times recorded when the acquisition-on and acquisition-off commands run.
    /// </summary>
    private DateTime m_acqOnTime;
    private DateTime m_acqOffTime;
    /// <summary>
    /// Points accepted in the current run; restarted by the first accepted packet and used by
    /// UpdateSignalAndRetention(Int32[]) to place the latest raw point in time.
    /// </summary>
    private Int32 m_totalReceivedDataPoints;
    private RetentionTime m_acqOnRetention = new RetentionTime(); // initial until the first acq-on; data before it only update signal and retention
    /// <summary>
    /// At most one of these two is non-null, enforced by their Create methods.
    /// </summary>
    private NoiseDriftCalculator m_NoiseDriftCalculator;
    private PumpRippleCalculator m_PumpRippleCalculator;
    private LinearityCalculator m_LinearityCalculator;
    /// <summary>
    /// Interleaved retention and value pairs for SendData(DataPoint[]); m_NoOfDataPointsInBuffer
    /// counts pairs, so the used length in ints is twice that count.
    /// </summary>
    private Int32[] m_InternalDataBuffer;
    /// <summary>
    /// Non-generic queue shared by SendDataEx and SendDataInt64, holding DataPointEx or
    /// DataPointInt64 objects; it is also the lock object for both.
    /// </summary>
    private Queue m_dataQueue;
    /// <summary>
    /// Time of the last successful buffer transfer, or of acquisition-on; drives the 250 ms flush
    /// rule.
    /// </summary>
    private DateTime m_LatestDataSentTime;
    private Int32 m_NoOfDataPointsInBuffer;

    /// <summary>
    /// The signal type must be Double or Int32 with both minimum and maximum set, otherwise
    /// ArgumentException naming signalType; CheckSignalFactor relies on these limits later.
    /// </summary>
    internal Channel (
      Int32  index,
      String name,
      String helpText,
      Symbol owner,
      DDK    myDDK,
      IType  signalType,
      Int64  instrumentMap) :
      base (index, name, helpText, owner, myDDK, instrumentMap)
    {
      if (signalType.DataType == typeof(Double))
      {
          ITypeDouble sd = signalType as ITypeDouble;
          if (!sd.Minimum.HasValue || !sd.Maximum.HasValue)
              throw new ArgumentException(Resources.SignalTypeMinimumMaximumInvalid,
                                          "signalType");
      }
      else if (signalType.DataType == typeof(Int32))
      {
          ITypeInt si = signalType as ITypeInt;
          if (!si.Minimum.HasValue || !si.Maximum.HasValue)
              throw new ArgumentException(Resources.SignalTypeMinimumMaximumInvalid,
                                          "signalType");
      }
      else
      {
          throw new ArgumentException(Resources.ChannelArgumentError, "signalType");
      }


      // Each Create helper registers one standard command or property on this device; the
      // acquisition state is created last and starts at Idle.
      CreateAcquisitionCommands ();
      CreateAverageProperty (myDDK);

      CreateStepProperty (myDDK);
      CreateMaxAutoStepProperty (myDDK);

      CreateSignalProperty (myDDK, signalType);
      CreateSignalFactorProperty (myDDK);

      CreateTimeStepFactorProperties (myDDK);

      CreateRetentionProperty (myDDK);

      CreateAcquisitionStateProperty (myDDK);
      DevPropSize = 56; // Bytes occupied in shared memory for properties + common object info
    }

    // returns size which needs to be registered in DDKController
    internal override int Submit (XmlDocument doc, XmlNode parentNode)
    {
      // signals (channels) are added after construction so symbolTableIndex and
      // driverIndex are known at Submit time not at SignalChannel construction time.
      if (ExcludeFromSymbolTable) return 0;
      // The NeedsIntegration flag is registered as a short channel switch, 1 or 0, before the base
      // submission, and written again below as a text attribute.
      AddShort ((Int16) ChannelSwitches.NeedsIntegration,
        m_NeedsIntegration ? (Int16)1 : (Int16)0);
      // Its return value is not used; this method returns DevPropSize itself at the end.
      base.Submit (doc, parentNode); // returns DevPropSize!!!
      // The attributes are added to m_xmlNode created by base.Submit
      if ((m_PhysicalQuantity != null) && (m_PhysicalQuantity != string.Empty))
      {
        XmlAttribute PQAttribute = doc.CreateAttribute ("PhysicalQuantity");
        PQAttribute.InnerText = m_PhysicalQuantity;
        m_xmlNode.Attributes.Append (PQAttribute);
      }
      XmlAttribute NeedsIntegrationAttribute = doc.CreateAttribute ("NeedsIntegration");
      NeedsIntegrationAttribute.InnerText = m_NeedsIntegration ? "true" : "false";
      m_xmlNode.Attributes.Append (NeedsIntegrationAttribute);

      // The pump ripple calculator is written only when no noise/drift calculator exists; the
      // linearity calculator is written independently of both.
      if (m_NoiseDriftCalculator != null)
        m_NoiseDriftCalculator.Submit (doc, m_xmlNode);
      else if (m_PumpRippleCalculator != null)
        m_PumpRippleCalculator.Submit (doc, m_xmlNode);

      if (m_LinearityCalculator != null)
      {
        m_LinearityCalculator.Submit (doc, m_xmlNode);
      }
      return DevPropSize;
    }

    /// <summary>
    /// Integer type 0..3 with one named value per AcquisitionState, so the four states must stay
    /// within that range. Starting at Idle lets the first acquisition-on command be accepted.
    /// </summary>
    private void CreateAcquisitionStateProperty (DDK myDDK)
    {
      ITypeInt siAcquisition = myDDK.CreateInt (0, 3);
      siAcquisition.AddNamedValue (AcquisitionState.Idle.ToString(), (Int32) AcquisitionState.Idle);
      siAcquisition.AddNamedValue (AcquisitionState.Preparing.ToString(), (Int32) AcquisitionState.Preparing);
      siAcquisition.AddNamedValue (AcquisitionState.AcquisitionStarted.ToString(), (Int32) AcquisitionState.AcquisitionStarted);
      siAcquisition.AddNamedValue (AcquisitionState.Finishing.ToString(), (Int32) AcquisitionState.Finishing);

      // "m_acquisitionStateProperty":
      m_acquisitionStateProperty = CreateStandardProperty
        (StandardPropertyID.AcquisitionStateProperty, siAcquisition);
      ((IProperty)m_acquisitionStateProperty).Writeable = false;
      IntProperty intAcquisitionState = m_acquisitionStateProperty as IntProperty;
      intAcquisitionState.SetValue (new Int32?((Int32) AcquisitionState.Idle));
      intAcquisitionState.AuditLevel = AuditLevel.SystemFlagAll;
    }

    /// <summary>
    /// Ends a run: state back to Idle, Signal and Retention cleared to null. The two conditional
    /// casts update whichever interface the signal property implements.
    /// </summary>
    private void AcquisitionStatePropertyToIdle()
    {
      m_acquisitionStateProperty.Update ((Int32?)AcquisitionState.Idle);
      (m_signalProperty as IDoubleProperty)?.Update(null);
      (m_signalProperty as IIntProperty)?.Update(null);
      m_retentionProperty.Update (null);
    }

    /// <summary>
    /// Read-only to clients; the retention updates write it in minutes.
    /// </summary>
    private void CreateRetentionProperty (DDK myDDK)
    {
      ITypeDouble retentionType = myDDK.CreateRetentionTime();
      m_retentionProperty = CreateStandardProperty
        (StandardPropertyID.RetentionProperty, retentionType);
      ((IProperty)m_retentionProperty).Writeable = false;
    }

    /// <summary>
    /// Factor and divisor are both limited to 1..1, set to 1 and read-only, so with these values
    /// timestamps map one to one onto hundredths of a second in RetentionFromTimestamp and onto
    /// 6000 steps per minute in the retention updates.
    /// </summary>
    private void CreateTimeStepFactorProperties (DDK myDDK)
    {
      // Time step factor property
      ITypeInt siTimeStepFactor = myDDK.CreateInt(1, 1);
      m_timeStepFactorProperty = CreateStandardProperty
        (StandardPropertyID.TimeStepFactorProperty, siTimeStepFactor);
        ((IProperty)m_timeStepFactorProperty).Writeable = false;
        IntProperty intTimeStepFactor = m_timeStepFactorProperty as IntProperty;
        intTimeStepFactor.SetValue (1);
        intTimeStepFactor.AuditLevel = AuditLevel.SystemFlagAll;

      // Time step divisor property
      ITypeInt siTimeStepDivisor = myDDK.CreateInt (1, 1);
      m_timeStepDivisorProperty = CreateStandardProperty
        (StandardPropertyID.TimeStepDivisorProperty, siTimeStepDivisor);
        ((IProperty)m_timeStepDivisorProperty).Writeable = false;
        IntProperty intTimeStepDivisor = m_timeStepDivisorProperty as IntProperty;
        intTimeStepDivisor.SetValue (1);
        intTimeStepDivisor.AuditLevel = AuditLevel.SystemFlagAll;
    }

    /// <summary>
    /// Limited to 1..1, set to 1 and read-only, so with this value raw counts equal signal units.
    /// </summary>
    private void CreateSignalFactorProperty (DDK myDDK)
    {
      ITypeDouble tdSignalFactor = myDDK.CreateDouble(1, 1, 0);
      m_signalFactorProperty = CreateStandardProperty
        (StandardPropertyID.SignalFactorProperty, tdSignalFactor);
        ((IProperty)m_signalFactorProperty).Writeable = false;
        DoubleProperty doubleSignalFactor = m_signalFactorProperty as DoubleProperty;
        doubleSignalFactor.SetValue (1);
        doubleSignalFactor.AuditLevel = AuditLevel.SystemFlagAll;
    }

    /// <summary>
    /// Built from the type the constructor validated; only the Double variant becomes
    /// DefaultGetProperty.
    /// </summary>
    private void CreateSignalProperty (DDK myDDK, IType signalType)
    {
      if (signalType.DataType == typeof(Double))
      {
        ITypeDouble tdSignal = signalType as ITypeDouble;
        m_signalProperty = CreateStandardProperty
          (StandardPropertyID.SignalProperty, tdSignal);
          m_signalProperty.Writeable = false;
          DefaultGetProperty = m_signalProperty; // This is the property CM Server expects
      }
      else if (signalType.DataType == typeof(Int32))
      {
        ITypeInt siSignal = signalType as ITypeInt;
        m_signalProperty = CreateStandardProperty
          (StandardPropertyID.SignalProperty, siSignal);
          m_signalProperty.Writeable = false;
      }
    }

    private void CreateMaxAutoStepProperty (DDK myDDK)
    {
      // Range 0.1 to 5.1 s with named presets; the property is hidden from the symbol table and
      // audited as a driver parameter.
      ITypeDouble tdMaxAutoStep = myDDK.CreateDouble (0.1, 5.1, 1);
      tdMaxAutoStep.AddNamedValue("0.2", 0.2);
      tdMaxAutoStep.AddNamedValue("0.5", 0.5);
      tdMaxAutoStep.AddNamedValue("1.0", 1.0);
      tdMaxAutoStep.AddNamedValue("2.0", 2.0);
      tdMaxAutoStep.AddNamedValue("3.0", 3.0);
      tdMaxAutoStep.AddNamedValue("4.0", 4.0);
      tdMaxAutoStep.AddNamedValue("5.1", 5.1);
      tdMaxAutoStep.Unit = "s";

      m_maxAutoStepProperty = CreateStandardProperty
        (StandardPropertyID.MaxAutoStepProperty, tdMaxAutoStep);
      m_maxAutoStepProperty.AuditLevel = AuditLevel.DriverParameter;
      m_maxAutoStepProperty.OnSetProperty += new SetPropertyEventHandler(OnSetMaxAutoStep);
      m_maxAutoStepProperty.ExcludeFromSymbolTable = true; // Hides it from Chromeleon so
                                                           // user can't change the value and
                                                           // CM Server doesn't write it to
                                                           // device status.
    }
    /// <summary>
    /// Accepts any value the type allows and publishes it with Update; the cast expects double
    /// event arguments.
    /// </summary>
    private void OnSetMaxAutoStep (SetPropertyEventArgs args)
    {
      SetDoublePropertyEventArgs dargs = args as SetDoublePropertyEventArgs;
      // just make the value known to the data processor:
      m_maxAutoStepProperty.Update (dargs.NewValue);
    }

    private void CreateStepProperty (DDK myDDK)
    {
      // Range 0.01 to 4.80 s plus named presets, where "Auto" maps to 0; starts at 0.01 and is
      // hidden from the symbol table.
      TypeDouble tdStep = (TypeDouble) myDDK.CreateDouble(0.01, 4.80, 2);
      tdStep.AddNamedValue("Auto", 0);
      tdStep.AddNamedValue("0.5", 0.5);
      tdStep.AddNamedValue("1.0", 1.0);
      tdStep.AddNamedValue("2.0", 2.0);
      tdStep.Unit = "s";
      tdStep.StepTypeCompressor = true;

      m_stepProperty =
        CreateStandardProperty (StandardPropertyID.StepProperty, tdStep);
      m_stepProperty.OnSetProperty += new SetPropertyEventHandler(OnSetStep);
      (m_stepProperty as DoubleProperty).SetValue (0.01);
      m_stepProperty.ExcludeFromSymbolTable = true;
    }
    private void OnSetStep (SetPropertyEventArgs args)
    {
      // Publishes the new step with Update; nothing else reacts here.
      SetDoublePropertyEventArgs dargs = args as SetDoublePropertyEventArgs;
      // just make the value known to the data processor:
      m_stepProperty.Update (dargs.NewValue);
    }

    // For compatibility with older data systems
    private void CreateAverageProperty (DDK myDDK)
    {
      // Only the named values Off (0) and On (1) are allowed; starts at Off and is hidden from the
      // symbol table.
      ITypeInt tdAverage = myDDK.CreateInt(0, 1);
      tdAverage.AddNamedValue ("Off", 0);
      tdAverage.AddNamedValue ("On", 1);
      tdAverage.NamedValuesOnly = true;

      m_averageProperty = CreateStandardProperty
        (StandardPropertyID.AverageProperty, tdAverage);
      m_averageProperty.AuditLevel  = AuditLevel.DriverParameter;
      m_averageProperty.OnSetProperty += new SetPropertyEventHandler (OnSetAverage);
      (m_averageProperty as IntProperty).SetValue (0);
      m_averageProperty.ExcludeFromSymbolTable = true;
    }
    private void OnSetAverage (SetPropertyEventArgs args)
    {
      // Publishes the new setting with Update; the cast expects int event arguments.
      SetIntPropertyEventArgs iargs = args as SetIntPropertyEventArgs;
      // just make the value known to the data processor:
      m_averageProperty.Update (iargs.NewValue);
    }

    private void CreateAcquisitionCommands ()
    {
      // Wires the standard acquisition commands to OnAcqOn and OnAcqOff, which drive the state
      // machine.
      m_acquisitionOnCommand =
        CreateStandardCommand (StandardCommandID.AcquisitionOnCommand);
      m_acquisitionOnCommand.OnCommand += new CommandEventHandler (OnAcqOn);
      m_acquisitionOffCommand =
        CreateStandardCommand (StandardCommandID.AcquisitionOffCommand);
      m_acquisitionOffCommand.OnCommand += new CommandEventHandler (OnAcqOff);
    }

    /// <summary>
    /// Type strings this device reports for itself.
    /// </summary>
    internal override String DevType
    {
      get { return "Channel"; }
    }
    internal override String Subtype
    {
      get { return "ad-channel"; }
    }


    /// <summary>
    /// Starts a run. The NoCheck factor check still throws if the factor is missing or zero or the
    /// signal type lacks limits, before any state change. A command arriving when the state is not
    /// Idle is ignored after that check.
    /// </summary>
    internal void OnAcqOn (CommandEventArgs args)
    {
      MyDDKImpl.AuditMessage(Index, AuditLevel.SystemFlagAll, "ChannelImpl.OnAcqOn called by DDK framework - ms ticks "
          + Environment.TickCount.ToString(), null);
      CheckSignalFactor(SignalFactorCheckType.NoCheck);
      if (m_acquisitionStateProperty.Value != (Int32) AcquisitionState.Idle)
          return;

      // This retention is what the UpdateData overloads compare against to drop points taken
      // before acquisition-on.
      m_acqOnTime = DateTime.Now;
      m_acqOnRetention = args.RetentionTime;

      // allocate buffer for the whole run
      if (m_InternalDataBuffer == null)
          m_InternalDataBuffer = new Int32[2000];
      // The 2000-int buffer (1000 pairs) is created on the first run and only cleared on later
      // ones, so a size grown by AllocateBuffer in an earlier run is kept.
      Array.Clear(m_InternalDataBuffer, 0, m_InternalDataBuffer.Length);

      // The queue is created once and emptied at each acquisition-on, so leftovers of an earlier
      // run are dropped.
      if (m_dataQueue == null)
          m_dataQueue = new Queue();
      if (m_dataQueue != null)
          m_dataQueue.Clear();

      // Restarting the send clock and the pair count means the first batch of the run is judged
      // from acquisition-on.
      m_LatestDataSentTime = System.DateTime.Now;
      m_NoOfDataPointsInBuffer = 0;

      MyDDKImpl.AuditMessage(
        Index,
        AuditLevel.SystemFlagAll,
        ((AcquisitionState)m_acquisitionStateProperty.Value).ToString()
        + " > " + AcquisitionState.Preparing.ToString(),
        null);
      // From here the next accepted data packet moves the state to AcquisitionStarted.
      m_acquisitionStateProperty.Update((Int32) AcquisitionState.Preparing);
      MyDDKImpl.AuditMessage(Index, AuditLevel.SystemFlagAll,
          "ChannelImpl.OnAcqOn exit - ms ticks "
          + Environment.TickCount.ToString(),
          null);
    }

    /// <summary>
    /// Ignored when Idle. Both Preparing and AcquisitionStarted move to Finishing with the same
    /// audit line, so the early return in the Preparing branch gives the same outcome.
    /// </summary>
    internal void OnAcqOff (CommandEventArgs args)
    {
      if (m_acquisitionStateProperty.Value == (Int32)AcquisitionState.Idle)
          return;

      m_acqOffTime = DateTime.Now;
      if (m_acquisitionStateProperty.Value == (Int32) AcquisitionState.Preparing)
      {
        MyDDKImpl.AuditMessage(
          Index, AuditLevel.SystemFlagAll,
          ((AcquisitionState)m_acquisitionStateProperty.Value).ToString()
          + " > " + AcquisitionState.Finishing.ToString(),
          null);
          m_acquisitionStateProperty.Update ((Int32) AcquisitionState.Finishing);
          return;
      }
      MyDDKImpl.AuditMessage(
        Index, AuditLevel.SystemFlagAll,
          ((AcquisitionState)m_acquisitionStateProperty.Value).ToString()
        + " > " + AcquisitionState.Finishing.ToString(),
        null);
      m_acquisitionStateProperty.Update ((Int32) AcquisitionState.Finishing);
    }

    /// <summary>
    /// Writes the raw counts straight to the reply FIFO as one element, with no batching and no
    /// success result.
    /// </summary>
    internal void SendData (Int32[] data)
    {
      FifoElement fifoElement = new IntDataFE (Index, data);
      MyDDKImpl.WriteToReplyFifo (fifoElement, data, Index);
    }

    // stores a DataPoint Array in a internal buffer until pack is full
    // or (flush == true) or time interval between last packet > 250ms.
    // sends data to CmServer, if OK returns true, if error returns false
    internal bool SendData(DataPoint[] data, bool flush)
    {
      // Locks the Int32 buffer, so OnAcqOn must have allocated it before the first call.
      bool dataSent = false;
      lock (m_InternalDataBuffer)
      {
        // check if we can send buffer
        if ((data == null) || (data.Length == 0))
        {
          // An empty call with flush true pushes out the pending batch; without flush it does
          // nothing and returns false.
          if (flush)
          {
            dataSent = TransferBufferIntoReplyFifo();
          }
          return dataSent;
        }
        // When the packet fits behind the stored pairs it is appended first and then possibly sent
        // together with them.
        if (EnoughSpaceInBufferFor (data))
        {
          // Copy data points into internal buffer
          TransferDataIntoBuffer(data);
          // flush set, more than 250 ms since the last packet or enough points collected
          TimeSpan span = System.DateTime.Now - m_LatestDataSentTime;
          // Sends when the caller forces it, when more than 250 ms passed since the last transfer,
          // or when more than 25 pairs are buffered, so storing the 26th pair triggers a write.
          if (flush || (span.TotalMilliseconds > 250.0) ||
            (m_NoOfDataPointsInBuffer > 25)) // since 2012-06-02, if data rate is faster than one point per 10 ms and a data system is one day older
            // than 2012-06_02, the driver would basically run out of memory, so we have to blow the pile within time
          {
            dataSent = TransferBufferIntoReplyFifo();
          }
        }
        else
        {
          // Buffer full, transfer data before continue
          dataSent = TransferBufferIntoReplyFifo();
          // do the same as in simple case
          if (!dataSent)
          {
            // If the pending batch cannot be written, the new points are not stored and the caller
            // sees false.
            AuditMessage (AuditLevel.Error,
              Resources.InternalBufferBlocked);
            return false;
          }
          // After a successful transfer the buffer is empty, so this fails only when one packet
          // alone needs the whole buffer or more.
          if (EnoughSpaceInBufferFor (data))
          {
            // Copy data points into internal buffer
            TransferDataIntoBuffer(data);
            // flush set or enough points collected
            if (flush || (m_NoOfDataPointsInBuffer > 25))
            {
              dataSent = TransferBufferIntoReplyFifo();
            }
          }
          else
          {
            // Grows to twice the packet length plus 32 ints: 1100 points need 2200 ints, which
            // 2000 cannot hold, so 2232 are allocated and the points stored to wait for a later
            // send.
            AllocateBuffer (data.Length * 2 + 32);
            if (EnoughSpaceInBufferFor (data))
            {
              // Copy data points into internal buffer
              TransferDataIntoBuffer(data);
            }
            else
            {
              AuditMessage (AuditLevel.Error,
                Resources.InternalBufferOverload);
            }
          }
        }
      }
      return dataSent;
    }

    // sends a batch of data points at a time
    internal bool SendDataEx (DataPointEx[] data, bool flush)
    {
      // Enqueues the packet, then drains the whole queue into one element when a flush is
      // requested or 250 ms passed and anything is queued, or when more than 25 points wait
      // regardless of flush.
      bool dataSent = false;
      lock (m_dataQueue)
      {
        if ((data != null) && (data.Length > 0))
        {
          foreach (DataPointEx dataPt in data)
          {
            m_dataQueue.Enqueue(dataPt);
          }
        }
        TimeSpan span = DateTime.Now - m_LatestDataSentTime;
        //flush not set, but we have more than 250 ms
        // or flush set, data points in queue
        if (((flush == true) || (span.TotalMilliseconds > 250.0)) && (m_dataQueue.Count > 0) ||
          (m_dataQueue.Count > 25)) // since 2012-06-02, if data rate is faster than one point per 10 ms and a data system is one day older
          // than 2012-06_02, the driver would basically run out of memory, so we have to blow the pile
        {
          // Room for two doubles per queued element, retention then value; elements of the other
          // point type are skipped, so noOfDataPoints can end below the queue count.
          double[] doubleData = new double[m_dataQueue.Count * 2];
          Int32 noOfDataPoints = 0;
          // blow queue
          while (m_dataQueue.Count > 0)
          {
            DataPointEx dataPoint = m_dataQueue.Dequeue() as DataPointEx;
            if (dataPoint != null)
            {
              doubleData[2 * noOfDataPoints] = dataPoint.Retention;
              doubleData[2 * noOfDataPoints + 1] = dataPoint.Data;
              noOfDataPoints++;
            }
          }
          if (noOfDataPoints > 0)
          {
            // Create and write data points packet
            FifoElement fifoElement = new DoubleData2FE(Index, noOfDataPoints);
            // On a write failure the drained points are not re-queued; the warning reports their
            // count and the first and last retention divided by 60000, minutes for millisecond
            // retentions.
            if (MyDDKImpl.WriteToReplyFifo(fifoElement, doubleData, Index))
              dataSent = true;
            else
            {
              MyDDKImpl.AuditMessage(Index, AuditLevel.Warning,
                string.Format(Resources.ErrorLossDataEx,
                  noOfDataPoints,
                  doubleData[0]/60000.0,
                  doubleData[2*noOfDataPoints-2]/60000.0), null);
            }
          }
        }
      }
      return dataSent;
    }

    // sends a batch of Int64 data points at a time
    internal bool SendDataInt64(DataPointInt64[] data, bool flush)
    {
      // Same flow as SendDataEx, packing Int64 retention and value pairs into one Int64 element.
      bool dataSent = false;
      lock (m_dataQueue)
      {
        if ((data != null) && (data.Length > 0))
        {
          foreach (DataPointInt64 dataPt in data)
          {
            m_dataQueue.Enqueue(dataPt);
          }
        }
        TimeSpan span = DateTime.Now - m_LatestDataSentTime;
        //flush not set, but we have more than 250 ms
        // or flush set, data points in queue
        if (((flush == true) || (span.TotalMilliseconds > 250.0)) && (m_dataQueue.Count > 0) ||
          (m_dataQueue.Count > 25)) // since 2012-06-02, if data rate is faster than one point per 10 ms and a data system is one day older
          // than 2012-06_02, the driver would basically run out of memory, so we have to blow the pile
        {
          // Two Int64 slots per queued element; DataPointEx elements are skipped by the cast
          // below.
          Int64[] Int64Data = new Int64[m_dataQueue.Count * 2];
          Int32 noOfDataPoints = 0;
          // blow queue
          while (m_dataQueue.Count > 0)
          {
            DataPointInt64 dataPoint = m_dataQueue.Dequeue() as DataPointInt64;
            if (dataPoint != null)
            {
              Int64Data[2 * noOfDataPoints] = dataPoint.Retention;
              Int64Data[2 * noOfDataPoints + 1] = dataPoint.Data;
              noOfDataPoints++;
            }
          }
          if (noOfDataPoints > 0)
          {
            // Create and write data points packet
            FifoElement fifoElement = new Int64DataFE(Index, noOfDataPoints);
            if (MyDDKImpl.WriteToReplyFifo(fifoElement, Int64Data, Index))
              dataSent = true;
            else
            {
              // Retentions divided by 60,000,000,000 give minutes for nanosecond values; the
              // drained points are not re-queued.
              MyDDKImpl.AuditMessage(Index, AuditLevel.Warning,
                string.Format(Resources.ErrorLossDataEx,
                  noOfDataPoints,
                  Int64Data[0]/60000000000.0,
                  Int64Data[2*noOfDataPoints-2]/60000000000.0), null);
            }
          }
        }
      }
      return dataSent;
    }

    // puts data from internal buffer into reply fifo
    private bool TransferBufferIntoReplyFifo()
    {
      // On success clears the buffer, resets the pair count and restarts the 250 ms clock; on
      // failure everything stays in place so the points can be retried.
      if (WriteDataToReplyFifo(m_InternalDataBuffer, m_NoOfDataPointsInBuffer))
      {
        Array.Clear (m_InternalDataBuffer, 0, m_InternalDataBuffer.Length);
        m_NoOfDataPointsInBuffer = 0;
        m_LatestDataSentTime = System.DateTime.Now;
        return true;
      }
      else
      {
        return false;
      }
    }

    // helper method, sends off data packets
    private bool WriteDataToReplyFifo(Int32[] data, Int32 length)
    {
      // Writes the first length pairs. A buffer exactly twice length long goes out as is; a longer
      // one is copied down, so length 3 on a 2000-int buffer sends 6 ints, and length 0 sends an
      // empty element. A null buffer or one shorter than twice length returns false without
      // writing.
      bool bSuccess = false;
      if (data == null)
        return false;

      FifoElement fifoElement = new IntData2FE (Index, length);
      if ((length*2) == data.Length)
      {
        if (MyDDKImpl.WriteToReplyFifo (fifoElement, data, Index))
        {
          bSuccess = true;
        }
      }
      else if ((length*2) < data.Length)
      {
        // Strip trailing dummy data points data points from Array
        Int32[] outData  = new Int32[length*2];
        Array.Copy (data, outData, length*2);
        if (MyDDKImpl.WriteToReplyFifo (fifoElement, outData, Index))
        {
          bSuccess = true;
        }
      }
      return bSuccess;
    }

    // Does not check validity of parameters nor available space. Call EnoughSpaceInBufferFor first.
    private void TransferDataIntoBuffer (DataPoint[] dataPoints)
    {
      // Appends behind the pairs already stored; offset counts ints, two per pair.
      int offset = m_NoOfDataPointsInBuffer * 2;
      for (int i=0; i<dataPoints.Length; i++)
      {
        m_InternalDataBuffer[offset + i*2] = dataPoints[i].Retention;
        m_InternalDataBuffer[offset + i*2+1] = dataPoints[i].Data;
      }
      m_NoOfDataPointsInBuffer = m_NoOfDataPointsInBuffer + dataPoints.Length;
    }

    private bool EnoughSpaceInBufferFor (DataPoint[] dataPoints)
    {
      if (m_InternalDataBuffer == null) return false;
      Int32 usedLength = dataPoints.Length * 2;
      // Strictly greater: a 2000-int buffer holding 990 pairs has 20 ints free, which is not
      // enough for 10 points needing 20.
      return ((m_InternalDataBuffer.Length - (m_NoOfDataPointsInBuffer * 2)) > usedLength);
    }

    private bool EnoughSpaceInBufferFor (DataPointEx[] dataPoints)
    {
      // Same rule as the DataPoint overload, measured against the Int32 pair buffer.
      if (m_InternalDataBuffer == null) return false;
      Int32 usedLength = dataPoints.Length * 2;
      return ((m_InternalDataBuffer.Length - (m_NoOfDataPointsInBuffer * 2)) > usedLength);
    }

    private void AllocateBuffer (Int32 newLength)
    {
      // Replaces an existing buffer with a zeroed one of newLength ints and does nothing if none
      // exists. Contents are not carried over, so the caller must have emptied the old buffer
      // first.
      if (m_InternalDataBuffer != null)
      {
        m_InternalDataBuffer = new Int32[newLength];
        if (m_InternalDataBuffer != null)
        {
          Array.Clear (m_InternalDataBuffer, 0, m_InternalDataBuffer.Length);
        }
      }
    }

    // update standard properties "Signal" and "Retention".
    // construct retention
    internal void UpdateSignalAndRetention (Int32[] data)
    {
      // update signal
      Property prop = SignalProperty as Property;
      // The last raw count times the signal factor gives the signal; for an Int32 signal the cast
      // truncates, so 7 × 0.5 = 3.5 becomes 3.
      if (prop.SymType.DataType == typeof(Double))
       {
          IDoubleProperty sdProp = SignalProperty as IDoubleProperty;
          Double signal = data[data.Length - 1] * SignalFactorProperty.Value.Value;
          sdProp.Update (signal);
       }
      else if (prop.SymType.DataType == typeof(Int32))
      {
          IIntProperty siProp = SignalProperty as IIntProperty;
          Double signal = data[data.Length - 1] * SignalFactorProperty.Value.Value;
          siProp.Update ((int)signal);
      }

      // update retention - assume that data points start after AcqOn and are all in "running" state.
      Double acqOnRetention = m_acqOnRetention.Initial ? 0 : m_acqOnRetention.Minutes;
      // Minutes per point: factor divided by divisor × 6000 hundredths of a second per minute;
      // with both at 1 that is 1/6000 min.
      Double timeBetweenDataPointsInMin = m_timeStepFactorProperty.Value.GetValueOrDefault(1)
          / (m_timeStepDivisorProperty.Value.GetValueOrDefault(1) * 6000.0);
      // The newest point is number total − 1 after acquisition-on: acquisition-on at 1.5 min with
      // 601 points received gives 1.5 + 600/6000 = 1.6 minutes.
      Double newRetention = (acqOnRetention +
          (m_totalReceivedDataPoints-1) * timeBetweenDataPointsInMin); // Minutes
      RetentionProperty.Update (newRetention);
    }

    // update standard properties "Signal and "Retention".
    // retention is set from last element of data Array
    internal void UpdateSignalAndRetention (DataPoint [] data)
    {
      // update signal
      Property prop = SignalProperty as Property;
      // Same scaling and truncation as the raw overload, taken from the last point's value.
      if (prop.SymType.DataType == typeof(Double))
      {
          IDoubleProperty sdProp = SignalProperty as IDoubleProperty;
          Double signal = data[data.Length-1].Data * SignalFactorProperty.Value.Value;
          sdProp.Update (signal);
      }
      else if (prop.SymType.DataType == typeof(Int32))
      {
          IIntProperty siProp = SignalProperty as IIntProperty;
          Double signal = data[data.Length-1].Data * SignalFactorProperty.Value.Value;
          siProp.Update ((int)signal);
      }
      // update retention
      Double timeStep = m_timeStepFactorProperty.Value.GetValueOrDefault(1)
          / (m_timeStepDivisorProperty.Value.GetValueOrDefault(1) * 6000.0);
      // The last timestamp alone gives retention, 12000 × 1/6000 = 2.0 minutes; unlike the raw
      // overload, the acquisition-on retention is not added.
      Double newRetention = (data[data.Length-1].Retention * timeStep); // Minutes
      RetentionProperty.Update (newRetention);
    }


    // update standard properties "Signal and "Retention".
    // retention is set from last element of data Array
    internal void UpdateSignalAndRetentionEx (DataPointEx [] data)
    {
      // update signal
      Property prop = SignalProperty as Property;
      // Values are used as given, with no signal factor; UpdateDataEx(DataPointInt64[]) scales
      // before calling. Convert.ToInt32 rounds to the nearest integer where the other overloads
      // truncate.
      if (prop.SymType.DataType == typeof(Double))
      {
          IDoubleProperty sdProp = SignalProperty as IDoubleProperty;
          Double signal = data[data.Length - 1].Data;
          sdProp.Update (signal);
      }
      else if (prop.SymType.DataType == typeof(Int32))
      {
          IIntProperty siProp = SignalProperty as IIntProperty;
          Double signal = data[data.Length - 1].Data;
          siProp.Update (Convert.ToInt32(signal));
      }
      // update retention
      Double newRetention = data[data.Length-1].Retention / 60000.0; // Minutes
      // A last retention of 90000 ms becomes 1.5 minutes.
      RetentionProperty.Update (newRetention);
    }

    internal void InternalOnDataFinished (FifoElement fifoElement)
    {
      // Call the subscriber of Channel.OnDataFinished. Exceptions thrown by the
      // subscriber are caught and reported.
      if (OnDataFinished != null)
      {
        // The retention of the finishing FIFO element is passed to the subscribers.
        DataFinishedEventArgs args = new DataFinishedEventArgs (
          new RetentionTime (fifoElement.Retention));
        try
        {
          OnDataFinished (args);
        }
        catch (System.Exception e)
        {
          // A throwing handler is reported by its method name and does not stop the return to Idle
          // below.
          MyDDKImpl.ReportHandlerError (OnDataFinished.Method.ToString (), e);
        }
      }
      MyDDKImpl.AuditMessage(Index, AuditLevel.SystemFlagAll,
        Resources.AcquisitionFinishingIdle,
        null);
      // Resets state, Signal and Retention, so the next acquisition-on is accepted.
      AcquisitionStatePropertyToIdle();
    }

    /// <summary>Converts a timestamp into a retention time by applying the
    /// time step factor and divisor, rounded to the nearest integer.</summary>
    internal Int32 RetentionFromTimestamp (Int32 timestamp)
    {
      // rounding is done by adding +/-0.5 before truncation
      Double signum = 0.0;
      // Adding ±0.5 before the cast truncates toward zero, so halves round away from zero for both
      // signs.
      if (timestamp >= 0)
      {
        signum = 0.5;
      }
      else
      {
        signum = -0.5;
      }
      // With factor 3, divisor 2: timestamp 5 gives 7.5 + 0.5 = 8, and timestamp −5 gives −7.5 −
      // 0.5 = −8.
      return (Int32)((Double)timestamp * (Double)TimeStepFactorProperty.Value.Value / TimeStepDivisorProperty.Value.Value + signum);
    }

    /// <summary>
    /// Checks in order: factor present, factor nonzero, signal type limits present, then for Int32
    /// or Int64 that the signal range divided by the factor stays within ±2^31 or ±2^63 raw counts.
    /// Each failure throws ArgumentOutOfRangeException carrying the resource text.
    /// </summary>
    private void CheckSignalFactor(SignalFactorCheckType checkType)
    {
      if (!SignalFactorProperty.Value.HasValue)
      {
        throw new ArgumentOutOfRangeException(Resources.SignalFactorInvalid);
      }
      double signalFactor = SignalFactorProperty.Value.Value;
      if (signalFactor == 0.0)
      {
        throw new ArgumentOutOfRangeException(Resources.SignalFactorInvalid);
      }
      Property prop = SignalProperty as Property;
      // Both stay 0 only if the signal type is neither Double nor Int32, which the constructor
      // already rules out.
      double maxSymbol = 0;
      double minSymbol = 0;
      if (prop.SymType.DataType == typeof(Double))
      {
          ITypeDouble d = prop.SymType as ITypeDouble;
          if (!d.Maximum.HasValue || !d.Minimum.HasValue)
          {
            throw new ArgumentOutOfRangeException(Resources.SignalTypeMinimumMaximumUndefined);
          }
          maxSymbol = d.Maximum.Value;
          minSymbol = d.Minimum.Value;
      }
      else if (prop.SymType.DataType == typeof(Int32))
      {
          ITypeInt i = prop.SymType as ITypeInt;
          if (!i.Maximum.HasValue || !i.Minimum.HasValue)
          {
            throw new ArgumentOutOfRangeException(Resources.SignalTypeMinimumMaximumUndefined);
          }
          maxSymbol = i.Maximum.Value;
          minSymbol = i.Minimum.Value;
      }

      if (checkType == SignalFactorCheckType.CheckInt32)
      {
        // A maximum of 1e9 with factor 0.1 needs 1e10 raw counts, above 2^31 = 2147483648, so it
        // throws; with factor 1 it passes.
        if (((maxSymbol/signalFactor) > Math.Pow(2, 31)))
        {
          throw new ArgumentOutOfRangeException(
              Resources.SignalRangePositiveExceeds32);
        }
        if (((minSymbol/signalFactor) < (-Math.Pow(2, 31))))
        {
          throw new ArgumentOutOfRangeException(
            Resources.SignalRangeNegativeExceeds32);
        }
      }
      else if (checkType == SignalFactorCheckType.CheckInt64)
      {
        // Same test against 2^63 for the DataPointInt64 path.
        if (((maxSymbol/signalFactor) > Math.Pow(2, 63)))
        {
          throw new ArgumentOutOfRangeException(
            Resources.SignalRangePositiveExceeds64);
        }
        if (((minSymbol/signalFactor) < (-Math.Pow(2, 63))))
        {
          throw new ArgumentOutOfRangeException(
            Resources.SignalRangeNegativeExceeds64);
        }
      }
    }
    /// <summary>
    /// NoCheck still runs the factor and limit checks but skips the range test.
    /// </summary>
    private enum SignalFactorCheckType
    {
      NoCheck,
      CheckInt32,
      CheckInt64
    }
  }
}
