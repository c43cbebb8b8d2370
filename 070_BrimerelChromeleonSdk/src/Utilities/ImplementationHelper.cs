/*
 * Adapts SDK calls to the underlying data layer: setting a transaction comment, testing a folder's
 * URL for the recycle bin, and looking up an item's singular or plural type name. The name lookups
 * work only for items that implement IDataItemAdapter. They resolve the name from the runtime type
 * of the wrapped object. Any other item, or any failure, yields an empty string instead of an
 * exception.
 */
using System;
using System.Data.SqlTypes;
using log4net;
using Brimerel.Torrerix.Sdk.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Utilities;
using ChromelDac = Mivotor.Torrerix.Data;
using System.Transactions;

namespace Brimerel.Torrerix.Sdk.Utilities
{
    internal class ImplementationHelper : IImplementationHelper
    {
        private static readonly ILog s_Logger = LogManager.GetLogger( typeof( ImplementationHelper ) );

        #region IImplementationHelper Members...

        /// <send cref="IImplementationHelper.SetTransactionComment" />
        public void SetTransactionComment( Transaction transaction, string comment )
        {
            // Validate arguments...
            if ( transaction == null )
                throw new ArgumentNullException( "transaction" );

            // Routed through DataItemImplExtensions.PerformAction rather than called directly;
            // only the transaction is validated, and the comment is passed on unchecked.
            DataItemImplExtensions.PerformAction( ()=>ChromelDac.TransactionHelper.SetTransactionComment( transaction, comment ) );
        }


        /// <send cref="IImplementationHelper.IsRecycleBin"/>
        public bool IsRecycleBin( IFolder item )
        {
            // Decided solely from the folder's Url.
            return ChromelDac.RecycleBin.IsRecycleBin( item.Url );
        }

        /// <send cref="IImplementationHelper.GetItemTypeName" />
        public string GetItemTypeName( IDataItem item )
        {
            IDataItemAdapter internalItem = item as IDataItemAdapter;
            if ( internalItem != null )
            {
                try
                {
                    // Keyed by the concrete runtime type of the wrapped object; any exception from
                    // this lookup is logged and turned into an empty result.
                    return ChromelDac.Common.ItemTypeCollection.KnownTypes[internalItem.Adaptee.GetType()].Name;
                }
                catch ( Exception ex )
                {
                    // Swallow the exception-- We don't want API calls to crash due to an exception in this function
                    s_Logger.Error( "Failed to get the localized type name", ex );
                }
            }
            // Returned both for non-adapter items and after a logged failure, so callers cannot
            // tell the two cases apart.
            return string.Empty;
        }

        /// <send cref="IImplementationHelper.GetItemTypePluralName" />
        public string GetItemTypePluralName( IDataItem item )
        {
            IDataItemAdapter internalItem = item as IDataItemAdapter;
            if ( internalItem != null )
            {
                try
                {
                    // Same lookup as GetItemTypeName but reads PluralName; the logged message is
                    // also identical.
                    return ChromelDac.Common.ItemTypeCollection.KnownTypes[internalItem.Adaptee.GetType()].PluralName;
                }
                catch ( Exception ex )
                {
                    // Swallow the exception-- We don't want API calls to crash due to an exception in this function
                    s_Logger.Error( "Failed to get the localized type name", ex );
                }
            }
            return string.Empty;
        }

        #endregion
    }
}
