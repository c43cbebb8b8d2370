/*
 * Exposes one current-measuring detector signal as a chromatography channel and turns user
 * settings into detector commands. Create builds the channel, its fixed time-step settings, event
 * handlers and five extra properties (filter constant, gain range, offset, flow state, power
 * function). Each property's set handler stores the new value in a matching m_new_* field. On_Sync
 * later sends the pending values and clears them, except the power function, which is sent at
 * once. During acquisition, Driver.Comm delivers samples to StorePoint, which clamps and scales
 * them and stamps them relative to the acquisition-on time.
 */
using System;
using System.Globalization;

using Mivotor.Torrerix.Symbols;

using Mivotor.CoronaVeo;

using D = Mivotor.Common.PhysicalUnits;


namespace Mivotor.CoronaVeo
{
    /// <summary>
    /// The channel and all its properties exist only after Create has run, so Connect, StorePoint
    /// and the property setters rely on it having been called.
    /// </summary>
    internal class Corona_CadChannel
    {


        internal IChannel Device { get { return m_dev; } }
        internal Driver Driver { get { return m_driver; } }



        /// <summary>
        /// Only stores the driver and builds the timestamp helper; the channel itself is made in
        /// Create.
        /// </summary>
        public Corona_CadChannel(Driver driver)
        {
            m_driver = driver;
            m_timeStampFixer = new TimeStampFixer();
        }


        /// <summary>
        /// Must run once before any other member, because every handler and setter reads m_dev,
        /// m_ddk or the property fields assigned here.
        /// </summary>
        public void Create(Mivotor.Torrerix.DDK.IDDK ddk, string deviceName, string signalUnit, Double signalFactor)
        {
            m_userCfgSignalFactor = signalFactor;

            // Signal values are limited to SignalMinimum..SignalMaximum, the same bounds
            // StorePoint clamps to.
            m_signalType = ddk.CreateDouble(SignalMinimum, SignalMaximum, 3);

            m_signalType.Unit = signalUnit;

            // The factor published to the device combines a fixed constant with the configured
            // factor and is sent in Connect, while StorePoint applies the configured factor alone
            // to each sample.
            m_signalFactor = 9.313225746154785e-07 * signalFactor;

            m_dev = ddk.CreateChannel(
                deviceName,
                Properties.Resources.hidCADchannel,
                (ITypeDouble)m_signalType);


            m_dev.NeedsIntegration = true;

            m_dev.PhysicalQuantity = "Current";

            m_dev.SetOwner(Driver.Main.Device);

            m_dev.CreateNoiseDriftCalculator(0.1, 3, 0.03, 0.5, 2, 0.8, 20, 1);


            // m_ddk must be set before CreateSignalItems at the end of this method, which builds
            // its property types through it.
            m_ddk = ddk;

            // Minimum and maximum are equal and the properties are read-only, so users cannot
            // change the time step; only SetEffectiveDCR writes these values.
            Device.TimeStepFactorProperty.DataType.Minimum = 1;
            Device.TimeStepFactorProperty.DataType.Maximum = 1;
            Device.TimeStepFactorProperty.Writeable = false;
            Device.TimeStepDivisorProperty.DataType.Minimum = 10;
            Device.TimeStepDivisorProperty.DataType.Maximum = 10;
            Device.TimeStepDivisorProperty.Writeable = false;

            // Control flow for a run: preflight checks, then AcquisitionOn starts the channel
            // through Driver.Comm, DataFinished stops it, and OnSync pushes pending settings.
            Device.OnTransferPreflightToRun += On_PreflightToRun;
            Device.AcquisitionOnCommand.OnCommand += On_AcquisitionOn;
            Device.AcquisitionOnCommand.OnPreflightCommand += OnPreflight_AcquisitionOn;
            Device.AcquisitionOffCommand.OnCommand += On_AcquisitionOff;
            Device.AcquisitionOffCommand.OnPreflightCommand += OnPreflight_AcquisitionOff;
            Device.OnDataFinished += On_DataFinished;

            Device.OnSync += On_Sync;

            Device.SignalFactorProperty.AuditLevel = AuditLevel.Service;
            Device.TimeStepFactorProperty.AuditLevel = AuditLevel.Service;
            Device.TimeStepDivisorProperty.AuditLevel = AuditLevel.Service;


            Device.AcquisitionStateProperty.AuditLevel = AuditLevel.Service;

            // Initialized for recommendation in PreflightAcquisitionOn().
            Device.StepProperty.Update(0.4);		// Default value of 0.1 sec would cause initial selection conflict (0.1 AND 0.5).
            // An average of 0 is what On_PreflightToRun looks for before switching averaging on.
            Device.AverageProperty.Update(0);

            CreateSignalItems();
        } // End of Create() Cor_Main channel.





