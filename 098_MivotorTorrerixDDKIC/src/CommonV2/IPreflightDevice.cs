namespace Mivotor.Torrerix.DDK.IC.CommonV2
{
    /// <summary>
    /// Used to ask a device controller if this device has a preflight command request.
    /// </summary>
    internal interface IPreflightDevice
    {
        /// <summary>
        /// True when the device has a command to send.
        /// </summary>
        bool HasCommand { get; }
    }
}
