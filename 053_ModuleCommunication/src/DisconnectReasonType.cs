namespace ModuleCommunication
{
    /// <summary>
    /// Reason for disconnect from server.
    /// </summary>
    public enum DisconnectReasonType
    {
        /// <summary>
        /// Request is value 0, so an unassigned reason reads as Request.
        /// </summary>
        Request,
        ReadFailure,
        WriteFailure,
        KeepAliveFailure,
        ConnectFailure,
        DisconnectFailure,
        ConnectionTimeout
    }
}
