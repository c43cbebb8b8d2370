/*
 * Translates between the SDK's public enums and exceptions and the matching types of the
 * underlying instrument client, server and user-management libraries. PerformAction runs a
 * caller's delegate and turns selected library exceptions into SDK exceptions after logging them.
 * Other exceptions pass through untouched. The GetSdkWrapper extension methods convert library
 * values into SDK values, and the GetAdaptee methods convert the other way. Every conversion lists
 * its accepted members and throws ArgumentOutOfRangeException for anything else, so a member added
 * to either enum must also be added to the matching switch. Some mappings merge several members
 * into one, so converting a value out and back can give a different member.
 */
using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Common.Symbols.Interfaces;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Utilities;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue;
using log4net;
using log4net.Config;
using Mivotor.Torrerix.Common.UserManagement.Core;
using Autofac;
using Mivotor.Torrerix.Instruments.Client;

namespace Brimerel.Torrerix.Sdk.Utilities
{
    /// <summary>
    /// Stateless holder for the conversion helpers; the only field is the logger, so every method
    /// can be called from any thread without setup.
    /// </summary>
    internal static class InstrumentExtensions
    {
        /// <summary>
        /// One logger shared by all calls to PerformAction, named after this class, so wrapped
        /// failures from every caller appear under the same logger name.
        /// </summary>
        private static readonly ILog s_Logger = LogManager.GetLogger(typeof(InstrumentExtensions));

        /// <summary>
        /// Runs the given delegate and returns normally if it does. When it fails with one of the
        /// four caught library exception types, the exception is logged at error level and replaced
        /// by the SDK exception of the same kind. The new exception carries the same message and
        /// keeps the original as its inner exception, so the library stack trace is still
        /// reachable. Any exception type not caught here, including a null delegate's
        /// NullReferenceException, reaches the caller unchanged.
        /// </summary>
        internal static void PerformAction(Action invoker)
        {
            // The catch clauses run in order, and C# rejects a catch for a derived type placed
            // after a catch for its base, so the general UserManagementException clause must stay
            // last.
            try
            {
                // Wrap the underlying exceptions.  CM communication exceptions are not wrapped, as those are always passed back to component code
                invoker();
            }
            // Instrument wrapper needs to be checked first, as it's a sub class of common user management exception
            catch (InstrumentException instrumentExc)
            {
                // Logging happens before the throw so the original exception and its stack are
                // recorded even if the caller later discards the wrapper.
                s_Logger.Error(instrumentExc.Message, instrumentExc);
                // Interfaces.Instruments here resolves against the enclosing Brimerel.Torrerix.Sdk
                // namespace, so this is the SDK's own InstrumentException, not the type that was
                // just caught.
                throw new Interfaces.Instruments.InstrumentException(instrumentExc.Message, instrumentExc);
            }
            catch (MissingPrivilegeException missingPrivilegeExc)
            {
                // A missing privilege is reported as the SDK's MissingPrivilegeException instead
                // of falling through to the general user-management clause below, so callers can
                // catch it on its own.
                s_Logger.Error(missingPrivilegeExc.Message, missingPrivilegeExc);
                throw new Interfaces.UserManagement.MissingPrivilegeException(missingPrivilegeExc.Message, missingPrivilegeExc);
            }
            catch (NotInAnyAccessGroupException notInAnyAccessGroupException)
            {
                // Same pattern for a user who is in no access group: a distinct SDK type, same
                // message, original as inner exception.
                s_Logger.Error(notInAnyAccessGroupException.Message, notInAnyAccessGroupException);
                throw new Interfaces.UserManagement.NotInAnyAccessGroupException(notInAnyAccessGroupException.Message, notInAnyAccessGroupException);
            }
            catch (UserManagementException umException)
            {
                // Catches any remaining user-management exception not matched by the clauses above
                // and rethrows it as the SDK's general UserManagementException.
                s_Logger.Error(umException.Message, umException);
                throw new Interfaces.UserManagement.UserManagementException(umException.Message, umException);
            }
        }

