// Stand-in for the GC 7890 (an instrument, not rebuilt): the state the web-service operations of GCDevice act on.
// It holds a hardware configuration (front split/splitless inlet, front FID, one column, optionally a 7693A sampler),
// the current method, the control lease (the GC's "license": one writer owns the GC, observers only watch), a simulated
// run whose length is the oven program of the method, the circular event log that Status.Events carries, and the
// detector signal.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Agilent.Analytical.WS7890.Client;

namespace Stubs.GC7890
{
    public class GCInstrument
    {
        public const string WsdlVersion = "2008-12-12";
        public const string FirmwareVersion = "A.01.10";
        private const int EventLogSize = 20;
        private const double NotReadySeconds = 3.0;

        private readonly object m_Sync = new object();
        private readonly Stopwatch m_Clock = Stopwatch.StartNew();
        private readonly EventUnion[] m_EventLog = new EventUnion[EventLogSize];
        private int m_NextEvent;
        private int m_ContextCounter;
        private string m_Owner;
        private GC_Configuration m_Config = CreateDefaultConfiguration();
        private Method m_Method = CreateDefaultMethod();
        private RunStateEnum m_RunState = RunStateEnum.notReady;
        private Readiness m_Readiness = Readiness.notReady;
        private ALSStatusRunState m_AlsState = ALSStatusRunState.Idle;
        private double m_NotReadyUntil = NotReadySeconds;
        private double m_AlsReadyAt = -1;
        private double m_RunStart = -1;
        private double m_RunLength;
        private RunningTime m_StartTime;
        private RunningTime m_StopTime;
        private uint m_Runs;
        private readonly OnOffState[] m_Valves = Enumerable.Repeat(OnOffState.OFF, 8).ToArray();
        private readonly Dictionary<string, ALSPrepStatus> m_Prep = new Dictionary<string, ALSPrepStatus>();
        private readonly Dictionary<string, double> m_PrepDoneAt = new Dictionary<string, double>();
        private readonly Dictionary<string, int> m_PrepFailCode = new Dictionary<string, int>();

        /// <summary>A GC without sampler, or with one (7693A controller, front injector and tray).</summary>
        public GCInstrument(bool sampler = false)
        {
            if (sampler)
            {
                m_Config.Fixed.ALS = new ALSFixedInfo
                {
                    Controller = new ALSControllerInfo { Model = "G4513A", Present = true, FirmwareRev = "A.01.10" },
                    FrontInjector = new ALSInjectorInfo { Model = "G4513A", Present = true, Mounted = true, TurretMaxSamples = 16, SyringeVolume = 10, CompatibleWithTray = true },
                    BackInjector = new ALSInjectorInfo { Present = false },
                    Tray = new ALSTrayInfo { Model = "G4514A", Present = true, Positions = 150 },
                };
                m_Config.Variable.ALS.FrontInjector = new ALSInjectorVariableInfo { SyringeVolume = 10, SyringeVolumeSpecified = true };
                m_Method.Sampler.FrontInjector = new MethodSamplerInjector
                {
                    injmode = ALSInjModeEnum.MODE_NORMAL,
                    Sample = Enumerable.Range(0, 3).Select(i => new MethodSamplerStep { Volume = i == 0 ? 1 : 0 }).ToArray(),
                    SampleWash = new MethodSamplerStep(), SamplePumps = new MethodSamplerStep { Reps = 3 },
                    PreWashA = new MethodSamplerStep(), PreWashB = new MethodSamplerStep(),
                    PostWashA = new MethodSamplerStep { Reps = 3 }, PostWashB = new MethodSamplerStep(),
                    Injection = new MethodSamplerInjection { DispenseSpeed = 6000 },
                };
            }
            for (int i = 0; i < EventLogSize; i++)
            {
                m_EventLog[i] = new EventUnion { TimeStamp = 0, Event = EventNotificationEnum.None };
            }
        }

        /// <summary>Seconds since the GC started.</summary>
        public double Now { get { return m_Clock.Elapsed.TotalSeconds; } }

