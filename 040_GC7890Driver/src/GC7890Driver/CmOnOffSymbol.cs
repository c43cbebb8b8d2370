using System;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Agilent.Analytical.WS7890.Client;
using GC7890Client;
using GC7890Helper;

namespace GC7890Driver
{
    /// <summary>
    /// On/off setting that is stored as 0 or 1 in Chromeleon and as OnOffState in the instrument
    /// data.
    /// </summary>
    internal class CmOnOffSymbol : CmIntSymbol
    {
        public CmOnOffSymbol(IDDK ddk, IDevice ParentDevice, string deviceName, string helpString)
            : base(ddk, ParentDevice, null, deviceName, helpString, 0, 1, null, new string[] { "Off", "On" }, new int[] { 0, 1 })
        {
        }

        public CmOnOffSymbol(IIntProperty ExistingIntProperty)
            : base(ExistingIntProperty)
        {
        }

        /// <summary>
        /// Updates the Symbol from the GC7890 polled states
        /// </summary>
        public override bool UpdateSymbolValue(object GCStatusInformation)
        {
            OnOffState CurrentCondition;
            lock (m_ReflectionStringAccessMutex)
            {
                if (!CheckArgsFor_UpdateSymbolValue(GCStatusInformation))
				{
                    return false;
				}
                CurrentCondition = (new GC7890Toolbox.PropertyReflector<OnOffState>()).GetPropertyValueByReflection(m_sReflectionPropertyUpdateQualifier, GCStatusInformation);
            }
            // Equality is compared on the converted 0/1 value, so the property is updated only
            // when that value changes.
            int IntValue = GC7890Converter.Get_CmOnOff_FromOnOffState(CurrentCondition);
            if (!m_dDoubleValue.HasValue || m_dDoubleValue != IntValue)
            {
                m_dDoubleValue = IntValue;
                m_IntProperty.Update(IntValue);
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
            // Unlike the base method, this scan does not hold m_ReflectionStringAccessMutex.
            if (!CheckArgsFor_OnTransferPreflightToRun_PropertyAssignment(Data))
            {
                return false;
            }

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
                    if (ReferenceEquals(myStep.Property, m_IntProperty))
                    {
                        // For EVENT symbols, an earlier Backflush or CancelRun broadcast stops any
                        // further assignment from being written.
                        if (SemanticType == semanticType.EVENT && bBroadcastStepFound)
                            break;

                        IIntPropertyValue myValue = myStep.Value as IIntPropertyValue;
                        OnOffState GCValue = GC7890Converter.Get_OnOffState_FromCmOnOff(myValue.Value.Value);

                        GC7890Toolbox.PropertyReflector<OnOffState> reflection = new GC7890Toolbox.PropertyReflector<OnOffState>();
                        reflection.AssignPropertyValueByReflection(m_sReflectionPropertyAssignmentQualifier, Data, GCValue);

                        // The OnOffState value minus 1 is passed on, so SetOldValueNullIfNeeded
                        // receives a number offset by one from the enum's integer value.
                        SetOldValueNullIfNeeded((int)GCValue - 1);

                        // invoke all dependend property callbacks for all property assignment steps in the acquisition script; do not use ramped evaluation
                        InvokeDependendPropertyCallbacks(Data, false);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// returns the firmware value to the GC7890 directly
        /// for property callback invocation, the invocation value is the raw value returned by the gc; so we don't need a conversion from the Ramp Context
        /// </summary>
        public override void OnPropertyCallback(BaseCmSymbol SenderSymbol,
            PreflightData Data,
            object InvocationValue,
            bool bIsRamp)
        {
            // Unlike the base version, this override does not call base.OnPropertyCallback and
            // adds no unit to the audit text.
            int InvocationValueInGCUnits = 0;
            if (InvocationValue == null)
            {
                // callback from single ramp -> InvocationValue is null
                IIntProperty SenderIntProperty = (SenderSymbol as CmOnOffSymbol).IntProperty;
                InvocationValueInGCUnits = Preflighting.GetValue(Data.PreflightEventArguments.RunContext, SenderIntProperty).GetValueOrDefault();
            }
            else
            {
                // callback from the autosampler -> InvocationValue contains the new GC value
                InvocationValueInGCUnits = (int)InvocationValue;
            }
            //
            // Add the Property value showing the changed value into the acquired data as message event.
            string sAuditMessage = String.Format("{0}={1}",
                m_IntProperty.Name, GetFriendlyName(InvocationValueInGCUnits));
            m_ParentDevice.AuditMessage(AuditLevel.Customized, sAuditMessage);

            // The 0/1 value is mapped back to OnOffState before it is written.
            OnOffState GCValue = GC7890Converter.Get_OnOffState_FromCmOnOff(InvocationValueInGCUnits);

            GC7890Toolbox.PropertyReflector<OnOffState> reflx = new GC7890Toolbox.PropertyReflector<OnOffState>();
            lock (m_ReflectionStringAccessMutex)
            {
                reflx.AssignPropertyValueByReflection(m_sReflectionPropertyAssignmentQualifier, Data, GCValue);
            }
        }

        /// <summary>
        /// For the OnPropertyCallback method, the OnOffSymbols need to handle another representation format of the ramping value
        /// depending on which context the OnPropertyCallback method was called from.
        /// </summary>
        /// <param name="SenderSymbol"></param>
        /// <param name="Data"></param>
        /// <param name="InvocationValue"></param>
        /// <param name="bIsRamp"></param>
        /// 
        public void OnPropertyCallback_OnOff(BaseCmSymbol SenderSymbol, PreflightData Data, object InvocationValue, bool bIsRamp)
        {
            // This variant expects InvocationValue to already be an OnOffState. A null value is
            // ignored and writes nothing.
            if (InvocationValue == null)
            {
                return;
            }
            // Any value other than On is logged as "Off".
            OnOffState UserCtrlValue = (OnOffState)InvocationValue;

            string sAuditMessage = String.Format("{0}={1}",
       m_IntProperty.Name, UserCtrlValue == OnOffState.On ? "On" : "Off");
            m_ParentDevice.AuditMessage(AuditLevel.Customized, sAuditMessage);

            GC7890Toolbox.PropertyReflector<OnOffState> reflx = new GC7890Toolbox.PropertyReflector<OnOffState>();
            lock (m_ReflectionStringAccessMutex)
            {
                reflx.AssignPropertyValueByReflection(m_sReflectionPropertyAssignmentQualifier, Data, UserCtrlValue);
            }
        }
    }
}
