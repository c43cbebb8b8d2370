namespace Mivotor.Torrerix.Discovery.Client
{
    /// <summary>
    /// Access to discovery: the servers it names for this machine.
    /// </summary>
    public interface IDiscoveryAccess
    {
        /// <summary>
        /// The discovery location in use.
        /// </summary>
        DiscoverySource Source { get; }

        /// <summary>
        /// Reads the discovery location and connects to its discovery service. With
        /// <paramref name="useCachedData"/> a connection made before is kept; without it the location is read
        /// again.
        /// </summary>
        void Initialize(bool useCachedData);

        /// <summary>
        /// Drops the connection; the next use reads the location again.
        /// </summary>
        void Reset();

        /// <summary>
        /// The server that discovery names for <typeparamref name="T"/>, or null when there is none.
        /// </summary>
        T GetService<T>() where T : class;
    }
}
