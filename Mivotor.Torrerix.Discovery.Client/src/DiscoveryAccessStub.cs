using System.Net;

namespace Mivotor.Torrerix.Discovery.Client
{
    public sealed partial class DiscoveryAccess
    {
        /// <summary>
        /// The discovery access the code of this process works with.
        /// </summary>
        public static IDiscoveryAccess Ambient
        {
            get { return s_Instance; }
        }
    }

    /// <summary>
    /// The discovery of a sandbox: this machine, naming no servers, so nothing leaves the process.
    /// </summary>
    public sealed class DiscoveryAccessStub : IDiscoveryAccess
    {
        private static readonly DiscoveryAccessStub s_Instance = new DiscoveryAccessStub();

        private readonly DiscoverySource m_Source = new DiscoverySource(FactoryType.Local, Dns.GetHostName());

        private DiscoveryAccessStub()
        {
        }

        public static DiscoveryAccessStub Instance
        {
            get { return s_Instance; }
        }

        public DiscoverySource Source
        {
            get { return m_Source; }
        }

        public void Initialize(bool useCachedData)
        {
        }

        public void Reset()
        {
        }

        public T GetService<T>() where T : class
        {
            return null;
        }
    }
}
