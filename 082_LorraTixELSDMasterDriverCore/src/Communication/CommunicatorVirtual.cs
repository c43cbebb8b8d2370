/*
 * Simulates the detector without a serial port: getters return in-memory fields that the setters
 * change, starting from values set in the constructor, and identity queries return fixed strings.
 * Acquisition replays a recording from the DemoFiles folder. StartAcquiringData loads it into a
 * queue of 9-byte packets and starts a BackgroundWorker whose loop takes eight packets at 50 ms
 * spacing and raises SendAcquistionData with them, reloading the file when it runs dry.
 * StopAcquiringData and Dispose end that loop through flags and cancellation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using LorraTix.ELSD.Master.Common;
using System.IO.Ports;
using System.IO;
using Brimerel.galnovel.CommonDDK.V1;
using Brimerel.galnovel.Common;
using LorraTix.ELSD.Master.DriverCore.DataAcquisition;

namespace LorraTix.ELSD.Master.DriverCore.Communication
{
    public class CommunicatorVirtual : ICommunicator, IDisposable
    {
        #region --- Device properties ---

        private string _comPort;
        private readonly DriverConfigurationMaster _configuration;
        /// <summary>
        /// Guards against starting a second worker; set by InitializeQueFromFile and cleared by
        /// StopAcquiringData, Dispose or a failed start.
        /// </summary>
        private bool _isAcquiringData;

        private int CalibrationFactor { get; set; }

        /// <summary>
        /// The set-point setters write Nominal, while the temperature getters read Value, a
        /// separate member of the pair.
        /// </summary>
        private NominalValuePair<double> ScTemperature { get; set; }

        private NominalValuePair<double> DtTemperature { get; set; }

        private NominalValuePair<double> OcTemperature { get; set; }

        private NominalValuePair<double> EtTemperature { get; set; }

        /// <summary>
        /// Stays 0 until ControlGasValve sets it: 45 when enabled, 0 otherwise.
        /// </summary>
        private double Pressure { get; set; }

        private NominalValuePair<DriverEnabled> Laser { get; set; }

        private NominalValuePair<DriverEnabled> GasValve { get; set; }

        private double LaserPot { get; set; }

        private bool BaselineStatus { get; set; }

        private bool BeeperStatus { get; set; }

        private bool FilterType { get; set; }

        private int Gain { get; set; }

        private int FilterWeight { get; set; }

        private double FilterStrength { get; set; }

        private int FullScale { get; set; }

        private double AutoZeroValue { get; set; }

        private double BaselineValue { get; set; }

        private int Input { get; set; }

        private int AnalogOutput { get; set; }

        /// <summary>
        /// Starts at 70 and changes only through SetLaserNumberForDemo, which truncates the double,
        /// e.g. 71.9 becomes 71.
        /// </summary>
        private int _laserNumber = 70;
        private OperationMode OperationMode { get; set; }

        #endregion

        #region --- Constructors ---

        /// <summary>
        /// All four temperatures start at 40, laser and gas valve disabled, calibration factor 100;
        /// other fields keep their defaults, such as 0, false and the 0-valued OperationMode.
        /// </summary>
        public CommunicatorVirtual(DriverConfigurationMaster configuration)
        {
            ScTemperature = new NominalValuePair<double>(40);
            DtTemperature = new NominalValuePair<double>(40);
            OcTemperature = new NominalValuePair<double>(40);
            EtTemperature = new NominalValuePair<double>(40);
            Pressure = 0;
            Laser = new NominalValuePair<DriverEnabled>(DriverEnabled.Disabled);
            GasValve = new NominalValuePair<DriverEnabled>(DriverEnabled.Disabled);
            CalibrationFactor = 100;
            AnalogOutput = 0;
            _configuration = configuration;
        }

        #endregion

        /// <summary>
        /// Always succeeds and only records the port name.
        /// </summary>
        public bool Connect(string comPort)
            {
                _comPort  = comPort;
                IsConnected = true;
                return true;
            }

            public void Disconnect()
            {
               IsConnected = false;
               _comPort  = null;
            }

        public bool IsConnected { get; set; }
            public void GetStatusFromDevice()
            {
                throw new System.NotImplementedException();
            }

            public void SetControlModel()
            {
                throw new System.NotImplementedException();
            }

            public bool TestConnection()
            {
                throw new System.NotImplementedException();
            }

            public void StartReceivingData()
            {

            }

            public Queue<List<byte[]>> DataContainer
            {
                get
                {
                    throw new System.NotImplementedException();
                }
                set { throw new System.NotImplementedException(); }
            }

        public Queue<List<byte[]>> DataAcquisitionContainer
        {
            get
            {
                throw new System.NotImplementedException();
            }
            set { throw new System.NotImplementedException(); }
        }
        public string GetSerialNumber()
            {
                return "9876543A25";
            }

            public double GetScSetPoint()
            {
                return ScTemperature.Nominal;
            }

            public double GetDtSetPoint()
            {
                return DtTemperature.Nominal;
            }

            public double GetOcSetPoint()
            {
                return OcTemperature.Nominal;
            }

            public double GetEtSetPoint()
            {
                return EtTemperature.Nominal;
            }

            public double GetScTemperature()
            {
                return ScTemperature.Value;
            }

            public double GetDtTemperature()
            {
                return DtTemperature.Value;
            }

            public double GetOcTemperature()
            {
                return OcTemperature.Value;
            }

            public double GetEtTemperature()
            {
                return EtTemperature.Value;
            }

            public double GetLaserPot()
            {

                return LaserPot;
            }

            public string GetFirmware()
            {
                return "BE15";
            }

            public double GetGasPressure()
            {
                return Pressure;
            }

            public bool GetBaselineStatus()
            {
                return BaselineStatus;
            }

            /// <summary>
            /// Convert.ToBoolean on the enum is true for any non-zero underlying value, and it
            /// reads Laser.Value, not the Nominal that ControlLaser sets.
            /// </summary>
            public bool GetLaserStatus()
            {
                return Convert.ToBoolean(Laser.Value);
            }

            public bool GetBeeperStatus()
            {
                return BeeperStatus;
            }

            public bool GetFilterType()
            {
                return FilterType;
            }

            public double GetLaserNumber()
            {
                return _laserNumber;
            }

            public double GetAutoZeroValue()
            {
                return AutoZeroValue;
            }

            public double GetBaselineValue()
            {
                return BaselineValue;
            }

            public int GetInput()
            {
                return Input;
            }

            public int GetFilterWeight()
            {
                return FilterWeight;
            }

            public double GetFilterStrength()
            {
                return FilterStrength;
            }

            public int GetCalibrationFactor()
            {
                return CalibrationFactor;
            }

            public int GetGain()
            {
                return Gain;
            }

            /// <summary>
            /// Returns the underlying integer of GasValve.Value.
            /// </summary>
            public int GetGasValveStatus()
            {
                return Convert.ToInt32(GasValve.Value);
            }

            public int GetFullScale()
            {
                return FullScale;
            }

            /// <summary>
            /// Convert.ToInt32 rounds to the nearest integer with halves going to even, e.g. 2.5
            /// becomes 2 and 3.5 becomes 4.
            /// </summary>
            public void SetCalibrationFactor(double value)
            {
                CalibrationFactor = Convert.ToInt32(value);
            }

            public void SetFilterWeight(int value)
            {
                FilterWeight = value;
            }

            public void SetScSetPoint(double temperature)
            {
                ScTemperature.Nominal = temperature;
            }

            public void SetDtSetPoint(double temperature)
            {
                DtTemperature.Nominal = temperature;
            }

            public void SetOcSetPoint(double temperature)
            {
                OcTemperature.Nominal = temperature;
            }

            public void SetEtSetPoint(double temperature)
            {
                EtTemperature.Nominal = temperature;
            }

            public void SetLaserPot(double value)
            {
                LaserPot = value;

            }

            /// <summary>
            /// The filter-type argument is stored in BaselineStatus, true for any non-zero enum
            /// value.
            /// </summary>
            public void SetBaseLineTracking(FilterType value)
            {
                BaselineStatus = Convert.ToBoolean(value);

            }

            public void SetAuxRead(int value)
            {
                throw new System.NotImplementedException();
            }

            public void SetBeeper(DriverEnabled value)
            {
                BeeperStatus = Convert.ToBoolean(value);
            }

            /// <summary>
            /// Stores 1 for DriverLargeGain and 0 for any other gain.
            /// </summary>
            public void SetGain(Gain value)
            {
                Gain = value == Common.Gain.DriverLargeGain ? 1 : 0;
            }

            /// <summary>
            /// Inverts the flag: 0 stores 1, and any other value, e.g. 5, stores 0.
            /// </summary>
            public void SetFullScale(int value)
            {
                FullScale = value == 0 ? 1 : 0;
            }

            public void ControlLaser(DriverEnabled value)
            {
                Laser.Nominal = value;
            }

            public void SetAnalogOutput(int value)
            {
                AnalogOutput = value;
            }

            public void StopStreamingData()
            {
            }

            /// <summary>
            /// Switching the valve also sets the pressure, so GetGasPressure reports 45 or 0 right
            /// away.
            /// </summary>
            public void ControlGasValve(DriverEnabled value)
            {
                Pressure = value == DriverEnabled.Enabled ? 45 : 0;
                GasValve.Nominal = value;
            }

            public void SetOperationMode(OperationMode value)
            {
                OperationMode = value;
            }

            public OperationMode GetOperationMode()
            {
                return OperationMode;
            }

            public void Autozero()
            {

            }

            /// <summary>
            /// Ready state and control mode are both fixed at 1.
            /// </summary>
            public int GetReadyState()
            {
                return 1;
            }

            public int GetControlMode()
            {
                return 1;
            }

            /// <summary>
            /// Returns at once while a replay is running. Any failure while loading the file or
            /// starting the worker clears _isAcquiringData and rethrows the original exception.
            /// </summary>
            public void StartAcquiringData()
            {
                try {
                    if (_isAcquiringData) 
                    {
                        return;
                    }
                    InitializeQueFromFile();
                    _dataAcquisitionWorker = new BackgroundWorker
                                            {
                                                WorkerSupportsCancellation = true
                                            };
                    _dataAcquisitionWorker.DoWork += BackGroundWorker_DoWork;
                    _dataAcquisitionWorker.RunWorkerCompleted += BackGroundWorker_RunWorkerCompleted;

                    _dataAcquisitionWorker.RunWorkerAsync();
                }
                catch (Exception) {
                    _isAcquiringData = false;
                    throw;
                }
            }

        /// <summary>
        /// _dataAcquisitionFile holds the packets not yet sent; _isDataFinished, set by
        /// StopAcquiringData, makes the worker cancel itself after its current batch.
        /// </summary>
        private Queue<byte[]> _dataAcquisitionFile;
        private BackgroundWorker _dataAcquisitionWorker;
        private bool _isDataFinished;


        /// <summary>
        /// Reads SelectedSimulationFile plus ".txt" from DemoFiles, taking nine consecutive lines
        /// per packet and parsing each with Convert.ToByte, so a non-numeric line or a value above
        /// 255 throws. A line count that is not a multiple of nine ends in a zero-padded packet,
        /// since ReadLine returns null at the end and Convert.ToByte of a null string gives 0.
        /// </summary>
        private void InitializeQueFromFile()
        {
            _dataAcquisitionFile = new Queue<byte[]>();
            var dataFileDir = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "DemoFiles");
            var dataFileDirname = Path.Combine(dataFileDir, _configuration.SelectedSimulationFile + ".txt");
            using (StreamReader sr = new StreamReader(dataFileDirname, System.Text.Encoding.Default))
            {
                while (!sr.EndOfStream)
                {
                    byte[] packet = new byte[9];

                    for (var i = 0; i < 9; i++)
                    {
                        byte value = Convert.ToByte(sr.ReadLine());
                        packet[i] = value;
                    }
                    _dataAcquisitionFile.Enqueue(packet);
                }
                sr.Close();
            }


            // Marks the replay as running; this runs again on every reload from CheckFileLooping.
            _isAcquiringData = true;
            _isDataFinished = false;

        }

        private void BackGroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }


        /// <summary>
        /// One batch is eight packets, with i running from 0 to 7 and a 50 ms sleep after each, so
        /// a batch takes about 400 ms.
        /// </summary>
        private List<byte[]> ReadData()
        {
            var startReadingFromFile = new List<byte[]>();

            for (int i = 0; i <= 7; i++)
            {
                CheckFileLooping();
                var buffer = _dataAcquisitionFile.Dequeue();
                startReadingFromFile.Add(buffer);
                Thread.Sleep(50);
            }

            return startReadingFromFile;
        }

        /// <summary>
        /// Reloading whenever the queue empties, unless cancellation is pending, makes the replay
        /// loop indefinitely.
        /// </summary>
        private void CheckFileLooping()
        {
            if(_dataAcquisitionFile.Count == 0 && !_dataAcquisitionWorker.CancellationPending)
            {
                InitializeQueFromFile();
            }

        }


        /// <summary>
        /// Runs on a thread-pool thread, so SendAcquistionData subscribers are called there. When
        /// _isDataFinished is set, the batch just read is still raised before the loop ends.
        /// </summary>
        private void BackGroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
           var worker = (BackgroundWorker)sender;
           while(! worker.CancellationPending)
           {
                List<byte[]> queue = ReadData();

                if(_isDataFinished)
                {
                    worker.CancelAsync();
                }

                var handler = SendAcquistionData;
                handler?.Invoke(this, new AcquistionEventArgs()
                                                    {
                                                        queue = queue
                                                    });
           }


        }

        /// <summary>
        /// Does nothing before the first StartAcquiringData; otherwise it sets the flags and
        /// requests cancellation, and the worker stops after its current batch.
        /// </summary>
        public void StopAcquiringData()
        {
            if(_dataAcquisitionWorker != null)
            {
                    _isDataFinished = true;
                    _isAcquiringData = false;
                    _dataAcquisitionWorker.CancelAsync();
            }

        }
        public event EventHandler<AcquistionEventArgs> SendAcquistionData;

        public void SetLaserNumberForDemo(double value)
        {
            _laserNumber = (int)value;
        }

        public void SetGasValveForDemo(int value)
        {
            GasValve.Nominal = (DriverEnabled)value;
        }

        public void WriteToErrorStream(StreamWriter output)
        {
            output.WriteLine("Communicator is demo.");
        }

        public event Action ConnectionError;
        public event Action<byte> HardwareError;

        /// <summary>
        /// Returns one entry keyed 1, a sine over the current second of the minute: second 15 gives
        /// sin(π/2) = 1 and second 45 gives -1.
        /// </summary>
        public Dictionary<int, double> GetSignal()
        {
            return new Dictionary<int, double> { { 1, Math.Sin((DateTime.Now.Second / 60.0) * Math.PI * 2) } };
        }
        public Dictionary<int, double> GetDiagnosticsSignal()
        {
            throw new NotImplementedException();
        }
        public void StartStreamingData()
        {
   
        }
        /// <summary>
        /// Clears the acquiring flag, disposes the worker if one exists, then disconnects.
        /// </summary>
        public void  Dispose()
        {
            _isAcquiringData = false;
            if (_dataAcquisitionWorker != null)
            {
                _dataAcquisitionWorker.Dispose();
            }
            Disconnect();
        }
    }
}
