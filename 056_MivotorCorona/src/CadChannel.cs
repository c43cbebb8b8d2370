/*
 * Turns the detector current reported by the instrument into points on a DDK chromatogram channel,
 * and holds the channel's detector settings. Corona_CadChannel.Create builds the channel, its
 * properties and its event hooks. Setting a property only buffers the new value in an m_new_*
 * field; On_Sync later sends the buffered values to the instrument as text commands through
 * Driver.Main.TaskSend. Acquisition-on fixes a retention-time base that StorePoint uses to turn
 * raw millisecond timestamps into nanosecond channel times. TimeStampFixer is a separate resampler
 * that moves irregular points onto a fixed millisecond grid by linear interpolation.
 */
namespace Mivotor.Corona
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Globalization;
  using Mivotor.Torrerix.DDK;
  using Mivotor.Torrerix.Symbols;
  using Mivotor.Corona.Properties;

  /// <summary>
  /// Resamples a stream of points that arrive one at a time onto a grid that starts at the first
  /// point's Retention and steps by the desired interval. Each output value is linearly
  /// interpolated from the nearest stored points on either side of the grid time.
  /// </summary>
  internal class TimeStampFixer
  {
    /// <summary>
    /// Grid step in milliseconds; zero turns resampling off and Fix returns its input unchanged.
    /// </summary>
    private int m_desiredIntervalMs;
    private int? m_firstTimeStampMs;
    /// <summary>
    /// Last grid time already emitted; the next output time is this plus the interval.
    /// </summary>
    private int? m_mostRecentTimeStampMs;
    /// <summary>
    /// Received points in arrival order, so Retention rises from head to tail; FindDpBefore trims
    /// the head as the grid moves forward.
    /// </summary>
    private readonly Queue<DataPoint> m_dataPoints;

    /// <summary>
    /// Runs three fixed sequences through Fix and discards the output. The last sequence leaves the
    /// interval at 100 ms with points queued, so that state stays in force until
    /// SetDesiredIntervalMs is called again.
    /// </summary>
    private void TestMe()
    {
      SetDesiredIntervalMs(10);
      foreach (DataPoint dp in new DataPoint[] {
        new DataPoint(0, 0),
        new DataPoint(10, 100),
        new DataPoint(20, 200),
        new DataPoint(29, 290),
        new DataPoint(40, 400),
        new DataPoint(51, 510),
        new DataPoint(60, 600),
        new DataPoint(70, 700),
      })
      {
        foreach (DataPoint dpo in Fix(new DataPoint[] { dp }))
        {
        }
      }

      SetDesiredIntervalMs(16);
      foreach (DataPoint dp in new DataPoint[] {
        new DataPoint(16, 160),
        new DataPoint(32, 320),
        new DataPoint(48, 480),
        new DataPoint(63, 630),
        new DataPoint(80, 800),
        new DataPoint(97, 970),
        new DataPoint(112, 1120),
        new DataPoint(128, 1280),
      })
      {
        foreach (DataPoint dpo in Fix(new DataPoint[] { dp }))
        {
        }
      }

      SetDesiredIntervalMs(100);
      foreach (DataPoint dp in new DataPoint[] {
        new DataPoint(0043792524, 0437925240),
        new DataPoint(0043792618, 0437926180),
        new DataPoint(0043792713, 0437927130),
        new DataPoint(0043792808, 0437928080),
        new DataPoint(0043792902, 0437929020),
        new DataPoint(0043792997, 0437929970),
        new DataPoint(0043793092, 0437930920),
        new DataPoint(0043793185, 0437931850),
        new DataPoint(0043793280, 0437932800),
        new DataPoint(0043793375, 0437933750),
        new DataPoint(0043857306, 0438573060),
        new DataPoint(0043857400, 0438574000),
        new DataPoint(0043857495, 0438574950),
        new DataPoint(0043857590, 0438575900),
        new DataPoint(0043857684, 0438576840),
        new DataPoint(0043857778, 0438577780),
      })
      {
        foreach (DataPoint dpo in Fix(new DataPoint[] { dp }))
        {
        }
      }
    }

    /// <summary>
    /// The queue must exist before TestMe runs, because Fix and SetDesiredIntervalMs both use it.
    /// </summary>
    public TimeStampFixer()
    {
      m_dataPoints = new Queue<DataPoint>();
      TestMe();
    }

    /// <summary>
    /// Restarts the grid: the next point passed to Fix becomes the new first point and is returned
    /// as is.
    /// </summary>
    public void SetDesiredIntervalMs(int desiredIntervalMs)
    {
      m_desiredIntervalMs = desiredIntervalMs;
      m_firstTimeStampMs = null;
      m_mostRecentTimeStampMs = null;
      m_dataPoints.Clear();
    }

    /// <summary>
    /// Returns the last queued point with Retention below timeMs, or null if there is none. excess
    /// starts at -1, so after the scan it counts the matches other than the returned one, and those
    /// older points are dequeued from the head.
    /// </summary>
    public DataPoint FindDpBefore(int timeMs)
    {
      DataPoint match = null;
      int excess = -1;
      foreach (DataPoint dp in m_dataPoints)
      {
        if (dp.Retention < timeMs)
        {
          match = dp;
          excess++;
        }
      }

      // Dequeuing leaves the returned point at the head, so it can still serve as the left
      // neighbour for later grid times that fall before the next stored point.
      for (; excess > 0; excess--)
      {
        m_dataPoints.Dequeue();
      }

      return match;
    }

    /// <summary>
    /// Returns the first queued point at or after timeMs, or null. Fix only asks for grid times no
    /// later than the newest point, so that point always matches.
    /// </summary>
    public DataPoint FindDpAfter(int timeMs)
    {
      foreach (DataPoint dp in m_dataPoints)
      {
        if (dp.Retention >= timeMs)
        {
          return dp;
        }
      }

      return null;
    }

    /// <summary>
    /// Only dataIn[0] is used. It returns an empty array until a point reaches the next grid time,
    /// then returns one interpolated point for each grid step crossed. For example, with a 10 ms
    /// interval and the last grid time at 20, input (29,290) returns nothing. Input (40,400) then
    /// returns (30,300) and (40,400): slope (400-290)/(40-29)=10, and 290+10*1=300.
    /// </summary>
    public DataPoint[] Fix(DataPoint[] dataIn)
    {
      if (m_desiredIntervalMs == 0)
      {
        return dataIn;
      }

      // The point is queued before any early return, so the first point and points that fall
      // between grid times remain available for interpolation later.
      DataPoint dp = dataIn[0];
      m_dataPoints.Enqueue(dp);

      // The first point sets the grid origin and passes through unchanged.
      if (m_firstTimeStampMs == null)
      {
        m_firstTimeStampMs = dp.Retention;
        m_mostRecentTimeStampMs = dp.Retention;
        return dataIn;
      }

      int currentTimeStampMs = dp.Retention;

      int postTimeStampMs = m_mostRecentTimeStampMs.Value;
      int thresholdTimeStampMs = postTimeStampMs + m_desiredIntervalMs;
      // Below the next grid time: nothing to emit yet.
      if (currentTimeStampMs < thresholdTimeStampMs)
      {
        DataPoint[] noDataPoints = new DataPoint[] { };
        return noDataPoints;
      }

      int deltaMs = currentTimeStampMs - postTimeStampMs;
      // Integer division drops the remainder, so only whole grid steps up to the current point are
      // produced. For example, (51-40)/10 gives 1, which emits 50.
      int count = deltaMs / m_desiredIntervalMs;

      DataPoint[] fixedDataPoints = new DataPoint[count];

      for (int i = 0; i < count; i++)
      {
        m_mostRecentTimeStampMs += m_desiredIntervalMs;
        int timeFix = m_mostRecentTimeStampMs.Value;

        // This call must come first, because it trims the queue; the search after it then starts
        // from the left neighbour.
        DataPoint before = FindDpBefore(timeFix);
        DataPoint after = FindDpAfter(timeFix);

        int timeBefore = before.Retention;
        int timeAfter = after.Retention;
        int dataBefore = before.Data;
        int dataAfter = after.Data;

        // If both neighbours have the same Retention the divisor is zero. The cast to double makes
        // this a floating-point division, so it does not throw.
        double slope = (double)(dataAfter - dataBefore) / (double)(timeAfter - timeBefore);
        int dataFix = (int)((double)dataBefore + slope * (double)(timeFix - timeBefore));
        fixedDataPoints[i] = new DataPoint(timeFix, dataFix);
      }

      return fixedDataPoints;
    }
  }

  /// <summary>
  /// DDK channel for the charged aerosol detector signal. Its properties buffer settings changes
  /// for On_Sync, and StorePoint feeds incoming samples into the channel.
  /// </summary>
  internal class Corona_CadChannel
  {
    private IChannel m_dev;
    private readonly Driver m_driver;
    private IDDK m_ddk;
    /// <summary>
    /// Channel SignalFactor, equal to the configured factor divided by 1024*1024; StorePoint
    /// divides by it to get integer digits.
    /// </summary>
    private double m_signalFactor;
    /// <summary>
    /// Factor from the configuration; StorePoint multiplies picoamperes by it before that division.
    /// </summary>
    private double m_userCfgSignalFactor;
    private readonly TimeStampFixer m_timeStampFixer;

    private IDoubleProperty m_prop_Offset;
    private IIntProperty m_prop_FilterConstantCad;
    private IIntProperty m_prop_GainRangeCad;

    /// <summary>
    /// Pending values from OnSetProperty handlers; null means unchanged since the last On_Sync.
    /// </summary>
    private double? m_new_Offset;
    private double? m_new_FilterConstantCad;
    private double? m_new_GainRangeCad;

    private ITypeDouble m_signalType;

    // Currently, there is no method to query main driver
    // for serial number of the CAD module.
    // We arbitrary choose: 500;
    // better to be safe than sorry.
    private const double SignalMinimum = -500;
    private const double SignalMaximum = 500;

    /// <summary>
    /// Offset that maps instrument timestamps onto run retention time; zero means not yet fixed for
    /// this acquisition.
    /// </summary>
    private int m_firstDataTimeStampMs;
    /// <summary>
    /// Retention time in milliseconds at which acquisition was switched on.
    /// </summary>
    private int m_firstDataTimeStampRtMs;

    private IIntProperty m_prop_DetectorFlowState;
    private int? m_new_DetectorFlowState;

    public Corona_CadChannel(Driver driver)
    {
      m_driver = driver;
      m_timeStampFixer = new TimeStampFixer();
    }

    /// <summary>
    /// Must run before Connect or any data, because it creates m_dev and the properties that every
    /// other member uses through Device.
    /// </summary>
    public void Create(IDDK ddk, string deviceName, string signalUnit, double signalFactor)
    {
      // The channel signal factor is 1/1024/1024 * CAD signal factor seen in the CAM.
      m_userCfgSignalFactor = signalFactor;

      m_signalType = ddk.CreateDouble(SignalMinimum, SignalMaximum, 3);
      m_signalType.Unit = signalUnit;

      // For example, a configured factor of 1 gives a channel factor of 1/1048576, so 1 pA becomes
      // 1048576 digits in StorePoint.
      const double FactorChrom = 1024 * 1024;
      m_signalFactor = 1.0 / FactorChrom * signalFactor;
      m_dev = ddk.CreateChannel(deviceName, Mivotor.Corona.Properties.Resources.hidCADchannel, m_signalType);
      m_dev.NeedsIntegration = true;
      m_dev.PhysicalQuantity = "Current";
      m_dev.SetOwner(this.Driver.Main.Device);
      m_dev.CreateNoiseDriftCalculator(
        0.1, // unitFraction
        3.0, // maxPeakWidth
        0.03, // minNoiseBaseline
        2.0, // noiseInterval
        2, // noiseFrequency
        0.8, // calmTime
        20.0, // calmMaxDrift
        1); // fractionOfMaxNoise

      m_ddk = ddk;

      // Minimum and maximum are set equal and the properties are read-only, which holds the time
      // step factor at 1 and the divisor at 10.
      Device.TimeStepFactorProperty.DataType.Minimum = 1;
      Device.TimeStepFactorProperty.DataType.Maximum = 1;
      Device.TimeStepFactorProperty.Writeable = false;
      Device.TimeStepDivisorProperty.DataType.Minimum = 10;
      Device.TimeStepDivisorProperty.DataType.Maximum = 10;
      Device.TimeStepDivisorProperty.Writeable = false;

      ((IDevice)Device).OnTransferPreflightToRun += this.On_PreflightToRun;

      Device.AcquisitionOnCommand.OnCommand += this.On_AcquisitionOn;
      Device.AcquisitionOnCommand.OnPreflightCommand += this.OnPreflight_AcquisitionOn;
      Device.AcquisitionOffCommand.OnCommand += this.On_AcquisitionOff;
      Device.AcquisitionOffCommand.OnPreflightCommand += this.OnPreflight_AcquisitionOff;

      Device.OnDataFinished += new DataFinishedEventHandler(this.On_DataFinished);

      ((IDevice)Device).OnSync += new RuntimeEventHandler(this.On_Sync);

      Device.SignalFactorProperty.AuditLevel = AuditLevel.Service;
      Device.TimeStepFactorProperty.AuditLevel = AuditLevel.Service;
      Device.TimeStepDivisorProperty.AuditLevel = AuditLevel.Service;
      Device.AcquisitionStateProperty.AuditLevel = AuditLevel.Service;

      // Averaging starts off here; On_PreflightToRun switches it on for runs that acquire data.
      Device.StepProperty.Update(0.4); // 2.5 Hz.
      Device.AverageProperty.Update(0); // not averaging.

      this.CreateSignalItems();
    }

    /// <summary>
    /// Range, names and default of the filter property depend on the configured model; the other
    /// properties are the same for every model.
    /// </summary>
    private void CreateSignalItems()
    {
      int filterTypesCount = 3;
      string filterTypesHid = Mivotor.Corona.Properties.Resources.hidFilterConstant;
      if (this.Driver.Cfg.IsCoronaUltra())
      {
        filterTypesCount = 4;
        filterTypesHid = Mivotor.Corona.Properties.Resources.hidFilterConstantUltra;
      }
      else if (this.Driver.Cfg.IsCoronaUltraRS())
      {
        filterTypesCount = 7;
        filterTypesHid = Mivotor.Corona.Properties.Resources.hidFilterConstantUltraRS;
      }

      // The upper bound is the highest filter value: 3 for the base model (None to High), 4 for
      // Ultra (adds Corona), 7 for UltraRS (plain numbers 0 to 7).
      ITypeInt intTypeFilterConstantCad = m_ddk.CreateInt(0, filterTypesCount);
      if (this.Driver.Cfg.IsCoronaUltraRS())
      {
        intTypeFilterConstantCad.AddNamedValue("0", 0);
        intTypeFilterConstantCad.AddNamedValue("1", 1);
        intTypeFilterConstantCad.AddNamedValue("2", 2);
        intTypeFilterConstantCad.AddNamedValue("3", 3);
        intTypeFilterConstantCad.AddNamedValue("4", 4);
        intTypeFilterConstantCad.AddNamedValue("5", 5);
        intTypeFilterConstantCad.AddNamedValue("6", 6);
        intTypeFilterConstantCad.AddNamedValue("7", 7);
      }
      else
      {
        intTypeFilterConstantCad.AddNamedValue("None", 0);
        intTypeFilterConstantCad.AddNamedValue("Low", 1);
        intTypeFilterConstantCad.AddNamedValue("Medium", 2);
        intTypeFilterConstantCad.AddNamedValue("High", 3);
        if (this.Driver.Cfg.IsCoronaUltra())
        {
          intTypeFilterConstantCad.AddNamedValue("Corona", 4);
        }
      }

      m_prop_FilterConstantCad = Device.CreateProperty("FilterConstant", filterTypesHid, intTypeFilterConstantCad);
      m_prop_FilterConstantCad.AuditLevel = AuditLevel.Normal;
      // UltraRS starts at filter 3; other models start at 0 (None).
      if (this.Driver.Cfg.IsCoronaUltraRS())
      {
        m_prop_FilterConstantCad.Update(3);
      }
      else
      {
        m_prop_FilterConstantCad.Update(0);
      }

      m_prop_FilterConstantCad.OnSetProperty += new SetPropertyEventHandler(this.On_SetFilterConstantCad);

      // Values 9 to 17 are the gain codes sent to the instrument; the names give the full-scale
      // current.
      ITypeInt intTypeGainRange = m_ddk.CreateInt(9, 17);
      intTypeGainRange.AddNamedValue("1pA", 9);
      intTypeGainRange.AddNamedValue("2pA", 10);
      intTypeGainRange.AddNamedValue("5pA", 11);
      intTypeGainRange.AddNamedValue("10pA", 12);
      intTypeGainRange.AddNamedValue("20pA", 13);
      intTypeGainRange.AddNamedValue("50pA", 14);
      intTypeGainRange.AddNamedValue("100pA", 15);
      intTypeGainRange.AddNamedValue("200pA", 16);
      intTypeGainRange.AddNamedValue("500pA", 17);

      m_prop_GainRangeCad = Device.CreateProperty("GainRange", Mivotor.Corona.Properties.Resources.hidGainRange, intTypeGainRange);
      m_prop_GainRangeCad.AuditLevel = AuditLevel.Expert;
      m_prop_GainRangeCad.Update(15); // 100 pA
      m_prop_GainRangeCad.OnSetProperty += new SetPropertyEventHandler(this.On_SetGainRangeCad);

      // Offset range is plus or minus 50 percent of full scale, with no decimal places.
      ITypeDouble dblTypeOffset = m_ddk.CreateDouble(-50.0, 50.0, 0);
      dblTypeOffset.Unit = Mivotor.Common.PhysicalUnits.GetNonLocalizedName(Mivotor.Common.PhysicalUnits.Unit.percentFullScale);
      m_prop_Offset = Device.CreateProperty("Offset", Mivotor.Corona.Properties.Resources.hidOffset, dblTypeOffset);
      m_prop_Offset.AuditLevel = AuditLevel.Expert;
      m_prop_Offset.Update(0.0);
      m_prop_Offset.OnSetProperty += new SetPropertyEventHandler(this.On_SetOffset);

      ITypeInt intTypeDetectorFlow = m_ddk.CreateInt(0, 1);
      intTypeDetectorFlow.AddNamedValue("Off", 0);
      intTypeDetectorFlow.AddNamedValue("On", 1);
      m_prop_DetectorFlowState = Device.CreateProperty("DetectorFlowState", Mivotor.Corona.Properties.Resources.hidDetectorFlowState, intTypeDetectorFlow);
      m_prop_DetectorFlowState.OnSetProperty += new Mivotor.Torrerix.Symbols.SetPropertyEventHandler(this.On_SetDetectorFlowState);
      m_prop_DetectorFlowState.Update(1);
      m_prop_DetectorFlowState.AuditLevel = AuditLevel.Normal;
      // Flow state is hidden from the symbol table except on UltraRS, but the property still
      // exists.
      m_prop_DetectorFlowState.ExcludeFromSymbolTable = !this.Driver.Cfg.IsCoronaUltraRS();
    }

    /// <summary>
    /// Publishes the signal factor that StorePoint divides by, and sets the acquisition state to 0.
    /// </summary>
    internal void Connect()
    {
      Device.SignalFactorProperty.Update(m_signalFactor);
      Device.AcquisitionStateProperty.Update(0);
    }

    internal void Disconnect()
    {
    }

    /// <summary>
    /// The argument is not used; the step factor is always set to 1 and the divisor to 10.
    /// </summary>
    internal void SetEffectiveDCR(double newDCR)
    {
      Device.TimeStepFactorProperty.Update(1);
      Device.TimeStepDivisorProperty.Update(10);
    }

    /// <summary>
    /// Resets the time base so the next StorePoint call fixes it again. HundredthSeconds*10
    /// converts to milliseconds, so 150 becomes 1500 ms.
    /// </summary>
    private void On_AcquisitionOn(CommandEventArgs e)
    {
      m_firstDataTimeStampMs = 0;
      m_firstDataTimeStampRtMs = e.RetentionTime.HundredthSeconds * 10;
      this.Driver.Comm.StartChannel(this);
    }

    private void On_AcquisitionOff(CommandEventArgs e)
    {
    }

    private void On_DataFinished(DataFinishedEventArgs e)
    {   // Handles data_finished.
      // Called after all acquisition on and off commands have been handled.
      this.Driver.Comm.StopChannel(this);
    }

    private void On_SetFilterConstantCad(SetPropertyEventArgs e)
    {   // Sets the CAD Filter Constant.
      // Only buffered; On_Sync sends it.
      m_new_FilterConstantCad = Int32FromIntEventArgs(e);
    }

    private void On_SetGainRangeCad(SetPropertyEventArgs e)
    {
      m_new_GainRangeCad = Int32FromIntEventArgs(e);
    }

    private void On_SetOffset(SetPropertyEventArgs e)
    {   // Handles the Offset configuration service: The "OnSetProperty" event
      m_new_Offset = DoubleFromDoubleEventArgs(e);
    }

    private void On_SetDetectorFlowState(SetPropertyEventArgs e)
    {
      m_new_DetectorFlowState = Int32FromIntEventArgs(e);
    }

    // Preflight checkouts.

    private void On_PreflightToRun(PreflightEventArgs e)
    {
      // If any program step is the acquisition-on command and averaging is 0, averaging is set to
      // 1 and the change is logged.
      bool anyAcquisitionCommands = false;
      foreach (IProgramStep ps in e.RunContext.ProgramSteps)
      {
        ICommandStep cs = ps as ICommandStep;
        if (cs != null && cs.Command == Device.AcquisitionOnCommand)
        {
          anyAcquisitionCommands = true;
        }
      }

      if (anyAcquisitionCommands)
      {
        if (Device.AverageProperty.Value == 0)
        {   // Averaging is off
          Device.AverageProperty.Update(1); // Turn it on.
          Device.AverageProperty.LogValue();
        }
      }
    }

    /// <summary>
    /// The recommended step is 1/DCR seconds. For example, a DCR of 5 gives 0.2 s, so an assigned
    /// step of 0.4 s raises an error audit. If either value is null, no check is made.
    /// </summary>
    private void OnPreflight_AcquisitionOn(CommandEventArgs e)
    {
      double? estimatedDcr = this.Driver.Main.Preflight_DCR(e.RunContext);
      double? recommendedStepS = (1.0 / estimatedDcr);
      PreflightTracker preflightTracker = new PreflightTracker(e.RunContext);
      double? actualStepS = preflightTracker.AssignedValue(Device.StepProperty);
      if (actualStepS != null && recommendedStepS != null && actualStepS.Value > recommendedStepS.Value)
      {
        Device.AuditMessage(AuditLevel.Error, Mivotor.Corona.Properties.Resources.recommended_Step);
      }
    }

    private void OnPreflight_AcquisitionOff(CommandEventArgs e)
    {
    }

    /// <summary>
    /// Converts amperes to picoamperes (1e-12 A is 1 pA), clamps the value to plus or minus 500 pA,
    /// applies the configured factor and stores one point.
    /// </summary>
    internal void StorePoint(int timeStampMs, double dataAmpere)
    {   // Converts Ampere to Chromeleon digits
      // and puts it into the DDK.

      double signalPicoAmpere = dataAmpere * 1e12;
      if (signalPicoAmpere < SignalMinimum)
      {
        signalPicoAmpere = SignalMinimum;
      }

      if (signalPicoAmpere > SignalMaximum)
      {
        signalPicoAmpere = SignalMaximum;
      }

      string msg = String.Format(CultureInfo.CurrentCulture,
        "StorePoint(timeStampMs, signal)\t{0}\t{1}",
        timeStampMs, signalPicoAmpere);
      Trace.WriteLine(msg);

      signalPicoAmpere *= m_userCfgSignalFactor;

      DataPointInt64[] newDataPoint = new DataPointInt64[1];
      // The first point after acquisition-on sets the offset so that its own time equals the
      // on-command retention time. For example, a timestamp of 100000 with an on-time of 1500 ms
      // gives a base of 98500.
      if (m_firstDataTimeStampMs == 0)
      {
        m_firstDataTimeStampMs = timeStampMs - m_firstDataTimeStampRtMs;
      }
      long millisecondsDiff = timeStampMs - m_firstDataTimeStampMs;
      long nanoSeconds = millisecondsDiff * 1000 * 1000; // 1 ms == 1000 * 1000 ns
      // Value in digits is pA times the configured factor divided by the channel factor. The time
      // is the milliseconds since the base, times 1e6.
      newDataPoint[0] = new DataPointInt64(
              nanoSeconds,
              (long)(signalPicoAmpere / Device.SignalFactorProperty.Value.Value));
      Device.UpdateDataEx(newDataPoint);
    }

    internal bool isAcqRunning()
    {
      // Any nonzero acquisition state counts as running.
      return (Device.AcquisitionStateProperty.Value.Value != 0);
    }

    // Utilities:

    private static int Int32FromIntEventArgs(SetPropertyEventArgs e)
    {
      // A null NewValue is rejected with ArgumentException, so no pending field is set to an
      // undefined value.
      SetIntPropertyEventArgs intEvent = e as SetIntPropertyEventArgs;
      if (intEvent.NewValue == null)
      {
        throw new ArgumentException(Mivotor.Corona.Properties.Resources.ae_internalError_expressionHasUndefinedValue);
      }

      return ((Int32)intEvent.NewValue);
    }

    /// <summary>
    /// Same rule as the integer helper, for double properties.
    /// </summary>
    private static double DoubleFromDoubleEventArgs(SetPropertyEventArgs e)
    {
      SetDoublePropertyEventArgs doubleEvent = e as SetDoublePropertyEventArgs;
      if (doubleEvent.NewValue == null)
      {
        throw new ArgumentException(Mivotor.Corona.Properties.Resources.ae_internalError_expressionHasUndefinedValue);
      }

      return ((double)doubleEvent.NewValue);
    }

    /// <summary>
    /// Fills each pending field that is unset with the current property value, so the download
    /// command always carries all three settings. For example, gain 15, filter 3 and offset 0
    /// produce "0,15,3,0". The command is sent only when gain, filter or offset changed.
    /// </summary>
    private void On_Sync(RuntimeEventArgs args)
    {        // Sent every sync interval
      bool conditionIsNew = false;

      if (m_new_GainRangeCad != null)
      {
        conditionIsNew = true;
      }
      else
      {
        m_new_GainRangeCad = m_prop_GainRangeCad.Value.Value;
      }

      if (m_new_Offset != null)
      {
        conditionIsNew = true;
      }
      else
      {
        m_new_Offset = m_prop_Offset.Value.Value;
      }

      if (m_new_FilterConstantCad != null)
      {
        conditionIsNew = true;
      }
      else
      {
        m_new_FilterConstantCad = m_prop_FilterConstantCad.Value.Value;
      }

      if (m_new_DetectorFlowState != null)
      {
        // A flow change is sent on its own and does not trigger a CAD download.
        this.Driver.Main.TaskSend("SYSTEM:FLOW", (int)m_new_DetectorFlowState);
      }
      else
      {
        m_new_DetectorFlowState = m_prop_DetectorFlowState.Value.Value;
      }

      if (conditionIsNew)
      {
        string cmd =
          "0," + // reserved for future
          m_new_GainRangeCad.Value.ToString(CultureInfo.InvariantCulture) + "," +
          m_new_FilterConstantCad.Value.ToString(CultureInfo.InvariantCulture) + "," +
          m_new_Offset.Value.ToString(CultureInfo.InvariantCulture);
        this.Driver.Main.TaskSend("CAD:DOWNLOAD", cmd);
      }

      // All pending fields are cleared, so the next sync sends only changes made after this one.
      m_new_GainRangeCad = null;
      m_new_Offset = null;
      m_new_FilterConstantCad = null;
      m_new_DetectorFlowState = null;
    }

    // Properties:

    internal IChannel Device    // my own
    {
      get { return m_dev; }
    }

    internal Driver Driver
    {
      get { return m_driver; }
    }

    /// <summary>
    /// Converts milliseconds to the channel step in seconds (400 becomes 0.4) and restarts the
    /// resampler's grid.
    /// </summary>
    internal void SetDesiredIntervalMs(int desiredIntervalMs)
    {
      Device.StepProperty.Update(desiredIntervalMs / 1000.0);
      Device.StepProperty.LogValue();

      m_timeStampFixer.SetDesiredIntervalMs(desiredIntervalMs);
    }

    #region New members.

    internal int GainRangeCad
    {
      set { m_prop_GainRangeCad.Update(value); }
    }

    internal int FilterConstantCad
    {
      set { m_prop_FilterConstantCad.Update(value); }
    }

    /// <summary>
    /// Takes an int, although the offset property holds a double value.
    /// </summary>
    internal int Offset
    {
      set { m_prop_Offset.Update(value); }
    }

    internal int DetectorFlowState
    {
      get
      {
        return m_prop_DetectorFlowState.Value.Value;
      }

      set
      {
        m_prop_DetectorFlowState.Update(value);
      }
    }

    #endregion
  }
}
