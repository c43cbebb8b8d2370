/*
 * Presents a Mivotor electronic signature as the SDK interface. The status is converted on every
 * read. The submit, review and approve log entries are wrapped lazily and cached, and a null entry
 * on the adaptee gives null. Verification is passed straight through to the adaptee.
 */
using System;
using System.Collections.Generic;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Data
{
    internal class ElectronicSignature : AdapterItem<Mivotor.Torrerix.Data.IElectronicSignature>, IElectronicSignature
    {
        public ElectronicSignature( Mivotor.Torrerix.Data.IElectronicSignature adaptee )
            : base( adaptee )
        {
        }

        public SignatureStatus Status
        {
            // Not cached: each read converts the adaptee's current status, so status changes are
            // always visible.
            get { return Adaptee.Status.GetSdkWrapper(); }
        }

        private TransactionLogEntry m_SubmitLogEntryAdapter;
        public ITransactionLogEntry SubmitLogEntry
        {
            get
            {
                // Nothing is cached while the adaptee has no entry, so an entry that appears later
                // is wrapped on the next read. Once created, the adapter keeps wrapping the entry
                // it was built from.
                if( Adaptee.SubmitLogEntry == null )
                    return null;

                if( m_SubmitLogEntryAdapter == null )
                    m_SubmitLogEntryAdapter = new TransactionLogEntry( Adaptee.SubmitLogEntry );

                return m_SubmitLogEntryAdapter;
            }
        }

        private TransactionLogEntry m_ReviewLogEntryAdapter;
        public ITransactionLogEntry ReviewLogEntry
        {
            get
            {
                if( Adaptee.ReviewLogEntry == null )
                    return null;

                if( m_ReviewLogEntryAdapter == null )
                    m_ReviewLogEntryAdapter = new TransactionLogEntry( Adaptee.ReviewLogEntry );

                return m_ReviewLogEntryAdapter;
            }
        }

        private TransactionLogEntry m_ApproveLogEntryAdapter;
        public ITransactionLogEntry ApproveLogEntry
        {
            get
            {
                if( Adaptee.ApproveLogEntry == null )
                    return null;

                if( m_ApproveLogEntryAdapter == null )
                    m_ApproveLogEntryAdapter = new TransactionLogEntry( Adaptee.ApproveLogEntry );

                return m_ApproveLogEntryAdapter;
            }
        }

        /// <summary>
        /// The adaptee's exceptions are returned unchanged, without SDK wrapping.
        /// </summary>
        public IEnumerable<Exception> Verify()
        {
            return Adaptee.Verify();
        }
    }
}
