/*
 * Pairs a service type with its implementation. Both are required, and neither can change after
 * construction.
 */
using System;

namespace Telbezo.Palplus.PalPlusApi
{
	public class ServiceSetup 
	{
		public ServiceSetup(Type serviceType, IService serviceInstance)
		{
			if (serviceType == null) throw new ArgumentNullException("serviceType");
			if (serviceInstance == null) throw new ArgumentNullException("serviceInstance");

			ServiceType = serviceType;
			ServiceInstance = serviceInstance;
		}

		public Type ServiceType { get; private set; }

		public IService ServiceInstance { get; private set; }

		/// <summary>
		/// Shows both parts, for example when setups are logged.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[ServiceSetup: type={0}, instance={1}]", ServiceType, ServiceInstance);
		}
	}
}
