/*
 * Sends commands to the device over a serial line and parses what comes back. Callers queue
 * commands, and a 250 ms timer thread sends them one at a time, waiting for each reply before the
 * next goes out. Incoming text collects in a shared buffer that OnDataReceived splits into
 * packages. Echoes are logged, other non-data lines become the awaited reply, and channel data
 * packages go to the driver's callbacks and, while recording, to a demo file. m_responsePending
 * ties the two sides together: WriteCommand sets it after writing, and the read path or the
 * timeout clears it.
 */
using System;
using PackageTyp = GalleVan.LC200Series.TELNELIX.ResponsePrefix;
using System.Threading;
using System.IO.Ports;
using System.Collections;
using System.Timers;
using System.Text;
using System.IO;
using System.Reflection;

namespace GalleVan.LC200Series.TELNELIX
{
    public class TELNELIXComm : ITELNELIXCommunication
    {
        #region consts
        /// <summary>
        /// Sentinel that CheckAndGetResponse returns when no reply came; WriteCommand maps it to a
        /// Timeout response.
        /// </summary>
        private  const string TIMEOUT = "@Timeout";
        #endregion
        
        #region privates
        private SerialPort m_SerialPort = null;
        /// <summary>
        /// Last command text written; a received line equal to it is treated as the device echo,
        /// not the reply.
        /// </summary>
        private string m_currentCommand;
        /// <summary>
        /// Reply line stored by the read path; CheckAndGetResponse reads it once m_responsePending
        /// has dropped to false.
        /// </summary>
        private string m_currentResponse;
        /// <summary>
        /// Text received but not yet split into packages; a package cut off mid-read stays here
        /// until its terminator arrives.
        /// </summary>
        private StringBuilder m_readBuffer;
        private bool m_responsePending;

        private Queue m_commandQueue;
        private System.Timers.Timer m_queueTimer;
        private TELNELIXDriver m_driver;
        private DataPackageCallback[] m_dataPackageCallback;
        /// <summary>
        /// Running state of channels 0 and 1, changed only in GetAcqCommand and used to build the
        /// CR mask sent to the device.
        /// </summary>
        private bool[] m_acquisitionRunning;
        /// <summary>
        /// Open only from the first channel starting to the last stopping, and only in demo write
        /// mode; every data package received meanwhile is appended.
        /// </summary>
        private StreamWriter m_demoWriteFile;
        /// <summary>
        /// Held across one write and its reply wait, so only one command is in flight.
        /// </summary>
        private Mutex m_writeMutex = new Mutex();
        /// <summary>
        /// Serializes buffer parsing between the DataReceived event and the timer-driven polling.
        /// </summary>
        private Mutex m_readPackageMutex = new Mutex();
        /// <summary>
        /// Only one timer tick at a time may drain the queue.
        /// </summary>
        private object m_checkQueueLock = new object();
        #endregion

        public TELNELIXComm (string portName , TELNELIXDriver driver, DataPackageCallback[] callback)
        {
            m_driver = driver;
            // 9600 baud, no parity, 8 data bits, one stop bit.
            m_SerialPort = new SerialPort (portName, 9600, Parity.None, 8, StopBits.One);
            m_SerialPort.Handshake = Handshake.None;
            m_SerialPort.DataReceived += new SerialDataReceivedEventHandler(OnDataReceived);
            // WriteLine ends each command with this carriage return, and GetNextPackage also
            // splits replies on it.
            m_SerialPort.NewLine = "\r";
             
            // force timeout at read 
            m_SerialPort.ReadTimeout = 2000;
            m_SerialPort.Open();
            // The timer starts ticking here; commands pushed later go out on a following tick.
            m_queueTimer = new System.Timers.Timer(250);
            m_queueTimer.Elapsed += new ElapsedEventHandler (OnCheckQueue);
            m_queueTimer.Enabled = true;

            // Synchronized so PushCommand callers and the timer thread can use the queue at the
            // same time.
            m_commandQueue = Queue.Synchronized (new Queue(16,2));
            m_commandQueue.Clear();
            m_dataPackageCallback = callback;
            m_readBuffer = new StringBuilder (4096);

            m_acquisitionRunning = new bool[2];
            for (int channelIdx = 0; channelIdx < 2; ++channelIdx)
                m_acquisitionRunning[channelIdx] = false;
            m_demoWriteFile = null;
        }

