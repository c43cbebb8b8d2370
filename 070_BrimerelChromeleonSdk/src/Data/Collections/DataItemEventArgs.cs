using System;
using System.ComponentModel;
using JetBrains.Annotations;
using Brimerel.Torrerix.Sdk.Common.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Data;

namespace Brimerel.Torrerix.Sdk.Data.Collections
{
    /// <summary>
    /// Used by data item events, which need the special event of ListChanged
    /// </summary>
    internal class DataItemListChangedEventArgs : ListChangedEventArgs
    {
        /// <summary>
        /// Construct an event arguments object.
        /// </summary>
        /// <param name="listChangedType">List changed type.</param>
        /// <param name="index">Index of affected item.</param>
        /// <param name="affectedItem">The item that is affected.</param>
        public DataItemListChangedEventArgs(ListChangedType listChangedType, int index, [NotNull] IDataItem affectedItem) : base (listChangedType, index)
        {
            // The item is required to be non-null only by annotation. Nothing checks it at
            // runtime, so callers must pass the item whose change the index refers to.
            AffectedItem = affectedItem;
        }

        /// <summary>
        /// The affected data item.
        /// </summary>
        [NotNull]
        public IDataItem AffectedItem { get; private set; }
    }

    /// <summary>
    /// Used by data item events, which need the special event of ListChanging
    /// </summary>
    internal class DataItemListChangingEventArgs : ListChangingEventArgs
    {
        /// <summary>
        /// Construct an event arguments object.
        /// </summary>
        /// <param name="listChangingType">List changing type.</param>
        /// <param name="index">Index of affected item.</param>
        /// <param name="affectedItem">The item that is affected.</param>
        public DataItemListChangingEventArgs(ListChangingType listChangingType, int index, [NotNull] IDataItem affectedItem) : base(listChangingType, index)
        {
            // As in DataItemListChangedEventArgs, non-null is an annotated contract that is not
            // enforced. The item is the one about to change at the given index.
            AffectedItem = affectedItem;
        }

        /// <summary>
        /// The affected data item.
        /// </summary>
        [NotNull]
        public IDataItem AffectedItem { get; private set; }
    }
}
