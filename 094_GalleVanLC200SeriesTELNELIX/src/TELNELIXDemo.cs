/*
 * Stands in for the serial link when there is no device: PushCommand answers each command at once,
 * on the caller's thread, and invokes its callback there. Known command texts get an OK reply, and
 * an acquisition command starts or stops a timer for its channel. Each tick replays 5-character
 * data packages from the recording TELNELIXComm writes in demo write mode. It sends as many as are
 * due at the spacing set by the last chromatogram command, and a fixed package once the file runs
 * out.
 */
using System;
using PackageTyp = GalleVan.LC200Series.TELNELIX.ResponsePrefix;
using System.IO;
using System.Reflection;
using System.Timers;
using System.Text.RegularExpressions;
using System.Globalization;

namespace GalleVan.LC200Series.TELNELIX
{
    internal class TELNELIXDemo : ITELNELIXCommunication
    {
		#region SendDataTimer
        /// <summary>
        /// Timer that remembers its channel, so one Elapsed handler can serve both channels.
        /// </summary>
        private class SendDataTimer : System.Timers.Timer
        {
            private int m_channelIdx;
            public SendDataTimer() : base ()
            {}
            public SendDataTimer (int channelIdx) : base()  {
                m_channelIdx = channelIdx;
            }
            public SendDataTimer (int channelIdx, double duration) : base(duration)
            {
                m_channelIdx = channelIdx;
            }
            public int ChannelIdx
            {get {return m_channelIdx;}}
		}
		#endregion

		public TELNELIXDemo (string portName, TELNELIXDriver driver, DataPackageCallback[] callback) {
            m_portName = portName;
            m_driver = driver;
            m_dataPackageCallback = callback;
            m_acquisitionRunning = new bool[2];
            m_sendDataToDriverTimer = new SendDataTimer[2];
            m_timeSpanBetweenSpectra = new double[2];
            m_dataAlreadySent = new int[2];
            m_timeStartAcquisition = new DateTime[2];
            for (int channelIdx = 0; channelIdx < 2; ++channelIdx) {
                m_acquisitionRunning[channelIdx] =false;
                m_sendDataToDriverTimer [channelIdx] = null;
                // Default spacing of 100 ms between packages, until a chromatogram command sets
                // another.
                m_timeSpanBetweenSpectra[channelIdx] = 100.0;
                m_dataAlreadySent[channelIdx] = 0;
                m_timeStartAcquisition[channelIdx] = new DateTime();
            }
            m_demoData = new StreamReader[2];
        }

		public void PushCommand (TELNELIXCommand cmd) 
        {
            bool success =false;
            // Fixed commands get a fixed Ack reply; any other text falls through to the pattern
            // checks below.
            switch (cmd.CommandStr) {
            case "RE": 
                cmd.PollResponse ="\u0006OK";
                success = true;
                break;
            case "IN":
                cmd.PollResponse ="\u0006OK";
                success = true;
                break;
            case "SA":
                cmd.PollResponse = "\u0006OK";
                success = true;
                break;
            case "RY":
                cmd.PollResponse = "\u0006Demo 1.0";
                success = true;
                break;
            case "SY":
                cmd.PollResponse = "\u0006OK";
                success = true;
                break;
            // A null CommandStr is an acquisition start or stop for ChannelIndex.
            case null:
                m_acquisitionRunning[cmd.ChannelIndex] = cmd.AcqStart;
                if (cmd.AcqStart==true) {
                    cmd.PollResponse = "\u0006OK";
                    try {
                        m_demoData[cmd.ChannelIndex] = OpenDemoReadStream ();
                        m_sendDataToDriverTimer[cmd.ChannelIndex] =

                            new SendDataTimer (cmd.ChannelIndex, m_timeSpanBetweenSpectra[cmd.ChannelIndex] > 200 ? m_timeSpanBetweenSpectra[cmd.ChannelIndex]:200.0);
                        m_sendDataToDriverTimer[cmd.ChannelIndex].Elapsed += new ElapsedEventHandler (OnSendNextDataPackage);
                        m_sendDataToDriverTimer[cmd.ChannelIndex].Start();
                        m_dataAlreadySent [cmd.ChannelIndex] = 0;
                        m_timeStartAcquisition[cmd.ChannelIndex] = DateTime.Now;
                        success = true;
                    } catch (Exception) {}
                } else { 
                    cmd.PollResponse = "\u0006OK";
                    try {
                        m_sendDataToDriverTimer[cmd.ChannelIndex].Stop();
                        m_sendDataToDriverTimer[cmd.ChannelIndex] = null;
                        CloseDemoReadStream (m_demoData[cmd.ChannelIndex]);
                        success = true;
                        m_dataAlreadySent [cmd.ChannelIndex] = 0;
                        m_timeStartAcquisition[cmd.ChannelIndex] = new DateTime();
                    } catch (Exception) {}
                    m_demoData[cmd.ChannelIndex] = null;
                }
                break;
            default :
                break;
            }
            
            if (cmd.CommandStr != null) {
                // E.g. "C1C5R2T0.5B3": Split with capture groups returns the captured numbers at
                // indexes 1 to 5, so channel digit 1 gives index 0 and T value 0.5 gives 500 ms
                // between spectra.
                Regex r = new Regex (@"C(\d)C(\d+)R(\d+)T(\d\.\d+)B(\d+)");
                if (r.IsMatch (cmd.CommandStr)) {
                    // Invariant culture, so the decimal point parses the same under any system
                    // locale.
                    CultureInfo provider = CultureInfo.InvariantCulture;
                    string[] chromPara = r.Split (cmd.CommandStr);
                    int chanIdx = Convert.ToInt32 (chromPara[1])-1;
                    m_timeSpanBetweenSpectra[chanIdx] = 1000.0 * Convert.ToDouble (chromPara[4], provider);
                    cmd.PollResponse = "\u0006OK";
                    success= true;
                } 

                // Wavelength
                Regex wavelength = new Regex ("RA\\d+");
                if (wavelength.IsMatch (cmd.CommandStr)) {
                    cmd.PollResponse = "\u0006OK";
                    success= true;
                } 

                // Patterns are unanchored, so a match anywhere in the command counts. CR matches
                // the acquisition mask commands that TELNELIXComm builds.
                Regex lampTest = new Regex ("CR\\d+");
                if (lampTest.IsMatch(cmd.CommandStr)) {
                    cmd.PollResponse = "\u0006OK";
                    success = true;
                }
                
                // Autozero
                Regex aZero = new Regex ("AZ\\d+");
                if (aZero.IsMatch (cmd.CommandStr)) {
                    cmd.PollResponse = "\u0006OK";
                    success = true;
                }

                // clear time function
                Regex clearTime = new Regex ("TO\\d\\.\\d");
                if (clearTime.IsMatch (cmd.CommandStr)) {
                    cmd.PollResponse ="\u0006OK";
                    success = true;
                }
            }
            

            TELNELIXCommandResponse pelResp = new TELNELIXCommandResponse();
            pelResp.Response = CommandResponseEnums.Acknowledged;
            // A command matched by no case and no pattern is answered as an illegal command, with
            // the fixed Nack reply set below.
            if (success) {
                pelResp.Response = CommandResponseEnums.Acknowledged;
                pelResp.ErrorCode = DeviceStatus.Ready;
            } else {
                pelResp.Response = CommandResponseEnums.Error;
                pelResp.ErrorCode = DeviceStatus.IllegalCommand;
                cmd.PollResponse = "\u0015E3";
            }
            // The callback runs before PushCommand returns.
            cmd.Callback.Invoke (pelResp, cmd);
        }
        
