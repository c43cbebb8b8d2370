/*
 * Presents the values of a read-only, string-keyed dictionary of metadata items as an SDK
 * sequence, wrapping each item as it is enumerated; the keys are not exposed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.RawData;
using Brimerel.Torrerix.Sdk.Utilities;
using Wintellect.PowerCollections;

namespace Brimerel.Torrerix.Sdk.RawData.Collections
{
    internal class AdditionalMetadata : Common.AdapterItem<ReadOnlyDictionaryBase<string, IMetadataItem>>,
        IEnumerable<Interfaces.RawData.IMetadataItem>
    {
        public AdditionalMetadata(ReadOnlyDictionaryBase<string, IMetadataItem> adaptee) : base(adaptee)
        {
        }

        public IEnumerator<Interfaces.RawData.IMetadataItem> GetEnumerator()
        {
            // The projection is deferred, so each enumeration walks the dictionary's values again
            // and converts every item anew.
            return Adaptee.Values.Select(metadataItem => metadataItem.GetSdkWrapper()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
