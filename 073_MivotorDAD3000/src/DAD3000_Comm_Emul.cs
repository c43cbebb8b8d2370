using System;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Diagnostics;
using Mivotor.DAD3000.Properties;
using Mivotor.Torrerix.Symbols;
using System.IO;

namespace Mivotor.DAD3000 {
	/// <summary>
	/// Implements the connection interface of the DAD-3000 to Chromeleon.
	/// Demo or Emulation.
	/// </summary>
	internal class DAD3000_Comm_Emul : IDAD3000_Comm {
		#region Fields & Constructor

		/// <summary>
		/// Driver that receives every emulated response; it is null until Attach, so Connect or
		/// Send before Attach ends in a NullReferenceException.
		/// </summary>
		private Driver m_driver;

		//Chromeleon RS Properties
		private string m_DacOffsetA = "0";
		/// <summary>
		/// These string fields hold the current emulated settings exactly as they are echoed back;
		/// Send(string, string) overwrites a field only when its comma-separated position is
		/// non-empty. GeneratePropertyReport sends its own literal strings and does not read these
		/// fields.
		/// </summary>
		private string m_DacOffsetB = "0";
		private string m_DacRangeA = "0";
		private string m_DacRangeB = "0";
		/// <summary>
		/// The A and B values of DAC offset, range and resolution line up with the first and second
		/// comma-separated positions of the DACOffset, DACRange and DACResolution commands.
		/// </summary>
		private string m_DacResolutionA = "4";
		private string m_DacResolutionB = "4";
		/// <summary>
		/// Channels A to H follow the eight comma-separated positions of the Wavelength command in
		/// order; for example the value ",2600,,,,,," replaces only m_wvlB, and the reply still
		/// lists all eight.
		/// </summary>
		private string m_wvlA = "2300";
		private string m_wvlB = "2540";
		private string m_wvlC = "2700";
		private string m_wvlD = "3000";
		private string m_wvlE = "3200";
		private string m_wvlF = "3400";
		private string m_wvlG = "3500";
		private string m_wvlH = "3700";
		/// <summary>
		/// Bandwidth per channel A to H, set through Wavelength.BandWidth with the same
		/// eight-position rule as the wavelengths.
		/// </summary>
		private string m_wvlBwA = "10";
		private string m_wvlBwB = "10";
		private string m_wvlBwC = "10";
		private string m_wvlBwD = "10";
		private string m_wvlBwE = "10";
		private string m_wvlBwF = "10";
		private string m_wvlBwG = "10";
		private string m_wvlBwH = "10";
		/// <summary>
		/// Reference per channel, "*" by default, set through the eight positions of the Reference
		/// command.
		/// </summary>
		private string m_refA = "*";
		private string m_refB = "*";
		private string m_refC = "*";
		private string m_refD = "*";
		private string m_refE = "*";
		private string m_refF = "*";
		private string m_refG = "*";
		private string m_refH = "*";
		/// <summary>
		/// Reference bandwidth per channel, set through the eight positions of Reference.BandWidth.
		/// </summary>
		private string m_refBwA = "10";
		private string m_refBwB = "10";
		private string m_refBwC = "10";
		private string m_refBwD = "10";
		private string m_refBwE = "10";
		private string m_refBwF = "10";
		private string m_refBwG = "10";
		private string m_refBwH = "10";
		/// <summary>
		/// The three values set by the Calibration command; its reply appends ",1" after them.
		/// </summary>
		private string m_calib0 = "187000000";
		private string m_calib1 = "730000";
		private string m_calib2 = "-1220000";
		/// <summary>
		/// 3DField settings in the command's position order: minimum, maximum, reference, reference
		/// bandwidth, bunch.
		/// </summary>
		private string m_3dfieldMin = "1900";
		private string m_3dfieldMax = "8000";
		private string m_3dfieldRef = "*";
		private string m_3dfieldRefBandw = "10";
		private string m_3dfieldBunch = "10";
		/// <summary>
		/// ADC mode as echoed; the int Send stores it only for 0, 1 or 2.
		/// </summary>
		private string m_ADCMode = "0";
		/// <summary>
		/// Leak sensor mode and timing are ints because they arrive through the int Send, which
		/// stores them without a range check.
		/// </summary>
		private int m_LeakSensorMode = 1;
		private int m_LeakSensor_Timing = 30;
		/// <summary>
		/// Lamp auto-on flags, stored verbatim from UVLamp.AutoOn and VISLamp.AutoOn with no
		/// validation.
		/// </summary>
		private string m_LPwrOnUV = "1";
		private string m_LPwrOnVIS = "1";
		/// <summary>
		/// Qualification fields; the Qualification command sets interval, warning period and grace
		/// period from its three positions, and the reply puts operator and last date after those,
		/// followed by a trailing ",0".
		/// </summary>
		private string m_QualificationGracePeriod = "14";
		private string m_QualificationWarningPeriod = "7";
		private string m_QualificationInterval = "180";
		/// <summary>
		/// Seconds since 1970 of the last qualification; it stays "0" until Qualification.Done
		/// stores the current time.
		/// </summary>
		private string m_QualificationLastDate = "0";
		/// <summary>
		/// The operator is kept with its surrounding quotes; Qualification.Done replaces it with
		/// the first field as given, so the quotes remain only if the caller sent them.
		/// </summary>
		private string m_QualificationLastOperator = "\"Chromeleon User\"";
		/// <summary>
		/// Service interval, warning period and last date; the Service command sets them in that
		/// order, and Service.Done stamps the date.
		/// </summary>
		private string m_ServiceWarningPeriod = "30";
		private string m_ServiceInterval = "360";
		private string m_ServiceLastDate = "0";
		/// <summary>
		/// UV and VIS lamp timer limits, two positions each, set through UVLamp.TimerLimits and
		/// VISLamp.TimerLimits.
		/// </summary>
		private string m_timerLimit_UW = "8000";
		private string m_timerLimit_UL = "10000";
		private string m_timerLimit_VW = "8000";
		private string m_timerLimit_VL = "10000";
		/// <summary>
		/// The two ResponseTime positions, echoed in this order.
		/// </summary>
		private string m_ResponseTimeTimeConstant = "100";
		private string m_ResponseTimeTimeConstantFactor = "100";

		/// <summary>
		/// Constructor: Nothing special.
		/// </summary>
		public DAD3000_Comm_Emul() {
		}

		/// <summary>
		/// The driver this connection belongs to.
		/// </summary>
		internal Driver Driver {
			// The nested reader and writer classes reach the driver only through this property; it
			// returns null before Attach.
			get { return m_driver; }
		}

		#endregion Fields & Constructor

		#region IDAD3000_Comm

		/// <summary>
		/// Only stores the driver; no thread or file is created until Connect.
		/// </summary>
		public void Attach(Driver drv) {
			m_driver = drv;
		}

		/// <summary>
		/// Leaves m_driver set and the threads running; Disconnect is what stops them.
		/// </summary>
		public void Detach() {
		}

		/// <summary>
		/// Open communication link to DAC
		/// </summary>
		public void Connect() {
			// The whole property report is delivered synchronously before either thread starts, so
			// the driver holds a complete device state before its send queue is first processed.
			GeneratePropertyReport();

			// start read thread
			m_reader = new PDAReader(this);
			// m_reader must exist before Send handles Run=3D or Stop, since both set its
			// ReadingEnabled flag.
			m_readerThread = new Thread(m_reader.FrameReadThread);
			m_readerThread.Name = "DAD3000.Driver.DAD3000_Comm_Emul.ReaderThread";
			// The reader thread starts with reading enabled but no demo file, so until Run=3D
			// opens one it only emulates diagnostics.
			m_readerThread.Start();

			// start write thread
			m_writer = new PDAWriter(this);
			// The writer thread hands control to the driver's ProcessSendQueue about every 10 ms.
			m_writerThread = new Thread(m_writer.FrameSendThread);
			m_writerThread.Name = "DAD3000.Driver.DAD3000_Comm_Emul.WriterThread";
			m_writerThread.Start();

			// Replay stays off until Run=3D sets this flag inside the lock.
			m_demoRead = false;
		}

		/// <summary>
		/// Close communication link to DAC
		/// </summary>
		public void Disconnect() {
			// stop write thread
			m_writer.Stop();
			// Join returns once FrameSendThread sees m_keepgoing cleared, which can take one more
			// ProcessSendQueue call plus the 10 ms sleep; calling Disconnect without Connect
			// throws because m_writer is null.
			m_writerThread.Join();

			// stop read thread
			m_reader.Stop();
			// The reader is stopped after the writer; its Stop also clears ReadingEnabled, so a
			// catch-up loop in progress ends after its current frame.
			m_readerThread.Join();
		}

		/// <summary>
		/// Tells the DAD-3000 to do something.
		/// </summary>
		/// <remarks>This version sends commands that take no parameters.</remarks>
		/// <param name="id">Command name.</param>
		public void Send(string id) {
			//remove header Text Command mode ~
			id = id.Substring(id.IndexOf('~') + 1);

			// IndexOf returns -1 when there is no '~', so Substring(0) keeps the whole id; with
			// "~AutoZero" the switch sees "AutoZero". Case labels must match the stripped name
			// exactly, including dots and the "=3D" suffix of Run.
			switch (id) {
			// ADCTest answers with ">" and "<#" prefixed lines instead of the "~" replies used
			// elsewhere.
			case "ADCTest":
				ADCTest();
				break;
			case "AutoZero":
				// The "." reply marks the command busy; the 2-second Sleep blocks the thread that
				// called Send before "OK" arrives. DarkCurrent, Hold and the OneWire commands
				// repeat this pattern.
				m_driver.OnTextModeResponse("~AutoZero=.");
				System.Threading.Thread.Sleep(2000);
				m_driver.OnTextModeResponse("~AutoZero=OK");
				break;
			case "Calibrate.External":
				Calibrate_External();
				break;
			case "Continue":
				m_driver.OnTextModeResponse("~Continue=OK");
				break;
			case "DarkCurrent":
				m_driver.OnTextModeResponse("~DarkCurrent=.");
				System.Threading.Thread.Sleep(2000);
				m_driver.OnTextModeResponse("~DarkCurrent=OK");
				break;
			case "Diagnostic.Abort": {
					// The in-progress flag is read before the OK reply is handed to the driver, so
					// the decision reflects the state when the command arrived; an error-style
					// Diagnostic.Run reply with code 16 "Aborted." follows only if a diagnostic
					// was running.
					bool wasAborted = m_driver.Diagnostics.DiagnosticsInProgress;
					m_driver.OnTextModeResponse("~Diagnostic.Abort=OK");
					if (wasAborted) { // normal or error response?
						m_driver.OnTextModeResponse("~Diagnostic.Run=!diagnostic,0,16,\"Aborted.\" ");
					}
				}
				break;
			case "Diagnostic.Run":
				m_driver.OnTextModeResponse("~Diagnostic.Run=.");
				// All three clocks restart together: m_readModeStartTime is the base of the reader
				// thread's result thresholds, m_lastSEBPackageTime postpones the synthetic SEB
				// packet by a second, and m_waitForLampsTime starts the lamp-wait countdown.
				m_readModeStartTime = m_lastSEBPackageTime = m_waitForLampsTime = DateTime.Now;
				// Decides which lamp replies the selected diagnostic needs and whether the lamp
				// wait is cleared at once.
				SwitchLampsForDiagnostics();
				break;
			case "Display.ClearError":
				m_driver.OnTextModeResponse("~Display.ClearError=OK");
				break;
			case "Fan.Lamp_Init":
				Fan_Lamp_Init();
				break;
			case "Hold":
				m_driver.OnTextModeResponse("~Hold=.");
				System.Threading.Thread.Sleep(2000);
				m_driver.OnTextModeResponse("~Hold=OK");
				break;
			case "OneWire.CompareChain":
				m_driver.OnTextModeResponse("~OneWire.CompareChain=.");
				System.Threading.Thread.Sleep(2000);
				m_driver.OnTextModeResponse("~OneWire.CompareChain=OK");
				break;
			case "OneWire.Rescan":
				m_driver.OnTextModeResponse("~OneWire.Rescan=.");
				System.Threading.Thread.Sleep(2000);
				m_driver.OnTextModeResponse("~OneWire.Rescan=OK");
				break;
			// Run=3D starts replay of the recorded demo file on the reader thread's timeline.
			case "Run=3D":
			{
					// Acquire emulation:
					m_reader.ReadingEnabled = false;
					// The reader thread locks the same object, so it cannot be reading frames
					// while the old file is closed and the new one opened. CleanupDemoReader
					// re-enables ReadingEnabled at its end, so here it is the lock, not the flag,
					// that keeps the reader out.
					lock (this) {
						CleanupDemoReader();
						// When no demo file name resolves, nothing is opened and m_demoReader
						// stays null, so the reader thread skips replay even though m_demoRead
						// becomes true below.
						string fname = Driver.Cfg.DemoFilePath(Driver.Main.DemoFileName);
						if (!string.IsNullOrEmpty(fname)) {
							// FileMode.Open throws if the file does not exist; that exception
							// leaves Send to its caller with the lock released and the previous
							// file already closed.
							m_demoFile = new FileStream(fname, FileMode.Open, FileAccess.Read, FileShare.Read);
							m_demoReader = new BinaryReader(m_demoFile);
							string msg = string.Format(
								CultureInfo.CurrentCulture, Resources.Reading_from_demo_file, fname);
							Driver.Main.Device.AuditMessage(AuditLevel.Message, msg);
						}
						// The replay clock: a frame is emitted once the time since this moment
						// exceeds that frame's offset from the file's first timestamp.
						m_readModeStartTime =m_lastSEBPackageTime= DateTime.Now;
						// The first Int64 in the demo file is the timestamp of the first frame,
						// and every replay offset is measured from it. It is read only when a demo
						// file was opened.
						if (m_demoReader != null) {
							// Setting both to the same value gives the first frame an offset of
							// zero, so it is emitted on the reader thread's next pass.
							m_demoCurrentFrameTime = m_demoFirstFrameTime = DateTime.FromBinary(m_demoReader.ReadInt64());
						}
						// Each new run starts without a loop shift; the shift grows only when the
						// file wraps around.
						m_demoLoopOffset = new TimeSpan();
						// Set last and inside the lock, so the reader thread, which checks it
						// under the same lock, does not see replay enabled before the reader and
						// timestamps are ready.
						m_demoRead = true;
					}
				}
				break;
			case "Service.Done":
				// Stamps the service date with the current local time in whole seconds since 1970
				// and echoes the full Service line with a trailing ",0".
				m_ServiceLastDate = SecondsSinceEpoch();
				m_driver.OnTextModeResponse("~Service.Done=OK");
				m_driver.OnTextModeResponse("~Service=" + m_ServiceInterval + "," + 
					m_ServiceWarningPeriod + "," + m_ServiceLastDate + ",0");
				break;
			case "Service.Lock":
				m_driver.OnTextModeResponse("~Service.Lock=OK");
				break;
			case "SetToDefault":
				// The literal report goes out again; the stored fields keep whatever values they
				// had.
				GeneratePropertyReport();
				m_driver.OnTextModeResponse("~SetToDefault=OK");
				break;
			case "Stop":
				// Closes the demo file; the reader thread then skips replay because m_demoReader
				// is null.
				CleanupDemoReader();
				m_driver.OnTextModeResponse("~Stop=OK");
				break;
			case "Validate.External":
				Validate_External();
				break;
			// Accepted with no reply at all.
			case "SOImprove":
				break;
			default:
				// Unknown commands get an error reply in the "!generic" format that carries the
				// stripped name.
				m_driver.OnTextModeResponse("~" + id + "=!generic,2,3,\"Unknown command.\"");
				break;
			}
		}

