/*
 * Exposes the device's measured and commanded values, such as mixer motors, liquid level sensors,
 * rotary valves, pressure and RTD temperatures, as typed properties backed by symbol property
 * objects, and holds the enabled flags and option arrays that describe which hardware is fitted.
 * The constructor creates the device through the DDK and subscribes its run, preflight, sequence
 * and batch handlers. Init then reads the device configuration before creating each symbol group.
 * OnConnect and OnDisconnect share the IsConnected flag, which keeps each idempotent, and
 * OnReconnect chains them. GetDeviceOption can only clear enabled flags, by ANDing each with one
 * bit of a '#'-separated option string. SetDelayTime and OnDelayTimeOut share m_DelayTimer and
 * DelayWait to run a one-shot wait.
 */
using System;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Collections;
using Mivotor.Torrerix.Communication.USBTCP;
using Mivotor.Torrerix.Commands;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.IntegralSS.Properties;
using IDecimalProperty = Mivotor.Torrerix.Symbols.IDoubleProperty;

namespace Mivotor.Torrerix.IntegralSS
{
    /// <summary>
    ///  This class is responsible for handling device specific logic.
    /// </summary>
	internal partial class IntegralSSDevice
	{
		#region properties that create symbols (variables)

		/// <summary>
		/// Reads through a local copy of the property and returns 0 while it holds no value,
		/// because the cast would fail on a null Value. The setter pushes the new value into the
		/// property with Update rather than storing it in a field.
		/// </summary>
		public int MixerMotorNominal_1
		{
			get
			{
                IIntProperty p = m_MixerMotor1NominalProperty;
                if (p.Value != null)
                    return (int)p.Value;
                else
				    return 0;
			}
            set
			{
                m_MixerMotor1NominalProperty.Update(value);
			}
		}

        /// <summary>
        /// Same pattern as the nominal value above: 0 stands in for "no value yet", so callers
        /// cannot tell an unset value from a real 0.
        /// </summary>
        public int MixerMotorValue_1
        {
            get
            {
                IIntProperty p = m_MixerMotor1ValueProperty;
                if (p.Value != null)
                    return (int)p.Value;
                else
                    return 0;
            }
            set
            {
                m_MixerMotor1ValueProperty.Update(value);
            }
        }

        /// <summary>
        /// Unlike its neighbours, this getter casts Value with no null fallback, so it expects the
        /// mode property to hold a value before it is read.
        /// </summary>
        public int MixerMotorMode_2
		{
			get
			{
                return (int)m_MixerMotor2ModeProperty.Value;
			}
			set
			{
                m_MixerMotor2ModeProperty.Update(value);
			}
		}

		/// <summary>
		/// The property stores a double (IDecimalProperty is an alias of IDoubleProperty) and the
		/// getter narrows it to float. It returns 0 when no value is set.
		/// </summary>
		public float MixerMotorNominal_2
		{
			get
			{
                IDecimalProperty p = m_MixerMotor2NominalProperty;
                if (p.Value != null)
                    return (float)p.Value;
                else
                    return 0;
			}
			set
			{
                m_MixerMotor2NominalProperty.Update(value);
			}
		}

        /// <summary>
        /// The four liquid level sensor getters cast Value directly with no fallback, so each one
        /// expects its property to hold a value before it is read.
        /// </summary>
        public int LiquidLevelSensor_1
        {
            get
            {
                return (int)m_LiquidLevelSensor1Property.Value;
            }
            set
            {
                m_LiquidLevelSensor1Property.Update(value);
            }
        }

        public int LiquidLevelSensor_2
        {
            get
            {
                return (int)m_LiquidLevelSensor2Property.Value;
            }
            set
            {
                m_LiquidLevelSensor2Property.Update(value);
            }
        }

        public int LiquidLevelSensor_3
        {
            get
            {
                return (int)m_LiquidLevelSensor3Property.Value;
            }
            set
            {
                m_LiquidLevelSensor3Property.Update(value);
            }
        }

        public int LiquidLevelSensor_4
        {
            get
            {
                return (int)m_LiquidLevelSensor4Property.Value;
            }
            set
            {
                m_LiquidLevelSensor4Property.Update(value);
            }
        }

		/// <summary>
		/// When the mode property has no value this getter returns 2, not 0, so an unset mode reads
		/// as mode 2. The type and position getters of the same valve fall back to 0 instead.
		/// </summary>
		public int RotaryValveMode_1
		{
			get
			{
                IIntProperty p = m_RotaryValve1ModeProperty;
                if (p.Value != null)
                    return (int)p.Value;
                else
				    return 2;
			}

			set
			{
                m_RotaryValve1ModeProperty.Update(value);
			}
		}

