/*
 * Simulates the machine services without hardware by keeping client sessions, resource locks,
 * subscriptions and system messages in memory and by emitting fake data-logging packets.
 * Activities run in two steps. BeginExecuteActivities only wraps the list in a Token and calls the
 * callback. EndExecuteActivities then walks the list lazily: it hands plugin activities to the
 * plugin system, handles a few named activities with canned results or signals, optionally sleeps
 * to imitate run time, and yields one result each. Signals, tool presence and jittered
 * temperatures all funnel through TestEmitDataLoggingPackage, which reaches matching local
 * subscriptions and the optional publisher. Many interface members are stubs that do nothing or
 * throw.
 */
namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Telbezo.Palplus.Base;
    using Telbezo.Palplus.Base.Exceptions;
    using Telbezo.Palplus.Base.Mathematics;
    using Telbezo.Palplus.Base.Messaging;
    using Telbezo.Palplus.Base.ParameterFramework;
    using Telbezo.Palplus.Base.PlugInSystem;
    using Telbezo.Palplus.Base.Session;
    using Telbezo.Palplus.Base.Units;
    using Telbezo.Palplus.PalPlusApi.Offline;
    using NLog;


    /// <summary>
    /// An implementation of the <see cref="IMachineServices"/> interface that is achieved by "faking" accesses 
    /// to the machine's hardware.    
    /// </summary>
    ///   
    internal class SimulatedMachineServices : OfflineMachineConfigurationDataService, IDataLogsToEventsMediator, IService, IMachineControlService, IMachineExecutionService, IMachineOfflineService, IMachineStatusService, IMachineLocalService, ISimulationService, IMachineMaintenanceService
    {        
        #region Fields

        /// <summary>
        /// The logger.
        /// </summary>
        private static readonly NLog.Logger logger = LogManager.GetLogger(typeof(SimulatedMachineServices).FullName);

        /// <summary>
        /// The singular client id.
        /// </summary>
        private static readonly Guid clientId = new Guid("{143DF6DC-77A5-4c8f-91A3-B6B3CD510275}");
        /// <summary>
        /// Forwards machine-object data logs to events. It is created in the constructor with this
        /// instance as two of its collaborators, and the finalizer unsubscribes it.
        /// </summary>
        protected readonly DataLogsProcessorToEventsMediator _dataLogsMediator;

        /// <summary>
        /// This is a local id that is used to create new activity sessions.
        /// </summary>
        private static uint actSessions = 1;
        /// <summary>
        /// Periodic timer that drives UpdateActualTemperatures. It exists only while at least one
        /// ActualTemperatures subscription is active, and both subscription methods create and
        /// dispose it under the _loggerSubscriptions lock.
        /// </summary>
        private Timer _actualTemperaturesTimer;
        /// <summary>
        /// Subscription id n refers to index n-1. Removed entries are replaced by null rather than
        /// deleted, so ids handed out earlier keep pointing at the right entry.
        /// </summary>
        private readonly List<StatusSubscriptionData> _loggerSubscriptions = new List<StatusSubscriptionData>();
        /// <summary>
        /// Cached by TestEmitInjectSignal after the first successful lookup through
        /// GetInjectSignal.
        /// </summary>
        private IMachineObjectData _injectorSignal;
        /// <summary>
        /// Machine-wide state. It starts Ready and Shared with no resources locked, and only
        /// LockResource and UnlockResource replace it.
        /// </summary>
        private StateDescription _stateDescription = new StateDescription(MachineOperationState.Ready, AccessMode.Shared, RobotResources.None, MachineStatePendingAction.None);
        private readonly List<IClient> clients = new List<IClient>();
        /// <summary>
        /// Snapshot of the temperature-controlled objects, taken once when the temperature timer is
        /// created. Objects added later are not jittered until the timer is recreated.
        /// </summary>
        private List<IMachineObjectData> _temperatureControlled = new List<IMachineObjectData>();
        /// <summary>
        /// Tools removed from the cache by CollectAndReturnAllTools, keyed by object id. Entries
        /// stay across calls.
        /// </summary>
        private readonly Dictionary<Guid, IMachineObjectData> _allTools = new Dictionary<Guid, IMachineObjectData>();
        public string userBackupComment;
        private readonly List<ISystemMessage> systemMessages = new List<ISystemMessage>();
        /// <summary>
        /// Prefix of an activity namespace that marks a plugin activity. The text after its colon
        /// is used as the plugin service name.
        /// </summary>
        internal static string PLUGINACTIVITY="Telbezo.Palplus.PlugInSystem.Activities:";
        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SimulatedMachineServices"/> class.
        /// </summary>
        public SimulatedMachineServices()
        {
            // Simulated temperature updates stay off until a caller sets this property, so the
            // timer ticks but emits nothing.
            this.EnableSimulatedNotificationUpdates = false;
            this._dataLogsMediator = new DataLogsProcessorToEventsMediator(this.ClientId, this, this);
        }

        /// <summary>
        /// Detaches the mediator from its event sources when this instance is finalized.
        /// </summary>
        ~SimulatedMachineServices()
        {
            this._dataLogsMediator.Unsubscribe();
        }

        #endregion Constructors and Destructors        
        
        #region Properties

        /// <summary>
        /// Subscribing and unsubscribing pass straight through to the mediator, so handlers are
        /// stored there and not on this class.
        /// </summary>
        public event EventHandler<DataLogMachineObjectEventArgs> MachineObjectChangedDataLogReceive
        {
            add { this._dataLogsMediator.MachineObjectChangedDataLogReceive += value; }
            remove { this._dataLogsMediator.MachineObjectChangedDataLogReceive -= value; }
        }


        #region IMachinePushNotificationService Members

        public event EventHandler<StatusEventArgs> StatusMessageChanged;
        public event EventHandler<NotificationEventArgs> NotificationReceived;
        /// <summary>
        /// Base delay used to imitate activity run time in EndExecuteActivities. Null means no
        /// sleeping at all, while zero still takes the sleep path with a 0 ms wait.
        /// </summary>
        public TimeSpan? ActivityExecutionSimulationDelayTime { get; set; }
        #endregion IMachinePushNotificationService Members

        #endregion Properties
        #region interface IMachineControlService
        #region Signal/Sensor Activation


        /// <summary>
        /// A simulated signal change becomes a data-logging packet through TestEmitSignal, so only
        /// subscribers of the signal topic and the publisher see it.
        /// </summary>
        public override void SetSignal(MachineObjectReference inputSignal, bool signalOn)
        {
            this.TestEmitSignal(inputSignal.ObjectId, signalOn);
        }

        #endregion

        #region Client Management

        #region IMachineServices Members

        /// <summary>
        /// Used to signalize to the robot services that a still active client is
        /// still alive. The return value is used to announce changes in the robot
        /// services' state.
        /// </summary>
        /// <param name="clientId">
        /// the id of the client that is calling this method
        /// </param>
        /// <returns>
        /// true, iff the robot's state has changed
        /// </returns>
        public bool KeepAlive(Guid clientId)
        {
            // Every call reports a state change, whatever the client id.
            return true;
        }

        public AccessLevels CheckAccessLevels()
        {
            // Grants the same three access levels to every caller.
            return AccessLevels.Teaching | AccessLevels.ActivityExecution | AccessLevels.MachineObjectManagment;
        }

        /// <summary>
        /// Gets the client identifier.
        /// </summary>
        /// <value>The client identifier.</value>
        public Guid ClientId
        {
            get
            {
                // All instances report the same fixed id from the static field.
                return SimulatedMachineServices.clientId;
            }
        }

        #endregion IMachineServices Members

        #endregion Client Management

        #region Activity execution

        #region IMachineServices Members

        #region Simulation

        public void ExecutePlausibilityChecks()
        {
        }

        #endregion Simulation

        public uint CreateActivitySession(Guid clientId, string sessionName)
        {
            // Ignores the client and name. It returns the shared static counter and then
            // increments it, so the first session in the process gets 1, the next 2, and so on
            // across all instances.
            return SimulatedMachineServices.actSessions++;
        }

        /// <summary>
        /// Sessions are not tracked, so closing one has no effect; ExecutePluginActivity still
        /// calls this in its finally block.
        /// </summary>
        public void CloseActivitySession(uint scopeId)
        {
        }
        #endregion IMachineServices Members

        public void EmitActivityEvent(uint scopeId, ActivityEventData activityEventData)
        {
            throw new NotSupportedException();
        }

        public IEnumerable<ActivityEventData> GetActivityEvents(uint scopeId)
        {
            throw new NotSupportedException();
        }

        #endregion Activity execution

        #region Status subscription

        #region IMachineServices Members

        public IEnumerable<Uri> GetSupportedStatusEndpoints(StatusSubscriptionData subscription)
        {
            // Advertises no endpoints; status delivery instead goes through the local
            // subscriptions in _loggerSubscriptions.
            return new Uri[0];
        }
        #endregion

        #region Events
        /// <summary>
        /// Raises NotificationReceived synchronously on the caller's thread when a handler is
        /// attached.
        /// </summary>
        public void Notify(Notification notificationEvent)
        {
            if (this.NotificationReceived != null)
            {
                this.NotificationReceived(this, new NotificationEventArgs(notificationEvent));
            }
        }
        #endregion Events

        #region IMachineServices Members

        /// <summary>
        /// Ids are the 1-based counts returned by AddDataLoggingSubscription. Ids below 1 are
        /// ignored, and ids beyond the list leave it unchanged. With ids 1, 2 and 3, removing 2
        /// nulls index 1 while id 3 still maps to index 2.
        /// </summary>
        public void RemoveDataLoggingSubscription(int subscriptionId)
        {
            if (subscriptionId < 1) return;
            lock (this._loggerSubscriptions)
            {
                if (this._loggerSubscriptions.Count >= subscriptionId)
                {
                    this._loggerSubscriptions[subscriptionId-1] = null; // keep index constant
                }           
                // After the removal, the list is scanned for any remaining non-null
                // ActualTemperatures subscription. The timer is disposed only when none is left,
                // so another temperature subscriber keeps it running.
                if (this._actualTemperaturesTimer != null) // No need to request periodic temperature updates anymore...
                {
                    var timerStillNeeded = false;
                    // So remove timer unless other subscriptions 
                    foreach (var s in this._loggerSubscriptions)
                    {
                        if (s != null && s.Topic == SubscriptionTopics.ActualTemperatures)
                        {
                            timerStillNeeded = true;
                            break;
                        }
                    }
                    if (!timerStillNeeded)
                    {
                        this._actualTemperaturesTimer.Dispose();
                        this._actualTemperaturesTimer = null;
                    }
                }

            }
        }
        #endregion

        #endregion Status subscription

        #region Status collection

        #region StatusMessage Events

        /// <summary>
        /// The session id is not used; every status message goes to the single StatusMessageChanged
        /// event.
        /// </summary>
        public void EmitStatusMessage(uint activitySessionId, StatusMessage statusMessage)
        {
            if (this.StatusMessageChanged != null)
            {
                this.StatusMessageChanged(this, new StatusEventArgs(statusMessage));
            }
        }

        #endregion StatusMessage Events

        #region IMachineServices Members

        /// <summary>
        /// Occurs when the <see cref="OperationMode"/> of the machine changes.
        /// </summary>
        public event EventHandler<StateDescriptionEventArgs> OperationModeChanged;

        /// <summary>
        /// Occurs when the system alarms have changed. 
        /// </summary>
        public event EventHandler SystemAlarmsChanged;

        /// <summary>
        /// Raises the <see cref="SystemAlarmsChanged"/> event.
        /// </summary>
        protected void FireSystemAlarmsChanged()
        {
            // Handlers run synchronously. EmitSystemMessage calls this after every message,
            // including duplicates.
            if (this.SystemAlarmsChanged != null)
            {
                this.SystemAlarmsChanged(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Returns the live list, so callers see messages added later by EmitSystemMessage.
        /// </summary>
        public IEnumerable<ISystemMessage> GetSystemMessages()
        {
            return this.systemMessages;
        }

        /// <summary>
        /// Only logs the request; the message stays in the list returned by GetSystemMessages.
        /// </summary>
        public void ResolveAlarm(ISystemMessage message, MessageAction alarmAction)
        {
            logger.Info("ResolveAlarm " + message + " Action:" + alarmAction);
        }

        /// <summary>
        /// GetClientSession throws PalAccessDeniedException for an unknown id. When nothing is
        /// locked, the caller gets the requested resources. If the caller already holds a lock, the
        /// call returns true without changing state or raising an event. In the remaining case
        /// another client holds the lock and the call returns false without changing state.
        /// </summary>
        public bool LockResource(Guid clientId, RobotResources resource)
        {
            // GetClientSession throws for an unknown id, so the null branch below is reached only
            // if it returns null.
            var client = (Client)this.GetClientSession(clientId);

            if (client == null)
            {
                return false;
            }
            // The machine lock lives in _stateDescription (read through LockedResources), while
            // each Client keeps its own copy. For example, with nothing locked client A locks Arm1
            // and the state shows Arm1; client B then gets false, and A asking again for Head gets
            // true while the state still shows Arm1.
            if (this.LockedResources == RobotResources.None)
            {
                client.LockedResources = resource;
            }
            else if (client.LockedResources != RobotResources.None)
            {
                return true;
            }
            else
            {
                return false;
            }

            // Only the first-lock branch reaches here. It publishes the new lock in a fresh Ready
            // and Shared state and raises OperationModeChanged.
            this._stateDescription = new StateDescription(MachineOperationState.Ready, AccessMode.Shared, client.LockedResources, MachineStatePendingAction.None);
            if (this.OperationModeChanged != null)
            {
                this.OperationModeChanged(this, new StateDescriptionEventArgs(this._stateDescription));
            }

            return true;
        }

        public bool UnlockResource(Guid clientId, RobotResources resource)
        {
            // Throws PalAccessDeniedException for an unknown id, like LockResource.
            var client = (Client)this.GetClientSession(clientId);
            if (client == null)
            {
                return false;
            }
            
            // allow any other client to unlock too
            client.LockedResources = RobotResources.None;
            // The caller's id and the requested resource do not limit the unlock: every known
            // client's lock is cleared. The new state therefore always shows None, since the
            // caller's own lock was just reset.
            foreach(var c in this.GetClients())
            {
                ((Client)c).LockedResources = RobotResources.None;
            }

            this._stateDescription = new StateDescription(MachineOperationState.Ready, AccessMode.Shared, client.LockedResources, MachineStatePendingAction.None);
            if (this.OperationModeChanged != null)
            {
                this.OperationModeChanged(this, new StateDescriptionEventArgs(this._stateDescription));
            }

            return true;
        }

        /// <summary>
        /// Checks whether an the client with the specified id may lock the specified resources.
        /// No Exceptions !
        /// </summary>
        /// <param name="clientId">the client's id</param>
        /// <param name="resources">the resources for which the lock should be tested</param>
        /// <returns>true, iff all the requested resources may be locked for an immediate use</returns>
        public bool CanLockResource(Guid clientId, RobotResources resources)
        {
            // The session lookup's exception is caught so that an unknown client gives false
            // instead of throwing.
            Client client = null;
            try
            {
                client = (Client)this.GetClientSession(clientId);
            }
            catch (Exception)
            {
                // ignore
            }
            if (client == null)
            {
                return false;
            }

            var currentLock = this.LockedResources;
            // Any known client gets true, whatever is currently locked.
            return true;
        }

        public RobotResources GetLockResource(Guid clientId)
        {
            Client client = null;
            try
            {
                client = (Client)this.GetClientSession(clientId);
                // The normal path returns from inside the try block. The code after the catch runs
                // only when the lookup threw, and then yields None.
                return client.LockedResources;
            }
            catch (Exception)
            {
                // ignore
            }
            if (client == null)
            {
                return RobotResources.None;
            }
            return client.LockedResources;
        }

        /// <summary>
        /// Reads the machine-wide lock from the current state description, not from any single
        /// client.
        /// </summary>
        private RobotResources LockedResources
        {
            get
            {
                return this._stateDescription.LockedResources;
            }
        }


        public StateDescription GetStateDescription()
        {
            // Returns the stored instance. LockResource and UnlockResource replace it instead of
            // changing it.
            return this._stateDescription;
        }

        public void EnterOperationSetupMode(Guid clientId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Switching to activity execution mode is accepted and has no effect in the simulation.
        /// </summary>
        public void EnterActivityExecutionMode(Guid clientId)
        {
        }


        public void EnterBackupRestoreMode(Guid clientId)
        {
            throw new NotImplementedException();
        }


        #endregion IMachineServices Members

        #endregion Status collection
        #region  robot control
        public void SetExclusiveAccess(Guid clientId)
        {
            // Access mode changes are only logged; _stateDescription always stays Shared.
            logger.Debug("SetExclusiveAccess " + clientId);
        }

        public void SetSharedAccess(Guid clientId)
        {
            logger.Debug("SetSharedAccess " + clientId);
        }

        public void DisableTeaching(Guid clientId, MachineObjectReference reference)
        {
            throw new NotImplementedException();
        }

        public void EnableTeaching(Guid clientId, TeachingMode mode, MachineObjectReference reference)
        {
            throw new NotImplementedException();
        }

        #region Asynchronous Methods Pattern
        #region CreateUserBackup

        public void EndCreateUserBackup(IAsyncResult asyncResult)
        {
            // The asynchronous backup pattern is not supported by the simulator.
            throw new NotSupportedException();
        }
        #endregion
        #region MoveMachineObject

        #region IMachineServices Members
        /// <summary>
        /// Move a robot to a specific position.
        /// </summary>
        /// <param name="clientId">Client identifier.</param>
        /// <param name="reference">A <code>MachineObjectReference</code> that uniquely identifies the robot arm.</param>
        /// <param name="robotAxis">The <code>RobotAxis</code> of the robot.</param>
        /// <param name="robotPart">The <code>RobotPart</code> of the robot.</param>
        /// <param name="position">A <code>Quantity</code> value defining the move position</param>
        /// <param name="waitForTermination">if true the call waits for termination of the move activity.</param>
        public void MoveToPosition(Guid clientId, MachineObjectReference reference, RobotAxis robotAxis, RobotPart robotPart, Quantity position, bool waitForTermination)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Move two axis of robot synchronously to a specific position.
        /// </summary>
        /// <param name="clientId">Client identifier.</param>
        /// <param name="reference">A <code>MachineObjectReference</code> that uniquely identifies the robot arm.</param>
        /// <param name="firstAxis">First <code>RobotAxis</code> of the robot.</param>
        /// <param name="secondAxis">Second <code>RobotAxis</code> of the robot.</param>
        /// <param name="robotPart">The <code>RobotPart</code> of the robot.</param>
        /// <param name="position">A <code>Quantity</code> value defining the move position</param>
        public void MoveToPositionSynchronized(Guid clientId, MachineObjectReference reference, RobotAxis firstAxis, RobotAxis secondAxis, RobotPart robotPart, Quantity position)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Move a vialrack in translational way to a specific position.
        /// </summary>
        /// <param name="clientId">Client identifier.</param>
        /// <param name="reference">A <code>MachineObjectReference</code> that uniquely identifies the robot arm.</param>
        /// <param name="position">A <code>Vector</code> value defining the toolOffset move position</param>
        public void MoveToolToPosition(Guid clientId, MachineObjectReference reference, Vector position)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Move a head in translational way to a specific position.
        /// </summary>
        /// <param name="clientId">Client identifier.</param>
        /// <param name="reference">A <code>MachineObjectReference</code> that uniquely identifies the robot arm.</param>
        /// <param name="position">A <code>Vector</code> value defining the toolOffset move position</param>
        public void MoveHeadToPosition(Guid clientId, MachineObjectReference reference, Vector position)
        {
            throw new NotImplementedException();
        }        
       
        /// <summary>
        /// Ends the asynchronous operation Begin<see cref="MoveToPosition"/> waits for the pending asynchronous operation to complete.
        /// </summary>
        /// <param name="asyncResult">The reference to the pending asynchronous request.</param>
        public void EndMoveMachineObject(IAsyncResult asyncResult)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Retrieves the position of a robot arm along a given robot axis. If the optionally passed robot
        /// part does not correspond to the robot axis, an <code>PalArgumentException</code> is thrown.
        /// </summary>
        /// <param name="reference">A <code>MachineObjectReference</code> that uniquely identifies the robot arm.</param>
        /// <param name="robotAxis">The <code>RobotAxis</code> for which the position should be retrieved.</param>
        /// <param name="robotPart">The part of the robot to which the <code>RobotAxis</code> belongs</param>
        /// <returns>
        /// The <code>Quantity</code> of the position for the requested <code>RobotAxis</code>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">Argument <paramref name="reference"/> is null.</exception>
        /// <exception cref="System.ArgumentException">Argument <paramref name="reference"/> does not reference the MachineObject but has been read from database for this purpose.</exception>
        /// <exception cref="System.NotSupportedException">Always, once the arguments are valid.</exception>
        public Quantity GetPosition(MachineObjectReference reference, RobotAxis robotAxis, RobotPart robotPart)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            if (reference.IsDescriptionReference)
            {
                throw new ArgumentException("specified reference is not a reference to a MachineObject but to a MachineObjectDescription");
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Validates the reference the same way as GetPosition and then always throws
        /// NotSupportedException.
        /// </summary>
        public Vector GetToolPosition(MachineObjectReference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            if (reference.IsDescriptionReference)
            {
                throw new ArgumentException("specified reference is not a reference to a MachineObject but to a MachineObjectDescription");
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Same checks and outcome as GetToolPosition; no tool tip position is simulated.
        /// </summary>
        public Vector GetToolTipPosition(MachineObjectReference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            if (reference.IsDescriptionReference)
            {
                throw new ArgumentException("specified reference is not a reference to a MachineObject but to a MachineObjectDescription");
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Same checks and outcome as GetToolPosition; no head position is simulated.
        /// </summary>
        public Vector GetHeadPosition(MachineObjectReference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            if (reference.IsDescriptionReference)
            {
                throw new ArgumentException("specified reference is not a reference to a MachineObject but to a MachineObjectDescription");
            }
            throw new NotSupportedException();
        }

        #endregion
        #endregion
        #endregion
        #endregion
        #endregion

        #region Offline

        #region Activity Execution

        #region Activity Execution..
        #region Emulated Jogging

        public void PauseActivityExecution(Guid clientId)
        {
            throw new NotImplementedException();
        }

        public void ResumeActivityExecution(Guid clientId)
        {
            throw new NotImplementedException();
        }

        #endregion

        #endregion

        #endregion

        /// <summary>
        /// Only sets the flag. BeginActivitySession, BeginExecuteActivities and the finally block
        /// of EndExecuteActivities each clear it again.
        /// </summary>
        public void AbortActivity(Guid clientId)
        {
            this.RequestActivityAbort = true;
            logger.Info("AbortActivity CliedId={0}",clientId);

        }
        public void AbortActivitySession(Guid clientId,uint sessionId)
        {
            // The session is only logged; nothing is stopped.
            logger.Info("AbortActivitySession CliedId={0} sessionId={1}",clientId,sessionId);
        }

        /// <summary>
        /// Called at the beginning of a sample sequence to be able
        /// to activate parallel activities.
        /// </summary>
        /// <returns>An <code>IActivitySession</code> object.</returns>
        public IActivitySession BeginActivitySession(Guid clientId, RobotResources resource, string scopeName)
        {
            // Starting a session clears any earlier abort request. The new session gets this
            // instance three times as its services.
            this.RequestActivityAbort = false;
            return new ActivitySession(this, this, this, clientId, resource, scopeName);
        }
        public void ExecuteActivity(Guid clientId, IActivityData activityData)
        {
            throw new NotImplementedException();
        }






        public IEnumerable<IActivityData> GetRunningActivities(RobotResources resource)
        {
            // Activities are not tracked while they run, so this list is always empty.
            return new IActivityData[0];
        }

        #region IOfflineMachineServices Members

        /// <summary>
        /// Nothing runs here. The activities are stored as the token's AsyncState and executed only
        /// when the caller enumerates EndExecuteActivities.
        /// </summary>
        public IAsyncResult BeginExecuteActivities(
            Guid clientId,
            RobotResources resource,
            IEnumerable<IActivityData> activities,
            uint sampleScopeId,
            AsyncCallback callback)
        {
            this.RequestActivityAbort = false;

            // This enumerates the activities once to log their names, so a sequence that throws or
            // is single-use fails or is used up here.
            logger.Info("Begin Executing Activities:"+string.Join(",",activities.Select(a=> a.ActivityName).ToArray()));

            var result = new Token()
                {
                    ClientId = clientId,
                    AsyncState = activities,
                    CompletedSynchronously = false,
                    IsCompleted = false,
                    Callback = callback
                };

            // The callback runs synchronously before this method returns, while the token still
            // reports IsCompleted false.
            if (callback != null)
            {
                callback(result);
            }

            return result;
        }

        /// <summary>
        /// Builds the argument array in the order of the plugin's parameter descriptions. For
        /// descriptions [Target, Volume, Name] with Name unset, the arguments are [Volume's
        /// quantity, null]: missing parameters keep their place as null, and the target parameter
        /// is removed and used as the object id.
        /// </summary>
        private void ExecutePluginActivity(Guid clientId, string serviceName,ActivityDescriptionData plugInActivityDesc,IActivityData activityData, ActivityResultData resultData)
        {
            List<object> arguments = new List<object>();
            Guid pluginObject = Guid.Empty;
            foreach (var pd in plugInActivityDesc.ParameterDescriptions)
            {
                var p = activityData.GetParameter(pd.Name);
                if (p == null)
                {
                    arguments.Add(null);
                } else if (p.Name == PlugInSystemParameters.ACTIVITY_TARGET_PARAMETER)
                {
                    // The target must hold a MachineObjectReference; a value of another type makes
                    // the as-cast null, and the member access then throws.
                    pluginObject = (p.Value as MachineObjectReference).ObjectId;
                } else
                {
                    arguments.Add(p.IsQuantity?p.QuantityValue:p.Value);
                }
            }
            // This check is outside the try block, so a missing target surfaces as a plain
            // ArgumentException and is not wrapped in PalActivityRuntimeError.
            if (pluginObject == Guid.Empty)
            {
                throw new ArgumentException("The [" + PlugInSystemParameters.ACTIVITY_TARGET_PARAMETER + "] Parameter is missing");
            }
            IActivitySession session = null;
            try
            {
                // A separate Head session is opened for the call. Because BeginActivitySession is
                // used, it also clears RequestActivityAbort.
                session = this.BeginActivitySession(clientId, RobotResources.Head, "PlugInSystem Sub Activity :" + plugInActivityDesc.ActivityName);

                logger.Info("BeginCallPluginServiceFunction "+ activityData.Name);
                var startResult = PlugInSystem.BeginCallPluginServiceFunction(session, serviceName,activityData.Name,pluginObject, arguments.ToArray());
                // Begin and End are called back to back, so this blocks until the plugin function
                // has finished.
                var functionResult = PlugInSystem.EndCallPluginServiceFunction(startResult);
                logger.Info("EndCallPluginServiceFunction "+ functionResult);
                if (activityData.ActivityDescription.HasOutput)
                {
                    resultData.SetValue("ReturnValue", functionResult);         
                }
            } catch (Exception ex)
            {                
                // Any failure of the plugin call is rewrapped with the
                // ActivityCallPlugInFunctionError code, and the original exception is kept as the
                // inner exception.
                throw new PalActivityRuntimeError(ex.Message, PalError.ActivityCallPlugInFunctionError, ex);
            } finally
            {
                if (session != null)
                {
                    this.CloseActivitySession(session.ScopeId);
                }
            }
        }
        #endregion

        /// <summary>
        /// Because this method is an iterator, nothing runs until the caller enumerates the result,
        /// not even the null check. Each activity is executed, delayed and reported only when its
        /// result is requested. Stopping early leaves the token incomplete, but the finally block
        /// still clears RequestActivityAbort.
        /// </summary>
        public IEnumerable<IActivityResultData> EndExecuteActivities(IAsyncResult result, bool throwOnError)
        {
            if (result == null)
            {
                throw new ArgumentNullException("result");
            }
            var token = (Token)result;
            var activities = (IEnumerable<IActivityData>)result.AsyncState;
            logger.Info("End Executing Activities:" + string.Join(",", activities.Select(a => a.ActivityName).ToArray()));

            try
            {
                foreach (var activityData in activities)
                {

                    // The delay is recomputed for each activity from the current property value,
                    // and the cast truncates fractions of a millisecond.
                    var timeout = 0;
                    if (this.ActivityExecutionSimulationDelayTime.HasValue)
                    {
                        timeout = (int)this.ActivityExecutionSimulationDelayTime.Value.TotalMilliseconds;
                    }
                    logger.Debug("Executing: {0}", activityData);
                    var result2 = new ActivityResultData(activityData.ActivityDescription, null);
                    // The description must be an ActivityDescriptionData; any other implementation
                    // fails this cast and ends the enumeration with an exception.
                    var plugInActivityDesc = (ActivityDescriptionData)activityData.ActivityDescription;

                    // Plugin activities are recognised by the namespace prefix, which ends in a
                    // colon. Split(':')[1] takes the text after that colon. For example,
                    // "Telbezo.Palplus.PlugInSystem.Activities:Foo" yields service name "Foo". Any
                    // further colon would cut the name short.
                    if ((this.PlugInSystem!=null)&& plugInActivityDesc.Namespace.StartsWith(PLUGINACTIVITY))
                    {
                        // Without this reset a plugin activity would also sleep for the base delay
                        // after the blocking plugin call.
                        timeout=0;  // Do not add extra delay for plugin activities as they run async and activity could sleep before execution completed
                        var serviceName = plugInActivityDesc.Namespace.Split(':')[1];
                        this.ExecutePluginActivity(token.ClientId, serviceName,plugInActivityDesc, activityData,result2);
                    } else
                    {
                    switch (activityData.ActivityName)
                    {
                         
                        #region Sample Wash Program

  

                        case "Reset":
                            // Resets all plugin objects and then the plugin system as a whole.
                            // Both steps are skipped when no plugin system is set.
                            this.ResetAll(this.ClientId);
                            if (this.PlugInSystem!=null)
                            {
                                this.PlugInSystem.ResetSystem();
                            }
                            break;
                  
  

                        case "ResetAfterSample":
                        case "TransportVialHome":
                        case "HomeAxisUtility":
                        case "MoveToObject":
                            // Movement-like activities wait twice the base delay; with a 250 ms
                            // delay, MoveToObject sleeps 500 ms.
                            timeout *= 2;
                            break;

                   
                        case "MoveToHomeUtility":
                        case "MoveToEjectPositionUtility":

                            timeout = timeout * 2;
                            break;



                 
                        case "GetObjectPosition":

                            // Fallback position returned when the target cannot be resolved or
                            // reading its teach points throws.
                            var pos = new Vector(0.0, 0.0, 50.0, "cm");
                            try
                            {
                                var target = activityData.GetParameter<MachineObjectReference>("Target");
                                var mo = this.GetMachineObject(target.Value);
                                // The first Arm1 teach point is used; FirstOrDefault gives the
                                // default value when there is none.
                                pos = mo.GetTeachPoints(RobotResources.Arm1).FirstOrDefault();
                            }
                            catch (Exception)
                            {

                            }

                            result2.SetValue<Vector>("ReturnValue", pos);
                    
                        
                            break;
                    
                        case "ReadBarcode":
                            // The suffix is the current millisecond (0 to 999) padded to five
                            // digits. For example, 42 gives "TELBEZO_00042". The value is not
                            // unique across calls.
                            result2.SetValue("ReturnValue", string.Format("{0}_{1:00000}", "TELBEZO", DateTime.Now.Millisecond));
                            // Barcode reads wait three times the base delay, so 250 ms gives 750
                            // ms.
                            timeout *= 3;
                            break;



                        case "SetSignal":
                            {
                                var signal = activityData.GetParameter<MachineObjectReference>("Signal");
                                // A mode of 1 switches the signal on; any other mode, or no mode
                                // parameter, switches it off. Without a Signal parameter the
                                // activity does nothing.
                                var mode = activityData.GetParameter<int>("Mode");
                                if (signal != null)
                                {
                                    Thread.Sleep(200); // Delay to allow UI to process changes...
                                    var on = false;
                                    if (mode!=null)
                                    {
                                        on = (mode.Value == 1);
                                    }
                                    this.SetSignal(signal.Value, on);
                                }
                            }
                            break;

                        case "FastInjectSampleGC":
                        case "InjectSampleLC":
                        case "InjectSampleGC":
                            try
                            {
                                // An explicit InjectedSignal parameter takes priority over the
                                // lookup through the client role below.
                                var signal = activityData.GetParameter<MachineObjectReference>("InjectedSignal");
                                if (signal == null)
                                {
                                    // Try to determine via Client Role
                                    var client = this.clients.FirstOrDefault(c => !String.IsNullOrEmpty(c.Role));
                                    // The first client with a non-empty role names the instrument
                                    // object. If no client has a role, the exception this raises
                                    // is swallowed below, and the activity completes without any
                                    // signal.
                                    var mo = this.GetMachineObjectByName(client.Role).FirstOrDefault();
                                    if (mo != null)
                                    {
                                        if (mo.DescriptionName == "GCDescription")
                                        {
                                            signal = mo.GetParameter<MachineObjectReference>("Injected");
                                        } else if (mo.DescriptionName == "LCDescription")
                                        {
                                            // For an LC object the first of Injected1 to Injected4
                                            // that is present wins.
                                            signal = mo.GetParameter<MachineObjectReference>("Injected1") ?? mo.GetParameter<MachineObjectReference>("Injected2") ?? mo.GetParameter<MachineObjectReference>("Injected3")
                                                     ?? mo.GetParameter<MachineObjectReference>("Injected4");
                                        }
                                    }
                                }
                                if (signal != null)
                                {
                                    Thread.Sleep(500); // Delay signal slightly..
                                    // Injection only raises the signal to on; nothing in this
                                    // method switches it off again.
                                    this.SetSignal(signal.Value, true);
                                }
                            }
                            catch (Exception)
                            {
                            }
                            break;


                        #endregion


                    }
                    }
                        // Final sure all output parameters are set...
                    var r = result2;

                    // Every declared output gets a value: unset outputs fall back to their
                    // description's default, so consumers can read all of them.
                    foreach (var pd in activityData.ActivityDescription.OutputParameterDescriptions)
                    {
                        if (r.GetParameter(pd.Name, false) == null)
                        {
                            r.SetValue(pd.Name, pd.DefaultValue);
                        }
                    }
                    // Input parameters are copied into the result as well, so the result carries
                    // its inputs. A parameter that cannot be read is skipped silently.
                    foreach (var pd in activityData.ActivityDescription.ParameterDescriptions)
                    {
                        IParameter p = null;
                        try
                        {
                            p = activityData.GetParameter(pd.Name);
                            if (p != null)
                            {
                                ((IParameterContainer)r).SetParameter(p); // pass parameters through
                            }
                        } catch (Exception)
                        {                        
                        }
                    }


                    // This sleep blocks the enumerating thread.
                    if (this.ActivityExecutionSimulationDelayTime != null)
                    {
                        Thread.Sleep(timeout);
                    }


                    if (this.ActivityExecuted != null)
                    {
                        // The event fires before the result is yielded, so its handlers see each
                        // result before the caller does.
                        this.ActivityExecuted(this, new ActivityExecutedEventArgs(activityData, result2));
                    }

                    yield return result2;
                }

                // Reached only when the whole sequence has been enumerated.
                token.CompletedSynchronously = true;
                token.IsCompleted = true;
            }
            finally
            {
                this.RequestActivityAbort = false;
            }
        }

        #endregion
        #region corrections

        #region ResetConfiguration

        public void ResetConfiguration(string configuration)
        {
        }

        #endregion
        /// <summary>
        /// No configurations are simulated, so the sequence is empty.
        /// </summary>
        public IEnumerable<string> GetConfigurations()
        {
            yield break;
        }
        #region collision avoidance
        public void EnableCollisionAvoidance()
        {
        }

        public void DisableCollisionAvoidance()
        {
        }
        #endregion



        #region IMachineServices Members

        public void EnableToolEepromAccess(MachineObjectReference robotArm)
        {
            throw new NotImplementedException("do not use with the offline service");
        }


        public void DisableToolEepromAccess(MachineObjectReference robotArm)
        {
            throw new NotImplementedException("do not use with the offline service");
        }


        public bool IsTerminalOperation
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public bool IsToolEepromAccessEnabled(MachineObjectReference robotArm)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IMachineServices Members



        public event EventHandler<ClientSessionEventArgs> ClientStateChanged;

        public void AbortActivities()
        {
        }

        public bool CanOpenClientSession(Guid clientId, string role)
        {
            // The role is not checked here, although OpenClientSession can still refuse a new
            // client whose role is taken.
            return !this.clients.Any(c => c.ClientId == clientId);
        }

        public bool CanOpenClientSession(Guid clientId, string role, out string information)
        {
            information = "Ok";
            return !this.clients.Any(c => c.ClientId == clientId);
        }

        public void OpenClientSession(Guid clientId, ClientLocation clientLocation, string role, string description)
        {
            // Opening an existing id again reuses the stored client and raises Established again
            // without checking its role.
            var client = this.clients.FirstOrDefault(c => c.ClientId == clientId);
            if (client == null)
            {
                // Role uniqueness applies only to non-empty roles, so any number of clients may
                // open with no role.
                if (!String.IsNullOrEmpty(role) && this.clients.Any(c=>c.Role==role))
                {
                    throw new PalAccessDeniedException("The Role ["+role+"] is already taken!");
                }
                // New clients start with no locked resources, as the Client constructor sets.
                client = new Client(clientId, clientLocation, role, description);
                this.clients.Add(client);
            }
            if (this.ClientStateChanged != null)
            {
                this.ClientStateChanged(this, new ClientSessionEventArgs(client, ClientSessionState.Established));
            }
        }

        public IEnumerable<IClient> GetClients()
        {
            // Returns the live list; UnlockResource enumerates it, and OpenClientSession and
            // CloseClientSession change it.
            return this.clients;
        }

        public IClient GetClientSession(Guid clientId)
        {
            // Clients are matched by id only; this lookup backs LockResource, UnlockResource,
            // CanLockResource and GetLockResource.
            var client = this.clients.FirstOrDefault(c => c.ClientId == clientId);
            if (client == null)
            {
                throw new PalAccessDeniedException("The specified client session is invalid or no longer valid.");
            }
            return client;
        }

        public void CloseClientSession(Guid clientId)
        {
            // GetClientSession throws PalAccessDeniedException for an unknown id, so closing an
            // unknown session throws instead of being ignored.
            var client = this.GetClientSession(clientId);
            if (client != null)
            {
                // Closed is raised before removal, so handlers still find the client in
                // GetClients.
                if (this.ClientStateChanged != null)
                {
                    this.ClientStateChanged(this, new ClientSessionEventArgs(client, ClientSessionState.Closed));
                }
                this.clients.Remove(client);
            }
        }

        public void InitializeRobot()
        {
        }
        #endregion

        public byte[] DecryptData(EncryptedData encryptedData)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The client id is not used. Every object with the IPlugInObject capability is reset
        /// through its PlugInType value. A failure is logged and the loop moves on, so one broken
        /// plugin does not stop the rest.
        /// </summary>
        public void ResetAll(Guid clientId)
        {
            // Explcitly reset all known plugins objects
            if (this.PlugInSystem != null)
            {
                foreach(var plugInObject in this.GetMachineObjects(MachineObjectReference.FromCapability("IPlugInObject")))
                {
                    string plugInType=String.Empty;
                    try
                    {
                        // plugInType keeps its empty initial value when reading the parameter
                        // fails, so the error log then shows an empty type.
                        plugInType = (string)plugInObject.GetValue("PlugInType");
                        this.PlugInSystem.CallPluginReset(plugInType,plugInObject.ObjectId);
                    } catch ( Exception e)
                    {
                        logger.Error("Cannot Reset Plugin "+plugInType+"!"+ e.Message);                        
                    }

                }
            }
        }
        #region Instrumentation

        /// <summary>
        /// Occurs when the activity has been executed.
        /// </summary>
        public event EventHandler<ActivityExecutedEventArgs> ActivityExecuted;

        public IDataLoggerPublisher PublisherService { get; set; }

        #endregion
        #region PlugInSystem
        /// <summary>
        /// When null, plugin activities are handled by the named-activity switch, and both reset
        /// paths skip their plugin steps.
        /// </summary>
        public IPlugInSystemAccess PlugInSystem { get; set; }
        #endregion

        #region Status Sublogging


        #region Status management

        /// <summary>
        /// Set by AbortActivity and cleared at the start and end of each activity run; nothing in
        /// EndExecuteActivities reads it.
        /// </summary>
        public bool RequestActivityAbort
        {
            get;
            set;
        }

        /// <summary>
        /// Lets tests raise the base class's change event directly.
        /// </summary>
        public void TestFireMachineObjectChanged(IMachineObjectData obj, MachineObjectReference parentOfModifiedMachineObject, MachineObjectChangedType changeType)
        {
            this.FireMachineObjectChanged(new MachineObjectEventArgs(obj, parentOfModifiedMachineObject, changeType));
        }

        /// <summary>
        /// Presence adds the tool reference to the slot and stores the tool in the cache; absence
        /// removes both. The slot is always written back. The tool-present packet is emitted last,
        /// so subscribers see a cache that already matches.
        /// </summary>
        public void TestParkTool(IMachineObjectData slot, IMachineObjectData toolToMount, bool precence)
        {
            var s = (MachineObjectData)slot;
            if (precence)
            {
                s.AddChild(toolToMount.GetReference());
                this._objectDataCache.UpdateMachineObjects(new IMachineObjectData[]
                    { toolToMount }, true);
            }
            else
            {
                s.RemoveChild(toolToMount.GetReference());
                this._objectDataCache.DeleteMachineObject(toolToMount);
            }
            this._objectDataCache.UpdateMachineObjects(new[]{s},true);
            this.TestEmitToolPresent(s.ObjectId, precence);
        }

        public void TestMountToolOnHead(IMachineObjectData toolToMount, bool precence)
        {
            // Uses the first robot arm and its first child whose description name starts with
            // ToolControl; First throws when no object has the IRobotArm capability.
            var armRef = this.GetMachineObjects(MachineObjectReference.FromCapability("IRobotArm"), ParameterFragment.Config, true).First().Children.FirstOrDefault(f => f.DescriptionName.StartsWith("ToolControl"));
            var armData = this.GetMachineObject(armRef, ParameterFragment.Config);
            var slot = (MachineObjectData)armData;



            // Every existing tool child is detached first, so after this call the slot holds at
            // most the tool passed in.
            foreach(var toolr1 in slot.Children.ToList())
            {
                var tool = this.GetMachineObjectDescription(toolr1.DescriptionName);
                if (tool.HasCapability("ITool"))
                {
                    slot.RemoveChild(toolr1);
                }
            }
            if (precence)
            {
                slot.AddChild(toolToMount.GetReference());
                this._objectDataCache.UpdateMachineObjects(new IMachineObjectData[]
                    { toolToMount }, true);
            }
            else
            {
                slot.RemoveChild(toolToMount.GetReference());
                this._objectDataCache.DeleteMachineObject(toolToMount);
            }
            this._objectDataCache.UpdateMachineObjects(new[] { slot }, true);
            this.TestEmitToolPresent(slot.ObjectId, precence);
        }
        #region Collect and store Tools outside system (Maintenance)

        /// <summary>
        /// Each tool is detached from its parent, the parent is saved, and the tool is deleted from
        /// the cache. The returned values include tools collected by earlier calls, and
        /// Dictionary.Add throws if a tool id is already held.
        /// </summary>
        public IEnumerable<IMachineObjectData> CollectAndReturnAllTools()
        {
            var tools = this.GetMachineObjects(MachineObjectReference.FromCapability("ITool"), ParameterFragment.Config,true).ToList();
            foreach (var tool in tools)
            {
                this._allTools.Add(tool.ObjectId, tool);
                var parent = (MachineObjectData)this._objectDataCache.GetParentFromMachineObject(tool);
                if (parent != null)
                {
                    parent.RemoveChild(tool.ObjectId);
                    this._objectDataCache.UpdateMachineObjects(new[] { parent }, true);
                }
                this._objectDataCache.DeleteMachineObject(tool.ObjectId);
            }
            return this._allTools.Values;
        }
        #endregion
        #endregion

        #endregion
        #region Notification Updates


        public bool EnableSimulatedNotificationUpdates
        {
            get;
            set;
        }
        #endregion

        #region Status Subscription

        /// <summary>
        /// The returned id is the list count after the add, which equals the new entry's 1-based
        /// index, because removed entries stay as null placeholders. The first subscription
        /// therefore gets 1 and the third gets 3, even after earlier removals.
        /// </summary>
        public int AddDataLoggingSubscription(Guid client, StatusSubscriptionData subscription)
        {
            lock (this._loggerSubscriptions)
            {
                this._loggerSubscriptions.Add(subscription);
                if (subscription.Topic == SubscriptionTopics.ActualTemperatures)
                {
                    // The monitor is already held here, and Monitor locks are reentrant, so this
                    // inner lock succeeds at once.
                    lock (this._loggerSubscriptions)
                    {
                        if (this._actualTemperaturesTimer == null)
                        {
                            // The first tick comes after 10000 ms and then every 10000 ms. The
                            // temperature objects are captured at this moment, once per timer.
                            this._actualTemperaturesTimer = new Timer(this.UpdateActualTemperatures, null, 10000, 10000);
                            this._temperatureControlled = this.GetMachineObjects(MachineObjectReference.FromCapability("ITemperatureControl")).ToList();
                        }
                    }
                }
                return this._loggerSubscriptions.Count;
            }
        }
        #region Simple jittering of temperature sensors


        /// <summary>
        /// Runs on a thread-pool thread for each timer tick, and only when simulated updates are
        /// enabled.
        /// </summary>
        private void UpdateActualTemperatures(object state)
        {
            if (!this.EnableSimulatedNotificationUpdates) return;
            var oneDegC = new Quantity(1.0, "K");
            // The direction restarts at +1 on each tick and is shared by all objects in the loop,
            // so a clamp on one object reverses the step for the objects after it in the same
            // tick.
            var direction = 1.0;

            foreach (var t in this._temperatureControlled)
            {
                if (t != null)
                {
                    try
                    {
                        if (!t.IsSet("ActualTemperature"))
                        {
                            // An object without an actual temperature starts from its standby
                            // value before the first step.
                            var standby = t.GetQuantity("StandbyTemperature"); // Not existing yet, start ramping from the standby temperature
                            t.SetQuantity("ActualTemperature", standby);
                        }
                        var actual = t.GetQuantity("ActualTemperature");
                        var max = t.GetQuantity("MaxTemperature");
                        var min = t.GetQuantity("MinTemperature");
                        // Steps by one kelvin and clamps to the limits. For example, with a
                        // maximum of 40.5, a value of 40 becomes 41 and is clamped to 40.5. The
                        // next tick starts at +1 again and clamps it once more, so the value stays
                        // at the maximum.
                        actual = actual + direction*oneDegC;
                        if (actual > max)
                        {
                            actual = max;
                            direction = -1;
                        } else if (actual < min)
                        {
                            actual = min;
                            direction = +1;
                        }
                        t.SetQuantity("ActualTemperature",actual);
                        // Subscribers receive the value in SI units.
                        this.TestEmitActualTemperature(t,actual.ValueSI);
                    }
                    catch (Exception e)
                    {
                        // A missing limit or another failure on one object is logged at debug
                        // level and does not stop the other objects.
                        logger.DebugException("UpdateActualTemperatures :",e);                        
                    }
                }
            }
        }


        /// <summary>
        /// Priority order: the first GC object's Injected signal, then the first LC object's
        /// Injected1 signal, then the first object with the IOutputSignal capability. Null if none
        /// exists.
        /// </summary>
        private IMachineObjectData GetInjectSignal()
        {            
            var gc = this.GetMachineObjects(MachineObjectReference.FromDescription("GCDescription")).FirstOrDefault();
            if (gc != null)
            {
                if (gc.IsSet("Injected"))
                {
                    var signalRef = (MachineObjectReference)gc.GetValue("Injected");
                    return this.GetMachineObject(signalRef);
                }
            }
            var lc = this.GetMachineObjects(MachineObjectReference.FromDescription("LCDescription")).FirstOrDefault();
            if (lc != null)
            {
                if (lc.IsSet("Injected1"))
                {
                    var signalRef = (MachineObjectReference)lc.GetValue("Injected1");
                    return this.GetMachineObject(signalRef);
                }
            }
            return this.GetMachineObjects(MachineObjectReference.FromCapability("IOutputSignal")).FirstOrDefault();
        }

        public void TestEmitToolPresent(Guid objectId, bool toolPrecenceState)
        {
            var packet = DataLoggingPacket.CreateToolPresent(objectId, toolPrecenceState);
            this.TestEmitDataLoggingPackage(packet);
        }

        /// <summary>
        /// The lookup runs until it finds a signal and then stays cached, so later configuration
        /// changes are not picked up.
        /// </summary>
        public void TestEmitInjectSignal()
        {
            if ((this._injectorSignal == null) && (this._injectorSignal == null))
            {
                this._injectorSignal = this.GetInjectSignal();
            }
            if (this._injectorSignal != null)
            {
                this.TestEmitSignal(this._injectorSignal.ObjectId, true);
            }
        }

        public void TestEmitSignal(Guid objectId, bool signalState)
        {
            var packet = DataLoggingPacket.CreateSignal(objectId, signalState);
            this.TestEmitDataLoggingPackage(packet);
        }

        public void TestEmitActualTemperature(IMachineObjectData temperature, double temperatureSi)
        {
            var packet = DataLoggingPacket.CreateActualTemperature(temperature.ObjectId, temperatureSi);
            this.TestEmitDataLoggingPackage(packet);
        }

        /// <summary>
        /// Works on a snapshot of the list taken without the lock. Only non-null subscriptions
        /// whose topic matches and whose endpoint is a LocalDataLoggerEndpoint are notified. The
        /// publisher, when set, gets every packet whatever its topic.
        /// </summary>
        public void TestEmitDataLoggingPackage(DataLoggingPacket data)
        {
            if (this._loggerSubscriptions.Any())
            {
                var recipients = this._loggerSubscriptions.ToList();
                foreach (var subscription in recipients)
                {
                    if (subscription != null && (subscription.Topic == data.Topic))
                    {
                        var remote = subscription.SubscriberEndpoint as LocalDataLoggerEndpoint;
                        if (remote != null)
                        {
                            remote.NotifyStatusUpdate(data);
                        }
                    }
                }
            }
            if (this.PublisherService != null)
            {
                this.PublisherService.SimulatSendPacket(data);
            }
        }
        #endregion

        #endregion




        #region IMachineOfflineService Members

        #region System Message queries
        /// <summary>
        /// Messages are kept once per Id, but the alarms-changed event fires even when the message
        /// was already known.
        /// </summary>
        public void EmitSystemMessage(ISystemMessage message)
        {
            if (!this.systemMessages.Any(candidate => candidate.Id == message.Id))
            {
                this.systemMessages.Add(message);
            }
            this.FireSystemAlarmsChanged();
        }
        #endregion System Message queries

        #endregion
        #region Submodule Administration
        #region Query
        public IEnumerable<PalBusDeviceData> GetPalBusDevices()
        {
            yield break;
        }
        public IEnumerable<MachineObjectReference> GetIncompleteComposites()
        {
            yield break;
        }
        public IEnumerable<string> GetIncompleteDeviceFunctions(MachineObjectReference composite)
        {
            yield break;
        }
        public IEnumerable<MachineObjectReference> GetCandidatesForDeviceFunction(MachineObjectReference composite, string deviceFunction)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Execution

        public void AddToComposite(MachineObjectReference compositeMachineObject, MachineObjectReference child)
        {
            throw new NotImplementedException();
        }

        public void RemoveFromComposite(MachineObjectReference child)
        {
            throw new NotImplementedException();
        }

        public void PurgeMachineObject(MachineObjectReference oldMachineObject)
        {
            throw new NotImplementedException();
        }
        public IEnumerable<MachineObjectReference> GetMissingDevices()
        {
            yield break;
        }

        public IEnumerable<MachineObjectReference> GetUnavailTools()
        {
            yield break;
        }

        public IEnumerable<MachineObjectReference> GetCandidatesForMissingDevice(MachineObjectReference missingDevice)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<MachineObjectReference> GetCandidatesForNeedleExchange(Guid toolId)
        {
            throw new NotImplementedException();
        }


        public void ReplaceMissingDevice(MachineObjectReference oldMachineObject, MachineObjectReference newMachineObject)
        {
            throw new NotImplementedException();
        }

        public void ChangeRobotType(MachineObjectReference oldRobotArm)
        {
            throw new NotImplementedException();
        }

        public bool ReplacePlunger(Guid toolId)
        {
            throw new NotImplementedException();
        }
        #endregion
        #endregion

        #region IMachinePersistenceService Members
        #region System Configuration Backup / Restore

        public void CreateDiagnosticsBackup(Guid clientId)
        {
            throw new NotImplementedException();
        }

        public void CreateUserBackup(Guid clientId, string comment)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<BackupArchiveData> GetBackupArchives()
        {
            throw new NotImplementedException();
        }

        public void RestoreBackup(Guid clientId, BackupArchiveData backup)
        {
            throw new NotImplementedException();
        }


        public void CopyBackup(Guid clientId, BackupArchiveData backup)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Zero chunks tells callers there is nothing to download.
        /// </summary>
        public int GetNumberOfChunksForBackup(Guid clientId, BackupArchiveData backup)
        {
            return 0; //remote backup not supported by simulator
        }

        public byte[] GetBackup(Guid clientId, BackupArchiveData backup, int requestedChunk)
        {
            return new byte[1]; //remote backup not supported by simulator
        }
        #endregion

        #region system time service
        /// <summary>
        /// Requests a system wide DateTime snapshot.
        /// </summary>
        /// <returns>
        /// A DateTime set to the local system time.
        /// </returns>
        public DateTime GetDateTime()
        {
            return DateTime.Now;
        }
        /// <summary>
        /// Set the the system wide DateTime clock.
        /// </summary>
        /// <param name="newDateTime">
        /// The new date and time.
        /// </param>
        public void SetDateTime(DateTime newDateTime)
        {
        }
        /// <summary>
        /// Request a list, containing by strings, supported time zones.
        /// Each entry holds the GMT offset and a time zone name.
        /// </summary>
        /// <returns>
        /// All supported time zones of the system.
        /// </returns>
        public IEnumerable<string[]> GetSupportedTimeZones()
        {
            return (
                new[] {
                        new[] {"GMT+01", "TimeZone1"},
                        new[] {"GMT+02", "TimeZone2"},
                        new[] {"GMT+03", "TimeZone3"},
                        new[] {"GMT+04", "TimeZone4"},
                        new[] {"GMT+05", "TimeZone5"},
                        new[] {"GMT+06", "TimeZone6"},
                        new[] {"GMT+07", "TimeZone7"},
                        new[] {"GMT+08", "TimeZone8"},
                        new[] {"GMT+09", "TimeZone9"},
                        new[] {"GMT+10", "TimeZone10"}
                    }
                );
        }
        #endregion system time service

        #region system language service
        /// <summary>
        /// Request a list, containing by strings, supported languages of the machine.
        /// All supported languages deliver in common languages, means: en-US.
        /// </summary>
        /// <returns>
        /// All supported culture's string format {en-US} of the system.
        /// </returns>
        public IEnumerable<string> GetSupportedCultures()
        {
            yield return "en-US";
        }
        /// <summary>
        /// Request a list, containing by strings, supported ui's(text content) languages of the machine.
        /// All supported ui's(text content) languages deliver in common languages, means: en-US.
        /// </summary>
        /// <returns>
        /// All supported ui's(text content) culture's string format {en-US} of the system.
        /// </returns>
        public IEnumerable<string> GetSupportedUICultures()
        {
            yield return "en-US";
        }
        #endregion


        /// <summary>
        /// Restart the System including all Subsystem, which contain at least any Firmware.
        /// </summary>
        /// <param name="clientId">Guid of a client-Session, which Name provide the Role for UI-Tasks</param>
        public void RestartSystem(Guid clientId)
        {
        }

        public void ShutdownSystem(Guid clientId)
        {
        }

        /// <summary>
        /// The simulated storage device always reports true.
        /// </summary>
        public bool GetStorageDeviceState()
        {
            return true;
        }

        public void SuspendSystemFeatures(uint sessionId, SystemFeature systemFeatures)
        {
        }

        public void ResumeSystemFeatures(uint sessionId, SystemFeature systemFeatures)
        {
        }

        public void RebrandModuleIdentification(RobotResources moduleIdentification)
        {
            throw new NotImplementedException();
        }

        #endregion
        #region IMachineLocalService Members

        /// <summary>
        /// Any non-null reference may be renamed.
        /// </summary>
        public bool CanRename(MachineObjectReference machineObject)
        {
            if (machineObject == null) throw new ArgumentNullException("machineObject");

            return true;
        }

        public bool RenameMachineObject(MachineObjectReference machineObject, string newName)
        {
            if (machineObject == null)
            {
                throw new ArgumentNullException("machineObject");
            }

            if (string.IsNullOrEmpty(newName))
            {
                throw new ArgumentException("newName");
            }

            // Names must be unique in the cache. A clash is logged and returns false before
            // anything changes.
            var foundMo = this._objectDataCache.GetMachineObjectByName(newName).FirstOrDefault();

            if (foundMo != null)
            {
                logger.Info("A module with the name {0} already exists! Will not rename machine-object.", newName);
                return false;
            }
            var result = this._objectDataCache.RenameMachineObject(machineObject, newName);
            // The object is re-read after the rename so that the change event carries the renamed
            // data and its current parent.
            foundMo = this._objectDataCache.GetMachineObject(machineObject.ObjectId);
            if (foundMo != null)
            {
                this.FireMachineObjectChanged(new MachineObjectEventArgs(foundMo, foundMo.Parent, MachineObjectChangedType.Property));
            }
            return result;
        }

        public bool ExchangeNeedle(Guid toolId, Guid templateId)
        {
            throw new NotImplementedException();
        }

        public void PushSmartSyringeData(Guid toolId)
        {
            throw new NotImplementedException();
        }

        public void ChangeRobotArmType(RobotResources moduleIdentification)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<PalBusDeviceData> SelectPalBusDevices(Predicate<DeviceIdentification> match)
        {
            throw new NotImplementedException();
        }
        #endregion
        #region IMachineMaintenanceService Members

        public void AllowFwWebDownload(out int installTimeout)
        {
            throw new NotImplementedException();
        }

        public void DisallowFwWebDownload()
        {
            throw new NotImplementedException();
        }

        public void PrepareSystemForDowngradeToSeries1()
        {
            throw new NotImplementedException();
        }
        #endregion
        #endregion

        #region Nested Types

        /// <summary>
        /// The asynchronous result handed out by <see cref="BeginExecuteActivities"/>.
        /// </summary>
        internal class Token : IAsyncResult
        {
            internal Guid ClientId { get; set; }

            internal AsyncCallback Callback { get; set; }

            /// <summary>
            /// Holds the activity sequence passed to BeginExecuteActivities, which
            /// EndExecuteActivities casts back and enumerates.
            /// </summary>
            public object AsyncState { get; set; }

            /// <summary>
            /// BeginExecuteActivities never sets this, so callers must not wait on it.
            /// </summary>
            public WaitHandle AsyncWaitHandle { get; set; }

            /// <summary>
            /// Both completion flags are set to true only after EndExecuteActivities has enumerated
            /// every activity.
            /// </summary>
            public bool CompletedSynchronously { get; set; }

            public bool IsCompleted { get; set; }
        }

        /// <summary>
        /// A client session of the simulated machine.
        /// </summary>
        internal class Client : IClient
        {
            private Guid _clientId;
            private ClientLocation _location;
            private string _role;
            private List<object> _resources;
            private List<string> _eventTypes;
            private string _description;
            private DateTime creationTime;
            private DateTime timedOutDate = DateTime.MinValue;

            /// <summary>
            /// Each new client starts with an empty resource list, no locked resources, and the
            /// current time as its creation time.
            /// </summary>
            internal Client(Guid clientId, ClientLocation location, string role, string description)
            {
                this._clientId = clientId;
                this._location = location;
                this._role = role;
                this._description = description;
                this._resources = new List<object>(0);
                this.creationTime = DateTime.Now;
                this.LockedResources = RobotResources.None;
            }

            public Guid ClientId
            {
                get
                {
                    return this._clientId;
                }
            }

            public string Description
            {
                get
                {
                    return this._description;
                }
            }

            public ClientLocation Location
            {
                get
                {
                    return this._location;
                }
            }

            public string Role
            {
                get
                {
                    return this._role;
                }
            }

            public TimeSpan Age
            {
                get
                {
                    return DateTime.Now - this.creationTime;
                }
            }

            public TimeSpan TimedOutSince
            {
                get
                {
                    // MinValue is the initial value and gives a zero span instead of the time
                    // since year one.
                    if (this.timedOutDate == DateTime.MinValue)
                    {
                        return TimeSpan.FromSeconds(0);
                    }
                    return DateTime.Now - this.timedOutDate;
                }
            }

            public void Register(object value)
            {
                this._resources.Add(value);
            }

            public void Unregister(object value)
            {
                // List.Remove drops only the first equal entry, so a value registered twice must
                // be unregistered twice.
                this._resources.Remove(value);
            }

            public IEnumerable<object> Resources
            {
                get
                {
                    return this._resources;
                }
            }

            /// <summary>
            /// Identity is the client id alone, matching GetHashCode below; location, role and
            /// description are ignored.
            /// </summary>
            public override bool Equals(object obj)
            {
                var other = obj as Client;
                if (other == null)
                {
                    return false;
                }
                return object.Equals(this.ClientId, other.ClientId);
            }

            public void RegisterEventTypes(IEnumerable<string> eventTypes)
            {
                if (eventTypes == null)
                {
                    throw new ArgumentNullException("eventTypes");
                }
                // The list is created on first use, sized from a first pass over eventTypes; the
                // loop below enumerates it a second time.
                if (this._eventTypes == null)
                {
                    this._eventTypes = new List<string>(eventTypes.Count());
                }
                foreach (var eventType in eventTypes)
                {
                    // Duplicates are skipped, so registering the same type again has no effect.
                    if (!this._eventTypes.Contains(eventType))
                    {
                        this._eventTypes.Add(eventType);
                    }
                }
            }

            public IEnumerable<string> SupportedEventTypes
            {
                get
                {
                    // Yields nothing until RegisterEventTypes has been called.
                    if (this._eventTypes == null)
                    {
                        yield break;
                    }
                    foreach (var eventType in this._eventTypes)
                    {
                        yield return eventType;
                    }
                }
            }

            /// <summary>
            /// Per-client copy of a lock. LockResource sets it on the first lock, and
            /// UnlockResource clears it for every client.
            /// </summary>
            internal RobotResources LockedResources { get; set; }

            public override int GetHashCode()
            {
                return this.ClientId.GetHashCode();
            }

            public override string ToString()
            {
                // The placeholders are out of order on purpose: location, then id and role inside
                // the brackets, then description, for example "Local Client[id role=GC] desc ".
                return string.Format("{0} Client[{1} role={3}] {2} ", this.Location, this.ClientId, this.Description, this.Role);
            }
        }

        #endregion Nested Types
    }
}
