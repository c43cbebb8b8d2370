/*
 * Exposes a pressure control mode as an enumeration symbol whose range and entries come from the
 * mode list given at construction. Reading takes a PressureControlModeID from the status object by
 * reflection and returns it as an int; sending casts the int back to PressureControlModeID and
 * assigns it into the run data.
 */
using Agilent.Analytical.WS7890.Client;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using GC7890Client;
using GC7890Helper;
using GC7890Toolbox;
using System;
using System.Collections.Generic;

namespace GC7890Driver
{
    internal class CmModeSymbol : CmEnumSymbol
    {
        /// <summary>
        /// Min, max, friendly names and values are all derived from the same mode list, and no unit
        /// is set.
        /// </summary>
        public CmModeSymbol(IDDK ddk, IDevice ParentDevice, StandardPropertyID? StandardPropID, string sDeviceName, string sHelpString, List<PressureControlModeID> modeList)
            : base(ddk, ParentDevice, StandardPropID, sDeviceName, sHelpString, 
                   GC7890ModeEnumHelper.GetMinValue(modeList), GC7890ModeEnumHelper.GetMaxValue(modeList), null, 
                   GC7890ModeEnumHelper.GetFriendlyNames(modeList), GC7890ModeEnumHelper.GetValues(modeList))
        {
        }

        protected override Nullable<int> ReadValueFromMethod(object GCStatus)
        {
            try
            {
                // Any failure while reading is reported as null, meaning no value.
                return (int)(new PropertyReflector<PressureControlModeID>()).GetPropertyValueByReflection(m_sReflectionPropertyUpdateQualifier, GCStatus);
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
                // The int maps straight onto PressureControlModeID; any exception while assigning
                // yields false.
                PressureControlModeID GCValue = (PressureControlModeID)NewValueInDriverUnits;
                return (new PropertyReflector<PressureControlModeID>()).AssignPropertyValueByReflection(m_sReflectionPropertyAssignmentQualifier, Data, GCValue);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
