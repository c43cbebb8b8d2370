/*
 * Groups the settings for one extraction into a private value type nested in GamlConverter.
 */
namespace Brimerel.Converters
{
    partial class GamlConverter
    {
        private struct ExtractParameter
        {
            public long ExtractType;

            public long PDAExtract;

            public long MSExtract;

            /// <summary>
            /// Two bounds in amu; the struct does not enforce any order between them.
            /// </summary>
            public double MSamu1;
            public double MSamu2;

            public double PDAnm1;
            public double PDAnm2;

            public string DerivedChanName;
        }
    }
}