        public static RunningTime ToRunningTime(double seconds)
        {
            return new RunningTime { Seconds = (uint)seconds, MicroSeconds = (uint)((seconds - Math.Floor(seconds)) * 1e6) };
        }

        public static double FromRunningTime(RunningTime time)
        {
            return time == null ? 0 : time.Seconds + time.MicroSeconds / 1e6;
        }

        // ---- session and lease ----

        public string NewConnectionContext()
        {
            lock (m_Sync)
            {
                return "GC7890-" + (++m_ContextCounter).ToString("D4");
            }
        }

        /// <summary>
        /// A write request takes the GC when nobody owns it, when the requester owns it already, or with duration 0
        /// (which stops the previous owner). An observer request gives up the requester's own write lease.
        /// </summary>
        public RequestLicenseResponse RequestLicense(string key, LicenseRequest request)
        {
            lock (m_Sync)
            {
                if (request.PrivilegeLevel == PrivilegeLevel.Write)
                {
                    if (m_Owner == null || m_Owner == key || request.Duration == 0)
                    {
                        m_Owner = key;
                    }
                }
                else if (m_Owner == key)
                {
                    m_Owner = null;
                }
                bool granted = m_Owner != null && m_Owner == key;
                return new RequestLicenseResponse
                {
                    OwnershipGranted = granted,
                    GrantedLevel = granted ? PrivilegeLevel.Write : PrivilegeLevel.Observer,
                    Owner = m_Owner ?? string.Empty,
                };
            }
        }

        public void ReleaseLicense(string key)
        {
            lock (m_Sync)
            {
                if (m_Owner == key)
                {
                    m_Owner = null;
                }
            }
        }

        public InstrumentID GetID()
        {
            return new InstrumentID { Model = "G3440A", SN = m_Config.Fixed.SerialNumber, FirmwareRevision = FirmwareVersion, HostName = "localhost" };
        }

        // ---- configuration and method ----

        public GC_Configuration Configuration { get { lock (m_Sync) { return m_Config; } } }

        public void SetUserConfiguration(VariableConfiguration variable)
        {
            lock (m_Sync)
            {
                m_Config.Variable = variable;
            }
        }

        public Method Method { get { lock (m_Sync) { return m_Method; } } }

        public void SetMethod(Method method)
        {
            lock (m_Sync)
            {
                if (IsRunning)
                {
                    throw new InvalidOperationException("Method can not be changed during a run.");
                }
                m_Method = method;
            }
        }

        private bool IsRunning { get { return m_RunState == RunStateEnum.sequenceOrMethodRun; } }

        /// <summary>Run length in seconds: the oven program (initial hold, then ramp time and hold of each ramp).</summary>
        public static double OvenProgramSeconds(Method method)
        {
            RampControl oven = method == null || method.GC == null || method.GC.Oven == null || method.GC.Oven.Setpoints == null
                ? null : method.GC.Oven.Setpoints.Temperature;
            if (oven == null)
            {
                return 0;
            }
            double minutes = oven.InitialHoldTime;
            double value = oven.InitialValue;
            foreach (RampSpec ramp in oven.Ramp ?? new RampSpec[0])
            {
                if (ramp == null || ramp.Rate <= 0)
                {
                    break;
                }
                minutes += Math.Abs(ramp.Next - value) / ramp.Rate + ramp.HoldTime;
                value = ramp.Next;
            }
            return minutes * 60.0;
        }

        /// <summary>Oven setpoint t seconds into the run.</summary>
        private double OvenTemperatureAt(double t)
        {
            RampControl oven = m_Method.GC?.Oven?.Setpoints?.Temperature;
            if (oven == null)
            {
                return 0;
            }
            double minutes = t / 60.0;
            double value = oven.InitialValue;
            minutes -= oven.InitialHoldTime;
            foreach (RampSpec ramp in oven.Ramp ?? new RampSpec[0])
            {
                if (minutes <= 0 || ramp == null || ramp.Rate <= 0)
                {
                    break;
                }
                double rampMinutes = Math.Abs(ramp.Next - value) / ramp.Rate;
                if (minutes < rampMinutes)
                {
                    return value + Math.Sign(ramp.Next - value) * ramp.Rate * minutes;
                }
                minutes -= rampMinutes + ramp.HoldTime;
                value = ramp.Next;
            }
            return value;
        }

