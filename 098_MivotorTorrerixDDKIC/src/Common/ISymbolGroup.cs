using Mivotor.Torrerix.DDK.IC.Common.Communication;
using System.Collections.Generic;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    /// <summary>
    /// Group of symbols that answers firmware responses and supplies status commands.
    /// </summary>
    public interface ISymbolGroup
    {
        /// <summary>
        /// Returns whether this group handled the response.
        /// </summary>
        bool ProcessResponse(Command cmd);
        IEnumerable<Command> StatusCommands { get; }

        /// <summary>
        /// Emulates the firmware sending a status command in virtual mode.
        /// </summary>
        /// <param name="input"> The byte array from the command </param>
        /// <param name="output"> The status command </param>
        bool EmulateWrite(byte[] input, out byte[] output);
    }
}
