namespace LorraTix.ELSD.Master.Common
{
    /// <summary>
    /// The command byte of a frame to the detector (83, command, value, checksum).
    /// </summary>
    public enum Commands : byte
    {
        /// <summary>Value 1: the computer holds the link; 0: it lets it go.</summary>
        StillInUse = 0x01,
        /// <summary>Value 255: the next status blocks carry the firmware version.</summary>
        FirmwareRequest = 0x02,
        /// <summary>Value n: the next status blocks carry auxiliary channel n (0: gas pressure).</summary>
        CMD_AUX_READ = 0x03,
        CMD_SC_SETPOINT = 0x10,
        CMD_DT_SETPOINT = 0x11,
        CMD_OC_SETPOINT = 0x12,
        CMD_ET_SETPOINT = 0x13,
        CMD_CONTROL_LASER = 0x20,
        CMD_CONTROL_GAS = 0x21,
        CMD_CONTROL_BEEPER = 0x22,
        CMD_CONTROL_MODE = 0x23,
        CMD_LASER_POT = 0x24,
        CMD_AUTOZERO = 0x30,
        CMD_FILTER_TYPE = 0x31,
        CMD_FILTER_WEIGHT = 0x32,
        CMD_SET_GAIN = 0x33,
        CMD_SET_FS = 0x34,
        CMD_CALIBRATION_FACTOR = 0x35,
        CMD_SET_CURRENT_INDEX = 0x36,
    }
}
