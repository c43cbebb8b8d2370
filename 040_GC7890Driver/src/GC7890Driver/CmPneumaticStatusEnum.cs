/*
 * Read-only enum symbol for pneumatic status, with a 0 to 6 range and names and values taken from
 * PneumaticStatus. Reading fetches a PneumaticState at the update path and returns its int value,
 * and any exception gives null. Writing always throws.
 */
using System;

using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

using GC7890Helper;
using Agilent.Analytical.WS7890.Client;

using GC7890Toolbox;


namespace GC7890Driver
{
    class CmPneumaticStatusEnum : CmEnumSymbol
    {
        public CmPneumaticStatusEnum(IDDK ddk, IDevice ParentDevice, string sPropName, string sHelpString) : base(ddk, ParentDevice, null, sPropName, sHelpString, 0, 6, null, Enum.GetNames(typeof(PneumaticStatus)), Enum.GetValues(typeof(PneumaticStatus)))
        {
            
        }
        protected override int? ReadValueFromMethod(object GCStatus)
        {
            try
            {
                PropertyReflector<PneumaticState> Reflector = new PropertyReflector<PneumaticState>();
                return (int)Reflector.GetPropertyValueByReflection(m_sReflectionPropertyUpdateQualifier, GCStatus);                
            }
            catch (System.Exception e)
            {
                return null;
            }
        }
        /// <summary>
        /// Any call throws System.Exception, so this symbol cannot take part in method assignment.
        /// </summary>
        protected override bool SendValueToMethod(PreflightData Data, int NewValueInDriverUnits)
        {            
            // this symbol is read-only
            throw new System.Exception("Not implemented : Should be read-only");
        }
    }
}
