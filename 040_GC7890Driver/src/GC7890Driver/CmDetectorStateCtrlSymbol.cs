/*
 * Maps a detector's setpoint state in the GC method to a two-value on/off symbol whose "on" state
 * depends on the detector type. NPD and NPDB treat AdjustOffset as on, and FPD and FPD2 treat On
 * as on. Reading converts the state at the update path to 0 or 1. Writing converts 0 or 1 back to
 * the matching state at the assignment path.
 */
using System;

using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

using GC7890Helper;
using Agilent.Analytical.WS7890.Client;

using GC7890Toolbox;


namespace GC7890Driver
{
    class CmDetectorStateCtrlSymbol : CmEnumSymbol
    {
        /// <summary>
        /// Decides which method state counts as 1, both when reading and when writing.
        /// </summary>
        DeviceTypeID m_DetectorType;

        public CmDetectorStateCtrlSymbol(IDDK ddk, IDevice ParentDevice, string sPropName, string sHelpString, DeviceTypeID typeID, Type enumType) :
            base(ddk, ParentDevice, null, sPropName, sHelpString, 0, 1, null, Enum.GetNames(enumType), Enum.GetValues(enumType))
        {
            m_DetectorType = typeID;
        }
        /// <summary>
        /// Off gives 0 for any detector type. A state that does not fit the type, such as On on an
        /// NPD, returns null. Any other detector type, or any exception, also returns null.
        /// </summary>
        protected override int? ReadValueFromMethod(object GCStatus)
        {
            try
            {
                PropertyReflector<MethodGCDetectorSetpointsState> Reflector = new PropertyReflector<MethodGCDetectorSetpointsState>();
                MethodGCDetectorSetpointsState ReadState = Reflector.GetPropertyValueByReflection(m_sReflectionPropertyUpdateQualifier, GCStatus);

                if (ReadState == MethodGCDetectorSetpointsState.Off)
                    return 0;
                if ((ReadState == MethodGCDetectorSetpointsState.AdjustOffset) &&
                    ((m_DetectorType == DeviceTypeID.NPDB) || (m_DetectorType == DeviceTypeID.NPD)))
                    return 1;
                if ((ReadState == MethodGCDetectorSetpointsState.On) &&
                    ((m_DetectorType == DeviceTypeID.FPD2) || (m_DetectorType == DeviceTypeID.FPD)))
                    return 1;

                return null;
            }
            catch (System.Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// 0 writes Off. 1 writes AdjustOffset for NPD or NPDB and On for FPD or FPD2. Other
        /// values, or 1 on any other detector type, leave NewValue null, so the method returns
        /// false without writing.
        /// </summary>
        protected override bool SendValueToMethod(PreflightData Data, int NewValueInDriverUnits)
        {
            try
            {
                MethodGCDetectorSetpointsState? NewValue = null;
                switch (NewValueInDriverUnits)
                {
                    case 0:
                        NewValue = MethodGCDetectorSetpointsState.Off;
                        break;
                    case 1:
                        {
                            switch (m_DetectorType)
                            {
                                case DeviceTypeID.NPD:
                                case DeviceTypeID.NPDB:
                                    NewValue = MethodGCDetectorSetpointsState.AdjustOffset;
                                    break;
                                case DeviceTypeID.FPD:
                                case DeviceTypeID.FPD2:
                                    NewValue = MethodGCDetectorSetpointsState.On;
                                    break;
                            }
                        }
                        break;
                    default:
                        break;
                }
                if (NewValue != null)
                {
                    PropertyReflector<MethodGCDetectorSetpointsState> Reflector = new PropertyReflector<MethodGCDetectorSetpointsState>();
                    return Reflector.AssignPropertyValueByReflection(m_sReflectionPropertyAssignmentQualifier, Data, NewValue.Value);
                }
                return false;
            }
            catch (System.Exception e)
            {
                return false;
            }
        }
    }
}
