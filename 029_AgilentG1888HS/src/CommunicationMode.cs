namespace Agilent.G1888HS
{
    /// <summary>
    /// How the driver reaches the sampler, chosen from the configuration.
    /// </summary>
    public enum CommunicationMode
    {
        LAN,
        COM,
        Demo
    }
}