        /// <summary>
        /// Converts the SDK stop option that callers pass in into the client library's stop option.
        /// Example: StopAfterCurrentSamples becomes Normal, and StopWithCoolDown becomes Cooldown.
        /// </summary>
        public static Mivotor.Torrerix.Instruments.Client.StopOption GetAdaptee(this Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue.StopOption stopOption)
        {
            // There is no default branch, so a value that matches no case leaves the switch and
            // reaches the throw below.
            switch (stopOption)
            {
                case Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue.StopOption.StopAfterCurrentSamples:
                    return Mivotor.Torrerix.Instruments.Client.StopOption.Normal;
                case Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue.StopOption.StopImmediately:
                    return Mivotor.Torrerix.Instruments.Client.StopOption.Immediate;
                case Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue.StopOption.StopWithCoolDown:
                    return Mivotor.Torrerix.Instruments.Client.StopOption.Cooldown;
            }

            // Reached for any value not listed above, including an integer cast to the enum that
            // names no member.
            throw new ArgumentOutOfRangeException("stopOption");
        }

        /// <summary>
        /// Converts a server queue item state into the SDK state. Most members keep their name.
        /// Idle is renamed, and Aborting depends on a feature flag. Unlisted values throw.
        /// </summary>
        public static SequenceQueueItemState GetSdkWrapper(this Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState state)
        {
            switch (state)
            {
                case Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Captured:
                    return SequenceQueueItemState.Captured;
                // The server's Idle is reported to SDK callers as Finished; GetAdaptee below maps
                // Finished back to Idle.
                case Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Idle:
                    return SequenceQueueItemState.Finished;
                case Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Locked:
                    return SequenceQueueItemState.Locked;
                case Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Paused:
                    return SequenceQueueItemState.Paused;
                case Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Pending:
                    return SequenceQueueItemState.Pending;
                case Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Preparing:
                    return SequenceQueueItemState.Preparing;
                case Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Processing:
                    return SequenceQueueItemState.Processing;
                case Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Queued:
                    return SequenceQueueItemState.Queued;
                case Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Running:
                    return SequenceQueueItemState.Running;
                case Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Starting:
                    return SequenceQueueItemState.Starting;
                case Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Stopped:
                    return SequenceQueueItemState.Stopped;
                case Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Stopping:
                    return SequenceQueueItemState.Stopping;
                case Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Finishing:
                    return SequenceQueueItemState.Finishing;
                case Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Checking:
                    return SequenceQueueItemState.Checking;
                // Aborting is exposed only when the AbortState feature is enabled. Otherwise it is
                // reported as Stopping. With the feature off, a server Aborting becomes SDK
                // Stopping, and GetAdaptee then turns that into server Stopping, not Aborting.
                case Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Aborting:
                    return CmSdk.IsFeatureEnabled(Feature.AbortState) ? SequenceQueueItemState.Aborting : SequenceQueueItemState.Stopping;
                default: 
                    // Thrown for server states that have no case here, so a new server state must
                    // be added before it can be reported.
                    throw new ArgumentOutOfRangeException("state");
            }
        }

        /// <summary>
        /// Converts an SDK queue item state back into the server state, mirroring GetSdkWrapper
        /// name for name, with Finished going back to Idle.
        /// </summary>
        public static Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState GetAdaptee(this SequenceQueueItemState state)
        {
            switch (state)
            {
                case SequenceQueueItemState.Captured:
                    return Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Captured;
                case SequenceQueueItemState.Finished:
                    // Reverse of the Idle-to-Finished rename in GetSdkWrapper.
                    return Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Idle;
                case SequenceQueueItemState.Locked:
                    return Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Locked;
                case SequenceQueueItemState.Paused:
                    return Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Paused;
                case SequenceQueueItemState.Pending:
                    return Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Pending;
                case SequenceQueueItemState.Preparing:
                    return Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Preparing;
                case SequenceQueueItemState.Processing:
                    return Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Processing;
                case SequenceQueueItemState.Queued:
                    return Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Queued;
                case SequenceQueueItemState.Running:
                    return Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Running;
                case SequenceQueueItemState.Starting:
                    return Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Starting;
                case SequenceQueueItemState.Stopped:
                    return Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Stopped;
                case SequenceQueueItemState.Stopping:
                    return Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Stopping;
                case SequenceQueueItemState.Finishing:
                    return Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Finishing;
                case SequenceQueueItemState.Checking:
                    return Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Checking;
                // Unlike the forward conversion, this case does not check the AbortState feature,
                // so an SDK Aborting value always becomes the server's Aborting.
                case SequenceQueueItemState.Aborting:
                     return Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState.Aborting;

                default: 
                    // Thrown for any SDK value without a case, including undefined integers cast
                    // to the enum.
                    throw new ArgumentOutOfRangeException("state");
            }
        }

