using System;

namespace GC7890Sequencer
{
    // Base type of functions for conditionnal checks
    public delegate bool GuardEvent(BaseTransition transaction);

    // Base type of functions for any event on state entry, exit or transition
    public delegate void EffectEvent(object sender);

    /// <summary>
    /// The BaseTransition is the base class for a Transition in the Finite State Machine
    /// </summary>
    public class BaseTransition
    {
        private string m_TransitionName;
        public string TransitionName { get { return m_TransitionName; } }

        /// <summary>
        /// Counts guard subscribers so that at most one guard decides whether the transition may
        /// fire.
        /// </summary>
        private int m_CountGuardEventHandler=0;
        private GuardEvent m_GuardHandler = null;

        private BaseState m_Sink = null;
        public BaseState Sink { get { return m_Sink; } }

        private FSMEvent m_FSMEvent;
        public FSMEvent FSMEvent { get { return m_FSMEvent; } }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Name">Transition Name</param>
        public BaseTransition(string Name, FSMEvent fsmEvent) 
            : this(Name, fsmEvent, null)
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Name">Transition Name</param>
        /// <param name="fsmEvent">Event which will trigger this transition</param>
        /// <param name="sink">A Basestate which represents the END state of this transition</param>
        public BaseTransition(string Name, FSMEvent fsmEvent, BaseState sink)
        {
            m_TransitionName = Name;
            m_Sink = sink;
            m_FSMEvent = fsmEvent;
        }

        public event EffectEvent EffectHandler;

        /// <summary>
        /// Guards this instance.
        /// </summary>
        /// <returns></returns>
        virtual internal bool Guard()
        {
            // With no guard subscribed, the transition always passes.
            bool result = true;

            if(m_GuardHandler!=null)
            {
                result = m_GuardHandler(this);
            }
            return result;
        }
        virtual internal void Effect()
        {
            if(EffectHandler!=null)
            {
                EffectHandler(this);
            }
        }

        /// <summary>
        /// Custom accessors enforce a single guard, because a multicast delegate would return only
        /// the last subscriber's result.
        /// </summary>
        public event GuardEvent GuardHandler 
        { 
          add
          {
            lock(this)
            {
              if (m_CountGuardEventHandler == 0)
              {
                m_CountGuardEventHandler++;
                m_GuardHandler += value;
              }
              else
              {
                // A second subscriber is rejected rather than silently combined with the first.
                throw new Exception("Only one subscriber allowed");
              }
            }
          }
          remove 
          {
            lock(this)
            {
              // The count drops even if the handler was not subscribed, so removing a guard twice
              // lets the count go negative.
              m_GuardHandler-=value;
              m_CountGuardEventHandler--;
            }
          }
        }
    }
}
