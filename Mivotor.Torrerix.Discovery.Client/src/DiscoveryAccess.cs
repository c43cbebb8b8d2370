using System;
using System.Configuration;
using System.Net;
using Mivotor.Torrerix.Discovery.Interfaces;

namespace Mivotor.Torrerix.Discovery.Client
{
    /// <summary>
    /// The discovery access of this process. The location comes from the setting "DiscoveryLocation" (empty:
    /// this machine, or a URL) and the discovery service answering there from "DiscoveryService" (the type that
    /// speaks for it); a program's own appSettings win over the settings beside this assembly.
    /// </summary>
    public sealed partial class DiscoveryAccess : IDiscoveryAccess
    {
        private const string LocationSetting = "DiscoveryLocation";
        private const string ServiceSetting = "DiscoveryService";

        private static readonly DiscoveryAccess s_Instance = new DiscoveryAccess();

        private readonly object m_Sync = new object();
        private DiscoverySource m_Source;
        private IDiscoveryService m_Service;

        private DiscoveryAccess()
        {
        }

        public static DiscoveryAccess Instance
        {
            get { return s_Instance; }
        }

        public DiscoverySource Source
        {
            get
            {
                Initialize(true);
                return m_Source;
            }
        }

        /// <summary>
        /// True while the discovery service answers and reports its domain controller online.
        /// </summary>
        public bool IsDomainControllerOnline
        {
            get
            {
                IDiscoveryService service = Service;
                return service != null && service.IsDomainControllerOnline;
            }
        }

        private IDiscoveryService Service
        {
            get
            {
                Initialize(true);
                return m_Service;
            }
        }

        public void Initialize(bool useCachedData)
        {
            lock (m_Sync)
            {
                if (useCachedData && m_Source != null)
                {
                    return;
                }

                string location = ReadSetting(LocationSetting);
                Uri url;
                m_Source = Uri.TryCreate(location, UriKind.Absolute, out url) && !url.IsFile
                    ? new DiscoverySource(FactoryType.Url, url.ToString())
                    : new DiscoverySource(FactoryType.Local, string.IsNullOrEmpty(location) ? Dns.GetHostName() : location);
                m_Source.DefaultOrgUnit = ReadSetting(DefaultOrgUnitSetting) ?? string.Empty;
                m_Service = Connect(ReadSetting(ServiceSetting), m_Source);
            }
        }

        public void Reset()
        {
            lock (m_Sync)
            {
                m_Source = null;
                m_Service = null;
            }
        }

        public T GetService<T>() where T : class
        {
            IDiscoveryService service = Service;
            return service == null ? null : service.GetService<T>();
        }

        /// <summary>
        /// The discovery service for <paramref name="source"/>; null when none is set or it cannot be made.
        /// </summary>
        private static IDiscoveryService Connect(string serviceTypeName, DiscoverySource source)
        {
            if (string.IsNullOrEmpty(serviceTypeName))
            {
                return null;
            }
            Type serviceType = Type.GetType(serviceTypeName, false);
            if (serviceType == null || !typeof(IDiscoveryService).IsAssignableFrom(serviceType))
            {
                return null;
            }
            return (IDiscoveryService)Activator.CreateInstance(serviceType, source);
        }

        private static string ReadSetting(string key)
        {
            string value = ConfigurationManager.AppSettings[key];
            if (value != null)
            {
                return value;
            }
            Configuration ownSettings = ConfigurationManager.OpenExeConfiguration(typeof(DiscoveryAccess).Assembly.Location);
            KeyValueConfigurationElement element = ownSettings.AppSettings.Settings[key];
            return element == null ? null : element.Value;
        }
    }
}
