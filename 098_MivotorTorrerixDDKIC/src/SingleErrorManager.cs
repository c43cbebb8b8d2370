/*
 * Tracks active errors by id so that each is reported only once. Set writes the text to the audit,
 * or to the log when there is no audit, and stores it. Clear reports the stored text with a
 * cleared suffix and removes it, and ClearAll empties the set silently. When a driver is given,
 * Set does nothing while the driver is not communicating.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK.IC.Common.Properties;
using Mivotor.Torrerix.DDK.IC.CommonV2;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC
{
    internal class SingleErrorManagerDDKRequestPropertyValue : SingleErrorManager<string>
    {
        public SingleErrorManagerDDKRequestPropertyValue(IDriverStates driver, IAudit audit)
            : base(driver, audit) { }
    }

    internal class SingleErrorManager<T>
    {
        readonly string m_Name;
        readonly Dictionary<T, string> m_Errors = new Dictionary<T, string>();
        readonly IDriverStates m_Driver;
        readonly IAudit m_Audit;

        public SingleErrorManager(IDriverStates driver = null, IAudit audit = null)
        {
            // The runtime type name is used, so a SingleErrorManagerDDKRequestPropertyValue logs
            // under that name, not the generic base name.
            m_Name = GetType().Name;
            m_Driver = driver;
            m_Audit = audit;
        }

        public int Count
        {
            [DebuggerStepThrough]
            get
            {
                return m_Errors.Count;
            }
        }

        public void Set(T errId, string errText, AuditLevel auditLevel = AuditLevel.Error)
        {
            if (errId == null)
                throw new ArgumentNullException("errId");

            if (string.IsNullOrEmpty(errText))
                throw new ArgumentNullException("errText");

            // This check comes before the duplicate check, so nothing is stored while the driver
            // is not communicating, and the error is reported after communication resumes.
            if (m_Driver != null && !m_Driver.IsCommunicating)
                return;

            // A repeated Set for an id that is already active is ignored, so a failure that
            // persists is audited only once until it is cleared.
            if (m_Errors.ContainsKey(errId))
                return;

            if (m_Audit != null)
            {
                m_Audit.AuditMessage(
                    auditLevel,
                    errText);
            }
            else
            {
                Log.WriteLine(
                    m_Name,
                    errText);
            }

            m_Errors.Add(
                errId,
                errText);
        }

        public void ClearAll()
        {
            m_Errors.Clear();
        }

        /// <summary>
        /// An id with no active error is a no-op. Otherwise the stored text plus the cleared suffix
        /// is reported at Info level before the entry is removed.
        /// </summary>
        public void Clear(T errId)
        {
            string errText;
            if (!m_Errors.TryGetValue(errId, out errText))
                return;

            var text = errText + " - " + Resources.ErrorIsCleared;

            if (m_Audit != null)
                m_Audit.AuditMessage(AuditLevel.Info, text);
            else
                Log.WriteLine(m_Name, text);

            m_Errors.Remove(errId);
        }
    }
}
