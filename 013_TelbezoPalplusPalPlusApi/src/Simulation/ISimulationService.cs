using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Messaging;
using Telbezo.Palplus.Base.PlugInSystem;
using System;
using System.Collections.Generic;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    /// <summary>
    /// Special service for simulation of objects including injection.
    /// </summary>
    public interface ISimulationService : IService
    {
        /// <summary>
        /// Raised when an activity has been executed.
        /// </summary>
        event EventHandler<ActivityExecutedEventArgs> ActivityExecuted;

        /// <summary>
        /// Emits a signal on a driven digital input or digital output.
        /// </summary>
        /// <param name="objectId">Id of the digital input or digital output.</param>
        /// <param name="signalState">Signal state (1 for on, 0 for off).</param>
        void TestEmitSignal(Guid objectId, bool signalState);

        /// <summary>
        /// Emits an inject signal.
        /// </summary>
        void TestEmitInjectSignal();

        /// <summary>
        /// Emits the actual temperature by using simulated data logging package.
        /// </summary>
        /// <param name="obj">The destination object e.g. temperature sensor, heating element etc.</param>
        /// <param name="temperatureSi">The temperature value.</param>
        void TestEmitActualTemperature(IMachineObjectData obj, double temperatureSi);

        /// <summary>
        /// Emits a data logging package.
        /// </summary>
        /// <param name="data">The package.</param>
        void TestEmitDataLoggingPackage(DataLoggingPacket data);

        /// <summary>
        /// Fires the machine object changed event as if it would for example originate from a PropertyChange command.
        /// Used for example in tests for (Grid)Behavior implementations.
        /// </summary>
        /// <param name="obj">Reference to the object that triggered the event.</param>
        /// <param name="parentOfModifiedMachineObject">Parent of the obj (can be null).</param>
        /// <param name="changeType">The type of the change.</param>
        void TestFireMachineObjectChanged(IMachineObjectData obj, MachineObjectReference parentOfModifiedMachineObject, MachineObjectChangedType changeType);

        /// <summary>
        /// Gets or sets the data logging publisher service.
        /// </summary>
        IDataLoggerPublisher PublisherService { get; set; }

        /// <summary>
        /// Gets or sets the plug-in system that gets access to additionally registered machine object implementations.
        /// </summary>
        IPlugInSystemAccess PlugInSystem { get; set; }

        /// <summary>
        /// Returns all tools including those that are currently mounted.
        /// </summary>
        IEnumerable<IMachineObjectData> CollectAndReturnAllTools();
        
        /// <summary>
        /// Test method that mounts a given tool on head.
        /// </summary>
        void TestMountToolOnHead(IMachineObjectData toolToMount, bool precence);

        /// <summary>
        /// Test method that mounts a given tool on its slot and updates the tip positions of the head's tcp's.
        /// </summary>
        /// <remarks>No validations are made during this method. Use with caution only!</remarks>
        void TestParkTool(IMachineObjectData slot, IMachineObjectData toolToMount, bool precence);

        /// <summary>
        /// Gets or sets whether simulated notification updates are enabled.
        /// </summary>
        bool EnableSimulatedNotificationUpdates { get; set; }

        /// <summary>
        /// Gets whether an abort of the running activity has been requested.
        /// </summary>
        bool RequestActivityAbort { get; }
    }
}
