/*
 * Models an autosampler injector with several injection modes, including layered modes that draw
 * extra sample layers separated by air gaps. CreateCmSymbols adds the mode, the main air gap, the
 * layer 2 and layer 3 volumes and air gaps, and a Ready property to the base injector symbols. It
 * also subscribes to per-sample batch preflight. Preflight works in three stages: the semantic
 * check flags air gaps and layer volumes the hardware cannot take exactly, the ready check
 * restricts properties to the modes that use them, and the per-sample check warns when a layered
 * draw exceeds the syringe. The installed syringe size drives all these limits.
 */
using System;

using Agilent.Analytical.WS7890.Client;

using Mivotor.Torrerix.Symbols;

using GC7890ConfigHelper;

using GC7890Driver.Properties;

using IDevice = Mivotor.Torrerix.Symbols.IDevice;

using static Agilent.Analytical.WS7890.Client.ALSInjModeEnum;

namespace GC7890Driver
{
    class Injector_7650A_Device : InjectorDevice
    {
        #region ----Symbols----

        /// <summary>
        /// Injection mode; GetInjectCount, the ready check and the syringe volume check all read
        /// it.
        /// </summary>
        protected CmIntSymbol m_Mode;

        protected CmAirGapSymbol m_AirGap;

        /// <summary>
        /// Layer 2 and layer 3 symbols map to sample index 1 and 2 in the method reflection path,
        /// while index 0 belongs to m_AirGap.
        /// </summary>
        protected CmAirGapSymbol m_L2AirGap;
        protected CmInjectVolumeSymbol m_L2Volume;
        protected CmAirGapSymbol m_L3AirGap;
        protected CmInjectVolumeSymbol m_L3Volume;

        #endregion ----Symbols----

        #region ----Ranges----

        // fallback syringe size if the syringe value is not available
        private const double DUMMY_SYRINGE_SIZE = 42.0;

        /// <summary>
        /// Largest allowed air gap as a fraction of the syringe size; for example, a syringe of 10
        /// allows up to 1.0.
        /// </summary>
        private const double MAX_AIR_GAP_FACTOR = 0.1;

        #endregion ----Ranges----

        #region ----Semantic Preflight----

        /// <summary>
        /// Standard Ready property, created with the value 1.
        /// </summary>
        protected IIntProperty m_Ready;

        #endregion ----Semantic Preflight----

        public Injector_7650A_Device(Mivotor.Torrerix.DDK.IDDK ddk, InjectorConfig InjectorCfg, DeviceManager DeviceMgr)
         : base(ddk, InjectorCfg, DeviceMgr)
        {
        }

        #region ----CM Symbolics---

        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            if (!base.CreateCmSymbols(ParentDevice))
                return false;

            try
            {
                m_DdkDevicePointer.HelpText = InjectorResources.HID_INJECTOR7650A;

                // The creators below read m_Syringe and m_InjectHandler, so both must already be
                // set when this runs.
                CreateMode();
                CreateAirGap(out m_AirGap, "AirGap", 0);

                CreateLxVolume(out m_L2Volume, "L2Volume", 1);
                CreateAirGap(out m_L2AirGap, "L2AirGap", 1);

                CreateLxVolume(out m_L3Volume, "L3Volume", 2);
                CreateAirGap(out m_L3AirGap, "L3AirGap", 2);

                CreateReady();

                // The handler is attached only when every symbol above was created without an
                // exception.
                m_DdkDevicePointer.OnBatchPreflightSample += OnBatchPreflightSample;
            }
            catch (Exception e)
            {
                // An exception stops creation of the remaining symbols; it is only traced, and
                // false is returned.
                System.Diagnostics.Trace.WriteLine(e.Message);
                return false;
            }
            return true;
        }

