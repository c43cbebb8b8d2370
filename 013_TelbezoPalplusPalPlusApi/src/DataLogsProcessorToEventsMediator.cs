/*
 * Turns data-log packets pushed by the machine status service into events raised through
 * MachineObjectChangedDataLogReceive. Subscribe registers three local endpoints (temperatures,
 * states, signals), each routing its packets to HandleSubscriptionDataUpdate together with its
 * topic, and then lets the ToolSystemManager load its tool holders. Each packet is processed in a
 * task. Packets whose object is a tool controller or park slot known to the ToolSystemManager are
 * handled there. All other packets update a machine object that is fetched once from the data
 * service and then kept in a cache keyed by object ID. Unsubscribe removes the subscriptions and
 * forgets their IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.ParameterFramework;
using Telbezo.Palplus.Base.Units;
using NLog;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Subscript to log server messages and converts them to EventArgs
    /// </summary>
    internal class DataLogsProcessorToEventsMediator : IDataLogsToEventsMediator, IService
    {
        private static readonly Logger logger = LogManager.GetLogger(typeof(DataLogsProcessorToEventsMediator).FullName);

        /// <summary>
        /// Stores the services. The ToolSystemManager shares the same data service but stays empty
        /// until Subscribe calls its Init.
        /// </summary>
        internal DataLogsProcessorToEventsMediator(Guid clientId, IMachineStatusService statusService,IMachineDataService dataService)
        {
            ClientId = clientId;
            _statusService = statusService;
            _dataService = dataService;
            _toolSystemManager = new ToolSystemManager(_dataService);
        }

        internal Guid ClientId 
        { get; private set; }

        private readonly IMachineStatusService _statusService;
        private readonly IMachineDataService _dataService;

        /// <summary>
        /// Holds the IDs that AddDataLoggingSubscription returned, in the order temperatures,
        /// states, signals. It is null before Subscribe and after Unsubscribe.
        /// </summary>
        private int[] _subscriptionIds;

        /// <summary>
        /// The data from data log subscription will be added and updated here only
        /// </summary>
        private readonly Dictionary<Guid, IMachineObjectData> _updateableObject = new Dictionary<Guid, IMachineObjectData>();

        private readonly ToolSystemManager _toolSystemManager;
     
              

        #region IDataLogsToEventsMediator Members

        /// <summary>
        /// All three subscriptions are attempted even if an earlier one fails. The tool system is
        /// initialised only after they are registered.
        /// </summary>
        public void Subscribe()
        {
            _subscriptionIds = new int[3];
            // Subscribe temperatures
            // SubscriptionTopics.Temperature subscr with no filtering
            StatusSubscriptionData statusData = new StatusSubscriptionData(
                DataLoggerEndpoint.CreateLocal(o => HandleSubscriptionDataUpdate(o, SubscriptionTopics.Temperatures), true)
                ,SubscriptionTopics.Temperatures);

            _subscriptionIds[0] = _statusService.AddDataLoggingSubscription(ClientId, statusData);
            // An ID below 1 counts as a failed subscription. It is logged, but it is still stored
            // in the array that Unsubscribe walks.
            if (_subscriptionIds[0] < 1) logger.Error("Cannot Subscribe to Temperatures Data Logging Subscription!");

            // Subscribe States
            // SubscriptionTopics.States SubScr Filter for Robot only
            // Robot Filter is hard coded in services

            StatusSubscriptionData statusData_1 = new StatusSubscriptionData(
                DataLoggerEndpoint.CreateLocal(o => HandleSubscriptionDataUpdate(o, SubscriptionTopics.States),false)
                , SubscriptionTopics.States);

            _subscriptionIds[1] = _statusService.AddDataLoggingSubscription(ClientId, statusData_1);
            if (_subscriptionIds[1] < 1) logger.Error("Cannot Subscribe to States Data Logging Subscription!");

            // Subscribe Signals
            // SubscriptionTopics.Signals SubScr
            StatusSubscriptionData statusData_2 = new StatusSubscriptionData(
                DataLoggerEndpoint.CreateLocal(o => HandleSubscriptionDataUpdate(o, SubscriptionTopics.Signals),false)
                , SubscriptionTopics.Signals);

            _subscriptionIds[2] = _statusService.AddDataLoggingSubscription(ClientId, statusData_2);
            if (_subscriptionIds[2] < 1) logger.Error("Cannot Subscribe to Signales Data Logging Subscription!");

            // act on data log packets
            _toolSystemManager.Init();
        }

        /// <summary>
        /// Writes one packet value into a machine object and returns the value stored, or null if
        /// anything failed. For a parameter with a unit, the packet data is taken as an SI double
        /// and converted to that unit before being stored as a Quantity. For example, 0.25 with a
        /// unit whose ConvertFromSI scales by 1000 becomes a Quantity of 250. The mediator passes
        /// ToolHandlingTypes.None. ToolSystemManager.Process passes the entry's handling mode and
        /// expects a bool back.
        /// </summary>
        internal static object UpdateAndGetValue(IMachineObjectData mobjToUpdate, DataLoggingPacket packet,
            ToolHandlingTypes toolHandlingMode)
        {
            string parameterName = packet.ParameterName;
            try
            {
                #region Update DataLog values in air cached working objects
                IParameterDescription parameterDescription = mobjToUpdate.DescriptionContainer.GetParameterDescription(parameterName);
                if (parameterDescription.HasUnit)
                {
                    // Unboxing requires Data to be a boxed double. Otherwise an
                    // InvalidCastException reaches the outer catch and the method returns null.
                    double? dataValue = (double) packet.Data;
                    Quantity qData = new Quantity(parameterDescription.Unit.ConvertFromSI(dataValue.Value), parameterDescription.Unit);
                    mobjToUpdate.SetQuantity(parameterName, qData);
                    return qData;
                }

                object data = packet.Data;

                try
                {
                    //if any old style tool state than convert to handler
                    if (toolHandlingMode != ToolHandlingTypes.None && packet.DataType == DataLoggingType.ToolState)
                    {
                        // Requires the data to be a boxed int. Only Carry maps to true, so every
                        // other tool state is reported as "no tool present".
                        data = (int) data == (int) ToolStates.Carry; //if carry than tool is present                
                    }

                    mobjToUpdate.SetValue(parameterName, data);
                    return data;
                }
                catch (Exception ex)
                {
                    // A rejected value is logged as an error, and the null return suppresses any
                    // event for this packet.
                    logger.Error("Cannot set parameter value [{0}] [{1}]! {2}", packet.ParameterName, data, ex.Message);
                    return null;
                }

                #endregion
            }
            catch (Exception e)
            {
                // Failures in the description lookup or the unit conversion are logged only at
                // debug level and yield null.
                logger.DebugException("HandleSubscriptionDataUpdate: " + e.Message + " Param:" + packet.ParameterName + " =" + packet.Data, e);
            }
            return null;
        }

        /// <summary>
        /// Returns at once when no handler is attached, so such packets are dropped and the cache
        /// is not filled. Otherwise the work is deferred to a task started via the project's
        /// Task.Factory, and the event is raised from inside that task.
        /// </summary>
        private void HandleSubscriptionDataUpdate(object data, SubscriptionTopics topic)
        {
            if (MachineObjectChangedDataLogReceive == null)
            {
                return;
            }
            // The cast runs before the task starts, so a payload that is not a DataLoggingPacket
            // throws in the endpoint callback itself.
            DataLoggingPacket packet = (DataLoggingPacket)data;

            Telbezo.Palplus.PalPlusApi.Task.Task.Factory.StartNew(() =>
            {
                logger.Debug("Start HandleSubscriptionDataUpdate "+packet);

                // look in tool;state entries first
                lock (_toolSystemManager)
                {
                    // Tool entries are checked first under the manager's lock, because Process
                    // changes the current and previous tool kept in an entry. An object found here
                    // never goes through the cache below.
                    ToolSystemEntry toolEntry = _toolSystemManager.GetEntry(packet.ObjectId);
                    if (toolEntry != null)
                    {
                        logger.Debug("Got ToolEntry "+toolEntry);

                        DataLogToolHandlingMachineObjectEventArgs toolArgs =
                            _toolSystemManager.Process(toolEntry, packet);
                        // A null result from Process means the value could not be set or the tool
                        // state did not change, so no event is raised.
                        if (toolArgs == null)
                        {
                            return;
                        }
                        logger.Debug("Notify observers of MachineObjectChangedDataLogReceive with :" + toolEntry.ControllerOrSlot);
                        MachineObjectChangedDataLogReceive(this, toolArgs);
                        return;
                    }
                }

                //try find in cache
                IMachineObjectData mobjToUpdate;
                // The cache is guarded by a lock, as tasks run in parallel.
                lock (_updateableObject)
                {
                    // On a miss the object is fetched inside the lock, and even a null result is
                    // cached. An unknown ID is therefore asked for only once, and from then on
                    // each of its packets logs the error below.
                    if (!_updateableObject.TryGetValue(packet.ObjectId, out mobjToUpdate))
                    {
                        // get all objects which are listen for updates in data service to get valid
                        mobjToUpdate = _dataService.GetMachineObject(packet.ObjectId, ParameterFragment.ClientData);
                        _updateableObject[packet.ObjectId] = mobjToUpdate;
                    }
                }

                if (mobjToUpdate == null)
                {
                    logger.Error("Unknown MachineObject: Id={0} Param={1} Data={2}", packet.ObjectId, packet.ParameterName, packet.Data);
                    return;
                }

                logger.Debug("Got MachineObject: Id={0} Param={1} Data={2} MachineObject={3}", packet.ObjectId, packet.ParameterName, packet.Data, mobjToUpdate);

                // notify parameterValueChanged
                string parameterName = packet.ParameterName;
                // None means tool-state packets for objects that are not tool holders are stored
                // as their raw value.
                object value = UpdateAndGetValue(mobjToUpdate, packet, ToolHandlingTypes.None);
                if (value == null) return;
                // The topic comes from the subscription that delivered the packet, not from the
                // packet itself.
                DataLogMachineObjectEventArgs args = new DataLogMachineObjectEventArgs(mobjToUpdate, topic, parameterName) {Value = value};

                // notify event handlers
                logger.Debug("Notify observers of MachineObjectChangedDataLogReceive with :" + mobjToUpdate);
                // notify parameterValueChanged
                MachineObjectChangedDataLogReceive(this, args);
            });
        }

        /// <summary>
        /// Does nothing if Subscribe was never called or Unsubscribe already ran. Removal stops at
        /// the first communication, IO or timeout failure, and the remaining IDs are not tried. Any
        /// other exception type propagates before the IDs are cleared.
        /// </summary>
        public void Unsubscribe()
        {
            if (_subscriptionIds != null)
            {
                Exception exception = null;
                foreach (int dataSubscriptionId in _subscriptionIds)
                {
                    // Only negative IDs are skipped.
                    if (dataSubscriptionId >= 0)
                    {
                        try
                        {
                            // Just a  nice, but not important cleanup:
                            _statusService.RemoveDataLoggingSubscription(dataSubscriptionId);
                        }
                        catch (CommunicationException exc)
                        {
                            exception = exc;
                        }
                        catch (System.IO.IOException exc)
                        {
                            exception = exc;
                        }
                        catch (TimeoutException exc)
                        {
                            exception = exc;
                        }

                        if (exception != null)
                        {
                            logger.ErrorException("Unable to remove subscriptions.", exception);
                            break;
                        }
                    }
                }

                // Clearing the array makes a second call a no-op.
                _subscriptionIds = null;
            }
        }

        /// <summary>
        /// Raised from the processing task. Tool holder changes arrive as
        /// DataLogToolHandlingMachineObjectEventArgs, and all other updates as plain
        /// DataLogMachineObjectEventArgs.
        /// </summary>
        public event EventHandler<DataLogMachineObjectEventArgs> MachineObjectChangedDataLogReceive;

        #endregion
    }
}
