/*
 * Implements the IInstrumentAccess side of InstrumentAccess: binding lists of instruments and
 * controllers, lookups by host name and by instrument URI, and on-demand creation of an instrument
 * for a URI that discovery did not list. UpdateLists keeps both binding lists in line with the
 * private instrument list and the controller names. It reuses existing controller objects, so
 * bindings to them survive a refresh. A controller object answers Running by asking discovery
 * afresh each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Common.Utilities;
using Mivotor.Torrerix.Instruments.Server;

namespace Mivotor.Torrerix.Instruments.Client
{
    public partial class InstrumentAccess : IInstrumentAccess
    {
        /// <summary>
        /// The binding lists are refilled only when their content differs, so a refresh that
        /// changes nothing raises no list events.
        /// </summary>
        private readonly SafeBindingList<IInstrument> m_InstrumentList = new SafeBindingList<IInstrument>();
        private readonly SafeBindingList<IInstrumentServer> m_ServerList = new SafeBindingList<IInstrumentServer>();

        public Exception Exception { get; private set; }

        SafeBindingList<IInstrument> IInstrumentAccess.Instruments
        {
            get { return m_InstrumentList; }
        }

        public SafeBindingList<IInstrumentServer> Servers
        {
            get { return m_ServerList; }
        }

        public IInstrumentServer FindServer(string hostName)
        {
            IInstrumentServer server;
            if (!TryFindServer(hostName, out server))
            {
                throw new InstrumentException(string.Format("Discovery names no instrument controller {0}.", hostName));
            }
            return server;
        }

        public bool TryFindServer(string hostName, out IInstrumentServer server)
        {
            // The first controller whose name UriHelper.IsHostMatch accepts wins. If none matches,
            // server is null and the result is false.
            server = m_ServerList.SafeToList(true).FirstOrDefault(item => UriHelper.IsHostMatch(item.Name, hostName));
            return server != null;
        }

        public bool TryFindInstrument(Uri address, out IInstrument instrument)
        {
            instrument = null;
            string serverName, instrumentName;
            // An address that is not an instrument URI finds nothing; no exception is thrown.
            if (!InstrumentUri.TryGetNames(address, out serverName, out instrumentName))
            {
                return false;
            }
            lock (m_Sync)
            {
                // Server names match by host; instrument names match ignoring case.
                instrument = m_Instruments.FirstOrDefault(item => UriHelper.IsHostMatch(item.ServerName, serverName)
                                                                  && string.Equals(item.Name, instrumentName, StringComparison.OrdinalIgnoreCase));
            }
            return instrument != null;
        }

        public IInstrument GetInstrument(Uri address)
        {
            IInstrument instrument;
            if (TryFindInstrument(address, out instrument))
            {
                return instrument;
            }
            string serverName, instrumentName;
            if (!InstrumentUri.TryGetNames(address, out serverName, out instrumentName))
            {
                throw new ArgumentException(string.Format("{0} is no instrument URI.", address), "address");
            }
            // The new Instrument is made without asking the controller whether it exists. A
            // missing instrument shows up only when its Refresh throws.
            IInstrumentServerDirectory directory = m_DiscoveryAccess.GetService<IInstrumentServerDirectory>();
            if (directory == null)
            {
                throw new InstrumentException("Discovery names no instrument controllers.");
            }
            var created = new Instrument(directory, serverName, instrumentName);
            List<Instrument> instruments;
            lock (m_Sync)
            {
                // The list is copied and the copy swapped in, so snapshots already handed out stay
                // unchanged.
                instruments = new List<Instrument>(m_Instruments) { created };
                m_Instruments = instruments;
            }
            // The current controller names are passed in so that none drops out. UpdateLists adds
            // the new instrument's controller if it is not there yet.
            UpdateLists(instruments, m_ServerList.SafeToList(true).Select(server => server.Name).ToList());
            return created;
        }

        /// <summary>
        /// Brings the binding lists in line with the instruments and the controllers discovery names (and
        /// those of the instruments).
        /// </summary>
        private void UpdateLists(IList<Instrument> instruments, IList<string> serverNames)
        {
            if (!m_InstrumentList.SequenceEqual(instruments))
            {
                m_InstrumentList.Clear();
                m_InstrumentList.AddMany(instruments);
            }
            // Names from discovery come first, then controllers known only through instruments.
            // Duplicates that differ only in case are dropped, keeping the first spelling: "LC1",
            // "lc1" and "LC2" give "LC1" and "LC2".
            List<string> names = serverNames.Concat(instruments.Select(instrument => instrument.ServerName))
                                            .Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            if (!m_ServerList.Select(server => server.Name).SequenceEqual(names, StringComparer.OrdinalIgnoreCase))
            {
                // Existing controller objects are reused by name, so bindings to them stay valid;
                // only new names get a new InstrumentServer.
                List<IInstrumentServer> servers = names.Select(name => m_ServerList.FirstOrDefault(server => string.Equals(server.Name, name, StringComparison.OrdinalIgnoreCase))
                                                                       ?? new InstrumentServer(this, name)).ToList();
                m_ServerList.Clear();
                m_ServerList.AddMany(servers);
            }
        }

        private sealed class InstrumentServer : IInstrumentServer
        {
            private readonly InstrumentAccess m_Access;

            public InstrumentServer(InstrumentAccess access, string name)
            {
                m_Access = access;
                Name = name;
            }

            public string Name { get; }

            /// <summary>
            /// For example, the name "LC1" gives the scheme followed by "://LC1/".
            /// </summary>
            public Uri Address => new Uri(InstrumentUri.Scheme + "://" + Name + "/");

            /// <summary>
            /// Whether the controller reports one of its instruments running now; a controller that does not
            /// answer runs none that this client knows of.
            /// </summary>
            public bool Running
            {
                get
                {
                    IInstrumentServerDirectory directory = m_Access.m_DiscoveryAccess.GetService<IInstrumentServerDirectory>();
                    try
                    {
                        // Running, Acquisition and Holding count as running. No directory, or an
                        // error from discovery or the controller, gives false.
                        return directory != null && directory.GetInstruments(Name).Any(report => report.RunState == InstrumentRunState.Running
                                                                                                  || report.RunState == InstrumentRunState.Acquisition
                                                                                                  || report.RunState == InstrumentRunState.Holding);
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
            }
        }
    }
}
