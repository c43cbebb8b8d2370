using System;
using System.Collections.Generic;
using System.Linq;
using GC7890Client;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using GC7890ConfigHelper;
using GC7890Toolbox;
using Mivotor.Torrerix.Symbols.Extensions;
using Agilent.Analytical.WS7890.Client;
using GC7890Driver.Properties;
using System.Diagnostics;
using CmHelpers;
using GC7890Helper;

namespace GC7890Driver
{
    /// <summary>
    /// A class to represent Chromeleon double parameters like pressure set points,
    /// temperature set points and flow set points.
    /// </summary>
    class CmDoubleSymbol : CmNumericSymbol
    {
        #region member

        /// <summary>
        /// Min, Max and the named values are kept in the symbol unit once Init has converted them.
        /// </summary>
        protected ITypeDouble m_DoubleType = null;
        protected IDoubleProperty m_DoubleProperty = null;
        protected double m_Min;
        protected double m_Max;
        protected string[] m_sNamedNames = null;
        protected System.Array m_sNamedValues = null;
        private int m_Digits = 0;
        protected CmRampTranslator m_RampObject = null;
        protected String m_sReflectionMethodRampStepQualifier = null;
        /// <summary>
        /// Bit mask of instruments this symbol belongs to; 0 means all instruments.
        /// </summary>
        protected readonly long m_InstrumentMap = 0;
        #endregion


        #region accessors

        /// <summary>
        /// This property is public because some drivers may use it while programming this class
        /// </summary>
        internal CmRampTranslator RampTranslator
        {
            get { return m_RampObject; }
        }

        public IDoubleProperty DoubleProperty
        {
            get { return m_DoubleProperty; }
        }

        #endregion


        #region ctors

        /// <summary>
        /// Chromeleon double symbol contructor.
        /// Takes/and or creates driver symbol for this object. 
        /// </summary>
        /// <param name="ddk">DDK pointer</param>
        /// <param name="ParentDevice">Parent device of the object in Chromeleon view</param>
        /// <param name="StandardPropID">if this object corresponds to a chromeleon standard symbol 
        /// this is its ID otherwise it should be NULL</param>
        /// <param name="sDeviceName">name in Chromeleon view</param>
        /// <param name="sHelpString">help information text for the method edior and audit</param>
        /// <param name="Min">minimum allowed value</param>
        /// <param name="Max">maximum value</param>
        /// <param name="Digits">number of digit after '.'</param>
        /// <param name="sSymbolUnit">unit for presentation within Chromeleon. e.g. %</param>
        /// <param name="sNamedNames">named value name</param>
        /// <param name="sNamedValues">named value content, must be integers</param>
        /// <param name="instrumentMap"> a bit mask to define in what instruments this symbol might be created</param>
        public CmDoubleSymbol(IDDK ddk, IDevice ParentDevice, StandardPropertyID? StandardPropID,
                         String sDeviceName, String sHelpString, double Min, double Max, int Digits, String sSymbolUnit,
                            String[] sNamedNames, System.Array sNamedValues, long instrumentMap)
            : base(ddk, ParentDevice, StandardPropID, sDeviceName, sSymbolUnit)
        {
            // Init must run before CreateSymbol, which reads the converted limits, digits and
            // named values.
            Init(sHelpString, Min, Max, Digits, sNamedNames, sNamedValues);
            m_InstrumentMap = instrumentMap;
            CreateSymbol();
        }

        /// <summary>
        /// Chromeleon double symbol contructor.
        /// Takes/and or creates driver symbol for this object. 
        /// </summary>
        /// <param name="ddk">DDK pointer</param>
        /// <param name="ParentStruct">Parent struct of the object in Chromeleon view</param>
        /// <param name="StandardPropID">if this object corresponds to a chromeleon standard symbol 
        /// this is its ID otherwise it should be NULL</param>
        /// <param name="sDeviceName">name in Chromeleon view</param>
        /// <param name="sHelpString">help information text for the method edior and audit</param>
        /// <param name="Min">minimum allowed value</param>
        /// <param name="Max">maximum value</param>
        /// <param name="Digits">number of digit after '.'</param>
        /// <param name="sSymbolUnit">unit for presentation within Chromeleon. e.g. %</param>
        /// <param name="sNamedNames">named value name</param>
        /// <param name="sNamedValues">named value content, must be integers</param>
        /// <param name="instrumentMap"> a bit mask to define in what instruments this symbol might be created</param>
        public CmDoubleSymbol(IDDK ddk, IStruct ParentStruct, StandardPropertyID? StandardPropID,
                         String sDeviceName, String sHelpString, double Min, double Max, int Digits, String sSymbolUnit,
                            String[] sNamedNames, System.Array sNamedValues, long instrumentMap)
            : base(ddk, ParentStruct, StandardPropID, sDeviceName, sSymbolUnit)
        {
            Init(sHelpString, Min, Max, Digits, sNamedNames, sNamedValues);
            m_InstrumentMap = instrumentMap;
            CreateSymbol();
        }

