/*
 * Keeps the list of instruments from every instrument controller that discovery names. Initialize
 * builds a fresh list on a worker thread, swaps it in under m_Sync, brings the binding lists in
 * line and then raises InitializationComplete. Reset swaps in an empty list and closes the
 * instruments it removed. Readers always get copies, so they never see a list while it is being
 * changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Mivotor.Torrerix.Discovery.Client;
using Mivotor.Torrerix.Instruments.Server;

namespace Mivotor.Torrerix.Instruments.Client
{
    /// <summary>
    /// The instruments of the instrument controllers that discovery names. Initialize lists them in the
    /// background and raises InitializationComplete when done; a controller that does not answer adds none.
    /// </summary>
    public partial class InstrumentAccess
    {
        private readonly object m_Sync = new object();
        /// <summary>
        /// This list is replaced as a whole and never changed in place; readers copy it under
        /// m_Sync.
        /// </summary>
        private List<Instrument> m_Instruments = new List<Instrument>();
        private readonly IDiscoveryAccess m_DiscoveryAccess;

        public InstrumentAccess()
            : this(DiscoveryAccess.Instance)
        {
        }

        /// <summary>
        /// Instruments of the controllers that <paramref name="discoveryAccess"/> names.
        /// </summary>
        public InstrumentAccess(IDiscoveryAccess discoveryAccess)
        {
            // A null argument falls back to the shared discovery instance.
            m_DiscoveryAccess = discoveryAccess ?? DiscoveryAccess.Instance;
        }

        public event EventHandler InitializationComplete;

        public IEnumerable<IInstrument> Instruments
        {
            get
            {
                lock (m_Sync)
                {
                    // Copying under the lock gives callers a snapshot that later swaps do not
                    // change.
                    return m_Instruments.ToArray();
                }
            }
        }

        public void Initialize()
        {
            Task.Run(() =>
            {
                var instruments = new List<Instrument>();
                // Stays empty when discovery offers no directory, so UpdateLists then clears the
                // controllers it does not get from instruments.
                IList<string> serverNames = new string[0];
                IInstrumentServerDirectory directory = m_DiscoveryAccess.GetService<IInstrumentServerDirectory>();
                if (directory != null)
                {
                    serverNames = directory.GetServerNames();
                    foreach (string serverName in serverNames)
                    {
                        // A failure for one controller is traced and skipped: its instruments are
                        // left out, and the loop goes on with the other controllers.
                        try
                        {
                            instruments.AddRange(directory.GetInstruments(serverName).Select(report => new Instrument(directory, serverName, report.Name)));
                        }
                        catch (Exception exception)
                        {
                            System.Diagnostics.Trace.TraceWarning("Instrument controller {0} does not answer: {1}", serverName, exception.Message);
                        }
                    }
                }
                lock (m_Sync)
                {
                    m_Instruments = instruments;
                }
                // The binding lists are updated before the event is raised, so handlers see them
                // filled. The event is raised on the worker thread.
                UpdateLists(instruments, serverNames);
                InitializationComplete?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Closes every connection and forgets the instruments.
        /// </summary>
        public void Reset()
        {
            List<Instrument> instruments;
            lock (m_Sync)
            {
                // The old list is taken and replaced under the lock. Its instruments are closed
                // outside the lock, so Close, which locks its own owner set, never runs while
                // m_Sync is held.
                instruments = m_Instruments;
                m_Instruments = new List<Instrument>();
            }
            foreach (Instrument instrument in instruments)
            {
                instrument.Close();
            }
        }
    }
}
