/*
 * Keys for shared display strings such as connection states, on and off, yes and no, and device
 * details; members take implicit values from 0 in declaration order, so inserting one shifts every
 * later value.
 */
namespace Mivotor.Torrerix.DDK.IC.Common
{
    public enum CommonStringId
    {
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
