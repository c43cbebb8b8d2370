namespace Telbezo.Palplus.PalPlusApi
{
    using System;
    using System.Collections.Generic;
    using Telbezo.Palplus.Base;
    using Telbezo.Palplus.Base.Mathematics;
    using Telbezo.Palplus.Base.ParameterFramework;
    using Telbezo.Palplus.Base.Session;
    using Telbezo.Palplus.Base.Units;
    
    
    /// <summary>
    ///Machine Data Service. Read and modify MachineObjects on the device.
    ///</summary>
    public interface IMachineDataService : IService
    {
        
        /// <summary>
        ///Event called when a MachineObject changed.
        ///</summary>
        event System.EventHandler<MachineObjectEventArgs> MachineObjectChanged;

        event System.EventHandler<ActivityEventArgs> ActivityChanged;

        /// <summary>
        ///Returns meta information about the machine.
        ///</summary>
        ///<returns>
        ///System information
        ///</returns>
        ISystemInformation GetSystemInformation();
        
        /// <summary>
        ///Determines if the reference is uses for a MachineObject.
        ///</summary>
        ///<param name="reference">
        ///The MachineObjectReference to test
        ///</param>
        ///<returns>
        ///true if reference belongs to a MachineObject
        ///</returns>
        bool HasMachineObject(MachineObjectReference reference);
        
        /// <summary>
        ///Returns a collection of matching MachineObjects.
        ///</summary>
        ///<param name="name">
        ///Name of the MachineObject to filter the collection with
        ///</param>
        ///<returns>
        ///A collection of MachineObjects with matching name
        ///</returns>
        System.Collections.Generic.IEnumerable<IMachineObjectData> GetMachineObjectByName(string name);

        /// <summary>
        ///Returns a collection of matching MachineObjects.
        ///</summary>
        ///<param name="pathNames">
        ///Path of the MachineObject to filter the collection with
        ///</param>
        ///<returns>
        ///A collection of MachineObjects with matching name and path
        ///</returns>
        System.Collections.Generic.IEnumerable<IMachineObjectData> GetMachineObjectByName(System.Collections.Generic.IEnumerable<string> pathNames);

        System.Collections.Generic.IEnumerable<string> GetMachineObjectPath(Telbezo.Palplus.Base.MachineObjectReference reference);
        
        /// <summary>
        ///Returns a MachineObjectData with filtered ParameterDescriptionData.
        ///</summary>
        ///<param name="objectReference">
        ///Specifies which MachineObject to return
        ///</param>
        ///<param name="avoidCache">
        ///Query MachineObject from devide
        ///</param>
        ///<param name="parameterFragment">
        ///Any set bit will cause the corresponding ParameterDescriptionData to be returned.
        ///</param>
        ///<returns>
        ///a filtered MachineObjectData with required fragment of invocation
        ///</returns>
        IMachineObjectData GetMachineObject(MachineObjectReference objectReference, ParameterFragment parameterFragment, bool avoidCache);

        /// <summary>
        ///Returns a MachineObjectData with filtered ParameterDescriptionData.
        ///</summary>
        ///<param name="objectReference">
        ///Specifies which MachineObject to return
        ///</param>
        ///<param name="parameterFragment">
        ///Any set bit will cause the corresponding ParameterDescriptionData to be returned.
        ///</param>
        ///<returns>
        ///a filtered MachineObjectData with required fragment of invocation
        ///</returns>
        IMachineObjectData GetMachineObject(MachineObjectReference objectReference, ParameterFragment parameterFragment);

        IMachineObjectData GetMachineObject(System.Guid objectId, ParameterFragment parameterFragment);

        /// <summary>
        ///Returns a MachineObjectData with filtered ParameterDescriptionData.
        ///</summary>
        ///<param name="objectReference">
        ///Specifies which MachineObject to return
        ///</param>
        ///<returns>
        ///a MachineObjectData with all parameters
        ///</returns>
        IMachineObjectData GetMachineObject(MachineObjectReference objectReference);

        /// <summary>
        ///Returns a MachineObjectData with filtered ParameterDescriptionData.
        ///</summary>
        ///<param name="childObject">
        ///Specifies the child object to return the parent for.
        ///</param>
        ///<param name="parameterFragment">
        ///Any set bit will cause the corresponding ParameterDescriptionData to be returned.
        ///</param>
        ///<returns>
        ///a filtered MachineObjectData with required fragment of invocation
        ///</returns>
        IMachineObjectData GetMachineObjectParent(IMachineObjectData childObject, ParameterFragment parameterFragment);
        
        /// <summary>
        ///Saves the MachineObject on device.
        ///</summary>
        ///<example>
        ///<![CDATA[
        /// 
        /// using Telbezo.Palplus.PalPlusApi;
        /// using Telbezo.Palplus.PalPlusApi.Resources;
        ///
        /// static class Sample
        /// {
        ///     static void SaveMachineObject(IMachineDataService dataService)
        ///     {
        ///         // Get existing MachineObject
        ///         MachineObjectReference reference = 
        ///             new MachineObjectReference(MachineObjectType.Labware, "MyPlate");
        ///         IMachineObjectData data = dataService.GetMachineObject(reference);
        ///
        ///         // Change parameter
        ///         data[LabwareParameters.SizeParameter.ParameterName] = Vector.Zero;
        ///
        ///         // Persist changes
        ///         dataService.SaveMachineObject(data);
        ///     }
        /// }
        ///
        ///]]>
        ///</example>
        ///<param name="machineObjectData">
        ///MachineObject to save
        ///</param>
        void SaveMachineObject(IMachineObjectData machineObjectData);
        
        /// <summary>
        ///Called after AppliCare teaching.
        ///</summary>
        ///<param name="teachingReference">
        ///Reference position.
        ///</param>
        void SetTeachingReference(Vector teachingReference);
        
        /// <summary>
        ///Called after AppliCare tool calibration
        ///</summary>
        ///<param name="robotResource">
        ///RobotResource to calibrate
        ///</param>
        ///<param name="calibration">
        ///Measured offset
        ///</param>
        ///<param name="referencePointId">
        ///Identification of a reference point (head mount flag) to calibrate the tool
        ///</param>
        ///<param name="machineObjectReference">
        ///MachineObjectReference of the tool.
        ///</param>
        void SetToolCalibration(RobotResources robotResource, MachineObjectReference machineObjectReference, Vector calibration, int referencePointId);

        /// <summary>
        /// Executes a custom tool teaching adapter action
        /// </summary>
        /// <param name="machineObjectReference">The tool that controls the teaching adapter</param>
        /// <param name="action">The action to be executed</param>
        void ExecuteToolTeachingAdapterAction(MachineObjectReference machineObjectReference, ToolTeachingAdapterAction action);

        /// <summary>
        /// Performs teaching on a certain robot resource
        /// </summary>
        /// <param name="robotResource">The resource to teach</param>
        /// <param name="machineObjectReference">The tool to use for teaching</param>
        /// <param name="teachPoints">The points where the tool has to teach the resource to.
        /// At avleast 3 teachpoints must be provided, while the teaching points must not be equal or to closeto eachother (+- 0.001 mm)</param>
        void Teach(RobotResources robotResource, MachineObjectReference machineObjectReference, IEnumerable<Vector> teachPoints);

        void PersistMachineConfiguration();

        /// <summary>
        /// Creates a new MachineObject. Write the MachineObject to device with Save method of ObjectState is create.
        /// </summary>
        /// <param name="machineObject"></param>
        /// <returns></returns>
        IMachineObjectData CreateMachineObject(MachineObjectReference machineObject);

        IMachineObjectData CreateMachineObject(MachineObjectReference machineObject, MachineObjectReference machineObjectParent);

        IMachineObjectData CreateMachineObject(MachineObjectReference machineObject, MachineObjectReference machineObjectParent, System.Nullable<System.Guid> newObjectId);

        IMachineObjectData CopyMachineObject(MachineObjectReference machineObjectSource, MachineObjectReference machineObjectTarget);

        /// <summary>
        /// Creates a vial on the target stack and returns a reference to a volatile <see cref="IMachineObjectData">machine object</see> of the vial.
        /// Creation of volatile objects through this method requires the <see cref="IActivitySession">activity session</see> the object is being 
        /// used with during construction of the activity to ensure the object is deleted when the activity session is closed.
        /// </summary>
        /// <param name="target"><see cref="MachineObjectReference">Reference</see> of the target <see cref="Stack">Stack</see>.</param>
        /// <param name="index">The index position where the vial should be created. The bottom position is <c>0</c>.</param>
        /// <param name="sampleScopeId">The numeric id of the <see cref="IActivitySession"/>.</param>
        /// <returns>The machine object reference of the newly created vial.</returns>
        [Obsolete("Use IActivitySession instead")]
        MachineObjectReference CreateVial(MachineObjectReference target, int index, uint sampleScopeId);

        IMachineObjectData GetVolatileObject(MachineObjectReference machineObjectReference, uint sampleScopeId);

        IMachineObjectData GetVolatileObject(MachineObjectReference machineObjectReference, ParameterFragment parameterFragment, uint sampleScopeId);

        void DeleteMachineObject(MachineObjectReference reference);

        IEnumerable<IMachineObjectData> GetMachineObjects();

        IEnumerable<IMachineObjectData> GetMachineObjects(ParameterFragment parameterFragment);

        IEnumerable<IMachineObjectData> GetMachineObjects(ParameterFragment parameterFragment, bool recurse);

        IEnumerable<IMachineObjectData> GetMachineObjects(MachineObjectReference descriptionReference, ParameterFragment parameterFragment);

        IEnumerable<IMachineObjectData> GetMachineObjects(MachineObjectReference descriptionReference, ParameterFragment parameterFragment, bool recurse);

        IEnumerable<IMachineObjectData> GetMachineObjects(MachineObjectReference descriptionReference);

        IEnumerable<ITree<MachineObjectReference>> GetMachineObjectTrees();

        ITree<MachineObjectReference> GetMachineObjectTree(MachineObjectReference machineObject);
        
        /// <summary>
        ///Returns information about all available MachineObjectDescription on the device.
        ///</summary>
        ///<returns>
        ///A collection of MachineObjectDescriptions
        ///</returns>
        IEnumerable<IMachineObjectDescriptionData> GetMachineObjectDescriptions();
        
        IEnumerable<IMachineObjectDescriptionData> GetMachineObjectDescriptionsByCapability(string capability);

        IEnumerable<IMachineObjectDescriptionData> GetSupportedMachineObjectChildren(MachineObjectReference reference);

        /// <summary>
        ///Returns information about a specific MachineObjectDescription on the device.
        ///</summary>
        ///<param name="descriptionName">
        ///Names of wanted description.
        ///</param>
        ///<returns>
        ///Requested MachineObjectDescription
        ///</returns>
        IMachineObjectDescriptionData GetMachineObjectDescription(string descriptionName);
        
        IEnumerable<ICapabilityDescriptionData> GetCapabilityDescriptions();

        ICapabilityDescriptionData GetCapabilityDescription(string capabilityName);
        
        /// <summary>
        ///Returns information about the available activities of the machine.
        ///</summary>
        ///<returns>
        ///Collection of ActivityDescription
        ///</returns>
        IEnumerable<IActivityDescriptionData> GetActivityDescriptions();

        /// <summary>
        /// Returns information about the available activities of the machine
        /// </summary>
        /// <param name="includeUnavailable">If set to <c>true</c> includes the description of activities that are not available in the service setup.</param>
        /// <returns>An enumeration of all available activities</returns>
        IEnumerable<IActivityDescriptionData> GetActivityDescriptions(bool includeUnavailable);

        IActivityDescriptionData GetActivityDescription(string activityName);

        IActivityDescriptionData GetActivityDescription(string activityName, bool includeUnavailable);

        bool CheckActivityAvailability(string activityName);

        IEnumerable<IActivityDescriptionData> GetUtilityActivities(MachineObjectReference objectReference);
        
        IEnumerable<MachineObjectReference> GetMatchingObjects(MachineObjectReference machineObject, ParameterDescription<MachineObjectReference> referenceParameter);

        IEnumerable<MachineObjectReference> GetMachineObjectsReferences(MachineObjectReference reference);

        string GenerateObjectName(MachineObjectReference descriptionReference);

        IEnumerable<InaccessibleSpaceData> GetObstacles();

        bool IsReadOnly { get; }
        
        bool UsesConfigurationCache { get; }
        
        /// <summary>
        ///Sets the specified MachineObject parameters values to the default values.
        ///</summary>
        ///<param name="machineObjectReference">
        ///Reference to MachineObject to be modified.
        ///</param>
        void ResetMachineObjectParameters(MachineObjectReference machineObjectReference);
        
        /// <summary>
        ///Sets the parameters of a MachineObject to default values.
        ///</summary>
        ///<param name="machineObjectReference">
        ///Reference to a machine object
        ///</param>
        ///<param name="parameters">
        ///Name of MachineObject parameter to reset
        ///</param>
        void ResetMachineObjectParameters(MachineObjectReference machineObjectReference, IEnumerable<IParameterDescription> parameters);
        
        IEnumerable<IMachineObjectData> ImportTemplates(string pathToTemplateDirectory);
        
        void RegisterTemplates(List<MachineObjectReference> machineObjects);
        
        void ExportTemplates(List<MachineObjectReference> machineObjects);

        /// <summary>
        /// Imports the device configuration.
        /// </summary>
        /// <param name="machineObjects">The machine objects.</param>
        /// <exception cref="System.IO.IOException">Is thrown if IsReadOnly is true.</exception>
        void ImportDeviceConfig(List<MachineObjectReference> machineObjects);

        /// <summary>
        /// Exports the device configuration.
        /// </summary>
        /// <param name="machineObjects">The machine objects.</param>
        void ExportDeviceConfig(List<MachineObjectReference> machineObjects);

        /// <summary>
        /// Persists the device configuration.
        /// </summary>
        /// <param name="machineObjects">The machine objects.</param>
        void PersistDeviceConfig(List<MachineObjectReference> machineObjects);

        Version GetActivityDataVersion();
        
        Version GetMachineObjectDataVersion();

        void SetSignal(MachineObjectReference inputSignal, bool signalOn);

        void ResetTeachPoints();

        void ResetTeachingAndCalibration(string robotArmModuleIdentification);

        void SetStackDrawerMagnetPlateLocation(MachineObjectReference stackDrawer, StackDrawerMagnetPlateLocation location);

        string[] GetValveDriveConfigurationFileNames();

        /// <summary>
        /// Saves a custom configuration file
        /// </summary>
        /// <param name="filename">The filename. If The configuraton file for the filename exists it is overwritten</param>
        /// <param name="data">The data to be saved. This data will be used for Valve Drive Configuration</param>
        void SaveValveDriveConfiguration(string filename, byte[] data);

        System.IO.Stream GetValveDriveConfiguration(string filename);

        void DeleteValveDriveConfiguration(string filename);
    }
    
    /// <summary>
    ///Service supported in Maintenance mode only.
    ///</summary>
    public interface IMachineDataServiceWinCE : IService
    {
        
        /// <summary>
        ///Saves the machine.
        ///</summary>
        ///<param name="machineObjectData">
        ///Machine.
        ///</param>
        ///<param name="persistIntoDatabase">
        ///Persist data immediately.
        ///</param>
        void SaveMachineObject(IMachineObjectData machineObjectData, bool persistIntoDatabase);
    }
    
    /// <summary>
    ///Functions to synchronously control the device. Execution from executable does not return until activities are done.
    ///</summary>
    public interface IMachineExecutionService : IService
    {
        bool IsReadOnly { get; }
        
        /// <summary>
        ///Moves a machine part relative to the machine base (to an absolute position).
        ///</summary>
        ///<param name="clientId">
        ///The client id.
        ///</param>
        ///<param name="reference">
        ///Reference to a device MachineObject (pump, rack, tool...)
        ///</param>
        ///<param name="robotAxis">
        ///Selects the ruobot axis.
        ///</param>
        ///<param name="robotPart">
        ///Selects the robot part.
        ///</param>
        ///<param name="position">
        ///Requested position.
        ///</param>
        ///<param name="waitForTermination">
        ///Waits for termination of the operation (if true).
        ///</param>
        void MoveToPosition(System.Guid clientId, MachineObjectReference reference, RobotAxis robotAxis, RobotPart robotPart, Quantity position, bool waitForTermination);
        
        void MoveToPositionSynchronized(System.Guid clientId, MachineObjectReference reference, RobotAxis firstAxis, RobotAxis secondAxis, RobotPart robotPart, Quantity position);
        
        /// <summary>
        ///Returns actual position of the machine part.
        ///</summary>
        ///<param name="reference">
        ///Reference to a device MachineObject (pump, rack, tool...
        ///</param>
        ///<param name="robotAxis">
        ///Selects the ruobot axis.
        ///</param>
        ///<param name="robotPart">
        ///Selects the robot part.
        ///</param>
        ///<returns>
        ///Actual position of the machine part.
        ///</returns>
        Quantity GetPosition(MachineObjectReference reference, RobotAxis robotAxis, RobotPart robotPart);
        
        /// <summary>
        ///Moves the tool relative to the front plate.
        ///</summary>
        ///<param name="clientId">
        ///The client id.
        ///</param>
        ///<param name="reference">
        ///Reference to a device MachineObject (tool)
        ///</param>
        ///<param name="position">
        ///Requested position.
        ///</param>
        void MoveToolToPosition(System.Guid clientId, MachineObjectReference reference, Vector position);

        void MoveHeadToPosition(System.Guid clientId, MachineObjectReference reference, Vector position);
        
        /// <summary>
        ///Returns actual position of tool origin.
        ///</summary>
        ///<param name="reference">
        ///Reference to a device MachineObject (tool)
        ///</param>
        ///<returns>
        ///Actual position.
        ///</returns>
        Vector GetToolPosition(MachineObjectReference reference);

        /// <summary>
        ///Returns actual position of the tip.
        ///</summary>
        ///<param name="reference">
        ///Reference to a device MachineObject (tool).
        ///</param>
        ///<returns>
        ///Actual position.
        ///</returns>
        Vector GetToolTipPosition(MachineObjectReference reference);

        Vector GetHeadPosition(MachineObjectReference reference);
        
        void ResetAll(System.Guid clientId);
        
        [Obsolete("This feature is not required anymore")]
        void PauseActivityExecution(System.Guid clientId);
        
        [Obsolete("This feature is not required anymore")]
        void ResumeActivityExecution(System.Guid clientId);
        
        void AbortActivity(System.Guid clientId);

        void AbortActivitySession(System.Guid clientId, uint sessionId);

        IActivitySession BeginActivitySession(System.Guid clientId, RobotResources resource, string scopeName);

        /// <summary>
        /// Use <see cref="Telbezo.Palplus.PalPlusApi.IMachineExecutionService.BeginActivitySession">BeginActivitySession</see>
        /// and execute the activity in the session.
        /// </summary>
        [Obsolete("Run Activities within an ActivitySession instead.")]
        void ExecuteActivity(System.Guid clientId, IActivityData activityData);

        IEnumerable<IActivityData> GetRunningActivities(RobotResources resource);

	    IAsyncResult BeginExecuteActivities(System.Guid clientId, RobotResources resource, IEnumerable<IActivityData> activities, uint sampleScopeId, AsyncCallback callback);

        IEnumerable<IActivityResultData> EndExecuteActivities(IAsyncResult result, bool throwOnError);

        void SuspendSystemFeatures(uint sessionId, SystemFeature systemFeatures);

        void ResumeSystemFeatures(uint sessionId, SystemFeature systemFeatures);

        void ExecutePlausibilityChecks();

        uint CreateActivitySession(System.Guid clientId, string sessionName);

        void CloseActivitySession(uint scopeId);

        void EmitActivityEvent(uint scopeId, ActivityEventData activityEvent);

        IEnumerable<ActivityEventData> GetActivityEvents(uint scopeId);
    }

    public interface IMachineExecutionServiceInternal
    {
        void AbortActivityOnError(System.Guid clientId);
    }
    
    /// <summary>
    ///Miscellaneous synchronous wrappers around service calls.
    ///</summary>
    public interface IMachineLocalService : IService
    {
        event System.EventHandler<ClientSessionEventArgs> ClientStateChanged;
        
        /// <summary>
        ///Aborts currently running activites on the device.
        ///</summary>
        void AbortActivities();
        
        /// <summary>
        ///Determines if role is compatible with the current device.
        ///</summary>
        ///<param name="clientId">
        ///The client id.
        ///</param>
        ///<param name="role">
        ///The role must be either "Operator" or "Maintenance".
        ///</param>
        ///<returns>
        ///true if role is accepted; fasle otherwise
        ///</returns>
        bool CanOpenClientSession(System.Guid clientId, string role);

        bool CanOpenClientSession(System.Guid clientId, string role, out string information);
        
        void OpenClientSession(System.Guid clientId, ClientLocation clientLocation, string role, string description);
        
        void CloseClientSession(System.Guid clientId);

        IClient GetClientSession(System.Guid clientId);

        IEnumerable<IClient> GetClients();

        void InitializeRobot();

        byte[] DecryptData(EncryptedData encryptedData);
    }
    
    /// <summary>
    ///Miscellaneous Service not available on device version.
    ///</summary>
    public interface IMachineMaintenanceService : IService
    {
        bool IsReadOnly { get; }

        void ResetConfiguration(string configuration);
        
        /// <summary>
        /// Gets all possible configurations of a device.
        /// </summary>
        /// <returns>List of possible configurations</returns>
        IEnumerable<string> GetConfigurations();
        
        void EmitSystemMessage(Telbezo.Palplus.Base.Messaging.ISystemMessage systemMessage);

        IEnumerable<PalBusDeviceData> GetPalBusDevices();

        IEnumerable<PalBusDeviceData> SelectPalBusDevices(System.Predicate<DeviceIdentification> match);

        IEnumerable<MachineObjectReference> GetIncompleteComposites();

        IEnumerable<string> GetIncompleteDeviceFunctions(MachineObjectReference composite);

        IEnumerable<MachineObjectReference> GetCandidatesForDeviceFunction(MachineObjectReference composite, string deviceFunction);

        void AddToComposite(MachineObjectReference compositeMachineObject, MachineObjectReference child);

        void RemoveFromComposite(MachineObjectReference child);

        void PurgeMachineObject(MachineObjectReference oldMachineObject);

        IEnumerable<MachineObjectReference> GetMissingDevices();

        IEnumerable<MachineObjectReference> GetUnavailTools();

        IEnumerable<MachineObjectReference> GetCandidatesForMissingDevice(MachineObjectReference missingDevice);

        /// <summary>
        /// Replaces a missing hardware configuration which can’t be found.
        /// If missing device is connected to PalBus/CAN, then a new device has to be on the same PalBus Adr. and Channel.
        /// Old device links to new device and copy all existing parameters.
        /// All parent composites have set the new machine objects to contained machine object.
        /// If the new MachineObject is a re-branded module, then all other compositions in which this module is
        /// contained have to be removed.
        /// </summary>
        /// <param name="oldMachineObject">old missing machine object reference</param>
        /// <param name="newMachineObject">new machine object reference</param>
        void ReplaceMissingDevice(MachineObjectReference oldMachineObject, MachineObjectReference newMachineObject);

        /// <summary>
        /// Changes the ArmType (SingleArm or DoubleArm) to the opposite one.
        /// If it was DoubleArm the second Arm is hidden and the first one will change to SingleArm.
        /// The current position will be kept.
        /// </summary>
        /// <param name="oldRobotArm">reference of existing robotarm</param>
        [Obsolete("Deprecated")]
        void ChangeRobotType(MachineObjectReference oldRobotArm);

        /// <summary>
        /// Changes the ArmType (SingleArm or DoubleArm) to the opposite one.
        /// If it was DoubleArm the second Arm is hidden and the first one will change to SingleArm.
        /// The current position will be kept.
        /// </summary>
        /// <param name="moduleIdentification">robotarm resource (<see cref="RobotResources.Robot1PipettingArm"/> or  <see cref="RobotResources.Robot2PipettingArm"/>)</param>
        void ChangeRobotArmType(RobotResources moduleIdentification);

        /// <summary>
        /// Rebrand the module to another one with the same resource.
        /// All existing parameters with equal name and type will be copied for syringe pump configuration and 
        /// for syringe accessories like pinch valves and tubings: vial etc.
        /// Also all compositions in which this module is contained have to be removed.
        /// </summary>
        void RebrandModuleIdentification(RobotResources moduleIdentification);

        bool CanRename(MachineObjectReference machineObject);

        /// <summary>
        /// Renames a machine object.
        /// </summary>
        /// <param name="machineObject">The machine object.</param>
        /// <param name="newName">The new name. Valid characters: a-z, A-Z, 0-9, - , _, space char</param>
        /// <returns>
        /// true if successful, otherwise false.
        /// Exception if new name is not valid or new name is already in use.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// The name that was passed in is invalid.
        /// or
        /// The name that was passed in is already in use.
        /// </exception>
        bool RenameMachineObject(MachineObjectReference machineObject, string newName);

        bool ExchangeNeedle(Guid toolId, Guid templateId);

        IEnumerable<MachineObjectReference> GetCandidatesForNeedleExchange(Guid toolId);

        void PushSmartSyringeData(Guid toolId);

        bool ReplacePlunger(Guid toolId);

        void CreateDiagnosticsBackup(Guid clientId);

        void CreateUserBackup(Guid clientId, string comment);

        IEnumerable<BackupArchiveData> GetBackupArchives();

        void RestoreBackup(Guid clientId, BackupArchiveData backup);

        void CopyBackup(Guid clientId, BackupArchiveData backup);

        int GetNumberOfChunksForBackup(Guid clientId, BackupArchiveData backup);

        byte[] GetBackup(Guid clientId, BackupArchiveData backup, int requestedChunk);

        System.DateTime GetDateTime();

        void SetDateTime(System.DateTime newDateTime);

        IEnumerable<string[]> GetSupportedTimeZones();

        IEnumerable<string> GetSupportedCultures();

        IEnumerable<string> GetSupportedUICultures();

        SystemSettings GetSystemSettings();

        void SetSystemSettings(SystemSettings settings);

        void RestartSystem(Guid clientId);

        void ShutdownSystem(Guid clientId);

        bool GetStorageDeviceState();

        void AllowFwWebDownload(out int installTimeout);

        void DisallowFwWebDownload();

        void PrepareSystemForDowngradeToSeries1();
    }
    
    public interface IMachineObjectData : IParameterContainer, System.Xml.Serialization.IXmlSerializable
    {
        IMachineObjectData CreateUpdateObject();
        IMachineObjectData CreateUpdateObject(string newName);
        
        /// <summary>
        ///Name of the corresponding MachineObjectDesciption.
        ///</summary>
        string DescriptionName { get; }
        
        /// <summary>
        ///Description to the current MachineObjectData.
        ///</summary>
        IMachineObjectDescriptionData MachineObjectDescription { get; }
        
        /// <summary>
        ///Returns reference of parent object.
        ///</summary>
        MachineObjectReference Parent { get; }
        
        bool HasParent { get; }
        
        /// <summary>
        ///Gets or sets collection of MachineObjectReference describing children.
        ///</summary>
        IEnumerable<MachineObjectReference> Children { get; set; }
        
        string Name { get; }

        System.Guid ObjectId { get; }
        
        bool HasError { get; }
        
        DataObjectState ObjectState { get; }
        
        /// <summary>
        ///Determines if the parameter is set to a value.
        ///</summary>
        ///<param name="parameterName">
        ///Name of the parameter to test
        ///</param>
        ///<returns>
        ///true if parameter has a value
        ///</returns>
        bool IsSet(string parameterName);
        
        /// <summary>
        ///Determines if the MachineObjectData has the specified reference.
        ///</summary>
        ///<param name="reference">
        ///Reference that is tested
        ///</param>
        ///<returns>
        ///true if reference is set for some parameter; false otherwise
        ///</returns>
        bool IsReferenced(MachineObjectReference reference);
        
        /// <summary>
        ///Calculates a MachineObjectReference for the specified machine object.
        ///</summary>
        ///<returns>
        ///Meaningful reference of the machine object
        ///</returns>
        MachineObjectReference GetReference();

        void SetTeachPoints(RobotResources robotResource, IEnumerable<Vector> teachpoints);

        IEnumerable<Vector> GetTeachPoints(RobotResources robotResource);
    }

    public interface IMachineObjectDescriptionData : IParameterDescriptionContainer, System.ICloneable
    {
        /// <summary>
        ///Name of the MachineObjectDescription
        ///</summary>
        string Name { get; }
        
        /// <summary>
        ///Calculates a reference to the machine object.
        ///</summary>
        ///<returns>
        ///A meaningful reference
        ///</returns>
        MachineObjectReference GetReference();
        
        /// <summary>
        ///Determines if MachineObjectDescription has the capability Name.
        ///</summary>
        ///<param name="name">
        ///Name of the capability
        ///</param>
        ///<returns>
        ///true if MachineObjectDescription has the capability
        ///</returns>
        bool HasCapability(string name);
        
        /// <summary>
        ///Enumeration of capalibilites
        ///</summary>
        IEnumerable<string> Capabilities { get; }

        /// <summary>
        ///Gets AccessLevels to define if a Device object can be owned by the loged in user.
        ///</summary>
        AccessLevels AccessLevel { get; }

        VisibilityLevels Visibility { get; }

        IMachineObjectData CreateUpdateObject(MachineObjectReference reference);
        bool HasPermission(AccessLevels userRole);

        string Category { get; }
    }
    
    /// <summary>
    ///Receives continuous messages about the status of machine parts and sequencer messages
    ///</summary>
    public interface IMachineStatusService : IService
    {
        event System.EventHandler<StatusEventArgs> StatusMessageChanged;
        event System.EventHandler<NotificationEventArgs> NotificationReceived;

        int AddDataLoggingSubscription(System.Guid client, StatusSubscriptionData subscription);

        void RemoveDataLoggingSubscription(int subscriptionId);

        void EmitStatusMessage(uint activitySessionId, StatusMessage statusMessage);

        IEnumerable<System.Uri> GetSupportedStatusEndpoints(StatusSubscriptionData subscription);

        void Notify(Notification notificationEvent);
    }
    
    public interface IProtocolFeatures
    {
        bool IsActive(ProtocolFeatures feature);

        bool IsAvalable(ProtocolFeatures feature);

        ProtocolFeatures Active { get; }

        ProtocolFeatures Available { get; }

        bool Enable(ProtocolFeatures feature, bool throwException);

        void Disable(ProtocolFeatures feature);
    }
    
    /// <summary>
    ///Used for managing service instances
    ///</summary>
    public interface IServiceFactory : IEnumerable<ServiceSetup>
    {
        IService GetService(Type interfaceType);

        TServiceType GetService<TServiceType>() where TServiceType : IService;
    }
    
    /// <summary>
    /// Meta information about the Machine
    /// </summary>
    public interface ISystemInformation
    {
        /// <summary>
        /// Product name. In the case of a PAL, real name would be: 'PAL3'
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Identification of the product.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Serial number of the product.
        /// </summary>
        string SerialNumber { get; }

        /// <summary>
        /// Version of the software
        /// </summary>
        System.Version SoftwareVersion { get; }

        /// <summary>
        /// Version number
        /// </summary>
        string ProductVersion { get; }

        /// <summary>
        /// Verion of the PalPlus protcol
        /// </summary>
        System.Version ProtocolVersion { get; }
        
        /// <summary>
        /// The ChangeSet for the build of the product
        /// </summary>
        string ChangeSet { get; }

        /// <summary>
        /// Edtion of the product.
        /// </summary>
        string Edition { get; }
        /// <summary>
        /// Gets encryption 
        /// </summary>
        string Encryption { get; }
    }
    
    public interface IValveDriveConfigurationData : System.Xml.Serialization.IXmlSerializable
    {
        /// <summary>
        /// Gets the file name
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// Gets the file data
        /// </summary>
        byte[] Data { get; }
    }
    [System.FlagsAttribute]
    public enum ProtocolFeatures : ulong
    {
        
        All = 767,
        
        None = 0,
        
        /// <summary>
        ///A client might poll for events.
        ///</summary>
        EventPolling = 1,
        
        /// <summary>
        ///Clients receive automatically device status events and do not need to poll.
        ///</summary>
        StatusBroadcasting = 2,
        
        /// <summary>
        ///SequenceTimingStatusUpdateEvent
        ///</summary>
        SequenceTimingStatusUpdateEvent = 4,
        
        /// <summary>
        ///Client receive simple machine data changes message that the parameter set changes.
        ///</summary>
        SimpleMachineDataChangedEvent = 8,
        
        /// <summary>
        ///Client receive machine data changes message that the parameter set and relation to parent changes.
        ///</summary>
        MachineDataCangedEventWithParent = 16,
        
        /// <summary>
        ///MachineObjectData contains relation to parent.
        ///</summary>
        MachineObjectDataWithParent = 32,
        
        /// <summary>
        ///Client can filter events by registering one of its devices.
        ///</summary>
        FilteredClientEvents = 32,
        
        GetMachineObjectByGuid = 64,
        
        SchedulerBatchSequence = 64,
        
        SchedulerOptimizedSingleExecute = 64,
        
        RenameMachineObject = 64,
        
        ResetAll = 128,
        
        CanDownloadPALDesktopApps = 256,
        
        RegisterExternalActivities = 512,
        
        ValveDriveConfigurationAvailable = 512,
    }
    public enum ToolHandlingTypes
    {
        None = 0,
        Controller,
        ParkSlot,
        PhysicalInRc = Controller,
        PhysicalParkable = ParkSlot
    }
}
namespace Telbezo.Palplus.PalPlusApi.Offline
{
    using System;
    using System.Collections.Generic;
    using Telbezo.Palplus.Base;
    using Telbezo.Palplus.Base.ParameterFramework;
    
    
    public interface IMachineOfflineService : IService
    {
        bool IsLoaded { get; }

