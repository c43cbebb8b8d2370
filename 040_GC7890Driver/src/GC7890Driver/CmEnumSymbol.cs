/*
 * Exposes a GC setting whose values come from a fixed set of named integers as an integer symbol
 * with those names attached, leaving the actual read from the GC status object and the write into
 * preflight data to subclasses through ReadValueFromMethod and SendValueToMethod. Status polling
 * flows through UpdateSymbolValue, which converts driver units to symbol units. Method transfer
 * and dependency callbacks flow the other way, converting symbol units back to driver units before
 * the subclass writes them. Every call into the two subclass hooks happens under the shared
 * reflection mutex.
 */
using System;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using GC7890Toolbox;
using GC7890Helper;
using GC7890Client;
using System.Collections.Generic;

namespace GC7890Driver
{
    internal abstract class CmEnumSymbol : CmIntSymbol
    {
        /// <summary>
        /// Raised from UpdateSymbolValue with the property and the value in symbol units, only when
        /// the read value changed, and before the property itself is updated.
        /// </summary>
        public event PropertyUpdated OnPropertyUpdated;
        
        /// <summary>
        /// Returns the raw value in driver units, or null when nothing usable was read; a null
        /// result leaves the symbol untouched.
        /// </summary>
        protected abstract int? ReadValueFromMethod(object GCStatus);
        /// <summary>
        /// Receives a value already converted to driver units; every caller in this class ignores
        /// the returned flag.
        /// </summary>
        protected abstract bool SendValueToMethod(PreflightData Data, int NewValueInDriverUnits);

        /// <summary>
        /// The enum type's member names and values become the symbol's named values, paired by
        /// position as Enum.GetNames and Enum.GetValues return them.
        /// </summary>
        public CmEnumSymbol(IDDK ddk, IDevice ParentDevice, StandardPropertyID? StandardPropID, string sDeviceName, string sHelpString, int Min, int Max, string sSymbolUnit, Type enumType)
            : base(ddk, ParentDevice, StandardPropID, sDeviceName, sHelpString, Min, Max, sSymbolUnit, Enum.GetNames(enumType), Enum.GetValues(enumType))
        { }
        public CmEnumSymbol(IDDK ddk, IStruct ParentStruct, StandardPropertyID? StandardPropID, string sDeviceName, string sHelpString, int Min, int Max, string sSymbolUnit, Type enumType)
            : base(ddk, ParentStruct, StandardPropID, sDeviceName, sHelpString, Min, Max, sSymbolUnit, Enum.GetNames(enumType), Enum.GetValues(enumType))
        { }
        /// <summary>
        /// Takes explicit name and value arrays for sets not backed by an enum; both arrays are
        /// passed to the base unchanged.
        /// </summary>
        public CmEnumSymbol(IDDK ddk, IDevice ParentDevice, StandardPropertyID? StandardPropID, string sDeviceName, string sHelpString, int Min, int Max, string sSymbolUnit, string[] sNamedNames, Array sNamedValues)
            : base(ddk, ParentDevice, StandardPropID, sDeviceName, sHelpString, Min, Max, sSymbolUnit, sNamedNames, sNamedValues)
        { }
        public CmEnumSymbol(IDDK ddk, IStruct ParentStruct, StandardPropertyID? StandardPropID, string sDeviceName, string sHelpString, int Min, int Max, string sSymbolUnit, string[] sNamedNames, Array sNamedValues)
            : base(ddk, ParentStruct, StandardPropID, sDeviceName, sHelpString, Min, Max, sSymbolUnit, sNamedNames, sNamedValues)
        { }

        public override void CustomizeSymbol(AuditLevel level)
        {
            m_IntProperty.AuditLevel = level;
        }

        public override void CustomizeSymbol(bool bWritable)
        {
            m_IntProperty.Writeable = bWritable;
        }

