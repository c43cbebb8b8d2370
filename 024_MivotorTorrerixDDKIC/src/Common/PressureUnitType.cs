/*
 * Lists five pressure units; psi, value zero, is the default.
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
