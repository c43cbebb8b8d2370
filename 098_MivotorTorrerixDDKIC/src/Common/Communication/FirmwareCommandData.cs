/*
 * Two holders for a firmware get command id and set command id, each paired with a converter.
 * FirmwareCommandData carries an IPropertyConverter passed to its constructor.
 * FirmwareByteCommandData<T> carries an IByteConverter<T>. All values are fixed once built because
 * the setters are private.
 */
using System;

namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    public class FirmwareCommandData : IFirmwareCommandData
    {
        public UInt16 Getter { get; private set; }

        public UInt16 Setter { get; private set; }

        public IPropertyConverter PropertyConverter { get; private set; }

        public FirmwareCommandData(UInt16 getCommandId, UInt16 setCommandId, IPropertyConverter converter)
        {
            Getter = getCommandId;
            Setter = setCommandId;
            PropertyConverter = converter;
        }
    }

    public class FirmwareByteCommandData<T> : IFirmwareCommandData
    {
        public UInt16 Getter { get; private set; }

        public UInt16 Setter { get; private set; }

        public IByteConverter<T> Converter { get; private set; }

        public static FirmwareByteCommandData<T> Create(UInt16 getter, UInt16 setter, IByteConverter<T> converter)
        {
            // The object initializer can use the private setters because it runs inside the class;
            // Create sets all three values.
            return new FirmwareByteCommandData<T>() { Getter = getter, Setter = setter, Converter = converter };
        }
    }
}
