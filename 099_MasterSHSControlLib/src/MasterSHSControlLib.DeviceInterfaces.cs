/*
 * Declares managed views of COM interfaces exposed by an external component, plus two enums.
 * Because the interfaces carry ComImport and Guid, none of their methods has a body: the runtime
 * forwards each call to the COM object. DispId values identify each member for late-bound calls.
 * IMasterDevice covers connection, method transfer, analysis control and direct hardware commands.
 * IMethodManager and ISetup convert their objects to and from byte arrays, and IRateTable exposes
 * indexed row and column values. MethodManager objects pass between these interfaces as COM
 * interface pointers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MasterSHSControlLib
{
	// IID - F9FE4CAC-38DB-4E0B-8B7A-5F939F858B76
	[Guid("F9FE4CAC-38DB-4E0B-8B7A-5F939F858B76")]
	[TypeLibType(((short) 4288))]
	[ComImport]
	public interface IMasterDevice
	{

		/// <summary>
		/// DispIds here skip values (8 jumps to 18, 51 to 53, and so on), and each must match the
		/// component's type library for late-bound calls to reach the right member. With no
		/// InterfaceType attribute the interface defaults to dual, so early-bound calls use vtable
		/// slots in declaration order; inserting or reordering members shifts every later slot. The
		/// string[] return has no MarshalAs, so it uses the COM interop default of a SAFEARRAY of
		/// BSTR.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		string[] GetUsbAvailable();

		/// <summary>
		/// The serial number crosses as a BSTR; a null managed string arrives as a null BSTR.
		/// </summary>
		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetUsbDevice([In, MarshalAs(UnmanagedType.BStr)] string serialNumber);

		/// <summary>
		/// The argument and the returned report both cross as COM interface pointers rather than as
		/// marshaled values.
		/// </summary>
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		CompatibilityReport getCompatibilityReport([In, MarshalAs(UnmanagedType.Interface)] MethodManager IMethodManager);

		[DispId(4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetIpAddress([In, MarshalAs(UnmanagedType.BStr)] string ipAddress);

		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SendMethod([In, MarshalAs(UnmanagedType.Interface)] MethodManager MethodManager);

		[DispId(6)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Disconnect();

		[DispId(7)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		analysisStateConstants GetAnalysisState();

		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		MethodManager GetMethodManagerCopy();

		/// <summary>
		/// Connect's only argument is the transport kind. The target itself is supplied through
		/// separate setters (SetUsbDevice, SetIpAddress, SetSerialPort), and none of them takes a
		/// transport.
		/// </summary>
		[DispId(18)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Connect([In] CommunicationType comType);

		[DispId(20)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetSerialPort([In] short Number);

		[DispId(21)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void BeginDeviceSequence();

		[DispId(22)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void EndDeviceSequence();

		[DispId(23)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void StartAnalysis();

		[DispId(24)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void PauseAnalysis();

		[DispId(25)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AbortAnalysis();

		[DispId(26)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ResumeAnalysis();

		[DispId(27)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void EndCycleAnalysis();

		[DispId(28)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AbortBakingAnalysis();

		/// <summary>
		/// All five arguments are 16-bit shorts, so vial numbers or repetition counts above 32767
		/// cannot be expressed through this signature.
		/// </summary>
		[DispId(29)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void StartVialAnalysis(
			[In] short targetVial, 
			[In] short CurrentRepetition, 
			[In] short firstVial, 
			[In] short lastVial, 
			[In] short repetitions);

		[DispId(30)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void DisableGUIUpdate();

		[DispId(31)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void EnableGUIUpdate();

		[DispId(32)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void CarouselMoveToSampling([In] short position);

		[DispId(33)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void CarouselMoveToInsertion([In] short position);

		[DispId(34)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void CarouselShakingHigh();

		[DispId(35)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void CarouselShakingLow();

		[DispId(36)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void CarouselShakingStop();

		[DispId(37)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void InsertionLifterHigh();

		[DispId(38)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void InsertionLifterLow();

		[DispId(39)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SamplingLifterHigh();

		[DispId(40)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SamplingLifterLow();

		[DispId(41)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SamplerMoveVialToOven([In] short Vial);

		[DispId(42)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SamplerMoveVialToTray([In] short Vial);

		[DispId(43)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OvenTemperatureSet([In] int temperature);

		[DispId(44)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ValveTemperatureSet([In] int temperature);

		[DispId(45)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void TransferLineTemperatureSet([In] int temperature);

		[DispId(46)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetLanIPAddress([In] short ip1, [In] short ip2, [In] short ip3, [In] short ip4);

		[DispId(47)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetLanNetmaskAddress([In] short nm1, [In] short nm2, [In] short nm3, [In] short nm4);

		[DispId(48)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetLanGatewayAddress([In] short gw1, [In] short gw2, [In] short gw3, [In] short gw4);

		[DispId(50)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		MethodManager GetDefaultMethodManagerCopy();

		/// <summary>
		/// Takes a MethodManager as an interface pointer and returns nothing, so any result is
		/// visible only through that object or later calls.
		/// </summary>
		[DispId(51)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void FixMethodManager([In, MarshalAs(UnmanagedType.Interface)] MethodManager IMethodManager);

		/// <summary>
		/// The seven flags are separate shorts rather than one packed mask. Arguments are passed
		/// positionally, so the order, with openEv4 last after reset, must match the COM signature
		/// exactly.
		/// </summary>
		[DispId(53)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ValvesLifterMask(
			[In] short openEv1, 
			[In] short openEv2, 
			[In] short openEv3, 
			[In] short switchValveInj, 
			[In] short samplingLifter, 
			[In] short reset, 
			[In] short openEv4);

		[DispId(54)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void MoveVialCommand([In] short operationNumber);

		[DispId(55)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ResumeFromActionPause([In] short resumeType);

		[DispId(56)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void StartLeakTest();

		[DispId(57)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void StopLeakTest();

		[DispId(58)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ExecuteReadVialBarcode([In] short Vial);

		[DispId(62)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ClearQueueVial();

		[DispId(63)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void QueueVial([In] short Vial);

		[DispId(64)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void StartCustomAnalysis([In] short repetitions);

		[DispId(65)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		ConnectionErrorConstants ConnectionErrorType();

		[DispId(66)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void NewRow();

		/// <summary>
		/// The two bool arguments use the default marshaling for COM interface methods, a
		/// VARIANT_BOOL, where true crosses as -1 and false as 0.
		/// </summary>
		[DispId(70)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ManageCarousel(
			[In] short Vial, 
			[In] short slot, 
			[In] short vialType, 
			[In] bool extractLifter, 
			[In] bool StartAnalysis);

		[DispId(71)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ChronosManage([In] short connected);

		/// <summary>
		/// Combines a MethodManager with vial and slot numbers in one call, unlike SendMethod,
		/// which takes only the MethodManager.
		/// </summary>
		[DispId(72)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SendSlotMethod(
			[In, MarshalAs(UnmanagedType.Interface)] MethodManager IMethodManager, 
			[In] short Vial, 
			[In] short slot);

		[DispId(75)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ChronosGCReady([In] bool ready, [In] bool hardwiredToDevice);

		[DispId(76)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ChronosSyncInternalAnalysis([In] short slot);
	}

	/// <summary>
	/// Copy returns a MethodManager, while CopyToMethod delivers one through an out parameter.
	/// Serialize and Deserialize exchange byte arrays, which use the default SAFEARRAY marshaling.
	/// SerializeToXML returns its text as a BSTR. IsEqual compares against another MethodManager
	/// passed as an interface pointer.
	/// </summary>
	[Guid("28DAA0E9-4663-4D14-AD4D-E60BE74F0A8E")]
	[TypeLibType(((short) 4288))]
	[ComImport]
	public interface IMethodManager
	{

		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		MethodManager Copy();

		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void CopyToMethod([MarshalAs(UnmanagedType.Interface)] out MethodManager pVal);

		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Deserialize([In] byte[] pVal);

		[DispId(4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool IsEqual([In, MarshalAs(UnmanagedType.Interface)] MethodManager IMethodManager);

		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		byte[] Serialize();

		[DispId(12)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string SerializeToXML();
	}

	/// <summary>
	/// C# cannot declare properties that take parameters, so the COM property accessors appear as
	/// get_/set_ methods marked SpecialName. Each getter and setter pair shares one DispId, as a
	/// COM property does. Rows are addressed by a short rowNo and columns by RateTableColumns.
	/// </summary>
	[Guid("E7DB4F36-8C29-46F1-9433-FB33DF1E7035")]
	[TypeLibType(((short) 4288))]
	[ComImport]
	public interface IRateTable
	{

		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_Time([In] short rowNo, [In] double pVal);

		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		double get_Time([In] short rowNo);

		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_Rate([In] short rowNo, [In] double newVal);

		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		double get_Rate([In] short rowNo);

		/// <summary>
		/// Min and Max take a column and no row, so they describe a whole column rather than a
		/// single cell.
		/// </summary>
		[DispId(4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		double get_Min([In] RateTableColumns colNo);

		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		double get_Max([In] RateTableColumns colNo);

		[DispId(6)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[SpecialName]
		string get_ToStringValue([In] short rowNo, [In] RateTableColumns colNo);

		/// <summary>
		/// CellValue reaches any column through RateTableColumns, whereas Time and Rate fix the
		/// column and take only a row.
		/// </summary>
		[DispId(14)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_CellValue([In] short rowNo, [In] RateTableColumns col, [In] double newVal);

		[DispId(14)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		double get_CellValue([In] short rowNo, [In] RateTableColumns col);

		[DispId(15)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		short get_ColumnDecimalPrecision([In] RateTableColumns col);
	}

	/// <summary>
	/// Declares only the byte-array pair, with DispIds 7 and 8. Serialize returns an array, and
	/// Deserialize takes one in the same SAFEARRAY form.
	/// </summary>
	[Guid("96AA9C08-AB28-4301-B1A4-87C803B2B161")]
	[TypeLibType(((short) 4288))]
	[ComImport]
	public interface ISetup
	{

		[DispId(7)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Deserialize([In] byte[] pVal);

		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		byte[] Serialize();
	}

	/// <summary>
	/// Both enums list the same three modes in the same order with implicit values 0, 1 and 2, so a
	/// cast maps by position. For example, (InjectionModeConst)InjectionModeOptions.MHEOpt gives
	/// injMHE, value 1. Reordering or inserting members in either enum breaks that correspondence.
	/// </summary>
	public enum InjectionModeOptions
	{
		StandardOpt,
		MHEOpt,
		MHIOpt
	}

	public enum InjectionModeConst
	{
		injStandard,
		injMHE,
		injMHI
	}
}
