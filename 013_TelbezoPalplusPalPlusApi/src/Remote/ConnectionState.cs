namespace Telbezo.Palplus.PalPlusApi.Remote
{
    /// <summary>
    /// Provides information how PalPlusApi is connected to a robot.
    /// </summary>
    public enum ConnectionState
    {
        /// <summary>
        /// PalPlusApi is not connected to a robot or solution manager.
        /// </summary>
        Disconnected,
        /// <summary>
        /// PalPlusApi re-establishes the connection to robot.
        /// </summary>
        Reconnecting,
        /// <summary>
        /// PalPlusApi is connected to a robot.
        /// </summary>
        Connected,
        /// <summary>
        /// PalPlusApi is connected to a Pal internal service used for simulating communication.
        /// </summary>
        InternalConnected,
        /// <summary>
        /// PalPlusApi is in active offline mode.
        /// </summary>
        Offline
    }
}
