/*
 * Forwards machine-object queries and commands to a SOAP service through the WCF ClientBase
 * channel, offering three call styles per operation: a blocking call, a Begin/End pair, and an
 * event-based Async method. Where the contract uses wrapped request and response messages, an
 * explicit interface member talks to the channel, and public overloads build the request from
 * plain arguments and return the single result field. The event-based path packs its arguments
 * into an object array and hands lazily created begin, end and completed delegates to
 * ClientBase.InvokeAsync. The private On methods then unpack those arguments, call the public
 * Begin/End pair, and raise the matching Completed event with the boxed results. The delegate
 * fields and events are state shared with the rest of this partial class.
 */
namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice {
    internal partial class PalPlusMachineWebserviceSoapClient : System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>, PalPlusMachineWebserviceSoap {
        
        /// <summary>
        /// Starts the vial-creation call with no user state, so the completion it reports carries a
        /// null UserState, and concurrent calls cannot be told apart by it.
        /// </summary>
        public void CreateVialAsync(ReferenceType target, int index, uint sampleScopeId) {
            this.CreateVialAsync(target, index, sampleScopeId, null);
        }
        
        /// <summary>
        /// Event-based vial creation. The three delegates are built on first use, kept in fields,
        /// and reused by every later call on this client instance.
        /// </summary>
        public void CreateVialAsync(ReferenceType target, int index, uint sampleScopeId, object userState) {
            // Each delegate field is filled only while it is null, so later calls reuse the
            // instance built by the first one.
            if ((this.onBeginCreateVialDelegate == null)) {
                this.onBeginCreateVialDelegate = new BeginOperationDelegate(this.OnBeginCreateVial);
            }
            if ((this.onEndCreateVialDelegate == null)) {
                this.onEndCreateVialDelegate = new EndOperationDelegate(this.OnEndCreateVial);
            }
            if ((this.onCreateVialCompletedDelegate == null)) {
                this.onCreateVialCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateVialCompleted);
            }
            // The array order (target, index, sampleScopeId) is the order the begin handler must
            // read by index. InvokeAsync returns at once and reports completion through the
            // SendOrPostCallback, posted on the synchronization context that was current when the
            // call was made.
            base.InvokeAsync(this.onBeginCreateVialDelegate, new object[] {
                        target,
                        index,
                        sampleScopeId}, this.onEndCreateVialDelegate, this.onCreateVialCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that passes the reference, parameter fragment and sample scope id straight
        /// to the channel operation and returns its MachineObjectType. Any fault or communication
        /// exception from the channel reaches the caller unchanged.
        /// </summary>
        public MachineObjectType GetVolatileObject(ReferenceType machineObjectReference, ParameterFragment parameterFragment, uint sampleScopeId) {
            return base.Channel.GetVolatileObject(machineObjectReference, parameterFragment, sampleScopeId);
        }
        
        /// <summary>
        /// Starts the asynchronous form. The returned IAsyncResult must later be given to
        /// EndGetVolatileObject to collect the result or the error. The Advanced browsable state
        /// keeps these low-level members out of default IntelliSense lists.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginGetVolatileObject(ReferenceType machineObjectReference, ParameterFragment parameterFragment, uint sampleScopeId, global::System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVolatileObject(machineObjectReference, parameterFragment, sampleScopeId, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a call begun by BeginGetVolatileObject. If the reply has not arrived yet, it
        /// waits for it, and it rethrows any error the call produced.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public MachineObjectType EndGetVolatileObject(global::System.IAsyncResult result) {
            return base.Channel.EndGetVolatileObject(result);
        }

        /// <summary>
        /// Begin handler used by InvokeAsync. It unpacks by position the argument array built in
        /// GetVolatileObjectAsync and forwards the values to the public Begin method.
        /// </summary>
        private global::System.IAsyncResult OnBeginGetVolatileObject(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            ReferenceType machineObjectReference = ((ReferenceType)(inValues[0]));
            ParameterFragment parameterFragment = ((ParameterFragment)(inValues[1]));
            // Unboxing needs the element to be exactly a boxed uint. GetVolatileObjectAsync
            // provides that by boxing its uint parameter; changing the type on only one side would
            // throw InvalidCastException here.
            uint sampleScopeId = ((uint)(inValues[2]));
            return this.BeginGetVolatileObject(machineObjectReference, parameterFragment, sampleScopeId, callback, asyncState);
        }
        
        /// <summary>
        /// End handler. It collects the reply and wraps it in a one-element array, which
        /// InvokeAsync passes on as the Results of the completion arguments.
        /// </summary>
        private object[] OnEndGetVolatileObject(global::System.IAsyncResult result) {
            MachineObjectType retVal = this.EndGetVolatileObject(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs through the posted callback once the call finishes. The state is the
        /// InvokeAsyncCompletedEventArgs that ClientBase built from the end handler's output or
        /// from the error it caught.
        /// </summary>
        private void OnGetVolatileObjectCompleted(object state) {
            // With no subscriber the outcome, including any error, is discarded without notice.
            if ((this.GetVolatileObjectCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Error, Cancelled and UserState are copied over unchanged, so subscribers can
                // detect failure and match the reply to the call that started it.
                this.GetVolatileObjectCompleted(this, new GetVolatileObjectCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the volatile-object query with a null user state; the four-argument overload does
        /// the work.
        /// </summary>
        public void GetVolatileObjectAsync(ReferenceType machineObjectReference, ParameterFragment parameterFragment, uint sampleScopeId) {
            this.GetVolatileObjectAsync(machineObjectReference, parameterFragment, sampleScopeId, null);
        }
        
        /// <summary>
        /// Event-based variant. It caches its three delegates on first use and queues the call
        /// through ClientBase.InvokeAsync, returning before the reply arrives; the result is
        /// delivered by GetVolatileObjectCompleted.
        /// </summary>
        public void GetVolatileObjectAsync(ReferenceType machineObjectReference, ParameterFragment parameterFragment, uint sampleScopeId, object userState) {
            if ((this.onBeginGetVolatileObjectDelegate == null)) {
                this.onBeginGetVolatileObjectDelegate = new BeginOperationDelegate(this.OnBeginGetVolatileObject);
            }
            if ((this.onEndGetVolatileObjectDelegate == null)) {
                this.onEndGetVolatileObjectDelegate = new EndOperationDelegate(this.OnEndGetVolatileObject);
            }
            if ((this.onGetVolatileObjectCompletedDelegate == null)) {
                this.onGetVolatileObjectCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVolatileObjectCompleted);
            }
            // Array positions 0, 1 and 2 must stay in step with the indexes read in
            // OnBeginGetVolatileObject.
            base.InvokeAsync(this.onBeginGetVolatileObjectDelegate, new object[] {
                        machineObjectReference,
                        parameterFragment,
                        sampleScopeId}, this.onEndGetVolatileObjectDelegate, this.onGetVolatileObjectCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Returns nothing. Success is known only because the channel call returns without
        /// throwing.
        /// </summary>
        public void DeleteMachineObject(ReferenceType objectReference) {
            base.Channel.DeleteMachineObject(objectReference);
        }
        
        /// <summary>
        /// Starts the delete asynchronously. Pair the returned IAsyncResult with
        /// EndDeleteMachineObject, which is where errors surface.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginDeleteMachineObject(ReferenceType objectReference, global::System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteMachineObject(objectReference, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for and completes the delete begun by BeginDeleteMachineObject. It has no result,
        /// only a possible exception.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndDeleteMachineObject(global::System.IAsyncResult result) {
            base.Channel.EndDeleteMachineObject(result);
        }

        /// <summary>
        /// Begin handler. It reads the single reference from position 0 of the array built in
        /// DeleteMachineObjectAsync.
        /// </summary>
        private global::System.IAsyncResult OnBeginDeleteMachineObject(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            ReferenceType objectReference = ((ReferenceType)(inValues[0]));
            return this.BeginDeleteMachineObject(objectReference, callback, asyncState);
        }
        
        /// <summary>
        /// End handler for an operation with no return value. Calling End still matters, because it
        /// completes the call and raises its error, which ClientBase then places in the completion
        /// arguments.
        /// </summary>
        private object[] OnEndDeleteMachineObject(global::System.IAsyncResult result) {
            this.EndDeleteMachineObject(result);
            // Null stands for no results. It is never read, because the completed handler builds
            // plain AsyncCompletedEventArgs, which has no Results field.
            return null;
        }
        
        /// <summary>
        /// Raises DeleteMachineObjectCompleted from the posted callback, but only when the event
        /// has a subscriber.
        /// </summary>
        private void OnDeleteMachineObjectCompleted(object state) {
            if ((this.DeleteMachineObjectCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // The base AsyncCompletedEventArgs is enough because the delete returns no value;
                // only the error, cancellation flag and user state are forwarded.
                this.DeleteMachineObjectCompleted(this, new global::System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the delete with a null user state.
        /// </summary>
        public void DeleteMachineObjectAsync(ReferenceType objectReference) {
            this.DeleteMachineObjectAsync(objectReference, null);
        }
        
        /// <summary>
        /// Caches the delete's begin, end and completed delegates on first use, then queues the
        /// call. The one-element array holds the object reference.
        /// </summary>
        public void DeleteMachineObjectAsync(ReferenceType objectReference, object userState) {
            if ((this.onBeginDeleteMachineObjectDelegate == null)) {
                this.onBeginDeleteMachineObjectDelegate = new BeginOperationDelegate(this.OnBeginDeleteMachineObject);
            }
            if ((this.onEndDeleteMachineObjectDelegate == null)) {
                this.onEndDeleteMachineObjectDelegate = new EndOperationDelegate(this.OnEndDeleteMachineObject);
            }
            if ((this.onDeleteMachineObjectCompletedDelegate == null)) {
                this.onDeleteMachineObjectCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteMachineObjectCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteMachineObjectDelegate, new object[] {
                        objectReference}, this.onEndDeleteMachineObjectDelegate, this.onDeleteMachineObjectCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit contract member that exchanges the wrapped request and response messages with
        /// the channel. It can only be reached through the interface type, which is how the public
        /// overload below calls it.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMachineObjectsReferencesResponse PalPlusMachineWebserviceSoap.GetMachineObjectsReferences(GetMachineObjectsReferencesRequest request) {
            return base.Channel.GetMachineObjectsReferences(request);
        }
        
        /// <summary>
        /// Wraps the reference in a new request message, sends it through the explicit interface
        /// member, and returns the response's array of references as received, without a null
        /// check.
        /// </summary>
        public ReferenceType[] GetMachineObjectsReferences(ReferenceType reference) {
            GetMachineObjectsReferencesRequest inValue = new GetMachineObjectsReferencesRequest();
            inValue.reference = reference;
            // The cast to the contract interface is needed because the message-level overload is
            // implemented explicitly and is not visible on the class itself.
            GetMachineObjectsReferencesResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).GetMachineObjectsReferences(inValue);
            return retVal.GetMachineObjectsReferencesResult;
        }
        
        /// <summary>
        /// Message-level Begin that passes the wrapped request to the channel unchanged.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        global::System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetMachineObjectsReferences(GetMachineObjectsReferencesRequest request, global::System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMachineObjectsReferences(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the request message from the reference and starts the call through the explicit
        /// member. Finish it with EndGetMachineObjectsReferences.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginGetMachineObjectsReferences(ReferenceType reference, global::System.AsyncCallback callback, object asyncState) {
            GetMachineObjectsReferencesRequest inValue = new GetMachineObjectsReferencesRequest();
            inValue.reference = reference;
            // The cast is what makes the explicitly implemented message-level Begin callable from
            // inside the class.
            return ((PalPlusMachineWebserviceSoap)(this)).BeginGetMachineObjectsReferences(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Message-level End that returns the whole response message from the channel.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMachineObjectsReferencesResponse PalPlusMachineWebserviceSoap.EndGetMachineObjectsReferences(global::System.IAsyncResult result) {
            return base.Channel.EndGetMachineObjectsReferences(result);
        }
        
        /// <summary>
        /// Completes the call through the explicit End and unwraps the result array, so callers of
        /// the plain Begin never handle the message types.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public ReferenceType[] EndGetMachineObjectsReferences(global::System.IAsyncResult result) {
            GetMachineObjectsReferencesResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).EndGetMachineObjectsReferences(result);
            return retVal.GetMachineObjectsReferencesResult;
        }

        /// <summary>
        /// Begin handler. The single reference sits at index 0 of the array from
        /// GetMachineObjectsReferencesAsync.
        /// </summary>
        private global::System.IAsyncResult OnBeginGetMachineObjectsReferences(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            ReferenceType reference = ((ReferenceType)(inValues[0]));
            return this.BeginGetMachineObjectsReferences(reference, callback, asyncState);
        }
        
        /// <summary>
        /// End handler. It boxes the reference array as the only element of the results passed to
        /// the completed callback.
        /// </summary>
        private object[] OnEndGetMachineObjectsReferences(global::System.IAsyncResult result) {
            ReferenceType[] retVal = this.EndGetMachineObjectsReferences(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Turns the posted InvokeAsyncCompletedEventArgs into
        /// GetMachineObjectsReferencesCompletedEventArgs, but only when the event has a subscriber.
        /// </summary>
        private void OnGetMachineObjectsReferencesCompleted(object state) {
            if ((this.GetMachineObjectsReferencesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetMachineObjectsReferencesCompleted(this, new GetMachineObjectsReferencesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the references query with a null user state.
        /// </summary>
        public void GetMachineObjectsReferencesAsync(ReferenceType reference) {
            this.GetMachineObjectsReferencesAsync(reference, null);
        }
        
        /// <summary>
        /// Builds and caches the three delegates once, then queues the query through InvokeAsync.
        /// The outcome arrives in GetMachineObjectsReferencesCompleted.
        /// </summary>
        public void GetMachineObjectsReferencesAsync(ReferenceType reference, object userState) {
            if ((this.onBeginGetMachineObjectsReferencesDelegate == null)) {
                this.onBeginGetMachineObjectsReferencesDelegate = new BeginOperationDelegate(this.OnBeginGetMachineObjectsReferences);
            }
            if ((this.onEndGetMachineObjectsReferencesDelegate == null)) {
                this.onEndGetMachineObjectsReferencesDelegate = new EndOperationDelegate(this.OnEndGetMachineObjectsReferences);
            }
            if ((this.onGetMachineObjectsReferencesCompletedDelegate == null)) {
                this.onGetMachineObjectsReferencesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMachineObjectsReferencesCompleted);
            }
            base.InvokeAsync(this.onBeginGetMachineObjectsReferencesDelegate, new object[] {
                        reference}, this.onEndGetMachineObjectsReferencesDelegate, this.onGetMachineObjectsReferencesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit contract member that carries the wrapped matching-objects request straight to
        /// the channel.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMatchingMachineObjectsResponse PalPlusMachineWebserviceSoap.GetMatchingMachineObjects(GetMatchingMachineObjectsRequest request) {
            return base.Channel.GetMatchingMachineObjects(request);
        }
        
        /// <summary>
        /// Copies both arguments into the request message, sends it, and returns the result array
        /// from the response. A null parameterName is passed on as it is; there is no check here.
        /// </summary>
        public ReferenceType[] GetMatchingMachineObjects(ReferenceType objectReference, string parameterName) {
            GetMatchingMachineObjectsRequest inValue = new GetMatchingMachineObjectsRequest();
            inValue.objectReference = objectReference;
            inValue.parameterName = parameterName;
            GetMatchingMachineObjectsResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).GetMatchingMachineObjects(inValue);
            return retVal.GetMatchingMachineObjectsResult;
        }
        
        /// <summary>
        /// Message-level Begin that forwards the request untouched.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        global::System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetMatchingMachineObjects(GetMatchingMachineObjectsRequest request, global::System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMatchingMachineObjects(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the two-field request and starts the call through the explicit member. Complete
        /// it with EndGetMatchingMachineObjects.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginGetMatchingMachineObjects(ReferenceType objectReference, string parameterName, global::System.AsyncCallback callback, object asyncState) {
            GetMatchingMachineObjectsRequest inValue = new GetMatchingMachineObjectsRequest();
            inValue.objectReference = objectReference;
            inValue.parameterName = parameterName;
            return ((PalPlusMachineWebserviceSoap)(this)).BeginGetMatchingMachineObjects(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Message-level End that returns the whole response message.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMatchingMachineObjectsResponse PalPlusMachineWebserviceSoap.EndGetMatchingMachineObjects(global::System.IAsyncResult result) {
            return base.Channel.EndGetMatchingMachineObjects(result);
        }
        
        /// <summary>
        /// Completes through the explicit End and returns only the result array.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public ReferenceType[] EndGetMatchingMachineObjects(global::System.IAsyncResult result) {
            GetMatchingMachineObjectsResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).EndGetMatchingMachineObjects(result);
            return retVal.GetMatchingMachineObjectsResult;
        }

        /// <summary>
        /// Begin handler. Position 0 holds the object reference and position 1 the parameter name,
        /// matching the array built in GetMatchingMachineObjectsAsync.
        /// </summary>
        private global::System.IAsyncResult OnBeginGetMatchingMachineObjects(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            ReferenceType objectReference = ((ReferenceType)(inValues[0]));
            // This is a reference cast, so a null name unpacks to null without error.
            string parameterName = ((string)(inValues[1]));
            return this.BeginGetMatchingMachineObjects(objectReference, parameterName, callback, asyncState);
        }
        
        /// <summary>
        /// End handler. It returns a one-element results array holding the matched references.
        /// </summary>
        private object[] OnEndGetMatchingMachineObjects(global::System.IAsyncResult result) {
            ReferenceType[] retVal = this.EndGetMatchingMachineObjects(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Forwards the outcome to GetMatchingMachineObjectsCompleted when it has a subscriber;
        /// otherwise the result and any error are dropped.
        /// </summary>
        private void OnGetMatchingMachineObjectsCompleted(object state) {
            if ((this.GetMatchingMachineObjectsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetMatchingMachineObjectsCompleted(this, new GetMatchingMachineObjectsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the match query with a null user state.
        /// </summary>
        public void GetMatchingMachineObjectsAsync(ReferenceType objectReference, string parameterName) {
            this.GetMatchingMachineObjectsAsync(objectReference, parameterName, null);
        }
        
        /// <summary>
        /// Caches the delegates on first use, then queues the call.
        /// </summary>
        public void GetMatchingMachineObjectsAsync(ReferenceType objectReference, string parameterName, object userState) {
            if ((this.onBeginGetMatchingMachineObjectsDelegate == null)) {
                this.onBeginGetMatchingMachineObjectsDelegate = new BeginOperationDelegate(this.OnBeginGetMatchingMachineObjects);
            }
            if ((this.onEndGetMatchingMachineObjectsDelegate == null)) {
                this.onEndGetMatchingMachineObjectsDelegate = new EndOperationDelegate(this.OnEndGetMatchingMachineObjects);
            }
            if ((this.onGetMatchingMachineObjectsCompletedDelegate == null)) {
                this.onGetMatchingMachineObjectsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMatchingMachineObjectsCompleted);
            }
            // The order objectReference, parameterName must match indexes 0 and 1 in
            // OnBeginGetMatchingMachineObjects.
            base.InvokeAsync(this.onBeginGetMatchingMachineObjectsDelegate, new object[] {
                        objectReference,
                        parameterName}, this.onEndGetMatchingMachineObjectsDelegate, this.onGetMatchingMachineObjectsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit contract member that sends the wrapped GetMachineObjects request to the
        /// channel.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMachineObjectsResponse PalPlusMachineWebserviceSoap.GetMachineObjects(GetMachineObjectsRequest request) {
            return base.Channel.GetMachineObjects(request);
        }
        
        /// <summary>
        /// Puts the parameter fragment into a request message, sends it through the explicit
        /// member, and returns the machine-object array from the response without checking it.
        /// </summary>
        public MachineObjectType[] GetMachineObjects(ParameterFragment parameterFragment) {
            GetMachineObjectsRequest inValue = new GetMachineObjectsRequest();
            inValue.parameterFragment = parameterFragment;
            GetMachineObjectsResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).GetMachineObjects(inValue);
            return retVal.GetMachineObjectsResult;
        }
        
        /// <summary>
        /// Message-level Begin that passes the request through unchanged.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        global::System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetMachineObjects(GetMachineObjectsRequest request, global::System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMachineObjects(request, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the fragment and starts the call. Finish it with EndGetMachineObjects.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginGetMachineObjects(ParameterFragment parameterFragment, global::System.AsyncCallback callback, object asyncState) {
            GetMachineObjectsRequest inValue = new GetMachineObjectsRequest();
            inValue.parameterFragment = parameterFragment;
            return ((PalPlusMachineWebserviceSoap)(this)).BeginGetMachineObjects(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Message-level End that returns the response message.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMachineObjectsResponse PalPlusMachineWebserviceSoap.EndGetMachineObjects(global::System.IAsyncResult result) {
            return base.Channel.EndGetMachineObjects(result);
        }
        
        /// <summary>
        /// Completes through the explicit End and unwraps the machine-object array.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public MachineObjectType[] EndGetMachineObjects(global::System.IAsyncResult result) {
            GetMachineObjectsResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).EndGetMachineObjects(result);
            return retVal.GetMachineObjectsResult;
        }

        /// <summary>
        /// Begin handler that reads the fragment from index 0.
        /// </summary>
        private global::System.IAsyncResult OnBeginGetMachineObjects(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            ParameterFragment parameterFragment = ((ParameterFragment)(inValues[0]));
            return this.BeginGetMachineObjects(parameterFragment, callback, asyncState);
        }
        
        /// <summary>
        /// End handler that boxes the machine-object array as the only result.
        /// </summary>
        private object[] OnEndGetMachineObjects(global::System.IAsyncResult result) {
            MachineObjectType[] retVal = this.EndGetMachineObjects(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetMachineObjectsCompleted with the results, error, cancellation flag and user
        /// state, if anyone is listening.
        /// </summary>
        private void OnGetMachineObjectsCompleted(object state) {
            if ((this.GetMachineObjectsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetMachineObjectsCompleted(this, new GetMachineObjectsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the query with a null user state.
        /// </summary>
        public void GetMachineObjectsAsync(ParameterFragment parameterFragment) {
            this.GetMachineObjectsAsync(parameterFragment, null);
        }
        
        /// <summary>
        /// Caches the delegates on first use and queues the call through InvokeAsync.
        /// </summary>
        public void GetMachineObjectsAsync(ParameterFragment parameterFragment, object userState) {
            if ((this.onBeginGetMachineObjectsDelegate == null)) {
                this.onBeginGetMachineObjectsDelegate = new BeginOperationDelegate(this.OnBeginGetMachineObjects);
            }
            if ((this.onEndGetMachineObjectsDelegate == null)) {
                this.onEndGetMachineObjectsDelegate = new EndOperationDelegate(this.OnEndGetMachineObjects);
            }
            if ((this.onGetMachineObjectsCompletedDelegate == null)) {
                this.onGetMachineObjectsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMachineObjectsCompleted);
            }
            base.InvokeAsync(this.onBeginGetMachineObjectsDelegate, new object[] {
                        parameterFragment}, this.onEndGetMachineObjectsDelegate, this.onGetMachineObjectsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking boolean query sent straight to the channel. This contract uses plain
        /// parameters, so no request or response message is involved.
        /// </summary>
        public bool HasMachineObjects(ReferenceType reference) {
            return base.Channel.HasMachineObjects(reference);
        }
        
        /// <summary>
        /// Starts the boolean query. Pair it with EndHasMachineObjects.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginHasMachineObjects(ReferenceType reference, global::System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginHasMachineObjects(reference, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the query and returns the service's answer, or rethrows the call's error.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndHasMachineObjects(global::System.IAsyncResult result) {
            return base.Channel.EndHasMachineObjects(result);
        }

        /// <summary>
        /// Begin handler that reads the reference from index 0.
        /// </summary>
        private global::System.IAsyncResult OnBeginHasMachineObjects(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            ReferenceType reference = ((ReferenceType)(inValues[0]));
            return this.BeginHasMachineObjects(reference, callback, asyncState);
        }
        
        /// <summary>
        /// The bool is boxed as the only element of the results array handed to the completed
        /// callback.
        /// </summary>
        private object[] OnEndHasMachineObjects(global::System.IAsyncResult result) {
            bool retVal = this.EndHasMachineObjects(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises HasMachineObjectsCompleted only when it has a subscriber.
        /// </summary>
        private void OnHasMachineObjectsCompleted(object state) {
            if ((this.HasMachineObjectsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.HasMachineObjectsCompleted(this, new HasMachineObjectsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the check with a null user state.
        /// </summary>
        public void HasMachineObjectsAsync(ReferenceType reference) {
            this.HasMachineObjectsAsync(reference, null);
        }
        
        /// <summary>
        /// Caches the delegates once, then queues the check.
        /// </summary>
        public void HasMachineObjectsAsync(ReferenceType reference, object userState) {
            if ((this.onBeginHasMachineObjectsDelegate == null)) {
                this.onBeginHasMachineObjectsDelegate = new BeginOperationDelegate(this.OnBeginHasMachineObjects);
            }
            if ((this.onEndHasMachineObjectsDelegate == null)) {
                this.onEndHasMachineObjectsDelegate = new EndOperationDelegate(this.OnEndHasMachineObjects);
            }
            if ((this.onHasMachineObjectsCompletedDelegate == null)) {
                this.onHasMachineObjectsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnHasMachineObjectsCompleted);
            }
            base.InvokeAsync(this.onBeginHasMachineObjectsDelegate, new object[] {
                        reference}, this.onEndHasMachineObjectsDelegate, this.onHasMachineObjectsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit contract member for the recursive query, exchanging wrapped messages with the
        /// channel.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMachineObjectsRecursiveResponse PalPlusMachineWebserviceSoap.GetMachineObjectsRecursive(GetMachineObjectsRecursiveRequest request) {
            return base.Channel.GetMachineObjectsRecursive(request);
        }
        
        /// <summary>
        /// Same shape as GetMachineObjects but through the recursive operation: it wraps the
        /// fragment, calls the explicit member, and returns the result array. Any recursion happens
        /// on the service side, not here.
        /// </summary>
        public MachineObjectType[] GetMachineObjectsRecursive(ParameterFragment parameterFragment) {
            GetMachineObjectsRecursiveRequest inValue = new GetMachineObjectsRecursiveRequest();
            inValue.parameterFragment = parameterFragment;
            GetMachineObjectsRecursiveResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).GetMachineObjectsRecursive(inValue);
            return retVal.GetMachineObjectsRecursiveResult;
        }
        
        /// <summary>
        /// Message-level Begin that forwards the request unchanged.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        global::System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetMachineObjectsRecursive(GetMachineObjectsRecursiveRequest request, global::System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMachineObjectsRecursive(request, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the fragment and starts the recursive call. Finish it with
        /// EndGetMachineObjectsRecursive.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginGetMachineObjectsRecursive(ParameterFragment parameterFragment, global::System.AsyncCallback callback, object asyncState) {
            GetMachineObjectsRecursiveRequest inValue = new GetMachineObjectsRecursiveRequest();
            inValue.parameterFragment = parameterFragment;
            return ((PalPlusMachineWebserviceSoap)(this)).BeginGetMachineObjectsRecursive(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Message-level End that returns the response message.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMachineObjectsRecursiveResponse PalPlusMachineWebserviceSoap.EndGetMachineObjectsRecursive(global::System.IAsyncResult result) {
            return base.Channel.EndGetMachineObjectsRecursive(result);
        }
        
        /// <summary>
        /// Completes through the explicit End and returns only the machine-object array.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public MachineObjectType[] EndGetMachineObjectsRecursive(global::System.IAsyncResult result) {
            GetMachineObjectsRecursiveResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).EndGetMachineObjectsRecursive(result);
            return retVal.GetMachineObjectsRecursiveResult;
        }

        /// <summary>
        /// Begin handler that reads the fragment from index 0 of the array built in
        /// GetMachineObjectsRecursiveAsync.
        /// </summary>
        private global::System.IAsyncResult OnBeginGetMachineObjectsRecursive(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            ParameterFragment parameterFragment = ((ParameterFragment)(inValues[0]));
            return this.BeginGetMachineObjectsRecursive(parameterFragment, callback, asyncState);
        }
        
        /// <summary>
        /// End handler that boxes the result array as the single results element.
        /// </summary>
        private object[] OnEndGetMachineObjectsRecursive(global::System.IAsyncResult result) {
            MachineObjectType[] retVal = this.EndGetMachineObjectsRecursive(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetMachineObjectsRecursiveCompleted when subscribed; otherwise the outcome is
        /// dropped.
        /// </summary>
        private void OnGetMachineObjectsRecursiveCompleted(object state) {
            if ((this.GetMachineObjectsRecursiveCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetMachineObjectsRecursiveCompleted(this, new GetMachineObjectsRecursiveCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the recursive query with a null user state.
        /// </summary>
        public void GetMachineObjectsRecursiveAsync(ParameterFragment parameterFragment) {
            this.GetMachineObjectsRecursiveAsync(parameterFragment, null);
        }
        
        /// <summary>
        /// Caches the delegates on first use, then queues the recursive query through InvokeAsync.
        /// </summary>
        public void GetMachineObjectsRecursiveAsync(ParameterFragment parameterFragment, object userState) {
            if ((this.onBeginGetMachineObjectsRecursiveDelegate == null)) {
                this.onBeginGetMachineObjectsRecursiveDelegate = new BeginOperationDelegate(this.OnBeginGetMachineObjectsRecursive);
            }
            if ((this.onEndGetMachineObjectsRecursiveDelegate == null)) {
                this.onEndGetMachineObjectsRecursiveDelegate = new EndOperationDelegate(this.OnEndGetMachineObjectsRecursive);
            }
            if ((this.onGetMachineObjectsRecursiveCompletedDelegate == null)) {
                this.onGetMachineObjectsRecursiveCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMachineObjectsRecursiveCompleted);
            }
            base.InvokeAsync(this.onBeginGetMachineObjectsRecursiveDelegate, new object[] {
                        parameterFragment}, this.onEndGetMachineObjectsRecursiveDelegate, this.onGetMachineObjectsRecursiveCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit contract member for the typed query, passing the wrapped request to the
        /// channel.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMachineObjectsOfTypeResponse PalPlusMachineWebserviceSoap.GetMachineObjectsOfType(GetMachineObjectsOfTypeRequest request) {
            return base.Channel.GetMachineObjectsOfType(request);
        }
        
        /// <summary>
        /// Packs the reference, fragment and recurse flag into one request message, sends it
        /// through the explicit member, and returns the response's machine-object array as
        /// received.
        /// </summary>
        public MachineObjectType[] GetMachineObjectsOfType(ReferenceType reference, ParameterFragment parameterFragment, bool recurse) {
            GetMachineObjectsOfTypeRequest inValue = new GetMachineObjectsOfTypeRequest();
            inValue.reference = reference;
            inValue.parameterFragment = parameterFragment;
            inValue.recurse = recurse;
            GetMachineObjectsOfTypeResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).GetMachineObjectsOfType(inValue);
            return retVal.GetMachineObjectsOfTypeResult;
        }
        
        /// <summary>
        /// Message-level Begin that forwards the request unchanged.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        global::System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetMachineObjectsOfType(GetMachineObjectsOfTypeRequest request, global::System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMachineObjectsOfType(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the three-field request and starts the call. Finish it with
        /// EndGetMachineObjectsOfType.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginGetMachineObjectsOfType(ReferenceType reference, ParameterFragment parameterFragment, bool recurse, global::System.AsyncCallback callback, object asyncState) {
            GetMachineObjectsOfTypeRequest inValue = new GetMachineObjectsOfTypeRequest();
            inValue.reference = reference;
            inValue.parameterFragment = parameterFragment;
            inValue.recurse = recurse;
            return ((PalPlusMachineWebserviceSoap)(this)).BeginGetMachineObjectsOfType(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Message-level End that returns the whole response message.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMachineObjectsOfTypeResponse PalPlusMachineWebserviceSoap.EndGetMachineObjectsOfType(global::System.IAsyncResult result) {
            return base.Channel.EndGetMachineObjectsOfType(result);
        }
        
        /// <summary>
        /// Completes through the explicit End and unwraps the machine-object array.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public MachineObjectType[] EndGetMachineObjectsOfType(global::System.IAsyncResult result) {
            GetMachineObjectsOfTypeResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).EndGetMachineObjectsOfType(result);
            return retVal.GetMachineObjectsOfTypeResult;
        }

        /// <summary>
        /// Begin handler. Positions 0, 1 and 2 hold the reference, the fragment and the recurse
        /// flag, in that order.
        /// </summary>
        private global::System.IAsyncResult OnBeginGetMachineObjectsOfType(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            ReferenceType reference = ((ReferenceType)(inValues[0]));
            ParameterFragment parameterFragment = ((ParameterFragment)(inValues[1]));
            // Unboxing needs a boxed bool at index 2; any other type there throws
            // InvalidCastException.
            bool recurse = ((bool)(inValues[2]));
            return this.BeginGetMachineObjectsOfType(reference, parameterFragment, recurse, callback, asyncState);
        }
        
        /// <summary>
        /// End handler that boxes the result array as the single element of the results passed on
        /// by InvokeAsync.
        /// </summary>
        private object[] OnEndGetMachineObjectsOfType(global::System.IAsyncResult result) {
            MachineObjectType[] retVal = this.EndGetMachineObjectsOfType(result);
            return new object[] {
                    retVal};
        }
    }
}
