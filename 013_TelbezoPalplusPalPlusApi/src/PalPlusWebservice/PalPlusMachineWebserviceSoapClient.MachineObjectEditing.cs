#pragma warning disable 1591

namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice
{
    internal partial class PalPlusMachineWebserviceSoapClient : System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>, PalPlusMachineWebserviceSoap {
            /// <summary>
            /// Completion callback for GetMachineObjectByNamePathAsync. ClientBase posts it through
            /// the AsyncOperation that InvokeAsync creates, so it runs on the synchronization
            /// context that was current when the call started (a UI thread, for example) or on a
            /// pool thread if there was none.
            /// </summary>
            private void OnGetMachineObjectByNamePathCompleted(object state) {
                // With no subscriber the outcome is dropped, and so is any error. A failed call
                // with no handler attached raises nothing and throws nothing here.
                if ((this.GetMachineObjectByNamePathCompleted != null)) {
                    // The cast holds because this callback is only registered as the completion
                    // delegate passed to InvokeAsync, which always supplies its own
                    // completed-event args as state.
                    System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                    // e.Results is the object array returned by the end adapter for this
                    // operation. Error, Cancelled and UserState pass through unchanged, so a
                    // handler can match the event to the userState given when the call was
                    // started.
                    this.GetMachineObjectByNamePathCompleted(this, new GetMachineObjectByNamePathCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                }
            }

            /// <summary>
            /// Starts the call with a null userState. Use the overload below when several calls may
            /// overlap and the completed handler must tell them apart.
            /// </summary>
            public void GetMachineObjectByNamePathAsync(string[] pathNames) {
                this.GetMachineObjectByNamePathAsync(pathNames, null);
            }

            /// <summary>
            /// Returns at once. The outcome reaches the caller only through the
            /// GetMachineObjectByNamePathCompleted event, never as a return value or a thrown
            /// exception.
            /// </summary>
            public void GetMachineObjectByNamePathAsync(string[] pathNames, object userState) {
                // The three delegates are built on the first call and kept in fields of this
                // instance, so later calls reuse the same delegate objects instead of allocating
                // new ones each time.
                if ((this.onBeginGetMachineObjectByNamePathDelegate == null)) {
                    this.onBeginGetMachineObjectByNamePathDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginGetMachineObjectByNamePath);
                }
                if ((this.onEndGetMachineObjectByNamePathDelegate == null)) {
                    this.onEndGetMachineObjectByNamePathDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndGetMachineObjectByNamePath);
                }
                if ((this.onGetMachineObjectByNamePathCompletedDelegate == null)) {
                    this.onGetMachineObjectByNamePathCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMachineObjectByNamePathCompleted);
                }
                // pathNames becomes element 0 of the argument array, and the begin adapter reads
                // it back from that position. The two places must change together.
                base.InvokeAsync(this.onBeginGetMachineObjectByNamePathDelegate, new object[] {
                            pathNames}, this.onEndGetMachineObjectByNamePathDelegate, this.onGetMachineObjectByNamePathCompletedDelegate, userState);
            }

            /// <summary>
            /// Blocking call that waits on the calling thread for the reply and returns the string
            /// array. Any failure of the call surfaces as an exception from here.
            /// </summary>
            public string[] GetMachineObjectPath(ReferenceType reference) {
                return base.Channel.GetMachineObjectPath(reference);
            }

            /// <summary>
            /// Hidden from default IntelliSense listings by the Advanced setting. Starts the
            /// request and returns at once. The returned IAsyncResult must be passed to
            /// EndGetMachineObjectPath to obtain the paths or the failure.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            public System.IAsyncResult BeginGetMachineObjectPath(ReferenceType reference, System.AsyncCallback callback, object asyncState) {
                return base.Channel.BeginGetMachineObjectPath(reference, callback, asyncState);
            }

            /// <summary>
            /// Blocks until the request begun by BeginGetMachineObjectPath finishes, then returns
            /// its string array or throws its failure.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            public string[] EndGetMachineObjectPath(System.IAsyncResult result) {
                return base.Channel.EndGetMachineObjectPath(result);
            }

            /// <summary>
            /// Matches ClientBase's BeginOperationDelegate shape. InvokeAsync passes in the array
            /// built in GetMachineObjectPathAsync, and slot 0 must hold a ReferenceType (or null),
            /// otherwise the cast throws InvalidCastException.
            /// </summary>
            private System.IAsyncResult OnBeginGetMachineObjectPath(object[] inValues, System.AsyncCallback callback, object asyncState) {
                ReferenceType reference = ((ReferenceType)(inValues[0]));
                return this.BeginGetMachineObjectPath(reference, callback, asyncState);
            }

            /// <summary>
            /// Runs when the channel signals completion. A failure thrown by the End call is caught
            /// by ClientBase and delivered as e.Error instead of a result.
            /// </summary>
            private object[] OnEndGetMachineObjectPath(System.IAsyncResult result) {
                string[] retVal = this.EndGetMachineObjectPath(result);
                // The single return value is wrapped in a one-element array; this array is exactly
                // what OnGetMachineObjectPathCompleted later sees as e.Results.
                return new object[] {
                        retVal};
            }

            /// <summary>
            /// Raises GetMachineObjectPathCompleted on the captured context. When nothing is
            /// subscribed, the paths and any error are discarded.
            /// </summary>
            private void OnGetMachineObjectPathCompleted(object state) {
                if ((this.GetMachineObjectPathCompleted != null)) {
                    System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                    // Results, Error, Cancelled and UserState are handed over as received, so a
                    // handler must check Error before reading the result.
                    this.GetMachineObjectPathCompleted(this, new GetMachineObjectPathCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                }
            }

            /// <summary>
            /// Convenience overload with a null userState.
            /// </summary>
            public void GetMachineObjectPathAsync(ReferenceType reference) {
                this.GetMachineObjectPathAsync(reference, null);
            }

            /// <summary>
            /// Same pattern as the other XAsync methods: cache the begin, end and completion
            /// delegates once, then start the call through InvokeAsync.
            /// </summary>
            public void GetMachineObjectPathAsync(ReferenceType reference, object userState) {
                if ((this.onBeginGetMachineObjectPathDelegate == null)) {
                    this.onBeginGetMachineObjectPathDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginGetMachineObjectPath);
                }
                if ((this.onEndGetMachineObjectPathDelegate == null)) {
                    this.onEndGetMachineObjectPathDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndGetMachineObjectPath);
                }
                if ((this.onGetMachineObjectPathCompletedDelegate == null)) {
                    this.onGetMachineObjectPathCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMachineObjectPathCompleted);
                }
                // reference goes into slot 0, the index OnBeginGetMachineObjectPath reads it from.
                base.InvokeAsync(this.onBeginGetMachineObjectPathDelegate, new object[] {
                            reference}, this.onEndGetMachineObjectPathDelegate, this.onGetMachineObjectPathCompletedDelegate, userState);
            }

            /// <summary>
            /// Sends the reference and parameterFragment together in one request and returns the
            /// reply as a MachineObjectType.
            /// </summary>
            public MachineObjectType GetMachineObject(ReferenceType reference, ParameterFragment parameterFragment) {
                return base.Channel.GetMachineObject(reference, parameterFragment);
            }

            /// <summary>
            /// Starts the same request without blocking. Pair every call with exactly one
            /// EndGetMachineObject.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            public System.IAsyncResult BeginGetMachineObject(ReferenceType reference, ParameterFragment parameterFragment, System.AsyncCallback callback, object asyncState) {
                return base.Channel.BeginGetMachineObject(reference, parameterFragment, callback, asyncState);
            }

            /// <summary>
            /// Blocks until the matching BeginGetMachineObject finishes, then returns the object or
            /// throws its failure.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            public MachineObjectType EndGetMachineObject(System.IAsyncResult result) {
                return base.Channel.EndGetMachineObject(result);
            }

            /// <summary>
            /// Two slots are read: 0 is the ReferenceType and 1 the ParameterFragment. Swapping
            /// them in GetMachineObjectAsync makes the first cast throw InvalidCastException,
            /// unless both values happen to be null.
            /// </summary>
            private System.IAsyncResult OnBeginGetMachineObject(object[] inValues, System.AsyncCallback callback, object asyncState) {
                ReferenceType reference = ((ReferenceType)(inValues[0]));
                ParameterFragment parameterFragment = ((ParameterFragment)(inValues[1]));
                return this.BeginGetMachineObject(reference, parameterFragment, callback, asyncState);
            }

            /// <summary>
            /// Packs the MachineObjectType into a one-element array for ClientBase to carry to
            /// OnGetMachineObjectCompleted.
            /// </summary>
            private object[] OnEndGetMachineObject(System.IAsyncResult result) {
                MachineObjectType retVal = this.EndGetMachineObject(result);
                return new object[] {
                        retVal};
            }

            /// <summary>
            /// Runs through the SendOrPostCallback cached in onGetMachineObjectCompletedDelegate.
            /// It does nothing when GetMachineObjectCompleted has no handlers.
            /// </summary>
            private void OnGetMachineObjectCompleted(object state) {
                if ((this.GetMachineObjectCompleted != null)) {
                    System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                    // GetMachineObjectCompletedEventArgs receives the whole Results array produced
                    // by OnEndGetMachineObject.
                    this.GetMachineObjectCompleted(this, new GetMachineObjectCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                }
            }

            /// <summary>
            /// Overload with a null userState.
            /// </summary>
            public void GetMachineObjectAsync(ReferenceType reference, ParameterFragment parameterFragment) {
                this.GetMachineObjectAsync(reference, parameterFragment, null);
            }

            /// <summary>
            /// The order in the argument array below (reference, then parameterFragment) is the
            /// contract with OnBeginGetMachineObject's slot indexes.
            /// </summary>
            public void GetMachineObjectAsync(ReferenceType reference, ParameterFragment parameterFragment, object userState) {
                if ((this.onBeginGetMachineObjectDelegate == null)) {
                    this.onBeginGetMachineObjectDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginGetMachineObject);
                }
                if ((this.onEndGetMachineObjectDelegate == null)) {
                    this.onEndGetMachineObjectDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndGetMachineObject);
                }
                if ((this.onGetMachineObjectCompletedDelegate == null)) {
                    this.onGetMachineObjectCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMachineObjectCompleted);
                }
                // Two arguments travel boxed in one object array. Adding a parameter means
                // extending this array and the begin adapter together.
                base.InvokeAsync(this.onBeginGetMachineObjectDelegate, new object[] {
                            reference,
                            parameterFragment}, this.onEndGetMachineObjectDelegate, this.onGetMachineObjectCompletedDelegate, userState);
            }
            /// <summary>
            /// Explicit interface member that takes the GetObstaclesRequest wrapper. It can only be
            /// called through a PalPlusMachineWebserviceSoap reference, which is why the public
            /// overloads below cast this first.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            GetObstaclesResponse PalPlusMachineWebserviceSoap.GetObstacles(GetObstaclesRequest request) {
                return base.Channel.GetObstacles(request);
            }

            /// <summary>
            /// Builds an empty request wrapper, sends it and returns GetObstaclesResult as
            /// received, so callers never handle the wrapper types.
            /// </summary>
            public InaccessibleSpaceType[] GetObstacles() {
                GetObstaclesRequest inValue = new GetObstaclesRequest();
                // The cast is needed because the request-taking overload is implemented explicitly
                // and is not visible on the class type.
                GetObstaclesResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).GetObstacles(inValue);
                return retVal.GetObstaclesResult;
            }

            /// <summary>
            /// Explicit Begin that takes the wrapper. It is reached from the public
            /// BeginGetObstacles through an interface cast.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetObstacles(GetObstaclesRequest request, System.AsyncCallback callback, object asyncState) {
                return base.Channel.BeginGetObstacles(request, callback, asyncState);
            }

            /// <summary>
            /// Public Begin without operation arguments. It creates the empty request itself, so
            /// the caller passes only the callback and the state.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            public System.IAsyncResult BeginGetObstacles(System.AsyncCallback callback, object asyncState) {
                GetObstaclesRequest inValue = new GetObstaclesRequest();
                return ((PalPlusMachineWebserviceSoap)(this)).BeginGetObstacles(inValue, callback, asyncState);
            }

            /// <summary>
            /// Returns the raw response wrapper. The public EndGetObstacles below unwraps it.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            GetObstaclesResponse PalPlusMachineWebserviceSoap.EndGetObstacles(System.IAsyncResult result) {
                return base.Channel.EndGetObstacles(result);
            }

            /// <summary>
            /// Completes a call started by either BeginGetObstacles overload, since both reach the
            /// same channel operation, and returns only GetObstaclesResult.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            public InaccessibleSpaceType[] EndGetObstacles(System.IAsyncResult result) {
                GetObstaclesResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).EndGetObstacles(result);
                return retVal.GetObstaclesResult;
            }

            /// <summary>
            /// inValues is ignored. GetObstaclesAsync passes null for it, and that works only
            /// because nothing here indexes the array.
            /// </summary>
            private System.IAsyncResult OnBeginGetObstacles(object[] inValues, System.AsyncCallback callback, object asyncState) {
                return this.BeginGetObstacles(callback, asyncState);
            }

            /// <summary>
            /// Wraps the unwrapped obstacle array as element 0 of the Results array.
            /// </summary>
            private object[] OnEndGetObstacles(System.IAsyncResult result) {
                InaccessibleSpaceType[] retVal = this.EndGetObstacles(result);
                return new object[] {
                        retVal};
            }

            /// <summary>
            /// Raises GetObstaclesCompleted when a handler is attached, carrying the obstacle
            /// array, any error and the caller's userState.
            /// </summary>
            private void OnGetObstaclesCompleted(object state) {
                if ((this.GetObstaclesCompleted != null)) {
                    System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                    this.GetObstaclesCompleted(this, new GetObstaclesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                }
            }

            /// <summary>
            /// Overload with a null userState.
            /// </summary>
            public void GetObstaclesAsync() {
                this.GetObstaclesAsync(null);
            }

            /// <summary>
            /// Lazily caches the three delegates like the other XAsync methods.
            /// </summary>
            public void GetObstaclesAsync(object userState) {
                if ((this.onBeginGetObstaclesDelegate == null)) {
                    this.onBeginGetObstaclesDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginGetObstacles);
                }
                if ((this.onEndGetObstaclesDelegate == null)) {
                    this.onEndGetObstaclesDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndGetObstacles);
                }
                if ((this.onGetObstaclesCompletedDelegate == null)) {
                    this.onGetObstaclesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetObstaclesCompleted);
                }
                // The operation takes no arguments, so null is passed where the other operations
                // pass an argument array.
                base.InvokeAsync(this.onBeginGetObstaclesDelegate, null, this.onEndGetObstaclesDelegate, this.onGetObstaclesCompletedDelegate, userState);
            }

            /// <summary>
            /// Returns nothing. Success is signalled only by the call finishing without an
            /// exception.
            /// </summary>
            public void SaveMachineObject(MachineObjectType machineObjectData) {
                base.Channel.SaveMachineObject(machineObjectData);
            }

            /// <summary>
            /// Starts the save without blocking. EndSaveMachineObject must be called to observe
            /// whether it failed.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            public System.IAsyncResult BeginSaveMachineObject(MachineObjectType machineObjectData, System.AsyncCallback callback, object asyncState) {
                return base.Channel.BeginSaveMachineObject(machineObjectData, callback, asyncState);
            }

            /// <summary>
            /// Blocks until the save finishes. It returns nothing, but it throws if the save
            /// failed.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            public void EndSaveMachineObject(System.IAsyncResult result) {
                base.Channel.EndSaveMachineObject(result);
            }

            /// <summary>
            /// Slot 0 must be a MachineObjectType (or null) as packed by SaveMachineObjectAsync.
            /// </summary>
            private System.IAsyncResult OnBeginSaveMachineObject(object[] inValues, System.AsyncCallback callback, object asyncState) {
                MachineObjectType machineObjectData = ((MachineObjectType)(inValues[0]));
                return this.BeginSaveMachineObject(machineObjectData, callback, asyncState);
            }

            /// <summary>
            /// Void operation: EndSaveMachineObject is still called so that a failure is thrown
            /// here and reaches the completed event as e.Error. It then returns null because there
            /// is no result to carry.
            /// </summary>
            private object[] OnEndSaveMachineObject(System.IAsyncResult result) {
                this.EndSaveMachineObject(result);
                return null;
            }

            /// <summary>
            /// A plain AsyncCompletedEventArgs is used, with no Results, since
            /// OnEndSaveMachineObject supplies none.
            /// </summary>
            private void OnSaveMachineObjectCompleted(object state) {
                if ((this.SaveMachineObjectCompleted != null)) {
                    System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                    this.SaveMachineObjectCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
                }
            }

            /// <summary>
            /// Overload with a null userState.
            /// </summary>
            public void SaveMachineObjectAsync(MachineObjectType machineObjectData) {
                this.SaveMachineObjectAsync(machineObjectData, null);
            }

            /// <summary>
            /// Starts the save through InvokeAsync. Completion, success or failure, is reported
            /// only via SaveMachineObjectCompleted.
            /// </summary>
            public void SaveMachineObjectAsync(MachineObjectType machineObjectData, object userState) {
                if ((this.onBeginSaveMachineObjectDelegate == null)) {
                    this.onBeginSaveMachineObjectDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginSaveMachineObject);
                }
                if ((this.onEndSaveMachineObjectDelegate == null)) {
                    this.onEndSaveMachineObjectDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndSaveMachineObject);
                }
                if ((this.onSaveMachineObjectCompletedDelegate == null)) {
                    this.onSaveMachineObjectCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveMachineObjectCompleted);
                }
                // machineObjectData occupies slot 0, matching OnBeginSaveMachineObject.
                base.InvokeAsync(this.onBeginSaveMachineObjectDelegate, new object[] {
                            machineObjectData}, this.onEndSaveMachineObjectDelegate, this.onSaveMachineObjectCompletedDelegate, userState);
            }

            /// <summary>
            /// Sends the signal reference and the on/off flag. It returns nothing and reports
            /// failure only by throwing.
            /// </summary>
            public void SetSignal(ReferenceType inputSignal, bool signalOn) {
                base.Channel.SetSignal(inputSignal, signalOn);
            }

            /// <summary>
            /// Non-blocking form. Pair it with EndSetSignal to surface errors.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            public System.IAsyncResult BeginSetSignal(ReferenceType inputSignal, bool signalOn, System.AsyncCallback callback, object asyncState) {
                return base.Channel.BeginSetSignal(inputSignal, signalOn, callback, asyncState);
            }

            /// <summary>
            /// Blocks until the SetSignal request finishes. There is no return value, only a
            /// possible exception.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            public void EndSetSignal(System.IAsyncResult result) {
                base.Channel.EndSetSignal(result);
            }

            /// <summary>
            /// signalOn arrives boxed in slot 1, and the unboxing cast needs an actual bool there.
            /// A boxed int such as 1 would throw InvalidCastException rather than convert to true.
            /// </summary>
            private System.IAsyncResult OnBeginSetSignal(object[] inValues, System.AsyncCallback callback, object asyncState) {
                ReferenceType inputSignal = ((ReferenceType)(inValues[0]));
                bool signalOn = ((bool)(inValues[1]));
                return this.BeginSetSignal(inputSignal, signalOn, callback, asyncState);
            }

            /// <summary>
            /// Void operation: calls EndSetSignal only to let any failure propagate into e.Error,
            /// then returns null.
            /// </summary>
            private object[] OnEndSetSignal(System.IAsyncResult result) {
                this.EndSetSignal(result);
                return null;
            }

            /// <summary>
            /// Raises SetSignalCompleted with AsyncCompletedEventArgs, since the operation has no
            /// result.
            /// </summary>
            private void OnSetSignalCompleted(object state) {
                if ((this.SetSignalCompleted != null)) {
                    System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                    this.SetSignalCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
                }
            }

            /// <summary>
            /// Overload with a null userState.
            /// </summary>
            public void SetSignalAsync(ReferenceType inputSignal, bool signalOn) {
                this.SetSignalAsync(inputSignal, signalOn, null);
            }

            /// <summary>
            /// Lazily caches the delegates, then starts the request with both arguments packed in
            /// order.
            /// </summary>
            public void SetSignalAsync(ReferenceType inputSignal, bool signalOn, object userState) {
                if ((this.onBeginSetSignalDelegate == null)) {
                    this.onBeginSetSignalDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginSetSignal);
                }
                if ((this.onEndSetSignalDelegate == null)) {
                    this.onEndSetSignalDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndSetSignal);
                }
                if ((this.onSetSignalCompletedDelegate == null)) {
                    this.onSetSignalCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetSignalCompleted);
                }
                // signalOn is boxed into the array here and unboxed again by OnBeginSetSignal. Its
                // declared type bool must stay the same in both places.
                base.InvokeAsync(this.onBeginSetSignalDelegate, new object[] {
                            inputSignal,
                            signalOn}, this.onEndSetSignalDelegate, this.onSetSignalCompletedDelegate, userState);
            }

            /// <summary>
            /// Takes no arguments and returns nothing. Only an exception tells the caller that it
            /// failed.
            /// </summary>
            public void PersistMachineConfiguration() {
                base.Channel.PersistMachineConfiguration();
            }

            /// <summary>
            /// Non-blocking start. Call EndPersistMachineConfiguration with the returned
            /// IAsyncResult.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            public System.IAsyncResult BeginPersistMachineConfiguration(System.AsyncCallback callback, object asyncState) {
                return base.Channel.BeginPersistMachineConfiguration(callback, asyncState);
            }

            /// <summary>
            /// Blocks until the request completes and throws if it failed.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            public void EndPersistMachineConfiguration(System.IAsyncResult result) {
                base.Channel.EndPersistMachineConfiguration(result);
            }

            /// <summary>
            /// inValues is ignored. PersistMachineConfigurationAsync passes null for it.
            /// </summary>
            private System.IAsyncResult OnBeginPersistMachineConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
                return this.BeginPersistMachineConfiguration(callback, asyncState);
            }

            /// <summary>
            /// No result to pass on. The End call exists only to surface a failure as e.Error.
            /// </summary>
            private object[] OnEndPersistMachineConfiguration(System.IAsyncResult result) {
                this.EndPersistMachineConfiguration(result);
                return null;
            }

            /// <summary>
            /// Raises PersistMachineConfigurationCompleted when subscribed, with no Results.
            /// </summary>
            private void OnPersistMachineConfigurationCompleted(object state) {
                if ((this.PersistMachineConfigurationCompleted != null)) {
                    System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                    this.PersistMachineConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
                }
            }

            /// <summary>
            /// Overload with a null userState.
            /// </summary>
            public void PersistMachineConfigurationAsync() {
                this.PersistMachineConfigurationAsync(null);
            }

            /// <summary>
            /// Same delegate caching as the other operations. Null is passed as the argument array
            /// because the operation has no parameters.
            /// </summary>
            public void PersistMachineConfigurationAsync(object userState) {
                if ((this.onBeginPersistMachineConfigurationDelegate == null)) {
                    this.onBeginPersistMachineConfigurationDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginPersistMachineConfiguration);
                }
                if ((this.onEndPersistMachineConfigurationDelegate == null)) {
                    this.onEndPersistMachineConfigurationDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndPersistMachineConfiguration);
                }
                if ((this.onPersistMachineConfigurationCompletedDelegate == null)) {
                    this.onPersistMachineConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPersistMachineConfigurationCompleted);
                }
                base.InvokeAsync(this.onBeginPersistMachineConfigurationDelegate, null, this.onEndPersistMachineConfigurationDelegate, this.onPersistMachineConfigurationCompletedDelegate, userState);
            }

            /// <summary>
            /// Sends referenceObject and returns the MachineObjectType built from the reply.
            /// </summary>
            public MachineObjectType CreateMachineObject(ReferenceType referenceObject) {
                return base.Channel.CreateMachineObject(referenceObject);
            }

            /// <summary>
            /// Non-blocking start. Complete it with EndCreateMachineObject.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            public System.IAsyncResult BeginCreateMachineObject(ReferenceType referenceObject, System.AsyncCallback callback, object asyncState) {
                return base.Channel.BeginCreateMachineObject(referenceObject, callback, asyncState);
            }

            /// <summary>
            /// Blocks until the create request finishes and returns the new object or throws the
            /// failure.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            public MachineObjectType EndCreateMachineObject(System.IAsyncResult result) {
                return base.Channel.EndCreateMachineObject(result);
            }

            /// <summary>
            /// Slot 0 must hold the ReferenceType packed by CreateMachineObjectAsync.
            /// </summary>
            private System.IAsyncResult OnBeginCreateMachineObject(object[] inValues, System.AsyncCallback callback, object asyncState) {
                ReferenceType referenceObject = ((ReferenceType)(inValues[0]));
                return this.BeginCreateMachineObject(referenceObject, callback, asyncState);
            }

            /// <summary>
            /// Wraps the created object as the single element of the Results array.
            /// </summary>
            private object[] OnEndCreateMachineObject(System.IAsyncResult result) {
                MachineObjectType retVal = this.EndCreateMachineObject(result);
                return new object[] {
                        retVal};
            }

            /// <summary>
            /// Raises CreateMachineObjectCompleted with the one-element Results array, or does
            /// nothing without handlers.
            /// </summary>
            private void OnCreateMachineObjectCompleted(object state) {
                if ((this.CreateMachineObjectCompleted != null)) {
                    System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                    this.CreateMachineObjectCompleted(this, new CreateMachineObjectCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                }
            }

            /// <summary>
            /// Overload with a null userState.
            /// </summary>
            public void CreateMachineObjectAsync(ReferenceType referenceObject) {
                this.CreateMachineObjectAsync(referenceObject, null);
            }

            /// <summary>
            /// Caches the three delegates on first use and starts the call through InvokeAsync.
            /// </summary>
            public void CreateMachineObjectAsync(ReferenceType referenceObject, object userState) {
                if ((this.onBeginCreateMachineObjectDelegate == null)) {
                    this.onBeginCreateMachineObjectDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginCreateMachineObject);
                }
                if ((this.onEndCreateMachineObjectDelegate == null)) {
                    this.onEndCreateMachineObjectDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndCreateMachineObject);
                }
                if ((this.onCreateMachineObjectCompletedDelegate == null)) {
                    this.onCreateMachineObjectCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateMachineObjectCompleted);
                }
                // referenceObject goes into slot 0.
                base.InvokeAsync(this.onBeginCreateMachineObjectDelegate, new object[] {
                            referenceObject}, this.onEndCreateMachineObjectDelegate, this.onCreateMachineObjectCompletedDelegate, userState);
            }

            /// <summary>
            /// Like CreateMachineObject, but it also sends parentReference as a second
            /// ReferenceType in the same request.
            /// </summary>
            public MachineObjectType CreateMachineObjectChild(ReferenceType referenceObject, ReferenceType parentReference) {
                return base.Channel.CreateMachineObjectChild(referenceObject, parentReference);
            }

            /// <summary>
            /// Non-blocking start. Complete it with EndCreateMachineObjectChild.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            public System.IAsyncResult BeginCreateMachineObjectChild(ReferenceType referenceObject, ReferenceType parentReference, System.AsyncCallback callback, object asyncState) {
                return base.Channel.BeginCreateMachineObjectChild(referenceObject, parentReference, callback, asyncState);
            }

            /// <summary>
            /// Blocks until the request finishes and returns the reply or throws.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            public MachineObjectType EndCreateMachineObjectChild(System.IAsyncResult result) {
                return base.Channel.EndCreateMachineObjectChild(result);
            }

            /// <summary>
            /// Both slots hold ReferenceType, so swapping them in CreateMachineObjectChildAsync
            /// passes both casts and sends the parent as the object and the object as the parent,
            /// with no error raised here.
            /// </summary>
            private System.IAsyncResult OnBeginCreateMachineObjectChild(object[] inValues, System.AsyncCallback callback, object asyncState) {
                ReferenceType referenceObject = ((ReferenceType)(inValues[0]));
                ReferenceType parentReference = ((ReferenceType)(inValues[1]));
                return this.BeginCreateMachineObjectChild(referenceObject, parentReference, callback, asyncState);
            }

            /// <summary>
            /// Packs the returned MachineObjectType as the only element of Results.
            /// </summary>
            private object[] OnEndCreateMachineObjectChild(System.IAsyncResult result) {
                MachineObjectType retVal = this.EndCreateMachineObjectChild(result);
                return new object[] {
                        retVal};
            }

            /// <summary>
            /// Raises CreateMachineObjectChildCompleted when handlers exist, passing through
            /// Results, Error, Cancelled and UserState.
            /// </summary>
            private void OnCreateMachineObjectChildCompleted(object state) {
                if ((this.CreateMachineObjectChildCompleted != null)) {
                    System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                    this.CreateMachineObjectChildCompleted(this, new CreateMachineObjectChildCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                }
            }

            /// <summary>
            /// Overload with a null userState.
            /// </summary>
            public void CreateMachineObjectChildAsync(ReferenceType referenceObject, ReferenceType parentReference) {
                this.CreateMachineObjectChildAsync(referenceObject, parentReference, null);
            }

            /// <summary>
            /// Lazily builds and caches the three delegates for this operation.
            /// </summary>
            public void CreateMachineObjectChildAsync(ReferenceType referenceObject, ReferenceType parentReference, object userState) {
                if ((this.onBeginCreateMachineObjectChildDelegate == null)) {
                    this.onBeginCreateMachineObjectChildDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginCreateMachineObjectChild);
                }
                if ((this.onEndCreateMachineObjectChildDelegate == null)) {
                    this.onEndCreateMachineObjectChildDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndCreateMachineObjectChild);
                }
                if ((this.onCreateMachineObjectChildCompletedDelegate == null)) {
                    this.onCreateMachineObjectChildCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateMachineObjectChildCompleted);
                }
                // Order matters: referenceObject in slot 0 and parentReference in slot 1, as
                // OnBeginCreateMachineObjectChild expects.
                base.InvokeAsync(this.onBeginCreateMachineObjectChildDelegate, new object[] {
                            referenceObject,
                            parentReference}, this.onEndCreateMachineObjectChildDelegate, this.onCreateMachineObjectChildCompletedDelegate, userState);
            }

            /// <summary>
            /// Sends the source reference and targetName and returns the MachineObjectType from the
            /// reply. targetName is not checked here for null or empty values.
            /// </summary>
            public MachineObjectType CopyMachineObject(ReferenceType machineObjectSource, string targetName) {
                return base.Channel.CopyMachineObject(machineObjectSource, targetName);
            }

            /// <summary>
            /// Non-blocking start. Complete it with EndCopyMachineObject.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            public System.IAsyncResult BeginCopyMachineObject(ReferenceType machineObjectSource, string targetName, System.AsyncCallback callback, object asyncState) {
                return base.Channel.BeginCopyMachineObject(machineObjectSource, targetName, callback, asyncState);
            }

            /// <summary>
            /// Blocks until the copy request finishes and returns the result or throws.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            public MachineObjectType EndCopyMachineObject(System.IAsyncResult result) {
                return base.Channel.EndCopyMachineObject(result);
            }

            /// <summary>
            /// Slot 1 is cast to string. A null there casts without error and is passed on as null.
            /// </summary>
            private System.IAsyncResult OnBeginCopyMachineObject(object[] inValues, System.AsyncCallback callback, object asyncState) {
                ReferenceType machineObjectSource = ((ReferenceType)(inValues[0]));
                string targetName = ((string)(inValues[1]));
                return this.BeginCopyMachineObject(machineObjectSource, targetName, callback, asyncState);
            }

            /// <summary>
            /// Wraps the copy's MachineObjectType in a one-element array for the completed event.
            /// </summary>
            private object[] OnEndCopyMachineObject(System.IAsyncResult result) {
                MachineObjectType retVal = this.EndCopyMachineObject(result);
                return new object[] {
                        retVal};
            }

            /// <summary>
            /// Raises CopyMachineObjectCompleted when subscribed. Otherwise the result and any
            /// error are dropped.
            /// </summary>
            private void OnCopyMachineObjectCompleted(object state) {
                if ((this.CopyMachineObjectCompleted != null)) {
                    System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                    this.CopyMachineObjectCompleted(this, new CopyMachineObjectCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                }
            }

            /// <summary>
            /// Overload with a null userState.
            /// </summary>
            public void CopyMachineObjectAsync(ReferenceType machineObjectSource, string targetName) {
                this.CopyMachineObjectAsync(machineObjectSource, targetName, null);
            }

            /// <summary>
            /// Caches the delegates on first use, then starts the copy through InvokeAsync.
            /// </summary>
            public void CopyMachineObjectAsync(ReferenceType machineObjectSource, string targetName, object userState) {
                if ((this.onBeginCopyMachineObjectDelegate == null)) {
                    this.onBeginCopyMachineObjectDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginCopyMachineObject);
                }
                if ((this.onEndCopyMachineObjectDelegate == null)) {
                    this.onEndCopyMachineObjectDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndCopyMachineObject);
                }
                if ((this.onCopyMachineObjectCompletedDelegate == null)) {
                    this.onCopyMachineObjectCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCopyMachineObjectCompleted);
                }
                // machineObjectSource in slot 0 and targetName in slot 1, matching
                // OnBeginCopyMachineObject.
                base.InvokeAsync(this.onBeginCopyMachineObjectDelegate, new object[] {
                            machineObjectSource,
                            targetName}, this.onEndCopyMachineObjectDelegate, this.onCopyMachineObjectCompletedDelegate, userState);
            }
            /// <summary>
            /// Explicit interface member that takes the RegisterVolatileObject wrapper and returns
            /// RegisterVolatileObject1. It is reachable only through the interface type.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            RegisterVolatileObject1 PalPlusMachineWebserviceSoap.CreateVial(RegisterVolatileObject request) {
                return base.Channel.CreateVial(request);
            }

            /// <summary>
            /// Copies the three parameters into a new RegisterVolatileObject, sends it and returns
            /// RegisterVolatileObjectResult. For example, CreateVial(t, 2, 7u) sends target t,
            /// index 2 and sampleScopeId 7, and returns only the ReferenceType from the reply.
            /// </summary>
            public ReferenceType CreateVial(ReferenceType target, int index, uint sampleScopeId) {
                RegisterVolatileObject inValue = new RegisterVolatileObject();
                inValue.target = target;
                inValue.index = index;
                inValue.sampleScopeId = sampleScopeId;
                // The interface cast selects the explicit wrapper-taking member, which cannot be
                // called on the class type.
                RegisterVolatileObject1 retVal = ((PalPlusMachineWebserviceSoap)(this)).CreateVial(inValue);
                return retVal.RegisterVolatileObjectResult;
            }

            /// <summary>
            /// Explicit Begin taking the wrapper. The public BeginCreateVial below reaches it
            /// through a cast.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            System.IAsyncResult PalPlusMachineWebserviceSoap.BeginCreateVial(RegisterVolatileObject request, System.AsyncCallback callback, object asyncState) {
                return base.Channel.BeginCreateVial(request, callback, asyncState);
            }

            /// <summary>
            /// Fills the same three wrapper fields as CreateVial before starting the request, so
            /// both forms send identical messages.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            public System.IAsyncResult BeginCreateVial(ReferenceType target, int index, uint sampleScopeId, System.AsyncCallback callback, object asyncState) {
                RegisterVolatileObject inValue = new RegisterVolatileObject();
                inValue.target = target;
                inValue.index = index;
                inValue.sampleScopeId = sampleScopeId;
                return ((PalPlusMachineWebserviceSoap)(this)).BeginCreateVial(inValue, callback, asyncState);
            }

            /// <summary>
            /// Returns the raw RegisterVolatileObject1 reply. The public EndCreateVial unwraps it.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            RegisterVolatileObject1 PalPlusMachineWebserviceSoap.EndCreateVial(System.IAsyncResult result) {
                return base.Channel.EndCreateVial(result);
            }

            /// <summary>
            /// Completes a call from either BeginCreateVial form and returns
            /// RegisterVolatileObjectResult.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
            public ReferenceType EndCreateVial(System.IAsyncResult result) {
                RegisterVolatileObject1 retVal = ((PalPlusMachineWebserviceSoap)(this)).EndCreateVial(result);
                return retVal.RegisterVolatileObjectResult;
            }

            /// <summary>
            /// Slot 1 must hold a boxed int and slot 2 a boxed uint. Unboxing needs the exact type,
            /// so putting a uint in slot 1, or an int such as 5 in slot 2, throws
            /// InvalidCastException.
            /// </summary>
            private System.IAsyncResult OnBeginCreateVial(object[] inValues, System.AsyncCallback callback, object asyncState) {
                ReferenceType target = ((ReferenceType)(inValues[0]));
                int index = ((int)(inValues[1]));
                uint sampleScopeId = ((uint)(inValues[2]));
                return this.BeginCreateVial(target, index, sampleScopeId, callback, asyncState);
            }

            /// <summary>
            /// Wraps the returned ReferenceType as element 0 of the Results array.
            /// </summary>
            private object[] OnEndCreateVial(System.IAsyncResult result) {
                ReferenceType retVal = this.EndCreateVial(result);
                return new object[] {
                        retVal};
            }

            /// <summary>
            /// Raises CreateVialCompleted with the one-element array from OnEndCreateVial as
            /// Results, or does nothing when no handler is attached.
            /// </summary>
            private void OnCreateVialCompleted(object state) {
                if ((this.CreateVialCompleted != null)) {
                    System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                    this.CreateVialCompleted(this, new CreateVialCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                }
            }
    }
}

#pragma warning restore 1591