		/// <summary>
		/// Tells the DAD-3000 to do something.
		/// </summary>
		/// <remarks>This version sends commands with integer parameters.</remarks>
		/// <param name="id">Command name.</param>
		/// <param name="value">Parameter.</param>
		public void Send(string id, int value) {
			//remove header Text Command mode ~
			id = id.Substring(id.IndexOf('~') + 1);

			// Same '~' stripping as in the parameterless Send.
			switch (id) {
			case "Alarm":
				// Echoed without a range check.
				m_driver.OnTextModeResponse("~Alarm=" + value.ToString());
				break;
			case "AutoTarget.InitPWM":
				// Inclusive range: 350 and 600 are accepted, while 349 or 601 get the out-of-range
				// error.
				if (value >= 350 && value <= 600) {
					m_driver.OnTextModeResponse("~AutoTarget.InitPWM=" + value.ToString());
				}
				else {
					m_driver.OnTextModeResponse("~AutoTarget.InitPWM=!generic,3,6,\"Value outside valid range.\"");
				}
				break;
			case "ADCFunc":
				// Rejected as out of range whatever value arrives.
				m_driver.OnTextModeResponse("~ADCFunc=!generic,3,6,\"Value outside valid range.\"");
				break;
			case "ADCMode":
				// Stored only when valid, formatted with the invariant culture so the echo carries
				// no culture-specific digits or sign.
				if (value >= 0 && value <= 2) {
					m_ADCMode = value.ToString(CultureInfo.InvariantCulture);
					m_driver.OnTextModeResponse("~ADCMode=" + m_ADCMode);
				}
				else {
					m_driver.OnTextModeResponse("~ADCMode=!generic,3,6,\"Value outside valid range.\"");
				}
				break;
			// Same busy, 2-second wait and OK sequence as the parameterless AutoZero; the value is
			// not used.
			case "AutoZero":
				m_driver.OnTextModeResponse("~AutoZero=.");
				System.Threading.Thread.Sleep(2000);
				m_driver.OnTextModeResponse("~AutoZero=OK");
				break;
			case "Clock.TimeZone":
				m_driver.OnTextModeResponse("~Clock.TimeZone=" + value.ToString());
				break;
			case "DataRate":
				// Inclusive range 1 to 200; 0 is rejected.
				if (value >= 1 && value <= 200) {
					m_driver.OnTextModeResponse("~DataRate=" + value.ToString(CultureInfo.InvariantCulture));
				}
				else {
					m_driver.OnTextModeResponse("~DataRate=!generic,3,6,\"Value outside valid range.\"");
				}
				break;
			case "DataScale":
				// Rejected regardless of value.
				m_driver.OnTextModeResponse("~DataScale=!generic,3,6,\"Value outside valid range.\"");
				break;
			case "Diagnostic.Control":
				m_driver.OnTextModeResponse("~Diagnostic.Control=" + value.ToString());
				break;
			case "Diagnostic.Lamp.Wait":
				m_driver.OnTextModeResponse("~Diagnostic.Lamp.Wait=" + value.ToString());
				break;
			case "Diagnostic.Mode":
				m_driver.OnTextModeResponse("~Diagnostic.Mode=" + value.ToString());
				break;
			case "Display.Brightness":
				// Brightness and contrast accept 0 to 100 inclusive; the value is echoed but not
				// stored.
				if (value >= 0 && value <= 100) {
					m_driver.OnTextModeResponse("~Display.Brightness=" + value.ToString(CultureInfo.InvariantCulture));
				}
				else {
					m_driver.OnTextModeResponse("~Display.Brightness=!generic,3,6,\"Value outside valid range.\"");
				}
				break;
			case "Display.Contrast":
				if (value >= 0 && value <= 100) {
					m_driver.OnTextModeResponse("~Display.Contrast=" + value.ToString(CultureInfo.InvariantCulture));
				}
				else {
					m_driver.OnTextModeResponse("~Display.Contrast=!generic,3,6,\"Value outside valid range.\"");
				}
				break;
			case "LeakSensorMode":
				// Stored and echoed without a range check.
				m_LeakSensorMode = value;
				m_driver.OnTextModeResponse("~LeakSensorMode=" + m_LeakSensorMode.ToString());
				break;
			case "LeakSensor.Timing":
				m_LeakSensor_Timing = value;
				// The echo appends a fixed second field of 30 whatever was sent.
				m_driver.OnTextModeResponse("~LeakSensor.Timing=" + m_LeakSensor_Timing.ToString() + ",30");
				break;
			case "PeakDetect":
				// PeakDetect blocks for two seconds and derives its result from the value.
				PeakDetect(value);
				break;
			case "Service.Challenge":
				// Fixed replies: the challenge is 0, and any code is answered with 1.
				m_driver.OnTextModeResponse("~Service.Challenge=0");
				break;
			case "Service.Code":
				m_driver.OnTextModeResponse("~Service.Code=1");
				break;
			case "SlitWidth":
				// Only 0 and 1 are accepted. The reply interleaves an AutoZero busy mark and OK
				// around the new width and blocks the caller for two seconds in total.
				if (value >= 0 && value <= 1) {
					m_driver.OnTextModeResponse("~SlitWidth=.");
					System.Threading.Thread.Sleep(1000);
					m_driver.OnTextModeResponse("~AutoZero=.");
					m_driver.OnTextModeResponse("~SlitWidth=" + value.ToString(CultureInfo.InvariantCulture));
					System.Threading.Thread.Sleep(1000);
					m_driver.OnTextModeResponse("~AutoZero=OK");
				}
				else {
					m_driver.OnTextModeResponse("~SlitWidth=!generic,3,6,\"Value outside valid range.\"");
				}
				break;
			case "StrayLightCorrection":
				// Inclusive range 1 to 65535; 0 is rejected.
				if (value >= 1 && value <= 65535) {
					m_driver.OnTextModeResponse("~StrayLightCorrection=" + value.ToString(CultureInfo.InvariantCulture));
				}
				else {
					m_driver.OnTextModeResponse("~StrayLightCorrection=!generic,3,6,\"Value outside valid range.\"");
				}
				break;
			case "Temp.AutoTarget":
				// The three temperature targets accept 100 to 500 inclusive here; the string
				// overload handles "*".
				if (value >= 100 && value <= 500) {
					m_driver.OnTextModeResponse("~Temp.AutoTarget=" + value.ToString(CultureInfo.InvariantCulture));
				}
				else {
					m_driver.OnTextModeResponse("~Temp.AutoTarget=!generic,3,6,\"Value outside valid range.\"");
				}
				break;
			case "Temp.Target":
				if (value >= 100 && value <= 500) {
					m_driver.OnTextModeResponse("~Temp.Target=" + value.ToString(CultureInfo.InvariantCulture));
				}
				else {
					m_driver.OnTextModeResponse("~Temp.Target=!generic,3,6,\"Value outside valid range.\"");
				}
				break;
			case "Temp.SysTarget":
				if (value >= 100 && value <= 500) {
					m_driver.OnTextModeResponse("~Temp.SysTarget=" + value.ToString(CultureInfo.InvariantCulture));
				}
				else {
					m_driver.OnTextModeResponse("~Temp.SysTarget=!generic,3,6,\"Value outside valid range.\"");
				}
				break;
			case "UVLamp":
				// Only 0 and 1 are accepted. Switching off is echoed at once, while switching on
				// sends a busy mark and a countdown that block the calling thread for six seconds
				// before the final echo.
				if (value >= 0 && value <= 1) {
					if (value == 1) {
						// UV-Lamp off --> on: initiate warmup sequence
						m_driver.OnTextModeResponse("~UVLamp=.");
						System.Threading.Thread.Sleep(1000);
						// The countdown messages step from 5 down to 1, and their last field
						// repeats that minute count.
						m_driver.OnTextModeResponse("~UVLamp.Msg=!generic,0,2018,\"Lamp cooling down - reignition after 5 min.\",I,5");
						System.Threading.Thread.Sleep(1000);
						m_driver.OnTextModeResponse("~UVLamp.Msg=!generic,0,2018,\"Lamp cooling down - reignition after 4 min.\",I,4");
						System.Threading.Thread.Sleep(1000);
						m_driver.OnTextModeResponse("~UVLamp.Msg=!generic,0,2018,\"Lamp cooling down - reignition after 3 min.\",I,3");
						System.Threading.Thread.Sleep(1000);
						m_driver.OnTextModeResponse("~UVLamp.Msg=!generic,0,2018,\"Lamp cooling down - reignition after 2 min.\",I,2");
						System.Threading.Thread.Sleep(1000);
						m_driver.OnTextModeResponse("~UVLamp.Msg=!generic,0,2018,\"Lamp cooling down - reignition after 1 min.\",I,1");
						System.Threading.Thread.Sleep(1000);
					}
					m_driver.OnTextModeResponse("~UVLamp=" + value.ToString(CultureInfo.InvariantCulture));
				}
				else {
					m_driver.OnTextModeResponse("~UVLamp=!generic,3,6,\"Value outside valid range.\"");
				}
				break;
			case "VISLamp":
				// Switching the VIS lamp on blocks for two seconds after the busy mark; switching
				// it off is echoed at once.
				if (value >= 0 && value <= 1) {
					if (value == 1) {
						// VIS-Lamp off --> on: initiate warmup sequence
						m_driver.OnTextModeResponse("~VISLamp=.");
						System.Threading.Thread.Sleep(2000);
						//no message here on the trace anyway
					}
					m_driver.OnTextModeResponse("~VISLamp=" + value.ToString(CultureInfo.InvariantCulture));
				}
				else {
					m_driver.OnTextModeResponse("~VISLamp=!generic,3,6,\"Value outside valid range.\"");
				}
				break;
			case "SEB.Display.Enable":
				// SEB display and frame enabling answer OK without storing anything.
				m_driver.OnTextModeResponse("~SEB.Display.Enable=OK");
				break;
			case "SEB.Frames.Enable":
				m_driver.OnTextModeResponse("~SEB.Frames.Enable=OK");
				break;
			case "SEB.pH.ResponseTime":
				// The SEB response-time and temperature settings are echoed with the invariant
				// culture and are neither stored nor range-checked.
				m_driver.OnTextModeResponse("~SEB.pH.ResponseTime=" + value.ToString(CultureInfo.InvariantCulture));
				break;
			case "SEB.Cond.ResponseTime":
				m_driver.OnTextModeResponse("~SEB.Cond.ResponseTime=" + value.ToString(CultureInfo.InvariantCulture));
				break;
			case "SEB.pH.TempComp":
				m_driver.OnTextModeResponse("~SEB.pH.TempComp=" + value.ToString(CultureInfo.InvariantCulture));
				break;
			case "SEB.Cond.RefTemp":
				m_driver.OnTextModeResponse("~SEB.Cond.RefTemp=" + value.ToString(CultureInfo.InvariantCulture));
				break;
			case "SEB.Cond.TempComp":
				m_driver.OnTextModeResponse("~SEB.Cond.TempComp=" + value.ToString(CultureInfo.InvariantCulture));
				break;
			// These commands are accepted with no reply.
			case "ADCDrift":
			case "Display.KeyClick":
			case "Display.KeyAutoRepeat":
			case "Display.Limits":
			case "Display.Visible":
			case "System.Status":
			case "UVLamp.Intensity":
			case "VISLamp.Intensity":
				// accepted without response
				break;
			// Unknown int commands get the same error reply as in the other overloads.
			default:
				m_driver.OnTextModeResponse("~" + id + "=!generic,2,3,\"Unknown command.\"");
				break;
			}
		}

		/// <summary>
		/// Tells the DAD-3000 to do something.
		/// </summary>
		/// <remarks>This version sends commands with string parameters.</remarks>
		/// <param name="id">Command name.</param>
		/// <param name="value">Parameter.</param>
		public void Send(string id, string value) {
			//remove header Text Command mode ~
			id = id.Substring(id.IndexOf('~') + 1);

			// Same '~' stripping as in the other overloads; Validate, Calibrate.Full and Calibrate
			// ignore the value.
			switch (id) {
			case "Validate":
				Validate();
				break;
			case "Calibrate.Full":
				Calibrate_Full();
				break;
			case "Calibrate":
				Calibrate();
				break;
			case "3DField":
				// The value needs at least five comma-separated fields: with fewer, param[4]
				// throws IndexOutOfRangeException out of Send, and a null value throws before
				// that. Empty fields keep the stored setting, so ",,*,," changes only the
				// reference. param is declared in this switch section, which puts it in scope for
				// the later cases that assign it.
				String[] param = value.Split(new[] { ',' });
				if (!string.IsNullOrEmpty(param[0])) {
					m_3dfieldMin = param[0];
				} // else use current value
				if (!string.IsNullOrEmpty(param[1])) {
					m_3dfieldMax = param[1];
				} // else use current value
				if (!string.IsNullOrEmpty(param[2])) {
					m_3dfieldRef = param[2];
				} // else use current value
				if (!string.IsNullOrEmpty(param[3])) {
					m_3dfieldRefBandw = param[3];
				} // else use current value
				if (!string.IsNullOrEmpty(param[4])) {
					m_3dfieldBunch = param[4];
				} // else use current value
				m_driver.OnTextModeResponse("~3DField=" + m_3dfieldMin + "," + m_3dfieldMax + 
					"," + m_3dfieldRef + "," + m_3dfieldRefBandw + "," + m_3dfieldBunch);
				break;
			case "Calibration":
				// Three fields are required; for example "190000000,," replaces only m_calib0 and
				// answers "~Calibration=190000000,730000,-1220000,1".
				param = value.Split(new[] { ',' });
				if (!string.IsNullOrEmpty(param[0])) {
					m_calib0 = param[0];
				} // else use current value
				if (!string.IsNullOrEmpty(param[1])) {
					m_calib1 = param[1];
				} // else use current value
				if (!string.IsNullOrEmpty(param[2])) {
					m_calib2 = param[2];
				} // else use current value
				m_driver.OnTextModeResponse("~Calibration=" + m_calib0 + "," + m_calib1 + "," + m_calib2+",1");	//done
				break;
			case "Clock":
				// The clock string is echoed verbatim.
				m_driver.OnTextModeResponse("~Clock=" + value);
				break;
			case "DACOffset":
				// DACOffset, DACRange and DACResolution each need two fields; from the defaults,
				// "5," changes only channel A and answers "~DACOffset=5,0".
				param = value.Split(new[] { ',' });
				if (!string.IsNullOrEmpty(param[0])) {
					m_DacOffsetA = param[0];
				} // else use current value
				if (!string.IsNullOrEmpty(param[1])) {
					m_DacOffsetB = param[1];
				} // else use current value
				m_driver.OnTextModeResponse("~DACOffset=" + m_DacOffsetA + "," + m_DacOffsetB);
				break;
			case "DACRange":
				param = value.Split(new[] { ',' });
				if (!string.IsNullOrEmpty(param[0])) {
					m_DacRangeA = param[0];
				} // else use current value
				if (!string.IsNullOrEmpty(param[1])) {
					m_DacRangeB = param[1];
				} // else use current value
				m_driver.OnTextModeResponse("~DACRange=" + m_DacRangeA + "," + m_DacRangeB);
				break;
			case "DACResolution":
				param = value.Split(new[] { ',' });
				if (!string.IsNullOrEmpty(param[0])) {
					m_DacResolutionA = param[0];
				} // else use current value
				if (!string.IsNullOrEmpty(param[1])) {
					m_DacResolutionB = param[1];
				} // else use current value
				m_driver.OnTextModeResponse("~DACResolution=" + m_DacResolutionA + "," + m_DacResolutionB);
				break;
			case "OneWire.Ambient":
				// Like the parameterless OneWire commands, these block for two seconds and ignore
				// the value.
				m_driver.OnTextModeResponse("~OneWire.Ambient=.");
				System.Threading.Thread.Sleep(2000);
				m_driver.OnTextModeResponse("~OneWire.Ambient=OK");
				break;
			case "OneWire.SupplyTemp":
				m_driver.OnTextModeResponse("~OneWire.SupplyTemp=.");
				System.Threading.Thread.Sleep(2000);
				m_driver.OnTextModeResponse("~OneWire.SupplyTemp=OK");
				break;
			case "Reference":
				// Reference and Reference.BandWidth need eight fields, one per channel A to H;
				// with fewer, the indexing throws IndexOutOfRangeException.
				param = value.Split(new[] { ',' });
				if (!string.IsNullOrEmpty(param[0])) {
					m_refA = param[0];
				} // else use current value
				if (!string.IsNullOrEmpty(param[1])) {
					m_refB = param[1];
				} // else use current value
				if (!string.IsNullOrEmpty(param[2])) {
					m_refC = param[2];
				} // else use current value
				if (!string.IsNullOrEmpty(param[3])) {
					m_refD = param[3];
				} // else use current value
				if (!string.IsNullOrEmpty(param[4])) {
					m_refE = param[4];
				} // else use current value
				if (!string.IsNullOrEmpty(param[5])) {
					m_refF = param[5];
				} // else use current value
				if (!string.IsNullOrEmpty(param[6])) {
					m_refG = param[6];
				} // else use current value
				if (!string.IsNullOrEmpty(param[7])) {
					m_refH = param[7];
				} // else use current value
				m_driver.OnTextModeResponse("~Reference=" + m_refA + "," + m_refB + "," + m_refC + "," + m_refD + "," + m_refE + "," + m_refF + "," + m_refG + "," + m_refH);
				break;
			case "Reference.BandWidth":
				param = value.Split(new[] { ',' });
				if (!string.IsNullOrEmpty(param[0])) {
					m_refBwA = param[0];
				} // else use current value
				if (!string.IsNullOrEmpty(param[1])) {
					m_refBwB = param[1];
				} // else use current value
				if (!string.IsNullOrEmpty(param[2])) {
					m_refBwC = param[2];
				} // else use current value
				if (!string.IsNullOrEmpty(param[3])) {
					m_refBwD = param[3];
				} // else use current value
				if (!string.IsNullOrEmpty(param[4])) {
					m_refBwE = param[4];
				} // else use current value
				if (!string.IsNullOrEmpty(param[5])) {
					m_refBwF = param[5];
				} // else use current value
				if (!string.IsNullOrEmpty(param[6])) {
					m_refBwG = param[6];
				} // else use current value
				if (!string.IsNullOrEmpty(param[7])) {
					m_refBwH = param[7];
				} // else use current value
				m_driver.OnTextModeResponse("~Reference.BandWidth=" + m_refBwA + "," + m_refBwB + "," + m_refBwC + "," + m_refBwD + "," + m_refBwE + "," + m_refBwF + "," + m_refBwG + "," + m_refBwH);
				break;
			case "ResponseTime":
				// Two fields, the time constant and then its factor; empty ones keep the stored
				// values.
				param = value.Split(new[] { ',' });
				if (!string.IsNullOrEmpty(param[0])) {
					m_ResponseTimeTimeConstant = param[0];
				} // else use current value
				if (!string.IsNullOrEmpty(param[1])) {
					m_ResponseTimeTimeConstantFactor = param[1];
				} // else use current value
				m_driver.OnTextModeResponse("~ResponseTime=" + m_ResponseTimeTimeConstant + "," + m_ResponseTimeTimeConstantFactor);
				break;
			case "StandBy":
				// Only the exact strings "1" and "0" are accepted, each blocking one second
				// between the busy mark and the echo.
				if (value == "1") {
					m_driver.OnTextModeResponse("~StandBy=.");
					System.Threading.Thread.Sleep(1000);
					m_driver.OnTextModeResponse("~StandBy=1");
				}
				else {
					if (value == "0") {
						m_driver.OnTextModeResponse("~StandBy=.");
						System.Threading.Thread.Sleep(1000);
						m_driver.OnTextModeResponse("~StandBy=0");
					}
					else {
						m_driver.OnTextModeResponse("~Standby=!generic,3,6,\"Value outside valid range.\"");
					}
				}
				break;
			case "Temp.AutoTarget":
				// The string overload of the temperature targets accepts only "*"; numeric targets
				// arrive through the int overload.
				if (value == "*") {
					m_driver.OnTextModeResponse("~Temp.AutoTarget=" + value);
				}
				else {
					m_driver.OnTextModeResponse("~Temp.AutoTarget=!generic,3,6,\"Value outside valid range.\"");
				}
				break;
			case "Temp.Target":
				if (value == "*") {
					m_driver.OnTextModeResponse("~Temp.Target=" + value);
				}
				else {
					m_driver.OnTextModeResponse("~Temp.Target=!generic,3,6,\"Value outside valid range.\"");
				}
				break;
			case "Temp.SysTarget":
				if (value == "*") {
					m_driver.OnTextModeResponse("~Temp.SysTarget=" + value);
				}
				else {
					m_driver.OnTextModeResponse("~Temp.SysTarget=!generic,3,6,\"Value outside valid range.\"");
				}
				break;
			case "UVLamp.AutoOn":
				// Stored and echoed verbatim; any string is accepted.
				m_LPwrOnUV = value;
				m_driver.OnTextModeResponse("~UVLamp.AutoOn=" + m_LPwrOnUV);
				break;
			case "UVLamp.TimerLimits":
				// Two fields, the warning and limit values, followed by an echo of both stored
				// limits.
				param = value.Split(new[] { ',' });
				if (!string.IsNullOrEmpty(param[0])) {
					m_timerLimit_UW = param[0];
				} // else use current value
				if (!string.IsNullOrEmpty(param[1])) {
					m_timerLimit_UL = param[1];
				} // else use current value
				m_driver.OnTextModeResponse("~UVLamp.TimerLimits=" + m_timerLimit_UW + "," + m_timerLimit_UL);
				break;
			case "VISLamp.AutoOn":
				m_LPwrOnVIS = value;
				m_driver.OnTextModeResponse("~VISLamp.AutoOn=" + m_LPwrOnVIS);
				break;
			case "VISLamp.TimerLimits":
				param = value.Split(new[] { ',' });
				if (!string.IsNullOrEmpty(param[0])) {
					m_timerLimit_VW = param[0];
				} // else use current value
				if (!string.IsNullOrEmpty(param[1])) {
					m_timerLimit_VL = param[1];
				} // else use current value
				m_driver.OnTextModeResponse("~VISLamp.TimerLimits=" + m_timerLimit_VW + "," + m_timerLimit_VL);
				break;
			case "Wavelength":
				// Eight fields are required; each non-empty one replaces its channel's wavelength.
				param = value.Split(new[] { ',' });
				if (!string.IsNullOrEmpty(param[0])) {
					m_wvlA = param[0];
				} // else use current value
				if (!string.IsNullOrEmpty(param[1])) {
					m_wvlB = param[1];
				} // else use current value
				if (!string.IsNullOrEmpty(param[2])) {
					m_wvlC = param[2];
				} // else use current value
				if (!string.IsNullOrEmpty(param[3])) {
					m_wvlD = param[3];
				} // else use current value
				if (!string.IsNullOrEmpty(param[4])) {
					m_wvlE = param[4];
				} // else use current value
				if (!string.IsNullOrEmpty(param[5])) {
					m_wvlF = param[5];
				} // else use current value
				if (!string.IsNullOrEmpty(param[6])) {
					m_wvlG = param[6];
				} // else use current value
				if (!string.IsNullOrEmpty(param[7])) {
					m_wvlH = param[7];
				} // else use current value
				m_driver.OnTextModeResponse("~Wavelength=" + m_wvlA + "," + m_wvlB + "," + m_wvlC + "," + m_wvlD + "," + m_wvlE + "," + m_wvlF + "," + m_wvlG + "," + m_wvlH);
				break;
			case "Wavelength.BandWidth":
				// The per-channel bandwidths follow the same eight-field rule.
				param = value.Split(new[] { ',' });
				if (!string.IsNullOrEmpty(param[0])) {
					m_wvlBwA = param[0];
				} // else use current value
				if (!string.IsNullOrEmpty(param[1])) {
					m_wvlBwB = param[1];
				} // else use current value
				if (!string.IsNullOrEmpty(param[2])) {
					m_wvlBwC = param[2];
				} // else use current value
				if (!string.IsNullOrEmpty(param[3])) {
					m_wvlBwD = param[3];
				} // else use current value
				if (!string.IsNullOrEmpty(param[4])) {
					m_wvlBwE = param[4];
				} // else use current value
				if (!string.IsNullOrEmpty(param[5])) {
					m_wvlBwF = param[5];
				} // else use current value
				if (!string.IsNullOrEmpty(param[6])) {
					m_wvlBwG = param[6];
				} // else use current value
				if (!string.IsNullOrEmpty(param[7])) {
					m_wvlBwH = param[7];
				} // else use current value
				m_driver.OnTextModeResponse("~Wavelength.BandWidth=" + m_wvlBwA + "," + m_wvlBwB + "," + m_wvlBwC + "," + m_wvlBwD + "," + m_wvlBwE + "," + m_wvlBwF + "," + m_wvlBwG + "," + m_wvlBwH);
				break;
			case "Qualification":
				// Three fields in the order interval, warning period, grace period; the reply adds
				// the stored operator and last date after them and ends with ",0".
				param = value.Split(new[] { ',' });
				if (!string.IsNullOrEmpty(param[0])) {
					m_QualificationInterval = param[0];
				} // else use current value
				if (!string.IsNullOrEmpty(param[1])) {
					m_QualificationWarningPeriod = param[1];
				} // else use current value
				if (!string.IsNullOrEmpty(param[2])) {
					m_QualificationGracePeriod = param[2];
				} // else use current value
				m_driver.OnTextModeResponse("~Qualification=" + m_QualificationInterval + "," + m_QualificationWarningPeriod +
					"," + m_QualificationGracePeriod + "," + m_QualificationLastOperator + "," + m_QualificationLastDate + ",0");
				break;
			case "Qualification.Done":
				// Split returns at least one element, so reading param[0] cannot go out of range;
				// an empty first field keeps the previous operator.
				param = value.Split(new[] { ',' });
				if (!string.IsNullOrEmpty(param[0])) {
					m_QualificationLastOperator = param[0];
				} // else use current value
				// The date is the current local time in whole seconds since 1970, and the full
				// Qualification line follows the OK.
				m_QualificationLastDate = SecondsSinceEpoch();
				m_driver.OnTextModeResponse("~Qualification.Done=OK");
				m_driver.OnTextModeResponse("~Qualification=" + m_QualificationInterval + "," +
					m_QualificationWarningPeriod + "," + m_QualificationGracePeriod + "," +
					m_QualificationLastOperator + "," + m_QualificationLastDate + ",0");
				break;
			case "Service":
				// Unlike Service.Done, here the third field sets the last service date directly.
				param = value.Split(new[] { ',' });
				if (!string.IsNullOrEmpty(param[0])) {
					m_ServiceInterval = param[0];
				} // else use current value
				if (!string.IsNullOrEmpty(param[1])) {
					m_ServiceWarningPeriod = param[1];
				} // else use current value
				if (!string.IsNullOrEmpty(param[2])) {
					m_ServiceLastDate = param[2];
				} // else use current value
				m_driver.OnTextModeResponse("~Service=" + m_ServiceInterval + "," +
					m_ServiceWarningPeriod + "," + m_ServiceLastDate + ",0");
				break;
			case "SEB.pH.Calibration.LowerLimits":
				string pHLowerLimits = string.Empty;
				// Missing or empty positions become "*", so "5,6" yields "5,6,*,*"; nothing is
				// stored.
				string[] spHLowerLimits = value.Split(new[] {','});
				pHLowerLimits += spHLowerLimits.Length < 1 || string.IsNullOrEmpty(spHLowerLimits[0]) ? "*," : spHLowerLimits[0] + ",";
				pHLowerLimits += spHLowerLimits.Length < 2 || string.IsNullOrEmpty(spHLowerLimits[1]) ? "*," : spHLowerLimits[1] + ",";
				pHLowerLimits += spHLowerLimits.Length < 3 || string.IsNullOrEmpty(spHLowerLimits[2]) ? "*," : spHLowerLimits[2] + ",";
				pHLowerLimits += spHLowerLimits.Length < 4 || string.IsNullOrEmpty(spHLowerLimits[3]) ? "*" : spHLowerLimits[3] + ",";
				m_driver.OnTextModeResponse("~SEB.pH.Calibration.LowerLimits=" + pHLowerLimits);
				break;
			case "SEB.pH.Calibration.UpperLimits":
				string pHUpperlimits = string.Empty;
				string[] spHUpperlimits = value.Split(new[] {','});
				pHUpperlimits += spHUpperlimits.Length < 1 || string.IsNullOrEmpty(spHUpperlimits[0]) ? "*," : spHUpperlimits[0] + ",";
				pHUpperlimits += spHUpperlimits.Length < 2 || string.IsNullOrEmpty(spHUpperlimits[1]) ? "*," : spHUpperlimits[1] + ",";
				pHUpperlimits += spHUpperlimits.Length < 3 || string.IsNullOrEmpty(spHUpperlimits[2]) ? "*," : spHUpperlimits[2] + ",";
				pHUpperlimits += spHUpperlimits.Length < 4 || string.IsNullOrEmpty(spHUpperlimits[3]) ? "*" : spHUpperlimits[3] + ",";
				m_driver.OnTextModeResponse("~SEB.pH.Calibration.UpperLimits=" + pHUpperlimits);
				break;
			case "SEB.Cond.Calibration.LowerLimits":
				string conductivityLowerLimits = string.Empty;
				// Two positions, each followed by a comma: "30" yields "30,*,".
				string[] sConductivityLowerLimits = value.Split(new[] { ',' });
				conductivityLowerLimits += sConductivityLowerLimits.Length < 1 || string.IsNullOrEmpty(sConductivityLowerLimits[0]) ? "*," : sConductivityLowerLimits[0] + ",";
				conductivityLowerLimits += sConductivityLowerLimits.Length < 2 || string.IsNullOrEmpty(sConductivityLowerLimits[1]) ? "*," : sConductivityLowerLimits[1] + ",";
				m_driver.OnTextModeResponse("~SEB.Cond.Calibration.LowerLimits=" + conductivityLowerLimits);
				break;
			case "SEB.Cond.Calibration.UpperLimits":
				string conductivityUpperlimits = string.Empty;
				string[] sConductivityUpperlimits = value.Split(new[] { ',' });
				conductivityUpperlimits += sConductivityUpperlimits.Length < 1 || string.IsNullOrEmpty(sConductivityUpperlimits[0]) ? "*," : sConductivityUpperlimits[0] + ",";
				conductivityUpperlimits += sConductivityUpperlimits.Length < 2 || string.IsNullOrEmpty(sConductivityUpperlimits[1]) ? "*," : sConductivityUpperlimits[1] + ",";
				m_driver.OnTextModeResponse("~SEB.Cond.Calibration.UpperLimits=" + conductivityUpperlimits);
				break;
			case "SEB.pH.Calibration":
				// seconds since Jan 1 1970
				TimeSpan NowTicks = DateTime.Now - new DateTime(1970, 1, 1);
				// TotalSeconds is a double, so the appended time can carry a fraction and is
				// formatted with the current culture, unlike SecondsSinceEpoch, which truncates to
				// a long with the invariant culture; a status of 1 follows the echoed value.
				m_driver.OnTextModeResponse("~SEB.pH.Calibration=" + value + ",1," + NowTicks.TotalSeconds.ToString());//status "done"
				break;
			case "SEB.Display.Set":
				m_driver.OnTextModeResponse("~SEB.Display.Set=OK");
				break;
			// These settings are accepted with no reply.
			case "Calibration.AltFactory":
			case "Calibration.Factory":
			case "Calibration.NarrowSlit":
			case "Calibration.WideSlit":
			case "UVLamp.Ignition":
			case "UVLamp.LampChange":
			case "VISLamp.Ignition":
			case "VISLamp.LampChange":
			case "Wavelengths.Holmium":
			case "Wavelengths.HolmiumDefault":
			case "Wavelengths.HolmiumWideCorrection":
				// accepted without response
				break;
			default:
				m_driver.OnTextModeResponse("~" + id + "=!generic,2,3,\"Unknown command.\"");
				break;
			}
		}

