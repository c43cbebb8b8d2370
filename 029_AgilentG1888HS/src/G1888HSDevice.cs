/*
 * Exposes a headspace sampler as a DDK device. Create builds typed properties, structs and
 * commands and attaches their handlers. OnConnect opens a COM, LAN or demo link and starts a
 * worker thread, and OnDisconnect stops both. Every instrument exchange goes through SendCommand,
 * which pulls any event strings out of a reply and dispatches them before returning the command
 * response. Preflight handlers collect method properties into an HSMethod for each run, check
 * them, and queue a copy when a new sequence starts. The worker thread polls status once per
 * second, takes that method off the queue, downloads it and starts the run once the sampler is
 * READY with the tray at rest; the queue, start trigger, running flags and per-vial abort array
 * are shared between host handlers and that thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Globalization;
using CmHelpers;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Agilent.G1888HS.Properties;


namespace Agilent.G1888HS
{
	//
	// G1888 Headspace Sampler driver code
	//
	//   Responsibilities:
	//	 - Provide properties and methods
	//	 - Talk directly to FIC instrument objects
	//	 - Talk via the G1888HSComm class to the Headspace Sampler
	internal class G1888HSDevice
	{
		//The status update should run once per second
		private const int StatusUpdateInterval = 1000;

		/// <summary>
		/// Names used as named values of the Ready, MHE concentration, vial size, pressure unit and
		/// GC handshake types; the pressure unit and handshake names must match the strings the
		/// configuration supplies, or the setters below ignore them.
		/// </summary>
		public const string StrNotReady = "NotReady";
		public const string StrReady = "Ready";
		public const string StrOff = "Off";
		public const string StrOn = "On";
		public const string Str10ml = "10";
		public const string Str20ml = "20";
		public const string StrkPa = "kPa";
		public const string Strpsi = "psi";
		public const string Strbar = "bar";
		public const string StrNONE = "NONE";
		public const string StrYES_H = "YES_H";
		public const string StrYES_L = "YES_L";
		public const string StrWAIT_H = "WAIT_H";
		public const string StrWAIT_L = "WAIT_L";

		/// <summary>
		/// Six-character opcodes. SendCommand builds the expected reply tag from their first four
		/// characters, so a command shorter than six characters gets no response back, only event
		/// handling.
		/// </summary>
		public const string CmdGlobalReset = "HSCMGR";
		public const string CmdSoftReset = "HSCMR1";
		public const string CmdStopRun = "HSCMSR";
		public const string CmdStartRun = "HSCMST";
		public const string CmdActiveMethod = "HSCMAM";
		public const string CmdConfiguration = "HSCMCF";
		public const string CmdCarouselPosition = "HSCMCP";
		public const string CmdGetCurrentStatus = "HSCMCS";
		public const string CmdEventEnable = "HSCMEE";
		public const string CmdGetIdentification = "HSCMID";
		public const string CmdKeyboardLock = "HSCMKL";
		public const string CmdSampleLifterPosition = "HSCMLS";
		public const string CmdTrayLifterPosition = "HSCMLT";
		public const string CmdMethodChain = "HSCMMC";
		public const string CmdPressureValvePosition = "HSCMPV";
		public const string CmdShutterPosition = "HSCMSH";
		public const string CmdSequenceVentValvePurgeTime = "HSCMSP";
		public const string CmdSampleValvePosition = "HSCMSV";
		public const string CmdMessageText = "HSCMTM";
		public const string CmdTrayPosition = "HSCMTP";
		public const string CmdValvePurge = "HSCMVP";
		public const string CmdVentValvePosition = "HSCMVV";
		public const string CmdParameterIncrement = "HSCMPI";
		public const string CmdPauseRun = "HSCMPR";
		public const string CmdResumeRun = "HSCMRR";

		public const string Blank = " ";
		public const string Comma = ",";
		public const string Semicolon = ";";
		public const string Quotes = "\"";
		public const string CR = "\r";

		/// <summary>
		/// Argument words sent after an opcode; "?" turns a command into a query. The position and
		/// state words also serve as named values, so a reply token such as MOVING maps to an
		/// integer through NamedValues.Find.
		/// </summary>
		public const string ParRequest = "?";
		public const string ParZero = "0";
		public const string ParOne = "1";
		public const string ParTwo = "2";
		public const string ParOn = "ON";
		public const string ParOff = "OFF";
		public const string ParLow = "LOW";
		public const string ParHigh = "HIGH";
		public const string ParDontCare = "X";
		public const string ParConc = "CONC";
		public const string ParDown = "DOWN";
		public const string ParUp = "UP";
		public const string ParClosed = "CLOSED";
		public const string ParOpen = "OPEN";
		public const string ParMid = "MID";
		public const string ParMoving = "MOVING";
		public const string ParErr = "ERR";
		public const string ParFail = "FAIL";
		public const string ParLock = "LOCK";
		public const string ParInit = "INIT";

		public const string StTrayPosUnknown = "Unknown";

		/// <summary>
		/// Event codes compared with the first six characters of each event string in EventHandler.
		/// </summary>
		public const string EvAsynchronousError = "EVHSER";
		public const string EvLastVialInjected = "EVHSLI";
		public const string EvLastVialInHsOven = "EVHSLV";
		public const string EvVialNotFoundInTray = "EVHSNV";
		public const string EvRunStarted = "EVHSRB";
		public const string EvAllRunsCompleted = "EVHSRE";
		public const string EvRunStopped = "EVHSRP";
		public const string EvRunPaused = "EVHSPR";
		public const string EvRunResumed = "EVHSRR";
		public const string EvStatusChanged = "EVHSST";
		public const string EvTimeCurrentVialDropped = "EVHSTD";
		public const string EvStartKeyPressed = "EVHSKT";
		public const string EvStopKeyPressed = "EVHSKS";

		/// <summary>
		/// Reply codes read at index 7 of a response: CmdResponseOK compares two characters with
		/// "OK", and CmdResponseERR compares six characters with these ERR codes.
		/// </summary>
		public const string ErrNoError = "OK";
		public const string ErrMissingParameter = "ERR 10";
		public const string ErrInvalidParameter = "ERR 11";
		public const string ErrInvalidOpcode = "ERR 12";
		public const string ErrInvalidDestination = "ERR 13";
		public const string ErrInvalidState = "ERR 14";

		private const string ErrTrayMotor = "1";
		private const string ErrCarouselMotor = "2";
		private const string ErrShutterMotor = "3";
		private const string ErrExtractorMotor = "4";
		private const string ErrElevatorMotor = "5";
		private const string ErrSampleValveMotor = "6";
		private const string ErrVialNotFoundInOven = "7";
		private const string ErrVialNotLoaded = "8";
		private const string ErrAlarmOvenTemp = "10";
		private const string ErrAlarmLoopTemp = "11";
		private const string ErrAlarmTransferLineTemp = "12";

		/// <summary>
		/// SendCommand searches replies for EventStringSignature to find events that arrived ahead
		/// of or along with a command response.
		/// </summary>
		private const string EventStringSignature = "EVHS";
		private const string ResponseStringSignature = "CMHS";

		/// <summary>
		/// Compared with the first quoted field of the status reply; READY, NOT READY and
		/// STABILIZING drive the Ready property, and RUNNING blocks connect and method download.
		/// </summary>
		public const string StTextReady = "READY";
		public const string StTextNotReady = "NOT READY";
		public const string StTextStabilizing = "STABILIZING";
		public const string StTextRunning = "RUNNING";
		public const string StTextUndetermined = "UNDETERMINED";

		/// <summary>
		/// One bit per method parameter, collected in preflight to detect duplicate assignments.
		/// MethodFlagAll is bits 1 through 16384 (sum 32767) plus 262144 and 524288, giving 819199;
		/// it leaves out the inject, extractions-per-vial and position bits, so the completeness
		/// check does not demand those three.
		/// </summary>
		private const int OvenTempNominalFlag = 1;
		private const int LoopTempNominalFlag = 2;
		private const int TransferLineTempNominalFlag = 4;
		private const int VialSizeFlag = 8;
		private const int ShakingFlag = 16;
		private const int GCCycleTimeFlag = 32;
		private const int VialEquilibrationTimeFlag = 64;
		private const int PressurizationTimeFlag = 128;
		private const int LoopFillTimeFlag = 256;
		private const int LoopEquilibrationTimeFlag = 512;
		private const int InjectTimeFlag = 1024;
		private const int PressurizationEqTimeFlag = 2048;
		private const int StabilizationTimeFlag = 4096;
		private const int SequenceValvePurgeTimeFlag = 8192;
		private const int MultiHsExtractionFlag = 16384;
		private const int ParIncVialEquilibrationStepFlag = 262144;
		private const int ParIncOvenTempStepFlag = 524288;
		private const int InjectCommandFlag = 32768;
		private const int ExtractionsPerVialFlag = 65536;
		private const int PositionFlag = 131072;
		private const int MethodFlagNone = 0;
		private const int MethodFlagAll = 819199;

		private const int MinResponseLength = 6;
		private const int PosUndefined = 100000;
		/// <summary>
		/// Margin added to the summed step times in CheckGCCycleTime; the cycle time must exceed
		/// that total.
		/// </summary>
		private const double GCCycleTimeCheckAddOn = 0.5;
		private const int SoftResetTimeout = 60;
		private const int GlobalResetTimeout = 60;
		private const string SoftResetInProgress = "SOFT RESET";
		private const string GlobalResetInProgress = "GLOBAL RESET";
		/// <summary>
		/// The instrument reports pressures in psi and ConvertPressure divides by these, so 14.5038
		/// psi becomes 1 bar and 1 psi becomes about 6.895 kPa.
		/// </summary>
		private const double ConvertPsiToBar = 14.5038;
		private const double ConvertPsiToKpa = 0.145038;

		/// <summary>
		/// MultiHsExtraction values, equal to the OFF, ON and CONC named values of
		/// m_MultiHsExtractionType; MHE_ON also serves as the "on" value of MHEConcMode.
		/// </summary>
		private const int MHE_OFF = 0;
		private const int MHE_ON = 1;
		private const int MHE_CONC = 2;

		/// <summary>
		/// Size of the abort array: indexes 0 to 70, so vial numbers 1 to 70 index it directly. The
		/// same number is the MOVING code of the tray position value type.
		/// </summary>
		private const int MAXVIALS = 71;

		//private members
		private IG1888HSComm m_HSComm;
		private IDevice m_MyDevice;
		private G1888HSDriver m_HSDriver;
		/// <summary>
		/// True from the moment a link object exists until OnDisconnect; broadcast and preflight
		/// handlers do nothing while it is false.
		/// </summary>
		private bool m_Connected;

		private IStringProperty m_ModelNoProperty;
		private IStringProperty m_SerialNoProperty;
		private IIntProperty m_ReadyProperty;
		private IStringProperty m_ManualCommand;
		private IInjectHandler m_InjectHandler;
		/// <summary>
		/// Fixed loop volume; the inject volume type allows only this value, and OnPfSetVolume
		/// reports any other.
		/// </summary>
		private double m_Volume;
		/// <summary>
		/// Last injection position set by the host. It is compared with vial-not-found events and
		/// used as an index into m_SamplesToAbort when a sample is moved to run.
		/// </summary>
		private int m_Position;
		private IStringProperty m_FirmwareVersion;
		private IStringProperty m_HSStatus;

		/// <summary>
		/// Each struct pairs a nominal property with a value property and returns the value by
		/// default. The temperature values come from the status reply, while the nominals come from
		/// the active method read at connect or from the queued method.
		/// </summary>
		private IStruct m_OvenTemp;
		private IIntProperty m_OvenTempNominal;
		private IIntProperty m_OvenTempValue;
		private IStruct m_LoopTemp;
		private IIntProperty m_LoopTempNominal;
		private IIntProperty m_LoopTempValue;
		private IStruct m_TransferLineTemp;
		private IIntProperty m_TransferLineTempNominal;
		private IIntProperty m_TransferLineTempValue;

		private IIntProperty m_Shaking;
		private IIntProperty m_FirstVial;
		private IIntProperty m_LastVial;
		private IIntProperty m_ExtractionsPerVial;
		private IDoubleProperty m_GCCycleTime;
		private IDoubleProperty m_VialEquilibrationTime;
		private IDoubleProperty m_PressurizationTime;
		private IDoubleProperty m_PressurizationEqTime;
		private IDoubleProperty m_LoopFillTime;
		private IDoubleProperty m_LoopEquilibrationTime;
		private IDoubleProperty m_InjectTime;
		private IIntProperty m_MultiHsExtraction;
		private IIntProperty m_MHEConcMode;
		private IIntProperty m_PressureUnit;
		private IIntProperty m_GCHandshake;
		private IDoubleProperty m_StabilizationTime;
		private IIntProperty m_VialSize;

		/// <summary>
		/// The nominal is written through OnStandbyVentValvePurgeTime and after connect is copied
		/// from the value, which is read back on every status cycle.
		/// </summary>
		private IStruct m_StandbyValvePurge;
		private IIntProperty m_StandbyValvePurgeNominal;
		private IIntProperty m_StandbyValvePurgeValue;
		private IDoubleProperty m_SequenceValvePurgeTime;
		private IIntProperty m_ParIncOvenTempStep;
		private IDoubleProperty m_ParIncVialEquilibrationStep;

		/// <summary>
		/// Position structs: a manual set writes the nominal after the instrument accepts it, and
		/// GetPositions refreshes every value on each status cycle.
		/// </summary>
		private IStruct m_CarouselPosition;
		private IIntProperty m_CarouselPositionNominal;
		private IIntProperty m_CarouselPositionValue;
		private IStruct m_TrayLifterPosition;
		private IIntProperty m_TrayLifterPositionNominal;
		private IIntProperty m_TrayLifterPositionValue;
		private IStruct m_SampleLifterPosition;
		private IIntProperty m_SampleLifterPositionNominal;
		private IIntProperty m_SampleLifterPositionValue;
		private IStruct m_PressureValvePosition;
		private IIntProperty m_PressureValvePositionNominal;
		private IIntProperty m_PressureValvePositionValue;
		private IStruct m_ShutterPosition;
		private IIntProperty m_ShutterPositionNominal;
		private IIntProperty m_ShutterPositionValue;
		private IStruct m_TrayPosition;
		private IIntProperty m_TrayPositionNominal;
		private IIntProperty m_TrayPositionValue;
		private IStruct m_SampleValvePosition;
		private IIntProperty m_SampleValvePositionNominal;
		private IIntProperty m_SampleValvePositionValue;
		private IStruct m_VentValvePosition;
		private IIntProperty m_VentValvePositionNominal;
		private IIntProperty m_VentValvePositionValue;

		private IStringProperty m_GCStatus;
		private IDoubleProperty m_VialPressure;
		private IDoubleProperty m_CarrierPressure;
		/// <summary>
		/// Twelve oven slots, each reported in the status reply as a vial number followed by its
		/// remaining time.
		/// </summary>
		private IIntProperty m_VialInOven01;
		private IIntProperty m_VialInOven02;
		private IIntProperty m_VialInOven03;
		private IIntProperty m_VialInOven04;
		private IIntProperty m_VialInOven05;
		private IIntProperty m_VialInOven06;
		private IIntProperty m_VialInOven07;
		private IIntProperty m_VialInOven08;
		private IIntProperty m_VialInOven09;
		private IIntProperty m_VialInOven10;
		private IIntProperty m_VialInOven11;
		private IIntProperty m_VialInOven12;
		private IDoubleProperty m_TimeRemainingInOven01;
		private IDoubleProperty m_TimeRemainingInOven02;
		private IDoubleProperty m_TimeRemainingInOven03;
		private IDoubleProperty m_TimeRemainingInOven04;
		private IDoubleProperty m_TimeRemainingInOven05;
		private IDoubleProperty m_TimeRemainingInOven06;
		private IDoubleProperty m_TimeRemainingInOven07;
		private IDoubleProperty m_TimeRemainingInOven08;
		private IDoubleProperty m_TimeRemainingInOven09;
		private IDoubleProperty m_TimeRemainingInOven10;
		private IDoubleProperty m_TimeRemainingInOven11;
		private IDoubleProperty m_TimeRemainingInOven12;
		private IIntProperty m_CurrentTrayPosition;
		private IIntProperty m_LastVialInjected;
		private IIntProperty m_ValveCount;

		private ICommand m_GlobalReset;
		private ICommand m_SoftReset;
		/// <summary>
		/// Seconds left in a soft reset; while positive, the worker thread only counts down once
		/// per interval and sends no commands.
		/// </summary>
		private int m_ResetCounter;
		private IStringProperty m_TrayDescription;

		/// <summary>
		/// Set when a method has been downloaded. StatusUpdate sends the start command on a READY
		/// status while the sampler is not running and the tray is not moving, then clears it;
		/// ResetTriggers also clears it.
		/// </summary>
		private bool m_TriggerStartRun;
		/// <summary>
		/// Created on sequence start and set to null on sequence end; OnTransferPreflightToRun
		/// reads it to find vials and detect a new or growing sequence.
		/// </summary>
		private G1888HSSequenceInfo m_SequenceInfo;
		/// <summary>
		/// Tracks whether a run is active, from status text and run events; stop broadcasts send a
		/// stop command only when it is set.
		/// </summary>
		private bool m_SamplerIsRunning;
		/// <summary>
		/// Set when the driver itself aborts a sample, so the Abort or Stop broadcast that follows
		/// is consumed once without stopping the sampler.
		/// </summary>
		private bool m_DoNotStopInstrument;
		/// <summary>
		/// Set by the start-key event. It blocks new sequences in preflight until a READY status or
		/// a run-end event clears it.
		/// </summary>
		private bool m_StartKeyHasBeenPressed;
		private Thread m_WorkerThread;
		private bool m_ThreadBreak;

		/// <summary>
		/// Kept as fields because handlers and reply parsers translate between names and integers
		/// after Create has returned.
		/// </summary>
		private ITypeInt m_OvenTempNominalType;
		private ITypeInt m_LoopTempNominalType;
		private ITypeInt m_TransferLineTempNominalType;
		private ITypeInt m_ShakingType;
		private ITypeInt m_MultiHsExtractionType;
		private ITypeInt m_MHEConcModeType;
		private ITypeInt m_ExtractionsPerVialType;
		private ITypeInt m_PressureUnitType;
		private ITypeInt m_GCHandshakeType;
		private ITypeInt m_VialSizeType;
		private ITypeInt m_CurrentTrayPositionType;
		private ITypeInt m_CarouselPositionType;
		private ITypeInt m_CarouselPositionValueType;
		private ITypeInt m_TrayPositionType;
		private ITypeInt m_TrayPositionValueType;
		private ITypeInt m_LifterPositionType;
		private ITypeInt m_LifterPositionValueType;
		private ITypeInt m_ValvePositionType;
		private ITypeInt m_ValvePositionValueType;
		private ITypeInt m_ShutterPositionType;
		private ITypeInt m_ShutterPositionValueType;

		/// <summary>
		/// Method most recently taken from the queue and downloaded; the run start and the
		/// last-vial event read it.
		/// </summary>
		private HSMethod m_WorkerThreadHSMethod;

		/// <summary>
		/// Last status text and the last fault, parameter and error fields. A message is logged
		/// only when a field changes to a non-empty text, so a repeated fault is reported once.
		/// </summary>
		private string m_StatusText = string.Empty;
		private string m_StatusFault = string.Empty;
		private string m_StatusParam = string.Empty;
		private string m_StatusError = string.Empty;
		/// <summary>
		/// Starts true so that no run is started before a status reply has shown a numeric tray
		/// position.
		/// </summary>
		private bool m_TrayIsMoving = true;
		/// <summary>
		/// Guards m_SamplesToAbort, which is set from event handling inside SendCommand and cleared
		/// by the sequence start and end handlers.
		/// </summary>
		private object m_SamplesToAbortLock = new object();
		private bool[] m_SamplesToAbort = new bool[MAXVIALS];
		/// <summary>
		/// Holds at most one downloaded-but-not-started method between the preflight transfer and
		/// the worker thread.
		/// </summary>
		private HSMethodQueue m_HSMethodQueue = new HSMethodQueue();

		public IG1888HSComm HSComm
		{
			get { return m_HSComm; }
		}

		public bool Connected
		{
			get { return m_Connected; }
		}

		/// <summary>
		/// Maps a unit name to its index, for example psi to 1; a name not among the named values
		/// is ignored and the old value stays. The instrument only sees the change at the next
		/// SetConfiguration.
		/// </summary>
		public string PressureUnit
		{
			set
			{
				INamedInt namedValue;
				if ((namedValue = m_PressureUnitType.NamedValues.Find(value)) != null)
					m_PressureUnit.Update(namedValue.Value);
			}
		}

		/// <summary>
		/// Maps a handshake name such as WAIT_L to its index 4; unknown names leave the property
		/// unchanged.
		/// </summary>
		public string GCHandshake
		{
			set
			{
				INamedInt namedValue;
				if ((namedValue = m_GCHandshakeType.NamedValues.Find(value)) != null)
					m_GCHandshake.Update(namedValue.Value);
			}
		}

		/// <summary>
		/// Stop flag read at the top of each worker loop; after it is set the loop ends once the
		/// current poll and sleep finish.
		/// </summary>
		public bool ThreadBreak
		{
			get { return m_ThreadBreak; }
			set { m_ThreadBreak = value; }
		}

		/// <summary>
		/// The driver reference is kept so the worker thread can report a lost link through
		/// ErrorDisconnect.
		/// </summary>
		public G1888HSDevice(G1888HSDriver driver)
		{
			m_HSDriver = driver;
		}

		/// <summary>
		/// Must run before OnConnect. It creates every type, property, struct and command on a new
		/// DDK device and attaches the handlers. ConfigLoopVolume becomes the only legal injection
		/// volume, and the configured pressure unit and GC handshake names set the read-only
		/// PressureUnit and GCHandshake properties.
		/// </summary>
		internal IDevice Create(IDDK cmDDK, string name, string ConfigGCHandshake, string ConfigPressureUnit, double ConfigLoopVolume)
		{
			m_MyDevice = cmDDK.CreateDevice(name, Resources.HID_SamplerDevice);

			// The queue audits through the device, so it can only be given one after CreateDevice
			// has returned.
			m_HSMethodQueue.AuditDevice = m_MyDevice;

			UnitConversion unitConversion = new UnitConversion();

			//Fixed injection volume
			m_Volume = ConfigLoopVolume;
			string temperatureUnit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_Celsius);
			string timeUnit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_Second);
			// Minimum and maximum are both the loop volume, so the only volume the host can
			// request is that amount.
			ITypeDouble injectVolumeType = cmDDK.CreateDouble(m_Volume, m_Volume, 0); //fixed value! must be scale 0
			injectVolumeType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_MicroLiter);

			// Injection positions 1 to 70, the same numbers the tray description assigns to its
			// tubes.
			ITypeInt injectPositionType = cmDDK.CreateInt(1, 70);

			//-----DATA TYPES FOR PROPERTIES-----------
			ITypeString stringType = cmDDK.CreateString(20);
			ITypeString statusType = cmDDK.CreateString(30);
			ITypeString modelNoType = cmDDK.CreateString(50);
			ITypeString manualCommandType = cmDDK.CreateString(80);

			//Ready
			ITypeInt readyType = cmDDK.CreateInt(0, 1);
			readyType.AddNamedValue(StrNotReady, 0);
			readyType.AddNamedValue(StrReady, 1);

			//Temperature
			ITypeInt temperatureType = cmDDK.CreateInt(0, 300);
			temperatureType.Unit = temperatureUnit;

			//Vial position
			ITypeInt vialType = cmDDK.CreateInt(1, 70);

			//Times
			ITypeDouble gcCycleType = cmDDK.CreateDouble(1.0, 999.9, 1);
			gcCycleType.Unit = timeUnit;
			ITypeDouble vialEquilibrationType = cmDDK.CreateDouble(0.0, 999.9, 1);
			vialEquilibrationType.Unit = timeUnit;
			ITypeDouble pressurizeVialsType = cmDDK.CreateDouble(0.00, 99.99, 2);
			pressurizeVialsType.Unit = timeUnit;
			ITypeDouble loopFillType = cmDDK.CreateDouble(0.00, 99.99, 2);
			loopFillType.Unit = timeUnit;
			ITypeDouble loopEquilibrationType = cmDDK.CreateDouble(0.00, 99.99, 2);
			loopEquilibrationType.Unit = timeUnit;
			ITypeDouble injectType = cmDDK.CreateDouble(0.0, 99.99, 2);
			injectType.Unit = timeUnit;
			ITypeDouble pressurizeVialsEqType = cmDDK.CreateDouble(0.0, 99.99, 2);
			pressurizeVialsEqType.Unit = timeUnit;
			ITypeDouble temperatureEqType = cmDDK.CreateDouble(0.0, 999.9, 1);
			temperatureEqType.Unit = timeUnit;

			//Standby valve purge
			ITypeInt vpType = cmDDK.CreateInt(0, 999);
			vpType.Unit = timeUnit;

			//Sequence valve purge
			ITypeDouble seqValvePurgeType = cmDDK.CreateDouble(0.5, 999.9, 1);
			seqValvePurgeType.Unit = timeUnit;

			ITypeDouble pressureConversionType = cmDDK.CreateDouble(0.00, 99.99, 2);
			// Vial and carrier pressure carry the configured unit name, which is why
			// ConvertPressure converts the psi readings into that unit.
			pressureConversionType.Unit = unitConversion.PhysUnitName(unitConversion.PhysUnitFindLatin(ConfigPressureUnit));
			ITypeDouble timeRemainingType = cmDDK.CreateDouble(0.00, 99.99, 2);
			timeRemainingType.Unit = timeUnit;

			ITypeInt valveCountType = cmDDK.CreateInt(0, 50000000);

			//Parameter increment
			ITypeInt parIncOvenTempType = cmDDK.CreateInt(0, 99);
			parIncOvenTempType.Unit = temperatureUnit;
			parIncOvenTempType.AddNamedValue(StrOff, 0);

			ITypeDouble parIncVialEquilibrationType = cmDDK.CreateDouble(0.0, 99.9, 1);
			parIncVialEquilibrationType.Unit = timeUnit;
			parIncVialEquilibrationType.AddNamedValue(StrOff, 0.0);

			// OFF is named 0, below the settable range of 40 to 230. GetActiveMethod accepts
			// either the OFF word or a number for each nominal temperature.
			m_OvenTempNominalType = cmDDK.CreateInt(40, 230);
			m_OvenTempNominalType.AddNamedValue(ParOff, 0);
			m_OvenTempNominalType.Unit = temperatureUnit;

			m_LoopTempNominalType = cmDDK.CreateInt(45, 250);
			m_LoopTempNominalType.AddNamedValue(ParOff, 0);
			m_LoopTempNominalType.Unit = temperatureUnit;

			m_TransferLineTempNominalType = cmDDK.CreateInt(50, 250);
			m_TransferLineTempNominalType.AddNamedValue(ParOff, 0);
			m_TransferLineTempNominalType.Unit = temperatureUnit;

			//Shaking
			m_ShakingType = cmDDK.CreateInt(0, 2);
			m_ShakingType.AddNamedValue(ParOff, 0);
			m_ShakingType.AddNamedValue(ParLow, 1);
			m_ShakingType.AddNamedValue(ParHigh, 2);

			//Multiple headspace extraction
			m_MultiHsExtractionType = cmDDK.CreateInt(0, 2);
			m_MultiHsExtractionType.AddNamedValue(ParOff, 0);
			m_MultiHsExtractionType.AddNamedValue(ParOn, 1);
			m_MultiHsExtractionType.AddNamedValue(ParConc, 2);

			// On/off switch in the method. When a sample is moved to run, ON turns
			// MultiHsExtraction into CONC, unless the sequence itself is an MHE sequence.
			m_MHEConcModeType = cmDDK.CreateInt(0, 1);
			m_MHEConcModeType.AddNamedValue(StrOff, 0);
			m_MHEConcModeType.AddNamedValue(StrOn, 1);

			// The range starts at 2, so 0 is out of range; UpdateTempProperties skips values that
			// are not above 0.
			m_ExtractionsPerVialType = cmDDK.CreateInt(2, 100);

			//Pressure Unit
			m_PressureUnitType = cmDDK.CreateInt(0, 2);
			m_PressureUnitType.AddNamedValue(StrkPa, 0);
			m_PressureUnitType.AddNamedValue(Strpsi, 1);
			m_PressureUnitType.AddNamedValue(Strbar, 2);

			//GC Handshake
			m_GCHandshakeType = cmDDK.CreateInt(0, 4);
			m_GCHandshakeType.AddNamedValue(StrNONE, 0);
			m_GCHandshakeType.AddNamedValue(StrYES_H, 1);
			m_GCHandshakeType.AddNamedValue(StrYES_L, 2);
			m_GCHandshakeType.AddNamedValue(StrWAIT_H, 3);
			m_GCHandshakeType.AddNamedValue(StrWAIT_L, 4);

			//Vial size ml
			m_VialSizeType = cmDDK.CreateInt(10, 20);
			int[] vialSizeList = {10, 20};
			m_VialSizeType.LegalValues = vialSizeList;
			m_VialSizeType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_MilliLiter);

			//Tray Position
			m_CurrentTrayPositionType = cmDDK.CreateInt(0, 70);
			m_CurrentTrayPositionType.AddNamedValue(StTrayPosUnknown, 0);

			// Nominal types hold only settable positions. Value types add MOVING, ERR, FAIL, LOCK
			// and INIT above them (tray 71 to 75, carousel 13 to 17), so any reply word maps to an
			// integer.
			m_TrayPositionType = cmDDK.CreateInt(1, 70);

			m_TrayPositionValueType = cmDDK.CreateInt(1, 75);
			m_TrayPositionValueType.AddNamedValue(ParMoving, MAXVIALS);
			m_TrayPositionValueType.AddNamedValue(ParErr, 72);
			m_TrayPositionValueType.AddNamedValue(ParFail, 73);
			m_TrayPositionValueType.AddNamedValue(ParLock, 74);
			m_TrayPositionValueType.AddNamedValue(ParInit, 75);


			//Carousel Position
			m_CarouselPositionType = cmDDK.CreateInt(1, 12);

			m_CarouselPositionValueType = cmDDK.CreateInt(1, 17);
			m_CarouselPositionValueType.AddNamedValue(ParMoving, 13);
			m_CarouselPositionValueType.AddNamedValue(ParErr, 14);
			m_CarouselPositionValueType.AddNamedValue(ParFail, 15);
			m_CarouselPositionValueType.AddNamedValue(ParLock, 16);
			m_CarouselPositionValueType.AddNamedValue(ParInit, 17);

			//Lifter Position
			m_LifterPositionType = cmDDK.CreateInt(0, 1);
			m_LifterPositionType.AddNamedValue(ParDown, 0);
			m_LifterPositionType.AddNamedValue(ParUp, 1);

			m_LifterPositionValueType = cmDDK.CreateInt(0, 6);
			m_LifterPositionValueType.AddNamedValue(ParDown, 0);
			m_LifterPositionValueType.AddNamedValue(ParUp, 1);
			m_LifterPositionValueType.AddNamedValue(ParMoving, 2);
			m_LifterPositionValueType.AddNamedValue(ParErr, 3);
			m_LifterPositionValueType.AddNamedValue(ParFail, 4);
			m_LifterPositionValueType.AddNamedValue(ParLock, 5);
			m_LifterPositionValueType.AddNamedValue(ParInit, 6);

			//Valve Position
			m_ValvePositionType = cmDDK.CreateInt(0, 1);
			m_ValvePositionType.AddNamedValue(ParClosed, 0);
			m_ValvePositionType.AddNamedValue(ParOpen, 1);

			m_ValvePositionValueType = cmDDK.CreateInt(0, 6);
			m_ValvePositionValueType.AddNamedValue(ParClosed, 0);
			m_ValvePositionValueType.AddNamedValue(ParOpen, 1);
			m_ValvePositionValueType.AddNamedValue(ParMoving, 2);
			m_ValvePositionValueType.AddNamedValue(ParErr, 3);
			m_ValvePositionValueType.AddNamedValue(ParFail, 4);
			m_ValvePositionValueType.AddNamedValue(ParLock, 5);
			m_ValvePositionValueType.AddNamedValue(ParInit, 6);

			//Shutter Position
			m_ShutterPositionType = cmDDK.CreateInt(0, 2);
			m_ShutterPositionType.AddNamedValue(ParClosed, 0);
			m_ShutterPositionType.AddNamedValue(ParMid, 1);
			m_ShutterPositionType.AddNamedValue(ParOpen, 2);

			m_ShutterPositionValueType = cmDDK.CreateInt(0, 7);
			m_ShutterPositionValueType.AddNamedValue(ParClosed, 0);
			m_ShutterPositionValueType.AddNamedValue(ParMid, 1);
			m_ShutterPositionValueType.AddNamedValue(ParOpen, 2);
			m_ShutterPositionValueType.AddNamedValue(ParMoving, 3);
			m_ShutterPositionValueType.AddNamedValue(ParErr, 4);
			m_ShutterPositionValueType.AddNamedValue(ParFail, 5);
			m_ShutterPositionValueType.AddNamedValue(ParLock, 6);
			m_ShutterPositionValueType.AddNamedValue(ParInit, 7);

			//-----CREATE MIXED PROPERTIES-----------
			m_ModelNoProperty = m_MyDevice.CreateStandardProperty(StandardPropertyID.ModelNo, modelNoType);
			m_ModelNoProperty.Update("Agilent Headspace Sampler");
			m_ModelNoProperty.AuditLevel = AuditLevel.ImportantUi;

			m_SerialNoProperty = m_MyDevice.CreateStandardProperty(StandardPropertyID.SerialNo, stringType);
			m_SerialNoProperty.Update("");
			m_SerialNoProperty.AuditLevel = AuditLevel.ImportantSingleAcquisition;

			// Starts at 0; only StatusUpdate sets it to 1, on a READY status.
			m_ReadyProperty = m_MyDevice.CreateStandardProperty(StandardPropertyID.Ready, readyType);
			m_ReadyProperty.Update(0);
			m_ReadyProperty.AuditLevel = AuditLevel.ImportantSingleAcquisition;

			m_FirmwareVersion = m_MyDevice.CreateProperty("FirmwareVersion", Resources.HID_FirmwareVersion, stringType);
			m_FirmwareVersion.Writeable = false;
			m_FirmwareVersion.Update("");
			m_FirmwareVersion.AuditLevel = AuditLevel.ImportantUi;

			m_HSStatus = m_MyDevice.CreateProperty("HSStatus", Resources.HID_HSStatus, statusType);
			m_HSStatus.Writeable = false;
			m_HSStatus.Update("");

			// Any text written here is sent to the instrument as a raw command.
			m_ManualCommand = m_MyDevice.CreateProperty("_ManualCommand", Resources.HID_ManualCommand, manualCommandType);
			m_ManualCommand.Writeable = true;
			m_ManualCommand.AuditLevel = AuditLevel.ImportantSingle;
			m_ManualCommand.Update("");
			m_ManualCommand.OnSetProperty += new SetPropertyEventHandler(OnSetManualCommand);

			//Injection/Signal channel
			m_InjectHandler = m_MyDevice.CreateInjectHandler(injectVolumeType, injectPositionType);
			m_InjectHandler.VolumeProperty.AuditLevel = AuditLevel.ImportantSingle;
			m_InjectHandler.VolumeProperty.Update(m_Volume);

			//OVEN
			m_OvenTemp = m_MyDevice.CreateStruct("OvenTemp", Resources.HID_OvenTemp);
			m_OvenTempNominal = m_OvenTemp.CreateStandardProperty(StandardPropertyID.NominalValue, m_OvenTempNominalType);
			m_OvenTempNominal.HelpText = Resources.HID_OvenTempNominal;
			m_OvenTempNominal.Writeable = true;

			m_OvenTempValue = m_OvenTemp.CreateStandardProperty(StandardPropertyID.Value, temperatureType);
			m_OvenTempValue.HelpText = Resources.HID_OvenTempValue;
			m_OvenTemp.DefaultGetProperty = m_OvenTempValue;

			//LOOP
			m_LoopTemp = m_MyDevice.CreateStruct("LoopTemp", Resources.HID_LoopTemp);
			m_LoopTempNominal = m_LoopTemp.CreateStandardProperty(StandardPropertyID.NominalValue, m_LoopTempNominalType);
			m_LoopTempNominal.HelpText = Resources.HID_LoopTempNominal;
			m_LoopTempNominal.Writeable = true;

			m_LoopTempValue = m_LoopTemp.CreateStandardProperty(StandardPropertyID.Value, temperatureType);
			m_LoopTempValue.HelpText = Resources.HID_LoopTempValue;
			m_LoopTemp.DefaultGetProperty = m_LoopTempValue;

			//TransferLine
			m_TransferLineTemp = m_MyDevice.CreateStruct("TransferLineTemp", Resources.HID_TransferLineTemp);
			m_TransferLineTempNominal = m_TransferLineTemp.CreateStandardProperty(StandardPropertyID.NominalValue, m_TransferLineTempNominalType);
			m_TransferLineTempNominal.HelpText = Resources.HID_TransferLineTempNominal;
			m_TransferLineTempNominal.Writeable = true;

			m_TransferLineTempValue = m_TransferLineTemp.CreateStandardProperty(StandardPropertyID.Value, temperatureType);
			m_TransferLineTempValue.HelpText = Resources.HID_TransferLineTempValue;
			m_TransferLineTemp.DefaultGetProperty = m_TransferLineTempValue;

			//Shaking
			m_Shaking = m_MyDevice.CreateProperty("Shaking", Resources.HID_Shaking, m_ShakingType);
			m_Shaking.Writeable = true;

			//FirstVial
			m_FirstVial = m_MyDevice.CreateProperty("FirstVial", Resources.HID_FirstVial, vialType);
            m_FirstVial.Writeable = false;
            m_FirstVial.AuditLevel = AuditLevel.ImportantUi;

			//LastVial
			m_LastVial = m_MyDevice.CreateProperty("LastVial", Resources.HID_LastVial, vialType);
			m_LastVial.Writeable = false;
			m_LastVial.AuditLevel = AuditLevel.ImportantUi;

			//MHE
			m_ExtractionsPerVial = m_MyDevice.CreateProperty("ExtractionsPerVial", Resources.HID_ExtractionsPerVial, m_ExtractionsPerVialType);
			m_ExtractionsPerVial.AuditLevel = AuditLevel.ImportantSingleAcquisition;
			m_ExtractionsPerVial.Writeable = true;

			//GCCycleTime
				m_GCCycleTime = m_MyDevice.CreateProperty("GCCycleTime", Resources.HID_GCCycleTime, gcCycleType);
				m_GCCycleTime.Writeable = true;

			//VialEquilibrationTime
			m_VialEquilibrationTime = m_MyDevice.CreateProperty("VialEquilibrationTime", Resources.HID_VialEquilibrationTime, vialEquilibrationType);
			m_VialEquilibrationTime.Writeable = true;

			//PressurizationTime
			m_PressurizationTime = m_MyDevice.CreateProperty("PressurizationTime", Resources.HID_PressurizationTime, pressurizeVialsType);
			m_PressurizationTime.Writeable = true;

			//PressurizationEqTime
			m_PressurizationEqTime = m_MyDevice.CreateProperty("PressurizationEqTime", Resources.HID_PressurizationEqTime, pressurizeVialsEqType);
			m_PressurizationEqTime.Writeable = true;

			//LoopFillTime
			m_LoopFillTime = m_MyDevice.CreateProperty("LoopFillTime", Resources.HID_LoopFillTime, loopFillType);
			m_LoopFillTime.Writeable = true;

			//LoopEquilibrationTime
			m_LoopEquilibrationTime = m_MyDevice.CreateProperty("LoopEquilibrationTime", Resources.HID_LoopEquilibrationTime, loopEquilibrationType);
			m_LoopEquilibrationTime.Writeable = true;

			//InjectTime
			m_InjectTime = m_MyDevice.CreateProperty("InjectTime", Resources.HID_InjectTime, injectType);
			m_InjectTime.Writeable = true;

			//MultiHsExtraction
			m_MultiHsExtraction = m_MyDevice.CreateProperty("MultiHsExtraction", Resources.HID_MultiHsExtraction, m_MultiHsExtractionType);
			m_MultiHsExtraction.Writeable = true;
			m_MultiHsExtraction.AuditLevel = AuditLevel.ImportantSingle;

			//MHE Conc. Mode
			m_MHEConcMode = m_MyDevice.CreateProperty("MHEConcMode", Resources.HID_MHEConcMode, m_MHEConcModeType);
			m_MHEConcMode.AuditLevel = AuditLevel.ImportantSingleAcquisition;
			m_MHEConcMode.Writeable = true;

			//Pressure Unit
			m_PressureUnit = m_MyDevice.CreateProperty("PressureUnit", Resources.HID_PressureUnit, m_PressureUnitType);
			m_PressureUnit.Writeable = false;
			m_PressureUnit.AuditLevel = AuditLevel.ImportantSingleAcquisition;
			// Must come after m_PressureUnit is created, because the setter updates that property.
			PressureUnit = ConfigPressureUnit;

			//GC Handshake
			m_GCHandshake = m_MyDevice.CreateProperty("GCHandshake", Resources.HID_GCHandshake, m_GCHandshakeType);
			m_GCHandshake.Writeable = false;
			m_GCHandshake.AuditLevel = AuditLevel.ImportantUi;
			GCHandshake = ConfigGCHandshake;

			//StabilizationTime
			m_StabilizationTime = m_MyDevice.CreateProperty("TempEquilibrationTime", Resources.HID_StabilizationTime, temperatureEqType);
			m_StabilizationTime.Writeable = true;

			//VialSize
			m_VialSize = m_MyDevice.CreateProperty("VialSize", Resources.HID_VialSize, m_VialSizeType);
			m_VialSize.Writeable = true;

			// Parameter increment
			m_ParIncOvenTempStep = m_MyDevice.CreateProperty("ParIncOvenTempStep", Resources.HID_ParIncOvenTempStep, parIncOvenTempType);
			m_ParIncOvenTempStep.AuditLevel = AuditLevel.ImportantSingleAcquisition;
			m_ParIncOvenTempStep.Writeable = true;

			m_ParIncVialEquilibrationStep = m_MyDevice.CreateProperty("ParIncVialEquilibrationStep", Resources.HID_ParIncVialEquilibrationStep, parIncVialEquilibrationType);
			m_ParIncVialEquilibrationStep.AuditLevel = AuditLevel.ImportantSingleAcquisition;
			m_ParIncVialEquilibrationStep.Writeable = true;

			//Standby valve purge time
			m_StandbyValvePurge = m_MyDevice.CreateStruct("StandbyValvePurge", Resources.HID_VentValvePurgeTime);
			m_StandbyValvePurgeNominal = m_StandbyValvePurge.CreateStandardProperty(StandardPropertyID.NominalValue, vpType);
			m_StandbyValvePurgeNominal.HelpText = Resources.HID_VentValvePurgeTimeNominal;
			m_StandbyValvePurgeValue = m_StandbyValvePurge.CreateStandardProperty(StandardPropertyID.Value, vpType);
			m_StandbyValvePurgeValue.HelpText = Resources.HID_VentValvePurgeTimeValue;
			m_StandbyValvePurge.DefaultGetProperty = m_StandbyValvePurgeValue;

			//Seq valve purge time
			m_SequenceValvePurgeTime = m_MyDevice.CreateProperty("SequenceValvePurgeTime", Resources.HID_VentValvePurgeTime, seqValvePurgeType);
			m_SequenceValvePurgeTime.Writeable = true;

			//CarouselPosition
			m_CarouselPosition = m_MyDevice.CreateStruct("CarouselPosition", Resources.HID_CarouselPosition);
			m_CarouselPositionNominal = m_CarouselPosition.CreateStandardProperty(StandardPropertyID.NominalValue, m_CarouselPositionType);
			m_CarouselPositionValue = m_CarouselPosition.CreateStandardProperty(StandardPropertyID.Value, m_CarouselPositionValueType);
			m_CarouselPositionNominal.HelpText = Resources.HID_CarouselPositionNominal;
			m_CarouselPositionValue.HelpText = Resources.HID_CarouselPositionValue;
			m_CarouselPosition.DefaultGetProperty = m_CarouselPositionValue;
			m_CarouselPosition.AuditLevel = AuditLevel.ImportantUi;
			m_CarouselPositionNominal.AuditLevel = AuditLevel.ImportantUi;
			m_CarouselPositionValue.AuditLevel = AuditLevel.ImportantUi;

			//TrayPosition
			m_TrayPosition = m_MyDevice.CreateStruct("TrayPosition", Resources.HID_TrayPosition);
			m_TrayPositionNominal = m_TrayPosition.CreateStandardProperty(StandardPropertyID.NominalValue, m_TrayPositionType);
			m_TrayPositionValue = m_TrayPosition.CreateStandardProperty(StandardPropertyID.Value, m_TrayPositionValueType);
			m_TrayPositionNominal.HelpText = Resources.HID_TrayPositionNominal;
			m_TrayPositionValue.HelpText = Resources.HID_TrayPositionValue;
			m_TrayPosition.DefaultGetProperty = m_TrayPositionValue;
			m_TrayPosition.AuditLevel = AuditLevel.ImportantUi;
			m_TrayPositionNominal.AuditLevel = AuditLevel.ImportantUi;
			m_TrayPositionValue.AuditLevel = AuditLevel.ImportantUi;

			//TrayLifterPosition
			m_TrayLifterPosition = m_MyDevice.CreateStruct("TrayLifterPosition", Resources.HID_TrayLifterPosition);
			m_TrayLifterPositionNominal = m_TrayLifterPosition.CreateStandardProperty(StandardPropertyID.NominalValue, m_LifterPositionType);
			m_TrayLifterPositionValue = m_TrayLifterPosition.CreateStandardProperty(StandardPropertyID.Value, m_LifterPositionValueType);
			m_TrayLifterPositionNominal.HelpText = Resources.HID_TrayLifterPositionNominal;
			m_TrayLifterPositionValue.HelpText = Resources.HID_TrayLifterPositionValue;
			m_TrayLifterPosition.DefaultGetProperty = m_TrayLifterPositionValue;
			m_TrayLifterPosition.AuditLevel = AuditLevel.ImportantUi;
			m_TrayLifterPositionNominal.AuditLevel = AuditLevel.ImportantUi;
			m_TrayLifterPositionValue.AuditLevel = AuditLevel.ImportantUi;

			//SampleLifterPosition
			m_SampleLifterPosition = m_MyDevice.CreateStruct("SampleLifterPosition", Resources.HID_SampleLifterPosition);
			m_SampleLifterPositionNominal = m_SampleLifterPosition.CreateStandardProperty(StandardPropertyID.NominalValue, m_LifterPositionType);
			m_SampleLifterPositionValue = m_SampleLifterPosition.CreateStandardProperty(StandardPropertyID.Value, m_LifterPositionValueType);
			m_SampleLifterPositionNominal.HelpText = Resources.HID_SampleLifterPositionNominal;
			m_SampleLifterPositionValue.HelpText = Resources.HID_SampleLifterPositionValue;
			m_SampleLifterPosition.DefaultGetProperty = m_SampleLifterPositionValue;
			m_SampleLifterPosition.AuditLevel = AuditLevel.ImportantUi;
			m_SampleLifterPositionNominal.AuditLevel = AuditLevel.ImportantUi;
			m_SampleLifterPositionValue.AuditLevel = AuditLevel.ImportantUi;

			//PressureValvePosition
			m_PressureValvePosition = m_MyDevice.CreateStruct("PressureValvePosition", Resources.HID_PressureValvePosition);
			m_PressureValvePositionNominal = m_PressureValvePosition.CreateStandardProperty(StandardPropertyID.NominalValue, m_ValvePositionType);
			m_PressureValvePositionValue = m_PressureValvePosition.CreateStandardProperty(StandardPropertyID.Value, m_ValvePositionValueType);
			m_PressureValvePositionNominal.HelpText = Resources.HID_PressureValvePositionNominal;
			m_PressureValvePositionValue.HelpText = Resources.HID_PressureValvePositionValue;
			m_PressureValvePosition.DefaultGetProperty = m_PressureValvePositionValue;
			m_PressureValvePosition.AuditLevel = AuditLevel.ImportantUi;
			m_PressureValvePositionNominal.AuditLevel = AuditLevel.ImportantUi;
			m_PressureValvePositionValue.AuditLevel = AuditLevel.ImportantUi;

			//ShutterPosition
			m_ShutterPosition = m_MyDevice.CreateStruct("ShutterPosition", Resources.HID_ShutterPosition);
			m_ShutterPositionNominal = m_ShutterPosition.CreateStandardProperty(StandardPropertyID.NominalValue, m_ShutterPositionType);
			m_ShutterPositionValue = m_ShutterPosition.CreateStandardProperty(StandardPropertyID.Value, m_ShutterPositionValueType);
			m_ShutterPositionNominal.HelpText = Resources.HID_ShutterPositionNominal;
			m_ShutterPositionValue.HelpText = Resources.HID_ShutterPositionValue;
			m_ShutterPosition.DefaultGetProperty = m_ShutterPositionValue;
			m_ShutterPosition.AuditLevel = AuditLevel.ImportantUi;
			m_ShutterPositionNominal.AuditLevel = AuditLevel.ImportantUi;
			m_ShutterPositionValue.AuditLevel = AuditLevel.ImportantUi;

			//SampleValvePosition
			m_SampleValvePosition = m_MyDevice.CreateStruct("SampleValvePosition", Resources.HID_SampleValvePosition);
			m_SampleValvePositionNominal = m_SampleValvePosition.CreateStandardProperty(StandardPropertyID.NominalValue, m_ValvePositionType);
			m_SampleValvePositionValue = m_SampleValvePosition.CreateStandardProperty(StandardPropertyID.Value, m_ValvePositionValueType);
			m_SampleValvePositionNominal.HelpText = Resources.HID_SampleValvePositionNominal;
			m_SampleValvePositionValue.HelpText = Resources.HID_SampleValvePositionValue;
			m_SampleValvePosition.DefaultGetProperty = m_SampleValvePositionValue;
			m_SampleValvePosition.AuditLevel = AuditLevel.ImportantUi;
			m_SampleValvePositionNominal.AuditLevel = AuditLevel.ImportantUi;
			m_SampleValvePositionValue.AuditLevel = AuditLevel.ImportantUi;

			//VentValvePosition
			m_VentValvePosition = m_MyDevice.CreateStruct("VentValvePosition", Resources.HID_VentValvePosition);
			m_VentValvePositionNominal = m_VentValvePosition.CreateStandardProperty(StandardPropertyID.NominalValue, m_ValvePositionType);
			m_VentValvePositionValue = m_VentValvePosition.CreateStandardProperty(StandardPropertyID.Value, m_ValvePositionValueType);
			m_VentValvePositionNominal.HelpText = Resources.HID_VentValvePositionNominal;
			m_VentValvePositionValue.HelpText = Resources.HID_VentValvePositionValue;
			m_VentValvePosition.DefaultGetProperty = m_VentValvePositionValue;
			m_VentValvePosition.AuditLevel = AuditLevel.ImportantUi;
			m_VentValvePositionNominal.AuditLevel = AuditLevel.ImportantUi;
			m_VentValvePositionValue.AuditLevel = AuditLevel.ImportantUi;

			//GCStatus
			m_GCStatus = m_MyDevice.CreateProperty("GCStatus", Resources.HID_GCStatus, stringType);
			m_GCStatus.Writeable = false;
			m_GCStatus.AuditLevel = AuditLevel.ImportantSingleAcquisition;

			//VialPressure
			m_VialPressure = m_MyDevice.CreateProperty("VialPressure", Resources.HID_VialPressure, pressureConversionType);

			//CarrierPressure
			m_CarrierPressure = m_MyDevice.CreateProperty("CarrierPressure", Resources.HID_CarrierPressure, pressureConversionType);

			//VialInOven
			m_VialInOven01 = m_MyDevice.CreateProperty("VialInOven01", Resources.HID_VialInOven, vialType);
			m_VialInOven02 = m_MyDevice.CreateProperty("VialInOven02", Resources.HID_VialInOven, vialType);
			m_VialInOven03 = m_MyDevice.CreateProperty("VialInOven03", Resources.HID_VialInOven, vialType);
			m_VialInOven04 = m_MyDevice.CreateProperty("VialInOven04", Resources.HID_VialInOven, vialType);
			m_VialInOven05 = m_MyDevice.CreateProperty("VialInOven05", Resources.HID_VialInOven, vialType);
			m_VialInOven06 = m_MyDevice.CreateProperty("VialInOven06", Resources.HID_VialInOven, vialType);
			m_VialInOven07 = m_MyDevice.CreateProperty("VialInOven07", Resources.HID_VialInOven, vialType);
            m_VialInOven08 = m_MyDevice.CreateProperty("VialInOven08", Resources.HID_VialInOven, vialType);
			m_VialInOven09 = m_MyDevice.CreateProperty("VialInOven09", Resources.HID_VialInOven, vialType);
			m_VialInOven10 = m_MyDevice.CreateProperty("VialInOven10", Resources.HID_VialInOven, vialType);
			m_VialInOven11 = m_MyDevice.CreateProperty("VialInOven11", Resources.HID_VialInOven, vialType);
			m_VialInOven12 = m_MyDevice.CreateProperty("VialInOven12", Resources.HID_VialInOven, vialType);
			m_VialInOven01.Writeable = false;
			m_VialInOven02.Writeable = false;
			m_VialInOven03.Writeable = false;
			m_VialInOven04.Writeable = false;
			m_VialInOven05.Writeable = false;
			m_VialInOven06.Writeable = false;
			m_VialInOven07.Writeable = false;
            m_VialInOven08.Writeable = false;
			m_VialInOven09.Writeable = false;
			m_VialInOven10.Writeable = false;
			m_VialInOven11.Writeable = false;
			m_VialInOven12.Writeable = false;
			m_VialInOven01.AuditLevel = AuditLevel.ImportantUi;
			m_VialInOven02.AuditLevel = AuditLevel.ImportantUi;
			m_VialInOven03.AuditLevel = AuditLevel.ImportantUi;
			m_VialInOven04.AuditLevel = AuditLevel.ImportantUi;
			m_VialInOven05.AuditLevel = AuditLevel.ImportantUi;
			m_VialInOven06.AuditLevel = AuditLevel.ImportantUi;
			m_VialInOven07.AuditLevel = AuditLevel.ImportantUi;
	        m_VialInOven08.AuditLevel = AuditLevel.ImportantUi;
			m_VialInOven09.AuditLevel = AuditLevel.ImportantUi;
			m_VialInOven10.AuditLevel = AuditLevel.ImportantUi;
			m_VialInOven11.AuditLevel = AuditLevel.ImportantUi;
			m_VialInOven12.AuditLevel = AuditLevel.ImportantUi;

			//Time remaining
			m_TimeRemainingInOven01 = m_MyDevice.CreateProperty("TimeRemainingInOven01", Resources.HID_TimeRemainingInOven, timeRemainingType);
			m_TimeRemainingInOven02 = m_MyDevice.CreateProperty("TimeRemainingInOven02", Resources.HID_TimeRemainingInOven, timeRemainingType);
			m_TimeRemainingInOven03 = m_MyDevice.CreateProperty("TimeRemainingInOven03", Resources.HID_TimeRemainingInOven, timeRemainingType);
			m_TimeRemainingInOven04 = m_MyDevice.CreateProperty("TimeRemainingInOven04", Resources.HID_TimeRemainingInOven, timeRemainingType);
			m_TimeRemainingInOven05 = m_MyDevice.CreateProperty("TimeRemainingInOven05", Resources.HID_TimeRemainingInOven, timeRemainingType);
			m_TimeRemainingInOven06 = m_MyDevice.CreateProperty("TimeRemainingInOven06", Resources.HID_TimeRemainingInOven, timeRemainingType);
			m_TimeRemainingInOven07 = m_MyDevice.CreateProperty("TimeRemainingInOven07", Resources.HID_TimeRemainingInOven, timeRemainingType);
            m_TimeRemainingInOven08 = m_MyDevice.CreateProperty("TimeRemainingInOven08", Resources.HID_TimeRemainingInOven, timeRemainingType);
			m_TimeRemainingInOven09 = m_MyDevice.CreateProperty("TimeRemainingInOven09", Resources.HID_TimeRemainingInOven, timeRemainingType);
			m_TimeRemainingInOven10 = m_MyDevice.CreateProperty("TimeRemainingInOven10", Resources.HID_TimeRemainingInOven, timeRemainingType);
			m_TimeRemainingInOven11 = m_MyDevice.CreateProperty("TimeRemainingInOven11", Resources.HID_TimeRemainingInOven, timeRemainingType);
			m_TimeRemainingInOven12 = m_MyDevice.CreateProperty("TimeRemainingInOven12", Resources.HID_TimeRemainingInOven, timeRemainingType);
			m_TimeRemainingInOven01.Writeable = false;
			m_TimeRemainingInOven02.Writeable = false;
			m_TimeRemainingInOven03.Writeable = false;
			m_TimeRemainingInOven04.Writeable = false;
			m_TimeRemainingInOven05.Writeable = false;
			m_TimeRemainingInOven06.Writeable = false;
			m_TimeRemainingInOven07.Writeable = false;
			m_TimeRemainingInOven08.Writeable = false;
			m_TimeRemainingInOven09.Writeable = false;
			m_TimeRemainingInOven10.Writeable = false;
			m_TimeRemainingInOven11.Writeable = false;
			m_TimeRemainingInOven12.Writeable = false;
			m_TimeRemainingInOven01.AuditLevel = AuditLevel.ImportantUi;
			m_TimeRemainingInOven02.AuditLevel = AuditLevel.ImportantUi;
			m_TimeRemainingInOven03.AuditLevel = AuditLevel.ImportantUi;
			m_TimeRemainingInOven04.AuditLevel = AuditLevel.ImportantUi;
			m_TimeRemainingInOven05.AuditLevel = AuditLevel.ImportantUi;
			m_TimeRemainingInOven06.AuditLevel = AuditLevel.ImportantUi;
			m_TimeRemainingInOven07.AuditLevel = AuditLevel.ImportantUi;
			m_TimeRemainingInOven08.AuditLevel = AuditLevel.ImportantUi;
			m_TimeRemainingInOven09.AuditLevel = AuditLevel.ImportantUi;
			m_TimeRemainingInOven10.AuditLevel = AuditLevel.ImportantUi;
			m_TimeRemainingInOven11.AuditLevel = AuditLevel.ImportantUi;
			m_TimeRemainingInOven12.AuditLevel = AuditLevel.ImportantUi;

			//CurrentTrayPosition
			m_CurrentTrayPosition = m_MyDevice.CreateProperty("CurrentTrayPosition", Resources.HID_TrayPositionStatusValue, m_CurrentTrayPositionType);
			m_CurrentTrayPosition.Writeable = false;
			m_CurrentTrayPosition.AuditLevel = AuditLevel.ImportantUi;

			//LastVialInjected
			m_LastVialInjected = m_MyDevice.CreateProperty("LastVialInjected", Resources.HID_LastVialInjected, vialType);
            m_LastVialInjected.Writeable = false;
            m_LastVialInjected.AuditLevel = AuditLevel.ImportantUi;

			//ValveCount
			m_ValveCount = m_MyDevice.CreateProperty("ValveCount", Resources.HID_ValveCount, valveCountType);
			m_ValveCount.Writeable = false;
			m_ValveCount.AuditLevel = AuditLevel.ImportantUi;

			//------CREATE COMMANDS-------------
			m_GlobalReset = m_MyDevice.CreateCommand("GlobalReset", Resources.HID_GlobalReset);
			m_SoftReset = m_MyDevice.CreateCommand("SoftReset", Resources.HID_SoftReset);

			//------CREATE STANDARD PROPERTIES-------------
			ITypeString stTrayDescriptionType = cmDDK.CreateString(768);
			m_TrayDescription = m_MyDevice.CreateStandardProperty(StandardPropertyID.Description, stTrayDescriptionType);
			m_TrayDescription.Writeable = false;
			m_TrayDescription.AuditLevel = AuditLevel.ImportantSingle;

			// The builder comes from the inject handler, so the layout is tied to the same
			// injection positions.
			m_TrayDescription.Update(CreateTrayDescription(m_InjectHandler.CreateRackLayoutDescriptionBuilder()));

			//------ATTACH EVENT HANDLERS-------------
			m_MyDevice.OnSequenceStart += new SequencePreflightEventHandler(OnSequenceStart);
			m_MyDevice.OnSequenceChange += new SequenceChangeEventHandler(OnSequenceChange);
			m_MyDevice.OnSequenceEnd += new SequencePreflightEventHandler(OnSequenceEnd);
			m_MyDevice.OnBatchPreflightBegin += new BatchPreflightEventHandler(OnBatchPreflightBegin);
			m_MyDevice.OnPreflightBegin += new PreflightEventHandler(OnPreflightBegin);
			m_MyDevice.OnPreflightEnd += new PreflightEventHandler(OnPreflightEnd);
			m_MyDevice.OnTransferPreflightToRun += new PreflightEventHandler(OnTransferPreflightToRun);
			m_MyDevice.OnBatchPreflightEmergencyProgram += new BatchEntryPreflightEventHandler(OnBatchPreflightEmergencyProgram);
			m_MyDevice.OnBroadcast += new BroadcastEventHandler(OnBroadcast);
			m_InjectHandler.PositionProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPosition);
			m_InjectHandler.VolumeProperty.OnSetProperty += new SetPropertyEventHandler(OnSetVolume);
			m_InjectHandler.VolumeProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPfSetVolume);
			m_InjectHandler.InjectCommand.OnPreflightCommand += new CommandEventHandler(OnPreflightInject);
			m_StandbyValvePurgeNominal.OnSetProperty += new SetPropertyEventHandler(OnStandbyVentValvePurgeTime);
			m_CarouselPositionNominal.OnSetProperty += new SetPropertyEventHandler(OnCarouselPosition);
			m_TrayPositionNominal.OnSetProperty += new SetPropertyEventHandler(OnTrayPosition);
			m_TrayLifterPositionNominal.OnSetProperty += new SetPropertyEventHandler(OnTrayLifterPosition);
			m_SampleLifterPositionNominal.OnSetProperty += new SetPropertyEventHandler(OnSampleLifterPosition);
			m_PressureValvePositionNominal.OnSetProperty += new SetPropertyEventHandler(OnPressureValvePosition);
			m_ShutterPositionNominal.OnSetProperty += new SetPropertyEventHandler(OnShutterPosition);
			m_SampleValvePositionNominal.OnSetProperty += new SetPropertyEventHandler(OnSampleValvePosition);
			m_VentValvePositionNominal.OnSetProperty += new SetPropertyEventHandler(OnVentValvePosition);
			m_GlobalReset.OnCommand += new CommandEventHandler(OnGlobalReset);
			m_SoftReset.OnCommand += new CommandEventHandler(OnSoftReset);

			return m_MyDevice;
		}

		/// <summary>
		/// Create the Tray Description XML that contains the tray layout.
		/// </summary>
		private string CreateTrayDescription(IRackLayoutDescriptionBuilder builder)
		{
			// One tray holding a single group of round tubes, laid out in straight lines and arcs.
			ITray tray = builder.AddTray("", 0, 0);

			// alpha is twice atan(3.1/9.0) in degrees, about 2 × 19.0 = 38.0, and is the angular
			// step used by the arc groups.
			double alpha = Math.Atan(3.1 / 9.0) * 360 / Math.PI;
			// sqrtVV is 3.1/√2, about 2.19, so the diagonal lines keep a spacing of 3.1 along a 45
			// degree direction.
			double sqrtVV = Math.Sqrt(3.1 * 3.1 / 2);

			tray.SetRectangularForm(26, 57.6);
			ITubesGroup group = tray.AddTubesGroup();
			group.SetEllipsoidForm(2.2, 2.2);

			// Each AddNames start equals the previous start plus the previous count (1+12=13,
			// 13+4=17, 17+9=26, and so on up to 66+2=68), so the eleven groups number 70 tubes
			// from 1 to 70 without gaps.
			group.AddLine(12, 23.58, 39, 0, -3.1).AddNames(1);

			{
				group.AddArc(4, 19.3, 4.5, 4.5, -StartAngle(4, alpha), -alpha).AddNames(13);
				// A step of (0.3, √(3.1² − 0.3²)) keeps the tube spacing at 3.1 while slanting the
				// line slightly.
				group.AddLine(9, 15, 5, 0.3, Math.Sqrt(3.1 * 3.1 - 0.3 * 0.3)).AddNames(17);
				group.AddArc(5, 11.9, 31.6, 4.5, StartAngle(5, alpha), alpha).AddNames(26);
				group.AddLine(9, 6.5, 29.7, 0.3, -Math.Sqrt(3.1 * 3.1 - 0.3 * 0.3)).AddNames(31);
				group.AddArc(4, 4.6, 4.5, 4.5, -StartAngle(4, alpha), -alpha).AddNames(40);
			}

			group.AddLine(15, 0.2, 5, 0, 3.1).AddNames(44);

			{
				group.AddLine(2, 1.0, 51.2, sqrtVV, sqrtVV).AddNames(59);
				group.AddLine(5, 5.7, 55.2, 3.1, 0).AddNames(61);
				group.AddLine(2, 20.4, 53.3, sqrtVV, -sqrtVV).AddNames(66);
			}

			group.AddLine(3, 23.58, 48.3, 0, -3.1).AddNames(68);

			return builder.Description;
		}

		/// <summary>
		/// Centres an arc of vials: for 4 vials at 38 degrees, (180 − 3 × 38) / 2 = 33, so the 114
		/// degree span sits evenly inside a half circle.
		/// </summary>
		private double StartAngle(int vials, double arcDelta)
		{
			return (180 - (vials - 1) * arcDelta) / 2;
		}

        //******************
        // OnConnect
        //******************
        internal bool OnConnect(CommunicationMode commMode, string commData)
		{
			// Returns false when a link already exists, when the mode has no link class, when the
			// first status reads RUNNING, or on any exception; the driver then calls
			// OnDisconnect(true). Otherwise the instrument's identification, configuration,
			// method, purge times, increments and positions are read into properties.
			try
			{
                if (m_HSComm != null)
                    // must be a re-connect
                    return false;

                //create COM or LAN object
				switch (commMode)
				{
                    case CommunicationMode.COM:
                        m_HSComm = new G1888HSCommCOM(m_MyDevice, commData);
                        break;
                    case CommunicationMode.LAN:
                        m_HSComm = new G1888HSCommLAN(m_MyDevice, commData);
                        break;
                    case CommunicationMode.Demo:
                        m_HSComm = new G1888HSCommDemo(m_MyDevice, commData);
                        break;
				}

				// A mode not handled by the switch leaves m_HSComm null.
				if (m_HSComm == null)
					return false;

				// We have connected to the instrument
				m_Connected = true;
				
				// handle events
				ResetTriggers();

				// get initial status
				StatusUpdate();

				// On this path m_Connected stays true and no thread has been started. The caller's
				// OnDisconnect(true) does not join a thread, and it closes the link.
				if (m_StatusText == StTextRunning)
					return false;	// abort connect because gc is started

				// start the worker thread; its stop flag is cleared before it starts, so a disconnect
				// that comes before the thread runs is not undone by it
				ThreadBreak = false;
				m_WorkerThread = new Thread(new ThreadStart(WorkerThreadBody));
				m_WorkerThread.Name = "G1888 worker thread";
				m_WorkerThread.Start();

				// Keyboard lock, event reporting and method chain 0 are set after polling starts;
				// their replies are checked only so CmdResponseOK logs known error codes, and a
				// failure does not stop the connect.
				CmdResponseOK(SendCommand(CmdKeyboardLock + " " + ParOn));
				CmdResponseOK(SendCommand(CmdEventEnable + " " + ParOn));
				CmdResponseOK(SendCommand(CmdMethodChain + " 0"));

				if (GetIdentification())
				{
					m_MyDevice.AuditMessage(AuditLevel.Info, string.Format(Resources.INF_ConnectG1888, m_SerialNoProperty.Value, m_FirmwareVersion.Value));
				}

				// Reads stabilization time and vial size, then sends them back with the configured
				// pressure unit and GC handshake, so only those two settings change on the
				// instrument.
				GetConfiguration();
				SetConfiguration(m_StabilizationTime.Value.GetValueOrDefault(), m_VialSize.Value.GetValueOrDefault());

				GetActiveMethod();
				GetSequenceValvePurgeTime();
				GetStandbyValvePurgeTime();
				// Copies the standby purge value just read into its nominal; nothing is sent.
				SetStandbyValvePurgeTime();
				GetParameterIncrement();
				// GetPositions fills the value properties first; SetPositions then copies them, so
				// the nominals start out equal to the actual positions.
				GetPositions();
				SetPositions();
			}
			catch (Exception e)
			{
				// The audit calls are themselves guarded so a failure while logging cannot escape
				// OnConnect.
				try
				{
					m_MyDevice.AuditMessage(AuditLevel.ImportantSingle, e.ToString());
					m_MyDevice.AuditMessage(AuditLevel.ImportantSingle, e.StackTrace);
				}
				catch
				{
				}

				return false;
			}

			return true;
		}

        //******************
        // OnDisconnect
        //******************
        internal void OnDisconnect(bool Error)
		{
			// A second call, for example after an error disconnect, does nothing.
			if (!m_Connected)
                return;

			m_MyDevice.AuditMessage(AuditLevel.Info, Resources.INF_DisconnectG1888);

			m_Connected = false;

			// The worker thread stops after its current poll and sleep; clearing the triggers
			// keeps a pending method from being started.
			ThreadBreak = true;
			ResetTriggers();

			if (!Error)
			{
                // shut off eventing and keyboard lock
                SendCommand(CmdEventEnable + " " + ParOff);
                SendCommand(CmdKeyboardLock + " " + ParOff);

				// We can only wait for the thread to finish,
				// if there is no communication error.
				// Also we cannot use interrupts, because OnBroadcast uses one.
				m_WorkerThread.Join();
			}

			//close com port
			if (m_HSComm != null)
			{
				m_HSComm.CloseComm();
				m_HSComm = null;
			}

			// Ready drops to 0 in every disconnect path.
			m_ReadyProperty.Update(0);
		}

		//------------------------------------
		//  event handlers
		//------------------------------------
		private void OnBatchPreflightBegin(BatchPreflightEventArgs args)
		{
			// Asks the host to send updates for this batch preflight.
			if (args != null)
			{
				if (args.BatchPreflight != null)
					args.BatchPreflight.UpdatesWanted = true;
			}
		}

		private void OnSequenceStart(SequencePreflightEventArgs args)
		{
			// create new sequence info object
			m_SequenceInfo = new G1888HSSequenceInfo(args.SequencePreflight, m_InjectHandler.InjectCommand);
			ClearSampleAbortArray();
		}

		private void SetSampleAbort(int index, bool newValue)
		{
			// index is a vial number from 1 to 70; anything above 70 is outside the 71-entry
			// array.
			lock (m_SamplesToAbortLock)
			{
				m_SamplesToAbort[index] = newValue;
			}
		}

		private void ClearSampleAbortArray()
		{
			lock (m_SamplesToAbortLock)
			{
				for (int i = 0; i < MAXVIALS; i++)
					m_SamplesToAbort[i] = false;
			}
		}

		private void OnSequenceChange(SequencePreflightEventArgs oldSequenceArgs, SequencePreflightEventArgs newSequenceArgs)
		{
			// Keeps the existing sequence info, including its vial bounds, and only replaces its
			// preflight object.
			m_SequenceInfo.SeqPreflight = newSequenceArgs.SequencePreflight;
		}

		private void OnSequenceEnd(SequencePreflightEventArgs args)
		{
			// clear sequence info object
			m_SequenceInfo = null;
			// Sequence end also drops any method not yet started and all vial abort flags.
			ResetTriggers();
			ClearSampleAbortArray();
		}

		private void OnBroadcast(BroadcastEventArgs args)
		{
			// Broadcasts are ignored while disconnected, so no stop command is attempted on a
			// closed link.
			if (m_Connected == false)
				return;

			// Sanity check
			if (args == null)
				return;

			switch (args.Broadcast)
			{
				case Broadcast.Abort:
				case Broadcast.Stop:
					// A driver-caused abort sets the flag just before this broadcast arrives;
					// consuming it here keeps the instrument running and resets the flag for the
					// next genuine stop.
					if (m_DoNotStopInstrument)
					{
						// The sampler was aborted/stopped by the driver -> don't handle this event.
						m_DoNotStopInstrument = false;
					}
					else
					{
						ResetTriggers();

						if (m_SamplerIsRunning)
						{
							m_MyDevice.AuditMessage(AuditLevel.Info, Resources.INF_StopRunImmediately);
							// Argument 0 is used for Abort and Stop, while StopAtEndRun sends 1.
							// The running flag is cleared only if the instrument answers OK.
							if (CmdResponseOK(SendCommand(CmdStopRun + " 0")))
								m_SamplerIsRunning = false;
						}
					}
					break;
				case Broadcast.StopAtEndRun:
					ResetTriggers();

					if (m_SamplerIsRunning)
					{
						m_MyDevice.AuditMessage(AuditLevel.Info, Resources.INF_StopRunAfterSample);
						if (CmdResponseOK(SendCommand(CmdStopRun + " 1")))
							m_SamplerIsRunning = false;
					}
					break;
				// A pause only drops the pending method and start trigger; nothing is sent to the
				// instrument.
				case Broadcast.PauseSampler:
					ResetTriggers();
					break;
				default:
					break;
			}
		}

		private void OnSetPosition(SetPropertyEventArgs args)
		{
			SetIntPropertyEventArgs sipArgs = args as SetIntPropertyEventArgs;
			if (sipArgs.NewValue == null)
				return;
			// The stored position is what OnTransferPreflightToRun and the vial-not-found event
			// compare against.
			m_Position = sipArgs.NewValue.Value;
			m_InjectHandler.PositionProperty.Update(m_Position);
		}

		private void OnSetVolume(SetPropertyEventArgs args)
		{
			// At run time any volume is accepted without action; the check against the loop volume
			// is made in preflight by OnPfSetVolume.
			SetDoublePropertyEventArgs sdpArgs = args as SetDoublePropertyEventArgs;
			if (sdpArgs.NewValue == null)
				return;
		}

		private void OnPfSetVolume(SetPropertyEventArgs args)
		{
			SetDoublePropertyEventArgs sdpArgs = args as SetDoublePropertyEventArgs;
			if (sdpArgs.NewValue == null)
				return;
			// Any volume other than the fixed loop volume is reported as an error, for example a
			// request of 500 when the loop holds 1000.
			if (m_Volume != sdpArgs.NewValue)
				m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_InvalidSampleVolume);
		}

		//--------static properties---------------
		private void OnStandbyVentValvePurgeTime(SetPropertyEventArgs args)
		{
			SetIntPropertyEventArgs sipArgs = args as SetIntPropertyEventArgs;
			if (sipArgs.NewValue == null)
				return;

			// Sends for example HSCMVP 30 and updates the nominal only if the reply is OK.
			if (CmdResponseOK(SendCommand(CmdValvePurge + " " + sipArgs.NewValue.Value.ToString(CultureInfo.InvariantCulture))))
				m_StandbyValvePurgeNominal.Update(sipArgs.NewValue);
		}

		private void OnCarouselPosition(SetPropertyEventArgs args)
		{
			// Manual contexts only; the number is sent as given, for example HSCMCP 5. The value
			// property follows at the next status cycle.
			if (args.RunContext.IsManual == false)
			{
				return;
			}

			SetIntPropertyEventArgs sipArgs = args as SetIntPropertyEventArgs;
			if (sipArgs.NewValue == null)
			{
				return;
			}

			if (sipArgs.RunContext.IsManual == false)
			{
				return;
			}

			if (CmdResponseOK(SendCommand(CmdCarouselPosition + " " + sipArgs.NewValue.Value.ToString(CultureInfo.InvariantCulture))))
			{
				m_CarouselPositionNominal.Update(sipArgs.NewValue);
			}

		}

		private void OnTrayPosition(SetPropertyEventArgs args)
		{
			// Manual contexts only; sends for example HSCMTP 42 and updates the nominal only on an
			// OK reply.
			if (args.RunContext.IsManual == false)
			{
				return;
			}

			SetIntPropertyEventArgs sipArgs = args as SetIntPropertyEventArgs;
			if (sipArgs.NewValue == null)
			{
				return;
			}

			if (sipArgs.RunContext.IsManual == false)
			{
				return;
			}

			if (CmdResponseOK(SendCommand(CmdTrayPosition + " " + sipArgs.NewValue.Value.ToString(CultureInfo.InvariantCulture))))
			{
				m_TrayPositionNominal.Update(sipArgs.NewValue);
			}
		}

		private void OnTrayLifterPosition(SetPropertyEventArgs args)
		{
			if (args.RunContext.IsManual == false)
			{
				return;
			}

			SetIntPropertyEventArgs sipArgs = args as SetIntPropertyEventArgs;
			if (sipArgs.NewValue == null)
			{
				return;
			}

			if (sipArgs.RunContext.IsManual == false)
			{
				return;
			}

			// The integer is translated to the name the instrument expects, so 1 is sent as HSCMLT
			// UP; a value without a name sends nothing.
			INamedInt lifterPosition = m_LifterPositionType.NamedValues.Find(sipArgs.NewValue.Value);
			if (lifterPosition == null)
			{
				return;
			}

			if (CmdResponseOK(SendCommand(CmdTrayLifterPosition + " " + lifterPosition.Name)))
			{
				m_TrayLifterPositionNominal.Update(sipArgs.NewValue);
			}

		}

		private void OnSampleLifterPosition(SetPropertyEventArgs args)
		{
			if (args.RunContext.IsManual == false)
			{
				return;
			}

			SetIntPropertyEventArgs sipArgs = args as SetIntPropertyEventArgs;
			if (sipArgs.NewValue == null)
			{
				return;
			}

			if (sipArgs.RunContext.IsManual == false)
			{
				return;
			}

			// Same translation as the tray lifter, for example 0 is sent as HSCMLS DOWN.
			INamedInt lifterPosition = m_LifterPositionType.NamedValues.Find(sipArgs.NewValue.Value);
			if (lifterPosition == null)
			{
				return;
			}

			if (CmdResponseOK(SendCommand(CmdSampleLifterPosition + " " + lifterPosition.Name)))
			{
				m_SampleLifterPositionNominal.Update(sipArgs.NewValue);
			}

		}

		private void OnPressureValvePosition(SetPropertyEventArgs args)
		{
			if (args.RunContext.IsManual == false)
			{
				return;
			}

			SetIntPropertyEventArgs sipArgs = args as SetIntPropertyEventArgs;
			if (sipArgs.NewValue == null)
			{
				return;
			}

			if (sipArgs.RunContext.IsManual == false)
			{
				return;
			}

			// Valve values travel as words, so 0 is sent as HSCMPV CLOSED and 1 as HSCMPV OPEN.
			INamedInt valvePosition = m_ValvePositionType.NamedValues.Find(sipArgs.NewValue.Value);
			if (valvePosition == null)
			{
				return;
			}

			if (CmdResponseOK(SendCommand(CmdPressureValvePosition + " " + valvePosition.Name)))
			{
				m_PressureValvePositionNominal.Update(sipArgs.NewValue);
			}

		}

		private void OnShutterPosition(SetPropertyEventArgs args)
		{
			if (args.RunContext.IsManual == false)
			{
				return;
			}

			SetIntPropertyEventArgs sipArgs = args as SetIntPropertyEventArgs;
			if (sipArgs.NewValue == null)
			{
				return;
			}

			if (sipArgs.RunContext.IsManual == false)
			{
				return;
			}

			// The shutter has three settable positions; 1 is sent as HSCMSH MID.
			INamedInt shutterPosition = m_ShutterPositionType.NamedValues.Find(sipArgs.NewValue.Value);
			if (shutterPosition == null)
			{
				return;
			}

			if (CmdResponseOK(SendCommand(CmdShutterPosition + " " + shutterPosition.Name)))
			{
				m_ShutterPositionNominal.Update(sipArgs.NewValue);
			}

		}

		private void OnSampleValvePosition(SetPropertyEventArgs args)
		{
			if (args.RunContext.IsManual == false)
			{
				return;
			}

			SetIntPropertyEventArgs sipArgs = args as SetIntPropertyEventArgs;
			if (sipArgs.NewValue == null)
			{
				return;
			}

			if (sipArgs.RunContext.IsManual == false)
			{
				return;
			}

			// Uses the same CLOSED/OPEN translation as the pressure valve.
			INamedInt valvePosition = m_ValvePositionType.NamedValues.Find(sipArgs.NewValue.Value);
			if (valvePosition == null)
			{
				return;
			}

			if (CmdResponseOK(SendCommand(CmdSampleValvePosition + " " + valvePosition.Name)))
			{
				m_SampleValvePositionNominal.Update(sipArgs.NewValue);
			}

		}

		private void OnVentValvePosition(SetPropertyEventArgs args)
		{
			if (args.RunContext.IsManual == false)
			{
				return;
			}

			SetIntPropertyEventArgs sipArgs = args as SetIntPropertyEventArgs;
			if (sipArgs.NewValue == null)
			{
				return;
			}

			if (sipArgs.RunContext.IsManual == false)
			{
				return;
			}

			// Uses the same CLOSED/OPEN translation as the pressure valve.
			INamedInt valvePosition = m_ValvePositionType.NamedValues.Find(sipArgs.NewValue.Value);
			if (valvePosition == null)
			{
				return;
			}

			if (CmdResponseOK(SendCommand(CmdVentValvePosition + " " + valvePosition.Name)))
			{
				m_VentValvePositionNominal.Update(sipArgs.NewValue);
			}

		}

		private void OnGlobalReset(CommandEventArgs args)
        {
            //OnlyAllowedToManual
			if (args.RunContext.IsManual == false)
			{
				m_MyDevice.AuditMessage(AuditLevel.Error, String.Format(Resources.ERR_OnlyManualModeAllowed, ((ISymbol)args.Command).Owner.Name, ((ISymbol)args.Command).Name));
				return;
			}

			// The command reply is checked only to log known errors; the info message is written
			// whatever the outcome.
			CmdResponseOK(SendCommand(CmdGlobalReset));
			m_MyDevice.AuditMessage(AuditLevel.Info, Resources.INF_InstrumentGlobalReset);
		}

		private void OnSoftReset(CommandEventArgs args)
        {
            //OnlyAllowedToManual
			if (args.RunContext.IsManual == false)
			{
				m_MyDevice.AuditMessage(AuditLevel.Error, String.Format(Resources.ERR_OnlyManualModeAllowed, ((ISymbol)args.Command).Owner.Name, ((ISymbol)args.Command).Name));
				return;
			}

			m_ResetCounter = 60;	// wait 1 minute until 'Soft Reset' is finished
			CmdResponseOK(SendCommand(CmdSoftReset));
			m_MyDevice.AuditMessage(AuditLevel.Info, Resources.INF_InstrumentSoftReset);
			// HSStatus shows SOFT RESET until the first status poll after the countdown overwrites
			// it.
			m_HSStatus.Update(SoftResetInProgress);
		}

		private void OnSetManualCommand(SetPropertyEventArgs args)
		{
			SetStringPropertyEventArgs sist_args = args as SetStringPropertyEventArgs;
			string cmd = sist_args.NewValue;

            // The reply is discarded, but SendCommand still dispatches any events it contains.
            SendCommand(cmd);
		}

		//--------preflight---------------
		void OnPreflightBegin(PreflightEventArgs args)
		{
			// Each run context gets its own variables. InjectCommand starts false until
			// OnPreflightInject sees an inject in the program.
			args.RunContext.CustomData = new PreflightVars { InjectCommand = false };
		}

		private void OnPreflightEnd(PreflightEventArgs args)
		{
			// Checks run only during a ready check and only while connected. Method properties are
			// gathered into a fresh HSMethod while duplicates and illegal steps are reported; for
			// a non-manual program that injects, the collected method is then checked for
			// completeness and consistency.
			if (m_Connected == false)
				return;

			PreflightVars vars = args.RunContext.CustomData as PreflightVars;
			bool isManual = args.RunContext.IsManual;

			if (args.RunContext.IsReadyCheck == true)
			{
				// Collects one bit per assigned parameter so duplicates and missing parameters can
				// be detected.
				int setFlags = MethodFlagNone;

				vars.HSMethod = new HSMethod();

				foreach (IProgramStep st in args.RunContext.ProgramSteps)
				{
					ICommandStep cmdStep = st as ICommandStep;
					if (cmdStep != null && cmdStep.Command == m_InjectHandler.InjectCommand)
					{
						if (!SetMethodFlags(ref setFlags, InjectCommandFlag))
							m_MyDevice.AuditMessage(AuditLevel.Error, string.Format(Resources.ERR_MultipleAssignedCommandInPreflight, cmdStep.Command.Name));

						// The inject must sit at retention time 0 minutes; any other time is
						// reported.
						if (cmdStep.Retention.Minutes != 0)
							m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_InjectRetentionTime);
					}

					IPropertyAssignmentStep pasStep = st as IPropertyAssignmentStep;
					if (pasStep != null)
					{
						// method parameters are not allowed in manual mode
						if (isManual == true)
						{
							if (pasStep.Property == m_InjectHandler.PositionProperty
								|| pasStep.Property == m_OvenTempNominal
								|| pasStep.Property == m_LoopTempNominal
								|| pasStep.Property == m_TransferLineTempNominal
								|| pasStep.Property == m_VialSize
								|| pasStep.Property == m_Shaking
								|| pasStep.Property == m_GCCycleTime
								|| pasStep.Property == m_VialEquilibrationTime
								|| pasStep.Property == m_PressurizationTime
								|| pasStep.Property == m_PressurizationEqTime
								|| pasStep.Property == m_LoopFillTime
								|| pasStep.Property == m_LoopEquilibrationTime
								|| pasStep.Property == m_InjectTime
								|| pasStep.Property == m_MHEConcMode
								|| pasStep.Property == m_ExtractionsPerVial
								|| pasStep.Property == m_StabilizationTime
								|| pasStep.Property == m_SequenceValvePurgeTime
								|| pasStep.Property == m_ParIncOvenTempStep
								|| pasStep.Property == m_ParIncVialEquilibrationStep)
							{
								m_MyDevice.AuditMessage(AuditLevel.Error, String.Format(Resources.ERR_ManualModeNotAllowed, pasStep.Value.Property.Owner.Name, pasStep.Value.Property.Name));
								if (pasStep.Property == m_InjectHandler.PositionProperty)
								{
									m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_InjectPositionInsidePGM);
								}
								continue;
							}
						}

						// Each assignment stores its value and sets its bit. MHEConcMode uses
						// MultiHsExtractionFlag, so it is the step that satisfies that bit of
						// MethodFlagAll.
						if (pasStep.Property == m_OvenTempNominal)
							vars.HSMethod.OvenTempNominal = GetAndCheckIntPropertyAssignment(pasStep.Value, ref setFlags, OvenTempNominalFlag);
						else if (pasStep.Property == m_LoopTempNominal)
							vars.HSMethod.LoopTempNominal = GetAndCheckIntPropertyAssignment(pasStep.Value, ref setFlags, LoopTempNominalFlag);
						else if (pasStep.Property == m_TransferLineTempNominal)
							vars.HSMethod.TransferLineTempNominal = GetAndCheckIntPropertyAssignment(pasStep.Value, ref setFlags, TransferLineTempNominalFlag);
						else if (pasStep.Property == m_VialSize)
							vars.HSMethod.VialSize = GetAndCheckIntPropertyAssignment(pasStep.Value, ref setFlags, VialSizeFlag);
						else if (pasStep.Property == m_Shaking)
							vars.HSMethod.Shaking = GetAndCheckIntPropertyAssignment(pasStep.Value, ref setFlags, ShakingFlag);
						else if (pasStep.Property == m_GCCycleTime)
							vars.HSMethod.GCCycleTime = GetAndCheckDoublePropertyAssignment(pasStep.Value, ref setFlags, GCCycleTimeFlag);
						else if (pasStep.Property == m_VialEquilibrationTime)
							vars.HSMethod.VialEquilibrationTime = GetAndCheckDoublePropertyAssignment(pasStep.Value, ref setFlags, VialEquilibrationTimeFlag);
						else if (pasStep.Property == m_PressurizationTime)
							vars.HSMethod.PressurizationTime = GetAndCheckDoublePropertyAssignment(pasStep.Value, ref setFlags, PressurizationTimeFlag);
						else if (pasStep.Property == m_PressurizationEqTime)
							vars.HSMethod.PressurizationEqTime = GetAndCheckDoublePropertyAssignment(pasStep.Value, ref setFlags, PressurizationEqTimeFlag);
						else if (pasStep.Property == m_LoopFillTime)
							vars.HSMethod.LoopFillTime = GetAndCheckDoublePropertyAssignment(pasStep.Value, ref setFlags, LoopFillTimeFlag);
						else if (pasStep.Property == m_LoopEquilibrationTime)
							vars.HSMethod.LoopEquilibrationTime = GetAndCheckDoublePropertyAssignment(pasStep.Value, ref setFlags, LoopEquilibrationTimeFlag);
						else if (pasStep.Property == m_InjectTime)
							vars.HSMethod.InjectTime = GetAndCheckDoublePropertyAssignment(pasStep.Value, ref setFlags, InjectTimeFlag);
						else if (pasStep.Property == m_MHEConcMode)
							vars.HSMethod.MHEConcMode = GetAndCheckIntPropertyAssignment(pasStep.Value, ref setFlags, MultiHsExtractionFlag);
						else if (pasStep.Property == m_ExtractionsPerVial)
							vars.HSMethod.ExtractionsPerVial = GetAndCheckIntPropertyAssignment(pasStep.Value, ref setFlags, ExtractionsPerVialFlag);
						else if (pasStep.Property == m_StabilizationTime)
							vars.HSMethod.StabilizationTime = GetAndCheckDoublePropertyAssignment(pasStep.Value, ref setFlags, StabilizationTimeFlag);
						else if (pasStep.Property == m_SequenceValvePurgeTime)
							vars.HSMethod.SequenceValvePurgeTime = GetAndCheckDoublePropertyAssignment(pasStep.Value, ref setFlags, SequenceValvePurgeTimeFlag);
						else if (pasStep.Property == m_ParIncOvenTempStep)
							vars.HSMethod.ParIncOvenTempStep = GetAndCheckIntPropertyAssignment(pasStep.Value, ref setFlags, ParIncOvenTempStepFlag);
						else if (pasStep.Property == m_ParIncVialEquilibrationStep)
							vars.HSMethod.ParIncVialEquilibrationStep = GetAndCheckDoublePropertyAssignment(pasStep.Value, ref setFlags, ParIncVialEquilibrationStepFlag);
						else if (pasStep.Property == m_CarouselPositionNominal ||
							pasStep.Property == m_TrayPositionNominal ||
							pasStep.Property == m_TrayLifterPositionNominal ||
							pasStep.Property == m_SampleLifterPositionNominal ||
							pasStep.Property == m_PressureValvePositionNominal ||
							pasStep.Property == m_ShutterPositionNominal ||
							pasStep.Property == m_SampleValvePositionNominal ||
							pasStep.Property == m_VentValvePositionNominal)
						{
							// Position nominals are accepted only in manual mode; outside it they
							// are reported, and their handlers would ignore them anyway.
							if (!isManual)
							{
								m_MyDevice.AuditMessage(AuditLevel.Error, String.Format(Resources.ERR_OnlyManualModeAllowed, pasStep.Value.Property.Owner.Name, pasStep.Value.Property.Name));
							}
						}

						// The injection position comes from the sequence, so assigning it inside a
						// program is always reported.
						if (pasStep.Property == m_InjectHandler.PositionProperty)
						{
							m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_InjectPositionInsidePGM);
						}
					}
				}

				// The flags travel with the run context; CheckMHEConcAndExtPerVial and
				// CheckExtPerVialAndMHEConc read them later.
				vars.FlagsPropsSetInMethod = setFlags;

				// Do not check active method if manual mode
				if (!isManual && (setFlags & InjectCommandFlag) != 0)
				{
					// Every bit of MethodFlagAll must be set. For example, a method missing only
					// the shaking assignment has 819199 − 16 = 819183 and is reported incomplete.
					if ((setFlags & MethodFlagAll) != MethodFlagAll)
						m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_MethodIncomplete);

					if (!CheckGCCycleTime(vars))
						m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_GCCycleTimeTooShort);

					if (!CheckParameterIncrement(vars))
						m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_ParameterIncNotExclusive);

					if (!CheckVialSize(vars))
						m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_VialSize);

					if (!CheckMHEConcAndParInc(vars))
						m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_ParameterIncAndMHE);

					if (!CheckMHEConcAndExtPerVial(vars))
						m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_MethodIncomplete);

					// A run started from the instrument keyboard blocks a new run from the host.
					if (m_StartKeyHasBeenPressed)
						m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_AlreadyRunning);

				}
			}
        }

		/// <summary>
		/// Returns false and leaves the flags unchanged if any bit is already set. With actual 3
		/// and new 2 the result is false; with actual 3 and new 4 the flags become 7.
		/// </summary>
		bool SetMethodFlags(ref int actualFlags, int newFlags)
		{
			if ((actualFlags & newFlags) != 0)
				return false;	// error double parameter setting
			actualFlags |= newFlags;
			return true;
		}

		int GetAndCheckIntPropertyAssignment(IPropertyValue Value, ref int currentFlags, int addFlag)
		{
			// A null value is reported and a duplicate assignment is reported; both cases return 0
			// instead of a value, and a duplicate does not change the flags.
			IIntPropertyValue intValue = Value as IIntPropertyValue;
			int hsValue = 0;

			if (intValue.Value != null)
			{
				if (!SetMethodFlags(ref currentFlags, addFlag))
					m_MyDevice.AuditMessage(AuditLevel.Error, string.Format(Resources.ERR_MultipleAssignedValueInPreflight, intValue.Property.Owner.Name, intValue.Property.Name));
				else
					hsValue = intValue.Value.Value;
			}
			else
			{
				m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_NoValueInPreflight);
			}
			return hsValue;
		}

		double GetAndCheckDoublePropertyAssignment(IPropertyValue Value, ref int currentFlags, int newFlag)
		{
			// Same rules as the integer variant: a null value or a duplicate returns 0.0 after an
			// error message.
			IDoublePropertyValue doubleValue = Value as IDoublePropertyValue;
			double hsValue = 0.0;

			if (doubleValue.Value != null)
			{
				if (!SetMethodFlags(ref currentFlags, newFlag))
					m_MyDevice.AuditMessage(AuditLevel.Error, string.Format(Resources.ERR_MultipleAssignedValueInPreflight, doubleValue.Property.Owner.Name, doubleValue.Property.Name));
				else
					hsValue = doubleValue.Value.Value;
			}
			else
			{
				m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_NoValueInPreflight);
			}
			return hsValue;
		}

		bool CheckGCCycleTime(PreflightVars vars)
		{
			if (!vars.InjectCommand)
				return true;
		
			// For example, pressurization 0.2 + pressurization equilibration 0.1 + loop fill 0.2 +
			// loop equilibration 0.05 + inject 0.5 + margin 0.5 = 1.55, so a GC cycle time of 1.5
			// fails and 1.6 passes.
			if (vars.HSMethod.GCCycleTime <= vars.HSMethod.PressurizationTime + vars.HSMethod.PressurizationEqTime +
				vars.HSMethod.LoopFillTime + vars.HSMethod.LoopEquilibrationTime + vars.HSMethod.InjectTime + GCCycleTimeCheckAddOn)
				return false;

			return true;
		}

		bool CheckParameterIncrement(PreflightVars vars)
		{
			if (!vars.InjectCommand)
				return true;

			// Only one kind of increment may be active; an oven step of 5 together with an
			// equilibration step of 2.0 fails.
			if (vars.HSMethod.ParIncOvenTempStep != 0 && vars.HSMethod.ParIncVialEquilibrationStep != 0)
				return false;

			return true;
		}

		bool CheckMHEConcAndParInc(PreflightVars vars)
		{
			if (!vars.InjectCommand)
				return true;

			// In concentration mode no parameter increment is allowed
			if (vars.HSMethod.MHEConcMode != 0)
			{
				// With concentration mode on, either non-zero increment fails.
				if (vars.HSMethod.ParIncOvenTempStep != 0 || vars.HSMethod.ParIncVialEquilibrationStep != 0)
					return false;
			}

			return true;
		}

		bool CheckMHEConcAndExtPerVial(PreflightVars vars)
		{
			if (!vars.InjectCommand)
				return true;

			// In concentration mode the extraction per vial must be configured
			if (vars.HSMethod.MHEConcMode != 0 && (vars.FlagsPropsSetInMethod & ExtractionsPerVialFlag) == 0)
				return false;

			return true;
		}

		bool CheckVialSize(PreflightVars vars)
		{
			if (!vars.InjectCommand)
				return true;

			// An unassigned vial size is 0 and therefore fails as well.
			if (vars.HSMethod.VialSize != 10 && vars.HSMethod.VialSize != 20)
				return false;

			return true;
		}

        private void OnTransferPreflightToRun(PreflightEventArgs args)
        {
			// Manual runs are skipped. For a new sequence this validates the method, fills in its
			// vials and MHE settings and queues a copy; for a growing multi-vial sequence it
			// extends the running method's last vial. In both cases a sample whose vial was
			// reported missing is aborted.
			if (!m_Connected || args.RunContext.IsManual)
				return;

			PreflightVars vars = args.RunContext.CustomData as PreflightVars;
			G1888HSSequenceInfo seqInfo = m_SequenceInfo;

			if (vars != null && seqInfo != null)
			{
				// get skip method state
				vars.InjectCommand = !seqInfo.isBlankRun(seqInfo.SeqPreflight.RunningIndex);

				// New sequence?
				bool newSequenceState = seqInfo.IsNewHSSequence();
				// Only the first sample of a headspace sequence downloads a method; later samples
				// run from the same downloaded method.
				if (newSequenceState)
				{
					// A run started from the instrument's keyboard makes a new host sequence
					// abort.
					if (m_StartKeyHasBeenPressed)
					{
						// Skip transfer pf 2 run because start key has been pressed manually
						m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_AlreadyRunning);
						return;
					}

					// do only if method chain is not skipped
					if (vars.InjectCommand)
					{
						// get first/last vial
						seqInfo.UpdateVialInfo(seqInfo.SeqPreflight.RunningIndex);

						// set start and end position in method
						UpdateVialsUsed(seqInfo, vars);

						// if Multiple HS extraction (MHE) set some parameter
						if (seqInfo.IsMHESequence())
						{
							// In an MHE sequence every sample is an extraction of the same vial,
							// so the sample count of the sequence sets the extractions per vial.
							vars.HSMethod.MultiHsExtraction = MHE_ON;
							vars.HSMethod.ExtractionsPerVial = seqInfo.NumberOfHSSequenceSamples();
						}
						// if Multiple HS extraction Concentration (MHEC) set some parameter
						if (vars.HSMethod.MHEConcMode == MHE_ON)
						{
							// Illegal combination: Concentration mode and MHE
							if (seqInfo.IsMHESequence())
							{
								// Concentration mode and an MHE sequence exclude each other, and
								// the transfer is aborted.
								m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_IllegalMultiHSCombination);
								return;
							}

							vars.HSMethod.MultiHsExtraction = MHE_CONC;
						}

						// Preflight checks are repeated with the final method, now at Abort level,
						// because the sequence may have changed since the ready check.
						if (!CheckMHEConcAndParInc(vars))
						{
							m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_ParameterIncAndMHE);
							return;
						}

						if (!CheckMHEConcAndExtPerVial(vars))
						{
							m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_MethodIncomplete);
							return;
						}

						// This pair checks MultiHsExtraction, which now also reflects an MHE
						// sequence: MHE ON with a parameter increment fails here although it
						// passed CheckMHEConcAndParInc.
						if (!CheckParIncAndMHE(vars))
						{
							m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_ParameterIncAndMHE);
							return;
						}

						if (!CheckExtPerVialAndMHEConc(vars))
						{
							m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_MethodIncomplete);
							return;
						}

						// A copy is queued so later edits to this run's variables do not change
						// the method the worker thread downloads; a second method while one is
						// pending is refused by the queue.
						m_HSMethodQueue.Enqueue(vars.HSMethod.Clone());
					}	// if (skip)

					// set temperature nominal values ASAP in Chromeleon (may be switched off in method chain downstream)
					UpdateTempProperties(vars.HSMethod);
				}	// if (isNewSequence)
				else if (!seqInfo.IsMHESequence())
				{	// not new sequence and not MHE (i.e. Multi Vial)
					// A new sequence info is built from the same preflight object so the vial
					// bounds are recomputed and compared with the ones in use.
					G1888HSSequenceInfo nextSequenceInfo = new G1888HSSequenceInfo(seqInfo.SeqPreflight, m_InjectHandler.InjectCommand);

					// get first/last vial
					nextSequenceInfo.UpdateVialInfo(nextSequenceInfo.SeqPreflight.RunningIndex);

					// Only growth is acted on; a sequence that shrank or stayed the same leaves
					// the running method alone.
					if (nextSequenceInfo.LastVial.VialNumber > seqInfo.LastVial.VialNumber)
					{
						// sequence has been changed and number of samples has been increased
						seqInfo.LastVial = nextSequenceInfo.LastVial;

						// set end position in method
						UpdateVialsUsed(seqInfo, vars);

						// update running method 
						if (CmdResponseOK(SendCommand(CmdPauseRun)))
						{
							// The run is paused, then resumed with the new last vial in the second
							// of ten fields; last vial 12 gives HSCMRR 0,12,0,0,0,0,0,0,0,0. The
							// resume is sent only if the pause was accepted.
							CmdResponseOK(SendCommand(CmdResumeRun + " 0," + seqInfo.LastVial.VialNumber.ToString(CultureInfo.InvariantCulture) + ",0,0,0,0,0,0,0,0"));
						}

						// set temperature nominal values ASAP in Chromeleon (may be switched off in method chain downstream)
						UpdateTempProperties(vars.HSMethod);
					}
				}
			}

			// Set by a vial-not-found event for this position. The driver aborts the sample itself
			// and sets m_DoNotStopInstrument so the resulting broadcast does not stop the sampler.
			if (m_SamplesToAbort[m_Position])
			{
				if (vars.HSMethod.MultiHsExtraction == MHE_ON)
				{
					// Vial not found in tray -> abort sequence (MHE)
					m_MyDevice.AbortSample(String.Format(Resources.ERR_VialNotFoundInTray, m_Position.ToString()));
					// With MHE ON the flag is left set, so every later sample at this position is
					// aborted too.
					m_DoNotStopInstrument = true;
				}
				else
				{
					// Vial not found in tray -> abort sample and continue sequence
					m_MyDevice.AbortSample(String.Format(Resources.ERR_VialNotFoundInTray, m_Position.ToString()));
					m_DoNotStopInstrument = true;
					// In other modes the flag is cleared so the sequence continues with the next
					// sample.
					SetSampleAbort(m_Position, false);
				}
			}
        }

		bool CheckParIncAndMHE(PreflightVars vars)
		{
			if (!vars.InjectCommand)
				return true;

			// In MHE mode (On or Concentration) no parameter increment is allowed
			if (vars.HSMethod.MultiHsExtraction != 0)
			{
				if (vars.HSMethod.ParIncOvenTempStep != 0 || vars.HSMethod.ParIncVialEquilibrationStep != 0)
					return false;
			}

			return true;
		}

		bool CheckExtPerVialAndMHEConc(PreflightVars vars)
		{
			if (!vars.InjectCommand)
				return true;

			// In concentration mode the extraction per vial must be configured
			if (vars.HSMethod.MultiHsExtraction == MHE_CONC && (vars.FlagsPropsSetInMethod & ExtractionsPerVialFlag) == 0)
				return false;

			return true;
		}

		void UpdateTempProperties(HSMethod hsMethod)
		{
			// Shows the queued method's values in the host's properties before the worker thread
			// downloads them.
			m_OvenTempNominal.Update(hsMethod.OvenTempNominal);
			m_LoopTempNominal.Update(hsMethod.LoopTempNominal);
			m_TransferLineTempNominal.Update(hsMethod.TransferLineTempNominal);
			m_StabilizationTime.Update(hsMethod.StabilizationTime);
			m_VialSize.Update(hsMethod.VialSize);
			m_Shaking.Update(hsMethod.Shaking);
			m_MHEConcMode.Update(hsMethod.MHEConcMode);
			m_GCCycleTime.Update(hsMethod.GCCycleTime);
			m_VialEquilibrationTime.Update(hsMethod.VialEquilibrationTime);
			m_PressurizationTime.Update(hsMethod.PressurizationTime);
			m_PressurizationEqTime.Update(hsMethod.PressurizationEqTime);
			m_LoopFillTime.Update(hsMethod.LoopFillTime);
			m_LoopEquilibrationTime.Update(hsMethod.LoopEquilibrationTime);
			m_InjectTime.Update(hsMethod.InjectTime);
			m_SequenceValvePurgeTime.Update(hsMethod.SequenceValvePurgeTime);
			m_ParIncOvenTempStep.Update(hsMethod.ParIncOvenTempStep);
			m_ParIncVialEquilibrationStep.Update(hsMethod.ParIncVialEquilibrationStep);
			m_FirstVial.Update(hsMethod.FirstVial);
			m_LastVial.Update(hsMethod.LastVial);
			m_MultiHsExtraction.Update(hsMethod.MultiHsExtraction);

			// Zero means the method did not set a count, and it is below the property's range of 2
			// to 100.
			if (hsMethod.ExtractionsPerVial > 0)
				m_ExtractionsPerVial.Update(hsMethod.ExtractionsPerVial);
		}

		static void UpdateVialsUsed(G1888HSSequenceInfo seqInfo, PreflightVars preflightVars)
		{
			// The vials come from the sequence info; the last vial's sample index also limits how
			// far the host prepares samples ahead.
			preflightVars.HSMethod.FirstVial = seqInfo.FirstVial.VialNumber;
			preflightVars.HSMethod.LastVial = seqInfo.LastVial.VialNumber;
			seqInfo.SeqPreflight.LastPreparingIndex = seqInfo.GetSampleIndex(seqInfo.LastVial.LocalUrl);
		}

		private void OnPreflightInject(CommandEventArgs args)
        {
			// check inject Volume
			var vars = args.RunContext.CustomData as PreflightVars;
			var blankPar = args.ParameterValue(m_InjectHandler.InjectCommand.FindParameter("Blank")) as IIntParameterValue;
			if (blankPar != null)
			{
				var skipValue = (m_InjectHandler.InjectCommand.FindParameter("Blank") as IIntParameter).DataType.NamedValues.Find("Skip").Value;
				// The inject counts as real unless the Blank parameter equals the Skip named
				// value; an unset parameter becomes −1 and therefore counts as an inject.
				vars.InjectCommand = (blankPar.Value.GetValueOrDefault(-1) != skipValue);
			}
			else
			{
				vars.InjectCommand = true;
			}

			if (args.RunContext.IsReadyCheck)
			{
				if (args.RunContext.IsManual)
					m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_ManualInject);
				// The position must come from the sequence, so an explicit Position parameter on
				// the inject is reported.
				if (args.ParameterValue(m_InjectHandler.InjectCommand.FindParameter("Position")) as IIntParameterValue != null)
					m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_InjectPositionParNotAllowed);
			}
        }

		void OnBatchPreflightEmergencyProgram(BatchEntryPreflightEventArgs args)
		{
			// An emergency program in a batch is reported only as a warning.
			m_MyDevice.AuditMessage(AuditLevel.Warning, Resources.ERR_EmergencyProgram);
		}

		//--------SendCommand---------------
		private string SendCommand(string cmd)
		{
			// Sends one command and returns the reply from its tag onward, or an empty string when
			// the command is shorter than six characters or the tag is not found. Events in the
			// reply are dispatched first, whatever the command.
			int responseIndex = -1;
			string recv = string.Empty;

			recv = m_HSComm.SendCmd(cmd);

			// check response:
			//
			// cmd: HSCMCS ?
			// recv: HSCMCSCOK "SWINIT"0000;"Initiali";"SY STANDBY  ";"";"";"";"";"";"";"";"";"D:DG3 U:254";"";"GFC 6";"Honeywell"

			if (cmd.Length >= 6)
			{
				// The tag swaps the first two character pairs, so HSCMCS ? looks for CMHS.
				string responseTag = cmd.Substring(2, 2) + cmd.Substring(0, 2);
				responseIndex = recv.IndexOf(responseTag);
			}

			// Discard events: it is possible the recv.buffer has an event prepended, we must scan and discard it
			int pos = -1;
			int tries = 0;

			while ((pos = recv.IndexOf(EventStringSignature, pos + 1)) >= 0)
			{
				// The substring runs to the end of the reply, so EventHandler reads only its first
				// six characters and the parameters that follow.
				EventHandler(recv.Substring(pos));

				// The counter is checked after each event, so at most 12 events are handled per
				// reply.
				if (tries++ > 10)	//loop secure
					break;
			}

			// Extract the actual response, if any
			if (responseIndex == -1)
				return "";

			return recv.Substring(responseIndex);
		}

		//--------CmdResponseOK---------------
        private bool CmdResponseOK(string cmdResponse)
		{
			try
			{
				//cmdResponse, e.g. "HSCMKLCOK"
				//must be at least 9 bytes log, because we have to check 2 bytes after 7 index (0..*6..8)
				if (cmdResponse.Length >= 9)
				{
					if (cmdResponse.Substring(7, 2) == ErrNoError)
						return true;
				}

				// Any reply not reading OK at index 7, including an empty one, goes to
				// CmdResponseERR so known error codes are logged.
				CmdResponseERR(cmdResponse);
				return false;
			}
			catch
			{
				return false;	// if any parsing error occurs
			}
		}

        //--------CmdResponseERR---------------
        private bool CmdResponseERR(string cmdResponse)
		{
			// Returns true only for the five known error codes. Callers that read data treat true
			// as failure, and otherwise go on parsing, where their field counts reject an empty or
			// unexpected reply.
			bool ret = false;

			try
			{
                //cmdResponse, e.g. "HSCMKLCER 10"
                //must be at least 13 bytes log, because we have to check 6 bytes after 7 index (0..*6..12)
				if (cmdResponse.Length < 13)
				{
					ret = false;
				}
				else
				{
					switch (cmdResponse.Substring(7, 6))
					{
						case ErrMissingParameter:
							m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_CmdMissingParameter);
							ret = true;
							break;

						case ErrInvalidParameter:
							m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_CmdInvalidParameter);
							ret = true;
							break;

						case ErrInvalidOpcode:
							m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_CmdInvalidOpcode);
							ret = true;
							break;

						case ErrInvalidDestination:
							m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_InvalidDestination);
							ret = true;
							break;

						case ErrInvalidState:
							// Invalid state is logged at Error level; the other four codes are
							// logged at Abort level.
							m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_CmdInvalidState);
							ret = true;
							break;

						default:
							ret = false;
							break;
					}
				}
			}
			catch
			{
				ret = false;
			}

			return ret;
		}

		//--------SetActiveMethod---------------
		private bool SetActiveMethod(HSMethod hsMethod)
		{
			INamedInt ShakingValue;
			string strAM = string.Empty;

			try
			{
				// Builds "
				// oven,loop,transfer,SHAKE,first,last,extractions,cycle,vialEq,press,fill,loopEq,inject,pressEq,MHE",
				// for example " 80,90,100,LOW,1,10,0,10.0,15.0,0.20,0.20,0.05,0.50,0.10,OFF", with
				// one or two decimals as the instrument reads them.
				strAM = " " + hsMethod.OvenTempNominal.ToString(CultureInfo.InvariantCulture) + ",";
				strAM = strAM + hsMethod.LoopTempNominal.ToString(CultureInfo.InvariantCulture) + ",";
				strAM = strAM + hsMethod.TransferLineTempNominal.ToString(CultureInfo.InvariantCulture) + ",";
				// Shaking and MHE are sent as names; an index without a name aborts the download
				// before anything is sent.
				if ((ShakingValue = m_ShakingType.NamedValues.Find(hsMethod.Shaking)) == null)
				{
					return false;
				}
				strAM = strAM + ShakingValue.Name + ",";
				strAM = strAM + hsMethod.FirstVial.ToString(CultureInfo.InvariantCulture) + ",";
				strAM = strAM + hsMethod.LastVial.ToString(CultureInfo.InvariantCulture) + ",";
				strAM = strAM + hsMethod.ExtractionsPerVial.ToString(CultureInfo.InvariantCulture) + ",";
				strAM = strAM + hsMethod.GCCycleTime.ToString("F1", CultureInfo.InvariantCulture) + ",";
				strAM = strAM + hsMethod.VialEquilibrationTime.ToString("F1", CultureInfo.InvariantCulture) + ",";
				strAM = strAM + hsMethod.PressurizationTime.ToString("F2", CultureInfo.InvariantCulture) + ",";
				strAM = strAM + hsMethod.LoopFillTime.ToString("F2", CultureInfo.InvariantCulture) + ",";
				strAM = strAM + hsMethod.LoopEquilibrationTime.ToString("F2", CultureInfo.InvariantCulture) + ",";
				strAM = strAM + hsMethod.InjectTime.ToString("F2", CultureInfo.InvariantCulture) + ",";
				strAM = strAM + hsMethod.PressurizationEqTime.ToString("F2", CultureInfo.InvariantCulture) + ",";
				if ((ShakingValue = m_MultiHsExtractionType.NamedValues.Find(hsMethod.MultiHsExtraction)) == null)
				{
					return false;
				}
				// The variable named for shaking now holds the MHE named value.
				strAM += ShakingValue.Name;
			}
			catch
			{
				return false;
			}

			if (CmdResponseOK(SendCommand(CmdActiveMethod + strAM)) == false)
			{
				return false;
			}

			return true;
		}

		//--------GetActiveMethod---------------
		private bool GetActiveMethod()
		{
			INamedInt ShakingValue;
			// Reads the instrument's active method into the properties, in the same field order
			// that SetActiveMethod writes.
			string response = SendCommand(CmdActiveMethod + " " + ParRequest);
			if (CmdResponseERR(response))
			{
				return false;
			}

			string[] splitSeparators = { ",", " ", "\r" };
			string[] valuesSplitted = response.Split(splitSeparators, StringSplitOptions.RemoveEmptyEntries);
			// Token 0 is the reply tag and tokens 1 to 15 are the fields, so any other count means
			// an unexpected reply.
			if (valuesSplitted.Length != 16)
			{
				return false;
			}

			double dblInjectTime = 0.0, dblLoopEquilibrationTime = 0.0, dblLoopFillTime = 0.0;

			try
			{
				// Each nominal temperature may arrive as OFF or as a number; the named value is
				// tried first.
				if ((ShakingValue = m_OvenTempNominalType.NamedValues.Find(valuesSplitted[1])) == null)
					m_OvenTempNominal.Update(Convert.ToInt32(valuesSplitted[1], CultureInfo.InvariantCulture));
				else
					m_OvenTempNominal.Update(ShakingValue.Value);

				if ((ShakingValue = m_LoopTempNominalType.NamedValues.Find(valuesSplitted[2])) == null)
					m_LoopTempNominal.Update(Convert.ToInt32(valuesSplitted[2], CultureInfo.InvariantCulture));
				else
					m_LoopTempNominal.Update(ShakingValue.Value);

				if ((ShakingValue = m_TransferLineTempNominalType.NamedValues.Find(valuesSplitted[3])) == null)
					m_TransferLineTempNominal.Update(Convert.ToInt32(valuesSplitted[3], CultureInfo.InvariantCulture));
				else
					m_TransferLineTempNominal.Update(ShakingValue.Value);

				if ((ShakingValue = m_ShakingType.NamedValues.Find(valuesSplitted[4])) == null)
					return false;
				else
					m_Shaking.Update(ShakingValue.Value);

				m_FirstVial.Update(Convert.ToInt32(valuesSplitted[5], CultureInfo.InvariantCulture));
				m_LastVial.Update(Convert.ToInt32(valuesSplitted[6], CultureInfo.InvariantCulture));

				// X means no extraction count is set, and the property keeps its old value.
				if (valuesSplitted[7] != ParDontCare)
					m_ExtractionsPerVial.Update(Convert.ToInt32(valuesSplitted[7], CultureInfo.InvariantCulture));

				m_GCCycleTime.Update(Convert.ToDouble(valuesSplitted[8], CultureInfo.InvariantCulture));
				m_VialEquilibrationTime.Update(Convert.ToDouble(valuesSplitted[9], CultureInfo.InvariantCulture));
				m_PressurizationTime.Update(Convert.ToDouble(valuesSplitted[10], CultureInfo.InvariantCulture));

				dblLoopFillTime = Convert.ToDouble(valuesSplitted[11], CultureInfo.InvariantCulture);
				m_LoopFillTime.Update(dblLoopFillTime);

				dblLoopEquilibrationTime = Convert.ToDouble(valuesSplitted[12], CultureInfo.InvariantCulture);
				m_LoopEquilibrationTime.Update(dblLoopEquilibrationTime);

				dblInjectTime = Convert.ToDouble(valuesSplitted[13], CultureInfo.InvariantCulture);
				m_InjectTime.Update(dblInjectTime);

				m_PressurizationEqTime.Update(Convert.ToDouble(valuesSplitted[14], CultureInfo.InvariantCulture));

				if ((ShakingValue = m_MultiHsExtractionType.NamedValues.Find(valuesSplitted[15])) == null)
				{
					return false;
				}

				m_MultiHsExtraction.Update(ShakingValue.Value);

				// Concentration mode only if multiple extraction is on
				if (ShakingValue.Value == MHE_CONC)
				{
					// MHEConcMode is derived: on only when the instrument reports CONC.
					m_MHEConcMode.Update(MHE_ON);
				}
				else
				{
					m_MHEConcMode.Update(MHE_OFF);
				}
			}
			catch
			{
				return false;
			}

			return true;
		}

		//--------SetConfiguration---------------
		private bool SetConfiguration(double stabilizationTime, int vialSize)
		{
			// Sends " unit,handshake,stabilization,vialSize", for example " psi,YES-H,5,20",
			// taking the unit and handshake from their properties and the other two from the
			// arguments.
			INamedInt ConfigurationValue;
			string strCon = string.Empty;

			try
			{
				if (!m_PressureUnit.Value.HasValue)
				{
					return false;
				}
				if ((ConfigurationValue = m_PressureUnitType.NamedValues.Find(m_PressureUnit.Value.Value)) == null)
				{
					return false;
				}
				strCon = " " + ConfigurationValue.Name + ",";

				if (!m_GCHandshake.Value.HasValue)
				{
					return false;
				}
				if ((ConfigurationValue = m_GCHandshakeType.NamedValues.Find(m_GCHandshake.Value.Value)) == null)
				{
					return false;
				}
				// The instrument expects hyphens, so YES_H is sent as YES-H.
				strCon = strCon + ConfigurationValue.Name.Replace("_", "-") + ",";
				strCon = strCon + stabilizationTime.ToString(CultureInfo.InvariantCulture) + ",";
				strCon += vialSize.ToString(CultureInfo.InvariantCulture);
			}
			catch
			{
				return false;
			}

			if (CmdResponseOK(SendCommand(CmdConfiguration + strCon)) == false)
			{
				return false;
			}

			return true;
		}

		//--------GetConfiguration---------------
		private bool GetConfiguration()
		{
			// Reply tokens are tag, pressure unit, handshake, stabilization time and vial size;
			// only the last two are stored, because the first two come from the driver
			// configuration.
			string response = SendCommand(CmdConfiguration + " " + ParRequest);
			if (CmdResponseERR(response))
			{
				return false;
			}

			string[] splitSeparators = { ",", " ", "\r" };
			string[] valuesSplitted = response.Split(splitSeparators, StringSplitOptions.RemoveEmptyEntries);
			if (valuesSplitted.Length != 5)
			{
				return false;
			}

			try
			{
				m_StabilizationTime.Update(Convert.ToDouble(valuesSplitted[3], CultureInfo.InvariantCulture));
				m_VialSize.Update(Convert.ToInt32(valuesSplitted[4], CultureInfo.InvariantCulture));
			}
			catch
			{
				return false;
			}

			return true;
		}

		//--------GetIdentification---------------
		private bool GetIdentification()
		{
			// Splits on commas and quotes into tag, model, serial number and firmware version, and
			// needs exactly those four tokens.
			string response = SendCommand(CmdGetIdentification + " " + ParRequest);
			if (CmdResponseERR(response))
			{
				return false;
			}

			string[] splitSeparators = { ",", "\"", "\r" };
			string[] valuesSplitted = response.Split(splitSeparators, StringSplitOptions.RemoveEmptyEntries);
			if (valuesSplitted.Length != 4)
			{
				return false;
			}

			m_ModelNoProperty.Update(valuesSplitted[1]);
			m_SerialNoProperty.Update(valuesSplitted[2]);
			m_FirmwareVersion.Update(valuesSplitted[3]);

			return true;
		}

		//--------SetStandbyValvePurgeTime---------------
		private void SetStandbyValvePurgeTime()
		{
			if (!m_StandbyValvePurgeValue.Value.HasValue)	// has commmand response error before
			{
				return;
			}

			// Only the nominal changes; nothing is sent to the instrument.
			m_StandbyValvePurgeNominal.Update(m_StandbyValvePurgeValue.Value.Value);
		}

		//--------SetSequenceValvePurgeTime---------------
		private bool SetSequenceValvePurgeTime(HSMethod hsMethod)
		{
			// Sent with two decimals, so 2.5 becomes HSCMSP 2.50.
			if (CmdResponseOK(SendCommand(CmdSequenceVentValvePurgeTime + " " + hsMethod.SequenceValvePurgeTime.ToString("F2", CultureInfo.InvariantCulture))) == false)
			{
				return false;
			}

			return true;
		}

		//--------GetSequenceValvePurgeTime---------------
		private bool GetSequenceValvePurgeTime()
		{
			string response = SendCommand(CmdSequenceVentValvePurgeTime + " " + ParRequest);
			if (CmdResponseERR(response))
			{
				return false;
			}

			string[] splitSeparators = { " ", "\r" };
			string[] valuesSplitted = response.Split(splitSeparators, StringSplitOptions.RemoveEmptyEntries);
			// Expects the tag and one value; a non-numeric value throws, which OnConnect catches.
			if (valuesSplitted.Length != 2)
			{
				return false;
			}

			m_SequenceValvePurgeTime.Update(Convert.ToDouble(valuesSplitted[1], CultureInfo.InvariantCulture));

			return true;
		}

		//--------GetStandbyValvePurgeTime---------------
		private bool GetStandbyValvePurgeTime()
		{
			// Called on connect and on every status cycle; a non-numeric value throws into the
			// caller's handler.
			string response = SendCommand(CmdValvePurge + " " + ParRequest);
			if (CmdResponseERR(response))
			{
				return false;
			}

			string[] splitSeparators = { " ", "\r" };
			string[] valuesSplitted = response.Split(splitSeparators, StringSplitOptions.RemoveEmptyEntries);
			if (valuesSplitted.Length != 2)
			{
				return false;
			}

			m_StandbyValvePurgeValue.Update(Convert.ToInt32(valuesSplitted[1], CultureInfo.InvariantCulture));

			return true;
		}

		//--------SetParameterIncrement---------------
		private bool SetParameterIncrement(HSMethod hsMethod)
		{
			string strPI = string.Empty;

			try
			{
				// Sends oven step and equilibration step, for example " 5,0.00" for an oven
				// increment of 5 degrees.
				strPI = " " + hsMethod.ParIncOvenTempStep.ToString(CultureInfo.InvariantCulture) + ",";
				strPI += hsMethod.ParIncVialEquilibrationStep.ToString("F2", CultureInfo.InvariantCulture);
			}
			catch
			{
				return false;
			}

			if (CmdResponseOK(SendCommand(CmdParameterIncrement + strPI)) == false)
			{
				return false;
			}

			return true;
		}

		//--------GetParameterIncrement---------------
		private bool GetParameterIncrement()
		{
			string response = SendCommand(CmdParameterIncrement + " " + ParRequest);
			if (CmdResponseERR(response))
			{
				return false;
			}

			string[] splitSeparators = { " ", ",", "\r" };
			string[] valuesSplitted = response.Split(splitSeparators, StringSplitOptions.RemoveEmptyEntries);
			// Expects tag, oven step and equilibration step.
			if (valuesSplitted.Length != 3)
			{
				return false;
			}

			m_ParIncOvenTempStep.Update(Convert.ToInt32(valuesSplitted[1], CultureInfo.InvariantCulture));
			m_ParIncVialEquilibrationStep.Update(Convert.ToDouble(valuesSplitted[2], CultureInfo.InvariantCulture));

			return true;
		}

		//--------SetPositions---------------
		private void SetPositions()
		{
			// if there is no errors, the command cmd had performed right
			// ALL COMMAND SUCCEEDED -> ACCEPT IT

			if (m_CarouselPositionValue.Value.HasValue)	// has commmand response error before
			{
				// The read integer is copied as is, which can be a state code such as 13 (MOVING)
				// for the carousel.
				m_CarouselPositionNominal.Update( m_CarouselPositionValue.Value );
			}

			if (m_TrayPositionValue.Value.HasValue)	// has commmand response error before
			{
				m_TrayPositionNominal.Update( m_TrayPositionValue.Value );
			}

			if (m_TrayLifterPositionValue.Value.HasValue)	// has commmand response error before
			{
				m_TrayLifterPositionNominal.Update( m_TrayLifterPositionValue.Value );
			}

			if (m_SampleLifterPositionValue.Value.HasValue)	// has commmand response error before
			{
				m_SampleLifterPositionNominal.Update( m_SampleLifterPositionValue.Value );
			}

			if (m_PressureValvePositionValue.Value.HasValue)	// has commmand response error before
			{
				m_PressureValvePositionNominal.Update( m_PressureValvePositionValue.Value );
			}

			if (m_SampleValvePositionValue.Value.HasValue)	// has commmand response error before
			{
				m_SampleValvePositionNominal.Update( m_SampleValvePositionValue.Value );
			}

			if (m_VentValvePositionValue.Value.HasValue)	// has commmand response error before
			{
				m_VentValvePositionNominal.Update( m_VentValvePositionValue.Value );
			}

			if (m_ShutterPositionValue.Value.HasValue)	// has commmand response error before
			{
				m_ShutterPositionNominal.Update(m_ShutterPositionValue.Value);
			}
		}

		//--------GetPositions---------------
		private void GetPositions()
		{
			// Each getter fails on its own, so one bad reply leaves only that position's value
			// unchanged.
			GetCarouselPosition();
			GetTrayPosition();
			GetTrayLifterPosition();
			GetSampleLifterPosition();
			GetPressureValvePosition();
			GetSampleValvePosition();
			GetVentValvePosition();
			GetShutterPosition();
		}

		//--------GetCarouselPosition---------------
		private bool GetCarouselPosition()
		{
			string response = SendCommand(CmdCarouselPosition + " " + ParRequest);
			if (CmdResponseERR(response))
			{
				return false;
			}

			string[] splitSeparators = { " ", "\r" };
			string[] valuesSplitted = response.Split(splitSeparators, StringSplitOptions.RemoveEmptyEntries);
			if (valuesSplitted.Length < 2)
			{
				return false;
			}

			// A state word such as MOVING maps through the value type; anything else must be a
			// number, or Convert throws into the caller.
			INamedInt namedValue = m_CarouselPositionValueType.NamedValues.Find(valuesSplitted[1]);
			if (namedValue == null)
			{
				m_CarouselPositionValue.Update(Convert.ToInt32(valuesSplitted[1], CultureInfo.InvariantCulture));
			}
			else
			{
				m_CarouselPositionValue.Update(namedValue.Value);
			}

			return true;
		}

		//--------GetTrayPosition---------------
		private bool GetTrayPosition()
		{
			string response = SendCommand(CmdTrayPosition + " " + ParRequest);
			if (CmdResponseERR(response))
			{
				return false;
			}

			string[] splitSeparators = { " ", "\r" };
			string[] valuesSplitted = response.Split(splitSeparators, StringSplitOptions.RemoveEmptyEntries);
			if (valuesSplitted.Length < 2)
			{
				return false;
			}

			// Same rule as the carousel: a state word maps to 71 to 75, otherwise the number is
			// the tray position.
			INamedInt namedValue = m_TrayPositionValueType.NamedValues.Find(valuesSplitted[1]);
			if (namedValue == null)
			{
				m_TrayPositionValue.Update(Convert.ToInt32(valuesSplitted[1], CultureInfo.InvariantCulture));
			}
			else
			{
				m_TrayPositionValue.Update(namedValue.Value);
			}

			return true;
		}

		//--------GetSampleLifterPosition---------------
		private bool GetSampleLifterPosition()
		{
			string response = SendCommand(CmdSampleLifterPosition + " " + ParRequest);
			if (CmdResponseERR(response))
			{
				return false;
			}

			string[] splitSeparators = { " ", "\r" };
			string[] valuesSplitted = response.Split(splitSeparators, StringSplitOptions.RemoveEmptyEntries);
			if (valuesSplitted.Length < 2)
			{
				return false;
			}

			// Only named words are accepted; unknown text returns false and keeps the previous
			// value.
			INamedInt lifterPositionValue = m_LifterPositionValueType.NamedValues.Find(valuesSplitted[1]);
			if (lifterPositionValue == null)
			{
				return false;
			}

			m_SampleLifterPositionValue.Update(lifterPositionValue.Value);

			return true;
		}

		//--------GetTrayLifterPosition---------------
		private bool GetTrayLifterPosition()
		{
			string response = SendCommand(CmdTrayLifterPosition + " " + ParRequest);
			if (CmdResponseERR(response))
			{
				return false;
			}

			string[] splitSeparators = { " ", "\r" };
			string[] valuesSplitted = response.Split(splitSeparators, StringSplitOptions.RemoveEmptyEntries);
			if (valuesSplitted.Length < 2)
			{
				return false;
			}

			// Same named-word rule as the sample lifter.
			INamedInt lifterPositionValue = m_LifterPositionValueType.NamedValues.Find(valuesSplitted[1]);
			if (lifterPositionValue == null)
			{
				return false;
			}

			m_TrayLifterPositionValue.Update(lifterPositionValue.Value);

			return true;
		}

		//--------GetPressureValvePosition---------------
		private bool GetPressureValvePosition()
		{
			string response = SendCommand(CmdPressureValvePosition + " " + ParRequest);
			if (CmdResponseERR(response))
			{
				return false;
			}

			string[] splitSeparators = { " ", "\r" };
			string[] valuesSplitted = response.Split(splitSeparators, StringSplitOptions.RemoveEmptyEntries);
			if (valuesSplitted.Length < 2)
			{
				return false;
			}

			// Valve replies must be one of the CLOSED, OPEN or state words.
			INamedInt valvePositionValue = m_ValvePositionValueType.NamedValues.Find(valuesSplitted[1]);
			if (valvePositionValue == null)
			{
				return false;
			}

			m_PressureValvePositionValue.Update(valvePositionValue.Value);

			return true;
		}

		//--------GetSampleValvePosition---------------
		private bool GetSampleValvePosition()
		{
			string response = SendCommand(CmdSampleValvePosition + " " + ParRequest);
			if (CmdResponseERR(response))
			{
				return false;
			}

			string[] splitSeparators = { " ", "\r" };
			string[] valuesSplitted = response.Split(splitSeparators, StringSplitOptions.RemoveEmptyEntries);
			if (valuesSplitted.Length < 2)
			{
				return false;
			}

			// Same named-word rule as the pressure valve.
			INamedInt valvePositionValue = m_ValvePositionValueType.NamedValues.Find(valuesSplitted[1]);
			if (valvePositionValue == null)
			{
				return false;
			}

			m_SampleValvePositionValue.Update(valvePositionValue.Value);

			return true;
		}

		//--------GetVentValvePosition---------------
		private bool GetVentValvePosition()
		{
			string response = SendCommand(CmdVentValvePosition + " " + ParRequest);
			if (CmdResponseERR(response))
			{
				return false;
			}

			string[] splitSeparators = { " ", "\r" };
			string[] valuesSplitted = response.Split(splitSeparators, StringSplitOptions.RemoveEmptyEntries);
			if (valuesSplitted.Length < 2)
			{
				return false;
			}

			// Same named-word rule as the pressure valve.
			INamedInt valvePositionValue = m_ValvePositionValueType.NamedValues.Find(valuesSplitted[1]);
			if (valvePositionValue == null)
			{
				return false;
			}

			m_VentValvePositionValue.Update(valvePositionValue.Value);

			return true;
		}

		//--------GetShutterPosition---------------
		private bool GetShutterPosition()
		{
			string response = SendCommand(CmdShutterPosition + " " + ParRequest);
			if (CmdResponseERR(response))
			{
				return false;
			}

			string[] splitSeparators = { " ", "\r" };
			string[] valuesSplitted = response.Split(splitSeparators, StringSplitOptions.RemoveEmptyEntries);
			if (valuesSplitted.Length < 2)
			{
				return false;
			}

			// Shutter replies map to 0 to 7, including MID and the state codes.
			INamedInt shutterPositionValue = m_ShutterPositionValueType.NamedValues.Find(valuesSplitted[1]);
			if (shutterPositionValue == null)
			{
				return false;
			}

			m_ShutterPositionValue.Update(shutterPositionValue.Value);

			return true;
		}

		//--------StatusUpdate---------------
		private bool StatusUpdate()
		{
			INamedInt CurrentTrayPositionValue;

			// Runs once per worker cycle and once at connect. It updates status properties, starts
			// a triggered run when the sampler is ready, downloads a queued method when it is not
			// running, and then parses the numeric part of the reply. A false return makes the
			// worker retry once and then disconnect.
			string response = SendCommand(CmdGetCurrentStatus + " " + ParRequest);
			if (CmdResponseERR(response))
			{
				m_MyDevice.AuditMessage( AuditLevel.ImportantSingle, "Invalid response." ) ;
				return false;	// assert error only while connect
			}

			string[] splitSeparatorsSTF = { ";", "\"" };
			// Fields are split on semicolons and quotes: index 1 is the status text, 3 to 5 are
			// fault, parameter and error texts, and 6 carries the comma-separated numbers.
			string[] valuesSplittedSTF = response.Split(splitSeparatorsSTF, StringSplitOptions.None);
			if (valuesSplittedSTF.Length < 7)
			{
				m_MyDevice.AuditMessage( AuditLevel.ImportantSingle, "Invalid status format." ) ;
				return false;	// assert error only while connect
			}
			m_StatusText = valuesSplittedSTF[1];
			// The running flag follows the status text on every poll, in addition to the run
			// events.
			m_SamplerIsRunning = (m_StatusText == StTextRunning);
			m_HSStatus.Update(m_StatusText);

			if (m_StatusFault != valuesSplittedSTF[3])
			{
				m_StatusFault = valuesSplittedSTF[3];
				if (m_StatusFault.Length > 0)
				{
					m_MyDevice.AuditMessage(AuditLevel.Abort, string.Format(Resources.ERR_StatusError, m_StatusFault));
					ResetTriggers();
				}
			}

			if (m_StatusParam != valuesSplittedSTF[4])
			{
				m_StatusParam = valuesSplittedSTF[4];
				if (m_StatusParam.Length > 0)
				{
					m_MyDevice.AuditMessage(AuditLevel.Abort, string.Format(Resources.ERR_StatusError, m_StatusParam));
					ResetTriggers();
				}
			}

			if (m_StatusError != valuesSplittedSTF[5])
			{
				m_StatusError = valuesSplittedSTF[5];
				if (m_StatusError.Length > 0)
				{
					m_MyDevice.AuditMessage(AuditLevel.Abort, string.Format(Resources.ERR_StatusError, m_StatusError));
					ResetTriggers();
				}
			}

			// check, if we are ready for next sequence line
			if (m_StatusText == StTextReady)
			{
				// instrument is ready
				m_ReadyProperty.Update(1);
				// A READY status ends any keyboard-started run, so new host sequences are allowed
				// again.
				m_StartKeyHasBeenPressed = false;

				// This start check runs before the queue is read below, so a method downloaded in
				// this call starts at the earliest on a later poll.
				if (m_TriggerStartRun && !m_SamplerIsRunning && !m_TrayIsMoving)
				{
					// if run trigger and sampler stopped => start run now
					m_TriggerStartRun = false;

					// The sequence purge time is set just before the start; a failure only warns
					// and the run still starts.
					if (!SetSequenceValvePurgeTime(m_WorkerThreadHSMethod))
						m_MyDevice.AuditMessage(AuditLevel.Warning, Resources.ERR_SequenceValvePurgeTime);

					m_MyDevice.AuditMessage(AuditLevel.Info, Resources.INF_StartRun);
					if (CmdResponseOK(SendCommand(CmdStartRun)))
					{
						m_SamplerIsRunning = true;
					}
					else
					{
						m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_StartRun);
					}
				}
			}

			// A method is downloaded only while the sampler is not running, so a queued method
			// waits through the current run.
			if (m_StatusText != StTextRunning)
			{
				// check if new method comes from sequence
				HSMethod newHsMethod = m_HSMethodQueue.Dequeue();
				if (newHsMethod != null)
				{
					m_WorkerThreadHSMethod = newHsMethod;
					m_TriggerStartRun = true;

					// download active method (header)
					if (!SetParameterIncrement(m_WorkerThreadHSMethod))
						m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_SetParameterIncrement);

					// Count of vials the method covers, for example first 5 and last 12 give 8.
					int times = m_WorkerThreadHSMethod.LastVial - m_WorkerThreadHSMethod.FirstVial + 1;
					if (m_WorkerThreadHSMethod.ParIncOvenTempStep > 0)
						m_MyDevice.AuditMessage(AuditLevel.Info, string.Format(Resources.INF_ParameterIncrementOvenStep, times.ToString(), m_WorkerThreadHSMethod.ParIncOvenTempStep.ToString(CultureInfo.InvariantCulture)));
					else if (m_WorkerThreadHSMethod.ParIncVialEquilibrationStep > 0.0)
						m_MyDevice.AuditMessage(AuditLevel.Info, string.Format(Resources.INF_ParameterIncrementEquilStep, times.ToString(), m_WorkerThreadHSMethod.ParIncVialEquilibrationStep.ToString(CultureInfo.InvariantCulture)));

					m_MyDevice.AuditMessage(AuditLevel.Info, Resources.INF_DownloadActiveMethod);

					if (!SetConfiguration(m_WorkerThreadHSMethod.StabilizationTime, m_WorkerThreadHSMethod.VialSize))
						m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_SetConfiguration);

					if (!SetActiveMethod(m_WorkerThreadHSMethod))
						m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_SetActiveMethod);

					// Forcing NOT READY makes this poll report Ready 0 after a download, and the
					// cleared fields make an existing fault be reported again.
					m_StatusText = StTextNotReady;
					m_StatusFault = m_StatusParam = m_StatusError = string.Empty;
				}
			}

			// STABILIZING counts as not ready as well; any other text leaves Ready unchanged.
			if (m_StatusText == StTextNotReady || m_StatusText == StTextStabilizing)
				m_ReadyProperty.Update(0);

			// get rest of status

			response = valuesSplittedSTF[6];
			string[] splitSeparators = { ",", " ", "\r" };
			valuesSplittedSTF = response.Split(splitSeparators, StringSplitOptions.RemoveEmptyEntries);
			// The numeric part needs 33 tokens: GC status, two pressures, twelve slot pairs, three
			// temperatures, tray position, last vial and valve count.
			if (valuesSplittedSTF.Length < 33)
			{
				m_MyDevice.AuditMessage(AuditLevel.ImportantSingle, "Incomplete status received.");
				return false;
			}

			try
			{
				//GCStatus
				m_GCStatus.Update(valuesSplittedSTF[0]);

				//VialPressure
				m_VialPressure.Update(ConvertPressure(valuesSplittedSTF[1]));

				//CarrierPressure
				m_CarrierPressure.Update(ConvertPressure(valuesSplittedSTF[2]));

				//VialInOven and TimeRemaining
				m_VialInOven01.Update(Convert.ToInt32(valuesSplittedSTF[3], CultureInfo.InvariantCulture));
				// Slot n has its vial at index 2n+1 and its remaining time at 2n+2, so slot 1 uses
				// 3 and 4 and slot 12 uses 25 and 26.
				m_TimeRemainingInOven01.Update(Convert.ToDouble(valuesSplittedSTF[4], CultureInfo.InvariantCulture));
				m_VialInOven02.Update(Convert.ToInt32(valuesSplittedSTF[5], CultureInfo.InvariantCulture));
				m_TimeRemainingInOven02.Update(Convert.ToDouble(valuesSplittedSTF[6], CultureInfo.InvariantCulture));
				m_VialInOven03.Update(Convert.ToInt32(valuesSplittedSTF[7], CultureInfo.InvariantCulture));
				m_TimeRemainingInOven03.Update(Convert.ToDouble(valuesSplittedSTF[8], CultureInfo.InvariantCulture));
				m_VialInOven04.Update(Convert.ToInt32(valuesSplittedSTF[9], CultureInfo.InvariantCulture));
				m_TimeRemainingInOven04.Update(Convert.ToDouble(valuesSplittedSTF[10], CultureInfo.InvariantCulture));
				m_VialInOven05.Update(Convert.ToInt32(valuesSplittedSTF[11], CultureInfo.InvariantCulture));
				m_TimeRemainingInOven05.Update(Convert.ToDouble(valuesSplittedSTF[12], CultureInfo.InvariantCulture));
				m_VialInOven06.Update(Convert.ToInt32(valuesSplittedSTF[13], CultureInfo.InvariantCulture));
				m_TimeRemainingInOven06.Update(Convert.ToDouble(valuesSplittedSTF[14], CultureInfo.InvariantCulture));
				m_VialInOven07.Update(Convert.ToInt32(valuesSplittedSTF[15], CultureInfo.InvariantCulture));
				m_TimeRemainingInOven07.Update(Convert.ToDouble(valuesSplittedSTF[16], CultureInfo.InvariantCulture));
				m_VialInOven08.Update(Convert.ToInt32(valuesSplittedSTF[17], CultureInfo.InvariantCulture));
				m_TimeRemainingInOven08.Update(Convert.ToDouble(valuesSplittedSTF[18], CultureInfo.InvariantCulture));
				m_VialInOven09.Update(Convert.ToInt32(valuesSplittedSTF[19], CultureInfo.InvariantCulture));
				m_TimeRemainingInOven09.Update(Convert.ToDouble(valuesSplittedSTF[20], CultureInfo.InvariantCulture));
				m_VialInOven10.Update(Convert.ToInt32(valuesSplittedSTF[21], CultureInfo.InvariantCulture));
				m_TimeRemainingInOven10.Update(Convert.ToDouble(valuesSplittedSTF[22], CultureInfo.InvariantCulture));
				m_VialInOven11.Update(Convert.ToInt32(valuesSplittedSTF[23], CultureInfo.InvariantCulture));
				m_TimeRemainingInOven11.Update(Convert.ToDouble(valuesSplittedSTF[24], CultureInfo.InvariantCulture));
				m_VialInOven12.Update(Convert.ToInt32(valuesSplittedSTF[25], CultureInfo.InvariantCulture));
				m_TimeRemainingInOven12.Update(Convert.ToDouble(valuesSplittedSTF[26], CultureInfo.InvariantCulture));

				//OvenTemp
				m_OvenTempValue.Update(Convert.ToInt32(valuesSplittedSTF[27], CultureInfo.InvariantCulture));

				//LoopTemp
				m_LoopTempValue.Update(Convert.ToInt32(valuesSplittedSTF[28], CultureInfo.InvariantCulture));

				//TransferLineTemp
				m_TransferLineTempValue.Update(Convert.ToInt32(valuesSplittedSTF[29], CultureInfo.InvariantCulture));

				//CurrentTrayPosition
				if ((CurrentTrayPositionValue = m_CurrentTrayPositionType.NamedValues.Find(valuesSplittedSTF[30])) == null)
				{
					// A numeric tray position means the tray is at rest; the named Unknown means
					// it is moving and blocks the run start.
					m_CurrentTrayPosition.Update(Convert.ToInt32(valuesSplittedSTF[30], CultureInfo.InvariantCulture));
					m_TrayIsMoving = false;
				}
				else
				{
					m_CurrentTrayPosition.Update(CurrentTrayPositionValue.Value);
					m_TrayIsMoving = true;
				}

				//LastVialInjected
				m_LastVialInjected.Update(Convert.ToInt32(valuesSplittedSTF[31], CultureInfo.InvariantCulture));

				//ValveCount
				m_ValveCount.Update(Convert.ToInt32(valuesSplittedSTF[32], CultureInfo.InvariantCulture));

				// Every cycle also queries the standby purge time and all eight positions, so one
				// poll sends ten commands.
				GetStandbyValvePurgeTime();
				GetPositions();
			}
			catch (Exception e)
			{
				try
				{
					m_MyDevice.AuditMessage(AuditLevel.ImportantSingle, e.ToString());
					m_MyDevice.AuditMessage(AuditLevel.ImportantSingle, e.StackTrace);
				}
				catch
				{
				}
				// A parse error counts as a failed poll, and the worker retries.
				return false;
			}

			return true;
		}

		//--------ConvertPressure---------------
		private double ConvertPressure(string pressure)
		{
			// Readings are psi. For example 10 psi gives 68.95 kPa or 0.689 bar; without a unit
			// set, the psi value is returned unchanged.
			double ret = 0.0;

			if (m_PressureUnit.Value.HasValue)
			{
				switch (m_PressureUnit.Value.Value)
				{
					case 0:	//kPa
						ret = Convert.ToDouble(pressure, CultureInfo.InvariantCulture) / ConvertPsiToKpa;	// values are in psi
						break;
					case 1:	//psi
						ret = Convert.ToDouble(pressure, CultureInfo.InvariantCulture);	// values are in psi
						break;
					case 2: //bar
						ret = Convert.ToDouble(pressure, CultureInfo.InvariantCulture) / ConvertPsiToBar;	// values are in psi
						break;
				}
			}
			else
			{
				ret = Convert.ToDouble(pressure, CultureInfo.InvariantCulture);	// values are in psi
			}

			return ret;
		}

		//--------ResetTriggers---------------
		private void ResetTriggers()
		{
			// Drops any pending method and start trigger; a run already on the instrument is not
			// affected.
			m_HSMethodQueue.Clear();
			m_TriggerStartRun = false;
		}

		//------------------------------------
		//  thread
		//------------------------------------


		//--------WorkerThreadBody---------------
		private void WorkerThreadBody()
		{
			// Loops until ThreadBreak is set. During a soft reset it only counts down; otherwise
			// it reads pending events, then polls status and sleeps one interval.
			while (!ThreadBreak)
			{
				if (m_ResetCounter > 0)
				{
					m_ResetCounter--;

					// The countdown reaches 0 after 60 intervals, about one minute, and polling
					// resumes on the next loop.
					if (m_ResetCounter == 0)
						m_MyDevice.AuditMessage( AuditLevel.Info, Resources.INF_SoftResetFinished ) ;

					Thread.Sleep(StatusUpdateInterval);
				}
				else
				{
					// An empty command returns no response but still dispatches events already
					// waiting on the link.
					SendCommand("");	// read pending event messages
					// A failed poll is retried at once without sleeping; two failures in a row end
					// the thread.
					if (StatusUpdate() == false)
					{
						// try again for safety
						if (StatusUpdate() == false)
						{
							// error: break thread and send error disconnect to hsdriver
							ThreadBreak = true;
							// The thread flag is set before ErrorDisconnect, and the error path
							// there does not join this thread, which is the caller.
							m_MyDevice.AuditMessage( AuditLevel.Abort, Resources.ERR_ErrorDisconnect );
							m_HSDriver.ErrorDisconnect();
						}
					}
					else
					{
						Thread.Sleep(StatusUpdateInterval);
					}
				}
			}
		}

		//--------EventHandler---------------
		private void EventHandler(string eventString)
		{
			// Events shorter than six characters are ignored. Parameters start at index 7, after
			// the code and a separator; for strings shorter than 8 characters no split is made,
			// and an event that reads a parameter then throws into the empty catch and is dropped.
			if (eventString.Length < 6)
				return;

			try
			{
				int IntValue;
				string[] splitSeparators = { ",", " ", "\r" };
				string[] eventStringSplitted = null;

				if (eventString.Length >= 8)
				{
					eventStringSplitted = eventString.Substring(7).Split(splitSeparators, StringSplitOptions.RemoveEmptyEntries);
				}

				string ev = eventString.Substring(0, 6);
				switch (ev)
				{
					case EvAsynchronousError:
						// Codes 1 to 8 and 10 to 12 have their own messages; any other number gets
						// the generic asynchronous error.
						IntValue = Convert.ToInt32(eventStringSplitted[0]);
						switch (IntValue)
						{
							case 1:
								m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_TrayMotor);
								break;

							case 2:
								m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_CarouselMotor);
								break;

							case 3:
								m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_ShutterMotor);
								break;

							case 4:
								m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_ExtractorMotor);
								break;

							case 5:
								m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_ElevatorMotor);
								break;

							case 6:
								m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_SampleValveMotor);
								break;

							case 7:
                                m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_VialNotFoundInOven);
								break;

							case 8:
								m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_VialNotLoaded);
								break;

							case 10:
								m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_AlarmOvenTemp);
								break;

							case 11:
								m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_AlarmLoopTemp);
								break;

							case 12:
								m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_AlarmTransferLineTemp);
								break;

							default:
								m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_Asynchronous);
								break;
						}
						break;
					case EvLastVialInjected:
						IntValue = Convert.ToInt32(eventStringSplitted[0]);
						int addCount = 0;
						String strMHE = String.Empty;

						// calculate number of extractions for informational purposes
						addCount = m_WorkerThreadHSMethod.ExtractionsPerVial;
						// For reporting only, the extraction count is 1 when MHE is OFF, otherwise
						// the method's extractions per vial.
						int hmheValue = m_WorkerThreadHSMethod.MultiHsExtraction;
						switch (hmheValue)
						{
							case MHE_OFF:
								addCount = 1;
								strMHE = ParOff;
								break;
							case MHE_ON:
								strMHE = ParOn;
								break;
							case MHE_CONC:
								strMHE = ParConc;
								break;
						}

						// informational message, if pending parameter changes will come into effect (parameter increment handling)
						if (m_HSMethodQueue.DownloadPending())
							m_MyDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_DownloadPending);

						// If another method is already queued, the message above warns that
						// pending parameter changes are about to take effect.
						m_MyDevice.AuditMessage(AuditLevel.Info, string.Format(Resources.INF_MHEMode, strMHE, addCount.ToString(CultureInfo.InvariantCulture)));

						// informational message about the current oven temperature (parameter increment handling)
						if (m_OvenTempValue.Value.HasValue && m_WorkerThreadHSMethod.ParIncOvenTempStep > 0)
						{
							// The variable is reused to hold the current oven temperature, which
							// is reported when an oven increment is active.
							hmheValue = m_OvenTempValue.Value.Value;
							m_MyDevice.AuditMessage(AuditLevel.Info, string.Format(Resources.INF_ParameterIncrementVialTemp, IntValue.ToString(), hmheValue.ToString(CultureInfo.InvariantCulture)));
						}

						// Tells the host the inject it is waiting for has happened.
						m_InjectHandler.NotifyInjectResponse();
						break;
					case EvLastVialInHsOven:
						IntValue = Convert.ToInt32(eventStringSplitted[0]);
						m_MyDevice.AuditMessage(AuditLevel.Info, string.Format(Resources.INF_LastVialInOven, IntValue.ToString()));
						break;
					case EvVialNotFoundInTray:
						IntValue = Convert.ToInt32(eventStringSplitted[0]);
						// The vial is marked for abort for when its sample is moved to run; if it
						// is the current position, the sample is aborted now and the resulting
						// broadcast is consumed.
						SetSampleAbort(IntValue, true);
						if (IntValue == m_Position)
						{
							m_MyDevice.AbortSample( string.Format( Resources.ERR_VialNotFoundInTray, IntValue.ToString() ) ) ;
							m_DoNotStopInstrument = true;
						}
						break;

					case EvRunStarted:
						// RunStarted and the start key both mark the sampler as running; only the
						// start key also blocks new host sequences.
						m_SamplerIsRunning = true;
						break;

					case EvStartKeyPressed:
						m_StartKeyHasBeenPressed = true;
						m_SamplerIsRunning = true;
						m_MyDevice.AuditMessage(AuditLevel.ImportantSingle, Resources.INF_StartKey);
						break;

					case EvStopKeyPressed:
						m_MyDevice.AuditMessage(AuditLevel.ImportantSingle, Resources.INF_StopKey);
						break;

					case EvAllRunsCompleted:
					case EvRunStopped:
						// Both run-end events clear the running and start-key flags.
						m_SamplerIsRunning = false;
						m_StartKeyHasBeenPressed = false;
						break;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Holds at most one method. It is filled by the preflight transfer handler and emptied by
		/// StatusUpdate on the worker thread, so every access takes the lock.
		/// </summary>
		private class HSMethodQueue
		{
			public HSMethodQueue() { }

			internal IDevice AuditDevice { get; set; }

			internal void Enqueue(HSMethod hsMethod)
			{
				lock (m_QueueLock)
				{
					// A second method while one is pending is refused with an Abort-level message,
					// not queued behind it.
					if (m_Queue.Count == 0)
						m_Queue.Enqueue(hsMethod);
					else
						AuditDevice.AuditMessage(AuditLevel.Abort, Resources.ERR_MethodDownloadPending);
				}
			}

			internal HSMethod Dequeue()
			{
				// Returns null when nothing is pending, which StatusUpdate treats as "no
				// download".
				lock (m_QueueLock)
				{
					if (m_Queue.Count > 0)
						return m_Queue.Dequeue();
				}
				return null;
			}

			internal void Clear()
			{
				lock (m_QueueLock)
				{
					m_Queue.Clear();
				}
			}

			internal bool DownloadPending()
			{
				lock (m_QueueLock)
				{
					return m_Queue.Count > 0;
				}
			}

			object m_QueueLock = new object();
			Queue<HSMethod> m_Queue = new Queue<HSMethod>();
		}

		/// <summary>
		/// Per-run data kept in the run context's custom data between preflight begin, inject
		/// preflight, preflight end and the transfer to run.
		/// </summary>
		private class PreflightVars
		{
			internal bool InjectCommand { get; set; }
			internal HSMethod HSMethod { get; set; }
			internal int FlagsPropsSetInMethod { get; set; }
		}

		/// <summary>
		/// Values for one method download; the integers for shaking, MHE and pressure-related
		/// fields are indexes into the named types of the device.
		/// </summary>
		private class HSMethod
		{
			internal double GCCycleTime { get; set; }
			internal double PressurizationTime { get; set; }
			internal double PressurizationEqTime { get; set; }
			internal double LoopFillTime { get; set; }
			internal double LoopEquilibrationTime { get; set; }
			internal double InjectTime { get; set; }
			internal double ParIncVialEquilibrationStep { get; set; }
			internal double VialEquilibrationTime { get; set; }
			internal double StabilizationTime { get; set; }
			internal double SequenceValvePurgeTime { get; set; }
			internal int FirstVial { get; set; }
			internal int LastVial { get; set; }
			internal int ExtractionsPerVial { get; set; }
			internal int MultiHsExtraction { get; set; }
			internal int ParIncOvenTempStep { get; set; }
			internal int MHEConcMode { get; set; }
			internal int VialSize { get; set; }
			internal int OvenTempNominal { get; set; }
			internal int LoopTempNominal { get; set; }
			internal int TransferLineTempNominal { get; set; }
			internal int Shaking { get; set; }

			/// <summary>
			/// All members are value types, so the copy shares nothing with the original.
			/// </summary>
			internal HSMethod Clone()
			{
				return new HSMethod
				{
					GCCycleTime = GCCycleTime,
					PressurizationTime = PressurizationTime,
					PressurizationEqTime = PressurizationEqTime,
					LoopFillTime = LoopFillTime,
					LoopEquilibrationTime = LoopEquilibrationTime,
					InjectTime = InjectTime,
					ParIncVialEquilibrationStep = ParIncVialEquilibrationStep,
					VialEquilibrationTime = VialEquilibrationTime,
					StabilizationTime = StabilizationTime,
					SequenceValvePurgeTime = SequenceValvePurgeTime,
					FirstVial = FirstVial,
					LastVial = LastVial,
					ExtractionsPerVial = ExtractionsPerVial,
					MultiHsExtraction = MultiHsExtraction,
					ParIncOvenTempStep = ParIncOvenTempStep,
					MHEConcMode = MHEConcMode,
					VialSize = VialSize,
					OvenTempNominal = OvenTempNominal,
					LoopTempNominal = LoopTempNominal,
					TransferLineTempNominal = TransferLineTempNominal,
					Shaking = Shaking
				};
			}
		}
	}
}
