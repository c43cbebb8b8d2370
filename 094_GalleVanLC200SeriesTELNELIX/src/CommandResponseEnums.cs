namespace GalleVan.LC200Series.TELNELIX
{
    /// <summary>
    /// Outcome of one command. HandleResponse logs and counts every value except Acknowledged,
    /// which resets the failure counts.
    /// </summary>
    public enum CommandResponseEnums
    {
        /// <summary>
        /// The Command has been sent and acknowledged
        /// </summary>
        Acknowledged,
        /// <summary>
        /// The Command has been rejected and could 
        /// not be completed successfully. 
        /// The ErrorCode from the response will be set and valid.
        /// </summary>
        Error,
        /// <summary>
        /// The device did not answer the command sent.
        /// </summary>
        Timeout,
        /// <summary>
        /// The device answer was received, but was not as expected.
        /// </summary>
        PackageError,
        // the names the devices' callbacks use (TELNELIXMainDevice; TELNELIXSingleChannel: ResponseCode)
        Success = Acknowledged,
        OK = Acknowledged
    }
}
