using System;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// extended <see cref="PalPlusApi.ServiceFactoryBase"/> by add and modify functions
    /// </summary>
    public class MutableServiceFactory:ServiceFactoryBase
    {
        public MutableServiceFactory()
        {
        }
        public MutableServiceFactory(IServiceFactory sourceFactory)
        {
            // Copies the registrations of the given factory as a starting point.
            RegisterFactory(sourceFactory);
        }

        /// <summary>
        /// Registers a subsitute implementation for a specific service for tests
        /// </summary>
        public void RegisterService<T>(IService implementation)
        {
            RegisterService(typeof (T), implementation);
        }

        public void RegisterService(System.Type serviceType, IService implementation)
        {
            base.RegisterService(serviceType, implementation);
        }
    }

}