        private void CreateMode()
        {
            // Each entry pairs a display name with its enum value. The first and last entries
            // become the symbol's minimum and maximum, so the list must stay in ascending order of
            // value for the range to cover every entry.
            var modeInfo = new[] {
                new { Display = "Normal", Index = Convert.ToInt32(ALSInjModeEnum.MODE_NORMAL) },
                new { Display = "Layer_2", Index = Convert.ToInt32(ALSInjModeEnum.MODE_PREINJ2) },
                new { Display = "Layer_3", Index = Convert.ToInt32(ALSInjModeEnum.MODE_PREINJ2PREINJ3) },
                new { Display = "LVI", Index = Convert.ToInt32(ALSInjModeEnum.MODE_LVI) },
            };

            var displayValues = Array.ConvertAll(modeInfo, item => item.Display);
            var indexValues = Array.ConvertAll(modeInfo, item => item.Index);

            m_Mode = new CmIntSymbol(m_DDK, m_DdkDevicePointer, null,
                                     "Mode", InjectorResources.HID_MODE, indexValues[0], indexValues[indexValues.Length - 1],
                                     "", displayValues, indexValues);
            // Reading and writing use the same reflection path.
            m_Mode.CustomizeSymbol("GC_Method.Sampler." + m_ReflectorLocation + "injmode", "GC_Method.Sampler." + m_ReflectorLocation + "injmode");
            m_Mode.CustomizeSymbol(setpointPIDpropertyMap: true);
            m_Mode.InitialUpdate(Convert.ToInt32(ALSInjModeEnum.MODE_NORMAL));
        }

        private void CreateAirGap(out CmAirGapSymbol symbol, string symbolName, int reflectionIndex)
        {
            // Syringe presets for the configured model. The last preset times MAX_AIR_GAP_FACTOR
            // becomes the symbol's upper limit; a last preset of 250 gives 25. The limit from the
            // actual syringe is enforced later in CheckValidAirgapValues.
            var syringeSizes = GC7890Client.GC7890LimitsAndValues.GetPresets("Syringe", Config.ExtendedConfiguration.Model);

            var dummyMaxAirGap = syringeSizes[syringeSizes.Length - 1] * MAX_AIR_GAP_FACTOR;

            symbol = new CmAirGapSymbol(m_DDK, m_DdkDevicePointer, symbolName,
                                        InjectorResources.HID_AIRGAP,
                                        0, dummyMaxAirGap,
                                        m_DeviceManager.GetInstrumentMap(Config.ExtendedConfiguration.InstalledOnInstrument));
            symbol.Syringe = m_Syringe;
            symbol.CustomizeSymbol(setpointPIDpropertyMap: true);

            var deviceLocation = Config.ExtendedConfiguration.Location + "Injector";
            // A location "A" with index 1 gives "GC_Method.Sampler.AInjector.Sample[1].Airgap".
            var reflectionModuleLocation = string.Format("GC_Method.Sampler.{0}.Sample[{1}].Airgap", deviceLocation, reflectionIndex);
            symbol.CustomizeSymbol(reflectionModuleLocation, reflectionModuleLocation);
            symbol.InitialUpdate(0.0);
        }

        private void CreateLxVolume(out CmInjectVolumeSymbol symbol, string symbolName, int reflectionIndex)
        {
            // The help text gets index plus one, so index 1 fills in 2.
            symbol = new CmInjectVolumeSymbol(m_DDK, m_DdkDevicePointer, symbolName,
                                              string.Format(InjectorResources.HID_LxVOLUME, reflectionIndex + 1),
                                              m_InjectHandler.VolumeProperty, m_Syringe.DoubleProperty,
                                              m_DeviceManager.GetInstrumentMap(Config.ExtendedConfiguration.InstalledOnInstrument),
                                              Config.FixedConfiguration.NumberOfSampleStops, true, this);
            symbol.Syringe = m_Syringe;
            symbol.CustomizeSymbol(setpointPIDpropertyMap: true);

            var deviceLocation = Config.ExtendedConfiguration.Location + "Injector";
            var reflectionModuleLocation = string.Format("GC_Method.Sampler.{0}.Sample[{1}].Volume", deviceLocation, reflectionIndex);
            symbol.CustomizeSymbol(reflectionModuleLocation, reflectionModuleLocation);
            symbol.InitialUpdate(m_InjectHandler.VolumeProperty.Value.Value); //there is no volume in the method for this syringe/Lx position -> take stored volume otherwise it will update to volume 0.0
        }

