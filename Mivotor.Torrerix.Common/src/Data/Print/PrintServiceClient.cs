using System;
using Mivotor.Torrerix.Discovery.Client;

namespace Mivotor.Torrerix.Data.Print.Client
{
    /// <summary>
    /// The print service: it reports a queued sequence (prints it, saves its electronic report, exports it) when
    /// the instrument has run it.
    /// </summary>
    public interface IPrintService
    {
        void LaunchReporting(Uri sequenceUri, bool print, bool saveElectronicReport, bool export, Uri instrumentUri);
    }

    /// <summary>
    /// The client of the print service that discovery names.
    /// </summary>
    public static class PrintServiceClient
    {
        /// <summary>
        /// Asks the print service to watch the run of <paramref name="sequenceUri"/> on the instrument
        /// <paramref name="instrumentUri"/> and to report the sequence as the flags ask when the run ends.
        /// </summary>
        /// <exception cref="InvalidOperationException">No print service is available.</exception>
        public static void LaunchReporting(Uri sequenceUri, bool print, bool saveElectronicReport, bool export, Uri instrumentUri)
        {
            IPrintService service = DiscoveryAccess.Instance.GetService<IPrintService>();
            if (service == null)
            {
                throw new InvalidOperationException("No print service is available.");
            }
            service.LaunchReporting(sequenceUri, print, saveElectronicReport, export, instrumentUri);
        }
    }
}
