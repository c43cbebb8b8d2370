/*
 * Partial WCF client class that forwards the backup, restore, configuration and restart operations
 * of a SOAP machine service to the channel supplied by ClientBase. Most operations come in three
 * forms: a blocking call, a Begin/End pair in the IAsyncResult pattern, and an event-based XAsync
 * method. In the event-based path, XAsync caches three delegates and passes them, with its
 * arguments packed into an object array, to ClientBase.InvokeAsync. InvokeAsync calls OnBeginX,
 * which unpacks the array by index and calls BeginX. When the call ends, OnEndX wraps the result
 * in an array, and OnXCompleted raises the XCompleted event with typed arguments. GetBackup and
 * GetBackupArchives add a request/response wrapper layer behind explicit interface members.
 */
namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice {
    
    internal partial class PalPlusMachineWebserviceSoapClient : System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>, PalPlusMachineWebserviceSoap {

        /// <summary>
        /// Event-based start of the settings upload: the three delegates are created on first use
        /// and kept in fields, then InvokeAsync receives a one-element array holding settings,
        /// which the begin delegate must read back from index 0.
        /// </summary>
        public void SetSystemSettingsAsync(SystemSettingsType settings, object userState) {
            // Each cached delegate is built only while its field is still null, so repeated calls
            // reuse the same delegate instances instead of allocating new ones per call.
            if ((this.onBeginSetSystemSettingsDelegate == null)) {
                this.onBeginSetSystemSettingsDelegate = new BeginOperationDelegate(this.OnBeginSetSystemSettings);
            }
            if ((this.onEndSetSystemSettingsDelegate == null)) {
                this.onEndSetSystemSettingsDelegate = new EndOperationDelegate(this.OnEndSetSystemSettings);
            }
            if ((this.onSetSystemSettingsCompletedDelegate == null)) {
                this.onSetSystemSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetSystemSettingsCompleted);
            }
            // InvokeAsync returns at once; the outcome, including any exception, reaches
            // subscribers later through the completion callback together with userState rather
            // than being thrown here.
            this.InvokeAsync(this.onBeginSetSystemSettingsDelegate, new object[] {
                        settings}, this.onEndSetSystemSettingsDelegate, this.onSetSystemSettingsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that waits for the service reply; any communication or fault exception
        /// raised by the channel propagates straight to the caller.
        /// </summary>
        public int GetNumberOfChunksForBackup(System.Guid clientId, string backupFilePath) {
            return base.Channel.GetNumberOfChunksForBackup(clientId, backupFilePath);
        }
        
        /// <summary>
        /// Starts the chunk-count query without blocking; the returned IAsyncResult must be passed
        /// to EndGetNumberOfChunksForBackup to obtain the count or the error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetNumberOfChunksForBackup(System.Guid clientId, string backupFilePath, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetNumberOfChunksForBackup(clientId, backupFilePath, callback, asyncState);
        }

        /// <summary>
        /// Completes a call begun by BeginGetNumberOfChunksForBackup and returns the chunk count,
        /// rethrowing any failure of the remote call at this point.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public int EndGetNumberOfChunksForBackup(System.IAsyncResult result) {
            return base.Channel.EndGetNumberOfChunksForBackup(result);
        }
        
        /// <summary>
        /// Reads clientId from index 0 and backupFilePath from index 1, the order in which
        /// GetNumberOfChunksForBackupAsync packs them; with a different order the unboxing cast to
        /// Guid would throw InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginGetNumberOfChunksForBackup(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            string backupFilePath = ((string)(inValues[1]));
            return this.BeginGetNumberOfChunksForBackup(clientId, backupFilePath, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the int count into a one-element array, which ClientBase hands to the completion
        /// callback as e.Results, so the result sits at Results[0].
        /// </summary>
        private object[] OnEndGetNumberOfChunksForBackup(System.IAsyncResult result) {
            int retVal = this.EndGetNumberOfChunksForBackup(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs through the AsyncOperation that InvokeAsync created from the caller's
        /// synchronization context; with no subscriber the result or error is discarded silently.
        /// The typed event args receive the Results array from OnEndGetNumberOfChunksForBackup.
        /// </summary>
        private void OnGetNumberOfChunksForBackupCompleted(object state) {
            if ((this.GetNumberOfChunksForBackupCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetNumberOfChunksForBackupCompleted(this, new GetNumberOfChunksForBackupCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that passes a null userState, so completion handlers cannot tell
        /// these calls apart by their state object.
        /// </summary>
        public void GetNumberOfChunksForBackupAsync(System.Guid clientId, string backupFilePath) {
            this.GetNumberOfChunksForBackupAsync(clientId, backupFilePath, null);
        }
        
        /// <summary>
        /// Starts the chunk-count query without blocking; the answer arrives via the
        /// GetNumberOfChunksForBackupCompleted event, and userState is handed back unchanged in its
        /// event arguments.
        /// </summary>
        public void GetNumberOfChunksForBackupAsync(System.Guid clientId, string backupFilePath, object userState) {
            if ((this.onBeginGetNumberOfChunksForBackupDelegate == null)) {
                this.onBeginGetNumberOfChunksForBackupDelegate = new BeginOperationDelegate(this.OnBeginGetNumberOfChunksForBackup);
            }
            if ((this.onEndGetNumberOfChunksForBackupDelegate == null)) {
                this.onEndGetNumberOfChunksForBackupDelegate = new EndOperationDelegate(this.OnEndGetNumberOfChunksForBackup);
            }
            if ((this.onGetNumberOfChunksForBackupCompletedDelegate == null)) {
                this.onGetNumberOfChunksForBackupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetNumberOfChunksForBackupCompleted);
            }
            // Array order here is the contract with OnBeginGetNumberOfChunksForBackup: clientId at
            // index 0, backupFilePath at index 1.
            this.InvokeAsync(this.onBeginGetNumberOfChunksForBackupDelegate, new object[] {
                        clientId,
                        backupFilePath}, this.onEndGetNumberOfChunksForBackupDelegate, this.onGetNumberOfChunksForBackupCompletedDelegate, userState);
        }

        /// <summary>
        /// Explicit interface member that sends the wrapped request message; it is reachable only
        /// through a PalPlusMachineWebserviceSoap reference, which is why the public overloads cast
        /// this to that interface.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetBackupResponse PalPlusMachineWebserviceSoap.GetBackup(GetBackupRequest request) {
            return base.Channel.GetBackup(request);
        }
        
        /// <summary>
        /// Fills a GetBackupRequest with the three values and unwraps GetBackupResult from the
        /// response, so callers deal in plain values rather than message objects. requestedChunk
        /// goes into the request as given, with no range check in this method.
        /// </summary>
        public byte[] GetBackup(System.Guid clientId, string backupFilePath, int requestedChunk) {
            GetBackupRequest inValue = new GetBackupRequest();
            inValue.clientId = clientId;
            inValue.backupFilePath = backupFilePath;
            inValue.requestedChunk = requestedChunk;
            // The cast selects the explicit interface implementation above; calling GetBackup on
            // this without the cast would bind to this public three-argument overload instead.
            GetBackupResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).GetBackup(inValue);
            return retVal.GetBackupResult;
        }
        
        /// <summary>
        /// Explicit interface form of the asynchronous start, taking the already built request
        /// message and handing it directly to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetBackup(GetBackupRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetBackup(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the same GetBackupRequest as the blocking GetBackup, then starts it through the
        /// explicit interface member; EndGetBackup must be called with the returned IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetBackup(System.Guid clientId, string backupFilePath, int requestedChunk, System.AsyncCallback callback, object asyncState) {
            GetBackupRequest inValue = new GetBackupRequest();
            inValue.clientId = clientId;
            inValue.backupFilePath = backupFilePath;
            inValue.requestedChunk = requestedChunk;
            return ((PalPlusMachineWebserviceSoap)(this)).BeginGetBackup(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the whole response message; the public EndGetBackup below reaches it through an
        /// interface cast to pull out the byte array.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetBackupResponse PalPlusMachineWebserviceSoap.EndGetBackup(System.IAsyncResult result) {
            return base.Channel.EndGetBackup(result);
        }
        
        /// <summary>
        /// Completes a GetBackup call and returns only GetBackupResult, the bytes of the requested
        /// chunk; a failed remote call throws here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public byte[] EndGetBackup(System.IAsyncResult result) {
            GetBackupResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).EndGetBackup(result);
            return retVal.GetBackupResult;
        }
        
        /// <summary>
        /// Unpacks three values in the order GetBackupAsync stores them: clientId, backupFilePath,
        /// then requestedChunk as a boxed int. For example, an array built as {id, "path", 3}
        /// yields requestedChunk 3; swapping two entries would make one of the casts throw.
        /// </summary>
        private System.IAsyncResult OnBeginGetBackup(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            string backupFilePath = ((string)(inValues[1]));
            int requestedChunk = ((int)(inValues[2]));
            return this.BeginGetBackup(clientId, backupFilePath, requestedChunk, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the chunk bytes in a one-element array so the completed event args can read them
        /// from Results[0].
        /// </summary>
        private object[] OnEndGetBackup(System.IAsyncResult result) {
            byte[] retVal = this.EndGetBackup(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Converts the generic completion state into GetBackupCompletedEventArgs; nothing is
        /// raised when no handler is attached.
        /// </summary>
        private void OnGetBackupCompleted(object state) {
            if ((this.GetBackupCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetBackupCompleted(this, new GetBackupCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null userState to the four-argument overload.
        /// </summary>
        public void GetBackupAsync(System.Guid clientId, string backupFilePath, int requestedChunk) {
            this.GetBackupAsync(clientId, backupFilePath, requestedChunk, null);
        }
        
        /// <summary>
        /// Event-based chunk download: the result arrives through GetBackupCompleted, and userState
        /// lets a handler match each reply to its request when several chunks are fetched at once.
        /// </summary>
        public void GetBackupAsync(System.Guid clientId, string backupFilePath, int requestedChunk, object userState) {
            if ((this.onBeginGetBackupDelegate == null)) {
                this.onBeginGetBackupDelegate = new BeginOperationDelegate(this.OnBeginGetBackup);
            }
            if ((this.onEndGetBackupDelegate == null)) {
                this.onEndGetBackupDelegate = new EndOperationDelegate(this.OnEndGetBackup);
            }
            if ((this.onGetBackupCompletedDelegate == null)) {
                this.onGetBackupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetBackupCompleted);
            }
            // Array positions 0, 1 and 2 must match the reads in OnBeginGetBackup.
            this.InvokeAsync(this.onBeginGetBackupDelegate, new object[] {
                        clientId,
                        backupFilePath,
                        requestedChunk}, this.onEndGetBackupDelegate, this.onGetBackupCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call with no return value; success is signalled only by the absence of an
        /// exception.
        /// </summary>
        public void CreateDiagnosticsBackup(System.Guid clientId) {
            base.Channel.CreateDiagnosticsBackup(clientId);
        }
        
        /// <summary>
        /// Starts the diagnostics backup request without blocking; pair it with
        /// EndCreateDiagnosticsBackup to observe completion or failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateDiagnosticsBackup(System.Guid clientId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateDiagnosticsBackup(clientId, callback, asyncState);
        }

        /// <summary>
        /// Waits for the call begun by BeginCreateDiagnosticsBackup and rethrows any failure; there
        /// is no result to return.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndCreateDiagnosticsBackup(System.IAsyncResult result) {
            base.Channel.EndCreateDiagnosticsBackup(result);
        }
        
        /// <summary>
        /// Only clientId is packed for this operation, so the begin delegate reads a single element
        /// at index 0.
        /// </summary>
        private System.IAsyncResult OnBeginCreateDiagnosticsBackup(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            return this.BeginCreateDiagnosticsBackup(clientId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the operation has no result, so e.Results in the completion state
        /// is null as well.
        /// </summary>
        private object[] OnEndCreateDiagnosticsBackup(System.IAsyncResult result) {
            this.EndCreateDiagnosticsBackup(result);
            return null;
        }
        
        /// <summary>
        /// Uses the plain AsyncCompletedEventArgs since there is no result to carry, only error,
        /// cancellation flag and userState.
        /// </summary>
        private void OnCreateDiagnosticsBackupCompleted(object state) {
            if ((this.CreateDiagnosticsBackupCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CreateDiagnosticsBackupCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null userState to the two-argument overload.
        /// </summary>
        public void CreateDiagnosticsBackupAsync(System.Guid clientId) {
            this.CreateDiagnosticsBackupAsync(clientId, null);
        }
        
        /// <summary>
        /// Same lazy delegate caching and InvokeAsync dispatch as the other event-based methods,
        /// with completion reported by CreateDiagnosticsBackupCompleted.
        /// </summary>
        public void CreateDiagnosticsBackupAsync(System.Guid clientId, object userState) {
            if ((this.onBeginCreateDiagnosticsBackupDelegate == null)) {
                this.onBeginCreateDiagnosticsBackupDelegate = new BeginOperationDelegate(this.OnBeginCreateDiagnosticsBackup);
            }
            if ((this.onEndCreateDiagnosticsBackupDelegate == null)) {
                this.onEndCreateDiagnosticsBackupDelegate = new EndOperationDelegate(this.OnEndCreateDiagnosticsBackup);
            }
            if ((this.onCreateDiagnosticsBackupCompletedDelegate == null)) {
                this.onCreateDiagnosticsBackupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateDiagnosticsBackupCompleted);
            }
            this.InvokeAsync(this.onBeginCreateDiagnosticsBackupDelegate, new object[] {
                        clientId}, this.onEndCreateDiagnosticsBackupDelegate, this.onCreateDiagnosticsBackupCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends clientId and the comment text in one blocking call; comment is forwarded without
        /// any check in this method.
        /// </summary>
        public void CreateUserBackup(System.Guid clientId, string comment) {
            base.Channel.CreateUserBackup(clientId, comment);
        }
        
        /// <summary>
        /// Begin half of the user backup call; the result carries nothing, so EndCreateUserBackup
        /// only reports success or rethrows.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateUserBackup(System.Guid clientId, string comment, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateUserBackup(clientId, comment, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndCreateUserBackup(System.IAsyncResult result) {
            base.Channel.EndCreateUserBackup(result);
        }
        
        /// <summary>
        /// Reads clientId at index 0 and comment at index 1, matching the order in
        /// CreateUserBackupAsync.
        /// </summary>
        private System.IAsyncResult OnBeginCreateUserBackup(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            string comment = ((string)(inValues[1]));
            return this.BeginCreateUserBackup(clientId, comment, callback, asyncState);
        }
        
        /// <summary>
        /// No result to forward, so null is returned and the completed event carries only status
        /// fields.
        /// </summary>
        private object[] OnEndCreateUserBackup(System.IAsyncResult result) {
            this.EndCreateUserBackup(result);
            return null;
        }
        
        /// <summary>
        /// Raises CreateUserBackupCompleted with the error, cancel flag and userState; a missing
        /// subscriber means the outcome is dropped.
        /// </summary>
        private void OnCreateUserBackupCompleted(object state) {
            if ((this.CreateUserBackupCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CreateUserBackupCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateUserBackupAsync(System.Guid clientId, string comment) {
            this.CreateUserBackupAsync(clientId, comment, null);
        }
        
        /// <summary>
        /// Packs clientId then comment and dispatches through InvokeAsync; the delegates are cached
        /// on the first call.
        /// </summary>
        public void CreateUserBackupAsync(System.Guid clientId, string comment, object userState) {
            if ((this.onBeginCreateUserBackupDelegate == null)) {
                this.onBeginCreateUserBackupDelegate = new BeginOperationDelegate(this.OnBeginCreateUserBackup);
            }
            if ((this.onEndCreateUserBackupDelegate == null)) {
                this.onEndCreateUserBackupDelegate = new EndOperationDelegate(this.OnEndCreateUserBackup);
            }
            if ((this.onCreateUserBackupCompletedDelegate == null)) {
                this.onCreateUserBackupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateUserBackupCompleted);
            }
            this.InvokeAsync(this.onBeginCreateUserBackupDelegate, new object[] {
                        clientId,
                        comment}, this.onEndCreateUserBackupDelegate, this.onCreateUserBackupCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Parameterless blocking query returning the service's bool answer directly from the
        /// channel.
        /// </summary>
        public bool IsBackupRunning() {
            return base.Channel.IsBackupRunning();
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginIsBackupRunning(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginIsBackupRunning(callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndIsBackupRunning(System.IAsyncResult result) {
            return base.Channel.EndIsBackupRunning(result);
        }
        
        /// <summary>
        /// inValues is not read because IsBackupRunningAsync passes null as the argument array;
        /// this method only forwards the callback and state.
        /// </summary>
        private System.IAsyncResult OnBeginIsBackupRunning(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginIsBackupRunning(callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the bool into Results[0] for IsBackupRunningCompletedEventArgs.
        /// </summary>
        private object[] OnEndIsBackupRunning(System.IAsyncResult result) {
            bool retVal = this.EndIsBackupRunning(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Delivers the bool answer wrapped in typed event args; without subscribers the answer is
        /// lost.
        /// </summary>
        private void OnIsBackupRunningCompleted(object state) {
            if ((this.IsBackupRunningCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.IsBackupRunningCompleted(this, new IsBackupRunningCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void IsBackupRunningAsync() {
            this.IsBackupRunningAsync(null);
        }
        
        /// <summary>
        /// Passes null instead of an argument array since the operation takes no parameters;
        /// OnBeginIsBackupRunning never indexes it.
        /// </summary>
        public void IsBackupRunningAsync(object userState) {
            if ((this.onBeginIsBackupRunningDelegate == null)) {
                this.onBeginIsBackupRunningDelegate = new BeginOperationDelegate(this.OnBeginIsBackupRunning);
            }
            if ((this.onEndIsBackupRunningDelegate == null)) {
                this.onEndIsBackupRunningDelegate = new EndOperationDelegate(this.OnEndIsBackupRunning);
            }
            if ((this.onIsBackupRunningCompletedDelegate == null)) {
                this.onIsBackupRunningCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsBackupRunningCompleted);
            }
            this.InvokeAsync(this.onBeginIsBackupRunningDelegate, null, this.onEndIsBackupRunningDelegate, this.onIsBackupRunningCompletedDelegate, userState);
        }

        /// <summary>
        /// Explicit interface member exchanging the request/response wrappers for the archive list.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetBackupArchivesResponse PalPlusMachineWebserviceSoap.GetBackupArchives(GetBackupArchivesRequest request) {
            return base.Channel.GetBackupArchives(request);
        }
        
        /// <summary>
        /// The request wrapper carries no values; it is created only so the message-based interface
        /// member can be called, and the array inside the response is returned.
        /// </summary>
        public BackupArchiveType[] GetBackupArchives() {
            GetBackupArchivesRequest inValue = new GetBackupArchivesRequest();
            GetBackupArchivesResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).GetBackupArchives(inValue);
            return retVal.GetBackupArchivesResult;
        }

        /// <summary>
        /// Explicit Begin form taking the empty request wrapper built by the public
        /// BeginGetBackupArchives.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetBackupArchives(GetBackupArchivesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetBackupArchives(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetBackupArchives(System.AsyncCallback callback, object asyncState) {
            GetBackupArchivesRequest inValue = new GetBackupArchivesRequest();
            return ((PalPlusMachineWebserviceSoap)(this)).BeginGetBackupArchives(inValue, callback, asyncState);
        }

        /// <summary>
        /// Explicit End form returning the whole response message to the public
        /// EndGetBackupArchives.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetBackupArchivesResponse PalPlusMachineWebserviceSoap.EndGetBackupArchives(System.IAsyncResult result) {
            return base.Channel.EndGetBackupArchives(result);
        }
        
        /// <summary>
        /// Returns GetBackupArchivesResult from the response; whatever array the response holds,
        /// including a null one, is passed on unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public BackupArchiveType[] EndGetBackupArchives(System.IAsyncResult result) {
            GetBackupArchivesResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).EndGetBackupArchives(result);
            return retVal.GetBackupArchivesResult;
        }
        
        /// <summary>
        /// Ignores inValues, which is null for this parameterless operation.
        /// </summary>
        private System.IAsyncResult OnBeginGetBackupArchives(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetBackupArchives(callback, asyncState);
        }
        
        /// <summary>
        /// Places the archive array at Results[0] for GetBackupArchivesCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetBackupArchives(System.IAsyncResult result) {
            BackupArchiveType[] retVal = this.EndGetBackupArchives(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetBackupArchivesCompleted when a handler is attached, otherwise does nothing.
        /// </summary>
        private void OnGetBackupArchivesCompleted(object state) {
            if ((this.GetBackupArchivesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetBackupArchivesCompleted(this, new GetBackupArchivesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetBackupArchivesAsync() {
            this.GetBackupArchivesAsync(null);
        }
        
        /// <summary>
        /// Dispatches with a null argument array, relying on OnBeginGetBackupArchives not reading
        /// it.
        /// </summary>
        public void GetBackupArchivesAsync(object userState) {
            if ((this.onBeginGetBackupArchivesDelegate == null)) {
                this.onBeginGetBackupArchivesDelegate = new BeginOperationDelegate(this.OnBeginGetBackupArchives);
            }
            if ((this.onEndGetBackupArchivesDelegate == null)) {
                this.onEndGetBackupArchivesDelegate = new EndOperationDelegate(this.OnEndGetBackupArchives);
            }
            if ((this.onGetBackupArchivesCompletedDelegate == null)) {
                this.onGetBackupArchivesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetBackupArchivesCompleted);
            }
            this.InvokeAsync(this.onBeginGetBackupArchivesDelegate, null, this.onEndGetBackupArchivesDelegate, this.onGetBackupArchivesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking request naming the archive by client id and path; returns once the service
        /// replies or throws on failure.
        /// </summary>
        public void RestoreBackup(System.Guid clientId, string backupFilePath) {
            base.Channel.RestoreBackup(clientId, backupFilePath);
        }
        
        /// <summary>
        /// Begin half of the restore request; completion must be observed with EndRestoreBackup.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRestoreBackup(System.Guid clientId, string backupFilePath, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRestoreBackup(clientId, backupFilePath, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndRestoreBackup(System.IAsyncResult result) {
            base.Channel.EndRestoreBackup(result);
        }
        
        /// <summary>
        /// Index 0 holds clientId and index 1 holds backupFilePath, as packed by
        /// RestoreBackupAsync.
        /// </summary>
        private System.IAsyncResult OnBeginRestoreBackup(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            string backupFilePath = ((string)(inValues[1]));
            return this.BeginRestoreBackup(clientId, backupFilePath, callback, asyncState);
        }
        
        /// <summary>
        /// Restore has no result, so null becomes e.Results.
        /// </summary>
        private object[] OnEndRestoreBackup(System.IAsyncResult result) {
            this.EndRestoreBackup(result);
            return null;
        }
        
        /// <summary>
        /// Reports completion via the result-free AsyncCompletedEventArgs.
        /// </summary>
        private void OnRestoreBackupCompleted(object state) {
            if ((this.RestoreBackupCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.RestoreBackupCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RestoreBackupAsync(System.Guid clientId, string backupFilePath) {
            this.RestoreBackupAsync(clientId, backupFilePath, null);
        }
        
        /// <summary>
        /// Event-based restore: the outcome, including any error, is reported by
        /// RestoreBackupCompleted rather than thrown from this method.
        /// </summary>
        public void RestoreBackupAsync(System.Guid clientId, string backupFilePath, object userState) {
            if ((this.onBeginRestoreBackupDelegate == null)) {
                this.onBeginRestoreBackupDelegate = new BeginOperationDelegate(this.OnBeginRestoreBackup);
            }
            if ((this.onEndRestoreBackupDelegate == null)) {
                this.onEndRestoreBackupDelegate = new EndOperationDelegate(this.OnEndRestoreBackup);
            }
            if ((this.onRestoreBackupCompletedDelegate == null)) {
                this.onRestoreBackupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRestoreBackupCompleted);
            }
            this.InvokeAsync(this.onBeginRestoreBackupDelegate, new object[] {
                        clientId,
                        backupFilePath}, this.onEndRestoreBackupDelegate, this.onRestoreBackupCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Same argument shape as RestoreBackup, clientId plus path, sent through a blocking
        /// channel call.
        /// </summary>
        public void CopyBackup(System.Guid clientId, string backupFilePath) {
            base.Channel.CopyBackup(clientId, backupFilePath);
        }
        
        /// <summary>
        /// Begin half of the copy request; pair it with EndCopyBackup.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCopyBackup(System.Guid clientId, string backupFilePath, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCopyBackup(clientId, backupFilePath, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndCopyBackup(System.IAsyncResult result) {
            base.Channel.EndCopyBackup(result);
        }
        
        /// <summary>
        /// Unpacks clientId and backupFilePath in the order CopyBackupAsync stores them.
        /// </summary>
        private System.IAsyncResult OnBeginCopyBackup(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            string backupFilePath = ((string)(inValues[1]));
            return this.BeginCopyBackup(clientId, backupFilePath, callback, asyncState);
        }
        
        /// <summary>
        /// No result; returning null leaves Results empty for the completion callback.
        /// </summary>
        private object[] OnEndCopyBackup(System.IAsyncResult result) {
            this.EndCopyBackup(result);
            return null;
        }
        
        /// <summary>
        /// Raises CopyBackupCompleted with only error, cancel and userState information.
        /// </summary>
        private void OnCopyBackupCompleted(object state) {
            if ((this.CopyBackupCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CopyBackupCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CopyBackupAsync(System.Guid clientId, string backupFilePath) {
            this.CopyBackupAsync(clientId, backupFilePath, null);
        }
        
        /// <summary>
        /// Caches the three copy delegates on first use and starts the call with clientId then
        /// backupFilePath.
        /// </summary>
        public void CopyBackupAsync(System.Guid clientId, string backupFilePath, object userState) {
            if ((this.onBeginCopyBackupDelegate == null)) {
                this.onBeginCopyBackupDelegate = new BeginOperationDelegate(this.OnBeginCopyBackup);
            }
            if ((this.onEndCopyBackupDelegate == null)) {
                this.onEndCopyBackupDelegate = new EndOperationDelegate(this.OnEndCopyBackup);
            }
            if ((this.onCopyBackupCompletedDelegate == null)) {
                this.onCopyBackupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCopyBackupCompleted);
            }
            this.InvokeAsync(this.onBeginCopyBackupDelegate, new object[] {
                        clientId,
                        backupFilePath}, this.onEndCopyBackupDelegate, this.onCopyBackupCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Unlike the backup operations, this takes no client id, only the configuration name, and
        /// forwards it in a blocking call.
        /// </summary>
        public void ResetConfiguration(string configurationName) {
            base.Channel.ResetConfiguration(configurationName);
        }
        
        /// <summary>
        /// Begin half of the reset request; pair it with EndResetConfiguration.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginResetConfiguration(string configurationName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginResetConfiguration(configurationName, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndResetConfiguration(System.IAsyncResult result) {
            base.Channel.EndResetConfiguration(result);
        }
        
        /// <summary>
        /// The single packed value is the configuration name at index 0.
        /// </summary>
        private System.IAsyncResult OnBeginResetConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string configurationName = ((string)(inValues[0]));
            return this.BeginResetConfiguration(configurationName, callback, asyncState);
        }
        
        /// <summary>
        /// Reset returns nothing, so the end delegate yields null.
        /// </summary>
        private object[] OnEndResetConfiguration(System.IAsyncResult result) {
            this.EndResetConfiguration(result);
            return null;
        }
        
        /// <summary>
        /// Result-free completion event for the reset operation.
        /// </summary>
        private void OnResetConfigurationCompleted(object state) {
            if ((this.ResetConfigurationCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ResetConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ResetConfigurationAsync(string configurationName) {
            this.ResetConfigurationAsync(configurationName, null);
        }
        
        /// <summary>
        /// Packs only configurationName, matching the one-element read in
        /// OnBeginResetConfiguration.
        /// </summary>
        public void ResetConfigurationAsync(string configurationName, object userState) {
            if ((this.onBeginResetConfigurationDelegate == null)) {
                this.onBeginResetConfigurationDelegate = new BeginOperationDelegate(this.OnBeginResetConfiguration);
            }
            if ((this.onEndResetConfigurationDelegate == null)) {
                this.onEndResetConfigurationDelegate = new EndOperationDelegate(this.OnEndResetConfiguration);
            }
            if ((this.onResetConfigurationCompletedDelegate == null)) {
                this.onResetConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnResetConfigurationCompleted);
            }
            this.InvokeAsync(this.onBeginResetConfigurationDelegate, new object[] {
                        configurationName}, this.onEndResetConfigurationDelegate, this.onResetConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call returning the service's configuration names, as a string array, straight
        /// from the channel.
        /// </summary>
        public string[] GetConfigurations() {
            return base.Channel.GetConfigurations();
        }
        
        /// <summary>
        /// Begin half of the configuration-name query; EndGetConfigurations returns the array.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetConfigurations(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetConfigurations(callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string[] EndGetConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetConfigurations(result);
        }
        
        /// <summary>
        /// No parameters, so inValues, which is null, is never touched.
        /// </summary>
        private System.IAsyncResult OnBeginGetConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetConfigurations(callback, asyncState);
        }
        
        /// <summary>
        /// Stores the string array at Results[0] for GetConfigurationsCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetConfigurations(System.IAsyncResult result) {
            string[] retVal = this.EndGetConfigurations(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Delivers the name list in typed event args when a handler is attached.
        /// </summary>
        private void OnGetConfigurationsCompleted(object state) {
            if ((this.GetConfigurationsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetConfigurationsCompleted(this, new GetConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetConfigurationsAsync() {
            this.GetConfigurationsAsync(null);
        }
        
        /// <summary>
        /// Starts the query with a null argument array and reports the names via
        /// GetConfigurationsCompleted.
        /// </summary>
        public void GetConfigurationsAsync(object userState) {
            if ((this.onBeginGetConfigurationsDelegate == null)) {
                this.onBeginGetConfigurationsDelegate = new BeginOperationDelegate(this.OnBeginGetConfigurations);
            }
            if ((this.onEndGetConfigurationsDelegate == null)) {
                this.onEndGetConfigurationsDelegate = new EndOperationDelegate(this.OnEndGetConfigurations);
            }
            if ((this.onGetConfigurationsCompletedDelegate == null)) {
                this.onGetConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetConfigurationsCompleted);
            }
            this.InvokeAsync(this.onBeginGetConfigurationsDelegate, null, this.onEndGetConfigurationsDelegate, this.onGetConfigurationsCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocking restart request carrying only the client id.
        /// </summary>
        public void RestartSystem(System.Guid clientId) {
            base.Channel.RestartSystem(clientId);
        }
        
        /// <summary>
        /// Begin form of the restart request, handing clientId, callback and state straight to the
        /// channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRestartSystem(System.Guid clientId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRestartSystem(clientId, callback, asyncState);
        }
    }
}
