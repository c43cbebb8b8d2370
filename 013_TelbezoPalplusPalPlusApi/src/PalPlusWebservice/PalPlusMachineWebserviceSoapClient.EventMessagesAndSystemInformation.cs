/*
 * Exposes a set of machine web service operations over the client's channel: storing a valve drive
 * configuration, reading event messages, enabling event types for a client, and querying the event
 * message id, data version, protocol information, system information and machine objects by name
 * or by name path. Each operation comes in up to three forms: a blocking call, a Begin/End pair on
 * the channel, and an event-based Async method. The Async method feeds InvokeAsync with three
 * adapters: OnBegin unpacks an object array into arguments, OnEnd packs the result into an object
 * array, and OnCompleted raises the Completed event. Operations whose contract takes a request
 * object have explicit interface members that pass it through, while the public overloads build
 * the request from plain arguments and return only its result field. The adapter delegates are
 * cached in fields on first use and reused by every later Async call of the same operation.
 */
namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice {
    internal partial class PalPlusMachineWebserviceSoapClient : System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>, PalPlusMachineWebserviceSoap {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginStoreValveDriveConfiguration(ValveDriveConfigurationType valveDriveConfig, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginStoreValveDriveConfiguration(valveDriveConfig, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndStoreValveDriveConfiguration(System.IAsyncResult result) {
            // Blocks until the call finishes if it has not already; a fault or communication error
            // from the call is thrown here rather than at Begin.
            base.Channel.EndStoreValveDriveConfiguration(result);
        }

        private System.IAsyncResult OnBeginStoreValveDriveConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Index 0 matches the one-element array built in StoreValveDriveConfigurationAsync;
            // changing the packing there without changing this cast makes it throw.
            ValveDriveConfigurationType valveDriveConfig = ((ValveDriveConfigurationType)(inValues[0]));
            return this.BeginStoreValveDriveConfiguration(valveDriveConfig, callback, asyncState);
        }

        private object[] OnEndStoreValveDriveConfiguration(System.IAsyncResult result) {
            this.EndStoreValveDriveConfiguration(result);
            // The operation has no result, so null is passed back, and the completed handler reads
            // only Error, Cancelled and UserState.
            return null;
        }

        private void OnStoreValveDriveConfigurationCompleted(object state) {
            // With no subscriber, the outcome is dropped, including any error; InvokeAsync
            // delivers this callback through the synchronization context that was current when the
            // Async method was called.
            if ((this.StoreValveDriveConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.StoreValveDriveConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void StoreValveDriveConfigurationAsync(ValveDriveConfigurationType valveDriveConfig) {
            // Same as the overload below with a null user state, so subscribers cannot tell such
            // calls apart by UserState.
            this.StoreValveDriveConfigurationAsync(valveDriveConfig, null);
        }

        public void StoreValveDriveConfigurationAsync(ValveDriveConfigurationType valveDriveConfig, object userState) {
            // The three adapter delegates are created on the first call and kept in fields, so
            // repeated calls reuse them instead of allocating new ones.
            if ((this.onBeginStoreValveDriveConfigurationDelegate == null)) {
                this.onBeginStoreValveDriveConfigurationDelegate = new BeginOperationDelegate(this.OnBeginStoreValveDriveConfiguration);
            }
            if ((this.onEndStoreValveDriveConfigurationDelegate == null)) {
                this.onEndStoreValveDriveConfigurationDelegate = new EndOperationDelegate(this.OnEndStoreValveDriveConfiguration);
            }
            if ((this.onStoreValveDriveConfigurationCompletedDelegate == null)) {
                this.onStoreValveDriveConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnStoreValveDriveConfigurationCompleted);
            }
            // InvokeAsync calls the begin adapter with this array, calls the end adapter when the
            // call completes, and then posts the completed adapter with userState; this method
            // returns without waiting.
            base.InvokeAsync(this.onBeginStoreValveDriveConfigurationDelegate, new object[] {
                        valveDriveConfig}, this.onEndStoreValveDriveConfigurationDelegate, this.onStoreValveDriveConfigurationCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetEventMessagesResponse PalPlusMachineWebserviceSoap.GetEventMessages(GetEventMessagesRequest request) {
            return base.Channel.GetEventMessages(request);
        }

        public EventMessageType[] GetEventMessages(long currentId) {
            // Wraps currentId into the request object the contract expects, e.g. currentId 42
            // becomes a request whose currentId field is 42, and returns only the message array
            // from the response.
            GetEventMessagesRequest inValue = new GetEventMessagesRequest();
            inValue.currentId = currentId;
            // The cast is needed because the explicit interface member that takes a request is not
            // visible on this class.
            GetEventMessagesResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).GetEventMessages(inValue);
            return retVal.GetEventMessagesResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetEventMessages(GetEventMessagesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEventMessages(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetEventMessages(long currentId, System.AsyncCallback callback, object asyncState) {
            GetEventMessagesRequest inValue = new GetEventMessagesRequest();
            inValue.currentId = currentId;
            return ((PalPlusMachineWebserviceSoap)(this)).BeginGetEventMessages(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetEventMessagesResponse PalPlusMachineWebserviceSoap.EndGetEventMessages(System.IAsyncResult result) {
            return base.Channel.EndGetEventMessages(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public EventMessageType[] EndGetEventMessages(System.IAsyncResult result) {
            GetEventMessagesResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).EndGetEventMessages(result);
            return retVal.GetEventMessagesResult;
        }

        private System.IAsyncResult OnBeginGetEventMessages(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unboxing needs exactly long; this holds because GetEventMessagesAsync boxes its long
            // parameter into index 0.
            long currentId = ((long)(inValues[0]));
            return this.BeginGetEventMessages(currentId, callback, asyncState);
        }

        private object[] OnEndGetEventMessages(System.IAsyncResult result) {
            // The array becomes the Results that OnGetEventMessagesCompleted passes to
            // GetEventMessagesCompletedEventArgs.
            Telbezo.Palplus.PalPlusApi.PalPlusWebservice.EventMessageType[] retVal = this.EndGetEventMessages(result);
            return new object[] {
                    retVal};
        }
        private void OnGetEventMessagesCompleted(object state) {
            if ((this.GetEventMessagesCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Results, Error, Cancelled and UserState from InvokeAsync are passed on unchanged
                // to the operation-specific event args.
                this.GetEventMessagesCompleted(this, new GetEventMessagesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        public void GetEventMessagesAsync(long currentId) {
            this.GetEventMessagesAsync(currentId, null);
        }
        public void GetEventMessagesAsync(long currentId, object userState) {
            // Same lazy caching as in StoreValveDriveConfigurationAsync, with separate fields for
            // this operation.
            if ((this.onBeginGetEventMessagesDelegate == null)) {
                this.onBeginGetEventMessagesDelegate = new BeginOperationDelegate(this.OnBeginGetEventMessages);
            }
            if ((this.onEndGetEventMessagesDelegate == null)) {
                this.onEndGetEventMessagesDelegate = new EndOperationDelegate(this.OnEndGetEventMessages);
            }
            if ((this.onGetEventMessagesCompletedDelegate == null)) {
                this.onGetEventMessagesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetEventMessagesCompleted);
            }
            // currentId is boxed as a long into index 0, which is the only form
            // OnBeginGetEventMessages can unbox.
            base.InvokeAsync(this.onBeginGetEventMessagesDelegate, new object[] {
                        currentId}, this.onEndGetEventMessagesDelegate, this.onGetEventMessagesCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetEventMessagesForClientResponse PalPlusMachineWebserviceSoap.GetEventMessagesForClient(GetEventMessagesForClientRequest request) {
            return base.Channel.GetEventMessagesForClient(request);
        }

        public EventMessageType[] GetEventMessagesForClient(System.Guid clientId, long currentId) {
            // Both ids are copied into the request; the response's result field is the only part
            // returned.
            GetEventMessagesForClientRequest inValue = new GetEventMessagesForClientRequest();
            inValue.clientId = clientId;
            inValue.currentId = currentId;
            GetEventMessagesForClientResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).GetEventMessagesForClient(inValue);
            return retVal.GetEventMessagesForClientResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetEventMessagesForClient(GetEventMessagesForClientRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEventMessagesForClient(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetEventMessagesForClient(System.Guid clientId, long currentId, System.AsyncCallback callback, object asyncState) {
            GetEventMessagesForClientRequest inValue = new GetEventMessagesForClientRequest();
            inValue.clientId = clientId;
            inValue.currentId = currentId;
            return ((PalPlusMachineWebserviceSoap)(this)).BeginGetEventMessagesForClient(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetEventMessagesForClientResponse PalPlusMachineWebserviceSoap.EndGetEventMessagesForClient(System.IAsyncResult result) {
            return base.Channel.EndGetEventMessagesForClient(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public EventMessageType[] EndGetEventMessagesForClient(System.IAsyncResult result) {
            // Unwraps the response to its message array once the call started by either Begin form
            // has finished.
            GetEventMessagesForClientResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).EndGetEventMessagesForClient(result);
            return retVal.GetEventMessagesForClientResult;
        }

        private System.IAsyncResult OnBeginGetEventMessagesForClient(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Indexes follow the packing order in GetEventMessagesForClientAsync, clientId at 0 as
            // a boxed Guid and currentId at 1 as a boxed long; e.g. {g, 42L} yields clientId g and
            // currentId 42, and swapping the order there would make both casts throw.
            System.Guid clientId = ((System.Guid)(inValues[0]));
            long currentId = ((long)(inValues[1]));
            return this.BeginGetEventMessagesForClient(clientId, currentId, callback, asyncState);
        }

        private object[] OnEndGetEventMessagesForClient(System.IAsyncResult result) {
            // Wraps the message array as the single result that
            // OnGetEventMessagesForClientCompleted hands to its event args.
            Telbezo.Palplus.PalPlusApi.PalPlusWebservice.EventMessageType[] retVal = this.EndGetEventMessagesForClient(result);
            return new object[] {
                    retVal};
        }

        private void OnGetEventMessagesForClientCompleted(object state) {
            if ((this.GetEventMessagesForClientCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Subscribers receive the InvokeAsync outcome through the operation-specific args,
                // with the same UserState that was passed to the Async call.
                this.GetEventMessagesForClientCompleted(this, new GetEventMessagesForClientCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetEventMessagesForClientAsync(System.Guid clientId, long currentId) {
            this.GetEventMessagesForClientAsync(clientId, currentId, null);
        }

        public void GetEventMessagesForClientAsync(System.Guid clientId, long currentId, object userState) {
            if ((this.onBeginGetEventMessagesForClientDelegate == null)) {
                this.onBeginGetEventMessagesForClientDelegate = new BeginOperationDelegate(this.OnBeginGetEventMessagesForClient);
            }
            if ((this.onEndGetEventMessagesForClientDelegate == null)) {
                this.onEndGetEventMessagesForClientDelegate = new EndOperationDelegate(this.OnEndGetEventMessagesForClient);
            }
            if ((this.onGetEventMessagesForClientCompletedDelegate == null)) {
                this.onGetEventMessagesForClientCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetEventMessagesForClientCompleted);
            }
            // The order clientId, currentId here must match the indexes read in
            // OnBeginGetEventMessagesForClient.
            base.InvokeAsync(this.onBeginGetEventMessagesForClientDelegate, new object[] {
                        clientId,
                        currentId}, this.onEndGetEventMessagesForClientDelegate, this.onGetEventMessagesForClientCompletedDelegate, userState);
        }

        public void EnableEventTypesForClient(System.Guid clientSessionId, string[] types) {
            // Unlike the event message queries, this contract member takes its arguments directly,
            // so no request object is built; the types array is passed to the channel as given.
            base.Channel.EnableEventTypesForClient(clientSessionId, types);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginEnableEventTypesForClient(System.Guid clientSessionId, string[] types, System.AsyncCallback callback, object asyncState) {
            // Starts the call directly on the channel; EndEnableEventTypesForClient must be called
            // to complete it and to see any error.
            return base.Channel.BeginEnableEventTypesForClient(clientSessionId, types, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndEnableEventTypesForClient(System.IAsyncResult result) {
            base.Channel.EndEnableEventTypesForClient(result);
        }

        private System.IAsyncResult OnBeginEnableEventTypesForClient(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientSessionId = ((System.Guid)(inValues[0]));
            // A null types array survives the cast as null, because casting null to string[] does
            // not throw.
            string[] types = ((string[])(inValues[1]));
            return this.BeginEnableEventTypesForClient(clientSessionId, types, callback, asyncState);
        }

        private object[] OnEndEnableEventTypesForClient(System.IAsyncResult result) {
            this.EndEnableEventTypesForClient(result);
            // No result is returned, so the completed event uses plain AsyncCompletedEventArgs
            // without Results.
            return null;
        }

        private void OnEnableEventTypesForClientCompleted(object state) {
            if ((this.EnableEventTypesForClientCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Only Error, Cancelled and UserState reach subscribers, since this operation has
                // no result.
                this.EnableEventTypesForClientCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void EnableEventTypesForClientAsync(System.Guid clientSessionId, string[] types) {
            this.EnableEventTypesForClientAsync(clientSessionId, types, null);
        }

        public void EnableEventTypesForClientAsync(System.Guid clientSessionId, string[] types, object userState) {
            if ((this.onBeginEnableEventTypesForClientDelegate == null)) {
                this.onBeginEnableEventTypesForClientDelegate = new BeginOperationDelegate(this.OnBeginEnableEventTypesForClient);
            }
            if ((this.onEndEnableEventTypesForClientDelegate == null)) {
                this.onEndEnableEventTypesForClientDelegate = new EndOperationDelegate(this.OnEndEnableEventTypesForClient);
            }
            if ((this.onEnableEventTypesForClientCompletedDelegate == null)) {
                this.onEnableEventTypesForClientCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEnableEventTypesForClientCompleted);
            }
            // The Guid is boxed at index 0 and the array reference at 1, matching the casts in
            // OnBeginEnableEventTypesForClient.
            base.InvokeAsync(this.onBeginEnableEventTypesForClientDelegate, new object[] {
                        clientSessionId,
                        types}, this.onEndEnableEventTypesForClientDelegate, this.onEnableEventTypesForClientCompletedDelegate, userState);
        }

        public long GetEventMessageId() {
            // Forwards straight to the channel; the id is a long, like the currentId argument of
            // the event message queries.
            return base.Channel.GetEventMessageId();
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetEventMessageId(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEventMessageId(callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public long EndGetEventMessageId(System.IAsyncResult result) {
            return base.Channel.EndGetEventMessageId(result);
        }

        private System.IAsyncResult OnBeginGetEventMessageId(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // inValues is never read here, because GetEventMessageIdAsync passes null as its
            // argument array.
            return this.BeginGetEventMessageId(callback, asyncState);
        }

        private object[] OnEndGetEventMessageId(System.IAsyncResult result) {
            // The long is boxed into the results array that reaches
            // GetEventMessageIdCompletedEventArgs as e.Results.
            long retVal = this.EndGetEventMessageId(result);
            return new object[] {
                    retVal};
        }

        private void OnGetEventMessageIdCompleted(object state) {
            if ((this.GetEventMessageIdCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetEventMessageIdCompleted(this, new GetEventMessageIdCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetEventMessageIdAsync() {
            this.GetEventMessageIdAsync(null);
        }

        public void GetEventMessageIdAsync(object userState) {
            if ((this.onBeginGetEventMessageIdDelegate == null)) {
                this.onBeginGetEventMessageIdDelegate = new BeginOperationDelegate(this.OnBeginGetEventMessageId);
            }
            if ((this.onEndGetEventMessageIdDelegate == null)) {
                this.onEndGetEventMessageIdDelegate = new EndOperationDelegate(this.OnEndGetEventMessageId);
            }
            if ((this.onGetEventMessageIdCompletedDelegate == null)) {
                this.onGetEventMessageIdCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetEventMessageIdCompleted);
            }
            // null stands for the empty argument list, which OnBeginGetEventMessageId ignores.
            base.InvokeAsync(this.onBeginGetEventMessageIdDelegate, null, this.onEndGetEventMessageIdDelegate, this.onGetEventMessageIdCompletedDelegate, userState);
        }

        public DataVersionType GetDataVersion() {
            // Blocking call that returns when the response arrives or throws when the channel
            // reports an error.
            return base.Channel.GetDataVersion();
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDataVersion(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDataVersion(callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public DataVersionType EndGetDataVersion(System.IAsyncResult result) {
            return base.Channel.EndGetDataVersion(result);
        }

        private System.IAsyncResult OnBeginGetDataVersion(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // As with the other parameterless operations, the input array is ignored.
            return this.BeginGetDataVersion(callback, asyncState);
        }

        private object[] OnEndGetDataVersion(System.IAsyncResult result) {
            // The data version object becomes the only entry of the results array.
            DataVersionType retVal = this.EndGetDataVersion(result);
            return new object[] {
                    retVal};
        }

        private void OnGetDataVersionCompleted(object state) {
            if ((this.GetDataVersionCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDataVersionCompleted(this, new GetDataVersionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetDataVersionAsync() {
            this.GetDataVersionAsync(null);
        }

        public void GetDataVersionAsync(object userState) {
            if ((this.onBeginGetDataVersionDelegate == null)) {
                this.onBeginGetDataVersionDelegate = new BeginOperationDelegate(this.OnBeginGetDataVersion);
            }
            if ((this.onEndGetDataVersionDelegate == null)) {
                this.onEndGetDataVersionDelegate = new EndOperationDelegate(this.OnEndGetDataVersion);
            }
            if ((this.onGetDataVersionCompletedDelegate == null)) {
                this.onGetDataVersionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDataVersionCompleted);
            }
            // No arguments are packed, so null is passed as the input array.
            base.InvokeAsync(this.onBeginGetDataVersionDelegate, null, this.onEndGetDataVersionDelegate, this.onGetDataVersionCompletedDelegate, userState);
        }

        public string[] GetProtocolInformation() {
            // Blocking call that returns the channel's string array as is.
            return base.Channel.GetProtocolInformation();
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetProtocolInformation(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProtocolInformation(callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string[] EndGetProtocolInformation(System.IAsyncResult result) {
            return base.Channel.EndGetProtocolInformation(result);
        }

        private System.IAsyncResult OnBeginGetProtocolInformation(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Ignores the null input array that GetProtocolInformationAsync passes.
            return this.BeginGetProtocolInformation(callback, asyncState);
        }

        private object[] OnEndGetProtocolInformation(System.IAsyncResult result) {
            // Wraps the string array as the single entry of the results array passed to the
            // completed adapter.
            string[] retVal = this.EndGetProtocolInformation(result);
            return new object[] {
                    retVal};
        }

        private void OnGetProtocolInformationCompleted(object state) {
            if ((this.GetProtocolInformationCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetProtocolInformationCompleted(this, new GetProtocolInformationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetProtocolInformationAsync() {
            this.GetProtocolInformationAsync(null);
        }

        public void GetProtocolInformationAsync(object userState) {
            if ((this.onBeginGetProtocolInformationDelegate == null)) {
                this.onBeginGetProtocolInformationDelegate = new BeginOperationDelegate(this.OnBeginGetProtocolInformation);
            }
            if ((this.onEndGetProtocolInformationDelegate == null)) {
                this.onEndGetProtocolInformationDelegate = new EndOperationDelegate(this.OnEndGetProtocolInformation);
            }
            if ((this.onGetProtocolInformationCompletedDelegate == null)) {
                this.onGetProtocolInformationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProtocolInformationCompleted);
            }
            // No arguments are packed, so null is passed as the input array.
            base.InvokeAsync(this.onBeginGetProtocolInformationDelegate, null, this.onEndGetProtocolInformationDelegate, this.onGetProtocolInformationCompletedDelegate, userState);
        }

        public SystemInformationType GetSystemInformation() {
            // Blocking call on the channel; the system information object is returned as received.
            return base.Channel.GetSystemInformation();
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSystemInformation(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSystemInformation(callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SystemInformationType EndGetSystemInformation(System.IAsyncResult result) {
            return base.Channel.EndGetSystemInformation(result);
        }

        private System.IAsyncResult OnBeginGetSystemInformation(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Ignores the null input array that GetSystemInformationAsync passes.
            return this.BeginGetSystemInformation(callback, asyncState);
        }

        private object[] OnEndGetSystemInformation(System.IAsyncResult result) {
            SystemInformationType retVal = this.EndGetSystemInformation(result);
            return new object[] {
                    retVal};
        }

        private void OnGetSystemInformationCompleted(object state) {
            if ((this.GetSystemInformationCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Subscribers receive the system information through the operation-specific args
                // together with any error.
                this.GetSystemInformationCompleted(this, new GetSystemInformationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetSystemInformationAsync() {
            this.GetSystemInformationAsync(null);
        }

        public void GetSystemInformationAsync(object userState) {
            if ((this.onBeginGetSystemInformationDelegate == null)) {
                this.onBeginGetSystemInformationDelegate = new BeginOperationDelegate(this.OnBeginGetSystemInformation);
            }
            if ((this.onEndGetSystemInformationDelegate == null)) {
                this.onEndGetSystemInformationDelegate = new EndOperationDelegate(this.OnEndGetSystemInformation);
            }
            if ((this.onGetSystemInformationCompletedDelegate == null)) {
                this.onGetSystemInformationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSystemInformationCompleted);
            }
            // No arguments are packed, so null is passed as the input array.
            base.InvokeAsync(this.onBeginGetSystemInformationDelegate, null, this.onEndGetSystemInformationDelegate, this.onGetSystemInformationCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMachineObjectByNameResponse PalPlusMachineWebserviceSoap.GetMachineObjectByName(GetMachineObjectByNameRequest request) {
            // Passes the request object through the explicit contract member unchanged.
            return base.Channel.GetMachineObjectByName(request);
        }

        public MachineObjectType[] GetMachineObjectByName(string name) {
            GetMachineObjectByNameRequest inValue = new GetMachineObjectByNameRequest();
            // Wraps the single name into the request and returns the response's MachineObjectType
            // array as is.
            inValue.name = name;
            GetMachineObjectByNameResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).GetMachineObjectByName(inValue);
            return retVal.GetMachineObjectByNameResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetMachineObjectByName(GetMachineObjectByNameRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMachineObjectByName(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetMachineObjectByName(string name, System.AsyncCallback callback, object asyncState) {
            GetMachineObjectByNameRequest inValue = new GetMachineObjectByNameRequest();
            inValue.name = name;
            // Starts the call through the explicit member with a request built the same way as in
            // the blocking form.
            return ((PalPlusMachineWebserviceSoap)(this)).BeginGetMachineObjectByName(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMachineObjectByNameResponse PalPlusMachineWebserviceSoap.EndGetMachineObjectByName(System.IAsyncResult result) {
            return base.Channel.EndGetMachineObjectByName(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public MachineObjectType[] EndGetMachineObjectByName(System.IAsyncResult result) {
            // Unwraps the response to its machine object array after the call has finished.
            GetMachineObjectByNameResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).EndGetMachineObjectByName(result);
            return retVal.GetMachineObjectByNameResult;
        }

        private System.IAsyncResult OnBeginGetMachineObjectByName(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // A null name stays null through the cast; it is taken from index 0 of the array
            // packed by GetMachineObjectByNameAsync.
            string name = ((string)(inValues[0]));
            return this.BeginGetMachineObjectByName(name, callback, asyncState);
        }

        private object[] OnEndGetMachineObjectByName(System.IAsyncResult result) {
            // The array becomes the single entry of Results for
            // GetMachineObjectByNameCompletedEventArgs.
            Telbezo.Palplus.PalPlusApi.PalPlusWebservice.MachineObjectType[] retVal = this.EndGetMachineObjectByName(result);
            return new object[] {
                    retVal};
        }
        private void OnGetMachineObjectByNameCompleted(object state) {
            if ((this.GetMachineObjectByNameCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetMachineObjectByNameCompleted(this, new GetMachineObjectByNameCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        public void GetMachineObjectByNameAsync(string name) {
            this.GetMachineObjectByNameAsync(name, null);
        }
        public void GetMachineObjectByNameAsync(string name, object userState) {
            if ((this.onBeginGetMachineObjectByNameDelegate == null)) {
                this.onBeginGetMachineObjectByNameDelegate = new BeginOperationDelegate(this.OnBeginGetMachineObjectByName);
            }
            if ((this.onEndGetMachineObjectByNameDelegate == null)) {
                this.onEndGetMachineObjectByNameDelegate = new EndOperationDelegate(this.OnEndGetMachineObjectByName);
            }
            if ((this.onGetMachineObjectByNameCompletedDelegate == null)) {
                this.onGetMachineObjectByNameCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMachineObjectByNameCompleted);
            }
            // The name is placed at index 0, matching the cast in OnBeginGetMachineObjectByName.
            base.InvokeAsync(this.onBeginGetMachineObjectByNameDelegate, new object[] {
                        name}, this.onEndGetMachineObjectByNameDelegate, this.onGetMachineObjectByNameCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMachineObjectByNamePathResponse PalPlusMachineWebserviceSoap.GetMachineObjectByNamePath(GetMachineObjectByNamePathRequest request) {
            return base.Channel.GetMachineObjectByNamePath(request);
        }

        public MachineObjectType[] GetMachineObjectByNamePath(string[] pathNames) {
            GetMachineObjectByNamePathRequest inValue = new GetMachineObjectByNamePathRequest();
            // The path segments go into the request as one array in the given order, e.g. {"a",
            // "b"} is sent as pathNames with a first and b second.
            inValue.pathNames = pathNames;
            GetMachineObjectByNamePathResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).GetMachineObjectByNamePath(inValue);
            return retVal.GetMachineObjectByNamePathResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetMachineObjectByNamePath(GetMachineObjectByNamePathRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMachineObjectByNamePath(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetMachineObjectByNamePath(string[] pathNames, System.AsyncCallback callback, object asyncState) {
            GetMachineObjectByNamePathRequest inValue = new GetMachineObjectByNamePathRequest();
            inValue.pathNames = pathNames;
            // Builds the request as in the blocking form and starts it through the explicit
            // member; finish it with EndGetMachineObjectByNamePath.
            return ((PalPlusMachineWebserviceSoap)(this)).BeginGetMachineObjectByNamePath(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMachineObjectByNamePathResponse PalPlusMachineWebserviceSoap.EndGetMachineObjectByNamePath(System.IAsyncResult result) {
            return base.Channel.EndGetMachineObjectByNamePath(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public MachineObjectType[] EndGetMachineObjectByNamePath(System.IAsyncResult result) {
            // Unwraps the response to its machine object array; any error from the call is thrown
            // here.
            GetMachineObjectByNamePathResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).EndGetMachineObjectByNamePath(result);
            return retVal.GetMachineObjectByNamePathResult;
        }

        private System.IAsyncResult OnBeginGetMachineObjectByNamePath(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // The cast expects a string[] at index 0 of the argument array, and a null array
            // passes through as null.
            string[] pathNames = ((string[])(inValues[0]));
            return this.BeginGetMachineObjectByNamePath(pathNames, callback, asyncState);
        }

        private object[] OnEndGetMachineObjectByNamePath(System.IAsyncResult result) {
            // Wraps the array as the single entry of the results array that InvokeAsync hands to
            // the completed callback.
            Telbezo.Palplus.PalPlusApi.PalPlusWebservice.MachineObjectType[] retVal = this.EndGetMachineObjectByNamePath(result);
            return new object[] {
                    retVal};
        }
    }
}
