/*
 * Internal factory that builds client proxies of type T, with or without an explicit endpoint.
 */
using System.ServiceModel;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    internal interface IClientProxyFactory<T>
    {
        T CreateProxy();
        T CreateProxy(EndpointAddress endpointAddress);
    }
}
