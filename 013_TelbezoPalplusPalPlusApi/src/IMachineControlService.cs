using System;
using System.Collections.Generic;

using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Messaging;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Control interface to evaluate access credentials, to access machine objects, such as ensemble locks and to 
    /// drive the operation mode.
    /// </summary>
    public interface IMachineControlService: IService
    {
        /// <summary>
        /// Gets a flag indicating wether a controller service has exclusive or shared access.
        /// A controller service instance get the mode "shared" as default on connect.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Gets the current access credentials of the caller.
        /// </summary>
        /// <returns>The current access level of the caller</returns>
        AccessLevels CheckAccessLevels();

        /// <summary>
        /// Gets the client id of the client object.
        /// </summary>
        Guid ClientId { get; }

        /// <summary>
        /// Resets the timeout clock to prevent the share-lockout timeout to drop the entry of the
        /// readonly client.
        /// </summary>
        /// <param name="clientId">Client id of the client.</param>
        bool KeepAlive(System.Guid clientId);

        /// <summary>
        /// Notifies the client if the operation mode changed.
        /// Notification depends on notification channel configuration.
        /// </summary>
        /// <remarks>
        /// This API Event marked as deprecated. Replacement: OSP Alert 
        /// </remarks>
        [Obsolete("This API Event is deprecated.")]
        event EventHandler<StateDescriptionEventArgs> OperationModeChanged;

        /// <summary>
        /// Notifies the client, if new system alarms have arisen or other alarms have been resolved.
        /// Notification depends on notification channel configuration.
        /// </summary>
        /// <remarks>
        /// This API Event marked as deprecated. Replacement: OSP Alert 
        /// </remarks>
        [Obsolete("This API Event is deprecated.")]
        event EventHandler SystemAlarmsChanged;

        /// <summary>
        /// Get a list of the current system messages, like system alarms or warning, or even status messages.
        /// </summary>
        IEnumerable<ISystemMessage> GetSystemMessages();

        /// <summary>
        /// Resolve a system message and perform the selected action.
        /// </summary>
        /// <param name="message">The message to resolve.</param>
        void ResolveAlarm(ISystemMessage message, MessageAction alarmAction);

        /// <summary>
        /// Locks the given robot resources for the client.
        /// </summary>
        /// <param name="clientId">Client id of the client.</param>
        /// <param name="resource">Resources to lock.</param>
        bool LockResource(System.Guid clientId, RobotResources resource);

        /// <summary>
        /// Releases the given robot resources held by the client.
        /// </summary>
        /// <param name="clientId">Client id of the client.</param>
        /// <param name="resource">Resources to unlock.</param>
        bool UnlockResource(System.Guid clientId, RobotResources resource);

        /// <summary>
        /// Determines, wether the given robot resources can be locked by the client.
        /// </summary>
        /// <param name="clientId">Client id of the client.</param>
        /// <param name="resources">Resources to test.</param>
        bool CanLockResource(System.Guid clientId, RobotResources resources);

        /// <summary>
        /// Gets the robot resources currently locked by the client.
        /// </summary>
        /// <param name="clientId">Client id of the client.</param>
        RobotResources GetLockResource(System.Guid clientId);

        /// <summary>
        /// Gets the description of the current operation state.
        /// </summary>
        StateDescription GetStateDescription();

        /// <summary>
        /// Switches the system into the operation setup mode.
        /// </summary>
        /// <param name="clientId">Client id of the client.</param>
        void EnterOperationSetupMode(System.Guid clientId);

        /// <summary>
        /// Switches the system into the activity execution mode.
        /// </summary>
        /// <param name="clientId">Client id of the client.</param>
        void EnterActivityExecutionMode(System.Guid clientId);

        /// <summary>
        /// Switches the system into the backup and restore mode.
        /// </summary>
        /// <param name="clientId">Client id of the client.</param>
        void EnterBackupRestoreMode(System.Guid clientId);

        /// <summary>
        /// Requests exclusive access for the client.
        /// </summary>
        /// <param name="clientId">Client id of the client.</param>
        void SetExclusiveAccess(System.Guid clientId);

        /// <summary>
        /// Sets the access of the client to shared.
        /// </summary>
        /// <param name="clientId">Client id of the client.</param>
        void SetSharedAccess(System.Guid clientId);

        /// <summary>
        /// Disables teaching for the given machine object.
        /// </summary>
        /// <param name="clientId">Client id of the client.</param>
        /// <param name="reference">Reference to the machine object.</param>
        void DisableTeaching(System.Guid clientId, MachineObjectReference reference);

        /// <summary>
        /// Enables teaching in the given mode for the given machine object.
        /// </summary>
        /// <param name="clientId">Client id of the client.</param>
        /// <param name="mode">Teaching mode to use.</param>
        /// <param name="reference">Reference to the machine object.</param>
        void EnableTeaching(System.Guid clientId, TeachingMode mode, MachineObjectReference reference);

        /// <summary>
        /// Sets the flag indicating whether the system is operated from the terminal.
        /// </summary>
        bool IsTerminalOperation { set; }

        /// <summary>
        /// Enables the global collision avoidance.
        /// </summary>
        void EnableCollisionAvoidance();

        /// <summary>
        /// Disables the global collision avoidance.
        /// </summary>
        void DisableCollisionAvoidance();

        /// <summary>
        /// Determines, wether the eeprom tool access is granted for
        /// the tool that is attached to the given robot arm.
        /// </summary>
        /// <param name="robotArm">Reference to the robot arm to query.</param>
        bool IsToolEepromAccessEnabled(MachineObjectReference robotArm);

        /// <summary>
        /// Notifies the eeprom access requests observers and enables the tool eeprom acces flags, if all observers
        /// have permitted the request.
        /// </summary>
        /// <param name="robotArm">Reference to the robot arm to query.</param>
        void EnableToolEepromAccess(MachineObjectReference robotArm);

        /// <summary>
        /// Disables the tool eeprom access flag of the robotArm.
        /// </summary>
        /// <param name="robotArm">Reference to the robot arm to query.</param>
        void DisableToolEepromAccess(MachineObjectReference robotArm);
    }
}