        /// <summary>
        /// Chromeleon double symbol contructor.
        /// Takes/and or creates driver symbol for this object. 
        /// </summary>
        /// <param name="ddk">DDK pointer</param>
        /// <param name="ParentDevice">Parent device of the object in Chromeleon view</param>
        /// <param name="StandardPropID">if this object corresponds to a chromeleon standard symbol 
        /// this is its ID otherwise it should be NULL</param>
        /// <param name="sDeviceName">name in Chromeleon view</param>
        /// <param name="sHelpString">help information text for the method edior and audit</param>
        /// <param name="Min">minimum allowed value</param>
        /// <param name="Max">maximum value</param>
        /// <param name="Digits">number of digit after '.'</param>
        /// <param name="sSymbolUnit">unit for presentation within Chromeleon. e.g. %</param>
        /// <param name="sDriverUnit">unit for presentation within the driver and towards the GC. e.g. KPa</param>
        /// <param name="sNamedNames">named value name</param>
        /// <param name="sNamedValues">named value content, must be integers</param>
        /// <param name="instrumentMap"> a bit mask to define in what instruments this symbol might be created</param>
        public CmDoubleSymbol(IDDK ddk, IDevice ParentDevice, StandardPropertyID? StandardPropID,
                               String sDeviceName, String sHelpString, double Min, double Max, int Digits,
                                String sSymbolUnit, String sDriverUnit, String[] sNamedNames, System.Array sNamedValues, long instrumentMap)
            :base(ddk, ParentDevice, StandardPropID, sDeviceName, sSymbolUnit, sDriverUnit)
        {
            Init(sHelpString, Min, Max, Digits, sNamedNames, sNamedValues);
            m_InstrumentMap = instrumentMap;
            CreateSymbol();
        }

        
        /// <summary>
        /// Creates an instance of a CmDoubleSymbol by using the passed in symbol.
        /// </summary>
        /// <param name="ExistingDoubleProperty"> specifies a chromeleon standard double symbol that
        /// was already created through a different driver i.e. the system pack. This
        /// driver uses this symbol instead of a creating its own one. Grab an instance of the existing symbol.</param>
        /// <param name="instrumentMap"> a bit mask to define in what instruments this symbol might be created</param>
        public CmDoubleSymbol(IDoubleProperty ExistingDoubleProperty, long instrumentMap)
            : base(null, ExistingDoubleProperty.Device, null, ExistingDoubleProperty.Name, 
                new UnitConversion().PhysUnitLatin(new UnitConversion().PhysUnitFindName(ExistingDoubleProperty.DataType.Unit)))
        {
            m_DoubleProperty = ExistingDoubleProperty;
            m_sHelpString = ExistingDoubleProperty.HelpText;
            // Missing limits on the existing type become the full double range.
            m_Min = ExistingDoubleProperty.DataType.Minimum ?? double.MinValue;
            m_Max = ExistingDoubleProperty.DataType.Maximum ?? double.MaxValue;
            m_Digits = ExistingDoubleProperty.DataType.Digits;
            m_InstrumentMap = instrumentMap;

            INamedDoubleList namedValues = ExistingDoubleProperty.DataType.NamedValues;
            if (null != namedValues)
            {
                //get all named enumeration symbols
                m_sNamedNames = new string[namedValues.Count];
                // Named values are stored as strings here, while CreateSymbol casts entries to
                // Int32. This is harmless only because this instance never reaches that cast.
                m_sNamedValues = new string[namedValues.Count];

                //set the enumeration values to the chromeleon view
                int index = 0;
                foreach (INamedDouble namedValue in namedValues)
                {//copy the values from the driver to Chromeleon
                    m_sNamedNames[index] = namedValue.Name;
                    m_sNamedValues.SetValue(namedValue.Value.ToString(), index);
                    index++;
                }
            }

            m_ParentDevice = ExistingDoubleProperty.Device;
            // Cast throws InvalidCastException if the owner is set but is not an IStruct.
            m_ParentStruct = (IStruct)ExistingDoubleProperty.Owner;

            AddToSymbolList();
        }//CmDoubleSymbol(IDoubleProperty ExistingDoubleProperty)

