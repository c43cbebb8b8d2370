/*
 * Collects method parameter values and, on Commit, writes them to the method data as one
 * dictionary. It then reads the stored variables back to warn about any value that did not take
 * and to refresh an optional cache. Dispose commits, so a using block writes its pending values
 * when it ends.
 */
using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;
using Norrato.ThermalDesorber.Properties;
using static Norrato.TOFDS.Instrument.BonanzaTDInstrument;
using BonanzaMethod = Norrato.TOFDS.Instrument.BonanzaTDInstrument.BonanzaVolatileData;

namespace Norrato.ThermalDesorber {
    internal class MethodUpdater : IDisposable {
        private readonly AuditMessageDelegate m_AuditMessage;
        private readonly BonanzaMethod m_MethodData;
        private Dictionary<string, string> m_NewMethodValues = new Dictionary<string, string>();
        private readonly Dictionary<string, string> m_Cache;
        
        private bool m_Disposed;

        public MethodUpdater(BonanzaMethod methodData, AuditMessageDelegate auditMessageDelegate, Dictionary<string, string> cache) {
            m_MethodData                     = methodData;
            m_AuditMessage                   = auditMessageDelegate;
            m_Cache                          = cache;
        }

        public void SetMethodParameter(string name, string value) {
            m_NewMethodValues[name] = value;
        }

        public void Commit() {
            // The whole pending dictionary is assigned at once and then read back. A key whose
            // stored value differs, for example set to 5 but read as 4, gives one warning. A key
            // missing from the read-back is not reported.
            m_MethodData.MethodVariables = m_NewMethodValues;
            var methodData = m_MethodData.MethodVariables;
            foreach (var pair in m_NewMethodValues) {

                if (methodData.ContainsKey(pair.Key) && methodData[pair.Key] != pair.Value) {
                    m_AuditMessage(AuditLevel.Warning, string.Format(ErrorMessages.CouldNotSetNorratoParameter, pair.Key, pair.Value));
                }
            }

            // A fresh dictionary keeps later SetMethodParameter calls from changing the one just
            // assigned.
            m_NewMethodValues = new Dictionary<string, string>();
            // With a null cache this step is skipped. Otherwise the cache is cleared and refilled,
            // so it holds exactly the read-back variables.
            if(m_Cache != null) {
                m_Cache.Clear();
                foreach (var pair in methodData) {
                    m_Cache.Add(pair.Key, pair.Value);
                }
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            if (m_Disposed) {
                return;
            }

            if (disposing) {
                // Commit runs only on the first Dispose with disposing true.
                Commit();
            }

            m_Disposed = true;
        }
    }
}
