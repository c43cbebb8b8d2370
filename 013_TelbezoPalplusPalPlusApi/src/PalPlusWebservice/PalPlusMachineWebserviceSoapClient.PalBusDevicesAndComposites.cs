/*
 * Exposes the machine web service's PalBus device, composite and missing-device operations through
 * a WCF client in three call styles: blocking calls, Begin/End pairs, and event-based Async
 * methods that report through Completed events. Operations that use request and response messages
 * have an explicit interface member that forwards the message to Channel, plus a public overload
 * that builds the request from plain arguments and returns the result field of the response.
 * Operations without messages pass their arguments straight to Channel. Each Async method lazily
 * creates three delegates, caches them in instance fields and hands them to
 * ClientBase.InvokeAsync, which calls the OnBegin helper, then the OnEnd helper, and finally posts
 * the OnCompleted helper so that it raises the event.
 */
namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice
{
    using System;
    using System.ComponentModel;
    using System.ServiceModel;
    using System.Threading;

    internal partial class PalPlusMachineWebserviceSoapClient : ClientBase<PalPlusMachineWebserviceSoap>, PalPlusMachineWebserviceSoap
    {
        /// <summary>
        /// Takes no operation arguments, so it sends an empty request message. The caller must
        /// later pass the returned IAsyncResult to EndGetPalBusDevices on this same client to
        /// obtain the device array.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginGetPalBusDevices(AsyncCallback callback, object asyncState)
        {
            GetPalBusDevicesRequest request = new GetPalBusDevicesRequest();
            // The cast to the interface is needed to select the request-based Begin member.
            // Without the cast, the name resolves to this public two-argument overload.
            return ((PalPlusMachineWebserviceSoap)this).BeginGetPalBusDevices(request, callback, asyncState);
        }

        /// <summary>
        /// Returns the whole response message. Only the explicit interface path reaches it, and the
        /// public EndGetPalBusDevices below uses that path.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetPalBusDevicesResponse PalPlusMachineWebserviceSoap.EndGetPalBusDevices(IAsyncResult result)
        {
            return base.Channel.EndGetPalBusDevices(result);
        }

        /// <summary>
        /// Unwraps the response so callers receive just the PalBusDeviceType array. Any fault that
        /// the channel raises while ending the call propagates from here to the caller.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public PalBusDeviceType[] EndGetPalBusDevices(IAsyncResult result)
        {
            return ((PalPlusMachineWebserviceSoap)this).EndGetPalBusDevices(result).GetPalBusDevicesResult;
        }

        /// <summary>
        /// inValues is ignored here because GetPalBusDevicesAsync passes null as the argument array
        /// for this parameterless operation.
        /// </summary>
        private IAsyncResult OnBeginGetPalBusDevices(object[] inValues, AsyncCallback callback, object asyncState)
        {
            return this.BeginGetPalBusDevices(callback, asyncState);
        }

        /// <summary>
        /// Wraps the device array as element 0 of a one-item object array. InvokeAsync passes this
        /// array on as Results, and GetPalBusDevicesCompletedEventArgs receives it from there.
        /// </summary>
        private object[] OnEndGetPalBusDevices(IAsyncResult result)
        {
            PalBusDeviceType[] devices = this.EndGetPalBusDevices(result);
            return new object[] { devices };
        }

        /// <summary>
        /// InvokeAsync posts this callback through the synchronization context that was current
        /// when the Async method was called. In a UI app, that means it runs on the UI thread. With
        /// no subscriber, both the result and any error are dropped without notice.
        /// </summary>
        private void OnGetPalBusDevicesCompleted(object state)
        {
            if (this.GetPalBusDevicesCompleted != null)
            {
                // The state object is the completion record that ClientBase builds. Error holds
                // any exception thrown by the Begin or End helper, and in that case Results
                // carries no device array.
                InvokeAsyncCompletedEventArgs args = (InvokeAsyncCompletedEventArgs)state;
                this.GetPalBusDevicesCompleted(this, new GetPalBusDevicesCompletedEventArgs(args.Results, args.Error, args.Cancelled, args.UserState));
            }
        }

        /// <summary>
        /// Passes a null userState. If several calls are in flight at once, handlers cannot tell
        /// their completions apart.
        /// </summary>
        public void GetPalBusDevicesAsync()
        {
            this.GetPalBusDevicesAsync(null);
        }

        /// <summary>
        /// Each delegate is created on first use only and stored in a field, so later calls reuse
        /// the same three delegate objects instead of allocating new ones.
        /// </summary>
        public void GetPalBusDevicesAsync(object userState)
        {
            if (this.onBeginGetPalBusDevicesDelegate == null)
            {
                this.onBeginGetPalBusDevicesDelegate = new BeginOperationDelegate(this.OnBeginGetPalBusDevices);
            }

            if (this.onEndGetPalBusDevicesDelegate == null)
            {
                this.onEndGetPalBusDevicesDelegate = new EndOperationDelegate(this.OnEndGetPalBusDevices);
            }

            if (this.onGetPalBusDevicesCompletedDelegate == null)
            {
                this.onGetPalBusDevicesCompletedDelegate = new SendOrPostCallback(this.OnGetPalBusDevicesCompleted);
            }

            // null is passed as inValues because the operation takes no arguments, so
            // OnBeginGetPalBusDevices receives null and never indexes into it.
            base.InvokeAsync(this.onBeginGetPalBusDevicesDelegate, null, this.onEndGetPalBusDevicesDelegate, this.onGetPalBusDevicesCompletedDelegate, userState);
        }

        /// <summary>
        /// Sends the request message synchronously over the channel and returns the full response.
        /// The public parameterless overload below is the usual entry point.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetPalBusDevicesWithIdentificationResponse PalPlusMachineWebserviceSoap.GetPalBusDevicesWithIdentification(GetPalBusDevicesWithIdentificationRequest request)
        {
            return base.Channel.GetPalBusDevicesWithIdentification(request);
        }

        /// <summary>
        /// A blocking call that builds an empty request and returns only the device array with
        /// identification data taken from the response.
        /// </summary>
        public DeviceDataWithIdendtification[] GetPalBusDevicesWithIdentification()
        {
            GetPalBusDevicesWithIdentificationRequest request = new GetPalBusDevicesWithIdentificationRequest();
            // The interface cast routes the call to the explicit member above. Calling the method
            // by name on this class would resolve back to this parameterless overload.
            return ((PalPlusMachineWebserviceSoap)this).GetPalBusDevicesWithIdentification(request).GetPalBusDevicesWithIdentificationResult;
        }

        /// <summary>
        /// The asynchronous counterpart of the explicit synchronous member. It hands the request,
        /// callback and state directly to the channel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        IAsyncResult PalPlusMachineWebserviceSoap.BeginGetPalBusDevicesWithIdentification(GetPalBusDevicesWithIdentificationRequest request, AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetPalBusDevicesWithIdentification(request, callback, asyncState);
        }

        /// <summary>
        /// Starts the call without blocking. The result must be collected by passing the returned
        /// IAsyncResult to EndGetPalBusDevicesWithIdentification.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginGetPalBusDevicesWithIdentification(AsyncCallback callback, object asyncState)
        {
            GetPalBusDevicesWithIdentificationRequest request = new GetPalBusDevicesWithIdentificationRequest();
            return ((PalPlusMachineWebserviceSoap)this).BeginGetPalBusDevicesWithIdentification(request, callback, asyncState);
        }

        /// <summary>
        /// Completes the channel call and returns the response message. Any service fault or
        /// communication error surfaces here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetPalBusDevicesWithIdentificationResponse PalPlusMachineWebserviceSoap.EndGetPalBusDevicesWithIdentification(IAsyncResult result)
        {
            return base.Channel.EndGetPalBusDevicesWithIdentification(result);
        }

        /// <summary>
        /// Pulls GetPalBusDevicesWithIdentificationResult out of the response, so a caller gets the
        /// array directly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public DeviceDataWithIdendtification[] EndGetPalBusDevicesWithIdentification(IAsyncResult result)
        {
            return ((PalPlusMachineWebserviceSoap)this).EndGetPalBusDevicesWithIdentification(result).GetPalBusDevicesWithIdentificationResult;
        }

        /// <summary>
        /// Used only by InvokeAsync. inValues is null for this operation, so it is not read.
        /// </summary>
        private IAsyncResult OnBeginGetPalBusDevicesWithIdentification(object[] inValues, AsyncCallback callback, object asyncState)
        {
            return this.BeginGetPalBusDevicesWithIdentification(callback, asyncState);
        }

        /// <summary>
        /// Packs the array into a one-element object array. The completed event args read the
        /// result back from index 0 of Results.
        /// </summary>
        private object[] OnEndGetPalBusDevicesWithIdentification(IAsyncResult result)
        {
            DeviceDataWithIdendtification[] devices = this.EndGetPalBusDevicesWithIdentification(result);
            return new object[] { devices };
        }

        /// <summary>
        /// Raises the completed event on the captured synchronization context. If nobody
        /// subscribed, the outcome of the call is discarded.
        /// </summary>
        private void OnGetPalBusDevicesWithIdentificationCompleted(object state)
        {
            if (this.GetPalBusDevicesWithIdentificationCompleted != null)
            {
                InvokeAsyncCompletedEventArgs args = (InvokeAsyncCompletedEventArgs)state;
                this.GetPalBusDevicesWithIdentificationCompleted(this, new GetPalBusDevicesWithIdentificationCompletedEventArgs(args.Results, args.Error, args.Cancelled, args.UserState));
            }
        }

        /// <summary>
        /// Convenience overload with no user state. Handlers then receive null in UserState.
        /// </summary>
        public void GetPalBusDevicesWithIdentificationAsync()
        {
            this.GetPalBusDevicesWithIdentificationAsync(null);
        }

        /// <summary>
        /// The same pattern as the other Async methods. Three delegates are cached on first use,
        /// and then the pipeline starts with a null argument array.
        /// </summary>
        public void GetPalBusDevicesWithIdentificationAsync(object userState)
        {
            if (this.onBeginGetPalBusDevicesWithIdentificationDelegate == null)
            {
                this.onBeginGetPalBusDevicesWithIdentificationDelegate = new BeginOperationDelegate(this.OnBeginGetPalBusDevicesWithIdentification);
            }

            if (this.onEndGetPalBusDevicesWithIdentificationDelegate == null)
            {
                this.onEndGetPalBusDevicesWithIdentificationDelegate = new EndOperationDelegate(this.OnEndGetPalBusDevicesWithIdentification);
            }

            if (this.onGetPalBusDevicesWithIdentificationCompletedDelegate == null)
            {
                this.onGetPalBusDevicesWithIdentificationCompletedDelegate = new SendOrPostCallback(this.OnGetPalBusDevicesWithIdentificationCompleted);
            }

            base.InvokeAsync(this.onBeginGetPalBusDevicesWithIdentificationDelegate, null, this.onEndGetPalBusDevicesWithIdentificationDelegate, this.onGetPalBusDevicesWithIdentificationCompletedDelegate, userState);
        }

        /// <summary>
        /// Forwards an already built request message to the channel and blocks until the response
        /// arrives.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetCandidatesForDeviceFunctionResponse PalPlusMachineWebserviceSoap.GetCandidatesForDeviceFunction(GetCandidatesForDeviceFunctionRequest request)
        {
            return base.Channel.GetCandidatesForDeviceFunction(request);
        }

        /// <summary>
        /// Copies both arguments into the request message unchanged. Neither is checked here, so a
        /// null composite or deviceFunction goes to the service as it is.
        /// </summary>
        public ReferenceType[] GetCandidatesForDeviceFunction(ReferenceType composite, string deviceFunction)
        {
            GetCandidatesForDeviceFunctionRequest request = new GetCandidatesForDeviceFunctionRequest();
            request.composite = composite;
            request.deviceFunction = deviceFunction;
            // Returns GetCandidatesForDeviceFunctionResult, the array of candidate references,
            // from the response.
            return ((PalPlusMachineWebserviceSoap)this).GetCandidatesForDeviceFunction(request).GetCandidatesForDeviceFunctionResult;
        }

        /// <summary>
        /// Non-blocking channel call taking the full request message. The public four-argument
        /// overload builds that message.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        IAsyncResult PalPlusMachineWebserviceSoap.BeginGetCandidatesForDeviceFunction(GetCandidatesForDeviceFunctionRequest request, AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetCandidatesForDeviceFunction(request, callback, asyncState);
        }

        /// <summary>
        /// Fills the request from composite and deviceFunction just like the synchronous overload,
        /// then starts the channel call through the explicit interface member.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginGetCandidatesForDeviceFunction(ReferenceType composite, string deviceFunction, AsyncCallback callback, object asyncState)
        {
            GetCandidatesForDeviceFunctionRequest request = new GetCandidatesForDeviceFunctionRequest();
            request.composite = composite;
            request.deviceFunction = deviceFunction;
            return ((PalPlusMachineWebserviceSoap)this).BeginGetCandidatesForDeviceFunction(request, callback, asyncState);
        }

        /// <summary>
        /// Finishes the channel call and yields the response message. Channel errors are raised
        /// from here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetCandidatesForDeviceFunctionResponse PalPlusMachineWebserviceSoap.EndGetCandidatesForDeviceFunction(IAsyncResult result)
        {
            return base.Channel.EndGetCandidatesForDeviceFunction(result);
        }

        /// <summary>
        /// Returns only the candidate array taken from the response.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ReferenceType[] EndGetCandidatesForDeviceFunction(IAsyncResult result)
        {
            return ((PalPlusMachineWebserviceSoap)this).EndGetCandidatesForDeviceFunction(result).GetCandidatesForDeviceFunctionResult;
        }

        /// <summary>
        /// Unpacks the argument array that GetCandidatesForDeviceFunctionAsync built. Index 0 must
        /// be the composite and index 1 the device function string. For example, { compositeRef,
        /// "x" } yields composite = compositeRef and deviceFunction = "x".
        /// </summary>
        private IAsyncResult OnBeginGetCandidatesForDeviceFunction(object[] inValues, AsyncCallback callback, object asyncState)
        {
            ReferenceType composite = (ReferenceType)inValues[0];
            string deviceFunction = (string)inValues[1];
            return this.BeginGetCandidatesForDeviceFunction(composite, deviceFunction, callback, asyncState);
        }

        /// <summary>
        /// The single result goes into position 0 of the returned array, which the completed event
        /// args rely on.
        /// </summary>
        private object[] OnEndGetCandidatesForDeviceFunction(IAsyncResult result)
        {
            ReferenceType[] candidates = this.EndGetCandidatesForDeviceFunction(result);
            return new object[] { candidates };
        }

        /// <summary>
        /// Wraps the completion record in the operation-specific event args. A missing subscriber
        /// means the result is never seen.
        /// </summary>
        private void OnGetCandidatesForDeviceFunctionCompleted(object state)
        {
            if (this.GetCandidatesForDeviceFunctionCompleted != null)
            {
                InvokeAsyncCompletedEventArgs args = (InvokeAsyncCompletedEventArgs)state;
                this.GetCandidatesForDeviceFunctionCompleted(this, new GetCandidatesForDeviceFunctionCompletedEventArgs(args.Results, args.Error, args.Cancelled, args.UserState));
            }
        }

        /// <summary>
        /// Passes a null userState to the three-argument overload.
        /// </summary>
        public void GetCandidatesForDeviceFunctionAsync(ReferenceType composite, string deviceFunction)
        {
            this.GetCandidatesForDeviceFunctionAsync(composite, deviceFunction, null);
        }

        /// <summary>
        /// Lazily creates and caches the begin, end and completed delegates in fields before each
        /// InvokeAsync call.
        /// </summary>
        public void GetCandidatesForDeviceFunctionAsync(ReferenceType composite, string deviceFunction, object userState)
        {
            if (this.onBeginGetCandidatesForDeviceFunctionDelegate == null)
            {
                this.onBeginGetCandidatesForDeviceFunctionDelegate = new BeginOperationDelegate(this.OnBeginGetCandidatesForDeviceFunction);
            }

            if (this.onEndGetCandidatesForDeviceFunctionDelegate == null)
            {
                this.onEndGetCandidatesForDeviceFunctionDelegate = new EndOperationDelegate(this.OnEndGetCandidatesForDeviceFunction);
            }

            if (this.onGetCandidatesForDeviceFunctionCompletedDelegate == null)
            {
                this.onGetCandidatesForDeviceFunctionCompletedDelegate = new SendOrPostCallback(this.OnGetCandidatesForDeviceFunctionCompleted);
            }

            // The order in this array must match the casts in
            // OnBeginGetCandidatesForDeviceFunction. If the two values were swapped, casting the
            // string at index 0 to ReferenceType would throw InvalidCastException, and that
            // exception would reach handlers through Error.
            base.InvokeAsync(this.onBeginGetCandidatesForDeviceFunctionDelegate, new object[] { composite, deviceFunction }, this.onEndGetCandidatesForDeviceFunctionDelegate, this.onGetCandidatesForDeviceFunctionCompletedDelegate, userState);
        }

        /// <summary>
        /// This operation has no request message wrapper. Both references go directly to
        /// Channel.AddToComposite, and the call blocks until the service returns.
        /// </summary>
        public void AddToComposite(ReferenceType compositeMachineObject, ReferenceType child)
        {
            base.Channel.AddToComposite(compositeMachineObject, child);
        }

        /// <summary>
        /// Starts the add on the channel and returns the IAsyncResult that EndAddToComposite needs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginAddToComposite(ReferenceType compositeMachineObject, ReferenceType child, AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginAddToComposite(compositeMachineObject, child, callback, asyncState);
        }

        /// <summary>
        /// Returns no value. It only completes the call and rethrows any fault from the service.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void EndAddToComposite(IAsyncResult result)
        {
            base.Channel.EndAddToComposite(result);
        }

        /// <summary>
        /// Reads the two references back from the argument array in the order AddToCompositeAsync
        /// stored them: composite first, then child.
        /// </summary>
        private IAsyncResult OnBeginAddToComposite(object[] inValues, AsyncCallback callback, object asyncState)
        {
            ReferenceType compositeMachineObject = (ReferenceType)inValues[0];
            ReferenceType child = (ReferenceType)inValues[1];
            return this.BeginAddToComposite(compositeMachineObject, child, callback, asyncState);
        }

        /// <summary>
        /// Returns null because the operation yields no value. The completed handler therefore
        /// ignores Results.
        /// </summary>
        private object[] OnEndAddToComposite(IAsyncResult result)
        {
            this.EndAddToComposite(result);
            return null;
        }

        /// <summary>
        /// Uses plain AsyncCompletedEventArgs, since there is no result to carry, only the error,
        /// the cancellation flag and the user state.
        /// </summary>
        private void OnAddToCompositeCompleted(object state)
        {
            if (this.AddToCompositeCompleted != null)
            {
                InvokeAsyncCompletedEventArgs args = (InvokeAsyncCompletedEventArgs)state;
                this.AddToCompositeCompleted(this, new AsyncCompletedEventArgs(args.Error, args.Cancelled, args.UserState));
            }
        }

        /// <summary>
        /// Overload without user state. It forwards null as the userState.
        /// </summary>
        public void AddToCompositeAsync(ReferenceType compositeMachineObject, ReferenceType child)
        {
            this.AddToCompositeAsync(compositeMachineObject, child, null);
        }

        /// <summary>
        /// Caches the three delegates on first use, then starts the pipeline with the composite and
        /// the child as the argument array.
        /// </summary>
        public void AddToCompositeAsync(ReferenceType compositeMachineObject, ReferenceType child, object userState)
        {
            if (this.onBeginAddToCompositeDelegate == null)
            {
                this.onBeginAddToCompositeDelegate = new BeginOperationDelegate(this.OnBeginAddToComposite);
            }

            if (this.onEndAddToCompositeDelegate == null)
            {
                this.onEndAddToCompositeDelegate = new EndOperationDelegate(this.OnEndAddToComposite);
            }

            if (this.onAddToCompositeCompletedDelegate == null)
            {
                this.onAddToCompositeCompletedDelegate = new SendOrPostCallback(this.OnAddToCompositeCompleted);
            }

            // Index 0 is compositeMachineObject and index 1 is child, which matches the reads in
            // OnBeginAddToComposite.
            base.InvokeAsync(this.onBeginAddToCompositeDelegate, new object[] { compositeMachineObject, child }, this.onEndAddToCompositeDelegate, this.onAddToCompositeCompletedDelegate, userState);
        }

        /// <summary>
        /// Only the child reference is sent. This method passes no composite, just the child to
        /// Channel.RemoveFromComposite.
        /// </summary>
        public void RemoveFromComposite(ReferenceType child)
        {
            base.Channel.RemoveFromComposite(child);
        }

        /// <summary>
        /// Starts the removal on the channel without blocking.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginRemoveFromComposite(ReferenceType child, AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginRemoveFromComposite(child, callback, asyncState);
        }

        /// <summary>
        /// Completes the removal. Any fault the service returned is thrown here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void EndRemoveFromComposite(IAsyncResult result)
        {
            base.Channel.EndRemoveFromComposite(result);
        }

        /// <summary>
        /// Expects a one-element argument array holding the child at index 0.
        /// </summary>
        private IAsyncResult OnBeginRemoveFromComposite(object[] inValues, AsyncCallback callback, object asyncState)
        {
            ReferenceType child = (ReferenceType)inValues[0];
            return this.BeginRemoveFromComposite(child, callback, asyncState);
        }

        /// <summary>
        /// Returns null because removal yields no value for the event.
        /// </summary>
        private object[] OnEndRemoveFromComposite(IAsyncResult result)
        {
            this.EndRemoveFromComposite(result);
            return null;
        }

        /// <summary>
        /// Raises RemoveFromCompositeCompleted with only error, cancellation and user state, or
        /// does nothing when no handler is attached.
        /// </summary>
        private void OnRemoveFromCompositeCompleted(object state)
        {
            if (this.RemoveFromCompositeCompleted != null)
            {
                InvokeAsyncCompletedEventArgs args = (InvokeAsyncCompletedEventArgs)state;
                this.RemoveFromCompositeCompleted(this, new AsyncCompletedEventArgs(args.Error, args.Cancelled, args.UserState));
            }
        }

        /// <summary>
        /// Forwards to the overload with a null userState.
        /// </summary>
        public void RemoveFromCompositeAsync(ReferenceType child)
        {
            this.RemoveFromCompositeAsync(child, null);
        }

        /// <summary>
        /// Creates the begin, end and completed delegates the first time it runs, then reuses them.
        /// </summary>
        public void RemoveFromCompositeAsync(ReferenceType child, object userState)
        {
            if (this.onBeginRemoveFromCompositeDelegate == null)
            {
                this.onBeginRemoveFromCompositeDelegate = new BeginOperationDelegate(this.OnBeginRemoveFromComposite);
            }

            if (this.onEndRemoveFromCompositeDelegate == null)
            {
                this.onEndRemoveFromCompositeDelegate = new EndOperationDelegate(this.OnEndRemoveFromComposite);
            }

            if (this.onRemoveFromCompositeCompletedDelegate == null)
            {
                this.onRemoveFromCompositeCompletedDelegate = new SendOrPostCallback(this.OnRemoveFromCompositeCompleted);
            }

            // The argument array holds just the child, which OnBeginRemoveFromComposite reads from
            // index 0.
            base.InvokeAsync(this.onBeginRemoveFromCompositeDelegate, new object[] { child }, this.onEndRemoveFromCompositeDelegate, this.onRemoveFromCompositeCompletedDelegate, userState);
        }

        /// <summary>
        /// Sends the request message synchronously and returns the raw response.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetMissingDevicesResponse PalPlusMachineWebserviceSoap.GetMissingDevices(GetMissingDevicesRequest request)
        {
            return base.Channel.GetMissingDevices(request);
        }

        /// <summary>
        /// Builds an empty request, because this operation takes no arguments, and returns the
        /// reference array from GetMissingDevicesResult.
        /// </summary>
        public ReferenceType[] GetMissingDevices()
        {
            GetMissingDevicesRequest request = new GetMissingDevicesRequest();
            return ((PalPlusMachineWebserviceSoap)this).GetMissingDevices(request).GetMissingDevicesResult;
        }

        /// <summary>
        /// Asynchronous form of the explicit message-based call. It forwards straight to the
        /// channel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        IAsyncResult PalPlusMachineWebserviceSoap.BeginGetMissingDevices(GetMissingDevicesRequest request, AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetMissingDevices(request, callback, asyncState);
        }

        /// <summary>
        /// Starts the call with an empty request. Pair it with EndGetMissingDevices using the
        /// returned IAsyncResult.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginGetMissingDevices(AsyncCallback callback, object asyncState)
        {
            GetMissingDevicesRequest request = new GetMissingDevicesRequest();
            return ((PalPlusMachineWebserviceSoap)this).BeginGetMissingDevices(request, callback, asyncState);
        }

        /// <summary>
        /// Ends the channel call and returns the response message, throwing if the call failed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetMissingDevicesResponse PalPlusMachineWebserviceSoap.EndGetMissingDevices(IAsyncResult result)
        {
            return base.Channel.EndGetMissingDevices(result);
        }

        /// <summary>
        /// Unwraps the response to the reference array.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ReferenceType[] EndGetMissingDevices(IAsyncResult result)
        {
            return ((PalPlusMachineWebserviceSoap)this).EndGetMissingDevices(result).GetMissingDevicesResult;
        }

        /// <summary>
        /// Ignores inValues, which GetMissingDevicesAsync sets to null.
        /// </summary>
        private IAsyncResult OnBeginGetMissingDevices(object[] inValues, AsyncCallback callback, object asyncState)
        {
            return this.BeginGetMissingDevices(callback, asyncState);
        }

        /// <summary>
        /// Places the array at index 0 of Results for the completed event args.
        /// </summary>
        private object[] OnEndGetMissingDevices(IAsyncResult result)
        {
            ReferenceType[] devices = this.EndGetMissingDevices(result);
            return new object[] { devices };
        }

        /// <summary>
        /// Passes the completion record to GetMissingDevicesCompletedEventArgs on the captured
        /// context, but only when a handler is attached.
        /// </summary>
        private void OnGetMissingDevicesCompleted(object state)
        {
            if (this.GetMissingDevicesCompleted != null)
            {
                InvokeAsyncCompletedEventArgs args = (InvokeAsyncCompletedEventArgs)state;
                this.GetMissingDevicesCompleted(this, new GetMissingDevicesCompletedEventArgs(args.Results, args.Error, args.Cancelled, args.UserState));
            }
        }

        /// <summary>
        /// Starts the call with a null userState.
        /// </summary>
        public void GetMissingDevicesAsync()
        {
            this.GetMissingDevicesAsync(null);
        }

        /// <summary>
        /// The same lazy delegate setup as the other Async methods, followed by InvokeAsync with no
        /// arguments.
        /// </summary>
        public void GetMissingDevicesAsync(object userState)
        {
            if (this.onBeginGetMissingDevicesDelegate == null)
            {
                this.onBeginGetMissingDevicesDelegate = new BeginOperationDelegate(this.OnBeginGetMissingDevices);
            }

            if (this.onEndGetMissingDevicesDelegate == null)
            {
                this.onEndGetMissingDevicesDelegate = new EndOperationDelegate(this.OnEndGetMissingDevices);
            }

            if (this.onGetMissingDevicesCompletedDelegate == null)
            {
                this.onGetMissingDevicesCompletedDelegate = new SendOrPostCallback(this.OnGetMissingDevicesCompleted);
            }

            base.InvokeAsync(this.onBeginGetMissingDevicesDelegate, null, this.onEndGetMissingDevicesDelegate, this.onGetMissingDevicesCompletedDelegate, userState);
        }

        /// <summary>
        /// Forwards the prepared request message to the channel synchronously.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetCandidatesForMissingDeviceResponse PalPlusMachineWebserviceSoap.GetCandidatesForMissingDevice(GetCandidatesForMissingDeviceRequest request)
        {
            return base.Channel.GetCandidatesForMissingDevice(request);
        }

        /// <summary>
        /// Puts the missingDevice reference into the request and returns the candidate array from
        /// the response. The reference is not validated before sending.
        /// </summary>
        public ReferenceType[] GetCandidatesForMissingDevice(ReferenceType missingDevice)
        {
            GetCandidatesForMissingDeviceRequest request = new GetCandidatesForMissingDeviceRequest();
            request.missingDevice = missingDevice;
            return ((PalPlusMachineWebserviceSoap)this).GetCandidatesForMissingDevice(request).GetCandidatesForMissingDeviceResult;
        }

        /// <summary>
        /// Begins the request-based call directly on the channel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        IAsyncResult PalPlusMachineWebserviceSoap.BeginGetCandidatesForMissingDevice(GetCandidatesForMissingDeviceRequest request, AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetCandidatesForMissingDevice(request, callback, asyncState);
        }

        /// <summary>
        /// Builds the request from missingDevice and starts it through the explicit interface
        /// member.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginGetCandidatesForMissingDevice(ReferenceType missingDevice, AsyncCallback callback, object asyncState)
        {
            GetCandidatesForMissingDeviceRequest request = new GetCandidatesForMissingDeviceRequest();
            request.missingDevice = missingDevice;
            return ((PalPlusMachineWebserviceSoap)this).BeginGetCandidatesForMissingDevice(request, callback, asyncState);
        }

        /// <summary>
        /// Completes the channel call and returns the response message.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetCandidatesForMissingDeviceResponse PalPlusMachineWebserviceSoap.EndGetCandidatesForMissingDevice(IAsyncResult result)
        {
            return base.Channel.EndGetCandidatesForMissingDevice(result);
        }

        /// <summary>
        /// Extracts GetCandidatesForMissingDeviceResult, the candidate references.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ReferenceType[] EndGetCandidatesForMissingDevice(IAsyncResult result)
        {
            return ((PalPlusMachineWebserviceSoap)this).EndGetCandidatesForMissingDevice(result).GetCandidatesForMissingDeviceResult;
        }

        /// <summary>
        /// Reads the single argument, the missing device reference, from index 0.
        /// </summary>
        private IAsyncResult OnBeginGetCandidatesForMissingDevice(object[] inValues, AsyncCallback callback, object asyncState)
        {
            ReferenceType missingDevice = (ReferenceType)inValues[0];
            return this.BeginGetCandidatesForMissingDevice(missingDevice, callback, asyncState);
        }

        /// <summary>
        /// Wraps the candidate array as the only element of Results.
        /// </summary>
        private object[] OnEndGetCandidatesForMissingDevice(IAsyncResult result)
        {
            ReferenceType[] candidates = this.EndGetCandidatesForMissingDevice(result);
            return new object[] { candidates };
        }

        /// <summary>
        /// Raises GetCandidatesForMissingDeviceCompleted with results, error, cancellation flag and
        /// user state, or does nothing when no handler is attached.
        /// </summary>
        private void OnGetCandidatesForMissingDeviceCompleted(object state)
        {
            if (this.GetCandidatesForMissingDeviceCompleted != null)
            {
                InvokeAsyncCompletedEventArgs args = (InvokeAsyncCompletedEventArgs)state;
                this.GetCandidatesForMissingDeviceCompleted(this, new GetCandidatesForMissingDeviceCompletedEventArgs(args.Results, args.Error, args.Cancelled, args.UserState));
            }
        }

        /// <summary>
        /// Forwards to the overload with a null userState.
        /// </summary>
        public void GetCandidatesForMissingDeviceAsync(ReferenceType missingDevice)
        {
            this.GetCandidatesForMissingDeviceAsync(missingDevice, null);
        }

        /// <summary>
        /// Caches the delegates on first use, then starts the pipeline with missingDevice as the
        /// sole argument.
        /// </summary>
        public void GetCandidatesForMissingDeviceAsync(ReferenceType missingDevice, object userState)
        {
            if (this.onBeginGetCandidatesForMissingDeviceDelegate == null)
            {
                this.onBeginGetCandidatesForMissingDeviceDelegate = new BeginOperationDelegate(this.OnBeginGetCandidatesForMissingDevice);
            }

            if (this.onEndGetCandidatesForMissingDeviceDelegate == null)
            {
                this.onEndGetCandidatesForMissingDeviceDelegate = new EndOperationDelegate(this.OnEndGetCandidatesForMissingDevice);
            }

            if (this.onGetCandidatesForMissingDeviceCompletedDelegate == null)
            {
                this.onGetCandidatesForMissingDeviceCompletedDelegate = new SendOrPostCallback(this.OnGetCandidatesForMissingDeviceCompleted);
            }

            base.InvokeAsync(this.onBeginGetCandidatesForMissingDeviceDelegate, new object[] { missingDevice }, this.onEndGetCandidatesForMissingDeviceDelegate, this.onGetCandidatesForMissingDeviceCompletedDelegate, userState);
        }

        /// <summary>
        /// Sends both references directly to the channel, with no message wrapper. The call blocks
        /// until the service finishes and returns no value.
        /// </summary>
        public void ReplaceMissingDevice(ReferenceType oldMachineObject, ReferenceType newMachineObject)
        {
            base.Channel.ReplaceMissingDevice(oldMachineObject, newMachineObject);
        }

        /// <summary>
        /// Begins the replacement on the channel. Argument order is old object first, then new
        /// object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginReplaceMissingDevice(ReferenceType oldMachineObject, ReferenceType newMachineObject, AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginReplaceMissingDevice(oldMachineObject, newMachineObject, callback, asyncState);
        }

        /// <summary>
        /// Completes the replacement and rethrows any fault from the service.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void EndReplaceMissingDevice(IAsyncResult result)
        {
            base.Channel.EndReplaceMissingDevice(result);
        }

        /// <summary>
        /// Index 0 must hold the old object and index 1 the new one. If the array from
        /// ReplaceMissingDeviceAsync were built the other way round, the roles would silently swap,
        /// because both values have the same type and no cast would fail.
        /// </summary>
        private IAsyncResult OnBeginReplaceMissingDevice(object[] inValues, AsyncCallback callback, object asyncState)
        {
            ReferenceType oldMachineObject = (ReferenceType)inValues[0];
            ReferenceType newMachineObject = (ReferenceType)inValues[1];
            return this.BeginReplaceMissingDevice(oldMachineObject, newMachineObject, callback, asyncState);
        }

        /// <summary>
        /// Returns null because there is no result to report to the event.
        /// </summary>
        private object[] OnEndReplaceMissingDevice(IAsyncResult result)
        {
            this.EndReplaceMissingDevice(result);
            return null;
        }

        /// <summary>
        /// Reports completion with plain AsyncCompletedEventArgs, which carry only error,
        /// cancellation and user state.
        /// </summary>
        private void OnReplaceMissingDeviceCompleted(object state)
        {
            if (this.ReplaceMissingDeviceCompleted != null)
            {
                InvokeAsyncCompletedEventArgs args = (InvokeAsyncCompletedEventArgs)state;
                this.ReplaceMissingDeviceCompleted(this, new AsyncCompletedEventArgs(args.Error, args.Cancelled, args.UserState));
            }
        }

        /// <summary>
        /// Forwards to the overload with a null userState.
        /// </summary>
        public void ReplaceMissingDeviceAsync(ReferenceType oldMachineObject, ReferenceType newMachineObject)
        {
            this.ReplaceMissingDeviceAsync(oldMachineObject, newMachineObject, null);
        }

        /// <summary>
        /// Creates the begin, end and completed delegates once, then reuses them.
        /// </summary>
        public void ReplaceMissingDeviceAsync(ReferenceType oldMachineObject, ReferenceType newMachineObject, object userState)
        {
            if (this.onBeginReplaceMissingDeviceDelegate == null)
            {
                this.onBeginReplaceMissingDeviceDelegate = new BeginOperationDelegate(this.OnBeginReplaceMissingDevice);
            }

            if (this.onEndReplaceMissingDeviceDelegate == null)
            {
                this.onEndReplaceMissingDeviceDelegate = new EndOperationDelegate(this.OnEndReplaceMissingDevice);
            }

            if (this.onReplaceMissingDeviceCompletedDelegate == null)
            {
                this.onReplaceMissingDeviceCompletedDelegate = new SendOrPostCallback(this.OnReplaceMissingDeviceCompleted);
            }

            // The array order { old, new } is the order OnBeginReplaceMissingDevice reads back.
            base.InvokeAsync(this.onBeginReplaceMissingDeviceDelegate, new object[] { oldMachineObject, newMachineObject }, this.onEndReplaceMissingDeviceDelegate, this.onReplaceMissingDeviceCompletedDelegate, userState);
        }

        /// <summary>
        /// Sends the current robot arm reference directly to Channel.ChangeRobotType and blocks
        /// until it returns.
        /// </summary>
        public void ChangeRobotType(ReferenceType oldRobotArm)
        {
            base.Channel.ChangeRobotType(oldRobotArm);
        }

        /// <summary>
        /// Starts the robot type change on the channel and returns the handle that
        /// EndChangeRobotType takes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginChangeRobotType(ReferenceType oldRobotArm, AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginChangeRobotType(oldRobotArm, callback, asyncState);
        }

        /// <summary>
        /// Completes the change. Faults from the service are raised here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void EndChangeRobotType(IAsyncResult result)
        {
            base.Channel.EndChangeRobotType(result);
        }

        /// <summary>
        /// Reads the robot arm reference from index 0 of the argument array.
        /// </summary>
        private IAsyncResult OnBeginChangeRobotType(object[] inValues, AsyncCallback callback, object asyncState)
        {
            ReferenceType oldRobotArm = (ReferenceType)inValues[0];
            return this.BeginChangeRobotType(oldRobotArm, callback, asyncState);
        }

        /// <summary>
        /// Ends the call through EndChangeRobotType and returns null, since the operation has no
        /// result.
        /// </summary>
        private object[] OnEndChangeRobotType(IAsyncResult result)
        {
            this.EndChangeRobotType(result);
            return null;
        }
    }
}
