/*
 * Drives one UV absorbance channel of the detector. Create registers the channel with the DDK and
 * builds its wavelength, bandwidth, reference, filter, autozero and IIR coefficient properties,
 * then hooks their set handlers. Connect must come after Create and seeds the runtime values. Set
 * handlers turn user values into tenths and send them as eight comma-separated slots, with the
 * channel id picking the slot. StorePoint clamps each absorbance sample, optionally runs it
 * through one or two cascaded IIR filters, scales it by the signal factor and hands it to the
 * channel. The preflight handlers adjust Average and Step before a run and raise audit warnings.
 */
using System;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using CmHelpers;
using Mivotor.DAD3000.Properties;
using System.Globalization;

namespace Mivotor.DAD3000
{
	/// <summary>
	/// Both IIR_Filter instances receive this object as their IFilterable owner. Filter,
	/// IirCoefficientsA and IirCoefficientsB are the public members here that expose the filter
	/// setup.
	/// </summary>
	internal class DAD3000_UvChannel : IFilterable
	{
		/// <summary>
		/// The two filters exist from construction, but every property, including the one behind
		/// Filter, stays null until Create runs.
		/// </summary>
		public DAD3000_UvChannel(Driver driver)
		{
			m_driver = driver;
			m_filter1 = new IIR_Filter(this);
			m_filter2 = new IIR_Filter(this);
		}

		/// <summary>
		/// Must run once before Connect or any handler. Device returns m_dev, which is only
		/// assigned further down, so all Device.* calls below depend on this order.
		/// </summary>
		public void Create(IDDK ddk, string deviceName, string signalUnit, double signalFactor, uint channel_id)
		{
			UnitConversion unitConversion = new UnitConversion();

			m_ddk = ddk;

			// These ±5 bounds define both the channel's signal range and the clamp StorePoint
			// applies to every sample.
			m_minAUBL = -5.0;
			m_maxAUBL = +5.0;
			m_signalType = m_ddk.CreateDouble(m_minAUBL, m_maxAUBL, 5);
			m_signalType.Unit = signalUnit;
			m_signalFactor = signalFactor;
			m_dev = m_ddk.CreateChannel(deviceName, Mivotor.DAD3000.Properties.Resources.hidUVchannel, m_signalType);
			m_dev.PhysicalQuantity = "Absorbance";
			m_dev.SetOwner(Driver.Main.Device);
			m_dev.CreateNoiseDriftCalculator(0.1, 3.0, 0.03, 2.0, 2, 0.8, 20.0, 1);

			m_channel_id = channel_id;

			Device.StepProperty.AuditLevel = ~AuditLevel.AuditAll;
			Device.MaxAutoStepProperty.AuditLevel = ~AuditLevel.AuditAll;
			Device.AverageProperty.AuditLevel = ~AuditLevel.AuditAll;
			// expose time factor / divisor, but with fixed values
			Device.TimeStepFactorProperty.DataType.Minimum = 1;
			Device.TimeStepFactorProperty.DataType.Maximum = 1;
			Device.TimeStepFactorProperty.Writeable = false;
			Device.TimeStepDivisorProperty.DataType.Minimum = 10;
			Device.TimeStepDivisorProperty.DataType.Maximum = 10;
			Device.TimeStepDivisorProperty.Writeable = false;

			// wavelength
			ITypeDouble propWavelengthType = m_ddk.CreateDouble(190, 800, 1);
			propWavelengthType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.nanometer);
			m_prop_Wavelength = Device.CreateStandardProperty(StandardPropertyID.Wavelength, propWavelengthType);
			// Default wavelength depends on the channel id. Channel 1 gets 225 nm and channel 8
			// gets 400 nm, both inside the 190–800 range.
			m_prop_Wavelength.Update(200 + 25 * m_channel_id);
			m_prop_Wavelength.OnSetProperty += On_SetWavelength;
			Device.AddPropertyToChannelInfo(m_prop_Wavelength);

