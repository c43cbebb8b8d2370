using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using NLog;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Base.Mathematics;
using Telbezo.Palplus.Base.Messaging;
using Telbezo.Palplus.Base.ParameterFramework;
using Telbezo.Palplus.PalPlusApi.Offline;
using Telbezo.Palplus.PalPlusApi.PalPlusWebservice;
using Vector = Telbezo.Palplus.Base.Mathematics.Vector;
using RobotResources = Telbezo.Palplus.Base.RobotResources;
using ToolTeachingAdapterAction = Telbezo.Palplus.Base.ToolTeachingAdapterAction;
using StackDrawerMagnetPlateLocation = Telbezo.Palplus.Base.StackDrawerMagnetPlateLocation;
using ParameterFragment = Telbezo.Palplus.Base.ParameterFramework.ParameterFragment;
using ActivityOperation = Telbezo.Palplus.Base.ParameterFramework.ParameterDescription<Telbezo.Palplus.Base.MachineObjectReference>;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.IO;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    /// <summary>
    ///This class implements all IMachineDataService interface methods. 
    /// </summary>
#if WINDOWS_MOBILE
    public
#else
    internal 
#endif
    class RemotePalplusSoapMachineDataService : RemoteServiceBase, IMachineDataService
    {
        readonly DescriptionDataCache _descriptionDataCache;
        readonly PalPlusMachineWebserviceSoapClient _soapClient;
        readonly RemotePalPlusMachineService _parent;
        static readonly new Logger logger = LogManager.GetCurrentClassLogger();
        static readonly CacheItem NULLITEM = new CacheItem(null);
        readonly Dictionary<Guid, CacheItem> _backwardsCompabilityGuidTable = new Dictionary<Guid, CacheItem>();
        /// <summary>
        /// Constuctor
        /// </summary>
        internal RemotePalplusSoapMachineDataService(RemotePalPlusMachineService parentRemote, PalPlusMachineWebserviceSoapClient soapClient)
        {
            _parent = parentRemote;
            _soapClient = soapClient;
            _descriptionDataCache = parentRemote._descriptionDataCache;
        }

        /// <summary>
        /// We are never read-only
        /// </summary>
        public bool IsReadOnly { get { return false; } }

        /// <summary>
        /// Never use cache
        /// </summary>
        public bool UsesConfigurationCache { get { return false; } }

        private void NotifyStatusUpdated(ConnectionProgressEventArgs args)
        {
            _parent.NotifyStatusUpdated(args);
        }

        internal ProtocolInformationWrapper UpdateFeaturesAndGetProtocolInfo()
        {
            var sw = Stopwatch.StartNew();

            // get and store feature information
            var features = (ProtocolFeaturesManager)_parent.Features;

            ProtocolInformationWrapper info;
            var protocolInformation = _soapClient.GetProtocolInformation();
            if(protocolInformation.Length>0 && protocolInformation[0] == ("ProtocolVersion:2.0.0"))
            {
                info = new ProtocolInformationWrapper(protocolInformation);
                features.SetByFeatureCode(info.FeatureCode);
            }
            else
            {
                info = new ProtocolInformationWrapper();
                features.SetByVersion(_soapClient.GetSystemInformation().productVersion);
                features.SetByProtocolFeaturesEnumStrings(protocolInformation);
                var dataVersion = _soapClient.GetDataVersion();
                info.ActivityVersion = dataVersion.activities;
                info.MachineObjectVersion = dataVersion.machineObjects;
            }

            logger.Trace("UpdateCache:ProtocolInformation in {0} ms", sw.ElapsedMilliseconds);
            sw.Reset();
            sw.Start();
            
            logger.Info("Protocol Features:{0}", features);
            return info;
        }

        IMachineObjectDescriptionData FindMachineObjectDescription(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            return _descriptionDataCache.GetMachineObjectDescription(name);
        }

        internal void FetchCapabilityDescriptions()
        {
            foreach (CapabilityDescriptionType cap in _soapClient.GetCapabilityDescriptions())
            {
                try
                {
                    CapabilityDescriptionData capability = DataObjectFactory.CreateCapabilityDescription(cap);
                    _descriptionDataCache.UpdateCapabilityDescription(capability);
                }
                catch (Exception e)
                {
                    logger.Error("Cannot deserialize Capability [{0}] description! {1}", cap.name, e.Message);
                }
            }
        }

        internal void FetchMachineObjectDescriptions()
        {
            foreach (MachineObjectDescriptionType desc in _soapClient.GetMachineObjectDescriptions())
            {
                try
                {
                    IMachineObjectDescriptionData data = DataObjectFactory.CreateMachineObjectDescription(desc);
                    _descriptionDataCache.UpdateMachineObjectDescription(data);

                }
                catch (Exception e)
                {
                    logger.Error("Cannot deserialize MachineObject [{0}] description! {1}", desc.name, e.Message);
                }
            }
        }

        void UpdateMachineObjectDescription(ReferenceType objectReference)
        {
            MachineObjectDescriptionType desc = _soapClient.GetMachineObjectDescriptionByInstance(objectReference);
            try
            {
                IMachineObjectDescriptionData data = DataObjectFactory.CreateMachineObjectDescription(desc);
                _descriptionDataCache.UpdateMachineObjectDescription(data);

            }
            catch (Exception e)
            {
                logger.Error("Cannot deserialize MachineObject [{0}] description! {1}", desc.name, e.Message);
            }
        }

        internal void FetchActivityDescriptions()
        {
            foreach (ActivityDescriptionType desc in _soapClient.GetActivityDescriptions(true))
            {
                try
                {
                    IActivityDescriptionData data = DataObjectFactory.CreateActivityDescription(desc);
                    _descriptionDataCache.UpdateActivityDescription(data);
                }
                catch (Exception e)
                {
                    logger.Error("Cannot deserialize ActivityDescription [{0}] description! {1}", desc.name, e.Message);
                }
            }
        }

        #region MachineObject

        /// <remarks/>
        public event EventHandler<MachineObjectEventArgs> MachineObjectChanged
        {
            add { _parent.MachineObjectChanged += value; }
            remove { _parent.MachineObjectChanged -= value; }
        }

        public ISystemInformation GetSystemInformation()
        {
            CheckConnected();
            try
            {
                var xmlSystemInformation = Call(() => _soapClient.GetSystemInformation());
                var systemInformation = new SystemInformation
                {
                    Name = xmlSystemInformation.name,
                    ProductId = xmlSystemInformation.productId,
                    SerialNumber = xmlSystemInformation.serialNumber,
                    ProtocolVersion = new Version(!string.IsNullOrEmpty(xmlSystemInformation.protocolVersion) ? xmlSystemInformation.protocolVersion : "0.0.0"),
                    ProductVersion = xmlSystemInformation.productVersion,
                    ChangeSet = xmlSystemInformation.changeSet,
                    SoftwareVersion = new Version(xmlSystemInformation.softwareVersion),
                    Edition = xmlSystemInformation.edition,
                    Encryption = xmlSystemInformation.encryption
                };
                if (!string.IsNullOrEmpty(xmlSystemInformation.edition))
                {
                    systemInformation.Edition = $"{xmlSystemInformation.edition} Edition";
                }
                return systemInformation;
            }
            catch (FaultException e)
            {
                ResurrectInnerException(e);
                throw;
            }
        }

        public IEnumerable<IMachineObjectData> GetMachineObjectByName(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            CheckConnected();
            try
            {
                var xmlMachineObjects = Call(() => _soapClient.GetMachineObjectByName(name));
                var machineObjects = new List<IMachineObjectData>();
                if(xmlMachineObjects != null)
                {
                    foreach (var xmlMachineObject in xmlMachineObjects)
                    {
                        machineObjects.Add(DataObjectFactory.CreateMachineObject(FindMachineObjectDescription(xmlMachineObject.descriptionName), xmlMachineObject));
                    }
                }
                return machineObjects;
            }
            catch (FaultException e)
            {
                ResurrectInnerException(e);
                throw;
            }
        }

        public IEnumerable<IMachineObjectData> GetMachineObjectByName(IEnumerable<string> pathNames)
        {
            if (pathNames == null) throw new ArgumentNullException("pathNames");
            CheckConnected();
            try
            {
                var machineObject = Call(() => _soapClient.GetMachineObjectByNamePath(pathNames.ToArray()));
                var machineObjects = new List<IMachineObjectData>();
                if(machineObject != null)
                {
                    foreach (var xmlMachineObject in machineObject)
                    {
                        machineObjects.Add(DataObjectFactory.CreateMachineObject(FindMachineObjectDescription(xmlMachineObject.descriptionName), xmlMachineObject));
                    }
                }
                return machineObjects;
            }
            catch (FaultException e)
            {
                ResurrectInnerException(e);
                throw;
            }
        }

        #region GetMachineObjectPath
        public IEnumerable<string> GetMachineObjectPath(MachineObjectReference reference)
        {
            if (reference == null) throw new ArgumentNullException("reference");
            CheckConnected();
            try
            {
                var referenceObject = XmlObjectFactory.CreateMachineObjectReference(reference);
                return Call(() => _soapClient.GetMachineObjectPath(referenceObject));
            }
            catch (FaultException e)
            {
                ResurrectInnerException(e);
                throw;
            }
        }
        #endregion
        #region GetMachineObject
        public IMachineObjectData GetMachineObject(MachineObjectReference objectReference, ParameterFragment parameterFragment, bool updateCache)
        {
            if (objectReference == null) throw new ArgumentNullException("objectReference");
            if (objectReference.IsDescriptionReference || objectReference.IsCapabilityReference) throw new PalAmbiguousResourceException("The specified MachineObjectReference does not reference a single MachineObject");
            CheckConnected();
            ReferenceType referenceObject = XmlObjectFactory.CreateMachineObjectReference(objectReference);
            if(updateCache)
            {
                UpdateMachineObjectDescription(referenceObject);
            }
            var xmlMachineObject = Call(() => _soapClient.GetMachineObject(referenceObject, XmlObjectFactory.ToParameterFragment(parameterFragment)));
            if (xmlMachineObject != null)
            {
                return DataObjectFactory.CreateMachineObject(FindMachineObjectDescription(xmlMachineObject.descriptionName), xmlMachineObject);
            }

            return null;
        }

        public IMachineObjectData GetMachineObject(MachineObjectReference objectReference, ParameterFragment parameterFragment)
        {
            if (objectReference == null) throw new ArgumentNullException("objectReference");
            if (objectReference.IsDescriptionReference || objectReference.IsCapabilityReference) throw new PalAmbiguousResourceException("The specified MachineObjectReference does not reference a single MachineObject");
            CheckConnected();
            ReferenceType referenceObject = XmlObjectFactory.CreateMachineObjectReference(objectReference);
            var xmlMachineObject = Call(() => _soapClient.GetMachineObject(referenceObject, XmlObjectFactory.ToParameterFragment(parameterFragment)));
            if (xmlMachineObject != null)
            {
                return DataObjectFactory.CreateMachineObject(FindMachineObjectDescription(xmlMachineObject.descriptionName), xmlMachineObject);
            }

            return null;
        }

        #endregion

        public IMachineObjectData GetMachineObjectParent(IMachineObjectData childObject, ParameterFragment parameterFragment)
        {
            if (_parent.Features.IsActive(ProtocolFeatures.MachineObjectDataWithParent) || childObject.HasParent)
            {
                return childObject.HasParent ? GetMachineObject(childObject.Parent, parameterFragment) : null;
            }
            logger.Debug("Using backwards compability GetMachineObjectParent mechanism!");
            var parent = GetMachineObjects(ParameterFragment.None, false).FirstOrDefault(p => p.Children.FirstOrDefault(c => c.ObjectId == childObject.ObjectId) != null);
            if(parent != null)
            {
                var o = childObject as MachineObjectData;
                if (o != null)
                {
                    logger.Trace("Update Parent of " + o);
                    o.Parent = parent.GetReference();
                }
            }
            return parent;
        }

        #region Activities
        /// <remarks/>
        public event EventHandler<ActivityEventArgs> ActivityChanged;
        #endregion

        public IMachineObjectData GetMachineObject(Guid objectId, ParameterFragment parameterFragment)
        {
            if (Guid.Empty == objectId) throw new ArgumentNullException("objectId");
            CheckConnected();

            if (!_parent.Features.IsActive(ProtocolFeatures.GetMachineObjectByGuid))
            {
                logger.Debug("Using backwards compability GetMachineObjectByGuid!");
                lock (_backwardsCompabilityGuidTable)
                {
                    CacheItem cacheItem;
                    if (!_backwardsCompabilityGuidTable.TryGetValue(objectId, out cacheItem))
                    {
                        var sw = Stopwatch.StartNew();
                        foreach (var machineObject in GetMachineObjects(ParameterFragment.None, true))
                        {
                            var item = new CacheItem(machineObject);
                            _backwardsCompabilityGuidTable[machineObject.ObjectId] = item;
                            if (machineObject.ObjectId == objectId)
                            {
                                cacheItem = item;
                            }
                        }
                        if (cacheItem == null)
                        {
                            logger.Warn("Requested Guid {0} was not found on all MachineObjects!", objectId);
                            _backwardsCompabilityGuidTable[objectId] = NULLITEM;
                        }
                        logger.Trace("GetMachineObject(Guid) : Obtain GUIDs table in " + sw.ElapsedMilliseconds);
                    }
                    if (cacheItem != null && cacheItem != NULLITEM)
                    {
                        if (parameterFragment == ParameterFragment.None)
                        {
                            return cacheItem.Data;
                        }
                        var machineObjectData = GetMachineObject(cacheItem.Data.GetReference(), parameterFragment);
                        if (machineObjectData != null)
                        {
                            cacheItem = new CacheItem(machineObjectData, parameterFragment);
                            _backwardsCompabilityGuidTable[cacheItem.Data.ObjectId] = cacheItem;
                        }
                        return machineObjectData;
                    }
                }
                return null;
            }

            var xmlMachineObject = Call(() => _soapClient.GetMachineObjectByGuid(objectId, XmlObjectFactory.ToParameterFragment(parameterFragment)));
            if (xmlMachineObject != null)
            {
                return DataObjectFactory.CreateMachineObject(FindMachineObjectDescription(xmlMachineObject.descriptionName), xmlMachineObject);
            }

            return null;
        }

        public IMachineObjectData GetMachineObject(MachineObjectReference objectReference)
        {
            CheckConnected();
            return GetMachineObject(objectReference, ParameterFragment.All);
        }

        public bool HasMachineObject(MachineObjectReference objectReference)
        {
            CheckConnected();
            return Call(() =>_soapClient.HasMachineObjects(XmlObjectFactory.CreateMachineObjectReference(objectReference)));
        }

        #region CreateMachineObject
        public IMachineObjectData CreateMachineObject(MachineObjectReference reference)
        {
            if (reference == null) throw new ArgumentNullException("reference");
            CheckConnected();
            var newObjectReference = XmlObjectFactory.CreateMachineObjectReference(reference);
            var newObject = Call(() => _soapClient.CreateMachineObject(newObjectReference));
            return DataObjectFactory.CreateMachineObject(FindMachineObjectDescription(newObject.descriptionName), newObject);
        }

        public IMachineObjectData CreateMachineObject(MachineObjectReference child, MachineObjectReference parent)
        {
            return CreateMachineObject(child, parent, null);
        }
        public IMachineObjectData CreateMachineObject(MachineObjectReference child, MachineObjectReference parent, Guid? newObjectId)
        {
            if (child == null) throw new ArgumentNullException("child");
            if (parent == null) throw new ArgumentNullException("parent");
            if (newObjectId.HasValue) throw new NotSupportedException("The newObjectID is not supported on the Remote interface!");
            CheckConnected();
            var parentReferenceObject = XmlObjectFactory.CreateMachineObjectReference(parent);
            var newObjectReference = XmlObjectFactory.CreateMachineObjectReference(child);
            var newObject = Call(() => _soapClient.CreateMachineObjectChild(newObjectReference, parentReferenceObject));
            return DataObjectFactory.CreateMachineObject(FindMachineObjectDescription(newObject.descriptionName), newObject);
        }
        #endregion

        public IMachineObjectData CopyMachineObject(MachineObjectReference machineObjectSource, MachineObjectReference machineObjectTarget)
        {
            if (machineObjectSource == null) throw new ArgumentNullException("machineObjectSource");
            if (machineObjectTarget == null) throw new ArgumentNullException("machineObjectTarget");
            CheckConnected();
            var referenceObject = XmlObjectFactory.CreateMachineObjectReference(machineObjectSource);
            var newCopy = Call(() => _soapClient.CopyMachineObject(referenceObject, machineObjectTarget.ObjectName));
            return DataObjectFactory.CreateMachineObject(FindMachineObjectDescription(newCopy.descriptionName), newCopy);
        }

        public MachineObjectReference CreateVial(MachineObjectReference target, int index, uint sampleScopeId)
        {
            if (target == null) throw new ArgumentNullException("target");
            CheckConnected();
            var vialReference = Call(() => _soapClient.CreateVial(XmlObjectFactory.CreateMachineObjectReference(target), index, sampleScopeId));
            if (vialReference == null)
                throw new PalOperationFailedException("Internal error");
            return DataObjectFactory.CreateMachineObjectReference(vialReference);
        }

        public IMachineObjectData GetVolatileObject(MachineObjectReference machineObjectReference, uint sampleScopeId)
        {
            CheckConnected();
            return GetVolatileObject(machineObjectReference, ParameterFragment.All, sampleScopeId);
        }

        public IMachineObjectData GetVolatileObject(MachineObjectReference machineObjectReference, ParameterFragment parameterFragment, uint sampleScopeId)
        {
            if (machineObjectReference == null) throw new ArgumentNullException("machineObjectReference");
            if (machineObjectReference.IsDescriptionReference || machineObjectReference.IsCapabilityReference) throw new PalAmbiguousResourceException("The specified MachineObjectReference does not reference a single Volatile Object");
            CheckConnected();
            ReferenceType referenceObject = XmlObjectFactory.CreateMachineObjectReference(machineObjectReference);
            var xmlMachineObject = Call(() => _soapClient.GetVolatileObject(referenceObject, XmlObjectFactory.ToParameterFragment(parameterFragment), sampleScopeId));
            if (xmlMachineObject != null)
            {
                return DataObjectFactory.CreateMachineObject(FindMachineObjectDescription(xmlMachineObject.descriptionName), xmlMachineObject);
            }

            return null;
        }

        #region DeleteMachineObject
        public void DeleteMachineObject(MachineObjectReference reference)
        {
            if (reference == null) throw new ArgumentNullException("reference");
            CheckConnected();
            Call(() => _soapClient.DeleteMachineObject(XmlObjectFactory.CreateMachineObjectReference(reference)));
        }
        #endregion

        public IEnumerable<IMachineObjectData> GetMachineObjects()
        {
            CheckConnected();
            return GetMachineObjects(ParameterFragment.All);
        }

        public IEnumerable<InaccessibleSpaceData> GetObstacles()
        {
            CheckConnected();
            var spaces = new List<InaccessibleSpaceData>();
            var xmlspaces = Call(() => _soapClient.GetObstacles());
            foreach (var xmlspace in xmlspaces)
            {
                spaces.Add(DataObjectFactory.CreateInaccessibleSpace(xmlspace));
            }
            return spaces;
        }

        #region ResetMachineObjectParameters
        public void ResetMachineObjectParameters(MachineObjectReference machineObjectReference)
        {
            if (machineObjectReference == null) throw new ArgumentNullException("machineObjectReference");
            CheckConnected();
            Call(() => _soapClient.ResetAllMachineObjectParameters(XmlObjectFactory.CreateMachineObjectReference(machineObjectReference)));
        }

        public void ResetMachineObjectParameters(MachineObjectReference machineObjectReference, IEnumerable<IParameterDescription> parameters)
        {
            if (machineObjectReference == null) throw new ArgumentNullException("machineObjectReference");
            CheckConnected();
            var parameterNames = parameters.Select((IParameterDescription parameter) => parameter.Name).ToList();
            Call(() => _soapClient.ResetMachineObjectParameters(XmlObjectFactory.CreateMachineObjectReference(machineObjectReference), parameterNames.ToArray()));
        }
        #endregion

        #region ImportTemplates
        public IEnumerable<IMachineObjectData> ImportTemplates(string pathToTemplateDirectory)
        {
            if (pathToTemplateDirectory == null) throw new ArgumentNullException("pathToTemplateDirectory");
            CheckConnected();
            try
            {
                var xmlMachineObject = Call(() => _soapClient.ImportTemplates(pathToTemplateDirectory));
                var machineObjects = new List<IMachineObjectData>();
                if (xmlMachineObject != null)
                {
                    foreach (var xmlMachineObjectType in xmlMachineObject)
                    {
                        machineObjects.Add(DataObjectFactory.CreateMachineObject(FindMachineObjectDescription(xmlMachineObjectType.descriptionName), xmlMachineObjectType));
                    }
                }
                return machineObjects;
            }
            catch (FaultException e)
            {
                ResurrectInnerException(e);
                throw;
            }
        }
        #endregion

        public void RegisterTemplates(List<MachineObjectReference> machineObjects)
        {
            if (machineObjects == null) throw new ArgumentNullException("machineObjects");
            CheckConnected();
            try
            {
                ReferenceType[] referenceObjects = new ReferenceType[machineObjects.Count];
                int i = 0;
                foreach (var reference in machineObjects)
                {
                    referenceObjects[i++] = XmlObjectFactory.CreateMachineObjectReference(reference);
                }
                Call(() => _soapClient.RegisterTemplates(referenceObjects));
            }
            catch (FaultException e)
            {
                ResurrectInnerException(e);
                throw;
            }
        }

        public void ExportTemplates(List<MachineObjectReference> machineObjects)
        {
            if (machineObjects == null) throw new ArgumentNullException("machineObjects");
            CheckConnected();
            try
            {
                ReferenceType[] referenceObjects = new ReferenceType[machineObjects.Count];
                int i = 0;
                foreach (var reference in machineObjects)
                {
                    referenceObjects[i++] = XmlObjectFactory.CreateMachineObjectReference(reference);
                }
                Call(() => _soapClient.ExportTemplates(referenceObjects));
            }
            catch (FaultException e)
            {
                ResurrectInnerException(e);
                throw;
            }
        }

        public void ImportDeviceConfig(List<MachineObjectReference> machineObjects)
        {
            if (machineObjects == null) throw new ArgumentNullException("machineObjects");
            CheckConnected();
            try
            {
                ReferenceType[] referenceObjects = new ReferenceType[machineObjects.Count];
                int i = 0;
                foreach (var reference in machineObjects)
                {
                    referenceObjects[i++] = XmlObjectFactory.CreateMachineObjectReference(reference);
                }
                Call(() => _soapClient.ImportDeviceConfig(referenceObjects));
            }
            catch (FaultException e)
            {
                ResurrectInnerException(e);
                throw;
            }
        }
        public void ExportDeviceConfig(List<MachineObjectReference> machineObjects)
        {
            if (machineObjects == null) throw new ArgumentNullException("machineObjects");
            CheckConnected();
            try
            {
                ReferenceType[] referenceObjects = new ReferenceType[machineObjects.Count];
                int i = 0;
                foreach (var reference in machineObjects)
                {
                    referenceObjects[i++] = XmlObjectFactory.CreateMachineObjectReference(reference);
                }
                Call(() => _soapClient.ExportDeviceConfig(referenceObjects));
            }
            catch (FaultException e)
            {
                ResurrectInnerException(e);
                throw;
            }
        }
        public void PersistDeviceConfig(List<MachineObjectReference> machineObjects)
        {
            if (machineObjects == null) throw new ArgumentNullException("machineObjects");
            CheckConnected();
            try
            {
                ReferenceType[] referenceObjects = new ReferenceType[machineObjects.Count];
                int i = 0;
                foreach (var reference in machineObjects)
                {
                    referenceObjects[i++] = XmlObjectFactory.CreateMachineObjectReference(reference);
                }
                Call(() => _soapClient.PersistDeviceConfig(referenceObjects));
            }
            catch (FaultException e)
            {
                ResurrectInnerException(e);
                throw;
            }
        }

        #region GetDataVersions

        public Version GetActivityDataVersion()
        {
            CheckConnected();
            var xmlVersion = Call(() => _soapClient.GetDataVersion());
            return new Version(xmlVersion.activities);
        }

        public Version GetMachineObjectDataVersion()
        {
            CheckConnected();
            var xmlVersion = Call(() => _soapClient.GetDataVersion());
            return new Version(xmlVersion.machineObjects);
        }
        #endregion

        #region SetSignal
        public void SetSignal(MachineObjectReference inputSignal, bool signalOn)
        {
            if (inputSignal == null) throw new ArgumentNullException("inputSignal");
            CheckConnected();
            Call(() => _soapClient.SetSignal(XmlObjectFactory.CreateMachineObjectReference(inputSignal), signalOn));
        }
        #endregion

        #region ResetTeachPoints
        public void ResetTeachPoints()
        {
            Call(() => _soapClient.ResetTeachPoints());
        }
        #endregion

        public void ResetTeachingAndCalibration(string robotArmModuleIdentification)
        {
            Call(() => _soapClient.ResetTeachingAndCalibration(robotArmModuleIdentification));
        }

        public void SetStackDrawerMagnetPlateLocation(MachineObjectReference stackDrawer, StackDrawerMagnetPlateLocation location)
        {
            var xmlLocation = (Telbezo.Palplus.PalPlusApi.PalPlusWebservice.StackDrawerMagnetPlateLocation) location;
            var xmlStackDrawer = XmlObjectFactory.CreateMachineObjectReference(stackDrawer);
            Call(() => _soapClient.SetStackDrawerMagnetPlateLocation(xmlStackDrawer, xmlLocation));
        }

        #region ValveDrive
        public string[] GetValveDriveConfigurationFileNames()
        {
            var filenames = Call(() => _soapClient.GetValveDriveConfigurationFileNames());
            return filenames;
        }

        public void SaveValveDriveConfiguration(string filename, byte[] data)
        {
            var valveDriveConfig = new ValveDriveConfigurationType();
            valveDriveConfig.filename = filename;
            valveDriveConfig.data = Convert.ToBase64String(data);
            valveDriveConfig.dataLength = data.Length;
            Call(() => _soapClient.StoreValveDriveConfiguration(valveDriveConfig));
        }

        public Stream GetValveDriveConfiguration(string filename)
        {
            var valveDriveConfig = Call(() => _soapClient.GetValveDriveConfiguration(filename));
            if (valveDriveConfig != null && valveDriveConfig.data != null)
            {
                return new MemoryStream(Convert.FromBase64String(valveDriveConfig.data), 0, valveDriveConfig.dataLength);
            }
            return null;
        }

        public void DeleteValveDriveConfiguration(string filename)
        {
            Call(() => _soapClient.DeleteValveDriveConfiguration(filename));
        }
        #endregion

        #region IMachineObjectDataService 2.1
        public IEnumerable<IMachineObjectData> GetMachineObjects(ParameterFragment parameterFragment)
        {
            CheckConnected();
            List<IMachineObjectData> machineObjects = new List<IMachineObjectData>();
            var xmlMachineObjects = Call(() => _soapClient.GetMachineObjects(XmlObjectFactory.ToParameterFragment(parameterFragment)));
            foreach (var xmlMachineObject in xmlMachineObjects)
            {
                machineObjects.Add(DataObjectFactory.CreateMachineObject(FindMachineObjectDescription(xmlMachineObject.descriptionName), xmlMachineObject));
            }
            return machineObjects;
        }

        public IEnumerable<IMachineObjectData> GetMachineObjects(ParameterFragment parameterFragment, bool recurse)
        {
            CheckConnected();
            var machineObjects = new List<IMachineObjectData>();
            if (recurse)
            {
                foreach (var xmlMachineObject in
                    Call(() => _soapClient.GetMachineObjectsRecursive(XmlObjectFactory.ToParameterFragment(parameterFragment))))
                {
                    var description = FindMachineObjectDescription(xmlMachineObject.descriptionName);
                    if (description == null)
                    {
                        logger.Error("Cannot find {0} Description. ", xmlMachineObject.descriptionName);
                        continue;
                    }
                    machineObjects.Add(DataObjectFactory.CreateMachineObject(description, xmlMachineObject));
                }
            }
            else
            {
                foreach (var xmlMachineObject in Call(() => _soapClient.GetMachineObjects(XmlObjectFactory.ToParameterFragment(parameterFragment))))
                {
                    var description = FindMachineObjectDescription(xmlMachineObject.descriptionName);
                    if (description == null)
                    {
                        logger.Error("Cannot find {0} Description. ", xmlMachineObject.descriptionName);
                        continue;
                    }
                    machineObjects.Add(DataObjectFactory.CreateMachineObject(description, xmlMachineObject));
                }
            }
            return machineObjects;
        }

        public IEnumerable<IMachineObjectData> GetMachineObjects(MachineObjectReference descriptionReference)
        {
            CheckConnected();
            return GetMachineObjects(descriptionReference, ParameterFragment.All);
        }

        public IEnumerable<IMachineObjectData> GetMachineObjects(MachineObjectReference descriptionReference, ParameterFragment parameterFragment)
        {
            return GetMachineObjects(descriptionReference, parameterFragment, false);
        }

        public IEnumerable<IMachineObjectData> GetMachineObjects(MachineObjectReference descriptionReference, ParameterFragment parameterFragment, bool recurse)
        {
            CheckConnected();
            if (descriptionReference == null) throw new ArgumentNullException("descriptionReference");
            var machineObjectsList = new List<IMachineObjectData>();
            var xmlMachineObjects = Call(() =>
                _soapClient.GetMachineObjectsOfType(
                    XmlObjectFactory.CreateMachineObjectReference(descriptionReference),
                    XmlObjectFactory.ToParameterFragment(parameterFragment),
                    recurse));
            foreach (var xmlMachineObject in xmlMachineObjects)
            {
                var description = FindMachineObjectDescription(xmlMachineObject.descriptionName);
                if (description != null)
                {
                    machineObjectsList.Add(DataObjectFactory.CreateMachineObject(description, xmlMachineObject));
                }
            }
            return machineObjectsList;
        }

        public ITree<MachineObjectReference> GetMachineObjectTree(MachineObjectReference machineObject)
        {
            var xmlTree = Call(() => _soapClient.GetMachineObjectTree(machineObject == null ? null : XmlObjectFactory.CreateMachineObjectReference(machineObject))).SingleOrDefault();
            if (xmlTree == null)
                return null;
            var tree = DataObjectFactory.CreateMachineObjectTree(xmlTree);
            return tree;
        }

        public IEnumerable<ITree<MachineObjectReference>> GetMachineObjectTrees()
        {
            var trees = new List<ITree<MachineObjectReference>>();
            var xmlTrees = Call(() => _soapClient.GetMachineObjectTree(null));
            foreach (var xmlTree in xmlTrees)
            {
                trees.Add(DataObjectFactory.CreateMachineObjectTree(xmlTree));
            }
            return trees;
        }
        #endregion

        #region IActivityDataService 2.1
        public IEnumerable<IMachineObjectDescriptionData> GetMachineObjectDescriptions()
        {
            return _descriptionDataCache.GetMachineObjectDescriptions();
        }

        public IEnumerable<IMachineObjectDescriptionData> GetMachineObjectDescriptionsByCapability(string capability)
        {
            if (capability == null) throw new ArgumentNullException("capability");
            try
            {
                var machineObjectDescriptionsDataList = new List<IMachineObjectDescriptionData>();
                foreach (var description in _descriptionDataCache.GetMachineObjectDescriptions())
                {
                    //If the Description has the sought Capability, it will be part of the list, else not
                    if(description.HasCapability(capability))
                        machineObjectDescriptionsDataList.Add(description);
                }
                return machineObjectDescriptionsDataList;
            }
            catch (FaultException e)
            {
                ResurrectInnerException(e);
                throw;
            }
        }

        public IEnumerable<IMachineObjectDescriptionData> GetSupportedMachineObjectChildren(MachineObjectReference reference)
        {
            if (reference == null) throw new ArgumentNullException("reference");
            CheckConnected();
            var requestReference = new ReferenceType();
            requestReference.descriptionName = reference.DescriptionName;
            requestReference.name = reference.ObjectName;
            var machineObjectDescriptionsList = new List<IMachineObjectDescriptionData>();
            var xmlMachineObjects = Call(() => _soapClient.GetSupportedMachineObjectChildren(requestReference));
            foreach (var xmlMachineObject in xmlMachineObjects)
            {
                machineObjectDescriptionsList.Add(_descriptionDataCache.GetMachineObjectDescription(xmlMachineObject.descriptionName));
            }
            return machineObjectDescriptionsList;
        }

        public IMachineObjectDescriptionData GetMachineObjectDescription(string descriptionName)
        {
            if (string.IsNullOrEmpty(descriptionName)) throw new ArgumentException("invalid descriptionName specified");
            return _descriptionDataCache.GetMachineObjectDescription(descriptionName);
        }
        #endregion

        #region ICapabilityDataService 2.1
        public IEnumerable<ICapabilityDescriptionData> GetCapabilityDescriptions()
        {
            return _descriptionDataCache.GetCapabilityDescriptions();
        }

        public ICapabilityDescriptionData GetCapabilityDescription(string capabilityName)
        {
            if (string.IsNullOrEmpty(capabilityName)) throw new ArgumentException("invalid capabilityName specified");
            return _descriptionDataCache.GetCapabilityDescription(capabilityName);
        }
        #endregion

        #region IActivityDataService 2.1
        public IEnumerable<IActivityDescriptionData> GetActivityDescriptions()
        {
            return _descriptionDataCache.GetActivityDescriptions(false);
        }

        public IEnumerable<IActivityDescriptionData> GetActivityDescriptions(bool includeUnavailable)
        {
            return _descriptionDataCache.GetActivityDescriptions(includeUnavailable);
        }

        public IActivityDescriptionData GetActivityDescription(string activityName)
        {
            if (string.IsNullOrEmpty(activityName)) throw new ArgumentException("invalid ActivityName specified");
            return _descriptionDataCache.GetActivityDescription(activityName, false);
        }

        public IActivityDescriptionData GetActivityDescription(string activityName, bool includeUnavailable)
        {
            if (string.IsNullOrEmpty(activityName)) throw new ArgumentException("invalid ActivityName specified");
            return _descriptionDataCache.GetActivityDescription(activityName, includeUnavailable);
        }

        public bool CheckActivityAvailability(string activityName)
        {
            return _descriptionDataCache.GetActivityDescription(activityName, false) != null;
        }

        public IEnumerable<IActivityDescriptionData> GetUtilityActivities(MachineObjectReference machineObjectReference)
        {
            if (machineObjectReference == null) throw new ArgumentNullException("machineObjectReference");
            CheckConnected();
            string descriptionName = machineObjectReference.DescriptionName;
            var activityDescriptionList = new List<IActivityDescriptionData>();
            var xmlActivityDescriptions = Call(() => _soapClient.GetUtilityActivities(descriptionName));
            foreach (var xmlActivityDescription in xmlActivityDescriptions)
            {
                activityDescriptionList.Add(DataObjectFactory.CreateActivityDescription(xmlActivityDescription));
            }
            return activityDescriptionList;
        }
        #endregion

        #region GetMatchingReferences
        public IEnumerable<MachineObjectReference> GetMachineObjectsReferences(MachineObjectReference option)
        {
            if (option == null) throw new ArgumentNullException("option");
            CheckConnected();
            List<MachineObjectReference> results = new List<MachineObjectReference>();
            var referenceData = XmlObjectFactory.CreateMachineObjectReference(option);
            foreach (var xmlReference in Call(() => _soapClient.GetMachineObjectsReferences(referenceData)))
            {
                results.Add(DataObjectFactory.CreateMachineObjectReference(xmlReference));
            }
            return results;
        }

        public IEnumerable<MachineObjectReference> GetMatchingObjects(MachineObjectReference machineObjectReference, ActivityOperation parameter)
        {
            if (machineObjectReference == null) throw new ArgumentNullException("machineObjectReference");
            if (parameter == null) throw new ArgumentNullException("parameter");
            CheckConnected();
            List<MachineObjectReference> results = new List<MachineObjectReference>();
            var referenceData = XmlObjectFactory.CreateMachineObjectReference(machineObjectReference);
            foreach (var xmlReference in Call(() => _soapClient.GetMatchingMachineObjects(referenceData, parameter.Name)))
            {
                results.Add(DataObjectFactory.CreateMachineObjectReference(xmlReference));
            }
            return results;
        }
        #endregion

        #region GenerateObjectName
        public string GenerateObjectName(MachineObjectReference descriptionReference)
        {
            if (descriptionReference == null) throw new ArgumentNullException("descriptionReference");
            CheckConnected();
            if (!descriptionReference.IsDescriptionReference)
            {
                throw new PalInvalidResourceException(descriptionReference.DescriptionName);
            }
            return Call(() => _soapClient.GenerateObjectName(descriptionReference.DescriptionName));
        }
        #endregion

        #region SaveMachineObject
        public void SaveMachineObject(IMachineObjectData machineObjectData)
        {
            if (machineObjectData == null) throw new ArgumentNullException("machineObjectData");
            CheckConnected();
            var xmlData = XmlObjectFactory.CreateMachineObject(machineObjectData);
            Call(() => _soapClient.SaveMachineObject(xmlData));
        }
        #endregion

        public void SetTeachingReference(Vector teachingReference)
        {
            CheckConnected();
            var xmlTeachingReference = new Telbezo.Palplus.PalPlusApi.PalPlusWebservice.Vector {
                x = teachingReference.X,
                y = teachingReference.Y,
                z = teachingReference.Z,
                unit = teachingReference.Unit.UnitSymbol ?? String.Empty
            };
            Call(() => _soapClient.SetTeachingReference(xmlTeachingReference));
        }

        #region Teaching
        public void SetToolCalibration(RobotResources robotResource, MachineObjectReference machineObjectReference, Vector calibration, int referencePointId)
        {
            if (robotResource != RobotResources.Robot1 && robotResource != RobotResources.Robot2) throw new ArgumentException("robotResource");
            if (machineObjectReference == null) throw new ArgumentNullException("machineObjectReference");

            CheckConnected();
            var xmlRobotResources = XmlObjectFactory.ToRobotResources(robotResource);
            var xmlMachineObjectReference = XmlObjectFactory.CreateMachineObjectReference(machineObjectReference);
            var xmlCalibration = new Telbezo.Palplus.PalPlusApi.PalPlusWebservice.Vector
            {
                x = calibration.X, 
                y = calibration.Y, 
                z = calibration.Z, 
                unit = calibration.Unit.UnitSymbol ?? String.Empty
            };
            Call(() => _soapClient.SetToolCalibration(xmlRobotResources, xmlMachineObjectReference, xmlCalibration, referencePointId));
        }

        public void ExecuteToolTeachingAdapterAction(MachineObjectReference machineObjectReference, ToolTeachingAdapterAction action)
        {
            if (machineObjectReference == null) throw new ArgumentNullException("machineObjectReference");
            CheckConnected();
            var xmlMachineObjectReference = XmlObjectFactory.CreateMachineObjectReference(machineObjectReference);
            Telbezo.Palplus.PalPlusApi.PalPlusWebservice.ToolTeachingAdapterAction xmlAction;
            switch (action)
            {
                case ToolTeachingAdapterAction.PrepareForInstallation:
                    xmlAction = Telbezo.Palplus.PalPlusApi.PalPlusWebservice.ToolTeachingAdapterAction.PrepareForInstallation;
                    break;
                case ToolTeachingAdapterAction.Installed:
                    xmlAction = Telbezo.Palplus.PalPlusApi.PalPlusWebservice.ToolTeachingAdapterAction.Installed;
                    break;
                case ToolTeachingAdapterAction.PrepareForRemoval:
                    xmlAction = Telbezo.Palplus.PalPlusApi.PalPlusWebservice.ToolTeachingAdapterAction.PrepareForRemoval;
                    break;
                case ToolTeachingAdapterAction.Removed:
                    xmlAction = Telbezo.Palplus.PalPlusApi.PalPlusWebservice.ToolTeachingAdapterAction.Removed;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("action", action, null);
            }
            Call(() => _soapClient.ExecuteToolTeachingAdapterAction(xmlMachineObjectReference, xmlAction));
        }

        public void Teach(RobotResources robotResource, MachineObjectReference machineObjectReference, IEnumerable<Vector> teachPoints)
        {
            if (robotResource != RobotResources.Robot1 && robotResource != RobotResources.Robot2) throw new ArgumentException("robotResource");
            if (machineObjectReference == null) throw new ArgumentNullException("machineObjectReference");
            if (teachPoints == null) throw new ArgumentNullException("teachPoints");
            CheckConnected();

            var xmlRobotResources = XmlObjectFactory.ToRobotResources(robotResource);
            var xmlMachineObjectReference = XmlObjectFactory.CreateMachineObjectReference(machineObjectReference);
            var xmlTeachPoints = XmlObjectFactory.CreateTeachPoints(teachPoints);

            Call(() => _soapClient.Teach(xmlRobotResources, xmlMachineObjectReference, xmlTeachPoints));
        }
        #endregion

        #region GetSystemMessages
        public IEnumerable<ISystemMessage> GetSystemMessages()
        {
            CheckConnected();
            var messages = new List<ISystemMessage>();
            var xmlMessages = Call(() => _soapClient.GetSystemMessages());
            foreach (var message in xmlMessages)
            {
                messages.Add(DataObjectFactory.CreateSystemMessage(message));
            }
            return messages;
        }
        #endregion

        public void PersistMachineConfiguration()
        {
            CheckConnected();
            Call(() => _soapClient.PersistMachineConfiguration());
        }

        #endregion

        #region IService
        /// <remarks/>
        public override bool IsConnected
        {
            get { return _parent.ChannelState == ChannelState.Opened || _parent.ChannelState == ChannelState.Opening; }
        }

        /// <remarks/>
        public override Uri ConnectedEndpoint
        {
            get
            {
                return _parent.ConnectedEndpoint;
            }
        }
        #endregion

        protected internal override void OpenProxy(Uri connectionEndpoint)
        {
            _parent.OpenProxy(connectionEndpoint);
        }

        protected internal override void CloseProxy()
        {
            _parent.CloseProxy();
        }

        internal class CacheItem
        {
            internal ParameterFragment Fragment;
            internal IMachineObjectData Data;

            internal CacheItem(IMachineObjectData machineObject)
            {
                Fragment = ParameterFragment.None;
                Data = machineObject;
            }

            internal CacheItem(IMachineObjectData machineObject, ParameterFragment fragment)
            {
                Fragment = fragment;
                Data = machineObject;
            }
        }
    }
}
