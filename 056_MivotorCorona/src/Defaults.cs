/*
 * Holds compile-time integer constants for nominal temperatures, output voltage, offset and Cad
 * gain and filter settings.
 */
namespace Mivotor.Corona {
    public static class Defaults {
        public const int TemperatureNominal = 32;
        public const int NebulizerTemperatureNominal = 30;
        public const int OutputVoltage = 3;
        public const int Offset = 0;
        public const int CadGainRange = 15;
        public const int CadFilter = 0;
        public const int CadRSFilter = 3;
    }
}
