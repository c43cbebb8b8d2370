/*
 * Registers the driver's data-processing properties, its dark-current command and its batch and
 * sequence preflight handlers on Device, and checks data rates during preflight.
 * CreateDataProcessingItems builds each value type through DDK, with a range and, where set, a
 * unit, legal values or named values. It then creates a property with that type, gives some a
 * starting value and an audit level, and attaches set or preflight handlers. The RS configuration
 * adds an alternate factory calibration set and the widest data-rate range. The sequence handlers
 * keep m_sequencePreflight pointing at the current sequence preflight until the sequence ends, and
 * the data-rate preflight handler posts an audit message for rates that match no legal value.
 */
using System;
using CmHelpers;
using static CmHelpers.UnitConversion;
using Mivotor;
using Mivotor.Torrerix.Symbols;
using Mivotor.DAD3000.Properties;

namespace Mivotor.DAD3000
{
  /// <summary>
  /// data processing
  /// </summary>
  internal partial class DAD3000_Main
  {
    /// <summary>
    /// create properties and symbols for data processing
    /// </summary>
    internal void CreateDataProcessingItems()
    {
      // Used only to get the display unit names for ResponseTime and the data rate.
      var unit = new UnitConversion();
      // ResponseTime
      ITypeDouble typDouble = this.DDK.CreateDouble(0.0, 20.0, 3);
      typDouble.Unit = unit.PhysUnitName(PhysUnitEnum.Millisecond);
      // Every listed response time lies inside the 0.0 to 20.0 bounds given to CreateDouble, so
      // the legal list never asks for a value the range would refuse.
      double[] lv = { 0.0, 0.025, 0.05, 0.1, 0.2, 0.5, 1.0, 2.0, 5.0, 10.0, 20.0 };
      typDouble.LegalValues = lv;
      m_prop_responseTime = Device.CreateProperty("ResponseTime", Resources.hidResponseTime, typDouble);
      // The starting value 1.0 is one of the legal values above.
      m_prop_responseTime.Update(1.0);
      m_prop_responseTime.OnSetProperty += On_SetResponseTime;

      // TimeConstantFactor
      ITypeDouble typDoublTcFactor = this.DDK.CreateDouble(0.01, 2.0, 2);
      m_prop_timeConstantFactor = Device.CreateProperty("TcFactor", Resources.hidTcFactor, typDoublTcFactor);
      m_prop_timeConstantFactor.AuditLevel = AuditLevel.Confidential;
      m_prop_timeConstantFactor.Update(1.0);
      m_prop_timeConstantFactor.OnSetProperty += On_SetTimeConstantFactor;
      m_prop_timeConstantFactor.ExcludeFromSymbolTable = true;

      // Adc Mode: 0=high(200Hz), 1=low(100Hz)
      ITypeInt typAdcMode = this.DDK.CreateInt(0, 1);
      // The two names cover the whole 0..1 range, so every legal ADC mode has a display name;
      // unlike ResponseTime, no starting value is set here.
      typAdcMode.AddNamedValue("200Hz", 0);
      typAdcMode.AddNamedValue("100Hz", 1);
      m_prop_ADCMode = Device.CreateProperty("AdcMode", Resources.hidAdcMode, typAdcMode);
      m_prop_ADCMode.AuditLevel = AuditLevel.Confidential;
      m_prop_ADCMode.OnSetProperty += On_ADCMode;

      // SOImprove
      ITypeInt typSOImprove = DDK.CreateInt(0, 1);
      // Same Off/On pattern over 0..1 as the ADC mode, again without a starting value.
      typSOImprove.AddNamedValue("Off", 0);
      typSOImprove.AddNamedValue("On", 1);
      m_prop_SOImprove = Device.CreateProperty("SOImprove", Resources.hidSOImprove, typSOImprove);
      m_prop_SOImprove.AuditLevel = AuditLevel.Confidential;
      m_prop_SOImprove.OnSetProperty += On_SOImprove;

      // batch/sequence preflight
      Device.OnPreflightSync += On_PreflightSync;
      Device.OnPreflightEnd += On_PreflightEnd;
      Device.OnTransferPreflightToRun += On_PreflightToRun;
      Device.OnBatchPreflightBegin += On_BatchPreflightBegin;
      Device.OnBatchPreflightEnd += On_BatchPreflightEnd;
      Device.OnBatchPreflightEmergencyProgram += Device_OnBatchPreflightEmergencyProgram;
      Device.OnBatchPreflightPowerFailureProgram += Device_OnBatchPreflightPowerFailureProgram;
      Device.OnBatchPreflightStandAloneProgram += Device_OnBatchPreflightStandAloneProgram;
      Device.OnBatchPreflightSample += Device_OnBatchPreflightSample;

      // instrument values
      ITypeDouble typDoubleCalibrationValue0       = DDK.CreateDouble(-200.0, 200.0, 6);
      ITypeDouble typDoubleCalibrationValue1       = DDK.CreateDouble(-200.0, 200.0, 6);
      ITypeDouble typDoubleCalibrationValueDefault = DDK.CreateDouble(-200.0, 200.0, 6);


      // interpolation param0-2
      m_prop_CalibrationParam0 = Device.CreateProperty("CalibrationParam0", Resources.hidServiceCode, typDoubleCalibrationValue0);
      m_prop_CalibrationParam0.AuditLevel = AuditLevel.Confidential;
      m_prop_CalibrationParam1 = Device.CreateProperty("CalibrationParam1", Resources.hidServiceCode, typDoubleCalibrationValue1);
      m_prop_CalibrationParam1.AuditLevel = AuditLevel.Confidential;
      m_prop_CalibrationParam2 = Device.CreateProperty("CalibrationParam2", Resources.hidServiceCode, typDoubleCalibrationValueDefault);
      m_prop_CalibrationParam2.AuditLevel = AuditLevel.Confidential;

      // The alternate factory set exists only in the RS configuration; elsewhere these three
      // fields are not assigned by this method.
      if (this.Driver.Cfg.IsRS())
      { 
        m_prop_CalibrationParam0_Alt_Factory = Device.CreateProperty("CalibrationParam0_Alt_Factory", Resources.hidServiceCode, typDoubleCalibrationValue0);
        m_prop_CalibrationParam0_Alt_Factory.AuditLevel = AuditLevel.Confidential;
        m_prop_CalibrationParam1_Alt_Factory = Device.CreateProperty("CalibrationParam1_Alt_Factory", Resources.hidServiceCode, typDoubleCalibrationValue1);
        m_prop_CalibrationParam1_Alt_Factory.AuditLevel = AuditLevel.Confidential;
        m_prop_CalibrationParam2_Alt_Factory = Device.CreateProperty("CalibrationParam2_Alt_Factory", Resources.hidServiceCode, typDoubleCalibrationValueDefault);
        m_prop_CalibrationParam2_Alt_Factory.AuditLevel = AuditLevel.Confidential;
      }

      // The factory, narrow-slit and wide-slit sets are created in every configuration, each
      // reusing the shared type objects.
      m_prop_CalibrationParam0_Factory = Device.CreateProperty("CalibrationParam0_Factory", Resources.hidServiceCode, typDoubleCalibrationValue0);
      m_prop_CalibrationParam0_Factory.AuditLevel = AuditLevel.Confidential;
      m_prop_CalibrationParam1_Factory = Device.CreateProperty("CalibrationParam1_Factory", Resources.hidServiceCode, typDoubleCalibrationValue1);
      m_prop_CalibrationParam1_Factory.AuditLevel = AuditLevel.Confidential;
      m_prop_CalibrationParam2_Factory = Device.CreateProperty("CalibrationParam2_Factory", Resources.hidServiceCode, typDoubleCalibrationValueDefault);
      m_prop_CalibrationParam2_Factory.AuditLevel = AuditLevel.Confidential;

      m_prop_CalibrationParam0_Narrow_Slit = Device.CreateProperty("CalibrationParam0_Narrow_Slit", Resources.hidServiceCode, typDoubleCalibrationValue0);
      m_prop_CalibrationParam0_Narrow_Slit.AuditLevel = AuditLevel.Confidential;
      m_prop_CalibrationParam1_Narrow_Slit = Device.CreateProperty("CalibrationParam1_Narrow_Slit", Resources.hidServiceCode, typDoubleCalibrationValue1);
      m_prop_CalibrationParam1_Narrow_Slit.AuditLevel = AuditLevel.Confidential;
      m_prop_CalibrationParam2_Narrow_Slit = Device.CreateProperty("CalibrationParam2_Narrow_Slit", Resources.hidServiceCode, typDoubleCalibrationValueDefault);
      m_prop_CalibrationParam2_Narrow_Slit.AuditLevel = AuditLevel.Confidential;

      m_prop_CalibrationParam0_Wide_Slit = Device.CreateProperty("CalibrationParam0_Wide_Slit", Resources.hidServiceCode, typDoubleCalibrationValue0);
      m_prop_CalibrationParam0_Wide_Slit.AuditLevel = AuditLevel.Confidential;
      m_prop_CalibrationParam1_Wide_Slit = Device.CreateProperty("CalibrationParam1_Wide_Slit", Resources.hidServiceCode, typDoubleCalibrationValue1);
      m_prop_CalibrationParam1_Wide_Slit.AuditLevel = AuditLevel.Confidential;
      m_prop_CalibrationParam2_Wide_Slit = Device.CreateProperty("CalibrationParam2_Wide_Slit", Resources.hidServiceCode, typDoubleCalibrationValueDefault);
      m_prop_CalibrationParam2_Wide_Slit.AuditLevel = AuditLevel.Confidential;

      // data rate
      ITypeDouble typDoubleDataRate;
      double[] typDataRateValues;
      // Three device classes get three rate ranges: the RS variant allows up to 200 Hz, a 100 Hz
      // capable one stops at 100 Hz, and all others stop at 20 Hz.
      if (this.Driver.Cfg.IsRS())
      {
        // Example for the RS branch: a requested 25 Hz is legal here, but the same request is
        // outside the 1 to 20 range used in the last branch.
        typDoubleDataRate = DDK.CreateDouble(1, 200.0, 0);
        typDataRateValues = new double[] { 200.0, 100.0, 50.0, 25.0, 20.0, 10.0, 5.0, 2.0, 1.0 };
      }
      else if (this.Driver.Cfg.Allows100Hz())
      {
        typDoubleDataRate = DDK.CreateDouble(1, 100.0, 0);
        typDataRateValues = new double[] { 100.0, 50.0, 25.0, 20.0, 10.0, 5.0, 2.0, 1.0 };
      }
      else
      {
        typDoubleDataRate = DDK.CreateDouble(1, 20, 0);
        typDataRateValues = new double[] { 20.0, 10.0, 5.0, 2.0, 1.0 };
      }
      // The unit and legal list are set after the branch, so all three configurations get Hertz as
      // their unit and their own list.
      typDoubleDataRate.Unit = unit.PhysUnitName(PhysUnitEnum.Hertz);
      typDoubleDataRate.LegalValues = typDataRateValues;

      m_prop_DataRate = Device.CreateProperty("Data_Collection_Rate", Resources.hidData_Collection_Rate, typDoubleDataRate);
      // 10 Hz is the power-up default rate and is also a member of every legal rate list, so the
      // initial value passes the preflight check.
      m_prop_DataRate.Update(10.0); // update the data rate property with 10 so it is initialized (power-up default)
      // Data rate and slit width use the Error audit level, while the calibration and tuning items
      // above use Confidential.
      m_prop_DataRate.AuditLevel = AuditLevel.Error;
      // Two separate preflight handlers watch the data rate: the rounding check at the end of this
      // file and On_PreflightSetDataRate.
      m_prop_DataRate.OnPreflightSetProperty += m_prop_DataRate_OnPreflightSetProperty;
      m_prop_DataRate.OnSetProperty += On_SetDataRate;
      m_prop_DataRate.OnPreflightSetProperty += On_PreflightSetDataRate;

      // slit width
      ITypeInt typIntSlitWidth = DDK.CreateInt(0, 1);
      typIntSlitWidth.AddNamedValue("Narrow", 0);
      typIntSlitWidth.AddNamedValue("Wide", 1);
      m_prop_SlitWidth = Device.CreateProperty("SlitWidth", Resources.hidSlitWidth, typIntSlitWidth);
      // Starting value 0 is the "Narrow" named value defined above.
      m_prop_SlitWidth.Update(0); // update the slit width property with 0 = narrow so it is initialized (power-up default)
      m_prop_SlitWidth.AuditLevel = AuditLevel.Error;
      m_prop_SlitWidth.OnSetProperty += On_SetSlitWidth;
      m_prop_SlitWidth.OnPreflightSetProperty += On_PreflightSlitWidth;
      m_prop_SlitWidth.ImmediateNotReady = true;
      // The slit width appears in the symbol table only in the RS configuration; in all others it
      // is excluded.
      m_prop_SlitWidth.ExcludeFromSymbolTable = !this.Driver.Cfg.IsRS();

      // DataScale
      ITypeInt typIntDataScale = DDK.CreateInt(1, 65535);
      m_prop_DataScale = Device.CreateProperty("DataScale", Resources.hidDataScale, typIntDataScale);
      m_prop_DataScale.AuditLevel = AuditLevel.Confidential;
      m_prop_DataScale.ExcludeFromSymbolTable = true;

      // StrayLightCorrection
      ITypeInt typIntStrayLightCorrection = DDK.CreateInt(0, 65535);
      m_prop_StrayLightCorrection = Device.CreateProperty("StrayLightCorrection", Resources.hidStrayLightCorrection, typIntStrayLightCorrection);
      m_prop_StrayLightCorrection.AuditLevel = AuditLevel.Confidential;
      m_prop_StrayLightCorrection.OnSetProperty += On_SetStrayLightCorrection;

      // run dark current determination
      m_cmd_RunDarkCurrentDetermination = Device.CreateCommand("RunDarkCurrentDetermination", Resources.hidRunDarkCurrentDetermination);
      m_cmd_RunDarkCurrentDetermination.AuditLevel = AuditLevel.Confidential;
      m_cmd_RunDarkCurrentDetermination.OnCommand += On_RunDarkCurrentDetermination;
      m_cmd_RunDarkCurrentDetermination.ImmediateNotReady = true;

      // sequence preflights
      Device.OnSequenceStart += Device_OnSequenceStart;
      Device.OnSequenceChange += Device_OnSequenceChange;
      Device.OnSequenceEnd += Device_OnSequenceEnd;
    }

