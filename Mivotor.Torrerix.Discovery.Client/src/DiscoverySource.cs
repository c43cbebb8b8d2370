namespace Mivotor.Torrerix.Discovery.Client
{
    /// <summary>
    /// Where discovery runs: this machine (its host name) or a URL.
    /// </summary>
    public sealed class DiscoverySource
    {
        public DiscoverySource(FactoryType factoryType, string path)
        {
            FactoryType = factoryType;
            Path = path;
        }

        public FactoryType FactoryType { get; private set; }

        /// <summary>
        /// The URL of a <see cref="Client.FactoryType.Url"/> source, the host name of a local one.
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// The organizational unit of this computer's users when they name none; empty when there is none.
        /// </summary>
        public string DefaultOrgUnit { get; set; } = string.Empty;
    }
}