        // ---- run control ----

        public void Start(StartRequest request)
        {
            lock (m_Sync)
            {
                Update();
                if (IsRunning)
                {
                    throw new InvalidOperationException("A run is in progress.");
                }
                bool alsSample = request != null && request.SampleSource != null && request.SampleSource.Any(s => s != null &&
                    (s.ItemElementName == ItemChoiceType1.Position || s.ItemElementName == ItemChoiceType1.Turret || s.ItemElementName == ItemChoiceType1.SampleSource));
                if (alsSample && m_Config.Fixed.ALS.Controller.Present)
                {
                    // The sampler prepares the sample, then waits for the permission to inject (ContinueInjection).
                    m_AlsState = ALSStatusRunState.busy;
                    m_AlsReadyAt = Now + 1.0;
                    m_RunState = RunStateEnum.preRun;
                }
                else
                {
                    BeginRun();
                }
            }
        }

        public void ContinueInjection()
        {
            lock (m_Sync)
            {
                Update();
                if (m_AlsState == ALSStatusRunState.waitingForPermitToAdvance)
                {
                    m_AlsState = ALSStatusRunState.Idle;
                    BeginRun();
                }
            }
        }

        public void Prepare()
        {
            lock (m_Sync)
            {
                Update();
                if (m_RunState == RunStateEnum.idle)
                {
                    m_RunState = RunStateEnum.preRun;
                }
            }
        }

        /// <summary>Stop key: ends a run (a stopped run), a pre-run or the post-run cool-down.</summary>
        public void Stop()
        {
            lock (m_Sync)
            {
                Update();
                if (IsRunning)
                {
                    EndRun(true);
                }
                else if (m_RunState != RunStateEnum.unknown)
                {
                    m_AlsState = ALSStatusRunState.Idle;
                    m_AlsReadyAt = -1;
                    m_RunState = RunStateEnum.idle;
                    m_Readiness = Readiness.ready;
                }
            }
        }

        public void AlsAbort()
        {
            lock (m_Sync)
            {
                Update();
                m_AlsState = ALSStatusRunState.Idle;
                m_AlsReadyAt = -1;
                if (m_RunState == RunStateEnum.preRun)
                {
                    m_RunState = RunStateEnum.idle;
                }
            }
        }

        /// <summary>
        /// A sample-prep step ("INIT FR", "WAIT 5", "DONE" ...) on a tower or the tray: it executes for a moment (WAIT for
        /// its seconds) and then ends with fail code 0, or with the sampler's "not present" code for a missing tower or tray.
        /// </summary>
        public void AlsPrep(string location, string command)
        {
            lock (m_Sync)
            {
                Update();
                ALSFixedInfo als = m_Config.Fixed.ALS;
                if (!als.Controller.Present)
                {
                    throw new InvalidOperationException("No sampler installed.");
                }
                string[] words = (command ?? string.Empty).Trim().Split(new[] { ' ' }, 2);
                double seconds = 0.5, wait;
                if (words[0] == "WAIT" && words.Length > 1 && double.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out wait))
                {
                    seconds = wait;
                }
                bool present = location == "Front" ? als.FrontInjector.Present : location == "Back" ? als.BackInjector.Present : als.Tray.Present;
                // sampler error codes (GC7890Client.SamplerErrorCode): 106 front injector, 806 back injector, 107 tray not present
                int failCode = present ? 0 : location == "Front" ? 106 : location == "Back" ? 806 : 107;
                m_Prep[location] = new ALSPrepStatus { PrepState = AlsPrepStateEnum.Executing, PrepFailCode = 0 };
                m_PrepDoneAt[location] = Now + seconds;
                m_PrepFailCode[location] = failCode;
            }
        }

