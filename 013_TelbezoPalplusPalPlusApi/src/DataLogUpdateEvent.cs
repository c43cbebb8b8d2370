/*
 * Event arguments for data-log notifications about a machine object, adding the subscription
 * topic, parameter name and parameter value to MachineObjectEventArgs. The tool-handling subclass
 * also carries the child object and a tool handling kind, and includes both in its text form.
 */
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.ParameterFramework;

namespace Telbezo.Palplus.PalPlusApi
{
    public class DataLogToolHandlingMachineObjectEventArgs : DataLogMachineObjectEventArgs
    {
        /// <summary>
        /// Child and ToolHandling are set only from inside the assembly after construction; the
        /// constructors leave them unset.
        /// </summary>
        public IMachineObjectData Child { get; internal set; }
        internal ToolHandlingTypes ToolHandling { get; set; }
        public DataLogToolHandlingMachineObjectEventArgs(IMachineObjectData modifiedMachineObject, SubscriptionTopics topic, string parameterName)
            : base(modifiedMachineObject, topic, parameterName)
            
        {

        }

        public DataLogToolHandlingMachineObjectEventArgs(MachineObjectChangedType type, IMachineObjectData modifiedMachineObject, SubscriptionTopics topic, string parameterName)
            : base(type, modifiedMachineObject, topic, parameterName)

        {

        }
        public override string ToString()
        {
            // The placeholders are out of argument order: {4} is ToolHandling and {5} is Child.
            return string.Format("<DataLogToolHandlingMachineObjectEventArgs[{0}/{4}] {1}={2} on {3} child:{5}>", Topic, ParameterName, Value, ModifiedMachineObject, ToolHandling, Child);
        }
    }
    public class DataLogMachineObjectEventArgs : MachineObjectEventArgs
    {
        public SubscriptionTopics Topic { get; private set; }
        public string ParameterName { get; private set; }

        /// <summary>
        /// Value is assigned after construction from inside the assembly; the constructors leave it
        /// null.
        /// </summary>
        public object Value { get; internal set; }

        /// <summary>
        /// Without an explicit change type, the event is classed as ObjectModifiedOutOfPal; both
        /// constructors pass null as the second base argument.
        /// </summary>
        public DataLogMachineObjectEventArgs(IMachineObjectData modifiedMachineObject, SubscriptionTopics topic, string parameterName)
            : base(modifiedMachineObject, null, MachineObjectChangedType.ObjectModifiedOutOfPal)
        {
            Topic = topic;
            ParameterName = parameterName;
        }

        public DataLogMachineObjectEventArgs(MachineObjectChangedType type , IMachineObjectData modifiedMachineObject, SubscriptionTopics topic, string parameterName)
            : base(modifiedMachineObject, null, type)
        {
            Topic = topic;
            ParameterName = parameterName;
        }

        public override string ToString()
        {
            return string.Format("<DataLogMachineObjectEventArgs[{0}] {1}={2} on {3}>", Topic, ParameterName, Value, ModifiedMachineObject);
        }
    }
}