		/// <summary>
		/// Gets the version of the firmware download file. The file
		/// must contain appropriate product tags.
		/// </summary>
		/// <returns>Firmware version string.</returns>
		public string FirmwareVersionHexFile(string filename) {
			// we don't check for file existence (filename = MaterialsMessages.Demo),
			// because we don't do a firmware download in DEMO mode anyway
			return "unknown";
		}

		/// <summary>
		/// Fetch product tag.
		/// </summary>
		/// <returns>Product tag. Defaults to what we don't understand.</returns>
		public string FirmwareProductTag(string filename) {
			// The file is not opened; the fixed tag is returned for any filename.
			return "DAD-3000";
		}

		/// <summary>
		/// Does the host file transfer for firmware updates
		/// Reinitialize all properties after reset.
		/// </summary>
		/// <param name="filename">Firmware update hex file.</param>
		public void PerformDownload(string filename) {
		}

		/// <summary>
		/// used by demo mode to emulate diagnostic tests
		/// </summary>
		internal void CleanupDemoReader() {
			// Disabling reading first makes the reader's catch-up loop stop after its current
			// frame, so the lock below is not held up by a backlog. The reader thread also calls
			// this method from its EndOfStreamException handler, after it has already left its own
			// lock block. Before Connect, m_reader is null and this line throws.
			m_reader.ReadingEnabled = false;
			lock (this) {
				m_demoRead = false;
				if (m_demoReader != null) {
					// Closing the BinaryReader also closes the FileStream beneath it, so the later
					// Close on m_demoFile has nothing left to release.
					m_demoReader.Close();
					m_demoReader = null;
				}
				if (m_demoFile != null) {
					// The audit message is written only when a file was open.
					Driver.Main.Device.AuditMessage(AuditLevel.Message, Resources.Closing_demo_file);
					m_demoFile.Close();
					m_demoFile = null;
				}
			}
			// Reading is re-enabled so a later Run=3D can replay again; this happens even when no
			// file was open.
			m_reader.ReadingEnabled = true;
		}
		#endregion

		#region Command emulation

		/// <summary>
		/// Emulates the ADC test and reports its results.
		/// </summary>
		internal void ADCTest() {
			// Blocks for two seconds, then reports eight numbered result lines between the busy
			// mark and OK.
			m_driver.OnTextModeResponse(">ADCTest=.");
			System.Threading.Thread.Sleep(2000);
			m_driver.OnTextModeResponse("<#180=21120");
			m_driver.OnTextModeResponse("<#181=-618");
			m_driver.OnTextModeResponse("<#182=34");
			m_driver.OnTextModeResponse("<#183=35");
			m_driver.OnTextModeResponse("<#184=120906");
			m_driver.OnTextModeResponse("<#185=497");
			m_driver.OnTextModeResponse("<#186=41");
			m_driver.OnTextModeResponse("<#187=38");
			m_driver.OnTextModeResponse(">ADCTest=OK");
		}

		/// <summary>
		/// Emulates the lamp fan initialization in three steps.
		/// </summary>
		internal void Fan_Lamp_Init() {
			// Three progress steps two seconds apart, six seconds of blocking in total before OK.
			m_driver.OnTextModeResponse("~Fan.Lamp_Init=.,0,0");
			System.Threading.Thread.Sleep(2000);
			m_driver.OnTextModeResponse("~Fan.Lamp_Init=.,1,1");
			System.Threading.Thread.Sleep(2000);
			m_driver.OnTextModeResponse("~Fan.Lamp_Init=.,2,2");
			System.Threading.Thread.Sleep(2000);
			m_driver.OnTextModeResponse("~Fan.Lamp_Init=OK");
		}

		/// <summary>
		/// Emulates the external wavelength calibration with the demo spectra.
		/// </summary>
		internal void Calibrate_External() {
			// The demo arrays are copied into the driver's calibration buffers starting at index
			// 0; each destination must be at least as long as its source, or CopyTo throws
			// ArgumentException. The same baseline fills both d2Sp1 and d2Sp2.
			m_driver.OnTextModeResponse("~Calibrate.External=.");
			System.Threading.Thread.Sleep(2000);
			DemoDarkData.CopyTo(m_driver.m_wavelengthCalibration.darkSp, 0);
			DemoBaseLine.CopyTo(m_driver.m_wavelengthCalibration.d2Sp1, 0);
			DemoBaseLine.CopyTo(m_driver.m_wavelengthCalibration.d2Sp2, 0);
			DemoHolmiumData.CopyTo(m_driver.m_wavelengthCalibration.hoSp, 0);
			m_driver.OnTextModeResponse("~Calibrate.External=OK");
		}

