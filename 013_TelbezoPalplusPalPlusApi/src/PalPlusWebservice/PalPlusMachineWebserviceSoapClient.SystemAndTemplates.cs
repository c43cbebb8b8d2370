/*
 * Wraps system-level and template operations of the machine web service in this client, each
 * exposed in three calling styles that all end on the WCF channel held by ClientBase. The blocking
 * method forwards straight to base.Channel. The Begin/End pair does the same with the IAsyncResult
 * pattern. The event-based Async method hands three private adapters to ClientBase.InvokeAsync:
 * OnBegin unpacks an object[] of arguments, OnEnd packs the result back into an object[], and
 * OnCompleted raises the matching Completed event. Adapter delegates are built on first use and
 * cached in per-operation fields shared by every later call on the same client instance.
 */
namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice {
    internal partial class PalPlusMachineWebserviceSoapClient : System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>, PalPlusMachineWebserviceSoap {
        
    #region Restart
        /// <summary>
        /// Finishes a restart started through the channel's Begin call for the same operation; it
        /// blocks until the call is done, and a fault from the service is thrown here rather than
        /// at Begin time.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndRestartSystem(System.IAsyncResult result) {
            base.Channel.EndRestartSystem(result);
        }
        
        /// <summary>
        /// Adapter matching BeginOperationDelegate so InvokeAsync can start the call from an
        /// untyped argument array; inValues[0] must hold the boxed Guid placed there by
        /// RestartSystemAsync, or the unboxing cast throws InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginRestartSystem(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            return this.BeginRestartSystem(clientId, callback, asyncState);
        }
        
        /// <summary>
        /// The operation has no return value, so null is handed back; that is why the completion
        /// handler below builds a plain AsyncCompletedEventArgs without a Results payload.
        /// </summary>
        private object[] OnEndRestartSystem(System.IAsyncResult result) {
            this.EndRestartSystem(result);
            return null;
        }
        
        /// <summary>
        /// Runs through the SendOrPostCallback given to InvokeAsync, so state is the
        /// InvokeAsyncCompletedEventArgs ClientBase produced; if nobody subscribed, the outcome,
        /// including any error caught from the End call, is dropped silently.
        /// </summary>
        private void OnRestartSystemCompleted(object state) {
            if ((this.RestartSystemCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Copies the error, cancel flag and caller token into the public event args, so
                // subscribers must check e.Error themselves because nothing is thrown on this
                // path.
                this.RestartSystemCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Same as the two-argument overload with no userState; callers that start several restarts
        /// at once need the other overload to tell the completions apart.
        /// </summary>
        public void RestartSystemAsync(System.Guid clientId) {
            this.RestartSystemAsync(clientId, null);
        }
        
        /// <summary>
        /// Starts the restart without blocking and reports back only through
        /// RestartSystemCompleted; the three adapter delegates are created on the first call and
        /// reused afterwards instead of being allocated each time.
        /// </summary>
        public void RestartSystemAsync(System.Guid clientId, object userState) {
            if ((this.onBeginRestartSystemDelegate == null)) {
                this.onBeginRestartSystemDelegate = new BeginOperationDelegate(this.OnBeginRestartSystem);
            }
            if ((this.onEndRestartSystemDelegate == null)) {
                this.onEndRestartSystemDelegate = new EndOperationDelegate(this.OnEndRestartSystem);
            }
            if ((this.onRestartSystemCompletedDelegate == null)) {
                this.onRestartSystemCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRestartSystemCompleted);
            }
            // The argument array order is the contract with OnBeginRestartSystem, which reads
            // clientId from index 0; adding a parameter means changing both places together.
            base.InvokeAsync(this.onBeginRestartSystemDelegate, new object[] {
                        clientId}, this.onEndRestartSystemDelegate, this.onRestartSystemCompletedDelegate, userState);
        }
        #endregion
        
    #region PrepareDowngradeToSeries1
        /// <summary>
        /// Blocking call with no arguments that returns once the service has answered; any fault
        /// from the channel propagates to the caller.
        /// </summary>
        public void PrepareSystemForDowngradeToSeries1() {
            base.Channel.PrepareSystemForDowngradeToSeries1();
        }
        
        /// <summary>
        /// Starts the parameterless operation on the channel; the returned IAsyncResult must later
        /// go to EndPrepareSystemForDowngradeToSeries1 to complete it and observe errors.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPrepareSystemForDowngradeToSeries1(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPrepareSystemForDowngradeToSeries1(callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call begun above and rethrows any service fault.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndPrepareSystemForDowngradeToSeries1(System.IAsyncResult result) {
            base.Channel.EndPrepareSystemForDowngradeToSeries1(result);
        }
        
        /// <summary>
        /// inValues is ignored because PrepareSystemForDowngradeToSeries1Async passes null instead
        /// of an argument array; only the callback and state are forwarded.
        /// </summary>
        private System.IAsyncResult OnBeginPrepareSystemForDowngradeToSeries1(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginPrepareSystemForDowngradeToSeries1(callback, asyncState);
        }
        
        /// <summary>
        /// Void operation, so null is returned and the event args carry no results.
        /// </summary>
        private object[] OnEndPrepareSystemForDowngradeToSeries1(System.IAsyncResult result) {
            this.EndPrepareSystemForDowngradeToSeries1(result);
            return null;
        }
        
        /// <summary>
        /// Raised on the posting context chosen by InvokeAsync; with no subscribers the result is
        /// discarded.
        /// </summary>
        private void OnPrepareSystemForDowngradeToSeries1Completed(object state) {
            if ((this.PrepareSystemForDowngradeToSeries1Completed != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.PrepareSystemForDowngradeToSeries1Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that passes a null userState.
        /// </summary>
        public void PrepareSystemForDowngradeToSeries1Async() {
            this.PrepareSystemForDowngradeToSeries1Async(null);
        }
        
        /// <summary>
        /// Event-based start of the operation; completion is reported only through
        /// PrepareSystemForDowngradeToSeries1Completed.
        /// </summary>
        public void PrepareSystemForDowngradeToSeries1Async(object userState) {
            if ((this.onBeginPrepareSystemForDowngradeToSeries1Delegate == null)) {
                this.onBeginPrepareSystemForDowngradeToSeries1Delegate = new BeginOperationDelegate(this.OnBeginPrepareSystemForDowngradeToSeries1);
            }
            if ((this.onEndPrepareSystemForDowngradeToSeries1Delegate == null)) {
                this.onEndPrepareSystemForDowngradeToSeries1Delegate = new EndOperationDelegate(this.OnEndPrepareSystemForDowngradeToSeries1);
            }
            if ((this.onPrepareSystemForDowngradeToSeries1CompletedDelegate == null)) {
                this.onPrepareSystemForDowngradeToSeries1CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPrepareSystemForDowngradeToSeries1Completed);
            }
            // null is passed as the argument array since the operation takes no input, matching
            // the adapter that never reads inValues.
            base.InvokeAsync(this.onBeginPrepareSystemForDowngradeToSeries1Delegate, null, this.onEndPrepareSystemForDowngradeToSeries1Delegate, this.onPrepareSystemForDowngradeToSeries1CompletedDelegate, userState);
        }
        #endregion

    #region Shutdown
        /// <summary>
        /// Blocking shutdown request for the given client id, forwarded as is to the channel.
        /// </summary>
        public void ShutdownSystem(System.Guid clientId) {
            base.Channel.ShutdownSystem(clientId);
        }
        
        /// <summary>
        /// Asynchronous start of the shutdown; pair it with EndShutdownSystem on the returned
        /// IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginShutdownSystem(System.Guid clientId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginShutdownSystem(clientId, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the shutdown call to finish and surfaces any fault.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndShutdownSystem(System.IAsyncResult result) {
            base.Channel.EndShutdownSystem(result);
        }
        
        /// <summary>
        /// Reads the Guid back out of position 0 of the array built by ShutdownSystemAsync; a wrong
        /// type there fails the unboxing cast.
        /// </summary>
        private System.IAsyncResult OnBeginShutdownSystem(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            return this.BeginShutdownSystem(clientId, callback, asyncState);
        }
        
        /// <summary>
        /// No value to return, so null is passed back to InvokeAsync.
        /// </summary>
        private object[] OnEndShutdownSystem(System.IAsyncResult result) {
            this.EndShutdownSystem(result);
            return null;
        }
        
        /// <summary>
        /// Translates the internal completion state into AsyncCompletedEventArgs for
        /// ShutdownSystemCompleted subscribers, who must inspect e.Error for failures.
        /// </summary>
        private void OnShutdownSystemCompleted(object state) {
            if ((this.ShutdownSystemCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ShutdownSystemCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Delegates to the userState overload with null.
        /// </summary>
        public void ShutdownSystemAsync(System.Guid clientId) {
            this.ShutdownSystemAsync(clientId, null);
        }
        
        /// <summary>
        /// Non-blocking shutdown; the adapter delegates are cached in fields after the first call
        /// and reused by later calls on this client.
        /// </summary>
        public void ShutdownSystemAsync(System.Guid clientId, object userState) {
            if ((this.onBeginShutdownSystemDelegate == null)) {
                this.onBeginShutdownSystemDelegate = new BeginOperationDelegate(this.OnBeginShutdownSystem);
            }
            if ((this.onEndShutdownSystemDelegate == null)) {
                this.onEndShutdownSystemDelegate = new EndOperationDelegate(this.OnEndShutdownSystem);
            }
            if ((this.onShutdownSystemCompletedDelegate == null)) {
                this.onShutdownSystemCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnShutdownSystemCompleted);
            }
            // clientId is boxed into a one-element array, which OnBeginShutdownSystem unboxes
            // again at index 0.
            base.InvokeAsync(this.onBeginShutdownSystemDelegate, new object[] {
                        clientId}, this.onEndShutdownSystemDelegate, this.onShutdownSystemCompletedDelegate, userState);
        }
        #endregion
        
        #region Roundtrip
            /// <summary>
            /// Explicit interface implementation that sends the whole TestRoundtrip request object
            /// and returns the TestRoundtrip1 response wrapper unchanged; it is reachable only
            /// through the interface type.
            /// </summary>
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TestRoundtrip1 PalPlusMachineWebserviceSoap.TestRountrip(TestRoundtrip request) {
            return base.Channel.TestRountrip(request);
        }
        
        /// <summary>
        /// Builds the request object from the two floats and calls the explicit implementation
        /// through an interface cast, since a call on this alone would not resolve to it; for
        /// input1 = 1.5 and input2 = 2 the request carries both values and whatever the service
        /// puts in TestRoundtripResult is returned.
        /// </summary>
        public float TestRountrip(float input1, float input2) {
            TestRoundtrip inValue = new TestRoundtrip();
            inValue.input1 = input1;
            inValue.input2 = input2;
            TestRoundtrip1 retVal = ((PalPlusMachineWebserviceSoap)(this)).TestRountrip(inValue);
            return retVal.TestRoundtripResult;
        }
        
        /// <summary>
        /// Explicit asynchronous start that takes the wrapped request; the public overload below is
        /// what the adapters use.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginTestRountrip(TestRoundtrip request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginTestRountrip(request, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the two floats into a TestRoundtrip request, then starts the call through the
        /// explicit interface member, so both Begin paths share one channel call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginTestRountrip(float input1, float input2, System.AsyncCallback callback, object asyncState) {
            TestRoundtrip inValue = new TestRoundtrip();
            inValue.input1 = input1;
            inValue.input2 = input2;
            return ((PalPlusMachineWebserviceSoap)(this)).BeginTestRountrip(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit completion that returns the raw response wrapper; callers normally use the
        /// float-returning EndTestRountrip instead.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TestRoundtrip1 PalPlusMachineWebserviceSoap.EndTestRountrip(System.IAsyncResult result) {
            return base.Channel.EndTestRountrip(result);
        }
        
        /// <summary>
        /// Completes the call via the explicit member and unwraps the single float from the
        /// response object, so callers never see the wrapper type.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public float EndTestRountrip(System.IAsyncResult result) {
            TestRoundtrip1 retVal = ((PalPlusMachineWebserviceSoap)(this)).EndTestRountrip(result);
            return retVal.TestRoundtripResult;
        }
        
        /// <summary>
        /// Unboxes the two floats in the order TestRountripAsync stored them, index 0 then index 1;
        /// swapping them in either place silently swaps the inputs sent to the service.
        /// </summary>
        private System.IAsyncResult OnBeginTestRountrip(object[] inValues, System.AsyncCallback callback, object asyncState) {
            float input1 = ((float)(inValues[0]));
            float input2 = ((float)(inValues[1]));
            return this.BeginTestRountrip(input1, input2, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the float into a one-element array that InvokeAsync passes on as e.Results, which
        /// is how TestRountripCompletedEventArgs receives the value.
        /// </summary>
        private object[] OnEndTestRountrip(System.IAsyncResult result) {
            float retVal = this.EndTestRountrip(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Unlike the void operations, this passes e.Results into a dedicated event args type so
        /// subscribers can read the returned float.
        /// </summary>
        private void OnTestRountripCompleted(object state) {
            if ((this.TestRountripCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.TestRountripCompleted(this, new TestRountripCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload without userState; it forwards null.
        /// </summary>
        public void TestRountripAsync(float input1, float input2) {
            this.TestRountripAsync(input1, input2, null);
        }
        
        /// <summary>
        /// Event-based roundtrip; the adapters are created once and then reused, and the result
        /// arrives only through TestRountripCompleted.
        /// </summary>
        public void TestRountripAsync(float input1, float input2, object userState) {
            if ((this.onBeginTestRountripDelegate == null)) {
                this.onBeginTestRountripDelegate = new BeginOperationDelegate(this.OnBeginTestRountrip);
            }
            if ((this.onEndTestRountripDelegate == null)) {
                this.onEndTestRountripDelegate = new EndOperationDelegate(this.OnEndTestRountrip);
            }
            if ((this.onTestRountripCompletedDelegate == null)) {
                this.onTestRountripCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnTestRountripCompleted);
            }
            // Argument array holds input1 at index 0 and input2 at index 1, the order
            // OnBeginTestRountrip expects.
            base.InvokeAsync(this.onBeginTestRountripDelegate, new object[] {
                        input1,
                        input2}, this.onEndTestRountripDelegate, this.onTestRountripCompletedDelegate, userState);
        }
        #endregion
                
        #region TestExpensiveOperation
        /// <summary>
        /// Unlike the roundtrip operation, the two floats go to the channel as plain parameters
        /// with no request wrapper and the float comes back directly.
        /// </summary>
        public float TestExpensiveOperation(float input1, float input2) {
            return base.Channel.TestExpensiveOperation(input1, input2);
        }
        
        /// <summary>
        /// Asynchronous start with the floats passed straight through.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginTestExpensiveOperation(float input1, float input2, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginTestExpensiveOperation(input1, input2, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call and returns the float result, or throws the service fault.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public float EndTestExpensiveOperation(System.IAsyncResult result) {
            return base.Channel.EndTestExpensiveOperation(result);
        }
        
        /// <summary>
        /// Reads input1 from index 0 and input2 from index 1 of the array built by
        /// TestExpensiveOperationAsync.
        /// </summary>
        private System.IAsyncResult OnBeginTestExpensiveOperation(object[] inValues, System.AsyncCallback callback, object asyncState) {
            float input1 = ((float)(inValues[0]));
            float input2 = ((float)(inValues[1]));
            return this.BeginTestExpensiveOperation(input1, input2, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the result in a one-element array so it reaches
        /// TestExpensiveOperationCompletedEventArgs through e.Results.
        /// </summary>
        private object[] OnEndTestExpensiveOperation(System.IAsyncResult result) {
            float retVal = this.EndTestExpensiveOperation(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises TestExpensiveOperationCompleted with the results, error, cancel flag and user
        /// state; nothing happens if there are no subscribers.
        /// </summary>
        private void OnTestExpensiveOperationCompleted(object state) {
            if ((this.TestExpensiveOperationCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.TestExpensiveOperationCompleted(this, new TestExpensiveOperationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void TestExpensiveOperationAsync(float input1, float input2) {
            this.TestExpensiveOperationAsync(input1, input2, null);
        }
        
        /// <summary>
        /// Non-blocking start; the adapter delegates are cached in fields after the first call.
        /// </summary>
        public void TestExpensiveOperationAsync(float input1, float input2, object userState) {
            if ((this.onBeginTestExpensiveOperationDelegate == null)) {
                this.onBeginTestExpensiveOperationDelegate = new BeginOperationDelegate(this.OnBeginTestExpensiveOperation);
            }
            if ((this.onEndTestExpensiveOperationDelegate == null)) {
                this.onEndTestExpensiveOperationDelegate = new EndOperationDelegate(this.OnEndTestExpensiveOperation);
            }
            if ((this.onTestExpensiveOperationCompletedDelegate == null)) {
                this.onTestExpensiveOperationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnTestExpensiveOperationCompleted);
            }
            // The argument order here must match the index reads in OnBeginTestExpensiveOperation.
            base.InvokeAsync(this.onBeginTestExpensiveOperationDelegate, new object[] {
                        input1,
                        input2}, this.onEndTestExpensiveOperationDelegate, this.onTestExpensiveOperationCompletedDelegate, userState);
        }
        #endregion
        
        #region ResetAllMachineObjectsParameters
        /// <summary>
        /// Blocking call that passes the ReferenceType object to the channel unchanged and returns
        /// nothing.
        /// </summary>
        public void ResetAllMachineObjectParameters(ReferenceType reference) {
            base.Channel.ResetAllMachineObjectParameters(reference);
        }
        
        /// <summary>
        /// Starts the reset asynchronously; the IAsyncResult must be given to
        /// EndResetAllMachineObjectParameters.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginResetAllMachineObjectParameters(ReferenceType reference, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginResetAllMachineObjectParameters(reference, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the reset and rethrows any fault.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndResetAllMachineObjectParameters(System.IAsyncResult result) {
            base.Channel.EndResetAllMachineObjectParameters(result);
        }
        
        /// <summary>
        /// Casts index 0 back to ReferenceType; since it is a reference cast, a null entry passes
        /// through as null instead of failing.
        /// </summary>
        private System.IAsyncResult OnBeginResetAllMachineObjectParameters(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReferenceType reference = ((ReferenceType)(inValues[0]));
            return this.BeginResetAllMachineObjectParameters(reference, callback, asyncState);
        }
        
        /// <summary>
        /// Void operation, so null is returned to InvokeAsync.
        /// </summary>
        private object[] OnEndResetAllMachineObjectParameters(System.IAsyncResult result) {
            this.EndResetAllMachineObjectParameters(result);
            return null;
        }
        
        /// <summary>
        /// Forwards the outcome to ResetAllMachineObjectParametersCompleted as plain
        /// AsyncCompletedEventArgs.
        /// </summary>
        private void OnResetAllMachineObjectParametersCompleted(object state) {
            if ((this.ResetAllMachineObjectParametersCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ResetAllMachineObjectParametersCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that passes a null userState.
        /// </summary>
        public void ResetAllMachineObjectParametersAsync(ReferenceType reference) {
            this.ResetAllMachineObjectParametersAsync(reference, null);
        }
        
        /// <summary>
        /// Event-based reset; delegate fields are filled on first use and shared by later calls.
        /// </summary>
        public void ResetAllMachineObjectParametersAsync(ReferenceType reference, object userState) {
            if ((this.onBeginResetAllMachineObjectParametersDelegate == null)) {
                this.onBeginResetAllMachineObjectParametersDelegate = new BeginOperationDelegate(this.OnBeginResetAllMachineObjectParameters);
            }
            if ((this.onEndResetAllMachineObjectParametersDelegate == null)) {
                this.onEndResetAllMachineObjectParametersDelegate = new EndOperationDelegate(this.OnEndResetAllMachineObjectParameters);
            }
            if ((this.onResetAllMachineObjectParametersCompletedDelegate == null)) {
                this.onResetAllMachineObjectParametersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnResetAllMachineObjectParametersCompleted);
            }
            // Single-element argument array read back by OnBeginResetAllMachineObjectParameters at
            // index 0.
            base.InvokeAsync(this.onBeginResetAllMachineObjectParametersDelegate, new object[] {
                        reference}, this.onEndResetAllMachineObjectParametersDelegate, this.onResetAllMachineObjectParametersCompletedDelegate, userState);
        }
        #endregion
        
        #region resetMachineObject
                
        /// <summary>
        /// Blocking call forwarding both the target reference and the array of parameter names to
        /// the channel as given.
        /// </summary>
        public void ResetMachineObjectParameters(ReferenceType reference, string[] parameterNames) {
            base.Channel.ResetMachineObjectParameters(reference, parameterNames);
        }
        
        /// <summary>
        /// Asynchronous start with both arguments passed straight through.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginResetMachineObjectParameters(ReferenceType reference, string[] parameterNames, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginResetMachineObjectParameters(reference, parameterNames, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the reset call to finish and surfaces any fault.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndResetMachineObjectParameters(System.IAsyncResult result) {
            base.Channel.EndResetMachineObjectParameters(result);
        }
        
        /// <summary>
        /// Two-element array: the reference at index 0 and the string array of names at index 1,
        /// exactly as ResetMachineObjectParametersAsync builds it.
        /// </summary>
        private System.IAsyncResult OnBeginResetMachineObjectParameters(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReferenceType reference = ((ReferenceType)(inValues[0]));
            string[] parameterNames = ((string[])(inValues[1]));
            return this.BeginResetMachineObjectParameters(reference, parameterNames, callback, asyncState);
        }
        
        /// <summary>
        /// No return value, so null.
        /// </summary>
        private object[] OnEndResetMachineObjectParameters(System.IAsyncResult result) {
            this.EndResetMachineObjectParameters(result);
            return null;
        }
        
        /// <summary>
        /// Raises ResetMachineObjectParametersCompleted without a results payload.
        /// </summary>
        private void OnResetMachineObjectParametersCompleted(object state) {
            if ((this.ResetMachineObjectParametersCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ResetMachineObjectParametersCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void ResetMachineObjectParametersAsync(ReferenceType reference, string[] parameterNames) {
            this.ResetMachineObjectParametersAsync(reference, parameterNames, null);
        }
        
        /// <summary>
        /// Non-blocking reset of the named parameters; adapters are created once per client and
        /// reused.
        /// </summary>
        public void ResetMachineObjectParametersAsync(ReferenceType reference, string[] parameterNames, object userState) {
            if ((this.onBeginResetMachineObjectParametersDelegate == null)) {
                this.onBeginResetMachineObjectParametersDelegate = new BeginOperationDelegate(this.OnBeginResetMachineObjectParameters);
            }
            if ((this.onEndResetMachineObjectParametersDelegate == null)) {
                this.onEndResetMachineObjectParametersDelegate = new EndOperationDelegate(this.OnEndResetMachineObjectParameters);
            }
            if ((this.onResetMachineObjectParametersCompletedDelegate == null)) {
                this.onResetMachineObjectParametersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnResetMachineObjectParametersCompleted);
            }
            // Keep the reference first and the names array second; the OnBegin adapter depends on
            // this order.
            base.InvokeAsync(this.onBeginResetMachineObjectParametersDelegate, new object[] {
                        reference,
                        parameterNames}, this.onEndResetMachineObjectParametersDelegate, this.onResetMachineObjectParametersCompletedDelegate, userState);
        }
        #endregion

    #region ImportTemplates
        /// <summary>
        /// Explicit interface member that sends the wrapped request and returns the
        /// ImportTemplatesResponse wrapper unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ImportTemplatesResponse PalPlusMachineWebserviceSoap.ImportTemplates(ImportTemplatesRequest request) {
            return base.Channel.ImportTemplates(request);
        }
        
        /// <summary>
        /// Puts the directory path into a request object, calls the explicit member through an
        /// interface cast, and returns the MachineObjectType array taken from the response.
        /// </summary>
        public MachineObjectType[] ImportTemplates(string pathToTemplateDirectory) {
            ImportTemplatesRequest inValue = new ImportTemplatesRequest();
            inValue.pathToTemplateDirectory = pathToTemplateDirectory;
            ImportTemplatesResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).ImportTemplates(inValue);
            return retVal.ImportTemplatesResult;
        }
        
        /// <summary>
        /// Explicit asynchronous start taking the wrapped request.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginImportTemplates(ImportTemplatesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginImportTemplates(request, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the path and starts the call through the explicit member, so this and the blocking
        /// path send the same request shape.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginImportTemplates(string pathToTemplateDirectory, System.AsyncCallback callback, object asyncState) {
            ImportTemplatesRequest inValue = new ImportTemplatesRequest();
            inValue.pathToTemplateDirectory = pathToTemplateDirectory;
            return ((PalPlusMachineWebserviceSoap)(this)).BeginImportTemplates(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit completion returning the raw response wrapper.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ImportTemplatesResponse PalPlusMachineWebserviceSoap.EndImportTemplates(System.IAsyncResult result) {
            return base.Channel.EndImportTemplates(result);
        }
        
        /// <summary>
        /// Completes the import and unwraps ImportTemplatesResult, so callers get the
        /// MachineObjectType array directly.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public MachineObjectType[] EndImportTemplates(System.IAsyncResult result) {
            ImportTemplatesResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).EndImportTemplates(result);
            return retVal.ImportTemplatesResult;
        }
        
        /// <summary>
        /// The path is read from index 0; a null path passes through the cast as null.
        /// </summary>
        private System.IAsyncResult OnBeginImportTemplates(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string pathToTemplateDirectory = ((string)(inValues[0]));
            return this.BeginImportTemplates(pathToTemplateDirectory, callback, asyncState);
        }
        
        /// <summary>
        /// The whole MachineObjectType array becomes the single element of the results array, so
        /// e.Results[0] holds the array and its items are not spread into separate slots.
        /// </summary>
        private object[] OnEndImportTemplates(System.IAsyncResult result) {
            MachineObjectType[] retVal = this.EndImportTemplates(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Passes the results to ImportTemplatesCompletedEventArgs so subscribers can read the
        /// imported objects.
        /// </summary>
        private void OnImportTemplatesCompleted(object state) {
            if ((this.ImportTemplatesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ImportTemplatesCompleted(this, new ImportTemplatesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void ImportTemplatesAsync(string pathToTemplateDirectory) {
            this.ImportTemplatesAsync(pathToTemplateDirectory, null);
        }
        
        /// <summary>
        /// Event-based import; the three adapter delegates are cached after the first call.
        /// </summary>
        public void ImportTemplatesAsync(string pathToTemplateDirectory, object userState) {
            if ((this.onBeginImportTemplatesDelegate == null)) {
                this.onBeginImportTemplatesDelegate = new BeginOperationDelegate(this.OnBeginImportTemplates);
            }
            if ((this.onEndImportTemplatesDelegate == null)) {
                this.onEndImportTemplatesDelegate = new EndOperationDelegate(this.OnEndImportTemplates);
            }
            if ((this.onImportTemplatesCompletedDelegate == null)) {
                this.onImportTemplatesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnImportTemplatesCompleted);
            }
            // The path occupies index 0, as OnBeginImportTemplates expects.
            base.InvokeAsync(this.onBeginImportTemplatesDelegate, new object[] {
                        pathToTemplateDirectory}, this.onEndImportTemplatesDelegate, this.onImportTemplatesCompletedDelegate, userState);
        }
        #endregion

    #region RegisterTemplates
        /// <summary>
        /// Blocking call that passes the ReferenceType array to the channel as is.
        /// </summary>
        public void RegisterTemplates(ReferenceType[] machineObjects) {
            base.Channel.RegisterTemplates(machineObjects);
        }
        
        /// <summary>
        /// Asynchronous start of the registration with the array passed straight through.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRegisterTemplates(ReferenceType[] machineObjects, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRegisterTemplates(machineObjects, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the registration and rethrows any fault.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndRegisterTemplates(System.IAsyncResult result) {
            base.Channel.EndRegisterTemplates(result);
        }
        
        /// <summary>
        /// Unpacks the ReferenceType array placed at index 0 by RegisterTemplatesAsync.
        /// </summary>
        private System.IAsyncResult OnBeginRegisterTemplates(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReferenceType[] machineObjects = ((ReferenceType[])(inValues[0]));
            return this.BeginRegisterTemplates(machineObjects, callback, asyncState);
        }
        
        /// <summary>
        /// Void operation, so null is returned.
        /// </summary>
        private object[] OnEndRegisterTemplates(System.IAsyncResult result) {
            this.EndRegisterTemplates(result);
            return null;
        }
        
        /// <summary>
        /// Raises RegisterTemplatesCompleted with plain AsyncCompletedEventArgs.
        /// </summary>
        private void OnRegisterTemplatesCompleted(object state) {
            if ((this.RegisterTemplatesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.RegisterTemplatesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void RegisterTemplatesAsync(ReferenceType[] machineObjects) {
            this.RegisterTemplatesAsync(machineObjects, null);
        }
        
        /// <summary>
        /// Non-blocking registration; adapter delegates are built once and reused.
        /// </summary>
        public void RegisterTemplatesAsync(ReferenceType[] machineObjects, object userState) {
            if ((this.onBeginRegisterTemplatesDelegate == null)) {
                this.onBeginRegisterTemplatesDelegate = new BeginOperationDelegate(this.OnBeginRegisterTemplates);
            }
            if ((this.onEndRegisterTemplatesDelegate == null)) {
                this.onEndRegisterTemplatesDelegate = new EndOperationDelegate(this.OnEndRegisterTemplates);
            }
            if ((this.onRegisterTemplatesCompletedDelegate == null)) {
                this.onRegisterTemplatesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRegisterTemplatesCompleted);
            }
            // The array of references is boxed as the single argument at index 0.
            base.InvokeAsync(this.onBeginRegisterTemplatesDelegate, new object[] {
                        machineObjects}, this.onEndRegisterTemplatesDelegate, this.onRegisterTemplatesCompletedDelegate, userState);
        }
        #endregion
        
        #region ExportTemplates
        /// <summary>
        /// Blocking call passing the ReferenceType array to the channel; it returns nothing to the
        /// caller.
        /// </summary>
        public void ExportTemplates(ReferenceType[] machineObjects) {
            base.Channel.ExportTemplates(machineObjects);
        }
        
        /// <summary>
        /// Asynchronous start of the export.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginExportTemplates(ReferenceType[] machineObjects, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginExportTemplates(machineObjects, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the export and surfaces any fault.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndExportTemplates(System.IAsyncResult result) {
            base.Channel.EndExportTemplates(result);
        }
        
        /// <summary>
        /// Reads the ReferenceType array from index 0.
        /// </summary>
        private System.IAsyncResult OnBeginExportTemplates(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReferenceType[] machineObjects = ((ReferenceType[])(inValues[0]));
            return this.BeginExportTemplates(machineObjects, callback, asyncState);
        }
        
        /// <summary>
        /// No result, so null.
        /// </summary>
        private object[] OnEndExportTemplates(System.IAsyncResult result) {
            this.EndExportTemplates(result);
            return null;
        }
        
        /// <summary>
        /// Reports the export outcome through ExportTemplatesCompleted.
        /// </summary>
        private void OnExportTemplatesCompleted(object state) {
            if ((this.ExportTemplatesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ExportTemplatesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void ExportTemplatesAsync(ReferenceType[] machineObjects) {
            this.ExportTemplatesAsync(machineObjects, null);
        }
        
        /// <summary>
        /// Event-based export; adapter delegates are cached in fields after the first call.
        /// </summary>
        public void ExportTemplatesAsync(ReferenceType[] machineObjects, object userState) {
            if ((this.onBeginExportTemplatesDelegate == null)) {
                this.onBeginExportTemplatesDelegate = new BeginOperationDelegate(this.OnBeginExportTemplates);
            }
            if ((this.onEndExportTemplatesDelegate == null)) {
                this.onEndExportTemplatesDelegate = new EndOperationDelegate(this.OnEndExportTemplates);
            }
            if ((this.onExportTemplatesCompletedDelegate == null)) {
                this.onExportTemplatesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExportTemplatesCompleted);
            }
            // Single-argument array read back at index 0 by OnBeginExportTemplates.
            base.InvokeAsync(this.onBeginExportTemplatesDelegate, new object[] {
                        machineObjects}, this.onEndExportTemplatesDelegate, this.onExportTemplatesCompletedDelegate, userState);
        }
        #endregion
        
        #region ImportDeviceConfig
        /// <summary>
        /// Blocking call forwarding the ReferenceType array to the channel.
        /// </summary>
        public void ImportDeviceConfig(ReferenceType[] machineObjects) {
            base.Channel.ImportDeviceConfig(machineObjects);
        }
        
        /// <summary>
        /// Asynchronous start; pass the returned IAsyncResult to EndImportDeviceConfig.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginImportDeviceConfig(ReferenceType[] machineObjects, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginImportDeviceConfig(machineObjects, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call and rethrows any fault.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndImportDeviceConfig(System.IAsyncResult result) {
            base.Channel.EndImportDeviceConfig(result);
        }
        
        /// <summary>
        /// Adapter that reads the ReferenceType array from index 0 of its argument array and starts
        /// the call.
        /// </summary>
        private System.IAsyncResult OnBeginImportDeviceConfig(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReferenceType[] machineObjects = ((ReferenceType[])(inValues[0]));
            return this.BeginImportDeviceConfig(machineObjects, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call and returns null because the operation yields no value.
        /// </summary>
        private object[] OnEndImportDeviceConfig(System.IAsyncResult result) {
            this.EndImportDeviceConfig(result);
            return null;
        }
        #endregion
    }
}