        /// <summary>
        /// Runs on a thread-pool thread every 250 ms and drains the whole queue. Each command
        /// blocks until its reply or timeout, and its callback runs on this thread. A tick that
        /// overlaps one still draining leaves the queue to it, so commands go out in their order.
        /// </summary>
        private void OnCheckQueue (object source, ElapsedEventArgs e)
        {
            // Runs before the lock, so on Mono waiting bytes are pulled in on every tick even
            // while another tick is draining.
            ReadWithoutEvent();
            if (!Monitor.TryEnter (m_checkQueueLock))
                return;
            try {
                while (m_commandQueue.Count > 0) {
                    TELNELIXCommand nextCommand = m_commandQueue.Dequeue() as TELNELIXCommand;
                    // Blocks until a reply or timeout; the callback then gets the result plus the
                    // command, whose PollResponse holds the raw reply.
                    TELNELIXCommandResponse pelResp = WriteCommand (nextCommand);
                    nextCommand.Callback.Invoke (pelResp, nextCommand);
                }
            } finally {
                Monitor.Exit (m_checkQueueLock);
            }
        }

        private void OnDataReceived (object sender, SerialDataReceivedEventArgs e)
        {
            string readLine = "";
            try {
                // Held for the whole parse so a polling call and the serial event cannot
                // interleave on m_readBuffer.
                m_readPackageMutex.WaitOne();
                // Appends everything available; the loop below then consumes every complete
                // package and leaves a partial one in the buffer.
                m_readBuffer.Append (m_SerialPort.ReadExisting());
                int nPackages = 0;
                do {
                    readLine = GetNextPackage();
                    if (readLine != null) {
                        nPackages++;
                        // A line whose type character is neither answer package is a command reply
                        // or its echo.
                        if (readLine.Length > 0 && readLine[ (int) DataPackageIndex.PackageType]!= (char) PackageTyp.Answer1Package && readLine[ (int) DataPackageIndex.PackageType] != (char) PackageTyp.Answer2Package) {
                            if (String.Compare (readLine, m_currentCommand) == 0) {
                                dumpT (true, "Echo "+readLine, null);
                            } else {
                                dumpT (true, "Received line "+readLine, null);
                                // anticipated answer for previous command
                                m_currentResponse = readLine;
                                m_responsePending =  false;
                            }
                        } else  if (readLine.Length >0) {
                            // answer package 
                            int readVal= (10000 * ((sbyte) readLine[ (int) DataPackageIndex.ThirdValueNum]-28)+100* ((sbyte) readLine[ (int) DataPackageIndex.SecondValueNum]-28) + ((sbyte) readLine[ (int) DataPackageIndex.FirstValueNum]-28)-100000)*10;
                            dumpT (true, "Data: {0:x2} {1:x2} {2:x2} {3:x2} -> {4:d}", null,
                                   (byte) readLine[ (int) DataPackageIndex.PackageType], 
                                   (byte) readLine[ (int) DataPackageIndex.FirstValueNum], 
                                   (byte) readLine[ (int) DataPackageIndex.SecondValueNum],
                                   (byte) readLine[ (int) DataPackageIndex.ThirdValueNum],
                                   readVal);
                            // Answer packages for channel 1 & 2 transferred to driver
                            if (readLine[ (int) DataPackageIndex.PackageType] == (char) PackageTyp.Answer1Package &&
                                m_dataPackageCallback[0] != null) 
                                    m_dataPackageCallback[0] (readLine);
                            if (readLine[ (int) DataPackageIndex.PackageType] == (char) PackageTyp.Answer2Package &&
                                m_dataPackageCallback[1] != null) 
                                    m_dataPackageCallback[1] (readLine);

                            // if acquisition in progress write data packages to demo file 
                            if (m_demoWriteFile != null)
                                m_demoWriteFile.Write (readLine+'\u0005');
                        } else 
                            dumpT (true, "Sent " + readLine, null);
                    }
                }  while ( readLine != null);
                dumpT (true, "Read " + nPackages.ToString() + " packages", null);
            }  catch (TimeoutException ex) {
                dumpT (false, "OnDataReceived runs into timeout: %s", ex.Message);
            }
            catch (Exception e1) {
                // readLine still holds the package being handled when the exception occurred, so
                // it is dumped as text and, when long enough, as hex.
                if (readLine != null) {
                    dumpT (true, readLine, null);
                    if (readLine.Length >= 4) {
                        dumpT (true, "{0:x2} {1:x2} {2:x2} {3:x2}", null,
                               (byte) readLine[ (int) DataPackageIndex.PackageType], 
                               (byte) readLine[ (int) DataPackageIndex.FirstValueNum], 
                               (byte) readLine[ (int) DataPackageIndex.SecondValueNum],
                               (byte) readLine[ (int) DataPackageIndex.ThirdValueNum]);
                    } else {
                        dumpT (true, "{0:s}", null, readLine);
                    }
                    dumpT (false, "OnDataReceivedFail:", e1.Message + "\n" + e1.StackTrace);
                }

                else
                    dumpT (true, "nextPackage is null", null);
            }
            // Reached after both normal and failed parses; on a read timeout the buffer keeps what
            // it already held.
            m_readPackageMutex.ReleaseMutex();
        }
        
