/*
 * Device and driver error codes. Positive values are hardware codes grouped by subsystem, mostly
 * at 0x10 steps from 0x5A up to 0xDF, so all of them fit in a byte. Negative values are
 * driver-side conditions from -1 down to -0x6A. Name attributes supply display text, and members
 * without one, such as the flash errors, have none.
 */
using System.ComponentModel;
using Brimerel.galnovel.Common;

namespace LorraTix.ELSD.Master.DriverCore.ErrorHandling
{
    public enum ErrorCode
    {
        NoError = 0x00,
        
        FlashAccessError = 0x1A,
        /// <summary>
        /// Members without an explicit value count up from the one before, so FlashIsBlank is 0x1B
        /// and FlashChecksumError 0x1C; likewise DtTemperatureControlError is 0x6C.
        /// </summary>
        FlashIsBlank,
        FlashChecksumError,
        [Name("SC temperature sensor is open")]
        ScTemperatureSensorIsOpen = 0x5A,
        [Name("SC temperature sensor is shorted")]
        ScTemperatureSensorIsShorted,
        [Name("SC temperature control")]
        ScTemperatureControlError,
        [Name("DT temperature sensor is open")]
        DtTemperatureSensorIsOpen = 0x6A,
        [Name("DT temperature sensor is shorted")]
        DtTemperatureSensorIsShorted,
        [Name("DT temperature control")]
        DtTemperatureControlError,
        [Name("OC temperature sensor is open")]
        OcTemperatureSensorIsOpen = 0x7A,
        [Name("OC temperature sensor is shorted")]
        OcTemperatureSensorIsShorted,
        [Name("OC temperature control")]
        OcTemperatureControlError,
        [Name("ET temperature sensor is open")]
        EtTemperatureSensorIsOpen = 0x8A,
        [Name("ET temperature sensor is shorted")]
        EtTemperatureSensorIsShorted,
        [Name("ET temperature control")]
        EtTemperatureControlError,
        [Name("A2D Error")]
        A2DError = 0x9A,
        [Name("Laser is turned off")]
        LaserIsTurnedOff = 0xAA,
        LaserIsTurnedOn,
        [Name("+5V is too low")]
        Plus5VIsTooLow = 0xBA,
        [Name("+5V is too high")]
        Plus5VIsTooHigh,
        [Name("-5V is too low")]
        Minus5VIisTooLow = 0xCA,
        [Name("-5V is too high")]
        Minus5VIsTooHigh,
        /// <summary>
        /// Only this member also carries a Description and IsFullDescription, and its text pairs
        /// the error with a corrective action.
        /// </summary>
        [Name("Filter gate opened too long")]
        [Description("Hardware error occurred: Filter gate opened too long. In order to resolve the issue please execute an autozero.")]
        [IsFullDescription]
        FilterGateOpenedTooLong = 0xDA,
        [Name("Interrupt rate of the A/D convert is too fast")]
        InterruptRateOfAdConvertIsTooFast = 0xDF,
        /// <summary>
        /// -1 sits apart from the driver codes, which start at -0x64, that is -100.
        /// </summary>
        [Name("Unknown")]
        HardwareUnknown = -1,

        Connection = -0x64,
        [Name("Laser number is lower than 20")]
        LaserNumberAbort = -0x65,
        [Name("Laser number is lower than 50")]
        LaserNumberWarning = -0x66,
        [Name("Gas Valve closed while acquisition")]
        GasValveClosedWhileAcquisition = -0x67,
        [Name("Pressure is under the limit")]
        PressureBeyondLimit = -0x68,
        [Name("Laser is off while acquisition")]
        LaserOffWhileAcquisition = -0x69,
        [Name("Temperature above the maximum limit")]
        TemperatureAboveTheLimit = -0x6A
    }
}