		/// <summary>
		/// Reports the default state of all device properties.
		/// </summary>
		internal void GeneratePropertyReport() {
			// one week ago, in seconds since Jan 1 1970
			TimeSpan sinceEpoch = DateTime.Now - new DateTime(1970, 1, 1);
			// Example: at 1,000,000,000 seconds since 1970, subtracting 7 days (604,800 s) gives
			// 999,395,200, which becomes the last qualification and service date.
			TimeSpan lastWeek = sinceEpoch.Subtract(new TimeSpan(7, 0, 0, 0));
			// The cast to int holds second counts up to 2,147,483,647.
			int lastDate = (int)lastWeek.TotalSeconds;

			// Every line below is a literal; apart from the configuration checks and lastDate,
			// nothing in the report depends on the stored fields.
			m_driver.OnTextModeResponse("~3DField=1900,8000,*,10,10");
			m_driver.OnTextModeResponse("~ADCDrift=0");
			m_driver.OnTextModeResponse("~ADCFunc=0,0,0,0");
			m_driver.OnTextModeResponse("~ADCMode=1");
			m_driver.OnTextModeResponse("~Alarm=0");
			m_driver.OnTextModeResponse("~AutoTarget.InitPWM=350");
			// RS configurations add an alternate factory calibration here and report the RS model
			// name further down.
			if (m_driver.Cfg.IsRS()) {
				m_driver.OnTextModeResponse("~Calibration.AltFactory=187000000,730000,-1220000");
			}
			m_driver.OnTextModeResponse("~Calibration.Factory=187000000,730000,-1220000");
			m_driver.OnTextModeResponse("~Calibration.NarrowSlit=187000000,730000,-1220000,1");
			m_driver.OnTextModeResponse("~Calibration.WideSlit=187000000,730000,-1220000,1");
			m_driver.OnTextModeResponse("~Calibration=187000000,730000,-1220000,0");
			m_driver.OnTextModeResponse("~Cell.ChangeCount=1234");
			m_driver.OnTextModeResponse("~Channels.Intensity=0,0,0,0,0,0,0,0,1");
			m_driver.OnTextModeResponse("~Clock.TimeZone=0");
			// DAC.Available depends on whether a DAC board is configured.
			if (m_driver.Cfg.IsDACBoardConfigured()) {
				m_driver.OnTextModeResponse("~DAC.Available=3");
			}
			else {
				m_driver.OnTextModeResponse("~DAC.Available=0");
			}
			m_driver.OnTextModeResponse("~DACOffset=0,0");
			m_driver.OnTextModeResponse("~DACRange=0,0");
			m_driver.OnTextModeResponse("~DACResolution=4,4");
			m_driver.OnTextModeResponse("~DataRate=10");
			m_driver.OnTextModeResponse("~DataScale=64");
			m_driver.OnTextModeResponse("~Debug.TempDiff=0");
			m_driver.OnTextModeResponse("~Debug.FanLimit=1,0");
			m_driver.OnTextModeResponse("~Demo=0");
			m_driver.OnTextModeResponse("~Display.Brightness=71");
			m_driver.OnTextModeResponse("~Display.Contrast=24");
			m_driver.OnTextModeResponse("~Display.Visible=1,off,off,off");
			m_driver.OnTextModeResponse("~Door=0");
			m_driver.OnTextModeResponse("~Fan.Lamp_Control=4000,50,0");
			m_driver.OnTextModeResponse("~Fan.Lamp_Desc=38,60,150");
			m_driver.OnTextModeResponse("~Fan.Lamp=34,1");
			m_driver.OnTextModeResponse("~Fan.System_Desc=38,60,150");
			m_driver.OnTextModeResponse("~Fan.System=25,1");
			m_driver.OnTextModeResponse("~Feature.Capabilities=0x00000003");
			m_driver.OnTextModeResponse("~FPGAVersion=\"01.15\"");
			m_driver.OnTextModeResponse("~FWVersion=\"01.10.0\"");
			m_driver.OnTextModeResponse("~HardwareRevision=0");
			m_driver.OnTextModeResponse("~Info.Adc=\"Demo\",0,\"A\",0,0");
			m_driver.OnTextModeResponse("~Info.FlowCell=\"Demo\",\"1234.5678\",\"Demo\",\"Demo\"");
			m_driver.OnTextModeResponse("~Info.System=\"Demo\"");
			m_driver.OnTextModeResponse("~Info.UVLamp=\"UVDummy1\",\"Mivotor\",\"1234.5678\",123456789,2560000,250,96,30");
			m_driver.OnTextModeResponse("~Info.VISLamp=\"VISDummy1\",\"Mivotor\",\"1234.5678\",123456789,2560000,250,96,30");
			m_driver.OnTextModeResponse("~LeakSensorMode=1");
			m_driver.OnTextModeResponse("~Leak=0");
			m_driver.OnTextModeResponse("~LeakSensor.Timing=180,30");
			m_driver.OnTextModeResponse("~List.Intensity=0,0,0,0,0,0,0,1");
			// The model name follows the same RS check as the alternate factory calibration.
			if (m_driver.Cfg.IsRS()) {
				m_driver.OnTextModeResponse("~Model=\"DAD-3000RS\"");
			}
			else {
				m_driver.OnTextModeResponse("~Model=\"DAD-3000\"");
			}
			m_driver.OnTextModeResponse("~OneWire.Adc=\"Demo\"");
			m_driver.OnTextModeResponse("~OneWire.AdcTemp=\"Demo\"");
			m_driver.OnTextModeResponse("~OneWire.Ambient=\"Demo\"");
			m_driver.OnTextModeResponse("~OneWire.FlowCell=\"Demo\"");
			m_driver.OnTextModeResponse("~OneWire.SupplyTemp=\"Demo\"");
			m_driver.OnTextModeResponse("~OneWire.System=\"Demo\"");
			m_driver.OnTextModeResponse("~OneWire.SysTemp=\"Demo\"");
			m_driver.OnTextModeResponse("~OneWire.Unknown=\"\"");
			m_driver.OnTextModeResponse("~OneWire.UVLamp=\"Demo\"");
			m_driver.OnTextModeResponse("~OneWire.VISLamp=\"Demo\"");
			m_driver.OnTextModeResponse("~ProtocolVersion=255.255,0.4,0.3,0.2,0.1");
			// Qualification and service dates use the week-old lastDate, with an empty operator
			// name.
			m_driver.OnTextModeResponse("~Qualification=180,7,14,\"\"," + lastDate.ToString() + ",0");
			m_driver.OnTextModeResponse("~Range3D=0,1023");
			m_driver.OnTextModeResponse("~Reference=*,*,*,*,*,*,*,*");
			m_driver.OnTextModeResponse("~Reference.BandWidth=10,10,10,10,10,10,10,10");
			m_driver.OnTextModeResponse("~ResponseTime=1000,100");
			m_driver.OnTextModeResponse("~Serial.Manufacturer=12345678");
			m_driver.OnTextModeResponse("~Serial=12345678");
			m_driver.OnTextModeResponse("~Service=360,30," + lastDate.ToString() + ",0");
			m_driver.OnTextModeResponse("~Shutter=1");
			m_driver.OnTextModeResponse("~Slit.ChangeCount=1234");
			m_driver.OnTextModeResponse("~SlitWidth=0");
			m_driver.OnTextModeResponse("~StandBy=0");
			m_driver.OnTextModeResponse("~StrayLightCorrection=0");
			m_driver.OnTextModeResponse("~System.Status=0xFFFFFFFF");
			m_driver.OnTextModeResponse("~Temp.Adc=303");
			m_driver.OnTextModeResponse("~Temp.Ambient=281");
			m_driver.OnTextModeResponse("~Temp.AutoDiff=80,70,120");
			m_driver.OnTextModeResponse("~Temp.AutoTarget=1");
			m_driver.OnTextModeResponse("~Temp.Lamp_Control=2000,100,0");
			m_driver.OnTextModeResponse("~Temp.Lamphouse=204");
			m_driver.OnTextModeResponse("~Temp.Supply=206");
			m_driver.OnTextModeResponse("~Temp.SysTarget=400");
			m_driver.OnTextModeResponse("~Temp.System_Control=2000,100,0");
			m_driver.OnTextModeResponse("~Temp.System=339");
			m_driver.OnTextModeResponse("~Temp.Supply=339");
			m_driver.OnTextModeResponse("~Temp.Target=484,1");
			m_driver.OnTextModeResponse("~Timer.Cell_UV=12:34");
			m_driver.OnTextModeResponse("~Timer.Cell_VIS=12:34");
			m_driver.OnTextModeResponse("~Timer.Optics_UV=12:34");
			m_driver.OnTextModeResponse("~Timer.Optics_VIS=12:34");
			m_driver.OnTextModeResponse("~Timer.Standby=12:34");
			m_driver.OnTextModeResponse("~Timer.System=12:34,12:34");
			m_driver.OnTextModeResponse("~Timer.UV=12:34,5:00");
			m_driver.OnTextModeResponse("~Timer.VIS=12:34,5:00");
			// Lamp state and auto-on follow the configured lamps, and both are reported as 1 or
			// both as 0.
			if (m_driver.Cfg.IsUVLampConfigured()) {
				m_driver.OnTextModeResponse("~UVLamp=1");
				m_driver.OnTextModeResponse("~UVLamp.AutoOn=1");
			}
			else {
				m_driver.OnTextModeResponse("~UVLamp=0");
				m_driver.OnTextModeResponse("~UVLamp.AutoOn=0");
			}
			m_driver.OnTextModeResponse("~UVLamp.Ignition=1234,1,8");
			m_driver.OnTextModeResponse("~UVLamp.Intensity=12345678");
			m_driver.OnTextModeResponse("~UVLamp.LampChange=12:34,0,1");
			m_driver.OnTextModeResponse("~UVLamp.TimerLimits=8000,10000");
			m_driver.OnTextModeResponse("~UVOpVolt=90");
			if (m_driver.Cfg.IsVISLampConfigured()) {
				m_driver.OnTextModeResponse("~VISLamp=1");
				m_driver.OnTextModeResponse("~VISLamp.AutoOn=1");
			}
			else {
				m_driver.OnTextModeResponse("~VISLamp=0");
				m_driver.OnTextModeResponse("~VISLamp.AutoOn=0");
			}
			m_driver.OnTextModeResponse("~VISLamp.Ignition=1234,1,0");
			m_driver.OnTextModeResponse("~VISLamp.Intensity=12345678");
			m_driver.OnTextModeResponse("~VISLamp.LampChange=12:34,0,1");
			m_driver.OnTextModeResponse("~VISLamp.TimerLimits=8000,10000");
			m_driver.OnTextModeResponse("~Wavelength=2300,2540,2700,3000,3200,3400,3500,3700");
			m_driver.OnTextModeResponse("~Wavelength.BandWidth=10,10,10,10,10,10,10,10");
			m_driver.OnTextModeResponse("~Wavelengths.Holmium=27933,36094,41873,44582,45365,53659,63760");
			m_driver.OnTextModeResponse("~Wavelengths.HolmiumDefault=27933,36094,41873,44582,45365,53659,63760");
			m_driver.OnTextModeResponse("~Wavelengths.HolmiumWideCorrection=*,-20,10,0,*,6,1");
			m_driver.OnTextModeResponse("~Diagnostic.Dark.Limits=35000,46000,1000");
			m_driver.OnTextModeResponse("~Diagnostic.Straylight.Limits=10000,10000");
			m_driver.OnTextModeResponse("~Diagnostic.UV.LowBandLimits=1000,3000,2000");
			m_driver.OnTextModeResponse("~Diagnostic.UV.MidBandLimits=5000,10000,6000");
			m_driver.OnTextModeResponse("~Diagnostic.UV.HighBandLimits=2000,5000,3000");
			m_driver.OnTextModeResponse("~Diagnostic.UV.ExtBandLimits=1000,3000,2000");
			m_driver.OnTextModeResponse("~Diagnostic.VIS.LowBandLimits=2000,5000,4000");
			m_driver.OnTextModeResponse("~Diagnostic.VIS.HighBandLimits=5000,10000,7000");
			m_driver.OnTextModeResponse("~Diagnostic.WavelengthAccuracy=10,15");
			m_driver.OnTextModeResponse("~Diagnostic.Transmission.Limits=800,200");
			// SEB.Available depends on whether a sensor expansion board is configured; the SEB
			// detail lines after it are sent in either case.
			if (m_driver.Cfg.IsSensorExpansionBoardConfigured()) {
				m_driver.OnTextModeResponse("~SEB.Available=55");
			}
			else {
				m_driver.OnTextModeResponse("~SEB.Available=0");
			}
			m_driver.OnTextModeResponse("~Info.SEB.Board=\"board\",1,3,10000,2200,2200");
			m_driver.OnTextModeResponse("~SEB.Board.FactoryCalibration=0,10000,0,0,0,18000,62000,2000000,0,0,0,19628,1288960153,1");
			m_driver.OnTextModeResponse("~Info.SEB.pH=\"pH\",3964,3000");
			m_driver.OnTextModeResponse("~SEB.pH.FactoryCalibration=0,10000,*,0");
			m_driver.OnTextModeResponse("~SEB.pH.NTC.FactoryCalibration=2140,-1101,1141,*,0");
			m_driver.OnTextModeResponse("~Info.SEB.Cond=\"conductivity\",3964,3000,5000");
			m_driver.OnTextModeResponse("~SEB.Cond.FactoryCalibration=0,0,0,0,0,*,0,*,0");
			m_driver.OnTextModeResponse("~SEB.Cond.Calibration.Function=34,216,529,-6036,529,-6062,531,-14926,531,-12518,1");
			m_driver.OnTextModeResponse("~SEB.Cond.NTC.FactoryCalibration=2140,-1101,1141,*,0");
			m_driver.OnTextModeResponse("~SEB.pH.Calibration=0,10000,*,*,*,0");
			m_driver.OnTextModeResponse("~SEB.pH.NTC.Calibration=2140,-1101,1141,*,0");
			m_driver.OnTextModeResponse("~SEB.Cond.Calibration=0,0,*,1000000,\"\",*,0");
			m_driver.OnTextModeResponse("~SEB.Cond.NTC.Calibration=2140,-1101,1141,*,0");
			m_driver.OnTextModeResponse("~SEB.pH.NTCFactors=9145942,2244955,1141");
			m_driver.OnTextModeResponse("~SEB.pH.TempComp=2");
			m_driver.OnTextModeResponse("~SEB.pH.OperationTime=*,0:17:00");
			m_driver.OnTextModeResponse("~SEB.pH.Calibration.LowerLimits=-59,-199,90,60");
			m_driver.OnTextModeResponse("~SEB.pH.Calibration.UpperLimits=59,199,115,140,*,*");
			m_driver.OnTextModeResponse("~SEB.pH.ResponseTime=0");
			m_driver.OnTextModeResponse("~SEB.Cond.NTCFactors=9145942,2244955,1141");
			m_driver.OnTextModeResponse("~SEB.Cond.TempComp=200");
			m_driver.OnTextModeResponse("~SEB.Cond.RefTemp=250");
			m_driver.OnTextModeResponse("~SEB.Cond.Standards=5");
			m_driver.OnTextModeResponse("~SEB.Cond.Gain=0");
			m_driver.OnTextModeResponse("~SEB.Cond.Calibration.RangeCheck=0,10");
			m_driver.OnTextModeResponse("~SEB.Cond.OperationTime=*,0:17:00");
			m_driver.OnTextModeResponse("~SEB.Cond.Calibration.LowerLimits=30,20");
			m_driver.OnTextModeResponse("~SEB.Cond.Calibration.UpperLimits=100,100,*,*");
			m_driver.OnTextModeResponse("~SEB.Cond.ResponseTime=0");
			m_driver.OnTextModeResponse("~SEB.Cond.Calibration.Function=5,20,200,-8247,-8882,-4443,-2154,-482,0,0,1");
			m_driver.OnTextModeResponse("~SEB.Display=256730,4981130,435828,4974810,1");
			m_driver.OnTextModeResponse("~Firmware=OK");
			// Fifteen error log entries, indexed 0 to 14 by their first field, finish the report.
			m_driver.OnTextModeResponse("~ErrorLog=0,671,2,1229615093,1,3600,1536555,generic,1,2032,\"Holmium validation failed - wavelength outside limits.\"");
			m_driver.OnTextModeResponse("~ErrorLog=1,680,2,1229697407,1,3600,1548924,generic,2,2020,\"Unexpected low autozero spectral intensity - check flow cell and lamp.\"");
			m_driver.OnTextModeResponse("~ErrorLog=2,683,5,1229702042,1,3600,1553325,generic,1,2032,\"Holmium validation failed - wavelength outside limits.\"");
			m_driver.OnTextModeResponse("~ErrorLog=3,685,1,1229706485,1,3600,1557503,generic,3,2010,\"ADC operation failure.\"");
			m_driver.OnTextModeResponse("~ErrorLog=4,685,2,1229706486,1,3600,1557504,generic,2,2009,\"Lamphouse temperature sensor failure.\"");
			m_driver.OnTextModeResponse("~ErrorLog=5,685,1,1229706487,1,3600,1557505,generic,3,2005,\"VIS lamp failure - voltage breakdown.\"");
			m_driver.OnTextModeResponse("~ErrorLog=6,685,1,1229706490,1,3600,1557508,generic,3,2002,\"UV lamp high-voltage failure.\"");
			m_driver.OnTextModeResponse("~ErrorLog=7,691,1,3738,0,3600,1564758,generic,1,2032,\"Holmium validation failed - wavelength outside limits.\"");
			m_driver.OnTextModeResponse("~ErrorLog=8,695,1,3738,0,3600,1570458,generic,1,2032,\"Holmium validation failed - wavelength outside limits.\"");
			m_driver.OnTextModeResponse("~ErrorLog=9,710,11,523,0,3600,1714543,generic,3,2010,\"ADC operation failure.\"");
			m_driver.OnTextModeResponse("~ErrorLog=10,711,9,84,0,3600,1714584,generic,3,2010,\"ADC operation failure.\"");
			m_driver.OnTextModeResponse("~ErrorLog=11,712,5,6,0,3600,1714626,generic,3,2010,\"ADC operation failure.\"");
			m_driver.OnTextModeResponse("~ErrorLog=12,753,6,1232632000,1,3600,1810615,generic,2,2020,\"Unexpected low autozero spectral intensity - check flow cell and lamp.\"");
			m_driver.OnTextModeResponse("~ErrorLog=13,762,1,146,0,3600,1826366,generic,3,2010,\"ADC operation failure.\"");
			m_driver.OnTextModeResponse("~ErrorLog=14,794,2,1233311624,1,3600,1919154,generic,2,2026,\"Slit width change failed.\"");
		}

		/// <summary>
		/// Emulates the external wavelength validation with the demo spectra.
		/// </summary>
		internal void Validate_External() {
			// Same as Calibrate_External apart from the command name in its replies.
			m_driver.OnTextModeResponse("~Validate.External=.");
			System.Threading.Thread.Sleep(2000);
			DemoDarkData.CopyTo(m_driver.m_wavelengthCalibration.darkSp, 0);
			DemoBaseLine.CopyTo(m_driver.m_wavelengthCalibration.d2Sp1, 0);
			DemoBaseLine.CopyTo(m_driver.m_wavelengthCalibration.d2Sp2, 0);
			DemoHolmiumData.CopyTo(m_driver.m_wavelengthCalibration.hoSp, 0);
			m_driver.OnTextModeResponse("~Validate.External=OK");
		}

		/// <summary>
		/// Emulates the wavelength validation.
		/// </summary>
		internal void Validate() {
			// The result line comes after OK and repeats the Holmium wavelengths sent in the
			// property report.
			m_driver.OnTextModeResponse("~Validate=.");
			System.Threading.Thread.Sleep(2000);
			m_driver.OnTextModeResponse("~Validate=OK");
			m_driver.OnTextModeResponse("~Validate.Result=27933,36094,41873,44582,45365,53659,63760");
		}

		/// <summary>
		/// Emulates the full wavelength calibration.
		/// </summary>
		internal void Calibrate_Full() {
			// The Calibration reply here ends in ",0", while the echo of the Calibration setting
			// command ends in ",1".
			m_driver.OnTextModeResponse("~Calibrate.Full=.");
			System.Threading.Thread.Sleep(2000);
			m_driver.OnTextModeResponse("~Calibrate.Full=OK");
			m_driver.OnTextModeResponse("~Calibration=187000000,730000,-1220000,0");
		}

		/// <summary>
		/// Emulates the wavelength calibration.
		/// </summary>
		internal void Calibrate() {
			// Same reply sequence as Calibrate_Full, under the Calibrate name.
			m_driver.OnTextModeResponse("~Calibrate=.");
			System.Threading.Thread.Sleep(2000);
			m_driver.OnTextModeResponse("~Calibrate=OK");
			m_driver.OnTextModeResponse("~Calibration=187000000,730000,-1220000,0");
		}

		/// <summary>
		/// Emulates the peak detection.
		/// </summary>
		internal void PeakDetect(int value) {
			m_driver.OnTextModeResponse("~PeakDetect=.");
			System.Threading.Thread.Sleep(2000);
			m_driver.OnTextModeResponse("~PeakDetect=OK");
			// Example: a value of 25 gives "~PeakDetect.Result=250,251".
			string result = string.Format("~PeakDetect.Result={0},{1}", value * 10, value * 10 + 1);
			m_driver.OnTextModeResponse(result);
		}

		/// <summary>
		/// Switches the lamps as the selected diagnostic test requires.
		/// </summary>
		internal void SwitchLampsForDiagnostics() {
			// Records whether a lamp reply was sent; if none was, the lamp wait is cleared at the
			// end.
			bool lampsSwitched = false;
			switch (m_driver.Diagnostics.DiagnosticMode) {
			case DAD3000_Diagnostics.DiagnosticModes.DarkCurrent:
				// 48 is bits 16 and 32. The reader thread switches the VIS lamp back on for bit 16
				// and the UV lamp for bit 32 after the dark spectrum, so lamps are switched off
				// here only when one of them will come back on. Lamp-off replies go out only for
				// lamps the driver currently reports as on.
				if ((m_driver.Diagnostics.CurrentTestOptions & 48) != 0) {
					if (m_driver.Main.m_prop_UVLamp.Value == 1) {
						m_driver.OnTextModeResponse("~UVLamp=0");
					}
					if (m_driver.Main.m_prop_VISLamp.Value == 1) {
						m_driver.OnTextModeResponse("~VISLamp=0");
					}
					lampsSwitched = true;
				}
				// Set for every dark-current run whatever the options, so the reader thread
				// delivers the dark spectrum 8 seconds after Diagnostic.Run.
				m_diagDarkCurrentTransfer = true;
				break;
			case DAD3000_Diagnostics.DiagnosticModes.Slit:
				// In slit mode a VIS-on reply is sent only when the UV lamp is off.
				if (m_driver.Main.m_prop_UVLamp.Value == 0) {
					m_driver.OnTextModeResponse("~VISLamp=1");
					lampsSwitched = true;
				}
				break;
			}
			// Other modes, and the cases above that switched nothing, get an immediate zero lamp
			// wait.
			if (!lampsSwitched) {
				m_driver.OnTextModeResponse("~Diagnostic.Lamp.Wait=0");
			}
		}