		public int RotaryValveType_1
		{
			get
			{
                IIntProperty p = m_RotaryValve1TypeProperty;
                if (p.Value != null)
                    return (int)p.Value;
                else
				    return 0;
			}

			set
			{
                m_RotaryValve1TypeProperty.Update(value);
			}
		}

		public int RotaryValvePosition_1
		{
			get
			{
                IIntProperty p = m_RotaryValve1PositionProperty;
                if (p.Value != null)
                    return (int)p.Value;
                else
				    return 0;
			}

			set
			{
                m_RotaryValve1PositionProperty.Update(value);
			}
		}

		/// <summary>
		/// Reads the valve's actual-position property, which is separate from the commanded
		/// position above. It returns 0 when unset.
		/// </summary>
		public int RotaryValveActuaPosition_1
		{
			get
			{
                IIntProperty p = m_RotaryValve1ActualPositionProperty;
                if (p.Value != null)
                    return (int)p.Value;
                else
				    return 0;
			}

			set
			{
                m_RotaryValve1ActualPositionProperty.Update(value);
			}
		}

		/// <summary>
		/// Same fallback as RotaryValveMode_1: it returns 2 when the property holds no value.
		/// </summary>
		public int RotaryValveMode_2
		{
			get
			{
                IIntProperty p = m_RotaryValve2ModeProperty;
                if (p.Value != null)
                    return (int)p.Value;
                else
				    return 2;
			}

			set
			{
                m_RotaryValve2ModeProperty.Update(value);
			}
		}

		public int RotaryValveType_2
		{
			get
			{
                IIntProperty p = m_RotaryValve2TypeProperty;
                if (p.Value != null)
                    return (int)p.Value;
                else
				    return 0;
			}

			set
			{
                m_RotaryValve2TypeProperty.Update(value);
			}
		}

		public int RotaryValvePosition_2
		{
			get
			{
                IIntProperty p = m_RotaryValve2PositionProperty;
                if (p.Value != null)
                    return (int)p.Value;
                else
				    return 0;
			}

			set
			{
                m_RotaryValve2PositionProperty.Update(value);
			}
		}

		public int RotaryValveActuaPosition_2
		{
			get
			{
                IIntProperty p = m_RotaryValve2ActualPositionProperty;
                if (p.Value != null)
                    return (int)p.Value;
                else
				    return 0;
			}

			set
			{
                m_RotaryValve2ActualPositionProperty.Update(value);
			}
		}

		/// <summary>
		/// Third valve, same rule: an unset mode reads as 2.
		/// </summary>
		public int RotaryValveMode_3
		{
			get
			{
                IIntProperty p = m_RotaryValve3ModeProperty;
                if (p.Value != null)
                    return (int)p.Value;
                else
				    return 2;
			}

			set
			{
                m_RotaryValve3ModeProperty.Update(value);
			}
		}

		public int RotaryValveType_3
		{
			get
			{
                IIntProperty p = m_RotaryValve3TypeProperty;
                if (p.Value != null)
                    return (int)p.Value;
                else
				    return 0;
			}

			set
			{
                m_RotaryValve3TypeProperty.Update(value);
			}
		}

		public int RotaryValvePosition_3
		{
			get
			{
                IIntProperty p = m_RotaryValve3PositionProperty;
                if (p.Value != null)
                    return (int)p.Value;
                else
				    return 0;
			}

			set
			{
                m_RotaryValve3PositionProperty.Update(value);
			}
		}

		public int RotaryValveActuaPosition_3
		{
			get
			{
                IIntProperty p = m_RotaryValve3ActualPositionProperty;
                if (p.Value != null)
                    return (int)p.Value;
                else
				    return 0;
			}

			set
			{
                m_RotaryValve3ActualPositionProperty.Update(value);
			}
		}

        /// <summary>
        /// Checks the local copy for null but casts the field itself. Both refer to the same
        /// property object, so the result is the double narrowed to float, or 0 when unset.
        /// </summary>
        public float PresTransducerMeasuredValue
        {
            get
            {
                IDecimalProperty p = m_PresTransducerProperty;
                if (p.Value != null)
                    return (float)m_PresTransducerProperty.Value;
                else
				    return 0;
			}
			set
			{
                m_PresTransducerProperty.Update(value);
			}
        }

