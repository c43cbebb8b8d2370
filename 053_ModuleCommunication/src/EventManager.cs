/*
 * Routes communication events to handlers registered by event type, usually through the single
 * shared instance from GetInstance. Module-status and data-package events are kept per module
 * name; every other event type is kept per Communication value only. Subscribe and Unsubscribe
 * change those maps under a lock on the map they touch. RaiseEvent copies the matching handlers
 * under the same lock and calls them after releasing it.
 */
using System.Collections.Generic;

namespace ModuleCommunication
{
    /// <summary>
    /// does the propagation of all the incoming events 
    /// from the underlaying communication classes
    /// </summary>
    public class EventManager
    {
        /// <summary>
        /// holds all subscriptions for datapackages
        /// </summary>
        private Dictionary<string, List<EventReceivedHandler>> m_dataSubscribers;

        /// <summary>
        /// holds all subscriptions for modulestatus
        /// </summary>
        private Dictionary<string, List<EventReceivedHandler>> m_statusSubscribers;

        /// <summary>
        /// holds all subscriptions for other events
        /// </summary>
        private Dictionary<Communication, List<EventReceivedHandler>> m_eventSubscribers;

        /// <summary>
        /// singleton instance variable
        /// </summary>
        private static volatile EventManager m_eventManagerInstance;

