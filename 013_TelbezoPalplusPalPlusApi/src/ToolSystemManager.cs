/*
 * Tracks tool holders (tool controllers of left and right robot arms, and park slots) and turns
 * their data-log packets into tool-handling event args. Init fills a map from each holder's object
 * ID to a ToolSystemEntry, with the holder's first child as its current tool. The mediator calls
 * GetEntry with each packet's object ID and passes matches to Process. Process writes the value,
 * lets the entry update its current and previous tool, and builds args saying whether a tool is
 * present and whether a released tool is still held anywhere. The map has no lock of its own; the
 * mediator locks this manager around GetEntry and Process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.ParameterFramework;
using NLog;

namespace Telbezo.Palplus.PalPlusApi
{
    internal class ToolSystemManager
    {
        private static readonly Logger logger = LogManager.GetLogger(typeof(ToolSystemManager).FullName);
        private readonly IMachineDataService _dataService;

        /// <summary>
        /// Keyed by the object ID of the controller or park slot, which is the ObjectId carried by
        /// that holder's packets.
        /// </summary>
        private readonly Dictionary<Guid, ToolSystemEntry> _toolParentEntries = new Dictionary<Guid, ToolSystemEntry>();

        public ToolSystemManager(IMachineDataService dataService)
        {
            _dataService = dataService;
        }

        private void AddToolEntry(MachineObjectReference controler)
        {
            IMachineObjectData contMachineObj = _dataService.GetMachineObject(controler.ObjectId, ParameterFragment.ClientData);
            AddToolEntry(contMachineObj);
        }
        private void AddToolEntry(IMachineObjectData contObj)
        {
            // Assigning through the indexer replaces any entry already kept for the same ID
            // instead of throwing.
            ToolSystemEntry newEntry = _toolParentEntries[contObj.ObjectId] = new ToolSystemEntry(_dataService, contObj);
            // get current tool
            MachineObjectReference toolRef = contObj.Children.FirstOrDefault();
            // The holder's first child is taken as the tool it holds. With no children,
            // CurrentTool is left as the new entry set it.
            if (toolRef != null)
            {
                IMachineObjectData tool = _dataService.GetMachineObject(toolRef.ObjectId, ParameterFragment.ClientData);
                newEntry.CurrentTool = tool;
            }
        }

        internal ToolSystemEntry GetEntry(Guid objecGuid)
        {
            ToolSystemEntry result;
            _toolParentEntries.TryGetValue(objecGuid, out result);
            return result;
        }

        /// <summary>
        /// Calling this again replaces every entry with a fresh one, losing the previous-tool state
        /// kept so far.
        /// </summary>
        internal void Init()
        {
            // for robot arms
            var robotsObjs = _dataService.GetMachineObjects(MachineObjectReference.FromCapability("IRobotArm"),
                ParameterFragment.ClientData, true);

            foreach (IMachineObjectData robotObj in robotsObjs)
            {
                // check name left or right tool controller
                string name = robotObj.Name.ToUpper();
                // The name is matched case-insensitively, and arms named without LEFT or RIGHT get
                // no entry. The ToolControlRsi search comes first because "ToolControl" is also a
                // substring of it.
                if (name.Contains("LEFT") || name.Contains("RIGHT"))
                {
                    //choose ToolControlRsi, else ToolControl, else AdapterControl
                    MachineObjectReference controller = 
                        robotObj.Children.FirstOrDefault(f => f.DescriptionName.Contains("ToolControlRsi")) ??
                        robotObj.Children.FirstOrDefault(f => f.DescriptionName.Contains("ToolControl")) ??
                        robotObj.Children.FirstOrDefault(f => f.DescriptionName.Contains("AdapterControl"));

                    // An arm with none of the three controller children is not tracked.
                    if (controller != null)
                    {
                        AddToolEntry(controller);
                    }
                }
            }

            // for parkslots
            var parkSlotsObjs = _dataService.GetMachineObjects(MachineObjectReference.FromCapability("IParkSlot"),
                ParameterFragment.ClientData, true);

            foreach (IMachineObjectData slotObj in parkSlotsObjs)
            {
                if(slotObj!=null)
                    AddToolEntry(slotObj);
            }
        }

        /// <summary>
        /// Convert data log packet to event args if valid tool parameter change else null
        /// Moreover Updates current previous tools in entry and description tool handling busy & tool
        /// </summary>
        internal DataLogToolHandlingMachineObjectEventArgs Process(ToolSystemEntry toolEntry, DataLoggingPacket packet)
        {
            // Passing the entry's handling mode makes a ToolState packet come back as a bool (true
            // only for Carry).
            object value = DataLogsProcessorToEventsMediator.UpdateAndGetValue(toolEntry.ControllerOrSlot, packet, toolEntry.ToolHandling);
            if (value == null)
            {
                return null;
            }

            bool toolParameterUpdated = (bool) value;

            try
            {
                // Update returns false when the tool state did not change, so no event is built.
                bool updatedState = toolEntry.Update(toolParameterUpdated);
                // no state update no relevant change in tool(handler) busy parameter
                // so we don't need to create an event args
                if (!updatedState)
                {
                    return null;
                }
            }
            catch (Exception exception)
            {
                logger.DebugException("HandleSubscriptionDataUpdate: toolEntry.Update " + exception.Message + " Param:" + packet.ParameterName + " =" + packet.Data, exception);
                return null;
            }

            //create event args
            IMachineObjectData tool = null;
            DataLogToolHandlingMachineObjectEventArgs args;
            // True means a tool is now present, so the event reports the entry's current tool as
            // updated.
            if (toolParameterUpdated) //get or insert is true
            {
                tool = toolEntry.CurrentTool;
                args = new DataLogToolHandlingMachineObjectEventArgs(MachineObjectChangedType.Updated,
                    toolEntry.ControllerOrSlot, packet.Topic, packet.ParameterName) {Value = value, ToolHandling = toolEntry.ToolHandling};
            }
            else
            {
                // False means the previous tool left this holder. If a holder of the other kind
                // now holds it (for example, a tool moved from a controller into a park slot), the
                // event stays Updated; otherwise it is Removing.
                var changedType = MachineObjectChangedType.Updated;
                tool = toolEntry.PreviousTool;
                if (tool != null)
                {
                    // check on all tool entries better do it here than in service api

                    // search the entries of the other handling kind (controller or slot)
                    var toolHandingQuery = toolEntry.ToolHandling == ToolHandlingTypes.ParkSlot
                        ? ToolHandlingTypes.Controller
                        : ToolHandlingTypes.ParkSlot;

                    var relevantEntries = _toolParentEntries.Values.Where(e => e.ToolHandling == toolHandingQuery);
                    // any position where other entries current tool has the removed tool
                    var foundOn = relevantEntries.Any(e => e.CurrentTool != null && Equals(e.CurrentTool.ObjectId, tool.ObjectId));
                    if (!foundOn)
                    {
                        changedType = MachineObjectChangedType.Removing;
                    }
                }

                args = new DataLogToolHandlingMachineObjectEventArgs(changedType,
                    toolEntry.ControllerOrSlot, packet.Topic, packet.ParameterName) {Value = value, ToolHandling = toolEntry.ToolHandling};
            }

            // Child is null when the entry had no current or previous tool.
            args.Child = tool;
            return args;
        }

    }
}