        private void Init(String sHelpString, double Min, double Max, int Digits,
                                String[] sNamedNames, System.Array sNamedValues)
        {
            m_sHelpString = sHelpString;
            // Limits arrive in the driver unit and are converted to the symbol unit, because the
            // Chromeleon type is created in the symbol unit.
            m_Min = UnitConverter.ConvertValue(Min, m_sDriverUnit, m_sSymbolUnit);
            m_Max = UnitConverter.ConvertValue(Max, m_sDriverUnit, m_sSymbolUnit);
            m_Digits = Digits;
            m_sNamedNames = sNamedNames;
            m_sNamedValues = sNamedValues;
        }

        #endregion ctors


        #region CmSymbol overrides

        public override bool CreateSymbol()
        {
            if (null != m_DDK)
            {
                m_DoubleType = m_DDK.CreateDouble(m_Min, m_Max, m_Digits);
                if (!String.IsNullOrEmpty(m_sSymbolUnit))
                {
                    m_DoubleType.Unit = new UnitConversion().PhysUnitName(new UnitConversion().PhysUnitFindLatin(m_sSymbolUnit));
                }

                if (null != m_sNamedNames && null != m_sNamedValues)
                {
                    for (int i = 0; i < m_sNamedNames.Length; i++)
                        m_DoubleType.AddNamedValue(m_sNamedNames[i], (Int32)m_sNamedValues.GetValue(i));
                }

                // A parent struct takes precedence over a parent device. With neither set,
                // m_DoubleProperty stays null and the next line throws.
                if (null != m_ParentStruct)
                {
                    if (!m_StandardPropertyID.HasValue)
                        m_DoubleProperty = m_ParentStruct.CreateProperty(m_sDeviceName, m_sHelpString, m_DoubleType);
                    else
                    {
                        m_DoubleProperty = m_ParentStruct.CreateStandardProperty(m_StandardPropertyID.Value, m_DoubleType);
                        // Standard properties are created without help text, so it is set
                        // afterwards.
                        m_DoubleProperty.HelpText = m_sHelpString;
                    }
                }
                else if (null != m_ParentDevice)
                {
                    if (!m_StandardPropertyID.HasValue)
                        m_DoubleProperty = m_ParentDevice.CreateProperty(m_sDeviceName, m_sHelpString, m_DoubleType);
                    else
                    {
                        m_DoubleProperty = m_ParentDevice.CreateStandardProperty(m_StandardPropertyID.Value, m_DoubleType);
                        m_DoubleProperty.HelpText = m_sHelpString;
                    }
                }
                m_DoubleProperty.AuditLevel = AuditLevel.Always;
                AddPropertySymbol(m_DoubleProperty);
                return base.CreateSymbol();
            }
            return false;
        }//CreateSymbol

        /*! Needed for some standard properties. It is public since
         a derived class needs it. */
        internal void InitialUpdate(double? newValue)
        {
            m_DoubleProperty.Update(newValue);
            m_OldValue = newValue;
        }


        public override void CustomizeSymbol(AuditLevel level)
        {
            m_DoubleProperty.AuditLevel = level;
        }

        public override void CustomizeSymbol(bool bWritable)
        {
            m_DoubleProperty.Writeable = bWritable;
        }

        /*! Do some necessary preparation when the selected parameter is a ramp.*/
        public void InitializeRampHandling(IDoubleProperty property, double maxRate, int maxRampNo, 
                        int valueDigits, int rateDigits)
        {
            // maxRate is given in the driver unit and converted so the ramp translator works
            // entirely in symbol units.
            maxRate = UnitConverter.ConvertValue(maxRate, m_sDriverUnit, m_sSymbolUnit);
            m_RampObject = new CmRampTranslator(property, maxRate, maxRampNo, valueDigits, rateDigits);
            // Ramp attributes are attached to the property's owner, so the owner must implement
            // IAttributeDefinition for them to appear.
            m_RampObject.AddRampAttributesTo(property.Owner as IAttributeDefinition); 
        }


