/*
 * Declares one helper contract over data items: it tells whether an IFolder is the recycle bin,
 * and it gives the singular and plural type names of an IDataItem.
 */
using System;

namespace Brimerel.Torrerix.Sdk.Interfaces.Utilities
{
    /// <summary>SDK interface IImplementationHelper.</summary>
    public interface IImplementationHelper
    {
        bool IsRecycleBin(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IFolder item);
        string GetItemTypeName(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataItem item);
        string GetItemTypePluralName(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataItem item);
    }
}
