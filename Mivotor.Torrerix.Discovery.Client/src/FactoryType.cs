namespace Mivotor.Torrerix.Discovery.Client
{
    /// <summary>
    /// How the discovery location was given.
    /// </summary>
    public enum FactoryType
    {
        /// <summary>The discovery service of this machine.</summary>
        Local,

        /// <summary>A discovery service reached by a URL.</summary>
        Url
    }
}
