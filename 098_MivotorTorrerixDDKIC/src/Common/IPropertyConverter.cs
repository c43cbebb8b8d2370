/*
 * Contracts mapping symbol properties to firmware bytes and back; the non-generic one uses try
 * methods that return success and reports the firmware type and transmit size.
 */
using Mivotor.Torrerix.Symbols;
using System;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    public interface IPropertyConverter
    {
        bool TryGetBytesFromProperty(SetPropertyEventArgs args, out byte[] bytes);
        bool TryUpdatePropertyFromBytes(IProperty property, byte[] bytes);

        int FirmwareTransmitSize { get; }

        Type FirmwareDataType { get; }
    }

    public interface IPropertyConverter<T>
    {
        T FromProperty(SetPropertyEventArgs args);
        void UpdateProperty(IProperty property, T value);
    }
}
