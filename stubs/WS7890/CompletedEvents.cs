// Stand-in for the completion delegates and event-argument classes that the web-service proxy generator writes
// beside GCDevice.cs and GCEvent.cs (part 103); the GC's service description is not here. One pair per operation
// of GCDevice, with the result type of its synchronous form, and one delegate per one-way operation of GCEvent.
namespace Agilent.Analytical.WS7890.Client {

    public delegate void EchoCompletedEventHandler(object sender, EchoCompletedEventArgs e);

    public partial class EchoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal EchoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public delegate void GetClockCompletedEventHandler(object sender, GetClockCompletedEventArgs e);

    public partial class GetClockCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal GetClockCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public GetClockResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetClockResponse)(this.results[0]));
            }
        }
    }

    public delegate void GetConnectionContextCompletedEventHandler(object sender, GetConnectionContextCompletedEventArgs e);

    public partial class GetConnectionContextCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal GetConnectionContextCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public delegate void GetEffectiveConfigurationCompletedEventHandler(object sender, GetEffectiveConfigurationCompletedEventArgs e);

    public partial class GetEffectiveConfigurationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal GetEffectiveConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public GC_Configuration Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GC_Configuration)(this.results[0]));
            }
        }
    }

    public delegate void GetIDCompletedEventHandler(object sender, GetIDCompletedEventArgs e);

    public partial class GetIDCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal GetIDCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public InstrumentID Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((InstrumentID)(this.results[0]));
            }
        }
    }

    public delegate void GetMetadataCompletedEventHandler(object sender, GetMetadataCompletedEventArgs e);

    public partial class GetMetadataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal GetMetadataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Metadata Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Metadata)(this.results[0]));
            }
        }
    }

    public delegate void GetMethodCompletedEventHandler(object sender, GetMethodCompletedEventArgs e);

    public partial class GetMethodCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal GetMethodCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Method Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Method)(this.results[0]));
            }
        }
    }

    public delegate void GetUserConfigurationCompletedEventHandler(object sender, GetUserConfigurationCompletedEventArgs e);

    public partial class GetUserConfigurationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal GetUserConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public VariableConfiguration Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((VariableConfiguration)(this.results[0]));
            }
        }
    }

    public delegate void RebootCompletedEventHandler(object sender, RebootCompletedEventArgs e);

    public partial class RebootCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal RebootCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    public delegate void ReleaseLicenseCompletedEventHandler(object sender, ReleaseLicenseCompletedEventArgs e);

    public partial class ReleaseLicenseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal ReleaseLicenseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    public delegate void RequestLicenseCompletedEventHandler(object sender, RequestLicenseCompletedEventArgs e);

    public partial class RequestLicenseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal RequestLicenseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public RequestLicenseResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RequestLicenseResponse)(this.results[0]));
            }
        }
    }

    public delegate void ContinueInjectionCompletedEventHandler(object sender, ContinueInjectionCompletedEventArgs e);

    public partial class ContinueInjectionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal ContinueInjectionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    public delegate void SetClockCompletedEventHandler(object sender, SetClockCompletedEventArgs e);

    public partial class SetClockCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal SetClockCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    public delegate void SetMethodCompletedEventHandler(object sender, SetMethodCompletedEventArgs e);

    public partial class SetMethodCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal SetMethodCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    public delegate void SetUserConfigurationCompletedEventHandler(object sender, SetUserConfigurationCompletedEventArgs e);

    public partial class SetUserConfigurationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal SetUserConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    public delegate void PrepareCompletedEventHandler(object sender, PrepareCompletedEventArgs e);

    public partial class PrepareCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal PrepareCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    public delegate void StartCompletedEventHandler(object sender, StartCompletedEventArgs e);

    public partial class StartCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal StartCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    public delegate void StopCompletedEventHandler(object sender, StopCompletedEventArgs e);

    public partial class StopCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal StopCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    public delegate void SubscribeToDataCompletedEventHandler(object sender, SubscribeToDataCompletedEventArgs e);

    public partial class SubscribeToDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal SubscribeToDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    public delegate void SubscribeToEventsCompletedEventHandler(object sender, SubscribeToEventsCompletedEventArgs e);

    public partial class SubscribeToEventsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal SubscribeToEventsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }
    }

    public delegate void GetStatusCompletedEventHandler(object sender, GetStatusCompletedEventArgs e);

    public partial class GetStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal GetStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Status Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Status)(this.results[0]));
            }
        }
    }

    public delegate void WriteDisplayCompletedEventHandler(object sender, WriteDisplayCompletedEventArgs e);

    public partial class WriteDisplayCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal WriteDisplayCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    public delegate void SetKeyboardLockCompletedEventHandler(object sender, SetKeyboardLockCompletedEventArgs e);

    public partial class SetKeyboardLockCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal SetKeyboardLockCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    public delegate void SetNetworkHostNameCompletedEventHandler(object sender, SetNetworkHostNameCompletedEventArgs e);

    public partial class SetNetworkHostNameCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal SetNetworkHostNameCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    public delegate void SetValveStatusCompletedEventHandler(object sender, SetValveStatusCompletedEventArgs e);

    public partial class SetValveStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal SetValveStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    public delegate void GetLogCompletedEventHandler(object sender, GetLogCompletedEventArgs e);

    public partial class GetLogCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal GetLogCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public GetLogResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetLogResponse)(this.results[0]));
            }
        }
    }

    public delegate void SetHostReadinessCompletedEventHandler(object sender, SetHostReadinessCompletedEventArgs e);

    public partial class SetHostReadinessCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal SetHostReadinessCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    public delegate void ReadDisplayCompletedEventHandler(object sender, ReadDisplayCompletedEventArgs e);

    public partial class ReadDisplayCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal ReadDisplayCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public ReadDisplayResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ReadDisplayResponse)(this.results[0]));
            }
        }
    }

    public delegate void PrepareSamplesCompletedEventHandler(object sender, PrepareSamplesCompletedEventArgs e);

    public partial class PrepareSamplesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal PrepareSamplesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    public delegate void AlsAbortCompletedEventHandler(object sender, AlsAbortCompletedEventArgs e);

    public partial class AlsAbortCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal AlsAbortCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    public delegate void GetWSDLVersionCompletedEventHandler(object sender, GetWSDLVersionCompletedEventArgs e);

    public partial class GetWSDLVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal GetWSDLVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public delegate void GetCPFLabelCompletedEventHandler(object sender, GetCPFLabelCompletedEventArgs e);

    public partial class GetCPFLabelCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal GetCPFLabelCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public GetCPFLabelResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetCPFLabelResponse)(this.results[0]));
            }
        }
    }

    public delegate void AlsPrepFrontCompletedEventHandler(object sender, AlsPrepFrontCompletedEventArgs e);

    public partial class AlsPrepFrontCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal AlsPrepFrontCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    public delegate void AlsPrepBackCompletedEventHandler(object sender, AlsPrepBackCompletedEventArgs e);

    public partial class AlsPrepBackCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal AlsPrepBackCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    public delegate void AlsPrepTrayCompletedEventHandler(object sender, AlsPrepTrayCompletedEventArgs e);

    public partial class AlsPrepTrayCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal AlsPrepTrayCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    public delegate void AlsStopCompletedEventHandler(object sender, AlsStopCompletedEventArgs e);

    public partial class AlsStopCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal AlsStopCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    public delegate void OnStatusCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    public delegate void OnEventCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    public delegate void OnDataCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

}
