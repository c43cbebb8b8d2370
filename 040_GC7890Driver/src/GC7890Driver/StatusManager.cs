/*
 * Keeps the latest GC status transaction from the communication layer and hands it to subscribed
 * symbols. SubscribeToCommunication hooks the communication event. PostDeviceCreationStep, called
 * once the symbols exist, subscribes each symbol's UpdateSymbolValue. Each new transaction is
 * stored under a lock, given the last known method if it has none, and then raised to the symbols.
 * The getters read the stored transaction under the same lock and return null or false before the
 * first status has arrived.
 */
using System;
using GC7890Communication;
using Agilent.Analytical.WS7890.Client;
using System.Diagnostics;
using Symbols = Mivotor.Torrerix.Symbols;

namespace GC7890Driver
{
    class StatusManager : IDisposable
    {
        private bool m_bDisposed;

        private object m_StatusMutex = new object();
        private GC7890Communication.Transaction_HandleGCStatusRequest m_MostRecentStatusTransaction;
        private GC7890Communication.Transaction_HandleGCStatusRequest m_LastValidMethodStatusTransaction = null;

        internal event StatusManagerStatusHandler OnNewSymbolStatus;

        public StatusManager()
        {
        }

        ~StatusManager()
        {
            // The finalizer reuses Dispose, which only detaches handlers, so it holds no unmanaged
            // cleanup.
            Dispose();
        }


        public void Dispose()
        {
            if (m_bDisposed)
                return;

            try
            {
                // Removes handlers one at a time from the end of the invocation list until the
                // event is empty.
                while (OnNewSymbolStatus != null)
                {
                    Delegate[] Handlers = OnNewSymbolStatus.GetInvocationList();
                    OnNewSymbolStatus -= (StatusManagerStatusHandler)Handlers[Handlers.Length - 1];
                }
            }
            finally
            {
                m_bDisposed = true;
                GC.SuppressFinalize(this);
            }
        }

        internal void SubscribeToCommunication()
        {
            GC7890Communication.Communication.GetCommunication().OnNewStatus += OnNewStatus;
        }

        /// <summary>
        /// Does nothing when no symbol list exists. Each call adds every listed symbol's handler
        /// again, so it belongs after all devices have created their symbols.
        /// </summary>
        public void PostDeviceCreationStep()
        {
            if (BaseCmSymbol.CmSymbolList == null)
                return;
            
            foreach (BaseCmSymbol s in BaseCmSymbol.CmSymbolList)
                OnNewSymbolStatus += s.UpdateSymbolValue;
        }

        protected void OnNewStatus(Transaction_HandleGCStatusRequest StatusTransaction)
        {
            int FailureCode = StatusTransaction.GC_Status.FailureCode;
            EventNotificationEnum FailureState = StatusTransaction.GC_Status.FailureState;

            if (FailureCode != 0)
                Trace.WriteLine("FailureCode = " + FailureCode.ToString() + "  FailureState = " + FailureState.ToString());

            // Stored before the event is raised, so handlers that call the getters see this
            // transaction.
            SetNewStatusTransaction(StatusTransaction);

            if(OnNewSymbolStatus != null)
            {
                OnNewSymbolStatus(StatusTransaction);
            }
        }

        private void SetNewStatusTransaction(Transaction_HandleGCStatusRequest StatusTransaction)
        {
            lock (m_StatusMutex)
            {
                m_MostRecentStatusTransaction = StatusTransaction;
                // A status without a method gets the method from the last status that had one;
                // this changes the incoming transaction object itself.
                if (m_MostRecentStatusTransaction.GC_Method != null)
                {
                    m_LastValidMethodStatusTransaction = m_MostRecentStatusTransaction;
                }
                else
                {
                    if(m_LastValidMethodStatusTransaction != null)
                        m_MostRecentStatusTransaction.GC_Method = m_LastValidMethodStatusTransaction.GC_Method;
                }
            }
        }

        public Status GetGCStatus()
        {
            lock (m_StatusMutex)
            {
                if (m_MostRecentStatusTransaction == null)
                    return null;

                return m_MostRecentStatusTransaction.GC_Status;
            }
        }

        public GC_Configuration GetGCConfig()
        {
            lock(m_StatusMutex)
            {
                if (m_MostRecentStatusTransaction == null)
                    return null;

                return m_MostRecentStatusTransaction.EffectiveConfiguration;
            }
        }

        public Method GetGCMethod()
        {
            lock (m_StatusMutex)
            {
                if (m_MostRecentStatusTransaction == null)
                    return null;

                return m_MostRecentStatusTransaction.GC_Method;
            }
        }

        public Boolean GetGCCombinedStatus(out Status GCStatus, out GC_Configuration GCConfig, out Method GC_Method)
        {
            GCStatus = null;
            GCConfig = null;
            GC_Method = null;

            lock (m_StatusMutex)
            {
                if (m_MostRecentStatusTransaction == null)
                    return false;

                GCStatus = m_MostRecentStatusTransaction.GC_Status;
                GCConfig = m_MostRecentStatusTransaction.EffectiveConfiguration;
                GC_Method = m_MostRecentStatusTransaction.GC_Method;

                // True only when both status and configuration exist; the method may still be
                // null.
                return (GCStatus != null && GCConfig != null);
            }
        }
    }
}
