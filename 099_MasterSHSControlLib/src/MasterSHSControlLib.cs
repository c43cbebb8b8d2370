/*
 * Exposes .NET types for a COM control library and routes COM event callbacks into .NET delegates.
 * Each of the three EventProvider classes wraps a connection point container. When the first
 * handler is added, it looks up the connection point for one event interface. Each added handler
 * gets its own SinkHelper, which is registered with Advise; the returned cookie is stored so the
 * matching remove can Unadvise it. When the last helper is removed, the connection point is
 * released, and the next add looks it up again. The remaining classes, interfaces and enums
 * describe the native objects, so their member order, DispIds and numeric values must match the
 * native side.
 */
namespace MasterSHSControlLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// COM-visible sink object that the native source calls through the _IAlarmManagerEvents
    /// interface. Each instance forwards to exactly one .NET handler.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _IAlarmManagerEvents_SinkHelper : _IAlarmManagerEvents
    {
        /// <summary>
        /// Handler invoked on each callback. It is left null until the provider finishes Advise, so
        /// a callback arriving in that gap is dropped.
        /// </summary>
        public _IAlarmManagerEvents_alarmsVectorChangedEventHandler m_alarmsVectorChangedDelegate;
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise. Unadvise needs this value to detach this
        /// particular sink.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Entry point the native source calls when the alarms vector changes. The null check lets
        /// the sink exist, already advised, before a handler is attached.
        /// </summary>
        public void alarmsVectorChanged()
        {
            if (this.m_alarmsVectorChangedDelegate != null)
            {
                this.m_alarmsVectorChangedDelegate();
            }
        }

        /// <summary>
        /// Internal constructor, so only this assembly's providers create sinks. Cookie 0 and a
        /// null delegate mark the sink as not yet advised.
        /// </summary>
        internal _IAlarmManagerEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_alarmsVectorChangedDelegate = null;
        }
    }

    internal sealed partial class _IAlarmManagerEvents_EventProvider : _IAlarmManagerEvents_Event, IDisposable
    {
        /// <summary>
        /// Live sinks in subscription order. It is null before the first add and again after the
        /// last remove, together with m_ConnectionPoint.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Container passed to the constructor. It is kept for the provider's whole life so the
        /// connection point can be looked up again after a full unsubscribe.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Connection point for the alarm event interface. A null value tells add_ that Init must
        /// run first.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Looks up the connection point by interface identifier and starts an empty sink list.
        /// Callers hold the provider lock when they run it.
        /// </summary>
        private void Init()
        {
            IConnectionPoint point = null;
            // Interface identifier of the event interface, given as the 16 bytes accepted by the
            // Guid(byte[]) constructor.
            Guid riid = new Guid(new byte[] { 
                0xc6, 0x60, 0xd9, 0x44, 0xab, 0xc3, 0x59, 0x49, 150, 0x44, 0xc3, 4,
                0x94, 0xad, 0xb0, 0x50
             });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out point);
            this.m_ConnectionPoint = point;
            // The list is created together with the connection point, so add_ never finds one
            // without the other.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Subscribes a handler by creating and advising a new sink. Adding the same delegate twice
        /// creates two sinks and two cookies, and the handler then runs twice per event.
        /// </summary>
        public void add_alarmsVectorChanged(_IAlarmManagerEvents_alarmsVectorChangedEventHandler handler)
        {
            // The lock covers both the lazy Init and the list change, so two concurrent adds
            // cannot each run Init or race on the ArrayList.
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IAlarmManagerEvents_SinkHelper helper = new _IAlarmManagerEvents_SinkHelper();
                int pdwCookie = 0;
                // Advise comes before the sink is added to the list. If Advise throws, nothing is
                // recorded and there is no cookie to unadvise later.
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_alarmsVectorChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Unsubscribes the first sink whose delegate Equals the given handler, then stops. A
        /// handler added twice needs two removes. An unknown handler, or a call made before any
        /// add, does nothing.
        /// </summary>
        public void remove_alarmsVectorChanged(_IAlarmManagerEvents_alarmsVectorChangedEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    // Count is read before RemoveAt. The break right after the removal keeps the
                    // loop from indexing past the shortened list.
                    int helperCount = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        _IAlarmManagerEvents_SinkHelper helper = (_IAlarmManagerEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_alarmsVectorChangedDelegate != null) && helper.m_alarmsVectorChangedDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // helperCount is the size before removal. With one sink it is 1, so
                            // the connection point is released. With three sinks it is 3, so the
                            // two remaining sinks stay advised.
                            if (helperCount <= 1)
                            {
                                // Releasing the runtime wrapper and nulling both fields returns
                                // the provider to its initial state, so a later add runs Init
                                // again through the stored container.
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The cast throws InvalidCastException when the object does not implement
        /// IConnectionPointContainer. No connection point is looked up until the first handler is
        /// added.
        /// </summary>
        public _IAlarmManagerEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) container;
        }

        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Sink for the _ILogManagerEvents interface. It forwards each logsVectorChanged callback to a
    /// single stored handler and keeps its Advise cookie.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _ILogManagerEvents_SinkHelper : _ILogManagerEvents
    {
        public _ILogManagerEvents_logsVectorChangedEventHandler m_logsVectorChangedDelegate;
        public int m_dwCookie;

        /// <summary>
        /// Called by the native source. A sink whose delegate is still null ignores the call.
        /// </summary>
        public void logsVectorChanged()
        {
            if (this.m_logsVectorChangedDelegate != null)
            {
                this.m_logsVectorChangedDelegate();
            }
        }

        internal _ILogManagerEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_logsVectorChangedDelegate = null;
        }
    }

    internal sealed partial class _ILogManagerEvents_EventProvider : _ILogManagerEvents_Event, IDisposable
    {
        /// <summary>
        /// Log-event sinks in subscription order. It is null whenever m_ConnectionPoint is null.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private IConnectionPointContainer m_ConnectionPointContainer;
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Finds the connection point for the log event interface and starts an empty sink list. It
        /// runs under the lock from add_logsVectorChanged.
        /// </summary>
        private void Init()
        {
            IConnectionPoint point = null;
            Guid riid = new Guid(new byte[] { 
                0x3a, 0x10, 15, 0xcf, 13, 30, 0xcc, 0x42, 0xa2, 0x7b, 0x15, 220,
                0xac, 0x65, 0xff, 210
             });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out point);
            this.m_ConnectionPoint = point;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Each call advises a separate sink, so duplicate subscriptions fire separately.
        /// </summary>
        public void add_logsVectorChanged(_ILogManagerEvents_logsVectorChangedEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _ILogManagerEvents_SinkHelper helper = new _ILogManagerEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_logsVectorChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Removes one matching sink and unadvises it by its cookie. The connection point is
        /// released only when that sink was the only one.
        /// </summary>
        public void remove_logsVectorChanged(_ILogManagerEvents_logsVectorChangedEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int helperCount = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        _ILogManagerEvents_SinkHelper helper = (_ILogManagerEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_logsVectorChangedDelegate != null) && helper.m_logsVectorChangedDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // A count of one before removal means the list is now empty, so the
                            // wrapper is released and the lookup is redone on the next add.
                            if (helperCount <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        public _ILogManagerEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) container;
        }

        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Sink for the _IParameterEvents interface. It forwards each valueChanged callback to one
    /// stored handler.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IParameterEvents_SinkHelper : _IParameterEvents
    {
        public _IParameterEvents_valueChangedEventHandler m_valueChangedDelegate;
        public int m_dwCookie;

        /// <summary>
        /// Runs the handler only once the provider has attached it after a successful Advise.
        /// </summary>
        public void valueChanged()
        {
            if (this.m_valueChangedDelegate != null)
            {
                this.m_valueChangedDelegate();
            }
        }

        internal _IParameterEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_valueChangedDelegate = null;
        }
    }

    internal sealed partial class _IParameterEvents_EventProvider : _IParameterEvents_Event, IDisposable
    {
        /// <summary>
        /// Parameter-event sinks. This field and m_ConnectionPoint are both null or both set.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private IConnectionPointContainer m_ConnectionPointContainer;
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Finds the connection point for the parameter event interface. It is called lazily from
        /// add_valueChanged while the lock is held.
        /// </summary>
        private void Init()
        {
            IConnectionPoint point = null;
            Guid riid = new Guid(new byte[] { 
                8, 0x7d, 0xb5, 0xf9, 0x94, 15, 0x19, 0x4c, 170, 0x13, 0x91, 10,
                0xfd, 0xfd, 0xbc, 0x2f
             });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out point);
            this.m_ConnectionPoint = point;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Lazily connects, then advises a new sink for this handler and records it for removal.
        /// </summary>
        public void add_valueChanged(_IParameterEvents_valueChangedEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IParameterEvents_SinkHelper helper = new _IParameterEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_valueChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Matches handlers with Delegate.Equals, so the same method on the same target counts as
        /// equal even if it is a different delegate instance.
        /// </summary>
        public void remove_valueChanged(_IParameterEvents_valueChangedEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int helperCount = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < helperCount; i++)
                    {
                        _IParameterEvents_SinkHelper helper = (_IParameterEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_valueChangedDelegate != null) && helper.m_valueChangedDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // As with the other providers, a last sink triggers release of the
                            // connection point and the reset of both fields.
                            if (helperCount <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        public _IParameterEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) container;
        }

        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Runtime-callable wrapper for a creatable native setup object. Its extern members are
    /// dispatched by the runtime to the COM object rather than running managed code.
    /// </summary>
    [ComImport, Guid("95E2E4D2-78FA-468A-8536-F1D709D6457B"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class ASSetupClass : IASSetup, ASSetup
    {
        /// <summary>
        /// Loads the object's state from a byte array, presumably in the format Serialize produces.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        public virtual extern void Deserialize([In] byte[] pVal);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        public virtual extern byte[] Serialize();
    }

    /// <summary>
    /// Wrapper for the carousel monitor coclass. SpecialName marks get_SlotByVial as an indexed
    /// property getter taking a vial number.
    /// </summary>
    [ComImport, Guid("CAEFD9CC-1A64-4B9B-9D34-65D12F30E65E"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class CarouselMonitorClass : ICarouselMonitor, CarouselMonitor
    {
        /// <summary>
        /// Returns the slot interface for the given vial, marshalled as a COM interface pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern CarouselSlot get_SlotByVial([In] int Vial);
    }

    [ComImport, Guid("62A486F2-056D-48B8-819A-783648198591"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class CarouselSlotClass : ICarouselSlot, CarouselSlot
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern CarouselSlotStepConstants GetVialStepConstant();
    }

    /// <summary>
    /// Values run from 0 to 10 in declaration order and match the integers the native
    /// GetVialStepConstant returns. Inserting or reordering members would change what each returned
    /// number maps to.
    /// </summary>
    public enum CarouselSlotStepConstants
    {
        VialEquilibrationStep,
        VialPressurizationStep,
        VialPressEquilibrationStep,
        VialLeakTestStep,
        LoopFillStep,
        LoopEquilibrationStep,
        InjectionStep,
        VialVentingStep,
        PurgeStep,
        VialRemovingVialStep,
        VialEndStep
    }

    /// <summary>
    /// Wrapper for a parameter whose value is chosen from a list. GetValidValues gives the allowed
    /// values, and GetItemText gives display text by a short index.
    /// </summary>
    [ComImport, Guid("19016FBA-A959-43F2-A00D-4232FD2BC0A7"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class ChoiceParameterClass : IChoiceParameter, ChoiceParameter
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetItemText([In] short index);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern int[] GetValidValues();
    }

    /// <summary>
    /// Implicit values 0, 1 and 2. FirmwareUpdater.update receives one of them as a short, for
    /// example (short)USBComType, which is 2.
    /// </summary>
    public enum CommunicationType
    {
        TCPComType,
        RS232ComType,
        USBComType
    }

    [ComImport, Guid("BC0E4F67-86DE-474E-B5D7-CF768361D374"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class CompatibilityReportClass : ICompatibilityReport, CompatibilityReport
    {
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern CompatibilityRecord get_WarningRecord([In] int index);
    }

    /// <summary>
    /// Implicit values 0 to 2, with ConnectionErrorNone being 0.
    /// </summary>
    public enum ConnectionErrorConstants
    {
        ConnectionErrorNone,
        UserRequest,
        NotCompatible
    }

    /// <summary>
    /// All values are negative, so when they are read as 32-bit HRESULTs the severity bit is set
    /// and each one reports failure. DeviceBusy is 0x80040202. The gaps between values are part of
    /// the numbering and must not be closed up.
    /// </summary>
    public enum ExceptionCode
    {
        DeviceBusy = -2147220990,
        InitCommunicationFailed = -2147220989,
        ReadOnly = -2147220988,
        IncompatibilityMethod = -2147220986,
        NotAvailable = -2147220985,
        DeviceNotReady = -2147220984,
        ASNotConnected = -2147220983,
        PreviousError = -2147220982,
        ASNotConfigured = -2147220980,
        DemoModeActive = -2147220977,
        SerializationError = -2147220942,
        SerializationMissingUnexpectedValues = -2147220941,
        SerializationMissingValue = -2147220940,
        SerializationUnexpectedValue = -2147220939,
        CommDataLost = -2147220938,
        ParameterOutOfRange = -2147220937,
        ParameterTooBig = -2147220936,
        ParameterTooSmall = -2147220935,
        CommandTimeOut = -2147220928,
        DeviceNotConnected = -2147220927,
        InvalidSequence = -2147220926,
        HardwareErrorException = -2147220925,
        USBNotAvailable = -2147220924,
        NotAcceptedCommand = -2147220923,
        MasterReleased = -2147220922,
        TargetUsbDeviceNotFound = -2147220921
    }

    /// <summary>
    /// Wrapper for the firmware updater coclass. Its methods return the native success flag as
    /// bool.
    /// </summary>
    [ComImport, Guid("78C4DAD6-87C7-4E07-AF6C-A0E1F4F7597B"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class FirmwareUpdaterClass : IFirmwareUpdater, FirmwareUpdater
    {
        /// <summary>
        /// The communication type is passed as a short rather than as the CommunicationType enum.
        /// The string arguments are marshalled as BSTRs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern bool update([In, MarshalAs(UnmanagedType.BStr)] string firmwareFilePath, [In] short CommunicationType, [MarshalAs(UnmanagedType.BStr), In] string communicationParameters, [In] bool updateMasterAS);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        public virtual extern bool abortUpdate();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        public virtual extern string[] GetUsbAvailable();
    }

    /// <summary>
    /// Dual interface, so calls go through the vtable in declaration order after the IDispatch
    /// slots, and DispIds are used by late-bound callers. Reordering the members would change which
    /// native method runs.
    /// </summary>
    [ComImport, Guid("4ADF2BAF-E658-45F6-A3C1-089AA441F38C"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface IASSetup
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void Deserialize([In] byte[] pVal);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        byte[] Serialize();
    }

    /// <summary>
    /// Dual interface behind CarouselMonitorClass. The indexed getter is declared as a SpecialName
    /// method so it maps onto the native property.
    /// </summary>
    [ComImport, Guid("79BB259A-9D49-4B6F-AE53-AD2296539E41"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface ICarouselMonitor
    {
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CarouselSlot get_SlotByVial([In] int Vial);
    }

    /// <summary>
    /// Dual interface for one carousel slot. Its single method returns the current step as a
    /// CarouselSlotStepConstants value.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual), Guid("826D317B-0653-4276-9110-6C3CA41508FD")]
    public interface ICarouselSlot
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        CarouselSlotStepConstants GetVialStepConstant();
    }

    /// <summary>
    /// Dual interface for choice parameters. The text index is a 16-bit short, while the valid
    /// values are 32-bit ints.
    /// </summary>
    [ComImport, Guid("AE040B7D-8A2B-40D0-9442-2F7A4D229E5D"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface IChoiceParameter
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetItemText([In] short index);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        int[] GetValidValues();
    }

    /// <summary>
    /// Dual interface for compatibility reports. get_WarningRecord is an indexed property getter
    /// returning a record interface.
    /// </summary>
    [ComImport, Guid("747C9CD4-A0E9-4728-A09F-12BA13EAD5FC"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface ICompatibilityReport
    {
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CompatibilityRecord get_WarningRecord([In] int index);
    }

    /// <summary>
    /// Dual interface for firmware updates. Its member order and DispIds must stay in step with
    /// FirmwareUpdaterClass and with the native vtable.
    /// </summary>
    [ComImport, Guid("DF616C8A-BA18-4A42-8203-1C36D213AAD7"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface IFirmwareUpdater
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        bool update([In, MarshalAs(UnmanagedType.BStr)] string firmwareFilePath, [In] short CommunicationType, [In, MarshalAs(UnmanagedType.BStr)] string communicationParameters, [In] bool updateMasterAS);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        bool abortUpdate();

        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        string[] GetUsbAvailable();
    }
}
