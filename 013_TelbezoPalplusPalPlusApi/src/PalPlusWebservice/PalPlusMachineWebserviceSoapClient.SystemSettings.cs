/*
 * Forwards each operation of the PalPlusMachineWebserviceSoap contract to the WCF channel held by
 * ClientBase, in three call styles: a blocking method, a Begin/End pair following the IAsyncResult
 * pattern, and an event-based XxxAsync method. The event-based path runs through
 * ClientBase.InvokeAsync. XxxAsync lazily caches three delegates in instance fields and hands
 * InvokeAsync the arguments packed into an object array. The OnBegin delegate unpacks that array
 * and calls Begin, the OnEnd delegate calls End and wraps any return value in an object array, and
 * OnXxxCompleted raises the XxxCompleted event. The argument order packed by each XxxAsync must
 * match the indices its OnBegin reads, and operations without a return value report only error,
 * cancellation and user state.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Threading;
using System.Xml.Serialization;

namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice {
    internal partial class PalPlusMachineWebserviceSoapClient : ClientBase<PalPlusMachineWebserviceSoap>, PalPlusMachineWebserviceSoap {
        /// <summary>
        /// Completion callback that InvokeAsync posts for ChangeRobotTypeAsync after the end
        /// delegate has run. ChangeRobotType has no return value, so only Error, Cancelled and
        /// UserState are forwarded and Results is never read.
        /// </summary>
        private void OnChangeRobotTypeCompleted(object state) {
            // With no subscriber, the completion is dropped silently, including any Error captured
            // from the service call. On the event-based path, failures are reported only through
            // this event.
            if ((this.ChangeRobotTypeCompleted != null)) {
              // The cast relies on ClientBase passing its own InvokeAsyncCompletedEventArgs as the
              // post state to callbacks registered through InvokeAsync.
              System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
              this.ChangeRobotTypeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
                    }
        }
        
        /// <summary>
        /// Convenience overload that passes no user state. A completion started here carries null
        /// in UserState, so handlers cannot tell concurrent calls started this way apart.
        /// </summary>
        public void ChangeRobotTypeAsync(ReferenceType oldRobotArm) {
            this.ChangeRobotTypeAsync(oldRobotArm, null);
        }
        
        /// <summary>
        /// Starts the call without blocking the caller. The three delegates are created on first
        /// use and kept in instance fields, so later calls reuse them. InvokeAsync captures the
        /// caller's synchronization context, so ChangeRobotTypeCompleted is raised there, for
        /// example on a UI thread, rather than on the thread that finished the I/O.
        /// </summary>
        public void ChangeRobotTypeAsync(ReferenceType oldRobotArm, object userState) {
            if ((this.onBeginChangeRobotTypeDelegate == null)) {
                this.onBeginChangeRobotTypeDelegate = new BeginOperationDelegate(this.OnBeginChangeRobotType);
            }
            if ((this.onEndChangeRobotTypeDelegate == null)) {
                this.onEndChangeRobotTypeDelegate = new EndOperationDelegate(this.OnEndChangeRobotType);
            }
            if ((this.onChangeRobotTypeCompletedDelegate == null)) {
                this.onChangeRobotTypeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnChangeRobotTypeCompleted);
            }
            // oldRobotArm becomes element 0 of the input array, and the begin delegate reads it
            // back from that index, so the two sides must stay in step.
            base.InvokeAsync(this.onBeginChangeRobotTypeDelegate, new object[] {
                        oldRobotArm}, this.onEndChangeRobotTypeDelegate, this.onChangeRobotTypeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that returns once the service has replied. Service faults and
        /// communication failures surface as exceptions thrown from here.
        /// </summary>
        public void ChangeRobotArmType(RobotResources moduleIdentification) {
            base.Channel.ChangeRobotArmType(moduleIdentification);
        }
        
        /// <summary>
        /// EditorBrowsable Advanced hides this Begin/End pair from default IntelliSense listings.
        /// The callback fires when the reply arrives, and asyncState comes back through the
        /// IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginChangeRobotArmType(RobotResources moduleIdentification, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginChangeRobotArmType(moduleIdentification, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult returned by BeginChangeRobotArmType. A fault from the
        /// asynchronous call is rethrown here rather than in Begin.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndChangeRobotArmType(System.IAsyncResult result) {
            base.Channel.EndChangeRobotArmType(result);
        }
        
        /// <summary>
        /// Begin adapter for InvokeAsync that turns the untyped array built by
        /// ChangeRobotArmTypeAsync back into the typed argument. An element of another type would
        /// throw InvalidCastException at this cast.
        /// </summary>
        private System.IAsyncResult OnBeginChangeRobotArmType(object[] inValues, System.AsyncCallback callback, object asyncState) {
            RobotResources moduleIdentification = ((RobotResources)(inValues[0]));
            return this.BeginChangeRobotArmType(moduleIdentification, callback, asyncState);
        }
        
        /// <summary>
        /// End adapter. Calling End completes the operation and rethrows any failure, which
        /// ClientBase records as Error in the completion arguments. Returning null signals that
        /// there are no results to pass on.
        /// </summary>
        private object[] OnEndChangeRobotArmType(System.IAsyncResult result) {
            this.EndChangeRobotArmType(result);
            return null;
        }
        
        /// <summary>
        /// Raises ChangeRobotArmTypeCompleted with a plain AsyncCompletedEventArgs, because this
        /// operation has nothing to return.
        /// </summary>
        private void OnChangeRobotArmTypeCompleted(object state) {
            if ((this.ChangeRobotArmTypeCompleted != null)) {
              System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
              this.ChangeRobotArmTypeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
                    }
        }
        
        /// <summary>
        /// Passes null as userState to the overload below.
        /// </summary>
        public void ChangeRobotArmTypeAsync(RobotResources moduleIdentification) {
            this.ChangeRobotArmTypeAsync(moduleIdentification, null);
        }
        
        /// <summary>
        /// Uses the same lazy delegate setup as the other XxxAsync methods. If two threads make the
        /// first call at the same moment, each may assign a delegate, and either one works because
        /// both point at the same method.
        /// </summary>
        public void ChangeRobotArmTypeAsync(RobotResources moduleIdentification, object userState) {
            if ((this.onBeginChangeRobotArmTypeDelegate == null)) {
                this.onBeginChangeRobotArmTypeDelegate = new BeginOperationDelegate(this.OnBeginChangeRobotArmType);
            }
            if ((this.onEndChangeRobotArmTypeDelegate == null)) {
                this.onEndChangeRobotArmTypeDelegate = new EndOperationDelegate(this.OnEndChangeRobotArmType);
            }
            if ((this.onChangeRobotArmTypeCompletedDelegate == null)) {
                this.onChangeRobotArmTypeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnChangeRobotArmTypeCompleted);
            }
            // moduleIdentification is packed as the single element that OnBeginChangeRobotArmType
            // reads from index 0.
            base.InvokeAsync(this.onBeginChangeRobotArmTypeDelegate, new object[] {
                        moduleIdentification}, this.onEndChangeRobotArmTypeDelegate, this.onChangeRobotArmTypeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Takes the same RobotResources argument as ChangeRobotArmType but calls a separate
        /// channel operation. The value is handed to the channel unchanged.
        /// </summary>
        public void RebrandModuleIdentification(RobotResources moduleIdentification) {
            base.Channel.RebrandModuleIdentification(moduleIdentification);
        }
        
        /// <summary>
        /// Begin half of the asynchronous pair. The returned IAsyncResult must later go to
        /// EndRebrandModuleIdentification.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRebrandModuleIdentification(RobotResources moduleIdentification, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRebrandModuleIdentification(moduleIdentification, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the pair started by BeginRebrandModuleIdentification and rethrows any failure
        /// from the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndRebrandModuleIdentification(System.IAsyncResult result) {
            base.Channel.EndRebrandModuleIdentification(result);
        }
        
        /// <summary>
        /// Reads the single argument from index 0, matching the one-element array built in
        /// RebrandModuleIdentificationAsync.
        /// </summary>
        private System.IAsyncResult OnBeginRebrandModuleIdentification(object[] inValues, System.AsyncCallback callback, object asyncState) {
            RobotResources moduleIdentification = ((RobotResources)(inValues[0]));
            return this.BeginRebrandModuleIdentification(moduleIdentification, callback, asyncState);
        }
        
        /// <summary>
        /// No results for this operation, so the adapter returns null after End has confirmed
        /// success or thrown.
        /// </summary>
        private object[] OnEndRebrandModuleIdentification(System.IAsyncResult result) {
            this.EndRebrandModuleIdentification(result);
            return null;
        }
        
        /// <summary>
        /// Forwards the error, cancellation flag and user state to
        /// RebrandModuleIdentificationCompleted subscribers. Without subscribers, nothing is
        /// reported.
        /// </summary>
        private void OnRebrandModuleIdentificationCompleted(object state) {
            if ((this.RebrandModuleIdentificationCompleted != null)) {
              System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
              this.RebrandModuleIdentificationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
                    }
        }
        
        /// <summary>
        /// Overload without user state, so UserState in the completion is null.
        /// </summary>
        public void RebrandModuleIdentificationAsync(RobotResources moduleIdentification) {
            this.RebrandModuleIdentificationAsync(moduleIdentification, null);
        }
        
        /// <summary>
        /// Passing a userState lets a RebrandModuleIdentificationCompleted handler match each
        /// completion to the call that started it through e.UserState.
        /// </summary>
        public void RebrandModuleIdentificationAsync(RobotResources moduleIdentification, object userState) {
            if ((this.onBeginRebrandModuleIdentificationDelegate == null)) {
                this.onBeginRebrandModuleIdentificationDelegate = new BeginOperationDelegate(this.OnBeginRebrandModuleIdentification);
            }
            if ((this.onEndRebrandModuleIdentificationDelegate == null)) {
                this.onEndRebrandModuleIdentificationDelegate = new EndOperationDelegate(this.OnEndRebrandModuleIdentification);
            }
            if ((this.onRebrandModuleIdentificationCompletedDelegate == null)) {
                this.onRebrandModuleIdentificationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRebrandModuleIdentificationCompleted);
            }
            // The input array has one element, and the end and completion delegates are the ones
            // cached just above.
            base.InvokeAsync(this.onBeginRebrandModuleIdentificationDelegate, new object[] {
                        moduleIdentification}, this.onEndRebrandModuleIdentificationDelegate, this.onRebrandModuleIdentificationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Takes a ReferenceType value, as ChangeRobotTypeAsync does, and passes it to the channel
        /// unchanged. The call blocks until the service replies or throws.
        /// </summary>
        public void PurgeMachineObject(ReferenceType oldMachineObject) {
            base.Channel.PurgeMachineObject(oldMachineObject);
        }
        
        /// <summary>
        /// Begin half of the asynchronous PurgeMachineObject pair. The IAsyncResult goes to
        /// EndPurgeMachineObject.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPurgeMachineObject(ReferenceType oldMachineObject, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPurgeMachineObject(oldMachineObject, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the pair started by BeginPurgeMachineObject, rethrowing any failure from the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndPurgeMachineObject(System.IAsyncResult result) {
            base.Channel.EndPurgeMachineObject(result);
        }
        
        /// <summary>
        /// Unpacks the ReferenceType stored at index 0 by PurgeMachineObjectAsync.
        /// </summary>
        private System.IAsyncResult OnBeginPurgeMachineObject(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReferenceType oldMachineObject = ((ReferenceType)(inValues[0]));
            return this.BeginPurgeMachineObject(oldMachineObject, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because PurgeMachineObject yields no value, and any failure has already
        /// been thrown by End.
        /// </summary>
        private object[] OnEndPurgeMachineObject(System.IAsyncResult result) {
            this.EndPurgeMachineObject(result);
            return null;
        }
        
        /// <summary>
        /// Plain AsyncCompletedEventArgs is used because there are no results to expose to
        /// PurgeMachineObjectCompleted handlers.
        /// </summary>
        private void OnPurgeMachineObjectCompleted(object state) {
            if ((this.PurgeMachineObjectCompleted != null)) {
              System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
              this.PurgeMachineObjectCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
                    }
        }
        
        /// <summary>
        /// Passes null as userState.
        /// </summary>
        public void PurgeMachineObjectAsync(ReferenceType oldMachineObject) {
            this.PurgeMachineObjectAsync(oldMachineObject, null);
        }
        
        /// <summary>
        /// Delegates are cached on first use. Each call still gets its own completion arguments
        /// from InvokeAsync, so overlapping calls do not share state through these fields.
        /// </summary>
        public void PurgeMachineObjectAsync(ReferenceType oldMachineObject, object userState) {
            if ((this.onBeginPurgeMachineObjectDelegate == null)) {
                this.onBeginPurgeMachineObjectDelegate = new BeginOperationDelegate(this.OnBeginPurgeMachineObject);
            }
            if ((this.onEndPurgeMachineObjectDelegate == null)) {
                this.onEndPurgeMachineObjectDelegate = new EndOperationDelegate(this.OnEndPurgeMachineObject);
            }
            if ((this.onPurgeMachineObjectCompletedDelegate == null)) {
                this.onPurgeMachineObjectCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPurgeMachineObjectCompleted);
            }
            // oldMachineObject is packed as element 0 for OnBeginPurgeMachineObject.
            base.InvokeAsync(this.onBeginPurgeMachineObjectDelegate, new object[] {
                        oldMachineObject}, this.onEndPurgeMachineObjectDelegate, this.onPurgeMachineObjectCompletedDelegate, userState);
        }
        
        /// <summary>
        /// The only operation here with several parameters: two strings and a
        /// SystemMessageSeverity, sent to the channel in that order.
        /// </summary>
        public void EmitSystemMessage(string id, string localizationKey, SystemMessageSeverity severity) {
            base.Channel.EmitSystemMessage(id, localizationKey, severity);
        }
        
        /// <summary>
        /// Begin half of the asynchronous pair. It takes the same three arguments plus the callback
        /// and state.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginEmitSystemMessage(string id, string localizationKey, SystemMessageSeverity severity, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEmitSystemMessage(id, localizationKey, severity, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call started by BeginEmitSystemMessage and rethrows any failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndEmitSystemMessage(System.IAsyncResult result) {
            base.Channel.EndEmitSystemMessage(result);
        }
        
        /// <summary>
        /// Unpacks three positional inputs. For example, EmitSystemMessageAsync("m1", "k1", s)
        /// builds {"m1", "k1", s}, so index 0 is id, index 1 is localizationKey and index 2 is the
        /// boxed severity. Swapping the two strings on either side would send the key as the id
        /// without any error.
        /// </summary>
        private System.IAsyncResult OnBeginEmitSystemMessage(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string id = ((string)(inValues[0]));
            string localizationKey = ((string)(inValues[1]));
            // Unboxing needs a boxed SystemMessageSeverity at index 2. Because
            // EmitSystemMessageAsync fills that slot from a typed enum parameter, it is never null
            // there.
            SystemMessageSeverity severity = ((SystemMessageSeverity)(inValues[2]));
            return this.BeginEmitSystemMessage(id, localizationKey, severity, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because this operation has no reply value.
        /// </summary>
        private object[] OnEndEmitSystemMessage(System.IAsyncResult result) {
            this.EndEmitSystemMessage(result);
            return null;
        }
        
        /// <summary>
        /// Raises EmitSystemMessageCompleted with only error, cancellation and user state.
        /// </summary>
        private void OnEmitSystemMessageCompleted(object state) {
            if ((this.EmitSystemMessageCompleted != null)) {
              System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
              this.EmitSystemMessageCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
                    }
        }
        
        /// <summary>
        /// Passes null as userState to the four-argument overload.
        /// </summary>
        public void EmitSystemMessageAsync(string id, string localizationKey, SystemMessageSeverity severity) {
            this.EmitSystemMessageAsync(id, localizationKey, severity, null);
        }
        
        /// <summary>
        /// Starts the three-argument call through InvokeAsync, using the delegates cached on first
        /// use.
        /// </summary>
        public void EmitSystemMessageAsync(string id, string localizationKey, SystemMessageSeverity severity, object userState) {
            if ((this.onBeginEmitSystemMessageDelegate == null)) {
                this.onBeginEmitSystemMessageDelegate = new BeginOperationDelegate(this.OnBeginEmitSystemMessage);
            }
            if ((this.onEndEmitSystemMessageDelegate == null)) {
                this.onEndEmitSystemMessageDelegate = new EndOperationDelegate(this.OnEndEmitSystemMessage);
            }
            if ((this.onEmitSystemMessageCompletedDelegate == null)) {
                this.onEmitSystemMessageCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEmitSystemMessageCompleted);
            }
            // This element order must match the indices read in OnBeginEmitSystemMessage.
            base.InvokeAsync(this.onBeginEmitSystemMessageDelegate, new object[] {
                        id,
                        localizationKey,
                        severity}, this.onEndEmitSystemMessageDelegate, this.onEmitSystemMessageCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that returns the DateTime value carried in the service's reply.
        /// </summary>
        public System.DateTime GetDateTime() {
            return base.Channel.GetDateTime();
        }
        
        /// <summary>
        /// Begin half for GetDateTime. It takes only the callback and state because the operation
        /// has no inputs.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDateTime(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDateTime(callback, asyncState);
        }
        
        /// <summary>
        /// Returns the DateTime from the reply, or rethrows the failure of the asynchronous call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.DateTime EndGetDateTime(System.IAsyncResult result) {
            return base.Channel.EndGetDateTime(result);
        }
        
        /// <summary>
        /// No inputs: GetDateTimeAsync passes null for the input array, and this adapter never
        /// reads inValues.
        /// </summary>
        private System.IAsyncResult OnBeginGetDateTime(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetDateTime(callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single return value so the results array has length 1, with the DateTime at
        /// index 0. If End throws, this array is never built and the completion carries the error
        /// instead.
        /// </summary>
        private object[] OnEndGetDateTime(System.IAsyncResult result) {
            System.DateTime retVal = this.EndGetDateTime(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Uses the typed GetDateTimeCompletedEventArgs and hands it e.Results, the one-element
        /// array built by OnEndGetDateTime.
        /// </summary>
        private void OnGetDateTimeCompleted(object state) {
            if ((this.GetDateTimeCompleted != null)) {
              System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
              this.GetDateTimeCompleted(this, new GetDateTimeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                    }
        }
        
        /// <summary>
        /// Passes null as userState.
        /// </summary>
        public void GetDateTimeAsync() {
            this.GetDateTimeAsync(null);
        }
        
        /// <summary>
        /// Same lazy delegate setup as the other XxxAsync methods, here for a call with a result.
        /// </summary>
        public void GetDateTimeAsync(object userState) {
            if ((this.onBeginGetDateTimeDelegate == null)) {
                this.onBeginGetDateTimeDelegate = new BeginOperationDelegate(this.OnBeginGetDateTime);
            }
            if ((this.onEndGetDateTimeDelegate == null)) {
                this.onEndGetDateTimeDelegate = new EndOperationDelegate(this.OnEndGetDateTime);
            }
            if ((this.onGetDateTimeCompletedDelegate == null)) {
                this.onGetDateTimeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDateTimeCompleted);
            }
            // The input array is null because GetDateTime takes no arguments.
            base.InvokeAsync(this.onBeginGetDateTimeDelegate, null, this.onEndGetDateTimeDelegate, this.onGetDateTimeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that sends newDateTime to the service and waits for its reply.
        /// </summary>
        public void SetDateTime(System.DateTime newDateTime) {
            base.Channel.SetDateTime(newDateTime);
        }
        
        /// <summary>
        /// Begin half for SetDateTime.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetDateTime(System.DateTime newDateTime, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetDateTime(newDateTime, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the SetDateTime call and rethrows any failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetDateTime(System.IAsyncResult result) {
            base.Channel.EndSetDateTime(result);
        }
        
        /// <summary>
        /// Unboxes the DateTime stored at index 0 by SetDateTimeAsync. The boxed copy carries the
        /// same value and Kind as the argument passed in.
        /// </summary>
        private System.IAsyncResult OnBeginSetDateTime(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.DateTime newDateTime = ((System.DateTime)(inValues[0]));
            return this.BeginSetDateTime(newDateTime, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because SetDateTime has no reply value.
        /// </summary>
        private object[] OnEndSetDateTime(System.IAsyncResult result) {
            this.EndSetDateTime(result);
            return null;
        }
        
        /// <summary>
        /// Reports completion of SetDateTime without results.
        /// </summary>
        private void OnSetDateTimeCompleted(object state) {
            if ((this.SetDateTimeCompleted != null)) {
              System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
              this.SetDateTimeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
                    }
        }
        
        /// <summary>
        /// Passes null as userState.
        /// </summary>
        public void SetDateTimeAsync(System.DateTime newDateTime) {
            this.SetDateTimeAsync(newDateTime, null);
        }
        
        /// <summary>
        /// Starts SetDateTime asynchronously, caching the delegates on first use.
        /// </summary>
        public void SetDateTimeAsync(System.DateTime newDateTime, object userState) {
            if ((this.onBeginSetDateTimeDelegate == null)) {
                this.onBeginSetDateTimeDelegate = new BeginOperationDelegate(this.OnBeginSetDateTime);
            }
            if ((this.onEndSetDateTimeDelegate == null)) {
                this.onEndSetDateTimeDelegate = new EndOperationDelegate(this.OnEndSetDateTime);
            }
            if ((this.onSetDateTimeCompletedDelegate == null)) {
                this.onSetDateTimeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetDateTimeCompleted);
            }
            // newDateTime is boxed into element 0 of the input array.
            base.InvokeAsync(this.onBeginSetDateTimeDelegate, new object[] {
                        newDateTime}, this.onEndSetDateTimeDelegate, this.onSetDateTimeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Returns a SystemSettingsType. SetSystemSettings accepts the same type, so a value read
        /// here can be sent back after changes.
        /// </summary>
        public SystemSettingsType GetSystemSettings() {
            return base.Channel.GetSystemSettings();
        }
        
        /// <summary>
        /// Begin half for GetSystemSettings, with no operation inputs.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSystemSettings(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSystemSettings(callback, asyncState);
        }
        
        /// <summary>
        /// Returns the settings from the reply or rethrows the call's failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SystemSettingsType EndGetSystemSettings(System.IAsyncResult result) {
            return base.Channel.EndGetSystemSettings(result);
        }
        
        /// <summary>
        /// Ignores inValues, which is null for this operation.
        /// </summary>
        private System.IAsyncResult OnBeginGetSystemSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetSystemSettings(callback, asyncState);
        }
        
        /// <summary>
        /// Places the settings object at index 0 of a one-element results array for
        /// GetSystemSettingsCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetSystemSettings(System.IAsyncResult result) {
            SystemSettingsType retVal = this.EndGetSystemSettings(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Typed completion arguments receive e.Results so handlers can reach the returned
        /// settings.
        /// </summary>
        private void OnGetSystemSettingsCompleted(object state) {
            if ((this.GetSystemSettingsCompleted != null)) {
              System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
              this.GetSystemSettingsCompleted(this, new GetSystemSettingsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                    }
        }
        
        /// <summary>
        /// Passes null as userState.
        /// </summary>
        public void GetSystemSettingsAsync() {
            this.GetSystemSettingsAsync(null);
        }
        
        /// <summary>
        /// Starts GetSystemSettings through InvokeAsync, passing no inputs.
        /// </summary>
        public void GetSystemSettingsAsync(object userState) {
            if ((this.onBeginGetSystemSettingsDelegate == null)) {
                this.onBeginGetSystemSettingsDelegate = new BeginOperationDelegate(this.OnBeginGetSystemSettings);
            }
            if ((this.onEndGetSystemSettingsDelegate == null)) {
                this.onEndGetSystemSettingsDelegate = new EndOperationDelegate(this.OnEndGetSystemSettings);
            }
            if ((this.onGetSystemSettingsCompletedDelegate == null)) {
                this.onGetSystemSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSystemSettingsCompleted);
            }
            base.InvokeAsync(this.onBeginGetSystemSettingsDelegate, null, this.onEndGetSystemSettingsDelegate, this.onGetSystemSettingsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call returning the time zone strings supplied by the service.
        /// </summary>
        public string[] GetSupportedTimeZones() {
            return base.Channel.GetSupportedTimeZones();
        }
        
        /// <summary>
        /// Begin half for GetSupportedTimeZones.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSupportedTimeZones(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSupportedTimeZones(callback, asyncState);
        }
        
        /// <summary>
        /// Returns the string array from the reply or rethrows the failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string[] EndGetSupportedTimeZones(System.IAsyncResult result) {
            return base.Channel.EndGetSupportedTimeZones(result);
        }
        
        /// <summary>
        /// Ignores inValues because the operation takes no arguments.
        /// </summary>
        private System.IAsyncResult OnBeginGetSupportedTimeZones(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetSupportedTimeZones(callback, asyncState);
        }
        
        /// <summary>
        /// The whole string array becomes element 0. If the service returns three zones, results is
        /// an object array of length 1 whose only element is the three-element string[], not one
        /// element per zone.
        /// </summary>
        private object[] OnEndGetSupportedTimeZones(System.IAsyncResult result) {
            string[] retVal = this.EndGetSupportedTimeZones(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Hands that one-element results array to GetSupportedTimeZonesCompletedEventArgs.
        /// </summary>
        private void OnGetSupportedTimeZonesCompleted(object state) {
            if ((this.GetSupportedTimeZonesCompleted != null)) {
              System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
              this.GetSupportedTimeZonesCompleted(this, new GetSupportedTimeZonesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                    }
        }
        
        /// <summary>
        /// Passes null as userState.
        /// </summary>
        public void GetSupportedTimeZonesAsync() {
            this.GetSupportedTimeZonesAsync(null);
        }
        
        /// <summary>
        /// Starts the call without inputs, reusing the cached delegates after the first call.
        /// </summary>
        public void GetSupportedTimeZonesAsync(object userState) {
            if ((this.onBeginGetSupportedTimeZonesDelegate == null)) {
                this.onBeginGetSupportedTimeZonesDelegate = new BeginOperationDelegate(this.OnBeginGetSupportedTimeZones);
            }
            if ((this.onEndGetSupportedTimeZonesDelegate == null)) {
                this.onEndGetSupportedTimeZonesDelegate = new EndOperationDelegate(this.OnEndGetSupportedTimeZones);
            }
            if ((this.onGetSupportedTimeZonesCompletedDelegate == null)) {
                this.onGetSupportedTimeZonesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSupportedTimeZonesCompleted);
            }
            base.InvokeAsync(this.onBeginGetSupportedTimeZonesDelegate, null, this.onEndGetSupportedTimeZonesDelegate, this.onGetSupportedTimeZonesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call returning the culture strings supplied by the service.
        /// </summary>
        public string[] GetSupportedCultures() {
            return base.Channel.GetSupportedCultures();
        }
        
        /// <summary>
        /// Begin half for GetSupportedCultures.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSupportedCultures(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSupportedCultures(callback, asyncState);
        }
        
        /// <summary>
        /// Returns the culture array from the reply or rethrows the failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string[] EndGetSupportedCultures(System.IAsyncResult result) {
            return base.Channel.EndGetSupportedCultures(result);
        }
        
        /// <summary>
        /// Ignores inValues, which GetSupportedCulturesAsync sets to null.
        /// </summary>
        private System.IAsyncResult OnBeginGetSupportedCultures(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetSupportedCultures(callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the culture array as the single element of results, in the same way as the time
        /// zone list.
        /// </summary>
        private object[] OnEndGetSupportedCultures(System.IAsyncResult result) {
            string[] retVal = this.EndGetSupportedCultures(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetSupportedCulturesCompleted with typed arguments built from e.Results.
        /// </summary>
        private void OnGetSupportedCulturesCompleted(object state) {
            if ((this.GetSupportedCulturesCompleted != null)) {
              System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
              this.GetSupportedCulturesCompleted(this, new GetSupportedCulturesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                    }
        }
        
        /// <summary>
        /// Passes null as userState.
        /// </summary>
        public void GetSupportedCulturesAsync() {
            this.GetSupportedCulturesAsync(null);
        }
        
        /// <summary>
        /// Starts GetSupportedCultures asynchronously with no inputs.
        /// </summary>
        public void GetSupportedCulturesAsync(object userState) {
            if ((this.onBeginGetSupportedCulturesDelegate == null)) {
                this.onBeginGetSupportedCulturesDelegate = new BeginOperationDelegate(this.OnBeginGetSupportedCultures);
            }
            if ((this.onEndGetSupportedCulturesDelegate == null)) {
                this.onEndGetSupportedCulturesDelegate = new EndOperationDelegate(this.OnEndGetSupportedCultures);
            }
            if ((this.onGetSupportedCulturesCompletedDelegate == null)) {
                this.onGetSupportedCulturesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSupportedCulturesCompleted);
            }
            base.InvokeAsync(this.onBeginGetSupportedCulturesDelegate, null, this.onEndGetSupportedCulturesDelegate, this.onGetSupportedCulturesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Separate operation from GetSupportedCultures. It calls GetSupportedUICultures on the
        /// channel and returns its array.
        /// </summary>
        public string[] GetSupportedUICultures() {
            return base.Channel.GetSupportedUICultures();
        }
        
        /// <summary>
        /// Begin half for GetSupportedUICultures.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSupportedUICultures(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSupportedUICultures(callback, asyncState);
        }
        
        /// <summary>
        /// Returns the UI culture array or rethrows the failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string[] EndGetSupportedUICultures(System.IAsyncResult result) {
            return base.Channel.EndGetSupportedUICultures(result);
        }
        
        /// <summary>
        /// Ignores inValues because no arguments are sent.
        /// </summary>
        private System.IAsyncResult OnBeginGetSupportedUICultures(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetSupportedUICultures(callback, asyncState);
        }
        
        /// <summary>
        /// The array is stored whole at index 0 of a one-element results array.
        /// </summary>
        private object[] OnEndGetSupportedUICultures(System.IAsyncResult result) {
            string[] retVal = this.EndGetSupportedUICultures(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Passes e.Results to GetSupportedUICulturesCompletedEventArgs for handlers to read.
        /// </summary>
        private void OnGetSupportedUICulturesCompleted(object state) {
            if ((this.GetSupportedUICulturesCompleted != null)) {
              System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
              this.GetSupportedUICulturesCompleted(this, new GetSupportedUICulturesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                    }
        }
        
        /// <summary>
        /// Passes null as userState.
        /// </summary>
        public void GetSupportedUICulturesAsync() {
            this.GetSupportedUICulturesAsync(null);
        }
        
        /// <summary>
        /// Starts GetSupportedUICultures without inputs, caching the delegates on first use.
        /// </summary>
        public void GetSupportedUICulturesAsync(object userState) {
            if ((this.onBeginGetSupportedUICulturesDelegate == null)) {
                this.onBeginGetSupportedUICulturesDelegate = new BeginOperationDelegate(this.OnBeginGetSupportedUICultures);
            }
            if ((this.onEndGetSupportedUICulturesDelegate == null)) {
                this.onEndGetSupportedUICulturesDelegate = new EndOperationDelegate(this.OnEndGetSupportedUICultures);
            }
            if ((this.onGetSupportedUICulturesCompletedDelegate == null)) {
                this.onGetSupportedUICulturesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSupportedUICulturesCompleted);
            }
            base.InvokeAsync(this.onBeginGetSupportedUICulturesDelegate, null, this.onEndGetSupportedUICulturesDelegate, this.onGetSupportedUICulturesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that sends a SystemSettingsType to the service and waits for the reply.
        /// </summary>
        public void SetSystemSettings(SystemSettingsType settings) {
            base.Channel.SetSystemSettings(settings);
        }
        
        /// <summary>
        /// Begin half for SetSystemSettings.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetSystemSettings(SystemSettingsType settings, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetSystemSettings(settings, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the SetSystemSettings call and rethrows any failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetSystemSettings(System.IAsyncResult result) {
            base.Channel.EndSetSystemSettings(result);
        }
        
        /// <summary>
        /// Reads the settings object from index 0. A null element passes the reference-type cast
        /// unchanged and is sent as null.
        /// </summary>
        private System.IAsyncResult OnBeginSetSystemSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SystemSettingsType settings = ((SystemSettingsType)(inValues[0]));
            return this.BeginSetSystemSettings(settings, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because SetSystemSettings has no reply value.
        /// </summary>
        private object[] OnEndSetSystemSettings(System.IAsyncResult result) {
            this.EndSetSystemSettings(result);
            return null;
        }
        
        /// <summary>
        /// Raises SetSystemSettingsCompleted with error, cancellation and user state only.
        /// </summary>
        private void OnSetSystemSettingsCompleted(object state) {
            if ((this.SetSystemSettingsCompleted != null)) {
              System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
              this.SetSystemSettingsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
                    }
        }
        
        /// <summary>
        /// Passes null as userState to the overload that also takes a user state.
        /// </summary>
        public void SetSystemSettingsAsync(SystemSettingsType settings) {
            this.SetSystemSettingsAsync(settings, null);
        }
    }
}
