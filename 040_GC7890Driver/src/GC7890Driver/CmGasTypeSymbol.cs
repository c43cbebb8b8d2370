/*
 * Exposes a gas type as an enumeration symbol whose range and entries come from the gas ID list
 * given at construction. Reading takes the GasID from the status object by reflection and returns
 * it as an int; sending casts the int back to GasID and assigns it into the run data.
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
    internal class CmGasTypeSymbol : CmEnumSymbol
    {
        /// <summary>
        /// Min, max, friendly names and values are all derived from the same gas ID list, and no
        /// unit is set.
        /// </summary>
        public CmGasTypeSymbol(IDDK ddk, IDevice ParentDevice, StandardPropertyID? StandardPropID, string sDeviceName, string sHelpString, List<Agilent.Analytical.WS7890.Client.GasID> gasIDList)
            : base(ddk, ParentDevice, StandardPropID, sDeviceName, sHelpString, 
                   GC7890GasIdEnumHelper.GetMinValue(gasIDList), GC7890GasIdEnumHelper.GetMaxValue(gasIDList), null, 
                   GC7890GasIdEnumHelper.GetFriendlyNames(gasIDList), GC7890GasIdEnumHelper.GetValues(gasIDList))
        {
        }

        protected override Nullable<int> ReadValueFromMethod(object GCStatus)
        {
            try
            {
                // Any failure while reading is reported as null, meaning no value.
                return (int)(new PropertyReflector<GasID>()).GetPropertyValueByReflection(m_sReflectionPropertyUpdateQualifier, GCStatus);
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
                // The int maps straight onto the GasID enum; a failed assignment or exception
                // yields false.
                GasID GCValue = (GasID)NewValueInDriverUnits;
                return (new PropertyReflector<GasID>()).AssignPropertyValueByReflection(m_sReflectionPropertyAssignmentQualifier, Data, GCValue);

            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
