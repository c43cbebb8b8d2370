using System.Collections.Generic;

namespace GC7890Sequencer
{
    /// <summary>
    /// The BaseState is the base class of a State in the Finite State Machine.
    /// </summary>
    public class BaseState
    {
        private string m_StateName;
        public string StateName { get { return m_StateName; } }

        public BaseState(string stateName)
		{
            m_StateName = stateName;
		}
        public BaseState()
            : this("UNNAMED STATE")
        { }

        private Dictionary<FSMEvent, List<BaseTransition>> m_TransitionDict = 
            new Dictionary<FSMEvent, List<BaseTransition>>();

        /// <summary>
        /// Runs the event.
        /// </summary>
        /// <param name="fsmEvent">The fsm event.</param>
        /// <returns>A Basestate</returns>
        public BaseState RunEvent(FSMEvent fsmEvent)
        {
            // Stays this state when no transition exists for the event or every guard fails, so
            // callers always get a non-null state back.
            BaseState nextState = this;

            if (this.ContainsTransition(fsmEvent))
            {
                foreach (BaseTransition transaction in this.GetTransitions(fsmEvent))
                {
                    // Transitions are tried in the order they were added; the first one whose
                    // guard passes wins and the rest are skipped.
                    if (transaction.Guard())
                    {
                        // Order is exit of the old state, then the transition effect, then entry
                        // of the sink, so each handler sees the previous step done.
                        this.OnExit();
                        transaction.Effect();
                        nextState = transaction.Sink ?? this;
                        // A transition built without a sink leaves Sink null; it then re-enters
                        // this state.
                        nextState.OnEnter();

                        // Stop the loop when found one "executable" transition for the given event
                        break;
                    }
                }
            }
            return nextState;
        }

        public event EffectEvent EnterHandler;
        public event EffectEvent ExitHandler;

        /// <summary>
        /// Several transitions may share one event; they are kept in insertion order, which sets
        /// their guard priority in RunEvent.
        /// </summary>
        public void AddTransition(BaseTransition transaction)
        {
            if (this.ContainsTransition(transaction.FSMEvent))
            {
                // Event label already used
                m_TransitionDict[transaction.FSMEvent].Add(transaction);
            }
            else
            {
                List<BaseTransition> subTransitionList = new List<BaseTransition>();
                subTransitionList.Add(transaction);

                // Transitions are stored w/o any specific sort
                m_TransitionDict.Add(transaction.FSMEvent,subTransitionList);
            }
        }

        protected bool ContainsTransition(FSMEvent fsmEvent)
        {
            return m_TransitionDict.ContainsKey(fsmEvent);
        }
        
        protected List<BaseTransition> GetTransitions(FSMEvent fsmEvent)
        {
            // Throws KeyNotFoundException for an unknown event, so callers check
            // ContainsTransition first.
            return m_TransitionDict[fsmEvent];
        }

        protected virtual void OnEnter()
        {
          if(EnterHandler!=null)
          {
            EnterHandler(this);
          }        
        }
        protected virtual void OnExit()
        {
          if(ExitHandler!=null)
          {
            ExitHandler(this);
          }   
        }
    }
}
