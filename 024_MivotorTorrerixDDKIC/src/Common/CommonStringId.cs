using Mivotor.Torrerix.DDK;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    /// <summary>
    /// Strings used in IDS
    /// IMPORTANT: DO NOT CHANGE THE ORDER OR ANY VALUE!
    /// </summary>
    public enum CommonStringId
    {
        /// <summary>
        /// Each member's number is its position, starting at AcqOn = 0; new identifiers belong
        /// after PgmStart so earlier numbers never shift.
        /// </summary>
        AcqOn,
        AcqOff,
        Analog_Out,
        Closed,
        Connected,
        ConnectMode,
        DemoFileName,
        DeviceType,
        Disconnected,
        Duration,
        False,
        FirmwareVersion,
        Function,
        Mode,
        ModelVariant,
        No,
        None,
        On,
        Off,
        Open,
        OperatingMode,
        Pressure,
        Prime,
        PumpDeviceName,
        SetSerialNo,
        Status,
        State,
        Simulation,
        True,
        Yes,
        System,
        PgmStart,
    }
}
