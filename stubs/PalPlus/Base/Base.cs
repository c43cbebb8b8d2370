// Stand-in for the root namespace Telbezo.Palplus.Base of the robot vendor's base library (not
// available here). Written from its callers in part 013: the robot's enums, state and event
// argument classes, collections helpers and a reader/writer lock.
namespace Telbezo.Palplus.Base
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Xml;

    /// <summary>
    /// User roles; several may be combined.
    /// </summary>
    [Flags]
    public enum AccessLevels
    {
        None = 0,
        LaboratoryAssistant = 1,
        LaboratorySupervisor = 2,
        ServiceTechnician = 4,
        Teaching = 8,
        ActivityExecution = 16,
        MachineObjectManagment = 32,
        SystemOne = LaboratoryAssistant | LaboratorySupervisor | ServiceTechnician,
    }

    public enum VisibilityLevels
    {
        Production = 0,
        Advanced = 1,
        Development = 2,
    }

    /// <summary>
    /// Parts of the robot a client can lock. The robot has two heads (arms); each has several
    /// names in the API.
    /// </summary>
    [Flags]
    public enum RobotResources
    {
        None = 0,
        LeftHead = 1,
        RobotHead = LeftHead,
        RobotControlUnit = LeftHead,
        Robot1 = LeftHead,
        Robot1PipettingArm = LeftHead,
        Left = LeftHead,
        Head = LeftHead,
        Arm1 = LeftHead,
        RightHead = 2,
        RobotHead2 = RightHead,
        Robot2 = RightHead,
        Robot2PipettingArm = RightHead,
        Right = RightHead,
        Maintenance = 4,
        TerminalStop = 8,
    }

    public enum RobotAxis
    {
        X,
        Y,
        Z,
        V,
        W,
    }

    public enum RobotPart
    {
        None,
        Head,
        Tool,
        ToolTip,
    }

    [Flags]
    public enum SystemFeature
    {
        None = 0,
        PilotLight = 1,
        PausePlayButton = 2,
    }

    public enum TeachingMode
    {
        Physical,
        Penetration,
    }

    public enum ToolTeachingAdapterAction
    {
        PrepareForInstallation,
        Installed,
        PrepareForRemoval,
        Removed,
    }

    public enum StackDrawerMagnetPlateLocation
    {
        RightHandSide,
        LeftHandSide,
    }

    /// <summary>
    /// Topics of the robot's status (data logging) channel.
    /// </summary>
    public enum SubscriptionTopics
    {
        States = 0,
        Temperatures = 1,
        ActualTemperatures = 2,
        Signals = 3,
        RetainedLogArrived = 4,
    }

    public enum MachineObjectChangedType
    {
        Created,
        ObjectCreated = Created,
        Updated,
        ObjectModified = Updated,
        Property,
        ObjectModifiedOutOfPal,
        Removing,
        Deleted,
        ObjectDeleted = Deleted,
    }

    public enum ActivityChangedType
    {
        Created,
        Updated,
        Deleted,
    }

    public enum Notification
    {
        LockingUpdated,
        AbortRequested,
        StorageDeviceChanged,
        SettingsChanged,
        DisconnectRequested,
        LostConnection,
    }

    public enum MachineOperationState
    {
        Ready,
        ActivityExecution,
        OperationSetup,
        BackupRestore,
    }

    public enum AccessMode
    {
        Shared,
        Exclusive,
    }

    public enum ActivityState
    {
        Off,
        Idle,
        Running,
        Waiting,
    }

    [Flags]
    public enum MachineStatePendingAction
    {
        None = 0,
        Restart = 1,
        Shutdown = 2,
    }

    /// <summary>
    /// What the robot is doing, who reserved it and which parts are locked.
    /// </summary>
    [Serializable]
    public class StateDescription
    {
        private readonly Dictionary<RobotResources, ActivityState> activityStates = new Dictionary<RobotResources, ActivityState>();

        public StateDescription(MachineOperationState operationState, AccessMode reservationMode, RobotResources lockedResources, MachineStatePendingAction pendingActions)
        {
            this.OperationState = operationState;
            this.ReservationMode = reservationMode;
            this.LockedResources = lockedResources;
        }

        public MachineOperationState OperationState { get; private set; }

        public AccessMode ReservationMode { get; private set; }

        public RobotResources LockedResources { get; private set; }

        public IDictionary<RobotResources, ActivityState> ActivityStates
        {
            get { return this.activityStates; }
        }

        public void AddActivityState(RobotResources resource, ActivityState state)
        {
            this.activityStates[resource] = state;
        }

        public override string ToString()
        {
            return string.Format("[StateDescription: {0}, {1}, locked={2}]", this.OperationState, this.ReservationMode, this.LockedResources);
        }
    }

    public class StateDescriptionEventArgs : EventArgs
    {
        public StateDescriptionEventArgs(StateDescription stateDescription)
        {
            this.StateDescription = stateDescription;
        }

        public StateDescription StateDescription { get; private set; }
    }

    /// <summary>
    /// A progress message of a running activity.
    /// </summary>
    [Serializable]
    public class StatusMessage
    {
        public StatusMessage(Guid context, string localizationKey, string message, object[] arguments, int displayDurationMs)
        {
            this.Context = context;
            this.LocalizationKey = localizationKey;
            this.Message = message;
            this.Arguments = arguments ?? new object[0];
        }

        public StatusMessage(Guid context, string localizationKey, string message, params object[] arguments)
            : this(context, localizationKey, message, arguments, 0)
        {
        }

        public Guid Context { get; private set; }

        public string LocalizationKey { get; private set; }

        public string Message { get; private set; }

        public object[] Arguments { get; private set; }

        public override string ToString()
        {
            return this.Message ?? this.LocalizationKey;
        }
    }

    public class StatusEventArgs : EventArgs
    {
        public StatusEventArgs(StatusMessage statusMessage)
        {
            this.StatusMessage = statusMessage;
        }

        public StatusMessage StatusMessage { get; private set; }
    }

    public class NotificationEventArgs : EventArgs
    {
        public NotificationEventArgs(Notification notificationEvent)
        {
            this.NotificationEvent = notificationEvent;
        }

        public Notification NotificationEvent { get; private set; }
    }

    public class ActivityEventArgumentData
    {
        public ActivityEventArgumentData(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }
    }

    /// <summary>
    /// An event a running activity emitted (with named arguments).
    /// </summary>
    public class ActivityEventData
    {
        public ActivityEventData(string eventName, IEnumerable<ActivityEventArgumentData> eventArguments, DateTime timeStamp)
        {
            this.EventName = eventName;
            this.EventArguments = (eventArguments ?? Enumerable.Empty<ActivityEventArgumentData>()).ToList();
            this.TimeStamp = timeStamp;
        }

        public string EventName { get; private set; }

        public IEnumerable<ActivityEventArgumentData> EventArguments { get; private set; }

        public DateTime TimeStamp { get; private set; }
    }

    /// <summary>
    /// Identifies a device on the PAL bus.
    /// </summary>
    public class DeviceIdentification
    {
        public DeviceIdentification(string vendor, string productCode, string serialNumber, string revision)
        {
            this.SerialNumber = serialNumber;
        }

        public string SerialNumber { get; private set; }
    }

    /// <summary>
    /// A node of a tree.
    /// </summary>
    public interface ITree<T>
    {
        T Node { get; }

        IEnumerable<ITree<T>> Children { get; }
    }

    /// <summary>
    /// An object read from XML that needs further objects (its description) to be complete.
    /// </summary>
    public interface IPartialSerialized
    {
        void CompleteDeserialization(params object[] initializingObjects);
    }

    public static class CollectionExtensions
    {
        /// <summary>
        /// Adds the entry or replaces the value of an existing key.
        /// </summary>
        public static void Put<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            dictionary[key] = value;
        }
    }

    public static class XmlReaderExtensions
    {
        /// <summary>
        /// Moves to the named attribute; throws where the element has none.
        /// </summary>
        public static void MoveToRequiredAttribute(this XmlReader reader, string name)
        {
            if (!reader.MoveToAttribute(name))
            {
                throw new XmlException("missing attribute " + name + " on element " + reader.Name);
            }
        }
    }

    /// <summary>
    /// A reader/writer lock whose locks are released by disposing them.
    /// </summary>
    public sealed class ReadWriteLock
    {
        private readonly ReaderWriterLockSlim lockSlim = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        public IDisposable ReadLock()
        {
            this.lockSlim.EnterReadLock();
            return new Releaser(this.lockSlim.ExitReadLock);
        }

        public IDisposable UpgradeableReadLock()
        {
            this.lockSlim.EnterUpgradeableReadLock();
            return new Releaser(this.lockSlim.ExitUpgradeableReadLock);
        }

        public IDisposable WriteLock()
        {
            this.lockSlim.EnterWriteLock();
            return new Releaser(this.lockSlim.ExitWriteLock);
        }

        private sealed class Releaser : IDisposable
        {
            private Action release;

            internal Releaser(Action release)
            {
                this.release = release;
            }

            public void Dispose()
            {
                var action = Interlocked.Exchange(ref this.release, null);
                if (action != null)
                {
                    action();
                }
            }
        }
    }
}
