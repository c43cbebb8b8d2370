/*
 * Turns raw packets from the communicator into time-stamped data points for up to six symbol-table
 * channels: the main signal, four temperatures and gas pressure. A symbol-table acquisition-on
 * event starts the communicator and creates a Channel, which is kept both in a per-type field and
 * in AcquiringChannels. Each incoming packet is queued onto every field-held channel that is
 * acquiring. On each refresher tick, every listed channel's queue is decoded according to its
 * ChannelName and the points are pushed to the symbol table. A data-finished event removes one
 * channel, and once the list is empty the refresher and the communicator are stopped;
 * _dataAcquisitionLock guards the queues and the list across these event sources.
 */
using System;
using System.Collections.Generic;
using LorraTix.ELSD.Master.DriverCore.Communication;
using LorraTix.ELSD.Master.DriverCore.OperationsInterfaces;
using LorraTix.ELSD.Master.DriverCore.Preflight;
using Brimerel.galnovel.CommonDDK.V1.Logging;
using Brimerel.galnovel.CommonDDK.V1.Preflighting;
using Mivotor.Torrerix.Symbols;

namespace LorraTix.ELSD.Master.DriverCore.DataAcquisition
{
    public class AcquistionManager : IAcquistionManager
    {

        #region Private members

        /// <summary>
        /// Row indexes into a received packet (a list of byte arrays) for each diagnostic
        /// temperature and for gas pressure; GetSignal picks the row from the channel name.
        /// </summary>
        private const int ScTemperatureRow = 0;
        private const int DtTemperatureRow = 1;
        private const int OcTemperatureRow = 2;
        private const int EtTemperatureRow = 3;
        private const int GasPressureRow = 4;

        /// <summary>
        /// The main signal reads all eight rows of a packet, 0 through 7. SignalRowCount is also
        /// the modulus GetMainSignal applies to each row's first byte.
        /// </summary>
        private const int FirstSignalRow = 0;
        private const int LastSignalRow = 7;
        private const int SignalRowCount = 8;

        /// <summary>
        /// Byte positions within one row. Position 0 is not listed because it holds the sample id
        /// that is passed to SignalsCalculator.CalculateTime.
        /// </summary>
        private const int SignalExponentPosition = 1;
        private const int SignalPrefixPosition = 2;
        private const int SignalValuePosition = 3;
        private const int DiagnosticFirstValuePosition = 4;
        private const int DiagnosticSecondValuePosition = 5;
        private const int GasPressureStatusPosition = 6;

        readonly ICommunicator _communicator;
        readonly ISymbolTable _symbolTable;
        readonly ISignalRefresher _signalRefresher;

        /// <summary>
        /// True between CheckRefreshStatus and StopRefreshStatus, so the refresher timer is started
        /// only once however many channels are started.
        /// </summary>
        bool _isSignalRefresherWorking;

        /// <summary>
        /// Per-type handles that OnNewAcquistionDataReceived uses to route packets.
        /// StopChannelAcquisition sets the matching field to null through its ref parameter, and
        /// from then on no packets are queued for that channel.
        /// </summary>
        Channel _signalChannel;
        Channel _etTempChannel;
        Channel _dtTempChannel;
        Channel _scTempChannel;
        Channel _ocTempChannel;
        Channel _pressureChannel;

        /// <summary>
        /// Channels decoded on every refresher tick; additions, removals and enumeration all happen
        /// under _dataAcquisitionLock.
        /// </summary>
        public readonly List<Channel> AcquiringChannels;

        private readonly object _dataAcquisitionLock;

        private readonly ITraceLogger _traceLogger;

        /// <summary>
        /// Unit name handed to Helpers.ConvertGasPressure for every pressure point.
        /// </summary>
        private string _pressureUnit;

        #endregion


        #region Cstor

