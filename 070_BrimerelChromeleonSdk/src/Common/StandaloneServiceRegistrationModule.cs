/*
 * Supplies the registration callback for a Torrerix service scope. Register adds default services
 * plus the license, console, URI, import addin, ready-check and version-comparison services. It
 * then initializes Mono.Addins and registers the third-party manager, and finally lets the
 * caller's CmServiceSetup add its own services through an adapter. Addin failures are logged and
 * swallowed, so the external setup still runs. Dispose only detaches the addin load-error handler
 * that Register attached.
 */
using System;
using log4net;
using Mono.Addins;
using Brimerel.Torrerix.Sdk.Utilities;
using Mivotor.Torrerix.Common.Addins;
using Mivotor.Torrerix.Instruments.Client.Interfaces;
using Mivotor.Torrerix.UserInterface.CommonControls.ContainedObjects;
using Mivotor.Torrerix.ConsoleFramework;
using Brimerel.Torrerix.Common.LicenseManagement;
using Brimerel.Torrerix.Sdk.Instruments.Addins;
using Brimerel.Torrerix.Sdk.Addins;
using Brimerel.DataImport.Utilities;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Functionality.DataItemUtilities.DataAuditTrail;
using Mivotor.ObjectAuditTrail.Utilities;

namespace Brimerel.Torrerix.Sdk.Common
{
    internal class StandaloneServiceRegistrationModule : IDisposable
    {
        private static readonly ILog s_Logger = LogManager.GetLogger(typeof (StandaloneServiceRegistrationModule));
        private readonly CmServiceSetup m_ExternalSetup;
        private bool m_IsDisposed;

        public StandaloneServiceRegistrationModule(CmServiceSetup cmServiceSetup)
        {
            m_ExternalSetup = cmServiceSetup;
        }

        /// <summary>
        /// This method will be called by the torrerix service framework to register certain services.
        /// </summary>
        public void Register(IServiceRegistration serviceRegistration)
        {
            serviceRegistration.RegisterDefaultServices();

            serviceRegistration.RegisterSingleton<ILicenseClient>(new LicenseClient(true));
            serviceRegistration.RegisterSingleton<IConsoleProxy, ConsoleProxy, IConsoleEnvironmentProvider>(null);

            serviceRegistration.RegisterSingleton<IUriHandler>(new UriHandler(DefaultUriHandlerSet.HandleDcoomUris));

            // Singleton objects
            serviceRegistration.RegisterSingleton(new ImportAddinManager());

            serviceRegistration.RegisterSingleton<IReadyCheckExtensionAdapter>(new ReadyCheckExtensionAdapter());
            serviceRegistration.RegisterSingleton<IVersionComparisonTreeCreator, VersionComparisonTreeCreator>();
            // Mono Addins
            try
            {
                // Referencing the addin interface's type first makes the runtime load its
                // assembly; a failure there is only logged.
                TryLoadAddinsAssembly();
                // The handler is attached before Initialize and Update, so load errors raised
                // during them reach the log.
                AddinEngine.AddinLoadError += OnAddinLoadError;

                AddinManager.Initialize(SdkConfiguration.Instance.AddinsRegistryPath);

                AddinManager.Registry.Update(new AddinProgressStatus(s_Logger));
                
                // Registered only when the addin setup above completes; any exception skips this
                // registration.
                serviceRegistration.RegisterSingleton<IThirdPartyManager>(new ThirdPartyManager());
            }
            catch (Exception ex)
            {
                s_Logger.Error("Failed to initialize mono addins", ex);
            }

            // Call external setup method
            if (m_ExternalSetup != null)
            {
                // CM Services
                var serviceRegistrationAdapter = new ServiceRegistrationAdapter(serviceRegistration);
                // The external callback runs last and receives the adapter, so it sees
                // ICmServiceRegistration rather than the framework's registration interface.
                m_ExternalSetup.CmServiceRegistration.Invoke(serviceRegistrationAdapter);
            }
        }

        private static void TryLoadAddinsAssembly()
        {
            try
            {
                // The value serves only the debug log line below.
                var x = typeof(IThirdPartyManager).AssemblyQualifiedName;
                s_Logger.DebugFormat("Addin assembly loaded: {0}", x);
            }
            catch (Exception ex)
            {
                s_Logger.Error("Failed to load addin assembly", ex);
            }
        }

        private static void OnAddinLoadError(object sender, AddinErrorEventArgs args)
        {
            s_Logger.Error(args.Message, args.Exception);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The handler is on a static event, so it is removed only on the disposing path;
        /// m_IsDisposed makes repeated calls no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if(!m_IsDisposed)
            {
                if(disposing)
                {
                    // Unsubscribe from ADDIN_LOAD_ERROR message
                    AddinEngine.AddinLoadError -= OnAddinLoadError;
                }
                m_IsDisposed = true;
            }
        }
    }
}