		/// <summary>
		/// RTD temperatures follow the same rule: a double narrowed to float, with 0 when no value
		/// is present. A real reading of 0 looks the same as an unset one.
		/// </summary>
		public float RTDTemperature_1
		{
			get
			{
                IDecimalProperty p = m_RTD1TemperatureProperty;
                if (p.Value != null)
                    return (float)m_RTD1TemperatureProperty.Value;
                else
				    return 0;
			}
			set
			{
                m_RTD1TemperatureProperty.Update(value);
			}
		}

		public float RTDTemperature_2
		{
			get
			{
                IDecimalProperty p = m_RTD2TemperatureProperty;
                if (p.Value != null)
                    return (float)m_RTD2TemperatureProperty.Value;
                else
				    return 0;
			}
			set
			{
                m_RTD2TemperatureProperty.Update(value);
			}
		}

        /// <summary>
        /// The LED accessors hand out the property objects themselves rather than their values, so
        /// callers read and update LED state through the returned object.
        /// </summary>
        public IIntProperty LED1StatusProperty
        {
            get
            {
                return m_LED1StatusProperty;
            }
        }

        public IIntProperty LED2StatusProperty
        {
            get
            {
                return m_LED2StatusProperty;
            }
        }

        public IIntProperty LED3StatusProperty
        {
            get
            {
                return m_LED3StatusProperty;
            }
        }
        public IIntProperty LED4StatusProperty
        {
            get
            {
                return m_LED4StatusProperty;
            }
        }

        public IIntProperty LED5StatusProperty
        {
            get
            {
                return m_LED5StatusProperty;
            }
        }

        public IIntProperty LED6StatusProperty
        {
            get
            {
                return m_LED6StatusProperty;
            }
        }

        /// <summary>
        /// The enabled flags are read-only from outside. Within the code shown they change only in
        /// GetDeviceOption, which can clear them but never set them.
        /// </summary>
        public bool IOBoardEnabled
        {
            get
            {
                return m_IOBoardEnabled;
            }
        }

        public bool LiquidLevelSensor1Enabled
        {
            get
            {
                return m_LiquidLevelSensor1Enabled;
            }
        }

        public bool LiquidLevelSensor2Enabled
        {
            get
            {
                return m_LiquidLevelSensor2Enabled;
            }
        }

        public bool LiquidLevelSensor3Enabled
        {
            get
            {
                return m_LiquidLevelSensor3Enabled;
            }
        }

        public bool LiquidLevelSensor4Enabled
        {
            get
            {
                return m_LiquidLevelSensor4Enabled;
            }
        }

        public bool RTD1Enabled
        {
            get
            {
                return m_RTD1Enabled;
            }
        }

        public bool RTD2Enabled
        {
            get
            {
                return m_RTD2Enabled;
            }
        }

        public bool RotaryValve1Enabled
        {
            get
            {
                return m_RotaryValve1Enabled;
            }
        }

        public bool RotaryValve2Enabled
        {
            get
            {
                return m_RotaryValve2Enabled;
            }
        }

        public bool RotaryValve3Enabled
        {
            get
            {
                return m_RotaryValve3Enabled;
            }
        }

        public bool FlowSensor1Enabled
        {
            get
            {
                return m_FlowSensor1Enabled;
            }
        }

        public bool FlowSensor2Enabled
        {
            get
            {
                return m_FlowSensor2Enabled;
            }
        }

        public bool VesselHeaterEnabled
        {
            get
            {
                return m_VesselHeaterEnabled;
            }
        }

        public bool VialCoolerEnabled
        {
            get
            {
                return m_VialCoolerEnabled;
            }
        }

        public bool Mixermotor1Enabled
        {
            get
            {
                return m_Mixermotor1Enabled;
            }
        }

        public bool Mixermotor2Enabled
        {
            get
            {
                return m_Mixermotor2Enabled;
            }
        }

        public bool LoadPumpEnabled
        {
            get
            {
                return m_LoadPumpEnabled;
            }
        }

        public bool DilutionPumpEnabled
        {
            get
            {
                return m_DilutionPumpEnabled;
            }
        }

        public bool PresTransducerEnabled
        {
            get
            {
                return m_PresTransducerEnabled;
            }
        }

        public bool AnalogInput1Enabled
        {
            get
            {
                return m_AnalogInput1Enabled;
            }
        }

        public bool AnalogInput2Enabled
        {
            get
            {
                return m_AnalogInput2Enabled;
            }
        }

        public bool AnalogInput3Enabled
        {
            get
            {
                return m_AnalogInput3Enabled;
            }
        }