        private void CreateReady()
        {
            // Value 0 is named NotReady and value 1 is named Ready.
            var readyDatatype = m_DDK.CreateInt(0, 1);
            readyDatatype.AddNamedValue("NotReady", 0);
            readyDatatype.AddNamedValue("Ready", 1);

            m_Ready = m_DdkDevicePointer.CreateStandardProperty(StandardPropertyID.STP_Ready, readyDatatype);
            m_Ready.Update(1);
        }

        #endregion ----CM Symbolics---

        //this means that changes to the config file have no effect on one directly -> and this device needs to receive propertyChanged events!!!
        //backup/revert methods are used if setting has to be changed due to AB FW lacking of requested features
        public override bool CompareConfig(ConfigManager configManager)
        {
            // The base result is kept and is only ever turned to false below.
            bool retVal = base.CompareConfig(configManager);

            //Workaround to disable the features available since 2008-04-15, but that are switched on because of the compatibility 2008-12-12!
            InjectorConfig InjectorCfg = configManager.GetInjectorConfig().Find(config => Config.ExtendedConfiguration.Location == config.ExtendedConfiguration.Location);
            // Fails when this injector is installed and the WSDL version string sorts before the
            // fixed threshold. The comparison is a case-insensitive invariant-culture string
            // compare, not a numeric one.
            if ((InjectorCfg != null) && InjectorCfg.ExtendedConfiguration.Installed && String.Compare("2008-12-12", GC7890Communication.Communication.GetCommunication().GcWsdlVersion, true,
                                                                                                       System.Globalization.CultureInfo.InvariantCulture) > 0)
            {
                AuditMessage(AuditLevel.Error, InjectorResources.MSG_FW_VERSION_TOO_OLD);
                retVal = false;
            }

            return retVal;
        }

        internal override int GetInjectCount(IRunContext context)
        {
            // Takes the program value when the run context sets one, otherwise the actual value.
            var injMode = (int)Preflighting.GetPgmOrActualValue(context, m_Mode.IntProperty);

            if (injMode != (int)ALSInjModeEnum.MODE_LVI)
                return 1; //InjectCount is disabled in Chromeleon in all other than LVI mode

            return Preflighting.GetPgmOrActualValue(context, m_InjectCount.IntProperty);
        }

        internal override int GetInjectCountUsed()
        {
            // Works from current property values rather than a run context; a missing mode counts
            // as 0 and a missing count as 1.
            var injMode = m_Mode.IntProperty.Value != null ? m_Mode.IntProperty.Value.Value : 0;

            if (injMode != (int)ALSInjModeEnum.MODE_LVI)
                return 1; //InjectCount is disabled in Chromeleon in all other than LVI mode

            return m_InjectCount.IntProperty.Value != null ? m_InjectCount.IntProperty.Value.Value : 1;
        }

        #region ---- Read Preflight PID runtime values ----
        //values must be constrained to semantically allowed values during preflight
        public override void PreflightEndSemanticCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndSemanticCheck(pgmContext);

            // Each air gap and layer volume is checked whenever the program gives it a value; the
            // ready check decides whether it may be set in the chosen mode.
            CheckValidAirgapValues(pgmContext, m_AirGap);

            CheckValidLxVolume(pgmContext, m_L2Volume);
            CheckValidAirgapValues(pgmContext, m_L2AirGap);

