/*
 * Client-side calls for a SOAP machine service, covering head position lookup, teaching, running
 * activities (pause, resume, abort, abort by session), setup and backup-restore modes, and
 * exclusive access. The blocking and Begin/End methods forward directly to the ClientBase channel.
 * For event-based use, each XAsync method creates three delegates on first use and keeps them in
 * fields for reuse. It then hands them to ClientBase.InvokeAsync with the arguments boxed into an
 * object array. InvokeAsync calls OnBeginX, which unboxes the array by position and calls BeginX;
 * then OnEndX, which calls EndX and packs any result; then posts OnXCompleted, which raises the
 * XCompleted event. EnterOperationSetupMode is different: its contract uses request and response
 * wrapper types, so the public overloads build the request from the Guid and discard the response.
 */
namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice {
    using System;
    
    
    internal partial class PalPlusMachineWebserviceSoapClient : System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>, PalPlusMachineWebserviceSoap {

        /// <summary>
        /// Starts the event-based tool-tip position call. On the first call it creates the begin,
        /// end and completion delegates and stores them in fields, and later calls reuse them. The
        /// reference travels as element 0 of the argument array. The userState comes back unchanged
        /// in the completion args, which lets a caller tell apart several overlapping calls on the
        /// same client.
        /// </summary>
        public void GetToolTipPositionAsync(ReferenceType reference, object userState) {
            if ((this.onBeginGetToolTipPositionDelegate == null)) {
                this.onBeginGetToolTipPositionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginGetToolTipPosition);
            }
            if ((this.onEndGetToolTipPositionDelegate == null)) {
                this.onEndGetToolTipPositionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndGetToolTipPosition);
            }
            if ((this.onGetToolTipPositionCompletedDelegate == null)) {
                this.onGetToolTipPositionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetToolTipPositionCompleted);
            }
            // InvokeAsync runs the begin delegate with this array, the end delegate when the reply
            // arrives, and then posts the completion callback through the asynchronous operation
            // it creates for userState.
            base.InvokeAsync(this.onBeginGetToolTipPositionDelegate, new object[] {
                        reference}, this.onEndGetToolTipPositionDelegate, this.onGetToolTipPositionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call: it waits for the service reply and returns the head position as a Vector.
        /// Service faults and communication failures come out of the channel as exceptions instead
        /// of a return value.
        /// </summary>
        public Vector GetHeadPosition(ReferenceType reference) {
            return base.Channel.GetHeadPosition(reference);
        }
        
        /// <summary>
        /// Begin half of the asynchronous pattern. The returned IAsyncResult must later be passed
        /// to EndGetHeadPosition to get the Vector, and callback is invoked when the reply is
        /// available.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetHeadPosition(ReferenceType reference, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetHeadPosition(reference, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a call started by BeginGetHeadPosition and returns its Vector. An error from
        /// the call is raised here, so code using the Begin/End pair must guard this call and not
        /// only the Begin.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vector EndGetHeadPosition(System.IAsyncResult result) {
            return base.Channel.EndGetHeadPosition(result);
        }
        
        /// <summary>
        /// Has the BeginOperationDelegate shape that InvokeAsync expects. It unboxes the reference
        /// from index 0 of the one-element array built in GetHeadPositionAsync; changing the array
        /// layout there without changing this read breaks the cast.
        /// </summary>
        private System.IAsyncResult OnBeginGetHeadPosition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReferenceType reference = ((ReferenceType)(inValues[0]));
            return this.BeginGetHeadPosition(reference, callback, asyncState);
        }
        
        /// <summary>
        /// Has the EndOperationDelegate shape. It wraps the single Vector in a one-element array,
        /// so element 0 of e.Results in the completion step is the head position.
        /// </summary>
        private object[] OnEndGetHeadPosition(System.IAsyncResult result) {
            Vector retVal = this.EndGetHeadPosition(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs as the SendOrPostCallback after the call finishes. state is the
        /// InvokeAsyncCompletedEventArgs that ClientBase built from the end adapter's array, any
        /// error, the cancel flag and the user state. With no handler attached, the result and any
        /// error are not reported anywhere.
        /// </summary>
        private void OnGetHeadPositionCompleted(object state) {
            if ((this.GetHeadPositionCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Copies Results, Error, Cancelled and UserState into the operation-specific args
                // type, which is what subscribers of GetHeadPositionCompleted receive.
                this.GetHeadPositionCompleted(this, new GetHeadPositionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that passes a null userState, so handlers see null in UserState and cannot tell
        /// concurrent calls apart by it.
        /// </summary>
        public void GetHeadPositionAsync(ReferenceType reference) {
            this.GetHeadPositionAsync(reference, null);
        }
        
        /// <summary>
        /// Event-based head position request, using the same lazy delegate set-up as the other
        /// XAsync methods; the Vector arrives later through GetHeadPositionCompleted.
        /// </summary>
        public void GetHeadPositionAsync(ReferenceType reference, object userState) {
            if ((this.onBeginGetHeadPositionDelegate == null)) {
                this.onBeginGetHeadPositionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginGetHeadPosition);
            }
            if ((this.onEndGetHeadPositionDelegate == null)) {
                this.onEndGetHeadPositionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndGetHeadPosition);
            }
            if ((this.onGetHeadPositionCompletedDelegate == null)) {
                this.onGetHeadPositionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetHeadPositionCompleted);
            }
            // The reference is placed at index 0, which is the index OnBeginGetHeadPosition reads.
            base.InvokeAsync(this.onBeginGetHeadPositionDelegate, new object[] {
                        reference}, this.onEndGetHeadPositionDelegate, this.onGetHeadPositionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that sends the client id and the object reference and waits for the
        /// service to finish. There is no return value, so failure shows up only as an exception.
        /// </summary>
        public void DisableTeaching(System.Guid clientId, ReferenceType objectReference) {
            base.Channel.DisableTeaching(clientId, objectReference);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDisableTeaching(System.Guid clientId, ReferenceType objectReference, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDisableTeaching(clientId, objectReference, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndDisableTeaching(System.IAsyncResult result) {
            base.Channel.EndDisableTeaching(result);
        }
        
        /// <summary>
        /// Reads clientId from index 0 and objectReference from index 1, mirroring the array built
        /// in DisableTeachingAsync. If the two sides disagree on order, unboxing the Guid from a
        /// ReferenceType throws InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginDisableTeaching(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            ReferenceType objectReference = ((ReferenceType)(inValues[1]));
            return this.BeginDisableTeaching(clientId, objectReference, callback, asyncState);
        }
        
        /// <summary>
        /// For an operation without a result, EndDisableTeaching still has to run so the call
        /// completes and errors are raised. Returning null means the completion step carries no
        /// Results.
        /// </summary>
        private object[] OnEndDisableTeaching(System.IAsyncResult result) {
            this.EndDisableTeaching(result);
            return null;
        }
        
        /// <summary>
        /// With no result, plain AsyncCompletedEventArgs is enough; handlers get only Error,
        /// Cancelled and UserState.
        /// </summary>
        private void OnDisableTeachingCompleted(object state) {
            if ((this.DisableTeachingCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DisableTeachingCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that passes a null userState.
        /// </summary>
        public void DisableTeachingAsync(System.Guid clientId, ReferenceType objectReference) {
            this.DisableTeachingAsync(clientId, objectReference, null);
        }
        
        /// <summary>
        /// Event-based form of DisableTeaching; completion, including any error, is reported only
        /// through DisableTeachingCompleted.
        /// </summary>
        public void DisableTeachingAsync(System.Guid clientId, ReferenceType objectReference, object userState) {
            if ((this.onBeginDisableTeachingDelegate == null)) {
                this.onBeginDisableTeachingDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginDisableTeaching);
            }
            if ((this.onEndDisableTeachingDelegate == null)) {
                this.onEndDisableTeachingDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndDisableTeaching);
            }
            if ((this.onDisableTeachingCompletedDelegate == null)) {
                this.onDisableTeachingCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDisableTeachingCompleted);
            }
            // clientId is a Guid value type, so it is boxed into the object array here and unboxed
            // back by OnBeginDisableTeaching.
            base.InvokeAsync(this.onBeginDisableTeachingDelegate, new object[] {
                        clientId,
                        objectReference}, this.onEndDisableTeachingDelegate, this.onDisableTeachingCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that passes the client id, the TeachingMode and the object reference
        /// through unchanged and waits for the service.
        /// </summary>
        public void EnableTeaching(System.Guid clientId, TeachingMode mode, ReferenceType objectReference) {
            base.Channel.EnableTeaching(clientId, mode, objectReference);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginEnableTeaching(System.Guid clientId, TeachingMode mode, ReferenceType objectReference, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEnableTeaching(clientId, mode, objectReference, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndEnableTeaching(System.IAsyncResult result) {
            base.Channel.EndEnableTeaching(result);
        }
        
        /// <summary>
        /// Three positional reads. For EnableTeachingAsync(id, mode, reference) the array is {id,
        /// mode, reference}, so indices 0, 1 and 2 yield the Guid, the TeachingMode and the
        /// ReferenceType. mode unboxes without error because it was boxed from a TeachingMode
        /// parameter.
        /// </summary>
        private System.IAsyncResult OnBeginEnableTeaching(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            TeachingMode mode = ((TeachingMode)(inValues[1]));
            ReferenceType objectReference = ((ReferenceType)(inValues[2]));
            return this.BeginEnableTeaching(clientId, mode, objectReference, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call and returns null, because enabling teaching yields no value to pass
        /// on.
        /// </summary>
        private object[] OnEndEnableTeaching(System.IAsyncResult result) {
            this.EndEnableTeaching(result);
            return null;
        }
        
        /// <summary>
        /// Raises EnableTeachingCompleted with the error, cancel flag and user state when at least
        /// one handler is attached; otherwise nothing is reported.
        /// </summary>
        private void OnEnableTeachingCompleted(object state) {
            if ((this.EnableTeachingCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.EnableTeachingCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void EnableTeachingAsync(System.Guid clientId, TeachingMode mode, ReferenceType objectReference) {
            this.EnableTeachingAsync(clientId, mode, objectReference, null);
        }
        
        /// <summary>
        /// Event-based form of EnableTeaching; the three delegates are created once per client
        /// instance and then reused.
        /// </summary>
        public void EnableTeachingAsync(System.Guid clientId, TeachingMode mode, ReferenceType objectReference, object userState) {
            if ((this.onBeginEnableTeachingDelegate == null)) {
                this.onBeginEnableTeachingDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginEnableTeaching);
            }
            if ((this.onEndEnableTeachingDelegate == null)) {
                this.onEndEnableTeachingDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndEnableTeaching);
            }
            if ((this.onEnableTeachingCompletedDelegate == null)) {
                this.onEnableTeachingCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEnableTeachingCompleted);
            }
            // Array order clientId, mode, objectReference must stay in step with the indices read
            // in OnBeginEnableTeaching.
            base.InvokeAsync(this.onBeginEnableTeachingDelegate, new object[] {
                        clientId,
                        mode,
                        objectReference}, this.onEndEnableTeachingDelegate, this.onEnableTeachingCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that sends the ActivityType data for the given client and waits for the
        /// service to finish.
        /// </summary>
        public void ExecuteActivity(System.Guid clientId, ActivityType activityData) {
            base.Channel.ExecuteActivity(clientId, activityData);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginExecuteActivity(System.Guid clientId, ActivityType activityData, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginExecuteActivity(clientId, activityData, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndExecuteActivity(System.IAsyncResult result) {
            base.Channel.EndExecuteActivity(result);
        }
        
        /// <summary>
        /// Unboxes clientId at index 0 and casts activityData at index 1, the order built in
        /// ExecuteActivityAsync1.
        /// </summary>
        private System.IAsyncResult OnBeginExecuteActivity(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            ActivityType activityData = ((ActivityType)(inValues[1]));
            return this.BeginExecuteActivity(clientId, activityData, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the call so any error is raised, and returns null since there is no result to
        /// forward.
        /// </summary>
        private object[] OnEndExecuteActivity(System.IAsyncResult result) {
            this.EndExecuteActivity(result);
            return null;
        }
        
        /// <summary>
        /// Raises ExecuteActivityCompleted with the error, cancel flag and user state when a
        /// handler is attached.
        /// </summary>
        private void OnExecuteActivityCompleted(object state) {
            if ((this.ExecuteActivityCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ExecuteActivityCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// The event-based wrapper for ExecuteActivity is named ExecuteActivityAsync1, but it uses
        /// the ExecuteActivity delegate fields and raises ExecuteActivityCompleted. Callers
        /// therefore subscribe to that event to learn the outcome.
        /// </summary>
        public void ExecuteActivityAsync1(System.Guid clientId, ActivityType activityData) {
            this.ExecuteActivityAsync1(clientId, activityData, null);
        }
        
        /// <summary>
        /// Creates the ExecuteActivity delegates on first use and starts the call through
        /// InvokeAsync.
        /// </summary>
        public void ExecuteActivityAsync1(System.Guid clientId, ActivityType activityData, object userState) {
            if ((this.onBeginExecuteActivityDelegate == null)) {
                this.onBeginExecuteActivityDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginExecuteActivity);
            }
            if ((this.onEndExecuteActivityDelegate == null)) {
                this.onEndExecuteActivityDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndExecuteActivity);
            }
            if ((this.onExecuteActivityCompletedDelegate == null)) {
                this.onExecuteActivityCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExecuteActivityCompleted);
            }
            // The activity data goes at index 1 after the client id, matching
            // OnBeginExecuteActivity.
            base.InvokeAsync(this.onBeginExecuteActivityDelegate, new object[] {
                        clientId,
                        activityData}, this.onEndExecuteActivityDelegate, this.onExecuteActivityCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that sends only the client id; there is no activity or session argument.
        /// </summary>
        public void PauseActivityExecution(System.Guid clientId) {
            base.Channel.PauseActivityExecution(clientId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPauseActivityExecution(System.Guid clientId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPauseActivityExecution(clientId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndPauseActivityExecution(System.IAsyncResult result) {
            base.Channel.EndPauseActivityExecution(result);
        }
        
        /// <summary>
        /// The argument array has a single element, the client id.
        /// </summary>
        private System.IAsyncResult OnBeginPauseActivityExecution(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            return this.BeginPauseActivityExecution(clientId, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the pause call so any error is raised, and returns null because nothing is
        /// returned.
        /// </summary>
        private object[] OnEndPauseActivityExecution(System.IAsyncResult result) {
            this.EndPauseActivityExecution(result);
            return null;
        }
        
        /// <summary>
        /// Reports the pause outcome through PauseActivityExecutionCompleted, or nowhere if no
        /// handler is attached.
        /// </summary>
        private void OnPauseActivityExecutionCompleted(object state) {
            if ((this.PauseActivityExecutionCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.PauseActivityExecutionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PauseActivityExecutionAsync(System.Guid clientId) {
            this.PauseActivityExecutionAsync(clientId, null);
        }
        
        /// <summary>
        /// Event-based pause; the array carries only the client id at index 0.
        /// </summary>
        public void PauseActivityExecutionAsync(System.Guid clientId, object userState) {
            if ((this.onBeginPauseActivityExecutionDelegate == null)) {
                this.onBeginPauseActivityExecutionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginPauseActivityExecution);
            }
            if ((this.onEndPauseActivityExecutionDelegate == null)) {
                this.onEndPauseActivityExecutionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndPauseActivityExecution);
            }
            if ((this.onPauseActivityExecutionCompletedDelegate == null)) {
                this.onPauseActivityExecutionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPauseActivityExecutionCompleted);
            }
            base.InvokeAsync(this.onBeginPauseActivityExecutionDelegate, new object[] {
                        clientId}, this.onEndPauseActivityExecutionDelegate, this.onPauseActivityExecutionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that sends only the client id and waits for the service.
        /// </summary>
        public void ResumeActivityExecution(System.Guid clientId) {
            base.Channel.ResumeActivityExecution(clientId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginResumeActivityExecution(System.Guid clientId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginResumeActivityExecution(clientId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndResumeActivityExecution(System.IAsyncResult result) {
            base.Channel.EndResumeActivityExecution(result);
        }
        
        /// <summary>
        /// Reads the client id from index 0 of the array built in ResumeActivityExecutionAsync.
        /// </summary>
        private System.IAsyncResult OnBeginResumeActivityExecution(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            return this.BeginResumeActivityExecution(clientId, callback, asyncState);
        }
        
        private object[] OnEndResumeActivityExecution(System.IAsyncResult result) {
            this.EndResumeActivityExecution(result);
            return null;
        }
        
        /// <summary>
        /// Reports the resume outcome through ResumeActivityExecutionCompleted when a handler is
        /// attached.
        /// </summary>
        private void OnResumeActivityExecutionCompleted(object state) {
            if ((this.ResumeActivityExecutionCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ResumeActivityExecutionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ResumeActivityExecutionAsync(System.Guid clientId) {
            this.ResumeActivityExecutionAsync(clientId, null);
        }
        
        /// <summary>
        /// Event-based resume, built the same way as the pause call.
        /// </summary>
        public void ResumeActivityExecutionAsync(System.Guid clientId, object userState) {
            if ((this.onBeginResumeActivityExecutionDelegate == null)) {
                this.onBeginResumeActivityExecutionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginResumeActivityExecution);
            }
            if ((this.onEndResumeActivityExecutionDelegate == null)) {
                this.onEndResumeActivityExecutionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndResumeActivityExecution);
            }
            if ((this.onResumeActivityExecutionCompletedDelegate == null)) {
                this.onResumeActivityExecutionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnResumeActivityExecutionCompleted);
            }
            base.InvokeAsync(this.onBeginResumeActivityExecutionDelegate, new object[] {
                        clientId}, this.onEndResumeActivityExecutionDelegate, this.onResumeActivityExecutionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Takes only the client id. AbortActivitySession below also takes a session number.
        /// </summary>
        public void AbortActivity(System.Guid clientId) {
            base.Channel.AbortActivity(clientId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginAbortActivity(System.Guid clientId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAbortActivity(clientId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndAbortActivity(System.IAsyncResult result) {
            base.Channel.EndAbortActivity(result);
        }
        
        /// <summary>
        /// Unboxes the client id from index 0 and starts the abort call.
        /// </summary>
        private System.IAsyncResult OnBeginAbortActivity(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            return this.BeginAbortActivity(clientId, callback, asyncState);
        }
        
        private object[] OnEndAbortActivity(System.IAsyncResult result) {
            this.EndAbortActivity(result);
            return null;
        }
        
        /// <summary>
        /// Reports the abort outcome through AbortActivityCompleted when a handler is attached.
        /// </summary>
        private void OnAbortActivityCompleted(object state) {
            if ((this.AbortActivityCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.AbortActivityCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void AbortActivityAsync(System.Guid clientId) {
            this.AbortActivityAsync(clientId, null);
        }
        
        /// <summary>
        /// Event-based abort; the outcome is visible only through AbortActivityCompleted.
        /// </summary>
        public void AbortActivityAsync(System.Guid clientId, object userState) {
            if ((this.onBeginAbortActivityDelegate == null)) {
                this.onBeginAbortActivityDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginAbortActivity);
            }
            if ((this.onEndAbortActivityDelegate == null)) {
                this.onEndAbortActivityDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndAbortActivity);
            }
            if ((this.onAbortActivityCompletedDelegate == null)) {
                this.onAbortActivityCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAbortActivityCompleted);
            }
            base.InvokeAsync(this.onBeginAbortActivityDelegate, new object[] {
                        clientId}, this.onEndAbortActivityDelegate, this.onAbortActivityCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that sends the client id and a uint session number.
        /// </summary>
        public void AbortActivitySession(System.Guid clientId, uint sessionId) {
            base.Channel.AbortActivitySession(clientId, sessionId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginAbortActivitySession(System.Guid clientId, uint sessionId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAbortActivitySession(clientId, sessionId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndAbortActivitySession(System.IAsyncResult result) {
            base.Channel.EndAbortActivitySession(result);
        }
        
        /// <summary>
        /// sessionId is unboxed as uint. This works because AbortActivitySessionAsync boxes a uint
        /// parameter. Unboxing needs the exact type, so an int placed at index 1 would throw
        /// InvalidCastException even for a value such as 5.
        /// </summary>
        private System.IAsyncResult OnBeginAbortActivitySession(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            uint sessionId = ((uint)(inValues[1]));
            return this.BeginAbortActivitySession(clientId, sessionId, callback, asyncState);
        }
        
        private object[] OnEndAbortActivitySession(System.IAsyncResult result) {
            this.EndAbortActivitySession(result);
            return null;
        }
        
        /// <summary>
        /// Reports the session abort outcome through AbortActivitySessionCompleted when a handler
        /// is attached.
        /// </summary>
        private void OnAbortActivitySessionCompleted(object state) {
            if ((this.AbortActivitySessionCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.AbortActivitySessionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void AbortActivitySessionAsync(System.Guid clientId, uint sessionId) {
            this.AbortActivitySessionAsync(clientId, sessionId, null);
        }
        
        /// <summary>
        /// Event-based session abort; the array is {clientId, sessionId}, the order read by
        /// OnBeginAbortActivitySession.
        /// </summary>
        public void AbortActivitySessionAsync(System.Guid clientId, uint sessionId, object userState) {
            if ((this.onBeginAbortActivitySessionDelegate == null)) {
                this.onBeginAbortActivitySessionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginAbortActivitySession);
            }
            if ((this.onEndAbortActivitySessionDelegate == null)) {
                this.onEndAbortActivitySessionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndAbortActivitySession);
            }
            if ((this.onAbortActivitySessionCompletedDelegate == null)) {
                this.onAbortActivitySessionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAbortActivitySessionCompleted);
            }
            base.InvokeAsync(this.onBeginAbortActivitySessionDelegate, new object[] {
                        clientId,
                        sessionId}, this.onEndAbortActivitySessionDelegate, this.onAbortActivitySessionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface implementation of the contract method. It can be reached only through
        /// a PalPlusMachineWebserviceSoap reference. It passes the SetOperationSetupMode request
        /// wrapper to the channel and returns the SetOperationSetupMode1 response wrapper as is.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetOperationSetupMode1 PalPlusMachineWebserviceSoap.EnterOperationSetupMode(SetOperationSetupMode request) {
            return base.Channel.EnterOperationSetupMode(request);
        }
        
        /// <summary>
        /// Public form that takes just the Guid. It fills a new SetOperationSetupMode with
        /// clientId, calls the explicit member, and drops the response wrapper, so callers see only
        /// success or an exception.
        /// </summary>
        public void EnterOperationSetupMode(System.Guid clientId) {
            SetOperationSetupMode inValue = new SetOperationSetupMode();
            // The cast to the interface is needed because explicitly implemented members cannot be
            // called through the class type.
            inValue.clientId = clientId;
            ((PalPlusMachineWebserviceSoap)(this)).EnterOperationSetupMode(inValue);
        }
        
        /// <summary>
        /// Explicit Begin member that forwards the wrapper request to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginEnterOperationSetupMode(SetOperationSetupMode request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEnterOperationSetupMode(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the same request wrapper as the blocking overload and starts the call through the
        /// explicit interface member.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginEnterOperationSetupMode(System.Guid clientId, System.AsyncCallback callback, object asyncState) {
            SetOperationSetupMode inValue = new SetOperationSetupMode();
            inValue.clientId = clientId;
            return ((PalPlusMachineWebserviceSoap)(this)).BeginEnterOperationSetupMode(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit End member that returns the channel's SetOperationSetupMode1 response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetOperationSetupMode1 PalPlusMachineWebserviceSoap.EndEnterOperationSetupMode(System.IAsyncResult result) {
            return base.Channel.EndEnterOperationSetupMode(result);
        }
        
        /// <summary>
        /// Completes the call through the explicit End member and discards the response wrapper,
        /// matching the void result of the blocking overload.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndEnterOperationSetupMode(System.IAsyncResult result) {
            ((PalPlusMachineWebserviceSoap)(this)).EndEnterOperationSetupMode(result);
        }
        
        /// <summary>
        /// Passes the Guid to the public Begin overload, which builds the request wrapper.
        /// </summary>
        private System.IAsyncResult OnBeginEnterOperationSetupMode(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            return this.BeginEnterOperationSetupMode(clientId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the public End overload discards the response, so no Results reach
        /// the completion event.
        /// </summary>
        private object[] OnEndEnterOperationSetupMode(System.IAsyncResult result) {
            this.EndEnterOperationSetupMode(result);
            return null;
        }
        
        /// <summary>
        /// Reports the setup-mode outcome through EnterOperationSetupModeCompleted when a handler
        /// is attached.
        /// </summary>
        private void OnEnterOperationSetupModeCompleted(object state) {
            if ((this.EnterOperationSetupModeCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.EnterOperationSetupModeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void EnterOperationSetupModeAsync(System.Guid clientId) {
            this.EnterOperationSetupModeAsync(clientId, null);
        }
        
        /// <summary>
        /// Event-based form; only the Guid goes into the array, and the wrapper is built later in
        /// OnBeginEnterOperationSetupMode.
        /// </summary>
        public void EnterOperationSetupModeAsync(System.Guid clientId, object userState) {
            if ((this.onBeginEnterOperationSetupModeDelegate == null)) {
                this.onBeginEnterOperationSetupModeDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginEnterOperationSetupMode);
            }
            if ((this.onEndEnterOperationSetupModeDelegate == null)) {
                this.onEndEnterOperationSetupModeDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndEnterOperationSetupMode);
            }
            if ((this.onEnterOperationSetupModeCompletedDelegate == null)) {
                this.onEnterOperationSetupModeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEnterOperationSetupModeCompleted);
            }
            base.InvokeAsync(this.onBeginEnterOperationSetupModeDelegate, new object[] {
                        clientId}, this.onEndEnterOperationSetupModeDelegate, this.onEnterOperationSetupModeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that sends only the client id; unlike the setup-mode call, this contract
        /// method takes the Guid directly.
        /// </summary>
        public void EnterBackupRestoreMode(System.Guid clientId) {
            base.Channel.EnterBackupRestoreMode(clientId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginEnterBackupRestoreMode(System.Guid clientId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEnterBackupRestoreMode(clientId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndEnterBackupRestoreMode(System.IAsyncResult result) {
            base.Channel.EndEnterBackupRestoreMode(result);
        }
        
        /// <summary>
        /// Reads the client id from index 0 and starts the backup-restore mode call.
        /// </summary>
        private System.IAsyncResult OnBeginEnterBackupRestoreMode(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            return this.BeginEnterBackupRestoreMode(clientId, callback, asyncState);
        }
        
        private object[] OnEndEnterBackupRestoreMode(System.IAsyncResult result) {
            this.EndEnterBackupRestoreMode(result);
            return null;
        }
        
        /// <summary>
        /// Reports the backup-restore outcome through EnterBackupRestoreModeCompleted when a
        /// handler is attached.
        /// </summary>
        private void OnEnterBackupRestoreModeCompleted(object state) {
            if ((this.EnterBackupRestoreModeCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.EnterBackupRestoreModeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void EnterBackupRestoreModeAsync(System.Guid clientId) {
            this.EnterBackupRestoreModeAsync(clientId, null);
        }
        
        /// <summary>
        /// Event-based backup-restore request using the shared lazy delegate pattern.
        /// </summary>
        public void EnterBackupRestoreModeAsync(System.Guid clientId, object userState) {
            if ((this.onBeginEnterBackupRestoreModeDelegate == null)) {
                this.onBeginEnterBackupRestoreModeDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginEnterBackupRestoreMode);
            }
            if ((this.onEndEnterBackupRestoreModeDelegate == null)) {
                this.onEndEnterBackupRestoreModeDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndEnterBackupRestoreMode);
            }
            if ((this.onEnterBackupRestoreModeCompletedDelegate == null)) {
                this.onEnterBackupRestoreModeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEnterBackupRestoreModeCompleted);
            }
            base.InvokeAsync(this.onBeginEnterBackupRestoreModeDelegate, new object[] {
                        clientId}, this.onEndEnterBackupRestoreModeDelegate, this.onEnterBackupRestoreModeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that sends only the client id and waits for the service.
        /// </summary>
        public void SetExclusiveAccess(System.Guid clientId) {
            base.Channel.SetExclusiveAccess(clientId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetExclusiveAccess(System.Guid clientId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetExclusiveAccess(clientId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetExclusiveAccess(System.IAsyncResult result) {
            base.Channel.EndSetExclusiveAccess(result);
        }
        
        /// <summary>
        /// Adapter for InvokeAsync that unboxes the client id from index 0 and starts
        /// SetExclusiveAccess.
        /// </summary>
        private System.IAsyncResult OnBeginSetExclusiveAccess(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            return this.BeginSetExclusiveAccess(clientId, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call so any error is raised, and returns null because the operation has no
        /// result.
        /// </summary>
        private object[] OnEndSetExclusiveAccess(System.IAsyncResult result) {
            this.EndSetExclusiveAccess(result);
            return null;
        }
    }
}