        public bool AnalogInput4Enabled
        {
            get
            {
                return m_AnalogInput4Enabled;
            }
        }

        public bool TTL1Enabled
        {
            get
            {
                return m_TTL1Enabled;
            }
        }

        public bool TTL2Enabled
        {
            get
            {
                return m_TTL2Enabled;
            }
        }

        public bool TTL3Enabled
        {
            get
            {
                return m_TTL3Enabled;
            }
        }

        public bool TTL4Enabled
        {
            get
            {
                return m_TTL4Enabled;
            }
        }

        public bool TTL5Enabled
        {
            get
            {
                return m_TTL5Enabled;
            }
        }

        public bool TTL6Enabled
        {
            get
            {
                return m_TTL6Enabled;
            }
        }

        public bool TTL7Enabled
        {
            get
            {
                return m_TTL7Enabled;
            }
        }

        public bool TTL8Enabled
        {
            get
            {
                return m_TTL8Enabled;
            }
        }

        public bool Relay1Enabled
        {
            get
            {
                return m_Relay1Enabled;
            }
        }

        public bool Relay2Enabled
        {
            get
            {
                return m_Relay2Enabled;
            }
        }

        public bool Relay3Enabled
        {
            get
            {
                return m_Relay3Enabled;
            }
        }

        public bool Relay4Enabled
        {
            get
            {
                return m_Relay4Enabled;
            }
        }

        public bool Relay5Enabled
        {
            get
            {
                return m_Relay5Enabled;
            }
        }

        public bool Relay6Enabled
        {
            get
            {
                return m_Relay6Enabled;
            }
        }

        public bool Relay7Enabled
        {
            get
            {
                return m_Relay7Enabled;
            }
        }

        public bool Relay8Enabled
        {
            get
            {
                return m_Relay8Enabled;
            }
        }

        public bool Relay9Enabled
        {
            get
            {
                return m_Relay9Enabled;
            }
        }

        /// <summary>
        /// Returns the internal array itself rather than a copy, so a caller who writes to an
        /// element changes the device's own option state. GetDeviceOption fills its three entries
        /// from the rotary valve enabled flags.
        /// </summary>
        public bool[] RotaryValveOption
        {
            get
            {
                return m_RotaryOption;
            }
        }

        /// <summary>
        /// Also returns the live array. GetDeviceOption can only clear its ten entries, never set
        /// them.
        /// </summary>
        public bool[] SolenoidValveOption
        {
            get
            {
                return m_SolenoidOption;
            }
        }

        /// <summary>
        /// Backed by m_WellnessCmdFinished, so "calibration done" and "wellness command finished"
        /// are the same flag. OnConnect resets it to false.
        /// </summary>
        public bool IsCalibrationDone
        {
            get
            {
                return m_WellnessCmdFinished;
            }
            set
            {
                m_WellnessCmdFinished = value;
            }
        }

        public bool IsCalibrationFail
        {
            get
            {
                return m_IsCalibrationFail;
            }
            set
            {
                m_IsCalibrationFail = value;
            }
        }

        public string OptionString
        {
            get
            {
                return m_OptionString;
            }
        }

