/*
 * Pressure units; psi comes first, so it is the default value.
 */
namespace Mivotor.Torrerix.DDK.IC.Common
{
    public enum PressureUnitType
    {
        psi,
        MPa,
        bar,
        ATM,
        mmHg
    }
}
