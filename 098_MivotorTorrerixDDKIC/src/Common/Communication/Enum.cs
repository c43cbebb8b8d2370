/*
 * Defines driver error severities, firmware download command codes and firmware error severities.
 */
namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    public enum DriverErrorLevel
    {
        /// <summary>
        /// Service is -64, below Ignore at 0; later members count up from Ignore, so Message is 1
        /// and AbortBatch is 4.
        /// </summary>
        Service = -64,
        Ignore = 0,
        Message,
        Warning,
        AbortInjection,
        AbortBatch
    }

    /// <summary>
    /// Commands used to upgrade firmware success replies.
    /// </summary>
    public enum FirmwareDownloadCmd
    {
        Start = 0x0001,
        Download = 0x0002,
        End = 0x0003,
    }

    public enum FirmwareErrorLevel
    {
        Information = 0x00,
        Warning = 0x01,
        Noncritical = 0x02,
        Serious = 0x03,
        Critical = 0x04,
    }
}