        /// <summary>A signal can be subscribed from an installed detector only (module 10 + detector index).</summary>
        public void CheckSignalSource(SignalSourceInfo source)
        {
            int index = source == null ? -1 : (int)source.P0 - (int)SignalSourceModuleID.FrontDetector;
            if (index < 0 || index >= m_Config.Fixed.Detector.Length || !m_Config.Fixed.Detector[index].Present)
            {
                throw new InvalidOperationException("No detector for signal source " + (source == null ? "(none)" : source.P0.ToString()) + ".");
            }
        }

        public void SetValves(SetValveStatusRequestValve[] valves)
        {
            lock (m_Sync)
            {
                foreach (SetValveStatusRequestValve valve in valves ?? new SetValveStatusRequestValve[0])
                {
                    if (valve.Number < 1 || valve.Number > m_Valves.Length)
                    {
                        throw new ArgumentOutOfRangeException("Valve", "No valve " + valve.Number + ".");
                    }
                    m_Valves[valve.Number - 1] = valve.State;
                }
            }
        }

        private void BeginRun()
        {
            m_RunStart = Now;
            m_RunLength = OvenProgramSeconds(m_Method);
            m_StartTime = ToRunningTime(m_RunStart);
            m_StopTime = null;
            m_RunState = RunStateEnum.sequenceOrMethodRun;
            m_Readiness = Readiness.ready;
            m_Runs++;
        }

        private void EndRun(bool stopKeyPressed)
        {
            double end = stopKeyPressed ? Now : m_RunStart + m_RunLength;
            m_StopTime = ToRunningTime(end);
            AddEvent(EventNotificationEnum.RunEnded, new EventUnionRunEnded { StopKeyPressed = stopKeyPressed });
            // After the run the oven cools down and equilibrates: not ready for a few seconds.
            m_RunState = RunStateEnum.notReady;
            m_Readiness = Readiness.notReady;
            // Here the GC is always ready again NotReadySeconds after the run ends, whatever
            // temperature the oven reached. A real GC stays not ready until its oven has actually
            // cooled and equilibrated.
            m_NotReadyUntil = end + NotReadySeconds;
        }

        private void AddEvent(EventNotificationEnum kind, object item)
        {
            m_EventLog[m_NextEvent] = new EventUnion { TimeStamp = (uint)Math.Max(1, Math.Ceiling(Now)), Event = kind, Item = item };
            m_NextEvent = (m_NextEvent + 1) % EventLogSize;
        }

        /// <summary>Moves the simulated GC on to the present time.</summary>
        private void Update()
        {
            double now = Now;
            if (IsRunning && now >= m_RunStart + m_RunLength)
            {
                EndRun(false);
            }
            if (m_RunState == RunStateEnum.notReady && now >= m_NotReadyUntil)
            {
                m_RunState = RunStateEnum.idle;
                m_Readiness = Readiness.ready;
            }
            if (m_AlsState == ALSStatusRunState.busy && m_AlsReadyAt >= 0 && now >= m_AlsReadyAt)
            {
                m_AlsState = ALSStatusRunState.waitingForPermitToAdvance;
                m_AlsReadyAt = -1;
            }
            foreach (string location in m_PrepDoneAt.Keys.ToList())
            {
                if (now >= m_PrepDoneAt[location])
                {
                    m_Prep[location].PrepState = m_PrepFailCode[location] == 0 ? AlsPrepStateEnum.Done : AlsPrepStateEnum.Failed;
                    m_Prep[location].PrepFailCode = m_PrepFailCode[location];
                    m_PrepDoneAt.Remove(location);
                }
            }
        }

        /// <summary>The last run for the data stream: start, end and planned length (seconds since GC start); false before any run.</summary>
        public bool TryGetRun(out double start, out double end, out double length, out bool finished)
        {
            lock (m_Sync)
            {
                Update();
                start = m_RunStart;
                length = m_RunLength;
                end = m_RunStart + m_RunLength;
                finished = !IsRunning;
                if (!IsRunning && m_StopTime != null)
                {
                    end = FromRunningTime(m_StopTime);
                }
                return m_RunStart >= 0;
            }
        }

