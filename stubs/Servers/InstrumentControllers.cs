// Stand-in for the instrument controllers (Instrument Servers) of the lab and for the data vault's sequences:
// both come from the local list instruments.xml beside this assembly (or the file the variable
// INSTRUMENT_LIST names), read at each request, so a change to the list shows at the next request. A
// controller marked Online="false" does not answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Instruments.Client;
using Mivotor.Torrerix.Instruments.Server;

namespace Stubs.Servers
{
    public sealed partial class InstrumentControllers : IInstrumentServerDirectory, IDataVaultService
    {
        private static string ListPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("INSTRUMENT_LIST")
                       ?? Path.Combine(Path.GetDirectoryName(typeof(InstrumentControllers).Assembly.Location), "instruments.xml");
            }
        }

        public IList<string> GetServerNames()
        {
            return ReadList().Elements("InstrumentServer").Select(server => (string)server.Attribute("Name")).ToList();
        }

        public IList<InstrumentReport> GetInstruments(string serverName)
        {
            XElement server = ReadList().Elements("InstrumentServer").FirstOrDefault(item => (string)item.Attribute("Name") == serverName);
            if (server == null || (bool?)server.Attribute("Online") == false)
            {
                throw new IOException(string.Format("The instrument controller {0} does not answer.", serverName));
            }
            return server.Elements("Instrument").Select(instrument => ReadQueueSettings(instrument, new InstrumentReport
            {
                Name = (string)instrument.Attribute("Name"),
                RunState = (InstrumentRunState)Enum.Parse(typeof(InstrumentRunState), (string)instrument.Attribute("RunState") ?? "Idle"),
                Queue = instrument.Elements("Sequence").Select(sequence => ReadQueueItem(sequence, new SequenceQueueReport
                {
                    SequenceUri = new Uri((string)sequence.Attribute("Uri")),
                    RunState = (SequenceQueueItemState)Enum.Parse(typeof(SequenceQueueItemState), (string)sequence.Attribute("State"))
                })).ToList()
            })).ToList();
        }

        /// <summary>
        /// The sequence listed under <paramref name="uri"/> with as many injections as the list gives it.
        /// </summary>
        public object GetItem(Uri uri)
        {
            XElement sequence = ReadList().Descendants("Sequence").FirstOrDefault(item => new Uri((string)item.Attribute("Uri")) == uri);
            if (sequence == null)
            {
                return null;
            }
            var listed = new ListedSequence(uri);
            foreach (int number in Enumerable.Range(1, (int?)sequence.Attribute("Injections") ?? 0))
            {
                listed.Injections.Add(new Injection("Injection " + number));
            }
            return listed;
        }

        private static XElement ReadList()
        {
            return XDocument.Load(ListPath).Root;
        }

        /// <summary>
        /// A sequence the list names, at its URI.
        /// </summary>
        private sealed class ListedSequence : Sequence, IDataItem
        {
            public ListedSequence(Uri url)
                : base(Uri.UnescapeDataString(url.Segments.Last().TrimEnd('/')))
            {
                Url = url;
            }

            public new Uri Url { get; }
        }
    }
}
