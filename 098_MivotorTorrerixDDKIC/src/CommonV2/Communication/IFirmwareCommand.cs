/*
 * Contract for one queued firmware command: its info, callback and callback timing, payload bytes
 * and sizes, with Equals redeclared through new.
 */
using System;

namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
    public interface IFirmwareCommand : IEquatable<IFirmwareCommand>
    {
        IFirmwareCommandInfo FirmwareCommandInfo { get; }

        Action<byte[]> DeviceCallback { get; }

        CallbackTime CallbackTime { get; }

        byte[] CommandData { get; set; }

        uint CommandDataSize { get; }

        uint CommandSize { get; }

        new bool Equals(IFirmwareCommand other);
    }
}
