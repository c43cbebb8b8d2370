using Agilent.Analytical.WS7890.Client;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using GC7890Client;
using GC7890Helper;
using GC7890Toolbox;
using System;

namespace GC7890Driver
{
    /// <summary>
    /// Exposes the column flow mode as two control modes, PressureCtrl (0) and FlowCtrl (1).
    /// </summary>
    internal class CmColumnFlowModeSymbol : CmEnumSymbol
    {
        public enum ControlMode { PressureCtrl = 0, FlowCtrl }

        /// <summary>
        /// Names and values come from enumType, which should match the ControlMode values that this
        /// class reads and writes.
        /// </summary>
        public CmColumnFlowModeSymbol(IDDK ddk, IDevice ParentDevice, StandardPropertyID? StandardPropID, string sDeviceName, string sHelpString, int Min, int Max, string sSymbolUnit, Type enumType)
            : base(ddk, ParentDevice, StandardPropID, sDeviceName, sHelpString, 
                   Min, Max, sSymbolUnit, Enum.GetNames(enumType), Enum.GetValues(enumType))
        {
        }

        protected override Nullable<int> ReadValueFromMethod(object GCStatus)
        {
            try
            {
                ColumnFlowModeEnum currentFlowMode = (new PropertyReflector<ColumnFlowModeEnum>()).GetPropertyValueByReflection(m_sReflectionPropertyUpdateQualifier, GCStatus);
                // The four instrument modes collapse into two. For example, Constant and
                // ConstantEPC both read as PressureCtrl.
                switch (currentFlowMode)
                {
                    case ColumnFlowModeEnum.Constant:
                    case ColumnFlowModeEnum.ConstantEPC:
                        return (int)ControlMode.PressureCtrl;
                    case ColumnFlowModeEnum.Ramp:
                    case ColumnFlowModeEnum.RampEPC:
                        return (int)ControlMode.FlowCtrl;
                    // None and any unknown mode read as PressureCtrl.
                    case ColumnFlowModeEnum.None:
                    default:
                        return (int)ControlMode.PressureCtrl;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        protected override bool SendValueToMethod(PreflightData Data, int NewValueInDriverUnits)
        {
            try
            {
                // Change control mode only in manual runs
                // Reason: Constant Ramping parameter needs correct PCM and we want an acquisition specific method.
                // Currently (Chromeleon 6.80) there is no way to set the PCM only in the processing and get back to the 
                // original setting after the run.
                if (Data.PreflightEventArguments.RunContext.IsManual)
                {
                    // Writing always picks the non-EPC variant. 0 becomes Constant and any other
                    // value becomes Ramp.
                    ColumnFlowModeEnum GCValue = (NewValueInDriverUnits == (int)ControlMode.PressureCtrl) ? ColumnFlowModeEnum.Constant : ColumnFlowModeEnum.Ramp;
                    return (new PropertyReflector<ColumnFlowModeEnum>()).AssignPropertyValueByReflection(m_sReflectionPropertyAssignmentQualifier, Data, GCValue);
                }
                else
                {
                    // Outside manual runs, nothing is written, yet true is returned so the
                    // assignment still counts as successful.
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        // OnPropertyCallback for the ColumnSetter1_Mode_Symbol
        // PPC1.Mode_Symbol needs to call the column set function with the changed Ramping mode (Press or Flow)
        // This property callback method requires the column set address string and will return the new value
        // to the correct place.
        public void OnPropertyCallback_SwitchToFlowOrPressureCtrl(BaseCmSymbol SenderSymbol, PreflightData Data, object InvocationValue, bool bIsRamp)
        {
            if (InvocationValue == null)
            {
                return;
            }
            // InvocationValue must unbox to ControlMode. A null value is ignored.
            CmColumnFlowModeSymbol.ControlMode UserCtrlValue = (CmColumnFlowModeSymbol.ControlMode)InvocationValue;

            // Change PCM from FlowCtrl -> ConstEPCCtrl and vice versa
            ColumnFlowModeEnum GCValue;
            if (UserCtrlValue == CmColumnFlowModeSymbol.ControlMode.PressureCtrl)
            {
                // In a ramped evaluation the EPC variant of the mode is written.
                GCValue = bIsRamp ? ColumnFlowModeEnum.ConstantEPC : ColumnFlowModeEnum.Constant;
            }
            else // FlowCtrl
            {
                GCValue = bIsRamp ? ColumnFlowModeEnum.RampEPC : ColumnFlowModeEnum.Ramp;
            }

            // Add the Property value showing the changed value into the acquired data as message event.
            string sAuditMessage = String.Format("{0}={1}",
                m_IntProperty.Name, UserCtrlValue.ToString());
            m_ParentDevice.AuditMessage(AuditLevel.Customized, sAuditMessage);

            PropertyReflector<ColumnFlowModeEnum> reflx = new PropertyReflector<ColumnFlowModeEnum>();
            // This write does not take m_ReflectionStringAccessMutex, unlike the other callback
            // writes.
            reflx.AssignPropertyValueByReflection(m_sReflectionPropertyAssignmentQualifier, Data, GCValue);            
        }
    }
}
