namespace Agilent.G1888HS
{
    /// <summary>
    /// The link to the headspace sampler: LAN, serial port or demo mode.
    /// </summary>
    public interface IG1888HSComm
    {
        /// <summary>
        /// Closes the link.
        /// </summary>
        void CloseComm();

        /// <summary>
        /// Sends one command to the sampler and returns its reply.
        /// </summary>
        string SendCmd(string cmd);
    }
}