        /// <summary>
        /// Returns false only when the argument check fails; a null read or an unchanged value
        /// still returns true. Example: with 2 cached, reading 2 does nothing, while reading 3
        /// caches 3, converts it, notifies subscribers and updates the property.
        /// </summary>
        public override bool UpdateSymbolValue(object GCStatusInformation)
        {
            int? newState;

            lock (m_ReflectionStringAccessMutex)
            {
                if (!CheckArgsFor_UpdateSymbolValue(GCStatusInformation))
                {
                    return false;
                }
                newState = ReadValueFromMethod(GCStatusInformation);
            }

            if (newState.HasValue)
            {
                // An empty cache counts as a change.
                if (!m_CurrentValue.HasValue || m_CurrentValue.Value != newState.Value)
                {
                    m_CurrentValue = newState;

                    // The cast below truncates toward zero, so a conversion yielding 2.9 is
                    // reported as 2.
                    double convertedValue = UnitConverter.ConvertValue(
                        Convert.ToDouble(newState), m_sDriverUnit, m_sSymbolUnit);
                    if (OnPropertyUpdated != null)
                    {
                        OnPropertyUpdated(m_IntProperty, (int)convertedValue);
                    }

                    m_IntProperty.Update((int)convertedValue);
                }
            }

            return true;
        }

        /// <summary>
        /// Handles every assignment step for this property in the run context rather than only the
        /// first, so several matching steps each send their value; returns false only when the
        /// argument check fails.
        /// </summary>
        public override bool OnTransferPreflightToRun_PropertyAssignment(PreflightData Data)
        {
            lock (m_ReflectionStringAccessMutex)
            {
                if (!CheckArgsFor_OnTransferPreflightToRun_PropertyAssignment(Data))
                {
                    return false;
                }

                foreach (IProgramStep step in Data.PreflightEventArguments.RunContext.ProgramSteps)
                {
                    IPropertyAssignmentStep asstStep = step as IPropertyAssignmentStep;
                    if (asstStep != null)
                    {
                        if (asstStep.Property == m_IntProperty)
                        {
                            // The step's value is in symbol units; it is converted to driver units
                            // and truncated to int before sending.
                            int desiredValue = (int)UnitConverter.ConvertValue(
                                (asstStep.Value as IIntPropertyValue).Value.Value,
                                m_sSymbolUnit, m_sDriverUnit);
                            SendValueToMethod(Data, desiredValue);
                            SetOldValueNullIfNeeded(desiredValue);
                            // Dependent symbols are notified only after this symbol's value has
                            // been sent.
                            InvokeDependendPropertyCallbacks(Data, false);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Called when a symbol this one depends on changes. An explicit invocation value is used
        /// as is; otherwise the sender's value is looked up in the run context, falling back to 0
        /// when it has none.
        /// </summary>
        public override void OnPropertyCallback(BaseCmSymbol SenderSymbol, PreflightData Data, object InvocationValue, bool bIsRamp)
        {
            int intInvocationValue = 0;
            if (InvocationValue == null)
            {
                // The sender must be an integer symbol here, because its property is the lookup
                // key.
                IIntProperty senderProperty = (SenderSymbol as CmIntSymbol).IntProperty;
                intInvocationValue = Preflighting.GetValue(Data.PreflightEventArguments.RunContext, senderProperty).GetValueOrDefault();
            }
            else
            {
                intInvocationValue = (int)InvocationValue;
            }

            // The audit text pairs the property name with the friendly name of the value before
            // unit conversion.
            string message = string.Format("{0}={1}", IntProperty.Name, GetFriendlyName(intInvocationValue));
            m_ParentDevice.AuditMessage(AuditLevel.Informational, message);

            int convertedValue = (int)UnitConverter.ConvertValue((double)intInvocationValue, m_sSymbolUnit, m_sDriverUnit);

            // Only the send is locked; the audit and conversion above run outside the mutex.
            lock (m_ReflectionStringAccessMutex)
            {
                SendValueToMethod(Data, convertedValue);
            }
        }
    }
}
