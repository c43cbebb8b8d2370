/*
 * Trend functions; Nothing is -1, so TimeZero takes value 0.
 */
namespace Mivotor.Torrerix.DDK.IC.Common
{
    public enum TrendFunction
    {
        Nothing = -1,
        TimeZero,
        ProgramStart,
        AcqOn,
        AcqOff
    }
}
