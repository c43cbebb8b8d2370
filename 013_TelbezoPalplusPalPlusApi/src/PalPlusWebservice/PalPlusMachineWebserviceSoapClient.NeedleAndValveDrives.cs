/*
 * Forwards machine web service operations over a WCF channel, and offers each one in three call
 * styles. The synchronous method and the Begin/End pair pass straight through to base.Channel. The
 * event-based Async method lazily builds three delegates and hands them, with the arguments packed
 * into an object array, to ClientBase.InvokeAsync. InvokeAsync then calls the OnBegin adapter,
 * which unpacks the array by position, then the OnEnd adapter, which wraps any result in a
 * one-element array, and finally the OnCompleted callback, which raises the operation's Completed
 * event. GetCandidatesForNeedleExchange alone wraps its argument in a request message and unwraps
 * the response.
 */
namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice {
    /// <remarks/>
    internal partial class PalPlusMachineWebserviceSoapClient : System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>, PalPlusMachineWebserviceSoap {
        
        /// <remarks/>
        public void ResumeSystemFeaturesAsync(uint sessionId, SystemFeature systemFeatures, object userState) {
            // Each of the three delegates is created only on the first call and is then reused by
            // every later call of this method on the same client instance, so repeated async calls
            // allocate no new delegates.
            if ((this.onBeginResumeSystemFeaturesDelegate == null)) {
                this.onBeginResumeSystemFeaturesDelegate = new BeginOperationDelegate(this.OnBeginResumeSystemFeatures);
            }
            if ((this.onEndResumeSystemFeaturesDelegate == null)) {
                this.onEndResumeSystemFeaturesDelegate = new EndOperationDelegate(this.OnEndResumeSystemFeatures);
            }
            if ((this.onResumeSystemFeaturesCompletedDelegate == null)) {
                this.onResumeSystemFeaturesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnResumeSystemFeaturesCompleted);
            }
            // The order in this array must match the indexes the begin delegate reads: sessionId
            // at 0 and systemFeatures at 1. userState travels separately and comes back as
            // UserState in the completed event arguments, which lets a subscriber tell overlapping
            // calls apart.
            base.InvokeAsync(this.onBeginResumeSystemFeaturesDelegate, new object[] {
                        sessionId,
                        systemFeatures}, this.onEndResumeSystemFeaturesDelegate, this.onResumeSystemFeaturesCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public void ResetAll(System.Guid clientId) {
            // Blocks the calling thread until the service replies. A service fault or a
            // communication failure reaches the caller as an exception thrown by the channel, not
            // as a return value.
            base.Channel.ResetAll(clientId);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginResetAll(System.Guid clientId, System.AsyncCallback callback, object asyncState) {
            // Starts the call and returns at once. The caller must later pass the returned
            // IAsyncResult to EndResetAll, and that is where any error from the call is thrown.
            return base.Channel.BeginResetAll(clientId, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndResetAll(System.IAsyncResult result) {
            // Waits for the call started by BeginResetAll if it has not finished yet, and rethrows
            // any service or transport error from that call.
            base.Channel.EndResetAll(result);
        }

        private System.IAsyncResult OnBeginResetAll(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // This adapter has the BeginOperationDelegate shape that InvokeAsync requires. Index 0
            // holds the clientId packed by ResetAllAsync, and the unboxing cast throws if that
            // array's layout ever changes.
            System.Guid clientId = ((System.Guid)(inValues[0]));
            return this.BeginResetAll(clientId, callback, asyncState);
        }

        private object[] OnEndResetAll(System.IAsyncResult result) {
            // ResetAll returns nothing, so null is handed back as the results array. The completed
            // handler therefore raises plain AsyncCompletedEventArgs, which have no Results.
            this.EndResetAll(result);
            return null;
        }

        private void OnResetAllCompleted(object state) {
            // Runs once InvokeAsync has finished, with the state InvokeAsync supplies. If no
            // handler is subscribed, nothing is raised.
            if ((this.ResetAllCompleted != null)) {
                // InvokeAsync passes its InvokeAsyncCompletedEventArgs as the untyped state
                // object, so this cast depends on that ClientBase behaviour.
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Only Error, Cancelled and UserState are carried over. A subscriber must check
                // Error to learn whether the reset actually reached the service.
                this.ResetAllCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void ResetAllAsync(System.Guid clientId) {
            // This overload passes a null userState, so the completed event cannot tell concurrent
            // ResetAll calls apart by UserState.
            this.ResetAllAsync(clientId, null);
        }
        
        /// <remarks/>
        public void ResetAllAsync(System.Guid clientId, object userState) {
            // Same lazy, create-once setup of the begin, end and completion delegates as in the
            // other Async methods, here bound to the ResetAll adapters.
            if ((this.onBeginResetAllDelegate == null)) {
                this.onBeginResetAllDelegate = new BeginOperationDelegate(this.OnBeginResetAll);
            }
            if ((this.onEndResetAllDelegate == null)) {
                this.onEndResetAllDelegate = new EndOperationDelegate(this.OnEndResetAll);
            }
            if ((this.onResetAllCompletedDelegate == null)) {
                this.onResetAllCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnResetAllCompleted);
            }
            // This single-element array is exactly what OnBeginResetAll reads back at index 0.
            base.InvokeAsync(this.onBeginResetAllDelegate, new object[] {
                        clientId}, this.onEndResetAllDelegate, this.onResetAllCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public int AllowFwWebDownload() {
            // Returns the int that the service sends back, without interpreting it here. Its
            // meaning is decided on the service side.
            return base.Channel.AllowFwWebDownload();
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginAllowFwWebDownload(System.AsyncCallback callback, object asyncState) {
            // The returned IAsyncResult must be handed to EndAllowFwWebDownload to obtain the int
            // result.
            return base.Channel.BeginAllowFwWebDownload(callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public int EndAllowFwWebDownload(System.IAsyncResult result) {
            // Blocks until the call completes, then returns the service's int or throws the call's
            // error.
            return base.Channel.EndAllowFwWebDownload(result);
        }

        private System.IAsyncResult OnBeginAllowFwWebDownload(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // The inValues argument is ignored because this operation takes no inputs, and
            // AllowFwWebDownloadAsync passes null for it.
            return this.BeginAllowFwWebDownload(callback, asyncState);
        }

        private object[] OnEndAllowFwWebDownload(System.IAsyncResult result) {
            // The int result is boxed into a one-element array. Position 0 of e.Results is
            // therefore where the value lands in the completed event.
            int retVal = this.EndAllowFwWebDownload(result);
            return new object[] {
                    retVal};
        }

        private void OnAllowFwWebDownloadCompleted(object state) {
            if ((this.AllowFwWebDownloadCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Unlike the void operations, this forwards e.Results into the typed event
                // arguments, so subscribers can reach the returned int.
                this.AllowFwWebDownloadCompleted(this, new AllowFwWebDownloadCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void AllowFwWebDownloadAsync() {
            // Overload without user state; it passes null as userState.
            this.AllowFwWebDownloadAsync(null);
        }
        
        /// <remarks/>
        public void AllowFwWebDownloadAsync(object userState) {
            // Delegates are created on first use and kept for the client's lifetime; later calls
            // reuse them.
            if ((this.onBeginAllowFwWebDownloadDelegate == null)) {
                this.onBeginAllowFwWebDownloadDelegate = new BeginOperationDelegate(this.OnBeginAllowFwWebDownload);
            }
            if ((this.onEndAllowFwWebDownloadDelegate == null)) {
                this.onEndAllowFwWebDownloadDelegate = new EndOperationDelegate(this.OnEndAllowFwWebDownload);
            }
            if ((this.onAllowFwWebDownloadCompletedDelegate == null)) {
                this.onAllowFwWebDownloadCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAllowFwWebDownloadCompleted);
            }
            // null is passed as the argument array because there are no inputs, and
            // OnBeginAllowFwWebDownload never reads it.
            base.InvokeAsync(this.onBeginAllowFwWebDownloadDelegate, null, this.onEndAllowFwWebDownloadDelegate, this.onAllowFwWebDownloadCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public void DisallowFwWebDownload() {
            // Blocks until the service acknowledges; there is no return value, so failure shows up
            // only as an exception.
            base.Channel.DisallowFwWebDownload();
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDisallowFwWebDownload(System.AsyncCallback callback, object asyncState) {
            // Pairs with EndDisallowFwWebDownload, which must receive this IAsyncResult.
            return base.Channel.BeginDisallowFwWebDownload(callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndDisallowFwWebDownload(System.IAsyncResult result) {
            // Completes the call and rethrows any error; nothing is returned.
            base.Channel.EndDisallowFwWebDownload(result);
        }

        private System.IAsyncResult OnBeginDisallowFwWebDownload(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // No arguments to unpack; inValues is null, as passed by DisallowFwWebDownloadAsync.
            return this.BeginDisallowFwWebDownload(callback, asyncState);
        }

        private object[] OnEndDisallowFwWebDownload(System.IAsyncResult result) {
            // Void operation, so null is returned as the results array, just as in OnEndResetAll.
            this.EndDisallowFwWebDownload(result);
            return null;
        }

        private void OnDisallowFwWebDownloadCompleted(object state) {
            if ((this.DisallowFwWebDownloadCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Plain AsyncCompletedEventArgs are used because there is no result to carry.
                this.DisallowFwWebDownloadCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void DisallowFwWebDownloadAsync() {
            // Forwards with a null userState.
            this.DisallowFwWebDownloadAsync(null);
        }
        
        /// <remarks/>
        public void DisallowFwWebDownloadAsync(object userState) {
            // Lazily builds and caches the three delegates for this operation.
            if ((this.onBeginDisallowFwWebDownloadDelegate == null)) {
                this.onBeginDisallowFwWebDownloadDelegate = new BeginOperationDelegate(this.OnBeginDisallowFwWebDownload);
            }
            if ((this.onEndDisallowFwWebDownloadDelegate == null)) {
                this.onEndDisallowFwWebDownloadDelegate = new EndOperationDelegate(this.OnEndDisallowFwWebDownload);
            }
            if ((this.onDisallowFwWebDownloadCompletedDelegate == null)) {
                this.onDisallowFwWebDownloadCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDisallowFwWebDownloadCompleted);
            }
            // Started with a null argument array, matching the argument-free begin adapter.
            base.InvokeAsync(this.onBeginDisallowFwWebDownloadDelegate, null, this.onEndDisallowFwWebDownloadDelegate, this.onDisallowFwWebDownloadCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public bool ExchangeNeedle(System.Guid toolId, System.Guid templateId) {
            // Returns the service's bool reply for the given tool and template pair. A false value
            // is an ordinary reply, whereas transport or service faults arrive as exceptions.
            return base.Channel.ExchangeNeedle(toolId, templateId);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginExchangeNeedle(System.Guid toolId, System.Guid templateId, System.AsyncCallback callback, object asyncState) {
            // Both Guids go to the channel in this order; the IAsyncResult must be passed to
            // EndExchangeNeedle.
            return base.Channel.BeginExchangeNeedle(toolId, templateId, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndExchangeNeedle(System.IAsyncResult result) {
            // Blocks until the exchange call completes, then returns its bool or throws its error.
            return base.Channel.EndExchangeNeedle(result);
        }

        private System.IAsyncResult OnBeginExchangeNeedle(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // The two Guids are read by position: toolId must stay at index 0 and templateId at
            // index 1 of ExchangeNeedleAsync's array. Swapping them there would still compile but
            // would send the ids in each other's place.
            System.Guid toolId = ((System.Guid)(inValues[0]));
            System.Guid templateId = ((System.Guid)(inValues[1]));
            return this.BeginExchangeNeedle(toolId, templateId, callback, asyncState);
        }

        private object[] OnEndExchangeNeedle(System.IAsyncResult result) {
            // The bool is boxed into a one-element array so that the completed event can expose it
            // through Results.
            bool retVal = this.EndExchangeNeedle(result);
            return new object[] {
                    retVal};
        }

        private void OnExchangeNeedleCompleted(object state) {
            if ((this.ExchangeNeedleCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // The results array is forwarded so that subscribers can read the bool verdict.
                this.ExchangeNeedleCompleted(this, new ExchangeNeedleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void ExchangeNeedleAsync(System.Guid toolId, System.Guid templateId) {
            // Overload that passes a null userState.
            this.ExchangeNeedleAsync(toolId, templateId, null);
        }
        
        /// <remarks/>
        public void ExchangeNeedleAsync(System.Guid toolId, System.Guid templateId, object userState) {
            // Creates the three ExchangeNeedle delegates on the first call only.
            if ((this.onBeginExchangeNeedleDelegate == null)) {
                this.onBeginExchangeNeedleDelegate = new BeginOperationDelegate(this.OnBeginExchangeNeedle);
            }
            if ((this.onEndExchangeNeedleDelegate == null)) {
                this.onEndExchangeNeedleDelegate = new EndOperationDelegate(this.OnEndExchangeNeedle);
            }
            if ((this.onExchangeNeedleCompletedDelegate == null)) {
                this.onExchangeNeedleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExchangeNeedleCompleted);
            }
            // The array order toolId then templateId is the contract with OnBeginExchangeNeedle.
            base.InvokeAsync(this.onBeginExchangeNeedleDelegate, new object[] {
                        toolId,
                        templateId}, this.onEndExchangeNeedleDelegate, this.onExchangeNeedleCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCandidatesForNeedleExchangeResponse PalPlusMachineWebserviceSoap.GetCandidatesForNeedleExchange(GetCandidatesForNeedleExchangeRequest request) {
            // Explicit interface member that takes the whole request message. It can be reached
            // only through the interface type, which is why the public overloads below cast this
            // to it.
            return base.Channel.GetCandidatesForNeedleExchange(request);
        }
        
        /// <remarks/>
        public ReferenceType[] GetCandidatesForNeedleExchange(System.Guid toolId) {
            // Wraps the single Guid in a request message, because this operation's contract takes
            // and returns message objects rather than plain parameters.
            GetCandidatesForNeedleExchangeRequest inValue = new GetCandidatesForNeedleExchangeRequest();
            inValue.toolId = toolId;
            // The cast is needed to reach the explicit interface member above, which then forwards
            // to the channel.
            GetCandidatesForNeedleExchangeResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).GetCandidatesForNeedleExchange(inValue);
            // Only the result array is unwrapped from the response, and it is returned as
            // received, with no copy and no null check.
            return retVal.GetCandidatesForNeedleExchangeResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetCandidatesForNeedleExchange(GetCandidatesForNeedleExchangeRequest request, System.AsyncCallback callback, object asyncState) {
            // Message-level begin call used by the public Guid overload below; it forwards to the
            // channel unchanged.
            return base.Channel.BeginGetCandidatesForNeedleExchange(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCandidatesForNeedleExchange(System.Guid toolId, System.AsyncCallback callback, object asyncState) {
            // Builds the same request message as the synchronous overload, so both paths send
            // identical data.
            GetCandidatesForNeedleExchangeRequest inValue = new GetCandidatesForNeedleExchangeRequest();
            inValue.toolId = toolId;
            // Goes through the explicit interface member rather than the channel directly, keeping
            // the wrapping in one place.
            return ((PalPlusMachineWebserviceSoap)(this)).BeginGetCandidatesForNeedleExchange(inValue, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCandidatesForNeedleExchangeResponse PalPlusMachineWebserviceSoap.EndGetCandidatesForNeedleExchange(System.IAsyncResult result) {
            // Returns the whole response message; the public End overload below unwraps it.
            return base.Channel.EndGetCandidatesForNeedleExchange(result);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ReferenceType[] EndGetCandidatesForNeedleExchange(System.IAsyncResult result) {
            // Obtains the response message through the explicit member, which blocks until
            // completion or throws the call's error.
            GetCandidatesForNeedleExchangeResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).EndGetCandidatesForNeedleExchange(result);
            // The caller receives just the candidate array taken from the message.
            return retVal.GetCandidatesForNeedleExchangeResult;
        }

        private System.IAsyncResult OnBeginGetCandidatesForNeedleExchange(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Index 0 holds the toolId packed by GetCandidatesForNeedleExchangeAsync.
            System.Guid toolId = ((System.Guid)(inValues[0]));
            return this.BeginGetCandidatesForNeedleExchange(toolId, callback, asyncState);
        }

        private object[] OnEndGetCandidatesForNeedleExchange(System.IAsyncResult result) {
            // Calls the public End overload, so the array stored in the results is already
            // unwrapped from the response message.
            ReferenceType[] retVal = this.EndGetCandidatesForNeedleExchange(result);
            return new object[] {
                    retVal};
        }

        private void OnGetCandidatesForNeedleExchangeCompleted(object state) {
            if ((this.GetCandidatesForNeedleExchangeCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Subscribers receive the candidate array through the typed event arguments built
                // from e.Results.
                this.GetCandidatesForNeedleExchangeCompleted(this, new GetCandidatesForNeedleExchangeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetCandidatesForNeedleExchangeAsync(System.Guid toolId) {
            // Overload that passes a null userState.
            this.GetCandidatesForNeedleExchangeAsync(toolId, null);
        }
        
        /// <remarks/>
        public void GetCandidatesForNeedleExchangeAsync(System.Guid toolId, object userState) {
            // The delegates for this operation are built on first use and cached.
            if ((this.onBeginGetCandidatesForNeedleExchangeDelegate == null)) {
                this.onBeginGetCandidatesForNeedleExchangeDelegate = new BeginOperationDelegate(this.OnBeginGetCandidatesForNeedleExchange);
            }
            if ((this.onEndGetCandidatesForNeedleExchangeDelegate == null)) {
                this.onEndGetCandidatesForNeedleExchangeDelegate = new EndOperationDelegate(this.OnEndGetCandidatesForNeedleExchange);
            }
            if ((this.onGetCandidatesForNeedleExchangeCompletedDelegate == null)) {
                this.onGetCandidatesForNeedleExchangeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCandidatesForNeedleExchangeCompleted);
            }
            // The argument array holds only the raw Guid; wrapping into a request message happens
            // later, inside BeginGetCandidatesForNeedleExchange.
            base.InvokeAsync(this.onBeginGetCandidatesForNeedleExchangeDelegate, new object[] {
                        toolId}, this.onEndGetCandidatesForNeedleExchangeDelegate, this.onGetCandidatesForNeedleExchangeCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public void PushSmartSyringeData(System.Guid toolId) {
            // Void call that blocks until the service replies; errors surface as exceptions.
            base.Channel.PushSmartSyringeData(toolId);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPushSmartSyringeData(System.Guid toolId, System.AsyncCallback callback, object asyncState) {
            // Starts the push; EndPushSmartSyringeData must later receive this IAsyncResult.
            return base.Channel.BeginPushSmartSyringeData(toolId, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndPushSmartSyringeData(System.IAsyncResult result) {
            // Completes the push and rethrows any failure.
            base.Channel.EndPushSmartSyringeData(result);
        }

        private System.IAsyncResult OnBeginPushSmartSyringeData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Index 0 holds the toolId packed by PushSmartSyringeDataAsync.
            System.Guid toolId = ((System.Guid)(inValues[0]));
            return this.BeginPushSmartSyringeData(toolId, callback, asyncState);
        }

        private object[] OnEndPushSmartSyringeData(System.IAsyncResult result) {
            // Nothing to return, so the results array is null.
            this.EndPushSmartSyringeData(result);
            return null;
        }

        private void OnPushSmartSyringeDataCompleted(object state) {
            if ((this.PushSmartSyringeDataCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Plain AsyncCompletedEventArgs, since the push has no result.
                this.PushSmartSyringeDataCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void PushSmartSyringeDataAsync(System.Guid toolId) {
            // Overload that passes a null userState.
            this.PushSmartSyringeDataAsync(toolId, null);
        }
        
        /// <remarks/>
        public void PushSmartSyringeDataAsync(System.Guid toolId, object userState) {
            // Creates the push delegates once per client instance.
            if ((this.onBeginPushSmartSyringeDataDelegate == null)) {
                this.onBeginPushSmartSyringeDataDelegate = new BeginOperationDelegate(this.OnBeginPushSmartSyringeData);
            }
            if ((this.onEndPushSmartSyringeDataDelegate == null)) {
                this.onEndPushSmartSyringeDataDelegate = new EndOperationDelegate(this.OnEndPushSmartSyringeData);
            }
            if ((this.onPushSmartSyringeDataCompletedDelegate == null)) {
                this.onPushSmartSyringeDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPushSmartSyringeDataCompleted);
            }
            // Single toolId element, read back at index 0 by OnBeginPushSmartSyringeData.
            base.InvokeAsync(this.onBeginPushSmartSyringeDataDelegate, new object[] {
                        toolId}, this.onEndPushSmartSyringeDataDelegate, this.onPushSmartSyringeDataCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public bool ReplacePlunger(System.Guid toolId) {
            // Returns the service's bool reply for the tool; exceptions rather than false signal
            // transport or service failure.
            return base.Channel.ReplacePlunger(toolId);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginReplacePlunger(System.Guid toolId, System.AsyncCallback callback, object asyncState) {
            // Starts the replace-plunger call; the bool is obtained from EndReplacePlunger.
            return base.Channel.BeginReplacePlunger(toolId, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndReplacePlunger(System.IAsyncResult result) {
            // Blocks until completion, then returns the bool or throws the call's error.
            return base.Channel.EndReplacePlunger(result);
        }

        private System.IAsyncResult OnBeginReplacePlunger(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Index 0 holds the toolId packed by ReplacePlungerAsync.
            System.Guid toolId = ((System.Guid)(inValues[0]));
            return this.BeginReplacePlunger(toolId, callback, asyncState);
        }

        private object[] OnEndReplacePlunger(System.IAsyncResult result) {
            // The bool is boxed at position 0 of the results array.
            bool retVal = this.EndReplacePlunger(result);
            return new object[] {
                    retVal};
        }

        private void OnReplacePlungerCompleted(object state) {
            if ((this.ReplacePlungerCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Forwards the results array so that the bool reaches subscribers.
                this.ReplacePlungerCompleted(this, new ReplacePlungerCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void ReplacePlungerAsync(System.Guid toolId) {
            // Overload that passes a null userState.
            this.ReplacePlungerAsync(toolId, null);
        }
        
        /// <remarks/>
        public void ReplacePlungerAsync(System.Guid toolId, object userState) {
            // Lazy, create-once setup of the ReplacePlunger delegates.
            if ((this.onBeginReplacePlungerDelegate == null)) {
                this.onBeginReplacePlungerDelegate = new BeginOperationDelegate(this.OnBeginReplacePlunger);
            }
            if ((this.onEndReplacePlungerDelegate == null)) {
                this.onEndReplacePlungerDelegate = new EndOperationDelegate(this.OnEndReplacePlunger);
            }
            if ((this.onReplacePlungerCompletedDelegate == null)) {
                this.onReplacePlungerCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnReplacePlungerCompleted);
            }
            // Argument array with toolId alone, matching the begin adapter's index 0.
            base.InvokeAsync(this.onBeginReplacePlungerDelegate, new object[] {
                        toolId}, this.onEndReplacePlungerDelegate, this.onReplacePlungerCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public string[] GetValveDriveConfigurationFileNames() {
            // Returns the file name array as the service sends it. These names are the input that
            // GetValveDriveConfiguration accepts.
            return base.Channel.GetValveDriveConfigurationFileNames();
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetValveDriveConfigurationFileNames(System.AsyncCallback callback, object asyncState) {
            // Starts the file-name query; the array comes from
            // EndGetValveDriveConfigurationFileNames.
            return base.Channel.BeginGetValveDriveConfigurationFileNames(callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string[] EndGetValveDriveConfigurationFileNames(System.IAsyncResult result) {
            // Blocks until completion, then returns the array or throws the call's error.
            return base.Channel.EndGetValveDriveConfigurationFileNames(result);
        }

        private System.IAsyncResult OnBeginGetValveDriveConfigurationFileNames(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // No inputs, so inValues, which the Async method passes as null, is ignored.
            return this.BeginGetValveDriveConfigurationFileNames(callback, asyncState);
        }

        private object[] OnEndGetValveDriveConfigurationFileNames(System.IAsyncResult result) {
            // The string array is placed whole at position 0 of the results array.
            string[] retVal = this.EndGetValveDriveConfigurationFileNames(result);
            return new object[] {
                    retVal};
        }

        private void OnGetValveDriveConfigurationFileNamesCompleted(object state) {
            if ((this.GetValveDriveConfigurationFileNamesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Exposes the file name array to subscribers through typed event arguments.
                this.GetValveDriveConfigurationFileNamesCompleted(this, new GetValveDriveConfigurationFileNamesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetValveDriveConfigurationFileNamesAsync() {
            // Overload that passes a null userState.
            this.GetValveDriveConfigurationFileNamesAsync(null);
        }
        
        /// <remarks/>
        public void GetValveDriveConfigurationFileNamesAsync(object userState) {
            // Builds the delegates for this query on first use only.
            if ((this.onBeginGetValveDriveConfigurationFileNamesDelegate == null)) {
                this.onBeginGetValveDriveConfigurationFileNamesDelegate = new BeginOperationDelegate(this.OnBeginGetValveDriveConfigurationFileNames);
            }
            if ((this.onEndGetValveDriveConfigurationFileNamesDelegate == null)) {
                this.onEndGetValveDriveConfigurationFileNamesDelegate = new EndOperationDelegate(this.OnEndGetValveDriveConfigurationFileNames);
            }
            if ((this.onGetValveDriveConfigurationFileNamesCompletedDelegate == null)) {
                this.onGetValveDriveConfigurationFileNamesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetValveDriveConfigurationFileNamesCompleted);
            }
            // Started with a null argument array because the query takes no inputs.
            base.InvokeAsync(this.onBeginGetValveDriveConfigurationFileNamesDelegate, null, this.onEndGetValveDriveConfigurationFileNamesDelegate, this.onGetValveDriveConfigurationFileNamesCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public ValveDriveConfigurationType GetValveDriveConfiguration(string filename) {
            // The filename is passed through as given, with no checking on the client side.
            return base.Channel.GetValveDriveConfiguration(filename);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetValveDriveConfiguration(string filename, System.AsyncCallback callback, object asyncState) {
            // Starts the lookup for one file; the configuration comes from
            // EndGetValveDriveConfiguration.
            return base.Channel.BeginGetValveDriveConfiguration(filename, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ValveDriveConfigurationType EndGetValveDriveConfiguration(System.IAsyncResult result) {
            // Blocks until completion, then returns the configuration object or throws the call's
            // error.
            return base.Channel.EndGetValveDriveConfiguration(result);
        }

        private System.IAsyncResult OnBeginGetValveDriveConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // A null filename survives this cast, since string is a reference type; only a
            // non-string at index 0 would throw.
            string filename = ((string)(inValues[0]));
            return this.BeginGetValveDriveConfiguration(filename, callback, asyncState);
        }

        private object[] OnEndGetValveDriveConfiguration(System.IAsyncResult result) {
            // The configuration object is stored at position 0 of the results array.
            ValveDriveConfigurationType retVal = this.EndGetValveDriveConfiguration(result);
            return new object[] {
                    retVal};
        }

        private void OnGetValveDriveConfigurationCompleted(object state) {
            if ((this.GetValveDriveConfigurationCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Forwards the results array so that the configuration reaches subscribers.
                this.GetValveDriveConfigurationCompleted(this, new GetValveDriveConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetValveDriveConfigurationAsync(string filename) {
            // Overload that passes a null userState.
            this.GetValveDriveConfigurationAsync(filename, null);
        }
        
        /// <remarks/>
        public void GetValveDriveConfigurationAsync(string filename, object userState) {
            // Lazy, create-once delegate setup for the single-configuration lookup.
            if ((this.onBeginGetValveDriveConfigurationDelegate == null)) {
                this.onBeginGetValveDriveConfigurationDelegate = new BeginOperationDelegate(this.OnBeginGetValveDriveConfiguration);
            }
            if ((this.onEndGetValveDriveConfigurationDelegate == null)) {
                this.onEndGetValveDriveConfigurationDelegate = new EndOperationDelegate(this.OnEndGetValveDriveConfiguration);
            }
            if ((this.onGetValveDriveConfigurationCompletedDelegate == null)) {
                this.onGetValveDriveConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetValveDriveConfigurationCompleted);
            }
            // The filename is the only element, read back at index 0 by
            // OnBeginGetValveDriveConfiguration.
            base.InvokeAsync(this.onBeginGetValveDriveConfigurationDelegate, new object[] {
                        filename}, this.onEndGetValveDriveConfigurationDelegate, this.onGetValveDriveConfigurationCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public ValveDriveConfigurationType[] GetAllValveDriveConfigurations() {
            // Fetches every configuration in one call, instead of listing names and then fetching
            // each one separately.
            return base.Channel.GetAllValveDriveConfigurations();
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAllValveDriveConfigurations(System.AsyncCallback callback, object asyncState) {
            // Starts the bulk fetch; the array comes from EndGetAllValveDriveConfigurations.
            return base.Channel.BeginGetAllValveDriveConfigurations(callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ValveDriveConfigurationType[] EndGetAllValveDriveConfigurations(System.IAsyncResult result) {
            // Blocks until completion, then returns the array or throws the call's error.
            return base.Channel.EndGetAllValveDriveConfigurations(result);
        }

        private System.IAsyncResult OnBeginGetAllValveDriveConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // No inputs; inValues is null and unused.
            return this.BeginGetAllValveDriveConfigurations(callback, asyncState);
        }

        private object[] OnEndGetAllValveDriveConfigurations(System.IAsyncResult result) {
            // The configuration array is placed whole at position 0 of the results array.
            ValveDriveConfigurationType[] retVal = this.EndGetAllValveDriveConfigurations(result);
            return new object[] {
                    retVal};
        }

        private void OnGetAllValveDriveConfigurationsCompleted(object state) {
            if ((this.GetAllValveDriveConfigurationsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Exposes the configuration array through typed completed event arguments.
                this.GetAllValveDriveConfigurationsCompleted(this, new GetAllValveDriveConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetAllValveDriveConfigurationsAsync() {
            // Overload that passes a null userState.
            this.GetAllValveDriveConfigurationsAsync(null);
        }
        
        /// <remarks/>
        public void GetAllValveDriveConfigurationsAsync(object userState) {
            // Builds the bulk-fetch delegates on first use and reuses them afterwards.
            if ((this.onBeginGetAllValveDriveConfigurationsDelegate == null)) {
                this.onBeginGetAllValveDriveConfigurationsDelegate = new BeginOperationDelegate(this.OnBeginGetAllValveDriveConfigurations);
            }
            if ((this.onEndGetAllValveDriveConfigurationsDelegate == null)) {
                this.onEndGetAllValveDriveConfigurationsDelegate = new EndOperationDelegate(this.OnEndGetAllValveDriveConfigurations);
            }
            if ((this.onGetAllValveDriveConfigurationsCompletedDelegate == null)) {
                this.onGetAllValveDriveConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAllValveDriveConfigurationsCompleted);
            }
            // Null argument array, matching the input-free begin adapter.
            base.InvokeAsync(this.onBeginGetAllValveDriveConfigurationsDelegate, null, this.onEndGetAllValveDriveConfigurationsDelegate, this.onGetAllValveDriveConfigurationsCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public void StoreValveDriveConfiguration(ValveDriveConfigurationType valveDriveConfig) {
            // Sends the configuration object to the service and blocks until it replies. The
            // object is serialized during this call, so later changes to it on the client are not
            // transmitted.
            base.Channel.StoreValveDriveConfiguration(valveDriveConfig);
        }
    }
}
