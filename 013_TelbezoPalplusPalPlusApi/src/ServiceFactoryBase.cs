/*
 * Keeps one service implementation per service type and hands them out by type. Entries are added
 * by subclasses through RegisterService or copied from another factory.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Telbezo.Palplus.PalPlusApi
{
	public abstract class ServiceFactoryBase : IServiceFactory
	{
		/// <summary>
		/// A later registration for the same type replaces the earlier one.
		/// </summary>
		private readonly Dictionary<Type, ServiceSetup> _registrations = new Dictionary<Type, ServiceSetup>();

		public IEnumerator<ServiceSetup> GetEnumerator()
		{
			return _registrations.Values.GetEnumerator();
		}

		public void RegisterFactory(IServiceFactory sourceFactory)
		{
			// Copies each setup that the source enumerates, overwriting existing entries for the
			// same service type.
			foreach (var serviceSetup in sourceFactory)
			{
				_registrations[serviceSetup.ServiceType] = serviceSetup;
			}
		}

		protected void RegisterService(Type serviceType, IService implementation)
		{
			if (serviceType == null) throw new ArgumentNullException("serviceType");
			if (implementation == null) throw new ArgumentNullException("implementation");

			_registrations[serviceType] = new ServiceSetup(serviceType, implementation);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Returns null when nothing is registered for the type; a null type makes TryGetValue
		/// raise ArgumentNullException.
		/// </summary>
		public virtual IService GetService(Type interfaceType)
		{
			ServiceSetup registration;
			_registrations.TryGetValue(interfaceType, out registration);
			if(registration == null)
			{
				return null;
			}
			return registration.ServiceInstance;
		}

		public virtual TServiceType GetService<TServiceType>() where TServiceType : IService
		{
			return (TServiceType) GetService(typeof (TServiceType));
		}
	}
}
