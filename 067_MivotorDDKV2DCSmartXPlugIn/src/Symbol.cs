/*
 * Names of symbol children. Callers join them to a device name with a dot, so Cube1_TC plus
 * AcquireExclusiveAccess becomes "Cube1_TC.AcquireExclusiveAccess", as SharedDeviceTask does.
 */
namespace Mivotor.DDK.V2.DC.SmartXPlugIn
{
    static class Symbol
    {
        public const string Cube1_TC = "Cube1_TC";
        public const string Cube2_TC = "Cube2_TC";
        public const string TemperatureSet = "TemperatureSet";
        public const string TemperatureState = "TemperatureState";
        public const string ReadyTempDelta = "ReadyTempDelta";
        public const string Mode = "Mode";
        public const string FanOnStatus = "FanOnStatus";
        public const string HeatsinkTemperature = "HeatsinkTemperature";
        public const string AcquireExclusiveAccess = "AcquireExclusiveAccess";
        public const string ReleaseExclusiveAccess = "ReleaseExclusiveAccess";
        public const string Wait = "Wait";
    }
}
