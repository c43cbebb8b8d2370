/*
 * Exposes one shared UnitConversion instance through static methods, so callers can look up unit
 * names and convert values without creating their own converter. Every method passes its arguments
 * unchanged to the instance method of the same name and returns that result. The class keeps no
 * state besides that instance.
 */
using System;
using System.Linq;
using UnitConversion = CmHelpers.UnitConversion;

namespace CmHelpers
{
    public class UnitConversionEx
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by every static method below. Any
        /// state it holds is seen by all callers, and no locking is added around it.
        /// </summary>
        private static UnitConversion unitConv = new UnitConversion();

        static public string PhysUnitName(UnitConversion.PhysUnitEnum eDim)
        {
            return unitConv.PhysUnitName(eDim);
        }

        static public string PhysUnitLatin(UnitConversion.PhysUnitEnum eDim)
        {
            return unitConv.PhysUnitLatin(eDim);
        }

        static public UnitConversion.PhysUnitEnum PhysUnitBase(UnitConversion.PhysUnitEnum eDim)
        {
            return unitConv.PhysUnitBase(eDim);
        }

        static public UnitConversion.PhysUnitEnum PhysUnitFindName(string name)
        {
            return unitConv.PhysUnitFindName(name);
        }

        static public UnitConversion.PhysUnitEnum PhysUnitFindLatin(string name)
        {
            return unitConv.PhysUnitFindLatin(name);
        }

        static public double PhysUnitConvertToBase(UnitConversion.PhysUnitEnum eDim, double value)
        {
            return unitConv.PhysUnitConvertToBase(eDim, value);
        }

        static public double PhysUnitConvertFromBase(UnitConversion.PhysUnitEnum eDim, double value)
        {
            return unitConv.PhysUnitConvertFromBase(eDim, value);
        }

        /// <summary>
        /// Forwards the arguments in the order received, so from and to keep their positions in the
        /// underlying call.
        /// </summary>
        static public double PhysUnitConvert(UnitConversion.PhysUnitEnum from, UnitConversion.PhysUnitEnum to, double value)
        {
            return unitConv.PhysUnitConvert(from, to, value);
        }

        static public double PhysUnitConvertToBaseDiff(UnitConversion.PhysUnitEnum eDim, double value)
        {
            return unitConv.PhysUnitConvertToBaseDiff(eDim, value);
        }

        static public double PhysUnitConvertFromBaseDiff(UnitConversion.PhysUnitEnum eDim, double value)
        {
            return unitConv.PhysUnitConvertFromBaseDiff(eDim, value);
        }

        /// <summary>
        /// Forwards to the Diff method rather than to PhysUnitConvert. Callers choose between the
        /// two, since this class never picks one for them.
        /// </summary>
        static public double PhysUnitConvertDiff(UnitConversion.PhysUnitEnum from, UnitConversion.PhysUnitEnum to, double value)
        {
            return unitConv.PhysUnitConvertDiff(from, to, value);
        }

        /// <summary>
        /// Returns the instance's answer as it is. The conversion methods above never call it
        /// first, so any check must be made by the caller.
        /// </summary>
        static public Boolean PhysUnitIsConvertible(UnitConversion.PhysUnitEnum from, UnitConversion.PhysUnitEnum to)
        {
            return unitConv.PhysUnitIsConvertible(from, to);
        }
    }
}