        /// <summary>
        /// initializes the subscription lists
        /// </summary>
        public EventManager()
        {
            // Each map has its own lock (the map object itself), so status, data and other
            // subscriptions do not block one another.
            m_dataSubscribers = new Dictionary<string, List<EventReceivedHandler>>();
            m_statusSubscribers = new Dictionary<string, List<EventReceivedHandler>>();
            m_eventSubscribers = new Dictionary<Communication, List<EventReceivedHandler>>();
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <returns></returns>
        public static EventManager GetInstance()
        {
            // Double-checked creation: the first unlocked check avoids locking once the instance
            // exists, and the second check inside the lock stops two threads that both saw null
            // from creating two managers. The field is volatile so other threads see the new
            // instance once it is assigned.
            if(m_eventManagerInstance == null)
            {
                lock (EventManager.m_eventManagerSyncObject)
                {
                    if(m_eventManagerInstance == null)
                        m_eventManagerInstance = new EventManager();
                }
            }
            return m_eventManagerInstance;
        }

        /// <summary>
        /// subscribes to all feature events (data packages, status)
        /// </summary>
        /// <param name="name">the module name</param>
        /// <param name="handler">the handler to call when an event is fired</param>
        public void Subscribe(Communication type, string name, EventReceivedHandler handler)
        {
            // For status and data events, handlers are keyed by module name; the same handler
            // added twice is stored twice and will be called twice.
            if (type == Communication.ModuleStatusReceived)
            {
                lock (m_statusSubscribers)
                {
                    if (!m_statusSubscribers.ContainsKey(name))
                    {
                        m_statusSubscribers[name] = new List<EventReceivedHandler>();
                    }
                    m_statusSubscribers[name].Add(handler);
                }
            }
            else if (type == Communication.DataPackageReceived)
            {
                lock (m_dataSubscribers)
                {
                    if (!m_dataSubscribers.ContainsKey(name))
                    {
                        m_dataSubscribers[name] = new List<EventReceivedHandler>();
                    }
                    m_dataSubscribers[name].Add(handler);
                }
            }
            else
            {
                // Any other event type ignores the name and is registered per type only.
                Subscribe(type, handler);
            }
        }

        /// <summary>
        /// unsubscribes an event type
        /// </summary>
        /// <param name="type"></param>
        /// <param name="name">the module name</param>
        /// <param name="handler"></param>
        public void Unsubscribe(Communication type, string name, EventReceivedHandler handler)
        {
            if (type == Communication.ModuleStatusReceived)
            {
                lock (m_statusSubscribers)
                {
                    // List.Remove removes one occurrence, so a handler subscribed twice needs two
                    // Unsubscribe calls; the Contains check only skips unknown handlers.
                    if (m_statusSubscribers.ContainsKey(name) && m_statusSubscribers[name].Contains(handler))
                    {
                        m_statusSubscribers[name].Remove(handler);
                    }
                }
            }
            else if (type == Communication.DataPackageReceived)
            {
                lock (m_dataSubscribers)
                {
                    if (m_dataSubscribers.ContainsKey(name) && m_dataSubscribers[name].Contains(handler))
                    {
                        m_dataSubscribers[name].Remove(handler);
                    }
                }
            }
            else
            {
                // Mirrors Subscribe: other event types are removed per type, without regard to
                // name.
                Unsubscribe(type, handler);
            }
        }

        /// <summary>
        /// subscribes a given event type with given eventhandler
        /// </summary>
        /// <param name="type"></param>
        /// <param name="handler"></param>
        public void Subscribe(Communication type, EventReceivedHandler handler)
        {
            lock (m_eventSubscribers)
            {
                if (!m_eventSubscribers.ContainsKey(type))
                {
                    m_eventSubscribers[type] = new List<EventReceivedHandler>();
                }
                m_eventSubscribers[type].Add(handler);
            }
        }

        /// <summary>
        /// unsubscribes an event type
        /// </summary>
        /// <param name="type"></param>
        /// <param name="handler"></param>
        public void Unsubscribe(Communication type, EventReceivedHandler handler)
        {
            lock (m_eventSubscribers)
            {
                if (m_eventSubscribers.ContainsKey(type) && m_eventSubscribers[type].Contains(handler))
                {
                    m_eventSubscribers[type].Remove(handler);
                }
            }
        }
        /// <summary>
        /// will call all registered handler with this event evt
        /// </summary>
        /// <param name="evt"></param>
        public void RaiseEvent(CommunicationEvent evt)
        {
            // Handlers are copied into a local list so they can be called outside the lock; a
            // handler that subscribes or unsubscribes during the call then neither deadlocks nor
            // changes the list being iterated.
            var notificationList = new List<EventReceivedHandler>();
            var name = evt.Name;
            switch (evt.Type)
            {
                case Communication.ModuleStatusReceived:

                    lock (m_statusSubscribers)
                    {
                        // A status event without a module name reaches no handler, even if
                        // handlers exist.
                        if (!string.IsNullOrEmpty(name) && m_statusSubscribers.ContainsKey(name) && m_statusSubscribers[name] != null)
                        {
                            foreach (var handler in m_statusSubscribers[name])
                            {
                                notificationList.Add(handler);
                            }
                        }
                    }
                    break;

                case Communication.DataPackageReceived:

                    lock (m_dataSubscribers)
                    {
                        // Data-package events follow the same rule: a null or empty name reaches
                        // nobody.
                        if (!string.IsNullOrEmpty(name) && m_dataSubscribers.ContainsKey(name) && m_dataSubscribers[name] != null)
                        {
                            foreach (var handler in m_dataSubscribers[name])
                            {
                                notificationList.Add(handler);
                            }
                        }
                    }
                    break;

                default:
                    // Every other event type goes to handlers subscribed by type alone, with no
                    // name check.
                    lock (m_eventSubscribers)
                    {
                        if (m_eventSubscribers.ContainsKey(evt.Type) && m_eventSubscribers[evt.Type] != null)
                        {
                            foreach (var handler in m_eventSubscribers[evt.Type])
                            {
                                notificationList.Add(handler);
                            }
                        }
                    }
                    break;
            }

            // Handlers run one after another on the raising thread, in subscription order. An
            // exception thrown by one handler stops the rest and reaches the caller of RaiseEvent.
            foreach (var handler in notificationList)
            {
                handler.Invoke(evt);
            }
        }
        #region Singelton stuff

        /// <summary>
        /// the sync object to use instead of an recursive lock
        /// </summary>
        private static object m_eventManagerSyncObject = new object();

        #endregion
    }
}
