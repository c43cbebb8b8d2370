/*
 * Maps both ways between adaptee and adapter objects, which must both be reference types.
 */
namespace Brimerel.Torrerix.Sdk.Common
{
    internal interface IObjectMapper<TAdaptee, TAdapter>
        where TAdaptee : class
        where TAdapter : class
    {
        TAdapter GetAdapter(TAdaptee adaptee);

        TAdaptee GetAdaptee(TAdapter adapter);
    }
}