        /// <summary>
        /// Converts the client's overall queue state into the SDK queue state. The four members
        /// Completed, Empty, Error and Running map one to one, and every other value throws.
        /// </summary>
        public static Interfaces.Instruments.Queue.SequenceQueueState GetSdkWrapper(this Mivotor.Torrerix.Instruments.Client.SequenceQueueState state)
        {
            switch (state)
            {
                case Mivotor.Torrerix.Instruments.Client.SequenceQueueState.Completed:
                    return Interfaces.Instruments.Queue.SequenceQueueState.Completed;
                case Mivotor.Torrerix.Instruments.Client.SequenceQueueState.Empty:
                    return Interfaces.Instruments.Queue.SequenceQueueState.Empty;
                case Mivotor.Torrerix.Instruments.Client.SequenceQueueState.Error:
                    return Interfaces.Instruments.Queue.SequenceQueueState.Error;
                case Mivotor.Torrerix.Instruments.Client.SequenceQueueState.Running:
                    return Interfaces.Instruments.Queue.SequenceQueueState.Running;
                default:
                    throw new ArgumentOutOfRangeException("state");
            }
        }

        /// <summary>
        /// Converts the server's queue completion operation into the SDK value. Two names differ:
        /// Nothing becomes DoNothing, and StandBy becomes Standby.
        /// </summary>
        public static QueueCompletionOperation GetSdkWrapper(this Mivotor.Torrerix.Instruments.Server.QueueCompletionOperation state)
        {
            switch (state)
            {
                case Mivotor.Torrerix.Instruments.Server.QueueCompletionOperation.Nothing:
                    // Renamed member: the server's Nothing appears to SDK callers as DoNothing.
                    return QueueCompletionOperation.DoNothing;
                case Mivotor.Torrerix.Instruments.Server.QueueCompletionOperation.Shutdown:
                    return QueueCompletionOperation.Shutdown;
                case Mivotor.Torrerix.Instruments.Server.QueueCompletionOperation.StandBy:
                    // Only the capitalisation differs between the server's StandBy and the SDK's
                    // Standby.
                    return QueueCompletionOperation.Standby;
                case Mivotor.Torrerix.Instruments.Server.QueueCompletionOperation.Wakeup:
                    return QueueCompletionOperation.Wakeup;
                default:
                    throw new ArgumentOutOfRangeException("state");
            }
        }

        /// <summary>
        /// Reverse of the conversion above: DoNothing goes back to Nothing and Standby back to
        /// StandBy, so these four members survive a round trip unchanged.
        /// </summary>
        public static Mivotor.Torrerix.Instruments.Server.QueueCompletionOperation GetAdaptee(this Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue.QueueCompletionOperation state)
        {
            switch (state)
            {
                case Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue.QueueCompletionOperation.DoNothing:
                    return Mivotor.Torrerix.Instruments.Server.QueueCompletionOperation.Nothing;
                case Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue.QueueCompletionOperation.Shutdown:
                    return Mivotor.Torrerix.Instruments.Server.QueueCompletionOperation.Shutdown;
                case Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue.QueueCompletionOperation.Standby:
                    return Mivotor.Torrerix.Instruments.Server.QueueCompletionOperation.StandBy;
                case Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue.QueueCompletionOperation.Wakeup:
                    return Mivotor.Torrerix.Instruments.Server.QueueCompletionOperation.Wakeup;
                default:
                    throw new ArgumentOutOfRangeException("state");
            }
        }

        /// <summary>
        /// Converts the client's ready-check state into the SDK state. Failed, None, Ok and Pending
        /// map one to one, and anything else throws.
        /// </summary>
        public static Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue.ReadyCheckState GetSdkWrapper(this Mivotor.Torrerix.Instruments.Client.ReadyCheckState state)
        {
            switch (state)
            {
                case Mivotor.Torrerix.Instruments.Client.ReadyCheckState.Failed:
                    return Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue.ReadyCheckState.Failed;
                case Mivotor.Torrerix.Instruments.Client.ReadyCheckState.None:
                    return Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue.ReadyCheckState.None;
                case Mivotor.Torrerix.Instruments.Client.ReadyCheckState.Ok:
                    return Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue.ReadyCheckState.Ok;
                case Mivotor.Torrerix.Instruments.Client.ReadyCheckState.Pending:
                    return Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue.ReadyCheckState.Pending;
                default:
                    throw new ArgumentOutOfRangeException("state");
            }
        }