        private TELNELIXCommandResponse WriteCommand (TELNELIXCommand command)
        {
            string pollText;
            TELNELIXCommandResponse newResponse = new TELNELIXCommandResponse();
            // only one command write and read response at a time
            m_writeMutex.WaitOne();
            try {
                // Waits while an earlier reply is still outstanding; CheckAndGetResponse always
                // clears the flag before it returns, by reply or by timeout.
                while (m_responsePending) {
                    dumpT(true, "New Write " + command.CommandStr + " waiting for response of previous write ... ", null);
                    Thread.Sleep (100);
                }
                string commandStr;
                // A null CommandStr marks an acquisition start or stop, whose text is built from
                // the channel mask.
                if (command.CommandStr != null)
                        commandStr = command.CommandStr;
                else {
                        // Comparing running state before and after GetAcqCommand detects the
                        // change from no channel running to some, or back.
                        bool wasRunning = m_acquisitionRunning[0] || m_acquisitionRunning[1];
                        commandStr = GetAcqCommand (command.ChannelIndex, command.AcqStart);
                        bool isRunning = m_acquisitionRunning[0] || m_acquisitionRunning[1];
                        if (m_driver.ConfigurationParser.IsDemoWriteMode()) {
                            // The first channel to start opens the recording and the last to stop
                            // closes it; TELNELIXDemo later replays this file.
                            if (isRunning && !wasRunning) {
                                string assemblyLocation = Path.GetDirectoryName (Assembly.GetExecutingAssembly().Location);
                                string readFileName = m_driver.ConfigurationParser.DemoFileName() + ".ped";
                                // Same directory and .ped name that TELNELIXDemo reads for
                                // playback.
                                string readFilePath = Path.Combine (assemblyLocation, readFileName);
                                m_demoWriteFile = File.CreateText (readFilePath);
                            } else if (!isRunning && wasRunning) {
                                m_demoWriteFile.Close();
                                m_demoWriteFile = null;
                            }
                        }
                }
                dumpT (true, "Write " + commandStr + " ... ", null);

                // Write command
                m_SerialPort.WriteLine (commandStr);
                
                // fix current command & response 
                m_currentCommand =commandStr;
                m_responsePending =true;
                
                // read response
                pollText = CheckAndGetResponse (4000);
                m_writeMutex.ReleaseMutex();
            } catch (Exception) {
                // we return command anyway
                m_writeMutex.ReleaseMutex();
                // fix error
                m_responsePending = false;
                // Any exception in the write or the wait, such as a closed port, reports Error
                // without reading a reply; ErrorCode keeps its constructor default of Ready.
                newResponse.Response =  CommandResponseEnums.Error;
                return newResponse;
            }
            
            // analyse reponse
            dumpT (true, pollText, null);                     
            // The raw reply stays on the command so callbacks can read its payload.
            command.PollResponse = pollText;
            if (pollText.Length > 0 && pollText[ (int) DataPackageIndex.PackageType] == (char) PackageTyp.Ack) {
                newResponse.ErrorCode = DeviceStatus.Ready;
                newResponse.Response = CommandResponseEnums.Acknowledged;
                return newResponse;
            } else if (pollText.Length > 0 && pollText[ (int) DataPackageIndex.PackageType] == (char) PackageTyp.Nack) {
                // A Nack of exactly four characters with 'E' and a digit carries a device status;
                // e.g. digit 3 becomes (DeviceStatus)3. Any other Nack is a package error.
                if (pollText.Length == 4 && pollText[ (int) DataPackageIndex.SecondValueNum] == 'E' && Char.IsNumber(pollText[ (int) DataPackageIndex.ThirdValueNum]))  {

                        newResponse.ErrorCode = (DeviceStatus) (int) Char.GetNumericValue (pollText[ (int) DataPackageIndex.ThirdValueNum]);
                    newResponse.Response = CommandResponseEnums.Error;
                    return newResponse;
                } else {
                    newResponse.ErrorCode = DeviceStatus.Unknown;
                    newResponse.Response = CommandResponseEnums.PackageError;
                    return newResponse;
                }

            }  else if (pollText.Length > 0 && pollText.CompareTo (TIMEOUT) == 0) {
                newResponse.ErrorCode = DeviceStatus.Unknown;
                newResponse.Response = CommandResponseEnums.Timeout;
                return newResponse;
                
            } else {
                // protocol failure
                dumpT (false, "Unknown Prefix for response: %s", null, pollText);
                newResponse.ErrorCode = DeviceStatus.Unknown;
                newResponse.Response = CommandResponseEnums.PackageError;
                return newResponse;
            }
            
        }

