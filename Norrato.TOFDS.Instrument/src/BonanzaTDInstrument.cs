using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using Norrato.TOFDS.GlobalObject;
using Norrato.TOFDS.TracerUtils;

namespace Norrato.TOFDS.Instrument
{
    /// <summary>
    /// The thermal desorber as a TOF-DS instrument. Its configuration is "COM Port=&lt;port&gt;;Modules=&lt;module&gt;,...".
    /// With the COM port "Simulate" it runs the simulation the *.sim files describe (status.sim: status values and the
    /// phases of a run; one mode file per module, e.g. unityxr.sim: the method modes and their parameters). The serial
    /// protocol of the real instrument is not part of this build: on a real port the instrument reports no status.
    /// </summary>
    public partial class BonanzaTDInstrument : SpectralData
    {
        public const string SimulatePort = "Simulate";

        private readonly object m_Sync = new object();
        private readonly Dictionary<string, string> m_StatusValues = new Dictionary<string, string>();
        private SimFile m_StatusFile;
        private double m_dSecondsPerMinute = 1.0;
        private BonanzaVolatileData m_Method;
        private Thread m_RunThread;
        private volatile bool m_bStopRun;
        private bool m_bSimulating;

        /// <summary>The status values (status.sim) are known from the start; they change once connected.</summary>
        public BonanzaTDInstrument(string sName)
        {
            FileName = sName;
            string sStatusFile = SimFile.Locate("status.sim");
            if (File.Exists(sStatusFile))
            {
                m_StatusFile = new SimFile(sStatusFile);
                foreach (string line in m_StatusFile.Section("Status"))
                {
                    SimVariable v = SimVariable.Parse(line);
                    m_StatusValues[v.Name] = v.Default;
                }
            }
        }

        public static object InstrumentConnectionSetup(object parent, string sInstrumentConfig)
        {
            return new BonanzaTD.NewInstrumentSetup(sInstrumentConfig);
        }

        public static VolatileData NewMethod(string sInstrumentConfig, VolatileData objOldVData)
        {
            var bvd = new BonanzaVolatileData(sInstrumentConfig);
            var old = objOldVData as BonanzaVolatileData;
            if (old != null)
                bvd.MethodVariables = old.MethodVariables;
            return bvd;
        }

        /// <summary>Connects to the instrument of the configuration; in simulation it reports Idle shortly after.</summary>
        public void InstrumentInitialize(string sInstrumentConfig)
        {
            var config = SimFile.ParseConfiguration(sInstrumentConfig);
            config.TryGetValue("COM Port", out string sPort);
            if (sPort != SimulatePort)
            {
                Tracer.Info("Thermal desorber on " + sPort + ": the serial protocol is not available, no status");
                FireReportEvent("Error", "Connection", "No instrument protocol for " + sPort);
                return;
            }
            lock (m_Sync)
            {
                m_StatusFile = new SimFile(SimFile.Locate("status.sim"));
                foreach (string line in m_StatusFile.Section("Simulation"))
                {
                    string[] kv = line.Split('=');
                    if (kv[0].Trim() == "SecondsPerMinute")
                        m_dSecondsPerMinute = double.Parse(kv[1], CultureInfo.InvariantCulture);
                }
                m_bSimulating = true;
            }
            ThreadPool.QueueUserWorkItem(_ => { Thread.Sleep(200); SetDriverStatus("Idle"); ChangeDPAState(DPAStatus.IDLE); });
        }

        public override VolatileData Method
        {
            get { return m_Method; }
            set { m_Method = value as BonanzaVolatileData; }
        }

        /// <summary>dpaRunning starts the method in the simulation (a run already going is left alone).</summary>
        public override void ChangeDPAState(DPAStatus newState)
        {
            if (newState == DPAStatus.dpaRunning && m_bSimulating)
            {
                lock (m_Sync)
                {
                    if (m_Method == null || (m_RunThread != null && m_RunThread.IsAlive))
                        return;
                    m_bStopRun = false;
                    m_RunThread = new Thread(RunMethod) { IsBackground = true, Name = "Thermal desorber simulation" };
                }
                base.ChangeDPAState(newState);
                m_RunThread.Start(m_Method);
                return;
            }
            base.ChangeDPAState(newState);
        }

