using System;

namespace Mivotor.Torrerix.Instruments.Client
{
    /// <summary>
    /// The location of an instrument on its controller, as an eWorkflow names the instruments it may run on.
    /// </summary>
    public partial class InstrumentUri
    {
        public InstrumentUri(string serverName, string instrumentName)
        {
            ServerName = serverName;
            InstrumentName = instrumentName;
        }

        public string ServerName { get; private set; }

        public string InstrumentName { get; private set; }

        /// <summary>"instrument://&lt;controller&gt;/&lt;instrument&gt;".</summary>
        public Uri ApplicationUri
        {
            get { return ApplicationUriFromNames(ServerName, InstrumentName); }
        }

        /// <summary>True when both URIs name the same instrument of the same controller (names compared ignoring case).</summary>
        public static bool IsUriMatch(Uri first, Uri second)
        {
            string firstServer, firstInstrument, secondServer, secondInstrument;
            if (!TryGetNames(first, out firstServer, out firstInstrument) || !TryGetNames(second, out secondServer, out secondInstrument))
            {
                return first != null && first == second;
            }
            return string.Equals(firstServer, secondServer, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(firstInstrument, secondInstrument, StringComparison.OrdinalIgnoreCase);
        }
    }
}
