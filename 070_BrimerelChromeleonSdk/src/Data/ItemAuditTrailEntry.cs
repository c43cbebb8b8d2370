using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Data
{
    /// <summary>
    /// An item audit trail entry.
    /// </summary>
    internal class ItemAuditTrailEntry : AdapterItem<Mivotor.Torrerix.Data.IItemAuditTrailEntry>, IItemAuditTrailEntry
    {
        /// <summary>
        /// Created on the first read of TransactionLogEntry and then reused, so repeated reads
        /// return the same adapter instance.
        /// </summary>
        private TransactionLogEntry m_TransactionLogEntryAdapter;

        /// <summary>
        /// Creates and initializes a new instance of the <see cref="ItemAuditTrailEntry"/> class.
        /// </summary>
        public ItemAuditTrailEntry(Mivotor.Torrerix.Data.IItemAuditTrailEntry adaptee) : base(adaptee) { }

        #region IItemAuditTrailEntry members

        /// <summary>
        /// The number of the entry. Smaller numbers are older entries.
        /// </summary>
        /// <value>
        /// The number.
        /// </value>
        public int Number
        {
            get { return Adaptee.Number; }
        }

        /// <summary>
        /// Gets information about the transaction in the transaction log.
        /// </summary>
        /// <value>
        /// The transaction log entry.
        /// </value>
        public ITransactionLogEntry TransactionLogEntry
        {
            get
            {
                if (m_TransactionLogEntryAdapter == null)
                {
                    // Wraps whatever the adaptee holds at the first read; later changes to the
                    // adaptee's entry are not picked up.
                    m_TransactionLogEntryAdapter = new TransactionLogEntry(Adaptee.TransactionLogEntry);
                }

                return m_TransactionLogEntryAdapter;
            }
        }

        /// <summary>
        /// The performed operation.
        /// </summary>
        /// <value>
        /// The operation.
        /// </value>
        public ItemOperation Operation
        {
            // Converts the underlying operation to the SDK enumeration on every read; nothing is
            // cached.
            get { return Adaptee.Operation.GetSdkWrapper(); }
        }

        /// <summary>
        /// The audit description of the operation.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get { return Adaptee.Description; }
        }

        /// <summary>
        /// The type of data item this audit trail entry refers to.
        /// </summary>
        public System.Type ItemType
        {
            get { return Adaptee.ItemType; }
        }

        /// <summary>
        /// The path of the item in the folder tree, from the vault root to this item, though
        /// not including the vault name itself.
        /// </summary>
        public string RelativePath
        {
            get { return Adaptee.RelativePath; }
        }

        #endregion
    }
}