        /// <summary>Runs the phases of status.sim's [Run] section: phase|duration (minutes or a method parameter)|
        /// status=value-or-parameter,...|report item=value. Ends Idle.</summary>
        private void RunMethod(object state)
        {
            var method = (BonanzaVolatileData)state;
            Dictionary<string, string> parameters = method.MethodVariables;
            FireReportEvent("Method", "Run", method.sMethodMode);
            foreach (string line in m_StatusFile.Section("Run"))
            {
                string[] f = line.Split('|');
                if (m_bStopRun)
                    return;
                SetDriverStatus(f[0].Trim());
                if (f.Length > 2)
                    foreach (string assignment in f[2].Split(',').Where(a => a.Contains('=')))
                    {
                        string[] kv = assignment.Split('=');
                        string sValue = parameters.TryGetValue(kv[1].Trim(), out string p) ? p : kv[1].Trim();
                        lock (m_Sync)
                            m_StatusValues[kv[0].Trim()] = sValue;
                    }
                if (f.Length > 3 && f[3].Contains('='))
                    FireReportEvent("Instrument", f[3].Split('=')[0].Trim(), f[3].Split('=')[1].Trim());
                double dMinutes = 0;
                if (f.Length > 1 && !double.TryParse(f[1], NumberStyles.Float, CultureInfo.InvariantCulture, out dMinutes))
                    double.TryParse(parameters.TryGetValue(f[1].Trim(), out string d) ? d : "0", NumberStyles.Float, CultureInfo.InvariantCulture, out dMinutes);
                for (DateTime end = DateTime.Now.AddSeconds(dMinutes * m_dSecondsPerMinute); DateTime.Now < end && !m_bStopRun;)
                    Thread.Sleep(20);
            }
            if (!m_bStopRun)
            {
                SetDriverStatus("Idle");
                FireReportEvent("Method", "Run", "Complete");
                base.ChangeDPAState(DPAStatus.IDLE);
            }
        }

        private void SetDriverStatus(string sStatus)
        {
            lock (m_Sync)
                m_StatusValues["DriverStatus"] = sStatus;
            Tracer.Info("Thermal desorber status: " + sStatus);
        }

