/*
 * Lists trend functions and declares a delegate that maps one double to another.
 */
using Mivotor.Torrerix.DDK;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    public enum TrendFunction
    {
        /// <summary>
        /// Set to -1, so TimeZero is 0 and the later members count up from it.
        /// </summary>
        Nothing = -1,
        TimeZero,
        ProgramStart,
        AcqOn,
        AcqOff,
    }

    public delegate double UnitConverter(double value);
}
