using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MasterSHSControlLib
{
	/// <summary>
	/// wrapper class for the component 'MasterSHSControlLib.MasterDevice'
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport(), Guid("34E69640-2E40-49DF-8644-2B57FDFD8F3B"), ClassInterface(ClassInterfaceType.None)]
	public class MasterDeviceClass : IMasterDevice, MasterDevice
	{
		/// <summary>
		/// Every DispId in this class must match the dispatch id in the registered type library.
		/// The numbering has gaps (9 to 17, 19, 49, 52 and others) that are part of that contract,
		/// so never renumber to close them.
		/// </summary>
		[DispId(1)]
		public extern virtual string[] GetUsbAvailable();

		[DispId(2)]
		public extern virtual void SetUsbDevice([In, MarshalAs(UnmanagedType.BStr)] string serialNumber);

		[DispId(3)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public extern virtual CompatibilityReport getCompatibilityReport([In, MarshalAs(UnmanagedType.Interface)] MethodManager IMethodManager);

		[DispId(4)]
		public extern virtual void SetIpAddress([In, MarshalAs(UnmanagedType.BStr)] string ipAddress);

		[DispId(5)]
		public extern virtual void SendMethod([In, MarshalAs(UnmanagedType.Interface)] MethodManager MethodManager);

		[DispId(6)]
		public extern virtual void Disconnect();

		[DispId(7)]
		public extern virtual analysisStateConstants GetAnalysisState();

		[DispId(8)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public extern virtual MethodManager GetMethodManagerCopy();

		[DispId(18)]
		public extern virtual void Connect([In] CommunicationType comType);

		[DispId(20)]
		public extern virtual void SetSerialPort([In] short Number);

		[DispId(21)]
		public extern virtual void BeginDeviceSequence();

		[DispId(22)]
		public extern virtual void EndDeviceSequence();

		[DispId(23)]
		public extern virtual void StartAnalysis();

		[DispId(24)]
		public extern virtual void PauseAnalysis();

		[DispId(25)]
		public extern virtual void AbortAnalysis();

		[DispId(26)]
		public extern virtual void ResumeAnalysis();

		[DispId(27)]
		public extern virtual void EndCycleAnalysis();

		[DispId(28)]
		public extern virtual void AbortBakingAnalysis();

		/// <summary>
		/// All five arguments are shorts passed by position. Swapping two of them still compiles
		/// but sends the wrong values.
		/// </summary>
		[DispId(29)]
		public extern virtual void StartVialAnalysis([In] short targetVial, [In] short CurrentRepetition, [In] short firstVial, [In] short lastVial, [In] short repetitions);

		[DispId(30)]
		public extern virtual void DisableGUIUpdate();

		[DispId(31)]
		public extern virtual void EnableGUIUpdate();

		[DispId(32)]
		public extern virtual void CarouselMoveToSampling([In] short position);

		[DispId(33)]
		public extern virtual void CarouselMoveToInsertion([In] short position);

		[DispId(34)]
		public extern virtual void CarouselShakingHigh();

		[DispId(35)]
		public extern virtual void CarouselShakingLow();

		[DispId(36)]
		public extern virtual void CarouselShakingStop();

		[DispId(37)]
		public extern virtual void InsertionLifterHigh();

		[DispId(38)]
		public extern virtual void InsertionLifterLow();

		[DispId(39)]
		public extern virtual void SamplingLifterHigh();

		[DispId(40)]
		public extern virtual void SamplingLifterLow();

		[DispId(41)]
		public extern virtual void SamplerMoveVialToOven([In] short Vial);

		[DispId(42)]
		public extern virtual void SamplerMoveVialToTray([In] short Vial);

		[DispId(43)]
		public extern virtual void OvenTemperatureSet([In] int temperature);

		[DispId(44)]
		public extern virtual void ValveTemperatureSet([In] int temperature);

		[DispId(45)]
		public extern virtual void TransferLineTemperatureSet([In] int temperature);

		[DispId(46)]
		public extern virtual void SetLanIPAddress([In] short ip1, [In] short ip2, [In] short ip3, [In] short ip4);

		[DispId(47)]
		public extern virtual void SetLanNetmaskAddress([In] short nm1, [In] short nm2, [In] short nm3, [In] short nm4);

		[DispId(48)]
		public extern virtual void SetLanGatewayAddress([In] short gw1, [In] short gw2, [In] short gw3, [In] short gw4);

		[DispId(50)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public extern virtual MethodManager GetDefaultMethodManagerCopy();

		[DispId(51)]
		public extern virtual void FixMethodManager([In, MarshalAs(UnmanagedType.Interface)] MethodManager IMethodManager);

		/// <summary>
		/// The seven flags must stay in this exact order, with openEv4 last after reset. If they
		/// are reordered, different valve and lifter settings are sent without any compile error.
		/// </summary>
		[DispId(53)]
		public extern virtual void ValvesLifterMask([In] short openEv1, [In] short openEv2, [In] short openEv3, [In] short switchValveInj, [In] short samplingLifter, [In] short reset, [In] short openEv4);

		[DispId(54)]
		public extern virtual void MoveVialCommand([In] short operationNumber);

		[DispId(55)]
		public extern virtual void ResumeFromActionPause([In] short resumeType);

		[DispId(56)]
		public extern virtual void StartLeakTest();

		[DispId(57)]
		public extern virtual void StopLeakTest();

		[DispId(58)]
		public extern virtual void ExecuteReadVialBarcode([In] short Vial);

		[DispId(62)]
		public extern virtual void ClearQueueVial();

		[DispId(63)]
		public extern virtual void QueueVial([In] short Vial);

		[DispId(64)]
		public extern virtual void StartCustomAnalysis([In] short repetitions);

		[DispId(65)]
		public extern virtual ConnectionErrorConstants ConnectionErrorType();

		[DispId(66)]
		public extern virtual void NewRow();

		[DispId(70)]
		public extern virtual void ManageCarousel([In] short Vial, [In] short slot, [In] short vialType, [In] bool extractLifter, [In] bool StartAnalysis);

		[DispId(71)]
		public extern virtual void ChronosManage([In] short connected);

		[DispId(72)]
		public extern virtual void SendSlotMethod([In, MarshalAs(UnmanagedType.Interface)] MethodManager IMethodManager, [In] short Vial, [In] short slot);

		[DispId(75)]
		public extern virtual void ChronosGCReady([In] bool ready, [In] bool hardwiredToDevice);

		[DispId(76)]
		public extern virtual void ChronosSyncInternalAnalysis([In] short slot);
	}

	/// <summary>
	/// Actions that can be performed when a method operation ends.
	/// </summary>
	public enum MethodActionsConstants
	{
		/// <summary>
		/// no action is performed; the method will proceed with the next operation
		/// </summary>
		Skip = 0,
		/// <summary>
		/// ignores the possibile error and skip to the next operation
		/// </summary>
		Ignore = 1,
		/// <summary>
		/// problems in the analysis execution. For example: no empty hole into oven, missing vial
		/// </summary>
		Pause = 2,
		/// <summary>
		/// Diagnostic device, GC status anomalys...
		/// </summary>
		Abort = 3,
		/// <summary>
		/// Keep the value 4. These constants cross the COM boundary as plain integers, so changing
		/// a number changes the action the COM side sees.
		/// </summary>
		Wait = 4,
		/// <summary>
		/// for calibration
		/// </summary>
		Fake_injection = 5,
	}
	/// <summary>
	/// class for the CoClass component 'MasterSHSControlLib.MethodManager'
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("B0A15C9E-1375-494B-991C-8EA15887B2A9"), ClassInterface(ClassInterfaceType.None), ComImport()]
	public class MethodManagerClass : IMethodManager, MethodManager
	{
		[DispId(1)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public extern virtual MethodManager Copy();

		/// <summary>
		/// Hands the copy back through an out parameter, whereas Copy returns it directly.
		/// </summary>
		[DispId(2)]
		public extern virtual void CopyToMethod([MarshalAs(UnmanagedType.Interface)] out MethodManager pVal);

		/// <summary>
		/// The byte array is marshalled as a COM SAFEARRAY of bytes. Serialize below returns the
		/// same kind of array.
		/// </summary>
		[DispId(3)]
		public extern virtual void Deserialize([In] byte[] pVal);

		[DispId(4)]
		public extern virtual bool IsEqual([In, MarshalAs(UnmanagedType.Interface)] MethodManager IMethodManager);

		[DispId(5)]
		public extern virtual byte[] Serialize();

		/// <summary>
		/// Returns a BSTR marshalled to a managed string, unlike Serialize, which returns bytes.
		/// </summary>
		[DispId(12)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern virtual string SerializeToXML();
	}

	/// <summary>
	/// The possible pause types. Pause Nothing is used to notify that no error occurred
	/// </summary>
	public enum PauseActionsCostants
	{
		/// <summary>
		/// No error found
		/// </summary>
		PauseNothing = 0,
		/// <summary>
		/// vial not present in the tray hole or not present in the GC
		/// </summary>
		PauseForMissingVial = 1,
		/// <summary>
		/// Registered the wrong vial size for a vial
		/// </summary>
		PauseForWrongVialSize = 2,
		/// <summary>
		/// Barcode error
		/// </summary>
		PauseForBarcodeReadError = 3,
		/// <summary>
		/// Skip the error
		/// </summary>
		ExitPauseDoingSkip = 4,
		/// <summary>
		/// Repeat the vial / Check if Vial size is consistent with the setted value.
		/// If Vial size ignored, no other checks are made(for degassing no check are made)
		/// </summary>
		ExitPauseDoingRepeatOrIgnore = 5,
		/// <summary>
		/// Resume / Abort
		/// </summary>
		ExitPauseDoingResumeAbort = 6,
	}
	/// <summary>
	/// class for the CoClass component 'MasterSHSControlLib.RateTable'
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("C88825C5-6193-451F-A566-830FD5341AD4"), ComImport()]
	public class RateTableClass : IRateTable, RateTable
	{
		/// <summary>
		/// set_Time and get_Time share DispId 2 because they are the put and get halves of one
		/// indexed COM property keyed by rowNo. Both must keep the same id, or late-bound access to
		/// Time breaks.
		/// </summary>
		[DispId(2)]
		public extern virtual void set_Time([In] short rowNo, [In] double pVal);

		[DispId(2)]
		public extern virtual double get_Time([In] short rowNo);

		[DispId(3)]
		public extern virtual void set_Rate([In] short rowNo, [In] double newVal);

		[DispId(3)]
		public extern virtual double get_Rate([In] short rowNo);

		[DispId(4)]
		public extern virtual double get_Min([In] RateTableColumns colNo);

		[DispId(5)]
		public extern virtual double get_Max([In] RateTableColumns colNo);

		[DispId(6)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern virtual string get_ToStringValue([In] short rowNo, [In] RateTableColumns colNo);

		/// <summary>
		/// Same pairing as Time and Rate: DispId 14 is one property indexed by row and column, so
		/// the setter and getter must keep a single id.
		/// </summary>
		[DispId(14)]
		public extern virtual void set_CellValue([In] short rowNo, [In] RateTableColumns col, [In] double newVal);

		[DispId(14)]
		public extern virtual double get_CellValue([In] short rowNo, [In] RateTableColumns col);

		[DispId(15)]
		public extern virtual short get_ColumnDecimalPrecision([In] RateTableColumns col);
	}

	/// <summary>
	/// Columns of the table rate
	/// </summary>
	public enum RateTableColumns
	{
		/// <summary>
		/// Column Value
		/// </summary>
		col_Value = 0,
		/// <summary>
		/// Column Time
		/// </summary>
		col_Time = 1,
		/// <summary>
		/// Column Rate
		/// </summary>
		col_Rate = 2,
	}

	/// <summary>
	/// Types of sampler
	/// </summary>
	public enum SamplerType
	{
		/// <summary>
		/// sampler not defined
		/// </summary>
		samplerNotDefined = 0,
		/// <summary>
		/// Master as sampler
		/// </summary>
		masterAS = 1,
		/// <summary>
		/// Master headspace samler
		/// </summary>
		masterVH = 2,
	}
	/// <summary>
	/// class for the CoClass component 'MasterSHSControlLib.Setup'
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("EB6D16BA-9ADD-4E2E-9208-DE926C954A9D"), ClassInterface(ClassInterfaceType.None), ComImport()]
	public class SetupClass : ISetup, Setup
	{
		/// <summary>
		/// Setup dispatch ids start at 7 here. They follow the same type-library rule as the other
		/// classes, so keep them as they are.
		/// </summary>
		[DispId(7)]
		public extern virtual void Deserialize([In] byte[] pVal);

		[DispId(8)]
		public extern virtual byte[] Serialize();
	}

	/// <summary>
	/// Shaking options used during the anaysis
	/// </summary>
	public enum ShakingOptions
	{
		/// <summary>
		/// no shaking
		/// </summary>
		ShakingNone = 60,
		/// <summary>
		/// low shaking
		/// </summary>
		ShakingLow = 50,
		/// <summary>
		/// medium shaking not supported
		/// </summary>
		ShakingMedium = 52,
		/// <summary>
		/// high shaking
		/// </summary>
		ShakingHigh = 51,
	}

	/// <summary>
	/// Values are not ordered by severity. DiagnosticOK is 1, between two error values, and NoError
	/// is 5, so check for specific members instead of comparing ranges.
	/// </summary>
	public enum StatusErrorType
	{
		DiagnosticError = 0,
		DiagnosticOK = 1,
		AlarmInformation = 2,
		AlarmBlocking = 3,
		AlarmError = 4,
		NoError = 5,
	}
	/// <summary>
	/// This Guid must equal the outgoing interface the COM source advertises, or a sink cannot be
	/// matched to its connection point.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FDispatchable), ComImport(), Guid("44D960C6-C3AB-4959-9644-C30494ADB050"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _IAlarmManagerEvents
	{
		/// <summary>
		/// The source fires this through IDispatch by DispId 1, so the id and the empty parameter
		/// list must stay as they are. PreserveSig and InternalCall mean the runtime supplies the
		/// call and there is no managed body.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
		void alarmsVectorChanged();
	}

	/// <summary>
	/// This is the managed handler type matching alarmsVectorChanged. ComVisible(false) keeps it
	/// out of what COM sees.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IAlarmManagerEvents_alarmsVectorChangedEventHandler();

	[TypeLibType(TypeLibTypeFlags.FDispatchable), ComImport(), Guid("CF0F103A-1E0D-42CC-A27B-15DCAC65FFD2"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _ILogManagerEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
		void logsVectorChanged();
	}

	/// <summary>
	/// This is the managed handler type matching logsVectorChanged, kept out of COM the same way.
	/// </summary>
	[ComVisible(false)]
	public delegate void _ILogManagerEvents_logsVectorChangedEventHandler();
	[TypeLibType(TypeLibTypeFlags.FDispatchable), ComImport(), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("F9B57D08-0F94-4C19-AA13-910AFDFDBC2F")]
	public interface _IParameterEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
		void valueChanged();
	}

	/// <summary>
	/// This is the managed handler type matching valueChanged, kept out of COM the same way.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IParameterEvents_valueChangedEventHandler();
	/// <summary>
	/// The possible causes of the analysis abort.
	/// </summary>
	public enum abortTypeConstants
	{
		/// <summary>
		/// Zero is the enum default, so an unset field of this type reads as noAbort.
		/// </summary>
		noAbort = 0,
		abortFromDLL = 1,
		/// <summary>
		/// Abort from the user
		/// </summary>
		abortFromUser = 2,
		/// <summary>
		/// when vial is not in the tray hole
		/// </summary>
		abortVialNotReleased = 3,
		abortStopTestMotor = 4,
		abortCarrierTooLow = 5,
		abortFlowNotReady = 6,
		abortWrongVialSize = 7,
		/// <summary>
		/// pressurization of the bulb failed
		/// </summary>
		abortPressurizationFailed = 8,
		abortMissingVial = 9,
		abortBarcodeReadError = 10,
		/// <summary>
		/// The master is not the leader but remote analysis has not started
		/// </summary>
		abortRemoteNotReady = 11,
		abortLoopFillTooLong = 12,
	}

	/// <summary>
	/// The different states of the analysis
	/// </summary>
	public enum analysisStateConstants
	{
		/// <summary>
		/// no analysis proceeding
		/// </summary>
		analysisStateIdle = 0,
		/// <summary>
		/// analyis proceeding
		/// </summary>
		analysisStateAnalysing = 1,
		/// <summary>
		/// vial missing during a multiple injection analysis 
		/// </summary>
		analysisStateVialMissing = 2,
		/// <summary>
		/// sampling heigth checks fail
		/// </summary>
		analysisStateVialWrongVialSize = 3,
		/// <summary>
		/// sampling heigth checks fail, ignored
		/// </summary>
		analysisStateVialWrongVialSizeIgnored = 4,
		/// <summary>
		/// barcode read error
		/// </summary>
		analysisStateBarcodeReadError = 5,
		/// <summary>
		/// barcode read error, ignored
		/// </summary>
		analysisStateBarcodeReadErrorIgnored = 6,
		/// <summary>
		/// degassing procedure failed
		/// </summary>
		analysisStateLeakCheckFailed = 7,
		/// <summary>
		/// degassing procedure failed, ignored
		/// </summary>
		analysisStateLeakCheckFailedIgnored = 8,
		/// <summary>
		/// Starting is 9 and comes after the failure states, so the numbers do not follow the order
		/// of a run. Compare states by member, never with less-than or greater-than.
		/// </summary>
		analysisStateStarting = 9,
		/// <summary>
		/// gc is not ready, vial skipped
		/// </summary>
		analysisStateGCNotReadyVialSkipped = 10,
		/// <summary>
		/// gc is not ready, wait for ready
		/// </summary>
		analysisStateGCNotReadyIgnored = 11,
	}

	/// <summary>
	/// vial state during analysis
	/// </summary>
	public enum missingVialTypeConstants
	{
		/// <summary>
		/// Zero is the enum default, so an unset value of this type reads as noMissing.
		/// </summary>
		noMissing = 0,
		/// <summary>
		/// no vial present
		/// </summary>
		missingVial = 1,
		/// <summary>
		/// wrong vial size check failed
		/// </summary>
		wrongSize = 2,
		/// <summary>
		/// wrong vial size detected, wrong detection ignored
		/// </summary>
		wrongSizeIgnore = 3,
		/// <summary>
		/// barcoded read error, analysis ceased
		/// </summary>
		barcodeReadError = 4,
		/// <summary>
		/// barcoded read error, wrong barcode detection ignored
		/// </summary>
		barcodeReadErrorIgnored = 5,
		/// <summary>
		/// Leak test failed
		/// </summary>
		leakTestFailed = 6,
		/// <summary>
		/// Leak test failed, failing ignored
		/// </summary>
		leakTestFailedIgnored = 7,
		/// <summary>
		/// Like the pairs above (2/3, 4/5, 6/7), each condition is followed by its ignored variant
		/// one value higher.
		/// </summary>
		GCNotReady = 8,
		GCNotReadyIgnored = 9,
	}
}
