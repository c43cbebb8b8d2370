/*
 * Wraps an integer property created through the DDK and keeps it in step with the GC in both
 * directions. A constructor stores help text, limits, units and named values, then CreateSymbol
 * builds the int type and the property under a parent struct or device. During polling,
 * UpdateSymbolValue reads the status object by reflection and publishes only changed values, in
 * symbol units. Before a run, OnTransferPreflightToRun_PropertyAssignment walks the program steps
 * and writes this property's assigned values into the run data in driver units, then invokes
 * dependent callbacks. Reads and writes through the reflection qualifiers are serialized on
 * m_ReflectionStringAccessMutex.
 */
using System;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Agilent.Analytical.WS7890.Client;
using GC7890Helper;
using GC7890ConfigHelper;
using System.Collections.Generic;
using GC7890Toolbox;
using CmHelpers;
using Mivotor.Torrerix;

namespace GC7890Driver
{
	internal class CmIntSymbol : CmNumericSymbol
	{
        #region members, properties
        /// <summary>
        /// Int type built in CreateSymbol from m_Min, m_Max, the symbol unit and any named values;
        /// the property is created on it.
        /// </summary>
        protected Mivotor.Torrerix.Symbols.ITypeInt m_IntType;
        /// <summary>
        /// The published property; reference comparisons against it select this symbol's program
        /// steps and decide IsMyProperty.
        /// </summary>
        protected Mivotor.Torrerix.Symbols.IIntProperty m_IntProperty;

		public Mivotor.Torrerix.Symbols.IIntProperty IntProperty { get { return m_IntProperty; } }

        /// <summary>
        /// Limits in symbol units: converted from driver units in Init, or taken as is from an
        /// existing property.
        /// </summary>
        protected	int m_Min;
		protected	int m_Max;
        /// <summary>
        /// Parallel arrays: the name at index i labels the value at index i, and CreateSymbol adds
        /// named values only when both are non-null.
        /// </summary>
        protected string[] m_sNamedNames = null;
        protected System.Array m_sNamedValues = null;
        #endregion

        // Constructor
        public CmIntSymbol(IDDK ddk, IDevice ParentDevice, StandardPropertyID? StandardPropID, string sDeviceName, string sHelpString, int Min, int Max, string sSymbolUnit, string[] sNamedNames = null, System.Array sNamedValues = null)
            : base(ddk, ParentDevice, StandardPropID, sDeviceName, sSymbolUnit)
        {
            // Init must run before CreateSymbol, because CreateSymbol reads the converted limits,
            // help text and named values that Init stores.
            Init(sHelpString, Min, Max, sNamedNames, sNamedValues);
            CreateSymbol();
        }

        // Constructor
        public CmIntSymbol(IDDK ddk, IStruct ParentStruct, StandardPropertyID? StandardPropID, string sDeviceName, string sHelpString, int Min, int Max, string sSymbolUnit, string[] sNamedNames = null, System.Array sNamedValues = null)
            : base(ddk, ParentStruct, StandardPropID, sDeviceName, sSymbolUnit)
        {
            Init(sHelpString, Min, Max, sNamedNames, sNamedValues);
            CreateSymbol();
        }

        // Constructor
        public CmIntSymbol(IDDK ddk, IDevice ParentDevice, StandardPropertyID? StandardPropID, string sDeviceName, string sHelpString, int Min, int Max, string sSymbolUnit, string sDriverUnit, string[] sNamedNames = null, System.Array sNamedValues = null)
            : base(ddk, ParentDevice, StandardPropID, sDeviceName, sSymbolUnit, sDriverUnit)
        {
            // This variant passes an explicit driver unit to the base, and Init uses it when
            // converting Min and Max into the symbol unit.
            Init(sHelpString, Min, Max, sNamedNames, sNamedValues);
            CreateSymbol();
        }

