// The queues of the instrument-controller stand-in: a client's queue change is written to the instrument's
// Sequence elements (and the queue settings to its attributes) in the list file, so the next request shows it.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Mivotor.Torrerix.Instruments.Client;
using Mivotor.Torrerix.Instruments.Server;

namespace Stubs.Servers
{
    public sealed partial class InstrumentControllers
    {
        private static readonly object s_WriteSync = new object();

        /// <summary>
        /// Writes the instrument's queue: Sequence elements (Uri, State, StartTime, Equilibrate, DownloadUri; a
        /// sequence listed before keeps its Injections) and the attributes QueueState, CompletionOperation,
        /// EmergencyMethod, CurrentInjection, PreviousInjection, EnforcePrint/SaveElectronic/ExportReport.
        /// </summary>
        public void UpdateQueue(string serverName, InstrumentReport queue)
        {
            lock (s_WriteSync)
            {
                XDocument list = XDocument.Load(ListPath);
                XElement server = list.Root.Elements("InstrumentServer").FirstOrDefault(item => (string)item.Attribute("Name") == serverName);
                if (server == null || (bool?)server.Attribute("Online") == false)
                {
                    throw new IOException(string.Format("The instrument controller {0} does not answer.", serverName));
                }
                XElement instrument = server.Elements("Instrument").FirstOrDefault(item => (string)item.Attribute("Name") == queue.Name);
                if (instrument == null)
                {
                    throw new InvalidOperationException(string.Format("The controller {0} has no instrument {1}.", serverName, queue.Name));
                }
                XElement[] previous = instrument.Elements("Sequence").ToArray();
                foreach (XElement sequence in previous)
                {
                    sequence.Remove();
                }
                foreach (SequenceQueueReport item in queue.Queue)
                {
                    XElement before = previous.FirstOrDefault(sequence => new Uri((string)sequence.Attribute("Uri")) == item.SequenceUri);
                    instrument.Add(new XElement("Sequence",
                        new XAttribute("Uri", item.SequenceUri.OriginalString),
                        new XAttribute("State", item.RunState),
                        item.StartTime.HasValue ? new XAttribute("StartTime", item.StartTime.Value) : null,
                        item.Equilibrate ? new XAttribute("Equilibrate", true) : null,
                        item.DownloadUri != null ? new XAttribute("DownloadUri", item.DownloadUri.OriginalString) : null,
                        before == null ? null : before.Attribute("Injections")));
                }
                instrument.SetAttributeValue("QueueState", queue.QueueState);
                instrument.SetAttributeValue("CompletionOperation", queue.CompletionOperation);
                instrument.SetAttributeValue("EmergencyMethod", queue.EmergencyMethod == null ? null : queue.EmergencyMethod.OriginalString);
                instrument.SetAttributeValue("CurrentInjection", queue.CurrentInjectionUri == null ? null : queue.CurrentInjectionUri.OriginalString);
                instrument.SetAttributeValue("PreviousInjection", queue.PreviousInjectionUri == null ? null : queue.PreviousInjectionUri.OriginalString);
                instrument.SetAttributeValue("EnforcePrintReport", queue.EnforcePrintReport ? (object)true : null);
                instrument.SetAttributeValue("EnforceSaveElectronicReport", queue.EnforceSaveElectronicReport ? (object)true : null);
                instrument.SetAttributeValue("EnforceExportReport", queue.EnforceExportReport ? (object)true : null);
                list.Save(ListPath);
            }
        }

        private static InstrumentReport ReadQueueSettings(XElement instrument, InstrumentReport report)
        {
            report.QueueState = (SequenceQueueState)Enum.Parse(typeof(SequenceQueueState), (string)instrument.Attribute("QueueState")
                                                                                        ?? (report.Queue.Count == 0 ? "Empty"
                                                                                            : report.Queue.Any(item => item.RunState == SequenceQueueItemState.Running) ? "Running" : "Completed"));
            report.CompletionOperation = (QueueCompletionOperation)Enum.Parse(typeof(QueueCompletionOperation), (string)instrument.Attribute("CompletionOperation") ?? "Nothing");
            report.EmergencyMethod = ReadUri(instrument.Attribute("EmergencyMethod"));
            report.CurrentInjectionUri = ReadUri(instrument.Attribute("CurrentInjection"));
            report.PreviousInjectionUri = ReadUri(instrument.Attribute("PreviousInjection"));
            report.EnforcePrintReport = (bool?)instrument.Attribute("EnforcePrintReport") ?? false;
            report.EnforceSaveElectronicReport = (bool?)instrument.Attribute("EnforceSaveElectronicReport") ?? false;
            report.EnforceExportReport = (bool?)instrument.Attribute("EnforceExportReport") ?? false;
            return report;
        }

        private static SequenceQueueReport ReadQueueItem(XElement sequence, SequenceQueueReport report)
        {
            report.StartTime = (DateTimeOffset?)sequence.Attribute("StartTime");
            report.Equilibrate = (bool?)sequence.Attribute("Equilibrate") ?? false;
            report.DownloadUri = ReadUri(sequence.Attribute("DownloadUri"));
            return report;
        }

        private static Uri ReadUri(XAttribute attribute)
        {
            return attribute == null ? null : new Uri((string)attribute);
        }
    }
}
