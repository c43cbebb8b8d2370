/*
 * Implements a spectral detector channel as a Device with fixed signal scaling and an acquisition
 * state machine. The constructor checks that the signal type is a double or int type with both a
 * minimum and a maximum. It then registers the detector-signal license feature and creates the
 * acquisition commands and read-only standard properties. AcquisitionOn moves a state value of 0
 * to InsideRun. AcquisitionOff either finishes a run, writing a NoMoreData element to the reply
 * fifo and returning to Idle, or switches to WaitingForTrigger. InternalOnDataFinished raises
 * OnDataFinished, then forces Idle and clears the retention, and Submit adds the data-point limit
 * and signal unit to the symbol XML.
 */
using System;
using System.Xml;

using Mivotor.PhysicalUnits;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK.SharedFifoNameSpace;
using Mivotor.Torrerix.SharedFifoNameSpace;
using Mivotor.Torrerix.DDK.Implementation.Properties;

namespace Mivotor.Torrerix.DDK.Implementation
{
  public class SpectralChannel : Device, ISpectralChannel
  {
    /// <summary>
    /// Validated in the constructor; Submit reads its Unit from it as either ITypeDouble or
    /// ITypeInt.
    /// </summary>
    IType m_signalType;
    IDoubleProperty m_signalFactorProperty;
    IDoubleProperty m_retentionProperty;
    IIntProperty m_timeStepFactorProperty;
    IIntProperty m_timeStepDivisorProperty;
    IIntProperty m_acquisitionStateProperty;
    ICommand m_acquisitionOffCommand;
    ICommand m_acquisitionOnCommand;

    /// <summary>
    /// Set by OnAcqOn and OnAcqOff from the local clock and the command's retention time, and
    /// exposed through the internal accessors at the end of the class.
    /// </summary>
    DateTime m_acqOnTime;
    DateTime m_acqOffTime;
    RetentionTime m_acqOnRetention;
    RetentionTime m_acqOffRetention;
    /// <summary>
    /// Reset to zero by every AcquisitionOn command, even one that does not change the state.
    /// </summary>
    int m_totalReceivedSpectra;
    /// <summary>
    /// Written to the symbol XML as the MaxChannels attribute by Submit.
    /// </summary>
    int m_MaximumNumberOfDataPoints;

    /// <summary>
    /// Queues a NoMoreData element for this channel's index on the reply fifo; channels excluded
    /// from the symbol table send nothing.
    /// </summary>
    public void NoMoreData()
    {
      if (ExcludeFromSymbolTable)
        return;

      FifoElement feNoMoreData = new FifoElement(FifoElement_Type.NoMoreData, 1, Index);
      MyDDKImpl.WriteToReplyFifo(feNoMoreData, Index);
    }

    /// <summary>
    /// Raised by InternalOnDataFinished with the retention time carried by the fifo element.
    /// </summary>
    public event DataFinishedEventHandler OnDataFinished;

    #region ISymbol

    public override SymbolType Type
    {
      get { return SymbolType.Channel; }
    }

    #endregion

    #region ISpectralChannel Members

    public ICommand AcquisitionOffCommand
    {
      get { return m_acquisitionOffCommand; }
    }

    public ICommand AcquisitionOnCommand
    {
      get { return m_acquisitionOnCommand; }
    }

    public IDoubleProperty SignalFactorProperty
    {
      get { return m_signalFactorProperty; }
    }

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
      get { return m_retentionProperty; }
    }

    public IIntProperty AcquisitionStateProperty
    {
      get { return m_acquisitionStateProperty; }
    }

    /// <summary>
    /// Always throws NotSupportedException, so this channel type offers no inject handler.
    /// </summary>
    public IInjectHandler CreateInjectHandler(ITypeDouble tInjectionVolume, ITypeInt tInjectionPosition)
    {
      throw new NotSupportedException(Resources.CreateInjectHandlerError);
    }

    public int MaximumNumberOfDataPoints
    {
      get { return m_MaximumNumberOfDataPoints; }
    }

    #endregion ISpectralChannel Members

    // Provides properties specific to our derived channel type.
    // Channel-level commands and events match those of 
    // Channel, and  are already defined by the inherited methods.


