/*
 * Holds one transaction's simulated acknowledge delay, answer delay and answer object;
 * CommunicationTransaction zeroes a delay once it has elapsed, and a zero delay makes its check
 * return false.
 */
using System;


namespace ModuleCommunication
{
    public class SimulationBehaviour 
    {
        private TimeSpan m_acknowledgeDelay;
        public TimeSpan AcknowledgeDelay
        {
            get { return m_acknowledgeDelay; }
            set { m_acknowledgeDelay = value; }
        }

        private TimeSpan m_answerDelay;
        public TimeSpan AnswerDelay
        {
            get { return m_answerDelay; }
            set { m_answerDelay = value; }
        }

        private object m_answer;
        public object Answer
        {
            get { return m_answer; }
            set { m_answer = value; }
        }

        /// <summary>
        /// Stores the values as given with no checks; passing zero for a delay leaves that delay's
        /// check off from the start.
        /// </summary>
        public SimulationBehaviour(TimeSpan acknowledgeDelay, TimeSpan answerDelay, Object answer)
        {
            m_acknowledgeDelay = acknowledgeDelay;
            m_answerDelay = answerDelay;
            m_answer = answer;
        }
    }
}
