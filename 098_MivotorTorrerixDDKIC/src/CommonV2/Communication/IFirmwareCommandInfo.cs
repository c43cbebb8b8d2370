/*
 * Describes a firmware command by type, id, name and unique id, with its own equality.
 */
using System;

namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
    public interface IFirmwareCommandInfo : IEquatable<IFirmwareCommandInfo>
    {
        CommandType CommandType { get; }

        ushort CommandId { get; }

        string CommandName { get; }

        uint UniqueCommandId { get; }

        new bool Equals(IFirmwareCommandInfo other);
    }
}