    internal SpectralChannel(int index, string name, string helpText,
        Symbol owner, DDK myDDK,
        IType signalType, int maximumNumberOfDataPoints, long instrumentMap) :
        base(index, name, helpText, owner, myDDK, instrumentMap)
    {

      // Only double and int signal types are accepted, and each must have both Minimum and Maximum
      // set. For example, a double type with no Maximum throws ArgumentException naming
      // signalType, and any other data type also throws.
      if (typeof(double) == signalType.DataType)
      {
        ITypeDouble tt = signalType as ITypeDouble;
        if (!tt.Minimum.HasValue || !tt.Maximum.HasValue)
          throw new ArgumentException(Resources.SignalTypeMinimumMaximumInvalid, "signalType");
      }
      else if (typeof(int) == signalType.DataType)
      {
        ITypeInt tt = signalType as ITypeInt;
        if (!tt.Minimum.HasValue || !tt.Maximum.HasValue)
          throw new ArgumentException(Resources.SignalTypeMinimumMaximumInvalid, "signalType");
      }
      else
        throw new ArgumentException(Resources.ChannelArgumentError, "signalType");


      m_signalType = signalType;
      m_MaximumNumberOfDataPoints = maximumNumberOfDataPoints;

      RegisterLicenseFeature(LicenseFeature.DetectorSignal);

      // Each creator stores its result in a field that the matching public getter returns, so
      // those getters hold null until the constructor finishes.
      CreateAcquisitionCommands();
      CreateSignalFactorProperty(myDDK);
      CreateTimeStepFactorProperties(myDDK);
      CreateRetentionProperty(myDDK);
      CreateAcquisitionStateProperty(myDDK);

    }

    #region internal stuff ######################################

    internal override int Submit(XmlDocument doc, XmlNode parentNode)
    {
      // Excluded channels add nothing to the XML and report size 0 instead of DevPropSize.
      if (ExcludeFromSymbolTable)
        return 0;

      base.Submit(doc, parentNode);

      #region channel specific

      // MaxChannels carries MaximumNumberOfDataPoints and is appended to m_xmlNode after
      // base.Submit has run.
      XmlAttribute attMaxChannels = doc.CreateAttribute("MaxChannels");
      attMaxChannels.InnerText = m_MaximumNumberOfDataPoints.ToString();
      m_xmlNode.Attributes.Append(attMaxChannels);
      XmlAttribute attUnit = doc.CreateAttribute("Unit");
      // The constructor admits only double or int signal types, so one of these branches sets the
      // unit text.
      if (typeof(double) == m_signalType.DataType)
      {
        ITypeDouble tt = m_signalType as ITypeDouble;
        attUnit.InnerText = tt.Unit;
      }
      else
      {
        if (typeof(int) == m_signalType.DataType)
        {
          ITypeInt tt = m_signalType as ITypeInt;
          attUnit.InnerText = tt.Unit;
        }
      }
      m_xmlNode.Attributes.Append(attUnit);

      #endregion

      return DevPropSize;
    }

    void CreateAcquisitionStateProperty(DDK myDDK)
    {
      // The state type ranges from Idle to WaitingForTrigger and names the four states used by the
      // command handlers, so the displayed value is the state name.
      ITypeInt typeAcquisitionState = myDDK.CreateInt(
                                          (int)AcquisitionState.Idle,
                                          (int)AcquisitionState.WaitingForTrigger);
      typeAcquisitionState.AddNamedValue(AcquisitionState.Idle.ToString(), (int)AcquisitionState.Idle);
      typeAcquisitionState.AddNamedValue(AcquisitionState.InsideRun.ToString(), (int)AcquisitionState.InsideRun);
      typeAcquisitionState.AddNamedValue(AcquisitionState.Waiting.ToString(), (int)AcquisitionState.Waiting);
      typeAcquisitionState.AddNamedValue(AcquisitionState.WaitingForTrigger.ToString(), (int)AcquisitionState.WaitingForTrigger);

      m_acquisitionStateProperty = CreateStandardProperty(
                                        StandardPropertyID.AcquisitionState,
                                        typeAcquisitionState);
      // Clients cannot write the state; it starts at Idle and changes through Update calls in the
      // acquisition handlers, with changes audited at Normal level.
      m_acquisitionStateProperty.Writeable = false;
      IntProperty acqStateProp = m_acquisitionStateProperty as IntProperty;
      acqStateProp.SetValue((int)AcquisitionState.Idle);
      acqStateProp.AuditLevel = AuditLevel.Normal;
    }