        /// <summary>
        /// Refresher ticks and communicator packets reach this instance from construction on, but
        /// symbol-table commands reach it only after InitialiseSymbolTableEvents has run.
        /// </summary>
        public AcquistionManager(ISymbolTable symbolTable, ICommunicator communicator,
            ITraceLogger traceLogger, string pressureUnit)
        {
            _dataAcquisitionLock = new object();
            _symbolTable = symbolTable;
            _communicator = communicator;
            _signalRefresher = new SignalRefresher();
            _signalRefresher.SendSignalToSymbolTable += OnSendSignalToSymbolTable;
            _communicator.SendAcquistionData += OnNewAcquistionDataReceived;
            _pressureUnit = pressureUnit;
            AcquiringChannels = new List<Channel>();
            _traceLogger = traceLogger;
        }
        #endregion


        #region Private methods

        /// <summary>
        /// Runs when the communicator delivers a packet. The same e.queue is enqueued on each
        /// non-null, acquiring channel, because each channel decodes its own row of the packet. The
        /// lock keeps this from interleaving with a tick that is dequeuing.
        /// </summary>
        private void OnNewAcquistionDataReceived(object sender, AcquistionEventArgs e)
        {
            lock (_dataAcquisitionLock)
            {
                if (_signalChannel != null && _signalChannel.IsAcquiring)
                {
                    _signalChannel.DataAcquisitionContainer.Enqueue(e.queue);
                }

                if (_etTempChannel != null && _etTempChannel.IsAcquiring)
                {
                    _etTempChannel.DataAcquisitionContainer.Enqueue(e.queue);
                }

                if (_scTempChannel != null && _scTempChannel.IsAcquiring)
                {
                    _scTempChannel.DataAcquisitionContainer.Enqueue(e.queue);
                }

                if (_ocTempChannel != null && _ocTempChannel.IsAcquiring)
                {
                    _ocTempChannel.DataAcquisitionContainer.Enqueue(e.queue);
                }

                if (_dtTempChannel != null && _dtTempChannel.IsAcquiring)
                {
                    _dtTempChannel.DataAcquisitionContainer.Enqueue(e.queue);
                    _dtTempChannel.DataAcquisitionContainerTemp.Enqueue(e.queue);
                }

                if (_pressureChannel != null && _pressureChannel.IsAcquiring)
                {
                    _pressureChannel.DataAcquisitionContainer.Enqueue(e.queue);
                }
            }


        }
        /// <summary>
        /// Refresher tick handler, called from the timer. Holding the lock for the whole loop keeps
        /// AcquiringChannels from changing while it is enumerated; UpdateSignal takes the same lock
        /// again, which a Monitor allows on the same thread.
        /// </summary>
        private void OnSendSignalToSymbolTable(object sender, EventArgs e)
        {
            lock (_dataAcquisitionLock)
            {
                if (AcquiringChannels == null) return;
                foreach (var channel in AcquiringChannels)
                {
                    UpdateSignal(channel);
                }
            }

        }
        /// <summary>
        /// Creates the signal channel with its starting time in milliseconds and starts the
        /// refresher if it is idle. Because OnNewAcquistionDataReceived checks the field, packets
        /// are queued as soon as _signalChannel is assigned, before the channel joins the list.
        /// </summary>
        public void StartSignalAcquisition(double initialTime)
        {
            CheckRefreshStatus();
            _signalChannel = new Channel
            {
                IsAcquiring = true,
                ChannelName = "Signal",
                CurrentAcquisitionTimeMilliseconds = initialTime,
                SymbolTableChannel = _symbolTable.SignalChannel,
            };
            lock (_dataAcquisitionLock)
            {
                AcquiringChannels.Add(_signalChannel);
            }
        }

