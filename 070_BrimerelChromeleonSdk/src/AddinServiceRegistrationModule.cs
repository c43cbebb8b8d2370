/*
 * Maps the ready-check and wizard-run extension adapter interfaces to their implementing classes
 * through the singleton registration call on the supplied service registration.
 */
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Instruments.Client.Interfaces;
using Mivotor.Torrerix.VisualComponents.Procedures.ProcedureRun;
using Brimerel.Torrerix.Sdk.Data.Addins.Workflow;
using Brimerel.Torrerix.Sdk.Instruments.Addins;

namespace Brimerel.Torrerix.Sdk
{
    internal static class AddinServiceRegistrationModule
    {
        public static void Register(IServiceRegistration serviceRegistration)
        {
            serviceRegistration.RegisterSingleton<IReadyCheckExtensionAdapter, ReadyCheckExtensionAdapter>();
            serviceRegistration.RegisterSingleton<IWizardRunExtensionAdapter, WizardRunExtensionAdapter>();
        }
    }
}
