using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;
using System.Collections.Generic;

namespace Mivotor.Torrerix.DDK.IC.CommonV2
{
    /// <summary>
    /// Version 2 symbol group, which also emulates firmware output in virtual mode.
    /// </summary>
    public interface ISymbolGroup
    {
        /// <summary>
        /// Gets the Status commands used to update model's property values.
        /// </summary>
        IEnumerable<IFirmwareCommand> StatusCommands { get; }

        /// <summary>
        /// Emulates the firmware sending a status command in virtual mode.
        /// </summary>
        bool EmulateWrite(byte[] input, out byte[] output);
        /// <summary>
        /// Emulates the reply to a request for all values.
        /// </summary>
        byte[] EmulateGetAll();

        /// <summary>
        /// Emulates the firmware sending a status command in virtual mode.
        /// </summary>
        byte[] EmulateGetSimulatedChanges();
    }
}