        /// <summary>
        /// Takes the field by ref so that removing the channel also nulls the per-type field. A
        /// channel that is not in the list, null included, is ignored. Only the removal of the last
        /// channel stops the refresher and the communicator, so the stream keeps running while any
        /// channel remains.
        /// </summary>
        private void StopChannelAcquisition(ref Channel channel)
        {
            lock (_dataAcquisitionLock)
            {
                if (AcquiringChannels.Contains(channel))
                {
                    AcquiringChannels.Remove(channel);
                    channel = null;
                    if (AcquiringChannels.Count == 0)
                    {
                        StopRefreshStatus();
                        _communicator.StopAcquiringData();
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as StartSignalAcquisition. Each name string must match a case in GetSignal,
        /// or the channel's queue is never decoded.
        /// </summary>
        public void StartEtTempAcquisition(double initialTime)
        {
            CheckRefreshStatus();
            _etTempChannel = new Channel
            {
                IsAcquiring = true,
                ChannelName = "EtTemp",
                CurrentAcquisitionTimeMilliseconds = initialTime,
                SymbolTableChannel = _symbolTable.EtTemperatureChannel,
            };
            lock (_dataAcquisitionLock)
            {
                AcquiringChannels.Add(_etTempChannel);
            }
        }

        public void StartOcTempAcquisition(double initialTime)
        {
            CheckRefreshStatus();
            _ocTempChannel = new Channel
            {
                IsAcquiring = true,
                ChannelName = "OcTemp",
                CurrentAcquisitionTimeMilliseconds = initialTime,
                SymbolTableChannel = _symbolTable.OcTemperatureChannel
            };
            lock (_dataAcquisitionLock)
            {
                AcquiringChannels.Add(_ocTempChannel);
            }
        }

        public void StartDtTempAcquisition(double initialTime)
        {
            CheckRefreshStatus();
            _dtTempChannel = new Channel
            {
                IsAcquiring = true,
                ChannelName = "DtTemp",
                CurrentAcquisitionTimeMilliseconds = initialTime,
                SymbolTableChannel = _symbolTable.DtTemperatureChannel
            };
            lock (_dataAcquisitionLock)
            {
                AcquiringChannels.Add(_dtTempChannel);
            }
        }

        public void StartScTempAcquistion(double initialTime)
        {
            CheckRefreshStatus();

            _scTempChannel = new Channel
            {
                IsAcquiring = true,
                ChannelName = "ScTemp",
                CurrentAcquisitionTimeMilliseconds = initialTime,
                SymbolTableChannel = _symbolTable.ScTemperatureChannel
            };
            lock (_dataAcquisitionLock)
            {
                AcquiringChannels.Add(_scTempChannel);
            }
        }

        public void StartPressureAcquisition(double initialTime)
        {
            CheckRefreshStatus();

            _pressureChannel = new Channel
            {
                IsAcquiring = true,
                ChannelName = "Pressure",
                CurrentAcquisitionTimeMilliseconds = initialTime,
                SymbolTableChannel = _symbolTable.PressureChannel
            };
            lock (_dataAcquisitionLock)
            {
                AcquiringChannels.Add(_pressureChannel);
            }
        }
      
        /// <summary>
        /// Ends every listed channel at once. Each symbol-table channel is told there is no more
        /// data, the list is emptied, and the refresher and communicator are stopped, all under the
        /// lock so no tick runs in between.
        /// </summary>
        public void StopAcquistion()
        {
            lock (_dataAcquisitionLock)
            {
                foreach (var channel in AcquiringChannels)
                {
                    channel.SymbolTableChannel.NoMoreData();
                }
                AcquiringChannels.Clear();

                StopRefreshStatus();
                if (_communicator != null)
                {
                    _communicator.StopAcquiringData();
                }
            }
        }

        /// <summary>
        /// Subscribes the acquisition-on and data-finished handlers for all six channels; until
        /// this is called, commands from the symbol table start nothing.
        /// </summary>
        public void InitialiseSymbolTableEvents()
        {
            _symbolTable.SignalChannelAcqOn += OnSignalChannelAcqOn;
            _symbolTable.EtTempChannelAcqOn += OnEtTempChannelAcqOn;
            _symbolTable.DtTempChannelAcqOn += OnDtTempChannelAcqOn;
            _symbolTable.OcTempChannelAcqOn += OnOcTempChannelAcqOn;
            _symbolTable.ScTempChannelAcqOn += OnScTempChannelAcqOn;
            _symbolTable.PressureChannelAcqOn += OnPressureChannelAcqOn;

            _symbolTable.SignalChannelDataFinished += OnSignalChannelDataFinished;
            _symbolTable.ScTempChannelDataFinished += OnScTempChannelDataFinished;
            _symbolTable.OcTempChannelDataFinished += OnOcTempChannelDataFinished;
            _symbolTable.EtTempChannelDataFinished += OnEtTempChannelDataFinished;
            _symbolTable.DtTempChannelDataFinished += OnDtTempChannelDataFinished;
            _symbolTable.PressureChannelDataFinished += OnPressureChannelDataFinished;
        }

        /// <summary>
        /// Each data-finished handler stops only its own channel through StopChannelAcquisition;
        /// this one also writes a debug trace.
        /// </summary>
        private void OnSignalChannelDataFinished(DataFinishedEventArgs args)
        {
            _traceLogger.LogMessage(AuditLevel.Debug, "OnSignalChannelDataFinished called", _symbolTable.Device, null);
            StopChannelAcquisition(ref _signalChannel);
        }

        private void OnScTempChannelDataFinished(DataFinishedEventArgs args)
        {
            StopChannelAcquisition(ref _scTempChannel);
        }

        private void OnOcTempChannelDataFinished(DataFinishedEventArgs args)
        {
            StopChannelAcquisition(ref _ocTempChannel);
        }

        private void OnEtTempChannelDataFinished(DataFinishedEventArgs args)
        {
            StopChannelAcquisition(ref _etTempChannel);

        }

        private void OnDtTempChannelDataFinished(DataFinishedEventArgs args)
        {
            StopChannelAcquisition(ref _dtTempChannel);
        }

        private void OnPressureChannelDataFinished(DataFinishedEventArgs args)
        {
            StopChannelAcquisition(ref _pressureChannel);

        }

        /// <summary>
        /// Only the signal channel is gated by IsAcquisitionPossible. When the check fails, the
        /// symbol-table channel is ended with NoMoreData and the communicator is not started.
        /// </summary>
        private void OnSignalChannelAcqOn(CommandEventArgs args)
        {
            _traceLogger.LogMessage(AuditLevel.Debug, "OnSignalChannelAcqOn called", _symbolTable.Device, null);
            if (!IsAcquisitionPossible())
            {
                _traceLogger.LogMessage(AuditLevel.Debug, "Acquisition not possible. Calling NoMoreData()...", _symbolTable.Device, null);
                _symbolTable.SignalChannel.NoMoreData();
                return;
            }

            _traceLogger.LogMessage(AuditLevel.Debug, "Acquisition possible. Calling _communicator.StartAcquiringData()...", _symbolTable.Device, null);
            _communicator.StartAcquiringData();
            // The retention time in minutes becomes the channel's starting time in milliseconds,
            // so 1.5 min gives 90000 ms; an initial retention time gives 0.
            var normalizedInitialTimeMilliseconds = 0.0;
            if (!args.RetentionTime.Initial)
            {
                normalizedInitialTimeMilliseconds = args.RetentionTime.Minutes * 60000;
            }

            StartSignalAcquisition(normalizedInitialTimeMilliseconds);
        }

        /// <summary>
        /// Returns false after logging a preflight error if the gas valve symbol reads 0 or the
        /// laser symbol reads 0. The valve is checked first, so when both read 0 only the valve
        /// message is logged.
        /// </summary>
        private bool IsAcquisitionPossible()
        {
            if (_symbolTable.GasValve.Value.Value == 0)
            {
                var message = new PreflightMessage(((ISymbol)_symbolTable.Device).Name, null,
                    "GasValve", "Gas valve is closed, cannot start data acquisition", AuditLevel.Error);
                PreflightManager.LogPreflightMessage(_traceLogger, message, _symbolTable.Device);
                return false;
            }

            if (_symbolTable.Laser.Value.Value == 0)
            {
                var message = new PreflightMessage(((ISymbol)_symbolTable.Device).Name, null,
                    "Laser", "Laser is off, cannot start data acquisition", AuditLevel.Error);
                PreflightManager.LogPreflightMessage(_traceLogger, message, _symbolTable.Device);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike the signal handler, the pressure and temperature handlers start the communicator
        /// without the gas-valve and laser check, then convert the retention time the same way.
        /// </summary>
        private void OnPressureChannelAcqOn(CommandEventArgs args)
        {
            _communicator.StartAcquiringData();
            var normalizedInitialTimeMilliseconds = 0.0;
            if (!args.RetentionTime.Initial)
            {
                normalizedInitialTimeMilliseconds = args.RetentionTime.Minutes * 60000;
            }

            StartPressureAcquisition(normalizedInitialTimeMilliseconds);
        }

        private void OnScTempChannelAcqOn(CommandEventArgs args)
        {
            _communicator.StartAcquiringData();
            var normalizedInitialTimeMilliseconds = 0.0;
            if (!args.RetentionTime.Initial)
            {
                normalizedInitialTimeMilliseconds = args.RetentionTime.Minutes * 60000;
            }

            StartScTempAcquistion(normalizedInitialTimeMilliseconds);
        }

        private void OnOcTempChannelAcqOn(CommandEventArgs args)
        {
            _communicator.StartAcquiringData();
            var normalizedInitialTimeMilliseconds = 0.0;
            if (!args.RetentionTime.Initial)
            {
                normalizedInitialTimeMilliseconds = args.RetentionTime.Minutes * 60000;
            }

            StartOcTempAcquisition(normalizedInitialTimeMilliseconds);
        }

        private void OnDtTempChannelAcqOn(CommandEventArgs args)
        {
            _communicator.StartAcquiringData();
            var normalizedInitialTimeMilliseconds = 0.0;
            if (!args.RetentionTime.Initial)
            {
                normalizedInitialTimeMilliseconds = args.RetentionTime.Minutes * 60000;
            }

            StartDtTempAcquisition(normalizedInitialTimeMilliseconds);
        }

        private void OnEtTempChannelAcqOn(CommandEventArgs args)
        {
            _communicator.StartAcquiringData();
            var normalizedInitialTimeMilliseconds = 0.0;
            if (!args.RetentionTime.Initial)
            {
                normalizedInitialTimeMilliseconds = args.RetentionTime.Minutes * 60000;
            }

            StartEtTempAcquisition(normalizedInitialTimeMilliseconds);
        }

        /// <summary>
        /// Decodes every queued packet for one channel into SignalList, and sends only if at least
        /// one point came out, so an empty tick makes no call to the symbol table.
        /// </summary>
        private void UpdateSignal(Channel channel)
        {
            lock (_dataAcquisitionLock)
            {
                GetSignal(channel);

                if (channel.SignalList.Count > 0)
                {
                    channel.SendaDataToChromeleon();
                }
            }
        }

        /// <summary>
        /// Runs outside the lock and relies on the flag so the timer is started once per run.
        /// </summary>
        private void CheckRefreshStatus()
        {
            if (!_isSignalRefresherWorking)
            {
                _signalRefresher.StartRefreshingSignal();
                _isSignalRefresherWorking = true;
            }
        }

        /// <summary>
        /// Stops the timer and clears the flag so that the next Start call restarts it.
        /// </summary>
        private void StopRefreshStatus() 
        {
            _signalRefresher.StopRefreshingSignal();
            _isSignalRefresherWorking = false;
        }

        /// <summary>
        /// Dispatches on the name set by the Start methods; an unknown name leaves the queue
        /// untouched. The Pressure case reads _pressureChannel directly rather than the argument.
        /// </summary>
        private void GetSignal(Channel channel)
        {
            switch (channel.ChannelName)
            {
                case "Signal":
                    GetMainSignal(channel);
                    break;
                case "ScTemp":
                    GetDiagnostiSignals(channel, ScTemperatureRow);
                    break;
                case "DtTemp":
                    GetDiagnostiSignals(channel, DtTemperatureRow);
                    break;
                case "OcTemp":
                    GetDiagnostiSignals(channel, OcTemperatureRow);
                    break;
                case "EtTemp":
                    GetDiagnostiSignals(channel, EtTemperatureRow);
                    break;
                case "Pressure":
                    GetPressure();
                    break;
            }
        }
        /// <summary>
        /// Drains the pressure queue. The inner loop keeps dequeuing until a packet has status 0 at
        /// GasPressureStatusPosition in the pressure row, and packets with any other status are
        /// dropped without producing a point. If the queue empties during that search, Dequeue
        /// throws InvalidOperationException and the method returns; the exception is rethrown only
        /// if the queue is not empty.
        /// </summary>
        private void GetPressure()
        {
            while (_pressureChannel.DataAcquisitionContainer.Count != 0)
            {
                var value = -1;
                while (value != 0)
                {
                    List<byte[]> dataReceived = null;
                    try
                    {
                        dataReceived = _pressureChannel.DataAcquisitionContainer.Dequeue();
                    }
                    catch (InvalidOperationException)
                    {
                        if (_pressureChannel.DataAcquisitionContainer.Count == 0)
                            return;
                        throw;
                    }
                    value = Helpers.GetValueAndConvert<int>(GasPressureRow, GasPressureStatusPosition, dataReceived);

                    if (value == 0)
                    {
                        // Two bytes of the pressure row give the pressure, which is then converted
                        // to _pressureUnit. The time comes from the row's first byte, the sample
                        // id.
                        var raw = Helpers.GetValueAndConvert<byte>(GasPressureRow, DiagnosticFirstValuePosition, dataReceived);
                        var below = Helpers.GetValueAndConvert<byte>(GasPressureRow, DiagnosticSecondValuePosition, dataReceived);
                        var pressureAsd = Helpers.CalculateGasPressure(raw, below);
                        var time = SignalsCalculator.CalculateTime(dataReceived[GasPressureRow][0], _pressureChannel);
                        var convertedPressure = Helpers.ConvertGasPressure(pressureAsd, _pressureUnit);

                        var signalPoint = new DataPointEx(time, convertedPressure);
                        _pressureChannel.SignalList.Add(signalPoint);
                    }
                }
            }
        }

        /// <summary>
        /// Each packet yields eight points, one per row. The first byte of row i, taken modulo 8,
        /// picks the row whose exponent, prefix and value are combined; a first byte of 13 reads
        /// row 5. The timestamp still uses row i's own first byte.
        /// </summary>
        private void GetMainSignal(Channel channel)
        {
            // Dequeues from _signalChannel while adding points to the argument; GetSignal passes
            // only the signal channel here.
            while (_signalChannel.DataAcquisitionContainer.Count != 0)
            {
                var dataReceived = _signalChannel.DataAcquisitionContainer.Dequeue();
                for (var i = FirstSignalRow; i <= LastSignalRow; i++)
                {
                    var mod = Convert.ToInt32(dataReceived[i][0]) % SignalRowCount;
                    var signalExponent = Helpers.GetValueAndConvert<double>(mod, SignalExponentPosition, dataReceived);
                    var signalPrefix = Helpers.GetValueAndConvert<double>(mod, SignalPrefixPosition, dataReceived);
                    var signalValue = Helpers.GetValueAndConvert<double>(mod, SignalValuePosition, dataReceived);

                    var signal = Helpers.CalculateSignalValue(signalExponent, signalPrefix, signalValue);
                    var signalPoint = new DataPointEx(SignalsCalculator.CalculateTime(dataReceived[i][0], channel), signal);

                    channel.SignalList.Add(signalPoint);
                }
            }
        }

        /// <summary>
        /// One point per packet, built from the two diagnostic bytes of the given row with
        /// Helpers.CalculateTemperature; the row's first byte is the sample id used for the time.
        /// </summary>
        private void GetDiagnostiSignals(Channel channel, int row)
        {
            while (channel.DataAcquisitionContainer.Count != 0)
            {
                if (channel.DataAcquisitionContainer.Count == 0)
                    return;
                var dataReceived = channel.DataAcquisitionContainer.Dequeue();
                var byte2 = Helpers.GetValueAndConvert<double>(row, DiagnosticFirstValuePosition, dataReceived);
                var byte3 = Helpers.GetValueAndConvert<double>(row, DiagnosticSecondValuePosition, dataReceived);
                var signal = Helpers.CalculateTemperature(byte2, byte3);

                var signalPoint = new DataPointEx(SignalsCalculator.CalculateTime(dataReceived[row][0], channel),
                    signal);

                channel.SignalList.Add(signalPoint);
            }
        }
        #endregion


    }
}
