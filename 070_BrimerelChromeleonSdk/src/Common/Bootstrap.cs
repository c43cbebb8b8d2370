using Autofac;
using log4net;
using Brimerel.Chromeleon.Sdk.Data;
using Brimerel.Chromeleon.Sdk.Instruments;
using Brimerel.Chromeleon.Sdk.Interfaces.Data;
using Brimerel.Chromeleon.Sdk.Interfaces.Instruments;
using Brimerel.Chromeleon.Sdk.Interfaces.Licensing;
using Brimerel.Chromeleon.Sdk.Interfaces.Types;
using Brimerel.Chromeleon.Sdk.Interfaces.UserInterface;
using Brimerel.Chromeleon.Sdk.Interfaces.UserManagement;
using Brimerel.Chromeleon.Sdk.Interfaces.Utilities;
using Brimerel.Chromeleon.Sdk.Licensing;
using Brimerel.Chromeleon.Sdk.Types;
using Brimerel.Chromeleon.Sdk.UserInterface;
using Brimerel.Chromeleon.Sdk.UserManagement;
using Brimerel.Chromeleon.Sdk.Utilities;

namespace Brimerel.Chromeleon.Sdk.Common
{
  internal static class Bootstrap
  {
    private static readonly ILog s_Logger = LogManager.GetLogger(typeof(Bootstrap));

    /// <summary>
    /// The builder is returned unbuilt, so the caller can add registrations before calling Build.
    /// </summary>
    public static ContainerBuilder PrepareService(CmServiceSetup serviceSetup)
    {
      var builder = new ContainerBuilder();

      // Factories get one instance per lifetime scope. The services below are single instances
      // shared by the whole container.
      builder.RegisterType<ItemFactory>().As<IItemFactory>().InstancePerLifetimeScope();
      builder.RegisterType<UserInterfaceFactory>().As<IUserInterfaceFactory>().InstancePerLifetimeScope();
      builder.RegisterType<Logon>().As<ILogon>().SingleInstance();
      builder.RegisterType<InstrumentAccess>().As<IInstrumentAccess>().SingleInstance();
      builder.RegisterType<TypeFactory>().As<ITypeFactory>().SingleInstance();
      builder.RegisterType<UnitConverter>().As<IUnitConverter>().SingleInstance();
      builder.RegisterType<ImportEngine>().As<IImportEngine>().SingleInstance();
      builder.RegisterType<ExportEngine>().As<IExportEngine>().SingleInstance();
        
      // CmServiceSetup is not registered by this builder, so the given setup is passed as a typed
      // constructor parameter.
      builder.RegisterType<CmServiceLocatorScope>().As<ICmServiceLocatorScope>().WithParameter(new TypedParameter(typeof(CmServiceSetup), serviceSetup)).SingleInstance();

      builder.RegisterType<ImplementationHelper>().As<IImplementationHelper>().SingleInstance();

      // Registered by delegate and built with its parameterless constructor on first resolve.
      builder.Register(_ => new DiscoveryAccess())
        .As<IDiscoveryAccess>()
        .SingleInstance();

      builder.RegisterType<LicenseClient>().As<ILicenseClient>().SingleInstance();

      return builder;
    }
  }
}