        void WriteConfiguration(IPalPlusDataProvider dataProvider);

        void ReadConfiguration(IPalPlusDataProvider dataProvider);

        void ReadConfiguration(IMachineDataService dataService);

        void ReadConfiguration(IMachineDataService dataService, IMachineMaintenanceService maintenanceService);

        void ReadConfiguration(IMachineDataService dataService, IMachineMaintenanceService maintenanceService, IEnumerable<MachineObjectReference> distinctReferencesToLoad, IEnumerable<IMachineObjectData> distinctObjectesToInclude);

        void UpdateConfiguration(IEnumerable<IMachineObjectData> objectsToUpdate);

		ParameterFragment SynchronizedParameterFragment { get; set; }
		
		bool SynchronizeInactiveActivities { get; set; }
    }
    
    public interface IPalPlusDataProvider : IDisposable
    {
        System.IO.Stream GetStreamForReading();

        System.IO.Stream GetStreamForWriting();
    }
}
namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice
{
    using System.Xml.Serialization;
    
    /// <summary>
    ///AccessLevels can get combined (eg. LaboratorySupervisor or All), to define which users role can access this object.
    ///</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://telbezo.ch/pal3/api/v1/")]
    [System.FlagsAttribute()]
    public enum AccessLevels
    {
        None = 1,
        LaboratoryAssistant = 2,
        LaboratorySupervisor = 4,
        ServiceTechnician = 8,
        All = 16,
        LaboratorySupervisorAndAbove = 32,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://telbezo.ch/pal3/api/v1/")]
    public enum BackupArchiveTypeBackupType
    {
        User = 0,
        Installation = 1,
        External = 2,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public enum MessageSeverity
    {
        ActivityConfirmation,
        Info,
        Warning,
        Error,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public enum Notification
    {
        LockingUpdated,
        AbortRequested,
        StorageDeviceChanged,
        SettingsChanged,
        DisconnectRequested,
    }
}
