/*
 * Tags a property with the firmware command id that reads its status, plus a bridge that turns the
 * reply bytes into the property value. AllowMultiple lets one property carry several of these
 * tags. For a numeric firmware type the bridge comes from StatusBridgeFactory, which throws
 * ArgumentException for types it does not know. Otherwise it is a string bridge of a fixed length.
 */
using System;

namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
    public sealed class GetStatusAttribute : Attribute
    {
        public int CommandId { get; private set; }

        public bool ExcludeFromPolling { get; private set; }

        /// <summary>
        /// The actual status bridge object.
        /// </summary>
        public IStatusBridge StatusBridge { get; private set; }

        /// <summary>
        /// This form leaves ExcludeFromPolling false.
        /// </summary>
        public GetStatusAttribute(int commandId, System.Type firmwareType)
            : this(commandId, firmwareType, false)
        { }

        public GetStatusAttribute(int commandId, System.Type firmwareType, bool excludeFromPolling)
        {
            CommandId = commandId;
            ExcludeFromPolling = excludeFromPolling;
            // Each attribute instance builds its own bridge, so PropertyInfo and Target set on one
            // bridge are not shared with another.
            StatusBridge = StatusBridgeFactory.CreateStatusBridge(firmwareType);
        }

        public GetStatusAttribute(int commandId, int stringLength, bool excludeFromPolling)
        {
            CommandId = commandId;
            ExcludeFromPolling = excludeFromPolling;
            StatusBridge = new StringStatusBridge(stringLength);
        }
    }
}
