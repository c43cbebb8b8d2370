/*
 * Client-side proxy for a SOAP machine webservice that reads activity descriptions and utility
 * activities, locks, unlocks and probes robot resources, keeps a client alive, opens and closes
 * client sessions, and enters activity execution mode. Most operations come in three shapes: a
 * blocking call, a Begin/End pair, and an event-based Async method; EnterActivityExecutionMode is
 * offered here only as a blocking call. Blocking and Begin/End calls go to base.Channel either
 * directly or by first packing arguments into a request wrapper and calling the explicit interface
 * member. Async methods pass an argument array and three cached delegates to
 * ClientBase.InvokeAsync, which calls the OnBegin helper, then the OnEnd helper, then the
 * OnCompleted helper that raises the matching event. Each OnBegin helper must read the array in
 * the same order its Async method builds it.
 */
namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.ServiceModel;
    using System.Xml.Serialization;
    
    
    internal partial class PalPlusMachineWebserviceSoapClient : System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>, PalPlusMachineWebserviceSoap {
        
        /// <summary>
        /// Finishes an asynchronous GetActivityDescriptions call. It goes through the explicit
        /// interface member to get the response wrapper from the channel, then returns only its
        /// GetActivityDescriptionsResult array.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ActivityDescriptionType[] EndGetActivityDescriptions(System.IAsyncResult result) {
            return ((PalPlusMachineWebserviceSoap)(this)).EndGetActivityDescriptions(result).GetActivityDescriptionsResult;
        }
        
        /// <summary>
        /// Begin step handed to InvokeAsync, which calls it with the argument array built in
        /// GetActivityDescriptionsAsync, so slot 0 must hold the includeUnavailable flag.
        /// </summary>
        private System.IAsyncResult OnBeginGetActivityDescriptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unboxing cast: if slot 0 held null this throws NullReferenceException, and if it
            // held any other type it throws InvalidCastException.
            bool includeUnavailable = ((bool)(inValues[0]));
            return this.BeginGetActivityDescriptions(includeUnavailable, callback, asyncState);
        }
        
        /// <summary>
        /// End step for InvokeAsync. Any fault from the channel surfaces here and InvokeAsync
        /// reports it as the completion's Error instead of rethrowing it to the caller.
        /// </summary>
        private object[] OnEndGetActivityDescriptions(System.IAsyncResult result) {
            ActivityDescriptionType[] retVal = this.EndGetActivityDescriptions(result);
            // InvokeAsync expects results as an object array, so the typed result is boxed into
            // slot 0; an array of three descriptions becomes an object[1] whose only element is
            // that array.
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Completion step that InvokeAsync posts back through the operation it captured when the
        /// call started, so handlers run on the caller's synchronization context when there is one.
        /// </summary>
        private void OnGetActivityDescriptionsCompleted(object state) {
            // With no handler attached, the results and any error from this call are dropped here.
            if ((this.GetActivityDescriptionsCompleted != null)) {
                // InvokeAsync always posts its own InvokeAsyncCompletedEventArgs as the state, so
                // this cast matches what it sends.
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetActivityDescriptionsCompleted(this, new GetActivityDescriptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetActivityDescriptionsAsync(bool includeUnavailable) {
            // Convenience overload: a null userState just means the completion event carries no
            // caller token.
            this.GetActivityDescriptionsAsync(includeUnavailable, null);
        }
        
        /// <remarks/>
        public void GetActivityDescriptionsAsync(bool includeUnavailable, object userState) {
            // The three delegates are created on the first call and reused by every later call, so
            // repeated Async calls allocate no new delegates.
            if ((this.onBeginGetActivityDescriptionsDelegate == null)) {
                this.onBeginGetActivityDescriptionsDelegate = new BeginOperationDelegate(this.OnBeginGetActivityDescriptions);
            }
            if ((this.onEndGetActivityDescriptionsDelegate == null)) {
                this.onEndGetActivityDescriptionsDelegate = new EndOperationDelegate(this.OnEndGetActivityDescriptions);
            }
            if ((this.onGetActivityDescriptionsCompletedDelegate == null)) {
                this.onGetActivityDescriptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetActivityDescriptionsCompleted);
            }
            // Hands off to ClientBase: begin delegate plus argument array, end delegate,
            // completion callback, and the caller's userState, which comes back as UserState in
            // the event args so overlapping calls can be told apart.
            base.InvokeAsync(this.onBeginGetActivityDescriptionsDelegate, new object[] {
                        includeUnavailable}, this.onEndGetActivityDescriptionsDelegate, this.onGetActivityDescriptionsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface member that works on message wrappers: it sends a
        /// GetActivityDescription request and returns a GetActivityDescription1 response straight
        /// from the channel, with no change.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetActivityDescription1 PalPlusMachineWebserviceSoap.GetActivityDescrtiption(GetActivityDescription request) {
            return base.Channel.GetActivityDescrtiption(request);
        }
        
        /// <remarks/>
        public ActivityDescriptionType GetActivityDescrtiption(string activityName, bool includeUnavailable) {
            // Packs the two plain parameters into the request wrapper that the interface member
            // expects.
            GetActivityDescription inValue = new GetActivityDescription();
            inValue.activityName = activityName;
            inValue.includeUnavailable = includeUnavailable;
            // The cast is needed because the explicit member is reachable only through the
            // interface type. Only the GetActivityDescriptionResult field of the response wrapper
            // is returned, a single description rather than an array.
            return ((PalPlusMachineWebserviceSoap)(this)).GetActivityDescrtiption(inValue).GetActivityDescriptionResult;
        }
        
        /// <summary>
        /// Explicit asynchronous start for the wrapped request. The returned IAsyncResult must
        /// later be passed to the matching End method.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetActivityDescrtiption(GetActivityDescription request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetActivityDescrtiption(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetActivityDescrtiption(string activityName, bool includeUnavailable, System.AsyncCallback callback, object asyncState) {
            // Builds the same request wrapper as the blocking overload, so both paths send
            // identical messages.
            GetActivityDescription inValue = new GetActivityDescription();
            inValue.activityName = activityName;
            inValue.includeUnavailable = includeUnavailable;
            return ((PalPlusMachineWebserviceSoap)(this)).BeginGetActivityDescrtiption(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit End that yields the whole response wrapper; the public End below unwraps it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetActivityDescription1 PalPlusMachineWebserviceSoap.EndGetActivityDescrtiption(System.IAsyncResult result) {
            return base.Channel.EndGetActivityDescrtiption(result);
        }
        
        /// <summary>
        /// Unwraps the response from the explicit End. Calling this with an IAsyncResult from
        /// another operation's Begin is not valid for the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ActivityDescriptionType EndGetActivityDescrtiption(System.IAsyncResult result) {
            return ((PalPlusMachineWebserviceSoap)(this)).EndGetActivityDescrtiption(result).GetActivityDescriptionResult;
        }
        
        /// <summary>
        /// Begin step for InvokeAsync. Slot 0 must be the activity name and slot 1 the flag,
        /// matching the order used in GetActivityDescrtiptionAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetActivityDescrtiption(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string activityName = ((string)(inValues[0]));
            // Unboxing the flag fails if the array order is swapped: a string in slot 1 throws
            // InvalidCastException.
            bool includeUnavailable = ((bool)(inValues[1]));
            return this.BeginGetActivityDescrtiption(activityName, includeUnavailable, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the single description boxed in slot 0 of the results array, which the
        /// completion event args receive unchanged.
        /// </summary>
        private object[] OnEndGetActivityDescrtiption(System.IAsyncResult result) {
            ActivityDescriptionType retVal = this.EndGetActivityDescrtiption(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetActivityDescrtiptionCompleted with the results, error, cancel flag and caller
        /// token taken from the ClientBase args.
        /// </summary>
        private void OnGetActivityDescrtiptionCompleted(object state) {
            if ((this.GetActivityDescrtiptionCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetActivityDescrtiptionCompleted(this, new GetActivityDescrtiptionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetActivityDescrtiptionAsync(string activityName, bool includeUnavailable) {
            // Forwards with a null caller token.
            this.GetActivityDescrtiptionAsync(activityName, includeUnavailable, null);
        }
        
        /// <remarks/>
        public void GetActivityDescrtiptionAsync(string activityName, bool includeUnavailable, object userState) {
            // Same lazy caching as the other Async methods, using this operation's own three
            // delegate fields.
            if ((this.onBeginGetActivityDescrtiptionDelegate == null)) {
                this.onBeginGetActivityDescrtiptionDelegate = new BeginOperationDelegate(this.OnBeginGetActivityDescrtiption);
            }
            if ((this.onEndGetActivityDescrtiptionDelegate == null)) {
                this.onEndGetActivityDescrtiptionDelegate = new EndOperationDelegate(this.OnEndGetActivityDescrtiption);
            }
            if ((this.onGetActivityDescrtiptionCompletedDelegate == null)) {
                this.onGetActivityDescrtiptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetActivityDescrtiptionCompleted);
            }
            // The array holds activityName then includeUnavailable; OnBeginGetActivityDescrtiption
            // reads them back by these indices.
            base.InvokeAsync(this.onBeginGetActivityDescrtiptionDelegate, new object[] {
                        activityName,
                        includeUnavailable}, this.onEndGetActivityDescrtiptionDelegate, this.onGetActivityDescrtiptionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit member that passes a GetUtilityActivitiesRequest to the channel and returns its
        /// response wrapper unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetUtilityActivitiesResponse PalPlusMachineWebserviceSoap.GetUtilityActivities(GetUtilityActivitiesRequest request) {
            return base.Channel.GetUtilityActivities(request);
        }
        
        /// <remarks/>
        public ActivityDescriptionType[] GetUtilityActivities(string descriptionName) {
            // The request wrapper carries only the description name.
            GetUtilityActivitiesRequest inValue = new GetUtilityActivitiesRequest();
            inValue.descriptionName = descriptionName;
            // Returns the GetUtilityActivitiesResult array from the response wrapper, typed the
            // same as GetActivityDescriptions returns.
            return ((PalPlusMachineWebserviceSoap)(this)).GetUtilityActivities(inValue).GetUtilityActivitiesResult;
        }
        
        /// <summary>
        /// Explicit asynchronous start on the channel for the wrapped request.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetUtilityActivities(GetUtilityActivitiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUtilityActivities(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetUtilityActivities(string descriptionName, System.AsyncCallback callback, object asyncState) {
            // Wraps descriptionName exactly as the blocking GetUtilityActivities does before
            // starting the call.
            GetUtilityActivitiesRequest inValue = new GetUtilityActivitiesRequest();
            inValue.descriptionName = descriptionName;
            return ((PalPlusMachineWebserviceSoap)(this)).BeginGetUtilityActivities(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit End returning the full response wrapper.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetUtilityActivitiesResponse PalPlusMachineWebserviceSoap.EndGetUtilityActivities(System.IAsyncResult result) {
            return base.Channel.EndGetUtilityActivities(result);
        }
        
        /// <summary>
        /// Public End that exposes only the result array from the wrapper.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ActivityDescriptionType[] EndGetUtilityActivities(System.IAsyncResult result) {
            return ((PalPlusMachineWebserviceSoap)(this)).EndGetUtilityActivities(result).GetUtilityActivitiesResult;
        }
        
        /// <summary>
        /// Begin step for InvokeAsync; slot 0 is a string, so a null name passes through the cast
        /// without error.
        /// </summary>
        private System.IAsyncResult OnBeginGetUtilityActivities(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string descriptionName = ((string)(inValues[0]));
            return this.BeginGetUtilityActivities(descriptionName, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the result array into a one-element results array for the completion event.
        /// </summary>
        private object[] OnEndGetUtilityActivities(System.IAsyncResult result) {
            ActivityDescriptionType[] retVal = this.EndGetUtilityActivities(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetUtilityActivitiesCompleted only when a handler is attached.
        /// </summary>
        private void OnGetUtilityActivitiesCompleted(object state) {
            if ((this.GetUtilityActivitiesCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetUtilityActivitiesCompleted(this, new GetUtilityActivitiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetUtilityActivitiesAsync(string descriptionName) {
            // Forwards with a null caller token.
            this.GetUtilityActivitiesAsync(descriptionName, null);
        }
        
        /// <remarks/>
        public void GetUtilityActivitiesAsync(string descriptionName, object userState) {
            // Creates this operation's begin, end and completion delegates once and reuses them.
            if ((this.onBeginGetUtilityActivitiesDelegate == null)) {
                this.onBeginGetUtilityActivitiesDelegate = new BeginOperationDelegate(this.OnBeginGetUtilityActivities);
            }
            if ((this.onEndGetUtilityActivitiesDelegate == null)) {
                this.onEndGetUtilityActivitiesDelegate = new EndOperationDelegate(this.OnEndGetUtilityActivities);
            }
            if ((this.onGetUtilityActivitiesCompletedDelegate == null)) {
                this.onGetUtilityActivitiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUtilityActivitiesCompleted);
            }
            // Starts the call through ClientBase with a one-element argument array holding
            // descriptionName.
            base.InvokeAsync(this.onBeginGetUtilityActivitiesDelegate, new object[] {
                        descriptionName}, this.onEndGetUtilityActivitiesDelegate, this.onGetUtilityActivitiesCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public bool LockResource(System.Guid clientId, RobotResources resource) {
            // Resource operations take plain parameters, so they go to the channel directly with
            // no request wrapper; the bool answer comes from the server as is.
            return base.Channel.LockResource(clientId, resource);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLockResource(System.Guid clientId, RobotResources resource, System.AsyncCallback callback, object asyncState) {
            // Starts LockResource on the channel without a wrapper; End must be called with the
            // returned IAsyncResult.
            return base.Channel.BeginLockResource(clientId, resource, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndLockResource(System.IAsyncResult result) {
            // Completes the asynchronous lock and returns the server's bool, or rethrows any fault
            // the call produced.
            return base.Channel.EndLockResource(result);
        }
        
        /// <summary>
        /// Begin step for InvokeAsync. For LockResourceAsync(id, res), inValues is {id, res}; slot
        /// 0 unboxes to Guid and slot 1 to RobotResources.
        /// </summary>
        private System.IAsyncResult OnBeginLockResource(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            // Unboxing to the enum needs a boxed RobotResources or a boxed value of its underlying
            // type; any other boxed type throws InvalidCastException.
            RobotResources resource = ((RobotResources)(inValues[1]));
            return this.BeginLockResource(clientId, resource, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the bool answer into slot 0 of the results array for
        /// LockResourceCompletedEventArgs.
        /// </summary>
        private object[] OnEndLockResource(System.IAsyncResult result) {
            bool retVal = this.EndLockResource(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LockResourceCompleted; without a handler, both the answer and any error go
        /// unseen.
        /// </summary>
        private void OnLockResourceCompleted(object state) {
            if ((this.LockResourceCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.LockResourceCompleted(this, new LockResourceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LockResourceAsync(System.Guid clientId, RobotResources resource) {
            // Forwards with a null caller token.
            this.LockResourceAsync(clientId, resource, null);
        }
        
        /// <remarks/>
        public void LockResourceAsync(System.Guid clientId, RobotResources resource, object userState) {
            // Lazily builds and then reuses the delegates for this operation.
            if ((this.onBeginLockResourceDelegate == null)) {
                this.onBeginLockResourceDelegate = new BeginOperationDelegate(this.OnBeginLockResource);
            }
            if ((this.onEndLockResourceDelegate == null)) {
                this.onEndLockResourceDelegate = new EndOperationDelegate(this.OnEndLockResource);
            }
            if ((this.onLockResourceCompletedDelegate == null)) {
                this.onLockResourceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLockResourceCompleted);
            }
            // Argument order is clientId then resource, which OnBeginLockResource relies on.
            base.InvokeAsync(this.onBeginLockResourceDelegate, new object[] {
                        clientId,
                        resource}, this.onEndLockResourceDelegate, this.onLockResourceCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public bool UnlockResource(System.Guid clientId, RobotResources resource) {
            // Calls UnlockResource directly on the channel with the same parameter pair as
            // LockResource and returns the server's bool.
            return base.Channel.UnlockResource(clientId, resource);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUnlockResource(System.Guid clientId, RobotResources resource, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start of UnlockResource, forwarded without change.
            return base.Channel.BeginUnlockResource(clientId, resource, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndUnlockResource(System.IAsyncResult result) {
            // Completes the asynchronous unlock and returns its bool.
            return base.Channel.EndUnlockResource(result);
        }
        
        /// <summary>
        /// Begin step for InvokeAsync, reading clientId from slot 0 and resource from slot 1, in
        /// the order UnlockResourceAsync builds them.
        /// </summary>
        private System.IAsyncResult OnBeginUnlockResource(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            RobotResources resource = ((RobotResources)(inValues[1]));
            return this.BeginUnlockResource(clientId, resource, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the unlock answer for the completion event.
        /// </summary>
        private object[] OnEndUnlockResource(System.IAsyncResult result) {
            bool retVal = this.EndUnlockResource(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises UnlockResourceCompleted with the ClientBase results, error, cancel flag and
        /// caller token.
        /// </summary>
        private void OnUnlockResourceCompleted(object state) {
            if ((this.UnlockResourceCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.UnlockResourceCompleted(this, new UnlockResourceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void UnlockResourceAsync(System.Guid clientId, RobotResources resource) {
            // Forwards with a null caller token.
            this.UnlockResourceAsync(clientId, resource, null);
        }
        
        /// <remarks/>
        public void UnlockResourceAsync(System.Guid clientId, RobotResources resource, object userState) {
            // Reuses cached delegates after the first call.
            if ((this.onBeginUnlockResourceDelegate == null)) {
                this.onBeginUnlockResourceDelegate = new BeginOperationDelegate(this.OnBeginUnlockResource);
            }
            if ((this.onEndUnlockResourceDelegate == null)) {
                this.onEndUnlockResourceDelegate = new EndOperationDelegate(this.OnEndUnlockResource);
            }
            if ((this.onUnlockResourceCompletedDelegate == null)) {
                this.onUnlockResourceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUnlockResourceCompleted);
            }
            // Starts the unlock through ClientBase with {clientId, resource}.
            base.InvokeAsync(this.onBeginUnlockResourceDelegate, new object[] {
                        clientId,
                        resource}, this.onEndUnlockResourceDelegate, this.onUnlockResourceCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public bool CanLockResource(System.Guid clientId, RobotResources resource) {
            // Asks the server through the channel and returns its bool; this call takes the same
            // inputs as LockResource.
            return base.Channel.CanLockResource(clientId, resource);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCanLockResource(System.Guid clientId, RobotResources resource, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start of CanLockResource on the channel.
            return base.Channel.BeginCanLockResource(clientId, resource, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndCanLockResource(System.IAsyncResult result) {
            // Completes CanLockResource and returns its bool.
            return base.Channel.EndCanLockResource(result);
        }
        
        /// <summary>
        /// Begin step for InvokeAsync; indices 0 and 1 must match the array built in
        /// CanLockResourceAsync.
        /// </summary>
        private System.IAsyncResult OnBeginCanLockResource(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            RobotResources resource = ((RobotResources)(inValues[1]));
            return this.BeginCanLockResource(clientId, resource, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the answer for CanLockResourceCompletedEventArgs.
        /// </summary>
        private object[] OnEndCanLockResource(System.IAsyncResult result) {
            bool retVal = this.EndCanLockResource(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises CanLockResourceCompleted when a handler is attached.
        /// </summary>
        private void OnCanLockResourceCompleted(object state) {
            if ((this.CanLockResourceCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CanLockResourceCompleted(this, new CanLockResourceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void CanLockResourceAsync(System.Guid clientId, RobotResources resource) {
            // Forwards with a null caller token.
            this.CanLockResourceAsync(clientId, resource, null);
        }
        
        /// <remarks/>
        public void CanLockResourceAsync(System.Guid clientId, RobotResources resource, object userState) {
            // Delegates for this operation are created once per client instance.
            if ((this.onBeginCanLockResourceDelegate == null)) {
                this.onBeginCanLockResourceDelegate = new BeginOperationDelegate(this.OnBeginCanLockResource);
            }
            if ((this.onEndCanLockResourceDelegate == null)) {
                this.onEndCanLockResourceDelegate = new EndOperationDelegate(this.OnEndCanLockResource);
            }
            if ((this.onCanLockResourceCompletedDelegate == null)) {
                this.onCanLockResourceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCanLockResourceCompleted);
            }
            // Starts CanLockResource through ClientBase with clientId then resource.
            base.InvokeAsync(this.onBeginCanLockResourceDelegate, new object[] {
                        clientId,
                        resource}, this.onEndCanLockResourceDelegate, this.onCanLockResourceCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public bool KeepAlive(System.Guid clientId) {
            // Sends only the client id to the channel and returns the bool it answers.
            return base.Channel.KeepAlive(clientId);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginKeepAlive(System.Guid clientId, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start of KeepAlive on the channel.
            return base.Channel.BeginKeepAlive(clientId, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndKeepAlive(System.IAsyncResult result) {
            // Completes KeepAlive and returns its bool.
            return base.Channel.EndKeepAlive(result);
        }
        
        /// <summary>
        /// Begin step for InvokeAsync; the single slot must hold a boxed Guid.
        /// </summary>
        private System.IAsyncResult OnBeginKeepAlive(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            return this.BeginKeepAlive(clientId, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the keep-alive answer into a one-element results array.
        /// </summary>
        private object[] OnEndKeepAlive(System.IAsyncResult result) {
            bool retVal = this.EndKeepAlive(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises KeepAliveCompleted with the ClientBase outcome.
        /// </summary>
        private void OnKeepAliveCompleted(object state) {
            if ((this.KeepAliveCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.KeepAliveCompleted(this, new KeepAliveCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void KeepAliveAsync(System.Guid clientId) {
            // Forwards with a null caller token.
            this.KeepAliveAsync(clientId, null);
        }
        
        /// <remarks/>
        public void KeepAliveAsync(System.Guid clientId, object userState) {
            // Reuses the cached KeepAlive delegates after the first call.
            if ((this.onBeginKeepAliveDelegate == null)) {
                this.onBeginKeepAliveDelegate = new BeginOperationDelegate(this.OnBeginKeepAlive);
            }
            if ((this.onEndKeepAliveDelegate == null)) {
                this.onEndKeepAliveDelegate = new EndOperationDelegate(this.OnEndKeepAlive);
            }
            if ((this.onKeepAliveCompletedDelegate == null)) {
                this.onKeepAliveCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnKeepAliveCompleted);
            }
            // Starts KeepAlive through ClientBase with a one-element argument array.
            base.InvokeAsync(this.onBeginKeepAliveDelegate, new object[] {
                        clientId}, this.onEndKeepAliveDelegate, this.onKeepAliveCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public string CanOpenClientSession(System.Guid clientId, System.Guid clientAuthenticationToken, string role) {
            // Passes id, authentication token and role to the channel and returns the server's
            // string answer unchanged.
            return base.Channel.CanOpenClientSession(clientId, clientAuthenticationToken, role);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCanOpenClientSession(System.Guid clientId, System.Guid clientAuthenticationToken, string role, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start of CanOpenClientSession with the same three inputs.
            return base.Channel.BeginCanOpenClientSession(clientId, clientAuthenticationToken, role, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndCanOpenClientSession(System.IAsyncResult result) {
            // Completes the call and returns the string answer.
            return base.Channel.EndCanOpenClientSession(result);
        }
        
        /// <summary>
        /// Begin step for InvokeAsync: slots 0 and 1 are Guids, slot 2 is the role string.
        /// </summary>
        private System.IAsyncResult OnBeginCanOpenClientSession(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            System.Guid clientAuthenticationToken = ((System.Guid)(inValues[1]));
            // A string cast accepts null, so a null role reaches the channel unchanged, while a
            // null in either Guid slot would already have thrown on unboxing.
            string role = ((string)(inValues[2]));
            return this.BeginCanOpenClientSession(clientId, clientAuthenticationToken, role, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the string answer into slot 0 of the results array.
        /// </summary>
        private object[] OnEndCanOpenClientSession(System.IAsyncResult result) {
            string retVal = this.EndCanOpenClientSession(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises CanOpenClientSessionCompleted when a handler is attached.
        /// </summary>
        private void OnCanOpenClientSessionCompleted(object state) {
            if ((this.CanOpenClientSessionCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CanOpenClientSessionCompleted(this, new CanOpenClientSessionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void CanOpenClientSessionAsync(System.Guid clientId, System.Guid clientAuthenticationToken, string role) {
            // Forwards with a null caller token.
            this.CanOpenClientSessionAsync(clientId, clientAuthenticationToken, role, null);
        }
        
        /// <remarks/>
        public void CanOpenClientSessionAsync(System.Guid clientId, System.Guid clientAuthenticationToken, string role, object userState) {
            // Builds this operation's delegates once and reuses them.
            if ((this.onBeginCanOpenClientSessionDelegate == null)) {
                this.onBeginCanOpenClientSessionDelegate = new BeginOperationDelegate(this.OnBeginCanOpenClientSession);
            }
            if ((this.onEndCanOpenClientSessionDelegate == null)) {
                this.onEndCanOpenClientSessionDelegate = new EndOperationDelegate(this.OnEndCanOpenClientSession);
            }
            if ((this.onCanOpenClientSessionCompletedDelegate == null)) {
                this.onCanOpenClientSessionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCanOpenClientSessionCompleted);
            }
            // Argument order is clientId, token, role, which OnBeginCanOpenClientSession reads
            // back by index.
            base.InvokeAsync(this.onBeginCanOpenClientSessionDelegate, new object[] {
                        clientId,
                        clientAuthenticationToken,
                        role}, this.onEndCanOpenClientSessionDelegate, this.onCanOpenClientSessionCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public System.Guid OpenClientSession(System.Guid clientId, System.Guid clientAuthenticationToken, string role, string description) {
            // Opens a session on the server with id, token, role and description, and returns the
            // Guid the channel answers.
            return base.Channel.OpenClientSession(clientId, clientAuthenticationToken, role, description);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginOpenClientSession(System.Guid clientId, System.Guid clientAuthenticationToken, string role, string description, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start of OpenClientSession with all four inputs.
            return base.Channel.BeginOpenClientSession(clientId, clientAuthenticationToken, role, description, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Guid EndOpenClientSession(System.IAsyncResult result) {
            // Completes OpenClientSession and returns the Guid.
            return base.Channel.EndOpenClientSession(result);
        }
        
        /// <summary>
        /// Begin step for InvokeAsync, reading four slots: two Guids, then role, then description.
        /// </summary>
        private System.IAsyncResult OnBeginOpenClientSession(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            System.Guid clientAuthenticationToken = ((System.Guid)(inValues[1]));
            string role = ((string)(inValues[2]));
            // Slot 3 is the description; a shorter array from a mismatched caller would throw
            // IndexOutOfRangeException here.
            string description = ((string)(inValues[3]));
            return this.BeginOpenClientSession(clientId, clientAuthenticationToken, role, description, callback, asyncState);
        }
        
        /// <summary>
        /// The Guid is boxed into the results array so the completion event can carry it.
        /// </summary>
        private object[] OnEndOpenClientSession(System.IAsyncResult result) {
            System.Guid retVal = this.EndOpenClientSession(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises OpenClientSessionCompleted with the ClientBase outcome.
        /// </summary>
        private void OnOpenClientSessionCompleted(object state) {
            if ((this.OpenClientSessionCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenClientSessionCompleted(this, new OpenClientSessionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void OpenClientSessionAsync(System.Guid clientId, System.Guid clientAuthenticationToken, string role, string description) {
            // Forwards with a null caller token.
            this.OpenClientSessionAsync(clientId, clientAuthenticationToken, role, description, null);
        }
        
        /// <remarks/>
        public void OpenClientSessionAsync(System.Guid clientId, System.Guid clientAuthenticationToken, string role, string description, object userState) {
            // Reuses cached delegates for OpenClientSession.
            if ((this.onBeginOpenClientSessionDelegate == null)) {
                this.onBeginOpenClientSessionDelegate = new BeginOperationDelegate(this.OnBeginOpenClientSession);
            }
            if ((this.onEndOpenClientSessionDelegate == null)) {
                this.onEndOpenClientSessionDelegate = new EndOperationDelegate(this.OnEndOpenClientSession);
            }
            if ((this.onOpenClientSessionCompletedDelegate == null)) {
                this.onOpenClientSessionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenClientSessionCompleted);
            }
            // Builds the four-element array in the exact order OnBeginOpenClientSession expects.
            base.InvokeAsync(this.onBeginOpenClientSessionDelegate, new object[] {
                        clientId,
                        clientAuthenticationToken,
                        role,
                        description}, this.onEndOpenClientSessionDelegate, this.onOpenClientSessionCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public void CloseClientSession(System.Guid clientId) {
            // Sends the close request over the channel; the operation has no return value, so only
            // exceptions report trouble.
            base.Channel.CloseClientSession(clientId);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCloseClientSession(System.Guid clientId, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start of CloseClientSession.
            return base.Channel.BeginCloseClientSession(clientId, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndCloseClientSession(System.IAsyncResult result) {
            // Completes the close; it returns nothing but rethrows any fault from the call.
            base.Channel.EndCloseClientSession(result);
        }
        
        /// <summary>
        /// Begin step for InvokeAsync; the only slot is the client id.
        /// </summary>
        private System.IAsyncResult OnBeginCloseClientSession(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            return this.BeginCloseClientSession(clientId, callback, asyncState);
        }
        
        /// <summary>
        /// End step for an operation without results: the end call still runs so faults surface,
        /// and null is returned since there is nothing to box.
        /// </summary>
        private object[] OnEndCloseClientSession(System.IAsyncResult result) {
            this.EndCloseClientSession(result);
            return null;
        }
        
        /// <summary>
        /// Raises CloseClientSessionCompleted when a handler is attached.
        /// </summary>
        private void OnCloseClientSessionCompleted(object state) {
            if ((this.CloseClientSessionCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Uses the plain AsyncCompletedEventArgs with no Results, since
                // OnEndCloseClientSession produced none.
                this.CloseClientSessionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void CloseClientSessionAsync(System.Guid clientId) {
            // Forwards with a null caller token.
            this.CloseClientSessionAsync(clientId, null);
        }
        
        /// <remarks/>
        public void CloseClientSessionAsync(System.Guid clientId, object userState) {
            // Creates this operation's delegates once and reuses them.
            if ((this.onBeginCloseClientSessionDelegate == null)) {
                this.onBeginCloseClientSessionDelegate = new BeginOperationDelegate(this.OnBeginCloseClientSession);
            }
            if ((this.onEndCloseClientSessionDelegate == null)) {
                this.onEndCloseClientSessionDelegate = new EndOperationDelegate(this.OnEndCloseClientSession);
            }
            if ((this.onCloseClientSessionCompletedDelegate == null)) {
                this.onCloseClientSessionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseClientSessionCompleted);
            }
            // Starts the close through ClientBase with a one-element argument array.
            base.InvokeAsync(this.onBeginCloseClientSessionDelegate, new object[] {
                        clientId}, this.onEndCloseClientSessionDelegate, this.onCloseClientSessionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit member that sends a SetActivityExecutionMode request to the channel and returns
        /// the SetActivityExecutionMode1 response wrapper.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetActivityExecutionMode1 PalPlusMachineWebserviceSoap.EnterActivityExecutionMode(SetActivityExecutionMode request) {
            return base.Channel.EnterActivityExecutionMode(request);
        }
        
        /// <remarks/>
        public void EnterActivityExecutionMode(System.Guid clientId) {
            // Packs the client id into the request wrapper expected by the interface member.
            SetActivityExecutionMode inValue = new SetActivityExecutionMode();
            // The response wrapper returned by the next call is discarded, so callers learn
            // nothing back; any channel exception still propagates to them.
            inValue.clientId = clientId;
            ((PalPlusMachineWebserviceSoap)(this)).EnterActivityExecutionMode(inValue);
        }
    }
}
