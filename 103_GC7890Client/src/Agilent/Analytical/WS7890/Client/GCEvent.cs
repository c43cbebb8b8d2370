namespace Agilent.Analytical.WS7890.Client {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="GCEvent", Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MountDeviceRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReadinessControl))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LeaseTerms))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(KeyPressedEvent))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ConnectDeviceRequest))]
    public partial class GCEvent : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback OnStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback OnEventOperationCompleted;
        
        private System.Threading.SendOrPostCallback OnDataOperationCompleted;
        
        /// <remarks/>
        public GCEvent() {
            this.Url = "http://localhost";
        }
        
        /// <remarks/>
        public event OnStatusCompletedEventHandler OnStatusCompleted;
        
        /// <remarks/>
        public event OnEventCompletedEventHandler OnEventCompleted;
        
        /// <remarks/>
        public event OnDataCompletedEventHandler OnDataCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#OnStatus", OneWay=true, Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public void OnStatus([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] Status StatusNotification) {
            this.Invoke("OnStatus", new object[] {
                        StatusNotification});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginOnStatus(Status StatusNotification, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("OnStatus", new object[] {
                        StatusNotification}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndOnStatus(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void OnStatusAsync(Status StatusNotification) {
            this.OnStatusAsync(StatusNotification, null);
        }
        
        /// <remarks/>
        public void OnStatusAsync(Status StatusNotification, object userState) {
            if ((this.OnStatusOperationCompleted == null)) {
                this.OnStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnOnStatusOperationCompleted);
            }
            this.InvokeAsync("OnStatus", new object[] {
                        StatusNotification}, this.OnStatusOperationCompleted, userState);
        }
        
        private void OnOnStatusOperationCompleted(object arg) {
            if ((this.OnStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.OnStatusCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#OnEvent", OneWay=true, Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public void OnEvent([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] object EventNotification) {
            this.Invoke("OnEvent", new object[] {
                        EventNotification});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginOnEvent(object EventNotification, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("OnEvent", new object[] {
                        EventNotification}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndOnEvent(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void OnEventAsync(object EventNotification) {
            this.OnEventAsync(EventNotification, null);
        }
        
        /// <remarks/>
        public void OnEventAsync(object EventNotification, object userState) {
            if ((this.OnEventOperationCompleted == null)) {
                this.OnEventOperationCompleted = new System.Threading.SendOrPostCallback(this.OnOnEventOperationCompleted);
            }
            this.InvokeAsync("OnEvent", new object[] {
                        EventNotification}, this.OnEventOperationCompleted, userState);
        }
        
        private void OnOnEventOperationCompleted(object arg) {
            if ((this.OnEventCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.OnEventCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:#OnData", OneWay=true, Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public void OnData([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")] DataNotification DataNotification) {
            this.Invoke("OnData", new object[] {
                        DataNotification});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginOnData(DataNotification DataNotification, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("OnData", new object[] {
                        DataNotification}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndOnData(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void OnDataAsync(DataNotification DataNotification) {
            this.OnDataAsync(DataNotification, null);
        }
        
        /// <remarks/>
        public void OnDataAsync(DataNotification DataNotification, object userState) {
            if ((this.OnDataOperationCompleted == null)) {
                this.OnDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnOnDataOperationCompleted);
            }
            this.InvokeAsync("OnData", new object[] {
                        DataNotification}, this.OnDataOperationCompleted, userState);
        }
        
        private void OnOnDataOperationCompleted(object arg) {
            if ((this.OnDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.OnDataCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/", IsNullable=false)]
    public partial class RequestHeader : System.Web.Services.Protocols.SoapHeader {
        
        private string licenseKeyField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LicenseKey {
            get {
                return this.licenseKeyField;
            }
            set {
                this.licenseKeyField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
    public partial class WriteDisplayRequest {
        
        private string[] lineField;
        
        private DisplayModeEnum modeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Line", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] Line {
            get {
                return this.lineField;
            }
            set {
                this.lineField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DisplayModeEnum Mode {
            get {
                return this.modeField;
            }
            set {
                this.modeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
    public partial class SubscribeToDataRequest {
        
        private RunningTime startTimeField;
        
        private RunningTime runStartTimeField;
        
        private SignalSourceInfo signalSourceField;
        
        private SubscribeToDataRequestZeroInfo zeroInfoField;
        
        private string targetEndPointField;
        
        private string signalNameField;
        
        private string tag1Field;
        
        private string tag2Field;
        
        private uint totalTimeField;
        
        private bool totalTimeFieldSpecified;
        
        private string fileNameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RunningTime StartTime {
            get {
                return this.startTimeField;
            }
            set {
                this.startTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RunningTime RunStartTime {
            get {
                return this.runStartTimeField;
            }
            set {
                this.runStartTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SignalSourceInfo SignalSource {
            get {
                return this.signalSourceField;
            }
            set {
                this.signalSourceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SubscribeToDataRequestZeroInfo ZeroInfo {
            get {
                return this.zeroInfoField;
            }
            set {
                this.zeroInfoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="anyURI")]
        public string TargetEndPoint {
            get {
                return this.targetEndPointField;
            }
            set {
                this.targetEndPointField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SignalName {
            get {
                return this.signalNameField;
            }
            set {
                this.signalNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Tag1 {
            get {
                return this.tag1Field;
            }
            set {
                this.tag1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Tag2 {
            get {
                return this.tag2Field;
            }
            set {
                this.tag2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint TotalTime {
            get {
                return this.totalTimeField;
            }
            set {
                this.totalTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalTimeSpecified {
            get {
                return this.totalTimeFieldSpecified;
            }
            set {
                this.totalTimeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetClockResponse))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
    public partial class RunningTime {
        
        private uint secondsField;
        
        private uint microSecondsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint Seconds {
            get {
                return this.secondsField;
            }
            set {
                this.secondsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint MicroSeconds {
            get {
                return this.microSecondsField;
            }
            set {
                this.microSecondsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
    public partial class GetClockResponse : RunningTime {
        
        private System.DateTime clockTimeField;
        
        private bool clockTimeFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime ClockTime {
            get {
                return this.clockTimeField;
            }
            set {
                this.clockTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ClockTimeSpecified {
            get {
                return this.clockTimeFieldSpecified;
            }
            set {
                this.clockTimeFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
    public partial class SignalSourceInfo {
        
        private SignalSourceModuleID p0Field;
        
        private SignalSourceSubSystemID p1Field;
        
        private SignalSourceSignalID p2Field;
        
        private uint p3Field;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SignalSourceModuleID P0 {
            get {
                return this.p0Field;
            }
            set {
                this.p0Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SignalSourceSubSystemID P1 {
            get {
                return this.p1Field;
            }
            set {
                this.p1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SignalSourceSignalID P2 {
            get {
                return this.p2Field;
            }
            set {
                this.p2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint P3 {
            get {
                return this.p3Field;
            }
            set {
                this.p3Field = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
    public partial class SubscribeToDataRequestZeroInfo {
        
        private int[] zeroAtField;
        
        private bool zeroField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ZeroAt", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] ZeroAt {
            get {
                return this.zeroAtField;
            }
            set {
                this.zeroAtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Zero {
            get {
                return this.zeroField;
            }
            set {
                this.zeroField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
    public partial class ThermalZoneStatus {
        
        private double actualField;
        
        private ThermalZoneState stateField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Actual {
            get {
                return this.actualField;
            }
            set {
                this.actualField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ThermalZoneState State {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
    public partial class Status {
        
        private RunningTime dataTimeField;
        
        private RunningTime startTimeField;
        
        private RunningTime stopTimeField;
        
        private ThermalZoneStatus ovenField;
        
        private StatusInlet[] inletField;
        
        private StatusDetector[] detectorField;
        
        private ThermalZoneStatus[] thermalAuxField;
        
        private StatusAPC[] aPCField;
        
        private PCMStatus[] pCMField;
        
        private double[] columnFlowField;
        
        private OnOffState[] valveField;
        
        private ALSStatus aLSField;
        
        private CounterStatus[] counterField;
        
        private EventUnion[] eventsField;
        
        private ThermalZoneStatus valveBoxField;
        
        private System.DateTime timeStampField;
        
        private Readiness readinessField;
        
        private RunStateEnum runStateField;
        
        private uint cumulativeUptimeField;
        
        private uint cumulativeRunsField;
        
        private EventNotificationEnum failureStateField;
        
        private int failureCodeField;
        
        private bool hostReadyField;
        
        private bool externalReadyField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RunningTime DataTime {
            get {
                return this.dataTimeField;
            }
            set {
                this.dataTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RunningTime StartTime {
            get {
                return this.startTimeField;
            }
            set {
                this.startTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RunningTime StopTime {
            get {
                return this.stopTimeField;
            }
            set {
                this.stopTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ThermalZoneStatus Oven {
            get {
                return this.ovenField;
            }
            set {
                this.ovenField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Inlet", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public StatusInlet[] Inlet {
            get {
                return this.inletField;
            }
            set {
                this.inletField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Detector", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public StatusDetector[] Detector {
            get {
                return this.detectorField;
            }
            set {
                this.detectorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ThermalAux", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ThermalZoneStatus[] ThermalAux {
            get {
                return this.thermalAuxField;
            }
            set {
                this.thermalAuxField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("APC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public StatusAPC[] APC {
            get {
                return this.aPCField;
            }
            set {
                this.aPCField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("PCM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PCMStatus[] PCM {
            get {
                return this.pCMField;
            }
            set {
                this.pCMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ColumnFlow", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double[] ColumnFlow {
            get {
                return this.columnFlowField;
            }
            set {
                this.columnFlowField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Valve", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OnOffState[] Valve {
            get {
                return this.valveField;
            }
            set {
                this.valveField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ALSStatus ALS {
            get {
                return this.aLSField;
            }
            set {
                this.aLSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Counter", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CounterStatus[] Counter {
            get {
                return this.counterField;
            }
            set {
                this.counterField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Events", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EventUnion[] Events {
            get {
                return this.eventsField;
            }
            set {
                this.eventsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ThermalZoneStatus ValveBox {
            get {
                return this.valveBoxField;
            }
            set {
                this.valveBoxField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime TimeStamp {
            get {
                return this.timeStampField;
            }
            set {
                this.timeStampField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public Readiness Readiness {
            get {
                return this.readinessField;
            }
            set {
                this.readinessField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public RunStateEnum RunState {
            get {
                return this.runStateField;
            }
            set {
                this.runStateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint CumulativeUptime {
            get {
                return this.cumulativeUptimeField;
            }
            set {
                this.cumulativeUptimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint CumulativeRuns {
            get {
                return this.cumulativeRunsField;
            }
            set {
                this.cumulativeRunsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public EventNotificationEnum FailureState {
            get {
                return this.failureStateField;
            }
            set {
                this.failureStateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int FailureCode {
            get {
                return this.failureCodeField;
            }
            set {
                this.failureCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool HostReady {
            get {
                return this.hostReadyField;
            }
            set {
                this.hostReadyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ExternalReady {
            get {
                return this.externalReadyField;
            }
            set {
                this.externalReadyField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
    public partial class StatusInlet {
        
        private ThermalZoneStatus thermalField;
        
        private EPCInletStatus ePCField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ThermalZoneStatus Thermal {
            get {
                return this.thermalField;
            }
            set {
                this.thermalField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EPCInletStatus EPC {
            get {
                return this.ePCField;
            }
            set {
                this.ePCField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
    public partial class EPCInletStatus {
        
        private PneumaticState stateField;
        
        private double pressureActualField;
        
        private double flowActualField;
        
        private PneumaticState sP_StateField;
        
        private double sP_ActualField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public PneumaticState State {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PressureActual {
            get {
                return this.pressureActualField;
            }
            set {
                this.pressureActualField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double FlowActual {
            get {
                return this.flowActualField;
            }
            set {
                this.flowActualField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public PneumaticState SP_State {
            get {
                return this.sP_StateField;
            }
            set {
                this.sP_StateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SP_Actual {
            get {
                return this.sP_ActualField;
            }
            set {
                this.sP_ActualField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
    public partial class StatusDetector {
        
        private ThermalZoneStatus thermalField;
        
        private EPCDetectorStatus ePCField;
        
        private double outputField;
        
        private DetectorSignalStatusEnum signal1StateField;
        
        private bool signal1StateFieldSpecified;
        
        private DetectorSignalStatusEnum signal2StateField;
        
        private bool signal2StateFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ThermalZoneStatus Thermal {
            get {
                return this.thermalField;
            }
            set {
                this.thermalField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EPCDetectorStatus EPC {
            get {
                return this.ePCField;
            }
            set {
                this.ePCField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Output {
            get {
                return this.outputField;
            }
            set {
                this.outputField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DetectorSignalStatusEnum Signal1State {
            get {
                return this.signal1StateField;
            }
            set {
                this.signal1StateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Signal1StateSpecified {
            get {
                return this.signal1StateFieldSpecified;
            }
            set {
                this.signal1StateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DetectorSignalStatusEnum Signal2State {
            get {
                return this.signal2StateField;
            }
            set {
                this.signal2StateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Signal2StateSpecified {
            get {
                return this.signal2StateFieldSpecified;
            }
            set {
                this.signal2StateFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
    public partial class EPCDetectorStatus {
        
        private PneumaticState fuelField;
        
        private double fuel_ActualField;
        
        private PneumaticState utilityField;
        
        private double utility_ActualField;
        
        private PneumaticState makeupField;
        
        private double makeup_ActualField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public PneumaticState Fuel {
            get {
                return this.fuelField;
            }
            set {
                this.fuelField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fuel_Actual {
            get {
                return this.fuel_ActualField;
            }
            set {
                this.fuel_ActualField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public PneumaticState Utility {
            get {
                return this.utilityField;
            }
            set {
                this.utilityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Utility_Actual {
            get {
                return this.utility_ActualField;
            }
            set {
                this.utility_ActualField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public PneumaticState Makeup {
            get {
                return this.makeupField;
            }
            set {
                this.makeupField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Makeup_Actual {
            get {
                return this.makeup_ActualField;
            }
            set {
                this.makeup_ActualField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
    public partial class StatusAPC {
        
        private APCStatus[] channelField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Channel", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public APCStatus[] Channel {
            get {
                return this.channelField;
            }
            set {
                this.channelField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/")]
    public partial class APCStatus {
        
        private PneumaticState stateField;
        
        private double actualField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public PneumaticState State {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Actual {
            get {
                return this.actualField;
            }
            set {
                this.actualField = value;
            }
        }
    }
}
