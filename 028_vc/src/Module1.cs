/*
 * Wraps native C++ objects that live in raw memory: each helper reads or writes one field at a
 * fixed byte offset, with pointers stored as 32-bit ints. This covers a USB/TCP link (a file
 * handle, a socket and an event), a UDP client socket, a device-id record that owns heap string
 * copies, a scan-file reader, critical-section locks and bounded string helpers. A second group
 * drives module load and unload. It keeps a GC-rooted message naming the current load phase and
 * counts loads in fh. It also manages exit-callback lists whose begin and end pointers are stored
 * encoded, and a reference-counted Monitor lock that guards those lists.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

internal partial class Module1
{
	/// <summary>
	/// Reset to 0 by ResetVtablesProgress; the other Progress fields below have matching Reset
	/// methods.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress vtablesProgress;

	/// <summary>
	/// DomainUnload sets this to 1 with Interlocked.Exchange, so its unload work runs at most once
	/// until ResetUninitialized clears the flag.
	/// </summary>
	[FixedAddressValueType]
	internal static int uninitializedFlag;

	[FixedAddressValueType]
	internal static Progress nativeProgress;

	/// <summary>
	/// DomainUnload does nothing while this is 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int initializedFlag;

	[FixedAddressValueType]
	internal static Progress perProcessProgress;

	/// <summary>
	/// Cleared to false by ResetIsDefaultDomain.
	/// </summary>
	[FixedAddressValueType]
	internal static bool isDefaultDomain;

	[FixedAddressValueType]
	internal static Progress perAppDomainProgress;

	/// <summary>
	/// Encoded pointer one past the last stored entry of the app-domain exit list. It equals
	/// __onexitbegin_app_domain while the list is empty and must go through DecodePointer before
	/// use.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Raw GCHandle value for the lock object. GetLockHandle rebuilds a GCHandle from it when it is
	/// non-null, and SetLockObject sets it to null before passing the new object to ll.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* lockHandle;

	/// <summary>
	/// Counts AddLockRef calls not yet matched by RemoveLockRef; when the count drops to 0,
	/// RemoveLockRef calls ln.
	/// </summary>
	[FixedAddressValueType]
	internal static int lockRefCount;

	/// <summary>
	/// Capacity of the app-domain exit list in entries, not bytes. It starts at 32 and
	/// _atexit_helper grows it.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	/// <summary>
	/// Encoded start of the HGlobal block that holds the app-domain exit list; _atexit_helper may
	/// move the block when it grows.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// The exit-list begin and end pointers are kept only in encoded form: each read goes through
	/// DecodePointer and each store through EncodePointer.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* DecodePointer(void* _Ptr);

	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* EncodePointer(void* _Ptr);

	/// <summary>
	/// Critical-section primitives; the CGSCriticalSection and CEnterCriticalSection helpers cast
	/// their pointers straight to _RTL_CRITICAL_SECTION for these calls.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxQueryExceptionSize();

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxDetectRethrow(void* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	/// <summary>
	/// CommWrite and CommRead use WriteFile and ReadFile on the handle at offset 28, always with a
	/// null OVERLAPPED pointer.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* CreateFileA(sbyte* p0, uint p1, uint p2, _SECURITY_ATTRIBUTES* p3, uint p4, uint p5, void* p6);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern uint GetLastError();

	/// <summary>
	/// Takes the object pointer and its byte size; the *Delete helpers pass 1056, 20, 48 or 36.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void delete(void* p0, uint p1);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void InitializeCriticalSection(_RTL_CRITICAL_SECTION* p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void LeaveCriticalSection(_RTL_CRITICAL_SECTION* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* @new(uint p0);

	/// <summary>
	/// lz, ma, mb, mc, md and me take a CScanSRecHexFile pointer; ScanFileDelete calls ma before
	/// freeing the object.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CScanSRecHexFile* lz(CScanSRecHexFile* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ma(CScanSRecHexFile* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void mb(CScanSRecHexFile* p0, void* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe bool mc(CScanSRecHexFile* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe bool md(CScanSRecHexFile* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe bool me(CScanSRecHexFile* p0, sbyte* p1, int p2, sbyte* p3, int p4);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void EnterCriticalSection(_RTL_CRITICAL_SECTION* p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void SetLastError(uint p0);

	/// <summary>
	/// Socket handles travel as uint, with uint.MaxValue meaning invalid; the object fields store
	/// the same bits as the int -1.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int WSACleanup();

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint accept(uint p0, sockaddr* p1, int* p2);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint GetTickCount();

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int bind(uint p0, sockaddr* p1, int p2);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int closesocket(uint p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int isdigit(int p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* CreateEventA(_SECURITY_ATTRIBUTES* p0, int p1, int p2, sbyte* p3);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe hostent* gethostbyname(sbyte* p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint ntohl(uint p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint FormatMessageA(uint p0, void* p1, uint p2, uint p3, sbyte* p4, uint p5, sbyte** p6);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int RegEnumKeyA(HKEY__* p0, uint p1, sbyte* p2, uint p3);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int listen(uint p0, int p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* strncat(sbyte* p0, sbyte* p1, uint p2);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int RegCloseKey(HKEY__* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int isspace(int p0);

	/// <summary>
	/// strstr passes both strings to mk and returns its result unchanged.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* mk(sbyte* p0, sbyte* p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void free(void* p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* LocalFree(void* p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int RegQueryValueExA(HKEY__* p0, sbyte* p1, uint* p2, uint* p3, byte* p4, uint* p5);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int CloseHandle(void* p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int WSAStartup(ushort p0, WSAData* p1);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int SetEvent(void* p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint inet_addr(sbyte* p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int getsockname(uint p0, sockaddr* p1, int* p2);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* strncpy(sbyte* p0, sbyte* p1, uint p2);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void Sleep(uint p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int WSAEventSelect(uint p0, void* p1, int p2);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int send(uint p0, sbyte* p1, int p2, int p3);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint socket(int p0, int p1, int p2);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort ntohs(ushort p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int connect(uint p0, sockaddr* p1, int p2);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* inet_ntoa(in_addr p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint WaitForSingleObject(void* p0, uint p1);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int recvfrom(uint p0, sbyte* p1, int p2, int p3, sockaddr* p4, int* p5);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int RegOpenKeyExA(HKEY__* p0, sbyte* p1, uint p2, uint p3, HKEY__** p4);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int recv(uint p0, sbyte* p1, int p2, int p3);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* strdup(sbyte* p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int DeviceIoControl(void* p0, uint p1, void* p2, uint p3, void* p4, uint p5, uint* p6, _OVERLAPPED* p7);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int WriteFile(void* p0, void* p1, uint p2, uint* p3, _OVERLAPPED* p4);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern ushort htons(ushort p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int sendto(uint p0, sbyte* p1, int p2, int p3, sockaddr* p4, int p5);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int ioctlsocket(uint p0, int p1, uint* p2);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int setsockopt(uint p0, int p1, int p2, sbyte* p3, int p4);

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int WSAGetLastError();

	[DllImport("", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int ReadFile(void* p0, void* p1, uint p2, uint* p3, _OVERLAPPED* p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* _getFiberPtrId();

	/// <summary>
	/// UninitializeNative calls _cexit only while fk is set.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void abort();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

	[DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	/// <summary>
	/// Reads the 32-bit value at offset 1040 of the 1056-byte scan-file object; the record-type
	/// byte sits at 1044 and the done flag at 1045.
	/// </summary>
	internal unsafe static uint ScanFileAddress(CScanSRecHexFile* d)
	{
		return (uint)(*(int*)((byte*)d + 1040));
	}

	internal unsafe static byte ScanFileRecordType(CScanSRecHexFile* d)
	{
		return (byte)(*(byte*)((byte*)d + 1044));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ScanFileIsDone(CScanSRecHexFile* d)
	{
		// Any nonzero byte counts as done.
		return (byte)(*(byte*)((byte*)d + 1045)) != 0;
	}

	/// <summary>
	/// A CGSCriticalSection's storage is the critical section itself, so CriticalSectionInit must
	/// run before Enter or Leave, and CriticalSectionDelete only after the last Leave.
	/// </summary>
	internal unsafe static void CriticalSectionEnter(CGSCriticalSection* d)
	{
		EnterCriticalSection((_RTL_CRITICAL_SECTION*)d);
	}

	internal unsafe static void CriticalSectionLeave(CGSCriticalSection* d)
	{
		LeaveCriticalSection((_RTL_CRITICAL_SECTION*)d);
	}

	/// <summary>
	/// Returns the same pointer so the call can be used like a constructor.
	/// </summary>
	internal unsafe static CGSCriticalSection* CriticalSectionInit(CGSCriticalSection* d)
	{
		InitializeCriticalSection((_RTL_CRITICAL_SECTION*)d);
		return d;
	}

	internal unsafe static void CriticalSectionDelete(CGSCriticalSection* d)
	{
		DeleteCriticalSection((_RTL_CRITICAL_SECTION*)d);
	}

	internal unsafe static _RTL_CRITICAL_SECTION* CriticalSectionHandle(CGSCriticalSection* d)
	{
		return (_RTL_CRITICAL_SECTION*)d;
	}

	/// <summary>
	/// The first four bytes hold the critical section this object has entered, or 0 when it holds
	/// none; this overload starts in the not-held state.
	/// </summary>
	internal unsafe static CEnterCriticalSection* EnterLockCreate(CEnterCriticalSection* d)
	{
		*(int*)d = 0;
		return d;
	}

	/// <summary>
	/// The field is zeroed before entering, so while EnterCriticalSection blocks the object reads
	/// as holding nothing; the section is recorded only once it is owned.
	/// </summary>
	internal unsafe static CEnterCriticalSection* EnterLockCreate(CEnterCriticalSection* d, _RTL_CRITICAL_SECTION* cs)
	{
		*(int*)d = 0;
		EnterCriticalSection(cs);
		*(int*)d = (int)cs;
		return d;
	}

	/// <summary>
	/// Calls LeaveCriticalSection only when a section is recorded, then zeroes the field so a
	/// second call leaves nothing.
	/// </summary>
	internal unsafe static void EnterLockDestroy(CEnterCriticalSection* d)
	{
		uint num = (uint)(*(int*)d);
		if (num != 0)
		{
			LeaveCriticalSection((_RTL_CRITICAL_SECTION*)num);
		}
		*(int*)d = 0;
	}

	/// <summary>
	/// Overwrites any section already recorded without leaving it, so EnterLockLeave or
	/// EnterLockDestroy later leaves only the newest one.
	/// </summary>
	internal unsafe static void EnterLockEnter(CEnterCriticalSection* d, _RTL_CRITICAL_SECTION* cs)
	{
		EnterCriticalSection(cs);
		*(int*)d = (int)cs;
	}

	/// <summary>
	/// Same steps as EnterLockDestroy; the object can be re-entered with EnterLockEnter afterwards.
	/// </summary>
	internal unsafe static void EnterLockLeave(CEnterCriticalSection* d)
	{
		uint num = (uint)(*(int*)d);
		if (num != 0)
		{
			LeaveCriticalSection((_RTL_CRITICAL_SECTION*)num);
		}
		*(int*)d = 0;
	}

	/// <summary>
	/// The 20-byte usbTcpDeviceIdST holds a friendly-name pointer at 0, product at 4, address at 8,
	/// the LAN id at 12 and the port at 16. The record owns its strings: the setters strdup them
	/// and DeviceIdDestroy frees them.
	/// </summary>
	internal unsafe static sbyte* DeviceIdFriendlyName(usbTcpDeviceIdST* d)
	{
		return (sbyte*)(*(int*)d);
	}

	internal unsafe static sbyte* DeviceIdProduct(usbTcpDeviceIdST* d)
	{
		return (sbyte*)(*(int*)((byte*)d + 4));
	}

	internal unsafe static sbyte* DeviceIdAddress(usbTcpDeviceIdST* d)
	{
		return (sbyte*)(*(int*)((byte*)d + 8));
	}

	internal unsafe static int DeviceIdLanId(usbTcpDeviceIdST* d)
	{
		return *(int*)((byte*)d + 12);
	}

	internal unsafe static int DeviceIdPort(usbTcpDeviceIdST* d)
	{
		return *(int*)((byte*)d + 16);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CommIsUsbOpen(CUsbTcpComm* d)
	{
		byte result;
		// Checks only the USB handle at offset 28 and ignores the socket at offset 20, unlike
		// CommIsOpen.
		if (*(int*)((byte*)d + 28) == -1)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return (byte)result != 0;
	}

	internal unsafe static sbyte* CommName(CUsbTcpComm* d)
	{
		return (sbyte*)(*(int*)d);
	}

	internal unsafe static void CommInitDefault(CUsbTcpComm* d)
	{
		// Passes 3 to hb, the same value Comm2InitDefault passes as eventFlags.
		hb(d, 3);
	}

	[SpecialName]
	internal unsafe static CUsbTcpComm2* Comm2Create(CUsbTcpComm2* d, CUsbTcpComm2* A_0)
	{
		// Copy-style construction: the source object is passed through to hb.
		hb((CUsbTcpComm*)d, (CUsbTcpComm*)A_0);
		return d;
	}

	internal unsafe static CUsbTcpComm2* Comm2Assign(CUsbTcpComm2* d, CUsbTcpComm2* A_0)
	{
		// Assignment forwards to hc with both objects viewed as CUsbTcpComm.
		hc((CUsbTcpComm*)d, (CUsbTcpComm*)A_0);
		return d;
	}

	internal unsafe static void Comm2InitDefault(CUsbTcpComm2* d)
	{
		// Picks the int overload of Comm2Create with 3.
		Comm2Create(d, 3);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool UdpIsOpen(CUdpClientSocket* d)
	{
		byte result;
		// The socket field at offset 0 holds -1 whenever UdpCreate or UdpClose ran last or socket
		// creation failed.
		if (*(int*)d == -1)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return (byte)result != 0;
	}

	internal unsafe static void EnumDevicesSetDevice(CEnumUsbUdpDevices* d, usbTcpDeviceIdST* dev)
	{
		// The first 20 bytes of CEnumUsbUdpDevices are treated as a usbTcpDeviceIdST and
		// deep-copied from dev.
		DeviceIdAssign((usbTcpDeviceIdST*)d, dev);
	}

	internal unsafe static void ThreadIdle(CSomeThread* d)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ThreadIsRunning(CSomeThread* d)
	{
		byte result;
		// A thread counts as running while the handle at offset 4 is nonzero; ThreadJoin zeroes
		// it.
		if (*(int*)((byte*)d + 4) == 0)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return (byte)result != 0;
	}

	internal unsafe static void* ThreadContext(CSomeThread* d)
	{
		// The context pointer sits at offset 0 and the id at offset 8.
		return (void*)(*(int*)d);
	}

	internal unsafe static uint ThreadId(CSomeThread* d)
	{
		return (uint)(*(int*)((byte*)d + 8));
	}

	internal unsafe static void* ScanFileDelete(CScanSRecHexFile* d, uint A_0)
	{
		// Always destroys the object; only when bit 0 of the flags is set are its 1056 bytes also
		// freed. Either way d is returned.
		ma(d);
		if ((A_0 & 1u) != 0u)
		{
			delete(d, 1056u);
		}
		return d;
	}

	internal unsafe static void* DeviceIdDelete(usbTcpDeviceIdST* d, uint A_0)
	{
		DeviceIdDestroy(d);
		if ((A_0 & 1u) != 0u)
		{
			// Same pattern as ScanFileDelete, for the 20-byte device-id record.
			delete(d, 20u);
		}
		return d;
	}

	internal unsafe static void* CommDelete(CUsbTcpComm* d, uint A_0)
	{
		iw(d);
		if ((A_0 & 1u) != 0u)
		{
			// The 48 bytes freed here match Comm2Delete, since a CUsbTcpComm2 is handled as a
			// CUsbTcpComm.
			delete(d, 48u);
		}
		return d;
	}

	internal unsafe static void* EnumDevicesDelete(CEnumUsbUdpDevices* d, uint A_0)
	{
		ij(d);
		if ((A_0 & 1u) != 0u)
		{
			// Same pattern, with ij as the destroy step and 36 bytes freed.
			delete(d, 36u);
		}
		return d;
	}

	internal unsafe static void UciCmdAppendByte(CUciCmd* d, byte x)
	{
		// CUciCmd is length-prefixed: byte 0 counts the payload, and the payload starts at byte 1.
		// At a count of 255 the byte is dropped with no signal. With a count of 2, x goes to byte
		// 3 and the count becomes 3.
		byte b = *(byte*)d;
		if (b < 255)
		{
			*(byte*)d = (byte)(b + 1);
			byte b2 = (byte)(b + 1);
			*(byte*)(b2 + (byte*)d) = x;
		}
	}

	internal unsafe static void UciCmdAppendReversed(CUciCmd* d, void* x, uint t)
	{
		// All or nothing: if count + t would reach 256, nothing is written. With a count of 0 and
		// x = {0x12, 0x34}, t = 2, byte 1 gets 0x34, byte 2 gets 0x12 and the count becomes 2. A
		// little-endian integer therefore lands most significant byte first.
		if (*(byte*)d + t < 256u)
		{
			// Starts one past the last source byte and steps backward, one byte per appended
			// position.
			byte* ptr = (byte*)x + t;
			if (t > 0u)
			{
				do
				{
					ptr--;
					byte* ptr2 = (byte*)d + *(byte*)d + 1;
					*ptr2 = *ptr;
					*(byte*)d = (byte)(*(byte*)d + 1);
					t--;
				}
				while (t > 0);
			}
		}
	}

	internal unsafe static sbyte* strstr(sbyte* _String, sbyte* _SubString)
	{
		return mk(_String, _SubString);
	}

	internal unsafe static uint FormatMessage(uint dwFlags, void* lpSource, uint dwMessageId, uint dwLanguageId, sbyte* lpBuffer, uint nSize, sbyte** Arguments)
	{
		// Calls the ANSI variant with every argument unchanged.
		return FormatMessageA(dwFlags, lpSource, dwMessageId, dwLanguageId, lpBuffer, nSize, Arguments);
	}

	internal unsafe static CUdpClientSocket* UdpCreate(CUdpClientSocket* d)
	{
		*(int*)d = -1;
		// -1 marks "no socket", the state UdpIsOpen and UdpOpen test for.
		return d;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool UdpOpen(CUdpClientSocket* d)
	{
		// An already open socket is kept and reported as success, so repeated opens never create a
		// second socket.
		if (*(int*)d != -1)
		{
			return true;
		}
		// Arguments 2, 2 and 17 are AF_INET, SOCK_DGRAM and IPPROTO_UDP, which gives an IPv4 UDP
		// socket.
		uint num = socket(2, 2, 17);
		*(int*)d = (int)num;
		byte result;
		// A failed socket call returns uint.MaxValue. That value was just stored as the int -1, so
		// the object stays in the closed state as well as reporting false.
		if (num == uint.MaxValue)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return (byte)result != 0;
	}

	internal unsafe static void UdpClose(CUdpClientSocket* d)
	{
		uint num = (uint)(*(int*)d);
		byte b;
		if (num == uint.MaxValue)
		{
			b = 0;
		}
		else
		{
			b = 1;
		}
		// Only a held socket is closed; the field returns to -1, so a second UdpClose does not
		// call closesocket again. The closesocket result is not checked.
		if ((byte)b != 0)
		{
			closesocket(num);
			*(int*)d = -1;
		}
	}

	internal unsafe static void UdpDestroy(CUdpClientSocket* d)
	{
		// Destroying the object just closes its socket.
		UdpClose(d);
	}

	internal unsafe static void strtrimcpy(sbyte* dest, sbyte* src, int len)
	{
		// Copies src into dest without trailing whitespace; leading spaces are kept. It scans at
		// most len characters or up to the NUL and remembers the last non-space. With "ab  " and
		// len 10, dest gets "ab". If len <= 0 or no non-space is found, dest becomes the empty
		// string.
		sbyte* ptr = src;
		sbyte* ptr2 = null;
		if (len > 0)
		{
			do
			{
				sbyte b = *ptr;
				if (b == 0)
				{
					break;
				}
				sbyte* ptr3;
				// ptr2 moves only on non-space characters, so after the loop it points at the last
				// one scanned, or stays null.
				if (isspace((int)b) != 0)
				{
					ptr3 = ptr2;
				}
				else
				{
					ptr3 = ptr;
				}
				ptr2 = ptr3;
				len--;
				ptr = ptr + 1;
			}
			while (len > 0);
			if (ptr2 != null)
			{
				// The copy runs from the start of src through ptr2 inclusive, then writes one NUL.
				// dest needs room for that many bytes plus one.
				while (true)
				{
					*dest = *src;
					dest = dest + 1;
					sbyte* result = src;
					src = src + 1;
					if (result == ptr2)
					{
						break;
					}
				}
				*dest = 0;
				return;
			}
		}
		*dest = 0;
	}

	/// <summary>
	/// Zeroes the string pointers without freeing them, so it fits raw memory. The LAN id defaults
	/// to -1 and the port to 0.
	/// </summary>
	internal unsafe static void DeviceIdClear(usbTcpDeviceIdST* d)
	{
		*(int*)d = 0;
		*(int*)((byte*)d + 4) = 0;
		*(int*)((byte*)d + 8) = 0;
		*(int*)((byte*)d + 12) = -1;
		*(int*)((byte*)d + 16) = 0;
	}

	internal unsafe static usbTcpDeviceIdST* DeviceIdCreate(usbTcpDeviceIdST* d)
	{
		DeviceIdClear(d);
		return d;
	}

	[SpecialName]
	internal unsafe static usbTcpDeviceIdST* DeviceIdCreate(usbTcpDeviceIdST* d, usbTcpDeviceIdST* from)
	{
		DeviceIdClear(d);
		DeviceIdSetFriendlyName(d, (sbyte*)(*(int*)from));
		DeviceIdSetProduct(d, (sbyte*)(*(int*)((byte*)from + 4)));
		DeviceIdSetAddress(d, (sbyte*)(*(int*)((byte*)from + 8)));
		DeviceIdSetLanId(d, *(int*)((byte*)from + 12));
		DeviceIdSetPort(d, *(int*)((byte*)from + 16));
		return d;
	}

	internal unsafe static usbTcpDeviceIdST* DeviceIdAssign(usbTcpDeviceIdST* d, usbTcpDeviceIdST* rhs)
	{
		// Self-assignment returns early: DeviceIdClear would zero rhs's own pointers before they
		// are read and lose the strings.
		if (d == rhs)
		{
			return d;
		}
		DeviceIdClear(d);
		DeviceIdSetFriendlyName(d, (sbyte*)(*(int*)rhs));
		DeviceIdSetProduct(d, (sbyte*)(*(int*)((byte*)rhs + 4)));
		DeviceIdSetAddress(d, (sbyte*)(*(int*)((byte*)rhs + 8)));
		DeviceIdSetLanId(d, *(int*)((byte*)rhs + 12));
		DeviceIdSetPort(d, *(int*)((byte*)rhs + 16));
		return d;
	}

	internal unsafe static void DeviceIdDestroy(usbTcpDeviceIdST* d)
	{
		// Passing null to each setter frees the three strings and leaves the pointers 0; the LAN
		// id and port stay as they are.
		DeviceIdSetFriendlyName(d, null);
		DeviceIdSetProduct(d, null);
		DeviceIdSetAddress(d, null);
	}

	internal unsafe static void DeviceIdSetFriendlyName(usbTcpDeviceIdST* d, sbyte* pszFriendlyName)
	{
		// The old string is freed before strdup runs, so the argument must not be the pointer
		// already stored here. A null argument leaves the field 0.
		free((void*)(*(int*)d));
		*(int*)d = 0;
		if (pszFriendlyName != null)
		{
			*(int*)d = (int)strdup(pszFriendlyName);
		}
	}

	internal unsafe static void DeviceIdSetProduct(usbTcpDeviceIdST* d, sbyte* pszProduct)
	{
		// Same free-then-duplicate rule as DeviceIdSetFriendlyName, for the product string at
		// offset 4.
		free((void*)(*(int*)((byte*)d + 4)));
		*(int*)((byte*)d + 4) = 0;
		if (pszProduct != null)
		{
			*(int*)((byte*)d + 4) = (int)strdup(pszProduct);
		}
	}

	internal unsafe static void DeviceIdSetAddress(usbTcpDeviceIdST* d, sbyte* pszAddress)
	{
		// Same rule for the address string at offset 8.
		free((void*)(*(int*)((byte*)d + 8)));
		*(int*)((byte*)d + 8) = 0;
		if (pszAddress != null)
		{
			*(int*)((byte*)d + 8) = (int)strdup(pszAddress);
		}
	}

	internal unsafe static void DeviceIdSetLanId(usbTcpDeviceIdST* d, int dxLanId)
	{
		*(int*)((byte*)d + 12) = dxLanId;
	}

	internal unsafe static void DeviceIdSetPort(usbTcpDeviceIdST* d, int port)
	{
		*(int*)((byte*)d + 16) = port;
	}

	internal unsafe static void nstrcat(sbyte* dest, int n, sbyte* src)
	{
		// Appends src so dest holds at most n characters before the terminator, which needs n + 1
		// bytes. For dest "ab" with n = 5, up to 3 characters are added and the NUL lands at index
		// 5. If dest already has n or more characters, it returns with dest unchanged.
		if (*dest != 0)
		{
			do
			{
				if (--n <= 0)
				{
					return;
				}
				dest = dest + 1;
			}
			while (*dest != 0);
		}
		sbyte b = *src;
		if (b != 0)
		{
			// num is the distance from dest to src, so dest + num reads the next src byte while
			// only the dest cursor advances.
			int num = (int)src - (int)dest;
			while (n > 0)
			{
				*dest = b;
				dest = dest + 1;
				n--;
				sbyte b2 = *(sbyte*)((byte*)dest + num);
				b = b2;
				if (b2 == 0)
				{
					break;
				}
			}
		}
		*dest = 0;
	}

	internal unsafe static void nstrcpy(sbyte* dest, int n, sbyte* src)
	{
		// Copies at most n characters and always ends with a NUL, so dest needs n + 1 bytes. With
		// "hello" and n = 3, dest gets "hel". An empty src or n <= 0 yields the empty string.
		sbyte b = *src;
		if (b != 0)
		{
			int num = (int)src - (int)dest;
			while (n > 0)
			{
				*dest = b;
				dest = dest + 1;
				n--;
				sbyte b2 = *(sbyte*)((byte*)dest + num);
				b = b2;
				if (b2 == 0)
				{
					break;
				}
			}
		}
		*dest = 0;
	}

	internal unsafe static void CommReopen(CUsbTcpComm* d)
	{
		// Everything is closed first. The value at offset 24 then decides the reopen path: ja when
		// it is -1, iz otherwise.
		CommClose(d);
		if (*(int*)((byte*)d + 24) == -1)
		{
			ja(d);
			return;
		}
		iz(d);
	}

	internal unsafe static int CommSetSockOpt(CUsbTcpComm* d, int level, int optname, sbyte* optval, int optlen)
	{
		// Without a socket at offset 20, a fixed negative code is returned and setsockopt is not
		// called; otherwise setsockopt's own result is returned.
		uint num = (uint)(*(int*)((byte*)d + 20));
		if (num == uint.MaxValue)
		{
			return -2147418113;
		}
		return setsockopt(num, level, optname, optval, optlen);
	}

	internal unsafe static void CommClose(CUsbTcpComm* d)
	{
		// Every call first sleeps 100 ms, even when nothing is open.
		Sleep(100u);
		uint num = (uint)(*(int*)((byte*)d + 28));
		if (num != uint.MaxValue)
		{
			CloseHandle((void*)num);
			*(int*)((byte*)d + 28) = -1;
		}
		// The event handle at offset 32 uses 0 as "none", unlike the -1 used for the file handle
		// and the socket.
		uint num2 = (uint)(*(int*)((byte*)d + 32));
		if (num2 != 0u)
		{
			CloseHandle((void*)num2);
			*(int*)((byte*)d + 32) = 0;
		}
		uint num3 = (uint)(*(int*)((byte*)d + 20));
		if (num3 != uint.MaxValue)
		{
			if (0 != closesocket(num3))
			{
				// closesocket is retried every 10 ms while the error is 10035, the Winsock
				// would-block code; any other failure ends the retries. The field is set to -1 in
				// every case.
				while (WSAGetLastError() == 10035)
				{
					Sleep(10u);
					if (0 == closesocket((uint)(*(int*)((byte*)d + 20))))
					{
						break;
					}
				}
			}
			*(int*)((byte*)d + 20) = -1;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CommIsOpen(CUsbTcpComm* d)
	{
		byte result;
		if (*(int*)((byte*)d + 28) != -1 || *(int*)((byte*)d + 20) != -1)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	internal unsafe static void CommWrite(CUsbTcpComm* d, void* buf, uint size, uint* dwWritten)
	{
		// The USB handle takes priority; the socket at offset 20 is used only when no handle is
		// open.
		uint num = (uint)(*(int*)((byte*)d + 28));
		if (num != uint.MaxValue)
		{
			// A WriteFile failure calls iy with the write code and returns without touching the
			// socket.
			if (WriteFile((void*)num, buf, size, dwWritten, null) == 0)
			{
				iy(d, 3255435268u);
				return;
			}
		}
		else
		{
			// With neither handle nor socket, the last error is set and iy is called; if iy
			// returns, send still runs on the stored value.
			if (*(int*)((byte*)d + 20) == -1)
			{
				SetLastError(3247440904u);
				iy(d, 3255435268u);
			}
			int num2 = send((uint)(*(int*)((byte*)d + 20)), (sbyte*)buf, (int)size, 0);
			// When send returns -1, ix is called; afterwards the send result, -1 included, is
			// stored in *dwWritten.
			if (num2 == -1)
			{
				ix(d, 3255435268u);
			}
			*(int*)dwWritten = num2;
		}
	}

	internal unsafe static void CommRead(CUsbTcpComm* d, void* buf, uint size, uint* dwBytes)
	{
		uint num = (uint)(*(int*)((byte*)d + 28));
		if (num != uint.MaxValue)
		{
			// A ReadFile failure passes a code different from the one CommWrite uses.
			if (ReadFile((void*)num, buf, size, dwBytes, null) == 0)
			{
				iy(d, 3255435267u);
				return;
			}
		}
		else
		{
			if (*(int*)((byte*)d + 20) == -1)
			{
				SetLastError(3247440904u);
				iy(d, 3255435268u);
			}
			int num2 = recv((uint)(*(int*)((byte*)d + 20)), (sbyte*)buf, (int)size, 0);
			if (num2 == -1)
			{
				// A would-block error becomes a zero-byte read, so a non-blocking socket with no
				// data reads as empty instead of failing.
				if (WSAGetLastError() != 10035)
				{
					ix(d, 3255435267u);
				}
				else
				{
					num2 = 0;
				}
			}
			*(int*)dwBytes = num2;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CommWaitEvent(CUsbTcpComm* d, uint timeout)
	{
		// Waits on the event at offset 32. uint.MaxValue is the wait-failed result: iy is called,
		// and if it returns, the code continues as for a signaled wait.
		uint num = WaitForSingleObject((void*)(*(int*)((byte*)d + 32)), timeout);
		if (num == uint.MaxValue)
		{
			// On a timeout (258) the waited time is added to offset 36 and false is returned;
			// three 50 ms timeouts leave 150 there. A signaled or failed wait zeroes offsets 36
			// and 40 and returns true.
			iy(d, 3255435270u);
		}
		else if (num == 258u)
		{
			*(int*)((byte*)d + 36) = *(int*)((byte*)d + 36) + (int)timeout;
			return false;
		}
		*(int*)((byte*)d + 36) = 0;
		*(int*)((byte*)d + 40) = 0;
		return true;
	}

	internal unsafe static uint StrDescToVersion(byte* strDesc)
	{
		// Byte 0 is taken as the total length, and characters sit at a 2-byte stride with the low
		// byte read. Parsing starts at byte 4, the second character. Decimal digits accumulate
		// until a non-digit or the length is passed: for "v123" with length 10 the result is 123,
		// and "v1.2" gives 1.
		byte* ptr = strDesc + 4;
		uint num = 0u;
		if (ptr <= *strDesc + strDesc)
		{
			while (isdigit((int)(*ptr)) != 0)
			{
				num = (uint)(*ptr) + num * 10u - 48u;
				ptr = ptr + 2;
				if (ptr > *strDesc + strDesc)
				{
					break;
				}
			}
		}
		return num;
	}

	internal unsafe static void ThreadJoin(CSomeThread* d)
	{
		// Waits with no timeout, closes the handle, then zeroes it so ThreadIsRunning reports
		// false.
		WaitForSingleObject((void*)(*(int*)((byte*)d + 4)), uint.MaxValue);
		CloseHandle((void*)(*(int*)((byte*)d + 4)));
		*(int*)((byte*)d + 4) = 0;
	}

	internal unsafe static void ThreadSignal(CSomeThread* d)
	{
		// The same handle ThreadJoin waits on is signaled, and only while it is nonzero.
		uint num = (uint)(*(int*)((byte*)d + 4));
		if (num != 0u)
		{
			SetEvent((void*)num);
		}
	}

	internal unsafe static CUsbTcpComm2* Comm2Create(CUsbTcpComm2* d, int eventFlags)
	{
		hb((CUsbTcpComm*)d, eventFlags);
		return d;
	}

	internal unsafe static void Comm2Destroy(CUsbTcpComm2* d)
	{
		// Uses the same destructor as CUsbTcpComm.
		iw((CUsbTcpComm*)d);
	}

	internal unsafe static void* Comm2Delete(CUsbTcpComm2* d, uint A_0)
	{
		Comm2Destroy(d);
		if ((A_0 & 1u) != 0u)
		{
			delete(d, 48u);
		}
		return d;
	}

	internal unsafe static void CommDownload(CUsbTcpComm* d, CScanSRecHexFile* srec)
	{
		// Forwards both pointers to doDownload.
		doDownload(d, srec);
	}

	internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
	{
		// Carries both the exception that stopped the load and the one raised while cleaning up
		// after it.
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	internal static void RegisterModuleUninitializer(EventHandler handler)
	{
		// InitializeUninitializer registers DomainUnload through this.
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	[SecuritySafeCritical]
	internal unsafe static Guid ToGuid(_GUID* guid)
	{
		// Follows the native GUID layout: a 32-bit value at 0, two 16-bit values at 4 and 6, then
		// eight single bytes at 8 to 15.
		Guid result = new Guid((uint)(*(int*)guid), *(ushort*)((byte*)guid + 4), *(ushort*)((byte*)guid + 6), *(byte*)((byte*)guid + 8), *(byte*)((byte*)guid + 9), *(byte*)((byte*)guid + 10), *(byte*)((byte*)guid + 11), *(byte*)((byte*)guid + 12), *(byte*)((byte*)guid + 13), *(byte*)((byte*)guid + 14), *(byte*)((byte*)guid + 15));
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		// Reasons 0 and 1 report false; every other value reports true.
		uint num = __scrt_native_dllmain_reason;
		if (num == 0u || num == 1u)
		{
			return false;
		}
		return true;
	}

	[SecuritySafeCritical]
	internal unsafe static int NoOpDomainCallback(void* cookie)
	{
		// KeepAlive on a boxed constant has no effect on other objects; the method only returns 0.
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ShouldInitializeNative()
	{
		byte result;
		// Native init is needed when ke holds and fg is clear, or when kf holds, fn is clear and
		// native startup is still uninitialized.
		if ((ke() && !fg) || (kf() && !fn && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized))
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasNative()
	{
		// Reports fe unchanged.
		return fe;
	}

	internal static void ResetInitialized()
	{
		initializedFlag = 0;
	}

	internal static void ResetUninitialized()
	{
		uninitializedFlag = 0;
	}

	internal static void ResetIsDefaultDomain()
	{
		isDefaultDomain = false;
	}

	internal static void ResetPerAppDomainProgress()
	{
		perAppDomainProgress = (Progress)0;
	}

	internal static void ResetPerProcessProgress()
	{
		perProcessProgress = (Progress)0;
	}

	internal static void ResetVtablesProgress()
	{
		vtablesProgress = (Progress)0;
	}

	internal static void ResetNativeProgress()
	{
		nativeProgress = (Progress)0;
	}

	[SecuritySafeCritical]
	internal unsafe static void InitializeDefaultAppDomain(LanguageSupport* d)
	{
		// The message is set before ki runs, so a failure inside ki is reported with this text by
		// LanguageSupportInitialize.
		GcRootSetString((cl*)d, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		ki();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void InitializeUninitializer(LanguageSupport* d)
	{
		// Same pattern: the message names this phase before DomainUnload is registered.
		GcRootSetString((cl*)d, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(DomainUnload);
	}

	[SecurityCritical]
	internal static void RunAppDomainExitCallbacks()
	{
		_app_exit_callback();
	}

	[SecurityCritical]
	internal unsafe static int UninitializeNative(void* cookie)
	{
		// _exit_callback always runs and fg and fn are cleared. _cexit runs and the startup state
		// returns to uninitialized only while fk is set, and fk is cleared with it. The result is
		// always 0.
		_exit_callback();
		fg = false;
		if (fk)
		{
			_cexit();
			__scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
			fk = false;
		}
		fn = false;
		return 0;
	}

	[PrePrepareMethod]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal static void DomainUnload(object A_0, EventArgs A_1)
	{
		// Runs only after initialization, and Interlocked.Exchange lets just the first caller
		// through.
		if (initializedFlag != 0 && Interlocked.Exchange(ref uninitializedFlag, 1) == 0)
		{
			// The decrement result is taken before the callbacks run, so only the caller that
			// brings fh to zero calls kz, and it does so after the app-domain callbacks.
			bool flag = Interlocked.Decrement(ref fh) == 0;
			RunAppDomainExitCallbacks();
			if (flag)
			{
				kz();
			}
		}
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void Cleanup(LanguageSupport* d, Exception innerException)
	{
		try
		{
			// Undoes the load count taken in LanguageSupportInitialize, with the same last-one
			// rule as DomainUnload.
			bool flag = Interlocked.Decrement(ref fh) == 0;
			RunAppDomainExitCallbacks();
			if (flag)
			{
				kz();
			}
			return;
		}
		catch (Exception nestedException)
		{
			// An exception during cleanup is wrapped together with the original load failure.
			ThrowNestedModuleLoadException(innerException, nestedException);
			return;
		}
	}

	[SecurityCritical]
	internal unsafe static LanguageSupport* LanguageSupportCreate(LanguageSupport* d)
	{
		GcRootCreate((cl*)d);
		return d;
	}

	[SecurityCritical]
	internal unsafe static void LanguageSupportDestroy(LanguageSupport* d)
	{
		GcRootFree((cl*)d);
	}

	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal unsafe static void LanguageSupportInitialize(LanguageSupport* d)
	{
		// flag records whether fh was counted, so Cleanup undoes only a count that really
		// happened.
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			GcRootSetString((cl*)d, "The C++ module failed to load.\n");
			// The increment and flag sit in a finally block of a constrained region, so an
			// asynchronous exception cannot split the count from the flag.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref fh);
				flag = true;
			}
			kw(d);
			return;
		}
		catch (Exception innerException)
		{
			if (flag)
			{
				Cleanup(d, innerException);
			}
			// The thrown message is whatever phase text was set last, such as the text from
			// InitializeDefaultAppDomain.
			ThrowModuleLoadException(GcRootGetString((cl*)d), innerException);
			return;
		}
	}

	[SecuritySafeCritical]
	internal unsafe static string GcRootGetString(cl* d)
	{
		// The first four bytes hold a GCHandle as an int. The cast throws if the target is not a
		// string, and a null target gives null.
		IntPtr value = new IntPtr(*(int*)d);
		GCHandle gcHandle = (GCHandle)value;
		return (string)gcHandle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static cl* GcRootSetString(cl* d, string t)
	{
		IntPtr value = new IntPtr(*(int*)d);
		GCHandle gcHandle = (GCHandle)value;
		// Only the handle's target changes; the stored handle value stays the same.
		gcHandle.Target = t;
		return d;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void GcRootFree(cl* d)
	{
		IntPtr value = new IntPtr(*(int*)d);
		GCHandle gcHandle = (GCHandle)value;
		// The handle is freed and the field zeroed; reading the string afterwards is not valid.
		gcHandle.Free();
		*(int*)d = 0;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static cl* GcRootCreate(cl* d)
	{
		// Allocates a normal handle with a null target and stores its value in the first four
		// bytes.
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(int*)d = (int)value.ToPointer();
		return d;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static ValueType GetLockHandle()
	{
		if (lockHandle != null)
		{
			IntPtr value = new IntPtr(lockHandle);
			// Returns the GCHandle boxed, or null when no handle is stored.
			return (ValueType)GCHandle.FromIntPtr(value);
		}
		return null;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void SetLockObject(object value)
	{
		lockHandle = null;
		ll(value);
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsLockValid()
	{
		byte result;
		// The lock counts as valid while lm returns an object.
		if (lm() != null)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void AddLockRef()
	{
		// The first reference creates a fresh lock object and resets the count, so the first call
		// leaves the count at 1 and a second at 2.
		if (!IsLockValid())
		{
			SetLockObject(new object());
			lockRefCount = 0;
		}
		lockRefCount++;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void RemoveLockRef()
	{
		// Calls ln only when this call brings the count to 0; a mismatched extra call would go
		// negative and never reach 0 again.
		lockRefCount--;
		if (lockRefCount == 0)
		{
			ln();
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void EnterLock()
	{
		// Monitor.Enter on lm's object, so the lock must be valid first; ExitLock must run on the
		// same thread.
		Monitor.Enter(lm());
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ExitLock()
	{
		Monitor.Exit(lm());
	}

	[return: MarshalAs(UnmanagedType.U1)]
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static bool TryEnterLock()
	{
		// Returns false without blocking only when there is no lock object; otherwise it waits for
		// the lock and returns true.
		bool result = false;
		if (IsLockValid())
		{
			EnterLock();
			result = true;
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static bool TryExitLock()
	{
		bool result = false;
		if (IsLockValid())
		{
			ExitLock();
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool InitializeLock()
	{
		// Adds a reference even when one already exists and reports whether a lock object is now
		// present.
		AddLockRef();
		return IsLockValid();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ReleaseLock()
	{
		RemoveLockRef();
	}

	[SecurityCritical]
	internal unsafe static int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, delegate*<void>** __ponexitend_e, delegate*<void>** __ponexitbegin_e)
	{
		// Appends func to an encoded exit list under the lock and returns 0. It returns -1 for a
		// null func, when no lock object exists, or when memory runs out.
		if (func == null)
		{
			return -1;
		}
		delegate*<void> added = null;
		if (TryEnterLock())
		{
			try
			{
				delegate*<void>* begin = (delegate*<void>*)DecodePointer(*__ponexitbegin_e);
				delegate*<void>* end = (delegate*<void>*)DecodePointer(*__ponexitend_e);
				// Entries are four-byte pointers, so byteCount >> 2 is the number of entries in
				// use.
				int byteCount = (int)((byte*)end - (byte*)begin);
				// Grows only when the list is full: with a capacity of 32 and 32 entries in use,
				// 31 < 32 holds.
				if (*__pexit_list_size - 1 < (uint)byteCount >> 2)
				{
					try
					{
						// The byte growth is capped at 2048. From a capacity of 32 the block goes
						// 128 -> 256 bytes; from 1024 it goes 4096 -> 6144.
						uint bytes = *__pexit_list_size * 4;
						uint growth;
						if (bytes < 2048u)
						{
							growth = bytes;
						}
						else
						{
							growth = 2048u;
						}
						IntPtr block = Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((int)(bytes + growth)));
						end = (delegate*<void>*)((byte*)block.ToPointer() + byteCount);
						begin = (delegate*<void>*)block.ToPointer();
						uint size = *__pexit_list_size;
						uint sizeGrowth;
						// The capacity grows in step with the bytes: 32 -> 64, 512 -> 1024, 1024
						// -> 1536.
						if (512u < size)
						{
							sizeGrowth = 512u;
						}
						else
						{
							sizeGrowth = size;
						}
						*__pexit_list_size = size + sizeGrowth;
					}
					catch (OutOfMemoryException)
					{
						// When the large growth runs out of memory, this retries once with a
						// smaller growth of four entries (16 bytes). If that also fails, the outer
						// catch leaves the list unchanged.
						IntPtr block = Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((int)(*__pexit_list_size * 4 + 16)));
						end = (delegate*<void>*)((byte*)block.ToPointer() + byteCount);
						begin = (delegate*<void>*)block.ToPointer();
						*__pexit_list_size = *__pexit_list_size + 4;
					}
				}
				*end = func;
				// The new begin and end are encoded and stored only after the entry is written; if
				// reallocation throws, the stored pointers still describe the old block.
				end = end + 1;
				added = func;
				*__ponexitbegin_e = (delegate*<void>*)EncodePointer(begin);
				*__ponexitend_e = (delegate*<void>*)EncodePointer(end);
			}
			catch (OutOfMemoryException)
			{
			}
			finally
			{
				TryExitLock();
			}
			// added is set only after a successful append, so a swallowed OutOfMemoryException
			// yields -1.
			if (added != null)
			{
				return 0;
			}
		}
		return -1;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static int _initatexit_m()
	{
		// Only with a valid lock does it allocate 128 bytes, room for 32 four-byte entries. The
		// encoded pointer goes to both fx and gb (empty list), 32 goes to fy, and 1 is returned;
		// otherwise 0.
		bool flag = InitializeLock();
		int result = 0;
		if (flag)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			fx = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			gb = fx;
			fy = 32u;
			result = 1;
		}
		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		// Same setup for the app-domain list, but it returns 1 even when the lock could not be set
		// up.
		if (InitializeLock())
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		// Resolved through the ThisModule type, so tokens are looked up in this module.
		return typeof(ThisModule).Module.ModuleHandle;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		ModuleHandle moduleHandle = GetThisModuleHandle();
		// The pointer value is treated as a metadata method token and resolved in this module; the
		// method's native entry point is returned.
		RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
		RuntimeMethodHandle handle = runtimeMethodHandle;
		IntPtr functionPointer = handle.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
