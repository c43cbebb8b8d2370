/*
 * Enumerates three operating modes; DirectControl, value zero, is the default.
 */
using Mivotor.Torrerix.DDK;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    public enum OperatingMode
    {
        DirectControl,
        Diagnostic,
        Calibration,
    }
}
