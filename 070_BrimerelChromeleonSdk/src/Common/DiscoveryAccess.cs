using Mivotor.Torrerix.Discovery.Client;

namespace Brimerel.Torrerix.Sdk.Common
{
    /// <summary>
    /// This class serves as an adapter for <see cref="IDiscoveryAccess"/>.
    /// </summary>
    internal class DiscoveryAccess : AdapterItem<Mivotor.Torrerix.Discovery.Client.IDiscoveryAccess>, IDiscoveryAccess
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoveryAccess"/> class.
        /// </summary>
        /// <param name="sandboxed">True, if the access shall be sandboxed.</param>
        public DiscoveryAccess(bool sandboxed)
        {
            // Both constructors initialize the chosen adaptee before any member is used.
            Adaptee = sandboxed ? DiscoveryAccessStub.Instance : NonSandboxedDiscoveryAccess;
            Adaptee.Initialize(true);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoveryAccess"/> class.
        /// </summary>
        public DiscoveryAccess()
        {
            Adaptee = NonSandboxedDiscoveryAccess;
            Adaptee.Initialize(true);
        }

        private static Mivotor.Torrerix.Discovery.Client.IDiscoveryAccess  NonSandboxedDiscoveryAccess
        {
            get
            {
                // The ambient access may be the sandbox stub. A non-sandboxed instance must never
                // resolve to the stub, so it falls back to DiscoveryAccess.Instance.
                var res = Mivotor.Torrerix.Discovery.Client.DiscoveryAccess.Ambient;
                if(ReferenceEquals(DiscoveryAccessStub.Instance, res))
                {
                    res = Mivotor.Torrerix.Discovery.Client.DiscoveryAccess.Instance;
                }
                return res;
            }
        }

        public string Source
        {
            get { return Adaptee.Source.Path; }
        }
    }
}
