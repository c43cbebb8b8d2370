/*
 * Wraps a single metadata item, forwarding its names, values, display digits and unit, and bases
 * equality on the wrapped item so two wrappers around equal items compare equal.
 */
using Mivotor.Torrerix.RawData;
using IMetadataItem = Brimerel.Torrerix.Sdk.Interfaces.RawData.IMetadataItem;

namespace Brimerel.Torrerix.Sdk.RawData
{
    internal class MetadataItem : Common.AdapterItem<Mivotor.Torrerix.RawData.IMetadataItem>, IMetadataItem
    {
        public MetadataItem(Mivotor.Torrerix.RawData.IMetadataItem adaptee) : base(adaptee)
        {
        }

        public string ShortName => Adaptee.ShortName;
        public string Name => Adaptee.Name;
        public string StringValue => Adaptee.StringValue;
        public double? NumericValue => Adaptee.NumericValue;
        public int Digits => Adaptee.Digits;
        public string Unit => Adaptee.Unit;

        /// <summary>
        /// Hashing the wrapped item keeps the hash code consistent with Equals below.
        /// </summary>
        public override int GetHashCode()
        {
            return Adaptee.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if(obj is MetadataItem cm)
                return Adaptee.Equals(cm.Adaptee);
            // Any other object, including null, falls back to the base comparison.
            return base.Equals(obj);
        }
    }
}
