namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public class ActivityEventDataType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private ActivityEventArgumentDataType[] eventArgumentsField;
        
        private string eventNameField;
        
        private System.DateTime timeStampField;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Argument", IsNullable=false)]
        public ActivityEventArgumentDataType[] EventArguments {
            get {
                return this.eventArgumentsField;
            }
            set {
                this.eventArgumentsField = value;
                this.RaisePropertyChanged("EventArguments");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string eventName {
            get {
                return this.eventNameField;
            }
            set {
                this.eventNameField = value;
                this.RaisePropertyChanged("eventName");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime timeStamp {
            get {
                return this.timeStampField;
            }
            set {
                this.timeStampField = value;
                this.RaisePropertyChanged("timeStamp");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    internal partial class PalPlusMachineWebserviceSoapClient : System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>, PalPlusMachineWebserviceSoap {
        private void OnSetExclusiveAccessCompleted(object state) {
            if ((this.SetExclusiveAccessCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetExclusiveAccessCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetExclusiveAccessAsync(System.Guid clientId) {
            this.SetExclusiveAccessAsync(clientId, null);
        }
        
        public void SetExclusiveAccessAsync(System.Guid clientId, object userState) {
            if ((this.onBeginSetExclusiveAccessDelegate == null)) {
                this.onBeginSetExclusiveAccessDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginSetExclusiveAccess);
            }
            if ((this.onEndSetExclusiveAccessDelegate == null)) {
                this.onEndSetExclusiveAccessDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndSetExclusiveAccess);
            }
            if ((this.onSetExclusiveAccessCompletedDelegate == null)) {
                this.onSetExclusiveAccessCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetExclusiveAccessCompleted);
            }
            this.InvokeAsync(this.onBeginSetExclusiveAccessDelegate, new object[] {
                        clientId}, this.onEndSetExclusiveAccessDelegate, this.onSetExclusiveAccessCompletedDelegate, userState);
        }
        
        public void SetSharedAccess(System.Guid clientId) {
            base.Channel.SetSharedAccess(clientId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetSharedAccess(System.Guid clientId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetSharedAccess(clientId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetSharedAccess(System.IAsyncResult result) {
            base.Channel.EndSetSharedAccess(result);
        }
        
        private System.IAsyncResult OnBeginSetSharedAccess(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            return this.BeginSetSharedAccess(clientId, callback, asyncState);
        }
        
        private object[] OnEndSetSharedAccess(System.IAsyncResult result) {
            this.EndSetSharedAccess(result);
            return null;
        }
        
        private void OnSetSharedAccessCompleted(object state) {
            if ((this.SetSharedAccessCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetSharedAccessCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetSharedAccessAsync(System.Guid clientId) {
            this.SetSharedAccessAsync(clientId, null);
        }
        
        public void SetSharedAccessAsync(System.Guid clientId, object userState) {
            if ((this.onBeginSetSharedAccessDelegate == null)) {
                this.onBeginSetSharedAccessDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginSetSharedAccess);
            }
            if ((this.onEndSetSharedAccessDelegate == null)) {
                this.onEndSetSharedAccessDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndSetSharedAccess);
            }
            if ((this.onSetSharedAccessCompletedDelegate == null)) {
                this.onSetSharedAccessCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetSharedAccessCompleted);
            }
            this.InvokeAsync(this.onBeginSetSharedAccessDelegate, new object[] {
                        clientId}, this.onEndSetSharedAccessDelegate, this.onSetSharedAccessCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSystemMessagesResponse PalPlusMachineWebserviceSoap.GetSystemMessages(GetSystemMessagesRequest request) {
            return base.Channel.GetSystemMessages(request);
        }
        
        public SystemMessageType[] GetSystemMessages() {
            GetSystemMessagesRequest inValue = new GetSystemMessagesRequest();
            GetSystemMessagesResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).GetSystemMessages(inValue);
            return retVal.GetSystemMessagesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginGetSystemMessages(GetSystemMessagesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSystemMessages(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSystemMessages(System.AsyncCallback callback, object asyncState) {
            GetSystemMessagesRequest inValue = new GetSystemMessagesRequest();
            return ((PalPlusMachineWebserviceSoap)(this)).BeginGetSystemMessages(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSystemMessagesResponse PalPlusMachineWebserviceSoap.EndGetSystemMessages(System.IAsyncResult result) {
            return base.Channel.EndGetSystemMessages(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SystemMessageType[] EndGetSystemMessages(System.IAsyncResult result) {
            GetSystemMessagesResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).EndGetSystemMessages(result);
            return retVal.GetSystemMessagesResult;
        }
        
        private System.IAsyncResult OnBeginGetSystemMessages(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetSystemMessages(callback, asyncState);
        }
        
        private object[] OnEndGetSystemMessages(System.IAsyncResult result) {
            SystemMessageType[] retVal = this.EndGetSystemMessages(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetSystemMessagesCompleted(object state) {
            if ((this.GetSystemMessagesCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSystemMessagesCompleted(this, new GetSystemMessagesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetSystemMessagesAsync() {
            this.GetSystemMessagesAsync(null);
        }
        
        public void GetSystemMessagesAsync(object userState) {
            if ((this.onBeginGetSystemMessagesDelegate == null)) {
                this.onBeginGetSystemMessagesDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginGetSystemMessages);
            }
            if ((this.onEndGetSystemMessagesDelegate == null)) {
                this.onEndGetSystemMessagesDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndGetSystemMessages);
            }
            if ((this.onGetSystemMessagesCompletedDelegate == null)) {
                this.onGetSystemMessagesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSystemMessagesCompleted);
            }
            this.InvokeAsync(this.onBeginGetSystemMessagesDelegate, null, this.onEndGetSystemMessagesDelegate, this.onGetSystemMessagesCompletedDelegate, userState);
        }
        
        public void ResolveAlarm(string messageId, int actionId) {
            base.Channel.ResolveAlarm(messageId, actionId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginResolveAlarm(string messageId, int actionId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginResolveAlarm(messageId, actionId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndResolveAlarm(System.IAsyncResult result) {
            base.Channel.EndResolveAlarm(result);
        }
        
        private System.IAsyncResult OnBeginResolveAlarm(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string messageId = ((string)(inValues[0]));
            int actionId = ((int)(inValues[1]));
            return this.BeginResolveAlarm(messageId, actionId, callback, asyncState);
        }
        
        private object[] OnEndResolveAlarm(System.IAsyncResult result) {
            this.EndResolveAlarm(result);
            return null;
        }
        
        private void OnResolveAlarmCompleted(object state) {
            if ((this.ResolveAlarmCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ResolveAlarmCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ResolveAlarmAsync(string messageId, int actionId) {
            this.ResolveAlarmAsync(messageId, actionId, null);
        }
        
        public void ResolveAlarmAsync(string messageId, int actionId, object userState) {
            if ((this.onBeginResolveAlarmDelegate == null)) {
                this.onBeginResolveAlarmDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginResolveAlarm);
            }
            if ((this.onEndResolveAlarmDelegate == null)) {
                this.onEndResolveAlarmDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndResolveAlarm);
            }
            if ((this.onResolveAlarmCompletedDelegate == null)) {
                this.onResolveAlarmCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnResolveAlarmCompleted);
            }
            this.InvokeAsync(this.onBeginResolveAlarmDelegate, new object[] {
                        messageId,
                        actionId}, this.onEndResolveAlarmDelegate, this.onResolveAlarmCompletedDelegate, userState);
        }
        
        public string GenerateObjectName(string machineObjectDescription) {
            return base.Channel.GenerateObjectName(machineObjectDescription);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGenerateObjectName(string machineObjectDescription, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGenerateObjectName(machineObjectDescription, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGenerateObjectName(System.IAsyncResult result) {
            return base.Channel.EndGenerateObjectName(result);
        }
        
        private System.IAsyncResult OnBeginGenerateObjectName(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string machineObjectDescription = ((string)(inValues[0]));
            return this.BeginGenerateObjectName(machineObjectDescription, callback, asyncState);
        }
        
        private object[] OnEndGenerateObjectName(System.IAsyncResult result) {
            string retVal = this.EndGenerateObjectName(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGenerateObjectNameCompleted(object state) {
            if ((this.GenerateObjectNameCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GenerateObjectNameCompleted(this, new GenerateObjectNameCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GenerateObjectNameAsync(string machineObjectDescription) {
            this.GenerateObjectNameAsync(machineObjectDescription, null);
        }
        
        public void GenerateObjectNameAsync(string machineObjectDescription, object userState) {
            if ((this.onBeginGenerateObjectNameDelegate == null)) {
                this.onBeginGenerateObjectNameDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginGenerateObjectName);
            }
            if ((this.onEndGenerateObjectNameDelegate == null)) {
                this.onEndGenerateObjectNameDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndGenerateObjectName);
            }
            if ((this.onGenerateObjectNameCompletedDelegate == null)) {
                this.onGenerateObjectNameCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGenerateObjectNameCompleted);
            }
            this.InvokeAsync(this.onBeginGenerateObjectNameDelegate, new object[] {
                        machineObjectDescription}, this.onEndGenerateObjectNameDelegate, this.onGenerateObjectNameCompletedDelegate, userState);
        }
        
        public uint CreateActivitySession(System.Guid clientId, string sessionName) {
            return base.Channel.CreateActivitySession(clientId, sessionName);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateActivitySession(System.Guid clientId, string sessionName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateActivitySession(clientId, sessionName, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public uint EndCreateActivitySession(System.IAsyncResult result) {
            return base.Channel.EndCreateActivitySession(result);
        }
        
        private System.IAsyncResult OnBeginCreateActivitySession(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid clientId = ((System.Guid)(inValues[0]));
            string sessionName = ((string)(inValues[1]));
            return this.BeginCreateActivitySession(clientId, sessionName, callback, asyncState);
        }
        
        private object[] OnEndCreateActivitySession(System.IAsyncResult result) {
            uint retVal = this.EndCreateActivitySession(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateActivitySessionCompleted(object state) {
            if ((this.CreateActivitySessionCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateActivitySessionCompleted(this, new CreateActivitySessionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateActivitySessionAsync(System.Guid clientId, string sessionName) {
            this.CreateActivitySessionAsync(clientId, sessionName, null);
        }
        
        public void CreateActivitySessionAsync(System.Guid clientId, string sessionName, object userState) {
            if ((this.onBeginCreateActivitySessionDelegate == null)) {
                this.onBeginCreateActivitySessionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginCreateActivitySession);
            }
            if ((this.onEndCreateActivitySessionDelegate == null)) {
                this.onEndCreateActivitySessionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndCreateActivitySession);
            }
            if ((this.onCreateActivitySessionCompletedDelegate == null)) {
                this.onCreateActivitySessionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateActivitySessionCompleted);
            }
            this.InvokeAsync(this.onBeginCreateActivitySessionDelegate, new object[] {
                        clientId,
                        sessionName}, this.onEndCreateActivitySessionDelegate, this.onCreateActivitySessionCompletedDelegate, userState);
        }
        
        public void CloseActivitySession(uint scopeId) {
            base.Channel.CloseActivitySession(scopeId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCloseActivitySession(uint scopeId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCloseActivitySession(scopeId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndCloseActivitySession(System.IAsyncResult result) {
            base.Channel.EndCloseActivitySession(result);
        }
        
        private System.IAsyncResult OnBeginCloseActivitySession(object[] inValues, System.AsyncCallback callback, object asyncState) {
            uint scopeId = ((uint)(inValues[0]));
            return this.BeginCloseActivitySession(scopeId, callback, asyncState);
        }
        
        private object[] OnEndCloseActivitySession(System.IAsyncResult result) {
            this.EndCloseActivitySession(result);
            return null;
        }
        
        private void OnCloseActivitySessionCompleted(object state) {
            if ((this.CloseActivitySessionCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseActivitySessionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseActivitySessionAsync(uint scopeId) {
            this.CloseActivitySessionAsync(scopeId, null);
        }
        
        public void CloseActivitySessionAsync(uint scopeId, object userState) {
            if ((this.onBeginCloseActivitySessionDelegate == null)) {
                this.onBeginCloseActivitySessionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginCloseActivitySession);
            }
            if ((this.onEndCloseActivitySessionDelegate == null)) {
                this.onEndCloseActivitySessionDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndCloseActivitySession);
            }
            if ((this.onCloseActivitySessionCompletedDelegate == null)) {
                this.onCloseActivitySessionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseActivitySessionCompleted);
            }
            this.InvokeAsync(this.onBeginCloseActivitySessionDelegate, new object[] {
                        scopeId}, this.onEndCloseActivitySessionDelegate, this.onCloseActivitySessionCompletedDelegate, userState);
        }
        
        public uint OpenSampleScope() {
            return base.Channel.OpenSampleScope();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginOpenSampleScope(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginOpenSampleScope(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public uint EndOpenSampleScope(System.IAsyncResult result) {
            return base.Channel.EndOpenSampleScope(result);
        }
        
        private System.IAsyncResult OnBeginOpenSampleScope(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginOpenSampleScope(callback, asyncState);
        }
        
        private object[] OnEndOpenSampleScope(System.IAsyncResult result) {
            uint retVal = this.EndOpenSampleScope(result);
            return new object[] {
                    retVal};
        }
        
        private void OnOpenSampleScopeCompleted(object state) {
            if ((this.OpenSampleScopeCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenSampleScopeCompleted(this, new OpenSampleScopeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenSampleScopeAsync() {
            this.OpenSampleScopeAsync(null);
        }
        
        public void OpenSampleScopeAsync(object userState) {
            if ((this.onBeginOpenSampleScopeDelegate == null)) {
                this.onBeginOpenSampleScopeDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginOpenSampleScope);
            }
            if ((this.onEndOpenSampleScopeDelegate == null)) {
                this.onEndOpenSampleScopeDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndOpenSampleScope);
            }
            if ((this.onOpenSampleScopeCompletedDelegate == null)) {
                this.onOpenSampleScopeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenSampleScopeCompleted);
            }
            this.InvokeAsync(this.onBeginOpenSampleScopeDelegate, null, this.onEndOpenSampleScopeDelegate, this.onOpenSampleScopeCompletedDelegate, userState);
        }
        
        public void CloseSampleScope(uint scopeId) {
            base.Channel.CloseSampleScope(scopeId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCloseSampleScope(uint scopeId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCloseSampleScope(scopeId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndCloseSampleScope(System.IAsyncResult result) {
            base.Channel.EndCloseSampleScope(result);
        }
        
        private System.IAsyncResult OnBeginCloseSampleScope(object[] inValues, System.AsyncCallback callback, object asyncState) {
            uint scopeId = ((uint)(inValues[0]));
            return this.BeginCloseSampleScope(scopeId, callback, asyncState);
        }
        
        private object[] OnEndCloseSampleScope(System.IAsyncResult result) {
            this.EndCloseSampleScope(result);
            return null;
        }
        
        private void OnCloseSampleScopeCompleted(object state) {
            if ((this.CloseSampleScopeCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseSampleScopeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseSampleScopeAsync(uint scopeId) {
            this.CloseSampleScopeAsync(scopeId, null);
        }
        
        public void CloseSampleScopeAsync(uint scopeId, object userState) {
            if ((this.onBeginCloseSampleScopeDelegate == null)) {
                this.onBeginCloseSampleScopeDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginCloseSampleScope);
            }
            if ((this.onEndCloseSampleScopeDelegate == null)) {
                this.onEndCloseSampleScopeDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndCloseSampleScope);
            }
            if ((this.onCloseSampleScopeCompletedDelegate == null)) {
                this.onCloseSampleScopeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseSampleScopeCompleted);
            }
            this.InvokeAsync(this.onBeginCloseSampleScopeDelegate, new object[] {
                        scopeId}, this.onEndCloseSampleScopeDelegate, this.onCloseSampleScopeCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ExecuteActivityAsyncResponse PalPlusMachineWebserviceSoap.ExecuteActivityAsync(ExecuteActivityAsyncRequest request) {
            return base.Channel.ExecuteActivityAsync(request);
        }
        
        public ActivityResultType[] ExecuteActivityAsync(AsyncActivityExecutionDataType transferObject) {
            ExecuteActivityAsyncRequest inValue = new ExecuteActivityAsyncRequest();
            inValue.transferObject = transferObject;
            ExecuteActivityAsyncResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).ExecuteActivityAsync(inValue);
            return retVal.ExecuteActivityAsyncResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PalPlusMachineWebserviceSoap.BeginExecuteActivityAsync(ExecuteActivityAsyncRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginExecuteActivityAsync(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginExecuteActivityAsync(AsyncActivityExecutionDataType transferObject, System.AsyncCallback callback, object asyncState) {
            ExecuteActivityAsyncRequest inValue = new ExecuteActivityAsyncRequest();
            inValue.transferObject = transferObject;
            return ((PalPlusMachineWebserviceSoap)(this)).BeginExecuteActivityAsync(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ExecuteActivityAsyncResponse PalPlusMachineWebserviceSoap.EndExecuteActivityAsync(System.IAsyncResult result) {
            return base.Channel.EndExecuteActivityAsync(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ActivityResultType[] EndExecuteActivityAsync(System.IAsyncResult result) {
            ExecuteActivityAsyncResponse retVal = ((PalPlusMachineWebserviceSoap)(this)).EndExecuteActivityAsync(result);
            return retVal.ExecuteActivityAsyncResult;
        }
        
        private System.IAsyncResult OnBeginExecuteActivityAsync(object[] inValues, System.AsyncCallback callback, object asyncState) {
            AsyncActivityExecutionDataType transferObject = ((AsyncActivityExecutionDataType)(inValues[0]));
            return this.BeginExecuteActivityAsync(transferObject, callback, asyncState);
        }
        
        private object[] OnEndExecuteActivityAsync(System.IAsyncResult result) {
            ActivityResultType[] retVal = this.EndExecuteActivityAsync(result);
            return new object[] {
                    retVal};
        }
        
        private void OnExecuteActivityAsyncCompleted(object state) {
            if ((this.ExecuteActivityAsyncCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ExecuteActivityAsyncCompleted(this, new ExecuteActivityAsyncCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ExecuteActivityAsyncAsync(AsyncActivityExecutionDataType transferObject) {
            this.ExecuteActivityAsyncAsync(transferObject, null);
        }
        
        public void ExecuteActivityAsyncAsync(AsyncActivityExecutionDataType transferObject, object userState) {
            if ((this.onBeginExecuteActivityAsyncDelegate == null)) {
                this.onBeginExecuteActivityAsyncDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginExecuteActivityAsync);
            }
            if ((this.onEndExecuteActivityAsyncDelegate == null)) {
                this.onEndExecuteActivityAsyncDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndExecuteActivityAsync);
            }
            if ((this.onExecuteActivityAsyncCompletedDelegate == null)) {
                this.onExecuteActivityAsyncCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExecuteActivityAsyncCompleted);
            }
            this.InvokeAsync(this.onBeginExecuteActivityAsyncDelegate, new object[] {
                        transferObject}, this.onEndExecuteActivityAsyncDelegate, this.onExecuteActivityAsyncCompletedDelegate, userState);
        }
    }
}