			// bandwidth
			ITypeDouble propBandwidthType = m_ddk.CreateDouble(1, 400, 0);
			propBandwidthType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.nanometer);
			m_prop_Bandwidth = Device.CreateStandardProperty(StandardPropertyID.Bandwidth, propBandwidthType);
			m_prop_Bandwidth.Update(1);
			m_prop_Bandwidth.OnSetProperty += On_SetBandwidth;
			Device.AddPropertyToChannelInfo(m_prop_Bandwidth);

			// reference wavelength
			ITypeDouble propReferenceWavelengthType = m_ddk.CreateDouble(190, 800, 1);
			propReferenceWavelengthType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.nanometer);
			// The named value "Off" is 0, which lies below the 190 nm minimum.
			// Task_SetReferenceWavelength sends 0 to the instrument as "*".
			propReferenceWavelengthType.AddNamedValue("Off", 0);
			m_prop_ReferenceWavelength = Device.CreateStandardProperty(StandardPropertyID.ReferenceWavelength, propReferenceWavelengthType);
			m_prop_ReferenceWavelength.Update(0);
			m_prop_ReferenceWavelength.OnSetProperty += On_SetReferenceWavelength;
			Device.AddPropertyToChannelInfo(m_prop_ReferenceWavelength);

			// reference bandwidth
			ITypeDouble propReferenceBandwidthType = m_ddk.CreateDouble(1, 400, 0);
			propReferenceBandwidthType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.nanometer);
			m_prop_ReferenceBandwidth = Device.CreateStandardProperty(StandardPropertyID.ReferenceBandwidth, propReferenceBandwidthType);
			m_prop_ReferenceBandwidth.Update(1);
			m_prop_ReferenceBandwidth.OnSetProperty += On_SetReferenceBandwidth;
			Device.AddPropertyToChannelInfo(m_prop_ReferenceBandwidth);

			ITypeDouble propAURangeType = m_ddk.CreateDouble(0, 1, 6);
			propAURangeType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.AbsorbanceUnit);
			m_prop_AU = Device.CreateProperty("Absorbance", Mivotor.DAD3000.Properties.Resources.hidAbsorbance, propAURangeType);
			m_prop_AU.AuditLevel = ~AuditLevel.AuditAll;

			// Counts are shown divided by 1e8, so the full Int32 range fits with 8 decimals. For
			// example, 2147483647 counts appear as 21.47483647. The AutozeroRefCounts and
			// AutozeroMeasmCounts setters apply the same division.
			ITypeDouble propAutozeroRefCountsRange = m_ddk.CreateDouble(Int32.MinValue / 1e+8, Int32.MaxValue / 1e+8, 8);
			propAutozeroRefCountsRange.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.count);
			m_prop_AutozeroRefCounts = Device.CreateProperty("AutozeroRefCounts", Mivotor.DAD3000.Properties.Resources.hidAutozeroRefCounts, propAutozeroRefCountsRange);
			m_prop_AutozeroRefCounts.AuditLevel = ~AuditLevel.AuditAll;

			ITypeDouble propAutozeroMeasmCountsRange = m_ddk.CreateDouble(Int32.MinValue / 1e+8, Int32.MaxValue / 1e+8, 8);
			propAutozeroMeasmCountsRange.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.count);
			m_prop_AutozeroMeasmCounts = Device.CreateProperty("AutozeroMeasmCounts", Mivotor.DAD3000.Properties.Resources.hidAutozeroMeasmCounts, propAutozeroMeasmCountsRange);
			m_prop_AutozeroMeasmCounts.AuditLevel = ~AuditLevel.AuditAll;

			// All run and data events of the channel route to the handlers in this class.
			Device.OnTransferPreflightToRun += On_PreflightToRun;
			Device.AcquisitionOnCommand.OnCommand += On_AcquisitionOn;
			Device.AcquisitionOnCommand.OnPreflightCommand += OnPreflight_AcquisitionOn;
			Device.AcquisitionOffCommand.OnCommand += On_AcquisitionOff;
			Device.OnDataFinished += On_DataFinished;

			Device.SignalFactorProperty.AuditLevel = ~AuditLevel.AuditAll;
			Device.TimeStepFactorProperty.AuditLevel = ~AuditLevel.AuditAll;
			Device.TimeStepDivisorProperty.AuditLevel = ~AuditLevel.AuditAll;
			Device.AcquisitionStateProperty.AuditLevel = ~AuditLevel.AuditAll;

			// The Average default of 0 is raised to 1 by On_PreflightToRun whenever a run contains
			// AcquisitionOn.
			Device.StepProperty.Update(0.4);
			Device.AverageProperty.Update(0);

			// -1 to 3 covers exactly the named values. StorePoint bypasses filtering for 0, runs
			// both filters for Fourth_Order_Bessel_Cascade, and runs one filter for any other
			// value.
			ITypeInt propFilterType = m_ddk.CreateInt(-1, 3);
			propFilterType.AddNamedValue("UserDefined", -1);
			propFilterType.AddNamedValue("Off", 0);
			propFilterType.AddNamedValue("Lowpass", 1);
			propFilterType.AddNamedValue("2ndOrderBessel", 2);
			propFilterType.AddNamedValue("4thOrderBesselCascaded", 3);
			m_prop_filter = Device.CreateProperty("FilterType", Mivotor.DAD3000.Properties.Resources.hidFilterType, propFilterType);
			m_prop_filter.AuditLevel = ~AuditLevel.AuditAll;
			m_prop_filter.OnSetProperty += On_Filter;

			ITypeDouble propIiRCoefficientsRange = m_ddk.CreateDouble(double.MinValue, double.MaxValue, 12);
			// Each set holds 11 coefficients, a_0..a_10 and b_0..b_10.
			m_prop_iirCoefficientsA = new IDoubleProperty[11];
			m_prop_iirCoefficientsB = new IDoubleProperty[11];

			// don't know why - but coefficients do have to exist in order to set optimization of level 4 ... and can be created later...
			for (int i = 0; i < 11; i++)
			{
				m_prop_iirCoefficientsA[i] = Device.CreateProperty("a_" + i.ToString(), "a_" + i.ToString(), propIiRCoefficientsRange);
				// The coefficients only appear in the symbol table when additional debug info is
				// configured.
				m_prop_iirCoefficientsA[i].ExcludeFromSymbolTable = !Driver.Cfg.IsAdditionalDebugInfoConfigured();                                 // no additional debug info for us
				m_prop_iirCoefficientsA[i].AuditLevel = ~AuditLevel.AuditAll;
				// One handler serves all 22 coefficient properties because it takes the target
				// property from the event args.
				m_prop_iirCoefficientsA[i].OnSetProperty += On_IIRCoefficient; ;
			}

			for (int i = 0; i < 11; i++)
			{
				m_prop_iirCoefficientsB[i] = Device.CreateProperty("b_" + i.ToString(), "b_" + i.ToString(), propIiRCoefficientsRange);
				m_prop_iirCoefficientsB[i].ExcludeFromSymbolTable = !Driver.Cfg.IsAdditionalDebugInfoConfigured();                                 // no additional debug info for us
				m_prop_iirCoefficientsB[i].AuditLevel = ~AuditLevel.AuditAll;
				m_prop_iirCoefficientsB[i].OnSetProperty += On_IIRCoefficient;
			}
		}

		public void Connect()
		{
			// StorePoint divides by this property after multiplying by m_signalFactor. The net
			// scaling is absorbance × 1000 × 1e8, so 0.5 AU is stored as 50,000,000,000.
			Device.SignalFactorProperty.Update(m_signalFactor / 1e+8);
			Device.AcquisitionStateProperty.Update((int)Driver.AcquisitionState.Idle);

			// Connect selects the cascaded filter by default and zeroes every coefficient.
			m_prop_filter.Update((int)Driver.FilterType.Fourth_Order_Bessel_Cascade);

			foreach (var c in m_prop_iirCoefficientsA)
			{
				c.Update(0);
			}

			foreach (var c in m_prop_iirCoefficientsB)
			{
				c.Update(0);
			}
		}

		public void Disconnect()
		{
		}

		// property handlers (they cannot be located in Driver due to the Chromeleon design)
		void On_SetReferenceWavelength(SetPropertyEventArgs e)
		{
			// Decimals 1 sends the value in tenths, so 254 nm becomes 2540. The property itself is
			// not updated here.
			Task_SetReferenceWavelength(Int32FromDoubleEventArgs(e, 1));
		}

		void On_SetReferenceBandwidth(SetPropertyEventArgs e)
		{
			// When FirmwareLess107() is true, the value is only stored in the property and nothing
			// is sent. Otherwise it goes to the instrument in tenths.
			if (Driver.Main.FirmwareLess107())
				m_prop_ReferenceBandwidth.Update(DoubleFromDoubleEventArgs(e));
			else
				Task_SetReferenceBandwidth(Int32FromDoubleEventArgs(e, 1));
		}

		void On_SetWavelength(SetPropertyEventArgs e)
		{
			Task_SetWavelength(Int32FromDoubleEventArgs(e, 1));
		}

		void On_SetBandwidth(SetPropertyEventArgs e)
		{
			if (Driver.Main.FirmwareLess107())
				m_prop_Bandwidth.Update(DoubleFromDoubleEventArgs(e));
			else
				Task_SetBandwidth( Int32FromDoubleEventArgs(e,1));
		}

		void On_Filter(SetPropertyEventArgs e)
		{
			// The filter type is only kept in the property. StorePoint reads it on every sample,
			// and no instrument command is involved.
			m_prop_filter.Update(Int32FromIntEventArgs(e));
		}

		void On_IIRCoefficient(SetPropertyEventArgs e)
		{
			// The `as` cast yields null for non-double properties, which are then ignored.
			IDoubleProperty coef = e.Property as IDoubleProperty;
			if (coef != null)
			{
				coef.Update(DoubleFromDoubleEventArgs(e));
			}
		}

		private static double DoubleFromDoubleEventArgs(SetPropertyEventArgs e)
		{
			// Must only receive double-property args, since a null cast result would fail on
			// NewValue. An undefined value raises an ArgumentException.
			SetDoublePropertyEventArgs evtArgs = e as SetDoublePropertyEventArgs;
			if (!evtArgs.NewValue.HasValue)
				throw new ArgumentException(Resources.ae_internalError_expressionHasUndefinedValue);
			return evtArgs.NewValue.Value;
		}

		private static int Int32FromDoubleEventArgs(SetPropertyEventArgs e, int decimals)
		{
			SetDoublePropertyEventArgs evtArgs = e as SetDoublePropertyEventArgs;
			if (!evtArgs.NewValue.HasValue)
				throw new ArgumentException(Resources.ae_internalError_expressionHasUndefinedValue);

			// Rounds away from zero to the given decimals, then scales and truncates to int. With
			// decimals 1, 254.0 becomes 2540 and 4 becomes 40.
			return (int)(Math.Round(evtArgs.NewValue.Value, decimals, MidpointRounding.AwayFromZero) * Math.Pow(10.0, decimals));
		}

		private static int Int32FromIntEventArgs(SetPropertyEventArgs e)
		{
			SetIntPropertyEventArgs evtArgs = e as SetIntPropertyEventArgs;
			if (!evtArgs.NewValue.HasValue)
				throw new ArgumentException(Resources.ae_internalError_expressionHasUndefinedValue);

			return evtArgs.NewValue.Value;
		}
		// end of property handlers

		// command handlers (they cannot be located in Driver, due to the Chromeleon design)
		void On_AcquisitionOn(CommandEventArgs e)
		{
			// Clearing the filter state and recomputing the coefficients before StartChannel keeps
			// samples from a previous run out of the new one.
			m_filter1.Reset_IIR();
			m_filter2.Reset_IIR();
			RecalculateCoefficients();
			Driver.StartChannel(e.RetentionTime, this);     // does not have to be done for every channel!
		}

		internal void RecalculateCoefficients()
		{
			// Both passes use the same response time and data collection rate. Reading .Value
			// fails if either is unset.
			m_filter1.CalculateCoefficientsForPass1(Driver.Main.ResponseTimeS.Value, Driver.Main.DataCollectionRateHz.Value);
			m_filter2.CalculateCoefficientsForPass2(Driver.Main.ResponseTimeS.Value, Driver.Main.DataCollectionRateHz.Value);
		}

		void On_AcquisitionOff(CommandEventArgs e)
		{
		}

		void On_DataFinished(DataFinishedEventArgs e)
		{
			// Only the channel registered as the diagnostics acquisition channel also stops
			// diagnostics. StopChannel runs for every channel.
			if (this == Driver.Diagnostics.AcqChannel)
			{
				Driver.Diagnostics.StopDiagAcqChannel(e.DataFinishedTime, this);
			}
			Driver.StopChannel(this);                       // does have to be done for every channel
		}
		// command handlers (they cannot be located in Driver, due to the Chromeleon design)

		private void Task_SetReferenceWavelength(int newReference)
		{
			// A reference of 0, meaning "Off", is sent as "*" instead of a number.
			string value = newReference.ToString(CultureInfo.InvariantCulture);
			if (newReference == 0)
				value = "*";
			// The instrument takes eight comma-separated fields, one per channel, and only this
			// channel's field is filled. For example, channel 3 with 2540 sends ",,2540,,,,,". Ids
			// outside 1..8 throw.
			switch (m_channel_id)
			{
				case 1: Driver.Main.TaskSend("Reference", value + ",,,,,,,"); break;
				case 2: Driver.Main.TaskSend("Reference", "," + value + ",,,,,,"); break;
				case 3: Driver.Main.TaskSend("Reference", ",," + value + ",,,,,"); break;
				case 4: Driver.Main.TaskSend("Reference", ",,," + value + ",,,,"); break;
				case 5: Driver.Main.TaskSend("Reference", ",,,," + value + ",,,"); break;
				case 6: Driver.Main.TaskSend("Reference", ",,,,," + value + ",,"); break;
				case 7: Driver.Main.TaskSend("Reference", ",,,,,," + value + ","); break;
				case 8: Driver.Main.TaskSend("Reference", ",,,,,,," + value); break;
				default: throw new ArgumentException(Resources.ae_taskSetReference_improperChannelId);
			}
		}

		private void Task_SetReferenceBandwidth(int newBandwidth)
		{
			string value = newBandwidth.ToString(CultureInfo.InvariantCulture);
			// Same slot layout as the reference wavelength, but with no "*" mapping, so 0 is sent
			// as "0".
			switch (m_channel_id)
			{
				case 1: Driver.Main.TaskSend("Reference.BandWidth", value + ",,,,,,,"); break;
				case 2: Driver.Main.TaskSend("Reference.BandWidth", "," + value + ",,,,,,"); break;
				case 3: Driver.Main.TaskSend("Reference.BandWidth", ",," + value + ",,,,,"); break;
				case 4: Driver.Main.TaskSend("Reference.BandWidth", ",,," + value + ",,,,"); break;
				case 5: Driver.Main.TaskSend("Reference.BandWidth", ",,,," + value + ",,,"); break;
				case 6: Driver.Main.TaskSend("Reference.BandWidth", ",,,,," + value + ",,"); break;
				case 7: Driver.Main.TaskSend("Reference.BandWidth", ",,,,,," + value + ","); break;
				case 8: Driver.Main.TaskSend("Reference.BandWidth", ",,,,,,," + value); break;
				default: throw new ArgumentException(Resources.ae_taskSetReference_improperChannelId);
			}
		}

		private void Task_SetWavelength(int newWavelength)
		{
			string value = newWavelength.ToString(CultureInfo.InvariantCulture);
			// Same eight-slot layout, sent under "Wavelength".
			switch (m_channel_id)
			{
				case 1: Driver.Main.TaskSend("Wavelength", value + ",,,,,,,"); break;
				case 2: Driver.Main.TaskSend("Wavelength", "," + value + ",,,,,,"); break;
				case 3: Driver.Main.TaskSend("Wavelength", ",," + value + ",,,,,"); break;
				case 4: Driver.Main.TaskSend("Wavelength", ",,," + value + ",,,,"); break;
				case 5: Driver.Main.TaskSend("Wavelength", ",,,," + value + ",,,"); break;
				case 6: Driver.Main.TaskSend("Wavelength", ",,,,," + value + ",,"); break;
				case 7: Driver.Main.TaskSend("Wavelength", ",,,,,," + value + ","); break;
				case 8: Driver.Main.TaskSend("Wavelength", ",,,,,,," + value); break;
				default: throw new ArgumentException(Resources.ae_taskSetWavelength_improperChannelId);
			}
		}

		private void Task_SetBandwidth(int newBandwidth)
		{
			string value = newBandwidth.ToString(CultureInfo.InvariantCulture);
			// Same eight-slot layout, sent under "Wavelength.BandWidth".
			switch (m_channel_id)
			{
				case 1: Driver.Main.TaskSend("Wavelength.BandWidth", value + ",,,,,,,"); break;
				case 2: Driver.Main.TaskSend("Wavelength.BandWidth", "," + value + ",,,,,,"); break;
				case 3: Driver.Main.TaskSend("Wavelength.BandWidth", ",," + value + ",,,,,"); break;
				case 4: Driver.Main.TaskSend("Wavelength.BandWidth", ",,," + value + ",,,,"); break;
				case 5: Driver.Main.TaskSend("Wavelength.BandWidth", ",,,," + value + ",,,"); break;
				case 6: Driver.Main.TaskSend("Wavelength.BandWidth", ",,,,," + value + ",,"); break;
				case 7: Driver.Main.TaskSend("Wavelength.BandWidth", ",,,,,," + value + ","); break;
				case 8: Driver.Main.TaskSend("Wavelength.BandWidth", ",,,,,,," + value); break;
				default: throw new ArgumentException(Resources.ae_taskSetWavelength_improperChannelId);
			}
		}

		void On_PreflightToRun(PreflightEventArgs e)
		{
			bool hasAcquisitionCmd = false;
			bool hasStepChanges = false;
			// Scans the whole program once to learn whether it starts acquisition and whether it
			// assigns Step explicitly.
			foreach (IProgramStep step in e.RunContext.ProgramSteps)
			{
				var cmdStep = step as ICommandStep;
				if (cmdStep != null && cmdStep.Command == Device.AcquisitionOnCommand)
				{
					hasAcquisitionCmd = true;
				}

				var assignmentStep = step as IPropertyAssignmentStep;
				if (assignmentStep != null && assignmentStep.Value.Property == Device.StepProperty)
				{
					hasStepChanges = true;
				}
			}

			if (hasAcquisitionCmd)
			{
				// An Average of 0 is raised to 1 and logged whenever acquisition is started.
				if (Device.AverageProperty.Value == 0)
				{
					Device.AverageProperty.Update(1);
					Device.AverageProperty.LogValue();
				}

				if (!hasStepChanges)
				{
					// Step is only aligned to 1/DCR when the program doesn't set Step itself. A
					// null DCR gives a null step and is skipped.
					double? dcr_Hz = Driver.Main.Preflight_DCR(e.RunContext);
					double? recommendedStep = 1 / dcr_Hz;
					if (recommendedStep.HasValue)
					{
						// The comparison uses truncated hundredths. A DCR of 2.5 Hz gives 0.4,
						// which matches the default 40 = 40, so nothing changes. A DCR of 5 Hz
						// gives 0.2, so Step is updated and logged.
						if (((int)(recommendedStep.Value * 100)) != (int)(Device.StepProperty.Value * 100))
						{
							Device.StepProperty.Update(recommendedStep.Value);
							Device.StepProperty.LogValue();
						}
					}
				}
			}
		}

		void OnPreflight_AcquisitionOn(CommandEventArgs e)
		{
			double? dcr_Hz = Driver.Main.Preflight_DCR(e.RunContext);
			double? recommendedStep = 1 / dcr_Hz;
			var tracker = new PreflightTracker(e.RunContext);
			var step = tracker.AssignedValue(Device.StepProperty);
			// Warns when the assigned Step is coarser than 1/DCR. For example, 10 Hz recommends
			// 0.1, so a Step of 0.4 triggers the message.
			if (step.HasValue && recommendedStep.HasValue && step > recommendedStep)
			{
				Device.AuditMessage(AuditLevel.AuditRecommended, Resources.recommended_Step);
			}
			var state = tracker.CurrentValue(Driver.Main.m_prop_acqState);
			// Raises a warning when AcquisitionOn appears in a manual run while the acquisition
			// state is Analyzing.
			bool manualRun = (state == (int)Driver.AcquisitionState.Analyzing) && e.RunContext.IsManual;
			if (manualRun)
			{
				Device.AuditMessage(AuditLevel.AuditRecommended, Resources.Cannot_change_nof_channels_while_acq);
			}
		}

		internal void StorePoint(int timeStampMs, double absorption)
		{
			// NaN and infinities become the upper bound, and other values are clamped to ±5. For
			// example, -7 becomes -5.
			if (Double.IsNaN(absorption) || Double.IsInfinity(absorption))
				absorption = m_maxAUBL;

			if (absorption < m_minAUBL)
				absorption = m_minAUBL;

			if (absorption > m_maxAUBL)
				absorption = m_maxAUBL;

			DataPointInt64[] dataPoints = new DataPointInt64[1];
			// The unfiltered path is taken when Filter is 0 or the response time is 0. Timestamps
			// are multiplied by 1,000,000, so 1500 ms becomes 1,500,000,000.
			if (Filter == 0 || Driver.Main.ResponseTimeS.Value == 0.0)
			{
				dataPoints[0] = new DataPointInt64(((Int64)timeStampMs * 1000L) * 1000L, (Int64)((absorption * 1000 * m_signalFactor) / Device.SignalFactorProperty.Value));
			}
			else
			{
				// The filter input is already multiplied by 1000 and m_signalFactor. Division by
				// SignalFactorProperty happens only after filtering.
				DoubleDataPoint inputValue = new DoubleDataPoint(timeStampMs, absorption * 1000 * m_signalFactor);
				DoubleDataPoint[] outputValue = new DoubleDataPoint[2];
				// No point is stored until the first filter returns true; until then the sample
				// is skipped and nothing is handed to UpdateDataEx.
				if (m_filter1.Next_IIR(inputValue, out outputValue[0]))
				{
					// The first-pass output is kept. For the cascade it is replaced only when the
					// second filter also returns a point.
					dataPoints[0] = new DataPointInt64(outputValue[0].Retention * 1000L * 1000L, (Int64)(outputValue[0].Data / Device.SignalFactorProperty.Value));

					if (this.Filter == (int)Driver.FilterType.Fourth_Order_Bessel_Cascade)
					{
						if (m_filter2.Next_IIR(outputValue[0], out outputValue[1]))
						{
							dataPoints[0] = new DataPointInt64(outputValue[1].Retention * 1000L * 1000L, (Int64)(outputValue[1].Data / Device.SignalFactorProperty.Value));
						}
					}
				}
				else
					return;
			}
			if (!Double.IsNaN((Double)dataPoints[0].Data) && !Double.IsInfinity((Double)dataPoints[0].Data))
			{
				Device.UpdateDataEx(dataPoints);	// data is buffered every 10 sec and persisted in the CmSymbolServerlog.txt file
													// when the customer selects the Debug.Region in Chromio.
			}
		}

		internal bool isAcqRunning()
		{
			// Any state other than Idle counts as running. The double .Value fails if the property
			// is unset.
			return Device.AcquisitionStateProperty.Value.Value != (int)Driver.AcquisitionState.Idle;
		}

		internal IChannel Device
		{
			get { return m_dev; }
		}

		internal Driver Driver
		{
			get { return m_driver; }
		}

		/// <summary>
		/// Setting the value updates the property and then always calls
		/// Driver.UpdateAutozeroCounts.
		/// </summary>
		internal double? ReferenceWavelength
		{
			get { return m_prop_ReferenceWavelength.Value; }
			set
			{
				m_prop_ReferenceWavelength.Update(value);
				Driver.UpdateAutozeroCounts();
			}
		}

		/// <summary>
		/// Exposes the property object itself, not just its value.
		/// </summary>
		internal IDoubleProperty PropReference
		{
			get { return m_prop_ReferenceWavelength; }
		}

		/// <summary>
		/// Like ReferenceWavelength, every set also calls Driver.UpdateAutozeroCounts.
		/// </summary>
		internal double? ReferenceBandwidth
		{
			get { return m_prop_ReferenceBandwidth.Value; }
			set
			{
				m_prop_ReferenceBandwidth.Update(value);
				Driver.UpdateAutozeroCounts();
			}
		}

		/// <summary>
		/// Every set also calls Driver.UpdateAutozeroCounts.
		/// </summary>
		internal double? Wavelength
		{
			get { return m_prop_Wavelength.Value; }
			set
			{
				m_prop_Wavelength.Update(value);
				Driver.UpdateAutozeroCounts();
			}
		}

		internal IDoubleProperty PropWavelength
		{
			get { return m_prop_Wavelength; }
		}

		/// <summary>
		/// Every set also calls Driver.UpdateAutozeroCounts.
		/// </summary>
		internal double? Bandwidth
		{
			get { return m_prop_Bandwidth.Value; }
			set
			{
				m_prop_Bandwidth.Update(value);
				Driver.UpdateAutozeroCounts();
			}
		}

		/// <summary>
		/// The field keeps the full count, while the property shows it divided by 1e8 to match its
		/// range.
		/// </summary>
		internal double AutozeroMeasmCounts
		{
			get { return m_autozeroMeasmCounts; }
			set
			{
				m_autozeroMeasmCounts = value;
				m_prop_AutozeroMeasmCounts.Update(m_autozeroMeasmCounts / 1e+8);
			}
		}

		/// <summary>
		/// Same split as AutozeroMeasmCounts: the full count in the field, the count divided by 1e8
		/// in the property.
		/// </summary>
		internal double AutozeroRefCounts
		{
			get { return m_autozeroRefCounts; }
			set
			{
				m_autozeroRefCounts = value;
				m_prop_AutozeroRefCounts.Update(m_autozeroRefCounts / 1e+8);
			}
		}

		private Mivotor.Torrerix.DDK.IDDK m_ddk;
		private IChannel m_dev;
		private Driver m_driver;
		/// <summary>
		/// Picks the slot in the Task_* commands, where only 1..8 are accepted, and the default
		/// wavelength.
		/// </summary>
		private uint m_channel_id;
		/// <summary>
		/// The raw factor from Create. Connect publishes it divided by 1e8, and StorePoint
		/// multiplies by it.
		/// </summary>
		private double m_signalFactor;
		private ITypeDouble m_signalType;
		private IDoubleProperty m_prop_ReferenceWavelength;
		private IDoubleProperty m_prop_Wavelength;
		private IDoubleProperty m_prop_ReferenceBandwidth;
		private IDoubleProperty m_prop_Bandwidth;
		private IIntProperty m_prop_filter;
		private IDoubleProperty[] m_prop_iirCoefficientsA;
		private IDoubleProperty[] m_prop_iirCoefficientsB;
		private IDoubleProperty m_prop_AU;
		private IDoubleProperty m_prop_AutozeroMeasmCounts;
		private IDoubleProperty m_prop_AutozeroRefCounts;
		private double m_autozeroMeasmCounts;
		private double m_autozeroRefCounts;
		/// <summary>
		/// Pass one of the filter, used for every filtered mode.
		/// </summary>
		private IIR_Filter m_filter1;
		/// <summary>
		/// Pass two, used only for Fourth_Order_Bessel_Cascade.
		/// </summary>
		private IIR_Filter m_filter2;
		/// <summary>
		/// Absorbance bounds (±5) set in Create and applied to every sample.
		/// </summary>
		private double m_minAUBL;
		private double m_maxAUBL;

		/// <summary>
		/// StorePoint reads this on every sample to choose no filter, one pass or the cascade.
		/// </summary>
		public int? Filter
		{
			get { return m_prop_filter.Value; }
		}

		/// <summary>
		/// Returns the array itself, so callers share the 11 property objects created in Create.
		/// </summary>
		public IDoubleProperty[] IirCoefficientsA
		{
			get { return m_prop_iirCoefficientsA; }
		}

		/// <summary>
		/// Returns the array itself, so callers share the 11 property objects created in Create.
		/// </summary>
		public IDoubleProperty[] IirCoefficientsB
		{
			get { return m_prop_iirCoefficientsB; }
		}
	}
}
