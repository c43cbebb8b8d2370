using System;
using System.Collections.Generic;

using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Base.ParameterFramework;
using Telbezo.Palplus.Base.Mathematics;
using Telbezo.Palplus.Base.Units;

namespace Telbezo.Palplus.PalPlusApi
{
    
    /// <summary>
    /// Runs activities on the robot within one activity scope. Disposing the session ends it.
    /// </summary>
    public interface IActivitySession : IDisposable
    {
        /// <summary>
        /// Asynchronous begin/end pair. Each Begin result has to be passed to the matching End
        /// method to get the results back.
        /// </summary>
        System.IAsyncResult BeginExecuteActivities(IEnumerable<IActivityData> activities, AsyncCallback callback);
        /// <summary>
        /// throwOnError chooses between getting failed results back, with HasFailed set, and having
        /// an exception raised for them.
        /// </summary>
        IEnumerable<IActivityResultData> EndExecuteActivities(IAsyncResult result, bool throwOnError);
        IAsyncResult BeginExecuteActivity(IActivityData activity, AsyncCallback callback);
        /// <summary>
        /// An overload without throwOnError. Its error behaviour is set by the implementation.
        /// </summary>
        IActivityResultData EndExecuteActivity(IAsyncResult result);
        IActivityResultData EndExecuteActivity(IAsyncResult result, bool throwOnError);

        /// <summary>
        /// Gets the vial object reference, relative to the machine object, which can be
        /// referenced by the given machine object reference.
        /// </summary>
        /// <param name="target">Reference of the machine object in order to reference the vial.</param>
        /// <param name="index">The index of the vial at the operation end or the tube at the meter side seen from the machine object.</param>
        /// <returns>The machine object reference, which references the given vial from the given machine object.</returns>
        MachineObjectReference CreateVial(MachineObjectReference target, Int32 index);

        /// <summary>
        /// Gets an instance of a volatile machine object data template.
        /// </summary>
        /// <param name="machineObjectReference">Unique reference of the machine object to retrieve.</param>
        /// <returns>Machine object data object.</returns>
        IMachineObjectData GetVolatileObject(MachineObjectReference machineObjectReference);

        #region Activity Session controlling

        /// <summary>
        /// request the session to abort execution of further activities and system internal wait-commands
        /// </summary>
        void RequestAbort();

        /// <summary>
        /// request the session to abort execution of further activities and system internal wait-commands
        /// further state whether to abort all running activity sessions or only those opened by the calling client
        /// </summary>
        void RequestAbort(bool includeAllSessions);

        #endregion

        /// <summary>
        /// Adds the given status message to an internal message que.
        /// </summary>
        /// <param name="statusMessage">Status message to add.</param>
        void EmitStatusMessage(StatusMessage statusMessage);

        /// <summary>
        /// Adds a new ActivityEventData instance to an internal activity event list.
        /// </summary>
        void EmitActivityEvent(ActivityEventData activityEvent);
        /// <summary>
        /// Returns the events collected by EmitActivityEvent in this session.
        /// </summary>
        IEnumerable<ActivityEventData> GetActivityEvents();

        /// <summary>
        /// disables the System-Features specified by 'systemFeatures'
        /// </summary>
        /// <param name="systemFeatures">flags-enum specifying the System-Features to be disabled</param>
        void SuspendSystemFeatures(SystemFeature systemFeatures);
        
        /// <summary>
        /// enables the System-Features specified by 'systemFeatures'
        /// </summary>
        /// <param name="systemFeatures">flags-enum specifying the System-Features to be enabled</param>
        void ResumeSystemFeatures(SystemFeature systemFeatures);

        #region Properites

        /// <summary>
        /// Gets the name of the activity scope. (One of "Maintenance", "Process" or "Internal")
        /// </summary>
        string ScopeName { get; }

        /// <summary>
        /// Gets the ID of the activity scope.
        /// </summary>
        uint ScopeId { get; }

        #endregion
    }
}