        /// <summary>The status block: "name=value" lines (UTF-8), read by TDStatusDigest.</summary>
        public byte[] PollInstrumentStatus()
        {
            lock (m_Sync)
            {
                var sb = new StringBuilder();
                foreach (var kvp in m_StatusValues)
                    sb.Append(kvp.Key).Append('=').Append(kvp.Value).Append('\n');
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }

        /// <summary>Aborts the running method: the simulation stops and reports Idle.</summary>
        public override void InstrumentStopSamplePrep(Guid id)
        {
            m_bStopRun = true;
            if (m_RunThread != null)
                m_RunThread.Join(2000);
            if (m_bSimulating)
            {
                SetDriverStatus("Idle");
                FireReportEvent("Method", "Run", "Aborted");
                base.ChangeDPAState(DPAStatus.IDLE);
            }
        }

        /// <summary>The sequence is done: the tube is unloaded (status.sim's [Unload] phases).</summary>
        public override void InstrumentSequenceQueueComplete()
        {
            if (!m_bSimulating)
                return;
            ThreadPool.QueueUserWorkItem(_ =>
            {
                foreach (string line in m_StatusFile.Section("Unload"))
                {
                    string[] f = line.Split('|');
                    SetDriverStatus(f[0].Trim());
                    double.TryParse(f.Length > 1 ? f[1] : "0", NumberStyles.Float, CultureInfo.InvariantCulture, out double dMinutes);
                    Thread.Sleep((int)(dMinutes * m_dSecondsPerMinute * 1000));
                }
                SetDriverStatus("Idle");
            });
        }

        public override void OnClose(object sender, EventArgs e)
        {
            m_bStopRun = true;
            m_bSimulating = false;
            base.OnClose(sender, e);
        }

        /// <summary>The status values of a status block, with their descriptions from status.sim.</summary>
        public class TDStatusDigest : IDisposable
        {
            private readonly Dictionary<string, SimVariable> m_Descriptions = new Dictionary<string, SimVariable>();

            public Dictionary<string, string> StatusValues { get; } = new Dictionary<string, string>();

            public TDStatusDigest(string sInstrumentConfig, byte[] statusBlock)
            {
                string sFile = SimFile.Locate("status.sim");
                if (File.Exists(sFile))
                    foreach (string line in new SimFile(sFile).Section("Status"))
                    {
                        SimVariable v = SimVariable.Parse(line);
                        m_Descriptions[v.Name] = v;
                    }
                if (statusBlock != null)
                    UpdateStatusBlock(statusBlock);
            }

            public void UpdateStatusBlock(byte[] statusBlock)
            {
                foreach (string line in Encoding.UTF8.GetString(statusBlock).Split('\n'))
                {
                    int i = line.IndexOf('=');
                    if (i > 0)
                        StatusValues[line.Substring(0, i)] = line.Substring(i + 1);
                }
            }

            public void StatusValueDescription(string sName, ref string sHelp, ref string sUnits, ref Type type, ref double dMin, ref double dMax, ref List<string> enums)
            {
                if (!m_Descriptions.TryGetValue(sName, out SimVariable v))
                {
                    type = typeof(string);
                    return;
                }
                sHelp = v.Description;
                sUnits = v.Unit;
                type = v.Type;
                dMin = v.Min;
                dMax = v.Max;
                enums = new List<string>(v.Values);
            }

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// A thermal-desorber method: its method mode (one of the modes of the configured modules' mode files) and the
        /// values of that mode's parameters. Values the instrument does not take are left as they were.
        /// </summary>
        [Serializable]
        public class BonanzaVolatileData : VolatileData
        {
            private readonly List<KeyValuePair<string, SimFile>> m_Modes = new List<KeyValuePair<string, SimFile>>();
            private string m_sMode;
            private Dictionary<string, SimVariable> m_Variables = new Dictionary<string, SimVariable>();
            private readonly Dictionary<string, string> m_Values = new Dictionary<string, string>();

            public BonanzaVolatileData(string sInstrumentConfig) : base("Thermal desorber method")
            {
                foreach (string sModule in SimFile.Modules(sInstrumentConfig))
                {
                    string sPath = SimFile.ModeFile(sModule);
                    if (!File.Exists(sPath))
                        continue;
                    var file = new SimFile(sPath);
                    foreach (var section in file.Sections.Where(s => s.Key.StartsWith("Mode ")))
                        m_Modes.Add(new KeyValuePair<string, SimFile>(section.Key.Substring(5), file));
                }
                if (m_Modes.Count > 0)
                    SelectMode(m_Modes[0].Key);
            }

            protected BonanzaVolatileData(SerializationInfo info, StreamingContext context) : base(info, context)
            {
            }

            private void SelectMode(string sMode)
            {
                m_sMode = sMode;
                SimFile file = m_Modes.First(m => m.Key == sMode).Value;
                m_Variables = file.Section("Mode " + sMode).Select(SimVariable.Parse).ToDictionary(v => v.Name);
                m_Values.Clear();
                foreach (SimVariable v in m_Variables.Values)
                    m_Values[v.Name] = v.Default;
            }

            /// <summary>"&lt;mode file&gt;.&lt;mode&gt;", e.g. "unityxr.Unity 2-3 Stage Desorb".</summary>
            public string sMethodMode
            {
                get { return m_sMode == null ? string.Empty : System.IO.Path.GetFileNameWithoutExtension(ModePath) + "." + m_sMode; }
            }

            public string ModePath
            {
                get { return m_sMode == null ? string.Empty : m_Modes.First(m => m.Key == m_sMode).Value.Path; }
            }

            /// <summary>MethodMode and the current mode's parameters; setting one applies MethodMode first (a new mode
            /// starts from its defaults), then every value the instrument takes.</summary>
            public Dictionary<string, string> MethodVariables
            {
                get
                {
                    var ret = new Dictionary<string, string>();
                    if (m_sMode != null)
                        ret["MethodMode"] = m_sMode;
                    foreach (var kvp in m_Values)
                        ret[kvp.Key] = kvp.Value;
                    return ret;
                }
                set
                {
                    if (value.TryGetValue("MethodMode", out string sMode) && sMode != m_sMode && m_Modes.Any(m => m.Key == sMode))
                        SelectMode(sMode);
                    foreach (var kvp in value)
                        if (m_Variables.TryGetValue(kvp.Key, out SimVariable v) && v.Accepts(kvp.Value))
                            m_Values[kvp.Key] = kvp.Value;
                }
            }

            public void MethodVariableDescription(string sName, ref string sDescription, ref string sUnit, ref Type type, ref double dMin, ref double dMax,
                ref List<string> values, ref bool bHasValues, ref int iDigits)
            {
                if (sName == "MethodMode")
                {
                    sDescription = "Method mode";
                    type = typeof(List<string>);
                    values = m_Modes.Select(m => m.Key).ToList();
                    bHasValues = true;
                    return;
                }
                if (!m_Variables.TryGetValue(sName, out SimVariable v))
                    return;
                sDescription = v.Description;
                sUnit = v.Unit;
                type = v.Type;
                dMin = v.Min;
                dMax = v.Max;
                values = new List<string>(v.Values);
                bHasValues = v.Values.Count > 0;
                iDigits = v.Digits;
            }
        }
    }
}

namespace Norrato.TOFDS.Instrument.BonanzaTD
{
    /// <summary>The connection setup of the thermal desorber: its configuration variables ("COM Port" and
    /// "Remove from configured", whose choices are "" and the configured modules).</summary>
    public class NewInstrumentSetup : IDisposable
    {
        /// <summary>The type of a COM-port variable (its value is a port name or "Simulate").</summary>
        public class COMPort
        {
        }

