/*
 * Exposes a pneumatic connection as an enumeration symbol with caller-supplied limits, names and
 * values and an empty unit. Reading takes a PneumaticConnectionEnum from the status object by
 * reflection and returns it as an int; sending casts the int back and assigns it into the run
 * data.
 */
using Agilent.Analytical.WS7890.Client;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using GC7890Client;
using GC7890Helper;
using GC7890Toolbox;
using System;

namespace GC7890Driver
{
    internal class CmPneumaticConnectionSymbol : CmEnumSymbol
    {
        /// <summary>
        /// Names and values are parallel arrays supplied by the caller, unlike the list-driven
        /// enumeration symbols.
        /// </summary>
        public CmPneumaticConnectionSymbol(IDDK ddk, IDevice ParentDevice, StandardPropertyID? StandardPropID, string sDeviceName, string sHelpString, int Min, int Max, string[] sNamedNames, int[] NamedValues)
            : base(ddk, ParentDevice, StandardPropID, sDeviceName, sHelpString, 
                   Min, Max, string.Empty, sNamedNames, NamedValues)
        {
        }

        protected override Nullable<int> ReadValueFromMethod(object GCStatus)
        {
            try
            {
                // Any failure while reading is reported as null, meaning no value.
                return (int)(new PropertyReflector<PneumaticConnectionEnum>()).GetPropertyValueByReflection(m_sReflectionPropertyUpdateQualifier, GCStatus);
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
                // The int maps straight onto PneumaticConnectionEnum; any exception while
                // assigning yields false.
                PneumaticConnectionEnum GCValue = (PneumaticConnectionEnum)NewValueInDriverUnits;
                return (new PropertyReflector<PneumaticConnectionEnum>()).AssignPropertyValueByReflection(m_sReflectionPropertyAssignmentQualifier, Data, GCValue);
                
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
