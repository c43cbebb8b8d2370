using System;
using System.Drawing;
using Mivotor.Torrerix.Instruments.Client;

namespace Mivotor.Torrerix.UserInterface.InstrumentControls
{
    /// <summary>
    /// An entry of the console's instrument list: an instrument, named by its URI
    /// "instrument://&lt;controller&gt;/&lt;instrument&gt;", or the overview of all instruments ("instrument://overview").
    /// </summary>
    public class InstrumentListItem
    {
        public const string UriScheme = "instrument";
        private const string OverviewHost = "overview";

        public InstrumentListItem(IInstrument instrument)
        {
            Instrument = instrument;
            Uri = new Uri(UriScheme + "://" + instrument.ServerName + "/" + Uri.EscapeDataString(instrument.Name));
        }

        public IInstrument Instrument { get; private set; }

        public Uri Uri { get; private set; }

        public string Name
        {
            get { return Instrument.Name; }
        }

        public static string OverviewDisplayName
        {
            get { return "Instruments Overview"; }
        }

        public static Icon OverviewIcon
        {
            get { return SystemIcons.Application; }
        }

        public static bool IsValidUri(Uri uri)
        {
            return uri != null && uri.IsAbsoluteUri && string.Equals(uri.Scheme, UriScheme, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsValidOverviewUri(Uri uri)
        {
            return IsValidUri(uri) && string.Equals(uri.Host, OverviewHost, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True when both URIs name the same instrument (host and path, case ignored).
        /// </summary>
        public static bool IsUriMatch(Uri first, Uri second)
        {
            return IsValidUri(first) && IsValidUri(second)
                && string.Equals(first.Host, second.Host, StringComparison.OrdinalIgnoreCase)
                && string.Equals(first.AbsolutePath.TrimEnd('/'), second.AbsolutePath.TrimEnd('/'), StringComparison.OrdinalIgnoreCase);
        }
    }
}
