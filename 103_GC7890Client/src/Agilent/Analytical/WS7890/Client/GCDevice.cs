namespace Agilent.Analytical.WS7890.Client {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    using System.Xml.Schema;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="GCDevice", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MountDeviceRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReadinessControl))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LeaseTerms))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(KeyPressedEvent))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ConnectDeviceRequest))]
    public class GCDevice : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private RequestHeader requestHeaderValueField;
        
        private System.Threading.SendOrPostCallback EchoOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetClockOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetConnectionContextOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetEffectiveConfigurationOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetMetadataOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetMethodOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUserConfigurationOperationCompleted;
        
        private System.Threading.SendOrPostCallback RebootOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReleaseLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback ContinueInjectionOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetClockOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetMethodOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetUserConfigurationOperationCompleted;
        
        private System.Threading.SendOrPostCallback PrepareOperationCompleted;
        
        private System.Threading.SendOrPostCallback StartOperationCompleted;
        
        private System.Threading.SendOrPostCallback StopOperationCompleted;

        private System.Threading.SendOrPostCallback SubscribeToDataOperationCompleted;

        private System.Threading.SendOrPostCallback SubscribeToEventsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback WriteDisplayOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetKeyboardLockOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetNetworkHostNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetValveStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLogOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetHostReadinessOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadDisplayOperationCompleted;
        
        private System.Threading.SendOrPostCallback PrepareSamplesOperationCompleted;
        
        private System.Threading.SendOrPostCallback AlsAbortOperationCompleted;

        private System.Threading.SendOrPostCallback GetWSDLVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCPFLabelOperationCompleted;
        
        private System.Threading.SendOrPostCallback AlsPrepFrontOperationCompleted;
        
        private System.Threading.SendOrPostCallback AlsPrepBackOperationCompleted;
        
        private System.Threading.SendOrPostCallback AlsPrepTrayOperationCompleted;
        
        private System.Threading.SendOrPostCallback AlsStopOperationCompleted;

        public static string GetOurWsdlVersion()
        {
            return "2008-12-12";
        }

        public static string GetDesiredFirmwareVersion()
        {
            return "A.01.10";
        }

        public GCDevice() {
            this.Url = "http://localhost:9110";
        }
        
        public RequestHeader RequestHeaderValue {
            get {
                return this.requestHeaderValueField;
            }
            set {
                this.requestHeaderValueField = value;
            }
        }
        
        public event EchoCompletedEventHandler EchoCompleted;
        
        public event GetClockCompletedEventHandler GetClockCompleted;

        public event GetConnectionContextCompletedEventHandler GetConnectionContextCompleted;

        public event GetEffectiveConfigurationCompletedEventHandler GetEffectiveConfigurationCompleted;
        
        public event GetIDCompletedEventHandler GetIDCompleted;
        
        public event GetMetadataCompletedEventHandler GetMetadataCompleted;
        
        public event GetMethodCompletedEventHandler GetMethodCompleted;
        
        public event GetUserConfigurationCompletedEventHandler GetUserConfigurationCompleted;
        
        public event RebootCompletedEventHandler RebootCompleted;
        
        public event ReleaseLicenseCompletedEventHandler ReleaseLicenseCompleted;
        
        public event RequestLicenseCompletedEventHandler RequestLicenseCompleted;
        
        public event ContinueInjectionCompletedEventHandler ContinueInjectionCompleted;
        
        public event SetClockCompletedEventHandler SetClockCompleted;
        
        public event SetMethodCompletedEventHandler SetMethodCompleted;
        
        public event SetUserConfigurationCompletedEventHandler SetUserConfigurationCompleted;
        
        public event PrepareCompletedEventHandler PrepareCompleted;
        
        public event StartCompletedEventHandler StartCompleted;

        public event StopCompletedEventHandler StopCompleted;

        public event SubscribeToDataCompletedEventHandler SubscribeToDataCompleted;

        public event SubscribeToEventsCompletedEventHandler SubscribeToEventsCompleted;
        
        public event GetStatusCompletedEventHandler GetStatusCompleted;
        
        public event WriteDisplayCompletedEventHandler WriteDisplayCompleted;
        
        public event SetKeyboardLockCompletedEventHandler SetKeyboardLockCompleted;
        
        public event SetNetworkHostNameCompletedEventHandler SetNetworkHostNameCompleted;
        
        public event SetValveStatusCompletedEventHandler SetValveStatusCompleted;
        
        public event GetLogCompletedEventHandler GetLogCompleted;
        
        public event SetHostReadinessCompletedEventHandler SetHostReadinessCompleted;
        
        public event ReadDisplayCompletedEventHandler ReadDisplayCompleted;
        
        public event PrepareSamplesCompletedEventHandler PrepareSamplesCompleted;
        
        public event AlsAbortCompletedEventHandler AlsAbortCompleted;

        public event GetWSDLVersionCompletedEventHandler GetWSDLVersionCompleted;

        public event GetCPFLabelCompletedEventHandler GetCPFLabelCompleted;
        
        public event AlsPrepFrontCompletedEventHandler AlsPrepFrontCompleted;
        
        public event AlsPrepBackCompletedEventHandler AlsPrepBackCompleted;
        
        public event AlsPrepTrayCompletedEventHandler AlsPrepTrayCompleted;
        
        public event AlsStopCompletedEventHandler AlsStopCompleted;
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#Echo", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("EchoResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public string Echo([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] string EchoRequest) {
            object[] results = this.Invoke("Echo", new object[] {
                        EchoRequest});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginEcho(string EchoRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Echo", new object[] {
                        EchoRequest}, callback, asyncState);
        }
        
        public string EndEcho(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void EchoAsync(string EchoRequest) {
            this.EchoAsync(EchoRequest, null);
        }
        
        public void EchoAsync(string EchoRequest, object userState) {
            if ((this.EchoOperationCompleted == null)) {
                this.EchoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEchoOperationCompleted);
            }
            this.InvokeAsync("Echo", new object[] {
                        EchoRequest}, this.EchoOperationCompleted, userState);
        }
        
        private void OnEchoOperationCompleted(object arg) {
            if ((this.EchoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EchoCompleted(this, new EchoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#GetClock", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetClockResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public GetClockResponse GetClock([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] object GetClockRequest) {
            object[] results = this.Invoke("GetClock", new object[] {
                        GetClockRequest});
            return ((GetClockResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginGetClock(object GetClockRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetClock", new object[] {
                        GetClockRequest}, callback, asyncState);
        }
        
        public GetClockResponse EndGetClock(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetClockResponse)(results[0]));
        }
        
        public void GetClockAsync(object GetClockRequest) {
            this.GetClockAsync(GetClockRequest, null);
        }
        
        public void GetClockAsync(object GetClockRequest, object userState) {
            if ((this.GetClockOperationCompleted == null)) {
                this.GetClockOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetClockOperationCompleted);
            }
            this.InvokeAsync("GetClock", new object[] {
                        GetClockRequest}, this.GetClockOperationCompleted, userState);
        }
        
        private void OnGetClockOperationCompleted(object arg) {
            if ((this.GetClockCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetClockCompleted(this, new GetClockCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#GetConnectionContext", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetConnectionContextResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public string GetConnectionContext([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] GetConnectionContextRequest GetConnectionContextRequest) {
            object[] results = this.Invoke("GetConnectionContext", new object[] {
                        GetConnectionContextRequest});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetConnectionContext(GetConnectionContextRequest GetConnectionContextRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetConnectionContext", new object[] {
                        GetConnectionContextRequest}, callback, asyncState);
        }
        
        public string EndGetConnectionContext(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetConnectionContextAsync(GetConnectionContextRequest GetConnectionContextRequest) {
            this.GetConnectionContextAsync(GetConnectionContextRequest, null);
        }
        
        public void GetConnectionContextAsync(GetConnectionContextRequest GetConnectionContextRequest, object userState) {
            if ((this.GetConnectionContextOperationCompleted == null)) {
                this.GetConnectionContextOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetConnectionContextOperationCompleted);
            }
            this.InvokeAsync("GetConnectionContext", new object[] {
                        GetConnectionContextRequest}, this.GetConnectionContextOperationCompleted, userState);
        }
        
        private void OnGetConnectionContextOperationCompleted(object arg) {
            if ((this.GetConnectionContextCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetConnectionContextCompleted(this, new GetConnectionContextCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#GetEffectiveConfiguration", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetEffectiveConfigurationResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public GC_Configuration GetEffectiveConfiguration([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] object GetEffectiveConfigurationRequest) {
            object[] results = this.Invoke("GetEffectiveConfiguration", new object[] {
                        GetEffectiveConfigurationRequest});
            return ((GC_Configuration)(results[0]));
        }
        
        public System.IAsyncResult BeginGetEffectiveConfiguration(object GetEffectiveConfigurationRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetEffectiveConfiguration", new object[] {
                        GetEffectiveConfigurationRequest}, callback, asyncState);
        }
        
        public GC_Configuration EndGetEffectiveConfiguration(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GC_Configuration)(results[0]));
        }
        
        public void GetEffectiveConfigurationAsync(object GetEffectiveConfigurationRequest) {
            this.GetEffectiveConfigurationAsync(GetEffectiveConfigurationRequest, null);
        }
        
        public void GetEffectiveConfigurationAsync(object GetEffectiveConfigurationRequest, object userState) {
            if ((this.GetEffectiveConfigurationOperationCompleted == null)) {
                this.GetEffectiveConfigurationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetEffectiveConfigurationOperationCompleted);
            }
            this.InvokeAsync("GetEffectiveConfiguration", new object[] {
                        GetEffectiveConfigurationRequest}, this.GetEffectiveConfigurationOperationCompleted, userState);
        }
        
        private void OnGetEffectiveConfigurationOperationCompleted(object arg) {
            if ((this.GetEffectiveConfigurationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetEffectiveConfigurationCompleted(this, new GetEffectiveConfigurationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#GetID", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetIDResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public InstrumentID GetID([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] object GetIDRequest) {
            object[] results = this.Invoke("GetID", new object[] {
                        GetIDRequest});
            return ((InstrumentID)(results[0]));
        }
        
        public System.IAsyncResult BeginGetID(object GetIDRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetID", new object[] {
                        GetIDRequest}, callback, asyncState);
        }
        
        public InstrumentID EndGetID(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((InstrumentID)(results[0]));
        }
        
        public void GetIDAsync(object GetIDRequest) {
            this.GetIDAsync(GetIDRequest, null);
        }
        
        public void GetIDAsync(object GetIDRequest, object userState) {
            if ((this.GetIDOperationCompleted == null)) {
                this.GetIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetIDOperationCompleted);
            }
            this.InvokeAsync("GetID", new object[] {
                        GetIDRequest}, this.GetIDOperationCompleted, userState);
        }
        
        private void OnGetIDOperationCompleted(object arg) {
            if ((this.GetIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetIDCompleted(this, new GetIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#GetMetadata", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetMetadataResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public Metadata GetMetadata([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] object GetMetadataRequest) {
            object[] results = this.Invoke("GetMetadata", new object[] {
                        GetMetadataRequest});
            return ((Metadata)(results[0]));
        }
        
        public System.IAsyncResult BeginGetMetadata(object GetMetadataRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetMetadata", new object[] {
                        GetMetadataRequest}, callback, asyncState);
        }
        
        public Metadata EndGetMetadata(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Metadata)(results[0]));
        }
        
        public void GetMetadataAsync(object GetMetadataRequest) {
            this.GetMetadataAsync(GetMetadataRequest, null);
        }
        
        public void GetMetadataAsync(object GetMetadataRequest, object userState) {
            if ((this.GetMetadataOperationCompleted == null)) {
                this.GetMetadataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMetadataOperationCompleted);
            }
            this.InvokeAsync("GetMetadata", new object[] {
                        GetMetadataRequest}, this.GetMetadataOperationCompleted, userState);
        }
        
        private void OnGetMetadataOperationCompleted(object arg) {
            if ((this.GetMetadataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetMetadataCompleted(this, new GetMetadataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#GetMethod", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetMethodResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public Method GetMethod([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] object GetMethodRequest) {
            object[] results = this.Invoke("GetMethod", new object[] {
                        GetMethodRequest});
            return ((Method)(results[0]));
        }
        
        public System.IAsyncResult BeginGetMethod(object GetMethodRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetMethod", new object[] {
                        GetMethodRequest}, callback, asyncState);
        }
        
        public Method EndGetMethod(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Method)(results[0]));
        }
        
        public void GetMethodAsync(object GetMethodRequest) {
            this.GetMethodAsync(GetMethodRequest, null);
        }
        
        public void GetMethodAsync(object GetMethodRequest, object userState) {
            if ((this.GetMethodOperationCompleted == null)) {
                this.GetMethodOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMethodOperationCompleted);
            }
            this.InvokeAsync("GetMethod", new object[] {
                        GetMethodRequest}, this.GetMethodOperationCompleted, userState);
        }
        
        private void OnGetMethodOperationCompleted(object arg) {
            if ((this.GetMethodCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetMethodCompleted(this, new GetMethodCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#GetUserConfiguration", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetUserConfigurationResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public VariableConfiguration GetUserConfiguration([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] object GetUserConfigurationRequest) {
            object[] results = this.Invoke("GetUserConfiguration", new object[] {
                        GetUserConfigurationRequest});
            return ((VariableConfiguration)(results[0]));
        }
        
        public System.IAsyncResult BeginGetUserConfiguration(object GetUserConfigurationRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUserConfiguration", new object[] {
                        GetUserConfigurationRequest}, callback, asyncState);
        }
        
        public VariableConfiguration EndGetUserConfiguration(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((VariableConfiguration)(results[0]));
        }
        
        public void GetUserConfigurationAsync(object GetUserConfigurationRequest) {
            this.GetUserConfigurationAsync(GetUserConfigurationRequest, null);
        }
        
        public void GetUserConfigurationAsync(object GetUserConfigurationRequest, object userState) {
            if ((this.GetUserConfigurationOperationCompleted == null)) {
                this.GetUserConfigurationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserConfigurationOperationCompleted);
            }
            this.InvokeAsync("GetUserConfiguration", new object[] {
                        GetUserConfigurationRequest}, this.GetUserConfigurationOperationCompleted, userState);
        }
        
        private void OnGetUserConfigurationOperationCompleted(object arg) {
            if ((this.GetUserConfigurationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUserConfigurationCompleted(this, new GetUserConfigurationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#Reboot", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("RebootResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public object Reboot([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] RebootRequest RebootRequest) {
            object[] results = this.Invoke("Reboot", new object[] {
                        RebootRequest});
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BeginReboot(RebootRequest RebootRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Reboot", new object[] {
                        RebootRequest}, callback, asyncState);
        }
        
        public object EndReboot(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        public void RebootAsync(RebootRequest RebootRequest) {
            this.RebootAsync(RebootRequest, null);
        }
        
        public void RebootAsync(RebootRequest RebootRequest, object userState) {
            if ((this.RebootOperationCompleted == null)) {
                this.RebootOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRebootOperationCompleted);
            }
            this.InvokeAsync("Reboot", new object[] {
                        RebootRequest}, this.RebootOperationCompleted, userState);
        }
        
        private void OnRebootOperationCompleted(object arg) {
            if ((this.RebootCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RebootCompleted(this, new RebootCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#ReleaseLicense", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("ReleaseLicenseResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public object ReleaseLicense([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] object ReleaseLicenseRequest) {
            object[] results = this.Invoke("ReleaseLicense", new object[] {
                        ReleaseLicenseRequest});
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BeginReleaseLicense(object ReleaseLicenseRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReleaseLicense", new object[] {
                        ReleaseLicenseRequest}, callback, asyncState);
        }
        
        public object EndReleaseLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        public void ReleaseLicenseAsync(object ReleaseLicenseRequest) {
            this.ReleaseLicenseAsync(ReleaseLicenseRequest, null);
        }
        
        public void ReleaseLicenseAsync(object ReleaseLicenseRequest, object userState) {
            if ((this.ReleaseLicenseOperationCompleted == null)) {
                this.ReleaseLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReleaseLicenseOperationCompleted);
            }
            this.InvokeAsync("ReleaseLicense", new object[] {
                        ReleaseLicenseRequest}, this.ReleaseLicenseOperationCompleted, userState);
        }
        
        private void OnReleaseLicenseOperationCompleted(object arg) {
            if ((this.ReleaseLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReleaseLicenseCompleted(this, new ReleaseLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#RequestLicense", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("RequestLicenseResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public RequestLicenseResponse RequestLicense([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] LicenseRequest LicenseRequest) {
            object[] results = this.Invoke("RequestLicense", new object[] {
                        LicenseRequest});
            return ((RequestLicenseResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginRequestLicense(LicenseRequest LicenseRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RequestLicense", new object[] {
                        LicenseRequest}, callback, asyncState);
        }
        
        public RequestLicenseResponse EndRequestLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RequestLicenseResponse)(results[0]));
        }
        
        public void RequestLicenseAsync(LicenseRequest LicenseRequest) {
            this.RequestLicenseAsync(LicenseRequest, null);
        }
        
        public void RequestLicenseAsync(LicenseRequest LicenseRequest, object userState) {
            if ((this.RequestLicenseOperationCompleted == null)) {
                this.RequestLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestLicenseOperationCompleted);
            }
            this.InvokeAsync("RequestLicense", new object[] {
                        LicenseRequest}, this.RequestLicenseOperationCompleted, userState);
        }
        
        private void OnRequestLicenseOperationCompleted(object arg) {
            if ((this.RequestLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestLicenseCompleted(this, new RequestLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#ContinueInjection", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("ContinueInjectionResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public object ContinueInjection([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] ContinueInjectionRequest ContinueInjectionRequest) {
            object[] results = this.Invoke("ContinueInjection", new object[] {
                        ContinueInjectionRequest});
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BeginContinueInjection(ContinueInjectionRequest ContinueInjectionRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ContinueInjection", new object[] {
                        ContinueInjectionRequest}, callback, asyncState);
        }
        
        public object EndContinueInjection(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        public void ContinueInjectionAsync(ContinueInjectionRequest ContinueInjectionRequest) {
            this.ContinueInjectionAsync(ContinueInjectionRequest, null);
        }
        
        public void ContinueInjectionAsync(ContinueInjectionRequest ContinueInjectionRequest, object userState) {
            if ((this.ContinueInjectionOperationCompleted == null)) {
                this.ContinueInjectionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnContinueInjectionOperationCompleted);
            }
            this.InvokeAsync("ContinueInjection", new object[] {
                        ContinueInjectionRequest}, this.ContinueInjectionOperationCompleted, userState);
        }
        
        private void OnContinueInjectionOperationCompleted(object arg) {
            if ((this.ContinueInjectionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ContinueInjectionCompleted(this, new ContinueInjectionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#SetClock", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("SetClockResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public object SetClock([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] System.DateTime SetClockRequest) {
            object[] results = this.Invoke("SetClock", new object[] {
                        SetClockRequest});
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BeginSetClock(System.DateTime SetClockRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetClock", new object[] {
                        SetClockRequest}, callback, asyncState);
        }
        
        public object EndSetClock(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        public void SetClockAsync(System.DateTime SetClockRequest) {
            this.SetClockAsync(SetClockRequest, null);
        }
        
        public void SetClockAsync(System.DateTime SetClockRequest, object userState) {
            if ((this.SetClockOperationCompleted == null)) {
                this.SetClockOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetClockOperationCompleted);
            }
            this.InvokeAsync("SetClock", new object[] {
                        SetClockRequest}, this.SetClockOperationCompleted, userState);
        }
        
        private void OnSetClockOperationCompleted(object arg) {
            if ((this.SetClockCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetClockCompleted(this, new SetClockCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#SetMethod", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("SetMethodResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public object SetMethod([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] Method SetMethodRequest) {
            object[] results = this.Invoke("SetMethod", new object[] {
                        SetMethodRequest});
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BeginSetMethod(Method SetMethodRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetMethod", new object[] {
                        SetMethodRequest}, callback, asyncState);
        }
        
        public object EndSetMethod(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        public void SetMethodAsync(Method SetMethodRequest) {
            this.SetMethodAsync(SetMethodRequest, null);
        }
        
        public void SetMethodAsync(Method SetMethodRequest, object userState) {
            if ((this.SetMethodOperationCompleted == null)) {
                this.SetMethodOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetMethodOperationCompleted);
            }
            this.InvokeAsync("SetMethod", new object[] {
                        SetMethodRequest}, this.SetMethodOperationCompleted, userState);
        }
        
        private void OnSetMethodOperationCompleted(object arg) {
            if ((this.SetMethodCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetMethodCompleted(this, new SetMethodCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#SetUserConfiguration", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("SetUserConfigurationResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public object SetUserConfiguration([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] VariableConfiguration SetUserConfigurationRequest) {
            object[] results = this.Invoke("SetUserConfiguration", new object[] {
                        SetUserConfigurationRequest});
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BeginSetUserConfiguration(VariableConfiguration SetUserConfigurationRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetUserConfiguration", new object[] {
                        SetUserConfigurationRequest}, callback, asyncState);
        }
        
        public object EndSetUserConfiguration(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        public void SetUserConfigurationAsync(VariableConfiguration SetUserConfigurationRequest) {
            this.SetUserConfigurationAsync(SetUserConfigurationRequest, null);
        }
        
        public void SetUserConfigurationAsync(VariableConfiguration SetUserConfigurationRequest, object userState) {
            if ((this.SetUserConfigurationOperationCompleted == null)) {
                this.SetUserConfigurationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetUserConfigurationOperationCompleted);
            }
            this.InvokeAsync("SetUserConfiguration", new object[] {
                        SetUserConfigurationRequest}, this.SetUserConfigurationOperationCompleted, userState);
        }
        
        private void OnSetUserConfigurationOperationCompleted(object arg) {
            if ((this.SetUserConfigurationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetUserConfigurationCompleted(this, new SetUserConfigurationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#Prepare", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("PrepareResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public object Prepare([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] object PrepareRequest) {
            object[] results = this.Invoke("Prepare", new object[] {
                        PrepareRequest});
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BeginPrepare(object PrepareRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Prepare", new object[] {
                        PrepareRequest}, callback, asyncState);
        }
        
        public object EndPrepare(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        public void PrepareAsync(object PrepareRequest) {
            this.PrepareAsync(PrepareRequest, null);
        }
        
        public void PrepareAsync(object PrepareRequest, object userState) {
            if ((this.PrepareOperationCompleted == null)) {
                this.PrepareOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPrepareOperationCompleted);
            }
            this.InvokeAsync("Prepare", new object[] {
                        PrepareRequest}, this.PrepareOperationCompleted, userState);
        }
        
        private void OnPrepareOperationCompleted(object arg) {
            if ((this.PrepareCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PrepareCompleted(this, new PrepareCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#Start", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("StartResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public object Start([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] StartRequest StartRequest) {
            object[] results = this.Invoke("Start", new object[] {
                        StartRequest});
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BeginStart(StartRequest StartRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Start", new object[] {
                        StartRequest}, callback, asyncState);
        }
        
        public object EndStart(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        public void StartAsync(StartRequest StartRequest) {
            this.StartAsync(StartRequest, null);
        }
        
        public void StartAsync(StartRequest StartRequest, object userState) {
            if ((this.StartOperationCompleted == null)) {
                this.StartOperationCompleted = new System.Threading.SendOrPostCallback(this.OnStartOperationCompleted);
            }
            this.InvokeAsync("Start", new object[] {
                        StartRequest}, this.StartOperationCompleted, userState);
        }
        
        private void OnStartOperationCompleted(object arg) {
            if ((this.StartCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.StartCompleted(this, new StartCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#Stop", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("StopResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public object Stop([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] object StopRequest) {
            object[] results = this.Invoke("Stop", new object[] {
                        StopRequest});
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BeginStop(object StopRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Stop", new object[] {
                        StopRequest}, callback, asyncState);
        }
        
        public object EndStop(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        public void StopAsync(object StopRequest) {
            this.StopAsync(StopRequest, null);
        }
        
        public void StopAsync(object StopRequest, object userState) {
            if ((this.StopOperationCompleted == null)) {
                this.StopOperationCompleted = new System.Threading.SendOrPostCallback(this.OnStopOperationCompleted);
            }
            this.InvokeAsync("Stop", new object[] {
                        StopRequest}, this.StopOperationCompleted, userState);
        }
        
        private void OnStopOperationCompleted(object arg) {
            if ((this.StopCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.StopCompleted(this, new StopCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#SubscribeToData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("SubscribeToDataResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public object SubscribeToData([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] SubscribeToDataRequest SubscribeToDataRequest) {
            object[] results = this.Invoke("SubscribeToData", new object[] {
                        SubscribeToDataRequest});
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BeginSubscribeToData(SubscribeToDataRequest SubscribeToDataRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SubscribeToData", new object[] {
                        SubscribeToDataRequest}, callback, asyncState);
        }
        
        public object EndSubscribeToData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        public void SubscribeToDataAsync(SubscribeToDataRequest SubscribeToDataRequest) {
            this.SubscribeToDataAsync(SubscribeToDataRequest, null);
        }
        
        public void SubscribeToDataAsync(SubscribeToDataRequest SubscribeToDataRequest, object userState) {
            if ((this.SubscribeToDataOperationCompleted == null)) {
                this.SubscribeToDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSubscribeToDataOperationCompleted);
            }
            this.InvokeAsync("SubscribeToData", new object[] {
                        SubscribeToDataRequest}, this.SubscribeToDataOperationCompleted, userState);
        }
        
        private void OnSubscribeToDataOperationCompleted(object arg) {
            if ((this.SubscribeToDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SubscribeToDataCompleted(this, new SubscribeToDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#SubscribeToEvents", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("SubscribeToEventsResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public int SubscribeToEvents([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] string SubscribeToEventsRequest) {
            object[] results = this.Invoke("SubscribeToEvents", new object[] {
                        SubscribeToEventsRequest});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginSubscribeToEvents(string SubscribeToEventsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SubscribeToEvents", new object[] {
                        SubscribeToEventsRequest}, callback, asyncState);
        }
        
        public int EndSubscribeToEvents(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void SubscribeToEventsAsync(string SubscribeToEventsRequest) {
            this.SubscribeToEventsAsync(SubscribeToEventsRequest, null);
        }
        
        public void SubscribeToEventsAsync(string SubscribeToEventsRequest, object userState) {
            if ((this.SubscribeToEventsOperationCompleted == null)) {
                this.SubscribeToEventsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSubscribeToEventsOperationCompleted);
            }
            this.InvokeAsync("SubscribeToEvents", new object[] {
                        SubscribeToEventsRequest}, this.SubscribeToEventsOperationCompleted, userState);
        }
        
        private void OnSubscribeToEventsOperationCompleted(object arg) {
            if ((this.SubscribeToEventsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SubscribeToEventsCompleted(this, new SubscribeToEventsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#GetStatus", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetStatusResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public Status GetStatus([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] object GetStatusRequest) {
            object[] results = this.Invoke("GetStatus", new object[] {
                        GetStatusRequest});
            return ((Status)(results[0]));
        }
        
        public System.IAsyncResult BeginGetStatus(object GetStatusRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetStatus", new object[] {
                        GetStatusRequest}, callback, asyncState);
        }
        
        public Status EndGetStatus(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Status)(results[0]));
        }
        
        public void GetStatusAsync(object GetStatusRequest) {
            this.GetStatusAsync(GetStatusRequest, null);
        }
        
        public void GetStatusAsync(object GetStatusRequest, object userState) {
            if ((this.GetStatusOperationCompleted == null)) {
                this.GetStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetStatusOperationCompleted);
            }
            this.InvokeAsync("GetStatus", new object[] {
                        GetStatusRequest}, this.GetStatusOperationCompleted, userState);
        }
        
        private void OnGetStatusOperationCompleted(object arg) {
            if ((this.GetStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetStatusCompleted(this, new GetStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#WriteDisplay", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("WriteDisplayResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public object WriteDisplay([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] WriteDisplayRequest WriteDisplayRequest) {
            object[] results = this.Invoke("WriteDisplay", new object[] {
                        WriteDisplayRequest});
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BeginWriteDisplay(WriteDisplayRequest WriteDisplayRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("WriteDisplay", new object[] {
                        WriteDisplayRequest}, callback, asyncState);
        }
        
        public object EndWriteDisplay(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        public void WriteDisplayAsync(WriteDisplayRequest WriteDisplayRequest) {
            this.WriteDisplayAsync(WriteDisplayRequest, null);
        }
        
        public void WriteDisplayAsync(WriteDisplayRequest WriteDisplayRequest, object userState) {
            if ((this.WriteDisplayOperationCompleted == null)) {
                this.WriteDisplayOperationCompleted = new System.Threading.SendOrPostCallback(this.OnWriteDisplayOperationCompleted);
            }
            this.InvokeAsync("WriteDisplay", new object[] {
                        WriteDisplayRequest}, this.WriteDisplayOperationCompleted, userState);
        }
        
        private void OnWriteDisplayOperationCompleted(object arg) {
            if ((this.WriteDisplayCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.WriteDisplayCompleted(this, new WriteDisplayCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#SetKeyboardLock", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("SetKeyboardLockResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public object SetKeyboardLock([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] KeyboardLockModeEnum SetKeyboardLockRequest) {
            object[] results = this.Invoke("SetKeyboardLock", new object[] {
                        SetKeyboardLockRequest});
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BeginSetKeyboardLock(KeyboardLockModeEnum SetKeyboardLockRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetKeyboardLock", new object[] {
                        SetKeyboardLockRequest}, callback, asyncState);
        }
        
        public object EndSetKeyboardLock(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        public void SetKeyboardLockAsync(KeyboardLockModeEnum SetKeyboardLockRequest) {
            this.SetKeyboardLockAsync(SetKeyboardLockRequest, null);
        }
        
        public void SetKeyboardLockAsync(KeyboardLockModeEnum SetKeyboardLockRequest, object userState) {
            if ((this.SetKeyboardLockOperationCompleted == null)) {
                this.SetKeyboardLockOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetKeyboardLockOperationCompleted);
            }
            this.InvokeAsync("SetKeyboardLock", new object[] {
                        SetKeyboardLockRequest}, this.SetKeyboardLockOperationCompleted, userState);
        }
        
        private void OnSetKeyboardLockOperationCompleted(object arg) {
            if ((this.SetKeyboardLockCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetKeyboardLockCompleted(this, new SetKeyboardLockCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#SetNetworkHostName", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("SetNetworkHostNameResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public object SetNetworkHostName([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] string SetNetworkHostNameRequest) {
            object[] results = this.Invoke("SetNetworkHostName", new object[] {
                        SetNetworkHostNameRequest});
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BeginSetNetworkHostName(string SetNetworkHostNameRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetNetworkHostName", new object[] {
                        SetNetworkHostNameRequest}, callback, asyncState);
        }
        
        public object EndSetNetworkHostName(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        public void SetNetworkHostNameAsync(string SetNetworkHostNameRequest) {
            this.SetNetworkHostNameAsync(SetNetworkHostNameRequest, null);
        }
        
        public void SetNetworkHostNameAsync(string SetNetworkHostNameRequest, object userState) {
            if ((this.SetNetworkHostNameOperationCompleted == null)) {
                this.SetNetworkHostNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetNetworkHostNameOperationCompleted);
            }
            this.InvokeAsync("SetNetworkHostName", new object[] {
                        SetNetworkHostNameRequest}, this.SetNetworkHostNameOperationCompleted, userState);
        }
        
        private void OnSetNetworkHostNameOperationCompleted(object arg) {
            if ((this.SetNetworkHostNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetNetworkHostNameCompleted(this, new SetNetworkHostNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#SetValveStatus", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("SetValveStatusResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public object SetValveStatus([System.Xml.Serialization.XmlArrayAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        [System.Xml.Serialization.XmlArrayItemAttribute("Valve", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)] SetValveStatusRequestValve[] SetValveStatusRequest) {
            object[] results = this.Invoke("SetValveStatus", new object[] {
                        SetValveStatusRequest});
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BeginSetValveStatus(SetValveStatusRequestValve[] SetValveStatusRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetValveStatus", new object[] {
                        SetValveStatusRequest}, callback, asyncState);
        }
        
        public object EndSetValveStatus(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        public void SetValveStatusAsync(SetValveStatusRequestValve[] SetValveStatusRequest) {
            this.SetValveStatusAsync(SetValveStatusRequest, null);
        }
        
        public void SetValveStatusAsync(SetValveStatusRequestValve[] SetValveStatusRequest, object userState) {
            if ((this.SetValveStatusOperationCompleted == null)) {
                this.SetValveStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetValveStatusOperationCompleted);
            }
            this.InvokeAsync("SetValveStatus", new object[] {
                        SetValveStatusRequest}, this.SetValveStatusOperationCompleted, userState);
        }
        
        private void OnSetValveStatusOperationCompleted(object arg) {
            if ((this.SetValveStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetValveStatusCompleted(this, new SetValveStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#GetLog", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetLogResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public GetLogResponse GetLog([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] LogRequest GetLogRequest) {
            object[] results = this.Invoke("GetLog", new object[] {
                        GetLogRequest});
            return ((GetLogResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginGetLog(LogRequest GetLogRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetLog", new object[] {
                        GetLogRequest}, callback, asyncState);
        }
        
        public GetLogResponse EndGetLog(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetLogResponse)(results[0]));
        }
        
        public void GetLogAsync(LogRequest GetLogRequest) {
            this.GetLogAsync(GetLogRequest, null);
        }
        
        public void GetLogAsync(LogRequest GetLogRequest, object userState) {
            if ((this.GetLogOperationCompleted == null)) {
                this.GetLogOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLogOperationCompleted);
            }
            this.InvokeAsync("GetLog", new object[] {
                        GetLogRequest}, this.GetLogOperationCompleted, userState);
        }
        
        private void OnGetLogOperationCompleted(object arg) {
            if ((this.GetLogCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLogCompleted(this, new GetLogCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#SetHostReadiness", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("SetHostReadinessResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public object SetHostReadiness([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] Readiness SetHostReadinessRequest) {
            object[] results = this.Invoke("SetHostReadiness", new object[] {
                        SetHostReadinessRequest});
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BeginSetHostReadiness(Readiness SetHostReadinessRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetHostReadiness", new object[] {
                        SetHostReadinessRequest}, callback, asyncState);
        }
        
        public object EndSetHostReadiness(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        public void SetHostReadinessAsync(Readiness SetHostReadinessRequest) {
            this.SetHostReadinessAsync(SetHostReadinessRequest, null);
        }
        
        public void SetHostReadinessAsync(Readiness SetHostReadinessRequest, object userState) {
            if ((this.SetHostReadinessOperationCompleted == null)) {
                this.SetHostReadinessOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetHostReadinessOperationCompleted);
            }
            this.InvokeAsync("SetHostReadiness", new object[] {
                        SetHostReadinessRequest}, this.SetHostReadinessOperationCompleted, userState);
        }
        
        private void OnSetHostReadinessOperationCompleted(object arg) {
            if ((this.SetHostReadinessCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetHostReadinessCompleted(this, new SetHostReadinessCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#ReadDisplay", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("ReadDisplayResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public ReadDisplayResponse ReadDisplay([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] object ReadDisplayRequest) {
            object[] results = this.Invoke("ReadDisplay", new object[] {
                        ReadDisplayRequest});
            return ((ReadDisplayResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginReadDisplay(object ReadDisplayRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadDisplay", new object[] {
                        ReadDisplayRequest}, callback, asyncState);
        }
        
        public ReadDisplayResponse EndReadDisplay(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReadDisplayResponse)(results[0]));
        }
        
        public void ReadDisplayAsync(object ReadDisplayRequest) {
            this.ReadDisplayAsync(ReadDisplayRequest, null);
        }
        
        public void ReadDisplayAsync(object ReadDisplayRequest, object userState) {
            if ((this.ReadDisplayOperationCompleted == null)) {
                this.ReadDisplayOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadDisplayOperationCompleted);
            }
            this.InvokeAsync("ReadDisplay", new object[] {
                        ReadDisplayRequest}, this.ReadDisplayOperationCompleted, userState);
        }
        
        private void OnReadDisplayOperationCompleted(object arg) {
            if ((this.ReadDisplayCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadDisplayCompleted(this, new ReadDisplayCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#PrepareSamples", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("PrepareSamplesResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public object PrepareSamples([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] object PrepareSamplesRequest) {
            object[] results = this.Invoke("PrepareSamples", new object[] {
                        PrepareSamplesRequest});
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BeginPrepareSamples(object PrepareSamplesRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PrepareSamples", new object[] {
                        PrepareSamplesRequest}, callback, asyncState);
        }
        
        public object EndPrepareSamples(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        public void PrepareSamplesAsync(object PrepareSamplesRequest) {
            this.PrepareSamplesAsync(PrepareSamplesRequest, null);
        }
        
        public void PrepareSamplesAsync(object PrepareSamplesRequest, object userState) {
            if ((this.PrepareSamplesOperationCompleted == null)) {
                this.PrepareSamplesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPrepareSamplesOperationCompleted);
            }
            this.InvokeAsync("PrepareSamples", new object[] {
                        PrepareSamplesRequest}, this.PrepareSamplesOperationCompleted, userState);
        }
        
        private void OnPrepareSamplesOperationCompleted(object arg) {
            if ((this.PrepareSamplesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PrepareSamplesCompleted(this, new PrepareSamplesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#AlsAbort", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("AlsAbortResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public object AlsAbort([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] object AlsAbortRequest) {
            object[] results = this.Invoke("AlsAbort", new object[] {
                        AlsAbortRequest});
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BeginAlsAbort(object AlsAbortRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AlsAbort", new object[] {
                        AlsAbortRequest}, callback, asyncState);
        }
        
        public object EndAlsAbort(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        public void AlsAbortAsync(object AlsAbortRequest) {
            this.AlsAbortAsync(AlsAbortRequest, null);
        }
        
        public void AlsAbortAsync(object AlsAbortRequest, object userState) {
            if ((this.AlsAbortOperationCompleted == null)) {
                this.AlsAbortOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAlsAbortOperationCompleted);
            }
            this.InvokeAsync("AlsAbort", new object[] {
                        AlsAbortRequest}, this.AlsAbortOperationCompleted, userState);
        }
        
        private void OnAlsAbortOperationCompleted(object arg) {
            if ((this.AlsAbortCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AlsAbortCompleted(this, new AlsAbortCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#GetWSDLVersion", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetWSDLVersionResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public string GetWSDLVersion([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] object GetWSDLVersionRequest) {
            object[] results = this.Invoke("GetWSDLVersion", new object[] {
                        GetWSDLVersionRequest});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetWSDLVersion(object GetWSDLVersionRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetWSDLVersion", new object[] {
                        GetWSDLVersionRequest}, callback, asyncState);
        }
        
        public string EndGetWSDLVersion(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetWSDLVersionAsync(object GetWSDLVersionRequest) {
            this.GetWSDLVersionAsync(GetWSDLVersionRequest, null);
        }
        
        public void GetWSDLVersionAsync(object GetWSDLVersionRequest, object userState) {
            if ((this.GetWSDLVersionOperationCompleted == null)) {
                this.GetWSDLVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetWSDLVersionOperationCompleted);
            }
            this.InvokeAsync("GetWSDLVersion", new object[] {
                        GetWSDLVersionRequest}, this.GetWSDLVersionOperationCompleted, userState);
        }
        
        private void OnGetWSDLVersionOperationCompleted(object arg) {
            if ((this.GetWSDLVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetWSDLVersionCompleted(this, new GetWSDLVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#GetCPFLabel", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetCPFLabelResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public GetCPFLabelResponse GetCPFLabel([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] GetCPFLabelRequest GetCPFLabelRequest) {
            object[] results = this.Invoke("GetCPFLabel", new object[] {
                        GetCPFLabelRequest});
            return ((GetCPFLabelResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginGetCPFLabel(GetCPFLabelRequest GetCPFLabelRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCPFLabel", new object[] {
                        GetCPFLabelRequest}, callback, asyncState);
        }
        
        public GetCPFLabelResponse EndGetCPFLabel(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetCPFLabelResponse)(results[0]));
        }
        
        public void GetCPFLabelAsync(GetCPFLabelRequest GetCPFLabelRequest) {
            this.GetCPFLabelAsync(GetCPFLabelRequest, null);
        }
        
        public void GetCPFLabelAsync(GetCPFLabelRequest GetCPFLabelRequest, object userState) {
            if ((this.GetCPFLabelOperationCompleted == null)) {
                this.GetCPFLabelOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCPFLabelOperationCompleted);
            }
            this.InvokeAsync("GetCPFLabel", new object[] {
                        GetCPFLabelRequest}, this.GetCPFLabelOperationCompleted, userState);
        }
        
        private void OnGetCPFLabelOperationCompleted(object arg) {
            if ((this.GetCPFLabelCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCPFLabelCompleted(this, new GetCPFLabelCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#AlsPrepFront", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("AlsPrepFrontResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public object AlsPrepFront([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] string AlsPrepFrontRequest) {
            object[] results = this.Invoke("AlsPrepFront", new object[] {
                        AlsPrepFrontRequest});
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BeginAlsPrepFront(string AlsPrepFrontRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AlsPrepFront", new object[] {
                        AlsPrepFrontRequest}, callback, asyncState);
        }
        
        public object EndAlsPrepFront(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        public void AlsPrepFrontAsync(string AlsPrepFrontRequest) {
            this.AlsPrepFrontAsync(AlsPrepFrontRequest, null);
        }
        
        public void AlsPrepFrontAsync(string AlsPrepFrontRequest, object userState) {
            if ((this.AlsPrepFrontOperationCompleted == null)) {
                this.AlsPrepFrontOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAlsPrepFrontOperationCompleted);
            }
            this.InvokeAsync("AlsPrepFront", new object[] {
                        AlsPrepFrontRequest}, this.AlsPrepFrontOperationCompleted, userState);
        }
        
        private void OnAlsPrepFrontOperationCompleted(object arg) {
            if ((this.AlsPrepFrontCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AlsPrepFrontCompleted(this, new AlsPrepFrontCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#AlsPrepBack", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("AlsPrepBackResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public object AlsPrepBack([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] string AlsPrepBackRequest) {
            object[] results = this.Invoke("AlsPrepBack", new object[] {
                        AlsPrepBackRequest});
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BeginAlsPrepBack(string AlsPrepBackRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AlsPrepBack", new object[] {
                        AlsPrepBackRequest}, callback, asyncState);
        }
        
        public object EndAlsPrepBack(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        public void AlsPrepBackAsync(string AlsPrepBackRequest) {
            this.AlsPrepBackAsync(AlsPrepBackRequest, null);
        }
        
        public void AlsPrepBackAsync(string AlsPrepBackRequest, object userState) {
            if ((this.AlsPrepBackOperationCompleted == null)) {
                this.AlsPrepBackOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAlsPrepBackOperationCompleted);
            }
            this.InvokeAsync("AlsPrepBack", new object[] {
                        AlsPrepBackRequest}, this.AlsPrepBackOperationCompleted, userState);
        }
        
        private void OnAlsPrepBackOperationCompleted(object arg) {
            if ((this.AlsPrepBackCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AlsPrepBackCompleted(this, new AlsPrepBackCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#AlsPrepTray", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("AlsPrepTrayResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public object AlsPrepTray([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] string AlsPrepTrayRequest) {
            object[] results = this.Invoke("AlsPrepTray", new object[] {
                        AlsPrepTrayRequest});
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BeginAlsPrepTray(string AlsPrepTrayRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AlsPrepTray", new object[] {
                        AlsPrepTrayRequest}, callback, asyncState);
        }
        
        public object EndAlsPrepTray(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        public void AlsPrepTrayAsync(string AlsPrepTrayRequest) {
            this.AlsPrepTrayAsync(AlsPrepTrayRequest, null);
        }
        
        public void AlsPrepTrayAsync(string AlsPrepTrayRequest, object userState) {
            if ((this.AlsPrepTrayOperationCompleted == null)) {
                this.AlsPrepTrayOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAlsPrepTrayOperationCompleted);
            }
            this.InvokeAsync("AlsPrepTray", new object[] {
                        AlsPrepTrayRequest}, this.AlsPrepTrayOperationCompleted, userState);
        }
        
        private void OnAlsPrepTrayOperationCompleted(object arg) {
            if ((this.AlsPrepTrayCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AlsPrepTrayCompleted(this, new AlsPrepTrayCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#AlsStop", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("AlsStopResponse", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
        public object AlsStop([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] object AlsStopRequest) {
            object[] results = this.Invoke("AlsStop", new object[] {
                        AlsStopRequest});
            return ((object)(results[0]));
        }
        
        public System.IAsyncResult BeginAlsStop(object AlsStopRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AlsStop", new object[] {
                        AlsStopRequest}, callback, asyncState);
        }
        
        public object EndAlsStop(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object)(results[0]));
        }
        
        public void AlsStopAsync(object AlsStopRequest) {
            this.AlsStopAsync(AlsStopRequest, null);
        }
        
        public void AlsStopAsync(object AlsStopRequest, object userState) {
            if ((this.AlsStopOperationCompleted == null)) {
                this.AlsStopOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAlsStopOperationCompleted);
            }
            this.InvokeAsync("AlsStop", new object[] {
                        AlsStopRequest}, this.AlsStopOperationCompleted, userState);
        }
        
        private void OnAlsStopOperationCompleted(object arg) {
            if ((this.AlsStopCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AlsStopCompleted(this, new AlsStopCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
