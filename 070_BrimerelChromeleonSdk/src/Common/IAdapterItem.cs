/*
 * Lets a wrapper expose the underlying object of type T that it adapts.
 */
namespace Brimerel.Torrerix.Sdk.Common
{
    internal interface IAdapterItem<T>
    {
        T Adaptee { get; }
    }
}
