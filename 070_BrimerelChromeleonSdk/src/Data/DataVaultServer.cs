/*
 * Wraps a data source host as the root of the SDK data tree: Parent is always null, and the host's
 * data sources are exposed as a read-only list of vaults that is rebuilt on demand.
 */
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Common.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Data;

namespace Brimerel.Torrerix.Sdk.Data
{
    internal class DataVaultServer : ParentItem<Mivotor.Torrerix.Data.IDataSourceHost>, Brimerel.Torrerix.Sdk.Interfaces.Data.IDataVaultServer
    {
        public DataVaultServer(Mivotor.Torrerix.Data.IDataSourceHost adaptee)
        {
            Initialize(adaptee);
        }

        public override Interfaces.Data.IParentItem Parent
        {
            get
            {
                return null;
            }
        }

        protected override void ResetAdapters()
        {
            base.ResetAdapters();
            m_DataSourcesAdapter = null;
        }

        public System.Collections.Generic.IEnumerable<string> AlternativeNames
        {
            get
            {
                return Adaptee.AlternativeNames;
            }
        }

        /// <summary>
        /// The vault list is held only weakly. DataVaults builds a new ReadOnlyItemList over the
        /// adaptee's DataSources when no list has been built, when ResetAdapters has cleared it, or
        /// when the earlier list is no longer alive.
        /// </summary>
        private WeakReference<IReadOnlyList<Interfaces.Data.IDataVault>> m_DataSourcesAdapter;
        public IReadOnlyList<Interfaces.Data.IDataVault> DataVaults
        {
            get
            {
                if (m_DataSourcesAdapter == null || !m_DataSourcesAdapter.IsAlive)
                {
                    m_DataSourcesAdapter = new WeakReference<IReadOnlyList<Interfaces.Data.IDataVault>>(new Data.Collections.ReadOnlyItemList<Mivotor.Torrerix.Data.IDataSourceList, Mivotor.Torrerix.Data.IDataSource, Interfaces.Data.IDataVault>(Adaptee.DataSources));
                }
                return m_DataSourcesAdapter.Target;
            }
        }

        public bool IsLocalHost
        {
            get
            {
                return Adaptee.IsLocalHost;
            }
        }

        public string OrgUnit
        {
            get
            {
                return Adaptee.OrgUnit;
            }
        }
    }
}
