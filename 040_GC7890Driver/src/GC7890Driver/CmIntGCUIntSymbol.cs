/*
 * Wraps an integer DDK property whose GC counterpart is an unsigned integer, converting between
 * driver and symbol units and optionally attaching named values. The first three constructors
 * record bounds, units and names, then CreateSymbol builds the integer type and the property on a
 * parent struct or device; the fourth adopts an existing property instead. UpdateSymbolValue
 * copies status values into the property only when they change. Program transfer writes assigned
 * values, converted back to driver units, into the GC method by reflection and then notifies
 * dependent symbols, which receive the value through OnPropertyCallback.
 */
using Mivotor.Torrerix.DDK;         // For IDDK2...
using GC7890Toolbox;
using System;
using GC7890Helper;
using Mivotor.Torrerix.Symbols;     // for IDevice
using CmHelpers;

namespace GC7890Driver
{
    // This Symbol class can handle automatic the unit conversion as well as named values (like OnOff e.g.)
    // it is recommended to use this symbol as default

    class CmIntGCUIntSymbol : CmNumericSymbol
    {
        protected ITypeInt m_IntType;
        protected IIntProperty m_IntProperty;
        protected int m_Min;
        protected int m_Max;
        /// <summary>
        /// Parallel arrays: the name at each position pairs with the value at the same position
        /// when the type is built.
        /// </summary>
        protected string[] m_sNamedNames;
        protected System.Array m_sNamedValues;

        public IIntProperty IntProperty { get { return m_IntProperty; } }


        public CmIntGCUIntSymbol(IDDK ddk, IDevice ParentDevice, StandardPropertyID? StandardPropID, string sDeviceName, string sHelpString
            , int Min, int Max, string sSymbolUnit, string[] sNamedNames = null, System.Array sNamedValues = null)
            : base(ddk, ParentDevice, StandardPropID, sDeviceName, sSymbolUnit)
        {
            // Bounds are converted before the type is created, so CreateSymbol sees them in symbol
            // units.
            Init(sHelpString, Min, Max, sNamedNames, sNamedValues);
            CreateSymbol();
        }

        public CmIntGCUIntSymbol(IDDK ddk, IStruct ParentStruct, StandardPropertyID? StandardPropID, string sDeviceName, string sHelpString
            , int Min, int Max, string sSymbolUnit, string[] sNamedNames = null, System.Array sNamedValues = null)
            : base(ddk, ParentStruct, StandardPropID, sDeviceName, sSymbolUnit)
        {
            Init(sHelpString, Min, Max, sNamedNames, sNamedValues);
            CreateSymbol();
        }

        public CmIntGCUIntSymbol(
            IDDK ddk, IDevice ParentDevice, StandardPropertyID? StandardPropID, string sDeviceName, string sHelpString
            , int Min, int Max, string sSymbolUnit, string sDriverUnit, string[] sNamedNames = null, System.Array sNamedValues = null)
            : base(ddk, ParentDevice, StandardPropID, sDeviceName, sSymbolUnit, sDriverUnit)
        {
            Init(sHelpString, Min, Max, sNamedNames, sNamedValues);
            CreateSymbol();
        }

        // constructor for existing property, for upgraging an old method

        public CmIntGCUIntSymbol(IIntProperty ExistingIntProperty)
            : base(null, ExistingIntProperty.Device, null, ExistingIntProperty.Name, new UnitConversion().PhysUnitName(new UnitConversion().PhysUnitFindLatin(ExistingIntProperty.DataType.Unit)))
        {
            // This path passes no DDK and never calls CreateSymbol; it takes over the existing
            // property and its metadata and only registers itself in the symbol list.
            m_IntProperty = ExistingIntProperty;
            m_sHelpString = ExistingIntProperty.HelpText;
            // Missing bounds widen to the full Int32 range.
            m_Min = ExistingIntProperty.DataType.Minimum.HasValue ? ExistingIntProperty.DataType.Minimum.Value : Int32.MinValue;
            m_Max = ExistingIntProperty.DataType.Maximum.HasValue ? ExistingIntProperty.DataType.Maximum.Value : Int32.MaxValue;
            // load Named values
            if (ExistingIntProperty.DataType.NamedValues != null)
            {
                // Names and values are copied in the order the data type lists them.
                m_sNamedNames = new string[ExistingIntProperty.DataType.NamedValues.Count];
                m_sNamedValues = new string[ExistingIntProperty.DataType.NamedValues.Count];
                int counter = 0;
                foreach (INamedInt namedint in ExistingIntProperty.DataType.NamedValues)
                {
                    m_sNamedNames[counter] = namedint.Name;
                    m_sNamedValues.SetValue(namedint.Value.ToString(), counter);
                    counter++;
                }
            }            
            this.m_ParentDevice = ExistingIntProperty.Device;
            // The owner is cast to IStruct, so this constructor expects a property owned by a
            // struct.
            this.m_ParentStruct = (IStruct)ExistingIntProperty.Owner;
            AddToSymbolList();
        }