    void CreateRetentionProperty(DDK myDDK)
    {
      ITypeDouble tRetention = myDDK.CreateRetentionTime();
      m_retentionProperty = CreateStandardProperty(
                                          StandardPropertyID.Retention,
                                          tRetention);
      m_retentionProperty.Writeable = false;
    }

    void CreateTimeStepFactorProperties(DDK myDDK)
    {
      // The factor and divisor types both range from 1 to 1, so each value is fixed at 1 and
      // RetentionFromTimestamp returns the timestamp itself.
      ITypeInt tTimeStepFactor = myDDK.CreateInt(1, 1);
      m_timeStepFactorProperty = CreateStandardProperty(StandardPropertyID.TimeStepFactor, tTimeStepFactor);
      m_timeStepFactorProperty.Writeable = false;
      IntProperty timeStepFactorProp = m_timeStepFactorProperty as IntProperty;
      timeStepFactorProp.SetValue(1);
      timeStepFactorProp.AuditLevel = AuditLevel.Normal;

      ITypeInt tTimeStepDivisor = myDDK.CreateInt(1, 1);
      m_timeStepDivisorProperty = CreateStandardProperty(StandardPropertyID.TimeStepDivisor, tTimeStepDivisor);
      m_timeStepDivisorProperty.Writeable = false;
      IntProperty timeStepDivisorProp = m_timeStepDivisorProperty as IntProperty;
      timeStepDivisorProp.SetValue(1);
      timeStepDivisorProp.AuditLevel = AuditLevel.Normal;
    }

    void CreateSignalFactorProperty(DDK myDDK)
    {
      // The signal factor is likewise fixed at 1 and not writeable by clients.
      ITypeDouble tSignalFactor = myDDK.CreateDouble(1, 1, 0);
      m_signalFactorProperty = CreateStandardProperty(StandardPropertyID.SignalFactor, tSignalFactor);
      m_signalFactorProperty.Writeable = false;
      DoubleProperty signalFactorProp = m_signalFactorProperty as DoubleProperty;
      signalFactorProp.SetValue(1);
      signalFactorProp.AuditLevel = AuditLevel.Normal;
    }

    void CreateAcquisitionCommands()
    {
      // The handlers are attached here, so OnAcqOn and OnAcqOff run whenever the standard
      // acquisition commands are executed.
      m_acquisitionOnCommand = CreateStandardCommand(StandardCommandID.AcquisitionOn);
      m_acquisitionOnCommand.OnCommand += new CommandEventHandler(OnAcqOn);

      m_acquisitionOffCommand = CreateStandardCommand(StandardCommandID.AcquisitionOff);
      m_acquisitionOffCommand.OnCommand += new CommandEventHandler(OnAcqOff);
    }

    #endregion

    #region internal interface for derived classes

    internal override string DevType
    {
      get { return "Channel"; }
    }

    internal override string Subtype
    {
      get { return "3d-channel"; }
    }


    /// <summary>
    /// Provides the default OnAcquisition on command handler.
    /// </summary>
    /// <param name="args"></param>
    internal void OnAcqOn(CommandEventArgs args)
    {
      MyDDKImpl.AuditMessage(Index, AuditLevel.Normal, "SpectralImpl.OnAcqOn called by DDK framework - ms ticks " + Environment.TickCount);
      TotalReceivedSpectra = 0;
      // Only a state value of 0 starts a run: the start time and retention are recorded and the
      // state becomes InsideRun. In any other state the call only resets the spectrum count.
      if (0 == m_acquisitionStateProperty.Value)
      {
        m_acqOnTime = DateTime.Now;
        m_acqOnRetention = args.RetentionTime;
        MyDDKImpl.AuditMessage(Index, AuditLevel.Normal, ((AcquisitionState)m_acquisitionStateProperty.Value).ToString() + " > " + AcquisitionState.InsideRun.ToString());
        m_acquisitionStateProperty.Update((int)AcquisitionState.InsideRun);
        MyDDKImpl.AuditMessage(Index, AuditLevel.Normal, "SpectralImpl.OnAcqOn exit - ms ticks " + Environment.TickCount);
      }
    }

