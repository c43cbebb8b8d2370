/*
 * Exposes the remote machine service's teaching, calibration and device-configuration operations
 * in up to three calling styles: a blocking call through base.Channel, a Begin/End pair over the
 * channel's asynchronous contract, and an event-based XxxAsync method. On the event path, XxxAsync
 * builds three delegates per operation on first use, caches them in fields and passes them to
 * ClientBase.InvokeAsync together with the arguments packed into an object array. InvokeAsync
 * calls the OnBeginXxx adapter, which unpacks that array by position and calls BeginXxx. It later
 * calls OnEndXxx, which calls EndXxx and returns null because none of these operations yields a
 * value. OnXxxCompleted then turns ClientBase's completion arguments into AsyncCompletedEventArgs
 * and raises XxxCompleted. Teach differs in that it travels as a TeachRequest message through
 * explicit interface members.
 */
namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice {
    internal partial class PalPlusMachineWebserviceSoapClient : System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>, PalPlusMachineWebserviceSoap {
        
        /// <summary>
        /// Runs as the SendOrPostCallback handed to InvokeAsync, so ClientBase delivers it through
        /// the synchronization context captured when the import started; for a caller on a UI
        /// thread, that is the UI thread.
        /// </summary>
        private void OnImportDeviceConfigCompleted(object state) {
            // With no subscriber, the outcome of the import, including any error stored in
            // e.Error, is not reported anywhere.
            if ((this.ImportDeviceConfigCompleted != null)) {
                // The cast throws InvalidCastException for any other state object, so this method
                // is only meant to be used as the completion callback given to InvokeAsync.
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Error, Cancelled and UserState are copied into plain AsyncCompletedEventArgs.
                // Handlers must check Error before assuming success, because exceptions from the
                // End call arrive here instead of being thrown to the caller.
                this.ImportDeviceConfigCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void ImportDeviceConfigAsync(ReferenceType[] machineObjects) {
            // A null userState means handlers of ImportDeviceConfigCompleted cannot tell several
            // concurrent imports apart by UserState.
            this.ImportDeviceConfigAsync(machineObjects, null);
        }
        
        /// <remarks/>
        public void ImportDeviceConfigAsync(ReferenceType[] machineObjects, object userState) {
            // The three delegates are created on the first async import and kept in fields, so
            // later calls reuse the same instances.
            if ((this.onBeginImportDeviceConfigDelegate == null)) {
                this.onBeginImportDeviceConfigDelegate = new BeginOperationDelegate(this.OnBeginImportDeviceConfig);
            }
            if ((this.onEndImportDeviceConfigDelegate == null)) {
                this.onEndImportDeviceConfigDelegate = new EndOperationDelegate(this.OnEndImportDeviceConfig);
            }
            if ((this.onImportDeviceConfigCompletedDelegate == null)) {
                this.onImportDeviceConfigCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnImportDeviceConfigCompleted);
            }
            // InvokeAsync returns at once. It calls the Begin delegate with this one-element
            // array, then the End delegate, then posts the completion delegate with userState. The
            // array layout must match the indexes the Begin adapter reads.
            this.InvokeAsync(this.onBeginImportDeviceConfigDelegate, new object[] {
                        machineObjects}, this.onEndImportDeviceConfigDelegate, this.onImportDeviceConfigCompletedDelegate, userState);
        }
        
        /// <summary>
        /// <para>Sends the device configuration data of the given machine objects.</para>
        /// </summary>
        /// <param name="machineObjects">The machine objects</param>
        public void ExportDeviceConfig(ReferenceType[] machineObjects) {
            // Blocks until the service replies; an error reply or a communication failure surfaces
            // as an exception thrown from the channel.
            base.Channel.ExportDeviceConfig(machineObjects);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginExportDeviceConfig(ReferenceType[] machineObjects, System.AsyncCallback callback, object asyncState) {
            // The channel invokes callback when the request finishes. EndExportDeviceConfig must
            // then be called with the same IAsyncResult to complete the call and observe any
            // error.
            return base.Channel.BeginExportDeviceConfig(machineObjects, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndExportDeviceConfig(System.IAsyncResult result) {
            // Completes the asynchronous export and rethrows any error from the remote call.
            base.Channel.EndExportDeviceConfig(result);
        }
        
        /// <summary>
        /// Matches BeginOperationDelegate. inValues is the array built in ExportDeviceConfigAsync,
        /// where index 0 holds the machine objects; a null element passes through as a null array.
        /// </summary>
        private System.IAsyncResult OnBeginExportDeviceConfig(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReferenceType[] machineObjects = ((ReferenceType[])(inValues[0]));
            return this.BeginExportDeviceConfig(machineObjects, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the operation has no output values, so the completion arguments
        /// carry no results.
        /// </summary>
        private object[] OnEndExportDeviceConfig(System.IAsyncResult result) {
            this.EndExportDeviceConfig(result);
            return null;
        }
        
        /// <summary>
        /// Reduces ClientBase's arguments to the error, the cancellation flag and the user state,
        /// in the same way as the import handler, before ExportDeviceConfigCompleted is raised.
        /// </summary>
        private void OnExportDeviceConfigCompleted(object state) {
            if ((this.ExportDeviceConfigCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ExportDeviceConfigCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void ExportDeviceConfigAsync(ReferenceType[] machineObjects) {
            // Convenience overload that forwards with no user state.
            this.ExportDeviceConfigAsync(machineObjects, null);
        }
        
        /// <remarks/>
        public void ExportDeviceConfigAsync(ReferenceType[] machineObjects, object userState) {
            // Each of the three null checks is independent, so a field that is still null is built
            // without touching the other two.
            if ((this.onBeginExportDeviceConfigDelegate == null)) {
                this.onBeginExportDeviceConfigDelegate = new BeginOperationDelegate(this.OnBeginExportDeviceConfig);
            }
            if ((this.onEndExportDeviceConfigDelegate == null)) {
                this.onEndExportDeviceConfigDelegate = new EndOperationDelegate(this.OnEndExportDeviceConfig);
            }
            if ((this.onExportDeviceConfigCompletedDelegate == null)) {
                this.onExportDeviceConfigCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExportDeviceConfigCompleted);
            }
            // machineObjects becomes inValues[0] in OnBeginExportDeviceConfig; adding an argument
            // requires changing that index mapping too.
            this.InvokeAsync(this.onBeginExportDeviceConfigDelegate, new object[] {
                        machineObjects}, this.onEndExportDeviceConfigDelegate, this.onExportDeviceConfigCompletedDelegate, userState);
        }
        
        /// <summary>
        /// <para>Saves the device configuration of the given machine objects.</para>
        /// </summary>
        /// <param name="machineObjects">The machine objects</param>
        public void PersistDeviceConfig(ReferenceType[] machineObjects) {
            // Synchronous save request. It returns only after the service has answered and throws
            // if the call fails.
            base.Channel.PersistDeviceConfig(machineObjects);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPersistDeviceConfig(ReferenceType[] machineObjects, System.AsyncCallback callback, object asyncState) {
            // Starts the save without blocking; the outcome is collected with
            // EndPersistDeviceConfig once callback fires.
            return base.Channel.BeginPersistDeviceConfig(machineObjects, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndPersistDeviceConfig(System.IAsyncResult result) {
            // Must receive the IAsyncResult returned by BeginPersistDeviceConfig; any error from
            // the save is rethrown here.
            base.Channel.EndPersistDeviceConfig(result);
        }
        
        /// <summary>
        /// Unpacks the single argument packed by PersistDeviceConfigAsync. The explicit cast throws
        /// InvalidCastException if the slot holds anything other than a ReferenceType array or
        /// null.
        /// </summary>
        private System.IAsyncResult OnBeginPersistDeviceConfig(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReferenceType[] machineObjects = ((ReferenceType[])(inValues[0]));
            return this.BeginPersistDeviceConfig(machineObjects, callback, asyncState);
        }
        
        /// <summary>
        /// Because completion goes through EndPersistDeviceConfig, ClientBase can catch a thrown
        /// error and store it as the completion error instead of letting it escape.
        /// </summary>
        private object[] OnEndPersistDeviceConfig(System.IAsyncResult result) {
            this.EndPersistDeviceConfig(result);
            return null;
        }
        
        /// <summary>
        /// Raises PersistDeviceConfigCompleted with the same userState that was passed to
        /// PersistDeviceConfigAsync, so handlers can match replies to requests.
        /// </summary>
        private void OnPersistDeviceConfigCompleted(object state) {
            if ((this.PersistDeviceConfigCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.PersistDeviceConfigCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void PersistDeviceConfigAsync(ReferenceType[] machineObjects) {
            // Forwards with a null userState.
            this.PersistDeviceConfigAsync(machineObjects, null);
        }
        
        /// <remarks/>
        public void PersistDeviceConfigAsync(ReferenceType[] machineObjects, object userState) {
            // The persist delegates live in their own fields, apart from those of export and
            // import, so each operation's async path is independent of the others.
            if ((this.onBeginPersistDeviceConfigDelegate == null)) {
                this.onBeginPersistDeviceConfigDelegate = new BeginOperationDelegate(this.OnBeginPersistDeviceConfig);
            }
            if ((this.onEndPersistDeviceConfigDelegate == null)) {
                this.onEndPersistDeviceConfigDelegate = new EndOperationDelegate(this.OnEndPersistDeviceConfig);
            }
            if ((this.onPersistDeviceConfigCompletedDelegate == null)) {
                this.onPersistDeviceConfigCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPersistDeviceConfigCompleted);
            }
            // Starts the persist round trip. Several calls can be in flight at once, and each
            // completion is tied to its request only through userState.
            this.InvokeAsync(this.onBeginPersistDeviceConfigDelegate, new object[] {
                        machineObjects}, this.onEndPersistDeviceConfigDelegate, this.onPersistDeviceConfigCompletedDelegate, userState);
        }
        
        /// <summary>
        /// <para>Resets the teach points.</para>
        /// </summary>
        public void ResetTeachPoints() {
            // The request carries no parameters.
            base.Channel.ResetTeachPoints();
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginResetTeachPoints(System.AsyncCallback callback, object asyncState) {
            // Nothing comes before callback and asyncState, which matches the null inValues that
            // the async path uses for this operation.
            return base.Channel.BeginResetTeachPoints(callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndResetTeachPoints(System.IAsyncResult result) {
            base.Channel.EndResetTeachPoints(result);
        }
        
        /// <summary>
        /// inValues is not read. ResetTeachPointsAsync passes null instead of an array, so indexing
        /// it here would throw NullReferenceException.
        /// </summary>
        private System.IAsyncResult OnBeginResetTeachPoints(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginResetTeachPoints(callback, asyncState);
        }
        
        /// <summary>
        /// Like the other End adapters, finishes the call and returns null because the reply has no
        /// values.
        /// </summary>
        private object[] OnEndResetTeachPoints(System.IAsyncResult result) {
            this.EndResetTeachPoints(result);
            return null;
        }
        
        /// <summary>
        /// Raised once the reset finishes; if the event is null, nothing observes the reset's
        /// outcome, whether it succeeded or failed.
        /// </summary>
        private void OnResetTeachPointsCompleted(object state) {
            if ((this.ResetTeachPointsCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ResetTeachPointsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void ResetTeachPointsAsync() {
            // Forwards with no user state.
            this.ResetTeachPointsAsync(null);
        }
        
        /// <remarks/>
        public void ResetTeachPointsAsync(object userState) {
            // The three reset delegates are built once and reused by later resets on the same
            // client instance.
            if ((this.onBeginResetTeachPointsDelegate == null)) {
                this.onBeginResetTeachPointsDelegate = new BeginOperationDelegate(this.OnBeginResetTeachPoints);
            }
            if ((this.onEndResetTeachPointsDelegate == null)) {
                this.onEndResetTeachPointsDelegate = new EndOperationDelegate(this.OnEndResetTeachPoints);
            }
            if ((this.onResetTeachPointsCompletedDelegate == null)) {
                this.onResetTeachPointsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnResetTeachPointsCompleted);
            }
            // Passes null for inValues because the operation takes no arguments;
            // OnBeginResetTeachPoints depends on not reading it.
            this.InvokeAsync(this.onBeginResetTeachPointsDelegate, null, this.onEndResetTeachPointsDelegate, this.onResetTeachPointsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// <para>Resets teaching and calibration data for a defined robot.</para>
        /// </summary>
        /// <param name="robotArmModuleIdentification">The identification number of the robot arm</param>
        public void ResetTeachingAndCalibration(string robotArmModuleIdentification) {
            // No check is made on the identification string here; it is sent as given, null
            // included.
            base.Channel.ResetTeachingAndCalibration(robotArmModuleIdentification);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginResetTeachingAndCalibration(string robotArmModuleIdentification, System.AsyncCallback callback, object asyncState) {
            // Passes the identification string and asyncState through unchanged; callback fires
            // when the reset request completes.
            return base.Channel.BeginResetTeachingAndCalibration(robotArmModuleIdentification, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndResetTeachingAndCalibration(System.IAsyncResult result) {
            // Rethrows any error from the asynchronous reset.
            base.Channel.EndResetTeachingAndCalibration(result);
        }
        
        private System.IAsyncResult OnBeginResetTeachingAndCalibration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Casting to string accepts null, so a null identifier travels the async path
            // unchanged instead of throwing here.
            string robotArmModuleIdentification = ((string)(inValues[0]));
            return this.BeginResetTeachingAndCalibration(robotArmModuleIdentification, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the reset produces no output values.
        /// </summary>
        private object[] OnEndResetTeachingAndCalibration(System.IAsyncResult result) {
            this.EndResetTeachingAndCalibration(result);
            return null;
        }
        
        /// <summary>
        /// Converts the completion state and raises ResetTeachingAndCalibrationCompleted only if a
        /// handler is attached.
        /// </summary>
        private void OnResetTeachingAndCalibrationCompleted(object state) {
            if ((this.ResetTeachingAndCalibrationCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ResetTeachingAndCalibrationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void ResetTeachingAndCalibrationAsync(string robotArmModuleIdentification) {
            // Forwards with a null userState.
            this.ResetTeachingAndCalibrationAsync(robotArmModuleIdentification, null);
        }
        
        /// <remarks/>
        public void ResetTeachingAndCalibrationAsync(string robotArmModuleIdentification, object userState) {
            // The delegates are created lazily, once per client instance.
            if ((this.onBeginResetTeachingAndCalibrationDelegate == null)) {
                this.onBeginResetTeachingAndCalibrationDelegate = new BeginOperationDelegate(this.OnBeginResetTeachingAndCalibration);
            }
            if ((this.onEndResetTeachingAndCalibrationDelegate == null)) {
                this.onEndResetTeachingAndCalibrationDelegate = new EndOperationDelegate(this.OnEndResetTeachingAndCalibration);
            }
            if ((this.onResetTeachingAndCalibrationCompletedDelegate == null)) {
                this.onResetTeachingAndCalibrationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnResetTeachingAndCalibrationCompleted);
            }
            // The identification string is the only entry in inValues, read back as index 0 by the
            // Begin adapter.
            this.InvokeAsync(this.onBeginResetTeachingAndCalibrationDelegate, new object[] {
                        robotArmModuleIdentification}, this.onEndResetTeachingAndCalibrationDelegate, this.onResetTeachingAndCalibrationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// <para>Sets the magnetic plate location in the transport unit.</para>
        /// </summary>
        /// <param name="stackDrawer">The transport unit mounting</param>
        /// <param name="location">The magnetic plate location</param>
        public void SetStackDrawerMagnetPlateLocation(ReferenceType stackDrawer, StackDrawerMagnetPlateLocation location) {
            // Sends the drawer reference and the location together in one blocking request.
            base.Channel.SetStackDrawerMagnetPlateLocation(stackDrawer, location);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetStackDrawerMagnetPlateLocation(ReferenceType stackDrawer, StackDrawerMagnetPlateLocation location, System.AsyncCallback callback, object asyncState) {
            // Starts the request without waiting; EndSetStackDrawerMagnetPlateLocation must be
            // called to finish it.
            return base.Channel.BeginSetStackDrawerMagnetPlateLocation(stackDrawer, location, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetStackDrawerMagnetPlateLocation(System.IAsyncResult result) {
            // Rethrows any error reported for the asynchronous request.
            base.Channel.EndSetStackDrawerMagnetPlateLocation(result);
        }
        
        /// <summary>
        /// Reads two positional arguments: index 0 is the drawer reference and index 1 is the
        /// location, in the order SetStackDrawerMagnetPlateLocationAsync packs them.
        /// </summary>
        private System.IAsyncResult OnBeginSetStackDrawerMagnetPlateLocation(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReferenceType stackDrawer = ((ReferenceType)(inValues[0]));
            // If the order here and the order in the packing array drift apart, the mismatch shows
            // up as an InvalidCastException at run time, not as a compile error.
            StackDrawerMagnetPlateLocation location = ((StackDrawerMagnetPlateLocation)(inValues[1]));
            return this.BeginSetStackDrawerMagnetPlateLocation(stackDrawer, location, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call; a null return marks that there are no output values.
        /// </summary>
        private object[] OnEndSetStackDrawerMagnetPlateLocation(System.IAsyncResult result) {
            this.EndSetStackDrawerMagnetPlateLocation(result);
            return null;
        }
        
        /// <summary>
        /// Raises SetStackDrawerMagnetPlateLocationCompleted with the error, the cancellation flag
        /// and the caller's user state.
        /// </summary>
        private void OnSetStackDrawerMagnetPlateLocationCompleted(object state) {
            if ((this.SetStackDrawerMagnetPlateLocationCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetStackDrawerMagnetPlateLocationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetStackDrawerMagnetPlateLocationAsync(ReferenceType stackDrawer, StackDrawerMagnetPlateLocation location) {
            // Forwards with no user state.
            this.SetStackDrawerMagnetPlateLocationAsync(stackDrawer, location, null);
        }
        
        /// <remarks/>
        public void SetStackDrawerMagnetPlateLocationAsync(ReferenceType stackDrawer, StackDrawerMagnetPlateLocation location, object userState) {
            // Caches the Begin adapter, End adapter and completion callback on first use.
            if ((this.onBeginSetStackDrawerMagnetPlateLocationDelegate == null)) {
                this.onBeginSetStackDrawerMagnetPlateLocationDelegate = new BeginOperationDelegate(this.OnBeginSetStackDrawerMagnetPlateLocation);
            }
            if ((this.onEndSetStackDrawerMagnetPlateLocationDelegate == null)) {
                this.onEndSetStackDrawerMagnetPlateLocationDelegate = new EndOperationDelegate(this.OnEndSetStackDrawerMagnetPlateLocation);
            }
            if ((this.onSetStackDrawerMagnetPlateLocationCompletedDelegate == null)) {
                this.onSetStackDrawerMagnetPlateLocationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetStackDrawerMagnetPlateLocationCompleted);
            }
            // stackDrawer goes to index 0 and location to index 1; keep this order in step with
            // OnBeginSetStackDrawerMagnetPlateLocation.
            this.InvokeAsync(this.onBeginSetStackDrawerMagnetPlateLocationDelegate, new object[] {
                        stackDrawer,
                        location}, this.onEndSetStackDrawerMagnetPlateLocationDelegate, this.onSetStackDrawerMagnetPlateLocationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// <para>Sets the teaching reference.</para>
        /// </summary>
        /// <param name="teachingReference">The teaching reference</param>
        public void SetTeachingReference(Vector teachingReference) {
            // Sends the single vector in a blocking call.
            base.Channel.SetTeachingReference(teachingReference);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetTeachingReference(Vector teachingReference, System.AsyncCallback callback, object asyncState) {
            // Starts sending the vector; completion is signalled through callback.
            return base.Channel.BeginSetTeachingReference(teachingReference, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetTeachingReference(System.IAsyncResult result) {
            // Rethrows any error from the asynchronous call.
            base.Channel.EndSetTeachingReference(result);
        }
        
        /// <summary>
        /// Unpacks the single Vector packed by SetTeachingReferenceAsync from index 0.
        /// </summary>
        private System.IAsyncResult OnBeginSetTeachingReference(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Vector teachingReference = ((Vector)(inValues[0]));
            return this.BeginSetTeachingReference(teachingReference, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the call has no output values.
        /// </summary>
        private object[] OnEndSetTeachingReference(System.IAsyncResult result) {
            this.EndSetTeachingReference(result);
            return null;
        }
        
        /// <summary>
        /// Raises SetTeachingReferenceCompleted only when a handler is attached.
        /// </summary>
        private void OnSetTeachingReferenceCompleted(object state) {
            if ((this.SetTeachingReferenceCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetTeachingReferenceCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetTeachingReferenceAsync(Vector teachingReference) {
            // Forwards with a null userState.
            this.SetTeachingReferenceAsync(teachingReference, null);
        }
        
        /// <remarks/>
        public void SetTeachingReferenceAsync(Vector teachingReference, object userState) {
            // The delegates are built once and reused for later calls.
            if ((this.onBeginSetTeachingReferenceDelegate == null)) {
                this.onBeginSetTeachingReferenceDelegate = new BeginOperationDelegate(this.OnBeginSetTeachingReference);
            }
            if ((this.onEndSetTeachingReferenceDelegate == null)) {
                this.onEndSetTeachingReferenceDelegate = new EndOperationDelegate(this.OnEndSetTeachingReference);
            }
            if ((this.onSetTeachingReferenceCompletedDelegate == null)) {
                this.onSetTeachingReferenceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetTeachingReferenceCompleted);
            }
            // The vector is the only element of inValues.
            this.InvokeAsync(this.onBeginSetTeachingReferenceDelegate, new object[] {
                        teachingReference}, this.onEndSetTeachingReferenceDelegate, this.onSetTeachingReferenceCompletedDelegate, userState);
        }
        
        /// <summary>
        /// <para>Sets a tool calibration value.</para><para/><para>The point must be teached afterwards for the calibration value to be stored on the tool.</para>
        /// </summary>
        /// <param name="robotResource">The robot arm</param>
        /// <param name="machineObjectReference">Tool reference</param>
        /// <param name="calibration">The tool calibration</param>
        /// <param name="referencePointId">Reference number for reference point</param>
        public void SetToolCalibration(RobotResources robotResource, ReferenceType machineObjectReference, Vector calibration, int referencePointId) {
            // All four values go out in one blocking request and none is validated on the client
            // side.
            base.Channel.SetToolCalibration(robotResource, machineObjectReference, calibration, referencePointId);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetToolCalibration(RobotResources robotResource, ReferenceType machineObjectReference, Vector calibration, int referencePointId, System.AsyncCallback callback, object asyncState) {
            // Starts the four-value request; EndSetToolCalibration must be called with the
            // returned IAsyncResult.
            return base.Channel.BeginSetToolCalibration(robotResource, machineObjectReference, calibration, referencePointId, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetToolCalibration(System.IAsyncResult result) {
            // Rethrows any error from the asynchronous calibration request.
            base.Channel.EndSetToolCalibration(result);
        }
        
        /// <summary>
        /// Reads four positional slots: 0 the robot resource, 1 the tool reference, 2 the
        /// calibration vector, 3 the reference point id.
        /// </summary>
        private System.IAsyncResult OnBeginSetToolCalibration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            RobotResources robotResource = ((RobotResources)(inValues[0]));
            ReferenceType machineObjectReference = ((ReferenceType)(inValues[1]));
            Vector calibration = ((Vector)(inValues[2]));
            // Unboxing to int needs a boxed int exactly. SetToolCalibrationAsync boxes its int
            // parameter, so the types match, but a long or short placed in this slot would throw
            // InvalidCastException.
            int referencePointId = ((int)(inValues[3]));
            return this.BeginSetToolCalibration(robotResource, machineObjectReference, calibration, referencePointId, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call and returns null because there are no output values.
        /// </summary>
        private object[] OnEndSetToolCalibration(System.IAsyncResult result) {
            this.EndSetToolCalibration(result);
            return null;
        }
        
        /// <summary>
        /// Raises SetToolCalibrationCompleted with the error, the cancellation flag and the user
        /// state.
        /// </summary>
        private void OnSetToolCalibrationCompleted(object state) {
            if ((this.SetToolCalibrationCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetToolCalibrationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetToolCalibrationAsync(RobotResources robotResource, ReferenceType machineObjectReference, Vector calibration, int referencePointId) {
            // Forwards with no user state.
            this.SetToolCalibrationAsync(robotResource, machineObjectReference, calibration, referencePointId, null);
        }
        
        /// <remarks/>
        public void SetToolCalibrationAsync(RobotResources robotResource, ReferenceType machineObjectReference, Vector calibration, int referencePointId, object userState) {
            // Creates the three calibration delegates on first use and stores them for reuse.
            if ((this.onBeginSetToolCalibrationDelegate == null)) {
                this.onBeginSetToolCalibrationDelegate = new BeginOperationDelegate(this.OnBeginSetToolCalibration);
            }
            if ((this.onEndSetToolCalibrationDelegate == null)) {
                this.onEndSetToolCalibrationDelegate = new EndOperationDelegate(this.OnEndSetToolCalibration);
            }
            if ((this.onSetToolCalibrationCompletedDelegate == null)) {
                this.onSetToolCalibrationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetToolCalibrationCompleted);
            }
            // The array order must equal the index order that OnBeginSetToolCalibration unpacks.
            this.InvokeAsync(this.onBeginSetToolCalibrationDelegate, new object[] {
                        robotResource,
                        machineObjectReference,
                        calibration,
                        referencePointId}, this.onEndSetToolCalibrationDelegate, this.onSetToolCalibrationCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TeachResponse PalPlusMachineWebserviceSoap.Teach(TeachRequest request) {
            // Sends the whole TeachRequest message through the channel; the public Teach overload
            // below builds that message from separate arguments.
            return base.Channel.Teach(request);
        }
        
        /// <summary>
        /// <para>Teaches machine components.</para>
        /// </summary>
        /// <param name="robotResource">The robot arm</param>
        /// <param name="machineObjectReference">The machine object reference</param>
        /// <param name="teachPoints">The points to teach</param>
        public void Teach(RobotResources robotResource, ReferenceType machineObjectReference, Vector[] teachPoints) {
            // The three arguments are copied into the fields of a new request object.
            TeachRequest inValue = new TeachRequest();
            inValue.robotResource = robotResource;
            inValue.machineObjectReference = machineObjectReference;
            inValue.teachPoints = teachPoints;
            // The cast is needed because the message-based Teach is an explicit interface
            // implementation, so it cannot be called as a member of this class.
            TeachResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).Teach(inValue);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginTeach(TeachRequest request, System.AsyncCallback callback, object asyncState) {
            // Begin half of the message-based contract; forwards the request unchanged to the
            // channel.
            return base.Channel.BeginTeach(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginTeach(RobotResources robotResource, ReferenceType machineObjectReference, Vector[] teachPoints, System.AsyncCallback callback, object asyncState) {
            // Builds the same request as the synchronous Teach before starting the asynchronous
            // send.
            TeachRequest inValue = new TeachRequest();
            inValue.robotResource = robotResource;
            inValue.machineObjectReference = machineObjectReference;
            inValue.teachPoints = teachPoints;
            // The cast reaches the explicit BeginTeach, which hands the message to the channel.
            return ((PalPlusMachineWebserviceSoap)(this)).BeginTeach(inValue, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TeachResponse PalPlusMachineWebserviceSoap.EndTeach(System.IAsyncResult result) {
            // Completes the asynchronous send and returns the response message, or rethrows the
            // call's error.
            return base.Channel.EndTeach(result);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndTeach(System.IAsyncResult result) {
            ((PalPlusMachineWebserviceSoap)(this)).EndTeach(result);
        }
        
        /// <summary>
        /// Rebuilds the three separate arguments from inValues, so the public BeginTeach can wrap
        /// them into a TeachRequest again.
        /// </summary>
        private System.IAsyncResult OnBeginTeach(object[] inValues, System.AsyncCallback callback, object asyncState) {
            RobotResources robotResource = ((RobotResources)(inValues[0]));
            ReferenceType machineObjectReference = ((ReferenceType)(inValues[1]));
            // Slot 2 holds the array of points; a null slot passes through as a null array.
            Vector[] teachPoints = ((Vector[])(inValues[2]));
            return this.BeginTeach(robotResource, machineObjectReference, teachPoints, callback, asyncState);
        }
        
        /// <summary>
        /// Completes through the public EndTeach, so any error thrown by the channel reaches
        /// ClientBase as the completion error.
        /// </summary>
        private object[] OnEndTeach(System.IAsyncResult result) {
            this.EndTeach(result);
            return null;
        }
        
        /// <summary>
        /// Raises TeachCompleted only when a handler is attached, with the error, the cancellation
        /// flag and the user state.
        /// </summary>
        private void OnTeachCompleted(object state) {
            if ((this.TeachCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.TeachCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void TeachAsync(RobotResources robotResource, ReferenceType machineObjectReference, Vector[] teachPoints) {
            // Forwards with a null userState.
            this.TeachAsync(robotResource, machineObjectReference, teachPoints, null);
        }
        
        /// <remarks/>
        public void TeachAsync(RobotResources robotResource, ReferenceType machineObjectReference, Vector[] teachPoints, object userState) {
            // The Teach delegates are created once per client instance and reused.
            if ((this.onBeginTeachDelegate == null)) {
                this.onBeginTeachDelegate = new BeginOperationDelegate(this.OnBeginTeach);
            }
            if ((this.onEndTeachDelegate == null)) {
                this.onEndTeachDelegate = new EndOperationDelegate(this.OnEndTeach);
            }
            if ((this.onTeachCompletedDelegate == null)) {
                this.onTeachCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnTeachCompleted);
            }
            // Packs the arguments in the order OnBeginTeach reads them: robot resource, object
            // reference, teach points.
            this.InvokeAsync(this.onBeginTeachDelegate, new object[] {
                        robotResource,
                        machineObjectReference,
                        teachPoints}, this.onEndTeachDelegate, this.onTeachCompletedDelegate, userState);
        }
        
        /// <summary>
        /// <para>Executes a tool teaching adapter action.</para>
        /// </summary>
        /// <param name="machineObjectReference">The machine object reference</param>
        /// <param name="action">The tool teaching adapter action</param>
        public void ExecuteToolTeachingAdapterAction(ReferenceType machineObjectReference, ToolTeachingAdapterAction action) {
            // Sends the reference and the action together and blocks until the reply.
            base.Channel.ExecuteToolTeachingAdapterAction(machineObjectReference, action);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginExecuteToolTeachingAdapterAction(ReferenceType machineObjectReference, ToolTeachingAdapterAction action, System.AsyncCallback callback, object asyncState) {
            // Starts the action request; callback fires when it completes.
            return base.Channel.BeginExecuteToolTeachingAdapterAction(machineObjectReference, action, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndExecuteToolTeachingAdapterAction(System.IAsyncResult result) {
            // Rethrows any error from the asynchronous action request.
            base.Channel.EndExecuteToolTeachingAdapterAction(result);
        }
        
        /// <summary>
        /// Slot 0 holds the machine object reference and slot 1 the action, matching the array
        /// built in ExecuteToolTeachingAdapterActionAsync.
        /// </summary>
        private System.IAsyncResult OnBeginExecuteToolTeachingAdapterAction(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReferenceType machineObjectReference = ((ReferenceType)(inValues[0]));
            ToolTeachingAdapterAction action = ((ToolTeachingAdapterAction)(inValues[1]));
            return this.BeginExecuteToolTeachingAdapterAction(machineObjectReference, action, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the action call has no output values.
        /// </summary>
        private object[] OnEndExecuteToolTeachingAdapterAction(System.IAsyncResult result) {
            this.EndExecuteToolTeachingAdapterAction(result);
            return null;
        }
        
        /// <summary>
        /// Raises ExecuteToolTeachingAdapterActionCompleted only if it has subscribers.
        /// </summary>
        private void OnExecuteToolTeachingAdapterActionCompleted(object state) {
            if ((this.ExecuteToolTeachingAdapterActionCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ExecuteToolTeachingAdapterActionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void ExecuteToolTeachingAdapterActionAsync(ReferenceType machineObjectReference, ToolTeachingAdapterAction action) {
            // Forwards with no user state.
            this.ExecuteToolTeachingAdapterActionAsync(machineObjectReference, action, null);
        }
        
        /// <remarks/>
        public void ExecuteToolTeachingAdapterActionAsync(ReferenceType machineObjectReference, ToolTeachingAdapterAction action, object userState) {
            // Lazily creates and caches the three delegates for this operation.
            if ((this.onBeginExecuteToolTeachingAdapterActionDelegate == null)) {
                this.onBeginExecuteToolTeachingAdapterActionDelegate = new BeginOperationDelegate(this.OnBeginExecuteToolTeachingAdapterAction);
            }
            if ((this.onEndExecuteToolTeachingAdapterActionDelegate == null)) {
                this.onEndExecuteToolTeachingAdapterActionDelegate = new EndOperationDelegate(this.OnEndExecuteToolTeachingAdapterAction);
            }
            if ((this.onExecuteToolTeachingAdapterActionCompletedDelegate == null)) {
                this.onExecuteToolTeachingAdapterActionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExecuteToolTeachingAdapterActionCompleted);
            }
            // The reference goes to index 0 and the action to index 1.
            this.InvokeAsync(this.onBeginExecuteToolTeachingAdapterActionDelegate, new object[] {
                        machineObjectReference,
                        action}, this.onEndExecuteToolTeachingAdapterActionDelegate, this.onExecuteToolTeachingAdapterActionCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public void EnableToolEepromAccess(ReferenceType robotArm) {
            // Blocking request for the given robot arm reference; errors surface as exceptions.
            base.Channel.EnableToolEepromAccess(robotArm);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginEnableToolEepromAccess(ReferenceType robotArm, System.AsyncCallback callback, object asyncState) {
            // Starts the request; EndEnableToolEepromAccess must be called with the returned
            // IAsyncResult.
            return base.Channel.BeginEnableToolEepromAccess(robotArm, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndEnableToolEepromAccess(System.IAsyncResult result) {
            // Rethrows any error from the asynchronous request.
            base.Channel.EndEnableToolEepromAccess(result);
        }
        
        /// <summary>
        /// Has the same shape as the other Begin adapters: inValues[0] must be the robot arm
        /// reference.
        /// </summary>
        private System.IAsyncResult OnBeginEnableToolEepromAccess(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReferenceType robotArm = ((ReferenceType)(inValues[0]));
            return this.BeginEnableToolEepromAccess(robotArm, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call and returns null because nothing is returned.
        /// </summary>
        private object[] OnEndEnableToolEepromAccess(System.IAsyncResult result) {
            this.EndEnableToolEepromAccess(result);
            return null;
        }
    }
}
