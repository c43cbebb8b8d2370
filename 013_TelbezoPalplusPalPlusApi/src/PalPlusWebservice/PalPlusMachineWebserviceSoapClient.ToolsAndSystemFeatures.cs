/*
 * Wraps a group of machine web service operations in three call styles: tool EEPROM access,
 * collision avoidance, the terminal-operation flag, lookup by Guid, renaming, unavailable tools,
 * and suspending or resuming system features. Synchronous methods forward straight to base.Channel
 * and block until the reply arrives. The Begin/End pairs pass the asynchronous-programming-model
 * calls through unchanged. The event-based XAsync overloads that take a user state cache three
 * delegates on first use and hand them, with a positional argument array, to
 * ClientBase.InvokeAsync. InvokeAsync then runs the OnBegin helper, which unpacks the array by
 * position, and the OnEnd helper, which boxes any result. Last it posts the OnCompleted helper,
 * which raises the matching event, so the packing order in XAsync and the unpacking order in
 * OnBegin must stay in step.
 */
namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice {
    using System;
    using System.Security.Cryptography;
    using System.Security.Permissions;
    using System.CodeDom.Compiler;
    using System.ServiceModel;
    using System.ComponentModel;
    using System.ServiceModel.Channels;
    using System.Xml.Serialization;
    
    
    internal partial class PalPlusMachineWebserviceSoapClient : System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>, PalPlusMachineWebserviceSoap {
        /// <summary>
        /// InvokeAsync posts this completion callback through the synchronization context it
        /// captured when EnableToolEepromAccessAsync was called, so under a UI context the handlers
        /// run on that thread. The operation returns nothing, so only the error, the cancellation
        /// flag and the user state are passed on, in a plain AsyncCompletedEventArgs.
        /// </summary>
        private void OnEnableToolEepromAccessCompleted(object state) {
            // With no subscriber the outcome is dropped, including any error. Nothing is thrown,
            // so a failed call goes unnoticed unless someone listens.
            if ((this.EnableToolEepromAccessCompleted != null)) {
                // The cast holds because ClientBase hands its own InvokeAsyncCompletedEventArgs as
                // the state whenever this method runs as the InvokeAsync completion callback.
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.EnableToolEepromAccessCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null user state, so handlers cannot use UserState to tell overlapping calls of
        /// this operation apart.
        /// </summary>
        public void EnableToolEepromAccessAsync(ReferenceType robotArm) {
            this.EnableToolEepromAccessAsync(robotArm, null);
        }
        
        /// <summary>
        /// Returns at once. The outcome arrives through EnableToolEepromAccessCompleted, and a
        /// failure shows up in that event's Error instead of being thrown to this caller.
        /// </summary>
        public void EnableToolEepromAccessAsync(ReferenceType robotArm, object userState) {
            // The three delegates are created only while their fields are null and are then
            // reused, so repeated calls do not allocate new delegate instances.
            if ((this.onBeginEnableToolEepromAccessDelegate == null)) {
                this.onBeginEnableToolEepromAccessDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginEnableToolEepromAccess);
            }
            if ((this.onEndEnableToolEepromAccessDelegate == null)) {
                this.onEndEnableToolEepromAccessDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndEnableToolEepromAccess);
            }
            if ((this.onEnableToolEepromAccessCompletedDelegate == null)) {
                this.onEnableToolEepromAccessCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEnableToolEepromAccessCompleted);
            }
            // robotArm goes into a one-element array that InvokeAsync passes to the begin
            // delegate. userState comes back unchanged as UserState in the completion arguments.
            base.InvokeAsync(this.onBeginEnableToolEepromAccessDelegate, new object[] {
                        robotArm}, this.onEndEnableToolEepromAccessDelegate, this.onEnableToolEepromAccessCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocks until the service replies. base.Channel sets up the channel on first use, and
        /// service faults or communication failures surface as exceptions from this call.
        /// </summary>
        public void DisableToolEepromAccess(ReferenceType robotArm) {
            base.Channel.DisableToolEepromAccess(robotArm);
        }
        
        /// <summary>
        /// The Advanced attribute hides this from IntelliSense. It is the raw begin step that
        /// OnBeginDisableToolEepromAccess calls for the event-based path, and the callback and
        /// asyncState go to the channel untouched.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDisableToolEepromAccess(ReferenceType robotArm, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDisableToolEepromAccess(robotArm, callback, asyncState);
        }
        
        /// <summary>
        /// Needs the IAsyncResult returned by BeginDisableToolEepromAccess. It waits if the call
        /// has not finished yet, and it rethrows any failure of the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndDisableToolEepromAccess(System.IAsyncResult result) {
            base.Channel.EndDisableToolEepromAccess(result);
        }
        
        /// <summary>
        /// Adapts InvokeAsync's generic begin signature. inValues[0] holds the robotArm that
        /// DisableToolEepromAccessAsync packed, and it is cast back to ReferenceType here.
        /// </summary>
        private System.IAsyncResult OnBeginDisableToolEepromAccess(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReferenceType robotArm = ((ReferenceType)(inValues[0]));
            return this.BeginDisableToolEepromAccess(robotArm, callback, asyncState);
        }
        
        /// <summary>
        /// Calling the End method makes the call's fault visible. InvokeAsync catches an exception
        /// thrown here and reports it as Error in the completion arguments.
        /// </summary>
        private object[] OnEndDisableToolEepromAccess(System.IAsyncResult result) {
            this.EndDisableToolEepromAccess(result);
            // Returns null because the operation has no return value. The completed event
            // therefore carries AsyncCompletedEventArgs, which has no Results.
            return null;
        }
        
        /// <summary>
        /// Runs on the captured context once the call has ended. It copies only error, cancellation
        /// and user state because OnEndDisableToolEepromAccess produced no results.
        /// </summary>
        private void OnDisableToolEepromAccessCompleted(object state) {
            if ((this.DisableToolEepromAccessCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.DisableToolEepromAccessCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Delegates with a null user state.
        /// </summary>
        public void DisableToolEepromAccessAsync(ReferenceType robotArm) {
            this.DisableToolEepromAccessAsync(robotArm, null);
        }
        
        /// <summary>
        /// Uses the same sequence as EnableToolEepromAccessAsync: create and cache the begin, end
        /// and completion delegates, then start InvokeAsync.
        /// </summary>
        public void DisableToolEepromAccessAsync(ReferenceType robotArm, object userState) {
            if ((this.onBeginDisableToolEepromAccessDelegate == null)) {
                this.onBeginDisableToolEepromAccessDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginDisableToolEepromAccess);
            }
            if ((this.onEndDisableToolEepromAccessDelegate == null)) {
                this.onEndDisableToolEepromAccessDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndDisableToolEepromAccess);
            }
            if ((this.onDisableToolEepromAccessCompletedDelegate == null)) {
                this.onDisableToolEepromAccessCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDisableToolEepromAccessCompleted);
            }
            // Worked trace: DisableToolEepromAccessAsync(arm, token) builds inValues {arm}.
            // OnBeginDisableToolEepromAccess casts inValues[0] back to arm and
            // OnEndDisableToolEepromAccess returns null. DisableToolEepromAccessCompleted then
            // fires with UserState token.
            base.InvokeAsync(this.onBeginDisableToolEepromAccessDelegate, new object[] {
                        robotArm}, this.onEndDisableToolEepromAccessDelegate, this.onDisableToolEepromAccessCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Returns the service's bool reply directly. The call blocks, and failures are thrown as
        /// exceptions.
        /// </summary>
        public bool IsToolEepromAccessEnabled(ReferenceType robotArm) {
            return base.Channel.IsToolEepromAccessEnabled(robotArm);
        }
        
        /// <summary>
        /// Passes the begin call straight to the channel. OnBeginIsToolEepromAccessEnabled uses it
        /// for the event-based path.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginIsToolEepromAccessEnabled(ReferenceType robotArm, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginIsToolEepromAccessEnabled(robotArm, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the bool once the call has finished and rethrows any failure of the call. It
        /// must receive the IAsyncResult from BeginIsToolEepromAccessEnabled.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndIsToolEepromAccessEnabled(System.IAsyncResult result) {
            return base.Channel.EndIsToolEepromAccessEnabled(result);
        }
        
        /// <summary>
        /// Reads the single packed argument from index 0, where IsToolEepromAccessEnabledAsync
        /// placed it.
        /// </summary>
        private System.IAsyncResult OnBeginIsToolEepromAccessEnabled(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReferenceType robotArm = ((ReferenceType)(inValues[0]));
            return this.BeginIsToolEepromAccessEnabled(robotArm, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the bool into a one-element array. That array becomes e.Results in the completion
        /// arguments.
        /// </summary>
        private object[] OnEndIsToolEepromAccessEnabled(System.IAsyncResult result) {
            bool retVal = this.EndIsToolEepromAccessEnabled(result);
            // Example: a reply of true yields Results {true}, and
            // IsToolEepromAccessEnabledCompletedEventArgs receives that array.
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Unlike the void operations, this builds the operation-specific arguments type and passes
        /// e.Results, so the bool reaches the handler along with error, cancellation and user
        /// state.
        /// </summary>
        private void OnIsToolEepromAccessEnabledCompleted(object state) {
            if ((this.IsToolEepromAccessEnabledCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.IsToolEepromAccessEnabledCompleted(this, new IsToolEepromAccessEnabledCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Delegates with a null user state.
        /// </summary>
        public void IsToolEepromAccessEnabledAsync(ReferenceType robotArm) {
            this.IsToolEepromAccessEnabledAsync(robotArm, null);
        }
        
        /// <summary>
        /// Example: IsToolEepromAccessEnabledAsync(arm, 5) packs {arm}. A true reply comes out of
        /// OnEndIsToolEepromAccessEnabled as {true} and reaches IsToolEepromAccessEnabledCompleted
        /// with UserState 5.
        /// </summary>
        public void IsToolEepromAccessEnabledAsync(ReferenceType robotArm, object userState) {
            if ((this.onBeginIsToolEepromAccessEnabledDelegate == null)) {
                this.onBeginIsToolEepromAccessEnabledDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginIsToolEepromAccessEnabled);
            }
            if ((this.onEndIsToolEepromAccessEnabledDelegate == null)) {
                this.onEndIsToolEepromAccessEnabledDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndIsToolEepromAccessEnabled);
            }
            if ((this.onIsToolEepromAccessEnabledCompletedDelegate == null)) {
                this.onIsToolEepromAccessEnabledCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsToolEepromAccessEnabledCompleted);
            }
            base.InvokeAsync(this.onBeginIsToolEepromAccessEnabledDelegate, new object[] {
                        robotArm}, this.onEndIsToolEepromAccessEnabledDelegate, this.onIsToolEepromAccessEnabledCompletedDelegate, userState);
        }
        
        /// <summary>
        /// One method covers both states: true and false are forwarded alike, and the call blocks
        /// until the service acknowledges.
        /// </summary>
        public void EnableCollisionAvoidance(bool enable) {
            base.Channel.EnableCollisionAvoidance(enable);
        }
        
        /// <summary>
        /// Passes the begin call through to the channel. The callback and asyncState are untouched.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginEnableCollisionAvoidance(bool enable, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEnableCollisionAvoidance(enable, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call started by BeginEnableCollisionAvoidance and rethrows its failure, if
        /// any.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndEnableCollisionAvoidance(System.IAsyncResult result) {
            base.Channel.EndEnableCollisionAvoidance(result);
        }
        
        /// <summary>
        /// The bool travelled boxed in the object array. Unboxing needs the exact type, which holds
        /// because EnableCollisionAvoidanceAsync packs its own bool parameter.
        /// </summary>
        private System.IAsyncResult OnBeginEnableCollisionAvoidance(object[] inValues, System.AsyncCallback callback, object asyncState) {
            bool enable = ((bool)(inValues[0]));
            return this.BeginEnableCollisionAvoidance(enable, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because there is no result to pass on. The completion event uses
        /// AsyncCompletedEventArgs.
        /// </summary>
        private object[] OnEndEnableCollisionAvoidance(System.IAsyncResult result) {
            this.EndEnableCollisionAvoidance(result);
            return null;
        }
        
        /// <summary>
        /// Raises EnableCollisionAvoidanceCompleted only if a handler is attached. Otherwise errors
        /// from the call are lost.
        /// </summary>
        private void OnEnableCollisionAvoidanceCompleted(object state) {
            if ((this.EnableCollisionAvoidanceCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.EnableCollisionAvoidanceCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Delegates with a null user state.
        /// </summary>
        public void EnableCollisionAvoidanceAsync(bool enable) {
            this.EnableCollisionAvoidanceAsync(enable, null);
        }
        
        /// <summary>
        /// Caches the delegates on first use, then starts the call. The bool is boxed when it is
        /// placed in the argument array below.
        /// </summary>
        public void EnableCollisionAvoidanceAsync(bool enable, object userState) {
            if ((this.onBeginEnableCollisionAvoidanceDelegate == null)) {
                this.onBeginEnableCollisionAvoidanceDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginEnableCollisionAvoidance);
            }
            if ((this.onEndEnableCollisionAvoidanceDelegate == null)) {
                this.onEndEnableCollisionAvoidanceDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndEnableCollisionAvoidance);
            }
            if ((this.onEnableCollisionAvoidanceCompletedDelegate == null)) {
                this.onEnableCollisionAvoidanceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEnableCollisionAvoidanceCompleted);
            }
            // Example: EnableCollisionAvoidanceAsync(false, s) packs {false}.
            // OnBeginEnableCollisionAvoidance unboxes false, and the event later reports UserState
            // s.
            base.InvokeAsync(this.onBeginEnableCollisionAvoidanceDelegate, new object[] {
                        enable}, this.onEndEnableCollisionAvoidanceDelegate, this.onEnableCollisionAvoidanceCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the flag and blocks until the service acknowledges it. Nothing is returned, and
        /// failures are thrown.
        /// </summary>
        public void SetIsTerminalOperation(bool isTerminalOperation) {
            base.Channel.SetIsTerminalOperation(isTerminalOperation);
        }
        
        /// <summary>
        /// Passes the begin call through to the channel unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetIsTerminalOperation(bool isTerminalOperation, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetIsTerminalOperation(isTerminalOperation, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call from BeginSetIsTerminalOperation and rethrows any failure of it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetIsTerminalOperation(System.IAsyncResult result) {
            base.Channel.EndSetIsTerminalOperation(result);
        }
        
        /// <summary>
        /// Reads the flag back from index 0 as a bool, matching how SetIsTerminalOperationAsync
        /// packed it.
        /// </summary>
        private System.IAsyncResult OnBeginSetIsTerminalOperation(object[] inValues, System.AsyncCallback callback, object asyncState) {
            bool isTerminalOperation = ((bool)(inValues[0]));
            return this.BeginSetIsTerminalOperation(isTerminalOperation, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the operation returns nothing, so there are no Results for the
        /// event.
        /// </summary>
        private object[] OnEndSetIsTerminalOperation(System.IAsyncResult result) {
            this.EndSetIsTerminalOperation(result);
            return null;
        }
        
        /// <summary>
        /// Copies error, cancellation and user state to SetIsTerminalOperationCompleted when a
        /// handler is attached.
        /// </summary>
        private void OnSetIsTerminalOperationCompleted(object state) {
            if ((this.SetIsTerminalOperationCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetIsTerminalOperationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Delegates with a null user state.
        /// </summary>
        public void SetIsTerminalOperationAsync(bool isTerminalOperation) {
            this.SetIsTerminalOperationAsync(isTerminalOperation, null);
        }
        
        /// <summary>
        /// Uses the same cache-then-InvokeAsync sequence as the other event-based operations, with
        /// the flag as the only argument.
        /// </summary>
        public void SetIsTerminalOperationAsync(bool isTerminalOperation, object userState) {
            if ((this.onBeginSetIsTerminalOperationDelegate == null)) {
                this.onBeginSetIsTerminalOperationDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginSetIsTerminalOperation);
            }
            if ((this.onEndSetIsTerminalOperationDelegate == null)) {
                this.onEndSetIsTerminalOperationDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndSetIsTerminalOperation);
            }
            if ((this.onSetIsTerminalOperationCompletedDelegate == null)) {
                this.onSetIsTerminalOperationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetIsTerminalOperationCompleted);
            }
            base.InvokeAsync(this.onBeginSetIsTerminalOperationDelegate, new object[] {
                        isTerminalOperation}, this.onEndSetIsTerminalOperationDelegate, this.onSetIsTerminalOperationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Looks up an object by Guid. parameterFragment is passed along unchanged, and the client
        /// does no local checks on objectId before the blocking call.
        /// </summary>
        public MachineObjectType GetMachineObjectByGuid(System.Guid objectId, ParameterFragment parameterFragment) {
            return base.Channel.GetMachineObjectByGuid(objectId, parameterFragment);
        }
        
        /// <summary>
        /// Passes both arguments and the callback to the channel in the same order as the
        /// synchronous call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetMachineObjectByGuid(System.Guid objectId, ParameterFragment parameterFragment, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMachineObjectByGuid(objectId, parameterFragment, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the MachineObjectType from the finished call or rethrows its failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public MachineObjectType EndGetMachineObjectByGuid(System.IAsyncResult result) {
            return base.Channel.EndGetMachineObjectByGuid(result);
        }
        
        /// <summary>
        /// Two arguments are packed here: objectId at index 0 and parameterFragment at index 1,
        /// matching GetMachineObjectByGuidAsync. Swapping the positions on either side would make
        /// these casts throw.
        /// </summary>
        private System.IAsyncResult OnBeginGetMachineObjectByGuid(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid objectId = ((System.Guid)(inValues[0]));
            ParameterFragment parameterFragment = ((ParameterFragment)(inValues[1]));
            return this.BeginGetMachineObjectByGuid(objectId, parameterFragment, callback, asyncState);
        }
        
        /// <summary>
        /// The looked-up object becomes Results[0] for GetMachineObjectByGuidCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetMachineObjectByGuid(System.IAsyncResult result) {
            MachineObjectType retVal = this.EndGetMachineObjectByGuid(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Passes e.Results so the handler can reach the returned object, together with any error
        /// and the user state.
        /// </summary>
        private void OnGetMachineObjectByGuidCompleted(object state) {
            if ((this.GetMachineObjectByGuidCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetMachineObjectByGuidCompleted(this, new GetMachineObjectByGuidCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Delegates with a null user state.
        /// </summary>
        public void GetMachineObjectByGuidAsync(System.Guid objectId, ParameterFragment parameterFragment) {
            this.GetMachineObjectByGuidAsync(objectId, parameterFragment, null);
        }
        
        /// <summary>
        /// Example: GetMachineObjectByGuidAsync(g, p, s) builds {g, p}.
        /// OnBeginGetMachineObjectByGuid reads g from slot 0 and p from slot 1. The event then
        /// carries the returned object in its results and s as UserState.
        /// </summary>
        public void GetMachineObjectByGuidAsync(System.Guid objectId, ParameterFragment parameterFragment, object userState) {
            if ((this.onBeginGetMachineObjectByGuidDelegate == null)) {
                this.onBeginGetMachineObjectByGuidDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginGetMachineObjectByGuid);
            }
            if ((this.onEndGetMachineObjectByGuidDelegate == null)) {
                this.onEndGetMachineObjectByGuidDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndGetMachineObjectByGuid);
            }
            if ((this.onGetMachineObjectByGuidCompletedDelegate == null)) {
                this.onGetMachineObjectByGuidCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMachineObjectByGuidCompleted);
            }
            // The array order here is the contract with OnBeginGetMachineObjectByGuid. Keep both
            // in step if a parameter is added or reordered.
            base.InvokeAsync(this.onBeginGetMachineObjectByGuidDelegate, new object[] {
                        objectId,
                        parameterFragment}, this.onEndGetMachineObjectByGuidDelegate, this.onGetMachineObjectByGuidCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Asks the service for a bool about the referenced object. Nothing in this client calls it
        /// before RenameMachineObject, so any check-then-rename order is up to the caller.
        /// </summary>
        public bool CanRename(ReferenceType machineObject) {
            return base.Channel.CanRename(machineObject);
        }
        
        /// <summary>
        /// Passes the begin call through to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCanRename(ReferenceType machineObject, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCanRename(machineObject, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the bool from the finished call or rethrows its failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndCanRename(System.IAsyncResult result) {
            return base.Channel.EndCanRename(result);
        }
        
        /// <summary>
        /// Reads the reference from index 0, as CanRenameAsync packed it.
        /// </summary>
        private System.IAsyncResult OnBeginCanRename(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReferenceType machineObject = ((ReferenceType)(inValues[0]));
            return this.BeginCanRename(machineObject, callback, asyncState);
        }
        
        /// <summary>
        /// The bool becomes Results[0] for CanRenameCompletedEventArgs.
        /// </summary>
        private object[] OnEndCanRename(System.IAsyncResult result) {
            bool retVal = this.EndCanRename(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Passes e.Results on so handlers receive the bool together with error, cancellation and
        /// user state.
        /// </summary>
        private void OnCanRenameCompleted(object state) {
            if ((this.CanRenameCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CanRenameCompleted(this, new CanRenameCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Delegates with a null user state.
        /// </summary>
        public void CanRenameAsync(ReferenceType machineObject) {
            this.CanRenameAsync(machineObject, null);
        }
        
        /// <summary>
        /// Caches the three delegates on first use, then starts the call with a one-element
        /// argument array.
        /// </summary>
        public void CanRenameAsync(ReferenceType machineObject, object userState) {
            if ((this.onBeginCanRenameDelegate == null)) {
                this.onBeginCanRenameDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginCanRename);
            }
            if ((this.onEndCanRenameDelegate == null)) {
                this.onEndCanRenameDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndCanRename);
            }
            if ((this.onCanRenameCompletedDelegate == null)) {
                this.onCanRenameCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCanRenameCompleted);
            }
            base.InvokeAsync(this.onBeginCanRenameDelegate, new object[] {
                        machineObject}, this.onEndCanRenameDelegate, this.onCanRenameCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the reference and newName as given, with no local check on newName being null or
        /// empty. The bool reply is returned unchanged, and the call blocks.
        /// </summary>
        public bool RenameMachineObject(ReferenceType machineObject, string newName) {
            return base.Channel.RenameMachineObject(machineObject, newName);
        }
        
        /// <summary>
        /// Passes both arguments through to the channel, in the same order as the synchronous form.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRenameMachineObject(ReferenceType machineObject, string newName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRenameMachineObject(machineObject, newName, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the bool from the finished rename call or rethrows its failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndRenameMachineObject(System.IAsyncResult result) {
            return base.Channel.EndRenameMachineObject(result);
        }
        
        /// <summary>
        /// Unpacks the reference from index 0 and the name from index 1. This order must match the
        /// array built in RenameMachineObjectAsync.
        /// </summary>
        private System.IAsyncResult OnBeginRenameMachineObject(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReferenceType machineObject = ((ReferenceType)(inValues[0]));
            string newName = ((string)(inValues[1]));
            return this.BeginRenameMachineObject(machineObject, newName, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the bool as Results[0] for RenameMachineObjectCompletedEventArgs.
        /// </summary>
        private object[] OnEndRenameMachineObject(System.IAsyncResult result) {
            bool retVal = this.EndRenameMachineObject(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises the event with the results only when a handler is attached.
        /// </summary>
        private void OnRenameMachineObjectCompleted(object state) {
            if ((this.RenameMachineObjectCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.RenameMachineObjectCompleted(this, new RenameMachineObjectCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Delegates with a null user state.
        /// </summary>
        public void RenameMachineObjectAsync(ReferenceType machineObject, string newName) {
            this.RenameMachineObjectAsync(machineObject, newName, null);
        }
        
        /// <summary>
        /// Example: RenameMachineObjectAsync(obj, "A", s) packs {obj, "A"}. The begin helper reads
        /// them back in that order, and the reply arrives in RenameMachineObjectCompleted with
        /// UserState s.
        /// </summary>
        public void RenameMachineObjectAsync(ReferenceType machineObject, string newName, object userState) {
            if ((this.onBeginRenameMachineObjectDelegate == null)) {
                this.onBeginRenameMachineObjectDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginRenameMachineObject);
            }
            if ((this.onEndRenameMachineObjectDelegate == null)) {
                this.onEndRenameMachineObjectDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndRenameMachineObject);
            }
            if ((this.onRenameMachineObjectCompletedDelegate == null)) {
                this.onRenameMachineObjectCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRenameMachineObjectCompleted);
            }
            base.InvokeAsync(this.onBeginRenameMachineObjectDelegate, new object[] {
                        machineObject,
                        newName}, this.onEndRenameMachineObjectDelegate, this.onRenameMachineObjectCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface member that works on the wrapped message types. Because it is
        /// explicit, it can only be reached through a PalPlusMachineWebserviceSoap reference, which
        /// is why the public overloads below cast this.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetUnavailableToolsResponse PalPlusMachineWebserviceSoap.GetUnavailableTools(GetUnavailableToolsRequest request) {
            return base.Channel.GetUnavailableTools(request);
        }
        
        /// <summary>
        /// Unwrapped public form: builds an empty request because the operation takes no arguments,
        /// then returns the GetUnavailableToolsResult array from the response.
        /// </summary>
        public ReferenceType[] GetUnavailableTools() {
            GetUnavailableToolsRequest inValue = new GetUnavailableToolsRequest();
            // The cast selects the explicit implementation above. Without it the call would not
            // compile, since explicit members are not visible through the class type.
            GetUnavailableToolsResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).GetUnavailableTools(inValue);
            // Returns the array exactly as the response holds it. No null or empty handling
            // happens here.
            return retVal.GetUnavailableToolsResult;
        }
        
        /// <summary>
        /// Explicit message-level begin call. It only forwards the request to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetUnavailableTools(GetUnavailableToolsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUnavailableTools(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the empty request itself, so callers need only a callback and state. It reaches
        /// the explicit begin member through the interface cast.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetUnavailableTools(System.AsyncCallback callback, object asyncState) {
            GetUnavailableToolsRequest inValue = new GetUnavailableToolsRequest();
            return ((PalPlusMachineWebserviceSoap)(this)).BeginGetUnavailableTools(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit message-level end call, returning the response wrapper.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetUnavailableToolsResponse PalPlusMachineWebserviceSoap.EndGetUnavailableTools(System.IAsyncResult result) {
            return base.Channel.EndGetUnavailableTools(result);
        }
        
        /// <summary>
        /// Finishes the call through the explicit member and unwraps the response to the plain
        /// ReferenceType array. Any failure of the call is rethrown from the cast call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ReferenceType[] EndGetUnavailableTools(System.IAsyncResult result) {
            GetUnavailableToolsResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).EndGetUnavailableTools(result);
            return retVal.GetUnavailableToolsResult;
        }
        
        /// <summary>
        /// inValues is ignored because GetUnavailableToolsAsync passes null for it; there are no
        /// arguments to unpack.
        /// </summary>
        private System.IAsyncResult OnBeginGetUnavailableTools(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetUnavailableTools(callback, asyncState);
        }
        
        /// <summary>
        /// The ReferenceType array becomes Results[0] for GetUnavailableToolsCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetUnavailableTools(System.IAsyncResult result) {
            ReferenceType[] retVal = this.EndGetUnavailableTools(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Passes e.Results on so the tool array reaches handlers.
        /// </summary>
        private void OnGetUnavailableToolsCompleted(object state) {
            if ((this.GetUnavailableToolsCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetUnavailableToolsCompleted(this, new GetUnavailableToolsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Delegates with a null user state.
        /// </summary>
        public void GetUnavailableToolsAsync() {
            this.GetUnavailableToolsAsync(null);
        }
        
        /// <summary>
        /// Caches the delegates on first use like the other operations. There is no argument array
        /// to build.
        /// </summary>
        public void GetUnavailableToolsAsync(object userState) {
            if ((this.onBeginGetUnavailableToolsDelegate == null)) {
                this.onBeginGetUnavailableToolsDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginGetUnavailableTools);
            }
            if ((this.onEndGetUnavailableToolsDelegate == null)) {
                this.onEndGetUnavailableToolsDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndGetUnavailableTools);
            }
            if ((this.onGetUnavailableToolsCompletedDelegate == null)) {
                this.onGetUnavailableToolsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUnavailableToolsCompleted);
            }
            // null stands in for the argument array. This matches OnBeginGetUnavailableTools,
            // which never reads it.
            base.InvokeAsync(this.onBeginGetUnavailableToolsDelegate, null, this.onEndGetUnavailableToolsDelegate, this.onGetUnavailableToolsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards a session id and a SystemFeature value, blocking until acknowledged. Nothing in
        /// these methods tracks what was suspended, so matching it with ResumeSystemFeatures for
        /// the same session is the caller's job.
        /// </summary>
        public void SuspendSystemFeatures(uint sessionId, SystemFeature systemFeatures) {
            base.Channel.SuspendSystemFeatures(sessionId, systemFeatures);
        }
        
        /// <summary>
        /// Passes both arguments and the callback through to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSuspendSystemFeatures(uint sessionId, SystemFeature systemFeatures, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSuspendSystemFeatures(sessionId, systemFeatures, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the suspend call or rethrows its failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSuspendSystemFeatures(System.IAsyncResult result) {
            base.Channel.EndSuspendSystemFeatures(result);
        }
        
        /// <summary>
        /// The boxed sessionId must be unboxed as uint exactly. That works because
        /// SuspendSystemFeaturesAsync packs its uint parameter; a boxed int would fail this cast.
        /// </summary>
        private System.IAsyncResult OnBeginSuspendSystemFeatures(object[] inValues, System.AsyncCallback callback, object asyncState) {
            uint sessionId = ((uint)(inValues[0]));
            SystemFeature systemFeatures = ((SystemFeature)(inValues[1]));
            return this.BeginSuspendSystemFeatures(sessionId, systemFeatures, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the operation returns nothing.
        /// </summary>
        private object[] OnEndSuspendSystemFeatures(System.IAsyncResult result) {
            this.EndSuspendSystemFeatures(result);
            return null;
        }
        
        /// <summary>
        /// Raises SuspendSystemFeaturesCompleted with error, cancellation and user state when a
        /// handler is attached.
        /// </summary>
        private void OnSuspendSystemFeaturesCompleted(object state) {
            if ((this.SuspendSystemFeaturesCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SuspendSystemFeaturesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Delegates with a null user state.
        /// </summary>
        public void SuspendSystemFeaturesAsync(uint sessionId, SystemFeature systemFeatures) {
            this.SuspendSystemFeaturesAsync(sessionId, systemFeatures, null);
        }
        
        /// <summary>
        /// Example: SuspendSystemFeaturesAsync(7, f, s) packs {7u, f}. OnBeginSuspendSystemFeatures
        /// reads 7u from index 0 and f from index 1, and the event later reports UserState s.
        /// </summary>
        public void SuspendSystemFeaturesAsync(uint sessionId, SystemFeature systemFeatures, object userState) {
            if ((this.onBeginSuspendSystemFeaturesDelegate == null)) {
                this.onBeginSuspendSystemFeaturesDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginSuspendSystemFeatures);
            }
            if ((this.onEndSuspendSystemFeaturesDelegate == null)) {
                this.onEndSuspendSystemFeaturesDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndSuspendSystemFeatures);
            }
            if ((this.onSuspendSystemFeaturesCompletedDelegate == null)) {
                this.onSuspendSystemFeaturesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSuspendSystemFeaturesCompleted);
            }
            // Session id first, features second; OnBeginSuspendSystemFeatures relies on this
            // order.
            base.InvokeAsync(this.onBeginSuspendSystemFeaturesDelegate, new object[] {
                        sessionId,
                        systemFeatures}, this.onEndSuspendSystemFeaturesDelegate, this.onSuspendSystemFeaturesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Mirrors SuspendSystemFeatures with the same argument pair and blocks until the service
        /// acknowledges.
        /// </summary>
        public void ResumeSystemFeatures(uint sessionId, SystemFeature systemFeatures) {
            base.Channel.ResumeSystemFeatures(sessionId, systemFeatures);
        }
        
        /// <summary>
        /// Passes the begin call through to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginResumeSystemFeatures(uint sessionId, SystemFeature systemFeatures, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginResumeSystemFeatures(sessionId, systemFeatures, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the resume call or rethrows its failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndResumeSystemFeatures(System.IAsyncResult result) {
            base.Channel.EndResumeSystemFeatures(result);
        }
        
        /// <summary>
        /// Unpacks sessionId as uint from index 0 and the features from index 1. This is the same
        /// layout as the suspend path.
        /// </summary>
        private System.IAsyncResult OnBeginResumeSystemFeatures(object[] inValues, System.AsyncCallback callback, object asyncState) {
            uint sessionId = ((uint)(inValues[0]));
            SystemFeature systemFeatures = ((SystemFeature)(inValues[1]));
            return this.BeginResumeSystemFeatures(sessionId, systemFeatures, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because there are no results to report.
        /// </summary>
        private object[] OnEndResumeSystemFeatures(System.IAsyncResult result) {
            this.EndResumeSystemFeatures(result);
            return null;
        }
        
        /// <summary>
        /// Copies error, cancellation and user state to ResumeSystemFeaturesCompleted when a
        /// handler is attached.
        /// </summary>
        private void OnResumeSystemFeaturesCompleted(object state) {
            if ((this.ResumeSystemFeaturesCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ResumeSystemFeaturesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Delegates to the overload taking a user state, passing null.
        /// </summary>
        public void ResumeSystemFeaturesAsync(uint sessionId, SystemFeature systemFeatures) {
            this.ResumeSystemFeaturesAsync(sessionId, systemFeatures, null);
        }
    }
}