        private void Init(string sHelpString, int Min, int Max, string[] sNamedNames, System.Array sNamedValues)
        {
            m_sHelpString = sHelpString;
            // Min and Max arrive in driver units; Convert.ToInt32 rounds the converted value to
            // the nearest integer, ties to even.
            m_Min = Convert.ToInt32(UnitConverter.ConvertValue(Min, m_sDriverUnit, m_sSymbolUnit));
            m_Max = Convert.ToInt32(UnitConverter.ConvertValue(Max, m_sDriverUnit, m_sSymbolUnit));
            m_sNamedNames = sNamedNames;
            m_sNamedValues = sNamedValues;
        }

        public override bool CreateSymbol()
        {
            // Without a DDK nothing is created and false is returned.
            if (m_DDK != null)
            {
                m_IntType = m_DDK.CreateInt(m_Min, m_Max);
                if (!string.IsNullOrEmpty(m_sSymbolUnit))
                {
                    m_IntType.Unit = new UnitConversion().PhysUnitName(new UnitConversion().PhysUnitFindLatin(m_sSymbolUnit));
                }
                if (m_sNamedNames != null && m_sNamedValues != null)
                {
                    for (int i = 0; i < m_sNamedNames.Length; i++)
                    {
                        // Each stored value must be castable to int, and values are paired with
                        // names by position.
                        m_IntType.AddNamedValue(m_sNamedNames[i], (int)m_sNamedValues.GetValue(i));
                    }
                }

                // A parent struct takes precedence over a parent device when both are set.
                if (m_ParentStruct != null)
                {
                    // Without a standard property ID a named custom property is created; otherwise
                    // the standard property is created and its help text is set afterwards.
                    if (m_StandardPropertyID == null)
                    {
                        m_IntProperty = m_ParentStruct.CreateProperty(m_sDeviceName, m_sHelpString, m_IntType);
                    }
                    else
                    {
                        m_IntProperty = m_ParentStruct.CreateStandardProperty(m_StandardPropertyID.Value, m_IntType);
                        m_IntProperty.HelpText = m_sHelpString;
                    }
                }
                else if (m_ParentDevice != null)
                {
                    if (m_StandardPropertyID == null)
                    {
                        m_IntProperty = m_ParentDevice.CreateProperty(m_sDeviceName, m_sHelpString, m_IntType);
                    }
                    else
                    {
                        m_IntProperty = m_ParentDevice.CreateStandardProperty(m_StandardPropertyID.Value, m_IntType);
                        m_IntProperty.HelpText = m_sHelpString;
                    }
                }
                // Auditing starts off; CustomizeSymbol(AuditLevel) can turn it on later.
                m_IntProperty.AuditLevel = AuditLevel.NONE;
                AddPropertySymbol(m_IntProperty);
                return base.CreateSymbol();
            }
            return false;
        }

        internal void InitialUpdate(int? newValue)
        {
            // Sets both the property and GCValue, so a first status update carrying the same value
            // is skipped.
            m_IntProperty.Update(newValue);
            GCValue = newValue;
        }

        public override void CustomizeSymbol(AuditLevel level)
        {
            m_IntProperty.AuditLevel = level;
        }

        public override void CustomizeSymbol(bool bWritable)
        {
            m_IntProperty.Writeable = bWritable;
        }

