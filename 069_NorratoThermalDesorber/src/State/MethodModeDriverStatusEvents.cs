/*
 * Decides whether a driver status string signals a Ready, Injected or Idle event: Ready and
 * Injected test it against lists of regular-expression triggers, and Idle needs an exact match.
 * Injection triggers are used only after ExamineMethod has run the supplied predicate on a
 * method's custom data and it returned true.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Norrato.ThermalDesorber.State
{
    internal class MethodModeDriverStatusEvents
    {
        string[] m_ReadyTriggers;
        string[] m_InjectTriggers;

        bool m_UseInjectTriggers = false;
        readonly Func<NorratoTDCustomData, bool> m_FuncUseInjectTriggers;

        internal MethodModeDriverStatusEvents(string[] readyTriggers, string[] injectTriggers, Func<NorratoTDCustomData, bool> useInjectTriggers) 
        { 
            m_ReadyTriggers = readyTriggers;
            m_InjectTriggers = injectTriggers;
            m_FuncUseInjectTriggers = useInjectTriggers;
        }

        public bool CheckDriverState(string driverStatus, EventType eventType)
        {
            switch (eventType)
            {
                case EventType.Ready:
                    // Each trigger is a regex pattern, and a match anywhere in the status is
                    // enough; a null list gives false.
                    return m_ReadyTriggers != null && m_ReadyTriggers.Any(str => Regex.IsMatch(driverStatus, str));

                case EventType.Injected:
                    return m_UseInjectTriggers && m_InjectTriggers != null && m_InjectTriggers.Any(str => Regex.IsMatch(driverStatus, str));

                case EventType.Idle:
                    return driverStatus == "Idle";
            }
            return false;
        }

        public void ExamineMethod(NorratoTDCustomData methodData)
        {
            // Stays false until this runs, so Injected is reported only once a method has been
            // examined and the predicate returned true.
            m_UseInjectTriggers = m_FuncUseInjectTriggers(methodData);
        }
    }
}