        /// <summary>
        /// Nothing to close, since no port is opened.
        /// </summary>
        public  void CloseCOMPort() {
        }
        
        public bool AcquisitionRunning
        {
            get {
                return m_acquisitionRunning != null && (m_acquisitionRunning[0] ||  m_acquisitionRunning[1]);}
        }
        
        /// <summary>
        /// Each start opens its own reader on the recording that TELNELIXComm writes in demo write
        /// mode.
        /// </summary>
        private StreamReader OpenDemoReadStream() {
			// Same directory and .ped name that TELNELIXComm uses when writing the recording.
			string assemblyLocation = Path.GetDirectoryName (Assembly.GetExecutingAssembly().Location);
			string readFileName = m_driver.ConfigurationParser.DemoFileName() + ".ped";
			string readFilePath = Path.Combine (assemblyLocation, readFileName);
			return File.OpenText (readFilePath);
		}
        
        private void CloseDemoReadStream (StreamReader demoStream) {
			demoStream.Close();
		}
        
        private void OnSendNextDataPackage (object source, ElapsedEventArgs args) {
            int chanIdx = (source as SendDataTimer).ChannelIdx;
            char requestedDataPackageStart = (chanIdx==0) ? 
                (char) PackageTyp.Answer1Package: (char) PackageTyp.Answer2Package;
            // Fallback package sent when no matching recorded data is left; its type character is
            // set to this channel's below.
            char[] pollLine = {
				(char) PackageTyp.Answer1Package, '\u001c', '\u001c', '&', (char) PackageTyp.TerminationCharData};
            pollLine[ (int) DataPackageIndex.PackageType] = requestedDataPackageStart;
            TimeSpan elapsed = DateTime.Now - m_timeStartAcquisition[chanIdx];
            // Packages due are elapsed time over spacing, rounded, minus those already sent. E.g.
            // after 1049 ms at 100 ms spacing, 10 are due, so a tick that finds 8 already sent
            // sends 2.
            int noPackages = (int) (0.5 + elapsed.TotalMilliseconds / m_timeSpanBetweenSpectra[chanIdx]) - m_dataAlreadySent[chanIdx];
            while (noPackages  > 0) {
                string pollLineStr;
                char[] pollBuffer = new char[5];
                if (m_demoData[chanIdx] != null && !m_demoData[chanIdx].EndOfStream) {
                            int rRead;
                            // Skips short reads and 5-character records of the other channel until
                            // one for this channel turns up or the file ends.
                            do {
                                rRead = m_demoData[chanIdx].Read (pollBuffer, 0, 5);     
                            } while (m_demoData[ chanIdx] != null && !m_demoData[chanIdx].EndOfStream && 
                                     (rRead != 5 || pollBuffer[0] != requestedDataPackageStart)) ;
                            // If the file ended without a match, the fallback package is sent
                            // instead.
                            if (rRead == 5 &&  pollBuffer[0] == requestedDataPackageStart) 
                                pollLineStr = new string (pollBuffer);
                            else
                                pollLineStr = new string (pollLine);
                } else
                            pollLineStr = new string(pollLine);

                // Send Data Packages Channel 1 and Channel 2
                m_dataPackageCallback[chanIdx] (pollLineStr);
                --noPackages;
                ++ m_dataAlreadySent[chanIdx];
            }
		}
        
        private string m_portName;
        private bool[] m_acquisitionRunning;
        private SendDataTimer[] m_sendDataToDriverTimer;
        private TELNELIXDriver m_driver;
        private StreamReader[] m_demoData;
        private DataPackageCallback[] m_dataPackageCallback;
        private int[] m_dataAlreadySent;
        private double[] m_timeSpanBetweenSpectra;
        private DateTime[] m_timeStartAcquisition;
    }
}