		/// <summary>
		/// Seconds since Jan 1 1970.
		/// </summary>
		private static string SecondsSinceEpoch() {
			// Uses local time, not UTC, and truncates, so 1234.9 seconds become "1234".
			TimeSpan sinceEpoch = DateTime.Now.Subtract(new DateTime(1970, 1, 1));
			return ((long)sinceEpoch.TotalSeconds).ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Days since Jan 1 1970 of a diagnostic run 100 days ago.
		/// </summary>
		private static string LastDiagnosticDemoDays() {
			// Whole days since 1970 of a moment 100 days back; Days drops the fraction of the day.
			DateTime lastRun = DateTime.Now.Subtract(new TimeSpan(100, 0, 0, 0));
			return lastRun.Subtract(new DateTime(1970, 1, 1)).Days.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Seconds since Jan 1 1970 of a diagnostic run 100 days ago.
		/// </summary>
		private static string LastDiagnosticDemoTime() {
			// The same moment as in LastDiagnosticDemoDays, expressed in whole seconds.
			DateTime lastRun = DateTime.Now.Subtract(new TimeSpan(100, 0, 0, 0));
			return ((long)lastRun.Subtract(new DateTime(1970, 1, 1)).TotalSeconds).ToString(CultureInfo.InvariantCulture);
		}

		#endregion

		/// <summary>
		/// Writer side of the emulated link: Connect creates one instance and runs it on its own
		/// thread.
		/// </summary>
		internal class PDAWriter {
			/// <summary>
			/// Loop flag, cleared by Stop, which is called from Disconnect or from the thread's own
			/// error handler.
			/// </summary>
			private bool m_keepgoing;
			private DAD3000_Comm_Emul m_comm;

			/// <summary>
			/// Constructor.
			/// </summary>
			public PDAWriter(DAD3000_Comm_Emul comm) {
				m_comm = comm;
				m_keepgoing = true;
			}

			/// <summary>
			/// The loop ends after its current iteration; the caller joins the thread to wait for
			/// that.
			/// </summary>
			public void Stop() {
				m_keepgoing = false;
			}

			/// <summary>
			/// Thread to send frames & control codes to the PDA.
			/// </summary>
			public void FrameSendThread() {
				while (m_keepgoing) {
					try {
						// The driver's queue is processed about every 10 ms; the sleep keeps the
						// loop from spinning.
						m_comm.Driver.Main.ProcessSendQueue();
						Thread.Sleep(10);
					}
					catch (Exception ex) {
						// Can we at least put the error somewhere?
						try {
							// A failure is logged at abort level together with its stack trace,
							// the loop is stopped, and the DDK is asked to disconnect.
							m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Abort, ex.Message);
							m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Trace, Resources.Exception_writer_thread + ex.StackTrace);
							// Stop comes before Disconnect so the loop ends after this handler
							// even if Disconnect throws.
							Stop();
							m_comm.Driver.DDK.Disconnect();
						}
						catch (Exception ex2) {
							// If logging through the device fails too, both messages go to the
							// Windows Application event log under the "CmDDKHost" source, which is
							// created first if missing; creating a source normally needs
							// administrative rights, and any failure here is swallowed.
							try {
								// Hope that that is visible somewhere...
								if (!EventLog.SourceExists("CmDDKHost")) EventLog.CreateEventSource("CmDDKHost", "Application");
								EventLog.WriteEntry("CmDDKHost", ex2.Message + "(Send)" + ex2.StackTrace, EventLogEntryType.Error);
								EventLog.WriteEntry("CmDDKHost", ex.Message, EventLogEntryType.Error);
							}
							catch {
								// We give up...
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reader side: replays the demo file frame by frame on its recorded timeline and drives
		/// the diagnostic emulation, both under a lock on the owning DAD3000_Comm_Emul.
		/// </summary>
		internal class PDAReader {
			private bool m_keepgoing;
			/// <summary>
			/// Controls whether the catch-up loop keeps reading due frames within one pass; from
			/// outside it can only be set.
			/// </summary>
			private bool m_readingEnabled;
			private DAD3000_Comm_Emul m_comm;

			/// <summary>
			/// Constructor.
			/// </summary>
			public PDAReader(DAD3000_Comm_Emul comm) {
				m_comm = comm;
				m_keepgoing = true;
				m_readingEnabled = true;
			}

			public bool ReadingEnabled {
				set { m_readingEnabled = value; }
			}

			/// <summary>
			/// Stop clears both flags, so the thread leaves its catch-up loop and then its outer
			/// loop.
			/// </summary>
			public void Stop() {
				m_keepgoing = false;
				m_readingEnabled = false;
			}

			/// <summary>
			/// Thread to replay the demo file and to emulate the diagnostic tests.
			/// </summary>
			public void FrameReadThread() {
				// Each pass holds the lock for replay and diagnostics, then sleeps 10 ms outside
				// it so Send and CleanupDemoReader can take the lock in between.
				while (m_keepgoing) {
					try {
						// This is the same object that Send and CleanupDemoReader lock as this.
						lock (m_comm) {
							// Replay needs both an open reader and m_demoRead; the diagnostics
							// below run either way.
							if (m_comm.m_demoReader != null && m_comm.m_demoRead) {
								bool readNext;
								// A frame is read first and then the timestamp of the next one, so
								// the file holds one Int64 before the first frame and one after
								// each frame. The loop keeps reading while frames are due and
								// reading is enabled, which lets one pass catch up after a delay.
								do {
									readNext = false;
									TimeSpan elapsed = DateTime.Now - m_comm.m_readModeStartTime;
									TimeSpan frameOffset = m_comm.m_demoCurrentFrameTime - m_comm.m_demoFirstFrameTime;
									// Example: with the next frame stamped 1.5 s after the first,
									// it is emitted once 1.5 s have passed since Run=3D; at 1.4 s
									// the loop waits for a later pass.
									if (elapsed > frameOffset) {
										// ReadString reads a length-prefixed string; if the file
										// ends inside a frame, EndOfStreamException leaves the
										// lock and reaches the handler below.
										string frame = m_comm.m_demoReader.ReadString();
										// A recorded SEB frame resets the synthetic-packet timer,
										// so packets are fabricated only when the recording has
										// had none for a second.
										if (frame.StartsWith("@SEB")) {
											m_comm.m_lastSEBPackageTime = DateTime.Now;
										}
										if (frame.StartsWith("@")) {
											// Frames beginning with '@' go to the binary-mode
											// handler with the current loop shift in milliseconds;
											// anything else is passed on as a text reply.
											m_comm.Driver.OnBinaryModeResponse(frame, (int)m_comm.m_demoLoopOffset.TotalMilliseconds);
										}
										else {
											m_comm.Driver.OnTextModeResponse(frame);
										}
										try {
											// The loop shift is added so that timestamps keep
											// increasing after the file wraps around.
											m_comm.m_demoCurrentFrameTime = DateTime.FromBinary(m_comm.m_demoReader.ReadInt64()) + m_comm.m_demoLoopOffset;
										}
										catch (EndOfStreamException) {
											// replay the demo file from the start after a short pause
											m_comm.m_demoLoopOffset = frameOffset + new TimeSpan(0, 0, 2);
											// Example: with the last frame 60 s after the first,
											// the shift becomes 62 s; because frameOffset already
											// includes any earlier shift, a second wrap of the
											// same file gives about 124 s. The seek returns to the
											// start of the file.
											m_comm.m_demoReader.BaseStream.Seek(0, SeekOrigin.Begin);
											// The first timestamp is skipped because frames are
											// placed relative to m_demoFirstFrameTime, which keeps
											// its value from Run=3D.
											m_comm.m_demoReader.ReadInt64();
										}
										// Another frame is read in this pass only while reading is
										// still enabled; CleanupDemoReader and Run=3D clear the
										// flag to end the loop early.
										readNext = m_readingEnabled;
									}
									// When no SEB frame has arrived for more than a second, one is
									// fabricated. Its 8 hex digits hold the elapsed milliseconds
									// (2.5 s gives 000009c4), followed by a fixed payload. This
									// happens only while a demo file is replaying.
									if (DateTime.Now - m_comm.m_lastSEBPackageTime > new TimeSpan(0, 0, 1)) {
										string sebPackage = string.Format("@SEB{0:x8}0078AAPq5ABMABkABqZzAEvnmQABAA8=", (int)(elapsed.TotalSeconds * 1000));
										m_comm.Driver.OnBinaryModeResponse(sebPackage, 0);
										m_comm.m_lastSEBPackageTime = DateTime.Now;
									}
								} while (readNext);
							}
							// Diagnostic emulation runs on every pass while the driver reports a
							// mode other than None and the Running stage.
							if (m_comm.Driver.Diagnostics.DiagnosticMode != DAD3000_Diagnostics.DiagnosticModes.None &&
								m_comm.Driver.Diagnostics.CurrentTestStage == DAD3000_Diagnostics.TestStages.Running) {
								TimeSpan timeSinceStart = DateTime.Now - m_comm.m_readModeStartTime;
								// The steps run in order: the dark-current transfer returns true
								// until its spectrum has been sent, the lamp wait returns true
								// while the driver still has a wait pending, and only after both
								// do the timed device results go out.
								if (!EmulateDiagnostics_DCurTransfer(timeSinceStart) && !EmulateDiagnostics_LampWait()) {
									EmulateDiagnostics_DeviceResponse(timeSinceStart);
								}
							}
						}
						// Sleeping outside the lock lets other threads in between passes.
						Thread.Sleep(10);
					}
					catch (EndOfStreamException ex) {
						// A truncated demo file ends up here: the error is logged, the driver is
						// told no more data follows, and the file is closed, after which the loop
						// continues without replay.
						try {
							m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Error, ex.Message);
							// NoMoreData runs before the cleanup, so the driver learns the stream
							// ended while the file is still open.
							m_comm.Driver.NoMoreData();
							m_comm.CleanupDemoReader();
						}
						catch (Exception ex2) {
							try {
								if (!EventLog.SourceExists("CmDDKHost")) EventLog.CreateEventSource("CmDDKHost", "Application");
								EventLog.WriteEntry("CmDDKHost", ex2.Message + "(Read1)" + ex2.StackTrace, EventLogEntryType.Error);
								EventLog.WriteEntry("CmDDKHost", ex.Message, EventLogEntryType.Error);
							}
							catch {
								// We give up...
							}
						}
					}
					catch (Exception ex) {
						// Any other failure stops the reader and disconnects, the same way as in
						// the writer thread.
						try {
							m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Abort, ex.Message);
							m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Trace, Resources.Exception_reader_thread + ex.StackTrace);
							Stop();
							m_comm.Driver.DDK.Disconnect();
						}
						catch (Exception ex2) {
							try {
								// Same event-log fallback as in the writer, tagged "(Read2)" to
								// tell it apart from the end-of-file path tagged "(Read1)".
								if (!EventLog.SourceExists("CmDDKHost")) EventLog.CreateEventSource("CmDDKHost", "Application");
								EventLog.WriteEntry("CmDDKHost", ex2.Message + "(Read2)" + ex2.StackTrace, EventLogEntryType.Error);
								EventLog.WriteEntry("CmDDKHost", ex.Message, EventLogEntryType.Error);
							}
							catch {
								// We give up...
							}
						}
					}
				}
			}

			/// <summary>
			/// Emulates the dark current spectrum transfer of the dark current test.
			/// </summary>
			/// <returns>True while the dark current test is transferring.</returns>
			private bool EmulateDiagnostics_DCurTransfer(TimeSpan timeSinceStart) {
				// Returns false when the mode is not dark current or the transfer is already done,
				// so the later steps can run.
				if (m_comm.Driver.Diagnostics.DiagnosticMode != DAD3000_Diagnostics.DiagnosticModes.DarkCurrent) {
					return false;
				}
				if (!m_comm.m_diagDarkCurrentTransfer) {
					return false;
				}
				// Until 8 s after Diagnostic.Run the method returns true without output, holding
				// back the other steps.
				if (timeSinceStart.TotalSeconds >= 8) {
					int options = m_comm.Driver.Diagnostics.CurrentTestOptions;
					// The UV spectrum wins when both lamps are on; with neither lamp on, the
					// no-lamp spectrum is used.
					int[] darkSpec = m_comm.DemoDarkSpecNone;
					if (m_comm.Driver.Main.m_prop_UVLamp.Value == 1) {
						darkSpec = m_comm.DemoDarkSpecUV;
					}
					else if (m_comm.Driver.Main.m_prop_VISLamp.Value == 1) {
						darkSpec = m_comm.DemoDarkSpecVIS;
					}
					// Option bit 1 saves the spectrum through the driver's SpecWriter.
					if ((options & 1) != 0) {
						// A fresh array sized to the chosen spectrum is assigned before copying,
						// so the SpecWriter holds its own copy rather than the demo array.
						m_comm.Driver.Main.SpecWriter.DataPoints = new int[darkSpec.Length];
						darkSpec.CopyTo(m_comm.Driver.Main.SpecWriter.DataPoints, 0);
						m_comm.Driver.Main.SpecWriter.Save();
					}
					// The minimum starts above every value in the demo dark spectra, so the first
					// point replaces it.
					int minimum = 1000000;
					int maximum = 0;
					foreach (int point in darkSpec) {
						if (point < minimum) {
							minimum = point;
						}
						if (point > maximum) {
							maximum = point;
						}
					}
					// The result carries the minimum and maximum of the chosen spectrum.
					string result = string.Format("~Diagnostic.Result=1,0,{0:D},{1:D},1", minimum, maximum);
					m_comm.Driver.OnTextModeResponse(result);
					// Bits 16 and 32 switch VIS and UV back on and restart the lamp-wait clock
					// that EmulateDiagnostics_LampWait measures from.
					if ((options & 16) != 0) {
						m_comm.Driver.OnTextModeResponse("~VISLamp=1");
						m_comm.m_waitForLampsTime = DateTime.Now;
					}
					if ((options & 32) != 0) {
						m_comm.Driver.OnTextModeResponse("~UVLamp=1");
						m_comm.m_waitForLampsTime = DateTime.Now;
					}
					// Cleared so later passes skip this step; the method returns true one last
					// time on this pass.
					m_comm.m_diagDarkCurrentTransfer = false;
				}
				return true;
			}

			/// <summary>
			/// Emulates the wait for the lamps to warm up.
			/// </summary>
			/// <returns>True while waiting for the lamps.</returns>
			private bool EmulateDiagnostics_LampWait() {
				// A positive LampWait from the driver means a wait is pending, and the method
				// returns true for as long as the driver keeps it positive.
				int lampWait = m_comm.Driver.Diagnostics.LampWait;
				if (lampWait > 0) {
					TimeSpan waited = DateTime.Now - m_comm.m_waitForLampsTime;
					// Once the full wait has elapsed, zero is reported and m_readModeStartTime and
					// m_demoCurrentFrameTime are set to now, so the timed device results count
					// from lamp readiness.
					if (waited.TotalSeconds >= lampWait) {
						m_comm.Driver.OnTextModeResponse("~Diagnostic.Lamp.Wait=0");
						m_comm.m_readModeStartTime = m_comm.m_demoCurrentFrameTime = DateTime.Now;
					}
					else if (waited.TotalSeconds > 10) {
						lampWait -= (int)waited.TotalSeconds;
						m_comm.Driver.OnTextModeResponse("~Diagnostic.Lamp.Wait=" + lampWait.ToString(CultureInfo.InvariantCulture));
						m_comm.m_waitForLampsTime += waited;
					}
					return true;
				}
				return false;
			}

			/// <summary>
			/// Emulates the results of the running diagnostic test.
			/// </summary>
			private void EmulateDiagnostics_DeviceResponse(TimeSpan timeSinceStart) {
				// Nothing here changes the mode or stage, so once a threshold has passed the
				// results are sent on every pass until the driver's handling of the Run reply
				// moves the stage away from Running.
				int options = m_comm.Driver.Diagnostics.CurrentTestOptions;
				switch (m_comm.Driver.Diagnostics.DiagnosticMode) {
				case DAD3000_Diagnostics.DiagnosticModes.DarkCurrent:
					// After 8 s: bit 16 adds two results, and bit 32 adds two more and ends with a
					// stray-light error instead of OK.
					if (timeSinceStart.TotalSeconds > 8) {
						if ((options & 16) != 0) {
							m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=1,1,378,1");
							m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=1,2,287,1");
						}
						if ((options & 32) != 0) {
							m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=1,3,11878,0");
							m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=1,4,234,1");
							m_comm.Driver.OnTextModeResponse("~Diagnostic.Run=!diagnostic,2,2059,\"Test 'Stray light UV to VIS' - spectral limit violation.\",S,\"Stray light UV to VIS\"");
							return;
						}
						m_comm.Driver.OnTextModeResponse("~Diagnostic.Run=OK");
					}
					break;
				case DAD3000_Diagnostics.DiagnosticModes.Intensity:
					// After 15 s, the intensity results depend on which lamps the driver reports
					// as on.
					if (timeSinceStart.TotalSeconds > 15) {
						bool uvOn = m_comm.Driver.Main.m_prop_UVLamp.Value == 1;
						bool visOn = m_comm.Driver.Main.m_prop_VISLamp.Value == 1;
						// With option bit 1 the spectrum is saved. The array is sized from the UV
						// spectrum, so with both lamps off it is saved as zeros under the previous
						// comment.
						if ((options & 1) != 0) {
							m_comm.Driver.Main.SpecWriter.DataPoints = new int[m_comm.DemoIntensitySpecUV.Length];
							if (uvOn) {
								if (visOn) {
									// With both lamps on, the two spectra are summed point by
									// point, which requires the VIS array to be at least as long
									// as the UV one.
									for (int i = 0; i < m_comm.DemoIntensitySpecUV.Length; i++) {
										m_comm.Driver.Main.SpecWriter.DataPoints[i] = m_comm.DemoIntensitySpecUV[i] + m_comm.DemoIntensitySpecVIS[i];
									}
									m_comm.Driver.Main.SpecWriter.Comment = "Lamps: UV=On VIS=0n";
								}
								else {
									m_comm.DemoIntensitySpecUV.CopyTo(m_comm.Driver.Main.SpecWriter.DataPoints, 0);
									m_comm.Driver.Main.SpecWriter.Comment = "Lamps: UV=On VIS=0ff";
								}
							}
							else if (visOn) {
								m_comm.DemoIntensitySpecVIS.CopyTo(m_comm.Driver.Main.SpecWriter.DataPoints, 0);
								m_comm.Driver.Main.SpecWriter.Comment = "Lamps: UV=Off VIS=0n";
							}
							m_comm.Driver.Main.SpecWriter.Save();
						}
						// With UV on the test ends with OK and three or six results depending on
						// VIS; with VIS alone it ends with a 400..500 nm limit error; with neither
						// lamp OK is sent with no results.
						if (uvOn) {
							m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=2,0,1078,30396,17089,1");
							m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=2,1,28270,63651,44698,1");
							m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=2,2,15858,39318,25823,1");
							if (visOn) {
								m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=2,3,2036,22936,15690,1");
								m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=2,4,5188,7922,6734,1");
								m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=2,5,5561,15397,11251,1");
							}
							else {
								m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=2,3,1089,22936,15654,1");
							}
							m_comm.Driver.OnTextModeResponse("~Diagnostic.Run=OK");
							return;
						}
						if (visOn) {
							m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=2,4,821,5635,2817,0");
							m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=2,5,5561,15397,11251,1");
							m_comm.Driver.OnTextModeResponse("~Diagnostic.Run=!diagnostic,2,2059,\"Test 'Intensity 400..500 nm' - spectral limit violation.\",S,\"Intensity 400..500 nm\"");
							return;
						}
						m_comm.Driver.OnTextModeResponse("~Diagnostic.Run=OK");
					}
					break;
				case DAD3000_Diagnostics.DiagnosticModes.HoValidation:
					// The Holmium results come 45 s after the start time.
					if (timeSinceStart.TotalSeconds > 45) {
						bool uvOn = m_comm.Driver.Main.m_prop_UVLamp.Value == 1;
						if (options != 0) {
							int count = m_comm.DemoHoValidationSpecNm.Length;
							// rangeCount is the number of 10-unit steps in the SpecWriter range,
							// both ends included: a minimum of 2000 and a maximum of 3000 give 101
							// points.
							int rangeCount = (m_comm.Driver.Main.SpecWriter.WavelengthMaximum - m_comm.Driver.Main.SpecWriter.WavelengthMinimum) / 10 + 1;
							if (rangeCount < count) {
								count = rangeCount;
							}
							// Index 0 of DemoHoValidationSpecNm stands for a minimum of 1900, so
							// 2000 starts at index 10; lower minimums start at 0.
							int start = m_comm.Driver.Main.SpecWriter.WavelengthMinimum / 10 - 190;
							if (start < 0) {
								start = 0;
							}
							// The count is clipped so reading stops at the end of the array, and
							// it becomes 0 when start lies past the end.
							if (start + count > m_comm.DemoHoValidationSpecNm.Length) {
								count = Math.Max(0, m_comm.DemoHoValidationSpecNm.Length - start);
							}
							m_comm.Driver.Main.SpecWriter.DataPoints = new int[count];
							for (int i = 0; i < count; i++) {
								m_comm.Driver.Main.SpecWriter.DataPoints[i] = m_comm.DemoHoValidationSpecNm[start++];
							}
							bool visOn = m_comm.Driver.Main.m_prop_VISLamp.Value == 1;
							// The saved comment records the lamp states, for example "Lamps:
							// UV=Off VIS=On".
							StringBuilder comment = new StringBuilder("Lamps: UV=", 32);
							comment.Append(uvOn ? "On" : "Off");
							comment.Append(" VIS=");
							comment.Append(visOn ? "On" : "Off");
							m_comm.Driver.Main.SpecWriter.Comment = comment.ToString();
							m_comm.Driver.Main.SpecWriter.Save();
						}
						// With the UV lamp on, the first result's last field becomes 0 and the
						// final reply below becomes a Holmium-line error.
						if (uvOn) {
							m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=3,0,0,0");
						}
						else {
							m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=3,0,0,1");
						}
						m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=3,1,36130,1");
						m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=3,2,41877,1");
						m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=3,3,44608,1");
						m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=3,4,45341,1");
						m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=3,5,53643,1");
						m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=3,6,63756,1");
						// Exact option values are compared, not bits: 49 and 113 add results 7 and
						// 8, and 81 and 113 add results 9 and 10, so 113 adds all four.
						if (options == 49 || options == 113) {
							m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=3,7,65617,1");
							m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=3,8,-9,1");
						}
						if (options == 81 || options == 113) {
							m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=3,9,6,1");
							m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=3,10,421,1");
						}
						if (uvOn) {
							m_comm.Driver.OnTextModeResponse("~Diagnostic.Run=!diagnostic,2,2033,\"Holmium line not found\"");
							return;
						}
						m_comm.Driver.OnTextModeResponse("~Diagnostic.Run=OK");
					}
					break;
				case DAD3000_Diagnostics.DiagnosticModes.Slit:
					// After 30 s the slit test reports one result and OK.
					if (timeSinceStart.TotalSeconds > 30) {
						m_comm.Driver.OnTextModeResponse("~Diagnostic.Result=4,0,5,1");
						m_comm.Driver.OnTextModeResponse("~Diagnostic.Run=OK");
					}
					break;
				default:
					// Other modes produce no output.
					return;
				}
			}
		}

		/// <summary>
		/// Writer and its thread, created by Connect and joined by Disconnect.
		/// </summary>
		private PDAWriter m_writer;
		private Thread m_writerThread;

		/// <summary>
		/// Reader and its thread, created by Connect and joined by Disconnect after the writer.
		/// </summary>
		private PDAReader m_reader;
		private Thread m_readerThread;
		/// <summary>
		/// Base time for both replay timing and the diagnostic thresholds; set by Run=3D,
		/// Diagnostic.Run and the end of a lamp wait.
		/// </summary>
		private DateTime m_readModeStartTime;
		/// <summary>
		/// Time of the last real or fabricated SEB frame.
		/// </summary>
		private DateTime m_lastSEBPackageTime;
		/// <summary>
		/// Demo file stream and its BinaryReader, opened by Run=3D and closed by CleanupDemoReader,
		/// both under the lock.
		/// </summary>
		private FileStream m_demoFile;
		private BinaryReader m_demoReader;
		/// <summary>
		/// Timestamp of the file's first frame; replay offsets are measured from it.
		/// </summary>
		private DateTime m_demoFirstFrameTime;
		/// <summary>
		/// Timestamp of the next frame to emit, including the loop shift.
		/// </summary>
		private DateTime m_demoCurrentFrameTime;
		/// <summary>
		/// Shift added to timestamps once the file has wrapped.
		/// </summary>
		private TimeSpan m_demoLoopOffset;
		/// <summary>
		/// Replay switch, set by Run=3D, cleared by CleanupDemoReader and read by the reader thread
		/// under the lock.
		/// </summary>
		private bool m_demoRead;
		/// <summary>
		/// Pending dark-spectrum transfer, set by SwitchLampsForDiagnostics and cleared by the
		/// reader thread once the spectrum has been sent.
		/// </summary>
		private bool m_diagDarkCurrentTransfer;
		/// <summary>
		/// Start of the current lamp wait.
		/// </summary>
		private DateTime m_waitForLampsTime;
		/// <summary>
		/// DemoDarkData and DemoBaseLine, declared together, are copied into the driver's dark
		/// buffer and its two baseline buffers by Calibrate_External and Validate_External.
		/// </summary>
		long[] DemoDarkData = {   
			15973,15890,16002,15887,15998,15886,15996,15895,15990,15886,15995,
			15883,15994,15884,15992,15883,15991,15881,15993,15881,15996,15884,15995,15884,15991,15880,
			15993,15884,15992,15884,15996,15884,16008,15884,15989,15883,15994,15884,15996,15881,15996,
			15884,15995,15886,15992,15884,15996,15881,15990,15882,15994,15880,15994,15880,15989,15882,
			15993,15883,15993,15877,15991,15877,15989,15880,15988,15876,15988,15875,15986,15875,
			15985,15873,15985,15872,15985,15873,15983,15871,15984,15870,15986,15873,15984,15870,15981,	
			15870,15983,15867,15986,15866,15981,15869,15981,15873,15977,15868,15984,15864,15981,15869,
			15984,15870,15980,15870,16003,15868,15980,15866,15981,15871,15982,15868,15977,15868,15977,	
			15866,15977,15868,15977,15864,15979,15868,15975,15867,15980,15868,15978,15866,15978,15864,
			15978,15866,15978,15864,15976,15866,15974,15862,15974,15859,15970,15858,15972,15862,15974,		
			15864,15970,15860,15973,15861,15970,15859,15974,15859,15971,15859,15969,15859,15968,15857,
			15971,15860,15971,15914,15968,15859,15969,15872,15970,15861,15973,15861,15971,15858,15968,		
			15859,15965,15858,15966,15857,15972,15860,15970,15857,15965,15856,15974,15855,15966,15858,
			15968,15857,15968,15858,15966,15855,15964,15853,15963,15858,15965,15855,15965,15859,15965,
			15853,15965,15851,15965,15852,15962,15852,15965,15850,15964,15850,15963,15851,15961,15850,
			15960,15851,15962,15849,15960,15851,15961,15850,15959,15851,15957,15848,15959,15849,15960,
			15850,15957,15856,15953,15847,15958,15849,15958,15847,15960,15848,15956,15846,15958,15846,
			15958,15847,15958,15853,15959,15847,15956,15848,15956,15846,15960,15847,15953,15846,15958,
			15845,15952,15842,15951,15843,15954,15842,15958,15845,15956,15843,15950,15841,15952,15842,	
			15952,15851,15956,15842,15954,15844,15948,15842,15948,15840,15953,15837,15965,15838,15949,
			15839,15947,15839,15950,15838,15952,15838,15949,15871,15946,15838,15945,15839,15947,15843,	
			15949,15839,15952,15834,15944,15833,15948,15834,15946,15833,15946,15835,15946,15834,15948,
			15836,15949,15839,15948,15836,15946,15835,15947,15832,15943,15832,15948,15835,15947,15834,
			15945,15834,15944,15835,15943,15835,15947,15838,15947,15834,15944,15834,15943,15831,15945,
			15831,15953,15847,15946,15830,15954,15828,15943,15826,15942,15830,15944,15831,15946,15833,
			15944,15829,15942,15829,15944,15833,15946,15835,15944,15831,15942,15834,15942,15829,15945,
			15834,15947,15833,15948,15834,15944,15833,15945,15834,15948,15833,15946,15834,15943,15833,
			15944,15829,15943,15828,15947,15832,15943,15833,15944,15833,15942,15830,15942,15831,15944,
			15833,15949,15832,15940,15830,15944,15827,15943,15830,15944,15831,15945,15832,15944,15828,
			15942,15828,15942,15830,15946,15827,15949,15830,15941,15827,15941,15828,15942,15830,15942,
			15831,15943,15832,15939,15829,15956,15822,15938,15827,15941,15828,15939,15823,15938,15822,
			15939,15823,15937,15832,15938,15825,15938,15825,15933,15825,15933,15821,15935,15824,15941,
			15824,15935,15824,15935,15824,15932,15821,15935,15823,15934,15823,15935,15821,15936,15824,
			15938,15824,15932,15821,15936,15823,15935,15822,15936,15835,15933,15824,15937,15821,15939,
			15822,15934,15821,15936,15823,15935,15819,15934,15820,15935,15818,15933,15817,15937,15820,	
			15935,15821,15938,15821,15933,15818,15933,15819,15933,15820,15935,15819,15937,15855,15932,
			15823,15936,15820,15934,15819,15936,15817,15955,15820,15935,15822,15934,15817,15930,15819,
			15933,15819,15934,15820,15932,15818,15937,15820,15933,15814,15933,15820,15933,15821,15936,
			15822,15933,15819,15936,15821,15931,15820,15933,15819,15935,15822,15934,15818,15932,15830,
			15949,15822,15934,15817,15932,15822,15932,15817,15932,15818,15935,15818,15935,15828,15930,	
			15817,15928,15820,15932,15819,15932,15818,15933,15819,15926,15816,15929,15819,15929,15816,
			15928,15815,15932,15814,15928,15817,15929,15816,15930,15815,15932,15816,15929,15818,15925,
			15817,15926,15812,15928,15812,15928,15814,15926,15816,15923,15814,15924,15814,15927,15811,
			15936,15813,15926,15816,15921,15815,15925,15818,15925,15815,15924,15813,15925,15815,15921,
			15814,15924,15818,15923,15811,15922,15812,15923,15812,15923,15816,15923,15817,15925,15814,
			15923,15813,15925,15812,15923,15814,15927,15810,15922,15813,15926,15814,15926,15814,15926,
			15814,15924,15814,15922,15812,15925,15813,15925,15816,15927,15815,15921,15812,15927,15810,
			15925,15809,15926,15815,15924,15842,15923,15813,15923,15811,15925,15813,15920,15815,15925,
			15812,15921,15814,15923,15808,15921,15813,15926,15813,15926,15815,15922,15811,15920,15810,
			15922,15810,15923,15815,15945,15812,15923,15811,15923,15811,15921,15813,15925,15812,15924,
			15814,15925,15810,15919,15810,15920,15811,15923,15812,15925,15814,15923,15813,15921,15812,
			15922,15810,15926,15812,15926,15811,15922,15814,15929,15809,15923,15814,15928,15822,15928,
			15816,15935,15814,15923,15814,15934,15814,15929,15818,15931,15814,15927,15814,15927,15812,
			15927,15815,15929,15815,15928,15814,15924,15813,15928,15836,15923,15815,15924,15814,15928,
			15817,15927,15813,15921,15812,15920,15813,15925,15815,15930,15816,15925,15815,15923,15810,
			15929,15814,15927,15814,15927,15812,15926,15821,15923,15811,15923,15813,15923,15810,15928,
			15816,15924,15816,15924,15814,15924,15813,15930,15811,15925,15812,15921,15810,15923,15813,
			15919,15809,15920,15806,15924,15809,15923,15813,15922,15809,15923,15812,15924,15805,15920,
			15808,15919,15813,15919,15813,15924,15811,15921,15809,15924,15810,15923,15810,15920,15811,
			15922,15810,15920,15811,15921,15808,15920,15810,15922,15813,15916,15808,15922,15808,15921,
			15808,15917,15807,15918,15809,15916,15807,15921,15804,15917,15808,15917,15808,15919,15809,
			15918,15807,15917,15806,15919,15805,15920,15811,15925,15811,15921,15809,15919,15808,15921,
			15807,15923,15809,15919,15808,15919,15818,15919,15806,15918,15809,15921,15844,15920,15817,
			15922,15809,15922,15806,15917,15806,15919,15808,15923,15810,15920,15812,15918,15806,15918,
			15805,15923,15806,15922,15810,15922,15805,15922,15811,15917,15806,15921,15806,15920,15808,
			15918,15811,15924,15808,15919,15805,15918,15806,15916,15804,15918,15829,15922,15809,15917,
			15807,15914,15804,15915,15807,15918,15805,15917,15804,15916,15803,15932,15805,15917,15806,
			15916,15806,15914,15816,15918,15805,15915,15803,15920,15817,15917,15805,15915,15804,15916,
			15805,15915,15804,15915,15803,15914,15803,15917,15805},
											DemoBaseLine = {
			29504,32791,36760,40558,44453,47622,50091,51285,51589,50933,49987,48679,47688,46771,
			46370,46156,46545,47124,48369,49798,51867,54093,56915,59800,63111,66240,69393,71921,73939,
			74812,74826,73633,71617,68803,65794,62420,59353,56383,54094,52070,50802,49843,49553,49416,
			49843,50338,51366,52364,53798,55215,56952,58663,60583,62301,64169,65640,66972,67724,68164,
			67914,67367,66069,64649,62624,60690,58424,56409,54177,52268,50288,48702,47072,45799,44464,
			43489,42446,41785,41019,40583,40056,39858,39523,39493,39323,39427,39403,39637,39743,40077,
			40230,40595,40690,40980,40957,41057,40843,40711,40233,39857,39155,38574,37632,36822,35788,
			34978,33919,33162,32189,31493,30603,29966,29170,28639,27967,27562,27011,26722,26275,26101,
			25740,25663,25378,25342,25123,25168,25012,25114,25022,25181,25141,25338,25345,25594,25642,
			25924,25992,26285,26356,26684,26783,27106,27214,27538,27598,27855,27882,28081,28022,28135,
			27958,27963,27702,27616,27291,27188,26844,26721,26358,26200,25811,25636,25242,25067,24741,
			24541,24183,24049,23708,23579,23262,23172,22873,22807,22524,22471,22212,22168,21924,21904,
			21671,21671,21454,21462,21265,21291,21104,21154,20980,21039,20887,20958,20815,20901,20763,	
			20850,20725,20827,20717,20838,20731,20843,20735,20850,20755,20867,20765,20892,20783,20899,
			20790,20914,20831,20967,20866,20984,20868,20969,20841,20928,20796,20869,20722,20790,20623,
			20673,20486,20499,20309,20349,20183,20229,20043,20069,19869,19895,19707,19733,19551,19571,
			19378,19402,19206,19232,19037,19066,18879,18910,18720,18762,18584,18647,18495,18573,18434,	
			18499,18344,18407,18233,18201,17527,16875,16292,16301,16187,16344,16355,16767,17124,17737,
			18064,18428,18403,18546,18419,18525,18411,18498,18357,18421,18272,18333,18193,18278,18170,
			18280,18131,18178,18030,18138,18074,18264,18201,18330,18163,18229,18103,18213,18144,18349,
			18329,18477,18319,18348,18211,18253,18127,18231,18149,18307,18272,18425,18282,18307,18109,
			18213,18141,18279,18158,18238,18119,18256,18198,18345,18220,18279,18116,18201,18079,18178,	
			18051,18147,18044,18183,18140,18348,18326,18461,18308,18341,18156,18197,18004,18043,17906,
			18023,17923,18061,18030,18240,18132,18107,17811,17808,17711,17870,17740,17801,17635,17733,
			17591,17685,17535,17630,17481,17591,17538,17719,17629,17721,17577,17666,17518,17590,17460,
			17556,17411,17482,17342,17435,17303,17382,17230,17306,17160,17236,17085,17181,17073,17188,
			17067,17176,17081,17223,17120,17219,17077,17158,17007,17069,16930,17051,16990,17162,17090,
			17204,17036,17067,16890,16959,16802,16856,16692,16776,16656,16781,16700,16840,16736,16851,
			16753,16871,16742,16832,16716,16832,16724,16845,16745,16871,16760,16863,16737,16845,16762,	
			17053,17443,18143,18111,17846,17109,16912,16726,16812,16694,16793,16668,16769,16655,16767,
			16661,16782,16640,16770,16686,16801,16662,16745,16643,16780,16668,16784,16682,16814,16725,
			16825,16698,16786,16656,16755,16644,16736,16606,16709,16591,16701,16574,16679,16564,16663,
			16535,16627,16503,16608,16478,16576,16460,16571,16451,16550,16429,16545,16425,16513,16383,
			16479,16361,16470,16358,16479,16376,16467,16349,16452,16336,16457,16356,16487,16381,16489,
			16358,16455,16338,16465,16382,16525,16431,16551,16422,16515,16372,16472,16372,16514,16414,
			16522,16397,16510,16400,16520,16412,16528,16416,16536,16450,16504,16373,16485,16400,16549,
			16434,16519,16361,16469,16327,16454,16366,16492,16377,16468,16343,16459,16355,16470,16346,
			16440,16308,16416,16303,16444,16371,16521,16411,16501,16371,16488,16390,16517,16412,16532,
			16440,16601,16562,16755,16753,17016,17075,17329,17332,17501,17405,17521,17476,17728,17751,
			17860,17675,17769,17784,18131,18159,18189,17899,17879,17842,18237,18474,18684,18330,17947,
			17487,17612,17699,17921,17728,17707,17528,17619,17431,17359,17071,17071,16880,16964,16893,	
			17182,17260,17426,17248,17252,17071,17110,16904,16938,16823,16995,16980,17151,17076,17178, 
			17012,17084,16937,17064,16977,17055,16880,16939,16826,16960,16837,16923,16745,16815,16668,
			16769,16685,16793,16666,16723,16578,16668,16556,16680,16586,16690,16551,16614,16470,16551,
			16426,16501,16365,16466,16344,16425,16299,16403,16328,16466,16361,16464,16326,16401,16258,
			16345,16227,16325,16187,16289,16176,16288,16168,16259,16129,16226,16099,16201,16083,16189,
			16076,16194,16092,16211,16094,16193,16072,16176,16063,16170,16040,16147,16024,16132,16016,
			16124,16043,16120,16007,16114,15998,16106,15992,16110,16027,16160,16054,16149,16021,16120,
			16009,16133,16033,16148,16036,16188,16819,19973,23865,25642,24075,20627,16756,16172,16034,
			16140,15987,16087,15972,16088,15977,16091,15983,16096,15991,16107,15998,16102,15985,16090,
			15976,16085,15979,16091,15985,16103,16005,16143,16061,16180,16054,16135,16008,16122,16019,
			16139,16018,16124,16021,16148,16042,16168,16065,16177,16066,16162,16041,16152,16022,16134,
			16046,16202,16115,16248,16136,16232,16097,16192,16065,16164,16039,16152,16048,16174,16074,
			16196,16083,16191,16073,16173,16069,16146,16033,16146,16059,16203,16111,16221,16085,16163,
			16040,16136,16017,16127,16027,16158,16054,16163,16046,16148,16037,16165,16078,16242,16186,
			16333,16222,16311,16188,16281,16172,16286,16173,16269,16142,16253,16151,16271,16170,16272,
			16146,16231,16098,16195,16072,16192,16095,16211,16104,16206,16093,16199,16087,16193,16071,
			16181,16065,16183,16081,16206,16111,16234,16119,16216,16093,16209,16108,16226,16130,16248,
			16162,16283,16167,16263,16134,16249,16157,16294,16187,16287,16160,16259,16143,16239,16105,
			16202,16095,16223,16115,16206,16061,16139,16026,16142,16027,16130,16009,16114,16007,16120,
			16010,16117,16018,16140,16022,16132,16027,16159,16079,16205,16096,16194,16070,16164,16053,
			16171,16069,16186,16081,16198,16104,16241,16159,16293,16189,16286,16154,16260,16161,16290,	
			16180,16262,16116,16182,16059,16181,16096,16240,16188,16258,16122,16175,16017,16110,16007,
			16153,16077,16206,16091,16201,16090,16200,16072,16152,16016,16115,15999,16108,15977,16081,
			15959,16065,15949,16067,15961,16077,15983,16114,16009,16120,16001,16117,16021,16138,16019,
			16119,15996,16102,15976,16076,15959,16075,15989,16086,15979,16097,15996,16107,15989,16083,
			15959,16057,15941,16052,15938,16047,15938,16085,15984,16119,16012,16104,15963,16043,15933,
			16037,15934,16048,15935,16044,15938,16036,15922,16031,15918,16024,15911,16023,15914,16029,
			15912,16023,15920,16050,15958};

		/// <summary>
		/// Copied into the driver's hoSp buffer by the external calibration and validation.
		/// </summary>
		long[] DemoHolmiumData = {
			15984,15900,16012,15897,16009,15897,16007,15905,16000,15897,16004,15894,16004,15894,
			16004,15894,16001,15892,16005,15892,16006,15895,16005,15894,16001,15892,16002,15894,
			16004,15893,16006,15894,16018,15893,16001,15894,16004,15894,16007,15893,16006,15896,
			16006,15897,16002,15894,16006,15893,16001,15891,16005,15892,16003,15892,16000,15892,
			16005,15896,16003,15889,16001,15888,16000,15892,15998,15888,15998,15888,15998,15886,
			15995,15883,15997,15883,15995,15884,15995,15883,15995,15883,15999,15886,16000,15887,
			16002,15894,16012,15905,16033,15927,16057,15966,16101,16022,16156,16080,16228,16149,
			16303,16231,16388,16322,16477,16410,16583,16487,16637,16558,16705,16624,16760,16672,
			16805,16722,16858,16774,16910,16829,16969,16888,17039,16950,17053,16905,17017,16991,
			17251,17273,17490,17474,17682,17664,17866,17818,17924,17758,17881,17909,18194,18205,
			18452,18529,18837,18876,19111,19117,19334,19320,19515,19465,19620,19536,19653,19533,
			19636,19503,19584,19440,19501,19336,19386,19213,19259,19140,19131,18962,19013,18851,
			18888,18725,18785,18621,18684,18525,18591,18440,18505,18360,18433,18291,18375,18234,
			18315,18182,18265,18136,18235,18105,18205,18090,18195,18083,18193,18082,18189,18081,
			18197,18087,18201,18088,18184,18049,18116,17988,18112,18059,18225,18141,18270,18174,
			18305,18221,18352,18247,18367,18258,18368,18250,18345,18223,18325,18202,18288,18143,
			18223,18089,18172,18044,18134,18012,18093,17947,18020,17874,17948,17796,17852,17684,
			17695,17471,17417,17072,16907,16611,16720,16744,17005,16987,17145,17060,17199,17114,
			17245,17143,17243,17117,17215,17096,17166,16750,16399,16055,16117,16006,16143,16103,
			16385,16565,16987,17127,17353,17281,17401,17264,17361,17244,17346,17222,17305,17165,
			17239,17113,17216,17123,17248,17125,17201,17073,17184,17109,17270,17194,17340,17178,
			17270,17153,17265,17183,17352,17299,17431,17291,17353,17245,17300,17182,17291,17200,
			17344,17282,17415,17285,17344,17179,17289,17204,17330,17208,17298,17176,17293,17199,
			17315,17180,17251,17105,17195,17064,17136,16976,17048,16928,17070,17033,17244,17223,
			17377,17258,17324,17156,17219,17062,17140,17029,17161,17071,17209,17159,17336,17232,
			17257,17031,17069,16970,17112,16989,17069,16925,17020,16882,16981,16829,16922,16768,
			16856,16746,16850,16672,16644,16342,16274,16018,16052,15918,16043,15965,16131,16095,
			16292,16254,16401,16287,16358,16197,16267,16129,16247,16169,16326,16250,16384,16272,
			16353,16185,16239,16083,16184,16086,16218,16140,16296,16248,16441,16406,16573,16465,
			16556,16425,16524,16397,16479,16340,16435,16316,16435,16340,16468,16359,16471,16369,
			16493,16374,16480,16373,16492,16387,16505,16398,16516,16401,16503,16378,16483,16383,
			16595,16792,17281,17230,17112,16602,16523,16369,16469,16357,16467,16349,16459,16352,
			16465,16363,16488,16351,16480,16390,16505,16375,16467,16362,16493,16381,16497,16392,
			16518,16422,16526,16404,16501,16376,16477,16369,16467,16343,16447,16334,16446,16324,
			16429,16317,16421,16299,16396,16275,16384,16261,16362,16249,16360,16242,16347,16229,
			16345,16228,16321,16197,16299,16182,16293,16179,16299,16195,16289,16172,16278,16162,
			16282,16173,16297,16188,16297,16167,16268,16143,16259,16155,16276,16157,16262,16126,
			16222,16088,16195,16091,16227,16128,16248,16139,16262,16158,16282,16179,16297,16188,
			16308,16224,16286,16163,16272,16180,16317,16206,16304,16164,16285,16147,16272,16177,
			16300,16186,16285,16166,16283,16178,16295,16175,16276,16149,16259,16145,16277,16192,
			16333,16222,16321,16194,16311,16208,16331,16223,16341,16242,16388,16328,16496,16459,
			16680,16690,16903,16874,17031,16930,17043,16972,17186,17172,17283,17117,17214,17189,
			17472,17467,17525,17282,17295,17230,17542,17685,17882,17604,17351,16984,17101,17136,
			17335,17164,17176,17016,17116,16954,16932,16692,16724,16553,16645,16557,16797,16827,
			16979,16820,16854,16693,16755,16575,16628,16513,16664,16624,16779,16698,16806,16651,
			16737,16597,16719,16629,16716,16559,16632,16520,16649,16531,16626,16464,16545,16407,
			16510,16419,16531,16411,16480,16346,16439,16329,16451,16354,16458,16329,16405,16271,
			16358,16239,16323,16193,16299,16179,16267,16147,16250,16168,16298,16192,16297,16166,
			16250,16116,16209,16094,16196,16063,16167,16054,16165,16049,16143,16018,16117,15994,
			16096,15979,16084,15970,16084,15978,16094,15979,16083,15965,16069,15960,16070,15947,
			16056,15938,16049,15936,16045,15964,16041,15931,16037,15923,16033,15919,16035,15942,
			16068,15959,16059,15939,16041,15931,16052,15950,16065,15952,16083,16415,18673,21473,
			22841,21788,19338,16470,16083,15955,16067,15921,16024,15909,16024,15914,16025,15918,
			16030,15922,16040,15929,16034,15920,16026,15914,16023,15917,16030,15924,16039,15939,
			16069,15980,16096,15976,16065,15940,16057,15951,16067,15950,16056,15952,16076,15967,
			16090,15987,16097,15990,16086,15970,16082,15955,16066,15971,16117,16024,16152,16042,
			16140,16012,16112,15987,16090,15967,16081,15975,16098,15996,16114,16001,16110,15994,
			16097,15997,16077,15963,16075,15983,16119,16025,16135,16003,16089,15971,16069,15953,
			16063,15960,16088,15983,16090,15976,16079,15966,16091,15996,16148,16078,16218,16105,
			16201,16082,16176,16067,16180,16069,16166,16045,16156,16053,16170,16068,16171,16050,
			16144,16014,16115,15992,16111,16012,16126,16017,16122,16009,16115,16002,16111,15991,
			16102,15988,16104,16002,16121,16023,16145,16031,16132,16010,16126,16022,16139,16040,
			16155,16066,16183,16068,16169,16043,16157,16061,16193,16085,16188,16064,16167,16053,
			16149,16023,16123,16015,16139,16031,16125,15991,16074,15962,16078,15964,16070,15950,
			16057,15948,16061,15953,16060,15956,16076,15959,16069,15964,16091,16004,16126,16019,
			16118,15997,16094,15983,16101,15996,16112,16007,16122,16023,16154,16066,16194,16090,
			16189,16061,16170,16066,16192,16083,16170,16037,16108,15989,16106,16017,16154,16097,
			16167,16042,16105,15958,16054,15950,16086,16002,16128,16014,16125,16014,16123,16001,
			16086,15956,16058,15942,16053,15926,16032,15913,16022,15905,16022,15914,16028,15930,
			16059,15953,16063,15945,16060,15961,16079,15959,16061,15940,16049,15926,16027,15912,
			16027,15941,16037,15928,16045,15940,16052,15935,16033,15913,16014,15897,16010,15897,
			16005,15895,16038,15931,16062,15955,16051,15916,16003,15894,15998,15894,16007,15894,
			16006,15898,15998,15884,15992,15880,15988,15875,15988,15878,15993,15876,15987,15881,
			16009,15913};

		/// <summary>
		/// DemoDarkSpecNone, DemoDarkSpecUV and DemoDarkSpecVIS are chosen by lamp state for the
		/// dark-current result; the minimum and maximum of the chosen one are reported, and it can
		/// also be saved.
		/// </summary>
		int[] DemoDarkSpecNone = {   
			40887,40885,40887,40889,40885,40879,40882,40887,40884,40886,40885,
			40884,40879,40885,40877,40876,40882,40877,40873,40878,40880,40877,40881,40884,40877,40881,
			40883,40877,40879,40885,40867,40872,40884,40886,40878,40882,40886,40881,40876,40879,40875,	
			40875,40878,40876,40872,40874,40877,40869,40870,40873,40872,40871,40876,40877,40870,40871,
			40877,40873,40868,40877,40877,40869,40875,40874,40869,40888,40881,40870,40866,40870,40870,		
			40865,40867,40871,40866,40862,40867,40866,40861,40865,40869,40866,40864,40871,40869,40864,
			40867,40869,40866,40872,40871,40869,40865,40869,40874,40863,40859,40863,40861,40858,40864,
			40865,40861,40861,40861,40859,40857,40856,40866,40866,40860,40865,40868,40864,40861,40868,		
			40867,40861,40863,40868,40866,40862,40863,40862,40865,40865,40862,40865,40856,40857,40860,
			40857,40857,40856,40859,40857,40856,40860,40862,40856,40857,40862,40861,40858,40858,40862,	
			40860,40856,40860,40863,40854,40849,40853,40857,40851,40847,40855,40857,40847,40847,40851,
			40851,40848,40850,40854,40855,40850,40849,40858,40853,40848,40850,40854,40852,40848,40851,		
			40855,40852,40849,40849,40852,40850,40847,40845,40850,40848,40841,40845,40851,40850,40845,
			40848,40849,40849,40847,40846,40849,40850,40847,40848,40850,40854,40852,40844,40845,40843,		
			40841,40841,40840,40842,40843,40840,40839,40845,40844,40840,40843,40843,40844,40841,40838,
			40841,40844,40843,40838,40840,40841,40843,40838,40834,40836,40838,40836,40833,40833,40837,
			40836,40836,40837,40836,40837,40835,40832,40834,40839,40836,40835,40836,40841,40837,40835,
			40835,40836,40839,40838,40832,40828,40830,40829,40829,40825,40826,40829,40829,40827,40825,
			40828,40832,40832,40829,40830,40833,40837,40831,40829,40829,40831,40833,40832,40831,40828,
			40829,40832,40828,40824,40832,40828,40831,40828,40825,40827,40828,40827,40826,40824,40827,
			40834,40833,40830,40830,40827,40833,40831,40829,40828,40830,40827,40825,40824,40823,40822,
			40823,40825,40823,40827,40822,40822,40830,40830,40826,40827,40827,40831,40830,40827,40826,
			40825,40823,40830,40827,40823,40823,40822,40823,40826,40828,40823,40819,40820,40821,40822,
			40825,40823,40823,40825,40823,40826,40825,40822,40822,40823,40823,40827,40823,40818,40819,
			40816,40817,40823,40816,40816,40813,40813,40814,40818,40819,40817,40814,40818,40817,40818,
			40818,40819,40816,40814,40815,40818,40818,40817,40816,40811,40809,40811,40814,40814,40811,
			40810,40809,40814,40813,40815,40816,40814,40811,40812,40812,40813,40816,40813,40814,40813,
			40813,40808,40807,40808,40809,40809,40807,40807,40812,40805,40807,40810,40811,40811,40810,
			40810,40809,40812,40811,40812,40810,40812,40813,40809,40808,40810,40809,40810,40807,40809,
			40808,40809,40807,40809,40813,40813,40813,40812,40816,40811,40810,40811,40816,40813,40815,
			40819,40811,40809,40810,40810,40808,40807,40808,40810,40808,40809,40810,40810,40810,40811,
			40809,40807,40808,40809,40811,40807,40808,40807,40804,40808,40804,40805,40807,40809,40808,
			40808,40807,40807,40810,40809,40813,40810,40808,40810,40810,40810,40812,40811,40815,40814,
			40812,40812,40808,40809,40810,40816,40808,40806,40806,40806,40811,40810,40813,40810,40812,
			40813,40811,40812,40810,40811,40812,40807,40806,40807,40805,40806,40806,40811,40809,40806,
			40808,40811,40811,40808,40809,40808,40807,40807,40809,40805,40807,40808,40805,40802,40800,
			40800,40801,40800,40800,40800,40802,40800,40802,40804,40804,40805,40806,40804,40805,40805,
			40801,40804,40803,40801,40799,40801,40798,40799,40800,40799,40801,40799,40804,40801,40804,
			40806,40802,40803,40802,40805,40803,40806,40807,40800,40800,40799,40800,40798,40800,40797,
			40798,40800,40797,40799,40799,40799,40798,40798,40800,40804,40800,40802,40800,40800,40802,
			40797,40799,40798,40796,40794,40797,40797,40799,40799,40799,40798,40798,40799,40798},
												DemoDarkSpecUV = {   
					41273,41272,41276,41276,41269,41263,41267,41273,41269,41271,41269,41268,41263,41269,
					41261,41260,41266,41262,41258,41263,41264,41262,41266,41270,41262,41267,41268,41262,
					41265,41271,41254,41259,41270,41272,41264,41268,41271,41266,41262,41265,41261,41260,	
					41263,41261,41257,41258,41261,41254,41254,41257,41256,41254,41259,41260,41252,41253,
					41258,41255,41250,41258,41258,41250,41256,41254,41249,41268,41261,41249,41246,41250,
					41249,41244,41246,41249,41244,41240,41245,41244,41240,41243,41247,41244,41242,41249,
					41247,41242,41245,41247,41244,41251,41250,41247,41242,41247,41251,41240,41237,41240,	
					41239,41236,41242,41242,41238,41238,41238,41237,41234,41234,41243,41243,41237,41244,
					41245,41241,41238,41245,41244,41238,41241,41245,41243,41239,41241,41239,41242,41242,	
					41238,41242,41233,41234,41237,41234,41234,41233,41236,41234,41232,41237,41239,41233,
					41234,41239,41238,41235,41235,41239,41236,41233,41237,41240,41231,41226,41230,41234,
					41228,41225,41232,41233,41224,41224,41227,41228,41224,41227,41231,41232,41226,41226,
					41235,41229,41225,41227,41231,41229,41225,41228,41232,41229,41226,41226,41229,41227,
					41224,41222,41227,41225,41218,41222,41227,41227,41221,41225,41225,41226,41224,41223,
					41226,41227,41224,41225,41227,41231,41229,41220,41222,41220,41218,41217,41217,41219,	
					41220,41216,41216,41221,41221,41216,41219,41220,41221,41218,41215,41218,41221,41219,	
					41215,41217,41218,41220,41214,41211,41212,41215,41213,41210,41209,41214,41213,41213,
					41214,41213,41214,41212,41209,41211,41216,41213,41212,41213,41218,41215,41212,41212,	
					41213,41217,41215,41209,41205,41207,41206,41206,41202,41204,41207,41206,41204,41202,
					41205,41209,41209,41206,41207,41210,41214,41208,41206,41206,41208,41211,41208,41208,
					41205,41207,41209,41205,41201,41209,41205,41208,41205,41202,41203,41205,41205,41203,	
					41201,41204,41211,41209,41207,41207,41204,41210,41208,41206,41205,41206,41204,41202,	
					41201,41200,41199,41201,41202,41200,41204,41199,41199,41207,41207,41203,41204,41204,
					41208,41207,41204,41203,41202,41200,41207,41204,41200,41200,41199,41200,41203,41205,
					41200,41196,41197,41198,41199,41202,41200,41201,41202,41200,41203,41202,41199,41199,	
					41200,41200,41205,41201,41195,41197,41194,41195,41203,41194,41194,41190,41190,41191,
					41195,41200,41195,41191,41195,41194,41196,41196,41196,41194,41192,41193,41196,41195,
					41194,41194,41188,41186,41188,41191,41191,41188,41187,41187,41191,41190,41192,41193,
					41191,41188,41190,41189,41191,41193,41190,41192,41190,41191,41186,41185,41185,41187,
					41187,41185,41185,41189,41183,41185,41188,41188,41189,41187,41188,41187,41189,41189,
					41190,41187,41190,41190,41187,41186,41187,41187,41187,41185,41186,41186,41186,41184,	
					41187,41190,41190,41191,41190,41193,41188,41188,41189,41194,41190,41193,41197,41189,	
					41186,41188,41188,41186,41185,41186,41187,41185,41186,41188,41188,41187,41189,41187,
					41185,41185,41187,41188,41185,41185,41185,41182,41186,41182,41183,41185,41187,41186,
					41186,41185,41184,41188,41186,41191,41188,41186,41188,41188,41188,41190,41189,41193,
					41192,41190,41191,41186,41188,41188,41194,41186,41184,41184,41183,41189,41188,41191,	
					41188,41190,41191,41189,41191,41188,41189,41191,41185,41185,41185,41183,41184,41184,	
					41189,41187,41184,41185,41190,41189,41186,41188,41186,41185,41185,41187,41183,41185,
					41186,41183,41180,41178,41178,41178,41178,41178,41178,41180,41178,41180,41182,41182,
					41183,41184,41182,41183,41183,41179,41182,41181,41179,41177,41180,41176,41177,41178,41177,	
					41179,41177,41182,41179,41183,41184,41180,41181,41181,41183,41182,41184,41185,41179,
					41178,41178,41178,41176,41178,41176,41176,41178,41175,41177,41178,41177,41176,41176,
					41178,41182,41178,41180,41178,41178,41180,41175,41177,41176,41174,41172,41175,41175,
					41178,41178,41177,41177,41176,41177,41176},

												DemoDarkSpecVIS = {   
					40902,40900,40902,40904,40900,40894,40897,40903,40899,40901,40900,
					40899,40894,40900,40892,40891,40897,40892,40888,40893,40895,40892,40896,40899,40892,	
					40896,40898,40892,40894,40900,40882,40887,40899,40901,40893,40897,40901,40896,40892,
					40895,40891,40890,40893,40891,40887,40889,40892,40884,40885,40889,40887,40886,40891,	
					40892,40885,40886,40892,40888,40883,40892,40892,40884,40890,40889,40884,40903,40896,
					40885,40881,40885,40884,40880,40882,40885,40880,40876,40881,40881,40876,40880,40884,	
					40881,40879,40886,40884,40879,40881,40884,40881,40887,40886,40884,40880,40884,40889,
					40878,40874,40878,40876,40873,40879,40879,40876,40875,40875,40874,40872,40871,40880,
					40880,40874,40880,40882,40879,40875,40883,40882,40875,40878,40882,40881,40877,40878,	
					40876,40880,40879,40876,40879,40871,40872,40875,40871,40872,40871,40874,40871,40871,	
					40875,40876,40871,40872,40877,40876,40872,40872,40877,40875,40871,40875,40878,40869,
					40864,40867,40872,40866,40862,40869,40871,40862,40862,40865,40866,40862,40865,40868,
					40870,40864,40864,40873,40867,40863,40865,40869,40866,40863,40865,40869,40867,40864,
					40864,40866,40865,40862,40860,40865,40863,40856,40860,40865,40865,40859,40862,40863,
					40864,40862,40861,40864,40865,40862,40862,40865,40869,40866,40858,40859,40858,40856,
					40855,40855,40857,40858,40854,40854,40860,40859,40854,40857,40858,40859,40856,40853,
					40856,40859,40857,40852,40855,40856,40858,40852,40849,40850,40853,40851,40848,40847,
					40852,40851,40851,40852,40851,40852,40850,40847,40849,40854,40851,40850,40850,40856,
					40852,40850,40849,40851,40854,40853,40846,40843,40845,40844,40844,40840,40841,40844,
					40844,40841,40840,40843,40847,40847,40844,40845,40848,40852,40846,40844,40843,40846,
					40848,40846,40846,40843,40844,40847,40843,40838,40847,40843,40846,40843,40839,40841,
					40843,40842,40840,40839,40841,40849,40847,40844,40844,40842,40848,40846,40844,40843,
					40844,40841,40840,40839,40838,40837,40838,40839,40838,40841,40837,40836,40844,40844,
					40841,40841,40842,40846,40844,40842,40841,40840,40838,40845,40841,40837,40837,40837,
					40838,40841,40843,40838,40834,40835,40835,40837,40840,40837,40838,40840,40838,40840,
					40840,40837,40836,40837,40837,40842,40838,40832,40834,40831,40832,40838,40830,40831,
					40828,40828,40829,40832,40834,40832,40829,40833,40832,40833,40833,40834,40831,40829,
					40830,40833,40832,40831,40831,40826,40824,40826,40828,40828,40825,40824,40824,40828,
					40828,40829,40831,40828,40826,40827,40827,40828,40830,40828,40829,40827,40828,40823,
					40822,40822,40824,40824,40822,40822,40826,40820,40821,40825,40825,40826,40824,40825,
					40824,40826,40826,40827,40824,40827,40827,40824,40823,40824,40824,40824,40822,40823,
					40823,40823,40821,40824,40827,40827,40828,40826,40831,40825,40825,40825,40831,40827,
					40830,40834,40825,40823,40825,40825,40823,40822,40823,40825,40822,40823,40825,40825,
					40824,40826,40824,40822,40822,40824,40826,40821,40822,40822,40819,40822,40819,40820,
					40821,40824,40822,40823,40821,40821,40825,40823,40828,40824,40823,40824,40824,40825,	
					40827,40826,40829,40829,40827,40827,40823,40824,40825,40831,40822,40821,40821,40820,	
					40826,40825,40827,40825,40826,40827,40826,40827,40824,40825,40827,40822,40821,40822,
					40820,40820,40821,40826,40823,40820,40822,40826,40826,40823,40824,40823,40822,40822,
					40824,40819,40822,40823,40820,40816,40815,40815,40815,40815,40815,40814,40817,40814,
					40817,40819,40819,40819,40820,40819,40819,40820,40816,40819,40818,40815,40814,40816,
					40813,40814,40814,40814,40816,40813,40819,40815,40819,40821,40817,40818,40817,40819,	
					40818,40820,40821,40815,40814,40814,40815,40812,40815,40812,40813,40815,40812,40814,
					40814,40813,40813,40813,40815,40819,40815,40817,40815,40815,40817,40812,40814,40813,	
					40811,40809,40812,40811,40814,40814,40813,40813,40812,40813,40812};

		/// <summary>
		/// Its length sizes the saved intensity spectrum, and it is summed with
		/// DemoIntensitySpecVIS when both lamps are on.
		/// </summary>
		int[] DemoIntensitySpecUV = {   
			1078,1558,2258,3410,5455,8615,12430,16479,20161,22744,23899,23844,23123,22311,
			21802,21784,22283,23328,24955,27207,30073,33411,37108,40792,44129,46472,47411,46889,45176,	
			42769,40333,38093,36421,35383,34889,34999,35705,37024,38916,41356,44376,47805,51461,55117,
			58629,61376,63083,63630,62859,60998,58230,54923,51480,48108,44997,42235,39887,37983,36447,
			35271,34460,33991,33843,33931,34273,34859,35574,36394,37274,38140,38812,39245,39413,39167,		
			38462,37326,35865,34066,32096,30046,27986,26032,24219,22586,21156,19912,18874,18022,17312,
			16786,16393,16096,15935,15875,15927,16063,16290,16600,16986,17443,17980,18537,19108,19707,
			20257,20748,21191,21505,21725,21820,21734,21554,21243,20819,20274,19689,19046,18363,17666,
			16961,16250,15564,14905,14301,13738,13197,12678,12230,11849,11484,11151,10868,10617,10393,
			10207,10042,9918,9817,9730,9684,9671,9674,9693,9705,9730,9798,9881,9982,10067,10165,	
			10256,10333,10411,10480,10525,10538,10546,10533,10520,10457,10358,10217,10043,9837,9607,
			9356,9108,8842,8560,8275,7983,7875,8055,7837,7607,8056,7708,7442,7260,7075,7215,7067,7038,
			6622,6332,6661,6846,6657,6333,6182,5807,5547,5692,5880,5613,5110,5248,5301,5215,5027,4807,
			4647,4792,4880,5013,5010,4948,5001,5215,5327,5215,5067,5038,5122,5332,5661,5846,5657,5333,	
			5182,5161,5249,5551,5792,5686,5506,5493,5513,5384,5217,5354,5710,5981,6018,5642,5015,4777,	
			4977,4953,4657,4501,4310,4083,4133,4188,3985,3762,3727,3724,3677,3753,4022,4091,3887,3794,
			3797,3676,3489,3386,3352,3274,3147,3047,2998,2978,2989,3078,3285,3400,3187,2798,2602,2783,
			3129,3257,3048,2759,2567,2406,2133,1907,1913,2037,2064,1972,1915,1937,1975,1999,1996,1962,
			1924,1932,2086,2811,4223,4694,3498,2278,2109,2146,2118,2147,2149,1943,1743,1739,1824,1928,
			1967,1942,1940,1904,1796,1728,1725,1717,1664,1598,1544,1539,1575,1553,1496,1467,1442,1399,	
			1368,1370,1366,1321,1257,1199,1148,1139,1190,1248,1236,1184,1147,1110,1087,1128,1210,1247,
			1221,1182,1191,1241,1249,1229,1260,1318,1314,1246,1168,1137,1196,1251,1229,1157,1100,1099,
			1130,1131,1119,1117,1109,1090,1102,1141,1154,1144,1145,1158,1203,1343,1628,2056,2537,2855,
			2990,3183,3485,3670,3801,4106,4385,4462,4662,5195,5639,5135,4192,3860,3804,3620,3729,3736,
			3174,2536,2411,2666,3011,3273,3272,2994,2686,2515,2408,2488,2753,3058,3095,2734,2364,2241,
			2130,2008,1970,2019,2062,2082,2068,1925,1702,1528,1427,1350,1354,1348,1277,1306,1363,1229,
			1024,935,938,921,874,779,687,669,661,608,596,620,599,559,526,485,423,383,395,390,362,356,
			363,368,372,367,375,376,307,2016,8980,16317,11874,2698,211,337,312,322,327,315,313,323,322,
			324,349,368,370,376,372,353,354,373,374,365,367,375,378,372,383,445,533,536,477,443,433,
			430,435,433,439,435,407,397,433,443,426,411,400,397,407,404,397,445,545,589,557,543,549,
			543,545,566,576,573,549,533,543,534,508,485,473,500,581,681,704,644,620,639,658,650,594,
			589,686,742,680,570,503,545,585,506,424,405,435,468,504,567,587,592,623,590,550,612,647,	
			612,651,741,793,782,704,604,543,561,586,573,492,437,552,706,688,563,452,390,348,294,278,
			298,341,420,467,425,363,338,306,261,236,229,244,276,287,269,245,253,300,306,248,214,223};

		/// <summary>
		/// When only the VIS lamp is on, it is copied alone into an array sized by the UV spectrum,
		/// so it must not be longer than that array.
		/// </summary>
		int[] DemoIntensitySpecVIS = {
			10,10,10,10,10,10,10,10,10,10,10,10,9,9,9,9,9,9,9,9,9,10,9,9,9,9,9,9,9,9,	
			9,9,9,9,9,9,9,9,9,9,9,9,9,9,9,8,9,9,9,9,9,10,9,10,10,9,9,9,9,9,9,9,9,9,9,9,9,9,9,10,9,
			9,9,9,9,9,10,9,9,10,10,9,9,9,10,9,10,10,9,9,9,10,9,9,9,10,10,11,11,12,12,13,13,14,
			15,17,17,18,20,22,23,25,26,28,29,31,33,34,36,37,39,40,41,43,44,46,47,49,50,52,53,56,58,
			60,63,65,68,71,75,78,82,87,91,96,102,108,115,122,129,137,145,153,162,171,180,190,199,209,
			220,230,240,249,256,263,270,276,281,286,291,295,299,302,306,312,303,291,282,285,288,283,	
			278,286,291,296,290,302,320,318,318,333,356,363,379,401,426,448,470,496,536,563,587,612,
			638,666,695,725,757,789,824,861,899,937,977,1018,1061,1106,1153,1199,1245,1293,1342,1390,
			1438,1486,1534,1584,1632,1677,1722,1767,1811,1853,1894,1929,1969,2007,2041,2074,2104,2132,
			2160,2186,2213,2237,2259,2281,2302,2322,2344,2366,2387,2408,2428,2449,2472,2493,2514,2538,
			2560,2581,2609,2635,2659,2688,2713,2742,2769,2802,2833,2864,2895,2929,2962,2996,3028,3063,
			3102,3138,3175,3212,3251,3293,3338,3382,3423,3476,3531,3587,3644,3705,3768,3833,3895,3968,
			4040,4114,4195,4275,4359,4445,4535,4635,4734,4833,4938,5043,5150,5260,5376,5487,5607,5730,
			5843,5960,6076,6194,6305,6412,6514,6613,6713,6817,6925,7027,7124,7220,7316,7411,7506,7603,	
			7695,7788,7882,7964,8049,8140,8234,8316,8398,8479,8553,8625,8701,8781,8846,8908,8973,9037,
			9098,9148,9207,9253,9305,9361,9406,9452,9498,9543,9558,9606,9650,9688,9736,9784,9823,9867,
			9906,9949,9986,10025,10069,10103,10133,10165,10203,10231,10251,10277,10298,10325,10346,10357,	
			10380,10399,10415,10424,10432,10435,10440,10438,10443,10446,10434,10431,10418,10411,10397,	
			10364,10311,10309,10350,10367,10359,10360,10350,10336,10341,10328,10328,10323,10315,10301,
			10297,10289,10287,10283,10286,10287,10291,10309,10330,10359,10374,10311,10278,10365,10492,
			10546,10588,10625,10650,10683,10729,10754,10777,10820,10880,10923,10956,11000,11047,11097,
			11146,11193,11236,11292,11346,11390,11447,11490,11526,11572,11623,11666,11707,11757,11808,
			11854,11912,11968,12016,12075,12132,12174,12237,12311,12364,12419,12488,12549,12608,12674,
			12741,12831,12887,12941,13026,13122,13178,13251,13337,13415,13487,13573,13639,13699,13793,
			13882,13968,14070,14156,14245,14339,14412,14489,14592,14683,14755,14839,14927,15003,15099,
			15183,15265,15351,15436,15499,15598,15696,15769,15821,15884,15920,15960,16012,16031,16034,
			16039,16062,16071,16061,16057,16006,15966,15982,15968,15933,15895,15864,15809,15755,15688,
			15626,15556,15474,15406,15307,15209,15144,15063,14981,14894,14808,14728,14631,14553,14474,
			14399,14308,14227,14166,14107,14038,13984,13897,13827,13770,13678,13615,13545,13452,13365,
			13316,13271,13169,13090,13025,12933,12810,12733,12655,12592,12579,12250,11216,11148,11828,
			11939,11802,11670,11576,11543,11487,11383,11270,11184,11145,11151,11187,11206,11185,11111,	
			11015,10931,10859,10789,10713,10620,10559,10493,10425,10342,10264,10226,10184,10121,10050,
			9998,9942,9879};

		//lamp intensity after holmium validation
		int[] DemoHoValidationSpecNm = {
			1719623,2097761,2449849,2751857,2996783,3195968,3356233,3482786,3522665,3566415,
			3648330,3585918,3584563,3615227,3601901,3599616,3608472,3736730,3688046,3693480,3858694,	
			3806024,3828469,3874158,3908135,3930492,3939113,3934228,3917995,3894392,3868002,3839050,	
			3906556,3863689,3800404,3807142,3816177,3831829,3853532,3879956,3910538,3942759,3977871,
			3993590,3947884,4050402,4064757,4069709,4050510,3965316,4027961,4007992,3924157,3896121,
			3802141,3827115,3784233,3841151,3731816,3719022,3801805,3689890,3665472,3598811,3551823,
			3460231,3332924,3207416,3085090,2950643,2824171,2705967,2590928,2486945,2375924,2266556,
			2169207,2072876,1983281,1907562,1843040,1786404,1728321,1663185,1591468,1523316,1464546,
			1418804,1396267,1405426,1393625,1303738,1196939,1118199,1056504,1007633,974274,975893,	
			990034,958735,911375,874073,827280,785848,757203,731612,706545,683001,660878,640405,
			621725,604851,589720,575691,562432,550044,538547,527580,517262,507349,498071,489052,480642,	
			472729,465268,458270,451216,444279,437826,431842,426172,420722,415814,411402,406609,401399,	
			396653,392363,388333,384951,382875,383593,387545,397678,409411,405260,387759,375974,369860,	
			364717,361325,359327,357605,356507,356839,356891,355332,355340,356553,353179,345189,338345,	
			335267,333441,330439,327704,328339,337230,360609,417864,544881,691122,674929,540787,447326,	
			398951,366612,341072,323832,349563,292288,220856,259053,259198,250706,264914,275849,280039,278100,273784,
			273378,273859,272211,276075,275282,271815,273731,271509,264198,257531,254276,252191,249711,
			246021,243042,240603,238770,237126,236214,235230,234088,232721,231347,230179,229072,228179,
			228157,227496,227063,227093,228296,231861,239237,248440,256308,261098,269523,289204,312403,
			320365,302798,274155,252294,243360,245538,248528,244272,233252,223434,216331,210873,208605,	
			209220,209795,208792,209325,211013,215893,223098,234173,254211,286214,352002,512157,820480,
			1221442,1433370,1280279,983137,734705,595095,570133,629655,705122,707134,624270,536838,515334,
			581181,710169,808310,774979,664404,553364,447124,352432,289978,254732,232594
			,219359,215747,218086,220237,221322,221749,217456,207807,196194,187149,183905,  
			185498,191262,199482,209494,225426,215231,196077,193594,200711,199876,191611,184486,	
			176760,166881,160884,158494,155694,153655,150775,148786,148338,147113,145516,144666,144991,
			144699,143533,142898,142171,141859,141620,140276,138613,138223,137849,136814,136190,135959,
			135360,134428,133471,133445,133228,133518,134617,135944,136216,137115,139856,143838,150452,	
			162673,182629,212035,249620,285839,306863,306210,286123,254983,225127,202314,185429,175053,
			170736,170381,171263,168690,160729,150979,142587,136965,133350,128809,123323,118125,113721,
			110857,109573,108705,107667,106763,106422,106082,105477,105921,106619,107182,107126,104931,
			102380,102370,103154,101378,100333,101531,100835,98267,98396,100133,100486,94078,89925,
			94545,95908,93445,96025,96015,91303,89076,92378,95635,95701,94866,92777,89857,89278,90216,
			89310,90404,91326,91606,89243,85191,84415,86738,86135,85282,86037,86561,86046,85403,
			84935,83534,83182,81127,81294,81136,81888,81653,80096,81402,82131,79955,79549,81158,82766,	
			83831,85567,87856,91819,99500,109150,119925,132870,143994,150791,154580,154891,150480,	
			142202,133176,126265,121547,119573,120114,120786,121919,123384,123838,121638,115792,107308,	
			101547,150899,138590,76742,52702,77537,89627,90559,92567,93573,92967,90747,86372,81457,76766,71857,
			66364,61580,58820,56521,54593,53352,52119,50606,50563,50669,50223,49575,48887,48033,48036,	
			48065,46758,45529,45023,44710,44284,43924,43139,42848,42327,41619,41111,41390,40415,39507,	
			39081,38440,38042,37622,36929,36171,36110,35960,34863,33692,33902,34265,33464,33086,32561,	
			31544,31408,30734,30102,29777,29557,29160,28680,28094,27923,27991,27913,26881,25856,25591,	
			25412,25049,24662,23812,23545,24031,23741,22926,21767,20985,21878,21630,20142,19495,19421,	
			19533,18919,18768,18711,17778,17471,17440,16507,15258,16681,16443,15083,15574,16026,15786,	
			14912,14393,13648,13723,13744,24002,16374,9135,12920,14361,15595,13357,11239,11204,11169,
			10830,9315,6238,4430,5074,7065,8625,7651,6998,6743,6446,5743,5754,5637,5366,5347,5243,4514,
			4057,3726,4014,3677,2365,2216,2554,1884};
	}
}
