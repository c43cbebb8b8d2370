// Stand-in for the message contracts of the vendor's generated web-service reference
// (Reference.cs of PalPlusWebservice; only ActivityEventDataType survived in 013). Written from the
// client proxy in 013 (PalPlusMachineWebserviceSoapClient*.cs): each request carries the fields the
// proxy sets, each response the fields it reads. Compiled into Telbezo.Palplus.PalPlusApi (013),
// whose internal service contract uses them.
namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice {
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetIncompleteComposites", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetIncompleteCompositesRequest {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetIncompleteCompositesResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetIncompleteCompositesResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ReferenceType[] GetIncompleteCompositesResult;

        public GetIncompleteCompositesResponse() {
        }

        public GetIncompleteCompositesResponse(ReferenceType[] GetIncompleteCompositesResult) {
            this.GetIncompleteCompositesResult = GetIncompleteCompositesResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetPalBusDevices", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetPalBusDevicesRequest {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetPalBusDevicesResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetPalBusDevicesResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public PalBusDeviceType[] GetPalBusDevicesResult;

        public GetPalBusDevicesResponse() {
        }

        public GetPalBusDevicesResponse(PalBusDeviceType[] GetPalBusDevicesResult) {
            this.GetPalBusDevicesResult = GetPalBusDevicesResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetPalBusDevicesWithIdentification", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetPalBusDevicesWithIdentificationRequest {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetPalBusDevicesWithIdentificationResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetPalBusDevicesWithIdentificationResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public DeviceDataWithIdendtification[] GetPalBusDevicesWithIdentificationResult;

        public GetPalBusDevicesWithIdentificationResponse() {
        }

        public GetPalBusDevicesWithIdentificationResponse(DeviceDataWithIdendtification[] GetPalBusDevicesWithIdentificationResult) {
            this.GetPalBusDevicesWithIdentificationResult = GetPalBusDevicesWithIdentificationResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCandidatesForDeviceFunction", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetCandidatesForDeviceFunctionRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ReferenceType composite;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=1)]
        public string deviceFunction;

        public GetCandidatesForDeviceFunctionRequest() {
        }

        public GetCandidatesForDeviceFunctionRequest(ReferenceType composite, string deviceFunction) {
            this.composite = composite;
            this.deviceFunction = deviceFunction;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCandidatesForDeviceFunctionResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetCandidatesForDeviceFunctionResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ReferenceType[] GetCandidatesForDeviceFunctionResult;

        public GetCandidatesForDeviceFunctionResponse() {
        }

        public GetCandidatesForDeviceFunctionResponse(ReferenceType[] GetCandidatesForDeviceFunctionResult) {
            this.GetCandidatesForDeviceFunctionResult = GetCandidatesForDeviceFunctionResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMissingDevices", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetMissingDevicesRequest {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMissingDevicesResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetMissingDevicesResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ReferenceType[] GetMissingDevicesResult;

        public GetMissingDevicesResponse() {
        }

        public GetMissingDevicesResponse(ReferenceType[] GetMissingDevicesResult) {
            this.GetMissingDevicesResult = GetMissingDevicesResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCandidatesForMissingDevice", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetCandidatesForMissingDeviceRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ReferenceType missingDevice;

        public GetCandidatesForMissingDeviceRequest() {
        }

        public GetCandidatesForMissingDeviceRequest(ReferenceType missingDevice) {
            this.missingDevice = missingDevice;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCandidatesForMissingDeviceResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetCandidatesForMissingDeviceResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ReferenceType[] GetCandidatesForMissingDeviceResult;

        public GetCandidatesForMissingDeviceResponse() {
        }

        public GetCandidatesForMissingDeviceResponse(ReferenceType[] GetCandidatesForMissingDeviceResult) {
            this.GetCandidatesForMissingDeviceResult = GetCandidatesForMissingDeviceResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetBackup", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetBackupRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public System.Guid clientId;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=1)]
        public string backupFilePath;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=2)]
        public int requestedChunk;

        public GetBackupRequest() {
        }

        public GetBackupRequest(System.Guid clientId, string backupFilePath, int requestedChunk) {
            this.clientId = clientId;
            this.backupFilePath = backupFilePath;
            this.requestedChunk = requestedChunk;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetBackupResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetBackupResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public byte[] GetBackupResult;

        public GetBackupResponse() {
        }

        public GetBackupResponse(byte[] GetBackupResult) {
            this.GetBackupResult = GetBackupResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetBackupArchives", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetBackupArchivesRequest {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetBackupArchivesResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetBackupArchivesResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public BackupArchiveType[] GetBackupArchivesResult;

        public GetBackupArchivesResponse() {
        }

        public GetBackupArchivesResponse(BackupArchiveType[] GetBackupArchivesResult) {
            this.GetBackupArchivesResult = GetBackupArchivesResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="TestRoundtrip", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class TestRoundtrip {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public float input1;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=1)]
        public float input2;

        public TestRoundtrip() {
        }

        public TestRoundtrip(float input1, float input2) {
            this.input1 = input1;
            this.input2 = input2;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="TestRoundtripResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class TestRoundtrip1 {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public float TestRoundtripResult;

        public TestRoundtrip1() {
        }

        public TestRoundtrip1(float TestRoundtripResult) {
            this.TestRoundtripResult = TestRoundtripResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ImportTemplates", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class ImportTemplatesRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public string pathToTemplateDirectory;

        public ImportTemplatesRequest() {
        }

        public ImportTemplatesRequest(string pathToTemplateDirectory) {
            this.pathToTemplateDirectory = pathToTemplateDirectory;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ImportTemplatesResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class ImportTemplatesResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public MachineObjectType[] ImportTemplatesResult;

        public ImportTemplatesResponse() {
        }

        public ImportTemplatesResponse(MachineObjectType[] ImportTemplatesResult) {
            this.ImportTemplatesResult = ImportTemplatesResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="Teach", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class TeachRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public RobotResources robotResource;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=1)]
        public ReferenceType machineObjectReference;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=2)]
        public Vector[] teachPoints;

        public TeachRequest() {
        }

        public TeachRequest(RobotResources robotResource, ReferenceType machineObjectReference, Vector[] teachPoints) {
            this.robotResource = robotResource;
            this.machineObjectReference = machineObjectReference;
            this.teachPoints = teachPoints;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="TeachResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class TeachResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUnavailableTools", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetUnavailableToolsRequest {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUnavailableToolsResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetUnavailableToolsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ReferenceType[] GetUnavailableToolsResult;

        public GetUnavailableToolsResponse() {
        }

        public GetUnavailableToolsResponse(ReferenceType[] GetUnavailableToolsResult) {
            this.GetUnavailableToolsResult = GetUnavailableToolsResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCandidatesForNeedleExchange", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetCandidatesForNeedleExchangeRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public System.Guid toolId;

        public GetCandidatesForNeedleExchangeRequest() {
        }

        public GetCandidatesForNeedleExchangeRequest(System.Guid toolId) {
            this.toolId = toolId;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCandidatesForNeedleExchangeResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetCandidatesForNeedleExchangeResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ReferenceType[] GetCandidatesForNeedleExchangeResult;

        public GetCandidatesForNeedleExchangeResponse() {
        }

        public GetCandidatesForNeedleExchangeResponse(ReferenceType[] GetCandidatesForNeedleExchangeResult) {
            this.GetCandidatesForNeedleExchangeResult = GetCandidatesForNeedleExchangeResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetEventMessages", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetEventMessagesRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public long currentId;

        public GetEventMessagesRequest() {
        }

        public GetEventMessagesRequest(long currentId) {
            this.currentId = currentId;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetEventMessagesResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetEventMessagesResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public EventMessageType[] GetEventMessagesResult;

        public GetEventMessagesResponse() {
        }

        public GetEventMessagesResponse(EventMessageType[] GetEventMessagesResult) {
            this.GetEventMessagesResult = GetEventMessagesResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetEventMessagesForClient", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetEventMessagesForClientRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public System.Guid clientId;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=1)]
        public long currentId;

        public GetEventMessagesForClientRequest() {
        }

        public GetEventMessagesForClientRequest(System.Guid clientId, long currentId) {
            this.clientId = clientId;
            this.currentId = currentId;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetEventMessagesForClientResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetEventMessagesForClientResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public EventMessageType[] GetEventMessagesForClientResult;

        public GetEventMessagesForClientResponse() {
        }

        public GetEventMessagesForClientResponse(EventMessageType[] GetEventMessagesForClientResult) {
            this.GetEventMessagesForClientResult = GetEventMessagesForClientResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMachineObjectByName", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetMachineObjectByNameRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public string name;

        public GetMachineObjectByNameRequest() {
        }

        public GetMachineObjectByNameRequest(string name) {
            this.name = name;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMachineObjectByNameResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetMachineObjectByNameResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public MachineObjectType[] GetMachineObjectByNameResult;

        public GetMachineObjectByNameResponse() {
        }

        public GetMachineObjectByNameResponse(MachineObjectType[] GetMachineObjectByNameResult) {
            this.GetMachineObjectByNameResult = GetMachineObjectByNameResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMachineObjectByNamePath", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetMachineObjectByNamePathRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public string[] pathNames;

        public GetMachineObjectByNamePathRequest() {
        }

        public GetMachineObjectByNamePathRequest(string[] pathNames) {
            this.pathNames = pathNames;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMachineObjectByNamePathResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetMachineObjectByNamePathResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public MachineObjectType[] GetMachineObjectByNamePathResult;

        public GetMachineObjectByNamePathResponse() {
        }

        public GetMachineObjectByNamePathResponse(MachineObjectType[] GetMachineObjectByNamePathResult) {
            this.GetMachineObjectByNamePathResult = GetMachineObjectByNamePathResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetObstacles", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetObstaclesRequest {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetObstaclesResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetObstaclesResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public InaccessibleSpaceType[] GetObstaclesResult;

        public GetObstaclesResponse() {
        }

        public GetObstaclesResponse(InaccessibleSpaceType[] GetObstaclesResult) {
            this.GetObstaclesResult = GetObstaclesResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="RegisterVolatileObject", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class RegisterVolatileObject {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ReferenceType target;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=1)]
        public int index;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=2)]
        public uint sampleScopeId;

        public RegisterVolatileObject() {
        }

        public RegisterVolatileObject(ReferenceType target, int index, uint sampleScopeId) {
            this.target = target;
            this.index = index;
            this.sampleScopeId = sampleScopeId;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="RegisterVolatileObjectResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class RegisterVolatileObject1 {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ReferenceType RegisterVolatileObjectResult;

        public RegisterVolatileObject1() {
        }

        public RegisterVolatileObject1(ReferenceType RegisterVolatileObjectResult) {
            this.RegisterVolatileObjectResult = RegisterVolatileObjectResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMachineObjectsReferences", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetMachineObjectsReferencesRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ReferenceType reference;

        public GetMachineObjectsReferencesRequest() {
        }

        public GetMachineObjectsReferencesRequest(ReferenceType reference) {
            this.reference = reference;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMachineObjectsReferencesResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetMachineObjectsReferencesResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ReferenceType[] GetMachineObjectsReferencesResult;

        public GetMachineObjectsReferencesResponse() {
        }

        public GetMachineObjectsReferencesResponse(ReferenceType[] GetMachineObjectsReferencesResult) {
            this.GetMachineObjectsReferencesResult = GetMachineObjectsReferencesResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMatchingMachineObjects", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetMatchingMachineObjectsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ReferenceType objectReference;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=1)]
        public string parameterName;

        public GetMatchingMachineObjectsRequest() {
        }

        public GetMatchingMachineObjectsRequest(ReferenceType objectReference, string parameterName) {
            this.objectReference = objectReference;
            this.parameterName = parameterName;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMatchingMachineObjectsResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetMatchingMachineObjectsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ReferenceType[] GetMatchingMachineObjectsResult;

        public GetMatchingMachineObjectsResponse() {
        }

        public GetMatchingMachineObjectsResponse(ReferenceType[] GetMatchingMachineObjectsResult) {
            this.GetMatchingMachineObjectsResult = GetMatchingMachineObjectsResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMachineObjects", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetMachineObjectsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ParameterFragment parameterFragment;

        public GetMachineObjectsRequest() {
        }

        public GetMachineObjectsRequest(ParameterFragment parameterFragment) {
            this.parameterFragment = parameterFragment;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMachineObjectsResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetMachineObjectsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public MachineObjectType[] GetMachineObjectsResult;

        public GetMachineObjectsResponse() {
        }

        public GetMachineObjectsResponse(MachineObjectType[] GetMachineObjectsResult) {
            this.GetMachineObjectsResult = GetMachineObjectsResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMachineObjectsRecursive", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetMachineObjectsRecursiveRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ParameterFragment parameterFragment;

        public GetMachineObjectsRecursiveRequest() {
        }

        public GetMachineObjectsRecursiveRequest(ParameterFragment parameterFragment) {
            this.parameterFragment = parameterFragment;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMachineObjectsRecursiveResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetMachineObjectsRecursiveResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public MachineObjectType[] GetMachineObjectsRecursiveResult;

        public GetMachineObjectsRecursiveResponse() {
        }

        public GetMachineObjectsRecursiveResponse(MachineObjectType[] GetMachineObjectsRecursiveResult) {
            this.GetMachineObjectsRecursiveResult = GetMachineObjectsRecursiveResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMachineObjectsOfType", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetMachineObjectsOfTypeRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ReferenceType reference;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=1)]
        public ParameterFragment parameterFragment;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=2)]
        public bool recurse;

        public GetMachineObjectsOfTypeRequest() {
        }

        public GetMachineObjectsOfTypeRequest(ReferenceType reference, ParameterFragment parameterFragment, bool recurse) {
            this.reference = reference;
            this.parameterFragment = parameterFragment;
            this.recurse = recurse;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMachineObjectsOfTypeResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetMachineObjectsOfTypeResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public MachineObjectType[] GetMachineObjectsOfTypeResult;

        public GetMachineObjectsOfTypeResponse() {
        }

        public GetMachineObjectsOfTypeResponse(MachineObjectType[] GetMachineObjectsOfTypeResult) {
            this.GetMachineObjectsOfTypeResult = GetMachineObjectsOfTypeResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMachineObjectTree", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetMachineObjectTreeRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ReferenceType machineObject;

        public GetMachineObjectTreeRequest() {
        }

        public GetMachineObjectTreeRequest(ReferenceType machineObject) {
            this.machineObject = machineObject;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMachineObjectTreeResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetMachineObjectTreeResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public MachineObjectTreeType[] GetMachineObjectTreeResult;

        public GetMachineObjectTreeResponse() {
        }

        public GetMachineObjectTreeResponse(MachineObjectTreeType[] GetMachineObjectTreeResult) {
            this.GetMachineObjectTreeResult = GetMachineObjectTreeResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMachineObjectDescriptions", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetMachineObjectDescriptionsRequest {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMachineObjectDescriptionsResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetMachineObjectDescriptionsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public MachineObjectDescriptionType[] GetMachineObjectDescriptionsResult;

        public GetMachineObjectDescriptionsResponse() {
        }

        public GetMachineObjectDescriptionsResponse(MachineObjectDescriptionType[] GetMachineObjectDescriptionsResult) {
            this.GetMachineObjectDescriptionsResult = GetMachineObjectDescriptionsResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSupportedMachineObjectChildren", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetSupportedMachineObjectChildrenRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ReferenceType reference;

        public GetSupportedMachineObjectChildrenRequest() {
        }

        public GetSupportedMachineObjectChildrenRequest(ReferenceType reference) {
            this.reference = reference;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSupportedMachineObjectChildrenResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetSupportedMachineObjectChildrenResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ReferenceType[] GetSupportedMachineObjectChildrenResult;

        public GetSupportedMachineObjectChildrenResponse() {
        }

        public GetSupportedMachineObjectChildrenResponse(ReferenceType[] GetSupportedMachineObjectChildrenResult) {
            this.GetSupportedMachineObjectChildrenResult = GetSupportedMachineObjectChildrenResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCapabilityDescriptions", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetCapabilityDescriptionsRequest {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCapabilityDescriptionsResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetCapabilityDescriptionsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public CapabilityDescriptionType[] GetCapabilityDescriptionsResult;

        public GetCapabilityDescriptionsResponse() {
        }

        public GetCapabilityDescriptionsResponse(CapabilityDescriptionType[] GetCapabilityDescriptionsResult) {
            this.GetCapabilityDescriptionsResult = GetCapabilityDescriptionsResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetActivityDescriptions", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetActivityDescriptionsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public bool includeUnavailable;

        public GetActivityDescriptionsRequest() {
        }

        public GetActivityDescriptionsRequest(bool includeUnavailable) {
            this.includeUnavailable = includeUnavailable;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetActivityDescriptionsResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetActivityDescriptionsResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ActivityDescriptionType[] GetActivityDescriptionsResult;

        public GetActivityDescriptionsResponse() {
        }

        public GetActivityDescriptionsResponse(ActivityDescriptionType[] GetActivityDescriptionsResult) {
            this.GetActivityDescriptionsResult = GetActivityDescriptionsResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetActivityDescription", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetActivityDescription {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public string activityName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=1)]
        public bool includeUnavailable;

        public GetActivityDescription() {
        }

        public GetActivityDescription(string activityName, bool includeUnavailable) {
            this.activityName = activityName;
            this.includeUnavailable = includeUnavailable;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetActivityDescriptionResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetActivityDescription1 {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ActivityDescriptionType GetActivityDescriptionResult;

        public GetActivityDescription1() {
        }

        public GetActivityDescription1(ActivityDescriptionType GetActivityDescriptionResult) {
            this.GetActivityDescriptionResult = GetActivityDescriptionResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUtilityActivities", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetUtilityActivitiesRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public string descriptionName;

        public GetUtilityActivitiesRequest() {
        }

        public GetUtilityActivitiesRequest(string descriptionName) {
            this.descriptionName = descriptionName;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUtilityActivitiesResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetUtilityActivitiesResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ActivityDescriptionType[] GetUtilityActivitiesResult;

        public GetUtilityActivitiesResponse() {
        }

        public GetUtilityActivitiesResponse(ActivityDescriptionType[] GetUtilityActivitiesResult) {
            this.GetUtilityActivitiesResult = GetUtilityActivitiesResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetActivityExecutionMode", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class SetActivityExecutionMode {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public System.Guid clientId;

        public SetActivityExecutionMode() {
        }

        public SetActivityExecutionMode(System.Guid clientId) {
            this.clientId = clientId;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetActivityExecutionModeResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class SetActivityExecutionMode1 {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetRunningActivities", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetRunningActivitiesRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public RobotResources resource;

        public GetRunningActivitiesRequest() {
        }

        public GetRunningActivitiesRequest(RobotResources resource) {
            this.resource = resource;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetRunningActivitiesResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetRunningActivitiesResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ActivityType[] GetRunningActivitiesResult;

        public GetRunningActivitiesResponse() {
        }

        public GetRunningActivitiesResponse(ActivityType[] GetRunningActivitiesResult) {
            this.GetRunningActivitiesResult = GetRunningActivitiesResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetOperationSetupMode", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class SetOperationSetupMode {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public System.Guid clientId;

        public SetOperationSetupMode() {
        }

        public SetOperationSetupMode(System.Guid clientId) {
            this.clientId = clientId;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetOperationSetupModeResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class SetOperationSetupMode1 {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSystemMessages", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetSystemMessagesRequest {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSystemMessagesResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class GetSystemMessagesResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public SystemMessageType[] GetSystemMessagesResult;

        public GetSystemMessagesResponse() {
        }

        public GetSystemMessagesResponse(SystemMessageType[] GetSystemMessagesResult) {
            this.GetSystemMessagesResult = GetSystemMessagesResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ExecuteActivityAsync", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class ExecuteActivityAsyncRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public AsyncActivityExecutionDataType transferObject;

        public ExecuteActivityAsyncRequest() {
        }

        public ExecuteActivityAsyncRequest(AsyncActivityExecutionDataType transferObject) {
            this.transferObject = transferObject;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ExecuteActivityAsyncResponse", WrapperNamespace="http://telbezo.ch/pal3/api/v1/", IsWrapped=true)]
    public partial class ExecuteActivityAsyncResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://telbezo.ch/pal3/api/v1/", Order=0)]
        public ActivityResultType[] ExecuteActivityAsyncResult;

        public ExecuteActivityAsyncResponse() {
        }

        public ExecuteActivityAsyncResponse(ActivityResultType[] ExecuteActivityAsyncResult) {
            this.ExecuteActivityAsyncResult = ExecuteActivityAsyncResult;
        }
    }

}
