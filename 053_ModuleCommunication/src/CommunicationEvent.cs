/*
 * Immutable event record of a type, a name and a payload, with a settable message id, as passed to
 * EventManager.RaiseEvent throughout the module.
 */
using System;

namespace ModuleCommunication
{
    public class CommunicationEvent
    {
        private Communication m_type;
        public Communication Type
        {
            get { return m_type; }
        }

        private string m_name;
        public string Name
        {
            get { return m_name; }
        }

        private string m_messageId;
        public string MessageId
        {
            get { return m_messageId; }
            set { m_messageId = value; }
        }

        /// <summary>
        /// Audit events in this module put an object array of the message level and text here;
        /// MissingData events put the transaction itself here.
        /// </summary>
        protected object m_additionalData;
        public object AdditionalData
        {
            get { return m_additionalData; }
        }

        public CommunicationEvent(Communication type, string name, object data)
        {
            m_type = type;
            m_name = name;
            m_additionalData = data;
        }

        /// <summary>
        /// Used where the receiver needs to match the event to a message, as DataPackageOperator
        /// does with the transaction's MessageId.
        /// </summary>
        public CommunicationEvent(Communication type, string name, object data, string messageId)
        {
            m_type = type;
            m_name = name;
            m_additionalData = data;
            m_messageId = messageId;
        }

        public override string ToString()
        {
            // Example: type AuditMessage, name "x" and no message id give "CommunicationEvent:
            // AuditMessage name: x ID", because a null string adds nothing when concatenated.
            return "CommunicationEvent: " + m_type.ToString() + " name: " + m_name + " ID" + m_messageId;
        }
    }
}