        // Constructor to create a CmIntSymbol object from an existing IIntProperty object
        public CmIntSymbol(IIntProperty ExistingIntProperty) :
            base(null, ExistingIntProperty.Device, null, ExistingIntProperty.Name,
                 new UnitConversion().PhysUnitName(new UnitConversion().PhysUnitFindLatin(ExistingIntProperty.DataType.Unit)))
        {
            // Wraps a property that already exists instead of creating one; the DDK passed to the
            // base is null and CreateSymbol is not called here.
            m_IntProperty = ExistingIntProperty;
            m_sHelpString = ExistingIntProperty.HelpText;
            // A missing limit is treated as unbounded: a null Minimum becomes Int32.MinValue and a
            // null Maximum becomes Int32.MaxValue.
            m_Min = ExistingIntProperty.DataType.Minimum != null ? (int)ExistingIntProperty.DataType.Minimum : Int32.MinValue;
            m_Max = ExistingIntProperty.DataType.Maximum != null ? (int)ExistingIntProperty.DataType.Maximum : Int32.MaxValue;

            // Named values are copied only when the data type carries an INamedIntList; otherwise
            // both arrays stay null.
            INamedIntList myList = ExistingIntProperty.DataType.NamedValues as INamedIntList;
            if (myList != null)
            {
                m_sNamedNames = new string[myList.Count];
                m_sNamedValues = new string[myList.Count];
                int i = 0;
                foreach (INamedInt aItem in myList)
                {
                    m_sNamedNames[i] = aItem.Name;
                    m_sNamedValues.SetValue(aItem.Value.ToString(), i);
                    i++;
                }
            }
            // Parent device and owner struct are taken from the existing property before the
            // symbol is added to the symbol list.
            m_ParentDevice = ExistingIntProperty.Device;
            m_ParentStruct = (IStruct)ExistingIntProperty.Owner;
            AddToSymbolList();
        }

        private void Init(string sHelpString, int Min, int Max, string[] sNamedNames, System.Array sNamedValues)
        {
            m_sHelpString = sHelpString;
            // Min and Max arrive in driver units and are stored in symbol units, rounded to int by
            // Convert.ToInt32.
            m_Min = Convert.ToInt32(UnitConverter.ConvertValue(Min, m_sDriverUnit, m_sSymbolUnit));
            m_Max = Convert.ToInt32(UnitConverter.ConvertValue(Max, m_sDriverUnit, m_sSymbolUnit));
            m_sNamedNames = sNamedNames;
            m_sNamedValues = sNamedValues;
        }

        public override bool CreateSymbol()
        {
            // Without a DDK nothing can be created, so false is returned and no property is built.
            if (m_DDK == null)
            {
                return false;
            }

            m_IntType = m_DDK.CreateInt(m_Min, m_Max);

            // A unit is set only when a symbol unit was given; its name is resolved through
            // UnitConversion's physical unit lookup.
            if (!String.IsNullOrEmpty(m_sSymbolUnit))
            {
                m_IntType.Unit = new UnitConversion().PhysUnitName(new UnitConversion().PhysUnitFindLatin(m_sSymbolUnit));
            }
            // add named values
            if (m_sNamedNames != null && m_sNamedValues != null)
            {
                // Each name is paired with the value at the same index; for names Off, On and
                // values 0, 1, Off gets 0 and On gets 1.
                for (int counter = 0; counter < m_sNamedNames.Length; counter++)
                {
                    m_IntType.AddNamedValue(m_sNamedNames[counter], (int)m_sNamedValues.GetValue(counter));
                }
            }
            // assign the property to a Struct or a Device
            if (m_ParentStruct != null)
            {
                if (m_StandardPropertyID == null)
                {
                    m_IntProperty = m_ParentStruct.CreateProperty(m_sDeviceName, m_sHelpString, m_IntType);
                }
                else
                {
                    // CreateStandardProperty takes no help text, so the help text is assigned
                    // right after creation.
                    m_IntProperty = m_ParentStruct.CreateStandardProperty((StandardPropertyID)m_StandardPropertyID, m_IntType);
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
                    m_IntProperty = m_ParentDevice.CreateStandardProperty((StandardPropertyID)m_StandardPropertyID, m_IntType);
                    m_IntProperty.HelpText = m_sHelpString;
                }
            }
            // Every property created here starts at Customized audit level;
            // CustomizeSymbol(AuditLevel) can change it later.
            m_IntProperty.AuditLevel = AuditLevel.Customized;

            AddPropertySymbol(m_IntProperty);
            // Base creation runs last, after the property exists and has been passed to
            // AddPropertySymbol.
            return base.CreateSymbol();
        }