    /// <summary>
    /// Provides the default AcquisitionOff command handler.
    /// </summary>
    /// <param name="args"></param>
    internal void OnAcqOff(CommandEventArgs args)
    {
      // A state value of 0 returns before the off time and retention are recorded.
      if (0 == m_acquisitionStateProperty.Value)
        return; // nothing to do - we are already idle

      m_acqOffTime = DateTime.Now;
      m_acqOffRetention = args.RetentionTime;
      if (1 == (int)m_acquisitionStateProperty.Value)
      {
        // We are InsideRun. Finish this run, return to Idle.
        MyDDKImpl.AuditMessage(Index, AuditLevel.Normal, ((AcquisitionState)m_acquisitionStateProperty.Value).ToString() + " > " + AcquisitionState.WaitingForTrigger.ToString());
        // From state value 1 the channel passes through WaitingForTrigger, queues NoMoreData to
        // end the data stream, and then settles at Idle, auditing each step.
        m_acquisitionStateProperty.Update((int)AcquisitionState.WaitingForTrigger);
        NoMoreData();
        MyDDKImpl.AuditMessage(Index, AuditLevel.Normal, ((AcquisitionState)m_acquisitionStateProperty.Value).ToString() + " > " + AcquisitionState.Idle.ToString());
        m_acquisitionStateProperty.Update((int)AcquisitionState.Idle);
      }
      else
      {
        MyDDKImpl.AuditMessage(Index, AuditLevel.Normal, ((AcquisitionState)m_acquisitionStateProperty.Value).ToString() + " > " + AcquisitionState.WaitingForTrigger.ToString());
        // Any other non-zero state moves only to WaitingForTrigger and sends no NoMoreData
        // element.
        m_acquisitionStateProperty.Update((int)AcquisitionState.WaitingForTrigger);
      }
    }

    /// <summary>
    /// This internal method defines the default EndOfData handler.
    /// </summary>
    /// <param name="fifoElement"></param>
    internal void InternalOnDataFinished(FifoElement fifoElement)
    {
      if (null != OnDataFinished)
      {
        DataFinishedEventArgs eventArgsDataFinished =
            new DataFinishedEventArgs(new RetentionTime(fifoElement.Retention));
        // A throwing handler is reported through ReportHandlerError instead of propagating, so the
        // state reset below still happens.
        try
        {
          OnDataFinished(eventArgsDataFinished);
        }
        catch (Exception e)
        {
          MyDDKImpl.ReportHandlerError(OnDataFinished.Method.ToString(), e);
        }
      }

      // Stop spectral data acquisition
      MyDDKImpl.AuditMessage(Index, AuditLevel.Normal,
          Resources.AcquisitionFinishingIdle);

      // Forces Idle regardless of the previous state.
      m_acquisitionStateProperty.Update((int)AcquisitionState.Idle);

      // The retention is not needed after acquisition, so we set it
      // to 'n/a'.
      m_retentionProperty.Update(null);
    }

    #endregion

    #region convenience accessor methods

    internal int RetentionFromTimestamp(int timestamp)
    {
      // Scales the timestamp by factor over divisor and adds 0.5 before the int cast, rounding to
      // nearest for positive results. With timestamp 37, factor 3 and divisor 2 this gives 55.5 +
      // 0.5 = 56, and with the fixed values of 1 it gives 37.
      return (int)(((double)timestamp * (double)TimeStepFactorProperty.Value / (double)TimeStepDivisorProperty.Value) + 0.5);
    }

    #endregion

    /// <summary>
    /// Acquisition start and stop snapshots recorded by the command handlers, readable and settable
    /// by other code in the assembly.
    /// </summary>
    internal DateTime AcqOnTime { get { return m_acqOnTime; } set { m_acqOnTime = value; } }
    internal DateTime AcqOffTime { get { return m_acqOffTime; } set { m_acqOffTime = value; } }
    internal RetentionTime AcqOnRetention { get { return m_acqOnRetention; } set { m_acqOnRetention = value; } }
    internal RetentionTime AcqOffRetention { get { return m_acqOffRetention; } set { m_acqOffRetention = value; } }
    internal int TotalReceivedSpectra { get { return m_totalReceivedSpectra; } set { m_totalReceivedSpectra = value; } }
  }
}
