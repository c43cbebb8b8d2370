/*
 * Implements a SOAP client for the robot's web service, exposing control, data, execution,
 * maintenance, status and remote-connection interfaces on one object. Most operations call
 * CheckConnected and pass a lambda over soapClient to the base class Call helper, converting
 * between local types and generated web-service types with XmlObjectFactory and DataObjectFactory.
 * Configuration reads can be answered from an offline mirror (_configurationMirrorObjectCache),
 * which is filled either by PreConnect from a stored file or by Connect from the robot; writes go
 * to the robot first and then to the mirror. Connect runs, in order, the availability check,
 * session opening, protocol-feature and description loading, mirror synchronization and
 * event-service startup, and reports progress through a NotificationMetronome; Disconnect undoes
 * these steps. ChannelState transitions drive ConnectionState, which sets or resets the
 * channelReady event that IConnectionContext callers wait on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading;
using System.Xml;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Cryptography;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Base.ParameterFramework;
using Telbezo.Palplus.PalPlusApi.Offline;
using Telbezo.Palplus.PalPlusApi.PalPlusWebservice;
using Mathematics = Telbezo.Palplus.Base.Mathematics;
using Messaging = Telbezo.Palplus.Base.Messaging;
using Units = Telbezo.Palplus.Base.Units;
using Notification = Telbezo.Palplus.Base.Notification;
using RobotAxis = Telbezo.Palplus.Base.RobotAxis;
using RobotPart = Telbezo.Palplus.Base.RobotPart;
using RobotResources = Telbezo.Palplus.Base.RobotResources;
using TeachingMode = Telbezo.Palplus.Base.TeachingMode;
using AccessLevels = Telbezo.Palplus.Base.AccessLevels;
using SystemFeature = Telbezo.Palplus.Base.SystemFeature;
using ToolTeachingAdapterAction = Telbezo.Palplus.Base.ToolTeachingAdapterAction;
using StackDrawerMagnetPlateLocation = Telbezo.Palplus.Base.StackDrawerMagnetPlateLocation;
using ParameterFragment = Telbezo.Palplus.Base.ParameterFramework.ParameterFragment;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
	/// <summary>
	/// PalPlus SOAP client implementation.
	/// </summary>
	internal class RemotePalPlusMachineService
		: RemoteServiceBase
		, IMachineControlService
		, IService
		, IMachineDataService
		, IMachineExecutionService
		, IMachineMaintenanceService
		, IMachineRemoteService
		, IConnectionContext
		, IClientProxyFactory<PalPlusMachineWebserviceSoapClient>
		, IDisposable
		, IMachineStatusService
        , IDataLogsToEventsMediator
    {
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// ValidateCompatibility accepts a server only when its reported version equals this value
        /// exactly, so a newer server version is rejected just like an older one.
        /// </summary>
        public static readonly Version RequiredProtocolVersion = ProtocolVersions.RemotePalPlusMachineService_Version;

        public event EventHandler<StateDescriptionEventArgs> OperationModeChanged;
        public event EventHandler SystemAlarmsChanged;

        /// <summary>
        /// The token is computed on first read as an MD5-derived Guid of ClientId and the edition's
        /// identity token, then cached. The ClientId setter clears the cache whenever the id
        /// changes, so the next read recomputes it for the new id.
        /// </summary>
        internal Guid AuthenticationToken
        {
            get
            {
                if (!_authenticationToken.HasValue)
                {
                    logger.Info("Client {0} edition", EditionHelper.Current);
                    var identityToken = EditionHelper.GetClientIdentityToken();
                    _authenticationToken = MD5Helper.CalculateMD5HashAsGuid(this.ClientId, identityToken);
                }
                return _authenticationToken.Value;
            }
        }

	    #region IMachineControlService

        public StateDescription GetStateDescription()
        {
            // CheckConnected runs before any web-service traffic. Most remote members below follow
            // the same order: argument checks, then CheckConnected, then Call.
            CheckConnected();
            return Call(() => DataObjectFactory.CreateStateDescription(soapClient.GetStateDescription()));
        }

        public void EnterOperationSetupMode(Guid clientId)
        {
            CheckConnected();
            Call(() => soapClient.EnterOperationSetupMode(clientId));
        }

        public void EnterBackupRestoreMode(Guid clientId)
        {
            CheckConnected();
            Call(() => soapClient.EnterBackupRestoreMode(clientId));
        }

        public void EnterActivityExecutionMode(Guid clientId)
        {
            CheckConnected();
            Call(() => soapClient.EnterActivityExecutionMode(clientId));
        }

        public void SetExclusiveAccess(Guid clientId)
        {
            CheckConnected();
            Call(() => soapClient.SetExclusiveAccess(clientId));
        }

        public void SetSharedAccess(Guid clientId)
        {
            CheckConnected();
            Call(() => soapClient.SetSharedAccess(clientId));
        }

        public bool LockResource(Guid clientId, RobotResources resource)
        {
            CheckConnected();
            // The local RobotResources value is converted to the generated web-service enum before
            // it is sent, and the server's bool answer is returned unchanged.
            return Call(() => soapClient.LockResource(clientId, XmlObjectFactory.ToRobotResources(resource)));
        }

        public bool UnlockResource(Guid clientId, RobotResources resource)
        {
            CheckConnected();
            return Call(() => soapClient.UnlockResource(clientId, XmlObjectFactory.ToRobotResources(resource)));
        }

        /// <inheritdoc/>
        public bool CanLockResource(Guid clientId, RobotResources resources)
        {
            return Call(() => soapClient.CanLockResource(clientId, XmlObjectFactory.ToRobotResources(resources)));
        }

        /// <inheritdoc/>
        public RobotResources GetLockResource(Guid clientId)
        {
            // The web service has no call of its own for this; its state description carries the
            // locked resources.
            return GetStateDescription().LockedResources;
        }

        /// <inheritdoc/>
        public void ResolveAlarm(Messaging.ISystemMessage message, Messaging.MessageAction alarmAction)
        {
            // Both argument checks run before CheckConnected, so a null argument is reported even
            // while disconnected.
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            if (alarmAction == null)
            {
                throw new ArgumentNullException("alarmAction");
            }

            CheckConnected();

            // The server identifies the chosen action by its zero-based position in
            // message.AvailableActions, not by value. For actions [Retry, Abort, Ignore] and
            // alarmAction Abort, the loop stops with actionIndex 1. Equals decides the match, so
            // with duplicate actions the first one wins.
            var found = false;
            var actionIndex = 0;
            foreach (var action in message.AvailableActions)
            {
                if (action.Equals(alarmAction))
                {
                    found = true;
                    break;
                }
                actionIndex++;
            }
            // The remote call is made only when a match was found. Otherwise nothing is sent, and
            // PalInvalidResourceException is thrown below.
            if (found)
            {
                Call(() => soapClient.ResolveAlarm(message.Id, actionIndex));
                return;
            }

            throw new PalInvalidResourceException("invalid alarmAction specified");
        }

        /// <inheritdoc/>
        public bool IsTerminalOperation
        {
            // The property is write-only: each assignment is forwarded straight to the server, and
            // no value is kept locally.
            set
            {
                CheckConnected();
                Call(() => soapClient.SetIsTerminalOperation(value));
            }
        }

        /// <inheritdoc/>
        public void EnableCollisionAvoidance()
        {
            CheckConnected();
            // Enabling and disabling go through one web method that takes a bool, so true here and
            // false in DisableCollisionAvoidance are the only difference.
            Call(() => soapClient.EnableCollisionAvoidance(true));
        }

        /// <inheritdoc/>
        public void DisableCollisionAvoidance()
        {
            CheckConnected();
            Call(() => soapClient.EnableCollisionAvoidance(false));
        }

        /// <inheritdoc/>
        public bool IsToolEepromAccessEnabled(MachineObjectReference robotArm)
        {
            CheckConnected();
            // The reference is converted before Call is entered, so an exception from the
            // conversion is thrown outside the Call wrapper.
            var robotArmReference = XmlObjectFactory.CreateMachineObjectReference(robotArm);
            return Call(() => soapClient.IsToolEepromAccessEnabled(robotArmReference));
        }

        /// <inheritdoc/>
        public void EnableToolEepromAccess(MachineObjectReference robotArm)
        {
            CheckConnected();
            var robotArmReference = XmlObjectFactory.CreateMachineObjectReference(robotArm);
            Call(() => soapClient.EnableToolEepromAccess(robotArmReference));
        }

        /// <inheritdoc/>
        public void DisableToolEepromAccess(MachineObjectReference robotArm)
        {
            CheckConnected();
            var robotArmReference = XmlObjectFactory.CreateMachineObjectReference(robotArm);
            Call(() => soapClient.DisableToolEepromAccess(robotArmReference));
        }

        /// <inheritdoc/>
        public AccessLevels CheckAccessLevels()
        {
            return Call(() => DataObjectFactory.ToAccessLevels(soapClient.CheckAccessLevels()));
        }

        /// <summary>
        /// Raised from the "OperationModeChanged" consumer registered in RegisterEventConsumers;
        /// without subscribers the event is dropped.
        /// </summary>
        private void OnOperationModeChanged(StateDescriptionEventArgs args)
        {
            if (OperationModeChanged != null)
            {
                OperationModeChanged(this, args);
            }
        }

        private void OnSystemAlarmsChanged()
        {
            if (SystemAlarmsChanged != null)
            {
                SystemAlarmsChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises NotificationReceived. The constructor subscribes this object's own private
        /// OnNotificationReceived(object, NotificationEventArgs) to that event, so every
        /// notification raised here also reaches the DisconnectRequested handling.
        /// </summary>
        internal void OnNotificationReceived(NotificationEventArgs args)
        {
            if (NotificationReceived != null)
            {
                NotificationReceived(this, args);
            }
        }
	    #endregion


		#region IMachineDataService
	    public event EventHandler<MachineObjectEventArgs> MachineObjectChanged;
        public event EventHandler<ActivityEventArgs> ActivityChanged;

		/// <inheritdoc/>
		public bool IsReadOnly
		{
			get
			{
				// Remote data can always be written, so this is fixed at false.
				return false;
			}
		}

		/// <inheritdoc/>
		public bool UsesConfigurationCache
		{
			get
			{
				// Returns the raw flag, while UseConfigurationMirroring also requires a non-null
				// mirror. They differ when mirror loading in UpdateConfigurationMirrorCache fails:
				// the flag stays true but the cache is set to null.
				return _useConfigurationMirroring;
			}
		}

		/// <inheritdoc/>
		public ISystemInformation GetSystemInformation()
		{
			// For lookups like this one, an active mirror answers alone; a null or empty mirror
			// result is returned as is and the robot is not asked. Only the GetMachineObject and
			// GetMachineObjects overloads fall back to the robot.
			if (UseConfigurationMirroring)
			{
				return _configurationMirrorObjectCache.GetSystemInformation();
			}
			return _remoteConfigurationDataService.GetSystemInformation();
		}

		/// <inheritdoc/>
		public IEnumerable<IMachineObjectData> GetMachineObjectByName(string name)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}
			if (UseConfigurationMirroring)
			{
				return _configurationMirrorObjectCache.GetMachineObjectByName(name);
			}
			return _remoteConfigurationDataService.GetMachineObjectByName(name);
		}

		/// <inheritdoc/>
		public IEnumerable<IMachineObjectData> GetMachineObjectByName(IEnumerable<string> pathNames)
		{
			if (pathNames == null)
			{
				throw new ArgumentNullException("pathNames");
			}
			if (UseConfigurationMirroring)
			{
				return _configurationMirrorObjectCache.GetMachineObjectByName(pathNames);
			}
			return _remoteConfigurationDataService.GetMachineObjectByName(pathNames);
		}

		/// <inheritdoc/>
		public IEnumerable<String> GetMachineObjectPath(MachineObjectReference reference)
		{
			if (reference == null)
			{
				throw new ArgumentNullException("reference");
			}
			if (UseConfigurationMirroring)
			{
				return _configurationMirrorObjectCache.GetMachineObjectPath(reference);
			}
			return _remoteConfigurationDataService.GetMachineObjectPath(reference);
		}

		/// <inheritdoc/>
		public IMachineObjectData GetMachineObject(MachineObjectReference objectReference, ParameterFragment parameterFragment, bool updateCache)
		{
			if (objectReference == null)
			{
				throw new ArgumentNullException("objectReference");
			}
			// Description and capability references can match many objects, so a lookup for a
			// single object rejects them before any cache or remote access.
			if(objectReference.IsDescriptionReference || objectReference.IsCapabilityReference)
			{
				throw new PalAmbiguousResourceException("The specified MachineObjectReference does not reference a single MachineObject");
			}

		    // With updateCache false the two-argument overload is used, which tries the mirror
		    // first. With true the mirror is bypassed, the robot is read, and a non-null result is
		    // written back to the mirror if the fragment covers the mirror's level.
		    if (!updateCache)
		    {
				//Query offline mirror and fallback to robot if necessary
				return GetMachineObject(objectReference, parameterFragment);
		    }

			//query robot (do not used the mirror)
		    var result = _remoteConfigurationDataService.GetMachineObject(objectReference, parameterFragment, true);
			//update mirror cache after read from robot
			if (result != null)
			{
				UpdateConfigurationMirror(new[] { result }, parameterFragment);
			}
			return result;
		}

	    /// <summary>
	    /// Decides whether a read may be served from the mirror. Mirroring off gives false. Offline
	    /// gives true, since no robot is reachable. Online, a fragment with the Diagnostic flag
	    /// gives false. Example: mirroring on, online, Basic|Diagnostic gives false; offline with
	    /// the same fragment gives true.
	    /// </summary>
	    private bool CheckUseConfigurationMirror(ParameterFragment parameterFragment)
	    {
	        if (!UseConfigurationMirroring)
	        {
	            return false;
	        }

	        if (ConnectionState == ConnectionState.Offline)
	        {
				return true;
	        }

            if (parameterFragment.HasFlag(ParameterFragment.Diagnostic))
            {
				//Force remote read (read diagnostics also not in the offline mirror)
                return false;
            }

		    return true;
	    }

		/// <inheritdoc/>
		public IMachineObjectData GetMachineObject(MachineObjectReference objectReference, ParameterFragment parameterFragment)
		{
			if (objectReference == null)
			{
				throw new ArgumentNullException("objectReference");
			}
			if (objectReference.IsDescriptionReference || objectReference.IsCapabilityReference)
			{
				throw new PalAmbiguousResourceException("The specified MachineObjectReference does not reference a single MachineObject");
			}

            // A null from the mirror counts as a miss, and the method falls through to the offline
            // check and then to the robot.
            if (CheckUseConfigurationMirror(parameterFragment))
            {
				//Query offline mirror
				var result = _configurationMirrorObjectCache.GetMachineObject(objectReference, parameterFragment);
				if (result != null)
				{
					return result;
				}
			}

			// When offline, a mirror miss yields null rather than an exception, so callers must
			// handle a null result.
			if (ConnectionState == ConnectionState.Offline)
            {
				//Only offline available
				return null;
			}

			//Read from robot if not found in cache
			var onlineObject = _remoteConfigurationDataService.GetMachineObject(objectReference, parameterFragment);
			//update the mirror with the remote result
			if (onlineObject != null)
			{
				UpdateConfigurationMirror(new[] {onlineObject}, parameterFragment);
			}
			return onlineObject;
		}

        public IMachineObjectData GetMachineObject(Guid objectId, ParameterFragment parameterFragment)
        {
            // Guid.Empty is treated as a missing id and reported as ArgumentNullException.
            if (Guid.Empty == objectId)
            {
                throw new ArgumentNullException("objectId");
            }

            if (CheckUseConfigurationMirror(parameterFragment))
            {
                //Query offline mirror
                var result = _configurationMirrorObjectCache.GetMachineObject(objectId, parameterFragment);
                if (result != null)
                {
                    return result;
                }
            }

            if (ConnectionState == ConnectionState.Offline)
            {
                //Only offline available
                return null;
            }

            //Read from robot if not found in cache
            var onlineObject = _remoteConfigurationDataService.GetMachineObject(objectId, parameterFragment);
            //update the mirror with the remote result
            if (onlineObject != null)
            {
                UpdateConfigurationMirror(new[] { onlineObject }, parameterFragment);
            }
            return onlineObject;
        }

		/// <inheritdoc/>
		public IMachineObjectData GetMachineObjectParent(IMachineObjectData childObject, ParameterFragment parameterFragment)
		{
			if (childObject == null)
			{
				throw new ArgumentNullException("childObject");
			}

            // Same mirror-then-robot order as GetMachineObject, but the remote result for the
            // parent is not written back to the mirror.
            if (CheckUseConfigurationMirror(parameterFragment))
			{
				//Query offline mirror
				var result = _configurationMirrorObjectCache.GetMachineObjectParent(childObject, parameterFragment);
				if (result != null)
				{
					return result;
				}
			    //Offline not supported yet => fall back to online
			}
			if (ConnectionState == ConnectionState.Offline)
            {
				//Only offline available
				return null;
			}
			return _remoteConfigurationDataService.GetMachineObjectParent(childObject, parameterFragment);
		}

		/// <summary>
		/// Objects are stored only when their fragment contains every flag of the mirror's
		/// SynchronizedParameterFragment, because HasFlag checks all bits. With a mirror level of
		/// Basic|ParentChild, data read as Basic alone is not stored, while
		/// Basic|ParentChild|Diagnostic is. This keeps the mirror from holding objects with less
		/// data than its level promises.
		/// </summary>
		private void UpdateConfigurationMirror(IEnumerable<IMachineObjectData> objects, ParameterFragment dataLevelOfTheObjects)
		{
			if (UseConfigurationMirroring)
			{
				//Update mirror only cached data
				var mirrorLevel = _configurationMirrorObjectCache.SynchronizedParameterFragment;
                if (dataLevelOfTheObjects.HasFlag(mirrorLevel))
                {
                    _configurationMirrorObjectCache.UpdateConfiguration(objects);
                }
            }
		}

		/// <inheritdoc/>
		public IMachineObjectData GetMachineObject(MachineObjectReference objectReference)
		{
            // Basic|ParentChild is the level PreConnect and UpdateConfigurationMirrorCache give
            // the mirror, so objects fetched remotely through this overload qualify for caching.
            return GetMachineObject(objectReference, ParameterFragment.Basic | ParameterFragment.ParentChild);
		}

		/// <inheritdoc/>
		public Boolean HasMachineObject(MachineObjectReference objectReference)
		{
			// Answered by the mirror alone when mirroring is active, with no fallback to the
			// robot.
			if (UseConfigurationMirroring)
			{
				return _configurationMirrorObjectCache.HasMachineObject(objectReference);
			}
			return _remoteConfigurationDataService.HasMachineObject(objectReference);
		}

		/// <inheritdoc/>
		public IMachineObjectData CreateMachineObject(MachineObjectReference reference)
		{
			if (reference == null)
			{
				throw new ArgumentNullException("reference");
			}
            // New objects are created on the robot only, then offered to the mirror as
            // Basic|ParentChild data, which matches the mirror's usual level.
            var result = _remoteConfigurationDataService.CreateMachineObject(reference);
            UpdateConfigurationMirror(new [] { result }, ParameterFragment.Basic | ParameterFragment.ParentChild);
			return result;
		}

		/// <inheritdoc/>
		public IMachineObjectData CreateMachineObject(MachineObjectReference child, MachineObjectReference parent)
		{
			return CreateMachineObject(child, parent, null);
		}

		/// <inheritdoc/>
		public IMachineObjectData CreateMachineObject(MachineObjectReference child, MachineObjectReference parent, Guid? newObjectId)
		{
			if (child == null)
			{
				throw new ArgumentNullException("child");
			}
			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}

			var result = _remoteConfigurationDataService.CreateMachineObject(child, parent, newObjectId);
            UpdateConfigurationMirror(new [] { result }, ParameterFragment.Basic | ParameterFragment.ParentChild);
			return result;
		}

		/// <inheritdoc/>
		public IMachineObjectData CopyMachineObject(MachineObjectReference machineObjectSource, MachineObjectReference machineObjectTarget)
		{
			if (machineObjectSource == null)
			{
				throw new ArgumentNullException("machineObjectSource");
			}
			if (machineObjectTarget == null)
			{
				throw new ArgumentNullException("machineObjectTarget");
			}

			var result = _remoteConfigurationDataService.CopyMachineObject(machineObjectSource, machineObjectTarget);
            UpdateConfigurationMirror(new [] { result }, ParameterFragment.Basic | ParameterFragment.ParentChild);
			return result;
		}

		/// <inheritdoc/>
		public MachineObjectReference CreateVial(MachineObjectReference target, int index, uint sampleScopeId)
		{
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}
			// Vials and volatile objects always go to the robot and are never mirrored.
			return _remoteConfigurationDataService.CreateVial(target, index, sampleScopeId);
		}

		/// <inheritdoc/>
		public IMachineObjectData GetVolatileObject(MachineObjectReference machineObjectReference, uint sampleScopeId)
		{
			if (machineObjectReference == null)
			{
				throw new ArgumentNullException("machineObjectReference");
			}
			return _remoteConfigurationDataService.GetVolatileObject(machineObjectReference, sampleScopeId);
		}

	    /// <inheritdoc/>
        public IMachineObjectData GetVolatileObject(MachineObjectReference machineObjectReference, ParameterFragment parameterFragment, uint sampleScopeId)
	    {
	        if (machineObjectReference == null)
	        {
	            throw new ArgumentNullException("machineObjectReference");
	        }
	        return _remoteConfigurationDataService.GetVolatileObject(machineObjectReference, parameterFragment, sampleScopeId);
	    }

	    /// <inheritdoc/>
		public void DeleteMachineObject(MachineObjectReference reference)
		{
			if (reference == null)
			{
				throw new ArgumentNullException("reference");
			}

			// The robot is changed first. If the remote delete throws, the mirror keeps the
			// object.
			_remoteConfigurationDataService.DeleteMachineObject(reference);

			if (UseConfigurationMirroring)
			{
				_configurationMirrorObjectCache.DeleteMachineObject(reference);
			}
		}


		/// <inheritdoc/>
		public IEnumerable<IMachineObjectData> GetMachineObjects()
		{
			return GetMachineObjects(ParameterFragment.Basic | ParameterFragment.ParentChild);
		}

		/// <inheritdoc/>
		public IEnumerable<InaccessibleSpaceData> GetObstacles()
		{
			//Obstacles have no cache
			return _remoteConfigurationDataService.GetObstacles();
		}

		/// <inheritdoc/>
		public void ResetMachineObjectParameters(MachineObjectReference machineObjectReference)
		{
			if (machineObjectReference == null)
			{
				throw new ArgumentNullException("machineObjectReference");
			}

			_remoteConfigurationDataService.ResetMachineObjectParameters(machineObjectReference);
		}

		/// <inheritdoc/>
		public void ResetMachineObjectParameters(MachineObjectReference machineObjectReference, IEnumerable<IParameterDescription> parameters)
		{
			if (machineObjectReference == null)
			{
				throw new ArgumentNullException("machineObjectReference");
			}

			_remoteConfigurationDataService.ResetMachineObjectParameters(machineObjectReference, parameters);
		}

		/// <inheritdoc/>
		public IEnumerable<IMachineObjectData> ImportTemplates(string pathToTemplateDirectory)
		{
			if (pathToTemplateDirectory == null)
			{
				throw new ArgumentNullException("pathToTemplateDirectory");
			}

			return _remoteConfigurationDataService.ImportTemplates(pathToTemplateDirectory);
		}

		/// <inheritdoc/>
		public void RegisterTemplates(List<MachineObjectReference> machineObjects)
		{
			if (machineObjects == null)
			{
				throw new ArgumentNullException("machineObjects");
			}

			_remoteConfigurationDataService.RegisterTemplates(machineObjects);
		}

		/// <inheritdoc/>
		public void ExportTemplates(List<MachineObjectReference> machineObjects)
		{
			if (machineObjects == null)
			{
				throw new ArgumentNullException("machineObjects");
			}

			_remoteConfigurationDataService.ExportTemplates(machineObjects);
		}

        /// <inheritdoc/>
        public void ImportDeviceConfig(List<MachineObjectReference> machineObjects)
        {
            if (machineObjects == null)
            {
                throw new ArgumentNullException("machineObjects");
            }

            _remoteConfigurationDataService.ImportDeviceConfig(machineObjects);
        }

        /// <inheritdoc/>
        public void ExportDeviceConfig(List<MachineObjectReference> machineObjects)
        {
            if (machineObjects == null)
            {
                throw new ArgumentNullException("machineObjects");
            }

            _remoteConfigurationDataService.ExportDeviceConfig(machineObjects);
        }

		/// <inheritdoc/>
		public void PersistDeviceConfig(List<MachineObjectReference> machineObjects)
		{
			if (machineObjects == null)
			{
				throw new ArgumentNullException("machineObjects");
			}
			_remoteConfigurationDataService.PersistDeviceConfig(machineObjects);
		}

		/// <inheritdoc/>
		public Version GetActivityDataVersion()
		{

			return _remoteConfigurationDataService.GetActivityDataVersion();
		}

		/// <inheritdoc/>
		public Version GetMachineObjectDataVersion()
		{
			return _remoteConfigurationDataService.GetMachineObjectDataVersion();
		}

		/// <inheritdoc/>
		public void SetSignal(MachineObjectReference inputSignal, bool signalOn)
		{
			if (inputSignal == null)
			{
				throw new ArgumentNullException("inputSignal");
			}
			_remoteConfigurationDataService.SetSignal(inputSignal, signalOn);
		}

		/// <inheritdoc/>
		public void ResetTeachPoints()
		{
			_remoteConfigurationDataService.ResetTeachPoints();
		}

		/// <inheritdoc/>
		public void ResetTeachingAndCalibration(string robotArmModuleIdentification)
		{
			_remoteConfigurationDataService.ResetTeachingAndCalibration(robotArmModuleIdentification);
		}

		/// <inheritdoc/>
		public void SetStackDrawerMagnetPlateLocation(MachineObjectReference stackDrawer, StackDrawerMagnetPlateLocation location)
		{
			_remoteConfigurationDataService.SetStackDrawerMagnetPlateLocation(stackDrawer, location);
		}

		/// <inheritdoc/>
		public string[] GetValveDriveConfigurationFileNames()
		{
			return _remoteConfigurationDataService.GetValveDriveConfigurationFileNames();
		}

		/// <inheritdoc/>
		public void SaveValveDriveConfiguration(string filename, byte[] data)
		{
			_remoteConfigurationDataService.SaveValveDriveConfiguration(filename, data);
		}

		/// <inheritdoc/>
		public Stream GetValveDriveConfiguration(string filename)
		{
			return _remoteConfigurationDataService.GetValveDriveConfiguration(filename);
		}

		/// <inheritdoc/>
		public void DeleteValveDriveConfiguration(string filename)
		{
			_remoteConfigurationDataService.DeleteValveDriveConfiguration(filename);
		}

		/// <summary>
		/// All machine objects provided by the server sorted by root.
		/// </summary>
		/// <param name="parameterFragment">Which data should be returned?</param>
		/// <returns>list of machine objects</returns>
		public IEnumerable<IMachineObjectData> GetMachineObjects(ParameterFragment parameterFragment)
		{
            // With the mirror chosen, its answer is final, even if it is empty.
            if (CheckUseConfigurationMirror(parameterFragment))
			{
				return _configurationMirrorObjectCache.GetMachineObjects(parameterFragment);
			}

            // Offline without a usable mirror answer gives null, not an empty sequence.
            if (ConnectionState == ConnectionState.Offline)
            {
				//Only offline available
				return null;
			}

			// ToList runs the remote query once, so the same materialized list is both handed to
			// the mirror and returned, instead of being enumerated twice.
			var result = _remoteConfigurationDataService.GetMachineObjects(parameterFragment).ToList();
			//update the mirror with the remote result
			UpdateConfigurationMirror(result, parameterFragment);
            return result;
		}

		/// <summary>
		/// All machine objects provided by the server sorted by root.
		/// </summary>
		/// <param name="parameterFragment">Which data should be returned?</param>
		/// <param name="recurse"></param>
		/// <returns>list of machine objects</returns>
		public IEnumerable<IMachineObjectData> GetMachineObjects(ParameterFragment parameterFragment, bool recurse)
		{
			if (CheckUseConfigurationMirror(parameterFragment))
			{
				return _configurationMirrorObjectCache.GetMachineObjects(parameterFragment, recurse);
			}
			if (ConnectionState == ConnectionState.Offline)
			{
				//Only offline available
				return null;
			}

			var result = _remoteConfigurationDataService.GetMachineObjects(parameterFragment, recurse);
            UpdateConfigurationMirror(result, parameterFragment);
			return result;
		}

		/// <inheritdoc/>
		public IEnumerable<IMachineObjectData> GetMachineObjects(MachineObjectReference descriptionReference)
		{
            return GetMachineObjects(descriptionReference, ParameterFragment.Basic | ParameterFragment.ParentChild);
        }

        /// <inheritdoc/>
        public IEnumerable<IMachineObjectData> GetMachineObjects(MachineObjectReference descriptionReference, ParameterFragment parameterFragment)
        {
            return GetMachineObjects(descriptionReference, parameterFragment, false);
        }

        /// <inheritdoc/>
        public IEnumerable<IMachineObjectData> GetMachineObjects(MachineObjectReference descriptionReference, ParameterFragment parameterFragment, bool recurse)
        {
			if (CheckUseConfigurationMirror(parameterFragment))
			{
				return _configurationMirrorObjectCache.GetMachineObjects(descriptionReference, parameterFragment, recurse);
			}

			if (ConnectionState == ConnectionState.Offline)
			{
				//Only offline available
				return null;
			}
			
			CheckConnected();
			if (descriptionReference == null)
			{
				throw new ArgumentNullException("descriptionReference");
			}
            var result = _remoteConfigurationDataService.GetMachineObjects(descriptionReference, parameterFragment, recurse);
            UpdateConfigurationMirror(result, parameterFragment);
            return result;
        }

		/// <inheritdoc/>
		public ITree<MachineObjectReference> GetMachineObjectTree(MachineObjectReference machineObject)
		{
			// Tree and description queries come only from the mirror when mirroring is active.
			if (UseConfigurationMirroring)
			{
				return _configurationMirrorObjectCache.GetMachineObjectTree(machineObject);
			}
			return _remoteConfigurationDataService.GetMachineObjectTree(machineObject);
		}

		/// <inheritdoc/>
		public IEnumerable<ITree<MachineObjectReference>> GetMachineObjectTrees()
		{
			if (UseConfigurationMirroring)
			{
				return _configurationMirrorObjectCache.GetMachineObjectTrees();
			}
			return _remoteConfigurationDataService.GetMachineObjectTrees();
		}

		/// <inheritdoc/>
		public IEnumerable<IMachineObjectDescriptionData> GetMachineObjectDescriptions()
		{
			if (UseConfigurationMirroring)
			{
				return _configurationMirrorObjectCache.GetMachineObjectDescriptions();
			}
			return _remoteConfigurationDataService.GetMachineObjectDescriptions();
		}

		/// <inheritdoc/>
		public IEnumerable<IMachineObjectDescriptionData> GetMachineObjectDescriptionsByCapability(string capability)
		{
			if (capability == null)
			{
				throw new ArgumentNullException("capability");
			}
			if (UseConfigurationMirroring)
			{
				return _configurationMirrorObjectCache.GetMachineObjectDescriptionsByCapability(capability);
			}
			return _remoteConfigurationDataService.GetMachineObjectDescriptionsByCapability(capability);
		}

		/// <inheritdoc/>
		public IEnumerable<IMachineObjectDescriptionData> GetSupportedMachineObjectChildren(MachineObjectReference reference)
		{
			if (reference == null)
			{
				throw new ArgumentNullException("reference");
			}
			if (UseConfigurationMirroring)
			{
				return _configurationMirrorObjectCache.GetSupportedMachineObjectChildren(reference);
			}
			return _remoteConfigurationDataService.GetSupportedMachineObjectChildren(reference);
		}

		/// <summary>
		/// Server description of machine object.
		/// </summary>
		/// <param name="descriptionName">name of machine object description type</param>
		/// <returns>machine object description</returns>
		public IMachineObjectDescriptionData GetMachineObjectDescription(String descriptionName)
		{
			// An empty name is rejected as well as null, with ArgumentException in both cases.
			if (string.IsNullOrEmpty(descriptionName))
			{
				throw new ArgumentException("invalid descriptionName specified");
			}
			if (UseConfigurationMirroring)
			{
				return _configurationMirrorObjectCache.GetMachineObjectDescription(descriptionName);
			}
			return _remoteConfigurationDataService.GetMachineObjectDescription(descriptionName);
		}

		/// <summary>  Server description of capabilities. </summary>
		/// <returns>
		/// List of all capability descriptions.
		/// </returns>
		public IEnumerable<ICapabilityDescriptionData> GetCapabilityDescriptions()
		{
			if (UseConfigurationMirroring)
			{
				return _configurationMirrorObjectCache.GetCapabilityDescriptions();
			}
			return _remoteConfigurationDataService.GetCapabilityDescriptions();
		}

		/// <summary>
		///  Server description of capability.
		/// </summary>
		/// <param name="capabilityName">description name of capability</param>
		/// <returns>
		/// The server provided capability description
		/// </returns>
		/// <exception cref="ArgumentException">If the capability description is unknown or invalid</exception>
		public ICapabilityDescriptionData GetCapabilityDescription(String capabilityName)
		{
			if (string.IsNullOrEmpty(capabilityName))
			{
				throw new ArgumentException("invalid capabilityName specified");
			}
			if (UseConfigurationMirroring)
			{
				return _configurationMirrorObjectCache.GetCapabilityDescription(capabilityName);
			}
			return _remoteConfigurationDataService.GetCapabilityDescription(capabilityName);
		}

		/// <inheritdoc/>
		public IEnumerable<IActivityDescriptionData> GetActivityDescriptions()
		{
			if (UseConfigurationMirroring)
			{
				return _configurationMirrorObjectCache.GetActivityDescriptions();
			}
			return _remoteConfigurationDataService.GetActivityDescriptions();
		}

		/// <inheritdoc/>
		public IEnumerable<IActivityDescriptionData> GetActivityDescriptions(bool includeUnavailable)
		{
			if (UseConfigurationMirroring)
			{
				return _configurationMirrorObjectCache.GetActivityDescriptions(includeUnavailable);
			}
			return _remoteConfigurationDataService.GetActivityDescriptions(includeUnavailable);
		}

		/// <inheritdoc/>
		public IActivityDescriptionData GetActivityDescription(String activityName)
		{
			if (string.IsNullOrEmpty(activityName))
			{
				throw new ArgumentException("invalid ActivityName specified");
			}
			if (UseConfigurationMirroring)
			{
				return _configurationMirrorObjectCache.GetActivityDescription(activityName);
			}
			return _remoteConfigurationDataService.GetActivityDescription(activityName);
		}

		/// <inheritdoc/>
		public IActivityDescriptionData GetActivityDescription(String activityName, bool includeUnavailable)
		{
			if (string.IsNullOrEmpty(activityName))
			{
				throw new ArgumentException("invalid ActivityName specified");
			}
			if (UseConfigurationMirroring)
			{
				return _configurationMirrorObjectCache.GetActivityDescription(activityName, includeUnavailable);
			}
			return _remoteConfigurationDataService.GetActivityDescription(activityName, includeUnavailable);
		}

		/// <inheritdoc/>
		public bool CheckActivityAvailability(String activityName)
		{
			if (UseConfigurationMirroring)
			{
				return _configurationMirrorObjectCache.CheckActivityAvailability(activityName);
			}
			return _remoteConfigurationDataService.CheckActivityAvailability(activityName);
		}
	
		/// <inheritdoc/>
		public IEnumerable<IActivityDescriptionData> GetUtilityActivities(MachineObjectReference machineObjectReference)
		{
			if (machineObjectReference == null)
			{
				throw new ArgumentNullException("machineObjectReference");
			}
			if (UseConfigurationMirroring)
			{
				return _configurationMirrorObjectCache.GetUtilityActivities(machineObjectReference);
			}
			return _remoteConfigurationDataService.GetUtilityActivities(machineObjectReference);
		}

		/// <summary>
		/// All references of configured machine objects. Maximum 100 handles are returned.
		/// </summary>
		/// <param name="option">machine object reference used to filter returned machine object references. It specifies a certain capability or a certian description type. Both, capability
		/// and description type, specified is not supported. An empty value will lead to all machine object references.</param>
		/// <returns>list of machine object references (all configured objects or references fitting to the passed reference option)</returns>
		/// <exception cref="ArgumentNullException">If the option is is not defined (null).</exception>
		public IEnumerable<MachineObjectReference> GetMachineObjectsReferences(MachineObjectReference option)
		{
			// The option reference filters by capability or description type; as the documentation
			// above says, null is rejected.
			if (option == null)
			{
				throw new ArgumentNullException("option");
			}
			if (UseConfigurationMirroring)
			{
				return _configurationMirrorObjectCache.GetMachineObjectsReferences(option);
			}
			return _remoteConfigurationDataService.GetMachineObjectsReferences(option);
		}

		/// <inheritdoc/>
		public IEnumerable<MachineObjectReference> GetMatchingObjects(MachineObjectReference machineObjectReference, ParameterDescription<MachineObjectReference> parameter)
		{
			if (machineObjectReference == null)
			{
				throw new ArgumentNullException("machineObjectReference");
			}
			if (parameter == null)
			{
				throw new ArgumentNullException("parameter");
			}
			if (UseConfigurationMirroring)
			{
				return _configurationMirrorObjectCache.GetMatchingObjects(machineObjectReference, parameter);
			}
			return _remoteConfigurationDataService.GetMatchingObjects(machineObjectReference, parameter);
		}

		/// <inheritdoc />
		public string GenerateObjectName(MachineObjectReference descriptionReference)
		{
			if(descriptionReference == null)
			{
				throw new ArgumentNullException("descriptionReference");
			}
			//Resove new Name only on Remote
			return _remoteConfigurationDataService.GenerateObjectName(descriptionReference);
		}

		/// <inheritdoc/>
		public void SaveMachineObject(IMachineObjectData machineObjectData)
		{
			if (machineObjectData == null)
			{
				throw new ArgumentNullException("machineObjectData");
			}
			// The robot is written first, and the mirror only after the remote call returned. A
			// failed remote save leaves the mirror untouched.
			//Save to the robot
			_remoteConfigurationDataService.SaveMachineObject(machineObjectData);
			if (UseConfigurationMirroring)
			{
				//Save to the mirror
				_configurationMirrorObjectCache.SaveMachineObject(machineObjectData);
			}
		}

	    /// <inheritdoc />
		public void SetTeachingReference(Mathematics.Vector teachingReference)
		{
			_remoteConfigurationDataService.SetTeachingReference(teachingReference);
		}

		/// <inheritdoc />
		public void SetToolCalibration(RobotResources robotResource, MachineObjectReference machineObjectReference, Mathematics.Vector calibration, int referencePointId)
		{
            // Exactly one of the two comparisons must be true. LeftHead passes, RightHead passes,
            // and None or any combined flag value such as LeftHead|RightHead equals neither and is
            // rejected.
            if (!(robotResource == RobotResources.LeftHead ^ robotResource == RobotResources.RightHead))
            {
                throw new ArgumentException("robotResource");
            }
            if (machineObjectReference == null)
            {
                throw new ArgumentNullException("machineObjectReference");
            }

			_remoteConfigurationDataService.SetToolCalibration(robotResource, machineObjectReference, calibration, referencePointId);
		}

	    /// <inheritdoc />
		public void ExecuteToolTeachingAdapterAction(MachineObjectReference machineObjectReference, ToolTeachingAdapterAction action)
		{
			if(machineObjectReference == null)
			{
				throw new ArgumentNullException("machineObjectReference");
			}
			_remoteConfigurationDataService.ExecuteToolTeachingAdapterAction(machineObjectReference, action);
		}

	    /// <inheritdoc />
		public void Teach(RobotResources robotResource, MachineObjectReference machineObjectReference, IEnumerable<Mathematics.Vector> teachPoints)
		{
            if (!(robotResource == RobotResources.LeftHead ^ robotResource == RobotResources.RightHead))
            {
                throw new ArgumentException("robotResource");
            }
            if (machineObjectReference == null)
            {
                throw new ArgumentNullException("machineObjectReference");
            }
            if (teachPoints == null)
            {
                throw new ArgumentNullException("teachPoints");
            }

			_remoteConfigurationDataService.Teach(robotResource, machineObjectReference, teachPoints);
		}

		/// <inheritdoc />
		public IEnumerable<Messaging.ISystemMessage> GetSystemMessages()
		{
			return _remoteConfigurationDataService.GetSystemMessages();
		}

		/// <inheritdoc />
		public void PersistMachineConfiguration()
		{
			_remoteConfigurationDataService.PersistMachineConfiguration();
		}

	    /// <inheritdoc />
        public void MoveToPosition(Guid clientId, MachineObjectReference reference, RobotAxis robotAxis, RobotPart robotPart, Units.Quantity position, bool waitForTermination)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            CheckConnected();
            // The initial X and None values are overwritten in every valid case. Any unlisted enum
            // value throws ArgumentException before any remote call.
            var robotAxisArgument = PalPlusWebservice.RobotAxis.X;
            var robotPartArgument = PalPlusWebservice.RobotPart.None;
            switch (robotAxis)
            {
                case RobotAxis.X:
                    robotAxisArgument = PalPlusWebservice.RobotAxis.X;
                    break;
                case RobotAxis.Y:
                    robotAxisArgument = PalPlusWebservice.RobotAxis.Y;
                    break;
                case RobotAxis.Z:
                    robotAxisArgument = PalPlusWebservice.RobotAxis.Z;
                    break;
                case RobotAxis.V:
                    robotAxisArgument = PalPlusWebservice.RobotAxis.V;
                    break;
                case RobotAxis.W:
                    robotAxisArgument = PalPlusWebservice.RobotAxis.W;
                    break;
                default:
                    throw new ArgumentException("invalid robotAxis specified");
            }

            switch (robotPart)
            {
                case RobotPart.None:
                    robotPartArgument = PalPlusWebservice.RobotPart.None;
                    break;
                case RobotPart.Tool:
                    robotPartArgument = PalPlusWebservice.RobotPart.Tool;
                    break;
                case RobotPart.Head:
                    robotPartArgument = PalPlusWebservice.RobotPart.Head;
                    break;
                case RobotPart.ToolTip:
                    robotPartArgument = PalPlusWebservice.RobotPart.ToolTip;
                    break;
                default:
                    throw new ArgumentException("invalid robotPart specified");
            }

            // The quantity is sent as its SI value, so the server always receives the position in
            // base units whatever unit the caller used.
            Call(() => soapClient.MoveToPosition(clientId, XmlObjectFactory.CreateMachineObjectReference(reference), robotAxisArgument, robotPartArgument, position.ValueSI, waitForTermination));
        }

	    /// <inheritdoc />
        public void MoveToPositionSynchronized(Guid clientId, MachineObjectReference reference, RobotAxis firstAxis, RobotAxis secondAxis, RobotPart robotPart, Units.Quantity position)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            CheckConnected();
            // Both axes go through GetWebserviceRobotAxis, which applies the same X, Y, Z, V, W
            // mapping as the inline switch in MoveToPosition.
            var firstAxisArgument = GetWebserviceRobotAxis(firstAxis);
            var secondAxisArgument = GetWebserviceRobotAxis(secondAxis);
            var robotPartArgument = PalPlusWebservice.RobotPart.None;
            switch (robotPart)
            {
                case RobotPart.None:
                    robotPartArgument = PalPlusWebservice.RobotPart.None;
                    break;
                case RobotPart.Tool:
                    robotPartArgument = PalPlusWebservice.RobotPart.Tool;
                    break;
                case RobotPart.Head:
                    robotPartArgument = PalPlusWebservice.RobotPart.Head;
                    break;
                case RobotPart.ToolTip:
                    robotPartArgument = PalPlusWebservice.RobotPart.ToolTip;
                    break;
                default:
                    throw new ArgumentException("invalid robotPart specified");
            }

            Call(() => soapClient.MoveToPositionSynchronized(clientId, XmlObjectFactory.CreateMachineObjectReference(reference), firstAxisArgument, secondAxisArgument, robotPartArgument, position.ValueSI));
        }

        /// <summary>
        /// Maps each local axis to the web-service enum of the same name; any other value throws
        /// ArgumentException.
        /// </summary>
        private PalPlusWebservice.RobotAxis GetWebserviceRobotAxis(RobotAxis robotAxis)
        {
            switch (robotAxis)
            {
                case RobotAxis.X:
                    return PalPlusWebservice.RobotAxis.X;
                case RobotAxis.Y:
                    return PalPlusWebservice.RobotAxis.Y;
                case RobotAxis.Z:
                    return PalPlusWebservice.RobotAxis.Z;
                case RobotAxis.V:
                    return PalPlusWebservice.RobotAxis.V;
                case RobotAxis.W:
                    return PalPlusWebservice.RobotAxis.W;
                default:
                    throw new ArgumentException("invalid robotAxis specified");
            }
        }

	    /// <inheritdoc />
        public Units.Quantity GetPosition(MachineObjectReference reference, RobotAxis robotAxis, RobotPart robotPart)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            CheckConnected();
            if (reference.IsDescriptionReference)
            {
                throw new PalInvalidResourceException("specified reference is not a reference to a MachineObject but to a MachineObjectDescription");
            }

            // The reference is built by hand from name, description name and the ObjectId string,
            // instead of through XmlObjectFactory as elsewhere.
            var referenceObject = new ReferenceType
                {
                    name = reference.ObjectName,
                    descriptionName = reference.DescriptionName,
                    objectId = reference.ObjectId.ToString()
                };

            var robotAxisArgument = PalPlusWebservice.RobotAxis.X;
            var robotPartArgument = PalPlusWebservice.RobotPart.None;
            switch (robotAxis)
            {
                case RobotAxis.X:
                    robotAxisArgument = PalPlusWebservice.RobotAxis.X;
                    break;
                case RobotAxis.Y:
                    robotAxisArgument = PalPlusWebservice.RobotAxis.Y;
                    break;
                case RobotAxis.Z:
                    robotAxisArgument = PalPlusWebservice.RobotAxis.Z;
                    break;
                case RobotAxis.V:
                    robotAxisArgument = PalPlusWebservice.RobotAxis.V;
                    break;
                case RobotAxis.W:
                    robotAxisArgument = PalPlusWebservice.RobotAxis.W;
                    break;
                default:
                    throw new ArgumentException("invalid robotAxis specified");
            }

            switch (robotPart)
            {
                case RobotPart.None:
                    robotPartArgument = PalPlusWebservice.RobotPart.None;
                    break;
                case RobotPart.Tool:
                    robotPartArgument = PalPlusWebservice.RobotPart.Tool;
                    break;
                case RobotPart.Head:
                    robotPartArgument = PalPlusWebservice.RobotPart.Head;
                    break;
                case RobotPart.ToolTip:
                    robotPartArgument = PalPlusWebservice.RobotPart.ToolTip;
                    break;
                default:
                    throw new ArgumentException("invalid robotPart specified");
            }

            // The raw number from the server is wrapped as a Quantity in "m", so the server value
            // is taken to be metres.
            return Call(() => new Units.Quantity(soapClient.GetPosition(referenceObject, robotAxisArgument, robotPartArgument), "m"));
        }

	    /// <inheritdoc />
        public void DisableTeaching(Guid clientId, MachineObjectReference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            CheckConnected();
            var referenceObject = XmlObjectFactory.CreateMachineObjectReference(reference);
            Call(() => soapClient.DisableTeaching(clientId, referenceObject));
        }

	    /// <inheritdoc />
        public void EnableTeaching(Guid clientId, TeachingMode mode, MachineObjectReference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            CheckConnected();
            PalPlusWebservice.TeachingMode xmlTeachingMode;
            // Penetration maps to PenetrationDepth and Physical to Released; every other mode,
            // including values added later, falls to Axes.
            if (mode == TeachingMode.Penetration)
            {
                xmlTeachingMode = PalPlusWebservice.TeachingMode.PenetrationDepth;
            }
            else if (mode == TeachingMode.Physical)
            {
                xmlTeachingMode = PalPlusWebservice.TeachingMode.Released;
            }
            else
            {
                xmlTeachingMode = PalPlusWebservice.TeachingMode.Axes;
            }

            var referenceObject = XmlObjectFactory.CreateMachineObjectReference(reference);
            Call(() => soapClient.EnableTeaching(clientId, xmlTeachingMode, referenceObject));
        }

	    /// <inheritdoc />
        public IEnumerable<IActivityData> GetRunningActivities(RobotResources resource)
        {
            CheckConnected();
            PalPlusWebservice.RobotResources xmlRobotResource;
            // Only None, LeftHead and RightHead are accepted; any other value, including
            // combinations, throws PalInvalidResourceException before the remote call.
            switch (resource)
            {
                case RobotResources.None:
                    xmlRobotResource = PalPlusWebservice.RobotResources.None;
                    break;
                case RobotResources.LeftHead:
                    xmlRobotResource = PalPlusWebservice.RobotResources.LeftHead;
                    break;
                case RobotResources.RightHead:
                    xmlRobotResource = PalPlusWebservice.RobotResources.RightHead;
                    break;
                default:
                    throw new PalInvalidResourceException("unsupported robot resource");
            }

            var activities = new List<IActivityData>();
            foreach (var activity in Call(() => soapClient.GetRunningActivities(xmlRobotResource)))
            {
                // Each activity's description is looked up by name through GetActivityDescription,
                // which may be answered by the mirror.
                var description = GetActivityDescription(activity.activityName);
                activities.Add(DataObjectFactory.CreateActivity(description, activity));
            }
            return activities;
        }

		/// <inheritdoc />
		public IActivitySession BeginActivitySession(Guid clientId, RobotResources resource, string scopeName)
		{
			CheckConnected();
			// The service is passed three times because it plays three collaborator roles for the
			// session.
			return new ActivitySession(this, this, this, clientId, resource, scopeName);
		}

        /// <summary>
        /// Gracefully stopping all activities that are waiting for completion on the server.
        /// </summary>
        internal void InterruptAllWaitingActivityExecuteAsyncCalls()
        {
            // The lock on the list guards it against concurrent Begin and End calls. Each pending
            // result is interrupted, which wakes the threads waiting on it, and the finally clears
            // the list even if an Interrupt call throws.
            lock (activeExecuteActivityAsyncResults)
            {
                try
                {
                    foreach (InterruptableAsyncResult result in activeExecuteActivityAsyncResults)
                    {
                        result.Interrupt();
                    }
                }
                finally
                {
                    activeExecuteActivityAsyncResults.Clear();
                }
            }
        }

		/// <inheritdoc />
        public IAsyncResult BeginExecuteActivities(Guid clientId, RobotResources resource, IEnumerable<IActivityData> activities, uint sessionId, AsyncCallback callback)
        {
            if (activities == null)
            {
                throw new ArgumentNullException("activities");
            }

            CheckConnected();
            // The activities are copied into an array once, so the source is enumerated a single
            // time, and the same array is kept on the result for error logging in
            // EndExecuteActivities.
            IActivityData[] activityDatas = activities.ToArray();
            InterruptableAsyncResult executeActivityAsyncResult = null;
            Exception exceptionOccurred = null;
            try
            {
                var asyncCallObject = new AsyncActivityExecutionDataType();
                var activityTypes = new ActivityType[activityDatas.Length];
                for (int i = 0; i < activityDatas.Length; ++i)
                {
                    activityTypes[i] = XmlObjectFactory.CreateActivity(activityDatas[i]);
                }
                asyncCallObject.Activity = activityTypes;
                asyncCallObject.clientId = clientId.ToString();
                // The resource is sent as its underlying integer and the client id as a string, as
                // the generated request type expects.
                asyncCallObject.resource = (int)resource;
                asyncCallObject.sessionId = sessionId;

                // The begin call uses activityCallChannel, created in OpenProxy with
                // ActivityOperationTimeout (one day by default), rather than soapClient. The
                // wrapper is added to the active list so that
                // InterruptAllWaitingActivityExecuteAsyncCalls can wake a caller blocked in
                // EndExecuteActivities.
                executeActivityAsyncResult = new InterruptableAsyncResult(
                    Call(() => activityCallChannel.BeginExecuteActivityAsync(
                                 new ExecuteActivityAsyncRequest(asyncCallObject), callback, null)),
                    activityDatas);
                lock (activeExecuteActivityAsyncResults)
                {
                    activeExecuteActivityAsyncResults.Add(executeActivityAsyncResult);
                }
                return executeActivityAsyncResult;
            }
            catch (FaultException faultException)
            {
                // The fault is recorded so the finally removes a registered wrapper, then it is
                // logged with the activity names. The rethrow applies if ResurrectInnerException
                // returns.
                exceptionOccurred = faultException;
                logger.ErrorException("Error BeginExecuteActivities [" + ToActivityString(activityDatas) + "] " + faultException.Message, exceptionOccurred);
                ResurrectInnerException(faultException);
                throw;
            }
            catch (CommunicationException communicationException)
            {
                exceptionOccurred = communicationException;
                logger.ErrorException("Error BeginExecuteActivities [" + ToActivityString(activityDatas) + "] " + communicationException.Message, exceptionOccurred);
                Exception innerException = communicationException.GetBaseException();
                if (innerException != null)
                {
                    logger.TraceException("Error BeginExecuteActivities base exception:" + innerException.Message, innerException);
                }
                // Communication failures reach the caller as PalOperationFailedException; the
                // original exception is only logged, not attached.
                throw new PalOperationFailedException("Communication interrupted while executing activities");
            }
            finally
            {
                // The wrapper is removed only if an exception was recorded after it was created,
                // so the active list holds only calls that really began.
                if (exceptionOccurred != null && executeActivityAsyncResult != null)
                {
                    lock (activeExecuteActivityAsyncResults)
                    {
                        activeExecuteActivityAsyncResults.Remove(executeActivityAsyncResult);
                    }
                }
            }
        }

        private string ToActivityString(IEnumerable<IActivityData> activities)
        {
            return string.Join(",", activities.Select(a => a.ActivityName).ToArray());
        }

		/// <inheritdoc />
        public IEnumerable<IActivityResultData> EndExecuteActivities(IAsyncResult result, bool throwOnError)
        {
            if (result == null)
            {
                throw new ArgumentNullException("result");
            }

            CheckConnected();
            List<IActivityResultData> resultList = new List<IActivityResultData>();
            InterruptableAsyncResult executeActivityAsyncResult = null;
            try
            {
                // The result must be the wrapper returned by BeginExecuteActivities; any other
                // IAsyncResult fails this cast, and the finally still removes it from the list.
                executeActivityAsyncResult = (InterruptableAsyncResult) result;
                // important to check for interrupted result, otherwise it will block forever
                ExecuteActivityAsyncResponse response = activityCallChannel.EndExecuteActivityAsync(executeActivityAsyncResult.InnerDecoratedResult);
                // Interrupt sets the inner wait handle, so the End call returns even though no
                // response arrived. This check turns that case into a CommunicationException,
                // which the handler below rewraps as "Communication interrupted while executing
                // activities. Communication Channel has been interrupted."
                if (executeActivityAsyncResult.IsInterrupted || response == null)
                {
                    throw new CommunicationException("Communication Channel has been interrupted.");
                }

                foreach (var activityResultData in response.ExecuteActivityAsyncResult)
                {
                    var description =
                        GetActivityDescription(activityResultData.activityName);
                    IActivityResultData resultData =
                        DataObjectFactory.CreateActivityResult(description, activityResultData);
                    resultList.Add(resultData);
                    // With throwOnError the first failed result's RuntimeError is thrown and later
                    // results are dropped. Without it, every result is returned and callers must
                    // check HasFailed.
                    if (throwOnError && resultData.HasFailed)
                    {
                        throw resultData.RuntimeError;
                    }
                }
            }
            catch (FaultException faultException)
            {
                logger.ErrorException("Error EndExecuteActivities [" + ToActivityString(executeActivityAsyncResult.ActivityDatas) + "] " + faultException.Message, faultException);
                ResurrectInnerException(faultException);
            }
            catch (CommunicationException communicationException)
            {
                logger.ErrorException("Error EndExecuteActivities [" + ToActivityString(executeActivityAsyncResult.ActivityDatas) + "] " + communicationException.Message, communicationException);
                Exception innerException = communicationException.GetBaseException();
                if (innerException != null)
                {
                    logger.TraceException("Error EndExecuteActivities base exception:" + innerException.Message, innerException);
                }
                throw new CommunicationException(string.Format("Communication interrupted while executing activities. {0}", communicationException.Message));
            }
            finally
            {
                // The finally removes the result from the active list on every path, so a finished
                // or failed call can no longer be interrupted.
                lock (activeExecuteActivityAsyncResults)
                {
                    activeExecuteActivityAsyncResults.Remove(result);
                }
            }
            return resultList;
        }

		/// <inheritdoc />
        public void ExecutePlausibilityChecks()
        {
            CheckConnected();
            Call(() => soapClient.ExecutePlausibilityChecks());
        }

		/// <inheritdoc />
		public uint CreateActivitySession(Guid clientId, string sessionName)
		{
			CheckConnected();
			return Call(() => soapClient.CreateActivitySession(clientId, sessionName));
		}

		/// <inheritdoc />
		public void CloseActivitySession(uint scopeId)
		{
			CheckConnected();
			Call(() => soapClient.CloseActivitySession(scopeId));
		}

		/// <inheritdoc />
		public void EmitActivityEvent(uint scopeId, ActivityEventData activityEvent)
		{
			CheckConnected();
			var activityEventType = new ActivityEventDataType();
			activityEventType.eventName = activityEvent.EventName;
			activityEventType.timeStamp = activityEvent.TimeStamp;
			// The array is sized from Count and filled by index with ElementAt, so each argument
			// keeps its position in the message.
			activityEventType.EventArguments = new ActivityEventArgumentDataType[activityEvent.EventArguments.Count()];
			for (var i = 0; i < activityEvent.EventArguments.Count(); i++)
			{
				var eventArgument = activityEvent.EventArguments.ElementAt(i);
				var argumentType = new ActivityEventArgumentDataType();
				argumentType.name = eventArgument.Name;
				argumentType.value = eventArgument.Value;
				activityEventType.EventArguments[i] = argumentType;
			}
			Call(() => soapClient.EmitActivityEvent(scopeId, activityEventType));
		}

		/// <inheritdoc />
		public IEnumerable<ActivityEventData> GetActivityEvents(uint scopeId)
		{
			CheckConnected();
			var activityEvents = new List<ActivityEventData>();
			// Each returned event is rebuilt as ActivityEventData with its name, timestamp and
			// name/value arguments in server order.
			foreach (var activityEvent in Call(() => soapClient.GetActivityEvents(scopeId)))
			{
				var eventArguments = new List<ActivityEventArgumentData>();
				foreach (var eventArgument in activityEvent.EventArguments)
				{
					eventArguments.Add(new ActivityEventArgumentData(eventArgument.name, eventArgument.value));
				}
                activityEvents.Add(new ActivityEventData(activityEvent.eventName, eventArguments, activityEvent.timeStamp));
			}
			return activityEvents;
		}

		/// <inheritdoc />
		public void MoveToolToPosition(Guid clientId, MachineObjectReference reference, Mathematics.Vector position)
		{
			if (reference == null)
			{
				throw new ArgumentNullException("reference");
			}
			CheckConnected();
			var xmlVector = new Vector();
			xmlVector.x = position.X;
			xmlVector.y = position.Y;
			xmlVector.z = position.Z;
			// A null unit symbol is sent as an empty string.
			xmlVector.unit = position.Unit.UnitSymbol ?? String.Empty;
			Call(() => soapClient.MoveToolToPosition(clientId, XmlObjectFactory.CreateMachineObjectReference(reference), xmlVector));
		}

		/// <inheritdoc />
		public void MoveHeadToPosition(Guid clientId, MachineObjectReference reference, Mathematics.Vector position)
		{
			if (reference == null)
			{
				throw new ArgumentNullException("reference");
			}
			CheckConnected();
			var xmlVector = new Vector();
			xmlVector.x = position.X;
			xmlVector.y = position.Y;
			xmlVector.z = position.Z;
			xmlVector.unit = position.Unit.UnitSymbol ?? string.Empty;
			Call(() => soapClient.MoveHeadToPosition(clientId, XmlObjectFactory.CreateMachineObjectReference(reference), xmlVector));
		}

		/// <inheritdoc />
		public Mathematics.Vector GetToolPosition(MachineObjectReference reference)
		{
			if (reference == null)
			{
				throw new ArgumentNullException("reference");
			}
			CheckConnected();
			if (reference.IsDescriptionReference)
			{
				throw new PalInvalidResourceException("specified reference is not a reference to a MachineObject but to a MachineObjectDescription");
			}
			
            var referenceObject = new ReferenceType
            {
                name = reference.ObjectName,
                descriptionName = reference.DescriptionName,
                objectId = reference.ObjectId.ToString()
            };
            // A null vector from the server is reported as XmlException instead of being returned.
            Vector position = Call(() => soapClient.GetToolPosition(referenceObject));
		    if (position != null)
		    {
		        return new Mathematics.Vector(position.x, position.y, position.z, position.unit);
		    }

		    throw new XmlException("invalid tool position received from server");
		}

		/// <inheritdoc />
		public Mathematics.Vector GetToolTipPosition(MachineObjectReference reference)
		{
			if (reference == null)
			{
				throw new ArgumentNullException("reference");
			}
			CheckConnected();
			if (reference.IsDescriptionReference)
			{
				throw new PalInvalidResourceException("specified reference is not a reference to a MachineObject but to a MachineObjectDescription");
			}
			
			var referenceObject = new ReferenceType
				{
					name = reference.ObjectName,
					descriptionName = reference.DescriptionName,
					objectId = reference.ObjectId.ToString()
				};
			Vector position = Call(() => soapClient.GetToolTipPosition(referenceObject));
            if (position != null)
            {
                return new Mathematics.Vector(position.x, position.y, position.z, position.unit);
            }

            throw new XmlException("invalid tool tip position received from server");
		}

		/// <inheritdoc />
        public Mathematics.Vector GetHeadPosition(MachineObjectReference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            CheckConnected();
            if (reference.IsDescriptionReference)
            {
                throw new PalInvalidResourceException("specified reference is not a reference to a MachineObject but to a MachineObjectDescription");
            }

            var referenceObject = new ReferenceType
                {
                    name = reference.ObjectName,
                    descriptionName = reference.DescriptionName,
                    objectId = reference.ObjectId.ToString()
                };
            Vector position = Call(() => soapClient.GetHeadPosition(referenceObject));
            if (position != null)
            {
                return new Mathematics.Vector(position.x, position.y, position.z, position.unit);
            }

            throw new XmlException("invalid head position received from server");
        }

		/// <inheritdoc />
		public void ResetAll(Guid clientId)
		{
			CheckConnected();
			Call(() => soapClient.ResetAll(clientId));
		}

        /// <inheritdoc />
        public void ExecuteActivity(Guid clientId, IActivityData activityData)
        {
            if (activityData == null)
            {
                throw new ArgumentNullException("activityData");
            }
            CheckConnected();
            var xmlData = XmlObjectFactory.CreateActivity(activityData);
            Call(() => soapClient.ExecuteActivity(clientId, xmlData));
        }

        /// <inheritdoc />
        public void PauseActivityExecution(Guid clientId)
        {
            CheckConnected();
            Call(() => soapClient.PauseActivityExecution(clientId));
        }

        /// <inheritdoc />
        public void AbortActivity(Guid clientId)
        {
            CheckConnected();
            Call(() => soapClient.AbortActivity(clientId));
        }

		/// <inheritdoc />
		public void AbortActivitySession(Guid clientId, uint sessionId)
		{
			CheckConnected();
			Call(() => soapClient.AbortActivitySession(clientId, sessionId));
		}

        /// <inheritdoc />
        public void ResumeActivityExecution(Guid clientId)
        {
            CheckConnected();
            Call(() => soapClient.ResumeActivityExecution(clientId));
        }

		/// <inheritdoc />
		public bool GetStorageDeviceState()
		{
			return Call(() => soapClient.GetStorageDeviceState());
		}

        /// <inheritdoc />
        public void ResetConfiguration(string configurationName)
        {
            Call(() => soapClient.ResetConfiguration(configurationName));
        }

        /// <inheritdoc />
        public IEnumerable<string> GetConfigurations()
        {
            return Call(() => soapClient.GetConfigurations());
        }

		/// <inheritdoc />
		public void EmitSystemMessage(Messaging.ISystemMessage systemMessage)
		{
            if (systemMessage == null)
            {
                throw new ArgumentNullException("systemMessage");
            }

            SystemMessageSeverity xmlSeverity;
            // Error and Warning map to their web-service values; every other severity is sent as
            // Info.
            switch (systemMessage.MessageSeverity)
            {
                case Messaging.SystemMessageSeverity.Error:
                    xmlSeverity = SystemMessageSeverity.Error;
                    break;
                case Messaging.SystemMessageSeverity.Warning:
                    xmlSeverity = SystemMessageSeverity.Warning;
                    break;
                default:
                    xmlSeverity = SystemMessageSeverity.Info;
                    break;
            }
            Call(() => soapClient.EmitSystemMessage(systemMessage.Id, systemMessage.LocalizationKey, xmlSeverity));
		}

		/// <summary>All MachinePAL devices of the configured machine.</summary>
		/// <returns>list of <see cref="PalBusDeviceData"/> items</returns>
		public IEnumerable<PalBusDeviceData> GetPalBusDevices()
		{
			var devices = new List<PalBusDeviceData>();
			foreach (var device in Call(() => soapClient.GetPalBusDevices()))
			{
				devices.Add(DataObjectFactory.CreatePalBusDeviceObject(device));
			}
			return devices;
		}
		
		/// <inheritdoc />
		public IEnumerable<PalBusDeviceData> SelectPalBusDevices(Predicate<DeviceIdentification> match)
		{
			var devices = new List<PalBusDeviceData>();
			var devicesWithIdentification = Call(() => soapClient.GetPalBusDevicesWithIdentification());
			foreach(var deviceWithIdentification in devicesWithIdentification)
			{
				PalBusDeviceData palBusDevice = DataObjectFactory.CreatePalBusDeviceObject(deviceWithIdentification.PalBusDevice);
				// Each device's Identification array must hold at least four entries, which become
				// the DeviceIdentification fields in order 0 to 3. A device is kept only when the
				// caller's predicate returns true for it.
				DeviceIdentification deviceIdentification = new DeviceIdentification(
					deviceWithIdentification.Identification[0],
					deviceWithIdentification.Identification[1],
					deviceWithIdentification.Identification[2],
					deviceWithIdentification.Identification[3]);
				if(match(deviceIdentification))
				{
					devices.Add(palBusDevice);
				}
			}
			return devices;
		}
		
		/// <summary>
		/// Incomplete composite devices.
		/// </summary>
		/// <returns>List of incomplete composite devices</returns>
		public IEnumerable<MachineObjectReference> GetIncompleteComposites()
		{
			var result = new List<MachineObjectReference>();
			foreach (var composite in Call(() => soapClient.GetIncompleteComposites()))
			{
				result.Add(DataObjectFactory.CreateMachineObjectReference(composite));
			}
			return result;
		}

		/// <inheritdoc/>
		public IEnumerable<string> GetIncompleteDeviceFunctions(MachineObjectReference composite)
		{
			List<string> result = new List<string>();
			foreach (var function in Call(() => soapClient.GetIncompleteDeviceFunctions(XmlObjectFactory.CreateMachineObjectReference(composite))))
			{
				result.Add(function);
			}
			return result;
		}

		/// <inheritdoc/>
		public IEnumerable<MachineObjectReference> GetCandidatesForDeviceFunction(MachineObjectReference composite,
		                                                                           string deviceFunction)
		{
			List<MachineObjectReference> result = new List<MachineObjectReference>();
			foreach (var candidate in Call(() => soapClient.GetCandidatesForDeviceFunction(XmlObjectFactory.CreateMachineObjectReference(composite), deviceFunction)))
			{
				result.Add(DataObjectFactory.CreateMachineObjectReference(candidate));
			}
			return result;
		}

        /// <inheritdoc/>
        public void AddToComposite(MachineObjectReference compositeMachineObject, MachineObjectReference child)
        {
            Call(() => soapClient.AddToComposite(XmlObjectFactory.CreateMachineObjectReference(compositeMachineObject), XmlObjectFactory.CreateMachineObjectReference(child)));
        }


		/// <inheritdoc/>
		public void RemoveFromComposite(MachineObjectReference child)
		{
            Call(() => soapClient.RemoveFromComposite(XmlObjectFactory.CreateMachineObjectReference(child)));
		}
		
		/// <inheritdoc/>
		public IEnumerable<MachineObjectReference> GetMissingDevices()
		{
			var result = new List<MachineObjectReference>();
			foreach (var candidate in Call(() => soapClient.GetMissingDevices()))
			{
				result.Add(DataObjectFactory.CreateMachineObjectReference(candidate));
			}
			return result;
		}

		/// <inheritdoc />
		public IEnumerable<MachineObjectReference> GetUnavailTools()
		{
			// ToList makes the conversion run once, here, rather than lazily when the caller
			// enumerates.
			return
				Call(() => soapClient.GetUnavailableTools()).Select(
					referenceData => DataObjectFactory.CreateMachineObjectReference(referenceData)).ToList();
		}

	    /// <inheritdoc/>
		public IEnumerable<MachineObjectReference> GetCandidatesForMissingDevice(MachineObjectReference missingDevice)
		{
			var result = new List<MachineObjectReference>();
			foreach (var candidate in Call(() => soapClient.GetCandidatesForMissingDevice(XmlObjectFactory.CreateMachineObjectReference(missingDevice))))
			{
				result.Add(DataObjectFactory.CreateMachineObjectReference(candidate));
			}
			return result;
		}

		/// <inheritdoc/>
		public void ReplaceMissingDevice(MachineObjectReference oldMachineObject, MachineObjectReference newMachineObject)
		{
			Call(() => soapClient.ReplaceMissingDevice(XmlObjectFactory.CreateMachineObjectReference(oldMachineObject), XmlObjectFactory.CreateMachineObjectReference(newMachineObject)));
		}

	    /// <inheritdoc />
		public void ChangeRobotType(MachineObjectReference oldRobotArm)
		{
			Call(() => soapClient.ChangeRobotType(XmlObjectFactory.CreateMachineObjectReference(oldRobotArm)));
		}

        /// <inheritdoc />
        public void ChangeRobotArmType(RobotResources moduleIdentification)
        {
            if (moduleIdentification != RobotResources.LeftHead && moduleIdentification != RobotResources.RightHead)
            {
                throw new ArgumentException("moduleIdentification");
            }

            // Only the two heads are accepted, and each is sent as a fixed numeric value cast to
            // the web-service enum rather than through XmlObjectFactory.
            Call(() => soapClient.ChangeRobotArmType((PalPlusWebservice.RobotResources)(moduleIdentification == RobotResources.LeftHead ? 2 : 4)));
        }

		/// <inheritdoc />
		public void RebrandModuleIdentification(RobotResources moduleIdentification)
		{
            if (moduleIdentification != RobotResources.LeftHead && moduleIdentification != RobotResources.RightHead)
            {
                throw new ArgumentException("moduleIdentification");
            }

            Call(() => soapClient.RebrandModuleIdentification((PalPlusWebservice.RobotResources)(moduleIdentification == RobotResources.LeftHead ? 2 : 4)));
		}

		/// <inheritdoc />
		public bool CanRename(MachineObjectReference machineObject)
		{
            if (machineObject == null)
            {
                throw new ArgumentNullException("machineObject");
            }
            // False is returned when the GetMachineObjectByGuid feature is inactive, and also when
            // the remote call throws, since any exception is swallowed.
            if (Features.IsActive(ProtocolFeatures.GetMachineObjectByGuid))
            {
                try
                {
                    return Call(() => soapClient.CanRename(XmlObjectFactory.CreateMachineObjectReference(machineObject)));
                }
                catch (Exception)
                {
                }
            }
            return false;

		}

		/// <inheritdoc />
		public bool RenameMachineObject(MachineObjectReference machineObject, string newName)
		{
            // The feature check runs before the argument checks, so an unsupported server gives
            // NotSupportedException even for null arguments.
            if (!Features.IsActive(ProtocolFeatures.GetMachineObjectByGuid))
            {
                throw new NotSupportedException("The RenameMachineObject function is not supported by the connected Firmware!");
            }
            if (machineObject == null)
            {
                throw new ArgumentNullException("machineObject");
            }
            if (newName == null)
            {
                throw new ArgumentNullException("newName");
            }
            try
            {
                var result = Call(() => soapClient.RenameMachineObject(XmlObjectFactory.CreateMachineObjectReference(machineObject), newName));
                // After a successful remote rename with mirroring on, the mirror's own rename
                // result is returned instead of the server's true.
                if (result && UseConfigurationMirroring)
                {
                    return _configurationMirrorObjectCache.RenameMachineObject(machineObject, newName);
                }
                return result;

            }
            catch (ArgumentException argumentException)
            {
                // An ArgumentException whose message is exactly "RenameMachineObject" becomes
                // NotSupportedException; any other ArgumentException is rethrown unchanged.
                if(argumentException.Message == "RenameMachineObject")
                {
                    throw new NotSupportedException("The RenameMachineObject function is not supported by the connected Firmware!");
                } 
                throw;
            }
		}

	    /// <inheritdoc />
        public void CreateDiagnosticsBackup(Guid clientId)
        {
            try
            {
                var operationTimeout = ConnectionSettings.BackupRestoreOperationTimeout;
                // A separate channel with BackupRestoreOperationTimeout (1200 seconds by default)
                // is used instead of soapClient, and it is disposed through the using if it
                // implements IDisposable. A timeout becomes PalOperationFailedException. This call
                // does not go through Call.
                var client = this.CreateChannelWithTimeout(operationTimeout);
                using (client as IDisposable)
                {
                    client.CreateDiagnosticsBackup(clientId);
                }
            }
            catch (TimeoutException)
            {
                throw new PalOperationFailedException("The backup operation timed out.");
            }
            catch (FaultException fault)
            {
                ResurrectInnerException(fault);
            }
        }

	    /// <inheritdoc />
        public void PurgeMachineObject(MachineObjectReference oldMachineObject)
        {
            Call(() => soapClient.PurgeMachineObject(XmlObjectFactory.CreateMachineObjectReference(oldMachineObject)));
        }

	    /// <inheritdoc />
        public void CreateUserBackup(Guid clientId, string comment)
        {
            try
            {
                var operationTimeout = ConnectionSettings.BackupRestoreOperationTimeout;
                var client = CreateChannelWithTimeout(operationTimeout);
                using (client as IDisposable)
                {
                    // A null comment is sent as an empty string.
                    client.CreateUserBackup(clientId, comment ?? string.Empty);
                }
            }
            catch (TimeoutException)
            {
                throw new PalOperationFailedException("The backup operation timed out.");
            }
            catch (FaultException fault)
            {
                ResurrectInnerException(fault);
            }
        }

        /// <summary>
        /// Creates a new channel from soapClient's ChannelFactory, so it shares that client's
        /// binding, endpoint and behaviours, then overrides only its OperationTimeout. It requires
        /// soapClient to be set, that is, after OpenProxy, and the caller owns disposal.
        /// </summary>
        protected PalPlusMachineWebserviceSoap CreateChannelWithTimeout(TimeSpan timeout)
        {
            var client = soapClient.ChannelFactory.CreateChannel();
            ((IContextChannel)client).OperationTimeout = timeout;
            return client;
        }

	    /// <inheritdoc />
        public bool IsBackupRunning()
        {
            return Call(() => soapClient.IsBackupRunning());
        }
	    /// <inheritdoc />
        public IEnumerable<BackupArchiveData> GetBackupArchives()
        {
            var resultList = new List<BackupArchiveData>();

            var backupArchives = Call(() => soapClient.GetBackupArchives());
            foreach (var backupArchive in backupArchives)
            {
                resultList.Add(DataObjectFactory.CreateBackupArchive(backupArchive));
            }
            return resultList;
        }

	    /// <inheritdoc />
        public void RestoreBackup(Guid clientId, BackupArchiveData backup)
        {
            if (backup == null)
            {
                throw new ArgumentNullException("backup");
            }

            Call(() => soapClient.RestoreBackup(clientId, backup.FileName));
        }

	    /// <inheritdoc />
        public void CopyBackup(Guid clientId, BackupArchiveData backup)
        {
            if (backup == null)
            {
                throw new ArgumentNullException("backup");
            }

            Call(() => soapClient.CopyBackup(clientId, backup.FileName));
        }

		/// <inheritdoc />
        public int GetNumberOfChunksForBackup(Guid clientId, BackupArchiveData backup)
        {
            if (backup == null)
            {
                throw new ArgumentNullException("backup");
            }

            return Call(() =>
                        soapClient.GetNumberOfChunksForBackup(clientId, backup.FileName)
                );
        }

		/// <inheritdoc />
        public byte[] GetBackup(Guid clientId, BackupArchiveData backup, int requestedChunk)
        {
            try
            {
                var operationTimeout = ConnectionSettings.BackupRestoreOperationTimeout;
                var channel = CreateChannelWithTimeout(operationTimeout);
                using (channel as IDisposable)
                {
                    var getBackupRequest = new GetBackupRequest();
                    getBackupRequest.clientId = clientId;
                    getBackupRequest.backupFilePath = backup.FileName;
                    getBackupRequest.requestedChunk = requestedChunk;

                    // Each call fetches one chunk by index. GetNumberOfChunksForBackup gives the
                    // count to loop over.
                    var result = channel.GetBackup(getBackupRequest);

                    return result.GetBackupResult;
                }
            }
            catch (TimeoutException)
            {
                throw new PalOperationFailedException("The backup operation timed out.");
            }
            catch (FaultException fault)
            {
                ResurrectInnerException(fault);
            }
            // Reached only if ResurrectInnerException returns for a fault; callers then get null
            // instead of chunk data.
            return null;
        }

	    /// <inheritdoc />
        public DateTime GetDateTime()
        {
            return Call(() => soapClient.GetDateTime());
        }

	    /// <inheritdoc />
        public void SetDateTime(DateTime newDateTime)
        {
            Call(() => soapClient.SetDateTime(newDateTime));
        }

	    /// <inheritdoc />
        public IEnumerable<string[]> GetSupportedTimeZones()
        {
            var result = new List<string[]>();
            foreach (var zoneData in Call(() => soapClient.GetSupportedTimeZones()))
            {
                // Each zone string is split on '|' into its fields; a string without '|' becomes a
                // one-element array.
                result.Add(zoneData.Split('|'));
            }
            return result;
        }

	    /// <inheritdoc />
        public IEnumerable<string> GetSupportedCultures()
        {
            return Call(() => soapClient.GetSupportedCultures());
        }

	    /// <inheritdoc />
        public IEnumerable<string> GetSupportedUICultures()
        {
            return Call(() => soapClient.GetSupportedUICultures());
        }

	    /// <inheritdoc />
		public SystemSettings GetSystemSettings()
		{
            // The mirror supplies settings unless DoNotUseSystemSettingsCache is set.
            // UpdateConfigurationMirrorCache sets it while the mirror is being read, so calls
            // during that time go to the robot.
            if (!DoNotUseSystemSettingsCache && _useConfigurationMirroring && _configurationMirrorObjectCache != null)
            {
                //Provide settings from cache if possible
                return _configurationMirrorObjectCache.GetSystemSettings();
            }

            var systemSettings = Call(() => soapClient.GetSystemSettings());
			if (systemSettings != null)
			{
				return DataObjectFactory.CreateSystemSettings(systemSettings);
			}
			return null;
		}

	    /// <inheritdoc />
        public void SetSystemSettings(SystemSettings settings)
        {
            Call(() => soapClient.SetSystemSettings(XmlObjectFactory.CreateSystemSettings(settings)));
        }

	    /// <inheritdoc />
        public void RestartSystem(Guid clientId)
        {
            // Only the asynchronous begin is issued, with no callback and no End call, so this
            // returns once the request is started, not when the restart completes.
            Call(() => soapClient.BeginRestartSystem(clientId, null, null));
        }

	    /// <inheritdoc />
        public void ShutdownSystem(Guid clientId)
        {
            Call(() => soapClient.ShutdownSystem(clientId));
        }

	    /// <inheritdoc />
        public void AllowFwWebDownload(out int installTimeout)
        {
            Call(() => soapClient.AllowFwWebDownload());
            // The timeout returned to the caller is the fixed value 10; it does not come from the
            // server.
            installTimeout = 10;
        }

	    /// <inheritdoc />
        public void DisallowFwWebDownload()
        {
            Call(() => soapClient.DisallowFwWebDownload());
        }

	    /// <inheritdoc />
        public void PrepareSystemForDowngradeToSeries1()
        {
            Call(() => soapClient.BeginPrepareSystemForDowngradeToSeries1(null, null));
        }

	    /// <inheritdoc />
        public bool ExchangeNeedle(Guid toolId, Guid templateId)
        {
            return Call(() => soapClient.ExchangeNeedle(toolId, templateId));
        }

	    /// <inheritdoc />
        public IEnumerable<MachineObjectReference> GetCandidatesForNeedleExchange(Guid toolId)
        {
            IList<MachineObjectReference> candidates = new List<MachineObjectReference>();
            foreach (var needle in Call(() => soapClient.GetCandidatesForNeedleExchange(toolId)))
            {
                candidates.Add(DataObjectFactory.CreateMachineObjectReference(needle));
            }

            return candidates;
        }

	    /// <inheritdoc />
        public void PushSmartSyringeData(Guid toolId)
        {
            Call(() => soapClient.PushSmartSyringeData(toolId));
        }

	    /// <inheritdoc />
        public bool ReplacePlunger(Guid toolId)
        {
            return Call(() => soapClient.ReplacePlunger(toolId));
        }
		#endregion

		#region IMachineMaintenanceService
		/// <inheritdoc />
		public IProtocolFeatures Features
		{
			get
			{
				return _featureManager;
			}
		}

		#endregion

		/// <summary>
		/// Defaults apply unless the main constructor receives non-null settings.
		/// </summary>
		private RemoteSettings _settings = new RemoteSettings();
		private Guid _clientId;
		private Guid? _authenticationToken;
		/// <summary>
		/// Holds InterruptableAsyncResult wrappers from BeginExecuteActivities until
		/// EndExecuteActivities or an interrupt removes them. Every access locks the list itself.
		/// </summary>
		private readonly List<IAsyncResult> activeExecuteActivityAsyncResults = new List<IAsyncResult>();
        private readonly ProtocolFeaturesManager _featureManager = new ProtocolFeaturesManager();
		/// <summary>
		/// Set only while UpdateConfigurationMirrorCache reads the mirror, forcing
		/// GetSystemSettings to the robot.
		/// </summary>
		internal bool DoNotUseSystemSettingsCache = false;
		#region IMachineRemoteService Members

		/// <summary>The RemoteSettings for this service. These can only be set before connecting.</summary>
		internal RemoteSettings Settings
		{
			get
			{
				return _settings;
			}
		}

		/// <inheritdoc />
		public event EventHandler<ConnectionStateEventArgs> ConnectionStateChanged;
		/// <inheritdoc />
		public event EventHandler<ConnectionProgressEventArgs> ConnectionProgressUpdated;

		/// <inheritdoc />
		public Guid ClientId
		{
			get
			{
				return _clientId;
			}
			set
			{
				// The token is cleared only on an actual change; assigning the same id keeps the
				// cached token.
				if (!_clientId.Equals(value))
				{
					_clientId = value;
					//invalidate Authenticationtoken
					_authenticationToken = null;
				}
			}
		}

		internal bool UseConfigurationMirroring
		{
			get
			{
				// Mirroring counts as active only when a mirror exists and the flag is on; callers
				// of the mirror therefore never see a null cache.
				if (_configurationMirrorObjectCache == null)
				{
					return false;
				}
				return _useConfigurationMirroring;
			}
		}
		/// <summary>
		/// Rebuilt by the ClientProxy setter every time the SOAP client changes, so it always wraps
		/// the current client.
		/// </summary>
		private RemotePalplusSoapMachineDataService _remoteConfigurationDataService;
		internal readonly DescriptionDataCache _descriptionDataCache = new DescriptionDataCache();
		private OfflineMachineConfigurationDataService _configurationMirrorObjectCache;
		private bool _useConfigurationMirroring;
		/// <summary>
		/// Backing fields for the two state properties. Connect writes connectionState directly in
		/// places, which skips ConnectionStateChanged and channelReady handling.
		/// </summary>
		private ConnectionState connectionState;
		private ChannelState channelState;

		#endregion

		#region ctor
		/// <summary>Initializes a new instance of the <see cref="RemotePalPlusMachineService"/> class.</summary>
		/// <param name="clientId">The client Identifier.</param>
		[Obsolete("Testing only!")]
		internal RemotePalPlusMachineService(Guid clientId)
			: base()
		{
			// The test constructor sets only ClientId, so the dispatchers, observer and mediator
			// stay null.
			ClientId = clientId;
		}

		internal RemotePalPlusMachineService(ITransportFactory transportFactory, Guid clientId, RemoteSettings settings)
			: base()
		{
			// A null factory and an empty client id are rejected before any state is set; null
			// settings keep the defaults.
			if (null == transportFactory)
			{
				throw new ArgumentNullException("transportFactory");
			}
            if (Guid.Empty == clientId)
            {
                throw new ArgumentException("Invalid clientId specified.");
            }

            if (settings != null)
            {
                _settings = settings;
            }
			// The service listens to its own NotificationReceived event so it can react to
			// DisconnectRequested.
			NotificationReceived += OnNotificationReceived;
			ConnectionSettings = new RemoteConnectionSettings();
			ServiceLogging.LogComponentInformation(logger, "PalPlus API", typeof(RemotePalPlusMachineService).Assembly);
			this.transportFactory = transportFactory;
			ClientId = clientId;
			clientBinding = this.transportFactory.CreateBinding();
            // The limit is process-wide on ServicePointManager, so raising it to at least 10
            // affects every HTTP connection in the process; a higher existing value is kept.
            if (ServicePointManager.DefaultConnectionLimit < 10)
            {
                logger.Info("Changing connection limit from {0} to {1}.", ServicePointManager.DefaultConnectionLimit, 10);
                ServicePointManager.DefaultConnectionLimit = 10;
            }
            else
            {
                logger.Info("Leaving connection limit at {0}.", ServicePointManager.DefaultConnectionLimit);
            }
            eventDispatcher = new EventDispatcher();
			statusDispatcher = new StatusDispatcher();
			statusDispatcher.AddReceiver(new TcpStatusSubscriptionReceiver(this));
			statusDispatcher.AddReceiver(new PollingStatusSubscriptionReceiver(this, this));
			// Transports with callback support receive events pushed through
			// CallbackEventReceiver; others get a PollingEventReceiver.
			if (transportFactory.SupportsCallback)
			{
				eventDispatcher.SetReceivers(
					new[]
				    {
                        new Remote.CallbackEventReceiver(this, this, transportFactory)
				    });
			}
			else
			{
				eventDispatcher.SetReceivers(
					new[]
				    {
                        new Remote.PollingEventReceiver(this, this)
				    });
			}

			// Session-capable transports are watched through the session channel; others are
			// polled.
			if (transportFactory.SupportsSession)
			{
				channelObserver = new SessionChannelObserver(this);
			}
			else
			{
				channelObserver = new PollingChannelObserver(this);
			}
            // Guid is a value type, so the mediator receives the ClientId value current at
            // construction.
            _dataLogsMediator = new DataLogsProcessorToEventsMediator(ClientId, this, this); //share ClientId
            _dataLogsMediator.MachineObjectChangedDataLogReceive += _dataLogsMediator_MachineObjectChangedDataLogReceive;
		}
		#endregion

        private void OnNotificationReceived(object sender, NotificationEventArgs notificationEventArgs)
        {
            // Only DisconnectRequested is handled; all other notifications are ignored here.
            if (notificationEventArgs.NotificationEvent == Notification.DisconnectRequested)
            {
                logger.Debug("A DisconnectRequested operation has been requested.");
                // With AutoReconnect, the channel is marked Faulted, which moves ConnectionState
                // to Reconnecting and resets channelReady, and pending activity waits are
                // interrupted instead of disconnecting.
                if (AutoReconnect)
                {
                    LostUnderlyingConnection = true;
                    ChannelState = ChannelState.Faulted;
                    InterruptAllWaitingActivityExecuteAsyncCalls();
                    // After opening Scada, it is possible that RobotStopped is received multiple times.
                    // This sleep will give the system time to recover from the (possible) back to back
                    // RobotStoppeds
                    channelReady.Reset();
                    // Blocks the thread that raised the notification for 3000 ms, keeping
                    // channelReady reset so callers waiting in CheckOrWait stay blocked until it
                    // is set again.
                    Thread.Sleep(3000);
                    channelReady.Set();
                }
                else
                {
                    // Without AutoReconnect, pending activity calls are interrupted before
                    // Disconnect so their callers do not wait on a channel that is being closed.
                    LostUnderlyingConnection = true;
                    InterruptAllWaitingActivityExecuteAsyncCalls();
                    Disconnect();
                }
            }
        }

		internal RemoteConnectionSettings ConnectionSettings
		{
			get;
			set;
		}

        internal PalPlusMachineWebserviceSoapClient ClientProxy
		{
			get
			{
				return soapClient;
			}
			set
			{
				// The old client stops being observed before it is replaced, and the new one is
				// observed once assigned, so the observer never watches two clients.
				if (soapClient != null)
				{
					logger.Debug("ClientProxy set: EndObserve");
					channelObserver.EndObserve(soapClient);
				}
				soapClient = value;
				// The data service is recreated even for a null client, so it always matches
				// soapClient.
				_remoteConfigurationDataService = new RemotePalplusSoapMachineDataService(this, soapClient);
				if (soapClient != null)
				{
					logger.Debug("ClientProxy set: BeginObserve - " + channelObserver.GetType().Name + " - " + ClientProxy.GetHashCode());
					channelObserver.BeginObserve(soapClient);
				}
			}
		}

		/// <summary>
		/// TransportFactory containing the discovered connection.
		/// </summary>
		public ITransportFactory TransportFactory
		{
			get
			{
				return transportFactory;
			}
		}

		/// <summary>
		/// Check availability of the Ipc Server
		/// </summary>
		/// <param name="host">The host.</param>
		/// <param name="port">The port.</param>
		/// <param name="role">The role.</param>
		/// <returns>
		/// <see cref="ClientCheckResult" />
		/// </returns>
		public ClientCheckResult CheckAvailability(string host, int port, string role)
		{
			string info;
			return CheckAvailabilityInternal(host, port, role, out info);
		}

		/// <summary>
		/// Check availability of the Ipc Server
		/// </summary>
		/// <param name="host">The host.</param>
		/// <param name="port">The port.</param>
		/// <param name="role">The role.</param>
		/// <param name="information">content of the message or error</param>
		/// <returns>
		/// <see cref="ClientCheckResult" />
		/// </returns>
		public ClientCheckResult CheckAvailability(string host, int port, string role, out string information)
		{
			return CheckAvailabilityInternal(host, port, role, out information);
		}

		private ClientCheckResult CheckAvailabilityInternal(string host, int port, string role, out string information)
		{
			information = String.Empty;
			
			if(String.IsNullOrEmpty(host))
			{
				throw new ArgumentException("host");
			}

			//If the transport Factory is not a webservice just tell it is available
			if (!(transportFactory is HttpTransportFactory))
			{
				return ClientCheckResult.Success;
			}
			var serviceUrl = string.Format("http://{0}:{1}/PalPlusWebservice", host, port);
			var request = (HttpWebRequest)WebRequest.Create(serviceUrl + "?version");
            // HttpWebRequest.Timeout is in milliseconds, so the probe waits up to 10 seconds; a
            // null proxy makes the request go directly.
            request.Timeout = 10000;
            request.Proxy = null;
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    // Any status other than OK leaves the using block and ends in ServerOffline
                    // below.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        var stream = response.GetResponseStream();
                        if (stream == null)
                        {
                            information = String.Format("No response from Server {0}", host);
                            return ClientCheckResult.ServerOffline;
                        }
                        Version serverVersion;
                        // A version mismatch is reported with both the client's required version
                        // and the version the server sent.
                        if (!ValidateCompatibility(new StreamReader(stream), out serverVersion))
                        {
                            information = String.Format("Client Driver Version={0} : PAL Server Version={1}", RequiredProtocolVersion, serverVersion);
                            return ClientCheckResult.ProtocolMismatch;
                        }
                        // The login check runs only for a non-empty role, through a temporary
                        // proxy that the using disposes. Any answer other than "OK" returns
                        // LoginDisallowed, with the server's text as information.
                        if (!string.IsNullOrEmpty(role))
                        {
                            using (var client = ((IClientProxyFactory<PalPlusMachineWebserviceSoapClient>)this).CreateProxy(new EndpointAddress(serviceUrl)))
                            {
                                string checkResult = client.CanOpenClientSession(ClientId, AuthenticationToken, role);
                                if (!"OK".Equals(checkResult))
                                {
                                    information = checkResult;
                                    return ClientCheckResult.LoginDisallowed;
                                }
                            }
                        }
                        return ClientCheckResult.Success;
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception, including timeouts and refused connections, is logged at trace
                // level only and yields ServerOffline.
                logger.Trace("CheckAvailabilityInternal host:{0} port:{1} role:{2} Message:{3}", host, port, role, ex.Message);
            }
            information = String.Format("No response from Server {0}", host);
            return ClientCheckResult.ServerOffline;
        }

		private static bool ValidateCompatibility(StreamReader reader, out Version version)
		{
			// The response must have at least two lines: the first is skipped and the second
			// carries the version after a colon. On failure the out version stays 0.0.
			version = new Version();

			// skip Product-Name
			if (reader.ReadLine() == null)
			{
				return false;
			}

			// Ensure Protocol-Version
			string versionString = reader.ReadLine();
			if (versionString == null)
			{
				return false;
			}

			// "Protocol-Version:2.5" splits into ["Protocol-Version", "2.5"] and tokens[1] is
			// parsed. With more colons only the second token is used, so "a:1.2:x" yields 1.2.
			string[] tokens = versionString.Split(':');
			if (tokens.Length < 2)
			{
				return false;
			}

			try
			{
				// Only FormatException is caught. A single-component string such as "3" makes the
				// Version constructor throw ArgumentException, which reaches the caller's general
				// catch and becomes ServerOffline.
				version = new Version(tokens[1]);
			}
			catch (FormatException)
			{
				return false;
			}

		    // Version equality is strict per component: a server version 2.5 does not equal a
		    // required 2.5.0, because the unspecified build component differs.
		    return RequiredProtocolVersion.Equals(version);
		}

	    /// <summary>
		/// If we lost the underlying SOAP proxy we should recreate it with the remote Address.
		/// </summary>
		internal void ReopenProxy()
		{
			// Reuses the address stored by ConnectInternal, so this is only meaningful after a
			// connect attempt.
			OpenProxy(remoteAddress);
		}

		/// <summary>
		/// If the connection was lost, we should reconnect the session and restore the status subscription handler.
		/// </summary>
		internal void Reconnect()
		{
			// Only a Faulted channel is reconnected; in any other state this returns at once. The
			// proxy is not recreated here, so callers needing a new proxy call ReopenProxy first.
			if (ChannelState != ChannelState.Faulted)
			{
				return;
			}
			logger.Debug("Reconnect " + ClientId);
			// try to reconnect with the reconnection flag, retain client Id.
			try
			{
				this.ChannelState = ChannelState.Opening;
				// The session is reopened with the existing ClientId and token; a non-empty id
				// from the server replaces ClientId, which also clears the cached token.
				Guid confirmedClientId = soapClient.OpenClientSession(ClientId, AuthenticationToken, _role, _description);
				if (confirmedClientId != Guid.Empty)
				{
					ClientId = confirmedClientId;
				}

				// Every status subscription known to the dispatcher's receivers is applied again;
				// a fault on one is logged and the rest continue.
				foreach (StatusReceiverBase receiver in statusDispatcher.Receivers)
				{
					// ReSharper disable LoopCanBeConvertedToQuery
					foreach (StatusSubscriptionHandler handler in receiver.SubscriptionHandlers)
					// ReSharper restore LoopCanBeConvertedToQuery
					{
						try
						{
							Uri subscriptionAdress;
							ApplySubscription(handler.Subscription, out subscriptionAdress);
						}
						catch (FaultException faultException)
						{
							logger.ErrorException("Unable to re-apply status subscription.", faultException);
						}
					}
				}

				// The Opening to Opened transition sets ConnectionState to Connected, which sets
				// channelReady and releases waiting callers.
				this.ChannelState = ChannelState.Opened;
				LostUnderlyingConnection = false;
			}
			catch (Exception exception)
			{
				logger.ErrorException("Unable to reconnect: " + exception.Message, exception);
				// After any failure the channel returns to Faulted unless a disconnect moved it to
				// Closing or Closed meanwhile; the exception is then rethrown.
				if (channelState != ChannelState.Closing && channelState != ChannelState.Closed)
				{
					this.ChannelState = ChannelState.Faulted;
				}
				throw;
			}
		}

		/// <summary>Pres the connect.</summary>
		/// <param name="configurationStream">The configuration stream.</param>
		/// <returns>
		///   <c>true</c> if successfull connected to stream file preconfigured model, otherwise <c>false</c>
		/// </returns>
		public bool PreConnect(Stream configurationStream)
		{
			// Refused while Connected or Reconnecting. The stream is read as gzip offline data,
			// and any exception yields false.
			if (ConnectionState == ConnectionState.Connected || ConnectionState == ConnectionState.Reconnecting)
			{
				return false;
			}
			try
			{
                using (var dataProvider = new GZipOfflineDataProvider(configurationStream))
                {
					return PreConnect(dataProvider);
				}
			}
			catch (Exception ex)
			{
				logger.Trace("PreConnect fails! " + ex.Message);
				return false;
			}
		}

		/// <summary>Pres the connect.</summary>
		/// <param name="dataProvider">The data provider.</param>
		/// <returns><c>true</c> if successfull connected to stream file preconfigured model, otherwise <c>false</c></returns>
		public bool PreConnect(IPalPlusDataProvider dataProvider)
		{
			if (ConnectionState == ConnectionState.Connected || ConnectionState == ConnectionState.Reconnecting)
			{
				return false;
			}
			try
			{
				// A new mirror at level Basic|ParentChild replaces any previous one and is filled
				// from the provider; only on success does ConnectionState become Offline.
				_configurationMirrorObjectCache = new OfflineMachineConfigurationDataService()
				{
					SynchronizedParameterFragment = ParameterFragment.Basic | ParameterFragment.ParentChild
				};
				//Initialize in offline mode
				_useConfigurationMirroring = true;
				_configurationMirrorObjectCache.ReadConfiguration(dataProvider);
				// Setting Offline through the property resets channelReady and raises
				// ConnectionStateChanged.
				ConnectionState = ConnectionState.Offline;
				return true;
			}
			catch (Exception ex)
			{
				logger.Trace("PreConnect fails! " + ex.Message);
				return false;
			}
		}

		/// <summary>Pres the connect.</summary>
		/// <param name="instumentHost">Remote hostname or file location</param>
		/// <returns><c>true</c> if successfull connected to stream file preconfigured model, otherwise <c>false</c></returns>
		public bool PreConnect(string instumentHost)
		{
			if (ConnectionState == ConnectionState.Connected || ConnectionState == ConnectionState.Reconnecting)
			{
				return false;
			}
			try
			{
                // An existing file path is read directly; anything else is treated as a host name
                // and looked up among recently saved configurations.
                if (File.Exists(instumentHost))
                {
                    using (var stream = File.OpenRead(instumentHost))
                    {
                        return PreConnect(stream);
                    }
                }
                else
                {
                    using (var stream = RecentConnectionsHelper.GetRecentlyConnectedHostConfiguration(instumentHost))
                    {
                        return PreConnect(stream);
                    }
                }
			}
			catch (Exception ex)
			{
				logger.Trace("PreConnect to " + instumentHost + " fails! " + ex.Message);
				return false;
			}
		}

		#region IDataService Members
		/// <inheritdoc />
		public void Connect(string host, int port, string role, string description)
		{
			if (string.IsNullOrEmpty(host))
			{
				throw new ArgumentException("host");
			}

			// Do not reconnect if already connected
			if (ChannelState != ChannelState.Closed)
			{
				return;
			}

			// Connect proceeds only from Closed; Opening, Opened and Faulted all return silently
			// above.
			LostUnderlyingConnection = false;
			ChannelState = ChannelState.Opening;
			var exception = default(Exception);
			// The metronome's maximum of 30 equals the phase pulses 2 + 5 + 18 + 4 plus the single
			// pulse added by Finally. Changing any phase size requires changing this total, or
			// Finally throws InvalidOperationException.
			var metronome = new NotificationMetronome(this, 30);
			try
			{
				logger.Debug("ConnectInternal");
				using (metronome.Start(2, string.Format("Connecting to {0}...", host)))
				{
					ConnectInternal(host, port, role, description);
				}
				// A PreConnect Offline state is replaced directly with InternalConnected, without
				// events, so the mirror and offline checks stop treating the service as offline
				// while the robot is being read.
				if (connectionState == ConnectionState.Offline)
				{
					connectionState = ConnectionState.InternalConnected;
				}

				logger.Debug("UpdateDescriptionCache");
				using (metronome.Start(5, "PAL system check..."))
				{
					GetProtocolFeatureInfoAndUpdateDescriptionCache();
				}

				logger.Debug("UpdateConfigurationMirrorCache");
				using (metronome.Start(18, string.Format("Synchronizing configuration objects...")))
				{
					UpdateConfigurationMirrorCache();
				}

				using (metronome.Start(4, "Finalizing..."))
				{
					logger.Debug("StartEventingServices");
					StartEventingServices();

					// InternalConnected is set back to Disconnected directly, so the Opening to
					// Opened transition below is what raises the single ConnectionStateChanged to
					// Connected.
					if (connectionState == ConnectionState.InternalConnected)
					{
						connectionState = ConnectionState.Disconnected;
					}

					// Opened is set only after the eventing services are running, so anyone
					// released by channelReady finds events already flowing.
					ChannelState = ChannelState.Opened;
                    logger.Debug("SataLogsMediator Subscribe");
                    _dataLogsMediator.Subscribe();
					logger.Debug("Connected");
				}
				metronome.Finally("Connected");
			}
			catch (PalAccessDeniedException pde)
			{
				// Each listed exception type is recorded first, then RaiseCommunicationError
				// reports zero progress and rethrows it wrapped as CommunicationException; the
				// finally sees the recorded exception and closes the channel.
				exception = pde;
				RaiseCommunicationError("Communication error: " + pde.Message, pde);
			}
			catch (SocketException se)
			{
				exception = se;
				RaiseCommunicationError("Communication failure: " + se.Message, se);
			}
			catch (EndpointNotFoundException en)
			{
				exception = en;
				RaiseCommunicationError("Cannot connect to endpoint: " + en.Message, en);
			}
			catch (TimeoutException te)
			{
				exception = te;
				RaiseCommunicationError("Cannot connect to endpoint: " + te.Message, te);
			}
			catch (CommunicationException ce)
			{
				exception = ce;
				RaiseCommunicationError("Communication error: " + ce.Message, ce);
			}
			finally
			{
				metronome.Dispose();
				// On failure ChannelState becomes Closed, which moves ConnectionState to
				// Disconnected unless it is Offline, so an offline mirror from PreConnect stays
				// usable.
				if (exception != null)
				{
					ChannelState = ChannelState.Closed;
				}
			}
		}

		private void ConnectInternal(string host, int port, string role, string description)
		{
			// The endpoint comes from the transport factory, and the availability check uses that
			// endpoint's host and port, not the raw arguments.
			remoteAddress = transportFactory.GetEndpointUri(host, port, "PalPlusWebservice");

			string info;
			// Each failed check becomes a CommunicationException carrying the check's information
			// text; Success falls through.
			ClientCheckResult checkResult = CheckAvailabilityInternal(remoteAddress.Host, remoteAddress.Port, role, out info);
			switch (checkResult)
			{
				case ClientCheckResult.ProtocolMismatch:
					throw new CommunicationException("The server reports a protocol version that is not compatible with this client." + "\n" + info);
				case ClientCheckResult.LoginDisallowed:
					throw new CommunicationException("The client is not allowed to login." + "\n" + info);
				case ClientCheckResult.ServerOffline: 
					throw new CommunicationException("The server is not responding to network requests." + "\n" + info);
			}

			// Host, port, role and description are kept for the event dispatcher, Reconnect and
			// file naming; a null description becomes empty.
			_host = remoteAddress.Host;
			_port = remoteAddress.Port;
			_role = role;
			_description = description ?? string.Empty;
			logger.Info("Connecting client '{3}' to {0}:{1}, role '{2}', transport '{4}'.", host, port, role, description, transportFactory.TransportProtocol);
			OpenProxy(remoteAddress);
			
			// we need to cleanup in case of exceptions
			var clientSession = false;
			try
			{
                // The server may assign a different client id, which replaces ClientId. The
                // endpoint is recorded only after the session opened, so CreateProxy() cannot be
                // used before this point.
                ClientId = soapClient.OpenClientSession(ClientId, AuthenticationToken, role, description ?? string.Empty);
				logger.Info("Opened client session for client {0} with role {1}.", ClientId, role);
				clientSession = true;
				connectionEndpoint = remoteAddress;
			}
            catch (FaultException faultException)
            {
                ResurrectInnerException(faultException);
            }
			catch
			{
				// The session is closed again only if it had been opened before the failure, and
				// errors while closing are ignored so the original exception is rethrown.
				if (clientSession)
				{
					try
					{
						soapClient.CloseClientSession(ClientId);
					}
					catch
					{
					}
				}
				throw;
			}
		}

        /// <summary>
        /// Event types are enabled on the server only if MachineObjectDataWithParent is active. The
        /// sequence events additionally need GetMachineObjectByGuid and ActivityChanged needs
        /// RegisterExternalActivities. Failure to enable them is logged and not thrown.
        /// </summary>
        private void StartEventingServices()
        {
            //Enable eventing ONLY when the Webservice is supporting eventing
            // AND clients are supporting eventing
            if (Features.IsActive(ProtocolFeatures.MachineObjectDataWithParent))
            {
                var notificationToBeActivated = new List<string>();
                if (Features.IsActive(ProtocolFeatures.GetMachineObjectByGuid))
                {
                    notificationToBeActivated.Add("SequenceStarted"); // enable all client eventing aspects (For now use string based notifications)
                    notificationToBeActivated.Add("SequenceFinished"); // enable all client eventing aspects (For now use string based notifications)
                }
                if (Features.IsActive(ProtocolFeatures.RegisterExternalActivities))
                {
                    notificationToBeActivated.Add("ActivityChanged"); // enable activity changed events
                }

                if (notificationToBeActivated.Any())
                {
                    try
                    {
                        ClientProxy.EnableEventTypesForClient(ClientId, notificationToBeActivated.ToArray());
                    }
                    catch(Exception ex)
                    {
                        logger.Error("Cannot enable {0} Events! {1}", string.Join(",", notificationToBeActivated.ToArray()) , ex.Message);
                    }
                }
            }

            // The channel observer starts first, then the event dispatcher on the stored host and
            // port, then the status dispatcher; consumers are registered last, after the
            // dispatcher has started.
            channelObserver.Start();

			// set up status IPC
			eventDispatcher.SetEndpoint(_host, _port);
			eventDispatcher.Start();
			statusDispatcher.RemoteHost = _host;
			statusDispatcher.Start();
			statusDispatcher.Connect();
			RegisterEventConsumers();			
		}

        /// <summary>
		/// Request protocol information and update the cache.
		/// </summary>
		private void GetProtocolFeatureInfoAndUpdateDescriptionCache()
		{
			// Descriptions are fetched from the robot only when MustLoadDescriptions says the
			// local cache cannot be used for this robot.
			var protocolInfo = _remoteConfigurationDataService.UpdateFeaturesAndGetProtocolInfo();
			if (MustLoadDescriptions(protocolInfo))
			{
				LoadDescriptions(protocolInfo);
			}
        }

        /// <summary>
        /// Helper method to decide wehter descriptions must loaded from the remote device or not.
        /// </summary>
        /// <remarks>Factored out for better testability.</remarks>
        private bool MustLoadDescriptions(ProtocolInformationWrapper protocolInfo)
        {
		    // The cache is used only if the setting allows it and it holds valid data, and then
		    // only if LoadCache succeeds for the robot's description version. Example: setting on,
		    // valid cache, LoadCache false for that version gives true.
		    var mustLoadDescriptionsFromRemoter = false;
		    var useCache = Settings.UseObjectsDescriptionCache && _descriptionDataCache.HasValidDataCache;
		    if (useCache)
		    {
				// our cache has valid data, let's check if we have that matching version
			    var robotSignature = protocolInfo.DescriptionVersion;
				if (!_descriptionDataCache.LoadCache(robotSignature))
				{
					mustLoadDescriptionsFromRemoter = true;
				}
		    }
		    else
		    {
				mustLoadDescriptionsFromRemoter = true;
		    }
		    return mustLoadDescriptionsFromRemoter;
        }

        /// <summary>
        /// Loads descriptions from remote location.
        /// </summary>
        private void LoadDescriptions(ProtocolInformationWrapper  protocolInfo)
        {
			// Activity, machine-object and capability descriptions are fetched one after the other
			// on the calling thread; only saving the cache runs in the background.
			Stopwatch stopwatch = Stopwatch.StartNew();
			_remoteConfigurationDataService.FetchActivityDescriptions();
			_remoteConfigurationDataService.FetchMachineObjectDescriptions();
			_remoteConfigurationDataService.FetchCapabilityDescriptions();

			// save cache - don't block the user from working
			bool useDataDescriptionCache = Settings.UseObjectsDescriptionCache && _descriptionDataCache.HasValidDataCache;
			// The save decision is taken before the task starts, so a later settings change does
			// not affect this save; save errors are only logged.
			Task.Task.Factory.StartNew(delegate
			{
				try
				{
					if (useDataDescriptionCache)
					{
			            var robotSignature = protocolInfo.DescriptionVersion;
						_descriptionDataCache.SaveCache(robotSignature);
					}
				}
				catch (Exception exception)
				{
					logger.ErrorException("Cannot write Description Data Cache", exception);
				}
			});

            if (logger.IsTraceEnabled)
            {
                logger.Trace("Updated Description Cache in {0} ms", stopwatch.ElapsedMilliseconds);
            }
        }

		/// <summary>Convert the object name to an valid file name</summary>
		/// <param name="name">The name.</param>
		/// <returns>Valid file name</returns>
		private string ToAllowFileName(string name)
		{
			// Keeps letters, digits and underscores and drops everything else. "Lab 2 / West-A"
			// becomes "Lab2WestA". Char.IsLetterOrDigit also keeps non-ASCII letters such as 'é'.
			StringBuilder sb = new StringBuilder();
			foreach (char c in name.ToCharArray())
			{
				if (Char.IsLetterOrDigit(c))
				{
					sb.Append(c);
				}
				else if (c == '_')
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

        private void UpdateConfigurationMirrorCache()
        {
            // Never turns mirroring off and Always turns it on. The third mode follows the
            // MachineDataCangedEventWithParent feature, and any other value turns it on.
            switch (_settings.UseConfigurationMirroring)
            {
				case ConfigurationMirroringMode.Never:
					_useConfigurationMirroring = false;
					break;
				case ConfigurationMirroringMode.Always:
					_useConfigurationMirroring = true;
					break;
				case ConfigurationMirroringMode.OnlyIfAutamaticUpdatesAvailableOnRobot:
					_useConfigurationMirroring = Features.IsActive(ProtocolFeatures.MachineDataCangedEventWithParent);
					break;
				default:
					//Enable by default
					_useConfigurationMirroring = true;
					break;
            }

		    if (_useConfigurationMirroring)
            {
                Stopwatch innerWatch = Stopwatch.StartNew();
                innerWatch.Reset();
                innerWatch.Start();
                try
                {
                    // The mirror is read into a new object and assigned only after a successful
                    // read, so a failed read never leaves a half-filled mirror in place.
                    var synchronizedMachineConfigurationDataService = new OfflineMachineConfigurationDataService { SynchronizedParameterFragment = ParameterFragment.Basic | ParameterFragment.ParentChild };
                    // The flag is cleared in the finally, so it never stays set after the read,
                    // even when the read throws.
                    DoNotUseSystemSettingsCache = true;
                    try
                    {
                        synchronizedMachineConfigurationDataService.ReadConfiguration(_remoteConfigurationDataService, this);
                    }
                    finally
                    {
                        DoNotUseSystemSettingsCache = false;
                    }
                    // The new mirror replaces one loaded by PreConnect; saving it to the
                    // recent-configurations file then runs in the background.
                    _configurationMirrorObjectCache = synchronizedMachineConfigurationDataService;
                    SaveMirrorToRecentConfigurationsAsync();
                    if (logger.IsTraceEnabled)
                    {
						logger.Trace("Loaded Objects in {0} ms", innerWatch.ElapsedMilliseconds);
                    }
                }
                catch (Exception e)
                {
                    logger.Error("Cannot load object into cache!" + e.Message);
                    // On failure the mirror becomes null while the flag stays true, so
                    // UseConfigurationMirroring reports false and reads go to the robot.
                    _configurationMirrorObjectCache = null;
                }

                if (logger.IsTraceEnabled)
                {
                    logger.Trace("Updated Configuration Mirror Cache in {0} ms", innerWatch.ElapsedMilliseconds);
                }
            }
        }

	    private Task.Task SaveMirrorToRecentConfigurationsAsync()
	    {
		    // Runs on a background task; it skips the save when the mode is Never or there is no
		    // mirror.
		    return Task.Task.Factory.StartNew(() =>
		    {
                if (Settings.UseConfigurationMirroring == ConfigurationMirroringMode.Never) 
                {
                    return;
                }
			    if (_configurationMirrorObjectCache == null)
			    {
				    return;
			    }

			    var systemInformation = GetSystemInformation();
                // The file name is built from the host, the filtered system name and the product
                // version. For host labhost, name "Lab 2" and version 4.1 it ends in
                // "_labhost_Lab2_Configuration_4.1.pcb".
                string fileName = String.Format("PAL_{0}_{1}_Configuration_{2}.pcb", _host, ToAllowFileName(systemInformation.Name), systemInformation.ProductVersion);
			    try
			    {
                    // File.Create overwrites an existing file of the same name, so each host, name
                    // and version combination keeps only its latest mirror.
                    using (var dataStream = File.Create(RecentConnectionsHelper.GetRecentConfigurationsFilePath(fileName)))
					using (var dataProvider = new GZipOfflineDataProvider(dataStream))
				    {
					    _configurationMirrorObjectCache.WriteConfiguration(dataProvider);
                    }
                    logger.Debug("Updated configuration mirror :" + fileName);
			    }
			    catch (Exception e)
			    {
                    logger.Error("Updated configuration mirror failed for" + fileName + "!  " + e.Message);
                }
		    });
	    }

        /// <summary>Disconnect from Ipc service.</summary>
		public void Disconnect()
		{
			logger.Debug("Disconnect currState:" + channelState);
			// With the channel already closed, the only work is moving an Offline state to
			// Disconnected, which drops offline mode.
			if (channelState == ChannelState.Closed)
			{
				if (ConnectionState == ConnectionState.Offline)
				{
					ConnectionState = ConnectionState.Disconnected;
				}
				//No connection to disconnect
				return;
			}
			// The maximum of 6 equals the 5 pulses of the one phase plus the pulse from Finally;
			// metronome.Stop in the finally adds the 5 before Finally adds the last.
			var metronome = new NotificationMetronome(this, 6);
			metronome.Start(5, "Disconnecting ...");
			//ensure the latest config in the PCB file
            SaveMirrorToRecentConfigurationsAsync();
            // The state before Closing is kept, so a Faulted channel skips unsubscribing and
            // closing the session over a broken connection.
            var currentState = channelState;
            try
			{
				ChannelState = ChannelState.Closing;
				try
				{
                    // Status and data-log teardown failures are logged and do not stop the rest of
                    // the disconnect.
                    statusDispatcher.Disconnect();
                    if (currentState != ChannelState.Faulted)
                    {
                        _dataLogsMediator.Unsubscribe();
                    }
                }
				catch (Exception e)
				{
					logger.ErrorException("Unable to diconnect status dispatcher or DataLogsMediator state:" + currentState, e);
				}

				try
				{
					// Exceptions typical of a dead or disposed client are swallowed so the local
					// shutdown always continues.
					if (soapClient != null)
					{
						if (currentState != ChannelState.Faulted)
						{
							soapClient.CloseClientSession(ClientId);
							logger.Info("Closed client session for client {0} with role {1}.", ClientId, _role);
						}
					}
				}
				catch (PalException) { /*silence soap client*/ }
				catch (TimeoutException) { /*silence soap client*/ }
				catch (CommunicationException) { /*silence soap client*/ }
				catch (ObjectDisposedException) { /*silence soap client*/ }

				// Setting channelReady releases threads blocked in CheckOrWait; the Closed state
				// set in the finally resets it again for later callers.
				channelReady.Set();
				// stop also terminates the SLEEP of the thread
				eventDispatcher.Stop();
				statusDispatcher.Stop();
				channelObserver.Stop();
			}
			finally
			{
				// The proxy is closed and the state set to Closed even if a stop call throws;
				// Offline is then moved to Disconnected.
				CloseProxy();
				metronome.Stop();
				ChannelState = ChannelState.Closed;
				if (ConnectionState == ConnectionState.Offline)
				{
					ConnectionState = ConnectionState.Disconnected;
				}
				metronome.Finally("Disconnected");
				logger.Debug("Disconnected:");
				metronome.Dispose();
			}
		}

		private void RaiseCommunicationError(string message, Exception e)
		{
			// Reports progress of 0 out of 0 and then always throws, so code after a call to this
			// method never runs.
			NotifyStatusUpdated(new ConnectionProgressEventArgs("", 0, 0));
			throw new CommunicationException(message, e);
		}

		internal void NotifyStatusUpdated(ConnectionProgressEventArgs args)
		{
            if (ConnectionProgressUpdated != null)
            {
                ConnectionProgressUpdated(this, args);
            }
        }

		/// <inheritdoc />
		public override Boolean IsConnected
		{
			get
			{
				// Reconnecting counts as connected; Offline and InternalConnected do not.
				return (connectionState == ConnectionState.Connected || connectionState == ConnectionState.Reconnecting);
			}
		}

        /// <summary>
        /// If the connection was interrupted, should we attempt to retain the service client at it's 
        /// current state via reopening the proxy and session?
        /// </summary>
	    public bool AutoReconnect
	    {
	        get
	        {
                return autoReconnect;
            }
            set
            {
                autoReconnect = value;
            }
        }

		/// <inheritdoc />
		public ConnectionState ConnectionState
		{
			get
			{
				return connectionState;
			}
			private set
			{
				// Acts only on an actual change. Connected sets channelReady; Disconnected,
				// Reconnecting and Offline reset it; any other state leaves it alone. The event is
				// raised after the field is updated, with the old and new values.
				if (connectionState != value)
				{
					logger.Info("Changing connection state to: {0}", value);
					var old = connectionState;
					connectionState = value;
					if (value == ConnectionState.Connected)
					{
						channelReady.Set();
					}
                    else if (value == ConnectionState.Disconnected ||
	                         value == ConnectionState.Reconnecting ||
							 value == ConnectionState.Offline)
					{
						channelReady.Reset();
					}
					if (ConnectionStateChanged != null)
					{
						ConnectionStateChanged(this, new ConnectionStateEventArgs(old, value));
					}
				}
			}
		}

		/// <inheritdoc />
		public ChannelState ChannelState
		{
			get
			{
				return channelState;
			}
			set
			{
				// Closed maps to Disconnected unless the service is Offline, Opening to Opened
				// maps to Connected, and Faulted maps to Reconnecting. Other transitions, such as
				// Faulted to Opened, leave ConnectionState unchanged, which is why Reconnect
				// passes through Opening.
				if (channelState != value)
				{
					logger.Info("Channel state: {0}", value);
					var old = channelState;
                    if (value == ChannelState.Closed)
					{
						if (ConnectionState != ConnectionState.Offline)
						{
							ConnectionState = ConnectionState.Disconnected;
						}
					}
					else if (old == ChannelState.Opening && value == ChannelState.Opened)
					{
						ConnectionState = ConnectionState.Connected;
					}
					else if (value == ChannelState.Faulted)
					{
						ConnectionState = ConnectionState.Reconnecting;
					}
					// The field is written after ConnectionState, so ConnectionStateChanged
					// handlers still read the previous ChannelState.
					channelState = value;
				}
			}
		}

		/// <inheritdoc />
		public override Uri ConnectedEndpoint
		{
			get
			{
				return connectionEndpoint;
			}
		}

		#endregion

		#region IPalPlusMachineEventing Members
		public void RegisterEventConsumer(string type, Action<object, object> consumer)
		{
			// The consumer is wrapped in an EventProcessorDelegate and keyed by the event type
			// name.
			eventDispatcher.RegisterConsumer(type, new EventProcessorDelegate(consumer));
		}

		public void UnregisterEventConsumer(string type)
		{
			eventDispatcher.UnregisterConsumer(type);
		}

		/// <summary>
		/// Factory method, creates a SOAP service and dynamically sets it's URL to the endpoint.
		/// </summary>
		/// <returns>A proxy for the webservice ready to be used.</returns>
		PalPlusMachineWebserviceSoapClient IClientProxyFactory<PalPlusMachineWebserviceSoapClient>.CreateProxy()
		{
			// Uses connectionEndpoint, which ConnectInternal sets only after the client session
			// opened.
			return ((IClientProxyFactory<PalPlusMachineWebserviceSoapClient>)this).CreateProxy(new EndpointAddress(connectionEndpoint));
		}

		PalPlusMachineWebserviceSoapClient IClientProxyFactory<PalPlusMachineWebserviceSoapClient>.CreateProxy(EndpointAddress endpointAddress)
		{
			// Every proxy shares the binding created in the constructor. For the WebService
			// transport a header behaviour carrying the ClientId value at creation time is added.
			var proxy = new PalPlusMachineWebserviceSoapClient(clientBinding, endpointAddress);
			if (TransportProtocol.WebService == transportFactory.TransportProtocol)
			{
				proxy.ChannelFactory.Endpoint.Behaviors.Add(new MessageHeaderBehavior(ClientId));
			}
			return proxy;
		}

		#endregion

		#region IDisposable Members
		protected internal override void OpenProxy(Uri remoteAddress)
		{
			// ProxySync serializes proxy replacement. Assigning ClientProxy rewires the observer
			// and the data service, and the factory is opened only if it is not already open.
			lock (ProxySync)
			{
				ClientProxy = ((IClientProxyFactory<PalPlusMachineWebserviceSoapClient>)this).CreateProxy(new EndpointAddress(remoteAddress));

				if (ClientProxy.ChannelFactory.State != CommunicationState.Opened)
				{
					ClientProxy.Open();
				}
			}
            // The activity channel is created after ClientProxy is set, because
            // CreateChannelWithTimeout reads soapClient's factory; it uses the long
            // ActivityOperationTimeout.
            activityCallChannel = CreateChannelWithTimeout(ConnectionSettings.ActivityOperationTimeout);
		}

		protected internal override void CloseProxy()
		{
			// Observation stops before the proxy closes. Aborted and faulted errors are swallowed,
			// and any other error is logged and not rethrown.
			var stateProxy = ClientProxy;
			try
			{
                if (channelObserver != null && stateProxy != null)
                {
                    logger.Trace("CloseProxy: EndObserve");
                    channelObserver.EndObserve(stateProxy);
                    channelObserver.Stop();
                }
				if (stateProxy != null)
				{
					logger.Trace("CloseProxy ProxyState:{0} Connection:{1}", stateProxy.State, connectionState);
					stateProxy.Close();
				}
			}
			// Do not rethrow the following exceptions
			catch (CommunicationObjectAbortedException) { }
			catch (CommunicationObjectFaultedException) { }
			catch (Exception exception)
			{
                logger.ErrorException("CloseProxy cannot close properly.", exception);
                // no-op, ignore error on close
            }
		}
		#endregion


		private readonly ITransportFactory transportFactory;
		private Uri remoteAddress;

		private readonly StatusDispatcher statusDispatcher;
		/// <summary>
		/// Defaults to true, so a DisconnectRequested notification faults the channel for
		/// reconnection instead of disconnecting.
		/// </summary>
		private bool autoReconnect = true;

        /// <summary>
        /// Created non-signalled, so CheckOrWait blocks until the first transition to Connected.
        /// </summary>
        private readonly ManualResetEvent channelReady = new ManualResetEvent(false);

		private string _description = string.Empty;

		private string _role;
		private string _host;
		private int _port;
		private Uri connectionEndpoint;
		private PalPlusMachineWebserviceSoapClient soapClient;
		private PalPlusMachineWebserviceSoap activityCallChannel;
		private readonly Binding clientBinding;
		private readonly IChannelObserver channelObserver;
		private readonly EventDispatcher eventDispatcher;
		private readonly DataLogsProcessorToEventsMediator _dataLogsMediator;
		private readonly object ProxySync = new object();

        #region Event registration

		private void RegisterEventConsumers()
		{
			// Each consumer casts the detail element to its generated type and returns silently
			// when the cast fails, so unexpected payloads are ignored.
			eventDispatcher.RegisterConsumer("OperationModeChanged", delegate(object message, object detailElement)
				{
					var eventArgs = detailElement as StateDescriptionEventArgsType;
					if (eventArgs == null)
					{
						return;
					}
					var stateDescription = DataObjectFactory.CreateStateDescription(eventArgs.StateDescription);
			        logger.Trace("OperationModeChanged:" + stateDescription);
                    OnOperationModeChanged(new StateDescriptionEventArgs(stateDescription));
				});
			eventDispatcher.RegisterConsumer("NotificationReceived", delegate(object message, object detailElement)
				{
					var eventArgs = detailElement as NotificationEventArgsType;
					if (eventArgs == null)
					{
						return;
					}
					try
					{
						// The event name is parsed case-sensitively into the local Notification
						// enum; names it does not contain raise ArgumentException and are dropped.
						OnNotificationReceived(new NotificationEventArgs((Notification)Enum.Parse(typeof(Notification), eventArgs.@event)));
					}
					catch (ArgumentException)
					{
						// just ignore this notificaiton if we do not know it
						return;
					}
				});
            // The anonymous delegate has no parameter list, so the message and detail are ignored
            // and only the event itself matters.
            eventDispatcher.RegisterConsumer("SystemAlarmsChanged", delegate
				{
                    OnSystemAlarmsChanged();
				});
            eventDispatcher.RegisterConsumer("StatusMessageChanged", delegate (object message, object detailElement)
				{
					var eventArgs = detailElement as StatusMessageEventArgsType;
					if (eventArgs == null)
					{
						return;
					}
					var formattableArguments = new List<Object>();
					if (eventArgs.Items != null)
					{
						foreach (var o in eventArgs.Items)
						{
							formattableArguments.Add(DataObjectFactory.ToFormattableArgument(o));
						}
					}
					// A missing context becomes Guid.Empty; otherwise the context string must be a
					// valid Guid. Missing items give an empty argument array.
					OnStatusMessageChanged(new StatusEventArgs(new Base.StatusMessage(eventArgs.context != null ? new Guid(eventArgs.context) : Guid.Empty, eventArgs.key, eventArgs.message, formattableArguments.ToArray(), eventArgs.displaydurationms)));
				});
			eventDispatcher.RegisterConsumer("MachineObjectChanged", delegate(object message, object detailElement)
				{
					var eventArgs = detailElement as Telbezo.Palplus.PalPlusApi.PalPlusWebservice.MachineObjectEventArgsType;
					if (eventArgs == null)
					{
						return;
					}

                    // The description comes from GetMachineObjectDescription, which may use the
                    // mirror, and the change type is parsed by name, so an unknown name throws
                    // from this consumer.
                    var modObj = DataObjectFactory.CreateMachineObject(GetMachineObjectDescription(eventArgs.ModifiedMachineObject.descriptionName), eventArgs.ModifiedMachineObject);
                    var changeType = (Base.MachineObjectChangedType)Enum.Parse(typeof(Base.MachineObjectChangedType), eventArgs.changedType);
                    var parentRef = DataObjectFactory.CreateMachineObjectReference(eventArgs.Parent);
                    var args = new MachineObjectEventArgs(modObj, parentRef, changeType);
                    OnMachineObjectChanged(args);
				});
			eventDispatcher.RegisterConsumer("ActivityChanged", delegate(object message, object detailElement)
				{
					var eventArgs = detailElement as ActivityEventArgsType;
					if (eventArgs == null)
					{
						return;
					}

                    // Only the description of the changed activity is forwarded, looked up by
                    // name, with the parsed change type.
                    var modAct = GetActivityDescription(eventArgs.ModifiedActivity.name);
                    var changeType = (Base.ActivityChangedType)Enum.Parse(typeof(Base.ActivityChangedType), eventArgs.changedType);
                    var args = new ActivityEventArgs(modAct, changeType);
                    OnActivityChanged(args);
				});
		}

        #endregion

		private IPAddress GetLocalAddress()
		{
			try
			{
				// Connecting a TCP socket to the service endpoint lets the OS choose the local
				// interface, whose IPv4 address is then read from LocalEndPoint.
				var sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				sock.Connect(ConnectedEndpoint.Host, ConnectedEndpoint.Port);
				sock.Disconnect(false);
				return ((IPEndPoint)sock.LocalEndPoint).Address;
			}
			catch
			{
				// no-op
			}
			// If the probe fails, the first IPv4 address of the local host name is used, or null
			// if there is none.
			return Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(candidate => candidate.AddressFamily == AddressFamily.InterNetwork);
		}

		/// <inheritdoc />
		public bool KeepAlive(Guid clientId)
		{
			// Ignores clientId and reports only Connected; unlike IsConnected, Reconnecting gives
			// false.
			return ConnectionState == ConnectionState.Connected;
		}

		bool IConnectionContext.CheckOrWait()
		{
			// Blocks without timeout until channelReady is set by Connected, Disconnect or
			// Dispose.
			return channelReady.WaitOne();
		}

		bool IConnectionContext.Check()
		{
			// A zero timeout turns the wait into a non-blocking test of the current state.
			return channelReady.WaitOne(0, false);
		}

		public IConnectionContext ConnectionContext
		{
			get
			{
				return this;
			}
		}

		#region Implementation of IDisposable
		private bool _disposed;
		public bool IsDisposed
		{
			get
			{
				return _disposed;
			}
		}

		/// <summary>
		/// Cleaning resources
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Cleaning resources
		/// </summary>
		/// <param name="disposing">true if even Dispose() called, otherwise false (finilize)</param>
		private void Dispose(bool disposing)
		{
			// _disposed is set first, so a second call does nothing. Dispatchers and the observer
			// are disposed, channelReady is set to release waiting threads, and the proxy is
			// closed; the client session is not closed here.
			if (!_disposed)
			{
				try
				{    // If disposing equals true, dispose all managed resources.
					if (disposing)
					{
						// Dispose managed resources.
						_disposed = true;

						eventDispatcher.Dispose();
						statusDispatcher.Dispose();
						channelObserver.Dispose();

						// after notifing receiver stop and dispose, the thread should stopped otherwise force abort
						channelReady.Set();

						// CloseProxy swallows its own errors, so disposal finishes even when the
						// channel is broken.
						CloseProxy();
					}
				}
				finally
				{
					// Note disposing has been done. 
					_disposed = true;
				}
			}
		}

		#endregion

        public void SuspendSystemFeatures(uint sessionId, SystemFeature systemFeatures)
        {
            CheckConnected();
            // The flag set is converted to the web-service form and applied to the given session.
            Call(() => soapClient.SuspendSystemFeatures(sessionId, XmlObjectFactory.ToSystemFeature(systemFeatures)));
        }

	    public void ResumeSystemFeatures(uint sessionId, SystemFeature systemFeatures)
	    {
	        CheckConnected();
            Call(() => soapClient.ResumeSystemFeatures(sessionId, XmlObjectFactory.ToSystemFeature(systemFeatures)));
	    }

	    #region IMachineStatusService Members

        public event EventHandler<StatusEventArgs> StatusMessageChanged;

        public event EventHandler<NotificationEventArgs> NotificationReceived;

        public event EventHandler<DataLogMachineObjectEventArgs> MachineObjectChangedDataLogReceive;

        void _dataLogsMediator_MachineObjectChangedDataLogReceive(object sender, DataLogMachineObjectEventArgs args)
        {
            // The mirror is updated before subscribers are told, so a handler that reads through
            // this service already sees the change.
            if (UseConfigurationMirroring)
            {
                _configurationMirrorObjectCache.UpdateCacheWithDataLogChange(this, args);
            }
            if (MachineObjectChangedDataLogReceive != null)
            {
                MachineObjectChangedDataLogReceive(this, args);
            }
        }

        private void OnMachineObjectChanged(MachineObjectEventArgs args)
        {
            // The same order as for data logs: mirror first, then the MachineObjectChanged event.
            if (UseConfigurationMirroring)
            {
                _configurationMirrorObjectCache.UpdateCacheWithMachineObjectChange(this, args);
            }
            if (MachineObjectChanged != null)
            {
                MachineObjectChanged(this, args);
            }
        }

        private void OnActivityChanged(ActivityEventArgs args)
        {
            if (ActivityChanged != null)
            {
                ActivityChanged(this, args);
            }
        }

        /// <inheritdoc />
        public void EmitStatusMessage(uint activitySessionId, Base.StatusMessage statusMessage)
        {
            if (statusMessage == null)
            {
                throw new ArgumentNullException("statusMessage");
            }
            CheckConnected();
            Call(() => soapClient.EmitStatusMessage(activitySessionId , XmlObjectFactory.CreateStatusMessage(statusMessage)));
        }

        private void OnStatusMessageChanged(StatusEventArgs args)
        {
            if (StatusMessageChanged != null)
            {
                StatusMessageChanged(this, args);
            }
        }

        /// <inheritdoc />
        public IEnumerable<Uri> GetSupportedStatusEndpoints(StatusSubscriptionData subscription)
        {
            if (subscription == null)
            {
                throw new ArgumentNullException("subscription");
            }

            CheckConnected();
            try
            {
                // The subscription advertises a UDP address at the local IPv4 address that reaches
                // the robot.
                var host = GetLocalAddress();
                var uriBuilder = new UriBuilder();
                uriBuilder.Scheme = "udp";
                uriBuilder.Host = host.ToString();
                // Port 0 is sent as given in the address.
                uriBuilder.Port = 0;
                uriBuilder.Path = "dataLogging/receiver";
                Uri address1 = uriBuilder.Uri;
                var requestObject = new StatusSubscriptionType
                {
                    address = address1.ToString(),
                    topicId = (int)subscription.Topic
                };
                var result = new List<Uri>();
                // A null array from the server is treated as empty; each string becomes a Uri.
                foreach (var uri in Call(() => soapClient.GetSupportedStatusEndpoints(requestObject) ?? new string[0]))
                {
                    result.Add(new Uri(uri));
                }
                return result;
            }
            catch (UriFormatException)
            {
                // A single malformed URI makes the whole result empty rather than partial.
                return new Uri[0];
            }
        }

        public void Notify(Notification notificationEvent)
        {
            try
            {
                // The local notification is mapped to the web-service enum by name; a name missing
                // there raises ArgumentException, which becomes PalOperationFailedException. The
                // try also covers Call, so an ArgumentException from the remote call is converted
                // the same way.
                var notificationValue = (PalPlusWebservice.Notification)Enum.Parse(typeof(PalPlusWebservice.Notification), notificationEvent.ToString());
                Call(() => soapClient.NotifyTopic(notificationValue));
            }
            catch(ArgumentException)
            {
                throw new PalOperationFailedException("Could not notify clients with the specified notification arguments.");
            }
        }

        /// <inheritdoc />
        public int AddDataLoggingSubscription(Guid clientId, StatusSubscriptionData subscription)
        {
            if (subscription == null)
            {
                throw new ArgumentNullException("subscription");
            }

            // The subscription is applied inside Call; only a non-negative id registers a local
            // handler with the address that was used, and a negative id is returned unchanged.
            return Call(() =>
                {
                    Uri subscriptionAdress;
                    var subscriptionId = ApplySubscription(subscription, out subscriptionAdress);
                    if (subscriptionId >= 0)
                    {
                        statusDispatcher.AddSubscriptionHandler(subscriptionId, subscriptionAdress, subscription);
                    }
                    return subscriptionId;
                });
        }

        private int ApplySubscription(StatusSubscriptionData subscription, out Uri address)
        {
            address = null;
            var subscriptionId = -1;
            var tcpReceiver = statusDispatcher.Receivers.FirstOrDefault(candidate => (candidate as Remote.TcpStatusSubscriptionReceiver) != null);
            if (tcpReceiver != null)
            {
                var uriBuilder = new UriBuilder();
                uriBuilder.Scheme = "tcp";
                uriBuilder.Host = connectionEndpoint.Host;
                uriBuilder.Port = 8194; //Port is fixed static currently
                uriBuilder.Path = "dataLogging/receiver";
                address = uriBuilder.Uri;
                var request = new StatusSubscriptionType
                {
                    address = address.ToString(),
                    topicId = (int)subscription.Topic
                };
                subscriptionId = soapClient.AddDataLoggingSubscription(ClientId, request);
            }
            if (subscriptionId < 0)
            {
                var uriBuilder = new UriBuilder();
                uriBuilder.Scheme = "soap";
                uriBuilder.Port = connectionEndpoint.Port; //Port is fixed -> same as webservice
                uriBuilder.Host = ConnectedEndpoint.Host;
                uriBuilder.Path = "dataLogging/polling";
                address = uriBuilder.Uri;
                var request = new StatusSubscriptionType
                {
                    address = address.ToString(),
                    topicId = (int)subscription.Topic
                };
                subscriptionId = soapClient.AddDataLoggingSubscription(ClientId, request);
            }
            return subscriptionId;
        }

        public void RemoveDataLoggingSubscription(int subscriptionId)
        {
            // The local handler is removed before the remote call, so it is gone even if the
            // server call fails.
            statusDispatcher.RemoveSubscriptionHandler(subscriptionId);
            Call(() => soapClient.RemoveDataLoggingSubscription(subscriptionId));
        }

	    #endregion

        /// <summary>
        /// Async result wrapper that can be interrupted while waiting for completion.
        /// </summary>
        internal class InterruptableAsyncResult : IAsyncResult
        {
            /// <summary>
            /// Wraps the inner async result so a caller blocked on it can be released without a
            /// server response; every IAsyncResult member forwards to the inner result.
            /// </summary>
            private readonly IAsyncResult decoratedResult;

            internal InterruptableAsyncResult(IAsyncResult decoratedResult, IActivityData[] activities)
            {
                this.decoratedResult = decoratedResult;
                IsInterrupted = false;
                ActivityDatas = activities;
            }

            internal IActivityData[] ActivityDatas
            {
                get;
                private set;
            }

            public object AsyncState
            {
                get { return decoratedResult.AsyncState; }
            }

            public WaitHandle AsyncWaitHandle
            {
                get { return decoratedResult.AsyncWaitHandle; }
            }

            public bool CompletedSynchronously
            {
                get { return decoratedResult.CompletedSynchronously; }
            }

            public bool IsCompleted
            {
                get { return decoratedResult.IsCompleted; }
            }

            public IAsyncResult InnerDecoratedResult
            {
                get { return decoratedResult; }
            }

            public bool IsInterrupted
            {
                get;
                private set;
            }

            public void Interrupt()
            {
                try
                {
                    // The flag is set before the wait handle, so End sees IsInterrupted once it
                    // wakes. If the handle is not a ManualResetEvent, the cast fails, the
                    // exception is traced, and the flag still stays set.
                    IsInterrupted = true;
                    var waitHandle = (ManualResetEvent)decoratedResult.AsyncWaitHandle;
                    waitHandle.Set();
                }
                catch (Exception exception)
                {
                    logger.Trace("Interrupt Activity Async Call", exception);
                }
            }
        }

        /// <summary>
        /// Timeouts used for long running SOAP operations.
        /// </summary>
        internal class RemoteConnectionSettings
        {
            internal RemoteConnectionSettings()
            {
                // ActivityOperationTimeout is read when OpenProxy creates the activity channel, so
                // changes apply from the next proxy. The backup timeout is read per backup call,
                // and 1200 seconds is 20 minutes.
                ActivityOperationTimeout = TimeSpan.FromDays(1);
                BackupRestoreOperationTimeout = TimeSpan.FromSeconds(1200);
            }

            public TimeSpan ActivityOperationTimeout
            {
                get;
                set;
            }

            public TimeSpan BackupRestoreOperationTimeout
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Reports connection progress in pulses of one second.
        /// </summary>
        internal class NotificationMetronome : IDisposable
        {
            /// <summary>
            /// MaxPulseCount is the total progress scale. CurrentPulseCount collects completed
            /// phase pulses, and requestPulses is the current phase's size, or -1 when no phase is
            /// running.
            /// </summary>
            internal readonly int MaxPulseCount;
            private readonly RemotePalPlusMachineService _remote;
            private Timer timer;
            private int requestPulses = -1;

            internal NotificationMetronome(RemotePalPlusMachineService remote, int maxPulseCount)
            {
                _remote = remote;
                MaxPulseCount = maxPulseCount;
            }

            internal int CurrentPulseCount
            {
                get;
                private set;
            }

            internal IDisposable Start(int numberOfpulses, string message)
            {
                if (timer != null)
                {
                    throw new InvalidOperationException("Already started.");
                }
                // Values below 1 are rejected. A phase of 1 sends a single notification and starts
                // no timer.
                if (numberOfpulses < 1)
                {
                    throw new ArgumentException("Must be greater than one ", "numberOfpulses");
                }

                requestPulses = numberOfpulses;
                // Reported progress is CurrentPulseCount plus the pulses elapsed in this phase,
                // because numberOfpulses counts down inside the closure. For Connect's second
                // phase Start(5) at count 2, reports are 2 at once and then 3, 4, 5, 6 one second
                // apart.
                Action notifyAction = () => _remote.NotifyStatusUpdated(
                    new ConnectionProgressEventArgs(message, CurrentPulseCount + requestPulses - numberOfpulses, MaxPulseCount));
                notifyAction();

                if (numberOfpulses > 1)
                {
                    timer = new Timer(state =>
                    {
                        // Ticks that arrive after Stop or Dispose cleared the timer do nothing.
                        if (timer == null)
                        {
                            return;
                        }
                        numberOfpulses--;
                        if (numberOfpulses > 0)
                        {
                            notifyAction();
                        }
                    });
                    // The first tick comes after one second and then every second. Once the
                    // countdown reaches 0 further ticks send nothing, so a long phase holds at its
                    // last value until Stop.
                    timer.Change(1000, 1000);
                }
                return new NotificationMetronomeOperator(this);
            }

            internal void Stop()
            {
                // Stop adds the whole phase size regardless of elapsed time, so progress jumps to
                // the phase end. Calling it without an active phase throws, so each Start must be
                // matched by exactly one Stop or operator disposal.
                if (requestPulses < 1)
                {
                    throw new InvalidOperationException("Not started.");
                }
                CurrentPulseCount += requestPulses;
                requestPulses = -1;
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }

            public void Finally(string message)
            {
                // Finally adds the last pulse and requires the count to equal MaxPulseCount
                // exactly, otherwise it throws InvalidOperationException.
                CurrentPulseCount++;
                if (CurrentPulseCount != MaxPulseCount)
                {
                    throw new InvalidOperationException("Current pulse count " + CurrentPulseCount + " not equals Max:" + MaxPulseCount);
                }
                _remote.NotifyStatusUpdated(new ConnectionProgressEventArgs(message, MaxPulseCount, MaxPulseCount));
            }

            public void Dispose()
            {
                // Only the timer is released; the pulse counts stay as they are.
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }

            /// <summary>
            /// Stops the metronome when disposed.
            /// </summary>
            internal class NotificationMetronomeOperator : IDisposable
            {
                private readonly NotificationMetronome metronome;

                internal NotificationMetronomeOperator(NotificationMetronome metronome)
                {
                    this.metronome = metronome;
                }

                public void Dispose()
                {
                    // Disposing the operator returned by Start ends that phase, which lets Connect
                    // bracket each phase with a using block.
                    metronome.Stop();
                }
            }
        }
    }
}
