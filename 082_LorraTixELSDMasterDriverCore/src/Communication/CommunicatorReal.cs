/*
 * Drives the detector over a serial link and answers most status queries from the newest packet it
 * has streamed. Connect builds a SerialCommunicator, subscribes to its three events and creates
 * the two lock objects, so it has to run before any other member. Streamed packets arrive in
 * OnNewDataReceived, which keeps a bounded queue under _dataLock, tries to assemble the serial
 * number and raises HardwareError. Acquisition packets go through OnNewPacketReceived, which can
 * append them to a recording file and then forwards them as SendAcquistionData. Getters wait for
 * the queue to exist and then pick one block by id and one byte by position, while most Set and
 * Control methods send one command at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using LorraTix.ELSD.Common;
using LorraTix.ELSD.Master.Common;
using LorraTix.ELSD.Master.DriverCore.DataAcquisition;
using System.IO.Ports;
using System.IO;
using Brimerel.galnovel.CommonDDK.V1;
using Brimerel.galnovel.Common;

namespace LorraTix.ELSD.Master.DriverCore.Communication
{
    public class CommunicatorReal : ICommunicator, IDisposable
    {
        private readonly DriverConfigurationMaster _configuration;
        /// <summary>
        /// Recordings are kept in a DemoFiles folder beside the executing assembly, the same folder
        /// CommunicatorVirtual reads its replay files from.
        /// </summary>
        private readonly string _demoFileDir = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "DemoFiles");
        /// <summary>
        /// Rolling window of streamed packets; each packet is a list of blocks whose first byte
        /// modulo 8 gives the block id. It is null until the first packet after a connect and is
        /// set back to null by Disconnect and by connection-loop errors, which is the state
        /// WaitForData polls.
        /// </summary>
        public Queue<List<byte[]>> DataContainer { get; set; }
        public Queue<List<byte[]>> DataAcquisitionContainer { get; set; }
        /// <summary>
        /// Filled piece by piece by RetrieveSerialNumber; GetSerialNumber waits until its Value
        /// becomes non-null.
        /// </summary>
        private SerialNumber _serialNumber = new SerialNumber();
        private SerialCommunicator _serialCommunicator;
        private string _comPort;
        private readonly bool _logging;
        /// <summary>
        /// Both locks are created in Connect. _dataAcquisitionLock makes recording and forwarding
        /// of acquisition packets happen one packet at a time, and _dataLock guards DataContainer
        /// between the receive path and the getters.
        /// </summary>
        private object _dataAcquisitionLock;
        private object _dataLock;
        /// <summary>
        /// _isSimulationWriting marks that InitializeSimulation has chosen a recording path;
        /// _isWritingNeeded is cleared when that file already exists or setup fails, and packets
        /// are appended only while both flags are true.
        /// </summary>
        private string _simulationWritePath;
        private bool _isSimulationWriting;
        private bool _isWritingNeeded;
        /// <summary>
        /// Only this constructor supplies the configuration InitializeSimulation needs before it
        /// will record; _logging keeps its default false here.
        /// </summary>
        public CommunicatorReal(DriverConfigurationMaster configuration)
        {
            _configuration = configuration;
        }

        /// <summary>
        /// This constructor leaves _configuration null, so an instance built this way does not
        /// record during acquisition.
        /// </summary>
        public CommunicatorReal(bool logging)
        {
            _logging = logging;
        }

        /// <summary>
        /// Any earlier SerialCommunicator is disposed first, so a second Connect replaces the link
        /// instead of leaving two links feeding the same handlers. The return value and IsConnected
        /// both reflect SerialCommunicator.Connect.
        /// </summary>
        public bool Connect(string comPort)
        {
            if (_serialCommunicator != null)
            {
                _serialCommunicator.Dispose();
                _serialCommunicator = null;
            }

            _comPort = comPort;
            _comPort = comPort;
            _serialCommunicator = new SerialCommunicator(comPort, _logging);

            // PushNewData feeds the status queue, PushAllPackets feeds the acquisition path, and
            // ConnectionLoopError clears the queue.
            _serialCommunicator.PushNewData += OnNewDataReceived;
            _serialCommunicator.PushAllPackets += OnNewPacketReceived;
            _serialCommunicator.ConnectionLoopError += OnConnectionLoopError;

            IsConnected = _serialCommunicator.Connect();

            // Fresh lock objects per connection; OnNewDataReceived, OnNewPacketReceived and
            // GetValueAndConvert all lock on them.
            _dataAcquisitionLock = new object();
            _dataLock = new object();
            return IsConnected;
        }

        /// <summary>
        /// Dropping DataContainer makes later getters block in WaitForData until new packets arrive
        /// or 45 s pass.
        /// </summary>
        private void OnConnectionLoopError()
        {
            FireConnectionError();
            DataContainer = null;
        }

        public void SetAnalogOutput(int value)
        {
            _serialCommunicator.Sendimmediate(Commands.CMD_SET_CURRENT_INDEX, value);
        }
        public void StartStreamingData()
        {
            _serialCommunicator.StartStreamingData();
        }

        public void StopStreamingData()
        {
            _serialCommunicator.StopStreamingData();
        }

        /// <summary>
        /// The whole body runs under _dataAcquisitionLock, so SendAcquistionData subscribers are
        /// called while the lock is held.
        /// </summary>
        private void OnNewPacketReceived(List<byte[]> dataPacket)
        {
            lock (_dataAcquisitionLock)
            {
                if (_isSimulationWriting && _isWritingNeeded)
                {
                    foreach (var bites in dataPacket)
                    {
                        foreach (var bit in bites)
                        {
                            File.AppendAllText(_simulationWritePath,
                                bit + Environment.NewLine);
                        }
                    }
                }

                // Copying the delegate to a local keeps a concurrent unsubscribe from nulling it
                // between the null check and the call.
                var handler = SendAcquistionData;

                handler?.Invoke(this, new AcquistionEventArgs
                {
                    queue = dataPacket
                });
            }
        }
        /// <summary>
        /// Keeps at most 31 packets: once Count exceeds 30 the oldest is dropped before the new one
        /// is enqueued, so at Count 31 each arrival removes one and adds one.
        /// </summary>
        private void OnNewDataReceived(List<byte[]> dataPacket)
        {
            lock (_dataLock)
            {
                if (DataContainer == null)
                {
                    DataContainer = new Queue<List<byte[]>>();
                }

                if (DataContainer.Count > 30)
                {
                    // The serial-number lookup runs only once the window is full, and before the
                    // oldest packet is dropped, so it sees all 31 packets.
                    RetrieveSerialNumber();
                    DataContainer.Dequeue();
                }

               
                DataContainer.Enqueue(dataPacket);
                // Every streamed packet is also checked for a hardware error code.
                CheckErrorEvent(dataPacket);
            }
        }

        /// <summary>
        /// Returns at once when a serial number is already known. Otherwise it starts a fresh
        /// SerialNumber, picks packets for which Helpers.GetValueAndConvert&lt;int&gt;(6, 7, ...)
        /// is a letter character, and for each takes the run of packets beginning seven before it.
        /// A run that IsSerialNumberBlockValid accepts adds that same id-6, position-7 value from
        /// each of its packets, in order.
        /// </summary>
        private void RetrieveSerialNumber()
        {
            if (_serialNumber.Value != null)
            {
                return;
            }
            _serialNumber = new SerialNumber();
            var containerList = DataContainer.ToList(); 
            var dataPacketsFor0And8 = containerList
                .Where(block => char.IsLetter((char)Helpers.GetValueAndConvert<int>(6, 7, block))).ToList();

            foreach (var firstDigit in dataPacketsFor0And8)
            {
                var firstDigitIndex = containerList.IndexOf(firstDigit);
                // The letter packet needs seven packets before it and at least one after it; with
                // 31 packets, indexes 7 to 29 pass, and index 10 yields packets 3 to 12.
                if (firstDigitIndex < 7 || firstDigitIndex > containerList.Count - 2)
                {
                    continue;
                }

                // Take stops at the end of the list, so a letter near the end gives a shorter run,
                // e.g. index 29 of 31 gives packets 22 to 30.
                var serialNumberSequence = containerList.Skip(firstDigitIndex - 7).Take(10).ToArray();
                if (_serialNumber.IsSerialNumberBlockValid(serialNumberSequence))
                {
                    foreach (var serialNumberBlock in serialNumberSequence)
                    {
                        _serialNumber.AddDataToSerialNumber(Helpers.GetValueAndConvert<int>(6, 7, serialNumberBlock));
                    }
                }
            }

            containerList.Clear();
        }

        /// <summary>
        /// Reads the error byte through Helpers.GetValueAndConvert&lt;byte&gt;(1, 7, ...); 0 means
        /// no error, and any other value is raised unchanged as HardwareError.
        /// </summary>
        private void CheckErrorEvent(List<byte[]> dataPacket)
        {
            var error = Helpers.GetValueAndConvert<byte>(1, 7, dataPacket);
            if (error == 0)
            {
                return;
            }
            RiseHardwareError(error);
        }

        /// <summary>
        /// Requires a prior Connect, since _serialCommunicator is used without a null check.
        /// Clearing DataContainer makes getters wait in WaitForData until packets stream again.
        /// </summary>
        public void Disconnect()
        {
            IsConnected = false;
            _serialCommunicator.Disconnect();
            DataContainer = null;
        }

        #region --- Status from device ---


        public bool IsConnected { get; set; }
        public void GetStatusFromDevice()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Polls every 50 ms for up to 60 s; the value appears only after OnNewDataReceived has
        /// filled the 31-packet window and RetrieveSerialNumber has found a valid run.
        /// </summary>
        public string GetSerialNumber()
        {
            var sw = TimeSpan.FromSeconds(60);
            var start = DateTime.Now;

            while (_serialNumber.Value == null)
            {
                if (DateTime.Now - start > sw)
                {
                    throw new TimeoutException("Unable to retrieve the serial number in the maximum time");
                }
                Thread.Sleep(50);
            }

            return _serialNumber.Value;
        }

        /// <summary>
        /// Set points come from byte 6 of blocks 0 to 3 (Sc, Dt, Oc, Et) in the newest packet; a
        /// missing block yields 0 through default(T).
        /// </summary>
        public double GetScSetPoint()
        {
            WaitForData();
            return this.GetValueAndConvert<double>(0, 6);
        }

        public double GetDtSetPoint()
        {
            WaitForData();
            return this.GetValueAndConvert<double>(1, 6);
        }

        public double GetOcSetPoint()
        {
            WaitForData();
            return this.GetValueAndConvert<double>(2, 6);
        }

        public double GetEtSetPoint()
        {
            WaitForData();
            return this.GetValueAndConvert<double>(3, 6);
        }

        /// <summary>
        /// Each temperature combines byte 4 (high) and byte 5 (low) of the same channel's block
        /// through Helpers.CalculateTemperature.
        /// </summary>
        public double GetScTemperature()
        {
            WaitForData();
            var temperatureHigh = this.GetValueAndConvert<double>(0, 4);
            var temperatureLow = this.GetValueAndConvert<double>(0, 5);
            return Helpers.CalculateTemperature(temperatureHigh, temperatureLow);
        }

        public double GetDtTemperature()
        {
            WaitForData();
            var temperatureHigh = this.GetValueAndConvert<double>(1, 4);
            var temperatureLow = this.GetValueAndConvert<double>(1, 5);
            return Helpers.CalculateTemperature(temperatureHigh, temperatureLow);
        }

        public double GetOcTemperature()
        {
            WaitForData();
            var temperatureHigh = this.GetValueAndConvert<double>(2, 4);
            var temperatureLow = this.GetValueAndConvert<double>(2, 5);
            return Helpers.CalculateTemperature(temperatureHigh, temperatureLow);
        }

        public double GetEtTemperature()
        {
            WaitForData();
            var temperatureHigh = this.GetValueAndConvert<double>(3, 4);
            var temperatureLow = this.GetValueAndConvert<double>(3, 5);
            return Helpers.CalculateTemperature(temperatureHigh, temperatureLow);
        }

        /// <summary>
        /// Block 5 also carries the laser number in byte 4 and the calibration factor in byte 7.
        /// </summary>
        public double GetLaserPot()
        {
            WaitForData();
            return this.GetValueAndConvert<double>(5, 5);
        }

        /// <summary>
        /// Asks the link for a firmware packet instead of reading the stream. Only when block 4
        /// byte 6 is 255 are bytes 4 and 5 formatted as two upper-case hex digits each, e.g. 190
        /// and 21 give "BE15"; otherwise it returns null.
        /// </summary>
        public string GetFirmware()
        {
            var packets = _serialCommunicator.GetFirmwareVersion();
            var data = new byte[2];
            if (Helpers.GetValueAndConvert<int>(4, 6, packets) == 255)
            {
                data[0] = Helpers.GetValueAndConvert<byte>(4, 4, packets);
                data[1] = Helpers.GetValueAndConvert<byte>(4, 5, packets);
                return data[0].ToString("X2") + data[1].ToString("X2");
            }
            return null;
        }

        /// <summary>
        /// Requests aux channel 0 and keeps requesting until the id 4 block reports channel 0 in
        /// byte 6, then decodes the pressure. Requests are spaced 50 ms apart, and it throws after
        /// 45 seconds.
        /// </summary>
        public double GetGasPressure()
        {
            SetAuxRead(0);
            var que = -1;
            WaitForData();
            var sw = TimeSpan.FromSeconds(45);
            var start = DateTime.Now;
            // Block 4 byte 6 carries the aux channel id, so a non-zero value means the newest
            // packet still holds another channel's reading.
            while (que != 0)
            {
                que = this.GetValueAndConvert<int>(4, 6);
                if (que == 0)
                {
                    var highByte = this.GetValueAndConvert<byte>(4, 4);
                    var lowByte = this.GetValueAndConvert<byte>(4, 5);
                    return Helpers.CalculateGasPressure(highByte, lowByte);
                }

                if (DateTime.Now - start > sw)
                {
                    throw new TimeoutException("Timeout while waiting for data block.");
                }
                Thread.Sleep(50);
                SetAuxRead(0);
            }
            return 0;
        }

        /// <summary>
        /// Each status flag is one element of the array GetStatusArray builds from block 7 byte 7.
        /// </summary>
        public bool GetBaselineStatus()
        {
            return GetStatusArray()[0] == 1;
        }

        public bool GetLaserStatus()
        {
            return GetStatusArray()[3] == 1;
        }

        public bool GetBeeperStatus()
        {
            return GetStatusArray()[4] == 1;
        }

        public bool GetFilterType()
        {
            return GetStatusArray()[5] == 1;
        }

        public double GetLaserNumber()
        {
            WaitForData();
            return this.GetValueAndConvert<double>(5, 4);
        }

        /// <summary>
        /// Auto-zero uses block 6 and baseline block 7, with bytes 4 and 5 as the high and low
        /// parts and byte 6 as the exponent for Helpers.CalculateSignalValue.
        /// </summary>
        public double GetAutoZeroValue()
        {
            WaitForData();

            var valueHigher = this.GetValueAndConvert<double>(6, 4);
            var valueLower = this.GetValueAndConvert<double>(6, 5);
            var exponent = this.GetValueAndConvert<double>(6, 6);
            return Helpers.CalculateSignalValue(valueHigher, valueLower, exponent);
        }

        public double GetBaselineValue()
        {
            WaitForData();

            var valueHigher = this.GetValueAndConvert<double>(7, 4);
            var valueLower = this.GetValueAndConvert<double>(7, 5);
            var exponent = this.GetValueAndConvert<double>(7, 6);
            return Helpers.CalculateSignalValue(valueHigher, valueLower, exponent);
        }

        /// <summary>
        /// Helpers.MaskBits fills an eight-element array from the status byte; GetRegisterA does
        /// the same for block 2 byte 7, and GetRegisterB fills a four-element array from block 3
        /// byte 7.
        /// </summary>
        private int[] GetStatusArray()
        {
            WaitForData();
            int statusByte = this.GetValueAndConvert<int>(7, 7);
            return Helpers.MaskBits(new int[8], statusByte);
        }

        private int[] GetRegisterA()
        {
            WaitForData();
            int statusByte = this.GetValueAndConvert<int>(2, 7);
            return Helpers.MaskBits(new int[8], statusByte);
        }

        private int[] GetRegisterB()
        {
            WaitForData();
            int statusByte = this.GetValueAndConvert<int>(3, 7);
            return Helpers.MaskBits(new int[4], statusByte);
        }

        /// <summary>
        /// Returns byte 7 of block 0 unchanged.
        /// </summary>
        public int GetInput()
        {
            WaitForData();
            int input = this.GetValueAndConvert<int>(0, 7);
            Helpers.MaskBits(new int[8], input);
            return input;
        }

        /// <summary>
        /// Reads only the newest packet, DataContainer.Last(), under _dataLock so the receive path
        /// cannot change the queue mid-read. A block matches when its first byte modulo 8 equals
        /// id, e.g. a first byte of 13 matches id 5; the first match wins and its byte at position
        /// is converted with Convert.ChangeType. With no match it returns default(T), so numeric
        /// getters report 0.
        /// </summary>
        private T GetValueAndConvert<T>(int id, int position)
        {
            lock(_dataLock)
            {
                foreach (var packet in DataContainer.Last())
                {
                    if (packet[0] % 8 == id)
                    {
                        return (T)Convert.ChangeType(packet[position], typeof(T));
                    }
                }

                return default(T);
            }
            
        }

        /// <summary>
        /// Filter weight and filter strength both return the same byte, block 4 byte 7.
        /// </summary>
        public int GetFilterWeight()
        {
            return GetFilterProperty();
        }

        public double GetFilterStrength()
        {
            return GetFilterProperty();
        }

        public int GetCalibrationFactor()
        {
            WaitForData();
            return this.GetValueAndConvert<int>(5, 7);
        }

        /// <summary>
        /// Gain is element 5 of register A, full scale element 3 and ready state element 6; gas
        /// valve status is element 3 of register B.
        /// </summary>
        public int GetGain()
        {
            WaitForData();
            var gain = this.GetRegisterA()[5];
            return gain;
        }

        public int GetGasValveStatus()
        {
            WaitForData();
            var gasValveStatus = GetRegisterB()[3];
            return gasValveStatus;
        }

        public int GetFullScale()
        {
            WaitForData();
            var full_scale = GetRegisterA()[3];
            return full_scale;
        }

        private byte GetFilterProperty()
        {
            WaitForData();
            var value = this.GetValueAndConvert<byte>(4, 7);
            return value;
        }

        #endregion

        #region --- Set ---
        public void SetFilterWeight(int value)
        {
            _serialCommunicator.Sendimmediate(Commands.CMD_FILTER_WEIGHT, value);
        }
        public void SetScSetPoint(double value)
        {
            _serialCommunicator.Sendimmediate(Commands.CMD_SC_SETPOINT, value);
        }

        public void SetDtSetPoint(double value)
        {
            _serialCommunicator.Sendimmediate(Commands.CMD_DT_SETPOINT, value);
        }

        public void SetOcSetPoint(double value)
        {
            _serialCommunicator.Sendimmediate(Commands.CMD_OC_SETPOINT, value);
        }

        public void SetEtSetPoint(double value)
        {
            _serialCommunicator.Sendimmediate(Commands.CMD_ET_SETPOINT, value);
        }

        public void SetLaserPot(double value)
        {
            _serialCommunicator.Sendimmediate(Commands.CMD_LASER_POT, value);

        }

        public void SetBaseLineTracking(FilterType value)
        {
            _serialCommunicator.Sendimmediate(Commands.CMD_FILTER_TYPE, (int)value);
        }
        public void SetAuxRead(int value)
        {
            _serialCommunicator.Sendimmediate(Commands.CMD_AUX_READ, value);
        }

        public void SetBeeper(DriverEnabled value)
        {
            _serialCommunicator.Sendimmediate(Commands.CMD_CONTROL_BEEPER, (int)value);
        }

        public void SetGain(Gain value)
        {
            _serialCommunicator.Sendimmediate(Commands.CMD_SET_GAIN, (int)value);
        }

        public void SetFullScale(int value)
        {
            _serialCommunicator.Sendimmediate(Commands.CMD_SET_FS, value);
        }

        public void ControlLaser(DriverEnabled value)
        {
            _serialCommunicator.Sendimmediate(Commands.CMD_CONTROL_LASER, (int)value);
        }

        public void ControlGasValve(DriverEnabled value)
        {
            _serialCommunicator.Sendimmediate(Commands.CMD_CONTROL_GAS, (int)value);
        }

        /// <summary>
        /// Acquire mode is sent 11 times in a row, with i running from 0 to 10; every other mode is
        /// sent once.
        /// </summary>
        public void SetOperationMode(OperationMode value)
        {
            if (value == OperationMode.AcquireMode) {
                for (int i = 0; i <= 10;i++) {
                _serialCommunicator.Sendimmediate(Commands.CMD_CONTROL_MODE, (int)value);
                }
                
                return;
                }
        
            _serialCommunicator.Sendimmediate(Commands.CMD_CONTROL_MODE, (int)value);
        }

        /// <summary>
        /// Operation mode is element 1 of the status array cast to OperationMode; control mode is
        /// element 7.
        /// </summary>
        public OperationMode GetOperationMode()
        {
            return (OperationMode)GetStatusArray()[1];
        }

        public int GetControlMode()
        {
            return GetStatusArray()[7];
        }

        public void Autozero()
        {
            // The auto-zero command carries 0 as its value.
            _serialCommunicator.Sendimmediate(Commands.CMD_AUTOZERO, 0d);
        }

        public int GetReadyState()
        {
            WaitForData();
            return GetRegisterA()[6];
        }

        /// <summary>
        /// Acquisition starts on the link before recording is set up, so an exception from
        /// InitializeSimulation arrives after acquisition has already begun.
        /// </summary>
        public void StartAcquiringData()
        {
            _serialCommunicator.StartAcquiringData();
            InitializeSimulation();
        }

        /// <summary>
        /// Recording is skipped without a configuration, with SimulationWrite off, with an empty
        /// RecordingPath, or once a path has been chosen. The file is RecordingPath plus ".txt" in
        /// DemoFiles, and if it already exists nothing is appended, so the earlier recording is
        /// kept. Any failure clears _isWritingNeeded and is rethrown as a plain Exception without
        /// the original as inner exception.
        /// </summary>
        private void InitializeSimulation()
        {
            try {
                _isWritingNeeded = true;
                if (_configuration == null ||
                !_configuration.SimulationWrite ||
                _isSimulationWriting ||
                string.IsNullOrEmpty(_configuration.RecordingPath))
                {
                    return;
                }

                if (!Directory.Exists(_demoFileDir))
                {
                    Directory.CreateDirectory(_demoFileDir);
                }

                var fileName = _configuration.RecordingPath + ".txt";
                _simulationWritePath = Path.Combine(_demoFileDir, fileName);
                if (File.Exists(_simulationWritePath))
                {
                    _isWritingNeeded = false;
                }
                _isSimulationWriting = true;
            }
            catch (Exception) {
                _isWritingNeeded = false;
                throw new Exception("Could not write the simulation file.");
            }
        }


        /// <summary>
        /// Null-checked, so it can be called before Connect.
        /// </summary>
        public void StopAcquiringData()
        {
            if (_serialCommunicator != null)
            {
                _serialCommunicator.StopAcquiringData();
            }
        }
        public event EventHandler<AcquistionEventArgs> SendAcquistionData;

        public void SetLaserNumberForDemo(double value)
        {
        }

        #endregion

        public event Action ConnectionError;
        public event Action<byte> HardwareError;

        public void SetGasValveForDemo(int value) { }

        /// <summary>
        /// Writes the COM port and the serial-number state, "Incomplete" while IsComplete is false,
        /// then the link's own diagnostics, or a null marker when no link exists.
        /// </summary>
        public void WriteToErrorStream(StreamWriter output)
        {
            output.WriteLine("COM port:\t" + _comPort);

            var serialNumber = _serialNumber == null ? "null" : (!_serialNumber.IsComplete ? "Incomplete" : _serialNumber.Value);
            output.WriteLine("Serial number:\t" + serialNumber);

            if (_serialCommunicator != null)
            {
                _serialCommunicator.WriteToErrorStream(output);
            }
            else
            {
                output.WriteLine("SerialCommunicator:\tnull");
            }
        }
        public Dictionary<int, double> GetDiagnosticsSignal()
        {
            return new Dictionary<int, double>();
        }
        public void SetCalibrationFactor(double value)
        {
            _serialCommunicator.Sendimmediate(Commands.CMD_CALIBRATION_FACTOR, value);
        }

        /// <summary>
        /// Polls every millisecond for up to 45 s until DataContainer exists, and disposes the
        /// serial link before throwing on timeout. Checking for existence is enough because
        /// OnNewDataReceived creates and fills the queue inside one _dataLock block, and
        /// GetValueAndConvert takes the same lock.
        /// </summary>
        private void WaitForData()
        {
            var sw = TimeSpan.FromSeconds(45);
            var start = DateTime.Now;

            while (DataContainer == null)
            {
                if (DateTime.Now - start > sw)
                {
                    Dispose();
                    throw new TimeoutException("Timeout while waiting for data block.");
                }
                Thread.Sleep(1);
            }
        }

        private void WaitForDataAcquisition()
        {
            var sw = TimeSpan.FromSeconds(45);
            var start = DateTime.Now;

            while (DataAcquisitionContainer == null || DataAcquisitionContainer.Count == 0)
            {
                if (DateTime.Now - start > sw)
                {
                    throw new TimeoutException("Timeout while waiting for data block.");
                }
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Releases only the serial link; the queue, flags and event subscribers are left as they
        /// are.
        /// </summary>
        public void Dispose()
        {
            SafeDispose.SafelyDisposeOf(_serialCommunicator);
        }

        /// <summary>
        /// The handler is copied to a local before the null check, the same pattern
        /// RiseHardwareError uses.
        /// </summary>
        protected virtual void FireConnectionError()
        {
            var handler = ConnectionError;
            if (handler != null)
            {
                handler();
            }
        }

        protected virtual void RiseHardwareError(byte errorCode)
        {
            var handler = HardwareError;
            if (handler != null)
            {
                handler(errorCode);
            }
        }

        /// <summary>
        /// Delegates straight to the link, so Connect must have run first.
        /// </summary>
        public void ForceCloseSerialPort()
        {
            _serialCommunicator.ForceCloseSerialPort();
        }
    }
}