        /// <summary>
        /// Each property follows the same pattern: create the type, attach handlers, set a default
        /// with Update.
        /// </summary>
        void CreateSignalItems()
        {
            ITypeDouble responsetimeType = m_ddk.CreateDouble(0.1, 10, 1);
            responsetimeType.Unit = D.GetNonLocalizedName(D.Unit.Second);
            // The order of these seconds values matches the index mapping in
            // On_SetFilterConstantCad, On_Sync and FilterIndexCad, where 3.6 is index 7.
            responsetimeType.LegalValues = new double[] { 0.1, 0.2, 0.5, 1, 2, 5, 10, 3.6 };
            m_prop_FilterConstantCad =
                Device.CreateProperty("FilterConstant", Properties.Resources.hidFilterConstant, responsetimeType);
            m_prop_FilterConstantCad.AuditLevel = AuditLevel.Normal;
            m_prop_FilterConstantCad.OnPreflightSetProperty += On_PreflightSetFilterConstantCad;
            m_prop_FilterConstantCad.OnSetProperty += On_SetFilterConstantCad;
            // The default 5 s corresponds to filter index 5 in the download string.
            m_prop_FilterConstantCad.Update(5);


            ITypeInt cadrangeType = m_ddk.CreateInt(9, 17);   // 17=>0x11= not in integer series 
            cadrangeType.AddNamedValue("1pA", 9);
            cadrangeType.AddNamedValue("2pA", 10);
            cadrangeType.AddNamedValue("5pA", 11);
            cadrangeType.AddNamedValue("10pA", 12);
            cadrangeType.AddNamedValue("20pA", 13);
            cadrangeType.AddNamedValue("50pA", 14);
            cadrangeType.AddNamedValue("100pA", 15);
            cadrangeType.AddNamedValue("200pA", 16);
            cadrangeType.AddNamedValue("500pA", 17);
            // The integer value itself (9..17) is sent as the range field of the download command;
            // the names are only display labels.
            m_prop_GainRangeCad =
                Device.CreateProperty("GainRange", Properties.Resources.hidGainRange, cadrangeType);
            m_prop_GainRangeCad.AuditLevel = AuditLevel.Expert;
            m_prop_GainRangeCad.Update(15);			// 100 pA
            m_prop_GainRangeCad.OnSetProperty += new SetPropertyEventHandler(On_SetGainRangeCad);

            // Offset is stored as a double but sent as is, so 12.5 becomes "12.5" in the download
            // string.
            ITypeDouble OffsetType = m_ddk.CreateDouble(-50.0, 50.0, 0);     // Value in % [-50%..50%]
            OffsetType.Unit = D.GetNonLocalizedName(D.Unit.Percent);
            m_prop_Offset =
                Device.CreateProperty("Offset", Properties.Resources.hidOffset, OffsetType);
            m_prop_Offset.AuditLevel = AuditLevel.Service;
            m_prop_Offset.Update(0);
            m_prop_Offset.OnSetProperty += new SetPropertyEventHandler(On_SetOffset);


            ITypeInt flowstateIntype = m_ddk.CreateInt(0, 1);
            flowstateIntype.AddNamedValue("Off", 0);
            flowstateIntype.AddNamedValue("On", 1);
            m_prop_DetectorFlowState =
                Device.CreateProperty("DetectorFlowState", Properties.Resources.hidDetectorFlowState, flowstateIntype);
            m_prop_DetectorFlowState.OnSetProperty += On_SetDetectorFlowState;
            m_prop_DetectorFlowState.Update(1);
            m_prop_DetectorFlowState.AuditLevel = AuditLevel.Normal;
            // The flow state property is hidden from the symbol table when the configuration
            // reports the SD model.
            m_prop_DetectorFlowState.ExcludeFromSymbolTable = Driver.Cfg.IsCoronaVeoSD();

            ITypeDouble powerfunctionIntype = m_ddk.CreateDouble(0.67, 2.0, 2);
            m_prop_powerFunction =
                Device.CreateProperty("PowerFunction", Properties.Resources.hidPowerFunction, powerfunctionIntype);
            m_prop_powerFunction.OnSetProperty += On_SetPowerFunction;
            m_prop_powerFunction.Update(1.0f);
            m_prop_powerFunction.AuditLevel = AuditLevel.Advanced;
            // Changing the power function makes the instrument not ready at once rather than on
            // the next sync.
            m_prop_powerFunction.ImmediateNotReady = true;  // For Offline's Instrument method (COR_OL_N03924).
        }