        /// <summary>
        /// Converts the operation chosen after a ready check from client to SDK form. Continue,
        /// Fail and Retry map one to one, and any other value throws with the parameter name
        /// operation.
        /// </summary>
        public static Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue.ReadyCheckOperation GetSdkWrapper(this Mivotor.Torrerix.Instruments.Client.ReadyCheckOperation operation)
        {
            switch (operation)
            {
                case Mivotor.Torrerix.Instruments.Client.ReadyCheckOperation.Continue:
                    return Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue.ReadyCheckOperation.Continue;
                case Mivotor.Torrerix.Instruments.Client.ReadyCheckOperation.Fail:
                    return Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue.ReadyCheckOperation.Fail;
                case Mivotor.Torrerix.Instruments.Client.ReadyCheckOperation.Retry:
                    return Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue.ReadyCheckOperation.Retry;
                default:
                    throw new ArgumentOutOfRangeException("operation");
            }
        }

        /// <summary>
        /// Converts the client's instrument run state into the SDK run state. Every listed member
        /// maps to the member of the same name, except the three preparation-like states grouped
        /// below. Any unlisted state throws.
        /// </summary>
        public static Interfaces.Instruments.InstrumentRunState GetSdkWrapper(this Mivotor.Torrerix.Instruments.Client.InstrumentRunState runState)
        {
            switch (runState)
            {
                case Mivotor.Torrerix.Instruments.Client.InstrumentRunState.NotReady:
                    return Interfaces.Instruments.InstrumentRunState.NotReady;
                // Cooldown, PendingCooldown and Warmup all collapse into Preparing, so SDK callers
                // cannot tell these three apart from the returned value.
                case Mivotor.Torrerix.Instruments.Client.InstrumentRunState.Cooldown:
                case Mivotor.Torrerix.Instruments.Client.InstrumentRunState.PendingCooldown:
                case Mivotor.Torrerix.Instruments.Client.InstrumentRunState.Warmup:
                    return Interfaces.Instruments.InstrumentRunState.Preparing;
                case Mivotor.Torrerix.Instruments.Client.InstrumentRunState.Ready:
                    return Interfaces.Instruments.InstrumentRunState.Ready;
                case Mivotor.Torrerix.Instruments.Client.InstrumentRunState.Running:
                    return Interfaces.Instruments.InstrumentRunState.Running;
                case Mivotor.Torrerix.Instruments.Client.InstrumentRunState.Processing:
                    return Interfaces.Instruments.InstrumentRunState.Processing;
                case Mivotor.Torrerix.Instruments.Client.InstrumentRunState.Idle:
                    return Interfaces.Instruments.InstrumentRunState.Idle;
                case Mivotor.Torrerix.Instruments.Client.InstrumentRunState.Error:
                    return Interfaces.Instruments.InstrumentRunState.Error;
                case Mivotor.Torrerix.Instruments.Client.InstrumentRunState.Pending:
                    return Interfaces.Instruments.InstrumentRunState.Pending;
                case Mivotor.Torrerix.Instruments.Client.InstrumentRunState.Acquisition:
                    return Interfaces.Instruments.InstrumentRunState.Acquisition;
                case Mivotor.Torrerix.Instruments.Client.InstrumentRunState.Holding:
                    return Interfaces.Instruments.InstrumentRunState.Holding;
                // Thrown for any client run state not listed, so a new client state surfaces as an
                // exception instead of a guessed SDK value.
                default: throw new ArgumentOutOfRangeException("runState");
            }
        }

        /// <summary>
        /// Converts the client's progress value into the SDK progress value. Completed, Cooling,
        /// NotStarted and Running map one to one, and others throw.
        /// </summary>
        public static Interfaces.Instruments.Progress GetSdkWrapper(this Mivotor.Torrerix.Instruments.Client.Progress progress)
        {
            switch (progress)
            {
                case Mivotor.Torrerix.Instruments.Client.Progress.Completed:
                    return Interfaces.Instruments.Progress.Completed;
                case Mivotor.Torrerix.Instruments.Client.Progress.Cooling:
                    return Interfaces.Instruments.Progress.Cooling;
                case Mivotor.Torrerix.Instruments.Client.Progress.NotStarted:
                    return Interfaces.Instruments.Progress.NotStarted;
                case Mivotor.Torrerix.Instruments.Client.Progress.Running:
                    return Interfaces.Instruments.Progress.Running;
                default:
                    throw new ArgumentOutOfRangeException("progress");
            }
        }

