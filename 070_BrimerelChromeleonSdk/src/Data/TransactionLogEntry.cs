/*
 * Wraps a transaction log entry as a read-only SDK object. Unlike the data items, it has no base
 * class and holds its adaptee in a plain property.
 */
using System;
using Mivotor.Torrerix.Data;
using Brimerel.Torrerix.Sdk.UserManagement;

namespace Brimerel.Torrerix.Sdk.Data
{
    internal class TransactionLogEntry : Brimerel.Torrerix.Sdk.Interfaces.Data.ITransactionLogEntry
    {
        public TransactionLogEntry(Mivotor.Torrerix.Data.ITransactionLogEntry adaptee)
        {
            Adaptee = adaptee;
        }

        protected Mivotor.Torrerix.Data.ITransactionLogEntry Adaptee { get; set; }

        /// <summary>
        /// Reports the adaptee's DataSourceName under the SDK's vault naming.
        /// </summary>
        public string DataVaultName
        {
            get
            {
                return Adaptee.DataSourceName;
            }
        }

        public string ClientComputer
        {
            get
            {
                return Adaptee.ClientComputer;
            }
        }

        public DateTimeOffset StartTime
        {
            get
            {
                return Adaptee.StartTime;
            }
        }

        public string Comment
        {
            get
            {
                return Adaptee.Comment;
            }
        }

        /// <summary>
        /// Built on the first read of User and then reused. It is not rebuilt if Adaptee is set
        /// again later, so it keeps the first adaptee's user.
        /// </summary>
        private Brimerel.Torrerix.Sdk.Interfaces.UserManagement.IIdentity m_IdentityAdapter;
        public Brimerel.Torrerix.Sdk.Interfaces.UserManagement.IIdentity User
        {
            get
            {
                if (m_IdentityAdapter == null)
                {
                    m_IdentityAdapter = new Identity(Adaptee.User);
                }
                return m_IdentityAdapter;
            }
        }
    }
}
