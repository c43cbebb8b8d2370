namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice {
    
    
    /// <summary>
    /// This class implements the proxy used by the client for communication with the service
    /// </summary>
    internal partial class PalPlusMachineWebserviceSoapClient : System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>, PalPlusMachineWebserviceSoap {
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetActivityEvents"/>
        /// </summary>
        /// <param name="scopeId">SCOPE ID of the activity</param>
        /// <param name="callback">The callback to be invoked when the service request completes.</param>
        /// <param name="asyncState">A user-provided context object that is returned to the callback when it is invoked to indicate that the service request has completed.</param>
        /// <returns>An <see cref="IAsyncResult"/> instance used to track the request processing.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetActivityEvents(uint scopeId, System.AsyncCallback callback, object asyncState) {
            // Starts the call on the channel and returns at once. The matching
            // EndGetActivityEvents must later be called with the returned IAsyncResult to get the
            // events or to surface any fault.
            return base.Channel.BeginGetActivityEvents(scopeId, callback, asyncState);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetActivityEvents"/>
        /// </summary>
        /// <param name="result">The <see cref="IAsyncResult"/> instance used to track the request processing.</param>
        /// <returns>An <see cref="ActivityEventDataType[]"/> that can be used to retrieve the service response.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Telbezo.Palplus.PalPlusApi.PalPlusWebservice.ActivityEventDataType[] EndGetActivityEvents(System.IAsyncResult result) {
            // Blocks until the call started by BeginGetActivityEvents is done. A fault or
            // communication error from the service is thrown here, not in the Begin call.
            return base.Channel.EndGetActivityEvents(result);
        }
        
        /// <summary>
        /// Adapter used by InvokeAsync. inValues holds the arguments in the same order as the array
        /// built in GetActivityEventsAsync, so slot 0 is the scope id.
        /// </summary>
        private System.IAsyncResult OnBeginGetActivityEvents(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unboxing needs the exact boxed type. The value must have been boxed as uint; a boxed
            // int would throw InvalidCastException here.
            uint scopeId = ((uint)(inValues[0]));
            return this.BeginGetActivityEvents(scopeId, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single return value in an array so the event args can read it from Results at
        /// index 0. Changing the position or count breaks GetActivityEventsCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetActivityEvents(System.IAsyncResult result) {
            Telbezo.Palplus.PalPlusApi.PalPlusWebservice.ActivityEventDataType[] retVal = this.EndGetActivityEvents(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs through the SendOrPostCallback that InvokeAsync posts to the synchronization
        /// context captured when the call started. On a UI thread, handlers therefore run on that
        /// thread.
        /// </summary>
        private void OnGetActivityEventsCompleted(object state) {
            // With no subscriber the outcome is dropped, including any error, so a failed call
            // goes unnoticed.
            if ((this.GetActivityEventsCompleted != null)) {
                // state is always the InvokeAsyncCompletedEventArgs that ClientBase builds after
                // the End adapter runs. It carries Results, Error, Cancelled and the caller's
                // userState.
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetActivityEventsCompleted(this, new GetActivityEventsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetActivityEvents"/>
        /// </summary>
        /// <param name="scopeId">SCOPE ID of the activity</param>
        public void GetActivityEventsAsync(uint scopeId) {
            // Passes a null userState. Handlers then cannot tell concurrent calls apart by state.
            this.GetActivityEventsAsync(scopeId, null);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetActivityEvents"/>
        /// </summary>
        /// <param name="scopeId">SCOPE ID of the activity</param>
        /// <param name="userState">A user-provided context object that is returned by <see cref="GetActivityEventsCompleted"/>.</param>
        public void GetActivityEventsAsync(uint scopeId, object userState) {
            // The three delegates are created on first use and cached for the life of the client.
            // The checks are not locked, but racing callers only build equal delegates, so the
            // result is the same.
            if ((this.onBeginGetActivityEventsDelegate == null)) {
                this.onBeginGetActivityEventsDelegate = new BeginOperationDelegate(this.OnBeginGetActivityEvents);
            }
            if ((this.onEndGetActivityEventsDelegate == null)) {
                this.onEndGetActivityEventsDelegate = new EndOperationDelegate(this.OnEndGetActivityEvents);
            }
            if ((this.onGetActivityEventsCompletedDelegate == null)) {
                this.onGetActivityEventsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetActivityEventsCompleted);
            }
            // The argument array order must match the indexes read in OnBeginGetActivityEvents.
            base.InvokeAsync(this.onBeginGetActivityEventsDelegate, new object[] {
                        scopeId}, this.onEndGetActivityEventsDelegate, this.onGetActivityEventsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Invokes the GetSupportedStatusEndpoints operation.
        /// </summary>
        /// <param name="subscription">Subscription type, either Activity or Result</param>
        public string[] GetSupportedStatusEndpoints(Telbezo.Palplus.PalPlusApi.PalPlusWebservice.StatusSubscriptionType subscription) {
            // Blocking call. A service fault surfaces as an exception from the channel.
            return base.Channel.GetSupportedStatusEndpoints(subscription);
        }

        /// <summary>
        /// Asynchronous variant of <see cref="GetSupportedStatusEndpoints"/>
        /// </summary>
        /// <param name="subscription">Subscription type, either Activity or Result</param>
        /// <param name="callback">The callback to be invoked when the service request completes.</param>
        /// <param name="asyncState">A user-provided context object that is returned to the callback when it is invoked to indicate that the service request has completed.</param>
        /// <returns>An <see cref="IAsyncResult"/> instance used to track the request processing.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSupportedStatusEndpoints(Telbezo.Palplus.PalPlusApi.PalPlusWebservice.StatusSubscriptionType subscription, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSupportedStatusEndpoints(subscription, callback, asyncState);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetSupportedStatusEndpoints"/>
        /// </summary>
        /// <param name="result">The <see cref="IAsyncResult"/> instance used to track the request processing.</param>
        /// <returns>An <see cref="System.String[]"/> that can be used to retrieve the service response.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string[] EndGetSupportedStatusEndpoints(System.IAsyncResult result) {
            return base.Channel.EndGetSupportedStatusEndpoints(result);
        }

        /// <summary>
        /// Slot 0 holds the subscription type boxed by GetSupportedStatusEndpointsAsync. Unboxing
        /// needs the same enum type.
        /// </summary>
        private System.IAsyncResult OnBeginGetSupportedStatusEndpoints(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Telbezo.Palplus.PalPlusApi.PalPlusWebservice.StatusSubscriptionType subscription = ((Telbezo.Palplus.PalPlusApi.PalPlusWebservice.StatusSubscriptionType)(inValues[0]));
            return this.BeginGetSupportedStatusEndpoints(subscription, callback, asyncState);
        }
        
        /// <summary>
        /// The endpoint array goes into Results at index 0, where
        /// GetSupportedStatusEndpointsCompletedEventArgs reads it.
        /// </summary>
        private object[] OnEndGetSupportedStatusEndpoints(System.IAsyncResult result) {
            string[] retVal = this.EndGetSupportedStatusEndpoints(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raised on the captured synchronization context. Without a handler the result and any
        /// error are discarded.
        /// </summary>
        private void OnGetSupportedStatusEndpointsCompleted(object state) {
            if ((this.GetSupportedStatusEndpointsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetSupportedStatusEndpointsCompleted(this, new GetSupportedStatusEndpointsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetSupportedStatusEndpoints"/>
        /// </summary>
        /// <param name="subscription">Subscription type, either Activity or Result</param>
        public void GetSupportedStatusEndpointsAsync(Telbezo.Palplus.PalPlusApi.PalPlusWebservice.StatusSubscriptionType subscription) {
            this.GetSupportedStatusEndpointsAsync(subscription, null);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetSupportedStatusEndpoints"/>
        /// </summary>
        /// <param name="subscription">Subscription type, either Activity or Result</param>
        /// <param name="userState">A user-provided context object that is returned by <see cref="GetSupportedStatusEndpointsCompleted"/>.</param>
        public void GetSupportedStatusEndpointsAsync(Telbezo.Palplus.PalPlusApi.PalPlusWebservice.StatusSubscriptionType subscription, object userState) {
            // The delegates are built once per client instance and then reused for every later
            // asynchronous call of this operation.
            if ((this.onBeginGetSupportedStatusEndpointsDelegate == null)) {
                this.onBeginGetSupportedStatusEndpointsDelegate = new BeginOperationDelegate(this.OnBeginGetSupportedStatusEndpoints);
            }
            if ((this.onEndGetSupportedStatusEndpointsDelegate == null)) {
                this.onEndGetSupportedStatusEndpointsDelegate = new EndOperationDelegate(this.OnEndGetSupportedStatusEndpoints);
            }
            if ((this.onGetSupportedStatusEndpointsCompletedDelegate == null)) {
                this.onGetSupportedStatusEndpointsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSupportedStatusEndpointsCompleted);
            }
            // The single-element array must line up with inValues[0] in
            // OnBeginGetSupportedStatusEndpoints.
            base.InvokeAsync(this.onBeginGetSupportedStatusEndpointsDelegate, new object[] {
                        subscription}, this.onEndGetSupportedStatusEndpointsDelegate, this.onGetSupportedStatusEndpointsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Invokes the AddDataLoggingSubscription operation.
        /// </summary>
        /// <param name="clientId">Client id which is received by calling <see cref="PalPlusMachineWebserviceSoap.GetClientGuid()"/></param>
        /// <param name="subscription"></param>
        public int AddDataLoggingSubscription(System.Guid clientId, Telbezo.Palplus.PalPlusApi.PalPlusWebservice.StatusSubscriptionType subscription) {
            // Returns the subscription id that RemoveDataLoggingSubscription and
            // GetDataLoggingUpdate take. clientId is the Guid from GetClientGuid.
            return base.Channel.AddDataLoggingSubscription(clientId, subscription);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="AddDataLoggingSubscription"/>
        /// </summary>
        /// <param name="clientId">Client id which is received by calling <see cref="PalPlusMachineWebserviceSoap.GetClientGuid()"/></param>
        /// <param name="subscription"></param>
        /// <param name="callback">The callback to be invoked when the service request completes.</param>
        /// <param name="asyncState">A user-provided context object that is returned to the callback when it is invoked to indicate that the service request has completed.</param>
        /// <returns>An <see cref="IAsyncResult"/> instance used to track the request processing.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginAddDataLoggingSubscription(System.Guid clientId, Telbezo.Palplus.PalPlusApi.PalPlusWebservice.StatusSubscriptionType subscription, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddDataLoggingSubscription(clientId, subscription, callback, asyncState);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="AddDataLoggingSubscription"/>
        /// </summary>
        /// <param name="result">The <see cref="IAsyncResult"/> instance used to track the request processing.</param>
        /// <returns>An <see cref="int"/> that can be used to retrieve the service response.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public int EndAddDataLoggingSubscription(System.IAsyncResult result) {
            return base.Channel.EndAddDataLoggingSubscription(result);
        }
        
        /// <summary>
        /// The order is clientId at slot 0, then subscription at slot 1, matching the array in
        /// AddDataLoggingSubscriptionAsync. Swapping either side makes the unboxing throw.
        /// </summary>
        private System.IAsyncResult OnBeginAddDataLoggingSubscription(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            Telbezo.Palplus.PalPlusApi.PalPlusWebservice.StatusSubscriptionType subscription = ((Telbezo.Palplus.PalPlusApi.PalPlusWebservice.StatusSubscriptionType)(inValues[1]));
            return this.BeginAddDataLoggingSubscription(clientId, subscription, callback, asyncState);
        }
        
        /// <summary>
        /// The boxed int subscription id is placed at Results index 0 for
        /// AddDataLoggingSubscriptionCompletedEventArgs.
        /// </summary>
        private object[] OnEndAddDataLoggingSubscription(System.IAsyncResult result) {
            int retVal = this.EndAddDataLoggingSubscription(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Subscribers get the subscription id only through this event. If none is attached, the id
        /// is lost and the subscription cannot be removed by it.
        /// </summary>
        private void OnAddDataLoggingSubscriptionCompleted(object state) {
            if ((this.AddDataLoggingSubscriptionCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.AddDataLoggingSubscriptionCompleted(this, new AddDataLoggingSubscriptionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="AddDataLoggingSubscription"/>
        /// </summary>
        /// <param name="clientId">Client id which is received by calling <see cref="PalPlusMachineWebserviceSoap.GetClientGuid()"/></param>
        /// <param name="subscription"></param>
        public void AddDataLoggingSubscriptionAsync(System.Guid clientId, Telbezo.Palplus.PalPlusApi.PalPlusWebservice.StatusSubscriptionType subscription) {
            this.AddDataLoggingSubscriptionAsync(clientId, subscription, null);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="AddDataLoggingSubscription"/>
        /// </summary>
        /// <param name="clientId">Client id which is received by calling <see cref="PalPlusMachineWebserviceSoap.GetClientGuid()"/></param>
        /// <param name="subscription"></param>
        /// <param name="userState">A user-provided context object that is returned by <see cref="AddDataLoggingSubscriptionCompleted"/>.</param>
        public void AddDataLoggingSubscriptionAsync(System.Guid clientId, Telbezo.Palplus.PalPlusApi.PalPlusWebservice.StatusSubscriptionType subscription, object userState) {
            if ((this.onBeginAddDataLoggingSubscriptionDelegate == null)) {
                this.onBeginAddDataLoggingSubscriptionDelegate = new BeginOperationDelegate(this.OnBeginAddDataLoggingSubscription);
            }
            if ((this.onEndAddDataLoggingSubscriptionDelegate == null)) {
                this.onEndAddDataLoggingSubscriptionDelegate = new EndOperationDelegate(this.OnEndAddDataLoggingSubscription);
            }
            if ((this.onAddDataLoggingSubscriptionCompletedDelegate == null)) {
                this.onAddDataLoggingSubscriptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddDataLoggingSubscriptionCompleted);
            }
            // Two arguments, in the order OnBeginAddDataLoggingSubscription reads them.
            base.InvokeAsync(this.onBeginAddDataLoggingSubscriptionDelegate, new object[] {
                        clientId,
                        subscription}, this.onEndAddDataLoggingSubscriptionDelegate, this.onAddDataLoggingSubscriptionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Invokes the NotifyTopic operation.
        /// </summary>
        /// <param name="notificationEvent">Object describing the event that is to be passed to the other subscribers</param>
        public void NotifyTopic(Telbezo.Palplus.PalPlusApi.PalPlusWebservice.Notification notificationEvent) {
            // One-way in effect: no value comes back, but the call still blocks until the service
            // replies or faults.
            base.Channel.NotifyTopic(notificationEvent);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="NotifyTopic"/>
        /// </summary>
        /// <param name="notificationEvent">Object describing the event that is to be passed to the other subscribers</param>
        /// <param name="callback">The callback to be invoked when the service request completes.</param>
        /// <param name="asyncState">A user-provided context object that is returned to the callback when it is invoked to indicate that the service request has completed.</param>
        /// <returns>An <see cref="IAsyncResult"/> instance used to track the request processing.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginNotifyTopic(Telbezo.Palplus.PalPlusApi.PalPlusWebservice.Notification notificationEvent, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginNotifyTopic(notificationEvent, callback, asyncState);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="NotifyTopic"/>
        /// </summary>
        /// <param name="result">The <see cref="IAsyncResult"/> instance used to track the request processing.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndNotifyTopic(System.IAsyncResult result) {
            // Must still be called for a void operation. It is the only place where a fault from
            // the NotifyTopic call is thrown.
            base.Channel.EndNotifyTopic(result);
        }
        
        /// <summary>
        /// Slot 0 holds the notification passed to NotifyTopicAsync. A null notification unboxes as
        /// null and is sent as is.
        /// </summary>
        private System.IAsyncResult OnBeginNotifyTopic(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Telbezo.Palplus.PalPlusApi.PalPlusWebservice.Notification notificationEvent = ((Telbezo.Palplus.PalPlusApi.PalPlusWebservice.Notification)(inValues[0]));
            return this.BeginNotifyTopic(notificationEvent, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the operation has no result. The completion handler uses the plain
        /// AsyncCompletedEventArgs and never reads Results.
        /// </summary>
        private object[] OnEndNotifyTopic(System.IAsyncResult result) {
            this.EndNotifyTopic(result);
            return null;
        }
        
        /// <summary>
        /// Only Error, Cancelled and UserState are forwarded, since a void operation has no result
        /// to pass.
        /// </summary>
        private void OnNotifyTopicCompleted(object state) {
            if ((this.NotifyTopicCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.NotifyTopicCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="NotifyTopic"/>
        /// </summary>
        /// <param name="notificationEvent">Object describing the event that is to be passed to the other subscribers</param>
        public void NotifyTopicAsync(Telbezo.Palplus.PalPlusApi.PalPlusWebservice.Notification notificationEvent) {
            this.NotifyTopicAsync(notificationEvent, null);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="NotifyTopic"/>
        /// </summary>
        /// <param name="notificationEvent">Object describing the event that is to be passed to the other subscribers</param>
        /// <param name="userState">A user-provided context object that is returned by <see cref="NotifyTopicCompleted"/>.</param>
        public void NotifyTopicAsync(Telbezo.Palplus.PalPlusApi.PalPlusWebservice.Notification notificationEvent, object userState) {
            if ((this.onBeginNotifyTopicDelegate == null)) {
                this.onBeginNotifyTopicDelegate = new BeginOperationDelegate(this.OnBeginNotifyTopic);
            }
            if ((this.onEndNotifyTopicDelegate == null)) {
                this.onEndNotifyTopicDelegate = new EndOperationDelegate(this.OnEndNotifyTopic);
            }
            if ((this.onNotifyTopicCompletedDelegate == null)) {
                this.onNotifyTopicCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnNotifyTopicCompleted);
            }
            // The argument array must match the slot read in OnBeginNotifyTopic.
            base.InvokeAsync(this.onBeginNotifyTopicDelegate, new object[] {
                        notificationEvent}, this.onEndNotifyTopicDelegate, this.onNotifyTopicCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Invokes the CheckAccessLevels operation.
        /// </summary>
        public Telbezo.Palplus.PalPlusApi.PalPlusWebservice.AccessLevels CheckAccessLevels() {
            return base.Channel.CheckAccessLevels();
        }

        /// <summary>
        /// Asynchronous variant of <see cref="CheckAccessLevels"/>
        /// </summary>
        /// <param name="callback">The callback to be invoked when the service request completes.</param>
        /// <param name="asyncState">A user-provided context object that is returned to the callback when it is invoked to indicate that the service request has completed.</param>
        /// <returns>An <see cref="IAsyncResult"/> instance used to track the request processing.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCheckAccessLevels(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCheckAccessLevels(callback, asyncState);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="CheckAccessLevels"/>
        /// </summary>
        /// <param name="result">The <see cref="IAsyncResult"/> instance used to track the request processing.</param>
        /// <returns>An <see cref="AccessLevels"/> that can be used to retrieve the service response.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Telbezo.Palplus.PalPlusApi.PalPlusWebservice.AccessLevels EndCheckAccessLevels(System.IAsyncResult result) {
            return base.Channel.EndCheckAccessLevels(result);
        }

        /// <summary>
        /// inValues is null here because CheckAccessLevelsAsync passes no arguments. It must not be
        /// indexed.
        /// </summary>
        private System.IAsyncResult OnBeginCheckAccessLevels(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginCheckAccessLevels(callback, asyncState);
        }
        
        /// <summary>
        /// The access levels go to Results index 0 for CheckAccessLevelsCompletedEventArgs.
        /// </summary>
        private object[] OnEndCheckAccessLevels(System.IAsyncResult result) {
            Telbezo.Palplus.PalPlusApi.PalPlusWebservice.AccessLevels retVal = this.EndCheckAccessLevels(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raised on the captured synchronization context. With no handler any error is silently
        /// dropped.
        /// </summary>
        private void OnCheckAccessLevelsCompleted(object state) {
            if ((this.CheckAccessLevelsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CheckAccessLevelsCompleted(this, new CheckAccessLevelsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="CheckAccessLevels"/>
        /// </summary>
        public void CheckAccessLevelsAsync() {
            this.CheckAccessLevelsAsync(null);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="CheckAccessLevels"/>
        /// </summary>
        /// <param name="userState">A user-provided context object that is returned by <see cref="CheckAccessLevelsCompleted"/>.</param>
        public void CheckAccessLevelsAsync(object userState) {
            if ((this.onBeginCheckAccessLevelsDelegate == null)) {
                this.onBeginCheckAccessLevelsDelegate = new BeginOperationDelegate(this.OnBeginCheckAccessLevels);
            }
            if ((this.onEndCheckAccessLevelsDelegate == null)) {
                this.onEndCheckAccessLevelsDelegate = new EndOperationDelegate(this.OnEndCheckAccessLevels);
            }
            if ((this.onCheckAccessLevelsCompletedDelegate == null)) {
                this.onCheckAccessLevelsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCheckAccessLevelsCompleted);
            }
            // null is passed as the argument array because the operation takes no parameters.
            base.InvokeAsync(this.onBeginCheckAccessLevelsDelegate, null, this.onEndCheckAccessLevelsDelegate, this.onCheckAccessLevelsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Invokes the RemoveDataLoggingSubscription operation.
        /// </summary>
        /// <param name="subscriptionId">The subscription id (was returned by <see cref="PalPlusMachineWebserviceSoap.AddDataLoggingSubscription(System.Guid, StatusSubscriptionType)"/>)</param>
        public void RemoveDataLoggingSubscription(int subscriptionId) {
            // subscriptionId should be a value returned by AddDataLoggingSubscription. The shown
            // code passes it on without any check.
            base.Channel.RemoveDataLoggingSubscription(subscriptionId);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="RemoveDataLoggingSubscription"/>
        /// </summary>
        /// <param name="subscriptionId">The subscription id (was returned by <see cref="PalPlusMachineWebserviceSoap.AddDataLoggingSubscription(System.Guid, StatusSubscriptionType)"/>)</param>
        /// <param name="callback">The callback to be invoked when the service request completes.</param>
        /// <param name="asyncState">A user-provided context object that is returned to the callback when it is invoked to indicate that the service request has completed.</param>
        /// <returns>An <see cref="IAsyncResult"/> instance used to track the request processing.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRemoveDataLoggingSubscription(int subscriptionId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveDataLoggingSubscription(subscriptionId, callback, asyncState);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="RemoveDataLoggingSubscription"/>
        /// </summary>
        /// <param name="result">The <see cref="IAsyncResult"/> instance used to track the request processing.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndRemoveDataLoggingSubscription(System.IAsyncResult result) {
            // Completes the remove. Errors from the service surface here rather than in
            // BeginRemoveDataLoggingSubscription.
            base.Channel.EndRemoveDataLoggingSubscription(result);
        }
        
        private System.IAsyncResult OnBeginRemoveDataLoggingSubscription(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int subscriptionId = ((int)(inValues[0]));
            return this.BeginRemoveDataLoggingSubscription(subscriptionId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the remove has no result. The matching completion handler does not
        /// read Results.
        /// </summary>
        private object[] OnEndRemoveDataLoggingSubscription(System.IAsyncResult result) {
            this.EndRemoveDataLoggingSubscription(result);
            return null;
        }
        
        /// <summary>
        /// Forwards only the error, cancel flag and user state, because there is no return value.
        /// </summary>
        private void OnRemoveDataLoggingSubscriptionCompleted(object state) {
            if ((this.RemoveDataLoggingSubscriptionCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.RemoveDataLoggingSubscriptionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="RemoveDataLoggingSubscription"/>
        /// </summary>
        /// <param name="subscriptionId">The subscription id (was returned by <see cref="PalPlusMachineWebserviceSoap.AddDataLoggingSubscription(System.Guid, StatusSubscriptionType)"/>)</param>
        public void RemoveDataLoggingSubscriptionAsync(int subscriptionId) {
            this.RemoveDataLoggingSubscriptionAsync(subscriptionId, null);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="RemoveDataLoggingSubscription"/>
        /// </summary>
        /// <param name="subscriptionId">The subscription id (was returned by <see cref="PalPlusMachineWebserviceSoap.AddDataLoggingSubscription(System.Guid, StatusSubscriptionType)"/>)</param>
        /// <param name="userState">A user-provided context object that is returned by <see cref="RemoveDataLoggingSubscriptionCompleted"/>.</param>
        public void RemoveDataLoggingSubscriptionAsync(int subscriptionId, object userState) {
            if ((this.onBeginRemoveDataLoggingSubscriptionDelegate == null)) {
                this.onBeginRemoveDataLoggingSubscriptionDelegate = new BeginOperationDelegate(this.OnBeginRemoveDataLoggingSubscription);
            }
            if ((this.onEndRemoveDataLoggingSubscriptionDelegate == null)) {
                this.onEndRemoveDataLoggingSubscriptionDelegate = new EndOperationDelegate(this.OnEndRemoveDataLoggingSubscription);
            }
            if ((this.onRemoveDataLoggingSubscriptionCompletedDelegate == null)) {
                this.onRemoveDataLoggingSubscriptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveDataLoggingSubscriptionCompleted);
            }
            // The id is boxed as int and must be unboxed as int in
            // OnBeginRemoveDataLoggingSubscription.
            base.InvokeAsync(this.onBeginRemoveDataLoggingSubscriptionDelegate, new object[] {
                        subscriptionId}, this.onEndRemoveDataLoggingSubscriptionDelegate, this.onRemoveDataLoggingSubscriptionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Invokes the GetStorageDeviceState operation.
        /// </summary>
        public bool GetStorageDeviceState() {
            return base.Channel.GetStorageDeviceState();
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetStorageDeviceState"/>
        /// </summary>
        /// <param name="callback">The callback to be invoked when the service request completes.</param>
        /// <param name="asyncState">A user-provided context object that is returned to the callback when it is invoked to indicate that the service request has completed.</param>
        /// <returns>An <see cref="IAsyncResult"/> instance used to track the request processing.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetStorageDeviceState(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetStorageDeviceState(callback, asyncState);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetStorageDeviceState"/>
        /// </summary>
        /// <param name="result">The <see cref="IAsyncResult"/> instance used to track the request processing.</param>
        /// <returns>An <see cref="bool"/> that can be used to retrieve the service response.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndGetStorageDeviceState(System.IAsyncResult result) {
            return base.Channel.EndGetStorageDeviceState(result);
        }
        
        /// <summary>
        /// Takes no arguments, so the null inValues from GetStorageDeviceStateAsync is ignored.
        /// </summary>
        private System.IAsyncResult OnBeginGetStorageDeviceState(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetStorageDeviceState(callback, asyncState);
        }
        
        /// <summary>
        /// The bool is boxed into Results index 0 for GetStorageDeviceStateCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetStorageDeviceState(System.IAsyncResult result) {
            bool retVal = this.EndGetStorageDeviceState(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetStorageDeviceStateCompleted(object state) {
            if ((this.GetStorageDeviceStateCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetStorageDeviceStateCompleted(this, new GetStorageDeviceStateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetStorageDeviceState"/>
        /// </summary>
        public void GetStorageDeviceStateAsync() {
            this.GetStorageDeviceStateAsync(null);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetStorageDeviceState"/>
        /// </summary>
        /// <param name="userState">A user-provided context object that is returned by <see cref="GetStorageDeviceStateCompleted"/>.</param>
        public void GetStorageDeviceStateAsync(object userState) {
            if ((this.onBeginGetStorageDeviceStateDelegate == null)) {
                this.onBeginGetStorageDeviceStateDelegate = new BeginOperationDelegate(this.OnBeginGetStorageDeviceState);
            }
            if ((this.onEndGetStorageDeviceStateDelegate == null)) {
                this.onEndGetStorageDeviceStateDelegate = new EndOperationDelegate(this.OnEndGetStorageDeviceState);
            }
            if ((this.onGetStorageDeviceStateCompletedDelegate == null)) {
                this.onGetStorageDeviceStateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetStorageDeviceStateCompleted);
            }
            // null argument array, because the operation has no parameters.
            base.InvokeAsync(this.onBeginGetStorageDeviceStateDelegate, null, this.onEndGetStorageDeviceStateDelegate, this.onGetStorageDeviceStateCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Invokes the GetDataLoggingUpdate operation.
        /// </summary>
        /// <param name="subscriptionId">The subscription id (was returned by <see cref="PalPlusMachineWebserviceSoap.AddDataLoggingSubscription(System.Guid, StatusSubscriptionType)"/>)</param>
        public Telbezo.Palplus.PalPlusApi.PalPlusWebservice.StatusType GetDataLoggingUpdate(int subscriptionId) {
            // Returns the status data for one subscription created by AddDataLoggingSubscription.
            return base.Channel.GetDataLoggingUpdate(subscriptionId);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetDataLoggingUpdate"/>
        /// </summary>
        /// <param name="subscriptionId">The subscription id (was returned by <see cref="PalPlusMachineWebserviceSoap.AddDataLoggingSubscription(System.Guid, StatusSubscriptionType)"/>)</param>
        /// <param name="callback">The callback to be invoked when the service request completes.</param>
        /// <param name="asyncState">A user-provided context object that is returned to the callback when it is invoked to indicate that the service request has completed.</param>
        /// <returns>An <see cref="IAsyncResult"/> instance used to track the request processing.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDataLoggingUpdate(int subscriptionId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDataLoggingUpdate(subscriptionId, callback, asyncState);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetDataLoggingUpdate"/>
        /// </summary>
        /// <param name="result">The <see cref="IAsyncResult"/> instance used to track the request processing.</param>
        /// <returns>An <see cref="StatusType"/> that can be used to retrieve the service response.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Telbezo.Palplus.PalPlusApi.PalPlusWebservice.StatusType EndGetDataLoggingUpdate(System.IAsyncResult result) {
            return base.Channel.EndGetDataLoggingUpdate(result);
        }
        
        /// <summary>
        /// Slot 0 holds the int subscription id from GetDataLoggingUpdateAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetDataLoggingUpdate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int subscriptionId = ((int)(inValues[0]));
            return this.BeginGetDataLoggingUpdate(subscriptionId, callback, asyncState);
        }
        
        /// <summary>
        /// The StatusType is placed at Results index 0 for GetDataLoggingUpdateCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetDataLoggingUpdate(System.IAsyncResult result) {
            Telbezo.Palplus.PalPlusApi.PalPlusWebservice.StatusType retVal = this.EndGetDataLoggingUpdate(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raised on the captured synchronization context. With no handler, the update and any
        /// error are lost.
        /// </summary>
        private void OnGetDataLoggingUpdateCompleted(object state) {
            if ((this.GetDataLoggingUpdateCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetDataLoggingUpdateCompleted(this, new GetDataLoggingUpdateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetDataLoggingUpdate"/>
        /// </summary>
        /// <param name="subscriptionId">The subscription id (was returned by <see cref="PalPlusMachineWebserviceSoap.AddDataLoggingSubscription(System.Guid, StatusSubscriptionType)"/>)</param>
        public void GetDataLoggingUpdateAsync(int subscriptionId) {
            this.GetDataLoggingUpdateAsync(subscriptionId, null);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetDataLoggingUpdate"/>
        /// </summary>
        /// <param name="subscriptionId">The subscription id (was returned by <see cref="PalPlusMachineWebserviceSoap.AddDataLoggingSubscription(System.Guid, StatusSubscriptionType)"/>)</param>
        /// <param name="userState">A user-provided context object that is returned by <see cref="GetDataLoggingUpdateCompleted"/>.</param>
        public void GetDataLoggingUpdateAsync(int subscriptionId, object userState) {
            if ((this.onBeginGetDataLoggingUpdateDelegate == null)) {
                this.onBeginGetDataLoggingUpdateDelegate = new BeginOperationDelegate(this.OnBeginGetDataLoggingUpdate);
            }
            if ((this.onEndGetDataLoggingUpdateDelegate == null)) {
                this.onEndGetDataLoggingUpdateDelegate = new EndOperationDelegate(this.OnEndGetDataLoggingUpdate);
            }
            if ((this.onGetDataLoggingUpdateCompletedDelegate == null)) {
                this.onGetDataLoggingUpdateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDataLoggingUpdateCompleted);
            }
            // The array order must match the index read in OnBeginGetDataLoggingUpdate.
            base.InvokeAsync(this.onBeginGetDataLoggingUpdateDelegate, new object[] {
                        subscriptionId}, this.onEndGetDataLoggingUpdateDelegate, this.onGetDataLoggingUpdateCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface implementation taking the wrapped request and response messages. It
        /// is reached only through a cast to PalPlusMachineWebserviceSoap; callers use the
        /// parameterless overload instead.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetIncompleteCompositesResponse PalPlusMachineWebserviceSoap.GetIncompleteComposites(GetIncompleteCompositesRequest request) {
            return base.Channel.GetIncompleteComposites(request);
        }
        
        /// <summary>
        /// Invokes the GetIncompleteComposites operation.
        /// </summary>
        /// <remarks>
        /// Return a collection of composites with some missing device functions
        /// </remarks>
        /// <returns>
        /// The GetIncompleteComposites operation returns an array of ReferenceType elements.
        /// </returns>
        public Telbezo.Palplus.PalPlusApi.PalPlusWebservice.ReferenceType[] GetIncompleteComposites() {
            // The request message carries no data but must still be built, because the contract
            // operation takes the message object.
            Telbezo.Palplus.PalPlusApi.PalPlusWebservice.GetIncompleteCompositesRequest inValue = new Telbezo.Palplus.PalPlusApi.PalPlusWebservice.GetIncompleteCompositesRequest();
            // The cast to the interface is needed to reach the explicit implementation. The public
            // method has a different signature and cannot be called that way directly.
            Telbezo.Palplus.PalPlusApi.PalPlusWebservice.GetIncompleteCompositesResponse retVal = ((Telbezo.Palplus.PalPlusApi.PalPlusWebservice.PalPlusMachineWebserviceSoap)(this)).GetIncompleteComposites(inValue);
            // Unwraps the array from the response message, so callers never see the message types.
            return retVal.GetIncompleteCompositesResult;
        }
        
        /// <summary>
        /// Explicit message-based Begin. It is hidden from the public surface and reached only
        /// through the interface cast in BeginGetIncompleteComposites.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetIncompleteComposites(GetIncompleteCompositesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetIncompleteComposites(request, callback, asyncState);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetIncompleteComposites"/>
        /// </summary>
        /// <param name="callback">The callback to be invoked when the service request completes.</param>
        /// <param name="asyncState">A user-provided context object that is returned to the callback when it is invoked to indicate that the service request has completed.</param>
        /// <returns>An <see cref="IAsyncResult"/> instance used to track the request processing.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetIncompleteComposites(System.AsyncCallback callback, object asyncState) {
            // An empty request object is built here too, for the same reason as in the blocking
            // call.
            Telbezo.Palplus.PalPlusApi.PalPlusWebservice.GetIncompleteCompositesRequest inValue = new Telbezo.Palplus.PalPlusApi.PalPlusWebservice.GetIncompleteCompositesRequest();
            return ((Telbezo.Palplus.PalPlusApi.PalPlusWebservice.PalPlusMachineWebserviceSoap)(this)).BeginGetIncompleteComposites(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit message-based End. It must receive the IAsyncResult from the matching Begin, or
        /// the channel rejects it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetIncompleteCompositesResponse PalPlusMachineWebserviceSoap.EndGetIncompleteComposites(System.IAsyncResult result) {
            return base.Channel.EndGetIncompleteComposites(result);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetIncompleteComposites"/>
        /// </summary>
        /// <param name="result">The <see cref="IAsyncResult"/> instance used to track the request processing.</param>
        /// <returns>An array of <see cref="ReferenceType"/> that can be used to retrieve the service response.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Telbezo.Palplus.PalPlusApi.PalPlusWebservice.ReferenceType[] EndGetIncompleteComposites(System.IAsyncResult result) {
            // The cast routes to the explicit End above. The array is then taken out of the
            // response message.
            Telbezo.Palplus.PalPlusApi.PalPlusWebservice.GetIncompleteCompositesResponse retVal = ((Telbezo.Palplus.PalPlusApi.PalPlusWebservice.PalPlusMachineWebserviceSoap)(this)).EndGetIncompleteComposites(result);
            return retVal.GetIncompleteCompositesResult;
        }
        
        /// <summary>
        /// inValues is null and unused, because the operation has no arguments.
        /// </summary>
        private System.IAsyncResult OnBeginGetIncompleteComposites(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetIncompleteComposites(callback, asyncState);
        }
        
        /// <summary>
        /// The unwrapped array is placed at Results index 0 for
        /// GetIncompleteCompositesCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetIncompleteComposites(System.IAsyncResult result) {
            Telbezo.Palplus.PalPlusApi.PalPlusWebservice.ReferenceType[] retVal = this.EndGetIncompleteComposites(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raised on the captured synchronization context. Without a handler the composites and any
        /// error are discarded.
        /// </summary>
        private void OnGetIncompleteCompositesCompleted(object state) {
            if ((this.GetIncompleteCompositesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetIncompleteCompositesCompleted(this, new GetIncompleteCompositesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetIncompleteComposites"/>
        /// </summary>
        public void GetIncompleteCompositesAsync() {
            this.GetIncompleteCompositesAsync(null);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetIncompleteComposites"/>
        /// </summary>
        /// <param name="userState">A user-provided context object that is returned by <see cref="GetIncompleteCompositesCompleted"/>.</param>
        public void GetIncompleteCompositesAsync(object userState) {
            if ((this.onBeginGetIncompleteCompositesDelegate == null)) {
                this.onBeginGetIncompleteCompositesDelegate = new BeginOperationDelegate(this.OnBeginGetIncompleteComposites);
            }
            if ((this.onEndGetIncompleteCompositesDelegate == null)) {
                this.onEndGetIncompleteCompositesDelegate = new EndOperationDelegate(this.OnEndGetIncompleteComposites);
            }
            if ((this.onGetIncompleteCompositesCompletedDelegate == null)) {
                this.onGetIncompleteCompositesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetIncompleteCompositesCompleted);
            }
            // null argument array, since the public form takes no parameters.
            base.InvokeAsync(this.onBeginGetIncompleteCompositesDelegate, null, this.onEndGetIncompleteCompositesDelegate, this.onGetIncompleteCompositesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Invokes the GetIncompleteDeviceFunctions operation.
        /// </summary>
        /// <param name="composite">Composite identification</param>
        public string[] GetIncompleteDeviceFunctions(Telbezo.Palplus.PalPlusApi.PalPlusWebservice.ReferenceType composite) {
            // composite identifies a composite, such as one returned by GetIncompleteComposites.
            // It is sent without a local check.
            return base.Channel.GetIncompleteDeviceFunctions(composite);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetIncompleteDeviceFunctions"/>
        /// </summary>
        /// <param name="composite">Composite identification</param>
        /// <param name="callback">The callback to be invoked when the service request completes.</param>
        /// <param name="asyncState">A user-provided context object that is returned to the callback when it is invoked to indicate that the service request has completed.</param>
        /// <returns>An <see cref="IAsyncResult"/> instance used to track the request processing.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetIncompleteDeviceFunctions(Telbezo.Palplus.PalPlusApi.PalPlusWebservice.ReferenceType composite, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetIncompleteDeviceFunctions(composite, callback, asyncState);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetIncompleteDeviceFunctions"/>
        /// </summary>
        /// <param name="result">The <see cref="IAsyncResult"/> instance used to track the request processing.</param>
        /// <returns>An <see cref="System.String[]"/> that can be used to retrieve the service response.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string[] EndGetIncompleteDeviceFunctions(System.IAsyncResult result) {
            return base.Channel.EndGetIncompleteDeviceFunctions(result);
        }
        
        /// <summary>
        /// Slot 0 holds the composite reference boxed by GetIncompleteDeviceFunctionsAsync. It is a
        /// reference-type cast, so null passes through.
        /// </summary>
        private System.IAsyncResult OnBeginGetIncompleteDeviceFunctions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Telbezo.Palplus.PalPlusApi.PalPlusWebservice.ReferenceType composite = ((Telbezo.Palplus.PalPlusApi.PalPlusWebservice.ReferenceType)(inValues[0]));
            return this.BeginGetIncompleteDeviceFunctions(composite, callback, asyncState);
        }
        
        /// <summary>
        /// The string array goes to Results index 0 for
        /// GetIncompleteDeviceFunctionsCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetIncompleteDeviceFunctions(System.IAsyncResult result) {
            string[] retVal = this.EndGetIncompleteDeviceFunctions(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raised on the captured synchronization context. An error is lost if no handler is
        /// attached.
        /// </summary>
        private void OnGetIncompleteDeviceFunctionsCompleted(object state) {
            if ((this.GetIncompleteDeviceFunctionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetIncompleteDeviceFunctionsCompleted(this, new GetIncompleteDeviceFunctionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetIncompleteDeviceFunctions"/>
        /// </summary>
        /// <param name="composite">Composite identification</param>
        public void GetIncompleteDeviceFunctionsAsync(Telbezo.Palplus.PalPlusApi.PalPlusWebservice.ReferenceType composite) {
            this.GetIncompleteDeviceFunctionsAsync(composite, null);
        }
        
        /// <summary>
        /// Asynchronous variant of <see cref="GetIncompleteDeviceFunctions"/>
        /// </summary>
        /// <param name="composite">Composite identification</param>
        /// <param name="userState">A user-provided context object that is returned by <see cref="GetIncompleteDeviceFunctionsCompleted"/>.</param>
        public void GetIncompleteDeviceFunctionsAsync(Telbezo.Palplus.PalPlusApi.PalPlusWebservice.ReferenceType composite, object userState) {
            if ((this.onBeginGetIncompleteDeviceFunctionsDelegate == null)) {
                this.onBeginGetIncompleteDeviceFunctionsDelegate = new BeginOperationDelegate(this.OnBeginGetIncompleteDeviceFunctions);
            }
            if ((this.onEndGetIncompleteDeviceFunctionsDelegate == null)) {
                this.onEndGetIncompleteDeviceFunctionsDelegate = new EndOperationDelegate(this.OnEndGetIncompleteDeviceFunctions);
            }
            if ((this.onGetIncompleteDeviceFunctionsCompletedDelegate == null)) {
                this.onGetIncompleteDeviceFunctionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetIncompleteDeviceFunctionsCompleted);
            }
            // The single argument must match inValues[0] in OnBeginGetIncompleteDeviceFunctions.
            base.InvokeAsync(this.onBeginGetIncompleteDeviceFunctionsDelegate, new object[] {
                        composite}, this.onEndGetIncompleteDeviceFunctionsDelegate, this.onGetIncompleteDeviceFunctionsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit message-based form of GetPalBusDevices. It is reached only by casting this to
        /// the interface.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetPalBusDevicesResponse PalPlusMachineWebserviceSoap.GetPalBusDevices(GetPalBusDevicesRequest request) {
            return base.Channel.GetPalBusDevices(request);
        }
        
        /// <summary>
        /// Invokes the GetPalBusDevices operation.
        /// </summary>
        /// <remarks>
        /// Return array of PAL bus devices
        /// </remarks>
        public Telbezo.Palplus.PalPlusApi.PalPlusWebservice.PalBusDeviceType[] GetPalBusDevices() {
            // Empty request message, required because the contract operation takes a message
            // object.
            Telbezo.Palplus.PalPlusApi.PalPlusWebservice.GetPalBusDevicesRequest inValue = new Telbezo.Palplus.PalPlusApi.PalPlusWebservice.GetPalBusDevicesRequest();
            // The interface cast selects the explicit implementation above instead of this
            // parameterless overload.
            Telbezo.Palplus.PalPlusApi.PalPlusWebservice.GetPalBusDevicesResponse retVal = ((Telbezo.Palplus.PalPlusApi.PalPlusWebservice.PalPlusMachineWebserviceSoap)(this)).GetPalBusDevices(inValue);
            // Unwraps the device array from the response message.
            return retVal.GetPalBusDevicesResult;
        }
        
        /// <summary>
        /// Explicit message-based Begin, forwarded to the channel unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetPalBusDevices(GetPalBusDevicesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPalBusDevices(request, callback, asyncState);
        }
    }
}
