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
    public class InstrumentAccess
    {
        private readonly object m_Sync = new object();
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
            m_DiscoveryAccess = discoveryAccess ?? DiscoveryAccess.Instance;
        }

        public event EventHandler InitializationComplete;

        public IEnumerable<IInstrument> Instruments
        {
            get
            {
                lock (m_Sync)
                {
                    return m_Instruments.ToArray();
                }
            }
        }

        public void Initialize()
        {
            Task.Run(() =>
            {
                var instruments = new List<Instrument>();
                IInstrumentServerDirectory directory = m_DiscoveryAccess.GetService<IInstrumentServerDirectory>();
                if (directory != null)
                {
                    foreach (string serverName in directory.GetServerNames())
                    {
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
                instruments = m_Instruments;
                m_Instruments = new List<Instrument>();
            }
            foreach (Instrument instrument in instruments)
            {
                instrument.Close();
            }
        }

        private sealed class Instrument : IInstrument, IQueueControl
        {
            private readonly IInstrumentServerDirectory m_Directory;
            private readonly HashSet<object> m_Owners = new HashSet<object>();
            private volatile Progress m_Connection;

            public Instrument(IInstrumentServerDirectory directory, string serverName, string name)
            {
                m_Directory = directory;
                ServerName = serverName;
                Name = name;
                QueueItems = new ISequenceQueueUiItem[0];
            }

            public string Name { get; }

            public string ServerName { get; }

            public Uri ApplicationUri => new Uri("instrument://" + ServerName + "/" + Uri.EscapeDataString(Name));

            public InstrumentRunState RunState { get; private set; }

            public Progress Connection => m_Connection;

            public IQueueControl QueueControl => this;

            public IList<ISequenceQueueUiItem> QueueItems { get; private set; }

            public Task ConnectAsync(object owner)
            {
                lock (m_Owners)
                {
                    if (!m_Owners.Add(owner) || m_Owners.Count > 1)
                    {
                        return Task.FromResult(0);
                    }
                    m_Connection = Progress.Running;
                }
                return Task.Run(() =>
                {
                    try
                    {
                        InstrumentReport report = m_Directory.GetInstruments(ServerName).FirstOrDefault(item => item.Name == Name);
                        if (report == null)
                        {
                            throw new InvalidOperationException(string.Format("The instrument {0} is no longer on {1}.", Name, ServerName));
                        }
                        RunState = report.RunState;
                        QueueItems = report.Queue.Select(item => (ISequenceQueueUiItem)new QueueItem(item)).ToList();
                        m_Connection = Progress.Completed;
                    }
                    catch (Exception)
                    {
                        m_Connection = Progress.NotStarted;
                        throw;
                    }
                });
            }

            public Task DisconnectAsync(object owner)
            {
                lock (m_Owners)
                {
                    if (m_Owners.Remove(owner) && m_Owners.Count == 0)
                    {
                        m_Connection = Progress.NotStarted;
                    }
                }
                return Task.FromResult(0);
            }

            internal void Close()
            {
                lock (m_Owners)
                {
                    m_Owners.Clear();
                    m_Connection = Progress.NotStarted;
                }
            }
        }

        private sealed class QueueItem : ISequenceQueueUiItem
        {
            public QueueItem(SequenceQueueReport report)
            {
                SequenceUri = report.SequenceUri;
                RunState = report.RunState;
            }

            public Uri SequenceUri { get; }

            public SequenceQueueItemState RunState { get; }
        }
    }
}
