using System;
using System.IO;
using System.Reflection;
using Autofac;
using Brimerel.Torrerix.Common.LicenseManagement;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Interfaces.UserInterface;
using Brimerel.Torrerix.Sdk.Interfaces.UserManagement;
using Brimerel.Torrerix.Sdk.Interfaces.Utilities;
using Mivotor.Torrerix.Common;

namespace Brimerel.Torrerix.Sdk
{
    /// <summary>
    /// The services of the SDK in the process's open <see cref="CmSdkScope"/>: each getter hands out the
    /// implementation that the SDK's implementation assembly registers (its Bootstrap).
    /// </summary>
    public static class CmSdk
    {
        public static IItemFactory GetItemFactory()
        {
            return Resolve<IItemFactory>();
        }

        public static IUserInterfaceFactory GetUserInterfaceFactory()
        {
            return Resolve<IUserInterfaceFactory>();
        }

        public static ILogon GetLogon()
        {
            return Resolve<ILogon>();
        }

        public static IInstrumentAccess GetInstrumentAccess()
        {
            return Resolve<IInstrumentAccess>();
        }

        public static ITypeFactory GetTypeFactory()
        {
            return Resolve<ITypeFactory>();
        }

        public static IUnitConverter GetUnitConverter()
        {
            return Resolve<IUnitConverter>();
        }

        public static IImportEngine GetImportEngine()
        {
            return Resolve<IImportEngine>();
        }

        public static IExportEngine GetExportEngine()
        {
            return Resolve<IExportEngine>();
        }

        public static IImplementationHelper GetImplementationHelper()
        {
            return Resolve<IImplementationHelper>();
        }

        public static Interfaces.Licensing.ILicenseClient GetLicenseClient()
        {
            return Resolve<Interfaces.Licensing.ILicenseClient>();
        }

        /// <summary>
        /// True when the licence server grants the feature's licence to this user; false when it refuses or
        /// no licence server answers.
        /// </summary>
        public static bool IsFeatureEnabled(Feature feature)
        {
            Resolve<ICmServiceLocatorScope>();
            try
            {
                string licenseId = feature.ToString();
                ILicenseInfo license = ServiceLocator.GetService<ILicenseClient>().GetLicense(Environment.UserName, new FeatureSet(new[] { licenseId }));
                return license != null && license.LicenseError == LicenseError.None && license.GrantedLicense != null && license.GrantedLicense[licenseId] > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static T Resolve<T>()
        {
            CmSdkScope scope = CmSdkScope.Current;
            if (scope == null)
            {
                throw new InvalidOperationException("No CmSdkScope is open in this process.");
            }
            return scope.Services.Resolve<T>();
        }
    }

    /// <summary>
    /// The licensed features that SDK calls ask <see cref="CmSdk.IsFeatureEnabled"/> about; the licence id is
    /// the member's name.
    /// </summary>
    public enum Feature
    {
        AbortState,
        IncompleteQueueStatus
    }

    /// <summary>
    /// The services a program adds to the SDK's service scope: <see cref="CmServiceRegistration"/> runs after
    /// the SDK has registered its own services.
    /// </summary>
    public class CmServiceSetup
    {
        public CmServiceSetup(Action<ICmServiceRegistration> cmServiceRegistration)
        {
            if (cmServiceRegistration == null)
            {
                throw new ArgumentNullException("cmServiceRegistration");
            }
            CmServiceRegistration = cmServiceRegistration;
        }

        public Action<ICmServiceRegistration> CmServiceRegistration { get; private set; }
    }

    /// <summary>
    /// What a <see cref="CmServiceSetup"/> is handed to register services; every registration is a singleton.
    /// </summary>
    public interface ICmServiceRegistration
    {
        void RegisterSingleton<T>(T impl) where T : class;

        void RegisterSingleton<T1, T2, Timpl>() where Timpl : T1, T2;
    }

    /// <summary>
    /// The product's service scope as the SDK opens it for a process that has none.
    /// </summary>
    public interface ICmServiceLocatorScope : IDisposable
    {
        T GetService<T>() where T : class;
    }

    public sealed partial class CmSdkScope
    {
        private const string ImplementationAssemblyName = "Brimerel.Torrerix.Sdk.Impl";
        private const string BootstrapTypeName = "Brimerel.Torrerix.Sdk.Common.Bootstrap";

        private readonly object m_ServicesSync = new object();
        private IContainer m_Services;

        public CmSdkScope(string sdkFolder, bool standalone, bool requireLogon, CmServiceSetup serviceSetup)
            : this(sdkFolder, standalone, requireLogon)
        {
            ServiceSetup = serviceSetup;
        }

        /// <summary>The program's own services, or null.</summary>
        public CmServiceSetup ServiceSetup { get; private set; }

        /// <summary>
        /// The folder of the product's programs and assemblies: the scope's SDK folder, else the folder of
        /// this assembly.
        /// </summary>
        public static string GetTorrerixBinPath()
        {
            CmSdkScope scope = Current;
            if (scope != null && !string.IsNullOrEmpty(scope.SdkFolder))
            {
                return Path.GetFullPath(scope.SdkFolder);
            }
            return Path.GetDirectoryName(typeof(CmSdkScope).Assembly.Location);
        }

        /// <summary>
        /// The SDK's services, built on first use; the product's service scope is opened with them.
        /// </summary>
        internal IContainer Services
        {
            get
            {
                lock (m_ServicesSync)
                {
                    if (m_Services == null)
                    {
                        MethodInfo prepareService = LoadImplementation().GetType(BootstrapTypeName, true)
                            .GetMethod("PrepareService", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
                        var builder = (ContainerBuilder)prepareService.Invoke(null, new object[] { ServiceSetup });
                        IContainer services = builder.Build();
                        services.Resolve<ICmServiceLocatorScope>();
                        m_Services = services;
                    }
                    return m_Services;
                }
            }
        }

        private static Assembly LoadImplementation()
        {
            try
            {
                return Assembly.Load(ImplementationAssemblyName);
            }
            catch (FileNotFoundException)
            {
                return Assembly.LoadFrom(Path.Combine(GetTorrerixBinPath(), ImplementationAssemblyName + ".dll"));
            }
        }

        private void DisposeServices()
        {
            lock (m_ServicesSync)
            {
                if (m_Services != null)
                {
                    m_Services.Dispose();
                    m_Services = null;
                }
            }
        }
    }
}
