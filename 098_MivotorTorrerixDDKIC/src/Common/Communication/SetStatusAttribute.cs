/*
 * Tags a property with the firmware command id used to set it, together with a bridge sized for
 * the value. A numeric firmware type gets its bridge from StatusBridgeFactory, which throws
 * ArgumentException for unknown types; a length gives a string bridge. Unlike GetStatusAttribute,
 * it has no polling flag and is not sealed.
 */
using System;

namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
    public class SetStatusAttribute : Attribute
    {
        public int CommandId { get; private set; }

        public IStatusBridge StatusBridge { get; private set; }

        public SetStatusAttribute(int commandId, System.Type firmwareType)
        {
            CommandId = commandId;
            StatusBridge = StatusBridgeFactory.CreateStatusBridge(firmwareType);
        }

        public SetStatusAttribute(int commandId, int stringLength)
        {
            CommandId = commandId;
            StatusBridge = new StringStatusBridge(stringLength);
        }
    }
}
