/*
 * Adapts a plain Mivotor data item to the SDK's DataItem base without adding members; the
 * constructor hands the adaptee to Initialize rather than passing it to a base constructor.
 */
using Mivotor.Torrerix.Data;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Types;

namespace Brimerel.Torrerix.Sdk.Data
{
    internal class GenericDataItem : DataItem<Mivotor.Torrerix.Data.IDataItem>
    {
        public GenericDataItem(Mivotor.Torrerix.Data.IDataItem adaptee)
        {
            Initialize(adaptee);
        }
    }
}
