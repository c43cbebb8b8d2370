/*
 * Registers the shell's license client, third-party manager and query editor manager with the
 * given service registration. Each is registered as a singleton, so every request for one of these
 * interfaces gets the same shared instance.
 */
using Mivotor.Torrerix.Common;
using Brimerel.Torrerix.Common.LicenseManagement;
using Brimerel.Torrerix.Sdk.Addins;
using Mivotor.Torrerix.Common.InjectionQuery;
using Mivotor.Torrerix.UserInterface.CommonControls.ContainedObjects;

namespace Mivotor.Torrerix.Shell
{
    /// <summary>
    /// The services the shell asks the service locator for.
    /// </summary>
    internal static class ServiceRegistrationModule
    {
        public static void Register(IServiceRegistration registration)
        {
            registration.RegisterSingleton<ILicenseClient, LicenseClient>();
            registration.RegisterSingleton<IThirdPartyManager, ThirdPartyManager>();
            registration.RegisterSingleton<IQueryEditorManager, QueryEditorManager>();
        }
    }
}
