using System;
using System.Collections.Generic;

namespace Mivotor.Torrerix.Data.Common
{
    public interface IDataDiscoveryClient
    {
        /// <summary>For each host ID whether discovery finds that host online.</summary>
        IList<bool> AreServersOnline(IList<Guid> hostIds);
    }

    /// <summary>
    /// Asks discovery which data-vault hosts are online; it serves this machine only, so only hosts of this
    /// machine's cache are.
    /// </summary>
    public partial class DataDiscoveryClient : IDataDiscoveryClient
    {
        private readonly bool m_DiscoverInstruments;

        public DataDiscoveryClient(bool discoverInstruments)
        {
            m_DiscoverInstruments = discoverInstruments;
        }

        public IList<bool> AreServersOnline(IList<Guid> hostIds)
        {
            var online = new List<bool>();
            var known = new HashSet<Guid>();
            foreach (IDataSourceHost host in ItemCache.RootItem.DataSourceHosts)
            {
                if (host.IsLocalHost)
                {
                    known.Add(host.Id);
                }
            }
            foreach (Guid id in hostIds)
            {
                online.Add(known.Contains(id));
            }
            return online;
        }
    }
}
