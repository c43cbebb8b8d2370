/*
 * Pump run modes with a change delegate, and the module's operating modes.
 */
namespace Mivotor.Torrerix.DDK.IC.Common
{
    public enum PumpMode
    {
        Off,
        On,
        Prime
    }
    public delegate void PumpModeChanged(PumpMode newMode);

    public enum OperatingMode
    {
        DirectControl,
        Diagnostic,
        Calibration
    }
}
