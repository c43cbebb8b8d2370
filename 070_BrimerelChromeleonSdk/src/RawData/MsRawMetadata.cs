/*
 * Gives MS raw metadata its SDK type by reusing the spectral field wrapper unchanged; axes,
 * detector fields and structured metadata all come from that base class.
 */
using Mivotor.Torrerix.RawData;
using Brimerel.Torrerix.Sdk.Interfaces.RawData;
using IMsRawMetadata = Brimerel.Torrerix.Sdk.Interfaces.RawData.IMsRawMetadata;

namespace Brimerel.Torrerix.Sdk.RawData
{
    internal class MsRawMetadata : SpectralFieldMetadata, IMsRawMetadata
    {
        public MsRawMetadata(Mivotor.Torrerix.RawData.IMSRawMetadata metadata) : base(metadata) { }
    }
}
