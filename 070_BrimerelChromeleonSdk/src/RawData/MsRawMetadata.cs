using Mivotor.Torrerix.RawData;
using Brimerel.Chromeleon.Sdk.Interfaces.RawData;
using IMsRawMetadata = Brimerel.Chromeleon.Sdk.Interfaces.RawData.IMsRawMetadata;

namespace Brimerel.Chromeleon.Sdk.RawData
{
    /// <summary>
    /// No members of its own; surfaces spectral field metadata as the SDK IMsRawMetadata type.
    /// </summary>
    internal class MsRawMetadata : SpectralFieldMetadata, IMsRawMetadata
    {
        public MsRawMetadata(Mivotor.Torrerix.RawData.IMSRawMetadata metadata) : base(metadata) { }
    }
}
