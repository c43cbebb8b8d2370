namespace LorraTix.ELSD.Master.Common
{
    /// <summary>
    /// The models; the 1300 and the 1400 are one kind (no exhaust tube).
    /// </summary>
    public enum DetectorType
    {
        Elsd1400,
        Elsd2300,
        ELSD1300 = Elsd1400,
        ELSD2300 = Elsd2300,
    }

    /// <summary>
    /// The operation mode bit of the device's status.
    /// </summary>
    public enum OperationMode
    {
        Standby,
        Run,
        AcquireMode = Run,
    }

    /// <summary>
    /// The filter type bit of the device's status.
    /// </summary>
    public enum FilterType
    {
        Standard,
        BaselineTracking,
    }

    /// <summary>
    /// The gain as the driver sets it (the device reports large gain as 1).
    /// </summary>
    public enum Gain
    {
        DriverLargeGain,
        DriverSmallGain,
    }

    public static class LorraTixDeviceEnums
    {
        /// <summary>
        /// The pressure units the driver shows the gas pressure in.
        /// </summary>
        public static readonly string[] SupportedPressureUnits = { "psi", "bar", "kPa" };
    }
}
