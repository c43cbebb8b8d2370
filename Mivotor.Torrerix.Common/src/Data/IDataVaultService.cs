using System;
using System.Collections.Generic;

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// The data vault server as discovery names it: it reads the item stored under a URI.
    /// </summary>
    public interface IDataVaultService
    {
        /// <summary>
        /// The item at <paramref name="uri"/>, or null when the data vault holds none.
        /// </summary>
        object GetItem(Uri uri);
    }

    /// <summary>
    /// A sequence of the data vault: the injections it runs.
    /// </summary>
    public partial interface ISequence : IParentItem
    {
        IInjectionList Injections { get; }
        Uri InstrumentUri { get; set; }
        IReportDefinition PreferredReportDefinition { get; set; }
        bool DisplayingImportedResults { get; }
        void LockRecursive();
        bool TryReleaseRecursiveLock();
    }

    public partial interface IInjection
    {
        string Name { get; }
    }
}