        internal void CustomizeRamp(string reflectionMethodRampStepQualifier)
        {
            lock (m_ReflectionStringAccessMutex)
            {
                m_sReflectionMethodRampStepQualifier = reflectionMethodRampStepQualifier;
            }
        }

        public override bool UpdateSymbolValue(Object GCStatusInformation)
        {
            // A null read from the GC counts as a change and clears the displayed value; an audit
            // entry then records that the property is unreadable.
            double? dNewValue = 0;
            lock (m_ReflectionStringAccessMutex)
            {
                if (!CheckArgsFor_UpdateSymbolValue(GCStatusInformation))
                    return false;

                //the user has selected in the instrument's .ini file to take the GC's nominals for
                //the workstation method entries -> update these values
                dNewValue = new PropertyReflector<double?>()
                     .GetPropertyValueByReflection(m_sReflectionPropertyUpdateQualifier, GCStatusInformation);
            }
            if (m_OldValue != dNewValue)
            {
                //save GC's value in symbol
                m_OldValue = dNewValue;
                if (m_OldValue != null)
                {
                    var dValue = UnitConverter.ConvertValue((double)m_OldValue, m_sDriverUnit, m_sSymbolUnit);
                    m_DoubleProperty.Update(dValue);
                }
                else
                {
                    m_DoubleProperty.Update(m_OldValue);
                    this.m_DoubleProperty.Device.AuditMessage(AuditLevel.Never, String.Format(Resources.MSG_PROPERTY_NOT_READABLE, Preflighting.BuildQualifiedSymbolName(this.m_DoubleProperty, m_ParentDevice)));
                }
            }
            return true;
        }

        /*! Transforms PropertyAssignments found in method into a GC method.*/
        public override bool OnTransferPreflightToRun_PropertyAssignment(PreflightData Data)
        {
            lock (m_ReflectionStringAccessMutex)
            {
                if (!CheckArgsFor_OnTransferPreflightToRun_PropertyAssignment(Data))
                    return false;

                // Becomes true after a Start or StartSingleStep broadcast step. Steps are visited
                // in program order, so only assignments after the start are affected.
                bool bBroadcast = false;
                //check all steps of the method preflighted from chromeleon
                foreach (var Step in Data.PreflightEventArguments.RunContext.ProgramSteps)
                {
                    IBroadcastStep BroadcastStep = Step as IBroadcastStep;
                    if (BroadcastStep != null)
                    {                        
                        if (BroadcastStep.Broadcast == Broadcast.Start || BroadcastStep.Broadcast == Broadcast.StartSingleStep)
                        {
                            bBroadcast = bBroadcast ? true : true;
                        }
                    }
                    //look for our property assignments
                    IPropertyAssignmentStep PropertyAssignStep = Step as IPropertyAssignmentStep;
                    if( null != PropertyAssignStep
                        && PropertyAssignStep.Property == m_DoubleProperty)
                    {
                        // For EVENT symbols, assignments after the run start are timed events and
                        // are not written as initial method values; the loop stops at the first
                        // one.
                        if ((SemanticType == semanticType.EVENT) && bBroadcast)
                            break;
                        double dNewValue = UnitConverter.ConvertValue(
                            (PropertyAssignStep.Value as IDoublePropertyValue).Value.Value, m_sSymbolUnit, m_sDriverUnit);
                        var dr = new PropertyReflector<double>();
                        AssignProperyValue(m_sReflectionPropertyAssignmentQualifier, Data, dNewValue, dr, m_DoubleProperty);
                        SetOldValueNullIfNeeded(dNewValue);
                        InvokeDependendPropertyCallbacks(Data, false);
                    }
                }//foreach RUnContext
            }
            return true;
        }//OnTransferPreflightToRun