        /// <summary>
        /// Publishes the combined signal factor and resets the acquisition state to 0, which
        /// isAcqRunning reads as not running.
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
        /// Resets the first-sample reference so StorePoint takes the next sample as time zero, and
        /// converts the command's retention time from hundredths of a second to ms, e.g. 150
        /// hundredths give 1500 ms.
        /// </summary>
        private void On_AcquisitionOn(Mivotor.Torrerix.Symbols.CommandEventArgs e)
        {
            m_firstDataTimeStampMs = 0;
            m_AcqOnTimeMs = e.RetentionTime.HundredthSeconds * 10;
            Driver.Comm.StartChannel(this);
        }



        private void On_AcquisitionOff(Mivotor.Torrerix.Symbols.CommandEventArgs e)
        {
        }


        /// <summary>
        /// Stopping happens when data is finished, not in On_AcquisitionOff, which does nothing.
        /// </summary>
        private void On_DataFinished(Mivotor.Torrerix.Symbols.DataFinishedEventArgs e)
        {
            Driver.Comm.StopChannel(this);
        }


        /// <summary>
        /// A value outside the legal list raises an error audit; an undefined value makes
        /// DoubleFromDoubleEventArgs throw, and that is reported as a warning instead.
        /// </summary>
        private void On_PreflightSetFilterConstantCad(Mivotor.Torrerix.Symbols.SetPropertyEventArgs e)
        {
            try
            {
                double value = DoubleFromDoubleEventArgs(e);
                if (value == 0.1) { return; }
                if (value == 0.2) { return; }
                if (value == 0.5) { return; }
                if (value == 1) { return; }
                if (value == 2) { return; }
                if (value == 5) { return; }
                if (value == 10) { return; }
                if (value == 3.6) { return; }

                Device.AuditMessage(AuditLevel.Error, Properties.Resources.err_invalid_filter);

            }
            catch (Exception)
            {

                Device.AuditMessage(AuditLevel.Warning, Properties.Resources.warn_missingValue);
            }
        }


        /// <summary>
        /// Only records the filter index; the download command is built later in On_Sync.
        /// </summary>
        private void On_SetFilterConstantCad(Mivotor.Torrerix.Symbols.SetPropertyEventArgs e)
        {
            double value = DoubleFromDoubleEventArgs(e);

            if (value == 0.1) { m_new_FilterIndexCad = 0; }
            if (value == 0.2) { m_new_FilterIndexCad = 1; }
            if (value == 0.5) { m_new_FilterIndexCad = 2; }
            if (value == 1) { m_new_FilterIndexCad = 3; }
            if (value == 2) { m_new_FilterIndexCad = 4; }
            if (value == 5) { m_new_FilterIndexCad = 5; }
            if (value == 10) { m_new_FilterIndexCad = 6; }
            if (value == 3.6) { m_new_FilterIndexCad = 7; }


            if (!m_new_FilterIndexCad.HasValue)
            {
                Device.AuditMessage(AuditLevel.Error, Properties.Resources.err_invalid_filter);
            }
        }


