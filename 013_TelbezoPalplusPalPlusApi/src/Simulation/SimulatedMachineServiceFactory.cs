/*
 * Setup builds one simulated machine-services object, with remote support if requested, and copies
 * the configured options onto it. It then registers that single instance under each machine
 * service interface. The properties must therefore be set before Setup is called.
 */
using Telbezo.Palplus.PalPlusApi.Offline;
using Telbezo.Palplus.PalPlusApi.Remote;
using System;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    public class SimulatedMachineServiceFactory : ServiceFactoryBase
    {
        public bool IncludeRemoteService { get; set; }

        public TimeSpan? ActivityExecutionTime { get; set; }

        public bool EnableSimulatedNotificationUpdates { get; set; }

        public SimulatedMachineServiceFactory()
            : base()
        {
            EnableSimulatedNotificationUpdates = false;
        }

        public SimulatedMachineServiceFactory Setup()
        {
            // The remote variant is chosen only when IncludeRemoteService is true at the time
            // Setup runs.
            var machineServices = IncludeRemoteService ? new SimulatedRemoteMachineServices() : new SimulatedMachineServices();

            if (IncludeRemoteService)
            {
                RegisterService(typeof(IMachineRemoteService), machineServices);
            }

            // A null time leaves the services' own default delay in place.
            if (ActivityExecutionTime.HasValue)
            {
                machineServices.ActivityExecutionSimulationDelayTime = ActivityExecutionTime.Value;
            }

            // Only a true value is copied; false keeps whatever the services default to.
            if (EnableSimulatedNotificationUpdates)
            {
                machineServices.EnableSimulatedNotificationUpdates = EnableSimulatedNotificationUpdates;
            }

            // Every interface resolves to the same object, so state changed through one service is
            // seen through all the others.
            RegisterService(typeof(IMachineDataService), machineServices);
            RegisterService(typeof(IMachineControlService), machineServices);
            RegisterService(typeof(IMachineExecutionService), machineServices);
            RegisterService(typeof(IMachineOfflineService), machineServices);
            RegisterService(typeof(IMachineStatusService), machineServices);
            RegisterService(typeof(IMachineLocalService), machineServices);
            RegisterService(typeof(IMachineMaintenanceService), machineServices);
            RegisterService(typeof(ISimulationService), machineServices);
            RegisterService(typeof(IDataLogsToEventsMediator), machineServices);
            RegisterService(typeof(IMachineMaintenanceService), machineServices);
            // Returns the factory so that setup can be chained after construction.
            return this;
        }
    }
}
