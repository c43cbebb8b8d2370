/*
 * Builds an Autofac container builder that binds each SDK service interface to its implementation.
 * It returns the builder unbuilt, so callers can add their own registrations before building. The
 * item and user interface factories get one instance per lifetime scope. Every other service is
 * shared as a single instance per container.
 */
using Autofac;
using log4net;
using Brimerel.Torrerix.Sdk.Data;
using Brimerel.Torrerix.Sdk.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.Licensing;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Interfaces.UserInterface;
using Brimerel.Torrerix.Sdk.Interfaces.UserManagement;
using Brimerel.Torrerix.Sdk.Interfaces.Utilities;
using Brimerel.Torrerix.Sdk.Licensing;
using Brimerel.Torrerix.Sdk.Types;
using Brimerel.Torrerix.Sdk.UserInterface;
using Brimerel.Torrerix.Sdk.UserManagement;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Common
{
  internal static class Bootstrap
  {
    private static readonly ILog s_Logger = LogManager.GetLogger(typeof(Bootstrap));

    public static ContainerBuilder PrepareService(CmServiceSetup serviceSetup)
    {
      var builder = new ContainerBuilder();

      builder.RegisterType<ItemFactory>().As<IItemFactory>().InstancePerLifetimeScope();
      builder.RegisterType<UserInterfaceFactory>().As<IUserInterfaceFactory>().InstancePerLifetimeScope();
      builder.RegisterType<Logon>().As<ILogon>().SingleInstance();
      builder.RegisterType<InstrumentAccess>().As<IInstrumentAccess>().SingleInstance();
      builder.RegisterType<TypeFactory>().As<ITypeFactory>().SingleInstance();
      builder.RegisterType<UnitConverter>().As<IUnitConverter>().SingleInstance();
      builder.RegisterType<ImportEngine>().As<IImportEngine>().SingleInstance();
      builder.RegisterType<ExportEngine>().As<IExportEngine>().SingleInstance();
        
      // The service setup passed in is supplied, matched by type, to the constructor of the single
      // CmServiceLocatorScope instance.
      builder.RegisterType<CmServiceLocatorScope>().As<ICmServiceLocatorScope>().WithParameter(new TypedParameter(typeof(CmServiceSetup), serviceSetup)).SingleInstance();

      builder.RegisterType<ImplementationHelper>().As<IImplementationHelper>().SingleInstance();

      // Created through a delegate rather than by type, so the container does not choose a
      // constructor; the single instance is made on first resolve.
      builder.Register(_ => new DiscoveryAccess())
        .As<IDiscoveryAccess>()
        .SingleInstance();

      builder.RegisterType<LicenseClient>().As<ILicenseClient>().SingleInstance();

      return builder;
    }
  }
}
