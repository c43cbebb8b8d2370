/*
 * Exposes the IDataItem instance that an implementing adapter wraps.
 */
using Mivotor.Torrerix.Data;

namespace Brimerel.Torrerix.Sdk.Data
{
    internal interface IDataItemAdapter
    {
        IDataItem Adaptee { get; }
    }
}
