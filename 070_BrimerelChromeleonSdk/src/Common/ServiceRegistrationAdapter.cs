using Mivotor.Torrerix.Common;

namespace Brimerel.Torrerix.Sdk.Common
{
    /// <summary>
    /// This class serves as an adapter to abstract from Torrerix DCOM framework.
    /// </summary>
    internal class ServiceRegistrationAdapter : AdapterItem<IServiceRegistration>, ICmServiceRegistration
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ServiceRegistrationAdapter"/>.
        /// </summary>
        public ServiceRegistrationAdapter(IServiceRegistration serviceRegistration) : base(serviceRegistration)
        {
        }

        /// <summary>
        /// Forwards to the wrapped registration under T, as given or inferred by the caller.
        /// </summary>
        public void RegisterSingleton<T>(T impl) where T : class
        {
            Adaptee.RegisterSingleton(impl);
        }

        /// <summary>
        /// A single Timpl is registered as the singleton for both T1 and T2.
        /// </summary>
        public void RegisterSingleton<T1, T2, Timpl>()
            where Timpl : T1, T2
        {
            Adaptee.RegisterSingleton<T1, T2, Timpl>();
        }
    }
}
