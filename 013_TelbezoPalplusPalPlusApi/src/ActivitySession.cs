/*
 * Wraps one activity session on the machine services. The constructor asks the execution service
 * for a session scope id, and every later call passes that id, with the client id and robot
 * resource where needed, to the execution, data or status service. Activities run asynchronously
 * through matching Begin/End pairs. Close ends the session on the execution service once, and
 * Dispose calls Close, so a using block ends the session.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.ParameterFramework;

namespace Telbezo.Palplus.PalPlusApi
{
    public class ActivitySession : IActivitySession, IDisposable
    {
        private readonly IMachineStatusService statusService;
        private readonly IMachineExecutionService executionService;
        private readonly IMachineDataService dataService;

        /// <summary>
        /// Scope id returned by CreateActivitySession; it identifies this session in the service
        /// calls and is exposed as ScopeId.
        /// </summary>
        private readonly uint sessionScope;
        private readonly string scopeName;
        private readonly Guid clientId;

        private readonly RobotResources resource;

        private bool closed;

        /// <summary>
        /// executionService and dataService must be non-null, but statusService is not checked, so
        /// EmitStatusMessage needs one. Constructing an instance opens a session on the execution
        /// service.
        /// </summary>
        public ActivitySession(IMachineExecutionService executionService, IMachineDataService dataService, IMachineStatusService statusService, Guid clientId, RobotResources resource, string scopeName)
        {
            if (executionService == null) throw new ArgumentNullException("executionService");
            if (dataService == null) throw new ArgumentNullException("dataService");

            this.scopeName = scopeName;
            this.executionService = executionService;
            this.dataService = dataService;
            this.statusService = statusService;
            this.clientId = clientId;
            this.resource = resource;
            
            sessionScope = this.executionService.CreateActivitySession(clientId, scopeName);
        }

        public string ScopeName
        {
            get
            {
                return scopeName;
            }
        }

        public IAsyncResult BeginExecuteActivity(IActivityData activityData, AsyncCallback callback)
        {
            if (activityData == null) throw new ArgumentNullException("activityData");
            // The single activity is wrapped in a one-element array so it goes through the batch
            // call.
            return executionService.BeginExecuteActivities(clientId, resource, new[] { activityData }, sessionScope, callback);
        }

        public IActivityResultData EndExecuteActivity(IAsyncResult result)
        {
            if (result == null) throw new ArgumentNullException("result");
            // Always passes throwOnError as true; returns the first result, or null if the
            // sequence is empty.
            return executionService.EndExecuteActivities(result, true).FirstOrDefault();
        }


        public IActivityResultData EndExecuteActivity(IAsyncResult result, bool throwOnError)
        {
            if (result == null) throw new ArgumentNullException("result");
            return executionService.EndExecuteActivities(result, throwOnError).FirstOrDefault();
        }

        /// <summary>
        /// No null check on activities here, unlike the single-activity form.
        /// </summary>
        public IAsyncResult BeginExecuteActivities(IEnumerable<IActivityData> activities, AsyncCallback callback)
        {
            return executionService.BeginExecuteActivities(clientId, resource, activities, ScopeId, callback);
        }

        public IEnumerable<IActivityResultData> EndExecuteActivities(IAsyncResult result, bool throwOnError)
        {
            return executionService.EndExecuteActivities(result, throwOnError);
        }

        public MachineObjectReference CreateVial(MachineObjectReference target, int index)
        {
            if (target == null) throw new ArgumentNullException("target");
            // Vial indices start at 1; 0 or a negative index throws before the data service is
            // called.
            if (index < 1) throw new ArgumentOutOfRangeException("index", "Must be > 0");

            return dataService.CreateVial(target, index, sessionScope);
        }

        public IMachineObjectData GetVolatileObject(MachineObjectReference machineObjectReference)
        {
            if (machineObjectReference == null) throw new ArgumentNullException("machineObjectReference");
            // Reads only the State fragment of the object, within this session's scope.
            return dataService.GetVolatileObject(machineObjectReference, ParameterFragment.State, sessionScope);
        }

        /// <summary>
        /// The parameterless form aborts every session of this client, not just this one.
        /// </summary>
        public void RequestAbort()
        {
            this.RequestAbort(true);
        }

        /// <summary>
        /// true aborts everything running for the client id; false aborts only this session's
        /// scope.
        /// </summary>
        public void RequestAbort(bool includeAllSessions)
        {
            if (includeAllSessions)
            {
                executionService.AbortActivity(clientId);
            }
            else
            {
                executionService.AbortActivitySession(clientId, sessionScope);
            }
        }
        
        public void EmitStatusMessage(StatusMessage statusMessage)
        {
            this.statusService.EmitStatusMessage(sessionScope, statusMessage);
        }


        public void EmitActivityEvent(ActivityEventData activityEvent)
        {
            this.executionService.EmitActivityEvent(sessionScope, activityEvent);
        }

        public IEnumerable<ActivityEventData> GetActivityEvents()
        {
            return executionService.GetActivityEvents(sessionScope);
        }

        public void SuspendSystemFeatures(SystemFeature systemFeatures)
        {
            this.executionService.SuspendSystemFeatures(ScopeId, systemFeatures);
        }

        public void ResumeSystemFeatures(SystemFeature systemFeatures)
        {
            this.executionService.ResumeSystemFeatures(ScopeId, systemFeatures);
        }

        public uint ScopeId
        {
            get { return sessionScope; }
        }

        /// <summary>
        /// The closed flag means only the first Close, whether called directly or through Dispose,
        /// reaches the execution service; later calls do nothing.
        /// </summary>
        public void Close()
        {
            if (!closed)
            {
                this.executionService.CloseActivitySession(sessionScope);
                closed = true;
            }
        }

        public void Dispose()
        {
            this.Close();
        }
    }
}
