/*
 * Collects runtime events for a GC method, holding at most 500 and no exact duplicates, then
 * writes them into the method in run-time order. SetGCMethod must be called before
 * UpdateGCEventsToMethod, which dereferences the stored method.
 */
using System.Collections.Generic;

using Agilent.Analytical.WS7890.Client;

namespace GC7890Driver
{
    class GCEventManager
    {
        #region Private Constants

        private const int MAX_EVENTS = 500;

        #endregion Private Constants

        #region Private Fields

        private readonly List<RuntimeEvent> m_RuntimeEventList = new List<RuntimeEvent>(MAX_EVENTS);

        private MethodGC m_GCMethod;

        #endregion Private Fields

        #region Public Properties

        public int MaxEvents => MAX_EVENTS;

        #endregion Public Properties

        #region Internal Methods

        internal void SetGCMethod(MethodGC method)
        {
            m_GCMethod = method;
        }

        internal void ClearGCEvents()
        {
            m_RuntimeEventList.Clear();
        }

        internal void UpdateGCEventsToMethod()
        {
            // Sorts ascending by RunTime; List.Sort is not stable, so events with equal RunTime
            // may come out in any order.
            m_RuntimeEventList.Sort((x, y) =>
            {
                if (x.RunTime < y.RunTime)
                    return -1;
                else
                if (x.RunTime > y.RunTime)
                    return 1;
                else
                    return 0;
            });

            // ToArray takes a snapshot, so later AddEvent calls reach the method only when this
            // runs again.
            m_GCMethod.VolatileRuntimeEvents = m_RuntimeEventList.ToArray();
        }

        internal bool AddEvent(RuntimeEvent runtimeEvent)
        {
            bool retVal = false;

            // A duplicate must match on all five fields; it is reported as success but not stored
            // a second time.
            if (m_RuntimeEventList.Exists(item => (item.ModuleMsg == runtimeEvent.ModuleMsg) && (item.Position == runtimeEvent.Position) &&
            (item.RunTime == runtimeEvent.RunTime) && (item.Type == runtimeEvent.Type) && (item.Value == runtimeEvent.Value)))
            {
                retVal = true;
            }
            else
            if (m_RuntimeEventList.Count < MAX_EVENTS)
            {
                // Once 500 distinct events are held, new ones are dropped and the method returns
                // false.
                m_RuntimeEventList.Add(runtimeEvent);
                retVal = true;
            }

            return retVal;
        }

        #endregion Internal Methods
    }
}
