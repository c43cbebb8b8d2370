/*
 * Takes per-spectrum integer arrays from a driver, passes them on only in the right acquisition
 * state, scales them and writes them to the reply FIFO, then updates the retention property from
 * the timestamp. UpdateData checks the array size and the acquisition state. The first package
 * after an on-command start resets the spectrum counter, writes an audit entry and moves the state
 * to running, so later packages only add to the counter. The constructor stores the four value
 * types, sets the nanometer unit and creates five standard double properties; each one's set
 * handler writes the requested value back unchanged. Submit adds the write mode and the preferred
 * read mode to the symbol XML as integer attributes.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Mivotor.Torrerix.FileTypes;
using Mivotor.Torrerix.Symbols;
using Mivotor.Common;

namespace Mivotor.Torrerix.DDK.Implementation
{
  using PhysicalUnits = Mivotor.Common.PhysicalUnits;

  public class PDAChannel : SpectralChannel, IPDAChannel
  {
    /// <summary>
    /// Only Submit reads this value; it is written into the symbol XML as the enum's integer code.
    /// </summary>
    private PDAPreferredReadMode m_preferredReadMode = PDAPreferredReadMode.FirstDerivative;
    public PDAPreferredReadMode PreferredReadMode
    {
      get { return m_preferredReadMode; }
      set { m_preferredReadMode = value; }
    }

    /// <summary>
    /// Set only by the constructor, so every Submit of this channel reports the same write mode.
    /// </summary>
    readonly PDAWriteMode m_WriteMode;

    public PDAWriteMode WriteMode
    {
      get
      {
        return m_WriteMode;
      }
    }

    // This function updates the 3D data in a way that lets the DDK do some additional handling: if performing hardware triggered acqs
    // and the first data package comes in, it will create an audit and will set the corresponding standard properties in the OnCommand
    // class. This simplifies the transition to ETV and thus simplifies writing a driver that can both handle timed evnts files records and
    // ETV. Alhough this update function is fully supported, it's recommended to update 3D data manually. The sample device
    // IMPDEV demonstrates how this can be done.
    public void UpdateData(bool autozero, int timestamp, int[] data)
    {
      // A shorter array is accepted and an equal length is allowed; with a maximum of 512, an
      // array of 513 values throws before any state is checked.
      if (data.Length > MaximumNumberOfDataPoints)
        throw new ArgumentOutOfRangeException("You may not pass in data arrays containing more data points than specified in the call to CreatePDAChannel()");

      // The switch has no default, so any state value other than the four listed neither counts
      // nor sends the data and returns quietly.
      switch (AcquisitionStateProperty.Value)
      {
        case ((int)E_ACQ_COMMAND_VALUE.ACQ_START_ON_COMMAND):
          throw new InvalidOperationException("You may only call this function after AcquisitionOnCommand.OnCommand and prior to OnDataFinished");

        // First package after an on-command start: the counter is set to 1 rather than increased,
        // and the state moves to running before the data is sent, so the next call takes the
        // running branch and the audit is written only once.
        case ((int)E_ACQ_COMMAND_VALUE.ACQ_ON_COMMAND_STARTED_BEFORE):
          TotalReceivedSpectra = 1;
          this.MyDDKImpl.AuditMessage(Index, AuditLevel.Acquisition, Mivotor.Torrerix.DDK.Implementation.Properties.Resources.AcquisitionStartedRunning);
          AcquisitionStateProperty.Update((int)E_ACQ_COMMAND_VALUE.ACQ_ON_COMMAND_STARTED_RUNNING);
          SendData(timestamp, autozero, data);
          break;

        case ((int)E_ACQ_COMMAND_VALUE.ACQ_ON_COMMAND_STARTED_RUNNING):
          TotalReceivedSpectra++;
          SendData(timestamp, autozero, data);
          break;

        // Packages that arrive after the finish command are still counted and sent, in the same
        // way as in the running state.
        case ((int)E_ACQ_COMMAND_VALUE.ACQ_FINISH_ON_COMMAND):
          TotalReceivedSpectra++;
          SendData(timestamp, autozero, data);
          break;
      }
    }

    // This function updates the 3D data in a way that lets the DDK do some additional handling: if performing hardware triggered acqs
    // and the first data package comes in, it will create an audit and will set the corresponding standard properties in the OnCommand
    // class. This simplifies the transition to ETV and thus simplifies writing a driver that can both handle timed evnts files records and
    // ETV. Alhough this update function is fully supported, it's recommended to update 3D data manually. The sample device
    // IMPDEV demonstrates how this can be done.
    public void UpdateData(bool autozero, int timestamp, int integrationtime, int[] data)
    {
      // Same state handling as the overload above; the only difference is that the integration
      // time is passed through SendData into SpectralData2FE.
      if (data.Length > MaximumNumberOfDataPoints)
        throw new ArgumentOutOfRangeException("You may not pass in data arrays containing more data points than specified in the call to CreatePDAChannel()");

      switch (AcquisitionStateProperty.Value)
      {
        case ((int)E_ACQ_COMMAND_VALUE.ACQ_START_ON_COMMAND):
          throw new InvalidOperationException("You may only call this function after AcquisitionOnCommand.OnCommand and prior to OnDataFinished");

        case ((int)E_ACQ_COMMAND_VALUE.ACQ_ON_COMMAND_STARTED_BEFORE):
          TotalReceivedSpectra = 1;
          this.MyDDKImpl.AuditMessage(Index, AuditLevel.Acquisition, Mivotor.Torrerix.DDK.Implementation.Properties.Resources.AcquisitionStartedRunning);
          AcquisitionStateProperty.Update((int)E_ACQ_COMMAND_VALUE.ACQ_ON_COMMAND_STARTED_RUNNING);
          SendData(timestamp, integrationtime, autozero, data);
          break;

        case ((int)E_ACQ_COMMAND_VALUE.ACQ_ON_COMMAND_STARTED_RUNNING):
          TotalReceivedSpectra++;
          SendData(timestamp, integrationtime, autozero, data);
          break;
        case ((int)E_ACQ_COMMAND_VALUE.ACQ_FINISH_ON_COMMAND):
          TotalReceivedSpectra++;
          SendData(timestamp, integrationtime, autozero, data);
          break;
      }
    }

    public IDoubleProperty BunchWidthProperty
    {
      get { return m_BunchWidthProperty; }
    }
    public IDoubleProperty MinimumWavelengthProperty
    {
      get { return m_MinimumWavelengthProperty; }
    }
    public IDoubleProperty MaximumWavelengthProperty
    {
      get { return m_MaximumWavelengthProperty; }
    }
    public IDoubleProperty ReferenceBandwidthProperty
    {
      get { return m_ReferenceBandwidthProperty; }
    }
    public IDoubleProperty ReferenceWavelengthProperty
    {
      get { return m_ReferenceWavelengthProperty; }
    }
    public ITypeDouble WavelengthType
    {
      get { return m_WavelengthType; }
    }
    public ITypeDouble ReferenceWavelengthType
    {
      get { return m_ReferenceWavelengthType; }
    }
    public ITypeDouble ReferenceBandwidthType
    {
      get { return m_ReferenceBandwidthType; }
    }
    public ITypeDouble BunchWidthType
    {
      get { return m_BunchWidthType; }
    }

    /// <summary>
    /// Returned as a double: 16777215.0.
    /// </summary>
    public double OneAU
    {
      get
      {
        // 0xFFFFFF is the max AU value for PDAs
        return 0xFFFFFF;
      }
    }

    private ITypeDouble m_WavelengthType;
    private ITypeDouble m_ReferenceWavelengthType;
    private ITypeDouble m_ReferenceBandwidthType;
    private ITypeDouble m_BunchWidthType;
    private IDoubleProperty m_MinimumWavelengthProperty;
    private IDoubleProperty m_MaximumWavelengthProperty;
    private IDoubleProperty m_ReferenceBandwidthProperty;
    private IDoubleProperty m_BunchWidthProperty;
    private IDoubleProperty m_ReferenceWavelengthProperty;

    override public SymbolType Type
    {
      get { return SymbolType.PDAChannel; }
    }

    /// <summary>
    /// The type objects are stored before CreatePDAProperties runs, because that method hands these
    /// fields to CreateStandardProperty. Only the wavelength and reference wavelength types get the
    /// nanometer unit here; the bandwidth and bunch width units are left as the caller set them.
    /// </summary>
    internal PDAChannel(int index, string name, string helpText, Symbol owner, DDK myDDK,
      IType signalType, ITypeDouble wavelengthType, ITypeDouble referenceWavelengthType,
      ITypeDouble referenceBandwidthType, ITypeDouble bunchWidthType,
      int maximumNumberOfDataPoints, PDAWriteMode writeMode, long instrumentMap)
      : base(index, name, helpText, owner, myDDK, signalType, maximumNumberOfDataPoints, instrumentMap)
    {
      m_WriteMode = writeMode;
      m_WavelengthType = wavelengthType;
      m_ReferenceWavelengthType = referenceWavelengthType;
      m_ReferenceBandwidthType = referenceBandwidthType;
      m_BunchWidthType = bunchWidthType;

      m_WavelengthType.Unit = PhysicalUnits.GetLocalizedName(PhysicalUnits.Unit.NanoMeter);
      // The reference wavelength type copies the unit string that was just set, so both wavelength
      // kinds show the same localized unit.
      m_ReferenceWavelengthType.Unit = m_WavelengthType.Unit;

      CreatePDAProperties();
    }

    private void CreatePDAProperties()
    {
      // The minimum and maximum wavelength properties share one m_WavelengthType object, so they
      // share its unit.
      m_MinimumWavelengthProperty = CreateStandardProperty(StandardPropertyID.MinimumWavelength, m_WavelengthType);
      m_MinimumWavelengthProperty.OnSetProperty +=
        new SetPropertyEventHandler(m_MinimumWavelengthProperty_OnSetProperty);

      m_MaximumWavelengthProperty = CreateStandardProperty(StandardPropertyID.MaximumWavelength, m_WavelengthType);
      m_MaximumWavelengthProperty.OnSetProperty +=
        new SetPropertyEventHandler(m_MaximumWavelengthProperty_OnSetProperty);

      m_BunchWidthProperty = CreateStandardProperty(StandardPropertyID.BunchWidth, m_BunchWidthType);
      m_BunchWidthProperty.OnSetProperty +=
        new SetPropertyEventHandler(m_BunchWidthProperty_OnSetProperty);

      m_ReferenceWavelengthProperty = CreateStandardProperty(StandardPropertyID.ReferenceWavelength,
                                                             m_ReferenceWavelengthType);
      m_ReferenceWavelengthProperty.OnSetProperty +=
        new SetPropertyEventHandler(m_ReferenceWavelengthProperty_OnSetProperty);
      // Only the two reference properties get their own help text here.
      m_ReferenceWavelengthProperty.HelpText = Mivotor.Torrerix.DDK.Implementation.Properties.Resources.HID_DEV_3D_REFWAVELENGTH;

      m_ReferenceBandwidthProperty = CreateStandardProperty(StandardPropertyID.ReferenceBandwidth,
                                                            m_ReferenceBandwidthType);
      m_ReferenceBandwidthProperty.OnSetProperty +=
        new SetPropertyEventHandler(m_ReferenceBandwidthProperty_OnSetProperty);
      m_ReferenceBandwidthProperty.HelpText = Mivotor.Torrerix.DDK.Implementation.Properties.Resources.HID_DEV_3D_REFBANDWIDTH;
    }

    /// <summary>
    /// Every handler accepts the value a client sets, with no range or ordering check (minimum may
    /// exceed maximum), and publishes it by calling Update on the same property.
    /// </summary>
    private void m_BunchWidthProperty_OnSetProperty(SetPropertyEventArgs args)
    {
      SetDoublePropertyEventArgs est = args as SetDoublePropertyEventArgs;
      m_BunchWidthProperty.Update(est.NewValue);
    }

    void m_MinimumWavelengthProperty_OnSetProperty(SetPropertyEventArgs args)
    {
      SetDoublePropertyEventArgs est = args as SetDoublePropertyEventArgs;
      m_MinimumWavelengthProperty.Update(est.NewValue);
    }

    void m_MaximumWavelengthProperty_OnSetProperty(SetPropertyEventArgs args)
    {
      SetDoublePropertyEventArgs est = args as SetDoublePropertyEventArgs;
      m_MaximumWavelengthProperty.Update(est.NewValue);
    }

    void m_ReferenceWavelengthProperty_OnSetProperty(SetPropertyEventArgs args)
    {
      SetDoublePropertyEventArgs est = args as SetDoublePropertyEventArgs;
      m_ReferenceWavelengthProperty.Update(est.NewValue);
    }

    void m_ReferenceBandwidthProperty_OnSetProperty(SetPropertyEventArgs args)
    {
      SetDoublePropertyEventArgs est = args as SetDoublePropertyEventArgs;
      m_ReferenceBandwidthProperty.Update(est.NewValue);
    }

    /// <summary>
    /// Scaling happens in place, so the caller's array is changed. A null factor or a factor of
    /// exactly 1.0 leaves it alone. Otherwise each value is multiplied and cast to int, which drops
    /// the fraction: with factor 0.5, 1001 gives 500 and -3 gives -1.
    /// </summary>
    internal void SendData(int timestamp, bool autozero, int[] data)
    {
      if (SignalFactorProperty.Value != null)
      {
        double factor = (double) SignalFactorProperty.Value;

        if (factor != 1.0)
          for (int i = 0; i < data.Length; i++)
            data[i] = (int) ((double) data[i]*factor);
      }


      // Autozero goes into the record as 1 or 0. The scaled array is written to the FIFO before
      // the retention update.
      SpectralDataFE fe = new SpectralDataFE(Index, timestamp, autozero ? 1 : 0, data);
      MyDDKImpl.WriteToReplyFifo(fe, data, Index);
      double time;
      // A missing factor or divisor counts as 1. Retention is timestamp * factor / (divisor *
      // 6000): with factor 1 and divisor 1, timestamp 6000 gives 1.0; with divisor 2 it gives 0.5.
      time = ((double) TimeStepFactorProperty.Value.GetValueOrDefault(1)/((double) TimeStepDivisorProperty.Value.GetValueOrDefault(1)*6000));

      RetentionProperty.Update((double)timestamp * time);
    }

    /// <summary>
    /// Same scaling and retention steps as the overload above, but the FIFO record is a
    /// SpectralData2FE that also carries the integration time.
    /// </summary>
    internal void SendData(int timestamp, int integrationtime, bool autozero, int[] data)
    {
      if (SignalFactorProperty.Value != null)
      {
        double factor = (double) SignalFactorProperty.Value;

        if (factor != 1.0)
          for (int i = 0; i < data.Length; i++)
            data[i] = (int) ((double) data[i]*factor);
      }


      SpectralData2FE fe = new SpectralData2FE(Index, timestamp, integrationtime, autozero ? 1 : 0, data);
      MyDDKImpl.WriteToReplyFifo(fe, data, Index);
      double time;
      time = ((double) TimeStepFactorProperty.Value.GetValueOrDefault(1)/((double) TimeStepDivisorProperty.Value.GetValueOrDefault(1)*6000));

      
      RetentionProperty.Update((double)timestamp * time);
    }

    /// <summary>
    /// An excluded channel adds nothing and returns 0. Otherwise the result of base.Submit is
    /// discarded, the two attributes are appended to m_xmlNode, and DevPropSize is returned.
    /// </summary>
    internal override int Submit(XmlDocument doc, XmlNode parentNode)
    {
      if (ExcludeFromSymbolTable)
        return 0;

      base.Submit(doc, parentNode);

      XmlAttribute att = doc.CreateAttribute("PDAWriteMode");
      // Enum values are written as their numeric codes, not their names.
      att.InnerText = ((int)WriteMode).ToString();
      m_xmlNode.Attributes.Append(att);

      XmlAttribute att2 = doc.CreateAttribute("PDAPreferredReadMode");
      att2.InnerText = ((int)PreferredReadMode).ToString();
      m_xmlNode.Attributes.Append(att2);
      return DevPropSize;
    }
  }
}
