/*
 * Shared machinery for driver symbols that mirror GC status and method values. Each symbol keeps
 * two reflection paths under a lock: an update path for reading its value from a status object,
 * and an assignment path for writing method values during preflight. Created symbols join a static
 * list, and properties can be mapped to their owning symbol in a static dictionary. During
 * transfer to run, the program's property-assignment steps become GC runtime events queued in the
 * device manager. Attached callbacks let other symbols react to a change. Numeric symbols add unit
 * handling and a cached last value, and the bool symbol maps true and false to 1 and 0.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

using GC7890Helper;
using Agilent.Analytical.WS7890.Client;


using GC7890Toolbox;

namespace GC7890Driver
{
    /// <summary>
    /// Derived classes supply reading (UpdateSymbolValue), writing
    /// (OnTransferPreflightToRun_PropertyAssignment), property matching and unit conversion. The
    /// base checks preconditions and routes step values to the GC event queue.
    /// </summary>
    abstract class BaseCmSymbol
    {
        #region Private Fields

        // Grundbausteine Status-/Event-Verarbeitung
        protected string m_sReflectionPropertyUpdateQualifier;
        /// <summary>
        /// Reflection path the symbol writes to during preflight. The update qualifier above is the
        /// path read from status objects. Both strings are read and written under
        /// m_ReflectionStringAccessMutex.
        /// </summary>
        protected string m_sReflectionPropertyAssignmentQualifier;

        /// <summary>
        /// Guards both qualifier strings. A C# lock is re-entrant, so the two-argument
        /// CustomizeSymbol can call the one-argument overload while it already holds this lock.
        /// </summary>
        protected object m_ReflectionStringAccessMutex = new object();

        /// <summary>
        /// Static, so it is shared by every symbol in the process. CreateSymbol appends without a
        /// duplicate check, so calling it twice lists the symbol twice.
        /// </summary>
        protected static List<BaseCmSymbol> m_gSymbolList = new List<BaseCmSymbol>();

        /// <summary>
        /// Callbacks fired by InvokeDependendPropertyCallbacks in attach order. Attach and Detach
        /// lock on the list itself.
        /// </summary>
        private List<AttachedSymbolParameter> m_AttachedSymbolParameterList = new List<AttachedSymbolParameter>();


        // Debug flags
        protected bool? m_bDebugReflectionPropertyUpdate = false;
        /// <summary>
        /// Nullable debug flags. DebugBreak leaves a flag unchanged when passed null, and the
        /// DEBUG-only hooks act only when the flag is true.
        /// </summary>
        protected bool? m_bDebugReflectionPropertyAssignment = false;

        #endregion

        #region Public Members

        // access from the queued events used by the Device Manager to trigger the execution
        // of Property Dependency events
        internal string ReflectionPropertyAssignmentQualifier
        {
            get
            {
                return m_sReflectionPropertyAssignmentQualifier;
            }
        }
        internal static List<BaseCmSymbol> CmSymbolList
        {
            get
            { 
                return m_gSymbolList;
            }
        }

        /// <summary>
        /// True when an assignment path is set. The string is read under the same lock its writers
        /// take.
        /// </summary>
        internal bool HasAssignmentQualifierer
        {
            get
            {
                bool bHasIt = false;
                lock (m_ReflectionStringAccessMutex)
                {
                    bHasIt = (!string.IsNullOrEmpty(m_sReflectionPropertyAssignmentQualifier));
                }
                return bHasIt;
            }
        }
        #endregion

        #region Private/Protected Fields

        protected IDDK m_DDK;
        protected IDevice m_ParentDevice;
        protected IStruct m_ParentStruct;
        /// <summary>
        /// Null when the symbol is not backed by a standard property, as with the status enum
        /// symbols that pass null.
        /// </summary>
        protected StandardPropertyID? m_StandardPropertyID;
        protected string m_sDeviceName;

        #endregion

        #region CM Symbol Attribs

        protected string m_sHelpString;
        #endregion

        #region Event Queue Attribs

        /// <summary>
        /// Type and position stamped onto every RuntimeEvent built by AddGCEvent. They are set
        /// through SetEventInformation; without that call they keep their default values, so the
        /// type is the enum default and the position is 0.
        /// </summary>
        protected EventType m_EventType;
        protected int m_EventPosition;
        #endregion

        #region Constructors

        /// <summary>
        /// Each constructor sets either m_ParentDevice or m_ParentStruct, and the other stays null.
        /// </summary>
        public BaseCmSymbol(IDDK ddk, IDevice ParentDevice, StandardPropertyID? StandardPropID, string sDeviceName)
        {
            Init(ddk, StandardPropID, sDeviceName);
            m_ParentDevice = ParentDevice;
        }

        public BaseCmSymbol(IDDK ddk, IStruct ParentStruct, StandardPropertyID? StandardPropID, string sDeviceName)
        {
            Init(ddk, StandardPropID, sDeviceName);
            m_ParentStruct = ParentStruct;
        }

        #endregion

        #region Private/Protected Members

        protected void Init(IDDK ddk, StandardPropertyID? StandardPropID, string sDeviceName)
        {
            m_DDK = ddk;
            m_sDeviceName = sDeviceName;
            m_StandardPropertyID = StandardPropID;
        }

        /// <summary>
        /// The base version only registers the symbol in the static list and always returns true.
        /// </summary>
        public virtual bool CreateSymbol()
        {
            AddToSymbolList();
            return true;
        }

        protected void AddToSymbolList()
        {
            m_gSymbolList.Add(this);
        }

        /// <summary>
        /// No-op hooks that derived classes override. The combined overloads below call them after
        /// setting the update path.
        /// </summary>
        public virtual void CustomizeSymbol(AuditLevel level) { }

        public virtual void CustomizeSymbol(bool bWritable) { }

        /// <summary>
        /// With true, the symbol shows the setpoint it writes: its value is read back from the path
        /// it assigns (the method or configuration) instead of a status path.
        /// </summary>
        public void CustomizeSymbol(bool? setpointPIDpropertyMap)
        {
            // A plain bool argument selects CustomizeSymbol(bool) instead, so this overload runs
            // only with a bool? argument. With true and a non-empty assignment path, the update
            // path is replaced by the assignment path. False, null or an empty assignment path
            // leave the update path as it is.
            lock (m_ReflectionStringAccessMutex)
            {
                if (setpointPIDpropertyMap == true && !string.IsNullOrEmpty(m_sReflectionPropertyAssignmentQualifier))
                    m_sReflectionPropertyUpdateQualifier = m_sReflectionPropertyAssignmentQualifier;
            }
        }

        /// <summary>
        /// Replaces the update path unconditionally. Passing null or empty makes
        /// CheckArgsFor_UpdateSymbolValue fail until a path is set again.
        /// </summary>
        public void CustomizeSymbol(string sReflectionStatusUpdateQualifier) // custom attribs for status/event queue usage
        {
            lock (m_ReflectionStringAccessMutex)
            {
                m_sReflectionPropertyUpdateQualifier = sReflectionStatusUpdateQualifier;
            }
        }
       
        /// <summary>
        /// An empty status path keeps the current update path. The assignment path is always
        /// overwritten, even with null.
        /// </summary>
        public void CustomizeSymbol(string sReflectionStatusUpdateQualifier, string sReflectionMethodPropertyAssignmentUpdateQualifier) // custom attribs for status/event queue usage
        {
            lock (m_ReflectionStringAccessMutex)
            {
                if (!string.IsNullOrEmpty(sReflectionStatusUpdateQualifier))
                {
                    CustomizeSymbol(sReflectionStatusUpdateQualifier);
                }
                m_sReflectionPropertyAssignmentQualifier = sReflectionMethodPropertyAssignmentUpdateQualifier;
            }
        }

        /// <summary>
        /// The writability hook runs outside the lock, after the update path is set.
        /// </summary>
        public void CustomizeSymbol(string sReflectionStatusUpdateQualifier, bool bWritable)
        {
            lock (m_ReflectionStringAccessMutex)
            {
                if (!string.IsNullOrEmpty(sReflectionStatusUpdateQualifier))
                {
                    CustomizeSymbol(sReflectionStatusUpdateQualifier);
                }
            }
            CustomizeSymbol(bWritable);
        }

        /// <summary>
        /// Steps run in this order: update path, then audit level, then writability. An empty path
        /// keeps the existing one.
        /// </summary>
        public void CustomizeSymbol(string sReflectionStatusUpdateQualifier, AuditLevel level, bool bWritable)
        {
            lock(m_ReflectionStringAccessMutex)
            {
                if (!string.IsNullOrEmpty(sReflectionStatusUpdateQualifier))
                {
                    CustomizeSymbol(sReflectionStatusUpdateQualifier);
                }
            }
            CustomizeSymbol(level);
            CustomizeSymbol(bWritable);
        }

        /// <summary>
        /// Wraps the callback and its invocation value in a new AttachedSymbolParameter. The caller
        /// never gets that instance, so it cannot be passed to Detach later.
        /// </summary>
        public void Attach(DependendPropertyCallback ReceiverPropertyCallback, object InvocationValue)
        {
            AttachedSymbolParameter NewAttachedSymbol = new AttachedSymbolParameter(ReceiverPropertyCallback, InvocationValue);
            lock (m_AttachedSymbolParameterList)
            {
                m_AttachedSymbolParameterList.Add(NewAttachedSymbol);
            }
        }
        public void Attach(AttachedSymbolParameter NewDependendSymbol)
        {
            lock (m_AttachedSymbolParameterList)
            {
                m_AttachedSymbolParameterList.Add(NewDependendSymbol);
            }
        }
        /// <summary>
        /// List.Remove compares by reference here, because AttachedSymbolParameter does not
        /// override Equals. It removes only the first match and does nothing when the instance is
        /// absent.
        /// </summary>
        public void Detach(AttachedSymbolParameter NewDependendSymbol)
        {
            lock (m_AttachedSymbolParameterList)
            {
                m_AttachedSymbolParameterList.Remove(NewDependendSymbol);
            }
        }

        /// <summary>
        /// After clearing, both CheckArgs methods return false, so the symbol neither reads status
        /// nor writes the method.
        /// </summary>
        internal virtual void ClearAllReflectionStrings()
        {
            lock (m_ReflectionStringAccessMutex)
            {
                m_sReflectionPropertyAssignmentQualifier = null;
                m_sReflectionPropertyUpdateQualifier = null;
            }
        }

        internal void SetEventInformation(EventType type, int position)
        {
            m_EventType = type;
            m_EventPosition = position;
        }

        /// <summary>
        /// Fails on null status data or on an empty update path. Overrides can add type-specific
        /// checks on top of this base check.
        /// </summary>
        public virtual bool CheckArgsFor_UpdateSymbolValue(object GCStatusInformation)
        {
            // Check Pre Requisites which are common to any derived class
            if (GCStatusInformation == null)
                return false;

            lock (m_ReflectionStringAccessMutex)
            {
                if (string.IsNullOrEmpty(m_sReflectionPropertyUpdateQualifier))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Walks the run's program steps in order. A ChannelOn or ChannelOff broadcast sets a flag
        /// that stays set for the rest of the walk. When the assignment path is set, each of this
        /// property's steps is queued only after such a broadcast or when its retention is above 0.
        /// Otherwise every step is queued, with a negative retention clamped to 0. Example: an
        /// assignment at 0.0 is skipped, then ChannelOff, then an assignment at 0.0 is queued at
        /// 0.0 and one at 2.5 is queued at 2.5.
        /// </summary>
        public virtual bool OnTransferPreflightToRun_EventAssignment(PreflightData Data)
        {
            // Holds only the result of the last AddGCEvent call. It stays false when no step is
            // queued, and a later success overwrites an earlier failure.
            bool bEventIsOK = false;

            if ((Data != null) && (Data.GC_Method != null) && (Data.PreflightEventArguments != null) )
            {
                bool bHasBroadcastChange = false;
                // True only when the data is complete and the assignment path is non-empty. An
                // empty assignment path therefore selects the branch that queues every step.
                bool bDriverSupportsInitialValuesAtEventZero = CheckArgsFor_OnTransferPreflightToRun_PropertyAssignment(Data);

                foreach (IProgramStep TheProgramStep in Data.PreflightEventArguments.RunContext.ProgramSteps)
                {
                    // If we have a "channel on/off" event = broadbcast step, the driver needs
                    // to reset the GC events. So, the derived classes need the information whether such an event has occurred
                    if (TheProgramStep is IBroadcastStep)
                    {
                        if ((((IBroadcastStep)TheProgramStep).Broadcast == Broadcast.ChannelOff) ||
                            (((IBroadcastStep)TheProgramStep).Broadcast == Broadcast.ChannelOn))
                        {
                            bHasBroadcastChange = true;
                        }
                        
                    }

                    if (TheProgramStep is IPropertyAssignmentStep && IsMyProperty(((IPropertyAssignmentStep)TheProgramStep).Property))
                    {
                        // Converted before the branch, so both branches queue the value in driver
                        // units.
                        double dNewValueInDriverUnits = GetValueInDriverUnits(((IPropertyAssignmentStep)TheProgramStep).Value);

                        if (bDriverSupportsInitialValuesAtEventZero)
                        {
                            // A step at retention 0.0 before any broadcast is not queued as an
                            // event here.
                            if (bHasBroadcastChange || (((IPropertyAssignmentStep)TheProgramStep).Retention.Minutes > 0.0))
                            {
                                bEventIsOK = AddGCEvent(((IPropertyAssignmentStep)TheProgramStep).Retention.Minutes, dNewValueInDriverUnits);
                            }
                        }
                        else
                        {

                            double dRetentionInMinutes = 0.0;
                            if (((IPropertyAssignmentStep)TheProgramStep).Retention.Minutes > 0.0)
                            {
                                dRetentionInMinutes = ((IPropertyAssignmentStep)TheProgramStep).Retention.Minutes;
                            }

                            bEventIsOK = AddGCEvent(dRetentionInMinutes, dNewValueInDriverUnits);
                        }
                    }
                }
            }

            return bEventIsOK;
        }


        /// <summary>
        /// Its result also serves as the branch switch in OnTransferPreflightToRun_EventAssignment.
        /// </summary>
        public virtual bool CheckArgsFor_OnTransferPreflightToRun_PropertyAssignment(PreflightData Data)
        {
            // Check Pre Requisites which are common to any derived class
            if (Data == null || Data.PreflightEventArguments == null || Data.GC_Method == null)
                return false;

            lock (m_ReflectionStringAccessMutex)
            {
                if (String.IsNullOrEmpty(m_sReflectionPropertyAssignmentQualifier))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Each attached callback receives this symbol as sender, the preflight data, its own
        /// invocation value and the ramp flag, in attach order.
        /// </summary>
        protected virtual void InvokeDependendPropertyCallbacks(PreflightData Data, bool bIsRamp)
        {
            // Propagate the information that this GC Property has changed
            foreach (AttachedSymbolParameter AttachedSymbol in m_AttachedSymbolParameterList)
            {
                AttachedSymbol.ReceiverPropertyCallback(this, Data, AttachedSymbol.InvocationValue, bIsRamp);
            }
        }
        /// <summary>
        /// Receiving side of InvokeDependendPropertyCallbacks. The base version does nothing.
        /// </summary>
        public virtual void OnPropertyCallback(BaseCmSymbol SenderSymbol, PreflightData Data, object InvocationValue, bool bIsRamp)
        {
            // override!
        }

        #endregion

        #region Debug Utilities

        /// <summary>
        /// Null leaves the matching flag as it is. For example, DebugBreak(true, null) turns on
        /// update breaks and keeps the assignment setting.
        /// </summary>
        public void DebugBreak(bool? bPropertyUpdate, bool? bPropertyAssignment)
        {
            if (bPropertyUpdate != null)
                m_bDebugReflectionPropertyUpdate = bPropertyUpdate;

            if (bPropertyAssignment != null)
                m_bDebugReflectionPropertyAssignment = bPropertyAssignment;
        }
        /// <summary>
        /// Conditional("DEBUG") removes calls to this method from builds without DEBUG. The local
        /// string only gives a breakpoint a place to show the path.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        protected virtual void DebugBreakOnPropertyUpdate()
        {
            if ((m_bDebugReflectionPropertyUpdate != null) && (m_bDebugReflectionPropertyUpdate == true))
            {
                string str = m_sReflectionPropertyUpdateQualifier; // #debughook
            }
        }
        [System.Diagnostics.Conditional("DEBUG")]
        protected virtual void DebugBreakOnPropertyAssignment()
        {
            if ((m_bDebugReflectionPropertyAssignment != null) && (m_bDebugReflectionPropertyAssignment == true))
            {
                string str = m_sReflectionPropertyAssignmentQualifier; // #debughook
            }
        }
        #endregion

        #region Public Enumerations

        public enum semanticType
        {
            UNKNOWN,
	        EVENT
        };
        #endregion

        #region Private/Protected members
        protected semanticType m_semanticType = BaseCmSymbol.semanticType.UNKNOWN;


        #endregion

        #region Generic Property Reflection
        /// <summary>
        /// Static map from a property to the symbol that registered it, shared by all symbols.
        /// </summary>
        private static Dictionary<IProperty, BaseCmSymbol> m_PropertySymbolMap = new Dictionary<IProperty, BaseCmSymbol>();

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the property is already mapped, so each
        /// property can be registered only once.
        /// </summary>
        protected void AddPropertySymbol(IProperty property)
        {
            m_PropertySymbolMap.Add(property, this);
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for an unmapped property, so check with
        /// HasBaseCmSymbol first.
        /// </summary>
        static internal BaseCmSymbol GetBaseCmSymbol(IProperty property)
        {
            return m_PropertySymbolMap[property];
        }

        static internal bool HasBaseCmSymbol(IProperty property)
        {
            return m_PropertySymbolMap.ContainsKey(property);
        }

        abstract public bool UpdateSymbolValue(object GCStatusInformation);
        abstract public bool OnTransferPreflightToRun_PropertyAssignment(PreflightData Data);
        abstract protected bool IsMyProperty(IProperty property);
        abstract protected double GetValueInDriverUnits(IPropertyValue propertyValue);



        public semanticType SemanticType
        {
            get
            {
                return m_semanticType;
            }
            internal set
            {
                m_semanticType = value;
            }
        }
        
        /// <summary>
        /// Writes newValue at reflectionString inside the preflight data. A false result raises an
        /// Alert audit that names the qualified symbol of msgProperty. Exceptions from the
        /// reflector are not caught here.
        /// </summary>
        internal void AssignProperyValue<T>(string reflectionString, PreflightData data, T newValue, PropertyReflector<T> reflector, IProperty msgProperty)
        {
            if (!(reflector.AssignPropertyValueByReflection(reflectionString, data, newValue)))
            {
                m_ParentDevice.AuditMessage(AuditLevel.Alert, string.Format(Properties.Resources.ERR_PROPERTY_NOT_WRITEABLE,Preflighting.BuildQualifiedSymbolName(msgProperty, m_ParentDevice)));
            }
        }
        #endregion

        #region GC EventQueueManagement
        [System.Diagnostics.Conditional("DEBUG")]
        internal void CheckGCEventPlausibility()
        {
            if (SemanticType == BaseCmSymbol.semanticType.EVENT)
            {
            }
        }

        /// <summary>
        /// Builds one RuntimeEvent from this symbol's event type and position plus the given run
        /// time and value, then hands it to the shared GC event manager. If the manager refuses it,
        /// an Error audit quotes MaxEvents and the method returns false.
        /// </summary>
        internal bool AddGCEvent(double retention, double value)
        {

            RuntimeEvent newGCEvent = new RuntimeEvent();

            newGCEvent.Type = m_EventType;
            newGCEvent.Position = m_EventPosition;
            newGCEvent.RunTime = retention;
            newGCEvent.Value = value;


            bool bEvtManagerSucceeded = DeviceManager.GetDeviceManager.GCEventManager.AddEvent(newGCEvent);
            if (!bEvtManagerSucceeded)
            {
                m_ParentDevice.AuditMessage(Mivotor.Torrerix.Symbols.AuditLevel.Error, string.Format(Properties.Resources.ERR_TOO_MANY_GC_EVENTS,DeviceManager.GetDeviceManager.GCEventManager.MaxEvents));
            }
            
            return bEvtManagerSucceeded;
        }

        #endregion
    }

    /// <summary>
    /// Adds unit bookkeeping: the symbol unit, its unit type, the driver unit, and a cached last
    /// value used to detect changed readings.
    /// </summary>
    abstract class CmNumericSymbol : BaseCmSymbol
    {

        public CmNumericSymbol(IDDK ddk, IDevice ParentDevice, StandardPropertyID? StandardPropID, string sDeviceName, string sSymbolUnit) :
            base(ddk, ParentDevice, StandardPropID, sDeviceName)
        {
            Init(sSymbolUnit);
        }

        public CmNumericSymbol(IDDK ddk, IStruct ParentStruct, StandardPropertyID? StandardPropID, string sDeviceName, string sSymbolUnit) :
            base(ddk, ParentStruct, StandardPropID, sDeviceName)
        {   
            Init(sSymbolUnit);
        }

        // Constructors which are called from the Symbol classes representing
        // LISTS OF STRUCTS (e.g. temperature zone, detector ...)
        public CmNumericSymbol(IDDK ddk, IDevice ParentDevice, StandardPropertyID? StandardPropID, string sDeviceName, string sSymbolUnit, string sDriverUnit) :
            base(ddk, ParentDevice, StandardPropID, sDeviceName)
        {
            Init(sSymbolUnit, sDriverUnit);
        }

        public CmNumericSymbol(IDDK ddk, IStruct ParentStruct, StandardPropertyID? StandardPropID, string sDeviceName, string sSymbolUnit, string sDriverUnit) :
            base(ddk, ParentStruct, StandardPropID, sDeviceName)
        {
            Init(sSymbolUnit, sDriverUnit);
        }
        /// <summary>
        /// The driver unit comes from the device manager setting for the unit type; for example, a
        /// temperature unit takes DriverUnitTemperature. An invalid unit sets null. Unit types
        /// without a case keep the "" from the field initializer, which runs before the constructor
        /// body.
        /// </summary>
        protected void Init(string sSymbolUnit)
        {
            m_sSymbolUnit = sSymbolUnit;
            m_SymbolUnitType = UnitConverter.GetUnitType(m_sSymbolUnit);

            switch (m_SymbolUnitType)
            {
                case UnitConverter.Unit_Type.PRESSURE:
                    m_sDriverUnit = DeviceManager.GetDeviceManager.DriverUnitPressure;
                    break;

                case UnitConverter.Unit_Type.TEMPERATURE:
                    m_sDriverUnit = DeviceManager.GetDeviceManager.DriverUnitTemperature;
                    break;

                case UnitConverter.Unit_Type.FLOW:
                    m_sDriverUnit = DeviceManager.GetDeviceManager.DriverUnitFlow;
                    break;

                case UnitConverter.Unit_Type.VOLUME:
                    m_sDriverUnit = DeviceManager.GetDeviceManager.DriverUnitVolume;
                    break;
                case UnitConverter.Unit_Type.DISTANCE:
                    m_sDriverUnit = DeviceManager.GetDeviceManager.DriverUnitDistance;
                    break;
                case UnitConverter.Unit_Type.TIME:
                    m_sDriverUnit = DeviceManager.GetDeviceManager.DriverUnitTime;
                    break;

                case UnitConverter.Unit_Type.NOT_A_VALID_UNIT:
                    m_sDriverUnit = null;
                    break;

                default:
                    break;
            }
        }
        /// <summary>
        /// Takes the driver unit as given instead of the device manager default. The list-of-struct
        /// constructors use this overload.
        /// </summary>
        protected void Init(string sSymbolUnit, string sDeviceUnit)
        {
            m_sSymbolUnit = sSymbolUnit;
            m_sDriverUnit = sDeviceUnit;
            m_SymbolUnitType = UnitConverter.GetUnitType(m_sSymbolUnit);
        }
    
        /// <summary>
        /// Clears the cache when newValue differs by more than 5e-323, which is close to the
        /// smallest double step, so almost any difference counts. For example, old 100.0 and new
        /// 100.5 give null, while new 100.0 keeps 100.0. A null cache stays null.
        /// </summary>
        protected void SetOldValueNullIfNeeded(double newValue)
        {
            // for numerics, we need to detect whether we have a new value to know where it has come from
            if ((m_dOldValue != null) && (Math.Abs(m_dOldValue.Value - newValue) > 5e-323))
            {
                m_dOldValue = null;
            }
        }
        
        internal void InvalidateOldValue()
        {
            m_dOldValue = null;
        }

        protected string m_sSymbolUnit;
        protected UnitConverter.Unit_Type m_SymbolUnitType;
        protected string m_sDriverUnit = ""; // important:= default initialization

        protected double? m_dOldValue = null;

        /// <summary>
        /// The last value read from the GC (in driver units), kept by the symbol kinds to publish only
        /// changes: m_OldValue (double symbols), m_dDoubleValue (int symbols), m_CurrentValue (enum and
        /// injector symbols), GCValue (symbols of GC integers).
        /// </summary>
        protected double? m_OldValue = null;
        protected double? m_dDoubleValue = null;
        protected double? m_CurrentValue = null;
        protected double? GCValue = null;
    }

    /// <summary>
    /// Pairs a receiver callback with the value passed back to it on each invocation. Both are
    /// fixed at construction.
    /// </summary>
    class AttachedSymbolParameter
    {
        public AttachedSymbolParameter(DependendPropertyCallback ReceiverPropertyCallback, object InvocationValue)
        {
            m_ReceiverPropertyCallback = ReceiverPropertyCallback;
            m_InvocationValue = InvocationValue;
        }

        internal DependendPropertyCallback ReceiverPropertyCallback
        {
            get
            {
                return m_ReceiverPropertyCallback;
            }
        }

        public object InvocationValue
        {
            get { return m_InvocationValue; }            
        }

        DependendPropertyCallback m_ReceiverPropertyCallback = null;
        object m_InvocationValue = null;
    }

    /// <summary>
    /// Passes 0 and 1 as the range to the enum base. It reads and writes a bool at the reflection
    /// paths and maps it to 1 and 0.
    /// </summary>
    class CmBoolSymbol : CmEnumSymbol
    {

        public CmBoolSymbol(IDDK ddk, IDevice ParentDevice, StandardPropertyID? StandardPropID, string sDeviceName, string sHelpString, Type enumType) :
            base(ddk, ParentDevice, StandardPropID, sDeviceName, sHelpString, 0, 1, null, enumType)
        {
        }

        // Constructors which are called from the Symbol classes representing
        // LISTS OF STRUCTS (e.g. temperature zone, detector ...)
        public CmBoolSymbol(IDDK ddk, IStruct ParentStruct, StandardPropertyID? StandardPropID, string sDeviceName, string sHelpString, Type enumType) :
            base(ddk, ParentStruct, StandardPropID, sDeviceName, sHelpString, 0, 1, null, enumType)
        {
        }

        /// <summary>
        /// True gives 1 and false gives 0. Any exception from the reflector yields null instead of
        /// a value.
        /// </summary>
        protected override int? ReadValueFromMethod(object GCStatusInformation)
        {
            try
            {
                PropertyReflector <bool> Reflector = new PropertyReflector<bool>(); 
                bool bTemp = Reflector.GetPropertyValueByReflection(m_sReflectionPropertyUpdateQualifier, GCStatusInformation);
                return bTemp == true ? 1 : 0;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Only 1 maps to true; 0 or any other value, such as 2, writes false. Exceptions return
        /// false instead of propagating.
        /// </summary>
        protected override bool SendValueToMethod(PreflightData Data, int NewValueInDriverUnits)
        {
            try
            {
                bool bTemp = NewValueInDriverUnits == 1 ? true : false;
                PropertyReflector<bool> Reflector = new PropertyReflector<bool>();
                return Reflector.AssignPropertyValueByReflection(m_sReflectionPropertyAssignmentQualifier, Data, bTemp);
            }
            catch (System.Exception)
            {
                return false;
            }
        }

    }
}
