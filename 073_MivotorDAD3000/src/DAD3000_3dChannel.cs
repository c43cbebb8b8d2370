/*
 * Provides the three-dimensional spectral channel of the detector: it declares the channel's
 * wavelength geometry, filter and diagnostic properties, and turns acquisition commands into
 * driver start and stop calls. Create must run first, because every property and handler hangs off
 * the channel object it builds; Connect then resets the values that do not persist. Acquisition
 * start resets and recomputes two banks of IIR filters before handing the channel to the driver,
 * and data-finished stops it. Geometry changes are forwarded to the driver's main object as
 * integers in tenths, while preflight handlers estimate the stored size of the 3D field between
 * acquisition on and off.
 */
using CmHelpers;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Mivotor.DAD3000.Properties;
using System;

namespace Mivotor.DAD3000 {
    /// <summary>
    /// Holds the properties and per-point filter state for one spectral channel; one instance is
    /// passed to the driver as the running channel.
    /// </summary>
    internal class DAD3000_3dChannel : IFilterable {
        private IDDK m_ddk;
        private IPDAChannel m_dev;
        private Driver m_driver;
        /// <summary>
        /// Reset to null at every acquisition start so a new run does not inherit the previous
        /// run's timing.
        /// </summary>
        public int? m_lastTimestampMs = null; // in spectra mode: attributes spectra (plot mode) to spectral times (space-time mode)

        private ITypeDouble m_wavelengthType;
        private ITypeDouble m_referenceWavelengthType;
        private ITypeDouble m_referenceBandwidthType;
        private ITypeDouble m_bunchWidthType;
        /// <summary>
        /// Diagnostic value with no limit beyond being non-negative; it is cleared to undefined at
        /// creation and again when data finishes.
        /// </summary>
        internal IIntProperty m_prop_AdcAverage;
        private IIntProperty m_prop_filter;
        /// <summary>
        /// Eleven coefficients per set, exposed as a_0..a_10 and b_0..b_10.
        /// </summary>
        private IDoubleProperty[] m_prop_iirCoefficientsA;
        private IDoubleProperty[] m_prop_iirCoefficientsB;

        /// <summary>
        /// Two banks of 1024 filters, matching the 1024 points given to the channel at creation;
        /// the first bank gets pass-one coefficients and the second pass-two.
        /// </summary>
        internal IIR_Filter[] m_filter1, m_filter2;

        /// <summary>
        /// Builds both filter banks up front so that RecalculateCoefficients and the acquisition
        /// start handler can index all 1024 entries without null checks.
        /// </summary>
        public DAD3000_3dChannel(Driver driver) {
            m_driver = driver;
            m_filter1 = new IIR_Filter[1024];
            for (uint i = 0; i < m_filter1.Length; i++)
                m_filter1[i] = new IIR_Filter(this);

            m_filter2 = new IIR_Filter[1024];
            for (uint i = 0; i < m_filter2.Length; i++)
                m_filter2[i] = new IIR_Filter(this);
        }