    /// <summary>
    /// remove the saved sequence preflight
    /// </summary>
    /// <param name="args">there args</param>
    private void Device_OnSequenceEnd(SequencePreflightEventArgs args)
    {
      // Clearing the reference means that no sequence preflight is held once the sequence ends.
      m_sequencePreflight = null;
    }

    /// <summary>
    /// save the sequence preflight
    /// </summary>
    /// <param name="args">the args</param>
    private void Device_OnSequenceStart(SequencePreflightEventArgs args)
    {
      // enable updating new sequence preflight
      args.SequencePreflight.UpdatesWanted = true;
      // UpdatesWanted is set only here at sequence start; the change handler below stores the new
      // preflight without setting that flag.
      m_sequencePreflight = args.SequencePreflight;
    }

    /// <summary>
    /// update the saved sequence preflight
    /// </summary>
    /// <param name="oldSequenceArgs">the old sequence args</param>
    /// <param name="newSequenceArgs">the new sequence args</param>
    private void Device_OnSequenceChange(SequencePreflightEventArgs oldSequenceArgs, SequencePreflightEventArgs newSequenceArgs)
    { 
      // there is a new sequence preflight
      m_sequencePreflight = newSequenceArgs.SequencePreflight;
    }

    /// <summary>
    /// check sampling rate on preflight
    /// </summary>
    /// <param name="args">the arguments</param>
    private void m_prop_DataRate_OnPreflightSetProperty(SetPropertyEventArgs args)
    {
      
      // The value is checked only when the event carries a double, a non-null new value and a
      // double type with legal values; any other case returns without a message.
      SetDoublePropertyEventArgs droa;
      if ((droa = args as SetDoublePropertyEventArgs) != null)
      {
        if (droa.NewValue != null)
        {
          ITypeDouble typd;
          if ((typd = args.Property.ValueType as ITypeDouble) != null)
          {
            // The loop runs over every legal value without stopping early; one match is enough to
            // make the rate legal.
            bool legal = false;
            foreach (var lv in typd.LegalValues)
            {
              // compare rounded values: allowed rates are derived
              // from the ADC sampling rate and may not match exactly
              if (Math.Round(droa.NewValue.Value, 0, MidpointRounding.AwayFromZero) ==
                Math.Round(lv, 0, MidpointRounding.AwayFromZero))
              {
                legal = true;
              }
            }

            if (!legal)
            {
              // The only result of an unmatched rate is an Info-level audit message; this handler
              // does not change args or the property value.
              Device.AuditMessage(AuditLevel.Info, Resources.ERR_InvalidDCR);
            }
          }
        }
      }
    } 
  }
}
