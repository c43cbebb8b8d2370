/*
 * Wraps the machine web service operations for activity execution mode, state description, running
 * activities, axis and tool movements, and position queries in a WCF ClientBase proxy, mostly in
 * three calling styles. Synchronous methods and Begin/End pairs forward straight to base.Channel.
 * Where the contract uses request and response wrapper types, explicit interface members take the
 * wrapper and public overloads build or unwrap it. Each ...Async method lazily creates and caches
 * three delegates, packs its arguments into an object array and passes everything to
 * ClientBase.InvokeAsync. InvokeAsync then runs the OnBegin delegate, which unpacks the array by
 * position, then the OnEnd delegate, which repacks any result, and finally the completion
 * callback, which raises the matching Completed event.
 */
namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice {
    using System.Xml.Serialization;
    using System;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.ServiceModel;
    
    internal partial class PalPlusMachineWebserviceSoapClient : System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>, PalPlusMachineWebserviceSoap {
        /// <summary>
        /// Contract-level Begin that takes the SetActivityExecutionMode wrapper. It is reachable
        /// only through the PalPlusMachineWebserviceSoap interface, which is why the public
        /// overload below casts this to that interface before calling it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginEnterActivityExecutionMode(SetActivityExecutionMode request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEnterActivityExecutionMode(request, callback, asyncState);
        }
        
        /// <summary>
        /// Public APM entry point that hides the wrapper from callers. It fills only the clientId
        /// member of a new SetActivityExecutionMode and hands the callback and asyncState through
        /// unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginEnterActivityExecutionMode(System.Guid clientId, System.AsyncCallback callback, object asyncState) {
            SetActivityExecutionMode inValue = new SetActivityExecutionMode();
            inValue.clientId = clientId;
            return ((PalPlusMachineWebserviceSoap)(this)).BeginEnterActivityExecutionMode(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Contract-level End, which returns the SetActivityExecutionMode1 response wrapper exactly
        /// as the channel produced it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetActivityExecutionMode1 PalPlusMachineWebserviceSoap.EndEnterActivityExecutionMode(System.IAsyncResult result) {
            return base.Channel.EndEnterActivityExecutionMode(result);
        }
        
        /// <summary>
        /// Public End that calls the contract-level End and discards the SetActivityExecutionMode1
        /// response. It must still be called to finish the Begin call; under the APM convention the
        /// channel's End is also where a failed call rethrows its exception.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndEnterActivityExecutionMode(System.IAsyncResult result) {
            ((PalPlusMachineWebserviceSoap)(this)).EndEnterActivityExecutionMode(result);
        }
        
        /// <summary>
        /// BeginOperationDelegate target for InvokeAsync. inValues is the array built in
        /// EnterActivityExecutionModeAsync, so index 0 holds the boxed Guid. Unboxing needs that
        /// exact type, otherwise it throws InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginEnterActivityExecutionMode(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            return this.BeginEnterActivityExecutionMode(clientId, callback, asyncState);
        }
        
        /// <summary>
        /// EndOperationDelegate target. The operation gives callers no value, so it returns null as
        /// the Results carried to the completion callback. An exception from
        /// EndEnterActivityExecutionMode propagates to InvokeAsync, which reports it as the Error
        /// of the completion args.
        /// </summary>
        private object[] OnEndEnterActivityExecutionMode(System.IAsyncResult result) {
            this.EndEnterActivityExecutionMode(result);
            return null;
        }
        
        /// <summary>
        /// Completion callback that InvokeAsync hands to the SendOrPostCallback. state is always
        /// the InvokeAsyncCompletedEventArgs built by ClientBase. When nothing has subscribed to
        /// EnterActivityExecutionModeCompleted, the outcome, including any error, is dropped
        /// without notice.
        /// </summary>
        private void OnEnterActivityExecutionModeCompleted(object state) {
            if ((this.EnterActivityExecutionModeCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // The plain AsyncCompletedEventArgs is enough here because the operation returns
                // nothing. Only the error, the cancellation flag and the caller's userState are
                // passed on.
                this.EnterActivityExecutionModeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that starts the call with a null userState, so handlers cannot tell
        /// concurrent calls of this kind apart.
        /// </summary>
        public void EnterActivityExecutionModeAsync(System.Guid clientId) {
            this.EnterActivityExecutionModeAsync(clientId, null);
        }
        
        /// <summary>
        /// Event-based entry point. It returns at once, and the outcome arrives only through the
        /// EnterActivityExecutionModeCompleted event.
        /// </summary>
        public void EnterActivityExecutionModeAsync(System.Guid clientId, object userState) {
            // Each of the three delegates is created on first use and cached in a field reserved
            // for this operation. Later calls reuse the same instances and never pick up another
            // operation's handlers.
            if ((this.onBeginEnterActivityExecutionModeDelegate == null)) {
                this.onBeginEnterActivityExecutionModeDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginEnterActivityExecutionMode);
            }
            if ((this.onEndEnterActivityExecutionModeDelegate == null)) {
                this.onEndEnterActivityExecutionModeDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndEnterActivityExecutionMode);
            }
            if ((this.onEnterActivityExecutionModeCompletedDelegate == null)) {
                this.onEnterActivityExecutionModeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEnterActivityExecutionModeCompleted);
            }
            // The one-element array must match the index read in
            // OnBeginEnterActivityExecutionMode. userState travels alongside the array and comes
            // back unchanged in the event args.
            base.InvokeAsync(this.onBeginEnterActivityExecutionModeDelegate, new object[] {
                        clientId}, this.onEndEnterActivityExecutionModeDelegate, this.onEnterActivityExecutionModeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous call with no parameters and no wrapper types. The StateDescriptionType
        /// result is returned exactly as the channel delivers it.
        /// </summary>
        public StateDescriptionType GetStateDescription() {
            return base.Channel.GetStateDescription();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetStateDescription(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetStateDescription(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public StateDescriptionType EndGetStateDescription(System.IAsyncResult result) {
            return base.Channel.EndGetStateDescription(result);
        }
        
        /// <summary>
        /// inValues is not read because GetStateDescriptionAsync passes null as the argument array.
        /// Only the callback and asyncState supplied by InvokeAsync are forwarded.
        /// </summary>
        private System.IAsyncResult OnBeginGetStateDescription(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetStateDescription(callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single StateDescriptionType in a one-element array, so the result sits at
        /// Results[0] when the completion callback runs.
        /// </summary>
        private object[] OnEndGetStateDescription(System.IAsyncResult result) {
            StateDescriptionType retVal = this.EndGetStateDescription(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetStateDescriptionCompleted(object state) {
            if ((this.GetStateDescriptionCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Hands the whole Results array to GetStateDescriptionCompletedEventArgs, which is
                // the type that exposes the typed state description to handlers.
                this.GetStateDescriptionCompleted(this, new GetStateDescriptionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetStateDescriptionAsync() {
            this.GetStateDescriptionAsync(null);
        }
        
        /// <summary>
        /// Same lazy delegate caching as the other Async methods, using the three fields that
        /// belong to GetStateDescription.
        /// </summary>
        public void GetStateDescriptionAsync(object userState) {
            if ((this.onBeginGetStateDescriptionDelegate == null)) {
                this.onBeginGetStateDescriptionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginGetStateDescription);
            }
            if ((this.onEndGetStateDescriptionDelegate == null)) {
                this.onEndGetStateDescriptionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndGetStateDescription);
            }
            if ((this.onGetStateDescriptionCompletedDelegate == null)) {
                this.onGetStateDescriptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetStateDescriptionCompleted);
            }
            // Passes null for the argument array because the operation takes no inputs.
            // OnBeginGetStateDescription ignores the array, so null is harmless.
            base.InvokeAsync(this.onBeginGetStateDescriptionDelegate, null, this.onEndGetStateDescriptionDelegate, this.onGetStateDescriptionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Contract-level synchronous call that takes the GetRunningActivitiesRequest wrapper and
        /// returns the GetRunningActivitiesResponse wrapper.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRunningActivitiesResponse PalPlusMachineWebserviceSoap.GetRunningActivities(GetRunningActivitiesRequest request) {
            return base.Channel.GetRunningActivities(request);
        }
        
        /// <summary>
        /// Builds the request from the single resource value, calls through the interface cast, and
        /// returns only GetRunningActivitiesResult. Callers never see any other content of the
        /// response wrapper.
        /// </summary>
        public ActivityType[] GetRunningActivities(RobotResources resource) {
            GetRunningActivitiesRequest inValue = new GetRunningActivitiesRequest();
            inValue.resource = resource;
            GetRunningActivitiesResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).GetRunningActivities(inValue);
            return retVal.GetRunningActivitiesResult;
        }
        
        /// <summary>
        /// Contract-level Begin for the wrapper form. It is reachable only through the interface
        /// cast used by the public overload below.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetRunningActivities(GetRunningActivitiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRunningActivities(request, callback, asyncState);
        }
        
        /// <summary>
        /// Public APM start that wraps resource in a new GetRunningActivitiesRequest, just as the
        /// synchronous overload does.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetRunningActivities(RobotResources resource, System.AsyncCallback callback, object asyncState) {
            GetRunningActivitiesRequest inValue = new GetRunningActivitiesRequest();
            inValue.resource = resource;
            return ((PalPlusMachineWebserviceSoap)(this)).BeginGetRunningActivities(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Contract-level End that returns the full GetRunningActivitiesResponse wrapper.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRunningActivitiesResponse PalPlusMachineWebserviceSoap.EndGetRunningActivities(System.IAsyncResult result) {
            return base.Channel.EndGetRunningActivities(result);
        }
        
        /// <summary>
        /// Public End that unwraps the response to its ActivityType array, matching what the
        /// synchronous GetRunningActivities returns.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ActivityType[] EndGetRunningActivities(System.IAsyncResult result) {
            GetRunningActivitiesResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).EndGetRunningActivities(result);
            return retVal.GetRunningActivitiesResult;
        }
        
        /// <summary>
        /// Reads the RobotResources value that GetRunningActivitiesAsync placed at index 0 and
        /// starts the public Begin overload with it.
        /// </summary>
        private System.IAsyncResult OnBeginGetRunningActivities(object[] inValues, System.AsyncCallback callback, object asyncState) {
            RobotResources resource = ((RobotResources)(inValues[0]));
            return this.BeginGetRunningActivities(resource, callback, asyncState);
        }
        
        /// <summary>
        /// Puts the ActivityType array at Results[0] for GetRunningActivitiesCompletedEventArgs. A
        /// null array from the service is passed on as a null element.
        /// </summary>
        private object[] OnEndGetRunningActivities(System.IAsyncResult result) {
            ActivityType[] retVal = this.EndGetRunningActivities(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetRunningActivitiesCompleted only when there are subscribers. The whole Results
        /// array is handed to the typed event args.
        /// </summary>
        private void OnGetRunningActivitiesCompleted(object state) {
            if ((this.GetRunningActivitiesCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetRunningActivitiesCompleted(this, new GetRunningActivitiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetRunningActivitiesAsync(RobotResources resource) {
            this.GetRunningActivitiesAsync(resource, null);
        }
        
        /// <summary>
        /// Lazily caches this operation's three delegates, then queues the call through InvokeAsync
        /// with resource as the only argument.
        /// </summary>
        public void GetRunningActivitiesAsync(RobotResources resource, object userState) {
            if ((this.onBeginGetRunningActivitiesDelegate == null)) {
                this.onBeginGetRunningActivitiesDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginGetRunningActivities);
            }
            if ((this.onEndGetRunningActivitiesDelegate == null)) {
                this.onEndGetRunningActivitiesDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndGetRunningActivities);
            }
            if ((this.onGetRunningActivitiesCompletedDelegate == null)) {
                this.onGetRunningActivitiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRunningActivitiesCompleted);
            }
            base.InvokeAsync(this.onBeginGetRunningActivitiesDelegate, new object[] {
                        resource}, this.onEndGetRunningActivitiesDelegate, this.onGetRunningActivitiesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous movement call that takes two axes and one position. The parameters are
        /// passed flat to the channel without a wrapper, and nothing is returned.
        /// </summary>
        public void MoveToPositionSynchronized(System.Guid clientId, ReferenceType objectReference, RobotAxis firstAxis, RobotAxis secondAxis, RobotPart robotPart, double position) {
            base.Channel.MoveToPositionSynchronized(clientId, objectReference, firstAxis, secondAxis, robotPart, position);
        }
        
        /// <summary>
        /// APM start with the same six arguments plus callback and asyncState. It must be paired
        /// with EndMoveToPositionSynchronized.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginMoveToPositionSynchronized(System.Guid clientId, ReferenceType objectReference, RobotAxis firstAxis, RobotAxis secondAxis, RobotPart robotPart, double position, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMoveToPositionSynchronized(clientId, objectReference, firstAxis, secondAxis, robotPart, position, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the movement call started by BeginMoveToPositionSynchronized. It returns no
        /// value.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndMoveToPositionSynchronized(System.IAsyncResult result) {
            base.Channel.EndMoveToPositionSynchronized(result);
        }
        
        /// <summary>
        /// Unpacks six positional values in this order: clientId, objectReference, firstAxis,
        /// secondAxis, robotPart, position. Reordering either this method or the array in
        /// MoveToPositionSynchronizedAsync breaks the casts or swaps the two axes.
        /// </summary>
        private System.IAsyncResult OnBeginMoveToPositionSynchronized(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            ReferenceType objectReference = ((ReferenceType)(inValues[1]));
            RobotAxis firstAxis = ((RobotAxis)(inValues[2]));
            RobotAxis secondAxis = ((RobotAxis)(inValues[3]));
            RobotPart robotPart = ((RobotPart)(inValues[4]));
            // Unboxing to double works because the array element came from a typed double
            // parameter. A boxed int or float placed at index 5 would throw InvalidCastException.
            double position = ((double)(inValues[5]));
            return this.BeginMoveToPositionSynchronized(clientId, objectReference, firstAxis, secondAxis, robotPart, position, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the operation has no result. Only the error or cancellation state
        /// reaches MoveToPositionSynchronizedCompleted.
        /// </summary>
        private object[] OnEndMoveToPositionSynchronized(System.IAsyncResult result) {
            this.EndMoveToPositionSynchronized(result);
            return null;
        }
        
        /// <summary>
        /// Raises MoveToPositionSynchronizedCompleted with plain AsyncCompletedEventArgs, skipped
        /// entirely when nothing is subscribed.
        /// </summary>
        private void OnMoveToPositionSynchronizedCompleted(object state) {
            if ((this.MoveToPositionSynchronizedCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.MoveToPositionSynchronizedCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void MoveToPositionSynchronizedAsync(System.Guid clientId, ReferenceType objectReference, RobotAxis firstAxis, RobotAxis secondAxis, RobotPart robotPart, double position) {
            this.MoveToPositionSynchronizedAsync(clientId, objectReference, firstAxis, secondAxis, robotPart, position, null);
        }
        
        /// <summary>
        /// Caches the three movement delegates on first use and then queues the call. The method
        /// returns before the movement request has been sent or answered.
        /// </summary>
        public void MoveToPositionSynchronizedAsync(System.Guid clientId, ReferenceType objectReference, RobotAxis firstAxis, RobotAxis secondAxis, RobotPart robotPart, double position, object userState) {
            if ((this.onBeginMoveToPositionSynchronizedDelegate == null)) {
                this.onBeginMoveToPositionSynchronizedDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginMoveToPositionSynchronized);
            }
            if ((this.onEndMoveToPositionSynchronizedDelegate == null)) {
                this.onEndMoveToPositionSynchronizedDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndMoveToPositionSynchronized);
            }
            if ((this.onMoveToPositionSynchronizedCompletedDelegate == null)) {
                this.onMoveToPositionSynchronizedCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMoveToPositionSynchronizedCompleted);
            }
            // Element order here is the contract read by OnBeginMoveToPositionSynchronized, index
            // 0 through 5.
            base.InvokeAsync(this.onBeginMoveToPositionSynchronizedDelegate, new object[] {
                        clientId,
                        objectReference,
                        firstAxis,
                        secondAxis,
                        robotPart,
                        position}, this.onEndMoveToPositionSynchronizedDelegate, this.onMoveToPositionSynchronizedCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Single-axis movement. waitForTermination is forwarded unchanged; this client does not
        /// interpret it, and the call simply returns when the channel returns.
        /// </summary>
        public void MoveToPosition(System.Guid clientId, ReferenceType objectReference, RobotAxis robotAxis, RobotPart robotPart, double position, bool waitForTermination) {
            base.Channel.MoveToPosition(clientId, objectReference, robotAxis, robotPart, position, waitForTermination);
        }
        
        /// <summary>
        /// APM start for the single-axis move, forwarding all six values plus callback and
        /// asyncState to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginMoveToPosition(System.Guid clientId, ReferenceType objectReference, RobotAxis robotAxis, RobotPart robotPart, double position, bool waitForTermination, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMoveToPosition(clientId, objectReference, robotAxis, robotPart, position, waitForTermination, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginMoveToPosition. It returns no value.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndMoveToPosition(System.IAsyncResult result) {
            base.Channel.EndMoveToPosition(result);
        }
        
        /// <summary>
        /// The index layout differs from the synchronized move: robotAxis is at 2, robotPart at 3,
        /// position at 4 and waitForTermination at 5. It has to match the array in
        /// MoveToPositionAsync.
        /// </summary>
        private System.IAsyncResult OnBeginMoveToPosition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            ReferenceType objectReference = ((ReferenceType)(inValues[1]));
            RobotAxis robotAxis = ((RobotAxis)(inValues[2]));
            RobotPart robotPart = ((RobotPart)(inValues[3]));
            double position = ((double)(inValues[4]));
            // Index 5 holds a boxed bool, so only a bool value unboxes without an exception.
            bool waitForTermination = ((bool)(inValues[5]));
            return this.BeginMoveToPosition(clientId, objectReference, robotAxis, robotPart, position, waitForTermination, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the move returns nothing.
        /// </summary>
        private object[] OnEndMoveToPosition(System.IAsyncResult result) {
            this.EndMoveToPosition(result);
            return null;
        }
        
        /// <summary>
        /// Raises MoveToPositionCompleted with only the error, the cancellation flag and userState.
        /// </summary>
        private void OnMoveToPositionCompleted(object state) {
            if ((this.MoveToPositionCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.MoveToPositionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void MoveToPositionAsync(System.Guid clientId, ReferenceType objectReference, RobotAxis robotAxis, RobotPart robotPart, double position, bool waitForTermination) {
            this.MoveToPositionAsync(clientId, objectReference, robotAxis, robotPart, position, waitForTermination, null);
        }
        
        /// <summary>
        /// Event-based single-axis move using its own three cached delegates, separate from those
        /// of MoveToPositionSynchronized.
        /// </summary>
        public void MoveToPositionAsync(System.Guid clientId, ReferenceType objectReference, RobotAxis robotAxis, RobotPart robotPart, double position, bool waitForTermination, object userState) {
            if ((this.onBeginMoveToPositionDelegate == null)) {
                this.onBeginMoveToPositionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginMoveToPosition);
            }
            if ((this.onEndMoveToPositionDelegate == null)) {
                this.onEndMoveToPositionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndMoveToPosition);
            }
            if ((this.onMoveToPositionCompletedDelegate == null)) {
                this.onMoveToPositionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMoveToPositionCompleted);
            }
            // Six-element array in the order OnBeginMoveToPosition reads it.
            base.InvokeAsync(this.onBeginMoveToPositionDelegate, new object[] {
                        clientId,
                        objectReference,
                        robotAxis,
                        robotPart,
                        position,
                        waitForTermination}, this.onEndMoveToPositionDelegate, this.onMoveToPositionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Moves using a Vector target instead of a per-axis value. clientId, objectReference and
        /// the Vector are forwarded as given.
        /// </summary>
        public void MoveToolToPosition(System.Guid clientId, ReferenceType objectReference, Vector position) {
            base.Channel.MoveToolToPosition(clientId, objectReference, position);
        }
        
        /// <summary>
        /// APM start for the tool move. It must be completed with EndMoveToolToPosition.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginMoveToolToPosition(System.Guid clientId, ReferenceType objectReference, Vector position, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMoveToolToPosition(clientId, objectReference, position, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the tool move. It returns no value.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndMoveToolToPosition(System.IAsyncResult result) {
            base.Channel.EndMoveToolToPosition(result);
        }
        
        /// <summary>
        /// Three positional values, clientId, objectReference and the Vector, in the order packed
        /// by MoveToolToPositionAsync.
        /// </summary>
        private System.IAsyncResult OnBeginMoveToolToPosition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            ReferenceType objectReference = ((ReferenceType)(inValues[1]));
            Vector position = ((Vector)(inValues[2]));
            return this.BeginMoveToolToPosition(clientId, objectReference, position, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the operation has no result.
        /// </summary>
        private object[] OnEndMoveToolToPosition(System.IAsyncResult result) {
            this.EndMoveToolToPosition(result);
            return null;
        }
        
        /// <summary>
        /// Forwards the error, cancellation and userState to MoveToolToPositionCompleted when it
        /// has subscribers.
        /// </summary>
        private void OnMoveToolToPositionCompleted(object state) {
            if ((this.MoveToolToPositionCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.MoveToolToPositionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void MoveToolToPositionAsync(System.Guid clientId, ReferenceType objectReference, Vector position) {
            this.MoveToolToPositionAsync(clientId, objectReference, position, null);
        }
        
        /// <summary>
        /// Caches this operation's delegates and queues the three-argument call.
        /// </summary>
        public void MoveToolToPositionAsync(System.Guid clientId, ReferenceType objectReference, Vector position, object userState) {
            if ((this.onBeginMoveToolToPositionDelegate == null)) {
                this.onBeginMoveToolToPositionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginMoveToolToPosition);
            }
            if ((this.onEndMoveToolToPositionDelegate == null)) {
                this.onEndMoveToolToPositionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndMoveToolToPosition);
            }
            if ((this.onMoveToolToPositionCompletedDelegate == null)) {
                this.onMoveToolToPositionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMoveToolToPositionCompleted);
            }
            base.InvokeAsync(this.onBeginMoveToolToPositionDelegate, new object[] {
                        clientId,
                        objectReference,
                        position}, this.onEndMoveToolToPositionDelegate, this.onMoveToolToPositionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Same parameter shape as MoveToolToPosition but a separate service operation,
        /// MoveHeadToPosition, so the two calls are not interchangeable.
        /// </summary>
        public void MoveHeadToPosition(System.Guid clientId, ReferenceType objectReference, Vector position) {
            base.Channel.MoveHeadToPosition(clientId, objectReference, position);
        }
        
        /// <summary>
        /// APM start for the head move, forwarding clientId, objectReference and the Vector with
        /// callback and asyncState.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginMoveHeadToPosition(System.Guid clientId, ReferenceType objectReference, Vector position, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMoveHeadToPosition(clientId, objectReference, position, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the head move. It returns no value.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndMoveHeadToPosition(System.IAsyncResult result) {
            base.Channel.EndMoveHeadToPosition(result);
        }
        
        /// <summary>
        /// Unpacks the same three-slot layout as the tool move. The array it reads is built only by
        /// MoveHeadToPositionAsync.
        /// </summary>
        private System.IAsyncResult OnBeginMoveHeadToPosition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            ReferenceType objectReference = ((ReferenceType)(inValues[1]));
            Vector position = ((Vector)(inValues[2]));
            return this.BeginMoveHeadToPosition(clientId, objectReference, position, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the head move has no result.
        /// </summary>
        private object[] OnEndMoveHeadToPosition(System.IAsyncResult result) {
            this.EndMoveHeadToPosition(result);
            return null;
        }
        
        /// <summary>
        /// Raises MoveHeadToPositionCompleted with plain completion args, skipped when nothing is
        /// subscribed.
        /// </summary>
        private void OnMoveHeadToPositionCompleted(object state) {
            if ((this.MoveHeadToPositionCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.MoveHeadToPositionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void MoveHeadToPositionAsync(System.Guid clientId, ReferenceType objectReference, Vector position) {
            this.MoveHeadToPositionAsync(clientId, objectReference, position, null);
        }
        
        /// <summary>
        /// Uses its own delegate fields, so the cached handlers of the head move and the tool move
        /// never mix.
        /// </summary>
        public void MoveHeadToPositionAsync(System.Guid clientId, ReferenceType objectReference, Vector position, object userState) {
            if ((this.onBeginMoveHeadToPositionDelegate == null)) {
                this.onBeginMoveHeadToPositionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginMoveHeadToPosition);
            }
            if ((this.onEndMoveHeadToPositionDelegate == null)) {
                this.onEndMoveHeadToPositionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndMoveHeadToPosition);
            }
            if ((this.onMoveHeadToPositionCompletedDelegate == null)) {
                this.onMoveHeadToPositionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMoveHeadToPositionCompleted);
            }
            base.InvokeAsync(this.onBeginMoveHeadToPositionDelegate, new object[] {
                        clientId,
                        objectReference,
                        position}, this.onEndMoveHeadToPositionDelegate, this.onMoveHeadToPositionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Reads a single double for one axis of one robot part relative to the given reference.
        /// Unlike the move calls, it takes no clientId.
        /// </summary>
        public double GetPosition(ReferenceType reference, RobotAxis robotAxis, RobotPart robotPart) {
            return base.Channel.GetPosition(reference, robotAxis, robotPart);
        }
        
        /// <summary>
        /// APM start for the position query. Its double result is obtained through EndGetPosition.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetPosition(ReferenceType reference, RobotAxis robotAxis, RobotPart robotPart, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPosition(reference, robotAxis, robotPart, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the double produced by the channel's End call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public double EndGetPosition(System.IAsyncResult result) {
            return base.Channel.EndGetPosition(result);
        }
        
        /// <summary>
        /// Three positional values: reference at 0, robotAxis at 1, robotPart at 2.
        /// </summary>
        private System.IAsyncResult OnBeginGetPosition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReferenceType reference = ((ReferenceType)(inValues[0]));
            RobotAxis robotAxis = ((RobotAxis)(inValues[1]));
            RobotPart robotPart = ((RobotPart)(inValues[2]));
            return this.BeginGetPosition(reference, robotAxis, robotPart, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the double into a one-element array, so it sits at Results[0] for
        /// GetPositionCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetPosition(System.IAsyncResult result) {
            double retVal = this.EndGetPosition(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Passes Results to the typed GetPositionCompletedEventArgs only when GetPositionCompleted
        /// has subscribers.
        /// </summary>
        private void OnGetPositionCompleted(object state) {
            if ((this.GetPositionCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetPositionCompleted(this, new GetPositionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPositionAsync(ReferenceType reference, RobotAxis robotAxis, RobotPart robotPart) {
            this.GetPositionAsync(reference, robotAxis, robotPart, null);
        }
        
        /// <summary>
        /// Caches the query's three delegates and queues it with a three-element array in the order
        /// OnBeginGetPosition expects.
        /// </summary>
        public void GetPositionAsync(ReferenceType reference, RobotAxis robotAxis, RobotPart robotPart, object userState) {
            if ((this.onBeginGetPositionDelegate == null)) {
                this.onBeginGetPositionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginGetPosition);
            }
            if ((this.onEndGetPositionDelegate == null)) {
                this.onEndGetPositionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndGetPosition);
            }
            if ((this.onGetPositionCompletedDelegate == null)) {
                this.onGetPositionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPositionCompleted);
            }
            base.InvokeAsync(this.onBeginGetPositionDelegate, new object[] {
                        reference,
                        robotAxis,
                        robotPart}, this.onEndGetPositionDelegate, this.onGetPositionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Returns the tool position as a Vector relative to reference. It takes no axis or part
        /// selection.
        /// </summary>
        public Vector GetToolPosition(ReferenceType reference) {
            return base.Channel.GetToolPosition(reference);
        }
        
        /// <summary>
        /// APM start for the Vector tool position query.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetToolPosition(ReferenceType reference, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetToolPosition(reference, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the Vector produced by the channel's End call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vector EndGetToolPosition(System.IAsyncResult result) {
            return base.Channel.EndGetToolPosition(result);
        }
        
        /// <summary>
        /// The single-element array carries only the reference value.
        /// </summary>
        private System.IAsyncResult OnBeginGetToolPosition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReferenceType reference = ((ReferenceType)(inValues[0]));
            return this.BeginGetToolPosition(reference, callback, asyncState);
        }
        
        /// <summary>
        /// Places the returned Vector at Results[0].
        /// </summary>
        private object[] OnEndGetToolPosition(System.IAsyncResult result) {
            Vector retVal = this.EndGetToolPosition(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Forwards Results to GetToolPositionCompletedEventArgs when there are subscribers.
        /// </summary>
        private void OnGetToolPositionCompleted(object state) {
            if ((this.GetToolPositionCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetToolPositionCompleted(this, new GetToolPositionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetToolPositionAsync(ReferenceType reference) {
            this.GetToolPositionAsync(reference, null);
        }
        
        /// <summary>
        /// Caches this query's delegates and queues it with the reference as the only argument.
        /// </summary>
        public void GetToolPositionAsync(ReferenceType reference, object userState) {
            if ((this.onBeginGetToolPositionDelegate == null)) {
                this.onBeginGetToolPositionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginGetToolPosition);
            }
            if ((this.onEndGetToolPositionDelegate == null)) {
                this.onEndGetToolPositionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndGetToolPosition);
            }
            if ((this.onGetToolPositionCompletedDelegate == null)) {
                this.onGetToolPositionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetToolPositionCompleted);
            }
            base.InvokeAsync(this.onBeginGetToolPositionDelegate, new object[] {
                        reference}, this.onEndGetToolPositionDelegate, this.onGetToolPositionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Separate service operation from GetToolPosition, although it has the same parameter and
        /// Vector result.
        /// </summary>
        public Vector GetToolTipPosition(ReferenceType reference) {
            return base.Channel.GetToolTipPosition(reference);
        }
        
        /// <summary>
        /// APM start for the tool-tip query.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetToolTipPosition(ReferenceType reference, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetToolTipPosition(reference, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the Vector produced by the channel's End call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vector EndGetToolTipPosition(System.IAsyncResult result) {
            return base.Channel.EndGetToolTipPosition(result);
        }
        
        /// <summary>
        /// Reads the reference from index 0 and starts the public Begin overload with it.
        /// </summary>
        private System.IAsyncResult OnBeginGetToolTipPosition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReferenceType reference = ((ReferenceType)(inValues[0]));
            return this.BeginGetToolTipPosition(reference, callback, asyncState);
        }
        
        /// <summary>
        /// Places the tool-tip Vector at Results[0].
        /// </summary>
        private object[] OnEndGetToolTipPosition(System.IAsyncResult result) {
            Vector retVal = this.EndGetToolTipPosition(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetToolTipPositionCompleted with the typed event args when there are subscribers.
        /// </summary>
        private void OnGetToolTipPositionCompleted(object state) {
            if ((this.GetToolTipPositionCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetToolTipPositionCompleted(this, new GetToolTipPositionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards to the userState overload with null, the same pattern the other single-argument
        /// Async convenience overloads follow.
        /// </summary>
        public void GetToolTipPositionAsync(ReferenceType reference) {
            this.GetToolTipPositionAsync(reference, null);
        }
    }
}
