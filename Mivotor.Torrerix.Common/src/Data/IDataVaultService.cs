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
    public interface ISequence : IParentItem
    {
        IList<IInjection> Injections { get; }
        Uri InstrumentUri { get; }
        IReportDefinition PreferredReportDefinition { get; set; }
        bool DisplayingImportedResults { get; }
        void LockRecursive();
        bool TryReleaseRecursiveLock();
    }

    public interface IInjection
    {
        string Name { get; }
    }
}
