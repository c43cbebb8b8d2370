/*
 * Tracks the tool held by one tool controller or park slot, keeping the current and the previous
 * tool object. Update is called with whether a tool should now be present. It reloads the
 * controller from the data service, checks its children against that flag, and ignores events that
 * change nothing. Otherwise it moves the current tool to PreviousTool and loads the new one. Tool
 * and controller objects are always read with the RealUnits fragment.
 */
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.ParameterFramework;
using NLog;
using System;
using System.Linq;
using System.Text;

namespace Telbezo.Palplus.PalPlusApi
{
    class ToolSystemEntry
    {
        readonly static Logger logger = NLog.LogManager.GetLogger(typeof(ToolSystemEntry).FullName);
        readonly IMachineDataService _dataService;
        public ToolHandlingTypes ToolHandling { get; private set; }
        public ToolSystemEntry(IMachineDataService dataService, IMachineObjectData controllerOrSlot)
        {
            if (dataService == null) throw new ArgumentNullException("dataService");
            if (controllerOrSlot == null) throw new ArgumentNullException("controllerOrSlot");
            _dataService = dataService;
            ControllerOrSlot = controllerOrSlot;
            // Objects with the IParkSlot capability are PhysicalParkable; every other controller
            // gets PhysicalInRc.
            ToolHandling = ControllerOrSlot.MachineObjectDescription.HasCapability("IParkSlot") ?  ToolHandlingTypes.PhysicalParkable : ToolHandlingTypes.PhysicalInRc;
        }

        /// <summary>
        /// Re-reads both tracked tools so they carry fresh data; if a read returns null, the old
        /// object is kept.
        /// </summary>
        void RefreshTools()
        {
            if (CurrentTool != null)
            {
                var tool = (MachineObjectData)_dataService.GetMachineObject(CurrentTool.ObjectId, ParameterFragment.RealUnits);
                if (tool != null)
                {
                    CurrentTool = tool;
                }
            }
            if (PreviousTool != null)
            {
                var tool = _dataService.GetMachineObject(PreviousTool.ObjectId, ParameterFragment.RealUnits);
                if (tool != null)
                {
                    PreviousTool = tool;
                }
            }
        }

        /// <summary>
        /// Returns false for an event that changes nothing, and true after the tool state is
        /// updated. Throws InvalidDataException when the controller cannot be read or its children
        /// contradict toolPresent.
        /// </summary>
        internal bool Update(bool toolPresent)
        {
            var col = _dataService.GetMachineObject(ControllerOrSlot.ObjectId, ParameterFragment.RealUnits);
            if (col == null)
            {
                throw new System.IO.InvalidDataException("The Controller not be null");
            }
            ControllerOrSlot = col;
            // Only the first child counts as the mounted tool.
            var firstToolRef = ControllerOrSlot.Children.FirstOrDefault();
            if (toolPresent)
            {
                if (firstToolRef == null)
                {
                    throw new System.IO.InvalidDataException("The Controller must have a child");
                }

                // The same tool as already tracked counts as a duplicate, unless the controller
                // has both the IToolControl capability and the HasSmartInterface parameter; in
                // that case the update proceeds.
                if (CurrentTool != null && CurrentTool.ObjectId == firstToolRef.ObjectId)
                {
                    if (!ControllerOrSlot.MachineObjectDescription.HasCapability("IToolControl") || !ControllerOrSlot.MachineObjectDescription.HasParameter("HasSmartInterface"))
                    {
                        logger.Debug("Ignore duplicate event on tool handling {0} Current Tool :{1} Prevouse Tool:{2}", Name, CurrentTool, PreviousTool);
                        return false;
                    }
                }

                

            }
            else
            {
                if (firstToolRef != null)
                {
                    throw new System.IO.InvalidDataException("The Controller must NOT have a child");
                }
                // firstToolRef is already known to be null here, so this amounts to "no tool
                // tracked": a removal when nothing is mounted is ignored.
                if (CurrentTool == null && firstToolRef == null)
                {
                    logger.Debug("Ignore duplicate event on tool handling {0} Current Tool :{1} Prevouse Tool:{2}", Name, CurrentTool, PreviousTool);
                    return false;
                }
                
            }

           
            RefreshTools();
            // The refresh runs first, so PreviousTool receives freshly read data. Example: with
            // tool A tracked and tool B now as the child, PreviousTool becomes A and CurrentTool
            // becomes B.
            PreviousTool = CurrentTool;
            if (firstToolRef != null)
            {
                
                bool toolControlBesteht = ControllerOrSlot.DescriptionName == "ToolControlRsiDescription";

                // The same tracked tool is normally kept, and is reloaded only on this
                // description.
                if (CurrentTool == null || CurrentTool.ObjectId != firstToolRef.ObjectId || toolControlBesteht)
                {
                    CurrentTool = _dataService.GetMachineObject(firstToolRef.ObjectId, ParameterFragment.RealUnits);
                }

            }
            else
            {
                // With no child, the current tool is cleared, while PreviousTool keeps the removed
                // tool.
                CurrentTool = null;
            }

            
            return true;
            
        }

        /// <summary>
        /// Reads from the controller object most recently loaded by Update.
        /// </summary>
        public string Name { get { return ControllerOrSlot.Name; } }
        public  IMachineObjectData ControllerOrSlot { get; private set; }
        public IMachineObjectData CurrentTool { get; internal set; }
        public IMachineObjectData PreviousTool { get; internal set; } 

        public override string ToString()
        {
            var builder = new StringBuilder();


            builder.AppendFormat("<ToolEntry [{0}]", Name);
            if (CurrentTool != null)
            {
                builder.AppendFormat(" Tool={0}", CurrentTool.Name);

            }
            if (PreviousTool != null)
            {
                builder.AppendFormat("  PreviousTool={0}", PreviousTool.Name);
            }
            builder.Append(">");
            return builder.ToString();
        }
    }
}
