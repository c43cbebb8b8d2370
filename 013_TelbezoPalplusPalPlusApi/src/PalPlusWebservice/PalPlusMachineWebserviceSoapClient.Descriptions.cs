/*
 * Client-side proxy members that call the machine web service over a WCF channel, with each
 * operation offered in three calling styles. Blocking calls either go straight to base.Channel or,
 * for operations whose contract uses message wrappers, build a request object, call the explicit
 * interface member and return the single result field of the response. The Begin/End pairs follow
 * the IAsyncResult pattern. The ...Async methods feed ClientBase.InvokeAsync three delegates: a
 * begin adapter that unpacks an object[] of arguments, an end adapter that packs the result into a
 * one-element object[], and a completion callback that raises the matching Completed event. Each
 * of those delegates is stored in a field on first use and reused by every later Async call of the
 * same operation.
 */
namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice {
    
    
    internal partial class PalPlusMachineWebserviceSoapClient : System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>, PalPlusMachineWebserviceSoap {
        /// <summary>
        /// Completion callback handed to InvokeAsync; the state it receives is the ClientBase
        /// completion args carrying the result array, any exception, the cancel flag and the
        /// caller's userState.
        /// </summary>
        private void OnGetMachineObjectsOfTypeCompleted(object state) {
            // With no subscriber the completion is dropped, so neither the result nor an error
            // from the call reaches the caller.
            if ((this.GetMachineObjectsOfTypeCompleted != null)) {
                // The cast holds because InvokeAsync is the only code path that passes this
                // callback, and it always supplies InvokeAsyncCompletedEventArgs as state.
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Results is the object[] produced by the end adapter, wrapped here in the
                // operation's typed event args; Error and Cancelled are passed through unchanged.
                this.GetMachineObjectsOfTypeCompleted(this, new GetMachineObjectsOfTypeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload without userState; it forwards null, so handlers cannot tell concurrent calls
        /// of this operation apart by token.
        /// </summary>
        public void GetMachineObjectsOfTypeAsync(ReferenceType reference, ParameterFragment parameterFragment, bool recurse) {
            this.GetMachineObjectsOfTypeAsync(reference, parameterFragment, recurse, null);
        }
        
        /// <summary>
        /// Event-based entry point: it returns at once, and the outcome arrives later through
        /// GetMachineObjectsOfTypeCompleted.
        /// </summary>
        public void GetMachineObjectsOfTypeAsync(ReferenceType reference, ParameterFragment parameterFragment, bool recurse, object userState) {
            // The three delegates are built lazily and cached in fields, so repeated Async calls
            // reuse one instance each instead of allocating new ones.
            if ((this.onBeginGetMachineObjectsOfTypeDelegate == null)) {
                this.onBeginGetMachineObjectsOfTypeDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginGetMachineObjectsOfType);
            }
            // The end delegate turns the IAsyncResult back into an object[] of results for
            // ClientBase.
            if ((this.onEndGetMachineObjectsOfTypeDelegate == null)) {
                this.onEndGetMachineObjectsOfTypeDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndGetMachineObjectsOfType);
            }
            // SendOrPostCallback is the shape ClientBase needs for posting the completion back
            // through the synchronization context captured when the call starts.
            if ((this.onGetMachineObjectsOfTypeCompletedDelegate == null)) {
                this.onGetMachineObjectsOfTypeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMachineObjectsOfTypeCompleted);
            }
            // Argument order in this array is a contract with the begin adapter, which reads the
            // values back by index: reference at 0, parameterFragment at 1, recurse at 2 (boxed as
            // bool).
            base.InvokeAsync(this.onBeginGetMachineObjectsOfTypeDelegate, new object[] {
                        reference,
                        parameterFragment,
                        recurse}, this.onEndGetMachineObjectsOfTypeDelegate, this.onGetMachineObjectsOfTypeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface member hidden from IntelliSense; it sends the wrapped request message
        /// unchanged through the channel and is reached only by casting the client to the contract
        /// interface.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMachineObjectTreeResponse PalPlusMachineWebserviceSoap.GetMachineObjectTree(GetMachineObjectTreeRequest request) {
            return base.Channel.GetMachineObjectTree(request);
        }
        
        /// <summary>
        /// Blocking convenience call: wraps the single reference in a request message, performs the
        /// round trip and unwraps the array result.
        /// </summary>
        public MachineObjectTreeType[] GetMachineObjectTree(ReferenceType machineObject) {
            // A new request object is built per call, so no state leaks between calls.
            GetMachineObjectTreeRequest inValue = new GetMachineObjectTreeRequest();
            inValue.machineObject = machineObject;
            // The cast to the interface is required to reach the explicit implementation above;
            // calling GetMachineObjectTree on this would bind to this public overload instead.
            GetMachineObjectTreeResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).GetMachineObjectTree(inValue);
            // The array is returned as received from the response and may be null if the service
            // sent no result element.
            return retVal.GetMachineObjectTreeResult;
        }
        
        /// <summary>
        /// Explicit Begin member that forwards the wrapped request to the channel; callback and
        /// asyncState are passed along untouched.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetMachineObjectTree(GetMachineObjectTreeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMachineObjectTree(request, callback, asyncState);
        }
        
        /// <summary>
        /// Public Begin overload taking plain parameters; it builds the same request wrapper as the
        /// blocking call so both paths send identical messages.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetMachineObjectTree(ReferenceType machineObject, System.AsyncCallback callback, object asyncState) {
            GetMachineObjectTreeRequest inValue = new GetMachineObjectTreeRequest();
            inValue.machineObject = machineObject;
            // Routed through the explicit interface member, which in turn starts the asynchronous
            // send on base.Channel.
            return ((PalPlusMachineWebserviceSoap)(this)).BeginGetMachineObjectTree(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit End member that completes the channel call and yields the whole response
        /// wrapper.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMachineObjectTreeResponse PalPlusMachineWebserviceSoap.EndGetMachineObjectTree(System.IAsyncResult result) {
            return base.Channel.EndGetMachineObjectTree(result);
        }
        
        /// <summary>
        /// Must be given the IAsyncResult returned by the matching Begin call; it blocks until the
        /// operation finishes and rethrows any fault from the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public MachineObjectTreeType[] EndGetMachineObjectTree(System.IAsyncResult result) {
            GetMachineObjectTreeResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).EndGetMachineObjectTree(result);
            return retVal.GetMachineObjectTreeResult;
        }
        
        /// <summary>
        /// Begin adapter used by InvokeAsync; inValues is the one-element array built in
        /// GetMachineObjectTreeAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetMachineObjectTree(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Index 0 must match the packing order in GetMachineObjectTreeAsync; the cast fails if
            // a different type is placed there.
            ReferenceType machineObject = ((ReferenceType)(inValues[0]));
            return this.BeginGetMachineObjectTree(machineObject, callback, asyncState);
        }
        
        /// <summary>
        /// End adapter: converts the typed result into the untyped array that ClientBase hands to
        /// the completion callback as Results.
        /// </summary>
        private object[] OnEndGetMachineObjectTree(System.IAsyncResult result) {
            MachineObjectTreeType[] retVal = this.EndGetMachineObjectTree(result);
            // Exactly one element is packed, so the completion event args find the tree array at
            // index 0 of Results.
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetMachineObjectTreeCompleted with typed args; if nothing is subscribed the
        /// outcome is discarded.
        /// </summary>
        private void OnGetMachineObjectTreeCompleted(object state) {
            // The subscriber list is read at the moment the completion is posted, so handlers
            // attached after the call started still receive it.
            if ((this.GetMachineObjectTreeCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetMachineObjectTreeCompleted(this, new GetMachineObjectTreeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that passes a null userState to the full version.
        /// </summary>
        public void GetMachineObjectTreeAsync(ReferenceType machineObject) {
            this.GetMachineObjectTreeAsync(machineObject, null);
        }
        
        /// <summary>
        /// Starts the tree lookup without blocking, caching the begin, end and completion delegates
        /// on first use.
        /// </summary>
        public void GetMachineObjectTreeAsync(ReferenceType machineObject, object userState) {
            if ((this.onBeginGetMachineObjectTreeDelegate == null)) {
                this.onBeginGetMachineObjectTreeDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginGetMachineObjectTree);
            }
            if ((this.onEndGetMachineObjectTreeDelegate == null)) {
                this.onEndGetMachineObjectTreeDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndGetMachineObjectTree);
            }
            if ((this.onGetMachineObjectTreeCompletedDelegate == null)) {
                this.onGetMachineObjectTreeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMachineObjectTreeCompleted);
            }
            // The argument array has a single slot, at index 0, which is the slot the begin
            // adapter reads.
            base.InvokeAsync(this.onBeginGetMachineObjectTreeDelegate, new object[] {
                        machineObject}, this.onEndGetMachineObjectTreeDelegate, this.onGetMachineObjectTreeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// This operation takes and returns plain types with no request wrapper, so the blocking
        /// call goes straight to the channel.
        /// </summary>
        public MachineObjectDescriptionType GetMachineObjectDescriptionByInstance(ReferenceType reference) {
            return base.Channel.GetMachineObjectDescriptionByInstance(reference);
        }
        
        /// <summary>
        /// Begin member without a wrapper; the reference is handed directly to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetMachineObjectDescriptionByInstance(ReferenceType reference, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMachineObjectDescriptionByInstance(reference, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call started by BeginGetMachineObjectDescriptionByInstance and returns the
        /// single description, rethrowing any fault raised by the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public MachineObjectDescriptionType EndGetMachineObjectDescriptionByInstance(System.IAsyncResult result) {
            return base.Channel.EndGetMachineObjectDescriptionByInstance(result);
        }
        
        /// <summary>
        /// Begin adapter for InvokeAsync; reads the reference from slot 0 of the argument array.
        /// </summary>
        private System.IAsyncResult OnBeginGetMachineObjectDescriptionByInstance(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReferenceType reference = ((ReferenceType)(inValues[0]));
            return this.BeginGetMachineObjectDescriptionByInstance(reference, callback, asyncState);
        }
        
        /// <summary>
        /// End adapter wrapping the single description object into a one-element result array.
        /// </summary>
        private object[] OnEndGetMachineObjectDescriptionByInstance(System.IAsyncResult result) {
            MachineObjectDescriptionType retVal = this.EndGetMachineObjectDescriptionByInstance(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Turns the ClientBase completion state into
        /// GetMachineObjectDescriptionByInstanceCompletedEventArgs and raises the event when a
        /// handler is present.
        /// </summary>
        private void OnGetMachineObjectDescriptionByInstanceCompleted(object state) {
            if ((this.GetMachineObjectDescriptionByInstanceCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetMachineObjectDescriptionByInstanceCompleted(this, new GetMachineObjectDescriptionByInstanceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand that starts the lookup with no userState.
        /// </summary>
        public void GetMachineObjectDescriptionByInstanceAsync(ReferenceType reference) {
            this.GetMachineObjectDescriptionByInstanceAsync(reference, null);
        }
        
        /// <summary>
        /// Asynchronous lookup of one description by instance reference; the result is delivered
        /// through GetMachineObjectDescriptionByInstanceCompleted.
        /// </summary>
        public void GetMachineObjectDescriptionByInstanceAsync(ReferenceType reference, object userState) {
            if ((this.onBeginGetMachineObjectDescriptionByInstanceDelegate == null)) {
                this.onBeginGetMachineObjectDescriptionByInstanceDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginGetMachineObjectDescriptionByInstance);
            }
            if ((this.onEndGetMachineObjectDescriptionByInstanceDelegate == null)) {
                this.onEndGetMachineObjectDescriptionByInstanceDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndGetMachineObjectDescriptionByInstance);
            }
            if ((this.onGetMachineObjectDescriptionByInstanceCompletedDelegate == null)) {
                this.onGetMachineObjectDescriptionByInstanceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMachineObjectDescriptionByInstanceCompleted);
            }
            // Passes the lone reference in slot 0, matching
            // OnBeginGetMachineObjectDescriptionByInstance.
            base.InvokeAsync(this.onBeginGetMachineObjectDescriptionByInstanceDelegate, new object[] {
                        reference}, this.onEndGetMachineObjectDescriptionByInstanceDelegate, this.onGetMachineObjectDescriptionByInstanceCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface member for the parameterless description list; it sends the empty
        /// request wrapper through the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMachineObjectDescriptionsResponse PalPlusMachineWebserviceSoap.GetMachineObjectDescriptions(GetMachineObjectDescriptionsRequest request) {
            return base.Channel.GetMachineObjectDescriptions(request);
        }
        
        /// <summary>
        /// Blocking call that fetches every machine object description the service returns; it
        /// takes no arguments.
        /// </summary>
        public MachineObjectDescriptionType[] GetMachineObjectDescriptions() {
            // The request carries no fields, but the message contract still needs an instance to
            // send.
            GetMachineObjectDescriptionsRequest inValue = new GetMachineObjectDescriptionsRequest();
            GetMachineObjectDescriptionsResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).GetMachineObjectDescriptions(inValue);
            return retVal.GetMachineObjectDescriptionsResult;
        }
        
        /// <summary>
        /// Explicit Begin member for the description list, forwarding the empty request.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetMachineObjectDescriptions(GetMachineObjectDescriptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMachineObjectDescriptions(request, callback, asyncState);
        }
        
        /// <summary>
        /// Public Begin overload: only callback and state are needed, because the request has no
        /// parameters.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetMachineObjectDescriptions(System.AsyncCallback callback, object asyncState) {
            GetMachineObjectDescriptionsRequest inValue = new GetMachineObjectDescriptionsRequest();
            return ((PalPlusMachineWebserviceSoap)(this)).BeginGetMachineObjectDescriptions(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit End member returning the raw response wrapper for the description list.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMachineObjectDescriptionsResponse PalPlusMachineWebserviceSoap.EndGetMachineObjectDescriptions(System.IAsyncResult result) {
            return base.Channel.EndGetMachineObjectDescriptions(result);
        }
        
        /// <summary>
        /// Unwraps the description array from the response after the asynchronous call completes.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public MachineObjectDescriptionType[] EndGetMachineObjectDescriptions(System.IAsyncResult result) {
            GetMachineObjectDescriptionsResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).EndGetMachineObjectDescriptions(result);
            return retVal.GetMachineObjectDescriptionsResult;
        }
        
        /// <summary>
        /// inValues is ignored because GetMachineObjectDescriptionsAsync passes null; indexing it
        /// here would throw.
        /// </summary>
        private System.IAsyncResult OnBeginGetMachineObjectDescriptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetMachineObjectDescriptions(callback, asyncState);
        }
        
        /// <summary>
        /// Packs the description array as the sole element of the result array.
        /// </summary>
        private object[] OnEndGetMachineObjectDescriptions(System.IAsyncResult result) {
            MachineObjectDescriptionType[] retVal = this.EndGetMachineObjectDescriptions(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetMachineObjectDescriptionsCompleted with the typed args built from the
        /// completion state.
        /// </summary>
        private void OnGetMachineObjectDescriptionsCompleted(object state) {
            if ((this.GetMachineObjectDescriptionsCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetMachineObjectDescriptionsCompleted(this, new GetMachineObjectDescriptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards to the userState overload with null.
        /// </summary>
        public void GetMachineObjectDescriptionsAsync() {
            this.GetMachineObjectDescriptionsAsync(null);
        }
        
        /// <summary>
        /// Starts the parameterless description-list call and reports back through
        /// GetMachineObjectDescriptionsCompleted.
        /// </summary>
        public void GetMachineObjectDescriptionsAsync(object userState) {
            if ((this.onBeginGetMachineObjectDescriptionsDelegate == null)) {
                this.onBeginGetMachineObjectDescriptionsDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginGetMachineObjectDescriptions);
            }
            if ((this.onEndGetMachineObjectDescriptionsDelegate == null)) {
                this.onEndGetMachineObjectDescriptionsDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndGetMachineObjectDescriptions);
            }
            if ((this.onGetMachineObjectDescriptionsCompletedDelegate == null)) {
                this.onGetMachineObjectDescriptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMachineObjectDescriptionsCompleted);
            }
            // A null argument array is passed because the operation has no inputs; the begin
            // adapter never reads it.
            base.InvokeAsync(this.onBeginGetMachineObjectDescriptionsDelegate, null, this.onEndGetMachineObjectDescriptionsDelegate, this.onGetMachineObjectDescriptionsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface member sending the child-lookup request wrapper through the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSupportedMachineObjectChildrenResponse PalPlusMachineWebserviceSoap.GetSupportedMachineObjectChildren(GetSupportedMachineObjectChildrenRequest request) {
            return base.Channel.GetSupportedMachineObjectChildren(request);
        }
        
        /// <summary>
        /// Blocking call that asks which child references the given reference supports, returning
        /// them as an array.
        /// </summary>
        public ReferenceType[] GetSupportedMachineObjectChildren(ReferenceType reference) {
            GetSupportedMachineObjectChildrenRequest inValue = new GetSupportedMachineObjectChildrenRequest();
            inValue.reference = reference;
            GetSupportedMachineObjectChildrenResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).GetSupportedMachineObjectChildren(inValue);
            return retVal.GetSupportedMachineObjectChildrenResult;
        }
        
        /// <summary>
        /// Explicit Begin member for the child lookup, forwarding the wrapped request.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetSupportedMachineObjectChildren(GetSupportedMachineObjectChildrenRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSupportedMachineObjectChildren(request, callback, asyncState);
        }
        
        /// <summary>
        /// Public Begin overload that wraps the reference the same way the blocking call does.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSupportedMachineObjectChildren(ReferenceType reference, System.AsyncCallback callback, object asyncState) {
            GetSupportedMachineObjectChildrenRequest inValue = new GetSupportedMachineObjectChildrenRequest();
            inValue.reference = reference;
            return ((PalPlusMachineWebserviceSoap)(this)).BeginGetSupportedMachineObjectChildren(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit End member completing the child lookup and returning the response wrapper.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSupportedMachineObjectChildrenResponse PalPlusMachineWebserviceSoap.EndGetSupportedMachineObjectChildren(System.IAsyncResult result) {
            return base.Channel.EndGetSupportedMachineObjectChildren(result);
        }
        
        /// <summary>
        /// Unwraps the child reference array once the asynchronous call has finished; pass the
        /// IAsyncResult from the matching Begin.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ReferenceType[] EndGetSupportedMachineObjectChildren(System.IAsyncResult result) {
            GetSupportedMachineObjectChildrenResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).EndGetSupportedMachineObjectChildren(result);
            return retVal.GetSupportedMachineObjectChildrenResult;
        }
        
        /// <summary>
        /// Begin adapter reading the reference from slot 0 of the array built in
        /// GetSupportedMachineObjectChildrenAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetSupportedMachineObjectChildren(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReferenceType reference = ((ReferenceType)(inValues[0]));
            return this.BeginGetSupportedMachineObjectChildren(reference, callback, asyncState);
        }
        
        /// <summary>
        /// End adapter placing the child array at index 0 of the result array.
        /// </summary>
        private object[] OnEndGetSupportedMachineObjectChildren(System.IAsyncResult result) {
            ReferenceType[] retVal = this.EndGetSupportedMachineObjectChildren(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetSupportedMachineObjectChildrenCompleted when a handler is attached; otherwise
        /// the result and any error are dropped.
        /// </summary>
        private void OnGetSupportedMachineObjectChildrenCompleted(object state) {
            if ((this.GetSupportedMachineObjectChildrenCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSupportedMachineObjectChildrenCompleted(this, new GetSupportedMachineObjectChildrenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the child lookup with a null userState.
        /// </summary>
        public void GetSupportedMachineObjectChildrenAsync(ReferenceType reference) {
            this.GetSupportedMachineObjectChildrenAsync(reference, null);
        }
        
        /// <summary>
        /// Non-blocking child lookup using lazily cached delegates, with completion reported
        /// through the event.
        /// </summary>
        public void GetSupportedMachineObjectChildrenAsync(ReferenceType reference, object userState) {
            if ((this.onBeginGetSupportedMachineObjectChildrenDelegate == null)) {
                this.onBeginGetSupportedMachineObjectChildrenDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginGetSupportedMachineObjectChildren);
            }
            if ((this.onEndGetSupportedMachineObjectChildrenDelegate == null)) {
                this.onEndGetSupportedMachineObjectChildrenDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndGetSupportedMachineObjectChildren);
            }
            if ((this.onGetSupportedMachineObjectChildrenCompletedDelegate == null)) {
                this.onGetSupportedMachineObjectChildrenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSupportedMachineObjectChildrenCompleted);
            }
            // Single-slot argument array; the reference must stay at index 0 for the begin
            // adapter.
            base.InvokeAsync(this.onBeginGetSupportedMachineObjectChildrenDelegate, new object[] {
                        reference}, this.onEndGetSupportedMachineObjectChildrenDelegate, this.onGetSupportedMachineObjectChildrenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Unwrapped operation: the description name string goes to the channel as is, and the
        /// matching description comes back.
        /// </summary>
        public MachineObjectDescriptionType GetMachineObjectDescription(string descriptionName) {
            return base.Channel.GetMachineObjectDescription(descriptionName);
        }
        
        /// <summary>
        /// Begin member passing the name directly to the channel without a request wrapper.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetMachineObjectDescription(string descriptionName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMachineObjectDescription(descriptionName, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a BeginGetMachineObjectDescription call and returns its description.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public MachineObjectDescriptionType EndGetMachineObjectDescription(System.IAsyncResult result) {
            return base.Channel.EndGetMachineObjectDescription(result);
        }
        
        /// <summary>
        /// Begin adapter for InvokeAsync; the argument array holds the name as its only entry.
        /// </summary>
        private System.IAsyncResult OnBeginGetMachineObjectDescription(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // A null name passes this cast unchanged; only a non-string value in slot 0 would
            // throw.
            string descriptionName = ((string)(inValues[0]));
            return this.BeginGetMachineObjectDescription(descriptionName, callback, asyncState);
        }
        
        /// <summary>
        /// End adapter wrapping the single description into a one-element array.
        /// </summary>
        private object[] OnEndGetMachineObjectDescription(System.IAsyncResult result) {
            MachineObjectDescriptionType retVal = this.EndGetMachineObjectDescription(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Builds GetMachineObjectDescriptionCompletedEventArgs from the completion state and
        /// raises the event when subscribed.
        /// </summary>
        private void OnGetMachineObjectDescriptionCompleted(object state) {
            if ((this.GetMachineObjectDescriptionCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetMachineObjectDescriptionCompleted(this, new GetMachineObjectDescriptionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the named lookup with a null userState.
        /// </summary>
        public void GetMachineObjectDescriptionAsync(string descriptionName) {
            this.GetMachineObjectDescriptionAsync(descriptionName, null);
        }
        
        /// <summary>
        /// Asynchronous lookup of one description by name, reported through
        /// GetMachineObjectDescriptionCompleted.
        /// </summary>
        public void GetMachineObjectDescriptionAsync(string descriptionName, object userState) {
            if ((this.onBeginGetMachineObjectDescriptionDelegate == null)) {
                this.onBeginGetMachineObjectDescriptionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginGetMachineObjectDescription);
            }
            if ((this.onEndGetMachineObjectDescriptionDelegate == null)) {
                this.onEndGetMachineObjectDescriptionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndGetMachineObjectDescription);
            }
            if ((this.onGetMachineObjectDescriptionCompletedDelegate == null)) {
                this.onGetMachineObjectDescriptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMachineObjectDescriptionCompleted);
            }
            // The name is placed in slot 0, where OnBeginGetMachineObjectDescription reads it.
            base.InvokeAsync(this.onBeginGetMachineObjectDescriptionDelegate, new object[] {
                        descriptionName}, this.onEndGetMachineObjectDescriptionDelegate, this.onGetMachineObjectDescriptionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface member for the parameterless capability list, sending the empty
        /// request wrapper.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCapabilityDescriptionsResponse PalPlusMachineWebserviceSoap.GetCapabilityDescriptions(GetCapabilityDescriptionsRequest request) {
            return base.Channel.GetCapabilityDescriptions(request);
        }
        
        /// <summary>
        /// Blocking call returning all capability descriptions from the response wrapper.
        /// </summary>
        public CapabilityDescriptionType[] GetCapabilityDescriptions() {
            GetCapabilityDescriptionsRequest inValue = new GetCapabilityDescriptionsRequest();
            GetCapabilityDescriptionsResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).GetCapabilityDescriptions(inValue);
            return retVal.GetCapabilityDescriptionsResult;
        }
        
        /// <summary>
        /// Explicit Begin member for the capability list.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetCapabilityDescriptions(GetCapabilityDescriptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCapabilityDescriptions(request, callback, asyncState);
        }
        
        /// <summary>
        /// Public Begin overload; it builds the empty request itself, so callers supply only
        /// callback and state.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCapabilityDescriptions(System.AsyncCallback callback, object asyncState) {
            GetCapabilityDescriptionsRequest inValue = new GetCapabilityDescriptionsRequest();
            return ((PalPlusMachineWebserviceSoap)(this)).BeginGetCapabilityDescriptions(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit End member returning the capability response wrapper.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCapabilityDescriptionsResponse PalPlusMachineWebserviceSoap.EndGetCapabilityDescriptions(System.IAsyncResult result) {
            return base.Channel.EndGetCapabilityDescriptions(result);
        }
        
        /// <summary>
        /// Unwraps the capability array after the asynchronous call ends.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public CapabilityDescriptionType[] EndGetCapabilityDescriptions(System.IAsyncResult result) {
            GetCapabilityDescriptionsResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).EndGetCapabilityDescriptions(result);
            return retVal.GetCapabilityDescriptionsResult;
        }
        
        /// <summary>
        /// Ignores inValues, since the Async starter passes null for this parameterless operation.
        /// </summary>
        private System.IAsyncResult OnBeginGetCapabilityDescriptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetCapabilityDescriptions(callback, asyncState);
        }
        
        /// <summary>
        /// Packs the capability array into the single-element result array.
        /// </summary>
        private object[] OnEndGetCapabilityDescriptions(System.IAsyncResult result) {
            CapabilityDescriptionType[] retVal = this.EndGetCapabilityDescriptions(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetCapabilityDescriptionsCompleted with typed args if any handler is attached.
        /// </summary>
        private void OnGetCapabilityDescriptionsCompleted(object state) {
            if ((this.GetCapabilityDescriptionsCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCapabilityDescriptionsCompleted(this, new GetCapabilityDescriptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand with no userState.
        /// </summary>
        public void GetCapabilityDescriptionsAsync() {
            this.GetCapabilityDescriptionsAsync(null);
        }
        
        /// <summary>
        /// Starts the capability-list call without blocking, caching its three delegates on first
        /// use.
        /// </summary>
        public void GetCapabilityDescriptionsAsync(object userState) {
            if ((this.onBeginGetCapabilityDescriptionsDelegate == null)) {
                this.onBeginGetCapabilityDescriptionsDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginGetCapabilityDescriptions);
            }
            if ((this.onEndGetCapabilityDescriptionsDelegate == null)) {
                this.onEndGetCapabilityDescriptionsDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndGetCapabilityDescriptions);
            }
            if ((this.onGetCapabilityDescriptionsCompletedDelegate == null)) {
                this.onGetCapabilityDescriptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCapabilityDescriptionsCompleted);
            }
            // No inputs, so the argument array is null.
            base.InvokeAsync(this.onBeginGetCapabilityDescriptionsDelegate, null, this.onEndGetCapabilityDescriptionsDelegate, this.onGetCapabilityDescriptionsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Unwrapped operation: looks up one capability description by name directly through the
        /// channel.
        /// </summary>
        public CapabilityDescriptionType GetCapabilityDescription(string capabilityName) {
            return base.Channel.GetCapabilityDescription(capabilityName);
        }
        
        /// <summary>
        /// Begin member passing the capability name straight to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCapabilityDescription(string capabilityName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCapabilityDescription(capabilityName, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginGetCapabilityDescription and returns the single capability description.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public CapabilityDescriptionType EndGetCapabilityDescription(System.IAsyncResult result) {
            return base.Channel.EndGetCapabilityDescription(result);
        }
        
        /// <summary>
        /// Begin adapter reading the capability name from slot 0.
        /// </summary>
        private System.IAsyncResult OnBeginGetCapabilityDescription(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string capabilityName = ((string)(inValues[0]));
            return this.BeginGetCapabilityDescription(capabilityName, callback, asyncState);
        }
        
        /// <summary>
        /// End adapter placing the capability description at index 0 of the result array.
        /// </summary>
        private object[] OnEndGetCapabilityDescription(System.IAsyncResult result) {
            CapabilityDescriptionType retVal = this.EndGetCapabilityDescription(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetCapabilityDescriptionCompleted from the ClientBase completion state when
        /// subscribed.
        /// </summary>
        private void OnGetCapabilityDescriptionCompleted(object state) {
            if ((this.GetCapabilityDescriptionCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCapabilityDescriptionCompleted(this, new GetCapabilityDescriptionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the capability lookup with a null userState.
        /// </summary>
        public void GetCapabilityDescriptionAsync(string capabilityName) {
            this.GetCapabilityDescriptionAsync(capabilityName, null);
        }
        
        /// <summary>
        /// Asynchronous single-capability lookup, reported through
        /// GetCapabilityDescriptionCompleted.
        /// </summary>
        public void GetCapabilityDescriptionAsync(string capabilityName, object userState) {
            if ((this.onBeginGetCapabilityDescriptionDelegate == null)) {
                this.onBeginGetCapabilityDescriptionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginGetCapabilityDescription);
            }
            if ((this.onEndGetCapabilityDescriptionDelegate == null)) {
                this.onEndGetCapabilityDescriptionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndGetCapabilityDescription);
            }
            if ((this.onGetCapabilityDescriptionCompletedDelegate == null)) {
                this.onGetCapabilityDescriptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCapabilityDescriptionCompleted);
            }
            // The capability name must stay at index 0 to match OnBeginGetCapabilityDescription.
            base.InvokeAsync(this.onBeginGetCapabilityDescriptionDelegate, new object[] {
                        capabilityName}, this.onEndGetCapabilityDescriptionDelegate, this.onGetCapabilityDescriptionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface member sending the activity request wrapper, including its flag,
        /// through the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetActivityDescriptionsResponse PalPlusMachineWebserviceSoap.GetActivityDescriptions(GetActivityDescriptionsRequest request) {
            return base.Channel.GetActivityDescriptions(request);
        }
        
        /// <summary>
        /// Blocking call for activity descriptions; the flag is copied into the request so the
        /// service decides whether unavailable activities are included.
        /// </summary>
        public ActivityDescriptionType[] GetActivityDescriptions(bool includeUnavailable) {
            GetActivityDescriptionsRequest inValue = new GetActivityDescriptionsRequest();
            // The bool is the request's only field; leaving it unset would send false.
            inValue.includeUnavailable = includeUnavailable;
            GetActivityDescriptionsResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).GetActivityDescriptions(inValue);
            return retVal.GetActivityDescriptionsResult;
        }
        
        /// <summary>
        /// Explicit Begin member forwarding the activity request wrapper to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetActivityDescriptions(GetActivityDescriptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetActivityDescriptions(request, callback, asyncState);
        }
        
        /// <summary>
        /// Public Begin overload that wraps includeUnavailable the same way the blocking call does,
        /// so both paths send the same message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetActivityDescriptions(bool includeUnavailable, System.AsyncCallback callback, object asyncState) {
            GetActivityDescriptionsRequest inValue = new GetActivityDescriptionsRequest();
            inValue.includeUnavailable = includeUnavailable;
            return ((PalPlusMachineWebserviceSoap)(this)).BeginGetActivityDescriptions(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit End member completing the activity call and returning the whole response
        /// wrapper; GetActivityDescriptionsResult holds the array.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetActivityDescriptionsResponse PalPlusMachineWebserviceSoap.EndGetActivityDescriptions(System.IAsyncResult result) {
            return base.Channel.EndGetActivityDescriptions(result);
        }
    }
}