        /// <summary>
        /// The pending gain range makes On_Sync send a CAD:DOWNLOAD command.
        /// </summary>
        private void On_SetGainRangeCad(Mivotor.Torrerix.Symbols.SetPropertyEventArgs e)
        {
            m_new_GainRangeCad = Int32FromIntEventArgs(e);
        }


        /// <summary>
        /// Offset is read straight from the property in On_Sync, so no pending value is stored
        /// here.
        /// </summary>
        private void On_SetOffset(Mivotor.Torrerix.Symbols.SetPropertyEventArgs e)
        {
            // Real action happens in On_Sync().
        }


        /// <summary>
        /// On the next sync a pending flow state is sent as a SYSTEM:FLOW command.
        /// </summary>
        private void On_SetDetectorFlowState(Mivotor.Torrerix.Symbols.SetPropertyEventArgs e)
        {
            m_new_DetectorFlowState = Int32FromIntEventArgs(e);
        }




        private void On_SetPowerFunction(Mivotor.Torrerix.Symbols.SetPropertyEventArgs args)
        {
            // COR_OL_N03803 allows effectively to setup "Waiting for detector" time for offline analysis.
            // In addition "powerfactor" should be known to correspondent firmware to be able to 
            //   calculate correct detector power supply mode (it can be just fixed or equation based).
            double value = DoubleFromDoubleEventArgs(args);
            // Values outside the property range 0.67..2.0 are not sent; accepted values are
            // formatted invariantly, e.g. 1.25 becomes "1.25".
            if (value >= 0.67 && value <= 2.0)
            {
                Driver.Main.TaskSend("SYSTEM:REMOTE,POWERFACTOR", value.ToString(CultureInfo.InvariantCulture));
            }
        }


        /// <summary>
        /// Scans every program step, and if any is this channel's AcquisitionOn command and
        /// averaging is still 0, turns averaging on and logs the new value.
        /// </summary>
        void On_PreflightToRun(PreflightEventArgs e)
        {
            bool haveAcquisitionOn = false;
            foreach (IProgramStep ps in e.RunContext.ProgramSteps)
            {
                ICommandStep commandStep = ps as ICommandStep;
                if (commandStep != null && commandStep.Command == Device.AcquisitionOnCommand)
                {
                    haveAcquisitionOn = true;
                }
            }

            if (haveAcquisitionOn)
            {
                // Users might not see our recommendation to enable averaging;
                // handle it here.
                if (Device.AverageProperty.Value == 0)
                {
                    Device.AverageProperty.Update(1);
                    Device.AverageProperty.LogValue();
                }
            }
        }


        /// <summary>
        /// Checks the step assigned in the program against the rate reported by Driver.Main.
        /// </summary>
        private void OnPreflight_AcquisitionOn(Mivotor.Torrerix.Symbols.CommandEventArgs e)
        {
            var pft = new PreflightTracker(e.RunContext);
            var dcr = Driver.Main.Preflight_DCR(e.RunContext);

            //////////////////////////////////////////////////////////////
            // Handle sampling frequency
            // The available sampling rates are discrete and must be picked
            //   carefully by the user
            double? recommended = 1 / dcr;
            // Example: a dcr of 5 gives a recommended step of 0.2 s, so an assigned step of 0.4 s
            // raises the error, while 0.2 s or less passes.
            var steppedValue = pft.AssignedValue(Device.StepProperty);
            if (steppedValue != null && recommended != null && steppedValue > recommended)
            {
                Device.AuditMessage(AuditLevel.Error,
                    Properties.Resources.recommended_Step);
            }
            // End of sampling frequency check
            //////////////////////////////////////////////////////////////
        }


        private void OnPreflight_AcquisitionOff(Mivotor.Torrerix.Symbols.CommandEventArgs e)
        {
        }