        public virtual bool OnTransferPreflightToRun_RampStep(PreflightData Data)
        {
            lock (m_ReflectionStringAccessMutex)
            {
                if (!CheckArgsFor_OnTransferPreflightToRun_RampStep(Data))
                    return false;

                // Each ramp qualifier may be filled by only one symbol per preflight; a later
                // symbol on the same GC ramp is skipped.
                if (DeviceManager.GetDeviceManager.IsRampAlreadyUsed(m_sReflectionMethodRampStepQualifier))
                    return false;

                //reset the internal ramp structures
                m_RampObject.ClearRamp();

                //check all steps of the method preflighted from chromeleon
                var bHasRamp = m_RampObject.SetUpRamp(Data.PreflightEventArguments);

                var dr = new PropertyReflector<double>();
                if (!bHasRamp)
                {
                    //disable ramp: set rate=0, initial value is left unchanged
                    var aRamp = new RampSpec[1];
                    aRamp[0] = new RampSpec();
                    aRamp[0].Rate = 0.0;
                    new PropertyReflector<RampSpec[]>()
                        .AssignPropertyValueByReflection(GetRampString(), Data, aRamp);
                    
                    //ramp initial: set hold time = 0
                    dr.AssignPropertyValueByReflection(GetInitialHoldTimeString(), Data, 0.0);
                    return false;
                }

                // Registered only once a ramp is actually written, so a symbol without ramp steps
                // does not block another symbol using the same qualifier.
                DeviceManager.GetDeviceManager.AddRampToTracker(m_sReflectionMethodRampStepQualifier);

                RampSpec aGcRamp;
                var myOnOffStateReflector = new PropertyReflector<OnOffState>();
                var myArrayRampReflector = new PropertyReflector<RampSpec[]>();

                //setup initial values
                dr.AssignPropertyValueByReflection(GetInitialHoldTimeString(), Data, m_RampObject.InitialHoldTime);
                // The first write stores the unconverted symbol-unit value; the next lines
                // overwrite it with the driver-unit value, which is what ends up in the method.
                dr.AssignPropertyValueByReflection(GetInitialValueString(), Data, m_RampObject.InitialValue);
                var dValue = UnitConverter.ConvertValue(m_RampObject.InitialValue, m_sSymbolUnit, m_sDriverUnit);
                dr.AssignPropertyValueByReflection(GetInitialValueString(), Data, dValue);
                //setup ramps
                myOnOffStateReflector.AssignPropertyValueByReflection(GetStateString(), Data, OnOffState.On);
                RampSpec[] GCRampSpecs = new RampSpec[m_RampObject.RampCounts];

                for (int iIterator = 0; iIterator < m_RampObject.RampCounts; iIterator++)
                {
                    GCRampSpecs[iIterator] = new RampSpec();
                    // The GC expects a positive rate. The sign is dropped because direction
                    // follows from the next target value.
                    var dRate = UnitConverter.ConvertValue(Math.Abs(m_RampObject.m_TargetRampList[iIterator].Rate), 
                        m_sSymbolUnit, m_sDriverUnit);
                    GCRampSpecs[iIterator].Rate = dRate;
                    var dTargetValue = UnitConverter.ConvertValue(m_RampObject.m_TargetRampList[iIterator].NextValue, 
                        m_sSymbolUnit, m_sDriverUnit);
                    GCRampSpecs[iIterator].Next = dTargetValue;
                    GCRampSpecs[iIterator].HoldTime = m_RampObject.m_TargetRampList[iIterator].HoldTime;
                }

                // If the ramp ends before the program time, the gap is added to the last segment's
                // hold time so the ramp lasts the whole run. For example, a 20 min program with a
                // 17.5 min ramp adds 2.5 min of hold time.
                var TimeDifference = Data.PreflightEventArguments.RunContext.ProgramTime.Minutes - m_RampObject.TotalRunTime;
                // The threshold is close to the smallest positive double, so any positive gap
                // counts; a ramp longer than the program is left unchanged.
                if (TimeDifference > 5e-323)
                {
                    string sDDKPropertyName;
                    if (m_DoubleProperty.Owner != null)
                    {
                        sDDKPropertyName = m_DoubleProperty.Owner.Name + "." + m_DoubleProperty.Name;
                    }
                    else
                    {
                        sDDKPropertyName = m_DoubleProperty.Name;
                    }

                    if (m_DoubleProperty.Device != null)
                    {
                        m_DoubleProperty.Device.AuditMessage(AuditLevel.Always, String.Format(Resources.HID_ADDED_HOLD_TIME, sDDKPropertyName));
                    }

                    GCRampSpecs[GCRampSpecs.Length - 1].HoldTime += TimeDifference;
                }

                myArrayRampReflector.AssignPropertyValueByReflection(GetRampString(), Data, GCRampSpecs);
                InvokeDependendPropertyCallbacks(Data, true);
            }
            return true;
        }

