/*
 * Drives a 9600-baud 8N1 serial link that delivers 72-byte blocks of eight 9-byte packets.
 * ReadData aligns to a block by sliding a window until packet ids and checksums agree, then splits
 * the block into packets, while Sendimmediate writes commands as 4-byte frames. StartStreamingData
 * loops ReadData on a BackgroundWorker, raising PushNewData for every block and PushAllPackets
 * while acquisition is on. When that worker finishes, the whole instance is disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using LorraTix.ELSD.Common;
using LorraTix.ELSD.Master.Common;

// ReSharper disable SuggestVarOrType_SimpleTypes

namespace LorraTix.ELSD.Master.DriverCore.Communication
{
    public class SerialCommunicator : IDisposable, ISerialCommunication
    {
        /*
        COM port properties:
        1 start bit
        8 bits length
        no parity
        1 stop bit
        no handshake (RTS/CTS or XON/XOFF)
        */

        #region Variables
        private SerialPort _port;
        /// <summary>
        /// Guards writes, the firmware handshake, Dispose, diagnostics and forced close; Monitor
        /// locks are reentrant, so GetFirmwareVersion can call Sendimmediate, and Sendimmediate can
        /// call Dispose, while holding it.
        /// </summary>
        private readonly object _lock;
        private const int BaudRate = 9600;
        private const Parity Parity = System.IO.Ports.Parity.None;
        private const int DataBits = 8;
        private const StopBits StopBits = System.IO.Ports.StopBits.One;
        private BackgroundWorker _worker;
        private readonly bool _logging;
        private bool _disposed;
        #endregion

        public SerialCommunicator(string comPort, bool logging)
        {
            _lock = new object();
            // Reads and writes time out after 10 seconds, so a single ReadByte in ReadData can
            // block that long.
            _port = new SerialPort(comPort, BaudRate, Parity, DataBits, StopBits)
            {
                Handshake = Handshake.None,
                DtrEnable = true,
                ReadTimeout = 10000,
                WriteTimeout = 10000
            };
            _logging = logging;
        }
        #region Methods for streaming data
        /// <summary>
        /// Runs on a thread-pool thread, so both events are raised there; the loop ends only
        /// through cancellation or an exception from ReadData.
        /// </summary>
        private void BackGroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                while (!_worker.CancellationPending)
                {
                    var newPackets = ReadData();

                    if (PushNewData != null)
                    {
                        PushNewData(newPackets);
                    }

                    if (AcquisitionOn)
                    {
                        if (PushAllPackets != null)
                        {
                            PushAllPackets(newPackets);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A read that fails after cancellation was requested is swallowed, while any other
                // failure ends streaming and is reported as a connection error.
                if (_worker != null && _worker.CancellationPending)
                {
                    //we are getting this exception because we are trying to close the comPort while
                    //read operation is running, ignore it as this is an expected flow
                }
                else
                {
                    OnConnectionLoopError();
                }
            }
        }
        public void StartStreamingData()
        {
            // Stale bytes are dropped so the first block comes from fresh data; each call replaces
            // _worker with a new worker.
            _port.DiscardInBuffer();
            _worker = new BackgroundWorker
            {
                WorkerSupportsCancellation = true
            };
            _worker.DoWork += BackGroundWorker_DoWork;
            _worker.RunWorkerCompleted += BackGroundWorker_RunWorkerCompleted;
            _worker.RunWorkerAsync();
        }
        void BackGroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //when the worker is done with the work, dispose of this instance of SerialCommunicator
            //unless it has already been disposed
            if (!_disposed)
            {
                // Because completion triggers Dispose, stopping streaming also closes the port,
                // and a new instance is needed to stream again.
                Dispose();
            }
        }
        public void StopStreamingData()
        {
            if (_worker != null)
            {
                // Only requests cancellation; the loop notices it once its current ReadData
                // returns.
                _worker.CancelAsync();
            }
        }
        #endregion
        #region AcquisitionOnFlag
        public void StartAcquiringData()
        {
            if (AcquisitionOn)
            {
                //in cases where the data is already streaming from the instrument, 
                //don't do anything.
                return;
            }
            // The buffer is cleared only on the off-to-on transition, so PushAllPackets starts
            // from fresh data.
            _port.DiscardInBuffer();
            AcquisitionOn = true;
        }
        public void StopAcquiringData()
        {
            AcquisitionOn = false;
        }
        private bool AcquisitionOn { get; set; }
        #endregion

        /// <summary>
        /// Resends the request with value 255 until the id-4 packet echoes 255 at byte 6 or a
        /// minute passes. The deadline is checked only after each attempt, and a ReadData exception
        /// ends the loop at once.
        /// </summary>
        public List<byte[]> GetFirmwareVersion()
        {
            lock (_lock)
            {
                var startTime = DateTime.Now;
                var timeout = TimeSpan.FromMinutes(1);
                var firmwareVersionReceived = false;
                List<byte[]> dataBlock;
                do
                {
                    _port.DiscardInBuffer();
                    Sendimmediate(Commands.FirmwareRequest, 255);
                    dataBlock = ReadData();
                    firmwareVersionReceived = Helpers.GetValueAndConvert<int>(4, 6, dataBlock) == 255;
                }
                while (!firmwareVersionReceived && (DateTime.Now - startTime) <= timeout);
                if (!firmwareVersionReceived)
                {
                    throw new ConnectionTimeoutException("A connection could not be established with the device. Ensure that it is correctly plugged in, restart the device, and try again.");
                }
                return dataBlock;
            }
        }

        /// <summary>
        /// Draining one block through ReadData must succeed too, so a silent device makes Connect
        /// return false after 20 seconds; Disconnect later sends StillInUse with 0 to match the 1
        /// sent here.
        /// </summary>
        public bool Connect()
        {
            try
            {
                _port.Open();
                //Clean rubbish input in the buffer
                ReadData();

                Sendimmediate(Commands.StillInUse, 1);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public List<byte[]> ReadData()
        {
            var dataBlockQueue = new Queue<byte>(WaitForDataBlock(72));

            bool dataRead = false;
            // Each failed check drops the oldest byte and reads one more from the port, so up to
            // 719 window positions, about ten blocks' worth, are tried before throwing.
            for (int i = 1; i < 720 && !dataRead; i++)
            {
                dataRead = CheckDataBlock(dataBlockQueue.ToArray());
                if (!dataRead)
                {
                    if(_logging)
                    {
                        this.GetDataBlock(dataBlockQueue);
                    }
                        
                    dataBlockQueue.Dequeue();
                    byte nextByte = (byte)_port.ReadByte();
                    dataBlockQueue.Enqueue(nextByte);
                }
            }
            if (!dataRead)
            {
                if (_logging)
                {
                    this.GetDataBlock(dataBlockQueue);
                }
                throw new InvalidDataException("Could not consistently read data from serial port.");
            }
            var dataBlock =this.GetDataBlock(dataBlockQueue);

            return dataBlock;
        }
        private List<byte[]> GetDataBlock(Queue<byte> dataBlockQueue)
            {
            // Works on a copy, so the caller's queue keeps its bytes; packet i takes bytes 9i to
            // 9i+8, which needs at least 72 bytes.
            Queue<byte> dataQueue = new Queue<byte>(dataBlockQueue);
            var dataBlock = new List<byte[]>();
            for (int i = 0; i < 8; i++)
            {
                // there are 8 packets per block.
                dataBlock.Add(new byte[9]);
                for (int j = 0; j < dataBlock[i].Length; j++)
                {
                    dataBlock[i][j] = dataQueue.Dequeue();
                }
            }

            return dataBlock;
        }
        public static bool CheckDataBlock(byte[] block)
        {
            return CheckIds(block) && CheckChecksums(block);
        }

        #region DataBlockChecker
        private static bool CheckChecksums(byte[] block)
        {
            // Offsets 0, 9, ..., 63 cover eight packets; the ninth byte of each must equal the low
            // byte of the sum of its first eight.
            for (int i = 0; i < 64; i += 9)
            {
                var packet = new byte[9];

                Array.Copy(block, i, packet, 0, packet.Length);
                if (CheckSum(packet) != packet.Last())
                {
                    return false;
                }
            }
            return true;
        }
        private static bool CheckIds(byte[] block)
        {
            // Compares the first byte of each packet, and each must be one more than the previous
            // or 0 as a wrap. So 6,7,0,1,2,3,4,5 passes, while 3,5 or two 0s in a row fail, and a
            // 0 may follow any nonzero value.
            byte previousValue = block[0];
            for (int index = 9; index <= 64; index += 9)
            {
                byte value = block[index];
                if (value == 0 && previousValue == 0)
                {
                    //we don't like two 0s in a row.
                    return false;
                }
                if (value != 0 && value != previousValue + 1)
                {
                    return false;
                }
                previousValue = value;
            }
            return true;
        }
        #endregion

        public byte[] WaitForDataBlock(int blockLength)
        {
            TimeSpan totalTime = TimeSpan.FromSeconds(20);
            DateTime startTime = DateTime.Now;
            var block = new byte[blockLength];
            // Polls every 50 ms until the whole block is buffered, throwing TimeoutException after
            // 20 seconds.
            while (_port.BytesToRead < blockLength)
            {
                if ((DateTime.Now - startTime) > totalTime)
                {
                    throw new TimeoutException("Timeout while waiting for data block.");
                }
                Thread.Sleep(50);
            }
            _port.Read(block, 0, block.Length); // always read the entire block.
            return block;
        }
        public static int CheckSum(byte[] bytes)
        {
            // The byte accumulator wraps modulo 256 and leaves out the last byte, which holds the
            // checksum: 200 plus 100 gives 44.
            byte val = 0;
            for (int i = 0; i < bytes.Length - 1; i++)
            {
                val += bytes[i];
            }
            return val;
        }
        public void Sendimmediate(Commands command, double value)
        {
            lock (_lock)
            {
                try
                {
                    // After Dispose the port is null, so a send then does nothing.
                    if (_disposed) return;
                    // The frame is 83, the command, the value truncated to a byte, and the low
                    // byte of their sum: a command numbered 2 with value 255 gives 83, 2, 255, 84.
                    var data = new byte[4] { 83, (byte)command, (byte)value, (byte)(83 + (byte)command + (byte)value) };
                    _port.Write(data, 0, data.Length);
                }
                catch (Exception)
                {
                    // A failed write is reported and then tears down the whole communicator,
                    // including the streaming worker.
                    OnConnectionLoopError();
                    if (!_disposed) Dispose();
                }
            }
        }

       
        public void Disconnect()
        {
            Sendimmediate(Commands.StillInUse, 0);
            Dispose();
        }
        public event Action ConnectionLoopError;
        public void Dispose()
        {
            lock (_lock)
            {
                // Set first, so that a Sendimmediate waiting on the lock, or the worker's
                // completion handler, finds the instance already disposed.
                _disposed = true;
                if (_worker != null)
                {
                    _worker.CancelAsync();
                    // Waits while still holding the lock until the loop sees the cancellation,
                    // which can take as long as a pending ReadData.
                    while (_worker.IsBusy)
                    {
                        Thread.Sleep(50);
                    }

                    _worker.SafelyDisposeOf();
                    _worker = null;
                }
                if (_port != null)
                {
                    // Errors while discarding buffers are ignored so the port is still disposed in
                    // finally.
                    try
                    {
                        _port.DiscardInBuffer();
                        _port.DiscardOutBuffer();
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        _port.SafelyDisposeOf();
                    }
                }
                _port = null;
            }
        }
        public event Action<List<byte[]>> PushNewData;
        public event Action<List<byte[]>> PushAllPackets;
        #region  Events

        protected virtual void OnConnectionLoopError()
        {
            Action handler = ConnectionLoopError;
            if (handler != null) handler();
        }
        #endregion

        /// <summary>
        /// Writes one tab-separated line each for the disposed flag, the port and whether it is
        /// open; after Dispose the port value is empty.
        /// </summary>
        public void WriteToErrorStream(StreamWriter output)
        {
            lock (_lock)
            {
                output.WriteLine("SerialCommunicator.Disposed:\t" + _disposed);
                output.WriteLine("SerialCommunicator.SerialPort:\t" + (_port == null ? string.Empty : _port.ToString()));
                if (_port != null)
                {
                    output.WriteLine("SerialCommunicator.SerialPort.IsOpen:\t" + _port.IsOpen);
                }
            }
        }
        internal void ForceCloseSerialPort()
        {
            lock (_lock)
            {
                _port.Close();
            }
        }
    }
}
