namespace Mivotor.Torrerix.Discovery.Interfaces
{
    /// <summary>
    /// The discovery service at a discovery location, as its clients see it: it names the servers that serve
    /// this machine and knows whether the domain controller can be reached.
    /// </summary>
    public interface IDiscoveryService
    {
        /// <summary>
        /// True while the domain controller of this machine answers.
        /// </summary>
        bool IsDomainControllerOnline { get; }

        /// <summary>
        /// The server that offers <typeparamref name="T"/> to this machine, or null when discovery knows none.
        /// </summary>
        T GetService<T>() where T : class;
    }
}
