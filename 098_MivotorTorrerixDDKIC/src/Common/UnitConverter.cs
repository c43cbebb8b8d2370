/*
 * Delegate mapping one double to another for unit conversion.
 */
namespace Mivotor.Torrerix.DDK.IC.Common
{
    public delegate double UnitConverter(double value);
}
