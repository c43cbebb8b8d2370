// Stand-in for the completed-event argument classes of the vendor's generated web-service
// reference: one per asynchronous operation of the client proxy in 013, holding the results that
// ClientBase.InvokeAsync hands over; Result is the value the proxy's OnEnd... method returns.
namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice {
    public partial class AllowFwWebDownloadCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public AllowFwWebDownloadCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }
    }

    public partial class ExchangeNeedleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ExchangeNeedleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class GetCandidatesForNeedleExchangeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetCandidatesForNeedleExchangeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ReferenceType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ReferenceType[])(this.results[0]));
            }
        }
    }

    public partial class ReplacePlungerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ReplacePlungerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class GetValveDriveConfigurationFileNamesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetValveDriveConfigurationFileNamesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }

    public partial class GetValveDriveConfigurationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetValveDriveConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ValveDriveConfigurationType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ValveDriveConfigurationType)(this.results[0]));
            }
        }
    }

    public partial class GetAllValveDriveConfigurationsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetAllValveDriveConfigurationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ValveDriveConfigurationType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ValveDriveConfigurationType[])(this.results[0]));
            }
        }
    }

    public partial class GetEventMessagesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetEventMessagesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public EventMessageType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((EventMessageType[])(this.results[0]));
            }
        }
    }

    public partial class GetEventMessagesForClientCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetEventMessagesForClientCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public EventMessageType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((EventMessageType[])(this.results[0]));
            }
        }
    }

    public partial class GetEventMessageIdCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetEventMessageIdCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public long Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((long)(this.results[0]));
            }
        }
    }

    public partial class GetDataVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetDataVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public DataVersionType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((DataVersionType)(this.results[0]));
            }
        }
    }

    public partial class GetProtocolInformationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetProtocolInformationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }

    public partial class GetSystemInformationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetSystemInformationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public SystemInformationType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SystemInformationType)(this.results[0]));
            }
        }
    }

    public partial class GetMachineObjectByNameCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetMachineObjectByNameCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public MachineObjectType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MachineObjectType[])(this.results[0]));
            }
        }
    }

    public partial class GetMachineObjectByNamePathCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetMachineObjectByNamePathCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public MachineObjectType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MachineObjectType[])(this.results[0]));
            }
        }
    }

    public partial class GetMachineObjectPathCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetMachineObjectPathCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }

    public partial class GetMachineObjectCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetMachineObjectCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public MachineObjectType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MachineObjectType)(this.results[0]));
            }
        }
    }

    public partial class GetObstaclesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetObstaclesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public InaccessibleSpaceType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((InaccessibleSpaceType[])(this.results[0]));
            }
        }
    }

    public partial class CreateMachineObjectCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateMachineObjectCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public MachineObjectType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MachineObjectType)(this.results[0]));
            }
        }
    }

    public partial class CreateMachineObjectChildCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateMachineObjectChildCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public MachineObjectType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MachineObjectType)(this.results[0]));
            }
        }
    }

    public partial class CopyMachineObjectCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CopyMachineObjectCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public MachineObjectType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MachineObjectType)(this.results[0]));
            }
        }
    }

    public partial class CreateVialCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateVialCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ReferenceType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ReferenceType)(this.results[0]));
            }
        }
    }

    public partial class GetVolatileObjectCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetVolatileObjectCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public MachineObjectType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MachineObjectType)(this.results[0]));
            }
        }
    }

    public partial class GetMachineObjectsReferencesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetMachineObjectsReferencesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ReferenceType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ReferenceType[])(this.results[0]));
            }
        }
    }

    public partial class GetMatchingMachineObjectsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetMatchingMachineObjectsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ReferenceType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ReferenceType[])(this.results[0]));
            }
        }
    }

    public partial class GetMachineObjectsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetMachineObjectsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public MachineObjectType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MachineObjectType[])(this.results[0]));
            }
        }
    }

    public partial class HasMachineObjectsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public HasMachineObjectsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class GetMachineObjectsRecursiveCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetMachineObjectsRecursiveCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public MachineObjectType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MachineObjectType[])(this.results[0]));
            }
        }
    }

    public partial class GetMachineObjectsOfTypeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetMachineObjectsOfTypeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public MachineObjectType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MachineObjectType[])(this.results[0]));
            }
        }
    }

    public partial class GetMachineObjectTreeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetMachineObjectTreeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public MachineObjectTreeType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MachineObjectTreeType[])(this.results[0]));
            }
        }
    }

    public partial class GetMachineObjectDescriptionByInstanceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetMachineObjectDescriptionByInstanceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public MachineObjectDescriptionType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MachineObjectDescriptionType)(this.results[0]));
            }
        }
    }

    public partial class GetMachineObjectDescriptionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetMachineObjectDescriptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public MachineObjectDescriptionType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MachineObjectDescriptionType[])(this.results[0]));
            }
        }
    }

    public partial class GetSupportedMachineObjectChildrenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetSupportedMachineObjectChildrenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ReferenceType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ReferenceType[])(this.results[0]));
            }
        }
    }

    public partial class GetMachineObjectDescriptionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetMachineObjectDescriptionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public MachineObjectDescriptionType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MachineObjectDescriptionType)(this.results[0]));
            }
        }
    }

    public partial class GetCapabilityDescriptionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetCapabilityDescriptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public CapabilityDescriptionType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CapabilityDescriptionType[])(this.results[0]));
            }
        }
    }

    public partial class GetCapabilityDescriptionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetCapabilityDescriptionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public CapabilityDescriptionType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CapabilityDescriptionType)(this.results[0]));
            }
        }
    }

    public partial class GetActivityDescriptionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetActivityDescriptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ActivityDescriptionType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ActivityDescriptionType[])(this.results[0]));
            }
        }
    }

    public partial class GetActivityDescrtiptionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetActivityDescrtiptionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ActivityDescriptionType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ActivityDescriptionType)(this.results[0]));
            }
        }
    }

    public partial class GetUtilityActivitiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetUtilityActivitiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ActivityDescriptionType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ActivityDescriptionType[])(this.results[0]));
            }
        }
    }

    public partial class LockResourceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public LockResourceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class UnlockResourceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public UnlockResourceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class CanLockResourceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CanLockResourceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class KeepAliveCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public KeepAliveCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class CanOpenClientSessionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CanOpenClientSessionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class OpenClientSessionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public OpenClientSessionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public System.Guid Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Guid)(this.results[0]));
            }
        }
    }

    public partial class GetStateDescriptionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetStateDescriptionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public StateDescriptionType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((StateDescriptionType)(this.results[0]));
            }
        }
    }

    public partial class GetRunningActivitiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetRunningActivitiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ActivityType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ActivityType[])(this.results[0]));
            }
        }
    }

    public partial class GetPositionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetPositionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public double Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((double)(this.results[0]));
            }
        }
    }

    public partial class GetToolPositionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetToolPositionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vector Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Vector)(this.results[0]));
            }
        }
    }

    public partial class GetToolTipPositionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetToolTipPositionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vector Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Vector)(this.results[0]));
            }
        }
    }

    public partial class GetHeadPositionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetHeadPositionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vector Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Vector)(this.results[0]));
            }
        }
    }

    public partial class GetActivityEventsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetActivityEventsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ActivityEventDataType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ActivityEventDataType[])(this.results[0]));
            }
        }
    }

    public partial class GetSupportedStatusEndpointsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetSupportedStatusEndpointsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }

    public partial class AddDataLoggingSubscriptionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public AddDataLoggingSubscriptionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }
    }

    public partial class CheckAccessLevelsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CheckAccessLevelsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public AccessLevels Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AccessLevels)(this.results[0]));
            }
        }
    }

    public partial class GetStorageDeviceStateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetStorageDeviceStateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class GetDataLoggingUpdateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetDataLoggingUpdateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public StatusType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((StatusType)(this.results[0]));
            }
        }
    }

    public partial class GetIncompleteCompositesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetIncompleteCompositesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ReferenceType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ReferenceType[])(this.results[0]));
            }
        }
    }

    public partial class GetIncompleteDeviceFunctionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetIncompleteDeviceFunctionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }

    public partial class GetPalBusDevicesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetPalBusDevicesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public PalBusDeviceType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((PalBusDeviceType[])(this.results[0]));
            }
        }
    }

    public partial class GetPalBusDevicesWithIdentificationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetPalBusDevicesWithIdentificationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public DeviceDataWithIdendtification[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((DeviceDataWithIdendtification[])(this.results[0]));
            }
        }
    }

    public partial class GetCandidatesForDeviceFunctionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetCandidatesForDeviceFunctionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ReferenceType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ReferenceType[])(this.results[0]));
            }
        }
    }

    public partial class GetMissingDevicesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetMissingDevicesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ReferenceType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ReferenceType[])(this.results[0]));
            }
        }
    }

    public partial class GetCandidatesForMissingDeviceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetCandidatesForMissingDeviceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ReferenceType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ReferenceType[])(this.results[0]));
            }
        }
    }

    public partial class GetDateTimeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetDateTimeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public System.DateTime Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.DateTime)(this.results[0]));
            }
        }
    }

    public partial class GetSystemSettingsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetSystemSettingsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public SystemSettingsType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SystemSettingsType)(this.results[0]));
            }
        }
    }

    public partial class GetSupportedTimeZonesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetSupportedTimeZonesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }

    public partial class GetSupportedCulturesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetSupportedCulturesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }

    public partial class GetSupportedUICulturesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetSupportedUICulturesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }

    public partial class GetNumberOfChunksForBackupCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetNumberOfChunksForBackupCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }
    }

    public partial class GetBackupCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetBackupCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }

    public partial class IsBackupRunningCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public IsBackupRunningCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class GetBackupArchivesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetBackupArchivesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public BackupArchiveType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((BackupArchiveType[])(this.results[0]));
            }
        }
    }

    public partial class GetConfigurationsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetConfigurationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }

    public partial class TestRountripCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public TestRountripCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public float Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((float)(this.results[0]));
            }
        }
    }

    public partial class TestExpensiveOperationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public TestExpensiveOperationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public float Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((float)(this.results[0]));
            }
        }
    }

    public partial class ImportTemplatesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ImportTemplatesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public MachineObjectType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MachineObjectType[])(this.results[0]));
            }
        }
    }

    public partial class IsToolEepromAccessEnabledCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public IsToolEepromAccessEnabledCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class GetMachineObjectByGuidCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetMachineObjectByGuidCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public MachineObjectType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MachineObjectType)(this.results[0]));
            }
        }
    }

    public partial class CanRenameCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CanRenameCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class RenameMachineObjectCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public RenameMachineObjectCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class GetUnavailableToolsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetUnavailableToolsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ReferenceType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ReferenceType[])(this.results[0]));
            }
        }
    }

    public partial class GetSystemMessagesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetSystemMessagesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public SystemMessageType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SystemMessageType[])(this.results[0]));
            }
        }
    }

    public partial class GenerateObjectNameCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GenerateObjectNameCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class CreateActivitySessionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateActivitySessionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public uint Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((uint)(this.results[0]));
            }
        }
    }

    public partial class OpenSampleScopeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public OpenSampleScopeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public uint Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((uint)(this.results[0]));
            }
        }
    }

    public partial class ExecuteActivityAsyncCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ExecuteActivityAsyncCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ActivityResultType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ActivityResultType[])(this.results[0]));
            }
        }
    }

}