        /// <summary>
        /// Called for each sample during acquisition; converts, clamps, scales and timestamps one
        /// point and hands it to the channel.
        /// </summary>
        internal void StorePoint(int timeStampMs, double dataAmpere)
        {
            // Example: 2.5e-11 A becomes 25; a result below -500 or above 500 is clamped to that
            // bound.
            double fA = dataAmpere * 1e12;
            if (fA < SignalMinimum) { fA = SignalMinimum; }
            if (fA > SignalMaximum) { fA = SignalMaximum; }

            var prn =
                String.Format(
                CultureInfo.CurrentCulture,
                "StorePoint(timeStampMs, signal)\t{0}\t{1}",
                timeStampMs, fA);
            System.Diagnostics.Trace.WriteLine(prn);

            // The configured factor is applied after clamping, so the trace line above shows the
            // unscaled value.
            fA *= m_userCfgSignalFactor;

            DataPointEx[] dataRx = new DataPointEx[1];

            // 0 marks an unset reference, so a first sample stamped exactly 0 leaves it unset and
            // the next sample becomes the reference.
            if (m_firstDataTimeStampMs == 0) { m_firstDataTimeStampMs = timeStampMs; }
            // Example: acquisition on at 1500 ms, first stamp 40000, current stamp 40400 gives
            // time 1900.
            dataRx[0] = new DataPointEx(m_AcqOnTimeMs + timeStampMs - m_firstDataTimeStampMs, fA);

            Device.UpdateDataEx(dataRx);
        }


        internal bool isAcqRunning()
        {
            return Device.AcquisitionStateProperty.Value.Value != 0;
        }


        /// <summary>
        /// e must be a SetIntPropertyEventArgs; an undefined new value throws ArgumentException.
        /// </summary>
        static Int32 Int32FromIntEventArgs(SetPropertyEventArgs e)
        {
            var args = e as SetIntPropertyEventArgs;
            if (!args.NewValue.HasValue)
                throw new System.ArgumentException(Properties.Resources.ae_internalError_expressionHasUndefinedValue);

            return args.NewValue.Value;
        }


        /// <summary>
        /// Same contract as Int32FromIntEventArgs, for SetDoublePropertyEventArgs.
        /// </summary>
        static double DoubleFromDoubleEventArgs(SetPropertyEventArgs e)
        {
            var args = e as SetDoublePropertyEventArgs;
            if (!args.NewValue.HasValue)
                throw new System.ArgumentException(Properties.Resources.ae_internalError_expressionHasUndefinedValue);

            return args.NewValue.Value;
        }


        /// <summary>
        /// Sends all settings changed since the last sync, then clears every pending field so each
        /// change is sent once.
        /// </summary>
        void On_Sync(RuntimeEventArgs args)
        {
            bool didCADrange = false;
            // A pending gain range or filter index triggers the download; missing fields are
            // filled from the current property values so the command is complete.
            if (m_new_GainRangeCad.HasValue) { didCADrange = true; }
            else { m_new_GainRangeCad = m_prop_GainRangeCad.Value.Value; }

            // Offset is taken from its property on every sync and goes out only when a gain or
            // filter change triggers the download.
            m_new_Offset = m_prop_Offset.Value.Value;

            if (m_new_FilterIndexCad.HasValue) { didCADrange = true; }
            else
            {
                // Index 0 is the fallback if the stored seconds value matches none of the legal
                // values.
                m_new_FilterIndexCad = 0;
                double value = m_prop_FilterConstantCad.Value.Value;
                if (value == 0.1) { m_new_FilterIndexCad = 0; }
                if (value == 0.2) { m_new_FilterIndexCad = 1; }
                if (value == 0.5) { m_new_FilterIndexCad = 2; }
                if (value == 1) { m_new_FilterIndexCad = 3; }
                if (value == 2) { m_new_FilterIndexCad = 4; }
                if (value == 5) { m_new_FilterIndexCad = 5; }
                if (value == 10) { m_new_FilterIndexCad = 6; }
                if (value == 3.6) { m_new_FilterIndexCad = 7; }

            }

            // Flow state is sent separately and only when a new value is pending.
            if (m_new_DetectorFlowState.HasValue)
            {
                Driver.Main.TaskSend("SYSTEM:FLOW", m_new_DetectorFlowState.Value);
            }
            else { m_new_DetectorFlowState = m_prop_DetectorFlowState.Value.Value; }



            // Example: range 15, filter 5 s (index 5) and offset 0 give "0,15,5,0".
            if (didCADrange)
            {
                Driver.Main.TaskSend("CAD:DOWNLOAD",
                     "0,"  // iGain
                + m_new_GainRangeCad.Value.ToString(CultureInfo.InvariantCulture) + ","  //iRange
                + m_new_FilterIndexCad.Value.ToString(CultureInfo.InvariantCulture) + "," //iFilter
                + m_new_Offset.Value.ToString(CultureInfo.InvariantCulture)); //iOffset
            }

            // Clearing here is what makes the next sync send nothing unless a set handler runs
            // again.
            m_new_GainRangeCad = null;
            m_new_Offset = null;
            m_new_FilterIndexCad = null;
            m_new_DetectorFlowState = null;
        }


