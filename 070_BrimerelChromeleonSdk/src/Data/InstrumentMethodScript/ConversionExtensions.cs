/*
 * Maps method times between the SDK and Torrerix types, carrying the initial time across as the
 * initial marker and every other time as its minute count.
 */
using Mivotor.Torrerix.InstrumentMethod.Interfaces;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    /// <summary>
    /// Converts method times between the SDK type and the Torrerix type in both directions.
    /// </summary>
    internal static class ConversionExtensions
    {
        public static Mivotor.Torrerix.Common.DataTypes.MethodTime GetCmMethodTime(this MethodTime sdkMethodTime)
        {
            // The initial time is checked first so it is kept as the marker rather than turned
            // into a number of minutes.
            if (sdkMethodTime.IsInitial)
                return Mivotor.Torrerix.Common.DataTypes.MethodTime.Initial;

            return Mivotor.Torrerix.Common.DataTypes.MethodTime.FromMinutes(sdkMethodTime.Minutes);
        }

        public static MethodTime GetSdkMethodTime(this Mivotor.Torrerix.Common.DataTypes.MethodTime cmMethodTime)
        {
            if (cmMethodTime.IsInitial)
                return MethodTime.Initial;

            return MethodTime.FromMinutes(cmMethodTime.Minutes);
        }
    }
}