            CheckValidLxVolume(pgmContext, m_L3Volume);
            CheckValidAirgapValues(pgmContext, m_L3AirGap);
        }

        private void CheckValidAirgapValues(PreflightEventArgs pgmContext, CmAirGapSymbol airGapSymbol)
        {
            var value = Preflighting.GetValue(pgmContext.RunContext, airGapSymbol.DoubleProperty);
            if (value.HasValue)
            {
                // The limit comes from the installed syringe and falls back to DUMMY_SYRINGE_SIZE
                // when the syringe has no value, which gives 4.2.
                double maxAirGapInCm = m_Syringe.DoubleProperty.Value.GetValueOrDefault(DUMMY_SYRINGE_SIZE)
                                     * MAX_AIR_GAP_FACTOR;
                if (value.Value < 0.0 || value.Value > maxAirGapInCm)
                    AuditMessage(AuditLevel.Error, string.Format(Resources.ERR_SINGLE_PROP_OUT_OF_RANGE, airGapSymbol.DoubleProperty.Name, airGapSymbol.DoubleProperty.DataType.Minimum, maxAirGapInCm, airGapSymbol.DoubleProperty.DataType.Unit));
                else
                {                                                                        // not 1000 steps but 1/10 of syringe volume
                    // Converts to the GC-side air gap value so it can be compared with a whole
                    // number.
                    double gcAirGap = CmAirGapSymbol.ConvertCMtoGC(value.Value, m_Syringe.DoubleProperty); //Round is inside ConvertedAirGapGC!!!
                    // Distance to the nearest whole GC value: 12.3 gives 0.3, and 12.5 rounds up
                    // to 13, giving 0.5.
                    double valueOffset = Math.Abs(gcAirGap - (int)(gcAirGap + 0.5));//just to be on the safe side (no double rounding, but that shouldn't happen)
                    // Half a step of the displayed precision; 2 digits gives 0.005.
                    double epsilon = Math.Pow(10, -airGapSymbol.DoubleProperty.DataType.Digits) / 2.0;
                    if (valueOffset >= epsilon)
                    {
                        // The message reports the value the GC will actually use, converted back
                        // and rounded to the symbol's digits.
                        var backConverted = Math.Round(CmAirGapSymbol.ConvertGCtoCM((int)(gcAirGap + 0.5), m_Syringe.DoubleProperty), airGapSymbol.DoubleProperty.DataType.Digits);
                        AuditMessage(AuditLevel.Error, string.Format(Resources.ERR_USED_OTHER_VALUE, airGapSymbol.DoubleProperty.Name, value.Value, backConverted, airGapSymbol.DoubleProperty.DataType.Unit));
                    }
                }
            }
        }

        private void CheckValidLxVolume(PreflightEventArgs pgmContext, CmInjectVolumeSymbol volumeSymbol)
        {
            var value = Preflighting.GetValue(pgmContext.RunContext, volumeSymbol.DoubleProperty);
            if (value.HasValue)
            {
                // Nearest volume the syringe size and number of sample stops allow, computed for
                // port 1.
                double nearestValidVolume = NearestPossibleVolume(value.Value, 1 /* CMLxPortID.CMInjPort1 */,
                                                                m_Syringe.DoubleProperty.Value.GetValueOrDefault(DUMMY_SYRINGE_SIZE),
                                                                Config.FixedConfiguration.NumberOfSampleStops);
                double epsilon = Math.Pow(10, -volumeSymbol.DoubleProperty.DataType.Digits) / 2.0;
                // Uses the same half-step tolerance as the air gap check.
                if (Math.Abs(value.Value - nearestValidVolume) >= epsilon)
                {
                    AuditMessage(AuditLevel.Error, string.Format(Resources.ERR_USED_OTHER_VALUE, volumeSymbol.DoubleProperty.Name, value.Value, nearestValidVolume, volumeSymbol.DoubleProperty.DataType.Unit));
                }
            }
        }

        public override void PreflightEndReadyCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndReadyCheck(pgmContext);

            // InjectCount and InjectDelay may be set only in mode value 3, layer 2 properties only
            // in modes 1 and 2, and layer 3 properties only in mode 2.
            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_InjectCount.IntProperty,
                                              m_Mode.IntProperty, new[] { 3 });

            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_InjectDelay.IntProperty,
                                              m_Mode.IntProperty, new[] { 3 });

            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_L2AirGap.DoubleProperty,
                                              m_Mode.IntProperty, new[] { 1, 2 });

            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_L2Volume.DoubleProperty,
                                              m_Mode.IntProperty, new[] { 1, 2 });

            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_L3AirGap.DoubleProperty,
                                              m_Mode.IntProperty, new[] { 2 });

            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_L3Volume.DoubleProperty,
                                              m_Mode.IntProperty, new[] { 2 });
        }

        #endregion -- Read Preflight PID runtime values ----

        // check whether an injection is done and whether it's a blank run
        private void OnBatchPreflightSample(SamplePreflightEventArgs args)
        {
            // The syringe volume is checked only for samples whose program uses the inject command
            // and that are not blank runs.
            if (Preflighting.IsUsed(args.SamplePreflight.RunContext, m_InjectHandler.InjectCommand) && !IsBlankRun(args))
                CheckAccumulateSyringeVolume(args);
        }

        private bool IsBlankRun(SamplePreflightEventArgs args)
        {
            bool sampleUsedFlag = Preflighting.IsCommandParameterValueAssigned(
             args.SamplePreflight.RunContext, m_InjectHandler.InjectCommand,
             StandardPropertyID.STP_SampleUse.ToString(), 1);

            // A blank sample counts as a blank run unless the inject command assigns sample use 1.
            return args.SamplePreflight.SampleType == SampleType.Blank && !sampleUsedFlag;
        }

        private void CheckAccumulateSyringeVolume(SamplePreflightEventArgs args)
        {
            var runContext = args.SamplePreflight.RunContext;

            var injMode = (ALSInjModeEnum)Preflighting.GetPgmOrActualValue(runContext, m_Mode.IntProperty);
            // Starts from the resolved inject volume and is replaced by the program's inject
            // volume when one is set.
            double volume = args.SamplePreflight.InjectVolume; //resolved inject volume
            var inJVol = Preflighting.GetValue(runContext, m_InjectHandler.VolumeProperty);
            if (inJVol.HasValue)
                volume = inJVol.Value;

            // Only the two layered modes are checked; every other mode never warns.
            if (injMode == ALSInjModeEnum.MODE_PREINJ2 || injMode == ALSInjModeEnum.MODE_PREINJ2PREINJ3)
            {
                //they are doublepropertyvalues, but the unit of the driver is cM
                switch (injMode)
                {
                    case ALSInjModeEnum.MODE_PREINJ2: //if mode2 then add values of all 3 ports
                        // Layer 2 mode adds the main air gap, layer 2 volume and layer 2 air gap
                        // to the inject volume.
                        volume += Preflighting.GetPgmOrActualValue(runContext, m_AirGap.DoubleProperty) +
                                  Preflighting.GetPgmOrActualValue(runContext, m_L2Volume.DoubleProperty) +
                                  Preflighting.GetPgmOrActualValue(runContext, m_L2AirGap.DoubleProperty);
                        break;

                    case ALSInjModeEnum.MODE_PREINJ2PREINJ3: //if mode3 then add values of all 5 ports
                        // Layer 3 mode additionally adds the layer 3 volume and layer 3 air gap.
                        volume += Preflighting.GetPgmOrActualValue(runContext, m_AirGap.DoubleProperty) +
                                  Preflighting.GetPgmOrActualValue(runContext, m_L2Volume.DoubleProperty) +
                                  Preflighting.GetPgmOrActualValue(runContext, m_L2AirGap.DoubleProperty) +
                                  Preflighting.GetPgmOrActualValue(runContext, m_L3Volume.DoubleProperty) +
                                  Preflighting.GetPgmOrActualValue(runContext, m_L3AirGap.DoubleProperty);
                        break;
                }

                // Both sides are rounded to the syringe's digits. With a syringe of 10, a total of
                // 5 + 1 + 3 + 1.5 = 10.5 warns, while a total that rounds to 10.00 does not.
                int numDigits = m_Syringe.DoubleProperty.DataType.Digits;
                if (Math.Round(volume, numDigits) > Math.Round(m_Syringe.DoubleProperty.Value.GetValueOrDefault(DUMMY_SYRINGE_SIZE), numDigits))
                {
                    // Raised as a warning, not an error, and names the sample number.
                    AuditMessage(AuditLevel.Warning, string.Format(InjectorResources.ERR_SYRINGE_SIZE_EXCEEDED, args.SamplePreflight.Number));
                }
            }
        }
    }
}
