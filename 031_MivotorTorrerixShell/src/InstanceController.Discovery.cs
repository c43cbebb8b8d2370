using System.Diagnostics;
using Mivotor.Torrerix.Discovery.Client;
using Mivotor.Torrerix.Discovery.Interfaces;

namespace Mivotor.Torrerix.Shell
{
    internal partial class InstanceController
    {
        /// <summary>
        /// Tells discovery the state of this client: the user logged on, or that the client ends.
        /// </summary>
        private void UpdateDiscovery(bool loggedOn, string userName, bool ended)
        {
            IDiscoveryAccess discoveryAccess = m_DiscoveryAccess ?? DiscoveryAccess.Instance;
            IClientRegistry registry = discoveryAccess.GetService<IClientRegistry>();
            if (registry != null)
            {
                registry.Publish(m_HostName, "Torrerix", Process.GetCurrentProcess().Id, userName, loggedOn, ended);
            }
        }
    }
}
