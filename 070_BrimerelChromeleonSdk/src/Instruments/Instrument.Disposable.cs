/*
 * Keeps this SDK instrument wrapper in step with the wrapped client instrument. The constructor
 * subscribes to the adaptee's property changes, to its queue control and to its online audit
 * trail, and each adaptee notification is turned into a PropertyChanged raise for the matching SDK
 * property. The derived connection state is cached in m_Connection under m_ConnectSync and
 * recomputed by UpdateConnection, which reports Connected as Busy until queue items are ready. The
 * private PropertySynchronization event fires on each real connection change, which lets
 * ConnectAsync wait for it. A symbol-table swap rehooks the table's own change event, drops the
 * cached ClientSymbols and retargets the inject-position monitor. After Dispose, the handlers are
 * detached and further notifications are ignored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using log4net;
using Mivotor.Torrerix.Common.Symbols.Xml;
using Mivotor.Torrerix.Instruments.Client;
using Mivotor.Torrerix.Instruments.Server;
using Brimerel.Torrerix.Sdk.Instruments.Collections;
using Brimerel.Torrerix.Sdk.Instruments.Queue;
using Brimerel.Torrerix.Sdk.Instruments.Symbols;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols;
using Brimerel.Torrerix.Sdk.Utilities;
using Progress = Brimerel.Torrerix.Sdk.Interfaces.Instruments.Progress;

namespace Brimerel.Torrerix.Sdk.Instruments
{
    internal partial class Instrument
    {
        #region Members

        /// <summary>
        /// Created on first read of the QueueControl getter, so the constructor's subscription is
        /// what first creates it.
        /// </summary>
        private Brimerel.Torrerix.Sdk.Instruments.Queue.QueueControl m_QueueControlAdapter;
        /// <summary>
        /// Created on first read of the OnlineAuditTrail getter from the adaptee's event log, so
        /// the constructor's subscription creates it.
        /// </summary>
        private Brimerel.Torrerix.Sdk.Instruments.Collections.AuditTrailMessages m_OnlineAuditTrailAdapter;
        /// <summary>
        /// Wrapper around the adaptee's symbol table. The ClientSymbols getter rebuilds it when the
        /// table instance changes, and a SymbolTable notification clears it. Guarded by
        /// m_SymbolsSync.
        /// </summary>
        private ClientSymbols m_ClientSymbols;
        /// <summary>
        /// Last derived connection state. UpdateConnection replaces it under m_ConnectSync, and the
        /// Connection getter reads it under the same lock.
        /// </summary>
        private Progress m_Connection;
        /// <summary>
        /// Backing delegate of SamplerPositionsChanged. Its add and remove accessors create and
        /// dispose m_InjectPositionsChangeMonitor as subscribers come and go.
        /// </summary>
        private EventHandler<SamplerPositionsChangedEventArgs> m_SamplerPositionsChanged;
        /// <summary>
        /// Exists only while SamplerPositionsChanged has subscribers. When the adaptee swaps symbol
        /// tables, its SymbolTable is pointed at the new table.
        /// </summary>
        private InjectPositionsMonitor m_InjectPositionsChangeMonitor;
        /// <summary>
        /// Symbol table whose PropertyChanged this instance is currently hooked to. It is kept so
        /// the handler can be removed from exactly this table when the adaptee reports a new one.
        /// </summary>
        private Mivotor.Torrerix.Common.Symbols.Interfaces.ISymbolTable m_CmSymbols;
        /// <summary>
        /// Serializes reads and writes of m_Connection between UpdateConnection and the Connection
        /// getter.
        /// </summary>
        private readonly object m_ConnectSync = new object();
        /// <summary>
        /// Serializes access to m_ClientSymbols between the ClientSymbols getter, the reset on a
        /// table swap, and the table reads in GetInjectDeviceNames and GetSamplerPositions.
        /// </summary>
        private readonly object m_SymbolsSync = new object();

        #endregion

        #region Construction

        /// <summary>
        /// Hooks the adaptee first through SubscribeInternal, then the queue control and audit
        /// trail adapters, which their getters create on this first access. It then hooks the
        /// current symbol table, if any, and sets the initial OnlineValuesReady value.
        /// </summary>
        public Instrument(Mivotor.Torrerix.Instruments.Client.IInstrument adaptee)
            : base(adaptee)
        {
            SubscribeInternal();
            QueueControl.PropertyChanged += OnQueueControlPropertyChanged;
            OnlineAuditTrail.Modified += OnOnlineAuditTrailModified;

            m_Connection = Connection;
            m_CmSymbols = Adaptee.SymbolTable;
            if (m_CmSymbols != null)
            {
                // Hooked so that OnlineValuesReady follows the table's own flag.
                m_CmSymbols.PropertyChanged += OnSymbolTablePropertyChanged;
            }
            UpdateOnlineValuesReady();

        }
        #endregion

        #region Private members

        /// <summary>
        /// Copies the table's OnlineValuesReady flag into this instance, using false when there is
        /// no table. PropertyChanged is raised only when the value actually differs, so repeated
        /// table notifications carrying the same value stay silent.
        /// </summary>
        private void UpdateOnlineValuesReady()
        {
            var value = m_CmSymbols != null ? m_CmSymbols.OnlineValuesReady : false;
            if (value != OnlineValuesReady)
            {
                OnlineValuesReady = value;
                FirePropertyChanged(() => OnlineValuesReady);
            }
        }

        /// <summary>
        /// Occurs when property synchronization.
        /// </summary>
        private event EventHandler<PropertyChangedEventArgs> PropertySynchronization;

        /// <summary>
        /// Called when property synchronization.
        /// </summary>
        /// <param name="args">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnPropertySynchronization(PropertyChangedEventArgs args)
        {
            // The delegate is copied to a local so that a concurrent unsubscribe between the null
            // check and the call cannot turn it into a null reference.
            EventHandler<PropertyChangedEventArgs> handler = PropertySynchronization;
            if (null != handler)
                handler(this, args);
        }

        private static readonly ILog s_Logger = LogManager.GetLogger(typeof(Instrument));

        //Access to the wrapped Wcf instrument.
        internal Mivotor.Torrerix.Instruments.Server.IWcfInstrument WcfInstrument
        {
            get
            {
                // Only the concrete client Instrument exposes a WCF instrument; any other adaptee
                // implementation yields null.
                var instrument = Adaptee as Mivotor.Torrerix.Instruments.Client.Instrument;
                return instrument != null ? instrument.WcfInstrument : null;
            }
        }

        internal bool IsDisposed
        {
            get;
            private set;
        }

        internal ClientSymbols ClientSymbols
        {
            get
            {
                // The lock stops two callers from each building a ClientSymbols for the same
                // table, and keeps the getter from interleaving with the reset done on a
                // SymbolTable notification.
                lock (m_SymbolsSync)
                {
                    Mivotor.Torrerix.Common.Symbols.Interfaces.ISymbolTable symbolTable = Adaptee.SymbolTable;

                    // The cache is rebuilt only when the adaptee's table instance differs from the
                    // one it wraps. Repeated reads on the same table return the same object, a new
                    // table gives a new wrapper, and no table gives null.
                    if (symbolTable == null)
                        m_ClientSymbols = null;
                    else if (m_ClientSymbols == null ||
                             m_ClientSymbols.CmSymbolTable != symbolTable)
                        m_ClientSymbols = new ClientSymbols(symbolTable);

                    return m_ClientSymbols;
                }
            }
        }

        internal bool QueueItemsReady
        {
            get
            {
                return Adaptee.QueueItemsReady;
            }
        }

        /// <summary>
        /// Update the instrument connection status.
        /// </summary>
        /// <returns>True if connection changed, False otherwise.</returns>
        private bool UpdateConnection()
        {
            //Update the connection.
            lock (m_ConnectSync)
            {
                // If the adaptee reports Connected while QueueItemsReady is false, the SDK state
                // becomes Busy. When QueueItemsReady later turns true, the next call yields
                // Connected and returns true, because the cached state changed.
                Progress connection = Adaptee.Connection.GetSdkWrapper();
                bool queueItemsReady = Adaptee.QueueItemsReady;
                if (connection == Progress.Connected && queueItemsReady == false)
                {
                    connection = Progress.Busy;
                }

                // Returns true only on a real transition, so callers raise the Connection
                // notification once per change and not once per adaptee event.
                if (m_Connection != connection)
                {
                    m_Connection = connection;
                    s_Logger.InfoFormat("Instrument connection changed to: {0}", m_Connection);
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Synchronize our client API property.
        /// </summary>
        private void SubscribeInternal()
        {
            // Temporarily replace the SynchronizationContext.Current to null while 
            // event handlers are being registered.
            var currSynchronizationContext = SynchronizationContext.Current;

            // The finally block restores the caller's context even if subscribing throws, so the
            // calling thread never keeps a null context.
            try
            {

                SynchronizationContext.SetSynchronizationContext(null);
                Adaptee.PropertyChanged += OnAdapteePropertyChanged;

            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(currSynchronizationContext);
            }
        }


        private bool TryGetSymbolValue(string symbolPath, ResolvePathOptions options,
                                       out Mivotor.Torrerix.Common.DataTypes.IValue symbolValue)
        {
            symbolValue = null;

            // Returns false when the adaptee has no symbol table yet; symbolValue is left null in
            // that case.
            return Adaptee.SymbolTable != null && Adaptee.SymbolTable.TryGetOnlineSymbolValue(symbolPath, options, out symbolValue);
        }

        /// <summary>
        /// Takes a lambda such as () =&gt; Connection and raises PropertyChanged with the accessed
        /// member's name, here "Connection". The expression body must be a direct member access.
        /// </summary>
        private void FirePropertyChanged<TProp>(Expression<Func<TProp>> expression)
        {
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }

            if (IsDisposed) // Ignore any event notifications if instrument has been released or disposed although controller is not yet called GC.Dispose.
            {
                return;
            }

            var memberName = (expression.Body as MemberExpression).Member.Name;
            NotifyPropertyChanged(memberName);
        }

        private void OnOnlineAuditTrailModified(object sender, EventArgs e)
        {
            FirePropertyChanged(() => OnlineAuditTrail);
        }

        /// <summary>
        /// Maps each known adaptee property name to the SDK property it affects. Names not listed
        /// below raise nothing.
        /// </summary>
        private void OnAdapteePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IsDisposed) // Ignore any event notifications if instrument has been released or disposed although controller is not yet called GC.Dispose.
            {
                return;
            }

            if (string.Equals(e.PropertyName, InstrumentPropertyNames.Connection))
            {
                // Both Connection and QueueItemsReady feed the derived Connection state.
                // PropertySynchronization fires before PropertyChanged, so a waiting ConnectAsync
                // reads the already updated m_Connection.
                if (UpdateConnection())
                {
                    OnPropertySynchronization(e);
                    FirePropertyChanged(() => Connection);
                }
            }
            else if (string.Equals(e.PropertyName, QueueControlPropertyNames.QueueItemsReady))
            {
                if (UpdateConnection())
                {
                    OnPropertySynchronization(e);
                    FirePropertyChanged(() => Connection);
                }
            }
            else if (string.Equals(e.PropertyName, InstrumentPropertyNames.Name))
            {
                FirePropertyChanged(() => Name);
            }
            else if (string.Equals(e.PropertyName, InstrumentPropertyNames.RunState))
            {
                FirePropertyChanged(() => RunState);
            }
            else if (string.Equals(e.PropertyName, InstrumentPropertyNames.Controlled))
            {
                FirePropertyChanged(() => Controlled);
            }
            else if (string.Equals(e.PropertyName, InstrumentPropertyNames.UserCanTakeControl))
            {
                FirePropertyChanged(() => UserCanTakeControl);
            }
            else if (string.Equals(e.PropertyName, InstrumentPropertyNames.UserWithControl))
            {
                FirePropertyChanged(() => UserWithControl);
            }
            else if (string.Equals(e.PropertyName, InstrumentPropertyNames.SymbolTable))
            {
                //Unregister from old symbol table symbol table property changed
                if (m_CmSymbols != null)
                {
                    // The old table is unhooked before the field is replaced; otherwise it would
                    // keep calling OnSymbolTablePropertyChanged after the swap.
                    m_CmSymbols.PropertyChanged -= OnSymbolTablePropertyChanged;
                }
                m_CmSymbols = Adaptee.SymbolTable;
                //Register to new symbol table property changed
                if (m_CmSymbols != null)
                {
                    m_CmSymbols.PropertyChanged += OnSymbolTablePropertyChanged;
                }

                lock (m_SymbolsSync)
                {
                    // Clearing the cache makes the next ClientSymbols read wrap the new table,
                    // which is why RootSymbol is announced right after.
                    m_ClientSymbols = null;
                }

                FirePropertyChanged(() => RootSymbol);

                //Update the symbol table on the monitor.
                if (m_InjectPositionsChangeMonitor != null)
                {
                    m_InjectPositionsChangeMonitor.SymbolTable = m_CmSymbols;
                }
                // The new table may differ in readiness, or may be null, so the flag is recomputed
                // here as well.
                UpdateOnlineValuesReady();
            }
            else if (string.Equals(e.PropertyName, InstrumentPropertyNames.Error))
            {
                FirePropertyChanged(() => Error);
            }

         }
        private void OnSymbolTablePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //Get notify to update this.OnlineValuesReady
            if (e.PropertyName.Equals("OnlineValuesReady", StringComparison.Ordinal))
            {
                UpdateOnlineValuesReady();
            }
        }
        private void OnQueueControlPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            FirePropertyChanged(() => QueueControl);
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// All of this class's notifications pass through here by way of FirePropertyChanged. The
        /// delegate is copied to a local before the null check.
        /// </summary>
        protected virtual void NotifyPropertyChanged(string info)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(info));
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="Brimerel.Torrerix.Sdk.Instruments.Instrument"/> and optionally release the managed resources.
        /// </summary>
        /// <param name="disposing">If <see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            // The IsDisposed guard makes a second Dispose call a no-op.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (Adaptee != null)
                    {
                        Adaptee.PropertyChanged -= OnAdapteePropertyChanged;
                        // Passes this instance, the same argument that ConnectAsync passes when
                        // connecting.
                        Adaptee.DisconnectAsync(this);
                    }

                    if (QueueControl != null)
                        QueueControl.PropertyChanged -= OnQueueControlPropertyChanged;

                    if (OnlineAuditTrail != null)
                        OnlineAuditTrail.Modified -= OnOnlineAuditTrailModified;
                }

                // Set after the handlers are removed. From then on, FirePropertyChanged and
                // OnAdapteePropertyChanged drop every notification.
                IsDisposed = true;
            }
        }

        /// <summary>
        /// <see cref="M:System.IDisposable.Dispose"/>
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Nothing remains for finalization once Dispose(true) has run.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Implementation of IConnectionDemandsProvider

        /// <summary>
        /// Gets the connection demands.
        /// </summary>
        public Mivotor.Torrerix.Instruments.Client.ConnectionDemands ConnectionDemands
        {
            get
            {
                // Returns the same fixed combination of ConnectionDemands flags every time,
                // whatever the state of this instance.
                return
                    Mivotor.Torrerix.Instruments.Client.ConnectionDemands.ConnectWhenServiceNotActive |
                    Mivotor.Torrerix.Instruments.Client.ConnectionDemands.ConnectWhenServiceActive |
                    Mivotor.Torrerix.Instruments.Client.ConnectionDemands.ConnectWhenSdmNotActive |
                    Mivotor.Torrerix.Instruments.Client.ConnectionDemands.ConnectWhenSdmActive |
                    Mivotor.Torrerix.Instruments.Client.ConnectionDemands.AutoReconnect;
            }
        }

        #endregion Implementation of IConnectionDemandsProvider
    }
}
