/*
 * Represents one GC autosampler injector, front or back, in the host's device tree. It builds the
 * injector's parameter symbols, each bound to paths in the GC method or configuration, plus an
 * inject handler through which the host sets sample position and volume and issues Inject.
 * CreateDevice picks a model-specific subclass, and CreateCmSymbols must run before anything
 * touches the symbols; after that, status callbacks keep the identity strings and a generated tray
 * description current. Inject posts a sample-data transaction and then an inject transaction to
 * the shared sequencer. Preflight hooks check volume, speed, position and presence against live GC
 * status, while sequence events gate sample edits and set the volume audit level.
 */
namespace GC7890Driver
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Mivotor.Torrerix.DDK;
    using Mivotor.Torrerix.Symbols;
    using Agilent.Analytical.WS7890.Client;
    using CmHelpers;
    using GC7890ConfigHelper;
    using GC7890Helper;
    using GC7890Sequencer;
    using GC7890Driver.Properties;
    using System.Globalization;
    using GC7890Client;

    internal partial class InjectorDevice : CmDevice, IInjector
    {
        /// <summary>
        /// Snapshot of the status fields that shape the tray description.
        /// OnNewStatusUpdateTrayDescription compares a fresh copy against the stored one and
        /// rebuilds the text only when one of the five fields differs.
        /// </summary>
        internal struct TrayDependencies
        {
            internal bool CompatibleWithTray;
            internal int TurretMaxSamples;
            internal int TrayPositions;
            internal bool InjectorPresent;
            internal bool TrayPresent;
        }

        /// <summary>
        /// Last position accepted from the inject handler, in the combined encoding: values above
        /// TURRET_OFFSET address turret slots and all others address tray positions.
        /// </summary>
        protected int                   m_SamplePosition;
        /// <summary>
        /// Location plus "Injector.", for example "FrontInjector."; it is the shared middle segment
        /// of every GC_Method and configuration path built below.
        /// </summary>
        protected string                m_ReflectorLocation;
        /// <summary>
        /// Split point of the position encoding: 1003 means turret slot 3, while 1000 itself still
        /// counts as tray position 1000 because the tests use a strict greater-than.
        /// </summary>
        protected const int             TURRET_OFFSET = 1000;
        /// <summary>
        /// Upper bound for the InjectCount symbol and the multiplier applied to the per-injection
        /// maximum in the volume preflight check.
        /// </summary>
        protected int                   m_maxInjectCount;
        protected IInjectHandler        m_InjectHandler;
        protected InjectorPositionID    m_InjectorPosition;
        protected IStringProperty       m_FirmwareVersion;
        protected IStringProperty       m_ModelNumber;
        protected IStringProperty       m_SerialNumber;
        protected IStringProperty       m_TrayDescription;
        /// <summary>
        /// Previous tray-relevant status; compared on every status update so the tray description
        /// is rebuilt only on change.
        /// </summary>
        protected TrayDependencies      m_oldTrayDependencies;

        /// <summary>
        /// Allowed per-injection volumes for six-stop samplers, as fractions of the syringe size;
        /// NearestPossibleVolume multiplies each by syringe size and inject count.
        /// </summary>
        protected static readonly double[] VALID_INJECT_VOLUMES_SIX_STOP = new double[]{0.02,0.1,0.2,0.3,0.4,0.5};

        /// <summary>
        /// Cleared by the xSequenceInitializing broadcast and set again by xSequenceUninitialized;
        /// while false, position and volume writes are refused with an Abort audit.
        /// </summary>
        protected bool                  m_AllowNewSampleData = true;
        /// <summary>
        /// Severity used for volume range and rounding messages: Error outside sequences, switched
        /// to Warning between OnSequenceStart and OnSequenceEnd.
        /// </summary>
        protected AuditLevel            m_VolumeAuditLevel = AuditLevel.Error;

        protected CmDoubleGcIntSymbol   m_Depth;
        protected CmDoubleGcIntSymbol   m_PostDwell;
        protected CmDoubleGcIntSymbol   m_PreDwell;
        protected CmInjectorSpeedSymbol m_InjectionSpeed;
        protected CmIntSymbol           m_Viscosity;
        protected CmIntSymbol           m_PostA;
        protected CmIntSymbol           m_PostB;
        protected CmIntSymbol           m_Pumps;
        protected CmIntSymbol           m_Prewash;
        protected CmIntSymbol           m_PreA;
        protected CmIntSymbol           m_PreB;
        protected CmDoubleSymbol        m_Syringe;
        /// <summary>
        /// Wraps the inject handler's volume, which is the total over all injections, and maps it
        /// onto the method's Sample[0].Volume entry.
        /// </summary>
        protected CmInjectVolumeSymbol  m_VolumeWrapper;
        protected CmIntSymbol           m_InjectCount;
        protected CmIntSymbol           m_InjectDelay;
        protected CmBoolSymbol          m_Present;
        protected CmBoolSymbol          m_Mounted;
        protected CmStringSymbol        m_BarCode;
        protected CmIntSymbol           m_BarCodeStatus;

        /// <summary>
        /// Largest single injection as a fraction of the syringe, 0.5; it also bounds the
        /// SeventyStop loop in NearestPossibleVolume to 50 steps of 1 %.
        /// </summary>
        protected const double MAX_VOLUME_FACTOR            = 50.0 / 100.0;
        /// <summary>
        /// Smallest injection as a fraction of the syringe, chosen in the constructor: 2 % for
        /// six-stop samplers, 1 % otherwise, so a 10 µl syringe gives 0.2 µl or 0.1 µl.
        /// </summary>
        protected readonly double MIN_VOLUME_FACTOR;

        /// <summary>
        /// Only for readback and display on Turret pad.
        /// </summary>
        protected const string  TURRET_PREFIX = "Turret";

        /// <summary>
        /// Read-only view of the position last set through the inject handler, still in the
        /// encoding where turret slots are offset by TURRET_OFFSET.
        /// </summary>
        internal int DesiredSamplePosition
        { 
            get{ return m_SamplePosition; } 
        } 

        internal override TimebaseLocation InstalledOnTimebase
        {
            get { return ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument; }
        }

        /// <summary>
        /// Creates the injector device matching the configured model, or null if the injector is not installed.
        /// </summary>
        public static InjectorDevice CreateDevice(Mivotor.Torrerix.DDK.IDDK ddk, InjectorConfig InjectorCfg, DeviceManager DeviceMgr)
        {
            // An injector not marked installed gets no device at all, so callers must handle a
            // null result.
            if (!((GC7890ConfigHelper.ExtendedConfig)InjectorCfg.ExtendedConfiguration).Installed)
                return null;

            // The model string of the fixed configuration selects the subclass; any unlisted model
            // falls back to Injector_General_Device rather than failing.
            switch (((StandardFixedConfig)InjectorCfg.FixedConfiguration).Model)
            {
                case "G2913A":
                    return new Injector_7683B_Device(ddk, InjectorCfg, DeviceMgr);

                case "G4513A":
                    return new Injector_7693A_Device(ddk, InjectorCfg, DeviceMgr);

                case "G4567A":
                    return new Injector_7650A_Device(ddk, InjectorCfg, DeviceMgr);

                default:
                    return new Injector_General_Device(ddk, InjectorCfg, DeviceMgr);
            }
        }


        /// <summary>
        /// Derives the reflector path prefix and the minimum-volume factor from the configuration
        /// before any symbols exist.
        /// </summary>
        protected InjectorDevice(Mivotor.Torrerix.DDK.IDDK ddk, InjectorConfig InjectorCfg, DeviceManager DeviceMgr ) : base(ddk, InjectorCfg, DeviceMgr)
        {
            // Example: Location "Back" gives "BackInjector.", which later yields paths such as
            // "GC_Method.Sampler.BackInjector.Injection.DispenseSpeed".
            m_ReflectorLocation = Config.ExtendedConfiguration.Location + "Injector.";
            
            // MIN_VOLUME_FACTOR is readonly, so it can only be assigned here; every stop count
            // gets a value, with unknown counts treated like seventy-stop.
            switch(InjectorCfg.FixedConfiguration.NumberOfSampleStops)
            {
                case NumberOfStops.SixStop:
                    MIN_VOLUME_FACTOR = 2.0 / 100.0;
                    break;

                case NumberOfStops.SeventyStop:
                    MIN_VOLUME_FACTOR = 1.0 / 100.0;
                    break;

                default:
                    MIN_VOLUME_FACTOR = 1.0 / 100.0;
                    break;
            }

            // A tray position count of -10 differs from the 0 used when no tray is reported and
            // from any real count, so the first status update always builds the tray description.
            m_oldTrayDependencies.CompatibleWithTray = false;
            m_oldTrayDependencies.TrayPositions      = -10;
            m_oldTrayDependencies.TurretMaxSamples   = 2;
        }


        #region Overwriting CmSymbols

        /// <summary>
        /// Creates the connected CmSymbolWrappers of the CmDevice object.
        /// </summary>
        public override bool CreateCmSymbols( IDevice ParentDevice )
        {
            // Base symbols come first; a base failure aborts without creating any injector
            // symbols.
            if( !base.CreateCmSymbols(ParentDevice) )
                return false;

            try
            {
                // The DDK device node must exist before anything else here, because every later
                // Create* call attaches its property to m_DdkDevicePointer.
                m_DdkDevicePointer = base.CreateDevice(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).DeviceName, InjectorResources.HID_INJECTOR, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument);
                
                SetOwner();
                // The location string becomes the Front or Back ID that selects this injector's
                // status record, and its char value also feeds the device's small icon attribute.
                m_InjectorPosition = GC7890Converter.Get_InjectorPositionID_FromString(Config.ExtendedConfiguration.Location);

                m_FirmwareVersion = CmCommonProperties.CreateStringProperty(m_DDK, m_DdkDevicePointer, CmCommonProperties.StringPropertyID.FIRMWARE_VERSION);
                m_ModelNumber     = CmCommonProperties.CreateStringProperty(m_DDK, m_DdkDevicePointer, CmCommonProperties.StringPropertyID.MODEL_NUMBER);
                m_SerialNumber    = CmCommonProperties.CreateStringProperty(m_DDK, m_DdkDevicePointer, CmCommonProperties.StringPropertyID.SERIAL_NUMBER);
                
                // initial update in simulation mode or when not connected
                m_FirmwareVersion.Update(Resources.MSG_DEMO_FIRMWARE);
                m_ModelNumber.Update(Resources.MSG_DEMO_MODEL);
                m_SerialNumber.Update(Resources.MSG_DEMO_SERIAL);

                (m_DdkDevicePointer as Mivotor.Torrerix.Symbols.Extensions.IAttributeDefinition).AddSmall((short)Mivotor.Torrerix.Symbols.StandardIconID.Instrument,(char)m_InjectorPosition);

                // Order matters: CreateInjectSpeed must precede CreateSyringe, which assigns
                // m_InjectionSpeed.Syringe, and CreateSyringe must precede
                // CreateInjectHandlerSymbol, which hands m_Syringe to the volume wrapper.
                CreateDepth();
                CreatePostDwell();
                CreatePreDwell();
                CreateInjectSpeed();
                CreateViscosity();
                CreateReps(out m_PostA,   "Post_a",   InjectorResources.HID_POST_A,   "PostWashA");
                CreateReps(out m_PostB,   "Post_b",   InjectorResources.HID_POST_B,   "PostWashB");
                CreateReps(out m_Pumps,   "Pumps",    InjectorResources.HID_PUMPS,    "SamplePumps");
                m_Pumps.DebugBreak(false, false);
                CreateReps(out m_Prewash, "Prewash",  InjectorResources.HID_PREWASH,  "SampleWash");
                CreateReps(out m_PreA,    "Pre_a",    InjectorResources.HID_PRE_A,    "PreWashA");
                CreateReps(out m_PreB,    "Pre_b",    InjectorResources.HID_PRE_B,    "PreWashB");
                CreateSyringe();
                CreateInjectHandlerSymbol();
                CreateTrayDescription();
                CreateInjectCount();
                CreateInjectDelay();
                CreatePresent();
                CreateMounted();

                // Barcode symbols are created only when the sampler's tray configuration reports a
                // barcode reader installed; otherwise m_BarCode and m_BarCodeStatus stay null.
                if (this.DeviceManager.SamplerDevice.Config.TrayConfiguration.ExtendedConfiguration.BCRInstalled)
                {
                    CreateBarCode();
                    CreateBarCodeStatus();
                }

                // Event handlers are attached last, after every symbol they read exists.
                m_DdkDevicePointer.OnBroadcast += new Mivotor.Torrerix.Symbols.BroadcastEventHandler(Injector_OnBroadcast);
                m_DdkDevicePointer.OnSequenceStart += new Mivotor.Torrerix.Symbols.SequencePreflightEventHandler(OnSequenceStart);
                m_DdkDevicePointer.OnSequenceEnd += new Mivotor.Torrerix.Symbols.SequencePreflightEventHandler(OnSequenceEnd);
            }
            catch (Exception x)
            {
                // Any failure during creation is traced and reported as false; symbols created
                // before the failure are left in place.
                System.Diagnostics.Trace.WriteLine(x.Message);
                return false;
            }

            return true;
        }



        /// <summary>
        /// Needle depth offset, shown in mm and converted to the driver's unit from the
        /// configuration, with limits from the configured minimum and maximum offsets.
        /// </summary>
        private void CreateDepth()
        {
            string    unit   = "mm";
            string    driver = Config.ExtendedConfiguration.DepthDriverUnit;

            m_Depth = new CmDoubleGcIntSymbol( 
                m_DDK, m_DdkDevicePointer, null, 
                "Depth", InjectorResources.HID_DEPTH,           // <=== UI Property name
                Config.ExtendedConfiguration.MinDepthOffset,    // <=== Minimum   
                Config.ExtendedConfiguration.MaxDepthOffset,    // <=== Maximum   
                1,                                              // <=== Resolution   
                unit, driver,                                   // <=== Unit
                new string[] {"Default"}, new int[] {0}, 
                m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument) );

            // With "FrontInjector." the read path is
            // "GC_Method.Sampler.FrontInjector.Sample[0].DepthOffset".
            StringBuilder reflector = new StringBuilder("GC_Method.Sampler." + m_ReflectorLocation);
            string symbolPath = reflector.ToString() + "Sample[0].DepthOffset";

            // The second argument joins with "#" the three Sample slots plus the SampleWash and
            // SamplePumps entries, so the one Depth value is registered against five method
            // locations.
            StringBuilder symbolReg = new StringBuilder(symbolPath);
            symbolReg.Append("#" + reflector.ToString() + "Sample[1].DepthOffset");
            symbolReg.Append("#" + reflector.ToString() + "Sample[2].DepthOffset");
            symbolReg.Append("#" + reflector.ToString() + "SampleWash.DepthOffset");
            symbolReg.Append("#" + reflector.ToString() + "SamplePumps.DepthOffset");

            m_Depth.CustomizeSymbol(symbolPath, symbolReg.ToString());
            m_Depth.CustomizeSymbol(true);    // <== overwrite secured
            m_Depth.CustomizeSymbol( Mivotor.Torrerix.Symbols.AuditLevel.Advanced);

            // Starts at 0.0 until the first real value arrives.
            m_Depth.InitialUpdate(0.0);
        }
        /// <summary>
        /// Dwell time after injection, in minutes, with resolution 2 and limits shared with
        /// PreDwell; it maps to a single method path.
        /// </summary>
        private void CreatePostDwell()
        {
            string unit   = "min";
            string driver = Config.ExtendedConfiguration.DwellTimeDriverUnit;

            m_PostDwell = new CmDoubleGcIntSymbol( 
                m_DDK, m_DdkDevicePointer, null, 
                "PostDwell", InjectorResources.HID_POSTDWELL,   // <=== UI Property name
                Config.ExtendedConfiguration.MinDwellTime,  // <=== Minimum   
                Config.ExtendedConfiguration.MaxDwellTime,  // <=== Maximum   
                2,                      // <=== Resolution   
                unit, driver, null, null,
                m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument) );

            StringBuilder reflector = new StringBuilder("GC_Method.Sampler." + m_ReflectorLocation);
            string symbolPath = reflector.ToString() + "Injection.PostInjectionDwellTime";

            StringBuilder symbolReg = new StringBuilder(symbolPath);

            m_PostDwell.CustomizeSymbol(symbolPath, symbolReg.ToString());
            m_PostDwell.CustomizeSymbol(Mivotor.Torrerix.Symbols.AuditLevel.Advanced);
            m_PostDwell.CustomizeSymbol(true);   // <== overwrite secured

            m_PostDwell.InitialUpdate(0.0);
        }
        /// <summary>
        /// Same as PostDwell but bound to the PreInjectionDwellTime path.
        /// </summary>
        private void CreatePreDwell()
        {
            string unit   = "min";
            string driver = Config.ExtendedConfiguration.DwellTimeDriverUnit;

            m_PreDwell = new CmDoubleGcIntSymbol( 
                m_DDK, m_DdkDevicePointer, null, 
                "PreDwell", InjectorResources.HID_PREDWELL,       // <=== UI Property name
                Config.ExtendedConfiguration.MinDwellTime,  // <=== Minimum   
                Config.ExtendedConfiguration.MaxDwellTime,  // <=== Maximum   
                2,  // <=== Resolution   
                unit, driver, null, null,
                m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument) );

            StringBuilder reflector = new StringBuilder("GC_Method.Sampler." + m_ReflectorLocation);
            string symbolPath = reflector.ToString() + "Injection.PreInjectionDwellTime";

            StringBuilder symbolReg = new StringBuilder(symbolPath);

            m_PreDwell.CustomizeSymbol(symbolPath, symbolReg.ToString());
            m_PreDwell.CustomizeSymbol(Mivotor.Torrerix.Symbols.AuditLevel.Advanced);
            m_PreDwell.CustomizeSymbol(true);   // <== overwrite secured

            m_PreDwell.InitialUpdate(0.0);
        }
        private void CreateInjectSpeed()
        {
            double[] speedValues = GC7890LimitsAndValues.GetPresets("Syringe", Config.ExtendedConfiguration.Model);
            // Takes the last syringe preset for this model, divides it by 100 and multiplies by
            // 60000; a last preset of 10 gives 6000. The result is passed as the speed symbol's
            // maximum inject volume.
            double maxInjectVol  = (speedValues[speedValues.Length - 1] / 100.0) * 60000.0;

            // The default and the initial value are the first dispense preset; the full dispense
            // preset list is converted to ints as the symbol's allowed preset values.
            m_InjectionSpeed = new CmInjectorSpeedSymbol(   
                m_DDK, m_DdkDevicePointer,
                "Speed", InjectorResources.HID_SPEED,   // <=== UI Property 
                GC7890LimitsAndValues.GetPresets("Injector", "dispense")[0],  // Default: the slowest injector speed
                maxInjectVol,                   // <=== Maximum Inject Volume  
                Array.ConvertAll <double,int> (GC7890LimitsAndValues.GetPresets("Injector", "dispense"), 
					    input => Convert.ToInt32 (input) ),
                m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument) );


            m_InjectionSpeed.CustomizeSymbol(true );
            m_InjectionSpeed.CustomizeSymbol( Mivotor.Torrerix.Symbols.AuditLevel.Advanced );
            StringBuilder symbolReg = new StringBuilder("GC_Method.Sampler.");
            symbolReg.Append(m_ReflectorLocation);

            symbolReg.Append("Injection.DispenseSpeed");
            // Speed reads and writes the same single path, Injection.DispenseSpeed.
            m_InjectionSpeed.CustomizeSymbol(symbolReg.ToString(),symbolReg.ToString());


            m_InjectionSpeed.InitialUpdate( GC7890LimitsAndValues.GetPresets("Injector", "dispense")[0]);
        }
        /// <summary>
        /// Viscosity delay in seconds, converted to the driver unit from the configuration, with
        /// configured limits.
        /// </summary>
        private void CreateViscosity()
        {
            string unit   = "s";
            string driver = Config.ExtendedConfiguration.ViscosityDelayDriverUnit;

            m_Viscosity = new CmIntSymbol(  
                m_DDK, m_DdkDevicePointer, 
                null, 
                "Viscosity", InjectorResources.HID_VISCOSITY,       // <=== UI Property name 
                Config.ExtendedConfiguration.MinViscosityDelay,  // <=== Minimum   
                Config.ExtendedConfiguration.MaxViscosityDelay,    // <=== Maximum   
                unit, driver,                               // <=== Unit     
                null, null );                               // <=== Custom Enum   

            StringBuilder reflector = new StringBuilder("GC_Method.Sampler." + m_ReflectorLocation);
            string symbolPath = reflector.ToString() + "Sample[0].ViscosityDelay";

            // One value is registered against nine method sections: three Sample slots, both
            // pre-washes, the sample wash, the pumps and both post-washes.
            StringBuilder symbolReg = new StringBuilder(symbolPath);
            symbolReg.Append("#" + reflector.ToString() + "Sample[1].ViscosityDelay");
            symbolReg.Append("#" + reflector.ToString() + "Sample[2].ViscosityDelay");
            symbolReg.Append("#" + reflector.ToString() + "PreWashA.ViscosityDelay");
            symbolReg.Append("#" + reflector.ToString() + "PreWashB.ViscosityDelay");
            symbolReg.Append("#" + reflector.ToString() + "SampleWash.ViscosityDelay");
            symbolReg.Append("#" + reflector.ToString() + "SamplePumps.ViscosityDelay");
            symbolReg.Append("#" + reflector.ToString() + "PostWashA.ViscosityDelay");
            symbolReg.Append("#" + reflector.ToString() + "PostWashB.ViscosityDelay");

            m_Viscosity.CustomizeSymbol(symbolPath, symbolReg.ToString());
            m_Viscosity.CustomizeSymbol(true);
            m_Viscosity.InitialUpdate(0);
        }

        /// <summary>
        /// Shared builder for the six repetition counters. Each gets the configured repetition
        /// limits, no unit, and reads and writes the path "&lt;reflector&gt;&lt;section&gt;.Reps",
        /// starting at 0.
        /// </summary>
        private void CreateReps(out CmIntSymbol symbol, string symbolName, string help, string reflectSubstring )
        {
            string unit   = null;
            string driver = null;
            int min = Config.ExtendedConfiguration.MinRepetition;
            int max = Config.ExtendedConfiguration.MaxRepetition;

            symbol = new CmIntSymbol(  
                m_DDK, m_DdkDevicePointer, null, 
                symbolName, help,     // <=== UI Property name
                min, max,             // <=== Minimum, Maximum
                unit, driver, null, null );   // <=== Unit, Custom Enum   

            // For example "PreWashA" gives "GC_Method.Sampler.FrontInjector.PreWashA.Reps".
            StringBuilder reflector = new StringBuilder("GC_Method.Sampler." + m_ReflectorLocation);
            reflector.Append( reflectSubstring);
            reflector.Append( ".Reps"); 

            symbol.CustomizeSymbol(reflector.ToString(), reflector.ToString() );
            symbol.CustomizeSymbol(true);
            symbol.InitialUpdate(0);
        }

        /// <summary>
        /// Syringe size, taken from the model's syringe presets: the first and last presets are the
        /// limits and the list itself is the only legal set.
        /// </summary>
        private void CreateSyringe()
        {
            double[] volumeValues = GC7890LimitsAndValues.GetPresets("Syringe", Config.ExtendedConfiguration.Model);
            
            ITypeDouble ddkVolumeType = m_DDK.CreateDouble(volumeValues[0], volumeValues[volumeValues.Length-1], 1);
            ddkVolumeType.LegalValues = volumeValues;
            // The unit name comes from the unit conversion lookup for "µl".
            ddkVolumeType.Unit = new UnitConversion().PhysUnitName( new UnitConversion().PhysUnitFindLatin("µl"));

            IDoubleProperty ddkVolumeProperty    = m_DdkDevicePointer.CreateProperty("Syringe", InjectorResources.HID_SYRINGE, ddkVolumeType );
            ddkVolumeProperty.Writeable          = true;

            m_Syringe = new CmDoubleSymbol(ddkVolumeProperty, m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));

            m_Syringe.CustomizeSymbol( true );
            StringBuilder reflector = new StringBuilder("Variable.ALS.");
            reflector.Append( m_ReflectorLocation);
            reflector.Append( "SyringeVolume"); 

            // Syringe values are read from the effective configuration and written to the GC
            // configuration, not to the method, so a change alters the instrument setup.
            m_Syringe.CustomizeSymbol("EffectiveConfiguration." + reflector.ToString(), "GC_Config." + reflector.ToString() );

            // The speed symbol needs the syringe for its speed handling, which is why
            // CreateInjectSpeed must already have run.
            m_InjectionSpeed.Syringe = m_Syringe;
            m_Syringe.InitialUpdate(volumeValues[0]);
        }

        private void CreateTrayDescription()
        {
            // Plain text property of up to 2500 characters, filled by UpdateTrayDescription with
            // tray and turret layout entries.
            ITypeString type = m_DDK.CreateString(2500);
            m_TrayDescription = m_DdkDevicePointer.CreateStandardProperty(Mivotor.Torrerix.Symbols.StandardPropertyID.TrayDescription, type);
            m_TrayDescription.Writeable = false;

            m_TrayDescription.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Service;

            // Every new status from the StatusManager triggers the change check in
            // OnNewStatusUpdateTrayDescription.
            m_DeviceManager.StatusManager.OnNewSymbolStatus += this.OnNewStatusUpdateTrayDescription;
        }

        private void CreateInjectCount()
        {
            // Number of large-volume repetitions, limited by the configured minimum and
            // m_maxInjectCount, and bound to Injection.LargeVolumeReps.
            m_InjectCount = new CmIntSymbol(m_DDK, m_DdkDevicePointer, null,
                "InjectCount", InjectorResources.HID_INJECT_COUNT,
                Config.ExtendedConfiguration.MinInjectCount, m_maxInjectCount,
                string.Empty, null, null);
            
            m_InjectCount.CustomizeSymbol(true);
            String symbolPath = "GC_Method.Sampler." + m_ReflectorLocation + "Injection.LargeVolumeReps";
            m_InjectCount.CustomizeSymbol(symbolPath , symbolPath);

            m_InjectCount.InitialUpdate(Config.ExtendedConfiguration.MinInjectCount);
        }
        /// <summary>
        /// Delay between large-volume repetitions, in seconds, bound to Injection.LargeVolumeDelay
        /// and starting at the configured minimum.
        /// </summary>
        private void CreateInjectDelay()
        {
            m_InjectDelay = new CmIntSymbol(m_DDK, m_DdkDevicePointer, null,
                "InjectDelay", InjectorResources.HID_INJECT_DELAY,
                Config.ExtendedConfiguration.MinInjectDelay, Config.ExtendedConfiguration.MaxInjectDelay,
                "s", "s", null, null);

            m_InjectDelay.CustomizeSymbol(true);
            String symbolPath = "GC_Method.Sampler." + m_ReflectorLocation + "Injection.LargeVolumeDelay";
            m_InjectDelay.CustomizeSymbol(symbolPath , symbolPath);

            m_InjectDelay.InitialUpdate(Config.ExtendedConfiguration.MinInjectDelay);
        }

        /// <summary>
        /// Reflects the configuration's Present flag; it has no initial update, so its value stays
        /// unset until the configuration supplies one.
        /// </summary>
        private void CreatePresent()
        {
            m_Present = new CmBoolSymbol(m_DDK, m_DdkDevicePointer, null,
                "Present", InjectorResources.HID_PRESENT,
                typeof(GC7890Client.Bool));

            m_Present.CustomizeSymbol(AuditLevel.Expert);
            m_Present.CustomizeSymbol(false);

            m_Present.CustomizeSymbol("EffectiveConfiguration.Fixed.ALS."
                                      + m_ReflectorLocation + "Present");

            // Each change of the Present value refreshes the identity strings and logs an
            // installed or removed message.
            m_Present.OnPropertyUpdated += m_Present_OnPropertyUpdated;
        }

        /// <summary>
        /// Reflects the configuration's Mounted flag and starts at Convert.ToInt32(true), which is
        /// 1.
        /// </summary>
        private void CreateMounted()
        {
            m_Mounted = new CmBoolSymbol(m_DDK, m_DdkDevicePointer, null,
                "Mounted", InjectorResources.HID_MOUNTED,
                typeof(GC7890Client.Bool));

            m_Mounted.CustomizeSymbol(AuditLevel.Expert);

            m_Mounted.CustomizeSymbol("EffectiveConfiguration.Fixed.ALS."
                                      + m_ReflectorLocation + "Mounted");

            m_Mounted.InitialUpdate(Convert.ToInt32(true));
        }

        /// <summary>
        /// Last barcode read, up to 64 characters, read from
        /// "GC_Status.ALS.&lt;Location&gt;Barcode", for example "GC_Status.ALS.FrontBarcode"; it
        /// starts empty.
        /// </summary>
        private void CreateBarCode()
        {
            m_BarCode = new CmStringLoggingSymbol(m_DDK, m_DdkDevicePointer, "BarCode",
                InjectorResources.HID_BARCODE, 64);

            m_BarCode.CustomizeSymbol(String.Format("GC_Status.ALS.{0}Barcode",
                Config.ExtendedConfiguration.Location));

            m_BarCode.StringProperty.Update(String.Empty);
        }

        private void CreateBarCodeStatus()
        {
            // The limits are the first and last entries of Enum.GetValues, which orders members by
            // their binary value, and the names and values become the symbol's enumeration.
            Array barcodeValues = Enum.GetValues(typeof(BarcodeStatusEnum));
            int  min     = Convert.ToInt32(barcodeValues.GetValue(0));
            int  max     = Convert.ToInt32(barcodeValues.GetValue(barcodeValues.Length - 1));

            m_BarCodeStatus = new CmIntSymbol(m_DDK, m_DdkDevicePointer, null,
                "BarCodeStatus", InjectorResources.HID_BARCODE_STATUS,
                min, max, 
                string.Empty, Enum.GetNames(typeof(BarcodeStatusEnum)),
                Enum.GetValues(typeof(BarcodeStatusEnum)));

            m_BarCodeStatus.CustomizeSymbol(String.Format("GC_Status.ALS.{0}BarcodeStatus",
                Config.ExtendedConfiguration.Location));

            m_BarCodeStatus.CustomizeSymbol(AuditLevel.Expert);
            // Starts at Barcode_NoTrayPresentCompatible until status reports otherwise.
            m_BarCodeStatus.InitialUpdate(Convert.ToInt32(BarcodeStatusEnum.Barcode_NoTrayPresentCompatible));
        }

        #endregion


        #region Chromeleon Inject Command

        /// <summary>
        /// Preflight check for a volume set in a program. Manual runs are refused outright;
        /// otherwise the volume must lie in the syringe-based range and should match a reachable
        /// volume.
        /// </summary>
        private void OnPreflightSetVolumeProperty(SetPropertyEventArgs args)
        {
            if (args.RunContext.IsManual)
            {
                m_DdkDevicePointer.AuditMessage(AuditLevel.Error, InjectorResources.MSG_NOT_MANUAL);
                return;
            }

            SetDoublePropertyEventArgs typedargs = args as SetDoublePropertyEventArgs;

            // The inject count and the syringe size both come from the program if it sets them,
            // otherwise from the current values.
            int injectCount = GetInjectCount(args.RunContext);
            double syringeSize = Preflighting.GetPgmOrActualValue(args.RunContext, m_Syringe.DoubleProperty);
            // Example with a 10 µl six-stop syringe: minimum is 0.2 µl and, with m_maxInjectCount
            // of 2, maximum is 10 × 0.5 × 2 = 10 µl.
            double minVolume = syringeSize * MIN_VOLUME_FACTOR;
            double maxVolume = (syringeSize * MAX_VOLUME_FACTOR) * m_maxInjectCount;
            double newVolume = typedargs.NewValue.GetValueOrDefault();

            // Check if the range is exceeded

            if (newVolume < minVolume || newVolume > maxVolume)
            {
                // Audits at Error outside a sequence and at Warning inside one, then returns
                // without the rounding check.
                m_DdkDevicePointer.AuditMessage(m_VolumeAuditLevel, string.Format(InjectorResources.ERR_WRONG_VOLUME, minVolume, maxVolume));
                return;
            }

            // Example: 10 µl syringe, six stops, one injection, 2.4 µl requested; the nearest
            // reachable volume is 2.0 µl, so the message reports 2.4 replaced by 2.0. The 1e-10
            // tolerance keeps floating-point noise from triggering it.
            double newNearestVolume = NearestPossibleVolume(newVolume, injectCount, syringeSize, Config.FixedConfiguration.NumberOfSampleStops);
            if (Math.Abs(newNearestVolume - newVolume) > 1e-10)
            {
                m_DdkDevicePointer.AuditMessage(m_VolumeAuditLevel, string.Format(InjectorResources.ERR_USED_OTHER_VOLUME, newVolume, newNearestVolume));
            }
        }

        /// <summary>
        /// Inject is rejected as an Error audit when used in a manual run; program runs pass
        /// without further checks here.
        /// </summary>
        private void InjectCommand_OnPreflightCommand(Mivotor.Torrerix.Symbols.CommandEventArgs args)
        {
            if (args.RunContext.IsManual)
            {
                m_DdkDevicePointer.AuditMessage(AuditLevel.Error, InjectorResources.ERR_NOT_MANUAL_INJECT);
            }

        }

        /// <summary>
        /// The host's inject handler of this injector: sample position, volume and the Inject command,
        /// whose response the sequencer gives once the GC runs.
        /// </summary>
        private void CreateInjectHandlerSymbol()
        {
            // The handler accepts volumes from 0 to 500 µl with three decimals and positions from
            // 0 to 1000.
            ITypeDouble volumeType = m_DDK.CreateDouble(0.0, 500.0, 3);
            volumeType.Unit = "µl";
            ITypeInt positionType = m_DDK.CreateInt(0, 1000);
            m_InjectHandler = m_DdkDevicePointer.CreateInjectHandler(volumeType, positionType);
            m_InjectHandler.PositionProperty.OnSetProperty += PositionProperty_OnSetProperty;
            m_InjectHandler.VolumeProperty.OnSetProperty += VolumeProperty_OnSetProperty;
            m_InjectHandler.InjectCommand.OnCommand += OnInject;
            m_InjectHandler.InjectCommand.OnPreflightCommand += InjectCommand_OnPreflightCommand;
            // The sequencer's inject response is forwarded straight to the handler, which
            // completes the host's Inject command.
            m_DeviceManager.Sequencer.NotifyInjectResponse += m_InjectHandler.NotifyInjectResponse;

            // The volume is the total of all injections; the GC method holds one injection's share.
            m_VolumeWrapper = new CmInjectVolumeSymbol(m_InjectHandler.VolumeProperty, m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument), Config.FixedConfiguration.NumberOfSampleStops, false, this);
            // The volume wrapper reads the syringe size from m_Syringe, so CreateSyringe must run
            // before this method.
            m_VolumeWrapper.Syringe = m_Syringe;
            string volume = "GC_Method.Sampler." + m_ReflectorLocation + "Sample[0].Volume";
            m_VolumeWrapper.CustomizeSymbol(volume, volume);
            m_VolumeWrapper.InitialUpdate(0.0);
        }

        /// <summary>
        /// Stores a host-set total volume in the volume wrapper; it is refused while a sequence is
        /// initialized, and a missing value is rejected with an Abort audit.
        /// </summary>
        private void VolumeProperty_OnSetProperty(SetPropertyEventArgs args)
        {
            SetDoublePropertyEventArgs typedargs = args as SetDoublePropertyEventArgs;
            if (!m_AllowNewSampleData)
            {
                m_DdkDevicePointer.AuditMessage(AuditLevel.Abort, InjectorResources.MSG_UPDATE_SAMPE_NOT_ALLOWED);
                return;
            }
            if (typedargs.NewValue.HasValue)
            {
                // Only the wrapper is updated here; it holds the total, while the method entry
                // Sample[0].Volume holds a single injection's share.
                m_VolumeWrapper.TotalDesiredValue = typedargs.NewValue.Value;
            }
            else
            {
                m_DdkDevicePointer.AuditMessage(AuditLevel.Abort, InjectorResources.MSG_INVALID_VOLUME);
            }
        }

        /// <summary>
        /// Stores the host-set sample position and echoes it back to the property so the host sees
        /// the accepted value.
        /// </summary>
        private void PositionProperty_OnSetProperty(SetPropertyEventArgs args)
        {
            SetIntPropertyEventArgs typedargs = args as SetIntPropertyEventArgs;

            // No new Sample Data when sequence is runnning.
            if (!m_AllowNewSampleData)
            {
                m_DdkDevicePointer.AuditMessage(AuditLevel.Abort, InjectorResources.MSG_UPDATE_SAMPE_NOT_ALLOWED);
                return;
            }
            // A null value leaves m_SamplePosition unchanged and raises an Abort audit.
            if (typedargs.NewValue.HasValue)
            {
                m_SamplePosition = typedargs.NewValue.Value;
                m_InjectHandler.PositionProperty.Update(m_SamplePosition);
            }
            else
            {       
                m_DdkDevicePointer.AuditMessage(AuditLevel.Abort, InjectorResources.MSG_INVALID_POSITION);
            }
        }
	 
        /// <summary>
        /// Uses the position last stored by PositionProperty_OnSetProperty, so the host must set
        /// the position before issuing Inject.
        /// </summary>
        private void OnInject(CommandEventArgs args)
        {
            SequenceSampleDataTransaction transaction = createSampleTransaction(m_SamplePosition);
            m_DeviceManager.Sequencer.PostTransaction(transaction);
            // Posted after the sample-data transaction, so the sequencer already has the sample
            // source when the inject request arrives.
            m_DeviceManager.Sequencer.PostTransaction(new SequenceInjectTransaction());
        }

        #endregion

        #region Internal Methods and Properties
        /// <summary>
        /// Gives the extended Configuration of the Injector
        /// </summary>
        internal InjectorConfig Config
        {
            get
            {
                return m_Config as InjectorConfig;
            }
        }
         
        /// <summary>
        /// Turns the encoded position into a sample source for the sequencer. Turret slots are
        /// offset by TURRET_OFFSET, and each branch checks its item against the live GC
        /// configuration.
        /// </summary>
        private SequenceSampleDataTransaction createSampleTransaction(int position)
        {
            StartRequestSampleSource sampleSource = new StartRequestSampleSource();
          

            int injectorItem;
            bool isTrayPosition;
            // Example: 1005 becomes turret item 5, while 12 and also 1000 stay tray positions.
            if (position > TURRET_OFFSET)
            {
                injectorItem = position - TURRET_OFFSET;
                isTrayPosition = false;
            }
            else
            {
                injectorItem = position;
                isTrayPosition = true;
            }

            // Tray items must satisfy 1 ≤ item ≤ the tray position count reported in the GC
            // configuration; item 0 or a larger number raises an Abort audit.
            if (isTrayPosition)
            {
                sampleSource.ItemElementName = ItemChoiceType1.Position;    
                if(( 0 >= injectorItem )  ||
                   ( injectorItem > m_DeviceManager.StatusManager.GetGCConfig().Fixed.ALS.Tray.Positions))
                {
                    m_DdkDevicePointer.AuditMessage(AuditLevel.Abort, InjectorResources.MSG_INVALID_POSITION);
                }
            }
            else
            {
                sampleSource.ItemElementName = ItemChoiceType1.Turret;
                int maxTurretSampleCount = 0;
                // The turret limit is read from the front or back injector record by location
                // string; any other location throws.
                if (Config.ExtendedConfiguration.Location == "Front")
                    maxTurretSampleCount = (int)m_DeviceManager.StatusManager.GetGCConfig().Fixed.ALS.FrontInjector.TurretMaxSamples;
                else if (Config.ExtendedConfiguration.Location == "Back")
                    maxTurretSampleCount = (int)m_DeviceManager.StatusManager.GetGCConfig().Fixed.ALS.BackInjector.TurretMaxSamples;
                else
                    throw new Exception("Location should be Front or Back");

                if((0 >= injectorItem) ||
                   (injectorItem > maxTurretSampleCount))
                {
                   m_DdkDevicePointer.AuditMessage(AuditLevel.Abort, InjectorResources.MSG_INVALID_POSITION);
                }
            }

            // The item is set even when one of the range checks above has raised an audit.
            sampleSource.Item = injectorItem;

            // The injector ID tells the sequencer which injector the sample belongs to.
            int injectorPos = (int)m_InjectorPosition;

            return new SequenceSampleDataTransaction(sampleSource, injectorPos);

        }

        /// <summary>
        /// Rounds a desired total volume to the closest one the sampler can deliver for the given
        /// syringe and inject count; stop counts other than six or seventy return the request
        /// unchanged.
        /// </summary>
        internal static double NearestPossibleVolume(double desiredTotalVolume, int injectCounts, double syringeSize, NumberOfStops numStops)
        {
            // Because the comparisons use <=, a tie between two candidates is resolved in favour
            // of the later, larger one.
            double diff = double.MaxValue;
            double resultVolume = -1;

            switch (numStops)
            {
                // Example: syringe 10, one injection gives candidates 0.2, 1, 2, 3, 4 and 5; a
                // request of 2.5 lies exactly between 2 and 3, and the tie rule returns 3.
                case NumberOfStops.SixStop:
                    foreach (double validInjectVol in VALID_INJECT_VOLUMES_SIX_STOP)
                    {
                        double nextVol = validInjectVol * syringeSize * injectCounts;
                        double nextDiff = Math.Abs(nextVol - desiredTotalVolume);
                        if (nextDiff <= diff)
                        {
                            resultVolume = nextVol;
                            diff = nextDiff;
                        }
                    }
                    break;

                // Tries 1 % to 50 % of the syringe in 1 % steps, times the inject count; with
                // syringe 10, two injections and a request of 3.33, step 17 gives 3.4, whose
                // difference of 0.07 beats the 0.13 of step 16.
                case NumberOfStops.SeventyStop:
                    for (int i = 1; i <= (int)(MAX_VOLUME_FACTOR * 100); i += 1)
                    {
                        double nextVol = syringeSize * (double)i * injectCounts / 100.0;
                        double nextDiff = Math.Abs(nextVol - desiredTotalVolume);
                        if (nextDiff <= diff)
                        {
                            resultVolume = nextVol;
                            diff = nextDiff;
                        }
                    }
                    break;

                default:
                    resultVolume = desiredTotalVolume;
                    break;
            }

            return resultVolume;
        }

        /// <summary>
        /// Status callback that rebuilds the tray description only when the injector or tray facts
        /// it depends on have changed; it always reports true.
        /// </summary>
        private bool OnNewStatusUpdateTrayDescription(object NewStatusObject)
        {
            ALSInjectorInfo alsInfoObject = GetInjectorFixedConfig();
            
            TrayDependencies newValues;
            newValues.CompatibleWithTray = alsInfoObject.CompatibleWithTray;
            newValues.TurretMaxSamples   = alsInfoObject.TurretMaxSamples;
            newValues.TrayPositions      = 0;
            newValues.InjectorPresent    = alsInfoObject.Present;
            newValues.TrayPresent        = false;

            // A missing tray record leaves positions at 0 and the tray marked absent.
            ALSTrayInfo trayInfoObject = m_DeviceManager.StatusManager.GetGCConfig().Fixed.ALS.Tray;


            if (trayInfoObject != null)
            {
                newValues.TrayPositions = trayInfoObject.Positions;
                newValues.TrayPresent = trayInfoObject.Present;
            }


            // Any one of the five fields differing triggers a rebuild; the snapshot is stored only
            // after the rebuild.
            if( (m_oldTrayDependencies.CompatibleWithTray != newValues.CompatibleWithTray)
              ||(m_oldTrayDependencies.TrayPositions      != newValues.TrayPositions     )
              ||(m_oldTrayDependencies.TurretMaxSamples   != newValues.TurretMaxSamples  )
              ||(m_oldTrayDependencies.InjectorPresent    != newValues.InjectorPresent   )
              ||(m_oldTrayDependencies.TrayPresent        != newValues.TrayPresent       )
              )
            {
                UpdateTrayDescription(alsInfoObject, m_DeviceManager.StatusManager.GetGCConfig().Fixed.ALS.Tray);

                m_oldTrayDependencies = newValues;
            }

            return true;
        }

        /// <summary>
        /// Builds the tray description text as a series of tray{...} entries, one per line: tray
        /// racks first, when a compatible tray is present, then the injector's turret, when the
        /// injector is present.
        /// </summary>
        private void UpdateTrayDescription(ALSInjectorInfo alsInfo, ALSTrayInfo trayInfo)
        {
            #region String preprocessing

            // Numbers are formatted with the invariant culture so decimals always use '.', which
            // keeps them apart from the ';' and ',' used in the text.
            var inv = CultureInfo.InvariantCulture;
            string strRadius20 = 1.7.ToString("0.##", inv);
            #endregion

            // Starts with the description property's maximum length as capacity.
            StringBuilder sb = new StringBuilder((m_TrayDescription.ValueType as ITypeString).Length);

            // Tray entries need three things: the tray installed in the sampler configuration,
            // status reporting the tray present, and the injector reporting tray compatibility.
            if (((GC7890ConfigHelper.ExtendedConfig)m_DeviceManager.SamplerDevice.Config.TrayConfiguration.ExtendedConfiguration).Installed == true
                &&
                trayInfo != null && trayInfo.Present == true
                &&
                alsInfo.CompatibleWithTray == true)
            {
                switch (trayInfo.Positions)
                {

                    // Builds 20 entries of 5 tubes each, numbered 1, 6, 11 up to 96. Their start
                    // points lie on a circle, beginning at -3π/4 and stepping π/10, so 20 steps
                    // cover the full turn.
                    case 100:
                        for (int i = 0; i < 20; i++)
                        {
                            const double H26_pos_Hex_Slant = -(3.0 * Math.PI / 4.0);
                            const double xMove = -0.85;
                            const double yMove = -0.85;

                            // For i = 0 the start point is cos(-3π/4)·6.2 - 0.85 ≈ -5.23 and
                            // -sin(-3π/4)·6.2 - 0.85 ≈ 3.53, and the line step is about (-1.39,
                            // 1.39).
                            double angle = H26_pos_Hex_Slant + Math.PI / 10.0 * i;
                            double TubePosOnH26X = Math.Cos(angle) * 6.2 + xMove;
                            double TubePosOnH26Y = -Math.Sin(angle) * 6.2 + yMove;

                            double TubePos23x = Math.Cos(angle) * 9.8 / 5.0;
                            double TubePos23y = -Math.Sin(angle) * 9.8 / 5.0;

                            // Doubled braces in the format string produce literal braces; the
                            // numbering start is spliced in directly, and {5} is the tube size
                            // used for both axes.
                            string sample = string.Format(
                                "tray{{\"\";form{{elli;-15.5;-15.5;15.5;15.5}};tubes{{form{{elli;{5};{5}}};line{{{0};{1};{2};{3};{4};enum{{"
                                + (1 + i * 5).ToString() + "}}}}}}}};", 5.ToString("0.##", inv), TubePosOnH26X.ToString("0.##", inv), TubePosOnH26Y.ToString("0.##", inv), TubePos23x.ToString("0.##", inv), TubePos23y.ToString("0.##", inv), strRadius20);
                            sb.AppendLine(sample);
                        }
                        break;

                    // Three racks of five rows with ten tubes each; numbering starts at 1 + 10·row
                    // + 50·rack, giving 1, 11 to 41, then 51 to 91 and 101 to 141.
                    case 150:
                        {
                            double step = 1.95;

                            for (int iSamplerTray = 0; iSamplerTray < 3; iSamplerTray++)
                            {
                                for (int i = 0; i < 5; i++)
                                {
                                    // Row x = 8 - 1.95·row - rack·10.75; for example rack 1, row 0
                                    // gives -2.75. The y start is 10·1.95/2 - 1.5 = 8.25, and
                                    // tubes step -1.95 in y.
                                    string sample = string.Format(
                                        "tray{{\"\";form{{rect;-22.0;-10.0;10.5;10.75}};tubes{{form{{elli;{5};{5}}};line{{{0};{1};{2};{3};{4};enum{{"
                                        + (1 + i * 10 + 50 * iSamplerTray).ToString() + "}}}}}}}};", 10, (-(step * i) - iSamplerTray * (step * 5 + 1) + 8.0).ToString("0.##", inv), (10 * step / 2.0 - 1.5).ToString("0.##", inv), 0, (-step).ToString("0.##", inv), strRadius20);
                                    sb.AppendLine(sample);
                                }
                            }
                        }
                        break;
                    // Any other count gets one straight row of N tubes spaced 2.04, in a frame
                    // ending at 1.02 + 2.04·(N - 1); 10 positions give 19.38.
                    default:
                        string customerTray =
                            string.Format("tray{{\"\";form{{rect;{0};{1};{2};{0} }};tubes{{form{{elli;{3};{3}}};line{{{4};{5};{5};{6};0;enum{{1}}}}}}}};",
                         (-1.02).ToString("0.##", inv), 1.02.ToString("0.##", inv), (1.02 + 2.04 * (trayInfo.Positions - 1)).ToString("0.##", inv), strRadius20, trayInfo.Positions, (-0.85).ToString("0.##", inv), 2.04.ToString("0.##", inv));
                        sb.AppendLine(customerTray);
                        break;
                }
            }

            // A turret entry is added whenever the injector is present, independent of the tray
            // checks above.
            if (alsInfo.Present == true)
            {
                double tubesOnSamplerPodY;
                // Any location containing "Back" places the turret at y = -20; all others use y =
                // 10.
                if (Config.ExtendedConfiguration.Location.Contains("Back"))
                {
                    tubesOnSamplerPodY = -20;

                }
                else
                {
                    tubesOnSamplerPodY = 10;
                }

                string turretHardCodeTray;

                // Fifty samples are drawn as two arcs of 25 tubes, numbered from 1 and from 26.
                // Counts above 8 use one arc in a size-12 frame, and smaller counts use one arc in
                // a size-10 frame.
                if (alsInfo.TurretMaxSamples == 50)
                {

                    // TURRET_PREFIX serves as both the tray name and the position prefix, so
                    // turret positions display with the "Turret" prefix.
                    turretHardCodeTray = string.Format("tray{{\"{2}\";PosPrefix{{\"{2}\"}};pos{{10;10}};form{{elli;23.5;23.5}}; tubes{{form{{elli;{0};{0}}}; arc{{{1}; 10.8; 10.9; 10.5; -72.5; 11.2; enum{{1}}}}}}}};", strRadius20, alsInfo.TurretMaxSamples / 2, TURRET_PREFIX);
                    turretHardCodeTray += string.Format("tray{{\"{2}\";PosPrefix{{\"{2}\"}};pos{{10;10}};form{{elli;23.5;23.5}}; tubes{{form{{elli;{0};{0}}}; arc{{{1}; 10.8; 10.9; 9; -67; 11.2; enum{{26}}}}}}}};", strRadius20, alsInfo.TurretMaxSamples / 2, TURRET_PREFIX);
                }
                else if (alsInfo.TurretMaxSamples > 8)
                {
                    turretHardCodeTray = string.Format("tray{{\"{3}\";PosPrefix{{\"{3}\"}};pos{{10;{4} }};form{{elli;12;12}}; tubes{{form{{elli;{0};{0} }}; arc{{{2};{1};{1};5.0;0;20.3; enum{{1}}}}}}}};",
                        strRadius20, 5.15.ToString("0.##", inv), alsInfo.TurretMaxSamples, TURRET_PREFIX, tubesOnSamplerPodY);
                }
                else
                {
                    turretHardCodeTray = string.Format("tray{{\"{3}\";PosPrefix{{\"{3}\"}};pos{{10;{4} }};form{{elli;10;10}}; tubes{{form{{elli;{0};{0} }}; arc{{{2};{1};{1};4.0;0;25.7; enum{{1}}}}}}}};",
                        strRadius20, 4.15.ToString("0.##", inv), alsInfo.TurretMaxSamples, TURRET_PREFIX, tubesOnSamplerPodY);
                }

                sb.AppendLine(turretHardCodeTray);

            }
            // An empty string is written when neither the tray nor the injector qualifies.
            m_TrayDescription.Update(sb.ToString());
        }
        #endregion

        #region Preflighting
        /// <summary>
        /// Checks that the symbols that are changed in the program, that are not supported by the device are
        /// set to NULL.
        /// </summary>
        public override void PreflightEndSemanticCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndSemanticCheck(pgmContext);
            
            // Inject position and volume both go through Preflighting.NotPresentConstraints for
            // this device.
            Preflighting.NotPresentConstraints(m_DdkDevicePointer, pgmContext, m_InjectHandler.PositionProperty);
            Preflighting.NotPresentConstraints(m_DdkDevicePointer, pgmContext, m_InjectHandler.VolumeProperty);

            SemanticCheckRanges(pgmContext);
        }
        public override void PreflightEndReadyCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndReadyCheck(pgmContext);
            // The syringe size may only be set in manual mode, not from a program.
            Preflighting.OnlySettableInManualMode(m_DdkDevicePointer, pgmContext, m_Syringe.DoubleProperty);

            ReadyCheckRanges(pgmContext);

            // Presence is checked only when the program uses Inject.
            CheckInjectorNeeded(pgmContext);
        }

        /// <summary>
        /// Non-negative dispense speeds must lie within the limits derived from the current syringe
        /// size; unset or negative values are left to the semantic check.
        /// </summary>
        private void ReadyCheckRanges(PreflightEventArgs pgmContext)
        {
            double? value = Preflighting.GetValue(pgmContext.RunContext, m_InjectionSpeed.DoubleProperty);

            // parameter must be valid & set
            if (value.HasValue && value.Value >= 0d)
            {
                // The limits come from the instrument's actual syringe value, with 0 when none is
                // known, and not from a value the program might set.
                double[] limits = GC7890LimitsAndValues.GetInjectSpeedLimit(
                                  m_Syringe.DoubleProperty.Value.GetValueOrDefault(0d),
                                  GC7890LimitsAndValues.SpeedType.Dispense);

                if (value.Value < limits[0] || value.Value > limits[1])
                {
                    m_DdkDevicePointer.AuditMessage(
                        AuditLevel.Abort,
                        String.Format(InjectorResources.ERR_LIMIT_EXCEEDED,
                                      m_InjectionSpeed.DoubleProperty.Name,
                                      limits[0], limits[1],
                                      (m_InjectionSpeed.DoubleProperty.ValueType as ITypeDouble).Unit)
                    );
                }
            }
        }

        /// <summary>
        /// Negative speeds are accepted only if they equal one of the injector's dispense presets
        /// exactly; non-negative values are checked later in ReadyCheckRanges.
        /// </summary>
        private void SemanticCheckRanges(PreflightEventArgs pgmContext)
        {
            double? value = Preflighting.GetValue(pgmContext.RunContext, m_InjectionSpeed.DoubleProperty);

            if (value.HasValue && value.Value < 0d)
            {
                if (!Array.Exists<double>(GC7890LimitsAndValues.GetPresets("Injector", "dispense"),
                                          item => item == value.Value)
                   )
                {
                    m_DdkDevicePointer.AuditMessage(
                        AuditLevel.Abort, String.Format(InjectorResources.ERR_NOT_A_PRESET,
                                                        m_InjectionSpeed.DoubleProperty.Name));
                }
            }

        }

        private void CheckInjectorNeeded(PreflightEventArgs pgmContext)
        {
            // Programs without the Inject command need no injector.
            if (!Preflighting.IsUsed(pgmContext.RunContext, m_InjectHandler.InjectCommand))
            {
                return;
            }


            // A present injector fails only if Mounted reads as false; a Present value other than
            // true fails with ERR_NOT_PRESENT.
            if (m_Present.IntProperty.Value.GetValueOrDefault() == Convert.ToInt32(GC7890Client.Bool.TrueValue))
            {
                if (m_Mounted.IntProperty.Value.GetValueOrDefault() == Convert.ToInt32(GC7890Client.Bool.FalseValue))
                {
                    m_DdkDevicePointer.AuditMessage(AuditLevel.Abort,InjectorResources.ERR_NOT_MOUNTED);
                }
            }
            else
            {
                m_DdkDevicePointer.AuditMessage(AuditLevel.Abort,InjectorResources.ERR_NOT_PRESENT);
            }
        }

        #endregion

        /// <summary>
        /// After connecting, replaces the demo identity strings with the injector's reported
        /// firmware, model and ID, tells the volume wrapper, and forces a tray description rebuild.
        /// </summary>
        internal override bool OnConnectionEstablished()
        {
          
            bool res = base.OnConnectionEstablished();

            ALSInjectorInfo alsInfoObject = GetInjectorFixedConfig();

            if (alsInfoObject != null)
            {
                m_FirmwareVersion.Update(alsInfoObject.FirmwareRev);
                m_ModelNumber.Update(alsInfoObject.Model);
                m_SerialNumber.Update(alsInfoObject.ManufacturingID);
            }

            m_VolumeWrapper.Connected();
            // Restoring the -10 sentinel makes the next status update rebuild the tray description
            // even if the status values match the old snapshot.
            m_oldTrayDependencies.TrayPositions = -10;

			return res;
        }

        /// <summary>
        /// Returns the status record for this injector's position, or null for any position other
        /// than Front or Back.
        /// </summary>
        private ALSInjectorInfo GetInjectorFixedConfig()
        {
            
            ALSInjectorInfo alsInfoObject = null;
            switch (m_InjectorPosition)
            {
                case InjectorPositionID.Front:
                    alsInfoObject = m_DeviceManager.StatusManager.GetGCConfig().Fixed.ALS.FrontInjector;
                    break;
                case InjectorPositionID.Back:
                    alsInfoObject = m_DeviceManager.StatusManager.GetGCConfig().Fixed.ALS.BackInjector;
                    break;

            }
           
            return  alsInfoObject;
        }

       

        /// <summary>
        /// Compares the running configuration with the one on the instrument. The result is false
        /// on a model mismatch, on differing injector types, or when no injector is installed on
        /// either side.
        /// </summary>
        public override bool CompareConfig(ConfigManager configManager)
        {
            bool eqal = base.CompareConfig(configManager);
            // The counterpart configuration is the one with the same location string.
            InjectorConfig injectCfg = configManager.GetInjectorConfig().Find(
                config => (Config.ExtendedConfiguration.Location == config.ExtendedConfiguration.Location));

            if ( injectCfg != null && ((GC7890ConfigHelper.ExtendedConfig)injectCfg.ExtendedConfiguration).Installed)
            {
                // CheckModelName runs first, so its audit is raised even when the base comparison
                // has already failed.
                eqal = ConfigCompareHelper.CheckModelName(m_DdkDevicePointer, Config.ExtendedConfiguration.Model, injectCfg.ExtendedConfiguration.Model, Resources.DEVICE) && eqal;

                // Not mounted and not aligned produce warnings only and do not affect the result.
                if (!injectCfg.FixedConfiguration.Mounted)
                {
                    m_DdkDevicePointer.AuditMessage(AuditLevel.Warning,InjectorResources.WARN_NOT_MOUNTED);
                }

                if (!injectCfg.FixedConfiguration.Aligned)
                {
                    m_DdkDevicePointer.AuditMessage(AuditLevel.Warning,InjectorResources.WARN_NOT_ALIGNED);
                }
            }
            else
            {
                // Inverse check to have a single injector
                InjectorConfig injectCfgInverted = configManager.GetInjectorConfig().Find(
                    config => (Config.ExtendedConfiguration.Location != config.ExtendedConfiguration.Location));

                // With this location not installed, the other location is checked. If it is
                // installed with the same model, only a warning is given; a different model, or no
                // injector at all, fails the comparison with Abort.
                InjectorDevice otherDevice =  m_DeviceManager.InjectorDeviceList.Find(
                    injectDevice => (Config.ExtendedConfiguration.Location != injectDevice.Config.ExtendedConfiguration.Location));

                if ( otherDevice != null
                    && injectCfgInverted != null 
                    && ( (GC7890ConfigHelper.ExtendedConfig) injectCfgInverted.ExtendedConfiguration).Installed)
                {
                    if (otherDevice.Config.ExtendedConfiguration.Model == Config.ExtendedConfiguration.Model)
                    {
                        m_DdkDevicePointer.AuditMessage(AuditLevel.Warning,Resources.WARN_DEVICE_NOT_INSTALLED);
                    }
                    else
                    {
                        m_DdkDevicePointer.AuditMessage(AuditLevel.Abort, InjectorResources.ERR_INJECTOR_TYPES_NOT_IDENTICAL);
                        eqal = false;
                    }
                }
                else
                {
                    m_DdkDevicePointer.AuditMessage(AuditLevel.Abort,Resources.ERR_DEVICE_NOT_INSTALLED);
                    eqal = false;
                }
            }
            
            
            // Starts from the base result and is only ever lowered to false here, never raised.
            return eqal;

        }

        /// <summary>
        /// Inject count from the run's program if it sets one, otherwise the current value;
        /// subclasses may override it.
        /// </summary>
        internal virtual int GetInjectCount(IRunContext context)
        {
            return Preflighting.GetPgmOrActualValue(context, m_InjectCount.IntProperty);
        }

        /// <summary>
        /// Current inject count, or 1 when the value is unset.
        /// </summary>
        internal virtual int GetInjectCountUsed()
        {
            return m_InjectCount.IntProperty.Value.GetValueOrDefault(1);
        }

        public InjectorType Type
        {
            get { return InjectorType.ALS; }
        }

        /// <summary>
        /// True when Inject appears in either the From or the To program of a program comparison.
        /// </summary>
        public bool InjectCommandFound(CompareProgramEventHandlerArgs args)
        {
            return Preflighting.IsUsed(args.RunContext(FromToRange.From), m_InjectHandler.InjectCommand) ||
                Preflighting.IsUsed(args.RunContext(FromToRange.To), m_InjectHandler.InjectCommand);
        }

        #region Sequence


        /// <summary>
        /// Inside a sequence, volume range and rounding problems are reported as warnings rather
        /// than errors.
        /// </summary>
        private void OnSequenceStart(SequencePreflightEventArgs args)
        {
            m_VolumeAuditLevel = AuditLevel.Warning;
        }

        private void OnSequenceEnd(SequencePreflightEventArgs args)
        {
            m_VolumeAuditLevel = AuditLevel.Error;
        }

        /// <summary>
        /// Only the sequence initializing and uninitialized broadcasts matter; all others are
        /// ignored.
        /// </summary>
        private void Injector_OnBroadcast(BroadcastEventArgs args)
        {
            switch (args.Broadcast)
            {
                case Broadcast.xSequenceInitializing:
                    m_AllowNewSampleData = false;
                    break;
                case Broadcast.xSequenceUninitialized:
                    m_AllowNewSampleData = true;
                    break;
            }
        }

        /// <summary>
        /// Preflight check of a program-set position against status. Turret slots must not exceed
        /// the injector's turret maximum; tray positions must lie in 1..Positions with a compatible
        /// injector and an installed tray. An unset value passes.
        /// </summary>
        private void OnPreflightSetPositionProperty(SetPropertyEventArgs args)
        {
            SetIntPropertyEventArgs newPositionInfo = args as SetIntPropertyEventArgs;

            // GC only
            ALSInjectorInfo injectorFixed = GetInjectorFixedConfig();
            // Tray status may be null, in which case every tray position is rejected.
            ALSTrayInfo trayFixed = m_DeviceManager.StatusManager.GetGCConfig().Fixed.ALS.Tray;

            if (newPositionInfo.NewValue.HasValue)
            {
                if (newPositionInfo.NewValue.Value > TURRET_OFFSET)
                {

                    // Only the upper bound is tested, since any value above TURRET_OFFSET yields a
                    // slot of at least 1.
                    if (newPositionInfo.NewValue.Value - TURRET_OFFSET > injectorFixed.TurretMaxSamples)
                    {
                       
                        m_DdkDevicePointer.AuditMessage(AuditLevel.Abort, InjectorResources.MSG_INVALID_POSITION);
                        return;
                    }



                }
                else
                {


                    if ((trayFixed != null) && (newPositionInfo.NewValue.Value <= trayFixed.Positions) && (newPositionInfo.NewValue.Value >= 1) && (injectorFixed.CompatibleWithTray))
                    {

                        // A missing sampler device counts the same as a tray not installed in the
                        // configuration.
                        if (m_DeviceManager.SamplerDevice != null)
                        {
                             if (!((GC7890ConfigHelper.ExtendedConfig) m_DeviceManager.SamplerDevice.Config.TrayConfiguration.ExtendedConfiguration).Installed)
                             {
                                 m_DdkDevicePointer.AuditMessage(AuditLevel.Abort, InjectorResources.MSG_NO_TRAY_INSTALLED);
                                 return;
                             }
                        }
                        else
                        {
                            m_DdkDevicePointer.AuditMessage(AuditLevel.Abort, InjectorResources.MSG_NO_TRAY_INSTALLED);
                            return;
                        }

                    }
                    else
                    {
                        m_DdkDevicePointer.AuditMessage(AuditLevel.Abort, InjectorResources.MSG_INVALID_POSITION);
                        return;
                    }




                }
            }



        }


        #endregion

        #region Event Handler for device properties update

        /// <summary>
        /// Runs when the Present value changes. It re-reads the identity strings from this
        /// position's status record, returns early for positions other than Front and Back, and
        /// logs whether the injector was installed or removed.
        /// </summary>
        private void m_Present_OnPropertyUpdated(IIntProperty property, int newValue)
        {
            ALSInjectorInfo injectorInfo = null;

            switch (m_InjectorPosition)
            {
                case InjectorPositionID.Front:
                    injectorInfo = m_DeviceManager.StatusManager.GetGCConfig().Fixed.ALS.FrontInjector;
                    break;

                case InjectorPositionID.Back:
                    injectorInfo = m_DeviceManager.StatusManager.GetGCConfig().Fixed.ALS.BackInjector;
                    break;
                default:
                    return;
            }


            if (injectorInfo != null)
            {
                    m_FirmwareVersion.Update(injectorInfo.FirmwareRev);
                    m_ModelNumber.Update(injectorInfo.Model);
                    m_SerialNumber.Update(injectorInfo.ManufacturingID);
            }

            // An unset value logs nothing; only the true value counts as installed, and any other
            // value is logged as removed.
            if (property.Value != null)
            {
                if (((int)GC7890Client.Bool.TrueValue) == newValue)
                    m_DdkDevicePointer.AuditMessage(AuditLevel.Informational, InjectorResources.MSG_INJECTOR_INSTALLED);
                else
                    m_DdkDevicePointer.AuditMessage(AuditLevel.Informational, InjectorResources.MSG_INJECTOR_REMOVED);
            }
        }

        #endregion
    }
}
