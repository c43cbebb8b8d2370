using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Procedure;
using Mivotor.DataAccess;
using Brimerel.Chromeleon.Sdk.Common;
using Brimerel.Chromeleon.Sdk.Data.Collections;
using Brimerel.Chromeleon.Sdk.Interfaces.Data;
using Brimerel.Chromeleon.Sdk.Interfaces.Injections;
using Brimerel.Chromeleon.Sdk.Interfaces.Types;
using Brimerel.Chromeleon.Sdk.Interfaces.Types.Enums;
using Brimerel.Chromeleon.Sdk.Procedure;
using Brimerel.Chromeleon.Sdk.Types;

namespace Brimerel.Chromeleon.Sdk.Data
{
    /// <summary>
    /// Wraps any data-layer item using only the base DataItem behaviour. It adds no members of its
    /// own.
    /// </summary>
    internal class GenericDataItem : DataItem<Mivotor.Torrerix.Data.IDataItem>
    {
        public GenericDataItem(Mivotor.Torrerix.Data.IDataItem adaptee)
        {
            Initialize(adaptee);
        }
    }
}