        public override bool UpdateSymbolValue(object GCStatusInformation)
        {
            uint? gcValue;

            lock (m_ReflectionStringAccessMutex)
            {

                if (CheckArgsFor_UpdateSymbolValue(GCStatusInformation) == false)
                    return false;

                // The status value is read as a nullable unsigned integer, and null means the GC
                // supplied no value.
                gcValue = new PropertyReflector<uint?>().GetPropertyValueByReflection(m_sReflectionPropertyUpdateQualifier, GCStatusInformation);
            }
            // optimization: only update if there was a change
            if (this.GCValue != gcValue)
            {
                // workaround for type casting
                GCValue = (double?)gcValue;

                if (GCValue.HasValue)
                {
                    // Converted from driver to symbol units, then truncated toward zero by the int
                    // cast, e.g. 7.9 becomes 7.
                    int value = (int)UnitConverter.ConvertValue((double)GCValue, m_sDriverUnit, m_sSymbolUnit);
                    m_IntProperty.Update(value);
                }
                else
                {
                    // A missing value clears the property and audits a not-readable message naming
                    // the qualified symbol.
                    m_IntProperty.Update(null);
                    m_IntProperty.Device.AuditMessage(0, String.Format(Properties.Resources.MSG_PROPERTY_NOT_READABLE, Preflighting.BuildQualifiedSymbolName(m_IntProperty, m_ParentDevice)));
                }
            }

            return true;
        }
        public override bool OnTransferPreflightToRun_PropertyAssignment(PreflightData Data)
        {
            lock (m_ReflectionStringAccessMutex)
            {
                if (CheckArgsFor_OnTransferPreflightToRun_PropertyAssignment(Data) == false)
                    return false;
                // Becomes true once a READY or READY_OVERRIDE broadcast has been passed in step
                // order, so only assignments after such a broadcast fall under the event rule
                // below.
                bool broadcastFound = false;
                foreach (IProgramStep step in Data.PreflightEventArguments.RunContext.ProgramSteps)
                {
                    IBroadcastStep broadcast = step as IBroadcastStep;
                    if (broadcast != null)
                    {
                        if (broadcast.Broadcast == Broadcast.READY || broadcast.Broadcast == Broadcast.READY_OVERRIDE)
                        {
                            broadcastFound = true;
                        }
                    }
                    IPropertyAssignmentStep assignment = step as IPropertyAssignmentStep;
                    if (assignment == null)
                        continue;
                    if (assignment.Property == m_IntProperty)
                    {
                        if (SemanticType == semanticType.EVENT && broadcastFound == true)
                        {
                            // don't implicitly assign anything because this would overwrite the event
                        }
                        else
                        {
                            // Converts from symbol to driver units and casts to uint before
                            // writing through reflection.
                            uint value = (uint)UnitConverter.ConvertValue((double)((assignment.Value as IIntPropertyValue).Value.Value), m_sSymbolUnit, m_sDriverUnit);
                            PropertyReflector<uint> pr = new PropertyReflector<uint>();
                            AssignProperyValue<uint>(m_sReflectionPropertyAssignmentQualifier, Data, value, pr, m_IntProperty);

                            SetOldValueNullIfNeeded(value);

                            InvokeDependendPropertyCallbacks(Data, false);
                        }
                    }
                }
            }
            return true;
        }
        // if the value of the master is changed all dependend slaves must be updated
        public override void OnPropertyCallback(BaseCmSymbol SenderSymbol, PreflightData Data, object InvocationValue, bool bIsRamp)
        {
            base.OnPropertyCallback(SenderSymbol, Data, InvocationValue, bIsRamp);
            // With no invocation value, the master's value is read from the run context and
            // defaults to 0 when unset; in that case the sender must be a CmIntGCUIntSymbol.
            int master = 0;
            if (InvocationValue == null)
            {
                IIntProperty masterProperty = (SenderSymbol as CmIntGCUIntSymbol).IntProperty;
                master = Preflighting.GetValue(Data.PreflightEventArguments.RunContext, masterProperty) ?? default(int);
            }
            else
            {
                // An explicit invocation value must be a boxed int.
                master = (int)InvocationValue;
            }

            // universal auditing
            string msg = string.Format("{0}={1}{2}", m_IntProperty.Name, GetFriendlyName(master), m_sSymbolUnit);
            // The audit text uses a matching named value, e.g. a named value On for 1 yields the
            // property name, =On and the unit.
            m_ParentDevice.AuditMessage(AuditLevel.NONE, msg);

            //assign value
            int value = (int)UnitConverter.ConvertValue(master, m_sSymbolUnit, m_sDriverUnit);
            PropertyReflector<int> pr = new PropertyReflector<int>();

            lock (m_ReflectionStringAccessMutex)
            {
                // The master value, converted to driver units, is written to this symbol's
                // assignment path in the method.
                pr.AssignPropertyValueByReflection(m_sReflectionPropertyAssignmentQualifier, Data, value);
            }
        }

        protected override bool IsMyProperty(IProperty property)
        {
            // Identifies assignments that target this symbol's property.
            return m_IntProperty == property;
        }

        protected override double GetValueInDriverUnits(IPropertyValue propertyValue)
        {
            // Converts an assigned value to driver units; the assigned value must not be null.
            return UnitConverter.ConvertValue((propertyValue as IIntPropertyValue).Value.Value, m_sSymbolUnit, m_sDriverUnit);
        }

        protected string GetFriendlyName(int Value)
        {
            // Returns the first named value whose number matches, otherwise the number as text,
            // e.g. 3 with no match gives "3".
            if (m_IntProperty.DataType.NamedValues != null)
            {
                foreach (INamedInt namedInt in m_IntProperty.DataType.NamedValues)
                {
                    if (namedInt.Value == Value)
                        return namedInt.Name;
                }
            }
            return Value.ToString();
        }

    }
}