        /// <summary>
        /// Converts ms to the step property in seconds, e.g. 250 becomes 0.25, and resets the
        /// timestamp helper to the new interval.
        /// </summary>
        internal void SetDesiredIntervalMs(int desiredIntervalMs)
        {
            Device.StepProperty.Update(desiredIntervalMs / 1000.0);
            Device.StepProperty.LogValue();
            m_timeStampFixer.SetDesiredIntervalMs(desiredIntervalMs);
        }


        /// <summary>
        /// The divisor is newDCR truncated to an integer, e.g. 12.7 becomes 12, with the factor
        /// fixed at 100.
        /// </summary>
        internal void SetEffectiveDCR(double newDCR)
        {
            Device.TimeStepFactorProperty.Update(100); Device.TimeStepDivisorProperty.Update((int)newDCR);
        }


        internal int GainRangeCad
        {
            set { m_prop_GainRangeCad.Update(value); }
        }


        /// <summary>
        /// Maps an index back to seconds, the reverse of the mapping in On_Sync.
        /// </summary>
        internal int FilterIndexCad
        {
            set
            {
                switch (value)
                {
                    case 0: { m_prop_FilterConstantCad.Update(0.1); break; }
                    case 1: { m_prop_FilterConstantCad.Update(0.2); break; }
                    case 2: { m_prop_FilterConstantCad.Update(0.5); break; }
                    case 3: { m_prop_FilterConstantCad.Update(1); break; }
                    case 4: { m_prop_FilterConstantCad.Update(2); break; }
                    case 5: { m_prop_FilterConstantCad.Update(5); break; }
                    case 6: { m_prop_FilterConstantCad.Update(10); break; }
                    case 7: { m_prop_FilterConstantCad.Update(3.6); break; }
                    // Any index outside 0..7 falls back to 0.1 s, the same as index 0.
                    default: { m_prop_FilterConstantCad.Update(0.1); break; }
                }
            }
        }


        internal int Offset
        {
            set { m_prop_Offset.Update(value); }
        }


        internal int DetectorFlowState
        {
            get { return m_prop_DetectorFlowState.Value.Value; }
            set
            {
                m_prop_DetectorFlowState.Update(value);
            }
        }


        internal double PowerFunction
        {
            set { m_prop_powerFunction.Update(value); }
        }


        IChannel m_dev;

        readonly Driver m_driver;

        Mivotor.Torrerix.DDK.IDDK m_ddk;

        /// <summary>
        /// m_signalFactor goes to the device in Connect; m_userCfgSignalFactor scales every sample
        /// in StorePoint.
        /// </summary>
        double m_signalFactor;
        double m_userCfgSignalFactor;

        readonly TimeStampFixer m_timeStampFixer;
        ITypeDouble m_signalType;

        private const double SignalMinimum = -500.0;
        private const double SignalMaximum = 500.0;


        IDoubleProperty m_prop_Offset;
        IDoubleProperty m_prop_FilterConstantCad;
        IIntProperty m_prop_GainRangeCad;
        /// <summary>
        /// Pending values written by the set handlers and consumed and cleared by On_Sync; null
        /// means unchanged.
        /// </summary>
        double? m_new_Offset;
        int? m_new_FilterIndexCad;
        double? m_new_GainRangeCad;

        /// <summary>
        /// Together these give each sample's time: acquisition-on time plus the offset from the
        /// first sample.
        /// </summary>
        int m_firstDataTimeStampMs;

        Int32 m_AcqOnTimeMs;

        IIntProperty m_prop_DetectorFlowState;
        int? m_new_DetectorFlowState;

        IDoubleProperty m_prop_powerFunction;
    }
}
