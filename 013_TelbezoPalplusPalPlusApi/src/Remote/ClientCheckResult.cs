namespace Telbezo.Palplus.PalPlusApi.Remote
{
    /// <summary>
    /// Contains the results of Check methods provided by IMachineRemoteServices.
    /// </summary>
    public enum ClientCheckResult
    {
        /// <summary>
        /// The client and service are compatible.
        /// </summary>
        Success,
        /// <summary>
        /// The protocol mismatch check failed.
        /// </summary>
        ProtocolMismatch,
        /// <summary>
        /// The service denied your connection.
        /// </summary>
        LoginDisallowed,
        /// <summary>
        /// No connection could be established.
        /// </summary>
        ServerOffline
    }
}
