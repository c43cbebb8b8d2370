using System;

namespace Mivotor.Torrerix.Instruments.Client
{
    /// <summary>
    /// The controller and instrument an instrument URI names.
    /// </summary>
    public class Names
    {
        public Names(string server, string instrument)
        {
            Server = server;
            Instrument = instrument;
        }

        public string Server { get; private set; }

        public string Instrument { get; private set; }
    }

    public partial class InstrumentUri
    {
        /// <summary>The host of the URI of the instruments' overview, which names no instrument.</summary>
        private const string OverviewHost = "overview";

        public static bool IsValidApplicationUri(Uri uri)
        {
            string serverName, instrumentName;
            return TryGetNames(uri, out serverName, out instrumentName)
                && !string.Equals(serverName, OverviewHost, StringComparison.OrdinalIgnoreCase);
        }

        public static Names NamesFromApplicationUri(Uri uri)
        {
            string serverName, instrumentName;
            return IsValidApplicationUri(uri) && TryGetNames(uri, out serverName, out instrumentName)
                ? new Names(serverName, instrumentName)
                : null;
        }
    }
}