        /// <summary>
        /// This flag is the guard that makes OnConnect and OnDisconnect do nothing when the device
        /// is already in the requested state.
        /// </summary>
        public bool IsConnected
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return m_IsConnected;
            }
            set
            {
                m_IsConnected = value;
            }
        }

        public Driver Driver
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return m_Driver;
            }
        }

        /// <summary>
        /// Initialised in the constructor from the driver configuration. The setter lets other code
        /// change it later.
        /// </summary>
        public DemoModeType DemoMode
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return m_DemoMode;
            }
            set
            {
                m_DemoMode = value;
            }
        }

		#endregion 

		#region private variables

		private	int m_NextSampleID = -1;

        /// <summary>
        /// The message table below holds 63 entries, ordered by the codes in their resource names
        /// from 0x01 to 0x3F.
        /// </summary>
        private readonly ushort m_MaxErrorCode = 0x40;  // Max. error code available in table below
        /// <summary>
        /// Each message's position in this array follows its code order: the first entry is code
        /// 0x01 and the last is 0x3F. Inserting or removing an entry shifts every later message.
        /// </summary>
        private readonly string[] m_ErrorMessages =
        {
            Resources.MSG_Err01_FlowSensor,
            Resources.MSG_Err02_FlowSensor,
            Resources.MSG_Err03_FlowSensor,
            Resources.MSG_Err04_FlowSensor,
            Resources.MSG_Err05_LeakSensor,
            Resources.MSG_Err06_LeakSensor,
            Resources.MSG_Err07_LeakSensor,
            Resources.MSG_Err08_LeakSensor,
            Resources.MSG_Err09_LoadingPump,
            Resources.MSG_Err0A_LoadingPump,
            Resources.MSG_Err0B_LoadingPump,
            Resources.MSG_Err0C_LoadingPump,
            Resources.MSG_Err0D_DilutionPump,
            Resources.MSG_Err0E_DilutionPump,
            Resources.MSG_Err0F_DilutionPump,
            Resources.MSG_Err10_DilutionPump,
            Resources.MSG_Err11_RS232,
            Resources.MSG_Err12_FlashMemory,
            Resources.MSG_Err13_VesselHeater,
            Resources.MSG_Err14_VialCooler,
            Resources.MSG_Err15_RotaryValve,
            Resources.MSG_Err16_RotaryValve,
            Resources.MSG_Err17_RotaryValve,
            Resources.MSG_Err18_MixerMotor,
            Resources.MSG_Err19_Splenoid,
            Resources.MSG_Err1A_Splenoid,
            Resources.MSG_Err1B_Splenoid,
            Resources.MSG_Err1C_Splenoid,
            Resources.MSG_Err1D_Splenoid,
            Resources.MSG_Err1E_Splenoid,
            Resources.MSG_Err1F_Splenoid,
            Resources.MSG_Err20_Splenoid,
            Resources.MSG_Err21_Splenoid,
            Resources.MSG_Err22_Splenoid,
            Resources.MSG_Err23_PresTrans,
            Resources.MSG_Err24_PresTrans,
            Resources.MSG_Err25_FlowSensor,
            Resources.MSG_Err26_FlowSensor,
            Resources.MSG_Err27_FlowSensor,
            Resources.MSG_Err28_FlowSensor,
            Resources.MSG_Err29_VesselHeater,
            Resources.MSG_Err2A_VesselHeater,
            Resources.MSG_Err2B_VialCooler,
            Resources.MSG_Err2C_VialCooler,
            Resources.MSG_Err2D_AnalogInput,
            Resources.MSG_Err2E_AnalogInput,
            Resources.MSG_Err2F_AnalogInput,
            Resources.MSG_Err30_AnalogInput,
            Resources.MSG_Err31_AnalogInput,
            Resources.MSG_Err32_AnalogInput,
            Resources.MSG_Err33_AnalogInput,
            Resources.MSG_Err34_AnalogInput,
            Resources.MSG_Err35_System,
            Resources.MSG_Err36_FlowSensor,
            Resources.MSG_Err37_FlowSensor,
            Resources.MSG_Err38_RotaryValve,
            Resources.MSG_Err39_RotaryValve,
            Resources.MSG_Err3A_RotaryValve,
            Resources.MSG_Err3B_VesselHeater,
            Resources.MSG_Err3C_AmbientTemperature,
            Resources.MSG_Err3D_AmbientTemperature,
            Resources.MSG_Err3E_EnclosureTemperature,
            Resources.MSG_Err3F_EnclosureTemperature
        };

        private readonly int m_MaxErrors = 100;   // Max. number of errors to show in Audit trail.

        /// <summary>
        /// One slot for each of six LED statuses and eight TTL states. The elements start out null
        /// until they are assigned.
        /// </summary>
        private IIntProperty[] m_OPCLEDStatusProperty = new IIntProperty[6];
        private IIntProperty[] m_OPCTTLStateProperty = new IIntProperty[8];

        /// <summary>
        /// Option arrays sized for three rotary valves, four analog inputs, nine relays, eight TTLs
        /// and ten solenoids. GetDeviceOption copies the narrowed rotary and analog flags into the
        /// first two.
        /// </summary>
        private bool[] m_RotaryOption = new bool[3];
        private bool[] m_AnalogInputOption = new bool[4];
        private bool[] m_RelayOption = new bool[9];
        private bool[] m_TTLOption = new bool[8];
        /// <summary>
        /// Because GetDeviceOption only ANDs into these entries, a solenoid can stay enabled only
        /// if its entry was already true before that call and its hardware bit is set.
        /// </summary>
        private bool[] m_SolenoidOption = new bool[10];

        #endregion

        #region public constructor

        /// <summary>
        /// Stores the driver and DDK first, because DemoMode is read through this.Driver. It then
        /// creates the device so that every handler below can be attached to it.
        /// </summary>
        public IntegralSSDevice(Driver driver, IDDK ddk, string name)
        {
            m_Driver = driver;
            m_DDK = ddk;
            DemoMode = this.Driver.Cfg.DemoMode();
            m_InitializeModule = false;

            // create our device. It is best to create it first
            m_CmDevice = m_DDK.CreateDevice(name, Resources.HID_IntegralDevice);

            // device events
            m_CmDevice.OnLatch += new RuntimeEventHandler(OnLatch);
            // Run-time and preflight handlers are attached here and for the rest of the
            // constructor. They are only called back once the device exists, so the device must be
            // created before any subscription.
            m_CmDevice.OnSync += new RuntimeEventHandler(OnSync);
            m_CmDevice.OnBroadcast += new BroadcastEventHandler(OnBroadcast);
            m_CmDevice.OnPreflightBegin += new PreflightEventHandler(OnPreflightBegin);
            m_CmDevice.OnPreflightEnd += new PreflightEventHandler(OnPreflightEnd);
            m_CmDevice.OnPreflightLatch += new PreflightEventHandler(OnPreflightLatch);
            m_CmDevice.OnPreflightSync += new PreflightEventHandler(OnPreflightSync);
            m_CmDevice.OnPreflightBroadcast += new BroadcastEventHandler(OnPreflightBroadcast);
            m_CmDevice.OnTransferPreflightToRun += new PreflightEventHandler(OnTransferPreflightToRun);

            // Define child events: SolventDelivery does this
            m_CmDevice.OnSequenceStart += new SequencePreflightEventHandler(OnSequenceStart);
            m_CmDevice.OnSequenceEnd += new SequencePreflightEventHandler(OnSequenceEnd);
            m_CmDevice.OnSequenceChange += new SequenceChangeEventHandler(OnSequenceChange);

            // Define batch events
            m_CmDevice.OnBatchPreflightBegin += new BatchPreflightEventHandler(OnBatchPreflightBegin);
            m_CmDevice.OnBatchPreflightEnd += new BatchPreflightEventHandler(OnBatchPreflightEnd);
            m_CmDevice.OnBatchPreflightSample += new SamplePreflightEventHandler(OnBatchPreflightSample);

            // The stand-alone, emergency and power-failure batch entries all share the
            // BatchEntryPreflightEventHandler delegate type.
            m_CmDevice.OnBatchPreflightStandAloneProgram += new BatchEntryPreflightEventHandler(OnBatchPreflightStandAloneProgram);
            m_CmDevice.OnBatchPreflightEmergencyProgram += new BatchEntryPreflightEventHandler(OnBatchPreflightEmergencyProgram);
            m_CmDevice.OnBatchPreflightPowerFailureProgram += new BatchEntryPreflightEventHandler(OnBatchPreflightPowerFailureProgram);
        }

        #endregion      

        #region public methods

        /// <summary>
        /// Reads the device configuration before creating any symbols. Each Create call registers
        /// one group of symbols, and this list fixes the order in which the groups are created.
        /// </summary>
        internal void Init()
        {
            ReadDeviceConfiguration();

            CreateStandardSymbols();
            CreateSampleOverlapCommandSymbols();
            CreateLeakSensorFaultSymbols();
            CreateLiquitLevelSensorSymbols();
            CreatePresTransducerSymbols();
            CreateFlowSensorSymbols();
            CreateRTDSymbols();
            CreateRotaryValveSymbols();
            CreatePumpSymbols();
            CreateInternalPumpCalProperties();
            CreateMixerMotorSymbols();
            CreateVesselHeaterSymbols();
            CreateVialCoolerSymbols();
            CreateLEDStatusSymbols();
            CreateSolenoidSymbols();
            CreateUserAnalogInputSymbols();
            CreateTTLSymbols();
            CreateRelaySymbols();
            CreateCalibrationSymbols();
            CreateOPCStuffSymbols();
        }
        /// <summary>
        /// Disconnects only if a connection is active. Exit is therefore harmless when the device
        /// never connected or has already been disconnected.
        /// </summary>
        internal void Exit()
        {
            if (IsConnected)
                OnDisconnect();
        }

        /// <summary>
        /// Connection to the device has been established
        /// </summary>
        internal void OnConnect()
        {
            // A second OnConnect returns here and keeps the existing queues, error lists and
            // calibration data instead of replacing them.
            if (IsConnected)
                return;

            // Each connection starts with new, empty send, wait and background queues, new empty
            // error lists and 24 calibration data slots.
            SendQueue = new Queue();
            WaitQueue = new Queue();
            BackGroundQueue = new Queue();
            m_VecActiveErrors = new ArrayList();
            m_VecInactiveErrors = new ArrayList();
            m_CalibrationData = new CalibrationData[24];

            // Resets the wellness command and the calibration flag, so a new connection does not
            // inherit a command or result from an earlier one.
            WellnessCmd = INVALID_COMMAND;
            IsCalibrationDone = false;
   
            // The flag is set only after every collection has been allocated.
            IsConnected = true;
        }

        /// <summary>
        /// Device has been disconnected
        /// </summary>
        internal void OnDisconnect()
        {
            // Without this guard the Clear calls below would run on queues that are null before
            // the first connect or after a previous disconnect.
            if (!IsConnected)
                return;

            // clear all queued packets
            SendQueue.Clear();
            // The queues are cleared and then set to null, while the two error lists are only
            // cleared and kept. OnConnect replaces all of them on the next connect in any case.
            SendQueue = null;
            BackGroundQueue.Clear();
            BackGroundQueue = null;
            WaitQueue.Clear();
            WaitQueue = null;
            m_VecActiveErrors.Clear();
            m_VecInactiveErrors.Clear();
                     
            // device is no longer connected
            IsConnected = false;
            
            // Blocks the calling thread for one second after the device is marked disconnected, so
            // every OnDisconnect that passes the guard, including one from OnReconnect or Exit,
            // takes at least that long.
            Thread.Sleep(1000);
        }

        /// <summary>
        /// Revovery from a communication error
        /// </summary>
        internal void OnReconnect()
        {
            // Disconnects first, because OnConnect returns at once while IsConnected is true.
            // Without this step a reconnect would keep the old queues. A reconnect from a
            // connected state includes the one-second pause in OnDisconnect.
            if( IsConnected )
                OnDisconnect();

            OnConnect();
        }

        #endregion

        #region private methods

        // called when using delay
        private void SetDelayTime(float duration)
        {
            // Starts a one-shot wait whose length is given in minutes. DelayWait stays true until
            // the timer callback clears it.
            TimerCallback timerDelegate = new TimerCallback(OnDelayTimeOut); 

            // Create a timer that signals the delegate to start in xxx ms
            // (dispose of old timer if it's still around)
            if (m_DelayTimer != null)
            {
                // Disposing an earlier timer first means only the newest delay can fire. A
                // replaced timer no longer clears DelayWait early.
                m_DelayTimer.Dispose();
                m_DelayTimer = null;
            }
            // DelayWait is raised before the timer exists, so even a very short delay cannot fire
            // and clear the flag before it has been set.
            DelayWait = true;

            // Converts minutes to milliseconds and truncates the result to int: 0.5 gives 0.5 * 60
            // * 1000 = 30000 ms, and 0 gives an immediate callback. A period of -1 means the timer
            // fires once and does not repeat.
            m_DelayTimer = new Timer(timerDelegate, null, (int)(duration * 60 * 1000), -1);
        }

        // Called by timer
        private void OnDelayTimeOut(object stateInfo)
        {
            // Runs on a timer thread, not on the caller's thread. It writes an audit message only
            // in debug mode.
            if (DebugMode)
                m_CmDevice.AuditMessage(AuditLevel.Normal, "DelaySS: Timeout");

            // drop out of wait mode
            DelayWait = false;

            // clean up internal timer
            if (m_DelayTimer != null)
            {
                // Clears the timer field once it has fired, so the next SetDelayTime finds no
                // timer to dispose.
                m_DelayTimer.Dispose();
                m_DelayTimer = null;
            }
        }

        /// <summary>
        /// Expects at least two decimal numbers joined by '#'. A missing second part throws when it
        /// is indexed, and a non-numeric part makes uint.Parse throw. Each enabled flag is ANDed
        /// with its hardware bit, so this can turn features off but never turn a disabled one back
        /// on.
        /// </summary>
        private void GetDeviceOption(string hardwareOption)
        { 
            string[] deviceOption = hardwareOption.Split(new char[] {'#'});
            
            uint option = uint.Parse(deviceOption[0]);

            // The first word covers the hardware shown here: bit 0x01 is the I/O board, 0x02 to
            // 0x08 are rotary valves 1 to 3, 0x10 to 0x80 are solenoids 1 to 4, and bits 8 to 13
            // are solenoids 5 to 10. For example, "15#..." (0x0F) keeps the I/O board and all
            // three valves but clears all ten solenoid entries. Each rotary result is also copied
            // into m_RotaryOption.
            m_IOBoardEnabled &= (option & 0x01) != 0 ? true : false;

            // RV1
            m_RotaryOption[0] = m_RotaryValve1Enabled &= (option & 0x02) != 0 ? true : false;
            // RV2
            m_RotaryOption[1] = m_RotaryValve2Enabled &= (option & 0x04) != 0 ? true : false;
            // RV3
            m_RotaryOption[2] = m_RotaryValve3Enabled &= (option & 0x08) != 0 ? true : false;
            // V1
            m_SolenoidOption[0] &= (option & 0x10) != 0 ? true : false;
            // V2
            m_SolenoidOption[1] &= (option & 0x20) != 0 ? true : false;
            // V3
            m_SolenoidOption[2] &= (option & 0x40) != 0 ? true : false;
            // V4
            m_SolenoidOption[3] &= (option & 0x80) != 0 ? true : false;
            // V5
            m_SolenoidOption[4] &= (option >> 8 & 0x01) != 0 ? true : false;
            // V6
            m_SolenoidOption[5] &= (option >> 8 & 0x02) != 0 ? true : false;
            // V7
            m_SolenoidOption[6] &= (option >> 8 & 0x04) != 0 ? true : false;
            // V8
            m_SolenoidOption[7] &= (option >> 8 & 0x08) != 0 ? true : false;
            // V9
            m_SolenoidOption[8] &= (option >> 8 & 0x10) != 0 ? true : false;
            // V10
            m_SolenoidOption[9] &= (option >> 8 & 0x20) != 0 ? true : false;

            // The second word covers the pumps, heater, cooler, sensors, mixers, RTDs and analog
            // inputs. Its bits 0x01 and 0x02 are not tested.
            option = uint.Parse(deviceOption[1]);

            // For example, a second word of 12 (0x0C) keeps both pumps enabled and clears every
            // other flag tested from this word.
            m_LoadPumpEnabled &= (option & 0x04) != 0 ? true : false;
            m_DilutionPumpEnabled &= (option & 0x08) != 0 ? true : false;
            m_VesselHeaterEnabled &= (option & 0x10) != 0 ? true : false;
            m_VialCoolerEnabled &= (option & 0x20) != 0 ? true : false;
            m_FlowSensor1Enabled &= (option & 0x40) != 0 ? true : false;
            m_FlowSensor2Enabled &= (option & 0x80) != 0 ? true : false;
            // The shift binds tighter than &, so option >> 8 & 0x01 tests bit 8 (0x100). Liquid
            // level sensors 1 to 4 use bits 8 to 11, and the mixer motors use bits 12 and 13.
            m_LiquidLevelSensor1Enabled &= (option >> 8 & 0x01) != 0 ? true : false;
            m_LiquidLevelSensor2Enabled &= (option >> 8 & 0x02) != 0 ? true : false;
            m_LiquidLevelSensor3Enabled &= (option >> 8 & 0x04) != 0 ? true : false;
            m_LiquidLevelSensor4Enabled &= (option >> 8 & 0x08) != 0 ? true : false;
            m_Mixermotor1Enabled &= (option >> 8 & 0x10) != 0 ? true : false;
            m_Mixermotor2Enabled &= (option >> 8 & 0x20) != 0 ? true : false;
            m_PresTransducerEnabled &= (option >> 8 & 0x40) != 0 ? true : false;
            m_RTD1Enabled &= (option >> 8 & 0x80) != 0 ? true : false;
            // This tests bit 16, and bit 17 (0x200 after the shift) is not checked. Analog inputs
            // 1 to 4 then use bits 18 to 21, so a second word of 0x40000 keeps only analog input 1
            // among them. Each of those results is also copied into m_AnalogInputOption.
            m_RTD2Enabled &= (option >> 8 & 0x100) != 0 ? true : false;
            // Input 1
            m_AnalogInputOption[0] = m_AnalogInput1Enabled &= (option >> 8 & 0x400) != 0 ? true : false;
            // Input 2
            m_AnalogInputOption[1] = m_AnalogInput2Enabled &= (option >> 8 & 0x800) != 0 ? true : false;
            // Input 3
            m_AnalogInputOption[2] = m_AnalogInput3Enabled &= (option >> 8 & 0x1000) != 0 ? true : false;
            // Input 4
            m_AnalogInputOption[3] = m_AnalogInput4Enabled &= (option >> 8 & 0x2000) != 0 ? true : false;
        }
        #endregion
	}
}
