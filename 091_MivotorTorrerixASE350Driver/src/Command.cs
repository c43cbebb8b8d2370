/*
 * Bundles a command identifier, a RetentionTime stamp and a value-type payload into an object
 * whose properties are set only by its constructor.
 */
#region Using Directives

using Mivotor.Torrerix.Symbols;

#endregion Directives

namespace Mivotor.Torrerix.ASE350Driver
{
    internal class Command<T> where T : struct
    {
        public CommandId CmdId { get; private set; }
        public T Value { get; private set; }
        public RetentionTime TimeStamp { get; private set; }

        public Command(CommandId cmdId, RetentionTime timeStamp, T value)
        {
            CmdId = cmdId;
            TimeStamp = timeStamp;
            Value = value;
        }
    }
}
