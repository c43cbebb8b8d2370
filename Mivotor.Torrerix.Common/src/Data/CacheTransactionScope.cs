using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// A transaction over the items of the calling thread's cache. In it, changes of stored items (name, place,
    /// deletion) wait for <see cref="Complete"/> and the end of the scope; items stored in the data vault in it are
    /// removed again, and the other changes dropped, when the scope ends without <see cref="Complete"/>. Completing
    /// also commits the changed values of the cache's items. A scope opened inside another takes part in the
    /// outer one's transaction (only the outer one stores or drops).
    /// </summary>
    public sealed class CacheTransactionScope : IDisposable
    {
        [ThreadStatic]
        private static int s_Open;
        private readonly TransactionScope m_Scope;
        private readonly Transaction m_Transaction;
        private readonly bool m_Outer;
        private bool m_Completed;
        private bool m_Disposed;

        public CacheTransactionScope()
        {
            // an outer scope has a transaction of its own, also where another is current (Mono's WCF client leaves
            // one current after a call)
            m_Outer = s_Open++ == 0;
            m_Scope = new TransactionScope(m_Outer ? TransactionScopeOption.RequiresNew : TransactionScopeOption.Required);
            m_Transaction = Transaction.Current;
        }

        public void Complete()
        {
            m_Completed = true;
            m_Scope.Complete();
        }

        public void Dispose()
        {
            if (m_Disposed)
            {
                return;
            }
            m_Disposed = true;
            s_Open--;
            List<IDataItem> created = m_Outer ? TransactionHelper.PendingItems(m_Transaction).ToList() : new List<IDataItem>();
            bool committed = false;
            try
            {
                m_Scope.Dispose();
                committed = m_Completed && m_Outer;
            }
            finally
            {
                // stored at once, outside any transaction that is current
                using (new TransactionScope(TransactionScopeOption.Suppress))
                {
                    if (committed)
                    {
                        ItemCache.Flush();
                    }
                    else if (m_Outer)
                    {
                        // the items stored in the scope go again (those below a removed one go with it)
                        foreach (IDataItem item in created.Where(item => !item.Deleted && !created.Contains(item.Parent)))
                        {
                            item.Delete();
                        }
                    }
                }
            }
        }
    }

    public sealed partial class VaultChildren
    {
        /// <summary>Records an item newly stored in the data vault with the transaction in progress (see <see cref="CacheTransactionScope"/>).</summary>
        internal static void Created(IDataItem item)
        {
            if (Transaction.Current != null)
            {
                TransactionHelper.Enlist(Transaction.Current, item);
            }
        }
    }

    public partial class ItemCache
    {
        [ThreadStatic]
        private static bool s_IsServer;

        /// <summary>
        /// A cache whose thread keeps <paramref name="transactionContext"/> as the context of its edits
        /// (<see cref="TransactionContext"/>).
        /// </summary>
        public ItemCache(object transactionContext)
            : this()
        {
            TransactionContext = transactionContext;
        }

        /// <summary>
        /// True on a thread while it writes items as the server side of a program (the data importer's helper
        /// sets it around the transactions it opens itself).
        /// </summary>
        public static bool IsServer
        {
            get { return s_IsServer; }
            set { s_IsServer = value; }
        }
    }
}