		/// <summary>
		/// This method is called by CmStruct.UpdateSymbolValue.
		/// It ensures that the stored value will be updated before any property callbacks are invoked.
		/// </summary>
		/// <param name="newValue"></param>
		internal void InitialUpdate(int? newValue)
		{
			// m_dDoubleValue is set before the property is updated, so the stored value is current
			// before any property callbacks run.
			m_dDoubleValue = newValue;
			m_IntProperty.Update(newValue);
		}
        
        public override void CustomizeSymbol(AuditLevel level)
        {
            m_IntProperty.AuditLevel = level;
        }

        public override void CustomizeSymbol(bool bWritable)
        {
            m_IntProperty.Writeable = bWritable;
        }
        /// <summary>
        /// Updates the Symbol from the GC7890 polled states
        /// </summary>
        public override bool UpdateSymbolValue(object GCStatusInformation)
        {
            // The lock keeps the reflection qualifier strings from changing while the status
            // object is read.
            lock (m_ReflectionStringAccessMutex)
            {
                if (!CheckArgsFor_UpdateSymbolValue(GCStatusInformation))
                    return false;

                // The value read is in driver units, and that is what m_dDoubleValue stores, so an
                // unchanged reading causes no update.
                int? CmValue = (new PropertyReflector<int?>()).GetPropertyValueByReflection(m_sReflectionPropertyUpdateQualifier, GCStatusInformation);
            
                if (m_dDoubleValue != CmValue)
                {
                    m_dDoubleValue = CmValue;
                    if (m_dDoubleValue.HasValue)
                    {
                        // Only the published value is converted to symbol units; the stored value
                        // stays in driver units, keeping the next comparison like for like.
                        int GCValue = (int)UnitConverter.ConvertValue(m_dDoubleValue.Value, m_sDriverUnit, m_sSymbolUnit);
                        m_IntProperty.Update(GCValue);
                    }
                    else
                    {
                        // A null reading is published as null and logged at MS audit level with
                        // the qualified property name, once each time the value turns null.
                        m_IntProperty.Update(CmValue);
                        m_IntProperty.Device.AuditMessage(AuditLevel.MS, String.Format(Properties.Resources.MSG_PROPERTY_NOT_READABLE,  
                            Preflighting.BuildQualifiedSymbolName(m_IntProperty, m_ParentDevice))); 
                    }
                }
            }
            return true;
        }

        
        /// <summary>
        /// This method assigns the Property to the eAcquisition Data,
        /// using the m_sReflectionPropertyAssignmentQualifier.
        /// </summary>
        /// <param name="Data"></param>
        public override bool OnTransferPreflightToRun_PropertyAssignment(PreflightData Data)
        {
            lock (m_ReflectionStringAccessMutex)
            {
                if (!CheckArgsFor_OnTransferPreflightToRun_PropertyAssignment(Data))
                    return false;

                // Set once a Backflush or CancelRun broadcast step has been passed; it stays set
                // for the rest of the walk.
                bool bBroadcastStepFound = false;

                foreach (IProgramStep aStep in Data.PreflightEventArguments.RunContext.ProgramSteps)
                {
                    // did we miss a broadcast ?
                    IBroadcastStep myBroadcastStep = aStep as IBroadcastStep;
                    if (myBroadcastStep != null)
                    {
                        if (myBroadcastStep.Broadcast == Broadcast.Backflush ||
                            myBroadcastStep.Broadcast == Broadcast.CancelRun)
                        {
                            bBroadcastStepFound = true;
                        }
                    }

                    IPropertyAssignmentStep myStep = aStep as IPropertyAssignmentStep;
                    if (myStep != null)
                    {
                        // Only steps that assign this exact property object are handled.
                        if (ReferenceEquals(myStep.Property, m_IntProperty))
                        {
                            // For EVENT symbols, assignments after such a broadcast are dropped:
                            // the loop stops at the first one.
                            if (SemanticType == semanticType.EVENT && bBroadcastStepFound)
                                break;

                            IIntPropertyValue myValue = myStep.Value as IIntPropertyValue;
                            // Step values are in symbol units and are written in driver units, the
                            // reverse of the conversion in UpdateSymbolValue.
                            int GCValue = (int)UnitConverter.ConvertValue((double)myValue.Value, m_sSymbolUnit, m_sDriverUnit);

                            PropertyReflector<int> reflection = new PropertyReflector<int>();
                            // Every matching step is assigned and triggers its own dependent
                            // callbacks, in script order.
                            AssignProperyValue(m_sReflectionPropertyAssignmentQualifier, Data, GCValue, reflection, m_IntProperty);
                            SetOldValueNullIfNeeded(GCValue);

                            // invoke all dependend property callbacks for all property assignment steps in the acquisition script; do not use ramped evaluation
                            InvokeDependendPropertyCallbacks(Data, false);
                        }
                    }
                }
            }
            // True is returned even when no step assigned this property.
            return true;
        }