        /// <summary>
        /// Polls every 100 ms. Once more than timeOutTime has passed, each further pass counts a
        /// trial and the third ends the wait; with 4000 ms that is roughly 4.2 to 4.3 s before
        /// TIMEOUT.
        /// </summary>
        private string CheckAndGetResponse (int timeOutTime)
        {
            string answer ="";
            
            DateTime startTime = System.DateTime.Now;
            DateTime waitingTime = System.DateTime.Now;
            
            int noTrials = 0;
            
            while ( m_responsePending && noTrials < 3) 
            {
                // waitingTime is taken before each sleep, so this check lags the clock by one
                // pass.
                if (waitingTime - startTime > TimeSpan.FromMilliseconds(timeOutTime)) {
                    ++noTrials;
                    dumpT (true, "Timeout add trial", null);
                }
                waitingTime = System.DateTime.Now;
                Thread.Sleep (100);
                // On Mono no event arrives, so this read is what can clear m_responsePending while
                // waiting.
                ReadWithoutEvent();
            }

            if (!m_responsePending)
                answer = m_currentResponse;
            else {
                // Cleared here so the next WriteCommand does not wait for a reply that never came.
                m_responsePending = false;
                answer = TIMEOUT;
                dumpT (true, "Timeout", null);
            }

            return answer;
        }
        
        /// <summary>
        /// Mono's SerialPort raises no DataReceived: there, what has arrived is read on the queue
        /// timer's ticks and while a reply is awaited.
        /// </summary>
        private void ReadWithoutEvent ()
        {
            if (Type.GetType ("Mono.Runtime") != null && m_SerialPort.IsOpen && m_SerialPort.BytesToRead > 0)
                OnDataReceived (m_SerialPort, null);
        }

        public  void PushCommand (TELNELIXCommand cmd)
        {
             // Sent on a later timer tick, in push order.
             m_commandQueue.Enqueue (cmd);
        }

        public  void CloseCOMPort()
        {
            m_SerialPort.Close();
        }

        public bool AcquisitionRunning
        {
            get {
                // True while either channel is marked running.
                return m_acquisitionRunning != null && (m_acquisitionRunning[0] || m_acquisitionRunning[1]);
            }
        }

        private void dumpT(bool bDontAssert, string s, string detail, params object[] args) 
        {
            // Log output is dropped when no driver was given.
            if (m_driver != null)
                m_driver.dumpT (bDontAssert, s, detail, args);
        }
        
        // Calc Acquisition command using own copy of acq. states and acq. state of request
        private string GetAcqCommand (int channelIdx, bool acqStart)
        {
            // An out-of-range channel leaves the state unchanged but still yields the current
            // mask.
            if (channelIdx >= 0 && channelIdx < 2)
                m_acquisitionRunning[channelIdx] = acqStart;
            // Channel 0 is bit 0 and channel 1 is bit 1: starting channel 1 while 0 runs gives 3
            // and "CR3"; stopping both gives "CR0".
            int param = 0;
            for (int i = 0; i < 2; ++i)
                if (m_acquisitionRunning[i])
                    param += 1 << i;
            return String.Format ("CR{0:d1}",param);
        }

        /// <summary>
        /// Removes and returns the next complete package from m_readBuffer, or null when no
        /// terminator has arrived yet.
        /// </summary>
        private string GetNextPackage()
        {
            string nextPackageStr = null;

            if (m_readBuffer == null)
                return null;
            string pollString = m_readBuffer.ToString();
            if (pollString == null || pollString == "")
                return null;

            // A package ends at either a carriage return or the data terminator, whichever comes
            // first.
            char[] searchEnd = {'\r', (char) PackageTyp.TerminationCharData};
            int pos = pollString.IndexOfAny (searchEnd);
            if (pos >= 0) {
                // package may be embedded in data because readbuffer does not contain complete packages
                if (pollString[pos] == (char) PackageTyp.TerminationCharData && pos > 4) {
                    dumpT (true, "DataInAnswerPackage: '" + pollString + "'", null); 
                    nextPackageStr = pollString.Substring (pos-4, 4);
                    m_readBuffer.Remove (pos-4, 5);
                } else {
                    // Otherwise everything before the terminator is the package, and the
                    // terminator is dropped; a terminator at 0 yields an empty string.
                    nextPackageStr = pollString.Substring (0, pos);
                    m_readBuffer.Remove (0, pos+1);
                }
            } else nextPackageStr = null;

            return nextPackageStr;
        }
    }
}
