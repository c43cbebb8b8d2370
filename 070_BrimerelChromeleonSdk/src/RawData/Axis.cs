/*
 * Exposes an axis's range, quantity and unit through the SDK interface, reading each value
 * straight from the wrapped axis on every access.
 */
using Mivotor.Torrerix.RawData;
using IAxis = Brimerel.Torrerix.Sdk.Interfaces.RawData.IAxis;

namespace Brimerel.Torrerix.Sdk.RawData
{
    internal class Axis : Common.AdapterItem<Mivotor.Torrerix.RawData.IAxis>, IAxis
    {
        public Axis(Mivotor.Torrerix.RawData.IAxis adaptee) : base(adaptee) {}

        public double Max => Adaptee.Max;
        public double Min => Adaptee.Min;
        public string Quantity => Adaptee.Quantity;
        public string Unit => Adaptee.Unit;
    }
}