        public void Create(IDDK ddk, string deviceName) {
            m_ddk = ddk;
            UnitConversion unitConversion = new UnitConversion();

            // Wavelength range 190 to 800 nm with one decimal; the reference type adds a named
            // "Off" at 0, outside that range, so the reference can be disabled.
            m_wavelengthType = m_ddk.CreateDouble(190, 800, 1);
            m_wavelengthType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_NM);
            m_referenceWavelengthType = m_ddk.CreateDouble(190, 800, 1);
            m_referenceWavelengthType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_NM);
            m_referenceWavelengthType.AddNamedValue("Off", 0);
            m_referenceBandwidthType = m_ddk.CreateDouble(1, 400, 0);
            m_referenceBandwidthType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_NM);
            m_bunchWidthType = m_ddk.CreateDouble(1, 400, 0);
            m_bunchWidthType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_NM);

            // The channel must exist before any line below, since the Device property just returns
            // this field.
            m_dev = m_ddk.CreatePDAChannel(deviceName, Resources.hid3Dfield, m_wavelengthType, m_referenceWavelengthType, m_referenceBandwidthType, m_bunchWidthType, 1024, PDAWriteMode.WM_STEP);
            m_dev.SetOwner(Driver.Main.Device);
            // Factor and divisor are both pinned to a single allowed value (1 and 10) and made
            // read-only, so users cannot change the time step; acquisition start writes the same
            // pair again.
            Device.TimeStepFactorProperty.DataType.Minimum = 1;
            Device.TimeStepFactorProperty.DataType.Maximum = 1;
            Device.TimeStepFactorProperty.Writeable = false;
            Device.TimeStepDivisorProperty.DataType.Minimum = 10;
            Device.TimeStepDivisorProperty.DataType.Maximum = 10;
            Device.TimeStepDivisorProperty.Writeable = false;

            ITypeInt typeAdcAvg = m_ddk.CreateInt(0, int.MaxValue);
            m_prop_AdcAverage = Device.CreateProperty("AdcAverage", Resources.hidAdcAverage, typeAdcAvg);
            m_prop_AdcAverage.AuditLevel = AuditLevel.INTERNAL;
            m_prop_AdcAverage.Update(null);

            Device.AcquisitionOnCommand.OnCommand += On_AcquisitionOn;
            Device.AcquisitionOnCommand.OnPreflightCommand += OnPreflight_AcquisitionOn;
            Device.AcquisitionOffCommand.OnCommand += On_AcquisitionOff;
            Device.AcquisitionOffCommand.OnPreflightCommand += OnPreflight_AcquisitionOff;
            Device.OnDataFinished += On_DataFinished;
            Device.SignalFactorProperty.AuditLevel = AuditLevel.INTERNAL;
            Device.TimeStepFactorProperty.AuditLevel = AuditLevel.INTERNAL;
            Device.TimeStepDivisorProperty.AuditLevel = AuditLevel.INTERNAL;
            Device.AcquisitionStateProperty.AuditLevel = AuditLevel.INTERNAL;

            // geometric properties are separate from other properties
            Device.MinimumWavelengthProperty.OnSetProperty += On_SetMinimumWavelength;
            Device.MinimumWavelengthProperty.Update(190);
            Device.MaximumWavelengthProperty.OnSetProperty += On_SetMaximumWavelength;
            Device.MaximumWavelengthProperty.Update(800);
            Device.ReferenceWavelengthProperty.OnSetProperty += On_SetReferenceWavelength;
            Device.ReferenceWavelengthProperty.Update(0);
            Device.ReferenceBandwidthProperty.OnSetProperty += On_SetReferenceBandwidth;
            Device.ReferenceBandwidthProperty.Update(1);
            // Bunch width gets a preflight handler as well, so a non-integer value is reported
            // before the run and again when it is applied.
            Device.BunchWidthProperty.OnPreflightSetProperty += OnPreflightSetBunchWidth;
            Device.BunchWidthProperty.OnSetProperty += On_SetBunchWidth;
            Device.BunchWidthProperty.Update(1);

            // Range -1 to 3, each value named; Connect sets 3 (4thOrderBesselCascaded) as the
            // default.
            ITypeInt typeFilter = m_ddk.CreateInt(-1, 3);
            typeFilter.AddNamedValue("UserDefined", -1);
            typeFilter.AddNamedValue("Off", 0);
            typeFilter.AddNamedValue("Lowpass", 1);
            typeFilter.AddNamedValue("2ndOrderBessel", 2);
            typeFilter.AddNamedValue("4thOrderBesselCascaded", 3);
            m_prop_filter = Device.CreateProperty("FilterType", Resources.hidFilterType, typeFilter);
            m_prop_filter.AuditLevel = AuditLevel.INTERNAL;
            m_prop_filter.OnSetProperty += On_Filter;

            ITypeDouble typeIirCoefficient = m_ddk.CreateDouble(double.MinValue, double.MaxValue, 12);
            m_prop_iirCoefficientsA = new IDoubleProperty[11];
            m_prop_iirCoefficientsB = new IDoubleProperty[11];
            for (int i = 0; i < 11; ++i) {
                m_prop_iirCoefficientsA[i] = Device.CreateProperty($"a_{i}", $"a_{i}", typeIirCoefficient);
                // The coefficient properties are hidden from the symbol table unless additional
                // debug info is configured, but they are created and handled either way.
                m_prop_iirCoefficientsA[i].ExcludeFromSymbolTable = !Driver.Cfg.IsAdditionalDebugInfoConfigured();
                m_prop_iirCoefficientsA[i].AuditLevel = AuditLevel.INTERNAL;
                m_prop_iirCoefficientsA[i].OnSetProperty += On_IIRCoefficient;
            }
            for (int i = 0; i < 11; ++i) {
                m_prop_iirCoefficientsB[i] = Device.CreateProperty($"b_{i}", $"b_{i}", typeIirCoefficient);
                m_prop_iirCoefficientsB[i].ExcludeFromSymbolTable = !Driver.Cfg.IsAdditionalDebugInfoConfigured();
                m_prop_iirCoefficientsB[i].AuditLevel = AuditLevel.INTERNAL;
                m_prop_iirCoefficientsB[i].OnSetProperty += On_IIRCoefficient;
            }
        }

        /// <summary>
        /// Runs on each connection, so the filter type falls back to 3 and all 22 coefficients to 0
        /// every time, whatever was set before.
        /// </summary>
        public void Connect() {
            // non-persistent properties should be initialized here
            Device.AcquisitionStateProperty.Update(0);
            m_prop_filter.Update(3);
            foreach (IDoubleProperty prop in m_prop_iirCoefficientsA) {
                prop.Update(0);
            }
            foreach (IDoubleProperty prop in m_prop_iirCoefficientsB) {
                prop.Update(0);
            }
        }

        public void Disconnect() {
            // no action
        }


        /// <summary>
        /// Order matters: the time step is reapplied, both filter banks are reset, and coefficients
        /// are recomputed from the current response time and data collection rate, all before the
        /// driver starts the channel with the command's retention time.
        /// </summary>
        private void On_AcquisitionOn(CommandEventArgs e) {
            m_lastTimestampMs = null;

            Device.TimeStepFactorProperty.Update(1);
            Device.TimeStepDivisorProperty.Update(10);
            // reset IIR Filter
            for (uint i = 0; i < m_filter1.Length; i++)
                m_filter1[i].Reset_IIR();
            for (uint i = 0; i < m_filter2.Length; i++)
                m_filter2[i].Reset_IIR();
            // calculate the IIR coefficients according to the response time and data collection rate
            RecalculateCoefficients();
            // start acquisition environment
            Driver.StartChannel(e.RetentionTime, this);
        }

        /// <summary>
        /// Also callable by other driver code while acquiring; reading .Value on the response time
        /// and data collection rate throws if either is undefined.
        /// </summary>
        internal void RecalculateCoefficients() {
            for (uint i = 0; i < m_filter1.Length; i++)
                m_filter1[i].CalculateCoefficientsForPass1(Driver.Main.ResponseTimeS.Value, Driver.Main.DataCollectionRateHz.Value);
            for (uint i = 0; i < m_filter2.Length; i++)
                m_filter2[i].CalculateCoefficientsForPass2(Driver.Main.ResponseTimeS.Value, Driver.Main.DataCollectionRateHz.Value);
        }

        /// <summary>
        /// Only logs the spectra count and cumulated step; the channel is actually stopped in
        /// On_DataFinished.
        /// </summary>
        private void On_AcquisitionOff(CommandEventArgs e) {
            string msg = string.Format("3D OnAcqOff # spectra so far {0}, sum step {1} ms", Driver.m_nofSpectra, Driver.m_cumulatedStep);
            Driver.Main.Device.AuditMessage(AuditLevel.INTERNAL, msg);
        }
        
        /// <summary>
        /// Clears AdcAverage back to undefined and hands the channel back to the driver's stop
        /// logic after logging the counters.
        /// </summary>
        private void On_DataFinished(DataFinishedEventArgs e) {
            string msg = string.Format("3D OnDataFinished # spectra so far {0}, sum step {1} ms", Driver.m_nofSpectra, Driver.m_cumulatedStep);
            Driver.Main.Device.AuditMessage(AuditLevel.INTERNAL, msg);

            m_prop_AdcAverage.Update(null);
            // stop acquisition environment
            Driver.StopChannel(this);
        }

        /// <summary>
        /// The geometry handlers do not update the property themselves; each converts the requested
        /// value to tenths of a nanometre and forwards it, for example 190 becomes 1900.
        /// </summary>
        private void On_SetMinimumWavelength(SetPropertyEventArgs e) {
            Driver.Main.On_Set3DFieldMin(Int32FromDoubleEventArgs(e, 1));
        }

        private void On_SetMaximumWavelength(SetPropertyEventArgs e) {
            Driver.Main.On_Set3DFieldMax(Int32FromDoubleEventArgs(e, 1));
        }

        private void On_SetReferenceWavelength(SetPropertyEventArgs e) {
            Driver.Main.On_Set3DFieldRef(Int32FromDoubleEventArgs(e, 1));
        }

        private void On_SetReferenceBandwidth(SetPropertyEventArgs e) {
            Driver.Main.On_Set3DFieldRefBandw(Int32FromDoubleEventArgs(e, 1));
        }

        /// <summary>
        /// Only warns: a value such as 2.5 produces an error audit message here, but the value is
        /// not rejected by this handler.
        /// </summary>
        private void OnPreflightSetBunchWidth(SetPropertyEventArgs args) {
            SetDoublePropertyEventArgs dblArgs = args as SetDoublePropertyEventArgs;
            double? newBW = dblArgs.NewValue;
            if (newBW != null && newBW != Math.Round((double)newBW)) {
                Device.AuditMessage(AuditLevel.ERROR, Resources.err_non_int_bunchwidth);
            }
        }

        /// <summary>
        /// The same non-integer check is repeated when the value is applied, and the value is still
        /// forwarded in tenths, so 2.5 is sent as 25.
        /// </summary>
        private void On_SetBunchWidth(SetPropertyEventArgs e) {
            double? bunchWidth = DoubleFromDoubleEventArgs(e);
            if (bunchWidth != null && bunchWidth != Math.Round((double)bunchWidth)) {
                Device.AuditMessage(AuditLevel.ERROR, Resources.err_non_int_bunchwidth);
            }
            Driver.Main.On_Set3DFieldBunchWidth(Int32FromDoubleEventArgs(e, 1));
        }

        /// <summary>
        /// Accepts any value the type allows (-1 to 3) and stores it unchanged.
        /// </summary>
        private void On_Filter(SetPropertyEventArgs e) {
            m_prop_filter.Update(Int32FromIntEventArgs(e));
        }
        
        /// <summary>
        /// One handler serves all 22 coefficient properties; it updates whichever property raised
        /// the event.
        /// </summary>
        private void On_IIRCoefficient(SetPropertyEventArgs e) {
            IDoubleProperty prop = e.Property as IDoubleProperty;
            if (prop != null)
                prop.Update(DoubleFromDoubleEventArgs(e));
        }

        /// <summary>
        /// Each converter throws ArgumentException when the new value is undefined, which stops the
        /// set from being applied.
        /// </summary>
        static private double DoubleFromDoubleEventArgs(SetPropertyEventArgs e) {
            SetDoublePropertyEventArgs di = e as SetDoublePropertyEventArgs;
            if (!di.NewValue.HasValue)
                throw new ArgumentException(Resources.ae_internalError_expressionHasUndefinedValue);
            return (double)di.NewValue;
        }

        static private int Int32FromIntEventArgs(SetPropertyEventArgs e) {
            SetIntPropertyEventArgs di = e as SetIntPropertyEventArgs;
            if (!di.NewValue.HasValue)
                throw new ArgumentException(Resources.ae_internalError_expressionHasUndefinedValue);
            return (int)di.NewValue;
        }

        /// <summary>
        /// Rounds half away from zero to the given number of decimals, scales by ten to that power
        /// and truncates to int; with decimals 1, 4 gives 40 and 4.25 gives 43.
        /// </summary>
        static private int Int32FromDoubleEventArgs(SetPropertyEventArgs e, int decimals) {
            SetDoublePropertyEventArgs di = e as SetDoublePropertyEventArgs;
            if (!di.NewValue.HasValue)
                throw new ArgumentException(Resources.ae_internalError_expressionHasUndefinedValue);
            return ((int)(Math.Round((double)di.NewValue, decimals, MidpointRounding.AwayFromZero) * Math.Pow(10, decimals)));
        }

        /// <summary>
        /// Stores the acquisition-on retention time in the run context, creating the holder object
        /// if none exists, so the matching acquisition-off preflight can work out the run length.
        /// </summary>
        private void OnPreflight_AcquisitionOn(CommandEventArgs e) {
            // Record retention time for later
            if (e.RunContext.CustomData == null) {
                e.RunContext.CustomData = new RunContextVariables();
            }
            RunContextVariables rcvars = e.RunContext.CustomData as RunContextVariables;
            rcvars.m_retentionTime = e.RetentionTime;
        }

        /// <summary>
        /// Estimates the 3D data size for the span between acquisition on and off, and audits an
        /// informational message and skips the check whenever the start time, data collection rate
        /// or any geometry value is unavailable.
        /// </summary>
        private void OnPreflight_AcquisitionOff(CommandEventArgs e) {
            RunContextVariables rcvars = e.RunContext.CustomData as RunContextVariables;
            if (rcvars == null) {
                Device.AuditMessage(AuditLevel.MESSAGE, Resources.Cannot_perform_size_check);
                return;
            }
            RetentionTime rt = rcvars.m_retentionTime;
            if (rt == null) {
                Device.AuditMessage(AuditLevel.MESSAGE, Resources.Cannot_perform_size_check);
                return;
            }

            // Run length in minutes from the stored acquisition-on time to this command's time.
            double timeDeltaMinutes = e.RetentionTime.Minutes - rt.Minutes;

            double? dcr = Driver.Main.Preflight_DCR(e.RunContext);
            if (dcr == null) {
                Device.AuditMessage(AuditLevel.MESSAGE, Resources.Cannot_perform_size_check);
                return;
            }

            PreflightTracker pt = new PreflightTracker(e.RunContext);
            double? wlmin = pt.CurrentValue(Device.MinimumWavelengthProperty);
            double? wlmax = pt.CurrentValue(Device.MaximumWavelengthProperty);
            double? bunchwidth = pt.CurrentValue(Device.BunchWidthProperty);

            if (wlmin == null || wlmax == null || bunchwidth == null) {
                Device.AuditMessage(AuditLevel.MESSAGE, Resources.Cannot_perform_size_check);
                return;
            }
            // Three bytes per spectral point, with the point count being the wavelength span
            // divided by the bunch width: 190 to 800 nm at bunch width 1 gives 610 points, or 1830
            // bytes.
            double sizeBytesPerSec = 3 * Math.Abs(((double)wlmax - (double)wlmin) / (double)bunchwidth);
            // Multiplied by 60 and the data collection rate: at 10 the example gives 1,098,000
            // bytes per minute, and over 60 minutes about 65,880,000 bytes, which truncates to 65
            // MB.
            double sizeBytesPerMin = 60 * sizeBytesPerSec * (double)dcr;
            double sizeBytes = sizeBytesPerMin * timeDeltaMinutes;
            // Megabytes here mean 1000 × 1000 bytes, and the int cast drops the fraction.
            int sizeMB = (int)(sizeBytes / 1000 / 1000);
            int limitMB = 500;
            // Only a warning is audited when the limit is exceeded; the command itself is not
            // blocked here.
            if (sizeMB > limitMB) {
                string msg = string.Format(Resources.Large_3d_field, sizeMB, limitMB);
                Device.AuditMessage(AuditLevel.WARNING, msg);
            }
        }

        /// <summary>
        /// Each of these three helpers returns the value the property will have at this point in
        /// the run, as tracked through the run context, or null when it is unknown.
        /// </summary>
        internal double? PreflightMinimumWavelength(IRunContext rc) {
            PreflightTracker pt = new PreflightTracker(rc);
            return pt.CurrentValue(Device.MinimumWavelengthProperty);
        }

        internal double? PreflightMaximumWavelength(IRunContext rc) {
            PreflightTracker pt = new PreflightTracker(rc);
            return pt.CurrentValue(Device.MaximumWavelengthProperty);
        }

        internal double? PreflightReferenceWavelength(IRunContext rc) {
            PreflightTracker pt = new PreflightTracker(rc);
            return pt.CurrentValue(Device.ReferenceWavelengthProperty);
        }

        /// <summary>
        /// Any nonzero acquisition state counts as running; the nested .Value throws if the state
        /// is undefined, and Connect sets it to 0 for that reason.
        /// </summary>
        internal bool isAcqRunning() {
            return (Device.AcquisitionStateProperty.Value.Value != 0);
        }

        internal IPDAChannel Device {
            get { return m_dev; }
        }

        internal Driver Driver {
            get { return m_driver; }
        }

        /// <summary>
        /// These wrappers read through .Value.Value, so reading an undefined property throws, and
        /// the setters write straight to the channel property.
        /// </summary>
        internal double MinimumWavelength {
            get { return Device.MinimumWavelengthProperty.Value.Value; }
            set { Device.MinimumWavelengthProperty.Update(value); }
        }

        internal double MaximumWavelength {
            get { return Device.MaximumWavelengthProperty.Value.Value; }
            set { Device.MaximumWavelengthProperty.Update(value); }
        }

        internal double ReferenceWavelength {
            get { return Device.ReferenceWavelengthProperty.Value.Value; }
            set { Device.ReferenceWavelengthProperty.Update(value); }
        }

        internal double ReferenceBandwidth {
            get { return Device.ReferenceBandwidthProperty.Value.Value; }
            set { Device.ReferenceBandwidthProperty.Update(value); }
        }

        internal double BunchWidth {
            get { return Device.BunchWidthProperty.Value.Value; }
            set { Device.BunchWidthProperty.Update(value); }
        }

        /// <summary>
        /// Null when the filter property is undefined; Connect sets it, so it normally has a value
        /// after connection.
        /// </summary>
        public int? Filter {
            get { return m_prop_filter.Value; }
        }

        /// <summary>
        /// Returns the live property arrays, so callers see coefficient changes as they happen.
        /// </summary>
        public IDoubleProperty[] IirCoefficientsA {
            get { return m_prop_iirCoefficientsA; }
        }
        
        public IDoubleProperty[] IirCoefficientsB {
            get { return m_prop_iirCoefficientsB; }
        }
    }
}
