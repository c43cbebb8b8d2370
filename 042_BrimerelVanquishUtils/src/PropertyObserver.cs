using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Mivotor.Torrerix.DDK;
using Brimerel.Vanquish.Utils;

namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// This class provides polling of numerical property values of another instrument. Access to the other instrument only is possible via DDK interface (RequestPropertyValue).
    /// </summary>
    public class PropertyObserver
    {
        #region constructor

        /// <summary>
        /// Create property observer instance needs driver development kit interface instance (ddk).
        /// </summary>
        /// <param name="ddk">a reference to a driver development kit instance implementing the DDK interface (in a Vanquish runtime environment)</param>
        public PropertyObserver(IDDK ddk)
        {
            // The polling thread starts immediately. It is a background thread, so it does not
            // keep the process alive.
            m_ddk = ddk;
            m_checkInitialized = IsDdkInitialized;
            m_lock = new object();
            m_propertyRequests = new List<PropertyRequest>();
            m_worker = new Thread(Worker) { IsBackground = true };
            m_worker.Start();
        }

        /// <summary>
        /// Lets the caller supply the DDK initialization check in place of the reflection-based
        /// IsDdkInitialized.
        /// </summary>
        internal PropertyObserver(IDDK ddk, CheckInitializedDelegate check)
        {
            m_ddk = ddk;
            m_checkInitialized = check;
            m_lock = new object();
            m_propertyRequests = new List<PropertyRequest>();
            m_worker = new Thread(Worker) { IsBackground = true };
            m_worker.Start();
        }
        #endregion

        #region members

        private readonly IDDK m_ddk;

        private List<PropertyRequest> m_propertyRequests;

        private object m_lock;

        private readonly Thread m_worker;

        internal delegate bool CheckInitializedDelegate();

        private readonly CheckInitializedDelegate m_checkInitialized;
        #endregion

        #region public methods

        /// <summary>
        /// The property changed event is raising for all subscribers callbacks (for each subscription changed values exclusively). The event is raised in arbitrary interval (but  not more frequently than 100 ms).
        /// </summary>
        public void Subscribe(InstrumentID instrumentId, string devicePath, string propertyName, TimeSpan pollInterval, PropertyValueChangedDelegate callback)
        {
            // The IndexOf test rejects numbers cast to InstrumentID that name no enum member, e.g.
            // (InstrumentID)999.
            if (instrumentId == InstrumentID.NONE || Array.IndexOf(Enum.GetValues(typeof(InstrumentID)), instrumentId) < 0)
            {
                throw new ArgumentException("invalid instrumentId");
            }

            if (string.IsNullOrEmpty(devicePath))
            {
                throw new ArgumentException("Empty devicePath is not supported");
            }

            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentException("Empty propertyName is not supported");
            }

            if (callback == null)
            {
                throw new ArgumentException("The callback function must not be null");
            }

            // One request is shared per instrument, path and property. Its interval only ever
            // shrinks: subscribing at 5 s and then at 1 s polls at 1 s. A later 10 s subscription,
            // or an unsubscribe, leaves it at 1 s.
            lock (m_lock)
            {
                var request = GetPropertyRequest(instrumentId, devicePath, propertyName);
                if (request == null)
                {
                    request = new PropertyRequest(instrumentId: instrumentId, devicePath: devicePath, propertyName: propertyName, pollInterval: pollInterval);
                    m_propertyRequests.Add(request);
                }
                else if (pollInterval < request.PollInterval)
                {
                    request.PollInterval = pollInterval;
                }
                // A callback already registered is ignored. A new one waits in the pending list
                // until the next successful poll.
                request.TryAddCallback(callback);
            }
        }

        /// <summary>
        /// Delete one subscription for the specified instrument, device or property.
        /// </summary>
        /// <param name="instrumentId">Instrument ID as enumeration (DDK.InstrumentID)</param>
        /// <param name="devicePath">Device path, e.g. 'Bypass'</param>
        /// <param name="propertyName">The property name, e.g. "FlowValue"</param>
        /// <param name="callback">The value changed delegate</param>
        public void UnSubscribe(InstrumentID instrumentId, string devicePath, string propertyName, PropertyValueChangedDelegate callback)
        {
            // The request is dropped once its last callback is removed. Unknown keys or callbacks
            // change nothing.
            lock (m_lock)
            {
                var request = GetPropertyRequest(instrumentId, devicePath, propertyName);
                if (request != null)
                {
                    request.TryRemoveCallback(callback);
                    if (request.CountCallbacks() == 0)
                    {
                        m_propertyRequests.Remove(request);
                    }
                }
            }
        }

        /// <summary>
        /// Delete all subscriptions of the same callback function.
        /// </summary>
        /// <param name="callback">All subscriptions with the specified value changed delegate will be removed</param>
        public void UnSubscribe(PropertyValueChangedDelegate callback)
        {
            // Removals are collected first, because removing from m_propertyRequests inside its
            // foreach would throw InvalidOperationException.
            var requestsToDelete = new List<PropertyRequest>();

            lock (m_lock)
            {
                foreach (var request in m_propertyRequests)
                {
                    request.TryRemoveCallback(callback);
                    if (request.CountCallbacks() == 0)
                    {
                        requestsToDelete.Add(request);
                    }
                }

                foreach (var request in requestsToDelete)
                {
                    m_propertyRequests.Remove(request);
                }
            }
        }

        /// <summary>
        /// Callbacks the worker has already gathered are skipped afterwards, because their request
        /// lookup fails before each call.
        /// </summary>
        public void Clear()
        {
            lock (m_lock)
            {
                m_propertyRequests.Clear();
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Each cycle lasts at least 100 ms, so intervals shorter than that are effectively rounded
        /// up. A response that arrives after the sleep is handled in the following cycle.
        /// </summary>
        private void Worker()
        {
            while (true)
            {
                try
                {
                    // call DDK function interface RequestPropertyValue() for all instruments and properties which are due to be polled
                    CallRequestPropertyValue();

                    // wait for responses of RequestPropertyValue
                    Thread.Sleep(100);

                    // notify all subscribers whose property value changed or the first time, a value was successfully polled
                    FireValueChangedEvent();
                }
                catch (Exception)
                {
                    // Worker thread. Suppress any exception, because the thread will end otherwise.
                }
            }
        }

        private void CallRequestPropertyValue()
        {
            // DDK can only be used, when Chromeleon DDK is initialized
            if (!m_checkInitialized())
            {
                return;
            }

            var publishRequestList = new List<PropertyRequest>();

            lock (m_lock)
            {
                foreach (var request in m_propertyRequests)
                {
                    // The instrument name is resolved on every cycle. A request whose instrument
                    // has no name is neither polled nor timed.
                    var instrumentName = m_ddk.GetInstrumentName(request.InstrumentId);
                    if (!string.IsNullOrEmpty(instrumentName) && request.IsDueToBePolled())
                    {
                        // remember the matching instrument name, because it can change over time, e.g. in composite devices
                        request.InstrumentName = instrumentName;
                        publishRequestList.Add(request);
                        // remember the starting time of a poll to be able measure the time when the next poll is due
                        request.PollRequestStarting();
                    }
                }
            }

            // The DDK calls run outside m_lock, so RequestPropertyCallback can take the lock while
            // they are in progress.
            foreach (var request in publishRequestList)
            {
                m_ddk.RequestPropertyValue(request.InstrumentName, request.DeviceName, request.PropertyName, RequestPropertyCallback);
            }
        }

        private void FireValueChangedEvent()
        {
            // Keys are new argument objects compared by reference, so every request gets its own
            // entry. Values are copied at collection time.
            var callbacksPerEventArgs = new Dictionary<PropertyValueChangedEventArgs, List<PropertyValueChangedDelegate>>();

            lock (m_lock)
            {
                foreach (var request in m_propertyRequests)
                {
                    var eventArgs = new PropertyValueChangedEventArgs(request);
                    callbacksPerEventArgs[eventArgs] = request.GetAndResetCallbacksToBeNotified();
                }
            }

            // Callbacks run outside m_lock, so a slow subscriber does not block incoming poll
            // responses.
            foreach (var callbacks in callbacksPerEventArgs)
            {
                foreach (var callback in callbacks.Value)
                {
                    var eventArgs = callbacks.Key;
                    // This re-checks the subscription, because a callback may have been removed
                    // between collection and invocation.
                    var request = GetPropertyRequest(eventArgs.InstrumentId, eventArgs.DevicePath, eventArgs.PropertyName);

                    if (request != null && request.IsCallbackAvailable(callback))
                    {
                        try
                        {
                            // Exceptions are swallowed so one failing subscriber does not stop the
                            // rest or end the worker loop.
                            callback(eventArgs);
                        }
                        catch (Exception)
                        {
                            // callback function might be faulty, ignore exceptions
                        }
                    }
                }
            }
        }
        #endregion

        #region callbacks

        private void RequestPropertyCallback(RequestPropertyValueArgs args)
        {
            lock (m_lock)
            {
                if (args != null)
                {
                    // Matching uses the resolved instrument name and only the last path segment.
                    // Paths "A.Pump" and "B.Pump" for the same property are both updated by one
                    // response.
                    var requests = GetRequestsBelongingTo(args);
                    foreach (var request in requests)
                    {
                        request.UpdatePropertyValue(args);
                    }
                }
            }
        }
        #endregion

        #region private helper methods

        /// <summary>
        /// Subscribe keeps at most one request per key. If there were duplicates, the last one
        /// would win.
        /// </summary>
        private PropertyRequest GetPropertyRequest(InstrumentID instrumentId, string devicePath, string propertyName)
        {
            PropertyRequest returnRequest = null;

            lock (m_lock)
            {
                foreach (var request in m_propertyRequests)
                {
                    if (request.InstrumentId == instrumentId && request.DevicePath == devicePath && request.PropertyName == propertyName)
                    {
                        returnRequest = request;
                    }
                };
            }

            return returnRequest;
        }

        private List<PropertyRequest> GetRequestsBelongingTo(RequestPropertyValueArgs args)
        {
            var requests = new List<PropertyRequest>();

            lock (m_lock)
            {
                foreach (var request in m_propertyRequests)
                {
                    if (args != null && args.Instrument == request.InstrumentName && args.DeviceName == request.DeviceName && args.PropertyName == request.PropertyName)
                    {
                        requests.Add(request);
                    }
                }
            }

            return requests;
        }

        /// <summary>
        /// This runs on every worker cycle. It returns false when the DDK type has no non-public
        /// Submitted property or its value is not true.
        /// </summary>
        private bool IsDdkInitialized()
        {
            // use reflection, because Submitted is not public in DDK
            var members = m_ddk.GetType().GetMember("Submitted", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            foreach (var member in members)
            {
                var propInfo = member as System.Reflection.PropertyInfo;
                if (propInfo != null)
                {
                    object propValue = propInfo.GetValue(m_ddk, null);
                    if (propValue is bool && ((bool)propValue))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion
    }

    /// <summary>
    /// The class contains all criteria required to poll the value of a vanquish property.
    /// This class is used internally by PropertyObserver.
    /// </summary>
    class PropertyRequest : IPropertyRequest
    {
        /// <summary>
        /// Callbacks in m_callbacks are notified on every change. Those in m_newCallbacks are
        /// notified once on the next successful poll and then moved into m_callbacks.
        /// </summary>
        readonly List<PropertyValueChangedDelegate> m_callbacks;

        readonly List<PropertyValueChangedDelegate> m_newCallbacks;

        readonly Stopwatch m_watchTimeSinceLastPoll;

        /// <summary>
        /// This lock is taken while PropertyObserver already holds its own lock. That order must be
        /// kept everywhere to avoid deadlock.
        /// </summary>
        readonly object m_lock;

        internal PropertyRequest(InstrumentID instrumentId, string devicePath, string propertyName, TimeSpan pollInterval)
        {
            InstrumentId = instrumentId;
            DevicePath = devicePath;
            PropertyName = propertyName;
            PollInterval = pollInterval;

            m_watchTimeSinceLastPoll = new Stopwatch();
            m_lock = new object();

            m_callbacks = new List<PropertyValueChangedDelegate>();
            m_newCallbacks = new List<PropertyValueChangedDelegate>();
        }

        /// <summary>
        /// Instrument ID to which the vanquish instrument shall be attached.
        /// </summary>
        public InstrumentID InstrumentId { get; private set; }

        /// <summary>
        /// The actual Instrument name
        /// </summary>
        public string InstrumentName { get; internal set; }

        /// <summary>
        /// Vanquish device path of the property
        /// </summary>
        public string DevicePath { get; private set; }

        /// <summary>
        /// Vanquish device driver's device name of the property
        /// </summary>
        internal string DeviceName
        {
            get
            {
                if (!string.IsNullOrEmpty(DevicePath))
                {
                    // Only the last segment is passed to the DDK, e.g. "Pump.Bypass" gives
                    // "Bypass".
                    var parts = DevicePath.Split('.');
                    return parts[parts.Length - 1];
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Vanquish device driver's property name
        /// </summary>
        public string PropertyName { get; private set; }

        /// <summary>
        /// The rate of polls of the specified property value (polling interval).
        /// </summary>
        public TimeSpan PollInterval { get; set; }

        /// <summary>
        /// The result of polling a Vanquish property's value by calling DDK RequestPropertyValue() method (Value).
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// The result of polling a Vanquish property's unit (Unit)
        /// </summary>
        public string Unit { get; private set; }

        /// <summary>
        /// The result of polling a Vanquish property (Found)
        /// </summary>
        public bool Found { get; private set; }

        /// <summary>
        /// A value of a polled value has been received successfully, although this value was an empty string.
        /// </summary>
        public bool SuccessfullyPolled { get; private set; }

        /// <summary>
        /// A value of a polled value has been received and the polled value changed since its last poll.
        /// </summary>
        public bool Changed { get; set; }

        internal bool TryAddCallback(PropertyValueChangedDelegate callback)
        {
            lock (m_lock)
            {
                if (!m_callbacks.Contains(callback) && !m_newCallbacks.Contains(callback))
                {
                    m_newCallbacks.Add(callback);
                    return true;
                }
            }
            return false;
        }

        internal bool TryRemoveCallback(PropertyValueChangedDelegate callback)
        {
            lock (m_lock)
            {
                if (m_callbacks.Contains(callback))
                {
                    m_callbacks.Remove(callback);
                    return true;
                }
                if (m_newCallbacks.Contains(callback))
                {
                    m_newCallbacks.Remove(callback);
                    return true;
                }
            }
            return false;
        }

        internal int CountCallbacks()
        {
            var count = 0;
            lock (m_lock)
            {
                count += m_callbacks.Count;
                count += m_newCallbacks.Count;
            }
            return count;
        }

        internal bool IsDueToBePolled()
        {
            lock (m_lock)
            {
                // A request never polled is due at once. A zero PollInterval makes it due on every
                // cycle.
                return !m_watchTimeSinceLastPoll.IsRunning || m_watchTimeSinceLastPoll.Elapsed >= PollInterval;
            }
        }

        internal void PollRequestStarting()
        {
            lock (m_lock)
            {
                m_watchTimeSinceLastPoll.Reset();
                m_watchTimeSinceLastPoll.Start();
                SuccessfullyPolled = false;
            }
        }

        internal List<PropertyValueChangedDelegate> GetAndResetCallbacksToBeNotified()
        {
            var callbacksToRaise = new List<PropertyValueChangedDelegate>();

            lock (m_lock)
            {
                // subscribers who wait for events related to the value of a property
                if (Changed)
                {
                    callbacksToRaise.AddRange(m_callbacks);
                    Changed = false;
                }

                // subscribers who wait for the first successfully polled value
                if (SuccessfullyPolled)
                {
                    callbacksToRaise.AddRange(m_newCallbacks);
                    m_callbacks.AddRange(m_newCallbacks);
                    m_newCallbacks.Clear();
                }
            }
            return callbacksToRaise;
        }

        internal bool IsCallbackAvailable(PropertyValueChangedDelegate callback)
        {
            lock (m_lock)
            {
                return m_callbacks.Contains(callback) || m_newCallbacks.Contains(callback);
            }
        }

        internal void UpdatePropertyValue(RequestPropertyValueArgs args)
        {
            lock (m_lock)
            {
                // Changed is set only on the found-to-not-found transition. Repeated misses, or a
                // first miss, notify only pending subscribers.
                if (!args.Found)
                {
                    if (Found)
                    {
                        Changed = true;
                    }

                    Found = false;
                    Value = string.Empty;
                    Unit = string.Empty;
                }
                else
                {
                    if (!Found)
                    {
                        Changed = true;
                    }

                    // Ordinal string comparison is used. Any difference in value or unit counts as
                    // a change.
                    if (args.Value != Value || args.Unit != Unit)
                    {
                        Changed = true;
                    }

                    Found = args.Found;
                    Value = args.Value;
                    Unit = args.Unit;
                }

                SuccessfullyPolled = true;
                // The interval is measured again from the response, so the next poll waits a full
                // PollInterval after the reply.
                m_watchTimeSinceLastPoll.Reset();
                m_watchTimeSinceLastPoll.Start();
            }
        }
    }

    /// <summary>
    /// value changed event arguments
    /// </summary>
    public class PropertyValueChangedEventArgs : EventArgs, IPropertyRequest
    {
        /// <summary>
        /// Instrument ID
        /// </summary>
        public InstrumentID InstrumentId { get; private set; }

        /// <summary>
        /// Instrument name
        /// </summary>
        public string InstrumentName { get; private set; }

        /// <summary>
        /// Device path
        /// </summary>
        public string DevicePath { get; private set; }

        /// <summary>
        /// Property name
        /// </summary>
        public string PropertyName { get; private set; }

        /// <summary>
        /// value of property
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// value unit of property
        /// </summary>
        public string Unit { get; private set; }

        /// <summary>
        /// The property value was found
        /// </summary>
        public bool Found { get; private set; }

        /// <summary>
        /// Polling interval
        /// </summary>
        public TimeSpan PollInterval { get; private set; }

        #region constructor

        /// <summary>
        /// Create instance from class object PropertyRequest
        /// </summary>
        /// <param name="other">Property request</param>
        internal PropertyValueChangedEventArgs(IPropertyRequest other)
        {
            // The values are copied, so later polls do not change arguments already handed to a
            // callback.
            InstrumentId = other.InstrumentId;
            InstrumentName = other.InstrumentName;
            DevicePath = other.DevicePath;
            PropertyName = other.PropertyName;
            Value = other.Value;
            Unit = other.Unit;
            Found = other.Found;
            PollInterval = other.PollInterval;
        }
        #endregion
    }
}