        /// <summary>
        /// Detector signal in counts, t seconds into a run of the given length: a baseline and three peaks at 20, 45 and
        /// 70 % of the run.
        /// </summary>
        public static long Signal(double t, double runLength)
        {
            double value = 1000.0;
            if (runLength > 0)
            {
                foreach (var peak in new[] { new { At = 0.20, Height = 40000.0 }, new { At = 0.45, Height = 90000.0 }, new { At = 0.70, Height = 25000.0 } })
                {
                    double sigma = Math.Max(0.5, runLength * 0.01);
                    double d = (t - peak.At * runLength) / sigma;
                    value += peak.Height * Math.Exp(-0.5 * d * d);
                }
            }
            return (long)Math.Round(value);
        }

        public Status GetStatus()
        {
            lock (m_Sync)
            {
                Update();
                double now = Now;
                double runTime = IsRunning ? now - m_RunStart : 0;
                double ovenSetpoint = IsRunning ? OvenTemperatureAt(runTime) : Initial(m_Method.GC?.Oven?.Setpoints?.Temperature);
                // The oven's Actual is its setpoint at this run time. The inlets, columns and
                // detectors below likewise report their setpoints as Actual, all in a Ready state.
                // A real GC reports measured values, which lag the setpoints while its zones heat
                // or cool.
                var ready = new ThermalZoneStatus { Actual = ovenSetpoint, State = m_Readiness == Readiness.ready ? ThermalZoneState.Ready : ThermalZoneState.NotReady };
                var status = new Status
                {
                    DataTime = ToRunningTime(now),
                    StartTime = m_StartTime,
                    StopTime = m_StopTime,
                    Oven = ready,
                    Inlet = (m_Method.GC?.Inlet ?? new MethodGCInlet[0]).Select(inlet => new StatusInlet
                    {
                        Thermal = new ThermalZoneStatus { Actual = Initial(inlet?.Setpoints?.Temperature), State = ThermalZoneState.Ready },
                        EPC = new EPCInletStatus
                        {
                            State = PneumaticState.Ready,
                            PressureActual = Initial(inlet?.Setpoints?.Pressure),
                            FlowActual = inlet?.Setpoints?.TotalFlow ?? 0,
                            SP_State = inlet?.Setpoints?.SeptumPurgeState == OnOffState.ON ? PneumaticState.Ready : PneumaticState.Off,
                            SP_Actual = inlet?.Setpoints?.SeptumPurgeFlow ?? 0,
                        },
                    }).ToArray(),
                    Detector = (m_Method.GC?.Detector ?? new MethodGCDetector[0]).Select((det, i) => new StatusDetector
                    {
                        Thermal = new ThermalZoneStatus { Actual = det?.Setpoints?.Temperature ?? 0, State = ThermalZoneState.Ready },
                        EPC = new EPCDetectorStatus
                        {
                            Fuel = PneumaticState.Ready, Fuel_Actual = det?.Setpoints?.FuelFlow ?? 0,
                            Utility = PneumaticState.Ready, Utility_Actual = det?.Setpoints?.UtilityFlow ?? 0,
                            Makeup = PneumaticState.Ready, Makeup_Actual = det?.Setpoints?.MakeupFlow ?? 0,
                        },
                        Output = i < m_Config.Fixed.Detector.Length && m_Config.Fixed.Detector[i].Present ? Signal(runTime, IsRunning ? m_RunLength : 0) : 0,
                        Signal1State = DetectorSignalStatusEnum.Ready,
                        Signal1StateSpecified = true,
                    }).ToArray(),
                    APC = Enumerable.Range(0, 3).Select(i => new StatusAPC
                    {
                        Channel = Enumerable.Range(0, 3).Select(j => new APCStatus { State = PneumaticState.Off }).ToArray(),
                    }).ToArray(),
                    PCM = Enumerable.Range(0, 3).Select(i => new PCMStatus { State = PneumaticState.Off }).ToArray(),
                    ColumnFlow = (m_Method.GC?.Column ?? new MethodGCColumn[0]).Select(c => Initial(c?.Setpoints?.Flow)).ToArray(),
                    Valve = (OnOffState[])m_Valves.Clone(),
                    ALS = new ALSStatus
                    {
                        RunState = m_AlsState,
                        FrontPrepStatus = Prep("Front"),
                        BackPrepStatus = Prep("Back"),
                        TrayPrepStatus = Prep("Tray"),
                    },
                    Events = (EventUnion[])m_EventLog.Clone(),
                    ValveBox = new ThermalZoneStatus { Actual = 25, State = ThermalZoneState.Off },
                    TimeStamp = DateTime.Now,
                    Readiness = m_Readiness,
                    RunState = m_RunState,
                    CumulativeUptime = (uint)now,
                    CumulativeRuns = m_Runs,
                    FailureState = EventNotificationEnum.None,
                    HostReady = true,
                    ExternalReady = true,
                };
                return status;
            }
        }