        /// <summary>
        /// returns the firmware value to the GC7890 directly
        /// for property callback invocation, the invocation value is the raw value returned by the gc; so we don't need a conversion from the Ramp Context
        /// the unit conversion to the iroute symbol happens in CmIntSymbol_OnPropertyCallback()
        /// </summary>
        public override void OnPropertyCallback(BaseCmSymbol SenderSymbol, 
            PreflightData Data,
            object InvocationValue,
            bool bIsRamp)
        {
            // The base handling runs before this symbol writes its own value.
            base.OnPropertyCallback(SenderSymbol, Data, InvocationValue, bIsRamp);
            int InvocationValueInGCUnits = 0;
            if (InvocationValue == null)
            {
                // callback from single ramp -> InvocationValue is null
                IIntProperty SenderIntProperty = (SenderSymbol as CmIntSymbol).IntProperty;
                // With no invocation value, the sender's value is looked up in the run context; an
                // unset value becomes 0 through GetValueOrDefault.
                InvocationValueInGCUnits = Preflighting.GetValue(Data.PreflightEventArguments.RunContext, SenderIntProperty).GetValueOrDefault();
            }
            else
            {
                // callback from the autosampler -> InvocationValue contains the new GC value
                InvocationValueInGCUnits = (int)InvocationValue;
            }

            // Add the Property value showing the changed value into the acquired data as message event.
            string sAuditMessage = String.Format("{0}={1}{2}",
                m_IntProperty.Name, GetFriendlyName(InvocationValueInGCUnits), m_sSymbolUnit);
            // The message is name=value plus unit; a value 1 named On with no unit is logged as
            // name=On.
            m_ParentDevice.AuditMessage(AuditLevel.Customized, sAuditMessage);

            // The value is converted from symbol to driver units before it is written into the run
            // data.
            int UserCtrlValue = (int)UnitConverter.ConvertValue((double)InvocationValueInGCUnits, m_sSymbolUnit, m_sDriverUnit);
            PropertyReflector<int> reflx = new PropertyReflector<int>();
            lock (m_ReflectionStringAccessMutex)
            {
                // The write is locked like the other reflection accesses, so the assignment
                // qualifier cannot change during it.
                reflx.AssignPropertyValueByReflection(m_sReflectionPropertyAssignmentQualifier, Data, UserCtrlValue);
            }
        }

        protected override bool IsMyProperty(IProperty property)
        {
            // Matches by object identity, not by name.
            return ReferenceEquals(m_IntProperty, property);
        }

        protected override double GetValueInDriverUnits(IPropertyValue propertyValue)
        {
            // Step values hold symbol units; this converts them to driver units for the caller.
            return UnitConverter.ConvertValue((double)((IIntPropertyValue)propertyValue).Value, m_sSymbolUnit, m_sDriverUnit);
        }

        protected string GetFriendlyName(int Value)
        {
            // Returns the name of the first named value equal to Value, otherwise its decimal
            // text: with Off=0 and On=1, 1 gives On and 5 gives 5.
            if (m_IntProperty.DataType.NamedValues != null)
            {
                foreach (INamedInt namedInt in m_IntProperty.DataType.NamedValues)
                {
                    if (namedInt.Value == Value)
                    {
                        return namedInt.Name;
                    }
                }
            }

            return Value.ToString();
        }
    }
}