        private readonly Dictionary<string, string> m_Config;
        private readonly List<string> m_Modules;

        public NewInstrumentSetup(string sInstrumentConfig)
        {
            m_Config = SimFile.ParseConfiguration(sInstrumentConfig);
            m_Modules = SimFile.Modules(sInstrumentConfig);
        }

        public IEnumerable<KeyValuePair<string, string>> ConfigurationVariables
        {
            get
            {
                m_Config.TryGetValue("COM Port", out string sPort);
                yield return new KeyValuePair<string, string>("COM Port", sPort ?? string.Empty);
                yield return new KeyValuePair<string, string>("Remove from configured", string.Empty);
            }
        }

        public void ConfigurationVariableDescription(string sKey, ref string sDescription, ref string sVarName, ref Type varType, ref double dMin, ref double dMax, ref List<string> values)
        {
            sVarName = sKey;
            if (sKey == "COM Port")
            {
                sDescription = "Serial port of the instrument";
                varType = typeof(COMPort);
                values = new List<string> { BonanzaTDInstrument.SimulatePort };
                try
                {
                    values.AddRange(SerialPort.GetPortNames());
                }
                catch (Exception)
                {
                }
            }
            else if (sKey == "Remove from configured")
            {
                sDescription = "Module to remove from the configuration";
                varType = typeof(List<string>);
                values = new List<string> { string.Empty };
                values.AddRange(m_Modules);
            }
        }

        public void Dispose()
        {
        }
    }
}