        private static double Initial(RampControl setpoint)
        {
            return setpoint == null ? 0 : setpoint.InitialValue;
        }

        private ALSPrepStatus Prep(string location)
        {
            ALSPrepStatus prep;
            return m_Prep.TryGetValue(location, out prep) ? new ALSPrepStatus { PrepState = prep.PrepState, PrepFailCode = prep.PrepFailCode } : null;
        }

        // ---- the stand-in's hardware and its initial method ----

        private static GC_Configuration CreateDefaultConfiguration()
        {
            return new GC_Configuration
            {
                Fixed = new FixedConfiguration
                {
                    SerialNumber = "US00000001",
                    FWRevision = new FirmwareRevisions { GCApplication = FirmwareVersion },
                    ALS = new ALSFixedInfo
                    {
                        Controller = new ALSControllerInfo { Present = false },
                        FrontInjector = new ALSInjectorInfo { Present = false },
                        BackInjector = new ALSInjectorInfo { Present = false },
                        Tray = new ALSTrayInfo { Present = false },
                    },
                    Inlet = new[]
                    {
                        new ModuleFixedInfo { TypeID = DeviceTypeID.SS, Present = true },
                        new ModuleFixedInfo { TypeID = DeviceTypeID.UNKNOWN, Present = false },
                    },
                    Detector = new[]
                    {
                        new ModuleFixedInfo { TypeID = DeviceTypeID.FID_EPC, Present = true },
                        new ModuleFixedInfo { TypeID = DeviceTypeID.UNKNOWN, Present = false },
                        new ModuleFixedInfo { TypeID = DeviceTypeID.UNKNOWN, Present = false },
                        new ModuleFixedInfo { TypeID = DeviceTypeID.UNKNOWN, Present = false },
                    },
                },
                Variable = new VariableConfiguration
                {
                    PressureUnits = PressureUnitsEnum.PSI,
                    Oven = new OvenVariableInfo { MaximumTemperature = 425, Cryo = CryoTypeID.NONE },
                    Inlet = new[] { new InletVariableInfo { Gas = GasID.He }, new InletVariableInfo { Gas = GasID.UNKNOWN } },
                    Column = new[]
                    {
                        new GC_ColumnInfo
                        {
                            InletConnection = PneumaticConnectionEnum.FRONT_INLET, OutletConnection = PneumaticConnectionEnum.FRONT_DETECTOR,
                            NominalLength = 30, NominalDiameter = 320, FilmThickness = 0.25, MaximumTemperature = 325,
                        },
                    },
                    Detector = new[] { new DetectorVariableInfo { FuelGas = GasID.H2, UtilityGas = GasID.Air, MakeupGas = GasID.N2 }, new DetectorVariableInfo(), new DetectorVariableInfo(), new DetectorVariableInfo() },
                    APC = new APCVariableInfo[0],
                    PCM = new PCMVariableInfo[0],
                    Valve = new ValveVariableInfo[0],
                    ALS = new ALSVariableInfo(),
                },
            };
        }

