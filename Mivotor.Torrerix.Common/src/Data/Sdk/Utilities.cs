/*
 * Tracks, across threads, which items each open System.Transactions transaction changes and the
 * audit-trail comment set for it. Both maps are static and guarded by the one lock on s_Pending. A
 * TransactionCompleted handler, added the first time a transaction is seen, cleans them up, so
 * entries last only until the transaction commits or aborts. Readers always get copies, never the
 * live lists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Transactions;

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// The transactions the client has open and what each changes.
    /// </summary>
    public static class TransactionHelper
    {
        /// <summary>The longest audit-trail comment of a transaction, in characters.</summary>
        public const int MaxTransactionCommentLength = 256;

        /// <summary>
        /// Items are listed in the order they enlisted, and an item enlisted twice appears twice.
        /// </summary>
        private static readonly Dictionary<Transaction, List<IDataItem>> s_Pending = new Dictionary<Transaction, List<IDataItem>>();
        private static readonly Dictionary<Transaction, string> s_Comments = new Dictionary<Transaction, string>();

        public static IEnumerable<Transaction> PendingTransactions
        {
            get
            {
                lock (s_Pending)
                {
                    // Returns a copy, so callers can enumerate it while other threads enlist items
                    // or transactions end.
                    return s_Pending.Keys.ToList();
                }
            }
        }

        public static IEnumerable<IDataItem> PendingItems(Transaction transaction)
        {
            lock (s_Pending)
            {
                List<IDataItem> items;
                // An unknown or finished transaction gives an empty list.
                return s_Pending.TryGetValue(transaction, out items) ? items.ToList() : new List<IDataItem>();
            }
        }

        /// <summary>
        /// Records that <paramref name="item"/> changes in <paramref name="transaction"/> until it ends.
        /// </summary>
        public static void Enlist(Transaction transaction, IDataItem item)
        {
            lock (s_Pending)
            {
                List<IDataItem> items;
                if (!s_Pending.TryGetValue(transaction, out items))
                {
                    s_Pending[transaction] = items = new List<IDataItem>();
                    // Subscribed once per transaction, when its first item enlists; the handler
                    // removes the comment as well.
                    transaction.TransactionCompleted += (sender, e) =>
                    {
                        lock (s_Pending)
                        {
                            s_Pending.Remove(e.Transaction);
                            s_Comments.Remove(e.Transaction);
                        }
                    };
                }
                items.Add(item);
            }
        }

        /// <summary>
        /// The audit-trail comment of the transaction's changes.
        /// </summary>
        public static void SetTransactionComment(Transaction transaction, string comment)
        {
            if (transaction == null)
            {
                return;
            }
            lock (s_Pending)
            {
                // A new handler is needed only when neither map knows the transaction. If it has
                // pending items, Enlist's handler already removes the comment, and a comment set
                // earlier already has its own handler.
                if (!s_Pending.ContainsKey(transaction) && !s_Comments.ContainsKey(transaction))
                {
                    transaction.TransactionCompleted += (sender, e) =>
                    {
                        lock (s_Pending)
                        {
                            s_Comments.Remove(e.Transaction);
                        }
                    };
                }
                // A later call replaces the earlier comment.
                s_Comments[transaction] = comment;
            }
        }

        public static string GetTransactionComment(Transaction transaction)
        {
            lock (s_Pending)
            {
                string comment;
                // Returns null for a null transaction or one without a comment.
                return transaction != null && s_Comments.TryGetValue(transaction, out comment) ? comment : null;
            }
        }
    }
}

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// What is done to an item (checked against privileges and recorded in the audit trail).
    /// </summary>
    public enum ItemOperation
    {
        ImportCdData,
        ImportSpectralField,
        Approve,
        CopyMove,
        DoNotOverwrite,
        Overwrite,
        GetFile,
        PutFile,
        SubmitForApproval,
        DenyApproval,
        WithdrawRequest,
        ClearAllRequests,
        SetDefaultApproval,
        RegenerateLibrary,
        Sign,
        RemoveSignature,
        Checkout,
        CheckIn,
        Revert,
        ForcedSign,
        GetWorkflow,
        LibSearch,
        WriteProtect,
        Assimilate,
        Disassimilate,
        Review,
        Lock,
        Unlock,
        UndoCheckout,
        Restore,
        Rename,
        Delete,
        Export
    }
}
