/*
 * Lets a PhysicalUnits.Unit be asked directly whether it converts to another unit, or convert a
 * value, by passing both units unchanged to the PhysicalUnits methods.
 */
using Mivotor.Common;

namespace Mivotor.Torrerix.Common.DataTypes
{
    /// <summary>The conversions of <see cref="PhysicalUnits"/> called on a unit.</summary>
    public static class UnitExtensions
    {
        public static bool IsConvertible(this PhysicalUnits.Unit from, PhysicalUnits.Unit to)
        {
            return PhysicalUnits.IsConvertible(from, to);
        }

        public static double Convert(this PhysicalUnits.Unit from, PhysicalUnits.Unit to, double value)
        {
            return PhysicalUnits.Convert(from, to, value);
        }
    }
}