        /// <summary>The web service's pressure unit is dyn/cm2.</summary>
        private const double Psi = 68947.57;

        private static RampControl Ramp(double initial, OnOffState state = OnOffState.ON)
        {
            return new RampControl { State = state, InitialValue = initial, Ramp = new RampSpec[0] };
        }

        private static Method CreateDefaultMethod()
        {
            return new Method
            {
                GC = new MethodGC
                {
                    Oven = new MethodGCOven
                    {
                        Setpoints = new MethodGCOvenSetpoints
                        {
                            Temperature = new RampControl { State = OnOffState.ON, InitialValue = 50, InitialHoldTime = 0.5, Ramp = new RampSpec[0] },
                            EquilibrationTime = 0.5, FaultDetection = OnOffState.ON, QuickCool = OnOffState.OFF,
                            Timeout = 10, TimeoutDetection = OnOffState.OFF, UseCryo = OnOffState.OFF,
                        },
                    },
                    Inlet = new[] { 250.0, 0.0 }.Select(temperature => new MethodGCInlet
                    {
                        Setpoints = new MethodGCInletSetpoints
                        {
                            Temperature = Ramp(temperature), Pressure = Ramp(10.0 * Psi), TotalFlow = 24, TotalFlowState = OnOffState.ON,
                            SeptumPurgeFlow = 3, SeptumPurgeState = OnOffState.ON, SeptumPurgeSwitching = false,
                            ControlMode = PressureControlModeID.FORWARD_PRESSURE, COCTrackOven = false,
                            Operation = new MethodGCInletOperation { Mode = 0, SplitRatio = 20 },
                            GasSaver = new MethodGCInletGasSaver { State = OnOffState.OFF, Flow = 20, Time = 2 },
                        },
                    }).ToArray(),
                    Column = new[] { new MethodGCColumn { Setpoints = new MethodGCColumnSetpoints { Flow = Ramp(1.0), Pressure = Ramp(10.0 * Psi), Mode = ColumnFlowModeEnum.Constant } } },
                    Detector = new[] { 300.0, 0.0, 0.0, 0.0 }.Select(temperature => new MethodGCDetector
                    {
                        Setpoints = new MethodGCDetectorSetpoints
                        {
                            State = temperature > 0 ? MethodGCDetectorSetpointsState.On : MethodGCDetectorSetpointsState.Off,
                            Temperature = temperature, Heater = OnOffState.ON, Electronics = OnOffState.ON, Flame = OnOffState.ON,
                            FuelFlow = 30, Fuel = OnOffState.ON, UtilityFlow = 400, Utility = OnOffState.ON,
                            MakeupFlow = 25, Makeup = OnOffState.ON, ConstantTotalFlow = false,
                        },
                    }).ToArray(),
                    AuxPressure = Enumerable.Range(0, 9).Select(i => new MethodGCAuxPressure { Pressure = Ramp(0, OnOffState.OFF) }).ToArray(),
                    PCM = Enumerable.Range(0, 3).Select(i => new MethodGCPCM
                    {
                        ChannelA = new MethodGCPCMChannelA { Setpoints = new MethodGCPCMChannelASetpoints { Pressure = 0, Pneumatics = new MethodGCPCMPneumatics() } },
                        ChannelB = new MethodGCAuxPressure { Pressure = Ramp(0, OnOffState.OFF) },
                    }).ToArray(),
                    Valve = Enumerable.Range(0, 8).Select(i => new MethodGCValve
                    {
                        InitialState = OnOffState.OFF,
                        GasSamplingValve = new MethodGCGasSamplingValve(),
                        MultipositionValve = new MethodGCMultipositionValve { Position = 1 },
                    }).ToArray(),
                },
                Sampler = new MethodSampler
                {
                    Tray = new MethodSamplerTray
                    {
                        Mixing = new MethodSamplerTrayMixing(),
                        BCRHeating = new MethodSamplerTrayBCRHeating(),
                    },
                },
            };
        }
    }
}
