/*
 * Pressure ceilings in psi; Psi3000 is value 0, the default.
 */
namespace Mivotor.Torrerix.DDK.IC.Common
{
    public enum PressureUpperLimit
    {
        Psi3000,
        Psi5000,
        Psi6000
    }
}