        /// <summary>
        /// Converts the client's method check option to the SDK option. Only CheckChanged and Force
        /// are accepted.
        /// </summary>
        public static Interfaces.Instruments.MethodCheckOption GetSdkWrapper(this Mivotor.Torrerix.Instruments.Client.MethodCheckOption checkOption)
        {
            switch (checkOption)
            {
                case Mivotor.Torrerix.Instruments.Client.MethodCheckOption.CheckChanged:
                    return Interfaces.Instruments.MethodCheckOption.CheckChanged;
                case Mivotor.Torrerix.Instruments.Client.MethodCheckOption.Force:
                    return Interfaces.Instruments.MethodCheckOption.Force;
                default:
                    throw new ArgumentOutOfRangeException("checkOption");
            }
        }

        /// <summary>
        /// Reverse of the conversion above, turning the SDK method check option back into the
        /// client option, with the same two members accepted.
        /// </summary>
        public static Mivotor.Torrerix.Instruments.Client.MethodCheckOption GetAdaptee(this Interfaces.Instruments.MethodCheckOption checkOption)
        {
            switch (checkOption)
            {
                case Interfaces.Instruments.MethodCheckOption.CheckChanged:
                    return Mivotor.Torrerix.Instruments.Client.MethodCheckOption.CheckChanged;
                case Interfaces.Instruments.MethodCheckOption.Force:
                    return Mivotor.Torrerix.Instruments.Client.MethodCheckOption.Force;
                default:
                    throw new ArgumentOutOfRangeException("checkOption");
            }
        }

        /// <summary>
        /// Converts an audit trail message category from the instrument server interfaces into the
        /// SDK category of the same name. Each case maps one member to the member of the same name;
        /// none are merged. Any category not listed throws ArgumentOutOfRangeException naming the
        /// category parameter.
        /// </summary>
        public static Interfaces.Instruments.AuditTrailMessageCategory GetSdkWrapper(this Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory category)
        {
            switch (category)
            {
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Standard:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Standard;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Acquisition:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Acquisition;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Preparing:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Preparing;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.StartStop:
                    return Interfaces.Instruments.AuditTrailMessageCategory.StartStop;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Remote:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Remote;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Sequence:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Sequence;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.UserInteraction:
                    return Interfaces.Instruments.AuditTrailMessageCategory.UserInteraction;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Error:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Error;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Defaults:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Defaults;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Diagnostic:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Diagnostic;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Relays:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Relays;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Heartbeat:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Heartbeat;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Pressure:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Pressure;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Status:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Status;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Leak:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Leak;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Mode:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Mode;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.ValveHome:
                    return Interfaces.Instruments.AuditTrailMessageCategory.ValveHome;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.ValvePositionChange:
                    return Interfaces.Instruments.AuditTrailMessageCategory.ValvePositionChange;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Rate:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Rate;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.PumpFlushing:
                    return Interfaces.Instruments.AuditTrailMessageCategory.PumpFlushing;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Position:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Position;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Center:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Center;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Brightness:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Brightness;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Autoignite:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Autoignite;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.FlameOn:
                    return Interfaces.Instruments.AuditTrailMessageCategory.FlameOn;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.FlameOff:
                    return Interfaces.Instruments.AuditTrailMessageCategory.FlameOff;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Heatercontrol:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Heatercontrol;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Voltage:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Voltage;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Inlet:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Inlet;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.CapillaryPosition:
                    return Interfaces.Instruments.AuditTrailMessageCategory.CapillaryPosition;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.AutomaticConditioning:
                    return Interfaces.Instruments.AuditTrailMessageCategory.AutomaticConditioning;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.ConductivityReading:
                    return Interfaces.Instruments.AuditTrailMessageCategory.ConductivityReading;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Theta:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Theta;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Scale:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Scale;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.CellTemperature:
                    return Interfaces.Instruments.AuditTrailMessageCategory.CellTemperature;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.CellCurrent:
                    return Interfaces.Instruments.AuditTrailMessageCategory.CellCurrent;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.CellPressure:
                    return Interfaces.Instruments.AuditTrailMessageCategory.CellPressure;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.SmartStartupAndShutdown:
                    return Interfaces.Instruments.AuditTrailMessageCategory.SmartStartupAndShutdown;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Lamp:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Lamp;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Temperature:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Temperature;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Flow:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Flow;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Wavelength:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Wavelength;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Injection:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Injection;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Suppressor:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Suppressor;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.Maintenance:
                    return Interfaces.Instruments.AuditTrailMessageCategory.Maintenance;
                // The two remote-control categories, RemoteDisable and RemotePause, are kept
                // separate from the general Remote category above.
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.RemoteDisable: 
                    return Interfaces.Instruments.AuditTrailMessageCategory.RemoteDisable;
                case Mivotor.InstrumentServerInterfaces.AuditTrailMessageCategory.RemotePause:
                    return Interfaces.Instruments.AuditTrailMessageCategory.RemotePause;
                default:
                    // Thrown for any category without a case, so a category added to the server
                    // interface must be added here before messages using it can be converted.
                    throw new ArgumentOutOfRangeException("category");
            }
        }

