namespace Telbezo.Palplus.PalPlusApi.Remote
{
    /// <summary>
    /// Describes the configuration mirroring to use. This is relevant when working with a robot.
    /// </summary>
    public enum ConfigurationMirroringMode
    {
        /// <summary>
        /// Never takes a mirror.
        /// </summary>
        Never = 0,
        /// <summary>
        /// Always retrieves the configuration mirror on connect - this may take considerable time depending on the size of the configuration.
        /// </summary>
        Always = 1,
        /// <summary>
        /// Takes a mirror on connect, but only if automatic updates are available. This is the recommended setting for real robots.
        /// </summary>
        OnlyIfAutamaticUpdatesAvailableOnRobot = 2
    }
}