        public virtual bool CheckArgsFor_OnTransferPreflightToRun_RampStep(PreflightData Data)
        {
            if (null == Data || null == Data.PreflightEventArguments || null == Data.GC_Method)
                return false;

            // if ramp string is null or empty
            if (String.IsNullOrEmpty(m_sReflectionMethodRampStepQualifier))
                return false;

            // Rejects the step only when a non-zero mask has no bit in common with the running
            // instrument's ID.
            if (0 == ((int)Data.PreflightEventArguments.RunContext.InstrumentID & m_InstrumentMap) && m_InstrumentMap != 0 )
            // this symbol doesn't belong on this instrument
                return false;
            return true;
        }

        protected String GetInitialHoldTimeString()
        {
            return m_sReflectionMethodRampStepQualifier + ".InitialHoldTime";
        }

        protected String GetInitialValueString()
        {
            return m_sReflectionMethodRampStepQualifier + ".InitialValue";
        }

        protected String GetStateString()
        {
            return m_sReflectionMethodRampStepQualifier + ".State";
        }

        protected String GetRampString()
        {
            return m_sReflectionMethodRampStepQualifier + ".Ramp";
        }

        public override void OnPropertyCallback(BaseCmSymbol SenderSymbol, PreflightData Data, Object InvocationValue, bool bIsRamp)
        {
            // Called when a symbol this one depends on was assigned; the sender's value, or the
            // value read from the run context when none is passed, becomes this symbol's setpoint.
            base.OnPropertyCallback(SenderSymbol, Data, InvocationValue, bIsRamp);
            double dSetpoint = 0.0;
            if (null == InvocationValue)
            {
                var TempProp = (SenderSymbol as CmDoubleSymbol).DoubleProperty;
                // Requires the sender to be a CmDoubleSymbol, otherwise the cast yields null and
                // the access throws. A missing value becomes 0.
                dSetpoint = Preflighting.GetValue(Data.PreflightEventArguments.RunContext, TempProp).GetValueOrDefault();
            }
            else
                dSetpoint = (double) InvocationValue;

            string sInfo;
            // The audit shows the named value when the setpoint matches one exactly, otherwise the
            // number followed by the symbol unit.
            sInfo = string.Format("{0}={1}{2}", m_DoubleProperty.Name, GetFriendlyName (dSetpoint), m_sSymbolUnit);
            m_ParentDevice.AuditMessage(AuditLevel.Always, sInfo);

            var dConvSetpoint = UnitConverter.ConvertValue(dSetpoint, m_sSymbolUnit, m_sDriverUnit);
            var dr = new PropertyReflector<double>();
            lock (m_ReflectionStringAccessMutex)
            {
                dr.AssignPropertyValueByReflection(m_sReflectionPropertyAssignmentQualifier, Data, dConvSetpoint);
            }
        }//OnPropertyCallback()

        internal override void ClearAllReflectionStrings()
        {
            lock (m_ReflectionStringAccessMutex)
            {
                base.ClearAllReflectionStrings();
                m_sReflectionMethodRampStepQualifier = null;
            }
        }

        /*! Returns whether the given property is managed by this instance.*/
        protected override bool IsMyProperty(IProperty property)
        {
            return property == m_DoubleProperty;
        }

        /*! Returns the property value converted to the driver unit.*/
        protected override double GetValueInDriverUnits(IPropertyValue propertyValue)
        {
            return UnitConverter.ConvertValue((propertyValue as IDoublePropertyValue).Value.Value, m_sSymbolUnit, m_sDriverUnit);
        }

        protected string GetFriendlyName(double Value)
        {
            if (null != m_DoubleProperty.DataType.NamedValues)
            {
                foreach (INamedDouble myValues in m_DoubleProperty.DataType.NamedValues)
                {//copy the values with a name to the chromeleon view
                    // Exact double equality; this only matches because named values are integers.
                    if (myValues.Value == Value)
                        return myValues.Name;
                }
            }

            return Value.ToString();
        }

        public void DebugBreak (bool? bPropertyUpdate, bool? bPropertyAssignment, bool? bRampStep)
        {
            DebugBreak (bPropertyUpdate, bPropertyAssignment);
            if (bRampStep.HasValue)
                m_bDebugReflectionRampStep = bRampStep.Value;
        }

        [Conditional("DEBUG")]
        protected virtual void DebugBreakOnRampStep ()
        {
            if (m_bDebugReflectionRampStep != null && m_bDebugReflectionRampStep == true)
            {
                String ss = m_sReflectionMethodRampStepQualifier;
            }
        }

        protected bool? m_bDebugReflectionRampStep = false;

        #endregion

    }
}