        /// <summary>
        /// Converts the library audit level into the SDK audit level. Several library levels are
        /// merged: Fatal, Error and Severe all become Error, and Alert and Warn both become Warn.
        /// The remaining levels map by name.
        /// </summary>
        internal static Interfaces.Instruments.AuditLevel GetSdkWrapper(this AuditLevel auditLevel)
        {
            switch (auditLevel)
            {
                case AuditLevel.Disabled:
                    return Interfaces.Instruments.AuditLevel.Disabled;
                // Three library severities share one SDK level. Because GetAdaptee turns SDK Error
                // back into library Error, a library Fatal or Severe comes back as Error after a
                // round trip.
                case AuditLevel.Fatal:
                case AuditLevel.Error:
                case AuditLevel.Severe:
                    return Interfaces.Instruments.AuditLevel.Error;
                // Alert merges into Warn here, and a round trip through GetAdaptee returns Warn,
                // not Alert.
                case AuditLevel.Alert:
                case AuditLevel.Warn:
                    return Interfaces.Instruments.AuditLevel.Warn;
                case AuditLevel.Info:
                    return Interfaces.Instruments.AuditLevel.Info;
                case AuditLevel.Debug:
                    return Interfaces.Instruments.AuditLevel.Debug;
                case AuditLevel.Trace:
                    return Interfaces.Instruments.AuditLevel.Trace;
                case AuditLevel.Verbose:
                    return Interfaces.Instruments.AuditLevel.Verbose;
                case AuditLevel.Finest:
                    return Interfaces.Instruments.AuditLevel.Finest;
                case AuditLevel.All:
                    return Interfaces.Instruments.AuditLevel.All;
              
            }
            // Reached only when no case returned, which means the value is not one of the levels
            // listed.
            throw new ArgumentOutOfRangeException("auditLevel");
        }

        /// <summary>
        /// Converts the SDK audit level into the library audit level. Each SDK level maps to the
        /// library level of the same name, so none of the library's Fatal, Severe or Alert levels
        /// is ever produced.
        /// </summary>
        internal static AuditLevel GetAdaptee(this Interfaces.Instruments.AuditLevel auditLevel)
        {
            switch (auditLevel)
            {
                case Interfaces.Instruments.AuditLevel.Disabled:
                    return AuditLevel.Disabled;
                case Interfaces.Instruments.AuditLevel.Error:
                    return AuditLevel.Error;
                case Interfaces.Instruments.AuditLevel.Warn:
                    return AuditLevel.Warn;
                case Interfaces.Instruments.AuditLevel.Info:
                    return AuditLevel.Info;
                case Interfaces.Instruments.AuditLevel.Debug:
                    return AuditLevel.Debug;
                case Interfaces.Instruments.AuditLevel.Trace:
                    return AuditLevel.Trace;
                case Interfaces.Instruments.AuditLevel.Verbose:
                    return AuditLevel.Verbose;
                case Interfaces.Instruments.AuditLevel.Finest:
                    return AuditLevel.Finest;
                case Interfaces.Instruments.AuditLevel.All:
                    return AuditLevel.All;
             
                default:
                    // Unlike the other conversions in this class, this throw also records the
                    // rejected value in the exception. Passing null for the message leaves the
                    // framework's default message in place.
                    throw new ArgumentOutOfRangeException("auditLevel", auditLevel, null);
            }
        }
    }
}
